<%@ Page Title="Choose your role" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="RendaLix.Default" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow>
            <asp:TableCell><asp:ImageButton ID="ProjectButton" runat="server" AlternateText="Project" OnClick="ProjectButton_Click" /><br /><asp:Label ID="Label1" runat="server" Text="Project (IP)" /></asp:TableCell>
            <asp:TableCell><asp:ImageButton ID="ProgrammeButton" runat="server" AlternateText="Programme" OnClick="ProgrammeButton_Click" /><br /><asp:Label ID="Label2" runat="server" Text="Programme" /></asp:TableCell>
            <asp:TableCell><asp:ImageButton ID="COButton" runat="server" AlternateText="CO/PMU" OnClick="COButton_Click" /><br /><asp:Label ID="Label3" runat="server" Text="CO/PMU" /></asp:TableCell>
            <asp:TableCell><asp:ImageButton ID="LOAButton" runat="server" AlternateText="LOA" OnClick="LOAButton_Click" /><br /><asp:Label ID="Label4" runat="server" Text="LOA" /></asp:TableCell>
        </asp:TableRow>
    </asp:Table>
</asp:Content>
