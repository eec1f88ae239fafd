/*
 * Page with no server-side logic: both handlers are empty and the only declared control is a
 * SiteMapPath breadcrumb.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix
{
    public class Home : System.Web.UI.Page
    {
        protected SiteMapPath SiteMapPath1;

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
