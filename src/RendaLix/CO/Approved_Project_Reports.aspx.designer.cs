namespace RendaLix.CO
{
    public partial class Approved_Project_Reports
    {
        protected global::System.Web.UI.WebControls.EntityDataSource ApprovedProjectsDataSource;
        protected global::System.Web.UI.WebControls.Label Error;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.GridView ApprovedProjectsGridView;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
