/*
 * Reloads the multiple-stage mail settings on the Multiple tab when the current stage changes: it
 * picks a next stage, rebuilds the response choices, and loads the matching mail subject, HTML
 * body and field list. Stage links come from oDsMultipleStageDtls when it has rows, otherwise from
 * oDsMultipleLink. Mail templates come from oDsMultipleMailMappingDetails, whose first table holds
 * subjects and bodies and whose MAIL_MAP_FIELDS table holds the fields. The handler resets the
 * tab, resolves source and destination IDs, checks for a self-link, then loads mail for the
 * response derived from the link type. The HTML body is written to a file under
 * oTools.LocalUserAppDataPath, and the editor is pointed at that file.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using WMsg;
namespace Workflow
{    
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {
        #region cboMultipleCurrentStage_SelectedIndexChanged event
        /// <summary>
        /// Rebuilds the tab's editor, subject, field grid, response list, next-stage choice and
        /// OK/Apply state from the shared data sets on each change, rather than adjusting what was
        /// already shown.
        /// </summary>
        private void cboMultipleCurrentStage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // All work sits in one try block, so an exception from a data lookup, a file operation
            // or a directory operation goes to the catch at the end and does not propagate out of
            // the event.
            try
            {
                // Nothing happens unless focus is inside the Multiple tab page, so selection
                // changes made while focus is elsewhere leave the tab's contents as they were.
                if (this.tbpMultiple.ContainsFocus)
                {
                    // -2 stands for a combo with no value. int.TryParse writes 0 to its out
                    // argument when parsing fails, so a non-numeric SelectedValue gives 0, not -2.
                    int iSrcStageID = -2;
                    int iDestStageID = -2;
                    // iLinkType is also the RESPONSE key in every mail lookup below: 0 for an OK
                    // link and 1 for a link that offers REJECTED and MORE INFO.
                    int iLinkType = 0;

                    string sMsg = string.Empty;
                    DataTable oDtCopyGrd = new DataTable();

                    // Clears everything this handler can fill, so content from the previous stage
                    // does not remain when the lookups below find nothing.
                    leMultipleEditor.DocumentText = string.Empty;
                    txtMultipleSubject.Text = string.Empty;
                    grdSelectedProperties.DataSource = null;
                    // The response list is refilled only by the link-type steps in the second pass
                    // or by the -1 source path.
                    cboMultipleResponse.Items.Clear();

                    // A null SelectedValue keeps the -2 default. Any other value is read through
                    // ToString, so a non-numeric value parses to 0.
                    if (cboMultipleCurrentStage.SelectedValue != null)
                        int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iSrcStageID);

                    if (cboMultipleNextStage.SelectedValue != null)
                        int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iDestStageID);

                    // A current stage of -1 gets no selectable next stage. The -1 path further
                    // down forces destination 1 and resets the next-stage combo to its first item.
                    if (iSrcStageID != -1)
                        cboMultipleNextStage.Enabled = true;
                    else if (iSrcStageID == -1)
                        cboMultipleNextStage.Enabled = false;

                    //If stage details exist, show dest stage accordingly
                    if (oDsMultipleStageDtls != null && oDsMultipleStageDtls.Tables.Count > 0 && oDsMultipleStageDtls.Tables[0].Rows.Count > 0)
                    {
                        DataTable oStageData = new DataTable();
                        int iResponseDestID = 0;

                        // Builds a filter such as SOURCE_STAGE_ID=3 and LINK_TEXT <>'MORE INFO'.
                        // The filter is set on the shared table's DefaultView and stays there, so
                        // any later reader of that view sees only this source's rows until the
                        // filter is replaced.
                        oDsMultipleStageDtls.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + iSrcStageID + " and LINK_TEXT <>'MORE INFO'";
                        DataView dv = oDsMultipleStageDtls.Tables[0].DefaultView;
                        // A descending sort puts the highest DESTINATION_STAGE_ID first, and only
                        // row 0 is used. With destinations 5 and 7 for source 3, the next stage
                        // becomes 7.
                        dv.Sort = "DESTINATION_STAGE_ID DESC";
                        // ToTable copies the filtered, sorted rows into a new table, so reading
                        // row 0 does not depend on the view afterwards.
                        oStageData= dv.ToTable();

                        if (oStageData != null && oStageData.Rows.Count > 0)
                        {
                            // If DESTINATION_STAGE_ID is not numeric, iResponseDestID becomes 0
                            // and that 0 is used as the destination.
                            int.TryParse(oStageData.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out iResponseDestID);
                            // Here the name comes straight from the DEST_STAGE_NAME column. The
                            // link-table path below looks it up in oDtMultipleDestinationStage
                            // instead.
                            cboMultipleNextStage.Text = oStageData.Rows[0]["DEST_STAGE_NAME"].ToString();
                            iDestStageID = iResponseDestID;
                        }
                    }

                    //For new objects, take all next stage available for particular current stage
                    else if (oDsMultipleLink != null && oDsMultipleLink.Tables.Count > 0 && oDsMultipleLink.Tables[0].Rows.Count > 0)
                    {
                        DataTable oStageData = new DataTable();                        
                        int iResponseDestID = 0;

                        // Makes the same highest-destination choice as above, but over the link
                        // table and without excluding MORE INFO rows.
                        oDsMultipleLink.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + iSrcStageID + " ";
                        DataView dv = oDsMultipleLink.Tables[0].DefaultView;
                        dv.Sort = "DESTINATION_STAGE_ID DESC";
                        oStageData= dv.ToTable();

                        if (oStageData != null && oStageData.Rows.Count > 0)
                        {
                            int.TryParse(oStageData.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out iResponseDestID);

                            // The destination is replaced only when the stage ID is found in
                            // oDtMultipleDestinationStage. Otherwise iDestStageID keeps the value
                            // read from cboMultipleNextStage.
                            DataRow[] dr = oDtMultipleDestinationStage.Select("STAGE_ID=" + iResponseDestID + "");

                            if (dr != null && dr.Length > 0)
                            {
                                cboMultipleNextStage.Text = dr[0]["STAGE_NAME"].ToString();

                                iDestStageID = iResponseDestID;                               
                            }
                        }

                        DataRow[] drMail = null;

                        // With two responses, RESPONSE is the selected index plus one, so it is 1
                        // or 2. With one response it is 0. With any other count iLinkType keeps
                        // its initial 0.
                        if (cboMultipleResponse.Items.Count == 2)
                        {
                            iLinkType = cboMultipleResponse.SelectedIndex + 1;
                        }
                        if (cboMultipleResponse.Items.Count == 1)
                        {
                            iLinkType = 0;
                        }

                        if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                        {
                            // A mapping is keyed by destination, source and response together, for
                            // example DESTINATION_STAGE_ID=7 and SOURCE_STAGE_ID=3 AND RESPONSE=0.
                            // Only the first matching row is used.
                            drMail = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID + 
                                " AND RESPONSE=" + iLinkType + "");
                        }

                        if (drMail != null && drMail.Length > 0)
                        {
                            leMultipleEditor.DocumentText = string.Empty;

                            // The subject is filled only when the table has a SUBJECT_BULK column.
                            // Otherwise it stays empty from the reset above.
                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK"))
                                txtMultipleSubject.Text = drMail[0]["SUBJECT_BULK"].ToString().Trim();

                            // Deletes every file in the content folder and then the folder itself,
                            // so no file from an earlier selection is left behind.
                            // Directory.Delete without the recursive flag throws if the folder
                            // holds subfolders, and that exception ends in the catch below.
                            if (Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo sourceDir = new DirectoryInfo(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                foreach (FileInfo file in sourceDir.GetFiles())
                                {
                                    file.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                            }
                            // Recreates the folder that the file write needs, because
                            // File.WriteAllText does not create missing directories.
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                              
                            if (File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html"))
                                File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");
                               
                            // The stored MESSAGE_BULK text is run through oTools.ReplaceTags
                            // before it is written. If the column is absent, no file is written.
                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK"))
                                File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html", 
                                    oTools.ReplaceTags(drMail[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sMsg));

                            // The editor shows the body by loading this file path. DocumentText
                            // was cleared just above, so the content comes only from the file.
                            leMultipleEditor.URI = oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html";

                            DataRow[] drMailFields = null;
                            DataTable dtMailFields = new DataTable();
                            int iMailID = -1;

                            // Without a WF_MAIL_MAPPING_ID column, the field table stays a new
                            // table with no columns, and the grid shows no fields.
                            if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                            {
                                // Clone copies the column layout of MAIL_MAP_FIELDS but none of
                                // its rows, so the grid shows only the rows added in the loop.
                                dtMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();

                                // An empty mapping ID leaves iMailID at -1, so the Select below
                                // asks for WF_MAIL_MAPPING_ID=-1.
                                if (drMail[0]["WF_MAIL_MAPPING_ID"] != null && drMail[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                    int.TryParse(drMail[0]["WF_MAIL_MAPPING_ID"].ToString(), out iMailID);

                                drMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iMailID);
                            }

                            if (drMailFields != null && drMailFields.Length > 0)
                            {
                                for (int iMailFields = 0; iMailFields < drMailFields.Length; iMailFields++)
                                {
                                    int iFieldID = -1;
                                    int iSlNo = 0;

                                    // A non-numeric FIELD_ID becomes 0, because TryParse writes 0
                                    // on failure. SL_NO is copied below as the raw cell value.
                                    int.TryParse(drMailFields[iMailFields]["FIELD_ID"].ToString(), out iFieldID);
                                    int.TryParse(drMailFields[iMailFields]["SL_NO"].ToString(), out iSlNo);

                                    // Each new row gets the mapping ID parsed above instead of the
                                    // source row's cell, plus the field's ID, sequence and both
                                    // names.
                                    DataRow drFields = dtMailFields.NewRow();
                                    drFields["WF_MAIL_MAPPING_ID"] = iMailID;
                                    drFields["FIELD_ID"] = iFieldID;
                                    drFields["SL_NO"] = drMailFields[iMailFields]["SL_NO"];
                                    drFields["FIELD_NAME_DISPLAY"] = drMailFields[iMailFields]["FIELD_NAME_DISPLAY"];
                                    drFields["FIELD_NAME"] = drMailFields[iMailFields]["FIELD_NAME"];

                                    dtMailFields.Rows.Add(drFields);
                                }
                            }

                            // Binds the copied field list, in the order Select returned the rows.
                            grdSelectedProperties.DataSource = dtMailFields;
                        }
                        else
                        {
                            // When no mapping matches this source, destination and response, the
                            // editor and subject are blanked.
                            leMultipleEditor.DocumentText = string.Empty;
                            txtMultipleSubject.Text = string.Empty;
                        }
                    }

                    // A destination equal to the source is a self-link, and this check decides
                    // whether OK and Apply stay enabled.
                    if (iSrcStageID == iDestStageID)
                    {
                        // Compares the two combos' SelectedValue strings rather than the resolved
                        // IDs. So if the IDs match only because iDestStageID came from a table
                        // row, while the next-stage combo holds another value, control goes to the
                        // else branch.
                        if (cboMultipleNextStage.SelectedValue.ToString() == cboMultipleCurrentStage.SelectedValue.ToString())
                        {
                            // Shows message M_9023 and disables OK and Apply. The return then
                            // skips the response list, mail body and field grid, which stay
                            // cleared from the reset at the top.
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_9023"), 708000, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            btnMultipleOK.Enabled = false;
                            btnMultipleApply.Enabled = false;
                            return;
                        }
                        else
                        {
                            // When the combos differ, OK and Apply are enabled again, undoing any
                            // earlier self-link block.
                            btnMultipleOK.Enabled = true;
                            btnMultipleApply.Enabled = true;
                        }
                    }
                    else
                    {
                        // Any pair of distinct IDs enables OK and Apply.
                        btnMultipleOK.Enabled = true;
                        btnMultipleApply.Enabled = true;
                    }

                    #region Approvar to Contributor Link

                    // Second pass: with the destination now settled, the response list is rebuilt
                    // from the link type and the mail for that response is loaded. The
                    // stage-details set is used when it has rows.
                    if (oDsMultipleStageDtls != null && oDsMultipleStageDtls.Tables.Count > 0 && oDsMultipleStageDtls.Tables[0].Rows.Count > 0)
                    {
                        // Looks for an exact source-and-destination match. Unlike the first pass,
                        // this Select does not exclude MORE INFO rows, and only the first match is
                        // read.
                        DataRow[] dr = oDsMultipleStageDtls.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID);

                        if (dr != null && dr.Length > 0)
                        {
                            // LINK_TYPE 0 gives the single response OK. LINK_TYPE 1 gives REJECTED
                            // and MORE INFO, in that order.
                            int.TryParse(dr[0]["LINK_TYPE"].ToString(), out iLinkType);

                            if(iLinkType==0)
                            {
                                cboMultipleResponse.Items.Clear();
                                cboMultipleResponse.Items.Add("OK");
                            }
                            else if(iLinkType==1)
                            {
                                cboMultipleResponse.Items.Clear();
                                cboMultipleResponse.Items.Add("REJECTED");
                                cboMultipleResponse.Items.Add("MORE INFO");
                            }

                            // Selects the first response. With link type 1 this is REJECTED,
                            // matching the index-plus-one rule used in the first pass.
                            cboMultipleResponse.SelectedIndex = 0;
                        }

                        // If no link row matched, iLinkType still holds the value from the first
                        // pass, and the lookup below uses it as RESPONSE.
                        DataRow[] drMail = null;

                        if(oDsMultipleMailMappingDetails!=null && oDsMultipleMailMappingDetails.Tables.Count>0)
                        {
                            // The response code is the link type, matching SelectedIndex 0 set
                            // just above. Picking the other response is handled elsewhere.
                            drMail = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID + " AND RESPONSE=" + iLinkType);
                        }

                        // Repeats the first pass's load steps in the same order: subject, a
                        // recreated content folder, the HTML file, the editor URI, then the field
                        // grid.
                        if (drMail != null && drMail.Length > 0)
                        {
                            leMultipleEditor.DocumentText = string.Empty;

                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK"))
                                txtMultipleSubject.Text = drMail[0]["SUBJECT_BULK"].ToString().Trim();

                            // The folder is emptied and recreated again, so the file written in
                            // the first pass is replaced, not kept alongside this one.
                            if (Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo sourceDir = new DirectoryInfo(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                foreach (FileInfo file in sourceDir.GetFiles())
                                {
                                    file.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                            }
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                              
                            if (File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html"))
                                File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");
                               
                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK"))
                                File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",
                                    oTools.ReplaceTags(drMail[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sMsg));

                            leMultipleEditor.URI = oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html";

                            DataRow[] drMailFields = null;
                            DataTable dtMailFields = new DataTable();
                            int iMailID = -1;

                            if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                            {
                                // Again copies only the column layout, so the grid shows just this
                                // mapping's fields.
                                dtMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();

                                if (drMail[0]["WF_MAIL_MAPPING_ID"] != null && drMail[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                    int.TryParse(drMail[0]["WF_MAIL_MAPPING_ID"].ToString(), out iMailID);

                                drMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iMailID);
                            }

                            if (drMailFields != null && drMailFields.Length > 0)
                            {
                                for (int iMailFields = 0; iMailFields < drMailFields.Length; iMailFields++)
                                {
                                    int iFieldID = -1;
                                    int iSlNo = 0;

                                    int.TryParse(drMailFields[iMailFields]["FIELD_ID"].ToString(), out iFieldID);
                                    int.TryParse(drMailFields[iMailFields]["SL_NO"].ToString(), out iSlNo);

                                    DataRow drFields = dtMailFields.NewRow();
                                    drFields["WF_MAIL_MAPPING_ID"] = iMailID;
                                    drFields["FIELD_ID"] = iFieldID;
                                    drFields["SL_NO"] = drMailFields[iMailFields]["SL_NO"];
                                    drFields["FIELD_NAME_DISPLAY"] = drMailFields[iMailFields]["FIELD_NAME_DISPLAY"];
                                    drFields["FIELD_NAME"] = drMailFields[iMailFields]["FIELD_NAME"];

                                    dtMailFields.Rows.Add(drFields);
                                }
                            }

                            // This binding replaces any field grid set in the first pass.
                            grdSelectedProperties.DataSource = dtMailFields;
                        }
                        else
                        {
                            // No mapping for this response: subject and editor are blanked, but
                            // the field grid keeps whatever the first pass bound.
                            leMultipleEditor.DocumentText = string.Empty;
                            txtMultipleSubject.Text = string.Empty;
                        }
                    }
                    else if (oDsMultipleLink != null && oDsMultipleLink.Tables.Count > 0 && oDsMultipleLink.Tables[0].Rows.Count > 0)
                    {
                        // Link-table path: here the mail is loaded only when a link row for this
                        // exact source and destination exists.
                        DataRow[] dr = oDsMultipleLink.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID);

                        if (dr != null && dr.Length > 0)
                        {
                            int.TryParse(dr[0]["LINK_TYPE"].ToString(), out iLinkType);

                            if (iLinkType == 0)
                            {
                                cboMultipleResponse.Items.Clear();
                                cboMultipleResponse.Items.Add("OK");
                            }
                            else if (iLinkType == 1)
                            {
                                cboMultipleResponse.Items.Clear();
                                cboMultipleResponse.Items.Add("REJECTED");
                                cboMultipleResponse.Items.Add("MORE INFO");
                            }

                            // With one or two responses, index 0 lines up with RESPONSE equal to
                            // the link type in the lookup below.
                            cboMultipleResponse.SelectedIndex = 0;

                            DataRow[] drMail = null;

                            if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                            {
                                // Uses the same three-part key as the stage-details path, with the
                                // link type as RESPONSE.
                                drMail = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID + " AND RESPONSE=" + iLinkType);
                            }

                            if (drMail != null && drMail.Length > 0)
                            {
                                leMultipleEditor.DocumentText = string.Empty;

                                if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK"))
                                    txtMultipleSubject.Text = drMail[0]["SUBJECT_BULK"].ToString().Trim();

                                // Same folder reset as in the other load sequences, so only the
                                // file for this mapping exists afterwards.
                                if (Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo sourceDir = new DirectoryInfo(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                    foreach (FileInfo file in sourceDir.GetFiles())
                                    {
                                        file.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                }
                                if (!Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                    Directory.CreateDirectory(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");

                                if (File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html"))
                                    File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");

                                if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK"))
                                    File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",
                                        oTools.ReplaceTags(drMail[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sMsg));

                                leMultipleEditor.URI = oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html";

                                DataRow[] drMailFields = null;
                                DataTable dtMailFields = new DataTable();
                                int iMailID = -1;

                                if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                                {
                                    // Column layout only. Rows for the matching mapping ID are
                                    // added in the loop below.
                                    dtMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();

                                    if (drMail[0]["WF_MAIL_MAPPING_ID"] != null && drMail[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                        int.TryParse(drMail[0]["WF_MAIL_MAPPING_ID"].ToString(), out iMailID);

                                    drMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iMailID);
                                }

                                if (drMailFields != null && drMailFields.Length > 0)
                                {
                                    for (int iMailFields = 0; iMailFields < drMailFields.Length; iMailFields++)
                                    {
                                        int iFieldID = -1;
                                        int iSlNo = 0;

                                        int.TryParse(drMailFields[iMailFields]["FIELD_ID"].ToString(), out iFieldID);
                                        int.TryParse(drMailFields[iMailFields]["SL_NO"].ToString(), out iSlNo);

                                        DataRow drFields = dtMailFields.NewRow();
                                        drFields["WF_MAIL_MAPPING_ID"] = iMailID;
                                        drFields["FIELD_ID"] = iFieldID;
                                        drFields["SL_NO"] = drMailFields[iMailFields]["SL_NO"];
                                        drFields["FIELD_NAME_DISPLAY"] = drMailFields[iMailFields]["FIELD_NAME_DISPLAY"];
                                        drFields["FIELD_NAME"] = drMailFields[iMailFields]["FIELD_NAME"];

                                        dtMailFields.Rows.Add(drFields);
                                    }
                                }

                                // Binds the field list for this mapping. When no mail row matched,
                                // nothing here changes the controls.
                                grdSelectedProperties.DataSource = dtMailFields;
                            }
                        }

                        //Start - no other than draft for allow stage
                        else if (iSrcStageID == -1)
                        {                            
                            // With no link row and a current stage of -1, the response is fixed to
                            // OK and the destination to stage 1.
                            cboMultipleResponse.Items.Clear();
                            cboMultipleResponse.Items.Add("OK");
                            cboMultipleResponse.SelectedIndex = 0;

                            // The mail key becomes DESTINATION_STAGE_ID=1 and SOURCE_STAGE_ID=-1
                            // AND RESPONSE=0. This overrides whatever destination was resolved
                            // earlier.
                            iDestStageID = 1;

                            DataRow[] drMail = null;

                            if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                            {
                                // RESPONSE is written as 0 directly, matching the single OK
                                // response added above.
                                drMail = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iDestStageID + " and SOURCE_STAGE_ID=" + iSrcStageID + " AND RESPONSE=0");
                            }

                            if (drMail != null && drMail.Length > 0)
                            {
                                // Same load steps as the other paths, using the mapping for stage
                                // -1 to stage 1.
                                leMultipleEditor.DocumentText = string.Empty;

                                if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK"))
                                    txtMultipleSubject.Text = drMail[0]["SUBJECT_BULK"].ToString().Trim();

                                // Clears and recreates the content folder so that only this
                                // mapping's HTML file is present.
                                if (Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo sourceDir = new DirectoryInfo(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                    foreach (FileInfo file in sourceDir.GetFiles())
                                    {
                                        file.Delete();
                                    }
                                    Directory.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                                }
                                if (!Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                                    Directory.CreateDirectory(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");

                                if (File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html"))
                                    File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");

                                if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK"))
                                    File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",
                                        oTools.ReplaceTags(drMail[0]["MESSAGE_BULK"].ToString().Trim(), false, ref sMsg));

                                leMultipleEditor.URI = oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html";

                                DataRow[] drMailFields = null;
                                DataTable dtMailFields = new DataTable();
                                int iMailID = -1;

                                if (oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID"))
                                {
                                    // Column layout only, so the grid shows just the fields of the
                                    // -1 to 1 mapping.
                                    dtMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();

                                    if (drMail[0]["WF_MAIL_MAPPING_ID"] != null && drMail[0]["WF_MAIL_MAPPING_ID"].ToString() != "")
                                        int.TryParse(drMail[0]["WF_MAIL_MAPPING_ID"].ToString(), out iMailID);

                                    drMailFields = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID=" + iMailID);
                                }

                                if (drMailFields != null && drMailFields.Length > 0)
                                {
                                    for (int iMailFields = 0; iMailFields < drMailFields.Length; iMailFields++)
                                    {
                                        int iFieldID = -1;
                                        int iSlNo = 0;

                                        int.TryParse(drMailFields[iMailFields]["FIELD_ID"].ToString(), out iFieldID);
                                        int.TryParse(drMailFields[iMailFields]["SL_NO"].ToString(), out iSlNo);

                                        DataRow drFields = dtMailFields.NewRow();
                                        drFields["WF_MAIL_MAPPING_ID"] = iMailID;
                                        drFields["FIELD_ID"] = iFieldID;
                                        drFields["SL_NO"] = drMailFields[iMailFields]["SL_NO"];
                                        drFields["FIELD_NAME_DISPLAY"] = drMailFields[iMailFields]["FIELD_NAME_DISPLAY"];
                                        drFields["FIELD_NAME"] = drMailFields[iMailFields]["FIELD_NAME"];

                                        dtMailFields.Rows.Add(drFields);
                                    }
                                }

                                // Binds the fields of the -1 to 1 mapping.
                                grdSelectedProperties.DataSource = dtMailFields;
                            }
                        }
                        //End - no other than draft for allow stage.
                        else
                        {
                            // With neither a link row nor a -1 source there is nothing to load, so
                            // subject and editor are blanked.
                            txtMultipleSubject.Text = string.Empty;
                            leMultipleEditor.DocumentText = string.Empty;
                        }
                    }
                    #endregion

                    // After loading, a -1 source resets the next-stage combo to its first item.
                    if (iSrcStageID == -1)
                    {
                        cboMultipleNextStage.SelectedIndex = 0;
                    }

                    // Reached with equal IDs only when the combos' values differ as strings,
                    // because the equal-string case returned earlier. The mail just loaded is
                    // cleared, while the response list and field grid are left as they are.
                    if (iSrcStageID == iDestStageID)
                    {
                        leMultipleEditor.DocumentText = string.Empty;
                        txtMultipleSubject.Text = string.Empty;
                    }

                }
            }
            catch (Exception ex)
            {
                // Shows the exception message, with the application name as the caption.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Any failure while logging is swallowed, so the error path itself does not throw
                // out of the event handler.
                try
                {
                    // Logs the full exception text, the message, a handler label string, this
                    // form's Name and the module label.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboFrom_SelectedIndexChanged", this.Name, "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
            }
        }
        #endregion
    }
}
