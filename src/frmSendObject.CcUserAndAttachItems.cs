/*
 * Handles the Cc button, the ribbon's associated-document buttons, ribbon page switching and a
 * label right-click on the send-object form. The Cc handler turns the typed To and Cc text into
 * login names and validates them with MailTools. It then keeps one row per login, lets
 * CommomSearch.Get_SelectUsers rework that set, and fills default columns and stage data. Finally
 * it folds the Cc rows into the form-level tables oDtCcUser and oDsStageUsers and redraws the grid
 * through FillCcUser. The document buttons all call Add_AssociatedDocument with iSelectedObjectId,
 * which the label's right-click sets from its Tag, and page switching embeds child forms, created
 * when first needed, into pnlMain. Most helpers report success by returning 1 and put error text
 * into a ref string, and a failure shows a message only when that text is non-empty.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;

using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraNavBar.ViewInfo;
using DevExpress.XtraTab;

using WSecurity;
using Search;
using Utilities;
#endregion USING DIRECTIVES

namespace Workflow
{
    #region CLASS SendObject : FORM
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        #region OTHER EVENTS
        #region [btnCcUser_Click EVENT]
        /// <summary>
        /// btnCcUser_Click EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCcUser_Click(object sender, System.EventArgs e)
        {
            // Filled by ValidateLoginAndMailId at the validate step and then handed to
            // MakeUserList when it has rows.
            DataSet oDsValidUserAndMailIDToSend = new DataSet();
            // Working copy of the stage-user table; it is built only when a single stage is
            // selected and then replaces the first table of oDsStageUsers.
            DataTable oDtStageUser = null;
            // Holds one row per Cc login copied from oDtCcUser. Get_SelectUsers receives it by
            // ref, and every later step reads and edits the set it leaves behind.
            DataSet oDsValidUserAndMailIDCc = new DataSet();
            // Both helpers get the shared oTools by ref; they are locals, released in finally.
            CommomSearch oCommonFns = new CommomSearch(ref oTools);
            MailTools oMailTools = new MailTools(ref oTools);
            // Both login lists are form fields. They are cleared here so that names from an
            // earlier click are not passed to validation when a text box is now empty.
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            bool bUserAuth = false;
            // getErrStr is shared by every step. Each failing helper writes its text here, and
            // empty text means the step fails silently (or, for Get_SendUsers_List, that the click
            // carries on).
            string getErrStr = string.Empty;

            try
            {                
                // RunningTextToCcUser is called only when its flag is set and the matching text
                // box is empty; the two calls differ only in their 1,0 and 0,1 arguments, one per
                // text box.
                if (bCheckToUser && txtToUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 1, 0);
                if (bCheckCc && txtCcUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 0, 1);

                #region WF Reassign Security

                // Only guided sends run the reassign security check. Any result other than 1 ends
                // the click, with a message only if error text came back.
                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    if (CheckReassignSecurity(ref getErrStr) != 1)
                    {
                        if (getErrStr.Length > 0)
                        {
                            // The message is a looked-up prefix followed by the helper's error
                            // text; each step below uses the same pattern with its own key.
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1609") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            return;
                        }
                        else { return; }
                    }
                }

                #endregion

                #region GET USER IN LIST VIEW

                // Get_SendUsers_List turns the To text into login names in sToLoginNames. If it
                // returns false with empty error text, the click is not stopped and the code goes
                // on with whatever names were set.
                if (txtToUser.Text.Length > 0)
                {
                    bUserAuth = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref getErrStr);
                    if (!bUserAuth)
                    {
                        if (getErrStr.Length > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                // Same conversion for the Cc text into sCcLoginNames; a Cc box left empty keeps
                // sCcLoginNames empty from the reset above.
                if (txtCcUser.Text.Length > 0)
                {
                    bUserAuth = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref getErrStr);
                    if (!bUserAuth)
                    {
                        if (getErrStr.Length > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                #endregion

                #region VALIDATE USERS
               
                // Validates the To and Cc name lists together in one call and fills
                // oDsValidUserAndMailIDToSend, with an empty string as the third list. Any result
                // but 1 ends the click.
                if (oMailTools.ValidateLoginAndMailId(ref oDsValidUserAndMailIDToSend, sToLoginNames, sCcLoginNames, "", true, false, true, ref getErrStr) != 1)
                {
                    if (getErrStr.Length > 0)
                    {
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1609") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    else 
                    { 
                        return; 
                    }                    
                }

                #endregion

                #region MAKE USERS LIST

                // MakeUserList runs only when validation produced at least one row. With an empty
                // result this step is skipped, and the code goes on to read oDtCcUser as it
                // already stands.
                if (oDsValidUserAndMailIDToSend != null && oDsValidUserAndMailIDToSend.Tables.Count > 0 && oDsValidUserAndMailIDToSend.Tables[0].Rows.Count > 0)
                {                    
                    if (MakeUserList(oDsValidUserAndMailIDToSend, ref getErrStr) != 1)
                    {
                        if (getErrStr.Length > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            return;
                        }
                        else 
                        { 
                            return; 
                        }                        
                    }
                }

                #endregion

                #region GET UNIQUE LOGIN NAMES
                
                // ToTable(true, ...) returns the distinct LOGIN_NAME/USER_NAME pairs. For example,
                // if oDtCcUser has login u1 on stages 4 and 7 with the same user name, the result
                // has one u1 row, so the loop below copies u1 once.
                DataTable dtFilteredCcUserDT = new DataView(oDtCcUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });
                #endregion 


                #region COPY ONE ROW PER UNIQUE LOGIN NAME

                // Clone copies oDtCcUser's columns and constraints but no rows, so the imported
                // rows keep every column and not only the two used for the distinct list.
                oDsValidUserAndMailIDCc.Tables.Add(oDtCcUser.Clone());

                DataRow[] oExistingLoginRow = null;
                foreach (DataRow oRow in dtFilteredCcUserDT.Rows)
                {
                    // Takes the first oDtCcUser row for the login, so the stage and flags of that
                    // row are the ones kept; the login passes through CompileSQL before it goes
                    // inside the quoted filter.
                    oExistingLoginRow = oDtCcUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oRow["LOGIN_NAME"].ToString()) + "'");
                    if (oExistingLoginRow.Length > 0)
                    {
                        oDsValidUserAndMailIDCc.Tables[0].ImportRow(oExistingLoginRow[0]);
                    }
                }
                // ImportRow keeps each source row's state; accepting here makes every copied row
                // Unchanged.
                oDsValidUserAndMailIDCc.AcceptChanges();
                // The clone carries oDtCcUser's primary key. Clearing it and allowing nulls in
                // RUN_ID, STAGE_ID and CC_USER lets the set hold rows that lack these values,
                // which the default loop further down fills in.
                oDsValidUserAndMailIDCc.Tables[0].PrimaryKey = null;
                oDsValidUserAndMailIDCc.Tables[0].Columns["RUN_ID"].AllowDBNull = true;
                oDsValidUserAndMailIDCc.Tables[0].Columns["STAGE_ID"].AllowDBNull = true;
                // CC_USER is checked first because the clone may lack it. RUN_ID and STAGE_ID are
                // accessed without a check, and a missing one makes the indexer return null, which
                // throws into the catch block.
                if (oDsValidUserAndMailIDCc.Tables[0].Columns.Contains("CC_USER"))
                {
                    oDsValidUserAndMailIDCc.Tables[0].Columns["CC_USER"].AllowDBNull = true;
                }                
                oDsValidUserAndMailIDCc.Tables[0].AcceptChanges();

                #endregion

                #region REMOVE DUPLICATE USERS

                // Cleared so that text left by an earlier step that did not stop the click is not
                // shown with this step's message.
                getErrStr = string.Empty;
                
                // Stage type 3 sets the search's user origin to UserGroup; any other stage type
                // sets it to Stage.
                if(iStageType == 3)
                {
                    oCommonFns.IUserOrigin = (int)cConstants.UserOrigin.UserGroup;
                }
                else
                {
                    oCommonFns.IUserOrigin = (int)cConstants.UserOrigin.Stage;
                }

                // Get_SelectUsers takes the one-row-per-login set by ref, together with the form's
                // object id, -2 and the object type; the set it leaves behind drives everything
                // below. Any result other than 1 ends the click.
                if (oCommonFns.Get_SelectUsers(iObjectId, -2, GetObjectTypeEnum(sObjectType), false, ref oDsValidUserAndMailIDCc, ref getErrStr) != 1)
                {
                    if (getErrStr.Length > 0)
                    {
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1609") + getErrStr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }

                #endregion

                #region CC USER

                // With rows present, they get stage data and are merged into the grid tables; with
                // none, the else branch only clears the Cc box.
                if (oDsValidUserAndMailIDCc != null && oDsValidUserAndMailIDCc.Tables.Count > 0 && oDsValidUserAndMailIDCc.Tables[0].Rows.Count > 0)
                {
                    DataRow[] rows;

                    #region SENDUNGUIDED

                    // For unguided sends, rows are tied to the stage chosen in cboUnGuidedWFStage;
                    // the value "-1" is handled by the else branch below.
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        if (oDsUnguideWFStages != null && oDsUnguideWFStages.Tables.Count > 0 && oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                        {
                            if (cboUnGuidedWFStage.SelectedValue != null)
                            {
                                if (cboUnGuidedWFStage.SelectedValue.ToString() != "-1")
                                {
                                    // On the first pass only, the first row of oDsUnguideWFStages
                                    // is recorded in ioDsCcSelectedStageId, which the "-1" branch
                                    // later falls back to. The flag is cleared only once a
                                    // matching stage row is found.
                                    if (bCcStageSelectingFirstTime)
                                        Int32.TryParse(oDsUnguideWFStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out ioDsCcSelectedStageId);

                                    // STAGE_ID is compared as a quoted string here; the first row
                                    // found supplies the stage id and name copied into the Cc
                                    // rows.
                                    DataRow[] currentStages = oDsUnguideWFStages.Tables[0].Select("STAGE_ID='" + cboUnGuidedWFStage.SelectedValue.ToString() + "'");
                                    if (currentStages != null && currentStages.Length > 0)
                                    {
                                        if (oDsValidUserAndMailIDCc != null && oDsValidUserAndMailIDCc.Tables.Count > 0 && oDsValidUserAndMailIDCc.Tables[0].Rows.Count > 0)
                                        {
                                            // Every row still marked "Unguided Workflow" is
                                            // moved to the chosen stage; rows already placed on a
                                            // real stage keep their stage.
                                            foreach (DataRow oCcRow in oDsValidUserAndMailIDCc.Tables[0].Rows)
                                            {
                                                if (oCcRow["STAGE_NAME"].ToString() == "Unguided Workflow")
                                                {
                                                    // SENT_TO_STAGE_ID and STAGE_ID both get the chosen
                                                    // stage, and STAGE_NAME and DISPLAY_STAGE_NAME its
                                                    // name, so a later pass no longer matches this row
                                                    // against "Unguided Workflow".
                                                    oCcRow["SENT_TO_STAGE_ID"] = currentStages[0]["STAGE_ID"];
                                                    oCcRow["STAGE_ID"] = currentStages[0]["STAGE_ID"];
                                                    oCcRow["STAGE_NAME"] = currentStages[0]["STAGE_NAME"].ToString();
                                                    oCcRow["DISPLAY_STAGE_NAME"] = currentStages[0]["STAGE_NAME"].ToString();
                                                    oDsValidUserAndMailIDCc.Tables[0].AcceptChanges();
                                                }
                                            }
                                        }
                                        bCcStageSelectingFirstTime = false;
                                    }
                                }
                                else
                                {
                                    // With "-1" chosen, only the last row of the table gets the
                                    // recorded stage id and the name "Manual Sending"; earlier
                                    // rows keep what they had. Nothing changes while no stage was
                                    // ever recorded (id 0).
                                    if (ioDsCcSelectedStageId > 0)
                                    {
                                        if (oDsValidUserAndMailIDCc != null && oDsValidUserAndMailIDCc.Tables.Count > 0 && oDsValidUserAndMailIDCc.Tables[0].Rows.Count > 0)
                                        {
                                            oDsValidUserAndMailIDCc.Tables[0].Rows[oDsValidUserAndMailIDCc.Tables[0].Rows.Count - 1]["STAGE_ID"] = ioDsCcSelectedStageId;
                                            oDsValidUserAndMailIDCc.Tables[0].Rows[oDsValidUserAndMailIDCc.Tables[0].Rows.Count - 1]["STAGE_NAME"] = "Manual Sending";
                                            oDsValidUserAndMailIDCc.Tables[0].AcceptChanges();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // rows is reused by the stage lookups in this loop and in the next-stage sync
                    // further down.
                    rows = null;
                    int iApprovalOfStage = 0;
                    DataRow oCurrentRow = null;

                    // Walks the rows from last to first, filling gaps. ToString().Trim() == "" is
                    // true both for DBNull, whose ToString is empty, and for blank text.
                    for (int iCnt = oDsValidUserAndMailIDCc.Tables[0].Rows.Count - 1; iCnt >= 0; iCnt--)
                    {
                        oCurrentRow = oDsValidUserAndMailIDCc.Tables[0].Rows[iCnt];
                        // A blank RUN_ID takes the form's current run and a blank STAGE_ID the
                        // selected stage; for example, with iSelectedStageId 0 a blank stage
                        // becomes 0.
                        if (oCurrentRow["RUN_ID"].ToString().Trim() == "")
                        {
                            oCurrentRow["RUN_ID"] = iRunId;
                        }
                        if (oCurrentRow["STAGE_ID"].ToString().Trim() == "")
                        {
                            oCurrentRow["STAGE_ID"] = iSelectedStageId;
                        }

                        #region FOR SELECTED STAGE

                        // For any option but Forward, the stage name and approval flag come from
                        // oDsSelectedStage when it has rows, else from oDsNextStages. The lookup
                        // uses iSelectedStageId, so every row gets the selected stage's name and
                        // flag even when its own STAGE_ID differs.
                        if (eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[0].Rows.Count > 0)
                            {
                                rows = oDsSelectedStage.Tables[0].Select("STAGE_ID=" + iSelectedStageId);
                            }
                            else if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                            {
                                rows = oDsNextStages.Tables[0].Select("STAGE_ID=" + iSelectedStageId);
                            }

                            if (rows.Length > 0)
                            {
                                oCurrentRow["STAGE_NAME"] = rows[0]["STAGE_NAME"].ToString();
                                // TryParse leaves 0 when APPROVAL_OF_STAGE is blank or not a
                                // number, so 0 is written in that case.
                                Int32.TryParse(rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                                oCurrentRow["APPROVAL_OF_STAGE"] = iApprovalOfStage;
                            }
                        }
                        else
                        {
                            // Forwarded rows carry no stage name and a zero approval flag.
                            oCurrentRow["STAGE_NAME"] = System.DBNull.Value;
                            oCurrentRow["APPROVAL_OF_STAGE"] = 0;
                        }

                        #endregion

                        #region DEFAULT

                        // Missing flags default to 0 for SEND_MAIL and USERDISABLED and to 1 for
                        // CC_USER, so a row with no CC_USER value counts as a Cc row in the
                        // CC_USER = 1 filters below.
                        if (oCurrentRow["SEND_MAIL"].ToString().Trim() == "")
                        {
                            oCurrentRow["SEND_MAIL"] = 0;
                        }
                        if (oCurrentRow["USERDISABLED"].ToString().Trim() == "")
                        {
                            oCurrentRow["USERDISABLED"] = 0;
                        }
                        if (oCurrentRow["CC_USER"].ToString().Trim() == "")
                        {
                            oCurrentRow["CC_USER"] = 1;
                        }
                        // Accepting on each pass leaves all rows Unchanged before they are merged
                        // or copied below.
                        oDsValidUserAndMailIDCc.AcceptChanges();
                        #endregion
                    }
                    oDsValidUserAndMailIDCc.Tables[0].AcceptChanges();

                    #region UPDATE GRID VIEW

                    // Forward replaces oDtCcUser outright with the non-deleted Cc rows of this
                    // set; oDsStageUsers is not touched in that case.
                    if (eSendOption == cWorkFlow.SendOption.Forward)
                    {
                        oDsValidUserAndMailIDCc.Tables[0].DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D'";
                        oDtCcUser = null;
                        oDtCcUser = oDsValidUserAndMailIDCc.Tables[0].DefaultView.ToTable().Copy();
                        oDtCcUser.AcceptChanges();
                    }
                    else
                    {
                        if (iSelectedStageId > 0)
                        {
                            // Keeps every non-deleted row of other stages and only the non-Cc rows
                            // of the selected stage, so that stage's old Cc rows drop out.
                            // Example: with stage 5 selected, a stage-5 row with CC_USER 1 is
                            // dropped, while a stage-5 row with CC_USER 0 and a stage-8 Cc row are
                            // kept.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " (STAGE_ID = " + iSelectedStageId.ToString() + " AND CC_USER = 0 AND ROW_STATUS <> 'D') OR " +
                                                                            "(ROW_STATUS <> 'D' AND  STAGE_ID <> " + iSelectedStageId.ToString() + ")";
                            oDtStageUser = oDsStageUsers.Tables[0].DefaultView.ToTable();                            
                            oDtStageUser.AcceptChanges();
                            // Both tables get the key STAGE_ID, LOGIN_NAME, CC_USER so that Merge
                            // matches rows on it: an incoming row whose key already exists is
                            // merged into that row, and any other is appended.
                            oDtStageUser.PrimaryKey = new System.Data.DataColumn[] { oDtStageUser.Columns["STAGE_ID"], oDtStageUser.Columns["LOGIN_NAME"], oDtStageUser.Columns["CC_USER"] };
                            oDsValidUserAndMailIDCc.Tables[0].PrimaryKey = new System.Data.DataColumn[] { oDsValidUserAndMailIDCc.Tables[0].Columns["STAGE_ID"], oDsValidUserAndMailIDCc.Tables[0].Columns["LOGIN_NAME"], oDsValidUserAndMailIDCc.Tables[0].Columns["CC_USER"] };
                            oDtStageUser.Merge(oDsValidUserAndMailIDCc.Tables[0], true);
                            oDtStageUser.AcceptChanges();
                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                            {
                                // The filtered and merged table replaces the first table of
                                // oDsStageUsers, so rows filtered out above, including those
                                // marked "D", are gone from it from here on.
                                oDsStageUsers.Tables.Remove(oDsStageUsers.Tables[0]);
                                oDsStageUsers.Tables.Add(oDtStageUser);
                                oDsStageUsers.AcceptChanges();
                            }

                            //To set proper row state to lock sequence 1 (NEWLY ADDED ROWS WILL HAVE UNCHANGED AS ROW STATE)
                            foreach (DataRow currRow in oDsStageUsers.Tables[0].Rows)
                            {
                                if (currRow["LOCK_SEQUENCE"].ToString() == "1")
                                {
                                    currRow["ROW_STATUS"] = "O";
                                }
                            }

                            // oDtCcUser is rebuilt from the merged table and holds only the
                            // non-deleted Cc rows of the selected stage.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D' and STAGE_ID = " + iSelectedStageId.ToString();
                            oDtCcUser = null;
                            oDtCcUser = oDsStageUsers.Tables[0].DefaultView.ToTable().Copy();
                            oDtCcUser.AcceptChanges();
                        }
                        else
                        {
                            // With no single stage selected, the Cc rows are applied to each
                            // ticked next-stage item on the ribbon in turn.
                            BarEditItem oBar = null;
                            int iStageID = 0;
                            DataRow[] oDrFiltered = null;
                            DataRow[] oDrFilteredUsers = null;
                            for (int jCnt = 0; jCnt < rcMain.Items.Count; jCnt++)
                            {
                                // Ribbon items whose names start with bbiNextStage are read as
                                // next-stage checks: an EditValue of 1 means ticked, and the Tag
                                // holds the stage id.
                                if (rcMain.Items[jCnt].Name.StartsWith("bbiNextStage"))
                                {
                                    oBar = (BarEditItem)rcMain.Items[jCnt];
                                    if (Convert.ToInt32(oBar.EditValue.ToString()) == 1)
                                    {
                                        Int32.TryParse(oBar.Tag.ToString(), out iStageID);

                                        foreach (DataRow oRow in oDsValidUserAndMailIDCc.Tables[0].Rows)
                                        {
                                            // Each Cc row is matched by stage and login, first in
                                            // oDtCcUser and then in oDsStageUsers. In each table,
                                            // a source row marked "D" deletes the match, an
                                            // existing match takes the source row's status, and an
                                            // unmatched row is imported with status "A".
                                            oDrFiltered = oDtCcUser.Select("STAGE_ID=" + iStageID + " AND LOGIN_NAME='" + oTools.CompileSQL(oRow["LOGIN_NAME"].ToString()) + "'");
                                            if (oDrFiltered.Length > 0 && oRow["ROW_STATUS"].ToString().Equals("D"))
                                            {
                                                oDrFiltered[0].Delete();
                                            }
                                            else if (oDrFiltered.Length > 0)
                                            {
                                                oDrFiltered[0]["ROW_STATUS"] = oRow["ROW_STATUS"].ToString();
                                            }
                                            else if (oDrFiltered.Length == 0 && !oRow["ROW_STATUS"].ToString().Equals("D"))
                                            {
                                                // The source row itself is rewritten to this stage
                                                // with status "A" and given this stage's name and
                                                // approval flag before ImportRow copies it.
                                                oRow["STAGE_ID"] = iStageID;
                                                oRow["ROW_STATUS"] = "A";
                                                if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[0].Rows.Count > 0)
                                                {
                                                    rows = oDsSelectedStage.Tables[0].Select("STAGE_ID=" + iStageID.ToString());
                                                }
                                                else if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                                                {
                                                    rows = oDsNextStages.Tables[0].Select("STAGE_ID=" + iStageID.ToString());
                                                }

                                                if (rows.Length > 0)
                                                {
                                                    oRow["STAGE_NAME"] = rows[0]["STAGE_NAME"].ToString();
                                                    Int32.TryParse(rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                                                    oRow["APPROVAL_OF_STAGE"] = iApprovalOfStage;
                                                }

                                                oDtCcUser.ImportRow(oRow);
                                            }
                                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                                            {
                                                // Only Cc rows of this stage and login are matched
                                                // in oDsStageUsers; non-Cc rows for the same login
                                                // stay as they are.
                                                oDrFilteredUsers = oDsStageUsers.Tables[0].Select("CC_USER = 1 AND STAGE_ID=" + iStageID + " AND LOGIN_NAME='" + oTools.CompileSQL(oRow["LOGIN_NAME"].ToString()) + "'");
                                                if (oDrFilteredUsers.Length > 0 && oRow["ROW_STATUS"].ToString().Equals("D"))
                                                {
                                                    foreach (DataRow oRw in oDrFilteredUsers)
                                                        oRw.Delete();
                                                }
                                                else if (oDrFilteredUsers.Length > 0)
                                                {
                                                    foreach (DataRow oRw in oDrFilteredUsers)
                                                        oRw["ROW_STATUS"] = oRow["ROW_STATUS"].ToString();
                                                }
                                                else if (oDrFilteredUsers.Length == 0 && !oRow["ROW_STATUS"].ToString().Equals("D"))
                                                {
                                                    // Same rewrite as for oDtCcUser, this time imported
                                                    // into the stage-user table.
                                                    oRow["STAGE_ID"] = iStageID;
                                                    oRow["ROW_STATUS"] = "A";
                                                    if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[0].Rows.Count > 0)
                                                    {
                                                        rows = oDsSelectedStage.Tables[0].Select("STAGE_ID=" + iStageID.ToString());
                                                    }
                                                    else if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                                                    {
                                                        rows = oDsNextStages.Tables[0].Select("STAGE_ID=" + iStageID.ToString());
                                                    }

                                                    if (rows.Length > 0)
                                                    {
                                                        oRow["STAGE_NAME"] = rows[0]["STAGE_NAME"].ToString();
                                                        Int32.TryParse(rows[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);
                                                        oRow["APPROVAL_OF_STAGE"] = iApprovalOfStage;
                                                    }

                                                    oDsStageUsers.Tables[0].ImportRow(oRow);
                                                }
                                            }
                                        }
                                        // Accepting here removes the rows deleted above from both
                                        // tables, once per ticked stage.
                                        oDtCcUser.AcceptChanges();
                                        oDsStageUsers.Tables[0].AcceptChanges();
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // After a successful add, the Cc box is cleared and the grid is refilled from
                    // the rebuilt oDtCcUser.
                    txtCcUser.Text = string.Empty;
                    FillCcUser(oDtCcUser);
                }
                else if (oDsValidUserAndMailIDCc == null || oDsValidUserAndMailIDCc.Tables.Count == 0 || oDsValidUserAndMailIDCc.Tables[0].Rows.Count == 0)
                {                    
                    // With nothing to add, the box is cleared and focused, and oDtCcUser is set to
                    // the empty result table.
                    txtCcUser.Text = string.Empty;
                    txtCcUser.Select();
                    oDtCcUser = oDsValidUserAndMailIDCc.Tables[0];
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                // Shows the exception text after a looked-up prefix, or a fixed message when the
                // exception has no text, then logs it. A failure while logging is swallowed so it
                // cannot escape the handler.
                if (ex.Message.Length > 0)
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1460") + ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                else
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCcUser_Click", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                // Locals are released in finally, so they are dropped on every path, including the
                // early returns.
                oDsValidUserAndMailIDToSend = null;
                oDtStageUser = null;
                oDsValidUserAndMailIDCc = null;
                oCommonFns = null;
                oMailTools = null;
            }

        }
        #endregion [btnCcUser_Click EVENT]

        #region [bbiSpecter_ItemClick EVENT]
        /// <summary>
        /// bbiSpecter_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiSpecter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Adds a document of the Specifications type to the object in iSelectedObjectId for
            // the current run and routing. sErr is a shared field reset first so old text is not
            // shown; a non-1 result with empty text is silent, and exceptions are only logged.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.Specifications, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1148") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiSpecter_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region [bbiAttachment_ItemClick EVENT]
        /// <summary>
        /// bbiAttachment_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same flow with the Attachment type; here an exception is also shown to the user
            // before it is logged.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.Attachment, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1124") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                if (ex.Message.Length > 0)
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1460") + ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                else
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttachment_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region [bbiCommnets_ItemClick EVENT]
        /// <summary>
        /// bbiCommnets_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiCommnets_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same flow with the Comments type; exceptions are logged without a message.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.Comments, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1130") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiCommnets_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region [bbiClientComments_ItemClick EVENT]
        /// <summary>
        /// bbiClientComments_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiClientComments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same flow; the document type passed is ClntAttachment, and exceptions are only
            // logged.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.ClntAttachment, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1129") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiClientComments_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region [bbiMarkups_ItemClick EVENT]
        /// <summary>
        /// bbiMarkups_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiMarkups_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same flow with the Markup type; exceptions are only logged.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.Markup, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1144") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiMarkups_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region [bbiSquadCheck_ItemClick EVENT]
        /// <summary>
        /// bbiSquadCheck_ItemClick EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiSquadCheck_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same flow with the SquadCheck type; exceptions are only logged.
            try
            {
                sErr = string.Empty;
                if (Add_AssociatedDocument(iSelectedObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId, (int)AssociatedDocTypes.SquadCheck, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_1150") + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiSquadCheck_ItemClick", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion 

        #endregion OTHER EVENTS

        #region [rcMain_SelectedPageChanged EVENT]
        /// <summary>
        /// rcMain_SelectedPageChanged EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcMain_SelectedPageChanged(object sender, System.EventArgs e)
        {
            // Each page switch brings one view to the front inside pnlMain and sends the others
            // back. Child forms are created when first needed and recreated when they have been
            // disposed.
            try
            {
                #region Workflow PLAN FINISH DATE CHECK

                // If the embedded preview reports that the plan date was changed in the workflow
                // view, the planned finish date picker is unchecked; this runs on every page
                // switch.
                if (ofWfPreview != null && !ofWfPreview.IsDisposed)
                {
                    if (ofWfPreview.bPlanDateModifiedInWF)
                    {
                        dtpPlannedFDate.Checked = false;
                    }
                }                

                #endregion

                // The send page shows the quick access toolbar and the message split container
                // docked in pnlMain, then reloads the attachments of the current stage user.
                if (rcMain.SelectedPage == rpSend)
                {
                    ShowQuickAccesToolbar();
                    spcMessage.Parent = pnlMain;
                    spcMessage.Dock = System.Windows.Forms.DockStyle.Fill;
                    spcMessage.BringToFront();
                    if (ofSendObjAtt != null)
                        ofSendObjAtt.SendToBack();
                    if (ofWfPreview != null)
                        ofWfPreview.SendToBack();
                   
                    if (ofLogDetails != null)
                        ofLogDetails.SendToBack();

                    GetAllAttachmentOfCurrentStageUser();

                }
                else if (rcMain.SelectedPage == rpAttachmentDetails)
                {
                    // Every other page hides the quick access toolbar and sends the message
                    // container back.
                    HideQuickAccesToolbar();
                    spcMessage.SendToBack();
                    if (ofWfPreview != null)
                        ofWfPreview.SendToBack();
                    if (ofLogDetails != null)
                        ofLogDetails.SendToBack();
                    // The attachment form is built once and reused, and rebuilt if it was
                    // disposed; its ids are set before HandleLoad is called.
                    if (ofSendObjAtt == null)
                    {
                        ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                        ofSendObjAtt.ObjectId = iObjectId;
                        ofSendObjAtt.ObjectType = sObjectType;
                        ofSendObjAtt.RunId = iRunId;
                        ofSendObjAtt.RoutingId = iRoutingId;
                        ofSendObjAtt.RoutingSubId = iRoutingSubId;
                        ofSendObjAtt.HandleLoad();
                    }
                    else if (ofSendObjAtt.IsDisposed)
                    {
                        ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                        ofSendObjAtt.ObjectId = iObjectId;
                        ofSendObjAtt.ObjectType = sObjectType;
                        ofSendObjAtt.RunId = iRunId;
                        ofSendObjAtt.RoutingId = iRoutingId;
                        ofSendObjAtt.RoutingSubId = iRoutingSubId;
                        ofSendObjAtt.HandleLoad();
                    }
                    // TopLevel must be false before Parent is set, because WinForms refuses to add
                    // a top-level form as a child control; the form then fills pnlMain without a
                    // border.
                    ofSendObjAtt.TopLevel = false;
                    ofSendObjAtt.FormBorderStyle = FormBorderStyle.None;
                    ofSendObjAtt.Parent = pnlMain;
                    ofSendObjAtt.Dock = System.Windows.Forms.DockStyle.Fill;
                    ofSendObjAtt.BringToFront();
                    ofSendObjAtt.Show();
                }
                else if (rcMain.SelectedPage == rpWorkfow)
                {
                    HideQuickAccesToolbar();
                    spcMessage.SendToBack();
                    if (ofSendObjAtt != null)
                        ofSendObjAtt.SendToBack();
                    if (ofLogDetails != null)
                        ofLogDetails.SendToBack();
                    // The preview form follows the same create-or-recreate pattern and is also
                    // given the team id and oDsWSDetails.
                    if (ofWfPreview == null)
                    {
                        ofWfPreview = new frmWorklfowPreview(ref oTools);
                        ofWfPreview.WFTeamId = iWorkflowTeamId;
                        ofWfPreview.RunID = iRunId;
                        ofWfPreview.RoutingID = iRoutingId;
                        ofWfPreview.ObjectId = iObjectId;
                        ofWfPreview.ObjectType = sObjectType;
                        ofWfPreview.WSDetails = oDsWSDetails;
                        ofWfPreview.HandleLoad();
                    }
                    else if (ofWfPreview.IsDisposed)
                    {
                        ofWfPreview = new frmWorklfowPreview(ref oTools);
                        ofWfPreview.WFTeamId = iWorkflowTeamId;
                        ofWfPreview.RunID = iRunId;
                        ofWfPreview.RoutingID = iRoutingId;
                        ofWfPreview.ObjectId = iObjectId;
                        ofWfPreview.ObjectType = sObjectType;
                        ofWfPreview.WSDetails = oDsWSDetails;
                        ofWfPreview.HandleLoad();
                    }

                    #region Workflow PLAN FINISH DATE CHECK             

                    #region plan finish date checked is true

                    // When the planned finish date is checked, the ticked next stages
                    // (CHK_STATE=1) are joined into a comma list, so stages 12 and 15 give
                    // "12,15", and passed with the date and the changed flag before SetPlanDate.
                    if (dtpPlannedFDate.Checked)
                    {
                        if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0 && oDtDropDownNextsatges.Columns.Contains("CHK_STATE"))
                        {
                            DataRow[] orows = oDtDropDownNextsatges.Select("CHK_STATE=1");
                            string sStageIds = string.Empty;
                            foreach (DataRow row in orows)
                            {
                                iParallelStageSelCount++;
                                if (sStageIds.Length > 0)
                                    sStageIds += ",";
                                sStageIds += row["STAGE_ID"].ToString();
                            }
                            ofWfPreview.bPlannedFDateChanged = bPlannedFDateChanged;
                            // The date is passed as DateTime.ToString(), so its text follows the
                            // current culture.
                            ofWfPreview.sPlannedFDate = dtpPlannedFDate.Value.ToString();
                            ofWfPreview.sNextStageIDs = sStageIds;
                            ofWfPreview.SetPlanDate();
                        }
                    }

                    #endregion

                    #region plan finish date not checked

                    else
                    {
                        // Without a date, the counter is reset and only the stage list goes to
                        // SetPlanDate.
                        if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0 && oDtDropDownNextsatges.Columns.Contains("CHK_STATE"))
                        {
                            iParallelStageSelCount = 0;
                            DataRow[] orows = oDtDropDownNextsatges.Select("CHK_STATE=1");
                            string sStageIds = string.Empty;
                            foreach (DataRow row in orows)
                            {
                                iParallelStageSelCount++;
                                if (sStageIds.Length > 0)
                                    sStageIds += ",";
                                sStageIds += row["STAGE_ID"].ToString();
                            }

                            ofWfPreview.sNextStageIDs = sStageIds;
                            ofWfPreview.SetPlanDate();
                        }
                    }

                    #endregion

                    #endregion

                    // The preview is embedded the same way as the other child forms, after
                    // HideButtons and DockControl.
                    ofWfPreview.HideButtons();
                    ofWfPreview.DockControl();
                    ofWfPreview.TopLevel = false;
                    ofWfPreview.FormBorderStyle = FormBorderStyle.None;
                    ofWfPreview.Parent = pnlMain;
                    ofWfPreview.Dock = System.Windows.Forms.DockStyle.Fill;
                    ofWfPreview.BringToFront();
                    ofWfPreview.Show();
                }
                else if (rcMain.SelectedPage == rpLogDetails)
                {
                    HideQuickAccesToolbar();
                    spcMessage.SendToBack();
                    if (ofSendObjAtt != null)
                        ofSendObjAtt.SendToBack();
                    if (ofWfPreview != null)
                        ofWfPreview.SendToBack();
                    // The log form also calls LoadFromCache right after HandleLoad, but only when
                    // it is created; a reused form is just brought to the front.
                    if (ofLogDetails == null)
                    {
                        ofLogDetails = new frmLogDetails(ref oTools);
                        ofLogDetails.WFTeamId = iWorkflowTeamId;
                        ofLogDetails.RunID = iRunId;
                        ofLogDetails.RoutingID = iRoutingId;
                        ofLogDetails.ObjectId = iObjectId;
                        ofLogDetails.ObjectType = sObjectType;
                        ofLogDetails.HandleLoad();
                        LoadFromCache();
                    }
                    else if (ofLogDetails.IsDisposed)
                    {
                        ofLogDetails = new frmLogDetails(ref oTools);
                        ofLogDetails.WFTeamId = iWorkflowTeamId;
                        ofLogDetails.RunID = iRunId;
                        ofLogDetails.RoutingID = iRoutingId;
                        ofLogDetails.ObjectId = iObjectId;
                        ofLogDetails.ObjectType = sObjectType;
                        ofLogDetails.HandleLoad();
                        LoadFromCache();
                    }
                    ofLogDetails.TopLevel = false;
                    ofLogDetails.FormBorderStyle = FormBorderStyle.None;
                    ofLogDetails.Parent = pnlMain;
                    ofLogDetails.Dock = System.Windows.Forms.DockStyle.Fill;
                    ofLogDetails.BringToFront();
                    ofLogDetails.Show();
                }
            }
            catch (System.Exception ex)
            {
                // Only the raw exception text is shown here, with no looked-up prefix, and nothing
                // is shown if it is empty.
                if (ex.Message.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "rcMain_SelectedPageChanged", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion
               
        #region [lblAttObject_MouseDown EVENT]
        /// <summary>
        /// lblAttObject_MouseDown EVENT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblAttObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Right-click only: the label's Tag must hold an integer object id, which becomes
                // iSelectedObjectId for the document buttons. A non-numeric Tag throws and is
                // logged, leaving the previous id in place.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    iSelectedObjectId = Convert.ToInt32(((Label)sender).Tag.ToString());
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "lblAttObject_MouseDown", this.Name, " Workflow");
                }
                catch { }
            }
        }
        #endregion
    }
    #endregion
}
