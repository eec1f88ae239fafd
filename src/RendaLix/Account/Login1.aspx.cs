/*
 * Signs a user in by checking the entered email and password against the users table. Stored
 * passwords are base64 text, handled with the Security helpers. On success it rereads the row for
 * roles and the active flag, and places the roles in an encrypted forms authentication ticket
 * cookie. It then stamps login_date and redirects to ReturnUrl only if that value starts with a
 * single "/" (not "//" or "/\"); otherwise it goes to Home.aspx. That first redirect ends the
 * request, so the later one is not reached.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.Configuration;
using System.Linq.Expressions;
using System.Data.SqlClient;
using RendaLix.Classes;
using TormeVio.Data_Access;

namespace RendaLix.Account
{
    public class Login1 : Security
    {
        protected Table Table1;
        protected Label UserNameLabel;
        protected TextBox Username;
        protected RequiredFieldValidator UsernameValidator;
        protected RegularExpressionValidator EmailValidator;
        protected Label PassWordLabel;
        protected TextBox Password;
        protected RequiredFieldValidator PasswordValidator;
        protected Label Label1;
        protected CheckBox PersistCookie;
        protected Button LogInButton;
        protected LinkButton ForgotButton;
        protected Label Error;

        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        /// <summary>
        /// A signed-in user with no ReturnUrl goes home. A ReturnUrl while signed in means the
        /// request was sent back to login from another page, so it goes to AccessDenied.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect to home page if already logged in
            if (User.Identity.IsAuthenticated)
            {
                // if it is not enters here
                if (String.IsNullOrEmpty(Request["ReturnUrl"]))
                {
                    Response.Redirect("~/Home.aspx");
                }
                else
                {
                    Response.Redirect("~/AccessDenied.aspx");
                }
            }
        }

        /// <summary>
        /// Reads the first password stored for the email, decodes it and compares it with the typed
        /// one. An unknown email gives a null password, which makes base64Decode throw. The catch
        /// shows a message and leaves decodedPassword null, so the result is false.
        /// </summary>
        private bool ValidateUser(string userName, string passWord)
        {
            // Hold the user name for use in the query
            var lvars = new { userName };
            // Allow us to carry password forward beyond end of "try" block
            string encodedPassword = null;
            string decodedPassword = null;
            try
            {
                // Find password
                // ReSharper disable once SimplifyLinqExpression
                encodedPassword = db.users.Where(data => data.email == lvars.userName).Select(data => data.password).FirstOrDefault();
                // Decode password - if password match!
                // ReSharper disable once PossibleNullReferenceException
                decodedPassword = base64Decode(encodedPassword);
            }
            catch (Exception ex) //error retrieving or decoding the password
            {
                Error.Visible = true;
                Error.Text = "Provide your correct credentials " + ex.Message;
            }
            if (decodedPassword == null)  // Email not found
                return false;
            // String.Compare with ignoreCase false returns 0 only for a case-sensitive match;
            // "Secret" and "secret" fail.
            return 0 == String.Compare(decodedPassword, passWord, false); //case sensitive
        }

        protected void LogInButton_Click(object sender, EventArgs e)
        {
            // Both inputs are trimmed, so spaces around the password are ignored here and again
            // when it is re-encoded below.
            if (ValidateUser(Username.Text.Trim(), Password.Text.Trim()))
            {
                // Ensure expectation for FormsAuthentication that username and password are encoded
                var dataCredentials = new
                {
                    uEmail = Username.Text.Trim(),
                    uPword = base64Encode(Password.Text.Trim())
                };
                // Initialize FormsAuthentication system
                FormsAuthentication.Initialize();
                // Create cookie - with contents of user roles stored
                // Get Roles from database
                string strRoles;
                // The row is matched on email and the re-encoded password, the same form
                // ValidateUser just decoded. Any failure in this block is rethrown as a "Login
                // Error" with message and stack text.
                try
                {
                    //get roles within the user table
                    // ReSharper disable once SimplifyLinqExpression
                    var query = (from data in db.users
                                 where data.email == dataCredentials.uEmail && data.password == dataCredentials.uPword
                                 select new { data.roles, data.active })
                                         .FirstOrDefault();
                    // An inactive user gets a message and returns before any ticket or cookie
                    // exists.
                    if (query.active == false)
                    {
                        Error.Visible = true;
                        Error.Text = "Sorry you have been deactivated. Please contact the system administrator.";
                        return;
                    }
                    // Get the role
                    // ReSharper disable once PossibleNullReferenceException
                    strRoles = query.roles.Trim();
                }
                catch (Exception ex)
                {
                    throw new Exception("Login Error " + ex.Message + " " + ex.StackTrace);
                }

                // Version 1, valid for 120 minutes, persistent when the box is ticked, with the
                // trimmed roles string carried as the ticket's UserData.
                FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1,
                                                                                 dataCredentials.uEmail.Trim(),
                                                                                 DateTime.Now,
                                                                                 DateTime.Now.AddMinutes(120),
                                                                                 PersistCookie.Checked,
                                                                                 strRoles,
                                                                                 FormsAuthentication.FormsCookiePath);

                // Encrypt the ticket.
                string encTicket = FormsAuthentication.Encrypt(ticket);

                // Create the cookie.
                HttpCookie authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, encTicket);
                // Without Expires the cookie is a session cookie that the browser drops on close;
                // a persistent login makes it expire with the ticket.
                if (PersistCookie.Checked)
                {
                    authCookie.Expires = ticket.Expiration;
                }

                // save cookie and redirect back to originating URL
                Response.Cookies.Add(authCookie);

                // Update log time/date on database - only if User has logged in through this application
                var user = db.users.FirstOrDefault(data => data.email == dataCredentials.uEmail);
                // ReSharper disable once PossibleNullReferenceException
                if (user != null)
                {
                    // This runs after the cookie is queued, so a failed save here surfaces as an
                    // exception after sign-in has already been set up.
                    user.login_date = DateTime.Now;
                    // save record to database
                    db.SaveChanges();
                }

                // Redirect back to the originating URL - to home screen if one doesn't exist.
                 // if it is not enters here
                if (String.IsNullOrEmpty(Request["ReturnUrl"]) || !Request["ReturnUrl"].StartsWith("/") || Request["ReturnUrl"].StartsWith("//") || Request["ReturnUrl"].StartsWith("/\\"))
                {
                    //redirect to the home page
                    Response.Redirect("~/Home.aspx");
                }
                // if it is enters here
                // ReSharper disable once PossibleNullReferenceException
                Response.Redirect(Request.QueryString["ReturnUrl"].Trim(), true);
            }
            // Otherwise show error message
            else
            {
                // This overwrites any text ValidateUser placed in Error.
                Error.Visible = true;
                Error.Text = "Provide your correct credentials";
            }
        }

        protected void ForgotButton_Click(object sender, EventArgs e)
        {
            // Passing true ends the current request immediately after the redirect.
            Response.Redirect("~/Account/Forgot.aspx", true);
        }
    }

}
