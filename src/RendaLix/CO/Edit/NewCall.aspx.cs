using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TormeVio.Data_Access;

namespace RendaLix.CO.Edit
{
    public partial class NewCall : System.Web.UI.Page
    {
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Adds a call for proposals. The grid is refreshed in the finally block.
        /// </summary>
        protected void SaveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var RFP = new RFP();

                RFP.RFP_name = CallNameTxBx.Text.Trim();
                RFP.RFP_description = DefinationTxBx.Text.Trim();
                // Parsed with the server's current culture, so the decimal separator must match
                // it.
                RFP.budget = decimal.Parse(BudgetTxBx.Text.Trim());
                db.RFPs.Add(RFP);
                db.SaveChanges();

                // Set after the save, so "Saved" shows only when the insert succeeded.
                error.Text = "Saved";
                error.Visible = true;
                CallGridView.DataBind();
            }
            catch (Exception ex)
            {
                error.Text = "Database Error: " + HttpUtility.HtmlEncode(ex.Message) + "<br /> " + HttpUtility.HtmlEncode(ex.StackTrace);
                error.Visible = true;
            }
            finally
            {
                // Rebinds on every path, after a save or a failure.
                CallGridView.DataBind();
            }
            
        }

        protected void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Call_For_Proposals.aspx", true);
        }
    }
}
