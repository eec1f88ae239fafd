/*
 * Backs the programmes and projects page, where an accordion shows one content pane per programme,
 * each holding two grids of that programme's projects. BindGrid loads the projects whose
 * outcome_id matches a programme ID and binds them. The accordion's item binding and the grid
 * edit, cancel, update and delete handlers call BindGrid again to refresh the grid that raised the
 * event. Edit state lives in each grid's EditIndex, and errors from loading or saving are shown in
 * the Error label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
using TormeVio.Data_Access;
using System.Linq;

namespace RendaLix.CO
{
    public partial class Progs_Projects : System.Web.UI.Page
    {
        /// <summary>
        /// One context per request, shared by BindGrid and the update and delete handlers.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }
        protected void Page_Load(object sender, EventArgs e)
        {
        }


        protected void AddProjMetaDataButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddIPMetadata.aspx", true);
        }
        protected void AddProjButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddProject.aspx", true);
        }
        protected void MyAccordion_ItemDataBound(object sender, AccordionItemEventArgs e)
        {
            // Only content items are searched for the label and grids; header items are left
            // alone.
            if (e.ItemType == AccordionItemType.Content)
            {
                Label progid_label = (Label)e.AccordionItem.FindControl("proj_label");
                GridView grid = (GridView)e.AccordionItem.FindControl("ProjectGridView");
                GridView grid1 = (GridView)e.AccordionItem.FindControl("GridView1");

                // Both grids get the same projects, read by two separate queries from the
                // programme ID shown in the pane's label.
                BindGrid(grid, progid_label.Text.Trim());
                BindGrid(grid1, progid_label.Text.Trim());
            }
        }

        private void BindGrid(GridView grid, string progID)
        {
            //Get Project and Programme linking information
            
            try
            {
                var outcome = new
                {
                    Program_ID = int.Parse(progID.Trim())
                };

                // The query is deferred; ToList runs it once, so the grid binds to a fixed list,
                // which is empty when the programme has no projects.
                IQueryable<implementing_partner> ip = from p in db.implementing_partner
                                  where p.outcome_id == outcome.Program_ID
                                  select p;

                grid.DataSource = ip.ToList();
                grid.DataBind();
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;
                
            }
            

        }

        protected void ProjectGridView_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView source = (GridView)sender;

            source.EditIndex = e.NewEditIndex;
            // Rebinding needs the programme ID, read here from the second data-key value of the
            // first row; without the rebind the new EditIndex would not show.
            BindGrid(source, source.DataKeys[0].Values[1].ToString());
        }
        protected void ProjectGridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView source = (GridView)sender;

            // Setting -1 leaves edit mode, and the rebind redraws the row read-only.
            source.EditIndex = -1;
            BindGrid(source, source.DataKeys[0].Values[1].ToString());
        }
        protected void ProjectGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridView source = (GridView)sender;

            try
            {
                var project = new
                {
                    ProjID = int.Parse(source.DataKeys[e.RowIndex].Values[0].ToString())
                };
                TextBox txt_projName = (TextBox)source.Rows[e.RowIndex].FindControl("TxProject");
                TextBox txt_projAbb = (TextBox)source.Rows[e.RowIndex].FindControl("TxAbbreviation");
                // First throws when no project has this ID, and the catch shows that as a database
                // error.
                implementing_partner ip = (from p in db.implementing_partner
                                           where p.ip_id == project.ProjID
                                           select p).First();
                ip.name = txt_projName.Text.Trim();
                ip.abbreviation = txt_projAbb.Text.Trim();

                db.SaveChanges();
                // EditIndex is reset only after a successful save, so a failure keeps the row in
                // edit mode.
                source.EditIndex = -1;

                BindGrid(source, source.DataKeys[e.RowIndex].Values[1].ToString());
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;


            }
        }
        protected void ProjectGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            GridView source = (GridView)sender;

            try
            {
                // Unlike the update handler, this parses the key as a long.
                var project = new
               {
                   ProjID = long.Parse(source.DataKeys[e.RowIndex].Values[0].ToString())
               };

               implementing_partner ip = (from p in db.implementing_partner
                                          where p.ip_id == project.ProjID
                                          select p).First();
               db.implementing_partner.Remove(ip);
               db.SaveChanges();

               // The programme ID is read from the deleted row's data key, which the grid still
               // holds because it has not been rebound yet.
               BindGrid(source, source.DataKeys[e.RowIndex].Values[1].ToString());
        
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;


            }
        }

    }
}
