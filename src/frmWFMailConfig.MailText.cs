/*
 * Loads, edits and stores the subject and HTML message of workflow mails, one row per object type,
 * source stage, destination stage and response code in oDsMailMappingDetails. Choosing an object
 * offers to save rows marked ROW_STATUS 'M', reloads the mapping through GetMailMappingDetails and
 * shows the matching row's message by writing it to a file under LocalUserAppDataPath for
 * lambEditor. Validating the subject box or the editor writes both values back into the matching
 * row, adding the row if needed, and marks it 'M'. MultipleFillCombo and its helpers fill the
 * multiple-object view: a property grid filtered by object, two stage combos with a start entry of
 * id -1, and a stage-link query for the team. All of it shares oTools, iWFteamID and the form's
 * datasets.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using System.Linq;
using Shared;
using WrenchEditorControl;
using Nucleus_GateWay;
using WMsg;


namespace Workflow
{
    /// <summary>
    /// This is the form class that is responsible for Configuring mails in a workflow package.
    /// </summary>
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {       
		/// <summary>
		/// This functin is triggered on firing SelectedIndexChanged of cboObject
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboObject_SelectedIndexChanged_1(object sender, System.EventArgs e)
        {
            
            // cUtilities is built over the shared oTools, passed by reference, and is the gateway
            // used below to fetch the mapping rows for the chosen object.
            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities( ref this.oTools);

            string sErrDescription = string.Empty;
            string sReturnMsg = string.Empty;

            int iObject = -1;
            // iTo and iFrom start at -2 so that a stage combo with a null value gives a filter
            // that matches no mapping row.
            int iTo = -2;
            int iFrom = -2;

            DataRow[] drWorkFlowMailConfiguration = null;


            // TextChanged is detached so that setting txtSubject.Text from code below does not
            // raise it. The finally block reattaches it on every exit path, errors included.
            txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);

            try
            {
                // Before switching object, pending edits are looked for through the ROW_STATUS
                // column rather than DataRow.RowState. lambEditor_Validated calls AcceptChanges,
                // which resets RowState but leaves the 'M' marker in place.
                if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0 && oDsMailMappingDetails.Tables[0].Rows.Count > 0)
                {
                    if (oDsMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                    {
                        drWorkFlowMailConfiguration = oDsMailMappingDetails.Tables[0].Select("ROW_STATUS='M'");
                        if (drWorkFlowMailConfiguration != null && drWorkFlowMailConfiguration.Length > 0)
                        {
                            // Yes saves through Save. With either answer the dataset is then
                            // replaced by an empty one, so answering No drops the marked edits.
                            if (MessageBox.Show(MsgManager.GetMessage("M_9350"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
                            {
                                Save(ref sReturnMsg);
                            }
                        
                            oDsMailMappingDetails = new DataSet();
                        }
                    }
                }

                // Editor and subject are cleared first. If no object is selected, or loading
                // throws, no mail from the previous object stays on screen.
                txtSubject.Text = string.Empty;
                lambEditor.DocumentText = string.Empty;

                // The response code the mail is stored under, as the Validated handlers work it out.
                int iResponse = 0;
                // With two items, index 0 gives response 1 and index 1 gives 2. Any other item
                // count, or a two-item list with nothing selected, gives 0 unless the index is -1,
                // which also yields 0.
                if (cboResponse.Items.Count == 2)
                {
                    iResponse = cboResponse.SelectedIndex + 1;
                }

                if (cboObject.SelectedIndex >= 0)
                {
                    int iObjectID = 0;
                    // This branch runs when SelectedValue's text parses as an integer, and that
                    // integer is the object id. Otherwise the else branch casts SelectedValue to
                    // DataRowView and reads the id from the first column of its row. Both branches
                    // then run the same load steps.
                    if (int.TryParse(cboObject.SelectedValue.ToString(), out iObjectID))
                    {
                        if (Convert.ToInt32(cboObject.SelectedValue.ToString()) > -1)
                        {
                            iObject = Convert.ToInt32(cboObject.SelectedValue.ToString());
                            // The dataset is refilled for iWFteamID and the object. Any result
                            // other than PASSED becomes an exception carrying sErrDescription,
                            // which the catch below only logs.
                            if (oUtilities.GetMailMappingDetails(ref oDsMailMappingDetails, iWFteamID, iObject, 0, ref sErrDescription, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.PASSED)
                            {
                                throw new Exception(sErrDescription);
                            }
                            // int.TryParse writes 0 when parsing fails, so a value that doesn't
                            // parse turns the -2 into 0. Only a null SelectedValue keeps -2.
                            if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFrom);
                            if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iTo);
                            // For example, iTo 5, iFrom -1 and response 1 give the filter
                            // DESTINATION_STAGE_ID=5 and SOURCE_STAGE_ID=-1 AND RESPONSE=1. When
                            // several rows match, only the first is shown.
                            if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                            {
                                // The row of the response cboResponse holds is shown. If a stage
                                // combo has no value, iTo and iFrom keep -2, which matches no row,
                                // so the editor is cleared.
                                drWorkFlowMailConfiguration = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iTo + " and SOURCE_STAGE_ID=" + iFrom + " AND RESPONSE=" + iResponse);
                            }

                            txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);

                            if (drWorkFlowMailConfiguration != null && drWorkFlowMailConfiguration.Length > 0)
                            {
                                lambEditor.DocumentText = string.Empty;
                                // The editor's content goes through a file. The
                                // WrenchHtmlMailContent folder is emptied of its files and
                                // removed, then recreated, so it holds only the
                                // HtmlMailContent.html written next.
                                if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                                    foreach (FileInfo fi in di.GetFiles())
                                    {
                                        fi.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                                }
                                if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

                                // MESSAGE is trimmed and passed through ReplaceTags with false
                                // before being written. The Validated handlers call ReplaceTags
                                // with true when they store the editor's text back into MESSAGE.
                                File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drWorkFlowMailConfiguration[0]["MESSAGE"].ToString().Trim(), false, ref sReturnMsg));
                                // The editor is pointed at the file by URI rather than given
                                // DocumentText. The subject is set while TextChanged is still
                                // detached.
                                lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                                txtSubject.Text = drWorkFlowMailConfiguration[0]["SUBJECT"].ToString().Trim();
                            }
                            else
                            {

                                lambEditor.DocumentText = string.Empty;
                                txtSubject.Text = string.Empty;

                            }
                        }
                    }
                    else
                    {
                        // Same load steps as the branch above, with the object id taken from the
                        // first column of the bound DataRowView's row. A negative id skips loading
                        // and leaves the cleared editor.
                        if (Convert.ToInt32(((System.Data.DataRowView)cboObject.SelectedValue).Row.ItemArray[0].ToString()) > -1)
                        {
                            iObject = Convert.ToInt32(((System.Data.DataRowView)cboObject.SelectedValue).Row.ItemArray[0].ToString());

                            if (oUtilities.GetMailMappingDetails(ref oDsMailMappingDetails, iWFteamID, iObject, 0, ref sErrDescription, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.PASSED)
                            {
                                throw new Exception(sErrDescription);
                            }
                            if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFrom);
                            if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iTo);
                            if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                            {
                                drWorkFlowMailConfiguration = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iTo + " and SOURCE_STAGE_ID=" + iFrom + " AND RESPONSE=" + iResponse);
                            }

                            txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);

                            if (drWorkFlowMailConfiguration != null && drWorkFlowMailConfiguration.Length > 0)
                            {
                                lambEditor.DocumentText = string.Empty;
                                if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                                    foreach (FileInfo fi in di.GetFiles())
                                    {
                                        fi.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                                }
                                if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

                                File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drWorkFlowMailConfiguration[0]["MESSAGE"].ToString().Trim(), false, ref sReturnMsg));
                                lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                                txtSubject.Text = drWorkFlowMailConfiguration[0]["SUBJECT"].ToString().Trim();
                            }
                            else
                            {

                                lambEditor.DocumentText = string.Empty;
                                txtSubject.Text = string.Empty;

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Any failure in the load, file I/O included, is only logged. The empty inner
                    // catch keeps a logging failure from escaping the event handler, and the user
                    // sees no message.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboObject_SelectedIndexChanged ", "frmWFMailConfig", " Workflow");
                }
                catch { }
            }
            finally
            {
                txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            }
        }


		/// <summary>
		/// This functin is triggered on firing TextChanged of txtSubject
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtSubject_TextChanged(object sender, System.EventArgs e)
        {
           
        }


		/// <summary>
		/// This functin is triggered on firing TextChanged of txtMessage
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtMessage_TextChanged(object sender, System.EventArgs e)
        {
            
        }


		/// <summary>
		/// This functin is triggered on firing Validated of txtSubject
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtSubject_Validated(object sender, System.EventArgs e)
        {
            // Copies the current subject and editor message into the row keyed by stages and
            // response, creating the row when none matches. Edits therefore live in the dataset
            // until Save writes the marked rows.
            try
            {
                // The defaults here are -1, not the -2 used when loading, so a null stage combo
                // gives filter values of -1.
                int iFrom = -1;
                int iTo = -1;
                string sErrDescription = string.Empty;

                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFrom);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iTo);
               
                     // If the dataset has no rows yet, it is loaded first for the current object.
                     // cboObject.SelectedValue must then convert to an int; otherwise the
                     // exception is logged and nothing is stored.
                     if (oDsMailMappingDetails == null || oDsMailMappingDetails.Tables.Count == 0 || oDsMailMappingDetails.Tables[0].Rows.Count == 0)
                    {
                        Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref this.oTools);

                        int iObject = -1;

                        iObject = Convert.ToInt32(cboObject.SelectedValue.ToString());

                        if (oUtilities.GetMailMappingDetails(ref oDsMailMappingDetails, iWFteamID, iObject, 0, ref sErrDescription, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.PASSED)
                        {
                            throw new Exception(sErrDescription);
                        }
                    }

                  
                    // iStageType is the same response code the loader computes: the second of two
                    // items gives 2, the first gives 1, and any other count gives 0.
                    int iStageType = 0;
                    if (cboResponse.Items.Count == 2)
                    {
                        iStageType = cboResponse.SelectedIndex + 1;
                    }
                    if (cboResponse.Items.Count == 1)
                    {
                        iStageType = 0;
                    }


                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                    {
                        // ROW_STATUS is added on demand as a string column because the loaded
                        // table may not carry it.
                        if (!oDsMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                        {
                            oDsMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS",typeof(string));
                        }
                        DataRow[] drWorkFlowMailConfiguration = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iTo + " and SOURCE_STAGE_ID=" + iFrom + " AND RESPONSE=" + iStageType);

                        // The first match is updated in place, with its subject stored as typed. A
                        // new row below stores the subject trimmed.
                        if (drWorkFlowMailConfiguration != null && drWorkFlowMailConfiguration.Length > 0)
                        {
                            drWorkFlowMailConfiguration[0]["SUBJECT"] = txtSubject.Text;
                            drWorkFlowMailConfiguration[0]["MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErrDescription);
                            drWorkFlowMailConfiguration[0]["ROW_STATUS"]="M";//To save only modified record while saving package 
                        }
                        else
                        {
                            // With no match, a new row is built from the combos. The stage columns
                            // take the SelectedValue objects directly, not the parsed integers
                            // used in the filter.
                            DataRow drMail = null;

                            drMail = oDsMailMappingDetails.Tables[0].NewRow();


                            drMail["WF_TEAM_ID"] = iWFteamID;
                            drMail["OBJECT_TYPE"] = Convert.ToInt32(cboObject.SelectedValue.ToString());
                            drMail["SUBJECT"] = txtSubject.Text.Trim();
                            drMail["MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErrDescription);
                            drMail["SOURCE_STAGE_ID"] = cboFrom.SelectedValue;
                            drMail["DESTINATION_STAGE_ID"] = cboTo.SelectedValue;
                            drMail["RESPONSE"] = iStageType;
                            drMail["ROW_STATUS"] = "M";//To save only modified record while saving package
                            // AcceptChanges is not called here, so the row stays Added or Modified
                            // in RowState as well as marked 'M'.
                            oDsMailMappingDetails.Tables[0].Rows.Add(drMail);
                        }
                    }
                
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboObject_SelectedIndexChanged ", "frmWFMailConfig", " Workflow");
                }
                catch { }
            }
        }


		/// <summary>
		/// This functin is triggered on firing Validated of txtMessage
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtMessage_Validated(object sender, System.EventArgs e)
        {
           
        }


		/// <summary>
		/// This functin is triggered on firing Click of lambEditor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lambEditor_Click(object sender, System.EventArgs e)
        {
            // Each click assigns a new TextBox named txtMessage to oTextBox1, holding the editor's
            // current DocumentText. lambEditor_Validated takes the same snapshot before writing
            // back.
            oTextBox1 = new System.Windows.Forms.TextBox();
            this.oTextBox1.Name = "txtMessage";
            this.oTextBox1.Text = lambEditor.DocumentText.ToString();
        }


		/// <summary>
		/// This functin is triggered on firing Validated of lambEditor
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lambEditor_Validated(object sender, System.EventArgs e)
        {
            // Same write-back as txtSubject_Validated, with the oTextBox1 snapshot taken first and
            // AcceptChanges run at the end.
            try
            {
                oTextBox1 = new System.Windows.Forms.TextBox();
                this.oTextBox1.Name = "txtMessage";
                this.oTextBox1.Text = lambEditor.DocumentText.ToString();
                int iFrom = -1;
                int iTo = -1;
                string sErrDescription = string.Empty;

                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFrom);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iTo);

                // An empty dataset is loaded for the current object before any lookup, so a new
                // row lands in a table that already has the mapping's columns.
                if (oDsMailMappingDetails == null || oDsMailMappingDetails.Tables.Count == 0 || oDsMailMappingDetails.Tables[0].Rows.Count == 0)
                {
                    Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref this.oTools);

                    int iObject = -1;

                    iObject = Convert.ToInt32(cboObject.SelectedValue.ToString());

                    if (oUtilities.GetMailMappingDetails(ref oDsMailMappingDetails, iWFteamID, iObject, 0, ref sErrDescription, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.PASSED)
                    {
                        throw new Exception(sErrDescription);
                    }
                }


                int iStageType = 0;
                if (cboResponse.Items.Count == 2)
                {
                    iStageType = cboResponse.SelectedIndex + 1;
                }
                if (cboResponse.Items.Count == 1)
                {
                    iStageType = 0;
                }


                if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                {
                    if (!oDsMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                    {
                        oDsMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                    }
                    // The lookup uses the same three keys as the loader. For example, From -1, To
                    // 4 and the first of two responses find the row with SOURCE_STAGE_ID -1,
                    // DESTINATION_STAGE_ID 4 and RESPONSE 1.
                    DataRow[] drWorkFlowMailConfiguration = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iTo + " and SOURCE_STAGE_ID=" + iFrom + " AND RESPONSE=" + iStageType);

                    if (drWorkFlowMailConfiguration != null && drWorkFlowMailConfiguration.Length > 0)
                    {
                        drWorkFlowMailConfiguration[0]["SUBJECT"] = txtSubject.Text;
                        drWorkFlowMailConfiguration[0]["MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErrDescription);
                        drWorkFlowMailConfiguration[0]["ROW_STATUS"] = "M";//To save only modified record while saving package 
                    }
                    else
                    {
                        DataRow drMail = null;

                        drMail = oDsMailMappingDetails.Tables[0].NewRow();


                        drMail["WF_TEAM_ID"] = iWFteamID;
                        drMail["OBJECT_TYPE"] = Convert.ToInt32(cboObject.SelectedValue.ToString());
                        drMail["SUBJECT"] = txtSubject.Text.Trim();
                        drMail["MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErrDescription);
                        drMail["SOURCE_STAGE_ID"] = cboFrom.SelectedValue;
                        drMail["DESTINATION_STAGE_ID"] = cboTo.SelectedValue;
                        drMail["RESPONSE"] = iStageType;
                        drMail["ROW_STATUS"] = "M";//To save only modified record while saving package
                        oDsMailMappingDetails.Tables[0].Rows.Add(drMail);
                    }
                    // AcceptChanges resets the RowState of every row in the table to Unchanged.
                    // From then on, the ROW_STATUS 'M' marker is what still flags these rows for
                    // the pending-change check when the object changes.
                    oDsMailMappingDetails.Tables[0].AcceptChanges();
                }

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboObject_SelectedIndexChanged ", "frmWFMailConfig", " Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Defaultly it comes as loaded-1st take and gets the package info from the table.-->filter the package info based on the object --> then assign from and to values into combobox
        /// </summary>
        private void MultipleFillCombo()
        {
           
            // bCombosSelectedIndexChanging records whether the stage combo handlers were detached
            // in this call. The finally block reattaches them only in that case.
            bool bCombosSelectedIndexChanging = false;

            string[] sQueryToRun = new string[1];
            string sErrDescription = string.Empty;
            int iReturnStatus = -1;


            try
            {
                // Only the first of the two slots is filled. The query text, including its "*,"
                // prefix, is passed to GetData as it stands.
                sQueryToRun = new string[2];
                sQueryToRun[0] = "*,  SELECT FIELD_ID,FIELD_NAME_DISPLAY FIELD_DESCR,OBJECT_TYPE OBJECT_NAME, TABLE_NAME FROM MAPPING_MASTER WHERE OBJECT_TYPE<13 ORDER BY FIELD_DESCR ";

                // A status of -1 shows sErrDescription and returns. The finally block still runs
                // on that path.
                iReturnStatus = oTools.GetData(oTools.Native, sQueryToRun, ref oDsMultipleProperties, ref sErrDescription);

                if (iReturnStatus == -1)
                {
                    MessageBox.Show(sErrDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (oDsMultipleProperties != null && oDsMultipleProperties.Tables.Count > 0 && oDsMultipleProperties.Tables[0].Rows.Count > 0)
                {
                    int iObject = -1;

                    // The selected index itself is used as the object type, so the order of
                    // cboMultipleObjects' items must line up with OBJECT_TYPE numbers. Index 3
                    // filters OBJECT_NAME=3, and no selection gives -1.
                    iObject = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());

                  

                    MultipleFilterCombo(iObject);

                    if(iObject > -1)
                    {
                        // The mail mapping is fetched only while oDsMultipleMailMappingDetails is
                        // empty. Once filled, it is kept even when the object index changes.
                        if (oDsMultipleMailMappingDetails == null || oDsMultipleMailMappingDetails.Tables.Count == 0 || oDsMultipleMailMappingDetails.Tables[0].Rows.Count == 0)
                        {
                            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref this.oTools);

                            if (oUtilities.GetMailMappingDetails(ref oDsMultipleMailMappingDetails, iWFteamID, iObject, 0, ref sErrDescription, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.PASSED)
                            {
                                throw new Exception(sErrDescription);
                            }
                        }
                    }

                    

                  
                }

                if (oDsStage != null && oDsStage.Tables.Count > 0 && oDsStage.Tables[0].Rows.Count > 0)
                {
                    bCombosSelectedIndexChanging = true;
                    DataSet dsClone = new DataSet();

                    cboMultipleNextStage.DisplayMember = "STAGE_NAME";
                    cboMultipleNextStage.ValueMember = "STAGE_ID";
                    // Handlers are detached before DataSource is set, so binding and the index
                    // assignment below don't raise them.
                    cboMultipleNextStage.SelectedIndexChanged -= new EventHandler(cboMultipleNextStage_SelectedIndexChanged);
                    cboMultipleNextStage.DataSource = oDsStage.Tables[0].DefaultView;

                    // The current-stage combo binds to a copy, with Clone for the schema and Merge
                    // for the rows. The start entry inserted below therefore appears only in that
                    // list and not in oDsStage or the next-stage list.
                    dsClone = oDsStage.Clone();
                    dsClone.Merge(oDsStage);



                    cboMultipleCurrentStage.DisplayMember = "STAGE_NAME";
                    cboMultipleCurrentStage.ValueMember = "STAGE_ID";
                    cboMultipleCurrentStage.SelectedIndexChanged -= new EventHandler(cboMultipleCurrentStage_SelectedIndexChanged);
                    cboMultipleCurrentStage.DataSource = dsClone.Tables[0];

                    // The start entry uses STAGE_ID -1, the same source id the stage-details query
                    // below gives to start stages. WF_TEAM_ID is copied from the first row, which
                    // exists because of the row count check above.
                    DataRow drStage = dsClone.Tables[0].NewRow();
                    drStage["STAGE_NAME"] = "<< On workflow Start >>";
                    drStage["STAGE_ID"] = -1;
                    drStage["WF_TEAM_ID"] = dsClone.Tables[0].Rows[0]["WF_TEAM_ID"];
                    dsClone.Tables[0].Rows.InsertAt(drStage, 0);

                    // Index 0 is the start entry, so the branch below always runs here. It
                    // disables the next-stage combo and narrows the response list to a single OK
                    // item.
                    cboMultipleCurrentStage.SelectedIndex = 0;

                    if (cboMultipleCurrentStage.Text.ToString().Equals("<< On workflow Start >>"))
                    {
                        cboMultipleNextStage.Enabled = false;
                        cboMultipleResponse.Items.Clear();
                        cboMultipleResponse.Items.Add("OK");
                        cboMultipleResponse.Text = MsgManager.GetCaptions("M_8402");
                        cboMultipleResponse.SelectedIndex = 0;
                    }

                    // oDtMultipleDestinationStage keeps the copied table, start entry included.
                    oDtMultipleDestinationStage = dsClone.Tables[0];
                }



                if (iWFteamID > 1)
                {
                    sQueryToRun = new string[1];
                    // The query unions three sets for the team. The first gives each stage with
                    // STAGE_TYPE 1 as a link from source -1, labelled OK, with empty subject and
                    // content. The second gives each WF_TEAM_LINK_DET link, labelled OK for
                    // LINK_TYPE 0 and REJECTED otherwise, with mail text left-joined on RESPONSE
                    // equal to LINK_TYPE. The third gives, for LINK_TYPE 1 links whose source
                    // stage has IS_COND 1, a MORE INFO row joined on RESPONSE 2.
                    sQueryToRun[0] = "*,SELECT " + iWFteamID + " as WFT_ID ,-1 SOURCE_STAGE_ID, STAGE_NAME AS DEST_STAGE_NAME ,STAGE_ID AS	DESTINATION_STAGE_ID, 'OK' LINK_TEXT,'' SUBJECT,'' CONTENT,'' REMINDER_DATE,0 LINK_TYPE  " +
                       " FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID=" + iWFteamID + " AND STAGE_TYPE=1 " +
                       " UNION SELECT " + iWFteamID + " as WFT_ID , WTLD.SOURCE_STAGE_ID,WTSD.STAGE_NAME AS DEST_STAGE_NAME" +
                       ",WTLD.DESTINATION_STAGE_ID, CASE WTLD.LINK_TYPE WHEN 0 THEN 'OK' ELSE 'REJECTED' END LINK_TEXT ,SUBJECT , MESSAGE AS CONTENT,'' REMINDER_DATE,LINK_TYPE  FROM WF_TEAM_LINK_DET WTLD " +
                       " INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTLD.WF_TEAM_ID=WTSD.WF_TEAM_ID AND  WTLD.DESTINATION_STAGE_ID=WTSD.STAGE_ID " +
                       " LEFT JOIN WF_TEAM_MAIL_MAPPING_DTLS WTM ON WTLD.DESTINATION_STAGE_ID=WTM.DESTINATION_STAGE_ID AND  WTLD.SOURCE_STAGE_ID=WTM.SOURCE_STAGE_ID AND WTLD.WF_TEAM_ID=WTM.WF_TEAM_ID AND RESPONSE=LINK_TYPE " +
                       " WHERE WTLD.WF_TEAM_ID=" + iWFteamID +
                       " UNION SELECT " + iWFteamID + " as WFT_ID ,WTLD.SOURCE_STAGE_ID,WTSD.STAGE_NAME AS DEST_STAGE_NAME" +
                       ",WTLD.DESTINATION_STAGE_ID, 'MORE INFO' LINK_TEXT ,SUBJECT , MESSAGE AS CONTENT,'' REMINDER_DATE ,LINK_TYPE FROM WF_TEAM_LINK_DET WTLD " +
                       " INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTLD.WF_TEAM_ID=WTSD.WF_TEAM_ID AND  WTLD.SOURCE_STAGE_ID=WTSD.STAGE_ID AND IS_COND=1 " +
                       "  LEFT JOIN WF_TEAM_MAIL_MAPPING_DTLS WTM ON WTLD.DESTINATION_STAGE_ID=WTM.DESTINATION_STAGE_ID AND  WTLD.SOURCE_STAGE_ID=WTM.SOURCE_STAGE_ID AND WTLD.WF_TEAM_ID=WTM.WF_TEAM_ID AND RESPONSE=2 " +
                       " WHERE WTLD.LINK_TYPE=1 and WTLD.WF_TEAM_ID=" + iWFteamID;



                    // The result fills oDsMultipleStageDtls. A status of -1 shows the error and
                    // returns, and the finally block still reattaches the combo handlers.
                    iReturnStatus = oTools.GetData(oTools.Native, sQueryToRun, ref oDsMultipleStageDtls, ref sErrDescription);
                    if (iReturnStatus == -1)
                    {
                        MessageBox.Show(sErrDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }

            catch (Exception ex)
            {
                // Unlike the event handlers, errors here are shown to the user as well as logged.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                if (bCombosSelectedIndexChanging == true)
                {
                    cboMultipleCurrentStage.SelectedIndexChanged += new EventHandler(cboMultipleCurrentStage_SelectedIndexChanged);
                    cboMultipleNextStage.SelectedIndexChanged += new EventHandler(cboMultipleNextStage_SelectedIndexChanged);
                }
                sQueryToRun = null;
            }

        }

        /// <summary>
        /// Shows in grdAvailableProperties the property rows whose OBJECT_NAME equals the given
        /// number, sorted by FIELD_DESCR. If oDsMultipleProperties has not been loaded, the
        /// exception is shown and logged.
        /// </summary>
        private void MultipleFilterCombo(int sObject)
        {
            DataSet dsClone = new DataSet();
            string sFilterString = string.Empty;
            try
            {
                sFilterString = "OBJECT_NAME=" + sObject;


                DataRow[] drMultipleTaskNames = oDsMultipleProperties.Tables[0].Select(sFilterString, "FIELD_DESCR ASC");
                // Merging the selected rows into an empty DataSet gives a table with their schema.
                // The grid is rebound only when rows matched, so an object with no properties
                // leaves the previous list in the grid.
                dsClone.Merge(drMultipleTaskNames);
                if (drMultipleTaskNames.Length != 0)
                    grdAvailableProperties.DataSource = dsClone.Tables[0].DefaultView;
                  

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// SelectionChangeCommitted is raised by a user's selection and not by code setting the
        /// index, so programmatic index changes don't refilter the grid.
        /// </summary>
        private void cboMultipleObjects_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                int iObjectID = -1;

                // The index text always parses, so iObjectID is the selected index itself, or -1
                // with no selection, and is used as the object type exactly as in
                // MultipleFillCombo.
                int.TryParse(cboMultipleObjects.SelectedIndex.ToString(), out iObjectID);
                MultipleFilterCombo(iObjectID);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboObject_SelectionChangeCommitted", this.Name, "Workflow");
                }
                catch { }
            }
        }
  
    }
}
