/*
 * Loads the stage-properties form in a fixed sequence. FormLoad finds the stage's row in the
 * copied workflow data, fetches the user-accessibility settings and the list of stage responses,
 * and enables or disables controls by edit rights and by where the form was opened from; then it
 * calls SetFields. SetFields copies the row's columns into the controls and writes its access
 * flags into the accessibility table; on the team path it also prepares the escalation mail editor
 * and the grids, and it returns 1 or -1. IdentifyParallelStage fills a caller-owned DataSet with
 * the team link rows that start from this stage, and SetFields counts them. The methods share form
 * fields (oDr, oDsUsrAcsblty, iWfTeamId, iFrom), so FormLoad must set them before SetFields reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Shared;

using ShowMessageBox = System.Windows.Forms.MessageBox;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {

        #region ../Public & Private procedures
        /// <summary>
        /// FormLoad runs its steps in order: row lookup, accessibility and response queries,
        /// enabling by edit rights and by caller, SetFields, then a lock-down. The lock-down is
        /// keyed on btnOK.Enabled, so btnOK.Enabled acts as the form's single "editable" flag at
        /// the end. Any step that switches it off makes the final block freeze the rest of the
        /// form.
        /// </summary>
        private void FormLoad()
        {
            DataSet oDs = new DataSet();
            string sErr = "";

            string[] SSQL = new string[1];
            int iRet = 1;

            // The stage row is looked up only when a workflow id is set. With iWfId of 0 or less,
            // oDr keeps whatever value it already had, and SetFields fills the controls from that.
            if (iWfId > 0)
            {
                // Rows.Find matches these values against the table's primary key, so oDsCopy's
                // first table needs a two-column key in the order workflow id, stage id. With no
                // match it returns null, and SetFields then leaves the controls unfilled.
                object[] keys = new object[2];
                keys[0] = iWfId;
                keys[1] = iStageId;
                oDr = null;
                oDr = oDsCopy.Tables[0].Rows.Find(keys);
            }


            // Each query is passed as the single element of SSQL; the same array is reused for the
            // later response query.
            SSQL[0] = "*," +
                     "Select PROPERTY_ID,PROPERTY_NAME,ALLOW,MANDATORY,PROPERTY_NAME_ES,PROPERTY_NAME_ZH_CN,PROPERTY_NAME_JA,\r\n                       "
                        + "PROPERTY_NAME_DE,PROPERTY_NAME_PT,PROPERTY_NAME_RU,PROPERTY_NAME_FR,PROPERTY_NAME_HI from USER_ACCESSIBILTY";
            iRet = oTools.GetData(oTools.Native, SSQL, ref oDsUsrAcsblty, ref sErr);

            // Later lookups use the name USERACCESSIBILITY, and the table gets that name here only
            // when the query returned at least one row.
            if (oDsUsrAcsblty != null && oDsUsrAcsblty.Tables.Count > 0 && oDsUsrAcsblty.Tables[0].Rows.Count > 0)
                oDsUsrAcsblty.Tables[0].TableName = "USERACCESSIBILITY";

            // The responsibility picture's own back color is kept in colPicDefBacColor before the
            // detail strip is recolored to match the icon label.
            colPicDefBacColor = picStageRes.BackColor;
            picStageDet.BackColor = lblIconBackColor.BackColor;
            panStageDet.BackColor = lblIconBackColor.BackColor;
            lblStageDet.BackColor = lblIconBackColor.BackColor;

            tabStageProp.TabIndex = 0;
            btnBack.Enabled = false;

            // Without BOM integration, the BOM row is removed from the accessibility table, so
            // SetFields must not write to it; SetFields checks the same IntegrateBOM flag before
            // doing so. Select(...)[0] throws IndexOutOfRangeException if no BOM row exists, and
            // this step runs outside any try.
            if (oTools.IntegrateBOM == 0)
            {
                oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Rows.Remove(oDsUsrAcsblty.Tables["UserAccessibility"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.BOM + "'")[0]);
                // AcceptChanges marks every remaining row of the data set Unchanged, so the
                // removal does not appear as a pending edit.
                oDsUsrAcsblty.AcceptChanges();
            }

            // Both branches set the same seven controls, so their state follows bEditable on every
            // load rather than the designer defaults.
            if (!bEditable)
            {
                btnOK.Enabled = false;
                btnApply.Enabled = false;
                btnApplyMail.Enabled = false;
                btnRemove.Enabled = false;
                lnkAssignDList.Enabled = false;
                cmbDefaultFromStage.Enabled = false;
                cmbMultiDefaultFromStageUsers.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
                btnApply.Enabled = true;
                btnApplyMail.Enabled = true;
                btnRemove.Enabled = true;
                lnkAssignDList.Enabled = true;
                cmbDefaultFromStage.Enabled = true;
                cmbMultiDefaultFromStageUsers.Enabled = true;
            }

            // Opened from the workflow design, the stage's lists and mail texts are read-only, and
            // the responsibility, mail-option and notification panels are hidden.
            if (iFrom == iFROM_DESIGN)
            {
                // When a row was found, iWfId is replaced by the row's WF_ID; an empty value makes
                // Convert.ToInt32 throw FormatException here, outside any try.
                if (oDr != null)
                    iWfId = Convert.ToInt32(oDr["WF_ID"].ToString().Trim());
                xtlCheckList.OptionsBehavior.Editable = false;
                btnCheckList.Enabled = false;

                xtlCheckList.OptionsBehavior.Editable = false;
                btnEscal.Enabled = false;

                xtlResource.OptionsBehavior.Editable = false;
                btnStageUsers.Enabled = false;

                xtlGroups.OptionsBehavior.Editable = false;
                btnGroup.Enabled = false;

                txtMessage.ReadOnly = true;
                txtSubject.ReadOnly = true;

                xtlCustMailRes.OptionsBehavior.Editable = false;
                btnCustMailUsers.Enabled = false;

                btnCustMailGroup.Enabled = false;

                panMailOpt.Visible = false;
                panStageRes.Visible = false;
                panNotCal.Visible = false;

                picStageRes.Visible = false;
                pictEscalations.Visible = false;
                lblStageRes.Visible = false;

                //Bug 65892:Turn off editable for stage notification recipient options

                xtlCCRes.OptionsBehavior.Editable = false;
                btnCCRes.Enabled = false;

                xtlCCGroup.OptionsBehavior.Editable = false;
                btnCCGroup.Enabled = false;
            }

            // Opened from a team, the stage type and conditional options are fixed. iWfTeamId must
            // be taken from the row here, before SetFields, because IdentifyParallelStage builds
            // its query from it.
            if (iFrom == iFROM_TEAM)
            {
                if (oDr != null)
                    iWfTeamId = Convert.ToInt32(oDr["WF_TEAM_ID"].ToString().Trim());
                optStart.Enabled = false;
                optOrdinary.Enabled = false;
                optRelease.Enabled = false;
                optExternal.Enabled = false;
                optTrans.Enabled = false;
                optNonCond.Enabled = false;
                optCond.Enabled = false;
            }

            #region  ---   Get Stage Responses and Load to Combos   --

            try
            {

                // Localization runs inside the try, so a failure there also takes the catch path
                // below.
                oTools.Localize(this, Enumerators.FormID.NewStage);

                SSQL[0] = "*," +
                "Select RESPONSE,ACC_REJ_MORE from WF_RESPONSE";
                // The response list goes into the local oDs, not into oDsUsrAcsblty; it is used
                // only to fill the three combos.
                iRet = oTools.GetData(oTools.Native, SSQL, ref oDs, ref sErr);

                if (iRet == 1)
                {
                    // The loop variable oDr hides the stage-row field inside this loop; here it is
                    // a row of WF_RESPONSE.
                    foreach (DataRow oDr in oDs.Tables[0].Rows)
                    {
                        // Each response goes to one combo by its ACC_REJ_MORE code: "0" accepted,
                        // "1" rejected, "2" more info; any other code is skipped. For example, a
                        // row with RESPONSE " Approved " and code "0" adds "Approved" to
                        // cboAccepted.
                        switch (oDr["ACC_REJ_MORE"].ToString().Trim())
                        {

                            case "0":  //ACCEPTED
                                this.cboAccepted.Items.Add(oDr["RESPONSE"].ToString().Trim());
                                break;
                            case "1": //REJECTED
                                this.cboRejected.Items.Add(oDr["RESPONSE"].ToString().Trim());
                                break;
                            case "2": //MOREINFO 
                                this.cboMoreInfo.Items.Add(oDr["RESPONSE"].ToString().Trim());
                                break;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                btnOK.Enabled = false;
                btnApply.Enabled = false;
                ShowMessage(ex.Message);
                try
                {
                    // Logging has its own empty catch so a logging failure cannot replace the
                    // message already shown.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
                // An exception switches OK and Apply off and returns before SetFields, so the stage
                // values are never loaded and the lock-down block below does not run.
                return;
            }

            // A failed response query can leave the combos empty. OK and Apply are switched off
            // but the load goes on, and the lock-down block below then freezes the form.
            if (iRet != 1) // Failure.
            {
                btnOK.Enabled = false;
                btnApply.Enabled = false;
            }
            #endregion

            // SetFields normalizes its result to 1 or -1, so the test below disables saving only
            // when SetFields ended in its catch.
            iRet = SetFields(ref sErr);

            //Bug 59705: User can not save current stage setting if return value from SetFields() is 0 with one warning (no stage responses mapped to the workflow)
            //Before modification, btnOK and btnApply are grayed out as long as any warning occured.
            if (iRet != 1) // Failure or warnning.
            {
                btnOK.Enabled = false;
                btnApply.Enabled = false;
            }

            // This must follow SetFields, which sets chkDefaultMail from the row. It overrides the
            // bEditable setting made earlier, and the lock-down block below switches the combo off
            // again whenever OK is disabled.
            if (chkDefaultMail.Checked)
            {
                cmbMultiDefaultFromStageUsers.Enabled = true;
            }
            else
            {
                cmbMultiDefaultFromStageUsers.Enabled = false;
            }

            // OK is disabled when the form is not editable, when the response query failed, or
            // when SetFields failed; any of these freezes the inputs on every tab. Some controls
            // are set twice in this block, both times to the same value.
            if (btnOK.Enabled == false)
            {
                this.txtStageName.ReadOnly = true;

                //front  Tab
                this.cboAccepted.Enabled = false;
                this.cboMoreInfo.Enabled = false;
                this.cboRejected.Enabled = false;
                this.chkDefaultMail.Enabled = false;
                this.chkGenTransIsMand.Enabled = false;
                this.chkTimeLogMandatory.Enabled = false;
                this.chkPhysicalFileMandatory.Enabled = false;
                this.chkAppStatusCodeMandatory.Enabled = false;
                this.nudLeadTime.Enabled = false;
                this.nudWeightage.Enabled = false;
                this.cmbDefaultFromStage.Enabled = false;
                this.cmbMultiDefaultFromStageUsers.Enabled = false;
                this.nudAlertsHrs.Enabled = false;
                this.nudAlertsHrsAfter.Enabled = false;
                this.optStart.Enabled = false;
                this.optOrdinary.Enabled = false;
                this.optRelease.Enabled = false;
                this.optExternal.Enabled = false;
                this.optTrans.Enabled = false;
                this.chkReceiptStage.Enabled = false;
                this.chkSingleResourceStageClose.Enabled = false;
                this.chkEnforceSequencing.Enabled = false;


                //Tab Notations
                this.grdOrigin.Enabled = false;
                this.btnOriginDetails.Enabled = false;
                this.btnRemoveOrigin.Enabled = false;
                this.gridResponse.Enabled = false;
                this.btnResponseDetails.Enabled = false;
                this.btnRemoveResponse.Enabled = false;
                this.chkStallWFOldRefDoc.Enabled = false;

                //Tab StageUsers
                this.cboParallell.Enabled = false;
                this.cboAllUsers.Enabled = false;

                this.chkDefaultMail.Enabled = false;
                this.chkGenTransIsMand.Enabled = false;

                //Dont Change Assign Mail Response Status
                this.optNonCond.Enabled = false;
                this.optCond.Enabled = false;
                this.cboAccepted.Enabled = false;
                this.cboRejected.Enabled = false;
                this.cboMoreInfo.Enabled = false;

                //Tab - Custom Mail initiation

                this.btnCustMailUsers.Enabled = false;
                this.btnCustMailGroup.Enabled = false;

                //Tab - Schedule Options

                this.btnExclMailGroup.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnInsertExcl.Enabled = false;
                this.btnEscal.Enabled = false;
                this.btnGroup.Enabled = false;
                this.btnStageUsers.Enabled = false;
                this.btnCheckList.Enabled = false;
                this.txtSubject.ReadOnly = true;
                this.txtMessage.ReadOnly = true;
                this.txtSubjectExcl.ReadOnly = true;
                this.txtMessageExcl.ReadOnly = true;
                this.txtStageName4.ReadOnly = true;
                this.xtlCheckList.OptionsBehavior.Editable = false;
                this.xtlCustMailRes.OptionsBehavior.Editable = false;
                this.xtlGroups.OptionsBehavior.Editable = false;
                this.xtlResource.OptionsBehavior.Editable = false;
                this.xtlEscalation.OptionsBehavior.Editable = false;
                this.xtlExclMailGroup.OptionsBehavior.Editable = false;

                //Bug 65892:Turn off editable for stage notification recipient options

                xtlCCRes.OptionsBehavior.Editable = false;
                btnCCRes.Enabled = false;

                xtlCCGroup.OptionsBehavior.Editable = false;
                btnCCGroup.Enabled = false;

                this.chkCloseRoutingAuto.Enabled = false;  // Bug 77077: 	Stage on deliverable workflow- need to disable field : close routing automatically                               
                                                           //              stage properties- intimation options-when escalation is reached, have the deliverable workflow automatically update toclosed status             
                this.chkPlanFinishDate.Enabled = false; // PWR-64124 : Stage properties - allow plan finish date to be overridden

                // PWR75417-c58b02b70 : Auto Alert
                this.chkSendAlerts.Enabled = false;
                this.chkSendAlertAfter.Enabled = false;
                this.nudAlertsHrs.Enabled = false;
                this.nudAlertsHrsAfter.Enabled = false;
                this.lblAlert1.Enabled = false;
                this.chkIsRecurring.Enabled = false;


            }
            else if (oDr != null && Convert.ToInt32(oDr["APPROVAL_OF_STAGE"].ToString()) != 2)
            {
                this.xtlGroups.OptionsBehavior.Editable = false;
                this.xtlResource.OptionsBehavior.Editable = false;
            }
            // These three steps run on every load that reaches this point: the transmittal option
            // cannot be picked by hand, the second stage-name box is display only, and focus
            // starts on the stage name.
            this.optTrans.Enabled = false;
            this.txtStageName4.ReadOnly = true;
            this.txtStageName.Focus();

        }

        /// <summary>
        /// SetFields copies the stage row held in oDr into the controls and the accessibility
        /// table. With oDr null it changes nothing and returns 1. An exception stops the copy at
        /// the failing column, puts the message in rsErr and returns -1, so controls after that
        /// column keep their earlier state.
        /// </summary>
        private int SetFields(ref string rsErr)
        {
            int iRet = 1;
            string[] SSQL = new string[1];
            DataSet oDs = new DataSet();
            String sErr = String.Empty;
            try
            {
                if (oDr != null)
                {
                    this.txtStageName.Text = oDr["STAGE_NAME"].ToString().Trim();

                    // Convert.ToInt32 on a trimmed string throws FormatException for an empty or
                    // non-numeric value, which sends the method to its catch; this holds for every
                    // switch below that converts this way. Values other than the listed cases
                    // leave the controls as they are.
                    switch (Convert.ToInt32(oDr["IS_COND"].ToString().Trim()))
                    {
                        case 0: //NonCond 
                            this.optNonCond.Checked = true;
                            // A non-conditional stage uses only the accepted response, so the
                            // rejected and more-info combos are disabled.
                            this.cboRejected.Enabled = false;
                            this.cboMoreInfo.Enabled = false;
                            break;
                        case 1: //Cond
                            this.optCond.Checked = true;
                            this.chkCloseRoutingAuto.Enabled = false;  // Bug 77077 - 	Stage on deliverable workflow- need to disable field : close routing automatically
                                                                       //    stage properties- intimation options-when escalation is reached, have the deliverable workflow automatically update toclosed status
                            break;


                    }

                    // The stage type also decides whether automatic routing close can be set. Only
                    // External enables it, and Transmittal and Release disable it. Ordinary and
                    // Start disable it only when more than one team link starts from this stage.
                    switch (Convert.ToInt32(oDr["STAGE_TYPE"].ToString().Trim()))
                    {
                        case (int)Enumerators.StageType.Ordinary: //Ordinary
                            this.optOrdinary.Checked = true;

                            // IdentifyParallelStage fills oDs with the team link rows whose source
                            // is this stage. Example: a stage linked to two next stages gives two
                            // rows, 2 > 1, so the auto-close box is disabled; a single row leaves
                            // the box as it was.
                            IdentifyParallelStage(SSQL, ref oDs, ref sErr);
                            // The Tables.Count check covers a failed query, since
                            // IdentifyParallelStage swallows errors and oDs may still be the empty
                            // data set created above.
                            if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 1) // Orijins
                            {
                                this.chkCloseRoutingAuto.Enabled = false;
                            }

                            break;
                        case (int)Enumerators.StageType.Start: //Start
                            this.optStart.Checked = true;

                            IdentifyParallelStage(SSQL, ref oDs, ref sErr);
                            if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 1) // Orijins
                            {
                                this.chkCloseRoutingAuto.Enabled = false;
                            }
                            break;
                        case (int)Enumerators.StageType.Transmittal: //Transmittal
                            this.optTrans.Checked = true;
                            this.chkCloseRoutingAuto.Enabled = false;
                            // Disabling this box matters later: the APP_STAT_CODE_MANDATORY step
                            // checks the box only when it is enabled, so a transmittal stage never
                            // shows it checked.
                            this.chkAppStatusCodeMandatory.Enabled = false;
                            break;
                        case (int)Enumerators.StageType.External: //External Approval
                            this.optExternal.Checked = true;
                            this.chkCloseRoutingAuto.Enabled = true;
                            break;
                        case (int)Enumerators.StageType.Release: //Release
                            this.optRelease.Checked = true;
                            this.chkCloseRoutingAuto.Enabled = false;
                            break;

                    }

                    // An empty response name falls back to a localized default caption; the
                    // rejected and more-info combos follow the same rule with their own keys.
                    if (oDr["ACCEPTED"].ToString().Trim() == "")
                    {
                        this.cboAccepted.Text = WMsg.MsgManager.GetCaptions("M_8410");
                    }
                    else
                    {
                        this.cboAccepted.Text = oDr["ACCEPTED"].ToString().Trim();
                    }
                    if (oDr["REJECTED"].ToString().Trim() == "")
                    {
                        this.cboRejected.Text = WMsg.MsgManager.GetCaptions("M_8411");
                    }
                    else
                    {
                        this.cboRejected.Text = oDr["REJECTED"].ToString().Trim();
                    }
                    if (oDr["MOREINFO"].ToString().Trim() == "")
                    {
                        this.cboMoreInfo.Text = WMsg.MsgManager.GetCaptions("M_8412");
                    }
                    else
                    {
                        this.cboMoreInfo.Text = oDr["MOREINFO"].ToString().Trim();
                    }

                    // An empty lead time maps to 0. Otherwise the trimmed text must parse as a
                    // decimal, or the method ends with -1.
                    if (oDr["TIME_ALLOT"].ToString().Trim() == "")
                    {
                        nudLeadTime.Value = 0.00M;
                    }

                    if (oDr["TIME_ALLOT"].ToString().Trim() != "")
                    {
                        nudLeadTime.Value = Convert.ToDecimal(oDr["TIME_ALLOT"].ToString().Trim());
                    }

                    // An empty value sets the spinner to 0 but leaves the check box and its
                    // enabled state untouched; a stored value decides both. Example: "3" gives 3
                    // and a checked box, while "0" gives an unchecked box and a disabled spinner.
                    if (oDr["ALERT_DAYS_BEFORE_PLAN_FINISH"].ToString().Trim() == "") //PWR75417-c58b02b70 : Auto Alert
                    {
                        nudAlertsHrs.Value = 0.00M;

                    }
                    if (oDr["ALERT_DAYS_BEFORE_PLAN_FINISH"].ToString().Trim() != "") //PWR75417-c58b02b70 : Auto Alert
                             {
                        this.nudAlertsHrs.Value = Convert.ToDecimal(oDr["ALERT_DAYS_BEFORE_PLAN_FINISH"].ToString().Trim());
                        if (this.nudAlertsHrs.Value > 0.00M)
                            this.chkSendAlerts.Checked = true;
                        else
                        {
                            this.chkSendAlerts.Checked = false;
                            this.nudAlertsHrs.Enabled = false;
                        }
                    }                    

                    // The after-finish alert follows the same rules as the before-finish alert
                    // above, and it also carries the recurring flag inside its non-empty branch.
                    if (oDr["ALERT_DAYS_AFTER_PLAN_FINISH"].ToString().Trim() == "") //PWR75417-c58b02b70 : Auto Alert
                    {
                        nudAlertsHrsAfter.Value = 0.00M;
                    }
                    if (oDr["ALERT_DAYS_AFTER_PLAN_FINISH"].ToString().Trim() != "") //PWR75417-c58b02b70 : Auto Alert
                    {
                        this.nudAlertsHrsAfter.Value = Convert.ToDecimal(oDr["ALERT_DAYS_AFTER_PLAN_FINISH"].ToString().Trim());
                        if (this.nudAlertsHrsAfter.Value > 0.00M)
                            this.chkSendAlertAfter.Checked = true;
                        else
                        {
                            this.chkSendAlertAfter.Checked = false;
                            this.nudAlertsHrsAfter.Enabled = false;
                        }

                        // PWR75417-c58b02b70 : Auto Alert - Recurring
                        int iTmp = -1;
                        // int.TryParse sets iTmp to 0 when parsing fails, so the -1 start value
                        // never reaches the test, and an empty or non-numeric value unchecks the
                        // box. The flag is read only when ALERT_DAYS_AFTER_PLAN_FINISH is not
                        // empty.
                        int.TryParse(oDr["RECURRING_ALERT_REQD_AFTER_PLAN_FINISH"].ToString(), out iTmp);
                        if (iTmp > 0)
                            this.chkIsRecurring.Checked = true;
                        else
                            this.chkIsRecurring.Checked = false;
                    }



                    if (oDr["PERCENT_COMP"].ToString().Trim() == "")
                    {
                        nudWeightage.Value = 0;
                    }
                    if (oDr["PERCENT_COMP"].ToString().Trim() != "")
                    {
                        // Convert.ToInt32 on a decimal rounds half to even before the value is
                        // stored: "45.5" gives 46, "44.5" gives 44, and "44.6" gives 45.
                        this.nudWeightage.Value = (decimal)Convert.ToInt32(Convert.ToDecimal(oDr["PERCENT_COMP"].ToString().Trim()));
                    }

                    // The SEQUENCED choice is offered only for External and Ordinary stages. The
                    // Contains check keeps it from being added twice if the fields are set again.
                    if (optExternal.Checked ==true || optOrdinary.Checked == true)
                    {
                        if (!cboAllUsers.Items.Contains("SEQUENCED"))
                        {
                          cboAllUsers.Items.Add("SEQUENCED");
                        }
                    }

                    // Captions come from the message manager by key. Stage approval maps codes 0,
                    // 1 and 2, while parallel approval maps only 0 and 1. The else-if at the end
                    // of FormLoad reads the same APPROVAL_OF_STAGE column to decide whether the
                    // resource lists stay editable.
                    switch (Convert.ToInt32(oDr["APPROVAL_OF_STAGE"].ToString().Trim()))
                    {
                        case 0: //Advisory
                            this.cboAllUsers.Text = WMsg.MsgManager.GetCaptions("M_8440");
                            break;
                        case 1: //Mandatory
                            this.cboAllUsers.Text = WMsg.MsgManager.GetCaptions("M_8441");
                            break;
                        case 2: //PWR-57137
                            this.cboAllUsers.Text = WMsg.MsgManager.GetCaptions("M_8442");
                            break;

                    }
                    switch (Convert.ToInt32(oDr["APPROVAL_OF_PARALLEL_STAGES"].ToString().Trim()))
                    {

                        case 0: //Advisory
                            this.cboParallell.Text = WMsg.MsgManager.GetCaptions("M_8440");
                            break;
                        case 1: //Mandatory
                            this.cboParallell.Text = WMsg.MsgManager.GetCaptions("M_8441");
                            break;

                    }

                    switch (Convert.ToInt32(oDr["DEF_MAIL_INTIMATE"].ToString().Trim()))
                    {
                        case 0:
                            this.chkDefaultMail.Checked = false;
                            break;
                        case 1:
                            this.chkDefaultMail.Checked = true;
                            break;

                    }

                    // Length > 0 skips a null column, because DBNull's text is empty. Any other
                    // value except 1, including text that fails to parse, unchecks the box.
                    if (oDr["CAN_OVERRIDE_PLAN_DATE"].ToString().Length > 0)
                    {
                        int iTmp = 0;
                        int.TryParse(oDr["CAN_OVERRIDE_PLAN_DATE"].ToString(), out iTmp);
                        if (iTmp == 1)
                            this.chkPlanFinishDate.Checked = true;
                        else
                            this.chkPlanFinishDate.Checked = false;
                    }

                    // Each Columns.Contains guard lets the row come from a table without that
                    // column; the control then keeps its current state.
                    if (oDr.Table.Columns.Contains("GENERAL_TRANS_MANDATORY")) // PWR56743
                    {
                        switch (Convert.ToInt32(oDr["GENERAL_TRANS_MANDATORY"].ToString().Trim()))
                        {
                            case 0:
                                this.chkGenTransIsMand.Checked = false;
                                break;
                            case 1:
                                this.chkGenTransIsMand.Checked = true;
                                break;

                        }

                    }
                    if (oDr.Table.Columns.Contains("TIME_LOG_ENTRY_MANDATORY"))
                    {
                        switch (Convert.ToInt32(oDr["TIME_LOG_ENTRY_MANDATORY"].ToString().Trim()))
                        {
                            case 0:
                                this.chkTimeLogMandatory.Checked = false;
                                break;
                            case 1:
                                this.chkTimeLogMandatory.Checked = true;
                                break;

                        }

                    }

                    if (oDr.Table.Columns.Contains("AUTO_ROUTE")) //PWR50248
                    {
                        switch (Convert.ToInt32(oDr["AUTO_ROUTE"].ToString().Trim()))
                        {
                            case 0:
                                this.chkCloseRoutingAuto.Checked = false;
                                break;
                            case 1:
                                this.chkCloseRoutingAuto.Checked = true;
                                break;

                        }
                    }



                    // Receipt stage is checked only when the column is exactly 1. The box is
                    // enabled only for non-Ordinary stages, and the else branch leaves its enabled
                    // state untouched.
                    if (oDr["RECEIPT_STAGE"].ToString() != string.Empty &&
                        Convert.ToInt32(oDr["RECEIPT_STAGE"].ToString()) == 1)
                    {
                        this.chkReceiptStage.Checked = true;
                        if (!optOrdinary.Checked)
                        {
                            chkReceiptStage.Enabled = true;
                        }
                    }
                    else
                        this.chkReceiptStage.Checked = false;

                    // An empty column unchecks the box without converting; a non-numeric value
                    // throws and ends the method with -1.
                    if (oDr["SINGLE_STAGE_CLOSE"].ToString() != string.Empty &&
                        Convert.ToInt32(oDr["SINGLE_STAGE_CLOSE"].ToString()) == 1)
                    {
                        this.chkSingleResourceStageClose.Checked = true;
                    }
                    else
                    {
                        this.chkSingleResourceStageClose.Checked = false;
                    }

                    if (oDr.Table.Columns.Contains("ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"))
                    {
                        if (oDr["ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"].ToString() != string.Empty &&
                         Convert.ToInt32(oDr["ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"].ToString()) == 1)
                        {
                            this.chkEnforceSequencing.Checked = true;
                        }
                        else
                        {
                            this.chkEnforceSequencing.Checked = false;
                        }
                    }


                    if (oDr.Table.Columns.Contains("BLOCK_PROGRESS_IF_REF_DOC_REVISED"))
                    {
                        // TryParse leaves 0 for empty or unreadable text, so only a stored 1
                        // checks the box.
                        int iTmp = -1;
                        int.TryParse(oDr["BLOCK_PROGRESS_IF_REF_DOC_REVISED"].ToString(), out iTmp);
                        if (iTmp == 1)
                        {
                            this.chkStallWFOldRefDoc.Checked = true;
                        }
                        else
                        {
                            this.chkStallWFOldRefDoc.Checked = false;
                        }
                    }

                    // Each line copies a stage-row flag into the ALLOW or MANDATORY column of the
                    // accessibility row whose PROPERTY_ID matches the enum value; the value is
                    // compared as a quoted string in the Select filter. Select(...)[0] throws when
                    // no such row exists, which ends the method with -1 and leaves the remaining
                    // flags unset.
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Specter + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_SPECTER"];

                    // The BOM row exists only with BOM integration, because FormLoad removed it
                    // otherwise, so this write is guarded by the same flag.
                    if (oTools.IntegrateBOM != 0)
                        this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.BOM + "'")[0]["ALLOW"] = this.oDr["USR_ACCESS"];

                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.CommentMarkUp + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_COMMENT_MARKUP"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Attachment + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_ATTACHMENT"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.SquadCheck + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_SQUADCHECK"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.ViewDoc + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_VIEW_DOC"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.CheckIn_CheckOut + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_CHECKIN_CHECKOUT"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Link + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_LINK"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Refer + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_REFER"];

                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.ClientComments + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_CLIENT_COMMENTS"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.ReferDocument + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_REFER_DOCUMENT"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.TransmittalLogEdit + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_EDIT_TRANSMITTAL_RELEASED"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.TRPNCredEdit + "'")[0]["ALLOW"] = this.oDr["USER_ACCESS_EDIT_CP"];

                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Specter + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_SPECTER_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.CommentMarkUp + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_COMMENT_MARKUP_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Attachment + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_ATTACHMENT_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.ReferDocument + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_REFER_DOCUMENT_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.SquadCheck + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_SQUADCHECK_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Link + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_LINK_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.Refer + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_REFER_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.ClientComments + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_CLIENT_COMMENTS_MANDATORY"];
                    this.oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)Enumerators.UserAccessibilitySettings.InternalApprovalCodeSelectionMandatory + "'")[0]["MANDATORY"] = this.oDr["USER_ACCESS_INT_APPR_STATUS_CODE_MANDATORY"];

                    // A new stage's row carries 0 here (frmWFDesign); Convert.ToInt32 on a DBNull
                    // value would throw InvalidCastException and fail the whole load.
                    iEnableAccessibility = Convert.ToInt32(oDr["EXTEND_ACCESS_TO_FORWARDED_USERS"]);


                    // Escalation mail mode 1 selects rdbObjSch; any other value, including empty,
                    // selects rdbSADate. The two project filters change their boxes only when
                    // their columns are non-empty.
                    if (oDr.Table.Columns.Contains("ESC_MAIL_MODE"))
                    {
                        int iTmp = 0;
                        if (oDr["ESC_MAIL_MODE"].ToString().Length > 0)
                        {
                            int.TryParse(oDr["ESC_MAIL_MODE"].ToString(), out iTmp);
                            if (iTmp == 1)
                                this.rdbObjSch.Checked = true;
                            else
                                this.rdbSADate.Checked = true;
                        }
                        else
                        {
                            this.rdbSADate.Checked = true;
                        }
                        if (oDr["FILTER_ESC_MAIL_USR_USING_PRJ"].ToString().Length > 0)
                        {
                            int iUsrTmp = 0;
                            int.TryParse(oDr["FILTER_ESC_MAIL_USR_USING_PRJ"].ToString(), out iUsrTmp);
                            if (iUsrTmp == 1)
                                this.chkPrjRes.Checked = true;
                            else
                                this.chkPrjRes.Checked = false;
                        }
                        if (oDr["FILTER_ESC_MAIL_GRP_USING_PRJ"].ToString().Length > 0)
                        {
                            int iGrpTmp = 0;
                            int.TryParse(oDr["FILTER_ESC_MAIL_GRP_USING_PRJ"].ToString(), out iGrpTmp);
                            if (iGrpTmp == 1)
                                this.chkPrjGrp.Checked = true;
                            else
                                this.chkPrjGrp.Checked = false;
                        }
                    }

                    //PWR58113
                    if (oDr.Table.Columns.Contains("FILE_UPLOAD_MANDATORY"))
                    {
                        // After TryParse, only 0 and 1 change the box; any other number leaves it
                        // as it was.
                        int iTmp = 0;
                        int.TryParse(oDr["FILE_UPLOAD_MANDATORY"].ToString().Trim(), out iTmp);
                        switch (iTmp)
                        {
                            case 0:
                                this.chkPhysicalFileMandatory.Checked = false;
                                break;
                            case 1:
                                this.chkPhysicalFileMandatory.Checked = true;
                                break;
                        }
                    }

                    //PWR65531
                    if (oDr.Table.Columns.Contains("APP_STAT_CODE_MANDATORY"))
                    {
                        // The check depends on the stage-type switch having run first, because a
                        // code of 1 checks the box only if that switch left it enabled.
                        int iTmp = 0;
                        int.TryParse(oDr["APP_STAT_CODE_MANDATORY"].ToString().Trim(), out iTmp);
                        switch (iTmp)
                        {
                            case 0:
                                this.chkAppStatusCodeMandatory.Checked = false;
                                break;
                            case 1:
                                if (chkAppStatusCodeMandatory.Enabled)
                                    this.chkAppStatusCodeMandatory.Checked = true;
                                break;
                        }
                    }

                    #region sSelectedDefaultStageValue - To find Default Mail Intimation 

                    // Builds a comma-separated list of the source stage ids that send default mail
                    // to this stage, appending to whatever the field already holds. Example:
                    // source ids 5 and 9 give "5,9", and no matching rows give "-1". When
                    // oDsMailIntimate is null or empty, the field is left untouched.
                    if (oDsMailIntimate != null && oDsMailIntimate.Tables.Count > 0 && oDsMailIntimate.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] dr = oDsMailIntimate.Tables[0].Select("TARGET_STAGE_ID=" + iStageId);
                        for (int i = 0; i < dr.Length; i++)
                        {
                            sSelectedDefaultStageValue += dr[i]["SOURCE_STAGE_ID"].ToString() + ",";
                        }
                        sSelectedDefaultStageValue = sSelectedDefaultStageValue.TrimEnd(',');
                        if (sSelectedDefaultStageValue == string.Empty) sSelectedDefaultStageValue = "-1";
                    }
                    #endregion

                    // The escalation mail text and the grids are loaded only when the form was
                    // opened from a team.
                    if (iFrom == iFROM_TEAM)
                    {
                        if (oDr.Table.Columns.Contains("ESC_MAIL_SUB"))
                        {
                            this.txtSubjectExcl.Text = oDr["ESC_MAIL_SUB"].ToString().Trim();
                            this.txtSubjectExcl.Text = CarrigeReturn(this.txtSubjectExcl.Text);
                        }
                        if (oDr.Table.Columns.Contains("ESC_MAIL_MESS"))
                        {
                            #region Code for implementing HTML based Mail Template
                            // The folder's files are deleted first because Directory.Delete
                            // without the recursive flag throws on a non-empty folder. A subfolder
                            // inside it would still make the call throw and end SetFields with -1.
                            if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo oDir = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                foreach (FileInfo f in oDir.GetFiles())
                                {
                                    f.Delete();
                                }

                                // Now Delete Directory
                                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            // The message is passed through CarrigeReturn and ReplaceTags, then
                            // written as HtmlMailContent.html. The escalation editor is pointed at
                            // that file, so it shows only what was written to disk.
                            File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(CarrigeReturn(oDr["ESC_MAIL_MESS"].ToString().Trim()), false, ref sErr));
                            lambeditorEscalations.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                            #endregion
                        }
                        // SetGrids is called only on this team path, after the row's fields have
                        // been set.
                        SetGrids();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text goes back through rsErr; FormLoad then disables OK and Apply and
                // the lock-down block freezes the form.
                iRet = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }

            // Any result other than 1 is normalized to -1, so callers only ever see 1 or -1.
            if (iRet != 1) //PWR56743 - Morae issue 3.20.4b.mp4
            {
                iRet = -1;
            }

            return iRet;
        }
        /// <summary>
        /// Queries the team link rows that have this stage as their source and returns them through
        /// oDs, overwriting SSQL[0] in the caller's array. A negative GetData result raises an
        /// exception that the empty catch swallows at once. After a failure oDs is left as GetData
        /// left it, so the caller must check Tables.Count itself.
        /// </summary>
        private void IdentifyParallelStage(string[] SSQL, ref DataSet oDs, ref string sErr)
        {

            try
            {
                // The ids are put into the SQL text as numbers. iWfTeamId is set from the row by
                // FormLoad only on the team path; on other paths it holds whatever value the field
                // already had.
                SSQL[0] = "*, SELECT * FROM WF_TEAM_LINK_DET WHERE  WF_TEAM_ID=" + iWfTeamId + " AND SOURCE_STAGE_ID=" + iStageId;
                if (oTools.GetData(oTools.Native, SSQL, ref oDs, ref sErr) < 0)
                    throw new ApplicationException(sErr);
            }
            catch (Exception)
            {
            }


        }

        #endregion //Public & Private procedures

    }
}
