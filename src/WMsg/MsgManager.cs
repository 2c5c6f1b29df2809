using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace WMsg
{
    /// <summary>
    /// The texts of the program's messages and captions by key (M_nnnn). The catalogue is
    /// Messages.xml, embedded in the program as the resource "WMsg.Messages.xml":
    /// &lt;Messages&gt;&lt;Message Key="M_1"&gt;text&lt;/Message&gt;...&lt;/Messages&gt;.
    /// </summary>
    public static class MsgManager
    {
        #region Types
        /// <summary>Message keys used through their code.</summary>
        public enum MessageCodes { M_8511, M_8512 }
        #endregion

        #region Fields
        private static readonly object oLock = new object();
        private static Dictionary<string, string> dMessages;
        #endregion

        #region Public
        /// <summary>The text of a message; the key itself when the catalogue has no such message.</summary>
        public static string GetMessage(string sKey)
        {
            string sText;
            if (sKey != null && Catalogue.TryGetValue(sKey, out sText)) return sText;
            return sKey ?? string.Empty;
        }

        /// <summary>The text of a caption; the key itself when the catalogue has no such caption.</summary>
        public static string GetCaptions(string sKey)
        {
            return GetMessage(sKey);
        }
        #endregion

        #region Catalogue
        private static Dictionary<string, string> Catalogue
        {
            get
            {
                lock (oLock)
                {
                    if (dMessages == null) dMessages = Load();
                    return dMessages;
                }
            }
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> dResult = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (Stream oStream = typeof(MsgManager).Assembly.GetManifestResourceStream("WMsg.Messages.xml"))
                {
                    if (oStream == null) return dResult;
                    XmlDocument oDoc = new XmlDocument();
                    oDoc.Load(oStream);
                    foreach (XmlNode oNode in oDoc.SelectNodes("/Messages/Message"))
                    {
                        XmlElement oMsg = (XmlElement)oNode;
                        string sKey = oMsg.GetAttribute("Key");
                        if (sKey.Length > 0) dResult[sKey] = oMsg.InnerText.Replace("\\n", "\n");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Message catalogue not readable: " + ex.Message);
            }
            return dResult;
        }
        #endregion
    }
}
