/*
 * Holds a year record together with the monitoring plans and ip reports that belong to it.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public partial class year
    {
        public year()
        {
            // Both collections start as empty HashSets, so items can be added to a new year
            // without a null check.
            this.monitoring_plan = new HashSet<monitoring_plan>();
            this.ip_report = new HashSet<ip_report>();
        }
    
        public int year_id { get; set; }
        /// <summary>
        /// Nullable, so a year row may lack its numeric year value.
        /// </summary>
        public Nullable<int> year1 { get; set; }
    
        public virtual ICollection<monitoring_plan> monitoring_plan { get; set; }
        public virtual ICollection<ip_report> ip_report { get; set; }
    }
}
