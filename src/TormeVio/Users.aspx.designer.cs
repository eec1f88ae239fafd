namespace TormeVio
{
    public partial class Users
    {
        protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;

        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;

        protected global::System.Web.UI.WebControls.EntityDataSource RegionDataSource;

        protected global::System.Web.UI.WebControls.EntityDataSource IPDataSource;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Label ContextLabel;

        protected global::System.Web.UI.WebControls.Button AddUserButton;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
