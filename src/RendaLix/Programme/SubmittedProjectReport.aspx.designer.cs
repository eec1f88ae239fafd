namespace RendaLix.Programme
{
    public partial class SubmittedProjectReport
    {
        protected global::System.Web.UI.ScriptManager ToolkitScriptManager1;
        protected global::System.Web.UI.WebControls.Label ErrorLabel;
        protected global::System.Web.UI.WebControls.Label CallLabel;
        protected global::System.Web.UI.WebControls.Label ProjectLabel;
        protected global::System.Web.UI.WebControls.Label YearLabel;
        protected global::System.Web.UI.WebControls.Label ReportPeriodLabel;
        protected global::System.Web.UI.WebControls.TextBox AuthorTextBox;
        protected global::System.Web.UI.WebControls.Label Label40;
        protected global::AjaxControlToolkit.Accordion ReportsAccordion;
        protected global::System.Web.UI.WebControls.ListBox DonorListBox;
        protected global::System.Web.UI.WebControls.ListBox ProjectDonorListBox;
        protected global::System.Web.UI.WebControls.TextBox CATextBox;
        protected global::System.Web.UI.WebControls.TextBox IndirectBeneficiariesTextBox;
        protected global::System.Web.UI.WebControls.GridView OutputGridView;
        protected global::System.Web.UI.WebControls.TextBox LessonsTextBox;
        protected global::System.Web.UI.WebControls.TextBox M_and_EActivityTextBox;
        protected global::System.Web.UI.WebControls.TextBox ObservationTextBox;
        protected global::System.Web.UI.WebControls.TextBox M_and_ERecommendationTextBox;
        protected global::System.Web.UI.WebControls.TextBox ActionTakenTextBox;
        protected global::System.Web.UI.WebControls.GridView MonitoringAndEvaluationGridView;
        protected global::System.Web.UI.WebControls.TextBox ChallengesTextBox;
        protected global::System.Web.UI.WebControls.TextBox GenderMainstreamingTextBox;
        protected global::System.Web.UI.WebControls.TextBox PartnershipsTextBox;
        protected global::System.Web.UI.WebControls.TextBox RiskTextBox;
        protected global::System.Web.UI.WebControls.TextBox MitigationTextBox;
        protected global::System.Web.UI.WebControls.GridView RiskAndMitigationGridView;
        protected global::System.Web.UI.WebControls.TextBox RecommendationsTextBox;
        protected global::System.Web.UI.WebControls.TextBox TitleTxbx;
        protected global::System.Web.UI.WebControls.TextBox ContextTxbx;
        protected global::System.Web.UI.WebControls.TextBox ProblemTxbx;
        protected global::System.Web.UI.WebControls.TextBox InterventionTxbx;
        protected global::System.Web.UI.WebControls.TextBox ResultsTxbx;
        protected global::System.Web.UI.UpdatePanel UpcomingActivitiesUpdatePanel;
        protected global::System.Web.UI.WebControls.TextBox VenueTxBx;
        protected global::System.Web.UI.WebControls.TextBox ActivityTxBx;
        protected global::System.Web.UI.WebControls.TextBox DateTxBx;
        protected global::System.Web.UI.WebControls.GridView UpcomingActivitiesGridView;
        protected global::System.Web.UI.WebControls.FileUpload PhotoUpload;
        protected global::System.Web.UI.WebControls.TextBox CaptionTxBx;
        protected global::System.Web.UI.WebControls.GridView PhotoGridView;
        protected global::System.Web.UI.WebControls.TextBox ApprovedBudgetTextBox;
        protected global::System.Web.UI.WebControls.TextBox TotalTextBox;
        protected global::System.Web.UI.WebControls.Label BalanceLabel;
        protected global::System.Web.UI.WebControls.Label DeliveryLabel;
        protected global::AjaxControlToolkit.PieChart FinancialSummaryPieChart;
        protected global::System.Web.UI.WebControls.TextBox ProjectCommentTextBox;
    }
}
