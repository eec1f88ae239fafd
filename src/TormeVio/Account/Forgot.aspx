<%@ Page Title="Forgot password" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Forgot.aspx.cs" Inherits="TormeVio.Account.ForgotPassword" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="Label3" runat="server" Text="Enter your e-mail address and your password will be sent to you." />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" AssociatedControlID="EmailTX" Text="E-mail" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="EmailTX" runat="server" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="GetPWordButton" runat="server" Text="Send password" OnClick="GetPWordButton_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="Error" runat="server" Visible="false" ForeColor="Red" />
</asp:Content>
