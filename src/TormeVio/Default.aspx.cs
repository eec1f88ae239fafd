/*
 * Builds a dashboard page from the entity database and handles buttons that open other pages or
 * produce a report. On every load it runs six generators in a fixed order. Each one queries calls
 * (RFPs), partner reports, indicator results or beneficiary rows, then appends cells, nested
 * tables or AjaxControlToolkit pie and bar charts to its own row declared in the page markup. The
 * generators share only the entity context and do not depend on each other's output. The report
 * button parses four drop-down selections and passes them to a report method inherited from
 * ReportCreator, chosen by the selected type.
 */
using TormeVio;
using TormeVio.Data_Access;
using TormeVio.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TormeVio
{
    public partial class Default : ReportCreator
    {
        /// <summary>
        /// One entity context per page instance, shared by every generator below. Each LINQ query
        /// against it runs only when enumerated or counted, so the loops issue further queries for
        /// each call and each partner.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_Load(object sender, EventArgs e)
        {

           
            // No IsPostBack check is made, so every request, button postbacks included, rebuilds
            // all six sections from the database before any click handler runs.
            generateIpsPerCall();
            generateCallPieCharts();
            generateSummaryofReports();
            generateSummaryOfProjectImplementationBarChart();
            generateSummaryofProjectImplementationStatus();
            generateBeneficiariesSummary();


            // The Dash panel and whatever it holds render only for the Administrator role, while
            // the generators above run for every user either way.
            if (!User.IsInRole("Administrator"))
            {
                Dash.Visible = false;
            }
            else
            {
                Dash.Visible = true;
            }
        }
        /// <summary>
        /// Appends one cell to ipRow per call. Each cell holds a nested table whose header is the
        /// call name and whose rows list the abbreviation of each implementing partner with
        /// metadata for that call. A call with no partners gets a header-only table.
        /// </summary>
        protected void generateIpsPerCall()
        {
            var calls=from data in db.RFPs
                      select data;
            foreach (var call in calls)
            {
                //generate the Call table structure
                TableCell tempCell = new TableCell();
                ipRow.Cells.Add(tempCell);
                Table tempTable = new Table();
                tempCell.Controls.Add(tempTable);
                //Generate the call name
                TableHeaderRow tempHeaderRow = new TableHeaderRow();
                tempTable.Rows.Add(tempHeaderRow);
                TableHeaderCell tempHeaderCell = new TableHeaderCell();
                tempHeaderCell.Text = call.RFP_name;
                tempHeaderRow.Cells.Add(tempHeaderCell);
    

                // Metadata rows are matched on RFP_id, and the abbreviation is read through each
                // row's implementing_partner navigation property, so a partner listed twice in
                // metadata for the call shows twice.
                var ips = from data in db.implementing_partner_metadata
                          where data.RFP_id == call.RFP_id
                          select data;
                //Generate abriviation for each call
                foreach(var ip in ips)
                {
                    TableRow tempRow = new TableRow();
                    tempTable.Rows.Add(tempRow);
                    TableCell tempDataCell = new TableCell();
                    tempDataCell.Text = ip.implementing_partner.abbreviation;
                    tempRow.Cells.Add(tempDataCell);

                }



            }


        }

        /// <summary>
        /// Builds one nested table per call that has at least one direct-beneficiary row. It holds
        /// a header with the call name, a Male/Female caption row, one row per beneficiary category
        /// with summed counts, and a final indirect total drawn from the partner reports.
        /// </summary>
        protected void generateBeneficiariesSummary()
        {

            var calls = from data in db.ip_direct_beneficiary
                        select data.RFP_id;
            // The distinct ids drive both the loop and the width of the outer header, so
            // headerRowCell spans one column per call shown. With no beneficiary rows the span
            // becomes 0.
            calls = calls.Distinct();
            headerRowCell.ColumnSpan = calls.Count();
            foreach (var call in calls)
            {
                TableCell tempCell = new TableCell();
                beneficariesRow.Cells.Add(tempCell);
                Table tempTable = new Table();
                tempCell.Controls.Add(tempTable);
                // FirstOrDefault leaves name null when no RFP has this id, which gives an empty
                // header rather than an exception.
                var name = (from data in db.RFPs
                            where data.RFP_id == call
                            select data.RFP_name).FirstOrDefault();
                TableHeaderRow tempHeaderRow = new TableHeaderRow();
                tempTable.Rows.Add(tempHeaderRow);
                TableHeaderCell tempHeaderCell = new TableHeaderCell();
                // Spans the label column and the two count columns added below.
                tempHeaderCell.ColumnSpan = 3;
                tempHeaderCell.Text = name;
                tempHeaderRow.Cells.Add(tempHeaderCell);
                TableRow tempRow = new TableRow();
                tempTable.Rows.Add(tempRow);
                // This first cell stays blank so Male and Female sit above the count columns
                // rather than the name column.
                TableCell tempDataCell = new TableCell();
                tempRow.Cells.Add(tempDataCell);
                TableCell TempDataCell2 = new TableCell();
                TempDataCell2.Text = "Male";
                tempRow.Cells.Add(TempDataCell2);
                TableCell tempDataCell3 = new TableCell();
                tempDataCell3.Text = "Female";
                tempRow.Cells.Add(tempDataCell3);

                int direct_male = 0;
                int direct_female = 0;

                int indirect = 0;
                var beneficiaries = from data in db.ip_direct_beneficiary
                                    where data.RFP_id == call
                                    select new { data.beneficiary_id, data.beneficiary };
                // Distinct on the id and category pair yields one row per category, even when
                // several rows for the call name the same category.
                beneficiaries = beneficiaries.Distinct();

                foreach (var b in beneficiaries)
                {
                    var bensPerCall = (from data in db.ip_direct_beneficiary
                                       where data.beneficiary_id == b.beneficiary_id && data.RFP_id == call
                                      select data).ToList();

                    // Reset for each category so a row shows only its own totals. For example,
                    // rows of 10 male/5 female and 4 male/null female show 14 and 5.
                    direct_male = 0;
                    direct_female = 0;
                    foreach (var row in bensPerCall)
                    {

                        // A null male or female count adds nothing.
                        direct_male = direct_male + row.male.GetValueOrDefault();
                        direct_female = direct_female + row.female.GetValueOrDefault(); 


                    }
                    //##### IP data display #################

                    TableRow tempRow2 = new TableRow();
                    tempTable.Rows.Add(tempRow2);

                    TableCell cell1 = new TableCell();
                    tempRow2.Cells.Add(cell1);
                    TableCell cell2 = new TableCell();
                    tempRow2.Cells.Add(cell2);
                    TableCell cell3 = new TableCell();
                    tempRow2.Cells.Add(cell3);

                    cell1.Text = b.beneficiary.name;
                    // N0 formats with group separators and no decimals, so 12345 shows as 12,345
                    // under an English culture.
                    cell2.Text = direct_male.ToString("N0");
                    cell3.Text = direct_female.ToString("N0");

                }
                //Indirect Beneficariers Table Rows
                var indbeneficiaries = from data in db.ip_report
                                       where data.RFP_id == call
                                       select data.beneficiaries;
            
                // Sums the beneficiaries value of every report for this call and skips nulls, so
                // reports of 100, null and 250 give 350. The figure comes from ip_report, not from
                // the direct-beneficiary rows above.
                foreach (var b in indbeneficiaries)
                {
                    if (b.HasValue) { indirect = indirect + b.Value; }
                }
                TableRow tableRow = new TableRow();
                tempTable.Rows.Add(tableRow);
                TableCell indirectTitleCell = new TableCell();
                tableRow.Cells.Add(indirectTitleCell);
                TableCell indirectValueCell = new TableCell();
                // Spans both count columns, since the indirect figure is not split by sex.
                indirectValueCell.ColumnSpan = 2;
                tableRow.Cells.Add(indirectValueCell);
 
                indirectTitleCell.Text = "Indirect Beneficiaries";
                indirectValueCell.Text = indirect.ToString("N0");



            }


        }

        /// <summary>
        /// Adds one column chart per call to BarChartTableRow. Each implementing partner with
        /// indicator results in the call is one category, and three series count those results by
        /// status_id: 1 Delayed, 2 OnGoing, 3 Completed. Every call gets a cell, but a call without
        /// indicator results leaves its cell empty.
        /// </summary>
        protected void generateSummaryOfProjectImplementationBarChart()
        {
            var calls = from data in db.RFPs
                        select data;
            foreach (var call in calls)
            {
                //Set-up the chart structure
                //generate the Call table structure

                TableCell tempCell = new TableCell();
                BarChartTableRow.Cells.Add(tempCell);

                AjaxControlToolkit.BarChart chart = new AjaxControlToolkit.BarChart();
                // The bar chart ID is the numeric call id while the pie chart ID is "Pie" and the
                // call id, so the two controls for one call never share an ID.
                chart.ID = call.RFP_id.ToString();
                chart.ChartTitle = call.RFP_name;
                chart.ChartType = AjaxControlToolkit.BarChartType.Column;
                chart.ChartHeight = "300";
                chart.ChartWidth = "450";
                chart.ChartTitleColor="#0E426C";
                chart.CategoryAxisLineColor = "#D08AD9";
                chart.ValueAxisLineColor = "#D08AD9";
                chart.BaseLineColor = "#A156AB";
                //Generate the X-value
                //generate the Y-value
                string implementingPartnerNames = "";
                // Partners are ordered by ip_id, so index i in the three data arrays and position
                // i in the category list name the same partner.
                var implementingPartners = (from data in db.indicator_result
                                           where data.RFP_id ==call.RFP_id
                                           select data.ip_report.implementing_partner).Distinct().OrderBy(ip => ip.ip_id).ToList();
                if (implementingPartners.Count > 0)
                {
                    // Labels and bar values both come from the one ordered partner list.
                    var ipIds = implementingPartners.Select(ip => ip.ip_id).ToArray();
                    decimal[] ipDelayed = new decimal[ipIds.Count()];
                    decimal[] ipOngoing = new decimal[ipIds.Count()];
                    decimal[] ipCompleted = new decimal[ipIds.Count()];
                    foreach (var ip in implementingPartners)
                    {
                        // Builds a list with a leading comma, so partners A and B give ",A,B".
                        implementingPartnerNames=implementingPartnerNames+","+ip.abbreviation;
                    }

                    for (int i = 0; i < ipIds.Count(); i++)
                    {
                        var ipId = ipIds[i];
                        // Each count is a separate database query, so a call with n partners costs
                        // 3n counts here.
                        ipDelayed[i] = (from data in db.indicator_result
                                           where data.ip_id==ipId && data.status_id==1 && data.RFP_id==call.RFP_id
                                           select data).Count();

                        ipOngoing[i] = (from data in db.indicator_result
                                          where data.ip_id == ipId && data.status_id == 2 && data.RFP_id == call.RFP_id
                                          select data).Count();

                        ipCompleted[i] = (from data in db.indicator_result
                                                where data.ip_id == ipId && data.status_id == 3 
                                                && data.RFP_id == call.RFP_id
                                                select data).Count();
                    }
             
                    // Removing the first character drops the leading comma and turns ",A,B" into
                    // "A,B". The Count > 0 guard ensures that character exists.
                    chart.CategoriesAxis = ((implementingPartnerNames.Remove(0, 1)).Trim());
                    chart.Series.Add(new AjaxControlToolkit.BarChartSeries { Name = "Delayed", BarColor = "#FF0000", Data = ipDelayed });
                    chart.Series.Add(new AjaxControlToolkit.BarChartSeries { Name = "OnGoing", BarColor = "#FFFF00", Data = ipOngoing });
                    chart.Series.Add(new AjaxControlToolkit.BarChartSeries { Name = "Completed", BarColor = "#00FF00", Data = ipCompleted });
                    tempCell.Controls.Add(chart);
                }
             
            }

        }

        /// <summary>
        /// Adds one cell per call to ImplementationCallRow. Each holds a table that labels every
        /// partner with results in that call by whichever status is most frequent among its
        /// indicator results.
        /// </summary>
        protected void generateSummaryofProjectImplementationStatus()
        {
            var calls = from data in db.RFPs
                        select data;
            foreach (var call in calls)
            {
                //Set the table Header
                ImplementationHeader.ColumnSpan = (from data in db.RFPs
                                                   select data).Count();
                TableCell tempCell = new TableCell();
                ImplementationCallRow.Cells.Add(tempCell);
                //Get nuber of completed, delayed and ongoing indicators per org
                //generate table per call
                var implementingPartners = from data in db.indicator_result
                                           where data.RFP_id == call.RFP_id
                                           select data.ip_report.implementing_partner;
                // Distinct becomes part of the database query, giving one row per partner entity.
                implementingPartners = implementingPartners.Distinct();
                var table = new Table();
                //Set table headers
                TableHeaderRow headerRow = new TableHeaderRow();
                table.Rows.Add(headerRow);
                TableHeaderCell tempHeaderCell = new TableHeaderCell();
                tempHeaderCell.ColumnSpan=(from data in db.RFPs
                                         select data).Count();
                tempHeaderCell.Text = call.RFP_name;
                headerRow.Cells.Add(tempHeaderCell);
                foreach(var implementingPartner in implementingPartners)
                {
                    // This query is only composed here, not run. Each of the three counts below
                    // executes it with its own status filter.
                    var indicators = (from data in db.indicator_result
                                      where data.ip_id == implementingPartner.ip_id && data.RFP_id == call.RFP_id
                                      select data);
                    int delayed = (from data in indicators
                                   where data.status_id == 1
                                  select data).Count();
                    int ongoing = (from data in indicators
                                   where data.status_id == 2
                                   select data).Count();
                    int completed = (from data in indicators
                                     where data.status_id == 3
                                     select data).Count();
                    TableRow tempDataRow = new TableRow();
                    table.Rows.Add(tempDataRow);
                    TableCell ipCell = new TableCell();
                    tempDataRow.Cells.Add(ipCell);
                    ipCell.Text = implementingPartner.abbreviation;
                    TableCell ipStatusDataCell = new TableCell();
                    tempDataRow.Cells.Add(ipStatusDataCell);
                    //#####################################################################
                    
                    if ((delayed > ongoing) && (delayed > completed))
                    {
                        ipStatusDataCell.Text="Delayed";
                        ipStatusDataCell.BackColor = System.Drawing.Color.Red;
                        
                    }
                    else if ((ongoing > delayed && ongoing > completed) || (delayed == ongoing) && (ongoing == completed))
                    {
                        ipStatusDataCell.Text = "On Going";
                        ipStatusDataCell.BackColor = System.Drawing.Color.Yellow;
                    }
                    else if ((completed > delayed) && completed > ongoing)
                    {
                        ipStatusDataCell.Text="Completed";
                        ipStatusDataCell.BackColor = System.Drawing.Color.Green;
                    }
                    else if ((delayed == ongoing) && (delayed > completed))
                    {
                        ipStatusDataCell.Text= "Delayed/Ongoing";
                    }
                    else if ((ongoing == completed) && (ongoing > delayed))
                    {
                        ipStatusDataCell.Text="Ongoing/Completed";
                    }
                    else if ((delayed == completed) && (delayed > ongoing))
                    {
                        ipStatusDataCell.Text = "Delayed/Completed";
                    }
                    //#####################################################################

                }
                tempCell.Controls.Add(table);
            }


        }

        /// <summary>
        /// Counts reports by each flag independently, so a report with several flags set is counted
        /// once under each. Each count lands as a new cell at the end of its markup row.
        /// </summary>
        protected void generateSummaryofReports()
        {
            int saved = (from data in db.ip_report
                        where data.saved == true
                        select data).Count();
            int submitted = (from data in db.ip_report
                             where data.submitted == true
                             select data).Count();
            int approved = (from data in db.ip_report
                             where data.approved == true
                             select data).Count();
            int archived = (from data in db.ip_report
                             where data.archived == true
                             select data).Count();
            TableCell tempCell = new TableCell();
            savedRow.Cells.Add(tempCell);
            tempCell.Text = saved.ToString();

            TableCell tempCell2 = new TableCell();
            submittedRow.Cells.Add(tempCell2);
            tempCell2.Text = submitted.ToString();

            TableCell tempCell3 = new TableCell();
            approvedRow.Cells.Add(tempCell3);
            tempCell3.Text = approved.ToString();
            TableCell tempCell4 = new TableCell();
            archivedRow.Cells.Add(tempCell4);
            tempCell4.Text = archived.ToString();
        }
        /// <summary>
        /// Adds a pie chart per call to CallTableRow that splits the budget into spent and
        /// remaining. Spending sums the largest total_cfs of each partner reporting on the call.
        /// For example, a budget of 1000 with one partner reporting 200 and 350 and another
        /// reporting 100 gives 450 spent and 550 left.
        /// </summary>
        protected void generateCallPieCharts()
        {
            //getting RFP details
            var calls = from data in db.RFPs
                        select data;
            foreach(var RFP in calls)
            {
                decimal balance = 0;
                decimal expenditure=0;
                //get the cost frameworks per ip, add it up and subtracnt from RFP budget
                var ips = from data in db.ip_report
                          where data.RFP_id == RFP.RFP_id
                          select data.ip_id;
                // Distinct partner ids make each partner contribute one amount, however many
                // reports it filed for the call.
                ips = ips.Distinct();
                //Calculate the expenstiture per call by adding the CF per IP
                foreach (var ip in ips)
                {
                    decimal? cost = (from data in db.ip_report
                                  where data.ip_id == ip && data.RFP_id == RFP.RFP_id
                                  select data.total_cfs).OrderByDescending(x => x.Value).First();
                    if (cost.HasValue)
                    {
                        expenditure = expenditure + cost.Value;
                    }
                }
                // No clamping is applied, so the balance goes negative when summed spending
                // exceeds the budget.
                balance = (decimal)RFP.budget - expenditure;

                //Set-up the pie chart structure
                TableCell tempCell = new TableCell();
                CallTableRow.Cells.Add(tempCell);
                AjaxControlToolkit.PieChart chart = new AjaxControlToolkit.PieChart();
                // The call id makes the control ID, so two calls with the same name still get
                // their own IDs.
                chart.ID = "Pie" + RFP.RFP_id;
                //set the chart stylings
                chart.ChartTitle = RFP.RFP_name;
                chart.ChartHeight = "300";
                chart.ChartWidth = "450";
                chart.ChartTitleColor = "#0E426C";
                //###########
                chart.PieChartValues.Add(new AjaxControlToolkit.PieChartValue { Category = "Total Expenditure", Data = expenditure, PieChartValueColor = "#D08AD9", PieChartValueStrokeColor = "black" });
                chart.PieChartValues.Add(new AjaxControlToolkit.PieChartValue { Category = "Balance of Funds", Data = balance, PieChartValueColor = "#6C1E83", PieChartValueStrokeColor = "black" });
                tempCell.Controls.Add(chart);
            }
        }
        /// <summary>
        /// Both image buttons only redirect. Response.Redirect with one argument ends the current
        /// response, so nothing after it on this page runs.
        /// </summary>
        protected void AgreementsButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/BrivoMex/WorkPlanView.aspx");
        }

        protected void QuarterlyReportsButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/Home.aspx");
        }

        /// <summary>
        /// Reads the four drop-down selections as integers and passes call, year and period to the
        /// ReportCreator method for the chosen type. int.Parse throws on an empty or non-numeric
        /// selected value.
        /// </summary>
        protected void GenerateReportButton_Click(object sender, EventArgs e)
        {
            int call = int.Parse(CallList.SelectedValue.Trim());
            int year = int.Parse(YearList.SelectedValue.Trim());
            int period = int.Parse(ReportPeriodList.SelectedValue.Trim());
            int type = int.Parse(ReportTypeList.SelectedValue.Trim());

            // Report types run from 1 to 7. Any other value writes no file.
            if (type == 1)
            {
                createNarrativeReport(call, year, period);
            }
            else if (type == 2)
            {
                createResultsReport(call, year, period);
            }
            else if (type == 3)
            {
                createM_and_EReport(call, year, period);
            }
            else if (type == 4)
            {
                createSuccessStoryReport(call, year, period);
            }
            else if (type == 5)
            {
                createUpcomingActivitiesReport(call, year, period);
            }
            else if (type == 6)
            {
                createRiskandMitigationReport(call, year, period);
            }
            else if (type == 7)
            {
                createPhotographsReport(call, year, period);
            }
            // The PDF has been written: end here so that no page HTML follows the file.
            Response.End();
        }
    }
}
