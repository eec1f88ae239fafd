namespace RendaLix
{
    public partial class DeveloperSite
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.LoginView LoginView1;

        protected global::System.Web.UI.WebControls.Menu MainMenu;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
