// Stand-in for DevExpress XtraTreeList.Columns (TreeListColumn and its collection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    /// <summary>One column of a tree list: the data field it shows, its caption, position and editor.</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class TreeListColumn : Component
    {
        private string sCaption = string.Empty;
        private string sFieldName = string.Empty;
        private bool bVisible = true;
        private int iVisibleIndex = -1;
        private int iWidth;
        private RepositoryItem oColumnEdit;

        internal TreeList Owner { get; set; }

        private void Changed() { if (Owner != null) Owner.ColumnPropertyChanged(this); }

        public string Name { get; set; } = string.Empty;

        public string FieldName
        {
            get { return sFieldName; }
            set { sFieldName = value ?? string.Empty; Changed(); }
        }

        public string Caption
        {
            get { return sCaption; }
            set { sCaption = value ?? string.Empty; Changed(); }
        }

        public bool Visible
        {
            get { return bVisible; }
            set { bVisible = value; Changed(); }
        }

        /// <summary>Position among the visible columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return bVisible ? iVisibleIndex : -1; }
            set
            {
                iVisibleIndex = value;
                bVisible = value >= 0;
                Changed();
            }
        }

        public int Width
        {
            get { return iWidth; }
            set { iWidth = value; Changed(); }
        }

        public RepositoryItem ColumnEdit
        {
            get { return oColumnEdit; }
            set { if (oColumnEdit == value) return; oColumnEdit = value; Changed(); }
        }

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public FormatInfo Format { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public TreeList TreeList { get { return Owner; } }
        public int AbsoluteIndex { get { return Owner != null ? Owner.Columns.IndexOf(this) : -1; } }
        public object Tag { get; set; }
    }

    /// <summary>The columns of a tree list.</summary>
    public class TreeListColumnCollection : CollectionBase
    {
        private readonly TreeList oOwner;

        internal TreeListColumnCollection(TreeList owner) { oOwner = owner; }

        public TreeListColumn this[int index] { get { return (TreeListColumn)List[index]; } }

        public TreeListColumn this[string fieldName]
        {
            get
            {
                foreach (TreeListColumn oCol in List)
                    if (string.Equals(oCol.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return oCol;
                foreach (TreeListColumn oCol in List)
                    if (string.Equals(oCol.Name, fieldName, StringComparison.OrdinalIgnoreCase)) return oCol;
                return null;
            }
        }

        public TreeListColumn ColumnByFieldName(string fieldName) { return this[fieldName]; }

        public TreeListColumn ColumnByName(string columnName)
        {
            foreach (TreeListColumn oCol in List)
                if (oCol.Name == columnName) return oCol;
            return null;
        }

        public int Add(TreeListColumn column)
        {
            column.Owner = oOwner;
            int i = List.Add(column);
            oOwner.ColumnsChanged();
            return i;
        }

        public TreeListColumn Add()
        {
            TreeListColumn oCol = new TreeListColumn();
            Add(oCol);
            return oCol;
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn oCol in columns)
            {
                oCol.Owner = oOwner;
                List.Add(oCol);
            }
            oOwner.ColumnsChanged();
        }

        public void Remove(TreeListColumn column)
        {
            if (!List.Contains(column)) return;
            List.Remove(column);
            column.Owner = null;
            oOwner.ColumnsChanged();
        }

        public int IndexOf(TreeListColumn column) { return List.IndexOf(column); }
        public bool Contains(TreeListColumn column) { return List.Contains(column); }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            oOwner.ColumnsChanged();
        }
    }
}
