/*
 * Builds one project (an implementing_partner row) from three parsed drop-down IDs and two trimmed
 * text boxes. It can also add a metadata row linking the project to a call, and it saves both rows
 * in one SaveChanges before redirecting to the programmes and projects page. A parse or save
 * failure is shown in the error label, and no redirect happens.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TormeVio.Data_Access;

namespace RendaLix.CO.Edit
{
    public partial class AddProject : System.Web.UI.Page
    {
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Any of the three int.Parse calls throws on an empty or non-numeric value before
                // anything is added to the context.
                var ip = new implementing_partner();

                ip.outcome_id = int.Parse(ProgrammeList.SelectedValue.Trim());
                ip.region_id = int.Parse(RegionList.SelectedValue.Trim());
                ip.name = ProjectTextBox.Text.Trim();
                ip.abbreviation = AbbrevTextBox.Text.Trim();
                ip.ip_classification_id = int.Parse(ClassificationList.SelectedValue.Trim());
                db.implementing_partner.Add(ip);

                // SelectedValue of a DropDownList is an empty string, not null, when nothing is
                // selected; then the project is saved without a call.
                if (!string.IsNullOrEmpty(RFPList.SelectedValue))
                {
                    var rfp_meta = new implementing_partner_metadata();
                    rfp_meta.RFP_id = int.Parse(RFPList.SelectedValue.Trim());
                    // The link is set through the navigation property, so it is resolved when the
                    // same save inserts both new rows.
                    rfp_meta.implementing_partner = ip;
                    db.implementing_partner_metadata.Add(rfp_meta);
                }
                
                db.SaveChanges();
                Response.Redirect("~/RendaLix/CO/Progs_Projects.aspx", true);
            }
            catch (Exception ex)
            {
                error.Text = "Database Error: " + HttpUtility.HtmlEncode(ex.Message) + "<br /> " + HttpUtility.HtmlEncode(ex.StackTrace);
                error.Visible = true;
            }
        }
    }
}
