/*
 * A dialog that lists a copy of a table with a tick column in front, lets the user tick rows, and
 * gives back the ticked rows through SelectedRows after OK. SetList copies the table, adds the
 * IS_SELECTED column and ticks the rows whose keys were passed in. SetColumns then hides unlisted
 * columns and sets their headers, and it runs again after each data binding. Typing in the
 * look-for box filters the view over the shown string columns. In single mode a new tick clears
 * the other ticks, and a double click picks one row and closes the dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Search
{
    /// <summary>
    /// Picker shared by the search functions: lists the rows of a table, lets the user tick one
    /// (or several) of them and hands the ticked rows back.
    /// </summary>
    public class frmSearchList : Form
    {
        #region Member Variables
        /// <summary>
        /// This is the boolean tick column. If the table already has a column with this name, that
        /// column is kept and its values are overwritten at load.
        /// </summary>
        private const string SELECT_COLUMN = "IS_SELECTED";
        /// <summary>
        /// This is the picker's own copy of the list, so ticking never changes the caller's table.
        /// SelectedRows returns rows of this copy.
        /// </summary>
        private DataTable oDtList = null;
        private bool bMultiSelect = true;
        private DataGridView grdList;
        private TextBox txtLookFor;
        private Button btnOk;
        private Button btnCancel;
        private Label lblLookFor;
        /// <summary>
        /// These are the columns shown in the grid and searched by the look-for box. Null means all
        /// columns.
        /// </summary>
        private string[] saSearchColumns = null;
        /// <summary>
        /// Headers are matched to saSearchColumns by position. A shown column without a caption
        /// keeps its own name.
        /// </summary>
        private string[] saColumnCaptions = null;
        #endregion

        #region Constructor
        /// <summary>
        /// dtList is shown as it is; saCaptions gives the header of each shown column (the columns
        /// in saShowColumns, all columns when null). saPreSelected are key values ticked at start.
        /// </summary>
        public frmSearchList(string sTitle, DataTable dtList, string sKeyColumn, string[] saShowColumns,
            string[] saCaptions, bool bMulti, string[] saPreSelected)
        {
            InitializeComponent();
            SetList(sTitle, dtList, sKeyColumn, saShowColumns, saCaptions, bMulti, saPreSelected);
        }

        /// <summary>
        /// For pickers that load their list when shown (SetList).
        /// </summary>
        protected frmSearchList()
        {
            // SetList must run before the dialog is useful. Until then oDtList is null, so the
            // filter does nothing and SelectedRows is empty.
            InitializeComponent();
        }
        #endregion

        #region SetList
        /// <summary>
        /// Shows dtList in the picker (see the constructor).
        /// </summary>
        protected void SetList(string sTitle, DataTable dtList, string sKeyColumn, string[] saShowColumns,
            string[] saCaptions, bool bMulti, string[] saPreSelected)
        {
            this.Text = sTitle;
            bMultiSelect = bMulti;
            oDtList = dtList.Copy();
            if (!oDtList.Columns.Contains(SELECT_COLUMN))
                oDtList.Columns.Add(SELECT_COLUMN, typeof(bool)).SetOrdinal(0);
            foreach (DataRow oDr in oDtList.Rows)
            {
                bool bTick = false;
                // Keys are compared as trimmed strings with exact case. For example, a key of 12
                // is ticked only if saPreSelected holds "12".
                if (saPreSelected != null && sKeyColumn != null && oDtList.Columns.Contains(sKeyColumn))
                    bTick = Array.IndexOf(saPreSelected, Convert.ToString(oDr[sKeyColumn]).Trim()) >= 0;
                oDr[SELECT_COLUMN] = bTick;
            }
            // This marks the preset ticks as original values.
            oDtList.AcceptChanges();

            saSearchColumns = saShowColumns;
            saColumnCaptions = saCaptions;
            grdList.AutoGenerateColumns = true;
            // The grid is bound to DefaultView so that the look-for RowFilter narrows what it
            // shows.
            grdList.DataSource = oDtList.DefaultView;
            SetColumns();
        }

        /// <summary>
        /// Tick column first and editable; only the listed columns shown, with their captions.
        /// </summary>
        private void SetColumns()
        {
            foreach (DataGridViewColumn oCol in grdList.Columns)
            {
                if (oCol.DataPropertyName == SELECT_COLUMN)
                {
                    oCol.HeaderText = string.Empty;
                    oCol.Width = 30;
                    oCol.ReadOnly = false;
                    oCol.DisplayIndex = 0;
                    continue;
                }
                oCol.ReadOnly = true;
                // A column missing from saSearchColumns is hidden, but its data stays in the table
                // and in SelectedRows.
                int iIdx = saSearchColumns == null ? -1 : Array.IndexOf(saSearchColumns, oCol.DataPropertyName);
                oCol.Visible = saSearchColumns == null || iIdx >= 0;
                if (iIdx >= 0 && saColumnCaptions != null && iIdx < saColumnCaptions.Length)
                    oCol.HeaderText = saColumnCaptions[iIdx];
            }
        }

        /// <summary>
        /// Binding can regenerate the grid's columns, so the column setup is applied again here.
        /// </summary>
        private void grdList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            SetColumns();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The ticked rows of the list; empty when the dialog was cancelled.
        /// </summary>
        public DataRow[] SelectedRows
        {
            get
            {
                if (this.DialogResult != DialogResult.OK || oDtList == null) return new DataRow[0];
                // Select runs over the whole table and ignores the view filter, so rows ticked and
                // then filtered out are still returned.
                return oDtList.Select(SELECT_COLUMN + " = true");
            }
        }
        #endregion

        #region Events
        private void txtLookFor_TextChanged(object sender, EventArgs e)
        {
            if (oDtList == null) return;
            // Quotes are doubled, and [, * and % are bracketed, so the typed text matches
            // literally. For example, 50% becomes 50[%].
            string sText = txtLookFor.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
            if (sText.Length == 0)
            {
                oDtList.DefaultView.RowFilter = string.Empty;
                return;
            }
            string sFilter = string.Empty;
            foreach (DataColumn oCol in oDtList.Columns)
            {
                // Only string columns are searched. If none qualify, the filter stays empty and
                // all rows are shown.
                if (oCol.ColumnName == SELECT_COLUMN || oCol.DataType != typeof(string)) continue;
                if (saSearchColumns != null && Array.IndexOf(saSearchColumns, oCol.ColumnName) < 0) continue;
                // For "ab" over USER_NAME and LOGIN_NAME this builds [USER_NAME] LIKE '%ab%' OR
                // [LOGIN_NAME] LIKE '%ab%'.
                sFilter += (sFilter.Length > 0 ? " OR " : string.Empty) + "[" + oCol.ColumnName + "] LIKE '%" + sText + "%'";
            }
            oDtList.DefaultView.RowFilter = sFilter;
        }

        private void grdList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || grdList.Columns[e.ColumnIndex].DataPropertyName != SELECT_COLUMN) return;
            // The edit is committed first so the clicked box's new value is in the row before it
            // is read.
            CommitRows();
            if (bMultiSelect) return;
            // Single selection: a new tick clears the others.
            DataRowView oRowView = grdList.Rows[e.RowIndex].DataBoundItem as DataRowView;
            // Unticking a row leaves the other rows as they are.
            if (oRowView == null || !(oRowView[SELECT_COLUMN] is bool) || !(bool)oRowView[SELECT_COLUMN]) return;
            foreach (DataRow oDr in oDtList.Rows)
            {
                // This clears every other row, including rows the filter hides.
                if (!ReferenceEquals(oDr, oRowView.Row)) oDr[SELECT_COLUMN] = false;
            }
        }

        private void grdList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click picks a row only in single mode.
            if (e.RowIndex < 0 || bMultiSelect) return;
            DataRowView oRowView = grdList.Rows[e.RowIndex].DataBoundItem as DataRowView;
            if (oRowView == null) return;
            CommitRows();
            foreach (DataRow oDr in oDtList.Rows) oDr[SELECT_COLUMN] = ReferenceEquals(oDr, oRowView.Row);
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            CommitRows();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Ends the pending cell and row edits so the ticks are in the table.
        /// </summary>
        private void CommitRows()
        {
            grdList.EndEdit();
            // Ending the current edit on the binding also ends the pending DataRowView edit, so
            // the tick reaches the DataRow.
            if (grdList.DataSource != null && this.BindingContext != null)
                this.BindingContext[grdList.DataSource].EndCurrentEdit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With Cancel, SelectedRows returns an empty array.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The controls are built in code. AcceptButton and CancelButton tie Enter to the OK
        /// handler and Escape to the Cancel handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLookFor = new Label();
            this.txtLookFor = new TextBox();
            this.grdList = new DataGridView();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).BeginInit();
            this.SuspendLayout();

            this.lblLookFor.Text = "Look for:";
            this.lblLookFor.Location = new Point(8, 11);
            this.lblLookFor.AutoSize = true;

            this.txtLookFor.Location = new Point(70, 8);
            this.txtLookFor.Width = 300;
            this.txtLookFor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtLookFor.TextChanged += new EventHandler(this.txtLookFor_TextChanged);

            this.grdList.Location = new Point(8, 36);
            this.grdList.Size = new Size(464, 280);
            this.grdList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdList.AllowUserToAddRows = false;
            this.grdList.AllowUserToDeleteRows = false;
            this.grdList.RowHeadersVisible = false;
            this.grdList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grdList.CellContentClick += new DataGridViewCellEventHandler(this.grdList_CellContentClick);
            this.grdList.CellDoubleClick += new DataGridViewCellEventHandler(this.grdList_CellDoubleClick);
            this.grdList.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.grdList_DataBindingComplete);

            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(316, 324);
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(397, 324);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(480, 356);
            this.Controls.Add(this.lblLookFor);
            this.Controls.Add(this.txtLookFor);
            this.Controls.Add(this.grdList);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
