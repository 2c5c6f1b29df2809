/*
 * Lets a user change which users are assigned to the stages of one object's running workflow, then
 * submit the change. The constructor loads the run's routing rows and stage names into
 * oDsObjectParams. Load draws the run-time diagram through cWorkFlow, builds oDsResource as the
 * baseline assignments and copies it into oDsReasignResource, the working set the user edits.
 * Clicking a stage node sets iStageId and filters both grids to that stage; the add-users button
 * merges a user picker's answer into the working set, and the grid editors mark edited rows. Each
 * working row carries a ROW_STATUS code (O, A, U, D, CA or CD) that SaveReassignWFUsers turns into
 * add, update or delete entries for the gateway's ReassignResources operation. The handlers index
 * Tables[0] of both datasets, so they depend on Load having built them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Shared;
using WMsg;
using Lassalle.Flow;
using Utilities;
using Search;
using Lassalle.XMLFlow;

namespace Workflow
{
    /// <summary>
    /// Keeps its state in fields shared by the handlers: the datasets, the selected stage id, and
    /// the run and team ids read in Load.
    /// </summary>
    public class frmReassignResource : System.Windows.Forms.Form
    {
        #region Constructors
        /// <summary>
        /// Builds the controls only; oTools, sObjectType and iObjectId stay unset, so the
        /// data-loading path needs the constructor below.
        /// </summary>
        public frmReassignResource()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Reassign Resource Workflow
        /// </summary>
        public frmReassignResource(ref Tools roTools, string vsObjectType, int viObjectID)
        {

            // Starts at -1, the value the check below treats as a failed query.
            int iRet = -1;

            InitializeComponent();

            // The caller's Tools instance is kept and used for every query, message caption and
            // error log in the form; the object type and id pick the workflow run to load.
            oTools = roTools;
            sObjectType = vsObjectType;
            iObjectId = viObjectID;
            string sMsg = string.Empty;
            try
            {
                // Single quotes are doubled so the type text stays inside the N'...' literals of
                // the SQL below, and a null type becomes an empty string. The id is an int and is
                // concatenated as digits.
                string sSafeObjectType = (sObjectType ?? string.Empty).Replace("'", "''");
                // One string holding two statements separated by a semicolon, so oDsObjectParams
                // receives two tables. Table 0 joins the run, its stage status, routing history
                // and team stage detail rows for this object; Load reads OBJECT_TYPE, OBJECT_ID,
                // RUN_ID and WF_TEAM_ID from its first row. Table 1 lists STAGE_NAME and STAGE_ID
                // for the run's team stages; the validation code looks up stage names there, and
                // the save code builds one INPUT_MAIN row per listed stage that has resource
                // entries.
                string[] sParams = { "*,SELECT WR.RUN_ID, WR.OBJECT_ID, WRSS.ROUTING_ID, RH.ROUTING_SUB_ID, SENT_BY, FROM_STAGE_ID, SENT_TO_STAGE_ID STAGE_ID, SENT_TO,OBJECT_TYPE,WR.GUIDED_UNGUIDED, WR.WF_TEAM_ID,WRSS.STAGE_TYPE, STAGE_NAME," +
                                      "RH.SENT_TO_STAGE_ID   ,RH.PROGRESS_MODE , WRSS.RESPONSE ,RH.REQUEST , (SELECT IS_EXTERNAL FROM WF_RUN_STAGE_STATUS WHERE WF_RUN_STAGE_STATUS.ROUTING_ID=RH.ROUTING_ID) IS_EXTERNAL ," +
                                      "RH.FROM_ROUT_SUB_ID ,RH.USR_ACCESS  ,RH.DUE_DATE , RH.ALERT_STATUS ,RH.FROM_ROUTING_ID  FROM WF_RUN WR  INNER JOIN WF_RUN_STAGE_STATUS WRSS ON WR.RUN_ID=WRSS.RUN_ID " +
                                      "INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.ROUTING_ID=WRSS.ROUTING_ID INNER JOIN WF_TEAM_STAGE_DET SD ON " +
                                      " WR.WF_TEAM_ID = SD.WF_TEAM_ID AND SD.STAGE_ID = RH.SENT_TO_STAGE_ID " +
                                      " WHERE OBJECT_ID = " + viObjectID + " AND WR.OBJECT_TYPE =  N'" + sSafeObjectType + "' ; select STAGE_NAME,STAGE_ID from WF_TEAM_STAGE_DET SD " +
                                      "   INNER JOIN WF_RUN  ON  WF_RUN.WF_TEAM_ID = SD.WF_TEAM_ID AND WF_RUN.OBJECT_TYPE =  N'" + sSafeObjectType + "' AND OBJECT_ID = " + viObjectID };
                // GetData reports -1 on failure and puts the reason in sMsg.
                iRet = oTools.GetData(oTools.Native, sParams, ref oDsObjectParams, ref sMsg);
                // Returning leaves oDsObjectParams without rows, so Load shows M_4245 and closes
                // the form instead of drawing a diagram.
                if (iRet == -1)//error
                {
                    System.Windows.Forms.MessageBox.Show(sMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                // The message box runs after logging; ErrorLog sits in its own try so a logging
                // failure cannot keep the user from seeing the error.
                sMsg = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                System.Windows.Forms.MessageBox.Show(sMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

        }

        #endregion

        #region Private Variable Declaration Area

        bool bShift = false;
        private MouseEventArgs oMEA;
        /// <summary>
        /// Created in Load and bound to afWorkFlow; it draws the run-time diagram and supplies the
        /// force-closed display setting.
        /// </summary>
        private cWorkFlow oWF;
        private Tools oTools;
        /// <summary>
        /// Two tables from the constructor query: routing rows (table 0) and stage names with ids
        /// (table 1).
        /// </summary>
        private DataSet oDsObjectParams = new DataSet();
        /// <summary>
        /// Filled by ShowRunTime with one row per assigned user and stage; Load then adds
        /// ROW_STATUS and RUN_ID if they are missing.
        /// </summary>
        private DataTable oDtRunUsers = new DataTable();
        /// <summary>
        /// Row 0 supplies the OLE fill colors for completed, current and default stages, shown in
        /// the legend labels.
        /// </summary>
        private DataTable oDtColors = new DataTable();        
        private string sComments = string.Empty;
        private int iRunId = 0;//If this workflow run is available. Otherwise =0.
        public bool bByPassed = false;
        private bool bCanClose = false;
        /// <summary>
        /// Stage id of the last clicked node, parsed from the node's Url; AddUser, the CC click
        /// handler and the save code filter by it.
        /// </summary>
        private int iStageId = 0;
        /// <summary>
        /// Team id from the first routing row, used for the zoom and stage-type queries.
        /// </summary>
        private int iTeamId = 0;
        private string sActivity = string.Empty;
        /// <summary>
        /// Baseline: one table of current assignments, the left grid's source and the reference
        /// that AddUser and the CC click handler compare against.
        /// </summary>
        private DataSet oDsResource = new DataSet();
        /// <summary>
        /// Working copy of oDsResource that the right grid edits and the save code reads; its
        /// ROW_STATUS values decide what is sent.
        /// </summary>
        private DataSet oDsReasignResource = new DataSet();
        private string sObjectType = string.Empty;
        private int iObjectId = -1;
        #endregion

        #region Clean up
        /// <summary>
        /// Per-stage STAGE_TYPE and APPROVAL_OF_STAGE from Load's second query; stays null if that
        /// query returned fewer than two tables, which is why the handlers check it before use.
        /// </summary>
        private DataTable oDtStages = null;

        private System.Windows.Forms.Label lblWF;
        private System.Windows.Forms.GroupBox gbLegend;
        private System.Windows.Forms.NumericUpDown nudZoom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblInCompStage;
        private System.Windows.Forms.Label lblCompleted;
        private System.Windows.Forms.Label lblCompStage;
        private System.Windows.Forms.Label lblCurrStage;
        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.Label lblInComp;
        private System.Windows.Forms.Button btnReassign;
        private System.Windows.Forms.Button btnExit;
        private DevExpress.XtraTreeList.TreeList xtlResource;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResTeamId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResStageId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResLoginName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn StageResUserName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSequence;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcLockSequence;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPlanDate;
        private Label lblStageResWf;
        private Label lblStageNewResWf;
        private Button btnReassignUsers;
        private DevExpress.XtraTreeList.TreeList xtlNewResource;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignTeamId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignStageId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignLoginName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignUserName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignSequence;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignLockSequence;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResignPlannedDate;
        private TextBox txtComm;
        private Label lblReassignComm;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseSeq;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit ridtPlannedDate;
        private Lassalle.Flow.AddFlow afWorkFlow;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCCUser_UGWF;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCCUser_UGWF;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCCUser_Res;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCCUser_Res;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRouting_Sub_Id;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initialise Area

        /// <summary>
        /// Fills every structure the other handlers read. The order matters: the diagram and user
        /// table come first, then the zoom and stage tables, then the extra columns, and only then
        /// the two resource datasets, which are copied from the prepared user table.
        /// </summary>
        private void frmReassignResource_Load(object sender, EventArgs e)
        {
            int iObjId = 0;
            int iRes = -1;
            int iTeam = 1;
            string sObjType = "";
            string sMsg = "";
            string[] sStrAry = new string[2];
            DataSet oDs = new DataSet();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Reassign stays off until an edit handler enables it, so an unchanged working set
                // cannot be submitted from a fresh form.
                btnReassign.Enabled = false;
                // No routing rows means there is no run to reassign for this object, or the
                // constructor's query failed; the form closes instead of drawing an empty diagram.
                if (oDsObjectParams.Tables.Count < 1 || oDsObjectParams.Tables[0].Rows.Count < 1)
                {

                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_4245"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    this.Close();
                    return;

                }

                // The first routing row supplies the ids; the query filters table 0 to this
                // object, so OBJECT_ID and OBJECT_TYPE are the same on each row. Convert.ToInt32
                // on blank text throws FormatException, which ends Load in its catch.
                sObjType = oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();

                iObjId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString());
                iRunId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["RUN_ID"].ToString());
                iTeamId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());


                // The diagram is drawn into afWorkFlow through this instance, so it must exist
                // before ShowRunTime and before the stage-click handler reads node Urls.
                oWF = new cWorkFlow(ref afWorkFlow, ref oTools);

                oWF.Activity = "Reassign Resource";

                // ShowRunTime returns 1 on success and fills oDtRunUsers and oDtColors by
                // reference; otherwise sMsg carries its error text.
                iRes = oWF.ShowRunTime(iObjId, sObjType, ref oDtRunUsers, ref oDtColors, ref sMsg);

                // A failure is only reported; Load carries on with whatever the two tables hold.
                if (iRes != 1)
                {
                    System.Windows.Forms.MessageBox.Show(sMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    btnReassign.Enabled = false;
                }

                DataTable oDt = new DataTable();

                // DefaultView.ToTable copies the rows visible through the default view, in view
                // order, into a new table, so any filter or sort left on the view is applied once
                // and then no longer affects the table used below.
                oDt = oDtRunUsers.DefaultView.ToTable();

                oDtRunUsers = oDt;

                // Two queries in one call: the workflow's stored zoom percentage for this team,
                // and the stage type and approval setting of each stage of the team's workflow.
                sStrAry[0] = "*,Select  WFM.ZOOM_PIXEL  from WF_MST WFM, WF_TEAM_MST WFTM "+
                                " WHERE WFM.WF_ID = WFTM.WF_ID " +
                                " and WFTM.WF_TEAM_ID = " + iTeamId.ToString();

                sStrAry[1] = "*,SELECT STAGE_ID,WSD.STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_STAGE_DET WSD " +
                                    " INNER JOIN WF_TEAM_MST WTM ON WSD.WF_ID = WTM.WF_ID " +
                                    " WHERE WTM.WF_TEAM_ID =" + iTeamId;
                // GetData fills oDs with one table per query; any result other than 1 counts as
                // failure.
                iTeam = oTools.GetData(oTools.Native, sStrAry, ref oDs, ref sMsg);

                // Returning here skips building oDsResource and oDsReasignResource, which every
                // later handler reads through Tables[0].
                if (iTeam != 1)
                {
                    return;
                }

                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    // Setting 100 first makes the next assignment a change unless the stored value
                    // is 100, so ValueChanged fires and the zoom reaches the drawn diagram. A
                    // stored value outside the 25–150 range of nudZoom makes the setter throw,
                    // which ends Load in its catch.
                    nudZoom.Value = 100;
                    nudZoom.Value = Convert.ToInt32(oDs.Tables[0].Rows[0]["ZOOM_PIXEL"].ToString());
                }

                if (oDs != null && oDs.Tables.Count > 1 && oDs.Tables[1] != null)
                {
                    // Copy detaches the stage table from oDs, so it outlives that local dataset.
                    oDtStages = oDs.Tables[1].Copy();
                }

                // ROW_STATUS tracks each row's pending change; every loaded row starts as O, the
                // code the save loop skips, so untouched assignments are not sent.
                if (!oDtRunUsers.Columns.Contains("ROW_STATUS"))
                {
                    oDtRunUsers.Columns.Add("ROW_STATUS");
                    foreach (DataRow dr in oDtRunUsers.Rows)
                    {
                        dr["ROW_STATUS"] = "O";
                    }
                }

                // RUN_ID is typed Int32 so filters and saved rows see numbers; every row gets the
                // run id from the first routing row.
                if (!oDtRunUsers.Columns.Contains("RUN_ID"))
                {
                    oDtRunUsers.Columns.Add("RUN_ID", Type.GetType("System.Int32"));
                    foreach (DataRow dr in oDtRunUsers.Rows)
                    {
                        dr["RUN_ID"] = iRunId;
                    }
                }

                // Builds the baseline from a copy, so the row removals below never touch
                // oDtRunUsers.
                if (oDtRunUsers != null && oDtRunUsers.Rows.Count > 0)
                {
                    DataTable oDtUsers = oDtRunUsers.Copy();
                    DataRow[] dr2 = null;
                    // When the workflow setting shows force-closed entries, the filter "1=1" keeps
                    // every row; otherwise rows with IS_REDIRECTED = 1 are removed.
                    if (oWF.Is_Show_Wf_Force_Clsoed_Entry())
                        dr2 = oDtUsers.Select("1=1");
                    else
                    {
                        dr2 = oDtUsers.Select("(IS_REDIRECTED = 1)");
                        if (dr2 != null && dr2.Length > 0)//For Force Closed status entry Leave "Is_Redirected = 1" column.
                        {
                            foreach (DataRow item in dr2)
                            {
                                // AcceptChanges after each Remove commits it at once; the rows
                                // come from Select, so removing them does not disturb the array
                                // being iterated.
                                oDtUsers.Rows.Remove(item);
                                oDtUsers.AcceptChanges();
                            }
                        }
                    }

                    // If the removal emptied the copy, the unfiltered oDtRunUsers is used instead.
                    // Example: a run whose three rows all have IS_REDIRECTED = 1 still shows those
                    // three rows rather than an empty baseline.
                    if (oDtUsers != null && oDtUsers.Rows.Count > 0)
                        oDsResource.Tables.Add(oDtUsers);
                    else
                        oDsResource.Tables.Add(oDtRunUsers);

                    // DataSet.Copy duplicates schema and rows, so edits in the working set leave
                    // oDsResource as the untouched baseline.
                    oDsReasignResource = oDsResource.Copy();
                }

                int iCompletedCol;
                int iCurrentCol;
                int iResetCol;
                // Each color is an OLE color integer that ColorTranslator.FromOle turns into a
                // Color for the legend. An empty oDtColors makes Rows[0] throw, ending Load in its
                // catch.
                iCompletedCol = Convert.ToInt32(oDtColors.Rows[0]["COMPLETED_STAGE_FILLCOLOR"].ToString());
                iCurrentCol = Convert.ToInt32(oDtColors.Rows[0]["CURRENT_STAGE_FILLCOLOR"].ToString());
                iResetCol = Convert.ToInt32(oDtColors.Rows[0]["DEFAULT_STAGE_FILLCOLOR"].ToString());
                lblCompleted.BackColor = System.Drawing.ColorTranslator.FromOle(iCompletedCol);
                lblCurrent.BackColor = System.Drawing.ColorTranslator.FromOle(iCurrentCol);
                lblInComp.BackColor = System.Drawing.ColorTranslator.FromOle(iResetCol);

                // Prefills the routing comment with a stored message text; the save code sends
                // whatever txtComm holds as ROUTING_COMMENTS.
                txtComm.Text = MsgManager.GetMessage("M_17064");

                #region Set WEI esecutive at run time:
                CWEIManager oCWEIM = null;
                Object otemp = null;
                string osErrDescription = string.Empty;
                // Hands this form, its Name and the executing assembly's module name to
                // CWEIManager.Initialise; the error text it may write to osErrDescription is not
                // checked.
                oCWEIM = new CWEIManager(ref oTools);
                otemp = this;
                oCWEIM.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref otemp, ref osErrDescription);
                #endregion

            }
            catch (Exception ex)
            {
                // Load failures are logged only; no message is shown and the form stays open with
                // whatever was built before the throw.
                sMsg = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                return;
            }
            finally
            {
            }


        }

        #endregion

        #region Events


        /// <summary>
        /// The return code of AddUser is not used here; AddUser shows its own messages.
        /// </summary>
        private void btnReassignUsers_Click(object sender, EventArgs e)
        {
            try
            {
                AddUser();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnReassignUsers_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Submits the working set and reports by the return code of SaveReassignWFUsers: 1 closes
        /// the form, while 0 and -1 keep it open.
        /// </summary>
        private void btnReassign_Click(object sender, EventArgs e)
        {
            string sMsg = string.Empty;
            DataSet oDs = new DataSet();
            int iRet = -1;

            try
            {
                iRet = SaveReassignWFUsers(ref sMsg);
                // Code 0 comes from a NoRecord gateway result. It also falls into the else branch
                // below, so a non-empty sMsg is shown after M_17189.
                if (iRet == 0)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_17189"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }

                // Only a full success closes the form. On -1, sMsg holds the gateway or exception
                // text, and it is empty when CheckTranQueueObj stopped the save after showing its
                // own warning.
                if (iRet == 1)
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_3161"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    this.Close();
                }
                else
                {
                    if (sMsg != string.Empty)
                        System.Windows.Forms.MessageBox.Show(sMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }

            }
            catch (Exception ex)
            {
                // Unexpected exceptions are both shown and logged.
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// The designer also sets DialogResult.Cancel on this button, so a modal caller gets
        /// Cancel.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Stepping the value away and back fires ValueChanged twice, so leaving the box reapplies
        /// the zoom even when the number did not change. At Maximum the first step goes down and at
        /// Minimum it goes up, so no intermediate value leaves the 25–150 range, where the setter
        /// would throw.
        /// </summary>
        private void nudZoom_Validating(object sender, CancelEventArgs e)
        {
            try
            {

                if (nudZoom.Value == nudZoom.Maximum)
                {
                    nudZoom.Value -= 1;
                    nudZoom.Value += 1;
                }
                else if (nudZoom.Value == nudZoom.Minimum)
                {
                    nudZoom.Value += 1;
                    nudZoom.Value -= 1;
                }
                else
                {
                    nudZoom.Value += 1;
                    nudZoom.Value -= 1;
                }
            }
            catch
            {
                // Any error in the nudging falls back to the 100 percent default, which itself
                // fires ValueChanged.
                nudZoom.Value = 100;
            }
        }

        /// <summary>
        /// Turns the percentage into one scale factor used for both axes of the diagram.
        /// </summary>
        private void nudZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Example: 125 becomes 125 / 100 = 1.25f, and 25 becomes 0.25f; the division is
                // done in decimal before the cast.
                float fZoom = (float)(Convert.ToDecimal(nudZoom.Value) / Convert.ToDecimal(100));
                Zoom oZm = new Zoom(fZoom, fZoom);
                // The zoom is applied only once the diagram has nodes, so changes made before
                // ShowRunTime has drawn are ignored.
                if (afWorkFlow.Nodes.Count > 0)
                {
                    this.afWorkFlow.Zoom = oZm;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Selecting a stage node drives both grids: the left shows the stage's baseline users and
        /// the right its working rows, while the add button and the column edit rights follow the
        /// stage's state.
        /// </summary>
        private void afWorkFlow_Click(object sender, EventArgs e)
        {
            try
            {
                // Links and empty clicks are ignored; only a single selected Node counts.
                if ((afWorkFlow.Items.Count > 0) && (afWorkFlow.SelectedItems.Count == 1) && afWorkFlow.SelectedItems[0] is Node)
                {

                    Node oNode = (Node)afWorkFlow.SelectedItems[0];

                    // Each node's Url carries its stage id as text; a non-numeric Url throws and
                    // ends in the catch, which shows the message.
                    iStageId = Convert.ToInt32(oNode.Url.ToString());
                    // RowFilter on the default view, with that view bound as the source, makes the
                    // left grid show only this stage's baseline rows.
                    oDsResource.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId.ToString();                  
                    xtlResource.RootValue = null;
                    xtlResource.DataSource = oDsResource.Tables[0].DefaultView;
                    xtlResource.Refresh();

                    // The first regular row's STATUS picks the branch. In these filters CC_USER =
                    // 0 marks a regular resource and 1 a CC user, the unchecked and checked values
                    // of the grids' check editors.
                    DataRow[] dr = oDsResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString() + " AND CC_USER = 0 ");

                    if (dr != null && dr.Length > 0)
                    {
                        // Each branch that enables the add button also rebinds the right grid to
                        // this stage's working rows whose ROW_STATUS is not D, so rows dropped
                        // through the picker stay hidden. A row whose ROW_STATUS is null also
                        // fails that filter, since DataColumn expressions treat comparisons with
                        // null as false.
                        if (dr[0]["STATUS"] != DBNull.Value)
                        {
                            if (Convert.ToInt32(dr[0]["STATUS"].ToString()) == 1 ||
                                Convert.ToInt32(dr[0]["STATUS"].ToString()) == 2)
                            {
                                if (oDsResource.Tables[0].Select(" (STAGE_ID =  " + iStageId.ToString() + ")  AND (CC_USER = 0)").Length > 0)
                                {
                                    btnReassignUsers.Enabled = true;
                                    oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' AND STAGE_ID = " + iStageId.ToString();
                                    xtlNewResource.RootValue = null;
                                    xtlNewResource.DataSource = oDsReasignResource.Tables[0].DefaultView;
                                    xtlNewResource.Refresh();
                                }
                                else
                                {
                                    btnReassignUsers.Enabled = false;
                                    xtlNewResource.DataSource = null;
                                    xtlNewResource.Refresh();
                                }
                            }
                            else
                            {
                                btnReassignUsers.Enabled = true;
                                oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' AND STAGE_ID = " + iStageId.ToString();
                                xtlNewResource.RootValue = null;
                                xtlNewResource.DataSource = oDsReasignResource.Tables[0].DefaultView;
                                xtlNewResource.Refresh();
                            }
                        }
                        else
                        {
                            btnReassignUsers.Enabled = true;
                            oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' AND STAGE_ID = " + iStageId.ToString();
                            xtlNewResource.RootValue = null;
                            xtlNewResource.DataSource = oDsReasignResource.Tables[0].DefaultView;
                            xtlNewResource.Refresh();
                        }
                    }
                    else
                    {
                        btnReassignUsers.Enabled = true;
                        oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' AND STAGE_ID = " + iStageId.ToString();
                        xtlNewResource.RootValue = null;
                        xtlNewResource.DataSource = oDsReasignResource.Tables[0].DefaultView;
                        xtlNewResource.Refresh();
                    }

                    // APPROVAL_OF_STAGE 2 is the same setting ValidatingSequencePlanDate uses to
                    // pick the stages whose sequences and plan dates it checks. Such stages make
                    // the sequence and plan date columns editable; for other stages only the
                    // sequence column is locked.
                    if (oDtStages != null && oDtStages.Rows.Count > 0)
                    {
                        DataRow[] dr1 = oDtStages.Select("STAGE_ID =" + iStageId.ToString());
                        if (dr1 != null && dr1.Length > 0 && dr1[0]["APPROVAL_OF_STAGE"].ToString().Trim().Equals("2"))
                        {
                            ResignSequence.OptionsColumn.AllowEdit = true;
                            ResignPlannedDate.OptionsColumn.AllowEdit = true;
                        }
                        else
                        {
                            ResignSequence.OptionsColumn.AllowEdit = false;
                        }

                    }

                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                return;
            }
            finally
            {

            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Opens the user picker for the selected stage and merges its answer into the working set.
        /// Returns the picker's result code, or -1 when no stage node is selected or an exception
        /// occurs. Kept rows become U, dropped rows D, new rows take the status the picker gives
        /// them, and rows with LOCK_SEQUENCE 1 end as O.
        /// </summary>
        private int AddUser()
        {
            int iRetValue = -1;
            int iTeam;
            int iRID = -1;
            string sErr = "";
            DataSet oDs = new DataSet();
            DataSet oDsSelect = new DataSet();
            DataTable oDt = new DataTable();
            bool bFound = false;
            DataSet oDsSecR = new DataSet();
            DataTable oDTUser = new DataTable();
            cWorkFlow oCWF = new cWorkFlow(ref oTools);
            CommomSearch oItem = new CommomSearch(ref oTools);
            try
            {

                // The selection type is checked by full type name, so both Lassalle.Flow.Node and
                // the nested MyNode of Lassalle.XMLFlow.Serial are accepted.
                if ((afWorkFlow.Items.Count >= 1) && (afWorkFlow.SelectedItems.Count == 1) && ((afWorkFlow.SelectedItems[0].GetType().ToString() == "Lassalle.Flow.Node") || afWorkFlow.SelectedItems[0].GetType().ToString() == "Lassalle.XMLFlow.Serial+MyNode"))
                {
                    iStageId = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString());
                    iTeam = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());

                    // Narrows the working view to the stage's non-deleted rows; those rows are
                    // what the picker starts from.
                    oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();

                    // The duplicate scan runs only when the baseline still has a pending row for
                    // the stage, with STATUS 0 or null.
                    if (oDsResource.Tables[0].Select(" (STAGE_ID =  " + iStageId.ToString() + ") AND (STATUS = 0 OR STATUS IS NULL )").Length > 0)
                    {
                        foreach (DataRow dr1 in oDsReasignResource.Tables[0].DefaultView.ToTable().Rows)
                        {

                            // A login listed more than once among the stage's regular rows stops
                            // the scan with M_3185; a login listed more than once when CC rows are
                            // counted sets bFound. Example: one login present as a CC row and as a
                            // regular row gives 1 match in the first filter and 2 in the second,
                            // so bFound becomes true.
                            if (oDsReasignResource.Tables[0].Select(" (STAGE_ID =  " + iStageId.ToString() + ") AND (LOGIN_NAME  = '" + dr1["LOGIN_NAME"] + "') AND (ROW_STATUS <> 'D' OR ROW_STATUS IS NULL)  AND CC_USER = 0").Length > 1)
                            {

                                System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_3185"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                                bFound = true;
                                break;
                            }
                            else if (oDsReasignResource.Tables[0].Select(" (STAGE_ID =  " + iStageId.ToString() + ") AND (LOGIN_NAME  = '" + dr1["LOGIN_NAME"] + "') AND (ROW_STATUS <> 'D' OR ROW_STATUS IS NULL)").Length > 1)
                            {
                                bFound = true;
                            }

                        }

                    }
                    // With a duplicate, the picker gets one row per LOGIN_NAME and USER_NAME pair
                    // through SelectDistinct; otherwise it gets the view's rows as they are.
                    if (bFound)
                    {
                        oDsReasignResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                        string[] sCol = { "LOGIN_NAME", "USER_NAME" };
                        oDTUser = oCWF.SelectDistinct(oDsReasignResource.Tables[0].DefaultView.ToTable(), sCol);
                    }
                    else
                    {
                        oDTUser = oDsReasignResource.Tables[0].DefaultView.ToTable();
                    }

                    // New rows take RID from the stage's first baseline row. With no baseline row
                    // iRID stays -1; a non-numeric RID makes TryParse set it to 0.
                    DataRow[] oDr = oDsResource.Tables[0].Select(" STAGE_ID = " + iStageId.ToString());

                    if (oDr != null && oDr.Length > 0)
                    {
                        int.TryParse(oDr[0]["RID"].ToString(), out iRID);
                    }
                    oItem = new CommomSearch(ref oTools);

                    Shared.Enumerators.ObjectType obType = Shared.Enumerators.ObjectType.Task;

                    // TSK maps to Task, DOC to Document, and any other object type to WfAlert.
                    if (this.sObjectType == "TSK")
                    {
                        obType = Shared.Enumerators.ObjectType.Task;
                    }
                    else if (this.sObjectType == "DOC")
                    {
                        obType = Shared.Enumerators.ObjectType.Document;
                    }
                    else
                        obType = Shared.Enumerators.ObjectType.WfAlert;

                    // The key is cleared before the table goes into oDsSelect, which the picker
                    // then edits in place.
                    oDTUser.PrimaryKey = null;
                    oDsSelect.Tables.Add(oDTUser);
                    // A stage whose STAGE_TYPE is "3" sets IUserOrigin to 0 and any other type to
                    // 1; when the stage is missing from oDtStages the property keeps whatever
                    // value CommomSearch gives it.
                    if (oDtStages != null && oDtStages.Rows.Count > 0)
                    {
                        DataRow[] drStage = oDtStages.Select("STAGE_ID =" + iStageId.ToString());
                        if (drStage != null && drStage.Length > 0)
                        {
                            if (drStage[0]["STAGE_TYPE"].ToString() == "3")
                                oItem.IUserOrigin = 0;
                            else
                                oItem.IUserOrigin = 1;
                        }


                    }
                    // Get_SelectUsers returns 1 when the user confirms, leaving the chosen users
                    // in oDsSelect with a ROW_STATUS each. Any other code returns at once with the
                    // working set unchanged apart from the RowFilter set above.
                    iRetValue = oItem.Get_SelectUsers(iObjectId, -1, obType, false, ref oDsSelect, ref sErr);
                    if (iRetValue != 1)
                    {
                        if (sErr.Length > 0)
                            System.Windows.Forms.MessageBox.Show(sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return iRetValue;
                    }

                    DataRow[] oDRU = null;
                    // First pass over the stage's rows whose login the picker did not return: rows
                    // still marked A were never saved, so they are deleted outright, and any other
                    // row is marked D so the save sends a delete.
                    if (oDsSelect != null && oDsSelect.Tables.Count > 0 && oDsSelect.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in oDsReasignResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString()))
                        {

                            if (oDsSelect.Tables[0].Select(" LOGIN_NAME = '" + dr["LOGIN_NAME"] + "'").Length == 0)
                            {
                                if (dr["ROW_STATUS"].ToString().Equals("A"))
                                {
                                    dr.Delete();
                                }
                                else
                                    dr["ROW_STATUS"] = "D";

                            }
                        }
                        // AcceptChanges commits the deletions, so those rows leave the table
                        // before the next loop searches it.
                        oDsReasignResource.AcceptChanges();

                        foreach (DataRow drSelect in oDsSelect.Tables[0].Rows)
                        {
                            // A picker row marked D marks each working row with that login D and
                            // adds nothing.
                            if (drSelect["ROW_STATUS"].ToString().Trim().Equals("D"))
                            {
                                foreach (DataRow dr1 in oDsReasignResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString() + " AND LOGIN_NAME = '" + drSelect["LOGIN_NAME"] + "'"))
                                {
                                    dr1["ROW_STATUS"] = "D";
                                }

                                continue;
                            }

                            // A login already present is marked U unless it is marked A, CA or CD.
                            // Other logins get a new row whose ROW_STATUS comes from the picker.
                            if (oDsReasignResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString() + " AND LOGIN_NAME = '" + drSelect["LOGIN_NAME"] + "'").Length > 0)//If exist then modify
                            {

                                foreach (DataRow dr in oDsReasignResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString() + " AND LOGIN_NAME = '" + drSelect["LOGIN_NAME"] + "'"))
                                {
                                    if (!dr["ROW_STATUS"].ToString().Equals("A") && !dr["ROW_STATUS"].ToString().Equals("CA") && !dr["ROW_STATUS"].ToString().Equals("CD"))
                                        dr["ROW_STATUS"] = "U";


                                }

                            }
                            else
                            {
                                // A login new to the stage gets a fresh row: names and ROW_STATUS
                                // from the picker, plus run id, stage id and the RID found above.
                                // SEQUENCE, PLAN_DATE and CC_USER keep their column defaults until
                                // edited.
                                DataRow drNew = oDsReasignResource.Tables[0].NewRow();

                                drNew["LOGIN_NAME"] = drSelect["LOGIN_NAME"];

                                drNew["USER_NAME"] = drSelect["USER_NAME"];
                                drNew["ROW_STATUS"] = drSelect["ROW_STATUS"];
                                drNew["RUN_ID"] = iRunId;

                                drNew["STAGE_ID"] = iStageId;

                                drNew["RID"] = iRID;



                                oDsReasignResource.Tables[0].Rows.Add(drNew);
                            }



                        }

                        // Blank or null CC_USER becomes 0 across the table, so the CC_USER = 0
                        // filters and the grid's check editor treat new rows as regular resources.
                        foreach (DataRow dr in oDsReasignResource.Tables[0].Rows)
                        {
                            if(dr["CC_USER"].Equals("") || dr["CC_USER"] == DBNull.Value)
                            {
                                dr["CC_USER"] = 0;
                            }
                        }

                        oDsReasignResource.AcceptChanges();
                    }
                    else
                    {
                        // An empty picker result marks every row of the stage D, including rows
                        // still marked A, which then go to the save as deletes.
                        DataRow[] drDel = oDsReasignResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString());
                        if (drDel != null && drDel.Length > 0)
                        {
                            foreach (DataRow dr1 in drDel)
                            {
                                dr1["ROW_STATUS"] = "D";
                            }
                        }


                    }


                    oDsReasignResource.AcceptChanges();

                    // Runs over the whole table after the merge: each row with LOCK_SEQUENCE 1 is
                    // reset to O, so the merge never leaves a locked assignment marked for
                    // sending. Example: a locked row marked D above becomes O again and reappears
                    // in the grid.
                    foreach (DataRow dr in oDsReasignResource.Tables[0].Rows)
                    {
                        if (dr["LOCK_SEQUENCE"].ToString() == "1") //To fix issue of updation of Lock Sequence 1 and status O issue.
                        {
                            dr["ROW_STATUS"] = "O";
                        }
                    }
                    oDsReasignResource.AcceptChanges();
                    // Rebinds the grid to the stage's non-deleted rows so it shows the merged
                    // result.
                    oDsReasignResource.Tables[0].DefaultView.RowFilter = " ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();

                    xtlNewResource.RootValue = null;
                    xtlNewResource.DataSource = oDsReasignResource.Tables[0].DefaultView;

                    if (oDsReasignResource.Tables[0].Select("ROW_STATUS <> 'O' OR ROW_STATUS IS NULL OR ROW_STATUS <> 'U' OR ROW_STATUS <> 'A'").Length > 0)
                    {
                        btnReassign.Enabled = true;
                    }
                }
                else
                {
                    // With no single stage node selected nothing changes and -1 is returned.
                    return iRetValue;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
            }
            return iRetValue;
        }

        /// <summary>
        /// A changed plan date marks the row U, except rows marked A, CA or CD: A rows must still
        /// go as adds, and CA and CD rows carry the CC change that the save code turns into an
        /// extra delete entry.
        /// </summary>
        private void ridtPlannedDate_DateTimeChanged(object sender, EventArgs e)
        {
            try
            {
                if (xtlNewResource.Selection.Count > 0)
                {
                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") &&
                        !xtlNewResource.Selection[0]["ROW_STATUS"].Equals("CA") &&
                        !xtlNewResource.Selection[0]["ROW_STATUS"].Equals("CD"))
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "U";
                    }
                }

                if (oDsReasignResource.Tables[0].Select("ROW_STATUS <> 'O' OR ROW_STATUS IS NULL OR ROW_STATUS <> 'U' OR ROW_STATUS <> 'A'").Length > 0)
                {
                    btnReassign.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ridtPlannedDate_DateTimeChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Sequence editing is locked for rows with LOCK_SEQUENCE 1, rows whose STATUS is 1 or 2,
        /// and CC users. Equals compares the boxed cell value, so it matches only a cell holding an
        /// Int32 of that value; with no selected node, Selection[0] throws and the catch shows the
        /// message.
        /// </summary>
        private void riseSeq_Enter(object sender, EventArgs e)
        {
            try
            {
                if ((xtlNewResource.Selection[0]["LOCK_SEQUENCE"].ToString() == "1") || xtlNewResource.Selection[0]["STATUS"].Equals(1) || xtlNewResource.Selection[0]["STATUS"].Equals(2) || xtlNewResource.Selection[0]["CC_USER"].Equals(1))
                    riseSeq.ReadOnly = true;
                else
                    riseSeq.ReadOnly = false;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "riseSeq_MouseEnter", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Same status rule as the plan date handler: an edited sequence marks the row U unless it
        /// is A, CA or CD.
        /// </summary>
        private void riseSeq_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (xtlNewResource.Selection.Count > 0)
                {
                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") &&
                        !xtlNewResource.Selection[0]["ROW_STATUS"].Equals("CD") &&
                        !xtlNewResource.Selection[0]["ROW_STATUS"].Equals("CA"))
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "U";
                    }
                }
                if (oDsReasignResource.Tables[0].Select("ROW_STATUS <> 'O' OR ROW_STATUS IS NULL OR ROW_STATUS <> 'U' OR ROW_STATUS <> 'A'").Length > 0)
                {
                    btnReassign.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "riseSeq_EditValueChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Checks the working set before a save and lists each problem in oDsError's ERROR table,
        /// with STAGE_NAME, ERROR_MESSAGE and a running ID. Returns 1 when no problem was found and
        /// -1 otherwise; rsErr keeps the last message set.
        /// </summary>
        private int ValidatingSequencePlanDate(ref DataSet oDsError, ref string rsErr)
        {
            DataSet oDsTemp = new DataSet();
            oDsError = new DataSet();
            oDsError.Tables.Add("ERROR");
            DataColumn oDtStatus = oDsError.Tables[0].Columns.Add("STAGE_NAME", typeof(System.String));
            oDtStatus.Caption = "Stage Name";
            DataColumn oDtErrMsg = (oDsError.Tables[0].Columns.Add("ERROR_MESSAGE", typeof(System.String)));
            oDtErrMsg.Caption = "Error Message";
            DataColumn oDtID = oDsError.Tables[0].Columns.Add("ID", typeof(System.Int32));
            oDtID.Caption = "ID";
            DataRow[] rDr = null;
            int iSeqValue = 0;
            bool bFound = true;
            bool bGoodData = true;
            string sMsg = string.Empty;
            int iRet = -1;

            try
            {
                // AcceptChanges first, so the Select calls below work on committed rows.
                oDsReasignResource.AcceptChanges();

                // Per-stage rules; oDtStages must be non-null here, or the loop throws and the
                // method returns -1 through the catch.
                foreach (DataRow drStage in oDtStages.Rows)
                {
                    // Rule 1: a stage with a pending baseline row (STATUS 0; null does not match)
                    // needs at least one non-deleted working row whose STATUS is not 1, 2 or 3, or
                    // is null. AND binds tighter than OR, so the null test is an alternative to
                    // the whole status test.
                    if (oDsResource.Tables[0].Select("(STATUS = 0 ) AND STAGE_ID = " + drStage["STAGE_ID"]).Length > 0)
                    {
                        if (oDsReasignResource.Tables[0].Select(" ( STATUS <> 1 AND  STATUS <> 2 AND STATUS <> 3 " +
                                                                 "  OR  STATUS IS NULL ) AND  (ROW_STATUS <> 'D' ) AND STAGE_ID = " + drStage["STAGE_ID"]).Length == 0)
                        {
                            DataRow dr = oDsError.Tables[0].NewRow();
                            // Stage names come from the constructor's table 1; a stage id missing
                            // there makes [0] throw, which ends in the catch.
                            dr["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + drStage["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                            dr["ERROR_MESSAGE"] = MsgManager.GetMessage("M_5359");
                            dr["ID"] = oDsError.Tables[0].Rows.Count + 1;
                            oDsError.Tables[0].Rows.Add(dr);
                            oDsError.AcceptChanges();
                            bGoodData = false;
                            rsErr = MsgManager.GetMessage("M_5359");
                        }
                    }

                    // Rule 2: a stage with any row whose STATUS is not 1 or 3, or is null, must
                    // still have a row whose CC_USER is not 1; a stage left with only CC users is
                    // reported.
                    DataRow[] dr1 = oDsReasignResource.Tables[0].Select("(STATUS <> 1 AND STATUS <> 3  OR STATUS  IS NULL) AND STAGE_ID = " + drStage["STAGE_ID"]);

                    if (dr1.Length > 0)
                    {
                        DataRow[] dr2 = oDsReasignResource.Tables[0].Select("(CC_USER <> 1) AND STAGE_ID = " + drStage["STAGE_ID"]);

                        if (dr2 == null || dr2.Length == 0)
                        {
                            DataRow dr = oDsError.Tables[0].NewRow();
                            dr["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + drStage["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                            dr["ERROR_MESSAGE"] = MsgManager.GetMessage("M_17062");
                            dr["ID"] = oDsError.Tables[0].Rows.Count + 1;
                            oDsError.Tables[0].Rows.Add(dr);
                            oDsError.AcceptChanges();
                            bGoodData = false;
                            rsErr = MsgManager.GetMessage("M_6510");
                        }
                    }
                }
                // Rule 3 covers stages with APPROVAL_OF_STAGE 2, where sequence order and plan
                // dates are checked, and runs only when such a stage has a row not marked O.
                DataRow[] drSeq = oDtStages.Select("APPROVAL_OF_STAGE = 2 ");
                if (drSeq != null && drSeq.Length > 0)
                {
                    foreach (DataRow dr in drSeq)
                    {
                        bFound = true;
                        if (oDsReasignResource.Tables[0].Select("ROW_STATUS <> 'O'  AND STAGE_ID = " + dr["STAGE_ID"].ToString()).Length > 0)
                        {
                            // Only non-deleted regular rows take part in the sequence checks.
                            DataRow[] dr2 = oDsReasignResource.Tables[0].Select("ROW_STATUS <> 'D' AND STAGE_ID = " + dr["STAGE_ID"].ToString() + " AND CC_USER=0 ");

                            if (dr2 != null && dr2.Length > 0)
                            {
                                // The highest SEQUENCE among non-deleted rows with STATUS 1 or 2.
                                // Compute over no matching rows yields DBNull, whose text is
                                // empty, so the order check is skipped.
                                object obCount = (oDsReasignResource.Tables[0].Compute("MAX(SEQUENCE)", "( STATUS = 1 OR  STATUS = 2) AND ROW_STATUS <> 'D' AND STAGE_ID = " + dr["STAGE_ID"].ToString()));

                                if (obCount != null && obCount.ToString() != string.Empty)
                                {


                                    // A pending row numbered below that maximum is reported.
                                    // Example: done rows at sequence 3 and a pending row at 2: 2 <
                                    // 3, so the message is built with 3 in both places.
                                    if (oDsReasignResource.Tables[0].Select("( STATUS = 0 OR  STATUS  IS NULL )  AND SEQUENCE < " + obCount + "AND STAGE_ID = " + dr["STAGE_ID"].ToString()).Length > 0)
                                    {
                                        DataRow dr1 = oDsError.Tables[0].NewRow();
                                        dr1["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + dr["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                                        dr1["ERROR_MESSAGE"] = MsgManager.GetMessage("M_6895") + obCount.ToString() + MsgManager.GetMessage("M_17063") + obCount.ToString() + ".";
                                        dr1["ID"] = oDsError.Tables[0].Rows.Count + 1;
                                        oDsError.Tables[0].Rows.Add(dr1);
                                        oDsError.AcceptChanges();
                                        bGoodData = false;
                                        rsErr = MsgManager.GetMessage("M_6895") + obCount.ToString() + MsgManager.GetMessage("M_17063") + obCount.ToString() + ".";
                                    }
                                }

                                // Blank SEQUENCE_ORIGINAL values get negative markers by position
                                // (-1, -2, ...), giving each row a distinct value the duplicate
                                // search uses to exclude the row itself.
                                int i = 1;
                                foreach (DataRow drOrg in dr2)
                                {
                                    if (drOrg["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty))
                                        drOrg["SEQUENCE_ORIGINAL"] = (i * -1);
                                    i++;
                                }
                                oDsTemp = new DataSet();
                                // Merge copies these rows into oDsTemp's table, which the
                                // duplicate and plan-date searches query.
                                oDsTemp.Merge(dr2);

                                foreach (DataRow dr1 in dr2)
                                {
                                    // bFound was reset to true for this stage and the first
                                    // problem clears it, so each stage reports at most one problem
                                    // from this loop.
                                    if (!bFound)
                                    {
                                        continue;
                                    }
                                    // A blank sequence gives M_6718 and a sequence below 1 gives
                                    // M_2940; TryParse sets iSeqValue to 0 for text that isn't a
                                    // number, so such text fails the second check.
                                    if (dr1["SEQUENCE"] == DBNull.Value || dr1["SEQUENCE"].ToString().Trim().Equals(""))
                                    {
                                        DataRow drError = oDsError.Tables[0].NewRow();
                                        drError["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + dr1["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                                        drError["ERROR_MESSAGE"] = MsgManager.GetMessage("M_6718");
                                        drError["ID"] = oDsError.Tables[0].Rows.Count + 1;
                                        oDsError.Tables[0].Rows.Add(drError);
                                        oDsError.AcceptChanges();
                                        bGoodData = false;
                                        bFound = false;
                                        rsErr = sMsg;
                                    }
                                    else
                                    {
                                        int.TryParse(dr1["SEQUENCE"].ToString(), out iSeqValue);
                                        if (iSeqValue < 1)
                                        {
                                            DataRow drError = oDsError.Tables[0].NewRow();
                                            drError["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + dr1["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                                            drError["ERROR_MESSAGE"] = MsgManager.GetMessage("M_2940");
                                            drError["ID"] = oDsError.Tables[0].Rows.Count + 1;
                                            oDsError.Tables[0].Rows.Add(drError);
                                            oDsError.AcceptChanges();
                                            bGoodData = false;
                                            bFound = false;
                                            rsErr = sMsg;
                                        }

                                        else
                                        {
                                            rDr = null;
                                            // A duplicate is another row with the same SEQUENCE
                                            // and a different SEQUENCE_ORIGINAL. Example: two rows
                                            // at sequence 2 with markers -1 and -2: for the first
                                            // row the filter is SEQUENCE =2 AND SEQUENCE_ORIGINAL
                                            // <>-1, which finds the second.
                                            rDr = oDsTemp.Tables[0].Select("SEQUENCE =" + dr1["SEQUENCE"] + " AND SEQUENCE_ORIGINAL <>" + (dr1["SEQUENCE_ORIGINAL"].ToString() == "" ? "NULL" : dr1["SEQUENCE_ORIGINAL"].ToString()));
                                            if (rDr.Length > 0)
                                            {
                                                DataRow drError = oDsError.Tables[0].NewRow();
                                                drError["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + dr1["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                                                drError["ERROR_MESSAGE"] = MsgManager.GetMessage("M_6719");
                                                drError["ID"] = oDsError.Tables[0].Rows.Count + 1;
                                                oDsError.Tables[0].Rows.Add(drError);
                                                oDsError.AcceptChanges();
                                                bGoodData = false;
                                                bFound = false;
                                                rsErr = sMsg;
                                            }

                                            else
                                            {
                                                // Rows later in the order must not be planned
                                                // earlier. Example: sequence 1 planned for the 10th
                                                // and sequence 2 for the 5th gives M_6629. Rows
                                                // where either plan date is empty are skipped.
                                                DataRow[] drWithGtSeq = oDsTemp.Tables[0].Select("SEQUENCE>" + iSeqValue + " AND ROW_STATUS<>'D'");

                                                if (drWithGtSeq.Length > 0)
                                                {
                                                    foreach (DataRow oDR in drWithGtSeq)
                                                    {
                                                        if (!bFound)
                                                        {
                                                            continue;
                                                        }

                                                        if (oDR["PLAN_DATE"].ToString() != string.Empty && dr1["PLAN_DATE"].ToString() != string.Empty)
                                                        {
                                                            if (Convert.ToDateTime(oDR["PLAN_DATE"].ToString()) < Convert.ToDateTime(dr1["PLAN_DATE"].ToString()))
                                                            {
                                                                DataRow drError = oDsError.Tables[0].NewRow();
                                                                drError["STAGE_NAME"] = oDsObjectParams.Tables[1].Select("STAGE_ID = " + dr1["STAGE_ID"])[0]["STAGE_NAME"].ToString();
                                                                drError["ERROR_MESSAGE"] = MsgManager.GetMessage("M_6629");
                                                                drError["ID"] = oDsError.Tables[0].Rows.Count + 1;
                                                                oDsError.Tables[0].Rows.Add(drError);
                                                                oDsError.AcceptChanges();
                                                                bGoodData = false;
                                                                bFound = false;
                                                                rsErr = sMsg;
                                                            }
                                                            else { }
                                                        }
                                                        else { }

                                                    }

                                                }

                                            }

                                        }
                                    }

                                }
                            }
                        }
                        else
                        {

                        }
                    }
                    // && binds tighter than ||, so -1 comes back when bGoodData is false or the
                    // ERROR table has rows.
                    if (bGoodData == false || oDsError != null && oDsError.Tables.Count > 0 && oDsError.Tables[0].Rows.Count > 0)
                    {
                        iRet = -1;
                        return iRet;

                    }
                    else
                    {
                        iRet = 1;
                        return iRet;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and returns -1 with its message in rsErr.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ValidatingSequencePlanDate", this.Name, "Workflow");
                }
                catch { }
                rsErr = ex.Message;
                iRet = -1;
                return iRet;
            }


            // Reached when no stage has APPROVAL_OF_STAGE 2; the same outcome rule then applies to
            // rules 1 and 2 alone.
            if (bGoodData == false || oDsError != null && oDsError.Tables.Count > 0 && oDsError.Tables[0].Rows.Count > 0)
            {
                iRet = -1;

            }
            else
            {
                iRet = 1;
            }

            return iRet;
        }
        /// <summary>
        /// Turns the working set into the gateway's ReassignResources input and runs it. Returns 1
        /// on success, 0 when the gateway reports NoRecord, and -1 on a gateway error, a queue
        /// conflict or an exception.
        /// </summary>
        private int SaveReassignWFUsers(ref string rsErr)
        {
            int iRetValue = -1;
            String[] sQuery = null;
            string[] sRetParams = null;
            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();
            System.Text.StringBuilder sbColumn = new System.Text.StringBuilder();
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder();
            DataSet oDsParams = new DataSet();
            string sLoginUser = string.Empty;
            string sCommand = string.Empty;
            string sComm = string.Empty;
            string sCategory = string.Empty;
            String[] sArray = new String[1];
            string sActivity = string.Empty;
            string sComments = string.Empty;
            string sMsg = string.Empty;
            string sAssign_From = string.Empty;
            string sAssign_To = string.Empty;
            string sLogin_Name = string.Empty;
            int iQ_Id = -1;
            System.Text.StringBuilder sbRet = new System.Text.StringBuilder();
            int iRow = 0;
            int iField = 0;
            int iStageId1 = 0;
            DataSet oDs = new DataSet();

            try
            {
                sLoginUser = oTools.CompileSQL(oTools.SloginID);
                #region QS
                sComments = txtComm.Text;
                // The queue check covers only the stage in iStageId, the last clicked node, and
                // runs only when its baseline still has a STATUS 0 row.
                DataRow[] drow = oDsResource.Tables[0].Select("STATUS= 0  " + " AND STAGE_ID=" + iStageId);
                int iTrnObj = 0;
                if (drow.Length > 0)
                {
                    int.TryParse(drow[0]["STAGE_ID"].ToString(), out iStageId);
                    // A negative result stops the save before anything is sent; CheckTranQueueObj
                    // has already shown its warning and rsErr stays empty.
                    if (CheckTranQueueObj(iStageId, ref iTrnObj) < 0)
                        return -1;
                }

                int iStrcount = 0;
                DataSet dst = new DataSet();
                string[] ssArray = null;
                Nucleus_GateWay.cWorkFlow owrkflow = new Nucleus_GateWay.cWorkFlow(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus enReturn = Shared.NucleusEnumerators.ReturnCode_Nucleus.Error;

                // GetSchema fills dst with the operation's input tables, including INPUT_RESOURCES
                // and INPUT_MAIN, and ssArray with its messages.
                enReturn = owrkflow.GetSchema(Shared.NucleusEnumerators.WorkFlow.Operations.ReassignResources, ref dst, ref ssArray);

                if (enReturn == Shared.NucleusEnumerators.ReturnCode_Nucleus.Error)
                {
                    // An Error from GetSchema becomes an exception, so the catch below logs it and
                    // returns -1 with its text in rsErr.
                    throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                }
                foreach (DataRow dr3 in oDsReasignResource.Tables[0].Rows)
                {
                    // Rows marked O send nothing, and every other status becomes one entry. A
                    // rows go as adds (0), U rows as updates (1) and D rows as deletes (2). CA and
                    // CD rows also pass through here as adds, using their current CC_USER.
                    if (dr3["ROW_STATUS"].ToString() != "O")
                    {
                        DataRow dr1 = dst.Tables["INPUT_RESOURCES"].NewRow();
                        dr1["PROCESS_ID"] = dr3["STAGE_ID"].ToString();
                        dr1["ROUTING_SUB_ID"] = dr3["ROUTING_SUB_ID"];
                        dr1["LOGIN_NAME"] = dr3["LOGIN_NAME"];
                        // CC_USER "1" sends RESOURCE_TYPE 1 and any other value 2. The action code
                        // maps D to 2, U to 1, and everything else, including A, CA and CD, to 0.
                        dr1["RESOURCE_TYPE"] = (dr3["CC_USER"].ToString() == "1" ? 1 : 2);
                        dr1["SEQUENCE"] = dr3["SEQUENCE"];
                        dr1["PLAN_DATE"] = dr3["PLAN_DATE"];
                        dr1["ADD_UPDATE_DELETE_REOPEN"] = (dr3["ROW_STATUS"].ToString() == "D" ? 2 : dr3["ROW_STATUS"].ToString() == "U" ? 1 : 0);
                        dst.Tables["INPUT_RESOURCES"].Rows.Add(dr1);
                    }
                    // CA and CD rows also send a delete, code 2, for the opposite resource type.
                    // Example: a CD row with CC_USER now 0 sends an add as type 2 and a delete as
                    // type 1; a CA row with CC_USER now 1 sends an add as type 1 and a delete as
                    // type 2.
                    if (dr3["ROW_STATUS"].ToString() == "CD" || dr3["ROW_STATUS"].ToString() == "CA")
                    {
                        DataRow dr1 = dst.Tables["INPUT_RESOURCES"].NewRow();
                        dr1["PROCESS_ID"] = dr3["STAGE_ID"].ToString();
                        dr1["ROUTING_SUB_ID"] = dr3["ROUTING_SUB_ID"];
                        dr1["LOGIN_NAME"] = dr3["LOGIN_NAME"];
                        if (dr3["ROW_STATUS"].ToString() == "CD")
                        {
                            dr1["RESOURCE_TYPE"] = 1;
                        }
                        else
                        {
                            dr1["RESOURCE_TYPE"] = 2;
                        }
                        dr1["SEQUENCE"] = dr3["SEQUENCE"];
                        dr1["PLAN_DATE"] = dr3["PLAN_DATE"];
                        dr1["ADD_UPDATE_DELETE_REOPEN"] = 2;
                        dst.Tables["INPUT_RESOURCES"].Rows.Add(dr1);

                    }

                }

                // One INPUT_MAIN row per stage in the constructor's stage list that has at least
                // one INPUT_RESOURCES row, carrying the run id and the routing comment.
                foreach (DataRow dr2 in oDsObjectParams.Tables[1].Rows)
                {
                    if (dst.Tables["INPUT_RESOURCES"].Select("PROCESS_ID = " + dr2["STAGE_ID"]).Length > 0)
                    {
                        DataRow dr1 = dst.Tables["INPUT_MAIN"].NewRow();
                        dr1["PROCESS_ID"] = dr2["STAGE_ID"].ToString();
                        dr1["RUN_ID"] = iRunId;
                        dr1["STAGE_ID"] = dr2["STAGE_ID"].ToString();
                        dr1["ROUTING_COMMENTS"] = sComments;
                        dst.Tables["INPUT_MAIN"].Rows.Add(dr1);
                    }
                }

                iStrcount = 0;
                enReturn = Shared.NucleusEnumerators.ReturnCode_Nucleus.Error;
                // WFProcess runs only when the first schema table has rows; otherwise enReturn
                // stays Error.
                if (dst != null && dst.Tables[0].Rows.Count > 0)
                {
                    enReturn = owrkflow.WFProcess(Shared.NucleusEnumerators.WorkFlow.Operations.ReassignResources, ref dst, ref ssArray);
                }

                iRetValue = 1;
                // On error, the last message in ssArray, stripped of its tag by RemoveMessageTag,
                // becomes rsErr.
                if (enReturn == Shared.NucleusEnumerators.ReturnCode_Nucleus.Error && ssArray.Length > 0)
                {
                    rsErr = owrkflow.RemoveMessageTag(ssArray[ssArray.Length - 1].ToString());
                    iRetValue = -1;
                }

                // NoRecord maps to 0, which btnReassign_Click reports with M_17189.
                if (enReturn == Shared.NucleusEnumerators.ReturnCode_Nucleus.NoRecord) iRetValue = 0;
                #endregion
            }
            catch (Exception ex)
            {
                // rsErr gets the exception text so btnReassign_Click can show it.
                sMsg = ex.Message;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "SaveReassignWFUsers", this.Name, "Workflow");
                }
                catch { }
                iRetValue = -1;
                return iRetValue;
            }
            return iRetValue;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Gray background marks locked-sequence rows in the baseline grid; a blank or non-numeric
        /// display value keeps the default color, as the conversion error is swallowed.
        /// </summary>
        private void xtlResource_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                string lokSeq = e.Node.GetDisplayText("LOCK_SEQUENCE");
                if (lokSeq != string.Empty && Convert.ToInt32(lokSeq) == 1)
                    e.Appearance.BackColor = Color.Gray;
            }
            catch { }
        }

        /// <summary>
        /// Same gray marking for locked rows in the working grid.
        /// </summary>
        private void xtlNewResource_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                string lokSeq = e.Node.GetDisplayText("LOCK_SEQUENCE");
                if (lokSeq != string.Empty && Convert.ToInt32(lokSeq) == 1)
                    e.Appearance.BackColor = Color.Gray;
            }
            catch { }
        }

        /// <summary>
        /// Returns 1 when the stage in the field iStageId has no pending baseline row (STATUS 0) or
        /// when no matching queue entry is active; -1 with M_7490 when trans_queue has an entry
        /// with STATUS other than 0 for that row's RUN_ID and RID; and GetData's own code with
        /// M_7244 when the query fails.
        /// </summary>
        private int ValidateCurrentStage(int iStageID, ref string sErr)
        {
            DataRow[] oDr = null;
            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();
            string[] sParams = new String[1];
            DataSet oDs = new DataSet();
            int iRes = 0;
            int iTrnCount = 0;
            try
            {
                sErr = string.Empty;
                oDr = oDsResource.Tables[0].Select(" STAGE_ID =  " + iStageId.ToString() + " AND STATUS = 0 ");

                if (oDr.Length == 0)
                {
                    return 1;
                }

                // Counts queue entries joined to the run by object type and id, matched on RUN_ID
                // and NEXT_ROUTING_ID taken from the first pending baseline row.
                sbQuery.Append("*,select count(*) CNT from trans_queue TQ ");
                sbQuery.Append(" inner join wf_run WR on WR.object_type=TQ.object_type AND WR.object_id=TQ.object_id ");
                sbQuery.Append(" where TQ.STATUS<>0 and TQ.RUN_ID=");
                sbQuery.Append(oDr[0]["RUN_ID"].ToString());
                sbQuery.Append(" and  TQ.NEXT_ROUTING_ID=");
                sbQuery.Append(oDr[0]["RID"].ToString());
                sParams[0] = sbQuery.ToString();
                iRes = oTools.GetData(oTools.Native, sParams, ref oDs, ref sErr);
                if (iRes == 1)
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        int.TryParse(oDs.Tables[0].Rows[0]["CNT"].ToString(), out iTrnCount);

                        if (iTrnCount > 0)
                        {
                            sErr = MsgManager.GetMessage("M_7490");
                            return -1;
                        }
                    }
                }
                else
                {
                    sErr = MsgManager.GetMessage("M_7244");
                    return iRes;
                }


                return 1;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                return -1;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Checks the transaction queue for the stage passed in; the parameter hides the field of
        /// the same name. With no pending baseline row it returns 1 and iTranObj 0. A queue row
        /// with non-zero STATUS shows M_4157, sets iTranObj to -1 and returns -1; otherwise
        /// iTranObj gets the first row's QUEUE_ID, or 0 when there are no rows, and 1 is returned.
        /// </summary>
        private int CheckTranQueueObj(int iStageId, ref int iTranObj)
        {
            DataRow[] oDr = null;
            System.Text.StringBuilder sbQuery = new System.Text.StringBuilder();
            string[] sParams = new String[1];
            DataSet oDs = new DataSet();
            int iRes = 0;
            int iStatus = 0;
            try
            {
                iTranObj = 0;
                string sErrDescription = string.Empty;
                oDr = oDsResource.Tables[0].Select(" STAGE_ID =  " + iStageId.ToString() + " AND STATUS = 0 ");

                if (oDr.Length == 0)
                {
                    return 1;
                }

                sbQuery.Append("*,select TQ.QUEUE_ID ,TQ.STATUS  from trans_queue TQ ");
                sbQuery.Append(" inner join wf_run WR on WR.object_type=TQ.object_type AND WR.object_id=TQ.object_id ");
                sbQuery.Append(" where  TQ.RUN_ID=");
                sbQuery.Append(oDr[0]["RUN_ID"].ToString());
                sbQuery.Append(" and  TQ.NEXT_ROUTING_ID=");
                sbQuery.Append(oDr[0]["RID"].ToString());
                sParams[0] = sbQuery.ToString();
                iRes = oTools.GetData(oTools.Native, sParams, ref oDs, ref sErrDescription);
                if (iRes == 1)
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // Only the first returned queue row is examined.
                        int.TryParse(oDs.Tables[0].Rows[0]["STATUS"].ToString(), out iStatus);
                        if (iStatus != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_4157"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            iTranObj = -1;
                            return -1;
                        }
                        int.TryParse(oDs.Tables[0].Rows[0]["QUEUE_ID"].ToString(), out iTranObj);
                    }
                }
                else
                {
                    // On a failed query the method returns GetData's result code unchanged.
                    sErrDescription = MsgManager.GetMessage("M_7244");
                    return iRes;
                }


                return 1;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                return -1;
            }
            finally
            {
            }

        }

        #endregion

        /// <summary>
        /// Clicking the CC box in the working grid compares the row's current CC_USER with the
        /// baseline value for that login (iCCPerm, 0 when the login has no baseline row) and,
        /// unless the row is marked A, sets its status.
        /// </summary>
        private void rpiCCUser_Res_Click(object sender, EventArgs e)
        {
            try
            {
                if (xtlNewResource.Selection.Count > 0)
                {
                    int iCCPerm = 0;
                    // Reassign is enabled on any CC click, before the row status is set.
                    btnReassign.Enabled = true;
                    DataRow[] dr = oDsResource.Tables[0].Select("STAGE_ID =  " + iStageId.ToString() + " AND LOGIN_NAME  = '" + xtlNewResource.Selection[0]["LOGIN_NAME"] + "'");

                    if (dr != null && dr.Length > 0)
                    {
                        int.TryParse(dr[0]["CC_USER"].ToString(), out iCCPerm);
                    }
                    // The four cases: grid 1 and baseline 1 give CD; grid 0 and baseline 0 give
                    // CA; grid 0 and baseline 1, or grid 1 and baseline 0, give U. Each pair
                    // matches only one check, so a later check never overwrites an earlier one.
                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") && xtlNewResource.Selection[0]["CC_USER"].Equals(1) && iCCPerm == 1)
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "CD";
                    }

                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") && xtlNewResource.Selection[0]["CC_USER"].Equals(0) && iCCPerm == 0)
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "CA";
                    }
                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") && xtlNewResource.Selection[0]["CC_USER"].Equals(0) && iCCPerm == 1)
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "U";
                    }
                    if (!xtlNewResource.Selection[0]["ROW_STATUS"].Equals("A") && xtlNewResource.Selection[0]["CC_USER"].Equals(1) && iCCPerm == 0)
                    {
                        xtlNewResource.Selection[0]["ROW_STATUS"] = "U";
                    }
                    oDsResource.AcceptChanges();

                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }

            }
        }

        /// <summary>
        /// CC users get a read-only plan date; regular users can edit it.
        /// </summary>
        private void ridtPlannedDate_Enter(object sender, EventArgs e)
        {
            try
            {
                if (xtlNewResource.Selection.Count > 0)
                {
                    if (xtlNewResource.Selection[0]["CC_USER"].Equals(1))
                    {
                        ridtPlannedDate.ReadOnly = true;
                    }
                    else
                    {
                        ridtPlannedDate.ReadOnly = false;
                    }
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-generated layout and event wiring. It fixes ranges the handlers rely on:
        /// nudZoom runs from 25 to 150 starting at 100, riseSeq takes whole numbers from 1 to 100,
        /// and both CC check editors store 1 when ticked and 0 when not, the values the code
        /// filters CC_USER by. Grid columns bind to the dataset columns by FieldName.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Workflow.frmReassignResource));
            this.lblWF = new System.Windows.Forms.Label();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lblInCompStage = new System.Windows.Forms.Label();
            this.lblCompleted = new System.Windows.Forms.Label();
            this.lblCompStage = new System.Windows.Forms.Label();
            this.lblCurrStage = new System.Windows.Forms.Label();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.lblInComp = new System.Windows.Forms.Label();
            this.btnReassign = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.xtlResource = new DevExpress.XtraTreeList.TreeList();
            this.ResTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StageResUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcLockSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPlanDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcCCUser_UGWF = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpiCCUser_UGWF = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcRouting_Sub_Id = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblStageResWf = new System.Windows.Forms.Label();
            this.lblStageNewResWf = new System.Windows.Forms.Label();
            this.btnReassignUsers = new System.Windows.Forms.Button();
            this.xtlNewResource = new DevExpress.XtraTreeList.TreeList();
            this.ResignTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResignStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResignLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResignUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResignSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riseSeq = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.ResignLockSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResignPlannedDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ridtPlannedDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.tlcCCUser_Res = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpiCCUser_Res = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.txtComm = new System.Windows.Forms.TextBox();
            this.lblReassignComm = new System.Windows.Forms.Label();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.gbLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser_UGWF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlNewResource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseSeq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser_Res)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWF
            // 
            resources.ApplyResources(this.lblWF, "lblWF");
            this.lblWF.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblWF.Name = "lblWF";
            // 
            // gbLegend
            // 
            resources.ApplyResources(this.gbLegend, "gbLegend");
            this.gbLegend.Controls.Add(this.nudZoom);
            this.gbLegend.Controls.Add(this.label1);
            this.gbLegend.Controls.Add(this.lblInCompStage);
            this.gbLegend.Controls.Add(this.lblCompleted);
            this.gbLegend.Controls.Add(this.lblCompStage);
            this.gbLegend.Controls.Add(this.lblCurrStage);
            this.gbLegend.Controls.Add(this.lblCurrent);
            this.gbLegend.Controls.Add(this.lblInComp);
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.TabStop = false;
            // 
            // nudZoom
            // 
            resources.ApplyResources(this.nudZoom, "nudZoom");
            this.nudZoom.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudZoom.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudZoom.Name = "nudZoom";
            this.nudZoom.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudZoom.ValueChanged += new System.EventHandler(this.nudZoom_ValueChanged);
            this.nudZoom.Validating += new System.ComponentModel.CancelEventHandler(this.nudZoom_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblInCompStage
            // 
            resources.ApplyResources(this.lblInCompStage, "lblInCompStage");
            this.lblInCompStage.Name = "lblInCompStage";
            // 
            // lblCompleted
            // 
            this.lblCompleted.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblCompleted.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblCompleted, "lblCompleted");
            this.lblCompleted.Name = "lblCompleted";
            // 
            // lblCompStage
            // 
            resources.ApplyResources(this.lblCompStage, "lblCompStage");
            this.lblCompStage.Name = "lblCompStage";
            // 
            // lblCurrStage
            // 
            resources.ApplyResources(this.lblCurrStage, "lblCurrStage");
            this.lblCurrStage.Name = "lblCurrStage";
            // 
            // lblCurrent
            // 
            this.lblCurrent.BackColor = System.Drawing.Color.LightBlue;
            this.lblCurrent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurrent.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblCurrent, "lblCurrent");
            this.lblCurrent.Name = "lblCurrent";
            // 
            // lblInComp
            // 
            this.lblInComp.BackColor = System.Drawing.Color.OrangeRed;
            this.lblInComp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblInComp, "lblInComp");
            this.lblInComp.Name = "lblInComp";
            // 
            // btnReassign
            // 
            resources.ApplyResources(this.btnReassign, "btnReassign");
            this.btnReassign.Name = "btnReassign";
            this.btnReassign.Click += new System.EventHandler(this.btnReassign_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // xtlResource
            // 
            resources.ApplyResources(this.xtlResource, "xtlResource");
            this.xtlResource.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ResTeamId,
            this.ResStageId,
            this.ResLoginName,
            this.StageResUserName,
            this.tlcSequence,
            this.tlcLockSequence,
            this.tlcPlanDate,
            this.tlcCCUser_UGWF,
            this.tlcRouting_Sub_Id});
            this.xtlResource.KeyFieldName = "";
            this.xtlResource.Name = "xtlResource";
            this.xtlResource.OptionsMenu.EnableColumnMenu = false;
            this.xtlResource.OptionsMenu.EnableFooterMenu = false;
            this.xtlResource.OptionsView.AutoWidth = false;
            this.xtlResource.OptionsView.ShowRoot = false;
            this.xtlResource.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiCCUser_UGWF});
            this.xtlResource.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.xtlResource_NodeCellStyle);
            // 
            // ResTeamId
            // 
            resources.ApplyResources(this.ResTeamId, "ResTeamId");
            this.ResTeamId.FieldName = "WF_TEAM_ID";
            this.ResTeamId.Name = "ResTeamId";
            this.ResTeamId.OptionsColumn.AllowEdit = false;
            this.ResTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResTeamId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResStageId
            // 
            resources.ApplyResources(this.ResStageId, "ResStageId");
            this.ResStageId.FieldName = "STAGE_ID";
            this.ResStageId.Name = "ResStageId";
            this.ResStageId.OptionsColumn.AllowEdit = false;
            this.ResStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResStageId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResLoginName
            // 
            resources.ApplyResources(this.ResLoginName, "ResLoginName");
            this.ResLoginName.FieldName = "LOGIN_NAME";
            this.ResLoginName.Name = "ResLoginName";
            this.ResLoginName.OptionsColumn.AllowEdit = false;
            this.ResLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResLoginName.OptionsColumn.ReadOnly = true;
            this.ResLoginName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // StageResUserName
            // 
            resources.ApplyResources(this.StageResUserName, "StageResUserName");
            this.StageResUserName.FieldName = "USER_NAME";
            this.StageResUserName.Name = "StageResUserName";
            this.StageResUserName.OptionsColumn.AllowEdit = false;
            this.StageResUserName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.StageResUserName.OptionsColumn.ReadOnly = true;
            this.StageResUserName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcSequence
            // 
            resources.ApplyResources(this.tlcSequence, "tlcSequence");
            this.tlcSequence.FieldName = "SEQUENCE";
            this.tlcSequence.Name = "tlcSequence";
            this.tlcSequence.OptionsColumn.AllowEdit = false;
            this.tlcSequence.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcSequence.OptionsColumn.AllowSort = false;
            this.tlcSequence.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcLockSequence
            // 
            resources.ApplyResources(this.tlcLockSequence, "tlcLockSequence");
            this.tlcLockSequence.FieldName = "LOCK_SEQUENCE";
            this.tlcLockSequence.Name = "tlcLockSequence";
            this.tlcLockSequence.OptionsColumn.AllowEdit = false;
            this.tlcLockSequence.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcPlanDate
            // 
            resources.ApplyResources(this.tlcPlanDate, "tlcPlanDate");
            this.tlcPlanDate.FieldName = "PLAN_DATE";
            this.tlcPlanDate.Name = "tlcPlanDate";
            this.tlcPlanDate.OptionsColumn.AllowEdit = false;
            this.tlcPlanDate.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcPlanDate.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcCCUser_UGWF
            // 
            resources.ApplyResources(this.tlcCCUser_UGWF, "tlcCCUser_UGWF");
            this.tlcCCUser_UGWF.ColumnEdit = this.rpiCCUser_UGWF;
            this.tlcCCUser_UGWF.FieldName = "CC_USER";
            this.tlcCCUser_UGWF.Name = "tlcCCUser_UGWF";
            this.tlcCCUser_UGWF.OptionsColumn.AllowEdit = false;
            this.tlcCCUser_UGWF.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcCCUser_UGWF.OptionsColumn.ReadOnly = true;
            this.tlcCCUser_UGWF.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // rpiCCUser_UGWF
            // 
            resources.ApplyResources(this.rpiCCUser_UGWF, "rpiCCUser_UGWF");
            this.rpiCCUser_UGWF.Name = "rpiCCUser_UGWF";
            this.rpiCCUser_UGWF.ValueChecked = 1;
            this.rpiCCUser_UGWF.ValueUnchecked = 0;
            // 
            // tlcRouting_Sub_Id
            // 
            resources.ApplyResources(this.tlcRouting_Sub_Id, "tlcRouting_Sub_Id");
            this.tlcRouting_Sub_Id.FieldName = "Routing_Sub_Id";
            this.tlcRouting_Sub_Id.Name = "tlcRouting_Sub_Id";
            // 
            // lblStageResWf
            // 
            resources.ApplyResources(this.lblStageResWf, "lblStageResWf");
            this.lblStageResWf.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStageResWf.Name = "lblStageResWf";
            // 
            // lblStageNewResWf
            // 
            resources.ApplyResources(this.lblStageNewResWf, "lblStageNewResWf");
            this.lblStageNewResWf.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStageNewResWf.Name = "lblStageNewResWf";
            // 
            // btnReassignUsers
            // 
            resources.ApplyResources(this.btnReassignUsers, "btnReassignUsers");
            this.btnReassignUsers.Name = "btnReassignUsers";
            this.btnReassignUsers.Click += new System.EventHandler(this.btnReassignUsers_Click);
            // 
            // xtlNewResource
            // 
            resources.ApplyResources(this.xtlNewResource, "xtlNewResource");
            this.xtlNewResource.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ResignTeamId,
            this.ResignStageId,
            this.ResignLoginName,
            this.ResignUserName,
            this.ResignSequence,
            this.ResignLockSequence,
            this.ResignPlannedDate,
            this.tlcCCUser_Res});
            this.xtlNewResource.KeyFieldName = "";
            this.xtlNewResource.Name = "xtlNewResource";
            this.xtlNewResource.OptionsMenu.EnableColumnMenu = false;
            this.xtlNewResource.OptionsMenu.EnableFooterMenu = false;
            this.xtlNewResource.OptionsView.AutoWidth = false;
            this.xtlNewResource.OptionsView.ShowRoot = false;
            this.xtlNewResource.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riseSeq,
            this.ridtPlannedDate,
            this.rpiCCUser_Res});
            this.xtlNewResource.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.xtlNewResource_NodeCellStyle);
            // 
            // ResignTeamId
            // 
            resources.ApplyResources(this.ResignTeamId, "ResignTeamId");
            this.ResignTeamId.FieldName = "WF_TEAM_ID";
            this.ResignTeamId.Name = "ResignTeamId";
            this.ResignTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignTeamId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResignStageId
            // 
            resources.ApplyResources(this.ResignStageId, "ResignStageId");
            this.ResignStageId.FieldName = "STAGE_ID";
            this.ResignStageId.Name = "ResignStageId";
            this.ResignStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignStageId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResignLoginName
            // 
            resources.ApplyResources(this.ResignLoginName, "ResignLoginName");
            this.ResignLoginName.FieldName = "LOGIN_NAME";
            this.ResignLoginName.Name = "ResignLoginName";
            this.ResignLoginName.OptionsColumn.AllowEdit = false;
            this.ResignLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignLoginName.OptionsColumn.ReadOnly = true;
            this.ResignLoginName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResignUserName
            // 
            resources.ApplyResources(this.ResignUserName, "ResignUserName");
            this.ResignUserName.FieldName = "USER_NAME";
            this.ResignUserName.Name = "ResignUserName";
            this.ResignUserName.OptionsColumn.AllowEdit = false;
            this.ResignUserName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignUserName.OptionsColumn.ReadOnly = true;
            this.ResignUserName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResignSequence
            // 
            resources.ApplyResources(this.ResignSequence, "ResignSequence");
            this.ResignSequence.ColumnEdit = this.riseSeq;
            this.ResignSequence.FieldName = "SEQUENCE";
            this.ResignSequence.Name = "ResignSequence";
            this.ResignSequence.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignSequence.OptionsColumn.AllowSort = false;
            this.ResignSequence.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riseSeq
            // 
            resources.ApplyResources(this.riseSeq, "riseSeq");
            this.riseSeq.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.riseSeq.IsFloatValue = false;
            this.riseSeq.Mask.EditMask = resources.GetString("riseSeq.Mask.EditMask");
            this.riseSeq.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.riseSeq.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.riseSeq.Name = "riseSeq";
            this.riseSeq.Enter += new System.EventHandler(this.riseSeq_Enter);
            this.riseSeq.EditValueChanged += new System.EventHandler(this.riseSeq_EditValueChanged);
            // 
            // ResignLockSequence
            // 
            resources.ApplyResources(this.ResignLockSequence, "ResignLockSequence");
            this.ResignLockSequence.FieldName = "LOCK_SEQUENCE";
            this.ResignLockSequence.Name = "ResignLockSequence";
            this.ResignLockSequence.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResignPlannedDate
            // 
            resources.ApplyResources(this.ResignPlannedDate, "ResignPlannedDate");
            this.ResignPlannedDate.ColumnEdit = this.ridtPlannedDate;
            this.ResignPlannedDate.FieldName = "PLAN_DATE";
            this.ResignPlannedDate.Name = "ResignPlannedDate";
            this.ResignPlannedDate.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResignPlannedDate.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ridtPlannedDate
            // 
            resources.ApplyResources(this.ridtPlannedDate, "ridtPlannedDate");
            this.ridtPlannedDate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ridtPlannedDate.Buttons"))))});
            this.ridtPlannedDate.Name = "ridtPlannedDate";
            this.ridtPlannedDate.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ridtPlannedDate.DateTimeChanged += new System.EventHandler(this.ridtPlannedDate_DateTimeChanged);
            this.ridtPlannedDate.Enter += new System.EventHandler(this.ridtPlannedDate_Enter);
            // 
            // tlcCCUser_Res
            // 
            resources.ApplyResources(this.tlcCCUser_Res, "tlcCCUser_Res");
            this.tlcCCUser_Res.ColumnEdit = this.rpiCCUser_Res;
            this.tlcCCUser_Res.FieldName = "CC_USER";
            this.tlcCCUser_Res.Name = "tlcCCUser_Res";
            this.tlcCCUser_Res.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcCCUser_Res.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // rpiCCUser_Res
            // 
            resources.ApplyResources(this.rpiCCUser_Res, "rpiCCUser_Res");
            this.rpiCCUser_Res.Name = "rpiCCUser_Res";
            this.rpiCCUser_Res.ValueChecked = 1;
            this.rpiCCUser_Res.ValueUnchecked = 0;
            this.rpiCCUser_Res.Click += new System.EventHandler(this.rpiCCUser_Res_Click);
            // 
            // txtComm
            // 
            resources.ApplyResources(this.txtComm, "txtComm");
            this.txtComm.Name = "txtComm";
            // 
            // lblReassignComm
            // 
            resources.ApplyResources(this.lblReassignComm, "lblReassignComm");
            this.lblReassignComm.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblReassignComm.Name = "lblReassignComm";
            // 
            // afWorkFlow
            // 
            resources.ApplyResources(this.afWorkFlow, "afWorkFlow");
            this.afWorkFlow.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.afWorkFlow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.afWorkFlow.CanChangeDst = false;
            this.afWorkFlow.CanChangeOrg = false;
            this.afWorkFlow.CanDrawLink = false;
            this.afWorkFlow.CanDrawNode = false;
            this.afWorkFlow.CanLabelEdit = false;
            this.afWorkFlow.CanMoveNode = false;
            this.afWorkFlow.CanMultiLink = false;
            this.afWorkFlow.CanReflexLink = false;
            this.afWorkFlow.CanSizeNode = false;
            this.afWorkFlow.CanStretchLink = false;
            this.afWorkFlow.MultiSel = false;
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            this.afWorkFlow.Click += new System.EventHandler(this.afWorkFlow_Click);
            // 
            // frmReassignResource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Controls.Add(this.afWorkFlow);
            this.Controls.Add(this.txtComm);
            this.Controls.Add(this.lblReassignComm);
            this.Controls.Add(this.lblStageNewResWf);
            this.Controls.Add(this.btnReassignUsers);
            this.Controls.Add(this.xtlNewResource);
            this.Controls.Add(this.lblStageResWf);
            this.Controls.Add(this.xtlResource);
            this.Controls.Add(this.btnReassign);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.gbLegend);
            this.Controls.Add(this.lblWF);
            this.Name = "frmReassignResource";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmReassignResource_Load);
            this.gbLegend.ResumeLayout(false);
            this.gbLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser_UGWF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlNewResource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseSeq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser_Res)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }



}
