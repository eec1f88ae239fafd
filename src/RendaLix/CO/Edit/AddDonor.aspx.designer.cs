namespace RendaLix.CO.Edit
{
    public partial class AddDonor
    {
        protected global::System.Web.UI.WebControls.Label error;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox DonorTX;
        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
