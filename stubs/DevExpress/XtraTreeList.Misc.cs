// Stand-in for DevExpress XtraTreeList.ViewInfo (the few types referenced).
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>Creates the editor of a repository item holding a start value without raising the item's events.</summary>
    internal static class InplaceEditorFactory
    {
        public static BaseEdit Create(RepositoryItem oItem, object oValue)
        {
            if (oItem == null) return null;
            BaseEdit oProbe = oItem.CreateEditor();
            if (oProbe == null) return null;
            Type tEditor = oProbe.GetType();
            oProbe.Dispose();
            BaseEdit oEditor = (BaseEdit)Activator.CreateInstance(tEditor);
            if (oEditor is CheckEdit oChkEd && oItem is RepositoryItemCheckEdit oChk)
            {
                oChkEd.Properties.ValueChecked = oChk.ValueChecked;
                oChkEd.Properties.ValueUnchecked = oChk.ValueUnchecked;
            }
            oEditor.EditValue = oValue;
            oEditor.AttachProperties(oItem);
            return oEditor;
        }

        /// <summary>Sets an editor's value from code without raising the item's events.</summary>
        public static void SetValue(BaseEdit oEditor, RepositoryItem oItem, object oValue)
        {
            if (oItem == null) { oEditor.EditValue = oValue; return; }
            RepositoryItem oTemp = (RepositoryItem)Activator.CreateInstance(oItem.GetType());
            if (oTemp is RepositoryItemCheckEdit oTmpChk && oItem is RepositoryItemCheckEdit oChk)
            {
                oTmpChk.ValueChecked = oChk.ValueChecked;
                oTmpChk.ValueUnchecked = oChk.ValueUnchecked;
            }
            oEditor.AttachProperties(oTemp);
            oEditor.EditValue = oValue;
            oEditor.AttachProperties(oItem);
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>Identifies a tree list cell for a tool tip.</summary>
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object rowInfo)
        {
            Node = node;
            Column = column;
        }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }

        public override bool Equals(object obj)
        {
            TreeListCellToolTipInfo o = obj as TreeListCellToolTipInfo;
            return o != null && o.Node == Node && o.Column == Column;
        }

        public override int GetHashCode()
        {
            return (Node != null ? Node.GetHashCode() : 0) ^ (Column != null ? Column.GetHashCode() : 0);
        }
    }
}
