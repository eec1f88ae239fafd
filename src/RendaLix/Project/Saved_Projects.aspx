<%@ Page Title="Saved reports" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Saved_Projects.aspx.cs" Inherits="RendaLix.Project.Saved_Projects" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="SavedProjectsDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_report" AutoGenerateWhereClause="true" EnableDelete="true">
        <WhereParameters><asp:Parameter Name="saved" Type="Boolean" DefaultValue="true" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:Label ID="ContextLabel" runat="server" Text="Saved reports" Font-Bold="true" />
    <a href="<%= ResolveUrl("~/RendaLix/Project/Add_Report.aspx") %>">Add a report</a>
    <asp:Label ID="Error" runat="server" ForeColor="Red" Visible="false" />
    <asp:GridView ID="SavedProjectsGridView" runat="server" AutoGenerateColumns="false" DataSourceID="SavedProjectsDataSource" DataKeyNames="ip_id,year_id,report_period_id,RFP_id" OnRowCommand="SavedProjectsGridView_RowCommand" OnRowDataBound="SavedProjectsGridView_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Partner"><ItemTemplate><%# Eval("implementing_partner.name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Call"><ItemTemplate><%# Eval("RFP.RFP_name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Period"><ItemTemplate><%# Eval("report_period.period") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Year"><ItemTemplate><%# Eval("year.year1") %></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="access" Text="Open" />
            <asp:ButtonField CommandName="pdf" Text="PDF" />
            <asp:CommandField ShowDeleteButton="true" ButtonType="Button" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="SavedProjectsGridView1" runat="server" Visible="false" />
    <asp:GridView ID="SavedProjectsGridView2" runat="server" Visible="false" />
</asp:Content>
