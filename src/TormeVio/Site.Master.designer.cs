namespace TormeVio
{
    public partial class Site
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.LoginView LoginView1;

        protected global::System.Web.UI.WebControls.Menu MainMenu;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
