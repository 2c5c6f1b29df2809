/*
 * Loads a workflow item's send details into form fields and then sets up the Send form's ribbon,
 * response buttons, next stages and recipient lists from them. LoadSendDetails(int, string)
 * fetches the workspace row through cWorkFlow. When a row exists it passes it to
 * LoadSendDetails(DataSet), which copies its columns into fields. Without a row it looks up the
 * status, team and run and switches to a details-only, recall-only view. IntialData, FillUsers,
 * DisplayNextStage and HideControls then read those shared fields (eWFType, eSendOption,
 * eSendUIOtpion, eSendType, oDsWSDetails, oDsNextStages, oDsStageUsers, iSelectedStageId), so the
 * loaders must run first.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;


using Microsoft.Win32;
using DevExpress.XtraBars;

using Nucleus_GateWay;
using WSecurity;
using Utilities;
using Shared;

using FileManager;
using Search;

using CustomProperties;
using CheckList;

using EPCBL;
using System.Security.Cryptography;

namespace Workflow
{
    /// <summary>
    /// This form is launched whenever you want to ‘SEND’ an object – e.g. Forward Document to a User to Edit, or Send Guided Workflow Routine, or Unguided Flexi Workflow or Forward Unguided RunBook Task etc.
    /// To launch the Send UI user right mouse clicks on the required task/document/drawing.
    /// This form will also be launched when user views ‘Pending Approval’ tasks/documents/drawings from ‘Active Workflow Task’ global search.
    /// </summary> 
    /// 
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        #region Methods
        #region "Private"

        /// <summary>
        /// Shows, hides and disables ribbon parts from the current form state. Later blocks can
        /// undo earlier ones, so their order matters: a TSK document task regains rpgResponse in
        /// the unguided block, yet a ByPass or Recall option hides it again at the end.
        /// </summary>
        private void HideControls()
        {
            // Used only to count queued transactions for the run; the reference is dropped in the
            // finally block.
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            try
            {
                // Guided sends hide only tracking, advanced options and the progress item here;
                // the blocks after this if/else still apply to them.
                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    rpgTracking.Visible = false;
                    rpgAdvOptions.Visible = false;
                    bsiProgress.Visibility = BarItemVisibility.Never;
                }
                else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    // iTransQueued is reset and becomes 1 only when TransQueueCount returns a
                    // count above zero for iRunId; zero or a negative result leaves it 0.
                    iTransQueued = 0;
                    if (oWF.TransQueueCount(iRunId, ref sErr) > 0)
                    {
                        iTransQueued = 1;
                    }

                    // The repeated eWFType test is always true inside this branch, so the check
                    // reduces to any send option other than Forward.
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided && (eSendOption != cWorkFlow.SendOption.Forward))//Approve, Send, ByPass, Respond, DeliveryRecipeint, Recall
                    {
                        // Switching eSendUIOtpion to ShowDetails here also makes the ShowDetails
                        // block further down run in this same call.
                        if (iTransQueued == 1)
                        {
                            // When one tri has sent, then restrict user to change  TO and CC users,Send Mail Properties.
                            eSendUIOtpion = cWorkFlow.SendUIOption.ShowDetails;
                            // user should not respond when at least one RH loop of the WF is done 
                            rpgResponse.Visible = false;
                        }
                        if (iIS_EXTERNAL != 0) // if workflow run is external , External Sys will give the response
                        {
                            rpgResponse.Visible = false;
                        }
                    
                        // Non-DOC objects lose the response group. A TSK whose first workspace row
                        // has IS_DOCUMENTTASK equal to 1 gets it back, and this re-show comes
                        // after the queued and external checks, so it overrides them as well.
                        if (!sObjectType.Equals("DOC"))
                        {
                            rpgResponse.Visible = false;
                            if (sObjectType.Equals("TSK"))
                            {
                                int iIsDocTask = 0;
                                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0
                                    && oDsWSDetails.Tables[0].Columns.Contains("IS_DOCUMENTTASK"))
                                {
                                    // A null or non-numeric value parses to 0, so the group stays
                                    // hidden.
                                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["IS_DOCUMENTTASK"].ToString(), out iIsDocTask);
                                    if (iIsDocTask == 1) // document task
                                    {
                                        rpgResponse.Visible = true;
                                    }
                                }
                            }
                        }
                    }

                    // Clearing sErr here discards any message TransQueueCount left in it.
                    sErr = string.Empty;
                    // Every unguided send, whatever its option, loses workflow options, the
                    // workflow page, the next-stage group, all three response buttons, tracking
                    // and progress.
                    rpgWFOptions.Visible = false;
                    rpWorkfow.Visible = false;
                    rpgNextStage.Visible = false;
                    bbiResponseOK.Visibility = BarItemVisibility.Never;
                    bbiResponseRejected.Visibility = BarItemVisibility.Never;
                    bbiResponseMoreInfo.Visibility = BarItemVisibility.Never;
                    rpgNextStage.ShowCaptionButton = false;
                    rpgTracking.Visible = false;
                    bsiProgress.Visibility = BarItemVisibility.Never;
                }

                // For Forward, iSendToProgMode 0 hides the Send page and moves the default tab to
                // LogDetails unless the preview tab was requested. LoadSendDetails stores -1 when
                // PROGRESS_MODE does not parse, and -1 keeps the Send page visible.
                if (eSendOption == cWorkFlow.SendOption.Forward)
                {
                    rpgWFOptions.Visible = false;
                    rpgAdvOptions.Visible = false;
                    if (iSendToProgMode == 0)
                    {
                        rpSend.Visible = false;
                        if (eWorkflowTab != cWorkFlow.DefaultWorkflowTab.WorkflowPreview)
                            eWorkflowTab = cWorkFlow.DefaultWorkflowTab.LogDetails;
                    }
                    rpgNextStage.Visible = false;
                    rpgResponse.Visible = false;
                }

                // Approve locks the recipients: both picker buttons are disabled and both text
                // boxes are made read-only and disabled.
                if (eSendOption == cWorkFlow.SendOption.Approve)
                {
                    btnToUser.Enabled = false;
                    btnCcUser.Enabled = false;
                    txtToUser.ReadOnly = true;
                    txtCcUser.ReadOnly = true;

                    txtToUser.Enabled = false;
                    txtCcUser.Enabled = false;
                }

                // In details mode the Send page follows bShowSendTab. A completed workflow or a
                // recall-only view hides it regardless.
                if (eSendUIOtpion == cWorkFlow.SendUIOption.ShowDetails)
                {
                    if (bWFCompleted)
                        rpSend.Visible = false;
                    else
                        rpSend.Visible = bShowSendTab;

                    if (bOnlyRecallOption)
                    {
                        rpSend.Visible = false; ;
                    }
                    // DCR objects shown without the Send tab also lose the workflow options group.
                    if (!bShowSendTab)
                    {
                        if (sObjectType.Equals("DCR"))
                        {
                            rpgWFOptions.Visible = false;
                        }
                    }

                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        rpWorkfow.Visible = false;
                    }
                }

                // A TSK whose workspace table has a TASK_ID column keeps bbiSpecter,
                // bbiClientComments and bbiComments enabled. Any other TSK, and every other
                // non-DOC type, has all six buttons disabled. A TSK with a null or table-less
                // oDsWSDetails is left untouched.
                if (!sObjectType.Equals("DOC"))
                {

                    if (sObjectType.Equals("TSK"))
                    {
                        if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0)
                        {
                            if (oDsWSDetails.Tables[0].Columns.Contains("TASK_ID"))
                            {
                                bbiAttachment.Enabled = false;
                                bbiMarkups.Enabled = false;
                                bbiSquadCheck.Enabled = false;
                            }
                            else
                            {
                                bbiSpecter.Enabled = false;
                                bbiAttachment.Enabled = false;
                                bbiClientComments.Enabled = false;
                                bbiComments.Enabled = false;
                                bbiMarkups.Enabled = false;
                                bbiSquadCheck.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        bbiSpecter.Enabled = false;
                        bbiAttachment.Enabled = false;
                        bbiClientComments.Enabled = false;
                        bbiComments.Enabled = false;
                        bbiMarkups.Enabled = false;
                        bbiSquadCheck.Enabled = false;
                    }
                }

                // Recall-only views cannot open the next-stage group through its caption button.
                if (bOnlyRecallOption)
                {
                    rpgNextStage.ShowCaptionButton = false;
                }

                // Runs last, so ByPass and Recall hide the response group even where the
                // document-task check above showed it.
                if (eSendOption == cWorkFlow.SendOption.ByPass || eSendOption == cWorkFlow.SendOption.Recall)
                {
                    rpgResponse.Visible = false;
                }

            }
            finally
            {
                oWF = null;
            }
        }

        /// <summary>
        /// Copies the first row of the first table into form fields and returns 1, or -1 when any
        /// read throws. The row is fetched before the try block, so the caller must make sure a row
        /// exists, as the other overload does.
        /// </summary>
        private int LoadSendDetails(DataSet voDsWSDetails, ref string rsErr)
        {
            DataRow oDr = voDsWSDetails.Tables[0].Rows[0];
            int iRetRes = -1;
            try
            {
                // TryParse leaves 0 for DBNull or non-numeric values. The object id is also
                // mirrored into iSelectedObjectId.
                int.TryParse(oDr["OBJECT_ID"].ToString(), out iObjectId);
                iSelectedObjectId = iObjectId;
                int.TryParse(oDr["ROUTING_ID"].ToString(), out iRoutingId);
                int.TryParse(oDr["RUN_ID"].ToString(), out iRunId);
                int.TryParse(oDr["ROUTING_SUB_ID"].ToString(), out iRoutingSubId);
                int.TryParse(oDr["WF_TEAM_ID"].ToString(), out iWorkflowTeamId);
                // WF_TEAM_ID 1 selects unguided and any value above 1 guided; 0 or a negative
                // value leaves eWFType as it was.
                if (iWorkflowTeamId == 1)
                {
                    eWFType = cWorkFlow.WorkflowType.SendUnguided;
                }
                else if (iWorkflowTeamId > 1)
                {
                    eWFType = cWorkFlow.WorkflowType.SendGuided;
                }
                sObjectType = oDr["OBJECT_TYPE"].ToString();

                // REVISION_NO is optional. When it is present but not a number it gives -1, and
                // when the column is absent iObjectRevNo keeps its previous value.
                if (voDsWSDetails.Tables[0].Columns.Contains("REVISION_NO"))
                {
                    if (int.TryParse(oDr["REVISION_NO"].ToString(), out iObjectRevNo) == false)
                    {
                        iObjectRevNo = -1; //For Task
                    }
                }
                if (voDsWSDetails.Tables[0].Columns.Contains("STAGE_NAME"))
                {
                    sCurrentStageName = oDr["STAGE_NAME"].ToString();
                }

                // These columns, like OBJECT_ID and ACCEPTED, are read without a Columns.Contains
                // check, so a row lacking any of them throws and the method returns -1.
                int.TryParse(oDr["IS_COND"].ToString(), out iConditionalStage);
                int.TryParse(oDr["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                int.TryParse(oDr["STAGE_TYPE"].ToString(), out iStageType);
                int.TryParse(oDr["OBJECT_GUID_UNGUIDED"].ToString(), out iObjectGuided);

                // GUIDED_UNGUIDED 1 makes the send Routed and takes the current stage from
                // SENT_TO_STAGE_ID, leaving eSendOption untouched. Any other value makes it
                // Forwarded and forces the Forward option.
                int.TryParse(oDr["GUIDED_UNGUIDED"].ToString(), out iRHguided);
                if (iRHguided == 1)
                {
                    int.TryParse(oDr["SENT_TO_STAGE_ID"].ToString(), out iCurrentStageId);
                    eSendType = cWorkFlow.SendType.Routed;
                }
                else
                {
                    if (int.TryParse(oDr["PROGRESS_MODE"].ToString(), out iSendToProgMode) == false)
                    {
                        iSendToProgMode = -1;
                    }
                    eSendType = cWorkFlow.SendType.Forwarded;
                    eSendOption = cWorkFlow.SendOption.Forward;
                }
                // The OK caption is always read. The Rejected and More info captions are read only
                // for conditional stages and otherwise keep their previous values.
                sResponseOK = oDr["ACCEPTED"].ToString();
                if (iConditionalStage == 1)
                {
                    sResponseRejected = oDr["REJECTED"].ToString();
                    sResponseMoreInfo = oDr["MOREINFO"].ToString();
                }

                // IS_EXTERNAL is optional; a nonzero value makes HideControls hide the response
                // group.
                if (voDsWSDetails.Tables[0].Columns.Contains("IS_EXTERNAL"))
                {
                    int.TryParse(oDr["IS_EXTERNAL"].ToString(), out iIS_EXTERNAL);
                }
                    // Reached only when every read above succeeded.
                    iRetRes = 1;
            }
            catch
            {
                iRetRes = -1;
            }
            finally
            {
                oDr = null;
            }
            return iRetRes;
        }

        /// <summary>
        /// Fetches the workspace item for an object and loads the form fields from it, returning 1
        /// or -1. Every failing cWorkFlow call returns -1 at once, and exceptions also give -1.
        /// With no workspace row the form falls back to a details-only view built from separate
        /// status, team and run lookups.
        /// </summary>
        private int LoadSendDetails(int viObjectId, string vsObjectType, ref string rsErr)
        {
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int iRetRes = -1;
            int iWorkflowStatus = 0;
            try
            {
                // Set before the lookup, so it holds the requested id even when the lookup fails.
                iSelectedObjectId = viObjectId;
                if (oWF.GetWorkSpaceObj(ref oDsWSDetails, vsObjectType, viObjectId, ref rsErr) != 1)
                {
                    return -1;
                }
                // A null set, a set with no tables, or an empty first table all take the fallback
                // path rather than counting as an error.
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {

                    if (LoadSendDetails(oDsWSDetails, ref rsErr) != 1)
                    {
                        return -1;
                    }

                }
                else
                {
                    // A status of 1 marks the workflow completed, which later makes HideControls
                    // hide the Send page.
                    if (GetWorkflowStatus(ref iWorkflowStatus, ref rsErr) != 1)
                    {
                        return -1;
                    }

                    if (iWorkflowStatus == 1)
                    {
                        bWFCompleted = true;
                    }

                    // Same team-id mapping as in the DataSet overload: 1 is unguided, above 1
                    // guided, otherwise unchanged.
                    if (oWF.GetTeamId(viObjectId, vsObjectType, ref iWorkflowTeamId, ref rsErr) != 1)
                    {
                        return -1;
                    }
                    if (iWorkflowTeamId == 1)
                    {
                        eWFType = cWorkFlow.WorkflowType.SendUnguided;
                    }
                    else if (iWorkflowTeamId > 1)
                    {
                        eWFType = cWorkFlow.WorkflowType.SendGuided;
                    }

                    if (oWF.GetRunId(viObjectId, vsObjectType, ref iRunId, ref rsErr) != 1)
                    {
                        return -1;
                    }

                    // With no pending item the view is fixed to details, the preview tab and
                    // recall only. In HideControls this hides the Send page and the next-stage
                    // caption button.
                    eSendUIOtpion = cWorkFlow.SendUIOption.ShowDetails;
                    eWorkflowTab = cWorkFlow.DefaultWorkflowTab.WorkflowPreview;
                    bOnlyRecallOption = true;
                }
               
                iRetRes = 1;
            }
            catch (Exception exp)
            {
                iRetRes = -1;
            }
            finally
            {

            }
            return iRetRes;
        }

        /// <summary>
        /// Turns the loaded fields into the initial UI. It sets response captions, computes and
        /// displays next stages, fills recipients, loads the object name, and then loads messages
        /// or forward options and the unguided send rule. The first failing step returns -1. There
        /// is no catch, so exceptions leave the method after the finally block runs.
        /// </summary>
        private int IntialData(ref string rsErr)
        {
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int iRetRes = -1;
            int iGetRes = 0;
            DataSet oDsSysConfig = new DataSet();
            string[] sSQL = new string[1];
            int iRecords = 0;
            string sStatus = string.Empty;
            DataSet oDsTmp = new DataSet();
            try
            {
                // A guided stage of type 4 becomes Approve unless the send is a Forward.
                if (iStageType == 4 && eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        eSendOption = cWorkFlow.SendOption.Approve;
                    }
                }

                //Response caption
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    // Routed sends press the OK button with the caption loaded from ACCEPTED.
                    // Conditional stages also enable Rejected and More info with their loaded
                    // captions.
                    if (eSendType == cWorkFlow.SendType.Routed)
                    {
                        bbiResponseOK.Caption = sResponseOK;
                        bbiResponseOK.Down = true;
                        if (iConditionalStage == 1)
                        {
                            bbiResponseOK.DropDownEnabled = false;
                            bbiResponseRejected.Enabled = true;
                            bbiResponseMoreInfo.Enabled = true;
                            bbiResponseRejected.Caption = sResponseRejected;
                            bbiResponseMoreInfo.Caption = sResponseMoreInfo;
                        }
                        else
                        {
                            bbiResponseOK.DropDownEnabled = false;
                        }
                    }
                }
                // Next stages are computed only for routed sends in Send UI mode.
                if (eSendType == cWorkFlow.SendType.Routed && eSendUIOtpion == cWorkFlow.SendUIOption.Send)
                {
                    // A failed GetNextStageIds still continues when it left a dataset with at
                    // least one table; only a null or table-less result returns -1.
                    if (oWF.GetNextStageIds(iObjectId, sObjectType, iCurrentStageId, ref oDsNextStages, ref rsErr) != 1)
                    {
                        if (oDsNextStages == null || oDsNextStages.Tables.Count == 0)
                        {
                            return iRetRes;
                        }
                    }
                    /* For internal workflow system gives default row for every stage condition
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * | ROUTING_STAGES_ID | PARENT_STAGES_ID  | STAGES_ID     | NUMBER_OF | LINK_TYPE  |
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * |8	                  |5                  |10	          |0	      |0           |
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * |9	                  |5	                |11	            |0	      |0           |
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * |10	              |5	                |12	            |0	      |1           |
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * |11	              |5	                |13	            |1	      |1           |
                  * +-------------------+-------------------+---------------+-----------+------------+
                  * With the current implementation of drop down for next stages, user will be able to select to next stage inconsistently
                  * ex: if user selects OK then he can select next stage as from LINK_TYPE == 1 ; 
                  * To avoid this we are replicating dataset, with respect to this we & oDsNextstages are changed in Workflow Preview Section
                  * ex: Actual dataset will be displayed only when user selects progress to next stage
                 */
                    oDsNextStagesOriginal = oDsNextStages.Copy();
                    // A guided stage with no following stage ends the run, as a Release stage does.
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided && (oDsNextStages.Tables.Count == 0 || oDsNextStages.Tables[0].Rows.Count == 0))
                    {
                        // The stage type and option set here send the Approve branch below past
                        // its row check, so eSendOption stays Approve and iNextStageId is not
                        // changed.
                        iStageType = 4;
                        eSendOption = cWorkFlow.SendOption.Approve;
                    }

                    // Every option except Approve shows the next stages. iNextStageId takes the
                    // iSelectedStageId that DisplayNextStage picked, which is -1 when zero or
                    // several stages match and bypass is not pending.
                    if (eSendOption != cWorkFlow.SendOption.Approve)
                    {
                        DisplayNextStage(oDsNextStages);
                        iNextStageId = iSelectedStageId;
                    }
                    else if (eSendOption == cWorkFlow.SendOption.Approve)
                    {
                        // Approve with next stages present is not a final approval, so it becomes
                        // Send. For example, a guided type-4 stage forced to Approve above turns
                        // into Send here when GetNextStageIds returned rows.
                        if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                        {
                            DisplayNextStage(oDsNextStages);
                            iNextStageId = iSelectedStageId;
                            eSendOption = cWorkFlow.SendOption.Send;
                        }
                    }
                }

                // Response 0 is passed, so when iSelectedStageId is -1 the users of every
                // LINK_TYPE 0 stage are gathered.
                if (FillUsers(iSelectedStageId, 0, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref rsErr) != 1)
                {
                    return iRetRes;
                }

                if (GetObjectName(sObjectType, iObjectId, ref sObjectName, ref rsErr) != 1)
                {
                    return iRetRes;
                }

                // Guided message setup is loaded for every non-Forward send; team id 1 (unguided)
                // skips it.
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    if (iWorkflowTeamId != 1)
                    {
                        if (GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref rsErr) != 1)
                        {
                            return iRetRes;
                        }
                    }
                }
                else if (eSendOption == cWorkFlow.SendOption.Forward)
                {
                    // The same routing id is passed for both id arguments. iGetRes 0 releases all
                    // three block toggles, 1 presses all, 2 presses only completion, 3 presses
                    // only active stages, and any other value leaves them as they were.
                    if (oWF.GetProgAndClose(iRoutingId, iRoutingId, ref iGetRes, ref rsErr) != 1)
                    {
                        return iRetRes;
                    }
                    if (iGetRes == 0)
                    {
                        bbiBlockCompletion.Down = false;
                        bbiBlockmyPrgs.Down = false;
                        bbiBlockActiveStages.Down = false;
                    }
                    else if (iGetRes == 1)
                    {
                        bbiBlockCompletion.Down = true;
                        bbiBlockmyPrgs.Down = true;
                        bbiBlockActiveStages.Down = true;
                    }
                    else if (iGetRes == 2)
                    {
                        bbiBlockCompletion.Down = true;
                        bbiBlockmyPrgs.Down = false;
                        bbiBlockActiveStages.Down = false;
                    }
                    else if (iGetRes == 3)
                    {
                        bbiBlockCompletion.Down = false;
                        bbiBlockmyPrgs.Down = false;
                        bbiBlockActiveStages.Down = true;
                    }

                    // The Forward view relabels the subject, the Send page (from message key
                    // M_389), the option caption and the button.
                    txtSubject.Text = "FW:";
                    rpSend.Text = WMsg.MsgManager.GetCaptions("M_389");
                    rbcNextStageOption.Caption = "Forward options";
                    bbiUpdateSeq.Caption = "Forward options";
                    // Relies on the first super-tip item being a ToolTipTitleItem; the as-cast
                    // gives null otherwise and setting Text throws.
                    DevExpress.Utils.SuperToolTip oSuperTooltip = bbiUpdateSeq.SuperTip;
                    (oSuperTooltip.Items[0] as DevExpress.Utils.ToolTipTitleItem).Text = "Forward options";
                    if (iWorkflowTeamId != 1)
                    {
                        if (GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref rsErr) != 1)
                        {
                            return iRetRes;
                        }
                    }
                }
                // Unguided sends read WF_APPROVED_ALL_MANUAL_STAGE from SYS_CONFIG. A value of 1
                // selects the second riSendRule item, and any other value, non-numeric included,
                // selects the first. A SYS_CONFIG result with no rows throws out of the method.
                if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    sSQL[0] = "*, SELECT WF_APPROVED_ALL_MANUAL_STAGE FROM SYS_CONFIG ";

                    iRecords = oTools.GetData(oTools.Native, sSQL, ref oDsTmp, ref sStatus);
                    int iSendRule = 0;
                    int.TryParse(oDsTmp.Tables[0].Rows[0]["WF_APPROVED_ALL_MANUAL_STAGE"].ToString(), out iSendRule);

                    if (iSendRule == 1)
                        beiSendRule.EditValue = riSendRule.Items[1].ToString();
                    else
                        beiSendRule.EditValue = riSendRule.Items[0].ToString();
                }
                iRetRes = 1;
            }
            finally
            {
                // Drops the local references; returning from inside try still runs this block.
                oWF = null;
                oDsSysConfig = null;
            }
            return iRetRes;
        }

        /// <summary>
        /// Fills roDsActUsers with enabled users and user groups in one list sorted by LOGIN_NAME.
        /// Users carry IS_GROUP 0 and display as LOGIN_NAME(USER_NAME). Groups carry IS_GROUP 1,
        /// USER_NAME '1', and display as '+' followed by the description. The GetData result and
        /// status are ignored.
        /// </summary>
        private void LoadActiveUser(ref DataSet roDsActUsers)
        {
            string[] sSQL = new string[1];
            StringBuilder rSQL = new StringBuilder();
            string sStatus = string.Empty;

            try
            {
                // The inner join means a user appears only if listed in at least one group. On the
                // group side the left join keeps groups with no members, and DISTINCT plus UNION
                // collapse duplicates to one row each.
                rSQL.Append("*,SELECT ID, LOGIN_NAME,USER_NAME,DISPLAY_NAME, IS_GROUP   from (SELECT DISTINCT USER_MSTR.LOGIN_ID ID  ," +
                    "USER_MSTR.LOGIN_NAME,USER_MSTR.USER_NAME,USER_MSTR.LOGIN_NAME +'('+ USER_MSTR.USER_NAME +')' AS DISPLAY_NAME,0 AS IS_GROUP " +
                    "    FROM USER_MSTR INNER JOIN USERS_IN_GROUP ON");
                rSQL.Append(" USERS_IN_GROUP.LOGIN_NAME = USER_MSTR.LOGIN_NAME  WHERE USER_MSTR.USERDISABLED =0 ");
                rSQL.Append(" UNION");
                rSQL.Append(" SELECT DISTINCT GM.GROUP_CODE ID ,GM.GROUP_DESC LOGIN_NAME,'1' as USER_NAME, '+' +GM.GROUP_DESC  AS DISPLAY_NAME,1 AS IS_GROUP " +
                    "    FROM USER_GROUP_MSTR GM ");
                rSQL.Append("LEFT OUTER JOIN USERS_IN_GROUP  ON USERS_IN_GROUP.GROUP_CODE = GM.GROUP_CODE)TBL ");
                rSQL.Append(" order by LOGIN_NAME\t");
                sSQL[0] = rSQL.ToString();

                oTools.GetData(oTools.Native, sSQL, ref roDsActUsers, ref sStatus);

            }
            finally
            {
                sSQL = null;
                rSQL = null;
            }
        }

        /// <summary>
        /// Lists each enabled user once per group membership, with the group shown as '+' followed
        /// by its description and rows sorted by that text; the GetData result is ignored.
        /// </summary>
        private void LoadActiveGroupUser(ref DataSet roDsGroupUser)
        {
            string[] sSQL = new string[1];
            string sStatus = string.Empty;
            try
            {
                sSQL[0] = "*, SELECT DISTINCT USER_MSTR.LOGIN_ID ID  ,USER_MSTR.LOGIN_NAME,USER_MSTR.USER_NAME,USER_MSTR.LOGIN_NAME +'('+ USER_MSTR.USER_NAME +')' AS" +
                            " DISPLAY_NAME,'+' +UGM.GROUP_DESC AS USER_GROUP_DESC " +
                            "  FROM USER_MSTR " +
                            " INNER JOIN USERS_IN_GROUP UIG ON UIG.LOGIN_NAME = USER_MSTR.LOGIN_NAME  " +
                            " INNER JOIN USER_GROUP_MSTR UGM ON UGM.GROUP_CODE= UIG.GROUP_CODE" +
                            " WHERE USER_MSTR.USERDISABLED =0 order by USER_GROUP_DESC ";

                oTools.GetData(oTools.Native, sSQL, ref roDsGroupUser, ref sStatus);
            }
            finally
            {
                sSQL = null;
            }
        }

        /// <summary>
        /// Rebuilds oDtToUser and oDtCcUser from the send option and UI mode. Non-Forward sends in
        /// Send mode take stage users from oDsStageUsers. Forward sends in Send mode take past
        /// recipients from the outbox. Recall in other modes uses one stage, and details mode gets
        /// empty tables. viResponse is the LINK_TYPE used when iStageId is -1. Returns -1 only when
        /// the outbox query fails.
        /// </summary>
        private int FillUsers(int iStageId, int viResponse, int viRunId, int viRoutingId, int viRoutingSubId,
            cWorkFlow.SendOption veSendOption, cWorkFlow.SendUIOption veSendUIOption, ref string rsErr)
        {
            string[] sSQL = null;
            DataSet oDsResent = new DataSet();
            string sStageIds = string.Empty;
            int iRetRes = -1;
            DataRow oDrUser = null;
            try
            {
                // Both tables start empty and column-less. A path that assigns neither, such as a
                // non-Forward Send with an eWFType that is neither guided nor unguided, leaves
                // them that way.
                oDtToUser = null;
                oDtToUser = new DataTable();
                oDtCcUser = null;
                oDtCcUser = new DataTable();
                rsErr = string.Empty;
                // Recall in Send mode also enters this branch, so the Recall branch further down
                // only runs for other UI modes.
                if (veSendOption != cWorkFlow.SendOption.Forward && veSendUIOption == cWorkFlow.SendUIOption.Send)
                {
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                    {
                        if (iStageId == -1)
                        {
                            // iStageId -1 means no single stage was chosen. All stages for the
                            // response's LINK_TYPE are joined into a comma list, e.g. "10,11", for
                            // the IN filter below. If no row matches (the last stage), no stage
                            // id -1 gives empty To and Cc lists.
                            foreach (DataRow oDr in oDsNextStages.Tables[0].Select("LINK_TYPE =" + viResponse))
                            {
                                if (sStageIds.Length == 0)
                                {
                                    sStageIds = oDr["STAGE_ID"].ToString();
                                }
                                else
                                {
                                    sStageIds = sStageIds + "," + oDr["STAGE_ID"].ToString();
                                }
                            }
                        }
                        else
                        {
                            sStageIds = iStageId.ToString();
                        }
                        if (sStageIds.Length == 0) sStageIds = "-1";
                        // To users are rows with CC_USER 0 and ROW_STATUS other than 'D'. ToTable
                        // returns a new table, so edits to oDtToUser stay out of oDsStageUsers.
                        // The RowFilter stays set on the shared default view after the method
                        // returns.
                        oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER =0  AND ROW_STATUS <> 'D' AND STAGE_ID IN( " + sStageIds + ")";
                        oDtToUser = oDsStageUsers.Tables[0].DefaultView.ToTable();
                        FillToUser(oDtToUser);

                        oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER =1  AND ROW_STATUS <> 'D' AND STAGE_ID IN( " + sStageIds + ")";
                        oDtCcUser = oDsStageUsers.Tables[0].DefaultView.ToTable();
                        FillCcUser(oDtCcUser);
                    }
                    else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        // Unguided sends start with empty tables shaped like the stage-user table,
                        // for recipients picked by hand.
                        oDtToUser = oDsStageUsers.Tables[0].Clone();
                        oDtCcUser = oDsStageUsers.Tables[0].Clone();
                    }
                }
                else if (veSendOption == cWorkFlow.SendOption.Forward && veSendUIOption == cWorkFlow.SendUIOption.Send)
                {
                    oDtToUser = oDsStageUsers.Tables[0].Clone();
                    oDtCcUser = oDsStageUsers.Tables[0].Clone();
                    // Only a Forward from the outbox prefills recipients; other Forwards get empty
                    // To and Cc tables.
                    if (eCalledFrom == cWorkFlow.CalledFrom.OutBox)
                    {
                        int iCanForward = 0;

                        // The clone gets a CAN_FORWARD column when the stage-user schema lacks
                        // one, so each copied recipient can carry its FORWARD flag.
                        if (oDtToUser.Columns.Contains("CAN_FORWARD") == false)
                        {
                            oDtToUser.Columns.Add("CAN_FORWARD", typeof(int));
                            oDtToUser.AcceptChanges();
                        }

                        sSQL = new string[1];
                        // Fetches the recipients recorded for this run, routing and sub-routing,
                        // joined to USER_MSTR for their names.
                        sSQL[0] = "*,SELECT TWFR.LOGIN_NAME,TWFR.FORWARD,UMST.USER_NAME FROM TEMP_WF_SENT_TO_RES TWFR  INNER JOIN USER_MSTR UMST ON TWFR.LOGIN_NAME=UMST.LOGIN_NAME "
                             + " WHERE RUN_ID =" + viRunId + " AND ROUTING_ID=" + viRoutingId + " AND ROUTING_SUB_ID=" + viRoutingSubId;
                        // Unlike the user-list loaders, this GetData result is checked. A failure
                        // returns -1 with oDtToUser still an empty clone.
                        if (oTools.GetData(oTools.Native, sSQL, ref oDsResent, ref rsErr) != 1)
                        {
                            return iRetRes;
                        }
                        if (oDsResent != null && oDsResent.Tables.Count > 0 && oDsResent.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow oDr in oDsResent.Tables[0].Rows)
                            {
                                // The row is filled detached and added once, at the end of the
                                // loop.
                                oDrUser = oDtToUser.NewRow();
                                // Assumes the stage-user schema has LOGIN_NAME, USER_NAME,
                                // USERDISABLED, SEND_MAIL, CC_USER, RUN_ID and ROW_STATUS; a
                                // missing column throws.
                                oDrUser["LOGIN_NAME"] = oDr["LOGIN_NAME"].ToString();
                                oDrUser["USER_NAME"] = oDr["USER_NAME"].ToString();
                                // A recipient is marked enabled (0) when its login appears in
                                // oDsActiveUsers and disabled (1) when it does not. With a null or
                                // empty active list everyone counts as enabled. CompileSQL is
                                // applied to the login before it goes into the filter literal.
                                if (   oDsActiveUsers != null
                                    && oDsActiveUsers.Tables.Count > 0
                                    && oDsActiveUsers.Tables[0].Rows.Count > 0)
                                {
                                    if (oDsActiveUsers.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'").Length > 0)
                                    {
                                        oDrUser["USERDISABLED"] = 0;
                                    }
                                    else
                                    {
                                        oDrUser["USERDISABLED"] = 1;
                                    }
                                }
                                else
                                {
                                    oDrUser["USERDISABLED"] = 0;
                                }
                                // A non-numeric FORWARD gives 0. Each copied recipient becomes a
                                // To row with SEND_MAIL 0 and ROW_STATUS "O".
                                int.TryParse(oDr["FORWARD"].ToString(), out iCanForward);
                                oDrUser["CAN_FORWARD"] = iCanForward;
                                oDrUser["SEND_MAIL"] = 0;
                                oDrUser["CC_USER"] = 0;
                                oDrUser["RUN_ID"] = viRunId;
                                oDrUser["ROW_STATUS"] = "O";

                                oDtToUser.Rows.Add(oDrUser);
                            }
                            // AcceptChanges marks the added rows Unchanged, so RowState no longer
                            // shows them as Added.
                            oDtToUser.AcceptChanges();
                            // FillToUser runs only when the query returned rows; the Cc table
                            // stays an empty clone in this branch.
                            FillToUser(oDtToUser);
                        }

                    }
                }
                else if (veSendOption == cWorkFlow.SendOption.Recall)
                {
                    // Recall filters one stage id; an id of -1 matches no rows and gives empty
                    // lists.
                    sStageIds = iStageId.ToString();

                    oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER =0  AND ROW_STATUS <> 'D' AND STAGE_ID IN( " + sStageIds + ")";
                    oDtToUser = oDsStageUsers.Tables[0].DefaultView.ToTable();
                    FillToUser(oDtToUser);

                    oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER =1  AND ROW_STATUS <> 'D' AND STAGE_ID IN( " + sStageIds + ")";
                    oDtCcUser = oDsStageUsers.Tables[0].DefaultView.ToTable();
                    FillCcUser(oDtCcUser);
                }
                else if (veSendUIOption == cWorkFlow.SendUIOption.ShowDetails)
                {
                    // Details mode shows no editable recipients, so both tables are empty clones
                    // of the stage-user schema.
                    oDtToUser = oDsStageUsers.Tables[0].Clone();
                    oDtCcUser = oDsStageUsers.Tables[0].Clone();
                }

                iRetRes = 1;
            }
            finally
            {
                sSQL = null;
                oDsResent = null;
                sStageIds = null;
            }
            return iRetRes;
        }

        private void rpgNextStage_CaptionButtonClick(object sender, DevExpress.XtraBars.Ribbon.RibbonPageGroupEventArgs e)
        {
        }

        /// <summary>
        /// Chooses the response link type from the pressed button (OK gives 0, Rejected or More
        /// info gives 1) and fills the next-stage drop-down. It then sets iSelectedStageId,
        /// iParallelStageSelCount and sNextStageName from the stages with that LINK_TYPE. During a
        /// bypass it may also press a different response button, run its click handler and restore
        /// oDsNextStages from oDsNextStagesOriginal.
        /// </summary>
        private void DisplayNextStage(DataSet oDsStages)
        {
            int iStageId = 0;
            int iResponse = 0;
            bool bFunSelect = false;

            // The counter and sNextStageName are reset first, so an empty or null oDsStages leaves
            // both reset and iSelectedStageId untouched.
            iParallelStageSelCount = 0;
            try
            {
                sNextStageName = string.Empty;

                if (oDsStages != null && oDsStages.Tables.Count > 0 && oDsStages.Tables[0].Rows.Count > 0)
                {
                    string sSQL = string.Empty;
                    string sOrderBy = string.Empty;
                    string sStageDesc =  string.Empty;
                    int iStageIdTemp = 0;
                    bool bFlagDefaultLinkType = true;
                    // When no response button is pressed, iResponse stays 0.
                    if (bbiResponseOK.Down)
                    {
                        iResponse = 0;
                    }
                    else if (bbiResponseRejected.Down)
                    {
                        iResponse = 1;
                    }
                    else if (bbiResponseMoreInfo.Down)
                    {
                        iResponse = 1;
                    }

                    // while doing by pass, automatically we are progress to the next stage with link type 0.
                    // in that case, oDsNextStages will have only that stage with LINK_TYPE =0; will select 
                    // linktype as 0 
                    if (bByPass)
                    {
                       

                        // Restores the full next-stage set from the saved copy. oDsStages still
                        // refers to the set the caller passed, even when that was the old
                        // oDsNextStages.
                        oDsNextStages = oDsNextStagesOriginal.Copy(); 

                        if (oDsNextStagesOriginal != null && oDsNextStagesOriginal.Tables.Count > 0 && oDsNextStagesOriginal.Tables[0].Rows.Count > 0)
                        {
                            System.Data.DataRow[] drNextStages = null;
                            // The first stage in oDsStages is looked up in the original set to get
                            // its link type. If that differs from the current response, the
                            // matching button is pressed and its click handler called directly
                            // with null sender and args. For example, with Rejected pressed (1)
                            // and a stage of LINK_TYPE 0, OK is pressed and iResponse becomes 0.
                            int.TryParse(oDsStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageIdTemp);
                            drNextStages =  oDsNextStagesOriginal.Tables[0].Select("STAGE_ID=" + iStageIdTemp);

                            if (drNextStages != null && drNextStages.Length > 0)
                            {
                                // The bypass flag is cleared only when the stage is found in the
                                // original set.
                                bByPass = false;
                                int iLinkType = 0;
                                int.TryParse(drNextStages[0]["LINK_TYPE"].ToString(), out iLinkType);

                                if (iLinkType != iResponse)
                                {
                                    if (iLinkType == 0)
                                    {
                                        bbiResponseOK.Down = true;
                                        bbiResponseRejected.Down = false;
                                        bbiResponseMoreInfo.Down = false;
                                        object sender = null;
                                        DevExpress.XtraBars.ItemClickEventArgs e = null;
                                        bbiResponseOK_ItemClick(sender , e);
                                        iResponse = 0;
                                    }
                                    else
                                    {
                                        bbiResponseOK.Down = false;
                                        bbiResponseRejected.Down = true;
                                        bbiResponseMoreInfo.Down = false;
                                        object sender = null;
                                        DevExpress.XtraBars.ItemClickEventArgs e = null;
                                        bbiResponseRejected_ItemClick(sender, e);
                                        iResponse = 1;
                                    }
                                        
                                }
                            }
                            else if (iResponse == 1)
                            {
                                // When the stage is not found while a rejection is active, the
                                // view falls back to OK with response 0 and the bypass flag stays
                                // set.
                                bbiResponseOK.Down = true;
                                bbiResponseRejected.Down = false;
                                bbiResponseMoreInfo.Down = false;
                                object sender = null;
                                DevExpress.XtraBars.ItemClickEventArgs e = null;
                                bbiResponseOK_ItemClick(sender , e);
                                iResponse = 0;
                            }
                        }
                    }
                    // A bypass that is still pending always uses link type 0.
                    if (bByPass) // Link_Type = 0 for bypass
                    {
                        iResponse = 0;
                    }

                    // The drop-down is filled before the recall adjustment below, so it reflects
                    // the link type chosen up to this point.
                    FillDorpDownNextStages(oDsStages, iResponse);

                    // For recall, when no stage has the current link type, the first row's link
                    // type is used. For example, rows only with LINK_TYPE 1 while OK is pressed
                    // give iResponse 1.
                    if (bRecall)
                    {
                        if (oDsStages.Tables[0].Select("LINK_TYPE=" + iResponse).Length == 0)
                        {
                            if (oDsStages.Tables[0].Rows.Count > 0)
                                int.TryParse(oDsStages.Tables[0].Rows[0]["LINK_TYPE"].ToString(), out iResponse);
                        }
                    }

                    // The selection resets to -1 unless a bypass is still pending, in which case
                    // the earlier selection is kept.
                    if (bByPass == false) iSelectedStageId = -1;

                    // Only an exact single match is selected. Two matches, for example stages 10
                    // and 11 with LINK_TYPE 0, keep -1, and FillUsers then gathers users for
                    // "10,11".
                    if (oDsStages.Tables[0].Select("LINK_TYPE=" + iResponse).Length == 1)
                    {
                        int.TryParse(oDsStages.Tables[0].Select("LINK_TYPE=" + iResponse)[0]["STAGE_ID"].ToString(), out iSelectedStageId);
                    }

                    // bFunSelect stays false in this method, so every matching row is counted,
                    // giving the number of parallel stages for the chosen response.
                    iParallelStageSelCount = 0;
                    foreach(DataRow oDr in oDsStages.Tables[0].Select("LINK_TYPE=" + iResponse))
                    {
                        int.TryParse(oDr["STAGE_ID"].ToString(), out iStageId);

                        if (bFunSelect == false) // BUG FIX #60600 , Increment for every call
                        {
                            iParallelStageSelCount++;
                        }

                        // With bFunSelect false the conditional and non-conditional cases behave
                        // the same: sNextStageName ends with the name of the last row Select
                        // returned.
                        if (iConditionalStage == 1 && bFunSelect == false)
                        {
                            sNextStageName = oDr["STAGE_NAME"].ToString();
                        }

                        if (iConditionalStage == 0)
                        {
                            sNextStageName = oDr["STAGE_NAME"].ToString();
                        }
                    }
                }
            }
            finally
            {
            }
        }
        #endregion

        #endregion
    }
}
