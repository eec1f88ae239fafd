<%@ Page Title="Outputs" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Output_List.aspx.cs" Inherits="RendaLix.CO.Output_List" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_output" OrderBy="it.output_id" />
    <asp:Label ID="ContextLabel" runat="server" Text="Programme outputs" Font-Bold="true" />
    <asp:Button ID="AddOutputButton" runat="server" Text="Add an output" OnClick="AddOutputButton_Click" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns><asp:BoundField DataField="output_id" HeaderText="ID" /><asp:BoundField DataField="outcome_id" HeaderText="Outcome" /><asp:BoundField DataField="name" HeaderText="Output" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" Visible="false">
        <Columns><asp:BoundField DataField="name" HeaderText="Output" /></Columns>
    </asp:GridView>
</asp:Content>
