/*
 * Pairs a classification label with the implementing_partner objects filed under it. The
 * constructor puts an empty HashSet in implementing_partner, so code can add partners to a fresh
 * instance straight away. Assigning through the setter replaces that set with the caller's own
 * collection.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public class ip_classification
    {
        public ip_classification()
        {
            this.implementing_partner = new HashSet<implementing_partner>();
        }

        private int _ip_classification_id;
        public int ip_classification_id
        {
            get => _ip_classification_id;
            set => _ip_classification_id = value;
        }

        private string _classification;
        public string classification
        {
            get => _classification;
            set => _classification = value;
        }

        private ICollection<implementing_partner> _implementing_partner;
        public virtual ICollection<implementing_partner> implementing_partner
        {
            get => _implementing_partner;
            set => _implementing_partner = value;
        }
    }
}
