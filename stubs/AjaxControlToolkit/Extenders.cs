// Stand-in for AjaxControlToolkit's extenders and script manager: ModalPopupExtender (Show/Hide on the server,
// shown by a click on its target), CalendarExtender (no picker: the text box stays a text box),
// AutoCompleteExtender (asks the page's ASMX or page method for suggestions), UpdatePanelAnimationExtender (no effect).
using System;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager { }

    public abstract class ExtenderControlBase : Control
    {
        public string TargetControlID { get; set; }
        public string BehaviorID { get; set; }
        public bool Enabled { get; set; } = true;

        protected Control Find(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            for (var c = NamingContainer; c != null; c = c.NamingContainer)
                if (c.FindControl(id) is Control found) return found;
            return null;
        }

        protected static string Js(object value) => new JavaScriptSerializer().Serialize(value);
    }

    public class ModalPopupExtender : ExtenderControlBase
    {
        bool _shown;
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }
        public string OkControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        /// <summary>
        /// PopupDragHandleControlID and DropShadow are ignored in this stub, so the popup cannot be
        /// dragged and has no shadow, unlike the toolkit's ModalPopupExtender.
        /// </summary>
        public string PopupDragHandleControlID { get; set; }
        public string OnOkScript { get; set; }
        public string OnCancelScript { get; set; }
        public bool DropShadow { get; set; }
        public int X { get; set; } = -1;
        public int Y { get; set; } = -1;

        public void Show() => _shown = true;
        public void Hide() => _shown = false;

        /// <summary>
        /// Enabled is not checked here, so a disabled ModalPopupExtender still wires its clicks and
        /// hides its popup. A disabled toolkit extender does nothing.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var popup = Find(PopupControlID);
            var style = (popup as WebControl)?.Style ?? (popup as HtmlControl)?.Style;
            if (style == null) return;
            style["display"] = _shown ? "block" : "none";
            style["position"] = "fixed";
            style["left"] = X >= 0 ? X + "px" : "50%";
            style["top"] = Y >= 0 ? Y + "px" : "50%";
            if (X < 0 && Y < 0) style["transform"] = "translate(-50%,-50%)";
            style["z-index"] = "10001";
            string Toggle(string display, string script) =>
                $"document.getElementById('{popup.ClientID}').style.display=document.getElementById('{ClientID}_bg').style.display='{display}';{script};return false;";
            Attach(TargetControlID, Toggle("block", ""));
            Attach(CancelControlID, Toggle("none", OnCancelScript));
            Attach(OkControlID, Toggle("none", OnOkScript));
        }

        void Attach(string id, string script) => (Find(id) as IAttributeAccessor)?.SetAttribute("onclick", script);

        protected override void Render(HtmlTextWriter writer) =>
            writer.Write($"<div id=\"{ClientID}_bg\" class=\"{BackgroundCssClass}\" style=\"display:{(_shown ? "block" : "none")};position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000;background:rgba(0,0,0,.4)\"></div>");
    }

    public class CalendarExtender : ExtenderControlBase
    {
        public string Format { get; set; } = "d";
        public string TodaysDateFormat { get; set; }
        public string DaysModeTitleFormat { get; set; }
        public string PopupButtonID { get; set; }
        public string PopupPosition { get; set; }
        public string CssClass { get; set; }
        public string FirstDayOfWeek { get; set; }
        public string DefaultView { get; set; }
        public bool Animated { get; set; }
        public bool ClearTime { get; set; }
        public string SelectedDate { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string OnClientDateSelectionChanged { get; set; }
    }

    public class UpdatePanelAnimationExtender : ExtenderControlBase
    {
        protected override void Render(HtmlTextWriter writer) { }
    }

    public class AutoCompleteExtender : ExtenderControlBase
    {
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public string ContextKey { get; set; }
        public bool UseContextKey { get; set; }
        public int MinimumPrefixLength { get; set; } = 3;
        public int CompletionSetCount { get; set; } = 10;
        public int CompletionInterval { get; set; } = 1000;
        public bool EnableCaching { get; set; } = true;
        public bool FirstRowSelected { get; set; }
        /// <summary>
        /// DelimiterCharacters, EnableCaching, FirstRowSelected and
        /// CompletionListHighlightedItemCssClass are never read in this stub. Each input asks the
        /// service again, a pick replaces the whole text and no row is highlighted, whereas the
        /// toolkit completes delimiter-separated entries and caches answers.
        /// </summary>
        public string DelimiterCharacters { get; set; }
        public string CompletionListCssClass { get; set; }
        public string CompletionListItemCssClass { get; set; }
        public string CompletionListHighlightedItemCssClass { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            var target = Find(TargetControlID);
            if (target == null || !Enabled) return;
            string url = (string.IsNullOrEmpty(ServicePath) ? Page.Request.Path : ResolveUrl(ServicePath)) + "/" + ServiceMethod;
            string extra = UseContextKey ? ",contextKey:" + Js(ContextKey) : "";
            writer.Write("<script>(function(){var t=document.getElementById(" + Js(target.ClientID) + "),l=document.createElement('div'),h;"
                + "l.className=" + Js(CompletionListCssClass ?? "") + ";l.style.cssText='position:absolute;z-index:10000;background:#fff;border:1px solid #888;display:none';"
                + "t.parentNode.insertBefore(l,t.nextSibling);t.setAttribute('autocomplete','off');"
                + "t.addEventListener('blur',function(){l.style.display='none';});"
                + "t.addEventListener('input',function(){clearTimeout(h);var v=t.value;if(v.length<" + MinimumPrefixLength + "){l.style.display='none';return;}"
                + "h=setTimeout(function(){var x=new XMLHttpRequest();x.open('POST'," + Js(url) + ");x.setRequestHeader('Content-Type','application/json; charset=utf-8');"
                + "x.onload=function(){if(x.status!=200)return;var r=JSON.parse(x.responseText);r=r.d!==undefined?r.d:r;l.innerHTML='';"
                + "r.forEach(function(s){var d=document.createElement('div');d.className=" + Js(CompletionListItemCssClass ?? "") + ";d.style.cursor='pointer';d.textContent=s;"
                + "d.onmousedown=function(){t.value=s;l.style.display='none';t.dispatchEvent(new Event('change'));};l.appendChild(d);});"
                + "l.style.left=t.offsetLeft+'px';l.style.top=(t.offsetTop+t.offsetHeight)+'px';l.style.display=r.length?'block':'none';};"
                + "x.send(JSON.stringify({prefixText:v,count:" + CompletionSetCount + extra + "}));}," + CompletionInterval + ");});})();</script>");
        }
    }
}
