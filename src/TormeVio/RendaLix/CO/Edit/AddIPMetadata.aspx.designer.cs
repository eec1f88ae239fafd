namespace TormeVio.RendaLix.CO.Edit
{
    public partial class AddIPMetadata
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;
        protected global::System.Web.UI.WebControls.EntityDataSource RFPDataSource;
        protected global::System.Web.UI.WebControls.Label error;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::AjaxControlToolkit.AjaxFileUpload ContractFileUpload;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::AjaxControlToolkit.AjaxFileUpload WorkPlanFileUpload;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::AjaxControlToolkit.AjaxFileUpload BudgetFileUpload;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::AjaxControlToolkit.AjaxFileUpload LogFrameFileUpload;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::AjaxControlToolkit.AjaxFileUpload RegCertFileUpload;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::AjaxControlToolkit.AjaxFileUpload FaceFormFileUpload;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::AjaxControlToolkit.AjaxFileUpload SpecSignFileUpload;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::AjaxControlToolkit.AjaxFileUpload VendorFormFileUpload;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
