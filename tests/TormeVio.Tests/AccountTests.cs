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
}
