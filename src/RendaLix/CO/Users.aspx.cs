/*
 * Code-behind for the user list page. Its one handler sends the add-user button to
 * Register_User.aspx, where accounts are created.
 */
using TormeVio.Data_Access;
using CustomDropDownList;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO
{
    public class Users : System.Web.UI.Page
    {
        protected EntityDataSource EntityDataSource1;
        protected EntityDataSource RegionDataSource;
        protected EntityDataSource IPDataSource;
        protected ScriptManager ScriptManager1;
        protected Label ContextLabel;
        protected Button AddUserButton;
        protected Button Button1;
        protected GridView GridView1;
        protected GridView GridView2;

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddUserButton_Click(object sender, EventArgs e)
        {
            // Passing true stops processing of this request at the redirect; the browser's
            // follow-up request loads the new page.
            Response.Redirect("~/RendaLix/CO/Register_User.aspx", true);
        }
    }
}
