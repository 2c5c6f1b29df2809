/*
 * Sends the current workflow object onward from the send form. There are two paths. Forward checks
 * the recipients, dates, closure-block toggles and mail text, then fills the INPUT_MAIN,
 * INPUT_MAIL and INPUT_RESOURCES tables of a nucleus schema DataSet, and validates and executes
 * the Forward operation. ByPass checks that the stream has started and that the recipients are
 * valid, then filters the recipients of the target stage and hands them to cWorkFlow.ByPass for
 * either a bypass or a recall. Both paths rely on form state that is shared with the rest of the
 * class: oDtToUser, oDtCcUser, the workspace detail sets, and the mail-merged subject and body
 * that end up in sOutlookSubject and sOutlookMessage. The status helpers read the task, document
 * or workflow status of iObjectId through oTools.GetData.
 */
#region : Using Directives :

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Nucleus_GateWay;
using Shared;
using Utilities;
using WMsg;
using WSecurity;

#endregion

namespace Workflow
    {
    public partial class frmSendObject : Form
        {
        #region : Send For Forward :

        /// <summary>
        /// this function calls nucleus for forwarding the document, task, as well as task with combination of mom.
        /// </summary>
        /// <returns></returns>
        private int Forward(cWorkFlow.SendOption veSendOption, cWorkFlow.WorkflowType veWFType, ref string rsErr)
            {
            // Stays -1 on every early return and is set to 1 only at the end of the successful
            // path. Nucleus failures are thrown rather than returned, so they leave the method as
            // exceptions after the finally block has reset the cursor.
            int i_Ret = -1;
            int iProgClose = 0;
            // Sent as PROGRESS_AND_CLOSURE. It stays 0 unless the send type is Routed and one of
            // the block toggles is down.
            int iObjectClosureBlock = 0;
            bool bHasMyObject = false;

            string sDueDate = string.Empty;
            string sAlertDate = string.Empty;
            string sMessageBody = string.Empty;
            string sMessageSubject = string.Empty;
            string[] aSubject = null;
            string sObjectTypeForMsg = string.Empty;
            string sMailMergeSub = string.Empty;

            // Receives the Forward input schema from GetSchema and is then filled row by row
            // before the validate and execute calls.
            DataSet oDs = new DataSet();
            DataSet oDsResource = new DataSet();
            DataSet ods_CheckList = new DataSet();
            MailTools oMailTools = new MailTools(ref oTools);
            cWorkFlow ocWF = new cWorkFlow(ref oTools);

            try
                {
                #region : To User Validation :

                // This check only reads the To text box, while the resolved recipient table is
                // checked further down. Both checks are needed.
                if (txtToUser.Text.Trim().Length == 0)
                    {
                    // 7534, 'To Recipient cannot be empty'
                    rsErr = WMsg.MsgManager.GetMessage("M_7534");
                    return i_Ret;
                    }

                //valid_logins = 1 && valid_mails = 2
                if (oMailTools.ValidateLoginAndMailId(ref oDsResource, this.sToLoginNames, this.sCcLoginNames, string.Empty, true, false, true, ref rsErr) != 1)
                    {
                    return i_Ret;
                    }

                // The emptiness check below reads oDtToUser, so it must run after MakeUserList has
                // processed the validated resources.
                if (this.MakeUserList(oDsResource, ref rsErr) != 1)
                    {
                    return i_Ret;
                    }

                if (oDtToUser == null || oDtToUser.Rows.Count == 0)
                    {
                    // 6695, 'There are no Recipients in the Workspace specified'
                    rsErr = WMsg.MsgManager.GetMessage("M_6695");
                    return i_Ret;
                    }

                #endregion

                #region : Validation : 

                // The picker value is round-tripped through Convert.ToDateTime, using the current
                // culture, into the en-US "yyyy/MMM/dd HH:mm" form, so the month becomes a
                // three-letter English abbreviation no matter what the user's locale is.
                if (biDueDate.EditValue != null)
                    {
                    sDueDate = biDueDate.EditValue.ToString();
                    sDueDate = Convert.ToDateTime(sDueDate).ToString("yyyy/MMM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                    }
                else
                    {
                    // "NULL" is an in-method marker only. When the INPUT_MAIN row is built, it is
                    // turned into DBNull rather than sent as text.
                    sDueDate = "NULL";
                    }


                if (biAlertDate.EditValue != null)
                    {
                    sAlertDate = biAlertDate.EditValue.ToString();
                    sAlertDate = Convert.ToDateTime(sAlertDate).ToString("yyyy/MMM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                    }
                else
                    {
                    sAlertDate = "NULL";
                    }

                sMessageBody = oTools.ReplaceTags(this.lambEditor.DocumentText.Trim(), true, ref sErr);

                sMessageSubject = txtSubject.Text.Trim();
                // An empty subject needs confirmation. Yes substitutes "FW:", and No aborts with
                // i_Ret -1 and rsErr unchanged, so the caller gets a failure with no new message.
                if (sMessageSubject.Length == 0)
                    {
                    // 805, 'Are you sure you want to continue without Mail Subject ? '
                    if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_805"), oTools.ApplicationName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                        sMessageSubject = "FW:";
                        }
                    else
                        {
                        return i_Ret;
                        }
                    }

                // Picks the label that is spliced into the "already exist in the recipients'
                // workspace" message. The values "Task " and "MOM " keep their trailing space in
                // that text, and any unlisted code falls back to "Object".
                switch (sObjectType)
                    {
                    case "DOC":
                        sObjectTypeForMsg = "Document";
                        break;
                    case "TSK":
                        sObjectTypeForMsg = "Task ";
                        break;
                    case "DCR":
                        sObjectTypeForMsg = "CR";
                        break;
                    case "DCN":
                        sObjectTypeForMsg = "CN";
                        break;
                    case "MOM":
                        sObjectTypeForMsg = "MOM ";
                        break;
                    case "PRT":
                        sObjectTypeForMsg = "Part";
                        break;
                    case "BOM":
                        sObjectTypeForMsg = "BOM";
                        break;
                    default:
                        sObjectTypeForMsg = "Object";
                        break;
                    }

                // The toggles are checked in the order ActiveStages, then myPrgs, then Completion.
                // For example, if both myPrgs and Completion are down, the result is 1, because
                // myPrgs is tested before Completion. If none is down, the result is 0.
                if (eSendType == cWorkFlow.SendType.Routed)
                    {
                    if (!bbiBlockCompletion.Down && !bbiBlockmyPrgs.Down && !bbiBlockActiveStages.Down)
                        {
                        iObjectClosureBlock = 0;
                        }
                    else if (bbiBlockActiveStages.Down)
                        iObjectClosureBlock = 3;
                    else if (bbiBlockmyPrgs.Down)
                        iObjectClosureBlock = 1;
                    else if (bbiBlockCompletion.Down)
                        iObjectClosureBlock = 2;

                    // Reads the routing's progress-and-closure setting into iProgClose. A lookup
                    // failure aborts before anything is sent.
                    if (ocWF.GetProgAndClose(this.iRoutingId, this.iRoutingSubId, ref iProgClose, ref rsErr) != 1)
                        {
                        return i_Ret;
                        }

                    // When the routing setting is 2, leaving every block toggle up is rejected
                    // with an inline English message rather than a catalogue message.
                    if (iProgClose == 2)
                        {
                        if (iObjectClosureBlock == 0)
                            {
                            rsErr = "You are only allowed to select 'Block Progress and Closure' or 'Do not Block Progress but Block Closure'";
                            return i_Ret;
                            }
                        }
                    }
                else if (eSendType == cWorkFlow.SendType.Forwarded)
                    {
                    iObjectClosureBlock = 0;
                    }

                #endregion

                // Confirms that the workspace entry in oDsWSDetails still exists before any text
                // is merged or any nucleus call is made.
                if (ocWF.CheckEntryStillThere(this.oDsWSDetails, ref rsErr) != 1)
                    return i_Ret;

                #region : Subject Interpretation :

                // The subject can no longer be empty at this point, because a blank subject was
                // either replaced by "FW:" or caused a return. In practice this always runs the
                // mail-merge.
                if (sMessageSubject.Length > 0)
                    {
                    if (MailInterpret(sMessageSubject, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sMailMergeSub, ref rsErr) != 1)
                        {
                        return i_Ret;
                        }
                    sMessageSubject = sMailMergeSub;
                    }

                #endregion

                #region : Message Interpretation :

                if (sMessageBody.Length > 0)
                    {
                    // Clears the shared output variable so that a failed body merge cannot reuse
                    // the merged subject text.
                    sMailMergeSub = string.Empty;
                    if (MailInterpret(sMessageBody, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sMailMergeSub, ref rsErr) != 1)
                        {
                        return i_Ret;
                        }
                    sMessageBody = sMailMergeSub;
                    }

                #endregion

                // Set just before the nucleus work and restored in the finally block, including
                // when an exception is thrown.
                Cursor.Current = Cursors.WaitCursor;

                #region : Call Nucleus Program :

                aSubject = new string[1];
                string[] sStatus_Array_SQL = null;
                Nucleus_GateWay.cWorkFlow oWFSQL = new Nucleus_GateWay.cWorkFlow(ref oTools);

                // check required parameters
                var aNucleus_Return = oWFSQL.GetSchema(NucleusEnumerators.WorkFlow.Operations.Forward, ref oDs, ref sStatus_Array_SQL);
                if (aNucleus_Return == NucleusEnumerators.ReturnCode_Nucleus.Error)
                    {
                    throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                    }

                // Main
                DataRow dr = oDs.Tables["INPUT_MAIN"].NewRow();
                // PROCESS_ID 1 is used in every input table so that the main, mail and resource
                // rows belong to the same process.
                dr["PROCESS_ID"] = 1;
                dr["RUN_ID"] = iRunId;
                dr["ROUTING_ID"] = iRoutingId;
                dr["ROUTING_SUB_ID"] = iRoutingSubId;
                // The stored en-US string is parsed and formatted again with the same culture, so
                // the column receives the same "yyyy/MMM/dd HH:mm" text.
                if (sAlertDate == "NULL")
                    dr["ALERT_DATE"] = DBNull.Value;
                else
                    dr["ALERT_DATE"] = Convert.ToDateTime(sAlertDate, CultureInfo.CreateSpecificCulture("en-US")).ToString("yyyy/MMM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                if (sDueDate == "NULL")
                    dr["DUE_DATE"] = DBNull.Value;
                else
                    dr["DUE_DATE"] = Convert.ToDateTime(sDueDate, CultureInfo.CreateSpecificCulture("en-US")).ToString("yyyy/MMM/dd HH:mm", CultureInfo.CreateSpecificCulture("en-US"));
                dr["PROGRESS_AND_CLOSURE"] = iObjectClosureBlock;
                // An empty body is replaced by caption M_8398, so ROUTING_COMMENTS is never left
                // blank.
                dr["ROUTING_COMMENTS"] = (sMessageBody != null && sMessageBody.Length > 0 ? sMessageBody : WMsg.MsgManager.GetCaptions("M_8398"));
                // Truncated to 255 characters. A 300-character subject keeps characters 0–254, and
                // the same cut is applied to MAIL_SUBJECT below.
                dr["TASK_FOR_FORWARD_USER"] = (sMessageSubject.Length > 255 ? sMessageSubject.Substring(0, 255) : sMessageSubject);
                oDs.Tables["INPUT_MAIN"].Rows.Add(dr);

                // mail
                dr = oDs.Tables["INPUT_MAIL"].NewRow();
                dr["PROCESS_ID"] = 1;
                dr["MAIL_SUBJECT"] = (sMessageSubject.Length > 255 ? sMessageSubject.Substring(0, 255) : sMessageSubject);
                dr["MAIL_CONTENT"] = sMessageBody;
                oDs.Tables["INPUT_MAIL"].Rows.Add(dr);

                // Builds a "*,"-prefixed query for the recipients of pending history rows
                // (GUIDED_UNGUIDED 0, STATUS 0) of this routing and run. The result lands in
                // ods_CheckList.
                aSubject[0] = "*"
                    + ",select SENT_TO from " + "WF_RUN_ROUTING_HISTORY "
                    + " where  ROUTING_ID = " + iRoutingId
                    + " and  RUN_ID = " + iRunId
                    + " AND GUIDED_UNGUIDED =0 and STATUS = 0";

                oTools.GetData(oTools.Native, aSubject, ref ods_CheckList, ref rsErr);

                // Defaults to 1 and is not reset between rows. When a table lacks CAN_FORWARD, the
                // last parsed value carries over, which includes a value from the To loop flowing
                // into the CC loop. A value that fails to parse becomes 0, because TryParse writes
                // 0 on failure.
                int iCanForward = 1;

                //Resources
                DataTable dtTemp = new DataTable();
                // Projects only the columns that exist, with distinct=true. For example, a login
                // listed twice with the same CAN_FORWARD and PLAN_DATE becomes one resource row,
                // while differing values keep both rows.
                if (oDtToUser != null && oDtToUser.Rows.Count > 0)
                    {
                    if (oDtToUser.Columns.Contains("CAN_FORWARD")
                        && oDtToUser.Columns.Contains("PLAN_DATE"))
                        dtTemp = new DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "CAN_FORWARD", "PLAN_DATE" });
                    else if (!oDtToUser.Columns.Contains("CAN_FORWARD")
                        && oDtToUser.Columns.Contains("PLAN_DATE"))
                        dtTemp = new DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "PLAN_DATE" });
                    else if (oDtToUser.Columns.Contains("CAN_FORWARD"))
                        dtTemp = new DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "CAN_FORWARD" });
                    else
                        dtTemp = new DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME" });
                    }
                // If oDtToUser was empty, dtTemp stays a new empty table and no To resource rows
                // are added.
                foreach (DataRow drRes in dtTemp.Rows)
                    {
                    if (oDtToUser.Columns.Contains("CAN_FORWARD"))
                        {
                        int.TryParse(drRes["CAN_FORWARD"].ToString(), out iCanForward);
                        }

                    dr = oDs.Tables["INPUT_RESOURCES"].NewRow();
                    dr["PROCESS_ID"] = 1;
                    // The login is passed through oTools.CompileSQL before it is stored in the
                    // resource row.
                    dr["LOGIN_NAME"] = oTools.CompileSQL(drRes["LOGIN_NAME"].ToString());
                    dr["CAN_FORWARD"] = iCanForward;

                    // PLAN_DATE is written only when the schema table and the projected source
                    // both have the column and the value parses. Otherwise the column is left
                    // unset on the new row.
                    DateTime dtPlanDate = new DateTime();
                    if (oDs.Tables["INPUT_RESOURCES"].Columns.Contains("PLAN_DATE")
                        && dtTemp.Columns.Contains("PLAN_DATE")
                        && DateTime.TryParse(drRes["PLAN_DATE"].ToString(), out dtPlanDate))
                        {
                        dr["PLAN_DATE"] = dtPlanDate;
                        }

                    oDs.Tables["INPUT_RESOURCES"].Rows.Add(dr);
                    }

                // CC recipients are projected without PLAN_DATE, so their resource rows never
                // carry a planned date.
                dtTemp = new DataTable();
                if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                    {
                    if (oDtCcUser.Columns.Contains("CAN_FORWARD"))
                        dtTemp = new DataView(oDtCcUser).ToTable(true, new string[] { "LOGIN_NAME", "CAN_FORWARD" });
                    else
                        dtTemp = new DataView(oDtCcUser).ToTable(true, new string[] { "LOGIN_NAME" });
                    }
                foreach (DataRow drRes in dtTemp.Rows)
                    {
                    if (oDtCcUser.Columns.Contains("CAN_FORWARD"))
                        {
                        int.TryParse(drRes["CAN_FORWARD"].ToString(), out iCanForward);
                        }

                    dr = oDs.Tables["INPUT_RESOURCES"].NewRow();
                    dr["PROCESS_ID"] = 1;
                    dr["LOGIN_NAME"] = oTools.CompileSQL(drRes["LOGIN_NAME"].ToString());
                    dr["CAN_FORWARD"] = iCanForward;
                    oDs.Tables["INPUT_RESOURCES"].Rows.Add(dr);
                    }

                // Accept changes asap or else you rows will not go.
                oDs.AcceptChanges();


                // Validate
                int iReturnValue = 0;
                // The process-level validation runs only when this pre-check returns 1. Any other
                // value skips straight to execution.
                iReturnValue = oWFSQL.ValidateWFBeforeExecution();
                if (iReturnValue == 1)
                    {
                    aNucleus_Return = oWFSQL
                        .ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Forward, ref oDs, ref sStatus_Array_SQL);

                    if (aNucleus_Return == NucleusEnumerators.ReturnCode_Nucleus.Error)
                        {
                        // A nucleus-supplied message in INPUT_MAIN takes priority. Otherwise the
                        // last entry of the status array is used with its message tags stripped.
                        if (oDs.Tables["INPUT_MAIN"].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                            {
                            rsErr = oDs.Tables["INPUT_MAIN"].Rows[0]["_NUCLEUS_ERROR_MESSAGE_"].ToString();
                            i_Ret = -1;
                            throw new Exception(rsErr);
                            }
                        else
                            {
                            rsErr = oWFSQL.RemoveMessageTag(sStatus_Array_SQL[sStatus_Array_SQL.Length - 1].ToString());
                            i_Ret = -1;
                            throw new Exception(rsErr);
                            }
                        }
                    }

                // Execute
                aNucleus_Return = oWFSQL
                    .WFProcess(NucleusEnumerators.WorkFlow.Operations.Forward, ref oDs, ref sStatus_Array_SQL);

                // Execution failure always throws. rsErr is first taken from the last status entry
                // and is replaced by the "already exists" text only when bHasMyObject is set.
                if (aNucleus_Return == NucleusEnumerators.ReturnCode_Nucleus.Error)
                    {
                    rsErr = oWFSQL.RemoveMessageTag(sStatus_Array_SQL[sStatus_Array_SQL.Length - 1].ToString()); // This is to remove the message tags #$#
                    i_Ret = -1;
                    if (bHasMyObject)
                        {
                        rsErr = WMsg.MsgManager.GetMessage("M_3557") + sObjectTypeForMsg + "(s) already exist in the selected recipient(s) workspace. " + sObjectTypeForMsg + "(s) will not be send to those users. ";
                        }
                    throw new Exception(rsErr);
                    }
                #endregion

                // The workspace refresh fires only after a successful execution.
                oTools.RefreshWorkspace_Event(Tools.RefreshWS.Send, 0, 0, 0, false);

                if (bHasMyObject)
                    {
                    rsErr = WMsg.MsgManager.GetMessage("M_3557") + sObjectTypeForMsg + "(s) already exist in the selected recipient(s) workspace. " + sObjectTypeForMsg + "(s) will not be send to those users. ";
                    }
                i_Ret = 1;
                // The merged body and subject are stored for the later mail step. They are set
                // only on success.
                sOutlookMessage = sMessageBody;
                sOutlookSubject = sMessageSubject;
                }
            finally
                {
                // Runs on success, early return or exception, so the cursor is always restored.
                oMailTools = null;
                Cursor.Current = Cursors.Default;
                }

            return i_Ret;
            }

        #endregion

        #region : SendBy PassRecall :

        private int ByPass(cWorkFlow.SendOption veSendOption, int iNextStage, ref string rsErr)
            {
            // The overall result. It becomes 1 only when cWorkFlow.ByPass returns 1, and every
            // validation exit leaves it at -1.
            int i_Ret = -1;
            int i_Return = -1;
            // Gates the nucleus call. It starts at 1, and only the can-forward query results below
            // can lower it to -1.
            int i_SubReturn = 1;
            int i_CCret = 0;
            string[] sArrRead = null;
            DataSet oDsCanForward = new DataSet();
            cWorkFlow ocWF = new cWorkFlow(ref oTools);
            DataSet oDsResources = new DataSet();
            DataSet oDsPlanCh1 = new DataSet();

            string sSubject = string.Empty;
            string sAlertDate = string.Empty;
            string sBody = string.Empty;
            string sMailMergeSub = string.Empty;
            MailTools dlMail = new MailTools(ref oTools);
            CSecurity ocSecurity = new CSecurity(ref oTools);

            try
                {
                // Stage type 3 needs the object's stream to have started. Recall and the other
                // options report different messages when it has not.
                bool bStreamStarted = this.GetObjectStatus();
                //Task must be started
                if (iStageType == 3 && !bStreamStarted)
                {                  
                    if (veSendOption == cWorkFlow.SendOption.Recall)
                        rsErr = WMsg.MsgManager.GetCaptions("M_8500");
                    else
                        rsErr = WMsg.MsgManager.GetMessage("M_17655");

                    return i_Ret;
                }

                // : To User Validation :
                if (txtToUser.Text.Trim().Length == 0)
                    {
                    // 7534, 'To Recipient cannot be empty'
                    rsErr = WMsg.MsgManager.GetMessage("M_7534");
                    return i_Ret;
                    }

                DataSet oDs = new DataSet();
                //valid_logins = 1 && valid_mails = 2
                if (dlMail.ValidateLoginAndMailId(ref oDs, this.sToLoginNames, this.sCcLoginNames, string.Empty, true, false, true, ref rsErr) != 1)
                    {
                    return i_Ret;
                    }

                if (this.MakeUserList(oDs, ref rsErr) != 1)
                    {
                    return i_Ret;
                    }

                // At least one non-deleted To row (CC_USER 0) must remain after MakeUserList,
                // otherwise the method returns with catalogue message M_6511.
                if (oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0").Length == 0)
                    {
                    rsErr = WMsg.MsgManager.GetMessage("M_6511");
                    return i_Ret;
                    }

                // When the preview form exists, its stage resource details update the planned
                // dates and sequences in oDtToUser before the sequences are checked.
                if (ofWfPreview != null)
                    {
                    UpdatePlannedDate_Sequence(ref oDtToUser, ofWfPreview.StageResourceDetails);
                    }

                int i = 1;
                // For approval mode 2, blank SEQUENCE_ORIGINAL values get the negative of the
                // row's position among the filtered rows. For example, rows whose sequences are
                // blank, 5 and blank become -1, 5 and -3, because i also counts the rows that
                // already had a sequence.
                if (iApprovalOfStage == 2)
                {
                    foreach (DataRow dr1 in oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0"))
                    {
                        if (dr1["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty))
                            dr1["SEQUENCE_ORIGINAL"] = i * -1;

                        i += 1;
                    }

                    // to handle runtime generated sequences, after filtering any wrong numbers.
                    if (ValidateSeq(oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0"), ref oDtToUser, ref rsErr) != 1)
                        return i_Ret;
                }

                sArrRead = new string[1];

                int iActualTaskColFound = 0;
                // For a task, the query counts open MOM items (STATUS 0) that are linked through
                // WBS_OBJECTS rows with PROGRESS_AND_CLOSURE 2. Any count above 0 blocks the send,
                // and a query failure also returns -1.
                if (sObjectType == "TSK" && iObjectId > 0)
                {
                    DataSet oDsTsk = null;
                    sArrRead[0] = "*, SELECT COUNT(*) FROM "
                         + "WBS_OBJECTS WTA INNER JOIN MOM_DETAILS MD ON WTA.OBJECT_ID=MD.ITEM_ID "
                         + " WHERE MD.STATUS=0"
                         + " AND WTA.PROGRESS_AND_CLOSURE=2"
                         + " AND WTA.TASK_ID =" + iObjectId;
                    if (oTools.GetData(oTools.Native, sArrRead, ref oDsTsk, ref rsErr) != 1)
                        return i_Ret;

                    if (oDsTsk != null && oDsTsk.Tables.Count > 0 && oDsTsk.Tables[0].Rows.Count > 0)
                    {
                        int.TryParse(oDsTsk.Tables[0].Rows[0][0].ToString(), out iActualTaskColFound);
                        if (iActualTaskColFound > 0)
                        {
                            // 3523, "This task can not be send to the next stage as there are mom with status 'Not Ok' in this stage."
                            rsErr = WMsg.MsgManager.GetMessage("M_3523");
                            return i_Ret;
                        }
                    }
                }


                #region : Others :
                /////added for date
                if (biAlertDate.EditValue != null)
                    sAlertDate = biAlertDate.EditValue.ToString();

                // A blank subject is built from the stage names. With both names longer than one
                // character, it is caption M_8248 + " " + current + " do " + next. With only the
                // next name, it is M_8249 + " " + next. In any other case, including a
                // one-character current name, the subject stays blank and merging is skipped.
                sSubject = txtSubject.Text.ToString();
                if (sSubject.Trim().Length < 1)
                    {
                    if (sCurrentStageName.Trim().Length > 1 && sNextStageName.Trim().Length > 1)
                        sSubject = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + " do " + sNextStageName;
                    else if (sCurrentStageName.Trim().Length < 1 && sNextStageName.Trim().Length > 1)
                        sSubject = WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                    }

                // Unlike Forward, an empty body is passed on as-is, with no default caption.
                sBody = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErr);
                #endregion

                #region : Subject Interpretation :

                if (sSubject.Length > 0)
                    {
                    if (MailInterpret(sSubject, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sMailMergeSub, ref rsErr) != 1)
                        {
                        return i_Ret;
                        }
                    sSubject = sMailMergeSub;
                    }

                #endregion

                #region : Mail Interpretation :

                // Same merge as the subject, with the output variable cleared first so that the
                // subject result cannot leak into the body.
                if (sBody.Length > 0)
                    {
                    sMailMergeSub = string.Empty;
                    if (MailInterpret(sBody, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sMailMergeSub, ref rsErr) != 1)
                        {
                        return i_Ret;
                        }
                    sBody = sMailMergeSub;
                    }

                #endregion

                // Tells cWorkFlow whether the operation is a recall. Other send options leave the
                // flag at its default.
                if (veSendOption == cWorkFlow.SendOption.ByPass)
                    {
                    ocWF.BIsByRecall = false;
                    }
                else if (veSendOption == cWorkFlow.SendOption.Recall)
                    {
                    ocWF.BIsByRecall = true;
                    }

                #region : Safe / Privilege / Licence :

                // For each query row, a failed read or a non-empty ERROR_MSG on a row with
                // CAN_FORWARD "0" sets QUERY_RESULT 0 and i_SubReturn -1. A readable result on a
                // forwardable row sets QUERY_RESULT 1.
                if (oDsCanForward != null && oDsCanForward.Tables.Count > 0)
                    {
                    if (oDsCanForward.Tables[0].Rows.Count > 0)
                        {
                        sArrRead = new string[1];

                        foreach (DataRow dr in oDsCanForward.Tables[0].Rows)
                            {
                            sArrRead[0] = dr["QUERY"].ToString();
                            if (oTools.GetData(oTools.Native, sArrRead, ref oDsPlanCh1, ref rsErr) != 1)
                                //  Getting false value
                                {
                                if (dr["CAN_FORWARD"].ToString() == "0")
                                    {
                                    i_SubReturn = -1;
                                    dr["QUERY_RESULT"] = 0;
                                    rsErr = WMsg.MsgManager.GetMessage("M_5487") + sErr;
                                    }
                                }
                            else if (oDsPlanCh1 != null && oDsPlanCh1.Tables.Count > 0 && oDsPlanCh1.Tables[0].Rows.Count > 0)
                                {
                                if (dr["CAN_FORWARD"].ToString() == "0")
                                    {
                                    dr["QUERY_RESULT"] = 0;

                                    if (oDsPlanCh1.Tables[0].Rows[0]["ERROR_MSG"].ToString() != string.Empty)
                                        {
                                        i_SubReturn = -1;
                                        rsErr =
                                        rsErr = WMsg.MsgManager.GetMessage("M_5487") + oDsPlanCh1.Tables[0].Rows[0]["ERROR_MSG"].ToString();
                                        }
                                    }
                                else
                                //no error from database and force ok
                                    {
                                    dr["QUERY_RESULT"] = 1;
                                    }
                                }
                            }
                        }
                    }

                #endregion

                Cursor.Current = Cursors.WaitCursor;

                #region : Run Nucleus :
                // When any can-forward check failed, nothing is sent, i_Ret stays -1, and rsErr
                // holds the last failure message.
                if (i_SubReturn == 1)
                    {
                    // Keeps only non-deleted To rows that belong to the target stage. Setting
                    // RowFilter changes oDtToUser's shared DefaultView, so the filter remains
                    // after this method returns.
                    oDtToUser.DefaultView.RowFilter = " CC_USER = 0 AND ROW_STATUS <> 'D' and STAGE_ID = " + iNextStage.ToString();
                    DataTable res = oDtToUser.DefaultView.ToTable();

                    if (oDsResources != null && oDsResources.Tables.Count > 0)
                        {
                        oDsResources = null;
                        oDsResources = new DataSet();
                        }
                    // ToTable returns a new detached table, so it can be added to this DataSet
                    // without conflicting with oDtToUser.
                    oDsResources.Tables.Add(res);
                    oDsResources.AcceptChanges();

                    res = null;
                    if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                        {
                        // CC rows for the same stage are appended into the To copy with ImportRow,
                        // which matches columns by name. CC columns missing from the To table are
                        // dropped.
                        oDtCcUser.DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D' and STAGE_ID = " + iNextStage.ToString();
                        res = oDtCcUser.DefaultView.ToTable();

                        foreach (DataRow dr in res.Rows)
                            {
                            oDsResources.Tables[0].ImportRow(dr);
                            }
                        oDsResources.AcceptChanges();
                        }

                    // Bypass and recall share cWorkFlow.ByPass and differ in the operation enum.
                    // Recall also turns off the checklist display, and when bOnlyRecallOption is
                    // set it works against oDsRecallWSDetails instead of oDsWSDetails.
                    if (veSendOption == cWorkFlow.SendOption.ByPass)
                        {
                        i_Return = ocWF.ByPass(sAlertDate, iNextStage, sBody, sSubject, sSubject, Shared.Enumerators.Workflow.WorkflowOperation.ByPass,
                                                              ref oDsWSDetails, ref oDsResources, ref rsErr, ref sMailIdentifier);
                        }
                    else if (veSendOption == cWorkFlow.SendOption.Recall)
                        {
                        if (bOnlyRecallOption)
                            {
                            ocWF.bDoNotDisplayCheckLists = true;
                            i_Return = ocWF.ByPass(sAlertDate, iNextStage, sBody, sSubject, sSubject, Shared.Enumerators.Workflow.WorkflowOperation.Recall,
                                                                  ref oDsRecallWSDetails, ref oDsResources, ref rsErr, ref sMailIdentifier);
                            }
                        else
                            {
                            ocWF.bDoNotDisplayCheckLists = true;
                            i_Return = ocWF.ByPass(sAlertDate, iNextStage, sBody, sSubject, sSubject, Shared.Enumerators.Workflow.WorkflowOperation.Recall,
                                                                  ref oDsWSDetails, ref oDsResources, ref rsErr, ref sMailIdentifier);
                            }
                        }

                    // Any other return leaves i_Ret at -1, with rsErr as set by cWorkFlow.ByPass.
                    if (i_Return == 1)
                        {
                        i_CCret = 1;
                        i_Ret = 1;
                        }
                    }
                #endregion

                // These are assigned even when the send was skipped or failed, as long as no early
                // return happened.
                sOutlookSubject = sSubject;
                sOutlookMessage = sBody;
                }
            finally
                {
                // Drops the local references and restores the cursor on every exit path.
                sArrRead = null;
                oDsCanForward = null;
                ocWF = null;
                oDsResources = null;
                oDsPlanCh1 = null;
                sSubject = null;
                sAlertDate = null;
                sBody = null;
                sMailMergeSub = null;
                dlMail = null;

                Cursor.Current = Cursors.Default;
                }

            return i_Ret;
            }

        #endregion

        #region : Task Status and Document Status :

        /// <summary>
        /// A task counts as started when its status is 3 and a document when its status is 1. Any
        /// other object type, a missing row or an exception gives false, because the helpers'
        /// return codes are ignored and the statuses start at -1.
        /// </summary>
        private bool GetObjectStatus()
        {
            bool bStreamStarted = false;
            try
            {
                if (sObjectType == "TSK")
                {
                    int iTaskStatus = -1;

                    // Get the task status, this will be used for forward allowance.
                    GetTaskStatus(ref iTaskStatus);

                    bStreamStarted = (iTaskStatus == 3);
                }
                else if (sObjectType == "DOC")
                {
                    int iDocStatus = -1;
                    // Get the document status, this will be used for forward allowance.
                    GetDocStatus(ref iDocStatus);

                    bStreamStarted = (iDocStatus == 1);
                }
            }
            catch
            {
            }
            return bStreamStarted;
        }

        /// <summary>
        /// this will get the task status for the iObjectid data member
        /// </summary>
        /// <param name="iTaskStatus">(out) returns the task status</param>
        /// <returns>1 - if successful. -1 - otherwise</returns>
        private int GetTaskStatus(ref int iTaskStatus)
            {
            // Reads WBS_DETAILS.STATUS for iObjectId. A GetData result below 1 is thrown and
            // caught, giving -1. A STATUS value that does not parse still returns 1, with
            // iTaskStatus set to 0 by TryParse.
            int i_Ret = -1;
            string sErr = string.Empty;
            string[] sArrRead = new string[1];
            DataSet oDsStatus = new DataSet();

            try
                {
                sArrRead[0] = string.Format("*, \r\n"
                    + "                SELECT  STATUS FROM WBS_DETAILS \r\n"
                    + "                WHERE   TASK_ID = {0}", iObjectId.ToString());

                if (oTools.GetData(oTools.Native, sArrRead, ref oDsStatus, ref sErr) < 1)
                    throw new Exception(sErr);

                if (oDsStatus != null && oDsStatus.Tables.Count > 0 && oDsStatus.Tables[0].Rows.Count > 0)
                    {
                    int.TryParse(oDsStatus.Tables[0].Rows[0]["STATUS"].ToString(), out iTaskStatus);
                    i_Ret = 1;
                    }

                return i_Ret;
                }
            catch
                {
                return i_Ret;
                }
            }

        /// <summary>
        /// this will get the document status for the iObjectid data member
        /// </summary>
        /// <param name="iDocStatus">(out) returns the document status</param>
        /// <returns>1 - if successful. -1 - otherwise</returns>
        private int GetDocStatus(ref int iDocStatus)
            {
            // Reads DOC_INFO.DOC_STATUS for iObjectId. Only a negative GetData result is treated
            // as failure, so a 0 result falls through to the row check. With no row, the method
            // returns -1 and iDocStatus is left unchanged.
            string[] sArrRead = null;
            string sTRM = string.Empty;
            int i_Ret = -1;

            try
                {
                DataSet oDs1 = new DataSet();
                sArrRead = new string[1];
                sArrRead[0] = "*, "
                    + "SELECT DOC_STATUS "
                    + "FROM DOC_INFO "
                    + " WHERE IDOC_ID = " + iObjectId;
                if (oTools.GetData(oTools.Native, sArrRead, ref oDs1, ref sTRM) < 0)
                    throw new Exception(sTRM);

                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                    {
                    int.TryParse(oDs1.Tables[0].Rows[0]["DOC_STATUS"].ToString(), out iDocStatus);
                    i_Ret = 1;
                    }

                return i_Ret;
                }
            catch
                {
                return i_Ret;
                }
            }

        /// <summary>
        /// Get the workflow status.
        /// </summary>
        /// <param name="iWFStatus">(out) returns the work flow status</param>
        /// <param name="rsErr">[out] returns the error if any from the function.</param>
        /// <returns>1 - if successful. -1 - otherwise</returns>
        private int GetWorkflowStatus(ref int iWFStatus, ref string rsErr)
            {
            // Looks up wf_run.STATUS for the object. It returns 1 only when the read succeeds, a
            // row exists and STATUS parses as an integer. Exceptions are not caught here and reach
            // the caller.
            DataSet oDsWFPRogress = new DataSet();
            string[] sArrRead = null;
            System.Text.StringBuilder oSbQuery = new System.Text.StringBuilder();
            int oWF_Status = -1; //-1 Error, 1 no error

            try
                {
                sArrRead = new string[1];
                oSbQuery.Append("*, select STATUS from wf_run where object_id=");
                oSbQuery.Append(iObjectId);
                oSbQuery.Append(" and OBJECT_TYPE=N'");
                // A null object type becomes empty, and single quotes are doubled for the N''
                // literal. For example, O'X becomes O''X inside the quotes.
                oSbQuery.Append((sObjectType ?? string.Empty).Replace("'", "''"));
                oSbQuery.Append("'");
                sArrRead[0] = oSbQuery.ToString();
                if (oTools.GetData(oTools.Native, sArrRead, ref oDsWFPRogress, ref rsErr) == 1)
                    {
                    if (oDsWFPRogress != null && oDsWFPRogress.Tables.Count > 0 && oDsWFPRogress.Tables[0].Rows.Count > 0)
                        {
                        if (int.TryParse(oDsWFPRogress.Tables[0].Rows[0]["STATUS"].ToString(), out iWFStatus))
                            {
                            // return successful information
                            oWF_Status = 1;
                            }
                        }
                    }
                }
            finally
                {
                oDsWFPRogress = null;
                }

            return oWF_Status;
            }

        #endregion
        }
    }
