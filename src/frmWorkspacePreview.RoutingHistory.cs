/*
 * Loads the routing history and related documents for the object shown in the workspace preview
 * form, and fills the attachment grid. LoadWF is the entry point. It lays out the panes and works
 * out which object and type the history belongs to; for "SENTiTEMS" and "MYDOC" callers this goes
 * through GetObjectRoutingHistory, which may switch from a document to its task. It then reads the
 * team id and calls LoadRH. LoadRH builds the nav bar and history cards, fetches the object's
 * documents with GetObjectsDocuments, and passes them through AddMainDocsToGrid and
 * FillAttachmentGrid into grdAttachMents; for DOC and TSK objects it also picks the visible menu
 * items via WSPreviewEnableChecking. Methods share state through form fields such as oDsWFRouting,
 * oDsAttachments, iDocID, iDocRevNo and isGuided, and mostly report 1 for success and -1 for
 * failure with the error text in a ref string.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Drawing.Drawing2D;
using DevExpress.XtraNavBar;
using System.Text;
using AutoVueLib;
namespace Workflow
{
    public partial class frmWorkspacePreview :Form
    {
        #region " Private functions "
        /// <summary>
        /// Thin wrapper over cWorkFlow.GetRoutHistory: returns 1 when the history for the given
        /// object id and type lands in oDsRhFull, otherwise -1 with the reason in rsErr. A non-1
        /// status from the call is turned into an exception so that both failure paths leave their
        /// message in rsErr.
        /// </summary>
        private int GetObjectRoutingHistory(int iObjectId, string sObjectType, ref System.Data.DataSet oDsRhFull, ref string rsErr)
        {
            Workflow.cWorkFlow oWorkflow = null;
            int iReturn = -1;
            rsErr = string.Empty;

            try
            {
                oWorkflow = new cWorkFlow(ref oTools);
                if (oWorkflow.GetRoutHistory(iObjectId, sObjectType, ref oDsRhFull, ref rsErr) != 1) throw new ApplicationException(rsErr);
                iReturn = 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            finally { oWorkflow = null; }
            return iReturn;
        }
        /// <summary>
        /// Resolves which object's routing history to show and loads it into the field
        /// oDsWFRouting, reporting the chosen object through the ref parameters. It reads the form
        /// fields iObjId, sObjType and iObjRevNo rather than its ref inputs; the ref parameters act
        /// as outputs and keep their incoming values unless a history is found. It only does work
        /// when iCalledFrom is "SENTiTEMS" or "MYDOC"; for any other caller it returns -1 with an
        /// empty rsErr.
        /// </summary>
        private int GetObjectRoutingHistory(ref int iobjectID, ref string sObjectType, ref string rsErr)
        {
            Workflow.cWorkFlow oWorkflow = null;
            int iReturn = -1;
            rsErr = string.Empty;
            bool bHasWk = false;
            int iWFId = -1;
            int iHasWF = -1;


            try
            {
                oWorkflow = new cWorkFlow(ref oTools);
                if (iCalledFrom == "SENTiTEMS" || iCalledFrom=="MYDOC")
                {
                    // First try the object itself; on success the outputs point at it.
                    iHasWF = oWorkflow.GetRoutHistory(iObjId, sObjType, ref oDsWFRouting, ref rsErr);
                    if(iHasWF==1)
                    {
                        iobjectID = iObjId;
                        sObjectType = sObjType;
                    }
                    // For "MYDOC" a missing history on the document is not final: the document
                    // revision is mapped to its task and the task's history is used instead.
                    // Example: document 120 rev 3 yields TASK_ID 45, and if task 45 has a workflow
                    // the outputs become 45 and "TSK".
                    if (iHasWF != 1 && iCalledFrom == "MYDOC")
                    {
                        DataSet oDsTaskID = new DataSet();
                        Utilities.WBSPublicTools oTSKDoc = new Utilities.WBSPublicTools(ref oTools);
                        iHasWF = oTSKDoc.Get_Task_ID(iObjId, iObjRevNo, ref oDsTaskID, ref rsErr);
                        if(iHasWF != 1)
                        {
                            throw new ApplicationException(rsErr);
                        }
                        // If no task row comes back, nothing more is fetched and the check below
                        // runs on whatever the first GetRoutHistory call left in oDsWFRouting.
                        if (oDsTaskID != null && oDsTaskID.Tables.Count >0 && oDsTaskID.Tables[0].Rows.Count > 0)
                        {
                            int iTaskID = -1;
                            int iCurrntRev = -1;
                            int.TryParse(oDsTaskID.Tables[0].Rows[0]["TASK_ID"].ToString(), out iTaskID);
                            // HasWorkFlow reports the answer through bHasWk; only a -1 from the
                            // call itself is treated as an error.
                            iHasWF =  oWorkflow.HasWorkFlow(iTaskID, "TSK", ref bHasWk,ref iCurrntRev ,ref rsErr);
                            if (iHasWF == -1)
                            {
                                throw new ApplicationException(rsErr);
                            }
                            // A task without a workflow ends the method with -1 straight from the
                            // try block; the finally still runs, and rsErr holds whatever the
                            // earlier calls left in it.
                            if (!bHasWk) return -1;
                            if(oWorkflow.GetRoutHistory(iTaskID,"TSK",ref oDsWFRouting,ref rsErr)!=1) throw new ApplicationException(rsErr);
                            iobjectID = iTaskID;
                            sObjectType = "TSK";
                        }
                    }                       
                    else if (iHasWF == -1) throw new ApplicationException(rsErr);
                    // At least one routing row is required, because the team id and the filter
                    // below both read the first table.
                    if (oDsWFRouting == null || oDsWFRouting.Tables.Count <= 0 || oDsWFRouting.Tables[0].Rows.Count <= 0) throw new ApplicationException("Failed to get Sending details.");
                    // WF_TEAM_ID of the first row sets isGuided: above 1 gives 1, exactly 1 gives
                    // 0, and 0, negatives or an unparsable value (TryParse yields 0) leave
                    // isGuided as it was.
                    int.TryParse( oDsWFRouting.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iWFId);
                                        
                    if (iWFId > 1) isGuided = 1;
                    else if (iWFId == 1) isGuided = 0;
                    // Keeps only rows with STATUS 0 and OPERATION_TYPE 2. When some match,
                    // oDsWFRouting is replaced by a new DataSet holding just those rows, since
                    // Merge of a row array brings the table schema with it; when none match, the
                    // full history is kept.
                    DataRow[] dtrRoutingHistory = oDsWFRouting.Tables[0].Select("STATUS=0 AND OPERATION_TYPE=2");
                    if (dtrRoutingHistory.Length > 0)
                    {
                        oDsWFRouting = new DataSet();
                        oDsWFRouting.Merge(dtrRoutingHistory);
                    }
                    iReturn = 1;
                }
        }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            finally { oWorkflow = null; }
            return iReturn;
        }
        #endregion

        /// <summary>
        /// Prepares the preview pane and loads everything for the current object; returns 1 on
        /// success and -1 after reporting and logging any error.
        /// </summary>
        public int LoadWF()
        {
            int iReturn = -1;
            int iObjectID = -1;
            // These locals shadow the field sObjType; this.sObjType is used wherever the form's
            // own type is meant, while the locals carry the object the history was resolved to.
            string sObjType = string.Empty;
            try
            {
                // The preview workflow object is created once and reused on later calls.
                if (oWFPreview == null) oWFPreview = new cWorkFlow(ref afWFPreview, ref oTools);
                this.Width = 450;
                // The detail pane (Panel2) and its expand/collapse panel are offered only for TSK
                // and DOC objects and not for "SENTiTEMS"; otherwise Panel2 is collapsed, which
                // also decides the branch at the end of this method.
                if ((this.sObjType == "TSK" || this.sObjType == "DOC") && iCalledFrom != "SENTiTEMS")
                {
                    splitContainer1.Panel2.Show();
                    pnlExpandCollapse.Visible = true;
                }
                else
                {
                    splitContainer1.Panel2.Hide();
                    splitContainer1.Panel2Collapsed = true;
                    pnlExpandCollapse.Visible = false;
                }
                gbLegends.Visible = false;
                // For these callers the history decides the object, so for "MYDOC" the team id may
                // be read for a task rather than for the document.
                if (iCalledFrom == "SENTiTEMS" || iCalledFrom =="MYDOC")
                {
                    if (GetObjectRoutingHistory(ref iObjectID, ref sObjType, ref sErr) != 1) throw new ApplicationException(sErr);
                    oWFPreview.GetTeamId(iObjectID, sObjType, ref iTeamId, ref sErr);
                }
                else
                {
                    iObjectID = iObjId;
                    sObjType = this.sObjType;
                    oWFPreview.GetTeamId(iObjectID, sObjType, ref iTeamId, ref sErr);
                }
                           

                // GetObjectName and ShowRecentDetails still receive the form's own object, not a
                // task chosen above.
                GetObjectName(this.sObjType);
                GetSplitterDistanceWFPane();

                LoadRH();

                // Only when Panel2 is showing: iRChangesorWF equal to 1 opens the workflow
                // preview, any other value shows the recent details.
                if (!splitContainer1.Panel2Collapsed)
                {
                    if (iRChangesorWF == 1) WorkflowPreviewClick();                            
                    else ShowRecentDetails(iObjId, this.sObjType, ref sErr);
                }
                iReturn = 1;
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                // An empty message is logged but not shown. A failure while logging is swallowed
                // so the method still returns -1.
                if (Ex.Message.Length > 0) MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }

            return iReturn;
        }
        /// <summary>
        /// Brings the manual-workflow label to the front; LoadRH hides it again on each load. Any
        /// exception while doing so is ignored.
        /// </summary>
        private void DisplayErrorMsg()
        {
            try
            {
                lblManualWF.Visible = true;
                lblManualWF.BringToFront();
            }
            catch { }
        }
        /// <summary>
        /// Adds an ATTACHMENTS column to oDtStages and fills each stage row with the comma-joined
        /// file names attached to that stage in the given run, matched on ROUTING_ID. Example:
        /// files a.pdf and b.doc under the stage's ROUTING_ID give "a.pdf,b.doc". Returns 1 even
        /// when there are no attachments or no stages, leaving the table untouched then, and -1
        /// with sErr set if the query fails.
        /// </summary>
        private int GetStageAttachments(int iRunID, DataTable oDtStages, ref string sErr)
        {
            DataSet oDsAttachments = new DataSet();
            string[] sSQL = new string[1];
            int iReturn = -1;
            DataRow[] oDr = null;
            try
            {                                
                sSQL[0] = "*,SELECT DOC_ID_ASSO,FILE_INDEX.ORIGINAL_F_NAME, RUN_ID,ROUTING_ID,ROUTING_SUB_ID FROM DOC_INFO_ASSO " +
                    "INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DOC_INFO_ASSO.FILE_ID where RUN_ID=" + iRunID;
                if (oTools.GetData(oTools.Native,sSQL, ref oDsAttachments, ref sErr) != 1) throw new Exception(sErr);
                if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                {
                    if (oDtStages != null && oDtStages.Rows.Count > 0)
                    {
                        // The column is added only once, so calling this again on the same table
                        // reuses it.
                        if (!oDtStages.Columns.Contains("ATTACHMENTS"))
                        {
                            oDtStages.Columns.Add("ATTACHMENTS", typeof(string));
                            oDtStages.AcceptChanges();
                        }

                        for (int i = 0; i < oDtStages.Rows.Count; i++)
                        {
                            // A stage with an empty ROUTING_ID gets no match, because oDr is still
                            // null from the reset at the end of the previous row.
                            if (oDtStages.Rows[i]["ROUTING_ID"] != null && oDtStages.Rows[i]["ROUTING_ID"].ToString().Trim() != string.Empty )
                                oDr = oDsAttachments.Tables[0].Select("ROUTING_ID=" + oDtStages.Rows[i]["ROUTING_ID"]);
                                
                            if (oDr != null && oDr.Length > 0)
                            {
                                for (int m = 0; m < oDr.Length; m++)
                                {
                                    if(oDr[m]["ORIGINAL_F_NAME"] != null && oDr[m]["ORIGINAL_F_NAME"].ToString().Trim() != string.Empty)
                                    {
                                        // The first file name starts the list and later ones are
                                        // appended after a comma; blank names are skipped.
                                        if(m == 0) oDtStages.Rows[i]["ATTACHMENTS"] = oDr[m]["ORIGINAL_F_NAME"].ToString().Trim();
                                        else oDtStages.Rows[i]["ATTACHMENTS"] = oDtStages.Rows[i]["ATTACHMENTS"] + "," + oDr[m]["ORIGINAL_F_NAME"].ToString().Trim();
                                    }
                                }
                            }
                            // Reset so a stage without a ROUTING_ID does not inherit the previous
                            // stage's matches.
                            oDr = null;

                        }
                        // Commits the filled values so the rows are not left in a modified state.
                        oDtStages.AcceptChanges();
                    }
                }
                iReturn = 1;
            }
            catch (Exception ex)
            {
                iReturn = -1;
                sErr = ex.Message.ToString();
            }
            finally
            {
                oDsAttachments = null;
                sSQL = null;
                oDr = null;
            }
            return iReturn;
        }
        /// <summary>
        /// Builds the nav bar and routing-history cards, resets the attachment area, then loads the
        /// documents for the object type held in the field sObjType. Returns 1 on completion, 0
        /// when a DCN, DCR, PRT, BOM or caller-specific DOC object has no documents, and wraps any
        /// exception in an ApplicationException carrying only the message, which LoadWF catches and
        /// shows.
        /// </summary>
        private int  LoadRH()
        {
           
            string sErr = string.Empty;
            int iReturn = -1;
            // oDsAttachments here is the form field, which GetObjectsDocuments then replaces
            // through its ref parameter.
            oDsAttachments = new DataSet();
            int iEnableStatus = -1;
            try
            {
                
                CreateNavbar();
                FillRoutingHistoryCards();
                grdAttachMents.DataSource = null;
                splitContainer2.SplitterDistance = 200;
                lblManualWF.Visible = false;
                SetAttchPrwOrCrdVisible(false);
                // Plain DOC objects only; a DOC opened from "SENTiTEMS" or "MYDOC" falls through
                // to the last branch, which changes no menu items.
                if (sObjType == "DOC" && iCalledFrom != "SENTiTEMS" &&  iCalledFrom != "MYDOC")
                {
                    lnklRH.Visible = true;  
                    GetObjectsDocuments(Shared.Enumerators.ObjectType.DOCUMENT, ref oDsAttachments, ref sErr);
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                    // All three menu items are hidden first, and each is shown again only if its
                    // enable flag is set and WSPreviewEnableChecking returns exactly 1 for object
                    // code 3 and the item's caption.
                    tsmSend.Visible = false;
                    tsmClose.Visible = false;
                    tsmComplete.Visible = false;
                    if (bEnableSendButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(3, tsmSend.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmSend.Visible = true;
                        }
                    }
                    if (bEnableCompleteButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(3, tsmComplete.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmComplete.Visible = true;
                        }
                    }
                    if (bEnableCloseButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(3, tsmClose.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmClose.Visible = true;
                        }
                    }
                }
                else if (sObjType == "TSK")
                {
                    lnklRH.Visible = true;
                    GetObjectsDocuments(Shared.Enumerators.ObjectType.TASK, ref oDsAttachments, ref sErr);
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);                    
                    // Same visibility rules as the DOC branch, but checked against object code 2.
                    tsmSend.Visible = false;
                    tsmClose.Visible = false;
                    tsmComplete.Visible = false;
                    if (bEnableSendButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(2, tsmSend.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmSend.Visible = true;
                        }
                    }
                    if (bEnableCompleteButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(2, tsmComplete.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmComplete.Visible = true;
                        }
                    }
                    if (bEnableCloseButton)
                    {
                        iEnableStatus = WSPreviewEnableChecking(2, tsmClose.Text);
                        if (iEnableStatus == 1)
                        {
                            tsmClose.Visible = true;
                        }
                    }
                }
                else if (sObjType == "DCN")
                {
                    lnklRH.Visible = true;

                    GetObjectsDocuments(Shared.Enumerators.ObjectType.ECN, ref oDsAttachments, ref sErr);
                    // Unlike the DOC and TSK branches, an empty result returns 0 before the grid
                    // is touched, so the grid keeps the null data source set above.
                    if (oDsAttachments == null || oDsAttachments.Tables.Count <= 0 || oDsAttachments.Tables[0].Rows.Count <= 0) return 0;
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                }
                else if (sObjType == "DCR")
                {
                    lnklRH.Visible = true;

                    GetObjectsDocuments(Shared.Enumerators.ObjectType.CR, ref oDsAttachments, ref sErr);
                    if (oDsAttachments == null || oDsAttachments.Tables.Count <= 0 || oDsAttachments.Tables[0].Rows.Count <= 0) return 0;
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                }
                else if (sObjType == "PRT")
                {
                    lnklRH.Visible = true;
                    GetObjectsDocuments(Shared.Enumerators.ObjectType.PART, ref oDsAttachments, ref sErr);
                    if (oDsAttachments == null || oDsAttachments.Tables.Count <= 0 || oDsAttachments.Tables[0].Rows.Count <= 0) return 0;
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                }
                else if (sObjType == "BOM")
                {
                    lnklRH.Visible = true;
                    GetObjectsDocuments(Shared.Enumerators.ObjectType.BOM, ref oDsAttachments, ref sErr);
                    if (oDsAttachments == null || oDsAttachments.Tables.Count <= 0 || oDsAttachments.Tables[0].Rows.Count <= 0) return 0;
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                }
                else if (sObjType == "DOC" && (iCalledFrom == "SENTiTEMS" || iCalledFrom =="MYDOC"))
                {
                    lnklRH.Visible = true;
                    GetObjectsDocuments(Shared.Enumerators.ObjectType.DOCUMENT, ref oDsAttachments, ref sErr);
                    if (oDsAttachments == null || oDsAttachments.Tables.Count <= 0 || oDsAttachments.Tables[0].Rows.Count <= 0) return 0;
                    AddMainDocsToGrid(ref oDsAttachments, ref sErr);
                }
                // Any other object type loads no documents and still returns 1.
                iReturn = 1;
            }

            catch (Exception Ex)
            {
                throw new ApplicationException(Ex.Message);
            }
            finally
            {
               
            }

            return iReturn;
        }
        /// <summary>
        /// Looks up the VISIBLE setting of a menuStrip2 item on this form for the current login and
        /// the given object code. Returns the parsed VISIBLE value when a row exists (a value that
        /// does not parse gives 0), 1 when the query succeeds with no row so items default to
        /// visible, and -1 when the query fails or returns no table. Example: no saved row for
        /// tsmSend gives 1, a row with VISIBLE 0 gives 0.
        /// </summary>
        private int WSPreviewEnableChecking(int iWSPreviewObject, string sWSPreviewItem)
        {
            int iReturn = -1;
            try
            {
                string sErr = string.Empty;
                DataSet oDs = new DataSet();
                string[] sSQL = new string[1];
                int iStatus = -1;
                sSQL[0] = "*,SELECT VISIBLE " +
                                " FROM MENU_ITEM_DETAILS MID " +
                                " INNER JOIN FORM_MENU_MSTR FMM ON MID.MENU_ID = FMM .MENU_ID " +
                                " WHERE FMM.LOGIN_NAME =  N'" + oTools.CompileSQL(oTools.LoginName) + "' AND FMM.FORM_NAME = 'frmWorkspacePreview' " +
                                " AND FMM.MENU_NAME = 'menuStrip2' AND FMM.OBJECT = " + iWSPreviewObject + " AND MID.MENU_ITEM_NAME =  N'" + oTools.CompileSQL(sWSPreviewItem) + "'";

                iStatus = oTools.GetData(oTools.Native,sSQL, ref oDs, ref sErr);
                if (iStatus != 1) throw new Exception(sErr);
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDs.Tables[0].Rows[0]["VISIBLE"].ToString(), out iReturn);
                }
                else
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count == 0)
                    {
                        iReturn = 1;
                    }
                }
                return iReturn;
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown, and the -1 result keeps the item hidden.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "WSPreviewEnableChecking", this.Name, "Workflow");
                }
                catch { }
                return iReturn;
            }
        }
       
        /// <summary>
        /// Queries the documents tied to the form's object (iObjId) for the given object type into
        /// oDsAttachments, which is replaced by a fresh DataSet first. Each query yields IDOC_ID,
        /// DOC_NO, ORIGINAL_F_NAME, FILE_ICONS and related columns that AddMainDocsToGrid and
        /// FillAttachmentGrid read. Returns 1 on success and -1 after logging on failure; errors
        /// are not shown, and sErr carries any message set by GetData.
        /// </summary>
        private int GetObjectsDocuments(Shared.Enumerators.ObjectType obj, ref System.Data.DataSet oDsAttachments, ref string sErr)
        {
            System.Text.StringBuilder sbSQL = null;
            string[] sSQL = null;
            int iReturn = -1;
            try
            {
                oDsAttachments = new DataSet();
                sbSQL = new System.Text.StringBuilder();
                switch (obj)
                {
                    case Shared.Enumerators.ObjectType.DOCUMENT:
                        
                        // FILE_ICONS is derived in SQL: '.CHECKOUTICON' when COUT_BY is set,
                        // otherwise '.UNKNOWN' for an empty FILE_TYPE, '.FOLDER' when
                        // FILE_COMPOSITION is 1, else FILE_TYPE itself, all upper-cased;
                        // FillAttachmentGrid later overwrites it from the file name. This query
                        // also returns a constant ORDER_BY of 0 for the grid sort.
                        sbSQL.Append("*,(SELECT 0 AS ORDER_BY,IDOC_ID,VERSION_NO,DOC_NO,-1 AS LINK_TYPE, UPPER(CASE ISNULL(COUT_BY,'') WHEN ''  THEN (CASE ISNULL(FILE_TYPE,'')");
                        sbSQL.Append(" WHEN ''  THEN '.UNKNOWN'  ELSE  CASE FILE_COMPOSITION  WHEN 1 THEN '.FOLDER' ELSE FILE_TYPE END END) ELSE '.CHECKOUTICON' END)  AS FILE_ICONS,");
                        sbSQL.Append(" DOC_INFO.INT_REV_NO,DOC_INFO.FILE_ID,-1 AS LINK_OBJECT_ID,ORIGINAL_F_NAME, N'Original' AS DOC_TYPE,DOC_INFO.CREATED_ON,DOC_INFO.ORDER_ID AS ORDER_ID,ORDER_MASTER.ORDER_NO AS ORDER_NO,FI.DOC_TYPE AS DOC_BRAND FROM DOC_INFO ");
                        sbSQL.Append("LEFT JOIN ORDER_MASTER ON DOC_INFO.ORDER_ID = ORDER_MASTER.ORDER_ID ");
                        sbSQL.Append(" INNER JOIN FILE_INDEX FI ON  DOC_INFO.FILE_ID= FI.FILE_ID WHERE IDOC_ID=" + this.iObjId + ")");
                        break;
                    case Shared.Enumerators.ObjectType.CR:
                        sbSQL.Append("*, SELECT CO.OBJECT_ID AS IDOC_ID,DI.DOC_NO,-1 AS LINK_TYPE, UPPER(CASE ISNULL(FI.COUT_BY,'')WHEN '' THEN (CASE ISNULL(FI.FILE_TYPE,'') WHEN '' THEN '.UNKNOWN' ");
                        sbSQL.Append(" ELSE CASE FILE_COMPOSITION WHEN 1 THEN '.FOLDER' ELSE FI.FILE_TYPE END END) ELSE '.CHECKOUTICON' END) AS FILE_ICONS,");
                        sbSQL.Append(" CO.INT_REV_NO as INT_REV_NO,DI.FILE_ID,-1 AS LINK_OBJECT_ID,FI.ORIGINAL_F_NAME,'Original' AS DOC_TYPE,DI.CREATED_ON ");
                        // Only change requests with STATUS 0, 1 or 4 and objects of OBJECT_TYPE 0
                        // are included.
                        sbSQL.Append(" FROM CR_OBJECTS CO INNER JOIN CR_MST CM ON CM.CR_ID= CO.CR_ID AND CM.STATUS IN(0 , 1,4) AND CO.OBJECT_TYPE=0 ");
                        sbSQL.Append(" INNER JOIN DOC_INFO DI ON CO.OBJECT_ID= DI.IDOC_ID ");
                        sbSQL.Append(" INNER JOIN FILE_INDEX FI ON DI.FILE_ID= FI.FILE_ID");
                        sbSQL.Append(" WHERE CM.CR_ID =" + this.iObjId);
                        break;
                    case Shared.Enumerators.ObjectType.ECN:
                        sbSQL.Append("*,SELECT DO.OBJECT_ID AS IDOC_ID,DI.DOC_NO,-1 AS LINK_TYPE,UPPER(CASE ISNULL(FI.COUT_BY,'') WHEN '' THEN (CASE ISNULL(FI.FILE_TYPE,'') WHEN '' THEN '.UNKNOWN' ");
                        sbSQL.Append(" ELSE CASE FILE_COMPOSITION WHEN 1 THEN '.FOLDER' ELSE FI.FILE_TYPE END END) ELSE '.CHECKOUTICON' END) AS FILE_ICONS,");
                        sbSQL.Append(" DO.REVISION_NO as INT_REV_NO,DI.FILE_ID,-1 AS LINK_OBJECT_ID,FI.ORIGINAL_F_NAME,'Original' AS DOC_TYPE,DI.CREATED_ON");
                        sbSQL.Append(" FROM DCN_OBJECTS DO INNER JOIN DCN_MST DM ON ");
                        // Only DCN records with STATUS 0 or 1 and objects of OBJECT_TYPE 0 are
                        // included; REVISION_NO is returned as INT_REV_NO so later code reads it
                        // under the same name.
                        sbSQL.Append(" DM.DCN_ID= DO.DCN_ID AND DM.STATUS IN(0,1");
                        sbSQL.Append(" )AND DO.OBJECT_TYPE=0 INNER JOIN DOC_INFO DI ON DO.OBJECT_ID= DI.IDOC_ID ");
                        sbSQL.Append(" INNER JOIN FILE_INDEX FI ON DI.FILE_ID= FI.FILE_ID ");
                        sbSQL.Append(" WHERE DM.DCN_ID =" + this.iObjId);
                        break;
                    case Shared.Enumerators.ObjectType.TASK:
                        // ORDER_BY is a row number over LINK_TYPE and DOC_NO, matching the final
                        // ORDER BY, and LINK_OR_REFER maps WBS link types 0 and 1 to 'Linked' and
                        // 'Referred'. The LEFT JOINs keep task objects even without a matching
                        // document row.
                        sbSQL.Append("*,SELECT ROW_NUMBER() OVER (ORDER BY   LINK_TYPE,DOC_NO) AS ORDER_BY,DOC_INFO.IDOC_ID,DOC_INFO.DOC_NO,-1 AS LINK_TYPE,");
                        sbSQL.Append(" UPPER(CASE ISNULL(FI.COUT_BY,'') WHEN '' THEN (CASE ISNULL(FI.FILE_TYPE,'')");
                        sbSQL.Append(" WHEN '' THEN '.UNKNOWN' ELSE CASE FILE_COMPOSITION  WHEN 1 THEN '.FOLDER' ELSE FI.FILE_TYPE END END) ");
                        sbSQL.Append(" ELSE '.CHECKOUTICON' END) AS FILE_ICONS, ");
                        sbSQL.Append(" DOC_INFO.INT_REV_NO,DOC_INFO.VERSION_NO,DOC_INFO.FILE_ID,-1 AS LINK_OBJECT_ID,FI.ORIGINAL_F_NAME,'Original' AS DOC_TYPE,DOC_INFO.ORDER_ID AS ORDER_ID,ORDER_MASTER.ORDER_NO AS ORDER_NO,FI.DOC_TYPE AS DOC_BRAND,WBS_OBJECTS.LAST_EDITED_ON AS CREATED_ON,CASE WBS_OBJECTS.LINK_TYPE WHEN 0 THEN 'Linked' WHEN 1 THEN 'Referred' END AS LINK_OR_REFER  FROM WBS_OBJECTS LEFT JOIN DOC_INFO ON WBS_OBJECTS.OBJECT_ID=DOC_INFO.IDOC_ID ");
                        sbSQL.Append("LEFT JOIN ORDER_MASTER ON DOC_INFO.ORDER_ID = ORDER_MASTER.ORDER_ID ");
                        sbSQL.Append(" LEFT JOIN FILE_INDEX FI ON DOC_INFO.FILE_ID = FI.FILE_ID " +
                          " WHERE TASK_ID=" + this.iObjId + " AND WBS_OBJECTS.OBJECT_TYPE=0  order by WBS_OBJECTS.LINK_TYPE,DOC_NO ");
                        break;
                    // PARTNUMBER, PRODUCT, GENERAL and GENERAL_DOCUMENT build no query text, so
                    // sSQL is still null when GetData is called below.
                    case Shared.Enumerators.ObjectType.PARTNUMBER:
                       
                        break;
                    case Shared.Enumerators.ObjectType.PART:// = 7,
                        sbSQL.Append("*,SELECT D.IDOC_ID,D.DOC_NO,-1 AS LINK_TYPE, UPPER(CASE ISNULL(FI.COUT_BY,'') WHEN '' THEN (CASE ISNULL(FI.FILE_TYPE,'') WHEN '' THEN '.UNKNOWN'");
                        sbSQL.Append("  ELSE CASE FILE_COMPOSITION WHEN 1 THEN '.FOLDER' ELSE FI.FILE_TYPE END END) ELSE '.CHECKOUTICON' END) AS FILE_ICONS ,D.INT_REV_NO,D.FILE_ID,-1 AS LINK_OBJECT_ID, FI.ORIGINAL_F_NAME, 'Original' AS DOC_TYPE,D.CREATED_ON ");
                        sbSQL.Append(" FROM PART_DOCUMENTS P LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID ");
                        sbSQL.Append(" LEFT JOIN FILE_INDEX FI ON D.FILE_ID= FI.FILE_ID ");
                        sbSQL.Append(" LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE  ");
                        sbSQL.Append(" LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY WHERE PART_ID= " + this.iObjId);

                        break;
                    case Shared.Enumerators.ObjectType.BOM:// = 8,
                        sbSQL.Append("*,SELECT D.IDOC_ID,D.DOC_NO,-1 AS LINK_TYPE,UPPER(CASE ISNULL(FI.COUT_BY,'') WHEN '' THEN (CASE ISNULL(FI.FILE_TYPE,'') WHEN '' THEN '.UNKNOWN' ELSE CASE FILE_COMPOSITION WHEN 1 THEN '.FOLDER' ");
                        sbSQL.Append(" ELSE FI.FILE_TYPE END END) ELSE '.CHECKOUTICON' END) AS FILE_ICONS ,D.INT_REV_NO,D.FILE_ID,-1 AS LINK_OBJECT_ID,FI.ORIGINAL_F_NAME,'Original' AS DOC_TYPE,D.CREATED_ON ");
                        sbSQL.Append(" FROM PART_DOCUMENTS P LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID ");
                        sbSQL.Append(" LEFT JOIN FILE_INDEX FI ON D.FILE_ID= FI.FILE_ID ");
                        sbSQL.Append(" LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY WHERE  ");
                        // BOM documents are those of the BOM's parent part, found through BOM_HDR.
                        sbSQL.Append(" PART_ID IN (SELECT  PARENT_PART_ID  FROM  BOM_HDR WHERE BOM_ID=" + this.iObjId + " )");

                        break;
                    case Shared.Enumerators.ObjectType.PRODUCT:// = 9,
                        sbSQL.Append("");
                        break;
                    case Shared.Enumerators.ObjectType.GENERAL:// = 10,
                        sbSQL.Append("");
                        break;
                    case Shared.Enumerators.ObjectType.GENERAL_DOCUMENT:// = 11  
                        sbSQL.Append("");
                        break; 
                        
                }

                if (sbSQL.Length > 0)
                {
                    sSQL = new string[1];
                    sSQL[0] = sbSQL.ToString();
                }
                if (oDsAttachments == null) oDsAttachments = new DataSet();
                // Here only a negative status counts as failure, unlike the != 1 checks elsewhere
                // in this form.
                if (oTools.GetData(oTools.Native, sSQL, ref oDsAttachments, ref sErr) < 0)
                {
                    throw new Exception(sErr);
                }
                iReturn = 1;
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                sbSQL = null;
                sSQL = null;
            }
            return iReturn;
        }
        /// <summary>
        /// Turns the loaded document rows into two filter fragments for AddAttachmentsToGrid:
        /// sSharedID, an OR list of id, revision and version matches wrapped as " AND ((...) OR
        /// (...))", and sSharedIDATL, a parenthesised id list. Example: rows (5, rev 2, ver 0) and
        /// (7, rev 1, ver 3) give " AND ((LINK_OBJECT_ID = 5 AND LINK_OBJECT_INT_REV_NO =2 AND
        /// DOC_INFO_ASSO.LINK_OBJECT_VER_NO = 0) OR (LINK_OBJECT_ID = 7 ...))" and "(5,7)". Empty
        /// input does nothing; errors are shown and logged, not returned.
        /// </summary>
        private void AddMainDocsToGrid(ref DataSet oDsAttachments, ref string sErr)
        {
            string sSharedID = string.Empty;
            string sSharedIDATL = string.Empty;
            int iVersion = 0;
            try
            {
                if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow drIntentID in oDsAttachments.Tables[0].Rows)
                    {
                        // iVersion resets per row, but iDocID and iDocRevNo are form fields: when
                        // INT_REV_NO is absent the previous revision carries over, and after the
                        // loop they hold the last row's values.
                        iVersion = 0;
                        int.TryParse(drIntentID["IDOC_ID"].ToString(), out iDocID);
                        if (oDsAttachments.Tables[0].Columns.Contains("INT_REV_NO")) int.TryParse(drIntentID["INT_REV_NO"].ToString(), out iDocRevNo);
                        if (oDsAttachments.Tables[0].Columns.Contains("VERSION_NO")) int.TryParse(drIntentID["VERSION_NO"].ToString(), out iVersion);
                        if (sSharedID == null || sSharedID == string.Empty)
                            sSharedID = " AND ((LINK_OBJECT_ID = " + iDocID + " AND LINK_OBJECT_INT_REV_NO =" + iDocRevNo + " AND DOC_INFO_ASSO.LINK_OBJECT_VER_NO = " + iVersion + ")";
                            else sSharedID = sSharedID + " OR (LINK_OBJECT_ID = " + iDocID + " AND LINK_OBJECT_INT_REV_NO =" + iDocRevNo + " AND DOC_INFO_ASSO.LINK_OBJECT_VER_NO = " + iVersion + ")";

                            if (sSharedIDATL == null || sSharedIDATL == string.Empty)
                            sSharedIDATL = "(" + iDocID.ToString();
                            else
                            sSharedIDATL = sSharedIDATL + "," + iDocID.ToString();

                        // The preview button panel is moved into Panel1 whenever at least one row
                        // exists.
                        PanelPreviewButton.Parent = splitContainer1.Panel1;
                    }
                        // The closing parentheses finish the outer groups opened by the first row.
                        if (sSharedID != null && sSharedID.ToString().Trim() != string.Empty)
                        {
                            sSharedID = sSharedID + @")";
                        }
                        if (sSharedIDATL != null && sSharedIDATL.ToString().Trim() != string.Empty)
                        {
                            sSharedIDATL = sSharedIDATL + ")";
                        }

                

                    // MAIN_IDOC_ID and MAIN_DOC_NO are added before AddAttachmentsToGrid, which
                    // receives the last row's revision through iDocRevNo.
                    if (!oDsAttachments.Tables[0].Columns.Contains("MAIN_IDOC_ID")) oDsAttachments.Tables[0].Columns.Add("MAIN_IDOC_ID", typeof(int));
                    if (!oDsAttachments.Tables[0].Columns.Contains("MAIN_DOC_NO")) oDsAttachments.Tables[0].Columns.Add("MAIN_DOC_NO", typeof(string));
                    AddAttachmentsToGrid(iDocRevNo, ref oDsAttachments, sSharedID, sSharedIDATL, ref sErr);
                 
                   if (FillAttachmentGrid(ref sErr, oDsAttachments) != 1)
                    {
                        throw new Exception(sErr);
                    }
                   
                    xtlCorrespondance.Nodes.Clear();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Binds the first table of oDsAttachments to grdAttachMents through its DefaultView.
        /// FILE_ICONS is replaced by the upper-cased extension of ORIGINAL_F_NAME, so "Plan.dwg"
        /// becomes ".DWG", and rows without a name get null. Returns 1 also when there is nothing
        /// to bind, and -1 with sErr set on an exception.
        /// </summary>
        private int FillAttachmentGrid(ref string sErr, System.Data.DataSet oDsAttachments)
        {
            int iReturn = -1;
            string sExtn = string.Empty;
            try
            {
                // The focus handler is detached while the grid is rebound and reattached in
                // finally, so rebinding does not fire it and it is restored even on error;
                // removing before adding also keeps it from being attached twice.
                this.gvAttachments.FocusedRowChanged -= new FocusedRowChangedEventHandler(this.gvAttachments_FocusedRowChanged);
                if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                {
                    CreateAttachmentIcons();
                    FillAttachmentTypes();
                    splitContainer2.SplitterDistance = 200;
                    for (int iCt = 0; iCt < oDsAttachments.Tables[0].Rows.Count; iCt++)
                    {
                        sExtn = string.Empty;
                        if (oDsAttachments.Tables[0].Rows[iCt]["ORIGINAL_F_NAME"] != null && oDsAttachments.Tables[0].Rows[iCt]["ORIGINAL_F_NAME"].ToString().Trim() != string.Empty)
                        {
                            sExtn = System.IO.Path.GetExtension(oDsAttachments.Tables[0].Rows[iCt]["ORIGINAL_F_NAME"].ToString());
                            oDsAttachments.Tables[0].Rows[iCt]["FILE_ICONS"] = sExtn.ToString().Trim().ToUpper();
                        }
                        else
                        {
                            oDsAttachments.Tables[0].Rows[iCt]["FILE_ICONS"] = null;
                        }
                    }
                    grdAttachMents.MainView = this.gvAttachments;
                    // The sort names ORDER_BY, which only the DOCUMENT and TASK queries return;
                    // adding the column here keeps the Sort from failing for the other types,
                    // whose ORDER_BY values are then empty.
                    if (!oDsAttachments.Tables[0].Columns.Contains("ORDER_BY"))
                        oDsAttachments.Tables[0].Columns.Add("ORDER_BY");
                    oDsAttachments.Tables[0].DefaultView.Sort = "ORDER_BY,LINK_OBJECT_ID,LINK_TYPE,DOC_NO";
                    grdAttachMents.DataSource = oDsAttachments.Tables[0].DefaultView;
                    EnableCheckInOutForSingleItem();
                }
                iReturn = 1;
            }
            catch (Exception Ex)
            {
                sErr = Ex.Message.ToString();
                iReturn = -1;
            }
            finally
            {
                this.gvAttachments.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gvAttachments_FocusedRowChanged);
            }
            return iReturn;
        }
    }
}
