/*
 * Reads the rows of monitoring_plan_view where ip_id is 2 into a DataTable on each page load and
 * binds them to GridView1. Any failure closes the connection and surfaces as a plain Exception
 * carrying only the original message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;


namespace TormeVio.BrivoMex
{
    public partial class Test : System.Web.UI.Page
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {

            SqlConnection connection = null;

            try
            {
                string query = "SELECT * FROM monitoring_plan_view where ip_id = 2";
                connection = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                SqlCommand cmd = new SqlCommand();

                cmd.CommandText = query;
                cmd.Connection = connection;
                cmd.Connection.Open();

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataTable table = new DataTable();
                da.Fill(table);
                // Closing before binding is possible because the filled DataTable holds all rows
                // in memory.
                connection.Close();

                GridView1.DataSource = table;
                GridView1.DataBind();

            }
            catch (Exception ex)
            {
                // The connection may still be null if reading the connection string failed.
                if (connection != null) connection.Close();
                throw new Exception(ex.Message);
            }
        }
    }
}
