/*
 * Records how many people of one beneficiary kind a report reached, split into male and female
 * counts. Its ip_id, report_period_id, year_id and RFP_id are the same four values that ip_report
 * carries. beneficiary_id sits beside the beneficiary navigation property. The class never checks
 * that an id matches the object it names.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class ip_direct_beneficiary
    {
        private int _ip_beneficiary_id;
        public int ip_beneficiary_id
        {
            get => _ip_beneficiary_id;
            set => _ip_beneficiary_id = value;
        }

        private int _ip_id;
        public int ip_id
        {
            get => _ip_id;
            set => _ip_id = value;
        }

        private int _report_period_id;
        public int report_period_id
        {
            get => _report_period_id;
            set => _report_period_id = value;
        }

        private int _year_id;
        public int year_id
        {
            get => _year_id;
            set => _year_id = value;
        }

        private int _beneficiary_id;
        public int beneficiary_id
        {
            get => _beneficiary_id;
            set => _beneficiary_id = value;
        }

        /// <summary>
        /// Both counts are nullable, so a missing figure stays distinct from zero. Adding male and
        /// female with the lifted + operator gives null if either one is empty; for example, 12 +
        /// null is null, not 12.
        /// </summary>
        private Nullable<int> _male;
        public Nullable<int> male
        {
            get => _male;
            set => _male = value;
        }

        private Nullable<int> _female;
        public Nullable<int> female
        {
            get => _female;
            set => _female = value;
        }

        private int _RFP_id;
        public int RFP_id
        {
            get => _RFP_id;
            set => _RFP_id = value;
        }

        private beneficiary _beneficiary;
        public virtual beneficiary beneficiary
        {
            get => _beneficiary;
            set => _beneficiary = value;
        }
        private ip_report _ip_report;
        public virtual ip_report ip_report
        {
            get => _ip_report;
            set => _ip_report = value;
        }
    }
}
