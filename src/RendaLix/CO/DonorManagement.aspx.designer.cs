namespace RendaLix.CO
{
    public partial class DonorManagement
    {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.Button AddDonorButton;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
