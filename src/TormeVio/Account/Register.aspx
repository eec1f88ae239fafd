<%@ Page Title="Add user" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="TormeVio.Account.Register" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:EntityDataSource ID="RolesDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="roles" />
    <asp:EntityDataSource ID="RegionDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="regions" />
    <asp:EntityDataSource ID="ProjectDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="First name" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="FirstNameTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="FirstNameTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Last name" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="LastNameTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="LastNameTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label3" runat="server" Text="E-mail" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="EmailTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="EmailTextBox" ErrorMessage="Required" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="EmailTextBox" ErrorMessage="Not an e-mail address" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label9" runat="server" Text="Regions" /></asp:TableCell>
            <asp:TableCell><asp:ListBox ID="RegionListBox" runat="server" SelectionMode="Multiple" DataSourceID="RegionDataSource" DataTextField="name" DataValueField="region_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label10" runat="server" Text="Partner" /></asp:TableCell>
            <asp:TableCell><asp:ListBox ID="ProjectListBox" runat="server" SelectionMode="Single" DataSourceID="ProjectDataSource" DataTextField="abbreviation" DataValueField="ip_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Roles" /></asp:TableCell>
            <asp:TableCell><asp:ListBox ID="RolesListBox" runat="server" SelectionMode="Multiple" DataSourceID="RolesDataSource" DataTextField="role1" DataValueField="role_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Password" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="PasswordTextBox1" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="PasswordTextBox1" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Confirm password" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="PasswordTextBox2" runat="server" TextMode="Password" />
                <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="PasswordTextBox2" ControlToCompare="PasswordTextBox1" ErrorMessage="The passwords differ" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label7" runat="server" Text="Active" /></asp:TableCell>
            <asp:TableCell><asp:DropDownList ID="ActiveList" runat="server"><asp:ListItem Value="True" Text="Yes" /><asp:ListItem Value="False" Text="No" /></asp:DropDownList></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label11" runat="server" Text="Send e-mail notifications" /></asp:TableCell>
            <asp:TableCell><asp:DropDownList ID="SendEmailNotificationList" runat="server"><asp:ListItem Value="True" Text="Yes" /><asp:ListItem Value="False" Text="No" /></asp:DropDownList></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="AddUserButton" runat="server" Text="Add user" OnClick="AddUserButton_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="Label8" runat="server" />
</asp:Content>
