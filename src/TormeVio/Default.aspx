<%@ Page Title="Dashboard" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="TormeVio.Default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="CallDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" />
    <asp:EntityDataSource ID="YearDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="years" />
    <asp:EntityDataSource ID="ReporPeriodDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="report_period" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow>
            <asp:TableCell><asp:ImageButton ID="QuarterlyReportsButton" runat="server" AlternateText="Quarterly Reports" CausesValidation="false" OnClick="QuarterlyReportsButton_Click" />
                <asp:Label ID="Label1" runat="server" Text="Quarterly Reports" /></asp:TableCell>
            <asp:TableCell><asp:ImageButton ID="AgreementsButton" runat="server" AlternateText="Monitoring Plan" CausesValidation="false" OnClick="AgreementsButton_Click" />
                <asp:Label ID="Label2" runat="server" Text="Monitoring Plan" /></asp:TableCell>
        </asp:TableRow>
    </asp:Table>
    <asp:Panel ID="Dash" runat="server">
        <asp:Table ID="Table2" runat="server">
            <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Label ID="Label3" runat="server" Text="Generate a report" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Call" /></asp:TableCell>
                <asp:TableCell><asp:DropDownList ID="CallList" runat="server" DataSourceID="CallDataSource" DataTextField="RFP_name" DataValueField="RFP_id" />
                    <asp:RequiredFieldValidator ID="RF1" runat="server" ControlToValidate="CallList" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Year" /></asp:TableCell>
                <asp:TableCell><asp:DropDownList ID="YearList" runat="server" DataSourceID="YearDataSource" DataTextField="year1" DataValueField="year_id" />
                    <asp:RequiredFieldValidator ID="RF2" runat="server" ControlToValidate="YearList" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Report period" /></asp:TableCell>
                <asp:TableCell><asp:DropDownList ID="ReportPeriodList" runat="server" DataSourceID="ReporPeriodDataSource" DataTextField="period" DataValueField="report_period_id" />
                    <asp:RequiredFieldValidator ID="RF3" runat="server" ControlToValidate="ReportPeriodList" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell><asp:Label ID="Label7" runat="server" Text="Report" /></asp:TableCell>
                <asp:TableCell><asp:DropDownList ID="ReportTypeList" runat="server">
                        <asp:ListItem Value="1" Text="Narrative" />
                        <asp:ListItem Value="2" Text="Results" />
                        <asp:ListItem Value="3" Text="Monitoring and Evaluation" />
                        <asp:ListItem Value="4" Text="Success Stories" />
                        <asp:ListItem Value="5" Text="Upcoming Activities" />
                        <asp:ListItem Value="6" Text="Risks and Mitigation" />
                        <asp:ListItem Value="7" Text="Photographs" />
                    </asp:DropDownList>
                    <asp:RequiredFieldValidator ID="RF4" runat="server" ControlToValidate="ReportTypeList" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
            <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="GenerateReportButton" runat="server" Text="Generate PDF" OnClick="GenerateReportButton_Click" /></asp:TableCell></asp:TableRow>
        </asp:Table>
    </asp:Panel>
    <h3>Implementing partners per call</h3>
    <asp:Table ID="ImplementingPartnersTable" runat="server">
        <asp:TableHeaderRow><asp:TableHeaderCell ID="ipHeaderCell" Text="Calls" /></asp:TableHeaderRow>
        <asp:TableRow ID="ipRow" />
    </asp:Table>
    <h3>Expenditure against budget</h3>
    <asp:Table ID="CallTable" runat="server"><asp:TableRow ID="CallTableRow" /></asp:Table>
    <h3>Reports</h3>
    <asp:Table ID="ReportStatusTable" runat="server">
        <asp:TableRow ID="savedRow"><asp:TableCell Text="Saved" /></asp:TableRow>
        <asp:TableRow ID="submittedRow"><asp:TableCell Text="Submitted" /></asp:TableRow>
        <asp:TableRow ID="approvedRow"><asp:TableCell Text="Approved" /></asp:TableRow>
        <asp:TableRow ID="archivedRow"><asp:TableCell Text="Archived" /></asp:TableRow>
    </asp:Table>
    <h3>Project implementation status</h3>
    <asp:Table ID="ProjectImplementationTable" runat="server">
        <asp:TableHeaderRow><asp:TableHeaderCell ID="ImplementationHeader" Text="Status per call" /></asp:TableHeaderRow>
        <asp:TableRow ID="ImplementationCallRow" />
    </asp:Table>
    <asp:Table ID="ProjectProgressBarChartTable" runat="server"><asp:TableRow ID="BarChartTableRow" /></asp:Table>
    <h3>Beneficiaries</h3>
    <asp:Table ID="BeneficiariesTable" runat="server">
        <asp:TableHeaderRow ID="headerRow"><asp:TableHeaderCell ID="headerRowCell" Text="Beneficiaries per call" /></asp:TableHeaderRow>
        <asp:TableRow ID="beneficariesRow" />
    </asp:Table>
</asp:Content>
