// Stand-in for DevExpress XtraGrid base views (BaseView, ColumnView and their events): plain WinForms replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    #region Event args
    /// <summary>Arguments of FocusedRowChanged.</summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle;
        }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Arguments of FocusedColumnChanged.</summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn)
        {
            PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn;
        }
        public GridColumn PrevFocusedColumn { get; private set; }
        public GridColumn FocusedColumn { get; private set; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    /// <summary>Arguments of CellValueChanged.</summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle; Column = column; Value = value;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    #endregion

    #region BaseView
    /// <summary>A view shown by a GridControl.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl oGrid;
        private int iLockUpdate;
        private int iInit;

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }

        /// <summary>The grid control that shows this view.</summary>
        public GridControl GridControl
        {
            get { return oGrid; }
            set
            {
                if (oGrid == value) return;
                oGrid = value;
                if (oGrid != null) oGrid.RegisterView(this);
                OnDataChanged(true);
            }
        }

        /// <summary>The data list the view shows (a DataView for tables).</summary>
        public object DataSource { get { return oGrid == null ? null : oGrid.ResolvedList; } }

        /// <summary>True when the grid control shows this view.</summary>
        internal bool IsShown { get { return oGrid != null && oGrid.MainView == this; } }

        protected bool IsLocked { get { return iLockUpdate > 0 || iInit > 0 || (oGrid != null && oGrid.IsInitializing); } }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseUp;

        public void BeginInit() { iInit++; }
        public void EndInit() { if (iInit > 0) iInit--; if (iInit == 0) LayoutChanged(); }

        public virtual void BeginUpdate() { iLockUpdate++; }
        public virtual void EndUpdate() { if (iLockUpdate > 0) iLockUpdate--; if (iLockUpdate == 0) LayoutChanged(); }

        /// <summary>Re-reads the data and redraws the view.</summary>
        public virtual void RefreshData() { OnDataChanged(false); }

        /// <summary>Rebuilds the displayed columns.</summary>
        internal virtual void LayoutChanged() { }

        public void Focus() { if (IsShown) oGrid.FocusInner(); }

        /// <summary>Commits the value being edited in the grid's cell editor.</summary>
        public bool PostEditor()
        {
            // PostEditor always returns true in this stub, even when nothing is being edited or
            // the commit fails, unlike DevExpress, which returns false when the editor's value
            // fails validation and is not saved.
            if (IsShown) oGrid.CommitEdit();
            return true;
        }

        /// <summary>Called by the grid when its data source or main view changes.</summary>
        internal protected virtual void OnDataChanged(bool bNewSource) { }

        /// <summary>Called by the grid when the view becomes (or stops being) its main view.</summary>
        internal protected virtual void OnShownChanged() { }

        internal void RaiseClick(EventArgs e) { if (Click != null) Click(this, e); }
        internal void RaiseDoubleClick(EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }
        internal void RaiseMouseUp(MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
    }
    #endregion

    #region ColumnView
    /// <summary>
    /// A view of rows and columns. Row handles are the indexes of the rows as shown (after the
    /// view's own sorting); they map to positions in the bound list. Focus and selection are kept
    /// here, so they work whether or not the grid is on screen; the grid control mirrors them.
    /// </summary>
    public abstract class ColumnView : BaseView
    {
        internal const int InvalidRowHandle = -2147483648;

        private readonly GridColumnCollection oColumns;
        private readonly GridColumnSortInfoCollection oSortInfo;
        private IList oList;
        private IBindingList oBindingList;
        private int[] aMap = new int[0];
        private int[] aInverse = new int[0];
        private bool bMapDirty = true;
        private int iFocusedIndex = -1;                       // list index of the focused row
        private readonly List<int> lstSelected = new List<int>(); // list indexes of selected rows
        private GridColumn oFocusedColumn;
        private int iSortLock;
        private bool bMultiSelect;

        protected ColumnView()
        {
            oColumns = new GridColumnCollection(this);
            oSortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridColumnCollection Columns { get { return oColumns; } }
        public GridColumnSortInfoCollection SortInfo { get { return oSortInfo; } }

        /// <summary>Creates a column of the kind this view uses.</summary>
        internal virtual GridColumn CreateColumn() { return new GridColumn(); }

        #region Events
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler ColumnChanged;
        #endregion

        #region Data list
        /// <summary>The bound list as rows (null when nothing is bound).</summary>
        protected IList List { get { return oList; } }

        internal protected override void OnDataChanged(bool bNewSource)
        {
            IList oNew = GridControl == null ? null : GridControl.ResolvedList as IList;
            if (bNewSource || !ReferenceEquals(oNew, oList))
            {
                if (oBindingList != null) oBindingList.ListChanged -= List_ListChanged;
                bool bChanged = !ReferenceEquals(oNew, oList);
                oList = oNew;
                oBindingList = oList as IBindingList;
                if (oBindingList != null) oBindingList.ListChanged += List_ListChanged;
                if (bChanged)
                {
                    if (oColumns.Count == 0 && oList != null && IsShown) PopulateColumns();
                    int iPrev = FocusedRowHandle;
                    bMapDirty = true;
                    lstSelected.Clear();
                    iFocusedIndex = -1;
                    if (RowCount > 0) { iFocusedIndex = ListIndex(0); lstSelected.Add(iFocusedIndex); }
                    RefreshDisplay(true);
                    RaiseFocusedRowChanged(iPrev, FocusedRowHandle);
                    return;
                }
            }
            bMapDirty = true;
            ClampState();
            RefreshDisplay(false);
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            int iPrev = FocusedRowHandle;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    if (HasSorting()) bMapDirty = true;
                    break;
                case ListChangedType.ItemAdded:
                    ShiftIndexes(i => i >= e.NewIndex ? i + 1 : i);
                    bMapDirty = true;
                    break;
                case ListChangedType.ItemDeleted:
                    ShiftIndexes(i => i == e.NewIndex ? -1 : (i > e.NewIndex ? i - 1 : i));
                    bMapDirty = true;
                    break;
                case ListChangedType.ItemMoved:
                    ShiftIndexes(i =>
                    {
                        if (i == e.OldIndex) return e.NewIndex;
                        int j = i > e.OldIndex ? i - 1 : i;
                        return j >= e.NewIndex ? j + 1 : j;
                    });
                    bMapDirty = true;
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.PropertyDescriptorDeleted:
                    break;
                default:
                    // The list was rebuilt: keep the focused position; a multi-select keeps the
                    // selected rows still in the list, otherwise only the focused row is selected.
                    bMapDirty = true;
                    int iCount = oList == null ? 0 : oList.Count;
                    iFocusedIndex = -1;
                    if (!bMultiSelect) lstSelected.Clear();
                    lstSelected.RemoveAll(i => i < 0 || i >= iCount);
                    if (iCount > 0)
                    {
                        int h = iPrev == InvalidRowHandle ? 0 : Math.Min(Math.Max(iPrev, 0), iCount - 1);
                        iFocusedIndex = ListIndex(h);
                        if (!lstSelected.Contains(iFocusedIndex) && (!bMultiSelect || lstSelected.Count == 0)) lstSelected.Add(iFocusedIndex);
                    }
                    break;
            }
            ClampState();
            RefreshDisplay(e.ListChangedType != ListChangedType.ItemChanged || bMapDirty);
            if (FocusedRowHandle != iPrev) RaiseFocusedRowChanged(iPrev, FocusedRowHandle);
        }

        private void ShiftIndexes(Func<int, int> fMap)
        {
            if (iFocusedIndex >= 0) iFocusedIndex = fMap(iFocusedIndex);
            for (int i = lstSelected.Count - 1; i >= 0; i--)
            {
                int j = fMap(lstSelected[i]);
                if (j < 0) lstSelected.RemoveAt(i); else lstSelected[i] = j;
            }
        }

        /// <summary>Keeps focus and selection inside the list after it changed.</summary>
        private void ClampState()
        {
            int iCount = oList == null ? 0 : oList.Count;
            lstSelected.RemoveAll(i => i < 0 || i >= iCount);
            if (iCount == 0) { iFocusedIndex = -1; return; }
            if (iFocusedIndex >= iCount) iFocusedIndex = iCount - 1;
            if (iFocusedIndex < 0) iFocusedIndex = ListIndex(0);
            if (!bMultiSelect) { lstSelected.Clear(); lstSelected.Add(iFocusedIndex); }
        }

        /// <summary>Creates a visible column for each field of the list.</summary>
        private void PopulateColumns()
        {
            if (oList == null) return;
            PropertyDescriptorCollection oProps = ListBindingHelper.GetListItemProperties(oList);
            BeginUpdate();
            try
            {
                oColumns.Clear();
                foreach (PropertyDescriptor p in oProps)
                {
                    if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string) && !p.PropertyType.IsArray) continue;
                    GridColumn c = CreateColumn();
                    c.FieldName = p.Name;
                    c.Name = "col" + p.Name;
                    oColumns.Add(c);
                    c.Visible = true;
                }
            }
            finally { EndUpdate(); }
        }

        private void EnsureMap()
        {
            if (!bMapDirty) return;
            bMapDirty = false;
            int iCount = oList == null ? 0 : oList.Count;
            int[] a = new int[iCount];
            for (int i = 0; i < iCount; i++) a[i] = i;
            List<GridColumn> lstSort = SortedColumns();
            if (lstSort.Count > 0 && iCount > 1)
            {
                object[][] aKeys = new object[iCount][];
                for (int i = 0; i < iCount; i++)
                {
                    aKeys[i] = new object[lstSort.Count];
                    for (int k = 0; k < lstSort.Count; k++) aKeys[i][k] = ReadValue(oList[i], lstSort[k]);
                }
                Array.Sort(a, (x, y) =>
                {
                    for (int k = 0; k < lstSort.Count; k++)
                    {
                        int r = CompareValues(aKeys[x][k], aKeys[y][k]);
                        if (lstSort[k].SortOrder == ColumnSortOrder.Descending) r = -r;
                        if (r != 0) return r;
                    }
                    return x.CompareTo(y);
                });
            }
            aMap = a;
            aInverse = new int[iCount];
            for (int i = 0; i < iCount; i++) aInverse[a[i]] = i;
        }

        private static int CompareValues(object a, object b)
        {
            bool bNa = a == null || a == DBNull.Value, bNb = b == null || b == DBNull.Value;
            if (bNa || bNb) return bNa == bNb ? 0 : (bNa ? -1 : 1);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            try
            {
                if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                    return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            }
            catch { }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Position in the bound list of the row with this handle, or -1.</summary>
        protected int ListIndex(int rowHandle)
        {
            EnsureMap();
            return rowHandle >= 0 && rowHandle < aMap.Length ? aMap[rowHandle] : -1;
        }

        /// <summary>Handle of the row at this list position, or InvalidRowHandle.</summary>
        protected int HandleOf(int listIndex)
        {
            EnsureMap();
            return listIndex >= 0 && listIndex < aInverse.Length ? aInverse[listIndex] : InvalidRowHandle;
        }
        #endregion

        #region Rows and cells
        /// <summary>Number of rows shown.</summary>
        public int RowCount { get { EnsureMap(); return aMap.Length; } }

        /// <summary>Number of data rows (no grouping, so the same as RowCount).</summary>
        public int DataRowCount { get { return RowCount; } }

        internal bool IsValidRowHandle(int rowHandle) { return rowHandle >= 0 && rowHandle < RowCount; }

        /// <summary>The list item of the row (a DataRowView for tables).</summary>
        internal object GetRow(int rowHandle)
        {
            int i = ListIndex(rowHandle);
            return i < 0 ? null : oList[i];
        }

        public DataRow GetDataRow(int rowHandle)
        {
            object o = GetRow(rowHandle);
            if (o is DataRowView) return ((DataRowView)o).Row;
            return o as DataRow;
        }

        public DataRow GetFocusedDataRow() { return GetDataRow(FocusedRowHandle); }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            object o = GetRow(rowHandle);
            return o == null || column == null ? null : ReadValue(o, column);
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            GridColumn c = oColumns.ColumnByFieldName(fieldName);
            if (c != null) return GetRowCellValue(rowHandle, c);
            object o = GetRow(rowHandle);
            return o == null ? null : ReadField(o, fieldName);
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            return DisplayText(GetRowCellValue(rowHandle, column), column);
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName)
        {
            return DisplayText(GetRowCellValue(rowHandle, fieldName), oColumns.ColumnByFieldName(fieldName));
        }

        /// <summary>First row from startRowHandle whose cell equals the value, or InvalidRowHandle.</summary>
        public int LocateByValue(int startRowHandle, GridColumn column, object val)
        {
            if (column == null) return InvalidRowHandle;
            for (int h = Math.Max(0, startRowHandle); h < RowCount; h++)
            {
                object v = GetRowCellValue(h, column);
                if (Equals(v, val) || (v != null && val != null && v.ToString() == val.ToString())) return h;
            }
            return InvalidRowHandle;
        }

        /// <summary>First row from startRowHandle whose cell shows this text, or InvalidRowHandle.</summary>
        public int LocateByDisplayText(int startRowHandle, GridColumn column, string text)
        {
            if (column == null) return InvalidRowHandle;
            for (int h = Math.Max(0, startRowHandle); h < RowCount; h++)
                if (GetRowCellDisplayText(h, column) == text) return h;
            return InvalidRowHandle;
        }

        internal object ReadValue(object oItem, GridColumn column)
        {
            return ReadField(oItem, column.FieldName);
        }

        internal static object ReadField(object oItem, string sField)
        {
            if (oItem == null || string.IsNullOrEmpty(sField)) return null;
            DataRowView drv = oItem as DataRowView;
            if (drv != null)
            {
                if (!drv.Row.Table.Columns.Contains(sField)) return null;
                if (drv.Row.RowState == DataRowState.Deleted || drv.Row.RowState == DataRowState.Detached)
                    return drv.Row.HasVersion(DataRowVersion.Original) ? drv.Row[sField, DataRowVersion.Original] : null;
                return drv.Row[sField];
            }
            DataRow dr = oItem as DataRow;
            if (dr != null) return dr.Table.Columns.Contains(sField) ? dr[sField] : null;
            PropertyDescriptor p = TypeDescriptor.GetProperties(oItem).Find(sField, true);
            return p == null ? null : p.GetValue(oItem);
        }

        internal static void WriteField(object oItem, string sField, object value)
        {
            if (oItem == null || string.IsNullOrEmpty(sField)) return;
            DataRow dr = oItem is DataRowView ? ((DataRowView)oItem).Row : oItem as DataRow;
            if (dr != null)
            {
                if (!dr.Table.Columns.Contains(sField)) return;
                DataColumn dc = dr.Table.Columns[sField];
                try { dr[sField] = ConvertTo(value, dc.DataType) ?? DBNull.Value; }
                catch (ArgumentException) { }      // a value the column cannot hold is not taken
                catch (InvalidCastException) { }
                return;
            }
            PropertyDescriptor p = TypeDescriptor.GetProperties(oItem).Find(sField, true);
            if (p == null || p.IsReadOnly) return;
            try { p.SetValue(oItem, ConvertTo(value, p.PropertyType)); }
            catch (ArgumentException) { }
            catch (InvalidCastException) { }
        }

        private static object ConvertTo(object value, Type t)
        {
            if (value == null || value == DBNull.Value) return null;
            Type tBase = Nullable.GetUnderlyingType(t) ?? t;
            if (tBase.IsInstanceOfType(value)) return value;
            if (value is string && ((string)value).Length == 0 && tBase != typeof(string)) return null;
            if (tBase == typeof(bool) && value is string)
            {
                string s = ((string)value).Trim().ToUpperInvariant();
                return s == "Y" || s == "1" || s == "TRUE" || s == "YES";
            }
            try { return Convert.ChangeType(value, tBase); }
            catch { return value; }
        }

        internal static string DisplayText(object value, GridColumn column)
        {
            if (column != null && column.ColumnEdit != null) return column.ColumnEdit.GetDisplayText(value);
            if (column != null) return column.DisplayFormat.GetDisplayText(value);
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }
        #endregion

        #region Focus
        /// <summary>Handle of the focused row; InvalidRowHandle when there are no rows.</summary>
        public int FocusedRowHandle
        {
            get { return iFocusedIndex < 0 ? InvalidRowHandle : HandleOf(iFocusedIndex); }
            set
            {
                if (!IsValidRowHandle(value)) return;
                int iPrev = FocusedRowHandle;
                if (iPrev == value) return;
                iFocusedIndex = ListIndex(value);
                lstSelected.Clear();
                lstSelected.Add(iFocusedIndex);
                RefreshDisplay(false);
                RaiseFocusedRowChanged(iPrev, value);
                if (bMultiSelect) RaiseSelectionChanged();
            }
        }

        public GridColumn FocusedColumn
        {
            get { return oFocusedColumn; }
            set
            {
                if (oFocusedColumn == value) return;
                GridColumn oPrev = oFocusedColumn;
                oFocusedColumn = value;
                RefreshDisplay(false);
                if (FocusedColumnChanged != null) FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(oPrev, value));
            }
        }

        /// <summary>Called when the user moves to another row or cell of the grid.</summary>
        internal void UserFocus(int rowHandle, GridColumn column)
        {
            int iPrev = FocusedRowHandle;
            if (IsValidRowHandle(rowHandle) && rowHandle != iPrev)
            {
                iFocusedIndex = ListIndex(rowHandle);
                if (!bMultiSelect) { lstSelected.Clear(); lstSelected.Add(iFocusedIndex); }
                RaiseFocusedRowChanged(iPrev, rowHandle);
            }
            if (column != null && column != oFocusedColumn)
            {
                GridColumn oPrev = oFocusedColumn;
                oFocusedColumn = column;
                if (FocusedColumnChanged != null) FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(oPrev, column));
            }
        }
        #endregion

        #region Selection
        /// <summary>Whether several rows can be selected (set from the view's selection options).</summary>
        internal bool MultiSelectEnabled
        {
            get { return bMultiSelect; }
            set
            {
                if (bMultiSelect == value) return;
                bMultiSelect = value;
                if (!value) { lstSelected.Clear(); if (iFocusedIndex >= 0) lstSelected.Add(iFocusedIndex); }
                RefreshDisplay(true);
            }
        }

        /// <summary>Handles of the selected rows, in row order (the focused row when multi-select is off).</summary>
        public int[] GetSelectedRows()
        {
            List<int> lst = new List<int>();
            if (!bMultiSelect)
            {
                int h = FocusedRowHandle;
                if (IsValidRowHandle(h)) lst.Add(h);
                return lst.ToArray();
            }
            foreach (int i in lstSelected)
            {
                int h = HandleOf(i);
                if (h != InvalidRowHandle) lst.Add(h);
            }
            lst.Sort();
            return lst.ToArray();
        }

        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        public void SelectRow(int rowHandle)
        {
            if (!bMultiSelect || !IsValidRowHandle(rowHandle)) return;
            int i = ListIndex(rowHandle);
            if (lstSelected.Contains(i)) return;
            lstSelected.Add(i);
            RefreshDisplay(false);
            RaiseSelectionChanged(CollectionChangeAction.Add, rowHandle);
        }

        public void SelectAll()
        {
            if (!bMultiSelect) return;
            lstSelected.Clear();
            for (int h = 0; h < RowCount; h++) lstSelected.Add(ListIndex(h));
            RefreshDisplay(false);
            RaiseSelectionChanged();
        }

        public void ClearSelection()
        {
            if (!bMultiSelect) return;
            if (lstSelected.Count == 0) return;
            lstSelected.Clear();
            RefreshDisplay(false);
            RaiseSelectionChanged();
        }

        /// <summary>Called when the user changed the selection in the grid.</summary>
        internal void UserSelection(IList<int> lstHandles)
        {
            List<int> lstNew = new List<int>();
            foreach (int h in lstHandles) { int i = ListIndex(h); if (i >= 0 && !lstNew.Contains(i)) lstNew.Add(i); }
            if (!bMultiSelect) return;
            lstNew.Sort();
            List<int> lstOld = new List<int>(lstSelected);
            lstOld.Sort();
            if (lstNew.Count == lstOld.Count && lstNew.TrueForAll(i => lstOld.BinarySearch(i) >= 0)) return;
            lstSelected.Clear();
            lstSelected.AddRange(lstNew);
            RaiseSelectionChanged();
        }

        /// <summary>True if the row with this handle is selected (for display).</summary>
        internal bool IsSelectedForDisplay(int rowHandle)
        {
            int i = ListIndex(rowHandle);
            return bMultiSelect ? lstSelected.Contains(i) : i == iFocusedIndex;
        }

        /// <summary>Handles of the rows shown as selected.</summary>
        internal HashSet<int> SelectedForDisplay()
        {
            HashSet<int> hs = new HashSet<int>();
            if (!bMultiSelect) { int h = FocusedRowHandle; if (h != InvalidRowHandle) hs.Add(h); return hs; }
            foreach (int i in lstSelected) { int h = HandleOf(i); if (h != InvalidRowHandle) hs.Add(h); }
            return hs;
        }
        #endregion

        #region Sorting
        private List<GridColumn> SortedColumns()
        {
            List<GridColumn> lst = new List<GridColumn>();
            foreach (GridColumn c in oColumns) if (c.SortOrder != ColumnSortOrder.None) lst.Add(c);
            lst.Sort((a, b) => a.SortIndexValue.CompareTo(b.SortIndexValue));
            return lst;
        }

        private bool HasSorting()
        {
            foreach (GridColumn c in oColumns) if (c.SortOrder != ColumnSortOrder.None) return true;
            return false;
        }

        public void BeginSort() { iSortLock++; }
        public void EndSort() { if (iSortLock > 0) iSortLock--; if (iSortLock == 0) ApplySort(); }

        /// <summary>Sort position after the columns already sorted.</summary>
        internal int NextSortIndex(GridColumn column)
        {
            int iMax = -1;
            foreach (GridColumn c in oColumns) if (c != column && c.SortOrder != ColumnSortOrder.None) iMax = Math.Max(iMax, c.SortIndexValue);
            return iMax + 1;
        }

        internal void ColumnSortChanged(GridColumn column)
        {
            if (column.SortOrder != ColumnSortOrder.None && column.SortIndexValue < 0) column.SortIndexValue = NextSortIndex(column);
            if (column.SortOrder == ColumnSortOrder.None) column.SortIndexValue = -1;
            if (iSortLock == 0) ApplySort();
        }

        private void ApplySort()
        {
            int iPrev = FocusedRowHandle;
            bMapDirty = true;
            RefreshDisplay(false);
            if (FocusedRowHandle != iPrev) RaiseFocusedRowChanged(iPrev, FocusedRowHandle);
        }

        /// <summary>Sorts by this column only, the user clicked its header.</summary>
        internal void UserSort(GridColumn column)
        {
            ColumnSortOrder eNext = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginSort();
            try
            {
                foreach (GridColumn c in oColumns) if (c != column) { c.SortIndexValue = -1; c.SortOrder = ColumnSortOrder.None; }
                column.SortIndexValue = 0;
                column.SortOrder = eNext;
            }
            finally { EndSort(); }
        }
        #endregion

        #region Filtering
        /// <summary>The filter typed by the user; there is no filter UI, so none.</summary>
        public CriteriaOperator ActiveFilterCriteria { get { return null; } }
        #endregion

        #region Columns
        private long lStamp;

        internal int VisibleColumnCount()
        {
            int n = -1;
            foreach (GridColumn c in oColumns) if (c.RawVisibleIndex >= 0) n = Math.Max(n, c.RawVisibleIndex);
            return n + 1;
        }

        /// <summary>The visible columns in display order.</summary>
        internal List<GridColumn> VisibleColumnsOrdered()
        {
            List<GridColumn> lst = new List<GridColumn>();
            foreach (GridColumn c in oColumns) if (c.RawVisibleIndex >= 0) lst.Add(c);
            lst.Sort((a, b) => a.RawVisibleIndex != b.RawVisibleIndex ? a.RawVisibleIndex.CompareTo(b.RawVisibleIndex) : b.VisibleStamp.CompareTo(a.VisibleStamp));
            return lst;
        }

        /// <summary>Places a column at a visible position (-1 hides it), renumbering the others.</summary>
        internal void MoveColumn(GridColumn column, int iNewIndex)
        {
            column.VisibleStamp = ++lStamp;
            if (IsLocked) { column.RawVisibleIndex = iNewIndex; return; }
            List<GridColumn> lst = VisibleColumnsOrdered();
            lst.Remove(column);
            column.RawVisibleIndex = -1;
            if (iNewIndex >= 0) lst.Insert(Math.Min(iNewIndex, lst.Count), column);
            for (int i = 0; i < lst.Count; i++) lst[i].RawVisibleIndex = i;
        }

        /// <summary>Renumbers the visible columns 0..n-1 in display order.</summary>
        private void NormalizeVisibleIndexes()
        {
            List<GridColumn> lst = VisibleColumnsOrdered();
            for (int i = 0; i < lst.Count; i++) lst[i].RawVisibleIndex = i;
        }

        internal void OnColumnChanged(GridColumn column, bool bStructure)
        {
            if (ColumnChanged != null && column != null) ColumnChanged(this, EventArgs.Empty);
            if (IsShown && !IsLocked) GridControl.ColumnsChanged(column, bStructure);
        }

        internal override void LayoutChanged()
        {
            if (IsLocked) return;
            NormalizeVisibleIndexes();
            if (IsShown) GridControl.ColumnsChanged(null, true);
        }

        /// <summary>
        /// BestFitColumns has an empty body in this stub and leaves every column width unchanged,
        /// unlike DevExpress, which resizes the columns to fit their contents.
        /// </summary>
        public void BestFitColumns() { }
        #endregion

        #region Editing
        /// <summary>Whether the cells of the view can be edited (from the view's behaviour options).</summary>
        internal virtual bool ViewEditable { get { return true; } }

        internal virtual bool ShowHeaders { get { return true; } }
        internal virtual bool ShowIndicator { get { return false; } }
        internal virtual bool AutoWidth { get { return true; } }
        internal virtual bool HorzLines { get { return true; } }
        internal virtual bool VertLines { get { return true; } }
        internal virtual bool AllowHeaderSort { get { return true; } }

        internal void RaiseCellValueChanged(int rowHandle, GridColumn column, object value)
        {
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }
        #endregion

        #region Notifications
        internal void RaiseFocusedRowChanged(int iPrev, int iNew)
        {
            if (iPrev == iNew) return;
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(iPrev, iNew));
        }

        internal void RaiseSelectionChanged() { RaiseSelectionChanged(CollectionChangeAction.Refresh, InvalidRowHandle); }

        internal void RaiseSelectionChanged(CollectionChangeAction eAction, int rowHandle)
        {
            if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(eAction, rowHandle));
        }

        /// <summary>Redraws the grid; bRows when the number or order of rows may have changed.</summary>
        protected void RefreshDisplay(bool bRows)
        {
            if (IsShown) GridControl.RefreshRows();
        }

        internal protected override void OnShownChanged()
        {
            if (IsShown && oColumns.Count == 0 && oList != null) PopulateColumns();
        }
        #endregion
    }
    #endregion
}
