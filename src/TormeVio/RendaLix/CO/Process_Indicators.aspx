<%@ Page Title="Process indicators" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Process_Indicators.aspx.cs" Inherits="TormeVio.RendaLix.CO.Process_Indicators" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="ContextLabel" runat="server" Text="Process indicators" Font-Bold="true" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicators" AutoGenerateWhereClause="true" OrderBy="it.indicator_id">
        <WhereParameters><asp:Parameter Name="indicator_type_id" Type="Int32" DefaultValue="2" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns><asp:BoundField DataField="output_indicator_id" HeaderText="ID" /><asp:BoundField DataField="name" HeaderText="Indicator" /><asp:BoundField DataField="baseline" HeaderText="Baseline" /><asp:BoundField DataField="target" HeaderText="Target" /></Columns>
    </asp:GridView>
    <h3>Your partner's indicators</h3>
    <asp:EntityDataSource ID="IPEntityDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicators" AutoGenerateWhereClause="true" OnQueryCreated="IPEntityDataSource_QueryCreated">
        <WhereParameters><asp:Parameter Name="indicator_type_id" Type="Int32" DefaultValue="2" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="IPEntityDataSource">
        <Columns><asp:BoundField DataField="output_indicator_id" HeaderText="ID" /><asp:BoundField DataField="name" HeaderText="Indicator" /><asp:BoundField DataField="baseline" HeaderText="Baseline" /><asp:BoundField DataField="target" HeaderText="Target" /></Columns>
    </asp:GridView>
</asp:Content>
