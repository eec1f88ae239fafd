/*
 * Links a monitoring_plan to a report_period under its own monitoring_data_frequency_id. Both link
 * ids are nullable, so an instance may name only one side or neither. They are stored apart from
 * the monitoring_plan and report_period objects, so setting one does not update the other. Setting
 * only an id leaves the matching object null until a caller assigns it.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public class monitoring_data_collection_frequency_connector
    {
        private int _monitoring_data_frequency_id;
        public int monitoring_data_frequency_id
        {
            get => _monitoring_data_frequency_id;
            set => _monitoring_data_frequency_id = value;
        }

        private Nullable<int> _monitoring_plan_id;
        public Nullable<int> monitoring_plan_id
        {
            get => _monitoring_plan_id;
            set => _monitoring_plan_id = value;
        }

        private Nullable<int> _report_period_id;
        public Nullable<int> report_period_id
        {
            get => _report_period_id;
            set => _report_period_id = value;
        }

        private monitoring_plan _monitoring_plan;
        public virtual monitoring_plan monitoring_plan
        {
            get => _monitoring_plan;
            set => _monitoring_plan = value;
        }
        private report_period _report_period;
        public virtual report_period report_period
        {
            get => _report_period;
            set => _report_period = value;
        }
    }
}
