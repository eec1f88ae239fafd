/*
 * Defines a donor entity with a key, a name and the donor_report_match rows that point to it.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public class donor
    {
        /// <summary>
        /// Starting the collection empty lets a new donor take matches without a null check.
        /// </summary>
        public donor()
        {
            this.donor_report_match = new HashSet<donor_report_match>();
        }
    
        public int donor_id { get; set; }
        public string name { get; set; }

        public virtual ICollection<donor_report_match> donor_report_match { get; set; }
    }
}
