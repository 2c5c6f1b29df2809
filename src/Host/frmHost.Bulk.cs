using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Workflow
{
    public partial class frmHost
    {
        #region Bulk jobs

        /// <summary>
        /// The jobs on many objects at once (bulk route, bulk reassign, flush) and the pickers of
        /// CommonSearch.
        /// </summary>
        private void RegisterBulkJobs()
        {
            AddJob(mnuScreens, "frmBulkRouteSelection", false, (iObjectId, sObjectType) => RunBulkScreen("frmBulkRouteSelection", iObjectId, sObjectType));
            AddJob(mnuScreens, "frmBulkReassignResource", false, (iObjectId, sObjectType) => RunBulkScreen("frmBulkReassignResource", iObjectId, sObjectType));
            AddJob(mnuScreens, "frmMultipleFlushWorkflow", false, (iObjectId, sObjectType) => RunBulkScreen("frmMultipleFlushWorkflow", iObjectId, sObjectType));
            AddJob(mnuCalls, "BulkRoute", false, (iObjectId, sObjectType) => RunBulkCall("BulkRoute", iObjectId, sObjectType));
            AddJob(mnuCalls, "BulkReassignForManualWrkflw", false, (iObjectId, sObjectType) => RunBulkCall("BulkReassignForManualWrkflw", iObjectId, sObjectType));
            AddJob(mnuCalls, "Get_WFTeam", false, (iObjectId, sObjectType) => PickerJob("Get_WFTeam", iObjectId));
            AddJob(mnuCalls, "Show_WFTeam", true, (iObjectId, sObjectType) => PickerJob("Show_WFTeam", iObjectId));
            AddJob(mnuCalls, "Get_SelectWFStages", true, (iObjectId, sObjectType) => PickerJob("Get_SelectWFStages", iObjectId));
            AddJob(mnuCalls, "Get_SelectUsers", false, (iObjectId, sObjectType) => PickerJob("Get_SelectUsers", iObjectId));
        }

        /// <summary>
        /// Opens a bulk screen for the objects picked (the id typed in, or a list asked for).
        /// </summary>
        private int RunBulkScreen(string sJob, int iObjectId, string sObjectType)
        {
            string sObjectIds = string.Empty;
            string sErr = string.Empty;
            if (AskObjectIds(sJob, iObjectId, ref sObjectIds, ref sObjectType) != 1)
                return -1;
            Form oForm = null;
            switch (sJob)
            {
                case "frmBulkRouteSelection":
                    oForm = CreateBulkRouteSelection(sObjectIds, sObjectType, ref sErr);
                    break;
                case "frmBulkReassignResource":
                    oForm = CreateBulkReassignResource(sObjectIds, sObjectType, ref sErr);
                    break;
                case "frmMultipleFlushWorkflow":
                    oForm = CreateMultipleFlushWorkflow(sObjectIds, sObjectType, ref sErr);
                    break;
            }
            if (oForm == null)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }
            // The flush confirmation is a dialog; the other two are screens of their own.
            if (oForm is frmMultipleFlushWorkflow)
            {
                oForm.ShowDialog(this);
                oForm.Dispose();
            }
            else
                oForm.Show();
            return 1;
        }

        /// <summary>
        /// Runs a bulk facade call for the objects picked and shows its result on the status line.
        /// </summary>
        private int RunBulkCall(string sJob, int iObjectId, string sObjectType)
        {
            string sObjectIds = string.Empty;
            string sErr = string.Empty;
            if (AskObjectIds(sJob, iObjectId, ref sObjectIds, ref sObjectType) != 1)
                return -1;
            int iRetVal;
            if (sJob == "BulkRoute")
            {
                DataSet oDsErrors = new DataSet();
                iRetVal = BulkRoute(sObjectIds, sObjectType, ref oDsErrors, ref sErr);
                ShowResult(sJob + " returned " + iRetVal + (sErr.Length > 0 ? ": " + sErr : string.Empty));
                if (iRetVal < 0 && sErr.Length > 0)
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (iRetVal == 1 || iRetVal == 2) ? 1 : -1;
            }
            iRetVal = BulkReassign(sObjectIds, sObjectType, ref sErr);
            ShowResult(sJob + " returned " + iRetVal + (sErr.Length > 0 ? ": " + sErr : string.Empty));
            return iRetVal == 1 ? 1 : -1;
        }

        /// <summary>
        /// Runs a picker of CommonSearch (iObjectId is the team id where the picker needs one) and
        /// shows what it returned on the status line.
        /// </summary>
        private int PickerJob(string sJob, int iObjectId)
        {
            string sErr = string.Empty;
            DataSet oDs = null;
            int iRetVal = -1;
            switch (sJob)
            {
                case "Get_WFTeam":
                    iRetVal = PickTeam(ref oDs, ref sErr);
                    break;
                case "Show_WFTeam":
                    iRetVal = new CommonSearch(ref oTools).Show_WFTeam(iObjectId, ref sErr);
                    break;
                case "Get_SelectWFStages":
                    iRetVal = PickStages(iObjectId, ref oDs, ref sErr);
                    break;
                case "Get_SelectUsers":
                    iRetVal = PickUsers(ref oDs, ref sErr);
                    break;
            }
            ShowResult(sJob + " returned " + iRetVal + ": " + (sErr.Length > 0 ? sErr : Describe(oDs)));
            return iRetVal == 1 ? 1 : -1;
        }

        #endregion

        #region Screens

        /// <summary>
        /// The bulk route screen on the documents sObjectIds (comma separated), as the host passed
        /// them: one row per document with its open routing (ROUTING_ID, 0 when none) and team.
        /// </summary>
        public frmBulkRouteSelection CreateBulkRouteSelection(string sObjectIds, string sObjectType, ref string rsErr)
        {
            DataSet oDs = ReadRows("SELECT DI.IDOC_ID AS OBJECT_ID, DI.IDOC_ID, DI.DOC_NO, DI.DOC_DESCRIPTION, DI.SHEET_NO, DI.REV_NO_VALUE, " +
                "ISNULL(SS.ROUTING_ID, 0) AS ROUTING_ID, WT.WF_TEAM_NAME, 1 AS ROUTE_ON_RELEASE FROM DOC_INFO DI " +
                "LEFT OUTER JOIN WF_RUN WR ON WR.OBJECT_ID = DI.IDOC_ID AND WR.OBJECT_TYPE = 'DOC' AND WR.STATUS = 0 " +
                "LEFT OUTER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STATUS = 0 " +
                "LEFT OUTER JOIN WF_TEAM_MST WT ON WT.WF_TEAM_ID = WR.WF_TEAM_ID " +
                "WHERE DI.IDOC_ID = ANY($1) ORDER BY DI.IDOC_ID", ref rsErr, IdArray(sObjectIds));
            if (oDs == null)
                return null;
            oDs.Tables[0].Columns["WF_TEAM_NAME"].ColumnName = "Workflow Team";
            return new frmBulkRouteSelection(oDs, string.IsNullOrEmpty(sObjectType) ? "DOC" : sObjectType, ref oTools);
        }

        /// <summary>
        /// The bulk reassign screen on the objects sObjectIds: their names and the team of their
        /// running workflow (the first one found).
        /// </summary>
        public frmBulkReassignResource CreateBulkReassignResource(string sObjectIds, string sObjectType, ref string rsErr)
        {
            DataTable oDt = ReadReassignRows(sObjectIds, sObjectType, ref rsErr);
            if (oDt == null)
                return null;
            int iWfTeamId = 0;
            foreach (DataRow oDr in oDt.Rows)
            {
                if (oDr["WF_TEAM_ID"] != DBNull.Value)
                {
                    iWfTeamId = Convert.ToInt32(oDr["WF_TEAM_ID"]);
                    break;
                }
            }
            DataSet oDs = new DataSet();
            oDs.Tables.Add(new DataView(oDt).ToTable(true, "OBJECT_ID", "OBJECT_NAME", "APPROVAL_OF_STAGE", "RUN_ID"));
            return new frmBulkReassignResource(ref oTools, oDs, sObjectType, iWfTeamId, IdList(sObjectIds));
        }

        /// <summary>
        /// The flush confirmation for the objects sObjectIds (documents or tasks), with the rows
        /// it checks (status, check-out, team).
        /// </summary>
        public frmMultipleFlushWorkflow CreateMultipleFlushWorkflow(string sObjectIds, string sObjectType, ref string rsErr)
        {
            DataSet oDs;
            if (sObjectType == "TSK")
                oDs = ReadRows("SELECT WD.TASK_ID, WD.TASK_NAME, WD.TASK_REVNO, ISNULL(WD.STATUS, 0) AS STATUS, G.GENEALOGY_STRING, " +
                    "0 AS IS_DOCUMENTTASK, (SELECT COUNT(*) FROM WBS_OBJECTS WO WHERE WO.TASK_ID = WD.TASK_ID AND WO.OBJECT_TYPE = 0) AS HAS_DOCUMENT, " +
                    "ROW_NUMBER() OVER (ORDER BY WD.TASK_ID) AS SLNO FROM WBS_DETAILS WD LEFT OUTER JOIN GENEALOGY G ON G.GENO_KEY = WD.GENO_KEY " +
                    "WHERE WD.TASK_ID = ANY($1) ORDER BY WD.TASK_ID", ref rsErr, IdArray(sObjectIds));
            else
                oDs = ReadRows("SELECT DI.IDOC_ID, DI.DOC_NO, DI.DOC_DESCRIPTION, DI.REV_NO_VALUE, DI.SHEET_NO, ISNULL(DI.DOC_STATUS, 0) AS DOC_STATUS, " +
                    "G.GENEALOGY_STRING, FI.COUT_BY FROM DOC_INFO DI LEFT OUTER JOIN GENEALOGY G ON G.GENO_KEY = DI.GENO_KEY " +
                    "LEFT OUTER JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = ANY($1) ORDER BY DI.IDOC_ID", ref rsErr, IdArray(sObjectIds));
            if (oDs == null)
                return null;
            int iNoDocs = oDs.Tables[0].Rows.Count;
            string sType = sObjectType == "TSK" ? "TSK" : "DOC";
            DataSet oDsUpdate = new DataSet();
            return new frmMultipleFlushWorkflow(ref oTools, ref oDs, ref iNoDocs, ref sType, ref oDsUpdate);
        }

        #endregion

        #region Facade calls

        /// <summary>
        /// CommonSearch.BulkRoute on the objects sObjectIds: the user's open steps on them are read
        /// in the shape BulkRoute checks and frmBulkRoute routes. Returns BulkRoute's result
        /// (1 done, 2 sent, -1 refused with the reason in rsErr, -2 cancelled, -3 partly routed:
        /// roDsErrors, -4 declined).
        /// </summary>
        public int BulkRoute(string sObjectIds, string sObjectType, ref DataSet roDsErrors, ref string rsErr)
        {
            DataSet oDs = ReadBulkRouteRows(sObjectIds, sObjectType, ref rsErr);
            if (oDs == null)
                return -1;
            CommonSearch oSearch = new CommonSearch(ref oTools);
            return oSearch.BulkRoute(ref oDs, sObjectType, ref roDsErrors, ref rsErr);
        }

        /// <summary>
        /// The open steps of the logged-in user on the objects sObjectIds, one row per step, with
        /// the run, stage and team columns BulkRoute reads (IS_TRANS and QUEUE_ID empty).
        /// </summary>
        public DataSet ReadBulkRouteRows(string sObjectIds, string sObjectType, ref string rsErr)
        {
            DataSet oDs = ReadRows("SELECT WS.*, WTSD.STAGE_NAME, WTM.WF_ID, WTSD.APPROVAL_OF_STAGE, WTSD.APPROVAL_OF_PARALLEL_STAGES, WTSD.ACCEPTED, " +
                "WTSD.REJECTED, WTSD.MOREINFO, WTSD.TIME_ALLOT, WTSD.STAGE_TYPE, WTSD.IS_COND, DI.IDOC_ID, DI.DOC_NO, DI.DOC_DESCRIPTION, DI.SHEET_NO, " +
                "DI.ORDER_ID, WD.TASK_ID, WD.TASK_NAME " +
                "FROM (SELECT WR.OBJECT_TYPE, WR.OBJECT_ID, WFRH.ROUTING_ID, WFRH.ROUTING_SUB_ID, WFRH.ROUTE_SUB_TYPE, WFRH.RUN_ID, " +
                "WFRH.GUIDED_UNGUIDED, WFRH.SENT_BY, WFRH.SENT_DATE, WFRH.FROM_STAGE_ID, WRSS.IS_EXTERNAL, WFRH.SENT_TO_STAGE_ID, WFRH.SENT_TO, " +
                "WFRH.ROUTING_COMMENTS, WFRH.USR_ACCESS, WFRH.REQUEST, WFRH.PROGRESS_MODE, WRSS.STAGE_ID, WFRH.PROGRESS_AND_CLOSURE, WR.WF_TEAM_ID, " +
                "WR.GUIDED_UNGUIDED AS OBJECT_GUID_UNGUIDED, WFRH.DUE_DATE, WFRH.SEQUENCE " +
                "FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN WF_RUN_STAGE_STATUS WRSS ON WFRH.ROUTING_ID = WRSS.ROUTING_ID " +
                "INNER JOIN WF_RUN WR ON WFRH.RUN_ID = WR.RUN_ID " +
                "WHERE WFRH.SENT_TO = $1 AND WFRH.STATUS = 0 AND WR.STATUS = 0 " +
                "AND WR.OBJECT_TYPE = $2 AND WR.OBJECT_ID = ANY($3)) WS " +
                "LEFT OUTER JOIN DOC_INFO DI ON WS.OBJECT_TYPE = 'DOC' AND DI.IDOC_ID = WS.OBJECT_ID " +
                "LEFT OUTER JOIN WBS_DETAILS WD ON WS.OBJECT_TYPE = 'TSK' AND WD.TASK_ID = WS.OBJECT_ID " +
                "LEFT OUTER JOIN WF_TEAM_STAGE_DET WTSD ON WS.WF_TEAM_ID = WTSD.WF_TEAM_ID AND WS.STAGE_ID = WTSD.STAGE_ID " +
                "LEFT OUTER JOIN WF_TEAM_MST WTM ON WS.WF_TEAM_ID = WTM.WF_TEAM_ID ORDER BY WS.OBJECT_ID", ref rsErr,
                oTools.LoginName, string.IsNullOrEmpty(sObjectType) ? "DOC" : sObjectType, IdArray(sObjectIds));
            if (oDs == null)
                return null;
            oDs.Tables[0].Columns.Add("IS_TRANS", typeof(int));
            oDs.Tables[0].Columns.Add("QUEUE_ID", typeof(int));
            return oDs;
        }

        /// <summary>
        /// cWorkFlow.BulkReassignForManualWrkflw on the objects sObjectIds: one row per object with
        /// its running team and open stage. 1 reassigned, 0 stopped (refused or cancelled; the
        /// reason was shown), -1 failed.
        /// </summary>
        public int BulkReassign(string sObjectIds, string sObjectType, ref string rsErr)
        {
            DataTable oDt = ReadReassignRows(sObjectIds, sObjectType, ref rsErr);
            if (oDt == null)
                return -1;
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            return oWorkFlow.BulkReassignForManualWrkflw(oDt, sObjectType, ref rsErr);
        }

        /// <summary>
        /// The objects sObjectIds in the shape BulkReassignForManualWrkflw reads: OBJECT_ID,
        /// OBJECT_NAME, SHEET_NO, ORDER_ID, and of the running workflow WF_TEAM_ID, RUN_ID,
        /// STAGE_ID = SENT_TO_STAGE_ID (the open stage), SEQUENCE (set on a sequenced step),
        /// APPROVAL_OF_STAGE. Objects without a running workflow have empty workflow columns.
        /// </summary>
        public DataTable ReadReassignRows(string sObjectIds, string sObjectType, ref string rsErr)
        {
            string sObject = sObjectType == "TSK"
                ? "SELECT WD.TASK_ID AS OBJECT_ID, WD.TASK_NAME AS OBJECT_NAME, '' AS SHEET_NO, WH.ORDER_ID FROM WBS_DETAILS WD " +
                  "LEFT OUTER JOIN WBS_HEADER WH ON WH.WBS_ID = WD.WBS_ID WHERE WD.TASK_ID = ANY($1)"
                : "SELECT DI.IDOC_ID AS OBJECT_ID, DI.DOC_NO AS OBJECT_NAME, DI.SHEET_NO, DI.ORDER_ID FROM DOC_INFO DI WHERE DI.IDOC_ID = ANY($1)";
            DataSet oDs = ReadRows("SELECT O.OBJECT_ID, O.OBJECT_NAME, O.SHEET_NO, O.ORDER_ID, WR.WF_TEAM_ID, WR.RUN_ID, SS.STAGE_ID, " +
                "SS.STAGE_ID AS SENT_TO_STAGE_ID, SS.APPROVAL_OF_STAGE, " +
                "(SELECT MAX(RH.SEQUENCE) FROM WF_RUN_ROUTING_HISTORY RH WHERE RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0 AND RH.SEQUENCE > 0) AS SEQUENCE " +
                "FROM (" + sObject + ") O LEFT OUTER JOIN WF_RUN WR ON WR.OBJECT_ID = O.OBJECT_ID AND WR.OBJECT_TYPE = $2 AND WR.STATUS = 0 " +
                "LEFT OUTER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STATUS = 0 ORDER BY O.OBJECT_ID", ref rsErr, IdArray(sObjectIds), sObjectType);
            return oDs == null ? null : oDs.Tables[0];
        }

        #endregion

        #region Pickers

        /// <summary>CommonSearch.Get_WFTeam: the team picked (WF_TEAM_ID, WF_TEAM_NAME, WF_ID, ...) in roDs.</summary>
        public int PickTeam(ref DataSet roDs, ref string rsErr)
        {
            string sWFName = string.Empty;
            return new CommonSearch(ref oTools).Get_WFTeam(ref roDs, ref rsErr, ref sWFName);
        }

        /// <summary>CommonSearch.Get_SelectWFStages on team iWFTeamId: the stage picked in roDs.</summary>
        public int PickStages(int iWFTeamId, ref DataSet roDs, ref string rsErr)
        {
            return new CommonSearch(ref oTools).Get_SelectWFStages(ref roDs, iWFTeamId, string.Empty, -1, -1, ref rsErr);
        }

        /// <summary>CommonSearch.Get_SelectUsers: the users picked (LOGIN_NAME, USER_NAME, ROW_STATUS) in roDs.</summary>
        public int PickUsers(ref DataSet roDs, ref string rsErr)
        {
            return new CommonSearch(ref oTools).Get_SelectUsers(ref roDs, ref rsErr);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The objects a bulk job works on: the id typed in, or a comma separated list asked for.
        /// 1 when given.
        /// </summary>
        private int AskObjectIds(string sJob, int iObjectId, ref string rsObjectIds, ref string rsObjectType)
        {
            if (string.IsNullOrEmpty(rsObjectType))
                rsObjectType = "DOC";
            if (iObjectId > 0)
            {
                rsObjectIds = iObjectId.ToString();
                return 1;
            }
            using (Form oForm = new Form())
            {
                TextBox txtIds = new TextBox { Left = 110, Top = 12, Width = 220 };
                ComboBox cboType = new ComboBox { Left = 110, Top = 40, Width = 120 };
                cboType.Items.AddRange(new object[] { "DOC", "TSK", "PRT" });
                cboType.Text = rsObjectType;
                Button btnOk = new Button { Text = "OK", Left = 110, Top = 72, DialogResult = DialogResult.OK };
                oForm.Text = sJob;
                oForm.Width = 360;
                oForm.Height = 150;
                oForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                oForm.Controls.AddRange(new Control[] { new Label { Text = "Object ids", Left = 12, Top = 15 }, txtIds, new Label { Text = "Object type", Left = 12, Top = 43 }, cboType, btnOk });
                oForm.AcceptButton = btnOk;
                if (oForm.ShowDialog(this) != DialogResult.OK || IdList(txtIds.Text) == "0")
                    return -1;
                rsObjectIds = IdList(txtIds.Text);
                rsObjectType = cboType.Text.Trim();
                return 1;
            }
        }

        /// <summary>The numbers of a comma separated list, as an SQL list ("0" when none).</summary>
        private static string IdList(string sObjectIds)
        {
            List<string> lstIds = new List<string>();
            foreach (string sPart in (sObjectIds ?? string.Empty).Split(','))
            {
                int iId;
                if (int.TryParse(sPart.Trim(), out iId))
                    lstIds.Add(iId.ToString());
            }
            return lstIds.Count == 0 ? "0" : string.Join(",", lstIds.ToArray());
        }

        /// <summary>The numbers of a comma separated list ({ 0 } when none).</summary>
        private static int[] IdArray(string sObjectIds)
        {
            return Array.ConvertAll(IdList(sObjectIds).Split(','), int.Parse);
        }

        /// <summary>The rows of one query with its values aoParams ($1, $2 ...), or null with the error in rsErr.</summary>
        private DataSet ReadRows(string sSql, ref string rsErr, params object[] aoParams)
        {
            DataSet oDs = new DataSet();
            if (oTools.QueryParams(new string[] { sSql }, ref oDs, ref rsErr, aoParams) != 1 || oDs.Tables.Count == 0)
                return null;
            return oDs;
        }

        /// <summary>A short text of the rows a picker returned.</summary>
        private static string Describe(DataSet oDs)
        {
            if (oDs == null || oDs.Tables.Count == 0)
                return "nothing picked";
            DataTable oDt = oDs.Tables[0];
            List<string> lstRows = new List<string>();
            foreach (DataRow oDr in oDt.Rows)
            {
                if (oDr.RowState == DataRowState.Deleted)
                    continue;
                // A stage and/or user where the rows name one (a step names both), else the team.
                string sRow = string.Empty;
                foreach (string sKey in new string[] { "STAGE_NAME", "LOGIN_NAME" })
                    if (oDt.Columns.Contains(sKey))
                        sRow += (sRow.Length > 0 ? " " : string.Empty) + oDr[sKey];
                if (sRow.Length == 0 && oDt.Columns.Contains("WF_TEAM_NAME"))
                    sRow = oDr["WF_TEAM_NAME"].ToString();
                lstRows.Add(sRow);
            }
            return oDt.Rows.Count + " row(s) " + string.Join(", ", lstRows.ToArray());
        }

        /// <summary>Shows a job's result on the status line.</summary>
        private void ShowResult(string sText)
        {
            lblStatus.Text = sText;
        }

        #endregion
    }
}
