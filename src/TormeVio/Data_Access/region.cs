/*
 * Names a region and collects the implementing partners linked to it.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public partial class region
    {
        /// <summary>
        /// The partner collection starts empty rather than null.
        /// </summary>
        public region()
        {
            this.implementing_partner = new HashSet<implementing_partner>();
        }
    
        public int region_id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<implementing_partner> implementing_partner { get; set; }
    }
}
