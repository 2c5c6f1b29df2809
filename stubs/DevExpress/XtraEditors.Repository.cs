// Stand-in for DevExpress XtraEditors repository items (editor settings shared by grid/tree cells and editors): plain WinForms replacement.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>How a cell value is exported.</summary>
    public enum ExportMode { Default, Value, DisplayText }

    /// <summary>Thumb shape of a track bar.</summary>
    public enum ScrollThumbStyle { Rectangle, ArrowDownRight }

    /// <summary>Mask settings of a text editor.</summary>
    public class MaskProperties
    {
        public string EditMask { get; set; } = string.Empty;
    }

    #region RepositoryItem
    /// <summary>
    /// Settings and events of an editor. One item can serve a standalone editor (its Properties)
    /// or the cells of a grid or tree column; the editor created for it raises the item's events.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private readonly AppearanceObject oAppearance = new AppearanceObject();
        private readonly FormatInfo oDisplayFormat = new FormatInfo();
        private string sName = string.Empty;

        public string Name { get { return sName; } set { sName = value ?? string.Empty; } }
        public bool ReadOnly { get; set; }
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get { return oAppearance; } }
        public FormatInfo DisplayFormat { get { return oDisplayFormat; } }
        public BorderStyles BorderStyle { get; set; }
        public ExportMode ExportMode { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>True between BeginInit and EndInit.</summary>
        public bool IsLoading { get; private set; }

        public event EventHandler EditValueChanged;
        public event CancelEventHandler Validating;
        public event EventHandler MouseEnter;
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event EventHandler Click;

        public void BeginInit() { IsLoading = true; }
        public void EndInit() { IsLoading = false; }

        /// <summary>Raised by editors when the settings change so they can refresh.</summary>
        public event EventHandler PropertiesChanged;

        /// <summary>Tells editors using this item that its settings changed.</summary>
        public void OnPropertiesChanged()
        {
            if (PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>Creates a new editor control that uses this item as its Properties.</summary>
        public virtual BaseEdit CreateEditor()
        {
            TextEdit o = new TextEdit();
            o.AttachProperties(this);
            return o;
        }

        /// <summary>Text shown for a value in a cell.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            return oDisplayFormat.GetDisplayText(editValue);
        }

        public void RaiseEditValueChanged(object sender, EventArgs e) { if (EditValueChanged != null) EditValueChanged(sender, e); }
        public void RaiseValidating(object sender, CancelEventArgs e) { if (Validating != null) Validating(sender, e); }
        public void RaiseMouseEnter(object sender, EventArgs e) { if (MouseEnter != null) MouseEnter(sender, e); }
        public void RaiseEnter(object sender, EventArgs e) { if (Enter != null) Enter(sender, e); }
        public void RaiseLeave(object sender, EventArgs e) { if (Leave != null) Leave(sender, e); }
        public void RaiseClick(object sender, EventArgs e) { if (Click != null) Click(sender, e); }
    }

    /// <summary>Repository items held by a grid or tree.</summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            if (items == null) return;
            foreach (RepositoryItem o in items) if (!Contains(o)) Add(o);
        }
    }
    #endregion

    #region Text based items
    /// <summary>Settings of a TextEdit.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties oMask = new MaskProperties();
        public MaskProperties Mask { get { return oMask; } }
        public int MaxLength { get; set; }

        public override BaseEdit CreateEditor() { TextEdit o = new TextEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a MemoEdit.</summary>
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public bool WordWrap { get; set; } = true;

        public override BaseEdit CreateEditor() { MemoEdit o = new MemoEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a ButtonEdit.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection oButtons = new EditorButtonCollection();

        public RepositoryItemButtonEdit()
        {
            oButtons.CollectionChanged += delegate { OnPropertiesChanged(); };
        }

        public EditorButtonCollection Buttons { get { return oButtons; } }
        public TextEditStyles TextEditStyle { get; set; }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        public void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { if (ButtonClick != null) ButtonClick(sender, e); }
        public void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) { if (ButtonPressed != null) ButtonPressed(sender, e); }

        public override BaseEdit CreateEditor() { ButtonEdit o = new ButtonEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings shared by editors with a drop-down.</summary>
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public ShowDropDown ShowDropDown { get; set; }
        public Size PopupFormMinSize { get; set; }
    }

    /// <summary>Settings of a MemoExEdit (text with a drop-down memo).</summary>
    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public bool ShowIcon { get; set; } = true;
        public bool WordWrap { get; set; } = true;
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;

        public override BaseEdit CreateEditor() { MemoExEdit o = new MemoExEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a HyperLinkEdit.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public override BaseEdit CreateEditor() { HyperLinkEdit o = new HyperLinkEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a SpinEdit.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MaxValue { get; set; }
        public decimal MinValue { get; set; }
        public bool IsFloatValue { get; set; } = true;

        public override BaseEdit CreateEditor() { SpinEdit o = new SpinEdit(); o.AttachProperties(this); return o; }
    }
    #endregion

    #region Combo based items
    /// <summary>Settings of a ComboBoxEdit.</summary>
    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        private readonly ComboBoxItemCollection oItems = new ComboBoxItemCollection();

        public RepositoryItemComboBox()
        {
            oItems.CollectionChanged += delegate { OnPropertiesChanged(); };
        }

        public ComboBoxItemCollection Items { get { return oItems; } }

        public event EventHandler SelectedIndexChanged;
        public void RaiseSelectedIndexChanged(object sender, EventArgs e) { if (SelectedIndexChanged != null) SelectedIndexChanged(sender, e); }

        public override BaseEdit CreateEditor() { ComboBoxEdit o = new ComboBoxEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of an ImageComboBoxEdit: items map a value to a description and an image.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemPopupBase
    {
        private readonly ImageComboBoxItemCollection oItems = new ImageComboBoxItemCollection();

        public RepositoryItemImageComboBox()
        {
            oItems.CollectionChanged += delegate { OnPropertiesChanged(); };
        }

        public ImageComboBoxItemCollection Items { get { return oItems; } }
        /// <summary>An ImageList (or image collection) the items' ImageIndex refers to.</summary>
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }

        public event EventHandler SelectedIndexChanged;
        public void RaiseSelectedIndexChanged(object sender, EventArgs e) { if (SelectedIndexChanged != null) SelectedIndexChanged(sender, e); }

        /// <summary>The image at the index in SmallImages, or null.</summary>
        public Image GetImageByIndex(int index)
        {
            // Only an ImageList yields an image here. Any other SmallImages object, such as an
            // image collection, which DevExpress image combo boxes also draw from, gives null.
            ImageList oList = SmallImages as ImageList;
            if (oList == null || index < 0 || index >= oList.Images.Count) return null;
            return oList.Images[index];
        }

        public override string GetDisplayText(object editValue)
        {
            ImageComboBoxItem o = oItems.GetItem(editValue);
            if (o != null) return o.Description ?? string.Empty;
            return base.GetDisplayText(editValue);
        }

        public override BaseEdit CreateEditor() { ImageComboBoxEdit o = new ImageComboBoxEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a LookUpEdit: rows of DataSource, shown by DisplayMember, valued by ValueMember.</summary>
    public class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        private object oDataSource;
        private string sDisplayMember = string.Empty;
        private string sValueMember = string.Empty;

        public object DataSource { get { return oDataSource; } set { oDataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get { return sDisplayMember; } set { sDisplayMember = value ?? string.Empty; OnPropertiesChanged(); } }
        public string ValueMember { get { return sValueMember; } set { sValueMember = value ?? string.Empty; OnPropertiesChanged(); } }

        /// <summary>The data row (DataRowView for tables) whose value member equals the key, or null.</summary>
        private object GetDataSourceRowByKeyValue(object keyValue)
        {
            DataView oView = GetView(oDataSource);
            if (oView == null || string.IsNullOrEmpty(sValueMember) || !oView.Table.Columns.Contains(sValueMember)) return null;
            foreach (DataRowView oRow in oView)
                if (ImageComboBoxItemCollection.ValuesEqual(oRow[sValueMember], keyValue)) return oRow;
            return null;
        }

        /// <summary>The display member of the row holding the key.</summary>
        private object GetDisplayValueByKeyValue(object keyValue)
        {
            DataRowView oRow = GetDataSourceRowByKeyValue(keyValue) as DataRowView;
            if (oRow == null) return null;
            if (!string.IsNullOrEmpty(sDisplayMember) && oRow.DataView.Table.Columns.Contains(sDisplayMember)) return oRow[sDisplayMember];
            return keyValue;
        }

        public override string GetDisplayText(object editValue)
        {
            object o = GetDisplayValueByKeyValue(editValue);
            if (o != null) return o.ToString();
            return base.GetDisplayText(editValue);
        }

        /// <summary>
        /// Only a DataView, a DataTable or the first table of a DataSet is read. Any other source
        /// gives null, so GetDisplayText falls back to the base format. DevExpress lookups also
        /// accept lists of objects as their DataSource.
        /// </summary>
        internal static DataView GetView(object oSource)
        {
            if (oSource is DataView) return (DataView)oSource;
            if (oSource is DataTable) return ((DataTable)oSource).DefaultView;
            if (oSource is DataSet && ((DataSet)oSource).Tables.Count > 0) return ((DataSet)oSource).Tables[0].DefaultView;
            return null;
        }

        public override BaseEdit CreateEditor() { LookUpEdit o = new LookUpEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a CheckedComboBoxEdit.</summary>
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        private readonly CheckedListBoxItemCollection oItems = new CheckedListBoxItemCollection();
        private object oDataSource;
        private string sDisplayMember = string.Empty;
        private string sValueMember = string.Empty;

        public RepositoryItemCheckedComboBoxEdit()
        {
            oItems.ItemsChanged += delegate { OnPropertiesChanged(); };
        }

        public CheckedListBoxItemCollection Items { get { return oItems; } }
        public bool SelectAllItemVisible { get; set; } = true;
        public char SeparatorChar { get; set; } = ',';

        public object DataSource { get { return oDataSource; } set { oDataSource = value; FillItemsFromDataSource(); } }
        public string DisplayMember { get { return sDisplayMember; } set { sDisplayMember = value ?? string.Empty; FillItemsFromDataSource(); } }
        public string ValueMember { get { return sValueMember; } set { sValueMember = value ?? string.Empty; FillItemsFromDataSource(); } }

        /// <summary>Rebuilds Items from the data source rows.</summary>
        private void FillItemsFromDataSource()
        {
            DataView oView = RepositoryItemLookUpEdit.GetView(oDataSource);
            if (oView == null) { if (oDataSource == null) oItems.Clear(); return; }
            oItems.Clear();
            DataColumnCollection oCols = oView.Table.Columns;
            foreach (DataRowView oRow in oView)
            {
                object oValue = (sValueMember != string.Empty && oCols.Contains(sValueMember)) ? oRow[sValueMember] : oRow.Row[0];
                object oText = (sDisplayMember != string.Empty && oCols.Contains(sDisplayMember)) ? oRow[sDisplayMember] : oValue;
                oItems.Add(new CheckedListBoxItem(oValue, oText == null ? string.Empty : oText.ToString()));
            }
        }

        /// <summary>The descriptions of the checked items joined by the separator.</summary>
        public string GetCheckedText()
        {
            System.Collections.Generic.List<string> lst = new System.Collections.Generic.List<string>();
            foreach (CheckedListBoxItem o in oItems) if (o.CheckState == CheckState.Checked) lst.Add(o.ToString());
            return string.Join(SeparatorChar + " ", lst.ToArray());
        }

        /// <summary>The values of the checked items joined by the separator (the editor's EditValue).</summary>
        public string GetCheckedValuesText()
        {
            System.Collections.Generic.List<string> lst = new System.Collections.Generic.List<string>();
            foreach (object o in oItems.GetCheckedValues()) lst.Add(o == null ? string.Empty : o.ToString());
            return string.Join(SeparatorChar + " ", lst.ToArray());
        }

        public override BaseEdit CreateEditor() { CheckedComboBoxEdit o = new CheckedComboBoxEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a TimeEdit.</summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public override BaseEdit CreateEditor() { TimeEdit o = new TimeEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a DateEdit.</summary>
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        private readonly RepositoryItemTimeEdit oVistaTime = new RepositoryItemTimeEdit();
        private readonly RepositoryItemTimeEdit oCalendarTime = new RepositoryItemTimeEdit();

        public RepositoryItemTimeEdit VistaTimeProperties { get { return oVistaTime; } }
        public RepositoryItemTimeEdit CalendarTimeProperties { get { return oCalendarTime; } }

        public event EventHandler DateTimeChanged;
        public void RaiseDateTimeChanged(object sender, EventArgs e) { if (DateTimeChanged != null) DateTimeChanged(sender, e); }

        public override string GetDisplayText(object editValue)
        {
            if (editValue is DateTime && (DisplayFormat.FormatType == FormatType.None || string.IsNullOrEmpty(DisplayFormat.FormatString)))
                return ((DateTime)editValue).ToShortDateString();
            return base.GetDisplayText(editValue);
        }

        public override BaseEdit CreateEditor() { DateEdit o = new DateEdit(); o.AttachProperties(this); return o; }
    }
    #endregion

    #region Other items
    /// <summary>Settings of a CheckEdit: the values stored for checked and unchecked.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public string Caption { get; set; } = string.Empty;

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public void RaiseCheckedChanged(object sender, EventArgs e) { if (CheckedChanged != null) CheckedChanged(sender, e); }
        public void RaiseCheckStateChanged(object sender, EventArgs e) { if (CheckStateChanged != null) CheckStateChanged(sender, e); }

        /// <summary>The check state that the value stands for.</summary>
        public CheckState GetCheckState(object editValue)
        {
            if (ImageComboBoxItemCollection.ValuesEqual(editValue, ValueChecked)) return CheckState.Checked;
            if (ImageComboBoxItemCollection.ValuesEqual(editValue, ValueUnchecked)) return CheckState.Unchecked;
            if (editValue is bool) return (bool)editValue ? CheckState.Checked : CheckState.Unchecked;
            return CheckState.Unchecked;
        }

        /// <summary>The value stored for a check state.</summary>
        public object GetValueByCheckState(CheckState state)
        {
            return state == CheckState.Checked ? ValueChecked : ValueUnchecked;
        }

        public override string GetDisplayText(object editValue)
        {
            return GetCheckState(editValue) == CheckState.Checked ? "Checked" : "Unchecked";
        }

        public override BaseEdit CreateEditor() { CheckEdit o = new CheckEdit(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a RadioGroup.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly RadioGroupItemCollection oItems = new RadioGroupItemCollection();
        public RadioGroupItemCollection Items { get { return oItems; } }

        public event EventHandler SelectedIndexChanged;
        public void RaiseSelectedIndexChanged(object sender, EventArgs e) { if (SelectedIndexChanged != null) SelectedIndexChanged(sender, e); }

        public override string GetDisplayText(object editValue)
        {
            foreach (RadioGroupItem o in oItems) if (ImageComboBoxItemCollection.ValuesEqual(o.Value, editValue)) return o.Description ?? string.Empty;
            return base.GetDisplayText(editValue);
        }

        public override BaseEdit CreateEditor() { RadioGroup o = new RadioGroup(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a ProgressBarControl.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;

        public override BaseEdit CreateEditor() { ProgressBarControl o = new ProgressBarControl(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a track bar.</summary>
    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int iMinimum;
        private int iMaximum = 10;
        public int Minimum { get { return iMinimum; } set { iMinimum = value; OnPropertiesChanged(); } }
        public int Maximum { get { return iMaximum; } set { iMaximum = value; OnPropertiesChanged(); } }
        public ScrollThumbStyle ScrollThumbStyle { get; set; }

        public event EventHandler ValueChanged;
        public void RaiseValueChanged(object sender, EventArgs e) { if (ValueChanged != null) ValueChanged(sender, e); }

        public override BaseEdit CreateEditor() { TrackBarControl o = new TrackBarControl(); o.AttachProperties(this); return o; }
    }

    /// <summary>Settings of a ZoomTrackBarControl.</summary>
    public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
    {
        public override BaseEdit CreateEditor() { ZoomTrackBarControl o = new ZoomTrackBarControl(); o.AttachProperties(this); return o; }
    }
    #endregion
}
