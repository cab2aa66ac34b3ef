namespace ZendeRio.Web.UI.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        internal static string errActiveViewIndex_OutOfRange
        {
            get
            {
                return ResourceManager.GetString("errActiveViewIndex_OutOfRange", resourceCulture);
            }
        }

        internal static string errActiveViewIndex_TooSmall
        {
            get
            {
                return ResourceManager.GetString("errActiveViewIndex_TooSmall", resourceCulture);
            }
        }

        internal static string errBookmarkItems_NotFound
        {
            get
            {
                return ResourceManager.GetString("errBookmarkItems_NotFound", resourceCulture);
            }
        }

        internal static string errInt32_Overflow
        {
            get
            {
                return ResourceManager.GetString("errInt32_Overflow", resourceCulture);
            }
        }

        internal static string errInt32_Underflow
        {
            get
            {
                return ResourceManager.GetString("errInt32_Underflow", resourceCulture);
            }
        }

        internal static string errNotFoundArg1
        {
            get
            {
                return ResourceManager.GetString("errNotFoundArg1", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("ZendeRio.Web.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    }
}
