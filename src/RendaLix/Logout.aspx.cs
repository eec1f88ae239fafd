/*
 * Signs the user out by removing the forms authentication ticket and sends the browser to a login
 * page by a relative path. The redirect ends the request.
 */
using System;
using System.Web.Security;

namespace RendaLix
{
    public class Logout : System.Web.UI.Page
    {
        /// <summary>
        /// When this page loads, logs the user out of the shared login, and then 
        /// redirects the browser to the login page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            //Logs the user out of this application.
            FormsAuthentication.SignOut();

            //Redirects the browser to the login page.
            Response.Redirect("../../TormeVio/Account/Login.aspx", true);

        }
    }
}
