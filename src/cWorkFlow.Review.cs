/*
 * Resolves a selection of tasks or documents to document IDs. For the current login, it then
 * either sends pending review comments to the server or runs CheckIn_CheckOut on documents that
 * carry a COUT_BY value. validateOpenforReview and validateCheckOut share the same first half: TSK
 * rows become a TASK_ID list looked up in WBS_OBJECTS, DOC rows are projected to an IDOC_ID
 * column, and Get_DocumentDetails loads the details. The review path reads
 * DOCUMENT_REVIEW_COMMENTING and, for a single hit, calls GetDocumentLatestRevNO, queries the
 * type-4 associations and passes them to CommentRejectionServer, which uploads the file and
 * records it through ProcessReviewedComments. The check path calls CheckInDoc for one row or
 * MultipleCheckIn for several, and Is_Show_Wf_Force_Clsoed_Entry reads one SYS_CONFIG flag.
 */
#region Using
using System;
using System.Data;
using System.IO;
using Shared;
using System.Windows.Forms;
using Utilities;
#endregion
namespace Workflow
{
    public partial class cWorkFlow
    {
        #region validateOpenforReview
        /// <summary>
        /// Returns 1 when the selection is empty, of another type, has no linked documents or has
        /// no commenting rows for this login, and also when the user answers No. Returns -1 on any
        /// exception or when CommentRejectionServer leaves text in sErr. Otherwise it returns the
        /// value of the last GetData call on the path taken.
        /// </summary>
        public int validateOpenforReview(DataSet oDsDoc, int iUI, ref string sErr)
        {
            int iReturn = -1;
            int iIDocID = -1;
            int iDocRevNO = -1;
            string sCurrentRevno = string.Empty;
            int istEntry = 0;
            string sIDocID = string.Empty;
            string[] sFilter = new string[1];
            string sMsg = string.Empty;
            System.Collections.Generic.List<int> lstCommentingList = new System.Collections.Generic.List<int>();
            IShowObjects oIShowObjects;
            DocumentTools oDocTools;
            DataSet oDsDocID = new DataSet();
            DataSet oDs = new DataSet();
            DataSet oDsRelTaskDoc = new DataSet();
            DataRow[] oRows = null;
            string sReviewedPath = string.Empty;
            try
            {
                oIShowObjects = oTools.oIShowObj;
                // A null DataSet, one with no tables, or one whose first table has no rows falls
                // through to the else branch and returns 1.
                if (oDsDoc != null && oDsDoc.Tables.Count > 0 && oDsDoc.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's OBJECT_TYPE picks the branch, so the whole selection is
                    // treated as that type.
                    if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                    {
                        // Builds a comma list from the selected rows. For example, TASK_ID values
                        // 12 and 15 give "12, 15". OBJECT_ID is used when the table has no TASK_ID
                        // column.
                        for (int i = 0; i < oDsDoc.Tables[0].Rows.Count; i++)
                        {
                            if (sIDocID.Length > 0)
                                sIDocID += ", ";

                            if (oDsDoc.Tables[0].Columns.Contains("TASK_ID"))
                                sIDocID += oDsDoc.Tables[0].Rows[i]["TASK_ID"].ToString();
                            else
                                sIDocID += oDsDoc.Tables[0].Rows[i]["OBJECT_ID"].ToString();
                        }
                        // Maps each task to its linked document rows (LINK_TYPE=0, OBJECT_TYPE=0).
                        // OBJECT_ID is aliased to IDOC_ID so the merged table has the same column
                        // name as the DOC branch builds.
                        sFilter[0] = "*, SELECT OBJECT_ID AS IDOC_ID, TASK_ID FROM  WBS_OBJECTS WHERE LINK_TYPE=0 AND OBJECT_TYPE=0 AND TASK_ID IN(" + sIDocID + ")";
                        iReturn = oTools.GetData(oTools.Native, sFilter, ref oDsRelTaskDoc, ref sErr);
                        // A task with no linked documents returns 1 straight away, before the
                        // iFromSendWindow reset at the end of the method.
                        if (oDsRelTaskDoc != null && oDsRelTaskDoc.Tables.Count > 0 && oDsRelTaskDoc.Tables[0].Rows.Count > 0)
                        {
                            oDsDocID.Merge(oDsRelTaskDoc);
                        }
                        else
                            return 1;
                    }
                    else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                    {
                        // ToTable with distinct=false keeps duplicate IDs and copies only the one
                        // named column.
                        DataTable oDt = new DataTable();
                        if (oDsDoc.Tables[0].Columns.Contains("IDOC_ID"))
                            oDt = new DataView(oDsDoc.Tables[0]).ToTable(false, "IDOC_ID");
                        else
                        {
                            oDt = new DataView(oDsDoc.Tables[0]).ToTable(false, "OBJECT_ID");
                            // Renamed so that later code can always read IDOC_ID, whichever column
                            // the selection supplied.
                            oDt.Columns["OBJECT_ID"].ColumnName = "IDOC_ID";
                        }
                        // oDsDocID starts empty, so after this merge its Tables[0] is this
                        // one-column projection.
                        oDsDocID.Merge(oDt);
                    }
                    else return 1;

                    // iReturn is passed by ref and also receives the return value. A -1 result
                    // becomes an exception carrying sErr.
                    iReturn = oIShowObjects.Get_DocumentDetails(oDsDocID, ref oDs, ref iReturn, ref sErr);
                    if (iReturn == -1)
                        throw new Exception(sErr);

                    // This exception has no message, so the catch stores the default Exception
                    // message in sErr.
                    if (oDs == null || oDs.Tables.Count == 0 || oDs.Tables[0].Rows.Count == 0)
                        throw new Exception();

                    string sIIDs = string.Empty;
                    int itj = 0;
                    // The ID list comes from oDsDocID rather than the detail rows. For example,
                    // IDs 101 and 102 give "101,102".
                    for (itj = 0; itj < oDsDocID.Tables[0].Rows.Count; itj++)
                    {
                        if (sIIDs.ToString().Length < 1)
                        {
                            sIIDs = oDsDocID.Tables[0].Rows[itj]["IDOC_ID"].ToString();
                        }
                        else
                        {
                            sIIDs = sIIDs + "," + oDsDocID.Tables[0].Rows[itj]["IDOC_ID"].ToString();
                        }
                    }
                    DataSet oDsRevInfo = new DataSet();
                    if (sIIDs.Length > 0)
                    {
                        // Limits the commenting rows to the current login. The login goes through
                        // CompileSQL before it is placed inside the N'...' literal.
                        sFilter[0] = "*,SELECT ID, LOGIN_NAME, PATH, IDOC_ID, MACHINE_NAME,VERSION_NO "
                                  + "FROM DOCUMENT_REVIEW_COMMENTING "
                                  + "WHERE   IDOC_ID IN(" + sIIDs + ") AND LOGIN_NAME =  N'" + oTools.CompileSQL(oTools.LoginName) + "'";
                        iReturn = oTools.GetData(oTools.Native, sFilter, ref oDsRevInfo, ref sErr);
                    }
                    else
                    {
                        // An empty ID list returns 1 without resetting iFromSendWindow.
                        return 1;
                    }
                    // oRows stays null when the query returns no rows, so the check below returns
                    // 1.
                    if (oDsRevInfo != null && oDsRevInfo.Tables.Count > 0 && oDsRevInfo.Tables[0].Rows.Count > 0)
                    {
                        // DataTable.Select's ISNULL treats a null LOGIN_NAME as '', so only rows
                        // with a non-empty login are kept.
                        oRows = oDsRevInfo.Tables[0].Select("ISNULL(LOGIN_NAME,'')<>''");
                    }
                    if (oRows == null)
                        return 1;
                    if (oRows.Length != 0)
                    {
                        // Both object types load the same message id.
                        if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                        {
                            sMsg = WMsg.MsgManager.GetMessage("M_9017");
                        }
                        else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                        {
                            sMsg = WMsg.MsgManager.GetMessage("M_9017");
                        }
                        // With exactly one commenting row, the comments are sent to the server for
                        // that document.
                        if (oRows.Length == 1)
                        {
                            int.TryParse(oRows[0]["IDOC_ID"].ToString(), out iIDocID);
                            // PATH is taken from the first commenting row only when this local
                            // folder exists. Otherwise sReviewedPath stays empty,
                            // CommentRejectionServer's File.Exists check fails, and this method
                            // returns -1.
                            string sTemporaryFilePath = System.IO.Path.Combine(oTools.ApplicationPath, "WRENCH TEMP", "Comments");
                            if (Directory.Exists(sTemporaryFilePath))
                            {
                                sReviewedPath = oDsRevInfo.Tables[0].Rows[0]["PATH"].ToString();
                            }
                            // iDocRevNO keeps -1 when DOC_INFO has no usable revision, and that -1
                            // then goes into the association query below.
                            GetDocumentLatestRevNO(iIDocID, ref sCurrentRevno, ref iDocRevNO, ref sErr);
                            // A fresh DataSet keeps the association rows apart from the commenting
                            // rows that were read earlier.
                            oDsRevInfo = new DataSet();
                            // Selects type-4 associations at the document's current internal
                            // revision and version, with an upper-cased file name for matching. An
                            // empty result is handled by CommentRejectionServer, which adds a
                            // placeholder row.
                            sFilter[0] = @"*,SELECT DIA.DOC_ID_ASSO,FI.ORIGINAL_F_NAME,UPPER(FI.ORIGINAL_F_NAME) AS ORIGINAL_F_NAME_UPPER,DIA.FILE_ID,'1' AS ICHK,DIA.CREATED_BY,DI.REV_NO_VALUE,
                            DIA.DESCRIPTION,DIA.LINK_OBJECT_INT_REV_NO,DIA.LINK_OBJECT_VER_NO FROM DOC_INFO DI INNER JOIN
                            DOC_INFO_ASSO DIA ON DI.IDOC_ID=DIA.LINK_OBJECT_ID AND DIA.LINK_OBJECT_VER_NO =DI.VERSION_NO
                            INNER JOIN FILE_INDEX FI ON DIA.FILE_ID=FI.FILE_ID WHERE 
                            DIA.LINK_OBJECT_ID=" + iIDocID + " AND DIA.LINK_OBJECT_INT_REV_NO=" + iDocRevNO + " AND DIA.ASSOCIATION_TYPE=4";
                            iReturn = oTools.GetData(oTools.Native, sFilter, ref oDsRevInfo, ref sErr);
                            // Nothing is uploaded unless the user confirms. Answering No returns
                            // 1.
                            if (MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                CommentRejectionServer(sReviewedPath, oDsRevInfo, iIDocID, ref sErr);
                                // CommentRejectionServer returns void, so a non-empty sErr is its
                                // only sign of failure.
                                if (!string.IsNullOrEmpty(sErr))
                                    iReturn = -1;
                            }
                            else
                                iReturn = 1;
                        }
                        // With several commenting rows, a single confirmation sends every IDOC_ID
                        // to AddComment with a first argument of 1.
                        if (oRows.Length > 1)
                        {
                            if (MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                lstCommentingList.Clear();
                                for (int i = 0; i < oRows.Length; i++)
                                {
                                    iIDocID = -1;
                                    // TryParse sets iIDocID to 0 on failure, which overwrites the
                                    // -1 set just above, so a non-numeric IDOC_ID is passed on as
                                    // 0.
                                    int.TryParse(oRows[i]["IDOC_ID"].ToString(), out iIDocID);
                                    lstCommentingList.Add(iIDocID);
                                    oIShowObjects.AddComment(1, iIDocID);
                                }
                            }
                            else
                                iReturn = 1;
                        }
                    }
                    else iReturn = 1;
                }
                else
                {
                    iReturn = 1;
                }
            }
            catch (Exception ec)
            {
                // The error is logged inside its own try so that a logging failure cannot replace
                // the error being returned.
                iReturn = -1;
                sErr = ec.Message;
                try { oTools.ErrorLog(ec.ToString(), ec.Message, "validateCheckOut", "cWorkFlows.cs", "Workflow"); }
                catch { }
                oTools.iFromSendWindow = 0;
            }
            // This reset runs after a normal finish and after the catch, but the early return 1
            // paths above skip it.
            oTools.iFromSendWindow = 0;
            return iReturn;
        }
        #endregion
        #region GetDocumentLatestRevNO
        /// <summary>
        /// Reads INT_REV_NO and REV_NO_VALUE for one document. It sets both ref values and returns
        /// 1 only when GetData returns 1, a row exists, INT_REV_NO is non-null and non-empty, and
        /// REV_NO_VALUE is non-empty. In every other case it returns -1 and leaves the refs
        /// unchanged.
        /// </summary>
        public int GetDocumentLatestRevNO(int iDocID, ref string sCurrentRevno, ref int iDocRevNO, ref string sErr)
        {
            string[] sFilter = null;
            DataSet oDataSet = null;
            int iReturn = -1;
            try
            {
                sFilter = new string[1];
                oDataSet = new DataSet();

                sFilter[0] = "*,SELECT INT_REV_NO,REV_NO_VALUE FROM DOC_INFO WHERE IDOC_ID=" + iDocID;
                if (oTools.GetData(oTools.Native, sFilter, ref oDataSet, ref sErr) == 1)
                {
                    if (oDataSet != null && oDataSet.Tables.Count > 0 && oDataSet.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row is read. An empty REV_NO_VALUE rejects the row even
                        // when INT_REV_NO is set.
                        if (oDataSet.Tables[0].Rows[0]["INT_REV_NO"] != DBNull.Value && oDataSet.Tables[0].Rows[0]["INT_REV_NO"].ToString().Length > 0 && oDataSet.Tables[0].Rows[0]["REV_NO_VALUE"].ToString().Length > 0)
                        {
                            // sCurrentRevno is assigned before the conversion, so a non-numeric
                            // INT_REV_NO leaves sCurrentRevno updated while iDocRevNO keeps its
                            // old value and the catch returns -1.
                            sCurrentRevno = oDataSet.Tables[0].Rows[0]["REV_NO_VALUE"].ToString();
                            iDocRevNO = Convert.ToInt32(oDataSet.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                            iReturn = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                iReturn = -1;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, " ", "DocumentTools", "Document");
                }
                catch { }
            }
            finally
            {
                // Clearing these locals has no effect on the ref outputs that were already
                // written.
                sFilter = null;
                oDataSet = null;
            }
            return iReturn;
        }
        #endregion GetDocumentLatestRevNO

        #region CommentRejectionServer
        /// <summary>
        /// Uploads sConsolidatedFile and picks a FILE_ID from oDsFind. It then looks up the login's
        /// open routing step for the document and submits one INPUT_MAIN row to
        /// ProcessReviewedComments. Failures reach the caller only through sErr, apart from the
        /// schema-load early return.
        /// </summary>
        public void CommentRejectionServer(string sConsolidatedFile, DataSet oDsFind, int iDId, ref string sErr)
        {
            int iReturn = -1;
            int iFileID = -1;
            System.Collections.Generic.List<int> lstRelDocID = new System.Collections.Generic.List<int>();
            string sIDocIDs = string.Empty;

            string sOriginalFileName = string.Empty;
            string sReviewedPath = string.Empty;
            string sLPath = string.Empty;
            string sCurrentRevno = string.Empty;
            string sCurrentDate = string.Empty;
            string sMsg = string.Empty;
            string sWIMASLog = string.Empty;
            string sISOTaskDocuments = string.Empty;
            // The wait cursor is restored in finally, which also runs on the early returns inside
            // the try.
            Cursor.Current = Cursors.WaitCursor;
            DataSet oDSLInput = new DataSet();
            DataSet oDsRunHistory = new DataSet();
            DataRow oDR = null;
            string sDescription = string.Empty;
            string[] sFilter = new string[1];
            int iRun_ID = -1;
            int iRHID = -1;
            int iRHSubID = -1;
            int iFileExist = -1;
            int iDocID = iDId;
            try
            {
                Nucleus_GateWay.cFileManager oFMgr = new Nucleus_GateWay.cFileManager(ref oTools);
                Nucleus_GateWay.cDocument oDocMgr = new Nucleus_GateWay.cDocument(ref oTools);
                FileManager.FileManager oFMgrOrg = new FileManager.FileManager(ref oTools);

                //** WIMAS Temporary folder path : **//
                string TempPath = Path.Combine(oTools.ApplicationPath, "WRENCH TEMP", "Comments");
                //** Document Related Tools Object  **//
                DocumentTools oDT = new DocumentTools(ref oTools);

                // The schema call supplies oDSLInput, including the INPUT_MAIN table filled below.
                // A -1 result returns without throwing.
                if ((int)oDocMgr.GetSchemaReviewedComments(ref oDSLInput, ref sErr) == -1)
                    return;
                iReturn = 1;

                // iReturn is 1 once the schema is loaded; a placeholder row is built when the
                // document has no type-4 associations.
                if (iReturn == 1)
                {
                    // A placeholder is built only when oDsFind has a first table with zero rows. A
                    // null oDsFind skips this step and leaves iFileID at -1.
                    if (oDsFind != null && oDsFind.Tables.Count > 0 && oDsFind.Tables[0].Rows.Count == 0)
                    {
                        DataSet oDsSpecter = new DataSet();
                        // The placeholder reads Rows[0] of the CreateSpecter result directly. If
                        // no row comes back, the indexing throws and the catch turns the exception
                        // into sErr.
                        iReturn = oDT.CreateSpecter(iDocID, ref oDsSpecter, ref sErr);
                        DataRow oDRow = oDsFind.Tables[0].NewRow();
                        // Only FILE_ID, both file-name columns and LINK_OBJECT_VER_NO are filled.
                        // The other columns of the new row stay null.
                        oDRow["FILE_ID"] = int.Parse(oDsSpecter.Tables[0].Rows[0]["FILE_ID"].ToString());
                        oDRow["ORIGINAL_F_NAME"] = oDsSpecter.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString();
                        oDRow["ORIGINAL_F_NAME_UPPER"] = oDsSpecter.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString().ToUpper();
                        oDRow["LINK_OBJECT_VER_NO"] = oDsSpecter.Tables[0].Rows[0]["LINK_OBJECT_VER_NO"].ToString();
                        oDsFind.Tables[0].Rows.Add(oDRow);
                    }
                }
                if (oDsFind != null && oDsFind.Tables.Count > 0 && oDsFind.Tables[0].Rows.Count > 0)
                {
                    // File-name matching is used only when there are several candidates. For
                    // example, C:\x\PLAN_A_CONSOLIDATED_3.pdf becomes PLAN_A_CONSOLIDATED_3.
                    // LastIndexOf returns 6, so the name is trimmed to PLAN_A and the row whose
                    // ORIGINAL_F_NAME_UPPER is PLAN_A.PDF is looked for.
                    if (oDsFind.Tables[0].Rows.Count > 1)
                    {
                        string sReadFileName = string.Empty;
                        sReadFileName = Path.GetFileNameWithoutExtension(sConsolidatedFile);
                        int iIndexof = sReadFileName.LastIndexOf("_CONSOLIDATED_");
                        // Requiring an index above 0 skips names that start with the marker, since
                        // they would leave an empty prefix.
                        if (iIndexof > 0)
                        {
                            sReadFileName = sReadFileName.Substring(0, iIndexof);
                            try
                            {
                                DataRow[] drs = null;
                                // Comparing upper-cased values on both sides makes the match
                                // ignore case.
                                if (oDsFind.Tables[0].Columns.Contains("ORIGINAL_F_NAME_UPPER"))
                                    drs = oDsFind.Tables[0].Select("ORIGINAL_F_NAME_UPPER='" + oTools.CompileSQL(sReadFileName).ToUpper() + ".PDF'");
                                else
                                {
                                    drs = oDsFind.Tables[0].Select("ORIGINAL_F_NAME='" + oTools.CompileSQL(sReadFileName) + ".PDF'");
                                    if (drs.Length != 0)
                                    {
                                        drs = oDsFind.Tables[0].Select("ORIGINAL_F_NAME='" + oTools.CompileSQL(sReadFileName) + ".pdf'");
                                    }
                                    if (drs.Length != 0)
                                    {
                                        drs = oDsFind.Tables[0].Select("ORIGINAL_F_NAME='" + oTools.CompileSQL(sReadFileName) + ".Pdf'");
                                    }
                                }
                                // When several rows match, the first one wins.
                                if (drs.Length != 0)
                                {
                                    iFileID = oTools.ConvertToInt(drs[0]["FILE_ID"].ToString());
                                }
                            }
                            catch { }
                        }
                    }
                    // Falls back to the first row's FILE_ID when there is a single candidate, no
                    // match, or a matched FILE_ID of 0 or less. int.Parse throws on a non-numeric
                    // value.
                    if (!(iFileID > 0))
                        iFileID = int.Parse(oDsFind.Tables[0].Rows[0]["FILE_ID"].ToString());
                }
                // The file must still exist on disk before upload. A missing file raises an error,
                // which the catch below hands back through sErr.
                if (!File.Exists(sConsolidatedFile))
                {
                    sErr = WMsg.MsgManager.GetMessage("M_17259");
                    throw new Exception(sErr);
                }

                // A result below 1 counts as a failed upload. sLPath receives the location that is
                // stored below as REVIEWED_FILE_URL.
                if ((oFMgr.UploadFile(sConsolidatedFile, ref sLPath, ref iFileExist, ref sErr, -1, null)) < 1)
                {
                    sWIMASLog = sErr.ToString();
                    throw new Exception(sWIMASLog);
                }
                // Without a FILE_ID nothing is recorded, although the upload above has already
                // run.
                if (iFileID > 0)
                {
                    // The UNION covers a document routed directly (WF_RUN OBJECT_TYPE 'DOC') and a
                    // document reached through a task link in WBS_OBJECTS. Both halves keep only
                    // routing rows with ROUTE_SUB_TYPE = 2 and STATUS = 0 sent to the current
                    // login.
                    sFilter[0] = @"*,  SELECT WRRH.RUN_ID,WRRH.ROUTING_ID,WRRH.ROUTING_SUB_ID 
                                    FROM WF_RUN WR 
                                    INNER JOIN DOC_INFO DI ON DI.IDOC_ID=WR.OBJECT_ID 
                                    INNER JOIN WF_RUN_ROUTING_HISTORY WRRH ON WRRH.RUN_ID = WR.RUN_ID AND WRRH.ROUTE_SUB_TYPE = 2 AND WRRH.STATUS = 0" + "\r\n" +
                                    @"WHERE WR.OBJECT_TYPE='DOC' AND WRRH.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' AND DI.IDOC_ID=" + iDocID + "\r\n" +
                                    @"UNION 
                                    SELECT  WRRH.RUN_ID,WRRH.ROUTING_ID,WRRH.ROUTING_SUB_ID  
                                    FROM WF_RUN WR 
                                    INNER JOIN WBS_OBJECTS WO ON WO.TASK_ID=WR.OBJECT_ID AND WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0 
                                    INNER JOIN WBS_DETAILS WD ON WD.TASK_ID=WO.TASK_ID 
                                    INNER JOIN WF_RUN_ROUTING_HISTORY WRRH ON WRRH.RUN_ID = WR.RUN_ID AND WRRH.ROUTE_SUB_TYPE = 2 AND WRRH.STATUS = 0
                                    WHERE WR.OBJECT_TYPE='TSK' AND WRRH.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' AND WO.OBJECT_ID=" + iDocID;
                    iReturn = oTools.GetData(oTools.Native, sFilter, ref oDsRunHistory, ref sErr);
                    // A failed query shows sErr and returns with sErr still set, so the caller
                    // reports -1.
                    if (iReturn != 1)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Only the first matching step is used. With no match the IDs stay -1 and the
                    // RUN_ID columns are left unset below.
                    if (oDsRunHistory != null && oDsRunHistory.Tables.Count > 0 && oDsRunHistory.Tables[0].Rows.Count > 0)
                    {
                        iRun_ID = oTools.ConvertToInt(oDsRunHistory.Tables[0].Rows[0]["RUN_ID"].ToString());
                        iRHID = oTools.ConvertToInt(oDsRunHistory.Tables[0].Rows[0]["ROUTING_ID"].ToString());
                        iRHSubID = oTools.ConvertToInt(oDsRunHistory.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString());
                    }
                    iReturn = oTools.GetDate(ref sCurrentDate, ref sErr);
                    oDR = oDSLInput.Tables["INPUT_MAIN"].NewRow();
                    oDR["PROCESS_ID"] = 1;
                    oDR["FILE_ID"] = iFileID;
                    oDR["REVIEWED_FILE_URL"] = sLPath;
                    // The fixed en-US culture and the "dd-MMM-yyyy hh:mm tt" pattern give an
                    // English month abbreviation and AM/PM whatever the machine culture is.
                    // Convert.ToDateTime throws if sCurrentDate cannot be parsed.
                    oDR["DESCRIPTION"] = "Attached by " + oTools.LoginName + " on " + Convert.ToDateTime(sCurrentDate).ToString("dd-MMM-yyyy hh:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                    oDR["ASSO_PURPOSE"] = "Reviewed File";
                    // The routing columns are filled only when a routing step was found, so the
                    // row can be submitted without a run link.
                    if (iRun_ID > 0)
                    {
                        oDR["RUN_ID"] = iRun_ID;
                        oDR["ROUTING_ID"] = iRHID;
                        oDR["ROUTING_SUB_ID"] = iRHSubID;
                    }
                    oDSLInput.Tables["INPUT_MAIN"].Rows.Add(oDR);
                    // ProcessReviewedComments reads the single row added to INPUT_MAIN. A -1
                    // result becomes an exception carrying sErr.
                    if ((int)oDocMgr.ProcessReviewedComments(ref oDSLInput, ref sErr) == -1)
                    {
                        throw new Exception(sErr);
                    }
                }
                // Text left in sErr by earlier calls is turned into an exception, so it reaches
                // the caller as a failure.
                if (sErr != string.Empty)
                    throw new Exception(sErr);
                // The wait cursor is reset here and again in finally. The catch passes the error
                // back through sErr.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {   
                // Only the message is kept. This method writes nothing to the error log.
                sErr = ex.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion CommentRejectionServer
    
        #region validateCheckIn
        /// <summary>
        /// Uses the same selection-to-ID steps as validateOpenforReview, then keeps the detail rows
        /// whose COUT_BY is set. Returns 1 when nothing is selected or nothing is checked out.
        /// Returns -1 when the user declines, an error occurs, the single row belongs to another
        /// user, or IsCheckedout still reports an entry afterwards. iUI selects the message set: 1,
        /// 0 or any other value.
        /// </summary>
        public int validateCheckOut(DataSet oDsDoc, int iUI, ref string sErr)
        {
            int iReturn = -1;
            int iIDocID = -1;
            int istEntry = 0;
            string sIDocID = string.Empty;
            string[] sFilter = new string[1];
            string sMsg = string.Empty;
            System.Collections.Generic.List<int> lstCheckIn = new System.Collections.Generic.List<int>();
            IShowObjects oIShowObjects;
            DocumentTools oDocTools;
            DataSet oDsDocID = new DataSet();
            DataSet oDs = new DataSet();
            DataSet oDsRelTaskDoc = new DataSet();

            try
            {
                oIShowObjects = oTools.oIShowObj;
                if (oDsDoc != null && oDsDoc.Tables.Count > 0 && oDsDoc.Tables[0].Rows.Count > 0)
                {
                    if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                    {
                        for (int i = 0; i < oDsDoc.Tables[0].Rows.Count; i++)
                        {
                            if (sIDocID.Length > 0)
                                sIDocID += ", ";

                            if (oDsDoc.Tables[0].Columns.Contains("TASK_ID"))
                                sIDocID += oDsDoc.Tables[0].Rows[i]["TASK_ID"].ToString();
                            else
                                sIDocID += oDsDoc.Tables[0].Rows[i]["OBJECT_ID"].ToString();
                        }
                        sFilter[0] = "*, SELECT OBJECT_ID AS IDOC_ID, TASK_ID FROM  WBS_OBJECTS WHERE LINK_TYPE=0 AND OBJECT_TYPE=0 AND TASK_ID IN(" + sIDocID + ")";
                        iReturn = oTools.GetData(oTools.Native, sFilter, ref oDsRelTaskDoc, ref sErr);
                        if (oDsRelTaskDoc != null && oDsRelTaskDoc.Tables.Count > 0 && oDsRelTaskDoc.Tables[0].Rows.Count > 0)
                        {
                            oDsDocID.Merge(oDsRelTaskDoc);
                        }
                        else
                            return 1;
                    }
                    else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                    {
                        DataTable oDt = new DataTable();
                        if (oDsDoc.Tables[0].Columns.Contains("IDOC_ID"))
                            oDt = new DataView(oDsDoc.Tables[0]).ToTable(false, "IDOC_ID");
                        else
                        {
                            oDt = new DataView(oDsDoc.Tables[0]).ToTable(false, "OBJECT_ID");
                            oDt.Columns["OBJECT_ID"].ColumnName = "IDOC_ID";
                        }
                        oDsDocID.Merge(oDt);
                    }
                    else return 1;

                    iReturn = oIShowObjects.Get_DocumentDetails(oDsDocID, ref oDs, ref iReturn, ref sErr);
                    if (iReturn == -1)
                        throw new Exception(sErr);

                    if (oDs == null || oDs.Tables.Count == 0 || oDs.Tables[0].Rows.Count == 0)
                        throw new Exception();

                    // Unlike the review path, the filter runs on the detail rows in oDs. ISNULL
                    // makes null and empty COUT_BY count as not checked out.
                    DataRow[] oRows = oDs.Tables[0].Select("ISNULL(COUT_BY,'')<>''");
                    if (oRows.Length != 0)
                    {
                        if (iUI == 1)
                        {
                            if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                // Counts distinct TASK_ID values among the checked-out rows. For
                                // example, three tasks selected with checked-out documents under
                                // only two of them gives 2 against 3, so M_16863 is chosen.
                                DataSet oDsCheckInChek = new DataSet();
                                oDsCheckInChek.Merge(oRows);
                                DataTable oDt = new DataTable();
                                oDt = new DataView(oDsCheckInChek.Tables[0]).ToTable(true, "TASK_ID");
                                if (oDt.Rows.Count == oDsDoc.Tables[0].Rows.Count)
                                {
                                    sMsg = WMsg.MsgManager.GetMessage("M_16862");
                                }
                                else
                                {
                                    sMsg = WMsg.MsgManager.GetMessage("M_16863");
                                }
                            }
                            else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                            {
                                // For documents, the choice depends on whether every detail row is
                                // checked out or only some are.
                                if (oRows.Length == oDs.Tables[0].Rows.Count)
                                {
                                    sMsg = WMsg.MsgManager.GetMessage("M_16864");
                                }
                                else
                                {
                                    sMsg = WMsg.MsgManager.GetMessage("M_16865");
                                }
                            }
                        }
                        else if (iUI == 0)
                        {
                            if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                sMsg = WMsg.MsgManager.GetMessage("M_16866");
                            }
                            else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                            {
                                sMsg = WMsg.MsgManager.GetMessage("M_16867");
                            }
                        }
                        else
                        {
                            if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                sMsg = WMsg.MsgManager.GetMessage("M_16868");
                            }
                            else if (oDsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                            {
                                sMsg = WMsg.MsgManager.GetMessage("M_16869");
                            }
                        }
                        if (oRows.Length == 1)
                        {
                            // TryParse leaves 0 in iIDocID when IDOC_ID is not numeric.
                            int.TryParse(oRows[0]["IDOC_ID"].ToString(), out iIDocID);
                            // Ownership is compared in upper case, so differences in case do not
                            // count. A mismatch throws with the COUT_BY value placed before the
                            // message text.
                            if (!oTools.LoginName.ToString().ToUpper().Equals(oRows[0]["COUT_BY"].ToString().ToUpper()))
                            {
                                throw new Exception(oRows[0]["COUT_BY"].ToString() + WMsg.MsgManager.GetMessage("M_16870"));
                            }
                            if (MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // CheckInDoc returns 1 only when the document comes back with an
                                // empty COUT_BY.
                                iReturn = CheckInDoc(iIDocID);
                            }
                            else iReturn = -1;
                        }
                        // Several rows are checked in without the per-row ownership check that the
                        // single-row path makes.
                        if (oRows.Length > 1)
                        {
                            if (MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                lstCheckIn.Clear();
                                for (int i = 0; i < oRows.Length; i++)
                                {
                                    iIDocID = -1;
                                    // A failed parse adds 0 to the list, overwriting the -1 set on
                                    // the line before.
                                    int.TryParse(oRows[i]["IDOC_ID"].ToString(), out iIDocID);
                                    lstCheckIn.Add(iIDocID);
                                }
                                oDocTools = new DocumentTools(ref oTools);
                                oIShowObjects.MultipleCheckIn(ref lstCheckIn, ref sErr);
                                // After MultipleCheckIn, IsCheckedout is called on the same oDs. A
                                // result of 0 or less throws with sErr, and an istEntry of 1 makes
                                // the method return -1.
                                iReturn = oDocTools.IsCheckedout(oDs, ref istEntry, ref sErr);
                                if (iReturn <= 0)
                                    throw new Exception(sErr);

                                if (istEntry == 1)
                                    iReturn = -1;
                                else
                                    iReturn = 1;
                            }
                            else
                                iReturn = -1;
                        }
                    }
                    else iReturn = 1;
                }
                else
                {
                    iReturn = 1;
                }
            }
            catch (Exception ec)
            {
                iReturn = -1;
                sErr = ec.Message;
                // Logging sits inside its own try so that a failed log cannot replace the error
                // being returned.
                try { oTools.ErrorLog(ec.ToString(), ec.Message, "validateCheckOut", "cWorkFlows.cs", "Workflow"); }
                catch { }
                oTools.iFromSendWindow = 0;
            }
            // As in the review path, the early return 1 branches above skip this reset.
            oTools.iFromSendWindow = 0;
            return iReturn;
        }
        #endregion
        #region CheckInDoc
        /// <summary>
        /// Calls CheckIn_CheckOut for one document. A result below 1 throws, and success requires
        /// the returned first row to have an empty COUT_BY. Otherwise it returns -1, showing a
        /// message box only when an exception occurs.
        /// </summary>
        private int CheckInDoc(int iDocID)
        {
            DataSet oDsDoc = new DataSet();
            string sErr = string.Empty;
            int iReturn = -1;
            try
            {
                IShowObjects oIShowObjects = oTools.oIShowObj;
                if (oIShowObjects.CheckIn_CheckOut(iDocID, ref oDsDoc, ref sErr) < 1)
                    throw new Exception(sErr);

                // A non-empty COUT_BY leaves iReturn at -1 and shows no message. An empty returned
                // table throws in the indexing and ends up in the catch.
                if (oDsDoc.Tables[0].Rows[0]["COUT_BY"].ToString().Length == 0)
                    iReturn = 1;
            }
            catch (Exception ex)
            {
                iReturn = -1;
                // Errors are shown to the user here and logged, and are not passed back to the
                // caller.
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "CheckInDoc", "cWorkFlows.cs", " Document");
                }
                catch { }
            }
            finally
            {
                // sErr is local, so clearing it has no effect outside this method.
                oDsDoc = null;
                sErr = string.Empty;
            }
            return iReturn;
        }
        #endregion

        /// <summary>
        /// Get Tool bar info for show 'Force Closed' item in work flow entry form
        /// </summary>
        public bool Is_Show_Wf_Force_Clsoed_Entry()
        {
            // Returns true only when the first SYS_CONFIG row holds a SHOW_FC_WF_ENTRY value above
            // 0. ISNULL turns a null value into 0.
            bool bRet = false;
            string sErr = string.Empty;
            string[] sFilter = null;
            DataSet oDs = null;

            try
            {
                sFilter = new string[1];
                sFilter[0] = "*, SELECT ISNULL(SHOW_FC_WF_ENTRY,0) SHOW_FC_WF_ENTRY FROM SYS_CONFIG ";

                // Unlike the other queries here, which require exactly 1, any positive GetData
                // result counts as success.
                if (oTools.GetData(oTools.Native, sFilter, ref oDs, ref sErr) > 0)
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // Convert.ToInt32 throws on a non-integer value, and the catch then
                        // returns false.
                        if (Convert.ToInt32(oDs.Tables[0].Rows[0]["SHOW_FC_WF_ENTRY"].ToString()) > 0)
                            bRet = true;
                    }
                }
                else throw new System.ApplicationException(WMsg.MsgManager.GetMessage("M_16871") + sErr);

                return bRet;
            }
            catch (Exception)
            {
                // Every failure, including the ApplicationException thrown above, ends here and
                // returns false, so the message text is dropped.
                return bRet;
            }
        }

    }
}
