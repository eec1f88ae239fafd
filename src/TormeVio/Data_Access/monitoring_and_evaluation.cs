/*
 * Holds one monitoring entry for a report as four free-text fields under its own id. ip_id,
 * report_period_id and year_id are plain ints, so each reads 0 until set. RFP_id is nullable and
 * starts empty. None of these ids is kept in step with the ip_report navigation property, so each
 * side has to be set on its own.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class monitoring_and_evaluation
    {
        private int _id;
        public int id
        {
            get => _id;
            set => _id = value;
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

        /// <summary>
        /// activity, observation, recommendation and action_taken are unvalidated strings, and each
        /// is null on a new instance until assigned.
        /// </summary>
        private string _activity;
        public string activity
        {
            get => _activity;
            set => _activity = value;
        }

        private string _observation;
        public string observation
        {
            get => _observation;
            set => _observation = value;
        }

        private string _recommendation;
        public string recommendation
        {
            get => _recommendation;
            set => _recommendation = value;
        }

        private string _action_taken;
        public string action_taken
        {
            get => _action_taken;
            set => _action_taken = value;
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
