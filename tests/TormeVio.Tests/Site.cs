/*
 * Shares a running site and its data with the tests. SiteFixture starts the site once per
 * collection unless it already answers, and gives the tests direct SQL access and the mail files
 * the site writes. Browser is a small HTTP client that keeps cookies and replays WebForms
 * postbacks by copying the current page's hidden fields. Each request replaces Html, Url and
 * Response, so Post, Name and Bytes always act on the last page fetched, and a page must be loaded
 * with Get before anything is posted.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace TormeVio.Tests;

/// <summary>Starts the site once with the README's start command (fresh database), unless it already runs.</summary>
public class SiteFixture
{
    /// <summary>
    /// Five levels up from the build output directory, which is where the start.sh and site folders
    /// are looked up.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
    public const string Admin = "admin@example.org", AdminPassword = "Admin123!";

    public SiteFixture()
    {
        // A successful login page means the site already runs. A refused connection surfaces
        // through .Result as an AggregateException and is swallowed. Any failure status also falls
        // through to start the site.
        try { if (new HttpClient().GetAsync(Browser.Base + "Account/Login.aspx").Result.IsSuccessStatusCode) return; }
        catch (AggregateException) { }
        // Standard output is read to the end before WaitForExit, so a full output pipe cannot
        // stall the script.
        var start = Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true });
        string output = start.StandardOutput.ReadToEnd();
        start.WaitForExit();
        if (start.ExitCode != 0) throw new Exception("start.sh failed: " + output);
    }

    /// <summary>
    /// Opens a new connection for every call. The arguments are bound, in order, to $1, $2 and so
    /// on. It returns the first column of the first row: null when there are no rows, and DBNull
    /// when the value is SQL null.
    /// </summary>
    public static object Scalar(string sql, params object[] args)
    {
        using var con = new NpgsqlConnection("Host=127.0.0.1;Username=dravalix;Password=dravalix;Database=dravalix");
        con.Open();
        using var cmd = new NpgsqlCommand(sql, con);
        foreach (var a in args) cmd.Parameters.Add(new NpgsqlParameter { Value = a });
        return cmd.ExecuteScalar();
    }

    /// <summary>The mails written for <paramref name="to"/>: headers, then the body (Base64 bodies decoded).</summary>
    public static string[] Mails(string to) =>
        Directory.GetFiles(Path.Combine(Root, "site/App_Data/Mail"), "*.eml").Select(File.ReadAllText)
            .Where(m => m.Contains(to)).Select(Decode).ToArray();

    /// <summary>
    /// Splits at the first blank line written as two LF characters. A mail without one, or without
    /// the base64 transfer header anywhere, is returned as read. Otherwise the rest is decoded as
    /// UTF-8.
    /// </summary>
    static string Decode(string mail)
    {
        int body = mail.IndexOf("\n\n");
        if (body < 0 || !mail.Contains("Content-Transfer-Encoding: base64")) return mail;
        return mail[..body] + "\n\n" + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(mail[body..].Trim()));
    }
}

/// <summary>
/// The name matches the [Collection("site")] attribute on both test classes.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>A browser: keeps cookies, posts forms back with their hidden fields.</summary>
public class Browser
{
    public const string Base = "http://127.0.0.1:8080/TormeVio/";
    readonly HttpClient http;
    /// <summary>
    /// Both start empty. Post before any Get fails, because an empty Url cannot be turned into a
    /// Uri.
    /// </summary>
    public string Html = "", Url = "";
    public HttpResponseMessage Response;

    public Browser()
    {
        // The cookie container keeps the login session between requests. The long timeout leaves
        // room for slow pages such as PDF generation.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { Timeout = TimeSpan.FromMinutes(5) };
    }

    /// <summary>
    /// Defaults to the administrator. It does not check that the login worked; tests see a failure
    /// on the next page.
    /// </summary>
    public static Browser LoggedIn(string email = SiteFixture.Admin, string password = SiteFixture.AdminPassword)
    {
        var b = new Browser();
        b.Get("Account/Login.aspx");
        b.Post(new() { ["Username"] = email, ["Password"] = password }, "LogInButton");
        return b;
    }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Base + path));

    /// <summary>Posts the current page's form with its hidden fields, the given fields (matched by the end of
    /// their name) and either a submit button (name ends with <paramref name="button"/>) or an __EVENTTARGET.</summary>
    public string Post(Dictionary<string, string> fields, string button = null, string eventTarget = null, string eventArgument = "")
    {
        // Later hidden fields with the same name overwrite earlier ones. A field without a value
        // attribute is sent as an empty string.
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            form[Attr(m.Value, "name")] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
        // Short ids are resolved with Name, so "CATextBox" is sent under its full name, for
        // example "ctl00$MainContent$CATextBox".
        foreach (var f in fields) form[Name(f.Key)] = f.Value;
        // Like a browser, sends the clicked button's name with a value ("x") so the page knows
        // which button was pressed.
        if (button != null) form[Name(button)] = "x";
        // For links and grid commands, the target is also resolved with Name and sent with its
        // argument.
        if (eventTarget != null) { form["__EVENTTARGET"] = Name(eventTarget); form["__EVENTARGUMENT"] = eventArgument; }
        // The form's action is usually relative; it is resolved against the current Url.
        string action = WebUtility.HtmlDecode(Attr(Regex.Match(Html, "<form[^>]*>").Value, "action"));
        var req = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), action)) { Content = new FormUrlEncodedContent(form) };
        return Send(req);
    }

    /// <summary>The full name of the form field whose name ends with $id (or equals id).</summary>
    public string Name(string id)
    {
        // Returns the first name attribute equal to id or ending in "$" plus id. For example,
        // "ReportButton" matches "ctl00$MainContent$ReportButton". When nothing matches, id itself
        // is returned.
        var m = Regex.Matches(Html, "name=\"([^\"]*)\"").Select(x => x.Groups[1].Value)
            .FirstOrDefault(n => n == id || n.EndsWith("$" + id));
        return m ?? id;
    }

    public string Send(HttpRequestMessage req)
    {
        // HttpClient follows redirects by default, so RequestMessage holds the last request and
        // Url becomes the final page, such as the saved list after a submit.
        Response = http.Send(req);
        Url = Response.RequestMessage.RequestUri.ToString();
        Html = Response.Content.ReadAsStringAsync().Result;
        return Html;
    }

    /// <summary>
    /// Reads the body of the last response as raw bytes, which is how PDF replies are checked.
    /// </summary>
    public byte[] Bytes => Response.Content.ReadAsByteArrayAsync().Result;

    static string Attr(string tag, string name)
    {
        // Returns null when the attribute is absent, so callers can tell a missing value from an
        // empty one.
        var m = Regex.Match(tag, name + "=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }
}
