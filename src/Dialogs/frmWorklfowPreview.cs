using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Lassalle.Flow;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Preview of a workflow: the diagram of the team, coloured by the state of the stages when
    /// an object's run is shown, with the users of the stages below it. Embedded in the send
    /// screen (the stage picked in the diagram is the target of recall and of stage
    /// activation) or shown as a dialog for a team.
    /// </summary>
    public class frmWorklfowPreview : Form
    {
        #region Members
        /// <summary>True once the user changed a plan date in the users grid.</summary>
        public bool bPlanDateModifiedInWF = false;
        /// <summary>True when the send screen's planned finish date was changed.</summary>
        public bool bPlannedFDateChanged = false;
        /// <summary>Planned finish date set on the send screen.</summary>
        public string sPlannedFDate = string.Empty;
        /// <summary>Comma separated ids of the next stages picked on the send screen.</summary>
        public string sNextStageIDs = string.Empty;

        private Tools oTools;
        private cWorkFlow oWF;
        private DataSet oDsStageRes = new DataSet();
        private bool bShowNextStageRes = false;
        private int iFormOperation = 0;
        private DataSet oDsSelectedStages = null;

        private AddFlow afWorkFlow;
        private SplitContainer spcMain;
        private TabControl tabDetails;
        private TabPage tbpUsers;
        private TabPage tbpCheckList;
        private DataGridView dgvStageRes;
        private DataGridView dgvCheckList;
        private Panel pnlLegend;
        private Panel pnlButtons;
        private Button btnClose;
        private Button btnSelect;
        #endregion

        #region Properties
        /// <summary>Team whose workflow is shown.</summary>
        public int WFTeamId { get; set; }
        /// <summary>Run shown (-1: the team design only).</summary>
        public int RunID { get; set; }
        /// <summary>Current routing (-1: none).</summary>
        public int RoutingID { get; set; }
        /// <summary>Object routed (-1: none).</summary>
        public int ObjectId { get; set; }
        /// <summary>Type of the object routed.</summary>
        public string ObjectType { get; set; }
        /// <summary>Project of the object (-1/-2: none).</summary>
        public int ProjectID { get; set; }
        /// <summary>Workspace details of the routed item.</summary>
        public DataSet WSDetails { get; set; }
        /// <summary>1 when shown as a dialog from a team screen.</summary>
        public int FormCalledFrom { get; set; }
        /// <summary>1 lets the user pick the target stage (double click or Select) and close.</summary>
        public int DoubleClickEnabled { get; set; }

        /// <summary>1 when a target stage was picked, 0 otherwise.</summary>
        public int FormOperation
        {
            get { return iFormOperation; }
        }

        /// <summary>
        /// The picked target stage: table 0 with STAGE_ID, STAGE_NAME, LINK_TYPE, STAGE_TYPE,
        /// APPROVAL_OF_STAGE and table 1 with the STAGE_TYPE and APPROVAL_OF_STAGE of the stage.
        /// </summary>
        public DataSet SelectedStages
        {
            get { return oDsSelectedStages; }
        }

        /// <summary>
        /// The stage users of the run (LOGIN_NAME, STAGE_ID, PLAN_DATE, SEQUENCE ...) with the
        /// plan dates set in the preview.
        /// </summary>
        public DataSet StageResourceDetails
        {
            get { return oDsStageRes; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the preview; the caller sets the ids and calls HandleLoad.
        /// </summary>
        public frmWorklfowPreview(ref Tools roTools)
        {
            oTools = roTools;
            ObjectType = string.Empty;
            RunID = -1;
            RoutingID = -1;
            ObjectId = -1;
            InitializeComponent();
            oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            afWorkFlow = new AddFlow();
            spcMain = new SplitContainer();
            tabDetails = new TabControl();
            tbpUsers = new TabPage();
            tbpCheckList = new TabPage();
            dgvStageRes = new DataGridView();
            dgvCheckList = new DataGridView();
            pnlLegend = new Panel();
            pnlButtons = new Panel();
            btnClose = new Button();
            btnSelect = new Button();
            ((System.ComponentModel.ISupportInitialize)dgvStageRes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvCheckList).BeginInit();
            spcMain.SuspendLayout();
            SuspendLayout();

            afWorkFlow.Dock = DockStyle.Fill;
            afWorkFlow.CanDrawNode = false;
            afWorkFlow.CanDrawLink = false;
            afWorkFlow.CanMoveNode = false;
            afWorkFlow.CanSizeNode = false;
            afWorkFlow.CanLabelEdit = false;
            afWorkFlow.AfterSelect += new EventHandler(afWorkFlow_AfterSelect);
            afWorkFlow.DoubleClick += new EventHandler(afWorkFlow_DoubleClick);

            dgvStageRes.Dock = DockStyle.Fill;
            dgvStageRes.AllowUserToAddRows = false;
            dgvStageRes.AllowUserToDeleteRows = false;
            dgvStageRes.AutoGenerateColumns = false;
            dgvStageRes.RowHeadersVisible = false;
            dgvStageRes.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvStageRes.Columns.Add(TextColumn("STAGE_NAME", "Stage", true));
            dgvStageRes.Columns.Add(TextColumn("LOGIN_NAME", "Login name", true));
            dgvStageRes.Columns.Add(TextColumn("USER_NAME", "User name", true));
            dgvStageRes.Columns.Add(TextColumn("SEQUENCE", "Sequence", true));
            dgvStageRes.Columns.Add(TextColumn("PLAN_DATE", "Plan date", false));
            dgvStageRes.CellEndEdit += new DataGridViewCellEventHandler(dgvStageRes_CellEndEdit);
            dgvStageRes.DataError += new DataGridViewDataErrorEventHandler(dgvStageRes_DataError);

            dgvCheckList.Dock = DockStyle.Fill;
            dgvCheckList.ReadOnly = true;
            dgvCheckList.AllowUserToAddRows = false;
            dgvCheckList.AllowUserToDeleteRows = false;
            dgvCheckList.AutoGenerateColumns = false;
            dgvCheckList.RowHeadersVisible = false;
            dgvCheckList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCheckList.Columns.Add(TextColumn("STAGE_NAME", "Stage", true));
            dgvCheckList.Columns.Add(TextColumn("DESCR", "Checklist", true));

            tbpUsers.Text = "Stage users";
            tbpUsers.Controls.Add(dgvStageRes);
            tbpCheckList.Text = "Checklists";
            tbpCheckList.Controls.Add(dgvCheckList);
            tabDetails.Dock = DockStyle.Fill;
            tabDetails.TabPages.Add(tbpUsers);
            tabDetails.TabPages.Add(tbpCheckList);

            pnlLegend.Dock = DockStyle.Top;
            pnlLegend.Height = 26;

            spcMain.Dock = DockStyle.Fill;
            spcMain.Orientation = Orientation.Horizontal;
            spcMain.Panel1.Controls.Add(afWorkFlow);
            spcMain.Panel1.Controls.Add(pnlLegend);
            spcMain.Panel2.Controls.Add(tabDetails);
            spcMain.Panel2Collapsed = true;

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Size = new Size(700, 36);
            btnClose.Text = "Close";
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.Location = new Point(610, 6);
            btnClose.Click += new EventHandler(btnClose_Click);
            btnSelect.Text = "Select";
            btnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelect.Location = new Point(525, 6);
            btnSelect.Visible = false;
            btnSelect.Click += new EventHandler(btnSelect_Click);
            pnlButtons.Controls.Add(btnClose);
            pnlButtons.Controls.Add(btnSelect);

            ClientSize = new Size(700, 520);
            Controls.Add(spcMain);
            Controls.Add(pnlButtons);
            Name = "frmWorklfowPreview";
            Text = "Workflow preview";
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)dgvStageRes).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvCheckList).EndInit();
            spcMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        private static DataGridViewTextBoxColumn TextColumn(string sField, string sCaption, bool bReadOnly)
        {
            DataGridViewTextBoxColumn oCol = new DataGridViewTextBoxColumn();
            oCol.DataPropertyName = sField;
            oCol.HeaderText = sCaption;
            oCol.Name = sField;
            oCol.ReadOnly = bReadOnly;
            return oCol;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Draws the workflow: the run of the object when there is one (stages coloured by their
        /// state), otherwise the design of the team, and loads the stage users.
        /// </summary>
        public void HandleLoad()
        {
            DataTable oDtRunUsers = null;
            DataTable oDtColors = null;
            string sErr = string.Empty;
            try
            {
                oTools.Msg("Loading workflow...");
                if (ObjectId > 0 && !string.IsNullOrEmpty(ObjectType) && RunID > 0)
                {
                    if (oWF.ShowRunTime(ObjectId, ObjectType, ref oDtRunUsers, ref oDtColors, ref sErr) != 1)
                        throw new Exception(sErr);
                    SetStageResources(oDtRunUsers);
                    ShowLegendColors(oDtColors);
                }
                else if (WFTeamId > 0)
                {
                    DataSet oDs = new DataSet();
                    string[] saSql = new string[] {
                        "SELECT WF_ID FROM WF_TEAM_MST WHERE WF_TEAM_ID = $1",
                        "SELECT R.STAGE_ID, S.STAGE_NAME, R.LOGIN_NAME, U.USER_NAME, R.SEQUENCE " +
                        "FROM WF_TEAM_RES_DET R INNER JOIN WF_TEAM_STAGE_DET S ON S.WF_TEAM_ID = R.WF_TEAM_ID AND S.STAGE_ID = R.STAGE_ID " +
                        "LEFT OUTER JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME " +
                        "WHERE R.WF_TEAM_ID = $1 AND R.LOGIN_NAME IS NOT NULL ORDER BY R.STAGE_ID, R.SEQUENCE" };
                    if (oTools.QueryParams(saSql, ref oDs, ref sErr, WFTeamId) != 1)
                        throw new Exception(sErr);
                    if (oDs.Tables[0].Rows.Count == 0)
                        throw new Exception("The workflow of the team is not found.");
                    if (oWF.Show(oTools.ConvertToInt(oDs.Tables[0].Rows[0]["WF_ID"].ToString()), ref sErr) != 1)
                        throw new Exception(sErr);
                    SetStageResources(oDs.Tables[1]);
                }
                btnSelect.Visible = DoubleClickEnabled == 1;
                afWorkFlow.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "HandleLoad");
            }
            finally
            {
                oTools.Msg();
            }
        }

        /// <summary>
        /// Draws the workflow again (after a send changed the run).
        /// </summary>
        public void ShowPreview()
        {
            HandleLoad();
        }

        /// <summary>
        /// Hides the Close button (the preview is embedded).
        /// </summary>
        public void HideButtons()
        {
            pnlButtons.Visible = (FormCalledFrom == 1 || DoubleClickEnabled == 1) && TopLevel;
        }

        /// <summary>
        /// Shows the stage users (and checklists) under the diagram.
        /// </summary>
        public void ShowOptions()
        {
            spcMain.Panel2Collapsed = false;
        }

        /// <summary>
        /// Lets the diagram fill the preview.
        /// </summary>
        public void DockControl()
        {
            afWorkFlow.Dock = DockStyle.Fill;
            spcMain.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Shows or hides the colour legend of the stage states.
        /// </summary>
        public void ShowLegends()
        {
            try
            {
                if (afWorkFlow.Nodes.Count == 0)
                    HandleLoad();
                pnlLegend.Visible = !pnlLegend.Visible;
            }
            catch (Exception ex)
            {
                LogError(ex, "ShowLegends");
            }
        }

        /// <summary>
        /// Shows or hides the users of the next stages (those picked on the send screen).
        /// </summary>
        public void ShowNextStageRes()
        {
            try
            {
                if (afWorkFlow.Nodes.Count == 0)
                    HandleLoad();
                bShowNextStageRes = !bShowNextStageRes;
                spcMain.Panel2Collapsed = false;
                tabDetails.SelectedTab = tbpUsers;
                FilterStageResources(null);
            }
            catch (Exception ex)
            {
                LogError(ex, "ShowNextStageRes");
            }
        }

        /// <summary>
        /// Lists the checklists assigned to the stages of the team.
        /// </summary>
        public void UpdateCheckList()
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                if (afWorkFlow.Nodes.Count == 0)
                    HandleLoad();
                string[] saSql = new string[] { "SELECT S.STAGE_ID, S.STAGE_NAME, C.CHK_ID, M.DESCR FROM WF_TEAM_STAGE_CHK_LST_DET C " +
                    "INNER JOIN WF_TEAM_STAGE_DET S ON S.WF_TEAM_ID = C.WF_TEAM_ID AND S.STAGE_ID = C.STAGE_ID " +
                    "LEFT OUTER JOIN CHKL_MSTR M ON M.CHKL_ID = C.CHK_ID WHERE C.WF_TEAM_ID = $1 ORDER BY S.STAGE_ID" };
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, WFTeamId) != 1)
                    throw new Exception(sErr);
                dgvCheckList.DataSource = oDs.Tables[0];
                spcMain.Panel2Collapsed = false;
                tabDetails.SelectedTab = tbpCheckList;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "UpdateCheckList");
            }
        }

        /// <summary>
        /// Zooms the diagram; oValue is the zoom in percent (25 to 150).
        /// </summary>
        public void ZoomAddFlow(object oValue)
        {
            try
            {
                float fPercent = 100;
                if (oValue != null)
                    float.TryParse(Convert.ToString(oValue, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out fPercent);
                if (fPercent <= 0)
                    fPercent = 100;
                afWorkFlow.Zoom = new Zoom(fPercent / 100f, fPercent / 100f);
                afWorkFlow.Refresh();
            }
            catch (Exception ex)
            {
                LogError(ex, "ZoomAddFlow");
            }
        }

        /// <summary>
        /// When the planned finish date was changed on the send screen, gives it to the users of
        /// the next stages (sNextStageIDs).
        /// </summary>
        public void SetPlanDate()
        {
            try
            {
                if (!bPlannedFDateChanged || oDsStageRes.Tables.Count == 0)
                    return;
                DateTime dtPlan;
                if (!DateTime.TryParse(sPlannedFDate, out dtPlan))
                    return;
                List<string> lstStages = new List<string>((sNextStageIDs ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                DataTable oDt = oDsStageRes.Tables[0];
                foreach (DataRow oDr in oDt.Rows)
                {
                    if (lstStages.Contains(oDr["STAGE_ID"].ToString().Trim()))
                        oDr["PLAN_DATE"] = dtPlan;
                }
                oDt.AcceptChanges();
            }
            catch (Exception ex)
            {
                LogError(ex, "SetPlanDate");
            }
        }

        /// <summary>
        /// The stage picked in the diagram (STAGE_ID, STAGE_NAME) for the operation eOption.
        /// 1 with the stage in roDs; -1 with the reason in rsErr when no stage is picked.
        /// </summary>
        public int GetSelectedStage(cWorkFlow.SendOption eOption, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                Node oNode = afWorkFlow.SelectedItem as Node;
                if (oNode == null)
                {
                    rsErr = "Select a stage in the workflow preview.";
                    return -1;
                }
                int iStageId = StageId(oNode);
                if (iStageId <= 0)
                {
                    rsErr = "Select a stage in the workflow preview.";
                    return -1;
                }
                // The stage with its link type, type and approval rule; the second table holds
                // the team's stage row (STAGE_TYPE, APPROVAL_OF_STAGE).
                DataSet oDsStage = new DataSet();
                string[] saSql = new string[] { "SELECT STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2" };
                if (oTools.QueryParams(saSql, ref oDsStage, ref rsErr, WFTeamId, iStageId) != 1)
                    return -1;
                DataTable oDt = new DataTable("SELECTED_STAGE");
                oDt.Columns.Add("STAGE_ID", typeof(int));
                oDt.Columns.Add("STAGE_NAME", typeof(string));
                oDt.Columns.Add("LINK_TYPE", typeof(int));
                oDt.Columns.Add("STAGE_TYPE", typeof(int));
                oDt.Columns.Add("APPROVAL_OF_STAGE", typeof(int));
                DataRow oDr = oDt.Rows.Add(iStageId, oNode.Text, 0);
                if (oDsStage.Tables[0].Rows.Count > 0)
                {
                    oDr["STAGE_TYPE"] = oTools.ConvertToInt(oDsStage.Tables[0].Rows[0]["STAGE_TYPE"].ToString());
                    oDr["APPROVAL_OF_STAGE"] = oTools.ConvertToInt(oDsStage.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString());
                }
                oDt.AcceptChanges();
                DataTable oDtInfo = oDsStage.Tables[0].Copy();
                oDtInfo.TableName = "STAGE_INFO";
                roDs = new DataSet();
                roDs.Tables.Add(oDt);
                roDs.Tables.Add(oDtInfo);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "GetSelectedStage");
                return -1;
            }
        }
        #endregion

        #region Events
        private void afWorkFlow_AfterSelect(object sender, EventArgs e)
        {
            try
            {
                Node oNode = afWorkFlow.SelectedItem as Node;
                FilterStageResources(oNode);
            }
            catch (Exception ex)
            {
                LogError(ex, "afWorkFlow_AfterSelect");
            }
        }

        private void dgvStageRes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && dgvStageRes.Columns[e.ColumnIndex].DataPropertyName == "PLAN_DATE")
                bPlanDateModifiedInWF = true;
        }

        private void dgvStageRes_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void afWorkFlow_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClickEnabled == 1 && afWorkFlow.SelectedItem is Node)
                btnSelect_Click(sender, e);
        }

        /// <summary>
        /// Takes the picked stage as the target and closes the preview.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            DataSet oDs = null;
            string sErr = string.Empty;
            try
            {
                if (GetSelectedStage(cWorkFlow.SendOption.ByPass, ref oDs, ref sErr) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                oDsSelectedStages = oDs;
                iFormOperation = 1;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "btnSelect_Click");
            }
        }
        #endregion

        #region Methods
        private void SetStageResources(DataTable oDtUsers)
        {
            DataTable oDt = oDtUsers != null ? oDtUsers.Copy() : new DataTable("STAGE_RESOURCES");
            foreach (string sColumn in new string[] { "STAGE_ID", "STAGE_NAME", "LOGIN_NAME", "USER_NAME", "SEQUENCE", "PLAN_DATE" })
            {
                if (!oDt.Columns.Contains(sColumn))
                    oDt.Columns.Add(sColumn, sColumn == "PLAN_DATE" ? typeof(DateTime) : typeof(string));
            }
            oDt.AcceptChanges();
            oDsStageRes = new DataSet();
            oDsStageRes.Tables.Add(oDt);
            // Plan dates can be changed only for a run.
            dgvStageRes.Columns["PLAN_DATE"].ReadOnly = !(RunID > 0);
            dgvStageRes.DataSource = oDt.DefaultView;
            spcMain.Panel2Collapsed = false;
        }

        /// <summary>
        /// Lists the users of the picked stage, of the next stages when asked, or of all stages.
        /// </summary>
        private void FilterStageResources(Node oNode)
        {
            if (oDsStageRes.Tables.Count == 0)
                return;
            DataView oView = oDsStageRes.Tables[0].DefaultView;
            if (oNode != null && StageId(oNode) > 0)
                oView.RowFilter = "CONVERT(STAGE_ID, 'System.String') = '" + StageId(oNode) + "'";
            else if (bShowNextStageRes && !string.IsNullOrEmpty(sNextStageIDs))
                oView.RowFilter = "CONVERT(STAGE_ID, 'System.String') IN ('" + string.Join("','", sNextStageIDs.Split(',')) + "')";
            else
                oView.RowFilter = string.Empty;
        }

        private void ShowLegendColors(DataTable oDtColors)
        {
            pnlLegend.Controls.Clear();
            if (oDtColors == null || oDtColors.Rows.Count == 0)
                return;
            string[,] saLegend = new string[,] { { "CURRENT_STAGE_FILLCOLOR", "Current" }, { "COMPLETED_STAGE_FILLCOLOR", "Completed" },
                { "HOLDED_STAGE_FILLCOLOR", "On hold" }, { "DEFAULT_STAGE_FILLCOLOR", "Not reached" } };
            int iLeft = 6;
            for (int i = 0; i < saLegend.GetLength(0); i++)
            {
                if (!oDtColors.Columns.Contains(saLegend[i, 0]))
                    continue;
                Label lblColor = new Label();
                lblColor.BackColor = ColorTranslator.FromOle(oTools.ConvertToInt(oDtColors.Rows[0][saLegend[i, 0]].ToString()));
                lblColor.BorderStyle = BorderStyle.FixedSingle;
                lblColor.Location = new Point(iLeft, 6);
                lblColor.Size = new Size(14, 14);
                Label lblText = new Label();
                lblText.Text = saLegend[i, 1];
                lblText.Location = new Point(iLeft + 18, 6);
                lblText.AutoSize = true;
                pnlLegend.Controls.Add(lblColor);
                pnlLegend.Controls.Add(lblText);
                iLeft += 110;
            }
        }

        /// <summary>
        /// The stage id a diagram node carries (its Url, as the designer stores it).
        /// </summary>
        private int StageId(Node oNode)
        {
            int iStageId = oTools.ConvertToInt(oNode.Url);
            if (iStageId <= 0 && oNode.Tag != null)
                iStageId = oTools.ConvertToInt(oNode.Tag.ToString());
            return iStageId;
        }

        private void LogError(Exception ex, string sFunction)
        {
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
