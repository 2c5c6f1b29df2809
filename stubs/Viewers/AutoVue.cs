// Stand-in for the AutoVue and JVue document viewers (AutoVueLib, AutoVue): shows the file name, no rendering.
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AutoVueLib
{
    /// <summary>Viewer control: shows the name of the file set in SRC.</summary>
    public class AutoVueX : Control
    {
        private string msSrc = "";

        public AutoVueX()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.White;
        }

        /// <summary>Path of the document shown.</summary>
        public string SRC
        {
            get { return msSrc; }
            set { msSrc = value ?? ""; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string sText = msSrc.Length == 0 ? "" : Path.GetFileName(msSrc) + "\r\n" + msSrc;
            using (StringFormat oFormat = new StringFormat())
            using (Brush oBrush = new SolidBrush(ForeColor))
            {
                oFormat.Alignment = StringAlignment.Center;
                oFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(sText, Font, oBrush, ClientRectangle, oFormat);
            }
        }
    }
}

namespace AutoVue
{
    /// <summary>Preview form hosting the viewer control.</summary>
    public class frmPreviewJvue : Form
    {
        private readonly AutoVueLib.AutoVueX moViewer = new AutoVueLib.AutoVueX();

        public frmPreviewJvue()
        {
            Name = "frmPreviewJvue";
            Text = "Preview";
            moViewer.Dock = DockStyle.Fill;
            Controls.Add(moViewer);
        }

        /// <summary>Shows the given document.</summary>
        public void DisplayFile(string sFilePath)
        {
            moViewer.SRC = sFilePath;
        }
    }
}
