/*
 * Handles the row buttons on a grid of submitted project reports, either producing a report as a
 * PDF or sending the user to a detail page. Each command reads four ids from the clicked row's
 * data keys and then checks access. Administrators pass at once. Other users pass only if the
 * project's implementing partner lies in one of the comma-separated region ids on their user
 * record. The PDF path calls the inherited CreatePDF, and the view path stores the ids in session
 * and redirects.
 */
using System;
using System.Linq;
using System.Security.Policy;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
using RendaLix.Report;

namespace RendaLix.Programme
{
    public class Submitted_Project_Reports : PDFCreator
    {
        protected System.Web.UI.WebControls.EntityDataSource SubmittedProjectsDataSource;
        protected System.Web.UI.WebControls.Label ContextLabel;
        protected System.Web.UI.WebControls.Label Error;
        protected System.Web.UI.WebControls.GridView GridView2;
        protected System.Web.UI.WebControls.GridView SubmittedProjectsGridView;
        protected System.Web.UI.WebControls.GridView GridView1;

        /// <summary>
        /// One entity context per page instance, queried in both command branches for the signed-in
        /// user's region list and for the project's region.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Nothing happens on load; all work is done in the row-command handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void SubmittedProjectsGridView_RowCommand(Object sender, GridViewCommandEventArgs e)
        {

            // CommandArgument holds the clicked row's index, used for both Rows and DataKeys. The
            // grid must declare ip_id, year_id, report_period_id and RFP_id as data key names, or
            // the lookups below fail.
            int x = Convert.ToInt32(e.CommandArgument);

            GridViewRow row = SubmittedProjectsGridView.Rows[x];
            string ip = SubmittedProjectsGridView.DataKeys[x].Values["ip_id"].ToString();
            string year = SubmittedProjectsGridView.DataKeys[x].Values["year_id"].ToString();
            string period = SubmittedProjectsGridView.DataKeys[x].Values["report_period_id"].ToString();
            string call = SubmittedProjectsGridView.DataKeys[x].Values["RFP_id"].ToString();


            // Each key is turned to text and parsed back, so a key that is not a whole number
            // throws a FormatException here, before any command or role check runs.
            int project_id = Int32.Parse(ip);
            int report_period_id = Int32.Parse(period);
            int year_id = Int32.Parse(year);
            int call_id = Int32.Parse(call);




            if (e.CommandName == "pdf")
            {
                // Only non-administrators are checked against their regions; administrators get
                // the PDF for any row.
                if (!User.IsInRole("Administrator"))
                {

                    // The user is found by matching the login name against the email column. No
                    // matching user, or a null region field, gives null.
                    var regions = (from u in db.users where u.email == User.Identity.Name select u.region).FirstOrDefault();

                    if (regions == null)
                    {
                        Error.Text = "You cannot access this document";
                        Error.Visible = true;
                    }
                    else
                    {
                        // Empty entries are skipped, so "2,,5" checks regions 2 and 5, and an
                        // empty region field shows neither a PDF nor an error. A non-numeric entry
                        // makes Int32.Parse throw.
                        string[] allowed_areas = regions.Split(',');
                        foreach (string x_area in allowed_areas)
                        {
                            if (x_area == "")
                            {
                                continue;
                            }

                            var area = new
                            {
                                region = Int32.Parse(x_area)
                            };

                            // Each listed area is matched against the project's region id, as in the view branch.
                            bool inRegion = (from p in db.implementing_partner where p.ip_id == project_id && p.region.region_id == area.region select p.ip_id).Any();

                            // This test runs once per listed area, so a user may get both the PDF
                            // and the refusal text in one postback. Example: with "2,5", a project
                            // in region 5 first sets the error for 2 and then creates the PDF
                            // for 5.
                            if (inRegion)
                            {
                                CreatePDF(project_id, report_period_id, year_id, call_id);
                               
                            }
                            else
                            {
                                Error.Text = "You cannot access this document";
                                Error.Visible = true;
                            }
                        }
                    }

                }
                else
                {
                    CreatePDF(project_id, report_period_id, year_id, call_id);
                }
            }
            else if (e.CommandName == "view")
            {
                if (!User.IsInRole("Administrator"))
                {

                    var regions = (from u in db.users where u.email == User.Identity.Name select u.region).FirstOrDefault();

                    if (regions == null)
                    {
                        Error.Text = "You cannot access this report";
                        Error.Visible = true;
                        return;
                    }

                    // Splitting and skipping work as in the PDF branch, but a null region list has
                    // already returned above.
                    string[] allowed_areas = regions.Split(',');
                    foreach (string x_area in allowed_areas)
                    {
                        if (x_area != "")
                        {
                            var area = new
                            {
                                region = Int32.Parse(x_area)
                            };

                            bool inRegion = (from p in db.implementing_partner where p.ip_id == project_id && p.region.region_id == area.region select p.ip_id).Any();

                            // Response.Redirect with one argument ends the response, so the first
                            // matching area stops the loop and any error text set for earlier
                            // areas is never shown. With "2,5" and a project in region 5, the
                            // error set for region 2 is dropped when the redirect happens.
                            if (inRegion)
                            {
                                // These four session keys carry the row's ids to the redirect
                                // target; the administrator branch below sets the same keys.
                                Session["Sub_Project"] = project_id;
                                Session["Sub_ReportPeriod"] = report_period_id;
                                Session["Sub_Year"] = year_id;
                                Session["Sub_Call"] = call_id;
                                Response.Redirect("~/RendaLix/Programme/Submitted_Report/");

                            }
                            else
                            {

                                Error.Text = "You cannot access this report";
                                Error.Visible = true;
                            }
                        }
                    }

                }
                else
                {
                    // Administrators skip the region lookup and are always redirected.
                    Session["Sub_Project"] = project_id;
                    Session["Sub_ReportPeriod"] = report_period_id;
                    Session["Sub_Year"] = year_id;
                    Session["Sub_Call"] = call_id;
                    Response.Redirect("~/RendaLix/Programme/Submitted_Report/");

                }
            }
        }
    }


    }   
