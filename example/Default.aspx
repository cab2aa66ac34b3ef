<%@ Page Language="C#" %>
<script runat="server">
    // Mono не компилирует <Templates> в разметке (CS0841), поэтому шаблоны задаются в коде
    protected void Page_Init(object sender, EventArgs e)
    {
        Tabs.Templates = new ZendeRio.Web.UI.BookmarkerTemplates();
        Tabs.Templates.HeaderTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new LiteralControl("[ ")));
        Tabs.Templates.SeparatorTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new Label { ID = "sep", Text = " | " }));
        Tabs.Templates.FooterTempalte = new CompiledTemplateBuilder(c => c.Controls.Add(new LiteralControl(" ]")));
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <title>Bookmarker</title>
    <style>
        .active { font-weight: bold; color: #000; }
        .inactive { color: #06c; cursor: pointer; }
    </style>
</head>
<body>
    <form runat="server">
        <zr:Bookmarker ID="Tabs" runat="server" SelectedIndex="1" ActiveCssClass="active" InactiveCssClass="inactive">
            <Items>
                <zr:BookmarkItem runat="server" Text="One">First panel</zr:BookmarkItem>
                <zr:BookmarkItem runat="server" Text="Two">Second panel</zr:BookmarkItem>
                <zr:BookmarkItem runat="server" Text="Three">Third panel</zr:BookmarkItem>
            </Items>
        </zr:Bookmarker>
        <asp:Button ID="Post" runat="server" Text="Post" />
    </form>
</body>
</html>
