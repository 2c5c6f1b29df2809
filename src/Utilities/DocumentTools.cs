using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Shared;
using NucEnum = Shared.NucleusEnumerators;

namespace Utilities
{
    /// <summary>Result of a utility call.</summary>
    public enum Status { Failure = -1, Success = 1 }

    /// <summary>
    /// Document functions shared by the modules: files, associations, check-out state, commenting
    /// and the user's double-click choice. Methods return 1 on success and -1 with the reason in
    /// the ref error string.
    /// </summary>
    public class DocumentTools
    {
        #region Types
        /// <summary>Kinds of document modification a mail reports.</summary>
        public enum DocumentModificationType { DocumentModified = 1, DocumentModifiedAndTransmitted = 2 }
        #endregion

        #region Fields
        private Tools oTools;
        private const string DOUBLE_CLICK_KEY = "DOUBLE_CLICK_OPERATION";
        private const string COMMENT_KEY = "OPEN_FOR_COMMENTING";
        #endregion

        /// <summary>Creates the tools for the session.</summary>
        public DocumentTools(ref Tools roTools)
        {
            oTools = roTools;
        }

        #region Files and associations
        /// <summary>Removes a file record (FILE_INDEX).</summary>
        public int Remove_File(int iFileId, ref string rsErr)
        {
            return oTools.ExecuteParams("DELETE FROM FILE_INDEX WHERE FILE_ID = $1", ref rsErr, iFileId) < 0 ? -1 : 1;
        }

        /// <summary>Removes an association of a document (DOC_INFO_ASSO).</summary>
        public int Remove_Associated(int iAssoId, ref string rsErr)
        {
            return oTools.ExecuteParams("DELETE FROM DOC_INFO_ASSO WHERE ASSO_ID = $1", ref rsErr, iAssoId) < 0 ? -1 : 1;
        }

        /// <summary>Opens a file with the program registered for it.</summary>
        public int OpenFile(string sPath, ref string rsErr)
        {
            try
            {
                if (!File.Exists(sPath))
                {
                    rsErr = "The file " + sPath + " does not exist.";
                    return -1;
                }
                Process.Start(sPath);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>The record of a document (DOC_INFO) in roDs.Tables[0].</summary>
        public int Get_DocumentDetails(int iDocId, ref DataSet roDs, ref string rsErr, bool bWithFiles)
        {
            DataTable oDt = null;
            string sSql = bWithFiles
                ? "SELECT DI.*, FI.ORIGINAL_F_NAME, FI.COUT_BY FROM DOC_INFO DI LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = $1"
                : "SELECT DI.*, FI.COUT_BY FROM DOC_INFO DI LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = $1";
            if (oTools.QueryParams(sSql, ref oDt, ref rsErr, iDocId) != 1) return -1;
            roDs = new DataSet();
            roDs.Tables.Add(oDt);
            return 1;
        }

        /// <summary>
        /// Whether any document of the rows (IDOC_ID column) is checked out: riEntry 1 when one is,
        /// 0 when none is.
        /// </summary>
        public int IsCheckedout(DataSet oDs, ref int riEntry, ref string rsErr)
        {
            riEntry = 0;
            if (oDs == null || oDs.Tables.Count == 0 || !oDs.Tables[0].Columns.Contains("IDOC_ID")) return 1;
            foreach (DataRow oDr in oDs.Tables[0].Rows)
            {
                int iDocId;
                if (!int.TryParse(Convert.ToString(oDr["IDOC_ID"]), out iDocId)) continue;
                DataTable oDt = null;
                if (oTools.QueryParams("SELECT COUNT(*) AS CNT FROM DOC_INFO DI INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID " +
                                       "WHERE DI.IDOC_ID = $1 AND COALESCE(FI.COUT_BY, '') <> ''", ref oDt, ref rsErr, iDocId) != 1) return -1;
                if (Convert.ToInt32(oDt.Rows[0][0]) > 0)
                {
                    riEntry = 1;
                    return 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// The documents of the rows (IDOC_ID column) that are in a transmittal, in roDsErrDoc
        /// (IDOC_ID, TRANS_ID). 1 when none is, 0 when some are (the reason in rsErr).
        /// </summary>
        public int CheckDocumetInTransmittal(DataSet oDs, ref DataSet roDsErrDoc, ref string rsErr)
        {
            DataTable oDtErr = new DataTable("Table");
            oDtErr.Columns.Add("IDOC_ID", typeof(int));
            oDtErr.Columns.Add("TRANS_ID", typeof(int));
            roDsErrDoc = new DataSet();
            roDsErrDoc.Tables.Add(oDtErr);
            if (oDs == null || oDs.Tables.Count == 0 || !oDs.Tables[0].Columns.Contains("IDOC_ID")) return 1;
            foreach (DataRow oDr in oDs.Tables[0].Rows)
            {
                int iDocId;
                if (!int.TryParse(Convert.ToString(oDr["IDOC_ID"]), out iDocId)) continue;
                DataTable oDt = null;
                if (oTools.QueryParams("SELECT TRANS_ID FROM TRANS_DOC_DET WHERE IDOC_ID = $1", ref oDt, ref rsErr, iDocId) != 1) return -1;
                foreach (DataRow oTr in oDt.Rows) oDtErr.Rows.Add(iDocId, Convert.ToInt32(oTr[0]));
            }
            if (oDtErr.Rows.Count == 0) return 1;
            rsErr = "Some documents are in a transmittal.";
            return 0;
        }

        /// <summary>
        /// Objects of other modules that extend the object for an operation, as text (empty when
        /// none). This installation has no extending modules.
        /// </summary>
        public int CheckExtendedObjects(int iObjectType, string sOperation, int iObjectId, ref string rsExtendedObjects)
        {
            rsExtendedObjects = string.Empty;
            return 1;
        }

        /// <summary>The rows selected in the grid, one per key value, as a table of roDs.</summary>
        public int GetGridsSelectedObjectsAndGroupedObjects(GridView oView, string sKeyColumn, ref DataSet roDs, string sFilter = "")
        {
            roDs = new DataSet();
            if (oView == null) return -1;
            DataTable oDtOut = null;
            List<string> lKeys = new List<string>();
            foreach (int iHandle in oView.GetSelectedRows())
            {
                DataRow oDr = oView.GetDataRow(iHandle);
                if (oDr == null) continue;
                if (oDtOut == null)
                {
                    oDtOut = oDr.Table.Clone();
                    oDtOut.TableName = "Table";
                    roDs.Tables.Add(oDtOut);
                }
                string sKey = oDr.Table.Columns.Contains(sKeyColumn) ? Convert.ToString(oDr[sKeyColumn]) : iHandle.ToString();
                if (lKeys.Contains(sKey)) continue;
                lKeys.Add(sKey);
                oDtOut.ImportRow(oDr);
            }
            if (oDtOut != null && !string.IsNullOrEmpty(sFilter))
            {
                foreach (DataRow oDr in oDtOut.Select("NOT (" + sFilter + ")")) oDtOut.Rows.Remove(oDr);
            }
            return 1;
        }
        #endregion

        #region Users
        /// <summary>The active users (LOGIN_NAME, USER_NAME, DISPLAY_NAME) in roDs.Tables[0].</summary>
        public int LoadActiveUser(ref DataSet roDs)
        {
            string sErr = string.Empty;
            DataTable oDt = null;
            if (oTools.QueryParams("SELECT LOGIN_NAME, USER_NAME, USER_NAME AS DISPLAY_NAME FROM USER_MSTR WHERE COALESCE(USERDISABLED, 0) = 0 ORDER BY USER_NAME",
                                   ref oDt, ref sErr) != 1)
            {
                oTools.ErrorLog(sErr, sErr, "LoadActiveUser", "DocumentTools", "Utilities");
                return -1;
            }
            roDs = new DataSet();
            roDs.Tables.Add(oDt);
            return 1;
        }
        #endregion

        #region Commenting
        /// <summary>
        /// The comment file of a document: the document's file (FILE_ID) in roDs.Tables[0].
        /// </summary>
        public int CreateSpecter(int iDocId, ref DataSet roDs, ref string rsErr)
        {
            DataTable oDt = null;
            if (oTools.QueryParams("SELECT FILE_ID, IDOC_ID FROM DOC_INFO WHERE IDOC_ID = $1", ref oDt, ref rsErr, iDocId) != 1) return -1;
            roDs = new DataSet();
            roDs.Tables.Add(oDt);
            return 1;
        }

        /// <summary>The user's choice of what opens for commenting (OpenForCommenting value).</summary>
        public int OpenComment(ref int riActiveTab, ref string rsVersionXml)
        {
            string sValue = string.Empty, sErr = string.Empty;
            Manager.ReadData("DOCUMENT", COMMENT_KEY, ref sValue, SettingsFile, ref sErr);
            int iTab;
            if (int.TryParse(sValue, out iTab)) riActiveTab = iTab;
            rsVersionXml = Enum.GetName(typeof(NucEnum.Utilities.OpenForCommentingOptions), riActiveTab) ?? string.Empty;
            return 1;
        }

        /// <summary>Opens the document for commenting in its viewer.</summary>
        public int OpenDocForCommenting(DataTable oDtFiles, int iDocId, ref string rsErr)
        {
            if (oTools.oIShowObj == null)
            {
                rsErr = "No document viewer is available.";
                return -1;
            }
            return oTools.oIShowObj.View(iDocId, ref rsErr, -1, -1);
        }

        /// <summary>Opens the comments of the document.</summary>
        public int OpenSpecterForCommenting(DataTable oDtFiles, int iDocId, ref string rsErr)
        {
            if (oTools.oIShowObj == null)
            {
                rsErr = "No document viewer is available.";
                return -1;
            }
            return oTools.oIShowObj.ViewSpector(iDocId, -1, ref rsErr);
        }

        /// <summary>Marks a client comment document as correspondence of the engineering document.</summary>
        public int UpdateClientCommentAsCorrespondence(int iEngineeringDocId, int iCommentDocId)
        {
            string sErr = string.Empty;
            int iRows = oTools.ExecuteParams("UPDATE DOC_INFO_ASSO SET ASSOCIATION_TYPE = $1 WHERE LINK_OBJECT_ID = $2 AND DOC_ID_ASSO = $3",
                ref sErr, (int)Shared.Enumerators.LinkType.Correspondence, iEngineeringDocId, iCommentDocId);
            if (iRows < 0) oTools.ErrorLog(sErr, sErr, "UpdateClientCommentAsCorrespondence", "DocumentTools", "Utilities");
            return iRows < 0 ? -1 : 1;
        }
        #endregion

        #region Double click
        /// <summary>
        /// The user's stored choice for a double click on a document: 0 none, 1 details, 2 view,
        /// 3 comments.
        /// </summary>
        public int GetCachedOperation(ref int riOperation, ref string rsErr)
        {
            string sValue = string.Empty;
            if (Manager.ReadData("DOCUMENT", DOUBLE_CLICK_KEY, ref sValue, SettingsFile, ref rsErr) != 1) return -1;
            int iValue;
            riOperation = int.TryParse(sValue, out iValue) ? iValue : 0;
            return 1;
        }

        /// <summary>
        /// Asks what a double click on a document does (Yes details, No view) and, with bRemember,
        /// stores the answer.
        /// </summary>
        public int ShowMessageForDoubleClickOperation(ref int riOperation, ref string rsErr, bool bRemember)
        {
            DialogResult eResult = MessageBox.Show("Show the details of the document?\n\nYes: show the details\nNo: view the document",
                oTools.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (eResult == DialogResult.Cancel)
            {
                riOperation = 0;
                return 1;
            }
            riOperation = eResult == DialogResult.Yes ? 1 : 2;
            if (bRemember) return Manager.WriteData("DOCUMENT", DOUBLE_CLICK_KEY, riOperation.ToString(), SettingsFile, ref rsErr);
            return 1;
        }
        #endregion

        #region Release and templates
        /// <summary>
        /// Whether the parts of the objects may be released: rbAllow false when a part has unreleased
        /// manufacturer parts. This installation has no part module, so release is allowed.
        /// </summary>
        public int ShowMessageOnPartRelease(DataSet oDsObjects, ref bool rbAllow, ref string rsErr)
        {
            rbAllow = true;
            return 1;
        }

        /// <summary>
        /// Updates the drawing templates of the routed documents. The documents of this installation
        /// have no templates, so nothing changes.
        /// </summary>
        public int Upd_Template(DataSet oDsRouting, bool bShow, string sCurrentDate, DataSet oDsDates, ref DataSet roDsTemplates,
                                ref int riTemplateStatus, bool bHolding, ref bool rbContinue, DataTable oDtValues)
        {
            return 1;
        }

        /// <summary>
        /// Sends the mail about a modified document to its subscribers. This installation has no
        /// subscriptions, so there is nobody to tell.
        /// </summary>
        public int SendMailForDocumentModification(int iDocId, int iModificationType, bool bTransmitted, ref string rsErr)
        {
            return 1;
        }
        #endregion

        private string SettingsFile
        {
            get { return Path.Combine(oTools.LocalUserAppDataPath, "UserSettings.xml"); }
        }
    }
}
