/*
 * Highlights the master page's menu item whose Value equals the requested page's app-relative
 * path, so navigation marks the current page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace RendaLix
{
    public partial class DeveloperSite : System.Web.UI.MasterPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            string script = Request.AppRelativeCurrentExecutionFilePath;

            foreach (MenuItem item in MainMenu.Items)
            {
                // Comparison ignores case, so a Value of ~/Default.aspx matches ~/default.aspx,
                // and every other item is cleared.
                item.Selected =
                   item.Value.Equals(script,
                      StringComparison.InvariantCultureIgnoreCase);
            }

        }
    }
}
