/*
 * Defines one metadata row per partner and RFP, holding the partner's supporting documents as text
 * fields.
 */
namespace TormeVio.Data_Access
{
    public class implementing_partner_metadata
    {
        public int id { get; set; }
        /// <summary>
        /// Both keys are non-nullable, so every row must name an RFP and a partner.
        /// </summary>
        public int RFP_id { get; set; }
        public int ip_id { get; set; }
        /// <summary>
        /// These document fields are plain strings; this class sets no length, format or required
        /// rule on them.
        /// </summary>
        public string contract { get; set; }
        public string workplan { get; set; }
        public string budget { get; set; }
        public string logframe { get; set; }
        public string registration_certificate { get; set; }
        public string faceform { get; set; }
        public string specimen_signature { get; set; }
        public string vendor_form { get; set; }

        public virtual implementing_partner implementing_partner { get; set; }
        public virtual RFP RFP { get; set; }
    }
}
