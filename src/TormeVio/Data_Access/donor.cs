namespace TormeVio.Data_Access
{
    using System.Collections.Generic;
    
    public class donor
    {
        /// <summary>
        /// An empty set means a new donor can be given report matches straight away.
        /// </summary>
        public donor()
        {
            this.donor_report_match = new HashSet<donor_report_match>();
        }
    
        public int donor_id { get; set; }    // 捐赠者ID
        public string name { get; set; }     // 捐赠者名称

        public virtual ICollection<donor_report_match> donor_report_match { get; set; } // 关联的捐赠者报告匹配
    }
}
