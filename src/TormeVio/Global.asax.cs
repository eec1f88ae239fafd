using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Security;

namespace TormeVio
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// The code links to extensionless addresses such as "~/RendaLix/Project/Saved_Projects/":
        /// send them on to the page of that name (so that its postbacks go to that page too).
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            string path = Request.AppRelativeCurrentExecutionFilePath;

            if (path.Length > 2 && path.EndsWith("/"))
            {
                string page = path.TrimEnd('/') + ".aspx";

                if (File.Exists(Server.MapPath(page)))
                {
                    Response.Redirect(page + Request.Url.Query);
                }
            }
        }

        /// <summary>
        /// Login stores the roles ("Administrator,") in the ticket's UserData; make them the user's roles.
        /// </summary>
        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            FormsIdentity identity = Context.User == null ? null : Context.User.Identity as FormsIdentity;

            if (identity != null)
            {
                string[] roles = identity.Ticket.UserData.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Context.User = new GenericPrincipal(identity, roles);
            }
        }
    }
}
