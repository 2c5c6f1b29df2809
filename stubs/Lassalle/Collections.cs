// Stand-in for Lassalle AddFlow collections (Items, Nodes, SelectedItems of the AddFlow control).
using System.Collections;

namespace Lassalle.Flow
{
    /// <summary>Base of the diagram's collections; enumerating walks a copy, so items may be removed meanwhile.</summary>
    public abstract class FlowCollection : CollectionBase
    {
        internal readonly AddFlow Owner;

        internal FlowCollection(AddFlow oOwner)
        {
            Owner = oOwner;
        }

        internal void AddRaw(object oItem)
        {
            if (!InnerList.Contains(oItem))
                InnerList.Add(oItem);
        }

        internal void RemoveRaw(object oItem)
        {
            InnerList.Remove(oItem);
        }

        internal void ClearRaw()
        {
            InnerList.Clear();
        }

        internal bool ContainsRaw(object oItem)
        {
            return InnerList.Contains(oItem);
        }

        internal ArrayList Snapshot()
        {
            return new ArrayList(InnerList);
        }

        public new IEnumerator GetEnumerator()
        {
            return Snapshot().GetEnumerator();
        }
    }

    /// <summary>All nodes and links of the diagram, in the order they were added.</summary>
    public class ItemCollection : FlowCollection
    {
        internal ItemCollection(AddFlow oOwner) : base(oOwner) { }

        public Item this[int iIndex]
        {
            get { return (Item)InnerList[iIndex]; }
        }

        protected override void OnClear()
        {
            Owner.ClearAll();
        }
    }

    /// <summary>The nodes of the diagram.</summary>
    public class NodeCollection : FlowCollection
    {
        internal NodeCollection(AddFlow oOwner) : base(oOwner) { }

        public Node this[int iIndex]
        {
            get { return (Node)InnerList[iIndex]; }
        }

        /// <summary>Puts the node on the diagram.</summary>
        public Node Add(Node oNode)
        {
            Owner.AddNode(oNode);
            return oNode;
        }

        /// <summary>Removes every node, and so every link, from the diagram.</summary>
        protected override void OnClear()
        {
            Owner.ClearAll();
        }
    }

    /// <summary>The selected nodes and links.</summary>
    public class SelectedItemCollection : FlowCollection
    {
        internal SelectedItemCollection(AddFlow oOwner) : base(oOwner) { }

        public Item this[int iIndex]
        {
            get { return (Item)InnerList[iIndex]; }
        }

        protected override void OnClear()
        {
            foreach (Item oItem in Snapshot())
                oItem.SetSelectedFlag(false);
            Owner.Invalidate();
        }
    }
}
