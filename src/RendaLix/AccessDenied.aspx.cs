/*
 * Empty page; Login1 sends already signed-in users here when a ReturnUrl is present.
 */
using System;

namespace RendaLix
{
    public class AccessDenied : System.Web.UI.Page
    {
        protected void Page_PreInit(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
