// Stand-in for the namespace System.Web.UI.WebControls.Expressions (QueryExtender's expressions), which Mono's
// System.Web.Extensions lacks; AddNewIndicatorToActivity.aspx.cs imports it, nothing uses a type of it.
namespace System.Web.UI.WebControls.Expressions
{
    public abstract class DataSourceExpression
    {
    }
}
