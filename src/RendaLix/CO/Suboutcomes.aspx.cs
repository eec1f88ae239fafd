/*
 * Code-behind whose only logic is the add button's redirect to AddSubOutcome.aspx.
 */
using TormeVio.Data_Access;
using CustomDropDownList;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO
{
    public class Suboutcomes : System.Web.UI.Page
    {
        protected EntityDataSource SuboutcomesEntityDataSource;
        protected Label ContextLabel;
        protected Button AddSubOutcomeButton;
        protected GridView SuboutcomesGridView;
        protected GridView GridView1;

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void AddSubOutcomeButton_Click(object sender, EventArgs e)
        {
            // Passing true ends the current response at once, so nothing after the redirect runs
            // for this request.
            Response.Redirect("~/RendaLix/CO/Edit/AddSubOutcome.aspx", true);
        }
    }
}
