namespace TormeVio.BrivoMex
{
    public partial class WorkPlanView
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.GridView IPWorkPlanGridView;

        protected global::System.Web.UI.WebControls.Button IPWorkPlanPrintBtn;

        protected global::System.Web.UI.WebControls.GridView WorkPlanGridView;

        protected global::System.Web.UI.WebControls.GridView PrintView;

        protected global::System.Web.UI.WebControls.Button PrintWorkPlanBtn;

        protected global::System.Web.UI.WebControls.Button Refresh;

        protected global::System.Web.UI.WebControls.HiddenField hndSelectedValue;

        protected global::System.Web.UI.WebControls.Button ExcelExportButton;
    }
}
