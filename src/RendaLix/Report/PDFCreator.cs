using System.Web;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using System.Data.Entity;
using TormeVio.Data_Access;

namespace RendaLix.Report
{
    public partial class PDFCreator : Page
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        
    }
}
