<%@ Page Language="C#" %>
<script runat="server">
    // ?assoc= задаёт AssociatedControlId, ?index= задаёт SelectedIndex после заполнения закладок
    protected void Page_Init(object sender, EventArgs e)
    {
        Tabs.AssociatedControlId = Request.QueryString["assoc"];
        if (Request.QueryString["index"] != null)
            Tabs.SelectedIndex = int.Parse(Request.QueryString["index"]);
        Tabs.Templates = new ZendeRio.Web.UI.BookmarkerTemplates();
        Tabs.Templates.HeaderTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new LiteralControl("<i>header</i>")));
        Tabs.Templates.SeparatorTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new Label { ID = "sep", Text = "|" }));
        Tabs.Templates.FooterTempalte = new CompiledTemplateBuilder(c => c.Controls.Add(new LiteralControl("<i>footer</i>")));
    }
</script>
<form runat="server">
    <asp:Panel ID="Strip" runat="server"><b>own</b></asp:Panel>
    <zr:Bookmarker ID="Tabs" runat="server" SelectedIndex="1" ActiveCssClass="on" InactiveCssClass="off">
        <Items>
            <zr:BookmarkItem runat="server" Text="A">a</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="B">b</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="Hidden" Visible="false">hidden</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="C" NavigateUrl="#c">c</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="D">d</zr:BookmarkItem>
        </Items>
    </zr:Bookmarker>
</form>
