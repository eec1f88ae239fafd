/*
 * Page whose Page_Load is empty, so it does no server-side work on load.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace TormeVio
{
    public partial class ReportGen : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
