namespace RendaLix.CO
{
    public partial class Progs_Projects
    {
        protected global::System.Web.UI.WebControls.Button AddProjButton;
        protected global::System.Web.UI.WebControls.Label Error;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource3;
        protected global::AjaxControlToolkit.Accordion MyAccordion;
    }
}
