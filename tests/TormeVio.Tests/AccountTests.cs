/*
 * These tests drive a Browser through the login and logout pages and check four things: anonymous
 * requests are redirected to Login.aspx with a ReturnUrl, an administrator login sets login_date
 * in the "user" table, a wrong password or a deactivated account shows its own message, and the
 * cookie stops admitting the user after logout.
 */
using Xunit;

namespace TormeVio.Tests;

[Collection("site")]
public class AccountTests
{
    [Fact]
    public void LoginPageIsServedAndAnonymousUsersAreSentToIt()
    {
        var b = new Browser();
        b.Get("Account/Login.aspx");
        Assert.Contains("LogInButton", b.Html);
        b.Get("Default.aspx");
        Assert.Contains("Account/Login.aspx?ReturnUrl=", b.Url);
    }

    [Fact]
    public void AdministratorLogsInAndTheLoginDateIsSet()
    {
        var b = Browser.LoggedIn();
        Assert.EndsWith("/TormeVio/Default.aspx", b.Url);
        Assert.NotNull(SiteFixture.Scalar("SELECT login_date FROM \"user\" WHERE email = $1", SiteFixture.Admin));
    }

    [Fact]
    public void WrongPasswordShowsTheError()
    {
        var b = Browser.LoggedIn(SiteFixture.Admin, "wrong");
        Assert.Contains("Provide your correct credentials", b.Html);
        Assert.Contains("Account/Login.aspx", b.Url);
    }

    [Fact]
    public void DeactivatedUserIsRefused()
    {
        // This account is inserted with active = 0, so the login attempt that follows is expected
        // to end on the deactivation message.
        SiteFixture.Scalar("INSERT INTO \"user\" (email, password, roles, active) VALUES ('off@example.org', 'c2VjcmV0', 'IP,', 0)");
        var b = Browser.LoggedIn("off@example.org", "secret");
        Assert.Contains("Sorry you have been deactivated", b.Html);
    }

    [Fact]
    public void LogoutReturnsToTheLoginPageAndTheCookieNoLongerAdmits()
    {
        var b = Browser.LoggedIn();
        b.Get("Account/Logout.aspx");
        Assert.Contains("Account/Login.aspx", b.Url);
        b.Get("Default.aspx");
        Assert.Contains("Account/Login.aspx?ReturnUrl=", b.Url);
    }
}
