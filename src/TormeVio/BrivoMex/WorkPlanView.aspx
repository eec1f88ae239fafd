<%@ Page Title="Work plan" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="WorkPlanView.aspx.cs" Inherits="TormeVio.BrivoMex.WorkPlanView" EnableEventValidation="false" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/filter.css" rel="stylesheet" />
    <script src="Scripts/filter.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p><asp:HyperLink ID="NewActivityLink" runat="server" NavigateUrl="~/BrivoMex/New_Data.aspx" Text="Add an activity" /></p>
    <h2>My work plan</h2>
    <asp:GridView ID="IPWorkPlanGridView" runat="server" AutoGenerateColumns="false" DataKeyNames="monitoring_plan_id" OnRowDataBound="IPWorkPlanGridView_RowDataBound" EmptyDataText="No activities for your organisation.">
        <Columns>
            <asp:BoundField HeaderText="Call" DataField="call" />
            <asp:BoundField HeaderText="Partner" DataField="abbreviation" />
            <asp:BoundField HeaderText="Outcome" DataField="outcome_id" />
            <asp:BoundField HeaderText="Output" DataField="output_id" />
            <asp:TemplateField HeaderText="Indicator"><ItemTemplate><%# Convert.ToInt32(Eval("indicator_id")) > 0 ? indicatorID(Eval("indicator_id").ToString()) : "" %></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Year" DataField="year" />
            <asp:TemplateField HeaderText="Activity"><ItemTemplate><asp:Label ID="IDLabel" runat="server" Visible="false" Text='<%# Eval("monitoring_plan_id") %>' /><%# Eval("activity") %></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Indicator name" DataField="indicator_name" />
            <asp:BoundField HeaderText="Baseline" DataField="baseline" />
            <asp:BoundField HeaderText="Target" DataField="target" />
            <asp:BoundField HeaderText="Data source" DataField="data_source" />
            <asp:BoundField HeaderText="Method of collection" DataField="method_of_collection" />
            <asp:TemplateField HeaderText="Frequency"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text="Q1" Enabled="false" /><asp:CheckBox ID="CheckBox2" runat="server" Text="Q2" Enabled="false" /><asp:CheckBox ID="CheckBox3" runat="server" Text="Q3" Enabled="false" /><asp:CheckBox ID="CheckBox4" runat="server" Text="Q4" Enabled="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Programme officer" DataField="programme_officer" />
            <asp:BoundField HeaderText="Partner officer" DataField="ip_officer" />
            <asp:BoundField HeaderText="Resources" DataField="resource_required" />
            <asp:TemplateField><ItemTemplate><asp:Label ID="MsgLabel" runat="server" style="display:none" /><asp:Button ID="DelBtn" runat="server" Text="Delete" CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="DelBtn_Click" OnClientClick="return confirm(this.previousSibling.textContent);" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="EditButton" runat="server" Text="Edit" CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="EditButton_Click" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="IPWorkPlanPrintBtn" runat="server" Text="Print my work plan" OnClick="IPWorkPlanPrintBtn_Click" OnClientClick="window.print();" />
    <h2>Work plan</h2>
    <asp:HiddenField ID="hndSelectedValue" runat="server" ClientIDMode="Static" />
    <asp:Button ID="Refresh" runat="server" ClientIDMode="Static" Text="Refresh" OnClick="Refresh_Click" />
    <asp:Button ID="PrintWorkPlanBtn" runat="server" Text="Print the work plan" OnClick="PrintWorkPlanBtn_Click" />
    <asp:Button ID="ExcelExportButton" runat="server" Text="Export to Excel" OnClick="ExcelExportButton_Click" />
    <asp:GridView ID="WorkPlanGridView" runat="server" AutoGenerateColumns="false" DataKeyNames="monitoring_plan_id" OnRowDataBound="WorkPlanGridView_RowDataBound" OnRowEditing="WorkPlanGridView_RowEditing">
        <Columns>
            <asp:BoundField HeaderText="Call" DataField="call" SortExpression="Call" />
            <asp:BoundField HeaderText="Partner" DataField="abbreviation" SortExpression="abbreviation" />
            <asp:BoundField HeaderText="Outcome" DataField="outcome_id" SortExpression="outcome_id" />
            <asp:BoundField HeaderText="Output" DataField="output_id" SortExpression="output_id" />
            <asp:TemplateField HeaderText="Indicator" SortExpression="output_indicator_id"><ItemTemplate><%# Convert.ToInt32(Eval("indicator_id")) > 0 ? indicatorID(Eval("indicator_id").ToString()) : "" %></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Year" DataField="year" SortExpression="year" />
            <asp:TemplateField HeaderText="Activity"><ItemTemplate><asp:Label ID="IDLabel" runat="server" Visible="false" Text='<%# Eval("monitoring_plan_id") %>' /><%# Eval("activity") %></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Indicator name" DataField="indicator_name" />
            <asp:BoundField HeaderText="Baseline" DataField="baseline" />
            <asp:BoundField HeaderText="Target" DataField="target" />
            <asp:BoundField HeaderText="Data source" DataField="data_source" />
            <asp:BoundField HeaderText="Method of collection" DataField="method_of_collection" />
            <asp:TemplateField HeaderText="Frequency"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text="Q1" Enabled="false" /><asp:CheckBox ID="CheckBox2" runat="server" Text="Q2" Enabled="false" /><asp:CheckBox ID="CheckBox3" runat="server" Text="Q3" Enabled="false" /><asp:CheckBox ID="CheckBox4" runat="server" Text="Q4" Enabled="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Programme officer" DataField="programme_officer" />
            <asp:BoundField HeaderText="Partner officer" DataField="ip_officer" />
            <asp:BoundField HeaderText="Resources" DataField="resource_required" />
            <asp:TemplateField><ItemTemplate><asp:Label ID="MsgLabel" runat="server" style="display:none" /><asp:Button ID="DelBtn" runat="server" Text="Delete" Visible='<%# Convert.ToInt32(Eval("monitoring_plan_id")) > 0 %>' CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="DelBtn_Click" OnClientClick="return confirm(this.previousSibling.textContent);" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="EditButton" runat="server" Text="Edit" Visible='<%# Convert.ToInt32(Eval("monitoring_plan_id")) > 0 %>' CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="EditButton_Click" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:GridView ID="PrintView" runat="server" AutoGenerateColumns="false" Visible="false">
        <Columns>
            <asp:BoundField HeaderText="Call" DataField="call" />
            <asp:BoundField HeaderText="Partner" DataField="abbreviation" />
            <asp:BoundField HeaderText="Outcome" DataField="outcome_id" />
            <asp:BoundField HeaderText="Output" DataField="output_id" />
            <asp:BoundField HeaderText="Indicator" DataField="output_indicator_id" />
            <asp:BoundField HeaderText="Year" DataField="year" />
            <asp:TemplateField HeaderText="Activity"><ItemTemplate><asp:Label ID="IDLabel" runat="server" Visible="false" Text='<%# Eval("monitoring_plan_id") %>' /><%# Eval("activity") %></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Indicator name" DataField="indicator_name" />
            <asp:TemplateField HeaderText="Frequency"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text="Q1" Enabled="false" /><asp:CheckBox ID="CheckBox2" runat="server" Text="Q2" Enabled="false" /><asp:CheckBox ID="CheckBox3" runat="server" Text="Q3" Enabled="false" /><asp:CheckBox ID="CheckBox4" runat="server" Text="Q4" Enabled="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Programme officer" DataField="programme_officer" />
            <asp:BoundField HeaderText="Partner officer" DataField="ip_officer" />
            <asp:BoundField HeaderText="Resources" DataField="resource_required" />
        </Columns>
    </asp:GridView>
</asp:Content>
