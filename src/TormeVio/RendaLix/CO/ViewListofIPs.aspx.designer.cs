namespace TormeVio.RendaLix.CO
{
    public partial class ViewListofIPs
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.Label ContextLabel;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.EntityDataSource IPMetadataDataSource;

        protected global::System.Web.UI.WebControls.GridView IPMetadataGridView;

        protected global::System.Web.UI.WebControls.Label Label3;
    }
}
