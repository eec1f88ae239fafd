/*
 * Describes one photo attached to a report by a caption and a name. Unlike indicator_result and
 * ip_direct_beneficiary, this type makes all four of ip_id, report_period_id, year_id and RFP_id
 * nullable. A photo can therefore be stored with some or all of them left empty.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class ip_photo
    {
        private int _photo_id;
        public int photo_id
        {
            get => _photo_id;
            set => _photo_id = value;
        }

        private Nullable<int> _ip_id;
        public Nullable<int> ip_id
        {
            get => _ip_id;
            set => _ip_id = value;
        }

        private Nullable<int> _report_period_id;
        public Nullable<int> report_period_id
        {
            get => _report_period_id;
            set => _report_period_id = value;
        }

        private Nullable<int> _year_id;
        public Nullable<int> year_id
        {
            get => _year_id;
            set => _year_id = value;
        }

        /// <summary>
        /// caption and name are free strings with no length or format check, and both are null on a
        /// new instance.
        /// </summary>
        private string _caption;
        public string caption
        {
            get => _caption;
            set => _caption = value;
        }

        private string _name;
        public string name
        {
            get => _name;
            set => _name = value;
        }

        private Nullable<int> _RFP_id;
        public Nullable<int> RFP_id
        {
            get => _RFP_id;
            set => _RFP_id = value;
        }

        private ip_report _ip_report;
        public virtual ip_report ip_report
        {
            get => _ip_report;
            set => _ip_report = value;
        }
    }
}
