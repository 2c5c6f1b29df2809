// Stand-in for DevExpress XtraEditors (BaseEdit and the editors, XtraForm, SimpleButton): plain WinForms replacement.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    #region Forms
    /// <summary>Form base class.</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>User control base class.</summary>
    public class XtraUserControl : UserControl
    {
    }

    /// <summary>A push button.</summary>
    public class SimpleButton : Button
    {
    }

    /// <summary>A button that opens its DropDownControl (a popup container or context menu) below itself.</summary>
    public class DropDownButton : SimpleButton
    {
        /// <summary>The popup shown on click: a ContextMenuStrip or any object with a ShowPopup(Point) method.</summary>
        public object DropDownControl { get; set; }

        /// <summary>
        /// Any click on this stub opens the drop-down. In DevExpress, a click on the main part of a
        /// DropDownButton only raises Click, and the arrow part opens the menu unless ActAsDropDown
        /// is set.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowDropDown();
        }

        /// <summary>Shows the drop-down control under the button.</summary>
        public void ShowDropDown()
        {
            if (DropDownControl == null) return;
            Point oPoint = PointToScreen(new Point(0, Height));
            ContextMenuStrip oMenu = DropDownControl as ContextMenuStrip;
            if (oMenu != null) { oMenu.Show(oPoint); return; }
            System.Reflection.MethodInfo oShow = DropDownControl.GetType().GetMethod("ShowPopup", new Type[] { typeof(Point) });
            if (oShow != null) oShow.Invoke(DropDownControl, new object[] { oPoint });
        }
    }
    #endregion

    #region BaseEdit
    /// <summary>
    /// Base of the editors: holds EditValue and the Properties (a repository item) and raises
    /// the editor's and the item's events with the editor as sender.
    /// </summary>
    public class BaseEdit : Control, ISupportInitialize
    {
        private RepositoryItem oProperties;
        private object oEditValue;
        private int iUpdating;

        public BaseEdit()
        {
            oProperties = CreateRepositoryItem();
            oProperties.PropertiesChanged += Properties_PropertiesChanged;
            Size = new Size(100, 20);
        }

        /// <summary>The item this editor uses when none is given.</summary>
        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties { get { return oProperties; } }

        /// <summary>Makes the editor use the given item (shared with a grid or tree column).</summary>
        internal void AttachProperties(RepositoryItem item)
        {
            if (item == null || item == oProperties) return;
            oProperties.PropertiesChanged -= Properties_PropertiesChanged;
            oProperties = item;
            oProperties.PropertiesChanged += Properties_PropertiesChanged;
            OnPropertiesChanged();
        }

        private void Properties_PropertiesChanged(object sender, EventArgs e) { OnPropertiesChanged(); }

        /// <summary>Applies the Properties to the inner control.</summary>
        protected virtual void OnPropertiesChanged() { UpdateInner(); }

        public event EventHandler EditValueChanged;

        /// <summary>The edited value.</summary>
        [Bindable(true)]
        public virtual object EditValue
        {
            get { return oEditValue; }
            set { SetEditValue(value, false); }
        }

        /// <summary>The value as the editor shows it.</summary>
        public virtual string DisplayText { get { return oProperties == null ? string.Empty : oProperties.GetDisplayText(oEditValue); } }

        /// <summary>True between BeginInit and EndInit.</summary>
        protected bool IsLoading { get; private set; }

        public bool ReadOnly
        {
            get { return oProperties.ReadOnly; }
            set { oProperties.ReadOnly = value; OnPropertiesChanged(); }
        }

        /// <summary>Stores the value, refreshes the inner control and raises EditValueChanged when it changed.</summary>
        protected void SetEditValue(object value, bool bFromUser)
        {
            if (Equals(oEditValue, value)) return;
            oEditValue = value;
            if (!bFromUser) UpdateInner();
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            oProperties.RaiseEditValueChanged(this, EventArgs.Empty);
            base.OnTextChanged(EventArgs.Empty);
        }

        /// <summary>True while the inner control is being set from EditValue.</summary>
        protected bool IsUpdatingInner { get { return iUpdating > 0; } }

        /// <summary>Shows EditValue in the inner control.</summary>
        protected void UpdateInner()
        {
            iUpdating++;
            try { UpdateInnerCore(); }
            finally { iUpdating--; }
        }

        protected virtual void UpdateInnerCore() { }

        public override string Text
        {
            get { return DisplayText; }
            set { EditValue = value; }
        }

        /// <summary>Re-reads EditValue from the inner control.</summary>
        public virtual void RefreshEditValue() { UpdateInner(); }

        public void BeginInit() { IsLoading = true; }
        public void EndInit() { IsLoading = false; UpdateInner(); }

        /// <summary>Adds an inner control filling the editor and forwards its mouse and click events.</summary>
        protected void AddInner(Control oInner)
        {
            oInner.Dock = DockStyle.Fill;
            oInner.MouseEnter += delegate (object s, EventArgs e) { OnMouseEnter(e); };
            oInner.MouseLeave += delegate (object s, EventArgs e) { OnMouseLeave(e); };
            oInner.Click += delegate (object s, EventArgs e) { OnClick(e); };
            oInner.KeyDown += delegate (object s, KeyEventArgs e) { OnKeyDown(e); };
            oInner.KeyPress += delegate (object s, KeyPressEventArgs e) { OnKeyPress(e); };
            Controls.Add(oInner);
        }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); oProperties.RaiseMouseEnter(this, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); oProperties.RaiseClick(this, e); }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); oProperties.RaiseEnter(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); oProperties.RaiseLeave(this, e); }
        protected override void OnValidating(CancelEventArgs e) { base.OnValidating(e); oProperties.RaiseValidating(this, e); }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (Controls.Count > 0 && Controls[0].CanFocus) Controls[0].Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) oProperties.PropertiesChanged -= Properties_PropertiesChanged;
            base.Dispose(disposing);
        }
    }
    #endregion

    #region Text editors
    /// <summary>Single-line text editor.</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox oTextBox = new TextBox();

        public TextEdit()
        {
            oTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            oTextBox.TextChanged += TextBox_TextChanged;
            AddInner(oTextBox);
            UpdateInner();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return base.Properties as RepositoryItemTextEdit; } }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (IsUpdatingInner) return;
            SetEditValue(oTextBox.Text, true);
        }

        protected override void UpdateInnerCore()
        {
            RepositoryItemTextEdit oItem = Properties;
            if (oItem != null)
            {
                // A MaxLength of 0 becomes 32767 here, which is the TextBox default limit, so
                // input stops at that length. In DevExpress, a MaxLength of 0 means the length is
                // not limited.
                oTextBox.MaxLength = oItem.MaxLength > 0 ? oItem.MaxLength : 32767;
            }
            oTextBox.ReadOnly = base.Properties.ReadOnly;
            string sText = base.Properties.GetDisplayText(EditValue);
            if (oTextBox.Text != sText) oTextBox.Text = sText;
        }
    }

    /// <summary>Multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            oTextBox.Multiline = true;
            oTextBox.ScrollBars = ScrollBars.Vertical;
            Size = new Size(100, 96);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return base.Properties as RepositoryItemMemoEdit; } }

        protected override void UpdateInnerCore()
        {
            base.UpdateInnerCore();
            RepositoryItemMemoEdit oItem = Properties;
            if (oItem != null) oTextBox.WordWrap = oItem.WordWrap;
        }
    }

    /// <summary>Text editor with buttons at its right side.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel oButtonPanel = new FlowLayoutPanel();

        public ButtonEdit()
        {
            oButtonPanel.Dock = DockStyle.Right;
            oButtonPanel.AutoSize = true;
            oButtonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            oButtonPanel.WrapContents = false;
            oButtonPanel.Margin = Padding.Empty;
            oButtonPanel.Padding = Padding.Empty;
            Controls.Add(oButtonPanel);
            BuildButtons();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return base.Properties as RepositoryItemButtonEdit; } }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        protected override void OnPropertiesChanged()
        {
            BuildButtons();
            base.OnPropertiesChanged();
        }

        protected override void UpdateInnerCore()
        {
            base.UpdateInnerCore();
            RepositoryItemButtonEdit oItem = Properties;
            if (oItem != null && oItem.TextEditStyle != TextEditStyles.Standard) oTextBox.ReadOnly = true;
        }

        private void BuildButtons()
        {
            if (oButtonPanel == null) return;
            oButtonPanel.Controls.Clear();
            RepositoryItemButtonEdit oItem = Properties;
            if (oItem == null) return;
            foreach (EditorButton oButton in oItem.Buttons)
            {
                if (!oButton.Visible) continue;
                Button oBtn = new Button();
                oBtn.Text = oButton.DisplayText;
                oBtn.Enabled = oButton.Enabled;
                oBtn.Width = Math.Max(22, TextRenderer.MeasureText(oBtn.Text, oBtn.Font).Width + 10);
                oBtn.Height = 20;
                oBtn.Margin = Padding.Empty;
                oBtn.FlatStyle = FlatStyle.System;
                oBtn.Tag = oButton;
                oBtn.Click += Button_Click;
                oButtonPanel.Controls.Add(oBtn);
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            EditorButton oButton = (EditorButton)((Button)sender).Tag;
            PerformClick(oButton);
        }

        /// <summary>Raises ButtonPressed and ButtonClick for the button.</summary>
        public virtual void PerformClick(EditorButton button)
        {
            ButtonPressedEventArgs oArgs = new ButtonPressedEventArgs(button);
            if (ButtonPressed != null) ButtonPressed(this, oArgs);
            if (Properties != null) Properties.RaiseButtonPressed(this, oArgs);
            if (ButtonClick != null) ButtonClick(this, oArgs);
            if (Properties != null) Properties.RaiseButtonClick(this, oArgs);
        }
    }

    /// <summary>Hyperlink editor: shows the value as a link; a click raises Click.</summary>
    public class HyperLinkEdit : BaseEdit
    {
        private readonly LinkLabel oLink = new LinkLabel();

        public HyperLinkEdit()
        {
            AddInner(oLink);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemHyperLinkEdit(); }
        public new RepositoryItemHyperLinkEdit Properties { get { return base.Properties as RepositoryItemHyperLinkEdit; } }

        protected override void UpdateInnerCore() { oLink.Text = DisplayText; }
    }

    /// <summary>Text editor whose full text is edited in a drop-down memo.</summary>
    public class MemoExEdit : BaseEdit
    {
        private readonly TextBox oTextBox = new TextBox();
        private readonly Button oButton = new Button();

        public MemoExEdit()
        {
            oTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            oTextBox.ReadOnly = true;
            oButton.Text = "...";
            oButton.Dock = DockStyle.Right;
            oButton.Width = 24;
            oButton.Click += delegate { ShowPopup(); };
            AddInner(oTextBox);
            Controls.Add(oButton);
            oTextBox.DoubleClick += delegate { if (Properties.ShowDropDown != ShowDropDown.Never) ShowPopup(); };
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoExEdit(); }
        public new RepositoryItemMemoExEdit Properties { get { return base.Properties as RepositoryItemMemoExEdit; } }

        protected override void UpdateInnerCore()
        {
            string sText = DisplayText;
            oTextBox.Text = sText.Replace("\r\n", " ").Replace("\n", " ");
        }

        /// <summary>Opens the memo; OK writes its text to EditValue unless read-only.</summary>
        public void ShowPopup()
        {
            using (Form oForm = new Form())
            {
                oForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                oForm.StartPosition = FormStartPosition.Manual;
                Size oMin = Properties.PopupFormMinSize;
                oForm.Size = new Size(Math.Max(Math.Max(Width, oMin.Width), 250), Math.Max(oMin.Height, 160));
                oForm.Location = PointToScreen(new Point(0, Height));
                TextBox oMemo = new TextBox();
                oMemo.Multiline = true;
                oMemo.Dock = DockStyle.Fill;
                oMemo.ScrollBars = Properties.ScrollBars;
                oMemo.WordWrap = Properties.WordWrap;
                oMemo.ReadOnly = Properties.ReadOnly;
                if (Properties.MaxLength > 0) oMemo.MaxLength = Properties.MaxLength;
                oMemo.Text = EditValue == null || EditValue == DBNull.Value ? string.Empty : EditValue.ToString();
                FlowLayoutPanel oBar = new FlowLayoutPanel();
                oBar.Dock = DockStyle.Bottom;
                oBar.FlowDirection = FlowDirection.RightToLeft;
                oBar.Height = 30;
                Button oCancel = new Button(); oCancel.Text = "Cancel"; oCancel.DialogResult = DialogResult.Cancel;
                oBar.Controls.Add(oCancel);
                if (!Properties.ReadOnly)
                {
                    Button oOk = new Button(); oOk.Text = "OK"; oOk.DialogResult = DialogResult.OK;
                    oBar.Controls.Add(oOk);
                }
                oForm.Controls.Add(oMemo);
                oForm.Controls.Add(oBar);
                oForm.CancelButton = oCancel;
                if (oForm.ShowDialog(FindForm()) == DialogResult.OK && !Properties.ReadOnly)
                {
                    SetEditValue(oMemo.Text, true);
                    UpdateInner();
                }
            }
        }
    }

    /// <summary>Numeric editor with spin buttons.</summary>
    public class SpinEdit : BaseEdit
    {
        private readonly NumericUpDown oSpin = new NumericUpDown();
        private const decimal MinLimit = -999999999m, MaxLimit = 999999999m;

        public SpinEdit()
        {
            oSpin.Minimum = MinLimit;
            oSpin.Maximum = MaxLimit;
            oSpin.ValueChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetEditValue(oSpin.Value, true);
            };
            AddInner(oSpin);
            UpdateInner();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
        public new RepositoryItemSpinEdit Properties { get { return base.Properties as RepositoryItemSpinEdit; } }

        public decimal Value
        {
            get { return ToDecimal(EditValue); }
            set { EditValue = value; }
        }

        private static decimal ToDecimal(object o)
        {
            if (o == null || o == DBNull.Value) return 0m;
            decimal d;
            return decimal.TryParse(o.ToString(), out d) ? d : 0m;
        }

        protected override void UpdateInnerCore()
        {
            RepositoryItemSpinEdit oItem = Properties;
            if (oItem != null)
            {
                // When MinValue and MaxValue are both 0, this stub clamps the spin to
                // -999999999..999999999. DevExpress treats both being 0 as no limits at all.
                bool bLimits = oItem.MinValue != 0m || oItem.MaxValue != 0m;
                oSpin.Minimum = bLimits ? oItem.MinValue : MinLimit;
                oSpin.Maximum = bLimits ? Math.Max(oItem.MinValue, oItem.MaxValue) : MaxLimit;
                oSpin.DecimalPlaces = oItem.IsFloatValue ? 2 : 0;
                oSpin.ReadOnly = oItem.ReadOnly;
                oSpin.Enabled = !oItem.ReadOnly || Enabled;
            }
            decimal d = ToDecimal(EditValue);
            if (d < oSpin.Minimum) d = oSpin.Minimum;
            if (d > oSpin.Maximum) d = oSpin.Maximum;
            oSpin.Value = d;
        }
    }
    #endregion

    #region Date and time editors
    /// <summary>Date editor; EditValue is a DateTime or null.</summary>
    public class DateEdit : BaseEdit
    {
        private readonly DateTimePicker oPicker = new DateTimePicker();

        public DateEdit()
        {
            oPicker.Format = DateTimePickerFormat.Custom;
            oPicker.ValueChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetEditValue(oPicker.Value, true);
                UpdateInner();
            };
            AddInner(oPicker);
            UpdateInner();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
        public new RepositoryItemDateEdit Properties { get { return base.Properties as RepositoryItemDateEdit; } }

        public event EventHandler DateTimeChanged;

        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (DateTimeChanged != null) DateTimeChanged(this, EventArgs.Empty);
            if (Properties != null) Properties.RaiseDateTimeChanged(this, EventArgs.Empty);
        }

        protected override void UpdateInnerCore()
        {
            object o = EditValue;
            DateTime dt;
            if (o is DateTime || (o != null && o != DBNull.Value && DateTime.TryParse(o.ToString(), out dt)))
            {
                dt = o is DateTime ? (DateTime)o : DateTime.Parse(o.ToString());
                string sFormat = Properties != null ? Properties.DisplayFormat.FormatString : string.Empty;
                oPicker.CustomFormat = string.IsNullOrEmpty(sFormat) ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern : sFormat;
                if (dt < oPicker.MinDate) dt = oPicker.MinDate;
                if (dt > oPicker.MaxDate) dt = oPicker.MaxDate;
                oPicker.Value = dt;
            }
            else
            {
                // A null or unparsable value blanks the picker's text with a one-space custom
                // format, but the picker keeps its previous Value. DevExpress instead shows the
                // item's NullText for a null value.
                oPicker.CustomFormat = " ";
            }
            oPicker.Enabled = Properties == null || !Properties.ReadOnly;
        }
    }

    /// <summary>Time editor; EditValue is a DateTime.</summary>
    public class TimeEdit : BaseEdit
    {
        private readonly DateTimePicker oPicker = new DateTimePicker();

        public TimeEdit()
        {
            oPicker.Format = DateTimePickerFormat.Time;
            oPicker.ShowUpDown = true;
            oPicker.ValueChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetEditValue(oPicker.Value, true);
            };
            AddInner(oPicker);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTimeEdit(); }
        public new RepositoryItemTimeEdit Properties { get { return base.Properties as RepositoryItemTimeEdit; } }

        protected override void UpdateInnerCore()
        {
            if (EditValue is DateTime)
            {
                DateTime dt = (DateTime)EditValue;
                if (dt >= oPicker.MinDate && dt <= oPicker.MaxDate) oPicker.Value = dt;
            }
        }
    }
    #endregion

    #region Check and choice editors
    /// <summary>Check box editor; EditValue is ValueChecked / ValueUnchecked of its Properties.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox oCheck = new CheckBox();

        public CheckEdit()
        {
            oCheck.CheckStateChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetCheckState(oCheck.CheckState);
            };
            AddInner(oCheck);
            base.SetEditValue(Properties.ValueUnchecked, false);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
        public new RepositoryItemCheckEdit Properties { get { return base.Properties as RepositoryItemCheckEdit; } }

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public CheckState CheckState
        {
            get { return Properties.GetCheckState(EditValue); }
            set { SetCheckState(value); }
        }

        public bool Checked
        {
            get { return CheckState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        private void SetCheckState(CheckState eState)
        {
            EditValue = Properties.GetValueByCheckState(eState);
        }

        protected override void OnEditValueChanged()
        {
            UpdateInner();
            base.OnEditValueChanged();
            if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this, EventArgs.Empty);
            if (CheckStateChanged != null) CheckStateChanged(this, EventArgs.Empty);
            Properties.RaiseCheckStateChanged(this, EventArgs.Empty);
        }

        public override string DisplayText { get { return Properties == null ? string.Empty : Properties.Caption; } }

        /// <summary>The caption next to the box.</summary>
        public override string Text
        {
            get { return DisplayText; }
            set { if (Properties != null) { Properties.Caption = value ?? string.Empty; UpdateInner(); } }
        }

        protected override void UpdateInnerCore()
        {
            oCheck.Text = Properties.Caption;
            oCheck.AutoCheck = !Properties.ReadOnly;
            oCheck.CheckState = Properties.GetCheckState(EditValue);
        }
    }

    /// <summary>Drop-down list editor over Properties.Items.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        protected readonly ComboBox oCombo = new ComboBox();

        public ComboBoxEdit()
        {
            oCombo.SelectedIndexChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetEditValue(oCombo.SelectedIndex >= 0 ? oCombo.SelectedItem : null, true);
                OnSelectedIndexChanged();
            };
            oCombo.TextChanged += delegate
            {
                if (IsUpdatingInner || oCombo.DropDownStyle == ComboBoxStyle.DropDownList || oCombo.SelectedIndex >= 0) return;
                SetEditValue(oCombo.Text, true);
            };
            AddInner(oCombo);
            FillItems();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return base.Properties as RepositoryItemComboBox; } }

        public event EventHandler SelectedIndexChanged;

        protected virtual void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (Properties != null) Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }

        public int SelectedIndex
        {
            get { return Properties == null ? -1 : Properties.Items.IndexOf(EditValue); }
            set
            {
                if (Properties == null) return;
                object o = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
                if (Equals(o, EditValue)) return;
                EditValue = o;
                OnSelectedIndexChanged();
            }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? EditValue : null; }
            set { SelectedIndex = Properties == null ? -1 : Properties.Items.IndexOf(value); }
        }

        protected override void OnPropertiesChanged()
        {
            FillItems();
            base.OnPropertiesChanged();
        }

        private void FillItems()
        {
            RepositoryItemComboBox oItem = Properties;
            if (oItem == null) return;
            oCombo.BeginUpdate();
            oCombo.Items.Clear();
            foreach (object o in oItem.Items) oCombo.Items.Add(o);
            oCombo.EndUpdate();
        }

        protected override void UpdateInnerCore()
        {
            RepositoryItemComboBox oItem = Properties;
            if (oItem == null) return;
            oCombo.DropDownStyle = oItem.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            oCombo.Enabled = !oItem.ReadOnly;
            int i = oItem.Items.IndexOf(EditValue);
            oCombo.SelectedIndex = i < oCombo.Items.Count ? i : -1;
            if (i < 0 && oCombo.DropDownStyle == ComboBoxStyle.DropDown) oCombo.Text = DisplayText;
        }
    }

    /// <summary>Drop-down of items showing a description and an image; EditValue is the item value.</summary>
    public class ImageComboBoxEdit : BaseEdit
    {
        private readonly ComboBox oCombo = new ComboBox();

        public ImageComboBoxEdit()
        {
            oCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            oCombo.DrawMode = DrawMode.OwnerDrawFixed;
            oCombo.DrawItem += Combo_DrawItem;
            oCombo.SelectedIndexChanged += delegate
            {
                if (IsUpdatingInner) return;
                ImageComboBoxItem o = oCombo.SelectedItem as ImageComboBoxItem;
                SetEditValue(o == null ? null : o.Value, true);
                OnSelectedIndexChanged();
            };
            AddInner(oCombo);
            FillItems();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemImageComboBox(); }
        public new RepositoryItemImageComboBox Properties { get { return base.Properties as RepositoryItemImageComboBox; } }

        public event EventHandler SelectedIndexChanged;

        private void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (Properties != null) Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }

        public int SelectedIndex
        {
            get
            {
                if (Properties == null) return -1;
                ImageComboBoxItem o = Properties.Items.GetItem(EditValue);
                return o == null ? -1 : Properties.Items.IndexOf(o);
            }
            set
            {
                if (Properties == null) return;
                object oValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
                if (Equals(oValue, EditValue)) return;
                EditValue = oValue;
                OnSelectedIndexChanged();
            }
        }

        public ImageComboBoxItem SelectedItem
        {
            get { return Properties == null ? null : Properties.Items.GetItem(EditValue); }
            set { EditValue = value == null ? null : value.Value; }
        }

        private void Combo_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= oCombo.Items.Count) return;
            ImageComboBoxItem o = (ImageComboBoxItem)oCombo.Items[e.Index];
            int x = e.Bounds.X + 2;
            Image oImage = Properties == null ? null : Properties.GetImageByIndex(o.ImageIndex);
            if (oImage != null)
            {
                int h = Math.Min(oImage.Height, e.Bounds.Height);
                e.Graphics.DrawImage(oImage, new Rectangle(x, e.Bounds.Y + (e.Bounds.Height - h) / 2, h * oImage.Width / Math.Max(1, oImage.Height), h));
                x += oImage.Width + 3;
            }
            TextRenderer.DrawText(e.Graphics, o.Description ?? string.Empty, e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.DrawFocusRectangle();
        }

        protected override void OnPropertiesChanged()
        {
            FillItems();
            base.OnPropertiesChanged();
        }

        private void FillItems()
        {
            RepositoryItemImageComboBox oItem = Properties;
            if (oItem == null) return;
            oCombo.BeginUpdate();
            oCombo.Items.Clear();
            foreach (ImageComboBoxItem o in oItem.Items) oCombo.Items.Add(o);
            oCombo.EndUpdate();
        }

        protected override void UpdateInnerCore()
        {
            if (Properties == null) return;
            int i = SelectedIndex;
            oCombo.SelectedIndex = i < oCombo.Items.Count ? i : -1;
            oCombo.Enabled = !Properties.ReadOnly;
        }
    }

    /// <summary>Drop-down of data source rows; EditValue is the value member of the chosen row.</summary>
    public class LookUpEdit : BaseEdit
    {
        private readonly ComboBox oCombo = new ComboBox();

        private class Entry
        {
            public object Value;
            public string Text;
            public override string ToString() { return Text; }
        }

        public LookUpEdit()
        {
            oCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            oCombo.SelectedIndexChanged += delegate
            {
                if (IsUpdatingInner) return;
                Entry o = oCombo.SelectedItem as Entry;
                SetEditValue(o == null ? null : o.Value, true);
            };
            AddInner(oCombo);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return base.Properties as RepositoryItemLookUpEdit; } }

        protected override void OnPropertiesChanged()
        {
            FillItems();
            base.OnPropertiesChanged();
        }

        private void FillItems()
        {
            RepositoryItemLookUpEdit oItem = Properties;
            if (oItem == null) return;
            oCombo.BeginUpdate();
            oCombo.Items.Clear();
            DataView oView = RepositoryItemLookUpEdit.GetView(oItem.DataSource);
            if (oView != null)
            {
                DataColumnCollection oCols = oView.Table.Columns;
                foreach (DataRowView oRow in oView)
                {
                    Entry o = new Entry();
                    o.Value = oCols.Contains(oItem.ValueMember) ? oRow[oItem.ValueMember] : oRow.Row[0];
                    object oText = oCols.Contains(oItem.DisplayMember) ? oRow[oItem.DisplayMember] : o.Value;
                    o.Text = oText == null ? string.Empty : oText.ToString();
                    oCombo.Items.Add(o);
                }
            }
            oCombo.EndUpdate();
        }

        protected override void UpdateInnerCore()
        {
            int iFound = -1;
            for (int i = 0; i < oCombo.Items.Count; i++)
                if (ImageComboBoxItemCollection.ValuesEqual(((Entry)oCombo.Items[i]).Value, EditValue)) { iFound = i; break; }
            oCombo.SelectedIndex = iFound;
            oCombo.Enabled = Properties == null || !Properties.ReadOnly;
        }
    }

    /// <summary>Drop-down with check boxes; EditValue is the checked values joined by the separator.</summary>
    public class CheckedComboBoxEdit : BaseEdit
    {
        private readonly TextBox oTextBox = new TextBox();
        private readonly Button oButton = new Button();

        public CheckedComboBoxEdit()
        {
            oTextBox.ReadOnly = true;
            oTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            oButton.Text = "v";
            oButton.Dock = DockStyle.Right;
            oButton.Width = 22;
            oButton.Click += delegate { ShowPopup(); };
            oTextBox.Click += delegate { ShowPopup(); };
            AddInner(oTextBox);
            Controls.Add(oButton);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckedComboBoxEdit(); }
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return base.Properties as RepositoryItemCheckedComboBoxEdit; } }

        /// <summary>Sets EditValue from the checked items.</summary>
        public override void RefreshEditValue()
        {
            SetEditValue(Properties.GetCheckedValuesText(), false);
            UpdateInner();
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                // Checks the items whose values are listed in the value.
                List<string> lst = new List<string>();
                if (value != null && value != DBNull.Value)
                    foreach (string s in value.ToString().Split(Properties.SeparatorChar)) lst.Add(s.Trim());
                foreach (CheckedListBoxItem o in Properties.Items)
                    o.CheckState = o.Value != null && lst.Contains(o.Value.ToString()) ? CheckState.Checked : CheckState.Unchecked;
                base.EditValue = value;
            }
        }

        public override string DisplayText { get { return Properties.GetCheckedText(); } }

        protected override void UpdateInnerCore()
        {
            oTextBox.Text = DisplayText;
            oButton.Enabled = Enabled && !Properties.ReadOnly;
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); UpdateInner(); }

        /// <summary>Shows the checked list under the editor; closing it writes the checks back.</summary>
        public void ShowPopup()
        {
            if (!Enabled || Properties.ReadOnly) return;
            CheckedListBox oList = new CheckedListBox();
            oList.CheckOnClick = true;
            oList.IntegralHeight = false;
            foreach (CheckedListBoxItem o in Properties.Items) oList.Items.Add(o, o.CheckState);
            oList.Size = new Size(Math.Max(Width, 150), Math.Min(200, Math.Max(40, oList.ItemHeight * (Properties.Items.Count + 1) + 4)));
            ToolStripControlHost oHost = new ToolStripControlHost(oList);
            oHost.Margin = Padding.Empty; oHost.Padding = Padding.Empty; oHost.AutoSize = false; oHost.Size = oList.Size;
            ToolStripDropDown oDrop = new ToolStripDropDown();
            oDrop.Padding = Padding.Empty;
            oDrop.Items.Add(oHost);
            oDrop.Closed += delegate
            {
                for (int i = 0; i < oList.Items.Count; i++)
                    ((CheckedListBoxItem)oList.Items[i]).CheckState = oList.GetItemCheckState(i);
                string sOld = base.EditValue == null ? null : base.EditValue.ToString();
                string sNew = Properties.GetCheckedValuesText();
                if (sOld != sNew) SetEditValue(sNew, true);
                UpdateInner();
            };
            oDrop.Show(this, new Point(0, Height));
        }
    }

    /// <summary>Group of radio buttons over Properties.Items; EditValue is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        private readonly FlowLayoutPanel oPanel = new FlowLayoutPanel();

        public RadioGroup()
        {
            AddInner(oPanel);
            BuildButtons();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemRadioGroup(); }
        public new RepositoryItemRadioGroup Properties { get { return base.Properties as RepositoryItemRadioGroup; } }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get
            {
                if (Properties == null) return -1;
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (ImageComboBoxItemCollection.ValuesEqual(Properties.Items[i].Value, EditValue)) return i;
                return -1;
            }
            set { EditValue = Properties != null && value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (Properties != null) Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }

        protected override void OnPropertiesChanged()
        {
            BuildButtons();
            base.OnPropertiesChanged();
        }

        private void BuildButtons()
        {
            oPanel.Controls.Clear();
            if (Properties == null) return;
            foreach (RadioGroupItem o in Properties.Items)
            {
                RadioButton oRadio = new RadioButton();
                oRadio.AutoSize = true;
                oRadio.Text = o.Description;
                oRadio.Tag = o;
                oRadio.CheckedChanged += delegate (object s, EventArgs e)
                {
                    RadioButton r = (RadioButton)s;
                    if (IsUpdatingInner || !r.Checked) return;
                    SetEditValue(((RadioGroupItem)r.Tag).Value, true);
                };
                oPanel.Controls.Add(oRadio);
            }
        }

        protected override void UpdateInnerCore()
        {
            int iSel = SelectedIndex;
            for (int i = 0; i < oPanel.Controls.Count; i++)
            {
                RadioButton r = (RadioButton)oPanel.Controls[i];
                RadioGroupItem o = (RadioGroupItem)r.Tag;
                r.Checked = i == iSel;
                r.Enabled = o.Enabled && (Properties == null || !Properties.ReadOnly);
            }
        }
    }
    #endregion

    #region Bars
    /// <summary>Progress bar; EditValue is the position.</summary>
    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar oBar = new ProgressBar();

        public ProgressBarControl() { AddInner(oBar); }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemProgressBar(); }
        public new RepositoryItemProgressBar Properties { get { return base.Properties as RepositoryItemProgressBar; } }

        public int Position
        {
            get { int i; return EditValue != null && int.TryParse(EditValue.ToString(), out i) ? i : 0; }
            set { EditValue = value; }
        }

        protected override void UpdateInnerCore()
        {
            oBar.Minimum = Properties.Minimum;
            oBar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            oBar.Value = Math.Max(oBar.Minimum, Math.Min(oBar.Maximum, Position));
        }
    }

    /// <summary>Track bar; Value and EditValue are the position.</summary>
    public class TrackBarControl : BaseEdit
    {
        private readonly TrackBar oTrack = new TrackBar();

        public TrackBarControl()
        {
            oTrack.TickStyle = TickStyle.None;
            oTrack.AutoSize = false;
            oTrack.ValueChanged += delegate
            {
                if (IsUpdatingInner) return;
                SetEditValue(oTrack.Value, true);
            };
            AddInner(oTrack);
            base.SetEditValue(0, false);
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTrackBar(); }
        public new RepositoryItemTrackBar Properties { get { return base.Properties as RepositoryItemTrackBar; } }

        public event EventHandler ValueChanged;

        public int Value
        {
            get { int i; return EditValue != null && int.TryParse(EditValue.ToString(), out i) ? i : 0; }
            set
            {
                int i = value;
                if (Properties != null && !IsLoading) i = Math.Max(Properties.Minimum, Math.Min(Math.Max(Properties.Minimum, Properties.Maximum), i));
                EditValue = i;
            }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            if (Properties != null) Properties.RaiseValueChanged(this, EventArgs.Empty);
        }

        protected override void UpdateInnerCore()
        {
            if (Properties == null) return;
            int iMin = Properties.Minimum, iMax = Math.Max(Properties.Minimum, Properties.Maximum);
            oTrack.Minimum = iMin;
            oTrack.Maximum = iMax;
            oTrack.Value = Math.Max(iMin, Math.Min(iMax, Value));
            oTrack.Enabled = !Properties.ReadOnly;
        }
    }

    /// <summary>Zoom track bar.</summary>
    public class ZoomTrackBarControl : TrackBarControl
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemZoomTrackBar(); }
        public new RepositoryItemZoomTrackBar Properties { get { return base.Properties as RepositoryItemZoomTrackBar; } }
    }
    #endregion
}
