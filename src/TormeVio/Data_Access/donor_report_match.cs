/*
 * Defines a row that ties a donor to a partner report for a given period, year and RFP.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class donor_report_match
    {
        /// <summary>
        /// Every foreign key below is nullable, so a row may exist with any of these links unset.
        /// </summary>
        public int donor_report_id { get; set; }
        public Nullable<int> donor_id { get; set; }
        public Nullable<int> ip_id { get; set; }
        public Nullable<int> report_period_id { get; set; }
        public Nullable<int> year_id { get; set; }
        public Nullable<int> RFP_id { get; set; }

        public virtual donor donor { get; set; }
        /// <summary>
        /// Entity Framework resolves this navigation through the relationship mapping on this
        /// class's key columns.
        /// </summary>
        public virtual ip_report ip_report { get; set; }
    }
}
