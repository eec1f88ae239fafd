/*
 * Handles a form that adds one programme output row. On save it looks up the trimmed output ID and
 * inserts a new row with the chosen outcome and name only when no row already has that ID. It then
 * reports the result in the error label and clears the form. Any exception, including a failed
 * parse or save, is shown as encoded text in the same label. Cancel returns to the output list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TormeVio.Data_Access;

namespace RendaLix.CO.Edit
{
    public partial class AddOutput : System.Web.UI.Page
    {
        /// <summary>
        /// Created with each page instance, so every postback queries and saves through its own
        /// context.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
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
                programme_output existingOutput, newOutput;
                var output = new
                {
                    ID = OutputIDTextBox.Text.Trim()
                };

                // The match is exact on the trimmed text, so " A1 " and "A1" count as the same ID.
                existingOutput = (from c in db.programme_output
                           where c.output_id == output.ID
                           select c).FirstOrDefault();

                if (existingOutput == null)
                {
                    newOutput = new programme_output();
                    newOutput.output_id = output.ID;
                    // An empty or non-numeric selection makes int.Parse throw, which lands in the
                    // catch before anything is added or saved.
                    newOutput.outcome_id = int.Parse(OutComeList.SelectedValue.Trim());
                    newOutput.name = OutputTextBox.Text.Trim();
                    db.programme_output.Add(newOutput);
                    db.SaveChanges();
                    error.Text = "SAVED";
                    error.Visible = true;
                    OutputIDTextBox.Text = null;
                    OutputTextBox.Text = null;
                    OutComeList.SelectedValue = null;

                }
                else
                {
                    error.Text = "That Programme Output ID already exists";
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
            Response.Redirect("~/RendaLix/CO/Output_List.aspx", true);
        }

    }
}
