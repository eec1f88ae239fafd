/*
 * Creates a report record for a chosen RFP, implementing partner, year and report period, and
 * seeds it with zero-valued beneficiary rows and indicator result rows.
 * RFPList_SelectedIndexChanged fills IPList with the partners linked to the selected RFP, so a
 * partner can only be picked after an RFP is chosen. ReportButton_Click parses the four selected
 * IDs and rejects a combination that already has a report. It then checks that a non-administrator
 * targets the partner tied to their user row, adds every new row to one context, and writes them
 * with a single SaveChanges call. Failures are shown through the Error label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
namespace RendaLix.Project
{
    public partial class Add_Report : System.Web.UI.Page
    {
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }
        protected void Page_Load(object sender, EventArgs e)
        {
        }
       
        /// <summary>
        /// Non-administrators and administrators follow parallel branches that build the same rows.
        /// They differ in the ownership check, the trimming of the editor text and which
        /// beneficiaries are seeded, so a change to the row layout must be made in both branches.
        /// </summary>
        protected void ReportButton_Click(object sender, EventArgs e)
        {
            // One context serves the duplicate check, the user lookup and the inserts, and it is
            // disposed when the handler ends.
            using (var context = new Dravalix_DatabaseEntities())
            {
                try
                {
                    // int.Parse throws on an empty or non-numeric value. For example, if no RFP
                    // was chosen, IPList has no items, SelectedValue is "", and the outer catch
                    // shows the generic database error.
                    var projID = int.Parse(IPList.SelectedValue.Trim());
                    var reportPeriodID = int.Parse(ReportPeriodList.SelectedValue.Trim());
                    var yearID = int.Parse(YearList.SelectedValue.Trim());
                    var rfpID = int.Parse(RFPList.SelectedValue.Trim());
                    // The four IDs together form the report key, and any existing row with all
                    // four stops creation.
                    var existingReport = context.ip_report.Where(report => report.ip_id == projID && report.year_id == yearID && report.report_period_id == reportPeriodID && report.RFP_id == rfpID).FirstOrDefault();
                    if (existingReport == null)
                    {
                        if (!User.IsInRole("Administrator"))
                        {
                            // Single throws when no user row, or more than one, has the signed-in
                            // email. That exception is outside the inner try, so the outer catch
                            // reports it.
                            int? ipFetchedID = (from u in context.users where u.email== Page.User.Identity.Name select u.ip_id).Single();
                            // A null ip_id means the user row is linked to no partner, so there is
                            // nothing they may report on.
                            if (ipFetchedID == null)
                            {
                                Error.Text = "You cannot create this report";
                                Error.Visible = true;
                                Error.ForeColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                try
                                {
                                    // Only the partner stored on the user may be reported on. With
                                    // ipFetchedID 7, choosing partner 7 creates the report and
                                    // choosing 9 shows the error.
                                    if (ipFetchedID == projID)
                                    {
                                        ip_report newReport = new ip_report();
                                        newReport.ip_id = projID;
                                        newReport.year_id = yearID;
                                        newReport.report_period_id = reportPeriodID;
                                        newReport.RFP_id = rfpID;
                                        newReport.report_status_id = 1;
                                        newReport.project_editor = EditorTextBox.Text;
                                        newReport.saved = true;
                                        newReport.saved_date = DateTime.Now;
                                        // Add only tracks the entity. Nothing reaches the database
                                        // until SaveChanges, so an exception before that point
                                        // writes no rows.
                                        context.ip_report.Add(newReport);
                                        // This branch seeds a zero male and female row for each
                                        // active beneficiary only, whereas the administrator
                                        // branch seeds every beneficiary.
                                        var bens = context.beneficiaries.Where(data => data.active == true).Select(data => data.beneficiary_id);
                                        foreach (var ben in bens)
                                        {
                                            ip_direct_beneficiary ipDirectData = new ip_direct_beneficiary();
                                            ipDirectData.ip_id = projID;
                                            ipDirectData.year_id = yearID;
                                            ipDirectData.report_period_id = reportPeriodID;
                                            ipDirectData.RFP_id = rfpID;
                                            ipDirectData.beneficiary_id = ben;
                                            ipDirectData.male = 0;
                                            ipDirectData.female = 0;
                                            context.ip_direct_beneficiary.Add(ipDirectData);
                                        }
                                        // Selects the monitoring-frequency connectors for the
                                        // chosen period whose plan matches the partner, year and
                                        // RFP. It joins them to their plan and to the activity
                                        // indicators of that plan. Distinct keeps one ID per
                                        // indicator, so an indicator reached through two
                                        // activities gets one result row, not two.
                                        var indicatorFrequency = context.monitoring_data_collection_frequency_connector.Where(data => data.report_period_id == reportPeriodID && data.monitoring_plan.ip_id == projID && data.monitoring_plan.year_id == yearID && data.monitoring_plan.RFP_id == rfpID).Join(context.monitoring_plan, c => c.monitoring_plan_id, cm => cm.monitoring_plan_id,(c,cm)=>new {c,cm}).Join(context.activity_indicator_connector,d=>d.cm.monitoring_plan_id,dm=>dm.monitoring_plan_id,(d,dm)=> new {d,dm}).Select(x=>x.dm.indicator_id).Distinct();
                                        foreach(var indi in indicatorFrequency)
                                        {
                                            indicator_result indicator_data = new indicator_result();
                                            indicator_data.ip_id = projID;
                                            indicator_data.year_id = yearID;
                                            indicator_data.report_period_id = reportPeriodID;
                                            indicator_data.RFP_id = rfpID;
                                            indicator_data.indicator_id = indi;
                                            indicator_data.status_id =1;
                                            context.indicator_result.Add(indicator_data);
                                        }
                                        // A single call saves the report, beneficiary and
                                        // indicator rows together, so a failure leaves none of
                                        // them.
                                        context.SaveChanges();
                                        // The redirect runs in the browser after the alert is
                                        // dismissed.
                                        ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Report Created');window.location ='" + ResolveUrl("~/RendaLix/Project/Saved_Projects/") + "';", true);
                                    }
                                    else
                                    {
                                        Error.Text = "You cannot create this report";
                                        Error.Visible = true;
                                        Error.ForeColor = System.Drawing.Color.Red;
                                        // The return is not needed for control flow here, since
                                        // nothing follows in the method.
                                        return;
                                    }
                                }
                                catch
                                {
                                    // This catch covers ownership-checked creation, including
                                    // SaveChanges, and colours the message red, unlike the outer
                                    // catch.
                                    Error.Text = "Database error : the report could not be created";
                                    Error.Visible = true;
                                    Error.ForeColor = System.Drawing.Color.Red;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Administrators may create a report for any partner, with no check
                            // against their user row.
                            ip_report newReport = new ip_report();
                            newReport.ip_id = projID;
                            newReport.year_id = yearID;
                            newReport.report_period_id = reportPeriodID;
                            newReport.RFP_id = rfpID;
                            newReport.report_status_id = 1;
                            // The editor name is trimmed in this branch only.
                            newReport.project_editor = EditorTextBox.Text.Trim();
                            newReport.saved = true;
                            newReport.saved_date = DateTime.Now;
                            context.ip_report.Add(newReport);
                            // Every beneficiary is seeded here, with no filter on active.
                            var bens = context.beneficiaries.Select(data => data.beneficiary_id);
                            foreach (var ben in bens)
                            {
                                ip_direct_beneficiary ipDirectData = new ip_direct_beneficiary();
                                ipDirectData.ip_id = projID;
                                ipDirectData.year_id = yearID;
                                ipDirectData.report_period_id = reportPeriodID;
                                ipDirectData.RFP_id = rfpID;
                                ipDirectData.beneficiary_id = ben;
                                ipDirectData.male = 0;
                                ipDirectData.female = 0;
                                context.ip_direct_beneficiary.Add(ipDirectData);
                            }
                            // Same indicator selection as the non-administrator branch. An empty
                            // result adds no indicator rows, and the report is still saved.
                            var indicatorFrequency = context.monitoring_data_collection_frequency_connector.Where(data => data.report_period_id == reportPeriodID && data.monitoring_plan.ip_id == projID && data.monitoring_plan.year_id == yearID && data.monitoring_plan.RFP_id == rfpID).Join(context.monitoring_plan, c => c.monitoring_plan_id, cm => cm.monitoring_plan_id, (c, cm) => new { c, cm }).Join(context.activity_indicator_connector, d => d.cm.monitoring_plan_id, dm => dm.monitoring_plan_id, (d, dm) => new { d, dm }).Select(x => x.dm.indicator_id).Distinct();
                            foreach (var indi in indicatorFrequency)
                            {
                                indicator_result indicator_data = new indicator_result();
                                indicator_data.ip_id = projID;
                                indicator_data.year_id = yearID;
                                indicator_data.report_period_id = reportPeriodID;
                                indicator_data.RFP_id = rfpID;
                                indicator_data.indicator_id = indi;
                                indicator_data.status_id = 1;
                                context.indicator_result.Add(indicator_data);
                            }
                            // Any exception here is caught only by the outer catch.
                            context.SaveChanges();
                            ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", "alert('Report Created');window.location ='" + ResolveUrl("~/RendaLix/Project/Saved_Projects/") + "';", true);
                        }

                    }
                    else
                    {
                        // Shown when the key lookup found a row, and nothing is added.
                        Error.Text = "That report has already been added to the database, Please check again";
                        Error.Visible = true;
                        Error.ForeColor = System.Drawing.Color.Red;
                    }
                }
                
                catch (Exception)
                {
                    // ForeColor is not set here, so the label keeps whatever colour it already
                    // has.
                    Error.Text = "Database error : the report could not be created";
                    Error.Visible = true;
                }
                
            }
        }
        /// <summary>
        /// Rebinds IPList each time the RFP selection changes, which replaces any partner chosen
        /// earlier.
        /// </summary>
        protected void RFPList_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (var context = new Dravalix_DatabaseEntities())
            {
                try
                {
                    var RFP_id = int.Parse(RFPList.SelectedValue.Trim());
                    // Projects each metadata row to its partner's ip_id and abbreviation. A
                    // partner with several metadata rows for the RFP would appear once per row.
                    var lstgroup = context.implementing_partner_metadata.Where(data => data.RFP_id == RFP_id).Select(data => new
                    {
                        ip_id=data.implementing_partner.ip_id,
                        abbreviation= data.implementing_partner.abbreviation
                    });
                    // ToList runs the query while the context is still open. Binding the deferred
                    // query after the using block ends would query a disposed context.
                    IPList.DataSource = lstgroup.ToList();
                    IPList.DataBind();
                }
                catch (Exception)
                {
                    // A parse or query failure leaves IPList with its previous items.
                    Error.Text = "Database error on Selection of Implementing Partners Drop Down List";
                    Error.Visible = true;
                }

            }
        }
    }
}
