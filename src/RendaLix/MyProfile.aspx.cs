/*
 * Lets the signed-in user view and change their own first name, last name and password. Page_Load
 * finds the user row whose email equals the login name and prefills the form. SaveButton_Click
 * writes the edited values back and redirects to this page, so the saved values load again.
 */
using TormeVio.Data_Access;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RendaLix.Classes;
using System.Data;

namespace RendaLix
{
    public class MyProfile : Security
    {
        protected Table Table1;
        protected Label Label1;
        protected TextBox FirstNameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected Label Label2;
        protected TextBox LastNameTextBox;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Label Label5;
        protected TextBox PasswordTextBox1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Label Label6;
        protected TextBox PasswordTextBox2;
        protected CompareValidator CompareValidator1;
        protected Button SaveButton;

        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The login name is matched against the email column, which holds the address
            // Register_User stores and mails as the username.
            string username = User.Identity.Name;
            user user_instance;
            try
            {
                // With no matching row, FirstOrDefault returns null and the next line throws,
                // which ends in the catch below.
                user_instance = db.users.Where(data => data.email == username).FirstOrDefault();
             
                // This runs on every request, postbacks included, but it sets attributes and not
                // Text. The posted edits stay in the Text properties for SaveButton_Click to read.
                FirstNameTextBox.Attributes.Add("value", user_instance.first_name);
                LastNameTextBox.Attributes.Add("value", user_instance.last_name);
                PasswordTextBox1.Attributes.Add("value", Classes.Security.base64Decode(user_instance.password));
                PasswordTextBox2.Attributes.Add("value", Classes.Security.base64Decode(user_instance.password));
            }
            catch (Exception e1)
            {
                throw new Exception("PROFILE ERROR: " + e1.Message + " " + e1.StackTrace);
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            string username = User.Identity.Name;
            user user_instance;
            try
            {
                // SingleOrDefault throws if two rows share the email. With no match the profile is
                // left unchanged and nothing is saved.
                user_instance = db.users.Where(u => u.email == username).SingleOrDefault();

                if (user_instance != null)
                {
                    user_instance.first_name = FirstNameTextBox.Text.Trim();
                    user_instance.last_name = LastNameTextBox.Text.Trim();
                    user_instance.password = Classes.Security.base64Encode(PasswordTextBox1.Text.Trim());
                    db.SaveChanges();
                    // A redirect inside the try raises ThreadAbortException to end the request.
                    // The when filter lets that exception pass, so it is not rewrapped as a
                    // profile error.
                    Response.Redirect("~/MyProfile.aspx");
                }
            }
            catch (Exception e1) when (!(e1 is System.Threading.ThreadAbortException))
            {
                throw new Exception("PROFILE ERROR: " + e1.Message + " " + e1.StackTrace);
            }
        }
    }
}
