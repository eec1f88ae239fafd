namespace BrivoMex
{
    public partial class Site
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.LoginView LoginView1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
