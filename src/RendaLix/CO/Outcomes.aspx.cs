/*
 * Code-behind for the outcomes page; its only action sends the user to the add-outcome form,
 * passing true so the current response ends at the redirect.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace RendaLix.CO
{
    public partial class Outcomes : System.Web.UI.Page
    {
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddOutcomeButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddOutcome.aspx", true);
        }

    }
}
