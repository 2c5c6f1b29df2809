// Stand-in for DevExpress XtraGrid columns (GridColumn, column collection, sort info): plain WinForms replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>Column options; only AllowEdit and ReadOnly change the grid.</summary>
    public class OptionsColumn
    {
        private readonly GridColumn oColumn;
        private bool bAllowEdit = true, bReadOnly;
        internal OptionsColumn(GridColumn column) { oColumn = column; }

        public bool AllowEdit { get { return bAllowEdit; } set { bAllowEdit = value; oColumn.Changed(false); } }
        public bool ReadOnly { get { return bReadOnly; } set { bReadOnly = value; oColumn.Changed(false); } }
        /// <summary>
        /// AllowMove and the options after it are only stored in this stub and change nothing,
        /// whereas in DevExpress they govern what the user may do with the column; for example,
        /// AllowSort set to False stops sorting by a header click.
        /// </summary>
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool TabStop { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool AllowIncrementalSearch { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>Column filter options (accepted, no filter UI).</summary>
    public class OptionsColumnFilter
    {
        /// <summary>
        /// These filter options are only stored, while in DevExpress they switch the column's
        /// filter UI on or off.
        /// </summary>
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
        public DefaultBoolean ImmediateUpdatePopupDateFilterOnCheck { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>A column of a grid view, bound to a field of the data source.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class GridColumn : Component
    {
        private string sFieldName = string.Empty;
        private string sCaption;
        private int iVisibleIndex = -1;
        private int iWidth = 75;
        private RepositoryItem oColumnEdit;
        private ColumnSortOrder eSortOrder = ColumnSortOrder.None;
        private readonly OptionsColumn oOptionsColumn;
        private readonly OptionsColumnFilter oOptionsFilter = new OptionsColumnFilter();
        private readonly FormatInfo oDisplayFormat = new FormatInfo();
        private readonly FormatInfo oGroupFormat = new FormatInfo();

        public GridColumn() { oOptionsColumn = new OptionsColumn(this); }

        /// <summary>The view the column belongs to.</summary>
        public ColumnView View { get; internal set; }

        public string Name { get; set; } = string.Empty;

        public string FieldName
        {
            get { return sFieldName; }
            set { sFieldName = value ?? string.Empty; Changed(true); }
        }

        /// <summary>Header text; the field name when no caption is set.</summary>
        public string Caption
        {
            get { return string.IsNullOrEmpty(sCaption) ? sFieldName : sCaption; }
            set { sCaption = value; Changed(false); }
        }

        /// <summary>Position among the visible columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return iVisibleIndex; }
            set
            {
                int iNew = value < 0 ? -1 : value;
                if (iNew == iVisibleIndex) return;
                if (View != null) View.MoveColumn(this, iNew);
                else iVisibleIndex = iNew;
                Changed(true);
            }
        }

        internal int RawVisibleIndex { get { return iVisibleIndex; } set { iVisibleIndex = value; } }
        internal long VisibleStamp;

        public bool Visible
        {
            get { return iVisibleIndex >= 0; }
            set
            {
                if (value == Visible) return;
                if (!value) VisibleIndex = -1;
                else VisibleIndex = View != null ? View.VisibleColumnCount() : 0;
            }
        }

        public int Width { get { return iWidth; } set { iWidth = value; Changed(false); } }
        public int MinWidth { get; set; } = 20;

        /// <summary>Editor of the column's cells; a check edit shows as a check box.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return oColumnEdit; }
            set { oColumnEdit = value; Changed(true); }
        }

        public ColumnSortOrder SortOrder
        {
            get { return eSortOrder; }
            set
            {
                if (eSortOrder == value) return;
                eSortOrder = value;
                if (View != null) View.ColumnSortChanged(this);
            }
        }

        internal int SortIndexValue = -1;

        /// <summary>
        /// GroupIndex is a plain value in this stub, so setting it groups nothing, unlike
        /// DevExpress, where a GroupIndex of zero or more groups the view's rows by the column.
        /// </summary>
        public int GroupIndex { get; set; } = -1;

        public OptionsColumn OptionsColumn { get { return oOptionsColumn; } }
        public OptionsColumnFilter OptionsFilter { get { return oOptionsFilter; } }
        public FormatInfo DisplayFormat { get { return oDisplayFormat; } }
        public FormatInfo GroupFormat { get { return oGroupFormat; } }

        /// <summary>Groups by this column: shown as sorting by it (rows are not grouped here).</summary>
        public void Group()
        {
            // Unlike DevExpress, which groups the rows by this column, this stub only sets
            // GroupIndex to 0 when it was below zero and, if the column has no sort order, sorts
            // it ascending.
            if (GroupIndex < 0) GroupIndex = 0;
            if (SortOrder == ColumnSortOrder.None) SortOrder = ColumnSortOrder.Ascending;
        }

        internal void Changed(bool bStructure)
        {
            if (View != null) View.OnColumnChanged(this, bStructure);
        }

        public override string ToString() { return Caption; }
    }

    /// <summary>The columns of a view, by index, by field name and by name.</summary>
    public class GridColumnCollection : CollectionBase
    {
        private readonly ColumnView oView;
        public GridColumnCollection(ColumnView view) { oView = view; }

        public GridColumn this[int index] { get { return (GridColumn)InnerList[index]; } }

        /// <summary>The column with this field name (or, failing that, this name); null if none.</summary>
        public GridColumn this[string fieldName]
        {
            get { return ColumnByFieldName(fieldName) ?? ColumnByName(fieldName); }
        }

        internal GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn c in InnerList)
                if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        private GridColumn ColumnByName(string columnName)
        {
            foreach (GridColumn c in InnerList)
                if (c.Name == columnName) return c;
            return null;
        }

        internal void Add(GridColumn column)
        {
            if (column != null && !InnerList.Contains(column)) List.Add(column);
        }

        public void AddRange(GridColumn[] columns)
        {
            oView.BeginUpdate();
            try { foreach (GridColumn c in columns) Add(c); }
            finally { oView.EndUpdate(); }
        }

        internal int IndexOf(GridColumn column) { return InnerList.IndexOf(column); }

        protected override void OnInsertComplete(int index, object value)
        {
            GridColumn c = (GridColumn)value;
            c.View = oView;
            oView.OnColumnChanged(c, true);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            GridColumn c = (GridColumn)value;
            c.View = null;
            oView.OnColumnChanged(null, true);
        }

        protected override void OnClearComplete() { oView.OnColumnChanged(null, true); }
    }

    /// <summary>A column and its sort direction.</summary>
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    /// <summary>The sorted columns of a view.</summary>
    public class GridColumnSortInfoCollection
    {
        private readonly ColumnView oView;
        internal GridColumnSortInfoCollection(ColumnView view) { oView = view; }

        /// <summary>Sorts by these columns after the ones already sorted.</summary>
        public void AddRange(GridColumnSortInfo[] infos)
        {
            oView.BeginSort();
            try
            {
                foreach (GridColumnSortInfo o in infos)
                {
                    if (o == null || o.Column == null) continue;
                    o.Column.SortIndexValue = oView.NextSortIndex(o.Column);
                    o.Column.SortOrder = o.SortOrder;
                }
            }
            finally { oView.EndSort(); }
        }
    }
}
