<%@ Page Title="Users" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="RendaLix.CO.Users" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="users" OrderBy="it.email" EnableUpdate="true" />
    <asp:EntityDataSource ID="RegionDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="regions" />
    <asp:EntityDataSource ID="IPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner" />
    <asp:Label ID="ContextLabel" runat="server" Text="Users" Font-Bold="true" />
    <asp:Button ID="AddUserButton" runat="server" Text="Add a user" OnClick="AddUserButton_Click" />
    <asp:Button ID="Button1" runat="server" Text="Refresh" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" DataKeyNames="user_id">
        <Columns>
            <asp:BoundField DataField="email" HeaderText="E-mail" ReadOnly="true" />
            <asp:BoundField DataField="first_name" HeaderText="First name" />
            <asp:BoundField DataField="last_name" HeaderText="Last name" />
            <asp:BoundField DataField="roles" HeaderText="Roles" />
            <asp:BoundField DataField="region" HeaderText="Regions" />
            <asp:BoundField DataField="ip_id" HeaderText="Partner" ReadOnly="true" />
            <asp:CheckBoxField DataField="active" HeaderText="Active" />
            <asp:CheckBoxField DataField="send_email" HeaderText="E-mail" />
            <asp:CommandField ShowEditButton="true" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" Visible="false">
        <Columns><asp:BoundField DataField="email" HeaderText="E-mail" /></Columns>
    </asp:GridView>
</asp:Content>
