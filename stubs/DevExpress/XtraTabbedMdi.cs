// Stand-in for DevExpress XtraTabbedMdi (namespace imported by the code; minimal type).
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTabbedMdi
{
    /// <summary>Tabbed MDI manager (MDI children stay ordinary windows).</summary>
    public class XtraTabbedMdiManager : Component
    {
        public Form MdiParent { get; set; }
    }
}
