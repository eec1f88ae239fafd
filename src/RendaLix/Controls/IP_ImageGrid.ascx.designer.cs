namespace RendaLix.Controls
{
    public partial class IP_ImageGrid
    {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;

        protected global::System.Web.UI.WebControls.ListView ImageListView2;

        protected global::System.Web.UI.WebControls.ListView ImageListView3;

        protected global::System.Web.UI.WebControls.ListView ImageListView;
    }
}
