/*
 * Holds one RFP record with its id, name, description and optional budget. It also links the
 * record to the monitoring plans, implementing partner metadata and reports tied to it.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public partial class RFP
    {
        /// <summary>
        /// Starts each collection as an empty set, so code can add related items right after
        /// construction without checking for null.
        /// </summary>
        public RFP()
        {
            this.monitoring_plan = new HashSet<monitoring_plan>();
            this.implementing_partner_metadata = new HashSet<implementing_partner_metadata>();
            this.ip_report = new HashSet<ip_report>();
        }
    
        public int RFP_id { get; set; }
        public string RFP_name { get; set; }
        public string RFP_description { get; set; }
        public Nullable<decimal> budget { get; set; }
    
        public virtual ICollection<monitoring_plan> monitoring_plan { get; set; }
        public virtual ICollection<implementing_partner_metadata> implementing_partner_metadata { get; set; }
        public virtual ICollection<ip_report> ip_report { get; set; }
    }
}
