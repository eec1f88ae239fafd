// The partner's report page: the review page's sections, keyed by the session keys Saved_Projects sets, and Submit.
using System;
using System.Linq;
using TormeVio.Data_Access;

namespace RendaLix.Project
{
    public class Project_Report : RendaLix.Programme.SubmittedProjectReport
    {
        protected RendaLix.Controls.IP_ImageGrid ImageGrid;

        /// <summary>
        /// Hides the base Page_Init. Without all four session keys there is no report to load, so
        /// the user is sent back to the saved-projects list before anything reads them.
        /// </summary>
        protected new void Page_Init(object sender, EventArgs e)
        {
            if (Session["Project"] == null || Session["ReportPeriod"] == null || Session["Year"] == null || Session["Call"] == null)
            {
                Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                return;
            }
            // These unboxing casts expect each session value to be a boxed int, and any other
            // stored type throws here.
            proj = (int)Session["Project"];
            rprt = (int)Session["ReportPeriod"];
            yr = (int)Session["Year"];
            rfp = (int)Session["Call"];
            populateListofDonors(proj, rprt, yr, rfp);
            populateReport(proj, rprt, yr, rfp);
            ImageGrid.IP_ID = proj.ToString();
            ImageGrid.Report_Period_ID = rprt.ToString();
            ImageGrid.Year_ID = yr.ToString();
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            using (var db = new Dravalix_DatabaseEntities())
            {
                // Single throws unless exactly one report row matches all four keys. Clearing
                // saved while setting submitted leaves the row in the submitted state only.
                var report = db.ip_report.Single(r => r.ip_id == proj && r.report_period_id == rprt && r.year_id == yr && r.RFP_id == rfp);
                report.saved = false;
                report.submitted = true;
                report.submission_date = DateTime.Now;
                db.SaveChanges();
            }
            Response.Redirect("~/RendaLix/Project/Saved_Projects/");
        }
    }
}
