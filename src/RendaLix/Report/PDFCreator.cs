/*
 * Base page that builds one report's narrative through a local RDLC report, renders it to PDF and
 * sends the bytes as a file download. The page's normal output is replaced. Subclasses such as
 * Archived_Project_Reports call CreatePDF with a report's four keys.
 */
using System.Linq;
using System.Web;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using System.Data.Entity;
using TormeVio.Data_Access;

namespace RendaLix.Report
{
    public partial class PDFCreator : Page
    {
        /// <summary>
        /// A separate context from any a subclass creates, so changes saved elsewhere are read
        /// fresh by this query.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        /// <summary>
        /// Sends one report's narrative as a PDF download, the way the dashboard's narrative report does.
        /// </summary>
        protected void CreatePDF(int ip, int period, int year, int rfp)
        {
            // The query is deferred; it runs once when the report renders and again for the file
            // name below. If no report matches, the PDF has no rows.
            var query = from data in db.ip_report
                        where data.ip_id == ip && data.report_period_id == period && data.year_id == year && data.RFP_id == rfp
                        select new
                        {
                            ip_name = data.implementing_partner.abbreviation,
                            call = data.RFP.RFP_name,
                            report_period = data.report_period.period,
                            year = data.year.year1,
                            project_context = data.project_context,
                            gender_mainstreaming = data.gender_mainstreaming,
                            partnerships = data.partnerships,
                            challenges = data.challenges,
                            lessons = data.lessons,
                            recommendations = data.recommendations
                        };

            ReportViewer viewer = new ReportViewer();
            // The name must match the dataset name defined inside NarrativeReport.rdlc, or
            // rendering fails.
            viewer.LocalReport.DataSources.Add(new ReportDataSource("NarrativeDataSet", query));
            viewer.LocalReport.EnableExternalImages = true;
            viewer.LocalReport.ReportPath = "Reports/NarrativeReport.rdlc";

            string mimeType, encoding, fileNameExtension;
            string[] streams;
            Warning[] warnings;
            // Rendering returns the bytes plus the mime type and file extension used in the
            // response headers below.
            byte[] fileBytes = viewer.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams, out warnings);
            // FirstOrDefault gives null when nothing matches, so the name then ends in "Narrative
            // Report for ".
            string fileName = "Narrative Report for " + query.Select(data => data.ip_name).FirstOrDefault();

            Response.Clear();
            Response.ClearHeaders();
            Response.ContentType = mimeType;
            // Example: abbreviation ABC gives the file name "Narrative Report for ABC.pdf".
            Response.AddHeader("content-disposition", "attachment; filename=" + fileName + "." + fileNameExtension);
            Response.BinaryWrite(fileBytes);
            // Response.End stops the page after the bytes, so no page markup is added to the file.
            Response.End();
        }
    }
}
