<%@ Page Title="Project report" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Project_Report.aspx.cs" Inherits="RendaLix.Project.Project_Report" %>
<%@ Register Src="~/RendaLix/Controls/IP_ImageGrid.ascx" TagPrefix="uc" TagName="IP_ImageGrid" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="IndicatorDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicators" />
    <asp:EntityDataSource ID="OutputDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_output" />
    <asp:EntityDataSource ID="IndicatorResultsDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicator_result" AutoGenerateWhereClause="true" EnableUpdate="true" EnableDelete="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="BeneficiaryDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_direct_beneficiary" AutoGenerateWhereClause="true" EnableUpdate="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="ActivitiesDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="upcoming_activities" AutoGenerateWhereClause="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="PhotoDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_photo" AutoGenerateWhereClause="true" EnableDelete="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="IndicatorStatusDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicator_status" />
    <asp:EntityDataSource ID="MonitoringAndEvaluationDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="monitoring_and_evaluation" AutoGenerateWhereClause="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:EntityDataSource ID="RiskAndMitigationDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="risk_and_mitigation" AutoGenerateWhereClause="true">
        <WhereParameters><asp:SessionParameter Name="ip_id" SessionField="Project" /><asp:SessionParameter Name="report_period_id" SessionField="ReportPeriod" /><asp:SessionParameter Name="year_id" SessionField="Year" /><asp:SessionParameter Name="RFP_id" SessionField="Call" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:ScriptManager ID="ToolkitScriptManager1" runat="server" EnablePartialRendering="false" />
    <asp:Label ID="ErrorLabel" runat="server" ForeColor="Red" />
    <asp:Label ID="ContextLabel" runat="server" Text="Project report" Font-Bold="true" />
    <p>Call: <asp:Label ID="CallLabel" runat="server" /></p>
    <p>Partner: <asp:Label ID="ProjectLabel" runat="server" /></p>
    <p>Year: <asp:Label ID="YearLabel" runat="server" /></p>
    <p>Period: <asp:Label ID="ReportPeriodLabel" runat="server" /></p>
    <asp:Table ID="Table1" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label19" runat="server" Text="Report authors" />
    <asp:TextBox ID="AuthorTextBox" runat="server" />
    <asp:Button ID="EditorButton" runat="server" Text="Save authors" OnClick="EditorButton_Click" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <ajaxToolkit:Accordion ID="ReportsAccordion" runat="server">
    <Panes>
    <ajaxToolkit:AccordionPane ID="ProjectDataPane" runat="server">
    <Header>Donors</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel6" runat="server"><ContentTemplate>
    <asp:Table ID="T1" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="DonorLabel" runat="server" Text="Other donors" />
    <asp:ListBox ID="DonorListBox" runat="server" SelectionMode="Multiple" DataTextField="name" DataValueField="donor_id" />
    <asp:Button ID="SaveDonorButton" runat="server" Text="Add" OnClick="SaveDonorButton_Click" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Table ID="Table6" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label198" runat="server" Text="Donors of this project" />
    <asp:ListBox ID="ProjectDonorListBox" runat="server" SelectionMode="Multiple" DataTextField="name" DataValueField="donor_id" />
    <asp:Button ID="DeleteDonorButton" runat="server" Text="Remove" OnClick="DeleteDonorButton_Click" />
    </asp:TableCell></asp:TableRow></asp:Table>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="ContextualAnalysisPane" runat="server">
    <Header>Contextual analysis</Header>
    <Content>
    <asp:UpdatePanel ID="ContextualUpdatePanel" runat="server"><ContentTemplate>
    <asp:Label ID="Label56" runat="server" Text="Describe the context in which the project worked this quarter." />
    <asp:TextBox ID="CATextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="CAButton" runat="server" Text="Save" OnClick="CAButton_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="ProjectBeneficiariesPane" runat="server">
    <Header>Beneficiaries</Header>
    <Content>
    <asp:Label ID="Label14" runat="server" Text="Indirect beneficiaries" />
    <asp:Table ID="Table3" runat="server"><asp:TableRow><asp:TableCell>
    <asp:TextBox ID="IndirectBeneficiariesTextBox" runat="server" />
    <asp:CompareValidator ID="CV" runat="server" ControlToValidate="IndirectBeneficiariesTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Enter a number" ValidationGroup="IB" />
    <asp:Button ID="IB_Btn" runat="server" Text="Save" OnClick="IB_Btn_Click" ValidationGroup="IB" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:GridView ID="BeneficiaryGridView" runat="server" AutoGenerateColumns="false" DataSourceID="BeneficiaryDataSource" DataKeyNames="ip_beneficiary_id" ShowFooter="true" OnRowDataBound="BeneficiaryGridView_RowDataBound">
    <Columns>
    <asp:TemplateField HeaderText="Direct beneficiaries"><ItemTemplate><%# Eval("beneficiary.name") %></ItemTemplate><FooterTemplate>Total: <asp:Label ID="GrandTotal" runat="server" /></FooterTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Male"><ItemTemplate><asp:Label ID="MaleCount" runat="server" Text='<%# Eval("male") %>' /></ItemTemplate><EditItemTemplate><asp:TextBox ID="TextBox2" runat="server" Text='<%# Bind("male") %>' /></EditItemTemplate><FooterTemplate><asp:Label ID="MaleTotal" runat="server" /></FooterTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Female"><ItemTemplate><asp:Label ID="FemaleCount" runat="server" Text='<%# Eval("female") %>' /></ItemTemplate><EditItemTemplate><asp:TextBox ID="TextBox3" runat="server" Text='<%# Bind("female") %>' /></EditItemTemplate><FooterTemplate><asp:Label ID="FemaleTotal" runat="server" /></FooterTemplate></asp:TemplateField>
    <asp:CommandField ShowEditButton="true" />
    </Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="OutputIndicatorPane" runat="server">
    <Header>Indicator results</Header>
    <Content>
    <asp:Label ID="Label70" runat="server" Text="Results against the indicators of this period." />
    <asp:UpdatePanel ID="OutputUpdatePanel" runat="server"><ContentTemplate>
    <asp:GridView ID="OutputGridView" runat="server" AutoGenerateColumns="false" DataSourceID="IndicatorResultsDataSource" DataKeyNames="output_indicator_result_id" OnDataBound="OutputGridView_DataBound" OnRowDataBound="OutputGridView_RowDataBound" OnRowUpdating="OutputGridView_RowUpdating">
    <Columns>
    <asp:TemplateField HeaderText="Indicator"><ItemTemplate><%# Eval("indicator.output_indicator_id") %> <%# Eval("indicator.name") %></ItemTemplate><EditItemTemplate><%# Eval("indicator.output_indicator_id") %> <asp:DropDownList ID="DropDownList2" runat="server" DataSourceID="IndicatorDataSource" DataTextField="output_indicator_id" DataValueField="indicator_id" AppendDataBoundItems="true" OnDataBound="OutputIndicatorList_DataBound"><asp:ListItem Value="0" Text="(this indicator)" /></asp:DropDownList></EditItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Result"><ItemTemplate><%# Eval("result") %></ItemTemplate><EditItemTemplate><asp:TextBox ID="ResultTextBox" runat="server" Text='<%# Bind("result") %>' TextMode="MultiLine" /></EditItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Comment"><ItemTemplate><%# Eval("comment") %></ItemTemplate><EditItemTemplate><asp:TextBox ID="CommentTextBox" runat="server" Text='<%# Bind("comment") %>' TextMode="MultiLine" /></EditItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Status"><ItemTemplate><asp:Label ID="StatusLabel" runat="server" Text='<%# Eval("indicator_status.status") ?? "N/A" %>' /></ItemTemplate><EditItemTemplate><asp:DropDownList ID="StatusList" runat="server" DataSourceID="IndicatorStatusDataSource" DataTextField="status" DataValueField="status_id" SelectedValue='<%# Bind("status_id") %>' /></EditItemTemplate></asp:TemplateField>
    <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" ButtonType="Button" />
    </Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="LessonsPane" runat="server">
    <Header>Lessons learnt</Header>
    <Content>
    <asp:Label ID="Label62" runat="server" Text="What did the project learn this quarter?" />
    <asp:UpdatePanel ID="UpdatePanel5" runat="server"><ContentTemplate>
    <asp:TextBox ID="LessonsTextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="LessonButton" runat="server" Text="Save" OnClick="LessonButton_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="MonitoringAndEvaluationPane" runat="server">
    <Header>Monitoring and evaluation</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel7" runat="server"><ContentTemplate>
    <asp:Label ID="Label39" runat="server" Text="Monitoring and evaluation activities of this quarter." />
    <asp:Table ID="Table2" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label42" runat="server" Text="Activity" />
    <asp:TextBox ID="M_and_EActivityTextBox" runat="server" />
    <asp:Label ID="Label43" runat="server" Text="Observation" />
    <asp:TextBox ID="ObservationTextBox" runat="server" />
    <asp:Label ID="Label44" runat="server" Text="Recommendation" />
    <asp:TextBox ID="M_and_ERecommendationTextBox" runat="server" />
    <asp:Label ID="Label45" runat="server" Text="Action taken" />
    <asp:TextBox ID="ActionTakenTextBox" runat="server" />
    <asp:Button ID="M_and_EButton" runat="server" Text="Add" OnClick="M_and_EButton_Click" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:GridView ID="MonitoringAndEvaluationGridView" runat="server" AutoGenerateColumns="false" DataSourceID="MonitoringAndEvaluationDataSource">
    <Columns><asp:BoundField DataField="activity" HeaderText="Activity" /><asp:BoundField DataField="observation" HeaderText="Observation" /><asp:BoundField DataField="recommendation" HeaderText="Recommendation" /><asp:BoundField DataField="action_taken" HeaderText="Action taken" /></Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="challengesPane" runat="server">
    <Header>Challenges</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <asp:Label ID="Label57" runat="server" Text="Challenges met this quarter." />
    <asp:TextBox ID="ChallengesTextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="ChallengesButton" runat="server" Text="Save" OnClick="ChallengesButton_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="GenderMainstreamingPane" runat="server">
    <Header>Gender mainstreaming</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate>
    <asp:Label ID="Label4" runat="server" Text="How the project addressed gender this quarter." />
    <asp:TextBox ID="GenderMainstreamingTextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="CrossCuttingBtn" runat="server" Text="Save" OnClick="CrossCuttingBtn_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="PartnershipsPane" runat="server">
    <Header>Partnerships</Header>
    <Content>
    <asp:Label ID="Label34" runat="server" Text="Partnerships formed or used this quarter." />
    <asp:UpdatePanel ID="PartnershipsUpdatePanel" runat="server"><ContentTemplate>
    <asp:TextBox ID="PartnershipsTextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="PartnershipsButton" runat="server" Text="Save" OnClick="PartnershipsButton_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="RiskAndMitigationPane" runat="server">
    <Header>Risk and mitigation</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel8" runat="server"><ContentTemplate>
    <asp:Label ID="Label46" runat="server" Text="Risks met and how they were mitigated." />
    <asp:Table ID="Table9" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label48" runat="server" Text="Risk" />
    <asp:TextBox ID="RiskTextBox" runat="server" />
    <asp:Label ID="Label49" runat="server" Text="Mitigation" />
    <asp:TextBox ID="MitigationTextBox" runat="server" />
    <asp:Button ID="RiskAndMitigationButton" runat="server" Text="Add" OnClick="RiskAndMitigationButton_Click" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:GridView ID="RiskAndMitigationGridView" runat="server" AutoGenerateColumns="false" DataSourceID="RiskAndMitigationDataSource">
    <Columns><asp:BoundField DataField="risk" HeaderText="Risk" /><asp:BoundField DataField="mitigation" HeaderText="Mitigation" /></Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="RecommendationsPane" runat="server">
    <Header>Recommendations</Header>
    <Content>
    <asp:Label ID="Label58" runat="server" Text="Recommendations for the coming quarter." />
    <asp:UpdatePanel ID="RecommendationUpdatePanel" runat="server"><ContentTemplate>
    <asp:TextBox ID="RecommendationsTextBox" runat="server" TextMode="MultiLine" />
    <asp:Button ID="RecommendationsButton" runat="server" Text="Save" OnClick="RecommendationsButton_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="SuccessStoryPane" runat="server">
    <Header>Success story</Header>
    <Content>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:Table ID="Table4" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label3" runat="server" Text="Title" />
    <asp:TextBox ID="TitleTxbx" runat="server" />
    <asp:Label ID="Label6" runat="server" Text="Context" />
    <asp:TextBox ID="ContextTxbx" runat="server" TextMode="MultiLine" />
    <asp:Label ID="Label7" runat="server" Text="Problem" />
    <asp:TextBox ID="ProblemTxbx" runat="server" TextMode="MultiLine" />
    <asp:Label ID="Label8" runat="server" Text="Intervention" />
    <asp:TextBox ID="InterventionTxbx" runat="server" TextMode="MultiLine" />
    <asp:Label ID="Label9" runat="server" Text="Results" />
    <asp:TextBox ID="ResultsTxbx" runat="server" TextMode="MultiLine" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Button ID="successStoryBtn" runat="server" Text="Save" OnClick="successStoryBtn_Click" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="UpcomingQuarterPane" runat="server">
    <Header>Upcoming activities</Header>
    <Content>
    <asp:Label ID="Label68" runat="server" Text="Activities planned for the coming quarter." />
    <asp:UpdatePanel ID="UpcomingActivitiesUpdatePanel" runat="server"><ContentTemplate>
    <asp:Table ID="Table7" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label21" runat="server" Text="Venue" />
    <asp:TextBox ID="VenueTxBx" runat="server" />
    <asp:RequiredFieldValidator ID="V1" runat="server" ControlToValidate="VenueTxBx" ErrorMessage="*" ValidationGroup="UA" />
    <asp:Label ID="Label22" runat="server" Text="Activity" />
    <asp:TextBox ID="ActivityTxBx" runat="server" />
    <asp:RequiredFieldValidator ID="V2" runat="server" ControlToValidate="ActivityTxBx" ErrorMessage="*" ValidationGroup="UA" />
    <asp:Label ID="Label24" runat="server" Text="Date (yyyy-mm-dd)" />
    <asp:TextBox ID="DateTxBx" runat="server" />
    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="DateTxBx" Format="yyyy-MM-dd" />
    <asp:RequiredFieldValidator ID="V4" runat="server" ControlToValidate="DateTxBx" ErrorMessage="*" ValidationGroup="UA" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="DateTxBx" ValidationExpression="\d{4}-\d{2}-\d{2}" ErrorMessage="yyyy-mm-dd" ValidationGroup="UA" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Button ID="UpcomingActivitiesBtn" runat="server" Text="Add" OnClick="UpcomingActivitiesBtn_Click" ValidationGroup="UA" />
    <asp:GridView ID="UpcomingActivitiesGridView" runat="server" AutoGenerateColumns="false" DataSourceID="ActivitiesDataSource">
    <Columns><asp:BoundField DataField="venue" HeaderText="Venue" /><asp:BoundField DataField="activity" HeaderText="Activity" /><asp:BoundField DataField="date" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd}" /></Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="MultiMediaPane" runat="server">
    <Header>Photos</Header>
    <Content>
    <asp:Label ID="Label93" runat="server" Text="Up to three JPEG photos under 5 MB." />
    <asp:Table ID="Table8" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label26" runat="server" Text="Photo" />
    <asp:FileUpload ID="PhotoUpload" runat="server" />
    <asp:Label ID="Label29" runat="server" Text="Caption" />
    <asp:TextBox ID="CaptionTxBx" runat="server" />
    <asp:RequiredFieldValidator ID="V5" runat="server" ControlToValidate="CaptionTxBx" ErrorMessage="*" ValidationGroup="Photo" />
    <asp:Button ID="SavePhotoBtn" runat="server" Text="Upload" OnClick="SavePhotoBtn_Click" ValidationGroup="Photo" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:UpdatePanel ID="PhotoUpdatePanel" runat="server"><ContentTemplate>
    <asp:GridView ID="PhotoGridView" runat="server" AutoGenerateColumns="false" DataSourceID="PhotoDataSource" DataKeyNames="photo_id" OnRowDeleting="PhotoGridView_RowDeleting" OnRowDeleted="PhotoGridView_RowDeleted">
    <Columns>
    <asp:TemplateField HeaderText="Photo"><ItemTemplate><asp:Label ID="ID_Label" runat="server" Text='<%# Eval("photo_id") %>' Visible="false" /><asp:HyperLink ID="PhotoLink" runat="server" NavigateUrl='<%# "~/RendaLix/ip_photos/" + Eval("name") %>' Text='<%# Eval("name") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="caption" HeaderText="Caption" />
    <asp:CommandField ShowDeleteButton="true" />
    </Columns>
    </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    <uc:IP_ImageGrid ID="ImageGrid" runat="server" />
    </Content>
    </ajaxToolkit:AccordionPane>
    <ajaxToolkit:AccordionPane ID="FinancialSummaryPane" runat="server">
    <Header>Financial summary</Header>
    <Content>
    <asp:Label ID="Label87" runat="server" Text="Cumulative financial summary" />
    <asp:UpdatePanel ID="FinancialUpdatePanel" runat="server"><ContentTemplate>
    <asp:Table ID="CFSTable" runat="server"><asp:TableRow><asp:TableCell>
    <asp:Label ID="Label32" runat="server" Text="Approved budget" />
    <asp:TextBox ID="ApprovedBudgetTextBox" runat="server" />
    <asp:Label ID="Label33" runat="server" Text="Total expenditure" />
    <asp:TextBox ID="TotalTextBox" runat="server" />
    <asp:RequiredFieldValidator ID="RV2" runat="server" ControlToValidate="TotalTextBox" ErrorMessage="*" ValidationGroup="CFS" />
    <asp:RegularExpressionValidator ID="REV2" runat="server" ControlToValidate="TotalTextBox" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="Enter an amount" ValidationGroup="CFS" />
    <asp:Label ID="Label52" runat="server" Text="Balance" />
    <asp:Label ID="BalanceLabel" runat="server" />
    <asp:Label ID="Label53" runat="server" Text="Delivery" />
    <asp:Label ID="DeliveryLabel" runat="server" />
    </asp:TableCell></asp:TableRow></asp:Table>
    <asp:Button ID="CFSButton" runat="server" Text="Save" OnClick="CFSButton_Click" ValidationGroup="CFS" />
    <ajaxToolkit:PieChart ID="FinancialSummaryPieChart" runat="server" ChartTitle="Expenditure and balance" />
    </ContentTemplate></asp:UpdatePanel>
    </Content>
    </ajaxToolkit:AccordionPane>
    </Panes>
    </ajaxToolkit:Accordion>
    <asp:Button ID="SubmitButton" runat="server" Text="Submit the report" OnClick="SubmitButton_Click" OnClientClick="return confirm('Submit this report to Programme?');" />
</asp:Content>
