/*
 * Sends a workflow object from this form and can then open the same message in Outlook. Send
 * checks the recipients, fills in a default subject, applies the guided or unguided routing rules
 * and checks user sequences through ValidateNextStage and ValidateSeq. It then writes one outbox
 * row and passes it to cSendObjects.FillOutbox. SendOutlookMail reads what a successful Send
 * leaves in form fields (sOutlookSubject, sOutlookMessage, sMailIdentifier, oDtToUser, oDtCcUser),
 * so it only makes sense after Send returns 1. The int methods return 1 on success and -1 on
 * failure, with the message in rsErr.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Data;

using Shared;
using WSecurity;
using Nucleus_GateWay;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using System.Data.SqlClient;
using Workflow;
using WMsg;
using Search;
using CheckList;
using Lassalle.Flow;
using DevExpress.XtraGrid.Views.Layout;
using CustomizedControls;
using WrenchEditorControl;



namespace Workflow
{
    public partial class frmSendObject:System.Windows.Forms.Form
    {
        #region "  Send Methods  "

        /// <summary>
        /// Returns 1 when the send completes and -1 on any early exit, usually with a message in
        /// rsErr. Some exits return -1 without setting rsErr here: the No answer on the subject
        /// prompt and a checklist result of 0. A failing FillOutbox throws instead of returning,
        /// and the exception reaches the caller because there is no catch. The finally block still
        /// runs on every path.
        /// </summary>
        private int Send(cWorkFlow.WorkflowType veWFType, cWorkFlow.SendOption veSendOption, cWorkFlow.SendType veSendType, ref string rsErr)
        {

            // Response code: 0 when the OK button is down, 1 when the Rejected button is down, and
            // 2 otherwise. It decides the LINK_TYPE filter on the next stages and which stored
            // subject is used.
            int iResponse = 0;
            // Stays -1 until the last statement of the try block sets it to 1, so every early
            // return reports failure.
            int iReturnValue = -1;
            string sComment = string.Empty;
            string sSubject = string.Empty;
            string sMailMessage = string.Empty;
            string sObjectTypeName = string.Empty;
            string sParam = string.Empty;
            string sError = string.Empty;
            string[] arrQuery = null;
            string[] asParams = null;
            string sValidationMessage = string.Empty;
            System.Data.DataSet oDsValues = new System.Data.DataSet();
            System.Data.DataSet oDsNextStageRes = new System.Data.DataSet();
            System.Data.DataSet oDsToCC_Users = new System.Data.DataSet();
            System.Data.DataTable oDtNextStage = null;
            System.Data.DataSet oDsCheckInStaControl = new System.Data.DataSet();
            System.Data.DataSet oDsOutBoxSchema = new System.Data.DataSet();
            System.Data.DataRow oDrFillOutbox = null;
            System.Data.DataSet oDsTaskUsers = new System.Data.DataSet();
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            cSendObjects oSendObjects = new cSendObjects(ref oTools);
            // Starts as LastUser and is overwritten only by IsLastUserInSequence in the
            // approval-mode-2 check.
            cWorkFlow.SequenceStatus eSequenceStatus = cWorkFlow.SequenceStatus.LastUser;
            Utilities.MailTools oMailTools = new Utilities.MailTools(ref oTools);
            int iCurrentSeq = -1;
            int iCnt = 0;
            int iNotifyCnt = 0;
            int iSelectStageId = -1;
            int iSeqNumber = 1;
            int iNext_Stage_Id = -1;
            // Defaults to true and is refreshed only when iApprovalOfStage is 1. In every other
            // approval mode, the part and BOM branches depend only on stage type, send option and
            // object type.
            bool bLast_User_In_Current_Stage = true;
            System.Data.DataSet oDsSelectedStageValidateSEQ = new System.Data.DataSet();
            try
            {
                /********** AUTO POPULATE SUBJECT **********/
                sSubject = txtSubject.Text.ToString();
                // Errors from ReplaceTags go to the field sErr, not rsErr, and its return value is
                // not checked, so a tag problem does not stop the send.
                sMailMessage = oTools.ReplaceTags(lambEditor.DocumentText.ToString(), true, ref sErr);
                // Only guided sends read the response buttons here. Unguided sends keep 0, and the
                // unguided block sets 0 again.
                if (veWFType == cWorkFlow.WorkflowType.SendGuided)
                    iResponse = bbiResponseOK.Down ? 0 : (bbiResponseRejected.Down ? 1 : 2);
                // This is true unless the stage type is 4 and the option is Approve. For example,
                // stage type 4 with SendOption.Send still validates recipients, while stage type 4
                // with Approve goes to the else branch.
                if (iStageType != 4 || (veSendOption != cWorkFlow.SendOption.Approve && iStageType == 4))
                {
                    // The To text box must hold something other than whitespace before any login
                    // lookup runs.
                    if (txtToUser.Text.Trim().Length == 0)
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_7534");
                        return iReturnValue;
                    }
                    // Validates the To and CC login lists and fills oDsValues for MakeUserList.
                    // Any result other than 1 aborts, and rsErr is passed through for the callee
                    // to fill.
                    if (oMailTools.ValidateLoginAndMailId(ref oDsValues, sToLoginNames, sCcLoginNames, "", true, false, true, ref rsErr) != 1)
                    {
                        return iReturnValue;
                    }

                    // Works on the oDsValues filled by the previous call, so the order of these
                    // two calls matters.
                    if (MakeUserList(oDsValues, ref rsErr) != 1)
                    {
                        return iReturnValue;
                    }

                    // Always validates with SendOption.Send, whatever veSendOption is.
                    if (oSendObjects.ValidateOnSend(cWorkFlow.SendOption.Send, oDsWSDetails, sObjectName, ref rsErr) != 1)
                        return iReturnValue;

                    // A subject is generated only when the user left it empty. A typed subject is
                    // kept as it is.
                    if (sSubject.Length == 0)
                    {
                        /********** IF IT IS A CONDITIONAL WORKFLOW EXECUTION AND NO STAGE SELECTED **********/
                        if (iConditionalStage == 0 && iParallelStageSelCount == 1 || iConditionalStage == 1)
                        {
                            // Answering No returns -1 at the else below without setting rsErr
                            // here.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_805"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                            {
                                if (iConditionalStage == 0 && iParallelStageSelCount == 1 || iConditionalStage == 1)
                                {
                                    // For an approval, a stored OK subject wins. Otherwise team id
                                    // 1 gets a fixed sentence for TSK, DOC or DCN, and other teams
                                    // get text built from the current and next stage names. Under
                                    // team 1 any other object type keeps an empty subject.
                                    if (iResponse == 0)
                                    {
                                        if (sSubjectOK.Length > 0)
                                            sSubject = sSubjectOK;
                                        else
                                        {
                                            if (iWorkflowTeamId == 1)
                                            {
                                                if (sObjectType == "TSK")
                                                    sSubject = "This Task has been manually sent through an unguided workflow.";
                                                else if (sObjectType == "DOC")
                                                    sSubject = "This Document has been manually sent through an unguided workflow.";
                                                else if (sObjectType == "DCN")
                                                    sSubject = "This Change Note has been manually sent through an unguided workflow.";
                                            }
                                            else
                                                sSubject = "Finished " + sCurrentStageName + " do " + sNextStageName;
                                        }
                                    }
                                    else if (iResponse == 1)
                                    {
                                        // The rejection branch uses the stored rejected subject,
                                        // or caption text around the two stage names.
                                        if (sSubjectRejected.Length > 0)
                                            sSubject = sSubjectRejected;
                                        else
                                        {
                                            if (iWorkflowTeamId == 1)
                                            {
                                                if (sObjectType == "TSK")
                                                    sSubject = "This Task has been manually sent through an unguided workflow.";
                                                else if (sObjectType == "DOC")
                                                    sSubject = "This Document has been manually sent through an unguided workflow.";
                                                else if (sObjectType == "DCN")
                                                    sSubject = "This Change Note has been manually sent through an unguided workflow.";
                                            }
                                            else
                                                sSubject = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                                        }
                                    }
                                    else if (iResponse == 2)
                                    {
                                        // Response 2 follows the same pattern. Under team 1 only
                                        // TSK and DOC get a sentence, so DCN keeps an empty
                                        // subject here.
                                        if (sSubjectMoreInfo.Length > 0)
                                            sSubject = sSubjectMoreInfo;
                                        else
                                        {
                                            if (iWorkflowTeamId == 1)
                                            {
                                                if (sObjectType == "TSK")
                                                    sSubject = "This Task has been manually sent through an unguided workflow.";
                                                else if (sObjectType == "DOC")
                                                    sSubject = "This Document has been manually sent through an unguided workflow.";
                                            }
                                            else
                                                sSubject = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                return iReturnValue;
                            }
                        }
                    }
                }
                else
                {
                    // An approval at stage type 4 skips all the recipient checks above. It runs
                    // ValidateBeforeApproval only when iSiteWEI is 1.
                    if (veSendOption == cWorkFlow.SendOption.Approve && iSiteWEI == 1)
                    {
                        if (ValidateBeforeApproval(iRunId, iRoutingId, ref rsErr) != 1)
                        {
                            return iReturnValue;
                        }
                    }
                }


                /********** FOR GUIDED WORKFLOWS **********/
                if (veWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // The response is read again from the same buttons, with the same mapping as
                    // before.
                    if (bbiResponseOK.Down)
                        iResponse = 0;
                    else if (bbiResponseRejected.Down)
                        iResponse = 1;
                    else
                        iResponse = 2;

                    /********** IF IT IS A CONDITIONAL STAGE **********/
                    if (iStageType != 4 || (veSendOption != cWorkFlow.SendOption.Approve && iStageType == 4))
                    {
                        if (iConditionalStage == 1)
                        {
                            // Only approval modes 1 and 2 on a conditional stage reach the
                            // object-name mapping and the cache lookup.
                            if (iApprovalOfStage == 1 || iApprovalOfStage == 2)
                            {
                                /********** IF APPROVED **********/
                                if (iResponse == 0)
                                {
                                    // Maps the object type code to a display word. Any code not
                                    // listed, including an empty one, stays "object".
                                    sObjectTypeName = "object";
                                    switch (sObjectType)
                                    {
                                        case "DOC":
                                            sObjectTypeName = "Document";
                                            break;
                                        case "TSK":
                                            sObjectTypeName = "Task";
                                            break;
                                        case "MOM":
                                            sObjectTypeName = "Minutes Of Meeting";
                                            break;
                                        case "DCN":
                                            sObjectTypeName = "Change Note";
                                            break;
                                        case "DCR":
                                            sObjectTypeName = "Change Request";
                                            break;
                                        case "PART":
                                            sObjectTypeName = "Part";
                                            break;
                                        case "BOM":
                                            sObjectTypeName = "Product Structure";
                                            break;
                                        default:
                                            sObjectTypeName = "object";
                                            break;
                                    }
                                    ///* Alert on Forward route start */
                                    if (iRoutingId > 0)
                                    {
                                        cUtilities oUtilities = new cUtilities(ref oTools);
                                        NucleusEnumerators.ReturnCode_Nucleus _eReturn = (NucleusEnumerators.ReturnCode_Nucleus)(-1);
                                        int iObjectType = -1;
                                        int iTagId = -1;
                                        string sTagName = string.Empty;
                                        System.Data.DataSet _oDsCache = new System.Data.DataSet();
                                        string sFwdRouteAlert = string.Empty;
                                        int iFwdRouteAlert = -1;
                                        iObjectType = 24;
                                        iTagId = 1;
                                        sTagName = "Alert on Foreward Route";
                                        _eReturn = oUtilities.GetCacheDetails(ref _oDsCache, iObjectType, iTagId, sTagName, ref sErr);
                                        if (_eReturn == NucleusEnumerators.ReturnCode_Nucleus.DataPresent)
                                        {
                                            if (_oDsCache != null && _oDsCache.Tables.Count > 0 && _oDsCache.Tables[0].Rows.Count > 0)
                                            {
                                                sFwdRouteAlert = _oDsCache.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
                                                // Enum.Parse accepts a member name or a numeric
                                                // string. Text that matches neither throws
                                                // ArgumentException, and that exception leaves Send
                                                // because it has no catch.
                                                iFwdRouteAlert = (int)Enum.Parse(typeof(NucleusEnumerators.Utilities.MessageSetting), sFwdRouteAlert);
                                            }
                                            else
                                                iFwdRouteAlert = 0;
                                        }
                                        else
                                            iFwdRouteAlert = 0;
                                        /* Alert on Forward route End */
                                    }
                                }
                            }

                        }
                    }
                }
                /********** FOR UNGUIDED WORKFLOWS **********/
                else if (veWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    // Unguided sends always use response 0, so the next stages are later filtered
                    // to LINK_TYPE 0.
                    iResponse = 0;
                    // When the send rule is null, the field keeps whatever value it already had.
                    if (beiSendRule.EditValue != null)
                    {
                        // Combo item 0 selects 0, item 2 selects 2, and item 1 selects 1 unless
                        // some To row has a sequence. For example, with three To rows whose
                        // SEQUENCE values are null, null and 3, the filter matches 2 rows rather
                        // than 3, so the value becomes 2. The ISNULL filter treats both null and 0
                        // as having no sequence.
                        if (beiSendRule.EditValue.ToString().Equals(riSendRule.Items[0].ToString()))
                        {
                            iUnguided_Next_Approval_Of_Stage = 0;
                        }
                        else if (beiSendRule.EditValue.ToString().Equals(((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)(riSendRule)).Items[1].ToString()))
                        {
                            iUnguided_Next_Approval_Of_Stage = 1;
                            //** Check if there are at least one seqenced value...
                            if (!(oDtToUser.Select("ISNULL(SEQUENCE,0)=0").Length == oDtToUser.Rows.Count))
                                iUnguided_Next_Approval_Of_Stage = 2;
                        }
                        else if (beiSendRule.EditValue.ToString().Equals(((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)(riSendRule)).Items[2].ToString()))
                        {
                            iUnguided_Next_Approval_Of_Stage = 2;
                        }
                    }

                    //** Reset the "Unguided_Next_Approval_Of_Stage" value to All users if the value is "Coming from Transmittal"...

                    if (iUnguided_Trans_Rel_Final > 0)
                        iUnguided_Next_Approval_Of_Stage = 0;

                    // Before the send, value 2 asks the database whether a transmittal is needed
                    // for the stage being sent to.
                    if (iUnguided_Trans_Rel_Final == 2)
                    {
                        /* FOR DOCUMENT AND TASK - SEND TO STUDY TEAM work flow 
                         * stage preference single select dropdown added
                         * default select STAGE_ID = 2
                         * WF_IS_TRANSMITTAL_NEEDED function takes parameter selected stage Id such as APPROVAL of IMPLEMENTATION of HLR REVIEW STAGE
                         * Moved before trasmittal line 
                         * D## 5449*/
                        if (iCurrentStageId == 1) iNext_Stage_Id = 2; else iNext_Stage_Id = 1;
                        // This tests the form field eWFType, not the veWFType parameter. If the
                        // combo value is not numeric, int.TryParse sets iNext_Stage_Id to 0 rather
                        // than keeping the 1-or-2 default.
                        if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                            if (cboUnGuidedWFStage.SelectedValue != null)
                                int.TryParse(cboUnGuidedWFStage.SelectedValue.ToString(), out iNext_Stage_Id);
                        // DOC maps to 0 and every other object type maps to 1.
                        int iObjType = sObjectType == "DOC" ? 0 : 1;
                        arrQuery = new string[1];
                        // The SQL is built by concatenating four integers, so no quoting is
                        // involved. The "*," prefix is part of the string handed to
                        // oTools.GetData.
                        arrQuery[0] = "*,SELECT dbo.WF_IS_TRANSMITTAL_NEEDED("
                         + iObjectId + "," + iWorkflowTeamId + "," + iObjType + "," + iNext_Stage_Id + ")";
                        // If GetData does not return 1, or returns no row, the send is not blocked
                        // here.
                        if (oTools.GetData(oTools.Native, arrQuery, ref oDsCheckInStaControl, ref rsErr) == 1)
                        {
                            if (oDsCheckInStaControl != null && oDsCheckInStaControl.Tables.Count > 0 && oDsCheckInStaControl.Tables[0].Rows.Count > 0)
                            {
                                // Only a non-empty result equal to 0 blocks the send, with the
                                // message ending in "document" or "task". Any other number lets
                                // the send continue, and text that is not numeric makes
                                // Convert.ToInt32 throw.
                                if (oDsCheckInStaControl.Tables[0].Rows[0][0].ToString().Length > 0 && Convert.ToInt32(oDsCheckInStaControl.Tables[0].Rows[0][0].ToString()) == 0)
                                {
                                    sObjectTypeName = sObjectType == "DOC" ? "document" : "task";

                                    rsErr = WMsg.MsgManager.GetMessage("M_6252") + sObjectTypeName + " to be queued to a final release transmittal.";
                                    return iReturnValue;
                                }
                            }
                        }
                    }
                }


                // The wait cursor is restored in the finally block on every exit.
                Cursor.Current = Cursors.WaitCursor;

                if (ofWfPreview != null)
                {
                    // Runs before the sequence reset and validation below, so they see any planned
                    // dates and sequences it writes into oDtToUser.
                    UpdatePlannedDate_Sequence(ref oDtToUser, ofWfPreview.StageResourceDetails);
                }

                /****** RESET  THE SEQUENCE FOR TEAM ROUTING ********/
                if ((int)veWFType == 0)
                {
                    // Applies only to the workflow type whose integer value is 0. It clears
                    // SEQUENCE on every To row when the send goes to all users or comes through a
                    // transmittal, then accepts the changes so the rows are no longer marked
                    // modified.
                    if (iUnguided_Trans_Rel_Final > 0 || iUnguided_Next_Approval_Of_Stage == 0)
                    {
                        foreach (System.Data.DataRow dr in oDtToUser.Rows)
                        {
                            dr["SEQUENCE"] = DBNull.Value;
                        }
                        oDtToUser.AcceptChanges();
                    }
                }

                // Prefers the user-selected stages over the full next-stage list. The table is
                // filtered to LINK_TYPE 0 for response 0 and to LINK_TYPE 1 for any other
                // response. The RowFilter stays set on that table's default view after this
                // method.
                if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[0].Rows.Count > 0)
                {
                    if (iResponse == 0)
                        oDsSelectedStage.Tables[0].DefaultView.RowFilter = "LINK_TYPE = 0";
                    else
                        oDsSelectedStage.Tables[0].DefaultView.RowFilter = "LINK_TYPE = 1";
                    // ToTable builds a new table holding only the filtered rows. SUBJECT and
                    // MESSAGE columns are added if missing, so later code can rely on them.
                    oDtNextStage = oDsSelectedStage.Tables[0].DefaultView.ToTable();
                    if (!oDtNextStage.Columns.Contains("SUBJECT"))
                        oDtNextStage.Columns.Add("SUBJECT");//D3372
                    if (!oDtNextStage.Columns.Contains("MESSAGE"))
                        oDtNextStage.Columns.Add("MESSAGE");
                    oDtNextStage.AcceptChanges();
                    // Copy takes the whole dataset, so oDsNextStageRes still holds every link
                    // type. For guided sends, it is replaced with the checked stages after
                    // ValidateNextStage succeeds.
                    oDsNextStageRes = oDsSelectedStage.Copy();
                }
                else
                {
                    if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                    {
                        if (iResponse == 0)
                            oDsNextStages.Tables[0].DefaultView.RowFilter = "LINK_TYPE = 0";
                        else
                            oDsNextStages.Tables[0].DefaultView.RowFilter = "LINK_TYPE = 1";
                        oDtNextStage = oDsNextStages.Tables[0].DefaultView.ToTable();
                        if (!oDtNextStage.Columns.Contains("SUBJECT"))
                            oDtNextStage.Columns.Add("SUBJECT");//D3372
                        if (!oDtNextStage.Columns.Contains("MESSAGE"))
                            oDtNextStage.Columns.Add("MESSAGE");
                        oDtNextStage.AcceptChanges();
                        oDsNextStageRes = oDsNextStages.Copy();
                    }
                }

                // In sequential approval (mode 2), only the last user in the sequence may move the
                // object on. Any other status stops with M_6932. If the check itself does not
                // return 1, no stop happens.
                if (iApprovalOfStage == 2)
                {
                    ////** To Avoid the Schedule Selected Task to be moved to the next stage... 
                    if (oWorkFlow.IsLastUserInSequence(iRoutingId, oTools.LoginName, ref eSequenceStatus, iCurrentSequence) == 1)
                    {
                        if (eSequenceStatus != cWorkFlow.SequenceStatus.LastUser)
                        {
                            rsErr = WMsg.MsgManager.GetMessage("M_6932");
                            return iReturnValue;
                        }
                    }
                }
                else if (iApprovalOfStage == 1)
                {
                    // In mode 1 this refreshes the flag used by the part and BOM branches. Its
                    // return value is ignored, and errors go to sErr.
                    oWorkFlow.IsLastUserInCurrentStage(iRoutingId, ref bLast_User_In_Current_Stage, ref sErr);
                }

                /** For Validation the Task Sequence.. **/
                iSeqNumber = 0;
                // For unguided sends iSeqNumber starts at the send-rule value of 0, 1 or 2. The
                // next stage is worked out as in the transmittal check: the opposite of the
                // current stage, unless the combo gives a number.
                if (veWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    iSeqNumber = iUnguided_Next_Approval_Of_Stage;
                    if (iCurrentStageId == 1) iNext_Stage_Id = 2; else iNext_Stage_Id = 1;
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                        if (cboUnGuidedWFStage.SelectedValue != null)
                            int.TryParse(cboUnGuidedWFStage.SelectedValue.ToString(), out iNext_Stage_Id);

                    // Sequence checks run only for the sequenced rule (2) and never for Approve.
                    if (veSendOption != cWorkFlow.SendOption.Approve && iSeqNumber == 2)
                    {
                        // ROW_STATUS 'D' rows are left out and CC_USER=0 keeps direct recipients
                        // only. At least one such row is required.
                        if (oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0").Length == 0)
                        {
                            rsErr = WMsg.MsgManager.GetMessage("M_6511");
                            return iReturnValue;
                        }

                        // Rows without an original sequence get the negative of the running
                        // counter, and the counter rises for every row. With iSeqNumber starting
                        // at 2 and rows A (empty), B (already 5) and C (empty), A gets -2, B keeps
                        // 5 and C gets -4.
                        foreach (System.Data.DataRow dr in oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0"))
                        {
                            if (dr["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty))
                                dr["SEQUENCE_ORIGINAL"] = (iSeqNumber * -1);
                            iSeqNumber++;
                        }

                        // Checks the same active direct rows for missing or invalid sequences and
                        // for plan-date order.
                        if (ValidateSeq(oDtToUser.Select("ROW_STATUS<>'D' AND CC_USER=0"), ref oDtToUser, ref rsErr) != 1)
                            return iReturnValue;
                    }
                }
                else if (veWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // Guided sends validate the chosen next stages only when the filtered stage
                    // table has rows. On success, iNext_Stage_Id and oDsNextStageRes come from the
                    // stages the user checked.
                    if (iStageType != 4 || (veSendOption != cWorkFlow.SendOption.Approve && iStageType == 4))
                    {
                        if (oDtNextStage != null && oDtNextStage.Rows.Count > 0)
                        {
                            if (ValidateNextStage(veSendOption, iConditionalStage, iWorkflowTeamId, iCurrentStageId, iResponse, oDtNextStage,
                                ref oDtToUser, ref iNext_Stage_Id, ref oDsSelectedStageValidateSEQ, ref rsErr) != 1)
                            {
                                return iReturnValue;
                            }
                            oDsNextStageRes = oDsSelectedStageValidateSEQ.Copy();
                        }
                    }
                }
                /** End of Validation the Task Sequence.. **/


                /* for parts routing approval*/
                if (bLast_User_In_Current_Stage && iStageType == 4 && veSendOption == cWorkFlow.SendOption.Approve && sObjectType.Equals("PRT"))
                {
                    // The last approver of a stage-type-4 approval on a "PRT" object writes no
                    // outbox row. It records the caller and closes the form, and Send still goes
                    // on to return 1.
                    eCalledFrom = cWorkFlow.CalledFrom.Part;
                    Close();
                }
                else if (bLast_User_In_Current_Stage && iStageType == 4 && veSendOption == cWorkFlow.SendOption.Approve && sObjectType.Equals("BOM"))
                {
                    // Same as the part path, for "BOM" objects.
                    eCalledFrom = cWorkFlow.CalledFrom.BOM;
                    Close();
                }
                else
                {
                    //**************** Send Research and Rejct Review ******************
                    if (!bRedirectRejectMoreInfo)
                    {
                        // The checklist is skipped when redirecting a reject or more-info
                        // response. A result of 0 aborts without a message here, and any other
                        // value continues.
                        if (oWorkFlow.ValidateCheckList(oDsWSDetails) == 0)
                        {
                            return iReturnValue;
                        }
                    }
                    /* Interpret the Value For Edit Subject Line */

                    if (sSubject.Length > 0)
                    {
                        sError = string.Empty;
                        // MailInterpret returns the interpreted text through sError, which is
                        // cleared before the call and then copied into the subject. Errors come
                        // back in rsErr.
                        if (MailInterpret(sSubject, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sError, ref rsErr) != 1)
                        {
                            return iReturnValue;
                        }
                        sSubject = sError;
                    }
                    /* Interpret the Value For Edit Subject Line Ends */

                    sParam = sSubject;
                    // The COMMENTS column gets at most 250 characters, while TSK_FOR_NEXT_STAGE
                    // keeps the full subject. For example, a 300-character subject is stored as
                    // its first 250 characters in COMMENTS.
                    if (sParam.Length > 250)
                    {
                        sParam = sParam.Substring(0, 250);
                    }

                    if (sMailMessage.Length > 0)
                    {
                        sError = string.Empty;
                        // The message body goes through the same interpretation, reusing sError as
                        // the output buffer.
                        if (MailInterpret(sMailMessage, iObjectId, sObjectType, iRoutingId, iRoutingSubId, ref sError, ref rsErr) != 1)
                        {
                            return iReturnValue;
                        }
                        sMailMessage = sError;
                    }

                    // rsErr is cleared so that a message left by an earlier step is not reported
                    // if the schema call fails.
                    rsErr = string.Empty;
                    if (oSendObjects.GetFillOutboxSchema(ref oDsOutBoxSchema, ref rsErr) != 1)
                    {
                        return iReturnValue;
                    }

                    // Exactly one row is built on the schema's first table, holding the whole send
                    // request for FillOutbox.
                    oDrFillOutbox = oDsOutBoxSchema.Tables[0].NewRow();
                    oDrFillOutbox["WORKFLOW_TYPE"] = (int)veWFType;
                    oDrFillOutbox["SEND_TYPE"] = (int)veSendType;
                    oDrFillOutbox["SEND_OPTION"] = (int)veSendOption;
                    oDrFillOutbox["RESPONSE"] = iResponse;
                    oDrFillOutbox["COMMENTS"] = sParam;
                    oDrFillOutbox["TSK_FOR_NEXT_STAGE"] = sSubject;
                    oDrFillOutbox["TASK_FOR_NEXT_STAGE_CCUSER"] = sSubject;
                    oDrFillOutbox["MAIL_MESSAGE"] = sMailMessage;
                    oDrFillOutbox["CURRENT_SEQUENCE"] = iCurrentSequence;
                    oDrFillOutbox["NEXT_STAGE_ID"] = iNext_Stage_Id;
                    oDrFillOutbox["UNGUIDED_TRANS_REL_FINAL"] = iUnguided_Trans_Rel_Final;
                    oDrFillOutbox["UNGUIDED_NEXT_APPROVAL_OF_STAGE"] = iUnguided_Next_Approval_Of_Stage;
                    // The dates are stored as the text of the editor values. When an editor is
                    // empty, its column is left unset.
                    if (biDueDate.EditValue != null)
                        oDrFillOutbox["DUE_DATE"] = biDueDate.EditValue.ToString();
                    if (biAlertDate.EditValue != null)
                        oDrFillOutbox["ALERT_DATE"] = biAlertDate.EditValue.ToString();
                    oDrFillOutbox["STAGE_TYPE"] = iStageType;
                    oDrFillOutbox["DEF_MAIL_INTIMATION"] = iDefaultMailIntimation;
                    oDrFillOutbox["OBJECT_ID"] = iObjectId;
                    oDrFillOutbox["OBJECT_TYPE"] = sObjectType;
                    oDsOutBoxSchema.Tables[0].Rows.Add(oDrFillOutbox);
                    // AcceptChanges marks the new row as Unchanged before it is handed on.
                    oDsOutBoxSchema.Tables[0].AcceptChanges();

                    /* Do Not Update Wf Mail template for Reject Review and Research end*/
                    if (bRedirectRejectMoreInfo)
                    {
                        // oSendObjects is a new instance on each Send, so the template flag is set
                        // explicitly in both branches.
                        oSendObjects.bDoNotUpdateTemplate = true;
                    }
                    else
                    {
                        oSendObjects.bDoNotUpdateTemplate = false;
                    }
                    /* Do Not Update Wf Mail template for Reject Review and Research end*/


                    if (oSendObjects.FillOutbox(oDsWSDetails, oDsNextStageRes, oDsOutBoxSchema, oDtToUser, oDtCcUser, oDsStageUsers, ref rsErr, ref sMailIdentifier) != 1)
                    {
                        bCanCloseOnFailure = true;
                        throw (new ApplicationException(rsErr));
                    }

                }

                // Set on every successful path, including the part and BOM paths, and read later
                // by SendOutlookMail.
                sOutlookSubject = sSubject;
                sOutlookMessage = sMailMessage;

                iReturnValue = 1;
            }
            finally
            {
                // Runs after every return and after exceptions. Its main lasting effect is
                // restoring the default cursor.
                sComment = null;
                sSubject = null;
                sMailMessage = null;
                sObjectTypeName = null;
                sParam = null;
                sError = null;
                sValidationMessage = null;
                arrQuery = null;
                asParams = null;
                oDsValues = null;
                oDsNextStageRes = null;
                oDsToCC_Users = null;
                oDtNextStage = null;
                oDsCheckInStaControl = null;
                oDsOutBoxSchema = null;
                oWorkFlow = null;
                oSendObjects = null;
                oMailTools = null;
                Cursor.Current = Cursors.Default;
            }

            return iReturnValue;
        }
        

        /// <summary>
        /// Builds three tables (To users, CC users, and readable attachments) and passes them with
        /// the subject and message saved by Send to MailTools.SendMailToOutlook. It returns
        /// nothing, and any exception is logged and swallowed.
        /// </summary>
        private void SendOutlookMail()
        {
            System.Data.DataSet oDsOutlookValue = new System.Data.DataSet();
            oMT = new Utilities.MailTools(ref oTools);
            string sErrMsg = string.Empty;
            bool bCanAccessAttachment = false;
            int iDocId = -1;
            CSecurity oCS = new CSecurity(ref oTools);
            try
            {
                // Tables 0 (To) and 1 (CC) have identical columns. EXT_MAIL_ID is always 0 for the
                // rows added below.
                oDsOutlookValue.Tables.Add();
                oDsOutlookValue.Tables[0].Columns.Add("LOGIN_NAME", typeof(System.String));
                oDsOutlookValue.Tables[0].Columns.Add("USER_NAME", typeof(System.String));
                oDsOutlookValue.Tables[0].Columns.Add("CC", typeof(System.Int32));
                oDsOutlookValue.Tables[0].Columns.Add("EXT_MAIL_ID", typeof(System.Int32));
                oDsOutlookValue.Tables[0].AcceptChanges();

                oDsOutlookValue.Tables.Add();
                oDsOutlookValue.Tables[1].Columns.Add("LOGIN_NAME", typeof(System.String));
                oDsOutlookValue.Tables[1].Columns.Add("USER_NAME", typeof(System.String));
                oDsOutlookValue.Tables[1].Columns.Add("CC", typeof(System.Int32));
                oDsOutlookValue.Tables[1].Columns.Add("EXT_MAIL_ID", typeof(System.Int32));
                oDsOutlookValue.Tables[1].AcceptChanges();

                oDsOutlookValue.Tables.Add();
                oDsOutlookValue.Tables[2].Columns.Add("INT_REV_NO", typeof(System.Int32));
                oDsOutlookValue.Tables[2].Columns.Add("DOC_OR_FILE", typeof(System.Int32));
                oDsOutlookValue.Tables[2].Columns.Add("IDOC_ID", typeof(System.Int32));
                oDsOutlookValue.Tables[2].TableName = "ATTACHMENTS";
                oDsOutlookValue.Tables[2].AcceptChanges();

                System.Data.DataRow oDr;

                // Every To row is copied, with no ROW_STATUS or CC_USER filter. CC carries each
                // row's CC_USER value.
                if (oDtToUser != null && oDtToUser.Rows.Count > 0)
                {
                    for (int i = 0; i < oDtToUser.Rows.Count; i++)
                    {
                        oDr = oDsOutlookValue.Tables[0].NewRow();
                        oDr["LOGIN_NAME"] = oDtToUser.Rows[i]["LOGIN_NAME"];
                        oDr["USER_NAME"] = oDtToUser.Rows[i]["USER_NAME"];
                        oDr["CC"] = oDtToUser.Rows[i]["CC_USER"];
                        oDr["EXT_MAIL_ID"] = 0;
                        oDsOutlookValue.Tables[0].Rows.Add(oDr);
                        oDsOutlookValue.AcceptChanges();

                    }
                }
                // CC rows come from oDtCcUser in the same way and go into table 1.
                if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                {
                    for (int i = 0; i < oDtCcUser.Rows.Count; i++)
                    {
                        oDr = oDsOutlookValue.Tables[1].NewRow();
                        oDr["LOGIN_NAME"] = oDtCcUser.Rows[i]["LOGIN_NAME"];
                        oDr["USER_NAME"] = oDtCcUser.Rows[i]["USER_NAME"];
                        oDr["CC"] = oDtCcUser.Rows[i]["CC_USER"];
                        oDr["EXT_MAIL_ID"] = 0;
                        oDsOutlookValue.Tables[1].Rows.Add(oDr);
                        oDsOutlookValue.AcceptChanges();
                    }
                }

                bCanAccessAttachment = false;
                if (oDsCurAttachments != null && oDsCurAttachments.Tables.Count > 0 && oDsCurAttachments.Tables[0].Rows.Count > 0)
                {
                    // Each attachment is checked for Read access on its LINK_OBJECT_ID. If that id
                    // does not parse, TryParse leaves 0 and the check runs for id 0. Only readable
                    // rows are added, with the revision from LINK_OBJECT_REV_NO and the id from
                    // DOC_ID_ASSO.
                    for (int i = 0; i < oDsCurAttachments.Tables[0].Rows.Count; i++)
                    {
                        int.TryParse(oDsCurAttachments.Tables[0].Rows[i]["LINK_OBJECT_ID"].ToString(), out iDocId);

                        bCanAccessAttachment = oCS.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Doc, iDocId, oTools.LoginName, CSecurity.SecurityAccess.Read, ref sErr);
                        if (bCanAccessAttachment)
                        {
                            oDr = oDsOutlookValue.Tables[2].NewRow();
                            oDr["INT_REV_NO"] = oDsCurAttachments.Tables[0].Rows[i]["LINK_OBJECT_REV_NO"];
                            oDr["DOC_OR_FILE"] = 0;
                            oDr["IDOC_ID"] = oDsCurAttachments.Tables[0].Rows[i]["DOC_ID_ASSO"].ToString();
                            oDsOutlookValue.Tables[2].Rows.Add(oDr);
                            oDsOutlookValue.AcceptChanges();
                        }
                    }
                }


                // Only the first comma-separated, non-empty part of the identifier is appended
                // after the caption. For example, "12,15" appends "12". A string of only commas
                // leaves the array empty, so indexing it throws into the catch and no mail is
                // opened.
                if (sMailIdentifier.Length > 0)
                {
                    string[] arrMessage = sMailIdentifier.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    sOutlookMessage = sOutlookMessage + "\r\n\n\n " + WMsg.MsgManager.GetCaptions("M_8501") + arrMessage[0].ToString();
                }
                // The error text returned in sErrMsg is not read afterwards.
                oMT.SendMailToOutlook(oTools.LoginName, oDsOutlookValue, sOutlookSubject, sOutlookMessage, (int)Utilities.MailTools.MsgHistoryAttachmentsType.SelectedAttachments, ref sErrMsg, false);
            }
            catch (Exception e)
            {
                // The inner try keeps a failure in logging from escaping this method.
                try
                {
                    oTools.ErrorLog(e.ToString(), e.Message, "SendOutlookMail", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Reads which stages are checked in oDtDropDownNextsatges, copies their rows from
        /// voDtNextStage, and enforces how many may be checked. It then validates user sequences
        /// for stages in approval mode 2. On success, oDsSelectedStage holds only the checked
        /// stages and viSelectStageId holds the chosen stage id, or -1 when several parallel stages
        /// are checked.
        /// </summary>
        private int ValidateNextStage(cWorkFlow.SendOption veSendOption, int viConditionalStage, int viTeamId, int viCurrStageId, int viResponse, System.Data.DataTable voDtNextStage,
            ref System.Data.DataTable voDtToUser, ref int viSelectStageId, ref System.Data.DataSet oDsSelectedStage, ref string rsErr)
        {
            int iReturnValue = -1;
            string sSql = string.Empty;
            cWorkFlow oWorkflowInfo = new cWorkFlow(ref oTools);
            System.Data.DataSet oDsOpen_Close_Stages = new System.Data.DataSet();
            System.Data.DataRow[] oDrResultList = null;
            int iApprovalOfStage = 0;
            int iSeqNumber = 1;
            try
            {
                int iSelectedStageCount = 0;

                int iCheckStatus = 0;
                int iCheckBoxCount_Sel = 0;
                viSelectStageId = 0;

                int iCheckedCount = 0;

                //C2536
                DevExpress.XtraBars.BarEditItem biWFRelease = null;

                System.Data.DataRow oDrDetails = null;
                // Clone copies only the columns, so the rows merged in below match the next-stage
                // structure.
                oDsOpen_Close_Stages.Tables.Add(voDtNextStage.Clone());

                try
                {
                    // PostEditor commits a pending grid edit, so a checkbox the user just clicked
                    // is already in the table when it is read.
                    gvNExtstages.PostEditor();

                    if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0)
                    {
                        iSelectedStageCount = oDtDropDownNextsatges.Rows.Count;
                        // CHK_STATE=1 marks checked stages. viSelectStageId ends as the last
                        // checked stage, and matching rows are merged into the result table.
                        System.Data.DataRow[] drNextStageSelected = oDtDropDownNextsatges.Select("CHK_STATE=1");
                        if (drNextStageSelected.Length > 0)
                        {
                            foreach (System.Data.DataRow dr in drNextStageSelected)
                            {
                                iCheckedCount++;
                                // int.Parse throws on a stage id that is not numeric. The empty
                                // catch below swallows it, keeping the counts gathered so far.
                                viSelectStageId = int.Parse(dr["STAGE_ID"].ToString());
                                System.Data.DataRow[] drNext = voDtNextStage.Select("STAGE_ID=" + Convert.ToInt32(viSelectStageId));

                                //Get the corresponding stage_ids details to the Work flows selected like condtional, parallel
                                if (drNext != null && drNext.Length > 0)
                                    oDsOpen_Close_Stages.Merge(voDtNextStage.Select("STAGE_ID=" + Convert.ToInt32(viSelectStageId)));
                            }

                        }
                    }
                }
                catch (Exception)
                {
                }

                // A single offered stage must be checked.
                if (iSelectedStageCount == 1 && iCheckedCount == 0)
                {
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_6521");
                        return iReturnValue;
                    }
                }

                //D3465
                if (viConditionalStage == 1)
                {
                    // A conditional stage needs exactly one checked stage when any are offered.
                    // For example, 3 offered with 2 checked fails with M_6702.
                    if (iSelectedStageCount > 0 && iCheckedCount == 0)
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_6521");
                        return iReturnValue;
                    }
                    if (iCheckedCount > 1)
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_6702");
                        return iReturnValue;
                    }
                }
                else
                {
                    // A non-conditional stage needs at least one checked stage, even when none
                    // were offered. With two parallel stages checked, viSelectStageId becomes -1,
                    // and Send stores -1 as NEXT_STAGE_ID.
                    if (iCheckedCount == 0)
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_6521");
                        return iReturnValue;
                    }
                    if (!(iCheckedCount == 1))
                    {
                        viSelectStageId = -1;
                    }
                }
                //D3465

                //*********Check the User Sequence or Priority... **********
                if (voDtNextStage != null && voDtNextStage.Rows.Count > 0)
                {
                    // Only checked stages in sequential approval (mode 2) are checked. Their
                    // direct, active To rows are selected from the field oDtToUser. Send passes
                    // that same table as voDtToUser, so both names refer to one table there.
                    foreach (System.Data.DataRow dr in oDsOpen_Close_Stages.Tables[0].Rows)
                    {
                        int.TryParse(dr["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                        if (iApprovalOfStage == 2)
                        {
                            oDrResultList = oDtToUser.Select("STAGE_ID = " + dr["STAGE_ID"].ToString() + " AND row_status<>'D' AND CC_USER=0");

                            foreach (System.Data.DataRow dr_inner in oDrResultList)
                            {
                                // The counter starts at 1 and is shared across all checked stages,
                                // so the first row without an original sequence gets -1, the next
                                // row -2, and so on.
                                if (dr_inner["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty))
                                    dr_inner["SEQUENCE_ORIGINAL"] = (iSeqNumber * -1);
                                iSeqNumber++;
                            }

                            if (ValidateSeq(oDrResultList, ref voDtToUser, ref rsErr) != 1)
                                return iReturnValue;
                        }
                    }
                }
                //*********Check the User Sequence or Priority Ends... **********

                oDsSelectedStage = oDsOpen_Close_Stages.Copy();
                // oDsSelectedStage gets a copy, because the local dataset is set to null in the
                // finally block.
                iReturnValue = 1;
            }
            finally
            {
                oWorkflowInfo = null;
                sSql = null;
                oDsOpen_Close_Stages = null;
                oDrResultList = null;
            }

            return iReturnValue;
        }

        /// <summary>
        /// Every given row needs a SEQUENCE of at least 1. In addition, no active direct row in the
        /// whole table with a higher sequence may have an earlier plan date. With fewer than two
        /// rows it returns 1 at once, without checking even the single row's sequence.
        /// </summary>
        private int ValidateSeq(System.Data.DataRow[] oDrResultList, ref System.Data.DataTable oDtNextStageRes, ref string rsErr)
        {
            int iReturnValue = -1;

            //** When only one row, the second for-loop will not work... So return from here itself.... 
            if (oDrResultList.Length < 2)
                return 1;

            System.Data.DataRow[] oDrCurrentRs = null;
            System.Data.DataRow[] oDrNextRs = null;
            int iActualSeq = 0;
            int iNextSeq = 0;
            int iSeq = 0;
            try
            {
                foreach (System.Data.DataRow dr in oDrResultList)
                {
                    // A null or blank SEQUENCE fails with M_6718.
                    if (dr["SEQUENCE"] == System.DBNull.Value || dr["SEQUENCE"].ToString().Trim().Equals(""))
                    {
                        rsErr = WMsg.MsgManager.GetMessage("M_6718");
                        return iReturnValue;
                    }
                    else
                    {
                        // A SEQUENCE that does not parse leaves 0 from TryParse and so fails the
                        // check below with M_6721.
                        int.TryParse(dr["SEQUENCE"].ToString(), out iActualSeq);

                        if (iActualSeq < 1)
                        {
                            rsErr = WMsg.MsgManager.GetMessage("M_6721");
                            return iReturnValue;
                        }

                        oDrNextRs = null;
                        // The search covers the whole table passed by ref, not just the given
                        // rows. Rows of other stages with a higher sequence are therefore compared
                        // too.
                        oDrNextRs = oDtNextStageRes.Select("SEQUENCE>" + iActualSeq + " AND ROW_STATUS<>'D' AND CC_USER=0");
                        if (oDrNextRs.Length > 0)
                        {
                            foreach (System.Data.DataRow dr1 in oDrNextRs)
                            {
                                // The dates are compared only when both rows have a plan date. For
                                // example, sequence 1 planned for day 5 and sequence 2 planned for
                                // day 3 fails with M_6629. Text that Convert.ToDateTime cannot
                                // parse throws, and nothing here catches it.
                                if (dr1["PLAN_DATE"].ToString() != string.Empty && dr["PLAN_DATE"].ToString() != string.Empty)
                                {
                                    if (Convert.ToDateTime(dr1["PLAN_DATE"].ToString()) < Convert.ToDateTime(dr["PLAN_DATE"].ToString()))
                                    {

                                        rsErr = WMsg.MsgManager.GetMessage("M_6629");
                                        return iReturnValue;
                                    }
                                }
                            }
                        }
                    }
                }

                iReturnValue = 1;
            }
            finally
            {
                oDrCurrentRs = null;
                oDrNextRs = null;
            }
            return iReturnValue;
        }

        #endregion

    }
}
