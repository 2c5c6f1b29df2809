/*
 * Implements IShowObjects for a program without the document module, using only database reads and
 * generated forms. Document, task and part detail calls all go through ShowRowDetails, which reads
 * one row by key and opens it in a form from CreateDetailsForm. Get_DocumentDetails reads DOC_INFO
 * rows in bulk. Every other call returns -1 in one of three ways: it sets rsErr to NotAvailable
 * when the signature has an error text, it shows NotAvailable in a message box when it has none,
 * or, for the preview calls, it just returns -1 with empty paths. Detail calls without rsErr pass
 * their result through Report so the user still sees the reason.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// The host's document, task and part functions (Tools.oIShowObj) in their plainest form:
    /// details are shown from the object's row (DOC_INFO, WBS_DETAILS, PART_MASTER); what needs
    /// the program's document module (files, viewers, associations, correspondence) answers
    /// that it is not available here.
    /// </summary>
    public class HostShowObjects : IShowObjects
    {
        #region Declarations
        /// <summary>
        /// Every query, error log entry and message box title goes through this object, so it must
        /// be set for any call that reaches the database or shows a message.
        /// </summary>
        private Tools oTools;
        /// <summary>Text returned by the calls that need the document module.</summary>
        public const string NotAvailable = "This function is not available in this program.";
        /// <summary>The last details form shown (null when none was).</summary>
        public Form oLastDetails;
        #endregion

        public HostShowObjects(Tools roTools)
        {
            oTools = roTools;
        }

        #region Details

        /// <summary>
        /// Reads the row of sTable whose sKeyColumn is iId and shows its columns in a small form.
        /// 1 when shown, -1 with the reason in rsErr.
        /// </summary>
        public int ShowRowDetails(string sTitle, string sTable, string sKeyColumn, int iId, ref string rsErr)
        {
            // A new DataSet on each call means tables from an earlier lookup can never be mistaken
            // for this one's result.
            DataSet oDs = new DataSet();
            try
            {
                // sTable and sKeyColumn are placed into the SQL text as they are, so they must be
                // plain table and column names; only iId is sent as parameter $1.
                string[] saSql = new string[] { "SELECT * FROM " + sTable + " WHERE " + sKeyColumn + " = $1" };
                if (oTools.QueryParams(saSql, ref oDs, ref rsErr, iId) != 1)
                    return -1;
                // A successful query with no rows means the object is missing; for example,
                // ShowPartDetails(42) gets "Part 42 was not found."
                if (oDs.Tables.Count == 0 || oDs.Tables[0].Rows.Count == 0)
                {
                    rsErr = sTitle + " " + iId + " was not found.";
                    return -1;
                }
                // Only the first row is shown. The form opens modeless and replaces the reference
                // in oLastDetails, while any earlier details form stays open.
                oLastDetails = CreateDetailsForm(sTitle + " " + iId, oDs.Tables[0].Rows[0]);
                oLastDetails.Show();
                return 1;
            }
            catch (Exception ex)
            {
                // Exceptions end as -1 with the message in rsErr after the full text is logged,
                // matching how a failed query is reported.
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "ShowRowDetails", "HostShowObjects", "Workflow");
                return -1;
            }
        }

        /// <summary>A form listing the columns of a row with their values.</summary>
        public static Form CreateDetailsForm(string sTitle, DataRow oDr)
        {
            Form oForm = new Form { Text = sTitle, Width = 420, Height = 360, StartPosition = FormStartPosition.CenterParent };
            ListView lvDetails = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, GridLines = true };
            lvDetails.Columns.Add("Field", 160);
            lvDetails.Columns.Add("Value", 220);
            // Adds one list item per column in table order; a DBNull value prints as an empty
            // string, so null fields show a blank value.
            foreach (DataColumn oCol in oDr.Table.Columns)
                lvDetails.Items.Add(new ListViewItem(new string[] { oCol.ColumnName, oDr[oCol].ToString() }));
            oForm.Controls.Add(lvDetails);
            return oForm;
        }

        /// <summary>Shows sErr when there is one; returns iRet.</summary>
        private int Report(int iRet, string sErr)
        {
            // Only failures that carry a text produce a message: Report(-1, "") and Report(1, "x")
            // both return without showing anything.
            if (iRet != 1 && !string.IsNullOrEmpty(sErr))
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return iRet;
        }

        /// <summary>For the calls without an error text: tells the user and returns -1.</summary>
        private int Unavailable()
        {
            // The message box is modal, so -1 reaches the caller only after the user closes it.
            MessageBox.Show(NotAvailable, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return -1;
        }

        /// <summary>For the calls with an error text: -1 with the reason.</summary>
        private static int Unavailable(ref string rsErr)
        {
            // Shows no message; the caller decides whether and how to show rsErr.
            rsErr = NotAvailable;
            return -1;
        }

        #endregion

        #region Show / view

        public int Show(int iDocId, ref string rsErr)
        {
            return ShowRowDetails("Document", "DOC_INFO", "IDOC_ID", iDocId, ref rsErr);
        }

        /// <summary>
        /// The routing data and the workflow flag are ignored; the result is the same details form
        /// as Show(iDocId, ...).
        /// </summary>
        public int Show(int iDocId, DataSet oDsRouting, bool bFromWorkflow, ref string rsErr)
        {
            return ShowRowDetails("Document", "DOC_INFO", "IDOC_ID", iDocId, ref rsErr);
        }

        public int View(int iDocId, ref string rsErr, int iRevNo, int iVersionNo)
        {
            return Unavailable(ref rsErr);
        }

        public int ViewAssociatedDocument(int iParentId, int iDocId, int iAssoType, bool bEdit, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ViewSpecter(ref DataSet roDsComment, ref bool rbCreate)
        {
            // Cleared first so that a caller checking rbCreate after the -1 does not go on to
            // create a comment.
            rbCreate = false;
            return Unavailable();
        }

        public int ViewSpector(int iDocId, int iRevNo, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ShowDocumentDetails(int iDocId)
        {
            string sErr = string.Empty;
            // This overload has no error parameter, so Report shows the reason in a message box
            // instead.
            return Report(ShowRowDetails("Document", "DOC_INFO", "IDOC_ID", iDocId, ref sErr), sErr);
        }

        public int ShowDocumentDetails(int iDocId, ref int riRetVal, ref string rsErr, int iRevNo, int iVersionNo)
        {
            // riRetVal repeats the return value for callers that read the ref parameter.
            riRetVal = ShowRowDetails("Document", "DOC_INFO", "IDOC_ID", iDocId, ref rsErr);
            return riRetVal;
        }

        /// <summary>
        /// Only iDocId is used; the remaining arguments have no effect on what is shown.
        /// </summary>
        public int ShowDocumentDetails(int iDocId, bool bIsExternal, DataSet oDs, int iCalledForReceipt, int iMode, int iTab, ref string rsErr)
        {
            return ShowRowDetails("Document", "DOC_INFO", "IDOC_ID", iDocId, ref rsErr);
        }

        public int ShowTaskDetails(int iTaskId, int iTab)
        {
            string sErr = string.Empty;
            return Report(ShowRowDetails("Task", "WBS_DETAILS", "TASK_ID", iTaskId, ref sErr), sErr);
        }

        public int ShowPartDetails(int iPartId)
        {
            string sErr = string.Empty;
            return Report(ShowRowDetails("Part", "PART_MASTER", "PART_ID", iPartId, ref sErr), sErr);
        }

        public int ShowCNDetails(int iObjId)
        {
            return Unavailable();
        }

        public int ShowCRDetails(int iObjId)
        {
            return Unavailable();
        }

        public int ShowItemDetails(int iObjId, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ShowAssoDetails(int iObjId, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ShowAssoDetails(int iObjId, int iObjType, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ShowTransmittal(int iTransmittalId, Enumerators.Objects eObject)
        {
            return Unavailable();
        }

        public int ShowCustomerWorkspace(DataSet oDsDocuments, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int ConsolidatedComments(int iDocId, int iRevNo)
        {
            return Unavailable();
        }

        public int AddComment(int iMode, int iDocId)
        {
            return Unavailable();
        }

        public int CancelCommentingOrReview(List<int> lObjectIds)
        {
            return Unavailable();
        }

        #endregion

        #region Preview

        public int PRevViewDocuments(int iDocId, int iRevNo, int iVersionNo, Enumerators.ControlSettings.ViewerSettings eViewer, ref string rsMergedFilePath, ref DataSet roDsAttachments, ref string rsPath)
        {
            // The preview calls fail silently, with no message and no error text, and both path
            // outputs are empty strings.
            rsMergedFilePath = string.Empty;
            rsPath = string.Empty;
            return -1;
        }

        public int PreviewAssoDocument(int iAssociatedId, Enumerators.ControlSettings.ViewerSettings eViewer, ref string rsMergedFilePath, ref string rsPath)
        {
            rsMergedFilePath = string.Empty;
            rsPath = string.Empty;
            return -1;
        }

        public int OpenSaveDocuments(int iFileId, string sTargetPath, int iAssociatedId, int iAssociatedType, ref string rsPath, ref string rsErr, Panel oPreviewPanel)
        {
            return Unavailable(ref rsErr);
        }

        #endregion

        #region Files

        public int CheckIn_CheckOut(int iDocId, Enumerators.FileOperationType eOperation, ref DataSet roDs, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int CheckIn_CheckOut(int iDocId, ref DataSet roDs, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int MultipleCheckIn(ref List<int> rlDocIds, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int Copy(int iDocId, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int Copy(int iFileId, string sTargetPath, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int Copy_Associated(int iDocId, int iMode, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int CopyOutWorkspace(int iDocId, int iMode, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int Replace_Doc(int iDocId, ref DataSet roDs, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        /// <summary>
        /// The ref parameter oTools hides the field only inside this method; Unavailable reads the
        /// field for the message box title, so the parameter goes unused.
        /// </summary>
        public int ReplaceAssoDoc(int iLinkObjId, int iDocId, string sUserRevNo, string sRevNo, int iVersionNo, bool bShow, ref Tools oTools)
        {
            return Unavailable();
        }

        #endregion

        #region Associations

        public int GetAssociatedSchema(ref DataSet roDsSchema, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int AddAssociatedDocument(int iObjId, int iAssoType, DataSet oDsAsso, ref string rsErr, int iDocType)
        {
            return Unavailable(ref rsErr);
        }

        public int BulkAttachAssociatedDoc(DataTable oDtDocuments, string sObjectType, int iOption, int iDocType, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int AddReferencedDocument(DataSet oDsDocuments, int iAddType, ref bool rbReference, ref string rsErr)
        {
            // Set to false so the caller does not treat the failed call as having added a
            // reference.
            rbReference = false;
            return Unavailable(ref rsErr);
        }

        public int ReferenceDocumentOperations(ref DataSet roDs, int iOperation, ref string rsErr, bool bShow)
        {
            return Unavailable(ref rsErr);
        }

        public int DelinkDocument(int iDocId, int iRefDocId, int iDocRev, int iRefDocRev, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        /// <summary>
        /// The DOC_INFO rows of the documents in oDsDocIds (column IDOC_ID, else the first), with
        /// who has each checked out (COUT_BY) and, when given, the TASK_ID each belongs to.
        /// </summary>
        public int Get_DocumentDetails(DataSet oDsDocIds, ref DataSet roDs, ref int riReturn, ref string rsErr)
        {
            riReturn = -1;
            try
            {
                // A null DataSet, or one with no tables, gives an empty id list, and the call then
                // ends with "No document was given."
                DataTable oDtIds = (oDsDocIds != null && oDsDocIds.Tables.Count > 0) ? oDsDocIds.Tables[0] : null;
                List<int> lIds = new List<int>();
                // Each id is read from IDOC_ID when that column exists, otherwise from the row's
                // first column; for columns (DOC, TASK_ID) the DOC value is used.
                if (oDtIds != null)
                    foreach (DataRow oDr in oDtIds.Rows)
                        lIds.Add(oTools.ConvertToInt((oDtIds.Columns.Contains("IDOC_ID") ? oDr["IDOC_ID"] : oDr[0]).ToString()));
                // Returns before any query is run, so riReturn stays at the -1 set above.
                if (lIds.Count == 0)
                {
                    rsErr = "No document was given.";
                    return -1;
                }
                // roDs is replaced rather than filled, so nothing the caller passed in survives
                // the call.
                roDs = new DataSet();
                // All ids go in one query as an array parameter. The left join keeps documents
                // that have no FILE_INDEX row, and for those COUT_BY is null.
                string[] saSql = new string[] { "SELECT DI.*, FI.COUT_BY FROM DOC_INFO DI LEFT OUTER JOIN FILE_INDEX FI ON FI.FILE_ID = DI.FILE_ID WHERE DI.IDOC_ID = ANY($1)" };
                riReturn = oTools.QueryParams(saSql, ref roDs, ref rsErr, lIds.ToArray());
                // Task ids are attached only when the input has both TASK_ID and IDOC_ID. Ids
                // taken from a first column of another name get no TASK_ID column.
                if (riReturn == 1 && oDtIds.Columns.Contains("TASK_ID") && oDtIds.Columns.Contains("IDOC_ID"))
                {
                    DataTable oDtDocs = roDs.Tables[0];
                    oDtDocs.Columns.Add("TASK_ID", typeof(int));
                    foreach (DataRow oDr in oDtDocs.Rows)
                    {
                        // If a document appears under several tasks, only the first row Select
                        // returns supplies TASK_ID. Documents with no matching input row keep a
                        // null TASK_ID.
                        DataRow[] oDrTask = oDtIds.Select("IDOC_ID = " + oDr["IDOC_ID"]);
                        if (oDrTask.Length > 0) oDr["TASK_ID"] = oDrTask[0]["TASK_ID"];
                    }
                }
                // The same value is returned and left in riReturn, so either can be checked.
                return riReturn;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "Get_DocumentDetails", "HostShowObjects", "Workflow");
                return -1;
            }
        }

        public int Get_Documents(ref DataSet roDs, ref string rsErr, bool bMultiSelect)
        {
            return Unavailable(ref rsErr);
        }

        #endregion

        #region Correspondence / WBS

        public int Add(int iObjId, ref int riRetValue, ref int riRefId, bool bShow, ref DataSet roDsWF, int iGroupCorrId, int iCorrId, ref string rsGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr)
        {
            // riRetValue is set to -1 before returning so callers that read it rather than the
            // return value also see failure.
            riRetValue = -1;
            return Unavailable(ref rsErr);
        }

        public int Add_InWBS(int iObjId, int iParentId, int iWBSOrderId, ref int riRetValue, int iA, int iB, int iC, string sText, bool bShow, int iMode, ref DataSet roDsWF, int iGroupCorrId, int iCorrId, ref string rsGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr)
        {
            riRetValue = -1;
            return Unavailable(ref rsErr);
        }

        public int Add_InWBS(int iObjId, int iRouteId, ref int riWBSTaskId, Enumerators.DocumentTaskRevsionData eRevData, int iForRefReroute, int iDocType, string sDocNumber, string sClientDocNumber, string sVendorDocNumber, string sSheetNumber, bool bShow, int iAddTask, string sContent, ref string rsSubject)
        {
            // This overload has no error text, so the user is told by message box instead of
            // rsErr.
            return Unavailable();
        }

        public int AddCorrespondenceLevel(int iObjId, ref int riRetValue, int iCorrId, int iGroupCorrId, string sGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr)
        {
            riRetValue = -1;
            return Unavailable(ref rsErr);
        }

        public int AddCorrespondenceReply(int iParentDocId, int iReply, int iCorrId, int iGroupCorrId, string sGroupCaption, int iObjType, int iObjId, int iMode, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int AddExisitingCorrespondenceReply(int iParentDocId, int iCorrId, int iParentCorrId, int iGroupCorrId, string sGroupCaption, int iObjType, int iObjId, ref DataSet roDs, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int AddExisitingCorrespondenceReply(string sDocIds, ref string rsErr)
        {
            return Unavailable(ref rsErr);
        }

        public int AddExisitingCorrespondenceReply(string sDocIds, ref string rsErr, DataSet oDsDocIds)
        {
            return Unavailable(ref rsErr);
        }

        #endregion
    }
}
