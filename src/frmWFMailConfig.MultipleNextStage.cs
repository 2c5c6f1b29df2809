/*
 * Configures the mail sent on a transition between two workflow stages in the "multiple" tab.
 * Picking a next stage or a response looks up the mapping row for the current stage, next stage
 * and response code in oDsMultipleMailMappingDetails. It shows that row's subject, writes its
 * message body through oTools.ReplaceTags into an HTML file that the editor loads by URI, and
 * fills grdSelectedProperties from the MAIL_MAP_FIELDS rows of that mapping. The next-stage
 * handler fills the response combo from the link type, and selecting its first entry can raise the
 * response handler, which repeats the lookup for the chosen response. The two property buttons
 * move fields into and out of the selected grid and write the result back into the same mapping's
 * MAIL_MAP_FIELDS rows, keyed by the same stage and response selection. A link opens a modal
 * workflow preview for the current workflow team.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Nucleus_GateWay;
using WMsg;
using System.IO;
using System.Linq;

namespace Workflow
{
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// selected index changed event of the next stage combobox
        /// here according to the next stage the mail mapping combobox will be populated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboMultipleNextStage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Acts only while the Multiple tab page holds focus; selection changes made while
                // focus is elsewhere leave the response combo, editor, subject and grid as they
                // were.
                if(tbpMultiple.ContainsFocus == true)
                {
                    // Both IDs start at -2 and are replaced only by the parsing below; a combo
                    // with no selected value leaves its ID at -2 in the Select filters.
                    int iStageIDCurrent=-2;
                    int iStageIDNext=-2;
                    // Stays 0 when no link row is found, so the mapping lookup then filters on
                    // RESPONSE=0.
                    int iLinkType=0;
                    string sMappingFilePath=string.Empty;
                    DataTable oMailMappingFieldDataTable=new DataTable();
                    // Clears the response choices, editor and subject first, so an early return or
                    // a stage pair without a mapping shows nothing left from the previous
                    // selection.
                    cboMultipleResponse.Items.Clear();
                    leMultipleEditor.DocumentText=string.Empty;
                    txtMultipleSubject.Text=string.Empty;
                    // Both locals still hold -2 at this point, so this condition is true on every
                    // call and the same-stage check below always runs.
                    if(iStageIDCurrent==iStageIDNext)
                    {
                        // Compares the selected values as strings; choosing the current stage as
                        // the next one shows message M_9023 and disables OK and Apply, which are
                        // enabled again only when a later call finds two different stages.
                        if(cboMultipleNextStage.SelectedValue.ToString() == cboMultipleCurrentStage.SelectedValue.ToString())
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_9023"), 708000, true), oTools.ApplicationName, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                            this.btnMultipleOK.Enabled=false;
                            this.btnMultipleApply.Enabled=false;
                            return;
                        }
                        else
                        {
                            this.btnMultipleOK.Enabled=true;
                            this.btnMultipleApply.Enabled=true;
                        }
                    }

                    //set the scurrent stage id
                    if(cboMultipleCurrentStage.SelectedValue!=null)
                    {
                        // TryParse writes 0 when the value is not numeric, replacing the -2
                        // default either way.
                        int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(),out iStageIDCurrent);
                    }
                    
                    //set the next stage id
                    if(cboMultipleNextStage.SelectedValue!=null)
                    {
                        int.TryParse(cboMultipleNextStage.SelectedValue.ToString(),out iStageIDNext);
                    }
                    //if the stage details are loaded then get the link type from them
                    if(oDsMultipleStageDtls!=null && oDsMultipleStageDtls.Tables.Count > 0 && oDsMultipleStageDtls.Tables[0].Rows.Count>0)
                    {
                        // Stage details take precedence; the oDsMultipleLink branch further down
                        // is used only when this dataset is missing or has no rows. With current
                        // stage 4 and next stage 7 the filter reads "DESTINATION_STAGE_ID=7 and
                        // SOURCE_STAGE_ID=4", and only the first matching row is read.
                        DataRow[] drLinkType = oDsMultipleStageDtls.Tables[0].Select(" DESTINATION_STAGE_ID="+iStageIDNext+" and SOURCE_STAGE_ID="+iStageIDCurrent);
                        if(drLinkType!=null && drLinkType.Length!=0)
                        {
                            // Link type 0 offers the single response "OK"; link type 1 offers
                            // "REJECTED" and "MORE INFO", whose indexes 0 and 1 the response
                            // handler turns into response codes 1 and 2.
                            int.TryParse(drLinkType[0]["LINK_TYPE"].ToString(),out iLinkType);
                            if(iLinkType==0)
                            {
                                cboMultipleResponse.Items.Add("OK");
                            }
                            else if(iLinkType==1)
                            {
                                cboMultipleResponse.Items.Add("REJECTED");
                                cboMultipleResponse.Items.Add("MORE INFO");
                            }
                            // Selecting index 0 can raise
                            // cboMultipleResponse_SelectedIndexChanged, which loads the mapping
                            // for that response; the lookup below then loads it again for this
                            // event.
                            cboMultipleResponse.SelectedIndex=0;
                        }
                        //according to the current stage and next stage id and link type get the mail mapping
                        DataRow[] drMailMapping = null;
                        if(oDsMultipleMailMappingDetails!=null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                        {
                            // The RESPONSE filter uses the link type: 0 for the single "OK" choice
                            // and 1 for a two-choice link. Code 1 is also what the response
                            // handler derives for "REJECTED" at index 0, so a two-choice link
                            // first shows its REJECTED mapping.
                            drMailMapping = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID="+iStageIDNext+" and SOURCE_STAGE_ID="+iStageIDCurrent+ " AND RESPONSE=" + iLinkType);
                        }
                        if(drMailMapping!=null && drMailMapping.Length!=0)
                        {
                            leMultipleEditor.DocumentText=string.Empty;
                            // The subject is filled only when the mapping table has a SUBJECT_BULK
                            // column, and only from the first matching row.
                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK")==true)
                                txtMultipleSubject.Text=drMailMapping[0]["SUBJECT_BULK"].ToString().Trim();
                            // The WrenchHtmlMailContent folder is emptied and removed, then
                            // created again, so the editor cannot load a body written for an
                            // earlier selection. Each file is deleted first because a
                            // non-recursive Directory.Delete needs an empty folder.
                            if(Directory.Exists(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent") == true)
                            {
                                DirectoryInfo oDirectoryInfo=new DirectoryInfo(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                                foreach (FileInfo fi in oDirectoryInfo.GetFiles())
                                {
                                    fi.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                            }
                            if(Directory.Exists(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent") == false)
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent");
                            if(File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html")==true)
                                File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");
                            // The body is passed through oTools.ReplaceTags before it is written.
                            // Without a MESSAGE_BULK column no file is written, but the editor URI
                            // is still set to the file path.
                            if(oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK")==true)
                                File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",oTools.ReplaceTags(drMailMapping[0]["MESSAGE_BULK"].ToString().Trim(),false,ref sMappingFilePath));
                            leMultipleEditor.URI=oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent\HtmlMailContent.html";
                            DataRow[] drMappingFields=null;
                            DataTable oDTReq=new DataTable();
                            int WfMailMappingID=-1;
                            // The grid table is a schema-only Clone of MAIL_MAP_FIELDS, so its
                            // columns match the dataset table that the property buttons write back
                            // to. Without a WF_MAIL_MAPPING_ID column, the grid is bound to an
                            // empty table that has no columns.
                            if(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID")==true)
                            {
                                oDTReq=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();
                                // An empty or DBNull mapping ID skips the parse, so the field
                                // Select below filters on -1.
                                if(drMailMapping[0]["WF_MAIL_MAPPING_ID"]!=null && drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString()!="")
                                    int.TryParse(drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString(),out WfMailMappingID);
                                drMappingFields=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID="+WfMailMappingID);
                            }

                            if(drMappingFields!=null && drMappingFields.Length!=0)
                            {
                                for(int icount=0;icount<drMappingFields.Length;icount++)
                                {
                                    // The -1 start of FieldID does not survive: TryParse sets it
                                    // to 0 when FIELD_ID is not numeric. SL_NO is copied as
                                    // stored, so the row numbering comes from the dataset.
                                    int FieldID=-1;
                                    int Slno=0;
                                    int.TryParse(drMappingFields[icount]["FIELD_ID"].ToString(),out FieldID);
                                    int.TryParse(drMappingFields[icount]["SL_NO"].ToString(),out Slno);
                                    DataRow drnewrow= oDTReq.NewRow();
                                    drnewrow["WF_MAIL_MAPPING_ID"]=WfMailMappingID;
                                    drnewrow["FIELD_ID"]=FieldID;
                                    drnewrow["SL_NO"]=drMappingFields[icount]["SL_NO"];
                                    drnewrow["FIELD_NAME_DISPLAY"]=drMappingFields[icount]["FIELD_NAME_DISPLAY"];
                                    drnewrow["FIELD_NAME"]=drMappingFields[icount]["FIELD_NAME"];
                                    oDTReq.Rows.Add(drnewrow);
                                }
                            }
                            // The grid is bound to a DataTable here, not a DataView, which is why
                            // the property buttons try a DataView cast first and fall back to a
                            // DataTable cast.
                            grdSelectedProperties.DataSource=oDTReq;
                        }
                        else
                        {
                            // Without a mapping for the pair, the editor and subject are cleared,
                            // but the grid keeps the data source it had before.
                            leMultipleEditor.DocumentText=string.Empty;
                            txtMultipleSubject.Text = string.Empty;
                        }
                        
                    }
                    else if(oDsMultipleLink!=null && oDsMultipleLink.Tables.Count > 0 && oDsMultipleLink.Tables[0].Rows.Count>0)
                    {
                        // Same link lookup as above, run against oDsMultipleLink when no stage
                        // details are loaded; here the response combo is cleared again before each
                        // fill.
                        DataRow[] drLinkType=oDsMultipleLink.Tables[0].Select(" DESTINATION_STAGE_ID="+iStageIDNext+" and SOURCE_STAGE_ID="+iStageIDCurrent);
                        if(drLinkType!=null && drLinkType.Length!=0)
                        {
                            int.TryParse(drLinkType[0]["LINK_TYPE"].ToString(),out iLinkType);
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
                            cboMultipleResponse.SelectedIndex=0;
                        }
                        else if(iStageIDCurrent==-1)
                        {
                            cboMultipleResponse.Items.Clear();
                            cboMultipleResponse.Items.Add("OK");
                            cboMultipleResponse.SelectedIndex=0;
                            iStageIDNext=1;
                        }
                        // The rest of this branch repeats the mapping load of the stage-details
                        // branch, using the possibly adjusted next-stage ID.
                        DataRow[] drMailMapping=null;
                        if(oDsMultipleMailMappingDetails!=null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                        {
                            drMailMapping=oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID="+iStageIDNext+" and SOURCE_STAGE_ID="+iStageIDCurrent+ " AND RESPONSE=" + iLinkType);
                        }
                        if(drMailMapping!=null && drMailMapping.Length!=0)
                        {
                            leMultipleEditor.DocumentText=string.Empty;
                            if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK")==true)
                                txtMultipleSubject.Text=drMailMapping[0]["SUBJECT_BULK"].ToString().Trim();
                            if(Directory.Exists(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent") == true)
                            {
                                DirectoryInfo oDirectoryInfo=new DirectoryInfo(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                                foreach (FileInfo fi in oDirectoryInfo.GetFiles())
                                {
                                    fi.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                            }
                            if(Directory.Exists(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent") == false)
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent");
                            if(File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html")==true)
                                File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");
                            if(oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK")==true)
                                File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",oTools.ReplaceTags(drMailMapping[0]["MESSAGE_BULK"].ToString().Trim(),false,ref sMappingFilePath));
                            leMultipleEditor.URI=oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent\HtmlMailContent.html";
                            DataRow[] drMappingFields=null;
                            DataTable oDTReq=new DataTable();
                            int WfMailMappingID=-1;
                            // As in the first branch; if the dataset has no MAIL_MAP_FIELDS table,
                            // Tables["MAIL_MAP_FIELDS"] returns null and the member access ends in
                            // the catch below.
                            if(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID")==true)
                            {
                                oDTReq=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();
                                if(drMailMapping[0]["WF_MAIL_MAPPING_ID"]!=null && drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString()!="")
                                    int.TryParse(drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString(),out WfMailMappingID);
                                drMappingFields=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID="+WfMailMappingID);
                            }

                            if(drMappingFields!=null && drMappingFields.Length!=0)
                            {
                                for(int icount=0;icount<drMappingFields.Length;icount++)
                                {
                                    int FieldID=-1;
                                    int Slno=0;
                                    int.TryParse(drMappingFields[icount]["FIELD_ID"].ToString(),out FieldID);
                                    int.TryParse(drMappingFields[icount]["SL_NO"].ToString(),out Slno);
                                    DataRow drnewrow= oDTReq.NewRow();
                                    drnewrow["WF_MAIL_MAPPING_ID"]=WfMailMappingID;
                                    drnewrow["FIELD_ID"]=FieldID;
                                    drnewrow["SL_NO"]=drMappingFields[icount]["SL_NO"];
                                    drnewrow["FIELD_NAME_DISPLAY"]=drMappingFields[icount]["FIELD_NAME_DISPLAY"];
                                    drnewrow["FIELD_NAME"]=drMappingFields[icount]["FIELD_NAME"];
                                    oDTReq.Rows.Add(drnewrow);
                                }
                            }
                            grdSelectedProperties.DataSource=oDTReq;
                        }
                        else
                        {
                            leMultipleEditor.DocumentText=string.Empty;
                            txtMultipleSubject.Text=string.Empty; 
                        }
                    }
                }
            }
            catch(Exception Ex)
            {
                // Errors are shown in a message box and then logged; a failure while logging is
                // swallowed, so the handler never raises a second exception.
                MessageBox.Show(Ex.Message,oTools.ApplicationName, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message,"cboMultipleNextStage_SelectedIndexChanged",this.Name,"Workflow");
                }
                catch{}
            }
            finally{}
        }
        

        /// <summary>
        /// selecteds index changed event of multiple response combobox
        /// change the mail mapping according to the selected response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboMultipleResponse_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Like the next-stage handler, this acts only while the Multiple tab page has
                // focus.
                if (tbpMultiple.ContainsFocus == false)
                    return;
                string sMappingFilePath=string.Empty;
                // The stage IDs start at 0 here, not -2, so a combo with no selection filters on
                // stage 0.
                int iStageIDCurrent=0;
                int iStageIDNext=0;
                int iLinkType=0;
                
                    // Cleared before the lookup, so a response that has no mapping shows an empty
                    // editor and subject.
                    leMultipleEditor.DocumentText=string.Empty;
                    txtMultipleSubject.Text=string.Empty; 
                    // Derives the RESPONSE code from the combo: with two entries, "REJECTED" at
                    // index 0 gives 1 and "MORE INFO" at index 1 gives 2; with one entry ("OK") it
                    // is 0. Any other item count leaves 0.
                    if(cboMultipleResponse.Items.Count==2)
                    {
                        iLinkType=cboMultipleResponse.SelectedIndex + 1;
                    }
                    if(cboMultipleResponse.Items.Count==1)
                    {
                        iLinkType=0;
                    }
                    //set the scurrent stage id
                    if(cboMultipleCurrentStage.SelectedValue!=null)
                    {
                        int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(),out iStageIDCurrent);
                    }
                    //set the next stage id
                    if(cboMultipleNextStage.SelectedValue!=null)
                    {
                        int.TryParse(cboMultipleNextStage.SelectedValue.ToString(),out iStageIDNext);
                    }
                    //according to the current stage and next stage id and link type get the mail mapping
                    DataRow[] drMailMapping=null;
                    if(oDsMultipleMailMappingDetails!=null && oDsMultipleMailMappingDetails.Tables.Count > 0)
                    {
                        // Current 4, next 7 and "MORE INFO" give "DESTINATION_STAGE_ID=7 and
                        // SOURCE_STAGE_ID=4 AND RESPONSE=2". Unlike the next-stage handler, there
                        // is no same-stage check and no rewrite of the next stage for a current
                        // value of -1.
                        drMailMapping=oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID="+iStageIDNext+" and SOURCE_STAGE_ID="+iStageIDCurrent+ " AND RESPONSE=" + iLinkType);
                    }
                    if(drMailMapping!=null && drMailMapping.Length!=0)
                    {
                        leMultipleEditor.DocumentText=string.Empty;
                        if (oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("SUBJECT_BULK")==true)
                            txtMultipleSubject.Text=drMailMapping[0]["SUBJECT_BULK"].ToString().Trim();
                        // The body file is rebuilt the same way as in the next-stage handler,
                        // replacing the one shown for the previous response.
                        if(Directory.Exists(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent") == true)
                        {
                            DirectoryInfo oDirectoryInfo=new DirectoryInfo(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                            foreach (FileInfo fi in oDirectoryInfo.GetFiles())
                            {
                                fi.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath+@"\WrenchHtmlMailContent");
                        }
                        if(Directory.Exists(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent") == false)
                            Directory.CreateDirectory(oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent");
                        if(File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html")==true)
                            File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html");
                        if(oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("MESSAGE_BULK")==true)
                            File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent\HtmlMailContent.html",oTools.ReplaceTags(drMailMapping[0]["MESSAGE_BULK"].ToString().Trim(),false,ref sMappingFilePath));
                        leMultipleEditor.URI=oTools.LocalUserAppDataPath+ @"\WrenchHtmlMailContent\HtmlMailContent.html";
                        DataRow[] drMappingFields=null;
                        DataTable oDTReq=new DataTable();
                        int WfMailMappingID=-1;
                        if(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Columns.Contains("WF_MAIL_MAPPING_ID")==true)
                        {
                            oDTReq=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Clone();
                            if(drMailMapping[0]["WF_MAIL_MAPPING_ID"]!=null && drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString()!="")
                                int.TryParse(drMailMapping[0]["WF_MAIL_MAPPING_ID"].ToString(),out WfMailMappingID);
                            drMappingFields=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID="+WfMailMappingID);
                        }

                        if(drMappingFields!=null && drMappingFields.Length!=0)
                        {
                            for(int icount=0;icount<drMappingFields.Length;icount++)
                            {
                                int FieldID=-1;
                                int Slno=0;
                                int.TryParse(drMappingFields[icount]["FIELD_ID"].ToString(),out FieldID);
                                int.TryParse(drMappingFields[icount]["SL_NO"].ToString(),out Slno);
                                DataRow drnewrow= oDTReq.NewRow();
                                drnewrow["WF_MAIL_MAPPING_ID"]=WfMailMappingID;
                                drnewrow["FIELD_ID"]=FieldID;
                                drnewrow["SL_NO"]=drMappingFields[icount]["SL_NO"];
                                drnewrow["FIELD_NAME_DISPLAY"]=drMappingFields[icount]["FIELD_NAME_DISPLAY"];
                                drnewrow["FIELD_NAME"]=drMappingFields[icount]["FIELD_NAME"];
                                oDTReq.Rows.Add(drnewrow);
                            }
                        }
                        // The property buttons write their changes into MAIL_MAP_FIELDS, so
                        // switching to another response and back rebuilds the grid from the edited
                        // dataset rows.
                        grdSelectedProperties.DataSource=oDTReq;
                    }
                    else
                    {
                        // The grid again keeps its previous source when no mapping matches.
                        leMultipleEditor.DocumentText=string.Empty;
                        txtMultipleSubject.Text=string.Empty; 
                    }
            }
            catch(Exception Ex)
            {
                // Unlike the next-stage handler, errors here are only logged and not shown to the
                // user.
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message,"cboMultipleResponse_SelectedIndexChanged",this.Name,"Workflow");
                }
                catch{}
            }
            finally{}
        }
        
        /// <summary>
        /// to show in the WF Diagram by click on it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnklblShowWF_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {

            frmWorklfowPreview frmWfPreview=null;
            DataSet oDStaskPrevn = new DataSet();
            try
            {
                // oTools is passed by reference. Run, routing, object and project IDs are -1 and
                // the WS details dataset is empty, so only the workflow team ID carries a value
                // from this form.
                frmWfPreview = new frmWorklfowPreview(ref oTools);
                frmWfPreview.WFTeamId = iWFteamID;
                frmWfPreview.RunID = -1;
                frmWfPreview.RoutingID = -1;
                frmWfPreview.ObjectId = -1;
                frmWfPreview.ProjectID = -1;
                frmWfPreview.WSDetails = oDStaskPrevn;
                // HandleLoad, HideButtons, ShowOptions and DockControl are called before
                // ShowDialog, which shows the preview modally and returns only after it closes.
                frmWfPreview.FormCalledFrom=1;
                frmWfPreview.HandleLoad();
                frmWfPreview.HideButtons();
                frmWfPreview.ShowOptions();
                frmWfPreview.DockControl();
                frmWfPreview.Dock =  DockStyle.Fill;
                frmWfPreview.FormBorderStyle = FormBorderStyle.FixedSingle;
                frmWfPreview.BringToFront();
                frmWfPreview.ShowDialog();
            }
            catch (Exception ex)
            {
                try
                {
                    // Errors are only logged; a failure in logging is swallowed.
                    oTools.ErrorLog(ex.Message, ex.ToString(), "DeleteTask", "frmWBSMain", "WBS");
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                frmWfPreview = null;
            }
        }


        #region multiple Details
        /// <summary>
        /// Copies the selected rows of the available-properties grid into the selected-properties
        /// grid, skipping fields already there. It then replaces every MAIL_MAP_FIELDS row of the
        /// current mapping with the grid's rows.
        /// </summary>
        private void btnHdrIn_Click(object sender, System.EventArgs e)
        {
            int iSLNo=0;
            DataRow[] drRowFound=null;
            DevExpress.XtraGrid.Views.Grid.GridView gvAvlbl = grdAvailableProperties.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
            DataTable dtAllFieldsClone=new DataTable();
            string sKeyExpr=string.Empty;
            try
            {
                // With no rows or no selection nothing changes, but the finally block still calls
                // oTools.Msg and resets the cursor.
                if (gvAvlbl.RowCount < 1) return;
                if (gvAvlbl.GetSelectedRows().Length < 1) return;
                try
                {
                    // ToTable returns a copy when the grid holds a DataView, as it does after any
                    // button click. Right after a stage or response load the grid holds a
                    // DataTable, so the DataView cast throws and the fallback edits that same
                    // table object.
                    if (grdSelectedProperties.DataSource != null) dtAllFieldsClone = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                }
                catch (System.Exception)
                {
                    if (grdSelectedProperties.DataSource != null) dtAllFieldsClone = (System.Data.DataTable)grdSelectedProperties.DataSource;
                }
                for (int I = 0; I < gvAvlbl.GetSelectedRows().Length; I++)
                {
                    // For an empty table, the first selected field goes through the else branch,
                    // which also creates any missing columns as strings. After that the table has
                    // rows, so later selected fields take this branch, which skips fields already
                    // listed.
                    if (dtAllFieldsClone != null && dtAllFieldsClone.Rows.Count > 0)
                    {
                        // Matches on FIELD_ID as a quoted literal, for example "FIELD_ID = '12'",
                        // so a field already in the grid is not added twice.
                        drRowFound=dtAllFieldsClone.Select("FIELD_ID = '" + gvAvlbl.GetDataRow(gvAvlbl.GetSelectedRows()[I])["FIELD_ID"].ToString() + "'");
                        if(drRowFound==null || drRowFound.Length==0)
                        {
                            DataRow dr = null;
                            dr = dtAllFieldsClone.NewRow();
                            // FIELD_DESCR from the available grid becomes FIELD_NAME_DISPLAY;
                            // FIELD_NAME is not set on added rows.
                            dr["FIELD_NAME_DISPLAY"] = gvAvlbl.GetDataRow(gvAvlbl.GetSelectedRows()[I])["FIELD_DESCR"];
                            dr["FIELD_ID"] = gvAvlbl.GetDataRow(gvAvlbl.GetSelectedRows()[I])["FIELD_ID"];
                            // The new SL_NO is the current maximum plus one, so rows numbered 1, 2
                            // and 3 give 4. On an empty table Compute returns DBNull, whose string
                            // is empty, so TryParse fails, yields 0, and the first field gets 1.
                            int.TryParse(dtAllFieldsClone.Compute("MAX(SL_NO)", "").ToString(), out iSLNo);
                            iSLNo++;
                            dr["SL_NO"] = iSLNo;

                            dtAllFieldsClone.Rows.Add(dr);
                            // Each addition is accepted and the grid is rebound to the table's
                            // DefaultView, so later reads of DataSource take the DataView path.
                            dtAllFieldsClone.AcceptChanges();
                            grdSelectedProperties.DataSource = dtAllFieldsClone.DefaultView;
                        }
                        
                    }
                    else
                    {
                        // Columns created here are typed as strings, including SL_NO, and there is
                        // no FIELD_NAME column.
                        if (dtAllFieldsClone.Columns.Contains("FIELD_NAME_DISPLAY") == false)
                            dtAllFieldsClone.Columns.Add("FIELD_NAME_DISPLAY", typeof(string));
                        if (dtAllFieldsClone.Columns.Contains("FIELD_ID") == false)
                            dtAllFieldsClone.Columns.Add("FIELD_ID", typeof(string));
                        if (dtAllFieldsClone.Columns.Contains("SL_NO") == false)
                            dtAllFieldsClone.Columns.Add("SL_NO", typeof(string));
                        DataRow dr = null;
                        dr = dtAllFieldsClone.NewRow();
                        dr["FIELD_NAME_DISPLAY"] = gvAvlbl.GetDataRow(gvAvlbl.GetSelectedRows()[I])["FIELD_DESCR"];
                        dr["FIELD_ID"] = gvAvlbl.GetDataRow(gvAvlbl.GetSelectedRows()[I])["FIELD_ID"];
                        int.TryParse(dtAllFieldsClone.Compute("MAX(SL_NO)","").ToString(), out iSLNo);
                        iSLNo++;
                        dr["SL_NO"] = iSLNo;
                        dtAllFieldsClone.Rows.Add(dr);
                        dtAllFieldsClone.AcceptChanges();
                        grdSelectedProperties.DataSource = dtAllFieldsClone.DefaultView;
                    }
                }

                // Builds the same mapping key as the response handler, except that a stage combo
                // with no selection gives -1.
                sKeyExpr=string.Empty;
                int iResponse=0;
                int iCurrentStageID=-1;
                int iNextStageID=-1;
                if(cboMultipleCurrentStage.SelectedValue!=null)
                {
                    int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(),out iCurrentStageID);
                }
                if(cboMultipleNextStage.SelectedValue!=null)
                {
                    int.TryParse(cboMultipleNextStage.SelectedValue.ToString(),out iNextStageID);
                }
                if(cboMultipleResponse.Items.Count==2)
                {
                    iResponse=cboMultipleResponse.SelectedIndex+1;
                }
                if(cboMultipleResponse.Items.Count==1)
                {
                    iResponse=0;
                }
                // If no mapping row matches the current stage pair and response, only the grid has
                // changed and MAIL_MAP_FIELDS is left as it was.
                DataRow[] drrows = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iNextStageID + " and SOURCE_STAGE_ID=" + iCurrentStageID +" AND RESPONSE=" + iResponse);
                if(drrows!=null && drrows.Length!=0)
                {
                    if(oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS")==true)
                    {
                        DataRow[] dr = null;
                        dr=null;
                        // Every field row of this mapping is removed and then added again from the
                        // grid, so the dataset mirrors the grid's full list and SL_NO values.
                        // Rows.Remove takes the rows out of the table rather than marking them
                        // Deleted.
                        dr=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(drrows[0]["WF_MAIL_MAPPING_ID"].ToString())+"'");
                        if(dr!=null && dr.Length!=0)
                        {
                            for (int i = 0; i < dr.Length; i++)
                            {
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(dr[i]);
                            }
                        }
                        if (grdSelectedProperties.DataSource != null)
                        {
                            DataTable dtGetallFields = null;
                            try
                            {
                                dtGetallFields = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                            }
                            catch (System.Exception)
                            {
                                dtGetallFields = (System.Data.DataTable)grdSelectedProperties.DataSource;
                            }
                            DataRow drnew=null;
                            // Only grid rows with a non-empty FIELD_ID are copied. FIELD_NAME is
                            // copied only when the grid's table has that column: a table cloned
                            // from MAIL_MAP_FIELDS has it, but one built by the else branch above
                            // does not.
                            if (dtGetallFields != null && dtGetallFields.Rows.Count > 0)
                            {
                                int Maxslno=0;
                                int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)", "WF_MAIL_MAPPING_ID='" + drrows[0]["WF_MAIL_MAPPING_ID"].ToString() + "'").ToString(), out Maxslno);
                                for (int i = 0; i < dtGetallFields.Rows.Count; i++)
                                {
                                    if (dtGetallFields.Rows[i]["FIELD_ID"] != DBNull.Value && dtGetallFields.Rows[i]["FIELD_ID"].ToString().Length>0)
                                    {
                                        drnew = null;
                                        drnew = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
                                        drnew["WF_MAIL_MAPPING_ID"] = drrows[0]["WF_MAIL_MAPPING_ID"];
                                        drnew["FIELD_ID"] = dtGetallFields.Rows[i]["FIELD_ID"];
                                        drnew["SL_NO"] = dtGetallFields.Rows[i]["SL_NO"];
                                        drnew["FIELD_NAME_DISPLAY"] = dtGetallFields.Rows[i]["FIELD_NAME_DISPLAY"];
                                        if(dtGetallFields.Columns.Contains("FIELD_NAME")== true)
                                            drnew["FIELD_NAME"] = dtGetallFields.Rows[i]["FIELD_NAME"];
                                        oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(drnew);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, " ", this.Name, " Masters");
                }
                catch { }
            }
            finally
            {
                // Runs on every exit, including the early returns and after errors.
                oTools.Msg();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        /// <summary>
        /// Removes the selected fields from the selected-properties grid, renumbers the rows that
        /// remain, and deletes the same fields from the current mapping's MAIL_MAP_FIELDS rows.
        /// </summary>
        private void btnHdrOut_Click(object sender, System.EventArgs e)
        {
            
            string sRowsSelected=string.Empty;
            DataRow[] drRowFound=null;
            DevExpress.XtraGrid.Views.Grid.GridView gvSelected = grdSelectedProperties.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
            DataTable dtAllFieldsClone=new DataTable();
            string sKeyExpr=string.Empty;
            try
            {
                if (gvSelected.RowCount < 1) return;
                if (gvSelected.GetSelectedRows().Length < 1) return;
                // Joins the FIELD_IDs of the selected rows with commas, for example "5,9,12", for
                // the IN filters below; the values are inserted unquoted.
                for (int i = 0; i < gvSelected.GetSelectedRows().Length; i++) //make string of rows selected
                {
                    if(sRowsSelected.Length==0)
                        sRowsSelected=gvSelected.GetDataRow(gvSelected.GetSelectedRows()[i])["FIELD_ID"].ToString();
                    else
                        sRowsSelected=sRowsSelected + "," + gvSelected.GetDataRow(gvSelected.GetSelectedRows()[i])["FIELD_ID"].ToString();
                }
                if(sRowsSelected.Length>0)
                {
                    try
                    {
                        // Reads the grid's data the same way as btnHdrIn_Click: a copy from a
                        // DataView, or the bound DataTable itself.
                        if (grdSelectedProperties.DataSource != null) dtAllFieldsClone = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                    }
                    catch (System.Exception)
                    {
                        if (grdSelectedProperties.DataSource != null) dtAllFieldsClone = (System.Data.DataTable)grdSelectedProperties.DataSource;
                    }
                    if (dtAllFieldsClone != null && dtAllFieldsClone.Rows.Count > 0)
                    {
                        // For example "FIELD_ID IN(5,9,12)" matches every grid row whose field was
                        // selected, and all of them are removed before the change is accepted.
                        drRowFound=dtAllFieldsClone.Select("FIELD_ID IN(" + sRowsSelected + ")");
                        if(drRowFound!=null && drRowFound.Length!=0)
                        {
                            for (int i = 0; i < drRowFound.Length; i++)
                            {
                                dtAllFieldsClone.Rows.Remove(drRowFound[i]);
                            }
                            dtAllFieldsClone.AcceptChanges();
                            grdSelectedProperties.DataSource = dtAllFieldsClone.DefaultView;
                        }
                    }
                    // Renumbering works on a fresh copy of the grid's view. SL_NO becomes 1 to n
                    // in the current row order, so removing the middle row of 1, 2 and 3 leaves 1
                    // and 2.
                    dtAllFieldsClone=((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                    //change the slnos after removing records
                    if (dtAllFieldsClone != null && dtAllFieldsClone.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtAllFieldsClone.Rows.Count; i++)
                        {
                            dtAllFieldsClone.Rows[i]["SL_NO"] = i + 1;
                        }
                        dtAllFieldsClone.AcceptChanges();
                        grdSelectedProperties.DataSource=dtAllFieldsClone.DefaultView;
                    }
                    // Builds the mapping key as in btnHdrIn_Click: unselected stages give -1, and
                    // the response code comes from the item count and the selected index.
                    sKeyExpr=string.Empty;
                    int iResponse=0;
                    int iCurrentStageID=-1;
                    int iNextStageID=-1;
                    if(cboMultipleCurrentStage.SelectedValue!=null)
                    {
                        int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(),out iCurrentStageID);
                    }
                    if(cboMultipleNextStage.SelectedValue!=null)
                    {
                        int.TryParse(cboMultipleNextStage.SelectedValue.ToString(),out iNextStageID);
                    }
                    if(cboMultipleResponse.Items.Count==2)
                    {
                        iResponse=cboMultipleResponse.SelectedIndex+1;
                    }
                    if(cboMultipleResponse.Items.Count==1)
                    {
                        iResponse=0;
                    }
                    DataRow[] drrows = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + iNextStageID + " and SOURCE_STAGE_ID=" + iCurrentStageID +" AND RESPONSE=" + iResponse);
                    if(drrows!=null && drrows.Length!=0)
                    {
                        if(oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS")==true)
                        {
                            DataRow[] dr = null;
                            dr=null;
                            // Unlike btnHdrIn_Click, only the removed fields are deleted from
                            // MAIL_MAP_FIELDS. The remaining dataset rows keep their stored SL_NO
                            // values, while the grid shows the renumbered ones.
                            dr=oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(drrows[0]["WF_MAIL_MAPPING_ID"].ToString()) + "' AND FIELD_ID IN(" + sRowsSelected + ")");
                            if(dr!=null && dr.Length!=0)
                            {
                                for (int i = 0; i < dr.Length; i++)
                                {
                                    oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(dr[i]);
                                }
                                // AcceptChanges commits all pending changes in MAIL_MAP_FIELDS,
                                // including rows added earlier by btnHdrIn_Click.
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].AcceptChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, " ", this.Name, " WF");
                }
                catch { }
            }
            finally
            {
                // As in btnHdrIn_Click, this runs on every exit, including the early returns.
                oTools.Msg();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        #endregion
    }
}
