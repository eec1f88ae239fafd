<%@ Page Title="Add an activity" Language="C#" MasterPageFile="~/BrivoMex/Site.Master" AutoEventWireup="true" CodeBehind="New_Data.aspx.cs" Inherits="BrivoMex.New_Data" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="ThematicAreaDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" />
    <asp:EntityDataSource ID="OutcomeDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" />
    <asp:EntityDataSource ID="FrequencyDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="report_period" Where="it.report_period_id <= @lastQuarter" OrderBy="it.report_period_id">
        <WhereParameters><asp:Parameter Name="lastQuarter" Type="Int32" DefaultValue="4" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="RFPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_name" />
    <asp:EntityDataSource ID="YearDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="years" OrderBy="it.year1" />
    <h2>Add an activity</h2>
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label8" runat="server" Text="Call" /></asp:TableCell><asp:TableCell>
            <asp:UpdatePanel ID="up1" runat="server"><ContentTemplate>
                <asp:DropDownList ID="RFPList" runat="server" DataSourceID="RFPDataSource" DataTextField="RFP_name" DataValueField="RFP_id" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="RFPList_SelectedIndexChanged">
                    <asp:ListItem Value="0" Text="Choose a call" /></asp:DropDownList>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="RFPList" InitialValue="0" ErrorMessage="Required" />
                <asp:Label ID="Label2" runat="server" Text="Partner" />
                <custom:customDropDownList ID="IPList" runat="server" DataTextField="abbreviation" DataValueField="ip_id" OnDataBound="IPList_DataBound" />
                <asp:RequiredFieldValidator ID="V2" runat="server" ControlToValidate="IPList" ErrorMessage="Required" />
            </ContentTemplate></asp:UpdatePanel></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Activity" /></asp:TableCell><asp:TableCell><asp:TextBox ID="ActivityTextBox" runat="server" TextMode="MultiLine" /><asp:RequiredFieldValidator ID="V5" runat="server" ControlToValidate="ActivityTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label11" runat="server" Text="Programme officer" /></asp:TableCell><asp:TableCell><asp:TextBox ID="ProgrammeOfficerTextBox" runat="server" /><asp:RequiredFieldValidator ID="V10" runat="server" ControlToValidate="ProgrammeOfficerTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label12" runat="server" Text="Partner officer" /></asp:TableCell><asp:TableCell><asp:TextBox ID="IPOfficerTextBox" runat="server" /><asp:RequiredFieldValidator ID="V11" runat="server" ControlToValidate="IPOfficerTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label18" runat="server" Text="Year" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="YearList" runat="server" DataSourceID="YearDataSource" DataTextField="year1" DataValueField="year_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Reporting frequency" /></asp:TableCell><asp:TableCell><asp:CheckBoxList ID="FrequencyCheckBoxList" runat="server" DataSourceID="FrequencyDataSource" DataTextField="period" DataValueField="report_period_id" RepeatDirection="Horizontal" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label16" runat="server" Text="Resources required" /></asp:TableCell><asp:TableCell><asp:TextBox ID="ResourceTextBox" runat="server" /><asp:RequiredFieldValidator ID="V16" runat="server" ControlToValidate="ResourceTextBox" ErrorMessage="Required" /><asp:RegularExpressionValidator ID="REV1" runat="server" ControlToValidate="ResourceTextBox" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="A number" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:HiddenField ID="IndicatorValue" runat="server" />
    <asp:Button ID="AddIndicatorBtn" runat="server" Text="Save and add indicators" OnClick="AddIndicatorBtn_Click" />
    <asp:Button ID="CancelActivityBtn" runat="server" Text="Cancel" CausesValidation="false" OnClick="CancelActivityBtn_Click" />
    <asp:HiddenField ID="popupfield" runat="server" />
    <ajaxToolkit:ModalPopupExtender ID="mp1" runat="server" TargetControlID="CancelActivityBtn" PopupControlID="Panel1" />
    <asp:Panel ID="Panel1" runat="server" BackColor="White" BorderStyle="Solid" BorderWidth="1">
        <p>Discard this activity?</p>
        <asp:HyperLink ID="DiscardLink" runat="server" NavigateUrl="~/BrivoMex/WorkPlanView.aspx" Text="Yes, discard it" />
        <asp:Button ID="CancelBtn" runat="server" Text="No, go on" CausesValidation="false" OnClick="CancelBtn_Click" />
    </asp:Panel>
</asp:Content>
