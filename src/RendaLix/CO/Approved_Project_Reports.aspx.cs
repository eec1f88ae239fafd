/*
 * Lists approved project reports in a grid and acts on two row commands: "view" puts the row's
 * project, report period, year and call ids in session and redirects to the report page, while
 * "pdf" passes the same four ids to CreatePDF from the PDFCreator base class. Each id comes from
 * the row's data keys, so the grid's DataKeyNames must include ip_id, year_id, report_period_id
 * and RFP_id.
 */
using System;
using System.Web;
using TormeVio.Data_Access;
using System.Web.UI;
using System.Web.UI.WebControls;
using RendaLix.Report;

namespace RendaLix.CO
{
    public partial class Approved_Project_Reports : PDFCreator
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        //Events

        protected void ApprovedProjectsGridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "view")
            {
                // CommandArgument is read as the row index, which picks the matching entry in
                // DataKeys; a non-numeric argument throws here.
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = ApprovedProjectsGridView.Rows[index];

                string ip_id = ApprovedProjectsGridView.DataKeys[index].Values["ip_id"].ToString();
                string year_id = ApprovedProjectsGridView.DataKeys[index].Values["year_id"].ToString();
                string reportPeriod_id = ApprovedProjectsGridView.DataKeys[index].Values["report_period_id"].ToString();
                string call_id = ApprovedProjectsGridView.DataKeys[index].Values["RFP_id"].ToString();
                // Session carries the ids across the redirect, whose URL holds no query string;
                // int.Parse throws if a key value is empty or not an integer.
                Session["App_Project"] = int.Parse(ip_id);
                Session["App_ReportPeriod"] = int.Parse(reportPeriod_id);
                Session["App_Year"] = int.Parse(year_id);
                Session["App_Call"] = int.Parse(call_id);

                Response.Redirect("~/RendaLix/CO/ApprovedProjectReport.aspx");
            }
            else if (e.CommandName == "pdf")
            {
                int index = Convert.ToInt32(e.CommandArgument);
                GridViewRow row = ApprovedProjectsGridView.Rows[index];

                string ip_id = ApprovedProjectsGridView.DataKeys[index].Values["ip_id"].ToString();
                string year_id = ApprovedProjectsGridView.DataKeys[index].Values["year_id"].ToString();
                string reportPeriod_id = ApprovedProjectsGridView.DataKeys[index].Values["report_period_id"].ToString();
                string call_id = ApprovedProjectsGridView.DataKeys[index].Values["RFP_id"].ToString();

                int id = int.Parse(ip_id);
                int rp = int.Parse(reportPeriod_id);
                int yr = int.Parse(year_id);
                int rfp_id = int.Parse(call_id);

                CreatePDF(id, rp, yr, rfp_id);
            }
        }

    }
}
