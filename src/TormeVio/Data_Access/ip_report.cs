/*
 * Holds one report as the hub that the other records in this namespace point back to.
 * indicator_result, ip_direct_beneficiary, ip_photo and monitoring_and_evaluation each repeat its
 * ip_id, report_period_id, year_id and RFP_id, and each has an ip_report property leading here.
 * The constructor fills all eight child collections with empty HashSets, so a new report can take
 * children before any of them is read. Every property is a plain read and write of its backing
 * field with no checks.
 */
namespace TormeVio.Data_Access
{
    using System;
    using System.Collections.Generic;
    
    public class ip_report
    {
        /// <summary>
        /// Starting each collection empty means a fresh report shows zero children rather than
        /// null. If a setter later assigns another collection, this report stops referring to the
        /// set made here, along with anything already added to it.
        /// </summary>
        public ip_report()
        {
            this.donor_report_match = new HashSet<donor_report_match>();
            this.indicator_result = new HashSet<indicator_result>();
            this.ip_direct_beneficiary = new HashSet<ip_direct_beneficiary>();
            this.ip_photo = new HashSet<ip_photo>();
            this.monitoring_and_evaluation = new HashSet<monitoring_and_evaluation>();
            this.risk_and_mitigation = new HashSet<risk_and_mitigation>();
            this.success_story = new HashSet<success_story>();
            this.upcoming_activities = new HashSet<upcoming_activities>();
        }

        /// <summary>
        /// These four ids are stored apart from the navigation properties further down. Changing an
        /// id does not change the related object, and setting an object does not change the id.
        /// </summary>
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

        private int _RFP_id;
        public int RFP_id
        {
            get => _RFP_id;
            set => _RFP_id = value;
        }

        /// <summary>
        /// report_status_id is kept separately from the report_status object, in the same way as
        /// the four ids above.
        /// </summary>
        private int _report_status_id;
        public int report_status_id
        {
            get => _report_status_id;
            set => _report_status_id = value;
        }

        /// <summary>
        /// The text sections from challenges to project_editor are free strings with no length
        /// check, and any of them may be null on a new report.
        /// </summary>
        private string _challenges;
        public string challenges
        {
            get => _challenges;
            set => _challenges = value;
        }

        private string _lessons;
        public string lessons
        {
            get => _lessons;
            set => _lessons = value;
        }

        private string _recommendations;
        public string recommendations
        {
            get => _recommendations;
            set => _recommendations = value;
        }

        private string _project_context;
        public string project_context
        {
            get => _project_context;
            set => _project_context = value;
        }

        private string _upcoming_quarter;
        public string upcoming_quarter
        {
            get => _upcoming_quarter;
            set => _upcoming_quarter = value;
        }

        private string _gender_mainstreaming;
        public string gender_mainstreaming
        {
            get => _gender_mainstreaming;
            set => _gender_mainstreaming = value;
        }

        private string _partnerships;
        public string partnerships
        {
            get => _partnerships;
            set => _partnerships = value;
        }

        private string _project_editor;
        public string project_editor
        {
            get => _project_editor;
            set => _project_editor = value;
        }

        /// <summary>
        /// Nullable, so an unknown beneficiary total stays apart from zero. It is stored on its own
        /// and is never computed from the ip_direct_beneficiary counts.
        /// </summary>
        private Nullable<int> _beneficiaries;
        public Nullable<int> beneficiaries
        {
            get => _beneficiaries;
            set => _beneficiaries = value;
        }

        /// <summary>
        /// The four budget figures are decimals, which keep money amounts exact in base ten.
        /// Nothing here derives balance_cfs or delivery_cfs from the others, so a caller must set
        /// each one. Lifted arithmetic on them yields null if any operand is empty; for example,
        /// 100m - null gives null.
        /// </summary>
        private Nullable<decimal> _approved_budget_cfs;
        public Nullable<decimal> approved_budget_cfs
        {
            get => _approved_budget_cfs;
            set => _approved_budget_cfs = value;
        }

        private Nullable<decimal> _total_cfs;
        public Nullable<decimal> total_cfs
        {
            get => _total_cfs;
            set => _total_cfs = value;
        }

        private Nullable<decimal> _balance_cfs;
        public Nullable<decimal> balance_cfs
        {
            get => _balance_cfs;
            set => _balance_cfs = value;
        }

        private Nullable<decimal> _delivery_cfs;
        public Nullable<decimal> delivery_cfs
        {
            get => _delivery_cfs;
            set => _delivery_cfs = value;
        }

        /// <summary>
        /// saved, submitted, approved and archived are separate nullable flags, so a report can
        /// hold any mix of them. An unset flag reads as null rather than false, and testing it with
        /// == true treats null the same as false.
        /// </summary>
        private Nullable<bool> _saved;
        public Nullable<bool> saved
        {
            get => _saved;
            set => _saved = value;
        }

        private Nullable<bool> _submitted;
        public Nullable<bool> submitted
        {
            get => _submitted;
            set => _submitted = value;
        }

        private Nullable<bool> _approved;
        public Nullable<bool> approved
        {
            get => _approved;
            set => _approved = value;
        }

        private Nullable<bool> _archived;
        public Nullable<bool> archived
        {
            get => _archived;
            set => _archived = value;
        }

        /// <summary>
        /// Each date pairs with the flag of the same stage but is set independently. Nothing here
        /// stamps a date when its flag changes.
        /// </summary>
        private Nullable<System.DateTime> _saved_date;
        public Nullable<System.DateTime> saved_date
        {
            get => _saved_date;
            set => _saved_date = value;
        }

        private Nullable<System.DateTime> _submission_date;
        public Nullable<System.DateTime> submission_date
        {
            get => _submission_date;
            set => _submission_date = value;
        }

        private Nullable<System.DateTime> _approved_date;
        public Nullable<System.DateTime> approved_date
        {
            get => _approved_date;
            set => _approved_date = value;
        }

        private Nullable<System.DateTime> _archived_date;
        public Nullable<System.DateTime> archived_date
        {
            get => _archived_date;
            set => _archived_date = value;
        }

        private ICollection<donor_report_match> _donor_report_match;
        public virtual ICollection<donor_report_match> donor_report_match
        {
            get => _donor_report_match;
            set => _donor_report_match = value;
        }
        /// <summary>
        /// implementing_partner, report_period, report_status, RFP and year are single related
        /// objects. Unlike the collections, they start as null, so code must check them before use.
        /// </summary>
        private implementing_partner _implementing_partner;
        public virtual implementing_partner implementing_partner
        {
            get => _implementing_partner;
            set => _implementing_partner = value;
        }
        private ICollection<indicator_result> _indicator_result;
        public virtual ICollection<indicator_result> indicator_result
        {
            get => _indicator_result;
            set => _indicator_result = value;
        }
        private ICollection<ip_direct_beneficiary> _ip_direct_beneficiary;
        public virtual ICollection<ip_direct_beneficiary> ip_direct_beneficiary
        {
            get => _ip_direct_beneficiary;
            set => _ip_direct_beneficiary = value;
        }
        private ICollection<ip_photo> _ip_photo;
        public virtual ICollection<ip_photo> ip_photo
        {
            get => _ip_photo;
            set => _ip_photo = value;
        }
        private report_period _report_period;
        public virtual report_period report_period
        {
            get => _report_period;
            set => _report_period = value;
        }
        private report_status _report_status;
        public virtual report_status report_status
        {
            get => _report_status;
            set => _report_status = value;
        }
        private RFP _RFP;
        public virtual RFP RFP
        {
            get => _RFP;
            set => _RFP = value;
        }
        private year _year;
        public virtual year year
        {
            get => _year;
            set => _year = value;
        }
        private ICollection<monitoring_and_evaluation> _monitoring_and_evaluation;
        public virtual ICollection<monitoring_and_evaluation> monitoring_and_evaluation
        {
            get => _monitoring_and_evaluation;
            set => _monitoring_and_evaluation = value;
        }
        private ICollection<risk_and_mitigation> _risk_and_mitigation;
        public virtual ICollection<risk_and_mitigation> risk_and_mitigation
        {
            get => _risk_and_mitigation;
            set => _risk_and_mitigation = value;
        }
        private ICollection<success_story> _success_story;
        public virtual ICollection<success_story> success_story
        {
            get => _success_story;
            set => _success_story = value;
        }
        private ICollection<upcoming_activities> _upcoming_activities;
        public virtual ICollection<upcoming_activities> upcoming_activities
        {
            get => _upcoming_activities;
            set => _upcoming_activities = value;
        }
    }
}
