// Stand-in for DevExpress XtraLayout (LayoutControl and its items; .Utils, .Customization): a plain Panel and designer components.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>Layout control: a plain panel holding the laid-out controls.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        public LayoutControlGroup Root { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Base of the layout items (designer settings accepted).</summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string CustomizationFormText { get; set; } = string.Empty;
        public System.Drawing.Point Location { get; set; }
        public System.Drawing.Size Size { get; set; }
        public bool TextVisible { get; set; } = true;
        public DevExpress.XtraLayout.Utils.LayoutVisibility Visibility { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public bool EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public void AddItem(BaseLayoutItem item) { }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout.Customization
{
    /// <summary>Layout customization form (not supported; the type only).</summary>
    public class CustomizationForm : Form
    {
    }
}
