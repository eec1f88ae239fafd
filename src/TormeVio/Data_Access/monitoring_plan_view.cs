/*
 * Flattens a monitoring plan together with its indicator, output and outcome details into one
 * record of plain values. It has no collections or references to other objects. Code that shows a
 * row can read every column it needs from a single instance.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public partial class monitoring_plan_view
    {
        public int monitoring_plan_id { get; set; }
        public Nullable<int> indicator_id { get; set; }
        /// <summary>
        /// output_id is a string, matching programme_output's key, while outcome_id is a nullable
        /// int.
        /// </summary>
        public string output_id { get; set; }
        public Nullable<int> outcome_id { get; set; }
        public string activity { get; set; }
        public string programme_officer { get; set; }
        public string ip_officer { get; set; }
        public Nullable<decimal> resource_required { get; set; }
        public string abbreviation { get; set; }
        public string call { get; set; }
        public string outcome_name { get; set; }
        public string output_name { get; set; }
        public string output_indicator_id { get; set; }
        public string indicator_name { get; set; }
        public string baseline { get; set; }
        public string target { get; set; }
        public string data_source { get; set; }
        public string method_of_collection { get; set; }
        public string collection_tools { get; set; }
        public string assumptions_and_risks { get; set; }
        public string means_of_verification { get; set; }
        /// <summary>
        /// year is a nullable int value here, not a reference to a year object as in
        /// monitoring_plan.
        /// </summary>
        public Nullable<int> year { get; set; }
        public Nullable<int> ip_id { get; set; }
        public Nullable<int> RFP_id { get; set; }
    }
}
