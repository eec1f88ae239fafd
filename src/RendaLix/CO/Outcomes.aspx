<%@ Page Title="Outcomes" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Outcomes.aspx.cs" Inherits="RendaLix.CO.Outcomes" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="OutcomesDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" OrderBy="it.outcome_id" />
    <asp:Label ID="ContextLabel" runat="server" Text="Programme outcomes" Font-Bold="true" />
    <asp:Button ID="AddOutcomeButton" runat="server" Text="Add an outcome" OnClick="AddOutcomeButton_Click" />
    <asp:GridView ID="OutcomesGridView" runat="server" AutoGenerateColumns="false" DataSourceID="OutcomesDataSource">
        <Columns><asp:BoundField DataField="outcome_id" HeaderText="ID" /><asp:BoundField DataField="thematic_area" HeaderText="Thematic area" /><asp:BoundField DataField="name" HeaderText="Outcome" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="OutcomesDataSource" Visible="false">
        <Columns><asp:BoundField DataField="name" HeaderText="Outcome" /></Columns>
    </asp:GridView>
</asp:Content>
