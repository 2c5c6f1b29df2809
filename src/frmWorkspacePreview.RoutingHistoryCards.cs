/*
 * Builds the single routing-history card shown in a DevExpress NavBarControl for the current
 * workflow run, and supplies hover tooltips for that navbar and for the attachments grid.
 * FillRoutingHistoryCards reloads oDsRouting with the run's history, which is keyed by the RUN_ID
 * in oDsWFRouting. It picks the newest matching routing and assembles two pieces for
 * CreateNavbarGroup: an HTML-formatted card body and a caption. The body comes from GetStageName,
 * GetSentDate, GetSubject, GetAttachments, GetMessage and GetCCMessages, and the caption from
 * GetCaptionMultipleUsers and GetCaption. oDsRouting, oDsWFRouting, isGuided and sObjType are form
 * state shared by these methods and the tooltip handler. GetStageName must run first because it
 * assigns the card text, while every later builder appends to it.
 */
#region using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Shared;
using DevExpress.XtraNavBar;
using System.Data;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using WMsg;
using System.Text.RegularExpressions;

#endregion

namespace Workflow
{
    public partial class frmWorkspacePreview : Form
    {
        #region ButtonEvents

        /// <summary>
        /// Serves tooltips from the shared ttcGrdLayout controller for two controls, nbcMaster and
        /// grdAttachMents. A tooltip appears only when e.Info is assigned, so any branch that falls
        /// through shows nothing. Exceptions are swallowed so that a lookup failure during mouse
        /// movement produces no tooltip rather than an error dialog.
        /// </summary>
        private void ttcGrdLayout_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            string sTooltipText = string.Empty;
            DataRow oRow = null;
            int iLinktype = -1;
            try
            {                
                if (e.SelectedControl == nbcMaster)
                {
                    // Only group captions get a tooltip, and only once oDsRouting holds history
                    // rows. The group's Tag carries a link type. A non-numeric Tag still reaches
                    // GetNavbarToolTip, because int.TryParse sets iLinktype to 0 on failure and
                    // overwrites the initial -1.
                    NavBarHitInfo oNavHitInfo = nbcMaster.CalcHitInfo(e.ControlMousePosition);
                    if (oNavHitInfo != null && oNavHitInfo.InGroupCaption)
                    {
                        if (oDsRouting != null && oDsRouting.Tables.Count > 0 && oDsRouting.Tables[0].Rows.Count > 0)
                        {
                            if (oNavHitInfo.Group.Tag != null && oNavHitInfo.Group.Tag.ToString().Trim() != string.Empty)
                            {
                                int.TryParse(oNavHitInfo.Group.Tag.ToString().Trim(), out iLinktype);
                                GetNavbarToolTip(iLinktype, ref sTooltipText);
                                // The controller is shared, so each branch sets its own pop delay
                                // before assigning e.Info: 20000 ms (20 s) for the longer navbar
                                // text and 5000 ms for grid cells.
                                ttcGrdLayout.AutoPopDelay = 20000;
                                e.Info = new DevExpress.Utils.ToolTipControlInfo(e.SelectedControl, sTooltipText);                                
                            }
                        }
                    }
                }
                else if (e.SelectedControl == grdAttachMents)
                {
                    // GetViewAt can yield no GridView at that point, and the early return then
                    // leaves e.Info unset. Only data cells get a tooltip; headers and empty space
                    // do not.
                    GridView view = grdAttachMents.GetViewAt(e.ControlMousePosition) as GridView;
                    if (view == null) return;
                    GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
                    if (hitInfo.InRowCell)
                    {
                        oRow = view.GetDataRow(hitInfo.RowHandle);
                        GetTooltipGrdAttachments(oRow, ref sTooltipText);
                        ttcGrdLayout.AutoPopDelay = 5000;
                        e.Info = new DevExpress.Utils.ToolTipControlInfo(e.SelectedControl, sTooltipText);                        
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Maps an attachment row's LINK_TYPE to tooltip text, writing it into sTooltip. For
        /// example, LINK_TYPE "10" gives "Squad check comment" and "6" gives "Related Files". A
        /// non-numeric value parses to 0 and so gives "Mark up". Unlisted numbers, an empty
        /// LINK_TYPE or a null row leave the text empty. All exceptions are swallowed.
        /// </summary>
        private void GetTooltipGrdAttachments(DataRow oRow,ref string sTooltip)
        {
            int iLinkType = -1;
            string sDocType = string.Empty;
            try
            {
                // Cleared first so that every early return and every unmatched case hands back an
                // empty tooltip rather than the caller's previous text.
                sTooltip = string.Empty;
                if (oRow == null) return;
                if (oRow["LINK_TYPE"] != null && oRow["LINK_TYPE"].ToString().Trim() != string.Empty)
                {
                    int.TryParse(oRow["LINK_TYPE"].ToString().Trim(), out iLinkType);
                    switch (iLinkType)
                    {
                        // Case -1 is reached only when LINK_TYPE really holds -1, because a failed
                        // parse yields 0. In that case DOC_TYPE decides the text, matched
                        // case-sensitively against the exact spellings in the case labels.
                        case -1:
                            if (oRow["DOC_TYPE"] != null && oRow["DOC_TYPE"].ToString().Trim() != string.Empty)
                            {
                                sDocType = oRow["DOC_TYPE"].ToString().Trim();
                                switch (sDocType)
                                {
                                    case "Original":
                                        // For objects of type "TSK", a non-empty LINK_OR_REFER
                                        // value replaces the standard text. Columns.Contains is
                                        // checked first because indexing a missing column would
                                        // throw and the tooltip would be lost. Every other object
                                        // type falls back to the M_5598 message text.
                                        if (sObjType == "TSK") 
                                        {
                                            if( oRow.Table.Columns.Contains("LINK_OR_REFER") && oRow["LINK_OR_REFER"] != null 
                                            && oRow["LINK_OR_REFER"].ToString().Trim() != string.Empty)
	                                        {
                                                sTooltip = oRow["LINK_OR_REFER"].ToString().Trim(); 
                                                return;
	                                        }                                            
                                        }
                                        sTooltip = MsgManager.GetMessage("M_5598");
                                        break;
                                    case "Referrence":
                                        sTooltip = "Reference document";    
                                        break;
                                    default:
                                        break;
                                }                                
                            }
                            break;
                        case 10:
                            sTooltip = "Squad check comment";
                            break;
                        case 11:
                            sTooltip = "Client comment";
                            break;
                        case 6:
                            sTooltip = "Related Files";
                            break;
                        case 4:
                            sTooltip = MsgManager.GetCaptions("M_8240");
                            break;
                        case 1:
                            sTooltip = "Comment";
                            break;
                        case 0:
                            sTooltip = "Mark up";
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the workflow view through CommonSearch.ShowWorkFlow on the WorkflowPreview tab,
        /// passing oDsWFRouting. It does nothing when the form was opened with iCalledFrom "MYDOC"
        /// or when there are no routing rows. Errors go to oTools.ErrorLog inside a nested try, so
        /// a failure while logging is also swallowed.
        /// </summary>
        private void lklShowWorkflow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string sError = string.Empty;
            CommonSearch oSearch = new CommonSearch(ref oTools);
            try
            {
                if (iCalledFrom == "MYDOC") return;
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    oSearch = new CommonSearch(ref oTools);                    
                    oSearch.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.WorkflowPreview, oDsWFRouting, ref sError);
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "monbiShowWF_Click", this.Name, "WorkBreakdown"); }
                catch { }
            }
            finally
            {
                sError = string.Empty;
                oSearch = null;
            }
        }

        /// <summary>
        /// Opens frmWorklfowPreview modally for one workflow team rather than for a specific run.
        /// RunID and RoutingID are set to -1, ProjectID to -2, WSDetails to an empty DataSet and
        /// FormCalledFrom to 1. The current object's id and type are also passed. The properties
        /// are set before HandleLoad, and the setup calls then follow in a fixed order before
        /// ShowDialog. Keep that order when changing this method.
        /// </summary>
        private void ShowWorkflow_filterResource(int iWFTeamId)
        {
            frmWorklfowPreview frmLogicDtl = null;
            try
            {
                    frmLogicDtl = new frmWorklfowPreview(ref oTools);
                    frmLogicDtl.WFTeamId = iWFTeamId;
                    frmLogicDtl.RunID = -1;
                    frmLogicDtl.RoutingID = -1;   
                    frmLogicDtl.ObjectId = iObjId;                    
                    frmLogicDtl.ObjectType = sObjType;
                    frmLogicDtl.ProjectID = -2;
                    DataSet oInputDetails = new DataSet();
                    frmLogicDtl.WSDetails = oInputDetails;
                    frmLogicDtl.FormCalledFrom = 1;
                    frmLogicDtl.HandleLoad();
                    frmLogicDtl.HideButtons();
                    frmLogicDtl.ShowOptions();
                    frmLogicDtl.DockControl();
                    frmLogicDtl.Dock = DockStyle.Fill;
                    frmLogicDtl.BringToFront(); 
                    frmLogicDtl.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;   
                    // ShowDialog blocks until the preview form closes, so the finally block that
                    // drops the reference runs only after the user is done with it.
                    frmLogicDtl.ShowDialog();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "ShowWorkflow_filterResource ", this.Name, "Workflow"); }
                catch { }
            }
            finally
            {
                frmLogicDtl = null;
            }
        }


        #endregion

        #region methods
        /// <summary>
        /// To Fill the Workflow History cards
        /// </summary>

        private void FillRoutingHistoryCards()
        {
            // Fills the navbar with the newest routing of the current run. Error messages surface
            // in a message box from the catch block, and the finally block releases the locals.
            // lstRoutings records routing ids that already have a card and is checked before and
            // during card building.
            int iRoutingId = -1;
            int iFromStageID = -1;
            DataRow[] oCurrentRow = null;
            string sFromUserName = string.Empty;
            int iFromRoutingID = -1;
            DataRow[] oFromRow = null;
            string sFromStageName = string.Empty;
            string sCardContent = string.Empty;
            int iRunId = -1;
            string[] sDbParameters = null;
            List<int> lstRoutings = new List<int>();
            DataRow[] oTempRow = null;
            try
            {
                // oDsRouting is replaced on every call, so the tooltip handler, GetFromStageName,
                // GetMessage and GetCCMessages all read this run's history. If oDsWFRouting is
                // empty, oDsRouting stays an empty DataSet and the navbar tooltip branch shows
                // nothing.
                oDsRouting = new DataSet();
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    // The run comes from the first row of oDsWFRouting. A non-numeric RUN_ID
                    // parses to 0, and the query then asks for run 0.
                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["RUN_ID"].ToString().Trim(), out iRunId);

                    // Returns one row per recipient for each routing of the run with
                    // ROUTE_SUB_TYPE 0, 1 or 2 and STATUS 0, newest SENT_DATE first. It adds
                    // display names for sender and recipient, the recipient stage's STAGE_NAME,
                    // and RECIEVED_ON as text in SQL Server CONVERT style 100. MESSAGE and
                    // RECEIVERS_COMMENTS both prefer the linked message content and fall back to
                    // ROUTING_COMMENTS. ATTACHMENTS joins that routing's original file names with
                    // commas through FOR XML PATH, and SUBSTRING from position 2 drops the leading
                    // comma and keeps at most 1000 characters.
                    sDbParameters = new string[1];
                    sDbParameters[0] = @"*,select WFRR.ROUTING_ID,WFRR.ROUTING_SUB_ID,
                                                            WFRR.SENT_TO_STAGE_ID AS CURRENT_STAGE_ID,WFRR.FROM_STAGE_ID,
                                                            UMSENTBY.USER_NAME AS SENT_BY,UMSENTTO.USER_NAME AS SENT_TO,CONVERT(VARCHAR(20),
                                                            WFRR.SENT_DATE,100) AS RECIEVED_ON,
                                                            ISNULL(MCM.MESSAGE_CONTENT,WFRR.ROUTING_COMMENTS) AS MESSAGE ,WFRR.REQUEST AS SUBJECT,WFRR.STATUS,
                                                            WFRR.ROUTE_SUB_TYPE,WFRR.LAST_EDITED_ON
                                                            ,WFRR.FROM_ROUTING_ID,WFRR.FROM_ROUTING_SUB_ID
                                                            ,ISNULL(MCM.MESSAGE_CONTENT,WFRR.ROUTING_COMMENTS) as RECEIVERS_COMMENTS
                                                            ,WTSD.STAGE_NAME,WTSD.APPROVAL_OF_STAGE
                                                            ,SUBSTRING(  (SELECT ','+ FILE_INDEX.ORIGINAL_F_NAME FROM DOC_INFO_ASSO DIA  
                                                            INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DIA.FILE_ID
                                                            WHERE DIA.RUN_ID=WFRR.RUN_ID AND DIA.ROUTING_ID= WFRR.ROUTING_ID
                                                            AND DIA.ROUTING_SUB_ID=WFRR.ROUTING_SUB_ID  FOR XML PATH ('') ),2,1000) AS ATTACHMENTS
                                                            from WF_RUN_ROUTING_HISTORY WFRR 
                                                            OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WFRR.ROUTING_COMMENTS_ID	)MCM 
                                                            INNER JOIN WF_RUN WR ON WR.RUN_ID=WFRR.RUN_ID
                                                            INNER JOIN WF_TEAM_STAGE_DET WTSD ON WR.WF_TEAM_ID=WTSD.WF_TEAM_ID
                                                            INNER JOIN USER_MSTR UMSENTBY ON UMSENTBY.LOGIN_NAME=WFRR.SENT_BY
                                                            INNER JOIN USER_MSTR UMSENTTO ON UMSENTTO.LOGIN_NAME=WFRR.SENT_TO
                                                            AND WFRR.SENT_TO_STAGE_ID=WTSD.STAGE_ID
                                                            where WFRR.RUN_ID =" + iRunId.ToString() + " AND (WFRR.ROUTE_SUB_TYPE=2 OR WFRR.ROUTE_SUB_TYPE=1 OR WFRR.ROUTE_SUB_TYPE=0) AND WFRR.STATUS = 0 ORDER BY WFRR.SENT_DATE DESC";                               
                    // Any return value other than 1 from GetData counts as failure, and the form's
                    // sErr text becomes the message shown by the catch block.
                    if (oTools.GetData(oTools.Native, sDbParameters, ref oDsRouting, ref sErr) != 1) throw new Exception(sErr);
                    if (oDsRouting != null && oDsRouting.Tables.Count > 0 && oDsRouting.Tables[0].Rows.Count > 0)
                    {
                        // OPERATION_TYPE "Forwarded" on the first oDsWFRouting row selects sub
                        // type 0 rows, and anything else selects sub type 2. The same choice is
                        // repeated for oCurrentRow, oFromRow and in GetMessage, so change all of
                        // them together. Without a sort argument, and with no primary key set in
                        // this code, Select returns rows in table order, which is the query's
                        // newest-first order.
                        if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") 
                            oTempRow = oDsRouting.Tables[0].Select("ROUTE_SUB_TYPE=0");
                        else oTempRow = oDsRouting.Tables[0].Select("ROUTE_SUB_TYPE=2");
                        if (oTempRow == null || oTempRow.Length < 1) return;
                        // The bound of 1 means only oTempRow[0], the newest matching routing, gets
                        // a card. Within that single pass lstRoutings is still empty, so the
                        // duplicate check never skips and every Count < 1 guard lets the
                        // card-content builders run.
                        for (int i = 0; i < 1; i++)
                        {
                            iRoutingId = -1;
                            iFromRoutingID = -1;
                            iFromStageID = -1;
                            sFromStageName = string.Empty;
                            sFromUserName = string.Empty;
                            oFromRow = null;
                            oCurrentRow = null;
                            sCardContent = string.Empty;
                            // A row without ROUTING_ID produces no card at all, because the
                            // continue ends the only pass.
                            if (oTempRow[i]["ROUTING_ID"] != null && oTempRow[i]["ROUTING_ID"].ToString().Trim() != string.Empty) int.TryParse(oTempRow[i]["ROUTING_ID"].ToString().Trim(), out iRoutingId);
                            else continue;
                            if (lstRoutings != null && lstRoutings.Count > 0 && lstRoutings.Contains(iRoutingId)) continue;
                            
                            oCurrentRow = null;
                            // oCurrentRow gathers every row of this routing with the chosen sub
                            // type, one per recipient. Length > 1 therefore means the routing went
                            // to several users, and that count drives the caption and message mode
                            // below.
                            if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingId + " AND ROUTE_SUB_TYPE=0");
                            else oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingId + " AND ROUTE_SUB_TYPE=2");
                            if (oCurrentRow != null && oCurrentRow.Length > 0)
                            {
                                // FROM_ROUTING_ID points to an earlier routing in the same
                                // history. It stays -1 when empty and is used in lookups only when
                                // greater than 0.
                                if (oCurrentRow[0]["FROM_ROUTING_ID"] != null && oCurrentRow[0]["FROM_ROUTING_ID"].ToString().Trim() != string.Empty) int.TryParse(oCurrentRow[0]["FROM_ROUTING_ID"].ToString().Trim(), out iFromRoutingID);
                                // The two branches differ only in how the subject is handled. With
                                // a FROM_STAGE_ID, GetSubject writes whatever SUBJECT holds.
                                // Without one, an empty SUBJECT is replaced by a generated line;
                                // for example, sRefNo "ABC-12" yields "Workflow started for
                                // 'ABC-12'".
                                if (oCurrentRow[0]["FROM_STAGE_ID"] != null && oCurrentRow[0]["FROM_STAGE_ID"].ToString().Trim() != string.Empty)
                                {
                                    int.TryParse(oCurrentRow[0]["FROM_STAGE_ID"].ToString().Trim(), out iFromStageID);
                                    // GetFromStageName fills the name only for guided workflows,
                                    // and it returns the name in upper case. Otherwise
                                    // sFromStageName stays empty and the captions and card omit
                                    // the "after <stage>" and "<from> to" forms.
                                    GetFromStageName(iFromStageID, ref sFromStageName);
                                    if (lstRoutings == null || lstRoutings.Count < 1)
                                     {
                                        // GetStageName must be first because it assigns
                                        // sCardContent and opens the HTML body. GetSentDate and
                                        // GetSubject then append their labelled lines.
                                        GetStageName(oCurrentRow[0], sFromStageName, ref sCardContent);
                                        GetSentDate(oCurrentRow[0], ref sCardContent);
                                        GetSubject(oCurrentRow[0], ref sCardContent);
                                    }
                                }
                                else
                                {
                                    if (lstRoutings == null || lstRoutings.Count < 1)
                                     {
                                        GetStageName(oCurrentRow[0], sFromStageName, ref sCardContent);
                                        GetSentDate(oCurrentRow[0], ref sCardContent);                                    
                                        if (oCurrentRow[0]["SUBJECT"] != null && oCurrentRow[0]["SUBJECT"].ToString().Trim() != string.Empty)
                                        {
                                            GetSubject(oCurrentRow[0], ref sCardContent);
                                        }
                                        else
                                        {
                                            sCardContent = sCardContent + "\r\n\r\nSubject           : " + "Workflow started for '" + sRefNo.ToString().Trim() + "'";
                                        }
                                    } 
                                }

                                // With several recipients, the code first looks for the earlier
                                // routing. If that routing also had several rows, the caption uses
                                // mode 3 ("Many wrote to many"); if it had one row, mode 1 uses
                                // that row's sender. Attachments and messages then use mode 3.
                                // When no earlier routing is found, the code falls through to mode
                                // 1 on the current rows and adds the earlier routing's CC
                                // comments.
                                if (oCurrentRow.Length > 1)
                                {
                                    if (iFromRoutingID > 0)
                                    {
                                       if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oFromRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFromRoutingID + " AND ROUTE_SUB_TYPE=0");
                                       else oFromRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFromRoutingID + " AND ROUTE_SUB_TYPE=2");
                                        if (oFromRow != null && oFromRow.Length > 0)
                                        {
                                            if (oFromRow.Length > 1) GetCaptionMultipleUsers(oFromRow, ref sFromUserName, sFromStageName, 3);
                                            else if (oFromRow.Length == 1) GetCaptionMultipleUsers(oFromRow, ref sFromUserName, sFromStageName, 1);
                                            if (lstRoutings == null || lstRoutings.Count < 1)
                                             {
                                                GetAttachments(oCurrentRow, ref sCardContent, 3);
                                                GetMessage(iRoutingId, ref sCardContent, 3, false);
                                            }
                                            CreateNavbarGroup(iRoutingId, sFromUserName, sCardContent);
                                            lstRoutings.Add(iRoutingId);
                                            // The continue skips the fallback caption below;
                                            // because the loop has a single pass, it also ends
                                            // card building.
                                            continue;
                                        }
                                    }
                                    GetCaptionMultipleUsers(oCurrentRow, ref sFromUserName, sFromStageName, 1);
                                    if (lstRoutings == null || lstRoutings.Count < 1)
                                    {
                                         GetAttachments(oCurrentRow, ref sCardContent, 1);
                                         GetMessage(iRoutingId, ref sCardContent, 1, false);
                                         // GetCCMessages receives the earlier routing's id, not
                                         // this one, and returns without appending anything when
                                         // that id is below 1.
                                         GetCCMessages(iFromRoutingID, ref sCardContent);
                                    }
                                    CreateNavbarGroup(iRoutingId, sFromUserName, sCardContent);
                                    lstRoutings.Add(iRoutingId);
                                }
                                else if (oCurrentRow.Length == 1)
                                {
                                    // With a single recipient and an existing earlier routing,
                                    // mode 2 builds the caption from the recipient, for example
                                    // "Many wrote to <SENT_TO> after REVIEW" when guided.
                                    // Attachments and messages then use mode 2, without CC
                                    // comments.
                                    if (iFromRoutingID > 0)
                                    {
                                        if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oFromRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFromRoutingID + " AND ROUTE_SUB_TYPE=0");
                                        else oFromRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFromRoutingID + " AND ROUTE_SUB_TYPE=2");
                                        if (oFromRow != null && oFromRow.Length > 0)
                                        {
                                            GetCaptionMultipleUsers(oCurrentRow, ref sFromUserName, sFromStageName, 2);
                                            if (lstRoutings == null || lstRoutings.Count < 1)
                                             {
                                                GetAttachments(oCurrentRow, ref sCardContent, 2);
                                                GetMessage(iRoutingId, ref sCardContent, 2, false);
                                            }
                                            CreateNavbarGroup(iRoutingId, sFromUserName, sCardContent);
                                            lstRoutings.Add(iRoutingId);
                                            continue;
                                        }
                                    }
                                    // When there is no earlier routing, the caption is built
                                    // inline as "<SENT_BY> wrote to <SENT_TO>", with " after
                                    // <stage>" appended only when the workflow is guided and a
                                    // from-stage name was found.
                                    if (oCurrentRow[0]["SENT_BY"] != null && oCurrentRow[0]["SENT_BY"].ToString().Trim() != string.Empty) sFromUserName = oCurrentRow[0]["SENT_BY"].ToString().Trim();
                                    if (oCurrentRow[0]["SENT_TO"] != null && oCurrentRow[0]["SENT_TO"].ToString().Trim() != string.Empty) sFromUserName = sFromUserName + " wrote to " + oCurrentRow[0]["SENT_TO"].ToString().Trim();
                                    if (isGuided == 1)
                                    {
                                        if (sFromStageName != null && sFromStageName.ToString().Trim() != string.Empty) sFromUserName = sFromUserName + " after " + sFromStageName;
                                    }
                                    
                                    if (lstRoutings == null || lstRoutings.Count < 1)
                                     {
                                         GetAttachments(oCurrentRow, ref sCardContent, 1);
                                         GetMessage(iRoutingId, ref sCardContent, 1, false);
                                         GetCCMessages(iFromRoutingID, ref sCardContent);
                                    }
                                    CreateNavbarGroup(iRoutingId, sFromUserName, sCardContent);
                                    lstRoutings.Add(iRoutingId);
                                }
                            }
                        }
                    }                   
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                oCurrentRow = null;
                sFromUserName = null;
                oFromRow = null;
                sFromStageName = null;
                sCardContent = null;
                sDbParameters = null;
                lstRoutings = null;
                oTempRow = null;
            }
        }

        /// <summary>
        /// Looks up the name of the stage a routing came from, searching oDsRouting for a row whose
        /// CURRENT_STAGE_ID (the SENT_TO_STAGE_ID alias) equals iFromStageID. A name is found only
        /// if some routing in this run was sent to that stage. sFromStageName is left unchanged for
        /// manual (isGuided 0) workflows, ids of 0 or less, or no match.
        /// </summary>
        private void GetFromStageName(int iFromStageID, ref string sFromStageName)
        {
            DataRow[] oCurrentRow = null;
            try
            {
                if (isGuided == 0) return;
                if (iFromStageID > 0)
                {
                    if (oDsRouting != null && oDsRouting.Tables.Count > 0 && oDsRouting.Tables[0].Rows.Count > 0)
                    {
                        oCurrentRow = oDsRouting.Tables[0].Select("CURRENT_STAGE_ID=" + iFromStageID); 
                        if (oCurrentRow != null && oCurrentRow.Length > 0)
                        {
                            sFromStageName = oCurrentRow[0]["STAGE_NAME"].ToString().Trim().ToUpper();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Starts the card HTML with the "Stage name" label and assigns rather than appends,
        /// discarding any earlier text. Manual workflows get "Manual Sending". Guided ones get
        /// "&lt;FROM&gt; to &lt;STAGE_NAME&gt;", for example "DESIGN to Review", or "Send to
        /// &lt;STAGE_NAME&gt;" when no from-stage is known. The body is left open for
        /// GetAttachments to close.
        /// </summary>
        private void GetStageName(DataRow oRow, string sFromStageName, ref string sCardContent)
        {
            try
            {
                sCardContent = @"<HTML><HEAD></HEAD><BODY>Stage name  &nbsp;&nbsp;&nbsp;&nbsp;  : ";
                if(isGuided == 0)
                {
                    sCardContent = sCardContent + "Manual Sending";
                    return;
                }
                if (oRow != null)
                {
                    if (oRow["STAGE_NAME"] != null && oRow["STAGE_NAME"].ToString().Trim() != null)
                    {
                        if (sFromStageName != null && sFromStageName.ToString().Trim() != string.Empty) sCardContent = sCardContent + sFromStageName.ToString().Trim() + " to " + oRow["STAGE_NAME"].ToString().Trim();
                        else sCardContent = sCardContent + "Send to " + oRow["STAGE_NAME"].ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void GetSentDate(DataRow oRow, ref string sCardContent)
        {
            try
            {
                // The literal holds a line break and &nbsp; padding that line up the colon with
                // the other field labels. Keep the spacing consistent across GetSentDate,
                // GetSubject and GetAttachments.
                sCardContent = sCardContent + @"<BR>

Sent      &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;         : ";
                // RECIEVED_ON must match the query alias exactly. When it is empty, the label
                // stays in the card with nothing after the colon.
                if (oRow != null)
                {
                    if (oRow["RECIEVED_ON"] != null && oRow["RECIEVED_ON"].ToString().Trim() != string.Empty)
                    {
                        sCardContent = sCardContent + oRow["RECIEVED_ON"].ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        private void GetSubject(DataRow oRow, ref string sCardContent)
        {
            try
            {
                sCardContent = sCardContent + @"<BR>

Subject     &nbsp;&nbsp;&nbsp;&nbsp; &nbsp;&nbsp; &nbsp;&nbsp;    : ";
                // An empty SUBJECT leaves the label with no value. The caller substitutes its
                // generated subject only when there is no FROM_STAGE_ID.
                if (oRow != null)
                {
                    if (oRow["SUBJECT"] != null && oRow["SUBJECT"].ToString().Trim() != string.Empty)
                    {
                        sCardContent = sCardContent + oRow["SUBJECT"].ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Passes modes 1 to 3 straight to GetCaption. Any other mode leaves sCaption as the caller
        /// passed it.
        /// </summary>
        private void GetCaptionMultipleUsers(DataRow[] oRow, ref string sCaption, string sFromStageName, int iSendUserCount)
        {
            try
            {

                switch (iSendUserCount)
                {
                    case 3:
                        GetCaption(iSendUserCount, oRow, ref sCaption, sFromStageName);
                        break;
                    case 2:
                        GetCaption(iSendUserCount, oRow, ref sCaption, sFromStageName);
                        break;
                    case 1:
                        GetCaption(iSendUserCount, oRow, ref sCaption, sFromStageName);
                        break;
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Sets the caption from the first row by mode. Mode 1 gives "&lt;SENT_BY&gt; wrote to
        /// many" or "One wrote to many", mode 2 gives "Many wrote to &lt;SENT_TO&gt;" or "Many
        /// wrote to one", and mode 3 gives "Many wrote to many". For guided workflows a non-empty
        /// from-stage adds " after &lt;STAGE&gt;". A null or empty row array leaves sCaption
        /// untouched.
        /// </summary>
        private void GetCaption(int iSendUserCount, DataRow[] oRow, ref string sCaption, string sFromStageName)
        {
            try
            {
                if (oRow != null && oRow.Length > 0)
                {
                    switch (iSendUserCount)
                    {
                        case 1:
                            if (oRow[0]["SENT_BY"] != null && oRow[0]["SENT_BY"].ToString().Trim() != string.Empty) sCaption = oRow[0]["SENT_BY"].ToString().Trim() + " wrote to many";
                            else sCaption = "One wrote to many";
                            break;
                        case 2:
                            if (oRow[0]["SENT_TO"] != null && oRow[0]["SENT_TO"].ToString().Trim() != string.Empty) sCaption = "Many wrote to " + oRow[0]["SENT_TO"].ToString().Trim();
                            else sCaption = "Many wrote to one";
                            break;
                        case 3:
                            sCaption = "Many wrote to many";
                            break;
                        default:
                            break;
                    }
                    if (isGuided == 1)
                    {
                        if (sFromStageName != null && sFromStageName.ToString().Trim() != string.Empty) sCaption = sCaption + " after " + sFromStageName;
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Appends the attachments line and closes the HTML body opened by GetStageName. Non-empty
        /// ATTACHMENTS values from all rows are joined with commas; the three modes run the same
        /// loop. For example, rows "a.pdf", "" and "b.doc,c.xls" give "a.pdf,b.doc,c.xls". With no
        /// rows, the label is added but the body is not closed. Exceptions are swallowed without a
        /// message.
        /// </summary>
        private void GetAttachments(DataRow[] oRow, ref string sCardContent, int iSendUserCount)
        {
            string sTempList = string.Empty;

            try
            {
                sCardContent = sCardContent + @"<BR>

Attachments  &nbsp;&nbsp;&nbsp; : ";
                if (oRow != null && oRow.Length > 0)
                {
                    switch (iSendUserCount)
                    {
                        case 1:
                            for (int j = 0; j < oRow.Length; j++)
                            {                                
                                if (oRow[j]["ATTACHMENTS"] != null && oRow[j]["ATTACHMENTS"].ToString().Trim() != string.Empty)
                                {
                                    if (sTempList == null || sTempList.ToString().Trim() == string.Empty)
                                    {
                                        sTempList = oRow[j]["ATTACHMENTS"].ToString().Trim();
                                    }
                                    else sTempList = sTempList + "," + oRow[j]["ATTACHMENTS"].ToString().Trim();
                                }
                            }
                            break;
                        case 2:
                            for (int j = 0; j < oRow.Length; j++)
                            {                                
                                if (oRow[j]["ATTACHMENTS"] != null && oRow[j]["ATTACHMENTS"].ToString().Trim() != string.Empty)
                                {
                                    if (sTempList == null || sTempList.ToString().Trim() == string.Empty)
                                    {
                                        sTempList = oRow[j]["ATTACHMENTS"].ToString().Trim();
                                    }
                                    else sTempList = sTempList + "," + oRow[j]["ATTACHMENTS"].ToString().Trim();
                                }
                            }
                            break;
                        case 3:
                            for (int j = 0; j < oRow.Length; j++)
                            {                                
                                if (oRow[j]["ATTACHMENTS"] != null && oRow[j]["ATTACHMENTS"].ToString().Trim() != string.Empty)
                                {
                                    if (sTempList == null || sTempList.ToString().Trim() == string.Empty)
                                    {
                                        sTempList = oRow[j]["ATTACHMENTS"].ToString().Trim();
                                    }
                                    else sTempList = sTempList + "," + oRow[j]["ATTACHMENTS"].ToString().Trim();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    if (sTempList != null && sTempList.ToString().Trim() != string.Empty)
                    {
                        sCardContent = sCardContent + sTempList.ToString().Trim();
                    }
                    sCardContent = sCardContent + @"<BR></BODY></HTML>

";
                }
            }
            catch (Exception)
            {                
            }
        }

        /// <summary>
        /// Appends message text for a routing after a line break, choosing rows by mode and by
        /// OPERATION_TYPE. For "Forwarded", only sub type 0 rows sent to the logged-in user by the
        /// USER_NAME in oDsWFRouting are used. Otherwise mode 1 uses sub type 2, and modes 2 and 3
        /// use every sub type except 0. Single quotes are doubled so that a name like a'b stays a
        /// valid Select literal.
        /// </summary>
        private void GetMessage(int iRoutingID, ref string sCardContent, int iSendUserCount, bool bStripHTML = true)
        {
            DataRow[] oCurrentRow = null;
            string sMessage = string.Empty;
            string sComment = string.Empty;

            try
            {
                // The return still passes through the finally block, so the bStripHTML choice
                // applies even when nothing is appended.
                if (iRoutingID < 1) return; 
                if (oDsRouting != null && oDsRouting.Tables.Count >= 1 && oDsRouting.Tables[0].Rows.Count >= 1)
                {
                    sCardContent = sCardContent + "\r\n";
                    switch (iSendUserCount)
                    {
                        case 2:
                            if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE=0 AND SENT_TO= '" + (oTools.UserName ?? string.Empty).Replace("'", "''") + "' AND SENT_BY= '" + oDsWFRouting.Tables[0].Rows[0]["USER_NAME"].ToString().Replace("'", "''") + "'");
                            else oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE<>0");
                            if (oCurrentRow != null && oCurrentRow.Length > 0)
                            {
                                for (int i = 0; i < oCurrentRow.Length; i++)
                                {
                                    if (oCurrentRow[i]["SENT_BY"] != null && oCurrentRow[i]["SENT_BY"].ToString().Trim() != string.Empty)
                                    {
                                        sMessage = string.Empty;
                                        sMessage = oCurrentRow[i]["SENT_BY"].ToString().Trim();
                                        if (oCurrentRow[i]["RECEIVERS_COMMENTS"] != null && oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim() != string.Empty)
                                        {
                                            // Modes 2 and 3 (identical code) add only rows whose
                                            // trimmed RECEIVERS_COMMENTS equals the untrimmed
                                            // ROUTING_COMMENTS of the first oDsWFRouting row.
                                            // sComment holds the last comment added, so an
                                            // identical comment on the next row is skipped, while
                                            // a repeat separated by a different comment is added
                                            // again.
                                            if (oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim() == oDsWFRouting.Tables[0].Rows[0]["ROUTING_COMMENTS"].ToString())
                                            {
                                                if (oCurrentRow[i]["ROUTE_SUB_TYPE"] != null && oCurrentRow[i]["ROUTE_SUB_TYPE"].ToString().Trim() != string.Empty)
                                                {
                                                    if (sComment != oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim())
                                                    {
                                                        // Sub type 2 is labelled "wrote :" and any other sub
                                                        // type "wrote (CC user) :". Convert.ToInt32 throws
                                                        // on a non-numeric value, and the catch block
                                                        // reports it in a message box.
                                                        if (Convert.ToInt32(oCurrentRow[i]["ROUTE_SUB_TYPE"].ToString().Trim()) == 2) sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToUpper() + " wrote :\r\n\r\n" + oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                        else sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToUpper() + " wrote (CC user) :\r\n\r\n" + oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                        sComment = oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case 3:
                            if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE=0 AND SENT_TO= '" + (oTools.UserName ?? string.Empty).Replace("'", "''") + "' AND SENT_BY= '" + oDsWFRouting.Tables[0].Rows[0]["USER_NAME"].ToString().Replace("'", "''") + "'");
                            else oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE<>0");
                            if (oCurrentRow != null && oCurrentRow.Length > 0)
                            {
                                for (int i = 0; i < oCurrentRow.Length; i++)
                                {

                                    if (oCurrentRow[i]["SENT_BY"] != null && oCurrentRow[i]["SENT_BY"].ToString().Trim() != string.Empty)
                                    {
                                        sMessage = string.Empty;
                                        sMessage = oCurrentRow[i]["SENT_BY"].ToString().Trim();
                                        if (oCurrentRow[i]["RECEIVERS_COMMENTS"] != null && oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim() != string.Empty)
                                        {
                                            if (oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim() == oDsWFRouting.Tables[0].Rows[0]["ROUTING_COMMENTS"].ToString())
                                            {
                                                if (oCurrentRow[i]["ROUTE_SUB_TYPE"] != null && oCurrentRow[i]["ROUTE_SUB_TYPE"].ToString().Trim() != string.Empty)
                                                {
                                                     if (sComment != oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim())
                                                     {
                                                        if (Convert.ToInt32(oCurrentRow[i]["ROUTE_SUB_TYPE"].ToString().Trim()) == 2) sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToUpper() + " wrote :\r\n\r\n" + oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                        else sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToUpper() + " wrote (CC user) :\r\n\r\n" + oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                        sComment = oCurrentRow[i]["RECEIVERS_COMMENTS"].ToString().Trim();
                                                     }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case 1:
                            if (oDsWFRouting.Tables[0].Rows[0]["OPERATION_TYPE"].ToString() == "Forwarded") oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE=0 AND SENT_TO= '" + (oTools.UserName ?? string.Empty).Replace("'", "''") + "' AND SENT_BY= '" + oDsWFRouting.Tables[0].Rows[0]["USER_NAME"].ToString().Replace("'", "''") + "'");
                            else oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iRoutingID + " AND ROUTE_SUB_TYPE=2");
                            if (oCurrentRow != null && oCurrentRow.Length > 0)
                            {                                
                                // Mode 1 uses only the first row's MESSAGE under the sender's
                                // upper-cased name, with an empty HTML fragment inserted between
                                // the header and the text.
                                if (oCurrentRow[0]["SENT_BY"] != null && oCurrentRow[0]["SENT_BY"].ToString().Trim() != string.Empty)
                                {
                                    sMessage = oCurrentRow[0]["SENT_BY"].ToString().Trim();

                                    if (oCurrentRow[0]["MESSAGE"] != null && oCurrentRow[0]["MESSAGE"].ToString().Trim() != string.Empty)
                                    {
                                        sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToString().Trim().ToUpper() + " wrote :\r\n\r\n<HTML><HEAD></HEAD><BODY><BR></BODY></HTML>" + oCurrentRow[0]["MESSAGE"].ToString().Trim();
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {                
                // This runs on every exit. With the default bStripHTML of true, all tags in the
                // whole card are removed, including those written by earlier builders. The calls
                // in this file pass false, so the card keeps its HTML.
                if(sCardContent.Trim().Length > 0)
                {
                    if(bStripHTML)
                    sCardContent = StripHtml(sCardContent);
                }
                oCurrentRow = null;
                sMessage = null;
            }
        }
        /// <summary>
        /// Removes every span from "&lt;" to the next "&gt;" first. Then, in multiline mode, it
        /// drops lines that contain only whitespace. For example,
        /// "&lt;B&gt;Hi&lt;/B&gt;\r\n\r\nthere" becomes "Hi\r\nthere": the blank "\r" line and its
        /// "\n" are removed.
        /// </summary>
        private string StripHtml(string source)
        {
            string output = Regex.Replace(source, "<[^>]*>", string.Empty);
            output = System.Text.RegularExpressions.Regex.Replace(output, @"^\s*$\n", string.Empty, RegexOptions.Multiline);
            return output;   
        }
        /// <summary>
        /// Appends each CC comment (sub type 1) of the given routing as "&lt;SENT_TO
        /// upper-cased&gt; wrote (CC user) :" followed by the comment. Rows with an empty recipient
        /// or comment are skipped. A line break is appended even when no CC rows exist, but not
        /// when iFromRoutingID is below 1. Exceptions, such as oDsRouting having no tables, are
        /// swallowed.
        /// </summary>
        private void GetCCMessages(int iFromRoutingID, ref string sCardContent)
        {
            DataRow[] oCurrentRow = null;
            string sMessage = string.Empty;

            try
            {
                if (iFromRoutingID < 1) return; 
                oCurrentRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFromRoutingID + " AND ROUTE_SUB_TYPE=1");
                sCardContent = sCardContent + "\r\n";
                if (oCurrentRow != null && oCurrentRow.Length > 0)
                {
                    for (int j = 0; j < oCurrentRow.Length; j++)
                    {
                            if (oCurrentRow[j]["SENT_TO"] != null && oCurrentRow[j]["SENT_TO"].ToString().Trim() != string.Empty)
                            {
                                sMessage = string.Empty;
                                sMessage = oCurrentRow[j]["SENT_TO"].ToString().Trim();
                                if (oCurrentRow[j]["RECEIVERS_COMMENTS"] != null && oCurrentRow[j]["RECEIVERS_COMMENTS"].ToString().Trim() != string.Empty)
                                {
                                   sCardContent = sCardContent + "\r\n\r\n" + sMessage.ToUpper() + " wrote (CC user) :\r\n\r\n" + oCurrentRow[j]["RECEIVERS_COMMENTS"].ToString().Trim();
                                }
                            }
                    }
                }
            }
            catch
            {                
            }
            finally
            {
                oCurrentRow = null;
                sMessage = null;
            }
        }

        /// <summary>
        /// Creates a new nbcMaster filling splitContainer1.Panel1, with a hot-tracked header
        /// colour, the MouseUp handler and the shared tooltip controller. The controller routes
        /// hovers to ttcGrdLayout_GetActiveObjectInfo, which compares the hovered control against
        /// nbcMaster. The field must therefore hold this current instance for navbar tooltips to
        /// appear.
        /// </summary>
        private void CreateNavbar()
        {
            nbcMaster = null;
            nbcMaster = new NavBarControl();

            try
            {
                nbcMaster.Dock = DockStyle.Fill;
                nbcMaster.View = new DevExpress.XtraNavBar.ViewInfo.UltraFlatExplorerBarViewInfoRegistrator();
                nbcMaster.Appearance.GroupHeaderHotTracked.BackColor = SystemColors.GradientInactiveCaption;
                nbcMaster.Appearance.GroupHeaderHotTracked.Options.UseBackColor = true;
                nbcMaster.Parent = splitContainer1.Panel1;
                nbcMaster.MouseUp += new MouseEventHandler(nbcMaster_MouseUp);
                nbcMaster.ToolTipController = ttcGrdLayout;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }
     

        #endregion
    }
}
