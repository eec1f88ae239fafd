/*
 * Provides simple property containers that pair a column name with the set of values selected for
 * it.
 */
using System.Collections.Generic;

namespace BrivoMex.Classes
{
    public class SelectedDataCollection
    {
        public IEnumerable<SelectedData> DataCollection { get; set; }
    }

    public class SelectedData
    {
        public string ColumnName { get; set; }
        public IEnumerable<string> SelectedValue { get; set; }
    }
    
}
