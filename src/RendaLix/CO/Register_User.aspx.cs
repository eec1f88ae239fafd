/*
 * Creates a user account from the registration form and then emails the new user their login
 * details. AddUserButton_Click reads the text boxes and list selections into strings and looks up
 * the email address to refuse duplicates. Otherwise it fills a new user entity, saves it through
 * the page's entity context, then builds and sends a plain-text welcome message. The account is
 * saved before the mail is sent, so a mail failure leaves the user stored and shows the error in
 * Label8.
 */
using CustomDropDownList;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using RendaLix.Classes;
using System.Text;
using TormeVio.Data_Access;

namespace RendaLix.CO
{
    /// <summary>
    /// Inherits from Security, which supplies the base64Encode call whose result is stored as the
    /// password.
    /// </summary>
    public class Register_User : Security
    {
        protected EntityDataSource RolesDataSource;
        protected EntityDataSource RegionDataSource;
        protected EntityDataSource ProjectDataSource;
        protected Table Table1;
        protected Label Label1;
        protected TextBox FirstNameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected Label Label2;
        protected TextBox LastNameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Label Label3;
        protected TextBox EmailTextBox;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Label Label9;
        protected ListBox RegionListBox;
        protected Label Label10;
        protected ListBox ProjectListBox;
        protected Label Label4;
        protected ListBox RolesListBox;
        protected Label Label5;
        protected TextBox PasswordTextBox1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Label Label6;
        protected TextBox PasswordTextBox2;
        protected CompareValidator CompareValidator1;
        protected Label Label7;
        protected DropDownList ActiveList;
        protected Label Label11;
        protected DropDownList SendEmailNotificationList;
        protected Button AddUserButton;
        protected Label Label8;

        /// <summary>
        /// A new entity context is created with each page instance, so every postback queries and
        /// saves through a fresh context.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddUserButton_Click(object sender, EventArgs e)
        {
            //get details
            string firstname = FirstNameTextBox.Text.Trim();
            string lastname = LastNameTextBox.Text.Trim();
            string email = EmailTextBox.Text.Trim();
            string region = string.Empty;
            string project = string.Empty;
            string role = "";

            // Selected role texts are joined with a comma after each one, so roles A and B give
            // "A,B,". With none selected, role stays empty and is still stored.
            foreach (ListItem item in RolesListBox.Items)
            {
                if (item.Selected)
                {
                    role = role + item.Text.Trim() + ",";
                }
            }

            // Project values are appended with no separator and later parsed as one integer, so a
            // single selected value "7" becomes ip_id 7.
            foreach (ListItem item in ProjectListBox.Items)
            {
                if (item.Selected)
                {
                    project += item.Value.Trim();
                }
            }

            // Region values end in a comma like roles, so values 2 and 5 give "2,5,".
            foreach (ListItem item in RegionListBox.Items)
            {
                if (item.Selected)
                {
                    region = region + item.Value.Trim() + ",";
                }
            }
            string password = PasswordTextBox1.Text.Trim();
            // bool.Parse accepts only "True" or "False" in any letter case. Any other list value
            // throws FormatException here, before the try block, so that exception is not wrapped.
            bool active = bool.Parse(ActiveList.SelectedValue.Trim());
            bool sendemail = bool.Parse(SendEmailNotificationList.SelectedValue.Trim());

            string encodedPassword = base64Encode(password);

            user user_instance;
            try
            {
                // Email is the duplicate key: an existing row with the same address stops the
                // insert and only sets the message in Label8.
                user_instance = db.users.Where(u => u.email == email).FirstOrDefault();

                if (user_instance != null)//email already exists - set lable to show this
                {
                    Label8.Text = email + " has already been added to the database.";
                }
                else if (user_instance == null)
                {
                    user_instance = new user();
                    user_instance.first_name = firstname;
                    user_instance.last_name = lastname;
                    user_instance.email = email;
                    // An empty project or region leaves ip_id or region at the value a new user
                    // entity starts with.
                    if (project != string.Empty)
                    {
                        user_instance.ip_id = Int32.Parse(project);
                    }

                    if (region != string.Empty)
                    {
                        user_instance.region = region;
                    }

                        user_instance.roles = role;
                    
                    user_instance.password = encodedPassword;
                    user_instance.active = active;
                    user_instance.send_email = sendemail;
                    db.users.Add(user_instance);
                    // The user is saved before the mail is built, so the account exists even if
                    // sending fails below.
                    db.SaveChanges();

                    MailMessage mail = new MailMessage();
                    // The recipient's display name is the last name only.
                    mail.To.Add(new MailAddress(email, lastname));
                    mail.Subject = "Welcome to the new Monitoring and Evaluation Reporting System";

                    StringBuilder sb = new StringBuilder();
                    sb.Append("Hello " + firstname + ",");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("You have recently been added as a user on the new ‘Dravalix Partner Network M&E Reporting System’.");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("Your current login details are:");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("Username: " + email);
                    sb.AppendLine();
                    // The body contains the password as it was typed, not the encoded form stored
                    // above.
                    sb.Append("Default Password: " + password);
                    sb.AppendLine();
                    sb.AppendLine();

                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("You can access the system here: http://reporting.example " );
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("Thank you");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("M&E team");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.Append("*This email is automatically generated - please do not reply");
                    sb.AppendLine();
                    mail.Body = sb.ToString();

                    // Created without arguments, SmtpClient takes its host and delivery settings
                    // from the application configuration.
                    SmtpClient smtpClient = new SmtpClient();

                    // Mail errors are caught here, so they never reach the outer handler. The form
                    // is cleared only when sending succeeds, so the entries stay in place after a
                    // failure.
                    try
                    {
                        smtpClient.Send(mail);
                        Label8.Text = firstname + " " + lastname + " has been added to the system database";
                        FirstNameTextBox.Text = string.Empty;
                        LastNameTextBox.Text = string.Empty;
                        EmailTextBox.Text = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Label8.Text = "MSG NOT SENT " + ex.Message + "<br />" + ex.StackTrace;
                    }
                }
            }
            catch (Exception e2)
            {
                // Lookup and save failures are rethrown with the original as the inner exception
                // instead of being reported in Label8.
                throw new Exception("ERROR adding User " + e2.Message + " " + e2.StackTrace, e2);
            }
        }
    }
}
