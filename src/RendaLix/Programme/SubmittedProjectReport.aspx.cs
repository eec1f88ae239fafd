/*
 * Shows one submitted partner report to programme staff so they can edit its sections, then
 * approve it or return it; the report is picked by four integers in session state (project, report
 * period, year and call). Page_Init copies those keys into fields and fills the donor lists and
 * report text boxes, and Page_Load fills the header labels. On first load only, Page_Load also
 * sets the photo-upload limit and draws the expenditure pie chart. Each click handler finds rows
 * by the same four keys, saves one section and rebinds what it changed. Approve and return change
 * the status flags, send an email, clear the session keys and redirect to the list of submitted
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.IO;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Data.Entity.Core.Objects;
using System.Net.Mail;

namespace RendaLix.Programme
{
    public partial class SubmittedProjectReport : System.Web.UI.Page
    {
        /// <summary>
        /// A context that lives as long as this page instance, which is one request.
        /// generateCumulativeFinancialSummaryPieChart, populateReport, CrossCuttingBtn_Click,
        /// CFSButton_Click and the M&amp;E and risk handlers use it. Entities loaded through it
        /// stay tracked, so a later SaveChanges on it writes any change made to them. Most other
        /// methods create their own context instead.
        /// </summary>
        TormeVio.Data_Access.Dravalix_DatabaseEntities db =
            new TormeVio.Data_Access.Dravalix_DatabaseEntities();

        /// <summary>
        /// Running sums for BeneficiaryGridView_RowDataBound. Each data row adds to them and the
        /// footer row reads them. They start at zero on every request because the page object is
        /// new each time.
        /// </summary>
        int Maletotal = 0;
        int Femaletotal = 0;
        /// <summary>
        /// Holds the value of the row being bound. If neither branch in the row handler assigns it,
        /// it keeps the previous row's value.
        /// </summary>
        int Malecount = 0;
        int FemaleCount = 0;

        /// <summary>
        /// Report keys set in Page_Init before any event handler runs. Every query and insert in
        /// this class filters on or writes all four of them.
        /// </summary>
        protected int proj;
        protected int rprt;
        protected int yr;
        protected int rfp;

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every request, postbacks included, so the key fields are set before click
        /// handlers read them. The boxes are filled here, before posted form data is applied. On a
        /// postback the user's typed text and list selections therefore replace these database
        /// values, and the handlers read what was entered. Each (Int32) cast throws
        /// InvalidCastException if the session holds a value that is not a boxed int.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if ((Session["Sub_Project"] != null) && (Session["Sub_ReportPeriod"] != null)
                && (Session["Sub_Year"] != null) && (Session["Sub_Call"] != null))
            {
                proj = (Int32)Session["Sub_Project"];
                rprt = (Int32)Session["Sub_ReportPeriod"];
                yr = (Int32)Session["Sub_Year"];
                rfp = (Int32)Session["Sub_Call"];
                populateListofDonors(proj, rprt, yr, rfp);
                populateReport(proj, rprt, yr, rfp);
            }
            else
            {
                // All four keys are needed. If any one is missing, Response.Redirect(string) ends
                // the response, so Load and the event handlers do not run.
                Response.Redirect(@"~/RendaLix/Programme/Submitted_Project_Reports/");
            }
        }

        /// <summary>
        /// The local db shadows the page field, so only the label lookups here use this context.
        /// FirstOrDefault gives null when no row matches. A null year becomes an empty string
        /// through ToString.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                try
                {
                    String project_name = (from p in db.implementing_partner where p.ip_id == proj select p.name).FirstOrDefault();
                    String period = (from r in db.report_period where r.report_period_id == rprt select r.period).FirstOrDefault();
                    int? year = (from y in db.years where y.year_id == yr select y.year1).FirstOrDefault();
                    String call = (from r in db.RFPs where r.RFP_id == rfp select r.RFP_name).FirstOrDefault();

                    CallLabel.Text = call;
                    ProjectLabel.Text = project_name;
                    YearLabel.Text = year.ToString();
                    ReportPeriodLabel.Text = period;

                    // The script is added on every request, postbacks included.
                    ToolkitScriptManager1.CompositeScript.Scripts.Add(new ScriptReference("~/RendaLix/Scripts/CounterScript.js"));

                    // PhotoCount and the chart run only on first load. On postbacks the photo
                    // handlers call PhotoCount again, and CFSButton_Click redraws the chart.
                    if (!Page.IsPostBack)
                    {
                        PhotoCount(proj, rprt, yr, rfp);
                        
                        generateCumulativeFinancialSummaryPieChart(proj, rprt, yr, rfp);
                    }
                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Approved budget is the sum of monitoring_plan.resource_required for the project and
        /// call, and a null resource counts as zero. Example: 1000, null and 500 give 1500.00.
        /// Expenditure is the report's total_cfs. If no ip_report row matches, reading
        /// ip_report.RFP throws NullReferenceException, which the caller's catch shows in
        /// ErrorLabel.
        /// </summary>
        protected void generateCumulativeFinancialSummaryPieChart(int aproj, int arprt, int ayr, int acall)
        {
            var ip_report = (from data in db.ip_report where data.ip_id == aproj && data.year_id == ayr && data.report_period_id == arprt && data.RFP_id==acall select data).FirstOrDefault();

            IQueryable<decimal?> total = null;

            // When the report's call name or the partner's abbreviation equals this fixed name,
            // the sum also filters on year. Otherwise every year of the plan for that project and
            // call is added together.
            if (ip_report.RFP.RFP_name == "Dravalix Wakenya" || ip_report.implementing_partner.abbreviation == "Dravalix Wakenya")
            {
                total = (from data in db.monitoring_plan where data.ip_id == aproj && data.year_id==ayr && data.RFP_id==acall select data.resource_required);
            }
            else
            {
                total = (from data in db.monitoring_plan where data.ip_id == aproj && data.RFP_id==acall select data.resource_required);
            }

            var approvedBudget = 0.00M;

            // The query runs when the loop enumerates it, against the page-field context.
            foreach (var num in total)
            {
                approvedBudget += num.GetValueOrDefault();
            }

            // "N2" writes group separators, for example 1,500.00. CFSButton_Click later reads this
            // text back with decimal.Parse, which accepts those separators.
            ApprovedBudgetTextBox.Text = approvedBudget.ToString("N2");
            ApprovedBudgetTextBox.ReadOnly = true;
            var expenditure = 0.00M;
            expenditure = ip_report.total_cfs.HasValue ? ip_report.total_cfs.Value : 0.00M;

            // The chart gets slices only when expenditure has been recorded. Example: budget 1500
            // and total_cfs 600 give slices of 600 and 900. A missing total_cfs leaves the chart
            // empty rather than showing zero.
            if (ip_report.total_cfs.HasValue)
            {
                FinancialSummaryPieChart.PieChartValues.Add(
                     new AjaxControlToolkit.PieChartValue
                     {
                         Category = "Total Expenditure",
                         Data = expenditure,
                         PieChartValueColor = "#6C1E83",
                         PieChartValueStrokeColor = "black",
                     });
                FinancialSummaryPieChart.PieChartValues.Add(
                    new AjaxControlToolkit.PieChartValue
                    {
                        Category = "Balance of Funds",
                        Data = approvedBudget - expenditure,
                        PieChartValueColor = "#D08AD9",
                        PieChartValueStrokeColor = "black",
                    });
            }
        }

        /// <summary>
        /// Called from Page_Init on every request and again after a financial save. It copies
        /// report and success-story columns into the text boxes. Any exception, including one from
        /// the null cases below, is shown in ErrorLabel, and the boxes filled so far keep their
        /// values.
        /// </summary>
        protected void populateReport(int aproj, int arprt, int ayr, int arfp)
        {
            try
            {
                ReportsAccordion.FindControl("nothing");

                var ip_report = (from data in db.ip_report where data.ip_id == aproj && data.year_id==ayr && data.report_period_id==arprt && data.RFP_id ==arfp select data).FirstOrDefault();

                // If the report row is missing, the report fields stay blank but the success story
                // is still loaded.
                if (ip_report != null)
                {
                    AuthorTextBox.Text = ip_report.project_editor;
                    CATextBox.Text = ip_report.project_context;
                    // beneficiaries is read as a nullable value, and ToString on a null one gives
                    // an empty box.
                    IndirectBeneficiariesTextBox.Text = ip_report.beneficiaries.ToString();
                    RecommendationsTextBox.Text = ip_report.recommendations;
                    LessonsTextBox.Text = ip_report.lessons;
                    ChallengesTextBox.Text = ip_report.challenges;
                    GenderMainstreamingTextBox.Text = ip_report.gender_mainstreaming;
                    PartnershipsTextBox.Text = ip_report.partnerships;

                    // Unlike the chart, this sum always filters on year. num.Value throws
                    // InvalidOperationException if any resource_required is null, which sends
                    // control to the catch below.
                    var total = (from data in db.monitoring_plan where data.ip_id == aproj && data.year_id == ayr && data.RFP_id == arfp select data.resource_required);

                    var approvedBudget = 0.00M;

                    foreach (var num in total)
                    {
                        approvedBudget += num.Value;
                    }

                    ApprovedBudgetTextBox.Text = approvedBudget.ToString("N2");
                    ApprovedBudgetTextBox.ReadOnly = true;
                    // Each financial box is empty when its column is null. Delivery is shown as a
                    // percentage, for example 40.00%.
                    TotalTextBox.Text = ip_report.total_cfs.HasValue ? ip_report.total_cfs.Value.ToString() : string.Empty;
                    BalanceLabel.Text = ip_report.balance_cfs.HasValue ? ip_report.balance_cfs.Value.ToString() : string.Empty;
                    DeliveryLabel.Text = ip_report.delivery_cfs.HasValue ? ip_report.delivery_cfs.Value.ToString() + "%" : string.Empty;
                }

                // The success story is looked up by the same four keys, independently of the
                // report row.
                var success_story = (from data in db.success_story where data.ip_id == aproj && data.report_period_id == arprt && data.year_id == ayr && data.RFP_id == arfp select data).FirstOrDefault();

                if (success_story != null)
                {
                    // Trim throws on a null column, so a story with any null text field goes to
                    // the catch.
                    TitleTxbx.Text = success_story.title.Trim();
                    ContextTxbx.Text = success_story.context.Trim();
                    ProblemTxbx.Text = success_story.problem.Trim();
                    InterventionTxbx.Text = success_story.intervention.Trim();
                    ResultsTxbx.Text = success_story.result.Trim();
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Allows at most three photos per report. Example: 3 stored photos disable the upload
        /// control, and 2 leave it enabled. Called on first load and again after every photo upload
        /// or delete.
        /// </summary>
        protected void PhotoCount(int ip, int rp, int yr, int call)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                var count = (from data in db.ip_photo where data.ip_id == ip && data.report_period_id == rp
                             && data.year_id == yr && data.RFP_id == call select data).Count();

                if (count >= 3)
                {
                    PhotoUpload.Enabled = false;
                }
                else
                {
                    PhotoUpload.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Saves the author names. The empty-text warning does not stop the save, so an empty
        /// string is still written when the row exists. SingleOrDefault throws if more than one
        /// report matches the keys.
        /// </summary>
        protected void EditorButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
                var ip_report = (from pr in db.ip_report where pr.ip_id == proj && pr.year_id==yr && pr.report_period_id==rprt && pr.RFP_id==rfp select pr).SingleOrDefault();

                if (AuthorTextBox.Text == string.Empty)
                {
                    Label40.Text = "*Please enter all contributers";
                    Label40.ForeColor = Color.Red;
                }

                if (ip_report != null)
                {
                    ip_report.project_editor = AuthorTextBox.Text;
                    db.SaveChanges();
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Splits every donor into two lists: donors already matched to this report go to
        /// ProjectDonorListBox, and the rest go to DonorListBox. Example: donors 1, 2 and 3 with a
        /// match for 2 give [2] and [1, 3]. Called from Page_Init and after each add or remove, so
        /// both lists reflect the database.
        /// </summary>
        protected void populateListofDonors(int aproj, int arprt, int ayr, int acall)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                try
                {
                    ReportsAccordion.FindControl("nothing");
                    var existDonors = from d in db.donor_report_match where d.ip_id == aproj
                                      && d.report_period_id == arprt && d.year_id == ayr && d.RFP_id==acall select d;

                    List<TormeVio.Data_Access.donor> list = db.donors.Select(d => d).ToList();
                    List<TormeVio.Data_Access.donor> delList = new List<TormeVio.Data_Access.donor>();

                    foreach (var existDonor in existDonors)
                    {
                        // Loops over a copy so that Remove on list does not break the enumeration.
                        // A duplicate match row finds its donor already removed, so each donor
                        // appears only once.
                        foreach (var item in list.ToList())
                        {
                            if (item.donor_id == existDonor.donor_id)
                            {
                                delList.Add(item);
                                list.Remove(item);
                            }
                        }
                    }

                    ProjectDonorListBox.DataSource = delList;
                    ProjectDonorListBox.DataBind();

                    DonorListBox.DataSource = list;
                    DonorListBox.DataBind();
                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Adds one donor_report_match row for each donor selected in DonorListBox. Each row is
        /// saved on its own, so if a later parse or save fails, the earlier rows stay saved. The
        /// selection comes from posted data, which is applied after Page_Init rebinds the list.
        /// </summary>
        protected void SaveDonorButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

                foreach (ListItem item in DonorListBox.Items)
                {
                    if (item.Selected)
                    {
                        var matchInsert = new TormeVio.Data_Access.donor_report_match()
                        {
                            ip_id = proj,
                            report_period_id = rprt,
                            year_id = yr,
                            donor_id = int.Parse(item.Value.Trim()),
                            RFP_id = rfp
                        };

                        db.donor_report_match.Add(matchInsert);
                        db.SaveChanges();
                    }
                }

                populateListofDonors(proj, rprt, yr, rfp);
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Removes the match row for each donor selected in ProjectDonorListBox. Single throws if
        /// there are zero or several matching rows, which stops the loop. Rows already removed by
        /// then stay removed.
        /// </summary>
        protected void DeleteDonorButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

                foreach (ListItem item in ProjectDonorListBox.Items)
                {
                    if (item.Selected)
                    {
                        var donorID = int.Parse(item.Value.Trim());

                        var match = (from data in db.donor_report_match where data.donor_id == donorID
                                     && data.ip_id == proj && data.report_period_id == rprt
                                     && data.year_id == yr && data.RFP_id==rfp select data).Single();

                        db.donor_report_match.Remove(match);
                        db.SaveChanges();
                    }
                }

                populateListofDonors(proj, rprt, yr, rfp);
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Saves the context analysis text, trimmed. If no report row exists, contextAnalysis is
        /// null and the assignment throws NullReferenceException, which is shown in ErrorLabel.
        /// </summary>
        protected void CAButton_Click(object sender, EventArgs e)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                try
                {
                    string oldContext = (from ca in db.ip_report where ca.ip_id == proj && ca.year_id==yr
                                         && ca.report_period_id==rprt && ca.RFP_id==rfp select ca.project_context).FirstOrDefault();

                    var contextAnalysis = (from ca in db.ip_report where ca.ip_id == proj && ca.year_id == yr && ca.report_period_id == rprt
                                           && ca.RFP_id==rfp select ca).SingleOrDefault();

                    contextAnalysis.project_context = CATextBox.Text.Trim();
                    db.SaveChanges();
                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Saves the indirect beneficiary count. int.Parse throws FormatException on empty or
        /// non-numeric text, so nothing is saved and the error is shown.
        /// </summary>
        protected void IB_Btn_Click(object sender, EventArgs e)
        {
            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
            try
            {
                int? indirectBeneficiaries = (from ca in db.ip_report where ca.ip_id == proj && ca.year_id==yr
                                     && ca.report_period_id==rprt && ca.RFP_id==rfp select ca.beneficiaries).FirstOrDefault();

                var ip_report = (from ca in db.ip_report where ca.ip_id == proj && ca.year_id==yr
                                             && ca.report_period_id==rprt && ca.RFP_id==rfp select ca).SingleOrDefault();

                ip_report.beneficiaries = int.Parse(IndirectBeneficiariesTextBox.Text.Trim());
                db.SaveChanges();
            }

            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// The grid shows a Label in read mode and a TextBox in edit mode. Whichever control is
        /// missing, the value is read from the other one. In the footer the sums appear, for
        /// example rows (3,4) and (5,1) give male 8, female 5 and grand total 13.
        /// </summary>
        protected void BeneficiaryGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label MaleCount = (Label)e.Row.FindControl("MaleCount");
                TextBox MaleText = (TextBox)e.Row.FindControl("TextBox2");

                // If both controls exist, neither branch runs and the previous row's count is
                // added again. If the text is not an integer, int.Parse throws and nothing here
                // catches it.
                if (MaleCount == null)
                {
                    Malecount = int.Parse(MaleText.Text.Trim());
                }
                else if (MaleText == null)
                {
                    Malecount = int.Parse(MaleCount.Text.Trim());
                }

                Maletotal = Maletotal + Malecount;
                
                Label FemaleLabel = (Label)e.Row.FindControl("FemaleCount");
                TextBox FemaleText = (TextBox)e.Row.FindControl("TextBox3");

                if (FemaleLabel == null)
                {
                    FemaleCount = int.Parse(FemaleText.Text.Trim());
                }
                else if (FemaleText == null)
                {
                    FemaleCount = int.Parse(FemaleLabel.Text.Trim());
                }

                Femaletotal = Femaletotal + FemaleCount;
            }

            // Reached after all data rows are bound, so the fields hold the full sums.
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                Label total1 = (Label)e.Row.FindControl("MaleTotal");
                total1.Text = Maletotal.ToString();

                Label total2 = (Label)e.Row.FindControl("FemaleTotal");
                total2.Text = Femaletotal.ToString();

                Label total3 = (Label)e.Row.FindControl("GrandTotal");
                total3.Text = (Maletotal + Femaletotal).ToString();
            }
        }

        /// <summary>
        /// Saves recommendations as typed, without trimming. If no report row exists, the user is
        /// sent to the saved-projects page instead.
        /// </summary>
        protected void RecommendationsButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
                var ip_report = (from pr in db.ip_report where pr.ip_id == proj && pr.year_id == yr
                          && pr.report_period_id == rprt && pr.RFP_id==rfp select pr).SingleOrDefault();

                if (ip_report != null)
                {
                    ip_report.recommendations = RecommendationsTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }  
        }

        /// <summary>
        /// Saves lessons learned. It uses the same lookup, save and redirect pattern as
        /// RecommendationsButton_Click.
        /// </summary>
        protected void LessonButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
                var ip_report = (from pr in db.ip_report where pr.ip_id == proj && pr.year_id == yr 
                          && pr.report_period_id == rprt && pr.RFP_id==rfp select pr).SingleOrDefault();

                if (ip_report != null)
                {
                    ip_report.lessons = LessonsTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Inserts a success story when none exists for the four keys, and otherwise updates the
        /// existing one. All five text fields are trimmed before they are stored.
        /// </summary>
        protected void successStoryBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

                var successStory = (from data in db.success_story where data.ip_id == proj && data.report_period_id == rprt
                          && data.year_id==yr && data.RFP_id==rfp select data).FirstOrDefault() ;

                if (successStory == null)
                {
                    var newStory = new TormeVio.Data_Access.success_story()
                    {
                        ip_id = proj,
                        report_period_id = rprt,
                        year_id = yr,
                        RFP_id = rfp,
                        title  = TitleTxbx.Text.Trim(),
                        context = ContextTxbx.Text.Trim(),
                        problem = ProblemTxbx.Text.Trim(),
                        intervention = InterventionTxbx.Text.Trim(),
                        result = ResultsTxbx.Text.Trim()
                    };

                    db.success_story.Add(newStory);
                    db.SaveChanges();
                }
                else if (successStory != null)
                {
                    // Fetches the same row again with SingleOrDefault, which throws if more than
                    // one story matches the keys.
                    var oldSuccessStory = (from data in db.success_story where data.ip_id == proj && data.report_period_id == rprt
                                           && data.year_id==yr && data.RFP_id==rfp select data).SingleOrDefault();
                    oldSuccessStory.title = TitleTxbx.Text.Trim();
                    oldSuccessStory.context = ContextTxbx.Text.Trim();
                    oldSuccessStory.problem = ProblemTxbx.Text.Trim();
                    oldSuccessStory.intervention = InterventionTxbx.Text.Trim();
                    oldSuccessStory.result = ResultsTxbx.Text.Trim();
                    db.SaveChanges();
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }
       
        /// <summary>
        /// Adds one upcoming activity per click. DateTime.Parse uses the server's current culture
        /// and throws FormatException on an unreadable date, and then no row is added.
        /// </summary>
        protected void UpcomingActivitiesBtn_Click(object sender, EventArgs e)
        {
            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

            try
            {
                var newActivity = new TormeVio.Data_Access.upcoming_activities()
                {
                    ip_id = proj,
                    report_period_id = rprt,
                    year_id = yr,
                    RFP_id = rfp,
                    venue = VenueTxBx.Text.Trim(),
                    activity = ActivityTxBx.Text.Trim(),
                    date = DateTime.Parse(DateTxBx.Text.Trim())
                };

                db.upcoming_activities.Add(newActivity);
                db.SaveChanges();
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
            // Runs after both success and failure, so the grid always shows the current rows.
            UpcomingActivitiesUpdatePanel.FindControl("UpcomingActivitiesGridView").DataBind();
        }

        /// <summary>
        /// Checks in order that a file was posted, that the browser reported its type as exactly
        /// image/jpeg, and that it is under 5,000,000 bytes. Each failed check shows an alert.
        /// After any outcome the photo grid is rebound and PhotoCount resets the three-photo limit.
        /// </summary>
        protected void SavePhotoBtn_Click(object sender, EventArgs e)
        {
            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
           
            if (PhotoUpload.HasFile)
            {
                try
                {
                    if (PhotoUpload.PostedFile.ContentType == "image/jpeg")
                    {
                        if (PhotoUpload.PostedFile.ContentLength < 5000000)
                        {
                            string filename = Path.GetFileName(PhotoUpload.FileName);
                            // The stored name ignores the uploaded name. It is built from day,
                            // hour, minute and second plus a 32-character GUID, for example
                            // 7_14_5_9_ followed by the GUID and then .jpg. The GUID keeps two
                            // uploads in the same second from colliding.
                            filename = (DateTime.Now.Day).ToString() + "_" + (DateTime.Now.Hour).ToString() + "_" + (DateTime.Now.Minute).ToString()
                                + "_" + (DateTime.Now.Second).ToString() + "_" + Guid.NewGuid().ToString("N");

                            string SaveLocation = @"~/RendaLix/ip_photos/";
                            // The file is written to disk before the row is saved. If SaveChanges
                            // fails, the file stays on disk with no ip_photo row pointing to it.
                            PhotoUpload.SaveAs(Server.MapPath(Path.Combine(SaveLocation, filename + ".jpg")));

                            var reportPhoto = new TormeVio.Data_Access.ip_photo()
                            {
                                ip_id = proj,
                                report_period_id = rprt,
                                year_id = yr,
                                RFP_id = rfp,
                                caption = CaptionTxBx.Text.Trim(),
                                name = filename + ".jpg"
                            };

                            db.ip_photo.Add(reportPhoto);
                            db.SaveChanges();
                        }
                        else
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Make sure that the Photograph is less than 5MB')", true);
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Make sure that you are uploading a JPEG image only')", true);
                    }

                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Select a photograph to upload')", true);
            }

            PhotoGridView.DataBind();
            PhotoCount(proj, rprt, yr, rfp);
        }

        /// <summary>
        /// Saves challenges as typed. It uses the same lookup, save and redirect pattern as
        /// RecommendationsButton_Click.
        /// </summary>
        protected void ChallengesButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
                var ip_report = (from pr in db.ip_report where pr.ip_id == proj && pr.year_id == yr
                          && pr.report_period_id == rprt && pr.RFP_id==rfp select pr).SingleOrDefault();

                if (ip_report != null)
                {
                    ip_report.challenges = ChallengesTextBox.Text;
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Sets gender mainstreaming on the tracked report through the page-field context. The save
        /// happens in finally, so it runs whether the lookup succeeded, failed or redirected. An
        /// exception from SaveChanges there is not caught by this method.
        /// </summary>
        protected void CrossCuttingBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var ip_report = db.ip_report.SingleOrDefault(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id==rfp);

                if (ip_report != null)
                {
                    ip_report.gender_mainstreaming = GenderMainstreamingTextBox.Text.Trim();
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
            finally
            {
                db.SaveChanges();
            }

        }

        /// <summary>
        /// Colours the fourth cell of each row by the status label: Completed is green, Ongoing is
        /// yellow, and Delayed or N/A is red. Any other text leaves the cell unchanged. If any row
        /// throws, for example because it has no StatusLabel, the method returns and later rows
        /// stay uncoloured.
        /// </summary>
        protected void OutputGridView_DataBound(object sender, EventArgs e)
        {
            for (int i = 0; i <= OutputGridView.Rows.Count - 1; i++)
            {
                try
                {
                    Label status = (Label)OutputGridView.Rows[i].FindControl("StatusLabel");
                    if (status.Text == "Completed")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = Color.Green;
                    }
                    else if (status.Text == "Ongoing")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = Color.Yellow;
                    }
                    else if (status.Text == "Delayed" || status.Text == "N/A")
                    {
                        OutputGridView.Rows[i].Cells[3].BackColor = Color.Red;
                    }
                }
                catch (Exception) { return; }
            }
        }

        /// <summary>
        /// Gives each dropdown option a title attribute holding the indicator's name, which
        /// browsers show as a tooltip. It runs one query per option and compares
        /// output_indicator_id with the trimmed option value. A missing indicator gives a null
        /// name.
        /// </summary>
        protected void OutputIndicatorList_DataBound(object sender, EventArgs e)
        {
            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
            var ddl = sender as DropDownList;
            if (ddl != null)
            {
                foreach (ListItem li in ddl.Items)
                {
                    string id = li.Value.Trim();
                    var indicatorName = (from data in db.indicators where data.output_indicator_id == id select data.name).FirstOrDefault();
                    li.Attributes["title"] = indicatorName;
                }
            }
        }
        /// <summary>
        /// Puts a browser confirm before every Delete button in data rows. Returning early from the
        /// click script skips the postback when the user cancels.
        /// </summary>
        protected void OutputGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                foreach (DataControlFieldCell cell in e.Row.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        Button button = control as Button;
                        if (button != null && button.CommandName == "Delete")
                            button.OnClientClick =
                                "if (!confirm('Are you sure you want to delete this record?')) return;";
                    }
                }
            }
        }

        /// <summary>
        /// Stops an edit that would point the row at an indicator that already has an
        /// indicator_result for this report. It shows an alert and sets e.Cancel. A non-numeric
        /// selection makes int.Parse throw. The catch rethrows it as a plain Exception carrying
        /// only the message.
        /// </summary>
        protected void OutputGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = OutputGridView.Rows[e.RowIndex];
            var list = (DropDownList)row.FindControl("DropDownList2");
            string result_id = list.SelectedValue;
            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

            try
            {
                int indicatorId = int.Parse(result_id.Trim());

                var result = db.indicator_result.Where
                    (data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id==rfp
                        && data.indicator_id == indicatorId).FirstOrDefault();

                if (result != null)
                {
                    String script = "<script language='javascript' type='text/javascript'>alert('That output indicator has already been answered');</script>";
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alert", script, false);
                    e.Cancel = true;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        /// Sends the report back to the project by setting saved to true and submitted to false. It
        /// emails every active, opted-in user attached to this project, clears the session keys and
        /// redirects to the list. A missing report row throws at the first assignment, and the
        /// outer catch shows it.
        /// </summary>
        protected void ReturnButton_Click(object sender, EventArgs e)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                try
                {
                    var ip_report = (from myPr in db.ip_report where myPr.ip_id == proj && myPr.year_id == yr && myPr.report_period_id == rprt && myPr.RFP_id==rfp select myPr).SingleOrDefault();

                    ip_report.saved = true;
                    ip_report.submitted = false;
                    db.SaveChanges();

                    var message = new MailMessage();
                    // Users with an ip_id are loaded first and then filtered to this project in
                    // memory. If none match, the message has no recipients and Send throws, which
                    // the inner catch reports.
                    var recipients = (from p in db.users where p.active == true && p.send_email == true && p.ip_id!= null select new { p.ip_id, p.email }).ToList();

                    foreach (var person in recipients)
                    {
                        if (person.ip_id == proj)
                        {
                            message.To.Add(person.email.Trim());
                        }
                    }

                    message.Subject = "Monitoring and Evaluation: Reporting System";

                    var sb = new StringBuilder();

                    sb.Append("Dear project team,").AppendLine().AppendLine();
                    sb.Append("Please note that ");
                    // The text comes from the report's partner through programme_outcome to
                    // thematic_area. A null anywhere on that path throws, and the outer catch
                    // handles it.
                    sb.Append(ip_report.implementing_partner.programme_outcome.thematic_area.Trim());
                    sb.Append(" has returned your quarterly report to you for updating.").AppendLine().AppendLine();

                    if (ProjectCommentTextBox.Text != string.Empty)
                    {
                        sb.Append("Programme comments include: ");
                        sb.Append(ProjectCommentTextBox.Text).AppendLine().AppendLine();
                    }

                    sb.Append("You can access the system here: http://reporting-portal.example/RendaLix/Project/Saved_Projects.aspx ").AppendLine().AppendLine();
                    sb.Append("Thank you").AppendLine().AppendLine();
                    sb.Append("M&E team").AppendLine().AppendLine().AppendLine();
                    sb.Append("*This email is automatically generated - please do not reply").AppendLine();

                    message.Body = sb.ToString();

                    // The parameterless SmtpClient takes its host and sender from the
                    // application's mail settings. A failed send is caught separately, so the
                    // session is still cleared and the redirect still happens.
                    var emailClient = new SmtpClient();

                    try
                    {
                        emailClient.Send(message);
                    }
                    catch (Exception exp)
                    {
                        ErrorLabel.Text = "MSG NOT SENT " + exp.Message + " " + exp.StackTrace;
                    }

                    Session["Sub_Project"] = null;
                    Session["Sub_ReportPeriod"] = null;
                    Session["Sub_Year"] = null;
                    Session["Sub_Call"] = null;

                    Response.Redirect(@"~/RendaLix/Programme/Submitted_Project_Reports/");
                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                }
            }
            // Reached when the try block failed before the redirect. Clearing the keys here means
            // the next request to this page is sent back to the list by Page_Init.
            Session["Sub_Project"] = null;
            Session["Sub_ReportPeriod"] = null;
            Session["Sub_Year"] = null;
            Session["Sub_Call"] = null;
        }

        /// <summary>
        /// Approves the report: it sets report_status_id to 2, records the author text and approval
        /// time, and sets approved to true and submitted to false. It then emails the
        /// administrators, clears the session keys and redirects. A missing report row throws
        /// before anything is saved.
        /// </summary>
        protected void ApproveButton_Click(object sender, EventArgs e)
        {
            using (var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities())
            {
                try
                {
                    string admin = "Administrator,";

                    var ip_report = (from mypr in db.ip_report where mypr.ip_id == proj && mypr.year_id == yr && mypr.report_period_id == rprt && mypr.RFP_id==rfp select mypr).SingleOrDefault();

                    ip_report.report_status_id = 2;
                    ip_report.project_editor = AuthorTextBox.Text;
                    ip_report.approved = true;
                    ip_report.submitted = false;
                    ip_report.approved_date = DateTime.Now; ;
                    db.SaveChanges();

                    AuthorTextBox.Text = AuthorTextBox.Text;

                    var message = new MailMessage();
                    // Only users whose roles column equals exactly this string match, and they
                    // must also be active and opted in to email. The query runs when the loop
                    // enumerates it.
                    var users = (from p in db.users where p.roles == admin && p.active == true && p.send_email == true select p.email);

                    foreach (var email in users)
                    {
                        message.To.Add(email.ToString());
                    }

                    message.Subject = "Monitoring and Evaluation: Reporting System";

                    var sb = new StringBuilder();

                    sb.Append("Dear PMU team,").AppendLine().AppendLine();
                    sb.Append("Please note that ");
                    // Builds the message from the partner name, the period and the year through
                    // navigation properties. A null on any of them throws into the outer catch
                    // after the approval has already been saved.
                    sb.Append(ip_report.implementing_partner.name.Trim() + ", for the quarter " + ip_report.report_period.period.Trim() + " " + ip_report.year.year1.ToString().Trim());
                    sb.Append(" has submitted their quarterly report to you for approval.").AppendLine().AppendLine();

                    if (ProjectCommentTextBox.Text != string.Empty)
                    {
                        sb.Append("Programme comments include: ");
                        sb.Append(ProjectCommentTextBox.Text).AppendLine().AppendLine();
                    }

                    sb.Append("You can access the system here: http://reporting-portal.example/RendaLix/CO/Approved_Project_Reports.aspx ").AppendLine().AppendLine();
                    sb.Append("Thank you").AppendLine();
                    sb.Append("M&E team").AppendLine().AppendLine().AppendLine();
                    sb.Append("*This email is automatically generated - please do not reply").AppendLine();

                    message.Body = sb.ToString();

                    var emailClient = new SmtpClient();

                    try
                    {
                        emailClient.Send(message);
                    }
                    catch (Exception exp)
                    {
                        ErrorLabel.Text = "MSG NOT SENT " + exp.Message + " " + exp.StackTrace;
                    }

                    Session["Sub_Project"] = null;
                    Session["Sub_ReportPeriod"] = null;
                    Session["Sub_Year"] = null;
                    Session["Sub_Call"] = null;

                    Response.Redirect(@"~/RendaLix/Programme/Submitted_Project_Reports/");
                }
                catch (Exception exp)
                {
                    ErrorLabel.Text = "Error : " + exp.Message + " : " + exp.StackTrace;
                    ErrorLabel.Visible = true;
                    AuthorTextBox.Text = AuthorTextBox.Text;
                }
            }
            // As in ReturnButton_Click, this is reached only after a failure, and it sends the
            // next request back to the list.
            Session["Sub_Project"] = null;
            Session["Sub_ReportPeriod"] = null;
            Session["Sub_Year"] = null;
            Session["Sub_Call"] = null;
        }

        /// <summary>
        /// Deletes only the photo's file from disk. It does not touch the ip_photo row. The id
        /// comes from the row's ID_Label, and int.Parse runs outside the try, so a bad id is not
        /// caught here. A missing photo row gives a NullReferenceException, which the outer catch
        /// shows.
        /// </summary>
        protected void PhotoGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            int photoId;
            GridViewRow row = PhotoGridView.Rows[e.RowIndex];
            Label id = (Label)row.FindControl("ID_Label");
            photoId = int.Parse(id.Text.Trim());

            var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();

            try
            {
                var photo = (from d in db.ip_photo where d.photo_id == photoId select d).FirstOrDefault();
                string root = Server.MapPath(@"~/RendaLix/ip_photos/");
                // The stored name is joined directly onto the mapped folder path, and MapPath of a
                // folder path ends with a separator.
                string physicalpath = root + photo.name;

                try
                {
                    if (File.Exists(physicalpath))
                    {
                        File.Delete(physicalpath);
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Cannot Find The File to Delete')", true);
                    }
                }
                catch (Exception exp)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Error", "alert('Cannot Find The File to Delete')", true);
                }

                PhotoGridView.DataBind();
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Runs after the grid finishes its delete, so the count drops and the upload control is
        /// enabled again when fewer than three photos remain.
        /// </summary>
        protected void PhotoGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            PhotoCount(proj, rprt, yr, rfp);
        }

        /// <summary>
        /// Recomputes the financial summary from the budget and expenditure boxes. Example: 1500
        /// and 600 give a balance of 900 and delivery of 40.00. Delivery is rounded to two places
        /// away from zero, so 1 spent out of 3 gives 33.33. A zero budget throws
        /// DivideByZeroException, which the catch shows.
        /// </summary>
        protected void CFSButton_Click(object sender, EventArgs e)
        {
            try
            {
                var ip_report = db.ip_report.SingleOrDefault(data => data.ip_id == proj && data.year_id == yr && data.report_period_id == rprt && data.RFP_id==rfp
                    );
                if (ip_report != null)
                {
                    decimal approvedBudget = decimal.Parse(ApprovedBudgetTextBox.Text.Trim());
                    decimal totalExpenditure = decimal.Parse(TotalTextBox.Text.Trim());
                    decimal balance = approvedBudget - totalExpenditure;
                    decimal delivery = Math.Round((totalExpenditure / approvedBudget) * 100, 2, MidpointRounding.AwayFromZero);

                    ip_report.approved_budget_cfs = approvedBudget;
                    ip_report.total_cfs = totalExpenditure;
                    ip_report.balance_cfs = balance;
                    ip_report.delivery_cfs = delivery;
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
            finally
            {
                // Runs on every path, so the boxes and chart are refilled from the database even
                // after a parse error. The chart reads the page-field context that was just saved.
                db.SaveChanges();
                populateReport(proj, rprt, yr, rfp);
                generateCumulativeFinancialSummaryPieChart(proj, rprt, yr, rfp);
            }
        }

        /// <summary>
        /// Saves the partnerships text, trimmed. If no report row exists, the user is sent to the
        /// saved-projects page instead.
        /// </summary>
        protected void PartnershipsButton_Click(object sender, EventArgs e)
        {
            try
            {
                var db = new TormeVio.Data_Access.Dravalix_DatabaseEntities();
                var ip_report = (from pr in db.ip_report where pr.ip_id == proj && pr.year_id == yr && pr.report_period_id == rprt && pr.RFP_id ==rfp
                            select pr).SingleOrDefault();

                if (ip_report != null)
                {
                    ip_report.partnerships = PartnershipsTextBox.Text.Trim();
                    db.SaveChanges();
                }
                else if (ip_report == null)
                {
                    Response.Redirect(@"~/RendaLix/Project/Saved_Projects/");
                }
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Inserts one monitoring and evaluation row per click through the page-field context, with
        /// no check for duplicates. It then rebinds the grid so the new row appears.
        /// </summary>
        protected void M_and_EButton_Click(object sender, EventArgs e)
        {
            try
            {
                var newM_And_E = new TormeVio.Data_Access.monitoring_and_evaluation()
                {
                    ip_id = proj,
                    report_period_id = rprt,
                    year_id = yr,
                    RFP_id=rfp,
                    activity = M_and_EActivityTextBox.Text.Trim(),
                    observation = ObservationTextBox.Text.Trim(),
                    recommendation = M_and_ERecommendationTextBox.Text.Trim(),
                    action_taken = ActionTakenTextBox.Text.Trim()
                };

                db.monitoring_and_evaluation.Add(newM_And_E);
                db.SaveChanges();
                MonitoringAndEvaluationGridView.DataBind();
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error on Monitoring and Evaluation : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Inserts one risk and mitigation pair per click, trimmed, then rebinds the grid. A
        /// failure shows in ErrorLabel and the grid is not rebound.
        /// </summary>
        protected void RiskAndMitigationButton_Click(object sender, EventArgs e)
        {
            try
            {
                var riskAndMitigation = new TormeVio.Data_Access.risk_and_mitigation()
                {
                    ip_id = proj,
                    report_period_id = rprt,
                    year_id = yr,
                    RFP_id=rfp,
                    risk = RiskTextBox.Text.Trim(),
                    mitigation = MitigationTextBox.Text.Trim()
                };

                db.risk_and_mitigation.Add(riskAndMitigation);
                db.SaveChanges();
                RiskAndMitigationGridView.DataBind();
            }
            catch (Exception exp)
            {
                ErrorLabel.Text = "Database error on Risk and Mitigation : " + exp.Message + " : " + exp.StackTrace;
                ErrorLabel.Visible = true;
            }
        }
    }
}
