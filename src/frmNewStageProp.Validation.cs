/*
 * Keeps a workflow stage-properties dialog in step with its in-memory DataSets. The load handler
 * fills the stage combos, the object and property pickers, and the origin and response grids.
 * SetGrids binds each resource DataSet to its tree grid through a DefaultView that shows only this
 * stage's undeleted rows. The validate helpers copy edited values back into those tables.
 * ApplyClicked checks the inputs, saves, and snapshots the DataSets. Most handlers only delegate
 * to a worker method and log any exception; a failure while logging is ignored, so no handler lets
 * an exception escape to the UI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using WMsg;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {
        # region "Methods - private void"

        // opt_NonCond.Click
        private void optNonCondClick()
        {
            // Runs only when the non-conditional option is now checked. The rejected and more-info
            // combos are turned off and the all-users combo is turned on instead.
            if (optNonCond.Checked)
            {
                cboRejected.Enabled = false;
                cboMoreInfo.Enabled = false;
                cboAllUsers.SelectedItem = 0;
                cboAllUsers.Enabled = true;
            }
        }

        // btnCustMailUsers.Click
        private void CustMailUsersClick()
        {

            // Adding custom-mail users is allowed only while OK is enabled. Otherwise the user
            // only gets a message, and the status text and cursor are still reset at the end.
            if (!btnOK.Enabled)
            {
                ShowMessage(oTools.GetMessage(MsgManager.GetMessage("M_17059"), 2217007, true));
            }
            else
            {
                // iRetVal starts at 1, which is the success code. sMsg is filled by AddResource
                // when that call reports a failure.
                int iRetVal = 1;
                string sMsg = "";

                // Shows a status message and a wait cursor while AddResource runs. Both are
                // cleared after the if/else, so every path, including a caught exception, restores
                // them.
                oTools.Msg(MsgManager.GetMessage("M_16939"));
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Passes resource kind 3 and the custom-mail-users DataSet by reference, so
                    // AddResource can update or replace oDsCustMailUsers. Any return value other
                    // than 1 counts as a failure, and its sMsg text is shown.
                    iRetVal = AddResource(3, ref oDsCustMailUsers, ref sMsg);
                    if (iRetVal != 1) ShowMessage(sMsg);
                }
                catch (Exception e)
                {
                    // The error is shown to the user before it is logged. If logging throws, that
                    // exception is swallowed so it cannot hide the first one.
                    ShowMessage(e.Message);
                    try
                    {
                        oTools.ErrorLog(e.ToString(), e.Message, "", this.Name, "Workflow");
                    }
                    catch
                    {
                    }
                }
            }

            oTools.Msg();
            Cursor.Current = Cursors.Default;
        }


         
        /// <summary>
        /// Binds each resource tree grid to a filtered view of its DataSet, or clears the grid when
        /// the DataSet is null, has no tables, or has no rows. Each filter keeps only rows whose
        /// ROW_STATUS is not 'D' and whose STAGE_ID equals iStageId, so rows marked deleted stay in
        /// the table but are hidden.
        /// </summary>
        private void SetGrids()
        {
            // Counter for the synthetic ROW_NUM key of the users table. It is reset to 1 again
            // before the CC users table is numbered.
            int i=1;
            if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Rows.Count > 0)
            {
                // ROW_NUM is added and numbered only the first time, so calling SetGrids again
                // keeps the existing numbers. For example, three user rows get 1, 2 and 3 in table
                // order, and rows added later are not numbered here.
                if (!oDsUsers.Tables[0].Columns.Contains("ROW_NUM"))
                {
                    oDsUsers.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
                    foreach (DataRow dr in oDsUsers.Tables[0].Rows)
                    {
                        dr["ROW_NUM"] = i++;
                    }
                }
                // The filter is rebuilt from iStageId on every call, so switching stages and
                // calling SetGrids again rebinds every grid to the new stage's rows.
                oDsUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlResource.KeyFieldName = "ROW_NUm";
                xtlResource.DataSource = oDsUsers.Tables[0].DefaultView;
                xtlResource.Refresh();               
            }
            else
            {
                xtlResource.DataSource = null;
                xtlResource.Refresh();             
            }



            // Groups, escalation, group-exclusion and checklist grids use an existing column as
            // the node key, so no numbering column is added for them.
            if (oDsGroups != null && oDsGroups.Tables.Count > 0 && oDsGroups.Tables[0].Rows.Count > 0)
            {
                oDsGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlGroups.KeyFieldName = "GROUP_CODe";
                xtlGroups.DataSource = oDsGroups.Tables[0].DefaultView;
                xtlGroups.Refresh();               
            }
            else
            {
                xtlGroups.DataSource = null;
                xtlGroups.Refresh();                
            }

            if (oDsEscal != null && oDsEscal.Tables.Count > 0 && oDsEscal.Tables[0].Rows.Count > 0)
            {
                oDsEscal.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlEscalation.KeyFieldName = "LOGIN_NAMe";
                xtlEscalation.DataSource = oDsEscal.Tables[0].DefaultView;
                xtlEscalation.Refresh();                
            }
            else
            {
                xtlEscalation.DataSource = null;
                xtlEscalation.Refresh();                
            }


            // New group exclusion grid.
            if (oDsExclMailGroup != null && oDsExclMailGroup.Tables.Count > 0 && oDsExclMailGroup.Tables[0].Rows.Count > 0)
            {
                oDsExclMailGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlExclMailGroup.KeyFieldName = "GROUP_CODe";
                xtlExclMailGroup.DataSource = oDsExclMailGroup.Tables[0].DefaultView;
                xtlExclMailGroup.Refresh();
            }
            else
            {
                xtlExclMailGroup.DataSource = null;
                xtlExclMailGroup.Refresh();
            }

            // The CheckList grid.
            if (oDsChkLst != null && oDsChkLst.Tables.Count > 0 && oDsChkLst.Tables[0].Rows.Count > 0)
            {
                oDsChkLst.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlCheckList.KeyFieldName = "CHKL_Id";
                xtlCheckList.DataSource = oDsChkLst.Tables[0].DefaultView ;
                xtlCheckList.Refresh();
            }
            else
            {
                xtlCheckList.DataSource = null;
                xtlCheckList.Refresh();
            }

            // Restarts numbering so the CC users table gets its own ROW_NUM sequence starting at
            // 1.
            i = 1;
            if (oDsCCUsers != null && oDsCCUsers.Tables.Count > 0 && oDsCCUsers.Tables[0].Rows.Count > 0)
            {
                if (!oDsCCUsers.Tables[0].Columns.Contains("ROW_NUM"))
                {
                    oDsCCUsers.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
                    foreach (DataRow dr in oDsCCUsers.Tables[0].Rows)
                    {
                        dr["ROW_NUM"] = i++;
                    }
                }
                oDsCCUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                // The CC grids get a null RootValue before binding, unlike the other grids.
                xtlCCRes.RootValue = null;
                xtlCCRes.DataSource = oDsCCUsers.Tables[0].DefaultView;
                xtlCCRes.Refresh();
            }
            else
            {
                xtlCCRes.DataSource = null;
                xtlCCRes.Refresh();
            }



            if (oDsCCGroups != null && oDsCCGroups.Tables.Count > 0 && oDsCCGroups.Tables[0].Rows.Count > 0)
            {
                oDsCCGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlCCGroup.RootValue = null;
                xtlCCGroup.DataSource = oDsCCGroups.Tables[0].DefaultView;
                xtlCCGroup.Refresh();
            }
            else
            {
                xtlCCGroup.DataSource = null;
                xtlCCGroup.Refresh();
            }
        }

        /// <summary>
        /// Copies the ESC_DAYS values edited in the escalation tree back into the escalation table.
        /// It runs only when the tree has nodes and OK is enabled.
        /// </summary>
        private void EscalationValidate()
        {
            try 
            {
                object[] oObjVal = new object[2];
                if (xtlEscalation.Nodes.Count > 0 && btnOK.Enabled)
                {
                    // A temporary primary key on STAGE_ID and LOGIN_NAME lets Rows.Find locate the
                    // row for each node. If that pair is duplicated or null in the table, setting
                    // the key throws and the catch only logs it.
                    oDsEscal.Tables[0].PrimaryKey = new DataColumn[2] { oDsEscal.Tables[0].Columns["STAGE_ID"], oDsEscal.Tables[0].Columns["LOGIN_NAME"] };
                    DataRow oDr;
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nod in xtlEscalation.Nodes)
                    {
                        oObjVal[0] = nod["STAGE_ID"];
                        oObjVal[1] = nod["LOGIN_NAME"];
                        // Find takes the key values in the same order as the primary key columns,
                        // so oObjVal[0] must hold STAGE_ID and oObjVal[1] must hold LOGIN_NAME.
                        oDr = oDsEscal.Tables[0].Rows.Find(oObjVal);
                        if (oDr != null)
                        {
                            oDr["ESC_DAYS"] = nod["ESC_DAYS"];
                            // A row with ROW_STATUS 'A' keeps that status; any other status
                            // becomes 'U'.
                            if (oDr["ROW_STATUS"].ToString().Trim() != "A")
                                oDr["ROW_STATUS"] = "U";
                        }
                    }
                    // The key is removed again so the table keeps no primary key outside this
                    // method. AcceptChanges then commits the edits in the whole escalation
                    // DataSet.
                    oDsEscal.Tables[0].PrimaryKey = null ;
                    oDsEscal.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                try
                {
                    oTools.ErrorLog(e.ToString(), e.Message, "", this.Name, "WorkFlow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Does the same ESC_DAYS copy for the group-exclusion tree, keyed on STAGE_ID and
        /// GROUP_CODE. It does not call AcceptChanges, so these edits stay pending in the DataSet.
        /// </summary>
        private void EscalationValidateGroup()
        {
            try
            {
                object[] oObjVal = new object[2];
                if (xtlExclMailGroup.Nodes.Count > 0 && btnOK.Enabled)
                {
                    oDsExclMailGroup.Tables[0].PrimaryKey = new DataColumn[2] { oDsExclMailGroup.Tables[0].Columns["STAGE_ID"], oDsExclMailGroup.Tables[0].Columns["GROUP_CODE"] };
                    DataRow oDr;
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nod in xtlExclMailGroup.Nodes)
                    {
                        oObjVal[0] = nod["STAGE_ID"];
                        oObjVal[1] = nod["GROUP_CODE"];
                        oDr = oDsExclMailGroup.Tables[0].Rows.Find(oObjVal);
                        if (oDr != null)
                        {
                            oDr["ESC_DAYS"] = nod["ESC_DAYS"];
                            if (oDr["ROW_STATUS"].ToString().Trim() != "A")
                                oDr["ROW_STATUS"] = "U";
                        }
                    }
                    oDsExclMailGroup.Tables[0].PrimaryKey = null;
                }
            }
            catch (Exception e)
            {
                try
                {
                    oTools.ErrorLog(e.ToString(), e.Message, "", this.Name, "WorkFlow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Assigns the lead-time value up one and back, or down one and back, so the control's
        /// Value setter runs twice and the net value does not change. The direction is chosen so
        /// the first step stays inside Minimum and Maximum, because NumericUpDown.Value throws when
        /// set out of range.
        /// </summary>
        private void LeadTimeValidate()
        {
            try
            {
                // Near the top of the range it steps down first. For example, with Maximum 100 and
                // Value 99.5, adding 1 first would give 100.5 and throw, while 98.5 and then 99.5
                // are both valid.
                if (nudLeadTime.Value > nudLeadTime.Maximum - 1)
                {
                    nudLeadTime.Value -= 1;
                    nudLeadTime.Value += 1;
                }
                else if (nudLeadTime.Value > nudLeadTime.Minimum + 1)
                {
                    nudLeadTime.Value += 1;
                    nudLeadTime.Value -= 1;
                }
                else
                {
                    // At or near Minimum it steps up first, because stepping down could go below
                    // Minimum.
                    nudLeadTime.Value += 1;
                    nudLeadTime.Value -= 1;
                }
            }
            catch
            {
                // If either step throws, for instance when the range is narrower than one unit,
                // the value is reset to 0.
                nudLeadTime.Value = 0 ;
            }
        }

        /// <summary>
        /// Uses the same one-step round trip as LeadTimeValidate, applied to the alert-hours
        /// control.
        /// </summary>
        private void AlertTimeValidate()
        {
            try
            {
                if (nudAlertsHrs.Value > nudAlertsHrs.Maximum - 1)
                {
                    nudAlertsHrs.Value -= 1;
                    nudAlertsHrs.Value += 1;
                }
                else if (nudAlertsHrs.Value > nudAlertsHrs.Minimum + 1)
                {
                    nudAlertsHrs.Value += 1;
                    nudAlertsHrs.Value -= 1;
                }
                else
                {
                    nudAlertsHrs.Value += 1;
                    nudAlertsHrs.Value -= 1;
                }
            }
            catch
            {
                nudAlertsHrs.Value = 0;
            }
        }
        /// <summary>
        /// Uses the same round trip for the alert-after-hours control.
        /// </summary>
        private void AlertAfterTimeValidate()
        {
            try
            {
                if (nudAlertsHrsAfter.Value > nudAlertsHrsAfter.Maximum - 1)
                {
                    nudAlertsHrsAfter.Value -= 1;
                    nudAlertsHrsAfter.Value += 1;
                }
                else if (nudAlertsHrsAfter.Value > nudAlertsHrsAfter.Minimum + 1)
                {
                    nudAlertsHrsAfter.Value += 1;
                    nudAlertsHrsAfter.Value -= 1;
                }
                else
                {
                    nudAlertsHrsAfter.Value += 1;
                    nudAlertsHrsAfter.Value -= 1;
                }
            }
            catch
            {
                nudAlertsHrsAfter.Value = 0;
            }
        }

        /// <summary>
        /// Uses the same round trip for the weightage control.
        /// </summary>
        private void WeightageValidate()
        {
            try
            {
                if (nudWeightage.Value > nudWeightage.Maximum - 1)
                {
                    nudWeightage.Value -= 1;
                    nudWeightage.Value += 1;
                }
                else if (nudWeightage.Value > nudWeightage.Minimum + 1)
                {
                    nudWeightage.Value += 1;
                    nudWeightage.Value -= 1;
                }
                else
                {
                    nudWeightage.Value += 1;
                    nudWeightage.Value -= 1;
                }
            }
            catch
            {
                nudWeightage.Value = 0;
            }
        }
    
        

        /// <summary>
        /// Reports whether the mail mapping should be saved. The subject counts as changed when it
        /// has text, or when it is empty but its Tag is non-null and not an empty string. The body
        /// counts as changed when it has text or when its Tag is non-null. The result is true if
        /// either counts.
        /// </summary>
        public Boolean CheckSaveMailMapping()
        {
            Boolean blnSubSaveChange = false;
            Boolean blnEditBodySaveChange = false;
            Boolean blnFinal = false;

            if (txtSubject.Text == "")
            {
                // The Tag test covers a subject that had a value stored in Tag and has since been
                // cleared, so an emptied subject still counts as a change.
                if (txtSubject.Tag != null && txtSubject.Tag != "")
                {
                    blnSubSaveChange = true;
                }
                else
                {
                    blnSubSaveChange = false;
                }
            }
            else
            {
                blnSubSaveChange = true;
            }

            if (lambEditor.DocumentText == "")
            {
                if (lambEditor.Tag != null)
                {
                    blnEditBodySaveChange = true;
                }
                else
                {
                    blnEditBodySaveChange = false;
                }
            }
            else
            {
                blnEditBodySaveChange = true;
            }

            // The non-short-circuit | is used, but both flags are already computed, so it gives
            // the same result as ||.
            if (blnSubSaveChange | blnEditBodySaveChange)
            {

                blnFinal = true;
            }

            return blnFinal;
        }

        /// <summary>
        /// Applies the current tab. It checks inputs in a fixed order, saves the mail mapping if
        /// needed, writes the form into the DataSets with SetDataSet, marks the stage row as
        /// updated, takes snapshot copies, and then saves origin and response details. A failed
        /// check returns early after showing a message.
        /// </summary>
        private void ApplyClicked()
        {
            try
            {
                int iRet = 1;
                string sMsg = "";
                object[] KeyVals = new object[2];

                if (btnOK.Enabled)
                {
                    // mbReturnValid is set to true before any check. It is cleared only by a
                    // SetDataSet failure, a disabled OK button, or an exception.
                    mbReturnValid = true;

                // When the stage name is not blank, it must not contain a pipe character.
                if(txtStageName.Text.Trim()!="")
                 if(txtStageName.Text.Contains("|")|| txtStageName.Text.Contains("||"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_6660"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                }

                // When alerts are switched on, the alert hours must be greater than zero. The same
                // message is used for the alert-after check below.
                if (chkSendAlerts.Checked)
                {
                    if (nudAlertsHrs.Value <= 0)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_9408"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                    }
                }

                if (chkSendAlertAfter.Checked)
                {
                    if (nudAlertsHrsAfter.Value <= 0)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_9408"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                    }
                }

                    // The mail mapping is saved only while the mail options tab is active and
                    // CheckSaveMailMapping reports a change. Any result other than 1 from the save
                    // stops Apply before SetDataSet runs.
                    if (bMailOptionsSelected)
                    {
                        Boolean blnCheck_SaveMailMapping = false;
                        blnCheck_SaveMailMapping = CheckSaveMailMapping();
                        if (blnCheck_SaveMailMapping == true)
                        {
                            iRet = SaveMailMapping_Nucleus();
                            if (iRet != 1) { return; }
                        }
                    }


                    // A failed SetDataSet clears mbReturnValid and skips the steps below.
                    iRet = SetDataSet(ref sMsg);
                    if (iRet != 1) 
                    {
                        mbReturnValid = false ;
                        return;
                    }

                    // Applies the same status rule as the escalation rows to the form's oDr row:
                    // 'A' stays, and anything else becomes 'U'.
                    if (oDr["ROW_STATUS"].ToString().Trim() != "A")
                        oDr["ROW_STATUS"] = "U";

                    // bApplyClicked records that Apply succeeded, and oDsLCopy takes an
                    // independent copy of oDsCopy as it is now.
                    bApplyClicked = true ;
                    oDsLCopy = oDsCopy.Copy();


                    // Only when the form was opened from a team are the resource DataSets also
                    // snapshotted into their oDsL copies.
                    if (iFrom == iFROM_TEAM)
                    {
                        oDsLChkLst = oDsChkLst.Copy();
                        oDsLCustMailUsers = oDsCustMailUsers.Copy();
                        oDsLEscal = oDsEscal.Copy();
                        oDsLGroups = oDsGroups.Copy();
                        oDsLUsers = oDsUsers.Copy();
                        oDsLCCGroups = oDsCCGroups.Copy();
                        oDsLCCUsers = oDsCCUsers.Copy();
                    }
                    // Origin and response details are saved last, after SetDataSet has succeeded.
                    SaveOrginDetails();
                    SaveRsponseDetails();
                }
                else
                {
                    mbReturnValid = false;
                }
            }
            catch (Exception e)
            {
                mbReturnValid = false;
                try
                {
                    oTools.ErrorLog(e.ToString(), e.Message, "ApplyClicked", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }
        #endregion

        #region "TextBox Events - private void"

        /// <summary>
        /// When leaving the mail options tab without having applied, the user is asked whether to
        /// save first. Yes runs the mail Apply handler, and then navigation goes ahead whatever the
        /// answer.
        /// </summary>
        private void btnNext_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (bMailOptionsSelected)
                {
                    if (!bApply)
                    {
                        DialogResult result = MessageBox.Show("There may be unsaved changes. Save it?", oTools.ApplicationName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (result == DialogResult.Yes)
                        { btnApplyMail_Click(sender, e); } 
                    }
                    
                }
                // The flag is cleared before the tab changes, so the next navigation does not ask
                // again unless the mail options tab is selected again.
                bMailOptionsSelected = false;
                NextTab();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnNext_Click", this.Name, "Workflow");
                }
                catch 
                {
                }

            }
        }

        /// <summary>
        /// Mirrors btnNext_Click but moves to the previous tab.
        /// </summary>
        private void btnBack_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (bMailOptionsSelected)
                {
                    if (!bApply)
                    {
                        DialogResult result = MessageBox.Show("There may be unsaved changes. Save it?", oTools.ApplicationName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (result == DialogResult.Yes)
                        { btnApplyMail_Click(sender, e); } 
                    }

                }
                bMailOptionsSelected = false;
                PreviousTab();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnBack_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion

        #region "List Boxes Events - private void"

        /// <summary>
        /// Clicking a section picture clears the mail-options flag before switching, so the
        /// unsaved-changes prompt in Next and Back is not shown afterwards.
        /// </summary>
        private void picStageDet_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bMailOptionsSelected = false ;
                picStageDetClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "picStageDet_MouseClick", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void picRoutingRules_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bMailOptionsSelected = false ;
                picRoutingRulesClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "picRoutingRules_MouseClick", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void picStageRes_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bMailOptionsSelected = false;
                picStageResClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "picStageRes_MouseClick", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion

        #region "Form Events - private void"

        /// <summary>
        /// Sets up the dialog. It runs FormLoad, then reads the workflow name and the from-stage
        /// lists, fills the object and property pickers, loads origin and response grids, and
        /// finally initialises the CWEI manager. An exception at any step is logged and the
        /// remaining steps are skipped.
        /// </summary>
        private void frmNewStageProp_Load(System.Object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            string sErrMsg = string.Empty;

            try
            {

                // When iFrom is 0, the two mandatory-flag checkboxes are hidden.
                if (iFrom == 0)
                {
                    chkGenTransIsMand.Visible = false;
                    chkTimeLogMandatory.Visible = false;
                }

                FormLoad();

                rdbObjSch.Checked = false;
                rdbObjSch.Visible = false;

                GetWfNameDetails();
                SetFromStages();
                iRetVal = oWorkFlow.FillObjectCmbBoxForMailConfig(ref oDsObject, ref oDsProperties, ref sErrMsg);
                // A result below 1 from the mail-config fill only shows sErrMsg, and loading then
                // goes on to the origin data.
                if (iRetVal < 1)
                {
                    System.Windows.Forms.MessageBox.Show(sErrMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);	
                }
                else
                {
                    if (oDsObject != null && oDsObject.Tables.Count > 0 && oDsObject.Tables[0].Rows.Count > 0)
                    {
                       
                        // Rows with a null OBJECT_NAME are dropped by copying the filtered view to
                        // a new table, clearing the original, and merging the copy back. The first
                        // remaining row is then removed, so this needs at least one non-null row
                        // or RemoveAt throws.
                        oDsObject.Tables[0].DefaultView.RowFilter = "OBJECT_NAME IS NOT NULL";
                        DataTable dtObj = new DataTable();
                        dtObj = oDsObject.Tables[0].DefaultView.ToTable();
                        oDsObject.Tables[0].Clear();
                        oDsObject.Tables[0].Merge(dtObj);
                        oDsObject.Tables[0].Rows.RemoveAt(0);                         
                            

                        cboObject.DataSource = oDsObject.Tables[0].DefaultView;
                        cboObject.DisplayMember = "OBJECT_NAME";
                        cboObject.ValueMember = "OBJECT_TYPE";

                        // The exclusion combo is bound to its own copy of the objects table, so
                        // its current row is tracked apart from cboObject.
                        oDsObjectExcel = oDsObject.Copy();
                        cboObjectExcl.DataSource = oDsObjectExcel.Tables[0].DefaultView;
                        cboObjectExcl.DisplayMember = "OBJECT_NAME";
                        cboObjectExcl.ValueMember = "OBJECT_TYPE";

                        // Index 1 is the second remaining object, so this assignment throws if
                        // fewer than two rows are left.
                        cboObject.SelectedIndex = 1;                         

                    }
                    if (oDsProperties != null && oDsProperties.Tables.Count > 0 && oDsProperties.Tables[0].Rows.Count > 0)
                    {
                        cboProperties.DataSource = oDsProperties.Tables[0].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "OBJECT_NAME";

                        // Properties are copied for the exclusion combo for the same reason as the
                        // objects.
                        oDsPropertiesExcl = oDsProperties.Copy();
                        cboPropertiesExcl.DataSource = oDsPropertiesExcl.Tables[0].DefaultView;
                        cboPropertiesExcl.DisplayMember = "FIELD_DESCR";
                        cboPropertiesExcl.ValueMember = "OBJECT_NAME";
                    }
                }

                String[] SQl = new String[1];
                System.Data.DataSet DataSet = new DataSet();


                // Loads the origin data of the stage.
                SQl[0] = string.Format(@"*,SELECT ORIGIN,CASE WHEN ORIGIN=0 THEN 'CUSTOMER' ELSE
                    CASE WHEN ORIGIN=1 THEN 'VENDOR' ELSE 
                    CASE WHEN ORIGIN=2 THEN 'OTHER UNIT' ELSE 
                    CASE WHEN ORIGIN=3 THEN 'INTERNAL' ELSE 'Unknown' 
                    END END END END  AS ORIGIN_STR ,ORIGIN_CODE ,ORG.ORIGIN_NAME,
                    WTSD.WF_ORIGIN,WF_ORIGIN_TYPE,'O' AS ROW_STATUS
                    FROM WF_TEAM_STAGE_ORIGIN_DTLS WTSD
                    INNER JOIN ORIGIN ORG ON WTSD.WF_ORIGIN_TYPE=ORG.ORIGIN AND WTSD.WF_ORIGIN=ORG.ORIGIN_CODE 
                    WHERE WF_TEAM_ID={0} AND STAGE_ID={1}", iWfId, iStageId);

                iRetVal = oTools.GetData(oTools.Native, SQl, ref oDsOrgin, ref sErrMsg);
                // A negative result throws with sErrMsg, so the catch below logs it and the
                // response grid and CWEI setup do not run.
                if (iRetVal < 0) throw new System.ApplicationException(sErrMsg);
                if (oDsOrgin != null && oDsOrgin.Tables.Count > 0 && oDsOrgin.Tables[0].Rows.Count > 0)
                {
                    // The origin grid is bound only when the first row has both WF_ORIGIN_TYPE and
                    // WF_ORIGIN set; otherwise it keeps its previous data source.
                    if (oDsOrgin.Tables[0].Rows[0]["WF_ORIGIN_TYPE"].ToString() != "" && oDsOrgin.Tables[0].Rows[0]["WF_ORIGIN"].ToString() != "")
                    {
                        grdOrigin.DataSource = oDsOrgin.Tables[0].DefaultView;
                    }
                }
                    LoadResponseData();

               
                    Shared.CWEIManager oCWEIManager = null;
                    object m_oParent = null;
                    oCWEIManager = new Shared.CWEIManager(ref oTools);
                    m_oParent = this;
                    string m_sErr = string.Empty;

                    // The manager is given this module's name, the form name and the form itself.
                    // Any error text it returns in m_sErr is not checked here.
                    oCWEIManager.Initialise(Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref m_oParent, ref m_sErr);
                     

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmNewStageProp_Load ", "frmNewStageProp", " Workflow");
                }
                catch 
                {
                }
            }

        }

        /// <summary>
        /// Loads the responses set up for this team and stage into gridResponse. A failed query
        /// throws, and the grid is bound only when rows come back.
        /// </summary>
        private void LoadResponseData()
        {
            string[] sql = new string[1];
            string sErrMsg = string.Empty;

            sql[0] = string.Format(@"*,select WTSR.RESPONSE_ID as RESPONSE_ID,RESPONSE_CODE,RESPONSE from WF_TEAM_STAGE_RESPONSE_DET WTSR
			                                    inner join RESPONSE_MASTER Resp on WTSR.RESPONSE_ID=Resp.RESPONSE_ID
			                                    where WF_TEAM_ID={0} and STAGE_ID={1} ", iWfId, iStageId);


            if (oTools.GetData(oTools.Native, sql, ref oDsResponse, ref sErrMsg) < 0) throw new System.ApplicationException(sErrMsg);

            if (oDsResponse != null && oDsResponse.Tables.Count > 0 && oDsResponse.Tables[0].Rows.Count > 0)
            {
                gridResponse.DataSource = oDsResponse.Tables[0].DefaultView;
            }
        }

        /// <summary>
        /// Reads the workflow name for iWfTeamId into sWfName. On a failed query, no rows, or an
        /// exception, sWfName keeps its previous value and nothing is reported.
        /// </summary>
        private void GetWfNameDetails()
        {
            try
            {
                int ireturn = -1;
                string[] omSql = new string[1];
                string oErrMsg = string.Empty;
                DataSet oWftmDs = new DataSet();

                omSql[0] = "*,SELECT WM.WF_NAME FROM WF_MST WM INNER JOIN WF_TEAM_MST WT ON WM.WF_ID=WT.WF_ID WHERE WT.WF_TEAM_ID = " + iWfTeamId;

                ireturn = oTools.GetData(oTools.Native, omSql, ref oWftmDs, ref oErrMsg);

                if (ireturn == 1 && oWftmDs.Tables.Count > 0 && oWftmDs.Tables[0].Rows.Count > 0)
                {
                    sWfName = oWftmDs.Tables[0].Rows[0]["WF_NAME"].ToString();
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the stage selectors from two queries. The first lists the stages that link into
        /// this stage, headed by an 'Any' row with id -1. The second lists the team's other stages,
        /// headed by an 'All' row with id -1. Errors are ignored.
        /// </summary>
        private void SetFromStages()
        {
            try
            {
                string[] SQLs = new string[2];
                DataSet DSs = new DataSet();
                int iRetVals = -1;
                string sErrMsgs = string.Empty;
                SQLs[0] = string.Format(@"*,SELECT -1 STAGE_ID,'Any' STAGE_NAME
                                        UNION ALL
                                        SELECT WTS.STAGE_ID,WTS.STAGE_NAME FROM WF_TEAM_STAGE_DET WTS
                                        INNER  JOIN WF_TEAM_LINK_DET WTL ON WTS.STAGE_ID=WTL.SOURCE_STAGE_ID AND WTS.WF_TEAM_ID=WTL.WF_TEAM_ID
                                        WHERE WTS.WF_TEAM_ID=" + iWfTeamId + "AND WTL.DESTINATION_STAGE_ID=" + iStageId);
                SQLs[1] = string.Format(@"*,SELECT -1 STAGE_ID,'All' STAGE_NAME
                                        UNION ALL
                                        SELECT WTS.STAGE_ID,WTS.STAGE_NAME FROM WF_TEAM_STAGE_DET WTS                                        
                                        WHERE WTS.WF_TEAM_ID=" + iWfTeamId+"AND WTS.STAGE_ID<>"+iStageId);

                iRetVals = oTools.GetData(oTools.Native, SQLs, ref DSs, ref sErrMsgs);

                if (iRetVals == 1 && DSs!=null && DSs.Tables.Count > 0 && DSs.Tables[0].Rows.Count > 0)
                {
                    cboStage.DisplayMember = "STAGE_NAME";
                    cboStage.ValueMember = "STAGE_ID";
                    cboStage.DataSource = DSs.Tables[0];
                    // A single row means only the 'Any' entry came back, so the combo is disabled.
                    if (DSs.Tables[0].Rows.Count == 1)  cboStage.Enabled = false ;


                    // The value selected right after binding is stored in iSelectedValue; with
                    // 'Any' first this is -1.
                    iSelectedValue = Convert.ToInt32(cboStage.SelectedValue);
          
                }


                if (iRetVals == 1 && DSs != null && DSs.Tables.Count > 1 && DSs.Tables[1].Rows.Count > 0)
                {
                    cmbMultiDefaultFromStageUsers.Properties.DisplayMember = "STAGE_NAME";
                    cmbMultiDefaultFromStageUsers.Properties.ValueMember = "STAGE_ID";
                    cmbMultiDefaultFromStageUsers.Properties.DataSource = DSs.Tables[1];
                    cmbMultiDefaultFromStageUsers.RefreshEditValue();

                    // As above, when only the 'All' entry is present, the multi-select is
                    // disabled.
                    if (DSs.Tables[1].Rows.Count == 1) cmbMultiDefaultFromStageUsers.Enabled = false;

                    if (sSelectedDefaultStageValue.Length > 0)
                    {

                        // sSelectedDefaultStageValue holds comma-separated stage ids, and each id
                        // checks the first item with the same value. For example, "3,7" checks
                        // stages 3 and 7, and ids that match no item are skipped.
                        object[] strsplit = sSelectedDefaultStageValue.Split(',');
                        for (int i = 0; i < strsplit.Length; i++)
                        {
                            for (int j = 0; j < cmbMultiDefaultFromStageUsers.Properties.Items.Count; j++)
                            {
                                if (cmbMultiDefaultFromStageUsers.Properties.Items[j].Value.ToString() == strsplit[i].ToString())
                                {
                                    cmbMultiDefaultFromStageUsers.Properties.Items[j].CheckState = CheckState.Checked;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no stored selection, the default becomes "-1", which checks the
                        // 'All' entry. The field keeps that value afterwards.
                        sSelectedDefaultStageValue = "-1";
                        object[] strsplit = sSelectedDefaultStageValue.Split(',');
                        for (int i = 0; i < strsplit.Length; i++)
                        {
                            for (int j = 0; j < cmbMultiDefaultFromStageUsers.Properties.Items.Count; j++)
                            {
                                if (cmbMultiDefaultFromStageUsers.Properties.Items[j].Value.ToString() == strsplit[i].ToString())
                                {
                                    cmbMultiDefaultFromStageUsers.Properties.Items[j].CheckState = CheckState.Checked;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region "Button Events - private void"

        /// <summary>
        /// Like every button handler in this region, it delegates to a worker method and only logs
        /// exceptions, so a failure leaves the dialog open with no message.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                CancelClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCancel_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                OkClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void btnStageUsers_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                StageUsersClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnStageUsers_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void btnGroup_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Passes false to GroupClick.
                GroupClick(false);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnGroup_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void btnCheckList_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                CheckListClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCheckList_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void btnEscal_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                EscalClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnEscal_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion

        #region "option_buttons Events - private void"

        /// <summary>
        /// Option-button handlers delegate in the same way; the non-conditional worker is
        /// optNonCondClick above.
        /// </summary>
        private void optCond_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                optCondClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "optCond_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        private void optNonCond_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                optNonCondClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "optNonCond_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion

        #region "Command_buttons Events - private void"

        /// <summary>
        /// Delegates to CustMailUsersClick, which handles its own errors. This catch only sees
        /// failures from outside that method's try block.
        /// </summary>
        private void btnCustMailUsers_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                CustMailUsersClick();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCustMailUsers_Click", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion

        #region "SSTreeCtrl Events - private void"

        /// <summary>
        /// Copies the escalation grid's edits back into the escalation table when the grid is
        /// validated. e.Cancel is never set, so focus always moves on even if EscalationValidate
        /// logged an error.
        /// </summary>
        private void xtlEscalation_Validating(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                EscalationValidate();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "xtlEscalation_Validating", this.Name, "Workflow");
                }
                catch 
                {
                }
            }
        }

        #endregion
    }
}
