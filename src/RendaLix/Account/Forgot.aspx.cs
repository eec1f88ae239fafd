/*
 * Looks up the stored password for the entered email and turns it back into text with the
 * base64Decode inherited from Security. It then emails the address its login details over SMTP and
 * redirects to the login page. The outcome, including lookup and send failures, is reported
 * through the Error label. The lookup reads the users table through the entity context created
 * with the page.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using System.Net.Mail;
using RendaLix.Classes;
using TormeVio.Data_Access;
using System.Data.SqlClient;

namespace RendaLix.Account
{
    public class Forgot : Security
    {
        protected Label Error;
        protected Label Label3;
        protected Table Table1;
        protected Label Label1;
        protected TextBox EmailTX;
        protected Button GetPWordButton;

        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void GetPWordButton_Click(object sender, EventArgs e)
        {
            // Hold the entered email for use in the query
            var lvars = new { enteredEmail = EmailTX.Text.Trim() };
            // Allow us to carry password forward beyond end of "try" block
            string encodedPassword = null;
            // Stays null both when the email matches no user and when the lookup or decoding
            // throws, so one null check covers both cases.
            string decodedPassword = null;
            try 
            {
                // Find password
                // ReSharper disable once SimplifyLinqExpression
                encodedPassword = db.users.Where(data => data.email == lvars.enteredEmail).Select(data => data.password).FirstOrDefault();
                // Decode password - if password match!
                // ReSharper disable once PossibleNullReferenceException
                decodedPassword = base64Decode(encodedPassword);
            }
            catch (Exception ex) //error retrieving or decoding the password
            {
                Error.Visible = true;
                // Execution continues after this; decodedPassword is still null, so the check
                // below replaces this text with the not-found message.
                Error.Text = "DATABASE ERROR: " + ex.Message + "<br />" + ex.StackTrace;
            }
                // ReSharper disable once RedundantCheckBeforeAssignment
            if (decodedPassword == null)
            {
                Error.Visible = true;
                // FirstOrDefault gives null for an unknown email, and base64Decode then throws on
                // null, which leads here.
                Error.Text = "That Email address is not in the database. Please contact the System Administrator.";
            }
            else
            {
                //Notify user their password was emailed to them

                string emailSubject = "Monitoring and Evaluation Reporting System User Password";
                StringBuilder emailBody = new StringBuilder();
                // Create new message
                MailMessage msz = new MailMessage();
                //Set Email Envelope
                msz.From = new MailAddress("noreply@mailer.example", "M&E");
                // The mail goes to the address that was typed, which matched a users.email row
                // exactly.
                msz.To.Add(new MailAddress(lvars.enteredEmail));
                // Set Subject
                msz.Subject = emailSubject;

                // Set Body
                emailBody.Append("Your current login details are:").AppendLine().AppendLine();
                emailBody.Append("Username: " + lvars.enteredEmail).AppendLine();
                // The decoded stored password is placed in the message body as text.
                emailBody.Append("Default Password: " + decodedPassword).AppendLine().AppendLine();
                emailBody.Append("You can access the system here: http://www.gmail.com/ ").AppendLine().AppendLine();
                emailBody.Append("Thank you").AppendLine().AppendLine();
                emailBody.Append("M&E team").AppendLine().AppendLine().AppendLine();
                emailBody.Append("*This email is automatically generated - please do not reply").AppendLine();
                // AppendLine adds Environment.NewLine, so the blank lines between sections come
                // from the repeated calls.
                msz.Body = emailBody.ToString();


                // Set Priority
                msz.Priority = MailPriority.Normal;

                //Set SMTP server
                SmtpClient smtpClient = new SmtpClient();
                // Set Opptions

                smtpClient.Host = "smtp.gmail.com";
                smtpClient.Port = 587;
                smtpClient.EnableSsl = true;
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtpClient.UseDefaultCredentials = false;
                // The sender address doubles as the SMTP user name.
                smtpClient.Credentials = new System.Net.NetworkCredential(msz.From.Address, "SMTP_PASSWORD_PLACEHOLDER");

                //Send the message.
                try
                {
                    // A delivery failure throws an SmtpException and falls to the catch below,
                    // which shows "MSG NOT SENT".
                    smtpClient.Send(msz);

                    // Response.Redirect(url) ends the request by throwing ThreadAbortException.
                    // The catch below briefly sees it, but the runtime rethrows it, so the
                    // redirect still goes through and this label text is never shown.
                    Error.Text = "Please check your inbox for your password.";
                    Error.Visible = true;
                    // clear the email textbox
                    EmailTX.Text = string.Empty;
                    // redirct back to login page
                    Response.Redirect("~/RendaLix/Account/login.aspx");
                }
                catch (Exception ex)
                {
                    Error.Text = "MSG NOT SENT";
                    Error.Visible = true;
                }
            }
        }
    }
}
