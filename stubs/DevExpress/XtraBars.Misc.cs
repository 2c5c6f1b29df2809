// Stand-in for DevExpress XtraBars.Docking and XtraBars.Helpers (namespaces imported by the code; minimal types).
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>Dock manager (no docking behaviour of its own).</summary>
    public class DockManager : Component
    {
        public Control Form { get; set; }
    }

    /// <summary>Dockable panel: a plain panel.</summary>
    [ToolboxItem(false)]
    public class DockPanel : Panel
    {
    }
}

namespace DevExpress.XtraBars.Helpers
{
    /// <summary>Skin helper (skins are not supported; accepted, no effect).</summary>
    public static class SkinHelper
    {
        public static void InitSkinGallery(object gallery) { }
    }
}
