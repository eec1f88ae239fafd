namespace TormeVio.BrivoMex
{
    public partial class Test
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;

        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
