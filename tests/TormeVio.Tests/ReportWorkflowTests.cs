/*
 * Drives the report workflow end to end over HTTP. ReportData seeds a call, two partners, users
 * and a donor by SQL once for the test class. Each test then logs in as one of those users,
 * creates or opens a report by posting the site's forms and grid commands, and checks the outcome
 * in the database, on the page, in generated PDFs and in written mails. Every seeded name carries
 * a random tag so this fixture's grid rows and mails can be told apart, and every test takes a
 * year of its own so its report key is unique. Create, Submitted and Approved move a report
 * through the saved, submitted, approved and archived states in the order the pages accept.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TormeVio.Tests;

/// <summary>Master data of the report workflow (SQL): a call with partners A and B in region 2, users, a donor.</summary>
public class ReportData
{
    /// <summary>
    /// Shared by all five seeded users. User stores it as Base64 of its UTF-8 bytes, the same form
    /// NewUser in the pages tests writes to the password column.
    /// </summary>
    public const string Password = "Pass123!";
    /// <summary>
    /// Eight hex characters of a fresh GUID. They are appended to names, abbreviations and mail
    /// addresses so that Command and Mails can pick out this fixture's rows and mails.
    /// </summary>
    public readonly string Tag = Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Outcome is drawn at random because the constructor supplies the outcome_id itself instead of
    /// reading one back. Call, Ip, OtherIp and Donor are readonly and are filled in by the
    /// constructor from the ids its inserts return.
    /// </summary>
    public readonly int Outcome = Random.Shared.Next(100000, int.MaxValue), Call, Ip, OtherIp, Donor;
    /// <summary>
    /// NewYear's counter. It is incremented before use, so the first year created is 2101, then
    /// 2102, and so on.
    /// </summary>
    int years = 2100;

    /// <summary>
    /// The full name Partner("A") inserts. Tests compare it with the ProjectLabel and with the
    /// administrator's approval mail.
    /// </summary>
    public string A => "Partner A " + Tag;
    /// <summary>
    /// The login and mail address of a seeded user: the role key, a hyphen and the tag. This lets
    /// Mails find only the mails sent to that one user.
    /// </summary>
    public string Mail(string who) => $"{who}-{Tag}@example.org";

    /// <summary>
    /// Returns the first column of the first row as an int, which is why every insert here ends in
    /// a returning clause.
    /// </summary>
    static int I(string sql, params object[] a) => Convert.ToInt32(SiteFixture.Scalar(sql, a));

    /// <summary>
    /// The order of inserts matters. The outcome comes first because partners reference it, and
    /// Call must be set before Partner links each partner to it. Partners must exist before the IP
    /// users that point at them. The inactive "Retired" beneficiary is what lets the creation tests
    /// tell the active-only copy made for a partner from the full copy made for an administrator.
    /// </summary>
    public ReportData()
    {
        // Both thematic_area and name take $2.
        I("insert into programme_outcome (outcome_id, thematic_area, name) values ($1, $2, $2) returning outcome_id", Outcome, "Area " + Tag);
        Call = I("insert into rfp (rfp_name, budget) values ($1, 1000) returning rfp_id", "Call " + Tag);
        Ip = Partner("A");
        OtherIp = Partner("B");
        Donor = I("insert into donor (name) values ($1) returning donor_id", "Donor " + Tag);
        I("insert into beneficiary (name, active) values ($1, 0) returning beneficiary_id", "Retired " + Tag);
        // Roles are comma-terminated lists. "ip" and "ipb" are bound to partners A and B. "po"
        // gets region "2,", the region_id that Partner gives both partners. "out" gets the Outcome
        // number, which differs from 2, and OfficersOutsideThePartnersRegionAreRefused relies on
        // that. "pmu" has neither a partner nor a region.
        User("ip", "IP,", Ip, DBNull.Value);
        User("ipb", "IP,", OtherIp, DBNull.Value);
        User("po", "Programme,", DBNull.Value, "2,");
        User("out", "Programme,", DBNull.Value, Outcome + ",");
        User("pmu", "Administrator,", DBNull.Value, DBNull.Value);
    }

    /// <summary>
    /// Creates the partner in region 2 under Outcome and attaches it to Call. It returns the ip_id
    /// that the metadata insert echoes back, which is the same id just created. The abbreviation is
    /// "P", then x, then Tag (for example "PA" plus the tag), and the tests look for it on the
    /// created-report page and in the PDF.
    /// </summary>
    int Partner(string x)
    {
        int ip = I("insert into implementing_partner (outcome_id, name, abbreviation, region_id) values ($1, $2, $3, 2) returning ip_id",
            Outcome, $"Partner {x} {Tag}", $"P{x}{Tag}");
        return I("insert into implementing_partner_metadata (rfp_id, ip_id) values ($1, $2) returning ip_id", Call, ip);
    }

    /// <summary>
    /// Users are active and have send_email set to 1. The ip and region arguments take DBNull for
    /// roles without a partner or a region.
    /// </summary>
    void User(string who, string roles, object ip, object region) =>
        I("insert into \"user\" (ip_id, roles, email, password, active, send_email, region) values ($1, $2, $3, $4, 1, 1, $5) returning user_id",
            ip, roles, Mail(who), Convert.ToBase64String(Encoding.UTF8.GetBytes(Password)), region);

    /// <summary>A new year whose monitoring plan (with that budget) reports one indicator in Q1: (year_id, year).</summary>
    public (int Id, int Year) NewYear(decimal budget = 0)
    {
        // Interlocked keeps each returned year distinct even if NewYear runs on several threads.
        int year = Interlocked.Increment(ref years);
        int y = I("insert into year (year) values ($1) returning year_id", year);
        // The plan belongs to partner A only, and the budget argument goes into resource_required.
        // The section test passes 1000 so that spending 250 gives a balance of 750 and a delivery
        // of 25%.
        int plan = I("insert into monitoring_plan (ip_id, rfp_id, year_id, activity, resource_required) values ($1, $2, $3, 'Plan', $4) returning monitoring_plan_id",
            Ip, Call, y, budget);
        // The code and name are derived from the year, so each year gets its own indicator.
        int ind = I("insert into indicator (indicator_type_id, output_indicator_id, name) values (1, $1, $2) returning indicator_id", "I" + year, "Indicator " + year);
        // Ties the plan to report period 1, the period every report in these tests uses (Key fixes
        // report_period_id = 1, and the pages show "Q1").
        I("insert into monitoring_data_collection_frequency_connector (monitoring_plan_id, report_period_id) values ($1, 1) returning monitoring_plan_id", plan);
        // The single indicator linked here is why PartnerCreatesItsOwnReportOnce expects exactly
        // one indicator_result row.
        I("insert into activity_indicator_connector (monitoring_plan_id, outcome_id, output_id, indicator_id) values ($1, $2, 'O1', $3) returning indicator_id", plan, Outcome, ind);
        return (y, year);
    }
}

/// <summary>
/// The "site" collection shares SiteFixture, so the site is started before any test runs and the
/// collection's tests run one after another. IClassFixture gives all tests in this class one
/// ReportData, so they share its users, call and partners, and each test separates itself by
/// creating its own year.
/// </summary>
[Collection("site")]
public class ReportWorkflowTests(ReportData d) : IClassFixture<ReportData>
{
    /// <summary>
    /// A fresh Browser with its own cookies, logged in as the seeded user with that role key.
    /// </summary>
    Browser As(string who) => Browser.LoggedIn(d.Mail(who), ReportData.Password);

    /// <summary>
    /// Identifies one report: partner, year, period 1 and call. Callers bind the partner, the
    /// year_id and the call as $1 to $3, in that order.
    /// </summary>
    string Key => " where ip_id = $1 and year_id = $2 and report_period_id = 1 and rfp_id = $3";
    /// <summary>
    /// Passing ip as 0 selects partner A. The table must have ip_id, year_id, report_period_id and
    /// rfp_id columns.
    /// </summary>
    int Count(string table, int y, int ip = 0) => Convert.ToInt32(SiteFixture.Scalar("select count(*) from " + table + Key, ip == 0 ? d.Ip : ip, y, d.Call));
    /// <summary>
    /// Reads one column of partner A's report for year_id y. It returns null when no such report
    /// exists.
    /// </summary>
    object Col(string col, int y) => SiteFixture.Scalar("select " + col + " from ip_report" + Key, d.Ip, y, d.Call);
    /// <summary>saved, submitted, approved and archived as four digits.</summary>
    string State(int y) => (string)Col("format('%s%s%s%s', coalesce(saved, 0), coalesce(submitted, 0), coalesce(approved, 0), coalesce(archived, 0))", y);

    (int Id, int Year) Create(Browser b, int ip, decimal budget = 0, string editor = null)
    {
        // The year and its monitoring plan must exist before the page loads, so that the year can
        // be offered in YearList.
        var y = d.NewYear(budget);
        b.Get("RendaLix/Project/Add_Report.aspx");
        // Selecting the call is a postback on RFPList. It has to come before the next post, whose
        // partner, period and year fields belong to the call just chosen.
        b.Post(new() { ["RFPList"] = d.Call + "" }, eventTarget: "RFPList");
        // The editor defaults to "Author" plus the tag.
        // AdministratorCreatesAReportForAnyPartnerWithEveryBeneficiary passes 300 characters to
        // make creation fail. The year is returned whether or not the report was created.
        b.Post(new() { ["IPList"] = ip + "", ["ReportPeriodList"] = "1", ["YearList"] = y.Id + "", ["EditorTextBox"] = editor ?? "Author " + d.Tag }, "ReportButton");
        return y;
    }

    /// <summary>
    /// Opens the report through its "access" command on the saved-reports grid. Posts that follow
    /// act on the report page this leaves in the browser.
    /// </summary>
    void Open(Browser b, int year) { b.Get("RendaLix/Project/Saved_Projects.aspx"); Command(b, "access", year); }

    /// <summary>Creates partner A's report of a new year, writes its context and submits it.</summary>
    (int Id, int Year) Submitted()
    {
        // Uses the partner user of A, so the report is one that the "po" user's region may review.
        var b = As("ip");
        var y = Create(b, d.Ip);
        Open(b, y.Year);
        // This context text is what the later PDF checks ("project_context: Context " plus the
        // tag) look for.
        b.Post(new() { ["CATextBox"] = "Context " + d.Tag }, "CAButton");
        // An empty form with SubmitButton submits the report. The state becomes "0100" (saved,
        // submitted, approved, archived).
        b.Post(new(), "SubmitButton");
        return y;
    }

    /// <summary>
    /// Loads a review list and runs "view" on the year's row. It returns the same browser so
    /// callers can chain the review post, as in Review(...).Post(..., "ApproveButton").
    /// </summary>
    Browser Review(Browser b, string list, int year) { b.Get(list); Command(b, "view", year); return b; }
    const string SubmittedList = "RendaLix/Programme/Submitted_Project_Reports.aspx", ApprovedList = "RendaLix/CO/Approved_Project_Reports.aspx",
        ArchivedList = "RendaLix/Archived_Project_Reports.aspx";

    /// <summary>
    /// Matches the HTML-encoded start of a __doPostBack call and captures its event target. For
    /// example, __doPostBack(&amp;#39;ctl00$M$Grid&amp;#39;,&amp;#39;view$3&amp;#39;) captures
    /// "ctl00$M$Grid". Callers append a second group that captures the argument.
    /// </summary>
    const string PostBack = @"__doPostBack\(&#39;([^&']+)&#39;,&#39;";

    /// <summary>Posts the grid command of this fixture's row showing the year.</summary>
    void Command(Browser b, string command, int year)
    {
        // Splitting on "<tr" leaves one row per piece. The row chosen must hold the tag, a cell
        // holding exactly the year (">2101<"), and the command. First throws if no row qualifies,
        // which fails the test.
        string row = b.Html.Split("<tr").First(r => r.Contains(d.Tag) && r.Contains(">" + year + "<") && r.Contains(command + "$"));
        // Group 2 is the command with its row index, for example "pdf$0". That is the event
        // argument the grid expects.
        var m = Regex.Match(row, PostBack + "(" + command + @"\$\d+)");
        b.Post(new(), eventTarget: m.Groups[1].Value, eventArgument: m.Groups[2].Value);
    }

    /// <summary>Clicks the first link or button with that text after the grid's id (Edit, Update, Delete).</summary>
    static void Click(Browser b, string grid, string text, Dictionary<string, string> fields = null)
    {
        // The search starts at the grid id's first occurrence, so an Edit link of an earlier grid
        // on the same page is not chosen.
        string h = b.Html[b.Html.IndexOf(grid)..];
        // First tries a link whose text is the given word, for example >Edit< right after its
        // postback call. For such links the argument group may be empty.
        var m = Regex.Match(h, PostBack + "([^&']*)&#39;\\)\"(?: /)?>" + text + "<");
        // Falls back to a button rendered as value="Update" whose onclick holds the postback call.
        if (!m.Success) m = Regex.Match(h, "value=\"" + text + "\"[^>]*" + PostBack + "([^&']*)");
        // The given fields travel with the click. Update uses them to carry the edited row's text
        // boxes.
        b.Post(fields ?? new(), eventTarget: m.Groups[1].Value, eventArgument: m.Groups[2].Value);
    }

    static void AssertPdf(Browser b, params string[] texts)
    {
        // Latin1 maps each byte to one character, so the binary PDF survives as text. The asserted
        // strings must appear literally in the PDF bytes.
        string pdf = Encoding.Latin1.GetString(b.Bytes);
        Assert.StartsWith("%PDF", pdf);
        foreach (var t in texts) Assert.Contains(t, pdf);
    }

    /// <summary>
    /// Returns the text of the first element whose id contains the given id, up to its first
    /// '&lt;'. It returns an empty string when no element matches.
    /// </summary>
    static string Label(Browser b, string id) => Regex.Match(b.Html, "id=\"[^\"]*" + id + "[^\"]*\"[^>]*>([^<]*)<").Groups[1].Value;

    /// <summary>Posts the form as multipart/form-data with a JPEG file in the field.</summary>
    static void Upload(Browser b, string field, string caption, string button)
    {
        // The multipart body is built here because Browser.Post only sends URL-encoded forms,
        // which cannot carry a file.
        var form = new MultipartFormDataContent();
        // Copies every hidden field, HTML-decoded, as Post does. Without them the page would
        // receive none of the current form's hidden state.
        foreach (Match m in Regex.Matches(b.Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value)), Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value);
        form.Add(new StringContent(caption), b.Name("CaptionTxBx"));
        // Sends the button name with the value "x", as Post does for a clicked submit button.
        form.Add(new StringContent("x"), b.Name(button));
        // A four-byte body labelled image/jpeg and named photo.jpg.
        var file = new ByteArrayContent(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        file.Headers.ContentType = new("image/jpeg");
        form.Add(file, b.Name(field), "photo.jpg");
        // The form's action is resolved against the current Url, as in Post.
        string action = WebUtility.HtmlDecode(Regex.Match(Regex.Match(b.Html, "<form[^>]*>").Value, "action=\"([^\"]*)\"").Groups[1].Value);
        // Browser.Send records the reply, so Html and Url show the page after the upload.
        var req = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(b.Url), action)) { Content = form };
        b.Send(req);
    }

    [Fact]
    public void PartnerCreatesItsOwnReportOnce()
    {
        var b = As("ip");
        var y = Create(b, d.Ip);
        // After a successful creation, the page answers with a script redirect to the
        // saved-reports list.
        Assert.Contains("window.location ='/TormeVio/RendaLix/Project/Saved_Projects/'", b.Html);
        // The page shows partner B's abbreviation. Partner A's user sees it offered in the partner
        // list.
        Assert.Contains("PB" + d.Tag, b.Html);
        // A new report is only saved ("1000").
        Assert.Equal("1000", State(y.Id));
        // A report created by a partner copies only active beneficiaries, so the "Retired" row is
        // left out.
        Assert.Equal(Convert.ToInt32(SiteFixture.Scalar("select count(*) from beneficiary where active = 1")), Count("ip_direct_beneficiary", y.Id));
        Assert.Equal(1, Count("indicator_result", y.Id));
        // Reposting the same creation form is refused as a duplicate.
        b.Post(new(), "ReportButton");
        Assert.Contains("already been added", b.Html);
        // Picking partner B as partner A's user is refused, and no report row is written for B.
        b.Post(new() { ["IPList"] = d.OtherIp + "" }, "ReportButton");
        Assert.Contains("You cannot create this report", b.Html);
        Assert.Equal(0, Count("ip_report", y.Id, d.OtherIp));
    }

    [Fact]
    public void AdministratorCreatesAReportForAnyPartnerWithEveryBeneficiary()
    {
        var b = Browser.LoggedIn();
        // The administrator may pick a partner other than its own; here it picks partner B.
        var y = Create(b, d.OtherIp);
        Assert.Contains("Report Created", b.Html);
        // An administrator's report copies every beneficiary, inactive ones included.
        Assert.Equal(Convert.ToInt32(SiteFixture.Scalar("select count(*) from beneficiary")), Count("ip_direct_beneficiary", y.Id, d.OtherIp));
        // A 300-character editor name makes creation fail. The page says so and no row remains for
        // that year.
        var z = Create(b, d.OtherIp, editor: new string('E', 300));
        Assert.Contains("the report could not be created", b.Html);
        Assert.Equal(0, Count("ip_report", z.Id, d.OtherIp));
    }

    [Fact]
    public void SavedReportsAreListedOpenedPrintedAndDeleted()
    {
        var b = As("ip");
        var y = Create(b, d.Ip);
        b.Get("RendaLix/Project/Saved_Projects.aspx");
        // The list carries the delete confirmation text.
        Assert.Contains("Do you really want to delete this report for", b.Html);
        // The pdf command answers with the PDF itself. Its fields appear as "name: value" lines,
        // where ip_name holds the abbreviation "PA" plus the tag.
        Command(b, "pdf", y.Year);
        AssertPdf(b, "ip_name: PA" + d.Tag, "year: " + y.Year);
        Open(b, y.Year);
        Assert.Contains("/RendaLix/Project/Project_Report", b.Url);
        Assert.Equal(d.A, Label(b, "ProjectLabel"));
        Assert.Equal(y.Year + "", Label(b, "YearLabel"));
        Assert.Equal("Q1", Label(b, "ReportPeriodLabel"));
        // The list is reloaded because Command reads rows from the current Html, which is now the
        // report page.
        b.Get("RendaLix/Project/Saved_Projects.aspx");
        Command(b, "Delete", y.Year);
        // Deleting removes the report together with its beneficiary rows.
        Assert.Equal(0, Count("ip_report", y.Id));
        Assert.Equal(0, Count("ip_direct_beneficiary", y.Id));
    }

    [Fact]
    public void PartnersOfOtherReportsAreRefusedWhileAdministratorsOpenAny()
    {
        // Partner A's user creates the report, so partner B's user sees a row it may not open.
        var y = Create(As("ip"), d.Ip);
        var b = As("ipb");
        b.Get("RendaLix/Project/Saved_Projects.aspx");
        // Command needs the row to be listed, so B's user can see the row, yet access to it is
        // refused.
        Command(b, "access", y.Year);
        Assert.Contains("You cant access this project", b.Html);
        Command(b, "pdf", y.Year);
        Assert.Contains("You cannot access this document", b.Html);
        // Switches to the administrator, who opens the same report.
        b = Browser.LoggedIn();
        Open(b, y.Year);
        Assert.Contains("/RendaLix/Project/Project_Report", b.Url);
    }

    [Fact]
    public void PartnerFillsEverySectionAndSubmits()
    {
        var b = As("ip");
        // A budget of 1000 sets up the funds check below (250 spent).
        var y = Create(b, d.Ip, 1000);
        string t = d.Tag;
        Open(b, y.Year);
        // Attaches the seeded donor; exactly one donor_report_match row is expected.
        b.Post(new() { ["DonorListBox"] = d.Donor + "" }, "SaveDonorButton");
        Assert.Equal(1, Count("donor_report_match", y.Id));
        // Maps each text column to its text box and save button. The column name doubles as the
        // written text and, later, as the PDF label.
        var texts = new Dictionary<string, (string Box, string Button)>
        {
            ["project_context"] = ("CATextBox", "CAButton"), ["lessons"] = ("LessonsTextBox", "LessonButton"),
            ["challenges"] = ("ChallengesTextBox", "ChallengesButton"), ["gender_mainstreaming"] = ("GenderMainstreamingTextBox", "CrossCuttingBtn"),
            ["partnerships"] = ("PartnershipsTextBox", "PartnershipsButton"), ["recommendations"] = ("RecommendationsTextBox", "RecommendationsButton"),
        };
        foreach (var (col, (box, button)) in texts)
        {
            // Each save is checked right away, so a failure names the section whose button went
            // wrong.
            b.Post(new() { [box] = col + " " + t }, button);
            Assert.Equal(col + " " + t, Col(col, y.Id));
        }
        // The indirect beneficiary count is stored in ip_report.beneficiaries.
        b.Post(new() { ["IndirectBeneficiariesTextBox"] = "120" }, "IB_Btn");
        Assert.Equal(120, Col("beneficiaries", y.Id));
        Click(b, "BeneficiaryGridView", "Edit");
        // Sets one beneficiary row to 5 and 7 through TextBox2 and TextBox3. The grand total label
        // and the column sum are both expected to be 12 (5 + 7).
        Click(b, "BeneficiaryGridView", "Update", new() { ["TextBox2"] = "5", ["TextBox3"] = "7" });
        Assert.Equal("12", Label(b, "GrandTotal"));
        Assert.Equal(12, Convert.ToInt32(SiteFixture.Scalar("select sum(male + female) from ip_direct_beneficiary" + Key, d.Ip, y.Id, d.Call)));
        Click(b, "OutputGridView", "Edit");
        // Status 3 is stored with the result; the query filters on status_id = 3 to prove it.
        Click(b, "OutputGridView", "Update", new() { ["ResultTextBox"] = "Result " + t, ["StatusList"] = "3" });
        Assert.Equal("Result " + t, SiteFixture.Scalar("select result from indicator_result" + Key + " and status_id = 3", d.Ip, y.Id, d.Call));
        b.Post(new() { ["M_and_EActivityTextBox"] = "Visit " + t, ["ObservationTextBox"] = "o", ["M_and_ERecommendationTextBox"] = "r", ["ActionTakenTextBox"] = "a" }, "M_and_EButton");
        b.Post(new() { ["RiskTextBox"] = "Risk " + t, ["MitigationTextBox"] = "m" }, "RiskAndMitigationButton");
        b.Post(new() { ["TitleTxbx"] = "Story " + t, ["ContextTxbx"] = "c", ["ProblemTxbx"] = "p", ["InterventionTxbx"] = "i", ["ResultsTxbx"] = "r" }, "successStoryBtn");
        b.Post(new() { ["VenueTxBx"] = "Hall", ["ActivityTxBx"] = "Training " + t, ["DateTxBx"] = "2030-01-15" }, "UpcomingActivitiesBtn");
        // The three grid sections show their new rows on the returned page.
        Assert.Contains("Visit " + t, b.Html);
        Assert.Contains("Risk " + t, b.Html);
        Assert.Contains("Training " + t, b.Html);
        Assert.Equal(1, Count("success_story", y.Id));
        // After the third photo the upload input is disabled, so no fourth one can be added.
        for (int i = 0; i < 3; i++) Upload(b, "PhotoUpload", "Photo " + i, "SavePhotoBtn");
        Assert.Matches("<input[^>]*PhotoUpload[^>]*disabled", b.Html);
        Assert.Equal(3, Count("ip_photo", y.Id));
        // Every photo is stored under its own name even though all three were uploaded as
        // photo.jpg.
        Assert.Equal(3, Convert.ToInt32(SiteFixture.Scalar("select count(distinct name) from ip_photo" + Key, d.Ip, y.Id, d.Call)));
        string photo = (string)SiteFixture.Scalar("select name from ip_photo" + Key + " limit 1", d.Ip, y.Id, d.Call);
        // The stored name points to a file under site/RendaLix/ip_photos, and the page links to
        // it.
        Assert.True(File.Exists(Path.Combine(SiteFixture.Root, "site/RendaLix/ip_photos", photo)));
        Assert.Contains("ip_photos/" + photo, b.Html);
        // 250 spent against the plan's 1000 gives a balance of 1000 − 250 = 750 and a delivery of
        // 250 / 1000 = 25, shown as "25.00%".
        b.Post(new() { ["TotalTextBox"] = "250" }, "CFSButton");
        Assert.Equal(750m, Col("balance_cfs", y.Id));
        Assert.Equal(25m, Col("delivery_cfs", y.Id));
        Assert.Equal("25.00%", Label(b, "DeliveryLabel"));
        Assert.Contains("Balance of Funds: ", b.Html);
        b.Get("RendaLix/Project/Saved_Projects.aspx");
        Command(b, "pdf", y.Year);
        // Each text section appears in the PDF as "column: column tag".
        AssertPdf(b, texts.Keys.Select(c => c + ": " + c + " " + t).ToArray());
        Open(b, y.Year);
        b.Post(new(), "SubmitButton");
        // Submitting redirects to the saved list, marks the report "0100" and records a submission
        // date.
        Assert.Contains("/RendaLix/Project/Saved_Projects", b.Url);
        Assert.Equal("0100", State(y.Id));
        Assert.NotNull(Col("submission_date", y.Id) as DateTime?);
    }

    [Fact]
    public void ProgrammeReturnsThenApprovesAReport()
    {
        // Partner A's report, submitted with its context.
        var y = Submitted();
        var b = As("po");
        // The "po" user reviews partner A's report because its region list holds partner A's
        // region 2.
        b.Get(SubmittedList);
        Command(b, "pdf", y.Year);
        AssertPdf(b, "project_context: Context " + d.Tag);
        Review(b, SubmittedList, y.Year);
        Assert.Contains("/RendaLix/Programme/Submitted_Report", b.Url);
        Assert.Equal(y.Year + "", Label(b, "YearLabel"));
        Assert.Equal("Q1", Label(b, "ReportPeriodLabel"));
        // A reviewer can still edit a section while the report is submitted.
        b.Post(new() { ["ChallengesTextBox"] = "Checked " + d.Tag }, "ChallengesButton");
        Assert.Equal("Checked " + d.Tag, Col("challenges", y.Id));
        // Returning with a comment sets the report back to saved ("1000") and mails the comment to
        // partner A's user.
        b.Post(new() { ["ProjectCommentTextBox"] = "Fix " + d.Tag }, "ReturnButton");
        Assert.Equal("1000", State(y.Id));
        Assert.Contains(SiteFixture.Mails(d.Mail("ip")), m => m.Contains("Fix " + d.Tag));
        var p = As("ip");
        Open(p, y.Year);
        // The partner resubmits, so the report appears on the submitted list again.
        p.Post(new(), "SubmitButton");
        // Approval gives "0010" and report_status_id 2. It mails the administrator a line with the
        // partner's name, the quarter and the year.
        Review(b, SubmittedList, y.Year).Post(new(), "ApproveButton");
        Assert.Equal("0010", State(y.Id));
        Assert.Equal(2, Col("report_status_id", y.Id));
        Assert.Contains(SiteFixture.Mails(d.Mail("pmu")), m => m.Contains(d.A + ", for the quarter Q1 " + y.Year));
    }

    [Fact]
    public void OfficersOutsideThePartnersRegionAreRefused()
    {
        var y = Submitted();
        // The "out" user's region differs from partner A's region 2, so both view and pdf are
        // refused.
        var b = As("out");
        b.Get(SubmittedList);
        Command(b, "view", y.Year);
        Assert.Contains("You cannot access this report", b.Html);
        Command(b, "pdf", y.Year);
        Assert.Contains("You cannot access this document", b.Html);
    }

    (int Id, int Year) Approved()
    {
        // Returns a year whose report "po" has approved, as ArchivedReportsArePrintedAndUnarchived
        // needs.
        var y = Submitted();
        Review(As("po"), SubmittedList, y.Year).Post(new(), "ApproveButton");
        return y;
    }

    [Fact]
    public void CountryOfficeReturnsThenArchivesAReport()
    {
        // Adds a plan row with no year and no amount for partner A in the call. Both review pages
        // must still load without "Database error".
        SiteFixture.Scalar("insert into monitoring_plan (ip_id, rfp_id, activity) values ($1, $2, 'No amount')", d.Ip, d.Call);
        var y = Submitted();
        var p = Review(As("po"), SubmittedList, y.Year);
        Assert.DoesNotContain("Database error", p.Html);
        p.Post(new(), "ApproveButton");
        var b = Browser.LoggedIn();
        b.Get(ApprovedList);
        Command(b, "pdf", y.Year);
        AssertPdf(b, "project_context: Context " + d.Tag);
        Review(b, ApprovedList, y.Year);
        Assert.Equal(y.Year + "", Label(b, "YearLabel"));
        Assert.Equal("Q1", Label(b, "ReportPeriodLabel"));
        Assert.DoesNotContain("Database error", b.Html);
        // The administrator can add photos while reviewing an approved report. Two uploads give
        // two distinct stored names.
        for (int i = 0; i < 2; i++) Upload(b, "PhotoUpload", "Photo " + i, "SavePhotoBtn");
        Assert.Equal(2, Convert.ToInt32(SiteFixture.Scalar("select count(distinct name) from ip_photo" + Key, d.Ip, y.Id, d.Call)));
        // Returning from approval sets the report back to submitted ("0100"). The comment goes to
        // "po", whose region matches, but not to "out".
        b.Post(new() { ["ProjectCommentTextBox"] = "Recheck " + d.Tag }, "ReturnButton");
        Assert.Equal("0100", State(y.Id));
        Assert.Contains(SiteFixture.Mails(d.Mail("po")), m => m.Contains("Recheck " + d.Tag));
        Assert.DoesNotContain(SiteFixture.Mails(d.Mail("out")), m => m.Contains("Recheck " + d.Tag));
        // The report must be approved again before it can be archived.
        Review(As("po"), SubmittedList, y.Year).Post(new(), "ApproveButton");
        Review(b, ApprovedList, y.Year).Post(new(), "ArchiveButton");
        // Archiving gives "0001" and lands on the archived list.
        Assert.Equal("0001", State(y.Id));
        Assert.Contains("Archived_Project_Reports", b.Url);
    }

    [Fact]
    public void ArchivedReportsArePrintedAndUnarchived()
    {
        var y = Approved();
        var b = Review(Browser.LoggedIn(), ApprovedList, y.Year);
        b.Post(new(), "ArchiveButton");
        b.Get(ArchivedList);
        Command(b, "pdf", y.Year);
        AssertPdf(b, "project_context: Context " + d.Tag);
        b.Get(ArchivedList);
        // The archived list's "return" command puts the report back to approved ("0010").
        Command(b, "return", y.Year);
        Assert.Equal("0010", State(y.Id));
    }
}
