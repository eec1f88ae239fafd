<%@ Page Title="Donors" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="DonorManagement.aspx.cs" Inherits="RendaLix.CO.DonorManagement" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="donors" OrderBy="it.name" EnableUpdate="true" EnableDelete="true" />
    <asp:Label ID="ContextLabel" runat="server" Text="Donors" Font-Bold="true" />
    <asp:Button ID="AddDonorButton" runat="server" Text="Add a donor" OnClick="AddDonorButton_Click" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" DataKeyNames="donor_id">
        <Columns><asp:BoundField DataField="name" HeaderText="Donor" /><asp:CommandField ShowEditButton="true" ShowDeleteButton="true" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" Visible="false">
        <Columns><asp:BoundField DataField="name" HeaderText="Donor" /></Columns>
    </asp:GridView>
</asp:Content>
