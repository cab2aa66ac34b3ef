<%@ Page Language="C#" %>
<script runat="server">
    // ?case= выбирает закладку в коде: code и item выбирают её, small, large и missing ошибочны
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Request.QueryString["case"])
        {
            case "code": Tabs.SelectedIndex = 2; break;
            case "item": Tabs.SetActiveBookmark(Tabs.Items[0]); break;
            case "small": Tabs.SelectedIndex = -2; break;
            case "large": Tabs.SelectedIndex = 3; break;
            case "missing": Tabs.SetActiveBookmark(new ZendeRio.Web.UI.BookmarkItem()); break;
        }
        Selected.Text = Tabs.SelectedItem.Text;
    }
</script>
<form runat="server">
    <zr:Bookmarker ID="Tabs" runat="server" SelectedIndex="1">
        <Items>
            <zr:BookmarkItem runat="server" Text="A">a</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="B">b</zr:BookmarkItem>
            <zr:BookmarkItem runat="server" Text="C">c</zr:BookmarkItem>
        </Items>
    </zr:Bookmarker>
    <asp:Label ID="Selected" runat="server" />
</form>
