/*
 * Opens a document or one of its attached files in comment mode, shows consolidated comments, and
 * passes two workflow menu commands to evtShowWorkflow. OpenDocumentForCommenting runs a fixed
 * sequence: it loads the document's attachments and its own file row, checks that a file copy is
 * on the current server, stops for two status values, reuses or discards an earlier local
 * commenting session, and then opens either the document or an attachment. Which of the two it
 * opens depends on the mode from OpenComment or on the user's choice. tsmConsolidatedComment_Click
 * finds a document ID from the form's task or document object, passes it to ConsolidatedComment,
 * and then reloads the workflow with LoadWF. Errors are shown in message boxes, and
 * OpenDocumentForCommenting also logs them.
 */
using DevExpress.XtraTreeList.Columns;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Shared;

using WMsg;

namespace Workflow
{
    public partial class frmWorkspacePreview : Form
    {
        private void OpenDocumentForCommenting(int iDocID)
        {
            /////^ <summary>
            /////^ procedure to get document from server and open in comment mode, as  part of comment process
            /////^ </summary>

            string sTempPath = string.Empty;
            // Used only in mode 0, to save the user's chosen default comment option as a cache
            // entry.
            Nucleus_GateWay.cUtilities prjUtlNew = new Nucleus_GateWay.cUtilities(ref oTools);
            DataSet inDs = null;
            DataRow inRow = null;
            Shared.NucleusEnumerators.ReturnCode_Nucleus iReturnValue_New;
            // Starts as -1 cast to the enum, so it holds no success code until CreateCache sets
            // it.
            iReturnValue_New = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
            try
            {
                //^ Check the number of files and fetch data by parameters 
                string sDocName = string.Empty;
                Utilities.DocumentTools oDocMgrTools = new Utilities.DocumentTools(ref oTools);
                bool bIsMessage = false;
                int iActiveTab = 0;
                int iGetTableCount = -1;
                int iTableCount = -1;
                string sErr = "";
                string[] sSql = new string[2];
                DataSet oDsComment = null;
                DataSet oDs = new DataSet();
                string sVersionXML = string.Empty;
                string[] SqlBltin2 = new string[1];

                // The selection dialog is built up front but shown only when the mode is 0.
                frmSelectAttachFile frm = new frmSelectAttachFile(ref oTools);
                // Fills iActiveTab with the commenting mode that picks the switch branch below: 0
                // lets the user choose, 1 opens the document itself and 2 opens an attachment. It
                // also fills sVersionXML.
                oDocMgrTools.OpenComment(ref iActiveTab, ref sVersionXML);
                int CurrVerNo = 0;
                // Attached Files
                sSql[0] = "*, SELECT DOC_INFO_ASSO.DOC_ID_ASSO,DOC_INFO.VERSION_NO,DOC_INFO.REV_NO_VALUE,FI.FILE_ID,DOC_INFO_ASSO.DESCRIPTION,LINK_OBJECT_ID, FI.ORIGINAL_F_NAME " +
                                ",CASE AUTO_ATTACH WHEN 1 THEN 'YES' ELSE 'NO' END AS  AUTO_ATTACH " +
                                "FROM DOC_INFO INNER JOIN DOC_INFO_ASSO ON DOC_INFO.IDOC_ID = DOC_INFO_ASSO.LINK_OBJECT_ID AND DOC_INFO.INT_REV_NO = DOC_INFO_ASSO.LINK_OBJECT_INT_REV_NO " +
                                " AND DOC_INFO.VERSION_NO = DOC_INFO_ASSO.LINK_OBJECT_VER_NO " +
                                " LEFT JOIN FILE_INDEX FI ON " +
                                " FI.FILE_ID = DOC_INFO_ASSO.FILE_ID " +
                                "WHERE DOC_INFO_ASSO.ASSOCIATION_TYPE = " + (int)Shared.NucleusEnumerators.DbEnumerators.AssociationType.DOC_ATTACHED + " AND DOC_INFO.IDOC_ID = " + iDocID;

                // The two queries give two tables. Table 0 holds the attachments linked to this
                // document's current version and revision. Table 1 holds the document's own file
                // row, including VERSION_NO, REV_NO_VALUE and DOC_STATUS, which the later steps
                // read.
                sSql[1] = " *, SELECT DI.FILE_ID,DI.IDOC_ID,DI.VERSION_NO,DI.REV_NO_VALUE,DI.DOC_STATUS FROM DOC_INFO DI INNER JOIN FILE_INDEX FI ON DI.FILE_ID=FI.FILE_ID WHERE DI.IDOC_ID =" + iDocID;

                iGetTableCount = oTools.GetData(oTools.Native, sSql, ref oDsComment, ref sErr);

                // The call counts as successful only when it returns 1. Any other value shows sErr
                // and ends the method.
                if (iGetTableCount != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                SqlBltin2 = new string[1];
                if (oDsComment != null && oDsComment.Tables.Count > 0 && oDsComment.Tables[0].Rows.Count > 0)
                {
                    string sAtchFile = string.Empty;
                    // Builds a comma-separated list of attachment FILE_IDs for the IN clause. For
                    // example, rows with FILE_ID 5 and 7 give "5,7".
                    for (int iRow = 0; iRow < oDsComment.Tables[0].Rows.Count; iRow++)
                    {
                        if (sAtchFile == string.Empty)
                            sAtchFile = oDsComment.Tables[0].Rows[0]["FILE_ID"].ToString();
                        else
                            sAtchFile = sAtchFile + "," + oDsComment.Tables[0].Rows[iRow]["FILE_ID"].ToString();
                    }
                    // Keeps only the attachments that have a copy, either indexed or replicated,
                    // on the server given by oTools.ServerID.
                    SqlBltin2[0] = " *," +
                       "SELECT FI.FILE_ID FROM FILE_INDEX FI  WHERE FILE_ID IN (" + sAtchFile + ") AND  FI.SERVER_ID=" + oTools.ServerID +
                       " UNION " +
                       " SELECT FI.FILE_ID  FROM FILE_REPLICA FI WHERE FILE_ID IN (" + sAtchFile + ") AND FI.SERVER_ID=" + oTools.ServerID + "" ?? "";

                }
                else if (oDsComment != null && oDsComment.Tables.Count > 1 && oDsComment.Tables[0].Rows.Count == 0)
                {

                    // With no attachments, the same server check is made on the document's own
                    // file instead.
                    SqlBltin2[0] = " *," +
                      "SELECT FI.FILE_ID FROM FILE_INDEX FI INNER JOIN DOC_INFO DI ON DI.FILE_ID=FI.FILE_ID WHERE IDOC_ID =" + iDocID + " AND  FI.SERVER_ID=" + oTools.ServerID + "" +
                      " UNION " +
                      " SELECT FI.FILE_ID  FROM FILE_REPLICA FI INNER JOIN DOC_INFO DI ON DI.FILE_ID=FI.FILE_ID WHERE  IDOC_ID = " + iDocID + " AND FI.SERVER_ID=" + oTools.ServerID + "" ?? "";
                }
                iGetTableCount = oTools.GetData(oTools.Native, SqlBltin2, ref oDs, ref sErr);
                if (iGetTableCount != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // An empty result means the file has no copy on this server. The throw goes to the
                // catch below, which shows the message and logs it.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count == 0)
                {
                    sErr = "As per project settings file replication is blocked and therefore document cannot be opened for commenting.";
                    throw (new Exception(sErr));
                }
                if (oDsComment != null && oDsComment.Tables.Count > 1 && oDsComment.Tables[1].Rows.Count > 0)
                {
                    // CurrVerNo is compared below with the version of an earlier commenting
                    // session for this user.
                    CurrVerNo = Convert.ToInt32(oDsComment.Tables[1].Rows[0]["VERSION_NO"].ToString());
                    int DOC_STATUS = oTools.ConvertToInt(oDsComment.Tables[1].Rows[0]["DOC_STATUS"].ToString());
                    // Status values 3 and 4 stop the process before any session or file is
                    // touched.
                    if (DOC_STATUS == 3 || DOC_STATUS == 4)
                    {
                        MessageBox.Show("Comment files cannot be added in this status.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                SqlBltin2 = new string[1];
                DataSet oDatafetch2 = new DataSet();
                // Looks for an earlier commenting session by this login on this document. The row
                // holds the local file PATH and the VERSION_NO it was opened at.
                SqlBltin2[0] = "*,SELECT LOGIN_NAME, PATH, IDOC_ID, MACHINE_NAME,VERSION_NO FROM     DOCUMENT_COMMENTING " +
                                " WHERE   LOGIN_NAME = N'" + oTools.CompileSQL(oTools.LoginName) + "' AND IDOC_ID=" + iDocID;

                iGetTableCount = oTools.GetData(oTools.Native, SqlBltin2, ref oDatafetch2, ref sErr);
                if (oDatafetch2 != null && oDatafetch2.Tables.Count > 0 && oDatafetch2.Tables[0].Rows.Count > 0)
                {
                    // The saved session is for a different version than the current one. No on
                    // M_9009 keeps the old session and reopens its local file if it still exists.
                    // Yes deletes the session row so that a fresh copy is opened below.
                    if (CurrVerNo != oTools.ConvertToInt(oDatafetch2.Tables[0].Rows[0]["VERSION_NO"].ToString()))
                    {
                        if (MessageBox.Show(MsgManager.GetMessage("M_9009"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            if (File.Exists(oDatafetch2.Tables[0].Rows[0]["PATH"].ToString()))
                            {
                                oDocMgrTools.OpenFile(oDatafetch2.Tables[0].Rows[0]["PATH"].ToString(), ref sErr);
                                return;
                            }
                            else
                            {
                                // The local file of the old session is missing. No on M_9010 ends
                                // the method after warning M_9011. Yes falls through and opens the
                                // document again.
                                if (MessageBox.Show(MsgManager.GetMessage("M_9010"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    MessageBox.Show(MsgManager.GetMessage("M_9011"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            string[] SQL = new string[1];
                            string[] sReturn = new string[1];
                            SQL[0] = "DELETE FROM DOCUMENT_COMMENTING WHERE LOGIN_NAME = N'" + oTools.CompileSQL(oTools.LoginName) + "' AND IDOC_ID=" + iDocID;
                            iTableCount = oTools.ExecuteSQL(oTools.Native, SQL, ref sReturn, ref sErr);
                        }
                    }
                    else
                    {
                        // Same version: the existing local copy is reopened and nothing is fetched
                        // again.
                        if (File.Exists(oDatafetch2.Tables[0].Rows[0]["PATH"].ToString()))
                        {
                            oDocMgrTools.OpenFile(oDatafetch2.Tables[0].Rows[0]["PATH"].ToString(), ref sErr);
                            return;
                        }
                        else
                        {
                            if (MessageBox.Show(MsgManager.GetMessage("M_9010"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                MessageBox.Show(MsgManager.GetMessage("M_9011"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                }

                // Mode 2 with no attachment rows: if the document row exists, CreateSpecter makes
                // an attachment, and its row is copied into table 0 so the switch can open it.
                if (iActiveTab == 2 && oDsComment.Tables[0].Rows.Count == 0)
                {
                    if (oDsComment.Tables[1].Rows.Count > 0)
                    {
                        Utilities.DocumentTools oCommentTool = new Utilities.DocumentTools(ref oTools);
                        DataSet dsCheck = new DataSet();

                        iGetTableCount = oCommentTool.CreateSpecter(iDocID, ref dsCheck, ref sErr);
                        if (iGetTableCount == 1)
                        {
                            // REV_NO_VALUE is not set here. The mode 2 branch fills it from the
                            // document row before opening.
                            DataRow dr = oDsComment.Tables[0].NewRow();
                            dr["DOC_ID_ASSO"] = dsCheck.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                            dr["VERSION_NO"] = dsCheck.Tables[0].Rows[0]["LINK_OBJECT_VER_NO"].ToString();
                            dr["FILE_ID"] = dsCheck.Tables[0].Rows[0]["FILE_ID"].ToString();
                            dr["DESCRIPTION"] = dsCheck.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                            dr["LINK_OBJECT_ID"] = dsCheck.Tables[0].Rows[0]["LINK_OBJECT_ID"].ToString();
                            dr["ORIGINAL_F_NAME"] = dsCheck.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString();
                            dr["AUTO_ATTACH"] = dsCheck.Tables[0].Rows[0]["AUTO_ATTACH"].ToString();
                            oDsComment.Tables[0].Rows.Add(dr);
                            oDsComment.AcceptChanges();
                            if (oDsComment != null && oDsComment.Tables.Count > 0 && oDsComment.Tables[0].Rows.Count > 0)
                            {
                                // The check here is on the row count of table 0 after the new row
                                // was added. If it holds more than one row, M_9013 is shown and
                                // the method stops without opening anything.
                                if (oDsComment.Tables[0].Rows.Count > 1)
                                {
                                    MessageBox.Show(MsgManager.GetMessage("M_9013"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        else if (iGetTableCount == 2 || iGetTableCount == 0)
                        {
                            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.Close();
                            this.Dispose();
                        }
                    }
                }

                if (oDsComment != null && oDsComment.Tables.Count > 0)
                {
                    switch (iActiveTab)
                    {
                        case 0:
                            frm.oDsSpecter = oDsComment;
                            frm.ShowDialog();
                            // The dialog may change the rows, so its dataset is copied back. The
                            // dialog's result value then replaces the mode.
                            oDsComment = frm.oDsSpecter.Copy();
                            bIsMessage = frm.isShowMessage;
                            iActiveTab = frm.DialogResult;

                            // When the dialog asks to keep the choice and the result is above 0,
                            // the result's name in OpenForCommentingOptions is stored as a
                            // user-level DEFAULT_COMMENT_OPTIONS cache update. For example, a
                            // result of 2 stores the name of the enum member whose value is 2.
                            if (bIsMessage && iActiveTab > 0)
                            {
                                sVersionXML = Enum.GetName(typeof(Shared.NucleusEnumerators.Utilities.OpenForCommentingOptions), iActiveTab);
                                inDs = new DataSet();
                                // GetSchemaCreateCache supplies the empty INPUT_MAIN table. One
                                // row is added to it and accepted before CreateCache reads it.
                                if (prjUtlNew.GetSchemaCreateCache(ref inDs, ref sErr) == Shared.NucleusEnumerators.ReturnCode_Nucleus.FuncFailed)
                                {
                                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }

                                inRow = inDs.Tables["INPUT_MAIN"].NewRow();
                                inRow["PROCESS_ID"] = (int)Shared.NucleusEnumerators.DbEnumerators.CacheProcessType.UPDATE;
                                inRow["CACHE_TYPE"] = (int)Shared.NucleusEnumerators.DbEnumerators.CacheType.DEFAULT_COMMENT_OPTIONS;
                                inRow["CACHE_ITEM_TYPE"] = (int)Shared.NucleusEnumerators.DbEnumerators.CacheItemType.USER;
                                inRow["CACHE_VALUE"] = sVersionXML;

                                inDs.Tables["INPUT_MAIN"].Rows.Add(inRow);
                                inDs.AcceptChanges();

                                iReturnValue_New = prjUtlNew.CreateCache(ref inDs, ref sErr);
                                // Only a Rollback return code is mapped to 1. Any other code leads
                                // to the M_1596 warning with sErr appended. The method continues
                                // in either case.
                                if (iReturnValue_New == Shared.NucleusEnumerators.ReturnCode_Nucleus.Rollback)
                                {
                                    iGetTableCount = 1;
                                }
                                else
                                {
                                    iGetTableCount = -1;
                                }

                                if (iGetTableCount != 1)
                                {
                                    MessageBox.Show((oTools.GetMessage(MsgManager.GetMessage("M_1596"), (int)Shared.NucleusEnumerators.DbEnumerators.LanguageResource.RF_MSG_LABEL_EMAIL_TYPE, true) + sErr), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            if (oDsComment != null && oDsComment.Tables.Count > 0)
                            {
                                // "No" in sIsDoc sends the attachment in table 0 to
                                // OpenSpecterForCommenting. Any other value opens the document's
                                // own row from table 1.
                                if (frm.sIsDoc == "No")
                                {
                                    if (oDsComment.Tables[0].Rows.Count > 0)
                                    {
                                        // A row from CreateSpecter has no REV_NO_VALUE, so it
                                        // takes the document's revision from table 1 before
                                        // opening.
                                        if (oDsComment.Tables[0].Columns.Contains("REV_NO_VALUE") && oDsComment.Tables[0].Rows[0]["REV_NO_VALUE"].ToString() == string.Empty)
                                        {
                                            oDsComment.Tables[0].Rows[0]["REV_NO_VALUE"] = oDsComment.Tables[1].Rows[0]["REV_NO_VALUE"].ToString();
                                        }
                                        // A result below 1 means the open failed. sDocName then
                                        // carries the text that is thrown and shown by the catch.
                                        if (oDocMgrTools.OpenSpecterForCommenting(oDsComment.Tables[0], iDocID, ref sDocName) < 1)
                                            throw (new Exception(sDocName));
                                    }
                                }
                                else
                                {
                                    if (oDsComment.Tables[1].Rows.Count > 0)
                                    {
                                        if (oDocMgrTools.OpenDocForCommenting(oDsComment.Tables[1], iDocID, ref sDocName) < 1)
                                            throw (new Exception(sDocName));
                                    }
                                }
                            }
                            break;
                        // Mode 1 always opens the document itself when its row exists, and ignores
                        // any attachments.
                        case 1:
                            if (oDsComment.Tables[1].Rows.Count > 0)
                            {
                                if (oDocMgrTools.OpenDocForCommenting(oDsComment.Tables[1], iDocID, ref sDocName) < 1)
                                    throw (new Exception(sDocName));
                            }
                            break;
                        case 2:
                            // Mode 2 with exactly one attachment opens it directly. With several,
                            // ViewSpecter lets the user narrow the list. With none, the document
                            // itself is opened instead.
                            if (oDsComment.Tables[0].Rows.Count == 1)
                            {
                                // Both tables must have REV_NO_VALUE before it is copied, and the
                                // copy is made only when the attachment's value is empty.
                                if (oDsComment.Tables[0].Columns.Contains("REV_NO_VALUE") && oDsComment.Tables[1].Columns.Contains("REV_NO_VALUE") && oDsComment.Tables[0].Rows[0]["REV_NO_VALUE"].ToString() == string.Empty)
                                {
                                    oDsComment.Tables[0].Rows[0]["REV_NO_VALUE"] = oDsComment.Tables[1].Rows[0]["REV_NO_VALUE"].ToString();
                                }
                                if (oDocMgrTools.OpenSpecterForCommenting(oDsComment.Tables[0], iDocID, ref sDocName) < 1)
                                    throw (new Exception(sDocName));
                            }
                            else if (oDsComment.Tables[0].Rows.Count > 0)
                            {
                                bool bIsToCreate = false;
                                oTools.oIShowObj.ViewSpecter(ref oDsComment, ref bIsToCreate);
                                if (oDsComment != null && oDsComment.Tables.Count > 0 && oDsComment.Tables[0].Rows.Count > 0)
                                {
                                    // If more than one row is left after ViewSpecter, the method
                                    // ends and nothing is opened.
                                    if (oDsComment.Tables[0].Rows.Count > 1)
                                    {
                                        return;
                                    }
                                    if (oDocMgrTools.OpenSpecterForCommenting(oDsComment.Tables[0], iDocID, ref sDocName) < 1)
                                        throw (new Exception(sDocName));
                                }
                            }
                            else
                            {
                                if (oDsComment.Tables[1].Rows.Count > 0)
                                {
                                    if (oDocMgrTools.OpenDocForCommenting(oDsComment.Tables[1], iDocID, ref sDocName) < 1)
                                        throw (new Exception(sDocName));
                                }
                            }
                            break;
                    }
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The log entry uses the method and form names so that the failure can be traced.
                // Any error raised while logging is swallowed, so the catch block never throws.
                try { oTools.ErrorLog(err.ToString(), err.Message, "OpenDocumentForCommenting", this.Name, "WorkFlow"); }
                catch { }
                ////^ to avoid error in SMTP settings or NETWORK issue while sending exception messages
            }
        }

        private void tsmComplete_Click(object sender, System.EventArgs e)
        {
            
            // Raises the workflow event with code 3 only when a handler is attached.
            if (evtShowWorkflow != null) evtShowWorkflow.Invoke(3);
        }

        private void tsmClose_Click(object sender, System.EventArgs e)
        {
            // Raises the workflow event with code 4 only when a handler is attached.
            if (evtShowWorkflow != null) evtShowWorkflow.Invoke(4);
            
        }

        private void tsmConsolidatedComment_Click(object sender, System.EventArgs e)
        {
            try
            {
                int iDocId = 0;
                int iGetTableCount = -1;
                DataSet oDs = new DataSet();
                // A task must first be resolved to a document. The first query finds linked
                // objects with LINK_TYPE 0 and OBJECT_TYPE 0, and the second counts every object
                // linked to the task.
                if (sObjType == "TSK")
                {
                    string[] sBltin = new string[2];
                    sBltin[0] = string.Format("*,SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID = {0} AND LINK_TYPE = 0 AND OBJECT_TYPE=0", iObjId);
                    sBltin[1] = string.Format("*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID = {0} ", iObjId);
                    iGetTableCount = oTools.GetData(oTools.Native, sBltin, ref oDs, ref sErr);
                    if (iGetTableCount > 0 && oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // If the task has more than one linked object of any type, the user picks
                        // the document, and -1 cancels. Otherwise the first matching OBJECT_ID is
                        // used, and iDocId stays 0 if it does not parse.
                        if (oDs.Tables[1].Rows.Count > 1)
                        {
                            iDocId = GetDocIDFromMultipleWindow();
                            if (iDocId == -1)
                                return;
                        }
                        else
                        {
                            Int32.TryParse(oDs.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iDocId);
                        }

                    }
                    else
                        return;
                }
                else if (sObjType == "DOC")
                {
                    iDocId = iObjId;
                }
                ConsolidatedComment(iDocId);
                // Reloads the workflow view after the consolidated comments have been shown.
                LoadWF();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(err.ToString(), err.Message, "OpenDocumentForCommenting", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void ConsolidatedComment(int iDocID)
        {
            ///^<summary>
            ///^ To Open Consolidated  Comment
            ///^</summary>
            string sErr = "";
            string[] SqlBltin = new string[1];
            DataSet oDs = null;
            int iRevNo = 0;
            int iGetTableCount = -1;
            try
            {
                // Only INT_REV_NO is read. If no row is returned, iRevNo stays 0.
                SqlBltin[0] = "*, SELECT DOC_INFO.VERSION_NO, INT_REV_NO " +
                              " FROM DOC_INFO" +
                             " WHERE DOC_INFO.IDOC_ID = " + iDocID + "";
                iGetTableCount = oTools.GetData(oTools.Native, SqlBltin, ref oDs, ref sErr);
                if (iGetTableCount != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    iRevNo = Convert.ToInt32(oDs.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                }
                // The temporary comment folder is removed after the consolidated view, with all
                // its contents. It is <ApplicationPath>\WRENCH TEMP\Comment, and nothing is done
                // if it does not exist.
                oTools.oIShowObj.ConsolidatedComments(iDocID, iRevNo);
                string sFolder = Path.Combine(oTools.ApplicationPath, "WRENCH TEMP", "Comment");
                if (Directory.Exists(sFolder))
                {
                    Directory.Delete(sFolder, true);
                }

            }
            catch (Exception err)
            {
                // Errors here are shown but not logged, unlike in the other two handlers.
                MessageBox.Show(err.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }
    }
}
