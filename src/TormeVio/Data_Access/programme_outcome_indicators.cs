/*
 * Describes one indicator measured against a programme outcome: its baseline, target, means of
 * verification, collection method, responsibility and risks.
 */
namespace TormeVio.Data_Access
{
    public partial class programme_outcome_indicators
    {
        /// <summary>
        /// The key is a string, while outcome_id is a required int that pairs with the
        /// programme_outcome reference.
        /// </summary>
        public string programme_outcome_indicator_id { get; set; }
        public int outcome_id { get; set; }
        public string name { get; set; }
        public string baseline { get; set; }
        public string target { get; set; }
        public string means_of_verification { get; set; }
        public string collection_method { get; set; }
        public string responsibility { get; set; }
        public string risk_and_assumption { get; set; }
    
        public virtual programme_outcome programme_outcome { get; set; }
    }
}
