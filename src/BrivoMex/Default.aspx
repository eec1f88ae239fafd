<%@ Page Title="Monitoring plan" Language="C#" MasterPageFile="~/BrivoMex/Site.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="BrivoMex.Default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="HeadContent" runat="server">
    <link href="Styles/filter.css" rel="stylesheet" />
    <script src="Scripts/filter.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>My monitoring plan</h2>
    <asp:GridView ID="IPMonitoringPlanGridView" runat="server" AutoGenerateColumns="false" EmptyDataText="No activities for your organisation.">
        <Columns>
            <asp:BoundField HeaderText="Call" DataField="call" />
            <asp:BoundField HeaderText="Outcome" DataField="outcome_id" />
            <asp:BoundField HeaderText="Output" DataField="output_id" />
            <asp:BoundField HeaderText="Indicator" DataField="indicator_name" />
            <asp:BoundField HeaderText="Year" DataField="year" />
            <asp:TemplateField HeaderText="Activity"><ItemTemplate><asp:Label ID="IDLabel" runat="server" Visible="false" Text='<%# Eval("monitoring_plan_id") %>' /><%# Eval("activity") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Frequency"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text="Q1" Enabled="false" /><asp:CheckBox ID="CheckBox2" runat="server" Text="Q2" Enabled="false" /><asp:CheckBox ID="CheckBox3" runat="server" Text="Q3" Enabled="false" /><asp:CheckBox ID="CheckBox4" runat="server" Text="Q4" Enabled="false" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h2>Monitoring plan</h2>
    <asp:HiddenField ID="hndSelectedValue" runat="server" ClientIDMode="Static" />
    <asp:Button ID="Refresh" runat="server" ClientIDMode="Static" Text="Refresh" OnClick="Refresh_Click" />
    <asp:GridView ID="MonitoringGridView" runat="server" AutoGenerateColumns="false" OnRowEditing="MonitoringGridView_RowEditing">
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
            <asp:TemplateField HeaderText="Frequency"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Text="Q1" Enabled="false" /><asp:CheckBox ID="CheckBox2" runat="server" Text="Q2" Enabled="false" /><asp:CheckBox ID="CheckBox3" runat="server" Text="Q3" Enabled="false" /><asp:CheckBox ID="CheckBox4" runat="server" Text="Q4" Enabled="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField HeaderText="Resources" DataField="resource_required" />
            <asp:TemplateField><ItemTemplate>
                <asp:LinkButton ID="EditButton" runat="server" Text="Indicators" Visible='<%# Convert.ToInt32(Eval("monitoring_plan_id")) > 0 %>' CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="EditButton_Click" />
                <asp:LinkButton ID="DelBtn" runat="server" Text="Delete" Visible='<%# Convert.ToInt32(Eval("monitoring_plan_id")) > 0 %>' CommandArgument='<%# Eval("monitoring_plan_id") %>' OnClick="DelBtn_Click" OnClientClick="return confirm('Delete this activity?');" />
            </ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
