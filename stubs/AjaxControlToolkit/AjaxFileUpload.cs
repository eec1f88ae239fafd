// Stand-in for AjaxControlToolkit's AjaxFileUpload: its script posts each chosen file in a request of its own to the
// page's URL plus contextKey=<control ID>&fileId=...; on that request the control, after the page's Load, raises
// UploadComplete (SaveAs writes the posted file) and ends the response with a short JSON answer.
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class AjaxFileUploadEventArgs : EventArgs
    {
        readonly HttpPostedFile _file;
        public AjaxFileUploadEventArgs(string fileId, HttpPostedFile file) { FileId = fileId; _file = file; }
        public string FileId { get; }
        public string FileName => Path.GetFileName(_file.FileName);
        public int FileSize => _file.ContentLength;
        public string ContentType => _file.ContentType;
        public string PostedUrl { get; set; }
        public string StatusMessage { get; set; }

        public byte[] GetContents()
        {
            var bytes = new byte[_file.ContentLength];
            _file.InputStream.Position = 0;
            _file.InputStream.Read(bytes, 0, bytes.Length);
            return bytes;
        }
    }

    public class AjaxFileUpload : WebControl
    {
        HttpPostedFile _file;
        public AjaxFileUpload() : base(HtmlTextWriterTag.Div) { }

        public string AllowedFileTypes { get; set; }
        public int MaximumNumberOfFiles { get; set; } = 10;
        public bool AutoStartUpload { get; set; }
        /// <summary>
        /// ThrobberID and ContextKeys are stored but never read in this stub, so no element is
        /// shown while a file uploads. The toolkit's AjaxFileUpload shows the ThrobberID element
        /// during an upload.
        /// </summary>
        public string ThrobberID { get; set; }
        public string ContextKeys { get; set; }
        public string OnClientUploadComplete { get; set; }
        public bool IsInFileUploadPostBack { get; private set; }

        public event EventHandler<AjaxFileUploadEventArgs> UploadComplete;

        public void SaveAs(string fileName) => _file.SaveAs(fileName);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var request = Page.Request;
            string key = request.QueryString["contextKey"];
            if ((key != ID && key != ClientID) || request.Files.Count == 0) return;
            IsInFileUploadPostBack = true;
            _file = request.Files[0];
            var args = new AjaxFileUploadEventArgs(request.QueryString["fileId"], _file);
            UploadComplete?.Invoke(this, args);
            var response = Page.Response;
            response.Clear();
            response.ContentType = "application/json";
            response.Write(new JavaScriptSerializer().Serialize(new { fileId = args.FileId, fileName = args.FileName, fileSize = args.FileSize, message = args.StatusMessage ?? "" }));
            response.End();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var js = new JavaScriptSerializer();
            string accept = string.Join(",", (AllowedFileTypes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => "." + t.Trim()));
            writer.Write($"<input type=\"file\" multiple=\"multiple\" accept=\"{HttpUtility.HtmlAttributeEncode(accept)}\" /><button type=\"button\">Upload</button><ul></ul>");
            writer.Write("<script>(function(){var r=document.getElementById(" + js.Serialize(ClientID) + "),f=r.querySelector('input'),u=r.querySelector('ul');"
                + "function go(){var fs=Array.prototype.slice.call(f.files,0," + MaximumNumberOfFiles + "),i=0;(function next(){if(i>=fs.length){f.value='';return;}"
                + "var file=fs[i++],d=new FormData(),x=new XMLHttpRequest(),q=location.search;d.append('file',file);"
                + "x.open('POST',location.pathname+(q?q+'&':'?')+'contextKey='+" + js.Serialize(ID) + "+'&fileId='+Date.now()+'_'+i);"
                + "x.onload=function(){var li=document.createElement('li');li.textContent=file.name+(x.status==200?' - uploaded':' - failed');u.appendChild(li);"
                + "var cb=window[" + js.Serialize(OnClientUploadComplete ?? "") + "];if(cb&&x.status==200)cb(r,{get_fileName:function(){return file.name;},get_length:function(){return file.size;}});next();};"
                + "x.send(d);})();}r.querySelector('button').onclick=go;" + (AutoStartUpload ? "f.onchange=go;" : "") + "})();</script>");
        }
    }
}
