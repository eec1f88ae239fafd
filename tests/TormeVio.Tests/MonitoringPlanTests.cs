/*
 * These tests exercise the monitoring plan pages in three steps: they seed rows straight into
 * PostgreSQL through SiteFixture.Scalar with $n placeholders, drive the pages with a Browser, and
 * then check both the scraped HTML and the database. NewSetup builds a separate call, year,
 * outcome, output, output indicator and partner for each test, and Plan adds activities to that
 * setup, so Plan always needs a Setup first. Names carry a random suffix, so assertions only match
 * rows made by the running test even though the database is shared. Grid, Row, Click and Button
 * find tables, rows, postback links and row buttons in the returned HTML with regular expressions.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace TormeVio.Tests;

/// <summary>The monitoring plan (/BrivoMex/): activities, their indicators, the work plan views and their services.</summary>
[Collection("site")]
public class MonitoringPlanTests
{
    /// <summary>
    /// The first 8 hex characters of a new Guid, used as a suffix so that names and ids made by
    /// earlier tests or runs against the same database do not match.
    /// </summary>
    static string U() => Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Ins turns a returned id into an int, while Count uses long because PostgreSQL returns
    /// count(*) as bigint.
    /// </summary>
    static int Ins(string sql, params object[] a) => Convert.ToInt32(SiteFixture.Scalar(sql, a));
    static long Count(string sql, params object[] a) => Convert.ToInt64(SiteFixture.Scalar(sql, a));

    /// <summary>A call with a year, an outcome, an output with one output indicator, and a partner listed on the call.</summary>
    record Setup(string U, int Rfp, string Call, int Year, int YearValue, int Outcome, string Output, int Indicator, int Ip, string Abbr);

    /// <summary>
    /// When ip is 0, a new partner is created. When ip is given, that existing partner is reused
    /// and only linked to the new call through implementing_partner_metadata.
    /// </summary>
    static Setup NewSetup(string call = null, int ip = 0)
    {
        string u = U();
        call ??= "Call " + u;
        int rfp = Ins("insert into rfp (rfp_name, budget) values ($1, 1000) returning rfp_id", call);
        // The year value falls between 2100 and 9099, which keeps test years apart from ordinary
        // ones.
        int yearValue = 2100 + Random.Shared.Next(7000);
        int year = Ins("insert into year (year) values ($1) returning year_id", yearValue);
        // The outcome id is given explicitly as max + 1, which is 1 when the table is empty.
        int outcome = Ins("insert into programme_outcome (outcome_id, name) select coalesce(max(outcome_id), 0) + 1, $1 from programme_outcome returning outcome_id", "Outcome " + u);
        SiteFixture.Scalar("insert into programme_output (output_id, outcome_id, name) values ($1, $2, $3)", "OP" + u, outcome, "Output " + u);
        // Indicator type 1 is the output indicator: it carries the text ids "OI"+u and "OP"+u, and
        // the tests look for these ids in grids.
        int indicator = Ins("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (1, $1, $2, $3) returning indicator_id", "OI" + u, "OP" + u, "Output indicator " + u);
        if (ip == 0) ip = Ins("insert into implementing_partner (outcome_id, name, abbreviation, region_id) values ($1, $2, $3, 1) returning ip_id", outcome, "Partner " + u, "P" + u);
        SiteFixture.Scalar("insert into implementing_partner_metadata (rfp_id, ip_id) values ($1, $2)", rfp, ip);
        // The abbreviation is read back rather than derived, because a reused partner, such as ip
        // 2, keeps its own abbreviation.
        string abbr = (string)SiteFixture.Scalar("select abbreviation from implementing_partner where ip_id = $1", ip);
        return new Setup(u, rfp, call, year, yearValue, outcome, "OP" + u, indicator, ip, abbr);
    }

    /// <summary>An activity (prerequisite, by SQL) reported in Q1 and Q3, linked to the given indicators.</summary>
    static int Plan(Setup s, string activity, params int[] indicators)
    {
        // The activity belongs to the setup's partner, call and year, with fixed officers and a
        // resource of 100.
        int plan = Ins("insert into monitoring_plan (ip_id, rfp_id, year_id, activity, programme_officer, ip_officer, resource_required) " +
            "values ($1, $2, $3, $4, 'Officer', 'Partner officer', 100) returning monitoring_plan_id", s.Ip, s.Rfp, s.Year, activity);
        // Report periods 1 and 3 are stored here, which is why the grid tests later expect
        // CheckBox1 and CheckBox3 to be checked and CheckBox2 not.
        SiteFixture.Scalar("insert into monitoring_data_collection_frequency_connector (monitoring_plan_id, report_period_id) values ($1, 1), ($1, 3)", plan);
        // Every linked indicator, process indicators included, is stored in the connector under
        // the setup's outcome and output.
        foreach (int i in indicators)
            SiteFixture.Scalar("insert into activity_indicator_connector (monitoring_plan_id, outcome_id, output_id, indicator_id) values ($1, $2, $3, $4)", plan, s.Outcome, s.Output, i);
        return plan;
    }

    /// <summary>
    /// Indicator type 2, with no output, is a process indicator, matched by name alone.
    /// </summary>
    static int ProcessIndicator(string name) => Ins("insert into indicator (indicator_type_id, name) values (2, $1) returning indicator_id", name);

    /// <summary>
    /// This creates an active user with the IP role tied to the given partner, stores the password
    /// as Base64 of its UTF-8 bytes, and logs in with the plain text.
    /// </summary>
    static Browser PartnerUser(int ip)
    {
        string email = "u" + U() + "@example.org";
        SiteFixture.Scalar("insert into \"user\" (roles, email, password, active, ip_id) values ('IP,', $1, $2, 1, $3)",
            email, Convert.ToBase64String(Encoding.UTF8.GetBytes("Pw12345!")), ip);
        return Browser.LoggedIn(email, "Pw12345!");
    }

    /// <summary>
    /// Builds the filter JSON the pages and the service read. For example, Filter(("Call", new[] {
    /// "X" })) gives {"DataCollection":[{"ColumnName":"Call","SelectedValue":["X"]}]}.
    /// </summary>
    static string Filter(params (string Column, string[] Values)[] f) =>
        JsonSerializer.Serialize(new { DataCollection = f.Select(x => new { ColumnName = x.Column, SelectedValue = x.Values }) });

    /// <summary>The html of the table whose id ends with the given name.</summary>
    static string Grid(string html, string id) => Regex.Match(html, "<table[^>]*id=\"[^\"]*_" + id + "\".*?</table>", RegexOptions.Singleline).Value;

    /// <summary>
    /// The lookahead stops a match from crossing into another &lt;tr&gt;, so each match is a single
    /// innermost row; First returns the first row containing the text and throws if there is none.
    /// </summary>
    static string Row(string html, string text) =>
        Regex.Matches(html, "<tr[^>]*>((?!<tr).)*?</tr>", RegexOptions.Singleline).First(m => m.Value.Contains(text)).Value;

    /// <summary>Posts back a link (by text) of the row showing rowText, or of the whole page.</summary>
    static void Click(Browser b, string text, string rowText = null, Dictionary<string, string> fields = null)
    {
        // The link text is used inside a regular expression, so it must be matched as written,
        // with no special characters.
        string link = Regex.Match(rowText == null ? b.Html : Row(b.Html, rowText), "<a[^>]*>" + text + "</a>").Value;
        // The href is HTML-decoded first, so that encoded quotes around the event target and
        // argument of __doPostBack or WebForm_PostBackOptions can be captured.
        var args = Regex.Match(WebUtility.HtmlDecode(link), @"(?:__doPostBack|WebForm_PostBackOptions)\(['""]([^'""]*)['""],\s*['""]([^'""]*)['""]");
        b.Post(fields ?? new(), eventTarget: args.Groups[1].Value, eventArgument: args.Groups[2].Value);
    }

    /// <summary>The name of the submit button (by its id) in the row showing rowText.</summary>
    static string Button(string html, string rowText, string id) => Regex.Match(Row(html, rowText), "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;

    /// <summary>
    /// The box name must end just before a quote in an input tag, and the word checked must follow
    /// within that same tag.
    /// </summary>
    static bool Checked(string row, string box) => Regex.IsMatch(row, "<input[^>]*" + box + "\"[^>]*checked");

    [Fact]
    public void AddingAnActivityStoresItWithItsQuartersAndGoesOnToItsIndicators()
    {
        var s = NewSetup();
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/New_Data.aspx");
        // The activity panel starts hidden; its cancel button shows it again only on the client,
        // through onclick, and a CancelBtn postback hides it once more.
        Assert.Matches("id=\"[^\"]*Panel1\"[^>]*display:none", b.Html);
        Assert.Matches("CancelActivityBtn\"[^>]*onclick=\"[^\"]*Panel1[^\"]*block", b.Html);
        b.Post(new(), "CancelBtn");
        Assert.Matches("id=\"[^\"]*Panel1\"[^>]*display:none", b.Html);

        // Posting with RFPList as the event target imitates its auto-postback, which must fill
        // IPList with the partners of that call.
        b.Post(new() { ["RFPList"] = s.Rfp.ToString() }, eventTarget: "RFPList");
        // The two alternatives accept value and title in either order.
        Assert.Matches("<option[^>]*value=\"" + s.Ip + "\"[^>]*title=\"Partner " + s.U + "\"|<option[^>]*title=\"Partner " + s.U + "\"[^>]*value=\"" + s.Ip + "\"", b.Html);
        b.Post(new()
        {
            ["IPList"] = s.Ip.ToString(), ["ActivityTextBox"] = "Activity " + s.U, ["ProgrammeOfficerTextBox"] = "Officer",
            ["IPOfficerTextBox"] = "Partner officer", ["YearList"] = s.Year.ToString(), ["ResourceTextBox"] = "250.50",
            ["FrequencyCheckBoxList$0"] = "1", ["FrequencyCheckBoxList$2"] = "3",
        }, "AddIndicatorBtn");

        // The row is found by all its posted fields, including the decimal resource of 250.50,
        // which proves every field was stored.
        int plan = Ins("select monitoring_plan_id from monitoring_plan where activity = $1 and ip_id = $2 and rfp_id = $3 and year_id = $4 and resource_required = 250.50",
            "Activity " + s.U, s.Ip, s.Rfp, s.Year);
        Assert.EndsWith("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan, b.Url);
        // string_agg ordered by period id makes the expected text exactly "1,3".
        Assert.Equal("1,3", SiteFixture.Scalar("select string_agg(report_period_id::text, ',' order by report_period_id) from monitoring_data_collection_frequency_connector where monitoring_plan_id = $1", plan));
    }

    /// <summary>Chooses outcome, output and output indicator on the indicator page, as the lists post back.</summary>
    static void ChooseOutputIndicator(Browser b, Setup s)
    {
        // Each list posts back in turn, because each one fills the next, so the outcome, output
        // and indicator must be chosen in this order.
        b.Post(new() { ["OutcomeList"] = s.Outcome.ToString() }, eventTarget: "OutcomeList");
        Assert.Contains("title=\"Outcome " + s.U + "\"", b.Html);
        b.Post(new() { ["OutputList"] = s.Output }, eventTarget: "OutputList");
        Assert.Contains("title=\"Output " + s.U + "\"", b.Html);
        b.Post(new() { ["IndicatorList"] = s.Indicator.ToString() }, eventTarget: "IndicatorList");
        Assert.Contains("title=\"Output indicator " + s.U + "\"", b.Html);
    }

    [Fact]
    public void AnOutputIndicatorIsLinkedToTheActivityOnceOnly()
    {
        var s = NewSetup();
        int plan = Plan(s, "Activity " + s.U);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan);
        Assert.Contains("Activity " + s.U, Grid(b.Html, "ActivityDetailsView"));
        ChooseOutputIndicator(b, s);
        // The same output indicator is saved twice, and the second save must be refused with a
        // message, leaving one connector row.
        b.Post(new(), "SaveIndicatorBtn");
        Assert.Contains("Data Has been saved", b.Html);
        Assert.Contains("OI" + s.U, Grid(b.Html, "IndicatorGridView"));
        b.Post(new(), "SaveIndicatorBtn");
        Assert.Contains("already has that indicator", b.Html);
        Assert.Equal(1, Count("select count(*) from activity_indicator_connector where monitoring_plan_id = $1 and indicator_id = $2 and output_id = $3", plan, s.Indicator, s.Output));
    }

    [Fact]
    public void AProcessIndicatorIsReusedByNameOrElseCreated()
    {
        var s = NewSetup();
        int plan = Plan(s, "Activity " + s.U);
        int existing = ProcessIndicator("Process " + s.U);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan);
        // Only an outcome is chosen, so the save relies on the process indicator text alone.
        b.Post(new() { ["OutcomeList"] = s.Outcome.ToString() }, eventTarget: "OutcomeList");
        b.Post(new() { ["ProcessIndicatorTextBox"] = "Process " + s.U }, "SaveIndicatorBtn");
        Assert.Contains("Data Has been saved", b.Html);
        b.Post(new() { ["ProcessIndicatorTextBox"] = "New process " + s.U }, "SaveIndicatorBtn");
        Assert.Contains("Data Has been saved", b.Html);

        // Saving an existing name must reuse that indicator rather than insert a copy, while a new
        // name must create a type 2 indicator with no output.
        Assert.Equal(1, Count("select count(*) from indicator where name = $1", "Process " + s.U));
        Assert.Equal(1, Count("select count(*) from activity_indicator_connector where monitoring_plan_id = $1 and indicator_id = $2", plan, existing));
        Assert.Equal(1, Count("select count(*) from activity_indicator_connector c join indicator i using (indicator_id) where c.monitoring_plan_id = $1 " +
            "and i.name = $2 and i.indicator_type_id = 2 and i.output_id is null", plan, "New process " + s.U));
    }

    [Fact]
    public void TheValidatorRefusesNeitherOrBothIndicators()
    {
        var s = NewSetup();
        int plan = Plan(s, "Activity " + s.U);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan);
        b.Post(new() { ["OutcomeList"] = s.Outcome.ToString() }, eventTarget: "OutcomeList");
        // The first save has neither indicator and the second has both; both saves must be refused
        // and leave no connector rows and no new indicator.
        b.Post(new(), "SaveIndicatorBtn");
        Assert.DoesNotContain("Data Has been saved", b.Html);
        ChooseOutputIndicator(b, s);
        b.Post(new() { ["ProcessIndicatorTextBox"] = "Process " + s.U }, "SaveIndicatorBtn");
        Assert.DoesNotContain("Data Has been saved", b.Html);
        Assert.Equal(0, Count("select count(*) from activity_indicator_connector where monitoring_plan_id = $1", plan));
        Assert.Equal(0, Count("select count(*) from indicator where name = $1", "Process " + s.U));
    }

    [Fact]
    public void TheActivityIsEditedAndDeletedOnItsIndicatorPage()
    {
        var s = NewSetup();
        int plan = Plan(s, "Activity " + s.U, s.Indicator);
        var b = Browser.LoggedIn();
        // Without an activity id, the page shows an access message instead of the editor.
        b.Get("BrivoMex/AddNewIndicatorToActivity.aspx");
        Assert.Contains("You Cannot Access This Page", b.Html);

        b.Get("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan);
        Click(b, "Edit");
        // The edit box is found by its current value, and its posted name is taken so the new text
        // can be sent under it.
        string box = Regex.Match(Regex.Match(b.Html, "<input[^>]*value=\"Activity " + s.U + "\"[^>]*>").Value, "name=\"([^\"]*)\"").Groups[1].Value;
        Click(b, "Update", fields: new() { [box] = "Changed " + s.U });
        Assert.Equal("Changed " + s.U, SiteFixture.Scalar("select activity from monitoring_plan where monitoring_plan_id = $1", plan));
        Click(b, "Delete");
        Assert.Contains("Activity Has been deleted", b.Html);
        Assert.Equal(0, Count("select count(*) from monitoring_plan where monitoring_plan_id = $1", plan));
    }

    [Fact]
    public void TheAutocompleteServiceListsProcessIndicatorsContainingTheText()
    {
        var s = NewSetup();
        ProcessIndicator("Train teachers " + s.U);
        // Renaming the output indicator puts the suffix into its name too, so the single expected
        // result shows that output indicators are left out of the list.
        SiteFixture.Scalar("update indicator set name = $1 where indicator_id = $2", "Output " + s.U, s.Indicator);
        var b = Browser.LoggedIn();
        // The ASMX method is called with a JSON body, and its JSON answer wraps the array in a "d"
        // property.
        b.Send(new HttpRequestMessage(HttpMethod.Post, Browser.Base + "BrivoMex/Classes/AutoComplete.asmx/AutoCompleteAjaxRequest")
        {
            Content = new StringContent("{\"prefixText\":\"" + s.U + "\",\"count\":10}", Encoding.UTF8, "application/json"),
        });
        var names = JsonDocument.Parse(b.Html).RootElement.GetProperty("d").EnumerateArray().Select(e => e.GetString());
        Assert.Equal(new[] { "Train teachers " + s.U }, names);
    }

    [Fact]
    public void TheFilterServiceReturnsDistinctValuesNarrowedByTheChosenOnes()
    {
        var a = NewSetup();
        var c = NewSetup();
        Plan(a, "Activity " + a.U, a.Indicator);
        Plan(c, "Activity " + c.U, c.Indicator);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/Service1.svc/data?ColumnName=year&AlreadySelectedValue=");
        Assert.Equal("application/json", b.Response.Content.Headers.ContentType.MediaType);
        var years = JsonDocument.Parse(b.Html).RootElement.EnumerateArray().Select(e => e.GetProperty("Id").GetString()).ToList();
        Assert.Contains(a.YearValue.ToString(), years);
        Assert.Contains(c.YearValue.ToString(), years);

        // Narrowing by a's call must leave only a's year, written as Id and Value.
        b.Get("BrivoMex/Service1.svc/data?ColumnName=year&AlreadySelectedValue=" + Uri.EscapeDataString(Filter(("Call", new[] { a.Call }))));
        Assert.Equal("[{\"Id\":\"" + a.YearValue + "\",\"Value\":\"" + a.YearValue + "\"}]", b.Html);
    }

    [Fact]
    public void TheWorkPlanShowsThePartnersOwnPlanAndTheFilteredWholePlan()
    {
        var a = NewSetup();
        var c = NewSetup();
        Plan(a, "Activity " + a.U, a.Indicator);
        Plan(c, "Activity " + c.U, c.Indicator);
        var b = PartnerUser(a.Ip);
        b.Get("BrivoMex/WorkPlanView.aspx");
        // The partner grid must hold only this partner's plan, while the whole plan shows every
        // partner's plan.
        string mine = Grid(b.Html, "IPWorkPlanGridView"), all = Grid(b.Html, "WorkPlanGridView");
        Assert.Contains("Activity " + a.U, mine);
        Assert.DoesNotContain("Activity " + c.U, mine);
        Assert.Contains("Activity " + c.U, all);
        string row = Row(all, "Activity " + a.U);
        Assert.True(Checked(row, "CheckBox1") && !Checked(row, "CheckBox2") && Checked(row, "CheckBox3"));
        Assert.Contains("OI" + a.U, row);
        // The filter header for Call may have its class and alt attributes in either order.
        Assert.Matches("<th[^>]*class=\"filter\"[^>]*alt=\"Call\"|<th[^>]*alt=\"Call\"[^>]*class=\"filter\"", all);
        Assert.Contains("Scripts/filter.js", b.Html);

        // Refresh reads the filter from hndSelectedValue; filtering by a's abbreviation drops c's
        // row and marks the header with filterExist.
        b.Post(new() { ["hndSelectedValue"] = Filter(("abbreviation", new[] { a.Abbr })) }, "Refresh");
        all = Grid(b.Html, "WorkPlanGridView");
        Assert.Contains("Activity " + a.U, all);
        Assert.DoesNotContain("Activity " + c.U, all);
        Assert.Matches("<th[^>]*class=\"filterExist\"", all);
    }

    [Fact]
    public void TheWorkPlanPrintsExportsAndOpensAnActivity()
    {
        var s = NewSetup();
        int plan = Plan(s, "Activity " + s.U, s.Indicator);
        var b = PartnerUser(s.Ip);
        b.Get("BrivoMex/WorkPlanView.aspx");
        // The print buttons post back; the whole plan is printed by a script that writes the
        // activity into printWin and then prints it.
        b.Post(new(), "IPWorkPlanPrintBtn");
        Assert.Contains("Activity " + s.U, Grid(b.Html, "IPWorkPlanGridView"));
        b.Post(new(), "PrintWorkPlanBtn");
        Assert.Matches("printWin\\.document\\.write\\(\"[^\"]*Activity " + s.U + "[^\"]*\"\\);printWin\\.document\\.close\\(\\);printWin\\.focus\\(\\);printWin\\.print\\(\\)", b.Html);

        Click(b, "Edit", "Activity " + s.U);
        Assert.EndsWith("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + plan, b.Url);
        b.Get("BrivoMex/WorkPlanView.aspx");
        // The Excel export must answer with the ms-excel media type and a Test.xls attachment that
        // holds the activity.
        b.Post(new(), "ExcelExportButton");
        Assert.Equal("application/ms-excel", b.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains("Test.xls", b.Response.Content.Headers.ContentDisposition.ToString());
        Assert.Contains("Activity " + s.U, b.Html);
    }

    [Fact]
    public void DeletingAnActivityRemovesOnlyItsUnusedProcessIndicators()
    {
        var s = NewSetup();
        // The first activity links an unused process indicator and the output indicator; the
        // second links a process indicator that has a reported result.
        int unused = ProcessIndicator("Unused " + s.U), reported = ProcessIndicator("Reported " + s.U);
        int first = Plan(s, "First " + s.U, unused, s.Indicator), second = Plan(s, "Second " + s.U, reported);
        // An ip_report for the same partner, period, year and call is added before the
        // indicator_result of the reported indicator.
        SiteFixture.Scalar("insert into ip_report (ip_id, report_period_id, year_id, rfp_id, report_status_id) values ($1, 1, $2, $3, 1)", s.Ip, s.Year, s.Rfp);
        SiteFixture.Scalar("insert into indicator_result (indicator_id, ip_id, report_period_id, year_id, rfp_id, result) values ($1, $2, 1, $3, $4, 'done')", reported, s.Ip, s.Year, s.Rfp);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/WorkPlanView.aspx");
        // The grid is read again before the second delete, because each postback returns a new
        // page.
        b.Post(new(), Button(Grid(b.Html, "WorkPlanGridView"), "First " + s.U, "DelBtn"));
        b.Post(new(), Button(Grid(b.Html, "WorkPlanGridView"), "Second " + s.U, "DelBtn"));

        Assert.DoesNotContain(s.U, Grid(b.Html, "WorkPlanGridView"));
        Assert.Equal(0, Count("select count(*) from monitoring_plan where monitoring_plan_id in ($1, $2)", first, second));
        Assert.Equal(0, Count("select count(*) from activity_indicator_connector where monitoring_plan_id in ($1, $2)", first, second));
        Assert.Equal(0, Count("select count(*) from monitoring_data_collection_frequency_connector where monitoring_plan_id in ($1, $2)", first, second));
        Assert.Equal(0, Count("select count(*) from indicator where indicator_id = $1", unused));
        // After both deletes, only the unused process indicator is gone, while the reported one
        // and the output indicator remain.
        Assert.Equal(2, Count("select count(*) from indicator where indicator_id in ($1, $2)", reported, s.Indicator));
    }

    [Fact]
    public void TheFilterBecomesInClausesOverTheChosenColumns()
    {
        // The apostrophe in a's call name checks that a value with a quote still matches inside
        // the generated IN clause.
        var a = NewSetup("O'Call " + U());
        var c = NewSetup();
        Plan(a, "First " + a.U, a.Indicator);
        Plan(c, "Second " + c.U, c.Indicator);
        // The second activity is moved to a's year; the third, under a new call for c's partner,
        // keeps its own year, so the year filter is what excludes it.
        SiteFixture.Scalar("update monitoring_plan set year_id = $1 where activity = $2", a.Year, "Second " + c.U);
        var third = NewSetup(c.Call + " 3", c.Ip);
        Plan(third, "Third " + third.U, third.Indicator);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/WorkPlanView.aspx");
        b.Post(new() { ["hndSelectedValue"] = Filter(("Call", new[] { a.Call, c.Call, third.Call }), ("year", new[] { a.YearValue.ToString() })) }, "Refresh");
        string all = Grid(b.Html, "WorkPlanGridView");
        Assert.Contains("First " + a.U, all);
        Assert.Contains("Second " + c.U, all);
        Assert.DoesNotContain("Third " + third.U, all);
        // Counting DelBtn names shows that exactly two rows survive the filter.
        Assert.Equal(2, Regex.Matches(all, "\\$DelBtn\"").Count);
    }

    [Fact]
    public void TheMonitoringPlanPageFiltersOpensAndDeletesActivities()
    {
        var a = NewSetup();
        var c = NewSetup();
        int first = Plan(a, "First " + a.U, a.Indicator), second = Plan(c, "Second " + c.U, c.Indicator);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/Default.aspx");
        Assert.True(Checked(Row(Grid(b.Html, "MonitoringGridView"), "First " + a.U), "CheckBox3"));
        // Deleting the second activity must not remove its output indicator.
        Click(b, "Delete", "Second " + c.U);
        Assert.Equal(0, Count("select count(*) from monitoring_plan where monitoring_plan_id = $1", second));
        Assert.Equal(1, Count("select count(*) from indicator where indicator_id = $1", c.Indicator));

        b.Post(new() { ["hndSelectedValue"] = Filter(("output_id", new[] { a.Output })) }, "Refresh");
        string all = Grid(b.Html, "MonitoringGridView");
        Assert.Contains("First " + a.U, all);
        // After filtering by a's output, a single Delete link means that only the first activity's
        // row is left.
        Assert.Single(Regex.Matches(all, ">Delete</a>"));
        Click(b, "Indicators", "First " + a.U);
        Assert.EndsWith("BrivoMex/AddNewIndicatorToActivity.aspx?activity=" + first, b.Url);
    }

    [Fact]
    public void TheTestPageListsThePlanOfPartnerTwo()
    {
        var s = NewSetup();
        // Partner 2 is inserted with a fixed id, unless one already exists.
        SiteFixture.Scalar("insert into implementing_partner (ip_id, outcome_id, name, abbreviation, region_id) values (2, $1, 'Partner two', 'P2', 1) on conflict do nothing", s.Outcome);
        // Moving the ip_id sequence to the current maximum keeps later partners made by NewSetup
        // from clashing with the fixed id 2.
        SiteFixture.Scalar("select setval(pg_get_serial_sequence('implementing_partner', 'ip_id'), (select max(ip_id) from implementing_partner))");
        var two = NewSetup(ip: 2);
        Plan(two, "Activity of two " + two.U, two.Indicator);
        Plan(s, "Activity " + s.U, s.Indicator);
        var b = Browser.LoggedIn();
        b.Get("BrivoMex/Test.aspx");
        // The test page must list the plan of partner 2 and leave out the plan of any other
        // partner.
        Assert.Contains("Activity of two " + two.U, b.Html);
        Assert.DoesNotContain("Activity " + s.U, b.Html);
    }
}
