/*
 * Lets the user pick target workflow stages in the send dialog and add attachments or link records
 * to the object being routed. SelectStageFromWorkFlow checks a permission for the object type and
 * opens the workflow preview as a modal dialog. When the user confirms a pick, it rebuilds the
 * stage user set, the recipient fields, a default subject and the placeholder styling from the
 * chosen stages. FillDorpDownNextStages fills the next-stage grid with the possible stages of one
 * link type, checking a lone stage automatically or, in recall or bypass mode, every stage.
 * SetSendForwardItemVisibility sets controls from the workflow type, send option and object type;
 * the ribbon handlers pass an attachment kind through AddAtachments, which validates the task or
 * document, to CallAttachUI, while AddLinkRefer adds a WBS entry for the task.
 */
namespace Workflow
{
    #region Namespaces

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraNavBar;
    using DevExpress.XtraNavBar.ViewInfo;
    using DevExpress.XtraTab;
    using Lassalle.Flow;
    using Microsoft.Win32;
    using Nucleus_GateWay;
    using Shared;
    using WMsg;
    using System.Collections.Generic;
    using Lassalle.PrnFlow;
    using Lassalle.XMLFlow;
    using CustomizedControls;
    #endregion


    public partial class frmSendObject : System.Windows.Forms.Form
    {
        #region "Source Stage Selection Operations"
        /// <summary>
        /// Lets the user choose target stages in the workflow preview and, when the preview reports
        /// FormOperation 1, switches the form to bypass sending for those stages. Results go into
        /// form fields such as iSelectedStageId, oDsStageUsers, oDsNextStages, iStageType and
        /// iApprovalOfStage rather than a return value. Any exception is shown to the user and
        /// logged, not rethrown.
        /// </summary>
        private void SelectStageFromWorkFlow()
        {
            int iRetVal = -1;
            string sStageName = string.Empty;
            string sMsg = string.Empty;
            DataSet oDsWorkflow = new DataSet();
            DataSet oDsStages = new DataSet();
            cWorkFlow oWorkflow = null;
            frmWorklfowPreview oFrmWorkflow = null;
            Enumerators.ObjectType eObjType = Enumerators.ObjectType.WorkFlow;
            DataSet oDsWFRevBasedDueDate = new DataSet();
            cSecurity oNucSecurity = new cSecurity(ref oTools);
            Shared.NucleusEnumerators.ReturnCode_Nucleus eSucccess = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failure;
            Shared.NucleusEnumerators.SecurityAccess eAccess = Shared.NucleusEnumerators.SecurityAccess.None;

            try
            {
                // Each object type checks its own permission. Only a Success result that also
                // carries a message stops here and shows that message. Any other result, or a type
                // not listed here such as MOM, goes on to the preview dialog.
                switch (sObjectType)
                {
                    case "DOC":
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Document.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.Document, Shared.NucleusEnumerators.Document.Security.checkin, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;
                    case "TSK":
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Task.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.Task, Shared.NucleusEnumerators.Task.Security.update_task_status, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;
                    case "DCR":
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.ChangeRequest.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.ChangeRequest, Shared.NucleusEnumerators.ChangeRequest.Security.UpdateWithNonActiveWF, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;
                    case "DCN":
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.ChangeNote.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.ChangeNote, Shared.NucleusEnumerators.ChangeNote.Security.UpdateWithNonActiveWF, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;
                    case "PRT":
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Part.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.Part, Shared.NucleusEnumerators.Part.Security.ApproveReject, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;

                    case "BOM":
                        sMsg = string.Empty;
                        eSucccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.ProductStructure.Security>(iObjectId, Shared.NucleusEnumerators.Nucleus_Objects.ProductStructure, Shared.NucleusEnumerators.ProductStructure.Security.update, oTools.LoginName, ref eAccess, ref sMsg);
                        if (eSucccess == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                        {
                            if (sMsg.Length > 0)
                            {
                                MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        break;
                    default:
                        break;
                }
                iRetVal = iSelectedStageId;
                // The preview gets the team, run, routing and object context plus oDsWSDetails.
                // ShowOptions and HandleLoad run before ShowDialog, which blocks until the user
                // closes the preview; BringToFront runs only after that.
                oFrmWorkflow = new frmWorklfowPreview(ref oTools);

                oFrmWorkflow.StartPosition = FormStartPosition.CenterParent;
                oFrmWorkflow.WFTeamId = iWorkflowTeamId;
                oFrmWorkflow.RunID = iRunId;
                oFrmWorkflow.RoutingID = iRoutingId;
                oFrmWorkflow.ObjectId = iObjectId;
                oFrmWorkflow.ObjectType = sObjectType;
                oFrmWorkflow.WSDetails = oDsWSDetails;
                oFrmWorkflow.DoubleClickEnabled = 1;
                oFrmWorkflow.ShowOptions();
                oFrmWorkflow.HandleLoad();
                oFrmWorkflow.ShowDialog();
                oFrmWorkflow.BringToFront();

                // FormOperation 1 is the only outcome that applies a selection. Any other value
                // skips straight to the placeholder styling below and leaves the earlier stage
                // fields as they were.
                if (oFrmWorkflow.FormOperation == 1)
                {
                    this.bByPass = true;
                    oDsWorkflow = oFrmWorkflow.SelectedStages;
                    if ((oDsWorkflow != null) && (oDsWorkflow.Tables.Count > 0) && (oDsWorkflow.Tables[0].Rows.Count > 0))
                    {
                        DataRow[] ErrRaws = new DataRow[1];
                        DataTable dtSelSeqStageInfo = new DataTable();
                        // Table 1, when the preview returns it, is copied. Only its first row is
                        // read later, for STAGE_TYPE and APPROVAL_OF_STAGE.
                        if (oDsWorkflow.Tables.Count > 1)
                        {
                            dtSelSeqStageInfo = oDsWorkflow.Tables[1].Copy();
                        }
                        // eSendOption becomes ByPass as soon as a selection comes back, so
                        // FillUsers and the guided-send lock further down both see ByPass.
                        this.eSendOption = cWorkFlow.SendOption.ByPass;
                        // When several stages are picked, iSelectedStageId is -1, and that value
                        // later skips the message lookup and the default subject. With one stage
                        // its STAGE_ID is parsed; text that fails to parse gives 0, because
                        // TryParse writes 0 on failure.
                        if (oDsWorkflow.Tables[0].Rows.Count > 1)
                            this.iSelectedStageId = -1;
                        else
                            int.TryParse(Convert.ToString(oDsWorkflow.Tables[0].Rows[0]["STAGE_ID"]), out iSelectedStageId);

                        oWorkflow = new cWorkFlow(ref oTools);
                        sMsg = string.Empty;
                        // Stage resources for the run must load with result 1. Otherwise the
                        // method throws, using caption M_8504 plus the returned text when there is
                        // any, else M_8505, and the catch block shows and logs it.
                        if (LoadStageResources(iRunId, ref oDsStages, ref sMsg) != 1)
                        {
                            if (sMsg.Length > 0) throw new Exception(MsgManager.GetCaptions("M_8504") + sMsg);
                            throw new Exception(MsgManager.GetCaptions("M_8505"));
                        }
                        this.oDsStageUsers = new DataSet();
                        // Clone copies only the schema, so oDsStageUsers starts empty and holds
                        // just the rows merged next. Unless forced-closed entries are to be shown,
                        // rows with STATUS 2 and IS_REDIRECTED 0 are left out, and nulls count as
                        // 0. STATUS 2 with IS_REDIRECTED null is dropped; STATUS 2 with
                        // IS_REDIRECTED 1 is kept. AcceptChanges then marks the merged rows as
                        // unchanged.
                        this.oDsStageUsers = oDsStages.Clone();
                        if (oWorkflow.Is_Show_Wf_Force_Clsoed_Entry())
                            oDsStageUsers.Merge(oDsStages.Tables[0].Select("1=1"));
                        else
                            oDsStageUsers.Merge(oDsStages.Tables[0].Select("NOT(ISNULL(STATUS,0) = 2  AND ISNULL(IS_REDIRECTED,0) = 0)"));
                        this.oDsStageUsers.AcceptChanges();

                        // Stage names are joined with commas and the trailing comma is cut off;
                        // "Review" and "Approve" give "Review,Approve".
                        foreach (DataRow r in oDsWorkflow.Tables[0].Rows)
                        {
                            sStageName = sStageName + r["STAGE_NAME"].ToString() + ",";
                        }
                        if (sStageName.LastIndexOf(",") > 0)
                        {
                            sStageName = sStageName.Substring(0, sStageName.Length - 1);
                        }

                        // DisplayNextStage receives the whole selection, and the parallel-count
                        // check right after it reads iParallelStageSelCount.
                        this.DisplayNextStage(oDsWorkflow);

                        // With more than one parallel stage, the next-stage box is restyled as a
                        // grey italic placeholder only if its tag already holds the M_8250
                        // caption. With one stage or none, it shows regular black text and its tag
                        // is cleared.
                        if (iParallelStageSelCount > 1)
                        {
                            if (txtNextStagecontainer.Tag != System.String.Empty && txtNextStagecontainer.Tag == MsgManager.GetCaptions("M_8250"))
                            {
                                txtNextStagecontainer.Font = new System.Drawing.Font("Tahama", 8F, System.Drawing.FontStyle.Italic);
                                txtNextStagecontainer.ForeColor = Color.Gray;
                                txtNextStagecontainer.Text = MsgManager.GetCaptions("M_8250");
                                txtNextStagecontainer.Tag = MsgManager.GetCaptions("M_8250");
                            }
                        }
                        else
                        {
                            txtNextStagecontainer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
                            txtNextStagecontainer.ForeColor = Color.Black;
                            txtNextStagecontainer.Tag = string.Empty;
                        }

                        // The first sequence row, if there is one, sets iStageType and
                        // iApprovalOfStage. Without it, both fields keep their earlier values.
                        if (dtSelSeqStageInfo != null && dtSelSeqStageInfo.Rows.Count > 0)
                        {
                            Int32.TryParse(dtSelSeqStageInfo.Rows[0]["STAGE_TYPE"].ToString(), out iStageType);
                            Int32.TryParse(dtSelSeqStageInfo.Rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                        }
                        // oDsNextStages keeps the whole confirmed selection, not just the first
                        // stage.
                        oDsNextStages = oDsWorkflow;

                        // The recipient boxes are emptied before FillUsers runs for the new
                        // selection.
                        txtToUser.Text = string.Empty;
                        txtCcUser.Text = string.Empty;

                        // Maps the object type code to the enumerator that the reassign check
                        // needs. A code not listed here keeps the WorkFlow default set at the top.
                        switch (sObjectType)
                        {
                            case "DOC":
                                eObjType = Enumerators.ObjectType.Document;
                                break;
                            case "TSK":
                                eObjType = Enumerators.ObjectType.Task;
                                break;
                            case "DCR":
                                eObjType = Enumerators.ObjectType.ChangeRequest;
                                break;

                            case "DCN":
                                eObjType = Enumerators.ObjectType.ChangeNote;
                                break;

                            case "MOM":
                                eObjType = Enumerators.ObjectType.MOMReport;
                                break;

                            case "PRT":
                                eObjType = Enumerators.ObjectType.Part;
                                break;
                            case "BOM":
                                eObjType = Enumerators.ObjectType.ProductStructure;
                                break;
                        }

                        // Recipient boxes that are disabled but not read-only are re-enabled
                        // first. A failed reassign check then disables both boxes and their pick
                        // buttons and makes the boxes read-only.
                        if (!txtToUser.Enabled && !txtToUser.ReadOnly) txtToUser.Enabled = true;
                        if (!txtCcUser.Enabled && !txtCcUser.ReadOnly) txtCcUser.Enabled = true;
                        if (oWorkflow.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, eObjType, Enumerators.Workflow_operation.Update, ref sMsg) != 1)
                        {
                            this.btnToUser.Enabled = false;
                            this.btnCcUser.Enabled = false;
                            this.txtToUser.ReadOnly = true;
                            this.txtCcUser.ReadOnly = true;
                            this.txtToUser.Enabled = false;
                            this.txtCcUser.Enabled = false;
                        }
                        // FillUsers receives iSelectedStageId, which is -1 when several stages
                        // were picked, and the ByPass send option set above.
                        FillUsers(iSelectedStageId, 0, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref sMsg);

                        // The subject and message body are reset, so text written for an earlier
                        // stage choice does not remain.
                        this.txtSubject.Text = string.Empty;

                        this.lambEditor.DocumentText = string.Empty;

                        // Messages are looked up only when there is a single target stage. A
                        // failed lookup shows warning M_1257 with the returned text but does not
                        // stop the method.
                        if (iSelectedStageId != -1)
                        {
                            if (this.GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref sMsg) != 1)
                            {
                                MessageBox.Show(MsgManager.GetMessage("M_1257") + sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            // If the lookup left the subject blank, a default subject is built.
                            // Current stage "Review" and next stage "Approve" give "Finished
                            // Review do Approve"; with no current stage name the subject is "Do
                            // Approve".
                            if (txtSubject.Text == null || txtSubject.Text.ToString().Trim() == String.Empty)
                            {
                                if (sCurrentStageName != null && sCurrentStageName.ToString().Trim() != String.Empty)
                                    txtSubject.Text = "Finished " + sCurrentStageName.ToString().Trim() + " do " + sNextStageName.ToString().Trim();
                                else
                                    txtSubject.Text = "Do " + sNextStageName.ToString();
                            }
                        }
                    }
                }
                // Runs whether or not the preview was confirmed. The grey italic placeholder is
                // kept only when the tag holds the M_8250 caption and the box still shows the
                // literal prompt text. In every other case the box switches to regular black text
                // and its tag is cleared.
                if (txtNextStagecontainer.Tag != null && txtNextStagecontainer.Tag.ToString() == MsgManager.GetCaptions("M_8250") && txtNextStagecontainer.Text == "Select stage from drop-down-list.")
                {
                    txtNextStagecontainer.Font = new System.Drawing.Font("Tahama", 8F, System.Drawing.FontStyle.Italic);
                    txtNextStagecontainer.ForeColor = Color.Gray;
                    txtNextStagecontainer.Text = MsgManager.GetCaptions("M_8250");
                    txtNextStagecontainer.Tag = MsgManager.GetCaptions("M_8250");
                }
                else
                {
                    txtNextStagecontainer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
                    txtNextStagecontainer.ForeColor = Color.Black;
                    txtNextStagecontainer.Tag = string.Empty;
                }

                // In a guided send that is neither Forward nor Recall, the recipients are locked
                // whenever the parallel selection count is not exactly 1, for example 0 or 2.
                // Unlike after the reassign check, the boxes stay enabled but become read-only.
                if (eWFType == cWorkFlow.WorkflowType.SendGuided && eSendOption != cWorkFlow.SendOption.Forward && eSendOption != cWorkFlow.SendOption.Recall && (iParallelStageSelCount > 1 || iParallelStageSelCount < 1))
                {
                    this.btnToUser.Enabled = false;
                    this.btnCcUser.Enabled = false;
                    this.txtToUser.ReadOnly = true;
                    this.txtCcUser.ReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                // The error is shown first and then logged. A failure while logging is swallowed,
                // so it cannot replace the original error. The log entry records the routine as
                // "rbtnNextStage_ButtonClick".
                ShowMessage(ex.Message.ToString().Trim());
                try
                {
                    this.oTools.ErrorLog(ex.ToString(), ex.Message, "rbtnNextStage_ButtonClick", this.Name, " Document");
                }
                catch
                {
                }
            }
            finally
            {
                oFrmWorkflow = null;
                oDsWorkflow = null;
                sStageName = null;
            }
        }

        /// <summary>
        /// Builds oDtDropDownNextsatges, the grid source of candidate next stages, from the table 0
        /// rows whose LINK_TYPE equals iLinkType. It then sets the recipient, stage text and
        /// update-sequence controls according to how many stages match. Nothing happens for a
        /// Forward send, or when there are no input rows or no rows match. The local
        /// iApprovalOfStage hides the form field of the same name, so this method leaves that field
        /// alone.
        /// </summary>
        private void FillDorpDownNextStages(DataSet oDsPosiiblestages, int iLinkType)
        {
            int iApprovalOfStage = 0;
            string sStageId = string.Empty;

            try
            {
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    if ((oDsPosiiblestages != null) && (oDsPosiiblestages.Tables.Count > 0) && (oDsPosiiblestages.Tables[0].Rows.Count > 0))
                    {
                        DataTable dt = oDsPosiiblestages.Tables[0];

                        // The RowFilter is set on the default view of the caller's own table and
                        // stays there after this method returns. ToTable then copies only the
                        // matching rows into a new table; for example, iLinkType 1 keeps only the
                        // rows with LINK_TYPE=1.
                        dt.DefaultView.RowFilter = "LINK_TYPE=" + iLinkType;
                        oDtDropDownNextsatges = dt.DefaultView.ToTable();
                        if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0)
                        {
                            // CHK_STATE is removed and added again, so every row starts unchecked
                            // with the string "0" whatever the source held. The grid and the
                            // Select call further down read this column.
                            if (oDtDropDownNextsatges.Columns.Contains("CHK_STATE"))
                            {
                                oDtDropDownNextsatges.Columns.Remove("CHK_STATE");
                            }
                            DataColumn dc = new DataColumn("CHK_STATE");
                            dc.DefaultValue = "0";
                            oDtDropDownNextsatges.Columns.Add(dc);

                            // A single matching stage is checked automatically and taken as the
                            // target.
                            if (oDtDropDownNextsatges.Rows.Count == 1)
                            {
                                oDtDropDownNextsatges.Rows[0]["CHK_STATE"] = "1";
                                // For an unguided send whose only stage is named "Unguided
                                // Workflow", the stage combo is bound to oDsUnguideWFStages
                                // instead of filling the text box. The handler is detached during
                                // binding, so setting DataSource and SelectedIndex does not fire
                                // it. It is then reattached and called once by hand for the first
                                // stage. If oDsUnguideWFStages has no rows, nothing is bound. An
                                // unguided send with any other single stage name leaves the text
                                // box as it was.
                                if ((eWFType == cWorkFlow.WorkflowType.SendUnguided))
                                {
                                    if ((oDtDropDownNextsatges.Rows[0]["STAGE_NAME"]) != null && (oDtDropDownNextsatges.Rows[0]["STAGE_NAME"].ToString() == "Unguided Workflow"))
                                    {
                                        if (oDsUnguideWFStages != null)
                                        {
                                            if (oDsUnguideWFStages != null && oDsUnguideWFStages.Tables.Count > 0 && oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                                            {
                                                this.cboUnGuidedWFStage.SelectedIndexChanged -= new EventHandler(this.cboUnGuidedWFStage_SelectedIndexChanged);
                                                this.cboUnGuidedWFStage.Visible = true;
                                                this.cboUnGuidedWFStage.DataSource = oDsUnguideWFStages.Tables[0].DefaultView;
                                                this.cboUnGuidedWFStage.DisplayMember = "STAGE_NAME";
                                                this.cboUnGuidedWFStage.ValueMember = "STAGE_ID";
                                                this.cboUnGuidedWFStage.SelectedIndex = 0;
                                                this.cboUnGuidedWFStage.SelectedIndexChanged += new EventHandler(this.cboUnGuidedWFStage_SelectedIndexChanged);

                                                cboUnGuidedWFStage_SelectedIndexChanged(this, EventArgs.Empty);
                                            }
                                        }
                                    }
                                }
                                else
                                    txtNextStagecontainer.Text = oDtDropDownNextsatges.Rows[0]["STAGE_NAME"].ToString();

                                // APPROVAL_OF_STAGE decides whether the sequence may be updated.
                                // Optional enables bbiUpdateSeq; Mandatory and AdminApproval
                                // disable it; any other value leaves it unchanged, and unparsable
                                // text is read as 0. An unguided send enables it in every case.
                                Int32.TryParse(oDtDropDownNextsatges.Rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                                if (iApprovalOfStage == (int)Enumerators.StageApprovalType.Optional)
                                {
                                    this.bbiUpdateSeq.Enabled = true;
                                }
                                else if (iApprovalOfStage == (int)Enumerators.StageApprovalType.Mandatory || iApprovalOfStage == (int)Enumerators.StageApprovalType.AdminApproval)
                                {
                                    this.bbiUpdateSeq.Enabled = false;
                                }

                                if ((eWFType == cWorkFlow.WorkflowType.SendUnguided))
                                {
                                    this.bbiUpdateSeq.Enabled = true;
                                }
                                // With one stage, the recipient boxes and buttons are always
                                // enabled and editable, which undoes any lock set earlier.
                                this.btnToUser.Enabled = true;
                                this.btnCcUser.Enabled = true;
                                this.txtToUser.Enabled = true;
                                this.txtCcUser.Enabled = true;

                                this.txtToUser.ReadOnly = false;
                                this.txtCcUser.ReadOnly = false;
                            }
                            else
                            {
                                // With several stages, recall or bypass mode checks them all. The
                                // rows found by Select("CHK_STATE=1") give iParallelStageSelCount
                                // and the display text. For example, stages 5 "Review" and 7
                                // "Approve" give a count of 2, the text "Review;Approve;" and
                                // sStageId "5,7" once the trailing comma is removed.
                                if (bRecall || bByPass)
                                {
                                    DataRow[] dRaws;
                                    for (int iPsObCt = 0; iPsObCt < oDtDropDownNextsatges.Rows.Count; iPsObCt++)
                                        oDtDropDownNextsatges.Rows[iPsObCt]["CHK_STATE"] = "1";
                                    iParallelStageSelCount = 0;
                                    sStageId = string.Empty;
                                    txtNextStagecontainer.Text = string.Empty;

                                    oDtDropDownNextsatges.AcceptChanges();
                                    iParallelStageSelCount = 0;
                                    dRaws = oDtDropDownNextsatges.Select("CHK_STATE=1");
                                    foreach (DataRow Row in dRaws)
                                    {
                                        iParallelStageSelCount++;
                                        sStageId = sStageId + Row["STAGE_ID"].ToString() + ",";
                                        txtNextStagecontainer.Text = txtNextStagecontainer.Text + Row["STAGE_NAME"].ToString() + ";";
                                        txtNextStagecontainer.Tag = string.Empty;
                                    }
                                    if (sStageId.Contains(","))
                                        sStageId = sStageId.Remove(sStageId.LastIndexOf(','));
                                    oDtDropDownNextsatges.AcceptChanges();
                                    grdNextStageOpions.RefreshDataSource();
                                }
                                else
                                {
                                    // Outside recall or bypass, no stage is preselected: every row
                                    // stays at "0", and the stage text, its tag and both recipient
                                    // boxes are cleared.
                                    txtNextStagecontainer.Text = string.Empty;
                                    this.txtNextStagecontainer.Tag = string.Empty;
                                    txtCcUser.Text = string.Empty;
                                    txtToUser.Text = string.Empty;
                                }
                            }
                            // The grid is bound to the new table last, after every CHK_STATE value
                            // has been set.
                            grdNextStageOpions.DataSource = oDtDropDownNextsatges;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message.ToString());
            }
        }
        #endregion

        #region "Set Items for Send Operations"
        /// <summary>
        /// Enables or disables the stage-selection, bypass and recipient controls from eWFType and
        /// eSendOption, then adjusts ribbon items by object type. The checks run one after another,
        /// so an unguided Forward send passes through both the unguided and the Forward blocks. Any
        /// exception is swallowed without a message.
        /// </summary>
        private void SetSendForwardItemVisibility()
        {
            try
            {
                if (this.eWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    DropDwnNextStages.Enabled = false;
                    txtNextStagecontainer.Enabled = false;
                    btnBypas.Enabled = false;
                    this.lnklblNextStage.Enabled = false;
                    this.lnklblNextStage.Visible = false;
                }
                //if Operation type is Forward disable next stage selection
                if (eSendOption == cWorkFlow.SendOption.Forward)
                {
                    DropDwnNextStages.Enabled = false;
                    txtNextStagecontainer.Enabled = false;
                    lklChoosefrmWF.Enabled = false;
                    btnBypas.Enabled = false;
                    // Forward also gives the form the M_8258 caption as its title and disables the
                    // Cc recipient box and its button.
                    this.Text = MsgManager.GetCaptions("M_8258");
                    txtCcUser.Enabled = false;
                    btnCcUser.Enabled = false;
                    this.lnklblNextStage.Enabled = false;
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                        this.lnklblNextStage.Visible = false;
                }
                else if (this.eSendOption == cWorkFlow.SendOption.Send && this.eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // Only a guided Send turns stage selection back on; every other combination
                    // leaves these controls as the blocks above set them.
                    this.DropDwnNextStages.Enabled = true;
                    this.txtNextStagecontainer.Enabled = true;
                }
                // For documents, the attach-document and task-detail ribbon items are hidden;
                // tasks call ShowAllDocumentsOfTask instead.
                if (this.sObjectType == "DOC")
                {
                    bbiAttachDoc.Visibility = BarItemVisibility.Never;
                    bbiTaskDtls.Visibility = BarItemVisibility.Never;
                }
                if (this.sObjectType == "TSK")
                {
                    ShowAllDocumentsOfTask();
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region "Add Attachment Operations"
        /// <summary>
        /// Adds a WBS record through oTools.oIShowObj.Add_InWBS for the task in iObjectId, using
        /// order and document numbers read from that task's WBS row. iType 0 checks the
        /// checklist-item link permission and iType 1 the deliverables link permission. Any other
        /// value skips the check and uses eSuccess and sErr as they already stand on the form. An
        /// error from the add is thrown and then shown as a message.
        /// </summary>
        private void AddLinkRefer(int iType)
        {
            string sErrMsg = string.Empty;
            int iTaskId = iObjectId;
            int iSeqNo = -1;
            int iOrderId = -1;
            Enumerators.DocumentTaskRevsionData eDocTaskData = new Enumerators.DocumentTaskRevsionData();
            int iRev = 0;
            int DocGenoKey = -1;
            string sDocNo = string.Empty;
            string sDocType = string.Empty;
            string ClientDocNo = string.Empty;
            string SheetNo = string.Empty;
            bool Mandatory = false;
            int Sequence = 0;
            int iStatus = -1;
            string Remarks = string.Empty;
            string[] SqlStr = new string[1];
            string[] Paramname = new string[1];
            string sCurrDate = string.Empty;

            try
            {
                Shared.NucleusEnumerators.SecurityAccess eAccess = Shared.NucleusEnumerators.SecurityAccess.None;
                // The security object is created only when the form has none yet, and it is kept
                // for later calls.
                if (oNucSecurity == null)
                    oNucSecurity = new cSecurity(ref oTools);
                if (iType == 0)//for no task/for no delivrbl
                    eSuccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Task.Security>(iTaskId, Shared.NucleusEnumerators.Nucleus_Objects.Task, Shared.NucleusEnumerators.Task.Security.linkDocForChecklistItem, oTools.LoginName, ref eAccess, ref sErr);
                else if (iType == 1)//for delivrble
                    eSuccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Task.Security>(iTaskId, Shared.NucleusEnumerators.Nucleus_Objects.Task, Shared.NucleusEnumerators.Task.Security.linkDocForDeliverbls, oTools.LoginName, ref eAccess, ref sErr);
                // A denied or failed check stops the method only if it returned a message. With an
                // empty sErr, the method goes on to the query.
                if (eSuccess != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success || eAccess == Shared.NucleusEnumerators.SecurityAccess.None)
                {
                    if (sErr.Length > 0)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                DataSet oDataSet = new DataSet();

                // Reads the status, order and document identifiers of this task's WBS row; only
                // the first returned row is used. A failed query shows M_1483 and stops.
                SqlStr[0] = "*,SELECT  WD.STATUS,WH.ORDER_ID,DOC_GENO_KEY,DOC_NO,SHEET_NO,CLIENT_DOC_NO FROM WBS_DETAILS WD " +
                                         "INNER JOIN WBS_HEADER WH ON WD.WBS_ID=WH.WBS_ID WHERE TASK_ID=" + iTaskId;
                if (oTools.GetData(oTools.Native, SqlStr, ref oDataSet, ref sErrMsg) != 1)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_1483"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // With no row, iOrderId and DocGenoKey stay -1 and the document fields stay empty,
                // and the add is still attempted with those values.
                if (oDataSet != null && oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDataSet.Tables[0].Rows[0]["STATUS"].ToString(), out iStatus);
                    // Status 3 blocks only the checklist-item case, iType 0, with message M_4213.
                    // Deliverable links go ahead at any status.
                    if (iType == 0 && iStatus == 3)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_4213"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    int.TryParse(oDataSet.Tables[0].Rows[0]["ORDER_ID"].ToString(), out iOrderId);
                    int.TryParse(oDataSet.Tables[0].Rows[0]["DOC_GENO_KEY"].ToString(), out DocGenoKey);
                    sDocNo = oDataSet.Tables[0].Rows[0]["DOC_NO"].ToString();
                    SheetNo = oDataSet.Tables[0].Rows[0]["SHEET_NO"].ToString();
                    ClientDocNo = oDataSet.Tables[0].Rows[0]["CLIENT_DOC_NO"].ToString();
                }

                oTools.GetDate(ref sCurrDate, ref sErr);

                // The new entry always gets revision 0, not mandatory, sequence 0, and empty
                // remarks and document type; iSeqNo is passed by reference. Only a result of -1
                // counts as failure.
                if (oTools.oIShowObj.Add_InWBS(iTaskId, iOrderId, ref iSeqNo, eDocTaskData, iRev, DocGenoKey, sDocNo,
                                                           ClientDocNo, Remarks, SheetNo, Mandatory, Sequence, sDocType, ref sErrMsg) == -1)
                {
                    throw new Exception(sErrMsg);
                }

            }
            catch (Exception ex)
            {
                // An exception with empty text is not shown.
                if (ex.Message.Length > 0) ShowMessage(ex.Message.ToString());
            }
            finally
            {
                sErrMsg = null;
                sDocNo = null;
                ClientDocNo = null;
                Remarks = null;
                sDocType = null;
                SheetNo = null;
                SqlStr = null;
                Paramname = null;
                sCurrDate = null;
            }
        }

        /// <summary>
        /// Each ribbon click handler maps its item to one AttachLinkType value and passes it to
        /// AddAtachments. Any exception is swallowed without a message.
        /// </summary>
        private void AddAttachment(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.Attachment);
            }
            catch (Exception) { }
        }

        private void AddClientComments(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.ClientComments);
            }
            catch (Exception) { }
        }

        private void AddComments(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.Comments);
            }
            catch (Exception) { }
        }

        private void AddMarkup(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.MarkUp);
            }
            catch (Exception) { }
        }

        private void AddSpecter(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.Specter);
            }
            catch (Exception) { }
        }

        private void AddSquadcheck(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddAtachments((int)AttachLinkType.SquadCheck);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Checks that the object has something to attach to before opening the attach UI. Only
        /// positive type values go further, and only TSK and DOC objects are handled; any other
        /// object type does nothing.
        /// </summary>
        private void AddAtachments(int iItemType)
        {
            string[] SqlStr = new string[1];
            int Count = -1;
            int iVal = -1;
            DataSet oDataSet = new DataSet();
            try
            {
                BarButtonItem obarItem = new BarButtonItem();

                if (iItemType > 0)
                {
                    if (this.sObjectType == "TSK")
                    {
                        // A task needs at least one WBS_OBJECTS row with LINK_TYPE 0 before
                        // attachments are allowed. Count holds the result of GetData, not the
                        // number of rows; the number itself is read from the COUNT column into
                        // iVal.
                        SqlStr[0] = "*,SELECT COUNT(TASK_ID) AS COUNT" +
                                    " FROM WBS_OBJECTS WHERE LINK_TYPE = 0 AND TASK_ID = " + iObjectId;
                        Count = oTools.GetData(oTools.Native, SqlStr, ref oDataSet, ref sErr);
                        // If the query fails or returns no row, neither the message nor the attach
                        // UI appears.
                        if (Count > 0 && oDataSet != null && oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
                        {
                            Int32.TryParse(oDataSet.Tables[0].Rows[0]["COUNT"].ToString(), out iVal);
                            // A COUNT of 0 shows the message; a COUNT of 2, for example, opens the
                            // attach UI.
                            if (iVal == 0)
                            {
                                ShowMessage("You cannot proceed without linking a document to the task");
                                return;
                            }
                            else
                            {
                                CallAttachUI(iItemType);
                            }
                        }
                    }
                    else if (this.sObjectType == "DOC")
                    {
                        // A document needs an id of 1 or more; 0 or a negative id stops with the
                        // message.
                        if (iObjectId < 1)
                        {
                            ShowMessage("You cannot proceed without adding document");
                            return;
                        }
                        else
                        {
                            CallAttachUI(iItemType);
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                oDataSet = null;
                SqlStr = null;
            }
        }

        /// <summary>
        /// Turns an AttachLinkType value into a DocumentAttachmentFromRibbon kind and calls
        /// Add_AssociatedDocumentFromRibbon for iSelectedObjectId with the current run and routing
        /// ids. The pairing does not follow the names: Comments uses eAttachment, and Attachment
        /// uses ePreference. A result below 1 throws with the returned text, but the empty catch
        /// swallows it, so a failed add ends without a message. Values outside the listed cases do
        /// nothing.
        /// </summary>
        private void CallAttachUI(int iItemAttach)
        {
            string sErr = string.Empty;
            try
            {
                switch (iItemAttach)
                {
                    case (int)AttachLinkType.Specter: //Attach Speck
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.eSpecter, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                    case (int)AttachLinkType.ClientComments: //Attach Client Comments
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.eClientComments, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                    case (int)AttachLinkType.Comments: //Attach comments
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.eAttachment, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                    case (int)AttachLinkType.Attachment: //Attach Attachment
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.ePreference, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                    case (int)AttachLinkType.MarkUp: //Attach Mark Up
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.eMarkUp, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                    case (int)AttachLinkType.SquadCheck: //Attach Squadcheck
                        if (this.Add_AssociatedDocumentFromRibbon(this.iSelectedObjectId, this.sObjectType, this.iRunId, this.iRoutingId, this.iRoutingSubId, (int)DocumentAttachmentFromRibbon.eSquadcheck, ref sErr) < 1)
                            throw new Exception(sErr);
                        break;
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
