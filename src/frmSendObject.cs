/*
 * Sets up and tears down a workflow send dialog built on WinForms and DevExpress ribbon controls.
 * On load it disables the ribbon and main panel, loads the send details and stage resources into
 * form-level datasets, and fills the To and Cc suggestion boxes from active users and groups. It
 * then configures pages, ribbon groups and buttons from the workflow type, the send option and the
 * object type code before re-enabling the controls. Response codes come from the stage's
 * configured responses for documents, and the planned finish date picker is enabled from a
 * per-stage override flag combined with a security check. On close it caches UI, log-view and mail
 * state and then disposes the DevExpress objects.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using Lassalle.Flow;
using Lassalle.PrnFlow;
using Lassalle.XMLFlow;
using Nucleus_GateWay;
using Shared;
using WrenchEditorControl;
using System.Data.SqlClient;
using static System.Windows.Forms.AxHost;
using static Workflow.frmSendObject;
using WMsg;
 


namespace Workflow
{
    public partial class frmSendObject : Form
    {
        #region Form Events
        private void frmSendObject_Load(object sender, EventArgs e)
        {
            DataSet oDsStageRes = new DataSet();

            // Used further down only to ask whether users added after a forced closure should be
            // shown among the stage users.
            cWorkFlow wFlow = new cWorkFlow(ref oTools);

            bool OIM_CREATE_IN_RTF = false;
            try
            {
                // Zero offset and width are set on both recipient boxes before any data is bound
                // to them.
                txtToUser.SuggestionBoxLeft = 0;
                txtCcUser.SuggestionBoxLeft = 0;
                txtToUser.SuggestionBoxWidth = 0;
                txtCcUser.SuggestionBoxWidth =0;
                GetUnguidedWFStages();

                FillResponseCode();
                EnableDisableRibbonItems();

                CreateAttachmentIcons();

                dtpPlannedFDate.Format = DateTimePickerFormat.Custom;
                dtpPlannedFDate.CustomFormat = oTools.sLocalDateFormat;

                // The later SObj check runs after this one, so a "link" or "Task" value overrides
                // the caption chosen from ObjectType.
                if (ObjectType == "TSK")
                    this.Text = MsgManager.GetCaptions("M_542");// "Send Task";
                if (SObj == "link")
                    this.Text = MsgManager.GetCaptions("M_8555");//"Send Link";
                else if (SObj == "Task")
                    this.Text = MsgManager.GetCaptions("M_8556");//"Send Task";

                // Opened from document details on an obsolete or revoked object with no active
                // workflow, the form becomes a read-only log viewer: the send, attachment and
                // workflow pages are hidden and the log view choice is fixed at 1 with its first
                // item disabled.
                if ((bIsObsolette || bRevokedAndNoActiveWFlow) && bIsCalledFromDocDetails)
                {
                    rpSend.Visible = false;
                    rpAttachmentDetails.Visible = false;
                    rpWorkfow.Visible = false;

                    ActivateLogTab();
                    beiViewLog.EditValue = 1;
                    rpiViewLogs.ReadOnly = true;
                    rpiViewLogs.Items[0].Enabled = false;
                }
                else
                {
                    rcMain.SelectedPage = rpSend;

                    // Ribbon and panel stay disabled while the data loads and are re-enabled by
                    // EnableControls further down; if any step in between throws, the catch block
                    // is reached first and they stay disabled.
                    DisableControls();
                    // Send details already passed in as a dataset are used as they are; otherwise
                    // they are loaded by object id and type, and either failure becomes an
                    // exception that the catch block shows to the user.
                    if ((oDsWSDetails != null) && (oDsWSDetails.Tables.Count > 0) && (oDsWSDetails.Tables[0].Rows.Count > 0))
                    {
                        sErr = string.Empty;
                        if (LoadSendDetails(oDsWSDetails, ref sErr) != 1)
                        {
                            if (sErr.Length > 0)
                                throw new Exception("Failed to load details.\r\nERROR:" + sErr);
                            else
                                throw new Exception("Failed to load details.");
                        }
                    }
                    else
                    {
                        sErr = string.Empty;
                        if (LoadSendDetails(iObjectId, sObjectType, ref sErr) != 1)
                        {
                            if (sErr.Length > 0)
                                throw new Exception("Failed to load details.\r\nERROR:" + sErr);
                            else
                                throw new Exception("Failed to load details.");
                        }
                    }
                    LoadActiveUser(ref oDsActiveUsers);
                    LoadActiveGroupUser(ref oDsActiveGroupUsers);
                    sErr = string.Empty;
                    if (LoadStageResources(iRunId, ref oDsStageRes, ref sErr) != 1)
                    {
                        if (sErr.Length > 0)
                            throw new Exception(MsgManager.GetCaptions("M_8504") + sErr);
                        else
                            throw new Exception(MsgManager.GetCaptions("M_8505"));
                    }
                    // The stage-user set is built as an empty copy of the stage-resource schema,
                    // then given a filtered subset of its rows.
                    oDsStageUsers = new DataSet();
                    oDsStageUsers = oDsStageRes.Clone();
                    // With the forced-closure setting on, every resource row is kept; otherwise
                    // rows whose IS_REDIRECTED is null or 0 are kept and the rest are dropped.
                    if (wFlow.Is_Show_Wf_Force_Clsoed_Entry() == true)
                    {
                        // For Workflow Users added after closure
                        oDsStageUsers.Merge(oDsStageRes.Tables[0].Select("1=1"));
                    }
                    else
                    {
                        // For Regular Workflow Users
                        oDsStageUsers.Merge(oDsStageRes.Tables[0].Select("ISNULL(IS_REDIRECTED,0) = 0"));
                    }
                    // Accepting changes clears the Added state the merged rows carry, so they are
                    // not reported as pending changes later.
                    oDsStageUsers.AcceptChanges();
                    if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                    {
                        // The counter goes up for every row, not only for blank ones, so each
                        // blank SEQUENCE_ORIGINAL gets a negative value unique to its position: if
                        // row 3 is blank it gets -3. A DBNull cell also counts as blank, since its
                        // ToString is empty.
                        int iCounter = 1;
                        foreach (DataRow dr in oDsStageUsers.Tables[0].Rows)
                        {
                            if (dr["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty)) dr["SEQUENCE_ORIGINAL"] = iCounter * -1;
                            iCounter++;
                        }
                    }

                    sErr = string.Empty;
                    if (IntialData(ref sErr) != 1)
                    {
                        if (sErr.Length > 0)
                            throw new Exception(MsgManager.GetMessage("M_17320") + " \r\n"
                                + "ERROR:" + sErr);
                        else
                            throw new Exception(MsgManager.GetMessage("M_17320"));
                    }

                    // Hide, then enable, then show: ShowControls runs last so the visibility and
                    // enabled states it sets from the workflow type and send option win.
                    HideControls();
                    EnableControls();
                    ShowControls();
                    btnSend.Top = btnToUser.Top;

                    imgIndex = tsDefaultView.ImageIndex;

                    // The start page follows the requested default tab; a workflow preview request
                    // falls back to the log page when the workflow page is hidden. Any other value
                    // leaves the send page selected earlier.
                    if (eWorkflowTab == cWorkFlow.DefaultWorkflowTab.AttachmentDetails)
                        rcMain.SelectedPage = rpAttachmentDetails;
                    else if (eWorkflowTab == cWorkFlow.DefaultWorkflowTab.LogDetails)
                        rcMain.SelectedPage = rpLogDetails;
                    else if (eWorkflowTab == cWorkFlow.DefaultWorkflowTab.WorkflowPreview)
                    {
                        if (rpWorkfow.Visible == false)
                        {
                            rcMain.SelectedPage = rpLogDetails;
                        }
                        else
                        {
                            rcMain.SelectedPage = rpWorkfow;
                        }
                    }

                    #region Sender
                    // Suggestions display DISPLAY_NAME but store LOGIN_NAME, and entries are
                    // separated by ";" with semicolon, Return and Tab as hooked keys. The Cc box
                    // below is set up the same way.
                    txtToUser.ValueMember = "LOGIN_NAME";
                    txtToUser.DisplayMember = "DISPLAY_NAME";
                    // Suggestion sources are assigned only when the dataset exists and has rows,
                    // so an empty result leaves the box without suggestions instead of binding an
                    // empty table.
                    if ((oDsActiveUsers != null) && (oDsActiveUsers.Tables.Count > 0) && (oDsActiveUsers.Tables[0].Rows.Count > 0))
                        txtToUser.SuggestionData = oDsActiveUsers.Tables[0];

                    if ((oDsActiveGroupUsers != null) && (oDsActiveGroupUsers.Tables.Count > 0) && (oDsActiveGroupUsers.Tables[0].Rows.Count > 0))
                        txtToUser.SuggestionUserData = oDsActiveGroupUsers.Tables[0];

                    txtToUser.HookedKeys.Add(Keys.OemSemicolon);
                    txtToUser.HookedKeys.Add(Keys.Return);
                    txtToUser.HookedKeys.Add(Keys.Tab);
                    txtToUser.HookedKeys.Add(Keys.Return);

                    txtToUser.KeySeparator = ";";
                    #endregion

                    #region Ccer
                    txtCcUser.ValueMember = "LOGIN_NAME";
                    txtCcUser.DisplayMember = "DISPLAY_NAME";
                    if ((oDsActiveUsers != null) && (oDsActiveUsers.Tables.Count > 0) && (oDsActiveUsers.Tables[0].Rows.Count > 0))
                        txtCcUser.SuggestionData = oDsActiveUsers.Tables[0];

                    if ((oDsActiveGroupUsers != null) && (oDsActiveGroupUsers.Tables.Count > 0) && (oDsActiveGroupUsers.Tables[0].Rows.Count > 0))
                        txtCcUser.SuggestionUserData = oDsActiveGroupUsers.Tables[0];

                    txtCcUser.HookedKeys.Add(Keys.OemSemicolon);
                    txtCcUser.HookedKeys.Add(Keys.Return);
                    txtCcUser.HookedKeys.Add(Keys.Tab);
                    txtCcUser.HookedKeys.Add(Keys.Return);

                    txtCcUser.KeySeparator = ";";

                    #endregion

                    barEditStageLegends.EditValue = true;

                    barEditViewStageUser.EditValue = true;

                    SetSendForwardItemVisibility();

                    // Attachment Details

                    GetAllAttachmentOfCurrentStageUser();

                    EnableOutlookMail();

                    // The attach/link/refer panel, the details group and the Outlook mail button
                    // appear only for task ("TSK") and document ("DOC") objects.
                    if (this.sObjectType != null && sObjectType != string.Empty && 
                        (sObjectType == "TSK" || sObjectType == "DOC"))
                    {
                        nbpAttachLinkRefer.Visible = true;
                        rpgDetails.Visible = true;
                        bbiOulookMail.Visibility = BarItemVisibility.Always;
                    }
                    else
                    {
                        nbpAttachLinkRefer.Visible = false;
                        rpgDetails.Visible = false;
                        bbiOulookMail.Visibility = BarItemVisibility.Never;
                    }

                    RunningTextToCcUser(true, 0,0);
                    bbiAttachDoc_Load();
                    bbiAttachItem_Load();
                }
                // Runs after both branches, so the read-only log view also gets this
                // initialisation, keyed by the executing module name and the form name.
                CWEIManager oCWEIManager = new CWEIManager(ref oTools);
                object sdr = this;
                oCWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref sdr, ref sErr);

                // Planned date setup and a second response-code fill run only when send details
                // were passed in as a dataset.
                if ((oDsWSDetails != null) && (oDsWSDetails.Tables.Count > 0) && (oDsWSDetails.Tables[0].Rows.Count > 0))
                {
                    PlannedDateSetting();
                    FillResponseCode();

                }
            }
            catch (Exception ex)
            {
                // An exception with an empty message is only logged, not shown. Logging has its
                // own try so a logging failure cannot escape the Load event.
                if (ex.Message.Length > 0)
                {
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                try
                { oTools.ErrorLog(ex.ToString(), ex.Message, "frmSendObject_Load", this.Name, " Workflow"); }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Binds the response code combo from the responses set up for the current team and stage,
        /// read from the first row of oDsWSDetails. Only document ("DOC") objects get responses;
        /// for any other type the combo is disabled. When oDsWSDetails has no rows the combo is
        /// left untouched. Load calls it early and, when details were passed in, again after
        /// PlannedDateSetting.
        /// </summary>
        void FillResponseCode()
        {

            var sSql = new string[2];

            string sErr = string.Empty;

            int iResult = -1;

            try
            {
                if ((oDsWSDetails != null) && (oDsWSDetails.Tables.Count > 0) && (oDsWSDetails.Tables[0].Rows.Count > 0))
                {                   
                    if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                    {
                        sSql[0] = "*, SELECT RM.RESPONSE_ID, RM.RESPONSE_CODE,RM.RESPONSE FROM RESPONSE_MASTER RM INNER JOIN WF_TEAM_STAGE_RESPONSE_DET WT"
                            + " ON RM.RESPONSE_ID = WT.RESPONSE_ID WHERE WT.WF_TEAM_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["WF_TEAM_ID"])
                            + " AND STAGE_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"]);
                        iResult = oTools.GetData(oTools.Native, sSql, ref oDsResponseDetails, ref sErr);

                        // A failed query throws only when an error text came back; a failure with
                        // no text leaves the combo as it was. Every exception is swallowed by the
                        // empty catch below.
                        if (iResult != 1)
                        {
                            if ((sErr != string.Empty) && (sErr.Length > 0))
                                throw new Exception(sErr);
                        }
                        else
                        {
                            if ((oDsResponseDetails != null) && (oDsResponseDetails.Tables.Count > 0) && (oDsResponseDetails.Tables[0].Rows.Count > 0))
                            {
                                // A RESPONSE_ID column is added to the send-details table if
                                // missing, so the chosen response can be stored with the row
                                // later.
                                if (!oDsWSDetails.Tables[0].Columns.Contains("RESPONSE_ID")) oDsWSDetails.Tables[0].Columns.Add("RESPONSE_ID");

                                cboResponseCode.DataSource = oDsResponseDetails.Tables[0].DefaultView;
                                cboResponseCode.DisplayMember = "RESPONSE_CODE";
                                cboResponseCode.ValueMember = "RESPONSE_ID";
                                // With two or more responses nothing is preselected and the user
                                // has to choose; with exactly one, the default selection made by
                                // the binding stays. With no rows the combo is disabled.
                                if (oDsResponseDetails.Tables[0].Rows.Count > 1)
                                    cboResponseCode.SelectedIndex = -1;
                            }
                            else
                                cboResponseCode.Enabled = false;
                        }
                    }
                    else
                        cboResponseCode.Enabled = false;
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Decides whether the planned finish date picker is enabled. It needs a per-stage override
        /// flag and a security check; a zero time allotment for the next stage (dTimeAllotNext)
        /// enables the picker on its own. As a side effect it overwrites the sObjectType field with
        /// the OBJECT_TYPE of the send-details row.
        /// </summary>
        private void HidePlanFinishDate(DataSet oDsWSDetails)
        {
            try
            {
                var sSql = new string[1];

                string sErr = "";

                DataSet oSecDs = new DataSet();

                DataSet OdsGlobalSecurity = new DataSet();

                DataRow orow;
                DataRow[] orows;

                int iSecurityType = -1;

                int iReturnVal = -1;

                if ((oDsWSDetails != null) && (oDsWSDetails.Tables.Count > 0) &&
                    (oDsWSDetails.Tables[0].Rows.Count > 0))
                {
                    sObjectType = oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();

                    // Object codes map to an object-type number for the security request: DOC 0,
                    // TSK 1, PRT 2, DCR 3, BOM 8. Any other code leaves -1.
                    if (sObjectType == "DOC")
                        iSecurityType = 0;
                    else if (sObjectType == "TSK")
                        iSecurityType = 1;
                    else if (sObjectType == "PRT")
                        iSecurityType = 2;
                    else if (sObjectType == "BOM")
                        iSecurityType = 8;
                    else if (sObjectType == "DCR")
                        iSecurityType = 3;
                }


                cSecurity oCSecurity = new cSecurity(ref oTools);

                NucleusEnumerators.ReturnCode_Nucleus oResult = NucleusEnumerators.ReturnCode_Nucleus.Unknown;

                // GetSchemaCheckSecurity supplies the empty request schema. One INPUT_MAIN row is
                // filled and handed to CheckSecurity, whose answer is read from the
                // SECURITY_ACCESS column of the first table's first row.
                oResult = oCSecurity.GetSchemaCheckSecurity(ref OdsGlobalSecurity, ref sErr);

                orow = OdsGlobalSecurity.Tables["INPUT_MAIN"].NewRow();
                orow["PROCESS_ID"] = 1;
                orow["OBJECT_TYPE"] = iSecurityType;
                orow["OBJECT_ID"] = oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString();

                // OBJECT_TYPE already holds the first-step number; these checks then turn it into
                // the security type: 0 to 14, 1 to 6, 2 to 24, 8 and 3 both to 10. For TSK the row
                // gets OBJECT_TYPE 1 and SECURITY_TYPE 6. The new values are not tested again, so
                // only one step applies.
                if (iSecurityType == 0)
                {
                     iSecurityType=14;
                }

                if (iSecurityType == 1)
                {
                    iSecurityType = 6;
                }

                if (iSecurityType == 2)
                {
                    iSecurityType = 24;
                }

                if (iSecurityType == 8)
                {
                    iSecurityType = 10;
                }

                if (iSecurityType == 3)
                {
                    iSecurityType = 10;
                }

                orow["SECURITY_TYPE"] = iSecurityType;
                orow["LOGIN_NAME"] = oTools.LoginName.Trim();
                OdsGlobalSecurity.Tables["INPUT_MAIN"].Rows.Add(orow);
                OdsGlobalSecurity.AcceptChanges();
                oResult = oCSecurity.CheckSecurity(ref OdsGlobalSecurity);



                // With original next stages present, each stage's override flag is read in turn
                // and the loop stops at the first stage that forbids overriding. The flag is 0 if
                // such a stage was found and 1 if all allow it, so a single forbidding stage
                // disables overriding.
                if ((oDsNextStagesOriginal != null) && (oDsNextStagesOriginal.Tables.Count > 0) && (oDsNextStagesOriginal.Tables[0].Rows.Count > 0))
                {
                    DataSet oDscheckoverridedate = new DataSet();
                    DataRow[] orowsoverridedate = null;

                    for (int i = 0; i < oDsNextStagesOriginal.Tables[0].Rows.Count; i++)
                    {
                        sSql[0] = "*, SELECT CAN_OVERRIDE_PLAN_DATE FROM WF_TEAM_STAGE_DET WHERE "
                                +"WF_TEAM_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["WF_TEAM_ID"]) 
                                + "AND STAGE_ID = " + Convert.ToInt32(oDsNextStagesOriginal.Tables[0].Rows[i]["STAGE_ID"]);

                        iReturnVal = oTools.GetData(oTools.Native, sSql, ref oDscheckoverridedate, ref sErr);

                        orowsoverridedate = oDscheckoverridedate.Tables[0].Select("CAN_OVERRIDE_PLAN_DATE = 0");

                        if (orowsoverridedate != null && orowsoverridedate.Length != 0)
                        {
                            break;
                        }
                    }

                    // After the loop the array is non-empty only when the break was taken, because
                    // an earlier match would have ended the loop.
                    if (orowsoverridedate != null && orowsoverridedate.Length != 0)
                    {
                        iOverRidePlanDate = 0;
                    }
                    else
                        iOverRidePlanDate = 1;
                }


                // Still -1 here means no original-stage check ran; the flag is then read for the
                // single next stage, or for SENT_TO_STAGE_ID when there is not exactly one next
                // stage.
                if (iOverRidePlanDate == -1)
                {
                    if ((oDsNextStages != null) && (oDsNextStages.Tables.Count > 0) && (oDsNextStages.Tables[0].Rows.Count == 1))
                    {
                        sSql[0] = "*, SELECT CAN_OVERRIDE_PLAN_DATE FROM WF_TEAM_STAGE_DET WHERE "
                                + "WF_TEAM_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["WF_TEAM_ID"])
                                + "AND STAGE_ID = " + Convert.ToInt32(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"]);
                    }
                    else
                    {
                        sSql[0] = "*, SELECT CAN_OVERRIDE_PLAN_DATE FROM WF_TEAM_STAGE_DET WHERE "
                                + "WF_TEAM_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["WF_TEAM_ID"])
                                + "AND STAGE_ID = " + Convert.ToInt32(oDsWSDetails.Tables[0].Rows[0]["SENT_TO_STAGE_ID"]);
                    }

                    iReturnVal = oTools.GetData(oTools.Native, sSql, ref oSecDs, ref sErr);

                    if (oSecDs != null && oSecDs.Tables[0].Rows.Count > 0)
                        iOverRidePlanDate = Convert.ToInt32(oSecDs.Tables[0].Rows[0]["CAN_OVERRIDE_PLAN_DATE"]);
                }

                // Enabled when overriding is allowed and security access is "1", or always when
                // dTimeAllotNext is 0. Example: flag 1 with access "0" and a non-zero allotment
                // leaves the picker disabled.
                if((iOverRidePlanDate == 1 && OdsGlobalSecurity.Tables[0].Rows[0]["SECURITY_ACCESS"].ToString() == "1") || dTimeAllotNext == 0)
                {
                    dtpPlannedFDate.Enabled = true;
                }
                else
                {
                    dtpPlannedFDate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }
        /// <summary>
        /// The state is cached while the controls still exist, and the DevExpress objects are
        /// disposed only after that. A failure at any step skips the later steps and is logged.
        /// </summary>
        private void frmSendObject_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                TimeLogging("5.frmSendObject_FormClosing- start.");
                CacheSendUiXML();

                LogViewCaching();

                CloseAllObjects();

                CacheOutlookMail();

                oTools.DisposeDevExpressObjects(this);

                TimeLogging("5.frmSendObject_FormClosing- End.");
            }
            catch (Exception ex)
            {
                TimeLogging("5.frmSendObject_FormClosing- Exception.");

                try
                { oTools.ErrorLog(ex.ToString(), ex.Message, "frmSendObject_FormClosing", this.Name, " Document"); }
                catch
                {
                    //no action
                }
            }
        }

        #endregion

        #region Other Functions

        /// <summary>
        /// Paired with EnableControls in Load: ribbon and main panel are turned off or on together.
        /// </summary>
        private void DisableControls()
        {
            try
            {
                rcMain.Enabled = false;
                pnlMain.Enabled = false;
            }
            finally
            {
            }
        }

        private void EnableControls()
        {
            try
            {
                rcMain.Enabled = true;
                pnlMain.Enabled = true;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Applies visibility, enabled and read-only states from the workflow type (guided or
        /// unguided), the send option and the selected parallel stage count. It also sets up the
        /// hold button and the date display formats. Any exception is swallowed, so a failure
        /// partway leaves the controls in whatever state was reached.
        /// </summary>
        private void ShowControls()
        {
            cWorkFlow oCWF = new cWorkFlow(ref oTools);
            Enumerators.ObjectType objObjectType = Enumerators.ObjectType.Unknown;

            bool bIsOnHold = false;

            string sTermSheetNo = string.Empty;
            try
            {
               
                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    rpgWFOptions.Visible = true;
                }
                else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                {
                    // Unguided sends other than Forward get the advanced options group, a renamed
                    // response group and the transmittal and final release buttons.
                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        rpgAdvOptions.Visible = true;
                        rpgResponse.Text = MsgManager.GetCaptions("M_583");
                        bbiTransmittalRelease.Visibility = BarItemVisibility.Always;
                        bbiFinalRelease.Visibility = BarItemVisibility.Always;
                    }
                }

                // Every option except Approve makes the recipients editable; the guided block
                // below can lock them again.
                if (eSendOption != cWorkFlow.SendOption.Approve)
                {
                    btnToUser.Enabled = true;
                    btnCcUser.Enabled = true;
                    txtToUser.ReadOnly = false;
                    txtCcUser.ReadOnly = false;
                }

                // A forward only tracks progress: the tracking group shows, progress appears only
                // if the progress option is checked, and the planned date cannot be changed.
                if (eSendOption == cWorkFlow.SendOption.Forward)
                {
                    if (rbcProgress.Checked)
                        bsiProgress.Visibility = BarItemVisibility.Always;

                    rpgTracking.Visible = true;
                    label1.Enabled = false;
                    dtpPlannedFDate.Enabled = false;
                }

                

                sErr = string.Empty;
                // Codes not listed leave the type as Unknown, which is then passed to the reassign
                // security check.
                switch (sObjectType)
                {
                    case "DOC":
                        objObjectType = Enumerators.ObjectType.Document;
                        break;
                    case "TSK":
                        objObjectType = Enumerators.ObjectType.Task;
                        break;
                    case "DCR":
                        objObjectType = Enumerators.ObjectType.DCR;
                        break;
                    case "DCN":
                        objObjectType = Enumerators.ObjectType.DCN;
                        break;
                    case "MOM":
                        objObjectType = Enumerators.ObjectType.Minutes;
                        break;
                    case "PRT":
                        objObjectType = Enumerators.ObjectType.Project;
                        break;
                    case "BOM":
                        objObjectType = Enumerators.ObjectType.BOM;
                        break;
                }

                sErr = string.Empty;

                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    #region Plan Finish Date
                    // Forward and Recall keep the current routing, so the next-stage dropdown is
                    // filled only for other guided options.
                    if (eSendOption != cWorkFlow.SendOption.Forward && eSendOption != cWorkFlow.SendOption.Recall)
                    {
                        FillDorpDownNextStages(oDsNextStages, 0);
                    }
                    #endregion
                    GetCurrentStageName();
                }
                else
                {
                    lblCurrentStage.Text = "        " + MsgManager.GetCaptions("M_8498");
                }

                #region Guided Forward & Recall
                if (eSendOption != cWorkFlow.SendOption.Forward && eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // Exactly one selected parallel stage makes the recipients editable. With zero
                    // or several, outside Recall, recipients and subject are cleared and locked;
                    // several stages also show the italic gray caption in the stage box and copy
                    // it into Tag.
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided && eSendOption != cWorkFlow.SendOption.Forward && iParallelStageSelCount == 1)
                    {
                        btnToUser.Enabled = true;
                        btnCcUser.Enabled = true;
                        txtCcUser.ReadOnly = false;
                        txtToUser.ReadOnly = false;
                    }
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided && eSendOption != cWorkFlow.SendOption.Forward && eSendOption != cWorkFlow.SendOption.Recall &&
                        (iParallelStageSelCount > 1 || iParallelStageSelCount < 1))
                    {
                        btnToUser.Enabled = false;
                        btnCcUser.Enabled = false;
                        txtToUser.ReadOnly = true;
                        txtCcUser.ReadOnly = true;
                        txtToUser.Enabled = false;
                        txtCcUser.Enabled = false;
                        txtCcUser.Text = string.Empty;
                        txtToUser.Text = string.Empty;
                        txtSubject.Text = string.Empty;
                        if (iParallelStageSelCount > 1)
                        {
                            txtNextStagecontainer.Font = new Font("Tahoma", 8f, FontStyle.Italic);
                            txtNextStagecontainer.ForeColor = Color.Gray;
                            txtNextStagecontainer.Text = MsgManager.GetCaptions("M_8250"); // "    PARALLEL - No Stage selected       ";
                            txtNextStagecontainer.Tag = MsgManager.GetCaptions("M_8250"); // "    PARALLEL - No Stage selected       ";

                        }
                        else
                        {
                            txtNextStagecontainer.Font = new Font("Tahoma", 8f, FontStyle.Regular);
                            txtNextStagecontainer.ForeColor = Color.Black;
                            txtNextStagecontainer.Tag =string.Empty;
                        }

                    }
                    // Without reassign rights on this object the recipient fields are locked
                    // whatever the stage selection; -1 is passed through as the third argument as
                    // it stands.
                    if (oCWF.CheckReassignResourceSecurity(oTools.LoginName, this.iObjectId, -1, objObjectType, Enumerators.Workflow_operation.Send, ref sErr) != 1)
                    {
                        btnToUser.Enabled = false;
                        btnCcUser.Enabled = false;
                        txtToUser.ReadOnly = true;
                        txtCcUser.ReadOnly = true;
                        txtToUser.Enabled = false;
                        txtCcUser.Enabled = false;
                    }
                    sErr = string.Empty;
                }
                #endregion

                // The checklist is enabled only on the Send UI option and not for forwards.
                if (eSendUIOtpion == cWorkFlow.SendUIOption.Send)
                {
                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        bbiCheckList.Enabled = true;
                    }
                    else
                    {
                        bbiCheckList.Enabled = false;                        
                    }
                }

                else
                {
                    bbiCheckList.Enabled = false;
                }
                // The hold button starts disabled and is enabled only for guided workflows with
                // iRHguided equal to 1. If the hold query fails it is still enabled, and its
                // caption then follows bIsOnHold as left by the call.
                bbiHold.Enabled = false;
                if (iRHguided == 1 && eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    if (oCWF.isHeld(iRoutingId, ref bIsOnHold, ref sTermSheetNo, ref sErr) != 1)
                    {
                        bbiHold.Enabled = true;
                    }
                    // Tag records the action the button will perform: 1 when the workflow is
                    // running and can be put on hold, 0 when it is held and can be continued. The
                    // caption and tooltip are rebuilt to match.
                    if (bIsOnHold == false)
                    {
                        bbiHold.Enabled = true;
                        bbiHold.Caption = MsgManager.GetCaptions("M_392");

                        bbiHold.SuperTip.Items.Clear();

                        ttTitleItem.Text = MsgManager.GetCaptions("M_392");
                        ttTooltip.Text = MsgManager.GetCaptions("M_8260");//"Press this button to put Workflow on hold...";

                        bbiHold.SuperTip.Items.Add(ttTitleItem);
                        bbiHold.SuperTip.Items.Add(ttTooltip);
                        bbiHold.Tag = 1;
                    }
                    else
                    {
                        bbiHold.Enabled = true;
                        bbiHold.Caption = MsgManager.GetCaptions("M_457");
                        bbiHold.SuperTip.Items.Clear();

                        ttTitleItem.Text = MsgManager.GetCaptions("M_457");
                        ttTooltip.Text = MsgManager.GetCaptions("M_8261");// "Press this button to continue Workflow...";

                        bbiHold.SuperTip.Items.Add(ttTitleItem);
                        bbiHold.SuperTip.Items.Add(ttTooltip);
                        bbiHold.Tag = 0;
                    }
                    sErr = string.Empty;
                }
                // The date formats are applied in their own try, so a formatting failure does not
                // reach the outer catch.
                try
                {
                    riDueDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    riDueDate.DisplayFormat.FormatString = oTools.sLocalDateFormat;

                    riAlertDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    riAlertDate.DisplayFormat.FormatString = oTools.sLocalDateFormat;
                }
                catch
                {
                    //no_action
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The workflow helper is released whether or not the setup above completed.
                oCWF = null;
            }
        }
        #endregion
    }
}
