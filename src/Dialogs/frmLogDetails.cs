/*
 * Shows the routing history rows of one object in a read-only grid. The active log comes from
 * cWorkFlow.GetRoutHistory, and the old log comes from a parameterised query on
 * WF_RUN_ROUTING_HISTORY_REV. The fields iCallFrom and bLoaded record which log is bound and
 * whether any load has happened. Methods that work on the grid first load the active log if
 * nothing is loaded yet. Each newly bound table raises DataBindingComplete, which resets the
 * columns to the default layout. A saved view is an XML file of column name, visibility and
 * display index, keyed by a FILE_ID that is recorded in ROUTING_VIEWS.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Routing history of an object, embedded in the send screen: the active log (the current
    /// run, CallFrom 1) or the old log (the archived cycles, CallFrom 0). The user can choose the
    /// columns, save the layout as a named view (ROUTING_VIEWS, one layout file per view), apply a
    /// saved view, go back to the default view and export the rows.
    /// </summary>
    public class frmLogDetails : Form
    {
        #region Members
        /// <summary>
        /// These log codes are stored in iCallFrom, and SaveView writes them to
        /// ROUTING_VIEWS.OLD_ACTIVE, so a saved view is tied to the log it was saved from.
        /// </summary>
        private const int iOLD_LOG = 0;
        private const int iACTIVE_LOG = 1;
        /// <summary>
        /// Get_Resultview also treats any id of zero or below like this value and shows the default
        /// view.
        /// </summary>
        private const int iDEFAULT_VIEW = -2;

        /// <summary>
        /// Shared by reference with every cWorkFlow and frmTimeLog this form creates.
        /// </summary>
        private Tools oTools;
        /// <summary>
        /// Both load methods change this before their query runs, so it names the requested log
        /// even when that load fails.
        /// </summary>
        private int iCallFrom = iACTIVE_LOG;
        /// <summary>
        /// Both load methods set this before querying, so a failed or throwing load still counts as
        /// loaded, and HandleLoad will not load again.
        /// </summary>
        private bool bLoaded = false;
        private DataGridView dgvHistory;
        private Label lblEmpty;
        #endregion

        #region Properties
        /// <summary>Team of the run.</summary>
        public int WFTeamId { get; set; }
        /// <summary>Run shown in the active log.</summary>
        public int RunID { get; set; }
        /// <summary>Current routing.</summary>
        public int RoutingID { get; set; }
        /// <summary>Object whose history is shown.</summary>
        public int ObjectId { get; set; }
        /// <summary>Type of the object (DOC, TSK ...).</summary>
        public string ObjectType { get; set; }

        /// <summary>The log shown: 1 the active log, 0 the old log.</summary>
        public int CallFrom
        {
            // Read-only from outside; only ActiveRoutingHistory and OldRoutingHistory change the
            // value.
            get { return iCallFrom; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the log view; the caller sets the ids and calls HandleLoad.
        /// </summary>
        public frmLogDetails(ref Tools roTools)
        {
            oTools = roTools;
            // Starts empty rather than null; the old-log queries also replace a null with an empty
            // string.
            ObjectType = string.Empty;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        /// <summary>
        /// Wiring DataBindingComplete here makes every later DataSource change reapply the default
        /// columns. lblEmpty is added last, so WinForms docks it first: it takes the top strip and
        /// the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            dgvHistory = new DataGridView();
            lblEmpty = new Label();
            ((System.ComponentModel.ISupportInitialize)dgvHistory).BeginInit();
            SuspendLayout();

            dgvHistory.Dock = DockStyle.Fill;
            dgvHistory.ReadOnly = true;
            dgvHistory.AllowUserToAddRows = false;
            dgvHistory.AllowUserToDeleteRows = false;
            dgvHistory.AllowUserToOrderColumns = true;
            dgvHistory.RowHeadersVisible = false;
            dgvHistory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvHistory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvHistory.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dgvHistory_DataBindingComplete);

            lblEmpty.Dock = DockStyle.Top;
            lblEmpty.Height = 24;
            lblEmpty.Visible = false;
            lblEmpty.Padding = new Padding(6, 4, 0, 0);

            ClientSize = new Size(700, 400);
            Controls.Add(dgvHistory);
            Controls.Add(lblEmpty);
            Name = "frmLogDetails";
            Text = "Routing history";
            ((System.ComponentModel.ISupportInitialize)dgvHistory).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads the active log the first time the view is shown.
        /// </summary>
        public void HandleLoad()
        {
            try
            {
                // Only the first call loads; later calls leave whichever log is showing.
                if (!bLoaded)
                    ActiveRoutingHistory();
            }
            catch (Exception ex)
            {
                LogError(ex, "HandleLoad");
            }
        }

        /// <summary>
        /// Shows the routing history of the current run (CallFrom becomes 1).
        /// </summary>
        public void ActiveRoutingHistory()
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                // Switching the state before the query means Get_Resultview, DefaultView and
                // SaveView treat the active log as current from here on.
                iCallFrom = iACTIVE_LOG;
                bLoaded = true;
                cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
                // An ObjectId below 1 skips the call, so sErr stays empty and the default text is
                // shown. Any result other than 1 from GetRoutHistory counts as failure.
                if (ObjectId < 1 || oWorkFlow.GetRoutHistory(ObjectId, ObjectType, ref oDs, ref sErr) != 1)
                {
                    ShowRows(null, sErr.Length > 0 ? sErr : "No routing history.");
                    return;
                }
                // A DataSet with no tables binds null, which clears the grid and shows the label.
                ShowRows(oDs.Tables.Count > 0 ? oDs.Tables[0] : null, "No routing history.");
            }
            catch (Exception ex)
            {
                LogError(ex, "ActiveRoutingHistory");
            }
        }

        /// <summary>
        /// Shows the archived routing history of the object, newest cycle first (CallFrom becomes 0).
        /// </summary>
        public void OldRoutingHistory()
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                iCallFrom = iOLD_LOG;
                bLoaded = true;
                // The LEFT OUTER JOIN keeps rows that have no team and names them 'MANUAL
                // ROUTING'. Rows are ordered by cycle descending, then by routing id and sub id
                // inside each cycle.
                string[] saSql = new string[] { "SELECT REV.CYCLE, REV.RUN_ID, REV.ROUTING_ID, REV.ROUTING_SUB_ID, " +
                    "CASE WHEN WTM.WF_TEAM_NAME IS NULL THEN 'MANUAL ROUTING' ELSE WTM.WF_TEAM_NAME END AS WF_TEAM_NAME, " +
                    "REV.FROM_STAGE_NAME, REV.STAGE_NAME, REV.SENTBY, REV.SENTTO, REV.SENT_DATE, REV.LAST_EDITED_ON, " +
                    "REV.ROUTING_COMMENTS, REV.REQUEST, REV.STATUS, REV.DUR_HH_MM, REV.TIME_SPENT_FORMAT, REV.REASSIGN_DETAILS " +
                    "FROM WF_RUN_ROUTING_HISTORY_REV REV LEFT OUTER JOIN WF_TEAM_MST WTM ON WTM.WF_TEAM_ID = REV.WF_TEAM_ID " +
                    "WHERE REV.OBJECT_ID = $1 AND REV.OBJECT_TYPE = $2 " +
                    "ORDER BY REV.CYCLE DESC, REV.ROUTING_ID, REV.ROUTING_SUB_ID" };
                // $1 and $2 are filled from ObjectId and ObjectType in that order. On failure the
                // grid is cleared and the label shows sErr, which may be empty.
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, ObjectId, ObjectType ?? string.Empty) != 1)
                {
                    ShowRows(null, sErr);
                    return;
                }
                ShowRows(oDs.Tables.Count > 0 ? oDs.Tables[0] : null, "No old routing history.");
            }
            catch (Exception ex)
            {
                LogError(ex, "OldRoutingHistory");
            }
        }

        /// <summary>
        /// Asks for a name and saves the current column layout as a view of the current log.
        /// </summary>
        public void SaveView()
        {
            string sErr = string.Empty;
            try
            {
                // Loading first gives the grid columns, so the saved layout is never empty.
                if (!bLoaded)
                    ActiveRoutingHistory();
                string sViewName = AskViewName();
                // Cancel or a blank name returns before any id is drawn or any file is written.
                if (sViewName.Length == 0)
                    return;

                int iFileId = 0;
                cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
                // A fresh FILE_ID names the layout file; for example, id 57 gives "ROUTING
                // VIEWS\57.xml".
                if (oWorkFlow.GetNextId("FILE_ID", ref iFileId, ref sErr) != 1)
                    throw new Exception(sErr);
                // The file is written before the row is inserted, so a failing insert leaves the
                // file on disk with no row pointing to it.
                WriteLayout(LayoutFile(iFileId));

                // A negative result from ExecuteParams counts as failure. The row stores the
                // current log code and the login name.
                if (oTools.ExecuteParams("INSERT INTO ROUTING_VIEWS (VIEW_NAME, FILE_ID, OLD_ACTIVE, LOGIN_NAME) VALUES ($1, $2, $3, $4)",
                    ref sErr, sViewName, iFileId, iCallFrom, oTools.LoginName) < 0)
                    throw new Exception(sErr);
            }
            catch (Exception ex)
            {
                // Errors from id, file or insert are shown to the user and then logged.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "SaveView");
            }
        }

        /// <summary>
        /// Applies the saved view iFileId to the current log; -2 is the default view.
        /// </summary>
        public void Get_Resultview(int iFileId)
        {
            try
            {
                if (!bLoaded)
                    ActiveRoutingHistory();
                // Both -2 and any id of zero or below fall back to the default columns of the log
                // now shown.
                if (iFileId == iDEFAULT_VIEW || iFileId <= 0)
                {
                    DefaultView(iCallFrom);
                    return;
                }
                string sFile = LayoutFile(iFileId);
                // A view whose file is missing also falls back to the default view.
                if (!File.Exists(sFile))
                {
                    DefaultView(iCallFrom);
                    return;
                }
                DataSet oDsLayout = new DataSet();
                oDsLayout.ReadXml(sFile);
                // An empty layout file leaves the grid as it is.
                if (oDsLayout.Tables.Count == 0)
                    return;
                // Columns are matched by name. Names not in the grid are skipped, and grid columns
                // not in the file keep their current state.
                foreach (DataRow oDr in oDsLayout.Tables[0].Rows)
                {
                    string sColumn = oDr["COLUMN_NAME"].ToString();
                    if (!dgvHistory.Columns.Contains(sColumn))
                        continue;
                    DataGridViewColumn oCol = dgvHistory.Columns[sColumn];
                    // VISIBLE is compared as text, so only a stored 1 shows the column.
                    oCol.Visible = oDr["VISIBLE"].ToString() == "1";
                    int iIndex = oTools.ConvertToInt(oDr["DISPLAY_INDEX"].ToString());
                    // Out-of-range indexes are ignored; for example, 3 is applied on a 17-column
                    // grid but 20 is not. Setting DisplayIndex shifts the other columns to make
                    // room.
                    if (iIndex >= 0 && iIndex < dgvHistory.Columns.Count)
                        oCol.DisplayIndex = iIndex;
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "Get_Resultview");
            }
        }

        /// <summary>
        /// Shows the default columns of the log iCallFrom, in their query order.
        /// </summary>
        public void DefaultView(int iCallFrom)
        {
            try
            {
                // The parameter hides the field, so this.iCallFrom is the log shown. If nothing is
                // loaded or the other log is asked for, that log is loaded; its binding resets the
                // columns through DataBindingComplete. Any value other than 0 means the active
                // log.
                if (!bLoaded || iCallFrom != this.iCallFrom)
                {
                    if (iCallFrom == iOLD_LOG) OldRoutingHistory();
                    else ActiveRoutingHistory();
                    return;
                }
                // The requested log is already bound, so only the layout is reset, without a new
                // query.
                ApplyDefaultColumns();
            }
            catch (Exception ex)
            {
                LogError(ex, "DefaultView");
            }
        }

        /// <summary>
        /// Lets the user choose the columns shown in the log iCallFrom.
        /// </summary>
        public void GroupColumns(int iCallFrom)
        {
            try
            {
                // Makes sure the grid holds the requested log before its columns are listed.
                if (!bLoaded || iCallFrom != this.iCallFrom)
                    DefaultView(iCallFrom);
                using (Form oFrm = new Form())
                {
                    CheckedListBox clbColumns = new CheckedListBox();
                    clbColumns.Dock = DockStyle.Fill;
                    clbColumns.CheckOnClick = true;
                    // Kept in step with the list items by index, so item i maps back to column i
                    // after the dialog closes.
                    List<DataGridViewColumn> lstColumns = new List<DataGridViewColumn>();
                    foreach (DataGridViewColumn oCol in dgvHistory.Columns)
                    {
                        lstColumns.Add(oCol);
                        clbColumns.Items.Add(oCol.HeaderText, oCol.Visible);
                    }
                    Button btnOK = new Button();
                    btnOK.Text = "OK";
                    btnOK.Dock = DockStyle.Bottom;
                    btnOK.DialogResult = DialogResult.OK;
                    oFrm.Text = "Choose columns";
                    oFrm.StartPosition = FormStartPosition.CenterParent;
                    oFrm.Size = new Size(280, 380);
                    oFrm.MinimizeBox = false;
                    oFrm.ShowInTaskbar = false;
                    oFrm.Controls.Add(clbColumns);
                    oFrm.Controls.Add(btnOK);
                    oFrm.AcceptButton = btnOK;
                    // Closing the window without OK leaves visibility unchanged.
                    if (oFrm.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Changes are applied only after OK. Unticking every item hides every column.
                    for (int i = 0; i < lstColumns.Count; i++)
                        lstColumns[i].Visible = clbColumns.GetItemChecked(i);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "GroupColumns");
            }
        }

        /// <summary>
        /// Writes the shown columns of the rows to a comma separated file the user chooses
        /// (spreadsheet programs open it).
        /// </summary>
        public void ExportToExcel()
        {
            try
            {
                // Loads the active log first, so an export before any load writes its rows.
                if (!bLoaded)
                    ActiveRoutingHistory();
                using (SaveFileDialog oDlg = new SaveFileDialog())
                {
                    oDlg.Filter = "CSV files (*.csv)|*.csv";
                    oDlg.FileName = "RoutingHistory.csv";
                    if (oDlg.ShowDialog(this) != DialogResult.OK)
                        return;
                    List<DataGridViewColumn> lstColumns = new List<DataGridViewColumn>();
                    // Only visible columns are exported, sorted by DisplayIndex, so the file
                    // matches the on-screen order, including columns the user dragged.
                    foreach (DataGridViewColumn oCol in dgvHistory.Columns)
                        if (oCol.Visible) lstColumns.Add(oCol);
                    lstColumns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));

                    StringBuilder sbFile = new StringBuilder();
                    List<string> lstValues = new List<string>();
                    foreach (DataGridViewColumn oCol in lstColumns)
                        lstValues.Add(CsvValue(oCol.HeaderText));
                    sbFile.AppendLine(string.Join(",", lstValues.ToArray()));
                    foreach (DataGridViewRow oRow in dgvHistory.Rows)
                    {
                        lstValues.Clear();
                        foreach (DataGridViewColumn oCol in lstColumns)
                            lstValues.Add(CsvValue(Convert.ToString(oRow.Cells[oCol.Index].FormattedValue, CultureInfo.CurrentCulture)));
                        sbFile.AppendLine(string.Join(",", lstValues.ToArray()));
                    }
                    // Encoding.UTF8 writes a byte order mark at the start of the file.
                    File.WriteAllText(oDlg.FileName, sbFile.ToString(), Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "ExportToExcel");
            }
        }

        /// <summary>
        /// Shows the time log of the last archived run of the object (an obsolete or revoked
        /// document opened from its details has no active run).
        /// </summary>
        public void GetOldTimeLog(bool bIsObsolete, bool bRevokedAndNoActiveWFlow, bool bIsCalledFromDocDetails)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                // Runs only when opened from document details for an obsolete document or a
                // revoked one with no active workflow; otherwise it returns without a message.
                if (!((bIsObsolete || bRevokedAndNoActiveWFlow) && bIsCalledFromDocDetails))
                    return;
                // The highest archived RUN_ID of the object is taken as its last run.
                string[] saSql = new string[] { "SELECT MAX(RUN_ID) AS RUN_ID FROM WF_RUN_ROUTING_HISTORY_REV WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2" };
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, ObjectId, ObjectType ?? string.Empty) != 1)
                    throw new Exception(sErr);
                int iOldRunId = 0;
                if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    iOldRunId = oTools.ConvertToInt(oDs.Tables[0].Rows[0]["RUN_ID"].ToString());
                // Any run id below 1, including the case where no row came back, shows the
                // information message instead of the time log.
                if (iOldRunId < 1)
                {
                    MessageBox.Show("No time log is available.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                using (frmTimeLog oFrmLog = new frmTimeLog(ref oTools, iOldRunId, true))
                {
                    oFrmLog.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "GetOldTimeLog");
            }
        }
        #endregion

        #region Events
        private void dgvHistory_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                // Reset is raised when a new DataSource is bound, so each load starts from the
                // default layout and drops any view applied earlier.
                if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset)
                    ApplyDefaultColumns();
            }
            catch (Exception ex)
            {
                LogError(ex, "dgvHistory_DataBindingComplete");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Null clears the grid. The label is shown for null or zero rows; otherwise it is hidden,
        /// but its text is still updated.
        /// </summary>
        private void ShowRows(DataTable oDt, string sEmptyText)
        {
            dgvHistory.DataSource = oDt;
            lblEmpty.Text = sEmptyText;
            lblEmpty.Visible = oDt == null || oDt.Rows.Count == 0;
        }

        /// <summary>
        /// Hides the id columns, shows the rest in query order with readable captions.
        /// </summary>
        private void ApplyDefaultColumns()
        {
            // The list covers id columns of either log's result; names absent from the bound table
            // have no effect.
            string[] saHidden = new string[] { "ROUTING_ID", "ROUTING_SUB_ID", "FROM_ROUTING_ID", "FROM_ROUTING_SUB_ID", "FROM_STAGE_ID",
                "SENT_TO_STAGE_ID", "RUN_ID", "WF_TEAM_ID", "CLIP", "SENT_TO", "SENT_BY", "USER_NAME", "BY_USER_NAME", "SEQUENCE",
                "OPERATION_TYPE", "OBJECT_ID", "OBJECT_TYPE" };
            for (int i = 0; i < dgvHistory.Columns.Count; i++)
            {
                DataGridViewColumn oCol = dgvHistory.Columns[i];
                // Resetting DisplayIndex to the column's own index undoes any user reordering and
                // restores query order.
                oCol.DisplayIndex = i;
                oCol.Visible = Array.IndexOf(saHidden, oCol.Name) < 0;
                oCol.HeaderText = Caption(oCol.Name);
            }
        }

        private static string Caption(string sColumn)
        {
            switch (sColumn)
            {
                case "SENTTO": return "Sent to";
                case "SENTBY": return "Sent by";
                case "SENT_DATE": return "Sent on";
                case "LAST_EDITED_ON": return "Acted on";
                case "ROUTING_COMMENTS": return "Comments";
                case "RECEIVERS_COMMENTS": return "Receiver's comments";
                case "DUR_HH_MM": return "Time booked (hh:mm)";
                case "TIME_SPENT_FORMAT": return "Time spent";
                case "FROM_STAGE_NAME": return "From stage";
                case "STAGE_NAME": return "Stage";
                case "WF_TEAM_NAME": return "Workflow team";
                case "PLAN_DATE": return "Plan date";
                case "PERCENT_USER_COMPLETED": return "% completed";
                case "USER_PERCENT_DESC": return "Progress";
                case "REASSIGN_DETAILS": return "Reassigned";
                case "HELD_DETAILS": return "Held";
                case "CHECK_OUT_DURATION": return "Check-out duration";
            }
            // Fallback caption: underscores become spaces and the result is title-cased in the
            // invariant culture; for example, "OBJECT_TYPE" gives "Object Type" and "CYCLE" gives
            // "Cycle".
            CultureInfo oCulture = CultureInfo.InvariantCulture;
            return oCulture.TextInfo.ToTitleCase(sColumn.Replace('_', ' ').ToLowerInvariant());
        }

        private string LayoutFile(int iFileId)
        {
            // The folder sits under the application path and is created on demand, so both saving
            // and reading a view can create it.
            string sDir = Path.Combine(oTools.ApplicationPath, "ROUTING VIEWS");
            if (!Directory.Exists(sDir))
                Directory.CreateDirectory(sDir);
            // Invariant digits keep the file name the same whatever the user's culture.
            return Path.Combine(sDir, iFileId.ToString(CultureInfo.InvariantCulture) + ".xml");
        }

        private void WriteLayout(string sFile)
        {
            DataTable oDt = new DataTable("LAYOUT");
            oDt.Columns.Add("COLUMN_NAME", typeof(string));
            oDt.Columns.Add("VISIBLE", typeof(int));
            oDt.Columns.Add("DISPLAY_INDEX", typeof(int));
            // One row per grid column, hidden ones included, so a restored view can hide columns
            // as well as show them.
            foreach (DataGridViewColumn oCol in dgvHistory.Columns)
                oDt.Rows.Add(oCol.Name, oCol.Visible ? 1 : 0, oCol.DisplayIndex);
            DataSet oDs = new DataSet("ROUTING_VIEW");
            oDs.Tables.Add(oDt);
            // WriteSchema keeps the column types for ReadXml in Get_Resultview and overwrites any
            // file already there.
            oDs.WriteXml(sFile, XmlWriteMode.WriteSchema);
        }

        private string AskViewName()
        {
            using (Form oFrm = new Form())
            {
                Label lblName = new Label();
                TextBox txtName = new TextBox();
                Button btnOK = new Button();
                Button btnCancel = new Button();
                lblName.Text = "View name";
                lblName.Location = new Point(10, 14);
                lblName.AutoSize = true;
                txtName.Location = new Point(80, 11);
                txtName.Size = new Size(200, 20);
                txtName.MaxLength = 100;
                btnOK.Text = "OK";
                btnOK.Location = new Point(124, 42);
                btnOK.DialogResult = DialogResult.OK;
                btnCancel.Text = "Cancel";
                btnCancel.Location = new Point(205, 42);
                btnCancel.DialogResult = DialogResult.Cancel;
                oFrm.Text = "Save view";
                oFrm.ClientSize = new Size(292, 76);
                oFrm.FormBorderStyle = FormBorderStyle.FixedDialog;
                oFrm.StartPosition = FormStartPosition.CenterParent;
                oFrm.MaximizeBox = false;
                oFrm.MinimizeBox = false;
                oFrm.ShowInTaskbar = false;
                oFrm.Controls.AddRange(new Control[] { lblName, txtName, btnOK, btnCancel });
                oFrm.AcceptButton = btnOK;
                oFrm.CancelButton = btnCancel;
                // Cancel, Escape or closing the window returns an empty name, which SaveView
                // treats as "do not save".
                if (oFrm.ShowDialog(this) != DialogResult.OK)
                    return string.Empty;
                // Trimmed so a name of only spaces becomes empty and is rejected; MaxLength caps
                // the input at 100 characters.
                return txtName.Text.Trim();
            }
        }

        private static string CsvValue(string sValue)
        {
            sValue = sValue ?? string.Empty;
            // Values containing a comma, a quote or a line break are quoted, and inner quotes are
            // doubled; for example, a,"b" becomes "a,""b""". Null becomes an empty field.
            if (sValue.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                return "\"" + sValue.Replace("\"", "\"\"") + "\"";
            return sValue;
        }

        private void LogError(Exception ex, string sFunction)
        {
            // Failures inside logging are swallowed so that no catch block in this form can throw.
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
