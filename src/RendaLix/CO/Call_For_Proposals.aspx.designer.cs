namespace RendaLix.CO
{
    public partial class Call_For_Proposals
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.Button AddCallButton;
        protected global::System.Web.UI.WebControls.Button AddIPtoCallButton;
        protected global::System.Web.UI.WebControls.GridView CallGridView;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.Label Error;
        protected global::AjaxControlToolkit.Accordion Accordion1;
    }
}
