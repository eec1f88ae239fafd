/*
 * Shows and updates the signed-in user's profile, using the users row whose email equals the login
 * name. Page_Load fills the text boxes from that row, and SaveButton_Click writes the trimmed
 * fields back through the same context field, saves them and redirects to reload the page.
 * Failures are rethrown as exceptions prefixed PROFILE ERROR.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using TormeVio.Classes;
using TormeVio.Data_Access;

namespace TormeVio
{
    public partial class MyProfile : Security
    {
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {
            user dataUser = null;
            string name = User.Identity.Name;
            try
            {
                // If no row matches, dataUser stays null and the next line throws, which the catch
                // wraps.
                dataUser = db.users.Where(data => data.email == name).FirstOrDefault();

                FirstNameTextBox.Attributes.Add("value", dataUser.first_name);
                LastNameTextBox.Attributes.Add("value", dataUser.last_name);
                PasswordTextBox1.Attributes.Add("value", base64Decode(dataUser.password));
                PasswordTextBox2.Attributes.Add("value", base64Decode(dataUser.password));
            }
            catch (Exception ex)
            {

                throw new Exception("PROFILE ERROR: " + ex.Message + " " + ex.StackTrace);
            }
           
        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            user dataUser = null;
            string name = User.Identity.Name;
            try
            {
                // SingleOrDefault throws when several rows share the email, while a missing row
                // just skips the save.
                dataUser = db.users.SingleOrDefault(u => u.email == name);


                if (dataUser != null)
                {
                    dataUser.first_name = FirstNameTextBox.Text.Trim();
                    dataUser.last_name = LastNameTextBox.Text.Trim();
                    dataUser.password = base64Encode(PasswordTextBox1.Text.Trim());

                    db.SaveChanges();
                    // Redirect ends the request by aborting the thread, so the catch filter lets
                    // ThreadAbortException pass unwrapped.
                    Response.Redirect("~/MyProfile.aspx");
                }
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {

                throw new Exception("PROFILE ERROR: " + ex.Message + " " + ex.StackTrace);
            }
           
        }

    }
}
