/*
 * Dialog that queries workflow teams from the database, lists them, shows the stages and users of
 * the current team, and hands the picked rows back in coDs. The constructors and public fields
 * only store settings, and the Load handler applies them to the controls before running LoadTeams.
 * LoadTeams builds one parameterised query from the filters and binds the result to the team grid.
 * Each change of the grid's current row calls LoadStages, and LoadTeams calls it once more after
 * making iTeamId current. OK copies the picked rows, in list order, into a new single-table
 * DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Search of workflow teams (WF_TEAM_MST joined to its workflow). The user filters by
    /// workflow and team name and picks one team, or several when bMultipleSel is set; the
    /// picked rows (WF_TEAM_ID, WF_TEAM_NAME, WF_ID, WF_NAME, STATUS) are in coDs after OK and
    /// coDs is null after Cancel. The stages and users of the focused team are listed below.
    /// </summary>
    public class frmSearchWFT : Form
    {
        #region Members
        /// <summary>The picked teams after OK; null when nothing was picked.</summary>
        public DataSet coDs = null;
        /// <summary>Screen the search is called from (1 transmittal, 2 bulk replace; -1 not set).</summary>
        public int iCalledFrom = -1;
        /// <summary>True to let the user pick several teams.</summary>
        public bool bMultipleSel = false;
        /// <summary>Comma separated team ids the list is limited to (empty: all teams).</summary>
        public string sWF_IDs = string.Empty;
        /// <summary>False locks the workflow name filter.</summary>
        public bool bCanChangeWFName = true;

        /// <summary>
        /// Database access; when null, neither grid is ever filled.
        /// </summary>
        private Tools oTools;
        private string sWFName = string.Empty;
        private bool bShowCM_NonDocTaskWF = true;
        /// <summary>
        /// Team to select and make current after each load; 0 or below selects nothing.
        /// </summary>
        private int iTeamId = -1;
        /// <summary>
        /// Team left out of the list; only values above 0 add the exclusion.
        /// </summary>
        private int iExcludeTeamId = -1;
        private bool bViewOnly = false;
        /// <summary>
        /// Table bound by the last successful LoadTeams; OK takes the result's columns and the row
        /// order from it.
        /// </summary>
        private DataTable oDtTeams = null;

        private Label lblWFName;
        private TextBox txtWFName;
        private Label lblTeamName;
        private TextBox txtTeamName;
        private Button btnSearch;
        private DataGridView dgvTeams;
        private DataGridView dgvStages;
        private SplitContainer spcMain;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Team search without the program's tools (shows nothing until tools are given).
        /// </summary>
        public frmSearchWFT()
        {
            // oTools stays null here, so Load returns before querying.
            InitializeComponent();
        }

        /// <summary>
        /// Team search over all teams.
        /// </summary>
        public frmSearchWFT(ref Tools roTools)
        {
            // Every other constructor chains here, so the controls exist before that constructor's
            // own fields are set; those fields are applied only in Load.
            oTools = roTools;
            InitializeComponent();
        }

        /// <summary>
        /// Team search starting with the workflow name filter rsDsgName.
        /// </summary>
        public frmSearchWFT(ref Tools roTools, ref string rsDsgName)
            : this(ref roTools)
        {
            sWFName = rsDsgName ?? string.Empty;
        }

        /// <summary>
        /// Team search starting with the workflow name filter rsDsgName; bShowCM_NonDocTaskWF
        /// false leaves out the teams registered only for other modules.
        /// </summary>
        public frmSearchWFT(ref Tools roTools, ref string rsDsgName, bool bShowCM_NonDocTaskWF)
            : this(ref roTools, ref rsDsgName)
        {
            this.bShowCM_NonDocTaskWF = bShowCM_NonDocTaskWF;
        }

        /// <summary>
        /// As above, with team iTeamId focused when it is listed.
        /// </summary>
        public frmSearchWFT(ref Tools roTools, ref string rsDsgName, bool bShowCM_NonDocTaskWF, int iTeamId)
            : this(ref roTools, ref rsDsgName, bShowCM_NonDocTaskWF)
        {
            this.iTeamId = iTeamId;
        }

        /// <summary>
        /// Shows team iTeamId only; bViewOnly true offers no selection (the team is only shown).
        /// </summary>
        public frmSearchWFT(ref Tools roTools, bool bViewOnly, int iTeamId)
            : this(ref roTools)
        {
            this.bViewOnly = bViewOnly;
            this.iTeamId = iTeamId;
            // Limiting the id list to this team makes LoadTeams return at most this one row.
            sWF_IDs = iTeamId.ToString();
        }

        /// <summary>
        /// Lists the teams of workflow sWFName; bOtherTeamsOnly true leaves out team iTeamId.
        /// </summary>
        public frmSearchWFT(ref Tools roTools, bool bOtherTeamsOnly, string sWFName, int iTeamId)
            : this(ref roTools)
        {
            this.sWFName = sWFName ?? string.Empty;
            // iTeamId is kept only as the exclusion, so no team is made current in this mode.
            if (bOtherTeamsOnly)
                iExcludeTeamId = iTeamId;
        }
        #endregion

        #region Initialize Components
        /// <summary>
        /// AcceptButton is the Search button, so Enter re-runs the search rather than confirming;
        /// Escape triggers Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            lblWFName = new Label();
            txtWFName = new TextBox();
            lblTeamName = new Label();
            txtTeamName = new TextBox();
            btnSearch = new Button();
            dgvTeams = new DataGridView();
            dgvStages = new DataGridView();
            spcMain = new SplitContainer();
            btnOK = new Button();
            btnCancel = new Button();
            Panel pnlTop = new Panel();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)dgvTeams).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvStages).BeginInit();
            spcMain.SuspendLayout();
            SuspendLayout();

            pnlTop.Dock = DockStyle.Top;
            pnlTop.Height = 40;
            lblWFName.Text = "Workflow";
            lblWFName.Location = new Point(8, 12);
            lblWFName.AutoSize = true;
            txtWFName.Location = new Point(70, 9);
            txtWFName.Size = new Size(170, 20);
            lblTeamName.Text = "Team";
            lblTeamName.Location = new Point(252, 12);
            lblTeamName.AutoSize = true;
            txtTeamName.Location = new Point(292, 9);
            txtTeamName.Size = new Size(170, 20);
            btnSearch.Text = "Search";
            btnSearch.Location = new Point(474, 7);
            btnSearch.Click += new EventHandler(btnSearch_Click);
            pnlTop.Controls.AddRange(new Control[] { lblWFName, txtWFName, lblTeamName, txtTeamName, btnSearch });

            dgvTeams.Dock = DockStyle.Fill;
            dgvTeams.ReadOnly = true;
            dgvTeams.AllowUserToAddRows = false;
            dgvTeams.AllowUserToDeleteRows = false;
            dgvTeams.AutoGenerateColumns = false;
            dgvTeams.RowHeadersVisible = false;
            dgvTeams.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvTeams.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvTeams.Columns.Add(TextColumn("WF_TEAM_NAME", "Team"));
            dgvTeams.Columns.Add(TextColumn("WF_NAME", "Workflow"));
            dgvTeams.Columns.Add(TextColumn("STATUS_DESC", "Status"));
            dgvTeams.SelectionChanged += new EventHandler(dgvTeams_SelectionChanged);
            dgvTeams.CellDoubleClick += new DataGridViewCellEventHandler(dgvTeams_CellDoubleClick);

            dgvStages.Dock = DockStyle.Fill;
            dgvStages.ReadOnly = true;
            dgvStages.AllowUserToAddRows = false;
            dgvStages.AllowUserToDeleteRows = false;
            dgvStages.AutoGenerateColumns = false;
            dgvStages.RowHeadersVisible = false;
            dgvStages.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvStages.Columns.Add(TextColumn("STAGE_NAME", "Stage"));
            dgvStages.Columns.Add(TextColumn("LOGIN_NAME", "Login name"));
            dgvStages.Columns.Add(TextColumn("USER_NAME", "User name"));

            spcMain.Dock = DockStyle.Fill;
            spcMain.Orientation = Orientation.Horizontal;
            spcMain.Panel1.Controls.Add(dgvTeams);
            spcMain.Panel2.Controls.Add(dgvStages);

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);

            AcceptButton = btnSearch;
            CancelButton = btnCancel;
            ClientSize = new Size(600, 460);
            Controls.Add(spcMain);
            Controls.Add(pnlTop);
            Controls.Add(pnlButtons);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmSearchWFT";
            Text = "Search workflow team";
            Load += new EventHandler(frmSearchWFT_Load);
            ((System.ComponentModel.ISupportInitialize)dgvTeams).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvStages).EndInit();
            spcMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Both grids have AutoGenerateColumns off, so only columns made here are shown, each bound
        /// to the named field.
        /// </summary>
        private static DataGridViewTextBoxColumn TextColumn(string sField, string sCaption)
        {
            DataGridViewTextBoxColumn oCol = new DataGridViewTextBoxColumn();
            oCol.DataPropertyName = sField;
            oCol.HeaderText = sCaption;
            oCol.Name = sField;
            return oCol;
        }
        #endregion

        #region Events
        private void frmSearchWFT_Load(object sender, EventArgs e)
        {
            try
            {
                txtWFName.Text = sWFName;
                // Public fields are read here, so the caller may set them after construction but
                // before showing the dialog.
                txtWFName.ReadOnly = !bCanChangeWFName;
                dgvTeams.MultiSelect = bMultipleSel;
                // View-only mode overrides the settings above and also blocks the double-click
                // pick.
                if (bViewOnly)
                {
                    Text = "Workflow team";
                    btnOK.Visible = false;
                    btnCancel.Text = "Close";
                    txtWFName.ReadOnly = true;
                    txtTeamName.ReadOnly = true;
                    btnSearch.Enabled = false;
                }
                if (oTools == null)
                    return;
                LoadTeams();
            }
            catch (Exception ex)
            {
                ShowError(ex, "frmSearchWFT_Load");
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (oTools != null)
                    LoadTeams();
            }
            catch (Exception ex)
            {
                ShowError(ex, "btnSearch_Click");
            }
        }

        private void dgvTeams_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Also fires when LoadTeams rebinds, clears or sets the selection, so the stage
                // list follows the current row.
                LoadStages();
            }
            catch (Exception ex)
            {
                ShowError(ex, "dgvTeams_SelectionChanged");
            }
        }

        private void dgvTeams_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header, so double-clicking a header picks nothing.
            if (e.RowIndex >= 0 && !bViewOnly)
                btnOK_Click(sender, EventArgs.Empty);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected the current row is used, so a focused but unselected team
                // can still be picked.
                List<DataRow> lstPicked = new List<DataRow>();
                foreach (DataGridViewRow oRow in dgvTeams.SelectedRows)
                {
                    DataRowView oView = oRow.DataBoundItem as DataRowView;
                    if (oView != null) lstPicked.Add(oView.Row);
                }
                if (lstPicked.Count == 0 && dgvTeams.CurrentRow != null && dgvTeams.CurrentRow.DataBoundItem is DataRowView)
                    lstPicked.Add(((DataRowView)dgvTeams.CurrentRow.DataBoundItem).Row);
                if (lstPicked.Count == 0)
                {
                    MessageBox.Show("Select a workflow team.", oTools != null ? oTools.ApplicationName : Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Rows are returned in list order, whatever order they were selected in.
                lstPicked.Sort((a, b) => oDtTeams.Rows.IndexOf(a).CompareTo(oDtTeams.Rows.IndexOf(b)));
                // Clone copies only the columns and ImportRow the values, so the result does not
                // share rows with the grid's table; AcceptChanges leaves each row Unchanged.
                DataTable oDtResult = oDtTeams.Clone();
                foreach (DataRow oDr in lstPicked)
                    oDtResult.ImportRow(oDr);
                oDtResult.AcceptChanges();
                coDs = new DataSet();
                coDs.Tables.Add(oDtResult);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ShowError(ex, "btnOK_Click");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Runs for the Cancel button and for Escape; the button's DialogResult then closes the
            // dialog.
            coDs = null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lists the teams that match the filters (obsolete teams, STATUS 2, and the internal
        /// team 1 are never listed).
        /// </summary>
        private void LoadTeams()
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            // The inner join drops teams whose workflow row is missing. A NULL status passes the
            // status filter and shows as Released, since only 0 shows Work in progress.
            string sSql = "SELECT WT.WF_TEAM_ID, WT.WF_TEAM_NAME, WT.WF_ID, WM.WF_NAME, WT.STATUS, " +
                "CASE WHEN WT.STATUS = 0 THEN 'Work in progress' ELSE 'Released' END AS STATUS_DESC " +
                "FROM WF_TEAM_MST WT INNER JOIN WF_MST WM ON WM.WF_ID = WT.WF_ID " +
                "WHERE ISNULL(WT.STATUS,0) <> 2 AND WT.WF_TEAM_ID <> 1";
            // Blank or whitespace-only boxes add no clause.
            if (txtWFName.Text.Trim().Length > 0)
            {
                // A locked name is the exact workflow; a typed one is matched as a part.
                if (bCanChangeWFName)
                    sSql += " AND UPPER(WM.WF_NAME) LIKE '%' || $1 || '%'";
                else
                    sSql += " AND WM.WF_NAME = $2";
            }
            // Both sides are upper-cased, so typing 'rev' finds 'Design Review'.
            if (txtTeamName.Text.Trim().Length > 0)
                sSql += " AND UPPER(WT.WF_TEAM_NAME) LIKE '%' || $3 || '%'";
            // Only parts that parse as numbers count; with none, the list is not limited by id.
            List<int> lstIds = IdList(sWF_IDs);
            if (lstIds.Count > 0)
                sSql += " AND WT.WF_TEAM_ID = ANY($4)";
            if (iExcludeTeamId > 0)
                sSql += " AND WT.WF_TEAM_ID <> $5";
            // Teams registered only for other modules than documents and tasks (module 1) are
            // left out unless they are asked for.
            if (!bShowCM_NonDocTaskWF)
                sSql += " AND (NOT EXISTS (SELECT 1 FROM WF_MODULE_MANGER MM WHERE MM.WF_TEAM_ID = WT.WF_TEAM_ID)" +
                        " OR EXISTS (SELECT 1 FROM WF_MODULE_MANGER MM WHERE MM.WF_TEAM_ID = WT.WF_TEAM_ID AND MM.MODULE_ID = 1))";
            sSql += " ORDER BY WM.WF_NAME, WT.WF_TEAM_NAME";

            oTools.Msg("Searching...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // All five values are passed on every call, in the order of $1 to $5, whether or
                // not their clause was added; the workflow text goes once upper-cased for LIKE and
                // once as typed for the exact match. Any result but 1 shows sErr and keeps the
                // previous list.
                if (oTools.QueryParams(new string[] { sSql }, ref oDs, ref sErr, txtWFName.Text.Trim().ToUpperInvariant(), txtWFName.Text.Trim(),
                    txtTeamName.Text.Trim().ToUpperInvariant(), lstIds.ToArray(), iExcludeTeamId) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                oDtTeams = oDs.Tables[0];
                // ClearSelection drops the selection the grid makes on binding, so only iTeamId,
                // when listed, ends up selected.
                dgvTeams.DataSource = oDtTeams;
                dgvTeams.ClearSelection();
                foreach (DataGridViewRow oRow in dgvTeams.Rows)
                {
                    DataRowView oView = oRow.DataBoundItem as DataRowView;
                    // Setting CurrentCell makes the matched row current, which is the row
                    // LoadStages reads.
                    if (oView != null && iTeamId > 0 && oTools.ConvertToInt(oView.Row["WF_TEAM_ID"].ToString()) == iTeamId)
                    {
                        oRow.Selected = true;
                        dgvTeams.CurrentCell = oRow.Cells[0];
                        break;
                    }
                }
                // Called again so the stage list matches the final current row, also when iTeamId
                // was not found.
                LoadStages();
            }
            finally
            {
                // Runs also after the early return on a failed query, so the wait cursor is reset
                // then too.
                oTools.Msg();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Lists the stages and stage users of the focused team.
        /// </summary>
        private void LoadStages()
        {
            if (oTools == null || dgvTeams.CurrentRow == null || !(dgvTeams.CurrentRow.DataBoundItem is DataRowView))
            {
                dgvStages.DataSource = null;
                return;
            }
            int iFocusedTeam = oTools.ConvertToInt(((DataRowView)dgvTeams.CurrentRow.DataBoundItem).Row["WF_TEAM_ID"].ToString());
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            // Left joins keep a stage without users as one row with empty login and user names; a
            // stage with three users gives three rows, ordered by stage id and user name.
            string sSql = "SELECT S.STAGE_ID, S.STAGE_NAME, R.LOGIN_NAME, U.USER_NAME FROM WF_TEAM_STAGE_DET S " +
                "LEFT OUTER JOIN WF_TEAM_RES_DET R ON R.WF_TEAM_ID = S.WF_TEAM_ID AND R.STAGE_ID = S.STAGE_ID " +
                "LEFT OUTER JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME " +
                "WHERE S.WF_TEAM_ID = $1 ORDER BY S.STAGE_ID, U.USER_NAME";
            // A failed query empties the stage grid without any message.
            if (oTools.QueryParams(new string[] { sSql }, ref oDs, ref sErr, iFocusedTeam) != 1)
            {
                dgvStages.DataSource = null;
                return;
            }
            dgvStages.DataSource = oDs.Tables[0];
        }

        /// <summary>
        /// The numeric ids of a list such as "7,9" or "'7','9'"; empty when none.
        /// </summary>
        private static List<int> IdList(string sList)
        {
            List<int> lstIds = new List<int>();
            if (!string.IsNullOrEmpty(sList))
            {
                foreach (string sPart in sList.Split(','))
                {
                    int iId;
                    // Each part is trimmed of spaces, then single quotes, then spaces again, so
                    // "'7', 9,x" gives 7 and 9; parts that do not parse are skipped.
                    if (int.TryParse(sPart.Trim().Trim('\'').Trim(), out iId))
                        lstIds.Add(iId);
                }
            }
            return lstIds;
        }

        private void ShowError(Exception ex, string sFunction)
        {
            MessageBox.Show(ex.Message, oTools != null ? oTools.ApplicationName : Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Logging has its own try, so a failure while logging raises nothing from the event
            // handler.
            try { if (oTools != null) oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
