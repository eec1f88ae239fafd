/*
 * Names a report status and gathers the reports that carry it; the constructor starts the report
 * collection empty.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public partial class report_status
    {
        public report_status()
        {
            this.ip_report = new HashSet<ip_report>();
        }
    
        public int report_status_id { get; set; }
        public string status { get; set; }
    
        public virtual ICollection<ip_report> ip_report { get; set; }
    }
}
