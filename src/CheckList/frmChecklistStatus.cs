/*
 * Lists an object's checklist records from the DataSet passed in and adds a STATUS_DESC text
 * column derived from STATUS. Double-clicking a row opens frmCheckPointUpdations for that record
 * as a modal dialog. When the dialog closes with OK, the row's STATUS is recomputed from the
 * ticked checkpoints and the text is refreshed. The caller's own DataTable is changed, so the
 * caller sees the new column and statuses.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace CheckList
{
    /// <summary>
    /// The checklist records of an object with their status; a double-click opens the
    /// checkpoints of a record to tick and save.
    /// </summary>
    public class frmChecklistStatus : Form
    {
        #region Member Variables
        private Tools oTools;
        private DataSet oDsCheckLists = null;
        private DataGridView grdCheckLists;
        #endregion

        #region Constructor
        /// <summary>
        /// oDsCheckLists: the records (CHKL_TRN_ID, CHKL_ID, DESCR, STATUS).
        /// </summary>
        public frmChecklistStatus(DataSet oDsCheckLists, ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
            if (CChecklist.LoginTools == null) CChecklist.LoginTools = roTools;
            this.oDsCheckLists = oDsCheckLists;
            if (oDsCheckLists != null && oDsCheckLists.Tables.Count > 0)
            {
                DataTable dtList = oDsCheckLists.Tables[0];
                // The column is added only when it is missing, so passing the same DataSet again
                // does not fail on a duplicate column.
                if (!dtList.Columns.Contains("STATUS_DESC")) dtList.Columns.Add("STATUS_DESC", typeof(string));
                RefreshStatusText();
                grdCheckLists.DataSource = dtList;
            }
        }
        #endregion

        #region Private Functions
        private void RefreshStatusText()
        {
            foreach (DataRow oDr in oDsCheckLists.Tables[0].Rows)
            {
                if (oDr.RowState == DataRowState.Deleted) continue;
                // Comparing the text with "1" works for STATUS of any numeric type. Null or any
                // other value shows Open.
                oDr["STATUS_DESC"] = Convert.ToString(oDr["STATUS"]) == "1" ? "Completed" : "Open";
            }
        }

        private void grdCheckLists_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            DataRowView oRow = grdCheckLists.Rows[e.RowIndex].DataBoundItem as DataRowView;
            if (oRow == null) return;
            int iTransId = oTools.ConvertToInt(Convert.ToString(oRow["CHKL_TRN_ID"]));
            int iChecklistId = oTools.ConvertToInt(Convert.ToString(oRow["CHKL_ID"]));
            // The checkpoints are editable only for an existing record (id > 0). A row without a
            // record opens read-only.
            using (frmCheckPointUpdations oFrm = new frmCheckPointUpdations(Convert.ToString(oRow["DESCR"]), iChecklistId, iTransId, iTransId > 0, ref oTools))
            {
                if (oFrm.ShowDialog(this) != DialogResult.OK) return;
                bool bAllDone = true;
                if (oFrm.oDsCheckUpdation != null && oFrm.oDsCheckUpdation.Tables.Count > 0)
                    bAllDone = oFrm.oDsCheckUpdation.Tables[0].Select("CH_VALUE <> 1").Length == 0;
                // Writes through the bound DataRowView, so the grid row shows the change.
                oRow["STATUS"] = bAllDone ? 1 : 0;
                RefreshStatusText();
            }
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.grdCheckLists = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckLists)).BeginInit();
            this.SuspendLayout();
            this.grdCheckLists.Dock = DockStyle.Fill;
            this.grdCheckLists.AutoGenerateColumns = false;
            this.grdCheckLists.AllowUserToAddRows = false;
            this.grdCheckLists.AllowUserToDeleteRows = false;
            this.grdCheckLists.ReadOnly = true;
            this.grdCheckLists.RowHeadersVisible = false;
            this.grdCheckLists.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdCheckLists.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewTextBoxColumn colDescr = new DataGridViewTextBoxColumn();
            colDescr.DataPropertyName = "DESCR";
            colDescr.HeaderText = "Checklist";
            colDescr.FillWeight = 70;
            DataGridViewTextBoxColumn colStatus = new DataGridViewTextBoxColumn();
            colStatus.DataPropertyName = "STATUS_DESC";
            colStatus.HeaderText = "Status";
            colStatus.FillWeight = 30;
            this.grdCheckLists.Columns.AddRange(new DataGridViewColumn[] { colDescr, colStatus });
            this.grdCheckLists.CellDoubleClick += new DataGridViewCellEventHandler(this.grdCheckLists_CellDoubleClick);
            this.Controls.Add(this.grdCheckLists);
            this.ClientSize = new Size(480, 300);
            this.Text = "Checklists";
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckLists)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
