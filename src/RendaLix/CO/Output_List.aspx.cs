/*
 * Code-behind for the output list page; its one handler redirects to the add-output form and ends
 * the current response, as the true argument requests.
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
    public partial class Output_List : System.Web.UI.Page
    {
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddOutputButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddOutput.aspx", true);
        }


    }
}
