// Stands in for the application server's gateway (Nucleus_GateWay): document details and the document workspace.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Document calls of the application server, read from DOC_INFO and its tables.
    /// </summary>
    public class cDocument
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        private const string DOCUMENT_COLUMNS = "DI.IDOC_ID, DI.DOC_NO, DI.DOC_DESCRIPTION, DI.INT_REV_NO, DI.REV_NO_VALUE, DI.USER_REV_NO_VALUE, DI.SHEET_NO, " +
            "DI.SHEET_SIZE, DI.VERSION_NO, DI.DOC_STATUS, DI.APP_STAT_CODE, DI.APP_STATUS_CODE, DI.GENO_KEY, DI.FILE_ID, DI.ORDER_ID, OM.ORDER_NO, " +
            "OM.ORDER_DESCRIPTION, FI.ORIGINAL_F_NAME, FI.FILE_TYPE";

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cDocument(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Details

        /// <summary>
        /// Details of a document (revision iIntRevNo, or the latest when -1): one row of DOC_INFO
        /// with project and file; with ATTACHMENT (or All) a second table of its attachments.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetDocumentDetails(int iDocId, int iIntRevNo, List<NucleusEnumerators.Document.DocumentProperties> oProperties,
            ref DataSet roDsDocuments, ref string rsErr)
        {
            try
            {
                string sSql = "SELECT " + DOCUMENT_COLUMNS + " FROM DOC_INFO DI LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID = DI.ORDER_ID " +
                    "LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = $1";
                if (iIntRevNo >= 0)
                    sSql += " AND DI.INT_REV_NO = $2";
                sSql += " ORDER BY DI.INT_REV_NO DESC";
                DataTable oDt = oData.Table(sSql, ref rsErr, iDocId, iIntRevNo);
                if (oDt == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                oDt.TableName = "DOCUMENTS";
                roDsDocuments = new DataSet();
                roDsDocuments.Tables.Add(oDt);
                if (oProperties != null && (oProperties.Contains(NucleusEnumerators.Document.DocumentProperties.ATTACHMENT) || oProperties.Contains(NucleusEnumerators.Document.DocumentProperties.All)))
                {
                    DataTable oDtAtt = oData.Table("SELECT DA.ASSO_ID, DA.FILE_ID, DA.DESCRIPTION, DA.ASSOCIATION_TYPE, FI.ORIGINAL_F_NAME FROM DOC_INFO_ASSO DA " +
                        "LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DA.FILE_ID WHERE DA.LINK_OBJECT_ID = $1", ref rsErr, iDocId);
                    if (oDtAtt == null)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    oDtAtt.TableName = "ATTACHMENTS";
                    roDsDocuments.Tables.Add(oDtAtt);
                }
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetDocumentDetails", "cDocument", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// Documents of the id list with their project (DOC_NO, DOC_DESCRIPTION, USER_REV_NO_VALUE,
        /// SHEET_NO, ORDER_NO, ORDER_DESCRIPTION ...). 1 on success, -1 on failure.
        /// </summary>
        public int GetDocumentList(int[] iaDocIds, ref DataSet roDsDocuments, ref string rsErr)
        {
            try
            {
                roDsDocuments = new DataSet();
                if (iaDocIds == null || iaDocIds.Length == 0)
                {
                    roDsDocuments.Tables.Add(new DataTable("DOCUMENTS"));
                    return (int)NucleusEnumerators.ReturnCode_Nucleus.Success;
                }
                DataTable oDt = oData.Table("SELECT " + DOCUMENT_COLUMNS + " FROM DOC_INFO DI LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID = DI.ORDER_ID " +
                    "LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = ANY($1) ORDER BY DI.DOC_NO", ref rsErr, iaDocIds);
                if (oDt == null)
                    return (int)NucleusEnumerators.ReturnCode_Nucleus.Failure;
                oDt.TableName = "DOCUMENTS";
                roDsDocuments.Tables.Add(oDt);
                return (int)NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetDocumentList", "cDocument", "Nucleus_GateWay");
                return (int)NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// Input of GetFileDetails: one INPUT_MAIN row per document revision and version.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaFileDetails(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add("INPUT_MAIN");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("IDOC_ID", typeof(int));
            oDt.Columns.Add("INT_REV_NO", typeof(int));
            oDt.Columns.Add("VERSION_NO", typeof(int));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Document and file details of each INPUT_MAIN row of oDsInput.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetFileDetails(DataSet oDsInput, ref DataSet roDsFiles, ref string rsErr)
        {
            try
            {
                DataTable oDtOut = null;
                foreach (DataRow oDr in oDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    DataTable oDt = oData.Table("SELECT " + DOCUMENT_COLUMNS + " FROM DOC_INFO DI LEFT JOIN ORDER_MASTER OM ON OM.ORDER_ID = DI.ORDER_ID " +
                        "LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = $1" +
                        " AND DI.INT_REV_NO = $2", ref rsErr, cNucleusData.ToInt(oDr["IDOC_ID"]), cNucleusData.ToInt(oDr["INT_REV_NO"]));
                    if (oDt == null)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    if (oDtOut == null)
                        oDtOut = oDt;
                    else
                        oDtOut.Merge(oDt);
                }
                roDsFiles = new DataSet();
                roDsFiles.Tables.Add(oDtOut ?? new DataTable("FILES"));
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetFileDetails", "cDocument", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// The correspondence chain the document belongs to (CORR_ID, PARENT_CORR_ID,
        /// GROUP_CORR_ID ... of DOC_CORRESPONDENCE_DET).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetCorrespondenceHierarchy(int iDocId, ref DataSet roDsCorrespondence, ref string rsErr)
        {
            try
            {
                DataTable oDt = oData.Table("SELECT C.CORR_ID, C.IDOC_ID, C.MAIL_DIRECTION, D.PARENT_CORR_ID, D.GROUP_CORR_ID, D.GROUP_CAPTION, D.OBJECT_ID, D.OBJECT_TYPE, " +
                    "DI.DOC_NO, DI.DOC_DESCRIPTION FROM DOC_CORRESPONDENCE C LEFT JOIN DOC_CORRESPONDENCE_DET D ON D.CORR_ID = C.CORR_ID " +
                    "LEFT JOIN DOC_INFO DI ON DI.IDOC_ID = C.IDOC_ID AND DI.INT_REV_NO = (SELECT MAX(X.INT_REV_NO) FROM DOC_INFO X WHERE X.IDOC_ID = C.IDOC_ID) " +
                    "WHERE ISNULL(D.GROUP_CORR_ID, C.CORR_ID) IN (SELECT ISNULL(D2.GROUP_CORR_ID, C2.CORR_ID) FROM DOC_CORRESPONDENCE C2 " +
                    "LEFT JOIN DOC_CORRESPONDENCE_DET D2 ON D2.CORR_ID = C2.CORR_ID WHERE C2.IDOC_ID = $1) ORDER BY C.CORR_ID", ref rsErr, iDocId);
                if (oDt == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                roDsCorrespondence = new DataSet();
                roDsCorrespondence.Tables.Add(oDt);
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetCorrespondenceHierarchy", "cDocument", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region Workspace

        /// <summary>
        /// Documents waiting in the user's workspace: the open routing steps sent to sLoginName,
        /// with run, stage and document columns. sWhere (" AND OBJECT_ID = 5" ...) narrows them.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetDocumentWorkspace(string sLoginName, int iFolder, string sFolder, string sWhere, ref DataSet roDsWorkspace, ref string rsErr)
        {
            return cWorkBreakdownStructure.Workspace(oData, oTools, "DOC", sLoginName, sWhere, ref roDsWorkspace, ref rsErr);
        }

        #endregion

        #region Reviewed comments

        /// <summary>
        /// Input of ProcessReviewedComments: one INPUT_MAIN row per reviewed file.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaReviewedComments(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add("INPUT_MAIN");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("FILE_ID", typeof(int));
            oDt.Columns.Add("REVIEWED_FILE_URL", typeof(string));
            oDt.Columns.Add("DESCRIPTION", typeof(string));
            oDt.Columns.Add("ASSO_PURPOSE", typeof(string));
            oDt.Columns.Add("RUN_ID", typeof(int));
            oDt.Columns.Add("ROUTING_ID", typeof(int));
            oDt.Columns.Add("ROUTING_SUB_ID", typeof(int));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Registers each reviewed file (FILE_INDEX) and attaches it to the document of FILE_ID
        /// and to the routing step (DOC_INFO_ASSO).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ProcessReviewedComments(ref DataSet roDsInput, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                foreach (DataRow oDr in roDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    int iFileId = 0;
                    if (oData.NextId("NEXT_FILE_ID", ref iFileId, ref rsErr) != 1)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    DataTable oDtDoc = oData.Table("SELECT IDOC_ID, INT_REV_NO, VERSION_NO FROM DOC_INFO WHERE FILE_ID = $1", ref rsErr, cNucleusData.ToInt(oDr["FILE_ID"]));
                    if (oDtDoc == null)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    object oDocId = oDtDoc.Rows.Count > 0 ? (object)cNucleusData.ToInt(oDtDoc.Rows[0]["IDOC_ID"]) : DBNull.Value;
                    object oRevNo = oDtDoc.Rows.Count > 0 ? (object)cNucleusData.ToInt(oDtDoc.Rows[0]["INT_REV_NO"]) : DBNull.Value;
                    int iRunId = cNucleusData.ToInt(oDr["RUN_ID"]);
                    string sFile = Path.GetFileName(cNucleusData.ToStr(oDr["REVIEWED_FILE_URL"]));
                    oSql.Add(cNucleusData.Sql("INSERT INTO FILE_INDEX (FILE_ID, ORIGINAL_F_NAME, FILE_TYPE, DOC_TYPE, SERVER_ID, UPLOAD_STATUS) VALUES ($1, $2, $3, $4, $5, 1)",
                        iFileId, sFile, Path.GetExtension(sFile).TrimStart('.').ToUpperInvariant(), oData.Text(oDr["ASSO_PURPOSE"]), oTools.ServerID));
                    oSql.Add(cNucleusData.Sql("INSERT INTO DOC_INFO_ASSO (ASSOCIATION_TYPE, FILE_ID, DESCRIPTION, LINK_OBJECT_ID, LINK_OBJECT_INT_REV_NO, RUN_ID, ROUTING_ID, ROUTING_SUB_ID, CREATED_BY, CREATED_ON) VALUES (" +
                        "$1, $2, $3, $4, $5, $6, $7, $8, $9, $10)", (int)NucleusEnumerators.DbEnumerators.AssociationType.DOC_ATTACHED, iFileId, oData.Text(oDr["DESCRIPTION"]), oDocId, oRevNo,
                        iRunId > 0 ? (object)iRunId : DBNull.Value, iRunId > 0 ? (object)cNucleusData.ToInt(oDr["ROUTING_ID"]) : DBNull.Value,
                        iRunId > 0 ? (object)cNucleusData.ToInt(oDr["ROUTING_SUB_ID"]) : DBNull.Value, oData.Text(oTools.LoginName), oData.Now()));
                }
                return oData.Execute(oSql, ref rsErr) == 1 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "ProcessReviewedComments", "cDocument", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion
    }
}
