/*
 * Serves an ASP.NET page that shows monitoring plans in two grids: one for all plans, which can be
 * filtered by columns, and one for the plans of the signed-in user's partner. Page_Load binds both
 * grids only on the first request; after that, the event handlers bind them again after any
 * change. BindGrid turns the JSON in the hidden field hndSelectedValue into a SQL WHERE clause and
 * fills WorkPlanGridView and PrintView. It then ticks report-period check boxes on each row from
 * the frequency connector table. All methods share one Entity Framework context, which
 * DelBtn_Click also uses to delete a plan and its linked rows with a single SaveChanges.
 */
namespace TormeVio.BrivoMex
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using global::BrivoMex.Classes;
    using TormeVio.Data_Access;
    using System.Linq.Expressions;

    /// <summary>
    /// Work plan view page
    /// </summary>
    public partial class WorkPlanView : System.Web.UI.Page
    {                                 
      /// <summary>
        /// The db
        /// </summary>         
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();   

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on the first GET. On a postback the grids come back from ViewState, and
            // the handlers that change data bind them again themselves.
            if (!IsPostBack)
            {
                this.BindGrid();
                this.BindIpGrid();
            }
        }

        /// <summary>
        /// Binds the ip grid.
        /// </summary>
        protected void BindIpGrid()
        {
            // The user's ip_id becomes a string here and is sent as a SQL parameter. When getIP
            // finds no match it returns 0, so the query asks for ip_id = 0.
            IPWorkPlanGridView.DataSource = getIPMonitoringPlan(getIP().ToString());
            IPWorkPlanGridView.DataBind();
            // Must run after DataBind, because it walks the rows that DataBind has just made.
            BindIPWorkPlanGridView();
        }

          
        /// <summary>
        /// Gets the ip monitoring plan.
        /// </summary>
        /// <param name="ip_id">The ip_id.</param>
        /// <returns></returns>
        DataTable getIPMonitoringPlan(string ip_id)
        {
            // Runs a parameterized ADO.NET query on the view, outside the Entity Framework
            // context. It returns every column for rows whose ip_id matches.
            var dataTable = new System.Data.DataTable();
              SqlConnection con = null;
              try
              {
                  string query = "SELECT * FROM monitoring_plan_view where ip_id = @ip_id";
                  con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                  SqlCommand cmd = new SqlCommand();
                  cmd.CommandText = query;
                  // A null argument would be sent as DBNull, so the comparison would match no
                  // rows.
                  cmd.Parameters.AddWithValue("@ip_id", (object)ip_id ?? DBNull.Value);
                  cmd.Connection = con;
                  cmd.Connection.Open();
                  SqlDataAdapter da = new SqlDataAdapter(cmd);
                  da.Fill(dataTable);
                  con.Close();
                  return dataTable;
              }
              catch (Exception exc)
              {
                  // The connection is closed on the error path as well. The error is then thrown
                  // again as a new Exception that keeps only the message.
                  if (con != null) con.Close();
                  throw new Exception(exc.Message);
              }
        }

        /// <summary>
        /// Gets the ip.
        /// </summary>
        /// <returns></returns>
        int getIP()
        {
            // Falls back to 0 when no user row has this e-mail or when ip_id does not parse as an
            // int.
            int ip_id = 0;
            // Matches the signed-in identity name against users.email. SingleOrDefault throws if
            // two users share the same e-mail.
            var query = db.users
                         .Where(u => u.email == User.Identity.Name).Select(u => new { u.ip_id }).SingleOrDefault();

            if (query != null)
            {
                var validateInt = 0;
                if (int.TryParse(query.ip_id.ToString(), out validateInt))
                {
                    ip_id = int.Parse(query.ip_id.ToString());
                }
            }
            return ip_id;
        }

          
        /// <summary>
        /// Binds the ip work plan grid view.
        /// </summary>
        protected void BindIPWorkPlanGridView()
        {
            // For each data row, reads the plan id from the IDLabel template control. It then
            // ticks CheckBox1 to CheckBox4 for each report_period_id 1 to 4 linked to that plan.
            // Any other period id is ignored.
            foreach (GridViewRow row in IPWorkPlanGridView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    var label = row.FindControl("IDLabel") as Label;
                    // int.Parse throws if the label text is empty or not numeric.
                    var planId = int.Parse(label.Text.Trim());
                    // A query is sent to the database for every row, and it runs when the foreach
                    // below enumerates it.
                    var query = db.monitoring_data_collection_frequency_connector
                                   .Where(d => d.monitoring_plan_id == planId)
                                   .Select(d => new { d.report_period_id });

                    if (query != null)
                    {
                        foreach (var item in query)
                        {
                            switch (item.report_period_id)
                            {
                                case 1:
                                    {
                                        var chk = row.FindControl("CheckBox1") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 2:
                                    {
                                        var chk = row.FindControl("CheckBox2") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 3:
                                    {
                                        var chk = row.FindControl("CheckBox3") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 4:
                                    {
                                        var chk = row.FindControl("CheckBox4") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// arrays to string.
        /// </summary>
        /// <param name="strValues">The string values.</param>
        /// <returns></returns>
        string ArrayToString(IEnumerable<string> strValues)
        {
            // Builds a parenthesised SQL list of quoted values, doubling any single quote inside a
            // value. For example, ["a", "O'Neil"] gives ('a', 'O''Neil'), and a null item becomes
            // ''.
            var sql = string.Empty;
            foreach (var val in strValues)
            {
                sql = sql + "'" + (val ?? string.Empty).Replace("'", "''") + "', ";
            }

            // With no values the result stays an empty string. BindGrid only calls this when
            // SelectedValue has at least one entry.
            if (sql.Length > 0)
            {
                // Removes the trailing ", " left by the last item before adding the parentheses.
                sql = "(" + sql.Substring(0, sql.Length - 2) + ")";
            }

            return sql;
        }

          
        /// <summary>
        /// Handles the Click event of the Refresh control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void Refresh_Click(object sender, EventArgs e)
        {
            // Binds the plan grid again with the filter currently held in hndSelectedValue.
            BindGrid();
        }

          
        /// <summary>
        /// Binds the grid.
        /// </summary>
        protected void BindGrid()
        {
            // The base query has a trailing space so that a WHERE clause can be added straight
            // after it.
            var sql = "SELECT * FROM monitoring_plan_view ";
            var serializer = new JavaScriptSerializer();
            SelectedDataCollection selectedDataCollection = new SelectedDataCollection();
            // The hidden field holds JSON of column names and the values chosen for each. If it is
            // blank, no filter is applied and every plan is loaded.
            if (hndSelectedValue.Value.Trim().Length > 0)
            {
                selectedDataCollection = serializer.Deserialize<SelectedDataCollection>(hndSelectedValue.Value);

                foreach (SelectedData selectedData in selectedDataCollection.DataCollection)
                {
                    // A clause is added only when values were chosen and the column name equals
                    // the SortExpression of some grid column. Names that match no column are
                    // dropped.
                    if (selectedData.SelectedValue.Count() > 0
                        && WorkPlanGridView.Columns.Cast<DataControlField>().Any(col => col.SortExpression == selectedData.ColumnName))
                    {
                        // The first clause uses WHERE and later ones use AND. For example, two
                        // filters give "... WHERE colA IN ('x') AND colB IN ('y', 'z')".
                        sql = sql + (sql.Contains(" WHERE ") ? " AND " : " WHERE ") + selectedData.ColumnName + " IN " + this.ArrayToString(selectedData.SelectedValue);
                    }
                }
            }

            // Runs the built SQL through MonitoringPlanDAO. The grids are bound to the list it
            // returns.
            var plans = new MonitoringPlanDAO().GetMonitoringPlans(sql);

            // When nothing matches, one blank monitoring_plan_view is added, so the grid still
            // renders a row and its header.
            if (plans.Count == 0)
            {
                plans.Add(new monitoring_plan_view());
            }

            // Both grids are bound to the same list. PrintView is the copy that
            // PrintWorkPlanBtn_Click renders for printing.
            WorkPlanGridView.DataSource = plans;
            PrintView.DataSource = plans;
            WorkPlanGridView.DataBind();
            PrintView.DataBind();

            // Ticks the report-period check boxes on the main grid the same way
            // BindIPWorkPlanGridView does for the partner grid.
            foreach (GridViewRow row in WorkPlanGridView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    var label = row.FindControl("IDLabel") as Label;
                    var planId = int.Parse(label.Text.Trim());
                    var query = db.monitoring_data_collection_frequency_connector
                                   .Where(d => d.monitoring_plan_id == planId)
                                   .Select(d => new { d.report_period_id });

                    if (query != null)
                    {
                        foreach (var item in query)
                        {
                            switch (item.report_period_id)
                            {
                                case 1:
                                    {
                                        var chk = row.FindControl("CheckBox1") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 2:
                                    {
                                        var chk = row.FindControl("CheckBox2") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 3:
                                    {
                                        var chk = row.FindControl("CheckBox3") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 4:
                                    {
                                        var chk = row.FindControl("CheckBox4") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
      

            // Does the same check-box pass for PrintView, so the printed copy shows the same
            // periods.
            foreach (GridViewRow row in PrintView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    var label = row.FindControl("IDLabel") as Label;
                    var planId = int.Parse(label.Text.Trim());
                    var query = db.monitoring_data_collection_frequency_connector
                                   .Where(d => d.monitoring_plan_id == planId)
                                   .Select(d => new { d.report_period_id });

                    if (query != null)
                    {
                        foreach (var item in query)
                        {
                            switch (item.report_period_id)
                            {
                                case 1:
                                    {
                                        var chk = row.FindControl("CheckBox1") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 2:
                                    {
                                        var chk = row.FindControl("CheckBox2") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 3:
                                    {
                                        var chk = row.FindControl("CheckBox3") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                                case 4:
                                    {
                                        var chk = row.FindControl("CheckBox4") as CheckBox;
                                        chk.Checked = true;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }

            // Sets CSS classes on the header cells so the client filter UI can work. Columns 0 to
            // 5 get "filter" and an alt attribute holding their SortExpression. Columns 6 and 7,
            // and columns 8 and above, get neither.
            for (int i = 0; i < WorkPlanGridView.Columns.Count; i++)
            {
                TableCell tablecell = WorkPlanGridView.HeaderRow.Cells[i];
                if (i != 6 && i != 7 && i < 8)
                {
                    tablecell.CssClass = "filter";
                    tablecell.Attributes.Add("alt", WorkPlanGridView.Columns[i].SortExpression);
                }

                // The null check covers the case where no filter JSON was read, so DataCollection
                // may never have been filled.
                if (selectedDataCollection.DataCollection != null)
                {
                    foreach (SelectedData selectedData in selectedDataCollection.DataCollection)
                    {
                        if (selectedData.ColumnName == WorkPlanGridView.Columns[i].SortExpression)
                        {
                            if (selectedData.SelectedValue.Count() > 0)
                            {
                                // An active filter marks the header "filterExist", except on
                                // columns 0, 5, 9, 10 and 11. For example, column 3 with chosen
                                // values becomes "filterExist", while column 0 keeps "filter".
                                if (i != 0 && i != 5 && i != 9 && i != 10 && i != 11)
                                {
                                    tablecell.CssClass = "filterExist";
                                }
                            }
                        }
                    }
                }
            }
        }
          
        /// <summary>
        /// Handles the RowEditing event of the WorkPlanGridView control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewEditEventArgs"/> instance containing the event data</param>
        protected void WorkPlanGridView_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Puts the clicked row into edit mode. The grid must be bound again for the edit
            // templates to show.
            this.WorkPlanGridView.EditIndex = e.NewEditIndex;
            this.BindGrid();
        }

          
        /// <summary>
        /// Handles the Click event of the EditButton control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void EditButton_Click(object sender, EventArgs e)
        {
            var linkbutton = (LinkButton)sender;
            // Sends the user to the indicator page, passing the button's CommandArgument
            // URL-encoded in the activity query string.
            Response.Redirect("~/BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + Server.UrlEncode(linkbutton.CommandArgument));
        }

          
        /// <summary>
        /// Handles the Click event of the DelBtn control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void DelBtn_Click(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            // The plan id comes from the button's CommandArgument. int.Parse throws if it is not
            // numeric.
            var planId = int.Parse(btn.CommandArgument.Trim());
            try
            {
            
                // Single throws unless exactly one plan has this id. The catch block then throws
                // the error again, and the grids are still bound again.
                var delPlan = db.monitoring_plan
                                .Where(data => data.monitoring_plan_id == planId)

                                .Single();

                // Goes through the indicators that activity_indicator_connector links to this
                // plan, to decide which indicators to delete along with it.
                var _delInds = db.activity_indicator_connector
                                 .Where(data => data.monitoring_plan_id == delPlan.monitoring_plan_id);

                foreach (var _delInd in _delInds)
                {
                    var indicator_result = db.indicator_result
                                        .Where(data => data.indicator_id == _delInd.indicator_id);

                    // An indicator is only considered for deletion if it has no indicator_result
                    // rows.
                    if (indicator_result == null || indicator_result.ToList().Count == 0)
                    {

                        var activity_indicator_counter = db.activity_indicator_connector
                                                           .Where(data => data.indicator_id == _delInd.indicator_id);

                        // A count of exactly 1 means this plan's connector is the indicator's only
                        // link, so no other plan still uses it.
                        if (activity_indicator_counter.ToList().Count == 1)
                        {
                            // Only indicators with indicator_type_id 2 are removed. Indicators of
                            // other types are kept even when no longer linked.
                            var indicator = db.indicators
                                              .Where(data => data.indicator_id == _delInd.indicator_id
                                                          && data.indicator_type_id == 2).SingleOrDefault();
                            if (indicator != null) db.indicators.Remove(indicator);

                        }
                    }
                }

                // Removes the plan's report-frequency rows before the plan itself. All removals
                // are then saved together by one SaveChanges.
                var report_frequency = db.monitoring_data_collection_frequency_connector
                                         .Where(d => d.monitoring_plan_id == delPlan.monitoring_plan_id);

                foreach (var item in report_frequency)
                {
                    db.monitoring_data_collection_frequency_connector.Remove(item);
                }

                db.monitoring_plan.Remove(delPlan);
                db.SaveChanges();
            }
            catch (Exception exc)
            {
                // Only the message is kept, as a new Exception.
                throw new Exception(exc.Message);
            }
            finally
            {
                // Runs in finally, so both grids are bound again whether the delete succeeded or
                // failed.
                this.BindGrid();
                this.BindIpGrid();
            }
        }
        /// <summary>
        /// Sends the main grid to the browser as an HTML table downloaded as Test.xls. It clears
        /// the buffered response and ends it after writing.
        /// </summary>
        protected void ExcelExportButton_Click(object sender, EventArgs e)
        {
            var frm = new HtmlForm();
            Response.Clear();
            Response.Buffer = true;
            Response.Charset = "";

            Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", "Test.xls"));
            Response.ContentType = "application/ms-excel";

            var sw = new StringWriter();
            var htw = new HtmlTextWriter(sw);
            // Paging is turned off so the render covers every row, not just the current page.
            WorkPlanGridView.AllowPaging = false;

            frm.Attributes["runat"] = "server";
            // The grid is moved into a new server form so it can be rendered on its own. The empty
            // VerifyRenderingInServerForm override stops the form check from throwing here.
            frm.Controls.Add(this.WorkPlanGridView);
            Controls.Add(frm);
            frm.RenderControl(htw);

            Response.Write(@"<!--mce:2-->");
            Response.Output.Write(sw.ToString());
            Response.Flush();
            // Response.End stops the request here, so the rest of the page does not render into
            // the download.
            Response.End();

        }

          
        /// <summary>
        /// Indicators the ID.
        /// </summary>
        /// <param name="_id">The _id.</param>
        /// <returns></returns>
        public string indicatorID(string _id)
        {
            // Maps an indicator id to its output_indicator_id. When that is null or the indicator
            // is missing, it returns the input unchanged. For example, "15" with no output id
            // gives "15".
            string output_indicator_id;

            // int.Parse throws if _id is not a whole number.
            var id = int.Parse(_id);

            output_indicator_id = (from indicator in db.indicators
                                   where indicator.indicator_id == id
                                   select indicator.output_indicator_id).FirstOrDefault();

            if (output_indicator_id != null)
            {
                return output_indicator_id;
            }
            else
            {
                return _id;
            }
        }

          
        /// <summary>
        /// Handles the RowDataBound event of the WorkPlanGridView control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewRowEventArgs"/> instance containing the event data</param>
        protected void WorkPlanGridView_RowDataBound(Object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Needs monitoring_plan_id among the grid's DataKeyNames. Each bound row reads its
                // plan id from there.
                var monitoringPlanId = int.Parse(WorkPlanGridView.DataKeys[e.Row.RowIndex].Values["monitoring_plan_id"].ToString());

                // Looks up the implementing partner's abbreviation to name it in the delete
                // confirmation. If no plan matches, this is null and the quotes in the message are
                // empty.
                var queryName =
                    db.monitoring_plan
                        .Where(data => data.monitoring_plan_id == monitoringPlanId)
                        .Select(data => data.implementing_partner.abbreviation)
                        .FirstOrDefault();

                // Writes the message into MsgLabel inside cell 16, so the grid must have at least
                // 17 columns.
                var message = "Do you really want to delete this data for \"" + queryName + "\"?";
                ((Label)(e.Row.Cells[16].Controls[0].FindControl("MsgLabel"))).Text = message;

            }
        }

          
        /// <summary>
        /// Handles the RowDataBound event of the IPWorkPlanGridView control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewRowEventArgs"/> instance containing the event data</param>
        protected void IPWorkPlanGridView_RowDataBound(Object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Does the same as the main grid's handler, but reads the DataKeys of the partner
                // grid.
                var monitoringPlanId = int.Parse(IPWorkPlanGridView.DataKeys[e.Row.RowIndex].Values["monitoring_plan_id"].ToString());

                var queryName =
                    db.monitoring_plan
                        .Where(data => data.monitoring_plan_id == monitoringPlanId)
                        .Select(data => data.implementing_partner.abbreviation)
                        .FirstOrDefault();

                // Fills the partner grid's MsgLabel in cell 16 with the same confirmation text.
                var message = "Do you really want to delete this data for \"" + queryName + "\"?";
                ((Label)(e.Row.Cells[16].Controls[0].FindControl("MsgLabel"))).Text = message;

            }
        }

          
        /// <summary>
        /// Verifies the rendering in server form.
        /// </summary>
        /// <param name="control">The control.</param>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }

          
        /// <summary>
        /// Handles the Click event of the IPWorkPlanPrintBtn control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void IPWorkPlanPrintBtn_Click(object sender, EventArgs e)
        {
            // Hides the pager before binding again, so the partner grid is laid out without page
            // links.
            IPWorkPlanGridView.PagerSettings.Visible = false;
            BindIpGrid();
        }

          
        /// <summary>
        /// Handles the Click event of the PrintWorkPlanBtn control.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data</param>
        protected void PrintWorkPlanBtn_Click(object sender, EventArgs e)
        {
            // Binds first so PrintView holds the current filtered plans before it is rendered.
            this.BindGrid();
            var sw = new StringWriter();
            var htw = new HtmlTextWriter(sw);
            this.PrintView.Visible = true;
            this.PrintView.RenderControl(htw);
            // Double quotes become single quotes and newlines are removed. This lets the HTML sit
            // inside the double-quoted JavaScript string written below.
            var gridViewText = sw.ToString().Replace("\"", "'").Replace(Environment.NewLine, "");
            var stb = new StringBuilder();
            stb.Append("<script type = 'text/javascript'>");
            stb.Append("window.onload = new function(){");
            // The startup script opens a 1000 by 600 window, writes the grid HTML into it, prints
            // it, then closes it.
            stb.Append("var printWin = window.open('', '', 'left=0");
            stb.Append(",top=0,width=1000,height=600,status=0');");
            stb.Append("printWin.document.write(\"");
            stb.Append(gridViewText);
            stb.Append("\");");
            stb.Append("printWin.document.close();");
            stb.Append("printWin.focus();");

            stb.Append("printWin.print();");
            stb.Append("printWin.close();};");
            stb.Append("</script>");
            // Registered under the key "GridPrint", so only one such script is sent per response.
            ClientScript.RegisterStartupScript(GetType(), "GridPrint", stb.ToString());
            // Binds again and hides PrintView, so the print copy is used only in the script and
            // not shown on the page.
            this.BindGrid();
            this.PrintView.Visible = false;
        }
    }
}
