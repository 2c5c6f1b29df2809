/*
 * Checks workflow conditions before a task or object moves on, and works out which attachment
 * types the current user may add. ValidateObjectWorkFlow runs its checks in order and stops at the
 * first one that fails: HasWorkFlow, then IsActiveUser, then GetWorkSpaceObj, then a stage or
 * sequence rule picked by APPROVAL_OF_STAGE. ValidateBeforApproval checks a task's dependency rows
 * against each related task's status and reports the outcome through the shared iStartWF field.
 * Prompt takes the send-confirmation answer from a cached setting or from a dialog, and may store
 * that answer for later calls. All data access goes through the shared oTools object, which also
 * supplies the login name and the send-window and checkout flags read by Prompt.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Nucleus_GateWay;
using Shared;
using Utilities;
using WMsg;
using Lassalle.PrnFlow;
using System.Linq;
using Search;

namespace Workflow
{
    public partial class cWorkFlow
    {
        #region validate Task Details
        /// <summary>
        /// Checks each TASK_RELATIONSHIP row of the task against the related task's row in
        /// WBS_DETAILS. For Finish-to-Start, the related task must be Completed. For the other
        /// relationship types, the related task must not be InProgress or Blocked. The first
        /// failing row shows a message, sets iStartWF to 0 and throws an empty exception, which the
        /// empty catch absorbs, so the loop ends and the method still returns normally. If no
        /// relationship rows come back, iStartWF is set to 1. The outcome is recorded in iStartWF,
        /// not in the returned value.
        /// </summary>
        private int ValidateBeforApproval(int iTaskID)
        {
            int iResult = -1;
            try
            {
                string[] strQueryArray = new string[1];
                string strErrMsg = string.Empty;
                DataSet oDs = null;
                DataSet oDsTask = null;
                DataSet oDsTaskName = null;
                // Every query here is passed to GetData as element 0 of the array, prefixed with
                // "*,". The same array is reused, so each new query overwrites the previous one.
                strQueryArray[0] = "*,SELECT * FROM TASK_RELATIONSHIP WHERE TASK_ID=" + iTaskID;

                if (oTools.GetData(oTools.Native, strQueryArray, ref oDs, ref strErrMsg) < 0)
                {
                }

                // The task's own name is read here only to build the failure messages below. Those
                // messages read row 0 of oDsTask directly.
                strQueryArray[0] = "*,SELECT TASK_NAME FROM WBS_DETAILS WHERE TASK_ID=" + iTaskID.ToString();

                if (oTools.GetData(oTools.Native, strQueryArray, ref oDsTask, ref strErrMsg) < 0)
                {
                }


                // Rows are handled in the order GetData returns them. Because every failure
                // throws, rows after the first failing one are never checked.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drRow in oDs.Tables[0].Rows)
                    {
                        // Rows with an empty RELATE_TASK_TYPE are skipped. A type that matches
                        // none of the case labels is also passed over without any check.
                        if (!drRow["RELATE_TASK_TYPE"].ToString().Equals(""))
                        {
                            switch (drRow["RELATE_TASK_TYPE"].ToString())
                            {
                                case "Finish-to-Start (FS)":
                                    // The IS_DELETED=0 filter means a deleted related task returns
                                    // no row and is handled by the not-found branch below.
                                    // oDsTaskName is reused across loop iterations and refilled
                                    // through its ref argument on each query.
                                    strQueryArray[0] = "*,SELECT STATUS,TASK_NAME FROM WBS_DETAILS WHERE TASK_ID = " + drRow["RELATE_TASK_ID"].ToString() + " AND IS_DELETED=0";

                                    if (oTools.GetData(oTools.Native, strQueryArray, ref oDsTaskName, ref strErrMsg) < 0)
                                    {
                                    }

                                    if(oDsTaskName != null && oDsTaskName.Tables.Count > 0 && oDsTaskName.Tables[0].Rows.Count > 0)
                                    {
                                    }
                                    else
                                    {
                                        // Reached when the related task is missing or deleted.
                                        // Blocking the start here also keeps the status check
                                        // below from indexing an empty table.
                                        MessageBox.Show(MsgManager.GetMessage("M_3876"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        iStartWF = 0;
                                        throw new Exception("");
                                    }
                                    // STATUS is compared as text against the integer value of
                                    // TaskStatus.Completed. Any other stored status fails this
                                    // check, including an empty or NULL column.
                                    if (!oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Completed).ToString()))
                                    {
                                        MessageBox.Show(MsgManager.GetMessage("M_3706") + oDsTask.Tables[0].Rows[0]["TASK_NAME"] + "' cannot be started, since the task '" + oDsTaskName.Tables[0].Rows[0]["TASK_NAME"] + "' is not completed.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        iStartWF = 0;
                                        throw new Exception("");
                                    }
                                    break;
                                case "Start-to-Start (SS)":
                                    strQueryArray[0] = "*,SELECT STATUS,TASK_NAME FROM WBS_DETAILS WHERE TASK_ID = " + drRow["RELATE_TASK_ID"].ToString() + " AND IS_DELETED=0";

                                    if (oTools.GetData(oTools.Native, strQueryArray, ref oDsTaskName, ref strErrMsg) < 0)
                                    {
                                    }
                                    if (oDsTaskName != null && oDsTaskName.Tables.Count > 0 && oDsTaskName.Tables[0].Rows.Count > 0)
                                    {
                                    }
                                    else
                                    {
                                        MessageBox.Show(MsgManager.GetMessage("M_3876"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        iStartWF = 0;
                                        throw new Exception("");
                                    }

                                        // Start-to-Start rejects the related task only when it is
                                        // InProgress or Blocked. Any other status, Completed
                                        // included, lets the loop go on.
                                        if (oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Inprogress).ToString()) || oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Blocked).ToString()))
                                        {
                                            MessageBox.Show(MsgManager.GetMessage("M_3706") + oDsTask.Tables[0].Rows[0]["TASK_NAME"] + "' cannot be started, since the task '" + oDsTaskName.Tables[0].Rows[0]["TASK_NAME"] + MsgManager.GetMessage("M3_3706"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            iStartWF = 0;
                                            throw new Exception("");
                                        }
                                    break;
                                case "Start-to-Finish (SF)":
                                    strQueryArray[0] = "*,SELECT STATUS,TASK_NAME FROM WBS_DETAILS WHERE TASK_ID = " + drRow["RELATE_TASK_ID"].ToString() + " AND IS_DELETED=0";

                                    if (oTools.GetData(oTools.Native, strQueryArray, ref oDsTaskName, ref strErrMsg) < 0)
                                    {
                                    }
                                    if (oDsTaskName != null && oDsTaskName.Tables.Count > 0 && oDsTaskName.Tables[0].Rows.Count > 0)
                                    {
                                    }
                                    else
                                    {
                                        MessageBox.Show(MsgManager.GetMessage("M_3876"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        iStartWF = 0;
                                        throw new Exception("");
                                    }

                                        // Start-to-Finish uses the same status test as
                                        // Start-to-Start. Only the wording of the message differs.
                                        if (oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Inprogress).ToString()) || oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Blocked).ToString()))
                                        {
                                            MessageBox.Show(MsgManager.GetMessage("M_3706") + oDsTask.Tables[0].Rows[0]["TASK_NAME"] + "' cannot be started, since the task '" + oDsTaskName.Tables[0].Rows[0]["TASK_NAME"] + "' is not finished.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            iStartWF = 0;
                                            throw new Exception("");
                                        }
                                    break;
                                // Both labels are matched as written. A relationship row must
                                // carry one of these exact texts to reach this branch.
                                case "Finish-to-Finish (FF)":
                                case "Finish-to-Finish (SF)":
                                    strQueryArray[0] = "*,SELECT STATUS,TASK_NAME FROM WBS_DETAILS WHERE TASK_ID = " + drRow["RELATE_TASK_ID"].ToString() + " AND IS_DELETED=0";

                                    if (oTools.GetData(oTools.Native, strQueryArray, ref oDsTaskName, ref strErrMsg) < 0)
                                    {
                                    }
                                    if (oDsTaskName != null && oDsTaskName.Tables.Count > 0 && oDsTaskName.Tables[0].Rows.Count > 0)
                                    {
                                    }
                                    else
                                    {
                                        MessageBox.Show(MsgManager.GetMessage("M_3876"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        iStartWF = 0;
                                        throw new Exception("");
                                    }

                                        // Finish-to-Finish uses the same status test as the two
                                        // cases above. Its message says the task cannot be
                                        // finished rather than started.
                                        if (oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Inprogress).ToString()) || oDsTaskName.Tables[0].Rows[0]["STATUS"].ToString().Equals(((int)Enumerators.TaskStatus.Blocked).ToString()))
                                        {
                                            MessageBox.Show(MsgManager.GetMessage("M_3706") + oDsTask.Tables[0].Rows[0]["TASK_NAME"] + "' cannot be finished, since the task '" + oDsTaskName.Tables[0].Rows[0]["TASK_NAME"] + "' is not finished.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            iStartWF = 0;
                                            throw new Exception("");
                                        }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // This runs only when the relationship query returns nothing. When rows exist
                    // and every one passes, iStartWF keeps whatever value it had before the call.
                    iStartWF = 1;
                }
            }
            catch
            {
            }
            return iResult;
        }
        #endregion

        #region "ValidateObjectWorkFlow"
        /// <summary>
        /// ValidateObjectWorkFlow
        /// </summary>
        /// <param name="iObjectId"></param>
        /// <param name="sObjectType"></param>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public int ValidateObjectWorkFlow(int iObjectId, string sObjectType, ref string sErr)
        {
            // Starts at -1 and ends as -1 whenever a check throws. Otherwise it holds
            // GetWorkSpaceObj's return code, which is 1 on the path that runs the stage rules.
            int iRetValue = -1;
            string sLogMsg = string.Empty;
            string sErrMsg = string.Empty;
            DataSet oDs = new DataSet();
            // A second cWorkFlow built on the same oTools. It is used only for the HasWorkFlow
            // call below.
            var objWFRoutingHelper = new cWorkFlow(ref oTools);
            // Starts as LastUser, but bResult is set only when IsLastUserInSequence returns 1. So
            // this starting value alone never lets the sequence rule pass.
            SequenceStatus eSolutionsequence = SequenceStatus.LastUser;
            try
            {                
                // The word chosen here is used only to build the error messages thrown below.
                sLogMsg = sObjectType == Enumerators.ObjType.TSK ? "task" : sObjectType == Enumerators.ObjType.DOC ? "document" : "object";
                bool bHasWF = false;
                int iStatus = -1;
                // When HasWorkFlow returns 1, the object must have a workflow whose status is 0,
                // or validation fails. When HasWorkFlow returns anything else, this check is
                // skipped and processing continues.
                if (objWFRoutingHelper.HasWorkFlow(iObjectId, sObjectType, ref bHasWF, ref iStatus, ref sErr) == 1)
                {
                    if (bHasWF && iStatus == 0)
                    {
                        iRetValue = 1;
                    }
                    else
                    {  
                        throw new Exception("This " + sLogMsg + WMsg.MsgManager.GetMessage("M_16722"));
                    }
                }

                // The user must hold the earliest in-progress task routing for this object. The 1
                // set here is replaced at once by GetWorkSpaceObj's result.
                if(IsActiveUser(iObjectId, sObjectType))
                {
                    iRetValue = 1;
                }
                else
                {
                    throw new Exception("This " + sLogMsg + WMsg.MsgManager.GetMessage("M_16722"));
                }

                // Fills oDs with the workspace row for the object. Only row 0 of its first table
                // is read below.
                iRetValue = GetWorkSpaceObj(ref oDs, sObjectType, iObjectId, ref sErrMsg);

                if (iRetValue == 1)
                {
                    int iWorkFlowId = 0;
                    int iObjectGuid = 0;
                    int iWorkFlowRunID = 0;
                    int iApprovalOfStage = 0;
                    int iSequenceStatus = 0;
                    bool bResult = false;
                    string sSequenceUserRole = string.Empty;
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // Each field is read only if its column exists. A missing column or a
                        // value that does not parse leaves the field at 0, so without
                        // APPROVAL_OF_STAGE neither stage rule runs.
                        if (oDs.Tables[0].Columns.Contains("ROUTING_ID"))
                            int.TryParse(oDs.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iWorkFlowRunID);
                        if (oDs.Tables[0].Columns.Contains("OBJECT_GUID_UNGUIDED"))
                            int.TryParse(oDs.Tables[0].Rows[0]["OBJECT_GUID_UNGUIDED"].ToString(), out iObjectGuid);
                        if (oDs.Tables[0].Columns.Contains("APPROVAL_OF_STAGE"))
                            int.TryParse(oDs.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                        if (oDs.Tables[0].Columns.Contains("SEQUENCE"))
                            int.TryParse(oDs.Tables[0].Rows[0]["SEQUENCE"].ToString(), out  iSequenceStatus);
                        // With APPROVAL_OF_STAGE 1, IsLastUserInCurrentStage must set bResult to
                        // true for the current routing, or validation fails.
                        if (iApprovalOfStage == 1)
                        {
                            IsLastUserInCurrentStage(iWorkFlowRunID, ref bResult, ref sErrMsg);
                            if (!bResult)
                            {
                                sErrMsg = WMsg.MsgManager.GetMessage("M_7475") + " '" + sSequenceUserRole + "' " + WMsg.MsgManager.GetMessage("M_17313") + " '" + sSequenceUserRole + "' " + WMsg.MsgManager.GetMessage("M_17312");
                                throw new Exception(sErrMsg);
                            }
                        }
                        else if (iApprovalOfStage == 2)
                        {
                            // With APPROVAL_OF_STAGE 2, the login user must be reported as
                            // LastUser for the routing and the stored SEQUENCE. A return code
                            // other than 1 also fails, because bResult stays false.
                            if (IsLastUserInSequence(iWorkFlowRunID, oTools.LoginName, ref eSolutionsequence, iSequenceStatus) == 1)
                            {
                                if (eSolutionsequence == SequenceStatus.LastUser)
                                {
                                    bResult = true;
                                }
                            }
                            if (!bResult)
                            {
                                sErrMsg = WMsg.MsgManager.GetMessage("M_16717");
                                throw new Exception(sErrMsg);
                            }
                        }
                    }
                }
                else if (iRetValue != 1 && sErrMsg.Trim().Length > 0)
                {
                    throw new Exception(sErrMsg);
                }                
            }
            catch (Exception ex)
            {
                // Every failure above ends here, so the caller gets -1 and reads the reason from
                // sErr.
                iRetValue = -1;
                sErr = ex.Message;
            }
            return iRetValue;
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// This Method return True iif the user has any In-Progress tasks assigned to him in any of the routing sub types
        /// </summary>
        /// <param name="iObjectId"></param>
        /// <param name="sObjectType"></param>        
        /// <returns>return True iif the user has any In-Progress tasks assigned to him in any of the routing sub types</returns>
        public bool IsActiveUser(int iObjectId, string sObjectType)
        {
            // Returns true only when the login user has an in-progress task routing on the object
            // and no earlier-sequence routing in the same run is still in progress. Any query
            // failure or exception returns false, except the count query handled below.
            bool bResult = false;
            string[] strArray = new string[1];
            string strMsg = string.Empty;
            DataSet oDsRouting = new DataSet();
            DataSet oDsResult = new DataSet();
            int iSequence = -1;
            int iWFRoutingId = -1;
            int iWFRunID = -1;
            int iResult = 0;
            int iCount = -1;
            try
            {
                // Joins the run, its routing history and its stage status to find task-type
                // routings that are in progress and sent to the login user for this object. String
                // inputs pass through CompileSQL, and the object id is an int.
                strArray[0] = "*,"
                        + "SELECT WRRH.ROUTING_ID,WRRH.SEQUENCE,WRRH.ROUTING_SUB_ID,WRRH.RUN_ID,WRRH.FROM_STAGE_ID,WRRH.SENT_TO_STAGE_ID,WRSS.STAGE_TYPE "
                        + " FROM"
                        + " WF_RUN WR"
                        + " INNER JOIN WF_RUN_ROUTING_HISTORY WRRH"
                        + " ON WR.RUN_ID= WRRH.RUN_ID "
                        + " INNER JOIN WF_RUN_STAGE_STATUS WRSS"
                        + " ON WR.RUN_ID = WRSS.RUN_ID "
                        + " AND WRSS.ROUTING_ID = WRRH.ROUTING_ID"
                        + " AND WRRH.RUN_ID = WRSS.RUN_ID "
                        + " WHERE"
                        + " WR.OBJECT_ID =  N'" + iObjectId + "'"
                        + " AND WR.OBJECT_TYPE=  N'" + oTools.CompileSQL(sObjectType) + "' "
                        + " AND WRRH.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' "
                        + " AND WRRH.ROUTE_SUB_TYPE = " + (int)Enumerators.RoutingType.Task
                        + " AND WRRH.STATUS = " + (int)Enumerators.RoutingStatus.InProgress;

                // Only a Passed return code goes on. Any other code gives false.
                iResult = oTools.GetData(oTools.Native, strArray, ref oDsRouting, ref strMsg);

                if (iResult == (int)Enumerators.ReturnCode.Passed)
                {
                    if (oDsRouting != null && oDsRouting.Tables.Count > 0 && oDsRouting.Tables[0].Rows.Count > 0)
                    {
                        // Only the first returned row is used, and the database decides the row
                        // order. A value that does not parse becomes 0, because TryParse writes 0
                        // on failure.
                        int.TryParse(oDsRouting.Tables[0].Rows[0]["SEQUENCE"].ToString(), out iSequence);
                        int.TryParse(oDsRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iWFRoutingId);
                        int.TryParse(oDsRouting.Tables[0].Rows[0]["RUN_ID"].ToString(), out iWFRunID);

                        #region
                        // Counts in-progress rows in the same routing and run with a lower
                        // sequence, and treats a NULL sequence as 0. For example, if the user is
                        // at sequence 2 and another row at sequence 1 is still in progress, the
                        // count is 1 and the result is false. A user at sequence 0 is never
                        // blocked by this count.
                        strArray[0] = "*,"
                        + "SELECT COUNT(*) AS COUNT"
                        + " FROM"
                        + " WF_RUN_ROUTING_HISTORY"
                        + " WHERE"
                        + " STATUS=" + (int)Enumerators.WFRoutingStatus.InProgress
                        + " AND ISNULL(SEQUENCE,0)<" + iSequence
                        + " AND ROUTING_ID=" + iWFRoutingId +
                        " AND RUN_ID=" + iWFRunID;

                        iResult = oTools.GetData(oTools.Native, strArray, ref oDsResult, ref strMsg);

                        // If this count query fails or returns no row, iCount stays at -1. That
                        // value falls into the else branch below, so the user is treated as
                        // active.
                        if (iResult != (int)Enumerators.ReturnCode.Failed && oDsResult != null && oDsResult.Tables.Count > 0 && oDsResult.Tables[0].Rows.Count > 0)
                        {
                            int.TryParse(oDsResult.Tables[0].Rows[0]["COUNT"].ToString(), out iCount);
                        }
                        if(iCount > 0)
                        {
                            bResult = false;
                        }
                        else
                            bResult = true;

                        #endregion

                    }
                    else
                    {
                        bResult = false;
                    }
                }
                else
                {
                    bResult = false;
                }
            }
            catch (Exception)
            {
                // Any exception, including a missing column in the routing row, makes the user
                // count as not active.
                bResult = false;
            }

            return bResult;
        }
        /// <summary>
        /// This method is used to prompt and send the task.
        /// </summary>
        /// <param name="sObjectType">Object Type in which task message has to be shown.</param>
        /// <param name="eObjectSendType">Object Send Type in which task message has to be shown.</param>
        /// <returns></returns>
        public int Prompt(string sObjectType, Enumerators.ObjectSendType eObjectSendType)
        {
            // This is the value returned. It comes from the cached setting if one is found, is 0
            // when none is found, becomes the dialog's Result if the dialog is shown, and stays at
            // -1 if an exception occurs before any of these.
            int iMsgResult = -1;
            int iResult = (int)(Enumerators.ReturnCode.Failed);
            string[] strArray = new string[1];
            DataSet oDsDeinition = new DataSet();
            string[] szReturn = new string[1];
            string strErrMsg = string.Empty;
            string sLogMsg = string.Empty;
            cUtilities objNucUtilities = new cUtilities(ref oTools);
            DataSet dsOutputMain = null;
            DataRow drOutputMain = null;
            NucleusEnumerators.ReturnCode_Nucleus eRC = NucleusEnumerators.ReturnCode_Nucleus.Failed;

            int iCacheType = -1;
            int iCacheItemType = -1;
            string sCacheItemId = string.Empty;


            try
            {
                sLogMsg = sObjectType == Enumerators.ObjType.TSK ? "task" : sObjectType == Enumerators.ObjType.DOC ? "document" : sObjectType == Enumerators.ObjType.PRT ? "part" : "object";

                // These three values form the cache key. The same three values are written back
                // when the user asks to remember the answer, so a later call finds the stored
                // setting here.
                iCacheType = 14;
                iCacheItemType = 1;
                sCacheItemId = "Prompt and send the task";

                eRC = objNucUtilities.GetCacheDetails(ref oDsDeinition, iCacheType, iCacheItemType, sCacheItemId, ref strErrMsg);
                if (eRC == NucleusEnumerators.ReturnCode_Nucleus.Passed)
                {
                    if (oDsDeinition != null && oDsDeinition.Tables.Count > 0 && oDsDeinition.Tables[0].Rows.Count > 0)
                    {
                        sLogMsg = oDsDeinition.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
                        // CACHE_VALUE holds a MessageSetting name, or a numeric string, which
                        // Enum.Parse also accepts. An unknown value throws. The catch then logs
                        // the error and returns -1, and the flag reset at the end of the try block
                        // is skipped.
                        iMsgResult = (int)Enum.Parse(typeof(NucleusEnumerators.Utilities.MessageSetting), sLogMsg);
                    }
                    else
                    {
                        iMsgResult = 0;
                    }
                }
                else
                {
                    iMsgResult = 0;
                }

                eRC = NucleusEnumerators.ReturnCode_Nucleus.Failed;
                // The dialog is shown only when no setting was found or the setting maps to 0, and
                // the call did not come from the send window or the checkout flow.
                if (iMsgResult ==0 && oTools.iFromSendWindow != 1 && oTools.iFromCheckoutTemp != 1)
                {
                    // The message is built from three looked-up texts. The middle text depends on
                    // whether the send type is Promote.
                    frmMappMessage frmMgs = new frmMappMessage(false, MsgManager.GetMessage("M_16873") + " " + (eObjectSendType == Enumerators.ObjectSendType.Promote ? MsgManager.GetMessage("M_5598") : MsgManager.GetMessage("M_16874")) + " " + MsgManager.GetMessage("M_16875"));

                    frmMgs.IsFromPrompt = true;
                    frmMgs.bISFromNucleusMethod = true;
                    frmMgs.ShowDialog();
                    // The dialog's Result becomes the return value, whether or not it is
                    // remembered.
                    iMsgResult = frmMgs.Result;
                    if (frmMgs.Remember)
                    {
                        dsOutputMain = new DataSet();
                        // The schema call returns an empty dataset that holds the INPUT_MAIN
                        // table, which is filled below.
                        eRC = objNucUtilities.GetSchemaCreateCache(ref dsOutputMain, ref strErrMsg);
                        if (eRC == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                        {
                            MessageBox.Show(strErrMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // This early return skips the flag reset at the end of the try block,
                            // so both checkout flags keep their values.
                            return iMsgResult;
                        }

                        // Stored as the enum name so that the Enum.Parse above can read it back on
                        // the next call.
                        sLogMsg = Enum.GetName(typeof(NucleusEnumerators.Utilities.MessageSetting), iMsgResult);
                        drOutputMain = dsOutputMain.Tables["INPUT_MAIN"].NewRow();
                        drOutputMain["PROCESS_ID"] = (int)NucleusEnumerators.AdminDefaultSettings.PROCESS_GENERAL;
                        drOutputMain["CACHE_TYPE"] = iCacheType;
                        drOutputMain["CACHE_ITEM_TYPE"] = iCacheItemType;
                        drOutputMain["CACHE_VALUE"] = sLogMsg;
                        drOutputMain["CACHE_ITEM_ID"] = sCacheItemId;
                        dsOutputMain.Tables["INPUT_MAIN"].Rows.Add(drOutputMain);
                        dsOutputMain.AcceptChanges();
                        eRC = objNucUtilities.CreateCache(ref dsOutputMain, ref strErrMsg);
                        if (eRC == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                        {
                            throw new Exception(strErrMsg);
                        }
                    }
                }
                // Clears both checkout flags after a normal pass, so they do not suppress the
                // dialog on a later call. iFromSendWindow is left unchanged.
                oTools.iFromCheckoutTemplate = 0;
                oTools.iFromCheckoutTemp = 0;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "Prompt", "cWorkFlow", "Workflow");
                }
                catch
                {
                }
            }
            return iMsgResult;
        }

        /// <summary>
        /// This method returns the list of attachments allowed for the user of the object in current stage
        /// </summary>
        /// <param name="iObjId">Object Id for object whose allowed attachments the user wants to see</param>
        /// <param name="sObjectType">Object type for object whose allowed attachments the user wants to see</param>
        /// <param name="oDs">DataSet containing list of allowed attachments for the user</param>
        public void GetAllowedAttachments(int iObjId, string sObjectType, ref DataSet oDs)
        {
            // Returns a single ASSOCIATEDDOCS table with ID and NAME columns. If the user has an
            // in-progress task routing, it lists the attachment types that the stage's team
            // settings grant. Otherwise it lists a fixed default set.
            string[] strQueryArray = new string[1];
            string strErrMsg = string.Empty;
            DataSet oDsResult = new DataSet();
            DataSet oDsOutput = new DataSet();
            int iResult = 0;
            DataRow drNewattach;
            try
            {
                #region "cwf_gettask_routing"

                // Selects the team-stage permission columns for the stage in which the login
                // user's task routing is in progress. It uses the same run, history and stage
                // joins and filters as IsActiveUser.
                strQueryArray[0] = "*,"
                        + "SELECT "
                        + " WTSD.WF_TEAM_ID,"
                        + " WTSD.USER_ACCESS_LINK,"
                        + " WTSD.USER_ACCESS_REFER,"
                        + " WTSD.USER_ACCESS_SPECTER,"
                        + " WTSD.USER_ACCESS_ATTACHMENT,"
                        + " WTSD.USER_ACCESS_COMMENT_MARKUP,"
                        + " WTSD.USER_ACCESS_CLIENT_COMMENTS,"
                        + " WTSD.USER_ACCESS_SQUADCHECK,"
                        + " WTSD.USER_ACCESS_REFER_DOCUMENT"
                        + " FROM "
                        + " WF_RUN WR "
                        + " INNER JOIN WF_RUN_ROUTING_HISTORY WRRH "
                        + " ON WR.RUN_ID= WRRH.RUN_ID  " 
                        + " INNER JOIN WF_RUN_STAGE_STATUS WRSS " 
                        + " ON WR.RUN_ID = WRSS.RUN_ID "
                        + " AND WRSS.ROUTING_ID = WRRH.ROUTING_ID "
                        + " AND WRRH.RUN_ID = WRSS.RUN_ID "
                        + " INNER JOIN WF_TEAM_STAGE_DET WTSD " 
                        + " ON WR.WF_TEAM_ID = WTSD.WF_TEAM_ID"
                        + " AND WTSD.STAGE_ID = WRSS.STAGE_ID"
                        + " WHERE "
                        + " WR.OBJECT_ID =  N'" + iObjId + "' "  
                        + " AND WR.OBJECT_TYPE=  N'" + oTools.CompileSQL(sObjectType) + "' "
                        + " AND WRRH.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' "
                        + " AND WRRH.ROUTE_SUB_TYPE = " + (int)Enumerators.RoutingType.Task
                        + " AND WRRH.STATUS = " + (int)Enumerators.RoutingStatus.InProgress;
                // The return code is not checked. A failed query is handled by the row test below,
                // the same way as an empty result.
                iResult = oTools.GetData(oTools.Native, strQueryArray, ref oDsResult, ref strErrMsg);
                #endregion

                // The output table is created before either branch runs, so both branches fill the
                // same shape.
                oDsOutput.Tables.Add("ASSOCIATEDDOCS");
                oDsOutput.Tables["ASSOCIATEDDOCS"].Columns.Add("ID", typeof(int));
                oDsOutput.Tables["ASSOCIATEDDOCS"].Columns.Add("NAME", typeof(string));
                oDsOutput.AcceptChanges();

                if (oDsResult != null && oDsResult.Tables.Count > 0 && oDsResult.Tables[0].Rows.Count > 0)
                {
                    int iAttachPerm = -1;
                    // Every selected column is visited, but only row 0 is read. WF_TEAM_ID matches
                    // no permission name, so it never adds a row.
                    foreach (DataColumn dCol in oDsResult.Tables[0].Columns)
                    {
                        // Empty or NULL values are skipped. A non-numeric value parses to 0 and
                        // grants nothing unless UserAction.Enum is 0.
                        if (Convert.ToString(oDsResult.Tables[0].Rows[0][dCol]).Length > 0)
                        {
                            int.TryParse(Convert.ToString(oDsResult.Tables[0].Rows[0][dCol]), out iAttachPerm);
                        }
                        else
                            continue;

                        // A column grants its attachment type only when its value equals the
                        // integer value of UserAction.Enum.
                        if (iAttachPerm == (int)Enumerators.UserAction.Enum)
                        {
                            if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_ATTACHMENT.ToString())
                            {
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.Attachment;
                                drNewattach["NAME"] = Enumerators.AttachmentType.Attachment;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_CLIENT_COMMENTS.ToString())
                            {
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.ClientComment;
                                drNewattach["NAME"] = Enumerators.AttachmentType.ClientComment;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_COMMENT_MARKUP.ToString())
                            {
                                // The markup permission grants two types, Markup and
                                // RevisionMarkup, so it adds two rows.
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.Markup;
                                drNewattach["NAME"] = Enumerators.AttachmentType.Markup;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.RevisionMarkup;
                                drNewattach["NAME"] = Enumerators.AttachmentType.RevisionMarkup;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_LINK.ToString())
                            {
                                // Link and Reference are offered only for task objects, both here
                                // and in the default list.
                                if (sObjectType == Enumerators.ObjType.TSK)
                                {
                                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                    drNewattach["ID"] = (int)Enumerators.AttachmentType.Link;
                                    drNewattach["NAME"] = Enumerators.AttachmentType.Link;
                                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                                }
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_REFER.ToString())
                            {
                                if (sObjectType == Enumerators.ObjType.TSK)
                                {
                                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                    drNewattach["ID"] = (int)Enumerators.AttachmentType.Reference;
                                    drNewattach["NAME"] = Enumerators.AttachmentType.Reference;
                                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                                }
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_SPECTER.ToString())
                            {
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.Specification;
                                drNewattach["NAME"] = Enumerators.AttachmentType.Specification;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_SQUADCHECK.ToString())
                            {
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.SquadCheckMarkup;
                                drNewattach["NAME"] = Enumerators.AttachmentType.SquadCheckMarkup;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                            else if (dCol.ColumnName == AttachmentColumnName.USER_ACCESS_REFER_DOCUMENT.ToString())
                            {
                                drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                                drNewattach["ID"] = (int)Enumerators.AttachmentType.ReferenceDocument;
                                drNewattach["NAME"] = Enumerators.AttachmentType.ReferenceDocument;
                                oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                            }
                        }
                    }

                    oDsOutput.AcceptChanges();
                }
                else
                {
                    // Used when no routing row is found or the query failed. ReferenceDocument is
                    // not part of this default set.
                    if (sObjectType == Enumerators.ObjType.TSK)
                    {
                        drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                        drNewattach["ID"] = (int)Enumerators.AttachmentType.Link;
                        drNewattach["NAME"] = Enumerators.AttachmentType.Link;
                        oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                        drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                        drNewattach["ID"] = (int)Enumerators.AttachmentType.Reference;
                        drNewattach["NAME"] = Enumerators.AttachmentType.Reference;
                        oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                    }

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.Specification;
                    drNewattach["NAME"] = Enumerators.AttachmentType.Specification;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.Attachment;
                    drNewattach["NAME"] = Enumerators.AttachmentType.Attachment;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.Markup;
                    drNewattach["NAME"] = Enumerators.AttachmentType.Markup;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.ClientComment;
                    drNewattach["NAME"] = Enumerators.AttachmentType.ClientComment;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.RevisionMarkup;
                    drNewattach["NAME"] = Enumerators.AttachmentType.RevisionMarkup;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);

                    drNewattach = oDsOutput.Tables["ASSOCIATEDDOCS"].NewRow();
                    drNewattach["ID"] = (int)Enumerators.AttachmentType.SquadCheckMarkup;
                    drNewattach["NAME"] = Enumerators.AttachmentType.SquadCheckMarkup;
                    oDsOutput.Tables["ASSOCIATEDDOCS"].Rows.Add(drNewattach);
                }
                // oDs is replaced only when the try block finishes. After an exception, the
                // caller's DataSet is left as it was.
                oDs = oDsOutput;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetAllowedAttachments", "cWorkFlow", "Workflow");
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
