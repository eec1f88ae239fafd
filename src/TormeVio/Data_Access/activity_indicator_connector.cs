/*
 * Entity that links a monitoring plan, a programme outcome, a programme output and an indicator
 * through their keys and navigation properties; output_id is a string, unlike the other integer
 * keys.
 */
namespace TormeVio.Data_Access
{
    public partial class activity_indicator_connector
    {
        public int activity_indicator_connector_id { get; set; }
        public int monitoring_plan_id { get; set; }
        public int outcome_id { get; set; }
        public string output_id { get; set; }
        public int indicator_id { get; set; }
    
        public virtual programme_outcome programme_outcome { get; set; }
        public virtual monitoring_plan monitoring_plan { get; set; }
        public virtual programme_output programme_output { get; set; }
        public virtual indicator indicator { get; set; }
    }
}
