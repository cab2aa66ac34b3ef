/*
 * Renders a tab-style control in which each BookmarkItem is a panel whose content shows only while
 * it is active, with a clickable header built for every visible item during OnPreRender. The
 * header is a label, or a link when NavigateUrl is set. Items are child controls of an inner
 * Bookmarks control, whose BookmarkCollection keeps only BookmarkItem children. The selected index
 * comes from SelectedIndex, from a value held back until items exist, or from a hidden field
 * posted back. That index sets each item's Active flag, which decides how its header is styled and
 * whether its panel renders hidden. Headers go either into this control ahead of the panels or
 * into a separate associated control, framed by optional header, separator and footer templates.
 */
namespace ZendeRio.Web.UI
{
    using ZendeRio.Web.UI.Properties;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// With ParseChildren(true), markup children are read as properties, so items are written
    /// inside an Items element rather than as direct children of the tag.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal), AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal), PersistChildren(false), ToolboxData("<{0}:Bookmarker runat=server></{0}:Bookmarker>"), DefaultProperty("Items"), ParseChildren(true)]
    public class Bookmarker : WebControl
    {
        /// <summary>
        /// ID of the control that receives the generated headers; when empty, headers go into this
        /// control.
        /// </summary>
        private string _associatedControlId = string.Empty;
        /// <summary>
        /// Index requested while Items was empty; -1 means none is pending, and OnPreRender applies
        /// a pending value once items exist.
        /// </summary>
        private int _cachedSelectedIndex = -1;
        /// <summary>
        /// Holds the associated control after its first successful lookup.
        /// </summary>
        private System.Web.UI.Control _associatedControl = null;
        /// <summary>
        /// Used to format generated IDs, attribute values and the hidden field value.
        /// </summary>
        private CultureInfo _culture = CultureInfo.InvariantCulture;
        /// <summary>
        /// Serves both as the prefix of the hidden field name and as the key of the script include.
        /// </summary>
        internal const string BookmarkerName = "__BOOKMARKER";
        /// <summary>
        /// Null until a style property is read, and OnPreRender applies no style while it is null.
        /// </summary>
        private Style _activeCssStyle;
        private Style _inactiveCssStyle;
        /// <summary>
        /// Selected index applied to the items; -1 means nothing is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private BookmarkerTemplates _templates;
        /// <summary>
        /// Its child controls are the items, so Items and the rendered panels are the same objects.
        /// </summary>
        private readonly Bookmarks _bookmarks;

        public Bookmarker()
        {
            this._bookmarks = new Bookmarks();
        }

        protected override void OnInit(EventArgs e)
        {
            // Making Bookmarks a child here puts the item panels inside this control, and
            // AddItemToControl later uses its position to insert headers ahead of it.
            this.Controls.Add(this.Bookmarks);
            base.OnInit(e);
            // The shared key keeps the script include to one registration per page, however many
            // Bookmarkers the page holds.
            if (!base.Page.ClientScript.IsClientScriptIncludeRegistered(typeof(Bookmarker), BookmarkerName))
            {
                base.Page.ClientScript.RegisterClientScriptInclude(typeof(Bookmarker), BookmarkerName, base.Page.ClientScript.GetWebResourceUrl(this.GetType(), "ZendeRio.Web.UI.Script.js"));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // A posted or pending index is applied only when one is pending or none has been set
            // yet, so an index set in code earlier in this request wins over the posted one.
            if (_cachedSelectedIndex != -1 || _selectedIndex == -1)
            {
                // On postback the hidden field registered below returns the index; for example, a
                // posted "2" selects the third item, and a value that fails to parse is ignored.
                if (Page.IsPostBack && !string.IsNullOrEmpty(Page.Request.Form[HiddenFieldID]))
                {
                    int intValue = -1;
                    if (Int32.TryParse(Page.Request.Form[HiddenFieldID], out intValue))
                        SelectedIndex = intValue;
                }
                //если была задана закладка
                else if (_cachedSelectedIndex > -1)
                {
                    // Applies an index stored while Items was empty; for example, SelectedIndex =
                    // 2 set before any item existed takes effect here.
                    SelectedIndex = _cachedSelectedIndex;
                    // Cleared explicitly because, if Items is still empty, the setter has just
                    // stored the value again.
                    _cachedSelectedIndex = -1;
                    //это нужно для активации закладки
                    GetSelectedItem();
                }
            }
            //регистирирую скрытое поле, в котором при утере слбростится индекс закладки на предыдущую
            if (!DesignMode)
                Page.ClientScript.RegisterHiddenField(HiddenFieldID, SelectedIndex.ToString(Culture));
            //если закладка стала невидимой, то переключаемся на первую закладку
            if (SelectedItem != null && !SelectedItem.Visible)
                SelectedIndex = 0;

            // Headers go into this control unless AssociatedControlId names another; a name that
            // can't be resolved throws rather than falling back.
            Control control = this;
            if (!string.IsNullOrEmpty(AssociatedControlId))
            {
                control = AssociatedControl;
                if (control == null)
                    throw new ArgumentException
                        (string.Format(Culture, Resources.errNotFoundArg1, AssociatedControlId));
            }
            // Invisible items get no header and no template parts, and AddItemToControl checks
            // visible neighbours so the header and footer frame the first and last visible items.
            for (int i = 0; i < Items.Count; i++)
            {
                if (!Items[i].Visible)
                    continue;

                // Gives each panel a client id built from this control's ClientID and the index,
                // for example "Tabs1C2" for the third item.
                Items[i].Attributes.Add("id", string.Format(Culture, "{0}C{1}", this.ClientID, i));
                WebControl webControl;
                // An empty NavigateUrl yields a plain label; otherwise the header is a link that
                // navigates.
                if (string.IsNullOrEmpty(Items[i].NavigateUrl))
                {
                    Label label = new Label();
                    label.Text = Items[i].Text;
                    webControl = label;
                }
                else
                {
                    HyperLink hyperLink = new HyperLink();
                    hyperLink.Text = Items[i].Text;
                    hyperLink.NavigateUrl = Items[i].NavigateUrl;
                    webControl = hyperLink;
                }

                if (Items[i].Active)
                {
                    // Checking the fields rather than the properties avoids creating empty styles;
                    // each header also carries the class of the opposite state in toggledClass.
                    if (_activeCssStyle != null)
                        webControl.ApplyStyle(ActiveCssStyle);
                    if (_inactiveCssStyle != null)
                        webControl.Attributes.Add("toggledClass", InactiveCssStyle.CssClass);
                }
                else
                {
                    if (_inactiveCssStyle != null)
                        webControl.ApplyStyle(InactiveCssStyle);
                    if (_activeCssStyle != null)
                        webControl.Attributes.Add("toggledClass", ActiveCssStyle.CssClass);
                }
                // name groups every header of this control under its ClientID, and b holds the
                // item index, for example "2" for the third item.
                webControl.Attributes.Add("name", this.ClientID);
                webControl.Attributes.Add("b", i.ToString(Culture));
                // The click handler receives the header element and the name of the hidden field
                // that is read back at postback.
                webControl.Attributes.Add("onclick", string.Format(Culture, "Bookmark.Click(this,'{0}');", HiddenFieldID));
                // Headers are rebuilt on every request, so view state for them would carry nothing
                // that is needed.
                webControl.EnableViewState = false;
                AddItemToControl(control, webControl, i);
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// An item that isn't in Items throws HttpException; otherwise selection goes through the
        /// SelectedIndex setter, with its range checks and Active updates.
        /// </summary>
        public void SetActiveBookmark(BookmarkItem item)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
                throw new HttpException(Resources.errBookmarkItems_NotFound);
            SelectedIndex = index;
        }

        /// <summary>
        /// Reads SelectedIndex, which returns a pending index while one exists, so an index past
        /// the last item throws and -1 yields null. Reading it also marks the item active and
        /// clears every other Active flag, which is how OnPreRender and SelectedItem make the
        /// selection take effect.
        /// </summary>
        public BookmarkItem GetSelectedItem()
        {
            int index = SelectedIndex;
            //если индекс выбранной закадки превышает индекс последний закладки
            if (index >= Items.Count)
                throw new ArgumentOutOfRangeException("selectedIndex", Resources.errActiveViewIndex_OutOfRange);
            //если закладка не выбрана - вернём null
            if (index < 0)
                return null;

            BookmarkItem item = Items[index];
            //перед возвращением сделаем её активной, если уже
            //что-то было активировано - то дезактивируем
            if (!item.Active)
                UpdateActiveBookmark(index);
            return item;
        }

        /// <summary>
        /// Sets Active only on the item at selectedIndex and clears it elsewhere; _selectedIndex is
        /// not changed, and an index outside the range leaves every item inactive.
        /// </summary>
        protected internal void UpdateActiveBookmark(int selectedIndex)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                BookmarkItem item = Items[i];
                //если это выбранная закладка
                if (i == selectedIndex)
                    item.Active = true;
                else if (item.Active)
                    item.Active = false;
            }
        }

        /// <summary>
        /// With no Templates set, the placeholder comes back empty and visible; with Templates set
        /// but no template of the requested kind, it is hidden. Being a naming container, each
        /// placeholder gives its template children their own ID scope.
        /// </summary>
        protected virtual PlaceHolder InitializeItem(TemplateType type)
        {
            PlaceHolder holder = new BookmarkPlaceHolder();
            if(Templates != null)
            {
                ITemplate template = null;
                switch(type)
                {
                    case TemplateType.FooterTemplate:
                        template = Templates.FooterTempalte;
                        break;
                    case TemplateType.HeaderTemplate:
                        template = Templates.HeaderTemplate;
                        break;
                    case TemplateType.SeparatorTemplate:
                        template = Templates.SeparatorTemplate;
                        break;
                }
                if (template != null)
                    template.InstantiateIn(holder);
                else
                    holder.Visible = false;
            }
            return holder;
        }

        private void AddItemToControl(Control parent, Control item, int index)
        {
            // The position is taken before anything is inserted: within this control it is the
            // slot just before Bookmarks, so headers render above the panels; in an associated
            // control it is the end.
            int position = parent == this ? parent.Controls.IndexOf(Bookmarks) : parent.Controls.Count;
            if (item != null)
            {
                if (parent == this)
                    parent.Controls.AddAt(position, item);
                else
                    parent.Controls.Add(item);
            }

            if (parent == this)
            {
                // For the first visible item, inserting the header at position pushes the item to
                // position+1, so the separator or footer goes to position+2. With three visible
                // items, [B] becomes [H, L0, S, B], then [H, L0, S, L1, S, B], then [H, L0, S, L1,
                // S, L2, F, B]; a single visible item gets header, item, footer.
                if (index == 0 || !Bookmarks.IsPreviousItemVisible(index))
                {
                    parent.Controls.AddAt(position, InitializeItem(TemplateType.HeaderTemplate));
                    if (Bookmarks.IsNextItemVisible(index))
                        parent.Controls.AddAt(position + 2, InitializeItem(TemplateType.SeparatorTemplate));
                    else
                        parent.Controls.AddAt(position + 2, InitializeItem(TemplateType.FooterTemplate));
                }
                else if (index + 1 == Items.Count || !Bookmarks.IsNextItemVisible(index))
                    parent.Controls.AddAt(position + 1, InitializeItem(TemplateType.FooterTemplate));
                else
                    parent.Controls.AddAt(position + 1, InitializeItem(TemplateType.SeparatorTemplate));
            }
            else
            {
                // Same order appended to the associated control; because position is the count
                // before the item was added, the header is inserted just before the item.
                if (index == 0 || !Bookmarks.IsPreviousItemVisible(index))
                {
                    parent.Controls.AddAt(position, InitializeItem(TemplateType.HeaderTemplate));
                    if (Bookmarks.IsNextItemVisible(index))
                        parent.Controls.Add(InitializeItem(TemplateType.SeparatorTemplate));
                    else
                        parent.Controls.Add(InitializeItem(TemplateType.FooterTemplate));
                }
                else if (index + 1 == Items.Count || !Bookmarks.IsNextItemVisible(index))
                    parent.Controls.Add(InitializeItem(TemplateType.FooterTemplate));
                else
                    parent.Controls.Add(InitializeItem(TemplateType.SeparatorTemplate));
            }
        }

        /// <summary>
        /// Reading this creates the style, after which OnPreRender applies it to active headers
        /// even if nothing in it was set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Header"), DefaultValue((string)null), Description("CSS стиль активной закладки"), PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
        public Style ActiveCssStyle
        {
            get
            {
                if (_activeCssStyle == null)
                    _activeCssStyle = new Style();
                return _activeCssStyle;
            }
        }

        /// <summary>
        /// Setting the class creates ActiveCssStyle through its getter.
        /// </summary>
        [Category("Header"), Description("CSS класс активной закладки"), DefaultValue("")]
        public string ActiveCssClass
        {
            get
            {
                return ActiveCssStyle.CssClass;
            }
            set
            {
                ActiveCssStyle.CssClass = value;
            }
        }

        [Browsable(false), MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public BookmarkerTemplates Templates
        {
            get
            {
                return this._templates;
            }
            set
            {
                _templates = value;
            }
        }

        /// <summary>
        /// These are the child controls of the Bookmarks instance, so adding to Items adds panels
        /// that render inside this control.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), MergableProperty(false)]
        public BookmarkCollection Items
        {
            get
            {
                return this._bookmarks.Items;
            }
        }

        [Browsable(true), PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false)]
        public BookmarkItem SelectedItem
        {
            // Reading this can throw for an out-of-range index and marks the returned item as the
            // only active one.
            get
            {
                return this.GetSelectedItem();
            }
        }

        [MergableProperty(false), Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
        protected Bookmarks Bookmarks
        {
            get
            {
                return this._bookmarks;
            }
        }

        [Category("Header"), Description("CSS стиль не активной закладки"), DefaultValue((string)null), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style InactiveCssStyle
        {
            get
            {
                if (_inactiveCssStyle == null)
                    _inactiveCssStyle = new Style();
                return _inactiveCssStyle;
            }
        }

        [Category("Header"), Description("CSS класс не активной закладки"), DefaultValue("")]
        public string InactiveCssClass
        {
            get
            {
                return InactiveCssStyle.CssClass;
            }
            set
            {
                InactiveCssStyle.CssClass = value;
            }
        }        

        [DefaultValue((string)null), Category("Header"), EditorBrowsable(EditorBrowsableState.Advanced), Description("Элемент управления на странице, куда поместить шапку элемента закладок"), ReadOnly(true)]
        public System.Web.UI.Control AssociatedControl
        {
            get
            {
                // A control found once is returned from the field; a failed lookup stores nothing,
                // so it is retried on every read.
                if (_associatedControl != null)
                    return _associatedControl;

                if (!string.IsNullOrEmpty(AssociatedControlId))
                {
                    AssociatedControl = FindControl(AssociatedControlId);
                    if (_associatedControl == null)
                    {
                        // Falls back to the nearest ancestor whose type is exactly HtmlForm,
                        // searching from each of its direct children in turn until one finds the
                        // ID.
                        System.Web.UI.Control parent = this;
                        while ((parent != null) && (parent.GetType() != typeof(HtmlForm)))
                        {
                            parent = parent.Parent;
                        }
                        if (parent != null)
                        {
                            foreach (System.Web.UI.Control child in parent.Controls)
                            {
                                this._associatedControl = child.FindControl(AssociatedControlId);
                                if (_associatedControl != null)
                                    break;
                            }
                        }
                    }
                    return _associatedControl;
                }
                return null;
            }
            set
            {
                _associatedControl = value;
            }
        }

        [Category("Header"), DefaultValue(""), Description("Идентификатор элемента управления на странице, куда поместить шапку элемента закладок")]
        public string AssociatedControlId
        {
            get
            {
                return this._associatedControlId;
            }
            set
            {
                _associatedControlId = value;
            }
        }

        [Category("Apperance"), Description("Индекс видимой закладки"), DefaultValue(-1)]
        public int SelectedIndex
        {
            get
            {
                // A pending index takes precedence until items exist and it is applied.
                if (_cachedSelectedIndex != -1)
                    return _cachedSelectedIndex;
                return _selectedIndex;
            }
            set
            {
                // -1 is allowed and means no selection.
                if (value < -1)
                {
                    throw new ArgumentOutOfRangeException("value", Resources.errActiveViewIndex_TooSmall);
                }
                // With no items yet the value is only stored, without an upper bound check, and
                // OnPreRender applies it later.
                if (Items.Count == 0)
                {
                    _cachedSelectedIndex = value;
                    return;
                }
                if (value >= Items.Count)
                {
                    throw new ArgumentOutOfRangeException("value", Resources.errActiveViewIndex_OutOfRange);
                }
                int previousIndex = _selectedIndex;
                _selectedIndex = value;
                _cachedSelectedIndex = -1;
                // Active flags change only when the index changes; setting -1 clears the previous
                // item and leaves none active.
                if (previousIndex != value)
                {
                    if ((previousIndex != -1) && (Items.Count > previousIndex))
                    {
                        Items[previousIndex].Active = false;
                    }
                    if ((Items.Count > 0) && (value != -1))
                    {
                        Items[value].Active = true;
                    }
                }
            }
        }

        [Category("Behavior"), Description("Культура сборки"), DefaultValue(typeof(CultureInfo), "(Default)")]
        public CultureInfo Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

        private string HiddenFieldID
        {
            get
            {
                // Built from the control ID, for example "Tabs" gives "__BOOKMARKERTabs".
                return string.Format(Culture, "{0}{1}", BookmarkerName, ID);
            }
        }
    }

    /// <summary>
    /// Chooses which template InitializeItem instantiates around a header.
    /// </summary>
    public enum TemplateType
    {
        HeaderTemplate,
        SeparatorTemplate,
        FooterTemplate
    }

    /// <summary>
    /// Markup children of this control are parsed as BookmarkItem objects and become its Items.
    /// </summary>
    [ParseChildren(typeof(BookmarkItem)), PersistChildren(false), AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal), AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
    public class Bookmarks : Control
    {
        [Browsable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public virtual BookmarkCollection Items
        {
            get
            {
                return (BookmarkCollection)base.Controls;
            }
        }

        protected override ControlCollection CreateControlCollection()
        {
            // Returning BookmarkCollection here is what makes the cast in Items valid.
            return new BookmarkCollection(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool runat
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool IsPreviousItemVisible(int index)
        {
            // Guards index - 1 from wrapping; the loop scans toward 0, and index 0 returns false
            // because no earlier item exists.
            if (index == Int32.MinValue)
                throw new ArgumentOutOfRangeException("index", Resources.errInt32_Underflow);

            for (int i = index - 1; i >= 0; i--)
            {
                if (Items[i].Visible)
                    return true;
            }
            return false;
        }

        public bool IsNextItemVisible(int index)
        {
            // Guards index + 1 from wrapping; an index at or past the last item returns false.
            if (index == Int32.MaxValue)
                throw new ArgumentOutOfRangeException("index", Resources.errInt32_Overflow);
            
            for (int i = index + 1; i < Items.Count; i++)
            {
                if (Items[i].Visible)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Add and AddAt silently drop any child that isn't a BookmarkItem, such as literal text
    /// between item tags.
    /// </summary>
    public class BookmarkCollection : ControlCollection
    {
        public BookmarkCollection(System.Web.UI.Control owner)
            : base(owner)
        {
        }

        public override void Add(System.Web.UI.Control child)
        {
            //если дочерний элемент был закладкой - то добавляем его
            if (child is BookmarkItem)
                base.Add(child);
        }

        public override void AddAt(int index, System.Web.UI.Control child)
        {
            //если дочерний элемент был закладкой - то добавляем его
            if (child is BookmarkItem)
                base.AddAt(index, child);
        }

        public BookmarkItem this[int index]
        {
            get
            {
                return (BookmarkItem)base[index];
            }
        }
    }

    /// <summary>
    /// Holds the three optional templates that InitializeItem places around the headers.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
    public class BookmarkerTemplates
    {
        private ITemplate _headerTemplate;
        private ITemplate _separatorTemplate;
        private ITemplate _footerTemplate;

        /// <summary>
        /// TemplateContainer declares BookmarkPlaceHolder as the container type seen by binding
        /// expressions inside the template.
        /// </summary>
        [TemplateContainer(typeof(BookmarkPlaceHolder)), PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate HeaderTemplate
        {
            get { return _headerTemplate; }
            set { _headerTemplate = value; }
        }

        [TemplateContainer(typeof(BookmarkPlaceHolder)), PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate SeparatorTemplate
        {
            get { return _separatorTemplate; }
            set { _separatorTemplate = value; }
        }

        [TemplateContainer(typeof(BookmarkPlaceHolder)), PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate FooterTempalte
        {
            get { return _footerTemplate; }
            set { _footerTemplate = value; }
        }
    }

    [AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), DefaultProperty("Text")]
    public class BookmarkItem : Panel
    {
        private string _text;
        private bool _active;
        private string _navigateUrl;

        [Category("Apperance"), Description("Заголовок закладки"), DefaultValue(""), Localizable(true)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        [Browsable(false), Category("Apperance"), Description("Определение активной закладки"), DefaultValue(false)]
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        [Description("Ссылка, при нажатии на которую произойдёт переход"), Category("Apperance"), DefaultValue(false), Browsable(false)]
        public string NavigateUrl
        {
            get { return _navigateUrl; }
            set { _navigateUrl = value; }
        }

        /// <summary>
        /// In the designer only the active item is drawn; at run time inactive items are still
        /// written out, hidden with display:none.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (DesignMode)
            {
                if (!Active)
                    return;
            }
            else
            {
                if (!Active)
                    Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            base.RenderControl(writer);
        }
    }

    /// <summary>
    /// Adds naming-container behaviour to PlaceHolder so each instantiated template gets its own ID
    /// scope.
    /// </summary>
    public class BookmarkPlaceHolder : PlaceHolder, INamingContainer
    {
    }
}
