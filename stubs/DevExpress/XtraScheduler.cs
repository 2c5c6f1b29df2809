// Stand-in for DevExpress XtraScheduler (+ .UI, .Drawing; namespaces imported by the code; minimal types).
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    /// <summary>Scheduler control (no scheduling view here).</summary>
    public class SchedulerControl : Control
    {
    }
}

namespace DevExpress.XtraScheduler.UI
{
    public class AppointmentForm : Form
    {
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    public class SchedulerViewInfoBase
    {
    }
}
