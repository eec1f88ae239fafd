namespace TormeVio.Account
{
    public partial class ForgotPassword
    {
        protected global::System.Web.UI.WebControls.Label Error;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox EmailTX;

        protected global::System.Web.UI.WebControls.Button GetPWordButton;
    }
}
