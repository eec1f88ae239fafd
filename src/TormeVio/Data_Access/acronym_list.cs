/*
 * Entity holding an acronyms string for one implementing partner, tied to it by ip_id and the
 * implementing_partner navigation property.
 */
namespace TormeVio.Data_Access
{
    public partial class acronym_list
    {
        public int acronym_list_id { get; set; }
        public int ip_id { get; set; }
        public string acronyms { get; set; }
    
        public virtual implementing_partner implementing_partner { get; set; }
    }
}
