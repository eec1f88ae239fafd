namespace TormeVio.Data_Access
{
    using System;
    
    public class donor_report_match
    {
        /// <summary>
        /// Every link besides the key is nullable, so a match row may lack a donor, partner,
        /// period, year or RFP.
        /// </summary>
        public int donor_report_id { get; set; }         // 捐赠者报告ID
        public Nullable<int> donor_id { get; set; }      // 捐赠者ID
        public Nullable<int> ip_id { get; set; }         // 实施方ID
        public Nullable<int> report_period_id { get; set; } // 报告期间ID
        public Nullable<int> year_id { get; set; }       // 年度ID
        public Nullable<int> RFP_id { get; set; }        // RFP ID

        public virtual donor donor { get; set; }         // 捐赠者
        /// <summary>
        /// Tied to the report through one or more of the nullable ids; those ids must be set for
        /// the navigation to load.
        /// </summary>
        public virtual ip_report ip_report { get; set; } // 实施方报告
    }
}
