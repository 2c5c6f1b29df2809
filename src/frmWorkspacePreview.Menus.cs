using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using Shared;

namespace Workflow
{
    public partial class frmWorkspacePreview : System.Windows.Forms.Form
    {
        #region Events

        private void gvRecentActions_DoubleClick(object sender, EventArgs e)
        {
            int iLogId = -1;

            string[] sParam = new string[1];

            DataSet dsOperations = new DataSet();

            int iOperationType = -1;
            int iObjectId = -1;

            int iBaseTransId = -1;
            int iOperationId = -1;
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataRow oRow = gvRecentActions.GetDataRow(gvRecentActions.FocusedRowHandle);
                if (oRow == null) { return; }

                iOperationType = Convert.ToInt32(oRow["OPERATION_TYPE"].ToString());

                if (oRow["OBJECT_ID"].ToString() != string.Empty)
                {
                    iObjectId = Convert.ToInt32(oRow["OBJECT_ID"].ToString());
                }

                switch ((Enumerators.LogOperations)iOperationType)
                {
                    case Enumerators.LogOperations.TASKBINDER_ADD_POST:
                    case Enumerators.LogOperations.TASKBINDER_ASSIGN:
                    case Enumerators.LogOperations.TASKBINDER_WORK_ASSIGN:
                        break;
                    case Enumerators.LogOperations.TASKBINDER_ADD_ATTACH:
                    case Enumerators.LogOperations.TASKBINDER_REPLACE_ATTACH:
                    case Enumerators.LogOperations.TASKBINDER_ADD_CORP_LINK:
                    case Enumerators.LogOperations.TASKBINDER_DELETE_CORP_LINK:
                    case Enumerators.LogOperations.TASKBINDER_MARK_MAIN_ATTACHMENT:
                    case Enumerators.LogOperations.TASKBINDER_DELETE_ATTACH:
                        break;
                    case Enumerators.LogOperations.TASKBINDER_TRANSMIT_DOCUMENT:
                    case Enumerators.LogOperations.IDOC_VIEW_TRANSMITTAL:
                        iLogId = iObjectId;
                        oTools.Show_Transmittal(iLogId, Enumerators.Objects.Transmittal);
                        break;
                    case Enumerators.LogOperations.TASKBINDER_DELETE_TRANSMITTAL:
                        if (sObjType == "DOC")
                        {
                            iLogId = iObjectId;
                            oTools.Show_Transmittal(iLogId, Enumerators.Objects.Transmittal);
                        }
                        else
                        {
                            return;
                        }
                        break;
                    case Enumerators.LogOperations.TASKBINDER_EDIT:
                        break;
                    case Enumerators.LogOperations.TASKBINDER_TASK_MOVE:
                       break;
                    case Enumerators.LogOperations.TASKBINDER_TEMPLATE_UPDATE:
                        break;
                    case Enumerators.LogOperations.TASKBINDER_TEMPLATE_PROPS_UPDATE:
                        break;
                }

                if (iLogId != -1)
                { return; }

                if (sObjType == "DOC")
                {
                    if (iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_ATTACH ||
                        iOperationType == (int)Enumerators.LogOperations.TASKBINDER_REPLACE_ATTACH ||
                        iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_CORP_LINK ||
                        iOperationType == (int)Enumerators.LogOperations.TASKBINDER_DELETE_CORP_LINK ||
                        iOperationType == (int)Enumerators.LogOperations.TASKBINDER_MARK_MAIN_ATTACHMENT ||
                        iOperationType == (int)Enumerators.LogOperations.TASKBINDER_DELETE_ATTACH)
                    {
                        showAttacmentWindow = true;
                    }
                    else
                    {
                        showAttacmentWindow = false;
                    }
                    
                    showDetails();
                }
                else if (sObjType == "TSK")
                {
                    iLogId = Convert.ToInt32(oRow["OBJECT_ID"].ToString());
                    sParam[0] = "*,SELECT OPERATION_ID,OPERATION_TYPE,OBJECT_TYPE FROM OPERATION_LOG WHERE OBJECT_ID=" + iLogId + "";

                    oTools.GetData(oTools.Native, sParam, ref dsOperations, ref sErr);

                    if (dsOperations != null && dsOperations.Tables.Count > 0 && dsOperations.Tables[0].Rows.Count > 0)
                    {
                        if (Convert.ToInt32(dsOperations.Tables[0].Rows[0]["OBJECT_TYPE"].ToString()) == (int)Enumerators.Objects.Transmittal)
                        {
                            oTools.Show_Transmittal(iLogId, Enumerators.Objects.Transmittal);
                            return;
                        }
                        else
                        {
                            if (iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_POST ||
                                iOperationType == (int)Enumerators.LogOperations.TASKBINDER_EDIT ||
                                iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ASSIGN ||
                                iOperationType == (int)Enumerators.LogOperations.TASKBINDER_WORK_ASSIGN)
                            {
                                if (Convert.ToInt32(dsOperations.Tables[0].Rows[0]["OBJECT_TYPE"].ToString()) == (int)Enumerators.Objects.Task)
                                {
                                    DataRow[] foundRows = dsOperations.Tables[0].Select("OPERATION_TYPE=" + iOperationType + "");

                                    if (foundRows.Length > 0)
                                    {
                                        if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                                        {
                                            string sRetVal = string.Empty;
                                            CommonSearch oSearch = new CommonSearch(ref oTools);
                                            oSearch.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.LogDetails, oDsWFRouting, ref sRetVal);
                                        }
                                    }
                                }
                            }
                            else if (iOperationType == (int)Enumerators.LogOperations.TASKBINDER_RESPOND)
                            {
                                int iReplyId = -1;
                                int iRelatedObj = (int)Enumerators.Objects.Task;
                                int.TryParse(oRow["RELATED_OBJ_ID"].ToString(), out iReplyId);
                                int.TryParse(oRow["RELATED_OBJ_TYPE"].ToString(), out iRelatedObj);

                                if (iRelatedObj == (int)Enumerators.Objects.Task)
                                {
                                    oTools.Show_TaskDetails(iReplyId);
                                    return;
                                }
                                else if (iRelatedObj == (int)Enumerators.Objects.Idoc)
                                {
                                    oTools.ShowDocDetails(iReplyId);
                                    return;
                                }
                                else if (iRelatedObj == (int)Enumerators.Objects.Part)
                                {
                                    oTools.ShowPartDetails(iReplyId);
                                    return;
                                }
                                else if (iRelatedObj == (int)Enumerators.Objects.Style)
                                {
                                    return;                                    
                                }
                            }
                            else if (iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_DOC ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_CHECKIN_DOC ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_CHECKOUT_DOC ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_MOVE_DOC)
                            {
                                if (iLogId > 0) oTools.ShowDocDetails(iLogId);
                                return;
                            }
                            else if (iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_ATTACH ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_REPLACE_ATTACH ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_ADD_CORP_LINK ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_DELETE_CORP_LINK ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_MARK_MAIN_ATTACHMENT ||
                                     iOperationType == (int)Enumerators.LogOperations.TASKBINDER_DELETE_ATTACH)
                            {
                                oTools.bShowAttachments = true;
                                
                                int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iBaseTransId);
                                int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iOperationId);

                                ShowDocDetails(iLogId, iBaseTransId, iOperationId);
                            }
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workspace");
                }
                catch { }
            }
            finally
            {
                oTools.bShowAttachments = false;
            }
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = new DataSet();

                ds.Tables.Add("Table1");
                ds.Tables[0].Columns.Add("ASK_BEFORE_PREVIEW", typeof(int));

                DataRow dr = ds.Tables[0].NewRow();
                if (chkPreservePreview.Checked) { dr["ASK_BEFORE_PREVIEW"] = 1; }
                else { dr["ASK_BEFORE_PREVIEW"] = 0; }

                ds.Tables[0].Rows.Add(dr);
                ds.AcceptChanges();

                ds.WriteXml(sCachePreviewFile, XmlWriteMode.WriteSchema);

                OpenFile(-1);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        private void tsmReplace_Click(object sender, EventArgs e)
        {
            documentReplace();
            ClearSelection();
        }

        private void tsmCopyOut_Click(object sender, EventArgs e)
        {
            CopyOut();
            ClearSelection();
        }

        private void tsmShowDetails_Click(object sender, EventArgs e)
        {
            ShowDetails();
            ClearSelection();
        }

        private void tsmCheckIn_Click(object sender, EventArgs e)
        {
            CheckIn();
            ClearSelection();
        }

        private void tsmCheckOut1_Click(object sender, EventArgs e)
        {
            CheckOut();
            ClearSelection();
        }

        private void tsmForward_Click(object sender, EventArgs e)
        {
            if (evtShowWorkflow != null) evtShowWorkflow((int)Enumerators.Workflow.Forward);
        }

        private void tsmSend_Click(object sender, EventArgs e)
        {
            if (evtShowWorkflow != null) evtShowWorkflow((int)Enumerators.Workflow.Send);
        }

        private void grdAttachMents_MouseClick(object sender, MouseEventArgs e)
        {
            iSelectedGrid = 0;
            bEnabledForSingleItem = false;
            ActivateOnSelection();
        }

        private void ActivateOnSelection()
        {
            DataRow oRow = null;
            string sName = string.Empty;

            DataSet dsCache = new DataSet();

            int iOpenFlag = 1;
            int iDocBrand = -1;
            int iWrenchDoc = -1;
            int iCmdType = -1;
            int iObjId = -1;
            int iRevNo = -1;

            DataSet dsCorrList = null;

            string sProp = string.Empty;
             DataSet dsRevInfo = null;  
            try
            {
                gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = true;

                if (GetRowGrdAttachments (ref oRow) !=1 ) return;

                if (oRow != null)
                {
                    int.TryParse(oRow["DOC_BRAND"].ToString(), out iDocBrand);
                    int.TryParse(oRow["WRENCH_DOC"].ToString(), out iWrenchDoc);
                    int.TryParse(oRow["LINK_TYPE"].ToString(), out iCmdType);
                    int.TryParse(oRow["IDOC_ID"].ToString(), out iObjId);
                    int.TryParse(oRow["INT_REV_NO"].ToString(), out iRevNo);

                    if (iDocBrand == 2 && iWrenchDoc == 1)
                    {
                        tsmAddReply.Enabled = true;
                    }
                    else if (iDocBrand != 2)
                    {
                        tsmAddReply.Enabled = false;
                    }
                    
                    if (iWrenchDoc == 1)
                    {
                        tsmCreateTransmittal.Enabled = true;
                    }
                    else if (iWrenchDoc == 0)
                    {
                        tsmCreateTransmittal.Enabled = false;
                    }
                }

                SetAttchPrwOrCrdVisible(true);
                EnableDisableButtons();

                if (File.Exists(sCachePreviewFile))
                {
                    dsCache.ReadXml(sCachePreviewFile);
                    if (dsCache != null && dsCache.Tables.Count > 0 && dsCache.Tables[0].Rows.Count > 0)
                    {
                        iOpenFlag = Convert.ToInt32(dsCache.Tables[0].Rows[0]["ASK_BEFORE_PREVIEW"].ToString());

                        if (iOpenFlag == 0)
                        {
                            OpenFile(-1);
                            chkPreservePreview.Checked = false;
                        }
                        else
                        {
                            for (int i = 0; i < PanelPreviewButton.Controls.Count; i++)
                            {
                                if (PanelPreviewButton.Controls[i] != null)
                                {
                                    if (PanelPreviewButton.Controls[i].Name.ToString() == "frmPreviewAutoVue" ||
                                        PanelPreviewButton.Controls[i].Name.ToString() == "frmPreviewJvue" ||
                                        PanelPreviewButton.Controls[i].Name.ToString() == "frmPDFViewer")
                                    {
                                        PanelPreviewButton.Controls.RemoveAt(i); break;
                                    }
                                }
                            }
                        }                                
                    }
                }

                if (iCmdType == (int)Enumerators.LinkType.Correspondence)
                {
                    xtlCorrespondance.Nodes.Clear(); ;
                    Nucleus_GateWay.cDocument oDocument = new Nucleus_GateWay.cDocument(ref oTools);
                    dsCorrList = new DataSet();
                    if (oDocument.GetCorrespondenceHierarchy(iObjId, ref dsCorrList, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        throw new Exception(sErr);
                    }

                    if (dsCorrList != null && dsCorrList.Tables.Count > 0)
                    {
                        string sCorrIds = string.Empty;
                        DataRow[] foundRows = null;

                        for (int i = 0; i < dsCorrList.Tables[0].Rows.Count; i++)
                        {
                            if (oTools.ConvertToInt(dsCorrList.Tables[0].Rows[i]["PARENT_CORR_ID"].ToString()) > 0)
                            {
                                foundRows = dsCorrList.Tables[0].Select("CORR_ID=" + dsCorrList.Tables[0].Rows[i]["PARENT_CORR_ID"].ToString());
                                if (foundRows == null || foundRows.Length == 0)
                                {
                                    if (sCorrIds.Length > 0) sCorrIds += ",";
                                    sCorrIds += dsCorrList.Tables[0].Rows[i]["PARENT_CORR_ID"].ToString();
                                }
                            }
                        }

                        if (sCorrIds.Trim().Length > 0)
                        {
                            foundRows = dsCorrList.Tables[0].Select("PARENT_CORR_ID in (" + sCorrIds + ")");
                            if (foundRows != null && foundRows.Length > 0)
                            {
                                for (int i = 0; i < foundRows.Length; i++)
                                {
                                    dsCorrList.Tables[0].Rows.Remove(foundRows[i]);
                                }
                                dsCorrList.Tables[0].AcceptChanges();
                            }
                        }

                        dsCorrList.Tables[0].PrimaryKey = new DataColumn[2] { dsCorrList.Tables[0].Columns["CORR_ID"], dsCorrList.Tables[0].Columns["GROUP_CORR_ID"] };
                        dsCorrList.AcceptChanges();

                        if (!dsCorrList.Tables[0].Columns.Contains("DOC_BRAND"))
                        {
                            dsCorrList.Tables[0].Columns.Add("DOC_BRAND", typeof(int));
                        }

                        if (!dsCorrList.Tables[0].Columns.Contains("LINK_TYPE"))
                        {
                            dsCorrList.Tables[0].Columns.Add("LINK_TYPE", typeof(int));
                        }

                        if (!dsCorrList.Tables[0].Columns.Contains("WRENCH_DOC"))
                        {
                            dsCorrList.Tables[0].Columns.Add("WRENCH_DOC", typeof(int));
                        }

                        foreach (DataRow dr in dsCorrList.Tables[0].Rows)
                        {
                            dr["DOC_BRAND"] = 2;
                            dr["LINK_TYPE"] = (int)Enumerators.LinkType.Correspondence;
                            dr["WRENCH_DOC"] = 1;
                        }

                        dsCorrList.AcceptChanges();
                        GenerateCorrspondenceTreeList(dsCorrList);
                    }
                }
                else
                {
                    xtlCorrespondance.DataSource = null;
                    oRow = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                dsCache = null; oRow = null; sName = null;
            }
        }

        private void grdAttachMents_Leave(object sender, EventArgs e)
        {
            gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = false;
        }

        private void lblMessage_Click(object sender, EventArgs e)
        {
            SetAttchPrwOrCrdVisible(false);
        }

        #endregion

        #region Methods

        public void SetAttchPrwOrCrdVisible(bool bVisible)
        {
            try
            {
                lblMessage.ForeColor = Color.Black;

                if (bVisible)
                {
                    PanelPreviewButton.Visible = true;
                    PanelPreviewButton.BringToFront();

                    chkPreservePreview.Checked = true;
                    nbcMaster.Visible = false;

                    if (sObjType == "TSK" || sObjType == "DOC")
                    {
                        tsmCommentingOptions.Enabled = true;
                    }

                    tsmSend.Enabled = false;
                    tsmForward.Enabled = false;
                    if (tsmiLink != null) tsmiLink.Enabled = false;
                    if (tsmiRefer != null) tsmiRefer.Enabled = false;
                    tsmAttachItemGrp.Enabled = false;

                    SetVisibilityOfMenu(bVisible);

                    menuStrip2.Visible = true;
                    tsmCheckOut1.Enabled = true;
                    tsmCheckIn.Enabled = true;
                    tsmReplace.Enabled = true;
                    tsmCopyOut.Enabled = true;
                    tsmShowDetails.Enabled = true;
                    tsmViewDocs.Enabled = true;

                    lblMessage.Enabled = true;
                    lblMessage.BorderStyle = BorderStyle.None;
                    lblMessage.BackColor = Color.Transparent;
                }
                else
                {
                    lblMessage.BackColor = SystemColors.Control;
                    lblMessage.BorderStyle = BorderStyle.Fixed3D;

                    gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = false;
                    PanelPreviewButton.Visible = false;
                    nbcMaster.Visible = true;
                    nbcMaster.BringToFront();

                    tsmCheckOut1.Enabled = false;
                    tsmCheckIn.Enabled = false;
                    tsmReplace.Enabled = false;
                    tsmCopyOut.Enabled = false;
                    tsmShowDetails.Enabled = false;
                    tsmViewDocs.Enabled = false;           

                    SetVisibilityOfMenu(bVisible);                            
                }                
            }
            catch { }
        }

        private void SetVisibilityOfMenu(bool bVisible)
        {
            try
            {
                if (iCalledFrom == "SENTiTEMS" || sObjType == "DCR" || sObjType == "DCN")
                {
                    menuStrip2.Visible = false;
                }
                else if (sObjType == "PRT" || sObjType == "BOM")
                {
                    menuStrip2.Visible = true;
                    tsmSend.Enabled = true;
                    tsmForward.Enabled = true;
                    if (tsmiLink != null) tsmiLink.Enabled = false;
                    if (tsmiRefer != null) tsmiRefer.Enabled = false;
                    tsmAttachItemGrp.Enabled = false;
                }
                else if (sObjType == "TSK" || sObjType == "DOC")
                {
                    menuStrip2.Visible = true;
                    tsmSend.Enabled = true;
                    tsmAttachItemGrp.Enabled = true;
                    tsmForward.Enabled = true;

                    switch (sObjType)
                    {
                        case ("TSK"):
                            if (tsmiLink != null) tsmiLink.Enabled = false;
                            if (tsmiRefer != null) tsmiRefer.Enabled = false;
                            break;

                        case ("DOC"):
                            if (tsmiLink != null) tsmiLink.Enabled = false;
                            if (tsmiRefer != null) tsmiRefer.Enabled = false;

                            if (iCalledFrom == "MYDOC")
                            {
                                tsmForward.Enabled = false;
                                tsmAttachItemGrp.Enabled = false;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            catch { }
        }

        private void gvLayoutView_CustomCardCaptionImage(object sender, DevExpress.XtraGrid.Views.Layout.Events.LayoutViewCardCaptionImageEventArgs e)
        {
            try
            {
            }
            catch
            {
            }
        }
              
        private void gvLayoutView_CustomDrawCardCaption(object sender, DevExpress.XtraGrid.Views.Layout.Events.LayoutViewCustomDrawCardCaptionEventArgs e)
        {
            try
            {
                Rectangle oRect = e.Info.ButtonBounds;
                oRect.X = 5;
                oRect.Size = imgAttach.Images[0].Size;
                (e).Graphics.DrawImage(imgAttach.Images[0], oRect);

                oRect = e.CaptionBounds;
                oRect.X = 20;

                string text = e.CardCaption.ToString();
                e.CardCaption = string.Empty;
                e.Appearance.DrawString(e.Cache, text, oRect);
            }
            catch
            {
            }
        }

        private void lblExpandGridPane_Click(object sender, EventArgs e)
        {
            try
            {
                if (iRChangesorWF == 2)
                {
                    if (grdRecentActions.Visible)
                    {
                        grdRecentActions.Visible = false;
                        SetExpandPane(true);

                    }
                    else
                    {
                        grdRecentActions.Visible = true;
                        SetExpandPane(false);
                    }
                }
                else if (iRChangesorWF == 1)
                {
                    if (afWFPreview.Visible || pnlWorkflowPreview.Visible)
                    {
                        afWFPreview.Visible = false;
                        pnlWorkflowPreview.Visible = false;
                        SetExpandPane(true);

                    }
                    else
                    {
                        afWFPreview.Visible = true;
                        pnlWorkflowPreview.Visible = true;
                        SetExpandPane(false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void SetExpandPane(bool bVisible)
        {
            if (bVisible)
            {
                lblExpandGridPane.Image = Properties.Resources.UpArrow;
                splitContainer1.Panel2Collapsed = true;
                lblRecentChanges.Enabled = false;
                lblWorkflowPreview.Enabled = false;
            }
            else
            {
                lblExpandGridPane.Image = Properties.Resources.DownArrow;
                splitContainer1.Panel2Collapsed = false;
                if (!splitContainer1.Panel2Collapsed)
                {
                    if (iRChangesorWF == 1)
                        WorkflowPreviewClick();
                    else
                        ShowRecentDetails(iObjId, sObjType, ref sErr);
                }
            }
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        private void splitContainer1_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            if (!lblRecentChanges.Enabled && !lblWorkflowPreview.Enabled)
                e.Cancel = true;
        }

        private void lblWorkflowPreview_Click(object sender, EventArgs e)
        {
            WorkflowPreviewClick();
        }

        private void WorkflowPreviewClick()
        {
            iRChangesorWF = (int)Enumerators.WorkFlowOrRecentChanges.WorkFlow;
            int iRoutingId = -1;
            string sRoutingType = string.Empty;
            DataSet dsRouting = new DataSet();

            try
            {
                if (oWFPreview == null) oWFPreview = new cWorkFlow(ref afWFPreview, ref oTools);

                SetWFPrOrRCVisible(true);

                if (iCalledFrom == "SENTiTEMS" || iCalledFrom == "MYDOC")
                {
                    if (GetObjectRoutingHistory(ref iRoutingId, ref sRoutingType, ref sErr) != 1) throw new ApplicationException(sErr);
                    oWFPreview.GetTeamId(iRoutingId, sRoutingType, ref iTeamId, ref sErr);
                }
                else
                {
                    iRoutingId = iObjId;
                    sRoutingType = sObjType;
                    oWFPreview.GetTeamId(iRoutingId, sRoutingType, ref iTeamId, ref sErr);
                }

                afWFPreview.Items.Clear();

                if (isGuided == (int)Enumerators.GuidedorManulaWF.Guide)
                {
                    lblManualWF.Visible = false;
                    if (ShowWFPreview(iRoutingId, sRoutingType) != 1)
                    {
                        lblManualWF.Visible = true;
                        lblManualWF.BringToFront();
                        lblManualWF.Text = "Cannot Load Workflow.";
                    }
                    else
                    {

                    }
                }
                else if (isGuided == (int)Enumerators.GuidedorManulaWF.Manual)
                {
                    if (GetObjectRoutingHistory(iRoutingId, sRoutingType, ref dsRouting, ref sErr) != 1)
                        DisplayErrorMsg();

                    if (dsRouting == null || dsRouting.Tables.Count <= 0 || dsRouting.Tables[0].Rows.Count <= 0)
                        DisplayErrorMsg();                    

                    cSendObjects oSobj = new cSendObjects(ref oTools);
                    oSobj.DrawRoutingHistory(afWFPreview, dsRouting);
                    afWFPreview.Show();
                }
                else
                    DisplayErrorMsg();
            }
            catch { }
            finally
            {
            }

        }

        private void ztZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                object ZoomValue = ztZoom.Value;
                ZoomAddFlow(ZoomValue);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ztZoom_ValueChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        public void ZoomAddFlow(object ZoomValue)
        {
            try
            {
                if (afWFPreview != null)
                {
                    if (ZoomValue != null)
                    {
                        float z = (float)(Convert.ToDecimal(ZoomValue) / Convert.ToDecimal(100));
                        Lassalle.Flow.Zoom zm = new Lassalle.Flow.Zoom(z, z);
                        afWFPreview.Zoom = zm;
                    }
                    afWFPreview.Refresh();
                    oTools.WFZoomLevel = Convert.ToInt32(ZoomValue);
                }
            }
            catch
            {
            }
        }

        public void SetZoomTrackBar(int iValue)
        {
            try
            {
                if (ztZoom != null)
                {
                    ztZoom.Value = iValue;
                }
            }
            catch
            {
            }
        }

        private int ShowWFPreview(int iObj, string sType)
        {
            int iRetVal = -1;
            string sErr = "";
            string sGuidedSQL = "";
            int iCompletedStClr, iCurrentStClr, iDefaultStClr;
            DataSet dsPath = new DataSet();

            if (iTeamId < 1)
            {
                return iRetVal;
            }

            try
            {
                if (oWFPreview == null) oWFPreview = new cWorkFlow(ref afWFPreview, ref oTools);
                iRetVal = oWFPreview.ShowRunTime(iObj, sType, ref oDtRunUsers, ref oDtColors, ref sErr);

                if (iRetVal != 1)
                {
                    throw new Exception(sErr);
                }

                iCompletedStClr = Convert.ToInt32(oDtColors.Rows[0]["COMPLETED_STAGE_FILLCOLOR"].ToString().Trim());
                iCurrentStClr = Convert.ToInt32(oDtColors.Rows[0]["CURRENT_STAGE_FILLCOLOR"].ToString().Trim());
                iDefaultStClr = Convert.ToInt32(oDtColors.Rows[0]["DEFAULT_STAGE_FILLCOLOR"].ToString().Trim());

                lblGuidedCompletdImg.BackColor = ColorTranslator.FromOle(iCompletedStClr);
                lblGuidedCurrImage.BackColor = ColorTranslator.FromOle(iCurrentStClr);
                lblGuidedUnProcesdImage.BackColor = ColorTranslator.FromOle(iDefaultStClr);
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                    oTools.Msg();
                }
                catch { }
            }
            return iRetVal;

        }


        #endregion

        #region Recent Changes Methods

        private void lblRecentChanges_Click(object sender, EventArgs e)
        {
            ShowRecentDetails(iObjId, sObjType, ref sErr);
        }

        private void SetWFPrOrRCVisible(bool bVisible)
        {
            try
            {
                lblManualWF.Visible = false;
                if (bVisible)
                {
                    grdRecentActions.Visible = false;
                    lblRecentChanges.Enabled = true;
                    lblRecentChanges.ForeColor = SystemColors.ControlText;
                    lblWorkflowPreview.Enabled = false;

                    pnlRCWF.Visible = true;
                    afWFPreview.Parent = pnlRCWF;
                    pnlWorkflowPreview.Parent = pnlRCWF;
                    pnlRCWF.Dock = DockStyle.Fill;

                    pnlWorkflowPreview.Visible = true;
                    pnlWorkflowPreview.Dock = DockStyle.Bottom;

                    afWFPreview.Visible = true;
                    afWFPreview.Dock = DockStyle.Fill;
                }
                else
                {
                    lblRecentChanges.Enabled = false;
                    lblWorkflowPreview.Enabled = true;
                    lblWorkflowPreview.ForeColor = SystemColors.ControlText;
                    pnlRCWF.Visible = false;
                    afWFPreview.Visible = false;
                    pnlWorkflowPreview.Visible = false;

                    grdRecentActions.Visible = true;

                    if (gbLegends.Visible) gbLegends.Visible = false;
                }
            }
            catch { }
        }

        private int GetTaskRecentChanges(ref string sError)
        {
            int iRetVal = -1;
            string[] sParam = new string[1];
            DataSet ds = new DataSet();
            try
            {
                sError = string.Empty;

                sParam[0] = "*,SELECT DISTINCT " +
                            " OL.LOG_TIME,UM.USER_NAME,OL.DESCRIPTION,OL.OBJECT_ID,OL.OBJECT_TYPE,OL.OPERATION_TYPE " +
                            ",OL.RELATED_OBJ_ID,OL.RELATED_OBJ_TYPE " +
                            "FROM OPERATION_LOG OL INNER JOIN USER_MSTR UM ON OL.LOGIN_NAME=UM.LOGIN_NAME " +
                            "WHERE OL.OBJECT_TYPE=1 AND OL.OBJECT_ID=" + iObjId + " " +
                            " AND OL.OPERATION_TYPE NOT IN (" + (int)Enumerators.LogOperations.TASKBINDER_RESPOND + ") AND OL.DESCRIPTION<>'TASK UPDATED' " +
                            "UNION ALL " +
                            "SELECT DISTINCT  OL.LOG_TIME,UM.USER_NAME ,OL.DESCRIPTION,OL.OBJECT_ID,OL.OBJECT_TYPE,OL.OPERATION_TYPE " +
                            ",OL.RELATED_OBJ_ID,OL.RELATED_OBJ_TYPE " +
                            " FROM OPERATION_LOG OL INNER JOIN USER_MSTR UM ON OL.LOGIN_NAME=UM.LOGIN_NAME " +
                            " WHERE OL.OBJECT_TYPE=0 AND OL.OBJECT_ID IN" +
                            "(SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID=" + iObjId + " AND OBJECT_TYPE=0 )" +
                            " and OL.OPERATION_TYPE IN (" + (int)Enumerators.LogOperations.TASKBINDER_ADD_DOC + "," + (int)Enumerators.LogOperations.TASKBINDER_CHECKIN_DOC + "," +
                            (int)Enumerators.LogOperations.TASKBINDER_CHECKOUT_DOC + "," + (int)Enumerators.LogOperations.TASKBINDER_TRANSMIT_DOCUMENT + "," + (int)Enumerators.LogOperations.TASKBINDER_DELETE_TRANSMITTAL + "," +
                            (int)Enumerators.LogOperations.TASKBINDER_ADD_ATTACH + "," + (int)Enumerators.LogOperations.TASKBINDER_REPLACE_ATTACH + "," + (int)Enumerators.LogOperations.TASKBINDER_ADD_CORP_LINK + "," +
                            (int)Enumerators.LogOperations.TASKBINDER_MARK_MAIN_ATTACHMENT + "," + (int)Enumerators.LogOperations.TASKBINDER_DELETE_CORP_LINK + "," + (int)Enumerators.LogOperations.TASKBINDER_DELETE_ATTACH + ")" +
                            " UNION ALL " +
                            "SELECT DISTINCT " +
                            " OL.LOG_TIME,UM.USER_NAME,OL.DESCRIPTION +' - ' + TM.TRANS_REF_NO,OBJECT_ID,OBJECT_TYPE,OPERATION_TYPE" +
                            ",RELATED_OBJ_ID,OL.RELATED_OBJ_TYPE " +
                            "FROM DOC_INFO DI " +
                            " INNER JOIN TRANS_DOC_DET TD ON TD.IDOC_ID = DI.IDOC_ID " +
                            "INNER JOIN TRANSMITTAL_MST TM ON TM.TRANS_ID = TD.TRANS_ID " +
                            "INNER JOIN OPERATION_LOG OL ON OL.OBJECT_TYPE =13  " +
                            "AND OL.OBJECT_ID = TM.TRANS_ID " +
                            "INNER JOIN USER_MSTR UM ON OL.LOGIN_NAME=UM.LOGIN_NAME " +
                            "WHERE DI.IDOC_ID in " +
                            " (select OBJECT_ID from WBS_OBJECTS where TASK_ID= " + iObjId + ") " +
                            "ORDER BY LOG_TIME DESC";

                if (oTools.GetData(oTools.Native, sParam, ref ds, ref sError) < 0)
                    throw new Exception(sError);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    grdRecentActions.DataSource = ds.Tables[0].DefaultView;
                    grdRecentActions.RefreshDataSource();
                }
                else
                {
                    grdRecentActions.DataSource = null;
                }

                SetRecentGRdProp();
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                iRetVal = -1; sError = ex.Message.ToString();
            }
            return iRetVal;
        }

        #endregion
    }
}
