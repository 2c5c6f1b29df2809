// Stand-in for DevExpress XtraBars.Ribbon (RibbonControl, pages, page groups): a TabControl whose pages hold a ToolStrip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public delegate void RibbonPageGroupEventHandler(object sender, RibbonPageGroupEventArgs e);

    public class RibbonPageGroupEventArgs : EventArgs
    {
        public RibbonPageGroupEventArgs(RibbonPageGroup pageGroup) { PageGroup = pageGroup; }
        public RibbonPageGroup PageGroup { get; private set; }
    }

    /// <summary>Ribbon: one tab per visible page, the page's groups laid out in a tool strip.</summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl oTabs = new TabControl();
        private readonly ToolStrip oToolbarStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        private readonly BarManager oManager = new BarManager();
        private RibbonPage oSelectedPage;
        private bool bInit;
        private bool bRebuilding;

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(this);
            Dock = DockStyle.Top;
            // The height is fixed at 130 pixels in this stub, whereas the DevExpress RibbonControl
            // works out its own height from its content and style.
            Height = 130;
            oTabs.Dock = DockStyle.Fill;
            Controls.Add(oTabs);
            Controls.Add(oToolbarStrip);
            oTabs.SelectedIndexChanged += (s, e) =>
            {
                if (bRebuilding) return;
                RibbonPage oPage = oTabs.SelectedTab != null ? oTabs.SelectedTab.Tag as RibbonPage : null;
                if (oPage != null && oPage != oSelectedPage)
                {
                    oSelectedPage = oPage;
                    SelectedPageChanged?.Invoke(this, EventArgs.Empty);
                }
            };
        }

        public BarManager Manager { get { return oManager; } }
        public BarItems Items { get { return oManager.Items; } }
        public RibbonPageCollection Pages { get; private set; }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        public object Images { get { return oManager.Images; } set { oManager.Images = value; } }
        public object LargeImages { get { return oManager.LargeImages; } set { oManager.LargeImages = value; } }
        public int MaxItemId { get { return oManager.MaxItemId; } set { oManager.MaxItemId = value; } }
        /// <summary>
        /// ShowToolbarCustomizeItem and ApplicationButtonText are only stored in this stub, while
        /// the DevExpress ribbon uses them for the quick-access toolbar's customize button and the
        /// application button's caption, neither of which is drawn here.
        /// </summary>
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public string ApplicationButtonText { get; set; } = string.Empty;
        public event EventHandler SelectedPageChanged;

        public RibbonPage SelectedPage
        {
            get { return oSelectedPage; }
            set
            {
                if (value == null || value == oSelectedPage) return;
                oSelectedPage = value;
                foreach (TabPage oTp in oTabs.TabPages)
                    if (oTp.Tag == value) { bRebuilding = true; try { oTabs.SelectedTab = oTp; } finally { bRebuilding = false; } }
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { bInit = true; }
        public void EndInit() { bInit = false; Rebuild(); }

        /// <summary>Re-creates the tabs and tool strips from the visible pages and groups.</summary>
        internal void Rebuild()
        {
            if (bInit) return;
            RibbonPage oBefore = oSelectedPage;
            bRebuilding = true;
            try
            {
                ToolStripItemsHelper.Clear(oToolbarStrip.Items);
                Toolbar.FillToolStripItems(oToolbarStrip.Items, false);
                oToolbarStrip.Visible = oToolbarStrip.Items.Count > 0;
                List<TabPage> arrOld = new List<TabPage>();
                foreach (TabPage oOld in oTabs.TabPages) arrOld.Add(oOld);
                oTabs.TabPages.Clear();
                foreach (TabPage oOld in arrOld)
                {
                    foreach (Control oCtl in oOld.Controls)
                        if (oCtl is ToolStrip oOldStrip) ToolStripItemsHelper.Clear(oOldStrip.Items);
                    oOld.Dispose();
                }
                TabPage oSelectedTab = null;
                foreach (RibbonPage oPage in Pages)
                {
                    if (!oPage.Visible) continue;
                    TabPage oTp = new TabPage(oPage.Text) { Tag = oPage };
                    ToolStrip oStrip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(24, 24), LayoutStyle = ToolStripLayoutStyle.Flow };
                    bool bFirst = true;
                    foreach (RibbonPageGroup oGroup in oPage.Groups)
                    {
                        if (!oGroup.Visible) continue;
                        if (!bFirst) oStrip.Items.Add(new ToolStripSeparator());
                        oGroup.FillToolStripItems(oStrip.Items, false);
                        if (oGroup.ShowCaptionButton)
                        {
                            // A group's caption button becomes a "..." strip button placed after
                            // the group's items, and the group text appears only as its tooltip,
                            // whereas the DevExpress ribbon draws the button in the group's
                            // caption bar, where the group text is shown.
                            ToolStripButton oCap = new ToolStripButton("...") { ToolTipText = oGroup.Text };
                            RibbonPageGroup oG = oGroup;
                            oCap.Click += (s, e) => oG.RaiseCaptionButtonClick();
                            oStrip.Items.Add(oCap);
                        }
                        bFirst = false;
                    }
                    oTp.Controls.Add(oStrip);
                    oTabs.TabPages.Add(oTp);
                    if (oPage == oSelectedPage) oSelectedTab = oTp;
                }
                if (oSelectedTab != null) oTabs.SelectedTab = oSelectedTab;
                else if (oTabs.TabPages.Count > 0) oSelectedPage = (RibbonPage)oTabs.TabPages[0].Tag;
            }
            finally { bRebuilding = false; }
            if (oSelectedPage != oBefore)
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The ribbon's quick-access toolbar: its item links in a strip above the tabs.</summary>
    public class RibbonQuickAccessToolbar : BarLinksHolder
    {
        private readonly RibbonControl oRibbon;
        internal RibbonQuickAccessToolbar(RibbonControl ribbon) { oRibbon = ribbon; }
        internal override BarManager HolderManager { get { return oRibbon.Manager; } }
        internal override void LinksChanged() { oRibbon.Rebuild(); }
        public BarItemLinkCollection ItemLinks { get { return new BarItemLinkCollection(this); } }
    }

    public class RibbonPageCollection : IEnumerable
    {
        private readonly List<RibbonPage> lstPages = new List<RibbonPage>();
        private readonly RibbonControl oRibbon;
        internal RibbonPageCollection(RibbonControl ribbon) { oRibbon = ribbon; }
        public int Count { get { return lstPages.Count; } }
        public RibbonPage this[int index] { get { return lstPages[index]; } }
        public RibbonPage this[string text] { get { return lstPages.Find(p => p.Text == text); } }
        public void Add(RibbonPage page) { page.Ribbon = oRibbon; lstPages.Add(page); oRibbon.Rebuild(); }
        public void AddRange(RibbonPage[] pages) { foreach (RibbonPage oPage in pages) { oPage.Ribbon = oRibbon; lstPages.Add(oPage); } oRibbon.Rebuild(); }
        public void Remove(RibbonPage page) { lstPages.Remove(page); oRibbon.Rebuild(); }
        public IEnumerator GetEnumerator() { return lstPages.GetEnumerator(); }
    }

    /// <summary>A ribbon page (tab) holding page groups.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class RibbonPage : Component
    {
        private bool bVisible = true;
        private string sText = string.Empty;

        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { sText = text; }

        internal RibbonControl Ribbon { get; set; }
        internal void Changed() { if (Ribbon != null) Ribbon.Rebuild(); }

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        /// <summary>
        /// ImageIndex is only stored in this stub and no image appears on the tab, unlike the
        /// DevExpress page, which shows its image in the page header.
        /// </summary>
        public int ImageIndex { get; set; } = -1;
        public RibbonPageGroupCollection Groups { get; private set; }

        public string Text
        {
            get { return sText; }
            set { sText = value ?? string.Empty; Changed(); }
        }

        public bool Visible
        {
            get { return bVisible; }
            set { if (bVisible == value) return; bVisible = value; Changed(); }
        }
    }

    public class RibbonPageGroupCollection : IEnumerable
    {
        private readonly List<RibbonPageGroup> lstGroups = new List<RibbonPageGroup>();
        private readonly RibbonPage oPage;
        internal RibbonPageGroupCollection(RibbonPage page) { oPage = page; }
        public int Count { get { return lstGroups.Count; } }
        public RibbonPageGroup this[int index] { get { return lstGroups[index]; } }
        public void Add(RibbonPageGroup group) { group.Page = oPage; lstGroups.Add(group); oPage.Changed(); }
        public void AddRange(RibbonPageGroup[] groups) { foreach (RibbonPageGroup oGroup in groups) { oGroup.Page = oPage; lstGroups.Add(oGroup); } oPage.Changed(); }
        public void Remove(RibbonPageGroup group) { lstGroups.Remove(group); oPage.Changed(); }
        public IEnumerator GetEnumerator() { return lstGroups.GetEnumerator(); }
    }

    /// <summary>A group of item links on a ribbon page.</summary>
    public class RibbonPageGroup : BarLinksHolder
    {
        private bool bVisible = true;
        private bool bShowCaptionButton = true;

        public RibbonPageGroup() { }
        public RibbonPageGroup(string text) { Text = text; }

        internal RibbonPage Page { get; set; }

        internal override BarManager HolderManager
        {
            get { return Page != null && Page.Ribbon != null ? Page.Ribbon.Manager : null; }
        }

        internal override void LinksChanged() { if (Page != null) Page.Changed(); }

        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public object Tag { get; set; }
        /// <summary>
        /// AllowTextClipping is only stored in this stub, while the DevExpress group uses it to
        /// decide whether its caption may be clipped when the caption is wider than the group.
        /// </summary>
        public bool AllowTextClipping { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get { return new BarItemLinkCollection(this); } }
        public event RibbonPageGroupEventHandler CaptionButtonClick;

        public bool Visible
        {
            get { return bVisible; }
            set { if (bVisible == value) return; bVisible = value; LinksChanged(); }
        }

        public bool ShowCaptionButton
        {
            get { return bShowCaptionButton; }
            set { if (bShowCaptionButton == value) return; bShowCaptionButton = value; LinksChanged(); }
        }

        internal void RaiseCaptionButtonClick()
        {
            CaptionButtonClick?.Invoke(this, new RibbonPageGroupEventArgs(this));
        }
    }
}
