namespace RendaLix.CO.Edit
{
    public partial class AddIPtoCall
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource EntityDataSource1;
        protected global::System.Web.UI.WebControls.EntityDataSource IPDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource CallDataSource;
        protected global::System.Web.UI.WebControls.Label ContextLabel;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.DropDownList CallList;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList IPList;
        protected global::System.Web.UI.WebControls.Button SaveBtn;
        protected global::System.Web.UI.WebControls.Button CancelBtn;
        protected global::System.Web.UI.WebControls.Label Error;
        protected global::AjaxControlToolkit.Accordion Accordion1;
    }
}
