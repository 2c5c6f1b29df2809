// Stand-in for DevExpress XtraPrinting (namespace imported by the code; minimal type).
using System.ComponentModel;

namespace DevExpress.XtraPrinting
{
    /// <summary>Printing system component (printing is not supported here).</summary>
    public class PrintingSystem : Component
    {
    }
}
