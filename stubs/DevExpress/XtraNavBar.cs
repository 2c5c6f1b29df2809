// Stand-in for DevExpress XtraNavBar (NavBarControl, groups, items): a painted explorer bar on a WinForms Panel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, SmallIconsList, SmallIconsText, LargeIconsList, LargeIconsText, ControlContainer }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; private set; }
    }

    /// <summary>An item placed in a group.</summary>
    public class NavBarItemLink
    {
        internal NavBarItemLink(NavBarItem item, NavBarGroup group) { Item = item; Group = group; }
        public NavBarItem Item { get; private set; }
        public NavBarGroup Group { get; private set; }
        public string Caption { get { return Item.Caption; } }
    }

    /// <summary>What lies under a point of the nav bar.</summary>
    public class NavBarHitInfo
    {
        public NavBarGroup Group { get; internal set; }
        public NavBarItemLink Link { get; internal set; }
        public bool InGroupCaption { get; internal set; }
        /// <summary>
        /// The stub counts the whole header rectangle as the group button. In DevExpress,
        /// InGroupButton refers to the expand button inside the header.
        /// </summary>
        public bool InGroupButton { get { return InGroupCaption; } }
        public bool InLink { get { return Link != null; } }
        public bool InGroup { get { return Group != null; } }
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class NavBarItem : Component
    {
        private string sCaption = string.Empty;
        internal NavBarControl Owner { get; set; }

        public NavBarItem() { }
        public NavBarItem(string caption) { sCaption = caption; }

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public string Hint { get; set; } = string.Empty;
        /// <summary>
        /// OnPaint draws only the caption of a link, so item images and image indexes are never
        /// shown by this stub, unlike DevExpress, which paints item icons in the icon group styles.
        /// </summary>
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public int SmallImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public event NavBarLinkEventHandler LinkClicked;

        public string Caption
        {
            get { return sCaption; }
            set { sCaption = value ?? string.Empty; if (Owner != null) Owner.LayoutGroups(); }
        }

        internal void RaiseLinkClicked(NavBarItemLink oLink) { LinkClicked?.Invoke(this, new NavBarLinkEventArgs(oLink)); }
    }

    public class NavBarItemLinkCollection : IEnumerable
    {
        private readonly List<NavBarItemLink> lstLinks = new List<NavBarItemLink>();
        private readonly NavBarGroup oGroup;
        internal NavBarItemLinkCollection(NavBarGroup group) { oGroup = group; }
        public int Count { get { return lstLinks.Count; } }
        public NavBarItemLink this[int index] { get { return lstLinks[index]; } }

        public NavBarItemLink Add(NavBarItem item)
        {
            NavBarItemLink oLink = new NavBarItemLink(item, oGroup);
            lstLinks.Add(oLink);
            oGroup.Changed();
            return oLink;
        }

        public void AddRange(NavBarItemLink[] links) { foreach (NavBarItemLink l in links) Add(l.Item); }
        public void Clear() { lstLinks.Clear(); oGroup.Changed(); }
        public void Remove(NavBarItemLink link) { lstLinks.Remove(link); oGroup.Changed(); }
        public IEnumerator GetEnumerator() { return lstLinks.GetEnumerator(); }
    }

    [DesignTimeVisible(false), ToolboxItem(false)]
    public class NavBarGroup : Component
    {
        private string sCaption = string.Empty;
        private bool bExpanded;
        private bool bVisible = true;
        private NavBarGroupControlContainer oContainer;

        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection(this); }
        public NavBarGroup(string caption) : this() { sCaption = caption; }

        internal NavBarControl Owner { get; set; }
        internal void Changed() { if (Owner != null) Owner.LayoutGroups(); }

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public string Hint { get; set; } = string.Empty;
        /// <summary>
        /// Outside ControlContainer, the stub ignores GroupStyle: every style paints the same
        /// caption-only list of links. In DevExpress, the small and large icon styles change the
        /// icon size and the layout of the links.
        /// </summary>
        public NavBarGroupStyle GroupStyle { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public NavBarItemLinkCollection ItemLinks { get; private set; }
        public int GroupClientHeight { get; set; } = 100;

        public string Caption
        {
            get { return sCaption; }
            set { sCaption = value ?? string.Empty; Changed(); }
        }

        public bool Expanded
        {
            get { return bExpanded; }
            set { if (bExpanded == value) return; bExpanded = value; Changed(); }
        }

        public bool Visible
        {
            get { return bVisible; }
            set { bVisible = value; Changed(); }
        }

        public NavBarGroupControlContainer ControlContainer
        {
            get { return oContainer; }
            set { oContainer = value; Changed(); }
        }
    }

    /// <summary>Panel shown as the client area of a ControlContainer group.</summary>
    [ToolboxItem(false)]
    public class NavBarGroupControlContainer : Panel
    {
    }

    public class NavBarGroupCollection : IEnumerable
    {
        private readonly List<NavBarGroup> lstGroups = new List<NavBarGroup>();
        private readonly NavBarControl oOwner;
        internal NavBarGroupCollection(NavBarControl owner) { oOwner = owner; }
        public int Count { get { return lstGroups.Count; } }
        public NavBarGroup this[int index] { get { return lstGroups[index]; } }
        public NavBarGroup this[string caption] { get { return lstGroups.Find(g => g.Caption == caption); } }
        public int Add(NavBarGroup group) { group.Owner = oOwner; lstGroups.Add(group); oOwner.LayoutGroups(); return lstGroups.Count - 1; }
        public NavBarGroup Add() { NavBarGroup g = new NavBarGroup(); Add(g); return g; }
        public void AddRange(NavBarGroup[] groups) { foreach (NavBarGroup g in groups) { g.Owner = oOwner; lstGroups.Add(g); } oOwner.LayoutGroups(); }
        public void Remove(NavBarGroup group) { lstGroups.Remove(group); group.Owner = null; oOwner.LayoutGroups(); }
        public void Clear() { foreach (NavBarGroup g in lstGroups) g.Owner = null; lstGroups.Clear(); oOwner.LayoutGroups(); }
        public int IndexOf(NavBarGroup group) { return lstGroups.IndexOf(group); }
        public IEnumerator GetEnumerator() { return lstGroups.GetEnumerator(); }
    }

    public class NavItemCollection : IEnumerable
    {
        private readonly List<NavBarItem> lstItems = new List<NavBarItem>();
        private readonly NavBarControl oOwner;
        internal NavItemCollection(NavBarControl owner) { oOwner = owner; }
        public int Count { get { return lstItems.Count; } }
        public NavBarItem this[int index] { get { return lstItems[index]; } }
        public int Add(NavBarItem item) { item.Owner = oOwner; lstItems.Add(item); return lstItems.Count - 1; }
        public NavBarItem Add() { NavBarItem i = new NavBarItem(); Add(i); return i; }
        public void AddRange(NavBarItem[] items) { foreach (NavBarItem i in items) Add(i); }
        public void Remove(NavBarItem item) { lstItems.Remove(item); }
        public void Clear() { lstItems.Clear(); }
        public IEnumerator GetEnumerator() { return lstItems.GetEnumerator(); }
    }

    public class NavBarOptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
    }

    public class NavBarAppearances
    {
        public AppearanceObject GroupHeader { get; } = new AppearanceObject();
        public AppearanceObject GroupHeaderHotTracked { get; } = new AppearanceObject();
        public AppearanceObject GroupHeaderPressed { get; } = new AppearanceObject();
        public AppearanceObject Item { get; } = new AppearanceObject();
        public AppearanceObject ItemHotTracked { get; } = new AppearanceObject();
    }

    /// <summary>
    /// Explorer-style bar: group headers painted one under the other; an expanded group shows its
    /// item links (clickable) or its control container below the header.
    /// </summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        private const int HeaderHeight = 24;
        private const int LinkHeight = 20;
        private readonly List<KeyValuePair<Rectangle, object>> lstHits = new List<KeyValuePair<Rectangle, object>>();
        private bool bInit;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            Items = new NavItemCollection(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public NavBarGroupCollection Groups { get; private set; }
        public NavItemCollection Items { get; private set; }
        public NavBarGroup ActiveGroup { get; set; }
        public string ContentButtonHint { get; set; }
        /// <summary>
        /// The stub stores View but never reads it, so setting a paint style here changes nothing;
        /// in DevExpress, View selects how the bar is drawn.
        /// </summary>
        public object View { get; set; }
        public NavBarOptionsNavPane OptionsNavPane { get; } = new NavBarOptionsNavPane();
        /// <summary>
        /// These appearance objects are created but never read by OnPaint, which always paints with
        /// fixed system colors and the control's Font. In DevExpress, the group header and item
        /// appearances change how the bar looks.
        /// </summary>
        public NavBarAppearances Appearance { get; } = new NavBarAppearances();
        private ToolTipController oToolTipController;

        /// <summary>Controller whose GetActiveObjectInfo supplies the tool tips.</summary>
        public ToolTipController ToolTipController
        {
            get { return oToolTipController; }
            set
            {
                if (oToolTipController != null) oToolTipController.RemoveClientControl(this);
                oToolTipController = value;
                if (value != null) value.AddClientControl(this);
            }
        }

        public event NavBarLinkEventHandler LinkClicked;

        public void BeginInit() { bInit = true; }
        public void EndInit() { bInit = false; LayoutGroups(); }

        /// <summary>Computes the header and link areas and places the group containers.</summary>
        internal void LayoutGroups()
        {
            if (bInit) return;
            lstHits.Clear();
            int iWidth = ClientSize.Width;
            int iY = AutoScrollPosition.Y;
            int iBottom = 0;
            foreach (NavBarGroup oGroup in Groups)
            {
                if (oGroup.ControlContainer != null && oGroup.ControlContainer.Parent == this)
                    oGroup.ControlContainer.Visible = false;
                if (!oGroup.Visible) continue;
                lstHits.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, iY, iWidth, HeaderHeight), oGroup));
                iY += HeaderHeight + 1;
                if (oGroup.Expanded)
                {
                    if (oGroup.GroupStyle == NavBarGroupStyle.ControlContainer && oGroup.ControlContainer != null)
                    {
                        if (oGroup.ControlContainer.Parent != this) Controls.Add(oGroup.ControlContainer);
                        oGroup.ControlContainer.Bounds = new Rectangle(0, iY, iWidth, oGroup.GroupClientHeight);
                        oGroup.ControlContainer.Visible = true;
                        iY += oGroup.GroupClientHeight + 1;
                    }
                    else
                    {
                        foreach (NavBarItemLink oLink in oGroup.ItemLinks)
                        {
                            if (!oLink.Item.Visible) continue;
                            lstHits.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, iY, iWidth, LinkHeight), oLink));
                            iY += LinkHeight;
                        }
                        iY += 4;
                    }
                }
            }
            iBottom = iY - AutoScrollPosition.Y;
            AutoScrollMinSize = new Size(0, iBottom);
            Invalidate();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutGroups();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            LayoutGroups();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (KeyValuePair<Rectangle, object> oHit in lstHits)
            {
                Rectangle r = oHit.Key;
                if (oHit.Value is NavBarGroup oGroup)
                {
                    using (Brush b = new SolidBrush(SystemColors.GradientInactiveCaption)) e.Graphics.FillRectangle(b, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    int iX = 6;
                    if (oGroup.SmallImage != null) { e.Graphics.DrawImage(oGroup.SmallImage, r.X + 4, r.Y + (r.Height - 16) / 2, 16, 16); iX = 24; }
                    using (Font f = new Font(Font, FontStyle.Bold))
                        TextRenderer.DrawText(e.Graphics, oGroup.Caption, f, new Rectangle(r.X + iX, r.Y, r.Width - iX - 20, r.Height), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    TextRenderer.DrawText(e.Graphics, oGroup.Expanded ? "\u25B2" : "\u25BC", Font, new Rectangle(r.Right - 20, r.Y, 18, r.Height), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                }
                else if (oHit.Value is NavBarItemLink oLink)
                {
                    Color c = oLink.Item.Enabled ? SystemColors.HotTrack : SystemColors.GrayText;
                    TextRenderer.DrawText(e.Graphics, oLink.Caption, Font, new Rectangle(r.X + 16, r.Y, r.Width - 16, r.Height), c, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        public NavBarHitInfo CalcHitInfo(Point pt)
        {
            NavBarHitInfo oInfo = new NavBarHitInfo();
            foreach (KeyValuePair<Rectangle, object> oHit in lstHits)
            {
                if (!oHit.Key.Contains(pt)) continue;
                if (oHit.Value is NavBarGroup oGroup) { oInfo.Group = oGroup; oInfo.InGroupCaption = true; }
                else if (oHit.Value is NavBarItemLink oLink) { oInfo.Group = oLink.Group; oInfo.Link = oLink; }
                break;
            }
            return oInfo;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            NavBarHitInfo oInfo = CalcHitInfo(e.Location);
            Cursor = oInfo.InLink || oInfo.InGroupCaption ? Cursors.Hand : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !Enabled) return;
            NavBarHitInfo oInfo = CalcHitInfo(e.Location);
            if (oInfo.InGroupCaption)
            {
                oInfo.Group.Expanded = !oInfo.Group.Expanded;
                if (oInfo.Group.Expanded) ActiveGroup = oInfo.Group;
            }
            else if (oInfo.InLink && oInfo.Link.Item.Enabled)
            {
                oInfo.Link.Item.RaiseLinkClicked(oInfo.Link);
                LinkClicked?.Invoke(this, new NavBarLinkEventArgs(oInfo.Link));
            }
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Paint style choices of a nav bar (accepted, no effect).</summary>
    public class BaseViewInfoRegistrator { }
    public class XPExplorerBarViewInfoRegistrator : BaseViewInfoRegistrator { }
    public class UltraFlatExplorerBarViewInfoRegistrator : BaseViewInfoRegistrator { }
}
