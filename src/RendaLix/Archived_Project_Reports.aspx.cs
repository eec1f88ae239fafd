/*
 * Lists archived reports in two grids. A row command reads the row's four data keys, ip_id,
 * year_id, report_period_id and RFP_id, and parses them to integers. The "pdf" command passes them
 * to CreatePDF, inherited from PDFCreator, which streams the report as a download. Only the first
 * grid also accepts "return", which unarchives the report through the entity context and rebinds
 * the grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using TormeVio.Data_Access;
using Microsoft.Reporting.WebForms;
using RendaLix.Classes;


namespace RendaLix
{
    public class Archived_Project_Reports : Report.PDFCreator
    {
        protected EntityDataSource ArchivedProjectsDataSource;
        protected Label Error;
        protected Label ContextLabel;
        protected GridView ArchivedProjectsGridView1;
        protected GridView ArchivedProjectsGridView2;

        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }


        protected void Page_Load(object sender, EventArgs e)
        {

        }


        protected void ArchivedProjectsGridView2_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "pdf")
            {
                // CommandArgument is used as the row index into both Rows and DataKeys.
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = ArchivedProjectsGridView2.Rows[index];
                string ip_id = ArchivedProjectsGridView2.DataKeys[index].Values["ip_id"].ToString();
                string year_id = ArchivedProjectsGridView2.DataKeys[index].Values["year_id"].ToString();
                string report_period_id = ArchivedProjectsGridView2.DataKeys[index].Values["report_period_id"].ToString();
                string RFP_id = ArchivedProjectsGridView2.DataKeys[index].Values["RFP_id"].ToString();

                // int.Parse throws if a key value is not an integer; here nothing catches that.
                int myProjID = int.Parse(ip_id);
                int myRepPer = int.Parse(report_period_id);
                int myYear = int.Parse(year_id);
                int myRFP = int.Parse(RFP_id);

                CreatePDF(myProjID, myRepPer, myYear, myRFP);
            }

        }

        protected void ArchivedProjectsGridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Unlike the second grid, the keys are read and parsed before the command name is
            // checked, for every command.
            int index = Convert.ToInt32(e.CommandArgument);
            GridViewRow row = ArchivedProjectsGridView1.Rows[index];
            string ip_id = ArchivedProjectsGridView1.DataKeys[index].Values["ip_id"].ToString(); ;
            string year_id = ArchivedProjectsGridView1.DataKeys[index].Values["year_id"].ToString();
            string report_period_id = ArchivedProjectsGridView1.DataKeys[index].Values["report_period_id"].ToString();
            string RFP_id = ArchivedProjectsGridView1.DataKeys[index].Values["RFP_id"].ToString();

            var keys = new { proj = int.Parse(ip_id), reportp = int.Parse(report_period_id), year = int.Parse(year_id), rfp = int.Parse(RFP_id) };

            if (e.CommandName == "pdf")
            {

                CreatePDF(keys.proj, keys.reportp, keys.year, keys.rfp);



            }


            //When this button is clicked, the report is unarchived
            else if (e.CommandName == "return")
            {

                try
                {


                    // The four keys select one ip_report. SingleOrDefault throws on several
                    // matches and gives null on none; either failure ends in the catch below.
                    var ipReport = db.ip_report.SingleOrDefault(mypr => mypr.ip_id == keys.proj && mypr.year_id == keys.year
                                                     && mypr.report_period_id == keys.reportp
                                                     && mypr.RFP_id == keys.rfp);
                    // Unarchiving also marks the report approved.
                    ipReport.archived = false;
                    ipReport.approved = true;
                    db.SaveChanges();
                    // Rebinding re-queries the data source so the grid shows the saved change.
                    ArchivedProjectsGridView1.DataBind();
                }
                catch (Exception ex)
                {
                    Error.Text = "Error : " + ex.Message + " : " + ex.StackTrace;
                    Error.Visible = true;
                }
            }

        }
    }
}
