/*
 * Fills the mail-configuration form's combo boxes and user/group lists from the database and from
 * datasets already held by the form. It then works out the source stage, destination stage and
 * response code, and shows the matching mail subject and HTML body. FillCombo loads object types
 * and their properties, binds the stage combos, loads the per-link stage details for the workflow
 * team, and filters the user and group lists by stage. FilterCombo narrows cboProperties to one
 * object type's fields; FillCombo calls it after cboObject has been bound. The stage-combo change
 * handlers are detached while FillCombo rebinds and are re-attached in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using WSecurity;
using Shared;
using WMsg;
namespace Workflow
{
    public partial class frmWFMailConfig : Form
    {
        #region FillCombo        
        //Method:To Fill all combo box.
        private void FillCombo()
        {
            // -2 is the value when the combo has no selection; int.TryParse later writes 0 if the
            // selected value does not parse, so both cases skip the "greater than 0" branches
            // below.
            int iFromStageId = -2, iToStageId = -2;
            // Set only when the stage combos were rebound and their handlers detached, so the
            // finally block re-attaches exactly the handlers that were removed.
            bool PropertiesFlag=false;            
            string[] squery = new string[1];
            string sMessage = string.Empty;
            // GetData returns -1 on failure and puts the reason in sMessage; every call below
            // shows that message and leaves the method, and the finally block still runs.
            int iRetVal = -1;
            try
            {
                #region<<Select from list>> query
                // The CASE maps each OBJECT_TYPE code to a display name; codes not listed get no
                // name and are hidden by the row filter set once the data arrives.
                squery[0] = "*,  SELECT  DISTINCT OBJECT_TYPE,  CASE OBJECT_TYPE WHEN 0 THEN 'DOCUMENT'  WHEN 1 THEN 'TASK'  WHEN 2 THEN 'PART'  WHEN 3 THEN 'CHANGE REQUEST'  WHEN 8 THEN 'PRODUCT STRUCTURE'  WHEN 12 THEN 'WORKFLOW ' WHEN 13 THEN 'TRANSMITTAL' END AS OBJECT_NAME " +
                " FROM MAPPING_MASTER WHERE OBJECT_TYPE<13 ORDER BY OBJECT_NAME ";
                iRetVal = oTools.GetData(oTools.Native, squery, ref oDsObject, ref sMessage);
                if (iRetVal == -1)
                {
                    MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // cboObject is bound only when at least one type row came back; if none did,
                // cboObject.SelectedValue is read later without a bound list.
                if (oDsObject != null && oDsObject.Tables.Count > 0 && oDsObject.Tables[0].Rows.Count > 0)
                {
                    // The filter hides rows whose OBJECT_NAME is empty, so only object types with
                    // a display name reach the combo.
                    oDsObject.Tables[0].DefaultView.RowFilter = "OBJECT_NAME <> ''";
                    cboObject.DataSource = oDsObject.Tables[0].DefaultView;
                    cboObject.DisplayMember = "OBJECT_NAME";
                    cboObject.ValueMember = "OBJECT_TYPE";
                }

                // Two SELECT statements give two tables. Table 0 holds only the "<< Select from
                // List >>" row. Table 1 holds that row plus every field's display name, with its
                // OBJECT_TYPE stored as OBJECT_NAME and its TABLE_NAME; SL_NO fields are excluded.
                squery = new string[2];
                squery[0] = "*,  SELECT distinct '<< Select from List >>' as FIELD_DESCR,'-1'  as OBJECT_NAME FROM MAPPING_MASTER;" +
                    "SELECT distinct '<< Select from List >>' as FIELD_DESCR,'-1'  as OBJECT_NAME,'-1' AS TABLE_NAME FROM MAPPING_MASTER UNION SELECT FIELD_NAME_DISPLAY FIELD_DESCR,OBJECT_TYPE OBJECT_NAME, TABLE_NAME" +
                    " FROM MAPPING_MASTER WHERE OBJECT_TYPE<13 and FIELD_NAME<>'SL_NO' ORDER BY OBJECT_NAME ";
                iRetVal = oTools.GetData(oTools.Native, squery, ref oDsProperties, ref sMessage);
                if (iRetVal == -1)
                {
                    MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (oDsProperties != null && oDsProperties.Tables.Count > 0 && oDsProperties.Tables[0].Rows.Count > 0)
                {
                    // At first the combo shows only the placeholder table; FilterCombo later swaps
                    // in the fields of the chosen object type.
                    cboProperties.DataSource = oDsProperties.Tables[0].DefaultView;
                    cboProperties.DisplayMember = "FIELD_DESCR";
                    cboProperties.ValueMember = "OBJECT_NAME";
                
                    // Object type 0 skips the mail-mapping load below; only types above 0 fetch
                    // it.
                    int iObjectType =Convert.ToInt32( cboObject.SelectedValue.ToString());
                    if (iObjectType > 0)
                    {
                        // Mapping details are fetched only while the dataset is empty, so a later
                        // call reuses what an earlier call loaded.
                        if (oDsMailMappingDetails == null || oDsMailMappingDetails.Tables.Count == 0 || oDsMailMappingDetails.Tables[0].Rows.Count == 0)
                        {
                            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
                            string iMessage = string.Empty;
                            if (!(oUtilities.GetMailMappingDetails(ref oDsMailMappingDetails, this.iWFteamID, iObjectType, 0, ref iMessage, -999, -999, -999) == NucleusEnumerators.ReturnCode_Nucleus.PASS))
                            {
                                // A failed load becomes an exception, so the catch block below
                                // shows the message and logs it instead of continuing with no
                                // mappings.
                                throw (new Exception(iMessage));
                            }
                        }
                    }
                }
                #endregion

                #region set data to Who Moves Whom combo
                
                if (oDsStage != null && oDsStage.Tables.Count > 0 && oDsStage.Tables[0].Rows.Count > 0)
                {
                    PropertiesFlag = true;
                    DataSet oDsStageTemp = new DataSet();
                    cboTo.DisplayMember = "STAGE_NAME";
                    cboTo.ValueMember = "STAGE_ID";
                    // Detached so that binding the list and setting SelectedIndex below do not run
                    // the change handler halfway through setup; the finally block re-attaches it.
                    cboTo.SelectedIndexChanged -= new EventHandler(cboTo_SelectedIndexChanged);
                    cboTo.DataSource = oDsStage.Tables[0].DefaultView;
                    // Clone copies the schema and Merge copies the rows. The start entry inserted
                    // below therefore goes only into cboFrom's table, and cboTo's list keeps only
                    // real stages.
                    oDsStageTemp = oDsStage.Clone();
                    oDsStageTemp.Merge(oDsStage);
                    cboFrom.DisplayMember = "STAGE_NAME";
                    cboFrom.ValueMember = "STAGE_ID";
                    cboFrom.SelectedIndexChanged -= new EventHandler(cboFrom_SelectedIndexChanged);
                    cboFrom.DataSource = oDsStageTemp.Tables[0];
                    // The extra row uses STAGE_ID -1, the same source id the stage-details query
                    // gives to links from workflow start. Its WF_TEAM_ID is copied from the first
                    // real stage so the row matches the others.
                    DataRow odr = oDsStageTemp.Tables[0].NewRow();
                    odr["STAGE_NAME"] = "<< On workflow Start >>";
                    odr["STAGE_ID"] = -1;
                    odr["WF_TEAM_ID"] = oDsStageTemp.Tables[0].Rows[0]["WF_TEAM_ID"];
                    // Inserted at index 0, so every real stage shifts down one place in cboFrom.
                    // For example, cboFrom index 3 is row 2 of oDsStage.
                    oDsStageTemp.Tables[0].Rows.InsertAt(odr, 0);

                    cboFrom.SelectedIndex = 0;
                    // Index 0 is now the start entry, so cboTo is disabled and the response list
                    // holds only "OK".
                    if (cboFrom.Text.ToString().Equals("<< On workflow Start >>"))
                    {
                        cboTo.Enabled = false;
                        cboResponse.Items.Clear();
                        cboResponse.Items.Add("OK");
                        cboResponse.Text = MsgManager.GetCaptions("M_8402");
                        cboResponse.SelectedIndex = 0;
                    }
                    // Kept so the oDsLink branch below can turn a destination stage id into its
                    // name.
                    oDtDestinationStage = oDsStageTemp.Tables[0];
                }
                #endregion
                // The stage-details query runs only for team ids above 1; otherwise oDsStageDtls
                // keeps whatever it already held.
                if (iWFteamID > 1)
                {
                    squery = new string[1];
                    // Three UNIONed parts give one row per link. Part one lists each stage of
                    // STAGE_TYPE 1 as an "OK" link from source -1 (workflow start). Part two lists
                    // every team link, with LINK_TEXT "OK" for LINK_TYPE 0 and "REJECTED"
                    // otherwise, and joins the mail mapping on RESPONSE = LINK_TYPE. Part three
                    // adds a "MORE INFO" row for each LINK_TYPE 1 link whose source stage has
                    // IS_COND = 1, and joins the mapping with RESPONSE = 2. So response codes 0, 1
                    // and 2 stand for OK, REJECTED and MORE INFO.
                    squery[0] = "*,SELECT " + iWFteamID + " as WFT_ID ,-1 SOURCE_STAGE_ID, STAGE_NAME AS DEST_STAGE_NAME ,STAGE_ID AS	DESTINATION_STAGE_ID, 'OK' LINK_TEXT,'' SUBJECT,'' CONTENT,'' REMINDER_DATE,0 LINK_TYPE " +
          "  FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID=" + iWFteamID + " AND STAGE_TYPE=1 UNION SELECT " + iWFteamID + " as WFT_ID , WTLD.SOURCE_STAGE_ID,WTSD.STAGE_NAME AS DEST_STAGE_NAME,WTLD.DESTINATION_STAGE_ID, CASE WTLD.LINK_TYPE WHEN 0 THEN 'OK' ELSE 'REJECTED' END LINK_TEXT ,SUBJECT , MESSAGE AS CONTENT,'' REMINDER_DATE,LINK_TYPE  FROM WF_TEAM_LINK_DET WTLD " +
          "INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTLD.WF_TEAM_ID=WTSD.WF_TEAM_ID AND  WTLD.DESTINATION_STAGE_ID=WTSD.STAGE_ID " +
          " LEFT JOIN WF_TEAM_MAIL_MAPPING_DTLS WTM ON WTLD.DESTINATION_STAGE_ID=WTM.DESTINATION_STAGE_ID AND " +
          " WTLD.SOURCE_STAGE_ID=WTM.SOURCE_STAGE_ID AND WTLD.WF_TEAM_ID=WTM.WF_TEAM_ID AND RESPONSE=LINK_TYPE " +
          " WHERE WTLD.WF_TEAM_ID=" + iWFteamID + " UNION SELECT " + iWFteamID + " as WFT_ID ,WTLD.SOURCE_STAGE_ID,WTSD.STAGE_NAME AS DEST_STAGE_NAME,WTLD.DESTINATION_STAGE_ID, 'MORE INFO' LINK_TEXT ,SUBJECT , MESSAGE AS CONTENT,'' REMINDER_DATE ,LINK_TYPE FROM WF_TEAM_LINK_DET WTLD " +
          "INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTLD.WF_TEAM_ID=WTSD.WF_TEAM_ID AND  WTLD.SOURCE_STAGE_ID=WTSD.STAGE_ID AND IS_COND=1  " +
          " LEFT JOIN WF_TEAM_MAIL_MAPPING_DTLS WTM ON WTLD.DESTINATION_STAGE_ID=WTM.DESTINATION_STAGE_ID AND " +
          " WTLD.SOURCE_STAGE_ID=WTM.SOURCE_STAGE_ID AND WTLD.WF_TEAM_ID=WTM.WF_TEAM_ID AND RESPONSE=2 " +
          " WHERE WTLD.LINK_TYPE=1 and WTLD.WF_TEAM_ID=" + iWFteamID;
                    iRetVal = oTools.GetData(oTools.Native, squery, ref oDsStageDtls, ref sMessage);
                    if (iRetVal == -1)
                    {
                        MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // These ids decide which stage's users and groups the lists below show.
                if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFromStageId);
                if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iToStageId);

                #region Adds users and group to List pages
                if (iToStageId > 0)
                {
                    if (oDsResNext != null && oDsResNext.Tables.Count > 0 && oDsResNext.Tables[0].Rows.Count > 0)
                    {
                        // Rows with ROW_STATUS 'D' are hidden, so each list shows only the live
                        // entries for the chosen stage.
                        oDsResNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iToStageId;
                        xtlResNext.KeyFieldName = "LOGIN_NAMe";
                        xtlResNext.DataSource = oDsResNext.Tables[0].DefaultView;
                        xtlResNext.Refresh();
                    }
                    if (oDsGroupNext != null && oDsGroupNext.Tables.Count > 0 && oDsGroupNext.Tables[0].Rows.Count > 0)
                    {
                        oDsGroupNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iToStageId;
                        xtlGrpNext.KeyFieldName = "GROUP_CODe";
                        xtlGrpNext.DataSource = oDsGroupNext.Tables[0].DefaultView;
                        xtlGrpNext.Refresh();
                    }
                }
                // The start entry (-1) and an empty selection (-2) both fail this test, so the
                // current-stage lists keep their previous binding.
                if (iFromStageId > 0)
                {
                    if (oDsRes != null && oDsRes.Tables.Count > 0 && oDsRes.Tables[0].Rows.Count > 0)
                    {
                        oDsRes.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iFromStageId;
                        xtlResCurrent.KeyFieldName = "LOGIN_NAMe";
                        xtlResCurrent.DataSource = oDsRes.Tables[0].DefaultView;
                    }
                    if (oDsGroup != null && oDsGroup.Tables.Count > 0 && oDsGroup.Tables[0].Rows.Count > 0)
                    {
                        xtlGrpCurrent.KeyFieldName = "GROUP_CODe";
                        oDsGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iFromStageId;
                        xtlGrpCurrent.DataSource = oDsGroup.Tables[0].DefaultView;
                    }
                    
                }

                if (afWorkFlow != null)
                {
                    afWorkFlow.SelectedItems.Clear();
                    if (afWorkFlow.Items.Count > 0)
                    {
                            // Selects the afWorkFlow item at cboFrom's index minus one, and only
                            // when that result is above 0. For example, cboFrom index 3 selects
                            // item 2, while index 0, 1 or 2 selects nothing from the From side.
                            if (cboFrom.SelectedIndex - 1 > 0) afWorkFlow.Items[cboFrom.SelectedIndex - 1].Selected = true;
                            afWorkFlow.Items[cboTo.SelectedIndex].Selected = true;
                    }
                }

                        // -1 is passed when cboObject has no value; FilterCombo then shows only
                        // the placeholder table.
                        int icboObject=-1;
                        if (cboObject.SelectedValue != null) int.TryParse(cboObject.SelectedValue.ToString(), out icboObject);
                        FilterCombo(icboObject);
                        int iresponse = 0;
                        string sSubject = string.Empty;
                        DataTable odtTemp = new DataTable();
                            // The response list is emptied here and rebuilt further down from the
                            // link type of the chosen stage pair.
                            cboResponse.Items.Clear();
                            // Read again because FilterCombo and the afWorkFlow selection ran
                            // since the last read.
                            if (cboFrom.SelectedValue != null) int.TryParse(cboFrom.SelectedValue.ToString(), out iFromStageId);
                            if (cboTo.SelectedValue != null) int.TryParse(cboTo.SelectedValue.ToString(), out iToStageId);
                            
                            // cboTo is usable only when a real source stage is chosen; the start
                            // entry (-1) locks it.
                            if (iFromStageId != -1)
                                cboTo.Enabled = true;
                            else if (iFromStageId == -1)
                                cboTo.Enabled = false;
                            // When stage details exist, the destination defaults to the link from
                            // the current source with the highest destination id. "MORE INFO" rows
                            // are left out here.
                            if (oDsStageDtls != null && oDsStageDtls.Tables.Count > 0 && oDsStageDtls.Tables[0].Rows.Count > 0)
                            {
                                DataTable DtTemp = new DataTable();
                                int iDestStgId = 0;
                                oDsStageDtls.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + iFromStageId+" and LINK_TEXT <>'MORE INFO'";
                                DataView dvSorting = oDsStageDtls.Tables[0].DefaultView;
                                // Sorting descending makes row 0 the highest destination id. For
                                // example, links from stage 3 to stages 4 and 7 pick 7.
                                dvSorting.Sort = "DESTINATION_STAGE_ID DESC";
                                DtTemp = dvSorting.ToTable();
                                if (DtTemp != null && DtTemp.Rows.Count > 0)
                                {
                                    int.TryParse(DtTemp.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out iDestStgId);

                                    cboTo.Text = DtTemp.Rows[0]["DEST_STAGE_NAME"].ToString();
                                    // The id is set directly, so the mail lookups below use it
                                    // even if setting cboTo.Text did not change the selected item.
                                    iToStageId = iDestStgId;
                                }
                            }
                            else if (oDsLink != null && oDsLink.Tables.Count > 0 && oDsLink.Tables[0].Rows.Count > 0)
                            {
                                DataTable DtTemp = new DataTable();
                                int iDestStgId = 0;
                                oDsLink.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + iFromStageId + " ";
                                DataView dvSorting = oDsLink.Tables[0].DefaultView;
                                dvSorting.Sort = "DESTINATION_STAGE_ID DESC";
                                DtTemp = dvSorting.ToTable();
                                if (DtTemp != null && DtTemp.Rows.Count > 0)
                                {
                                    int.TryParse(DtTemp.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out iDestStgId);
                                    // A destination id with no matching stage row leaves both
                                    // cboTo and iToStageId unchanged.
                                    DataRow[] DrTemp = oDtDestinationStage.Select("STAGE_ID=" + iDestStgId);
                                    if (DrTemp != null && DrTemp.Length > 0)
                                    {
                                        cboTo.Text = DrTemp[0]["STAGE_NAME"].ToString();
                                        iToStageId = iDestStgId;
                                    }
                                }

                                // The mapping lookup from here to the end of this block runs only
                                // in the oDsLink branch.
                                DataRow[] drMessage = null;
                            // Turns the response list into a mapping code. With two items
                            // (REJECTED, MORE INFO), index 0 gives 1 and index 1 gives 2. With one
                            // item ("OK"), the code is 0.
                            if (cboResponse.Items.Count == 2)
                            {
                                iresponse = cboResponse.SelectedIndex + 1;
                            }
                            if (cboResponse.Items.Count == 1)
                            {
                                iresponse = 0;
                            }

                            if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                            {
                                // A mapping is found only when destination, source and response
                                // all match one row; only the first match is used.
                                drMessage = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId + " AND RESPONSE=" + iresponse);
                            }
                            #region Mapping Response comments
                            // Detached so that filling txtSubject in code below does not run
                            // txtSubject_TextChanged.
                            txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);
                            if (drMessage != null && drMessage.Length > 0)
                            {
                                lambEditor.DocumentText = string.Empty;
                                
                                txtSubject.Text = drMessage[0]["SUBJECT"].ToString().Trim(); ;
                                // The body is shown by writing it to a file and pointing the
                                // editor at that file. The folder is emptied file by file first,
                                // because Directory.Delete without the recursive flag throws when
                                // the folder is not empty. A subfolder inside it would still make
                                // the delete throw, and the catch block would then report the
                                // error.
                                if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    foreach (System.IO.FileInfo file in d.GetFiles())
                                        file.Delete();
                                    System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                }
                                if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                // The file was removed with its folder just above, so this delete
                                // matters only when the folder was not there to begin with.
                                if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                // The stored MESSAGE is passed through ReplaceTags before it is
                                // written.
                                System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drMessage[0]["MESSAGE"].ToString().Trim(), false, ref sSubject, null));
                                lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                            }
                            else
                            {
                                // No mapping for this pair and response, so the subject and body
                                // are cleared instead of keeping the previous pair's text.
                                lambEditor.DocumentText = string.Empty;
                                txtSubject.Text = string.Empty;
                            }
                            #endregion
                        }
                        // Equal ids can also mean both combos are empty, with both ids still at
                        // -2. So the selected values are compared as well before the pair is
                        // refused.
                        if (iFromStageId == iToStageId)
                        {
                            if (cboTo.SelectedValue.ToString() == cboFrom.SelectedValue.ToString())
                            {
                                // A stage cannot mail itself. The three action buttons stay
                                // disabled and the method returns, and the finally block still
                                // re-attaches the combo handlers.
                                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_9023"), 708000, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                btnImportMail.Enabled = false;
                                btnOk.Enabled = false;
                                btnSave.Enabled = false;
                                return;
                            }
                            else
                            {
                                // For a valid pair, the buttons are enabled only when
                                // bApplyChecking is true; otherwise they keep their current state.
                                if (bApplyChecking.Equals(true))
                                {
                                    btnImportMail.Enabled = true;
                                    btnOk.Enabled = true;
                                    btnSave.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            if (bApplyChecking.Equals(true))
                            {
                                btnImportMail.Enabled = true;
                                btnOk.Enabled = true;
                                btnSave.Enabled = true;
                            }
                        }
                        // Repeats the afWorkFlow selection because the destination may have
                        // changed above. Unlike the earlier block, afWorkFlow is not checked for
                        // null here.
                        afWorkFlow.SelectedItems.Clear();
                        if (afWorkFlow.Items.Count > 0)
                        {
                            if (cboFrom.SelectedIndex - 1 > 0) afWorkFlow.Items[cboFrom.SelectedIndex - 1].Selected = true;
                            afWorkFlow.Items[cboTo.SelectedIndex].Selected = true;
                        }
                            // The link type of the exact source/destination pair sets the response
                            // list. Type 0 offers only "OK". Type 1 offers "REJECTED" then "MORE
                            // INFO", matching codes 1 and 2 from the stage-details query.
                            if (oDsStageDtls != null && oDsStageDtls.Tables.Count > 0 && oDsStageDtls.Tables[0].Rows.Count > 0)
                            {

                                DataRow[] drLinkStatusProperties = oDsStageDtls.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId);
                                if (drLinkStatusProperties != null && drLinkStatusProperties.Length > 0)
                                {
                                    // iresponse now holds LINK_TYPE, so the mapping lookup below
                                    // uses 0 for an OK link and 1 for a rejected link.
                                    int.TryParse(drLinkStatusProperties[0]["LINK_TYPE"].ToString(), out iresponse);
                                    if (iresponse == 0)
                                    {
                                        cboResponse.Items.Clear();
                                        cboResponse.Items.Add("OK");
                                    }
                                    else if (iresponse == 1)
                                    {
                                        cboResponse.Items.Clear();
                                        cboResponse.Items.Add("REJECTED");
                                        cboResponse.Items.Add("MORE INFO");
                                    }
                                    // Index 0 is always selected, so the body shown is looked up
                                    // with the response code of that first item.
                                    cboResponse.SelectedIndex = 0;
                                }
                                // The lookup and display that follow repeat the earlier block, but
                                // use the response code taken from the link type.
                                DataRow[] drMessage = null;

                                #region Mapping Response comments
                                txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);

                                if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                                {
                                    drMessage = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId + " AND RESPONSE=" + iresponse);
                                }

                                if (drMessage != null && drMessage.Length > 0)
                                {
                                    lambEditor.DocumentText = string.Empty;
                                    txtSubject.Text = drMessage[0]["SUBJECT"].ToString().Trim();
                                    if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                    {
                                        System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                        foreach (System.IO.FileInfo file in d.GetFiles())
                                            file.Delete();
                                        System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    }
                                    if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                    System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drMessage[0]["MESSAGE"].ToString().Trim(), false, ref sSubject, null));
                                    lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

                                }
                                else
                                {
                                    lambEditor.DocumentText = string.Empty;
                                    txtSubject.Text = string.Empty;
                                }
                                #endregion

                            }
                            else if (oDsLink != null && oDsLink.Tables.Count > 0 && oDsLink.Tables[0].Rows.Count > 0)
                            {
                                // Same response and mapping logic as the branch above, but read
                                // from oDsLink when no stage details were loaded.
                                DataRow[] drLinkStatusProperties = oDsLink.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId);
                                if (drLinkStatusProperties != null && drLinkStatusProperties.Length > 0)
                                {
                                    int.TryParse(drLinkStatusProperties[0]["LINK_TYPE"].ToString(), out iresponse);
                                    if (iresponse == 0)
                                    {
                                        cboResponse.Items.Clear();
                                        cboResponse.Items.Add("OK");
                                    }
                                    else if (iresponse == 1)
                                    {
                                        cboResponse.Items.Clear();
                                        cboResponse.Items.Add("REJECTED");
                                        cboResponse.Items.Add("MORE INFO");
                                    }
                                    cboResponse.SelectedIndex = 0;

                                    DataRow[] drMessage = null;

                                    #region Mapping Response comments
                                    txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);

                                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                                    {
                                        drMessage = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId + " AND RESPONSE=" + iresponse);
                                    }

                                    if (drMessage != null && drMessage.Length > 0)
                                    {
                                        lambEditor.DocumentText = string.Empty;
                                        txtSubject.Text = drMessage[0]["SUBJECT"].ToString().Trim();
                                        if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                        {
                                            System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                            foreach (System.IO.FileInfo file in d.GetFiles())
                                                file.Delete();
                                            System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                        }
                                        if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                        if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                        System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drMessage[0]["MESSAGE"].ToString().Trim(), false, ref sSubject, null));
                                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

                                    }
                                    #endregion
                                }
                                else if (iFromStageId == -1)
                                {
                                    cboResponse.Items.Clear();
                                    cboResponse.Items.Add("OK");
                                    cboResponse.SelectedIndex = 0;
                                    iToStageId = 1;
                                    DataRow[] drMessage = null;

                                    #region Mapping Response comments
                                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                                    {
                                        // Response is fixed at 0 here, matching the single "OK"
                                        // entry.
                                        drMessage = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iToStageId + " and SOURCE_STAGE_ID=" + iFromStageId + " AND RESPONSE=0");
                                    }

                                    if (drMessage != null && drMessage.Length > 0)
                                    {
                                        lambEditor.DocumentText = string.Empty;
                                        txtSubject.Text = drMessage[0]["SUBJECT"].ToString().Trim();
                                        if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                        {
                                            System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                            foreach (System.IO.FileInfo file in d.GetFiles())
                                                file.Delete();
                                            System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                        }
                                        if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent")) System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                        if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html")) System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                        System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(drMessage[0]["MESSAGE"].ToString().Trim(), false, ref sSubject, null));
                                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

                                    }
                                    #endregion


                                }
                                else
                                {
                                    // A real source with no link row for this pair shows an empty
                                    // subject and body.
                                    txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);
                                    lambEditor.DocumentText = string.Empty;
                                    txtSubject.Text = string.Empty;
                                }
                            }

                        // With the start entry chosen, cboTo falls back to its first stage; cboTo
                        // is disabled in that case, so the user cannot change it.
                        if (iFromStageId == -1)
                            cboTo.SelectedIndex = 0;
                        // A pair that names the same stage twice never shows a mapped subject or
                        // body.
                        if (iFromStageId == iToStageId)
                        {
                            txtSubject.TextChanged -= new EventHandler(txtSubject_TextChanged);
                            lambEditor.DocumentText = string.Empty;
                            txtSubject.Text = string.Empty;
                        }
                        // Rebinds the current-stage lists with the final source id, which may
                        // differ from the one used at the start of the method.
                        if (oDsRes != null && oDsRes.Tables.Count > 0 && oDsRes.Tables[0].Rows.Count > 0)
                        {
                            oDsRes.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iFromStageId;
                            xtlResCurrent.KeyFieldName = "LOGIN_NAMe";
                            xtlResCurrent.DataSource = oDsRes.Tables[0].DefaultView;
                        }
                        if (oDsGroup != null && oDsGroup.Tables.Count > 0 && oDsGroup.Tables[0].Rows.Count > 0)
                        {
                            xtlGrpCurrent.KeyFieldName = "GROUP_CODe";
                            oDsGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iFromStageId;
                            xtlGrpCurrent.DataSource = oDsGroup.Tables[0].DefaultView;
                        }
                #endregion
            }
            catch (Exception oException)
            {
                // Every failure in the method, including a failed mapping load, ends here. The
                // user sees the message, and a failure while logging is swallowed so the dialog is
                // not followed by a second error.
                MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the stage handlers are
                // re-attached whenever they were detached above.
                if (PropertiesFlag)
                {
                    cboFrom.SelectedIndexChanged += new EventHandler(cboFrom_SelectedIndexChanged);
                    cboTo.SelectedIndexChanged += new EventHandler(cboTo_SelectedIndexChanged);
                }
                squery = null;
            }
        }
        #endregion  

        #region To FilterCombo Property
        //Method:To fill the Properties combo box.
        private void FilterCombo(int sObject)
        {
            // DataSet.Merge with a DataRow array creates a table shaped like those rows, so
            // oDsTemp.Tables[0] exists only when rows were merged.
            DataSet oDsTemp = new DataSet();
            string sSortExpression = string.Empty;
            try
            {
                sSortExpression = "OBJECT_NAME ASC";
                // -1 means no object type: the combo shows table 0, which holds only the
                // placeholder row, and uses the description as its value.
                if (sObject == -1)
                {
                    cboProperties.DataSource = oDsProperties.Tables[0].DefaultView;
                    cboProperties.DisplayMember = "FIELD_DESCR";
                    cboProperties.ValueMember = "FIELD_DESCR";
                }
                else if (sObject == 13)
                {
                    //Added for Transmittal 
                    DataRow[] PropertyRows = oDsProperties.Tables[1].Select("(OBJECT_NAME='-1' or OBJECT_NAME= '" + sObject + @"') AND TABLE_NAME NOT LIKE 'CUSTOM_OBJECT_CHAR_DETAILS%' ", sSortExpression);
                    oDsTemp.Merge(PropertyRows);
                    // The binding is cleared first, so when nothing matches the combo is left
                    // empty instead of showing the previous type's fields.
                    cboProperties.DataSource = null;
                    if (PropertyRows.Length > 0)
                    {
                        cboProperties.DataSource = oDsTemp.Tables[0].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "OBJECT_NAME";

                    }
                }
                else
                {
                    // Keeps the placeholder row ('-1') plus the fields of the given type. For
                    // example, sObject 2 keeps rows with OBJECT_NAME '-1' or '2'.
                    DataRow[] PropertyRows = oDsProperties.Tables[1].Select("OBJECT_NAME='-1' or OBJECT_NAME='" + sObject + "'", sSortExpression);

                    oDsTemp.Merge(PropertyRows);


                    cboProperties.DataSource = null;
                    if (PropertyRows.Length > 0)
                    {
                        cboProperties.DataSource = oDsTemp.Tables[0].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "OBJECT_NAME";
                    }
                    
                }
            }
            catch (System.Exception oException)
            {
                // Errors are reported and logged here and not passed on, so FillCombo carries on
                // after a failed filter.
                MessageBox.Show(oException.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion

        /// <summary>
        /// Passes oTextBox1's text to MailTools.InterpretMessage with the fixed arguments 6153 and
        /// "DOC". The same sRetVal is given for both ref parameters, and the result is not used
        /// afterwards.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string sRetVal = string.Empty;
            Utilities.MailTools oMailTools = new Utilities.MailTools(ref oTools);
                    oMailTools.InterpretMessage(oTextBox1.Text, 6153, "DOC", ref sRetVal,ref sRetVal);
          

        }
    }
}
