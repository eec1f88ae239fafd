/*
 * Page code-behind whose Page_Load is empty, so its EntityDataSource1, ContextLabel and GridView1
 * get no setup from code.
 */
using TormeVio.Data_Access;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TormeVio.RendaLix.CO
{
    public partial class Outcome_Indicators : System.Web.UI.Page
    {
        

        protected void Page_Load(object sender, EventArgs e)
        {
                     
        }       
        
    }

}
