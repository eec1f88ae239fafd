<%@ Page Title="Indicators of an activity" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="AddNewIndicatorToActivity.aspx.cs" Inherits="TormeVio.BrivoMex.AddNewIndicatorToActivity" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="OutcomeDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" OrderBy="it.outcome_id" />
    <asp:EntityDataSource ID="ImplementingPartnerDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner" OrderBy="it.abbreviation" />
    <asp:EntityDataSource ID="RFPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_name" />
    <asp:EntityDataSource ID="YearDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="years" OrderBy="it.year1" />
    <asp:EntityDataSource ID="ActivityDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="monitoring_plan" EnableUpdate="true" EnableDelete="true" />
    <asp:EntityDataSource ID="IndicatorDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="activity_indicator_connector" Include="indicator" />
    <h2>Activity</h2>
    <asp:DetailsView ID="ActivityDetailsView" runat="server" DataSourceID="ActivityDataSource" DataKeyNames="monitoring_plan_id" AutoGenerateRows="false" OnItemDeleted="ActivityDetailsView_ItemDeleted">
        <Fields>
            <asp:TemplateField HeaderText="Call">
                <ItemTemplate><%# Eval("RFP.RFP_name") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="RFPEditList" runat="server" DataSourceID="RFPDataSource" DataTextField="RFP_name" DataValueField="RFP_id" SelectedValue='<%# Bind("RFP_id") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Partner">
                <ItemTemplate><%# Eval("implementing_partner.abbreviation") %></ItemTemplate>
                <EditItemTemplate><custom:customDropDownList ID="IPList" runat="server" DataSourceID="ImplementingPartnerDataSource" DataTextField="abbreviation" DataValueField="ip_id" SelectedValue='<%# Bind("ip_id") %>' OnDataBound="IPList_DataBound" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Activity" DataField="activity" />
            <asp:BoundField HeaderText="Programme officer" DataField="programme_officer" />
            <asp:BoundField HeaderText="Partner officer" DataField="ip_officer" />
            <asp:TemplateField HeaderText="Year">
                <ItemTemplate><%# Eval("year.year1") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="YearEditList" runat="server" DataSourceID="YearDataSource" DataTextField="year1" DataValueField="year_id" SelectedValue='<%# Bind("year_id") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Resources" DataField="resource_required" />
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
        </Fields>
    </asp:DetailsView>
    <h2>Its indicators</h2>
    <asp:GridView ID="IndicatorGridView" runat="server" DataSourceID="IndicatorDataSource" AutoGenerateColumns="false" EmptyDataText="No indicators yet.">
        <Columns>
            <asp:BoundField HeaderText="Outcome" DataField="outcome_id" />
            <asp:BoundField HeaderText="Output" DataField="output_id" />
            <asp:TemplateField HeaderText="Indicator"><ItemTemplate><%# Eval("indicator.output_indicator_id") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Name"><ItemTemplate><%# Eval("indicator.name") %></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h2>Add an indicator</h2>
    <asp:Label ID="MsgLabel" runat="server" />
    <asp:Table ID="Table2" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label7" runat="server" Text="Outcome" /></asp:TableCell>
            <asp:TableCell><custom:customDropDownList ID="OutcomeList" runat="server" DataSourceID="OutcomeDataSource" DataTextField="outcome_id" DataValueField="outcome_id" AutoPostBack="true" OnSelectedIndexChanged="OutcomeList_SelectedIndexChanged" OnDataBound="OutcomeList_DataBound" />
                <asp:Label ID="OutcomeLabel" runat="server" /><asp:RequiredFieldValidator ID="V3" runat="server" ControlToValidate="OutcomeList" InitialValue="N/A" ValidationGroup="Indicator" ErrorMessage="Choose an outcome" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label3" runat="server" Text="Output" /></asp:TableCell>
            <asp:TableCell><custom:customDropDownList ID="OutputList" runat="server" DataTextField="output_id" DataValueField="output_id" AutoPostBack="true" OnSelectedIndexChanged="OutputList_SelectedIndexChanged" OnDataBound="OutputList_DataBound" />
                <asp:Label ID="OutputLabel" runat="server" /><asp:RequiredFieldValidator ID="V4" runat="server" ControlToValidate="OutputList" ValidationGroup="Indicator" ErrorMessage="Choose an output" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Output indicator" /></asp:TableCell>
            <asp:TableCell><custom:customDropDownList ID="IndicatorList" runat="server" DataTextField="output_indicator_id" DataValueField="indicator_id" AutoPostBack="true" OnSelectedIndexChanged="IndicatorList_SelectedIndexChanged" OnDataBound="IndicatorList_DataBound"><asp:ListItem>N/A</asp:ListItem></custom:customDropDownList>
                <asp:Label ID="IndicatorLabel" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="or a process indicator" /></asp:TableCell>
            <asp:TableCell><asp:TextBox ID="ProcessIndicatorTextBox" runat="server" Width="30em" OnTextChanged="ProcessIndicatorTextBox_TextChanged" />
                <ajaxToolkit:AutoCompleteExtender ID="AutoCompleteExtender1" runat="server" TargetControlID="ProcessIndicatorTextBox" ServicePath="~/BrivoMex/Classes/AutoComplete.asmx" ServiceMethod="AutoCompleteAjaxRequest" MinimumPrefixLength="1" />
                <asp:HiddenField ID="ProcessIndicatorIdHiddenField" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:CustomValidator ID="IndicatorCustomValidator" runat="server" OnServerValidate="IndicatorCustomValidator_ServerValidate" ValidationGroup="Indicator" ErrorMessage="Choose an output indicator or type a process indicator, not both." /><br />
    <asp:Button ID="SaveIndicatorBtn" runat="server" Text="Save the indicator" ValidationGroup="Indicator" OnClick="SaveIndicatorBtn_Click" />
    <asp:Button ID="ReturnBtn" runat="server" Text="Add another activity" CausesValidation="false" OnClick="ReturnBtn_Click" />
</asp:Content>
