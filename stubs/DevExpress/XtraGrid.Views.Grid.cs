// Stand-in for DevExpress XtraGrid GridView (options, appearances, hit info, card/layout views): plain WinForms replacement.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How the focused cell or row is outlined.</summary>
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    #region Options
    /// <summary>Display options; headers, indicator, lines and auto width change the grid.</summary>
    public class GridOptionsView
    {
        private readonly GridView oView;
        private bool bShowColumnHeaders = true, bShowIndicator = true, bColumnAutoWidth = true, bShowHorzLines = true, bShowVertLines = true;
        internal GridOptionsView(GridView view) { oView = view; }

        public bool ShowColumnHeaders { get { return bShowColumnHeaders; } set { bShowColumnHeaders = value; oView.OptionsChanged(); } }
        public bool ShowIndicator { get { return bShowIndicator; } set { bShowIndicator = value; oView.OptionsChanged(); } }
        public bool ColumnAutoWidth { get { return bColumnAutoWidth; } set { bColumnAutoWidth = value; oView.OptionsChanged(); } }
        public bool ShowHorzLines { get { return bShowHorzLines; } set { bShowHorzLines = value; oView.OptionsChanged(); } }
        public bool ShowVertLines { get { return bShowVertLines; } set { bShowVertLines = value; oView.OptionsChanged(); } }
        /// <summary>
        /// ShowGroupPanel, ShowViewCaption, ShowAutoFilterRow and AllowCellMerge are only stored
        /// here. DevExpress shows the group panel, view caption and auto filter row, and merges
        /// neighbouring equal cells, when these are set.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowViewCaption { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool ShowFocusedFrame { get; set; } = true;
    }

    /// <summary>Behaviour options; Editable changes the grid.</summary>
    public class GridOptionsBehavior
    {
        private readonly GridView oView;
        private bool bEditable = true;
        internal GridOptionsBehavior(GridView view) { oView = view; }

        public bool Editable { get { return bEditable; } set { bEditable = value; oView.OptionsChanged(); } }
        public bool ReadOnly { get; set; }
        public bool PopulateServiceColumns { get; set; }
    }

    /// <summary>Selection options; MultiSelect changes the grid.</summary>
    public class GridOptionsSelection
    {
        private readonly GridView oView;
        internal GridOptionsSelection(GridView view) { oView = view; }

        public bool MultiSelect { get { return oView.MultiSelectEnabled; } set { oView.MultiSelectEnabled = value; oView.OptionsChanged(); } }
        /// <summary>
        /// These switches are only stored here and nothing reads them. DevExpress uses them when it
        /// paints the focused row, the focused cell and the selection.
        /// </summary>
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
    }

    /// <summary>Customization options; AllowSort stops header-click sorting.</summary>
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>Menu options (accepted; the grid has no column menus).</summary>
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    /// <summary>Appearances of a grid view's elements.</summary>
    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        public AppearanceObject GroupHeaderHotTracked { get; } = new AppearanceObject();
    }
    #endregion

    #region Event args
    /// <summary>Arguments of RowStyle: the appearance to use for the row.</summary>
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>Arguments of CalcRowHeight.</summary>
    public class RowHeightEventArgs : EventArgs
    {
        public RowHeightEventArgs(int rowHandle, int rowHeight) { RowHandle = rowHandle; RowHeight = rowHeight; }
        public int RowHandle { get; private set; }
        public int RowHeight { get; set; }
    }
    #endregion

    /// <summary>A table view: rows and columns shown by the grid control.</summary>
    public class GridView : ColumnView
    {
        private readonly GridOptionsView oOptionsView;
        private readonly GridOptionsBehavior oOptionsBehavior;
        private readonly GridOptionsSelection oOptionsSelection;
        private readonly GridOptionsCustomization oOptionsCustomization = new GridOptionsCustomization();
        private readonly GridOptionsMenu oOptionsMenu = new GridOptionsMenu();
        private readonly GridViewAppearances oAppearance = new GridViewAppearances();
        private readonly GridViewAppearances oPaintAppearance = new GridViewAppearances();

        public GridView()
        {
            oOptionsView = new GridOptionsView(this);
            oOptionsBehavior = new GridOptionsBehavior(this);
            oOptionsSelection = new GridOptionsSelection(this);
        }

        public GridOptionsView OptionsView { get { return oOptionsView; } }
        public GridOptionsBehavior OptionsBehavior { get { return oOptionsBehavior; } }
        public GridOptionsSelection OptionsSelection { get { return oOptionsSelection; } }
        public GridOptionsCustomization OptionsCustomization { get { return oOptionsCustomization; } }
        public GridOptionsMenu OptionsMenu { get { return oOptionsMenu; } }
        public GridViewAppearances Appearance { get { return oAppearance; } }
        /// <summary>
        /// PaintAppearance here is a separate set that nothing fills from Appearance. In DevExpress
        /// it holds the appearances actually used for painting.
        /// </summary>
        public GridViewAppearances PaintAppearance { get { return oPaintAppearance; } }

        /// <summary>
        /// FocusRectStyle and BorderStyle are only stored here, and the inner grid never reads
        /// them. DevExpress draws the focus rectangle and the view border by them.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public BorderStyles BorderStyle { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }

        internal void OptionsChanged() { if (IsShown && !IsLocked) GridControl.ApplyViewOptions(); }

        internal override bool ViewEditable { get { return oOptionsBehavior.Editable && !oOptionsBehavior.ReadOnly; } }
        internal override bool ShowHeaders { get { return oOptionsView.ShowColumnHeaders; } }
        internal override bool ShowIndicator { get { return oOptionsView.ShowIndicator; } }
        internal override bool AutoWidth { get { return oOptionsView.ColumnAutoWidth; } }
        internal override bool HorzLines { get { return oOptionsView.ShowHorzLines; } }
        internal override bool VertLines { get { return oOptionsView.ShowVertLines; } }
        internal override bool AllowHeaderSort { get { return oOptionsCustomization.AllowSort; } }

        /// <summary>What is at the point (grid control coordinates).</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            GridHitInfo o = new GridHitInfo(this, pt);
            if (!IsShown) return o;
            int iRow, iCol;
            DataGridViewHitTestType eType = GridControl.HitTestInner(pt, out iRow, out iCol);
            GridColumn oColumn = GridControl.ColumnAt(iCol);
            switch (eType)
            {
                case DataGridViewHitTestType.Cell:
                    o.Set(GridHitTest.RowCell, iRow, oColumn); break;
                case DataGridViewHitTestType.RowHeader:
                    o.Set(GridHitTest.RowIndicator, iRow, null); break;
                case DataGridViewHitTestType.ColumnHeader:
                    o.Set(GridHitTest.Column, ColumnView.InvalidRowHandle, oColumn); break;
                case DataGridViewHitTestType.TopLeftHeader:
                    o.Set(GridHitTest.ColumnPanel, ColumnView.InvalidRowHandle, null); break;
                case DataGridViewHitTestType.HorizontalScrollBar:
                    o.Set(GridHitTest.HScrollBar, ColumnView.InvalidRowHandle, null); break;
                case DataGridViewHitTestType.VerticalScrollBar:
                    o.Set(GridHitTest.VScrollBar, ColumnView.InvalidRowHandle, null); break;
                // The GroupPanel and Row kinds are never produced in this stub, while DevExpress
                // reports GroupPanel for its group panel.
                default:
                    o.Set(GridHitTest.EmptyRow, ColumnView.InvalidRowHandle, null); break;
            }
            return o;
        }

        /// <summary>Number of grouped columns (accepted; rows are shown ungrouped, sorted by the sort columns).</summary>
        public int GroupCount { get; set; }
        /// <summary>
        /// Empty in this stub, unlike DevExpress, where ExpandAllGroups opens every group row and
        /// SetRowExpanded expands or collapses the given group row.
        /// </summary>
        public void ExpandAllGroups() { }
        public void SetRowExpanded(int rowHandle, bool expanded) { }

        /// <summary>Scrolls the row into view.</summary>
        public void MakeRowVisible(int rowHandle) { if (IsShown) GridControl.ScrollToRow(rowHandle); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>Kind of element at a point.</summary>
    public enum GridHitTest { None, RowCell, RowIndicator, Column, ColumnPanel, EmptyRow, Row, GroupPanel, HScrollBar, VScrollBar }

    /// <summary>What is at a point of a grid view.</summary>
    public class GridHitInfo
    {
        internal GridHitInfo(Views.Grid.GridView view, Point pt)
        {
            View = view; HitTest = GridHitTest.None; RowHandle = Base.ColumnView.InvalidRowHandle;
        }

        internal void Set(GridHitTest eHit, int iRow, GridColumn oColumn) { HitTest = eHit; RowHandle = iRow; Column = oColumn; }

        public Views.Grid.GridView View { get; private set; }
        public GridHitTest HitTest { get; private set; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }

        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
    }
}

namespace DevExpress.XtraGrid.Views.Card
{
    /// <summary>A card view; shown by the grid control as rows like a table.</summary>
    public class CardView : ColumnView
    {
        public CardView() { }

        public int FocusedCardTopFieldIndex { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Layout.Events
{
    /// <summary>Geometry of a card caption.</summary>
    public class LayoutViewCardCaptionInfo
    {
        public Rectangle ButtonBounds { get; set; }
        public Rectangle CaptionBounds { get; set; }
    }

    /// <summary>Arguments of CustomDrawCardCaption.</summary>
    public class LayoutViewCustomDrawCardCaptionEventArgs : EventArgs
    {
        public LayoutViewCustomDrawCardCaptionEventArgs(GraphicsCache cache, LayoutViewCardCaptionInfo info, AppearanceObject appearance, int rowHandle, string cardCaption)
        {
            Cache = cache; Info = info; Appearance = appearance; RowHandle = rowHandle; CardCaption = cardCaption;
        }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache == null ? null : Cache.Graphics; } }
        public LayoutViewCardCaptionInfo Info { get; private set; }
        public Rectangle CaptionBounds { get { return Info == null ? Rectangle.Empty : Info.CaptionBounds; } }
        public AppearanceObject Appearance { get; private set; }
        public int RowHandle { get; private set; }
        public string CardCaption { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>Arguments of CustomCardCaptionImage.</summary>
    public class LayoutViewCardCaptionImageEventArgs : EventArgs
    {
        public LayoutViewCardCaptionImageEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
    }
}

