/*
 * Links an indicator to the monitoring-plan activity whose id comes from the "activity"
 * query-string value. On the first request the activity and indicator data sources are filtered to
 * that id. After that, cascading dropdowns run outcome, then output, then indicator: each change
 * queries the shared `db` context and refills the next list, and each DataBound handler adds hover
 * titles and an "N/A" first item. The user either picks an existing indicator or types a process
 * indicator name, whose id (when found) is kept in a hidden field. Saving is gated by the custom
 * validator and a duplicate-link check before SaveChanges.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
using System.Web.UI.WebControls.Expressions;
using System.Data.Entity;

namespace TormeVio.BrivoMex
{
    public partial class AddNewIndicatorToActivity : System.Web.UI.Page
    {
        /// <summary>
        /// One context per page instance; every handler queries it, and the save handler stages new
        /// rows in it so a single SaveChanges writes them together.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {
            // With no id, no data source is filtered; a startup script shows an alert on window
            // load and then sends the browser to the work plan view.
            if (string.IsNullOrWhiteSpace(Request.QueryString["activity"]))//if the query string is empty
            {
                //display an error message
                string errorMessage = "You Cannot Access This Page";
                string URLStr = "../BrivoMex/WorkPlanView.aspx";
                // The script is assembled by concatenation, giving "window.onload = function(){
                // alert('You Cannot Access This Page');window.location =
                // '../BrivoMex/WorkPlanView.aspx'; }".
                String mess = "window.onload = function(){ alert('";
                mess = mess + errorMessage;
                mess +="');";
                mess +="window.location = '";
                mess +=URLStr;
                mess +="'; }";
                ClientScript.RegisterStartupScript(this.GetType(), "Redirect", mess, true);
            }
            else
            {
                // The where parameters are set up only on the first request, not on postbacks.
                if (!IsPostBack)
                {

                    ActivityDataSource.WhereParameters.Clear();
                    ActivityDataSource.AutoGenerateWhereClause = true;
                    // The parameter converts the query-string text to Int32, and both sources
                    // filter on monitoring_plan_id, so the details view and the grid show the same
                    // activity.
                    ActivityDataSource.WhereParameters.Add("monitoring_plan_id", TypeCode.Int32, Request.QueryString["activity"]);
               

                    IndicatorDataSource.WhereParameters.Clear();
                    IndicatorDataSource.AutoGenerateWhereClause = true;
                    IndicatorDataSource.WhereParameters.Add("monitoring_plan_id", TypeCode.Int32, Request.QueryString["activity"]);
                    // The text box is enabled only while the placeholder is selected, so on screen
                    // the two ways of giving an indicator exclude each other.
                    if (IndicatorList.SelectedValue.Equals("N/A")) {
                        ProcessIndicatorTextBox.Enabled = true;
                    }
                    else
                    {
                        ProcessIndicatorTextBox.Enabled = false;
                    }
                }
            }
           
        }

        protected void OutputList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Output ids are strings, so no parsing is needed; the value is trimmed before
            // comparing.
            string outputID=OutputList.SelectedValue.Trim();
            
            // Only type-1 indicators of the chosen output are listed; type 2 is the kind looked up
            // and created from the text box.
            var indicators = (from data in db.indicators
                          where data.output_id == outputID && data.indicator_type_id == 1
                          select new
                          {
                              indicator_id = data.indicator_id,
                              output_indicator_id = data.output_indicator_id
                          });


            IndicatorList.DataSource = indicators.ToList();
            // Binding raises IndicatorList_DataBound, which inserts "N/A" at the top and selects
            // it, so no indicator is chosen afterwards; for that reason the label is cleared and
            // the text box enabled.
            IndicatorList.DataBind();
            IndicatorLabel.Text = string.Empty;

            ProcessIndicatorTextBox.Enabled = true;

            var output = (from data in db.programme_output
                          where data.output_id == outputID
                          select new
                          {
                              name = data.name
                          }).FirstOrDefault();

            // FirstOrDefault gives null when no output matches, for example when the "N/A" item is
            // selected.
            if (output == null)
            {
                OutputLabel.Text = "N/A";
            }
            else { OutputLabel.Text = output.name; }
           
        }

        protected void OutcomeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int outcomeID;
            // "N/A" is the placeholder inserted by OutcomeList_DataBound; any other value is
            // parsed as an integer outcome id.
            if (OutcomeList.SelectedValue.Trim()!="N/A")
            {
                outcomeID=int.Parse(OutcomeList.SelectedValue.Trim());
            

                var outputs = db.programme_output.Where(data => data.outcome_id == outcomeID).Select(data => new
                {
                    output_id = data.output_id,
                    name = data.name
                });
                // Items are cleared before binding so earlier outputs are not kept; binding raises
                // OutputList_DataBound, which adds and selects "N/A".
                OutputList.Items.Clear();
                OutputList.DataSource = outputs.ToList();
                OutputList.DataBind();
                OutputLabel.Text = string.Empty;


                // Indicators depend on the output, so the indicator list is emptied until a new
                // output is picked.
                IndicatorList.Items.Clear();
                IndicatorList.DataSource = null;
                IndicatorList.DataBind();
                IndicatorLabel.Text = string.Empty;
                ProcessIndicatorTextBox.Enabled = true;

                var outcome = (from data in db.programme_outcome
                              where data.outcome_id == outcomeID
                              select new
                              {
                                  name = data.name
                              }).FirstOrDefault();

                if (outcome == null)
                {
                    OutcomeLabel.Text = "N/A";
                }
                else
                {
                    OutcomeLabel.Text = outcome.name;
                }
            }
            else if (OutcomeList.SelectedValue.Trim()=="N/A")
            {
                // The placeholder outcome resets both dependent lists and their labels.
                OutputList.Items.Clear();
                OutputList.DataSource = null;
                OutputList.DataBind();
                OutputLabel.Text = string.Empty;

                IndicatorList.Items.Clear();
                IndicatorList.DataSource = null;
                IndicatorList.DataBind();
                IndicatorLabel.Text = string.Empty;

                OutcomeLabel.Text = "N/A";
            }
            
        }

        protected void IndicatorList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a real indicator clears the process text and its hidden id and disables the
            // box, so only one kind of indicator reaches the save.
            if (IndicatorList.SelectedValue.Trim() != "N/A")
            {
                int indicatorID = int.Parse(IndicatorList.SelectedValue.Trim());
                var indicatorData = (from data in db.indicators
                            where data.indicator_id == indicatorID
                            select new
                            {
                                name = data.name
                            }).FirstOrDefault();
                IndicatorLabel.Text = indicatorData.name;
                ProcessIndicatorTextBox.Text = string.Empty;
                ProcessIndicatorIdHiddenField.Value = null;
                ProcessIndicatorTextBox.Enabled = false;
            }
            else {
                IndicatorLabel.Text = "N/A";
                ProcessIndicatorTextBox.Enabled = true;
            }
            
        }
        /// <summary>
        /// Looks for a type-2 indicator whose trimmed name equals the trimmed text and stores its
        /// id in the hidden field, or null when there is no match. SingleOrDefault throws if two
        /// type-2 indicators share that trimmed name.
        /// </summary>
        private void SetProcessIndicatorId(string processIndicator) 
        {
            var processData = (from data in db.indicators
                        where data.indicator_type_id == 2 && data.name.Trim() == processIndicator.Trim()
                        select new
                        {
                            indicator_id = data.indicator_id
                        }).SingleOrDefault();
            if (processData != null)
            {
                ProcessIndicatorIdHiddenField.Value = processData.indicator_id.ToString().Trim();    
            }
            else if (processData == null)
            {
                ProcessIndicatorIdHiddenField.Value = null;
            }

        }
        /// <summary>
        /// The hidden id is refreshed on every text change because the save reads it to choose
        /// between linking an existing process indicator and creating a new one.
        /// </summary>
        protected void ProcessIndicatorTextBox_TextChanged(object sender, EventArgs e)
        {
            SetProcessIndicatorId(ProcessIndicatorTextBox.Text.Trim());
            if (ProcessIndicatorTextBox.Text.Trim() != string.Empty)
            {
                IndicatorList.Enabled = false;
            }
            else
            {
                IndicatorList.Enabled = true;
            }
        }
        /// <summary>
        /// Sets each item's HTML title to the partner name, which shows as hover text; items whose
        /// value is not an integer are skipped.
        /// </summary>
        protected void IPList_DataBound(object sender, EventArgs e)
        {
            DropDownList D = sender as DropDownList;
            if (D != null)
            {
                int value;
                foreach (ListItem i in D.Items)
                {
                    if (int.TryParse(i.Value.Trim(),out value))
                    {
                        int id = int.Parse(i.Value.Trim());
                        var title = (from data in db.implementing_partner
                                    where data.ip_id == id
                                    select data.name).FirstOrDefault();
                        i.Attributes["title"] = title;
                    }
                }

            }

        }
        /// <summary>
        /// Performs the same title lookup for outcomes, then inserts "N/A" at index 0 and selects
        /// it, so after every bind no outcome is chosen.
        /// </summary>
        protected void OutcomeList_DataBound(object sender, EventArgs e)
        {
            DropDownList D = sender as DropDownList;
            if (D != null)
            {
                int value;
                foreach (ListItem i in D.Items)
                {
                    if (int.TryParse(i.Value.Trim(), out value))
                    {
                        int id = int.Parse(i.Value.Trim());
                        var title = (from data in db.programme_outcome
                                    where data.outcome_id == id
                                    select data.name).FirstOrDefault();
                        i.Attributes["title"] = title;
                    }
                }
            }
            D.Items.Insert(0, new ListItem("N/A", "N/A"));
            D.SelectedIndex = 0; 
        }
        /// <summary>
        /// Output ids are strings, so every item is looked up; the placeholder is added after the
        /// loop and so gets no title.
        /// </summary>
        protected void OutputList_DataBound(object sender, EventArgs e)
        {
            DropDownList D = sender as DropDownList;
            if (D != null)
            {
                foreach (ListItem i in D.Items)
                {
                    string id = i.Value.Trim();
                    var title = (from data in db.programme_output
                                where data.output_id == id
                                select data.name).FirstOrDefault();
                    i.Attributes["title"] = title;

                }

            }
            D.Items.Insert(0, new ListItem("N/A", "N/A"));
            D.SelectedIndex = 0; 
        }

        /// <summary>
        /// When the loop runs, every item is expected to be an integer id, because "N/A" is
        /// inserted only after it.
        /// </summary>
        protected void IndicatorList_DataBound(object sender, EventArgs e)
        {
            DropDownList D = sender as DropDownList;
            if (D != null)
            {
                foreach (ListItem i in D.Items)
                {
                    int id = int.Parse(i.Value.Trim());
                    var title = (from data in db.indicators
                                where data.indicator_id == id
                                select data.name).FirstOrDefault();
                    i.Attributes["title"] = title;
                }

            }
            D.Items.Insert(0, new ListItem("N/A", "N/A"));
            D.SelectedIndex = 0; 

        }

        /// <summary>
        /// Valid only when exactly one kind of indicator is given. For example, "N/A" with empty
        /// text is invalid, 5 with "Training held" is invalid, and "N/A" with "Training held" is
        /// valid. The final branch leaves IsValid at its default of true.
        /// </summary>
        protected void IndicatorCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            
            if ((IndicatorList.SelectedValue=="N/A")&&(ProcessIndicatorTextBox.Text.Trim()==string.Empty))
            {
                args.IsValid = false;//no indicator is provided
            }
            else if((IndicatorList.SelectedValue != "N/A") && (ProcessIndicatorTextBox.Text.Trim() != string.Empty)) 
            {//the both outcome and process indicators are both provided
                args.IsValid = false;
            }
            else
            { //all inputs are ok
            
            }
        
        }

        /// <summary>
        /// Builds one connector row by one of three routes: a selected indicator, a known process
        /// indicator id, or a new process indicator. The rows are staged in the try block and
        /// written in the finally block.
        /// </summary>
        protected void SaveIndicatorBtn_Click(object sender, EventArgs e)
        {
            activity_indicator_connector ind = new activity_indicator_connector();
            int monitoringPlanID = int.Parse((Request.QueryString["activity"]).Trim());
            try
            {
                // For the first route, both the outcome and the output come from the dropdowns,
                // and the outcome value is parsed as an integer.
                if (IndicatorList.SelectedValue.Trim() != "N/A")
                {
                    ind.monitoring_plan_id = monitoringPlanID;
                    ind.outcome_id = int.Parse(OutcomeList.SelectedValue.Trim());
                    ind.output_id = OutputList.SelectedValue.Trim();
                    ind.indicator_id = int.Parse(IndicatorList.SelectedValue.Trim());
                    
                }
                else if (ProcessIndicatorTextBox.Text.Trim() != string.Empty)
                {
                    if ((ProcessIndicatorIdHiddenField.Value.Trim() != null) || (ProcessIndicatorIdHiddenField.Value.Trim() != ""))
                    {
                        int value;
                        // The hidden field holds an integer only when SetProcessIndicatorId found
                        // a match; otherwise a new type-2 indicator is built from the text.
                        if (int.TryParse(ProcessIndicatorIdHiddenField.Value.Trim(), out value))
                        {
                            ind.indicator_id = value;
                            ind.monitoring_plan_id = monitoringPlanID;
                            ind.outcome_id = int.Parse(OutcomeList.SelectedValue.Trim());
                            ind.output_id = OutputList.SelectedValue.Trim();
                        }
                        else
                        {
                            indicator indicator = new indicator();
                            indicator.indicator_type_id = 2;
                            indicator.name = ProcessIndicatorTextBox.Text.Trim();
                            // The output is stored on the new indicator only when a real output is
                            // selected.
                            if (OutputList.SelectedValue.Trim() != "N/A")
                            {
                                indicator.output_id = OutputList.SelectedValue.Trim();
                            }
                            db.indicators.Add(indicator);
                            // The connector is linked through the navigation property because the
                            // new indicator has no database id until it is saved, so one
                            // SaveChanges inserts both rows.
                            ind.indicator = indicator;
                            ind.monitoring_plan_id = monitoringPlanID;
                            ind.outcome_id = int.Parse(OutcomeList.SelectedValue.Trim());
                            ind.output_id = OutputList.SelectedValue.Trim();
                            
                        }
  
                    }
                }
                // Add only stages the row; nothing is written until SaveChanges runs in the
                // finally block.
                db.activity_indicator_connector.Add(ind);
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The write happens only when page validation passed, so the custom validator's
                // rule decides whether anything is saved.
                if (Page.IsValid)
                {
                    // The query runs against the database, so it finds rows that are already
                    // stored for this indicator and plan. When one exists, an alert is shown and
                    // SaveChanges is skipped, so the staged rows are not written in this request.
                    var existingLinks = db.activity_indicator_connector.Where(data => (data.indicator_id == ind.indicator_id) && (data.monitoring_plan_id == monitoringPlanID));
                    if (existingLinks.Count() > 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('The Activity already has that indicator, Select another indicator or click on the Return button if you are done!.')", true);
                    }
                    else 
                    {
                        db.SaveChanges();
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Success", "alert('Data Has been saved')", true);
                        // The grid is rebound so the newly saved link appears in it.
                        IndicatorGridView.DataBind();

                    }
                    
                }

            }
        }

        protected void ReturnBtn_Click(object sender, EventArgs e)
        {
            // Passing true ends the current response after the redirect.
            Response.Redirect("../BrivoMex/New_Data.aspx", true);
        }
        protected void ActivityDetailsView_ItemDeleted(object sender, DetailsViewDeletedEventArgs e)
        {
            // The alert and the move to the work plan view happen only when exactly one row was
            // deleted; the path is built from the application root.
            if (e.AffectedRows == 1)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Success", "alert('Activity Has been deleted'); window.location='" + Request.ApplicationPath + "/BrivoMex/WorkPlanView.aspx';", true);
            }
        }
    }
}
