/*
 * Drives the views menu and log switching of the send-object form, plus the toolbar actions of its
 * workflow preview. GetView reads the current login's saved views from ROUTING_VIEWS and turns
 * them into menu items whose Tag and Id carry the FILE_ID. Clicking one loads it into the
 * log-details form and records the id in iActiveLogFileId or iOldLogFileId, depending on CallFrom;
 * -2 stands for the default view. The chosen entry is shown by setting its ImageIndex to imgIndex.
 * Clear_Cust_Views or ClearAllViews removes that image, and SetViewImage puts it back from a
 * stored id. LogViewCaching writes the log status, both file ids and sViewId to an XML file at
 * sViewCache, and LoadFromCache reads it back to reselect the same log and view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Workflow
{
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        /// <summary>
        /// This event handler is called whenever the default view has to be set for transmission log and finished processed log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiSaveViews_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // When the log form already exists, the view is saved and the menu is rebuilt.
                // Then the item whose Tag matches sViewId, the view last picked in Get_Resultview
                // or read from the cache, gets the selection image again, because GetView replaces
                // the custom items with new ones.
                if (ofLogDetails != null)
                {
                    ofLogDetails.SaveView();
                    GetView();
                    // Tag is trimmed before the comparison, so a Tag of "12 " still matches an
                    // sViewId of "12". sViewId itself is not trimmed, and when it is null or blank
                    // no item is marked.
                    for (int i = 0; i < bbiViews.LinksPersistInfo.Count; i++)
                    {
                        if (bbiViews.LinksPersistInfo[i] != null && bbiViews.LinksPersistInfo[i].Item != null &&
                            bbiViews.LinksPersistInfo[i].Item.Tag != null && bbiViews.LinksPersistInfo[i].Item.Tag.ToString() != string.Empty)
                            if (sViewId != null && sViewId.ToString().Trim() != string.Empty)
                            {
                                if (bbiViews.LinksPersistInfo[i].Item.Tag.ToString().Trim() == sViewId)
                                {
                                    bbiViews.LinksPersistInfo[i].Item.ImageIndex = imgIndex;
                                }
                            }
                    }
                }
                else
                {
                    // On first use the log form is created and given the run context before
                    // saving. The menu is rebuilt, but no item is marked in this branch.
                    ofLogDetails = new frmLogDetails(ref oTools);
                    ofLogDetails.WFTeamId = iWorkflowTeamId;
                    ofLogDetails.RunID = iRunId;
                    ofLogDetails.RoutingID = iRoutingId;
                    ofLogDetails.ObjectId = iObjectId;
                    ofLogDetails.ObjectType = sObjectType;
                    ofLogDetails.SaveView();
                    GetView();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // A failure is only logged, and a failure of the logger itself is swallowed,
                    // so the click handler does not let an exception escape.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiSaveViews_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Rebuilds the custom entries of the views menu from the saved views of the current login,
        /// for the log type in ofLogDetails.CallFrom. Anything that marks a selection must run
        /// after this method, because it removes and recreates every custom item.
        /// </summary>
        private void GetView()
        {
            int iRetVal = -1;
            string _sErrDesc = "";
            string[] sSql = new string[2];
            DataSet ofData = new DataSet();

            DevExpress.XtraBars.BarButtonItem barItem = null;
            int logType = 0;
            try
            {
                if (ofLogDetails != null)
                {
                    logType = ofLogDetails.CallFrom;
                }
                else
                {
                    // With no log form yet, one is created here with only oTools and none of the
                    // run context the other handlers set. It is used just to read CallFrom and
                    // then stays in ofLogDetails for later handlers.
                    ofLogDetails = new frmLogDetails(ref oTools);
                    logType = ofLogDetails.CallFrom;
                }
                // The login name is passed through oTools.CompileSQL and placed inside N'...'
                // quotes, and logType is appended as a number. So only views stored with
                // OLD_ACTIVE equal to CallFrom are returned. The leading "*," is part of the
                // string handed to GetData.
                sSql[0] = "*,SELECT VIEW_NAME, FILE_ID FROM ROUTING_VIEWS WHERE OLD_ACTIVE=" + logType + " AND LOGIN_NAME =  N'" + oTools.CompileSQL(oTools.LoginName) + "'";

                iRetVal = oTools.GetData(oTools.Native, sSql, ref ofData, ref _sErrDesc);

                // GetData signals success with 1. Any other result becomes an exception carrying
                // _sErrDesc, which the catch below logs before the menu has been touched.
                if (iRetVal != 1) throw (new Exception(_sErrDesc));
                // With no table returned, the existing items stay as they are. With a table but no
                // rows, the custom items are removed and none are added.
                if (ofData == null || ofData.Tables.Count == 0) return;

                //*** Clearing Bar Items ***
                for (int i = 0; i < bbiViews.LinksPersistInfo.Count; i++)
                {
                    // Each link is cast to BarButtonItem, so a link of another type throws and
                    // ends the rebuild in the catch. The default-view and choose-columns entries
                    // are kept, and every other item is removed from the bar manager.
                    barItem = (DevExpress.XtraBars.BarButtonItem)(bbiViews.LinksPersistInfo[i].Item);
                    if (barItem.Name.StartsWith("tsDefaultView"))
                        continue;

                    else if (barItem.Name.StartsWith("tsmChooseColumns"))
                        continue;

                    else
                    {
                        bbiViews.Manager.Items.Remove(barItem);
                        // After a removal the index is stepped back, so the same position is
                        // checked again once the removed item's link has left the list.
                        i--;
                    }
                }
                //*** Clearing Bar Items ***

                if (ofData.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ofData.Tables[0].Rows)
                    {
                        // Each row becomes one menu item: Caption from VIEW_NAME, Tag the FILE_ID
                        // text and Id its integer value. For example, FILE_ID 15 gives Tag "15"
                        // and Id 15, which SetViewImage later matches. A non-integer FILE_ID makes
                        // Convert.ToInt32 throw before AddItem, so earlier rows stay added and
                        // that row and the rest are skipped.
                        barItem = new DevExpress.XtraBars.BarButtonItem();
                        barItem.Caption = dr["VIEW_NAME"].ToString();
                        barItem.Tag = dr["FILE_ID"].ToString();
                        barItem.Id = Convert.ToInt32(barItem.Tag.ToString());
                        bbiViews.AddItem(barItem);
                        // Clicking the item runs Get_Resultview, which loads the view whose id is
                        // in Tag.
                        barItem.ItemClick += new ItemClickEventHandler(Get_Resultview);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetView", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                sSql = null;
            }
        }


        /// <summary>
        /// This event handler is called whenever transmission log is taken with user defined columns
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmChooseColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Choosing columns puts the selection image on the default-view entry, takes it
                // off the choose-columns entry and clears it from every custom view.
                tsDefaultView.ImageIndex = imgIndex;
                tsmChooseColumns.ImageIndex = -1;

                Clear_Cust_Views();

                if (ofLogDetails != null)
                {
                    // GroupColumns gets the form's own CallFrom. No file id is recorded here, so
                    // the ids kept for the cache are unchanged.
                    ofLogDetails.GroupColumns(ofLogDetails.CallFrom);
                }
                else
                {
                    ofLogDetails = new frmLogDetails(ref oTools);
                    ofLogDetails.WFTeamId = iWorkflowTeamId;
                    ofLogDetails.RunID = iRunId;
                    ofLogDetails.RoutingID = iRoutingId;
                    ofLogDetails.ObjectId = iObjectId;
                    ofLogDetails.ObjectType = sObjectType;
                    ofLogDetails.GroupColumns(ofLogDetails.CallFrom);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tsmChooseColumns_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }

        }

        /// <summary>
        /// This event handler is called whenever the default view for transmission log and finished processed log has to be shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsDefaultView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The default entry is marked and custom entries are cleared by Clear_Cust_Views,
                // which leaves names starting with "ts" alone.
                tsDefaultView.ImageIndex = imgIndex;
                tsmChooseColumns.ImageIndex = -1;

                Clear_Cust_Views();

                if (ofLogDetails != null)
                {
                    ofLogDetails.DefaultView(ofLogDetails.CallFrom);
                    // -2 is the value SetViewImage treats as the default view. CallFrom 0 stores
                    // it in iOldLogFileId and CallFrom 1 in iActiveLogFileId; any other CallFrom
                    // records nothing.
                    if (ofLogDetails.CallFrom == 0)
                    {
                        iOldLogFileId = -2;
                    }
                    else if (ofLogDetails.CallFrom == 1)
                    {
                        iActiveLogFileId = -2;
                    }
                }
                else
                {
                    // On first use the log form is created with the run context, and the same
                    // default view and id bookkeeping follow.
                    ofLogDetails = new frmLogDetails(ref oTools);
                    ofLogDetails.WFTeamId = iWorkflowTeamId;
                    ofLogDetails.RunID = iRunId;
                    ofLogDetails.RoutingID = iRoutingId;
                    ofLogDetails.ObjectId = iObjectId;
                    ofLogDetails.ObjectType = sObjectType;
                    ofLogDetails.DefaultView(ofLogDetails.CallFrom);

                    if (ofLogDetails.CallFrom == 0)
                    {
                        iOldLogFileId = -2;
                    }
                    else if (ofLogDetails.CallFrom == 1)
                    {
                        iActiveLogFileId = -2;
                    }

                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tsDefaultView_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This event handler is called to show transmission log and finished processed log based on the view selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Resultview(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Custom entries are cleared before the clicked one is marked, so only one custom
                // view carries the image. The default entry is unmarked separately because
                // Clear_Cust_Views skips names starting with "ts".
                Clear_Cust_Views();
                e.Item.ImageIndex = imgIndex;

                tsDefaultView.ImageIndex = -1;
                // sViewId keeps the Tag text, so bbiSaveViews_ItemClick can mark this item again
                // after a rebuild and LogViewCaching can store it. A null Tag throws here, and the
                // handler ends in the catch without loading a view.
                sViewId = e.Item.Tag.ToString();
                if (ofLogDetails != null)
                {
                    // The id goes to the log form as an integer and is then parsed again into the
                    // file id for the log being shown. For example, Tag "15" with CallFrom 1 sets
                    // iActiveLogFileId to 15. A non-integer Tag makes Convert.ToInt32 throw first,
                    // so no id is stored.
                    ofLogDetails.Get_Resultview(Convert.ToInt32(e.Item.Tag));
                    if (ofLogDetails.CallFrom == 0)
                    {
                        if (e.Item.Tag != null)
                        {
                            Int32.TryParse(e.Item.Tag.ToString(), out iOldLogFileId);
                        }
                    }
                    else if (ofLogDetails.CallFrom == 1)
                    {
                        if (e.Item.Tag != null)
                        {
                            Int32.TryParse(e.Item.Tag.ToString(), out iActiveLogFileId);
                        }
                    }
                }
                else
                {
                    // On first use the log form is created with the run context, followed by the
                    // same load and id bookkeeping.
                    ofLogDetails = new frmLogDetails(ref oTools);
                    ofLogDetails.WFTeamId = iWorkflowTeamId;
                    ofLogDetails.RunID = iRunId;
                    ofLogDetails.RoutingID = iRoutingId;
                    ofLogDetails.ObjectId = iObjectId;
                    ofLogDetails.ObjectType = sObjectType;
                    ofLogDetails.Get_Resultview(Convert.ToInt32(e.Item.Tag));

                    if (ofLogDetails.CallFrom == 0)
                    {
                        if (e.Item.Tag != null)
                        {
                            Int32.TryParse(e.Item.Tag.ToString(), out iOldLogFileId);
                        }
                    }
                    else if (ofLogDetails.CallFrom == 1)
                    {
                        if (e.Item.Tag != null)
                        {
                            Int32.TryParse(e.Item.Tag.ToString(), out iActiveLogFileId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "Get_Resultview", this.Name, "Workflow");
                }
                catch { }
            }
        }


        /// <summary>
        /// This function will be called to clear the image index on the barbuttonitems
        /// </summary>
        private void Clear_Cust_Views()
        {
            DevExpress.XtraBars.BarButtonItem barItem = null;
            try
            {
                // Items whose Name starts with "ts", such as tsDefaultView and tsmChooseColumns,
                // keep their image, and all others get -1. The inner catch skips a link that is
                // not a BarButtonItem and goes on with the rest.
                for (int j = 0; j < bbiViews.LinksPersistInfo.Count; j++)
                {
                    try
                    {
                        barItem = (DevExpress.XtraBars.BarButtonItem)(bbiViews.LinksPersistInfo[j].Item);
                        if (!barItem.Name.StartsWith("ts"))
                        {
                            barItem.ImageIndex = -1;
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }


        private void rpiViewLogs_EditValueChanged(object sender, EventArgs e)
        {
            if (bIsObsolette && bIsCalledFromDocDetails)
            {
                return;
            }
        }

        /// <summary>
        /// This event handler is called whenever transmission log and finished processed log is to be shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpiViewLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sValue = string.Empty;
            try
            {
                // When the document is obsolete and the form was opened from document details, the
                // log selector is made read-only and the choice is ignored.
                if (bIsObsolette && bIsCalledFromDocDetails)
                {
                    rpiViewLogs.ReadOnly = true;
                    return;
                }
                // EditValue "1" selects the old log and "0" the active one. Any other value does
                // nothing, and a null EditValue throws and is only logged.
                sValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
                if (sValue.Equals("1"))
                {
                    if (ofLogDetails != null)
                    {
                        // The order matters. The log is switched first, ClearAllViews drops every
                        // image, including the default entry's, and GetView reloads the custom
                        // views. Only then does SetViewImage mark the id last recorded for the old
                        // log, or the default entry if that id is -2. A mark set before GetView
                        // would be lost when the custom items are replaced.
                        ofLogDetails.OldRoutingHistory();
                        ClearAllViews();
                        GetView();
                        SetViewImage(iOldLogFileId);
                    }
                    else
                    {

                        // First use creates the log form with the run context, then runs the same
                        // sequence.
                        ofLogDetails = new frmLogDetails(ref oTools);
                        ofLogDetails.WFTeamId = iWorkflowTeamId;
                        ofLogDetails.RunID = iRunId;
                        ofLogDetails.RoutingID = iRoutingId;
                        ofLogDetails.ObjectId = iObjectId;
                        ofLogDetails.ObjectType = sObjectType;
                        ofLogDetails.OldRoutingHistory();
                        ClearAllViews();
                        GetView();
                        SetViewImage(iOldLogFileId);
                    }
                }
                else if (sValue.Equals("0"))
                {
                    if (ofLogDetails != null)
                    {
                        // Same sequence for the active log, restoring iActiveLogFileId.
                        ofLogDetails.ActiveRoutingHistory();
                        ClearAllViews();
                        GetView();
                        SetViewImage(iActiveLogFileId);
                    }
                    else
                    {

                        ofLogDetails = new frmLogDetails(ref oTools);
                        ofLogDetails.WFTeamId = iWorkflowTeamId;
                        ofLogDetails.RunID = iRunId;
                        ofLogDetails.RoutingID = iRoutingId;
                        ofLogDetails.ObjectId = iObjectId;
                        ofLogDetails.ObjectType = sObjectType;
                        ofLogDetails.ActiveRoutingHistory();
                        ClearAllViews();
                        GetView();
                        SetViewImage(iActiveLogFileId);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The error is logged under the method name bbiLogOld_ItemClick.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiLogOld_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This event handler is called whenever the timelog is shown to the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTimeLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // A positive run id opens the time log for that run as a modal dialog.
                if (iRunId > 0)
                {
                    frmTimeLog oFrmLog = new frmTimeLog(ref oTools, iRunId);
                    oFrmLog.ShowDialog();
                }
                else if ((bIsObsolette || bRevokedAndNoActiveWFlow) && bIsCalledFromDocDetails)
                {
                    if (ofLogDetails != null)
                    {
                        ofLogDetails.GetOldTimeLog(bIsObsolette, bRevokedAndNoActiveWFlow, bIsCalledFromDocDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, a failure here is shown to the user in a warning box
                // before it is logged with an empty method name.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This function will store the selected view Name and status in the view cache
        /// </summary>
        private void LogViewCaching()
        {
            DataSet ofDSView = new DataSet();
            DataTable ofDtView = new DataTable("SEND_CACHE");
            DataRow ofRow = null;
            try
            {
                // Nothing is written unless the log form exists. The file holds one SEND_CACHE
                // table in a fixed two-row layout that LoadFromCache relies on. Row 0 has the tab
                // name, the log selector's name, its EditValue as STATUS and both file ids. Row 1
                // has only sViewId in CONTROL_NAME.
                if (ofLogDetails != null)
                {
                    ofDSView.Tables.Add(ofDtView);
                    ofDtView.Columns.Add("TAB_NAME", typeof(string));
                    ofDtView.Columns.Add("CONTROL_NAME", typeof(string));
                    ofDtView.Columns.Add("STATUS", typeof(int));
                    ofDtView.Columns.Add("ACTIVE_LOG_FILE_ID", typeof(int));
                    ofDtView.Columns.Add("OLD_LOG_FILE_ID", typeof(int));

                    ofRow = ofDtView.NewRow();
                    ofRow["TAB_NAME"] = rpLogDetails.Name;
                    ofRow["CONTROL_NAME"] = beiViewLog.Name.ToString();
                    ofRow["STATUS"] = beiViewLog.EditValue;
                    // Both ids are saved, so switching logs after a reload can restore each log's
                    // own selection. -2 in either means the default view.
                    ofRow["ACTIVE_LOG_FILE_ID"] = iActiveLogFileId;
                    ofRow["OLD_LOG_FILE_ID"] = iOldLogFileId;
                    ofDtView.Rows.Add(ofRow);

                    ofRow = ofDtView.NewRow();
                    ofRow["CONTROL_NAME"] = sViewId;
                    ofDtView.Rows.Add(ofRow);

                    ofDSView.AcceptChanges();
                    // WriteSchema stores the column types along with the data. There is no catch,
                    // so a write failure reaches the caller; the finally only drops the local
                    // references.
                    ofDSView.WriteXml(sViewCache, System.Data.XmlWriteMode.WriteSchema);
                }
            }
            finally
            {
                ofDtView = null;
                ofDSView = null;
            }
        }

        /// <summary>
        /// Function If the form is passed with run Id then this function will retrieve the old selected view from the cache and display it to the user
        /// </summary>
        private void LoadFromCache()
        {
            DataSet ofDSView = new DataSet();
            try
            {
                // For an obsolete or revoked document opened from document details, the cache is
                // ignored. If the log form exists, the old log is shown with the selector at 1,
                // and no view image is restored.
                if ((bIsObsolette || bRevokedAndNoActiveWFlow) && bIsCalledFromDocDetails)
                {
                    if (ofLogDetails != null)
                    {
                        ofLogDetails.OldRoutingHistory();
                        ClearAllViews();
                        GetView();
                        beiViewLog.EditValue = 1;
                    }
                }
                else if (System.IO.File.Exists(sViewCache))
                {
                    ofDSView.ReadXml(sViewCache);
                    if (ofDSView != null && ofDSView.Tables.Count > 0 && ofDSView.Tables[0].Rows.Count > 0)
                    {
                        // The cache is applied only if row 0 was written for this form's log
                        // selector, meaning CONTROL_NAME equals beiViewLog.Name, and has a STATUS.
                        // Otherwise nothing changes.
                        if (ofDSView.Tables[0].Rows[0]["CONTROL_NAME"].ToString() != string.Empty)
                        {
                            if (ofDSView.Tables[0].Rows[0]["CONTROL_NAME"].ToString().Equals(beiViewLog.Name.ToString()))
                            {
                                if (ofDSView.Tables[0].Rows[0]["STATUS"].ToString() != string.Empty)
                                {
                                    // STATUS "1" selects the old log and any other value the
                                    // active one. A non-integer STATUS throws and is only logged.
                                    beiViewLog.EditValue = Convert.ToInt32(ofDSView.Tables[0].Rows[0]["STATUS"].ToString());

                                    if (ofLogDetails != null)
                                    {
                                        if (ofDSView.Tables[0].Rows[0]["STATUS"].ToString() != "1")
                                        {
                                            ofLogDetails.ActiveRoutingHistory();
                                        }
                                        else
                                        {
                                            ofLogDetails.OldRoutingHistory();
                                        }
                                        // Row 1 holds the saved sViewId. A file with a single row
                                        // throws here, after the log has already been switched.
                                        sViewId = ofDSView.Tables[0].Rows[1]["CONTROL_NAME"].ToString();
                                        ClearAllViews();
                                        GetView();

                                        // A cache with these columns restores both ids and loads
                                        // the one for the chosen log; for example, STATUS "1" with
                                        // OLD_LOG_FILE_ID 7 calls Get_Resultview(7). If only one
                                        // of the two columns is present, reading the other throws.
                                        if (ofDSView.Tables[0].Columns.Contains("ACTIVE_LOG_FILE_ID") || ofDSView.Tables[0].Columns.Contains("OLD_LOG_FILE_ID"))
                                        {
                                            Int32.TryParse(ofDSView.Tables[0].Rows[0]["ACTIVE_LOG_FILE_ID"].ToString(), out iActiveLogFileId);
                                            Int32.TryParse(ofDSView.Tables[0].Rows[0]["OLD_LOG_FILE_ID"].ToString(), out iOldLogFileId);
                                            if (ofDSView.Tables[0].Rows[0]["STATUS"].ToString() != "1")
                                            {
                                                ofLogDetails.Get_Resultview(iActiveLogFileId);
                                            }
                                            else
                                            {
                                                ofLogDetails.Get_Resultview(iOldLogFileId);
                                            }
                                        }
                                        else
                                        {
                                            // Without those columns, the id is read from a VALUE
                                            // column into the file id for the chosen log. A
                                            // non-empty VALUE is then loaded as the view.
                                            if (ofDSView.Tables[0].Rows[0]["STATUS"].ToString() != "1")
                                            {
                                                Int32.TryParse(ofDSView.Tables[0].Rows[0]["VALUE"].ToString(), out iActiveLogFileId);
                                            }
                                            else
                                            {
                                                Int32.TryParse(ofDSView.Tables[0].Rows[0]["VALUE"].ToString(), out iOldLogFileId);
                                            }
                                            if (ofDSView.Tables[0].Rows[0]["VALUE"].ToString() != string.Empty)
                                                ofLogDetails.Get_Resultview(Convert.ToInt32(ofDSView.Tables[0].Rows[0]["VALUE"].ToString()));
                                        }
                                        // The restored id marks its entry only now, after GetView
                                        // has rebuilt the menu. An id of -2 marks the default
                                        // view.
                                        if (ofDSView.Tables[0].Rows[0]["STATUS"].ToString() != "1")
                                        {
                                            SetViewImage(iActiveLogFileId);
                                        }
                                        else
                                        {
                                            SetViewImage(iOldLogFileId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a cache file the active log is shown with the selector at 0.
                    // ofLogDetails must already exist here; if it is null, the call throws and the
                    // error is only logged.
                    beiViewLog.EditValue = 0;
                    ofLogDetails.ActiveRoutingHistory();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The error is logged under the name frmSendObject_FormClosing with the module
                    // text " Document".
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmSendObject_FormClosing", this.Name, " Document");
                }
                catch { }
            }
        }


        /// <summary>
        /// This function will clear the image index on all the bar items of the views menu.
        /// </summary>
        private void ClearAllViews()
        {
            DevExpress.XtraBars.BarButtonItem barItem = null;
            try
            {
                // Unlike Clear_Cust_Views, this unmarks every entry, including the default-view
                // and choose-columns items. It is used before a log switch, when GetView and
                // usually SetViewImage follow.
                for (int j = 0; j < bbiViews.LinksPersistInfo.Count; j++)
                {
                    try
                    {
                        barItem = (DevExpress.XtraBars.BarButtonItem)(bbiViews.LinksPersistInfo[j].Item);
                        barItem.ImageIndex = -1;
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the menu entry for a stored file id. -2 marks the default-view entry; any other
        /// value marks each item whose Id equals it, which GetView set from FILE_ID. For example,
        /// 15 marks the item built from FILE_ID 15. Nothing is cleared first, and a link that is
        /// not a BarButtonItem ends the loop through the catch.
        /// </summary>
        private void SetViewImage(int iFileId)
        {
            int iTag = 0;
            try
            {
                if (iFileId == -2)
                {
                    tsDefaultView.ImageIndex = imgIndex;
                }
                else
                {
                    DevExpress.XtraBars.BarButtonItem barItem;
                    for (int i = 0; i < bbiViews.LinksPersistInfo.Count; i++)
                    {
                        barItem = (DevExpress.XtraBars.BarButtonItem)(bbiViews.LinksPersistInfo[i].Item);
                        Int32.TryParse(barItem.Id.ToString(), out iTag);
                        if (iTag == iFileId)
                        {
                            barItem.ImageIndex = imgIndex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "SetViewImage", this.Name, " Workflow");
                }
                catch { }
            }
        }

        #region Preview flow function calls ************************

        /// <summary>
        /// function is to enabled or disabled the Legends for the Preview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpiViewStageLegends_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The preview form is created on first use with the run context and WSDetails from
                // oDsWSDetails. The preview handlers then reuse it through ofWfPreview.
                if (ofWfPreview != null)
                {
                    ofWfPreview.ShowLegends();
                }
                else
                {
                    ofWfPreview = new frmWorklfowPreview(ref oTools);

                    ofWfPreview.WFTeamId = iWorkflowTeamId;
                    ofWfPreview.RunID = iRunId;
                    ofWfPreview.RoutingID = iRoutingId;
                    ofWfPreview.ObjectId = iObjectId;
                    ofWfPreview.ObjectType = sObjectType;
                    ofWfPreview.WSDetails = oDsWSDetails;
                    ofWfPreview.ShowLegends();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "rpiViewStageLegends_CheckedChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This function is to Hide or display the name of the next stage resource, when it is in gray, under the Arrow in the preview flow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpiViewStageUser_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (ofWfPreview != null)
                {
                    // Same lazy creation, then the next-stage resource names are toggled.
                    ofWfPreview.ShowNextStageRes();
                }
                else
                {
                    ofWfPreview = new frmWorklfowPreview(ref oTools);

                    ofWfPreview.WFTeamId = iWorkflowTeamId;
                    ofWfPreview.RunID = iRunId;
                    ofWfPreview.RoutingID = iRoutingId;
                    ofWfPreview.ObjectId = iObjectId;
                    ofWfPreview.ObjectType = sObjectType;
                    ofWfPreview.WSDetails = oDsWSDetails;
                    ofWfPreview.ShowNextStageRes();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "rpiViewStageUser_CheckedChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This function is to allow user to overwrite the drawn checklist and display the checklist in the Preview flow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiCheckList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ofWfPreview != null)
                {
                    // Same lazy creation, then the checklist is redrawn in the preview.
                    ofWfPreview.UpdateCheckList();
                }
                else
                {
                    ofWfPreview = new frmWorklfowPreview(ref oTools);

                    ofWfPreview.WFTeamId = iWorkflowTeamId;
                    ofWfPreview.RunID = iRunId;
                    ofWfPreview.RoutingID = iRoutingId;
                    ofWfPreview.ObjectId = iObjectId;
                    ofWfPreview.ObjectType = sObjectType;
                    ofWfPreview.WSDetails = oDsWSDetails;
                    ofWfPreview.UpdateCheckList();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiCheckList_ItemClick", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// This function is to zoom In or Zoom Out in the Preview Flow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpiZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The raw EditValue object is passed unchanged to ZoomAddFlow through the
                // oPreviewDel delegate.
                object Value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue;
                oPreviewDel oPreview;
                if (ofWfPreview != null)
                {
                    oPreview = new oPreviewDel(ofWfPreview.ZoomAddFlow);
                    oPreview(Value);
                }
                else
                {
                    ofWfPreview = new frmWorklfowPreview(ref oTools);

                    ofWfPreview.WFTeamId = iWorkflowTeamId;
                    ofWfPreview.RunID = iRunId;
                    ofWfPreview.RoutingID = iRoutingId;
                    ofWfPreview.ObjectId = iObjectId;
                    ofWfPreview.ObjectType = sObjectType;
                    ofWfPreview.WSDetails = oDsWSDetails;
                    // A preview created here also gets HandleLoad before the zoom is applied,
                    // which the other preview handlers do not call when they create it.
                    ofWfPreview.HandleLoad();

                    oPreview = new oPreviewDel(ofWfPreview.ZoomAddFlow);
                    oPreview(Value);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "rpiZoom_ValueChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        #endregion
    }
}
