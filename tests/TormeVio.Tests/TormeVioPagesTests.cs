/*
 * Checks the account, user, profile and dashboard pages and the dashboard's PDF reports. Each test
 * writes its own rows by SQL under a fresh eight-character suffix, drives the site through
 * Browser, and checks text on the page, in the PDFs, in the mails and in the rows. NewCall builds
 * a full call with its own partners. Report and Results add already-submitted reports and
 * indicator results, so that the dashboard's totals and status labels can be predicted from the
 * inserted numbers.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TormeVio.Tests;

/// <summary>Account pages, users, profile, dashboard and its PDF reports (src/TormeVio).</summary>
[Collection("site")]
public class TormeVioPagesTests
{
    static string U() => Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Converts the first column of the first row to an int, for inserts that end in returning.
    /// </summary>
    static int Ins(string sql, params object[] a) => Convert.ToInt32(SiteFixture.Scalar(sql, a));
    /// <summary>
    /// Base64 of the UTF-8 bytes, the form in which the password column is compared in these tests.
    /// </summary>
    static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

    /// <summary>
    /// Inserts an active user with a unique address and returns that address for logging in.
    /// </summary>
    static string NewUser(string roles, string password, string first = "First")
    {
        string email = "u" + U() + "@example.org";
        SiteFixture.Scalar("insert into \"user\" (email, roles, password, first_name, last_name, active) values ($1,$2,$3,$4,'Last',1)",
            email, roles, B64(password), first);
        return email;
    }

    /// <summary>The html between two markers (the dashboard's section headings).</summary>
    static string Section(string html, string from, string to)
    {
        // The end marker is searched only after the start marker. The test fails if either is
        // missing or they come in the wrong order.
        int i = html.IndexOf(from), j = html.IndexOf(to, i + 1);
        Assert.True(i >= 0 && j > i, "section " + from);
        return html[i..j];
    }

    /// <summary>A call with a year, an outcome, an output and one partner per abbreviation (listed on the call).</summary>
    record Call(int Id, string Name, int Year, int Indicator, int[] Ips, string[] Abbr);

    /// <summary>
    /// Builds a call whose partners belong to none of the other calls' data, so this call's
    /// dashboard rows hold only what the test inserts.
    /// </summary>
    static Call NewCall(int partners, decimal budget = 1000)
    {
        string u = U();
        // The outcome id is computed inside the insert as the current maximum plus one.
        int outcome = Ins("insert into programme_outcome (outcome_id, name) select coalesce(max(outcome_id), 0) + 1, $1 from programme_outcome returning outcome_id", "Outcome " + u);
        SiteFixture.Scalar("insert into programme_output (output_id, outcome_id, name) values ($1, $2, $3)", "OP" + u, outcome, "Output " + u);
        int indicator = Ins("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (1, $1, $1, $2) returning indicator_id", "OP" + u, "Indicator " + u);
        int rfp = Ins("insert into rfp (rfp_name, budget) values ($1, $2) returning rfp_id", "Call" + u, budget);
        // Every call gets a new year row. All of them hold 2031, but their year_ids differ and
        // keep each call's reports apart.
        int year = Ins("insert into year (year) values (2031) returning year_id");
        // Abbreviations "P1" plus u, "P2" plus u, and so on. Partners are created in region 1,
        // with the abbreviation as the name as well.
        var abbr = Enumerable.Range(1, partners).Select(i => "P" + i + u).ToArray();
        var ips = abbr.Select(a => Ins("insert into implementing_partner (outcome_id, name, abbreviation, region_id) values ($1, $2, $2, 1) returning ip_id", outcome, a)).ToArray();
        foreach (int ip in ips) SiteFixture.Scalar("insert into implementing_partner_metadata (rfp_id, ip_id) values ($1, $2)", rfp, ip);
        return new Call(rfp, "Call" + u, year, indicator, ips, abbr);
    }

    /// <summary>
    /// Inserts a saved and submitted report (flags 1, 1, 0, 0) with status 1. When rfp is 0 the
    /// call's own id is used; a nonzero rfp files the report under another call.
    /// </summary>
    static void Report(Call c, int ip, int period, string text = null, decimal cfs = 0, int beneficiaries = 0, int rfp = 0) =>
        SiteFixture.Scalar("insert into ip_report (ip_id, report_period_id, year_id, rfp_id, report_status_id, project_context, total_cfs, beneficiaries, saved, submitted, approved, archived) " +
            "values ($1, $2, $3, $4, 1, $5, $6, $7, 1, 1, 0, 0)", ip, period, c.Year, rfp == 0 ? c.Id : rfp, text ?? "", cfs, beneficiaries);

    /// <summary>
    /// Inserts count results with one status for a partner, period and call. A count of 0 inserts
    /// nothing.
    /// </summary>
    static void Results(Call c, int ip, int period, int status, int count, int rfp = 0)
    {
        for (int i = 0; i < count; i++)
            SiteFixture.Scalar("insert into indicator_result (indicator_id, ip_id, report_period_id, year_id, rfp_id, result, status_id) values ($1, $2, $3, $4, $5, 'r', $6)",
                c.Indicator, ip, period, c.Year, rfp == 0 ? c.Id : rfp, status);
    }

    [Fact]
    public void ForgotPasswordMailsAKnownAddressAndRefusesAnUnknownOne()
    {
        string email = NewUser("IP,", "Forgot-" + U());
        // Reads the stored password back and decodes it, so the mail can be checked for the exact
        // text.
        string password = Encoding.UTF8.GetString(Convert.FromBase64String((string)SiteFixture.Scalar("select password from \"user\" where email = $1", email)));
        var b = new Browser();
        b.Get("Account/Forgot.aspx");
        b.Post(new() { ["EmailTX"] = email }, "GetPWordButton");
        Assert.Contains("check your inbox", b.Html);
        Assert.Contains(SiteFixture.Mails(email), m => m.Contains("Password: " + password));
        // An unknown address is refused on the page.
        b.Post(new() { ["EmailTX"] = "nobody" + U() + "@example.org" }, "GetPWordButton");
        Assert.Contains("not in the database", b.Html);
    }

    [Fact]
    public void AdministratorRegistersAUserFromTheUsersPage()
    {
        // Provides a partner to pick in ProjectListBox.
        var c = NewCall(1);
        string email = "new" + U() + "@example.org";
        var b = Browser.LoggedIn();
        b.Get("Users.aspx");
        b.Post(new(), "AddUserButton");
        Assert.EndsWith("Account/Register.aspx", b.Url);
        var form = new Dictionary<string, string>
        {
            ["FirstNameTextBox"] = "Ann", ["LastNameTextBox"] = "Reg", ["EmailTextBox"] = email, ["RegionListBox"] = "2",
            ["ProjectListBox"] = c.Ips[0].ToString(), ["RolesListBox"] = "2", ["PasswordTextBox1"] = "Reg-1234",
            ["PasswordTextBox2"] = "Reg-1234", ["ActiveList"] = "True", ["SendEmailNotificationList"] = "False",
        };
        b.Post(form, "AddUserButton");
        Assert.Contains("has been added", b.Html);
        // The form's role 2 is stored as "IP,", and region 2 as "2,". Active "True" becomes 1 and
        // notifications "False" become 0. The password is stored in Base64.
        Assert.Equal($"IP,|2,|{c.Ips[0]}|1|0|{B64("Reg-1234")}", SiteFixture.Scalar(
            "select roles || '|' || region || '|' || ip_id || '|' || active || '|' || send_email || '|' || password from \"user\" where email = $1", email));
        Assert.Contains(SiteFixture.Mails(email), m => m.Contains("Hello Ann") && m.Contains("Password: Reg-1234"));
        // Posting the same form again is refused, and only one row exists for that address.
        b.Post(form, "AddUserButton");
        Assert.Contains("already been added", b.Html);
        Assert.Equal(1L, SiteFixture.Scalar("select count(*) from \"user\" where email = $1", email));
    }

    [Fact]
    public void UsersPageListsUsersAndEditsOne()
    {
        string first = "Ed" + U();
        string email = NewUser("IP,", "Users-1234", first);
        var b = Browser.LoggedIn();
        b.Get("Users.aspx");
        // The tempered token stops at any </tr>, so the match starts at the row that contains the
        // address.
        var row = Regex.Match(b.Html, "<tr[^>]*>(?:(?!</tr>).)*" + Regex.Escape(email), RegexOptions.Singleline).Value;
        string edit = Regex.Match(row, @"Edit\$\d+").Value;
        // Sends the row's Edit$n argument to the grid, which puts that row into edit mode.
        b.Post(new(), eventTarget: "ctl00$MainContent$GridView1", eventArgument: edit);
        // The first-name box is found by its current value, since the edit row's field names carry
        // generated ids.
        string input = Regex.Match(Regex.Match(b.Html, "<input[^>]*value=\"" + first + "\"[^>]*>").Value, "name=\"([^\"]+)\"").Groups[1].Value;
        string update = Regex.Match(b.Html, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">Update").Groups[1].Value;
        // Unchecked boxes send nothing, so every enabled checked box is reposted as "on". Without
        // this the update would clear them; the check below expects active still to be 1.
        var form = Regex.Matches(b.Html, "<input (?![^>]*disabled)[^>]*type=\"checkbox\"[^>]*name=\"([^\"]+)\"[^>]*checked").ToDictionary(m => m.Groups[1].Value, m => "on");
        form[input] = "Edited" + first;
        b.Post(form, eventTarget: update);
        Assert.Equal("Edited" + first + "|1", SiteFixture.Scalar("select first_name || '|' || active from \"user\" where email = $1", email));
        Assert.Contains("Edited" + first, b.Html);
    }

    [Fact]
    public void MyProfileShowsAndSavesNamesAndPassword()
    {
        string email = NewUser("IP,", "Profile-1", "Prof" + U());
        var b = Browser.LoggedIn(email, "Profile-1");
        b.Get("MyProfile.aspx");
        Assert.Contains(SiteFixture.Scalar("select first_name from \"user\" where email = $1", email).ToString(), b.Html);
        b.Post(new() { ["FirstNameTextBox"] = "Newfirst", ["LastNameTextBox"] = "Newlast", ["PasswordTextBox1"] = "Profile-2", ["PasswordTextBox2"] = "Profile-2" }, "SaveButton");
        Assert.EndsWith("MyProfile.aspx", b.Url);
        Assert.Contains("Newfirst", b.Html);
        Assert.Equal("Newfirst|Newlast", SiteFixture.Scalar("select first_name || '|' || last_name from \"user\" where email = $1", email));
        // The new password is accepted, because logging in with it lands on Default.aspx.
        Assert.EndsWith("Default.aspx", Browser.LoggedIn(email, "Profile-2").Url);
    }

    [Fact]
    public void DashboardShowsEachCallsFiguresAndTheReportPanelOnlyToAdministrators()
    {
        var c = NewCall(2);
        // The expected pie figures follow from these rows. 650 is partner 0's Q2 amount 450 plus
        // partner 1's 200, so the Q1 amount of 300 is not added. The balance is 1000 − 650 = 350.
        Report(c, c.Ips[0], 1, cfs: 300, beneficiaries: 7);
        Report(c, c.Ips[0], 2, cfs: 450);
        Report(c, c.Ips[1], 1, cfs: 200, beneficiaries: 9);
        foreach (var (ip, male, female) in new[] { (c.Ips[0], 3, 4), (c.Ips[1], 5, 6) })
            SiteFixture.Scalar("insert into ip_direct_beneficiary (ip_id, report_period_id, year_id, rfp_id, beneficiary_id, male, female) values ($1, 1, $2, $3, 1, $4, $5)",
                ip, c.Year, c.Id, male, female);
        // A Q2 row with one female raises the female total to 4 + 6 + 1 = 11. The male total stays
        // at 3 + 5 = 8.
        SiteFixture.Scalar("insert into ip_direct_beneficiary (ip_id, report_period_id, year_id, rfp_id, beneficiary_id, female) values ($1, 2, $2, $3, 1, 1)", c.Ips[0], c.Year, c.Id);
        // A second call with the same name and budget 10 has no reports, so its balance is 10.00.
        Ins("insert into rfp (rfp_name, budget) values ($1, 10) returning rfp_id", c.Name);
        // Partner 0 gets two results of status 1, so it shows "Delayed" with a count of 2. Partner
        // 1 gets one result of status 3 and shows "Completed" with a count of 1.
        Results(c, c.Ips[0], 1, 1, 2);
        Results(c, c.Ips[1], 1, 3, 1);

        var b = Browser.LoggedIn();
        b.Get("Default.aspx");
        Assert.Contains("GenerateReportButton", b.Html);
        string ips = Section(b.Html, "Implementing partners per call", "Expenditure against budget");
        Assert.Matches(Regex.Escape(c.Name) + "(?:(?!</table>).)*" + c.Abbr[0], ips.Replace("\n", ""));
        Assert.Contains(c.Abbr[1], ips);
        string pie = Section(b.Html, "Expenditure against budget", "<h3>Reports");
        Assert.Contains(c.Name, pie);
        Assert.Contains("Total Expenditure: 650.00", pie);
        Assert.Contains("Balance of Funds: 350.00", pie);
        Assert.Contains("Balance of Funds: 10.00", pie);
        foreach (var (row, column) in new[] { ("Saved", "saved"), ("Submitted", "submitted"), ("Approved", "approved"), ("Archived", "archived") })
            Assert.Matches(row + @"</td>\s*<td>" + SiteFixture.Scalar($"select count(*) from ip_report where {column} = 1") + "</td>", b.Html);
        string status = Section(b.Html, "Project implementation status", "<h3>Beneficiaries");
        Assert.Matches(c.Abbr[0] + @"</td>\s*<td[^>]*>Delayed</td>", status);
        Assert.Matches(c.Abbr[1] + @"</td>\s*<td[^>]*>Completed</td>", status);
        Assert.Contains($"Delayed {c.Abbr[0]}: 2<", status);
        Assert.Contains($"Completed {c.Abbr[1]}: 1<", status);
        string people = b.Html[b.Html.IndexOf("<h3>Beneficiaries")..];
        // 16 indirect beneficiaries is the sum of the 7 and 9 in the Q1 reports.
        Assert.Matches(Regex.Escape(c.Name) + @"(?:(?!</table>).)*Children</td>\s*<td>8</td>\s*<td>11</td>(?:(?!</table>).)*Indirect Beneficiaries</td>\s*<td colspan=""2"">16</td>",
            people.Replace("\n", ""));

        // Image buttons post their click coordinates as name.x and name.y instead of a name and
        // value, so no button argument is passed.
        b.Post(new() { [b.Name("AgreementsButton") + ".x"] = "1", [b.Name("AgreementsButton") + ".y"] = "1" });
        Assert.EndsWith("BrivoMex/WorkPlanView.aspx", b.Url);
        b.Get("Default.aspx");
        b.Post(new() { [b.Name("QuarterlyReportsButton") + ".x"] = "1", [b.Name("QuarterlyReportsButton") + ".y"] = "1" });
        Assert.EndsWith("RendaLix/Home.aspx", b.Url);

        // A partner user still sees the call's figures but not the report panel.
        var ipUser = Browser.LoggedIn(NewUser("IP,", "Ip-12345"), "Ip-12345");
        ipUser.Get("Default.aspx");
        Assert.Contains(c.Name, ipUser.Html);
        Assert.DoesNotContain("GenerateReportButton", ipUser.Html);
    }

    [Fact]
    public void ImplementationStatusIsClassifiedFromThePartnersResultsInThatCall()
    {
        var c = NewCall(6);
        var other = NewCall(0);
        // delayed, ongoing, completed per partner, and the status the table shows
        var cases = new[] { (2, 1, 0, "Delayed"), (0, 2, 1, "On Going"), (1, 1, 1, "On Going"), (0, 0, 2, "Completed"), (1, 1, 0, "Delayed/Ongoing"), (0, 1, 1, "Ongoing/Completed") };
        for (int i = 0; i < cases.Length; i++)
        {
            Report(c, c.Ips[i], 1);
            Results(c, c.Ips[i], 1, 1, cases[i].Item1);
            Results(c, c.Ips[i], 1, 2, cases[i].Item2);
            Results(c, c.Ips[i], 1, 3, cases[i].Item3);
        }
        // The first partner's results in another call do not count here.
        Report(other, c.Ips[0], 1, rfp: other.Id);
        Results(other, c.Ips[0], 1, 3, 5, rfp: other.Id);
        var b = Browser.LoggedIn();
        b.Get("Default.aspx");
        string status = Section(b.Html, "Project implementation status", "<h3>Beneficiaries");
        for (int i = 0; i < cases.Length; i++)
            Assert.Matches(c.Abbr[i] + @"</td>\s*<td[^>]*>" + cases[i].Item4 + "</td>", status);
    }

    [Fact]
    public void EachReportDownloadsAsPdfForAQuarterAndForTheYear()
    {
        var c = NewCall(1);
        string u = U();
        // Type 2 is used so the result text (the "res" mark) shows up in one of the reports.
        int process = Ins("insert into indicator (indicator_type_id, name) values (2, $1) returning indicator_id", "Process " + u);
        // The marks are in the order of report types 1 to 7. Type t must show mark t − 1 with the
        // quarter number.
        string[] marks = { "narr", "res", "me", "ss", "up", "rm", "ph" };
        foreach (int q in new[] { 1, 2 })
        {
            Report(c, c.Ips[0], q, text: "narr" + q + u);
            SiteFixture.Scalar("insert into indicator_result (indicator_id, ip_id, report_period_id, year_id, rfp_id, result, status_id) values ($1, $2, $3, $4, $5, $6, 2)",
                process, c.Ips[0], q, c.Year, c.Id, "res" + q + u);
            foreach (var (table, column, mark) in new[] { ("monitoring_and_evaluation", "activity", "me"), ("success_story", "title", "ss"),
                ("upcoming_activities", "venue", "up"), ("risk_and_mitigation", "risk", "rm"), ("ip_photo", "caption", "ph") })
                SiteFixture.Scalar($"insert into {table} (ip_id, report_period_id, year_id, rfp_id, {column}) values ($1, $2, $3, $4, $5)",
                    c.Ips[0], q, c.Year, c.Id, mark + q + u);
        }
        var b = Browser.LoggedIn();
        b.Get("Default.aspx");
        // The dashboard is kept aside because each post returns a PDF. Every iteration restores
        // the page and its Url before posting again.
        string page = b.Html, url = b.Url;
        for (int type = 1; type <= 7; type++)
            foreach (int period in new[] { 1, 5 })
            {
                (b.Html, b.Url) = (page, url);
                b.Post(new() { ["CallList"] = c.Id.ToString(), ["YearList"] = c.Year.ToString(), ["ReportPeriodList"] = period.ToString(),
                    ["ReportTypeList"] = type.ToString() }, "GenerateReportButton");
                Assert.Equal("application/pdf", b.Response.Content.Headers.ContentType?.MediaType);
                string pdf = Encoding.Latin1.GetString(b.Bytes);
                Assert.StartsWith("%PDF", pdf);
                Assert.EndsWith("%%EOF\n", pdf);
                Assert.Contains(c.Abbr[0], pdf);
                // Period 1 holds only the Q1 marks. Period 5 must also hold the Q2 marks, and
                // period 1 must not.
                Assert.Contains(marks[type - 1] + "1" + u, pdf);
                Assert.Equal(period == 5, pdf.Contains(marks[type - 1] + "2" + u));
            }
    }

    [Fact]
    public void ReportGenAndTheSiteMapAreServed()
    {
        var b = Browser.LoggedIn();
        b.Get("ReportGen.aspx");
        // ReportGen.aspx answers with status 200 to a logged-in administrator.
        Assert.Equal(200, (int)b.Response.StatusCode);
        b.Get("Account/Register.aspx");
        // The site map renders Dashboard, Users and Add user in that order.
        Assert.Matches(@"Dashboard</a>.*Users</a>.*Add user", b.Html.Replace("\n", ""));
    }
}
