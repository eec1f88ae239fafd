/*
 * Defines an indicator entity. Each indicator has a required type and links to a programme output.
 * It keeps its baseline, target, data source, collection method, tools, risks and verification as
 * free text. It also owns its activity connectors and its recorded results.
 */
namespace TormeVio.Data_Access
{
    using System.Collections.Generic;

    public class indicator
    {
        /// <summary>
        /// Both collections start empty so connectors and results can be added to a new indicator
        /// before it is saved.
        /// </summary>
        public indicator()
        {
            this.activity_indicator_connector = new HashSet<activity_indicator_connector>();
            this.indicator_result = new HashSet<indicator_result>();
        }

        public int indicator_id { get; set; }
        /// <summary>
        /// Being a non-nullable int, the type link is always present, unlike the output link below.
        /// </summary>
        public int indicator_type_id { get; set; }
        /// <summary>
        /// Output identifiers are stored as strings, not integers, so any comparison with them must
        /// use text.
        /// </summary>
        public string output_indicator_id { get; set; }
        public string output_id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Baseline and target are text, so numeric progress needs parsing by whoever reads them.
        /// </summary>
        public string baseline { get; set; }
        public string target { get; set; }
        public string data_source { get; set; }
        public string method_of_collection { get; set; }
        public string collection_tools { get; set; }
        public string assumptions_and_risks { get; set; }
        public string means_of_verification { get; set; }

        public virtual ICollection<activity_indicator_connector> activity_indicator_connector { get; set; }
        public virtual indicator_type indicator_type { get; set; }
        public virtual programme_output programme_output { get; set; }
        public virtual ICollection<indicator_result> indicator_result { get; set; }
    }
}
