// Stands in for the application server's gateway (Nucleus_GateWay): task workspace and task resources.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Task (work breakdown structure) calls of the application server.
    /// </summary>
    public class cWorkBreakdownStructure
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cWorkBreakdownStructure(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Workspace

        /// <summary>
        /// Tasks waiting in the user's workspace: the open routing steps sent to sLoginName, with
        /// run, stage and task columns. sWhere (" AND OBJECT_ID = 5" ...) narrows them.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetTaskWorkspace(string sLoginName, int iFolder, string sFolder, string sWhere, ref DataSet roDsWorkspace, ref string rsErr)
        {
            return Workspace(oData, oTools, "TSK", sLoginName, sWhere, ref roDsWorkspace, ref rsErr);
        }

        /// <summary>
        /// Open routing steps of sLoginName on objects of sObjectType (the workspace).
        /// </summary>
        internal static NucleusEnumerators.ReturnCode_Nucleus Workspace(cNucleusData oData, Tools oTools, string sObjectType, string sLoginName, string sWhere,
            ref DataSet roDsWorkspace, ref string rsErr)
        {
            try
            {
                string sObject = sObjectType == "DOC"
                    ? " DI.DOC_NO, DI.DOC_DESCRIPTION, DI.SHEET_NO, DI.INT_REV_NO, DI.USER_REV_NO_VALUE AS REVISION_NO, DI.GENO_KEY, DI.APP_STAT_CODE, DI.APP_STATUS_CODE, DI.ORDER_ID, " +
                      "NULL AS TASK_NAME, 0 AS IS_DOCUMENTTASK FROM WF_RUN WR LEFT JOIN DOC_INFO DI ON DI.IDOC_ID = WR.OBJECT_ID " +
                      "AND DI.INT_REV_NO = (SELECT MAX(X.INT_REV_NO) FROM DOC_INFO X WHERE X.IDOC_ID = WR.OBJECT_ID)"
                    : " NULL AS DOC_NO, NULL AS DOC_DESCRIPTION, NULL AS SHEET_NO, WD.TASK_REVNO AS INT_REV_NO, WD.TASK_REVNO AS REVISION_NO, WD.GENO_KEY, WD.APP_STAT_CODE, " +
                      "WD.APP_STATUS_CODE, WH.ORDER_ID, WD.TASK_NAME, 1 AS IS_DOCUMENTTASK FROM WF_RUN WR LEFT JOIN WBS_DETAILS WD ON WD.TASK_ID = WR.OBJECT_ID " +
                      "LEFT JOIN WBS_HEADER WH ON WH.WBS_ID = WD.WBS_ID";
                string sSql = "SELECT * FROM (SELECT WR.OBJECT_ID, WR.OBJECT_TYPE, WR.RUN_ID, WR.WF_TEAM_ID, WR.GUIDED_UNGUIDED AS OBJECT_GUID_UNGUIDED, " +
                    "RH.ROUTING_ID, RH.ROUTING_SUB_ID, RH.ROUTE_SUB_TYPE, RH.GUIDED_UNGUIDED, RH.SENT_BY, RH.SENT_DATE, RH.SENT_TO, RH.FROM_STAGE_ID, RH.SENT_TO_STAGE_ID, " +
                    "RH.SENT_TO_STAGE_ID AS STAGE_ID, ISNULL(SD.STAGE_NAME, '') AS STAGE_NAME, ISNULL(SD.STAGE_NAME, '') AS DISPLAY_STAGE_NAME, SS.STAGE_TYPE, SS.IS_EXTERNAL, " +
                    "SS.APPROVAL_OF_STAGE, SS.IS_HELD, RH.REQUEST, RH.ROUTING_COMMENTS, RH.DUE_DATE, RH.PLAN_DATE, RH.SEQUENCE, RH.USR_ACCESS, RH.PROGRESS_AND_CLOSURE, " +
                    sObject +
                    " INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0 " +
                    "LEFT JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = RH.RUN_ID AND SS.ROUTING_ID = RH.ROUTING_ID " +
                    "LEFT JOIN WF_TEAM_STAGE_DET SD ON SD.WF_TEAM_ID = WR.WF_TEAM_ID AND SD.STAGE_ID = RH.SENT_TO_STAGE_ID " +
                    "WHERE WR.STATUS = 0 AND WR.OBJECT_TYPE = $1 AND RH.SENT_TO = $2) WS WHERE 1 = 1 " +
                    (sWhere ?? string.Empty) + " ORDER BY SENT_DATE DESC";
                DataTable oDt = oData.Table(sSql, ref rsErr, oData.Text(sObjectType), oData.Text(sLoginName));
                if (oDt == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                oDt.TableName = "WORKSPACE";
                roDsWorkspace = new DataSet();
                roDsWorkspace.Tables.Add(oDt);
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "Workspace", "cWorkBreakdownStructure", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region Task resources

        /// <summary>
        /// Input of ManageTask: INPUT_MAIN (the task) and INPUT_TASK_RESOURCES_REMOVE (users taken
        /// off the task).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchema_Task(NucleusEnumerators.Task.Operations eOperation, ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDtMain = roDsInput.Tables.Add("INPUT_MAIN");
            oDtMain.Columns.Add("PROCESS_ID", typeof(int));
            oDtMain.Columns.Add("TASK_ID", typeof(int));
            DataTable oDtRemove = roDsInput.Tables.Add("INPUT_TASK_RESOURCES_REMOVE");
            oDtRemove.Columns.Add("PROCESS_ID", typeof(int));
            oDtRemove.Columns.Add("LOGIN_NAME", typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Takes the users of INPUT_TASK_RESOURCES_REMOVE off their task (WBS_TASK_RESOURCE_DUR).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ManageTask(NucleusEnumerators.Task.Operations eOperation, ref DataSet roDsInput, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                DataTable oDtRemove = roDsInput.Tables["INPUT_TASK_RESOURCES_REMOVE"];
                foreach (DataRow oDrMain in roDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    int iProcessId = cNucleusData.ToInt(oDrMain["PROCESS_ID"]);
                    int iTaskId = cNucleusData.ToInt(oDrMain["TASK_ID"]);
                    foreach (DataRow oDr in oDtRemove.Rows.Cast<DataRow>().Where(r => cNucleusData.ToInt(r["PROCESS_ID"]) == iProcessId))
                        oSql.Add(cNucleusData.Sql("DELETE FROM WBS_TASK_RESOURCE_DUR WHERE TASK_ID = $1 AND LOGIN_NAME = $2", iTaskId, oData.Text(oDr["LOGIN_NAME"])));
                }
                return oData.Execute(oSql, ref rsErr) == 1 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "ManageTask", "cWorkBreakdownStructure", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion
    }
}
