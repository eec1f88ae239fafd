/*
 * Assigns an implementing partner to a call for proposals and shows, per call, the partners
 * already assigned, with the same edit and unassign handlers as the call list page. SaveBtn_Click
 * reads the call and partner from two drop-down lists. It writes an implementing_partner_metadata
 * row only when that pair is not yet present, then rebinds the accordion so each pane's
 * ItemDataBound runs BindGrid again with current data. Database errors go to the Error label.
 */
using System;
using System.Linq;
using System.Web;
using TormeVio.Data_Access;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RendaLix.CO.Edit
{
    public partial class AddIPtoCall : System.Web.UI.Page
    {
        /// <summary>
        /// A new context is made for each page instance; the duplicate check and the insert in
        /// SaveBtn_Click both go through this same context.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Accordion1_ItemDataBound(Object sender, AjaxControlToolkit.AccordionItemEventArgs e)
        {
            if (e.ItemType == AjaxControlToolkit.AccordionItemType.Content)
            {
                Label LblProj = (Label)e.AccordionItem.FindControl("proj_label");
                GridView gv1 = (GridView)e.AccordionItem.FindControl("ProjectGridView");
                GridView gv2 = (GridView)e.AccordionItem.FindControl("GridView1");

                // Each content pane's call id is read from its proj_label text, and both grids in
                // the pane get the same list.
                BindGrid(gv1, LblProj.Text.Trim());
                BindGrid(gv2, LblProj.Text.Trim());
            }
        }

        private void BindGrid(GridView grid, string rfp_id)
        {
            try
            {
                // Trimming tolerates whitespace around the id in the label; empty or non-numeric
                // text throws, this grid is left unbound and the message appears in Error.
                int id = int.Parse(rfp_id.Trim());
                grid.DataSource =
                        (from p in db.implementing_partner_metadata
                        where p.RFP_id == id
                        select new
                        {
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

            // All rows share one call, so the first row's second data key supplies the call id for
            // rebinding.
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

                // The partner record is updated directly, so its new name shows under every call
                // that links to it.
                var data = db.implementing_partner.First(p => p.ip_id == ProjID);

                data.name = TxProjName.Text.Trim();
                data.abbreviation = TxAbbreviation.Text.Trim();

                db.SaveChanges();

                grid.EditIndex = -1;
                // Edit mode is cleared before rebinding so the saved row renders read-only.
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
                // The call id is taken from the old keys, which stay in place until BindGrid
                // rebinds after the delete.
                BindGrid(grid, grid.DataKeys[e.RowIndex].Values[1].ToString());
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;
            }
        }


        protected void SaveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedValue is parsed as an integer id; with an empty list it is an empty
                // string, and int.Parse throws into the catch.
                var rfpID = int.Parse(CallList.SelectedValue.Trim());
                var ipID = int.Parse(IPList.SelectedValue.Trim());

                // Looking up the exact call and partner pair keeps one metadata row per pair:
                // choosing call 3 and partner 7 a second time finds the first row and shows the
                // warning instead of inserting.
                var data = db.implementing_partner_metadata.Where(m => m.ip_id == ipID && m.RFP_id == rfpID).FirstOrDefault();

                if (data == null)
                {
                    implementing_partner_metadata newIp = new implementing_partner_metadata();
                    newIp.RFP_id = rfpID;
                    newIp.ip_id = ipID;

                    // The row is written before "Saved" is shown; a failed write goes to the catch.
                    db.implementing_partner_metadata.Add(newIp);
                    db.SaveChanges();
                    Error.Text = "Saved";
                    Error.Visible = true;
                }else if (data != null)
                {
                    Error.Text = "That IP is already assigned under that call please verify your data";
                    Error.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Error.Text = "Database Error " + HttpUtility.HtmlEncode(ex.Message) + " " + HttpUtility.HtmlEncode(ex.StackTrace);
                Error.Visible = true;
            }
            finally
            {
                // Runs after a save, a duplicate or an error alike, rebinding the accordion so
                // every pane's grid reflects the stored assignments.
                this.Accordion1.DataBind();
            }
        }

        protected void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RendaLix/CO/Call_For_Proposals.aspx", true);
        }
    }
}
