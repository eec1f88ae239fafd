<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="IP_ImageGrid.ascx.cs" Inherits="RendaLix.Controls.IP_ImageGrid" %>
<asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_photo" />
<asp:ListView ID="ImageListView2" runat="server">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate><li><a href="<%# ResolveUrl((string)Container.DataItem) %>"><%# System.IO.Path.GetFileName((string)Container.DataItem) %></a></li></ItemTemplate>
</asp:ListView>
<asp:ListView ID="ImageListView3" runat="server" Visible="false" />
<asp:ListView ID="ImageListView" runat="server" OnItemCommand="ImageListView_ItemCommand">
    <LayoutTemplate><div><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></div></LayoutTemplate>
    <ItemTemplate><img src="<%# ResolveUrl((string)Container.DataItem) %>" alt="Report photo" width="200" /></ItemTemplate>
</asp:ListView>
