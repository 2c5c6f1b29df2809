// Stand-in for Lassalle AddFlow items (Item, Node, Link and their shape, shadow and zoom values).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Lassalle.Flow
{
    /// <summary>Shapes a node can be drawn with.</summary>
    public enum ShapeStyle
    {
        Rectangle,
        RoundRectangle,
        RoundedRectangle,
        Ellipse,
        Parallelogram
    }

    /// <summary>Side on which a shadow is cast.</summary>
    public enum ShadowStyle
    {
        None,
        BottomRight
    }

    /// <summary>Shape of a node.</summary>
    public class Shape
    {
        public ShapeStyle Style { get; set; }

        public Shape()
        {
            Style = ShapeStyle.Rectangle;
        }

        public Shape(ShapeStyle eStyle)
        {
            Style = eStyle;
        }
    }

    /// <summary>Shadow of a node.</summary>
    public class Shadow
    {
        public ShadowStyle Style { get; set; }
        public Color Color { get; set; }
        public Size Size { get; set; }

        public Shadow(ShadowStyle eStyle, Color oColor, Size oSize)
        {
            Style = eStyle;
            Color = oColor;
            Size = oSize;
        }
    }

    /// <summary>Horizontal and vertical scale of the diagram.</summary>
    public class Zoom
    {
        public float X { get; set; }
        public float Y { get; set; }

        public Zoom(float fX, float fY)
        {
            X = fX;
            Y = fY;
        }
    }

    /// <summary>Background grid of the diagram.</summary>
    public class Grid
    {
        internal AddFlow Owner;
        private bool mbDraw;

        public bool Draw
        {
            get { return mbDraw; }
            set { mbDraw = value; if (Owner != null) Owner.Invalidate(); }
        }

        public Size Size { get; set; } = new Size(16, 16);
    }

    /// <summary>Base of nodes and links: text, tag, url, colours and selection.</summary>
    public abstract class Item
    {
        internal AddFlow Owner;
        private bool mbSelected;

        private string msText = "";

        public string Text { get { return msText; } set { msText = value; Touch(); } }
        public object Tag { get; set; }
        public string Url { get; set; } = "";
        public string Tooltip { get; set; } = "";
        private Font moFont;
        private Color mcTextColor = Color.Black;
        private Color mcDrawColor = Color.Black;
        private int miDrawWidth = 1;
        // Which look values were set on the item itself; the others come from the diagram's defaults.
        internal bool FontSet, TextColorSet, DrawColorSet, DrawWidthSet;

        public Font Font { get { return moFont; } set { moFont = value; FontSet = true; Touch(); } }
        public Color TextColor { get { return mcTextColor; } set { mcTextColor = value; TextColorSet = true; Touch(); } }
        public Color DrawColor { get { return mcDrawColor; } set { mcDrawColor = value; DrawColorSet = true; Touch(); } }
        public int DrawWidth { get { return miDrawWidth; } set { miDrawWidth = value; DrawWidthSet = true; Touch(); } }

        /// <summary>Repaints the diagram after a change of the item.</summary>
        internal void Touch()
        {
            if (Owner != null)
                Owner.Invalidate();
        }

        /// <summary>Gives the values not set on this item those of the default item.</summary>
        internal virtual void TakeDefaults(Item oDef)
        {
            if (!FontSet && oDef.moFont != null) moFont = oDef.moFont;
            if (!TextColorSet) mcTextColor = oDef.mcTextColor;
            if (!DrawColorSet) mcDrawColor = oDef.mcDrawColor;
            if (!DrawWidthSet) miDrawWidth = oDef.miDrawWidth;
        }
        public DashStyle DashStyle { get; set; } = DashStyle.Solid;

        public bool Selected
        {
            get { return mbSelected; }
            set
            {
                if (Owner != null)
                    Owner.SetSelected(this, value);
                else
                    mbSelected = value;
            }
        }

        internal void SetSelectedFlag(bool bValue)
        {
            mbSelected = bValue;
        }

        /// <summary>Removes the item from its diagram (a node takes its links with it).</summary>
        public abstract void Remove();
    }

    /// <summary>A box of the diagram.</summary>
    public class Node : Item
    {
        private RectangleF mRect = new RectangleF(0, 0, 100, 100);
        internal readonly ArrayList OutList = new ArrayList();
        internal readonly ArrayList InList = new ArrayList();

        private Color mcFillColor = Color.White;
        private bool mbFillColorSet;

        public Color FillColor { get { return mcFillColor; } set { mcFillColor = value; mbFillColorSet = true; Touch(); } }
        public Color GradientColor { get; set; } = Color.White;
        public bool Gradient { get; set; }
        public LinearGradientMode GradientMode { get; set; } = LinearGradientMode.Horizontal;
        public Shape Shape { get; set; } = new Shape();

        public Node()
        {
        }

        public Node(float fLeft, float fTop, float fWidth, float fHeight)
        {
            mRect = new RectangleF(fLeft, fTop, fWidth, fHeight);
        }

        public PointF Location
        {
            get { return mRect.Location; }
            set { mRect.Location = value; Changed(); }
        }

        public SizeF Size
        {
            get { return mRect.Size; }
            set { mRect.Size = value; Changed(); }
        }

        public RectangleF Rect
        {
            get { return mRect; }
            set { mRect = value; Changed(); }
        }

        /// <summary>All links of the node; Add(link, dst) draws a new link from this node.</summary>
        public NodeLinkCollection Links
        {
            get { return new NodeLinkCollection(this); }
        }

        /// <summary>Links leaving this node.</summary>
        public LinkList OutLinks
        {
            get { return new LinkList(OutList); }
        }

        /// <summary>Links arriving at this node.</summary>
        public LinkList InLinks
        {
            get { return new LinkList(InList); }
        }

        internal override void TakeDefaults(Item oDef)
        {
            base.TakeDefaults(oDef);
            Node oDefNode = oDef as Node;
            if (oDefNode != null && !mbFillColorSet)
                mcFillColor = oDefNode.mcFillColor;
        }

        private void Changed()
        {
            if (Owner != null)
                Owner.LayoutChanged();
        }

        public override void Remove()
        {
            if (Owner != null)
                Owner.RemoveNode(this);
        }
    }

    /// <summary>An arrow between two nodes.</summary>
    public class Link : Item
    {
        public Node Org { get; internal set; }
        public Node Dst { get; internal set; }
        public bool OrientedText { get; set; }
        public bool Stretchable { get; set; }

        public Link()
        {
        }

        public override void Remove()
        {
            if (Owner != null)
                Owner.RemoveLink(this);
            else
                AddFlow.Detach(this);
        }
    }

    /// <summary>Read-only list of links (enumerates a copy, so links may be removed meanwhile).</summary>
    public class LinkList : IEnumerable
    {
        private readonly ArrayList moList;

        internal LinkList(ArrayList oList)
        {
            moList = oList;
        }

        public int Count { get { return moList.Count; } }

        public Link this[int iIndex] { get { return (Link)moList[iIndex]; } }

        public IEnumerator GetEnumerator()
        {
            return new ArrayList(moList).GetEnumerator();
        }
    }

    /// <summary>All links of a node, incoming and outgoing.</summary>
    public class NodeLinkCollection : IEnumerable
    {
        private readonly Node moNode;

        internal NodeLinkCollection(Node oNode)
        {
            moNode = oNode;
        }

        private ArrayList All()
        {
            ArrayList oAll = new ArrayList(moNode.OutList);
            foreach (Link oLink in moNode.InList)
                if (!oAll.Contains(oLink))
                    oAll.Add(oLink);
            return oAll;
        }

        public int Count { get { return All().Count; } }

        public Link this[int iIndex] { get { return (Link)All()[iIndex]; } }

        /// <summary>Adds oLink going from this node to oDst.</summary>
        public Link Add(Link oLink, Node oDst)
        {
            oLink.Org = moNode;
            oLink.Dst = oDst;
            moNode.OutList.Add(oLink);
            oDst.InList.Add(oLink);
            AddFlow oFlow = moNode.Owner ?? oDst.Owner;
            if (oFlow != null)
                oFlow.RegisterLink(oLink);
            return oLink;
        }

        public IEnumerator GetEnumerator()
        {
            return All().GetEnumerator();
        }
    }
}
