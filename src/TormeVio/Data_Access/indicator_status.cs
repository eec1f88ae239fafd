/*
 * Names one status and gathers the indicator_result records that carry it. The constructor fills
 * indicator_result with an empty HashSet, so a new instance can be iterated or added to without a
 * null check.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public class indicator_status
    {
        public indicator_status()
        {
            this.indicator_result = new HashSet<indicator_result>();
        }

        private int _status_id;
        public int status_id
        {
            get => _status_id;
            set => _status_id = value;
        }

        private string _status;
        public string status
        {
            get => _status;
            set => _status = value;
        }

        private ICollection<indicator_result> _indicator_result;
        public virtual ICollection<indicator_result> indicator_result
        {
            get => _indicator_result;
            set => _indicator_result = value;
        }
    }
}
