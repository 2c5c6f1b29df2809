// Stand-in for DevExpress XtraTab (XtraTabControl, XtraTabPage): a WinForms TabControl.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    /// <summary>A page of an XtraTabControl.</summary>
    [ToolboxItem(false)]
    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { UseVisualStyleBackColor = true; }
    }

    /// <summary>The pages of an XtraTabControl.</summary>
    public class XtraTabPageCollection : IEnumerable
    {
        private readonly TabControl.TabPageCollection oPages;
        internal XtraTabPageCollection(TabControl.TabPageCollection pages) { oPages = pages; }
        public int Count { get { return oPages.Count; } }
        public XtraTabPage this[int index] { get { return (XtraTabPage)oPages[index]; } }
        public XtraTabPage Add(string text) { XtraTabPage oPage = new XtraTabPage { Text = text }; oPages.Add(oPage); return oPage; }
        public void Add(XtraTabPage page) { oPages.Add(page); }
        public void AddRange(XtraTabPage[] pages) { oPages.AddRange(pages); }
        public void Insert(int index, XtraTabPage page) { oPages.Insert(index, page); }
        public void Remove(XtraTabPage page) { oPages.Remove(page); }
        public void RemoveAt(int index) { oPages.RemoveAt(index); }
        public void Clear() { oPages.Clear(); }
        public int IndexOf(XtraTabPage page) { return oPages.IndexOf(page); }
        public bool Contains(XtraTabPage page) { return oPages.Contains(page); }
        public IEnumerator GetEnumerator() { return oPages.GetEnumerator(); }
    }

    /// <summary>Tab control raising SelectedPageChanged with the previous and the new page.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage oLastPage;

        /// <summary>
        /// Each read wraps base.TabPages in a new collection object, so two reads never return the
        /// same reference, unlike DevExpress, where TabPages is one collection owned by the
        /// control.
        /// </summary>
        public new XtraTabPageCollection TabPages { get { return new XtraTabPageCollection(base.TabPages); } }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage oPage = SelectedTab as XtraTabPage;
            if (oPage == oLastPage) return;
            XtraTabPage oPrev = oLastPage;
            oLastPage = oPage;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(oPrev, oPage));
        }

        public void BeginInit() { }
        public void EndInit() { oLastPage = SelectedTab as XtraTabPage; }
    }
}
