/*
 * Represents one monitoring plan row: an activity with its programme and IP officers and a
 * resource figure, keyed by monitoring_plan_id. It points at a partner, an RFP and a year through
 * nullable ids that sit beside matching object references. Its two collections tie the plan to
 * activity indicator links and data collection frequency links.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public partial class monitoring_plan
    {
        /// <summary>
        /// Both collections start empty, so a new plan has no indicator or frequency links until
        /// some are added.
        /// </summary>
        public monitoring_plan()
        {
            this.activity_indicator_connector = new HashSet<activity_indicator_connector>();
            this.monitoring_data_collection_frequency_connector = new HashSet<monitoring_data_collection_frequency_connector>();
        }
    
        public int monitoring_plan_id { get; set; }
        /// <summary>
        /// A null value leaves the plan with no partner id; RFP_id and year_id below can be null in
        /// the same way.
        /// </summary>
        public Nullable<int> ip_id { get; set; }
        public Nullable<int> RFP_id { get; set; }
        public Nullable<int> year_id { get; set; }
        public string activity { get; set; }
        public string programme_officer { get; set; }
        public string ip_officer { get; set; }
        public Nullable<decimal> resource_required { get; set; }
    
        public virtual ICollection<activity_indicator_connector> activity_indicator_connector { get; set; }
        public virtual implementing_partner implementing_partner { get; set; }
        public virtual ICollection<monitoring_data_collection_frequency_connector> monitoring_data_collection_frequency_connector { get; set; }
        public virtual RFP RFP { get; set; }
        public virtual year year { get; set; }
    }
}
