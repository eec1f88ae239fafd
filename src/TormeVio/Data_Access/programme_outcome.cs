/*
 * Stores a programme outcome, keyed by an int outcome_id, with a thematic area and a name. It
 * groups the partners, activity indicator links, outcome indicators and outputs linked to it.
 * programme_outcome_indicators and programme_output each carry an outcome_id and a reference back
 * to this class.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public partial class programme_outcome
    {
        /// <summary>
        /// All four collections start as empty sets rather than null.
        /// </summary>
        public programme_outcome()
        {
            this.implementing_partner = new HashSet<implementing_partner>();
            this.activity_indicator_connector = new HashSet<activity_indicator_connector>();
            this.programme_outcome_indicators = new HashSet<programme_outcome_indicators>();
            this.programme_output = new HashSet<programme_output>();
        }
    
        public int outcome_id { get; set; }
        public string thematic_area { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<implementing_partner> implementing_partner { get; set; }
        public virtual ICollection<activity_indicator_connector> activity_indicator_connector { get; set; }
        public virtual ICollection<programme_outcome_indicators> programme_outcome_indicators { get; set; }
        public virtual ICollection<programme_output> programme_output { get; set; }
    }
}
