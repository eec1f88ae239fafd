// Stand-in for AjaxControlToolkit's Accordion: panes declared in markup (AccordionPane Header/Content) or one pane
// per data item (HeaderTemplate/ContentTemplate, DataSourceID or DataSource) raising ItemDataBound; data panes are
// rebuilt from view state on postback. All content is shown; a click on a header folds its content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public enum AccordionItemType { Header, Content }

    public class AccordionItemEventArgs : EventArgs
    {
        public AccordionItemEventArgs(AccordionContentPanel item, AccordionItemType type) { AccordionItem = item; ItemType = type; }
        public AccordionContentPanel AccordionItem { get; }
        public AccordionItemType ItemType { get; }
        public object Item => AccordionItem.DataItem;
        public int ItemIndex => AccordionItem.DataItemIndex;
    }

    [ToolboxItem(false)]
    public class AccordionContentPanel : WebControl, IDataItemContainer
    {
        public AccordionContentPanel(AccordionItemType type, object dataItem, int index) : base(HtmlTextWriterTag.Div)
        { ItemType = type; DataItem = dataItem; DataItemIndex = index; }
        public AccordionItemType ItemType { get; }
        public object DataItem { get; }
        public int DataItemIndex { get; }
        public int DisplayIndex => DataItemIndex;
    }

    public class AccordionPaneCollection : Collection<AccordionPane>
    {
        readonly Accordion _owner;
        internal AccordionPaneCollection(Accordion owner) { _owner = owner; }
        protected override void InsertItem(int index, AccordionPane pane)
        {
            if (string.IsNullOrEmpty(pane.ID)) pane.ID = "Pane" + index;
            base.InsertItem(index, pane);
            _owner.Controls.AddAt(index, pane);
        }
    }

    public class AccordionPane : WebControl
    {
        internal object DataItem;
        internal int Index = -1;
        public AccordionPane() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(AccordionContentPanel)), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Header { get; set; }
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(AccordionContentPanel)), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Content { get; set; }
        public string HeaderCssClass { get; set; }
        public string ContentCssClass { get; set; }
        public AccordionContentPanel HeaderContainer { get; private set; }
        public AccordionContentPanel ContentContainer { get; private set; }

        internal void Build() => EnsureChildControls();
        protected override void OnInit(EventArgs e) { base.OnInit(e); EnsureChildControls(); }

        protected override void CreateChildControls()
        {
            Controls.Add(HeaderContainer = Make(Header, AccordionItemType.Header, "_header"));
            Controls.Add(ContentContainer = Make(Content, AccordionItemType.Content, "_content"));
        }

        AccordionContentPanel Make(ITemplate template, AccordionItemType type, string suffix)
        {
            var c = new AccordionContentPanel(type, DataItem, Index) { ID = ID + suffix };
            template?.InstantiateIn(c);
            return c;
        }

        public override Control FindControl(string id) =>
            base.FindControl(id) ?? HeaderContainer?.FindControl(id) ?? ContentContainer?.FindControl(id);

        protected override void Render(HtmlTextWriter writer)
        {
            var owner = Parent as Accordion;
            HeaderContainer.CssClass = HeaderCssClass ?? owner?.HeaderCssClass ?? "";
            ContentContainer.CssClass = ContentCssClass ?? owner?.ContentCssClass ?? "";
            HeaderContainer.Style["cursor"] = "pointer";
            HeaderContainer.Attributes["onclick"] = "var c=this.nextElementSibling;c.style.display=c.style.display=='none'?'':'none';";
            base.Render(writer);
        }
    }

    public class Accordion : DataBoundControl, INamingContainer
    {
        readonly List<AccordionPane> _items = new List<AccordionPane>();
        bool _built;

        public Accordion() { Panes = new AccordionPaneCollection(this); }
        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public AccordionPaneCollection Panes { get; }
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(AccordionContentPanel))]
        public ITemplate HeaderTemplate { get; set; }
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(AccordionContentPanel))]
        public ITemplate ContentTemplate { get; set; }
        public string HeaderCssClass { get; set; }
        public string HeaderSelectedCssClass { get; set; }
        public string ContentCssClass { get; set; }
        /// <summary>
        /// SelectedIndex, HeaderSelectedCssClass, AutoSize, FadeTransitions, TransitionDuration,
        /// FramesPerSecond, RequireOpenedPane and SuppressHeaderPostbacks are only stored in this
        /// stub and never read. The toolkit's Accordion uses them to keep a single pane open, style
        /// the selected header and animate the switch between panes.
        /// </summary>
        public int SelectedIndex { get; set; }
        public string AutoSize { get; set; }
        public bool FadeTransitions { get; set; }
        public int TransitionDuration { get; set; }
        public int FramesPerSecond { get; set; }
        public bool RequireOpenedPane { get; set; }
        public bool SuppressHeaderPostbacks { get; set; }

        public event EventHandler<AccordionItemEventArgs> ItemDataBound;

        protected override void PerformDataBinding(IEnumerable data)
        {
            base.PerformDataBinding(data);
            // Mono keeps control state by registration order: drop the old items' registrations and saved states.
            foreach (var pane in _items) { Unregister(pane); Controls.Remove(pane); }
            ClearChildControlState();
            _items.Clear();
            _built = true;
            if (data != null) foreach (var item in data) AddItem(item, true);
            ViewState["ItemCount"] = _items.Count;
        }

        protected override void LoadViewState(object savedState) { base.LoadViewState(savedState); Rebuild(); }
        protected override void CreateChildControls() => Rebuild();

        void Rebuild()
        {
            if (_built || !(ViewState["ItemCount"] is int count)) return;
            _built = true;
            for (int i = 0; i < count; i++) AddItem(null, false);
        }

        void Unregister(Control c)
        {
            Page?.UnregisterRequiresControlState(c);
            foreach (Control child in c.Controls) Unregister(child);
        }

        void AddItem(object dataItem, bool dataBind)
        {
            var pane = new AccordionPane { ID = "Item" + _items.Count, Index = _items.Count, DataItem = dataItem, Header = HeaderTemplate, Content = ContentTemplate };
            pane.Build();
            _items.Add(pane);
            Controls.Add(pane);
            if (!dataBind) return;
            foreach (var c in new[] { pane.HeaderContainer, pane.ContentContainer })
            {
                c.DataBind();
                ItemDataBound?.Invoke(this, new AccordionItemEventArgs(c, c.ItemType));
            }
        }
    }
}
