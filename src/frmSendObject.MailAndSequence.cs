/*
 * Handles two toolbar actions of the send-object form and checks mandatory custom properties for
 * the object of a workflow run. The mail action opens a modal dialog, then writes the accepted
 * HTML body to a file under the user's local app-data folder and points lambEditor at it. The
 * sequence action parses the To and Cc text into login names, validates them and builds the user
 * list. It then lets a modal dialog reorder the users and merges the result into the stage-user
 * table. Both handlers share form state: oTools, sErr, oDtToUser, oDsStageUsers, the login-name
 * fields and iDefaultMailIntimation. The dialogs' values are read back only when FormOperation is
 * 1. ValidateCustomProperties finds the run's workflow, team and object, loads the mandatory
 * property links for a stage and returns -1 with a message when a mandatory field is empty.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Shared;
using CustomizedControls;
using Utilities;
using WrenchEditorControl;
using System.IO;
using DevExpress.XtraBars;
namespace Workflow
{
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        private void rbtnNextStage_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
        }

        /// <summary>
        /// Call the configure mail to set the subject and body content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiConfigureMail_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            // Declared outside the try so the finally block can clear the reference whichever way
            // the handler exits.
            frmWFConfigureMail frmWFConfigureMail = null;
            try
            {
                // The dialog is built around the form's shared oTools instance, passed by
                // reference.
                frmWFConfigureMail = new frmWFConfigureMail(ref oTools);
                // The editor's current HTML goes through ReplaceTags with true on the way into the
                // dialog. The edited message comes back through ReplaceTags with false before it
                // is written to disk. Any error text lands in the sErr field.
                frmWFConfigureMail.Message = oTools.ReplaceTags(lambEditor.DocumentText, true, ref sErr);
                frmWFConfigureMail.Subject = txtSubject.Text;
                // The object, routing and workflow identifiers are passed through unchanged so the
                // dialog can work on the same object and routing as this form.
                frmWFConfigureMail.ObjectId = iObjectId;
                frmWFConfigureMail.ObjectType = sObjectType;
                frmWFConfigureMail.RoutingID = iRoutingId;
                frmWFConfigureMail.RoutingSubID = iRoutingSubId;
                frmWFConfigureMail.DefaultMailIntimation = iDefaultMailIntimation;
                frmWFConfigureMail.WorkflowType = eWFType;
                // ShowDialog is modal, so everything below runs only after the user closes the
                // dialog.
                frmWFConfigureMail.ShowDialog();
            
                // Only FormOperation 1 applies the dialog's results. Any other value leaves the
                // editor body, subject and intimation setting as they were.
                if (frmWFConfigureMail.FormOperation == 1)
                {
                    // The editor text is cleared before the new body is loaded through its URI at
                    // the end of this block.
                    lambEditor.DocumentText = string.Empty;
                    txtSubject.Text = frmWFConfigureMail.Subject;
                    // The content folder is emptied and removed so that only the freshly written
                    // file is left in it. Directory.Delete without the recursive flag needs an
                    // empty folder, which is why the files are deleted first. A subfolder inside
                    // would make it throw, and the catch would then skip the remaining steps,
                    // including Close.
                    if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                    {
                        DirectoryInfo DII_D1 = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        foreach (FileInfo File in DII_D1.GetFiles())
                        {
                            File.Delete();
                        } 
                        System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    }

                    // Because of the block above, the folder is recreated here on every accepted
                    // run.
                    if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                    if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                        System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

                    // File.WriteAllText creates the file or overwrites it, so the file always
                    // holds just the latest accepted message after tag replacement.
                    System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(frmWFConfigureMail.Message, false, ref sErr));
                    // The editor loads the body from the file path rather than from DocumentText,
                    // so later reads of the editor see the written file's content.
                    lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    // The intimation choice made in the dialog is kept on the form for later use.
                    iDefaultMailIntimation = frmWFConfigureMail.DefaultMailIntimation;
                }
                // Close runs only on the normal path. After an exception the dialog object is
                // merely dropped in the finally block.
                frmWFConfigureMail.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    // Logging sits in its own try so that a failure while logging cannot escape
                    // the event handler. Unlike the sequence handler, this one shows the user no
                    // message on failure.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiConfigureMail_ItemClick", this.Name, " Document");
                }
                catch { }
            }
            finally
            {
                frmWFConfigureMail = null;
            }
        }

        /// <summary>
        /// Call update sequence form to set the sequence of users selection for subsequent users.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiUpdateSeq_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmWFUpdateSequence frmWFUpdateSequence = null;
            // Filled by ValidateLoginAndMailId and then handed to MakeUserList.
            DataSet dsValidatedUsers = new DataSet();
            MailTools oMailTools = new MailTools(ref oTools);
            BarEditItem beiStage = null;
            string sStageId = string.Empty;
            int iLineId = -1;

            // These form fields are reset on every click so that names from an earlier run cannot
            // reach the validation below.
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            bool bRes = false;
            string sMessage = string.Empty;

            try
            {

                // When a preview form exists, its stage resource details are applied to oDtToUser
                // before the user lists are parsed again.
                if (ofWfPreview != null)
                {
                    UpdatePlannedDate_Sequence(ref oDtToUser, ofWfPreview.StageResourceDetails);
                }
                
                if (txtToUser.Text.Length > 0)
                {
                    // Get_SendUsers_List turns the To text into login names in sToLoginNames. A
                    // false result with a message stops the handler. A false result with an empty
                    // message lets it carry on.
                    bRes = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sMessage);

                    if (!bRes)
                    {
                        if (sMessage.Length > 0)
                        {
                            MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                if (txtCcUser.Text.Length > 0)
                {
                    // A Cc failure only warns and does not return, so validation goes ahead with
                    // whatever sCcLoginNames now holds.
                    bRes = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sMessage);

                    if (!bRes)
                    {
                        if (sMessage.Length > 0)
                        {
                            MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }

                // Both name lists are checked together. Any result other than 1 stops the handler
                // and shows the message that was filled in.
                int iValidate = oMailTools.ValidateLoginAndMailId(ref dsValidatedUsers, sToLoginNames, sCcLoginNames, "", true, false, true, ref sMessage);

                if (iValidate != 1)
                {
                    MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // MakeUserList builds from the validated set and must return 1. If it fails with
                // an empty message, the handler stops without telling the user.
                int iRes = MakeUserList(dsValidatedUsers, ref sMessage);

                if (iRes != 1)
                {
                    if (sMessage.Length > 0)
                        MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                    frmWFUpdateSequence = new frmWFUpdateSequence(ref oTools);
                    // DataTable.Copy gives the dialog its own table of structure and rows. If the
                    // dialog is cancelled, the form's oDtToUser stays as it was.
                    frmWFUpdateSequence.Users = oDtToUser.Copy();
                    frmWFUpdateSequence.WorkflowType = eWFType;
                    frmWFUpdateSequence.SendOption = eSendOption;

                    // SendRule is set only for unguided workflows. The rule is matched by
                    // comparing the text of the bar item's value with the text of the first or
                    // second item: the first gives 0, the second gives 1, and any other value
                    // leaves SendRule unset. A null EditValue throws here and ends in the catch
                    // below.
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        if (beiSendRule.EditValue.ToString().Equals(riSendRule.Items[0].ToString()))
                        {
                            frmWFUpdateSequence.SendRule = 0;
                        }
                        else if (beiSendRule.EditValue.ToString().Equals(riSendRule.Items[1].ToString()))
                        {
                            frmWFUpdateSequence.SendRule = 1;
                        }
                    }
                    frmWFUpdateSequence.ShowDialog();

                    if (frmWFUpdateSequence.FormOperation == 1)
                    {
                        // The form now holds the dialog's table instead of the copy that was
                        // passed in.
                        oDtToUser = frmWFUpdateSequence.Users;
                        // AcceptChanges clears the rows' pending states before the table is keyed
                        // and merged.
                        oDtToUser.AcceptChanges();

                        // For a Forward send the stage-user table is not updated and keeps its
                        // earlier rows.
                        if (eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            // The merge runs only when the stage-user set has a first table with
                            // at least one row.
                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                            {
                                DataColumn[] colPK = null;
                                DataColumn[] colPK2 = null;
                                try
                                {
                                    // The current keys are saved so the finally block can put them
                                    // back. The PrimaryKey getter returns an empty array rather
                                    // than null when no key is set, which is why the restore
                                    // checks Length.
                                    colPK = oDsStageUsers.Tables[0].PrimaryKey;
                                    colPK2 = oDtToUser.PrimaryKey;
                                    
                                    // The keys are cleared before new composite keys are assigned
                                    // on both tables.
                                    oDsStageUsers.Tables[0].PrimaryKey = null;
                                    oDtToUser.PrimaryKey = null;
                                    // A composite key on STAGE_ID, LOGIN_NAME and CC_USER lets
                                    // Merge match rows across the two tables. A user listed in
                                    // both tables for the same stage with the same CC_USER value
                                    // is updated in place. A user present only in oDtToUser is
                                    // added as a new row.
                                    oDsStageUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsStageUsers.Tables[0].Columns["STAGE_ID"]
                         ,oDsStageUsers.Tables[0].Columns["LOGIN_NAME"], oDsStageUsers.Tables[0].Columns["CC_USER"]};
                                    oDsStageUsers.Tables[0].AcceptChanges();
                                    oDtToUser.PrimaryKey = new DataColumn[] { oDtToUser.Columns["STAGE_ID"]
                         ,oDtToUser.Columns["LOGIN_NAME"], oDtToUser.Columns["CC_USER"]};
                                    oDtToUser.AcceptChanges();
                                    // With preserveChanges false, the incoming values from
                                    // oDtToUser overwrite the matched rows. The default schema
                                    // action adds any columns that only oDtToUser has.
                                    oDsStageUsers.Tables[0].Merge(oDtToUser, false);
                                    oDsStageUsers.Tables[0].AcceptChanges();
                                }
                                finally
                                {
                                    // This finally block runs even if the merge throws. Setting a
                                    // primary key makes its columns reject DBNull, so the keys are
                                    // dropped and AllowDBNull is turned back on for all three
                                    // columns of both tables.
                                    oDsStageUsers.Tables[0].PrimaryKey = null;
                                    oDsStageUsers.Tables[0].Columns["STAGE_ID"].AllowDBNull = true;
                                    oDsStageUsers.Tables[0].Columns["LOGIN_NAME"].AllowDBNull = true;
                                    oDsStageUsers.Tables[0].Columns["CC_USER"].AllowDBNull = true;
                                    oDsStageUsers.Tables[0].AcceptChanges();

                                    oDtToUser.PrimaryKey = null;
                                    oDtToUser.Columns["STAGE_ID"].AllowDBNull = true;
                                    oDtToUser.Columns["LOGIN_NAME"].AllowDBNull = true;
                                    oDtToUser.Columns["CC_USER"].AllowDBNull = true;
                                    oDtToUser.AcceptChanges();


                                    // The saved key is restored only if the table had one. An
                                    // empty saved array leaves the table without a key.
                                    if (colPK.Length != 0)
                                    {
                                        oDsStageUsers.Tables[0].PrimaryKey = colPK;
                                    }
                                    oDsStageUsers.Tables[0].AcceptChanges();


                                    if (colPK2.Length != 0)
                                    {
                                        oDtToUser.PrimaryKey = colPK2;
                                    }
                                    oDtToUser.AcceptChanges();
                                }
                            }
                        }
                    }
                    frmWFUpdateSequence.Close();
            }
            catch (Exception ex)
            {
                // The message is M_1460 followed by the exception text, or M_1457 alone when the
                // exception carries no text.
                if (ex.Message.Length > 0)
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1460") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    // Logging failures are swallowed so the handler never rethrows.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiUpdateSeq_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // The locals are only dropped here, not disposed.
                frmWFUpdateSequence = null;
                oMailTools = null;
                dsValidatedUsers = null;
            }

        }

        /// <summary>
        /// Time logging function to log the performance of the functions.
        /// </summary>
        /// <param name="sOperatin"></param>
        private void TimeLogging(string sOperatin)
        {
            bool bAppend = true;
            string sFileName = Application.StartupPath.ToString() + "\\TimeLog.txt";
            try
            {
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void SetValue()
        {
        }

        private int validateCheckOut()
        {
            int iRetVal = -1;
            try
            {
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "validateCheckOut", this.Name, "Workflow");
                }
                catch
                {
                }
            }
            return iRetVal;
        }


        /// <summary>
        /// Returns 1 when no mandatory custom property linked to stage iStage_id is empty for the
        /// run's object. It returns -1 with the M_6170 message when one is empty, and -1 with the
        /// last database error when a query fails or another exception occurs.
        /// </summary>
        private int ValidateCustomProperties(int iRunid, int iStage_id, ref string sErr)
        {
            // Reused to hold each GetData result. A value other than 1 is turned into an
            // exception.
            int iRetVal = -1;
            int iWfID = -1;
            int iWfTeamID = -1;
            int iObjectID = -1;
            int iObjectType = -1;
            int iRevisionNo = 0;
            // Stays -1 when no object-type branch below sets it, and it is then still formatted
            // into the mandatory queries.
            int GenoKey = -1;
            bool blnMandatory = false;
            DataSet dsMandatory = new DataSet();
            DataSet dsCharInfo = new DataSet();
            DataSet dsWfData = new DataSet();
            DataSet dsObjData = new DataSet();
            string[] param = null;
            string sFieldName = "";
            string sError = "";
            blnMandatory = false;


            try
            {

                // To get Workflow_id , Workflow_Team_id , Object_Id , Object_type,Obj_Revision , GenoKey

                if (iRunId > 0)
                {
                    // The guard above reads iRunId, a member separate from the iRunid parameter,
                    // which is the value formatted into this query.
                    param = new string[1];
                    param[0] = string.Format(@"*,
                                               SELECT WR.WF_TEAM_ID,WTM.WF_ID,WR.OBJECT_TYPE,WR.OBJECT_ID FROM WF_RUN WR 
                                    INNER JOIN WF_TEAM_MST WTM ON WR.WF_TEAM_ID = WTM.WF_TEAM_ID 
                                               WHERE WR.RUN_ID = {0} ", iRunid);
                    // GetData runs each "*,"-prefixed statement in param against oTools.Native.
                    // The code reads one result table per statement, as the two-statement query
                    // further down shows.
                    iRetVal = oTools.GetData(oTools.Native, param, ref dsWfData, ref sError);
                    // The error text is thrown and then copied into sErr by the catch at the end.
                    if (iRetVal != 1) throw new Exception(sError);
                    if (dsWfData != null && dsWfData.Tables.Count > 0 && dsWfData.Tables[0].Rows.Count > 0)
                    {
                        // The empty-string checks skip DBNull, whose ToString gives "". If a
                        // present value fails Int32.TryParse, the out value becomes 0 rather than
                        // staying -1.
                        if (dsWfData.Tables[0].Rows[0]["WF_ID"].ToString() != "")
                        {
                            Int32.TryParse(dsWfData.Tables[0].Rows[0]["WF_ID"].ToString(), out iWfID);
                        }
                        if (dsWfData.Tables[0].Rows[0]["WF_TEAM_ID"].ToString() != "")
                        {
                            Int32.TryParse(dsWfData.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iWfTeamID);
                        }
                        if (dsWfData.Tables[0].Rows[0]["OBJECT_ID"].ToString() != "")
                        {
                            Int32.TryParse(dsWfData.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectID);
                        }
                        // DOC, TSK and PRT each look up the generic key and revision in their own
                        // table and set iObjectType to 0, 1 and 2.
                        if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC" ||
                                                                        dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK"
                                                                        ||  dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                        {
                            param = new string[1];
                            if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                            {
                                param[0] = @"*,SELECT GENO_KEY,INT_REV_NO as REVISION_NO FROM DOC_INFO WHERE IDOC_ID = " + iObjectID + @"";
                                iObjectType = 0;
                            }
                            if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                param[0] = @"*,SELECT GENO_KEY,TASK_REVNO  AS REVISION_NO FROM WBS_DETAILS WHERE TASK_ID = " + iObjectID + @"";
                                iObjectType = 1;
                            }
                            if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                            {
                                param[0] = @"*,SELECT GENO_KEY,INT_REV_NO AS REVISION_NO FROM PART_MASTER WHERE PART_ID = " + iObjectID + @"";
                                iObjectType = 2;
                            }
                            iRetVal = oTools.GetData(oTools.Native, param, ref dsObjData, ref sError);
                            if (iRetVal != 1) throw new Exception(sError);
                            if (dsObjData != null && dsObjData.Tables.Count > 0 && dsObjData.Tables[0].Rows.Count > 0)
                            {
                                // The revision is read only when GENO_KEY is non-empty, so
                                // iRevisionNo otherwise stays 0.
                                if (dsObjData.Tables[0].Rows[0]["GENO_KEY"].ToString() != "")
                                {
                                    Int32.TryParse(dsObjData.Tables[0].Rows[0]["GENO_KEY"].ToString(), out GenoKey);
                                    Int32.TryParse(dsObjData.Tables[0].Rows[0]["REVISION_NO"].ToString(), out iRevisionNo);
                                }
                            }
                        }
                        else if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DCR")
                        {
                            // DCR and DCN need no query: GenoKey and iObjectType are fixed values.
                            GenoKey = 6;
                            iObjectType = 3;
                        }
                        else if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DCN")
                        {
                            GenoKey = 7;
                            iObjectType = 4;
                        }
                        else if (dsWfData.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
                        {
                            // For a BOM, the usage id is used as the key and the object code is
                            // 15.
                            param[0] = @"*,SELECT INT_REV_NO  AS REVISION_NO,BOM_USAGE_ID  FROM BOM_HDR WHERE BOM_ID = " + iObjectID + @"";
                            // Here param is still the one-element array from the run query, so its
                            // single slot is simply overwritten.
                            iRetVal = oTools.GetData(oTools.Native, param, ref dsObjData, ref sError);
                            if (iRetVal != 1) throw new Exception(sError);
                            if (dsObjData != null && dsObjData.Tables.Count > 0 && dsObjData.Tables[0].Rows.Count > 0)
                            {
                                if (dsObjData.Tables[0].Rows[0]["REVISION_NO"].ToString() != "")
                                {
                                    Int32.TryParse(dsObjData.Tables[0].Rows[0]["REVISION_NO"].ToString(), out iRevisionNo);
                                }
                                if (dsObjData.Tables[0].Rows[0]["BOM_USAGE_ID"].ToString() != "")
                                {
                                    // For a BOM, the usage id takes the place of the key in the
                                    // mandatory queries below.
                                    Int32.TryParse(dsObjData.Tables[0].Rows[0]["BOM_USAGE_ID"].ToString(), out GenoKey);
                                }
                            }
                            iObjectType = 15;
                        }
                    }
                }


                // To get Mandatory properties
                param = new string[2];
                // The first statement finds links tied to the run's team through WF_TEAM_MST. The
                // second finds links tied directly to the workflow id. Both keep only links whose
                // source stage is iStage_id and whose destination is -1 or iSelectedStageId. For
                // example, with iSelectedStageId 12, links with a destination of -1 or 12 qualify.
                param[0] = string.Format(@"*,
                                        SELECT CWL.CHAR_ID,COT.FIELD_NAME,CWL.IS_MANDATORY,CWL.CLASS_ID 
                                        FROM CUSTOM_OBJ_TYPE_CLASS_LINK CTCL 
	                        INNER JOIN	CUSTOM_CLASS_WORKFLOW_LINK CWL ON CWL.O_C_LINK_ID = CTCL.O_C_LINK_ID
	                        INNER JOIN  CUSTOM_CHAR_MSTR CCM ON CWL.CHAR_ID = CCM.CHAR_ID
                            INNER JOIN CUSTOM_OBJECT_TYPE_CHAR_LINK COT ON CCM.CHAR_ID = COT.CHAR_ID AND COT.OBJECT_TYPE = CTCL.FIELD_OBJECT_TYPE
	                        INNER JOIN  WF_TEAM_MST WTM ON WTM.WF_TEAM_ID = CWL.WF_TEAM_ID
	                        INNER JOIN  WF_STAGE_DET WSD ON WSD.WF_ID = WTM.WF_ID 
				                        WHERE CTCL.OBJ_TYPE_ID = {0} AND WSD.STAGE_ID = {1}   AND CWL.SOURCE_STAGE_ID = {1}
                                        AND CWL.WF_TEAM_ID = {2} AND (CWL.DESTINATION_STAGE_ID=-1 OR CWL.DESTINATION_STAGE_ID={3})", GenoKey, iStage_id, iWfTeamID, iSelectedStageId);

                param[1] = string.Format(@"*,SELECT CWL.CHAR_ID,COT.FIELD_NAME,CWL.IS_MANDATORY,CWL.CLASS_ID 
				                        FROM CUSTOM_OBJ_TYPE_CLASS_LINK CTCL 
	                        INNER JOIN	CUSTOM_CLASS_WORKFLOW_LINK CWL ON CWL.O_C_LINK_ID = CTCL.O_C_LINK_ID
	                        INNER JOIN  CUSTOM_CHAR_MSTR CCM ON CWL.CHAR_ID = CCM.CHAR_ID
                            INNER JOIN  CUSTOM_OBJECT_TYPE_CHAR_LINK COT ON CCM.CHAR_ID = COT.CHAR_ID AND COT.OBJECT_TYPE = CTCL.FIELD_OBJECT_TYPE	
	                        INNER JOIN  WF_STAGE_DET WSD ON WSD.WF_ID = CWL.WF_ID
				                        WHERE CTCL.OBJ_TYPE_ID = {0} AND WSD.STAGE_ID = {1}  AND CWL.SOURCE_STAGE_ID = {1}
                                        AND CWL.WF_ID = {2} AND (CWL.DESTINATION_STAGE_ID=-1 OR CWL.DESTINATION_STAGE_ID={3})", GenoKey, iStage_id, iWfID, iSelectedStageId);


                // dsMandatory comes back with the team links in Tables[0] and the workflow links
                // in Tables[1].
                iRetVal = oTools.GetData(oTools.Native, param, ref dsMandatory, ref sError);
                if (iRetVal != 1) throw new Exception(sError);
                // Tables[1] is read here after only checking that Tables.Count is greater than 0.
                // The details lookup runs only if either list has links.
                if (dsMandatory != null && dsMandatory.Tables.Count > 0 &&
                    (dsMandatory.Tables[0].Rows.Count > 0 || dsMandatory.Tables[1].Rows.Count > 0))
                {
                    sError = "";
                    param = new string[1];
                    // The branches above leave iObjectType at 0, 1, 2, 3, 4 or 15, or at -1 when
                    // none ran. Each case picks the property-details table for that type, filtered
                    // on object id, object type and revision.
                    switch (iObjectType)
                    {
                        case 0:
                            param[0] = @"*, SELECT * FROM CUSTOM_DOC_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 1:
                            param[0] = @"*, SELECT * FROM CUSTOM_TASK_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 2:
                            param[0] = @"*, SELECT * FROM CUSTOM_PART_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 5:
                            param[0] = @"*, SELECT * FROM CUSTOM_PROJECT_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 8:
                            param[0] = @"*, SELECT * FROM CUSTOM_PRODUCT_STRUCTURE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 36:
                            param[0] = @"*, SELECT * FROM CUSTOM_PRODUCT_SYSTEM_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 3:
                            param[0] = @"*, SELECT * FROM CUSTOM_CHANGE_REQUEST_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 4:
                            param[0] = @"*, SELECT * FROM CUSTOM_CHANGE_NOTE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 15:
                            param[0] = @"*, SELECT * FROM CUSTOM_BOM_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 37:
                            param[0] = @"*, SELECT * FROM CUSTOM_PROJECT_ORDER_TYPE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 10:
                            param[0] = @"*, SELECT * FROM CUSTOM_GENO_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 13:
                            param[0] = @"*, SELECT * FROM CUSTOM_TRANSMITTAL_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 20:
                            param[0] = @"*, SELECT * FROM CUSTOM_USER_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 14:
                            param[0] = @"*, SELECT * FROM CUSTOM_TIMESHEET_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 39:
                            param[0] = @"*, SELECT * FROM CUSTOM_SUBMITTAL_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 38:
                            param[0] = @"*, SELECT * FROM CUSTOM_USER_ORIGIN_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 30:
                            param[0] = @"*, SELECT * FROM CUSTOM_BOQ_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 53:
                            param[0] = @"*, SELECT * FROM CUSTOM_CRS_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 69:
                            param[0] = @"*, SELECT * FROM CUSTOM_SNAG_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 70:
                            param[0] = @"*, SELECT * FROM CUSTOM_ISSUE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 78:
                            param[0] = @"*, SELECT * FROM CUSTOM_SAFETY_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 79:
                            param[0] = @"*, SELECT * FROM CUSTOM_QUALITY_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 44:
                            param[0] = @"*, SELECT * FROM CUSTOM_TASK_RULE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;
                        case 48:
                            param[0] = @"*, SELECT * FROM CUSTOM_RULE_CHAR_DETAILS WHERE OBJECT_ID= " + iObjectID + " AND OBJECT_TYPE = " + iObjectType + " AND OBJECT_REV_NO = " + iRevisionNo + @"";
                            break;

                    }
                    // The details query reuses sError, which was reset above, so a later failure
                    // reports only this query's error.
                    iRetVal = oTools.GetData(oTools.Native, param, ref dsCharInfo, ref sError);
                    if (iRetVal != 1) throw new Exception(sError);
                    // When the object has no details row, no field is checked and the method falls
                    // through to return 1.
                    if (dsCharInfo != null && dsCharInfo.Tables.Count > 0 && dsCharInfo.Tables[0].Rows.Count > 0)
                    {
                        // Checking Mandatory Char
                        for (int i = 0; i < dsMandatory.Tables[0].Rows.Count; i++)
                        {
                            // Only links flagged "1" are checked. FIELD_NAME names a column of the
                            // first details row, and an empty or DBNull value counts as missing. A
                            // name that is not a column throws, and the catch returns -1 with the
                            // empty sError.
                            if (dsMandatory.Tables[0].Rows[i]["IS_MANDATORY"].ToString() == "1")
                            {
                                sFieldName = dsMandatory.Tables[0].Rows[i]["FIELD_NAME"].ToString();
                                if (dsCharInfo.Tables[0].Rows[0][sFieldName].ToString() == "")
                                {
                                    blnMandatory = true;
                                    break;
                                }
                            }
                            sFieldName = "";
                        }

                        // The workflow-level links are checked only when the team-level links
                        // found nothing missing. The first missing field stops the scan.
                        if (!blnMandatory)
                        {
                            for (int i = 0; i < dsMandatory.Tables[1].Rows.Count; i++)
                            {
                                if (dsMandatory.Tables[1].Rows[i]["IS_MANDATORY"].ToString() == "1")
                                {
                                    sFieldName = dsMandatory.Tables[1].Rows[i]["FIELD_NAME"].ToString();
                                    if (dsCharInfo.Tables[0].Rows[0][sFieldName].ToString() == "")
                                    {
                                        blnMandatory = true;
                                        break;
                                    }
                                }

                                sFieldName = "";
                            }
                        }
                    }
                }
                // One missing mandatory field is enough to fail, and the message does not name
                // which field.
                if (blnMandatory)
                {
                    sErr = WMsg.MsgManager.GetMessage("M_6170");
                    return -1;
                }
                return 1;
            }
            catch (Exception)
            {
                // sError holds the last GetData error, or "" when the exception came from
                // elsewhere.
                sErr = sError;
                return -1;
            }
        }
    }
}
