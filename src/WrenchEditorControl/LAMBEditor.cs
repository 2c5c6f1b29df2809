using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WrenchEditorControl
{
    /// <summary>
    /// Font sizes of the editor, as HTML font sizes (NA keeps the control's font).
    /// </summary>
    public enum FontSize
    {
        NA = 0,
        Two = 2,
        Medium = 3
    }

    /// <summary>
    /// Editor of mail texts kept as HTML. The text is edited as plain text: DocumentText gives
    /// it as an HTML document (line breaks as &lt;br&gt;, special characters escaped) and takes
    /// an HTML document or fragment, whose markup is reduced to text. URI loads a document
    /// from a file.
    /// </summary>
    public class LAMBEditor : UserControl
    {
        #region Member Variables
        private RichTextBox rtbEditor;
        private string sUri = null;
        private FontSize eFontSize = FontSize.NA;
        private string sFontName = null;
        private Color oBackColor = SystemColors.Window;
        #endregion

        #region Constructor
        /// <summary>
        /// LAMBEditor constructor.
        /// </summary>
        public LAMBEditor()
        {
            rtbEditor = new RichTextBox();
            rtbEditor.Dock = DockStyle.Fill;
            rtbEditor.BorderStyle = BorderStyle.None;
            rtbEditor.DetectUrls = false;
            rtbEditor.AcceptsTab = true;
            rtbEditor.Click += new EventHandler(rtbEditor_Click);
            this.Controls.Add(rtbEditor);
            this.BorderStyle = BorderStyle.FixedSingle;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text as an HTML document; set with HTML (or plain text).
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        public string DocumentText
        {
            get { return TextToHtml(rtbEditor.Text); }
            set { rtbEditor.Text = HtmlToText(value); }
        }

        /// <summary>
        /// File the document is loaded from; setting it loads the file (null or a missing file
        /// clears the editor).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string URI
        {
            get { return sUri; }
            set
            {
                sUri = value;
                string sPath = value == null ? null : value.Replace('\\', Path.DirectorySeparatorChar);
                if (!string.IsNullOrEmpty(sPath) && File.Exists(sPath))
                    DocumentText = File.ReadAllText(sPath);
                else if (!string.IsNullOrEmpty(value) && File.Exists(value))
                    DocumentText = File.ReadAllText(value);
                else
                    rtbEditor.Text = string.Empty;
            }
        }

        /// <summary>
        /// Background colour asked for the editor. The text area is a page whose background stays
        /// the window colour, so a value equal to the text colour leaves the text readable.
        /// </summary>
        public Color EditorBackColor
        {
            get { return oBackColor; }
            set { oBackColor = value; }
        }

        /// <summary>Colour of the text.</summary>
        public Color EditorForeColor
        {
            get { return rtbEditor.ForeColor; }
            set { rtbEditor.ForeColor = value; }
        }

        /// <summary>Font family of the text (null keeps the control's font).</summary>
        [DefaultValue(null)]
        public string FontName
        {
            get { return sFontName; }
            set { sFontName = value; ApplyFont(); }
        }

        /// <summary>Font size of the text.</summary>
        [DefaultValue(FontSize.NA)]
        public FontSize FontSize
        {
            get { return eFontSize; }
            set { eFontSize = value; ApplyFont(); }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Inserts an HTML fragment (as its text) at the caret, replacing the selection.
        /// </summary>
        public void InsertTextAtPosition(string sHtml)
        {
            string sText = HtmlToText(sHtml);
            int iStart = rtbEditor.SelectionStart;
            rtbEditor.SelectedText = sText;
            rtbEditor.SelectionStart = iStart + sText.Length;
            rtbEditor.SelectionLength = 0;
            rtbEditor.Focus();
        }
        #endregion

        #region Private Functions
        private void rtbEditor_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void ApplyFont()
        {
            float fSize = eFontSize == FontSize.NA ? this.Font.Size : HtmlFontPoints(eFontSize);
            string sFamily = string.IsNullOrEmpty(sFontName) ? this.Font.FontFamily.Name : sFontName;
            try
            {
                rtbEditor.Font = new Font(sFamily, fSize);
            }
            catch (ArgumentException)
            {
                rtbEditor.Font = new Font(this.Font.FontFamily, fSize);
            }
        }

        /// <summary>Point size of an HTML font size.</summary>
        private static float HtmlFontPoints(FontSize eSize)
        {
            switch (eSize)
            {
                case FontSize.Two: return 10f;
                case FontSize.Medium: return 12f;
                default: return 8.25f;
            }
        }

        /// <summary>
        /// The text as an HTML document.
        /// </summary>
        private static string TextToHtml(string sText)
        {
            if (string.IsNullOrEmpty(sText)) return string.Empty;
            StringBuilder sb = new StringBuilder();
            sb.Append("<html><body>");
            string sEscaped = sText.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
            sb.Append(sEscaped.Replace("\r\n", "\n").Replace("\n", "<br>"));
            sb.Append("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// The text of an HTML document or fragment: the body only, line breaks for br, p, div
        /// and table rows, markup removed, entities decoded ("&amp;lt" without ";" too).
        /// Text without markup is kept as it is.
        /// </summary>
        private static string HtmlToText(string sHtml)
        {
            if (string.IsNullOrEmpty(sHtml)) return string.Empty;
            string s = sHtml;
            bool bHtml = Regex.IsMatch(s, @"<\s*/?\s*[A-Za-z!][^<>]*>") || Regex.IsMatch(s, @"&[A-Za-z#][A-Za-z0-9]*;?");
            if (!bHtml) return s;

            Match oBody = Regex.Match(s, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (oBody.Success) s = oBody.Groups[1].Value;
            s = Regex.Replace(s, @"<(script|style|head)[^>]*>.*?</\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"\r?\n", " ");
            s = Regex.Replace(s, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<\s*/\s*(p|div|tr|li|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^<>]*>", string.Empty);
            s = Regex.Replace(s, @"&(lt|gt|amp|quot|nbsp)(?!;)", "&$1;", RegexOptions.IgnoreCase);
            s = WebUtility.HtmlDecode(s).Replace('\u00A0', ' ');
            return s.TrimEnd('\n').Replace("\n", Environment.NewLine);
        }
        #endregion
    }
}
