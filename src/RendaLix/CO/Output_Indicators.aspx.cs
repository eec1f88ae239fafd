/*
 * Backs the output indicators page. It adds a browser confirm prompt to each Delete button in
 * GridView1's data rows. Its delete handler removes one indicator together with its result rows
 * and activity links in one save, then rebinds both grids. The add button redirects to the
 * new-indicator form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TormeVio.Data_Access;
using System.Linq;

namespace RendaLix.CO
{
    public partial class Output_Indicators : System.Web.UI.Page
    {
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddOutputIndicatorButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddOutputIndicator.aspx", true);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the prompt; header, footer and pager rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                foreach (DataControlFieldCell cell in e.Row.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        Button button = control as Button;
                        // When the user cancels the confirm, returning false stops the postback,
                        // so no delete event fires.
                        if (button != null && button.CommandName == "Delete")
                            button.OnClientClick = "if (!confirm('Are you sure you want to delete this record?')) return false;";
                    }
                }
            }
        }

        protected void DeleteButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // This is parsed before the try, so a non-numeric CommandArgument throws without
            // reaching the finally rebind.
            var aci = new
            {
                indicatorId = int.Parse(btn.CommandArgument.Trim())

            };
            try
            {
                // Single throws when no indicator, or more than one, has this ID; the catch then
                // rethrows.
                indicator delIndicator = (from data in db.indicators
                                          where data.indicator_id == aci.indicatorId
                                          select data).Single();
                var ir = from data in db.indicator_result
                            where data.indicator_id == delIndicator.indicator_id
                            select data;
                // Dependent result and connector rows are marked for removal first, and the single
                // SaveChanges below commits all removals.
                foreach (var rel in ir)
                {
                    db.indicator_result.Remove(rel);
                }
                var iai = from data in db.activity_indicator_connector
                            where data.indicator_id == delIndicator.indicator_id
                            select data;
                foreach (var rel in iai)
                {
                    db.activity_indicator_connector.Remove(rel);
                }
                db.indicators.Remove(delIndicator);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so the original exception type and stack are not
                // carried on.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The grids are rebound after a delete or a failed lookup; a failure saves nothing.
                GridView1.DataBind();
                GridView2.DataBind();
            }

        }

    }
}
