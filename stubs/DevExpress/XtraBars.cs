// Stand-in for DevExpress XtraBars (BarManager, bars, bar items, popup menus): items shown as WinForms ToolStrip items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph, CaptionInMenu }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    #region Links
    /// <summary>One placement of a bar item inside a bar, sub menu, popup menu or ribbon group.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
        public string Caption { get { return Item.Caption; } }
    }

    /// <summary>Designer description of a link: the item and whether a group starts before it.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
    }

    /// <summary>Something that holds item links (bar, sub item, popup menu, ribbon page group).</summary>
    public abstract class BarLinksHolder
    {
        internal readonly List<LinkPersistInfo> lstLinks = new List<LinkPersistInfo>();
        internal abstract BarManager HolderManager { get; }
        internal abstract void LinksChanged();

        internal void AddLink(BarItem oItem, bool bBeginGroup)
        {
            if (oItem == null) return;
            lstLinks.Add(new LinkPersistInfo(oItem, bBeginGroup));
            oItem.AttachHolder(this, HolderManager);
            LinksChanged();
        }

        internal void RemoveLinksOf(BarItem oItem)
        {
            if (lstLinks.RemoveAll(l => l.Item == oItem) > 0) LinksChanged();
        }

        /// <summary>Builds the ToolStrip items for the links of this holder.</summary>
        internal void FillToolStripItems(ToolStripItemCollection oTarget, bool bInMenu)
        {
            bool bFirst = true;
            foreach (LinkPersistInfo oLink in lstLinks.ToArray())
            {
                if (oLink.BeginGroup && !bFirst) oTarget.Add(new ToolStripSeparator());
                oTarget.Add(oLink.Item.CreateToolStripItem(new BarItemLink(oLink.Item, oLink.BeginGroup), bInMenu));
                bFirst = false;
            }
        }
    }

    internal static class ToolStripItemsHelper
    {
        /// <summary>Removes and disposes the items of a tool strip collection.</summary>
        public static void Clear(ToolStripItemCollection oItems)
        {
            ToolStripItem[] arrItems = new ToolStripItem[oItems.Count];
            oItems.CopyTo(arrItems, 0);
            oItems.Clear();
            foreach (ToolStripItem oItem in arrItems) oItem.Dispose();
        }
    }

    public class LinksInfo : IEnumerable
    {
        private readonly BarLinksHolder oHolder;
        internal LinksInfo(BarLinksHolder holder) { oHolder = holder; }
        public int Count { get { return oHolder.lstLinks.Count; } }
        public LinkPersistInfo this[int index] { get { return oHolder.lstLinks[index]; } }
        public void Add(LinkPersistInfo info) { oHolder.AddLink(info.Item, info.BeginGroup); }
        public void AddRange(LinkPersistInfo[] infos) { foreach (LinkPersistInfo oInfo in infos) Add(oInfo); }
        public void Clear() { oHolder.lstLinks.Clear(); oHolder.LinksChanged(); }
        public IEnumerator GetEnumerator() { return oHolder.lstLinks.GetEnumerator(); }
    }

    public class BarItemLinkCollection : IEnumerable
    {
        private readonly BarLinksHolder oHolder;
        internal BarItemLinkCollection(BarLinksHolder holder) { oHolder = holder; }
        public int Count { get { return oHolder.lstLinks.Count; } }
        public BarItemLink this[int index] { get { LinkPersistInfo l = oHolder.lstLinks[index]; return new BarItemLink(l.Item, l.BeginGroup); } }
        public BarItemLink Add(BarItem item) { return Add(item, false); }
        /// <summary>
        /// Each call builds a new BarItemLink, so setting BeginGroup on the returned link leaves
        /// the stored LinkPersistInfo unchanged and no separator appears. In DevExpress, Add
        /// returns the link held by the collection, so setting its BeginGroup takes effect.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup) { oHolder.AddLink(item, beginGroup); return new BarItemLink(item, beginGroup); }
        public void AddRange(BarItem[] items) { foreach (BarItem oItem in items) Add(oItem); }
        public void Remove(BarItem item) { oHolder.RemoveLinksOf(item); }
        public void Clear() { oHolder.lstLinks.Clear(); oHolder.LinksChanged(); }
        public IEnumerator GetEnumerator()
        {
            List<BarItemLink> lst = new List<BarItemLink>();
            foreach (LinkPersistInfo l in oHolder.lstLinks) lst.Add(new BarItemLink(l.Item, l.BeginGroup));
            return lst.GetEnumerator();
        }
    }
    #endregion

    #region Items
    /// <summary>Base of every bar item: caption, visibility, state and the ItemClick event.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class BarItem : Component
    {
        private string sCaption = string.Empty;
        private bool bEnabled = true;
        private BarItemVisibility eVisibility = BarItemVisibility.Always;
        private readonly List<ToolStripItem> lstUi = new List<ToolStripItem>();
        private readonly List<BarLinksHolder> lstHolders = new List<BarLinksHolder>();

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public int Id { get; set; } = -1;
        public int ImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public Image Glyph { get; set; }
        public Image LargeGlyph { get; set; }
        public string Hint { get; set; } = string.Empty;
        public SuperToolTip SuperTip { get; set; } = new SuperToolTip();
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarManager Manager { get; internal set; }

        public string Caption
        {
            get { return sCaption; }
            set { sCaption = value ?? string.Empty; SyncUi(); }
        }

        public bool Enabled
        {
            get { return bEnabled; }
            set { bEnabled = value; SyncUi(); }
        }

        public BarItemVisibility Visibility
        {
            get { return eVisibility; }
            set { eVisibility = value; SyncUi(); }
        }

        public event ItemClickEventHandler ItemClick;

        internal void AttachHolder(BarLinksHolder oHolder, BarManager oManager)
        {
            if (!lstHolders.Contains(oHolder)) lstHolders.Add(oHolder);
            if (Manager == null && oManager != null) oManager.Items.Add(this);
        }

        internal void DetachFromHolders()
        {
            foreach (BarLinksHolder oHolder in lstHolders.ToArray()) oHolder.RemoveLinksOf(this);
            lstHolders.Clear();
        }

        /// <summary>Raises ItemClick as a click on the item does.</summary>
        public void PerformClick() { OnClick(null); }

        internal virtual void OnClick(BarItemLink oLink)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, oLink));
        }

        internal ToolStripItem CreateToolStripItem(BarItemLink oLink, bool bInMenu)
        {
            ToolStripItem oTsi = CreateUi(oLink, bInMenu);
            oTsi.Tag = this;
            lstUi.Add(oTsi);
            SyncOne(oTsi);
            return oTsi;
        }

        internal virtual ToolStripItem CreateUi(BarItemLink oLink, bool bInMenu)
        {
            ToolStripItem oTsi = bInMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            oTsi.Click += (s, e) => OnClick(oLink);
            return oTsi;
        }

        internal void SyncUi()
        {
            lstUi.RemoveAll(t => t.IsDisposed);
            foreach (ToolStripItem oTsi in lstUi) SyncOne(oTsi);
        }

        internal virtual void SyncOne(ToolStripItem oTsi)
        {
            if (!(oTsi is ToolStripControlHost)) oTsi.Text = sCaption;
            oTsi.Enabled = bEnabled;
            oTsi.Available = eVisibility == BarItemVisibility.Always || eVisibility == BarItemVisibility.OnlyInRuntime;
            // Only Hint, or the caption when Hint is empty, becomes the tooltip. SuperTip is never
            // shown in this stub, while DevExpress shows an item's SuperTip on hover.
            oTsi.ToolTipText = !string.IsNullOrEmpty(Hint) ? Hint : sCaption;
            // Only Glyph is drawn. ImageIndex into the manager's Images is not read here, unlike
            // DevExpress, which draws the indexed image when no Glyph is set.
            if (Glyph != null) oTsi.Image = Glyph;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) DetachFromHolders();
            base.Dispose(disposing);
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool bDown;

        public BarButtonStyle ButtonStyle { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public bool ActAsDropDown { get; set; }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }

        /// <summary>Pressed state of a check-style button.</summary>
        public bool Down
        {
            get { return bDown; }
            set { bDown = value; SyncUi(); }
        }

        internal override void OnClick(BarItemLink oLink)
        {
            // Down simply flips on each click. AllowAllUp is ignored, and other buttons with the
            // same GroupIndex are left as they are. In DevExpress, check buttons sharing a
            // GroupIndex release one another, and AllowAllUp false keeps the pressed one down.
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown || GroupIndex != 0)
                Down = !bDown;
            base.OnClick(oLink);
        }

        internal override void SyncOne(ToolStripItem oTsi)
        {
            base.SyncOne(oTsi);
            if (oTsi is ToolStripButton oBtn) oBtn.Checked = bDown;
            else if (oTsi is ToolStripMenuItem oMi) oMi.Checked = bDown;
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool bChecked;

        public bool Checked
        {
            get { return bChecked; }
            set
            {
                if (bChecked == value) return;
                bChecked = value;
                SyncUi();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        internal override void OnClick(BarItemLink oLink)
        {
            Checked = !bChecked;
            base.OnClick(oLink);
        }

        internal override void SyncOne(ToolStripItem oTsi)
        {
            base.SyncOne(oTsi);
            if (oTsi is ToolStripButton oBtn) oBtn.Checked = bChecked;
            else if (oTsi is ToolStripMenuItem oMi) oMi.Checked = bChecked;
        }
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
        public bool AutoSize { get; set; } = true;
        public int Width { get; set; }

        internal override ToolStripItem CreateUi(BarItemLink oLink, bool bInMenu)
        {
            ToolStripLabel oLbl = new ToolStripLabel();
            oLbl.Click += (s, e) => OnClick(oLink);
            return oLbl;
        }
    }

    /// <summary>Sub menu item: shows its links in a drop-down.</summary>
    public class BarSubItem : BarItem
    {
        private readonly SubHolder oHolder;

        public BarSubItem() { oHolder = new SubHolder(this); }

        private class SubHolder : BarLinksHolder
        {
            private readonly BarSubItem oOwner;
            public SubHolder(BarSubItem owner) { oOwner = owner; }
            internal override BarManager HolderManager { get { return oOwner.Manager; } }
            internal override void LinksChanged() { }
        }

        public LinksInfo LinksPersistInfo { get { return new LinksInfo(oHolder); } }
        public BarItemLinkCollection ItemLinks { get { return new BarItemLinkCollection(oHolder); } }

        public BarItemLink AddItem(BarItem item) { oHolder.AddLink(item, false); return new BarItemLink(item, false); }
        public void AddItems(BarItem[] items) { foreach (BarItem oItem in items) AddItem(oItem); }

        internal override ToolStripItem CreateUi(BarItemLink oLink, bool bInMenu)
        {
            ToolStripDropDownItem oTsi = bInMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            oTsi.DropDownItems.Add(new ToolStripMenuItem());
            oTsi.DropDownOpening += (s, e) =>
            {
                ToolStripItemsHelper.Clear(oTsi.DropDownItems);
                oHolder.FillToolStripItems(oTsi.DropDownItems, true);
                OnClick(oLink);
            };
            return oTsi;
        }
    }

    /// <summary>Item hosting an editor (check box, combo box or text box) for EditValue.</summary>
    public class BarEditItem : BarItem
    {
        private object oEditValue;

        public RepositoryItem Edit { get; set; }
        public int Width { get; set; } = 100;
        public bool CanOpenEdit { get; set; } = true;
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return oEditValue; }
            set
            {
                if (Equals(oEditValue, value)) return;
                oEditValue = value;
                SyncUi();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateUi(BarItemLink oLink, bool bInMenu)
        {
            BaseEdit oEditor = DevExpress.XtraTreeList.InplaceEditorFactory.Create(Edit, oEditValue);
            if (oEditor == null) { oEditor = new TextEdit(); oEditor.EditValue = oEditValue; }
            oEditor.Width = Width;
            oEditor.EditValueChanged += (s, e) => { if (!Equals(oEditValue, oEditor.EditValue)) EditValue = oEditor.EditValue; };
            oEditor.Click += (s, e) => OnClick(oLink);

            // The caption stands left of the editor, as on a ribbon.
            FlowLayoutPanel oPanel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, BackColor = SystemColors.Control, Margin = Padding.Empty, Padding = Padding.Empty };
            Label oLbl = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(2, 6, 2, 0) };
            oPanel.Controls.Add(oLbl);
            oPanel.Controls.Add(oEditor);
            ToolStripControlHost oHost = new ToolStripControlHost(oPanel);
            // Mono's host disposes its control from the finalizer thread; the host is disposed with its strip instead.
            GC.SuppressFinalize(oHost);
            return oHost;
        }

        internal override void SyncOne(ToolStripItem oTsi)
        {
            base.SyncOne(oTsi);
            if (!(oTsi is ToolStripControlHost oHost) || oHost.Control.Controls.Count < 2) return;
            Label oLbl = oHost.Control.Controls[0] as Label;
            BaseEdit oEditor = oHost.Control.Controls[1] as BaseEdit;
            if (oLbl != null) { oLbl.Text = Caption; oLbl.Visible = !string.IsNullOrEmpty(Caption); }
            if (oEditor != null && !Equals(oEditor.EditValue, oEditValue)) DevExpress.XtraTreeList.InplaceEditorFactory.SetValue(oEditor, Edit, oEditValue);
        }
    }

    /// <summary>The items of a bar manager.</summary>
    public class BarItems : IEnumerable
    {
        private readonly List<BarItem> lstItems = new List<BarItem>();
        private readonly BarManager oManager;

        internal BarItems(BarManager manager) { oManager = manager; }

        public int Count { get { return lstItems.Count; } }
        public BarItem this[int index] { get { return lstItems[index]; } }

        public BarItem this[string name]
        {
            get { return lstItems.Find(i => i.Name == name); }
        }

        public int Add(BarItem item)
        {
            if (item == null || lstItems.Contains(item)) return lstItems.IndexOf(item);
            lstItems.Add(item);
            item.Manager = oManager;
            if (item.Id < 0) item.Id = oManager.GetNewItemId();
            return lstItems.Count - 1;
        }

        public void AddRange(BarItem[] items) { foreach (BarItem oItem in items) Add(oItem); }

        /// <summary>Removes the item and every link to it.</summary>
        public void Remove(BarItem item)
        {
            if (item == null) return;
            lstItems.Remove(item);
            item.DetachFromHolders();
            item.Manager = null;
        }

        public bool Contains(BarItem item) { return lstItems.Contains(item); }
        public int IndexOf(BarItem item) { return lstItems.IndexOf(item); }
        public IEnumerator GetEnumerator() { return lstItems.GetEnumerator(); }
    }
    #endregion

    #region Manager, popup container
    /// <summary>Owns the bar items (the ribbon's items live in one).</summary>
    public class BarManager : Component
    {
        private int iMaxItemId;

        public BarManager() { Items = new BarItems(this); }

        public BarItems Items { get; private set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }

        public int MaxItemId
        {
            get { return iMaxItemId; }
            set { iMaxItemId = value; }
        }

        internal int GetNewItemId() { return iMaxItemId++; }
    }

    /// <summary>Panel shown as a drop-down popup.</summary>
    [ToolboxItem(false)]
    public class PopupControlContainer : Panel
    {
        private ToolStripDropDown oDropDown;

        public PopupControlContainer() { Visible = false; }

        public BarManager Manager { get; set; }
        public object Ribbon { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowSizeGrip { get; set; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public void ShowPopup(Point point)
        {
            HidePopup();
            if (Parent != null) Parent.Controls.Remove(this);
            Visible = true;
            ToolStripControlHost oHost = new ToolStripControlHost(this) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = Size };
            oDropDown = new ToolStripDropDown { Padding = Padding.Empty };
            oDropDown.Items.Add(oHost);
            oDropDown.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            oDropDown.Show(point);
        }

        public void HidePopup()
        {
            if (oDropDown != null && oDropDown.Visible) oDropDown.Close();
        }
    }
    #endregion
}
