namespace TormeVio.Account
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.Label UserNameLabel;

        protected global::System.Web.UI.WebControls.TextBox Username;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator UsernameValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator EmailValidator;

        protected global::System.Web.UI.WebControls.Label PassWordLabel;

        protected global::System.Web.UI.WebControls.TextBox Password;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator PasswordValidator;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.CheckBox PersistCookie;

        protected global::System.Web.UI.WebControls.Button LogInButton;

        protected global::System.Web.UI.WebControls.LinkButton ForgotButton;

        protected global::System.Web.UI.WebControls.Label Error;
    }
}
