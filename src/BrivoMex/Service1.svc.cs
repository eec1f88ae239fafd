/*
 * Returns the distinct value pairs of one filter column from monitoring_plan_view, narrowed by the
 * values the caller has already picked in the other filter columns. The caller passes the column
 * to list and a JSON string of current selections. Each other column with values adds an IN
 * clause, and each value becomes a numbered SqlParameter through ArrayToString. That method shares
 * one parameters list, so the names keep counting across columns. The reader's first and second
 * columns become trimmed FilterValueSet Id/Value pairs. Any failure closes the connection and is
 * rethrown as a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BrivoMex.Classes;
using System.Web.Script.Serialization;
using TormeVio.Data_Access;
using System.Configuration;

namespace BrivoMex
{
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class Service1 : IService1
    {
        public FilterValueSet[] GetDistinctValue(string strColumnName, string strAlreadySelectedValue)
        {
            Dravalix_DatabaseEntities ctx = new Dravalix_DatabaseEntities();
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
                // create select command string
                string strSelect = string.Empty;
                // Each case selects its column twice so that reader columns 0 and 1 always exist;
                // only the last case pairs two different columns as Id and Value. A name matching
                // no case leaves strSelect empty.
                switch (strColumnName)
                {
                    case "Call":
                        strSelect = "SELECT DISTINCT Call, Call FROM monitoring_plan_view";
                        break;
                    case "abbreviation":
                        strSelect = "SELECT DISTINCT abbreviation, abbreviation FROM monitoring_plan_view";
                        break;
                    case "outcome_id":
                        strSelect = "SELECT DISTINCT outcome_id, outcome_id FROM monitoring_plan_view";
                        break;
                    case "output_id":
                        strSelect = "SELECT DISTINCT output_id, output_id FROM monitoring_plan_view";
                        break;
                    case "output_indicator_id":
                        strSelect = "SELECT DISTINCT output_indicator_id, output_indicator_id FROM monitoring_plan_view";
                        break;
                    case "year":
                        strSelect = "SELECT DISTINCT year, year FROM monitoring_plan_view";
                        break;
                    case "indicator_id, output_indicator_id":
                        strSelect = "SELECT DISTINCT indicator_id, output_indicator_id FROM monitoring_plan_view";
                        break;

                }
                SelectedDataCollection objSelectedDataCollection = null;
                List<SqlParameter> parameters = new List<SqlParameter>();
                // check that the column names are not empty
                if (strAlreadySelectedValue.Trim().Length > 0)
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // Identify the already selected data to exclude
                    objSelectedDataCollection = js.Deserialize<SelectedDataCollection>(strAlreadySelectedValue.Trim());
                    // The JSON is expected to hold a DataCollection of entries, each with a
                    // ColumnName and a SelectedValue list.
                    foreach (SelectedData objCol in objSelectedDataCollection.DataCollection)
                    {
                        // The column being listed is skipped, so its own selection never narrows
                        // its own choices.
                        if (objCol.ColumnName != strColumnName)
                        {
                            // Example: with year picked as 2019 and 2020 and abbreviation picked
                            // as ABC, listing outcome_id appends " WHERE [year] IN (@p0, @p1)" and
                            // then " AND [abbreviation] IN (@p2)". Column names are bracketed with
                            // any ] doubled.
                            if (objCol.SelectedValue.Count() > 0)
                            {
                                // append the string with where or AND depending if no column has been selected
                                strSelect = strSelect + (strSelect.Contains(" WHERE ") ? " AND " : " WHERE ") +
                                    "[" + (objCol.ColumnName ?? string.Empty).Replace("]", "]]") + "]" + " IN " + ArrayToString(objCol.SelectedValue, parameters);
                            }
                        }
                    }
                }

                SqlCommand command = new SqlCommand();
                command.CommandText = strSelect;
                // Parameters are added only after every clause is built, so each @pN in the text
                // has its matching parameter.
                command.Parameters.AddRange(parameters.ToArray());
                command.Connection = conn;
                command.Connection.Open();
                // CloseConnection makes closing the reader close the connection too; the explicit
                // Close below also closes it.
                SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);

                IList<FilterValueSet> objFilterValue = new List<FilterValueSet>();
                while (reader.Read())
                {
                    objFilterValue.Add(new FilterValueSet() { Id = reader[0].ToString().Trim(), Value = reader[1].ToString().Trim() });
                }
                conn.Close();

                return objFilterValue.ToArray();
            }
            catch (Exception ex)
            {
                if (conn != null)
                    conn.Close();
                // Only the message survives; the original exception type and stack trace are not
                // kept.
                throw new Exception("Error in the Service " + ex.Message);
            }
        }
        private string ArrayToString(IEnumerable<string> strValues, List<SqlParameter> parameters)
        {
            string strResult = string.Empty;
            foreach (string str in strValues)
            {
                string strName = "@p" + parameters.Count;
                parameters.Add(new SqlParameter(strName, str ?? string.Empty));
                strResult = strResult + strName + ", ";
            }
            if (strResult.Length > 0)
            {
                // Drops the trailing ", " left by the loop before wrapping the list in
                // parentheses.
                strResult = "(" + strResult.Substring(0, strResult.Length - 2) + ")";
            }
            return strResult;
        }
    }
    // Simple class for getting the filter values
    public class FilterValueSet
    {
        /// <summary>
        /// Filled from the first column of the query row, trimmed.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Filled from the second column, trimmed; it equals Id except in the indicator_id case.
        /// </summary>
        public string Value { get; set; }
    }
}
