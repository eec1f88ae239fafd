<%@ Page Title="Approved reports" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Approved_Project_Reports.aspx.cs" Inherits="RendaLix.CO.Approved_Project_Reports" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="ApprovedProjectsDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_report" AutoGenerateWhereClause="true">
        <WhereParameters><asp:Parameter Name="approved" Type="Boolean" DefaultValue="true" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:Label ID="ContextLabel" runat="server" Text="Reports approved by Programme" Font-Bold="true" />
    <asp:Label ID="Error" runat="server" ForeColor="Red" Visible="false" />
    <asp:GridView ID="ApprovedProjectsGridView" runat="server" AutoGenerateColumns="false" DataSourceID="ApprovedProjectsDataSource" DataKeyNames="ip_id,year_id,report_period_id,RFP_id" OnRowCommand="ApprovedProjectsGridView_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="Partner"><ItemTemplate><%# Eval("implementing_partner.name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Call"><ItemTemplate><%# Eval("RFP.RFP_name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Period"><ItemTemplate><%# Eval("report_period.period") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Year"><ItemTemplate><%# Eval("year.year1") %></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="view" Text="Review" />
            <asp:ButtonField CommandName="pdf" Text="PDF" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="GridView1" runat="server" Visible="false" />
</asp:Content>
