namespace RendaLix.CO
{
    public partial class Outcomes
    {
        protected global::System.Web.UI.WebControls.EntityDataSource OutcomesDataSource;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.Button AddOutcomeButton;
        protected global::System.Web.UI.WebControls.GridView OutcomesGridView;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
