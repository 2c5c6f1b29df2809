/*
 * Event handlers and helpers for a form that edits the mail notifications of a workflow. On load,
 * a diagram is read from an XML file into the AddFlow control, the zoom is read from the database,
 * and the edit controls are enabled or locked by bApplyChecking. Picking a source stage, a
 * destination stage and a response looks up the matching mapping row and shows its subject and
 * HTML message. The insert button puts placeholder tags into the subject or the message. Save
 * sends rows marked "M" to the database and snapshots the mapping into oDsMailLocal, which Exit
 * copies back into oDsMail. The form hides instead of closing unless bCanClose is set.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Lassalle.Flow;
using Lassalle.PrnFlow;
using DevExpress.XtraEditors;
using Search;
using Shared;
using Nucleus_GateWay;
using FileManager;
using WMsg;

namespace Workflow
{
    /// <summary>
    /// Form to edit the workflow notifications.
    /// </summary>
    public partial class frmWFMailConfig : Form
    {
        private void frmWFMailConfig_Activated(object sender, EventArgs e)
        {
            try
            {
            }
            catch { }
        }
        /// <summary>
        /// Calls ShowSerachWF() to call the search workflow form.
        /// </summary>
        private void btnSearchWF_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception raised while the modal search form is open is only logged, so the
                // user sees no message.
                ShowSerachWF();
            }
            catch (Exception er)
            {
                try
                {
                    // The inner try keeps a failure inside the logger from escaping the event
                    // handler. The same pattern is used in the other handlers below.
                    oTools.ErrorLog(er.ToString(), er.Message, "btnSearchWF_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Calls ShowSearchWFT() to show the search workflow task form.
        /// </summary>
        private void btnSerachWFT_Click(object sender, EventArgs e)
        {
            try
            {
                // As with the workflow search, errors from the task search form are logged but not
                // shown.
                ShowSearchWFT();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnSerachWFT_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Localizes the form. Load the AddFlow control.
        /// </summary>
        private void frmWFMailConfig_Load(object sender, EventArgs e)
        {
            // The five column names fill this array only when the resource set needs
            // de-duplication further down.
            string[] sFields = new string[5];
            cWorkFlow oWF;
            DataTable dtTemp = new DataTable("Res");
            string[] saFetch = new string[1];
            string sErr = string.Empty;
            try
            {
                // Localized captions for the MailConfiguration form ID are applied before the
                // diagram and data are loaded.
                oTools.Localize(this, Enumerators.FormID.MailConfiguration);
                // The diagram is cleared so that it holds only what is read from the XML file
                // below.
                afWorkFlow.Items.Clear();
                //--- load from hard drive into a fice
                System.IO.FileStream oFile = new System.IO.FileStream(oTools.ApplicationPath + "\\WRENCH TEMP\\WorkflowMail.XML"
                                            , System.IO.FileMode.Open);
                // The diagram comes from WorkflowMail.XML in the application's WRENCH TEMP folder.
                // If the file is missing, FileMode.Open throws, and the catch block disables the
                // diagram and the save and OK buttons.
                System.Xml.XmlTextReader oReader = new System.Xml.XmlTextReader(oFile);
                Lassalle.XMLFlow.Serial.XMLToFlow(oReader, afWorkFlow);
                // The stream is closed only after XMLToFlow has consumed the reader.
                oFile.Close();
                // The loop breaks on its first pass, so only the first node's text and fill
                // colours are kept in mcDefaultNodeForeColor and mcDefaultNodeFillColor. With no
                // nodes, those fields keep their earlier values.
                foreach (Node oNode in afWorkFlow.Nodes)
                {
                    mcDefaultNodeForeColor = oNode.TextColor;
                    mcDefaultNodeFillColor = oNode.FillColor;
                    break;
                }

                // These controls are enabled on every successful load. The bApplyChecking branch
                // below may turn them off again.
                afWorkFlow.Enabled = true;
                btnSave.Enabled = true;
                btnMultipleApply.Enabled = true;
                /***** Checking for applicable supervision *****/
                if (bApplyChecking.Equals(true) == true)
                {
                    // When bApplyChecking is true, every save, apply and message-table button is
                    // enabled.
                    btnOk.Enabled = true;
                    btnMultipleOK.Enabled = true;
                    btnSave.Enabled = true;
                    btnMultipleApply.Enabled = true;

                    btnHdrIn.Enabled = true;
                    btnHdrOut.Enabled = true;
                    btnUp.Enabled = true;
                    btnDown.Enabled = true;
                    btnInsertTable.Enabled = true;
                }
                else
                {
                    // Otherwise the form becomes view-only: the save, OK and import buttons are
                    // disabled, and the subject, message and multiple-subject boxes are made
                    // read-only.
                    btnSave.Enabled = false;
                    btnOk.Enabled = false;

                    txtMessage.ReadOnly = true;
                    txtSubject.ReadOnly = true;

                    btnImportMail.Enabled = false;

                    btnMultipleApply.Enabled = false;
                    btnMultipleOK.Enabled = false;

                    txtMultipleSubject.ReadOnly = true;

                    btnHdrIn.Enabled = false;
                    btnHdrOut.Enabled = false;
                    btnUp.Enabled = false;
                    btnDown.Enabled = false;
                    btnInsertTable.Enabled = false;
                }

                //start: Remove duplicate records
                if (oDsRes != null && oDsRes.Tables.Count == 1 && oDsRes.Tables[0].Rows.Count > 0)
                {
                    // This runs only when oDsRes holds exactly one table with rows. That table is
                    // replaced by a distinct copy over these five columns. Example: two rows with
                    // the same team, stage, login, user name and status collapse into one.
                    sFields[0] = "WF_TEAM_ID"; sFields[1] = "STAGE_ID"; sFields[2] = "LOGIN_NAME"; sFields[3] = "USER_NAME"; sFields[4] = "ROW_STATUS";
                    oWF = new cWorkFlow(ref oTools);
                    dtTemp = oWF.SelectDistinct(oDsRes.Tables[0], sFields);
                    // The old table is removed before the distinct one is added, so Tables[0]
                    // afterwards is the de-duplicated table.
                    oDsRes.Tables.Remove(oDsRes.Tables[0]);
                    oDsRes.Tables.Add(dtTemp);
                }
                //end

                DataSet oDsGetZm = new DataSet();
                // The fetch string asks WF_MST for the ZOOM_PIXEL of the workflow iWfId.
                saFetch[0] = "*, select ZOOM_PIXEL from WF_MST where WF_ID=" + iWfId;
                int iR = oTools.GetData(oTools.Native, saFetch, ref oDsGetZm, ref sErr);
                // Any GetData result other than 1 ends the load here. The zoom, the combo boxes
                // and the custom mapping below are then left unset.
                if (iR != 1)
                    return;
                // 100 is the zoom used when no WF_MST row comes back.
                this.nudZoom.Value = 100;
                if (oDsGetZm != null && oDsGetZm.Tables.Count > 0 && oDsGetZm.Tables[0].Rows.Count > 0)
                {
                    // A stored value that is empty, non-numeric or outside the NumericUpDown's
                    // Minimum..Maximum range throws here. The catch block then disables editing.
                    nudZoom.Value = Convert.ToInt32(oDsGetZm.Tables[0].Rows[0]["ZOOM_PIXEL"].ToString()); ;
                }

                // The first entry of the object combo is selected. This throws if the combo has no
                // items.
                cboMultipleObjects.SelectedIndex = 0;

                // The combos are filled only after the zoom has been set.
                FillCombo();
                MultipleFillCombo();

                #region Custom Database Mapping
                CWEIManager oMapping=null;
                object o=null;
                oMapping = new CWEIManager(ref oTools);
                o = this;
                string assemblyPath = string.Empty;
                // The module name, the form name and the form itself are passed by ref to
                // CWEIManager.Initialise.
                int iRet = oMapping.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref o, ref assemblyPath);
                #endregion
            }
            catch (Exception er)
            {
                // A failed load shows the error with oTools.Native as the caption. It disables the
                // diagram and every save, OK and apply button, so the form can only be viewed.
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.Native, MessageBoxButtons.OK, MessageBoxIcon.Information);
                afWorkFlow.Enabled = false;
                btnSave.Enabled = false;
                btnOk.Enabled = false;
                btnMultipleApply.Enabled = false;
                btnMultipleOK.Enabled = false;
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Calls AfterSelect.
        /// </summary>
        private void afWorkFlow_AfterSelect(object sender, EventArgs e)
        {
            try
            {
                // AfterSelect filters the next-stage lists for the node that was clicked.
                AfterSelect();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "afWorkFlow_AfterSelect", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Displays the data in the textboxes based on the selection in combo boxes.
        /// </summary>
        private void cboResponse_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The subject's TextChanged handler is detached while the subject is filled from
                // code, and the finally block reattaches it. The early return below still runs
                // finally. Removing a handler that is not attached does nothing.
                txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);
                // The handler acts only while the single-mail tab holds focus. Changes made while
                // another tab is active leave the subject and editor untouched.
                if (!tbpSingle.ContainsFocus)
                    return;
                int iFrom = 0, iTo = 0, iTypeOfResp = 0;
                string sM = string.Empty;
                // With two items, the first gives RESPONSE 1 and the second gives RESPONSE 2. With
                // one item, or any other count, the response stays 0.
                if (cboResponse.Items.Count == 2)
                {
                    iTypeOfResp=cboResponse.SelectedIndex+1;
                }
                if (cboResponse.Items.Count == 1)
                {
                    iTypeOfResp = 0;
                }
                // TryParse leaves 0 when the selected value is not numeric. A null selection also
                // leaves the initial 0.
                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFrom);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iTo);
                DataRow[] oDrSelMessage=null;

                if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                {
                     // Example: from stage 3, to stage 5, second response gives
                     // "DESTINATION_STAGE_ID=5 and SOURCE_STAGE_ID=3 AND RESPONSE=2". Only the
                     // first matching row is used.
                     oDrSelMessage = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iTo + " and SOURCE_STAGE_ID=" + iFrom + " AND RESPONSE=" + iTypeOfResp);
                }
                txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);
                if(oDrSelMessage !=null && oDrSelMessage.Length>0)
                {
                    lambEditor.DocumentText = string.Empty;
                    txtSubject.Text = oDrSelMessage[0]["SUBJECT"].ToString().Trim();
                    // The WrenchHtmlMailContent folder is emptied and deleted, then recreated, so
                    // it holds only the newly written HtmlMailContent.html. Files are deleted
                    // first because the non-recursive Directory.Delete throws on a folder that is
                    // not empty. A subfolder would still make it throw, and that error is logged.
                    if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                    {
                        DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        foreach (FileInfo file in di.GetFiles())
                        {
                            file.Delete();
                        }
                        Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    }
                    if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                    // The stored MESSAGE goes through oTools.ReplaceTags before it is written. The
                    // editor then loads the written file through its URI instead of DocumentText.
                    File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDrSelMessage[0]["MESSAGE"].ToString().Trim(), false, ref sM, null));
                    lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                }
                else
                {
                    // When no mapping row matches, both the editor and the subject are cleared.
                    lambEditor.DocumentText = string.Empty;
                    txtSubject.Text = string.Empty;
                }
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "cboResponse_SelectedIndexChanged", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                txtSubject.TextChanged += new EventHandler(txtSubject_TextChanged);
            }
        }
        /// <summary>
        /// Calls save().
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                int iRet = 1;
                string sErr = "";
                // This check blocks saving even if the handler is invoked while the button is
                // disabled, as on a view-only form.
                if (!btnSave.Enabled)
                { return; }
                // Save returns 1 on success, with no message. It returns 0 when it stopped with
                // its own notice, and sErr is shown only if it is non-empty. Any other value shows
                // M_1036 with code 2205001, followed by sErr.
                iRet = Save(ref sErr);
                if (iRet == 1)
                {
                }
                else if (iRet == 0)
                {
                    if (sErr != string.Empty && sErr != "") System.Windows.Forms.MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1036"), 2205001, true) + " " + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnSave_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Hides the form.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                // oDsMail is reset to a copy of oDsMailLocal, the snapshot taken at the last
                // successful Save or earlier. Unsaved edits held in oDsMail are dropped before the
                // form hides.
                oDsMail = oDsMailLocal.Copy();
                bCanClose = true;
                this.Hide();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnExit_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Called when closing the form.
        /// </summary>
        private void frmWFMailConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While bCanClose is false, closing is cancelled and the form is hidden instead. The
            // flag is then set to true, so the next close request goes through.
            if (!bCanClose)
            {
                e.Cancel = true;
                bCanClose = true;
                this.Hide();
            }
        }
        /// <summary>
        /// Sets the value of the workflow based on the zoom value.
        /// </summary>
        private void nudZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The percentage becomes a scale factor, for example 150 gives 1.5f on both axes.
                // The zoom is applied only when the diagram has nodes.
                float f = (float)(Convert.ToDecimal(nudZoom.Value) / Convert.ToDecimal(100));
                Zoom oZoom = new Zoom(f, f);
                if (afWorkFlow.Nodes.Count > 0)
                {
                    afWorkFlow.Zoom = oZoom;
                }
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "nudZoom_ValueChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Validates the input in zoom.
        /// </summary>
        private void nudZoom_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The value is moved one away and back, so it ends unchanged but is assigned
                // twice. The direction keeps the middle value inside the range. Example: at a
                // Maximum of M, the value passes M−1 and returns to M. Any exception resets the
                // zoom to 100.
                if (this.nudZoom.Value == this.nudZoom.Maximum)
                {
                    this.nudZoom.Value -= 1;
                    this.nudZoom.Value += 1;
                }
                else if (this.nudZoom.Value == this.nudZoom.Minimum)
                {
                    this.nudZoom.Value += 1;
                    this.nudZoom.Value -= 1;
                }
                else
                {
                    this.nudZoom.Value += 1;
                    this.nudZoom.Value -= 1;
                }
            }
            catch
            {
                this.nudZoom.Value = 100;
            }
        }
        /// <summary>
        /// Calls ImportMails.
        /// </summary>
        private void btnImportMail_Click(object sender, EventArgs e)
        {
            try
            {
                // ImportMails is the button's only action. Its errors are logged.
                ImportMails();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnImportMail_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Calls Save() to save the data and closes the form.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                int iRet = 1;
                string sErr = "";
                // The same enabled check as btnSave_Click blocks saving on a view-only form.
                if (!btnSave.Enabled) { return; }
                // Unlike the save button, a result of 0 or of failure returns here and keeps the
                // form open. Only a result of 1 reaches the hide below. The failure message uses
                // code 2205012.
                iRet = Save(ref sErr);
                if (iRet == 1)
                {
                }
                else if (iRet == 0)
                {
                    if (sErr != string.Empty && sErr != "") System.Windows.Forms.MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1036"), 2205012, true) + " " + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                bCanClose = true;
                this.Hide();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnOk_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        
        private void cboObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Filter the combo so that it populates the results based on the value selected in the previous combo.
        /// </summary>
        private void cboObject_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                int iObject = -1;
                // iObject stays -1 only when nothing is selected. A selected value that is not
                // numeric makes TryParse set it to 0 before FilterCombo runs.
                if (cboObject.SelectedValue != null) int.TryParse(cboObject.SelectedValue.ToString(), out iObject);
                FilterCombo(iObject);
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "cboObject_SelectionChangeCommitted", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Sends the selected text from the combo for the insertion in the 
        /// selected text field.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            try
            {

                string sVar = string.Empty;
                string sTemp = string.Empty;
                // The placeholder text "<< Select from List >>" means no property was chosen, so
                // nothing is inserted.
                if (cboProperties.Text != "<< Select from List >>")
                {
                    // oTextBox1 is the text field that was last clicked. When no field has been
                    // chosen yet, message M_2843 is shown instead.
                    if (oTextBox1 != null)
                    {
                        if (oTextBox1.Name == "txtMessage")
                        {
                            sVar = cboProperties.Text;
                            // The check compares txtMessage's length, not the editor's, with its
                            // MaxLength. When the tag would overflow, it returns without any
                            // notice.
                            if ((oTextBox1.Text.Length + sVar.Length) > oTextBox1.MaxLength) return;
                            // In the HTML editor the tag is inserted as escaped text, "&lt&lt" +
                            // name + "&gt&gt", so it displays as <<name>> and is not parsed as
                            // markup. The subject gets the literal <<name>> form instead.
                            lambEditor.InsertTextAtPosition("&lt&lt" + sVar + "&gt&gt");

                            // txtMessage takes the whole editor document after the insertion. The
                            // editor's Validated handler is then invoked directly.
                            oTextBox1.Text = lambEditor.DocumentText.ToString();
                            lambEditor_Validated(sender, e);
                        }
                        else
                        {
                            // Example: choosing "Stage Name" produces the text "<<Stage Name>>".
                            sVar = "<<" + cboProperties.Text + ">>";
                            //The below if section is added as mail is not created, when a combo custom prop (Workflow Send Operations) item is clicked, is included.
                            if (sVar.Contains("Workflow Send Operations"))
                            {
                                System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_17642"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            // Example: with a MaxLength of 100 and 90 characters present, a
                            // 14-character tag gives 104, so nothing is inserted.
                            if ((oTextBox1.Text.Length + sVar.Length) > oTextBox1.MaxLength) return;
                            sTemp = oTextBox1.Text;
                            // The tag is inserted at the caret. Any selected text is kept, not
                            // replaced. The subject's Validated handler is then invoked directly.
                            oTextBox1.Text = oTextBox1.Text.Insert(oTextBox1.SelectionStart, sVar);
                            txtSubject_Validated(sender, e);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception er)
            {
                // Unlike most handlers here, this one shows the error to the user before logging
                // it.
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Tracks the active text field.
        /// </summary>
        private void txtSubject_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicking the subject makes it the target that btnInsert_Click writes tags into.
                oTextBox1 = txtSubject;
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "txtSubject_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }
        
        private void txtMessage_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Adds a carrige return to the string.
        /// </summary>
        private string CarrigeReturn(string sText)
        {
            // Example: "a\nb" becomes "a\r\nb". Text that already has "\r\n" becomes "\r\r\n".
            return (sText.Replace("\n", "\r\n"));
        }
        /// <summary>
        /// Returns the date string from oTools.GetDate. When GetDate does not return 1, or the
        /// string cannot be converted, it falls back to the local DateTime.Now. Convert.ToDateTime
        /// parses with the current culture.
        /// </summary>
        public DateTime CurrentDate()
        {
            int iRet = 1;
            string sAppDt = "";
            string sErr = "";
            try
            {
                iRet = oTools.GetDate(ref sAppDt, ref sErr);
                if (iRet != 1)
                {
                    return DateTime.Now;
                }
                return Convert.ToDateTime(sAppDt);
            }
            catch { return DateTime.Now; }
        }
        /// <summary>
        /// Saves the data to the database.
        /// </summary>
        private int Save(ref string rsErr)
        {
            int iRet = 1;
            int i = 0;
            bool bFound = false;
            string sErr = "";
            string[] saFields = new string[1];
            DataSet oDsSave = new DataSet();
            DataRow oDrTemp;
            // The status message and the wait cursor are set before the try block. Paths that
            // reach skipCloseMail reset them.
            oTools.Msg("Initilising...");
            Cursor.Current = Cursors.WaitCursor;
            DataRow oDrNew;
            try
            {
                // A subject that is blank after trimming shows M_9599 and returns 0, so OK leaves
                // the form open.
                if (txtSubject.Text.Trim().ToString() == "")
                {
                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_9599"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;

                }
                string rsErrmsg = String.Empty;
                DataSet oDsSetting = new DataSet();
                // GetSchemaMailMapping supplies oDsSetting with its INPUT_MAIN table. On failure,
                // its message is shown and the method jumps to the label with -1.
                if (!(new cUtilities(ref oTools).GetSchemaMailMapping(ref oDsSetting, ref rsErrmsg) == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success))
                {
                    System.Windows.Forms.MessageBox.Show(rsErrmsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    iRet = -1;
                    goto skipCloseMail;
                }
                DataRow dr = null;
                // When ROW_STATUS has to be added here, every row reads as empty in that column.
                // No row then passes the "M" test below, and nothing is sent.
                if (!oDsMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                {
                    oDsMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                }

                // Only rows that have a non-empty OBJECT_TYPE and a ROW_STATUS of "M" are copied.
                // PROCESS_ID is the row's 1-based position, so if rows 0 and 3 are marked they get
                // 1 and 4.
                for (int ix = 0; ix < oDsMailMappingDetails.Tables[0].Rows.Count; ix++)
                {
                    dr = oDsMailMappingDetails.Tables[0].Rows[ix];
                    if (dr["OBJECT_TYPE"] != System.DBNull.Value && dr["OBJECT_TYPE"].ToString().Length > 0 && dr["ROW_STATUS"].ToString() == "M")
                    {
                        oDrTemp = oDsSetting.Tables["INPUT_MAIN"].NewRow();
                        oDrTemp["PROCESS_ID"] = ix + 1;
                        oDrTemp["WF_TEAM_ID"] = iWFteamID;
                        oDrTemp["OBJECT_TYPE"] = dr["OBJECT_TYPE"];
                        oDrTemp["SUBJECT"] = dr["SUBJECT"].ToString() ?? "";
                        oDrTemp["MESSAGE"] = dr["MESSAGE"].ToString() ?? "";
                        oDrTemp["SOURCE_STAGE_ID"] = dr["SOURCE_STAGE_ID"];
                        oDrTemp["DESTINATION_STAGE_ID"] = dr["DESTINATION_STAGE_ID"];
                        oDrTemp["RESPONSE"] = dr["RESPONSE"];
                        // CONTENT_TYPE is always 1. WF_MAIL_TYPE comes from the row when it is
                        // non-empty, and is otherwise 1. A non-numeric WF_MAIL_TYPE throws and
                        // reaches the catch.
                        oDrTemp["CONTENT_TYPE"] = 1;
                        if (dr["WF_MAIL_TYPE"].ToString().Length > 0)
                            oDrTemp["WF_MAIL_TYPE"] = Convert.ToInt32(dr["WF_MAIL_TYPE"]);
                        else
                            oDrTemp["WF_MAIL_TYPE"] = 1;
                        oDsSetting.Tables["INPUT_MAIN"].Rows.Add(oDrTemp);
                    }
                }
                // AcceptChanges marks the rows just added as Unchanged before the set is passed
                // on.
                oDsSetting.AcceptChanges();


                rsErrmsg = string.Empty;
                // With no qualifying rows, AddMailMappingDetails is not called and the save counts
                // as success.
                if (oDsSetting != null && oDsSetting.Tables.Count > 0 && oDsSetting.Tables.Contains("INPUT_MAIN") && oDsSetting.Tables["INPUT_MAIN"].Rows.Count > 0)
                {
                    if (!(new cUtilities(ref oTools).AddMailMappingDetails(ref oDsSetting, ref rsErrmsg) == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success))
                    {
                        // On failure, a non-empty message is shown here and rsErr is left as it
                        // was. Otherwise rsErr receives the empty message, so the caller shows
                        // only M_1036.
                        iRet = -1; if (rsErrmsg.Length > 0) { MessageBox.Show(rsErrmsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information); goto skipCloseMail; } else { rsErr = rsErrmsg; goto skipCloseMail; }
                    }
                }

                iRet = 1;
                // The snapshot that btnExit_Click restores from is a copy of the mapping as it
                // stands after a successful save.
                oDsMailLocal = oDsMailMappingDetails.Copy();
            }
            catch (Exception er)
            {
                iRet = -1;
                // An exception yields -1, and its message goes to the caller through rsErr.
                rsErr = er.Message;
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }

        skipCloseMail:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRet;
        }
        /// <summary>
        /// Calls the search workflow form.
        /// </summary>
        private void ShowSerachWF()
        {
            // The search form runs modally. This method returns once it closes, and reads no
            // result from it.
            Search.frmSearchWF oForm = new frmSearchWF();
            oForm.ShowDialog();
        }
        /// <summary>
        /// Opens the workflow task search form modally. Nothing is read from it once it closes.
        /// </summary>
        private void ShowSearchWFT()
        {
            frmSearchWFT oForm = new frmSearchWFT();
            oForm.ShowDialog();
        }
        /// <summary>
        /// Filters the resources and groups for the selected AddFlow node.
        /// </summary>
        private void AfterSelect()
        {
            int iStage = 0, iRet = 1, iResponses = 0;
            bool bFound = false;
            string sSubBak = "", sMesBak = "";
            Node oNodePrev = new Node();
            Node oNode = new Node();
            object[] o = new object[1];
            object[] hold = new object[2];
            DataRow oDr = null;
            DataRow oDrTemp;
            string[] saFields = new string[2];
            string sErr = "";
            try
            {
                // Exactly one selected item is required, and it must be a Node. Links or a
                // multiple selection leave the lists unchanged.
                if (!(afWorkFlow.Items.Count > 0) || !(afWorkFlow.SelectedItems.Count == 1)
                    || !(afWorkFlow.SelectedItems[0] is Node))
                {
                    return;
                }
                oNode = (Node)afWorkFlow.SelectedItems[0];
                // The stage id is read from the node's Url. A Url that is not numeric throws,
                // which reaches the catch that warns and sets bSelectIndex.
                iStage = Convert.ToInt32(oNode.Url.ToString().Trim());
                // Example: stage 7 gives "ROW_STATUS <> 'D' and STAGE_ID = 7", so rows marked 'D'
                // are hidden from both the resource list and the group list.
                oDsResNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStage;
                xtlResNext.KeyFieldName = "LOGIN_NAMe";
                xtlResNext.DataSource = oDsResNext.Tables[0].DefaultView;
                xtlResNext.Refresh();
                oDsGroupNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStage;
                xtlGrpNext.KeyFieldName = "GROUP_CODe";
                xtlGrpNext.DataSource = oDsGroupNext.Tables[0].DefaultView;
                xtlGrpNext.Refresh();
                // The diagram node whose Url equals cboFrom's value is located. A null selection
                // in cboFrom throws here.
                foreach (Node oPrev in afWorkFlow.Nodes)
                {
                    if (oPrev.Url.Trim() == cboFrom.SelectedValue.ToString())
                    {
                        oNodePrev = oPrev;
                        break;
                    }
                }
                // Setting STAGE_ID as the primary key throws if oDsStage has duplicate or null
                // stage ids.
                oDsStage.Tables[0].PrimaryKey = new DataColumn[] { oDsStage.Tables[0].Columns["STAGE_ID"] };
                // The lookup uses response 0. As a side effect, it may point oDsMailMappingDetails
                // at oDsMail.
                iRet = FindRecordExists(iResponses, ref bFound, ref sSubBak, ref sMesBak, ref sErr);
                if (iRet != 1)
                {
                    return;
                }
            }
            catch (Exception er)
            {
                // Any error sets bSelectIndex and is shown as a warning as well as logged.
                bSelectIndex = true;
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Searches for values in the datatable.
        /// </summary>
        private int FindRecordExists(int iResponse, ref bool bFound, ref string sSub, ref string sMess, ref string rsErr)
        {
            int iRet = 1;
            int iO0 = -1, iO1 = -1;
            string[] saFields = new string[1];
            DataSet oDsMaxVal = new DataSet();
            DataRow oDrFound = null;
            object[] hold = new object[3];
            oTools.Msg("Initilising...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The key is made of source, destination and response, in that order. This is why
                // hold is filled as {from, to, response}. The call throws if oDsMail has duplicate
                // or null key values.
                oDsMail.Tables[0].PrimaryKey = new DataColumn[] { oDsMail.Tables[0].Columns["SOURCE_STAGE_ID"], oDsMail.Tables[0].Columns["DESTINATION_STAGE_ID"], oDsMail.Tables[0].Columns["RESPONSE"] };
                // iO0 and iO1 stay -1 when nothing is selected. A selected value that is not
                // numeric makes them 0.
                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iO0);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iO1);
                hold[0] = iO0;
                hold[1] = iO1;
                hold[2] = iResponse;

                // This assigns a reference, not a copy. Once oDsMail has rows,
                // oDsMailMappingDetails is the same DataSet, so edits made through either name are
                // shared.
                if (oDsMail != null && oDsMail.Tables.Count > 0 && oDsMail.Tables[0].Rows.Count > 0)
                {
                    oDsMailMappingDetails = oDsMail;
                }
                if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                {
                    // When oDsMailMappingDetails was just set to oDsMail, the key set above
                    // governs this Find.
                    oDrFound = oDsMailMappingDetails.Tables[0].Rows.Find(hold);
                }


                if (oDrFound == null)
                {
                    bFound = false;
                }
                else
                {
                    // A row whose RESPONSE is blank counts as not found. sSub and sMess are
                    // written only when a row is found, and otherwise keep the caller's values.
                    // Example: from 2, to 4, response 0 searches for {2, 4, 0}.
                    if (oDrFound["RESPONSE"].ToString().Trim() != "")
                    {
                        bFound = true;
                        sSub = oDrFound["SUBJECT"].ToString().Trim();
                        sMess = oDrFound["MESSAGE"].ToString().Trim();
                    }
                    else
                    {
                        bFound = false;
                    }
                }
            }
            catch (Exception er)
            {
                iRet = -1;
                rsErr = er.Message;
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            // The status message and the cursor are reset after the catch, so they are reset on
            // both the success path and the error path.
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRet;
        }
        /// <summary>
        /// This overload searches oDsMail directly and returns the row itself through roDrFound. It
        /// never touches oDsMailMappingDetails.
        /// </summary>
        private int FindRecordExists(int iResponse, ref bool bFound, ref DataRow roDrFound, ref string rsErr)
        {
            int iRet = 1;
            int iO0 = -1, iO1 = -1;
            string[] saFields = new string[1];
            DataSet oDsMaxVal = new DataSet();
            DataRow oDrFound;
            object[] hold = new object[3];
            oTools.Msg("Initilising...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                oDsMail.Tables[0].PrimaryKey = new DataColumn[] { oDsMail.Tables[0].Columns["SOURCE_STAGE_ID"], oDsMail.Tables[0].Columns["DESTINATION_STAGE_ID"], oDsMail.Tables[0].Columns["RESPONSE"] };
                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iO0);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iO1);
                hold[0] = iO0;
                hold[1] = iO1;
                hold[2] = iResponse;
                // Find uses the key set above. A missing row, or a row whose RESPONSE is blank,
                // returns null through roDrFound.
                oDrFound = oDsMail.Tables[0].Rows.Find(hold);
                if (oDrFound == null)
                {
                    bFound = false;
                    roDrFound = null;
                }
                else
                {
                    if (oDrFound["RESPONSE"].ToString().Trim() != "")
                    {
                        bFound = true;
                        roDrFound = oDrFound;
                    }
                    else
                    {
                        bFound = false;
                        roDrFound = null;
                    }
                }
            }
            catch (Exception er)
            {
                iRet = -1;
                rsErr = er.Message;
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRet;
        }
    }
}
