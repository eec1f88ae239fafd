/*
 * Handles a form that adds one indicator tied to an output. On save it looks up the trimmed output
 * indicator ID and, only when no indicator has it, inserts a row built from the output drop-down
 * and nine trimmed text fields. Success, duplicate and failure messages all go to the error label,
 * with exception text HTML-encoded. Cancel returns to the output indicators list.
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
    public partial class AddOutputIndicator : System.Web.UI.Page
    {
        /// <summary>
        /// Created with each page instance, so every postback gets its own context.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Adds an indicator unless its output indicator ID already exists.
        /// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {

            try
            {
                indicator existingIndicator, newIndicator;
                var indicator = new
                {
                    ID = IndicatorIDTextBox.Text.Trim()
                };

                // The match is exact on trimmed text; a duplicate leaves the database untouched
                // and only shows a message.
                existingIndicator = (from c in db.indicators
                            where c.output_indicator_id == indicator.ID
                            select c).FirstOrDefault();
                if (existingIndicator == null)
                {
                    newIndicator = new indicator();
                    // Every indicator added here gets type 1; no form field sets it.
                    newIndicator.indicator_type_id = 1;
                    newIndicator.output_indicator_id = indicator.ID;
                    // The output key is stored as the selected value's text with no parse,
                    // matching the string output_id that output rows are keyed by.
                    newIndicator.output_id = OutputList.SelectedValue.Trim();
                    newIndicator.name = IndicatorTextBox.Text.Trim();
                    newIndicator.baseline = BaselineTextBox.Text.Trim();
                    newIndicator.target = TargetTextBox.Text.Trim();
                    newIndicator.data_source = DataSourceTextBox.Text.Trim();
                    newIndicator.method_of_collection = MethodOfCollectionTextBox.Text.Trim();
                    newIndicator.collection_tools = CollectionToolsTextBox.Text.Trim();
                    newIndicator.assumptions_and_risks = AssumptionsAndRisksTextBox.Text.Trim();
                    newIndicator.means_of_verification = MeansOfVerificationTextBox.Text.Trim();
                    // The insert is saved before "SAVED" is shown; a failed save goes to the catch.
                    db.indicators.Add(newIndicator);
                    db.SaveChanges();
                    error.Text = "SAVED";
                    error.Visible = true;
                    // Only the ID, name and output selection are cleared; the other seven text
                    // boxes keep what was typed.
                    IndicatorIDTextBox.Text = null;
                    IndicatorTextBox.Text = null;
                    OutputList.SelectedValue = null;        
                }
                else
                {
                    error.Text = "That Output Indicator ID already exists";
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
            Response.Redirect("~/RendaLix/CO/Output_Indicators.aspx", true);
        }
    }
}
