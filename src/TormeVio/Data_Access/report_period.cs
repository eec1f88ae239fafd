/*
 * Names a reporting period, keyed by report_period_id. It gathers the data collection frequency
 * links and the reports linked to that period.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public partial class report_period
    {
        /// <summary>
        /// Both collections start empty, so a new period has no reports or frequency links until
        /// some are added.
        /// </summary>
        public report_period()
        {
            this.monitoring_data_collection_frequency_connector = new HashSet<monitoring_data_collection_frequency_connector>();
            this.ip_report = new HashSet<ip_report>();
        }
    
        public int report_period_id { get; set; }
        public string period { get; set; }
    
        public virtual ICollection<monitoring_data_collection_frequency_connector> monitoring_data_collection_frequency_connector { get; set; }
        public virtual ICollection<ip_report> ip_report { get; set; }
    }
}
