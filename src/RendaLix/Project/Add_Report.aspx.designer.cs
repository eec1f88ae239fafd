namespace RendaLix.Project
{
    public partial class Add_Report
    {
        protected global::System.Web.UI.WebControls.EntityDataSource RFPDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource ReportPeriodDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource YearDataSource;
        protected global::System.Web.UI.WebControls.Table T1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.DropDownList RFPList;
        protected global::System.Web.UI.WebControls.Label ProjectLabel;
        protected global::System.Web.UI.WebControls.DropDownList IPList;
        protected global::System.Web.UI.WebControls.Table T2;
        protected global::System.Web.UI.WebControls.Label ReportPeriodLabel;
        protected global::System.Web.UI.WebControls.DropDownList ReportPeriodList;
        protected global::System.Web.UI.WebControls.Label YearLabel;
        protected global::System.Web.UI.WebControls.DropDownList YearList;
        protected global::System.Web.UI.WebControls.Label EditorLabel;
        protected global::System.Web.UI.WebControls.TextBox EditorTextBox;
        protected global::System.Web.UI.WebControls.Label L2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EditorValidator;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Button ReportButton;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Label Error;
    }
}
