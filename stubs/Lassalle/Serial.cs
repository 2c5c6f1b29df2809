// Stand-in for Lassalle XMLFlow (Lassalle.XMLFlow.Serial): saves an AddFlow diagram to XML and loads it back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using Lassalle.Flow;

namespace Lassalle.XMLFlow
{
    /// <summary>
    /// Writes every node (place, size, shape, colours, font, text, tag, url) and every link (its
    /// origin and destination nodes, colours, text, tag, url) of a diagram, and reads them back.
    /// </summary>
    public class Serial
    {
        /// <summary>Node read back from XML.</summary>
        public class MyNode : Node
        {
        }

        /// <summary>Link read back from XML.</summary>
        public class MyLink : Link
        {
        }

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        #region " Writing "

        /// <summary>Writes the diagram of oFlow to oWriter and flushes it.</summary>
        public static void FlowToXML(XmlWriter oWriter, AddFlow oFlow)
        {
            bool bDocument = oWriter.WriteState == WriteState.Start;
            if (bDocument)
                oWriter.WriteStartDocument();
            oWriter.WriteStartElement("AddFlow");
            oWriter.WriteAttributeString("Version", "1");

            Dictionary<Node, int> oIds = new Dictionary<Node, int>();
            foreach (Node oNode in oFlow.Nodes)
            {
                int iId = oIds.Count;
                oIds[oNode] = iId;
                RectangleF r = oNode.Rect;
                oWriter.WriteStartElement("Node");
                oWriter.WriteAttributeString("Id", iId.ToString(Inv));
                oWriter.WriteAttributeString("Left", r.X.ToString("R", Inv));
                oWriter.WriteAttributeString("Top", r.Y.ToString("R", Inv));
                oWriter.WriteAttributeString("Width", r.Width.ToString("R", Inv));
                oWriter.WriteAttributeString("Height", r.Height.ToString("R", Inv));
                oWriter.WriteAttributeString("Shape", (oNode.Shape == null ? ShapeStyle.Rectangle : oNode.Shape.Style).ToString());
                oWriter.WriteAttributeString("FillColor", ColorToText(oNode.FillColor));
                oWriter.WriteAttributeString("Gradient", oNode.Gradient ? "1" : "0");
                oWriter.WriteAttributeString("GradientColor", ColorToText(oNode.GradientColor));
                oWriter.WriteAttributeString("GradientMode", oNode.GradientMode.ToString());
                WriteItem(oWriter, oNode);
                oWriter.WriteEndElement();
            }
            foreach (Item oItem in oFlow.Items)
            {
                Link oLink = oItem as Link;
                if (oLink == null || oLink.Org == null || oLink.Dst == null
                    || !oIds.ContainsKey(oLink.Org) || !oIds.ContainsKey(oLink.Dst))
                    continue;
                oWriter.WriteStartElement("Link");
                oWriter.WriteAttributeString("Org", oIds[oLink.Org].ToString(Inv));
                oWriter.WriteAttributeString("Dst", oIds[oLink.Dst].ToString(Inv));
                oWriter.WriteAttributeString("OrientedText", oLink.OrientedText ? "1" : "0");
                oWriter.WriteAttributeString("Stretchable", oLink.Stretchable ? "1" : "0");
                WriteItem(oWriter, oLink);
                oWriter.WriteEndElement();
            }
            oWriter.WriteEndElement();
            if (bDocument)
                oWriter.WriteEndDocument();
            oWriter.Flush();
        }

        private static void WriteItem(XmlWriter oWriter, Item oItem)
        {
            oWriter.WriteAttributeString("TextColor", ColorToText(oItem.TextColor));
            oWriter.WriteAttributeString("DrawColor", ColorToText(oItem.DrawColor));
            oWriter.WriteAttributeString("DrawWidth", oItem.DrawWidth.ToString(Inv));
            oWriter.WriteAttributeString("DashStyle", oItem.DashStyle.ToString());
            if (oItem.Font != null)
            {
                oWriter.WriteAttributeString("FontName", string.IsNullOrEmpty(oItem.Font.OriginalFontName) ? oItem.Font.Name : oItem.Font.OriginalFontName);
                oWriter.WriteAttributeString("FontSize", oItem.Font.Size.ToString("R", Inv));
                oWriter.WriteAttributeString("FontStyle", ((int)oItem.Font.Style).ToString(Inv));
                oWriter.WriteAttributeString("FontUnit", oItem.Font.Unit.ToString());
            }
            if (oItem.Tag != null)
            {
                oWriter.WriteAttributeString("TagType", oItem.Tag.GetType().FullName);
                oWriter.WriteAttributeString("Tag", Convert.ToString(oItem.Tag, Inv));
            }
            oWriter.WriteElementString("Text", oItem.Text ?? "");
            oWriter.WriteElementString("Url", oItem.Url ?? "");
            oWriter.WriteElementString("Tooltip", oItem.Tooltip ?? "");
        }

        private static string ColorToText(Color c)
        {
            if (c.IsEmpty)
                return "";
            if (c.IsKnownColor)
                return c.Name;
            return "#" + c.ToArgb().ToString("X8", Inv);
        }

        #endregion

        #region " Reading "

        /// <summary>Replaces the diagram of oFlow by the one read from oReader.</summary>
        public static void XMLToFlow(XmlReader oReader, AddFlow oFlow)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(oReader);
            XmlElement oRoot = oDoc.DocumentElement;
            oFlow.Items.Clear();
            if (oRoot == null)
                return;

            Dictionary<string, Node> oById = new Dictionary<string, Node>();
            foreach (XmlElement oEl in oRoot.SelectNodes("Node"))
            {
                MyNode oNode = new MyNode();
                oNode.Rect = new RectangleF(Float(oEl, "Left"), Float(oEl, "Top"), Float(oEl, "Width"), Float(oEl, "Height"));
                oNode.Shape = new Shape(Enum<ShapeStyle>(oEl, "Shape", ShapeStyle.Rectangle));
                oNode.FillColor = TextToColor(oEl.GetAttribute("FillColor"));
                oNode.Gradient = oEl.GetAttribute("Gradient") == "1";
                oNode.GradientColor = TextToColor(oEl.GetAttribute("GradientColor"));
                oNode.GradientMode = Enum<LinearGradientMode>(oEl, "GradientMode", LinearGradientMode.Horizontal);
                ReadItem(oEl, oNode);
                oById[oEl.GetAttribute("Id")] = oNode;
                oFlow.Nodes.Add(oNode);
            }
            foreach (XmlElement oEl in oRoot.SelectNodes("Link"))
            {
                Node oOrg, oDst;
                if (!oById.TryGetValue(oEl.GetAttribute("Org"), out oOrg) || !oById.TryGetValue(oEl.GetAttribute("Dst"), out oDst))
                    continue;
                MyLink oLink = new MyLink();
                oLink.OrientedText = oEl.GetAttribute("OrientedText") == "1";
                oLink.Stretchable = oEl.GetAttribute("Stretchable") == "1";
                ReadItem(oEl, oLink);
                oOrg.Links.Add(oLink, oDst);
            }
            oFlow.LayoutChanged();
        }

        private static void ReadItem(XmlElement oEl, Item oItem)
        {
            oItem.TextColor = TextToColor(oEl.GetAttribute("TextColor"));
            oItem.DrawColor = TextToColor(oEl.GetAttribute("DrawColor"));
            int iWidth;
            if (int.TryParse(oEl.GetAttribute("DrawWidth"), NumberStyles.Integer, Inv, out iWidth))
                oItem.DrawWidth = iWidth;
            oItem.DashStyle = Enum<DashStyle>(oEl, "DashStyle", DashStyle.Solid);
            if (oEl.HasAttribute("FontName"))
            {
                int iStyle;
                int.TryParse(oEl.GetAttribute("FontStyle"), NumberStyles.Integer, Inv, out iStyle);
                oItem.Font = new Font(oEl.GetAttribute("FontName"), Float(oEl, "FontSize"), (FontStyle)iStyle,
                                      Enum<GraphicsUnit>(oEl, "FontUnit", GraphicsUnit.Point));
            }
            if (oEl.HasAttribute("TagType"))
            {
                string sTag = oEl.GetAttribute("Tag");
                Type oType = Type.GetType(oEl.GetAttribute("TagType"));
                try
                {
                    oItem.Tag = oType != null && oType != typeof(string) ? Convert.ChangeType(sTag, oType, Inv) : sTag;
                }
                catch (Exception)
                {
                    oItem.Tag = sTag;
                }
            }
            oItem.Text = Child(oEl, "Text");
            oItem.Url = Child(oEl, "Url");
            oItem.Tooltip = Child(oEl, "Tooltip");
        }

        private static string Child(XmlElement oEl, string sName)
        {
            XmlNode oChild = oEl.SelectSingleNode(sName);
            return oChild == null ? "" : oChild.InnerText;
        }

        private static float Float(XmlElement oEl, string sName)
        {
            float f;
            return float.TryParse(oEl.GetAttribute(sName), NumberStyles.Float, Inv, out f) ? f : 0f;
        }

        private static T Enum<T>(XmlElement oEl, string sName, T eDefault) where T : struct
        {
            T e;
            return System.Enum.TryParse(oEl.GetAttribute(sName), out e) ? e : eDefault;
        }

        private static Color TextToColor(string s)
        {
            if (string.IsNullOrEmpty(s))
                return Color.Empty;
            if (s.StartsWith("#"))
                return Color.FromArgb(int.Parse(s.Substring(1), NumberStyles.HexNumber, Inv));
            return Color.FromName(s);
        }

        #endregion
    }
}
