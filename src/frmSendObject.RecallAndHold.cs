/*
 * Handles three workflow actions of the send form: recalling an item to an earlier stage, toggling
 * a hold on the current routing, and activating a stage for a chosen set of users. Recall asks the
 * preview form for the stage picked for recall and rejects it if it is the current stage or the
 * workflow is finished. It then copies that stage into the selected and next-stage datasets,
 * reloads the users and switches the ribbon to the send page. PlannedDateSetting then derives the
 * planned finish date from the next stages' allotted time. Hold flips between setting and removing
 * a routing hold according to the button's Tag, while ActivateDeactivate builds the gateway's
 * input tables from the To and CC user tables and closes the form on success; all three share form
 * fields such as the run, routing and object ids and the stage datasets.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Nucleus_GateWay;
using Shared;
using cWorkFlow = Nucleus_GateWay.cWorkFlow;
using cErrorLog = Nucleus_GateWay.cErrorLog;
using Utilities;
using EPCBL;
using CustomizedControls;

namespace Workflow
{
    public partial class frmSendObject : Form
    {
        #region " Methods "

        /// <summary>
        /// Click handler for recall. bRecall stays true for the whole click and is reset in finally
        /// on every path, including the early returns and a caught exception.
        /// </summary>
        private void bbiRecall_ItemClick(object sender, ItemClickEventArgs e)
        {
            DataSet oDsNextStage = new DataSet();
            int iStageId = -1;
            string sQueries = string.Empty;
            string[] sNestedQuery = new string[1];
            StringBuilder sbNestedQuery = new StringBuilder();
            int iIsWorkflowCompleted = 0;
            // oSendOptionTemp takes the send option that was active before the recall switches
            // eSendOption to Recall.
            Workflow.cWorkFlow.SendOption oSendOptionTemp = Workflow.cWorkFlow.SendOption.Recall;
            try
            {
                bRecall = true;
                // The recall steps run only when a preview form exists; the planned-date step at
                // the end is checked either way.
                if (ofWfPreview != null)
                {
                    sErr = string.Empty;
                    oSendOptionTemp = eSendOption;
                    // The preview form fills oDsNextStage with the stage chosen for recall; any
                    // return other than 1 shows the error text it set and ends the click.
                    if (ofWfPreview.GetSelectedStage(Workflow.cWorkFlow.SendOption.Recall, ref oDsNextStage, ref sErr) != 1)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (oDsNextStage != null && oDsNextStage.Tables.Count > 0 && oDsNextStage.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row's STAGE_ID is used. If it does not parse as an
                        // integer, the whole recall block is skipped without a message and
                        // iStageId is left at 0 by TryParse.
                        if (int.TryParse(oDsNextStage.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageId))
                        {
                            // Recalling to the stage the item is already at is refused with
                            // message M_6711.
                            if (iStageId == iCurrentStageId)
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_6711"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            // While bWFCompleted is false the run status is read from the
                            // database. A completed run latches bWFCompleted to true, so later
                            // clicks stop in the else branch without querying again. A failed
                            // status read ends the click with no message here.
                            if (bWFCompleted == false)
                            {
                                if (GetWorkflowStatus(ref iIsWorkflowCompleted, ref sQueries) != 1)
                                {
                                    return;
                                }
                                if (iIsWorkflowCompleted == 1)
                                {
                                    bWFCompleted = true;
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_4486"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_4486"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            // The selected stage becomes a Copy of the preview's dataset,
                            // structure and rows, so later edits to oDsSelectedStage stay separate
                            // from oDsNextStage.
                            oDsSelectedStage = null;
                            oDsSelectedStage = new DataSet();
                            oDsSelectedStage = oDsNextStage.Copy();
                            DisplayNextStage(oDsSelectedStage);
                            // An existing oDsNextStages keeps its table and columns but loses its
                            // rows; otherwise it is created as a schema-only Clone. The Merge then
                            // leaves it holding the recalled stage rows in place of earlier next
                            // stages.
                            if (oDsNextStages != null && oDsNextStages.Tables.Count > 0)
                            {
                                oDsNextStages.Tables[0].Rows.Clear();
                            }
                            else
                            {
                                oDsNextStages = oDsSelectedStage.Clone();
                            }
                            oDsNextStages.Tables[0].Merge(oDsSelectedStage.Tables[0]);
                            // The selected stage's second table supplies the stage type and
                            // approval setting. TryParse sets either field to 0 when its value is
                            // not an integer.
                            if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[1].Rows.Count > 0)
                            {
                                int.TryParse(oDsSelectedStage.Tables[1].Rows[0]["STAGE_TYPE"].ToString(), out iStageType);
                                int.TryParse(oDsSelectedStage.Tables[1].Rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                            }
                            // The To and CC boxes are emptied and eSendOption is set to Recall
                            // before FillUsers, so the user lists are loaded for a recall.
                            txtToUser.Text = string.Empty;
                            txtCcUser.Text = string.Empty;
                            eSendOption = Workflow.cWorkFlow.SendOption.Recall;
                            FillUsers(iSelectedStageId, 0, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref sQueries);
                            // sQueries is cleared so that a message from GetNucleusMessages is not
                            // mixed with text left by FillUsers.
                            sQueries = string.Empty;
                            // Messages are fetched only when the workflow team id is above 1. A
                            // failure only shows a warning, and the recall continues.
                            if (iWorkflowTeamId > 1)
                            {
                                if (GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref sQueries) != 1)
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1257") + sQueries, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            bbiResponseOK.Down = true;
                            // When recall is the only option, the object's routing history rows
                            // with STATUS 0 and GUIDED_UNGUIDED 1 are loaded into
                            // oDsRecallWSDetails. The OUTER APPLY takes the approval status from
                            // DOC_INFO for 'DOC' objects or from WBS_DETAILS for 'TSK' objects, so
                            // each row fills at most one of the two status columns.
                            if (bOnlyRecallOption)
                            {
                                sbNestedQuery.Append("*,SELECT WR.RUN_ID, WR.OBJECT_ID, ROUTING_ID, RH.ROUTING_SUB_ID, SENT_BY,");
                                sbNestedQuery.Append(" FROM_STAGE_ID, SENT_TO_STAGE_ID STAGE_ID, SENT_TO,OBJECT_TYPE,WR.GUIDED_UNGUIDED,");
                                sbNestedQuery.Append(" WR.WF_TEAM_ID,STAGE_TYPE, STAGE_NAME,RH.SENT_TO_STAGE_ID,(SELECT IS_EXTERNAL FROM WF_RUN_STAGE_STATUS WHERE ROUTING_ID=RH.ROUTING_ID) IS_EXTERNAL,OBJ.APP_STAT_CODE ,OBJ.APP_STATUS_CODE ");
                                sbNestedQuery.Append(" FROM WF_RUN WR ");
                                sbNestedQuery.Append(" INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID ");
                                sbNestedQuery.Append(" INNER JOIN WF_TEAM_STAGE_DET SD ON  WR.WF_TEAM_ID = SD.WF_TEAM_ID AND SD.STAGE_ID = RH.SENT_TO_STAGE_ID ");
                                sbNestedQuery.Append(" OUTER APPLY( ");
                                sbNestedQuery.Append(" SELECT APP_STAT_CODE, NULL APP_STATUS_CODE FROM DOC_INFO DI WHERE DI.IDOC_ID=WR.OBJECT_ID AND WR.OBJECT_TYPE='DOC'");
                                sbNestedQuery.Append(" UNION ALL ");
                                sbNestedQuery.Append(" SELECT NULL APP_STAT_CODE,APP_STATUS_CODE FROM WBS_DETAILS WD WHERE WD.TASK_ID=WR.OBJECT_ID AND WR.OBJECT_TYPE='TSK' ");
                                sbNestedQuery.Append(" ) OBJ ");
                                // The object id is an int and goes in as digits. In the object
                                // type, null becomes empty and single quotes are doubled before it
                                // is placed inside the N'' literal.
                                sbNestedQuery.Append(" WHERE WR.OBJECT_ID = " + iObjectId + "  AND WR.OBJECT_TYPE =  N'" + (sObjectType ?? string.Empty).Replace("'", "''") + "' AND RH.STATUS =0 AND RH.GUIDED_UNGUIDED=1");
                                sNestedQuery[0] = sbNestedQuery.ToString();
                                // A failed query and an empty result both end the click with
                                // M_1401 plus the query text. By then the stage, user and response
                                // controls above have already been updated.
                                if (oTools.GetData(oTools.Native, sNestedQuery, ref oDsRecallWSDetails, ref sQueries) != 1)
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1401") + sQueries, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                if (!(oDsRecallWSDetails != null && oDsRecallWSDetails.Tables.Count > 0) || !(oDsRecallWSDetails.Tables[0].Rows.Count > 0))
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1401") + sQueries, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            // The send page is shown and the UI option is set to Send. The
                            // next-stage drop-down and link are disabled so the recalled stage
                            // stays fixed, and the link is also hidden for unguided workflows.
                            rpSend.Visible = true;
                            rcMain.SelectedPage = rpSend;
                            eSendUIOtpion = Workflow.cWorkFlow.SendUIOption.Send;
                            DropDwnNextStages.Enabled = false;
                            lnklblNextStage.Enabled = false;
                            if (eWFType == Workflow.cWorkFlow.WorkflowType.SendUnguided)
                                lnklblNextStage.Visible = false;

                            HideControls();
                            ShowControls();
                        }
                    }
                }
                // Reached after a finished recall or when the recall block was skipped; the early
                // returns inside it bypass this. With loaded workstation details, the planned
                // finish date is recomputed.
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    PlannedDateSetting();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the click is logged under the handler's name. A failure of the
                // logger itself is swallowed, so the handler does not rethrow.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiRecall_ItemClick", this.Name.ToString(), "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
                sQueries = string.Empty;
                bRecall = false;
            }
        }

        /// <summary>
        /// Sets the planned finish date picker from the next stages' TIME_ALLOT_NEXT and the
        /// gateway's due-date calculation, then sets whether it is enabled from a security check.
        /// The server date from oTools.GetDate is used as START_DATE.
        /// </summary>
        private void PlannedDateSetting()
        {
            string sDate = string.Empty;
            int iRetVal = 1;
            iRetVal = oTools.GetDate(ref sDate, ref sErr);
            try
            {
                // dTimeAllotNext takes the first next stage's allotted time. With several next
                // stages it is kept only when every row has that value, otherwise it becomes -1.
                // Example: allotments 2, 2, 2 select three of three rows and keep 2; allotments 2
                // and 3 select one of two rows and give -1.
                if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                    dTimeAllotNext = Convert.ToDecimal(oDsNextStages.Tables[0].Rows[0]["TIME_ALLOT_NEXT"].ToString().Trim());
                if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 1)
                {
                    if (oDsNextStages.Tables[0].Select("TIME_ALLOT_NEXT =" + dTimeAllotNext).Length != oDsNextStages.Tables[0].Rows.Count)
                    {
                        dTimeAllotNext = -1;
                    }
                }
                // Only a positive allotment runs the due-date calculation. Zero or -1 unchecks the
                // picker and leaves it enabled.
                if (dTimeAllotNext > 0)
                {
                    int iIsProcessRunning = -1;
                    Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
                    string sQueries = string.Empty;
                    DataSet oDsInput = new DataSet();
                    DataRow oDr = null;
                    // A failed schema fetch only shows its message; the method carries on with
                    // oDsInput as it was returned.
                    if (oUtilities.GetSchemaDueDate(ref oDsInput, ref sQueries) != NucleusEnumerators.ReturnCode_Nucleus.One)
                    {
                        MessageBox.Show(sQueries, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // One INPUT_MAIN row is built: the process id is the workstation object id,
                    // the start date is the server date, and the duration is the allotment, or
                    // 0.00 when the next stages lack a TIME_ALLOT_NEXT column.
                    if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                    {
                        oDr = oDsInput.Tables["INPUT_MAIN"].NewRow();
                        oDr["PROCESS_ID"] = oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString();
                        oDr["START_DATE"] = sDate;
                        if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0 && oDsNextStages.Tables[0].Columns.Contains("TIME_ALLOT_NEXT"))
                            oDr["DURATION"] = dTimeAllotNext;
                        else
                            oDr["DURATION"] = 0.00m;
                        // If the workstation details lack ORDER_ID, LoadSendDetails reloads them.
                        // A failure throws and is caught by the empty catch at the end, so the
                        // picker and security steps are skipped. ORDER_ID is copied only if the
                        // column is present afterwards.
                        if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0 && !oDsWSDetails.Tables[0].Columns.Contains("ORDER_ID"))
                        {
                            if (LoadSendDetails(iObjectId, sObjectType, ref sErr) != 1)
                            {
                                if (sErr.Length > 0)
                                    throw new Exception("Failed to load details.\r\nERROR:" + sErr);
                                else
                                    throw new Exception("Failed to load details.");
                            }
                        }
                        if (oDsWSDetails.Tables[0].Columns.Contains("ORDER_ID"))
                            oDr["ORDER_ID"] = oDsWSDetails.Tables[0].Rows[0]["ORDER_ID"].ToString();
                        oDr["LOGIN_NAME"] = oTools.LoginName;
                        oDsInput.Tables["INPUT_MAIN"].Rows.Add(oDr);
                        oDsInput.AcceptChanges();
                    }
                    sQueries = string.Empty;
                    // The due date is computed with the third argument true. On failure, M_17495
                    // and the query text are shown and the picker is left unchanged. On success
                    // the picker gets DUE_DATE, or START_DATE unchecked when no TIME_ALLOT_NEXT
                    // column is present.
                    if (oUtilities.GetDueDate(ref oDsInput, ref sQueries, true) != NucleusEnumerators.ReturnCode_Nucleus.One)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_17495") + sQueries, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (oDsInput != null && oDsInput.Tables.Count > 0 && oDsInput.Tables["INPUT_MAIN"].Rows.Count > 0)
                        {
                            if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0 && oDsNextStages.Tables[0].Columns.Contains("TIME_ALLOT_NEXT") && dTimeAllotNext > 0)
                                dtpPlannedFDate.Value = Convert.ToDateTime(oDsInput.Tables["INPUT_MAIN"].Rows[0]["DUE_DATE"].ToString());
                            else
                            {
                                dtpPlannedFDate.Value = Convert.ToDateTime(oDsInput.Tables["INPUT_MAIN"].Rows[0]["START_DATE"].ToString());
                                dtpPlannedFDate.Checked = false;
                            }
                        }
                    }
                }
                else
                {
                    dtpPlannedFDate.Checked = false;
                    dtpPlannedFDate.Enabled = true;
                }

                // Checks the plan start and end dates right on the object. Only a result of One
                // changes the picker: a non-empty sErr disables it and an empty one enables it.
                // Any other result leaves the state set above.
                cSecurity oSecurity = new cSecurity(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus bRetVal = Shared.NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
                Shared.NucleusEnumerators.SecurityAccess oSecAccess = NucleusEnumerators.SecurityAccess.ChangePassword;
                bRetVal = oSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iObjectId, NucleusEnumerators.Nucleus_Objects.Undefined, NucleusEnumerators.Document.Security.Document_Plan_Start_End_Dates, oTools.LoginName, ref oSecAccess, ref sErr);
                if (bRetVal == NucleusEnumerators.ReturnCode_Nucleus.One)
                {
                    if (sErr.Length > 0)
                        dtpPlannedFDate.Enabled = false;
                    else
                        dtpPlannedFDate.Enabled = true;
                }
                // HidePlanFinishDate runs last, with the current workstation details, after the
                // picker has been set.
                HidePlanFinishDate(oDsWSDetails);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Click handler that toggles a hold. It acts only for guided routing (iRHguided 1) in a
        /// guided send workflow; in any other case the click does nothing.
        /// </summary>
        private void bbiHold_ItemClick(object sender, ItemClickEventArgs e)
        {
            string sQuery = string.Empty;
            string sComment = string.Empty;
            Workflow.cWorkFlow oWorkFlow = new Workflow.cWorkFlow(ref oTools);
            int iRetVal = -1;
            int iMode = 0;
            try
            {
                if (iRHguided == 1 && eWFType == Workflow.cWorkFlow.WorkflowType.SendGuided)
                {
                    // The comment dialog must be confirmed, and the comment must be non-empty
                    // after trimming and CompileSQL. Otherwise the click stops, with M_472 for an
                    // empty comment.
                    frmHoldingComment oHoldingComment = new frmHoldingComment("Hold", ref oTools);
                    oHoldingComment.ShowDialog();
                    if (!oHoldingComment.btnoK)
                        return;
                    sComment = oHoldingComment.sComment;
                    sComment = oTools.CompileSQL(sComment.Trim());
                    if (sComment == "")
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_472"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The current routing entry must still be found (a return of 1) before any
                    // hold change; otherwise M_16850 is shown.
                    if (oWorkFlow.CheckEntryStillThere(oDsWSDetails, ref sQuery) != 1)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_16850"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // bbiHold.Tag picks the operation: 1 sets a hold and 0 removes one. A null Tag
                    // or one that does not parse leaves iMode at 0, so the hold is removed. Any
                    // other number runs neither branch.
                    if (bbiHold.Tag != null)
                    {
                        int.TryParse(bbiHold.Tag.ToString(), out iMode);
                    }
                    DataSet oDsInput = new DataSet();
                    string[] sQueryArr = null;
                    Nucleus_GateWay.cWorkFlow oWFClass = new Nucleus_GateWay.cWorkFlow(ref oTools);
                    Shared.NucleusEnumerators.ReturnCode_Nucleus iRetCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
                    if (iMode == 1)
                    {
                        // Both branches follow the same steps. GetSchema supplies INPUT_MAIN, one
                        // row with the run, routing and sub-routing ids and the comment is added,
                        // and WFProcess runs the operation. On -1 or Zero, the last entry of
                        // sQueryArr without its message tag becomes sQuery.
                        iRetCode = oWFClass.GetSchema(NucleusEnumerators.WorkFlow.Operations.SetRoutingHold, ref oDsInput, ref sQueryArr);
                        if (iRetCode == NucleusEnumerators.ReturnCode_Nucleus.NegativeOne)
                        {
                            throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                        }
                        DataRow drNewRow;
                        drNewRow = oDsInput.Tables["INPUT_MAIN"].NewRow();
                        drNewRow["PROCESS_ID"] = 1;
                        drNewRow["RUN_ID"] = iRunId;
                        drNewRow["ROUTING_ID"] = iRoutingId;
                        drNewRow["ROUTING_SUB_ID"] = iRoutingSubId;
                        drNewRow["ROUTING_COMMENTS"] = sComment;
                        oDsInput.Tables["INPUT_MAIN"].Rows.Add(drNewRow);
                        oDsInput.AcceptChanges();
                        iRetCode = NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
                        iRetCode = oWFClass.WFProcess(NucleusEnumerators.WorkFlow.Operations.SetRoutingHold, ref oDsInput, ref sQueryArr);
                        if ((int)iRetCode == -1 || iRetCode == NucleusEnumerators.ReturnCode_Nucleus.Zero)
                        {
                            sQuery = oWFClass.RemoveMessageTag(sQueryArr[sQueryArr.Length - 1].ToString());
                        }
                    }
                    else if (iMode == 0)
                    {
                        iRetCode = oWFClass.GetSchema(NucleusEnumerators.WorkFlow.Operations.RemoveRoutingHold, ref oDsInput, ref sQueryArr);
                        if (iRetCode == NucleusEnumerators.ReturnCode_Nucleus.NegativeOne)
                        {
                            throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                        }
                        DataRow drNewRow;
                        drNewRow = oDsInput.Tables["INPUT_MAIN"].NewRow();
                        drNewRow["PROCESS_ID"] = 1;
                        drNewRow["RUN_ID"] = iRunId;
                        drNewRow["RUN_ID"] = iRunId;
                        drNewRow["ROUTING_ID"] = iRoutingId;
                        drNewRow["ROUTING_SUB_ID"] = iRoutingSubId;
                        drNewRow["ROUTING_COMMENTS"] = sComment;
                        oDsInput.Tables["INPUT_MAIN"].Rows.Add(drNewRow);
                        oDsInput.AcceptChanges();
                        iRetCode = NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
                        iRetCode = oWFClass.WFProcess(NucleusEnumerators.WorkFlow.Operations.RemoveRoutingHold, ref oDsInput, ref sQueryArr);
                        if ((int)iRetCode == -1 || iRetCode == NucleusEnumerators.ReturnCode_Nucleus.Zero)
                        {
                            sQuery = oWFClass.RemoveMessageTag(sQueryArr[sQueryArr.Length - 1].ToString());
                        }
                    }
                    // Zero and -1 results are reported with different messages for set and remove.
                    // The click then ends, leaving the button as it was.
                    if (iRetCode == NucleusEnumerators.ReturnCode_Nucleus.Zero)
                    {
                        if (iMode == 1)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1404") + sQuery, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1520") + sQuery, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        return;
                    }
                    if ((int)iRetCode == -1)
                    {
                        if (iMode == 1)
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_4260") + sQuery, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_4261") + sQuery, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // After success the button is flipped. Setting a hold relabels it with caption
                    // M_457 and Tag 0, so the next click removes the hold; removing one relabels
                    // it with M_392 and Tag 1. The SuperTip is cleared and the shared ttTitleItem
                    // and ttTooltip are re-added with new text.
                    if (iMode == 1)
                    {
                        bbiHold.Caption = WMsg.MsgManager.GetCaptions("M_457");
                        bbiHold.SuperTip.Items.Clear();
                        ttTitleItem.Text = WMsg.MsgManager.GetCaptions("M_457");
                        ttTooltip.Text = WMsg.MsgManager.GetCaptions("M_8497");
                        bbiHold.SuperTip.Items.Add(ttTitleItem);
                        bbiHold.SuperTip.Items.Add(ttTooltip);
                        bbiHold.Tag = 0;
                    }
                    else if (iMode == 0)
                    {
                        bbiHold.Caption = WMsg.MsgManager.GetCaptions("M_392");
                        bbiHold.SuperTip.Items.Clear();
                        ttTitleItem.Text = WMsg.MsgManager.GetCaptions("M_392");
                        ttTooltip.Text = WMsg.MsgManager.GetCaptions("M_8499");
                        bbiHold.SuperTip.Items.Add(ttTitleItem);
                        bbiHold.SuperTip.Items.Add(ttTooltip);
                        bbiHold.Tag = 1;
                    }
                    // The preview form is created and loaded when missing or disposed; otherwise
                    // ShowPreview refreshes it. The new form gets the team, run, routing, object
                    // and workstation details before HandleLoad.
                    if (ofWfPreview == null)
                    {
                        ofWfPreview = new frmWorklfowPreview(ref oTools);
                        ofWfPreview.WFTeamId = this.iWorkflowTeamId;
                        ofWfPreview.RunID = this.iRunId;
                        ofWfPreview.RoutingID = this.iRoutingId;
                        ofWfPreview.ObjectId = this.iObjectId;
                        ofWfPreview.ObjectType = this.sObjectType;
                        ofWfPreview.WSDetails = this.oDsWSDetails;
                        ofWfPreview.HandleLoad();

                    }
                    else if (ofWfPreview.IsDisposed)
                    {
                        ofWfPreview = new frmWorklfowPreview(ref oTools);
                        ofWfPreview.WFTeamId = this.iWorkflowTeamId;
                        ofWfPreview.RunID = this.iRunId;
                        ofWfPreview.RoutingID = this.iRoutingId;
                        ofWfPreview.ObjectId = this.iObjectId;
                        ofWfPreview.ObjectType = this.sObjectType;
                        ofWfPreview.WSDetails = this.oDsWSDetails;
                        ofWfPreview.HandleLoad();
                    }
                    else
                    {
                        ofWfPreview.ShowPreview();
                    }
                    // The preview is embedded in pnlMain as a borderless child that fills the
                    // panel. TopLevel must be false before Parent is set, because WinForms refuses
                    // to add a top-level form as a child control.
                    ofWfPreview.HideButtons();
                    ofWfPreview.DockControl();
                    ofWfPreview.TopLevel = false;
                    ofWfPreview.FormBorderStyle = FormBorderStyle.None;
                    ofWfPreview.Parent = pnlMain;

                    ofWfPreview.Dock = DockStyle.Fill;
                    ofWfPreview.BringToFront();
                    ofWfPreview.Show();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiHold_ItemClick", this.Name.ToString(), "Workflow");

                }
                catch
                {

                }
            }
            finally
            {
                sQuery = string.Empty;
            }
        }

        /// <summary>
        /// Activates iActivateStageId for the chosen users through the gateway's
        /// ActivateBypassDeactivateBypassSetStageimmediateStage operation. Returns 1 after closing
        /// the form with iFormOperation 1. Otherwise returns -1 with the exception message in sErr.
        /// </summary>
        private int ActivateDeactivate(int iActivateStageId, bool bMultipleBypass, ref string sErr)
        {
            int iRetVal = -1;
            Utilities.MailTools oMail = new Utilities.MailTools(ref oTools);
            Nucleus_GateWay.cWorkFlow oWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
            Shared.NucleusEnumerators.ReturnCode_Nucleus iRetCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
            DataSet oDsInput = new DataSet();
            DataSet oDsOutput = new DataSet();
            DataSet oDsResult = new DataSet();
            DataTable oDtStageResources = new DataTable();
            DataRow drNewRow = null;
            DateTime dtPlanDate;
            string[] sQueryArr = null;
            string sQueries = string.Empty;
            int iCCUser = -1;
            try
            {
                iRetCode = NucleusEnumerators.ReturnCode_Nucleus.NegativeOne;
                // Validates the To and CC login names; the oDsInput it fills is what MakeUserList
                // turns into user rows.
                if (oMail.ValidateLoginAndMailId(ref oDsInput, sToLoginNames, sCcLoginNames, "", true, false, true, ref sErr) != 1)
                {
                    throw new Exception(sErr);
                }
                // Unless several bypasses are handled together, oDtToUser is reset to an empty
                // table with the stage users' columns before MakeUserList fills it. With
                // bMultipleBypass it is left as it is.
                if (!bMultipleBypass)
                {
                    oDtToUser = new DataTable();
                    oDtToUser = oDsStageUsers.Tables[0].Clone();
                }
                if (MakeUserList(oDsInput, ref sErr) != 1)
                {
                    throw new Exception(sErr);
                }

                // When the preview exists, its stage resource details update the plan dates and
                // sequence in oDtToUser.
                if (ofWfPreview != null)
                {
                    UpdatePlannedDate_Sequence(ref oDtToUser, ofWfPreview.StageResourceDetails);
                }

                // Takes the To users (CC_USER 0) of the activated stage, then imports that stage's
                // CC users not marked 'D', so oDsResult's one table holds both. The RowFilter
                // stays set on each DefaultView after this.
                oDtToUser.DefaultView.RowFilter = " CC_USER = 0 AND  STAGE_ID = " + iActivateStageId.ToString();
                oDtStageResources = oDtToUser.DefaultView.ToTable();
                if (oDsResult != null && oDsResult.Tables.Count > 0)
                {
                    oDsResult = null;
                    oDsResult = new DataSet();
                }
                oDsResult.Tables.Add(oDtStageResources);
                oDsResult.AcceptChanges();
                oDtStageResources = null;
                if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                {
                    oDtCcUser.DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D' and STAGE_ID = " + iActivateStageId.ToString();
                    oDtStageResources = oDtCcUser.DefaultView.ToTable();
                    for (int i = 0; i < oDtStageResources.Rows.Count; i++)
                    {
                        oDsResult.Tables[0].ImportRow(oDtStageResources.Rows[i]);
                    }
                    oDsResult.AcceptChanges();
                }

                // A -1 from GetSchema aborts with M_5988 before any input rows are built.
                iRetCode = oWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.ActivateBypassDeactivateBypassSetStageimmediateStage, ref oDsOutput, ref sQueryArr);
                if ((int)iRetCode == -1)
                {
                    throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                }
                // Subject used when none was given. Example: current "Review" and next "Approve"
                // give "Finished Review do Approve"; a blank current stage gives "Do Approve"; a
                // blank next stage leaves the subject empty.
                if (sActivateSubject.Trim().Length < 1)
                {
                    if (sCurrentStageName.Trim().Length > 0 && sNextStageName.Trim().Length > 0)
                        sActivateSubject = "Finished " + sCurrentStageName + " do " + sNextStageName;
                    else if (sCurrentStageName.Trim().Length < 1 && sNextStageName.Trim().Length > 0)
                        sActivateSubject = "Do " + sNextStageName;
                }
                // One INPUT_MAIN row holds the run and stage, and one INPUT_STAGES row carries the
                // subject as the task, the CC task and the routing comment.
                drNewRow = oDsOutput.Tables["INPUT_MAIN"].NewRow();
                drNewRow["PROCESS_ID"] = 1;
                drNewRow["RUN_ID"] = iRunId;
                drNewRow["STAGE_ID"] = iActivateStageId;
                oDsOutput.Tables["INPUT_MAIN"].Rows.Add(drNewRow);
                drNewRow = oDsOutput.Tables["INPUT_STAGES"].NewRow();
                drNewRow["PROCESS_ID"] = 1;
                drNewRow["STAGE_ID"] = iActivateStageId;
                drNewRow["TASK_FOR_NEXT_STAGE"] = oTools.CompileSQL(sActivateSubject);
                drNewRow["TASK_FOR_NEXT_STAGE_CC_USER"] = oTools.CompileSQL(sActivateSubject);
                drNewRow["ROUTING_COMMENTS"] = oTools.CompileSQL(sActivateSubject);
                oDsOutput.Tables["INPUT_STAGES"].Rows.Add(drNewRow);
                // Each user becomes an INPUT_RESOURCES row: RESOURCE_TYPE is 1 for CC users and 2
                // otherwise, and PLAN_DATE is set only when it parses as a date. The INPUT_MAIL
                // row is added only when at least one user row exists.
                if (oDsResult != null && oDsResult.Tables.Count > 0 && oDsResult.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < oDsResult.Tables[0].Rows.Count; i++)
                    {
                        drNewRow = oDsOutput.Tables["INPUT_RESOURCES"].NewRow();
                        drNewRow["PROCESS_ID"] = 1;
                        drNewRow["STAGE_ID"] = iActivateStageId;
                        drNewRow["LOGIN_NAME"] = oDsResult.Tables[0].Rows[i]["LOGIN_NAME"].ToString().Trim();
                        int.TryParse(oDsResult.Tables[0].Rows[i]["CC_USER"].ToString(), out iCCUser);
                        drNewRow["RESOURCE_TYPE"] = iCCUser == 1 ? 1 : 2;
                        drNewRow["SEQUENCE"] = oDsResult.Tables[0].Rows[i]["SEQUENCE"];
                        if (DateTime.TryParse(oDsResult.Tables[0].Rows[i]["PLAN_DATE"].ToString(), out dtPlanDate))
                            drNewRow["PLAN_DATE"] = dtPlanDate;
                        oDsOutput.Tables["INPUT_RESOURCES"].Rows.Add(drNewRow);
                    }

                    drNewRow = oDsOutput.Tables["INPUT_MAIL"].NewRow();
                    drNewRow["PROCESS_ID"] = 1;
                    drNewRow["MAIL_SUBJECT"] = oTools.CompileSQL(sActivateSubject);
                    drNewRow["MAIL_CONTENT"] = oTools.CompileSQL(sActivateMessage);
                    oDsOutput.Tables["INPUT_MAIL"].Rows.Add(drNewRow);
                }

                // MAIL_IDS is read from the first INPUT_MAIN row whenever that column exists,
                // before the return code is checked. On -1, the last returned message without its
                // tag replaces sErr when there is one.
                iRetCode = oWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ActivateBypassDeactivateBypassSetStageimmediateStage, ref oDsOutput, ref sQueryArr);
                if (oDsOutput.Tables["INPUT_MAIN"].Columns.Contains("MAIL_IDS"))
                    sMailIdentifier = oDsOutput.Tables["INPUT_MAIN"].Rows[0]["MAIL_IDS"].ToString();
                if ((int)iRetCode == -1)
                {
                    if (sQueryArr.Length != 0)
                        sErr = oWorkFlow.RemoveMessageTag(sQueryArr[sQueryArr.Length - 1].ToString());
                    throw new Exception(sErr);
                }
                // On success the subject and message are kept for Outlook and iFormOperation is
                // set to 1. The form is then closed before the method returns 1.
                sOutlookMessage = sActivateMessage;
                sOutlookSubject = sActivateSubject;
                iFormOperation = 1;
                Close();
                iRetVal = 1;
            }
            catch (Exception Ex)
            {
                sErr = Ex.Message;
            }
            return iRetVal;
        }

        #endregion " Methods "
    }
}
