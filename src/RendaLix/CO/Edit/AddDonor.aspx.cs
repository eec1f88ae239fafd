/*
 * Adds a donor named by the trimmed text of DonorTX, saves it through this page's entity context
 * and returns to the donor list; database errors are shown HTML-encoded in the error label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;

namespace RendaLix.CO.Edit
{
    public partial class AddDonor : System.Web.UI.Page
    {
        TormeVio.Data_Access.Dravalix_DatabaseEntities db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                donor newDonor = new donor();
                newDonor.name = DonorTX.Text.Trim();

                db.donors.Add(newDonor);
                db.SaveChanges();
                // The redirect runs only after SaveChanges returns, so the list is reached only
                // once the donor row is stored.
                Response.Redirect("~/RendaLix/CO/DonorManagement.aspx", true);
            }
            catch (Exception ex)
            {
                error.Text = "Database Error: " + HttpUtility.HtmlEncode(ex.Message) + "<br /> " + HttpUtility.HtmlEncode(ex.StackTrace);
                error.Visible = true;
            }
        }
    }
}
