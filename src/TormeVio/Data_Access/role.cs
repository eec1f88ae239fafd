/*
 * Holds a role id and its text, which is kept in role1.
 */
namespace TormeVio.Data_Access
{
    public partial class role
    {
        public int role_id { get; set; }
        public string role1 { get; set; }
    }
}
