<%@ Page Title="My profile" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="MyProfile.cs" Inherits="TormeVio.MyProfile" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="First name" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="FirstNameTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="FirstNameTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Last name" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="LastNameTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="LastNameTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Password" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="PasswordTextBox1" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="PasswordTextBox1" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Confirm password" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="PasswordTextBox2" runat="server" TextMode="Password" />
                <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="PasswordTextBox2" ControlToCompare="PasswordTextBox1" ErrorMessage="The passwords differ" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
