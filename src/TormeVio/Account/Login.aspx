<%@ Page Title="Log in" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="TormeVio.Account.Login" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="UserNameLabel" runat="server" AssociatedControlID="Username" Text="E-mail" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="Username" runat="server" />
                <asp:RequiredFieldValidator ID="UsernameValidator" runat="server" ControlToValidate="Username" ErrorMessage="Required" />
                <asp:RegularExpressionValidator ID="EmailValidator" runat="server" ControlToValidate="Username" ErrorMessage="Not an e-mail address" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="PassWordLabel" runat="server" AssociatedControlID="Password" Text="Password" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="Password" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="PasswordValidator" runat="server" ControlToValidate="Password" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" AssociatedControlID="PersistCookie" Text="Remember me" /></asp:TableCell>
            <asp:TableCell><asp:CheckBox ID="PersistCookie" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="LogInButton" runat="server" Text="Log in" OnClick="LogInButton_Click" />
            <asp:LinkButton ID="ForgotButton" runat="server" Text="Forgot your password?" CausesValidation="false" OnClick="ForgotButton_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="Error" runat="server" Visible="false" ForeColor="Red" />
</asp:Content>
