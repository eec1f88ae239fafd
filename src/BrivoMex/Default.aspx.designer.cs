namespace BrivoMex
{
    public partial class Default
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.GridView IPMonitoringPlanGridView;

        protected global::System.Web.UI.WebControls.GridView MonitoringGridView;

        protected global::System.Web.UI.WebControls.Button Refresh;

        protected global::System.Web.UI.WebControls.HiddenField hndSelectedValue;
    }
}
