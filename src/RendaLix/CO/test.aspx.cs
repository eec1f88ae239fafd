/*
 * Minimal page whose one handler redirects to the project Add_Report page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO
{
    public class test : System.Web.UI.Page
    {
        protected Label Label1;

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void ImageButton1_Click(object sender, EventArgs e)
        {
            // Without an endResponse argument, Redirect ends the response as if true were passed.
            Response.Redirect("~/RendaLix/Project/Add_Report.aspx");
        }
    }
}
