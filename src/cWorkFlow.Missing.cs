using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Lassalle.Flow;
using Shared;
using WMsg;

namespace Workflow
{
    public partial class cWorkFlow
    {
        #region Members

        /// <summary>
        /// Session of the logged-in user, handed over by the caller.
        /// </summary>
        private Tools oTools;

        /// <summary>
        /// Diagram that Save, SaveTeam, LoadWorkflow, Show and ShowRunTime work on. Null when the
        /// instance was made without one.
        /// </summary>
        private AddFlow afWorkFlow;

        /// <summary>
        /// Set to 0 by ValidateBeforApproval when a task may not be approved yet.
        /// </summary>
        private int iStartWF = 1;

        /// <summary>
        /// Order id used by the manual reassignment when the object has none of its own.
        /// </summary>
        private int iOrdr_Id = 0;

        private string msActivity = string.Empty;
        private bool mbProcess = false;
        private bool mbIsByRecall = false;
        private DataSet moDsTemplateMappingErrorDetails = new DataSet();

        /// <summary>
        /// Set when the caller is the WBS main screen; tasks are then looked up through the WBS.
        /// </summary>
        public bool bCalledFromWBSMain = false;

        /// <summary>
        /// Set when approvals come from a task sequence; such tasks are validated before routing.
        /// </summary>
        public bool IsFromWEITaskSequence = false;

        /// <summary>
        /// Stops the check-list prompt during a bypass or recall.
        /// </summary>
        public bool bDoNotDisplayCheckLists = false;

        /// <summary>
        /// Answer of the last question shown while assigning (0 = none).
        /// </summary>
        public int iMessageboxResult = 0;

        #endregion

        #region Enumerations

        /// <summary>
        /// APPROVAL_OF_STAGE: who must act before a stage completes.
        /// </summary>
        public enum APPROVALSTATE
        {
            Any = 0,
            All = 1,
            Sequential = 2
        }

        /// <summary>
        /// STATUS of a routing history row.
        /// </summary>
        public enum ActivityStatus
        {
            Current = 0,
            Completed = 1,
            Recalled = 2
        }

        /// <summary>
        /// OBJECT_TYPE of a link in the object schedule tables.
        /// </summary>
        public enum LinkObjectType
        {
            MetaDocument = 0,
            ObjectSchedule = 1
        }

        /// <summary>
        /// LINK_TYPE of a workflow link: the response it follows.
        /// </summary>
        public enum LinkType
        {
            Forward = 0,
            Parallel = 1
        }

        /// <summary>
        /// Version state of the object being routed.
        /// </summary>
        public enum ObjectVersionStatus
        {
            Open = 0,
            Versioned = 1
        }

        /// <summary>
        /// ROUTE_SUB_TYPE of a routing history row.
        /// </summary>
        public enum OperationType
        {
            Start = 0,
            Information = 1,
            Transfer = 2,
            FYI = 3,
            ByPass = 5,
            Recall = 6
        }

        /// <summary>
        /// Kind of receiver of a routed object.
        /// </summary>
        public enum WFActorType
        {
            Sent = 0,
            CC = 1
        }

        /// <summary>
        /// State of a stage user in the run.
        /// </summary>
        public enum WFActorUserStatus
        {
            Active = 0,
            Disabled = 1
        }

        /// <summary>
        /// GUIDED_UNGUIDED of a run.
        /// </summary>
        public enum WFModeInfo
        {
            Unguided = 0
        }

        /// <summary>
        /// IS_TRAVERSE of a node while the routing diagram is drawn.
        /// </summary>
        public enum WFNodeTravserseStatus
        {
            NotTraversed = 0,
            Traversed = 1
        }

        /// <summary>
        /// Whether a workflow step carries a transmittal task.
        /// </summary>
        public enum WFSInfoSetting
        {
            HasNoTransmittalTask = 0,
            HasTransmittalTask = 1
        }

        /// <summary>
        /// STAGE_TYPE of a workflow stage; Hold is the stage that holds the object at the end of
        /// its run (Release, 4, as the stage properties save it), approved without recipients.
        /// </summary>
        public enum WFStageType
        {
            AsIs = 0,
            Hold = 4
        }

        /// <summary>
        /// RESPONSE of a routing step.
        /// </summary>
        public enum ResponseStatus
        {
            Normal = 0
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Workflow functions without a diagram.
        /// </summary>
        public cWorkFlow(ref Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>
        /// Workflow functions that also draw on or read from the given diagram.
        /// </summary>
        public cWorkFlow(ref AddFlow raAddFlow, ref Tools roTools)
        {
            oTools = roTools;
            afWorkFlow = raAddFlow;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the activity the caller runs ("ByPassed", "Recall", "Reassign Resource" ...).
        /// </summary>
        public string Activity
        {
            get { return msActivity; }
            set { msActivity = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Set by callers that process the result at once.
        /// </summary>
        public bool Process
        {
            get { return mbProcess; }
            set { mbProcess = value; }
        }

        /// <summary>
        /// True while a bypass is done as a recall.
        /// </summary>
        public bool BIsByRecall
        {
            get { return mbIsByRecall; }
            set { mbIsByRecall = value; }
        }

        /// <summary>
        /// Objects whose template mapping failed during the last route.
        /// </summary>
        public DataSet OdsTemplateMappingErrorDetails
        {
            get { return moDsTemplateMappingErrorDetails; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs one query with its values as parameters ($1, $2 ...) and returns its rows, or null
        /// with the error in rsErr.
        /// </summary>
        private DataTable GetTable(string sSql, ref string rsErr, params object[] aoParams)
        {
            DataTable oDt = null;
            if (oTools.QueryParams(sSql, ref oDt, ref rsErr, aoParams) != 1)
                return null;
            return oDt;
        }

        /// <summary>
        /// As GetTable, with the rows in the first table of roDs.
        /// </summary>
        private int GetDataSet(ref DataSet roDs, string sSql, ref string rsErr, params object[] aoParams)
        {
            DataTable oDt = GetTable(sSql, ref rsErr, aoParams);
            if (oDt == null)
                return -1;
            roDs = new DataSet();
            roDs.Tables.Add(oDt);
            return 1;
        }

        /// <summary>
        /// One statement and its parameter values.
        /// </summary>
        private static KeyValuePair<string, object[]> Sql(string sSql, params object[] aoParams)
        {
            return new KeyValuePair<string, object[]>(sSql, aoParams);
        }

        /// <summary>
        /// Runs the statements in order and stops at the first that fails.
        /// </summary>
        private int Execute(List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            foreach (KeyValuePair<string, object[]> oStatement in oSql)
            {
                if (oTools.ExecuteParams(oStatement.Key, ref rsErr, oStatement.Value) < 0)
                    return -1;
            }
            return 1;
        }

        private static int ToInt(object oValue)
        {
            int iVal = 0;
            if (oValue != null && oValue != DBNull.Value)
                int.TryParse(oValue.ToString().Trim(), out iVal);
            return iVal;
        }

        /// <summary>
        /// Folder that keeps the diagram files of the saved workflows.
        /// </summary>
        private string WorkflowFileFolder()
        {
            string sDir = Path.Combine(oTools.ApplicationPath, "WF FILES");
            if (!Directory.Exists(sDir))
                Directory.CreateDirectory(sDir);
            return sDir;
        }

        /// <summary>
        /// Reads the diagram file of a workflow into afWorkFlow.
        /// </summary>
        private int ReadDiagram(int iWfId, string sTempFile, ref int riNextObjId, ref string rsErr)
        {
            DataTable oDt = GetTable("SELECT FILE_ID, NEXT_OBJ_ID FROM WF_MST WHERE WF_ID = $1", ref rsErr, iWfId);
            if (oDt == null || oDt.Rows.Count == 0)
            {
                if (oDt != null) rsErr = MsgManager.GetMessage("M_7413");
                return -1;
            }
            riNextObjId = ToInt(oDt.Rows[0]["NEXT_OBJ_ID"]);
            string sStored = Path.Combine(WorkflowFileFolder(), ToInt(oDt.Rows[0]["FILE_ID"]).ToString(CultureInfo.InvariantCulture) + ".XML");
            if (!File.Exists(sStored))
            {
                rsErr = MsgManager.GetMessage("M_7413");
                return -1;
            }
            if (!string.IsNullOrEmpty(sTempFile))
            {
                string sDir = Path.GetDirectoryName(sTempFile);
                if (!string.IsNullOrEmpty(sDir) && !Directory.Exists(sDir))
                    Directory.CreateDirectory(sDir);
                File.Copy(sStored, sTempFile, true);
            }
            afWorkFlow.Items.Clear();
            using (FileStream oFile = new FileStream(sStored, FileMode.Open, FileAccess.Read))
            {
                System.Xml.XmlTextReader oReader = new System.Xml.XmlTextReader(oFile);
                Lassalle.XMLFlow.Serial.XMLToFlow(oReader, afWorkFlow);
                oReader.Close();
            }
            afWorkFlow.Tag = iWfId.ToString();
            return 1;
        }

        #endregion

        #region Ids, dates and files

        /// <summary>
        /// Next value of a workflow counter (WF_ID, TEAM_ID, RUN_ID, ROUT_ID ...), kept in
        /// SYS_COUNTERS as NEXT_&lt;name&gt;.
        /// </summary>
        public int GetNextId(string sKey, ref int riId, ref string rsErr)
        {
            try
            {
                return oTools.GetNextID("NEXT_" + sKey, "SYS_COUNTERS", ref riId, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetNextId", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Server date and time as text; the local time when the server cannot be asked.
        /// </summary>
        public string GetDate()
        {
            string sDate = string.Empty;
            string sErr = string.Empty;
            try
            {
                if (oTools.GetDate(ref sDate, ref sErr) == 1 && sDate.Length > 0)
                    return sDate;
            }
            catch { }
            return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date in the text form the workflow tables store.
        /// </summary>
        public static string GetDate(DateTime dtDate)
        {
            return dtDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Current server date and time.
        /// </summary>
        public string CurrentDate()
        {
            return GetDate();
        }

        /// <summary>
        /// Stores the diagram file written at sFilePath for workflow iWfId and returns its new
        /// file id in riFileId.
        /// </summary>
        public int GetWFFileID(ref int riFileId, int iWfId, string sFilePath, ref string rsErr)
        {
            try
            {
                if (string.IsNullOrEmpty(sFilePath) || !File.Exists(sFilePath))
                {
                    rsErr = MsgManager.GetMessage("M_7445");
                    return -1;
                }
                int iFile = 0;
                if (GetNextId("FILE_ID", ref iFile, ref rsErr) != 1)
                    return -1;
                File.Copy(sFilePath, Path.Combine(WorkflowFileFolder(), iFile.ToString(CultureInfo.InvariantCulture) + ".XML"), true);
                riFileId = iFile;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetWFFileID", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Gives the rows of a saved design their stored ids: rows of a new workflow take
        /// iNewId in sColumn, and every row is marked unchanged ('O').
        /// </summary>
        private void SetRowStatus(ref DataSet roDs, ref int riId, int iNewId, string sColumn)
        {
            if (roDs == null || roDs.Tables.Count == 0)
                return;
            DataTable oDt = roDs.Tables[0];
            oDt.DefaultView.RowFilter = string.Empty;
            List<DataRow> oDeleted = new List<DataRow>();
            foreach (DataRow oDr in oDt.Rows)
            {
                if (oDr.RowState == DataRowState.Deleted)
                    continue;
                if (oDt.Columns.Contains("ROW_STATUS") && oDr["ROW_STATUS"].ToString() == "D")
                {
                    oDeleted.Add(oDr);
                    continue;
                }
                if (oDt.Columns.Contains(sColumn) && riId == 0)
                    oDr[sColumn] = iNewId;
                if (oDt.Columns.Contains("ROW_STATUS"))
                    oDr["ROW_STATUS"] = "O";
            }
            foreach (DataRow oDr in oDeleted)
                oDt.Rows.Remove(oDr);
            oDt.AcceptChanges();
        }

        #endregion

        #region Design

        /// <summary>
        /// Checks a design before it is saved or released: it needs a name-bearing stage, every
        /// link must join two stages of the design and every stage but the first must be reached
        /// by a link.
        /// </summary>
        private int isWFacceptable(int iFrom, int iWfId, ref DataSet roDsStages, ref DataSet roDsLinks, string sCommand, ref string rsErr)
        {
            try
            {
                if (roDsStages == null || roDsStages.Tables.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6555");
                    return -1;
                }
                DataRow[] oStages = roDsStages.Tables[0].Select("ISNULL(ROW_STATUS,'') <> 'D'");
                if (oStages.Length == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6555");
                    return -1;
                }
                Dictionary<int, bool> oStageIds = new Dictionary<int, bool>();
                foreach (DataRow oDr in oStages)
                {
                    if (roDsStages.Tables[0].Columns.Contains("STAGE_NAME") && oDr["STAGE_NAME"].ToString().Trim().Length == 0)
                    {
                        rsErr = MsgManager.GetMessage("M_6555");
                        return -1;
                    }
                    oStageIds[ToInt(oDr["STAGE_ID"])] = false;
                }
                if (roDsLinks != null && roDsLinks.Tables.Count > 0
                    && roDsLinks.Tables[0].Columns.Contains("SOURCE_STAGE_ID") && roDsLinks.Tables[0].Columns.Contains("DESTINATION_STAGE_ID"))
                {
                    foreach (DataRow oDr in roDsLinks.Tables[0].Select("ISNULL(ROW_STATUS,'') <> 'D'"))
                    {
                        int iSource = ToInt(oDr["SOURCE_STAGE_ID"]);
                        int iDest = ToInt(oDr["DESTINATION_STAGE_ID"]);
                        if (!oStageIds.ContainsKey(iSource) || !oStageIds.ContainsKey(iDest))
                        {
                            rsErr = MsgManager.GetMessage("M_6554");
                            return -1;
                        }
                        oStageIds[iDest] = true;
                    }
                    int iUnreached = 0;
                    foreach (bool bReached in oStageIds.Values)
                        if (!bReached) iUnreached++;
                    if (oStageIds.Count > 1 && iUnreached > 1)
                    {
                        rsErr = MsgManager.GetMessage("M_6554");
                        return -1;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "isWFacceptable", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// The WF_MST row of a workflow (status, lock, name ...).
        /// </summary>
        public int Status(int iWfId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                return GetDataSet(ref roDs, "SELECT WF_ID, WF_NAME, SERVER_ID, STATUS, ZOOM_PIXEL, FILE_ID, NEXT_OBJ_ID, LAST_EDITED_BY, LAST_EDITED_ON, LOCKED_BY, LOCKED_ON " +
                    " FROM WF_MST WHERE WF_ID = $1", ref rsErr, iWfId);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "Status", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Stage and link rows of a workflow design, each marked 'O' (stored). Workflow 0 gives
        /// the empty tables for a new design.
        /// </summary>
        public int LoadDesignProp(int iWfId, ref DataSet roDsStages, ref DataSet roDsLinks, ref string rsErr)
        {
            try
            {
                if (GetDataSet(ref roDsStages, "SELECT S.*, 'O' AS ROW_STATUS FROM WF_STAGE_DET S WHERE S.WF_ID = $1", ref rsErr, iWfId) != 1)
                    return -1;
                if (AddStageAccess(iWfId, roDsStages.Tables[0], ref rsErr) != 1)
                    return -1;
                if (GetDataSet(ref roDsLinks, "SELECT L.*, 'O' AS ROW_STATUS FROM WF_LINK_DET L WHERE L.WF_ID = $1", ref rsErr, iWfId) != 1)
                    return -1;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "LoadDesignProp", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// The stage access rights (kept apart from WF_STAGE_DET by the stage security) as columns
        /// of the stage rows: the stored value, or 1 (allowed) when none is stored.
        /// </summary>
        private int AddStageAccess(int iWfId, DataTable oDtStages, ref string rsErr)
        {
            string[] saAccess = new string[] { "USR_ACCESS", "USER_ACCESS_SPECTER", "USER_ACCESS_COMMENT_MARKUP", "USER_ACCESS_ATTACHMENT",
                "USER_ACCESS_SQUADCHECK", "USER_ACCESS_VIEW_DOC", "USER_ACCESS_CHECKIN_CHECKOUT", "USER_ACCESS_CLIENT_COMMENTS",
                "USER_ACCESS_LINK", "USER_ACCESS_REFER", "USER_ACCESS_REFER_DOCUMENT" };
            DataTable oDtSecurity = GetTable("SELECT STAGE_ID, SECURITY_ID, VALUE FROM WF_STAGE_SECURITY WHERE WF_ID = $1 AND TEAM_TEMPLATE = 0", ref rsErr, iWfId);
            if (oDtSecurity == null)
                return -1;
            Nucleus_GateWay.cSecurity oSecurity = new Nucleus_GateWay.cSecurity(ref oTools);
            foreach (string sColumn in saAccess)
            {
                if (oDtStages.Columns.Contains(sColumn))
                    continue;
                oDtStages.Columns.Add(sColumn, typeof(int));
                int iSecurityId = oSecurity.GetSecurityAccessFieldID((int)NucleusEnumerators.Nucleus_Enum_ManageSecurity.WriteWFSecurity, 0, sColumn);
                foreach (DataRow oDr in oDtStages.Rows)
                {
                    oDr[sColumn] = 1;
                    foreach (DataRow oDrSec in oDtSecurity.Rows)
                        if (iSecurityId > 0 && ToInt(oDrSec["SECURITY_ID"]) == iSecurityId && ToInt(oDrSec["STAGE_ID"]) == ToInt(oDr["STAGE_ID"]))
                            oDr[sColumn] = ToInt(oDrSec["VALUE"]);
                }
            }
            oDtStages.AcceptChanges();
            return 1;
        }

        /// <summary>
        /// Loads the diagram of the workflow whose id is in afWorkFlow.Tag, leaves a copy at
        /// sFilePathAndName and returns the next free object id of the design.
        /// </summary>
        public int LoadWorkflow(string sFilePathAndName, ref int riNextObjId, ref string rsErr)
        {
            try
            {
                if (afWorkFlow == null || afWorkFlow.Tag == null)
                {
                    rsErr = MsgManager.GetMessage("M_7413");
                    return -1;
                }
                return ReadDiagram(ToInt(afWorkFlow.Tag), sFilePathAndName, ref riNextObjId, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "LoadWorkflow", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Shows the diagram of a workflow in afWorkFlow (read only preview).
        /// </summary>
        public int Show(int iWfId, ref string rsErr)
        {
            try
            {
                if (afWorkFlow == null)
                {
                    rsErr = MsgManager.GetMessage("M_7413");
                    return -1;
                }
                int iNextObjId = 0;
                return ReadDiagram(iWfId, null, ref iNextObjId, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "Show", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        #endregion

        #region Run lookups

        /// <summary>
        /// Active run of an object (WF_RUN with STATUS 0); 0 when it has none.
        /// </summary>
        public int GetRunId(int iObjId, string sObjType, ref int riRunId, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2 AND STATUS = 0 ORDER BY RUN_ID DESC", ref rsErr, iObjId, sObjType);
                if (oDt == null) return -1;
                riRunId = (oDt.Rows.Count > 0) ? ToInt(oDt.Rows[0]["RUN_ID"]) : 0;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetRunId", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Team of the active run of an object; 0 when it has none.
        /// </summary>
        public int GetTeamId(int iObjId, string sObjType, ref int riTeamId, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("SELECT WF_TEAM_ID FROM WF_RUN WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2 AND STATUS = 0 ORDER BY RUN_ID DESC", ref rsErr, iObjId, sObjType);
                if (oDt == null) return -1;
                riTeamId = (oDt.Rows.Count > 0) ? ToInt(oDt.Rows[0]["WF_TEAM_ID"]) : 0;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetTeamId", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// The open routing rows of an object that wait on the logged-in user, with the run, the
        /// stage and its settings (the user's workspace entry). No rows when nothing waits.
        /// </summary>
        public int GetWorkSpaceObj(ref DataSet roDs, string sObjType, int iObjId, ref string rsErr)
        {
            return GetWorkSpaceObj(ref roDs, sObjType, iObjId, string.Empty, string.Empty, ref rsErr);
        }

        /// <summary>
        /// GetWorkSpaceObj with more columns (sColumns, each led by a comma) from more joins
        /// (sJoins) on WR (WF_RUN) and RH (WF_RUN_ROUTING_HISTORY), as a workspace list shows them.
        /// </summary>
        public int GetWorkSpaceObj(ref DataSet roDs, string sObjType, int iObjId, string sColumns, string sJoins, ref string rsErr)
        {
            try
            {
                string sSql = "SELECT WR.OBJECT_ID, WR.OBJECT_TYPE, WR.RUN_ID, WR.WF_TEAM_ID, WR.GUIDED_UNGUIDED AS OBJECT_GUID_UNGUIDED, " +
                    " RH.ROUTING_ID, RH.ROUTING_SUB_ID, RH.SENT_BY, RH.SENT_DATE, RH.SENT_TO, RH.FROM_STAGE_ID AS SOURCE_STAGE_ID, " +
                    " RH.SENT_TO_STAGE_ID, RH.SENT_TO_STAGE_ID AS STAGE_ID, RH.REQUEST, RH.ROUTING_COMMENTS, RH.RESPONSE AS RESPONSE_ID, RH.SEQUENCE, " +
                    " RH.PLAN_DATE, RH.DUE_DATE, RH.GUIDED_UNGUIDED, " +
                    " RH.PROGRESS_MODE, TS.STAGE_NAME, TS.STAGE_NAME AS DISPLAY_STAGE_NAME, TS.STAGE_TYPE, TS.APPROVAL_OF_STAGE, TS.IS_COND, TS.TIME_ALLOT, " +
                    " TS.ACCEPTED, TS.REJECTED, TS.MOREINFO, COALESCE(SS.IS_EXTERNAL, 0) AS IS_EXTERNAL" + sColumns +
                    " FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID " +
                    " LEFT JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = RH.RUN_ID AND SS.ROUTING_ID = RH.ROUTING_ID " +
                    " LEFT JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = WR.WF_TEAM_ID AND TS.STAGE_ID = RH.SENT_TO_STAGE_ID " + sJoins +
                    " WHERE WR.OBJECT_ID = $1 AND WR.OBJECT_TYPE = $2 AND WR.STATUS = 0 AND RH.STATUS = 0 AND RH.SENT_TO = $3 " +
                    " ORDER BY RH.ROUTING_ID, RH.ROUTING_SUB_ID";
                return GetDataSet(ref roDs, sSql, ref rsErr, iObjId, sObjType, oTools.LoginName);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetWorkSpaceObj", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// 1 when the routing rows of the workspace entry are still open, -1 (with the reason)
        /// when someone else has acted on them meanwhile.
        /// </summary>
        public int CheckEntryStillThere(DataSet oDsWSDetails, ref string rsErr)
        {
            try
            {
                if (oDsWSDetails == null || oDsWSDetails.Tables.Count == 0 || oDsWSDetails.Tables[0].Rows.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_7466");
                    return -1;
                }
                foreach (DataRow oDr in oDsWSDetails.Tables[0].Rows)
                {
                    DataTable oDt = GetTable("SELECT COUNT(*) AS CNT FROM WF_RUN_ROUTING_HISTORY WHERE ROUTING_ID = $1 AND ROUTING_SUB_ID = $2 AND STATUS = 0",
                        ref rsErr, ToInt(oDr["ROUTING_ID"]), ToInt(oDr["ROUTING_SUB_ID"]));
                    if (oDt == null) return -1;
                    if (oDt.Rows.Count == 0 || ToInt(oDt.Rows[0]["CNT"]) == 0)
                    {
                        rsErr = MsgManager.GetMessage("M_7466");
                        return -1;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CheckEntryStillThere", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Stages that follow iCurrentStageId in the team of the object's run, with the link type
        /// (response) that leads to each and the time allotted to it.
        /// </summary>
        public int GetNextStageIds(int iObjId, string sObjType, int iCurrentStageId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                int iTeamId = 0;
                if (GetTeamId(iObjId, sObjType, ref iTeamId, ref rsErr) != 1)
                    return -1;
                string sSql = "SELECT L.LINK_ID AS ROUTING_STAGES_ID, L.SOURCE_STAGE_ID AS PARENT_STAGES_ID, L.DESTINATION_STAGE_ID AS STAGE_ID, " +
                    " L.LINK_TYPE, TS.STAGE_NAME, TS.STAGE_TYPE, TS.APPROVAL_OF_STAGE, TS.IS_COND, COALESCE(TS.TIME_ALLOT, 0) AS TIME_ALLOT_NEXT " +
                    " FROM WF_TEAM_LINK_DET L INNER JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = L.WF_TEAM_ID AND TS.STAGE_ID = L.DESTINATION_STAGE_ID " +
                    " WHERE L.WF_TEAM_ID = $1 AND L.SOURCE_STAGE_ID = $2 ORDER BY L.LINK_TYPE, L.DESTINATION_STAGE_ID";
                return GetDataSet(ref roDs, sSql, ref rsErr, iTeamId, iCurrentStageId);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetNextStageIds", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Type, approval rule and approval status code of a stage of a team.
        /// </summary>
        public int GetStageType(int iTeamId, int iStageId, ref int riStageType, ref int riApprovalOfStage, ref int riAppStatus, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("SELECT STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", ref rsErr, iTeamId, iStageId);
                if (oDt == null) return -1;
                if (oDt.Rows.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6555");
                    return -1;
                }
                riStageType = ToInt(oDt.Rows[0]["STAGE_TYPE"]);
                riApprovalOfStage = ToInt(oDt.Rows[0]["APPROVAL_OF_STAGE"]);
                riAppStatus = 0;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetStageType", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// 1 when another stage reached from iCurrentStageId by the same response still waits
        /// for its approval (its name in rsApprovalStageName), 0 when none does.
        /// </summary>
        public int ApprovalOfParallelStageExists(int iTeamId, int iCurrentStageId, int iResponse, int iCheck, ref string rsStageName, ref string rsApprovalStageName)
        {
            string sErr = string.Empty;
            try
            {
                DataTable oDt = GetTable("SELECT TS.STAGE_NAME, TS.APPROVAL_OF_PARALLEL_STAGES FROM WF_TEAM_LINK_DET L " +
                    " INNER JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = L.WF_TEAM_ID AND TS.STAGE_ID = L.DESTINATION_STAGE_ID " +
                    " WHERE L.WF_TEAM_ID = $1 AND L.SOURCE_STAGE_ID = $2 AND L.LINK_TYPE = $3", ref sErr, iTeamId, iCurrentStageId, iResponse);
                if (oDt == null) return -1;
                foreach (DataRow oDr in oDt.Rows)
                {
                    if (iCheck == 1 && ToInt(oDr["APPROVAL_OF_PARALLEL_STAGES"]) == 1)
                    {
                        rsStageName = oDr["STAGE_NAME"].ToString();
                        rsApprovalStageName = oDr["STAGE_NAME"].ToString();
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ApprovalOfParallelStageExists", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Number of queued transmittals of a run that are not yet processed.
        /// </summary>
        public int TransQueueCount(int iRunId, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("SELECT COUNT(*) AS CNT FROM TRANS_QUEUE WHERE RUN_ID = $1 AND STATUS = 0", ref rsErr, iRunId);
                if (oDt == null || oDt.Rows.Count == 0) return 0;
                return ToInt(oDt.Rows[0]["CNT"]);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "TransQueueCount", "cWorkFlow", "Workflow"); } catch { }
                return 0;
            }
        }

        /// <summary>
        /// Status of the last queued transmittal of a run; -1 when the run has none.
        /// </summary>
        public int TransQueueStatus(int iRunId, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("SELECT STATUS FROM TRANS_QUEUE WHERE RUN_ID = $1 ORDER BY QUEUE_ID DESC", ref rsErr, iRunId);
                if (oDt == null || oDt.Rows.Count == 0) return -1;
                return ToInt(oDt.Rows[0]["STATUS"]);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "TransQueueStatus", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Stage users of a run, one row per user and stage (CC users with CC_USER 1), and the
        /// colours of the diagram. With a diagram, the run's workflow is drawn in it and the
        /// stages are coloured completed, current, on hold or default.
        /// </summary>
        public int ShowRunTime(int iObjId, string sObjType, ref DataTable roDtRunUsers, ref DataTable roDtColors, ref string rsErr)
        {
            try
            {
                int iRunId = 0;
                if (GetRunId(iObjId, sObjType, ref iRunId, ref rsErr) != 1)
                    return -1;
                int iTeamId = 0;
                if (GetTeamId(iObjId, sObjType, ref iTeamId, ref rsErr) != 1)
                    return -1;

                // STATUS, RID (routing id), ROUTING_SUB_ID and IS_REDIRECTED are those of the user's latest step in the
                // stage (NULL while the stage has not been reached).
                roDtRunUsers = GetTable("SELECT R.RUN_ID, $2 AS WF_TEAM_ID, R.STAGE_ID, TS.STAGE_NAME, R.LOGIN_NAME, U.USER_NAME, R.SEQUENCE, R.SEQUENCE AS SEQUENCE_ORIGINAL, " +
                    " R.LOCK_SEQUENCE, R.PLAN_DATE, R.SEND_MAIL, 0 AS CC_USER, 'O' AS ROW_STATUS, H.STATUS, H.ROUTING_ID AS RID, H.ROUTING_SUB_ID, COALESCE(H.IS_REDIRECTED, 0) AS IS_REDIRECTED " +
                    " FROM WF_RUN_STAGE_RES_LIST R LEFT JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME " +
                    " LEFT JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = $2 AND TS.STAGE_ID = R.STAGE_ID " +
                    " LEFT JOIN LATERAL (SELECT RH.STATUS, RH.ROUTING_ID, RH.ROUTING_SUB_ID, RH.IS_REDIRECTED FROM WF_RUN_ROUTING_HISTORY RH WHERE RH.RUN_ID = R.RUN_ID " +
                    " AND RH.SENT_TO_STAGE_ID = R.STAGE_ID AND RH.SENT_TO = R.LOGIN_NAME ORDER BY RH.ROUTING_ID DESC, RH.ROUTING_SUB_ID DESC LIMIT 1) H ON TRUE " +
                    " WHERE R.RUN_ID = $1 " +
                    " UNION ALL SELECT C.RUN_ID, $2, C.STAGE_ID, TS.STAGE_NAME, C.LOGIN_NAME, U.USER_NAME, 0, 0, 0, NULL, 0, 1, 'O', NULL, NULL, NULL, 0 " +
                    " FROM WF_RUN_STAGE_CC_RES_LIST C LEFT JOIN USER_MSTR U ON U.LOGIN_NAME = C.LOGIN_NAME " +
                    " LEFT JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = $2 AND TS.STAGE_ID = C.STAGE_ID " +
                    " WHERE C.RUN_ID = $1 ORDER BY 3, 7", ref rsErr, iRunId, iTeamId);
                if (roDtRunUsers == null)
                    return -1;
                roDtColors = GetTable("SELECT COMPLETED_STAGE_FILLCOLOR, COMPLETED_STAGE_FORECOLOR, CURRENT_STAGE_FILLCOLOR, CURRENT_STAGE_FORECOLOR, " +
                    " DEFAULT_STAGE_FILLCOLOR, DEFAULT_STAGE_FORECOLOR, HOLDED_STAGE_FILLCOLOR, HOLDED_STAGE_FORECOLOR " +
                    " FROM WF_DEFAULTS WHERE SERVER_ID = $1", ref rsErr, ToInt(oTools.ServerID));
                if (roDtColors == null)
                    return -1;
                DataTable oDtStatus = GetTable("SELECT STAGE_ID, STATUS, COALESCE(IS_HELD, 0) AS IS_HELD FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = $1", ref rsErr, iRunId);
                if (oDtStatus == null)
                    return -1;

                if (roDtColors.Rows.Count == 0)
                {
                    DataRow oDrColor = roDtColors.NewRow();
                    oDrColor["COMPLETED_STAGE_FILLCOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.LightGreen);
                    oDrColor["COMPLETED_STAGE_FORECOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
                    oDrColor["CURRENT_STAGE_FILLCOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Yellow);
                    oDrColor["CURRENT_STAGE_FORECOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
                    oDrColor["DEFAULT_STAGE_FILLCOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White);
                    oDrColor["DEFAULT_STAGE_FORECOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
                    oDrColor["HOLDED_STAGE_FILLCOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Orange);
                    oDrColor["HOLDED_STAGE_FORECOLOR"] = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
                    roDtColors.Rows.Add(oDrColor);
                }

                if (afWorkFlow != null && iTeamId > 0)
                {
                    DataTable oDtWf = GetTable("SELECT WF_ID FROM WF_TEAM_MST WHERE WF_TEAM_ID = $1", ref rsErr, iTeamId);
                    if (oDtWf != null && oDtWf.Rows.Count > 0)
                    {
                        int iNextObjId = 0;
                        if (ReadDiagram(ToInt(oDtWf.Rows[0]["WF_ID"]), null, ref iNextObjId, ref rsErr) == 1)
                        {
                            System.Drawing.Color oCompleted = System.Drawing.ColorTranslator.FromOle(ToInt(roDtColors.Rows[0]["COMPLETED_STAGE_FILLCOLOR"]));
                            System.Drawing.Color oCurrent = System.Drawing.ColorTranslator.FromOle(ToInt(roDtColors.Rows[0]["CURRENT_STAGE_FILLCOLOR"]));
                            System.Drawing.Color oDefault = System.Drawing.ColorTranslator.FromOle(ToInt(roDtColors.Rows[0]["DEFAULT_STAGE_FILLCOLOR"]));
                            System.Drawing.Color oHeld = System.Drawing.ColorTranslator.FromOle(ToInt(roDtColors.Rows[0]["HOLDED_STAGE_FILLCOLOR"]));
                            foreach (Node oNode in afWorkFlow.Nodes)
                            {
                                oNode.FillColor = oDefault;
                                if (string.IsNullOrEmpty(oNode.Url)) continue;
                                foreach (DataRow oDr in oDtStatus.Select("STAGE_ID = " + ToInt(oNode.Url)))
                                {
                                    oNode.FillColor = (ToInt(oDr["STATUS"]) != (int)ActivityStatus.Current) ? oCompleted : (ToInt(oDr["IS_HELD"]) == 1 ? oHeld : oCurrent);
                                    if (ToInt(oDr["STATUS"]) == (int)ActivityStatus.Current) break;
                                }
                            }
                        }
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ShowRunTime", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// The open stage users of the given objects (ids separated by commas), with the stage and
        /// run they belong to, for the bulk reassignment; afWorkFlow shows their team's diagram.
        /// </summary>
        public int ShowWFresources(string sObjectIds, string sObjectType, ref DataSet roDs, ref string rsErr)
        {
            DataTable oDt = null;
            int iRet = ShowWFresources(sObjectIds, sObjectType, ref oDt, ref rsErr);
            if (iRet == 1)
            {
                roDs = new DataSet();
                roDs.Tables.Add(oDt);
            }
            return iRet;
        }

        /// <summary>
        /// As above, returning the table alone.
        /// </summary>
        public int ShowWFresources(string sObjectIds, string sObjectType, ref DataTable roDt, ref string rsErr)
        {
            try
            {
                List<int> oIds = new List<int>();
                foreach (string sId in (sObjectIds ?? string.Empty).Split(','))
                {
                    int iId;
                    if (int.TryParse(sId.Trim(), out iId)) oIds.Add(iId);
                }
                string sSql = "SELECT WR.OBJECT_ID, WR.OBJECT_TYPE, WR.RUN_ID, WR.WF_TEAM_ID, R.STAGE_ID, TS.STAGE_NAME, R.LOGIN_NAME, U.USER_NAME, " +
                    " R.SEQUENCE, R.PLAN_DATE, TS.APPROVAL_OF_STAGE, 0 AS CC_USER, TS.STAGE_TYPE, R.LOCK_SEQUENCE, " +
                    " (SELECT MAX(RH.ROUTING_SUB_ID) FROM WF_RUN_ROUTING_HISTORY RH WHERE RH.RUN_ID = WR.RUN_ID AND RH.SENT_TO_STAGE_ID = R.STAGE_ID AND RH.SENT_TO = R.LOGIN_NAME AND RH.STATUS = 0) AS ROUTING_SUB_ID " +
                    " FROM WF_RUN WR INNER JOIN WF_RUN_STAGE_RES_LIST R ON R.RUN_ID = WR.RUN_ID " +
                    " INNER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STAGE_ID = R.STAGE_ID AND SS.STATUS = 0 " +
                    " LEFT JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME " +
                    " LEFT JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = WR.WF_TEAM_ID AND TS.STAGE_ID = R.STAGE_ID " +
                    " WHERE WR.STATUS = 0 AND WR.OBJECT_TYPE = $1 AND WR.OBJECT_ID = ANY($2) " +
                    " ORDER BY WR.OBJECT_ID, R.STAGE_ID, R.SEQUENCE";
                roDt = GetTable(sSql, ref rsErr, sObjectType, oIds.ToArray());
                if (roDt == null)
                    return -1;
                // The stages are picked on the diagram of the runs' team; it is read once, so a
                // clicked stage stays selected when the users are read again.
                if (afWorkFlow != null && afWorkFlow.Items.Count == 0 && roDt.Rows.Count > 0)
                {
                    string sErr = string.Empty;
                    int iNextObjId = 0;
                    DataTable oDtWf = GetTable("SELECT WF_ID FROM WF_TEAM_MST WHERE WF_TEAM_ID = $1", ref sErr, ToInt(roDt.Rows[0]["WF_TEAM_ID"]));
                    if (oDtWf != null && oDtWf.Rows.Count > 0)
                        ReadDiagram(ToInt(oDtWf.Rows[0]["WF_ID"]), null, ref iNextObjId, ref sErr);
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ShowWFresources", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Makes the user list of a stage consistent: each user once per stage (and once more at
        /// most as CC user), with a ROW_STATUS column.
        /// </summary>
        public int ReDefineUserList(int iStageId, ref DataSet roDsResource, ref string rsErr)
        {
            try
            {
                if (roDsResource == null || roDsResource.Tables.Count == 0)
                    return 1;
                DataTable oDt = roDsResource.Tables[0];
                if (!oDt.Columns.Contains("ROW_STATUS"))
                {
                    oDt.Columns.Add("ROW_STATUS", typeof(string));
                    foreach (DataRow oDr in oDt.Rows) oDr["ROW_STATUS"] = "O";
                }
                if (!oDt.Columns.Contains("STAGE_ID") || !oDt.Columns.Contains("LOGIN_NAME"))
                    return 1;
                bool bCc = oDt.Columns.Contains("CC_USER");
                Dictionary<string, bool> oSeen = new Dictionary<string, bool>();
                List<DataRow> oDuplicates = new List<DataRow>();
                foreach (DataRow oDr in oDt.Select("STAGE_ID = " + iStageId))
                {
                    string sKey = oDr["LOGIN_NAME"].ToString().Trim().ToUpperInvariant() + "|" + (bCc ? ToInt(oDr["CC_USER"]) : 0);
                    if (oSeen.ContainsKey(sKey)) oDuplicates.Add(oDr);
                    else oSeen[sKey] = true;
                }
                foreach (DataRow oDr in oDuplicates)
                    oDt.Rows.Remove(oDr);
                oDt.AcceptChanges();
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ReDefineUserList", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Distinct rows of the given columns of a table.
        /// </summary>
        public DataTable SelectDistinct(DataTable oDtSource, string[] saFields)
        {
            List<string> oCols = new List<string>();
            foreach (string sField in saFields)
                if (!string.IsNullOrEmpty(sField) && oDtSource.Columns.Contains(sField)) oCols.Add(sField);
            return oDtSource.DefaultView.ToTable(true, oCols.ToArray());
        }

        /// <summary>
        /// Rights of the logged-in user on a document (1 = allowed) as stored for it in the
        /// document's access rows; every right is 1 when no row restricts it.
        /// </summary>
        public int GetUserAccessibility(int iObjId, string sObjType, ref int riRef, ref int riAddV, ref int riModifyV, ref int riCreateVersion,
            ref int riReclassifyV, ref int riDelete, ref int riImport, ref int riExport, ref int riPrint, ref int riView, ref string rsPermissions)
        {
            try
            {
                string sErr = string.Empty;
                bool bRead = false, bWrite = false, bDelete = false;
                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bRead = oSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Documents, iObjId, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.watch, ref sErr);
                bWrite = oSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Documents, iObjId, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.edit, ref sErr);
                bDelete = oSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Documents, iObjId, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.DELETE, ref sErr);
                riView = riPrint = riExport = riRef = bRead ? 1 : 0;
                riAddV = riModifyV = riCreateVersion = riReclassifyV = riImport = bWrite ? 1 : 0;
                riDelete = bDelete ? 1 : 0;
                rsPermissions = (bRead ? "R" : string.Empty) + (bWrite ? "W" : string.Empty) + (bDelete ? "D" : string.Empty);
                return 1;
            }
            catch (Exception ex)
            {
                rsPermissions = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetUserAccessibility", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// 1 when the logged-in user may run the operation on the object, -1 (reason in rsErr)
        /// when the security settings refuse it.
        /// </summary>
        public int CheckReassignResourceSecurity(string sLoginName, int iObjectId, int iGenoKey, Enumerators.ObjectType eObjectType,
            Enumerators.Workflow_operation eOperation, ref string rsErr)
        {
            try
            {
                NucleusEnumerators.Nucleus_Objects eObject = NucleusEnumerators.Nucleus_Objects.Tasks;
                if (eObjectType == Enumerators.ObjectType.DOC || eObjectType == Enumerators.ObjectType.Doc
                    || eObjectType == Enumerators.ObjectType.DOCUMENT || eObjectType == Enumerators.ObjectType.Document)
                    eObject = NucleusEnumerators.Nucleus_Objects.Documents;
                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bAllowed;
                if (eOperation == Enumerators.Workflow_operation.ReassignResources || eOperation == Enumerators.Workflow_operation.ReAssign)
                {
                    // The object is checked as the one row of the set (OBJECT_ID).
                    DataSet oDsErrors = new DataSet();
                    oDsErrors.Tables.Add().Columns.Add("OBJECT_ID", typeof(int));
                    oDsErrors.Tables[0].Rows.Add(iObjectId);
                    bAllowed = oSecurity.SM_CheckSecurity(eObject, ref oDsErrors, sLoginName, WSecurity.CSecurity.SecurityAccess.Reassign);
                    if (!bAllowed)
                        rsErr = oDsErrors.Tables[0].Rows[0]["SEC_MESSAGE"].ToString();
                }
                else
                {
                    bAllowed = oSecurity.SM_CheckSecurity(eObject, iObjectId, sLoginName, WSecurity.CSecurity.SecurityAccess.edit, ref rsErr);
                }
                if (!bAllowed)
                {
                    if (string.IsNullOrEmpty(rsErr)) rsErr = MsgManager.GetMessage("M_7225");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CheckReassignResourceSecurity", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        #endregion

        #region Checks before routing

        /// <summary>
        /// 1 when every check list of the entry's stage has been filled in for its routing step
        /// (CHKL_TRN_HDR, object type 12 = routing), or the stage has none; 0 otherwise.
        /// </summary>
        public int ValidateCheckList(DataSet oDsWSDetails)
        {
            string sErr = string.Empty;
            try
            {
                if (bDoNotDisplayCheckLists || oDsWSDetails == null || oDsWSDetails.Tables.Count == 0 || oDsWSDetails.Tables[0].Rows.Count == 0)
                    return 1;
                DataRow oDr = oDsWSDetails.Tables[0].Rows[0];
                DataTable oDt = GetTable("SELECT COUNT(*) AS CNT FROM WF_TEAM_STAGE_CHK_LST_DET C WHERE C.WF_TEAM_ID = $1 AND C.STAGE_ID = $2 " +
                    " AND NOT EXISTS (SELECT 1 FROM CHKL_TRN_HDR H WHERE H.CHKL_ID = C.CHK_ID AND H.OBJ_ID = $3 AND H.OBJ_TYPE = 12)", ref sErr,
                    ToInt(oDr["WF_TEAM_ID"]), ToInt(oDr["STAGE_ID"]), ToInt(oDr["ROUTING_ID"]));
                if (oDt == null || oDt.Rows.Count == 0) return 1;
                return ToInt(oDt.Rows[0]["CNT"]) > 0 ? 0 : 1;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ValidateCheckList", "cWorkFlow", "Workflow"); } catch { }
                return 1;
            }
        }

        /// <summary>
        /// Documents may not be routed while someone has them checked out for comments; 1 when
        /// none of the documents in oDsDoc is, -1 (names in rsErr) otherwise. iUI 1 shows the
        /// message too.
        /// </summary>
        public int validateOpenComment(DataSet oDsDoc, int iUI, ref string rsErr)
        {
            try
            {
                if (oDsDoc == null || oDsDoc.Tables.Count == 0)
                    return 1;
                DataTable oDtDoc = oDsDoc.Tables[0];
                string sIdColumn = oDtDoc.Columns.Contains("OBJECT_ID") ? "OBJECT_ID" : (oDtDoc.Columns.Contains("IDOC_ID") ? "IDOC_ID" : null);
                if (sIdColumn == null)
                    return 1;
                StringBuilder sbOpen = new StringBuilder();
                foreach (DataRow oDr in oDtDoc.Rows)
                {
                    if (oDtDoc.Columns.Contains("OBJECT_TYPE") && oDr["OBJECT_TYPE"].ToString().Trim() != "DOC")
                        continue;
                    DataTable oDt = GetTable("SELECT FI.COUT_BY FROM DOC_INFO D INNER JOIN FILE_INDEX FI ON FI.FILE_ID = D.FILE_ID " +
                        " WHERE D.IDOC_ID = $1 AND COALESCE(FI.COUT_BY, '') <> ''", ref rsErr, ToInt(oDr[sIdColumn]));
                    if (oDt != null && oDt.Rows.Count > 0)
                        sbOpen.Append((sbOpen.Length > 0 ? ", " : string.Empty) + oDr[sIdColumn].ToString());
                }
                if (sbOpen.Length == 0)
                    return 1;
                rsErr = MsgManager.GetMessage("M_7466") + sbOpen.ToString();
                if (iUI == 1)
                    MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "validateOpenComment", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        #endregion

        #region Operations on runs

        private const string sInsertHistory = "INSERT INTO WF_RUN_ROUTING_HISTORY (ROUTING_ID, ROUTING_SUB_ID, RUN_ID, GUIDED_UNGUIDED, SENT_BY, SENT_DATE, " +
            " FROM_STAGE_ID, SENT_TO_STAGE_ID, SENT_TO, STATUS, PROGRESS_MODE, ROUTING_COMMENTS, RESPONSE, USR_ACCESS, REQUEST, SEQUENCE, ROUTE_SUB_TYPE, " +
            " LAST_EDITED_BY, LAST_EDITED_ON, PROGRESS_AND_CLOSURE) " +
            " VALUES ($1, $2, $3, $4, $5, LOCALTIMESTAMP, $6, $7, $8, 0, 0, $9, 0, 0, $10, $11, $12, $5, LOCALTIMESTAMP, 0)";

        /// <summary>
        /// Starts a workflow on an object: a new run of team iWFTeamID, the first stage activated
        /// and its users (from the team, or oDsUsers for a manual workflow) given the object.
        /// Returns the new run id, or -1 with the reason in rsErr.
        /// </summary>
        public int Assign(int iObjectId, string sObjectType, int iWFTeamID, int iOrderId, int iSystemId, int iAreaCodeId, int iParentRunId,
            int iGuided, int iIsExternal, DataSet oDsUsers, string sRemarks, int iMailRequired, ref string rsErr, bool bSilent)
        {
            try
            {
                bool bHasWF = false;
                int iNotActive = 0;
                if (HasWorkFlow(iObjectId, sObjectType, ref bHasWF, ref iNotActive, ref rsErr) != 1)
                    return -1;
                if (bHasWF && iNotActive == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6568");
                    return -1;
                }

                // Users per stage: manual lists come in oDsUsers, a team brings its own.
                DataTable oDtUsers = null;
                int iFirstStage = 1;
                if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Rows.Count > 0)
                {
                    oDtUsers = oDsUsers.Tables[0];
                    if (!oDtUsers.Columns.Contains("STAGE_ID"))
                        oDtUsers.Columns.Add("STAGE_ID", typeof(int), "1");
                    iFirstStage = int.MaxValue;
                    foreach (DataRow oDr in oDtUsers.Rows)
                        iFirstStage = Math.Min(iFirstStage, ToInt(oDr["STAGE_ID"]));
                }
                else
                {
                    // The first stage has no link into it; when links lead back to it (a reject
                    // to the start), the start stage (STAGE_TYPE 1, as the stage properties save
                    // it) is taken.
                    DataTable oDtFirst = GetTable("SELECT TS.STAGE_ID FROM WF_TEAM_STAGE_DET TS WHERE TS.WF_TEAM_ID = $1 AND (COALESCE(TS.STAGE_TYPE, 0) = 1 OR NOT EXISTS " +
                        " (SELECT 1 FROM WF_TEAM_LINK_DET L WHERE L.WF_TEAM_ID = TS.WF_TEAM_ID AND L.DESTINATION_STAGE_ID = TS.STAGE_ID)) ORDER BY CASE WHEN EXISTS " +
                        " (SELECT 1 FROM WF_TEAM_LINK_DET L WHERE L.WF_TEAM_ID = TS.WF_TEAM_ID AND L.DESTINATION_STAGE_ID = TS.STAGE_ID) THEN 1 ELSE 0 END, TS.STAGE_ID", ref rsErr, iWFTeamID);
                    if (oDtFirst == null) return -1;
                    if (oDtFirst.Rows.Count == 0)
                    {
                        rsErr = MsgManager.GetMessage("M_6555");
                        return -1;
                    }
                    iFirstStage = ToInt(oDtFirst.Rows[0]["STAGE_ID"]);
                    // Users chosen for the object before the start (TEMP_WF_START_RES, CC users with
                    // RESOURCE_TYPE 1) replace the team's users of their stages.
                    oDtUsers = GetTable("WITH T AS (SELECT STAGE_ID, LOGIN_NAME, COALESCE(SEQUENCE, 0) AS SEQUENCE, CASE WHEN RESOURCE_TYPE = 1 THEN 1 ELSE 0 END AS CC_USER " +
                        " FROM TEMP_WF_START_RES WHERE OBJECT_ID = $2 AND OBJECT_TYPE = $3 AND COALESCE(LOGIN_NAME, '') <> '' " +
                        " AND STAGE_ID IN (SELECT STAGE_ID FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1)), " +
                        " D AS (SELECT STAGE_ID, LOGIN_NAME, COALESCE(SEQUENCE, 0) AS SEQUENCE, 0 AS CC_USER FROM WF_TEAM_RES_DET " +
                        " WHERE WF_TEAM_ID = $1 AND COALESCE(LOGIN_NAME, '') <> '' " +
                        " UNION ALL SELECT STAGE_ID, LOGIN_NAME, 0, 1 FROM WF_TEAM_CC_RES_DET WHERE WF_TEAM_ID = $1 AND COALESCE(LOGIN_NAME, '') <> '') " +
                        " SELECT * FROM T UNION ALL SELECT * FROM D WHERE NOT EXISTS (SELECT 1 FROM T WHERE T.STAGE_ID = D.STAGE_ID AND T.CC_USER = D.CC_USER) " +
                        " ORDER BY 1, 4, 3", ref rsErr, iWFTeamID, iObjectId, sObjectType);
                    if (oDtUsers == null) return -1;
                }

                int iRunId = 0, iRouteId = 0;
                if (GetNextId("RUN_ID", ref iRunId, ref rsErr) != 1) return -1;
                if (GetNextId("ROUT_ID", ref iRouteId, ref rsErr) != 1) return -1;
                int iStageType = 0, iApproval = 0;
                DataTable oDtStage = GetTable("SELECT STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", ref rsErr, iWFTeamID, iFirstStage);
                if (oDtStage != null && oDtStage.Rows.Count > 0)
                {
                    iStageType = ToInt(oDtStage.Rows[0]["STAGE_TYPE"]);
                    iApproval = ToInt(oDtStage.Rows[0]["APPROVAL_OF_STAGE"]);
                }
                // A manual list carries the approval mode chosen for it.
                if (oDtUsers.Columns.Contains("APPROVE_TYPE") && oDtUsers.Rows.Count > 0)
                    iApproval = ToInt(oDtUsers.Rows[0]["APPROVE_TYPE"]);

                // In a sequential stage only the users first in the sequence receive the object.
                int iFirstSeq = int.MaxValue;
                if (iApproval == (int)APPROVALSTATE.Sequential && oDtUsers.Columns.Contains("SEQUENCE"))
                {
                    foreach (DataRow oDr in oDtUsers.Rows)
                        if (ToInt(oDr["STAGE_ID"]) == iFirstStage && !(oDtUsers.Columns.Contains("CC_USER") && ToInt(oDr["CC_USER"]) == 1))
                            iFirstSeq = Math.Min(iFirstSeq, ToInt(oDr["SEQUENCE"]));
                }

                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                int iSubId = 1;
                foreach (DataRow oDr in oDtUsers.Rows)
                {
                    int iStage = ToInt(oDr["STAGE_ID"]);
                    string sUser = oDr["LOGIN_NAME"].ToString().Trim();
                    int iSeq = oDtUsers.Columns.Contains("SEQUENCE") ? ToInt(oDr["SEQUENCE"]) : 0;
                    if (oDtUsers.Columns.Contains("CC_USER") && ToInt(oDr["CC_USER"]) == 1)
                    {
                        oSql.Add(Sql("INSERT INTO WF_RUN_STAGE_CC_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME) VALUES ($1, $2, $3)", iRunId, iStage, sUser));
                        continue;
                    }
                    oSql.Add(Sql("INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, LOCK_SEQUENCE, SEND_MAIL) VALUES ($1, $2, $3, $4, 0, $5)",
                        iRunId, iStage, sUser, iSeq, iMailRequired));
                    if (iStage == iFirstStage && (iFirstSeq == int.MaxValue || iSeq == iFirstSeq))
                    {
                        oSql.Add(Sql(sInsertHistory, iRouteId, iSubId, iRunId, iGuided, oTools.LoginName, DBNull.Value, iStage, sUser,
                            sRemarks ?? string.Empty, sRemarks ?? string.Empty, iFirstSeq == int.MaxValue ? (object)DBNull.Value : iSeq, (int)Enumerators.RoutingType.Task));
                        iSubId++;
                    }
                }
                if (iSubId == 1)
                {
                    rsErr = MsgManager.GetMessage("M_6512");
                    return -1;
                }
                oSql.Insert(0, Sql("INSERT INTO WF_RUN (RUN_ID, OBJECT_TYPE, OBJECT_ID, WF_TEAM_ID, STATUS, GUIDED_UNGUIDED, ROUTING_SUB_ID, LAST_EDITED_BY, LAST_EDITED_ON) " +
                    " VALUES ($1, $2, $3, $4, 0, $5, $6, $7, LOCALTIMESTAMP)", iRunId, sObjectType, iObjectId, iWFTeamID, iGuided, iSubId, oTools.LoginName));
                oSql.Insert(1, Sql("INSERT INTO WF_RUN_STAGE_STATUS (ROUTING_ID, RUN_ID, STAGE_ID, STATUS, IS_HELD, ACTIVATED_ON, APPROVAL_OF_STAGE, STAGE_TYPE, IS_EXTERNAL) " +
                    " VALUES ($1, $2, $3, 0, 0, LOCALTIMESTAMP, $4, $5, $6)", iRouteId, iRunId, iFirstStage, iApproval, iStageType, iIsExternal));
                oSql.Add(Sql("DELETE FROM TEMP_WF_START_RES WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2", iObjectId, sObjectType));
                if (Execute(oSql, ref rsErr) != 1)
                    return -1;
                return iRunId;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "Assign", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Moves the run of each object in oDsObjects to stage iStageId (bypass) or back to it
        /// (recall): the open steps are closed, the stage is activated and its users in
        /// oDsResources receive the object with sComments. rsActivity returns the mail subject.
        /// </summary>
        public int ByPass(string sAlertDate, int iStageId, string sComments, string sReqActivity, string sInActivity,
            Enumerators.Workflow.WorkflowOperation eOperation, ref DataSet oDsObjects, ref DataSet oDsResources, ref string rsErr, ref string rsActivity)
        {
            try
            {
                if (oDsObjects == null || oDsObjects.Tables.Count == 0 || oDsObjects.Tables[0].Rows.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6568");
                    return -1;
                }
                object oAlertDate = DBNull.Value;
                DateTime dtAlert;
                if (!string.IsNullOrEmpty(sAlertDate) && DateTime.TryParse(sAlertDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtAlert))
                    oAlertDate = dtAlert;
                bool bRecall = (eOperation == Enumerators.Workflow.WorkflowOperation.Recall || mbIsByRecall);
                int iClosedStatus = bRecall ? (int)ActivityStatus.Recalled : (int)ActivityStatus.Completed;
                foreach (DataRow oDrObj in oDsObjects.Tables[0].Rows)
                {
                    int iObjId = ToInt(oDrObj["OBJECT_ID"]);
                    string sObjType = oDrObj["OBJECT_TYPE"].ToString().Trim();
                    DataTable oDtRun = GetTable("SELECT RUN_ID, WF_TEAM_ID, GUIDED_UNGUIDED, ROUTING_SUB_ID FROM WF_RUN WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2 AND STATUS = 0",
                        ref rsErr, iObjId, sObjType);
                    if (oDtRun == null) return -1;
                    if (oDtRun.Rows.Count == 0)
                    {
                        rsErr = MsgManager.GetMessage("M_6568");
                        return -1;
                    }
                    int iRunId = ToInt(oDtRun.Rows[0]["RUN_ID"]);
                    int iTeamId = ToInt(oDtRun.Rows[0]["WF_TEAM_ID"]);
                    int iGuided = ToInt(oDtRun.Rows[0]["GUIDED_UNGUIDED"]);
                    int iSubId = Math.Max(1, ToInt(oDtRun.Rows[0]["ROUTING_SUB_ID"]));
                    DataTable oDtFrom = GetTable("SELECT STAGE_ID FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = $1 AND STATUS = 0", ref rsErr, iRunId);
                    object oFromStage = (oDtFrom != null && oDtFrom.Rows.Count > 0) ? (object)ToInt(oDtFrom.Rows[0]["STAGE_ID"]) : DBNull.Value;

                    int iRouteId = 0;
                    if (GetNextId("ROUT_ID", ref iRouteId, ref rsErr) != 1) return -1;
                    int iStageType = 0, iApproval = 0;
                    DataTable oDtStage = GetTable("SELECT STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", ref rsErr, iTeamId, iStageId);
                    if (oDtStage == null) return -1;
                    // A guided run can only move to a stage of its own team.
                    if (oDtStage.Rows.Count == 0 && iGuided == 1)
                    {
                        rsErr = MsgManager.GetMessage("M_6555");
                        return -1;
                    }
                    if (oDtStage.Rows.Count > 0)
                    {
                        iStageType = ToInt(oDtStage.Rows[0]["STAGE_TYPE"]);
                        iApproval = ToInt(oDtStage.Rows[0]["APPROVAL_OF_STAGE"]);
                    }

                    List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                    oSql.Add(Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = LOCALTIMESTAMP WHERE RUN_ID = $3 AND STATUS = 0",
                        iClosedStatus, oTools.LoginName, iRunId));
                    oSql.Add(Sql("UPDATE WF_RUN_STAGE_STATUS SET STATUS = 1, CLOSED_ON = LOCALTIMESTAMP WHERE RUN_ID = $1 AND STATUS = 0", iRunId));
                    oSql.Add(Sql("INSERT INTO WF_RUN_STAGE_STATUS (ROUTING_ID, RUN_ID, STAGE_ID, STATUS, IS_HELD, ACTIVATED_ON, ALERT_DATE, APPROVAL_OF_STAGE, STAGE_TYPE, IS_EXTERNAL) " +
                        " VALUES ($1, $2, $3, 0, 0, LOCALTIMESTAMP, $4, $5, $6, 0)", iRouteId, iRunId, iStageId, oAlertDate, iApproval, iStageType));

                    DataTable oDtRes = (oDsResources != null && oDsResources.Tables.Count > 0) ? oDsResources.Tables[0] : null;
                    if (oDtRes != null && oDtRes.Columns.Contains("LOGIN_NAME"))
                    {
                        oSql.Add(Sql("DELETE FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", iRunId, iStageId));
                        oSql.Add(Sql("DELETE FROM WF_RUN_STAGE_CC_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", iRunId, iStageId));
                        foreach (DataRow oDr in oDtRes.Rows)
                        {
                            if (oDr.RowState == DataRowState.Deleted) continue;
                            if (oDtRes.Columns.Contains("ROW_STATUS") && oDr["ROW_STATUS"].ToString() == "D") continue;
                            if (oDtRes.Columns.Contains("STAGE_ID") && ToInt(oDr["STAGE_ID"]) != iStageId) continue;
                            string sUser = oDr["LOGIN_NAME"].ToString().Trim();
                            if (oDtRes.Columns.Contains("CC_USER") && ToInt(oDr["CC_USER"]) == 1)
                            {
                                oSql.Add(Sql("INSERT INTO WF_RUN_STAGE_CC_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME) VALUES ($1, $2, $3)", iRunId, iStageId, sUser));
                                continue;
                            }
                            int iSeq = oDtRes.Columns.Contains("SEQUENCE") ? ToInt(oDr["SEQUENCE"]) : 0;
                            oSql.Add(Sql("INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, LOCK_SEQUENCE, SEND_MAIL) VALUES ($1, $2, $3, $4, 0, 1)",
                                iRunId, iStageId, sUser, iSeq));
                            oSql.Add(Sql(sInsertHistory, iRouteId, iSubId, iRunId, iGuided, oTools.LoginName, oFromStage, iStageId, sUser,
                                sComments ?? string.Empty, sReqActivity ?? string.Empty, iSeq, (int)Enumerators.RoutingType.Task));
                            iSubId++;
                        }
                    }
                    oSql.Add(Sql("UPDATE WF_RUN SET ROUTING_SUB_ID = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = LOCALTIMESTAMP WHERE RUN_ID = $3", iSubId, oTools.LoginName, iRunId));
                    if (Execute(oSql, ref rsErr) != 1)
                        return -1;
                }
                rsActivity = string.IsNullOrEmpty(sInActivity) ? msActivity : sInActivity;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ByPass", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Nothing is left open between the statements of a bypass (each object is written in one
        /// transaction), so there is nothing to undo; the flag is cleared.
        /// </summary>
        public void RollBack(ref bool rbTransactionStarted)
        {
            rbTransactionStarted = false;
        }

        /// <summary>
        /// Ends the running workflow of an object: its open steps and stages are closed and the
        /// run is marked finished, so a new workflow can be started on it.
        /// </summary>
        public int Flush(int iObjId, string sObjType, ref string rsErr, bool bSilent)
        {
            try
            {
                int iRunId = 0;
                if (GetRunId(iObjId, sObjType, ref iRunId, ref rsErr) != 1)
                    return -1;
                if (iRunId == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6568");
                    return -1;
                }
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                oSql.Add(Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = 1, LAST_EDITED_BY = $1, LAST_EDITED_ON = LOCALTIMESTAMP WHERE RUN_ID = $2 AND STATUS = 0", oTools.LoginName, iRunId));
                oSql.Add(Sql("UPDATE WF_RUN_STAGE_STATUS SET STATUS = 1, CLOSED_ON = LOCALTIMESTAMP WHERE RUN_ID = $1 AND STATUS = 0", iRunId));
                oSql.Add(Sql("DELETE FROM TRANS_QUEUE WHERE RUN_ID = $1 AND STATUS = 0", iRunId));
                oSql.Add(Sql("UPDATE WF_RUN SET STATUS = 1, LAST_EDITED_BY = $1, LAST_EDITED_ON = LOCALTIMESTAMP WHERE RUN_ID = $2", oTools.LoginName, iRunId));
                return Execute(oSql, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "Flush", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Closes the logged-in user's step of each routed row (ROUTING_ID, ROUTING_SUB_ID) without
        /// moving the object on: used when others in the stage's sequence still have to act.
        /// </summary>
        public int CloseRoute(DataTable oDtRoutes, ref string rsErr)
        {
            try
            {
                if (oDtRoutes == null || oDtRoutes.Rows.Count == 0)
                    return 1;
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                foreach (DataRow oDr in oDtRoutes.Rows)
                {
                    string sComments = oDtRoutes.Columns.Contains("REQUEST") ? oDr["REQUEST"].ToString() : string.Empty;
                    oSql.Add(Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = 1, RECEIVERS_COMMENTS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = LOCALTIMESTAMP " +
                        " WHERE ROUTING_ID = $3 AND ROUTING_SUB_ID = $4 AND STATUS = 0", sComments, oTools.LoginName, ToInt(oDr["ROUTING_ID"]), ToInt(oDr["ROUTING_SUB_ID"])));
                }
                return Execute(oSql, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CloseRoute", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Releases the object of a routed step: the step is closed with the mail subject as its
        /// comment, a transmittal is queued when the step needs one (iTransmittalType &gt; 0) and
        /// the run ends when its last stage is done.
        /// </summary>
        public int ReleaseObject(int iRunId, int iRoutingId, int iRoutingSubId, string sEmailSubject, int iPrecedingStageUser, int iTransmittalType, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                oSql.Add(Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = 1, RECEIVERS_COMMENTS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = LOCALTIMESTAMP " +
                    " WHERE ROUTING_ID = $3 AND ROUTING_SUB_ID = $4 AND STATUS = 0", sEmailSubject ?? string.Empty, oTools.LoginName, iRoutingId, iRoutingSubId));
                if (iTransmittalType > 0)
                {
                    int iQueueId = 0;
                    if (GetNextId("QUEUE_ID", ref iQueueId, ref rsErr) != 1)
                        return -1;
                    oSql.Add(Sql("INSERT INTO TRANS_QUEUE (QUEUE_ID, RUN_ID, OBJECT_ID, OBJECT_TYPE, NEXT_ROUTING_ID, NEXT_ROUTING_SUB_ID, NEXT_STAGE_USER_COUNT, STATUS) " +
                        " SELECT $1, RUN_ID, OBJECT_ID, OBJECT_TYPE, $2, $3, $4, 0 FROM WF_RUN WHERE RUN_ID = $5", iQueueId, iRoutingId, iRoutingSubId, iPrecedingStageUser, iRunId));
                }
                // The stage closes once its approval rule is met (any user, or no open step of
                // its users left); with no stage of the run active, the run ends.
                oSql.Add(Sql("UPDATE WF_RUN_STAGE_STATUS SET STATUS = 1, CLOSED_ON = LOCALTIMESTAMP WHERE RUN_ID = $1 AND ROUTING_ID = $2 AND STATUS = 0 AND " +
                    " (COALESCE(APPROVAL_OF_STAGE, 0) = 0 OR NOT EXISTS (SELECT 1 FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1 AND ROUTING_ID = $2 AND STATUS = 0 AND ROUTE_SUB_TYPE = 2))", iRunId, iRoutingId));
                oSql.Add(Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = 1 WHERE RUN_ID = $1 AND STATUS = 0 AND NOT EXISTS (SELECT 1 FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = $1 AND STATUS = 0)", iRunId));
                oSql.Add(Sql("UPDATE WF_RUN SET STATUS = 1, LAST_EDITED_BY = $2, LAST_EDITED_ON = LOCALTIMESTAMP WHERE RUN_ID = $1 AND NOT EXISTS (SELECT 1 FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = $1 AND STATUS = 0)", iRunId, oTools.LoginName));
                return Execute(oSql, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ReleaseObject", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Reserves iCount routing sub ids of a run: riNext is the first one, riNewId the run's next
        /// free sub id afterwards.
        /// </summary>
        private int GetNextRoutSubId(int iRunId, int iCount, ref int riNext, ref int riNewId, ref string rsErr)
        {
            try
            {
                DataTable oDt = GetTable("UPDATE WF_RUN SET ROUTING_SUB_ID = GREATEST(COALESCE(ROUTING_SUB_ID, 1), 1) + $1 WHERE RUN_ID = $2 RETURNING ROUTING_SUB_ID",
                    ref rsErr, Math.Max(0, iCount), iRunId);
                if (oDt == null || oDt.Rows.Count == 0) return -1;
                riNewId = ToInt(oDt.Rows[0]["ROUTING_SUB_ID"]);
                riNext = riNewId - Math.Max(0, iCount);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetNextRoutSubId", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Adds one INPUT_ROBOS row per robot id for the object and stage to the input table of a
        /// workflow process call.
        /// </summary>
        public void CollectRobosInput(int iObjectId, string sObjectType, int iStageId, int[] iaRoboIds, ref DataTable roDtRobos, int iProcessId)
        {
            if (roDtRobos == null || iaRoboIds == null)
                return;
            if (!roDtRobos.Columns.Contains("PROCESS_ID")) roDtRobos.Columns.Add("PROCESS_ID", typeof(int));
            if (!roDtRobos.Columns.Contains("OBJECT_ID")) roDtRobos.Columns.Add("OBJECT_ID", typeof(int));
            if (!roDtRobos.Columns.Contains("OBJECT_TYPE")) roDtRobos.Columns.Add("OBJECT_TYPE", typeof(string));
            if (!roDtRobos.Columns.Contains("STAGE_ID")) roDtRobos.Columns.Add("STAGE_ID", typeof(int));
            if (!roDtRobos.Columns.Contains("ROBO_ID")) roDtRobos.Columns.Add("ROBO_ID", typeof(int));
            foreach (int iRoboId in iaRoboIds)
            {
                DataRow oDr = roDtRobos.NewRow();
                oDr["PROCESS_ID"] = iProcessId;
                oDr["OBJECT_ID"] = iObjectId;
                oDr["OBJECT_TYPE"] = sObjectType;
                oDr["STAGE_ID"] = iStageId;
                oDr["ROBO_ID"] = iRoboId;
                roDtRobos.Rows.Add(oDr);
            }
        }

        /// <summary>
        /// Reassignment of the current users of unguided (manual) workflows: the objects' open
        /// steps are gathered and handed to BulkReassignForManualWrkflw.
        /// </summary>
        private int ReassignUserFromExplorer(DataTable oDtObjects, string sObjectType)
        {
            string sErr = string.Empty;
            try
            {
                string sKey = (sObjectType == "DOC") ? "IDOC_ID" : "TASK_ID";
                DataTable oDt = new DataTable();
                oDt.Columns.Add("OBJECT_ID", typeof(int));
                oDt.Columns.Add("OBJECT_NAME", typeof(string));
                oDt.Columns.Add("SHEET_NO", typeof(string));
                oDt.Columns.Add("WF_TEAM_ID", typeof(int));
                oDt.Columns.Add("SENT_TO_STAGE_ID", typeof(int));
                oDt.Columns.Add("SEQUENCE", typeof(int));
                foreach (DataRow oDrObj in oDtObjects.Rows)
                {
                    int iObjId = ToInt(oDrObj[oDtObjects.Columns.Contains(sKey) ? sKey : "OBJECT_ID"]);
                    DataTable oDtRun = GetTable("SELECT WR.WF_TEAM_ID, RH.SENT_TO_STAGE_ID, MAX(RH.SEQUENCE) AS SEQUENCE FROM WF_RUN WR " +
                        " INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0 " +
                        " WHERE WR.OBJECT_ID = $1 AND WR.OBJECT_TYPE = $2 AND WR.STATUS = 0 GROUP BY WR.WF_TEAM_ID, RH.SENT_TO_STAGE_ID", ref sErr, iObjId, sObjectType);
                    if (oDtRun == null) return -1;
                    foreach (DataRow oDrRun in oDtRun.Rows)
                    {
                        DataRow oDr = oDt.NewRow();
                        oDr["OBJECT_ID"] = iObjId;
                        oDr["OBJECT_NAME"] = oDtObjects.Columns.Contains("ITEM_NO") ? oDrObj["ITEM_NO"].ToString() : string.Empty;
                        oDr["SHEET_NO"] = string.Empty;
                        oDr["WF_TEAM_ID"] = ToInt(oDrRun["WF_TEAM_ID"]);
                        oDr["SENT_TO_STAGE_ID"] = ToInt(oDrRun["SENT_TO_STAGE_ID"]);
                        oDr["SEQUENCE"] = ToInt(oDrRun["SEQUENCE"]);
                        oDt.Rows.Add(oDr);
                    }
                }
                if (oDt.Rows.Count == 0)
                    return 1;
                int iRet = BulkReassignForManualWrkflw(oDt, sObjectType, ref sErr);
                if (iRet < 0 && sErr.Length > 0)
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return iRet;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ReassignUserFromExplorer", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Writes the users picked for an object's workflow start (oDsUsers: STAGE_ID,
        /// LOGIN_NAME, SEQUENCE ...) to TEMP_WF_START_RES; bCc marks them as CC users.
        /// </summary>
        public int InsertAssignTempDetails(ref DataSet roDsUsers, bool bCc, string sObjectType, int iObjectId, int iTeamId, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                int iResourceType = bCc ? 1 : 2;
                oSql.Add(Sql("DELETE FROM TEMP_WF_START_RES WHERE OBJECT_ID = $1 AND OBJECT_TYPE = $2 AND RESOURCE_TYPE = $3", iObjectId, sObjectType, iResourceType));
                if (roDsUsers != null && roDsUsers.Tables.Count > 0)
                {
                    DataTable oDt = roDsUsers.Tables[0];
                    foreach (DataRow oDr in oDt.Rows)
                    {
                        if (oDr.RowState == DataRowState.Deleted) continue;
                        if (oDt.Columns.Contains("ROW_STATUS") && oDr["ROW_STATUS"].ToString() == "D") continue;
                        oSql.Add(Sql("INSERT INTO TEMP_WF_START_RES (OBJECT_ID, OBJECT_TYPE, STAGE_ID, LOGIN_NAME, RESOURCE_TYPE, SEQUENCE, LOCK_SEQUENCE, SEND_MAIL, APPROVE_TYPE) " +
                            " VALUES ($1, $2, $3, $4, $5, $6, 0, 1, 0)", iObjectId, sObjectType, ToInt(oDr["STAGE_ID"]), oDr["LOGIN_NAME"].ToString().Trim(), iResourceType,
                            oDt.Columns.Contains("SEQUENCE") ? ToInt(oDr["SEQUENCE"]) : 0));
                    }
                }
                return Execute(oSql, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "InsertAssignTempDetails", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// Objects a mail can be configured for, and their properties (MAPPING_MASTER), for the
        /// mail settings screens. roDsObject: OBJECT_TYPE, OBJECT_NAME, led by the
        /// "<< Select from List >>" row. roDsProperties: Tables[0] every field (FIELD_DESCR,
        /// OBJECT_NAME holding the object type, TABLE_NAME) led by that row, Tables[1] the
        /// fields with OBJECT_NAME holding the object's name. iObjectType (a Nucleus object)
        /// keeps one object; 0 or less keeps all.
        /// </summary>
        public int FillObjectCmbBoxForMailConfig(int iObjectType, ref DataSet roDsObject, ref DataSet roDsProperties, ref string rsErr)
        {
            try
            {
                const string sSelect = "<< Select from List >>";
                int iKeep = -1;
                if (iObjectType > 0)
                {
                    string sObject = ((NucleusEnumerators.Nucleus_Objects)iObjectType).ToString().ToUpperInvariant();
                    if (sObject.StartsWith("DOC") || sObject == "CLIENT_DOCUMENT") iKeep = 0;
                    else if (sObject.StartsWith("TASK")) iKeep = 1;
                    else if (sObject == "PART") iKeep = 2;
                    else if (sObject == "BOM" || sObject == "PRODUCTSTRUCTURE") iKeep = 8;
                }
                DataTable oDtObject = new DataTable("OBJECTS");
                oDtObject.Columns.Add("OBJECT_TYPE", typeof(int));
                oDtObject.Columns.Add("OBJECT_NAME", typeof(string));
                oDtObject.Rows.Add(-1, sSelect);
                int[] aiTypes = new int[] { 0, 1, 2, 8 };
                string[] asNames = new string[] { "DOCUMENT", "TASK", "PART", "PRODUCT STRUCTURE" };
                Dictionary<int, string> oNames = new Dictionary<int, string>();
                for (int i = 0; i < aiTypes.Length; i++)
                {
                    if (iKeep >= 0 && aiTypes[i] != iKeep) continue;
                    oDtObject.Rows.Add(aiTypes[i], asNames[i]);
                    oNames[aiTypes[i]] = asNames[i];
                }
                roDsObject = new DataSet();
                roDsObject.Tables.Add(oDtObject);

                DataTable oDtFields = GetTable("SELECT FIELD_NAME_DISPLAY, OBJECT_TYPE, TABLE_NAME FROM MAPPING_MASTER WHERE FIELD_NAME <> 'SL_NO' ORDER BY FIELD_NAME_DISPLAY", ref rsErr);
                if (oDtFields == null)
                    return -1;
                DataTable oDtAll = new DataTable("PROPERTIES");
                oDtAll.Columns.Add("FIELD_DESCR", typeof(string));
                oDtAll.Columns.Add("OBJECT_NAME", typeof(string));
                oDtAll.Columns.Add("TABLE_NAME", typeof(string));
                DataTable oDtByObject = oDtAll.Clone();
                oDtByObject.TableName = "OBJECT_PROPERTIES";
                oDtAll.Rows.Add(sSelect, "-1", "-1");
                foreach (DataRow oDr in oDtFields.Rows)
                {
                    int iType = ToInt(oDr["OBJECT_TYPE"]);
                    if (!oNames.ContainsKey(iType)) continue;
                    oDtAll.Rows.Add(oDr["FIELD_NAME_DISPLAY"].ToString(), iType.ToString(CultureInfo.InvariantCulture), oDr["TABLE_NAME"].ToString());
                    oDtByObject.Rows.Add(oDr["FIELD_NAME_DISPLAY"].ToString(), oNames[iType], oDr["TABLE_NAME"].ToString());
                }
                roDsProperties = new DataSet();
                roDsProperties.Tables.Add(oDtAll);
                roDsProperties.Tables.Add(oDtByObject);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "FillObjectCmbBoxForMailConfig", "cWorkFlow", "Workflow"); } catch { }
                return -1;
            }
        }

        /// <summary>
        /// As above for every object type.
        /// </summary>
        public int FillObjectCmbBoxForMailConfig(ref DataSet roDsObject, ref DataSet roDsProperties, ref string rsErr)
        {
            return FillObjectCmbBoxForMailConfig(0, ref roDsObject, ref roDsProperties, ref rsErr);
        }

        #endregion

        #region Application server calls

        /// <summary>
        /// Input tables of a workflow operation of the application server.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchema(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages)
        {
            Nucleus_GateWay.cWorkFlow oGateWay = new Nucleus_GateWay.cWorkFlow(ref oTools);
            return oGateWay.GetSchema(eOperation, ref roDsInput, ref rsaMessages);
        }

        /// <summary>
        /// Runs a workflow operation of the application server on the filled input tables.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus WFProcess(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages)
        {
            Nucleus_GateWay.cWorkFlow oGateWay = new Nucleus_GateWay.cWorkFlow(ref oTools);
            return oGateWay.WFProcess(eOperation, ref roDsInput, ref rsaMessages);
        }

        /// <summary>
        /// As WFProcess, without waiting for the result.
        /// </summary>
        public void WFProcessAsync(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages, object oUserState)
        {
            Nucleus_GateWay.cWorkFlow oGateWay = new Nucleus_GateWay.cWorkFlow(ref oTools);
            oGateWay.WFProcessAsync(eOperation, ref roDsInput, ref rsaMessages, oUserState);
        }

        #endregion
    }
}
