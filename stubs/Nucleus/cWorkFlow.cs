// Stands in for the application server's gateway (Nucleus_GateWay): workflow operations carried out on the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Workflow calls of the application server: input schemas, validation and the operations
    /// that move running workflows (WF_RUN, WF_RUN_STAGE_STATUS, WF_RUN_ROUTING_HISTORY,
    /// WF_RUN_STAGE_RES_LIST, WF_RUN_STAGE_CC_RES_LIST).
    /// </summary>
    public class cWorkFlow
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        private const string INPUT_MAIN = "INPUT_MAIN";
        private const string INPUT_STAGES = "INPUT_STAGES";
        private const string INPUT_RESOURCES = "INPUT_RESOURCES";
        private const string INPUT_ROBOS = "INPUT_ROBOS";
        private const string INPUT_MAIL = "INPUT_MAIL";
        private const string INPUT_OBJECTS = "INPUT_OBJECTS";
        private const string PROCESS_STATUS = "_PROCESS_STATUS_";
        private const string ERROR_MESSAGE = "_NUCLEUS_ERROR_MESSAGE_";
        internal const string MESSAGE_TAG = "#$#";

        // WF_RUN_ROUTING_HISTORY.ROUTE_SUB_TYPE
        private const int ROUTE_FORWARD = 0;
        private const int ROUTE_CC = 1;
        private const int ROUTE_TASK = 2;

        // WF_RUN_ROUTING_HISTORY.STATUS
        private const int STEP_OPEN = 0;
        private const int STEP_DONE = 1;
        private const int STEP_RECALLED = 2;

        // APPROVAL_OF_STAGE
        private const int APPROVE_ANY = 0;
        private const int APPROVE_SEQUENTIAL = 2;

        // INPUT_RESOURCES.RESOURCE_TYPE and ADD_UPDATE_DELETE_REOPEN
        private const int RESOURCE_CC = 1;
        private const int RESOURCE_UPDATE = 1;
        private const int RESOURCE_DELETE = 2;

        /// <summary>
        /// What an operation does with its input.
        /// </summary>
        private enum OperationKind
        {
            RouteToStages, ForwardOrRoute, Bypass, ActivateImmediate, Activate, Deactivate,
            Complete, Recall, SetHold, RemoveHold, Resources, Preview
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cWorkFlow(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Schema

        /// <summary>
        /// Empty input tables of an operation; INPUT_MAIN always comes first.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchema(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages)
        {
            try
            {
                OperationKind eKind = KindOf(eOperation);
                roDsInput = new DataSet("INPUT");

                DataTable oDtMain = roDsInput.Tables.Add(INPUT_MAIN);
                AddColumns(oDtMain, typeof(int), "PROCESS_ID", "RUN_ID", "ROUTING_ID", "ROUTING_SUB_ID", "STAGE_ID");
                AddColumns(oDtMain, typeof(string), "ROUTING_COMMENTS");

                if (eKind == OperationKind.Resources)
                {
                    DataTable oDtRes = roDsInput.Tables.Add(INPUT_RESOURCES);
                    AddColumns(oDtRes, typeof(int), "PROCESS_ID", "STAGE_ID", "ROUTING_SUB_ID", "RESOURCE_TYPE", "SEQUENCE", "ADD_UPDATE_DELETE_REOPEN");
                    AddColumns(oDtRes, typeof(string), "LOGIN_NAME");
                    AddColumns(oDtRes, typeof(object), "PLAN_DATE");
                }
                else if (eKind != OperationKind.SetHold && eKind != OperationKind.RemoveHold)
                {
                    AddColumns(oDtMain, typeof(int), "RESPONSE_ID", "NEED_RELEASED_OBJECT", "PROGRESS_AND_CLOSURE");
                    AddColumns(oDtMain, typeof(string), "TASK_FOR_FORWARD_USER", "MAIL_IDS");
                    AddColumns(oDtMain, typeof(object), "ALERT_DATE", "DUE_DATE");

                    DataTable oDtStages = roDsInput.Tables.Add(INPUT_STAGES);
                    AddColumns(oDtStages, typeof(int), "PROCESS_ID", "STAGE_ID", "APPROVAL_OF_STAGE", "STAGE_TYPE", "IS_FINAL_TRANSMITTAL");
                    AddColumns(oDtStages, typeof(string), "TASK_FOR_NEXT_STAGE", "TASK_FOR_NEXT_STAGE_CC_USER", "ROUTING_COMMENTS");

                    DataTable oDtRes = roDsInput.Tables.Add(INPUT_RESOURCES);
                    AddColumns(oDtRes, typeof(int), "PROCESS_ID", "STAGE_ID", "RESOURCE_TYPE", "SEQUENCE", "CAN_FORWARD");
                    AddColumns(oDtRes, typeof(string), "LOGIN_NAME");
                    AddColumns(oDtRes, typeof(object), "PLAN_DATE");

                    DataTable oDtRobos = roDsInput.Tables.Add(INPUT_ROBOS);
                    AddColumns(oDtRobos, typeof(int), "PROCESS_ID", "OBJECT_ID", "STAGE_ID", "ROBO_ID");
                    AddColumns(oDtRobos, typeof(string), "OBJECT_TYPE");

                    DataTable oDtMail = roDsInput.Tables.Add(INPUT_MAIL);
                    AddColumns(oDtMail, typeof(int), "PROCESS_ID");
                    AddColumns(oDtMail, typeof(string), "MAIL_SUBJECT", "MAIL_CONTENT");
                }
                roDsInput.AcceptChanges();
                rsaMessages = new string[0];
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsaMessages = new string[] { ex.Message };
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetSchema", "cWorkFlow", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        private static void AddColumns(DataTable oDt, Type oType, params string[] saNames)
        {
            foreach (string sName in saNames)
                if (!oDt.Columns.Contains(sName))
                    oDt.Columns.Add(sName, oType);
        }

        /// <summary>
        /// The kind of work an operation does; the operation is read by name.
        /// </summary>
        private static OperationKind KindOf(NucleusEnumerators.WorkFlow.Operations eOperation)
        {
            switch (eOperation.ToString())
            {
                case "SubmitForNext":
                case "WFProcess":
                    return OperationKind.RouteToStages;
                case "Forward":
                    return OperationKind.ForwardOrRoute;
                case "Forward_Bypass":
                    return OperationKind.Bypass;
                case "ActivateBypassDeactivateBypassSetStageimmediateStage":
                    return OperationKind.ActivateImmediate;
                case "ActivateStage":
                    return OperationKind.Activate;
                case "DeactivateStage":
                    return OperationKind.Deactivate;
                case "CompleteTask":
                case "Forward_Approve":
                    return OperationKind.Complete;
                case "Recall":
                    return OperationKind.Recall;
                case "SetRoutingHold":
                    return OperationKind.SetHold;
                case "RemoveRoutingHold":
                    return OperationKind.RemoveHold;
                case "WFPreview":
                    return OperationKind.Preview;
                default:
                    return OperationKind.Resources;
            }
        }

        #endregion

        #region Validate and process

        /// <summary>
        /// Checks every process of the input without changing anything. Each INPUT_MAIN row gets
        /// _PROCESS_STATUS_ (1 ok, -1 refused) and _NUCLEUS_ERROR_MESSAGE_; rsaMessages holds the
        /// refusals (empty when everything can be done).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages)
        {
            return Run(eOperation, ref roDsInput, ref rsaMessages, false);
        }

        /// <summary>
        /// Validates and carries out the operation, one transaction per process (INPUT_MAIN row).
        /// Success when every process was done; otherwise Failure with the refusals in
        /// rsaMessages and in the INPUT_MAIN rows.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus WFProcess(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages)
        {
            return Run(eOperation, ref roDsInput, ref rsaMessages, KindOf(eOperation) != OperationKind.Preview);
        }

        /// <summary>
        /// As WFProcess; the work is done before the call returns.
        /// </summary>
        public void WFProcessAsync(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages, object oUserState)
        {
            WFProcess(eOperation, ref roDsInput, ref rsaMessages);
        }

        /// <summary>
        /// Whether callers should validate before processing: always.
        /// </summary>
        public int ValidateWFBeforeExecution()
        {
            return 1;
        }

        /// <summary>
        /// A message without the tags the server wraps around it.
        /// </summary>
        public string RemoveMessageTag(string sMessage)
        {
            return CNucleusTools.RemoveMessageTag(sMessage);
        }

        private NucleusEnumerators.ReturnCode_Nucleus Run(NucleusEnumerators.WorkFlow.Operations eOperation, ref DataSet roDsInput, ref string[] rsaMessages, bool bExecute)
        {
            List<string> oMessages = new List<string>();
            try
            {
                if (roDsInput == null || !roDsInput.Tables.Contains(INPUT_MAIN) || roDsInput.Tables[INPUT_MAIN].Rows.Count == 0)
                {
                    rsaMessages = new string[] { "No input was given." };
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                }
                OperationKind eKind = KindOf(eOperation);
                DataTable oDtMain = roDsInput.Tables[INPUT_MAIN];
                if (!oDtMain.Columns.Contains(PROCESS_STATUS)) oDtMain.Columns.Add(PROCESS_STATUS, typeof(int));
                if (!oDtMain.Columns.Contains(ERROR_MESSAGE)) oDtMain.Columns.Add(ERROR_MESSAGE, typeof(string));
                if (!oDtMain.Columns.Contains("MAIL_IDS")) oDtMain.Columns.Add("MAIL_IDS", typeof(string));

                foreach (DataRow oDrMain in oDtMain.Rows)
                {
                    if (oDrMain.RowState == DataRowState.Deleted)
                        continue;
                    string sErr = string.Empty;
                    List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                    int iRet = Prepare(eKind, oDrMain, roDsInput, bExecute, oSql, ref sErr);
                    if (iRet == 1 && bExecute)
                        iRet = oData.Execute(oSql, ref sErr);
                    if (iRet == 1)
                    {
                        oDrMain[PROCESS_STATUS] = 1;
                        oDrMain[ERROR_MESSAGE] = string.Empty;
                    }
                    else
                    {
                        if (sErr.Length == 0) sErr = "The operation could not be carried out.";
                        oDrMain[PROCESS_STATUS] = -1;
                        oDrMain[ERROR_MESSAGE] = sErr;
                        oMessages.Add(sErr);
                    }
                    oDrMain["MAIL_IDS"] = string.Empty;
                }
                roDsInput.AcceptChanges();
                rsaMessages = oMessages.ToArray();
                return oMessages.Count == 0 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
            catch (Exception ex)
            {
                oMessages.Add(ex.Message);
                rsaMessages = oMessages.ToArray();
                oTools.ErrorLog(ex.ToString(), ex.Message, bExecute ? "WFProcess" : "ValidateWFProcess", "cWorkFlow", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// Checks one process and, when bExecute, collects its statements in oSql.
        /// </summary>
        private int Prepare(OperationKind eKind, DataRow oDrMain, DataSet oDsInput, bool bExecute, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iProcessId = cNucleusData.ToInt(oDrMain["PROCESS_ID"]);
            DataRow[] oDrStages = Rows(oDsInput, INPUT_STAGES, iProcessId);
            DataRow[] oDrResources = Rows(oDsInput, INPUT_RESOURCES, iProcessId);

            RunState oRun = new RunState();
            if (LoadRun(cNucleusData.ToInt(oDrMain["RUN_ID"]), oRun, ref rsErr) != 1)
                return -1;

            switch (eKind)
            {
                case OperationKind.RouteToStages:
                case OperationKind.Preview:
                    return RouteToStages(oRun, oDrMain, oDrStages, oDrResources, false, bExecute, oSql, ref rsErr);
                case OperationKind.ForwardOrRoute:
                    if (oDrStages.Length > 0)
                        return RouteToStages(oRun, oDrMain, oDrStages, oDrResources, false, bExecute, oSql, ref rsErr);
                    return ForwardToUsers(oRun, oDrMain, oDrResources, bExecute, oSql, ref rsErr);
                case OperationKind.Bypass:
                    return RouteToStages(oRun, oDrMain, oDrStages, oDrResources, true, bExecute, oSql, ref rsErr);
                case OperationKind.ActivateImmediate:
                    return ActivateStages(oRun, oDrMain, oDrStages, oDrResources, true, oSql, ref rsErr);
                case OperationKind.Activate:
                    return ActivateStages(oRun, oDrMain, oDrStages, oDrResources, false, oSql, ref rsErr);
                case OperationKind.Deactivate:
                    return DeactivateStage(oRun, oDrMain, oSql, ref rsErr);
                case OperationKind.Complete:
                    return CompleteStep(oRun, oDrMain, bExecute, oSql, ref rsErr);
                case OperationKind.Recall:
                    return Recall(oRun, oDrMain, oDrStages, oDrResources, oSql, ref rsErr);
                case OperationKind.SetHold:
                    return SetHold(oRun, oDrMain, oSql, ref rsErr);
                case OperationKind.RemoveHold:
                    return RemoveHold(oRun, oDrMain, oSql, ref rsErr);
                default:
                    return ManageResources(oRun, oDrMain, oDrResources, oSql, ref rsErr);
            }
        }

        private static DataRow[] Rows(DataSet oDs, string sTable, int iProcessId)
        {
            if (oDs == null || !oDs.Tables.Contains(sTable))
                return new DataRow[0];
            return oDs.Tables[sTable].Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && cNucleusData.ToInt(r["PROCESS_ID"]) == iProcessId)
                .ToArray();
        }

        #endregion

        #region Run state

        /// <summary>
        /// The run of a process as the database holds it.
        /// </summary>
        private class RunState
        {
            public int iRunId;
            public int iTeamId;
            public int iGuided;
            public int iNextSubId;
            public int iObjectId;
            public string sObjectType;
            public DataTable oDtStages;     // active stages (WF_RUN_STAGE_STATUS, STATUS 0)
            public DataTable oDtOpenSteps;  // open steps (WF_RUN_ROUTING_HISTORY, STATUS 0)
        }

        private int LoadRun(int iRunId, RunState oRun, ref string rsErr)
        {
            DataTable oDt = oData.Table("SELECT RUN_ID, OBJECT_ID, OBJECT_TYPE, WF_TEAM_ID, STATUS, GUIDED_UNGUIDED, ROUTING_SUB_ID FROM WF_RUN WHERE RUN_ID = $1", ref rsErr, iRunId);
            if (oDt == null)
                return -1;
            if (oDt.Rows.Count == 0)
            {
                rsErr = "The workflow run " + iRunId + " does not exist.";
                return -1;
            }
            if (cNucleusData.ToInt(oDt.Rows[0]["STATUS"]) != 0)
            {
                rsErr = "The workflow of this item has already finished.";
                return -1;
            }
            oRun.iRunId = iRunId;
            oRun.iTeamId = cNucleusData.ToInt(oDt.Rows[0]["WF_TEAM_ID"]);
            oRun.iGuided = cNucleusData.ToInt(oDt.Rows[0]["GUIDED_UNGUIDED"]);
            oRun.iObjectId = cNucleusData.ToInt(oDt.Rows[0]["OBJECT_ID"]);
            oRun.sObjectType = cNucleusData.ToStr(oDt.Rows[0]["OBJECT_TYPE"]);

            DataTable oDtMax = oData.Table("SELECT MAX(ROUTING_SUB_ID) AS MAX_SUB_ID FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1", ref rsErr, iRunId);
            if (oDtMax == null)
                return -1;
            int iMax = oDtMax.Rows.Count > 0 ? cNucleusData.ToInt(oDtMax.Rows[0]["MAX_SUB_ID"]) : 0;
            oRun.iNextSubId = Math.Max(Math.Max(1, cNucleusData.ToInt(oDt.Rows[0]["ROUTING_SUB_ID"])), iMax + 1);

            oRun.oDtStages = oData.Table("SELECT ROUTING_ID, STAGE_ID, APPROVAL_OF_STAGE, STAGE_TYPE, IS_HELD, HELD_DATE FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = $1 AND STATUS = 0", ref rsErr, iRunId);
            if (oRun.oDtStages == null)
                return -1;
            oRun.oDtOpenSteps = oData.Table("SELECT ROUTING_ID, ROUTING_SUB_ID, SENT_TO, SENT_TO_STAGE_ID, ROUTE_SUB_TYPE, SEQUENCE, REQUEST, ROUTING_COMMENTS, GUIDED_UNGUIDED FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1 AND STATUS = 0", ref rsErr, iRunId);
            if (oRun.oDtOpenSteps == null)
                return -1;
            return 1;
        }

        private DataRow ActiveStage(RunState oRun, int iRoutingId)
        {
            return oRun.oDtStages.Rows.Cast<DataRow>().FirstOrDefault(r => cNucleusData.ToInt(r["ROUTING_ID"]) == iRoutingId);
        }

        private DataRow ActiveStageById(RunState oRun, int iStageId)
        {
            return oRun.oDtStages.Rows.Cast<DataRow>().FirstOrDefault(r => cNucleusData.ToInt(r["STAGE_ID"]) == iStageId);
        }

        /// <summary>
        /// The logged-in user's open step (ROUTING_ID, ROUTING_SUB_ID) of the run, checked for
        /// what acting on it needs.
        /// </summary>
        private DataRow MyOpenStep(RunState oRun, DataRow oDrMain, bool bAllowClosed, ref string rsErr)
        {
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            int iSubId = cNucleusData.ToInt(oDrMain["ROUTING_SUB_ID"]);
            DataTable oDt = oData.Table("SELECT ROUTING_ID, ROUTING_SUB_ID, STATUS, SENT_TO, SENT_TO_STAGE_ID, ROUTE_SUB_TYPE, SEQUENCE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1" +
                " AND ROUTING_ID = $2 AND ROUTING_SUB_ID = $3", ref rsErr, oRun.iRunId, iRoutingId, iSubId);
            if (oDt == null)
                return null;
            if (oDt.Rows.Count == 0)
            {
                rsErr = "The routing step " + iRoutingId + "/" + iSubId + " of this item was not found.";
                return null;
            }
            DataRow oDr = oDt.Rows[0];
            if (cNucleusData.ToInt(oDr["STATUS"]) != STEP_OPEN && !bAllowClosed)
            {
                rsErr = "This routing step has already been acted on.";
                return null;
            }
            if (!string.Equals(cNucleusData.ToStr(oDr["SENT_TO"]), (oTools.LoginName ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                rsErr = "This routing step is assigned to " + cNucleusData.ToStr(oDr["SENT_TO"]) + ", not to you.";
                return null;
            }
            DataRow oDrStage = ActiveStage(oRun, iRoutingId);
            if (oDrStage != null && cNucleusData.ToInt(oDrStage["IS_HELD"]) == 1)
            {
                rsErr = "The workflow of this item is on hold.";
                return null;
            }
            if (oDrStage != null && cNucleusData.ToInt(oDrStage["APPROVAL_OF_STAGE"]) == APPROVE_SEQUENTIAL && cNucleusData.ToInt(oDr["STATUS"]) == STEP_OPEN)
            {
                int iSeq = cNucleusData.ToInt(oDr["SEQUENCE"]);
                bool bEarlier = oRun.oDtOpenSteps.Rows.Cast<DataRow>().Any(r => cNucleusData.ToInt(r["ROUTING_ID"]) == iRoutingId
                    && cNucleusData.ToInt(r["ROUTE_SUB_TYPE"]) == ROUTE_TASK && cNucleusData.ToInt(r["SEQUENCE"]) < iSeq);
                if (bEarlier)
                {
                    rsErr = "Users earlier in the sequence of this stage have not acted yet.";
                    return null;
                }
            }
            return oDr;
        }

        #endregion

        #region Resources of a process

        /// <summary>
        /// One receiver of a stage.
        /// </summary>
        private class Receiver
        {
            public string sLogin;
            public bool bCc;
            public object oSequence;
            public object oPlanDate;
            public int iCanForward;
        }

        /// <summary>
        /// False, with the reason, when a guided run's team has no stage iStageId.
        /// </summary>
        private bool InTeam(RunState oRun, int iStageId, ref string rsErr)
        {
            if (oRun.iGuided == 1 && TeamStage(oRun, iStageId, ref rsErr) == null)
            {
                rsErr = "Stage " + iStageId + " is not part of the workflow of this item.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The receivers of a stage (StageReceivers) when at least one is a user and all are known,
        /// active users; null with the reason otherwise.
        /// </summary>
        private List<Receiver> CheckedReceivers(RunState oRun, int iStageId, DataRow[] oDrResources, ref string rsErr)
        {
            List<Receiver> oList = new List<Receiver>();
            if (StageReceivers(oRun, iStageId, oDrResources, oList, ref rsErr) != 1)
                return null;
            if (!oList.Any(o => !o.bCc))
            {
                rsErr = "No user was given for stage " + iStageId + ".";
                return null;
            }
            if (CheckUsers(oList.Select(o => o.sLogin), ref rsErr) != 1)
                return null;
            return oList;
        }

        /// <summary>
        /// Receivers of a stage: the input rows for the stage, else the run's stage list, else the
        /// team's stage users.
        /// </summary>
        private int StageReceivers(RunState oRun, int iStageId, DataRow[] oDrResources, List<Receiver> oList, ref string rsErr)
        {
            foreach (DataRow oDr in oDrResources)
            {
                int iResStage = oDr.Table.Columns.Contains("STAGE_ID") ? cNucleusData.ToInt(oDr["STAGE_ID"], iStageId) : iStageId;
                if (iResStage != iStageId) continue;
                string sLogin = cNucleusData.ToStr(oDr["LOGIN_NAME"]);
                if (sLogin.Length == 0) continue;
                bool bCc = cNucleusData.ToInt(oDr["RESOURCE_TYPE"]) == RESOURCE_CC;
                if (oList.Any(o => string.Equals(o.sLogin, sLogin, StringComparison.OrdinalIgnoreCase) && o.bCc == bCc)) continue;
                oList.Add(new Receiver
                {
                    sLogin = sLogin,
                    bCc = bCc,
                    oSequence = oDr.Table.Columns.Contains("SEQUENCE") ? oDr["SEQUENCE"] : DBNull.Value,
                    oPlanDate = oDr.Table.Columns.Contains("PLAN_DATE") ? oDr["PLAN_DATE"] : DBNull.Value
                });
            }
            if (oList.Count > 0)
                return 1;

            DataTable oDt = oData.Table("SELECT LOGIN_NAME, SEQUENCE, PLAN_DATE, 0 AS CC_USER FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2" +
                " UNION ALL SELECT LOGIN_NAME, NULL, NULL, 1 FROM WF_RUN_STAGE_CC_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", ref rsErr, oRun.iRunId, iStageId);
            if (oDt == null) return -1;
            if (oDt.Rows.Count == 0)
            {
                oDt = oData.Table("SELECT LOGIN_NAME, SEQUENCE, NULL AS PLAN_DATE, 0 AS CC_USER FROM WF_TEAM_RES_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2" +
                    " AND LOGIN_NAME IS NOT NULL UNION ALL SELECT LOGIN_NAME, NULL, NULL, 1 FROM WF_TEAM_CC_RES_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", ref rsErr, oRun.iTeamId, iStageId);
                if (oDt == null) return -1;
            }
            foreach (DataRow oDr in oDt.Rows)
            {
                string sLogin = cNucleusData.ToStr(oDr["LOGIN_NAME"]);
                if (sLogin.Length == 0) continue;
                oList.Add(new Receiver { sLogin = sLogin, bCc = cNucleusData.ToInt(oDr["CC_USER"]) == 1, oSequence = oDr["SEQUENCE"], oPlanDate = oDr["PLAN_DATE"] });
            }
            return 1;
        }

        /// <summary>
        /// Refuses logins that are unknown or disabled.
        /// </summary>
        private int CheckUsers(IEnumerable<string> oLogins, ref string rsErr)
        {
            List<string> oNames = oLogins.Where(s => s.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (oNames.Count == 0)
                return 1;
            DataTable oDt = oData.Table("SELECT LOGIN_NAME FROM USER_MSTR WHERE ISNULL(USERDISABLED, 0) = 0 AND LOGIN_NAME = ANY($1)", ref rsErr, (object)oNames.ToArray());
            if (oDt == null)
                return -1;
            foreach (string sName in oNames)
            {
                if (!oDt.Rows.Cast<DataRow>().Any(r => string.Equals(cNucleusData.ToStr(r["LOGIN_NAME"]), sName, StringComparison.OrdinalIgnoreCase)))
                {
                    rsErr = "The user " + sName + " is unknown or disabled.";
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Stage settings of the team: STAGE_TYPE and APPROVAL_OF_STAGE, or null when the stage
        /// is not part of the team (allowed for manual workflows).
        /// </summary>
        private DataRow TeamStage(RunState oRun, int iStageId, ref string rsErr)
        {
            DataTable oDt = oData.Table("SELECT STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", ref rsErr, oRun.iTeamId, iStageId);
            if (oDt == null || oDt.Rows.Count == 0)
                return null;
            return oDt.Rows[0];
        }

        #endregion

        #region Statements

        /// <summary>
        /// Closes the open steps of one stage activation and the activation itself.
        /// </summary>
        private void CloseStage(RunState oRun, int iRoutingId, int iStepStatus, int iResponse, DateTime dtNow, List<KeyValuePair<string, object[]>> oSql)
        {
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = $3" +
                " WHERE RUN_ID = $4 AND ROUTING_ID = $5 AND STATUS = 0", iStepStatus, oData.Text(oTools.LoginName), dtNow, oRun.iRunId, iRoutingId));
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_STAGE_STATUS SET STATUS = 1, CLOSED_ON = $1, RESPONSE = $2" +
                " WHERE RUN_ID = $3 AND ROUTING_ID = $4", dtNow, iResponse, oRun.iRunId, iRoutingId));
        }

        /// <summary>
        /// Activates a stage: a new stage activation, the stage's resource lists and one open step
        /// per receiver (ROUTE_SUB_TYPE 2 for users, 1 for CC users).
        /// </summary>
        private int OpenStage(RunState oRun, int iStageId, DataRow oDrStage, List<Receiver> oReceivers, object oFromStage, int iFromRoutingId, int iFromSubId,
            bool bReplaceLists, DateTime dtNow, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iRoutingId = 0;
            if (oData.NextId("NEXT_ROUT_ID", ref iRoutingId, ref rsErr) != 1)
                return -1;

            int iApproval = APPROVE_ANY, iStageType = 0, iFinal = 0;
            DataRow oDrTeamStage = TeamStage(oRun, iStageId, ref rsErr);
            if (oDrTeamStage != null)
            {
                iApproval = cNucleusData.ToInt(oDrTeamStage["APPROVAL_OF_STAGE"]);
                iStageType = cNucleusData.ToInt(oDrTeamStage["STAGE_TYPE"]);
            }
            string sTask = string.Empty, sTaskCc = string.Empty, sComments = string.Empty;
            if (oDrStage != null)
            {
                DataColumnCollection oCols = oDrStage.Table.Columns;
                if (oCols.Contains("APPROVAL_OF_STAGE") && oDrStage["APPROVAL_OF_STAGE"] != DBNull.Value) iApproval = cNucleusData.ToInt(oDrStage["APPROVAL_OF_STAGE"]);
                if (oCols.Contains("STAGE_TYPE") && oDrStage["STAGE_TYPE"] != DBNull.Value) iStageType = cNucleusData.ToInt(oDrStage["STAGE_TYPE"]);
                if (oCols.Contains("IS_FINAL_TRANSMITTAL")) iFinal = cNucleusData.ToInt(oDrStage["IS_FINAL_TRANSMITTAL"]);
                if (oCols.Contains("TASK_FOR_NEXT_STAGE")) sTask = cNucleusData.ToStr(oDrStage["TASK_FOR_NEXT_STAGE"]);
                if (oCols.Contains("TASK_FOR_NEXT_STAGE_CC_USER")) sTaskCc = cNucleusData.ToStr(oDrStage["TASK_FOR_NEXT_STAGE_CC_USER"]);
                if (oCols.Contains("ROUTING_COMMENTS")) sComments = cNucleusData.ToStr(oDrStage["ROUTING_COMMENTS"]);
            }
            if (sTaskCc.Length == 0) sTaskCc = sTask;

            oSql.Add(cNucleusData.Sql("INSERT INTO WF_RUN_STAGE_STATUS (ROUTING_ID, RUN_ID, STAGE_ID, STATUS, IS_HELD, ACTIVATED_ON, APPROVAL_OF_STAGE, STAGE_TYPE, IS_EXTERNAL, RESPONSE) VALUES (" +
                "$1, $2, $3, 0, 0, $4, $5, $6, $7, 0)", iRoutingId, oRun.iRunId, iStageId, dtNow, iApproval, iStageType, iFinal));
            // The alert of each rule of the configuration mapping on this stage: pending for this run, due PERFORM_TIME hours on.
            oSql.Add(cNucleusData.Sql("INSERT INTO WF_CONFIG_ACTIVE_DETAILS (CONFIG_ACTIVATE_ID, CONFIG_MAP_ID, RUN_ID, STATUS, ACTIVATE_DATE_TIME, LAST_EDITED_BY, LAST_EDITED_ON) " +
                "SELECT (SELECT COALESCE(MAX(CONFIG_ACTIVATE_ID), 0) FROM WF_CONFIG_ACTIVE_DETAILS) + ROW_NUMBER() OVER (ORDER BY CONFIG_MAP_ID), CONFIG_MAP_ID, $1, 0, " +
                "getdate() + COALESCE(PERFORM_TIME, 0) * INTERVAL '1 hour', $4, getdate() FROM WF_CONFIG_MAP_MSTR WHERE WF_TEAM_ID = $2 AND WF_STAGE_ID = $3",
                oRun.iRunId, oRun.iTeamId, iStageId, oData.Text(oTools.LoginName)));
            if (bReplaceLists)
            {
                oSql.Add(cNucleusData.Sql("DELETE FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", oRun.iRunId, iStageId));
                oSql.Add(cNucleusData.Sql("DELETE FROM WF_RUN_STAGE_CC_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", oRun.iRunId, iStageId));
            }
            object oFrom = oFromStage == null ? (object)DBNull.Value : cNucleusData.ToInt(oFromStage);
            foreach (Receiver oRec in oReceivers)
            {
                string sLogin = oData.Text(oRec.sLogin);
                object oSeq = (oRec.oSequence == null || oRec.oSequence == DBNull.Value || cNucleusData.ToStr(oRec.oSequence).Length == 0) ? (object)DBNull.Value : cNucleusData.ToInt(oRec.oSequence);
                if (bReplaceLists)
                {
                    if (oRec.bCc)
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_RUN_STAGE_CC_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME) VALUES ($1, $2, $3)", oRun.iRunId, iStageId, sLogin));
                    else
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, PLAN_DATE, LOCK_SEQUENCE, SEND_MAIL) VALUES (" +
                            "$1, $2, $3, $4, $5, 0, 1)", oRun.iRunId, iStageId, sLogin, oSeq, cNucleusData.DateOrNull(oRec.oPlanDate)));
                }
                oSql.Add(StepInsert(oRun, iRoutingId, oRun.iNextSubId++, oRun.iGuided, oFrom, iStageId, oRec.sLogin, oRec.bCc ? ROUTE_CC : ROUTE_TASK,
                    sComments, oRec.bCc ? sTaskCc : sTask, oSeq, oRec.oPlanDate, DBNull.Value, iFromRoutingId, iFromSubId, 0, dtNow));
            }
            return 1;
        }

        /// <summary>
        /// INSERT of one open routing step.
        /// </summary>
        private KeyValuePair<string, object[]> StepInsert(RunState oRun, int iRoutingId, int iSubId, int iGuided, object oFromStage, int iStageId, string sLogin, int iRouteType,
            string sComments, string sRequest, object oSequence, object oPlanDate, object oDueDate, int iFromRoutingId, int iFromSubId, int iUserAccess, DateTime dtNow)
        {
            return cNucleusData.Sql("INSERT INTO WF_RUN_ROUTING_HISTORY (ROUTING_ID, ROUTING_SUB_ID, RUN_ID, GUIDED_UNGUIDED, SENT_BY, SENT_DATE, FROM_STAGE_ID, SENT_TO_STAGE_ID, SENT_TO, STATUS, " +
                "PROGRESS_MODE, ROUTING_COMMENTS, RESPONSE, USR_ACCESS, REQUEST, SEQUENCE, PLAN_DATE, DUE_DATE, ROUTE_SUB_TYPE, FROM_ROUTING_ID, FROM_ROUTING_SUB_ID, " +
                "IS_READ, PROGRESS_AND_CLOSURE, LAST_EDITED_BY, LAST_EDITED_ON) VALUES (" +
                "$1, $2, $3, $4, $5, $6, $7, $8, $9, 0, 0, $10, 0, $11, $12, $13, $14, $15, $16, $17, $18, 0, 0, $5, $6)",
                iRoutingId, iSubId, oRun.iRunId, iGuided, oData.Text(oTools.LoginName), dtNow, oFromStage, iStageId, oData.Text(sLogin), oData.Text(sComments), iUserAccess,
                oData.Text(sRequest), oSequence, cNucleusData.DateOrNull(oPlanDate), cNucleusData.DateOrNull(oDueDate), iRouteType,
                iFromRoutingId > 0 ? (object)iFromRoutingId : DBNull.Value, iFromRoutingId > 0 ? (object)iFromSubId : DBNull.Value);
        }

        private void SaveRunCounter(RunState oRun, DateTime dtNow, List<KeyValuePair<string, object[]>> oSql)
        {
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN SET ROUTING_SUB_ID = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = $3 WHERE RUN_ID = $4",
                oRun.iNextSubId, oData.Text(oTools.LoginName), dtNow, oRun.iRunId));
        }

        #endregion

        #region Operations

        /// <summary>
        /// Sends the item on from the user's step to the stages of INPUT_STAGES (SubmitForNext,
        /// bulk route, bypass). The step is closed; the stage is closed once its approval rule
        /// is met (any user, or the last of all / sequential users), and each next stage is
        /// activated with its receivers. A bypass closes every active stage of the run.
        /// </summary>
        private int RouteToStages(RunState oRun, DataRow oDrMain, DataRow[] oDrStages, DataRow[] oDrResources, bool bBypass, bool bExecute, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            DataRow oDrStep = MyOpenStep(oRun, oDrMain, false, ref rsErr);
            if (oDrStep == null)
                return -1;
            if (oDrStages.Length == 0)
            {
                rsErr = "No next stage was given.";
                return -1;
            }
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            int iSubId = cNucleusData.ToInt(oDrMain["ROUTING_SUB_ID"]);
            int iCurrentStage = cNucleusData.ToInt(oDrStep["SENT_TO_STAGE_ID"]);

            Dictionary<int, List<Receiver>> oReceivers = new Dictionary<int, List<Receiver>>();
            foreach (DataRow oDrStage in oDrStages)
            {
                int iStageId = cNucleusData.ToInt(oDrStage["STAGE_ID"]);
                if (oReceivers.ContainsKey(iStageId)) continue;
                if (!InTeam(oRun, iStageId, ref rsErr))
                    return -1;
                DataRow oDrActive = ActiveStageById(oRun, iStageId);
                if (oDrActive != null && (cNucleusData.ToInt(oDrActive["ROUTING_ID"]) != iRoutingId || iStageId != iCurrentStage) && !bBypass)
                {
                    rsErr = "Stage " + iStageId + " is already active.";
                    return -1;
                }
                List<Receiver> oList = CheckedReceivers(oRun, iStageId, oDrResources, ref rsErr);
                if (oList == null)
                    return -1;
                oReceivers.Add(iStageId, oList);
            }
            if (!bExecute)
                return 1;

            DateTime dtNow = oData.Now();
            int iResponse = oDrMain.Table.Columns.Contains("RESPONSE_ID") ? cNucleusData.ToInt(oDrMain["RESPONSE_ID"]) : 0;
            string sComments = cNucleusData.ToStr(oDrMain["ROUTING_COMMENTS"]);
            if (sComments.Length == 0)
            {
                DataRow oDrFirst = oDrStages[0];
                if (oDrFirst.Table.Columns.Contains("ROUTING_COMMENTS")) sComments = cNucleusData.ToStr(oDrFirst["ROUTING_COMMENTS"]);
            }
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, RESPONSE = $2, RECEIVERS_COMMENTS = $3" +
                ", LAST_EDITED_BY = $4, LAST_EDITED_ON = $5" +
                " WHERE RUN_ID = $6 AND ROUTING_ID = $7 AND ROUTING_SUB_ID = $8", STEP_DONE, iResponse, oData.Text(sComments),
                oData.Text(oTools.LoginName), dtNow, oRun.iRunId, iRoutingId, iSubId));

            if (bBypass)
            {
                foreach (DataRow oDrActive in oRun.oDtStages.Rows)
                    CloseStage(oRun, cNucleusData.ToInt(oDrActive["ROUTING_ID"]), STEP_DONE, iResponse, dtNow, oSql);
            }
            else if (!StageStillWaits(oRun, iRoutingId, iSubId))
            {
                CloseStage(oRun, iRoutingId, STEP_DONE, iResponse, dtNow, oSql);
            }
            else
            {
                // Other users of the stage still have to act: only this user's step is closed.
                return 1;
            }

            foreach (DataRow oDrStage in oDrStages)
            {
                int iStageId = cNucleusData.ToInt(oDrStage["STAGE_ID"]);
                if (!oReceivers.ContainsKey(iStageId)) continue;
                if (OpenStage(oRun, iStageId, oDrStage, oReceivers[iStageId], iCurrentStage, iRoutingId, iSubId, true, dtNow, oSql, ref rsErr) != 1)
                    return -1;
                oReceivers.Remove(iStageId);
            }
            SaveRunCounter(oRun, dtNow, oSql);
            return 1;
        }

        /// <summary>
        /// True when the stage of iRoutingId waits for other users: approval by all or in
        /// sequence, with open task steps of other users left.
        /// </summary>
        private bool StageStillWaits(RunState oRun, int iRoutingId, int iSubId)
        {
            DataRow oDrStage = ActiveStage(oRun, iRoutingId);
            if (oDrStage == null || cNucleusData.ToInt(oDrStage["APPROVAL_OF_STAGE"]) == APPROVE_ANY)
                return false;
            return oRun.oDtOpenSteps.Rows.Cast<DataRow>().Any(r => cNucleusData.ToInt(r["ROUTING_ID"]) == iRoutingId
                && cNucleusData.ToInt(r["ROUTING_SUB_ID"]) != iSubId && cNucleusData.ToInt(r["ROUTE_SUB_TYPE"]) == ROUTE_TASK);
        }

        /// <summary>
        /// Forwards the user's step to other users (ROUTE_SUB_TYPE 0, GUIDED_UNGUIDED 0) in the same
        /// stage; the user's own step stays open. Users who already hold an open step of the run
        /// are left out.
        /// </summary>
        private int ForwardToUsers(RunState oRun, DataRow oDrMain, DataRow[] oDrResources, bool bExecute, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            DataRow oDrStep = MyOpenStep(oRun, oDrMain, false, ref rsErr);
            if (oDrStep == null)
                return -1;
            List<DataRow> oTargets = new List<DataRow>();
            foreach (DataRow oDr in oDrResources)
            {
                string sLogin = cNucleusData.ToStr(oDr["LOGIN_NAME"]);
                if (sLogin.Length == 0) continue;
                bool bHolds = oRun.oDtOpenSteps.Rows.Cast<DataRow>().Any(r => string.Equals(cNucleusData.ToStr(r["SENT_TO"]), sLogin, StringComparison.OrdinalIgnoreCase));
                if (bHolds || oTargets.Any(r => string.Equals(cNucleusData.ToStr(r["LOGIN_NAME"]), sLogin, StringComparison.OrdinalIgnoreCase))) continue;
                oTargets.Add(oDr);
            }
            if (oTargets.Count == 0)
            {
                rsErr = oDrResources.Length == 0 ? "No user was given to forward to." : "The item is already in the workspace of every chosen user.";
                return -1;
            }
            if (CheckUsers(oTargets.Select(r => cNucleusData.ToStr(r["LOGIN_NAME"])), ref rsErr) != 1)
                return -1;
            if (!bExecute)
                return 1;

            DateTime dtNow = oData.Now();
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            int iSubId = cNucleusData.ToInt(oDrMain["ROUTING_SUB_ID"]);
            int iStageId = cNucleusData.ToInt(oDrStep["SENT_TO_STAGE_ID"]);
            DataColumnCollection oCols = oDrMain.Table.Columns;
            string sTask = oCols.Contains("TASK_FOR_FORWARD_USER") ? cNucleusData.ToStr(oDrMain["TASK_FOR_FORWARD_USER"]) : string.Empty;
            object oDue = oCols.Contains("DUE_DATE") ? oDrMain["DUE_DATE"] : DBNull.Value;
            foreach (DataRow oDr in oTargets)
            {
                int iCanForward = oDr.Table.Columns.Contains("CAN_FORWARD") ? cNucleusData.ToInt(oDr["CAN_FORWARD"], 1) : 1;
                object oPlan = oDr.Table.Columns.Contains("PLAN_DATE") ? oDr["PLAN_DATE"] : DBNull.Value;
                oSql.Add(StepInsert(oRun, iRoutingId, oRun.iNextSubId++, 0, iStageId, iStageId, cNucleusData.ToStr(oDr["LOGIN_NAME"]),
                    ROUTE_FORWARD, cNucleusData.ToStr(oDrMain["ROUTING_COMMENTS"]), sTask, DBNull.Value, oPlan, oDue, iRoutingId, iSubId, iCanForward, dtNow));
            }
            if (oCols.Contains("ALERT_DATE") && cNucleusData.DateOrNull(oDrMain["ALERT_DATE"]) != DBNull.Value)
                oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_STAGE_STATUS SET ALERT_DATE = $1 WHERE RUN_ID = $2 AND ROUTING_ID = $3", cNucleusData.DateOrNull(oDrMain["ALERT_DATE"]), oRun.iRunId, iRoutingId));
            SaveRunCounter(oRun, dtNow, oSql);
            return 1;
        }

        /// <summary>
        /// Completes (approves) the user's step. The stage closes once its approval rule is met;
        /// when no stage of the run is left active, the run is finished (WF_RUN.STATUS 1). With
        /// NEED_RELEASED_OBJECT 1 the step may already have been closed by the release.
        /// </summary>
        private int CompleteStep(RunState oRun, DataRow oDrMain, bool bExecute, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            bool bReleased = bExecute && oDrMain.Table.Columns.Contains("NEED_RELEASED_OBJECT") && cNucleusData.ToInt(oDrMain["NEED_RELEASED_OBJECT"]) == 1;
            DataRow oDrStep = MyOpenStep(oRun, oDrMain, bReleased, ref rsErr);
            if (oDrStep == null)
                return -1;
            if (!bExecute)
                return 1;

            DateTime dtNow = oData.Now();
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            int iSubId = cNucleusData.ToInt(oDrMain["ROUTING_SUB_ID"]);
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, RECEIVERS_COMMENTS = $2" +
                ", LAST_EDITED_BY = $3, LAST_EDITED_ON = $4" +
                " WHERE RUN_ID = $5 AND ROUTING_ID = $6 AND ROUTING_SUB_ID = $7 AND STATUS = 0", STEP_DONE, oData.Text(oDrMain["ROUTING_COMMENTS"]),
                oData.Text(oTools.LoginName), dtNow, oRun.iRunId, iRoutingId, iSubId));
            if (StageStillWaits(oRun, iRoutingId, iSubId))
                return 1;
            CloseStage(oRun, iRoutingId, STEP_DONE, 0, dtNow, oSql);
            bool bOtherActive = oRun.oDtStages.Rows.Cast<DataRow>().Any(r => cNucleusData.ToInt(r["ROUTING_ID"]) != iRoutingId);
            if (!bOtherActive)
            {
                oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = $3" +
                    " WHERE RUN_ID = $4 AND STATUS = 0", STEP_DONE, oData.Text(oTools.LoginName), dtNow, oRun.iRunId));
                oSql.Add(cNucleusData.Sql("UPDATE WF_RUN SET STATUS = 1, LAST_EDITED_BY = $1, LAST_EDITED_ON = $2 WHERE RUN_ID = $3", oData.Text(oTools.LoginName), dtNow, oRun.iRunId));
            }
            return 1;
        }

        /// <summary>
        /// Takes the item back to the stages of INPUT_STAGES: every active stage and its open
        /// steps are closed as recalled (STATUS 2), then the stages are activated again.
        /// </summary>
        private int Recall(RunState oRun, DataRow oDrMain, DataRow[] oDrStages, DataRow[] oDrResources, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            if (oRun.oDtStages.Rows.Count == 0)
            {
                rsErr = "Nothing of this item is open to be recalled.";
                return -1;
            }
            if (oDrStages.Length == 0)
            {
                rsErr = "No stage was given to recall the item to.";
                return -1;
            }
            int iFromRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            int iFromSubId = cNucleusData.ToInt(oDrMain["ROUTING_SUB_ID"]);
            Dictionary<int, List<Receiver>> oReceivers = new Dictionary<int, List<Receiver>>();
            foreach (DataRow oDrStage in oDrStages)
            {
                int iStageId = cNucleusData.ToInt(oDrStage["STAGE_ID"]);
                if (oReceivers.ContainsKey(iStageId)) continue;
                if (!InTeam(oRun, iStageId, ref rsErr))
                    return -1;
                List<Receiver> oList = CheckedReceivers(oRun, iStageId, oDrResources, ref rsErr);
                if (oList == null)
                    return -1;
                oReceivers.Add(iStageId, oList);
            }
            DateTime dtNow = oData.Now();
            object oFromStage = null;
            if (oRun.oDtStages.Rows.Count > 0)
                oFromStage = oRun.oDtStages.Rows[0]["STAGE_ID"];
            foreach (DataRow oDrActive in oRun.oDtStages.Rows)
                CloseStage(oRun, cNucleusData.ToInt(oDrActive["ROUTING_ID"]), STEP_RECALLED, 0, dtNow, oSql);
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = $1, LAST_EDITED_BY = $2, LAST_EDITED_ON = $3" +
                " WHERE RUN_ID = $4 AND STATUS = 0", STEP_RECALLED, oData.Text(oTools.LoginName), dtNow, oRun.iRunId));
            foreach (DataRow oDrStage in oDrStages)
            {
                int iStageId = cNucleusData.ToInt(oDrStage["STAGE_ID"]);
                if (!oReceivers.ContainsKey(iStageId)) continue;
                if (OpenStage(oRun, iStageId, oDrStage, oReceivers[iStageId], oFromStage, iFromRoutingId, iFromSubId, true, dtNow, oSql, ref rsErr) != 1)
                    return -1;
                oReceivers.Remove(iStageId);
            }
            SaveRunCounter(oRun, dtNow, oSql);
            return 1;
        }

        /// <summary>
        /// Activates the stage of INPUT_MAIN.STAGE_ID with its receivers. bImmediate makes it the
        /// only active stage (the other active stages are closed first).
        /// </summary>
        private int ActivateStages(RunState oRun, DataRow oDrMain, DataRow[] oDrStages, DataRow[] oDrResources, bool bImmediate, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iStageId = cNucleusData.ToInt(oDrMain["STAGE_ID"]);
            if (iStageId <= 0 && oDrStages.Length > 0)
                iStageId = cNucleusData.ToInt(oDrStages[0]["STAGE_ID"]);
            if (iStageId <= 0)
            {
                rsErr = "No stage was given to activate.";
                return -1;
            }
            if (!InTeam(oRun, iStageId, ref rsErr))
                return -1;
            if (!bImmediate && ActiveStageById(oRun, iStageId) != null)
            {
                rsErr = "Stage " + iStageId + " is already active.";
                return -1;
            }
            List<Receiver> oList = CheckedReceivers(oRun, iStageId, oDrResources, ref rsErr);
            if (oList == null)
                return -1;

            DateTime dtNow = oData.Now();
            object oFromStage = null;
            if (oRun.oDtStages.Rows.Count > 0)
                oFromStage = oRun.oDtStages.Rows[0]["STAGE_ID"];
            if (bImmediate)
            {
                foreach (DataRow oDrActive in oRun.oDtStages.Rows)
                    CloseStage(oRun, cNucleusData.ToInt(oDrActive["ROUTING_ID"]), STEP_DONE, 0, dtNow, oSql);
            }
            DataRow oDrStage = oDrStages.FirstOrDefault(r => cNucleusData.ToInt(r["STAGE_ID"]) == iStageId);
            if (OpenStage(oRun, iStageId, oDrStage, oList, oFromStage, 0, 0, true, dtNow, oSql, ref rsErr) != 1)
                return -1;
            SaveRunCounter(oRun, dtNow, oSql);
            return 1;
        }

        /// <summary>
        /// Deactivates an active stage of the run: its open steps and the activation are closed.
        /// The last active stage of a run is not deactivated.
        /// </summary>
        private int DeactivateStage(RunState oRun, DataRow oDrMain, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iStageId = cNucleusData.ToInt(oDrMain["STAGE_ID"]);
            DataRow oDrActive = ActiveStageById(oRun, iStageId);
            if (oDrActive == null)
            {
                rsErr = "Stage " + iStageId + " is not active.";
                return -1;
            }
            if (oRun.oDtStages.Rows.Count < 2)
            {
                rsErr = "The only active stage of a workflow cannot be deactivated.";
                return -1;
            }
            CloseStage(oRun, cNucleusData.ToInt(oDrActive["ROUTING_ID"]), STEP_DONE, 0, oData.Now(), oSql);
            return 1;
        }

        /// <summary>
        /// Puts the stage of the step on hold (WF_RUN_STAGE_STATUS.IS_HELD 1, HELD_BY, HELD_DATE);
        /// the open steps keep the hold time and comment.
        /// </summary>
        private int SetHold(RunState oRun, DataRow oDrMain, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            DataRow oDrStage = ActiveStage(oRun, iRoutingId);
            if (oDrStage == null)
            {
                rsErr = "The stage of this step is no longer active.";
                return -1;
            }
            if (cNucleusData.ToInt(oDrStage["IS_HELD"]) == 1)
            {
                rsErr = "The workflow of this item is already on hold.";
                return -1;
            }
            DateTime dtNow = oData.Now();
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_STAGE_STATUS SET IS_HELD = 1, HELD_BY = $1, HELD_DATE = $2" +
                " WHERE RUN_ID = $3 AND ROUTING_ID = $4", oData.Text(oTools.LoginName), dtNow, oRun.iRunId, iRoutingId));
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET HELD_ON = $1, HELD_DETAILS = $2" +
                " WHERE RUN_ID = $3 AND ROUTING_ID = $4 AND STATUS = 0", dtNow, oData.Text(oDrMain["ROUTING_COMMENTS"]), oRun.iRunId, iRoutingId));
            return 1;
        }

        /// <summary>
        /// Releases the hold of the step's stage; the minutes held are added to HOLD_DURATION of
        /// the open steps.
        /// </summary>
        private int RemoveHold(RunState oRun, DataRow oDrMain, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            int iRoutingId = cNucleusData.ToInt(oDrMain["ROUTING_ID"]);
            DataRow oDrStage = ActiveStage(oRun, iRoutingId);
            if (oDrStage == null)
            {
                rsErr = "The stage of this step is no longer active.";
                return -1;
            }
            if (cNucleusData.ToInt(oDrStage["IS_HELD"]) != 1)
            {
                rsErr = "The workflow of this item is not on hold.";
                return -1;
            }
            decimal dMinutes = 0;
            DateTime dtHeld;
            if (cNucleusData.TryDate(oDrStage["HELD_DATE"], out dtHeld))
                dMinutes = Math.Max(0, (decimal)Math.Round((DateTime.Now - dtHeld).TotalMinutes, 2));
            DateTime dtNow = oData.Now();
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_STAGE_STATUS SET IS_HELD = 0, HELD_BY = NULL, HELD_DATE = NULL WHERE RUN_ID = $1 AND ROUTING_ID = $2", oRun.iRunId, iRoutingId));
            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET HOLD_DURATION = ISNULL(HOLD_DURATION, 0) + $1" +
                ", HELD_ON = NULL, LAST_EDITED_BY = $2, LAST_EDITED_ON = $3" +
                " WHERE RUN_ID = $4 AND ROUTING_ID = $5 AND STATUS = 0", dMinutes, oData.Text(oTools.LoginName), dtNow, oRun.iRunId, iRoutingId));
            return 1;
        }

        /// <summary>
        /// Adds, updates and removes users (RESOURCE_TYPE 2) and CC users (1) of a stage of the run
        /// (ADD_UPDATE_DELETE_REOPEN 2 removes, 1 updates a user already there, anything else
        /// adds). On an active stage the users also get, change or lose their open step; a stage
        /// keeps at least one user.
        /// </summary>
        private int ManageResources(RunState oRun, DataRow oDrMain, DataRow[] oDrResources, List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            if (oDrResources.Length == 0)
            {
                rsErr = "No resource was given.";
                return -1;
            }
            int iMainStage = cNucleusData.ToInt(oDrMain["STAGE_ID"]);
            string sComments = cNucleusData.ToStr(oDrMain["ROUTING_COMMENTS"]);
            DateTime dtNow = oData.Now();
            var oByStage = oDrResources.GroupBy(r => (r.Table.Columns.Contains("STAGE_ID") && cNucleusData.ToInt(r["STAGE_ID"]) > 0) ? cNucleusData.ToInt(r["STAGE_ID"]) : iMainStage);
            foreach (var oGroup in oByStage)
            {
                int iStageId = oGroup.Key;
                if (iStageId <= 0)
                {
                    rsErr = "No stage was given for the resources.";
                    return -1;
                }
                DataTable oDtUsers = oData.Table("SELECT LOGIN_NAME FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", ref rsErr, oRun.iRunId, iStageId);
                DataTable oDtCc = oData.Table("SELECT LOGIN_NAME FROM WF_RUN_STAGE_CC_RES_LIST WHERE RUN_ID = $1 AND STAGE_ID = $2", ref rsErr, oRun.iRunId, iStageId);
                if (oDtUsers == null || oDtCc == null)
                    return -1;
                HashSet<string> oUsers = new HashSet<string>(oDtUsers.Rows.Cast<DataRow>().Select(r => cNucleusData.ToStr(r["LOGIN_NAME"])), StringComparer.OrdinalIgnoreCase);
                HashSet<string> oCcUsers = new HashSet<string>(oDtCc.Rows.Cast<DataRow>().Select(r => cNucleusData.ToStr(r["LOGIN_NAME"])), StringComparer.OrdinalIgnoreCase);
                DataRow oDrActive = ActiveStageById(oRun, iStageId);
                int iRoutingId = oDrActive == null ? 0 : cNucleusData.ToInt(oDrActive["ROUTING_ID"]);
                List<DataRow> oStageSteps = oRun.oDtOpenSteps.Rows.Cast<DataRow>().Where(r => iRoutingId > 0 && cNucleusData.ToInt(r["ROUTING_ID"]) == iRoutingId).ToList();
                foreach (DataRow oDrStep in oStageSteps)
                    if (cNucleusData.ToInt(oDrStep["ROUTE_SUB_TYPE"]) == ROUTE_TASK)
                        oUsers.Add(cNucleusData.ToStr(oDrStep["SENT_TO"]));
                string sRequest = oStageSteps.Count > 0 ? cNucleusData.ToStr(oStageSteps[0]["REQUEST"]) : sComments;

                List<string> oAdded = new List<string>();
                foreach (DataRow oDr in oGroup)
                {
                    string sLogin = cNucleusData.ToStr(oDr["LOGIN_NAME"]);
                    if (sLogin.Length == 0) continue;
                    bool bCc = cNucleusData.ToInt(oDr["RESOURCE_TYPE"]) == RESOURCE_CC;
                    bool bDelete = cNucleusData.ToInt(oDr["ADD_UPDATE_DELETE_REOPEN"]) == RESOURCE_DELETE;
                    HashSet<string> oSet = bCc ? oCcUsers : oUsers;
                    string sUser = oData.Text(sLogin);
                    if (bDelete)
                    {
                        if (!oSet.Contains(sLogin))
                        {
                            rsErr = "The user " + sLogin + " is not a " + (bCc ? "CC user" : "user") + " of stage " + iStageId + ".";
                            return -1;
                        }
                        oSet.Remove(sLogin);
                        oSql.Add(cNucleusData.Sql("DELETE FROM " + (bCc ? "WF_RUN_STAGE_CC_RES_LIST" : "WF_RUN_STAGE_RES_LIST") + " WHERE RUN_ID = $1 AND STAGE_ID = $2 AND LOGIN_NAME = $3", oRun.iRunId, iStageId, sUser));
                        if (iRoutingId > 0)
                        {
                            int iSubId = oDr.Table.Columns.Contains("ROUTING_SUB_ID") ? cNucleusData.ToInt(oDr["ROUTING_SUB_ID"]) : 0;
                            oSql.Add(cNucleusData.Sql("DELETE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1 AND ROUTING_ID = $2 AND STATUS = 0 AND ROUTE_SUB_TYPE = $3" +
                                (iSubId > 0 ? " AND ROUTING_SUB_ID = $4" : " AND SENT_TO = $4"), oRun.iRunId, iRoutingId, bCc ? ROUTE_CC : ROUTE_TASK, iSubId > 0 ? (object)iSubId : sUser));
                        }
                        continue;
                    }
                    object oSeq = oDr.Table.Columns.Contains("SEQUENCE") ? oDr["SEQUENCE"] : DBNull.Value;
                    object oSeqValue = cNucleusData.ToStr(oSeq).Length == 0 ? (object)DBNull.Value : cNucleusData.ToInt(oSeq);
                    object oPlan = oDr.Table.Columns.Contains("PLAN_DATE") ? oDr["PLAN_DATE"] : DBNull.Value;
                    if (oSet.Contains(sLogin))
                    {
                        // An update of a user of the stage gives it, and its open step, the sequence
                        // and plan date sent.
                        if (!bCc && cNucleusData.ToInt(oDr["ADD_UPDATE_DELETE_REOPEN"]) == RESOURCE_UPDATE)
                        {
                            oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_STAGE_RES_LIST SET SEQUENCE = $1, PLAN_DATE = $2 WHERE RUN_ID = $3 AND STAGE_ID = $4 AND LOGIN_NAME = $5",
                                oSeqValue, cNucleusData.DateOrNull(oPlan), oRun.iRunId, iStageId, sUser));
                            if (iRoutingId > 0)
                                oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET SEQUENCE = $1, PLAN_DATE = $2 WHERE RUN_ID = $3 AND ROUTING_ID = $4 AND STATUS = 0" +
                                    " AND ROUTE_SUB_TYPE = $5 AND SENT_TO = $6", oSeqValue, cNucleusData.DateOrNull(oPlan), oRun.iRunId, iRoutingId, ROUTE_TASK, sUser));
                        }
                        continue;
                    }
                    oSet.Add(sLogin);
                    oAdded.Add(sLogin);
                    if (bCc)
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_RUN_STAGE_CC_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME) VALUES ($1, $2, $3)", oRun.iRunId, iStageId, sUser));
                    else
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, PLAN_DATE, LOCK_SEQUENCE, SEND_MAIL) VALUES (" +
                            "$1, $2, $3, $4, $5, 0, 1)", oRun.iRunId, iStageId, sUser, oSeqValue, cNucleusData.DateOrNull(oPlan)));
                    if (iRoutingId > 0)
                    {
                        oSql.Add(StepInsert(oRun, iRoutingId, oRun.iNextSubId, oRun.iGuided, DBNull.Value, iStageId, sLogin, bCc ? ROUTE_CC : ROUTE_TASK, sComments, sRequest, oSeqValue, oPlan, DBNull.Value, 0, 0, 0, dtNow));
                        oSql.Add(cNucleusData.Sql("UPDATE WF_RUN_ROUTING_HISTORY SET REASSIGN_DETAILS = $1" +
                            " WHERE RUN_ID = $2 AND ROUTING_ID = $3 AND ROUTING_SUB_ID = $4", oData.Text("Assigned by " + oTools.LoginName), oRun.iRunId, iRoutingId, oRun.iNextSubId));
                        oRun.iNextSubId++;
                    }
                }
                if (CheckUsers(oAdded, ref rsErr) != 1)
                    return -1;
                if (oUsers.Count == 0 && (iRoutingId > 0 || oDtUsers.Rows.Count > 0))
                {
                    rsErr = "Stage " + iStageId + " must keep at least one user.";
                    return -1;
                }
            }
            SaveRunCounter(oRun, dtNow, oSql);
            return 1;
        }

        #endregion

        #region Robots

        /// <summary>
        /// Robot steps set for a stage of the team. This database keeps no robot settings, so
        /// there are none: NoRecord with an empty id list.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus IsRobosAvailable(int iRunId, int iTeamId, int iStageId, NucleusEnumerators.WorkFlow.RobosActivateOn eActivateOn, ref int[] riaRoboIds, ref string[] rsaMessages)
        {
            riaRoboIds = new int[0];
            rsaMessages = new string[0];
            return NucleusEnumerators.ReturnCode_Nucleus.NoRecord;
        }

        /// <summary>
        /// Robot steps of the processed stage rows (ROBOS_IDS column, left empty: this database
        /// keeps no robot settings).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus IsRobosAvailable(ref DataSet roDsProcessed, ref string[] rsaMessages)
        {
            rsaMessages = new string[0];
            if (roDsProcessed != null && roDsProcessed.Tables.Count > 0 && !roDsProcessed.Tables[0].Columns.Contains("ROBOS_IDS"))
                roDsProcessed.Tables[0].Columns.Add("ROBOS_IDS", typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.NoRecord;
        }

        #endregion

        #region Routing messages

        /// <summary>
        /// Input of GetRoutingMessages: one INPUT_MAIN row per message asked for.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaRoutingMessages(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add(INPUT_MAIN);
            AddColumns(oDt, typeof(int), "PROCESS_ID", "OBJECT_ID", "OBJECT_TYPE", "WF_TEAM_ID", "OPERATION", "SOURCE_STAGE_ID", "DESTINATION_STAGE_ID",
                "RESPONSE", "OBJECT_COUNT", "ROUTING_ID", "ROUTING_SUB_ID");
            AddColumns(oDt, typeof(string), "MESSAGE");
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Subject and message of the mail mapping of each INPUT_MAIN row (team, source and
        /// destination stage). The answer replaces the input: one table with ROUTE_SUBJECT,
        /// ROUTE_MESSAGE and MESSAGE per row.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetRoutingMessages(ref DataSet roDsInput, ref string rsErr)
        {
            return RoutingMessages(ref roDsInput, false, ref rsErr);
        }

        /// <summary>
        /// Input of GetRoutingMessagesBulk: INPUT_MAIN (the route) and INPUT_OBJECTS (the items).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaRoutingMessagesBulk(ref DataSet roDsInput, ref string rsErr)
        {
            GetSchemaRoutingMessages(ref roDsInput, ref rsErr);
            DataTable oDt = roDsInput.Tables.Add(INPUT_OBJECTS);
            AddColumns(oDt, typeof(int), "PROCESS_ID", "OBJECT_ID", "ROUTING_ID", "ROUTING_SUB_ID");
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// As GetRoutingMessages for a bulk route; the bulk subject and message are used when the
        /// mapping has them.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetRoutingMessagesBulk(ref DataSet roDsInput, ref string rsErr)
        {
            return RoutingMessages(ref roDsInput, true, ref rsErr);
        }

        private NucleusEnumerators.ReturnCode_Nucleus RoutingMessages(ref DataSet roDsInput, bool bBulk, ref string rsErr)
        {
            try
            {
                DataSet oDsOut = new DataSet("OUTPUT");
                DataTable oDtOut = oDsOut.Tables.Add("OUTPUT_MAIN");
                AddColumns(oDtOut, typeof(int), "PROCESS_ID");
                AddColumns(oDtOut, typeof(string), "ROUTE_SUBJECT", "ROUTE_MESSAGE", "MESSAGE");
                foreach (DataRow oDr in roDsInput.Tables[INPUT_MAIN].Rows)
                {
                    string sSql = "SELECT SUBJECT, MESSAGE, SUBJECT_BULK, MESSAGE_BULK, RESPONSE FROM WF_TEAM_MAIL_MAPPING_DTLS WHERE WF_TEAM_ID = $1" +
                        " AND SOURCE_STAGE_ID = $2 AND DESTINATION_STAGE_ID = $3";
                    if (cNucleusData.ToStr(oDr["RESPONSE"]).Length > 0)
                        sSql += " AND ISNULL(RESPONSE, 0) = $4";
                    DataTable oDt = oData.Table(sSql, ref rsErr, cNucleusData.ToInt(oDr["WF_TEAM_ID"]), cNucleusData.ToInt(oDr["SOURCE_STAGE_ID"]),
                        cNucleusData.ToInt(oDr["DESTINATION_STAGE_ID"]), cNucleusData.ToInt(oDr["RESPONSE"]));
                    if (oDt == null)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    DataRow oDrOut = oDtOut.NewRow();
                    oDrOut["PROCESS_ID"] = cNucleusData.ToInt(oDr["PROCESS_ID"]);
                    oDrOut["MESSAGE"] = cNucleusData.ToStr(oDr["MESSAGE"]);
                    oDrOut["ROUTE_SUBJECT"] = string.Empty;
                    oDrOut["ROUTE_MESSAGE"] = string.Empty;
                    if (oDt.Rows.Count > 0)
                    {
                        DataRow oDrMap = oDt.Rows[0];
                        string sSubject = bBulk ? cNucleusData.ToStr(oDrMap["SUBJECT_BULK"]) : string.Empty;
                        string sMessage = bBulk ? cNucleusData.ToStr(oDrMap["MESSAGE_BULK"]) : string.Empty;
                        oDrOut["ROUTE_SUBJECT"] = sSubject.Length > 0 ? sSubject : cNucleusData.ToStr(oDrMap["SUBJECT"]);
                        oDrOut["ROUTE_MESSAGE"] = sMessage.Length > 0 ? sMessage : cNucleusData.ToStr(oDrMap["MESSAGE"]);
                    }
                    oDtOut.Rows.Add(oDrOut);
                }
                oDsOut.AcceptChanges();
                roDsInput = oDsOut;
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetRoutingMessages", "cWorkFlow", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region Resources

        /// <summary>
        /// Users of the team's stages (WF_TEAM_RES_DET, groups resolved). Success when the team has
        /// stage users, NoRecord when it has none.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetWFresources(int iObjectId, int iOperationCode, int iTeamId, ref DataSet roDsResources, bool bWithGroups, ref string rsErr)
        {
            try
            {
                // One row per stage user, in the shape of the run's user list (stage, user, sequence,
                // mail and lock flags, ROW_STATUS 'O').
                string sSql = "SELECT R.WF_TEAM_ID, R.STAGE_ID, R.LOGIN_NAME, R.SEQUENCE, COALESCE(R.SEND_MAIL, 0) AS SEND_MAIL, COALESCE(R.LOCK_SEQUENCE, 0) AS LOCK_SEQUENCE " +
                    " FROM WF_TEAM_RES_DET R WHERE R.WF_TEAM_ID = $1 AND COALESCE(R.LOGIN_NAME, '') <> ''";
                if (bWithGroups)
                    sSql += " UNION SELECT G.WF_TEAM_ID, G.STAGE_ID, U.LOGIN_NAME, NULL, 0, 0 FROM WF_TEAM_STAGE_RES_GROUP G INNER JOIN USERS_IN_GROUP U ON U.GROUP_CODE = G.GROUP_CODE WHERE G.WF_TEAM_ID = $1";
                sSql = "SELECT X.WF_TEAM_ID, X.STAGE_ID, TS.STAGE_NAME, X.LOGIN_NAME, UM.USER_NAME, X.SEQUENCE, X.SEND_MAIL, X.LOCK_SEQUENCE, 'O' AS ROW_STATUS, TS.STAGE_TYPE " +
                    " FROM (" + sSql + ") X INNER JOIN WF_TEAM_STAGE_DET TS ON TS.WF_TEAM_ID = X.WF_TEAM_ID AND TS.STAGE_ID = X.STAGE_ID " +
                    " LEFT JOIN USER_MSTR UM ON UM.LOGIN_NAME = X.LOGIN_NAME ORDER BY X.STAGE_ID, X.SEQUENCE, X.LOGIN_NAME";
                DataTable oDt = oData.Table(sSql, ref rsErr, iTeamId);
                if (oDt == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                roDsResources = new DataSet();
                roDsResources.Tables.Add(oDt);
                return oDt.Rows.Count > 0 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.NoRecord;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetWFresources", "cWorkFlow", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion
    }
}
