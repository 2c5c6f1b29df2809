// Stand-in for DevExpress XtraVerticalGrid (+ .ViewInfo; namespaces imported by the code; minimal types).
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>Vertical grid control (no rows view here).</summary>
    public class VGridControl : Control
    {
    }
}

namespace DevExpress.XtraVerticalGrid.ViewInfo
{
    public class VGridHitInfo
    {
    }
}
