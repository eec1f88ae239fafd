<%@ Page Title="Access denied" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AccessDenied.aspx.cs" Inherits="RendaLix.AccessDenied" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Access denied</h2>
    <p>You do not have the rights to view that page.</p>
</asp:Content>
