/*
 * Creates a user account from the registration form. It gathers names, email, selected roles,
 * project and regions, encodes the password with base64Encode, and saves a new users row only when
 * no row has that email. After saving, it emails the new user their login details. Label8 reports
 * the outcome, and failures outside the mail send are rethrown from the handler.
 */
using TormeVio.Classes;
using System;
using System.Net.Mail;
using System.Security;
using System.Text;
using System.Web.UI;
using TormeVio.Data_Access;
using System.Linq;
using System.Web.UI.WebControls;

namespace TormeVio.Account
{
    public partial class Register : Security
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddUserButton_Click(object sender, EventArgs e)
        {

            var firstName = FirstNameTextBox.Text.Trim();
            var lastName = LastNameTextBox.Text.Trim();
            var Email = EmailTextBox.Text.Trim();
            var region = string.Empty;
            var project = string.Empty;
            var roles = "";

            ListItem item;
            // Roles become a comma-terminated list of item texts; selecting Admin and Viewer gives
            // "Admin,Viewer,".
            foreach (object selItem in RolesListBox.Items)
            {
                item = (ListItem)selItem;
                if (item.Selected)
                {
                    roles = roles + item.Text.Trim() + ",";
                }
            }

            // Selected values are joined with no separator and later parsed as one int; a single
            // selection "12" gives ip_id 12.
            foreach (object selItem in ProjectListBox.Items)
            {
                item = (ListItem)selItem;
                if (item.Selected)
                {
                    project += item.Value.Trim();
                }
            }

            // Regions use item values rather than texts and are comma-terminated, like the roles.
            foreach (object selItem in RegionListBox.Items)
            {
                item = (ListItem)selItem;
                if (item.Selected)
                {
                    region = region + item.Value.Trim() + ",";
                }
            }
            string lPassword = PasswordTextBox1.Text.Trim();
            // bool.Parse accepts only "true" or "false" in any letter case and throws otherwise;
            // these parses run before the try below.
            bool active = bool.Parse(ActiveList.SelectedValue.Trim());

            bool sendEmailNotification = bool.Parse(SendEmailNotificationList.SelectedValue.Trim());

            // The stored form is Base64 of the UTF-8 bytes, which Login re-creates from the typed
            // password when it matches a user.
            string password = Security.base64Encode(lPassword);


            // Check if the user already exists
            try
            {
                // An existing row with this email stops the handler with a message, and nothing is
                // saved.
                var user = db.users.Where(u => u.email == Email).FirstOrDefault();

                if (user != null)
                {
                    Label8.Text = Email + " has already been added to the database.";
                    return;
                }
                else if (user == null)
                {
                    var newUser = new TormeVio.Data_Access.user();

                    newUser.first_name = firstName;
                    newUser.last_name = lastName;
                    newUser.email = Email;
                    // An empty project or region leaves that field unset; int.Parse throws for a
                    // non-numeric project, and the outer catch rethrows it.
                    if (project != string.Empty)
                        newUser.ip_id = int.Parse(project);
                    if (region != string.Empty)
                        newUser.region = region;
                    newUser.roles = roles;
                    newUser.password = password;
                    newUser.active = active;
                    newUser.send_email = sendEmailNotification;

                    db.users.Add(newUser);
                    // The row is saved before the mail is sent, so the account exists even if
                    // sending fails.
                    db.SaveChanges();

                    MailMessage enMessage = new MailMessage();
                    enMessage.To.Add(new System.Net.Mail.MailAddress(Email, lastName));
                    enMessage.Subject = "Welcome to the new Monitoring and Evaluation Reporting System";
                    StringBuilder sbEmail = new StringBuilder();
                    sbEmail.Append("Hello " + firstName + ",").AppendLine().AppendLine();
                    sbEmail.Append("You have recently been added as a user on the new ‘ALSAVIK Kenya (Dravalix Dratetra) M&E Reporting System’.").AppendLine().AppendLine();
                    sbEmail.Append("Your current login details are:").AppendLine().AppendLine();
                    sbEmail.Append("Username: " + Email).AppendLine();
                    // The message uses lPassword, the typed text, rather than the encoded value
                    // stored above.
                    sbEmail.Append("Default Password: " + lPassword).AppendLine().AppendLine();
                    sbEmail.AppendLine().AppendLine().AppendLine();

                    sbEmail.Append("You can access the system here: http://reporting.example ").AppendLine().AppendLine();
                    sbEmail.Append("Thank you").AppendLine().AppendLine();
                    sbEmail.Append("M&E team").AppendLine().AppendLine().AppendLine();
                    sbEmail.Append("*This email is automatically generated - please do not reply").AppendLine();

                    enMessage.Body = sbEmail.ToString();
                    // The parameterless SmtpClient relies on the application's mail settings for
                    // host and sender.
                    SmtpClient enSMTPClient = new SmtpClient();
                    try
                    {
                        enSMTPClient.Send(enMessage);
                        //reassure the user that it has been saved in the database
                        Label8.Text = firstName + " " + lastName + " has been added to the system database";

                        // Only the name and email boxes are cleared; list selections and dropdowns
                        // keep their values.
                        FirstNameTextBox.Text = string.Empty;
                        LastNameTextBox.Text = string.Empty;
                        EmailTextBox.Text = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        // A failed send is reported, but the saved user remains in the database.
                        Label8.Text = "MSG NOT SENT " + ex.Message + "<br />" + ex.StackTrace;
                    }
                    
                }
            }
            catch (Exception err)
            {
                // Database and parse failures are rethrown with the original as inner exception,
                // ending the request with an error.
                throw new Exception("ERROR adding User " + err.Message + " " + err.StackTrace, err);
            }
        }


    }
}
