/*
 * Records one risk with its mitigation. It carries partner, period, year and RFP ids as required
 * ints, alongside a reference to the related ip_report.
 */
namespace TormeVio.Data_Access
{
    public partial class risk_and_mitigation
    {
        public int id { get; set; }
        public int ip_id { get; set; }
        public int report_period_id { get; set; }
        public int year_id { get; set; }
        public string risk { get; set; }
        public string mitigation { get; set; }
        public int RFP_id { get; set; }
    
        public virtual ip_report ip_report { get; set; }
    }
}
