/*
 * Shows one partner's quarterly report to a reviewer and lets them edit it, attach donors and
 * photos, and then send it back or archive it. Page_Init reads the four keys (project, report
 * period, year, call) from session into fields, and every query and handler below filters on that
 * same combination. The text boxes and donor lists are filled during Init, and the labels, photo
 * limit and pie chart during Load. Each button handler loads the matching ip_report or child row,
 * writes the edited control values and saves. Errors are mostly caught and written to ErrorLabel
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
using System.Net.Mail;
using AjaxControlToolkit;
using System.Text;
using System.IO;

namespace RendaLix.CO
{
    public partial class ApprovedProjectReport : System.Web.UI.Page
    {
        /// <summary>
        /// Page-wide context shared by the chart, populateReport and the CrossCutting, CFS, M&amp;E
        /// and Risk handlers; most other handlers open a context of their own.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        /// <summary>
        /// Running totals for BeneficiaryGridView_RowDataBound. A new page instance is built for
        /// every request, so these start at zero on each bind.
        /// </summary>
        int Maletotal = 0;
        int Femaletotal = 0;
        int Malecount = 0;
        int FemaleCount = 0;
        /// <summary>
        /// Key of the report being viewed, copied from session in Page_Init; every query and insert
        /// on the page uses these four values.
        /// </summary>
        int proj, rprt, yr, rfp;

        protected void Page_PreInit(object sender, EventArgs e)
        {
            
        }
        protected void Page_Init(object sender, EventArgs e)
        {
            // All four session keys must be present; if any is missing, the user is sent back to
            // the list page before anything is queried.
            if (Session["App_Project"] != null && Session["App_ReportPeriod"] != null && Session["App_Year"] != null && Session["App_Call"] != null)
            {
                // The session values are unboxed straight to int, so each one must have been
                // stored as an int.
                proj = (int)Session["App_Project"];
                rprt = (int)Session["App_ReportPeriod"];
                yr = (int)Session["App_Year"];
                rfp = (int)Session["App_Call"];

                // Filling the controls in Init comes before ASP.NET applies posted form data, so
                // on a postback the user's typed text and list selections replace these database
                // values before any click handler reads them.
                populateListofDonors(proj, rprt, yr, rfp);
                populateReport(proj, rprt, yr, rfp);
            }
            else
            {
                Response.Redirect("~/RendaLix/CO/Approved_Project_Reports.aspx");
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // This short-lived context is used only for the header labels; it is disposed at the
            // end of the block.
            using (Dravalix_DatabaseEntities database = new Dravalix_DatabaseEntities())
            {
                try
                {
                    // Each lookup returns the first match or the type's default. The four results
                    // feed the header labels.
                    var project_name = (from q in database.implementing_partner
                              where q.ip_id == proj
                              select q.name).FirstOrDefault();

                    var period = (from q in database.report_period
                                  where q.report_period_id == rprt
                                  select q.period).FirstOrDefault();

                    var year = (from q in database.years
                                where q.year_id == yr
                                select q.year1).FirstOrDefault();



                    var call = (from q in database.RFPs
                                where q.RFP_id == rfp
                                select q.RFP_name).FirstOrDefault();
                    CallLabel.Text = call;
                    ProjectLabel.Text = project_name;
                    YearLabel.Text = year.ToString();
                    ReportPeriodLabel.Text = period;
                    // The counter script is registered again on every request, postbacks included,
                    // so it is always in the rendered page.
                    ToolkitScriptManager1.CompositeScript.Scripts.Add(new ScriptReference("~/RendaLix/Scripts/CounterScript.js"));

                    // The photo limit and the chart run only on the first request. After a
                    // postback, PhotoCount is called again by the handlers that change the photo
                    // set, and the chart is redrawn by CFSButton_Click.
                    if (!Page.IsPostBack)
                    {
                        // This call runs after populateReport, so the budget text box finally
                        // shows the value computed by the chart method.
                        PhotoCount(proj, rprt, yr, rfp);
                        generateCumulativeFinancialSummaryPieChart(proj, rprt, yr, rfp);
                    }

                }
                catch (Exception ex)
                {
                    ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
        }

        //generate Financial Summary Pie Chart
        protected void generateCumulativeFinancialSummaryPieChart(int aproj, int arprt, int ayr, int acall)
        {
            // Finds the report row for the key; its call name, partner abbreviation and total_cfs
            // decide how the chart is built.
            var ip_report = (from data in db.ip_report
                             where data.ip_id == aproj && data.year_id == ayr && data.report_period_id == arprt && data.RFP_id == acall
                             select data).FirstOrDefault();


            IQueryable<decimal?> dbQuery;

            // When the call name or the partner abbreviation equals this literal, the budget
            // counts only this year's monitoring-plan rows. Otherwise it counts every year of the
            // same partner and call.
            if (ip_report.RFP.RFP_name == "Dravalix Wakenya" || ip_report.implementing_partner.abbreviation == "Dravalix Wakenya")
            {
                dbQuery = db.monitoring_plan.Where(data => data.ip_id == aproj && data.year_id == ayr && data.RFP_id == acall).Select(data => data.resource_required);
            }
            else
            {
                dbQuery = db.monitoring_plan.Where(data => data.ip_id == aproj && data.RFP_id == acall).Select(data => data.resource_required);
            }





            // Null resource_required values count as zero. For example, rows of 100, null and 50
            // give a budget of 150.00.
            decimal approved_budget = 0;
            foreach (decimal? item in dbQuery)
            {
                approved_budget = approved_budget + item.GetValueOrDefault();
            }

            // "N2" writes the sum with group separators and two decimals, such as 1,500.00.
            ApprovedBudgetTextBox.Text = approved_budget.ToString("N2");
            ApprovedBudgetTextBox.ReadOnly = true;


            decimal total = 0;
            total = ip_report.total_cfs.HasValue ? ip_report.total_cfs.Value : 0;

            // The chart gets slices only after an expenditure total has been saved. Otherwise no
            // slices are added.
            if (ip_report.total_cfs != null)
            {
                //FinancialSummaryPieChart
                FinancialSummaryPieChart.PieChartValues.Add(
                new PieChartValue
                {
                    Category = "Total Expenditure",
                    Data = total,
                    PieChartValueColor = "#6C1E83",
                    PieChartValueStrokeColor = "black"
                });
                // The balance slice is the budget minus spending: a budget of 150 with 40 spent
                // gives slices of 40 and 110.
                FinancialSummaryPieChart.PieChartValues.Add(
                    new PieChartValue
                    {
                        Category = "Balance of Funds",
                        Data = approved_budget - total,
                        PieChartValueColor = "#D08AD9",
                        PieChartValueStrokeColor = "black"
                    });
            }

        }

        /// <summary>
        /// Copies the saved report and its success story into the edit controls. Either record may
        /// be missing, in which case its controls keep their current text.
        /// </summary>
        protected void populateReport(int aproj, int arprt, int ayr, int acall)
        {
            try
            {
                // Looks up a control in the accordion and discards the result.
                ReportsAccordion.FindControl("nothing");

                var report = (from data in db.ip_report
                              where data.ip_id == aproj && data.year_id == ayr && data.report_period_id == arprt && data.RFP_id == rfp
                              select data).FirstOrDefault();

                if (report != null)
                {
                    AuthorTextBox.Text = report.project_editor;
                    CATextBox.Text = report.project_context;
                    IndirectBeneficiariesTextBox.Text = report.beneficiaries.ToString();
                    RecommendationsTextBox.Text = report.recommendations;
                    LessonsTextBox.Text = report.lessons;
                    ChallengesTextBox.Text = report.challenges;
                    GenderMainstreamingTextBox.Text = report.gender_mainstreaming;
                    PartnershipsTextBox.Text = report.partnerships;

                    // This budget always filters by year, unlike the chart's general case. On the
                    // first request the chart method runs later and overwrites the text box.
                    IQueryable<decimal?> dbQuery = db.monitoring_plan.Where(data => data.ip_id == aproj && data.year_id == ayr && data.RFP_id == acall).Select(data => data.resource_required);

                    decimal approved_budget = 0;
                    // Each element is converted from decimal? to decimal, so a null
                    // resource_required here raises an exception, which the catch below reports.
                    foreach (decimal item in dbQuery)
                    {
                        approved_budget = approved_budget + item;
                    }

                    ApprovedBudgetTextBox.Text = approved_budget.ToString("N2");
                    ApprovedBudgetTextBox.ReadOnly = true;

                    // Total, balance and delivery are shown as stored; a null field shows as empty
                    // text, and delivery gets a "%" suffix.
                    TotalTextBox.Text = report.total_cfs.HasValue ? report.total_cfs.Value.ToString() : string.Empty;

                    BalanceLabel.Text = report.balance_cfs.HasValue ? report.balance_cfs.Value.ToString() : string.Empty;

                    DeliveryLabel.Text = report.delivery_cfs.HasValue ? report.delivery_cfs.Value + "%" : string.Empty;

                }



                // At most one success story is shown per report key; fields are trimmed before
                // display.
                var success_story = (from data in db.success_story
                                     where data.ip_id == aproj && data.report_period_id == arprt && data.year_id == ayr && data.RFP_id == rfp
                                     select data).FirstOrDefault();

                if (success_story != null)
                {
                    TitleTxbx.Text = success_story.title.Trim();
                    ContextTxbx.Text = success_story.context.Trim();
                    ProblemTxbx.Text = success_story.problem.Trim();
                    InterventionTxbx.Text = success_story.intervention.Trim();
                    ResultsTxbx.Text = success_story.result.Trim();


                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }

        }


        /// <summary>
        /// Turns the upload control on or off from how many photos this report key already has. It
        /// is called on first load and after every photo save or delete.
        /// </summary>
        protected void PhotoCount(int ip, int rp, int yr, int thecall)
        {

            // Uses its own context and disposes it in the finally block, so the count does not
            // share tracked state with the page-level context.
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
            var count = 0;

            try
            {

                count = (from data in db.ip_photo
                         where data.ip_id == ip && data.report_period_id == rp && data.year_id == yr && data.RFP_id == thecall
                         select data).Count();

                // Three photos is the limit: at a count of 3 or more the upload control is
                // disabled, and below that it is enabled.
                if (count >= 3)
                {
                    PhotoUpload.Enabled = false;
                }
                else
                {
                    PhotoUpload.Enabled = true;
                }
            }

            finally
            {
                if (db != null)
                    db.Dispose();

            }
        }

        /// <summary>
        /// Saves the contributor names to the report.
        /// </summary>
        protected void EditorButton_Click(object sender, EventArgs e)
        {
            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
                var ip_report = db.ip_report.SingleOrDefault(pr => pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id == rfp);
                // An empty author box only shows a red warning; the save below still runs and
                // stores the empty text.
                if (AuthorTextBox.Text == String.Empty)
                {
                    Label40.Text = "*Please enter all contributers";
                    Label40.ForeColor = System.Drawing.Color.Red;
                }

                if (ip_report != null)
                {
                    ip_report.project_editor = AuthorTextBox.Text;
                    db.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }

        }

        /// <summary>
        /// Splits all donors into those matched to this report, bound to ProjectDonorListBox, and
        /// the rest, bound to DonorListBox.
        /// </summary>
        protected void populateListofDonors(int aproj, int arprt, int ayr, int acall)
        {

            using (Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities())
            {
                try
                {
                    ReportsAccordion.FindControl("nothing");

                    // This query is deferred and runs when the foreach below enumerates it.
                    var matched_donor = db.donor_report_match.Where(d => d.ip_id == aproj && d.report_period_id == arprt && d.year_id == ayr && d.RFP_id == acall);


                    List<donor> donors = db.donors.Select(d => d).ToList();

                    List<donor> SelectedDonors = new List<donor>();


                    foreach (donor_report_match match in matched_donor)
                    {
                        // The loop works on a copy so that removing from donors inside it is
                        // allowed. A donor matched twice is listed once, because the second match
                        // no longer finds it in donors.
                        foreach (donor don in donors.ToList())
                        {
                            if (don.donor_id == match.donor_id)
                            {
                                SelectedDonors.Add(don);
                                donors.Remove(don);
                            }
                        }
                    }

                    // Both lists are rebound on every call; SaveDonorButton_Click and
                    // DeleteDonorButton_Click call this again so moved donors change sides at
                    // once.
                    ProjectDonorListBox.DataSource = SelectedDonors;
                    ProjectDonorListBox.DataBind();

                    DonorListBox.DataSource = donors;
                    DonorListBox.DataBind();
                }

                catch (Exception ex)
                {
                    ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                }

            }
        }

        /// <summary>
        /// Adds a match row for each donor selected in the unmatched list. The item value is parsed
        /// as the donor id.
        /// </summary>
        protected void SaveDonorButton_Click(object sender, EventArgs e)
        {
            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

                foreach (ListItem li in DonorListBox.Items)
                {
                    if (li.Selected)
                    {
                        donor_report_match newMatch = new donor_report_match();
                        newMatch.ip_id = proj;
                        newMatch.report_period_id = rprt;
                        newMatch.year_id = yr;
                        newMatch.RFP_id = rfp;
                        newMatch.donor_id = int.Parse(li.Value.Trim());
                        db.donor_report_match.Add(newMatch);
                        // Each insert is saved on its own. If a later item fails, the earlier ones
                        // stay saved and the lists are not rebuilt, because the catch skips the
                        // refresh call.
                        db.SaveChanges();
                    }
                }
                populateListofDonors(proj, rprt, yr, rfp);
            }

            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Removes the match row for each donor selected in the matched list.
        /// </summary>
        protected void DeleteDonorButton_Click(object sender, EventArgs e)
        {
            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

                foreach (ListItem li in ProjectDonorListBox.Items)
                {
                    if (li.Selected)
                    {
                        var donorID = int.Parse(li.Value.Trim());
                        // Single requires exactly one match row for the donor and report key. None
                        // or more than one throws, which stops the loop and is reported in
                        // ErrorLabel after earlier removals have been saved.
                        var donorRemove = db.donor_report_match.Single(data => data.donor_id == donorID && data.ip_id == proj && data.report_period_id == rprt && data.year_id == yr && data.RFP_id == rfp);
                        db.donor_report_match.Remove(donorRemove);
                        db.SaveChanges();
                    }
                }
                populateListofDonors(proj, rprt, yr, rfp);
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Saves the trimmed project context text to the report.
        /// </summary>
        protected void CAButton_Click(object sender, EventArgs e)
        {

            using (Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities())
            {

                try
                {

                    var projContext = (from o in db.ip_report
                                       where o.ip_id == proj && o.year_id == yr && o.report_period_id == rprt && o.RFP_id == rfp
                                       select o.project_context).FirstOrDefault();

                    // If no report exists, SingleOrDefault gives null, the next line throws, and
                    // the catch reports it.
                    var ca = db.ip_report.SingleOrDefault(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id == rfp);
                    ca.project_context = CATextBox.Text.Trim();
                    db.SaveChanges();

                }

                catch (Exception ex)
                {
                    ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                }

            }
        }
        /// <summary>
        /// Saves the indirect beneficiary count.
        /// </summary>
        protected void IB_Btn_Click(object sender, EventArgs e)
        {
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

            try
            {
                var indirectBeneficiaries = (from o in db.ip_report
                                             where o.ip_id == proj && o.year_id == yr && o.report_period_id == rprt && o.RFP_id == rfp
                                             select o.beneficiaries).FirstOrDefault();

                var ip_report = db.ip_report.SingleOrDefault(ca => ca.ip_id == proj && ca.year_id == yr && ca.report_period_id == rprt && ca.RFP_id == rfp);
                // The text must parse as an int; empty or non-numeric input throws a
                // FormatException, which is shown in ErrorLabel.
                ip_report.beneficiaries = int.Parse(IndirectBeneficiariesTextBox.Text.Trim());
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Adds up male and female counts across the data rows and writes the sums into the footer
        /// labels when the footer row is bound.
        /// </summary>
        protected void BeneficiaryGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // A row in edit mode has the TextBox and a read-only row has the Label, so
                // whichever one exists supplies the count.
                Label male = (Label)e.Row.FindControl("MaleCount");
                TextBox maletxt = (TextBox)e.Row.FindControl("TextBox2");

                if (male == null)
                {
                    Malecount = int.Parse(maletxt.Text.Trim());
                }
                else if (maletxt == null)
                {
                    Malecount = int.Parse(male.Text.Trim());
                }
                // If both controls are found, neither branch runs, and the previous row's count is
                // added again.
                Maletotal = Maletotal + Malecount;

                Label Female = (Label)e.Row.FindControl("FemaleCount");
                TextBox femtxt = (TextBox)e.Row.FindControl("TextBox3");
                if (Female == null)
                {
                    FemaleCount = int.Parse(femtxt.Text.Trim());
                }
                else if (femtxt == null)
                {
                    FemaleCount = int.Parse(Female.Text.Trim());
                }
                Femaletotal = Femaletotal + FemaleCount;
            }

            if (e.Row.RowType == DataControlRowType.Footer)
            {
                //totals
                Label MaleTotalLabel = (Label)e.Row.FindControl("MaleTotal");
                MaleTotalLabel.Text = Maletotal.ToString();

                Label FemaleTotalLabel = (Label)e.Row.FindControl("FemaleTotal");
                FemaleTotalLabel.Text = Femaletotal.ToString();

                Label GrandTotalLabel = (Label)e.Row.FindControl("GrandTotal");
                // The grand total is male plus female. For rows 3/4 and 5/2, the footer shows 8, 6
                // and 14.
                GrandTotalLabel.Text = (Maletotal + Femaletotal).ToString();
            }
        }

        /// <summary>
        /// Saves the recommendations text; if the report row is missing, the user is sent to the
        /// saved projects page.
        /// </summary>
        protected void RecommendationsButton_Click(object sender, EventArgs e)
        {
            try
            {

                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
                var ip_report = db.ip_report.SingleOrDefault(pr => pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id == rfp);
                if (ip_report != null)
                {
                    ip_report.recommendations = RecommendationsTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    // Response.Redirect ends the request, so the catch below may also run for this
                    // redirect.
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }


        /// <summary>
        /// Same pattern as RecommendationsButton_Click, for the lessons learned text.
        /// </summary>
        protected void LessonButton_Click(object sender, EventArgs e)
        {

            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
                var ip_report = db.ip_report.SingleOrDefault(pr => pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id == rfp);
                if (ip_report != null)
                {
                    ip_report.lessons = LessonsTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Creates or updates the single success story for this report key from the five trimmed
        /// text boxes.
        /// </summary>
        protected void successStoryBtn_Click(object sender, EventArgs e)
        {

            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

                var successStory = (from data in db.success_story
                                    where data.ip_id == proj && data.report_period_id == rprt && data.year_id == yr && data.RFP_id == rfp
                                    select data).FirstOrDefault();


                if (successStory == null)
                {
                    success_story ss = new success_story();
                    ss.ip_id = proj;
                    ss.report_period_id = rprt;
                    ss.year_id = yr;
                    ss.RFP_id = rfp;
                    ss.title = TitleTxbx.Text.Trim();
                    ss.context = ContextTxbx.Text.Trim();
                    ss.problem = ProblemTxbx.Text.Trim();
                    ss.intervention = InterventionTxbx.Text.Trim();
                    ss.result = ResultsTxbx.Text.Trim();
                    db.success_story.Add(ss);
                    db.SaveChanges();
                }
                else if (successStory != null)
                {
                    // The story is fetched a second time with SingleOrDefault, which throws if
                    // more than one row has this key.
                    success_story ss = db.success_story.SingleOrDefault(data => data.ip_id == proj && data.report_period_id == rprt && data.year_id == yr && data.RFP_id == rfp);
                    ss.title = TitleTxbx.Text.Trim();
                    ss.context = ContextTxbx.Text.Trim();
                    ss.problem = ProblemTxbx.Text.Trim();
                    ss.intervention = InterventionTxbx.Text.Trim();
                    ss.result = ResultsTxbx.Text.Trim();
                    db.SaveChanges();


                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Inserts one upcoming activity for this report key.
        /// </summary>
        protected void UpcomingActivitiesBtn_Click(object sender, EventArgs e)
        {
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
            try
            {
                upcoming_activities ua = new upcoming_activities();
                ua.ip_id = proj;
                ua.report_period_id = rprt;
                ua.year_id = yr;
                ua.RFP_id = rfp;
                ua.venue = VenueTxBx.Text.Trim();
                ua.activity = ActivityTxBx.Text.Trim();
                // The date text is parsed with the server's current culture; text that does not
                // parse throws, and nothing is added.
                ua.date = DateTime.Parse(DateTxBx.Text.Trim());
                db.upcoming_activities.Add(ua);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
            //refresh 
            UpcomingActivitiesUpdatePanel.FindControl("UpcomingActivitiesGridView").DataBind();
        }

        /// <summary>
        /// Stores an uploaded JPEG under ip_photos and records it with its caption. Afterwards the
        /// photo grid and the upload limit are refreshed.
        /// </summary>
        protected void SavePhotoBtn_Click(object sender, EventArgs e)
        {
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
            // Each failed check shows a browser alert instead of an error label: no file, a wrong
            // content type, or a file that is too large.
            if (PhotoUpload.HasFile)
            {
                try
                {
                    //check if it is a jpeg
                    if (PhotoUpload.PostedFile.ContentType == "image/jpeg")
                    {
                        //check if less that 5mb
                        if (PhotoUpload.PostedFile.ContentLength < 5000000)
                        {
                            //change name to today
                            string filename = System.IO.Path.GetFileName(PhotoUpload.FileName);
                            // The user's file name is thrown away and replaced by day, hour,
                            // minute and second plus a 32-digit hex GUID, such as
                            // 14_9_5_30_<guid>. The GUID keeps names unique within the same
                            // second.
                            filename = DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + "_"+ DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + "_" + Guid.NewGuid().ToString("N");
                            //create path
                            string thePath = "~/RendaLix/ip_photos/";
                            //the upload is restricted to JPEG, so it is stored with a JPEG extension
                            string extension = ".jpg";
                            //save physically
                            PhotoUpload.SaveAs(Server.MapPath(Path.Combine(thePath, filename + extension)));
                            //save in database
                            ip_photo photos = new ip_photo();
                            // The database row is written only after the file has been saved; if
                            // SaveAs throws, no row is added.
                            photos.ip_id = proj;
                            photos.report_period_id = rprt;
                            photos.year_id = yr;
                            photos.RFP_id = rfp;
                            photos.caption = CaptionTxBx.Text.Trim();
                            // The stored name includes the extension, and
                            // PhotoGridView_RowDeleting joins it to the folder path to find the
                            // file.
                            photos.name = filename + extension;
                            db.ip_photo.Add(photos);
                            db.SaveChanges();


                        }
                        else
                        {
                            // The check is a strict less-than against 5,000,000 bytes, so a file
                            // of exactly that size is refused.
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Make sure that the Photograph is less than 5MB')", true);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Make sure that you are uploading a JPEG image only')", true);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Select a photograph to upload')", true);
            }

            //refresh photo grid
            PhotoGridView.DataBind();

            //count
            PhotoCount(proj, rprt, yr, rfp);

        }

        /// <summary>
        /// Same pattern as RecommendationsButton_Click, for the challenges text.
        /// </summary>
        protected void ChallengesButton_Click(object sender, EventArgs e)
        {
            try
            {

                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
                var ip_report = db.ip_report.SingleOrDefault(pr => pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id == rfp);
                if (ip_report != null)
                {
                    ip_report.challenges = ChallengesTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }


        /// <summary>
        /// Saves the gender mainstreaming text through the page-level context.
        /// </summary>
        protected void CrossCuttingBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var ip_report = db.ip_report.SingleOrDefault(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id == rfp);
                if (ip_report != null)
                {                    
                    ip_report.gender_mainstreaming = GenderMainstreamingTextBox.Text.Trim();
                }
                else if (ip_report == null)
                {
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
            finally
            {
                // SaveChanges sits in finally, so it runs after either branch and after a caught
                // error. An exception thrown here is not caught by this handler.
                db.SaveChanges();
            }
            

        }


        /// <summary>
        /// Colours column 3 of each output row by its status text: Completed is green, Ongoing
        /// yellow, and Delayed or N/A red. Any other text leaves the cell uncoloured.
        /// </summary>
        protected void OutputGridView_DataBound(object sender, EventArgs e)
        {
            for (var i = 0; i <= (OutputGridView.Rows.Count - 1); i++)
            {
                try
                {
                    Label l = (Label)OutputGridView.Rows[i].FindControl("StatusLabel");
                    if (l.Text == "Completed")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = System.Drawing.Color.Green;
                    }
                    else if (l.Text == "Ongoing")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = System.Drawing.Color.Yellow;
                    }
                    else if (l.Text == "Delayed" || l.Text == "N/A")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = System.Drawing.Color.Red;
                    }
                }
                catch (Exception)
                {

                    // The first row that throws, for example one without StatusLabel, stops
                    // colouring for all rows after it.
                    break;
                }



            }
        }

        /// <summary>
        /// Gives each indicator option a browser tooltip holding the indicator name whose
        /// output_indicator_id equals the item value. This runs one query per item.
        /// </summary>
        protected void OutputIndicatorList_DataBound(object sender, EventArgs e)
        {
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
            DropDownList ddl = sender as DropDownList;
            if (ddl != null)//make sure ddl is not null !
            {
                foreach (ListItem li in ddl.Items)
                {
                    var id = li.Value.Trim();
                    var indicatorName = db.indicators.Where(data => data.output_indicator_id == id).Select(data => data.name).FirstOrDefault();
                    li.Attributes["title"] = indicatorName;
                }

            }
        }

        /// <summary>
        /// Adds a browser confirm to every Delete button in a data row; cancelling returns before
        /// the postback script that follows runs.
        /// </summary>
        protected void OutputGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {


                foreach (TableCell cell in e.Row.Cells)
                {
                    foreach (Control ctrl in cell.Controls)
                    {
                        Button delButton = ctrl as Button;
                        if (delButton != null && delButton.CommandName == "Delete")
                            delButton.OnClientClick = "if (!confirm('Are you sure you want to delete this record?')) return;";
                    }
                }

            }
        }

        /// <summary>
        /// Stops an update when this report already has a result for the indicator chosen in
        /// DropDownList2, showing an alert instead.
        /// </summary>
        protected void OutputGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = OutputGridView.Rows[e.RowIndex];

            DropDownList ddl = (DropDownList)row.FindControl("DropDownList2");
            var result_id = ddl.SelectedValue;
            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
            try
            {
                // The selected value must parse as an int; a parse or query error is rethrown as a
                // plain Exception carrying only the message.
                int indicatorId = Int32.Parse(result_id.Trim());
                var OutputIndicatorResult = db.indicator_result.Where(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id == rfp && data.indicator_id == indicatorId).FirstOrDefault();
                if (OutputIndicatorResult != null)
                {
                    string script = "<script language='javascript' type='text/javascript'>alert('That output indicator has already been answered');</script>";
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alert", script, false);
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Sends the report back to the programme team: it sets the status fields, emails the users
        /// for the partner's region, clears the session key and redirects to the submitted reports
        /// list.
        /// </summary>
        protected void ReturnButton_Click(object sender, EventArgs e)
        {



            using (Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities())
            {
                try
                {

                    var ip_report = db.ip_report.SingleOrDefault(myPr => myPr.ip_id == proj && myPr.year_id == yr && myPr.report_period_id == rprt && myPr.RFP_id == rfp);
                    // The status change is saved before any email work, so a mail failure does not
                    // undo it.
                    ip_report.submitted = true;
                    ip_report.approved = false;
                    ip_report.report_status_id = 1;
                    db.SaveChanges();
                    try
                    {

                        MailMessage myEmail = new MailMessage();

                        //select email id of that programme officer in that region
                        //get the region
                        var approvers = (from data in db.users
                                         where data.active == true && data.send_email == true && data.region != null
                                         select new { region = data.region, email = data.email }).AsEnumerable().Select(x => new Tuple<string, string>(x.region, x.email)).ToList();

                        // Single requires exactly one partner with this id, and that partner must
                        // have a region.
                        var theRegionId = db.implementing_partner.Where(data => data.ip_id == proj).Select(data => data.region).Select(data => data.region_id).Single();

                        foreach (var item in approvers)
                        {
                            // The user's region field is a comma-separated list of region ids.
                            // Only the partner's id is trimmed, so "2,5" matches region 5 but " 5"
                            // with a space does not.
                            var regionIds = item.Item1.Split(',');
                            if (regionIds!=null)
                            {
                                foreach (var regionId in regionIds)
                                {
                                    if (regionId==theRegionId.ToString().Trim())
                                    {
                                        myEmail.To.Add(item.Item2.Trim());
                                    }
                                    
                                }
                            }

                        }

                        //send the email
                        myEmail.Subject = "Monitoring and Evaluation: Reporting System";
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Dear programme team,").AppendLine().AppendLine();

                        // The message names the partner, period and year, all trimmed, taken from
                        // the report's related rows.
                        sb.Append("Please note that the PMU has returned the ");
                        sb.Append(ip_report.implementing_partner.name.Trim() + " " + ip_report.report_period.period.Trim() + " " + ip_report.year.year1.ToString().Trim());
                        sb.Append(" quarterly report to you for updating.").AppendLine().AppendLine();
                        // Reviewer comments are included only when the comment box is not empty.
                        if (ProjectCommentTextBox.Text != string.Empty)
                        {
                            sb.Append("CO comments include: ");
                            sb.Append(ProjectCommentTextBox.Text).AppendLine().AppendLine();
                        }

                        sb.Append("You can access the system here: http://reporting.example/RendaLix/Programme/Submitted_Project_Reports.aspx ").AppendLine().AppendLine();
                        sb.Append("Thank you").AppendLine().AppendLine();
                        sb.Append("M&E team").AppendLine().AppendLine().AppendLine();
                        sb.Append("*This email is automatically generated - please do not reply").AppendLine();
                        myEmail.Body = sb.ToString();
                        // The parameterless SmtpClient takes its host and sender settings from the
                        // application configuration.
                        SmtpClient smtp = new SmtpClient();
                        // A send failure only writes "MSG NOT SENT" to ErrorLabel; the session is
                        // still cleared and the redirect still happens.
                        try { smtp.Send(myEmail); }
                        catch (Exception ex)
                        {
                            ErrorLabel.Text = "MSG NOT SENT " + ex.Message + " " + ex.StackTrace;
                        }

                        // Clearing the session key means a return to this page goes through
                        // Page_Init's redirect to the list page.
                        Session["App_Project"] = null;
                        Session["App_ReportPeriod"] = null;
                        Session["App_Year"] = null;
                        Session["App_Call"] = null;
                        Response.Redirect("~/RendaLix/Programme/Submitted_Project_Reports.aspx");
                    }
                    catch (Exception ex)
                    {
                        ErrorLabel.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                        ErrorLabel.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLabel.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }

            // Runs when the redirect did not happen, so the session key is cleared on the error
            // paths as well.
            Session["App_Project"] = null;
            Session["App_ReportPeriod"] = null;
            Session["App_Year"] = null;
            Session["App_Call"] = null;
        }

        protected void Return2ProjectButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Archives the report: it saves the author box, marks the report archived and not
        /// approved, stamps the server's local time, clears the session key and redirects to the
        /// archive list.
        /// </summary>
        protected void ArchiveButton_Click(object sender, EventArgs e)
        {
            using (Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities())
            {
                try
                {
                    // A missing report gives null here; the next line throws, and the catch shows
                    // the error without clearing the key inside the block.
                    var ip_report = db.ip_report.SingleOrDefault(mypr => mypr.ip_id == proj && mypr.year_id == yr && mypr.report_period_id == rprt && mypr.RFP_id == rfp);
                    ip_report.project_editor = AuthorTextBox.Text;
                    ip_report.archived = true;

                    ip_report.approved = false;

                    ip_report.archived_date = DateTime.Now;
                    db.SaveChanges();

                    AuthorTextBox.Text = AuthorTextBox.Text;

                    Session["App_Project"] = null;
                    Session["App_ReportPeriod"] = null;
                    Session["App_Year"] = null;
                    Session["App_Call"] = null;
                    Response.Redirect("~/RendaLix/Archived_Project_Reports.aspx");
                }
                catch (Exception ex)
                {
                    ErrorLabel.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                    ErrorLabel.Visible = true;
                    AuthorTextBox.Text = AuthorTextBox.Text;
                }
            }
            Session["App_Project"] = null;
            Session["App_ReportPeriod"] = null;
            Session["App_Year"] = null;
            Session["App_Call"] = null;
        }



        /// <summary>
        /// Deletes the photo's file from ip_photos using the id in the row's ID_Label. This handler
        /// does not remove the database row itself.
        /// </summary>
        protected void PhotoGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            GridViewRow grdrow = PhotoGridView.Rows[e.RowIndex];

            Label IDLabel = (Label)grdrow.FindControl("ID_Label");
            // The label text must parse as an int, or the handler throws before its try block.
            int photoId = int.Parse(IDLabel.Text.Trim());

            Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

            try
            {

                var photo = db.ip_photo.FirstOrDefault(data => data.photo_id == photoId);
                string SBaseDir = Server.MapPath("~/RendaLix/ip_photos/");
                // The file path is the mapped folder plus the stored name, which already ends in
                // ".jpg".
                string FilePath = SBaseDir + photo.name;

                try
                {

                    if (File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                    }
                }
                catch (Exception ex)
                {
                    // Any file-system error shows one alert and the handler carries on to rebind
                    // the grid.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Cannot Find The File to Delete')", true);
                }


                PhotoGridView.DataBind();
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }

        }

        //refresh
        protected void PhotoGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // Runs after the grid's delete finishes, so the count reflects the removed photo and
            // can turn the upload control back on.
            PhotoCount(proj, rprt, yr, rfp);
        }

        /// <summary>
        /// Saves the cumulative financial summary from the budget and total boxes, then refreshes
        /// the report fields and the pie chart.
        /// </summary>
        protected void CFSButton_Click(object sender, EventArgs e)
        {

            try
            {
                var ip_report = db.ip_report.SingleOrDefault(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id == rfp);
                if (ip_report != null)
                {                    
                    decimal approved = decimal.Parse(ApprovedBudgetTextBox.Text.Trim());
                    decimal total = decimal.Parse(TotalTextBox.Text.Trim());
                    // Balance is the budget minus the total spent.
                    decimal balance = approved - total;

                    // Delivery is the percentage spent, rounded to 2 places with halves rounded
                    // away from zero. A budget of 3 and a total of 1 gives 33.33; a budget of
                    // 150,000 and a total of 45,000 gives 30.00. A zero budget throws
                    // DivideByZeroException, which is caught below.
                    decimal delivery = Math.Round((total / approved) * 100, 2, MidpointRounding.AwayFromZero);

                    ip_report.approved_budget_cfs = approved;
                    ip_report.total_cfs = total;
                    ip_report.balance_cfs = balance;
                    ip_report.delivery_cfs = delivery;

                }
                else if (ip_report == null)
                {
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
            finally
            {
                // Saving and refreshing sit in finally, so they also run after a parse error. In
                // that case nothing was changed, and the controls are reloaded from the database.
                db.SaveChanges();
                populateReport(proj, rprt, yr, rfp);
                // The chart runs after populateReport, so its budget rule sets the final text of
                // ApprovedBudgetTextBox.
                generateCumulativeFinancialSummaryPieChart(proj, rprt, yr, rfp);
            }






        }

        /// <summary>
        /// Same pattern as RecommendationsButton_Click, for the trimmed partnerships text.
        /// </summary>
        protected void PartnershipsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
                var ip_report = db.ip_report.SingleOrDefault(pr => pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id == rfp);
                if (ip_report != null)
                {
                    ip_report.partnerships = PartnershipsTextBox.Text.Trim();
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect("~/RendaLix/Project/Saved_Projects/");
                }

            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }


        /// <summary>
        /// Adds a monitoring and evaluation entry for this report key through the page-level
        /// context and rebinds its grid. The grid is rebound only when the save succeeds.
        /// </summary>
        protected void M_and_EButton_Click(object sender, EventArgs e)
        {
            try
            {
                monitoring_and_evaluation mande = new monitoring_and_evaluation();
                mande.ip_id = proj;
                mande.report_period_id = rprt;
                mande.year_id = yr;
                mande.RFP_id = rfp;
                mande.activity = M_and_EActivityTextBox.Text.Trim();
                mande.observation = ObservationTextBox.Text.Trim();
                mande.recommendation = M_and_ERecommendationTextBox.Text.Trim();
                mande.action_taken = ActionTakenTextBox.Text.Trim();

                db.monitoring_and_evaluation.Add(mande);
                db.SaveChanges();
                MonitoringAndEvaluationGridView.DataBind();
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error on Monitoring and Evaluation : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Adds a risk and its mitigation for this report key through the page-level context. The
        /// grid is rebound only after a successful save.
        /// </summary>
        protected void RiskAndMitigationButton_Click(object sender, EventArgs e)
        {
            try
            {
                risk_and_mitigation rm = new risk_and_mitigation();
                rm.ip_id = proj;
                rm.report_period_id = rprt;
                rm.year_id = yr;
                rm.RFP_id = rfp;
                rm.risk = RiskTextBox.Text.Trim();
                rm.mitigation = MitigationTextBox.Text.Trim();

                db.risk_and_mitigation.Add(rm);
                db.SaveChanges();
                RiskAndMitigationGridView.DataBind();
            }
            catch (Exception ex)
            {
                ErrorLabel.Text = "Database error on Risk and Mitigation : " + ex.Message + " : " + ex.StackTrace;
                ErrorLabel.Visible = true;
            }
        }
    }
}
