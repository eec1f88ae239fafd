namespace BrivoMex
{
    public partial class New_Data
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource ThematicAreaDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource FrequencyDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource OutcomeDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource RFPDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource YearDataSource;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.DropDownList RFPList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::CustomDropDownList.customDropDownList IPList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V2;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox ActivityTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V5;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.TextBox ProgrammeOfficerTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V10;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.TextBox IPOfficerTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V11;
        protected global::System.Web.UI.WebControls.Label Label18;
        protected global::System.Web.UI.WebControls.DropDownList YearList;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.CheckBoxList FrequencyCheckBoxList;
        protected global::System.Web.UI.WebControls.Label Label16;
        protected global::System.Web.UI.WebControls.TextBox ResourceTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator V16;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator REV1;
        protected global::System.Web.UI.WebControls.Button AddIndicatorBtn;
        protected global::System.Web.UI.WebControls.Button CancelActivityBtn;
        protected global::System.Web.UI.WebControls.HiddenField popupfield;
        protected global::AjaxControlToolkit.ModalPopupExtender mp1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.UpdatePanel up1;
        protected global::System.Web.UI.WebControls.HiddenField IndicatorValue;
    }
}
