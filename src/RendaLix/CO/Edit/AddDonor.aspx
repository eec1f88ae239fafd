<%@ Page Title="Add a donor" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddDonor.aspx.cs" Inherits="RendaLix.CO.Edit.AddDonor" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:Label ID="Label3" runat="server" Text="Add a donor" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Donor" /></asp:TableCell><asp:TableCell><asp:TextBox ID="DonorTX" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" />
</asp:Content>
