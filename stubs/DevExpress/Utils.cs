// Stand-in for DevExpress Utils (appearance, format info, tooltips): plain WinForms replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Three-state option value.</summary>
    public enum DefaultBoolean { True, False, Default }

    /// <summary>Horizontal text alignment.</summary>
    public enum HorzAlignment { Default, Near, Center, Far }

    /// <summary>Vertical text alignment.</summary>
    public enum VertAlignment { Default, Top, Center, Bottom }

    /// <summary>Kind of formatting applied to a value.</summary>
    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>Which appearance settings are in effect.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Text alignment settings.</summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>Colours and font of an element.</summary>
    public class AppearanceObject
    {
        private Font oFont;
        private readonly AppearanceOptions oOptions = new AppearanceOptions();
        private readonly TextOptions oTextOptions = new TextOptions();

        public AppearanceObject() { }

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }

        public Font Font
        {
            get { return oFont ?? Control.DefaultFont; }
            set { oFont = value; }
        }

        public AppearanceOptions Options { get { return oOptions; } }
        public TextOptions TextOptions { get { return oTextOptions; } }

        /// <summary>Draws the text in the rectangle with this appearance's font and fore colour.</summary>
        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            if (cache == null || cache.Graphics == null) return;
            Color cFore = ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor;
            // Vertical alignment is always centred and overlong text always ends in an ellipsis in
            // this stub, whereas the DevExpress AppearanceObject takes vertical alignment,
            // wrapping and trimming from its TextOptions, of which this stub keeps only
            // HAlignment.
            TextFormatFlags eFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            if (TextOptions.HAlignment == HorzAlignment.Center) eFlags |= TextFormatFlags.HorizontalCenter;
            else if (TextOptions.HAlignment == HorzAlignment.Far) eFlags |= TextFormatFlags.Right;
            TextRenderer.DrawText(cache.Graphics, text ?? string.Empty, Font, bounds, cFore, eFlags);
        }
    }

    /// <summary>Formatting of a displayed value.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        /// <summary>Returns the value as text using FormatString.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
            {
                try { return string.Format("{0:" + FormatString + "}", value); }
                catch (FormatException) { }
            }
            return value.ToString();
        }
    }

    #region Super tooltips
    /// <summary>Base of a super tooltip item.</summary>
    public class BaseToolTipItem
    {
        public string Text { get; set; } = string.Empty;
    }

    /// <summary>Title line of a super tooltip.</summary>
    public class ToolTipTitleItem : BaseToolTipItem { }

    /// <summary>Text line of a super tooltip.</summary>
    public class ToolTipItem : BaseToolTipItem { }

    /// <summary>Items of a super tooltip.</summary>
    public class ToolTipItemCollection : List<BaseToolTipItem> { }

    /// <summary>A tooltip made of title and text items.</summary>
    public class SuperToolTip
    {
        private readonly ToolTipItemCollection oItems = new ToolTipItemCollection();
        public ToolTipItemCollection Items { get { return oItems; } }

        /// <summary>The item texts joined by new lines.</summary>
        public override string ToString()
        {
            List<string> lst = new List<string>();
            foreach (BaseToolTipItem o in oItems) if (!string.IsNullOrEmpty(o.Text)) lst.Add(o.Text);
            return string.Join(Environment.NewLine, lst.ToArray());
        }
    }
    #endregion

    #region ToolTipController
    /// <summary>What to show as a tooltip for an object.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object @object, string text) { Object = @object; Text = text; }
        public object Object { get; set; }
        public string Text { get; set; }
    }

    /// <summary>Arguments of ToolTipController.GetActiveObjectInfo.</summary>
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, ToolTipControlInfo info, Point controlMousePosition)
        {
            SelectedControl = control; Info = info; ControlMousePosition = controlMousePosition;
        }
        public Control SelectedControl { get; private set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; private set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows tooltips for client controls, asking the handler of GetActiveObjectInfo what to show.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip oToolTip = new ToolTip();
        private readonly List<Control> lstControls = new List<Control>();
        private readonly Dictionary<Control, string> dictTexts = new Dictionary<Control, string>();
        private object oLastObject;
        private string sLastText;

        public ToolTipController() { }
        public ToolTipController(IContainer container) : this() { if (container != null) container.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>How long a tooltip stays visible, in milliseconds.</summary>
        public int AutoPopDelay { get; set; } = 5000;

        /// <summary>Sets the fixed tooltip text of a control (used when GetActiveObjectInfo gives none).</summary>
        public void SetToolTip(Control control, string text)
        {
            if (control == null) return;
            if (string.IsNullOrEmpty(text)) dictTexts.Remove(control);
            else dictTexts[control] = text;
            AddClientControl(control);
        }


        /// <summary>Starts showing tooltips for the control.</summary>
        public void AddClientControl(Control control)
        {
            if (control == null || lstControls.Contains(control)) return;
            lstControls.Add(control);
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
        }

        /// <summary>Stops showing tooltips for the control.</summary>
        public void RemoveClientControl(Control control)
        {
            if (control == null || !lstControls.Remove(control)) return;
            dictTexts.Remove(control);
            control.MouseMove -= Control_MouseMove;
            control.MouseLeave -= Control_MouseLeave;
            oToolTip.SetToolTip(control, null);
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Control oControl = (Control)sender;
            ToolTipControlInfo oInfo = null;
            if (GetActiveObjectInfo != null)
            {
                ToolTipControllerGetActiveObjectInfoEventArgs oArgs = new ToolTipControllerGetActiveObjectInfoEventArgs(oControl, null, e.Location);
                GetActiveObjectInfo(this, oArgs);
                oInfo = oArgs.Info;
            }
            if (oInfo == null && dictTexts.ContainsKey(oControl)) oInfo = new ToolTipControlInfo(oControl, dictTexts[oControl]);
            if (oInfo == null || string.IsNullOrEmpty(oInfo.Text))
            {
                if (sLastText != null) { oToolTip.Hide(oControl); oLastObject = null; sLastText = null; }
                return;
            }
            if (Equals(oInfo.Object, oLastObject) && oInfo.Text == sLastText) return;
            oLastObject = oInfo.Object; sLastText = oInfo.Text;
            // The tooltip is shown at once on the mouse move that changes its text, with no
            // initial delay, whereas the DevExpress controller waits for its InitialDelay before
            // showing it.
            oToolTip.Show(oInfo.Text, oControl, e.Location.X + 12, e.Location.Y + 18, AutoPopDelay > 0 ? AutoPopDelay : 5000);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            oToolTip.Hide((Control)sender);
            oLastObject = null; sLastText = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { foreach (Control c in lstControls.ToArray()) RemoveClientControl(c); oToolTip.Dispose(); }
            base.Dispose(disposing);
        }
    }
    #endregion
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps the Graphics of a custom draw event.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public GraphicsCache(System.Windows.Forms.PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; private set; }
        /// <summary>
        /// Dispose does nothing in this stub, while the DevExpress GraphicsCache releases the pens,
        /// brushes and other drawing objects it caches.
        /// </summary>
        public void Dispose() { }
    }
}
