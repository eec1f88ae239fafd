/*
 * Lists the indicators tied to the logged-in user's implementing partner. IPEntityDataSource's
 * query is narrowed in QueryCreated using the ip id that getIP finds by login name.
 */
using TormeVio.Data_Access;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TormeVio.RendaLix.CO
{
    public partial class Process_Indicators : System.Web.UI.Page
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
      
        protected void Page_Load(object sender, EventArgs e)
        {
                       
        }

        /// <summary>
        /// Keeps indicators that have a connector whose monitoring_plan has the user's ip_id;
        /// Distinct drops repeats caused by several matching connectors.
        /// </summary>
        protected void IPEntityDataSource_QueryCreated(object sender, QueryCreatedEventArgs e)
        {
            int ipID = getIP();

            e.Query = e.Query.Cast<indicator>().SelectMany(data => data.activity_indicator_connector, (data, planData) => new { data, planData }
                ).Where(h => h.planData.monitoring_plan.ip_id == ipID).Select(h => h.data).Distinct();          

        }
        
        /// <summary>
        /// Returns 0 if no user has this email or ip_id doesn't parse; SingleOrDefault throws on
        /// duplicate emails.
        /// </summary>
        private int getIP()
        {
            int ipID = 0;
               var userInfo = db.users.Where(u => u.email == User.Identity.Name).Select(u => new { ip_id = u.ip_id }).SingleOrDefault();
                if (userInfo != null)
                {
                    int parsed;
                    if (int.TryParse(userInfo.ip_id.ToString(), out parsed))
                    {
                        ipID = int.Parse(userInfo.ip_id.ToString());
                    }
                }

            return ipID;
        }
        
    }
}
