/*
 * Runs the multiple-mail tab of the workflow mail setup form. Picking an item type loads, through
 * Nucleus_GateWay.cUtilities, the stored bulk mail for the chosen current stage, next stage and
 * response: its HTML body goes into the editor by way of a temporary file, its subject into
 * txtMultipleSubject and its linked fields into grdSelectedProperties. leMultipleEditor_Validated
 * writes edits back into the shared DataSet oDsMultipleMailMappingDetails, marks the touched
 * mapping row with ROW_STATUS 'M' and rebuilds that mapping's MAIL_MAP_FIELDS rows from the grid.
 * When the item type or tab changes, the loader looks for 'M' rows, offers to save them through
 * SaveMultiple, then discards the DataSet and reloads. SaveMultiple turns mapping rows into
 * INPUT_MAIN rows and their fields into INPUT_PROPERTIES rows, links them by a running PROCESS_ID
 * and sends them in one call; oTextBox2 and sTemp are form state shared by these handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Shared;
using WrenchEditorControl;
using WMsg;
using Lassalle.Flow;
using DevExpress.XtraEditors;
using System.Linq;


namespace Workflow
{
    /// <summary>
    /// Class frmWFMailConfig
    /// </summary>
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {
        #region cboMultipleObjects_SelectedIndexChanged
        /// <summary>
        /// cboMultipleObjects_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void cboMultipleObjects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Nucleus_GateWay.cUtilities objUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            string sErr = string.Empty;
            string sRefLibText = string.Empty;

            int iObject = -1;
            // Both stage ids keep -2 only when a combo has no selected value. int.TryParse writes
            // 0 whenever the text does not parse, so an unparsable selection filters on stage 0
            // rather than -2.
            int iNextStage = -2;
            int iCurrentStage = -2;
            DataRow[] oDrows = null;

            try
            {
                // Pending edits can only exist when the DataSet already holds mapping rows from an
                // earlier load or from leMultipleEditor_Validated.
                if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0 && oDsMultipleMailMappingDetails.Tables[0].Rows.Count > 0)
                {
                    if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                    {
                        // 'M' is the marker leMultipleEditor_Validated puts on every mapping row
                        // it changes or adds. This is the only way edits are tracked, because that
                        // handler calls AcceptChanges and so clears the rows' own RowState.
                        oDrows = oDsMultipleMailMappingDetails.Tables[0].Select("ROW_STATUS='M'");
                        if (oDrows != null && oDrows.Length > 0)
                        {
                            if (MessageBox.Show(MsgManager.GetMessage("M_9350"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // The return value is not checked here. sRefLibText receives the
                                // error text only when SaveMultiple fails without a message of its
                                // own.
                                this.SaveMultiple(ref sRefLibText);
                            }
                            // The DataSet is replaced whether the user answered Yes or No.
                            // Answering No drops the edits, and the load below refills the DataSet
                            // from the server.
                            oDsMultipleMailMappingDetails = new DataSet();
                        }
                    }
                }

                // Clearing the subject and body after any pending save, and before loading, means
                // that when no mapping matches, or an error is caught, the editor never shows the
                // previous item type's mail.
                txtMultipleSubject.Text = string.Empty;
                leMultipleEditor.DocumentText = string.Empty;

                // The response code the mail is stored under, as the Validated handlers work it out.
                int iResponse = 0;
                // With exactly two entries, index 0 gives response 1 and index 1 gives response 2.
                // With two entries and nothing selected, SelectedIndex is -1 and the response is
                // 0. Any other entry count also gives 0.
                if (cboMultipleResponse.Items.Count == 2)
                {
                    iResponse = cboMultipleResponse.SelectedIndex + 1;
                }

                if (cboMultipleObjects.SelectedIndex >= 0)
                {
                    int iSelectedTag = 0;
                    if (int.TryParse(cboMultipleObjects.SelectedIndex.ToString(), out iSelectedTag))
                    {
                        if (Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString()) > -1)
                        {
                            // The combo's position itself, not a value or tag, is the object type
                            // sent to GetMailMappingDetails. leMultipleEditor_Validated also
                            // stores it as OBJECT_TYPE, so the order of the combo entries has to
                            // stay fixed.
                            iObject = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());

                            // A failing call raises sErr as an exception. The catch below logs it,
                            // and the subject and editor stay empty from the clearing above.
                            if (objUtilities.GetMailMappingDetails(ref oDsMultipleMailMappingDetails, iWFteamID, iObject, 0, ref sErr, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                            {
                                throw new System.Exception(sErr);
                            }
                            if (cboMultipleCurrentStage.SelectedValue != null)
                                int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iCurrentStage);
                            if (cboMultipleNextStage.SelectedValue != null)
                                int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iNextStage);
                            if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                            {
                                // The response is worked out as in leMultipleEditor_Validated,
                                // so the mapping shown is the one written under the response
                                // picked in cboMultipleResponse. Stage ids are joined straight
                                // into the filter text; this works because both are ints.
                                oDrows = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iNextStage + " and SOURCE_STAGE_ID=" + iCurrentStage + " AND RESPONSE=" + iResponse);
                            }

                            // Only the first matching row is shown, even when the filter matches
                            // more than one.
                            if (oDrows != null && oDrows.Length > 0)
                            {
                                leMultipleEditor.DocumentText = string.Empty;

                                // The whole content folder is emptied and removed before each
                                // load. The editor then opens a file holding only the mail just
                                // selected.
                                if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo dr = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    FileInfo[] fi = dr.GetFiles();
                                    foreach (System.IO.FileInfo f in fi)
                                    {
                                        f.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                }

                                if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                // ReplaceTags is called with false when loading and with true in
                                // leMultipleEditor_Validated when storing. The stored body and the
                                // body shown in the editor are therefore in the two forms that
                                // these calls convert between.
                                File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDrows[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sRefLibText));
                                // The editor is pointed at the file on disk rather than given
                                // DocumentText directly.
                                leMultipleEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

                                txtMultipleSubject.Text = oDrows[0]["SUBJECT_BULK"].ToString().Trim();

                                DataRow[] iMailFields = null;
                                // When MAIL_MAP_FIELDS has no WF_MAIL_MAPPING_ID column, dt stays
                                // this table with no columns, and the grid is bound to an empty
                                // table.
                                DataTable dt = new DataTable();
                                int iWF_MAIL_MAPPING_ID = -1;
                                if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                                {
                                    dt = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();
                                    // A blank id leaves -1, so the Select below returns only rows
                                    // stored under -1. A non-blank text that does not parse gives
                                    // 0.
                                    if (oDrows[0]["WF_MAIL_MAPPING_ID"] != null && oDrows[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                        int.TryParse(oDrows[0]["WF_MAIL_MAPPING_ID"].ToString(), out iWF_MAIL_MAPPING_ID);
                                    iMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iWF_MAIL_MAPPING_ID);
                                }
                                if (iMailFields != null && iMailFields.Length > 0)
                                {
                                    for (int i = 0; i < iMailFields.Length; i++)
                                    {
                                        int iField_ID = -1;
                                        int iSL_NO = 0;
                                        int.TryParse(iMailFields[i]["FIELD_ID"].ToString(), out iField_ID);
                                        int.TryParse(iMailFields[i]["SL_NO"].ToString(), out iSL_NO);
                                        // Field rows are copied into a detached clone. Edits in
                                        // the grid therefore reach the DataSet only when
                                        // leMultipleEditor_Validated copies the grid's rows back
                                        // into MAIL_MAP_FIELDS.
                                        DataRow drow = dt.NewRow();
                                        drow["WF_MAIL_MAPPING_ID"] = iWF_MAIL_MAPPING_ID;
                                        drow["FIELD_ID"] = iField_ID;
                                        drow["SL_NO"] = iMailFields[i]["SL_NO"];
                                        drow["FIELD_NAME_DISPLAY"] = iMailFields[i]["FIELD_NAME_DISPLAY"];
                                        drow["FIELD_NAME"] = iMailFields[i]["FIELD_NAME"];
                                        dt.Rows.Add(drow);
                                    }
                                }
                                // leMultipleEditor_Validated and btnInsertTable_Click both read
                                // the field list back from this DataSource.
                                grdSelectedProperties.DataSource = dt;
                                gridView1.RefreshData();
                            }
                            else
                            {
                                // No mapping exists yet for this stage pair and response. The
                                // empty editor lets the user write one, and
                                // leMultipleEditor_Validated adds it as a new row.
                                leMultipleEditor.DocumentText = string.Empty;
                                txtMultipleSubject.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (cboMultipleObjects.SelectedIndex > -1)
                        {
                            iObject = cboMultipleObjects.SelectedIndex;

                            if (objUtilities.GetMailMappingDetails(ref oDsMultipleMailMappingDetails, iWFteamID, iObject, 0, ref sErr, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                            {
                                throw new System.Exception(sErr);
                            }
                            if (cboMultipleCurrentStage.SelectedValue != null)
                                int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iCurrentStage);
                            if (cboMultipleNextStage.SelectedValue != null)
                                int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iNextStage);
                            if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                            {
                                oDrows = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iNextStage + " and SOURCE_STAGE_ID=" + iCurrentStage + " AND RESPONSE=" + iResponse);
                            }

                            if (oDrows != null && oDrows.Length > 0)
                            {
                                leMultipleEditor.DocumentText = string.Empty;

                                if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo dr = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    FileInfo[] fi = dr.GetFiles();
                                    foreach (System.IO.FileInfo f in fi)
                                    {
                                        f.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                }

                                if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDrows[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sRefLibText));
                                leMultipleEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

                                txtMultipleSubject.Text = oDrows[0]["SUBJECT_BULK"].ToString().Trim();

                                DataRow[] iMailFields = null;
                                DataTable dt = new DataTable();
                                int iWF_MAIL_MAPPING_ID = -1;
                                if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                                {
                                    dt = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();
                                    if (oDrows[0]["WF_MAIL_MAPPING_ID"] != null && oDrows[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                    {
                                        int.TryParse(oDrows[0]["WF_MAIL_MAPPING_ID"].ToString(), out iWF_MAIL_MAPPING_ID);
                                    }
                                    iMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iWF_MAIL_MAPPING_ID);
                                }
                                if (iMailFields != null && iMailFields.Length > 0)
                                {
                                    for (int i = 0; i < iMailFields.Length; i++)
                                    {
                                        int iField_ID = -1;
                                        int iSL_NO = 0;
                                        int.TryParse(iMailFields[i]["FIELD_ID"].ToString(), out iField_ID);
                                        int.TryParse(iMailFields[i]["SL_NO"].ToString(), out iSL_NO);
                                        DataRow drow = dt.NewRow();
                                        drow["WF_MAIL_MAPPING_ID"] = iWF_MAIL_MAPPING_ID;
                                        drow["FIELD_ID"] = iField_ID;
                                        drow["SL_NO"] = iMailFields[i]["SL_NO"];
                                        drow["FIELD_NAME_DISPLAY"] = iMailFields[i]["FIELD_NAME_DISPLAY"];
                                        drow["FIELD_NAME"] = iMailFields[i]["FIELD_NAME"];
                                        dt.Rows.Add(drow);
                                    }
                                }
                                // Unlike the branch above, this binds the grid without calling
                                // gridView1.RefreshData.
                                grdSelectedProperties.DataSource = dt;
                            }
                            else
                            {
                                leMultipleEditor.DocumentText = string.Empty;
                                txtMultipleSubject.Text = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                try
                {
                    // Any failure while loading ends here. Logging errors are ignored, so the user
                    // sees no message.
                    oTools.ErrorLog(err.ToString(), err.Message, "cboMultipleObjects_SelectedIndexChanged ", "frmWFMailConfig", " Workflow");
                }
                catch { }
            }
            finally
            {
            }
        }

        #endregion
        /// <summary>
        /// SaveMultiple
        /// </summary>
        /// <param name="rsErr">rsErr</param>
        /// <returns>int</returns>
        private int SaveMultiple(ref string rsErr)
        {

            // Returns Success cast to int after a save, or when there was nothing to send. Returns
            // 0 when the subject is empty and -1 on any failure. ROW_STATUS is not reset here; the
            // caller discards the whole DataSet afterwards.
            int iRetValue = (int)NucleusEnumerators.ReturnCode_Nucleus.Success;
            string[] lsFilter = new string[1];

            DataSet oDataSet = new DataSet();
            DataRow oDataRow = null;
            string sErr = string.Empty;
            // The status text and wait cursor are set first, and each return path that follows a
            // failed call puts them back.
            oTools.Msg("Initilising...");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Nucleus_GateWay.cUtilities objUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

            string sRefLibText = string.Empty;

            DataSet oDataSetForIDS = new DataSet();
            try
            {


                // Only the subject in the text box is checked, not the subjects stored in the
                // mapping rows that are about to be sent.
                if (txtMultipleSubject.Text.Trim().ToString() == "")
                {
                    MessageBox.Show(MsgManager.GetMessage("M_9599"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                // The schema call supplies the empty INPUT_MAIN and INPUT_PROPERTIES tables that
                // the loop below fills.
                if (objUtilities.GetSchemaMailMapping(ref oDataSetForIDS, ref sRefLibText) != (NucleusEnumerators.ReturnCode_Nucleus.Success))
                {
                    MessageBox.Show(sRefLibText, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oTools.Msg();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return -1;
                }


                DataRow drEach = null;


                // k is the PROCESS_ID that links an INPUT_MAIN row to its INPUT_PROPERTIES rows
                // within this one request.
                int k = 1;

                #region / Updation of row_status
                // Adding the column means the ROW_STATUS reads in the loop work even when
                // leMultipleEditor_Validated never ran for this DataSet.
                if (!oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                {
                    oDsMultipleMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                }

                for (int i = 0; i < oDsMultipleMailMappingDetails.Tables[0].Rows.Count; i++)
                {
                    drEach = oDsMultipleMailMappingDetails.Tables[0].Rows[i];

                    // A row is sent when it has an object type and is either marked 'M' or
                    // MAIL_MAP_FIELDS holds any row at all. So once any field row exists, every
                    // mapping with an object type is sent, changed or not; with no field rows,
                    // only 'M' rows go.
                    if (drEach["OBJECT_TYPE"] != DBNull.Value &&
                        drEach["OBJECT_TYPE"].ToString().Length > 0 && (drEach["ROW_STATUS"].ToString() == "M" ||
                        (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"] != null && oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Count > 0)))
                    {
                        oDataRow = oDataSetForIDS.Tables["INPUT_MAIN"].NewRow();
                        oDataRow["PROCESS_ID"] = k;
                        oDataRow["WF_TEAM_ID"] = iWFteamID;
                        oDataRow["OBJECT_TYPE"] = drEach["OBJECT_TYPE"];
                        oDataRow["SUBJECT_BULK"] = drEach["SUBJECT_BULK"].ToString() ?? "";
                        oDataRow["MESSAGE_BULK"] = drEach["MESSAGE_BULK"].ToString() ?? "";
                        oDataRow["SOURCE_STAGE_ID"] = drEach["SOURCE_STAGE_ID"];
                        oDataRow["DESTINATION_STAGE_ID"] = drEach["DESTINATION_STAGE_ID"];
                        oDataRow["RESPONSE"] = drEach["RESPONSE"];
                        // The same two constants are written for each row sent from this tab.
                        oDataRow["CONTENT_TYPE"] = 2;
                        oDataRow["WF_MAIL_TYPE"] = 1;

                        #region / Save for "MAIL_MAP_FIELDS"
                        // This block removes the table placeholder from the outgoing body when the
                        // mapping has no field rows. The DataSet row itself keeps the placeholder.
                        if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                        {
                            if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"] != null &&
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Count > 0)
                            {
                                try
                                {
                                    // The id is joined into the filter as it stands. If the lookup
                                    // throws, the catch below swallows the exception, and the row
                                    // is sent with its body unchanged.
                                    DataRow[] foundRows = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + drEach["WF_MAIL_MAPPING_ID"]);

                                    if (foundRows == null || foundRows.Length == 0)
                                    {
                                        if (drEach["MESSAGE_BULK"] != null && drEach["MESSAGE_BULK"].ToString() != "")
                                        {
                                            if (drEach["MESSAGE_BULK"].ToString().Contains("<<Insert Table>>"))
                                            {
                                                string sMessage = drEach["MESSAGE_BULK"].ToString();
                                                if (sMessage != null && sMessage.Length > 0)
                                                {
                                                    // Example: "Dear all <<Insert Table>> regards" goes
                                                    // out as "Dear all  regards", and the placeholder is
                                                    // removed everywhere it occurs.
                                                    sMessage = sMessage.Replace("<<Insert Table>>", "");
                                                    oDataRow["MESSAGE_BULK"] = sMessage;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception) { }
                            }
                        }
                        #endregion

                        oDataSetForIDS.Tables["INPUT_MAIN"].Rows.Add(oDataRow);
                    }

                    #region / Save for "MAIL_MAP_FIELDS"
                    // This block runs for each row of Tables[0], whether or not the row above was
                    // added to INPUT_MAIN.
                    DataRow drowMAIL_MAP_FIELDS = null;
                    if (oDataSetForIDS.Tables.Contains("INPUT_PROPERTIES"))
                    {
                        if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                        {
                            if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"] != null &&
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Count > 0)
                            {
                                try
                                {
                                    DataRow[] foundRows = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + drEach["WF_MAIL_MAPPING_ID"]);
                                    if (foundRows != null && foundRows.Length > 0)
                                    {
                                        for (int j = 0; j < foundRows.Length; j++)
                                        {
                                            drowMAIL_MAP_FIELDS = foundRows[j];
                                            // Field rows with a null or empty FIELD_ID are left
                                            // out of the request.
                                            if (drowMAIL_MAP_FIELDS["FIELD_ID"] != DBNull.Value &&
                                                    drowMAIL_MAP_FIELDS["FIELD_ID"].ToString().Length > 0)
                                            {
                                                oDataRow = oDataSetForIDS.Tables["INPUT_PROPERTIES"].NewRow();
                                                // The same k as the mapping row is used. With two
                                                // fields on the third mapping row, both property
                                                // rows carry PROCESS_ID 3.
                                                oDataRow["PROCESS_ID"] = k;
                                                oDataRow["FIELD_ID"] = drowMAIL_MAP_FIELDS["FIELD_ID"];
                                                oDataRow["SL_NO"] = drowMAIL_MAP_FIELDS["SL_NO"];
                                                oDataSetForIDS.Tables["INPUT_PROPERTIES"].Rows.Add(oDataRow);
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception err)
                                {
                                    // Unlike the body lookup above, a failure here is passed on.
                                    // The outer catch then returns -1 and puts the error text in
                                    // rsErr.
                                    throw err;
                                }
                            }
                        }
                    }
                    #endregion

                    // k goes up for every source row, including rows that were not sent. If only
                    // rows 1 and 3 qualify, the request holds PROCESS_IDs 1 and 3.
                    k = k + 1;
                }

                #endregion
                oDataSetForIDS.AcceptChanges();
                sErr = string.Empty;
                // AddMailMappingDetails is called only when the schema's first table received
                // rows. Otherwise the method falls through to Success without calling it.
                if (oDataSetForIDS != null && oDataSetForIDS.Tables.Count > 0 && oDataSetForIDS.Tables[0].Rows.Count > 0)
                {
                    if (objUtilities.AddMailMappingDetails(ref oDataSetForIDS, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        iRetValue = -1;
                        // When the failure comes with a message, the user sees it and rsErr is
                        // left unset. When there is no message, rsErr is set and -1 is returned.
                        if (sErr.Length > 0)
                        {
                            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            oTools.Msg();
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            return iRetValue;
                        }

                        rsErr = sErr;
                        oTools.Msg();
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return iRetValue;
                    }
                }
                // Reached only when the server save succeeded or there was nothing to send.
                iRetValue = (int)NucleusEnumerators.ReturnCode_Nucleus.Success;

                // After a successful save this copies oDsMailMappingDetails, not
                // oDsMultipleMailMappingDetails, into oDsMailLocal.
                oDsMailLocal = oDsMailMappingDetails.Copy();

            }
            catch (System.Exception oErr)
            {
                // Any exception in the steps above gives -1 and puts its message in rsErr. Logging
                // errors are ignored.
                iRetValue = -1;
                rsErr = oErr.Message;
                try
                {
                    oTools.ErrorLog(oErr.ToString(), oErr.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
            oTools.Msg();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return iRetValue;
        }

        #region leMultipleEditor_Validated
        /// <summary>
        /// leMultipleEditor_Validated
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void leMultipleEditor_Validated(object sender, System.EventArgs e)
        {
            try
            {

                // A new TextBox replaces oTextBox2 on each run. btnInsertTable_Click tests its
                // name to see that the multiple editor was the last one validated.
                oTextBox2 = new TextBox();
                oTextBox2.Name = "txtMultipleMessage";

                oTextBox2.Text = leMultipleEditor.DocumentText.ToString();

                // Defaults here are -1, not the -2 used when loading. The same rule applies: a
                // value that does not parse becomes 0.
                int iCurrentStage = -1;
                int iNextStage = -1;
                string sErr = string.Empty;

                if (cboMultipleCurrentStage.SelectedValue != null)
                    int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iCurrentStage);
                if (cboMultipleNextStage.SelectedValue != null)
                    int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iNextStage);

                // The server is queried here only when no mapping rows are loaded yet. Otherwise
                // the edit goes into the rows already in memory, including rows marked 'M' before.
                if (oDsMultipleMailMappingDetails == null || oDsMultipleMailMappingDetails.Tables.Count == 0 || oDsMultipleMailMappingDetails.Tables[0].Rows.Count == 0)
                {
                    Nucleus_GateWay.cUtilities objUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
                    string sError = string.Empty;
                    int iObject = -1;

                    // As in the loader, the combo position is the object type.
                    iObject = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());
                    if (objUtilities.GetMailMappingDetails(ref oDsMultipleMailMappingDetails, iWFteamID, iObject, 0, ref sError, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        throw new System.Exception(sError);
                    }
                }

                int iRes = 0;

                if (cboMultipleResponse.Items.Count == 2)
                {
                    iRes = cboMultipleResponse.SelectedIndex + 1;
                }
                // With one entry the response is 0. With two entries, index 0 gives 1 and index 1
                // gives 2. Any other count leaves 0.
                if (cboMultipleResponse.Items.Count == 1)
                {
                    iRes = 0;
                }
                if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                {
                    if (!oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                    {
                        oDsMultipleMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                    }
                    // This is the same stage and response filter the loader uses, so the edit
                    // lands on the row that was displayed.
                    DataRow[] rowExist = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iNextStage + " and SOURCE_STAGE_ID=" + iCurrentStage + " AND RESPONSE=" + iRes);
                    if (rowExist != null && rowExist.Length > 0)
                    {
                        // The subject is stored untrimmed here, while a new row gets a trimmed
                        // subject.
                        rowExist[0]["SUBJECT_BULK"] = txtMultipleSubject.Text;

                        // A non-empty sTemp is stored in place of the editor's text.
                        // btnInsertTable_Click clears sTemp before calling this handler, so the
                        // body with the inserted placeholder is what gets stored.
                        if (sTemp != string.Empty && sTemp != "")
                            rowExist[0]["MESSAGE_BULK"] = oTools.ReplaceTags(sTemp, true, ref sErr);
                        else
                            rowExist[0]["MESSAGE_BULK"] = oTools.ReplaceTags(leMultipleEditor.DocumentText.Trim(), true, ref sErr);
                        rowExist[0]["ROW_STATUS"] = "M";


                        #region / Save for "MAIL_MAP_FIELDS"
                        //Insert update for MAIL_MAP_FIELDS	
                        if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                        {
                            DataRow[] foundRows = null;
                            foundRows = null;
                            // The mapping id goes through oTools.CompileSQL and is quoted in the
                            // filter.
                            foundRows = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(rowExist[0]["WF_MAIL_MAPPING_ID"].ToString()) + "'");
                            if (foundRows != null && foundRows.Length > 0)
                            {
                                for (int i = 0; i < foundRows.Length; i++)
                                {
                                    // All field rows of this mapping are removed and rebuilt from
                                    // the grid. The grid's list replaces the stored one and is not
                                    // merged with it. If the grid has no rows, the mapping ends up
                                    // with no fields.
                                    oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(foundRows[i]);
                                }
                            }

                            if (grdSelectedProperties.DataSource != null)
                            {
                                DataTable dtFields = null;
                                try
                                {
                                    // The grid may hold a DataView or a DataTable. The loader
                                    // binds a DataTable, so this cast throws and the catch takes
                                    // the table directly.
                                    dtFields = ((DataView)grdSelectedProperties.DataSource).ToTable();
                                }
                                catch (System.Exception)
                                {
                                    dtFields = (DataTable)grdSelectedProperties.DataSource;
                                }
                                DataRow dr = null;
                                if (dtFields != null && dtFields.Rows.Count > 0)
                                {
                                    int iSLNOMax = 0;
                                    int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)", "WF_MAIL_MAPPING_ID='" + rowExist[0]["WF_MAIL_MAPPING_ID"].ToString() + "'").ToString(), out iSLNOMax);
                                    for (int i = 0; i < dtFields.Rows.Count; i++)
                                    {
                                        // Grid rows without a FIELD_ID are not stored.
                                        if (dtFields.Rows[i]["FIELD_ID"] != DBNull.Value &&
                                            dtFields.Rows[i]["FIELD_ID"].ToString().Length > 0)
                                        {
                                            dr = null;
                                            dr = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
                                            dr["WF_MAIL_MAPPING_ID"] = rowExist[0]["WF_MAIL_MAPPING_ID"];
                                            dr["FIELD_ID"] = dtFields.Rows[i]["FIELD_ID"];
                                            dr["SL_NO"] = dtFields.Rows[i]["SL_NO"];
                                            dr["FIELD_NAME_DISPLAY"] = dtFields.Rows[i]["FIELD_NAME_DISPLAY"];
                                            // FIELD_NAME is copied only when the grid's table has
                                            // that column. A table built by the loader always has
                                            // it, because the table is a clone of MAIL_MAP_FIELDS.
                                            if (dtFields.Columns.Contains("FIELD_NAME"))
                                                dr["FIELD_NAME"] = dtFields.Rows[i]["FIELD_NAME"];
                                            oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        int iMaxWF_MAIL_MAPPING_ID = 0;
                        // A new mapping's temporary id is one more than the highest id in
                        // MAIL_MAP_FIELDS or Tables[0]; empty tables give 1. Both tables are
                        // checked, so the new id does not repeat one used by a mapping that has
                        // no fields.
                        int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(WF_MAIL_MAPPING_ID)", "").ToString(), out iMaxWF_MAIL_MAPPING_ID);
                        int iMaxMainMappingID = 0;
                        int.TryParse(oDsMultipleMailMappingDetails.Tables[0].Compute("MAX(WF_MAIL_MAPPING_ID)", "").ToString(), out iMaxMainMappingID);
                        // Example: MAIL_MAP_FIELDS highest id 4 and Tables[0] highest id 6 give 6,
                        // and the new mapping gets 7.
                        iMaxWF_MAIL_MAPPING_ID = Math.Max(iMaxWF_MAIL_MAPPING_ID, iMaxMainMappingID);
                        DataRow rowNew = null;
                        rowNew = oDsMultipleMailMappingDetails.Tables[0].NewRow();
                        rowNew["WF_MAIL_MAPPING_ID"] = ++iMaxWF_MAIL_MAPPING_ID;
                        rowNew["WF_TEAM_ID"] = iWFteamID;
                        // The new row's OBJECT_TYPE is the combo position, the same value the
                        // loader filters on.
                        rowNew["OBJECT_TYPE"] = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());
                        rowNew["SUBJECT_BULK"] = txtMultipleSubject.Text.Trim();
                        if (sTemp != string.Empty && sTemp != "")
                            rowNew["MESSAGE_BULK"] = oTools.ReplaceTags(sTemp, true, ref sErr);
                        else
                            rowNew["MESSAGE_BULK"] = oTools.ReplaceTags(leMultipleEditor.DocumentText.Trim(), true, ref sErr);
                        // The combo values are stored as they are, so a new mapping keys on
                        // whatever the stage combos return as SelectedValue.
                        rowNew["SOURCE_STAGE_ID"] = cboMultipleCurrentStage.SelectedValue;
                        rowNew["DESTINATION_STAGE_ID"] = cboMultipleNextStage.SelectedValue;
                        rowNew["RESPONSE"] = iRes;
                        rowNew["ROW_STATUS"] = "M";
                        oDsMultipleMailMappingDetails.Tables[0].Rows.Add(rowNew);

                        #region / Save for "MAIL_MAP_FIELDS"
                        //Insert update for MAIL_MAP_FIELDS	
                        if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                        {
                            DataRow[] foundRows = null;
                            foundRows = null;
                            if (rowExist != null && rowExist.Length > 0)
                                foundRows = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + rowExist[0]["WF_MAIL_MAPPING_ID"].ToString() + "'");
                            if (foundRows != null && foundRows.Length > 0)
                            {
                                for (int i = 0; i < foundRows.Length; i++)
                                {
                                    oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(foundRows[i]);
                                }
                            }
                            if (grdSelectedProperties.DataSource != null)
                            {
                                DataTable dtFields = null;
                                try
                                {
                                    dtFields = ((DataView)grdSelectedProperties.DataSource).ToTable();
                                }
                                catch (System.Exception)
                                {
                                    dtFields = (DataTable)grdSelectedProperties.DataSource;
                                }
                                DataRow dr = null;
                                if (dtFields != null && dtFields.Rows.Count > 0)
                                {
                                    int iSLNOMax = 0;
                                    int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)", "WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(iMaxWF_MAIL_MAPPING_ID.ToString()) + "'").ToString(), out iSLNOMax);
                                    for (int i = 0; i < dtFields.Rows.Count; i++)
                                    {
                                        if (dtFields.Rows[i]["FIELD_ID"] != DBNull.Value &&
                                            dtFields.Rows[i]["FIELD_ID"].ToString().Length > 0)
                                        {
                                            dr = null;
                                            dr = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
                                            // The new mapping's fields take the id just given to
                                            // it, which ties them to rowNew.
                                            dr["WF_MAIL_MAPPING_ID"] = iMaxWF_MAIL_MAPPING_ID;
                                            dr["FIELD_ID"] = dtFields.Rows[i]["FIELD_ID"];
                                            dr["SL_NO"] = dtFields.Rows[i]["SL_NO"];
                                            dr["FIELD_NAME_DISPLAY"] = dtFields.Rows[i]["FIELD_NAME_DISPLAY"];
                                            if (dtFields.Columns.Contains("FIELD_NAME"))
                                                dr["FIELD_NAME"] = dtFields.Rows[i]["FIELD_NAME"];
                                            oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // After this, RowState is Unchanged for every mapping row. Pending edits are
                    // known only through ROW_STATUS 'M', which the loader and SaveMultiple check.
                    oDsMultipleMailMappingDetails.Tables[0].AcceptChanges();
                }
            }
            catch (System.Exception err)
            {
                try
                {
                    // Errors from this handler are logged under the name
                    // cboMultipleObjects_SelectedIndexChanged, the same label the loader uses.
                    oTools.ErrorLog(err.ToString(), err.Message, "cboMultipleObjects_SelectedIndexChanged ", "frmWFMailConfig", " Workflow");
                }
                catch { }
            }
            finally
            {
            }

        }
        #endregion


        /// <summary>
        /// btnInsertTable_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnInsertTable_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                // A placeholder is inserted only when the field grid is bound and has at least one
                // row. With no fields, the click does nothing.
                if (grdSelectedProperties.DataSource != null)
                {
                    DataTable dtFields = new DataTable();
                    try
                    {
                        try
                        {
                            // Same DataView-or-DataTable handling as in
                            // leMultipleEditor_Validated.
                            if (grdSelectedProperties.DataSource != null) dtFields = ((DataView)grdSelectedProperties.DataSource).ToTable();
                        }
                        catch (System.Exception)
                        {
                            if (grdSelectedProperties.DataSource != null) dtFields = (DataTable)grdSelectedProperties.DataSource;
                        }

                        if (dtFields != null && dtFields.Rows.Count > 0)
                        {
                            #region / When Window is Workflow
                            // oTextBox2 is set by leMultipleEditor_Validated. While it is null,
                            // message M_9498 is shown and nothing is inserted.
                            if (oTextBox2 != null)
                            {
                                if (oTextBox2.Name == "txtMultipleMessage")
                                {
                                    string sTable = leMultipleEditor.DocumentText.ToString();

                                    // Finding either half of the escaped placeholder counts as
                                    // already inserted, so a partly edited placeholder also blocks
                                    // a second one.
                                    if (sTable.Contains("&lt;&lt;Insert Table&gt;&gt;") || sTable.Contains("&lt;&lt;Insert") || sTable.Contains("Table&gt;&gt;"))
                                    {
                                        MessageBox.Show("Details table already inserted.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }

                                    // Clearing sTemp makes the Validated call below store the
                                    // editor's current text, placeholder included.
                                    sTemp = string.Empty;
                                    leMultipleEditor.InsertTextAtPosition("&lt&ltInsert Table&gt&gt");
                                    // The handler is called at once so the new body is written
                                    // into the DataSet and marked 'M' without waiting for the
                                    // editor to lose focus.
                                    this.leMultipleEditor_Validated(sender, e);
                                }
                            }
                            else
                            {
                                MessageBox.Show(MsgManager.GetMessage("M_9498"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            #endregion
                        }
                    }
                    catch (System.Exception err)
                    {
                        // Exceptions are rethrown, so they reach this click handler's caller
                        // rather than the error log.
                        throw err;
                    }
                }
            }
            catch (System.Exception oErr)
            {
                throw oErr;
            }
        }

        #region TabControl_SelectedIndexChanged
        /// <summary>
        /// TabControl_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching tabs reruns the loader for the tab now shown. On the multiple tab this
                // first offers to save pending 'M' rows, then reloads; any exception is dropped.
                if (((System.Windows.Forms.TabControl)sender).SelectedTab == tbpSingle)
                    this.cboObject_SelectedIndexChanged(cboObject, new System.EventArgs());
                else if (((System.Windows.Forms.TabControl)sender).SelectedTab == tbpMultiple)
                    this.cboMultipleObjects_SelectedIndexChanged(cboMultipleObjects, new System.EventArgs());
            }
            catch { }
        }
        #endregion
    }
}
