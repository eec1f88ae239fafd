/*
 * Records a success story for a partner, year and report period as title, context, problem,
 * intervention and result text, linked to an ip_report.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public partial class success_story
    {
        public int success_story_id { get; set; }
        public int ip_id { get; set; }
        public int year_id { get; set; }
        public int report_period_id { get; set; }
        public string title { get; set; }
        public string context { get; set; }
        public string problem { get; set; }
        public string intervention { get; set; }
        public string result { get; set; }
        /// <summary>
        /// Unlike the other ids here, RFP_id is nullable, so a story may have no RFP set.
        /// </summary>
        public Nullable<int> RFP_id { get; set; }
    
        public virtual ip_report ip_report { get; set; }
    }
}
