// Stand-in for Lassalle PrnFlow (Lassalle.PrnFlow): prints an AddFlow diagram through System.Drawing.Printing.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Lassalle.Flow;

namespace Lassalle.PrnFlow
{
    /// <summary>Print preview of a diagram, scaled to fit one page.</summary>
    public class PrnFlow
    {
        private readonly AddFlow moFlow;

        public PrnFlow(AddFlow oFlow)
        {
            moFlow = oFlow;
        }

        /// <summary>Shows the diagram in a print preview, from which it can be printed.</summary>
        public void Preview()
        {
            using (PrintDocument oDoc = new PrintDocument())
            using (PrintPreviewDialog oDlg = new PrintPreviewDialog())
            {
                oDoc.PrintPage += PrintPage;
                oDlg.Document = oDoc;
                oDlg.ShowDialog();
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            RectangleF oBounds = moFlow.DiagramBounds();
            Rectangle oPage = e.MarginBounds;
            float fScale = 1f;
            if (oBounds.Width > 0 && oBounds.Height > 0)
                fScale = Math.Min(1f, Math.Min(oPage.Width / oBounds.Width, oPage.Height / oBounds.Height));
            e.Graphics.TranslateTransform(oPage.Left, oPage.Top);
            e.Graphics.ScaleTransform(fScale, fScale);
            moFlow.Draw(e.Graphics);
            e.HasMorePages = false;
        }
    }
}
