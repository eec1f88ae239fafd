/*
 * Names one indicator type and gathers its indicator objects. The constructor starts indicators as
 * an empty HashSet, so adding to a new instance works at once. Assigning through the setter swaps
 * in the caller's own collection instead.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public class indicator_type
    {
        public indicator_type()
        {
            this.indicators = new HashSet<indicator>();
        }

        private int _indicator_type_id;
        public int indicator_type_id
        {
            get => _indicator_type_id;
            set => _indicator_type_id = value;
        }

        private string _indicator_type1;
        public string indicator_type1
        {
            get => _indicator_type1;
            set => _indicator_type1 = value;
        }

        private ICollection<indicator> _indicators;
        public virtual ICollection<indicator> indicators
        {
            get => _indicators;
            set => _indicators = value;
        }
    }
}
