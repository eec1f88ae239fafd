/*
 * Creates a programme outcome from three text boxes and refuses an id that already exists. The id
 * is parsed from OutcomeIDTextBox and checked against programme_outcome. Only when no row has that
 * id is a new row with thematic area and name saved. The result, the duplicate warning or an
 * HTML-encoded database error is shown in the error label.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;

namespace RendaLix.CO.Edit
{
    public partial class AddOutcome : System.Web.UI.Page
    {
        TormeVio.Data_Access.Dravalix_DatabaseEntities db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void SaveOutcomeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-integer id throws FormatException here and is reported through the catch
                // as a database error.
                var ID = int.Parse(OutcomeIDTextBox.Text.Trim());

                var data = db.programme_outcome.Where(o => o.outcome_id == ID).FirstOrDefault();

                if (data == null)
                {
                    programme_outcome newOutcome = new programme_outcome();
                    newOutcome.outcome_id = ID;
                    newOutcome.thematic_area = ThematicAreaTxBx.Text.Trim();
                    newOutcome.name = OutcomeTextBox.Text.Trim();

                    db.programme_outcome.Add(newOutcome);
                    db.SaveChanges();
                    error.Text = "SAVED";
                    error.Visible = true;
                    // Only the id and name boxes are cleared after saving; the thematic area text
                    // stays for the next entry.
                    OutcomeIDTextBox.Text = null;
                    OutcomeTextBox.Text = null;
                }
                else
                {
                    error.Text = "That Programme Outcome ID already exists";
                    error.Visible = true;
                }
             }
            catch (Exception ex)
            {
                error.Text = "Database Error: " + HttpUtility.HtmlEncode(ex.Message) + "<br /> " + HttpUtility.HtmlEncode(ex.StackTrace);
                error.Visible = true;
            }
        }

        protected void CancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Outcomes.aspx", true);
        }
    }
}
