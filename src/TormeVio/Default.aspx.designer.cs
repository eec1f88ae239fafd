namespace TormeVio
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPath1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.EntityDataSource CallDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource YearDataSource;
        protected global::System.Web.UI.WebControls.EntityDataSource ReporPeriodDataSource;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.ImageButton QuarterlyReportsButton;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.ImageButton AgreementsButton;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Panel Dash;
        protected global::System.Web.UI.WebControls.Table Table2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.DropDownList CallList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RF1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.DropDownList YearList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RF2;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.DropDownList ReportPeriodList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RF3;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.DropDownList ReportTypeList;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RF4;
        protected global::System.Web.UI.WebControls.Button GenerateReportButton;
        protected global::System.Web.UI.WebControls.Table CallTable;
        protected global::System.Web.UI.WebControls.TableRow CallTableRow;
        protected global::System.Web.UI.WebControls.Table ProjectImplementationTable;
        protected global::System.Web.UI.WebControls.TableHeaderCell ImplementationHeader;
        protected global::System.Web.UI.WebControls.TableRow ImplementationCallRow;
        protected global::System.Web.UI.WebControls.Table ReportStatusTable;
        protected global::System.Web.UI.WebControls.TableRow savedRow;
        protected global::System.Web.UI.WebControls.TableRow submittedRow;
        protected global::System.Web.UI.WebControls.TableRow approvedRow;
        protected global::System.Web.UI.WebControls.TableRow archivedRow;
        protected global::System.Web.UI.WebControls.Table ImplementingPartnersTable;
        protected global::System.Web.UI.WebControls.TableHeaderCell ipHeaderCell;
        protected global::System.Web.UI.WebControls.TableRow ipRow;
        protected global::System.Web.UI.WebControls.Table BeneficiariesTable;
        protected global::System.Web.UI.WebControls.TableHeaderRow headerRow;
        protected global::System.Web.UI.WebControls.TableHeaderCell headerRowCell;
        protected global::System.Web.UI.WebControls.TableRow beneficariesRow;
        protected global::System.Web.UI.WebControls.Table ProjectProgressBarChartTable;
        protected global::System.Web.UI.WebControls.TableRow BarChartTableRow;
    }
}
