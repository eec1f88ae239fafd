namespace RendaLix.Project
{
    public partial class Saved_Projects
    {
        protected global::System.Web.UI.WebControls.EntityDataSource SavedProjectsDataSource;

        protected global::System.Web.UI.WebControls.Label ContextLabel;

        protected global::System.Web.UI.WebControls.Label Error;

        protected global::System.Web.UI.WebControls.GridView SavedProjectsGridView;

        protected global::System.Web.UI.WebControls.GridView SavedProjectsGridView1;

        protected global::System.Web.UI.WebControls.GridView SavedProjectsGridView2;
    }
}
