/*
 * Holds a user account: name, email, password, roles, region, last login date and flags, with an
 * optional link to an implementing_partner object.
 */
namespace TormeVio.Data_Access
{
    using System;
    
    public partial class user
    {
        public int user_id { get; set; }
        /// <summary>
        /// Nullable, so a user can exist without any implementing partner id.
        /// </summary>
        public Nullable<int> ip_id { get; set; }
        public string roles { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public Nullable<System.DateTime> login_date { get; set; }
        public string password { get; set; }
        /// <summary>
        /// Nullable, so readers must handle a missing value as well as true and false.
        /// </summary>
        public Nullable<bool> active { get; set; }
        public string region { get; set; }
        public Nullable<bool> send_email { get; set; }
    
        public virtual implementing_partner implementing_partner { get; set; }
    }
}
