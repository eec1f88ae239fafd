/*
 * Holds one indicator result as a plain data record. Every property reads and writes its own
 * private backing field with no checks, so any value, including a null string, is stored as given.
 * The ids indicator_id, ip_id, report_period_id, year_id and RFP_id sit beside the navigation
 * properties indicator, ip_report and indicator_status. Nothing here keeps an id in step with the
 * object it refers to, so setting one side leaves the other unchanged.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class indicator_result
    {
        private int _output_indicator_result_id;
        public int output_indicator_result_id
        {
            get => _output_indicator_result_id;
            set => _output_indicator_result_id = value;
        }

        private int _indicator_id;
        public int indicator_id
        {
            get => _indicator_id;
            set => _indicator_id = value;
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

        private string _result;
        public string result
        {
            get => _result;
            set => _result = value;
        }

        private string _comment;
        public string comment
        {
            get => _comment;
            set => _comment = value;
        }

        /// <summary>
        /// Nullable, so a result can exist with no submission date; callers must check HasValue
        /// before reading Value.
        /// </summary>
        private Nullable<System.DateTime> _submission_date;
        public Nullable<System.DateTime> submission_date
        {
            get => _submission_date;
            set => _submission_date = value;
        }

        /// <summary>
        /// status_id may be empty while indicator_status is set, or the reverse, because the two
        /// are stored in separate fields.
        /// </summary>
        private Nullable<int> _status_id;
        public Nullable<int> status_id
        {
            get => _status_id;
            set => _status_id = value;
        }

        private int _RFP_id;
        public int RFP_id
        {
            get => _RFP_id;
            set => _RFP_id = value;
        }

        private indicator_status _indicator_status;
        public virtual indicator_status indicator_status
        {
            get => _indicator_status;
            set => _indicator_status = value;
        }
        private ip_report _ip_report;
        public virtual ip_report ip_report
        {
            get => _ip_report;
            set => _ip_report = value;
        }
        private indicator _indicator;
        public virtual indicator indicator
        {
            get => _indicator;
            set => _indicator = value;
        }

    }
}
