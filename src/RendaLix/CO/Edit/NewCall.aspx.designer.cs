namespace RendaLix.CO.Edit
{
    public partial class NewCall
    {
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox CallNameTxBx;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator R1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox DefinationTxBx;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator R2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox BudgetTxBx;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator R3;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator REV2;
        protected global::System.Web.UI.WebControls.Button SaveBtn;
        protected global::System.Web.UI.WebControls.Button CancelBtn;
        protected global::System.Web.UI.WebControls.Label error;
        protected global::System.Web.UI.WebControls.GridView CallGridView;
    }
}
