/*
 * Landing page with one image button per area. A button redirects to Home.aspx only when the
 * signed-in user holds the matching role.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix
{
    public class Default : System.Web.UI.Page
    {
        protected Table Table1;
        protected ImageButton ProjectButton;
        protected Label Label1;
        protected ImageButton ProgrammeButton;
        protected Label Label2;
        protected ImageButton COButton;
        protected Label Label3;
        protected ImageButton LOAButton;
        protected Label Label4;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void ProjectButton_Click(object sender, EventArgs e)
        {
            // A user without the IP role gets no redirect and no message; the click simply posts
            // back to this page.
            if (User.IsInRole("IP"))
            {
                Response.Redirect("~/RendaLix/Home.aspx");
            }
        }

        protected void ProgrammeButton_Click(object sender, EventArgs e)
        {
            if (User.IsInRole("Programme"))
            {
                Response.Redirect("~/RendaLix/Home.aspx");
            }
        }

        protected void COButton_Click(object sender, EventArgs e)
        {
            // The CO button checks the Administrator role, not a role named after the button.
            if (User.IsInRole("Administrator"))
            {
                Response.Redirect("~/RendaLix/Home.aspx");
            }
        }

        /// <summary>
        /// This handler has no body, so this button never redirects.
        /// </summary>
        protected void LOAButton_Click(object sender, EventArgs e)
        {

        }
    }
}
