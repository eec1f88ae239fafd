/*
 * A web form that adds or edits a monitoring plan against a single database context. Page_Init
 * reads the plan id from the query string. On the first request, a positive id fills the form from
 * monitoring_plan_view and its frequency rows. Choosing an RFP reloads the implementing-partner
 * list, and binding that list adds each partner's full name as a tooltip. AddIndicatorBtn builds a
 * new plan with its frequency links, saves it and redirects to the page for adding indicators.
 */
using TormeVio.Data_Access;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace BrivoMex
{
    public partial class New_Data : System.Web.UI.Page
    {
        /// <summary>
        /// One context per page instance, shared by every handler; entities queued on it are saved
        /// only by the SaveChanges call in AddIndicatorBtn_Click.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        /// <summary>
        /// Stays 0 when no id is given, which Page_Load treats as a new entry.
        /// </summary>
        private int planID;

        protected void Page_Init(object sender, EventArgs e)
        {
            //Pick up the monitoring plan id.
            if (Server.UrlDecode(Request.QueryString["id"]) != null)
            {
                // "?id=12" gives planID 12; a non-numeric value makes Int32.Parse throw and the
                // request fails.
                planID = Int32.Parse(Server.UrlDecode(Request.QueryString["id"]));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Fills the form only on the first request, so postbacks keep what the user has
            // changed.
            if (!IsPostBack)
            {
                if (planID > 0)
                {
                    PopulateEditData(planID);
                }
            }
        }

        protected void PopulateEditData(int id)
        {
            // Single throws unless exactly one view row has this monitoring_plan_id.
            var editData = (from data in db.monitoring_plan_view
                            where data.monitoring_plan_id == id
                            select new
                            {
                                RFP_id = data.RFP_id,
                                ip_id= data.ip_id,
                                outcome_id = data.outcome_id,
                                outcome_name = data.outcome_name,
                                output_id = data.output_id,
                                output_name= data.output_name,
                                activity= data.activity,
                                indicator_id = data.indicator_id,
                                indicator_name = data.indicator_name,
                                programme_officer= data.programme_officer,
                                ip_officer = data.ip_officer,                                
                                year = data.year,                                
                                resource_required = data.resource_required
                            }).Single();

            // Binding first creates the items, so the stored RFP value can be selected.
            RFPList.DataBind();
            RFPList.SelectedValue = editData.RFP_id.ToString();
            // Runs the change handler by hand so IPList holds only this RFP's partners before its
            // value is set below.
            RFPList_SelectedIndexChanged(this, EventArgs.Empty);

            IPList.DataBind();
            IPList.SelectedValue = editData.ip_id.ToString();

            var outputs = (from data in db.programme_output
                        where data.outcome_id == editData.outcome_id
                        select new
                        {
                            output_id = data.output_id
                        });
            ActivityTextBox.Text = editData.activity;

            var indicators = (from data in db.indicators
                             where data.output_id == editData.output_id.Trim() && data.indicator_type_id == 1
                             select new
                             {
                                 indicator_id = data.indicator_id,
                                 output_indicator_id = data.output_indicator_id
                             });
            ProgrammeOfficerTextBox.Text = editData.programme_officer;
            IPOfficerTextBox.Text = editData.ip_officer;

            // The plan stores the year itself, while YearList uses year_id; this maps one to the
            // other and needs a years row whose year1 matches.
            var year = (from data in db.years
                       where data.year1 == editData.year
                       select new
                       {
                           year_id = data.year_id
                       }).FirstOrDefault().year_id.ToString();
                       
            YearList.SelectedValue = year;        
            ResourceTextBox.Text = editData.resource_required.ToString();
            
            // Deferred query; it is run by the foreach below.
            var frequency = (from data in db.monitoring_data_collection_frequency_connector
                            where data.monitoring_plan_id == id
                            select new
                            {
                                report_period_id = data.report_period_id
                            });
            // Binding first creates the checkboxes, so stored periods have items to tick.
            FrequencyCheckBoxList.DataBind();

            foreach (var fre in frequency)
            {
                if (frequency != null)
                {
                    var check = FrequencyCheckBoxList.Items.Cast<ListItem>().ToList();
                    foreach (ListItem item in check)
                    {
                        // Values are compared as trimmed strings: report_period_id 3 ticks the
                        // item whose value is "3".
                        if (item.Value.Trim() == fre.report_period_id.ToString().Trim())
                        {
                            item.Selected = true;
                        }
                    }
                }
            }
        }

        protected void RFPList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Throws when nothing numeric is selected, since the handler needs an RFP id to filter
            // partners.
            int Rfp_id = Int32.Parse(RFPList.SelectedValue.Trim());
            // One row per metadata entry, so a partner linked to the RFP twice appears twice.
            var IP = (from data in db.implementing_partner_metadata
                     where data.RFP_id == Rfp_id
                     select new
                     {
                         ip_id = data.implementing_partner.ip_id,
                         abbreviation = data.implementing_partner.abbreviation
                     });

            // ToList runs the query now, before the context is used again.
            IPList.DataSource = IP.ToList();
            IPList.DataBind();
        }

        protected void SaveBtn_Click(object sender, EventArgs e)
        {

        }

        

        protected void IPList_DataBound(object sender, EventArgs e)
        {
            // The handler does nothing unless the sender is a DropDownList.
            var list = sender as DropDownList;

            if (list != null)
            {
                foreach (ListItem item in list.Items)
                {
                    int ip_id;
                    // Skips items whose value is not a number, such as a prompt item; each
                    // remaining item costs one query.
                    if (int.TryParse(item.Value.Trim(), out ip_id))
                    {
                        int id = Int32.Parse(item.Value.Trim());
                        var title = (from data in db.implementing_partner
                                     where data.ip_id == id
                                     select data.name).FirstOrDefault();
                        

                        // The browser shows the full partner name on hover; the title is null when
                        // no partner row has this id.
                        item.Attributes["title"] = title;
                    }
                }
            }
        }

        protected void CancelBtn_Click(object sender, EventArgs e)
        {
            // Closes the modal popup from the server side.
            mp1.Hide();
        }

        protected void CancelActivityBtn_Click(object sender, EventArgs e)
        {
            
        }

        protected void AddIndicatorBtn_Click(object sender, EventArgs e)
        {
            // The new plan is only tracked by the context once it or a linked connector is added.
            monitoring_plan plan = new monitoring_plan();

            try
            {
                // A parse failure in any of these reads jumps to the catch, and nothing is saved.
                plan.RFP_id = int.Parse(RFPList.SelectedValue.Trim());    
                plan.ip_id = int.Parse(IPList.SelectedValue.Trim());
                plan.activity = ActivityTextBox.Text.Trim();                  
                plan.programme_officer = ProgrammeOfficerTextBox.Text.Trim();
                plan.ip_officer = IPOfficerTextBox.Text.Trim();
                
                plan.year_id = int.Parse(YearList.SelectedValue.Trim());
                decimal resource;
                // If the text is not a decimal, for example "12x", resource_required keeps its
                // default.
                if (decimal.TryParse(ResourceTextBox.Text.Trim(), out resource))
                {
                    plan.resource_required = resource;
                }

                var selectedFrequency = FrequencyCheckBoxList.Items.Cast<ListItem>().Where(n => n.Selected).ToList();
                foreach (ListItem item in selectedFrequency)
                {
                    monitoring_data_collection_frequency_connector plan_frequency = new monitoring_data_collection_frequency_connector();
                    // Linking through the navigation property lets the connector take the plan's
                    // key when both are saved together.
                    plan_frequency.monitoring_plan = plan;
                    plan_frequency.report_period_id = int.Parse(item.Value.Trim());
                    db.monitoring_data_collection_frequency_connector.Add(plan_frequency);
                }

                // Reached only when every value above was read. The plan is saved only when the
                // page validators pass and IndicatorValue is empty; otherwise nothing is added or
                // saved. Any connector rows already queued on db are then discarded along with the
                // context.
                if (Page.IsValid && IndicatorValue.Value == string.Empty)
                {
                    db.monitoring_plan.Add(plan);
                    db.SaveChanges();

                    // The id is read after SaveChanges. With endResponse true, the redirect throws
                    // ThreadAbortException, which the catch filter lets pass.
                    Response.Redirect("AddNewIndicatorToActivity.aspx?activity=" + plan.monitoring_plan_id.ToString(), true);
                }
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                // Rethrows as a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }
    }
}
