/*
 * Page for donors whose only code-behind behavior is the add button, which redirects to the
 * AddDonor edit page and ends the current response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;

namespace RendaLix.CO
{
    public partial class DonorManagement : System.Web.UI.Page
    {
        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddDonorButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddDonor.aspx", true);
        }
    }
}
