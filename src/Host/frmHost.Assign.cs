using System;
using System.Data;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    public partial class frmHost
    {
        #region Assign jobs

        /// <summary>
        /// Jobs that start a workflow on an object and change the users and stage of its run.
        /// </summary>
        private void RegisterAssignJobs()
        {
            AddJob(mnuScreens, "frmAssignWF", true, (iObjectId, sObjectType) =>
            {
                frmAssignWF oForm = CreateAssignWF(iObjectId, sObjectType);
                oForm.ShowDialog(this);
                return oForm.bObjectRouted ? 1 : -1;
            });
            AddJob(mnuScreens, "frmRunAssignUsers", true, (iObjectId, sObjectType) =>
            {
                int iTeamId = ObjectTeamId(iObjectId, sObjectType);
                if (iTeamId <= 0 && PickTeam(ref iTeamId) != 1)
                    return -1;
                frmRunAssignUsers oForm = CreateRunAssignUsers(iObjectId, sObjectType, iTeamId);
                return oForm.ShowDialog(this) == DialogResult.OK ? 1 : -1;
            });
            AddJob(mnuScreens, "frmByPass", true, (iObjectId, sObjectType) =>
            {
                frmByPass oForm = CreateByPass(iObjectId, sObjectType);
                if (oForm == null)
                    return -1;
                oForm.ShowDialog(this);
                return oForm.bByPassed ? 1 : -1;
            });
            AddJob(mnuScreens, "frmByPassRecall", true, (iObjectId, sObjectType) =>
            {
                if (ByPassRows(new int[] { iObjectId }, sObjectType) == null)
                    return -1;
                frmByPass oForm = new frmByPass(ref oTools, iObjectId, sObjectType);
                oForm.ShowDialog(this);
                return oForm.bByPassed ? 1 : -1;
            });
            AddJob(mnuScreens, "frmByPassMultiple", false, (iObjectId, sObjectType) =>
            {
                string sObjectIds = string.Empty;
                if (AskObjectIds("frmByPassMultiple", iObjectId, ref sObjectIds, ref sObjectType) != 1)
                    return -1;
                frmByPass oForm = CreateMultipleByPass(sObjectIds, sObjectType);
                if (oForm == null)
                    return -1;
                oForm.ShowDialog(this);
                return oForm.bByPassed ? 1 : -1;
            });
            AddJob(mnuScreens, "frmReassignResource", true, (iObjectId, sObjectType) =>
            {
                frmReassignResource oForm = CreateReassignResource(iObjectId, sObjectType);
                oForm.ShowDialog(this);
                return 1;
            });
            AddJob(mnuScreens, "frmSelectActiveState", true, (iObjectId, sObjectType) =>
            {
                frmSelectActiveState oForm = CreateSelectActiveState(iObjectId, sObjectType);
                if (oForm == null)
                    return -1;
                oForm.ShowDialog(this);
                // Ok keeps the step picked (SELECTED_STATE) and leaves the screen open; Exit closes it.
                int iRetVal = oForm.oDs.Tables.Contains("SELECTED_STATE") ? 1 : -1;
                DataSet oDsPicked = new DataSet();
                if (iRetVal == 1)
                    oDsPicked.Tables.Add(oForm.oDs.Tables["SELECTED_STATE"].Copy());
                ShowResult("frmSelectActiveState returned " + iRetVal + ": " + Describe(oDsPicked));
                return iRetVal;
            });
            AddJob(mnuScreens, "frmNextStageSelection", true, (iObjectId, sObjectType) =>
            {
                DataTable oDtStages = null;
                frmNextStageSelection oForm = CreateNextStageSelection(iObjectId, sObjectType, ref oDtStages);
                if (oForm == null)
                    return -1;
                int iRetVal = oForm.ShowDialog(this) == DialogResult.OK ? 1 : -1;
                DataSet oDsPicked = new DataSet();
                if (iRetVal == 1)
                    oDsPicked.Tables.Add(new DataView(oDtStages, "IS_SELECTED = 1", "STAGE_ID", DataViewRowState.CurrentRows).ToTable());
                ShowResult("frmNextStageSelection returned " + iRetVal + ": " + Describe(oDsPicked));
                return iRetVal;
            });
            AddJob(mnuCalls, "ShowReassignResources", true, (iObjectId, sObjectType) =>
            {
                string sErr = string.Empty;
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                int iRetVal = oWF.ShowReassignResources(oTools.LoginName, iObjectId, ObjectGenoKey(iObjectId, sObjectType), AssignObjectType(sObjectType), ref sErr);
                if (iRetVal != 1 && sErr.Length > 0)
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return iRetVal == 1 ? 1 : -1;
            });
            AddJob(mnuCalls, "TaskReassign", true, (iObjectId, sObjectType) =>
            {
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                oWF.TaskReassign(ObjectGenoKey(iObjectId, "TSK"), iObjectId);
                return 1;
            });
        }

        #endregion

        #region Screens

        /// <summary>frmAssignWF for the object, routing it at once when the user assigns.</summary>
        public frmAssignWF CreateAssignWF(int iObjectId, string sObjectType)
        {
            return new frmAssignWF(iObjectId, ObjectOrderId(iObjectId, sObjectType), sObjectType, true, ref oTools);
        }

        /// <summary>frmRunAssignUsers: the users of each stage of team iTeamId for the object.</summary>
        public frmRunAssignUsers CreateRunAssignUsers(int iObjectId, string sObjectType, int iTeamId)
        {
            return new frmRunAssignUsers(ref oTools, ref iTeamId, ObjectOrderId(iObjectId, sObjectType), iObjectId, sObjectType,
                ObjectGenoKey(iObjectId, sObjectType), 0, 0, 0);
        }

        /// <summary>
        /// frmByPass on the running workflow of the object: one row per open stage of the run
        /// (run, team, current stage). Null with a message when the object has no running workflow.
        /// </summary>
        public frmByPass CreateByPass(int iObjectId, string sObjectType)
        {
            DataSet oDsParams = ByPassRows(new int[] { iObjectId }, sObjectType);
            return oDsParams == null ? null : new frmByPass(ref oTools, ref oDsParams);
        }

        /// <summary>
        /// frmByPass on the running workflows of several objects (sObjectIds, a comma separated
        /// list) of one team, bypassed together to the stage picked. Null with a message when none
        /// of them has a running workflow.
        /// </summary>
        public frmByPass CreateMultipleByPass(string sObjectIds, string sObjectType)
        {
            DataSet oDsParams = ByPassRows(IdArray(sObjectIds), sObjectType);
            return oDsParams == null ? null : new frmByPass(ref oTools, ref oDsParams, 1);
        }

        /// <summary>
        /// One row per open stage of the running workflows of the objects (run, team, stage), as
        /// frmByPass takes them. Null after a message when none of them has a running workflow.
        /// </summary>
        private DataSet ByPassRows(int[] aiObjectIds, string sObjectType)
        {
            DataSet oDsParams = null;
            return ReadAssignRows("SELECT WR.RUN_ID, WR.OBJECT_ID, WR.OBJECT_TYPE, WR.WF_TEAM_ID, WR.GUIDED_UNGUIDED, SS.ROUTING_ID, SS.STAGE_ID, " +
                " SS.STAGE_ID AS SENT_TO_STAGE_ID, SD.STAGE_NAME, SD.STAGE_TYPE, SS.IS_EXTERNAL FROM WF_RUN WR " +
                " INNER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STATUS = 0 " +
                " INNER JOIN WF_TEAM_STAGE_DET SD ON SD.WF_TEAM_ID = WR.WF_TEAM_ID AND SD.STAGE_ID = SS.STAGE_ID " +
                " WHERE WR.STATUS = 0 AND WR.OBJECT_ID = ANY($1) AND WR.OBJECT_TYPE = $2 ORDER BY WR.OBJECT_ID", ref oDsParams, aiObjectIds, sObjectType) == 1 ? oDsParams : null;
        }

        /// <summary>frmReassignResource on the running workflow of the object.</summary>
        public frmReassignResource CreateReassignResource(int iObjectId, string sObjectType)
        {
            return new frmReassignResource(ref oTools, sObjectType, iObjectId);
        }

        /// <summary>
        /// frmSelectActiveState listing the open steps of the object's run: stage and user of each.
        /// Null with a message when nothing is open.
        /// </summary>
        public frmSelectActiveState CreateSelectActiveState(int iObjectId, string sObjectType)
        {
            DataSet oDsUser = null;
            if (ReadAssignRows("SELECT RH.SENT_TO_STAGE_ID AS STAGE_ID, SD.STAGE_NAME, RH.SENT_TO AS LOGIN_NAME, UM.USER_NAME, " +
                " RH.RUN_ID, RH.ROUTING_ID, RH.ROUTING_SUB_ID FROM WF_RUN WR " +
                " INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0 " +
                " INNER JOIN WF_TEAM_STAGE_DET SD ON SD.WF_TEAM_ID = WR.WF_TEAM_ID AND SD.STAGE_ID = RH.SENT_TO_STAGE_ID " +
                " LEFT JOIN USER_MSTR UM ON UM.LOGIN_NAME = RH.SENT_TO " +
                " WHERE WR.STATUS = 0 AND WR.OBJECT_ID = $1 AND WR.OBJECT_TYPE = $2 " +
                " ORDER BY RH.SENT_TO_STAGE_ID, RH.ROUTING_SUB_ID", ref oDsUser, iObjectId, sObjectType) != 1)
                return null;
            return new frmSelectActiveState(ref oTools, ref oDsUser, iObjectId, sObjectType);
        }

        /// <summary>
        /// frmNextStageSelection with the stages that follow the current stage of the object's run.
        /// Null with a message when the object has no running workflow. roDtStages: the stages
        /// listed, whose IS_SELECTED the screen sets.
        /// </summary>
        public frmNextStageSelection CreateNextStageSelection(int iObjectId, string sObjectType, ref DataTable roDtStages)
        {
            DataSet oDsStage = null;
            if (ReadAssignRows("SELECT SS.STAGE_ID, WR.WF_TEAM_ID, COALESCE(SD.IS_COND, 0) AS IS_COND FROM WF_RUN WR " +
                " INNER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STATUS = 0 " +
                " LEFT JOIN WF_TEAM_STAGE_DET SD ON SD.WF_TEAM_ID = WR.WF_TEAM_ID AND SD.STAGE_ID = SS.STAGE_ID " +
                " WHERE WR.STATUS = 0 AND WR.OBJECT_ID = $1 AND WR.OBJECT_TYPE = $2", ref oDsStage, iObjectId, sObjectType) != 1)
                return null;
            DataRow oDrStage = oDsStage.Tables[0].Rows[0];
            int iCurrentStage = Convert.ToInt32(oDrStage["STAGE_ID"]);

            string sErr = string.Empty;
            DataSet oDsNext = new DataSet();
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            if (oWF.GetNextStageIds(iObjectId, sObjectType, iCurrentStage, ref oDsNext, ref sErr) != 1)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            DataTable oDtStages = oDsNext.Tables[0];
            oDtStages.Columns.Add("IS_SELECTED", typeof(int)).DefaultValue = 0;
            foreach (DataRow oDr in oDtStages.Rows)
                oDr["IS_SELECTED"] = 0;
            oDtStages.AcceptChanges();

            roDtStages = oDtStages;
            frmNextStageSelection oForm = new frmNextStageSelection(ref oTools, ref oDtStages);
            oForm.WorkflowTeamID = Convert.ToInt32(oDrStage["WF_TEAM_ID"]);
            oForm.CurrentStageID = iCurrentStage;
            oForm.IsConditionalStage = Convert.ToInt32(oDrStage["IS_COND"]) == 1 ? 1 : 0;
            return oForm;
        }

        #endregion

        #region Object details

        /// <summary>
        /// Runs sSql with its values aoParams ($1, $2 ...) into roDs. 1 when it returned rows; -1 after
        /// a message (error, or M_4245 when the object has no running workflow).
        /// </summary>
        private int ReadAssignRows(string sSql, ref DataSet roDs, params object[] aoParams)
        {
            string sErr = string.Empty;
            if (oTools.QueryParams(new string[] { sSql }, ref roDs, ref sErr, aoParams) != 1)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }
            if (roDs == null || roDs.Tables.Count == 0 || roDs.Tables[0].Rows.Count == 0)
            {
                MessageBox.Show(WMsg.MsgManager.GetMessage("M_4245"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }
            return 1;
        }

        /// <summary>A number read for the object (0 when there is none).</summary>
        private int ObjectValue(string sSql, params object[] aoParams)
        {
            DataTable oDt = null;
            string sErr = string.Empty;
            int iValue = 0;
            if (oTools.QueryParams(sSql, ref oDt, ref sErr, aoParams) != 1)
                oTools.ErrorLog(sErr, sErr, "ObjectValue", this.Name, "Workflow");
            else if (oDt.Rows.Count > 0)
                int.TryParse(Convert.ToString(oDt.Rows[0][0]), out iValue);
            return iValue;
        }

        /// <summary>The project (order) of a document or task.</summary>
        private int ObjectOrderId(int iObjectId, string sObjectType)
        {
            if (sObjectType == "DOC")
                return ObjectValue("SELECT ORDER_ID FROM DOC_INFO WHERE IDOC_ID = $1", iObjectId);
            if (sObjectType == "TSK")
                return ObjectValue("SELECT WH.ORDER_ID FROM WBS_DETAILS WD INNER JOIN WBS_HEADER WH ON WH.WBS_ID = WD.WBS_ID WHERE WD.TASK_ID = $1", iObjectId);
            return 0;
        }

        /// <summary>The genealogy key (folder level) of a document or task.</summary>
        private int ObjectGenoKey(int iObjectId, string sObjectType)
        {
            if (sObjectType == "DOC")
                return ObjectValue("SELECT GENO_KEY FROM DOC_INFO WHERE IDOC_ID = $1", iObjectId);
            if (sObjectType == "TSK")
                return ObjectValue("SELECT GENO_KEY FROM WBS_DETAILS WHERE TASK_ID = $1", iObjectId);
            return 0;
        }

        /// <summary>The team of the object's latest workflow run (0 when it has none).</summary>
        private int ObjectTeamId(int iObjectId, string sObjectType)
        {
            return ObjectValue("SELECT WF_TEAM_ID FROM WF_RUN WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2 ORDER BY RUN_ID DESC", iObjectId, sObjectType);
        }

        /// <summary>Lets the user pick a workflow team. 1 when one was picked.</summary>
        private int PickTeam(ref int riTeamId)
        {
            string sErr = string.Empty;
            bool bExternal = false;
            DataSet oDsTeam = new DataSet();
            CommonSearch oSearch = new CommonSearch(ref oTools);
            if (oSearch.Get_WFTeam(ref oDsTeam, ref bExternal, ref sErr) != 1 || oDsTeam == null || oDsTeam.Tables.Count == 0 || oDsTeam.Tables[0].Rows.Count == 0)
            {
                if (sErr.Length > 0)
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }
            riTeamId = Convert.ToInt32(oDsTeam.Tables[0].Rows[0]["WF_TEAM_ID"]);
            return 1;
        }

        /// <summary>The object type of a type code (DOC, TSK, PRT ...).</summary>
        private static Enumerators.ObjectType AssignObjectType(string sObjectType)
        {
            Enumerators.ObjectType eType;
            return Enum.TryParse(sObjectType, out eType) ? eType : Enumerators.ObjectType.Unknown;
        }

        #endregion
    }
}
