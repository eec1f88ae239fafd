/*
 * Code-behind whose add-user button sends the browser to the account registration page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TormeVio
{
    public partial class Users : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void AddUserButton_Click(object sender, EventArgs e)
        {
            // Passing true ends the current response right after the redirect.
            Response.Redirect("~/Account/Register.aspx", true);
        }
    }
}
