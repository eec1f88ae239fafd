/*
 * An ASMX web service, marked ScriptService so client script can call it, that supplies
 * autocomplete suggestions from indicator names. AutoCompleteAjaxRequest asks GetDataFromDataBase
 * for indicators whose indicator_type_id equals 2 and whose name contains the typed text. It turns
 * the entity results into a DataTable with the reflection-based LINQToDataTable, then copies the
 * "name" column into a string array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using BrivoMex.Classes;
using System.Web.Script.Services;
using TormeVio.Data_Access;

namespace TormeVio.BrivoMex.Classes
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AutoComplete : System.Web.Services.WebService
    {
        [WebMethod]
        public string[] AutoCompleteAjaxRequest(string prefixText, int count)
        {
            List<string> names = new List<string>();
            DataTable dtbl = GetDataFromDataBase(prefixText);
            // With zero matching rows the loop is skipped and an empty array is returned.
            if (dtbl.Rows.Count > 0)
            {
                for (int i = 0; i < dtbl.Rows.Count; i++)
                {
                    // This works only because LINQToDataTable names each column after an entity
                    // property, here the property called name.
                    names.Add(dtbl.Rows[i]["name"].ToString());
                }
            }

            return names.ToArray();
        }

        private DataTable GetDataFromDataBase(string prefixText)
        {
            // query database and return your data in a DataTable
            var entityContext = new Dravalix_DatabaseEntities();

            // The query runs only when LINQToDataTable enumerates it. Contains matches the text
            // anywhere in the name, not just at the start.
            var query = entityContext.indicators.Where(data => data.indicator_type_id.Equals(2) && data.name.Contains(prefixText));
            return LINQToDataTable(query);
        }

        public  DataTable LINQToDataTable<T>(IEnumerable<T> varlist)
        {
            DataTable dtReturn = new DataTable();

            // column names 
            PropertyInfo[] oProps = null;

            // A null sequence yields a table with no columns and no rows; an empty sequence gives
            // the same result because oProps stays null.
            if (varlist == null) return dtReturn;

            foreach (T rec in varlist)
            {
                // Use reflection to get property names, to create table, Only first time, others   will follow 
                if (oProps == null)
                {
                    // Columns come from the runtime type of the first record. Later records reuse
                    // oProps, so they must have the same properties.
                    oProps = rec.GetType().GetProperties();
                    foreach (PropertyInfo pi in oProps)
                    {
                        Type colType = pi.PropertyType;

                        if ((colType.IsGenericType) && (colType.GetGenericTypeDefinition()
                        == typeof(Nullable<>)))
                        {
                            // DataColumn does not accept Nullable<T>, so an int? property becomes
                            // an int column.
                            colType = colType.GetGenericArguments()[0];
                        }

                        dtReturn.Columns.Add(new DataColumn(pi.Name, colType));
                    }
                }

                DataRow dr = dtReturn.NewRow();

                foreach (PropertyInfo pi in oProps)
                {
                    // DataRow stores a missing value as DBNull.Value, so a null property value is
                    // converted to it.
                    dr[pi.Name] = pi.GetValue(rec, null) == null ? DBNull.Value : pi.GetValue
                    (rec, null);
                }

                dtReturn.Rows.Add(dr);
            }
            return dtReturn;
        }
    }
}
