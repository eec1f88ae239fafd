namespace TormeVio.BrivoMex
{
    public partial class AddNewIndicatorToActivity
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource OutcomeDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource ImplementingPartnerDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource RFPDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource YearDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource ActivityDataSource;
        protected global::System.Web.UI.WebControls.DetailsView ActivityDetailsView;
        protected global::System.Web.UI.WebControls.EntityDataSource IndicatorDataSource;
        protected global::System.Web.UI.WebControls.GridView IndicatorGridView;
        protected global::System.Web.UI.WebControls.Label MsgLabel;
        protected global::System.Web.UI.WebControls.Table Table2;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::CustomDropDownList.customDropDownList OutcomeList;
        protected global::System.Web.UI.WebControls.Label OutcomeLabel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V3;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::CustomDropDownList.customDropDownList OutputList;
        protected global::System.Web.UI.WebControls.Label OutputLabel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V4;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::CustomDropDownList.customDropDownList IndicatorList;
        protected global::System.Web.UI.WebControls.Label IndicatorLabel;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox ProcessIndicatorTextBox;
        protected global::AjaxControlToolkit.AutoCompleteExtender AutoCompleteExtender1;
        protected global::System.Web.UI.WebControls.HiddenField ProcessIndicatorIdHiddenField;
        protected global::System.Web.UI.WebControls.CustomValidator IndicatorCustomValidator;
        protected global::System.Web.UI.WebControls.Button SaveIndicatorBtn;
        protected global::System.Web.UI.WebControls.Button ReturnBtn;
    }
}
