// Stand-in for DevExpress XtraGrid GridControl: plain WinForms replacement showing the main view in a DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>Views held by a grid control.</summary>
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            if (views == null) return;
            foreach (BaseView v in views) if (v != null && !Contains(v)) Add(v);
        }
    }

    /// <summary>Detail level nodes of a grid control (kept; details are not shown).</summary>
    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes)
        {
            if (nodes == null) return;
            foreach (GridLevelNode n in nodes) if (n != null) Add(n);
        }
    }

    /// <summary>A detail level: the relation and the view template used for it.</summary>
    public class GridLevelNode
    {
        private readonly GridLevelNodeCollection oNodes = new GridLevelNodeCollection();
        public string RelationName { get; set; } = string.Empty;
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get { return oNodes; } }
    }

    /// <summary>
    /// Grid control: shows the rows of its MainView in an inner DataGridView (virtual mode, so
    /// the rows are exactly the view's row handles). Focus, selection, edits, clicks and mouse
    /// events of the inner grid go to the view and to this control.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = -2147483648;

        private readonly DataGridView dgv;
        private readonly ViewRepositoryCollection oViews = new ViewRepositoryCollection();
        private readonly RepositoryItemCollection oRepositoryItems = new RepositoryItemCollection();
        private readonly GridLevelNode oLevelTree = new GridLevelNode();
        private BaseView oMainView;
        private object oDataSource;
        private object oResolvedList;
        private ToolTipController oToolTipController;
        private int iInit;
        private bool bSyncing;
        private int iInEvent;
        private bool bPendingRows, bPendingColumns;
        private bool bPushing;
        private ColumnView oPendingView;
        private int iPendingRow;
        private GridColumn oPendingColumn;
        private object oPendingValue;

        public GridControl()
        {
            dgv = new InnerGrid(this);
            dgv.Dock = DockStyle.Fill;
            dgv.VirtualMode = true;
            dgv.AutoGenerateColumns = false;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToResizeRows = false;
            dgv.AllowUserToOrderColumns = false;
            dgv.MultiSelect = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.RowHeadersWidth = 24;
            dgv.BackgroundColor = SystemColors.Window;
            dgv.BorderStyle = BorderStyle.None;
            dgv.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            dgv.CellValueNeeded += Dgv_CellValueNeeded;
            dgv.CellValuePushed += Dgv_CellValuePushed;
            dgv.CurrentCellChanged += Dgv_CurrentCellChanged;
            dgv.SelectionChanged += Dgv_SelectionChanged;
            dgv.CurrentCellDirtyStateChanged += Dgv_CurrentCellDirtyStateChanged;
            dgv.ColumnHeaderMouseClick += Dgv_ColumnHeaderMouseClick;
            dgv.DataError += (s, e) => { e.ThrowException = false; };
            dgv.Click += (s, e) => { if (MainView != null) MainView.RaiseClick(e); OnClick(e); };
            dgv.DoubleClick += (s, e) => { if (MainView != null) MainView.RaiseDoubleClick(e); OnDoubleClick(e); };
            dgv.MouseClick += (s, e) => OnMouseClick(e);
            dgv.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            dgv.MouseDown += Dgv_MouseDown;
            dgv.MouseUp += (s, e) => { if (MainView != null) MainView.RaiseMouseUp(e); OnMouseUp(e); };
            dgv.MouseMove += (s, e) => OnMouseMove(e);
            dgv.MouseEnter += (s, e) => OnMouseEnter(e);
            dgv.MouseLeave += (s, e) => OnMouseLeave(e);
            dgv.KeyDown += (s, e) => OnKeyDown(e);
            dgv.KeyUp += (s, e) => OnKeyUp(e);
            dgv.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(dgv);
            Size = new Size(400, 200);
        }

        private ColumnView ColumnMain { get { return oMainView as ColumnView; } }

        #region Public members
        /// <summary>The data shown: a DataTable, DataView, DataSet (its first table) or a list.</summary>
        public object DataSource
        {
            get { return oDataSource; }
            // This stub has no DataMember, so a DataSet always shows its first table. DevExpress
            // picks the table through GridControl.DataMember.
            set { oDataSource = value; DataBindingChanged(); }
        }

        /// <summary>The view shown by the control.</summary>
        public BaseView MainView
        {
            get { return oMainView; }
            set
            {
                if (oMainView == value) return;
                BaseView oOld = oMainView;
                oMainView = value;
                if (value != null)
                {
                    if (!oViews.Contains(value)) oViews.Add(value);
                    if (value.GridControl != this) value.GridControl = this;
                }
                if (oOld != null) oOld.OnShownChanged();
                if (value != null) { value.OnDataChanged(false); value.OnShownChanged(); }
                ApplyViewOptions();
            }
        }

        /// <summary>
        /// Setting FocusedView here replaces MainView. In DevExpress it only moves focus to a view,
        /// and MainView stays as it was.
        /// </summary>
        public BaseView FocusedView { get { return oMainView; } set { if (value != null) MainView = value; } }
        public BaseView DefaultView { get { return oMainView; } }
        public ViewRepositoryCollection ViewCollection { get { return oViews; } }
        public RepositoryItemCollection RepositoryItems { get { return oRepositoryItems; } }
        public GridLevelNode LevelTree { get { return oLevelTree; } }

        /// <summary>Tooltip controller asked for the tooltips of this control.</summary>
        public ToolTipController ToolTipController
        {
            get { return oToolTipController; }
            set
            {
                if (oToolTipController == value) return;
                if (oToolTipController != null) oToolTipController.RemoveClientControl(this);
                oToolTipController = value;
                if (value != null) value.AddClientControl(this);
            }
        }

        /// <summary>Re-reads the data source into the views.</summary>
        public void RefreshDataSource()
        {
            oResolvedList = ResolveList();
            foreach (BaseView v in oViews) v.OnDataChanged(false);
        }

        /// <summary>The view at the point: always the main view.</summary>
        public BaseView GetViewAt(Point pt) { return oMainView; }

        public void BeginInit() { iInit++; }
        public void EndInit()
        {
            if (iInit > 0) iInit--;
            if (iInit == 0) ApplyViewOptions();
        }
        #endregion

        #region Plumbing for the views
        internal bool IsInitializing { get { return iInit > 0; } }

        /// <summary>The bound list (a DataView for tables and data sets).</summary>
        internal object ResolvedList { get { return oResolvedList; } }

        internal void RegisterView(BaseView view) { if (!oViews.Contains(view)) oViews.Add(view); }

        internal void FocusInner() { dgv.Focus(); }

        private void DataBindingChanged()
        {
            oResolvedList = ResolveList();
            foreach (BaseView v in new List<BaseView>(oViews)) if (v.GridControl == this) v.OnDataChanged(true);
            ApplyViewOptions();
        }

        private object ResolveList()
        {
            object ds = oDataSource;
            if (ds == null) return null;
            DataSet oDs = ds as DataSet;
            if (oDs != null) return oDs.Tables.Count > 0 ? oDs.Tables[0].DefaultView : null;
            DataTable oDt = ds as DataTable;
            if (oDt != null) return oDt.DefaultView;
            if (ds is DataView) return ds;
            object oList = ListBindingHelper.GetList(ds);
            if (oList is IList) return oList;
            IEnumerable oEnum = oList as IEnumerable;
            if (oEnum != null) { ArrayList a = new ArrayList(); foreach (object o in oEnum) a.Add(o); return a; }
            return null;
        }

        /// <summary>Applies the main view's options and columns to the inner grid.</summary>
        internal void ApplyViewOptions()
        {
            ColumnView v = ColumnMain;
            if (IsInitializing) return;
            if (v != null)
            {
                dgv.MultiSelect = v.MultiSelectEnabled;
                dgv.ColumnHeadersVisible = v.ShowHeaders;
                dgv.RowHeadersVisible = v.ShowIndicator;
                dgv.AutoSizeColumnsMode = v.AutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                dgv.CellBorderStyle = v.HorzLines && v.VertLines ? DataGridViewCellBorderStyle.Single
                    : v.HorzLines ? DataGridViewCellBorderStyle.SingleHorizontal
                    : v.VertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            }
            ColumnsChanged(null, true);
        }

        /// <summary>Rebuilds (bStructure) or updates the inner grid's columns.</summary>
        internal void ColumnsChanged(GridColumn column, bool bStructure)
        {
            if (IsInitializing) return;
            if (iInEvent > 0) { bPendingColumns = true; return; }
            ColumnView v = ColumnMain;
            bSyncing = true;
            try
            {
                if (!bStructure && column != null)
                {
                    foreach (DataGridViewColumn dc in dgv.Columns) if (dc.Tag == column) SetupColumn(dc, column, v);
                    return;
                }
                dgv.Rows.Clear();
                dgv.RowCount = 0;
                dgv.Columns.Clear();
                if (v == null) return;
                PropertyDescriptorCollection oProps = oResolvedList == null ? null : ListBindingHelper.GetListItemProperties(oResolvedList);
                foreach (GridColumn c in v.VisibleColumnsOrdered())
                {
                    DataGridViewColumn dc = c.ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    dc.Tag = c;
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    PropertyDescriptor oProp = oProps == null ? null : oProps.Find(c.FieldName, true);
                    if (oProp != null && dc is DataGridViewTextBoxColumn && c.ColumnEdit == null && c.DisplayFormat.FormatType == FormatType.None)
                    {
                        // Typed cells parse what is typed; dates show as short dates.
                        Type t = Nullable.GetUnderlyingType(oProp.PropertyType) ?? oProp.PropertyType;
                        dc.ValueType = t;
                        if (t == typeof(DateTime)) dc.DefaultCellStyle.Format = "d";
                    }
                    SetupColumn(dc, c, v);
                    dgv.Columns.Add(dc);
                }
            }
            catch (InvalidOperationException) { bPendingColumns = true; }
            finally { bSyncing = false; }
            RefreshRows();
        }

        private void SetupColumn(DataGridViewColumn dc, GridColumn c, ColumnView v)
        {
            dc.HeaderText = c.Caption;
            dc.MinimumWidth = Math.Max(2, Math.Min(c.MinWidth, Math.Max(2, c.Width)));
            dc.Width = Math.Max(dc.MinimumWidth, c.Width);
            dc.FillWeight = Math.Max(1f, Math.Min(c.Width, 2000) / 10f);
            dc.ReadOnly = !(v.ViewEditable && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly && (c.ColumnEdit == null || !c.ColumnEdit.ReadOnly));
            dc.HeaderCell.SortGlyphDirection = c.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? SortOrder.Ascending
                : c.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
        }

        /// <summary>Mirrors the view's rows, focus and selection in the inner grid.</summary>
        internal void RefreshRows()
        {
            if (IsInitializing) return;
            if (iInEvent > 0) { bPendingRows = true; return; }
            ColumnView v = ColumnMain;
            bSyncing = true;
            try
            {
                int n = v == null || dgv.ColumnCount == 0 ? 0 : v.RowCount;
                if (dgv.RowCount != n)
                {
                    if (n < dgv.RowCount) { dgv.CurrentCell = null; }
                    dgv.RowCount = n;
                }
                if (n > 0)
                {
                    foreach (DataGridViewColumn dc in dgv.Columns)
                    {
                        GridColumn c = (GridColumn)dc.Tag;
                        dc.HeaderCell.SortGlyphDirection = c.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? SortOrder.Ascending
                            : c.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                    }
                    int h = v.FocusedRowHandle;
                    if (v.IsValidRowHandle(h) && (dgv.CurrentCell == null || dgv.CurrentCell.RowIndex != h))
                    {
                        int iCol = dgv.CurrentCell != null ? dgv.CurrentCell.ColumnIndex : ColumnIndexOf(v.FocusedColumn);
                        dgv.CurrentCell = dgv[Math.Max(0, iCol), h];
                    }
                    HashSet<int> hsSel = v.SelectedForDisplay();
                    for (int i = 0; i < n; i++)
                    {
                        bool bSel = hsSel.Contains(i);
                        bool bNow = (dgv.Rows.GetRowState(i) & DataGridViewElementStates.Selected) != 0;
                        if (bSel != bNow) dgv.Rows[i].Selected = bSel;
                    }
                }
                dgv.Invalidate();
            }
            catch (InvalidOperationException) { bPendingRows = true; }
            finally { bSyncing = false; }
            if (bPendingRows && IsHandleCreated) { bPendingRows = false; BeginInvoke(new MethodInvoker(RefreshRows)); }
        }

        private int ColumnIndexOf(GridColumn column)
        {
            if (column == null) return 0;
            foreach (DataGridViewColumn dc in dgv.Columns) if (dc.Tag == column) return dc.Index;
            return 0;
        }

        internal GridColumn ColumnAt(int iCol)
        {
            return iCol >= 0 && iCol < dgv.ColumnCount ? dgv.Columns[iCol].Tag as GridColumn : null;
        }

        internal DataGridViewHitTestType HitTestInner(Point pt, out int iRow, out int iCol)
        {
            DataGridView.HitTestInfo o = dgv.HitTest(pt.X - dgv.Left, pt.Y - dgv.Top);
            iRow = o.RowIndex; iCol = o.ColumnIndex;
            return o.Type;
        }

        internal void ScrollToRow(int rowHandle)
        {
            try { if (rowHandle >= 0 && rowHandle < dgv.RowCount) dgv.FirstDisplayedScrollingRowIndex = rowHandle; }
            catch (InvalidOperationException) { }
        }

        /// <summary>Posts the value being edited: the one being pushed, or the open cell editor's.</summary>
        internal void CommitEdit()
        {
            if (bPushing) { FlushPending(); return; }
            if (dgv.IsCurrentCellInEditMode) { try { dgv.CommitEdit(DataGridViewDataErrorContexts.Commit); } catch (InvalidOperationException) { } }
        }

        private void EnterEvent() { iInEvent++; }

        /// <summary>Leaves an inner-grid event; view refreshes asked for meanwhile run afterwards.</summary>
        private void LeaveEvent()
        {
            if (iInEvent > 0) iInEvent--;
            if (iInEvent > 0 || (!bPendingRows && !bPendingColumns)) return;
            bool bColumns = bPendingColumns;
            bPendingRows = false; bPendingColumns = false;
            MethodInvoker oWork = bColumns ? new MethodInvoker(() => ColumnsChanged(null, true)) : new MethodInvoker(RefreshRows);
            if (IsHandleCreated) BeginInvoke(oWork); else oWork();
        }
        #endregion

        #region Inner grid events
        private void Dgv_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            ColumnView v = ColumnMain;
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (v == null || c == null) return;
            object oValue = v.GetRowCellValue(e.RowIndex, c);
            RepositoryItemCheckEdit oChk = c.ColumnEdit as RepositoryItemCheckEdit;
            if (oChk != null && dgv.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                e.Value = oChk.GetCheckState(oValue) == CheckState.Checked;
            else if (c.ColumnEdit != null || c.DisplayFormat.FormatType != FormatType.None)
                e.Value = ColumnView.DisplayText(oValue, c);
            else
                e.Value = oValue;
        }

        private void Dgv_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            ColumnView v = ColumnMain;
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (v == null || c == null) return;
            object oValue = e.Value;
            RepositoryItemCheckEdit oChk = c.ColumnEdit as RepositoryItemCheckEdit;
            if (oChk != null)
                oValue = oChk.GetValueByCheckState(oValue is bool && (bool)oValue ? CheckState.Checked : CheckState.Unchecked);
            EnterEvent();
            bPushing = true;
            try
            {
                if (c.ColumnEdit != null)
                {
                    // The column's editor raises its events first, with the value not yet in the
                    // row (as an in-place editor does); a handler may post it with PostEditor.
                    BaseEdit oEdit = PrimedEditor(c.ColumnEdit, v.GetRowCellValue(e.RowIndex, c));
                    if (oChk != null) c.ColumnEdit.RaiseClick(oEdit ?? (object)c.ColumnEdit, EventArgs.Empty);
                    oPendingView = v; iPendingRow = e.RowIndex; oPendingColumn = c; oPendingValue = oValue;
                    if (oEdit != null) { oEdit.EditValue = oValue; oEdit.Dispose(); }
                }
                else
                {
                    oPendingView = v; iPendingRow = e.RowIndex; oPendingColumn = c; oPendingValue = oValue;
                }
                FlushPending();
            }
            finally { bPushing = false; oPendingView = null; LeaveEvent(); }
        }

        /// <summary>An editor for the item holding the cell's current value, so that setting the new value raises the item's events.</summary>
        private static BaseEdit PrimedEditor(RepositoryItem oItem, object oOldValue)
        {
            try
            {
                BaseEdit oEdit = oItem.CreateEditor();
                if (oEdit == null) return null;
                RepositoryItem oScratch = (RepositoryItem)Activator.CreateInstance(oItem.GetType());
                oEdit.AttachProperties(oScratch);
                oEdit.EditValue = oOldValue;
                oEdit.AttachProperties(oItem);
                return oEdit;
            }
            catch (MissingMethodException) { return null; }
        }

        /// <summary>Writes the value being pushed into the row and raises CellValueChanged (once).</summary>
        private void FlushPending()
        {
            ColumnView v = oPendingView;
            if (v == null) return;
            oPendingView = null;
            ColumnView.WriteField(v.GetRow(iPendingRow), oPendingColumn.FieldName, oPendingValue);
            v.RaiseCellValueChanged(iPendingRow, oPendingColumn, oPendingValue);
        }

        private void Dgv_CurrentCellChanged(object sender, EventArgs e)
        {
            if (bSyncing || dgv.CurrentCell == null) return;
            ColumnView v = ColumnMain;
            if (v == null) return;
            EnterEvent();
            try { v.UserFocus(dgv.CurrentCell.RowIndex, ColumnAt(dgv.CurrentCell.ColumnIndex)); }
            finally { LeaveEvent(); }
        }

        private void Dgv_SelectionChanged(object sender, EventArgs e)
        {
            if (bSyncing) return;
            ColumnView v = ColumnMain;
            if (v == null || !v.MultiSelectEnabled) return;
            List<int> lst = new List<int>();
            foreach (DataGridViewRow r in dgv.SelectedRows) lst.Add(r.Index);
            EnterEvent();
            try { v.UserSelection(lst); }
            finally { LeaveEvent(); }
        }

        private void Dgv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgv.IsCurrentCellDirty && dgv.CurrentCell is DataGridViewCheckBoxCell)
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void Dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ColumnView v = ColumnMain;
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (v == null || c == null || e.Button != MouseButtons.Left) return;
            if (!v.AllowHeaderSort || c.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            EnterEvent();
            try { v.UserSort(c); }
            finally { LeaveEvent(); }
        }

        private void Dgv_MouseDown(object sender, MouseEventArgs e)
        {
            ColumnView v = ColumnMain;
            if (v != null && e.Button == MouseButtons.Right)
            {
                // A right click focuses the row under the mouse unless it is already selected.
                DataGridView.HitTestInfo o = dgv.HitTest(e.X, e.Y);
                if (o.RowIndex >= 0 && o.ColumnIndex >= 0 && !v.IsSelectedForDisplay(o.RowIndex))
                {
                    try { dgv.CurrentCell = dgv[o.ColumnIndex, o.RowIndex]; }
                    catch (InvalidOperationException) { }
                }
            }
            OnMouseDown(e);
        }
        #endregion

        /// <summary>The inner grid; it moves its current cell by itself when its handle is made, which must not move the view's focus.</summary>
        private class InnerGrid : DataGridView
        {
            private readonly GridControl oOwner;
            public InnerGrid(GridControl owner) { oOwner = owner; }

            protected override void OnHandleCreated(EventArgs e)
            {
                bool bOld = oOwner.bSyncing;
                oOwner.bSyncing = true;
                try { base.OnHandleCreated(e); }
                finally { oOwner.bSyncing = bOld; }
                oOwner.RefreshRows();
            }

            protected override void OnBindingContextChanged(EventArgs e)
            {
                bool bOld = oOwner.bSyncing;
                oOwner.bSyncing = true;
                try { base.OnBindingContextChanged(e); }
                finally { oOwner.bSyncing = bOld; }
            }
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); dgv.Focus(); }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            dgv.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); dgv.Enabled = Enabled; }
    }
}
