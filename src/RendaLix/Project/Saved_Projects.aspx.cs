/*
 * Code-behind for a grid of saved reports. Each row carries the ids ip_id, year_id,
 * report_period_id and RFP_id as data keys. The "access" command stores these ids in session and
 * redirects to the report page, and the "pdf" command passes them to CreatePDF, which the page
 * inherits from its base class. Non-administrators proceed only when their user row's ip_id equals
 * the row's ip_id; otherwise the Error label is shown. Row binding adds a delete confirmation that
 * names the implementing partner.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
using System.Data;

namespace RendaLix.Project
{
    public partial class Saved_Projects : RendaLix.Report.PDFCreator
    {
        /// <summary>
        /// One context per page instance, shared by the row command and row binding queries.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
       
        /// <summary>
        /// CommandArgument is read as a row index into both Rows and DataKeys, so it must lie
        /// within the grid's current page.
        /// </summary>
        protected void SavedProjectsGridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Convert the row index stored in the CommandArgument
            // property to an Integer.
            int index = Convert.ToInt32(e.CommandArgument);

            // Retrieve the row that contains the button clicked 
            // by the user from the Rows collection.
            GridViewRow row = SavedProjectsGridView.Rows[index];

            // The grid's DataKeyNames must include all four key names read here, or indexing
            // Values fails.
            string ip_id = SavedProjectsGridView.DataKeys[index].Values["ip_id"].ToString();
            string year = SavedProjectsGridView.DataKeys[index].Values["year_id"].ToString();

            string reportPeriod = SavedProjectsGridView.DataKeys[index].Values["report_period_id"].ToString();

            string rfp_id = SavedProjectsGridView.DataKeys[index].Values["RFP_id"].ToString();

            // int.Parse throws on a non-numeric key, before any command or role check runs.
            var ip_id_int = int.Parse(ip_id);
            var reportPeriod_int = int.Parse(reportPeriod);
            var year_int = int.Parse(year);
            var rfp_int = int.Parse(rfp_id);

            if (e.CommandName == "access")
            {
                //if user is not admin
                if (!User.IsInRole("Administrator"))
                {
                    // FirstOrDefault gives null both when no user row matches the email and when
                    // that row's ip_id is null, so either case is refused.
                    int? userIP = (from u in db.users where (u.email == User.Identity.Name) select u.ip_id).FirstOrDefault();
                    //ip result will be null unless access is given for the project to edit by admin
                    if (userIP == null)
                    {
                        Error.Text = "You cant access this IP Report";
                        Error.Visible = true;
                    }
                    else
                    {
                        try
                        {

                            // A nullable int compared with an int is true only when it has a value
                            // and it is equal; 5 == 5 passes, null never does.
                            if (userIP == ip_id_int)
                            {
                                // These four session keys are the hand-off to the report page, so
                                // their names must match what that page reads.
                                Session["Project"] = ip_id_int;
                                Session["ReportPeriod"] = reportPeriod_int;
                                Session["Year"] = year_int;
                                Session["Call"] = rfp_int;
                                // Passing true ends the current response after redirecting, so no
                                // later code in this handler runs.
                                Response.Redirect("~/RendaLix/Project/Project_Report/", true);

                            }
                            else
                            {
                                Error.Text = "You cant access this project";
                                Error.Visible = true;
                            }
                        }
                        catch
                        {
                            Error.Text = "You cant access this project";
                            Error.Visible = true;
                        }

                    }

                }
                else
                {
                    // Administrators skip the ip_id check and may open any row.
                    Session["Project"] = ip_id_int;
                    Session["ReportPeriod"] = reportPeriod_int;
                    Session["Year"] = year_int;
                    Session["Call"] = rfp_int;
                    Response.Redirect("~/RendaLix/Project/Project_Report/", true);
                }
            }
            else if (e.CommandName == "pdf")
            {
                if (!User.IsInRole("Administrator"))
                {
                    // This lookup uses Single, so exactly one user row must match the email. Zero
                    // or several rows raise an exception here, outside the try block below.
                    int? userIP = (from u in db.users where (u.email == User.Identity.Name) select u.ip_id).Single();
                    //ip result will be null unless access is given for the project to edit by admin
                    if (userIP == null)
                    {
                        Error.Text = "You cannot access this project";
                        Error.Visible = true;
                        return;

                    }
                    else
                    {

                        try
                        {

                            if (userIP == ip_id_int)
                            {
                                // CreatePDF receives the ids in the order project, report period,
                                // year, call.
                                CreatePDF(ip_id_int,reportPeriod_int,year_int,rfp_int);
                            }
                            else
                            {
                                Error.Text = "You cannot access this document";
                                Error.Visible = true;
                            }
                        }
                        catch
                        {
                            Error.Text = "You cant access this document";
                            Error.Visible = true;
                        }

                    }
                }
                else
                {
                    CreatePDF(ip_id_int,reportPeriod_int,year_int,rfp_int);
                }
            }
            
        }


        /// <summary>
        /// Runs once per bound row, including header and footer rows, which the check below filters
        /// out.
        /// </summary>
        protected void SavedProjectsGridView_RowDataBound(Object sender,GridViewRowEventArgs e)
        {
            // Make sure we aren't in header/footer rows
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // Put the partner name in the delete confirmation
                    string ip_id = SavedProjectsGridView.DataKeys[e.Row.RowIndex].Values["ip_id"].ToString();
                    // The partner name is looked up by ip_id for every data row as it binds.
                    int ipInt = int.Parse(ip_id);
                    //entity framework database select statement
                    string ipName = (from data in db.implementing_partner where data.ip_id == ipInt select data.name).FirstOrDefault();
                    // For a partner named North, the message reads Do you really want to delete
                    // this report for "North"?. The encoding escapes quotes in the name so it fits
                    // inside the single-quoted confirm call. The button in cell 6 returns before
                    // its postback when the user declines.
                    string JavaScriptConfirmDelete = "Do you really want to delete this report for \"" + HttpUtility.JavaScriptStringEncode(ipName) +"\"?";
                    ((Button)(e.Row.Cells[6].Controls[0])).OnClientClick = "if (!confirm('" + JavaScriptConfirmDelete + "')) return;";
                }
            }
        }
    }
}
