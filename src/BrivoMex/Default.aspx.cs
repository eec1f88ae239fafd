/*
 * Lists monitoring plans in two grids: one limited to the signed-in user's ip_id, and one filtered
 * by column selections posted back as JSON in a hidden field. Both grids are bound on the first
 * request; Refresh, row editing and deletion rebind only the main grid. After each bind, every
 * data row's plan id is read back from its IDLabel and used to tick CheckBox1 to CheckBox4 from
 * the plan's report periods. All entity lookups and the delete's single SaveChanges share the one
 * context field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using BrivoMex.Classes;
using System.Configuration;
using System.Security.Principal;
using System.Web.Script.Serialization;
using TormeVio.Data_Access;

namespace BrivoMex
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// One context per page instance; removals queued by DelBtn_Click stay tracked here until
        /// SaveChanges, and every checkbox lookup reads through it.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this, so the IP grid is bound only once, while the main grid is
            // rebound by the event handlers.
            if (!IsPostBack)
            {
                BindGrid();

                // getIP yields 0 when no user matches, so the query then runs with ip_id "0"; the
                // checkbox pass must follow DataBind because it reads the rendered rows.
                IPMonitoringPlanGridView.DataSource = getIPMonitoringPlan(getIP().ToString());
                IPMonitoringPlanGridView.DataBind();
                BindIPMonitoringPlanGridView();
            }
        }

        /// <summary>
        /// Fills a table from monitoring_plan_view through a parameterised command; on failure it
        /// closes the connection and throws a plain Exception carrying only the message, so callers
        /// see neither the original type nor its stack trace.
        /// </summary>
        private DataTable getIPMonitoringPlan(string ip_id)
        {
            DataTable dtbl = new DataTable();
            SqlConnection sqlConnection = null;
            try
            {
                string query = "SELECT * FROM monitoring_plan_view where ip_id = @ip_id";

                string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
                sqlConnection = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = query;
                cmd.Parameters.AddWithValue("@ip_id", ip_id);
                cmd.Connection = sqlConnection;
                cmd.Connection.Open();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dtbl);
                sqlConnection.Close();
            }
            catch (Exception ex)
            {
                if (sqlConnection != null) sqlConnection.Close();
                throw new Exception(ex.Message);
            }

            return dtbl;
        }

        /// <summary>
        /// Takes the first user whose email equals the identity name and returns that user's ip_id
        /// as an int; with no user, or text that does not parse, the result stays 0, e.g. ip_id 7
        /// gives 7.
        /// </summary>
        private int getIP()
        {
            int ip = 0;
            var data = from u in db.users
                       where u.email == User.Identity.Name
                       select new 
                       {
                           ip_id = u.ip_id
                       };

            var result = data.FirstOrDefault();
            if(result != null)
            {
                if(Int32.TryParse(result.ip_id.ToString(), out ip))
                {
                    ip = Int32.Parse(result.ip_id.ToString());
                }
            }            

            return ip;
        }

        /// <summary>
        /// For each data row, int.Parse on the IDLabel text throws if the label is blank or not
        /// numeric.
        /// </summary>
        protected void BindIPMonitoringPlanGridView()
        {
            foreach (GridViewRow row in IPMonitoringPlanGridView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    // Find Controls  
                    Label _ID = row.FindControl("IDLabel") as Label;
                    int planID = int.Parse(_ID.Text.Trim());

                    // The query runs when the loop below enumerates it, once per grid row.
                    var data = db.monitoring_data_collection_frequency_connector.Where(d => d.monitoring_plan_id == planID).Select(d => new { d.report_period_id });
                    if (data != null)
                    {
                        foreach (var row1 in data)
                        {
                            // Report period n ticks CheckBoxn; ids outside 1 to 4 tick nothing,
                            // and a repeated id just sets the same box again.
                            if (row1.report_period_id == 1)
                            {
                                CheckBox _Check1 = row.FindControl("CheckBox1") as CheckBox;
                                _Check1.Checked = true;
                            }
                            else if (row1.report_period_id == 2)
                            {
                                CheckBox _Check2 = row.FindControl("CheckBox2") as CheckBox;
                                _Check2.Checked = true;
                            }
                            else if (row1.report_period_id == 3)
                            {
                                CheckBox _Check3 = row.FindControl("CheckBox3") as CheckBox;
                                _Check3.Checked = true;
                            }
                            else if (row1.report_period_id == 4)
                            {
                                CheckBox _Check4 = row.FindControl("CheckBox4") as CheckBox;
                                _Check4.Checked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a SQL IN list: each value is single-quoted with inner quotes doubled and null
        /// taken as empty, then the trailing ", " is cut and the list wrapped in brackets. ["a",
        /// "O'Neil"] gives "('a', 'O''Neil')"; an empty sequence gives an empty string.
        /// </summary>
        private string ArrayToString(IEnumerable<string> strValues)
        {
            var sql = string.Empty;
            foreach (string strValue in strValues)
            {
                sql += "'" + (strValue ?? string.Empty).Replace("'", "''") + "', ";
            }

            if (sql.Length > 0)
            {
                sql = "(" + sql.Substring(0, sql.Length - 2) + ")";
            }

            return sql;
        }

        protected void Refresh_Click(object sender, EventArgs e)
        {
            BindGrid();
        }

        /// <summary>
        /// Rebuilds the query from the hidden field on every call, so filters, edit mode and
        /// deletions all keep the current selection.
        /// </summary>
        protected void BindGrid()
        {
            string Query = "SELECT * FROM monitoring_plan_view ";                      
            var javaScriptSerializer = new JavaScriptSerializer();
                        
            SelectedDataCollection selectedDataCollection = new SelectedDataCollection();
            // An empty hidden field means no filters, and selectedDataCollection.DataCollection stays
            // null, which the header loop checks for.
            if(hndSelectedValue.Value.Trim().Length > 0)
            {
                // The JSON must map to a DataCollection of entries, each with a ColumnName and a
                // SelectedValue list.
                selectedDataCollection = javaScriptSerializer.Deserialize<SelectedDataCollection>(hndSelectedValue.Value);

                foreach (SelectedData data in selectedDataCollection.DataCollection)
                {
                    // A filter is used only if its name equals some column's SortExpression and it
                    // has values; the first adds " WHERE ", later ones " AND ". Filters status
                    // ["a"] and region ["x","y"] give "... WHERE status IN ('a') AND region IN
                    // ('x', 'y')".
                    bool knownColumn = MonitoringGridView.Columns.Cast<DataControlField>().Any(column => column.SortExpression == data.ColumnName);
                    if (knownColumn && data.SelectedValue.Count() > 0)
                    {
                        Query += (Query.Contains(" WHERE ") ? " AND " : " WHERE ") + data.ColumnName + " IN " + ArrayToString(data.SelectedValue);
                    }
                }
            }

            IList<monitoring_plan_view> plans = new MonitoringPlanDAO().GetMonitoringPlans(Query);
            // A blank plan keeps at least one row bound, so HeaderRow exists for the header
            // styling below.
            if (plans.Count == 0)
            {
                plans.Add(new monitoring_plan_view { });
            }
            MonitoringGridView.DataSource = plans;
            MonitoringGridView.DataBind();

            // Same checkbox pass as BindIPMonitoringPlanGridView, applied to the main grid after
            // its bind.
            foreach (GridViewRow row in MonitoringGridView.Rows)
            {
                if (row.RowType == DataControlRowType.DataRow)
                {
                    // Find Controls  
                    Label _ID = row.FindControl("IDLabel") as Label;
                    int planID = int.Parse(_ID.Text.Trim());

                    var data = db.monitoring_data_collection_frequency_connector.Where(d => d.monitoring_plan_id == planID).Select(d => new { d.report_period_id });                    
                    if (data != null)
                    {
                        foreach (var row1 in data)
                        {
                            if (row1.report_period_id == 1)
                            {
                                CheckBox _Check1 = row.FindControl("CheckBox1") as CheckBox;
                                _Check1.Checked = true;
                            }
                            else if (row1.report_period_id == 2)
                            {
                                CheckBox _Check2 = row.FindControl("CheckBox2") as CheckBox;
                                _Check2.Checked = true;
                            }
                            else if (row1.report_period_id == 3)
                            {
                                CheckBox _Check3 = row.FindControl("CheckBox3") as CheckBox;
                                _Check3.Checked = true;
                            }
                            else if (row1.report_period_id == 4)
                            {
                                CheckBox _Check4 = row.FindControl("CheckBox4") as CheckBox;
                                _Check4.Checked = true;
                            }
                        }
                    }
                }
            }

            ////Filter CSS Style
            for (int i = 0; i < MonitoringGridView.Columns.Count; i++)
            {
                // Columns 0 to 7 except 6 get the "filter" class and an alt attribute holding the
                // column's SortExpression.
                TableCell tableCell = MonitoringGridView.HeaderRow.Cells[i];
                if (i != 6 && i < 8)
                {
                    tableCell.CssClass = "filter";
                    tableCell.Attributes.Add("alt", MonitoringGridView.Columns[i].SortExpression);
                }

                // A column with a non-empty selection becomes "filterExist" unless it is column 0,
                // 5, 9, 10 or 11; column 6 can thus get "filterExist" without ever having had
                // "filter".
                if (selectedDataCollection.DataCollection != null)
                {
                    foreach (SelectedData data in selectedDataCollection.DataCollection)
                    {
                        if (data.ColumnName == MonitoringGridView.Columns[i].SortExpression)
                        {
                            if (data.SelectedValue.Count() > 0)
                            {
                                switch (i)
                                {
                                    case 0:
                                    case 5:
                                    case 9:
                                    case 10:
                                    case 11:
                                        break;
                                    default:
                                        tableCell.CssClass = "filterExist";
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting EditIndex before the rebind is what puts that row into edit mode; the rebind
        /// reapplies the active filters.
        /// </summary>
        protected void MonitoringGridView_RowEditing(object sender, GridViewEditEventArgs e)
        {
            //set the edit index to that of the row the LinkButton command was clicked in
            MonitoringGridView.EditIndex = e.NewEditIndex;
            BindGrid();
        }

        /// <summary>
        /// The button's CommandArgument is URL-encoded into the activity query string of the
        /// redirect.
        /// </summary>
        protected void EditButton_Click(object sender, EventArgs e)
        {
            // get a reference to the LinkButton
            LinkButton button = (LinkButton)sender;

            // redirect to edit page
            Response.Redirect("~/BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + Server.UrlEncode(button.CommandArgument));          
        }

        /// <summary>
        /// Removes a plan together with its frequency links and with those of its process
        /// indicators that have no results and no other plan link, all in one SaveChanges.
        /// </summary>
        protected void DelBtn_Click(object sender, EventArgs e)
        {
            LinkButton button;
            button = (LinkButton)sender;

            // Parsed outside the try, so a non-numeric argument throws before the finally block
            // and the grid is not rebound.
            int _planId = int.Parse(button.CommandArgument.Trim());            
            try
            {
                // Single throws when no plan or more than one plan has this id; the catch rethrows
                // it with only its message.
                var _delPlan = db.monitoring_plan.Where(data => data.monitoring_plan_id == _planId).Single();
                var _delInds = db.activity_indicator_connector.Where(data => data.monitoring_plan_id == _delPlan.monitoring_plan_id);

                foreach (var _delInd in _delInds)
                {
                    var monitDataInd = db.indicator_result.Where(data => data.indicator_id == _delInd.indicator_id);
                    // An indicator with any recorded result is kept.
                    if(monitDataInd == null || monitDataInd.ToList().Count == 0)
                    {
                        var monitIndPlan = db.activity_indicator_connector.Where(data => data.indicator_id == _delInd.indicator_id);

                        // A count of 1 means the plan being deleted holds the indicator's only
                        // link.
                        if (monitIndPlan.ToList().Count == 1)
                        {
                            // Only a process indicator (type 2) goes with the plan; an output indicator stays.
                            var _delIndVal = db.indicators.Where(data => data.indicator_id == _delInd.indicator_id && data.indicator_type_id == 2).SingleOrDefault();
                            if (_delIndVal != null) db.indicators.Remove(_delIndVal);
                        }
                    }
                }

                // Every frequency row of the plan is queued for removal, to be saved with the plan
                // in the one call below.
                var _delFrequencies = db.monitoring_data_collection_frequency_connector.Where(d => d.monitoring_plan_id == _delPlan.monitoring_plan_id);
                foreach(var _delFrequency in _delFrequencies)
                {
                    db.monitoring_data_collection_frequency_connector.Remove(_delFrequency);
                }

                db.monitoring_plan.Remove(_delPlan);
                db.SaveChanges();
            }
            catch(Exception ex)
            {
                // Only the message survives; the exception type and stack trace are dropped.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The rebind runs in finally, so it also runs after an exception has been
                // rethrown; removals queued before a failure are not saved.
                this.BindGrid();
            }
        }

        /// <summary>
        /// Parses the id, which throws on non-numeric text, and returns the matching indicator's
        /// output_indicator_id when it is non-null; otherwise the input text comes back, e.g. "12"
        /// returns "12" when no indicator has that id.
        /// </summary>
        public string indicatorID(string _id)
        {
            int id = int.Parse(_id);            
            var output_indicator_id = db.indicators.Where(data => data.indicator_id == id).Select(data => data.output_indicator_id).FirstOrDefault();

            if (output_indicator_id != null)
            {
                return output_indicator_id;
            }
            else
            {
                return _id;
            }
        }
    }
}
