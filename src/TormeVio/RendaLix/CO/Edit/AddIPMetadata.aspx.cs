/*
 * Lets a user attach eight kinds of documents to one implementing partner's record for one RFP.
 * Page_Load reads the ipID and rfpID query-string values into fields on first load. Each
 * AjaxFileUpload completion handler uses that pair to find the single
 * implementing_partner_metadata row. It then builds a folder under ~/Document_Upload/ from the RFP
 * name, the partner abbreviation and a document-type subfolder, empties that folder, saves the
 * upload there and writes the relative path into the matching column. All handlers share the one
 * db context and the two id fields, and differ only in subfolder, control and column.
 */
using TormeVio.Data_Access;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace TormeVio.RendaLix.CO.Edit
{
    public partial class AddIPMetadata : System.Web.UI.Page
    {
        /// <summary>
        /// One entity context per page instance; each upload handler both reads the metadata row
        /// and saves its change through it.
        /// </summary>
        Dravalix_DatabaseEntities db = new Dravalix_DatabaseEntities();
        /// <summary>
        /// Partner and RFP ids from the query string. They are set only in a non-postback Page_Load
        /// and kept nowhere else, so in any other request they stay at their default of 0.
        /// </summary>
        private int ipID;
        private int rfpID;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Parsing runs only on the first load; on postback both fields are left at 0.
                if (!this.Page.IsPostBack)
                {
                    // int.Parse throws ArgumentNullException when the query value is absent, and
                    // that sends the user back to the IP list; a present but non-numeric value
                    // throws FormatException, which is not caught here.
                    ipID = int.Parse(Request.QueryString["ipID"]);
                    rfpID = int.Parse(Request.QueryString["rfpID"]);
                }
            }
            catch (ArgumentNullException aNE)
            {
                // Passing true ends the response, so nothing after the redirect runs for this
                // request.
                Response.Redirect("~/RendaLix/CO/ViewListOfIPs.aspx", true);
            }
        }

        //Controlling Uploading of various Documents
        //to a physical location.
        protected void ContractFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            // Holds the request thread for five seconds before any database or file work.
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            // Single throws if no row, or more than one, matches the ip/RFP pair, so the upload
            // stops before touching the disk.
            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            // Example: RFP_name "RFP 12 " and abbreviation " ABC" give "RFP 12/ABC/Contract/",
            // which is both the folder under Document_Upload and the prefix of the value stored in
            // the database.
            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/Contract/";
            // Keeps only the file-name part of what the client sent, dropping any directory
            // segments.
            string fileName = Path.GetFileName(e.FileName);

            // Creates the whole folder chain if it is missing and does nothing if it already
            // exists.
            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            // Deleting every existing file keeps at most one contract per partner and RFP, so a
            // re-upload replaces the previous file even when the names differ.
            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            // The mapped folder ends in a slash, so appending the file name gives a full file
            // path.
            this.ContractFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            // The stored path is relative to ~/Document_Upload/ and has no such prefix; the column
            // is changed only after the file is written, so a failed save leaves it unchanged.
            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.contract = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, with the file kept in the WorkPlan subfolder and its
        /// path written to workplan.
        /// </summary>
        protected void WorkPlanFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/WorkPlan/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.WorkPlanFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.workplan = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the Budget subfolder and the budget column.
        /// </summary>
        protected void BudgetFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/Budget/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.BudgetFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.budget = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the LogFrame subfolder and the logframe
        /// column.
        /// </summary>
        protected void LogFrameFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/LogFrame/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.LogFrameFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.logframe = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the RegCert subfolder; the path goes to
        /// registration_certificate.
        /// </summary>
        protected void RegCertFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/RegCert/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.RegCertFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.registration_certificate = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the FaceForm subfolder and the faceform
        /// column.
        /// </summary>
        protected void FaceFormFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/FaceForm/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.FaceFormFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.faceform = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the SpecSign subfolder; the path goes to
        /// specimen_signature.
        /// </summary>
        protected void SpecSignFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/SpecSign/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.SpecSignFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.specimen_signature = saveFolderPath + fileName;
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps as the contract handler, using the VendorForm subfolder and the vendor_form
        /// column; this is the last of the eight document types.
        /// </summary>
        protected void VendorFormFileUpload_UploadComplete(object sender, AjaxControlToolkit.AjaxFileUploadEventArgs e)
        {
            Thread.Sleep(5000);
            string virtPath = "~/Document_Upload/";

            implementing_partner_metadata ipm = db.implementing_partner_metadata.Where(data => data.ip_id == ipID && data.RFP_id == rfpID).Single();

            string saveFolderPath = ipm.RFP.RFP_name.Trim() + "/" + ipm.implementing_partner.abbreviation.Trim() + "/VendorForm/";
            string fileName = Path.GetFileName(e.FileName);

            Directory.CreateDirectory(Server.MapPath(virtPath + saveFolderPath));

            if (Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)).Length > 0)
                Array.ForEach(Directory.GetFiles(Server.MapPath(virtPath + saveFolderPath)), File.Delete);

            this.VendorFormFileUpload.SaveAs(Server.MapPath(virtPath + saveFolderPath) + fileName);

            implementing_partner_metadata ip_m = db.implementing_partner_metadata.SingleOrDefault(data => data.ip_id == ipID && data.RFP_id == rfpID);
            ip_m.vendor_form = saveFolderPath + fileName;
            db.SaveChanges();
        }
    }
}
