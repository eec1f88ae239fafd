/*
 * Marks the main menu item whose link equals the current page's app-relative path as selected, on
 * each load of the master page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TormeVio
{
    public partial class Site : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string strCurrentPath = Request.AppRelativeCurrentExecutionFilePath;

            foreach (MenuItem item in MainMenu.Items)
            {

                // Non-matching items are set unselected; case is ignored, but the whole path must
                // match.
                item.Selected = item.NavigateUrl.Equals(strCurrentPath, StringComparison.InvariantCultureIgnoreCase);
            }
        }
    }
}
