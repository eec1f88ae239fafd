<%@ Page Title="Test" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="test.aspx.cs" Inherits="RendaLix.CO.test" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Add a report" OnClick="ImageButton1_Click" />
    <asp:Label ID="Label1" runat="server" />
</asp:Content>
