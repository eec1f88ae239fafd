/*
 * Drives the reporting portal through a logged-in Browser and checks both the rendered HTML and
 * the database rows behind each page. Every test seeds its own rows with Sql, using names made
 * unique by U, so tests can share one database without clashing. Command and Click reproduce
 * ASP.NET postbacks for grid command links and image buttons, and they read control names and
 * event arguments from the last page fetched. Each test must therefore Get the page first and then
 * post, in that order, because every post relies on the Html the previous response left in the
 * Browser.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TormeVio.Tests;

/// <summary>The reporting portal (RendaLix): its shell and the country office's master data pages.</summary>
[Collection("site")]
public class PortalTests
{
    /// <summary>
    /// Appends the first 8 hex digits of a new GUID to the prefix, so U("IP") yields something like
    /// "IP3f9a1c2e" that differs on each call and can later be found by substring in page HTML.
    /// </summary>
    static string U(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];
    static object Sql(string sql, params object[] args) => SiteFixture.Scalar(sql, args);
    static long Count(string sql, params object[] args) => Convert.ToInt64(Sql(sql, args));

    /// <summary>
    /// Takes the next outcome_id as the table's maximum plus one, and coalesce makes that 1 on an
    /// empty table; a unique name is generated and the new id is returned.
    /// </summary>
    static int Outcome() => (int)Sql("insert into programme_outcome (outcome_id, thematic_area, name) select coalesce(max(outcome_id), 0) + 1, 'Area', $1 from programme_outcome returning outcome_id", U("Outcome"));
    static int Call(string name) => (int)Sql("insert into rfp (rfp_name, rfp_description, budget) values ($1, 'd', 1000) returning rfp_id", name);
    /// <summary>
    /// Creates a partner under a fresh outcome in region 1; a call is linked through
    /// implementing_partner_metadata only when rfp is positive, so the default 0 leaves the partner
    /// unassigned.
    /// </summary>
    static int Partner(string name, int rfp = 0)
    {
        int ip = (int)Sql("insert into implementing_partner (outcome_id, name, abbreviation, region_id) values ($1, $2, $2, 1) returning ip_id", Outcome(), name);
        if (rfp > 0) Sql("insert into implementing_partner_metadata (rfp_id, ip_id) values ($1, $2)", rfp, ip);
        return ip;
    }
    static Browser User(string roles, int? ip = null)
    {
        string email = U("u") + "@example.org";
        // A null ip is passed as DBNull so the ip_id column stays NULL for users not tied to a
        // partner; the user is created active.
        Sql("insert into \"user\" (roles, email, first_name, last_name, password, active, ip_id) values ($1, $2, 'F', 'L', 'UHcxMjM0NSE=', 1, $3)", roles, email, ip.HasValue ? ip.Value : DBNull.Value);
        return Browser.LoggedIn(email, "Pw12345!");
    }

    /// <summary>Posts back the command link or button (by its text) of the grid row that shows <paramref name="rowText"/>,
    /// with that row's text boxes and ticked check boxes as shown, and the given fields.</summary>
    static void Command(Browser b, string rowText, string text, Dictionary<string, string> fields = null)
    {
        // Singleline lets rows span lines, and the (?!<tr) guard stops a match from running across
        // a following row's opening tag; First throws if no row contains rowText.
        string row = Regex.Matches(b.Html, "<tr[^>]*>((?!<tr).)*?</tr>", RegexOptions.Singleline).First(m => m.Value.Contains(rowText)).Value;
        // Matches either an anchor whose inner text is exactly the command text or an input whose
        // value is that text; the text is placed into the pattern unescaped.
        string control = Regex.Match(row, "<(a|input)[^>]*(>" + text + "</a>|value=\"" + text + "\"[^>]*>)").Value;
        // Decoding first turns encoded quotes back into real ones, so for
        // __doPostBack('GridView1','Edit$0') group 1 is "GridView1" and group 2 is "Edit$0", which
        // become the event target and argument.
        var args = Regex.Match(WebUtility.HtmlDecode(control), @"(?:__doPostBack|WebForm_PostBackOptions)\(""?'?([^'""]*)['""],\s*['""]([^'""]*)['""]");
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(row, "<input[^>]*>"))
        {
            string tag = input.Value, name = Regex.Match(tag, "name=\"([^\"]*)\"").Groups[1].Value;
            // Text boxes are sent with their shown value decoded, and check boxes only when
            // ticked, so an unticked box is left out of the post entirely.
            if (tag.Contains("type=\"text\"")) form[name] = WebUtility.HtmlDecode(Regex.Match(tag, "value=\"([^\"]*)\"").Groups[1].Value);
            else if (tag.Contains("checked")) form[name] = "on";
        }
        // Caller fields are applied last, so they override any value already taken from the row.
        foreach (var f in fields ?? new()) form[f.Key] = f.Value;
        b.Post(form, eventTarget: args.Groups[1].Value, eventArgument: args.Groups[2].Value);
    }

    /// <summary>The name of the text box that shows <paramref name="value"/>.</summary>
    static string Box(Browser b, string value) => Regex.Match(b.Html, "value=\"" + value + "\" name=\"([^\"]*)\"").Groups[1].Value;

    /// <summary>
    /// An image button click is posted as the control's name with .x and .y coordinates, since
    /// those keys are what mark the button as clicked on postback.
    /// </summary>
    static void Click(Browser b, string imageButton) =>
        b.Post(new() { [b.Name(imageButton) + ".x"] = "1", [b.Name(imageButton) + ".y"] = "1" });

    /// <summary>
    /// The signed-in shell shows the breadcrumb, the Users menu link, Home as the selected item and
    /// the profile link; after logout, Home redirects to login with a ReturnUrl.
    /// </summary>
    [Fact]
    public void ShellShowsHomeAndMenuAndLogoutSignsOut()
    {
        var b = Browser.LoggedIn();
        b.Get("RendaLix/Home.aspx");
        Assert.Contains("SiteMapPath1", b.Html);
        Assert.Contains("href=\"CO/Users.aspx\"", b.Html);
        Assert.Contains("selected\" href=\"Home.aspx\"", b.Html);
        Assert.Contains("href=\"/TormeVio/MyProfile.aspx\"", b.Html);
        b.Get("RendaLix/AccessDenied.aspx");
        Assert.Contains("Access denied", b.Html);
        b.Get("RendaLix/Logout.aspx");
        Assert.EndsWith("/TormeVio/Account/Login.aspx", b.Url);
        b.Get("RendaLix/Home.aspx");
        Assert.Contains("Account/Login.aspx?ReturnUrl=", b.Url);
    }

    /// <summary>
    /// Each role stays on Default.aspx when it presses the other role's button and reaches
    /// Home.aspx only through its own.
    /// </summary>
    [Fact]
    public void RoleChooserLetsEachRoleThroughOnlyItsOwnButton()
    {
        var admin = Browser.LoggedIn();
        admin.Get("RendaLix/Default.aspx");
        Click(admin, "ProjectButton");
        Assert.EndsWith("RendaLix/Default.aspx", admin.Url);
        Click(admin, "COButton");
        Assert.EndsWith("RendaLix/Home.aspx", admin.Url);

        // Roles are written as a comma-terminated list, as in "IP,".
        var ip = User("IP,");
        ip.Get("RendaLix/Default.aspx");
        Click(ip, "COButton");
        Assert.EndsWith("RendaLix/Default.aspx", ip.Url);
        Click(ip, "ProjectButton");
        Assert.EndsWith("RendaLix/Home.aspx", ip.Url);
    }

    [Fact]
    public void CallsListTheirPartnersWhichCanBeEditedAndDeleted()
    {
        string call = U("Call"), name = U("IP");
        // The partner is also linked to a second call, so the delete below can be shown to drop
        // only one link.
        int rfp = Call(call), ip = Partner(name, rfp), other = Call(U("Call"));
        Sql("insert into implementing_partner_metadata (rfp_id, ip_id) values ($1, $2)", other, ip);
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Call_For_Proposals.aspx");
        Assert.Contains(call, b.Html);
        // Command acts on the first row containing the name; the assertions after Delete expect
        // that row to belong to the first call.
        Command(b, name, "Edit");
        Command(b, name, "Update", new() { ["TxProject"] = name + "x", ["TxAbbreviation"] = "AB" + name });
        Assert.Equal(name + "x", Sql("select name from implementing_partner where ip_id = $1", ip));
        Assert.Contains("AB" + name, b.Html);
        Command(b, name + "x", "Delete");
        // Deleting from the call list removes only the call link: the other call's link and the
        // partner row itself remain.
        Assert.Equal(0L, Count("select count(*) from implementing_partner_metadata where ip_id = $1 and rfp_id = $2", ip, rfp));
        Assert.Equal(1L, Count("select count(*) from implementing_partner_metadata where ip_id = $1 and rfp_id = $2", ip, other));
        Assert.Equal(1L, Count("select count(*) from implementing_partner where ip_id = $1", ip));
    }

    [Fact]
    public void NewCallIsSavedWithItsBudgetAndListed()
    {
        string call = U("Call");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/NewCall.aspx");
        b.Post(new() { ["CallNameTxBx"] = call, ["DefinationTxBx"] = "About", ["BudgetTxBx"] = "2500.50" }, "SaveBtn");
        Assert.Equal(2500.50m, Sql("select budget from rfp where rfp_name = $1", call));
        Assert.Contains(call, b.Html);
        // A budget of 10^20 is posted; the test expects the page to report a database error and no
        // row to be stored under that name.
        b.Post(new() { ["CallNameTxBx"] = call + "b", ["DefinationTxBx"] = "About", ["BudgetTxBx"] = "100000000000000000000" }, "SaveBtn");
        Assert.Contains("Database Error", b.Html);
        Assert.Equal(0L, Count("select count(*) from rfp where rfp_name = $1", call + "b"));
    }

    [Fact]
    public void PartnerIsAssignedToACallOnceOnly()
    {
        string call = U("Call"), name = U("IP");
        int rfp = Call(call), ip = Partner(name);
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddIPtoCall.aspx");
        var fields = new Dictionary<string, string> { ["CallList"] = rfp.ToString(), ["IPList"] = ip.ToString() };
        b.Post(fields, "SaveBtn");
        Assert.Contains("Saved", b.Html);
        Assert.Contains(name, b.Html);
        // Posting the same pair a second time must show the duplicate message and leave exactly
        // one link row.
        b.Post(fields, "SaveBtn");
        Assert.Contains("already assigned", b.Html);
        Assert.Equal(1L, Count("select count(*) from implementing_partner_metadata where rfp_id = $1 and ip_id = $2", rfp, ip));
        // The partner is created before the page loads so it is present in the list, then deleted
        // before the post, so the insert refers to a missing partner and must fail without showing
        // Saved.
        int gone = Partner(U("IP"));
        b.Get("RendaLix/CO/Edit/AddIPtoCall.aspx");
        Sql("delete from implementing_partner where ip_id = $1", gone);
        b.Post(new() { ["CallList"] = rfp.ToString(), ["IPList"] = gone.ToString() }, "SaveBtn");
        Assert.Contains("Database Error", b.Html);
        Assert.DoesNotContain(">Saved<", b.Html);
    }

    [Fact]
    public void DonorsAreAddedEditedAndDeleted()
    {
        string donor = U("Donor");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddDonor.aspx");
        b.Post(new() { ["DonorTX"] = donor }, "SaveButton");
        Assert.EndsWith("RendaLix/CO/DonorManagement.aspx", b.Url);
        Command(b, donor, "Edit");
        // The edit row's box name is not fixed, so Box finds it by the donor name it currently
        // shows.
        Command(b, donor, "Update", new() { [Box(b, donor)] = donor + "x" });
        Assert.Equal(1L, Count("select count(*) from donor where name = $1", donor + "x"));
        Command(b, donor + "x", "Delete");
        // The like pattern covers both the original and the renamed donor, so a count of 0 shows
        // the edited row was deleted.
        Assert.Equal(0L, Count("select count(*) from donor where name like $1", donor + "%"));
    }

    [Fact]
    public void OutcomeIsAddedWithTheTypedIdAndListed()
    {
        // A random id from 100000 to 999999 keeps the typed id unique between runs.
        int id = 100000 + Random.Shared.Next(900000);
        string name = U("Outcome");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddOutcome.aspx");
        b.Post(new() { ["OutcomeIDTextBox"] = id.ToString(), ["ThematicAreaTxBx"] = "Area", ["OutcomeTextBox"] = name }, "SaveOutcomeButton");
        Assert.Contains("SAVED", b.Html);
        Assert.Equal(name, Sql("select name from programme_outcome where outcome_id = $1", id));
        b.Get("RendaLix/CO/Outcomes.aspx");
        Assert.Contains(name, b.Html);
    }

    [Fact]
    public void RepeatedOutcomeIdIsRefused()
    {
        int id = Outcome();
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddOutcome.aspx");
        b.Post(new() { ["OutcomeIDTextBox"] = id.ToString(), ["ThematicAreaTxBx"] = "Area", ["OutcomeTextBox"] = "Other" }, "SaveOutcomeButton");
        Assert.Contains("already exists", b.Html);
        // The stored name is still the one Outcome generated, so the refused save did not
        // overwrite it.
        Assert.NotEqual("Other", Sql("select name from programme_outcome where outcome_id = $1", id));
    }

    [Fact]
    public void OutputIsAddedUnderTheChosenOutcomeAndListed()
    {
        int outcome = Outcome();
        string id = U("O"), name = U("Output");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddOutput.aspx");
        b.Post(new() { ["OutComeList"] = outcome.ToString(), ["OutputIDTextBox"] = id, ["OutputTextBox"] = name }, "SaveButton");
        Assert.Contains("SAVED", b.Html);
        Assert.Equal(outcome, Sql("select outcome_id from programme_output where output_id = $1", id));
        b.Get("RendaLix/CO/Output_List.aspx");
        Assert.Contains(name, b.Html);
    }

    /// <summary>
    /// Creates an output with a unique id under a new outcome and returns that id.
    /// </summary>
    static string Output()
    {
        string id = U("O");
        Sql("insert into programme_output (output_id, outcome_id, name) values ($1, $2, 'Output')", id, Outcome());
        return id;
    }

    [Fact]
    public void OutputIndicatorIsAddedAndListed()
    {
        string output = Output(), id = U("I");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddOutputIndicator.aspx");
        var f = new Dictionary<string, string> { ["OutputList"] = output, ["IndicatorIDTextBox"] = id };
        // Sets the eight text boxes, each named by appending "TextBox" and each given its own base
        // name as its value.
        foreach (var box in "Indicator Baseline Target DataSource MethodOfCollection CollectionTools AssumptionsAndRisks MeansOfVerification".Split(' '))
            f[box + "TextBox"] = box;
        b.Post(f, "SaveButton");
        Assert.Contains("SAVED", b.Html);
        // Indicators saved from this page are stored with indicator_type_id 1 under the chosen
        // output.
        Assert.Equal(output, Sql("select output_id from indicator where output_indicator_id = $1 and indicator_type_id = 1", id));
        b.Get("RendaLix/CO/Output_Indicators.aspx");
        Assert.Contains(id, b.Html);
        // As with the partner above, the output is listed and then deleted before the post, so the
        // save must fail with a database error.
        string gone = Output();
        b.Get("RendaLix/CO/Edit/AddOutputIndicator.aspx");
        Sql("delete from programme_output where output_id = $1", gone);
        b.Post(new() { ["OutputList"] = gone, ["IndicatorIDTextBox"] = id + "b" }, "SaveButton");
        Assert.Contains("Database Error", b.Html);
        Assert.DoesNotContain("SAVED", b.Html);
    }

    [Fact]
    public void IndicatorIsDeletedWithItsResultsAndLinksAfterTheConfirm()
    {
        string output = Output(), id = U("I");
        int ind = (int)Sql("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (1, $1, $2, 'x') returning indicator_id", id, output);
        // A second indicator, whose id has the first one as a prefix, sits under the same output
        // so the test can show that only the targeted indicator is removed.
        Sql("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (1, $1, $2, 'next')", id + "b", output);
        int rfp = Call(U("Call")), ip = Partner(U("IP"), rfp);
        int year = (int)Sql("insert into year (year) values (2030) returning year_id");
        int plan = (int)Sql("insert into monitoring_plan (ip_id, rfp_id, year_id) values ($1, $2, $3) returning monitoring_plan_id", ip, rfp, year);
        // Links the indicator to a monitoring plan, copying outcome and output from the output
        // row; a report and a result row are also added so the delete has dependent rows to clear.
        Sql("insert into activity_indicator_connector (monitoring_plan_id, outcome_id, output_id, indicator_id) select $1, outcome_id, output_id, $2 from programme_output where output_id = $3", plan, ind, output);
        Sql("insert into ip_report (ip_id, report_period_id, year_id, rfp_id, report_status_id) values ($1, 1, $2, $3, 1)", ip, year, rfp);
        Sql("insert into indicator_result (indicator_id, ip_id, report_period_id, year_id, rfp_id) values ($1, $2, 1, $3, $4)", ind, ip, year, rfp);
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Output_Indicators.aspx");
        // The Delete row must carry a client-side confirm call; the test's own post goes straight
        // to the server and never runs it.
        Assert.Matches("confirm\\(", Regex.Match(b.Html, "<tr((?!<tr).)*" + id + ".*?</tr>", RegexOptions.Singleline).Value);
        Command(b, id, "Delete");
        // The trailing "<" checks the id as a whole cell text, so the surviving id + "b" does not
        // count as a match.
        Assert.DoesNotContain(id + "<", b.Html);
        Assert.Contains(id + "b<", b.Html);
        Assert.Equal(1L, Count("select count(*) from indicator where output_indicator_id = $1", id + "b"));
        // The three subqueries are summed, so 0 proves the indicator, its results and its plan
        // links are all gone.
        Assert.Equal(0L, Count("select (select count(*) from indicator where indicator_id = $1) + (select count(*) from indicator_result where indicator_id = $1)"
            + " + (select count(*) from activity_indicator_connector where indicator_id = $1)", ind));
    }

    [Fact]
    public void PartnerIsAddedWithItsCallAndEditedAndDeletedUnderItsOutcome()
    {
        int outcome = Outcome(), rfp = Call(U("Call"));
        string name = U("IP");
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Edit/AddProject.aspx");
        // Classification 2 and region 3 are posted and then looked up in the query below to
        // confirm the partner was stored with them.
        b.Post(new() { ["RFPList"] = rfp.ToString(), ["ProgrammeList"] = outcome.ToString(), ["ClassificationList"] = "2", ["RegionList"] = "3",
            ["ProjectTextBox"] = name, ["AbbrevTextBox"] = "A" + name }, "SaveButton");
        Assert.EndsWith("RendaLix/CO/Progs_Projects.aspx", b.Url);
        int ip = (int)Sql("select ip_id from implementing_partner where name = $1 and outcome_id = $2 and region_id = 3 and ip_classification_id = 2", name, outcome);
        Assert.Equal(1L, Count("select count(*) from implementing_partner_metadata where ip_id = $1 and rfp_id = $2", ip, rfp));
        Command(b, name, "Edit");
        Command(b, name, "Update", new() { ["TxProject"] = name + "x", ["TxAbbreviation"] = "B" });
        Assert.Equal(name + "x", Sql("select name from implementing_partner where ip_id = $1", ip));
        Command(b, name + "x", "Delete");
        Assert.Equal(0L, Count("select count(*) from implementing_partner where ip_id = $1", ip));
    }

    /// <summary>
    /// Form for the registration page: role 2, region 4 and matching password boxes.
    /// </summary>
    static Dictionary<string, string> NewUser(string email) => new()
    {
        ["FirstNameTextBox"] = "Ann", ["LastNameTextBox"] = "Lee", ["EmailTextBox"] = email, ["RolesListBox"] = "2",
        ["RegionListBox"] = "4", ["PasswordTextBox1"] = "Secret1!", ["PasswordTextBox2"] = "Secret1!"
    };

    [Fact]
    public void UserIsRegisteredAndMailedThenListedAndEdited()
    {
        string email = U("new") + "@example.org";
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Register_User.aspx");
        b.Post(NewUser(email), "AddUserButton");
        Assert.Contains("has been added", b.Html);
        // Role value 2 is stored as "IP," and region 4 as "4,", and both are concatenated with the
        // password into one string so a single query checks all three.
        Assert.Equal("IP,|4,|U2VjcmV0MSE=", Sql("select roles || '|' || region || '|' || password from \"user\" where email = $1", email));
        // At least one mail captured for the address must contain the password as typed.
        Assert.Contains(SiteFixture.Mails(email), m => m.Contains("Secret1!"));
        b.Get("RendaLix/CO/Users.aspx");
        Command(b, email, "Edit");
        Command(b, email, "Update", new() { [Box(b, "Ann")] = "Anna" });
        Assert.Equal("Anna", Sql("select first_name from \"user\" where email = $1", email));
    }

    [Fact]
    public void RepeatedUserEmailIsRefused()
    {
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/Register_User.aspx");
        // Registering with the admin's existing address must be refused, leaving one user with
        // that email.
        b.Post(NewUser(SiteFixture.Admin), "AddUserButton");
        Assert.Contains("has already been added", b.Html);
        Assert.Equal(1L, Count("select count(*) from \"user\" where email = $1", SiteFixture.Admin));
    }

    [Fact]
    public void YearIsAddedAndYearsAndPeriodsListed()
    {
        // A random year from 2100 to 9099 avoids clashing with years already stored.
        int year = 2100 + Random.Shared.Next(7000);
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/ReportManagement.aspx");
        b.Post(new() { ["YearTX"] = year.ToString() }, "SaveButton");
        Assert.Contains("New Year Saved", b.Html);
        Assert.Contains(">" + year + "<", b.Html);
        Assert.Contains("Annual", b.Html);
        Assert.Equal(1L, Count("select count(*) from year where year = $1", year));
        // A non-numeric year must give the error message, and the handler's name must not appear
        // in the returned markup.
        b.Post(new() { ["YearTX"] = "twenty" }, "SaveButton");
        Assert.Contains("Database Error", b.Html);
        Assert.DoesNotContain("SaveButton_Click", b.Html);
    }

    [Fact]
    public void PartnerDocumentIsUploadedStoredAndDownloaded()
    {
        string call = U("Call"), name = U("IP");
        int rfp = Call(call), ip = Partner(name, rfp);
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/ViewListofIPs.aspx");
        // Before any upload, the partner's row has no contract download link.
        Assert.DoesNotContain("LnkDownloadContract", Regex.Match(b.Html, "<tr((?!<tr).)*" + name + ".*?</tr>", RegexOptions.Singleline).Value);
        Command(b, name, "Upload");
        // Upload opens the metadata page with the partner and call ids in the query string.
        Assert.EndsWith($"RendaLix/CO/Edit/AddIPMetadata.aspx?ipID={ip}&rfpID={rfp}", b.Url);

        var content = new MultipartFormDataContent();
        var file = new ByteArrayContent(Encoding.UTF8.GetBytes("%PDF contract"));
        file.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
        content.Add(file, "file", "contract.pdf");
        // The file is sent as multipart data to the current page URL, with contextKey and fileId
        // appended to the query.
        b.Send(new HttpRequestMessage(HttpMethod.Post, b.Url + "&contextKey=ContractFileUpload&fileId=1") { Content = content });
        Assert.True(b.Response.IsSuccessStatusCode);
        // The stored path is call name, partner name, Contract and file name, and the file is
        // written under site/Document_Upload in the fixture root.
        Assert.Equal($"{call}/{name}/Contract/contract.pdf", Sql("select contract from implementing_partner_metadata where ip_id = $1", ip));
        Assert.True(File.Exists(Path.Combine(SiteFixture.Root, "site/Document_Upload", call, name, "Contract/contract.pdf")));

        b.Get("RendaLix/CO/ViewListofIPs.aspx");
        Command(b, name, "Contract");
        // The Contract link returns the uploaded bytes unchanged.
        Assert.Equal("%PDF contract", Encoding.UTF8.GetString(b.Bytes));
    }

    [Fact]
    public void IndicatorListsShowOutcomeIndicatorsAndAllAndThePartnersProcessIndicators()
    {
        string oi = U("OI");
        Sql("insert into programme_outcome_indicators (programme_outcome_indicator_id, outcome_id, name) values ($1, $2, 'x')", oi, Outcome());
        string output = Output(), mine = U("P"), other = U("P");
        int rfp = Call(U("Call")), ip = Partner(U("IP"), rfp);
        // Two type-2 indicators are made under one output, and only the first is linked to the
        // partner's monitoring plan.
        int ind = (int)Sql("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (2, $1, $2, 'x') returning indicator_id", mine, output);
        Sql("insert into indicator (indicator_type_id, output_indicator_id, output_id, name) values (2, $1, $2, 'x')", other, output);
        int plan = (int)Sql("insert into monitoring_plan (ip_id, rfp_id) values ($1, $2) returning monitoring_plan_id", ip, rfp);
        Sql("insert into activity_indicator_connector (monitoring_plan_id, outcome_id, output_id, indicator_id) select $1, outcome_id, output_id, $2 from programme_output where output_id = $3", plan, ind, output);
        var b = User("Administrator,");
        b.Get("RendaLix/CO/Outcome_Indicators.aspx");
        Assert.Contains(oi, b.Html);
        b = User("IP,", ip);
        b.Get("RendaLix/CO/Outcomes.aspx");
        // A partner user is sent to login from Outcomes.aspx but may open Process_Indicators.aspx.
        Assert.Contains("Account/Login.aspx?ReturnUrl=", b.Url);
        b.Get("RendaLix/CO/Process_Indicators.aspx");
        Assert.EndsWith("RendaLix/CO/Process_Indicators.aspx", b.Url);
        // The page is split at the first "GridView2": the part before holds the grid of all
        // indicators, and the rest holds the partner's own. IndexOf returning -1 would make the
        // ranges throw.
        string all = b.Html[..b.Html.IndexOf("GridView2")], partners = b.Html[b.Html.IndexOf("GridView2")..];
        Assert.Contains(mine, all);
        Assert.Contains(other, all);
        Assert.Contains(mine, partners);
        Assert.DoesNotContain(other, partners);
    }

    [Fact]
    public void TestPageImageButtonGoesToAddReport()
    {
        var b = Browser.LoggedIn();
        b.Get("RendaLix/CO/test.aspx");
        // Clicking the page's image button must lead to the project Add_Report page.
        Click(b, "ImageButton1");
        Assert.EndsWith("RendaLix/Project/Add_Report.aspx", b.Url);
    }
}
