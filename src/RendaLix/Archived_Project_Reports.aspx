<%@ Page Title="Archived reports" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Archived_Project_Reports.aspx.cs" Inherits="RendaLix.Archived_Project_Reports" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="ArchivedProjectsDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_report" AutoGenerateWhereClause="true">
        <WhereParameters><asp:Parameter Name="archived" Type="Boolean" DefaultValue="true" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:Label ID="ContextLabel" runat="server" Text="Archived reports" Font-Bold="true" />
    <asp:Label ID="Error" runat="server" ForeColor="Red" Visible="false" />
    <asp:GridView ID="ArchivedProjectsGridView1" runat="server" AutoGenerateColumns="false" DataSourceID="ArchivedProjectsDataSource" DataKeyNames="ip_id,year_id,report_period_id,RFP_id" OnRowCommand="ArchivedProjectsGridView1_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="Partner"><ItemTemplate><%# Eval("implementing_partner.name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Call"><ItemTemplate><%# Eval("RFP.RFP_name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Period"><ItemTemplate><%# Eval("report_period.period") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Year"><ItemTemplate><%# Eval("year.year1") %></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="pdf" Text="PDF" />
            <asp:ButtonField CommandName="return" Text="Un-archive" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="ArchivedProjectsGridView2" runat="server" Visible="false" DataKeyNames="ip_id,year_id,report_period_id,RFP_id" OnRowCommand="ArchivedProjectsGridView2_RowCommand" />
</asp:Content>
