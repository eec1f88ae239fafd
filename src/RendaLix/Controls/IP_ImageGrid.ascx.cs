/*
 * Lists the photos stored for one record, report period and year, and binds their virtual paths to
 * two list views. Page_Load and Page_PreRender both resolve the image folder; PreRender then
 * queries the photo table, joins the folder with each stored name and binds. Any failure while
 * parsing ids or querying stops collection, and the views bind whatever paths were gathered,
 * possibly none.
 */
using TormeVio.Data_Access;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.Controls
{
    public partial class IP_ImageGrid : System.Web.UI.UserControl
    {
        #region Variables
        private String virtualPath;
        private String physicalPath;
        #endregion

        #region Properties
        public string ImageFolderPath { get; set; }
        public string Caption { get; set; }
        public string IP_ID { get; set; }
        public string Report_Period_ID { get; set; }
        public string Year_ID { get; set; }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            UpdatePath();
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // The folder is resolved again here so that an ImageFolderPath set after Load still
            // takes effect.
            UpdatePath();
            BindData();
        }
        #endregion

        #region Methods

        void UpdatePath()
        {
            virtualPath = "~/RendaLix/ip_photos";
            physicalPath = Server.MapPath(virtualPath);

            // A non-empty ImageFolderPath replaces the default for both the virtual and the mapped
            // path.
            if (!string.IsNullOrEmpty(ImageFolderPath))
            {
                physicalPath = Server.MapPath(ImageFolderPath);
                virtualPath = ImageFolderPath;
            }
        }

        private void BindData()
        {
            var FileList = new List<String>();

            try
            {

                var db = new Dravalix_DatabaseEntities();
                // Null or non-numeric id text throws here, and the catch below leaves the list
                // empty.
                var ids = new
                {
                    ip_id = int.Parse(IP_ID.Trim()),
                    period_id = int.Parse(Report_Period_ID.Trim()),
                    year_id = int.Parse(Year_ID.Trim())
                };

                // The query is deferred and runs at the foreach, inside the try.
                var Files = db.ip_photo.Where(data => data.ip_id == ids.ip_id
                    && data.report_period_id == ids.period_id
                    && data.year_id == ids.year_id).Select(data => new { name = data.name });

                foreach (var file in Files)
                {
                    // Each entry joins the chosen virtual folder and the stored file name, e.g.
                    // "~/RendaLix/ip_photos" and "a.jpg" give "~/RendaLix/ip_photos/a.jpg".
                    FileList.Add(String.Format("{0}/{1}", virtualPath, file.name));

                }
            }
            catch (Exception)
            { }


            // Both views receive the same list.
            ImageListView2.DataSource = FileList;
            ImageListView2.DataBind();

            ImageListView.DataSource = FileList;
            ImageListView.DataBind();
        }
        #endregion

        #region List View Events

        protected void ImageListView_ItemCommand(object sender, ListViewCommandEventArgs e)
        {

        }

        #endregion


    }
}
