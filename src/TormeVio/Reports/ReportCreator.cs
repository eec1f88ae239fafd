/*
 * Turns database rows for one call, year and report period into downloadable PDF reports, with one
 * public method for each of seven report kinds. Each method builds a LINQ to Entities query over
 * one table of the shared db context. The query filters on call and year ids, and also on the
 * period id unless reportPeriod is 5. It projects each row into an anonymous object whose property
 * names are the fields the matching .rdlc layout reads. That query is handed to a fresh
 * ReportViewer's LocalReport, rendered to PDF bytes, and written to the current page's Response as
 * an attachment. The only things the methods share are the db context and the Response.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Linq;
using System.Web;
using System.Data;
using TormeVio;
using TormeVio.Data_Access;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.SqlClient;

namespace TormeVio.Reports
{
    /// <summary>
    /// Deriving from Page gives every method the Response object it writes the PDF to, and gives
    /// the photographs method the Server object it maps a folder with. None of the methods returns
    /// a value, so their only output is what they put on the response of the request this page
    /// serves.
    /// </summary>
    public class ReportCreator : System.Web.UI.Page
    {
        /// <summary>
        /// One entity context per ReportCreator instance, created with the object and shared by all
        /// seven methods. Queries built on it run only when they are enumerated, so the context
        /// must still be usable when the foreach and the Render call run. That holds here because
        /// both happen inside the same method call that built the query.
        /// </summary>
        private TormeVio.Data_Access.Dravalix_DatabaseEntities db =
              new TormeVio.Data_Access.Dravalix_DatabaseEntities();

        //Narrative Report
        public void createNarrativeReport(int call, int year, int reportPeriod)
        {
            // A reportPeriod of 5 selects the branch whose query has no period filter, so every
            // row for the call and year is reported whatever its report_period_id. Example: call
            // 3, year 2, reportPeriod 5 takes rows with RFP_id 3 and year_id 2 from any period.
            // reportPeriod 2 goes to the else branch and keeps only rows whose report_period_id is
            // also 2.
            if (reportPeriod == 5)
            {
                // The query is deferred: nothing is read from ip_report until the foreach below or
                // the renderer enumerates it. Each enumeration sends the SQL again, so the two
                // reads can see different rows if the table changes in between.
                var query = from data in db.ip_report
                                 where data.RFP_id == call && data.year_id == year
                                 select new
                                 {
                                     // The partner, call, period and year names are read through
                                     // navigation properties, which the provider turns into joins.
                                     // The property names here are the field names
                                     // NarrativeReport.rdlc binds to, so renaming one leaves the
                                     // matching layout field without data.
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

                // The viewer is created only to reach its LocalReport processing engine. It is
                // never added to the page's control tree, so nothing here depends on view state or
                // on page events.
                ReportViewer ReportViewer1 = new ReportViewer();
                // NarrativeDataSet must equal the dataset name declared in NarrativeReport.rdlc,
                // because the local report looks up each dataset's rows by this name when it
                // renders.
                ReportDataSource reportDataSource = new ReportDataSource("NarrativeDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                // Lets image items in the layout load pictures from external URIs. Every method
                // sets it, and the photographs report needs it for the file URIs its query builds.
                ReportViewer1.LocalReport.EnableExternalImages = true;
                // Path to the .rdlc layout. The dataset name above and the projected property
                // names have to agree with what this layout declares.
                ReportViewer1.LocalReport.ReportPath = "Reports/NarrativeReport.rdlc";

                // These four start empty. Render's out arguments overwrite the first three, and
                // only the loop below sets fileName.
                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // Runs the query once just to build the download name. Every row overwrites
                // fileName, so the name uses the partner abbreviation of the last row returned.
                // Example: rows for partners A then B give "Narrative Report for B". If no row
                // matches, fileName is never assigned and keeps its starting value.
                foreach (var item in query)
                {
                    fileName = "Narrative Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                // Renders in PDF format with a null device-info string, so the renderer uses its
                // default PDF settings. This enumerates the query a second time. The out values
                // give the MIME type, encoding and file extension that the headers below use.
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                // With buffering on, nothing reaches the client until Flush, so the clears below
                // can still remove page output and headers written earlier in this request.
                Response.Buffer = true;
                // Removes any buffered body and headers so the response holds only the PDF.
                // Without this, markup the page had already written would go out ahead of the file
                // bytes, and the declared length would no longer match the body.
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                // The length is the exact byte count of the rendered array, e.g. 48213 for a
                // 48213-byte PDF, so the client can tell when the download is complete.
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                // The type comes from Render rather than being written out, so it follows whatever
                // format string is passed to Render; for "PDF" it is the PDF MIME type.
                Response.ContentType = mimeType;
                // The name is quoted, so spaces and punctuation in the partner abbreviation stay
                // in it. Example: "attachment; filename="Narrative Report for B.pdf"".
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                // Writes the whole rendered array into the buffer in one call; the bytes stay
                // buffered until the flush below.
                Response.BinaryWrite(fileBytes);
                // Flush sends the buffered file; the caller then ends the response.
                Response.Flush();
            }
            else
            {
                // Same projection as the branch above, with report_period_id added to the filter
                // so only that period's rows are read. Any reportPeriod other than 5 ends up here,
                // including an id that matches no period, which yields zero rows.
                var query = from data in db.ip_report
                                 where data.RFP_id == call && data.year_id == year && data.report_period_id == reportPeriod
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

                // From here the code matches the period-5 branch step for step: bind to
                // NarrativeDataSet, load the narrative layout, name the file after the last row,
                // render and send.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("NarrativeDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/NarrativeReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // As above, the name comes from the last row. With no matching rows, the header
                // carries no partner abbreviation.
                foreach (var item in query)
                {
                    fileName = "Narrative Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                // The same buffered clear-then-write sequence as the other branch, so a
                // single-period download is delivered exactly like the all-period one.
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //RESULTS Report Start
        public void createResultsReport(int call, int year, int reportPeriod)
        {
            // Same period rule as the narrative method: 5 drops the period filter, and any other
            // value keeps it.
            if (reportPeriod == 5)
            {

                // Reads indicator_result rows and sorts them by outcome id in the database, so
                // rows sharing an outcome come out together; their order within a group is not
                // fixed. outcome_id is cast to int? because a row whose indicator has no output or
                // outcome yields NULL for that column. Materializing NULL into a plain int throws,
                // whereas with the cast such rows keep a null id and still appear.
                var query = (from data in db.indicator_result
                                  where data.RFP_id == call && data.year_id == year
                                  select new
                                  {
                                      // Outcome and output names and ids are reached through
                                      // indicator, then programme_output, then programme_outcome;
                                      // a process indicator without an output gives nulls there.
                                      call = data.ip_report.RFP.RFP_name,
                                      year = data.ip_report.year.year1,
                                      ip_name = data.ip_report.implementing_partner.abbreviation,
                                      report_period = data.ip_report.report_period.period,
                                      outcome = data.indicator.programme_output.programme_outcome.name,
                                      outcome_id = (int?)data.indicator.programme_output.programme_outcome.outcome_id,
                                      output = data.indicator.programme_output.name,
                                      output_id = data.indicator.programme_output.output_id,
                                      indicator = data.indicator.name,
                                      baseline = data.indicator.baseline,
                                      target = data.indicator.target,
                                      result = data.result,
                                      comment = data.comment,
                                      status_id = data.status_id

                                  }).OrderBy(item => item.outcome_id);

                // ResultsDataSet must match the dataset name in ResultsReport.rdlc. The ordered
                // query is passed as is, so the layout receives rows in outcome-id order unless it
                // applies its own sort.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("ResultsDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/ResultsReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // Enumerating the ordered query here runs the sorted SQL once for the name, which
                // takes the partner of the last row in outcome-id order.
                foreach (var item in query)
                {
                    fileName = "Results Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;
                // Rendering enumerates the query again, with default device settings because
                // deviceInfo is null.
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                // Buffer, clear body and headers, then write length, type, disposition and bytes,
                // in that order, so only the PDF and its headers remain in the response.
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {

                // Adds report_period_id to the filter; the ordering and projection are the same as
                // in the branch above.
                var query = (from data in db.indicator_result
                                  where data.RFP_id == call && data.year_id == year && data.report_period_id == reportPeriod
                                  select new
                                  {
                                      // The call, year, partner and period shown in the report
                                      // come from the linked ip_report. The filter above, however,
                                      // tests the indicator_result row's own RFP_id, year_id and
                                      // report_period_id.
                                      call = data.ip_report.RFP.RFP_name,
                                      year = data.ip_report.year.year1,
                                      ip_name = data.ip_report.implementing_partner.abbreviation,
                                      report_period = data.ip_report.report_period.period,
                                      outcome = data.indicator.programme_output.programme_outcome.name,
                                      outcome_id = (int?)data.indicator.programme_output.programme_outcome.outcome_id,
                                      output = data.indicator.programme_output.name,
                                      output_id = data.indicator.programme_output.output_id,
                                      indicator = data.indicator.name,
                                      baseline = data.indicator.baseline,
                                      target = data.indicator.target,
                                      result = data.result,
                                      comment = data.comment,
                                      status_id = data.status_id

                                  }).OrderBy(item => item.outcome_id);

                // The rest of this branch repeats the period-5 steps with the same dataset name
                // and layout.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("ResultsDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/ResultsReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // The last row wins for the download name, taken in outcome-id order.
                foreach (var item in query)
                {
                    fileName = "Results Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //M and E Report
        public void createM_and_EReport(int call, int year, int reportPeriod)
        {
            //FOR ANNUAL REPORTS ONLY
            if (reportPeriod == 5)
            {
                // This query has no period term, so monitoring_and_evaluation rows from every
                // period of the call and year are included.
                var query = from data in db.monitoring_and_evaluation
                                 where data.RFP_id == call && data.year_id == year
                                 select new
                                 {
                                     // Partner, call, period and year come from the linked
                                     // ip_report, not from the monitoring row itself. The
                                     // remaining four values are the row's own text fields.
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     call = data.ip_report.RFP.RFP_name,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     activity = data.activity,
                                     observation = data.observation,
                                     recommendation = data.recommendation,
                                     action_taken = data.action_taken,
                                 };

                ReportViewer ReportViewer1 = new ReportViewer();
                // MandEDataSet is the dataset name MandEReport.rdlc reads, and the projected
                // property names must match its fields.
                ReportDataSource reportDataSource = new ReportDataSource("MandEDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/MandEReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    // The name uses the last row's partner, so rows from several partners in one
                    // call still produce a single name.
                    fileName = "Monitoring and Evaluation Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                // Second enumeration of the query; the PDF bytes and their MIME type and extension
                // come back from here.
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                // Same buffered clear-and-write sequence as the other report methods.
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {
                // The filter terms are in a different order from the other methods, but they
                // combine with AND, so the selected rows are the same as for call, year and period
                // in any order.
                var query = from data in db.monitoring_and_evaluation
                                 where data.RFP_id == call && data.report_period_id == reportPeriod && data.year_id == year
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     call = data.ip_report.RFP.RFP_name,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     activity = data.activity,
                                     observation = data.observation,
                                     recommendation = data.recommendation,
                                     action_taken = data.action_taken,
                                 };

                // Same binding, layout and send steps as the branch above.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("MandEDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/MandEReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    fileName = "Monitoring and Evaluation Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //Success Story Report
        public void createSuccessStoryReport(int call, int year, int reportPeriod)
        {
            //FOR ANNUAL REPORTS ONLY
            if (reportPeriod == 5)
            {
                // Success stories for the call and year from all periods, since no period term is
                // applied.
                var query = from data in db.success_story
                                 where data.RFP_id == call && data.year_id == year
                                 select new
                                 {
                                     // The header fields come through ip_report. Title, context,
                                     // problem, intervention and result are the story's own
                                     // columns and map to the SuccessStoryReport.rdlc fields of
                                     // the same names.
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     call = data.ip_report.RFP.RFP_name,
                                     year = data.ip_report.year.year1,
                                     title = data.title,
                                     context = data.context,
                                     problem = data.problem,
                                     intervention = data.intervention,
                                     result = data.result
                                 };

                ReportViewer ReportViewer1 = new ReportViewer();
                // SuccessStoryDataSet pairs this query with the dataset declared in
                // SuccessStoryReport.rdlc.
                ReportDataSource reportDataSource = new ReportDataSource("SuccessStoryDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/SuccessStoryReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // Name built from the last story's partner, as in the other methods.
                foreach (var item in query)
                {
                    fileName = "Success Story Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                // Renders the stories to PDF, reading the query from the database again.
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {
                // The period is added to the filter; the projection is unchanged.
                var query = from data in db.success_story
                                 where data.RFP_id == call && data.year_id == year && data.report_period_id == reportPeriod
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     call = data.ip_report.RFP.RFP_name,
                                     year = data.ip_report.year.year1,
                                     title = data.title,
                                     context = data.context,
                                     problem = data.problem,
                                     intervention = data.intervention,
                                     result = data.result
                                 };

                // Binding, naming, rendering and sending repeat the branch above.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("SuccessStoryDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/SuccessStoryReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    fileName = "Success Story Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //Upcoming Activities
        public void createUpcomingActivitiesReport(int call, int year, int reportPeriod)
        {
            //FOR ANNUAL REPORTS ONLY
            if (reportPeriod == 5)
            {
                // Upcoming activities for the call and year, across every period.
                var query = from data in db.upcoming_activities
                                 where data.RFP_id == call && data.year_id == year
                                 select new
                                 {
                                     // date is passed through as stored, so any date formatting
                                     // happens in the layout.
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     call = data.ip_report.RFP.RFP_name,
                                     year = data.ip_report.year.year1,
                                     venue = data.venue,
                                     activity = data.activity,
                                     date = data.date
                                 };

                ReportViewer ReportViewer1 = new ReportViewer();
                // UpcomingActivityDataSet must match the dataset name in
                // UpcomingActivityReport.rdlc.
                ReportDataSource reportDataSource = new ReportDataSource("UpcomingActivityDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/UpcomingActivityReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // The download name uses the partner on the last activity row.
                foreach (var item in query)
                {
                    fileName = "Upcoming Activity Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {
                // Restricts the rows to the given period as well as the call and year.
                var query = from data in db.upcoming_activities
                                 where data.RFP_id == call && data.year_id == year && data.report_period_id == reportPeriod
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     call = data.ip_report.RFP.RFP_name,
                                     year = data.ip_report.year.year1,
                                     venue = data.venue,
                                     activity = data.activity,
                                     date = data.date
                                 };

                // Same render-and-send steps as the period-5 branch of this method.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("UpcomingActivityDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/UpcomingActivityReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    fileName = "Upcoming Activity Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //Risk and Mitigation
        public void createRiskandMitigationReport(int call, int year, int reportPeriod)
        {
            //FOR ANNUAL REPORTS ONLY
            if (reportPeriod == 5)
            {
                // Risk and mitigation rows for the call and year, with no period filter.
                var query = from data in db.risk_and_mitigation
                                 where data.RFP_id == call && data.year_id == year
                                 select new
                                 {
                                     // Only risk and mitigation come from the row itself; the four
                                     // header values are looked up through ip_report.
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     call = data.ip_report.RFP.RFP_name,

                                     risk = data.risk,
                                     mitigation = data.mitigation
                                 };

                ReportViewer ReportViewer1 = new ReportViewer();
                // RiskAndMitigationDataSet has to match the dataset name in
                // RiskAndMitigationReport.rdlc.
                ReportDataSource reportDataSource = new ReportDataSource("RiskAndMitigationDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/RiskAndMitigationReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // The name takes the last row's partner abbreviation.
                foreach (var item in query)
                {
                    fileName = "Risk and Mitigation Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {
                // Period, year and call are all required to match; the different order of the
                // terms does not change which rows are selected.
                var query = from data in db.risk_and_mitigation
                                 where data.RFP_id == call && data.report_period_id == reportPeriod && data.year_id == year
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     call = data.ip_report.RFP.RFP_name,

                                     risk = data.risk,
                                     mitigation = data.mitigation
                                 };

                // The remaining steps mirror the branch above.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("RiskAndMitigationDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/RiskAndMitigationReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    fileName = "Risk and Mitigation Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }

        //Photographs 
        public void createPhotographsReport(int call, int year, int reportPeriod)
        {
            //FOR ANNUAL REPORTS ONLY
            if (reportPeriod == 5)
            {
                // Maps the application-relative photo folder to a physical directory on the
                // server, for instance C:\site\RendaLix\ip_photos\, so the query can build file
                // paths the renderer can open from disk.
                string path = Server.MapPath("~/RendaLix/ip_photos/");

                // Photo rows here are filtered on year and call only, and the order of the terms
                // does not change the result.
                var query = from data in db.ip_photo
                                 where data.year_id == year && data.RFP_id == call
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     call = data.ip_report.RFP.RFP_name,
                                     photo_id = data.photo_id,
                                     caption = data.caption,
                                     name = "file:///" + path + data.name
                                 };

                // IpPhotoDataSet and IpPhotoReport.rdlc are paired the same way as the dataset and
                // layout in the other methods.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("IpPhotoDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/IpPhotoReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                // The name uses the partner on the last photo row.
                foreach (var item in query)
                {
                    fileName = "IP Photos Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                // Rendering reads the photo rows again and loads each image from disk through its
                // URI.
                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
            else
            {
                // The folder is mapped again in this branch; the result depends only on the
                // application root, not on the period.
                string path = Server.MapPath("~/RendaLix/ip_photos/");

                // Adds the period to the photo filter; the projection and URI building match the
                // branch above.
                var query = from data in db.ip_photo
                                 where data.report_period_id == reportPeriod && data.year_id == year && data.RFP_id == call
                                 select new
                                 {
                                     ip_name = data.ip_report.implementing_partner.abbreviation,
                                     report_period = data.ip_report.report_period.period,
                                     year = data.ip_report.year.year1,
                                     call = data.ip_report.RFP.RFP_name,
                                     photo_id = data.photo_id,
                                     caption = data.caption,
                                     name = "file:///" + path + data.name
                                 };

                // Binding, layout, naming, render and send steps repeat the period-5 branch of
                // this method.
                ReportViewer ReportViewer1 = new ReportViewer();
                ReportDataSource reportDataSource = new ReportDataSource("IpPhotoDataSet", query);
                ReportViewer1.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer1.LocalReport.EnableExternalImages = true;
                ReportViewer1.LocalReport.ReportPath = "Reports/IpPhotoReport.rdlc";

                string mimeType = string.Empty;
                string encoding = string.Empty;
                string fileNameExtension = string.Empty;
                string fileName = string.Empty;

                foreach (var item in query)
                {
                    fileName = "IP Photos Report for " + item.ip_name;
                }

                string[] streams;
                Warning[] warnings;

                byte[] fileBytes = ReportViewer1.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams,
                    out warnings);
                // Same buffered clear-and-write sequence, so the photo PDF replaces any earlier
                // page output in this response.
                Response.Buffer = true;
                Response.Clear();
                Response.ClearContent();
                Response.ClearHeaders();
                Response.AppendHeader("Content-Length", fileBytes.Length.ToString());
                Response.ContentType = mimeType;
                Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "." + fileNameExtension + "\"");
                Response.BinaryWrite(fileBytes);
                Response.Flush();
            }
        }
    }
}
