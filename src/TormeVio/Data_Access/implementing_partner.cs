/*
 * Defines the implementing partner entity, keyed by ip_id. Each partner belongs to one programme
 * outcome and one region, and may have a classification. Acronyms, users, monitoring plans,
 * metadata and reports hang off the partner as collections.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public class implementing_partner
    {
        /// <summary>
        /// Fills all five collection navigations with empty HashSets, so code on a new partner can
        /// add to them at once without null checks.
        /// </summary>
        public implementing_partner()
        {
            this.acronym_list = new HashSet<acronym_list>();
            this.users = new HashSet<user>();
            this.monitoring_plan = new HashSet<monitoring_plan>();
            this.implementing_partner_metadata = new HashSet<implementing_partner_metadata>();
            this.ip_report = new HashSet<ip_report>();
        }
    
        public int ip_id { get; set; }
        /// <summary>
        /// Non-nullable ints make outcome and region required links, while the classification link
        /// below may be null.
        /// </summary>
        public int outcome_id { get; set; }
        public string name { get; set; }
        public string abbreviation { get; set; }
        public Nullable<int> ip_classification_id { get; set; }
        public int region_id { get; set; }

        /// <summary>
        /// Virtual navigations let Entity Framework proxies load related rows lazily when first
        /// read.
        /// </summary>
        public virtual ICollection<acronym_list> acronym_list { get; set; }
        public virtual programme_outcome programme_outcome { get; set; }
        public virtual ICollection<user> users { get; set; }
        public virtual ICollection<monitoring_plan> monitoring_plan { get; set; }
        public virtual ICollection<implementing_partner_metadata> implementing_partner_metadata { get; set; }
        public virtual ip_classification ip_classification { get; set; }
        public virtual region region { get; set; }
        public virtual ICollection<ip_report> ip_report { get; set; }
    }
}
