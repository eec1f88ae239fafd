/*
 * Reads rows of the database view monitoring_plan_view through ADO.NET and maps each row to a
 * monitoring_plan_view object. The connection string is read from the configuration entry
 * "ConnectionString". GetPlans passes an empty string, which GetMonitoringPlans replaces with a
 * select of every column in the view. Any other string is run unchanged as the command text, so it
 * must return every column that is read by name below. Errors are rethrown as a new Exception
 * whose message starts with "MonitoringPlanDAO Exception".
 */
using System;
using System.Collections.Generic;
using System.Web;
using TormeVio.Data_Access;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace BrivoMex.Classes
{
    public class MonitoringPlanDAO
    {
        public IList<monitoring_plan_view> GetPlans()
        {
            return GetMonitoringPlans(string.Empty);
        }

        public IList<monitoring_plan_view> GetMonitoringPlans(string strQuery)
        {
            SqlConnection con = null;

            try
            {
                con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

                // Only an exactly empty string gets the default query; a null strQuery is not
                // equal to string.Empty and is used as the command text.
                if (strQuery == string.Empty)
                {
                    strQuery = "SELECT * FROM monitoring_plan_view ";
                }

                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = strQuery;
                cmd.Connection = con;
                cmd.Connection.Open();

                // With CloseConnection, closing the reader also closes the connection; the finally
                // block closes con as well.
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                IList<monitoring_plan_view> plans = new List<monitoring_plan_view>();

                while (dr.Read()) 
                {
                    monitoring_plan_view plan = new monitoring_plan_view();
                    // Integer columns go through ToString and then Convert.ToInt32. A DBNull value
                    // gives an empty string, so Convert.ToInt32 throws a FormatException, which
                    // the catch block rewraps.
                    plan.monitoring_plan_id = Convert.ToInt32(dr["monitoring_plan_id"].ToString());
                    plan.indicator_id = Convert.ToInt32(dr["indicator_id"].ToString());
                    // For text columns, DBNull.ToString() returns an empty string, so these fields
                    // receive "" rather than null.
                    plan.call = dr["call"].ToString();
                    plan.abbreviation = dr["abbreviation"].ToString();
                    plan.outcome_id = Convert.ToInt32(dr["outcome_id"].ToString());
                    plan.output_id = dr["output_id"].ToString();
                    plan.activity = dr["activity"].ToString();
                    plan.output_indicator_id = dr["output_indicator_id"].ToString();
                    plan.baseline = dr["baseline"].ToString();
                    plan.target = dr["target"].ToString();
                    plan.programme_officer = dr["programme_officer"].ToString();
                    plan.ip_officer = dr["ip_officer"].ToString();
                    plan.data_source = dr["data_source"].ToString();
                    plan.method_of_collection = dr["method_of_collection"].ToString();
                    plan.collection_tools = dr["collection_tools"].ToString();
                    plan.year = Convert.ToInt32(dr["year"].ToString());
                    // Convert.ToDecimal parses the text using the current culture's number format.
                    plan.resource_required = Convert.ToDecimal(dr["resource_required"].ToString());
                    plan.assumptions_and_risks = dr["assumptions_and_risks"].ToString();
                    plan.means_of_verification = dr["means_of_verification"].ToString();
                    plan.outcome_name = dr["outcome_name"].ToString();
                    plan.output_name = dr["output_name"].ToString();
                    plan.indicator_name = dr["indicator_name"].ToString();
                    plans.Add(plan);
                }

                return plans;
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message text of the original
                // exception.
                throw new Exception("MonitoringPlanDAO Exception " + ex.Message); 
            }
            finally
            {
                // con is still null if the configuration lookup or the SqlConnection constructor
                // threw before the assignment.
                if(con != null)
                    con.Close();
            }
        }
    }
}
