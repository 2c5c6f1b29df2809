/*
 * Handles the To/Cc recipient button of the send form. It resolves typed recipients into login
 * names, validates them, opens a user-selection dialog seeded with the current To list, and writes
 * the chosen users back into the form's recipient tables. The handler reads and rewrites shared
 * form state (oDtToUser, oDsStageUsers, the stage datasets, send option, workflow type and
 * selected stage id) and works with form helpers such as Get_SendUsers_List, MakeUserList and
 * FillToUser. Control runs through a chain of checks that return early when a step reports
 * failure. It then normalises the selected rows and branches on Forward, on a selected stage, or
 * on ribbon stage toggles to decide where the rows are stored.
 */
namespace Workflow
{
    using CustomizedControls;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using Search;
    using Shared;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Sending object.
    /// </summary>
    public partial class frmSendObject : Form
    {

        #region "EventHandlers"

        /// <summary>
        /// Select the To and Cc users.
        /// </summary>
        private void btnToUser_Click(object sender, EventArgs e)
        {
            // The selection dialog and the mail tools both receive the form's oTools instance by
            // reference.
            CommomSearch oSelectUsers = new CommomSearch(ref this.oTools);
            DataSet oWFUsers = new DataSet();
            DataTable dtShowToUsers = null;
            DataSet oDsValidUsers = new DataSet();
            Utilities.MailTools oRecipientTools = new Utilities.MailTools(ref this.oTools);
            // Both login-name lists are reset on each click so names from an earlier click cannot
            // reach the validation below; Get_SendUsers_List refills them by reference only when
            // its text box has text.
            this.sToLoginNames = string.Empty; this.sCcLoginNames = string.Empty;
            bool isLoginMailExists = false; string sMessage = string.Empty;
            // Inside the try, an empty To or Cc box whose check flag is set is first handed to
            // RunningTextToCcUser, with (false, 1, 0) for To and (false, 0, 1) for Cc.
            try
            {
                // To user
                if (this.bCheckToUser == true && ((Control)this.txtToUser).Text.Equals(string.Empty) == true)
                    this.RunningTextToCcUser(false, 1, 0);

                // Cc user
                if (this.bCheckCc == true && ((Control)this.txtCcUser).Text.Equals(string.Empty) == true)
                    this.RunningTextToCcUser(false, 0, 1);

                // sMessage is cleared so the reassign check starts with no leftover text, since
                // each failure branch below decides whether to warn by its length.
                sMessage = string.Empty;
                // Reassign security is checked only for guided sends that are not forwards;
                // unguided sends and forwards go straight to recipient parsing.
                if (this.eSendOption != cWorkFlow.SendOption.Forward &&
                    this.eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // Any result other than 1 counts as failure; the handler stops either way, and
                    // only shows a warning when the check returned a reason.
                    if (this.CheckReassignSecurity(ref sMessage) != 1)
                    {
                        if (sMessage.Length > 0)
                        {
                            // The warning is the text for message key M_1613 followed by the
                            // returned reason.
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sMessage,
                                            this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return;
                        }

                        return;
                    }
                }

                // For To Users
                if (((Control)this.txtToUser).Text.Length > 0)
                {
                    // Get_SendUsers_List turns the typed To text into login names stored in
                    // sToLoginNames; a false result with an empty message is not treated as an
                    // error and processing continues.
                    isLoginMailExists = this.Get_SendUsers_List(((Control)this.txtToUser).Text, ref this.sToLoginNames, ref sMessage);
                    if (isLoginMailExists == false)
                    {
                        if (sMessage.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + sMessage,
                                            this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return;
                        }
                    }
                }

                // For Cc Users
                if (((Control)this.txtCcUser).Text.Length > 0)
                {
                    // Cc text is resolved the same way into sCcLoginNames, with its own message
                    // key for the warning.
                    isLoginMailExists = this.Get_SendUsers_List(((Control)this.txtCcUser).Text, ref this.sCcLoginNames, ref sMessage);
                    if (isLoginMailExists == false)
                    {
                        if (sMessage.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + sMessage,
                                            this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return;
                        }
                    }
                }

                // Both login lists are validated together in one call that fills oDsValidUsers;
                // the empty string and the three booleans are fixed arguments passed as written. A
                // result other than 1 ends the click.
                if (oRecipientTools.ValidateLoginAndMailId(ref oDsValidUsers, this.sToLoginNames, this.sCcLoginNames,
                                                     "", true, false, true, ref sMessage) != 1)
                {
                    if (sMessage.Length > 0)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sMessage,
                                        this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        return;
                    }

                    return;
                }

                // MakeUserList runs only when validation returned at least one row; with no rows
                // the handler goes on with the existing oDtToUser.
                if (oDsValidUsers != null && oDsValidUsers.Tables.Count > 0 &&
                    oDsValidUsers.Tables[0].Rows.Count > 0)
                {
                    if (this.MakeUserList(oDsValidUsers, ref sMessage) != 1)
                    {
                        if (sMessage.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sMessage,
                                            this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            return;
                        }

                        return;
                    }
                }

                // Seeds the dialog with one row per distinct LOGIN_NAME/USER_NAME pair from the
                // current To table. For example, if oDtToUser holds the same login for two stages,
                // the pair appears once in dtTemp and only the first matching full row is
                // imported, so the dialog sees that user once.
                DataTable dtTemp = new DataView(this.oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });
                // Clone copies the schema only, so the dialog table starts empty but has every
                // column of oDtToUser.
                oWFUsers.Tables.Add(this.oDtToUser.Clone());
                DataRow[] oDrTemp = null;

                foreach (DataRow dr in dtTemp.Rows)
                {
                    // The login name goes through oTools.CompileSQL before being quoted into the
                    // filter expression.
                    oDrTemp = this.oDtToUser.Select("LOGIN_NAME='" + this.oTools.CompileSQL(dr["LOGIN_NAME"].ToString()) + "'");
                    if (oDrTemp.Length > 0)
                    {
                        oWFUsers.Tables[0].ImportRow(oDrTemp[0]);
                    }
                }

                // The primary key is dropped and RUN_ID, STAGE_ID and, when present, CC_USER are
                // made nullable so rows the dialog adds without these values can be stored; the
                // normalising loop further down fills the blanks.
                oWFUsers.AcceptChanges(); oWFUsers.Tables[0].PrimaryKey = null;
                oWFUsers.Tables[0].Columns["RUN_ID"].AllowDBNull = true;
                oWFUsers.Tables[0].Columns["STAGE_ID"].AllowDBNull = true;
                if (oWFUsers.Tables[0].Columns.Contains("CC_USER") == true)
                {
                    oWFUsers.Tables[0].Columns["CC_USER"].AllowDBNull = true;
                }

                oWFUsers.Tables[0].AcceptChanges();

                sMessage = string.Empty;

                // Stage type 3 sets IUserOrigin to 0 for the dialog; every other stage type sets
                // it to 1.
                if (this.iStageType == 3)
                {
                    oSelectUsers.IUserOrigin = 0;
                }
                else
                {
                    oSelectUsers.IUserOrigin = 1;
                }

                // Get_SelectUsers runs the selection and rewrites oWFUsers by reference with the
                // chosen users; -2 and false are fixed arguments. A result other than 1 ends the
                // click without changing the form's tables.
                if (oSelectUsers.Get_SelectUsers(this.iObjectId, -2, this.GetObjectTypeEnum(this.sObjectType), false, ref oWFUsers, ref sMessage) != 1)
                {
                    if (sMessage.Length > 0)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sMessage,
                                        this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        return;
                    }

                    return;
                }

                // oDsRows and iApprovalOfStageTemp are declared once and reused by every stage
                // lookup below.
                DataRow[] oDsRows = null; int iApprovalOfStageTemp = 0;
                if (oWFUsers != null && oWFUsers.Tables.Count > 0 &&
                    oWFUsers.Tables[0].Rows.Count > 0)
                {
                    // For unguided sends, the last row is retitled when its STAGE_NAME is
                    // "Unguided Workflow": a real stage chosen in the combo box supplies its stage
                    // id and name, while the -1 entry sets the remembered stage id under the name
                    // "Manual Sending".
                    if (this.eWFType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        if (this.oDsUnguideWFStages != null &&
                            this.oDsUnguideWFStages.Tables.Count > 0 &&
                            this.oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                        {
                            if (this.cboUnGuidedWFStage.SelectedValue != null)
                            {
                                if (this.cboUnGuidedWFStage.SelectedValue.ToString() != "-1")
                                {
                                    // On the first selection the remembered id is taken from the
                                    // first unguided stage row, not from the combo value; TryParse
                                    // leaves it 0 when STAGE_ID is not numeric.
                                    if (this.bToStageSelectingFirstTime == true)
                                        Int32.TryParse(this.oDsUnguideWFStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out this.ioDsToSelectedStageId);

                                    // Looks up the chosen stage so its id and name can be copied
                                    // onto the last dialog row.
                                    DataRow[] oDrStage = this.oDsUnguideWFStages.Tables[0].Select("STAGE_ID='" + this.cboUnGuidedWFStage.SelectedValue.ToString() + "'");
                                    if (oDrStage != null && oDrStage.Length > 0)
                                    {
                                        if (oWFUsers != null && oWFUsers.Tables.Count > 0 &&
                                            oWFUsers.Tables[0].Rows.Count > 0)
                                        {
                                            // Only the last row is touched, and only while it
                                            // still carries the "Unguided Workflow" name;
                                            // SENT_TO_STAGE_ID and DISPLAY_STAGE_NAME are set only
                                            // when those columns exist.
                                            if (oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["STAGE_NAME"].ToString() == "Unguided Workflow")
                                            {
                                                if (oWFUsers.Tables[0].Columns.Contains("SENT_TO_STAGE_ID") == true)
                                                    oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["SENT_TO_STAGE_ID"] = oDrStage[0]["STAGE_ID"];

                                                oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["STAGE_ID"] = oDrStage[0]["STAGE_ID"];
                                                oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["STAGE_NAME"] = oDrStage[0]["STAGE_NAME"].ToString();

                                                if (oWFUsers.Tables[0].Columns.Contains("DISPLAY_STAGE_NAME") == true)
                                                    oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["DISPLAY_STAGE_NAME"] = oDrStage[0]["STAGE_NAME"].ToString();

                                                oWFUsers.Tables[0].AcceptChanges();
                                            }
                                        }

                                        // Cleared after the first real stage match, so later
                                        // clicks do not reseed ioDsToSelectedStageId from the
                                        // first stage row.
                                        this.bToStageSelectingFirstTime = false;
                                    }
                                }
                                else
                                {
                                    // With -1 chosen, the last row is changed only when a stage id
                                    // was remembered earlier; otherwise it keeps its values.
                                    if (this.ioDsToSelectedStageId > 0)
                                    {
                                        if (oWFUsers != null && oWFUsers.Tables.Count > 0 &&
                                            oWFUsers.Tables[0].Rows.Count > 0)
                                        {
                                            oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["STAGE_ID"] = this.ioDsToSelectedStageId;
                                            oWFUsers.Tables[0].Rows[oWFUsers.Tables[0].Rows.Count - 1]["STAGE_NAME"] = "Manual Sending";
                                            oWFUsers.Tables[0].AcceptChanges();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Normalises every returned row: blank RUN_ID and STAGE_ID take the form's run
                    // and selected stage, and blank SEND_MAIL, USERDISABLED and CC_USER become 0.
                    // Blank is tested on the trimmed string form, so DBNull counts as blank.
                    foreach (DataRow dr in oWFUsers.Tables[0].Rows)
                    {
                        if (dr["RUN_ID"].ToString().Trim() == "")
                        {
                            dr["RUN_ID"] = this.iRunId;
                        }

                        if (dr["STAGE_ID"].ToString().Trim() == "")
                        {
                            dr["STAGE_ID"] = this.iSelectedStageId;
                        }

                        // For non-forward sends, the stage name and approval flag come from
                        // oDsSelectedStage when it has rows, otherwise from oDsNextStages, matched
                        // on iSelectedStageId; APPROVAL_OF_STAGE becomes 0 when it does not parse.
                        if (this.eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 &&
                                oDsSelectedStage.Tables[0].Rows.Count > 0)
                            {
                                oDsRows = this.oDsSelectedStage.Tables[0].Select("STAGE_ID=" + this.iSelectedStageId);
                            }
                            else
                            {
                                if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)

                                {
                                    oDsRows = this.oDsNextStages.Tables[0].Select("STAGE_ID=" + this.iSelectedStageId);
                                }
                            }

                            if (oDsRows != null && oDsRows.Length > 0)
                            {
                                dr["STAGE_NAME"] = oDsRows[0]["STAGE_NAME"].ToString();
                                Int32.TryParse(oDsRows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStageTemp);
                                dr["APPROVAL_OF_STAGE"] = iApprovalOfStageTemp;
                            }
                        }
                        else
                        {
                            // Forwarded rows carry no stage name and no approval requirement.
                            dr["STAGE_NAME"] = DBNull.Value;
                            dr["APPROVAL_OF_STAGE"] = 0;
                        }

                        if (dr["SEND_MAIL"].ToString().Trim() == "")
                        {
                            dr["SEND_MAIL"] = 0;
                        }

                        if (dr["USERDISABLED"].ToString().Trim() == "")
                        {
                            dr["USERDISABLED"] = 0;
                        }

                        if (dr["CC_USER"].ToString().Trim() == "")
                        {
                            dr["CC_USER"] = 0;
                        }
                    }

                    // Commits the edits so the filters and merges below see every row as
                    // unchanged.
                    oWFUsers.Tables[0].AcceptChanges();

                    if (this.eSendOption == cWorkFlow.SendOption.Forward)
                    {
                        // A forward keeps only non-Cc rows not marked 'D' in ROW_STATUS, and that
                        // filtered copy replaces oDtToUser as a whole.
                        oWFUsers.Tables[0].DefaultView.RowFilter = " CC_USER = 0 AND  ROW_STATUS <> 'D'";
                        this.oDtToUser = null;
                        this.oDtToUser = oWFUsers.Tables[0].DefaultView.ToTable().Copy();
                        this.oDtToUser.AcceptChanges();
                    }
                    else
                    {
                        // With a selected stage, the stage user table is rebuilt: it keeps its Cc
                        // rows for this stage and all non-'D' rows of other stages, then merges in
                        // the dialog rows. For example, with stage 5 selected, a To row of stage 5
                        // in oDsStageUsers is dropped by the filter and comes back only if the
                        // dialog returned it.
                        if (this.iSelectedStageId > 0)
                        {
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " (STAGE_ID = " + this.iSelectedStageId.ToString() + " AND CC_USER = 1 AND ROW_STATUS <> 'D') " +
                                                                            "OR (ROW_STATUS <> 'D' AND  STAGE_ID <> " + this.iSelectedStageId.ToString() + ")";
                            DataTable dtTempStageUsers = oDsStageUsers.Tables[0].DefaultView.ToTable();
                            dtTempStageUsers.AcceptChanges();
                            // Both tables get the same composite key of STAGE_ID, LOGIN_NAME and
                            // CC_USER, so Merge matches rows on that key and a dialog row whose
                            // key already exists updates that row instead of being added twice.
                            dtTempStageUsers.PrimaryKey = new DataColumn[] { dtTempStageUsers.Columns["STAGE_ID"], dtTempStageUsers.Columns["LOGIN_NAME"], dtTempStageUsers.Columns["CC_USER"] };
                            oWFUsers.Tables[0].PrimaryKey = new DataColumn[] { oWFUsers.Tables[0].Columns["STAGE_ID"], oWFUsers.Tables[0].Columns["LOGIN_NAME"], oWFUsers.Tables[0].Columns["CC_USER"] };
                            dtTempStageUsers.Merge(oWFUsers.Tables[0], true);
                            dtTempStageUsers.AcceptChanges();

                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                            {
                                // The merged table takes the place of the first table in
                                // oDsStageUsers, so later code reading Tables[0] sees the rebuilt
                                // list.
                                oDsStageUsers.Tables.Remove(oDsStageUsers.Tables[0]);
                                oDsStageUsers.Tables.Add(dtTempStageUsers);
                                oDsStageUsers.AcceptChanges();
                            }

                            foreach (DataRow oDr in oDsStageUsers.Tables[0].Rows)
                            {
                                // Rows with LOCK_SEQUENCE 1 get ROW_STATUS 'O', replacing whatever
                                // status the merge brought in.
                                if (oDr["LOCK_SEQUENCE"].ToString() == "1")
                                {
                                    oDr["ROW_STATUS"] = "O";
                                }
                            }

                            // oDtToUser becomes the non-Cc, non-'D' users of the selected stage
                            // only.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER = 0 AND  ROW_STATUS <> 'D' and STAGE_ID = " + this.iSelectedStageId.ToString();
                            this.oDtToUser = null;
                            this.oDtToUser = oDsStageUsers.Tables[0].DefaultView.ToTable().Copy();
                            this.oDtToUser.AcceptChanges();
                        }
                        else
                        {
                            // With no selected stage, each ribbon item whose name starts with
                            // bbiNextStage and whose EditValue is 1 counts as a checked next
                            // stage, with its Tag giving the stage id; the dialog rows are applied
                            // to that stage in both oDtToUser and oDsStageUsers.
                            BarEditItem oDdlNextStages = null; int iTagStage = 0;
                            DataRow[] oDrTemp1 = null; DataRow[] oDrTempStageUsers = null;
                            for (int i = 0; i < this.rcMain.Items.Count; i++)
                            {
                                // To Get the Selected Stage Value for Update before sort - Start
                                if (this.rcMain.Items[i].Name.StartsWith("bbiNextStage") == true)
                                {
                                    oDdlNextStages = ((BarEditItem)this.rcMain.Items[i]);
                                    // Convert.ToInt32 throws on a non-numeric EditValue, and that
                                    // exception is handled by the catch below.
                                    if (Convert.ToInt32(oDdlNextStages.EditValue.ToString()) == 1)
                                    {
                                        Int32.TryParse(oDdlNextStages.Tag.ToString(), out iTagStage);

                                        foreach (DataRow oDr in oWFUsers.Tables[0].Rows)
                                        {
                                            // For each dialog user, existing rows for this stage
                                            // and login decide the action: a 'D' status deletes
                                            // them, any other status is copied onto them, and with
                                            // no match a non-deleted user is added as a new 'A'
                                            // row with stage name and approval looked up for the
                                            // tag stage.
                                            oDrTemp1 = this.oDtToUser.Select("STAGE_ID=" + iTagStage + " AND LOGIN_NAME='" + this.oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'");
                                            if (oDrTemp1.Length > 0 && (oDr["ROW_STATUS"].ToString().Equals("D")))
                                            {
                                                for (int iRow = 0; iRow < oDrTemp1.Length; iRow++)
                                                {
                                                    oDrTemp1[iRow].Delete();
                                                }
                                            }
                                            else if (oDrTemp1.Length > 0)
                                            {
                                                for (int iRow = 0; iRow < oDrTemp1.Length; iRow++)
                                                {
                                                    oDrTemp1[iRow]["ROW_STATUS"] = oDr["ROW_STATUS"].ToString();
                                                }
                                            }
                                            else if (oDrTemp1.Length == 0 && !oDr["ROW_STATUS"].ToString().Equals("D"))
                                            {
                                                // The dialog row itself is restamped with the tag
                                                // stage before import, so when several stages are
                                                // checked it carries the stage it was last imported
                                                // for.
                                                oDr["STAGE_ID"] = iTagStage;
                                                oDr["ROW_STATUS"] = "A";

                                                if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 &&
                                                    oDsSelectedStage.Tables[0].Rows.Count > 0)
                                                {
                                                    oDsRows = this.oDsSelectedStage.Tables[0].Select("STAGE_ID=" + iTagStage);
                                                }
                                                else
                                                {
                                                    if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)

                                                    {
                                                        oDsRows = this.oDsNextStages.Tables[0].Select("STAGE_ID=" + iTagStage);
                                                    }
                                                }

                                                if (oDsRows.Length > 0)
                                                {
                                                    oDr["STAGE_NAME"] = oDsRows[0]["STAGE_NAME"].ToString();
                                                    Int32.TryParse(oDsRows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStageTemp);
                                                    oDr["APPROVAL_OF_STAGE"] = iApprovalOfStageTemp;
                                                }
                                                // ImportRow copies the row, so later edits to oDr
                                                // for another stage do not change the row already in
                                                // oDtToUser.
                                                oDtToUser.ImportRow(oDr);
                                            }


                                            // The same three-way rule is applied to the non-Cc
                                            // rows of oDsStageUsers, keeping the stage user table
                                            // in step with oDtToUser.
                                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                                            {
                                                oDrTempStageUsers = oDsStageUsers.Tables[0].Select("CC_USER = 0 AND STAGE_ID=" + iTagStage + " AND LOGIN_NAME='" + this.oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'");
                                                if (oDrTempStageUsers.Length > 0 && (oDr["ROW_STATUS"].ToString().Equals("D")))
                                                {
                                                    for (int iRow = 0; iRow < oDrTempStageUsers.Length; iRow++)
                                                    {
                                                        oDrTempStageUsers[iRow].Delete();
                                                    }
                                                }
                                                else if (oDrTempStageUsers.Length > 0)
                                                {
                                                    for (int iRow = 0; iRow < oDrTempStageUsers.Length; iRow++)
                                                    {
                                                        oDrTempStageUsers[iRow]["ROW_STATUS"] = oDr["ROW_STATUS"].ToString();
                                                    }
                                                }
                                                else if (oDrTempStageUsers.Length == 0 && !oDr["ROW_STATUS"].ToString().Equals("D"))
                                                {
                                                    oDr["STAGE_ID"] = iTagStage;
                                                    oDr["ROW_STATUS"] = "A";

                                                    if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 &&
                                                        oDsSelectedStage.Tables[0].Rows.Count > 0)
                                                    {
                                                        oDsRows = this.oDsSelectedStage.Tables[0].Select("STAGE_ID=" + iTagStage);
                                                    }
                                                    else
                                                    {
                                                        if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)

                                                        {
                                                            oDsRows = this.oDsNextStages.Tables[0].Select("STAGE_ID=" + iTagStage);
                                                        }
                                                    }

                                                    if (oDsRows.Length > 0)
                                                    {
                                                        oDr["STAGE_NAME"] = oDsRows[0]["STAGE_NAME"].ToString();
                                                        Int32.TryParse(oDsRows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStageTemp);
                                                        oDr["APPROVAL_OF_STAGE"] = iApprovalOfStageTemp;
                                                    }

                                                    oDsStageUsers.Tables[0].ImportRow(oDr);
                                                }
                                            }
                                        }

                                        // Committing after each checked stage finalises deletions
                                        // and status changes, so Select calls for the next stage
                                        // and the later display no longer see deleted rows.
                                        this.oDtToUser.AcceptChanges();
                                        oDsStageUsers.Tables[0].AcceptChanges();
                                    }
                                }
                                // To Get the Selected Stage Value for Update before sort - End
                            }
                        }
                    }

                    ((Control)this.txtToUser).Text = string.Empty;
                    // The text box is cleared because its typed users now live in oDtToUser, which
                    // FillToUser displays.
                    this.FillToUser(this.oDtToUser);
                }
                else if (oWFUsers == null || oWFUsers.Tables.Count == 0 || oWFUsers.Tables[0].Rows.Count == 0)
                {
                    ((Control)this.txtToUser).Text = string.Empty;
                    ((Control)this.txtToUser).Select();
                    // When the dialog returned no rows, the box is cleared and focused and
                    // oDtToUser is replaced by the empty dialog table, which empties the To list.
                    this.oDtToUser = oWFUsers.Tables[0];
                }
            }
            catch (Exception ex)
            {
                // An exception with a message shows the text for key M_1460 followed by that
                // message; otherwise the text for key M_1457 is shown alone.
                if (ex.Message.Length > 0)
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1460") +
                                    ex.Message,
                                    oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"), oTools.ApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                // Logging sits in its own try so a failure while logging cannot escape the
                // handler.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnToUser_Click", this.Name, " Workflow"); }
                catch { }
            }
            finally
            {
                // The locals are only set to null here; none of them is disposed.
                oSelectUsers = null;
                oWFUsers = null;
                dtShowToUsers = null;
                oDsValidUsers = null;
                oRecipientTools = null;
            }
        }

        #endregion EventHandlers

    }
}
