/*
 * Controls the send form's ribbon and several of its event handlers. Which option and configure
 * buttons appear is driven by a cached DataSet of GROUP_NAME/BUTTON_NAME rows (oDsCache). Ticking
 * a check item maps it to a button and group through FindButtonAndGroupName, then AddRibbonItem or
 * RemoveRibbonItem edits the cache and reapplies visibility through EnableRibbonGroups or
 * visibilityFn. CacheSendUiXML writes the cache back to sendUICache.xml. The remaining handlers
 * open, list and remove attachments and linked documents, and hand checked stages to a
 * parallel-user dialog. NextStageCheckStateChanged recomputes the checked next stages, rebuilds
 * the To and Cc user tables from oDsStageUsers, and sets the subject, body editor and user
 * controls by workflow type and send option.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Utilities;
using WSecurity;
using WMsg;
using Utilities.FileManager;
using Utilities.Log.WarningTypes;
using Utilities.Log.ErrorTypes;
using Utilities.Log;
using System.Linq;
namespace Workflow
{
    public partial class frmSendObject : Form
    {
        #region UIRegion
        /// <summary>
        /// Default visibility for Ribbon Button for send object.
        /// </summary>
        private void DefaultVisibilityOfRibbon()
        {
            try
            {
                // Both groups and every configurable button start hidden. EnableRibbonGroups later
                // shows only the buttons listed in the cache, so this reset must run before it.
                this.rpgOptions.Visible = false;
                this.rpgConfigure.Visible = false;
                this.bsiProgress.Visibility= BarItemVisibility.Never;
                this.bbiUpdateSeq.Visibility = BarItemVisibility.Never;
                this.bbiClose.Visibility = BarItemVisibility.Never;
                this.bbiComplete.Visibility = BarItemVisibility.Never;
                this.bbiConfigureMail.Visibility = BarItemVisibility.Never;
                // Only the Forward send option offers the progress check item. For every other
                // option the item is hidden, matching the branch in EnableRibbonGroups that
                // refuses to show bsiProgress.
                if (eSendOption == cWorkFlow.SendOption.Forward)
                    this.rbcProgress.Visibility = BarItemVisibility.Always;
                else
                    this.rbcProgress.Visibility = BarItemVisibility.Never;

                // All check items are cleared so that afterwards they reflect only the cached
                // rows. EnableRibbonGroups ticks each item again for every button it shows.
                this.rbcProgress.Checked = false;
                this.rbcNextStageOption.Checked = false;
                this.rbcClose.Checked = false;
                this.rbcComplete.Checked = false;
                this.rbcConfigmail.Checked = false;
            }
            catch (Exception)
            {
            }
        }//End Of Function DefaultVisibilityOfRibbon

        /// <summary>
        /// Initial disable. This needs for avoiding runtime error if any other button in tool bar.
        /// </summary>
        private void initialVisibilityOfRibbonItems()
        {
            try
            {
                // Hides the same groups and buttons as DefaultVisibilityOfRibbon, but leaves the
                // check items and the progress check item's visibility as they are. Any exception
                // is discarded.
                this.rpgOptions.Visible = false;
                this.rpgConfigure.Visible = false;
                this.bsiProgress.Visibility= BarItemVisibility.Never;
                this.bbiUpdateSeq.Visibility = BarItemVisibility.Never;
                this.bbiClose.Visibility = BarItemVisibility.Never;
                this.bbiComplete.Visibility = BarItemVisibility.Never;
                this.bbiConfigureMail.Visibility = BarItemVisibility.Never;
            }
            catch (Exception)
            {

            }
        }  //End Of Function initialVisibilityOfRibbonItems

        /// <summary>
        /// Enables (or) disables ribbon group at runtime.
        /// </summary>
        /// <param name="oDr"></param>
        private void EnableRibbonGroups(ref DataRow[] oDr)
        {
            try
            {
                // Outside Forward, a group whose only cached row is bsiProgress would contain
                // nothing to show. In that case the options group and both progress items are
                // hidden, and the method returns before any button is made visible. Example: rows
                // {rpgOptions, bsiProgress} alone with a non-Forward option hide rpgOptions
                // entirely.
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    if (oDr != null && oDr.Length > 0)
                    {
                        if (oDr[0]["GROUP_NAME"].ToString().Trim() == "rpgOptions" && oDr.Length == 1 && oDr[0]["BUTTON_NAME"].ToString() == "bsiProgress")
                        {
                            this.rbcProgress.Checked = false;
                            this.rbcProgress.Visibility = BarItemVisibility.Never;
                            this.bsiProgress.Visibility= BarItemVisibility.Never;
                            this.rpgOptions.Visible = false;
                            return;
                        }
                    }
                }
                //Show group.
                switch (oDr[0]["GROUP_NAME"].ToString())
                {
                    // The group to show is taken from the first row only, so callers pass rows of
                    // a single group; visibilityFn and AddRibbonItem both select by GROUP_NAME. An
                    // empty or null array makes the first-row access throw, and the catch reports
                    // it through ShowMessage.
                    case "rpgConfigure":
                        this.rpgConfigure.Visible = true;
                        break;
                    case "rpgOptions":
                        this.rpgOptions.Visible = true;
                        break;
                }

                //Enables button.
                foreach (DataRow oRow in oDr)
                {
                    // Each row's button is made visible and its matching check item is ticked,
                    // which keeps the check items in step with the cache. Button names not listed
                    // here are ignored. This method only ever shows buttons and never hides one,
                    // except bsiProgress.
                    switch (oRow["BUTTON_NAME"].ToString())
                    {
                        case "bbiConfigureMail":
                            this.bbiConfigureMail.Visibility = BarItemVisibility.Always;
                            this.rbcConfigmail.Checked = true;
                            break;
                        case "bbiUpdateSeq":
                            this.bbiUpdateSeq.Visibility = BarItemVisibility.Always;
                            this.rbcNextStageOption.Checked = true;
                            break;
                        case "bbiClose":
                            this.bbiClose.Visibility = BarItemVisibility.Always;
                            this.rbcClose.Checked = true;
                            break;
                        case "bbiComplete":
                            this.bbiComplete.Visibility = BarItemVisibility.Always;
                            this.rbcComplete.Checked = true;
                            break;
                        case "bsiProgress":
                            // bsiProgress is shown only for Forward. With any other option, its
                            // check item is unticked and both progress items stay hidden, even
                            // though the cache lists the button.
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                this.bsiProgress.Visibility= BarItemVisibility.Always;
                                this.rbcProgress.Checked = true;
                            }
                            else
                            {
                                this.rbcProgress.Checked = false;
                                this.rbcProgress.Visibility = BarItemVisibility.Never;
                                this.bsiProgress.Visibility= BarItemVisibility.Never;
                            }
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures, including those from a missing column or an empty array, surface to
                // the user as an information box and are not rethrown.
                ShowMessage(exp.Message.ToString());
            }
        }//End Of Function EnableRibbonGroups

        /// <summary>
        /// Visibility of ribbon's group according to cache xml (or) by default visibility.
        /// </summary>
        private void visibilityFn()
        {
            DataRow[] arrRows = null;
            try
            {
                // When the cache holds rows, the ribbon is reset first and then each group is
                // applied separately. A group with no cached rows is explicitly hidden. An empty
                // or missing cache leaves only the default layout. Because of this full reset,
                // visibilityFn is the way to hide buttons again after cache rows are removed.
                if (oDsCache != null && oDsCache.Tables.Count > 0 && oDsCache.Tables[0].Rows.Count > 0)
                {
                    DefaultVisibilityOfRibbon();

                    // Example: a cache with rows (rpgOptions, bbiClose) and (rpgConfigure,
                    // bbiConfigureMail) returns one row here and one at the second Select. That
                    // shows both groups, with Close and Configure Mail visible and checked.
                    arrRows = oDsCache.Tables[0].Select("GROUP_NAME='rpgOptions'");
                    if (arrRows.Length > 0)
                    {
                        EnableRibbonGroups(ref arrRows);
                    }
                    else
                    {
                        this.rpgOptions.Visible = false;
                    }
                    arrRows = null;
                    arrRows = oDsCache.Tables[0].Select("GROUP_NAME='rpgConfigure'");
                    if (arrRows.Length > 0)
                    {
                        EnableRibbonGroups(ref arrRows);
                    }
                    else
                    {
                        this.rpgConfigure.Visible = false;
                    }
                }
                else
                {
                    // Without cached rows, the only layout is the default one, where every
                    // optional button is hidden.
                    DefaultVisibilityOfRibbon();
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message.ToString());
            }
        }//End Of Function visibilityFn

        /// <summary>
        /// CheckBox's vent.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomizeSendRibbonItems(object sender, ItemClickEventArgs e)
        {
            // Handles clicks on the customisation check items. The cast assumes the clicked item
            // is a BarCheckItem. Its current Checked state decides whether the matching button is
            // added to the cache or removed from it.
            string sName = e.Item.Name.ToString();
            string sGName = string.Empty;
            string sBtnnName = string.Empty;
            // For an item name not known to FindButtonAndGroupName, the button and group names
            // stay empty. The add or remove then works on empty names.
            FindButtonAndGroupName(ref sName, ref sGName, ref sBtnnName);
            if (((BarCheckItem)e.Item).Checked)
            {
                // A ticked item adds a cache row and shows its button at once.
                AddRibbonItem(ref sBtnnName, ref sGName);
            }
            else
            {
                // An unticked item deletes its cache rows and rebuilds the whole ribbon layout.
                RemoveRibbonItem(sBtnnName, sGName);
            }
        }//End Of Function

        /// <summary>
        /// Finds button and group name.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sGName"></param>
        /// <param name="sBtnnName"></param>
        private void FindButtonAndGroupName(ref string sName, ref string sGName, ref string sBtnnName)
        {
            try
            {
                // Fixed mapping from check item to button and group. Four items belong to
                // rpgOptions and one, rbcConfigmail, to rpgConfigure. An unlisted name leaves both
                // output strings unchanged.
                switch (sName)
                {

                    case "rbcClose":
                        sBtnnName = "bbiClose";
                        sGName = "rpgOptions";
                        break;
                    case "rbcComplete":
                        sBtnnName = "bbiComplete";
                        sGName = "rpgOptions";
                        break;
                    case "rbcNextStageOption":
                        sBtnnName = "bbiUpdateSeq";
                        sGName = "rpgOptions";
                        break;
                    case "rbcProgress":
                        sBtnnName = "bsiProgress";
                        sGName = "rpgOptions";
                        break;
                    case "rbcConfigmail":
                        sBtnnName = "bbiConfigureMail";
                        sGName = "rpgConfigure";
                        break;
                }
            }
            catch (Exception)
            {
            }
        }//End Of Function FindButtonAndGroupName

        /// <summary>
        /// Adds ribbon's item.
        /// </summary>
        /// <param name="sButtonName"></param>
        /// <param name="sGroupName"></param>
        private void AddRibbonItem(ref string sButtonName, ref string sGroupName)
        {
            try
            {
                // No duplicate check is made here. Re-adding an already cached button appends
                // another row, and RemoveRibbonItem later deletes every row with that button name.
                DataRow NewRow = oDsCache.Tables["Tblcache"].NewRow();
                NewRow["BUTTON_NAME"] = sButtonName;
                NewRow["GROUP_NAME"] = sGroupName;

                oDsCache.Tables["Tblcache"].Rows.Add(NewRow);
                // Committing the change marks every row as unchanged before the group's rows are
                // selected and later written to XML.
                oDsCache.AcceptChanges();

                // All rows of the group, including the new one, are reapplied. No reset is done
                // first, so buttons that were already visible stay visible and the new one is
                // added.
                DataRow[] oDr = oDsCache.Tables["Tblcache"].Select("GROUP_NAME='" + sGroupName + "'");
                if (oDr.Length > 0)
                {
                    EnableRibbonGroups(ref oDr);
                }
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message.ToString());
            }
        }//End Of Function AddRibbonItem

        /// <summary>
        /// Removes ribbon item.
        /// </summary>
        /// <param name="sButtonName"></param>
        /// <param name="sGroupName"></param>
        private void RemoveRibbonItem(string sButtonName, string sGroupName)
        {
            DataRow[] oDr = null;
            try
            {
                // Removal runs only when the cache has rows. Otherwise nothing happens and no
                // error is shown, since exceptions here are discarded.
                if (oDsCache != null && oDsCache.Tables.Count > 0 && oDsCache.Tables[0].Rows.Count > 0)
                {
                    // Every row for the button is matched regardless of group, which also clears
                    // duplicates added by AddRibbonItem.
                    oDr = oDsCache.Tables[0].Select("BUTTON_NAME='" + sButtonName + "'");
                    foreach (DataRow dr in oDr)
                    {
                        // Select returns a separate array, so deleting rows from the table while
                        // looping over that array does not disturb the loop.
                        oDsCache.Tables[0].Rows.Remove(dr);
                    }
                    oDsCache.AcceptChanges();
                    // A full rebuild is needed because EnableRibbonGroups can only show buttons.
                    // Example: removing the last rpgOptions row makes the next Select return
                    // nothing, so visibilityFn hides that group.
                    visibilityFn();
                }
            }
            catch (Exception)
            {
            }
        }//End Of Function RemoveRibbonItem

        /// <summary>
        /// Cache rinnon xml.
        /// </summary>
        private void CacheSendUiXML()
        {
            try
            {
                // The cache is written back only when sendUICache.xml already exists in the
                // application folder. If the file is absent, nothing is created. An existing file
                // is deleted and rewritten from the whole DataSet, and any I/O error is discarded.
                if (File.Exists(Path.Combine(oTools.ApplicationPath + @"\", @"sendUICache.xml")))
                {
                    if (oDsCache != null && oDsCache.Tables.Count > 0)
                    {
                        File.Delete(Path.Combine(oTools.ApplicationPath + @"\", @"sendUICache.xml"));
                        oDsCache.WriteXml(Path.Combine(oTools.ApplicationPath + @"\", @"sendUICache.xml"));
                    }
                }
            }
            catch (Exception)
            {
            }
        }//End Of Function CacheSendUiXML
        #endregion UIRegion
        #region CommonFunction
        /// <summary>
        /// Show message box, with current ApplicationName. 
        /// </summary>
        /// <param name="sMessage"></param>
        private void ShowMessage(string sMessage)
        {
            // Used by the ribbon methods to report caught exceptions, with the application name as
            // the caption and an information icon.
            MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }//End Of Function ShowMessage
        #endregion CommonFunction
        #region Event
        ////<summary>
        ////Show ribbon group in quick access taoolbar when right click in ribbon
        ////</summary>
        private void ShowQuickAccesToolbar()
        {
            try
            {
                // Turns on the toolbar customise item and shows the two bar items.
                // HideQuickAccesToolbar reverses exactly these three settings.
                this.rcMain.ShowToolbarCustomizeItem = true;
                this.barStaticItem1.Visibility = BarItemVisibility.Always;
                this.barSubItem1.Visibility = BarItemVisibility.Always;
            }
            catch
            { }
        }//End Of function ShowQuickAccesToolbar

        ////<summary>
        ////Hide ribbon group in quick access taoolbar when right click in ribbon
        ////</summary>
        private void HideQuickAccesToolbar()
        {
            try
            {
                this.rcMain.ShowToolbarCustomizeItem = false;
                this.barStaticItem1.Visibility = BarItemVisibility.Never;
                this.barSubItem1.Visibility = BarItemVisibility.Never;
            }
            catch
            { }
        }//End Of function HideQuickAccesToolabr

        private void btnBypas_Click(object sender, EventArgs e)
        {
            try
            {
                // Delegates stage selection; any exception it raises is discarded without a
                // message.
                SelectStageFromWorkFlow();
            }
            catch (Exception )
            { }
        }

        private void lklChoosefrmWF_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The next-stage popup is closed before the stage is chosen from the workflow.
                // Planned dates are then set from that choice.
                this.popupCntrNextStages.HidePopup();
                SelectStageFromWorkFlow();
                PlannedDateSetting();
            }
            catch (Exception)
            { }
        }

        private void rpiChk_State_Click(object sender, EventArgs e)
        {
            try
            {
                // The check-state logic runs on click, and its own errors are logged inside
                // NextStageCheckStateChanged.
                NextStageCheckStateChanged();
            }
            catch (Exception )
            { }
        }

        private void bbiLinkDocument_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Argument 0 is used for linking. The current stage user's attachments are then
                // reloaded so the new link appears in the list.
                AddLinkRefer(0);
                GetAllAttachmentOfCurrentStageUser();
            }
            catch (Exception )
            { }
        }

        private void bbiReferDocument_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passes 1 where the link button passes 0.
            AddLinkRefer(1);
        }

        private void bbiTaskDtls_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Task details reuse the context-menu show-details handler with a fresh EventArgs.
                this.tsmShowDetails_Click(sender, new EventArgs());              
            }
            catch (Exception )
            { }
            
        }

        private void bbiDocumentDtls_ItemClick(object sender, ItemClickEventArgs e)
        {
            int iresult = -1;
            int iDownloadDocId = -1;
            string[] arrQuery = new string[1];
            string sErrMessage = string.Empty;
            DataSet ods = new DataSet();
            try
            {
                // Documents show their details directly. Tasks query the documents linked to the
                // task: exactly one match is opened, while zero or several open a selection
                // dialog. Other object types do nothing.
                if (sObjectType == "DOC")
                {
                    this.tsmShowDetails_Click(sender, new EventArgs()); 
                    
                }
                else if (sObjectType == "TSK")
                {
                    // Labels LINK_TYPE 0 and 1 as link or refer text and keeps only rows for this
                    // task with OBJECT_TYPE 0. The task id is concatenated into the query text.
                    arrQuery[0] = "*,SELECT IDOC_ID,DI.DOC_NO,ORIGINAL_F_NAME,DOC_DESCRIPTION,CASE WO.LINK_TYPE WHEN 0 THEN 'Link Document' WHEN 1 THEN 'Refer Document' END AS 'LINK_TYPE' FROM DOC_INFO DI " +
                                    " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DI.FILE_ID " +
                                    " INNER JOIN WBS_OBJECTS WO ON DI.IDOC_ID=WO.OBJECT_ID " +
                                    " WHERE  WO.TASK_ID=" + iObjectId + " and WO.OBJECT_TYPE=0";
                    iresult = oTools.GetData(oTools.Native, arrQuery, ref ods, ref sErrMessage);
                    // Example: a task with three linked documents fails the single-row test and
                    // opens frmSelectLinkReferDoc; a task with one opens that document.
                    if (ods != null && ods.Tables.Count > 0 && ods.Tables[0].Rows.Count > 0 && ods.Tables[0].Rows.Count == 1)
                    {
                        int.TryParse(ods.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iDownloadDocId);
                        if (iDownloadDocId != -1)
                        {
                            iresult = -1;
                            iresult = oTools.oIShowObj.Show(iDownloadDocId, ref sErr);
                        }
                    }
                    else
                    {
                        // The dialog gets the task id and mode 1, and its caption comes from the
                        // message catalogue.
                        frmSelectLinkReferDoc frm = new frmSelectLinkReferDoc(ref oTools, iObjectId, 1);
                        frm.Text = MsgManager.GetCaptions("M_8502");
                        frm.ShowDialog();
                    }
                } 
            }
            catch (Exception )
            { }
        }

        private void lklMultiStageResource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DataRow[] arrNextStages = null;
            DataSet dsSelectedstages = new DataSet();
            try
            {
                this.popupCntrNextStages.HidePopup();
                // With no next-stage rows the handler simply returns. If rows exist but none is
                // checked, a catalogue message is thrown and shown as a warning.
                if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0)
                {
                    arrNextStages = oDtDropDownNextsatges.Select("CHK_STATE=1");
                    if (arrNextStages == null || arrNextStages.Length < 1)
                        throw new Exception(MsgManager.GetCaptions("M_8503"));
                    // Merging the checked rows into the empty DataSet gives the dialog its own
                    // table of just the selected stages.
                    dsSelectedstages.Merge(arrNextStages);
                    dsSelectedstages.AcceptChanges();
                }
                else
                    return;

                // The dialog receives the current To and Cc tables, the stage users and the
                // routing context. Once it closes, its To and Cc tables replace the form's.
                frmParallelStageUsers oForm = new frmParallelStageUsers(ref oTools);
                oForm.ToUser = oDtToUser;
                oForm.CcUser = oDtCcUser;
                oForm.NextStages = dsSelectedstages;
                oForm.eWFType = this.eWFType;
                oForm.iObjectId = this.iObjectId;
                oForm.sObjectType = this.sObjectType;
                oForm.oDsWSDetails = this.oDsWSDetails;
                oForm.WFTeamId = this.iWorkflowTeamId;
                oForm.RunID = this.iRunId;
                oForm.RoutingID = this.iRoutingId;
                oForm.oDsStageUsers = this.oDsStageUsers;
                oForm.SendOption = eSendOption;
                oForm.ShowDialog();

                oDtToUser = oForm.ToUser;
                oDtCcUser = oForm.CcUser;
                oForm.Dispose();

                // Each text box is emptied before its Fill call rebuilds it from the returned
                // table.
                this.txtToUser.Text = string.Empty;
                FillToUser(oDtToUser);

                this.txtCcUser.Text = string.Empty;
                FillCcUser(oDtCcUser);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                arrNextStages = null;
                dsSelectedstages = null;
            }
        }

        private void popupCntrNextStages_Enter(object sender, EventArgs e)
        {
            try
            {
                // The multi-stage link is shown only when more than one candidate stage has
                // LINK_TYPE 0. Example: two such rows show the link, one row hides it.
                if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0 && oDtDropDownNextsatges.Select("LINK_TYPE=0").Length > 1)
                    this.lklMultiStageResource.Visible = true;
                else
                    this.lklMultiStageResource.Visible = false;
            }
            catch (Exception exp)
            {
                ShowMessage(exp.Message.ToString());
            }
            finally
            {
            }
        }

        private void lklReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Resets the next-stage choice; any exception is discarded.
                ResetNextStage();
            }
            catch
            { }
        }

        private void cmnuRemoveAttachments_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The three tests amount to requiring a non-empty grid with exactly one selected row.
            // Example: two selected rows cancel the menu.
            if ((this.gvAttachments.RowCount == 0) || (this.gvAttachments.SelectedRowsCount == 0) || (this.gvAttachments.SelectedRowsCount != 1))
                e.Cancel = true;
        }

        private void grdAttachMents_Leave(object sender, EventArgs e)
        {
            // Focused-row highlighting is off while the grid lacks focus and back on after a
            // click.
            gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = false;
        }

        private void grdAttachMents_Click(object sender, EventArgs e)
        {
            // When the To or Cc flag is set and its text box is empty, RunningTextToCcUser is
            // called with 1,0 for To and 0,1 for Cc, before the attachment grid takes over.
            if (bCheckToUser && this.txtToUser.Text.Equals(string.Empty))
                RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && this.txtCcUser.Text.Equals(string.Empty))
                RunningTextToCcUser(false, 0, 1);
            gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = true;
        }

        private void grdAttachMents_DoubleClick(object sender, EventArgs e)
        {
            int iDocId = -1;
            int LinkObjectId = -1;
            int iAssociationType = -1;
            int iresult = -1;
            string sErrMessage = string.Empty;
            DataRow dr = null;

            try
            {
                if (bCheckToUser && this.txtToUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 1, 0);
                if (bCheckCc && this.txtCcUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 0, 1);
                // Only a single selected attachment is opened; otherwise the double-click does
                // nothing.
                if ((this.gvAttachments.RowCount == 0) || (this.gvAttachments.SelectedRowsCount == 0) || (this.gvAttachments.SelectedRowsCount != 1))
                    return;

                dr = gvAttachments.GetDataRow(gvAttachments.FocusedRowHandle);

                // The row's attachment is opened only when the current attachments set holds rows.
                if (dr != null && oDsCurAttachments != null && oDsCurAttachments.Tables.Count > 0 && oDsCurAttachments.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(dr["DOC_ID_ASSO"].ToString().Trim(), out iDocId);
                    int.TryParse(dr["LINK_OBJECT_ID"].ToString().Trim(), out LinkObjectId);
                    // A blank or non-numeric ASSOCIATION_TYPE parses to 0 and takes the lookup
                    // branch below.
                    int.TryParse(dr["ASSOCIATION_TYPE"].ToString().Trim(), out iAssociationType);
                    // Types 12 and 13 are opened through the link object id alone.
                    if (iAssociationType == 12 || iAssociationType == 13)
                    {
                        iresult = oTools.oIShowObj.View(LinkObjectId, ref sErrMessage, -1, -1);
                    }
                    else if (iAssociationType == 0)
                    {
                        string[] arrQuery = new string[1];
                        DataSet ods = new DataSet();
                        // For type 0 the document is looked up first among associated documents,
                        // then among referred documents. Each found case uses its own viewer call.
                        arrQuery[0] = "*,SELECT * FROM DOC_INFO_ASSO WHERE DOC_ID_ASSO =" + iDocId;
                        iresult = oTools.GetData(oTools.Native, arrQuery, ref ods, ref sErrMessage);
                        if (ods != null && ods.Tables.Count > 0 && ods.Tables[0].Rows.Count > 0)
                        {
                            iresult = oTools.oIShowObj.ViewAssociatedDocument(LinkObjectId, iDocId, iAssociationType, false, ref sErrMessage);
                        }
                        else
                        {
                            ods = new DataSet();
                            arrQuery[0] = "*,SELECT * FROM DOC_REF_DOC WHERE IDOC_ID  =" + iDocId;
                            iresult = oTools.GetData(oTools.Native, arrQuery, ref ods, ref sErrMessage);
                            if (ods != null && ods.Tables.Count > 0 && ods.Tables[0].Rows.Count > 0)
                            {
                                iresult = oTools.oIShowObj.View(iDocId, ref sErrMessage, -1, -1);
                            }
                        }
                    }
                    else
                    {
                        iresult = oTools.oIShowObj.ViewAssociatedDocument(LinkObjectId, iDocId, iAssociationType, false, ref sErrMessage);
                    }

                    // Every viewer or query result other than 1 is raised with its error text and
                    // shown as a warning. If neither lookup finds the document, the second query's
                    // result decides.
                    if (iresult != 1)
                        throw new Exception(sErrMessage);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Deletes the selected row's link from GUI
        /// </summary>
        private void tsmRemoveAttachments_Click(object sender, EventArgs e)
        {
            DataRow dr = null;
            int iAssoId = -1;
            try
            {
                // Same single-selection rule as the context menu's Opening handler.
                if ((this.gvAttachments.RowCount == 0) || (this.gvAttachments.SelectedRowsCount == 0) || (this.gvAttachments.SelectedRowsCount != 1))
                    return;

                dr = gvAttachments.GetDataRow(gvAttachments.FocusedRowHandle);

                // Rows with an empty DOC_ID_ASSO are ignored.
                if (dr != null && dr["DOC_ID_ASSO"].ToString().Trim() != string.Empty)
                {
                    int iAssociationType = 0;
                    int.TryParse(dr["ASSOCIATION_TYPE"].ToString(), out iAssociationType);
                    // Association types 12 and 13 are never removed here; each shows its own
                    // catalogue warning instead.
                    if (iAssociationType == 12)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_1973"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (iAssociationType == 13)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_1938"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        int iDocId = 0;
                        int.TryParse(dr["DOC_ID_ASSO"].ToString().Trim(), out iDocId);
                        iAssoId = oTools.ConvertToInt(dr["ASSO_ID"].ToString().Trim());
                        // bRemoveAttachment is true while RemoveAttachment runs and is reset once
                        // it returns.
                        bRemoveAttachment = true;
                        RemoveAttachment(iDocId,iAssoId);
                        bRemoveAttachment = false;
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally { }
        }

        /// <summary>
        /// Next stage grid's check state's value changes.
        /// </summary>
        private void NextStageCheckStateChanged()
        {
            try
            {
                // With a single candidate stage, or in conditional mode, only one choice is
                // possible, so the popup closes at once.
                if (oDtDropDownNextsatges.Rows.Count == 1 || iConditionalStage == 1)
                {
                    this.popupCntrNextStages.HidePopup();
                }
                // Posting the editor pushes the grid's pending check edit into
                // oDtDropDownNextsatges before CHK_STATE is read.
                this.gvNExtstages.PostEditor();
                bool bResult = false;
                string sFilterStageIds = string.Empty;
                this.txtNextStagecontainer.Text = string.Empty;
                // The focused row handle is used directly as the row index into
                // oDtDropDownNextsatges. A negative handle, meaning no data row, ends the method
                // after the container text has been cleared.
                int iFocusedRowHandle = gvNExtstages.FocusedRowHandle;
                if (iFocusedRowHandle < 0)
                    return;

                // bResult records the state read here, and the focused row is then set to the
                // opposite value below.
                if (oDtDropDownNextsatges.Rows[iFocusedRowHandle]["CHK_STATE"].ToString() == "1")
                {
                    bResult = true;
                }

                //Conditional stage1 to stage3 uncheck any one in between stage1 && stage3.
                if (iConditionalStage == 1)
                {
                    // In conditional mode every row is cleared first, so at most the focused row
                    // ends checked. Example: A is checked and the focused row B reads 0, so A
                    // becomes 0 and B becomes 1. If B reads 1, all rows end at 0.
                    DataRow[] arrRow = oDtDropDownNextsatges.Select();
                    foreach (DataRow row in arrRow)
                    {
                        row["CHK_STATE"] = "0";
                    }
                }

                if (!bResult)
                {
                    this.txtCcUser.Enabled = true;
                    this.txtToUser.Enabled = true;
                    oDtDropDownNextsatges.Rows[iFocusedRowHandle]["CHK_STATE"] = "1";
                    sNextStage = oDtDropDownNextsatges.Rows[iFocusedRowHandle]["STAGE_NAME"].ToString();
                    sFilterStageIds = oDtDropDownNextsatges.Rows[iFocusedRowHandle]["STAGE_ID"].ToString().Trim();
                    // int.Parse throws on a non-numeric STAGE_ID, which lands in the catch and is
                    // logged.
                    iSelectedStageId = int.Parse(sFilterStageIds);
                    iNextStageId = iSelectedStageId;
                }
                else
                {
                    oDtDropDownNextsatges.Rows[iFocusedRowHandle]["CHK_STATE"] = "0";
                    // After unchecking, the first remaining checked row becomes the selected and
                    // next stage, or both become -1 when none is left.
                    DataRow[] arrSelNextstage = oDtDropDownNextsatges.Select("CHK_STATE=1");
                    if (arrSelNextstage != null && arrSelNextstage.Length > 0)
                    {
                        iSelectedStageId = oTools.ConvertToInt(arrSelNextstage[0]["STAGE_ID"].ToString());
                        iNextStageId = iSelectedStageId;
                    }
                    else
                    {
                        iSelectedStageId = -1;
                        iNextStageId = -1;
                    }
                }

                // The aggregate state is rebuilt from all checked rows. Example: stages 4 "Review"
                // and 7 "Approve" give a count of 2, ids "4,7", names "Review,Approve" and
                // container "Review;Approve;". The subject becomes "Finished <current stage> do
                // Review,Approve".
                iParallelStageSelCount = 0;
                sFilterStageIds = string.Empty;
                this.txtNextStagecontainer.Text = string.Empty;
                sNextStageName = string.Empty;
                oDtDropDownNextsatges.AcceptChanges();
                DataRow[] arrRows = oDtDropDownNextsatges.Select("CHK_STATE=1");

                foreach (DataRow row in arrRows)
                {
                    iParallelStageSelCount++;
                    sFilterStageIds = sFilterStageIds + row["STAGE_ID"].ToString() + ",";
                    sNextStageName = sNextStageName + row["STAGE_NAME"].ToString() + ",";
                    this.txtNextStagecontainer.Text = this.txtNextStagecontainer.Text + row["STAGE_NAME"].ToString() + ";";
                    
                }
                // Only the trailing comma is removed. The container text keeps its trailing
                // semicolon.
                if (sFilterStageIds.Contains(","))
                    sFilterStageIds = sFilterStageIds.Remove(sFilterStageIds.LastIndexOf(','));

                // The subject is rewritten only when at least one stage is checked.
                if (sNextStageName.Contains(","))
                {
                    sNextStageName = sNextStageName.Remove(sNextStageName.LastIndexOf(','));
                    this.txtSubject.Text = "Finished " + sCurrentStageName + " do " + sNextStageName;
                }
                oDtDropDownNextsatges.AcceptChanges();
                this.grdNextStageOpions.RefreshDataSource();
                int iCountCheck = 0;

                #region User Grid

                if (sFilterStageIds.Length > 0)
                {
                    this.btnToUser.Enabled = true;
                    this.btnCcUser.Enabled = true;
                    iCountCheck = iParallelStageSelCount;
                    // To users are the stage users with CC_USER 0 and ROW_STATUS other than 'D'
                    // for the checked stages. ToTable copies the filtered view into a new table,
                    // and that copy becomes oDtToUser.
                    oDsStageUsers.Tables[0].DefaultView.RowFilter = " ROW_STATUS <> 'D' AND CC_USER=0 AND STAGE_ID IN (" + sFilterStageIds.ToString() + ")";
                    DataView view = new DataView(oDsStageUsers.Tables[0].DefaultView.ToTable());
                    oDtToUser = null;
                    oDtToUser = view.ToTable();
                    this.txtToUser.Text = string.Empty;
                    FillToUser(oDtToUser);

                    oDtCcUser = null;
                    // The same filter with CC_USER 1 builds the Cc table. It also leaves the
                    // shared DefaultView filtered on these Cc rows after the method ends.
                    oDsStageUsers.Tables[0].DefaultView.RowFilter = " ROW_STATUS <> 'D' AND CC_USER=1 AND STAGE_ID IN (" + sFilterStageIds.ToString() + ")";
                    view = new DataView(oDsStageUsers.Tables[0].DefaultView.ToTable());
                    oDtCcUser = view.ToTable();
                    this.txtCcUser.Text = string.Empty;
                    FillCcUser(oDtCcUser);
                }
                else
                {
                    this.txtToUser.Text = string.Empty;
                    this.txtCcUser.Text = string.Empty;
                }
                // The rules below apply only when exactly one stage is checked. For a guided send
                // that is not Forward, a CheckReassignSecurity result of 1 lets the user edit To
                // and Cc. Any other result locks and disables both.
                if (iCountCheck == 1)
                {
                    iParallelStageSelCount = iCountCheck;
                    if (this.eWFType == cWorkFlow.WorkflowType.SendGuided && this.eSendOption != cWorkFlow.SendOption.Forward && iParallelStageSelCount == 1)
                    {
                        if (CheckReassignSecurity(ref sErr) == 1)
                        {
                            this.btnSend.Enabled = true;
                            this.btnCcUser.Enabled = true;
                            this.txtCcUser.ReadOnly = false;
                            this.txtToUser.ReadOnly = false;
                        }
                        else
                        {
                            this.btnToUser.Enabled = false;
                            this.btnCcUser.Enabled = false;
                            this.txtToUser.ReadOnly = true;
                            this.txtCcUser.ReadOnly = true;
                            this.txtToUser.Enabled = false;
                            this.txtCcUser.Enabled = false;
                        }
                    }

                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        // Nucleus messages are fetched only for a workflow team id above 1,
                        // outside Forward. The next stage comes from iSelectedStageId, or from the
                        // first checked row when that is -1.
                        if (iWorkflowTeamId > 1)
                        {
                            string sNucleusMsg = string.Empty;
                            int iNextStage = -1;
                            if (iSelectedStageId == -1)
                            {
                                if (arrRows != null && arrRows.Length > 0 && arrRows[0]["STAGE_ID"] != null && arrRows[0]["STAGE_ID"].ToString().Trim() != string.Empty)
                                    int.TryParse(arrRows[0]["STAGE_ID"].ToString().Trim(), out iNextStage);
                            }
                            else
                            {
                                iNextStage = iSelectedStageId;
                            }

                            GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iNextStage, iObjectId, this.sObjectType, ref sNucleusMsg);
                        }
                    }
                }
                #endregion User Grid
                // No stage checked: with several candidates, and a Tag holding the empty string
                // while the text is empty, the container shows the catalogue placeholder in grey
                // italic. The placeholder is also stored in Tag so it is not applied twice, and
                // the stale subject and body are cleared.
                if (iCountCheck == 0)
                {
                    if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 1)
                    {
                        if (txtNextStagecontainer.Tag != null && txtNextStagecontainer.Tag == (object)string.Empty && txtNextStagecontainer.Text == string.Empty)
                        {
                            txtNextStagecontainer.Font = new Font("Tahoma", 8F, FontStyle.Italic);
                            txtNextStagecontainer.ForeColor = Color.Gray;
                            txtNextStagecontainer.Text = MsgManager.GetCaptions("M_8250");
                            txtNextStagecontainer.Tag = MsgManager.GetCaptions("M_8250");
                            txtSubject.Text = string.Empty; //Previous check box value is not empty
                            lambEditor.DocumentText = string.Empty; //Email body submitting with previous stage name.
                        }
                    }
                    if (iParallelStageSelCount > 1)
                    {
                        txtSubject.Text = string.Empty;
                        lambEditor.DocumentText = string.Empty;
                    }
                }
                else
                {
                    // At least one stage checked: the container returns to regular black text and
                    // Tag is reset to the empty string, which re-arms the placeholder. Several
                    // stages clear and disable the body editor, while exactly one re-enables it.
                    txtNextStagecontainer.Font = new Font("Tahoma", 8F, FontStyle.Regular);
                    txtNextStagecontainer.ForeColor = Color.Black;
                    txtNextStagecontainer.Tag = string.Empty;
                    if (iParallelStageSelCount > 1)
                    {
                        lambEditor.DocumentText = string.Empty;
                        lambEditor.Enabled = false;
                    }
                    if (iParallelStageSelCount == 1)
                    {
                        lambEditor.Enabled = true;
                    }
                }
                //this is neccessary to avoid duplicate email action for Send3.
                if (this.eWFType == cWorkFlow.WorkflowType.SendGuided && this.eSendOption != cWorkFlow.SendOption.Forward && eSendOption != cWorkFlow.SendOption.Recall
                    && (iParallelStageSelCount > 1 || iParallelStageSelCount < 1))
                {
                    // For guided sends other than Forward and Recall, zero or several checked
                    // stages lock the To and Cc pickers and text boxes. Only exactly one checked
                    // stage keeps the editing granted above.
                    this.btnToUser.Enabled = false;
                    this.btnCcUser.Enabled = false;
                    this.txtToUser.ReadOnly = true;
                    this.txtCcUser.ReadOnly = true;
                }
            }
            catch (Exception exp)
            {
                // Errors are written through oTools.ErrorLog with the method and form names. A
                // failure of the logging itself is discarded, so the handler never shows an error
                // box.
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "NextStageCheckStateChanged", this.Name," Document"); 
                }
                catch 
                {
                }
            }
            finally
            {
            }
        }

           
        #endregion Event

    }//End Of Class frmSendObject {}
}//End Of namespace Workflow {}
