/*
 * Holds one upcoming activity (venue, activity text and optional date), tied by ids to a report
 * period, year and RFP, with a linked ip_report object.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public partial class upcoming_activities
    {
        public int upcoming_activity_id { get; set; }
        public int ip_id { get; set; }
        public int report_period_id { get; set; }
        public int year_id { get; set; }
        public string venue { get; set; }
        public string activity { get; set; }
        /// <summary>
        /// Nullable, so an activity can be stored before its date is known.
        /// </summary>
        public Nullable<System.DateTime> date { get; set; }
        public int RFP_id { get; set; }
    
        public virtual ip_report ip_report { get; set; }
    }
}
