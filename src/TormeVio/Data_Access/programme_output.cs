/*
 * Stores a programme output with a string key and its parent outcome, held both as outcome_id and
 * as the programme_outcome reference. It also holds the indicators and activity indicator links
 * under it.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public partial class programme_output
    {
        /// <summary>
        /// Both collections start as empty sets, so items can be added at once.
        /// </summary>
        public programme_output()
        {
            this.activity_indicator_connector = new HashSet<activity_indicator_connector>();
            this.indicators = new HashSet<indicator>();
        }
    
        public string output_id { get; set; }
        public int outcome_id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<activity_indicator_connector> activity_indicator_connector { get; set; }
        public virtual programme_outcome programme_outcome { get; set; }
        public virtual ICollection<indicator> indicators { get; set; }
    }
}
