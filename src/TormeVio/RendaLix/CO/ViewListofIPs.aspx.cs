/*
 * Shows a grid of implementing partner metadata records, each with links to download stored
 * documents and a link to edit them. As each data row binds, RowDataBound reads the record id from
 * each download link, looks up that link's file column and hides the link when the column is null
 * or empty. A download click makes RowCommand load the same record, map the stored file name under
 * ~/Document_Upload/ and send it as a PDF attachment. The upload link redirects to the edit page
 * for the record's partner and request.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using TormeVio.Data_Access;

namespace TormeVio.RendaLix.CO
{
    public partial class ViewListofIPs : System.Web.UI.Page
    {
        /// <summary>
        /// One context per page instance, created on every request and shared by the row binding,
        /// download and upload handlers below.
        /// </summary>
        private Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Handles download link clicks; the command name picks the document column and the
        /// filename prefix, and a download_ command that matches none of the branches below does
        /// nothing.
        /// </summary>
        protected void IPMetadataGridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Only the download links carry a record id; other commands (the Upload link) stop here.
            if (!e.CommandName.StartsWith("download_")) return;
            // The argument is the record id itself, so it is the same on every page of the grid.
            int metadataId = Convert.ToInt32(e.CommandArgument);

            //Folder path to Open the File
            string folderPath = "~/Document_Upload/";

            // Single throws when no record, or more than one, has this id, so the download fails
            // before any response is written; the record is loaded once and used by whichever
            // branch matches.
            var currentRow = db.implementing_partner_metadata.Where(x => x.id == metadataId).Single();

            // Every branch runs the same steps and differs only in the column and the prefix; for
            // download_contract with abbreviation ABC and contract value a.pdf, the client gets
            // ~/Document_Upload/a.pdf, mapped to its disk path, under the name Contract_ABC.
            if (e.CommandName == "download_contract")
            {
                //then We fetch the Contract PDf file and download it
                try
                {
                    // Both clears discard output already buffered for the page, so the response
                    // body holds only the file.
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=Contract_" + currentRow.implementing_partner.abbreviation);
                    // TransmitFile writes the file straight to the response without loading it
                    // into server memory; Server.MapPath turns the virtual path into a disk path
                    // under the application root.
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.contract));
                    Response.Flush();
                    // Response.End stops the rest of the page lifecycle by raising
                    // ThreadAbortException, which the filter below lets through so the request
                    // ends as intended.
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    // Any other failure, such as a missing file, is rethrown with its message
                    // prefixed; only the message is kept, not the original exception or its stack
                    // trace.
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_workplan")
            {
                //then We fetch the Workplan PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=WorkPlan_" + currentRow.implementing_partner.abbreviation);
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.workplan));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_budget")
            {
                //then We fetch the Budget PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    // The attachment name is Budget_ plus the partner abbreviation, read through
                    // the record's implementing_partner navigation property.
                    Response.AppendHeader("Content-Disposition", "attachment; filename=Budget_" + currentRow.implementing_partner.abbreviation);
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.budget));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_logframe")
            {
                //then We fetch the Logframe PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=LogFrame_" + currentRow.implementing_partner.abbreviation);
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.logframe));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_regcert")
            {
                //then We fetch the Registration Certificate PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=RegistrationCertificate_" + currentRow.implementing_partner.abbreviation);
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.registration_certificate));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_faceform")
            {
                //then We fetch the Face Form PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=FaceForm_" + currentRow.implementing_partner.abbreviation);
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.faceform));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_specimensignature")
            {
                //then We fetch the Specimen Signature PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=SpecimenSignature_" + currentRow.implementing_partner.abbreviation);
                    // specimen_signature holds a name relative to ~/Document_Upload/, not a full
                    // path, because folderPath is prepended here.
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.specimen_signature));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }
            else if (e.CommandName == "download_vendorform")
            {
                //then We fetch the Vendor Form PDf file and download it
                try
                {
                    Response.ClearContent();
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    Response.AppendHeader("Content-Disposition", "attachment; filename=VendorForm_" + currentRow.implementing_partner.abbreviation);
                    // Last branch: any other download_ command name leaves the response untouched,
                    // and the page renders as normal.
                    Response.TransmitFile(Server.MapPath(folderPath + currentRow.vendor_form));
                    Response.Flush();
                    Response.End();
                }
                catch (Exception Ex) when (!(Ex is System.Threading.ThreadAbortException))
                {
                    throw new Exception("Error Fetching " + Ex.Message);
                }
            }


        }//END IPMetadataGridView_RowCommand

        /// <summary>
        /// Runs once for each grid row as it binds and decides which of the eight download links
        /// are shown; each link is checked with its own database query, so every row costs eight
        /// lookups.
        /// </summary>
        protected void IPMetadataGridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows have no download links, so only data rows are
            // examined.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // FindControl returns null when the row template has no control with this id, and
                // reading CommandArgument on the next line would then throw.
                LinkButton _LnkDownloadContract = (LinkButton)e.Row.FindControl("LnkDownloadContract");

                // Trim allows whitespace around the bound id; int.Parse still throws on an empty
                // or non-numeric argument.
                int _id_contract = int.Parse(_LnkDownloadContract.CommandArgument.Trim());

                // Projects only the contract column, and Single requires exactly one record with
                // this id.
                string _CONTRACT = db.implementing_partner_metadata.Where(x => x.id == _id_contract).Select(x => x.contract).Single();

                // Null and empty both hide the link, so a record without a contract shows no
                // contract link; a single space is neither, so it keeps the link visible.
                if (_CONTRACT == string.Empty || _CONTRACT == null)
                {
                    _LnkDownloadContract.Visible = false;
                }

                //Work Plan
                LinkButton _LnkDownloadWorkplan = (LinkButton)e.Row.FindControl("LnkDownloadWorkplan");

                // The same parse, query and hide steps repeat below for every document type, each
                // against its own column.
                int _id_wp = int.Parse(_LnkDownloadWorkplan.CommandArgument.Trim());

                string _WP = db.implementing_partner_metadata.Where(x => x.id == _id_wp).Select(x => x.workplan).Single();

                if (_WP == string.Empty || _WP == null)
                {
                    _LnkDownloadWorkplan.Visible = false;
                }

                //Budget
                LinkButton _LnkDownloadBudget = (LinkButton)e.Row.FindControl("LnkDownloadBudget");

                int _id_budget = int.Parse(_LnkDownloadBudget.CommandArgument.Trim());

                string _BUDGET = db.implementing_partner_metadata.Where(x => x.id == _id_budget).Select(x => x.budget).Single();

                if (_BUDGET == string.Empty || _BUDGET == null)
                {
                    _LnkDownloadBudget.Visible = false;
                }

                //Logframe
                LinkButton _LnkDownloadLogframe = (LinkButton)e.Row.FindControl("LnkDownloadLogframe");

                int _id_lf = int.Parse(_LnkDownloadLogframe.CommandArgument.Trim());

                // Logframe follows the same rule: a null or empty logframe value hides
                // LnkDownloadLogframe.
                string _LOGFRAME = db.implementing_partner_metadata.Where(x => x.id == _id_lf).Select(x => x.logframe).Single();

                if (_LOGFRAME == string.Empty || _LOGFRAME == null)
                {
                    _LnkDownloadLogframe.Visible = false;
                }

                //Registration certifcate
                LinkButton _LnkDownloadRegCert = (LinkButton)e.Row.FindControl("LnkDownloadRegCert");

                int _id_cert = int.Parse(_LnkDownloadRegCert.CommandArgument.Trim());

                string _REGCERT = db.implementing_partner_metadata.Where(x => x.id == _id_cert).Select(x => x.registration_certificate).Single();

                if (_REGCERT == string.Empty || _REGCERT == null)
                {
                    _LnkDownloadRegCert.Visible = false;
                }

                //Face Form
                LinkButton _LnkDownloadFaceForm = (LinkButton)e.Row.FindControl("LnkDownloadFaceForm");

                int _id_ff = int.Parse(_LnkDownloadFaceForm.CommandArgument.Trim());

                string _FACEFORM = db.implementing_partner_metadata.Where(x => x.id == _id_ff).Select(x => x.faceform).Single();

                if (_FACEFORM == string.Empty || _FACEFORM == null)
                {
                    _LnkDownloadFaceForm.Visible = false;
                }

                //Specimen Signature
                LinkButton _LnkDownloadSpecSignature = (LinkButton)e.Row.FindControl("LnkDownloadSpecSignature");

                int _id_ss = int.Parse(_LnkDownloadSpecSignature.CommandArgument.Trim());

                // The specimen signature link stays visible whenever specimen_signature holds any
                // non-empty text, even if no such file exists on disk.
                string _SPECSIGNATURE = db.implementing_partner_metadata.Where(x => x.id == _id_ss).Select(x => x.specimen_signature).Single();

                if (_SPECSIGNATURE == string.Empty || _SPECSIGNATURE == null)
                {
                    _LnkDownloadSpecSignature.Visible = false;
                }

                //Vendor Form
                LinkButton _LnkDownloadVendorForm = (LinkButton)e.Row.FindControl("LnkDownloadVendorForm");

                int _id_vf = int.Parse(_LnkDownloadVendorForm.CommandArgument.Trim());

                // Vendor form is the last of the eight columns checked; links hidden earlier in
                // the row stay hidden.
                string _VENDORFORM = db.implementing_partner_metadata.Where(x => x.id == _id_vf).Select(x => x.vendor_form).Single();

                if (_VENDORFORM == string.Empty || _VENDORFORM == null)
                {
                    _LnkDownloadVendorForm.Visible = false;
                }
            }
        }//END IPMetadataGridView_RowDataBound

        /// <summary>
        /// Handles the upload link; the clicked LinkButton arrives as sender, and its
        /// CommandArgument holds the metadata record id.
        /// </summary>
        protected void UploadLinkButton_Click(object sender, EventArgs e)
        {
            LinkButton _currentLinkButton = (LinkButton)sender;

            int _metadataId = int.Parse(_currentLinkButton.CommandArgument.Trim());

            // The record supplies the partner and request ids that the edit page receives in its
            // query string.
            var _ipMetadataRow =
                                db.implementing_partner_metadata.Where(
                                                    data => data.id == _metadataId)
                                                    .Single();
            // For ip_id 12 and RFP_id 3 this sends the browser to
            // ~/RendaLix/CO/Edit/AddIPMetadata.aspx?ipID=12&rfpID=3; Response.Redirect ends the
            // current response.
            Response.Redirect(String.Format("~/RendaLix/CO/Edit/AddIPMetadata.aspx?ipID={0}&rfpID={1}", _ipMetadataRow.ip_id, _ipMetadataRow.RFP_id));
        }
    }
}
