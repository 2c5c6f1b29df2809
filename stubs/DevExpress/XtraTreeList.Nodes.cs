// Stand-in for DevExpress XtraTreeList.Nodes (TreeListNode, node collections, selection).
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>One node of a tree list; its values come from the data record behind it.</summary>
    public class TreeListNode
    {
        private readonly TreeList oTreeList;
        private bool bExpanded;

        internal TreeListNode(int id, TreeList treeList, object dataRecord)
        {
            Id = id;
            oTreeList = treeList;
            DataRecord = dataRecord;
            Nodes = new TreeListNodes(treeList, this);
            Visible = true;
        }

        internal object DataRecord { get; private set; }
        internal bool ExpandedInternal { get { return bExpanded; } set { bExpanded = value; } }

        public int Id { get; private set; }
        public TreeList TreeList { get { return oTreeList; } }
        public TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public object Tag { get; set; }
        public bool Checked { get; set; }
        public bool Visible { get; set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }

        public int Level
        {
            get
            {
                int i = 0;
                for (TreeListNode p = ParentNode; p != null; p = p.ParentNode) i++;
                return i;
            }
        }

        public bool Expanded
        {
            get { return bExpanded; }
            set
            {
                if (bExpanded == value) return;
                bExpanded = value;
                oTreeList.NodeExpandChanged(this);
            }
        }

        public bool Selected
        {
            get { return oTreeList.Selection.Contains(this); }
        }

        public bool Focused
        {
            get { return oTreeList.FocusedNode == this; }
        }

        private string FieldOf(object columnID)
        {
            if (columnID is TreeListColumn oCol) return oCol.FieldName;
            if (columnID is int iIdx) return iIdx >= 0 && iIdx < oTreeList.Columns.Count ? oTreeList.Columns[iIdx].FieldName : null;
            if (columnID == null) return null;
            string sName = columnID.ToString();
            TreeListColumn oByName = oTreeList.Columns.ColumnByName(sName);
            return oByName != null && oTreeList.Columns[sName] == null ? oByName.FieldName : sName;
        }

        /// <summary>Value of a column (column object, field name or column index).</summary>
        public object GetValue(object columnID)
        {
            return oTreeList.GetRowValue(DataRecord, FieldOf(columnID));
        }

        public void SetValue(object columnID, object value)
        {
            oTreeList.SetRowValue(DataRecord, FieldOf(columnID), value);
        }

        public string GetDisplayText(object columnID)
        {
            object oVal = GetValue(columnID);
            if (oVal == null || oVal is DBNull) return string.Empty;
            if (columnID is TreeListColumn oCol) return oCol.Format.GetDisplayText(oVal);
            return Convert.ToString(oVal);
        }

        public object this[object columnID]
        {
            get { return GetValue(columnID); }
            set { SetValue(columnID, value); }
        }

        public TreeListNode FirstNode { get { return Nodes.Count > 0 ? Nodes[0] : null; } }

        public TreeListNode PrevNode
        {
            get
            {
                TreeListNodes oOwner = ParentNode != null ? ParentNode.Nodes : oTreeList.Nodes;
                int i = oOwner.IndexOf(this);
                return i > 0 ? oOwner[i - 1] : null;
            }
        }

        public TreeListNode NextNode
        {
            get
            {
                TreeListNodes oOwner = ParentNode != null ? ParentNode.Nodes : oTreeList.Nodes;
                int i = oOwner.IndexOf(this);
                return i >= 0 && i < oOwner.Count - 1 ? oOwner[i + 1] : null;
            }
        }

        public void ExpandAll()
        {
            bExpanded = true;
            foreach (TreeListNode oChild in Nodes) oChild.ExpandAll();
            oTreeList.NodeExpandChanged(this);
        }
    }

    /// <summary>The child nodes of a node (or the root nodes of a tree list).</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> lstNodes = new List<TreeListNode>();
        private readonly TreeList oTreeList;
        private readonly TreeListNode oParent;

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            oTreeList = treeList;
            oParent = parent;
        }

        public int Count { get { return lstNodes.Count; } }
        public TreeListNode this[int index] { get { return lstNodes[index]; } }
        public TreeListNode ParentNode { get { return oParent; } }
        public TreeList TreeList { get { return oTreeList; } }
        public TreeListNode FirstNode { get { return lstNodes.Count > 0 ? lstNodes[0] : null; } }
        public TreeListNode LastNode { get { return lstNodes.Count > 0 ? lstNodes[lstNodes.Count - 1] : null; } }

        public int IndexOf(TreeListNode node) { return lstNodes.IndexOf(node); }

        internal void AddInternal(TreeListNode node)
        {
            node.ParentNode = oParent;
            lstNodes.Add(node);
        }

        internal void ClearInternal() { lstNodes.Clear(); }

        /// <summary>Removes every node from the collection and the view.</summary>
        public void Clear()
        {
            if (oParent == null) oTreeList.ClearNodes();
            else { lstNodes.Clear(); oTreeList.RebuildRows(); }
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return lstNodes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return lstNodes.GetEnumerator(); }
    }

    /// <summary>The selected nodes of a tree list.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> lstNodes = new List<TreeListNode>();
        private readonly TreeList oTreeList;

        internal TreeListMultiSelection(TreeList treeList) { oTreeList = treeList; }

        public int Count { get { return lstNodes.Count; } }
        public TreeListNode this[int index] { get { return lstNodes[index]; } }
        public bool Contains(TreeListNode node) { return lstNodes.Contains(node); }
        internal void AddInternal(TreeListNode node) { if (!lstNodes.Contains(node)) lstNodes.Add(node); }
        internal void ClearInternal() { lstNodes.Clear(); }

        public void Clear()
        {
            lstNodes.Clear();
            oTreeList.ClearSelection();
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return lstNodes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return lstNodes.GetEnumerator(); }
    }
}
