/*
 * Shows each call for proposals as an accordion pane whose grids list the implementing partners
 * assigned to that call, and lets a row be edited or unassigned. Each pane's call id is read from
 * its proj_label text. BindGrid queries implementing_partner_metadata for that id and binds the
 * result, and each edit, cancel, update or delete handler rebinds the grid that raised it, using
 * the call id from that grid's data keys. Database errors in these handlers go to the shared Error
 * label and are not rethrown.
 */
using System;
using System.Linq;
using System.Web;
using TormeVio.Data_Access;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO
{
    public partial class Call_For_Proposals : System.Web.UI.Page
    {
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
            }
        }

        //Events

        protected void Accordion1_ItemDataBound(Object sender, AjaxControlToolkit.AccordionItemEventArgs e)
        {
            if (e.ItemType == AjaxControlToolkit.AccordionItemType.Content)
            {
                Label LblProj = (Label)e.AccordionItem.FindControl("proj_label");
                GridView gv1 = (GridView)e.AccordionItem.FindControl("ProjectGridView");
                GridView gv2 = (GridView)e.AccordionItem.FindControl("GridView1");

                BindGrid(gv1, LblProj.Text.Trim());
                BindGrid(gv2, LblProj.Text.Trim());
            }
        }

        private void BindGrid(GridView grid, string rfp_id)
        {
            try
            {
                // A label text such as " 12 " trims to "12" and selects call 12; non-numeric text
                // throws FormatException, which lands in the catch below.
                int id = int.Parse(rfp_id.Trim());
                grid.DataSource =
                        (from p in db.implementing_partner_metadata
                        where p.RFP_id == id
                        select new
                        {
                            // Name and abbreviation come from the linked partner row, so each grid
                            // row shows a partner rather than the link itself; RFP_id is carried
                            // along so each row keeps its call id.
                            ip_id = p.implementing_partner.ip_id,
                            name = p.implementing_partner.name,
                            abbreviation = p.implementing_partner.abbreviation,
                            RFP_id = p.RFP_id
                        }).ToList();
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
            GridView grid = (GridView)sender;

            grid.EditIndex = e.NewEditIndex;

            // Every row in this grid belongs to one call, so the first row's second key gives the
            // call id; a row is being edited, so at least one row exists.
            BindGrid(grid, grid.DataKeys[0].Values[1].ToString());
        }

        protected void ProjectGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridView grid = (GridView)sender;
            try
            {
                var TxProjName = (TextBox)grid.Rows[e.RowIndex].FindControl("TxProject");
                var TxAbbreviation = (TextBox)grid.Rows[e.RowIndex].FindControl("TxAbbreviation");

                var ProjID = int.Parse(grid.DataKeys[e.RowIndex].Values[0].ToString());

                // The edit changes the partner record itself, so the new name and abbreviation
                // appear under every call the partner is assigned to; First throws if no partner
                // has this id.
                var data = db.implementing_partner.First(p => p.ip_id == ProjID);

                data.name = TxProjName.Text.Trim();
                data.abbreviation = TxAbbreviation.Text.Trim();

                db.SaveChanges();

                // EditIndex -1 leaves edit mode before rebinding, so the row renders read-only
                // again.
                grid.EditIndex = -1;
                BindGrid(grid, grid.DataKeys[e.RowIndex].Values[1].ToString());
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;
            }
        }

        protected void ProjectGridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView grid = (GridView)sender;
            grid.EditIndex = -1;
            BindGrid(grid, grid.DataKeys[0].Values[1].ToString());
        }

        protected void ProjectGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            GridView grid = (GridView)sender;
            try
            {
                var ProjID = long.Parse(grid.DataKeys[e.RowIndex].Values[0].ToString());
                var RfpID = int.Parse(grid.DataKeys[e.RowIndex].Values[1].ToString());
                // Only this call's assignment goes; the partner stays under its other calls.
                var data = db.implementing_partner_metadata.First(p => p.ip_id == ProjID && p.RFP_id == RfpID);
                //Remove 
                db.implementing_partner_metadata.Remove(data);
                db.SaveChanges();
                // The call id is read from the keys of the binding before the delete, because the
                // argument is evaluated before BindGrid rebinds.
                BindGrid(grid, grid.DataKeys[e.RowIndex].Values[1].ToString());
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;
            }
        }

        //Buttons

        protected void AddCallButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/NewCall.aspx", true);
        }

        protected void AddIPtoCallButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Edit/AddIPtoCall.aspx", true);
        }
    }
}
