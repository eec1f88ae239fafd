/*
 * Defines the Entity Framework 6 context for the data access layer. It exposes one DbSet per
 * entity class, covering partners, donors, reports, indicators, monitoring plans and lookup tables
 * such as regions, roles and years. Queries and saves go through this context. The mapping must
 * come from a model supplied through the named connection string, because building the model by
 * Code First conventions throws an exception.
 */
namespace TormeVio.Data_Access
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Dravalix_DatabaseEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework read the connection string from the
        /// configuration file; if no entry has that name, it throws instead of creating a database
        /// by convention.
        /// </summary>
        public Dravalix_DatabaseEntities()
            : base("name=Dravalix_DatabaseEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Entity Framework calls this only when it builds the model by Code First conventions,
            // so throwing here stops a mapping that does not match the existing database.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Each DbSet is queried and tracked through this context; items added to a set are
        /// inserted only when SaveChanges is called on the same context instance.
        /// </summary>
        public DbSet<acronym_list> acronym_list { get; set; }
        public DbSet<beneficiary> beneficiaries { get; set; }
        public DbSet<donor_report_match> donor_report_match { get; set; }
        public DbSet<donor> donors { get; set; }
        public DbSet<implementing_partner> implementing_partner { get; set; }
        public DbSet<indicator_type> indicator_type { get; set; }
        public DbSet<ip_classification> ip_classification { get; set; }
        public DbSet<ip_direct_beneficiary> ip_direct_beneficiary { get; set; }
        public DbSet<ip_photo> ip_photo { get; set; }
        public DbSet<monitoring_data_collection_frequency_connector> monitoring_data_collection_frequency_connector { get; set; }
        public DbSet<programme_outcome> programme_outcome { get; set; }
        public DbSet<region> regions { get; set; }
        public DbSet<report_period> report_period { get; set; }
        public DbSet<report_status> report_status { get; set; }
        public DbSet<RFP> RFPs { get; set; }
        public DbSet<role> roles { get; set; }
        public DbSet<success_story> success_story { get; set; }
        public DbSet<upcoming_activities> upcoming_activities { get; set; }
        public DbSet<user> users { get; set; }
        public DbSet<year> years { get; set; }
        
        public DbSet<indicator_result> indicator_result { get; set; }
        public DbSet<activity_indicator_connector> activity_indicator_connector { get; set; }
        public DbSet<monitoring_plan> monitoring_plan { get; set; }
        public DbSet<monitoring_plan_view> monitoring_plan_view { get; set; }
        public DbSet<implementing_partner_metadata> implementing_partner_metadata { get; set; }
        public DbSet<programme_outcome_indicators> programme_outcome_indicators { get; set; }
        public DbSet<indicator_status> indicator_status { get; set; }
        public DbSet<monitoring_and_evaluation> monitoring_and_evaluation { get; set; }
        public DbSet<risk_and_mitigation> risk_and_mitigation { get; set; }
        public DbSet<ip_report> ip_report { get; set; }
        public DbSet<programme_output> programme_output { get; set; }
        public DbSet<indicator> indicators { get; set; }
    }
}
