// Stand-in for DevExpress XtraPivotGrid (namespace imported by the code; minimal type).
using System.Windows.Forms;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>Pivot grid control (no pivot view here).</summary>
    public class PivotGridControl : Control
    {
    }
}
