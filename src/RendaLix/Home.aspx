<%@ Page Title="Home" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Home.aspx.cs" Inherits="RendaLix.Home" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <h2>M&amp;E Reporting System</h2>
    <p>Choose a page from the menu.</p>
</asp:Content>
