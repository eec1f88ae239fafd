<%@ Page Title="Years" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="ReportManagement.aspx.cs" Inherits="RendaLix.CO.ReportManagement" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:Label ID="Label3" runat="server" Text="Add a reporting year" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Year" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="YearTX" runat="server" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="Label2" runat="server" Text="Years" Font-Bold="true" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="years" OrderBy="it.year1" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns><asp:BoundField DataField="year_id" HeaderText="ID" /><asp:BoundField DataField="year1" HeaderText="Year" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" Visible="false">
        <Columns><asp:BoundField DataField="year1" HeaderText="Year" /></Columns>
    </asp:GridView>
    <asp:Label ID="Label4" runat="server" Text="Report periods" Font-Bold="true" />
    <asp:EntityDataSource ID="EntityDataSource2" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="report_period" OrderBy="it.report_period_id" />
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource2">
        <Columns><asp:BoundField DataField="report_period_id" HeaderText="ID" /><asp:BoundField DataField="period" HeaderText="Period" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView4" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource2" Visible="false">
        <Columns><asp:BoundField DataField="period" HeaderText="Period" /></Columns>
    </asp:GridView>
</asp:Content>
