/*
 * Defines a beneficiary entity with a key, a name, an optional active flag and its linked
 * ip_direct_beneficiary rows.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public class beneficiary
    {
        /// <summary>
        /// Starts the navigation collection as an empty HashSet so links can be added before the
        /// entity is saved or loaded.
        /// </summary>
        public beneficiary()
        {
            this.ip_direct_beneficiary = new HashSet<ip_direct_beneficiary>();
        }
    
        public int beneficiary_id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Null here is a separate state from false.
        /// </summary>
        public Nullable<bool> active { get; set; }

        public virtual ICollection<ip_direct_beneficiary> ip_direct_beneficiary { get; set; }
    }
}
