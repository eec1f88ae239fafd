<%@ Page Title="Users" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="TormeVio.Users" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="users" OrderBy="it.email" EnableUpdate="true" />
    <asp:EntityDataSource ID="RegionDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="regions" />
    <asp:EntityDataSource ID="IPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner" />
    <asp:Label ID="ContextLabel" runat="server" Text="Users" />
    <asp:Button ID="AddUserButton" runat="server" Text="Add user" OnClick="AddUserButton_Click" />
    <asp:Button ID="Button1" runat="server" Text="Refresh" />
    <asp:GridView ID="GridView1" runat="server" DataSourceID="EntityDataSource1" DataKeyNames="user_id" AutoGenerateColumns="false" AutoGenerateEditButton="true">
        <Columns>
            <asp:BoundField DataField="email" HeaderText="E-mail" />
            <asp:BoundField DataField="first_name" HeaderText="First name" />
            <asp:BoundField DataField="last_name" HeaderText="Last name" />
            <asp:BoundField DataField="roles" HeaderText="Roles" />
            <asp:BoundField DataField="region" HeaderText="Regions" />
            <asp:TemplateField HeaderText="Partner">
                <ItemTemplate><%# Eval("ip_id") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="IPList" runat="server" DataSourceID="IPDataSource" DataTextField="abbreviation" DataValueField="ip_id"
                    AppendDataBoundItems="true" SelectedValue='<%# Bind("ip_id") %>'><asp:ListItem Value="" Text="" /></asp:DropDownList></EditItemTemplate>
            </asp:TemplateField>
            <asp:CheckBoxField DataField="active" HeaderText="Active" />
            <asp:CheckBoxField DataField="send_email" HeaderText="Send e-mail" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" DataSourceID="RegionDataSource" AutoGenerateColumns="false" Caption="Regions">
        <Columns>
            <asp:BoundField DataField="region_id" HeaderText="Id" />
            <asp:BoundField DataField="name" HeaderText="Region" />
        </Columns>
    </asp:GridView>
</asp:Content>
