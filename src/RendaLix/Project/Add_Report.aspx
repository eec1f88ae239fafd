<%@ Page Title="Add report" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Add_Report.aspx.cs" Inherits="RendaLix.Project.Add_Report" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="RFPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_id" />
    <asp:EntityDataSource ID="ReportPeriodDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="report_period" OrderBy="it.report_period_id" />
    <asp:EntityDataSource ID="YearDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="years" OrderBy="it.year1" />
    <asp:Table ID="T1" runat="server"><asp:TableRow><asp:TableCell>
        <asp:Label ID="Label1" runat="server" Text="Call for proposals" />
        <asp:DropDownList ID="RFPList" runat="server" DataSourceID="RFPDataSource" DataTextField="RFP_name" DataValueField="RFP_id" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="RFPList_SelectedIndexChanged"><asp:ListItem Value="" Text="Choose a call" /></asp:DropDownList>
        <asp:Label ID="ProjectLabel" runat="server" Text="Implementing partner" />
        <asp:DropDownList ID="IPList" runat="server" DataValueField="ip_id" DataTextField="abbreviation" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Table ID="T2" runat="server"><asp:TableRow><asp:TableCell>
        <asp:Label ID="ReportPeriodLabel" runat="server" Text="Report period" />
        <asp:DropDownList ID="ReportPeriodList" runat="server" DataSourceID="ReportPeriodDataSource" DataTextField="period" DataValueField="report_period_id" />
        <asp:Label ID="YearLabel" runat="server" Text="Year" />
        <asp:DropDownList ID="YearList" runat="server" DataSourceID="YearDataSource" DataTextField="year1" DataValueField="year_id" />
        <asp:Label ID="EditorLabel" runat="server" Text="Report authors" />
        <asp:TextBox ID="EditorTextBox" runat="server" />
        <asp:Label ID="L2" runat="server" Text="*" />
        <asp:RequiredFieldValidator ID="EditorValidator" runat="server" ControlToValidate="EditorTextBox" ErrorMessage="Enter the report's authors" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell>
        <asp:Button ID="ReportButton" runat="server" Text="Create report" OnClick="ReportButton_Click" />
        <asp:Button ID="Button1" runat="server" Text="Back" OnClientClick="history.back(); return false;" CausesValidation="false" />
        <asp:Label ID="Error" runat="server" Visible="false" />
    </asp:TableCell></asp:TableRow></asp:Table>
</asp:Content>
