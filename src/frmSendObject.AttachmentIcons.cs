/*
 * Handles the attachment and message-composition side of the send-object form. Documents are
 * associated with the object, and the attachment list for the current run and routing step is
 * loaded into grdAttachMents, each row tagged with an upper-cased file extension for its icon.
 * Adding and removing attachments both end by calling GetAllAttachmentOfCurrentStageUser, so the
 * grid and the shared oDsCurAttachments data set are reloaded from the database after every
 * change. The other methods fill the current-stage label, a default HTML message body and the
 * next-stage selection, and set tooltips for grid rows by association type. They share the form's
 * iObjectId, sObjectType, iRunId, iRoutingId, iRoutingSubId and iCurrentStageId, plus the
 * oDsStageUsers data set.
 */
using System;
using System.Data;
using System.Timers;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;

using Shared;
using Utilities;
using Shared.Enumerators;
using CustomProperties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using WMsg;
using System.Net.Mail;

namespace Workflow
{
    public partial class frmSendObject : Form
    {

        /// <summary>
        /// Associates a document with the workflow step and returns 1 on success or -1 otherwise.
        /// For "DOC" it uses viObjectId directly. For "TSK" it first finds a document linked to the
        /// task, asking the user to pick one when the task has several linked objects. Any other
        /// object type returns -1 without a message. On success the attachment grid and any open
        /// related-documents window are refreshed.
        /// </summary>
        int Add_AssociatedDocumentFromRibbon(int viObjectId, string vsObjectType, int viRunId
                                        , int viRoutingId, int viRoutingSubId, int iAssoType, ref string rsErr)
        {
            // Filled by FillAssoSchema and then handed to AddAssociatedDocument, which needs this
            // schema to record the association.
            DataSet oDsAssoSchema = new DataSet();

            int iReturn = -1;
            int iNewObjectID = 0;
            int iResult = -1;
            DataSet oDsData = new DataSet();
            // Resets the form-level sErr that GetData writes into below; errors reported to the
            // caller go through rsErr instead.
            sErr = string.Empty;

            try
            {
                // The test is exact after trimming, so a type such as "doc" in lower case matches
                // neither branch and the method returns -1.
                if (vsObjectType.Trim().Equals("DOC"))
                {
                    rsErr = string.Empty;
                    // FillAssoSchema must return 1 before the association is added; otherwise its
                    // message is shown and the grid is not refreshed.
                    if (FillAssoSchema(viObjectId, viRunId, viRoutingId, viRoutingSubId
                                        , ref oDsAssoSchema, ref rsErr) != 1)
                    {
                        ShowMessage(rsErr);
                        return iReturn;
                    }

                    if (oTools.oIShowObj.AddAssociatedDocument(viObjectId, iAssoType, oDsAssoSchema, ref rsErr, 0) != 1)
                    {
                        ShowMessage(rsErr);
                        return iReturn;
                    }

                    iReturn = 1;
                }
                else if (vsObjectType.Trim().Equals("TSK"))
                {

                    // Two result tables from one call: table 0 holds only the task's document
                    // links (OBJECT_TYPE 0, LINK_TYPE 0), and table 1 holds every object linked to
                    // the task, whatever its type.
                    string[] sSQL = new string[2];
                    sSQL[0] = string.Format("*,SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID = {0} AND LINK_TYPE = 0 AND OBJECT_TYPE=0", this.iObjectId);
                    sSQL[1] = string.Format("*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID = {0} ",this.iObjectId);

                    // Both queries are keyed on the form's iObjectId field, not on the viObjectId
                    // parameter.
                    iResult = oTools.GetData(oTools.Native, sSQL, ref oDsData, ref sErr);

                    // Success needs at least one document link in table 0; with none, message
                    // M_6371 is shown and -1 returned.
                    if (iResult  > 0 && oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
                    {
                        // The choice rests on table 1. A task with one linked document and one
                        // other linked object has two rows there, so the selection dialog opens. A
                        // task with exactly one linked object reads the single OBJECT_ID from
                        // table 0.
                        if (oDsData.Tables[1].Rows.Count > 1)
                        {
                            //"Multi Window running"..
                            iNewObjectID = GetDocIDFromMultipleWindow();
                            // A -1 from the dialog helper aborts with -1 and shows no message.
                            if (iNewObjectID == -1)
                                return iReturn;
                        }
                        else
                        {
                            // TryParse leaves iNewObjectID at 0 when the value is not numeric.
                            int.TryParse(oDsData.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iNewObjectID);
                        }
                        
                        rsErr = string.Empty;
                        if (FillAssoSchema(iNewObjectID, viRunId, viRoutingId, viRoutingSubId
                                             , ref oDsAssoSchema, ref rsErr) != 1)
                        {
                            ShowMessage(rsErr);
                            return iReturn;
                        }

                        if (oTools.oIShowObj.AddAssociatedDocument(iNewObjectID, iAssoType, oDsAssoSchema, ref rsErr, 0) != 1)
                        {
                            ShowMessage(rsErr);
                            return iReturn;
                        }

                        iReturn = 1;
                    }
                    else
                    {
                        sErr = WMsg.MsgManager.GetMessage("M_6371");
                        ShowMessage(sErr);
                        iReturn = -1;
                    }
                }

                // Reached by both branches; the grid is reloaded only when one of them reported
                // success.
                if (iReturn == 1)
                {
                    GetAllAttachmentOfCurrentStageUser();

                    // ofSendObjAtt is refreshed only if that window has been created.
                    if (ofSendObjAtt != null)
                    {
                        ofSendObjAtt.FillRelatedDocumentDetails();
                    }
                }

            }
            finally
            {
                // The finally block runs on the early returns too, so oDsData is disposed on every
                // path out of the method.
                oDsAssoSchema = null;
                oDsData.Dispose();
            }
            return iReturn;
        }         

        /// <summary>
        /// Opens the modal frmSelectLinkReferDoc with a shared transfer object and returns the
        /// SelectedDocId the dialog left in it. Any exception while showing the dialog gives -1.
        /// </summary>
        int GetDocIDFromMultipleWindow()
        {
            int iNewObjID = -1;

            try
            {
                cDataTransferObjects oTransfer = new cDataTransferObjects();
                frmSelectLinkReferDoc ofrmSelectLink = new frmSelectLinkReferDoc(ref oTools, iObjectId, ref oTransfer);
                ofrmSelectLink.ShowDialog();
                return oTransfer.SelectedDocId;
            }
            catch (Exception oEx)
            {
                return iNewObjID;
            }
        }
        /// <summary>
        /// Appends "&lt;stage name&gt; stage" for iCurrentStageId to lblCurrentStage, keeping any
        /// text already in the label. No matching stage, more than one match, an empty result or
        /// any exception clears the label completely.
        /// </summary>
        void GetCurrentStageName()
        {
            string[] saSQl = new string[1];
            DataSet oDsCurrentStagename = new DataSet();
            string sErr = string.Empty;
            string sMsg = string.Empty;

            try
            {
                // The subquery resolves the workflow team from the run, so one query returns every
                // stage of that team; the current stage is then picked out in memory.
                saSQl[0] = "*,SELECT STAGE_ID,STAGE_NAME FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID=" +
                      "(SELECT WF_TEAM_ID FROM WF_RUN WHERE RUN_ID=" + iRunId + ")";

                int iRetVal = oTools.GetData(oTools.Native, saSQl, ref oDsCurrentStagename, ref sErr);
                if (iRetVal != -1 && oDsCurrentStagename != null && oDsCurrentStagename.Tables.Count > 0 && oDsCurrentStagename.Tables[0].Rows.Count > 0)
                {
                    DataRow[] foundRows = oDsCurrentStagename.Tables[0].Select("STAGE_ID=" + iCurrentStageId);
                    if (foundRows.Length == 1)
                    {
                        sMsg = foundRows[0]["STAGE_NAME"].ToString() + " stage" ;
                        // Doubles ampersands so the WinForms label shows them literally instead of
                        // as a mnemonic prefix; "R&D stage" becomes "R&&D stage".
                        sMsg = sMsg.Replace("&", "&&");
                        // The Contains test compares the escaped text, so calling the method again
                        // does not append the stage name a second time.
                        if(!lblCurrentStage.Text.Contains(sMsg))
                            lblCurrentStage.Text += sMsg;
                    }
                    else
                    {
                        lblCurrentStage.Text = string.Empty;
                    }
                }
                else
                {
                    lblCurrentStage.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                lblCurrentStage.Text = string.Empty;

            }
            finally
            {
                saSQl = null;
                oDsCurrentStagename = null;
            }
        }
      
        /// <summary>
        /// Builds a default message body when the editor is empty and loads it into lambEditor
        /// through a file. The text is: a blank line, caption M_8253, a blank line, caption M_8254,
        /// a bracketed document or task reference, then caption M_8266 and the current user's
        /// display name.
        /// </summary>
        void CreateDefaultMessage()
        {
            StringBuilder oSbDefaultMsg = new StringBuilder();
            string[] saSQl = new string[1];
            string sDataErr = string.Empty;
            DataSet oDsDocNoTaskName = new DataSet();
            string sDocTaskNo = string.Empty;
            string sCurrentUser = string.Empty;
            int iRetVal = -1;
            try
            {
                // Text the user has already entered is never replaced; with any content present
                // the method does nothing.
                if (lambEditor.DocumentText.ToString().Trim() == string.Empty)
                {
                    oSbDefaultMsg.Append("\r\n" + WMsg.MsgManager.GetCaptions("M_8253") + "\r\n\r\n" + WMsg.MsgManager.GetCaptions("M_8254") + "\u0020");
                    if (sObjectType == "DOC")
                    {
                        saSQl[0] = "*,SELECT DOC_NO FROM DOC_INFO WHERE IDOC_ID=" + iObjectId;
                    }
                    else if (sObjectType == "TSK")
                    {
                        saSQl[0] = "*,SELECT TASK_NAME,DOC_NO FROM WBS_DETAILS WHERE TASK_ID=" + iObjectId + "" + "";
                    }
                    iRetVal = oTools.GetData(oTools.Native, saSQl, ref oDsDocNoTaskName, ref sDataErr);
                    if (iRetVal != -1 && oDsDocNoTaskName != null && oDsDocNoTaskName.Tables.Count > 0 && oDsDocNoTaskName.Tables[0].Rows.Count > 0)
                    {
                        // For a task named Pump with document number D-1, the reference combines
                        // caption M_8251 with Pump, then caption M_8252 with D-1. With no document
                        // number it holds only the task part.
                        if (sObjectType == "DOC")
                            sDocTaskNo = WMsg.MsgManager.GetCaptions("M_8252") + "\u0020" + oDsDocNoTaskName.Tables[0].Rows[0]["DOC_NO"].ToString();
                        else if (sObjectType == "TSK")
                        {
                            string sDocNo = string.Empty;
                            sDocNo = oDsDocNoTaskName.Tables[0].Rows[0]["DOC_NO"].ToString();
                            if (sDocNo.Length > 0)
                                sDocTaskNo = WMsg.MsgManager.GetCaptions("M_8251") + "\u0020" + oDsDocNoTaskName.Tables[0].Rows[0]["TASK_NAME"].ToString() +
                                             "; " + WMsg.MsgManager.GetCaptions("M_8252") + oDsDocNoTaskName.Tables[0].Rows[0]["DOC_NO"].ToString();

                            if (sDocNo.Length == 0)
                                sDocTaskNo = WMsg.MsgManager.GetCaptions("M_8251") + "\u0020" + oDsDocNoTaskName.Tables[0].Rows[0]["TASK_NAME"].ToString();

                        }
                        // The reference is wrapped as "[ reference] " and follows the M_8254
                        // caption on the same line.
                        oSbDefaultMsg.Append("[" + "\u0020" + sDocTaskNo + "]" + "\u0020");
                    }
                    // Looks up the signed-in user among the users of the current stage to get a
                    // display name. Single quotes in the login are doubled so the filter
                    // expression stays valid, turning ab'c into ab''c.
                    if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oFoundRows = oDsStageUsers.Tables[0].Select("STAGE_ID=" + iCurrentStageId + " AND LOGIN_NAME= '" + oTools.LoginName.ToString().Replace("'", "''") + "'");
                        // With no match, sCurrentUser stays empty and the closing line after
                        // M_8266 is blank.
                        if (oFoundRows.Length != 0)

                            sCurrentUser = oFoundRows[0]["USER_NAME"].ToString();
                    }
                    oSbDefaultMsg.Append("\r\n\r\n" + WMsg.MsgManager.GetCaptions("M_8266") + "\r\n" + sCurrentUser);
                    // The folder is emptied and removed on each call so that only the freshly
                    // written file remains. Its files are deleted first because a non-recursive
                    // Directory.Delete fails on a directory that still has content.
                    if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                    {
                        DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                        foreach (FileInfo file in di.GetFiles())
                        {
                            file.Delete();
                        }
                        Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    }
                    if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                        File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

                    // The text goes through oTools.ReplaceTags before it is written. The editor
                    // then loads the file through its URI instead of through DocumentText.
                    File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oSbDefaultMsg.ToString(), false, ref sErr));
                    lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message.ToString().Trim());
            }
            finally
            {
                oSbDefaultMsg = null;
                saSQl = null;
                sDataErr = null;
                oDsDocNoTaskName = null;
                sDocTaskNo = null;
                sCurrentUser = null;
            }
        }

        /// <summary>
        /// Shows the document-details bar item only when the task has at least one row in
        /// WBS_OBJECTS, whatever its object or link type. An empty result or a GetData result of -1
        /// hides it, while an exception leaves the visibility unchanged and shows the message.
        /// </summary>
        void ShowAllDocumentsOfTask()
        {
            string[] sSQL = new string[1];
            string sErr = string.Empty;
            DataSet oDsTaskRelatedDocs = new DataSet();
            int iRet = -1;
            try
            {
                sSQL[0] = "*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID =" + iObjectId;
                iRet = oTools.GetData(oTools.Native, sSQL, ref oDsTaskRelatedDocs, ref sErr);
                if (iRet != -1 && oDsTaskRelatedDocs != null && oDsTaskRelatedDocs.Tables.Count > 0 && oDsTaskRelatedDocs.Tables[0].Rows.Count > 0)
                {
                    bbiDocumentDtls.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;                    
                }
                else
                {
                    bbiDocumentDtls.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message.ToString().Trim());
            }
            finally
            {
                sSQL = null;
                sErr = null;
                oDsTaskRelatedDocs = null;
            }
        }
        /// <summary>
        /// To get all the Attachments for the Message
        /// </summary>
        void GetAllAttachmentOfCurrentStageUser()
        {

            // Loads the attachments into oDsCurAttachments as a three-part UNION sorted by
            // DOC_ID_ASSO. For a document, the parts are its own file, the documents recorded in
            // DOC_REF_DOC as referring to its current internal revision, and the associations
            // stored for this run, routing and sub-routing. For a task, the first two parts use
            // the documents linked to the task instead. The first two parts carry ASSO_ID 0 and
            // the third the stored ASSO_ID; RemoveAttachment relies on this to choose how to
            // remove a row.
            string[] sSQl = new string[1];
            string sErr = string.Empty;
            int iReturn = -1;
            string sFileIcon = string.Empty;
            DataSet oDsDocRevNo = new DataSet();
            int iDocRevNo = 0;

            try
            {
                // The grid is cleared first, so an error or an empty result leaves it empty
                // instead of showing stale rows.
                grdAttachMents.DataSource = null;

                // The message splitter is never left below 141; later adjustments grow it from
                // there.
                if (spcMessage.SplitterDistance <= 141)
                    spcMessage.SplitterDistance = 141;

                // Own document rows carry Attached as their association type and task-linked rows
                // carry TaskLinked, while the reference-document part yields null; the tooltip
                // handler reads this column.
                int iAssoType = (int)Enumerators.Association.Attached;
                int iTaskAssoType = (int)Enumerators.Association.TaskLinked;

               
                if (sObjectType == "DOC")
                {
                    sSQl[0] = "*,SELECT INT_REV_NO FROM DOC_INFO WHERE IDOC_ID=" + iObjectId;
                    // A negative GetData result becomes an exception handled below. If the
                    // document row is missing, iDocRevNo stays 0 and the reference part of the
                    // query matches revision 0.
                    if (oTools.GetData(oTools.Native, sSQl, ref oDsDocRevNo, ref sErr) < 0)
                        throw new ApplicationException(sErr);
                    if (oDsDocRevNo != null && oDsDocRevNo.Tables.Count > 0 && oDsDocRevNo.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToInt32 throws on an empty value; the catch below then shows the
                        // message and the grid stays empty.
                        iDocRevNo = Convert.ToInt32(oDsDocRevNo.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                    }

                    sSQl[0] = "*, SELECT " + this.iObjectId + " AS DOC_ID_ASSO,0 AS ASSO_ID, ORIGINAL_F_NAME, " 
                              + iAssoType 
                              + " AS ASSOCIATION_TYPE, " + this.iObjectId + "  AS LINK_OBJECT_ID, INT_REV_NO AS LINK_OBJECT_REV_NO " +
                              " FROM  DOC_INFO INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DOC_INFO.FILE_ID " +
                              " WHERE idoc_id = " + this.iObjectId 
                             + " UNION "+
                              " SELECT REF.IDOC_ID AS DOC_ID_ASSO,0 AS ASSO_ID, ORIGINAL_F_NAME, null AS ASSOCIATION_TYPE, " + this.iObjectId +
                              "  AS LINK_OBJECT_ID, INT_REV_NO AS LINK_OBJECT_REV_NO " +
                              " FROM  DOC_INFO INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DOC_INFO.FILE_ID " +
                              " INNER JOIN DOC_REF_DOC REF ON REF.IDOC_ID =DOC_INFO.IDOC_ID "+
                              " WHERE REF_IDOC_ID = " + this.iObjectId + " AND UPLOAD_STATUS = 2 AND REF_INT_REV_NO= " + iDocRevNo
                              +
                              " UNION " +
                              "SELECT DA.DOC_ID_ASSO,DA.ASSO_ID,FILE_INDEX.ORIGINAL_F_NAME, DA.ASSOCIATION_TYPE, DA.LINK_OBJECT_ID," +
                              " DA.LINK_OBJECT_INT_REV_NO " +
                              " FROM  " +
                              "DOC_INFO_ASSO AS DA  " +
                              " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DA.FILE_ID " +
                              "WHERE  run_id = " + iRunId + " AND routing_id = " + iRoutingId + " AND routing_sub_id = " + iRoutingSubId +
                              " ORDER  BY DOC_ID_ASSO ASC ";
                }
                else if (sObjectType == "TSK")
                {
                    sSQl[0] = "*,  SELECT DI.IDOC_ID AS DOC_ID_ASSO,0 AS ASSO_ID, FI.ORIGINAL_F_NAME, " + iTaskAssoType +
                              "  AS ASSOCIATION_TYPE,  DI.IDOC_ID AS LINK_OBJECT_ID, DI.INT_REV_NO AS LINK_OBJECT_REV_NO " + 
                              " FROM  DOC_INFO DI INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID INNER JOIN WBS_OBJECTS WO " +
                              " ON DI.IDOC_ID= WO.OBJECT_ID AND WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0 WHERE WO.TASK_ID=" + this.iObjectId +
                              " UNION  " +
                              " SELECT REF.IDOC_ID AS DOC_ID_ASSO,0 AS ASSO_ID, ORIGINAL_F_NAME, null AS ASSOCIATION_TYPE, " + this.iObjectId +
                              "  AS LINK_OBJECT_ID, INT_REV_NO AS LINK_OBJECT_REV_NO " +
                              " FROM  DOC_INFO INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DOC_INFO.FILE_ID " +
                              " INNER JOIN DOC_REF_DOC REF ON REF.IDOC_ID =DOC_INFO.IDOC_ID INNER JOIN WBS_OBJECTS WO " +
                              " ON REF.REF_IDOC_ID= WO.OBJECT_ID AND WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0 " +
                              " WHERE WO.TASK_ID=" + this.iObjectId +
                              " UNION  " +
                              " SELECT DA.DOC_ID_ASSO,DA.ASSO_ID,FILE_INDEX.ORIGINAL_F_NAME, DA.ASSOCIATION_TYPE, DA.LINK_OBJECT_ID, " +
                              " DA.LINK_OBJECT_INT_REV_NO  FROM   " +
                              " DOC_INFO_ASSO AS da   " +
                              " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = da.FILE_ID " +
                              " WHERE  run_id = " + iRunId + " AND routing_id = " + iRoutingId + " AND routing_sub_id = " + iRoutingSubId +
                              " ORDER  BY DOC_ID_ASSO ASC ";
                }
                // Only exactly 1 counts as success here, stricter than the other GetData checks in
                // this form, which accept any value other than -1 or any positive value.
                iReturn = oTools.GetData(oTools.Native, sSQl, ref oDsCurAttachments, ref sErr);
                if (iReturn != 1)
                    throw new Exception(sErr);
                if (oDsCurAttachments != null && oDsCurAttachments.Tables.Count > 0 && oDsCurAttachments.Tables[0].Rows.Count > 0)
                {
                    // After an addition, a grid shorter than 62 makes the splitter grow by 20 for
                    // exactly 2 rows or by 40 for 4 or more rows; 3 rows leave it as is. After a
                    // removal, with the recipient boxes not expanded and the grid taller than 22,
                    // it is reset to 141 for one row or 161 for two.
                    if (!bRemoveAttachment)
                    {
                        if (grdAttachMents.Height < 62)
                        {
                            if (oDsCurAttachments.Tables[0].Rows.Count == 2)
                                spcMessage.SplitterDistance = spcMessage.SplitterDistance + 20;
                            else if (oDsCurAttachments.Tables[0].Rows.Count > 3)
                                spcMessage.SplitterDistance = spcMessage.SplitterDistance + 40;
                        }
                    }
                    else
                    {
                        if (txtCcUser.Height <= 40 && !(txtToUser.Height > 40))
                        {
                            if (grdAttachMents.Height > 22)
                            {
                                if (oDsCurAttachments.Tables[0].Rows.Count < 2)
                                    spcMessage.SplitterDistance = 141;
                                else if (oDsCurAttachments.Tables[0].Rows.Count == 2)
                                    spcMessage.SplitterDistance = 161;
                            }
                        }
                    }
                    // The icon column is added only once. AcceptChanges commits the new schema
                    // before the values are filled in.
                    if (!oDsCurAttachments.Tables[0].Columns.Contains("FILE_ICONS"))
                    {
                        oDsCurAttachments.Tables[0].Columns.Add("FILE_ICONS");
                        oDsCurAttachments.AcceptChanges();
                    }

                    for (int i = 0; i < oDsCurAttachments.Tables[0].Rows.Count; i++)
                    {
                        sFileIcon = string.Empty;
                        if (oDsCurAttachments.Tables[0].Rows[i]["ORIGINAL_F_NAME"] != null &&
                            oDsCurAttachments.Tables[0].Rows[i]["ORIGINAL_F_NAME"].ToString().Trim() != string.Empty)
                        {
                            // Path.GetExtension returns the last extension including its dot, so
                            // "Plan.v2.pdf" gives ".PDF" after trimming and upper-casing; a name
                            // without an extension gives an empty value.
                            sFileIcon = Path.GetExtension(oDsCurAttachments.Tables[0].Rows[i]["ORIGINAL_F_NAME"].ToString());
                            oDsCurAttachments.Tables[0].Rows[i]["FILE_ICONS"] = sFileIcon.ToString().Trim().ToUpper();

                        }
                        else
                        {
                            oDsCurAttachments.Tables[0].Rows[i]["FILE_ICONS"] = null;
                        }

                    }
                    // Committing here keeps the computed icon values from marking the rows as
                    // modified.
                    oDsCurAttachments.AcceptChanges();
                    grdAttachMents.DataSource = oDsCurAttachments.Tables[0];
                }
            }
            catch (Exception ex)
            {
                // Exceptions with an empty message are suppressed, so a GetData failure that
                // returned no error text shows nothing.
                if (ex.Message.ToString().Trim().Length > 0)
                    ShowMessage(ex.Message.ToString().Trim());
            }
            finally
            {
                sSQl = null;
                sErr = null;
                sFileIcon = null;
            }
        }

   

        /// <summary>
        /// Resets the next-stage selection and the message fields for a routed send that is not a
        /// forward and uses the Send option. The first next stage becomes the selection, send,
        /// recall and bypass flags are reset, the fields are cleared, and users, messages and a
        /// default subject are loaded. Whatever the send type, the reassign-resource security check
        /// then decides whether the To and Cc recipients can be edited.
        /// </summary>
        void ResetNextStage()
        {
            cWorkFlow oWrkFlow = new cWorkFlow(ref oTools);

            string sErr = string.Empty;

            oDsNextStages = new DataSet();

            DataTable dt = null;
            Enumerators.ObjectType eObject = Enumerators.ObjectType.Project;

            try
            {
                popupCntrNextStages.HidePopup();

                if (eSendType == cWorkFlow.SendType.Routed && eSendOption != cWorkFlow.SendOption.Forward && eSendUIOtpion == cWorkFlow.SendUIOption.Send)
                {
                    // A failed GetNextStageIds call raises its error only when no tables came
                    // back; if tables exist, the method continues with whatever rows they hold.
                    if (oWrkFlow.GetNextStageIds(iObjectId, sObjectType, iCurrentStageId, ref oDsNextStages, ref sErr) != 1)
                    {
                        if (oDsNextStages == null || oDsNextStages.Tables.Count == 0)
                        {
                            throw new Exception(sErr);
                        }
                    }

                    if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                    {
                        // The first next-stage row becomes the default selection.
                        iSelectedStageId = int.Parse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString());
                        eSendOption = cWorkFlow.SendOption.Send;
                        bRecall = false;
                        bByPass = false;

                        DisplayNextStage(oDsNextStages);
                        txtToUser.Text = string.Empty;
                        txtCcUser.Text = string.Empty;
                        txtSubject.Text = string.Empty;
                        lambEditor.DocumentText = string.Empty;
                        dt = new DataTable();
                        // The filtered view is copied with ToTable and oDsStageUsers is rebuilt
                        // from that copy, so rows with ROW_STATUS 'A' are removed for good rather
                        // than just hidden.
                        oDsStageUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS<>'A'";
                        dt = oDsStageUsers.Tables[0].DefaultView.ToTable();
                        oDsStageUsers = new DataSet();
                        oDsStageUsers.Merge(dt);
                        oDsStageUsers.AcceptChanges();
                      
                        // With more than one parallel stage selected, the box shows caption M_8250
                        // in grey italics, and Tag holds the same caption. With one stage it
                        // returns to regular black, with an empty Tag and the text set by
                        // DisplayNextStage.
                        if (iParallelStageSelCount > 1)
                        {
                            txtNextStagecontainer.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Italic);
                            txtNextStagecontainer.ForeColor = System.Drawing.Color.Gray;
                            txtNextStagecontainer.Text = WMsg.MsgManager.GetCaptions("M_8250");
                            txtNextStagecontainer.Tag = WMsg.MsgManager.GetCaptions("M_8250");
                        }
                        else
                        {
                            txtNextStagecontainer.Font = new System.Drawing.Font("Tahoma", 8.0f, System.Drawing.FontStyle.Regular);
                            txtNextStagecontainer.ForeColor = System.Drawing.Color.Black;
                            txtNextStagecontainer.Tag = string.Empty;
                        }
                        if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0 && oDtDropDownNextsatges.Select("LINK_TYPE=0").Length > 1)
                        {
                            //Multi window selection..
                        }
                        else
                        {
                            // Users, messages and the default subject are loaded only when the
                            // drop-down of next stages has at most one row with LINK_TYPE 0.
                            FillUsers(iSelectedStageId, 0, iRunId, iRoutingId,
                                        iRoutingSubId, eSendOption, eSendUIOtpion, ref sErr);

                            // A GetNucleusMessages failure is reported, but the subject default
                            // below still runs.
                            if (GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType
                                                    , ref sErr) != 1)
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_1257") + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }

                            // The subject is defaulted only when it is still empty after the
                            // messages load. Current stage "Review" and next stage "Approve" give
                            // caption M_8248, two spaces, then "Review do Approve"; with no
                            // current stage name it is caption M_8249, two spaces and the next
                            // stage name.
                            if (txtSubject.Text == null || txtSubject.Text.ToString().Trim() == string.Empty)
                            {
                                if (sCurrentStageName != null && sCurrentStageName.ToString().Trim() != string.Empty)
                                    txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8248") + "\u0020\u0020" + sCurrentStageName.ToString().Trim() + " do " + sNextStageName.ToString().Trim();
                                else
                                    txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8249") + "\u0020\u0020" + sNextStageName.ToString();
                            }
                        }
                    }
                }

                // Object types not listed keep the Project value set at declaration.
                switch (sObjectType)
                {
                    case "DOC": eObject = Enumerators.ObjectType.Document; break;
                    case "TSK": eObject = Enumerators.ObjectType.Task; break;
                    case "DCR": eObject = Enumerators.ObjectType.Dcr; break;
                    case "DCN": eObject = Enumerators.ObjectType.DCN; break;
                    case "MOM": eObject = Enumerators.ObjectType.Minutes; break;
                    case "PRT": eObject = Enumerators.ObjectType.Part; break;
                    case "BOM": eObject = Enumerators.ObjectType.Bom; break;
                }
                // When the check does not return 1, the To and Cc buttons and text boxes are all
                // disabled and made read-only.
                if (oWrkFlow.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, eObject,
                                Enumerators.Workflow_operation.SendWFObject, ref sErr) != 1)
                {
                    btnToUser.Enabled = false;
                    btnCcUser.Enabled = false;
                    txtToUser.ReadOnly = true;
                    txtCcUser.ReadOnly = true;
                    txtToUser.Enabled = false;
                    txtCcUser.Enabled = false;
                }
             
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message.ToString());
            }
            finally
            {
            }

        }

        /// <summary>
        /// Loads the shared file-icon tables into oTools when either is missing. Each icon then
        /// goes into imlFileIcons, and riicIcons gets an item whose value is the upper-cased text
        /// from the icon table and whose image index is i. Images and items are added in the same
        /// loop, so item i refers to the i-th image added here. Grid cells whose upper-cased
        /// FILE_ICONS value equals an item value show that item's image.
        /// </summary>
        private void CreateAttachmentIcons()
        {
            object[, ,] oIconArray;
            System.Collections.ArrayList oAListIcons = new System.Collections.ArrayList();
            try
            {
                if (oTools.objIconArray == null || oTools.objAListIcon == null)
                {
                    oTools.LoadFilesIcons(imgImages32);
                }
                oIconArray = oTools.objIconArray;
                oAListIcons = oTools.objAListIcon;
                for (int i = 0; i < oAListIcons.Count; i++)
                {
                    imlFileIcons.Images.Add((System.Drawing.Icon)oIconArray[0, i, 2]);

                    //	Add them to the combo.
                    riicIcons.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("",
                                            (oIconArray[0, i, 1].ToString().ToUpper()), i));
                }
                grdAttachMents.RepositoryItems.Add(riicIcons);
            }
            catch
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes one attachment row and then reloads the grid. A row with no positive association
        /// id but a positive document id comes from the reference part of the attachment query. In
        /// that case the link in DOC_REF_DOC pointing at that document is found and undone with
        /// DelinkDocument, using the first matching row only. A positive association id is removed
        /// with Remove_Associated instead. When both ids are zero or less, the grid is only
        /// reloaded. Errors are shown in a message box and skip the reload.
        /// </summary>
        void RemoveAttachment(int iAttachmentID, int iAssoID)
        {
            string[] arrSQL = new string[1];
            string sErr = string.Empty;
            DataSet oDsDoc = new DataSet();
            string[] arrSQLs = new string[1];
            DocumentTools oDocTools = new DocumentTools(ref oTools);

            int iResult = -1;
            int iRet = -1;
            try
            {
                if (iAssoID <= 0 && iAttachmentID > 0)
                {
                    // The join matches both the document id and DOC_INT_REV_NO, so the revision
                    // numbers passed to DelinkDocument are those of the referring revision.
                    arrSQL[0] = string.Format(@"*,  SELECT DI.IDOC_ID,DI.INT_REV_NO ,	DRD.REF_IDOC_ID	,DRD.REF_INT_REV_NO FROM  DOC_REF_DOC DRD
                             INNER JOIN DOC_INFO DI ON DI.IDOC_ID= DRD.IDOC_ID AND DI.INT_REV_NO=DRD.DOC_INT_REV_NO
                              WHERE DRD.REF_IDOC_ID={0}", iAttachmentID);

                    iResult = oTools.GetData(oTools.Native, arrSQL, ref oDsDoc, ref sErr);

                    if (iResult == -1)
                        throw new Exception(sErr);

                    if (oDsDoc != null && oDsDoc.Tables.Count > 0 && oDsDoc.Tables[0].Rows.Count > 0)
                    {
                        int iDocId = 0; int iRefDocID = 0; int iDocRevp = 0; int iRefDocRevp = 0;
                        iDocId = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["IDOC_ID"].ToString());
                        iRefDocID = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["REF_IDOC_ID"].ToString());
                        iDocRevp = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                        iRefDocRevp = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["REF_INT_REV_NO"].ToString());
                        oTools.oIShowObj.DelinkDocument(iDocId, iRefDocID, iDocRevp, iRefDocRevp, ref sErr);
                    }                    
                }
                else if (iAssoID > 0)
                {
                    // A Remove_Associated result other than 1 becomes an exception, so the grid is
                    // not reloaded after a failed removal.
                    if (oDocTools.Remove_Associated(iAssoID, ref sErr) != 1)
                        throw new Exception(sErr);
                }
                GetAllAttachmentOfCurrentStageUser();
            }

            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                arrSQL = null;
                sErr = null;
                arrSQLs = null;
            }
        }

        private void grdAttachMents_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Supplies the tooltip for cells in the gcDescription column of grdAttachMents, captioned
        /// by the row's ASSOCIATION_TYPE. Other controls served by the same controller, other
        /// columns and hits outside row cells get no tooltip.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {

            try
            {
                string sMainCaption = string.Empty;
                if (e.SelectedControl != grdAttachMents)
                    return;
                DevExpress.XtraGrid.Views.Grid.GridView view = grdAttachMents.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
                if (view == null)
                    return;
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
                {
                    if (hitInfo.Column == gcDescription)
                    {
                        object cell = hitInfo.HitTest.ToString();
                        DataRow oDr = view.GetDataRow(hitInfo.RowHandle);
                        int iAssoType = -1;
                        // A blank or non-numeric association type leaves iAssoType at -1. Rows
                        // from the reference-document part of the attachment query have a null
                        // type, so they match no case below and get an empty caption.
                        if (oDr != null && oDr["ASSOCIATION_TYPE"].ToString().Trim() != string.Empty)
                        {
                            int.TryParse(oDr["ASSOCIATION_TYPE"].ToString().Trim(), out iAssoType);
                        }
                        // Each listed association type selects one caption; any other value leaves
                        // the caption empty.
                        if (iAssoType == 4) sMainCaption = WMsg.MsgManager.GetCaptions("M_8240");
                        if (iAssoType == 12) sMainCaption = WMsg.MsgManager.GetCaptions("M_8241");
                        if (iAssoType == 13) sMainCaption = WMsg.MsgManager.GetCaptions("M_8242");
                        if (iAssoType == 1) sMainCaption = WMsg.MsgManager.GetCaptions("M_348");
                        if (iAssoType == 11) sMainCaption = WMsg.MsgManager.GetCaptions("M_8244");
                        if (iAssoType == 0) sMainCaption = WMsg.MsgManager.GetCaptions("M_8245");
                        if (iAssoType == 6) sMainCaption = WMsg.MsgManager.GetCaptions("M_8551");
                        if (iAssoType == 10) sMainCaption = WMsg.MsgManager.GetCaptions("M_8247");
                        DevExpress.Utils.ToolTipControlInfo info = new DevExpress.Utils.ToolTipControlInfo(cell, sMainCaption);
                        e.Info = info;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
            }



        }

    }
}
