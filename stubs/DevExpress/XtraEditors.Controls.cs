// Stand-in for DevExpress XtraEditors (editor buttons, combo/radio/checked list items, editor enums): plain WinForms replacement.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    #region Enums
    /// <summary>Predefined kinds of editor buttons.</summary>
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Minus, Plus, OK, Delete, Undo, Redo, Search, Clear, SpinUp, SpinDown, SpinRight, SpinLeft, DropDown }

    /// <summary>When a popup editor opens its drop-down.</summary>
    public enum ShowDropDown { SingleClick, DoubleClick, Never }

    /// <summary>How the text box part of an editor may be used.</summary>
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>Border styles.</summary>
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    /// <summary>When EditValueChanged is raised.</summary>
    public enum EditValueChangedFiringMode { Default, Buffered }
    #endregion

    #region Editor buttons
    /// <summary>A button shown in a button edit.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; Visible = true; Enabled = true; }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = string.Empty;
        public bool Visible { get; set; }
        public bool Enabled { get; set; }

        /// <summary>Text drawn on the button for its kind.</summary>
        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.DropDown: return "v";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "^";
                    case ButtonPredefines.Left: case ButtonPredefines.SpinLeft: return "<";
                    case ButtonPredefines.Right: case ButtonPredefines.SpinRight: return ">";
                    default: return "...";
                }
            }
        }
    }

    /// <summary>Buttons of a button edit.</summary>
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;

        public void AddRange(EditorButton[] buttons)
        {
            if (buttons == null) return;
            foreach (EditorButton b in buttons) Add(b);
        }

        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); OnChanged(); }
        private void OnChanged() { if (CollectionChanged != null) CollectionChanged(this, EventArgs.Empty); }
    }

    /// <summary>Arguments of ButtonClick / ButtonPressed.</summary>
    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    #endregion

    #region Combo box items
    /// <summary>Items of a combo box editor.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler CollectionChanged;

        public void AddRange(object[] items)
        {
            if (items == null) return;
            foreach (object o in items) Add(o);
        }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); OnChanged(); }
        private void OnChanged() { if (CollectionChanged != null) CollectionChanged(this, EventArgs.Empty); }
    }

    /// <summary>An item with a description, a value and an image index.</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description; Value = value; ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString() { return Description ?? string.Empty; }
    }

    /// <summary>Items of an image combo box.</summary>
    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public event EventHandler CollectionChanged;

        public void AddRange(ImageComboBoxItem[] items)
        {
            if (items == null) return;
            foreach (ImageComboBoxItem o in items) Add(o);
        }

        /// <summary>The first item whose value equals the given one, or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem o in this)
                if (ValuesEqual(o.Value, value)) return o;
            return null;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || a == DBNull.Value) return b == null || b == DBNull.Value;
            if (b == null || b == DBNull.Value) return false;
            if (a.Equals(b)) return true;
            // When Equals fails, the ToString texts are compared, so the int 1 and the string "1"
            // match here. In DevExpress an image combo box finds an item only when its Value
            // equals the edit value, type included.
            return string.Equals(a.ToString(), b.ToString(), StringComparison.Ordinal);
        }

        protected override void InsertItem(int index, ImageComboBoxItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void SetItem(int index, ImageComboBoxItem item) { base.SetItem(index, item); OnChanged(); }
        private void OnChanged() { if (CollectionChanged != null) CollectionChanged(this, EventArgs.Empty); }
    }
    #endregion

    #region Checked list items
    /// <summary>An item of a checked list.</summary>
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }

        private CheckState eCheckState;

        public object Value { get; set; }
        public string Description { get; set; }

        public CheckState CheckState
        {
            get { return eCheckState; }
            set
            {
                if (eCheckState == value) return;
                eCheckState = value;
                if (Owner != null) Owner.OnItemChanged();
            }
        }

        internal CheckedListBoxItemCollection Owner { get; set; }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Description)) return Description;
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    /// <summary>Items of a checked list.</summary>
    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        /// <summary>Raised when items are added or removed or an item's check state changes.</summary>
        public event EventHandler ItemsChanged;

        internal void OnItemChanged() { if (ItemsChanged != null) ItemsChanged(this, EventArgs.Empty); }

        protected override void InsertItem(int index, CheckedListBoxItem item) { base.InsertItem(index, item); if (item != null) item.Owner = this; OnItemChanged(); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); OnItemChanged(); }
        protected override void ClearItems() { foreach (CheckedListBoxItem o in this) o.Owner = null; base.ClearItems(); OnItemChanged(); }
        protected override void SetItem(int index, CheckedListBoxItem item) { base.SetItem(index, item); if (item != null) item.Owner = this; OnItemChanged(); }

        public void AddRange(CheckedListBoxItem[] items)
        {
            if (items == null) return;
            foreach (CheckedListBoxItem o in items) Add(o);
        }

        /// <summary>Values of the checked items, in list order.</summary>
        public List<object> GetCheckedValues()
        {
            List<object> lst = new List<object>();
            foreach (CheckedListBoxItem o in this) if (o.CheckState == CheckState.Checked) lst.Add(o.Value);
            return lst;
        }
    }
    #endregion

    #region Radio group items
    /// <summary>An item of a radio group.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; Enabled = true; }

        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }

        public override string ToString() { return Description ?? string.Empty; }
    }

    /// <summary>Items of a radio group.</summary>
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items)
        {
            if (items == null) return;
            foreach (RadioGroupItem o in items) Add(o);
        }
    }
    #endregion
}
