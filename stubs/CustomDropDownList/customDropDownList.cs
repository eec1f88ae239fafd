// Stand-in for the CustomDropDownList assembly: customDropDownList is a DropDownList that saves each item's
// attributes (such as title) in view state, so they survive postbacks, and renders them on the options.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CustomDropDownList
{
    public class customDropDownList : DropDownList
    {
        protected override object SaveViewState()
        {
            var attributes = new object[Items.Count];
            for (int i = 0; i < Items.Count; i++)
            {
                var a = Items[i].Attributes;
                var pairs = new string[a.Count * 2];
                int j = 0;
                foreach (string key in a.Keys) { pairs[j++] = key; pairs[j++] = a[key]; }
                attributes[i] = pairs;
            }
            return new Pair(base.SaveViewState(), attributes);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            var attributes = (object[])state.Second;
            for (int i = 0; i < attributes.Length && i < Items.Count; i++)
            {
                var pairs = (string[])attributes[i];
                for (int j = 0; j < pairs.Length; j += 2) Items[i].Attributes[pairs[j]] = pairs[j + 1];
            }
        }
    }
}
