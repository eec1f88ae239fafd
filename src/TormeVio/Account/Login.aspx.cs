/*
 * Signs users in with forms authentication. LogInButton_Click first calls ValidateUser, which
 * decodes the stored password for the email and compares it with the typed one. On success it
 * reads the user's roles and active flag, issues a 120-minute ticket that carries the roles,
 * records the login date and redirects. Page_Load sends an already signed-in user to the home page
 * unless a ReturnUrl is present.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using TormeVio.Classes;
using TormeVio.Data_Access;

namespace TormeVio.Account
{
    public partial class Login : Security
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                if (User.Identity.IsAuthenticated)
                {
                    // When a ReturnUrl is present, the login form is shown even to an
                    // authenticated user.
                    if (string.IsNullOrEmpty(Request["ReturnUrl"]))
                    {
                        Response.Redirect("~/Default.aspx");
                    }
                   
                }
            }
        }

        private bool ValidateUser(string userName, string passWord)
        {
            string lPassWord = null;

            // run query to find if username exists and password are valid
            try
            {
                var result = db.users.Where(data => data.email == userName).Select(data => data.password).FirstOrDefault();

                // An unknown email gives a null result, base64Decode throws on it, and the catch
                // leaves lPassWord null.
                lPassWord = Security.base64Decode(result);
                
            }
            catch (Exception e)
            {
                Error.Visible = true;
                Error.Text = "Provide your correct credentials" + e.Message;
            }

            // The comparison is case-sensitive, and null sorts before every string, even the empty
            // one, so a failed lookup never matches.
            return 0 == string.Compare(lPassWord,passWord,false);
        }


        protected void LogInButton_Click(object sender, EventArgs e)
        {
            if (ValidateUser(Username.Text.Trim(), Password.Text.Trim()))
            {
                string roles=string.Empty;

                var uEmail = Username.Text.Trim();
                // Re-encoding the typed password gives its stored form, so the query below can
                // match on email and encoded password together.
                var uPword = Security.base64Encode(Password.Text.Trim());

                System.Web.Security.FormsAuthentication.Initialize();

                try
                {
                    // If no row comes back, userInfo is null and reading active throws into the
                    // catch below.
                    var userInfo = db.users.Where(data => data.email == uEmail && data.password == uPword)
                        .Select(data => new
                        {
                            data.roles,
                            data.active,
                        }).FirstOrDefault();

                    // A deactivated user stops here, before any ticket or cookie is made.
                    if (userInfo.active == false)
                    {
                        Error.Visible = true;
                        Error.Text = "Sorry you have been deactivated. Please contact the system administrator.";

                        return;
                    }
                    else
                    {
                        roles = userInfo.roles.Trim();
                    }
                }
                catch (Exception err)
                {
                    // The rethrow ends the handler, so no cookie is issued when this lookup fails.
                    throw new Exception("Login Error " + err.Message + " " + err.StackTrace);
                }
                 
                // Version 1, issued now and expiring 120 minutes later; the persistent flag
                // follows the checkbox, and the trimmed roles string travels as the ticket's
                // UserData.
                FormsAuthenticationTicket tickit = new FormsAuthenticationTicket(1
                , uEmail.Trim(),
                    DateTime.Now,
                        DateTime.Now.AddMinutes(120),
                        PersistCookie.Checked,
                        roles, 
                        FormsAuthentication.FormsCookiePath);



                // Encrypt the ticket.

                string encrytedTicket = FormsAuthentication.Encrypt(tickit);

                // Create the cookie.
                HttpCookie authenticationCookie = 
                    new HttpCookie(FormsAuthentication.FormsCookieName
                        , encrytedTicket);

                // Without Expires the cookie lasts only for the browser session; with it, the
                // cookie lives until the ticket's 120-minute expiry.
                if (PersistCookie.Checked)
                    authenticationCookie.Expires = tickit.Expiration;


                Response.Cookies.Add(authenticationCookie);

                // A separate lookup returns the tracked entity so that login_date can be changed
                // and saved.
                var user = db.users.Where((data => data.email == uEmail)).FirstOrDefault();

                if (user != null)
                {
                    user.login_date = DateTime.Now;
                    db.SaveChanges();
                }


                // A ReturnUrl is followed only when it starts with a single slash and not with
                // "//" or "/\", which browsers read as another host; "/Reports.aspx" is followed,
                // while an absolute URL or "//host/x" goes to Default.aspx.
                if (string.IsNullOrEmpty(Request["ReturnUrl"]) || !Request["ReturnUrl"].StartsWith("/") || Request["ReturnUrl"].StartsWith("//") || Request["ReturnUrl"].StartsWith("/\\"))
                    Response.Redirect("~/Default.aspx");
                else
                    Response.Redirect(Request.QueryString["ReturnUrl"].Trim(), true);
            }
            else
            {
                Error.Visible = true;
                Error.Text = "Provide your correct credentials......";
            }

                
        }

        /// <summary>
        /// endResponse true stops processing of the page at the redirect.
        /// </summary>
        protected void ForgotButton_Click(object sender, EventArgs e)
        {
            // redirect to change password page
            Response.Redirect("~/Account/Forgot.aspx", true);
        }


    }
}
