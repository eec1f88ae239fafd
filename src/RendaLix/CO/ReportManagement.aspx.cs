/*
 * Adds a year row. SaveButton_Click parses the year text box, inserts a year entity through the
 * page's entity context, and reports the outcome in the error label.
 */
using TormeVio.Data_Access;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO
{
    public class ReportManagement : System.Web.UI.Page
    {
        protected Label error;
        protected Label Label3;
        protected Table Table1;
        protected Label Label1;
        protected TextBox YearTX;
        protected Button SaveButton;
        protected Label Label2;
        protected EntityDataSource EntityDataSource1;
        protected GridView GridView1;
        protected GridView GridView3;
        protected Label Label4;
        protected EntityDataSource EntityDataSource2;
        protected GridView GridView2;
        protected GridView GridView4;

        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                year newyear = new year();
                // Int32.Parse throws on text such as "abc" or on an empty box. The catch below
                // turns that, like any save failure, into the same generic message.
                newyear.year1 = Int32.Parse(YearTX.Text.Trim());

                db.years.Add(newyear);
                db.SaveChanges();

                error.Text = "New Year Saved";
                error.Visible = true;

                // Only GridView1 and GridView3 are rebound, so only these two show the new year on
                // this postback.
                GridView1.DataBind();
                GridView3.DataBind();

            }
            catch (Exception e1)
            {
                error.Text = "Database Error: the year could not be saved";
                error.Visible = true;
            }
        }
    }
}
