namespace TormeVio.RendaLix.CO
{
    public partial class Outcome_Indicators
    {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
