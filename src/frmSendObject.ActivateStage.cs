/*
 * Handles the ribbon command that activates or deactivates one workflow stage for the current
 * object, along with helpers for that button's state, the per-user Outlook mail setting and the
 * To/Cc boxes. The click handler reads the stage chosen in ofWfPreview and loads the object's
 * runtime rows, keeping only that stage. After the user confirms, it fills the input tables of a
 * gateway schema and submits them. Activation goes through ValidateWFProcess and, on success,
 * switches the form to the Send page with To/Cc, subject and an HTML body file filled in.
 * Deactivation goes through WFProcess and then refreshes the preview. Activate_DeActivateStage
 * sets bActivateDeactivate, which picks the branch, so it must run before the click;
 * EnableOutlookMail and CacheOutlookMail read and write iEnableOutlook.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WMsg;
using CustomizedControls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using Lassalle.Flow;
using Shared;
using Nucleus_GateWay;
using System.Net.Mail;





namespace Workflow
{
    public partial class frmSendObject : Form
    {

        #region EventHandlers

        private void bbiActivateDeactivate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A new gateway is built on each click, sharing oTools by reference; it supplies the
            // schema and takes the submission.
            Nucleus_GateWay.cWorkFlow oWFGateWay = new Nucleus_GateWay.cWorkFlow(ref oTools);
            // Starts as Failure so that nothing counts as success until a gateway call returns
            // Success.
            NucleusEnumerators.ReturnCode_Nucleus eReturnCode = NucleusEnumerators.ReturnCode_Nucleus.Failure;
            NucleusEnumerators.WorkFlow.Operations eOperation;
            DataSet oDsSchema = new DataSet();
            DataTable dtWfRunTime = new DataTable();
            DataTable dtMTView = new DataTable();
            DataSet oDsWfRunTime = new DataSet();
            DataSet oDsSelectedStages = new DataSet();
            DataRow oDr = null;
            DateTime plan_date;

            // afWorkFlow is replaced on every click, but it only reaches cWorkFlow when oWF is
            // still null below.
            afWorkFlow = new AddFlow();
            StringBuilder sbMessage = new StringBuilder();
            string[] strRoleId = null;
            string sMsg = string.Empty;
            string strSubject = string.Empty;
            string strmessage = string.Empty;
            string sError = string.Empty;
            string sSelectedStageName = string.Empty;
            string sToUser = string.Empty;
            string sCcUser = string.Empty;
            // Int32.TryParse writes 0 when parsing fails, so any CC_USER value other than "1" ends
            // up as a TO resource.
            int iIsCCResource = -1;
            int iReturn = -1;

            try
            {
              
                #region Selected stage

                // GetSelectedStage must return 1; otherwise its sError is shown as a warning and
                // the click ends before any data is loaded.
                if (ofWfPreview.GetSelectedStage(cWorkFlow.SendOption.ActivateDeactivateStage, ref oDsSelectedStages, ref sError) != 1)
                {
                    MessageBox.Show(sError, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Only the first selected row is used. If the set is empty, the field
                // vSelectedStageId keeps its value from an earlier click, and a non-numeric
                // STAGE_ID sets it to 0.
                if (oDsSelectedStages != null && oDsSelectedStages.Tables.Count > 0 && oDsSelectedStages.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDsSelectedStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out vSelectedStageId);
                    sSelectedStageName  = oDsSelectedStages.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                    
                }
            #endregion



                #region Stage users

                if (oWF == null) oWF = new cWorkFlow(ref afWorkFlow, ref oTools);

                // A non-1 result throws with sError, so the catch shows that text as a warning
                // instead of only logging it.
                iReturn = oWF.ShowRunTime(iObjectId, sObjectType, ref dtWfRunTime, ref dtMTView, ref sError);
                if (iReturn != 1) throw new Exception(sError);
                // For stage 12 the filter becomes "STAGE_ID = 12", and ToTable below copies only
                // the matching rows into a new table.
                dtWfRunTime.DefaultView.RowFilter = "STAGE_ID = " + vSelectedStageId;


                oDsWfRunTime.Tables.Add(dtWfRunTime.DefaultView.ToTable());
                // Adds an empty int ROW_NUM column before the set is handed to ReDefineUserList,
                // and AcceptChanges marks the copied rows unchanged.
                oDsWfRunTime.Tables[0].Columns.Add(new DataColumn("ROW_NUM", typeof(int)));
                oDsWfRunTime.AcceptChanges();

                // The set is passed by ref, so the resource loop and the To/Cc lists below read
                // whatever rows ReDefineUserList leaves in it.
                iReturn = oWF.ReDefineUserList(vSelectedStageId, ref oDsWfRunTime, ref sError);
                if (iReturn != 1) 
                {
                    
                    throw new Exception(sError);
                }
              

                #endregion

                #region Activate_Deactivate

                // bActivateDeactivate comes from Activate_DeActivateStage; true means the button
                // currently offers activation.
                if (bActivateDeactivate)
                {

                    
                    eOperation = Shared.NucleusEnumerators.WorkFlow.Operations.ActivateStage;  
                    sMsg = WMsg.MsgManager.GetMessage("M_17319");
                    // For example, stage "Review" and login "user1" give the subject "Review
                    // activated by user1". The same subject feeds the stage row, the mail row and
                    // the Send page.
                    strSubject = sSelectedStageName + " activated by " + oTools.LoginName;
                    // Only TSK and DOC get a greeting naming sObjectName; any other type gets just
                    // the closing sentence and signature.
                    if (sObjectType == "TSK")
                        sbMessage.Append("\r\n\r\n\r\n\r\n\r\nGreetings,\r\n\r\n The following task [Task name:" + sObjectName + "] has been sent you.");
                    else if (sObjectType == "DOC")
                        sbMessage.Append("\r\nGreetings,\r\n\r\n The following document [Document number:" + sObjectName + "] has been sent you.");
                    sbMessage.Append(" Please do the needful .\r\n\r\nRegards,\r\n" + oTools.CompileSQL(oTools.UserName));

                    strmessage = sbMessage.ToString();
                }

                else
                {
                   
                    // Deactivation leaves strSubject and strmessage empty; that branch sends no
                    // stage, resource or mail rows.
                    eOperation = Shared.NucleusEnumerators.WorkFlow.Operations.DeactivateStage;
                    sMsg = WMsg.MsgManager.GetMessage("M_17318F");

                }
                #endregion

                // The default button is No. Answering No returns before any gateway call, and a
                // blank message skips the prompt.
                if (!string.IsNullOrWhiteSpace(sMsg))
                {
                    if (MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
                }
                // GetSchema fills oDsSchema with the empty input tables for this operation and
                // fills strRoleId, whose last entry serves as the error text on a later failure.
                eReturnCode = oWFGateWay.GetSchema(eOperation, ref oDsSchema, ref strRoleId);

                if (eReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Failure)
                {
                    // sError is usually still empty here, so the catch only logs this message and
                    // does not show it.
                    throw (new Exception(WMsg.MsgManager.GetMessage("M_5988")));
                }
                // Reset so that only the ValidateWFProcess or WFProcess result below decides
                // success.
                eReturnCode = NucleusEnumerators.ReturnCode_Nucleus.Failure;
                if (bActivateDeactivate)
                {
                    // Every row built for activation uses PROCESS_ID 1, the same value across
                    // INPUT_MAIN, INPUT_STAGES, INPUT_RESOURCES and INPUT_MAIL.
                    oDr = oDsSchema.Tables["INPUT_MAIN"].NewRow();
                    oDr["PROCESS_ID"] = 1;
                    oDr["RUN_ID"] = iRunId;
                    oDr["STAGE_ID"] = vSelectedStageId;

                    oDsSchema.Tables["INPUT_MAIN"].Rows.Add(oDr);

                   


                    oDr = oDsSchema.Tables["INPUT_STAGES"].NewRow();
                    oDr["PROCESS_ID"] = 1;
                    oDr["STAGE_ID"] = vSelectedStageId;
                    // The same subject goes into the task-for-next-stage, CC task and routing
                    // comment columns.
                    oDr["TASK_FOR_NEXT_STAGE"] = oTools.CompileSQL(strSubject);
                    oDr["TASK_FOR_NEXT_STAGE_CC_USER"] = oTools.CompileSQL(strSubject);
                    oDr["ROUTING_COMMENTS"] = oTools.CompileSQL(strSubject);
                    oDsSchema.Tables["INPUT_STAGES"].Rows.Add(oDr);

                    // With runtime users, each row becomes one resource. With none, the current
                    // login alone becomes a TO resource.
                    if (oDsWfRunTime != null && oDsWfRunTime.Tables.Count > 0 && oDsWfRunTime.Tables[0].Rows.Count > 0)
                    {

                        for (int i = 0; i < oDsWfRunTime.Tables[0].Rows.Count; i++)
                        {
                            oDr = oDsSchema.Tables["INPUT_RESOURCES"].NewRow();
                            oDr["PROCESS_ID"] = 1;
                            oDr["STAGE_ID"] = oDsWfRunTime.Tables[0].Rows[i]["STAGE_ID"];
                            oDr["LOGIN_NAME"] = oDsWfRunTime.Tables[0].Rows[i]["LOGIN_NAME"].ToString().Trim();

                            // CC_USER "1" maps to ResourceStatus.CC; "0", an empty value or
                            // anything unparsable maps to ResourceStatus.TO.
                            Int32.TryParse(oDsWfRunTime.Tables[0].Rows[i]["CC_USER"].ToString(), out iIsCCResource);
                            oDr["RESOURCE_TYPE"] = (iIsCCResource == 1) ? (int)Workflow.cInput_Resources.ResourceStatus.CC : (int)Workflow.cInput_Resources.ResourceStatus.TO;
                            oDr["SEQUENCE"] = oDsWfRunTime.Tables[0].Rows[i]["SEQUENCE"];

                            // PLAN_DATE is set only when it parses, so an empty plan date leaves
                            // the column at the schema's default.
                            if (DateTime.TryParse(oDsWfRunTime.Tables[0].Rows[i]["PLAN_DATE"].ToString(), out plan_date)) oDr["PLAN_DATE"] = plan_date;

                            oDsSchema.Tables["INPUT_RESOURCES"].Rows.Add(oDr);

                        }

                        // Exactly one mail row carries the subject and body for all the resources
                        // added above.
                        oDr = oDsSchema.Tables["INPUT_MAIL"].NewRow();
                        oDr["PROCESS_ID"] = 1;
                        oDr["MAIL_SUBJECT"] = oTools.CompileSQL(strSubject);
                        oDr["MAIL_CONTENT"] = oTools.CompileSQL(strmessage);


                        oDsSchema.Tables["INPUT_MAIL"].Rows.Add(oDr);
                    }
                    else
                    {
                        // Fallback when ReDefineUserList leaves no rows: the logged-in user is the
                        // single TO recipient, with no SEQUENCE or PLAN_DATE.
                        oDr = oDsSchema.Tables["INPUT_RESOURCES"].NewRow();
                        oDr["PROCESS_ID"] = 1;
                        oDr["STAGE_ID"] = vSelectedStageId;
                        oDr["LOGIN_NAME"] = oTools.CompileSQL(oTools.LoginName);
                        oDr["RESOURCE_TYPE"] = (int)Workflow.cInput_Resources.ResourceStatus.TO;
                        oDsSchema.Tables["INPUT_RESOURCES"].Rows.Add(oDr);

                        oDr = oDsSchema.Tables["INPUT_MAIL"].NewRow();
                        oDr["PROCESS_ID"] = 1;
                        oDr["MAIL_SUBJECT"] = oTools.CompileSQL(strSubject);
                        oDr["MAIL_CONTENT"] = oTools.CompileSQL(strmessage);


                        oDsSchema.Tables["INPUT_MAIL"].Rows.Add(oDr);
                    }

                    // All added rows are marked Unchanged before the schema goes to
                    // ValidateWFProcess.
                    oDsSchema.AcceptChanges();
                    eReturnCode = oWFGateWay.ValidateWFProcess(eOperation, ref oDsSchema, ref strRoleId);
                }
                else
                {


                    // The deactivation request carries only RUN_ID and STAGE_ID; no PROCESS_ID,
                    // resources or mail are set.
                    oDr = oDsSchema.Tables["INPUT_MAIN"].NewRow();
                    oDr["RUN_ID"] = iRunId;
                    oDr["STAGE_ID"] = vSelectedStageId;
                    oDsSchema.Tables["INPUT_MAIN"].Rows.Add(oDr);
                    oDsSchema.AcceptChanges();

                    eReturnCode = oWFGateWay.WFProcess(eOperation, ref oDsSchema, ref strRoleId);
                }

                // A column _NUCLEUS_ERROR_MESSAGE_ on INPUT_MAIN takes priority, read from its
                // first row. Otherwise the last strRoleId entry, passed through RemoveMessageTag,
                // becomes the error. Either way sError is filled, so the catch shows it.
                if (eReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Failure)
                {
                    if (oDsSchema.Tables["INPUT_MAIN"].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                    {
                        sError = oDsSchema.Tables["INPUT_MAIN"].Rows[0]["_NUCLEUS_ERROR_MESSAGE_"].ToString();
                        throw (new Exception(sError));
                    }
                    sError = oWFGateWay.RemoveMessageTag(strRoleId[strRoleId.Length - 1].ToString());
                    throw (new Exception(sError));
                }
                // A return code that is neither Failure nor Success changes nothing on screen.
                if (eReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Success)
                {
                    if (bActivateDeactivate)
                    {
                        // oDsSelectedStage and oDsNextStages end up as the same copy of the
                        // selection, after DisplayNextStage has shown it.
                        oDsSelectedStage = null;
                        oDsSelectedStage = new DataSet();
                       
                            oDsSelectedStage = oDsSelectedStages.Copy();
                            DisplayNextStage(oDsSelectedStage);

                            oDsNextStages = oDsSelectedStage;
                        

                        rpSend.Visible = true;




                        if (oDsWfRunTime != null && oDsWfRunTime.Tables.Count > 0 && oDsWfRunTime.Tables[0].Rows.Count > 0)
                        {

                            // The runtime rows are filtered again by stage and split by CC_USER.
                            // Rows whose CC_USER is neither 0 nor 1 appear in neither list.
                            DataRow[] drResourcesTO = oDsWfRunTime.Tables[0].Select(" CC_USER = 0 " + " AND  STAGE_ID = " + vSelectedStageId);
                            DataRow[] drResourcesCC = oDsWfRunTime.Tables[0].Select(" CC_USER = 1 " + " AND  STAGE_ID = " + vSelectedStageId);

                            if (drResourcesTO.Length > 0)
                            {
                                for (int k = 0; k < drResourcesTO.Length; k++)
                                {
                                    // Two TO rows give "u1(User One);u2(User Two);" before the
                                    // trailing semicolon is trimmed below.
                                    sToUser = sToUser + drResourcesTO[k]["LOGIN_NAME"].ToString() + "(" + drResourcesTO[k]["USER_NAME"].ToString() + ");";

                                }
                                if (sToUser.Length > 0 && sToUser.EndsWith(";")) sToUser = sToUser.Substring(0, sToUser.Length - 1);
                            }
                            if (drResourcesCC.Length > 0)
                            {
                                for (int k = 0; k < drResourcesCC.Length; k++)
                                {
                                    sCcUser = sCcUser + drResourcesCC[k]["LOGIN_NAME"].ToString() + "(" + drResourcesCC[k]["USER_NAME"].ToString() + ");";

                                }
                                if (sCcUser.Length > 0 && sCcUser.EndsWith(";")) sCcUser = sCcUser.Substring(0, sCcUser.Length - 1);
                            }
                        }

                        // A non-empty box gets regular black text, the same style the KeyPress
                        // handlers apply when they clear Tag-matching text.
                        txtToUser.Text = oTools.CompileSQL(sToUser);
                        if (txtToUser.Text.Length > 0)
                        {
                            txtToUser.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
                            txtToUser.ForeColor = Color.Black;
                        }
                        txtCcUser.Text = oTools.CompileSQL(sCcUser);
                        if (txtCcUser.Text.Length > 0)
                        {
                            txtCcUser.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
                            txtCcUser.ForeColor = Color.Black;
                        }
                        // Called with both text lengths whenever either box is empty.
                        if (txtToUser.Text.Length == 0 || txtCcUser.Text.Length == 0) RunningTextToCcUser(true, txtToUser.Text.Length, txtCcUser.Text.Length);


                        // The stage id and both send options are set before HideControls and
                        // ShowControls run.
                        rcMain.SelectedPage = rpSend;
                        eSendUIOtpion = cWorkFlow.SendUIOption.Send;
                        eSendOption = cWorkFlow.SendOption.ActivateDeactivateStage;


                        this.iCurrentStageId = vSelectedStageId;
                        HideControls();
                        ShowControls();
                        // The subject and body are also kept in fields for later use by the form.
                        sActivateSubject = oTools.CompileSQL(strSubject);
                       sActivateMessage = oTools.CompileSQL(strmessage);

                        this.txtSubject.Text = oTools.CompileSQL(strSubject);
                        // Files are deleted first because Directory.Delete without the recursive
                        // flag removes only an empty directory.
                        if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            DirectoryInfo reports = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                            foreach (FileInfo xfile in reports.GetFiles())
                            {
                                xfile.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                      
                            // The folder is rebuilt, so the HTML file always holds only this
                            // message's body.
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

                            // The body goes through CompileSQL and then ReplaceTags with false
                            // before it is written; ReplaceTags can set sError.
                            File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oTools.CompileSQL(strmessage), false, ref sError));
                        // The mail editor is pointed at the freshly written file, so it shows the
                        // activation body.
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    else
                    {
                        // ShowPreview and then Refresh are called by name through reflection. If
                        // either method is missing, the resulting exception is caught and logged.
                        ofWfPreview.GetType().InvokeMember("ShowPreview", BindingFlags.InvokeMethod, null, ofWfPreview, null);
                        ofWfPreview.GetType().InvokeMember("Refresh", BindingFlags.InvokeMethod, null, ofWfPreview, null);
                    }
                }
            }
            catch (Exception ex)
            {

                // Text already in sError is shown as a warning. Any other exception is only logged
                // with this method's name, and a failure while logging is swallowed.
                if (sError.Length > 0)
                {                    
                    MessageBox.Show(sError, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiActivateDeactivate_ItemClick()", this.Name, "Workflow");
                }
                catch
                {
                }
            }

        }


        /// <summary>
        /// true sets the activate caption and tooltip from message captions, large image 31 and
        /// bActivateDeactivate = true. false sets a fixed "Deactivate" caption, image 32 and the
        /// flag to false. New tooltip items are built on each call, and SuperTip is cleared first
        /// so items do not pile up.
        /// </summary>
        public void Activate_DeActivateStage(bool bFlag)
        {
            try
            {
                ttTitleItem = new ToolTipTitleItem();
                ttTooltip = new ToolTipItem();              
                if (bFlag)
                {
                    
                    this.bbiActivateDeactivate.Caption = WMsg.MsgManager.GetCaptions("M_8507");
                    this.bbiActivateDeactivate.SuperTip.Items.Clear();
                    ttTitleItem.Text = WMsg.MsgManager.GetCaptions("M_8507");
                    ttTooltip.Text = WMsg.MsgManager.GetCaptions("M_8506");
                    this.bbiActivateDeactivate.SuperTip.Items.Add(ttTitleItem);
                    this.bbiActivateDeactivate.SuperTip.Items.Add(ttTooltip);
                    this.bbiActivateDeactivate.LargeImageIndex = 31;
                    bActivateDeactivate = true;
                }
                else
                {

                    this.bbiActivateDeactivate.Caption = "Deactivate";
                    this.bbiActivateDeactivate.SuperTip.Items.Clear();
                    ttTitleItem.Text = "Deactivate";
                    ttTooltip.Text = WMsg.MsgManager.GetCaptions("M_8508");
                    this.bbiActivateDeactivate.SuperTip.Items.Add(ttTitleItem);
                    this.bbiActivateDeactivate.SuperTip.Items.Add(ttTooltip);
                    this.bbiActivateDeactivate.LargeImageIndex = 32;
                    bActivateDeactivate = false;

                }


            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "Activate_DeActivateStage", this.Name, "Workflow");
                }
                catch
                {
                }

            }
        }


        /// <summary>
        /// Reads SEND_MAIL_THROUGH_OUTLOOK for the current login into iEnableOutlook, then checks
        /// bbcYes when it is 1 and bbcNo otherwise. With no row, iEnableOutlook keeps its earlier
        /// value; an unparsable value becomes 0. The toggles change only when GetData returns 1.
        /// </summary>
        private void EnableOutlookMail()
        {
            string[] strExec = new string[1];
            string[] strRetVal = new string[1];
            string errMsg = string.Empty;
            DataSet ds = new DataSet();
            int iRetVal = -1;
            try
            {

                strExec[0] = "*, SELECT SEND_MAIL_THROUGH_OUTLOOK FROM USER_CACHE WHERE LOGIN_NAME= N'" + oTools.CompileSQL(oTools.LoginName) + "'";
                iRetVal = oTools.GetData(oTools.Native, strExec, ref ds, ref errMsg);

                if (iRetVal == 1)
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        int.TryParse(ds.Tables[0].Rows[0]["SEND_MAIL_THROUGH_OUTLOOK"].ToString(), out iEnableOutlook);
                    }
                    if (this.iEnableOutlook == 1)
                    {
                        this.bbcYes.Checked = true;
                        this.bbcNo.Checked = false;
                    }
                    else
                    {
                        this.bbcYes.Checked = false;
                        this.bbcNo.Checked = true;
                    }
                }

            }

            catch (Exception ex)
            {
                // Unlike the other handlers here, a failure is shown to the user as well as
                // logged.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "EnableOutlookMail ", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }



        /// <summary>
        /// Writes iEnableOutlook back to USER_CACHE for the current login. It only updates an
        /// existing row, never inserts one, and the ExecuteSQL result is not checked.
        /// </summary>
        private void CacheOutlookMail()
        {
            string[] strQry = new string[1];
            string[] strRet = new string[1];
            string errMsg = string.Empty;
            int iRetVal = -1;
            try
            {
                strQry[0] = "IF EXISTS(SELECT SEND_MAIL_THROUGH_OUTLOOK FROM USER_CACHE WHERE LOGIN_NAME=  N'" + oTools.CompileSQL(oTools.LoginName) + "' ) UPDATE USER_CACHE SET SEND_MAIL_THROUGH_OUTLOOK=" + this.iEnableOutlook + "  WHERE LOGIN_NAME= N'" + oTools.CompileSQL(oTools.LoginName) + "'";
                iRetVal = oTools.ExecuteSQL(oTools.Native, strQry, ref strRet, ref errMsg);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "CacheOutlookMail ", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }



        #endregion

        /// <summary>
        /// When the box text equals its Tag, the text and Tag are cleared and black regular text is
        /// set. KeyPress fires before the character is inserted, so the typed key lands in an empty
        /// box. Once Tag is null, later keys leave the text alone.
        /// </summary>
        private void txtCcUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                string message = ((RichTextBox)sender).Text;
                if (txtCcUser.Tag != null && message == (txtCcUser.Tag.ToString()))
                {
                    txtCcUser.Text = String.Empty;
                    txtCcUser.Tag = null;
                    txtCcUser.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
                    txtCcUser.ForeColor = Color.Black;
                }

            }

            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtCcUser_KeyPress ", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same rule as txtCcUser_KeyPress, applied to the To box.
        /// </summary>
        private void txtToUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                string message = ((RichTextBox)sender).Text;
                if (txtToUser.Tag!=null && message == (txtToUser.Tag.ToString()))
                {
                    txtToUser.Text = String.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
                    txtToUser.ForeColor = Color.Black;
                }
            }

            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtToUser_KeyPress ", this.Name, " Workflow");
                }
                catch
                {
                }
            }

        }

    }
}
