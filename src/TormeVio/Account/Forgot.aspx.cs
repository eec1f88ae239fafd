/*
 * Handles the forgot-password form. It looks up the stored password for the entered email, decodes
 * it with the Security base class's base64Decode, and mails it to that address with SmtpClient.
 * The Error label shows each outcome, and a successful send clears the email box.
 */
using System;
using System.Web.UI;
using TormeVio.Data_Access;
using System.Text;
using System.Web.UI.WebControls;
using TormeVio.Classes;
using System.Net.Mail;
using System.Linq;

namespace TormeVio.Account
{
    public partial class ForgotPassword : Security
    {
        /// <summary>
        /// One entity context per page instance, used by the click handler's query.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void GetPWordButton_Click(object sender, EventArgs e)
        {
            var lEnteredEmail = EmailTX.Text.Trim();
            string lPassword = null;
            
            // run query to find if username exists and password are valid
            try
            {

                // FirstOrDefault gives null when no user has this email; base64Decode then throws
                // on the null, so the catch runs and lPassword stays null.
                var password = (from data in db.users
                                where data.email == lEnteredEmail
                                select data.password).FirstOrDefault();

                lPassword = Security.base64Decode(password);
            }
            catch (Exception err)
            {
                // This message does not last: lPassword is still null, so the check below replaces
                // Error.Text with the not-found text.
                Error.Visible = true;
                Error.Text = "DATABASE ERROR: " + err.Message +
                    "<br />" + err.StackTrace;
            }

            // Null here covers both an unknown email and any query or decode failure.
            if (lPassword == null)
            {
                Error.Visible = true;
                Error.Text = "That Email address is not in the database. Please contact the System Administrator.";
            }
            else
            {
                ////send email
                MailMessage enMessage = new MailMessage();
                // MailAddress throws for a malformed address, and this line is outside the try
                // below, so that exception leaves the handler.
                enMessage.To.Add(new System.Net.Mail.MailAddress(lEnteredEmail));
                enMessage.Subject = "Monitoring and Evaluation Reporting System User Password";
                StringBuilder sbEmail = new StringBuilder();
                sbEmail.Append("Your current login details are:").AppendLine().AppendLine();
                sbEmail.Append("Username: " + lEnteredEmail).AppendLine();
                sbEmail.Append("Default Password: " + lPassword).AppendLine().AppendLine();
                sbEmail.Append("You can access the system here: http://reporting.example/ ").AppendLine().AppendLine();
                sbEmail.Append("Thank you").AppendLine().AppendLine();
                sbEmail.Append("M&E team").AppendLine().AppendLine().AppendLine();
                sbEmail.Append("*This email is automatically generated - please do not reply").AppendLine();
                enMessage.Body = sbEmail.ToString();
                enMessage.Priority = MailPriority.Normal;
                // The parameterless SmtpClient takes host, port and sender from the application's
                // mail settings; no From address is set on the message.
                SmtpClient enSMTPClient = new SmtpClient();
                
                try
                {
                    enSMTPClient.Send(enMessage);

                    //give some feedback to the user
                Error.Text = "Please check your inbox for your password.";
                Error.Visible = true;
                EmailTX.Text = string.Empty;
                }
                catch (Exception err)
                {
                    // On a failed send the email box keeps its text so the user can try again.
                    Error.Text = "MSG NOT SENT";
                    Error.Visible = true;
                }


            }
        }
    }
}
