namespace TormeVio.Account
{
    public partial class Register
    {
        protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;

        protected global::System.Web.UI.WebControls.EntityDataSource RolesDataSource;

        protected global::System.Web.UI.WebControls.EntityDataSource RegionDataSource;

        protected global::System.Web.UI.WebControls.EntityDataSource ProjectDataSource;

        protected global::System.Web.UI.WebControls.Table Table1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox FirstNameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox LastNameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox EmailTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

        protected global::System.Web.UI.WebControls.Label Label9;

        protected global::System.Web.UI.WebControls.ListBox RegionListBox;

        protected global::System.Web.UI.WebControls.Label Label10;

        protected global::System.Web.UI.WebControls.ListBox ProjectListBox;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.ListBox RolesListBox;

        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox1;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox2;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.DropDownList ActiveList;

        protected global::System.Web.UI.WebControls.Label Label11;

        protected global::System.Web.UI.WebControls.DropDownList SendEmailNotificationList;

        protected global::System.Web.UI.WebControls.Button AddUserButton;

        protected global::System.Web.UI.WebControls.Label Label8;
    }
}
