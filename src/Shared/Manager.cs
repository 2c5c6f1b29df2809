using System;
using System.IO;
using System.Xml;

namespace Shared
{
    /// <summary>
    /// Reads and writes small user settings in an XML file:
    /// &lt;Settings&gt;&lt;SECTION&gt;&lt;Item Key=".." Value=".."/&gt;&lt;/SECTION&gt;&lt;/Settings&gt;.
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Reads the value of a key of a section; "" when it is not there. 1 on success, -1 with the
        /// error in rsErr.
        /// </summary>
        public static int ReadData(string sSection, string sKey, ref string rsValue, string sFilePath, ref string rsErr)
        {
            try
            {
                rsValue = string.Empty;
                if (!File.Exists(sFilePath)) return 1;
                XmlDocument oDoc = new XmlDocument();
                oDoc.Load(sFilePath);
                XmlElement oItem = FindItem(oDoc, sSection, sKey);
                if (oItem != null) rsValue = oItem.GetAttribute("Value");
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Writes the value of a key of a section, creating the file when needed. 1 on success, -1
        /// with the error in rsErr.
        /// </summary>
        public static int WriteData(string sSection, string sKey, string sValue, string sFilePath, ref string rsErr)
        {
            try
            {
                XmlDocument oDoc = new XmlDocument();
                if (File.Exists(sFilePath)) oDoc.Load(sFilePath);
                if (oDoc.DocumentElement == null) oDoc.AppendChild(oDoc.CreateElement("Settings"));
                XmlElement oItem = FindItem(oDoc, sSection, sKey);
                if (oItem == null)
                {
                    XmlElement oSection = oDoc.DocumentElement[sSection];
                    if (oSection == null) oSection = (XmlElement)oDoc.DocumentElement.AppendChild(oDoc.CreateElement(sSection));
                    oItem = (XmlElement)oSection.AppendChild(oDoc.CreateElement("Item"));
                    oItem.SetAttribute("Key", sKey);
                }
                oItem.SetAttribute("Value", sValue ?? string.Empty);
                string sFolder = Path.GetDirectoryName(sFilePath);
                if (!string.IsNullOrEmpty(sFolder) && !Directory.Exists(sFolder)) Directory.CreateDirectory(sFolder);
                oDoc.Save(sFilePath);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        private static XmlElement FindItem(XmlDocument oDoc, string sSection, string sKey)
        {
            if (oDoc.DocumentElement == null) return null;
            XmlElement oSection = oDoc.DocumentElement[sSection];
            if (oSection == null) return null;
            foreach (XmlNode oNode in oSection.ChildNodes)
            {
                XmlElement oItem = oNode as XmlElement;
                if (oItem != null && oItem.GetAttribute("Key") == sKey) return oItem;
            }
            return null;
        }
    }

    /// <summary>Visual style of forms.</summary>
    public static class WidowsXP
    {
        /// <summary>
        /// Gives the form the system's visual style. The program enables visual styles at start, so
        /// the form has it already.
        /// </summary>
        public static void XPVisualize(System.Windows.Forms.Form oForm)
        {
        }
    }

    /// <summary>Modules of the product.</summary>
    public enum NucleusModules { DOCUMENT = 1, TASK = 2, PART = 3, WORKFLOW = 4, MAIL = 5 }
}
