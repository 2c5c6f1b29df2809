using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// Document, task and part functions of the host's document module. The host program creates
    /// an implementation and hands it in through <see cref="Tools.oIShowObj"/>; methods return 1 on
    /// success and -1 (or less than 1) on failure with the reason in the ref error string.
    /// </summary>
    public interface IShowObjects
    {
        #region Show / view
        /// <summary>Shows a document.</summary>
        int Show(int iDocId, ref string rsErr);
        /// <summary>Shows a document with its routing data.</summary>
        int Show(int iDocId, DataSet oDsRouting, bool bFromWorkflow, ref string rsErr);
        /// <summary>Opens a document in its viewer.</summary>
        int View(int iDocId, ref string rsErr, int iRevNo, int iVersionNo);
        /// <summary>Opens an associated document in its viewer.</summary>
        int ViewAssociatedDocument(int iParentId, int iDocId, int iAssoType, bool bEdit, ref string rsErr);
        /// <summary>Opens the comments (specter) of a document.</summary>
        int ViewSpecter(ref DataSet roDsComment, ref bool rbCreate);
        /// <summary>Opens the comments (specter) of a document revision.</summary>
        int ViewSpector(int iDocId, int iRevNo, ref string rsErr);
        /// <summary>Shows the details form of a document.</summary>
        int ShowDocumentDetails(int iDocId);
        /// <summary>Shows the details form of a document revision.</summary>
        int ShowDocumentDetails(int iDocId, ref int riRetVal, ref string rsErr, int iRevNo, int iVersionNo);
        /// <summary>Shows the details form of a document for a receipt.</summary>
        int ShowDocumentDetails(int iDocId, bool bIsExternal, DataSet oDs, int iCalledForReceipt, int iMode, int iTab, ref string rsErr);
        /// <summary>Shows the details form of a task.</summary>
        int ShowTaskDetails(int iTaskId, int iTab);
        /// <summary>Shows the details form of a part.</summary>
        int ShowPartDetails(int iPartId);
        /// <summary>Shows the details form of a change note.</summary>
        int ShowCNDetails(int iObjId);
        /// <summary>Shows the details form of a change request.</summary>
        int ShowCRDetails(int iObjId);
        /// <summary>Shows the details of an item.</summary>
        int ShowItemDetails(int iObjId, ref string rsErr);
        /// <summary>Shows the association details of an object.</summary>
        int ShowAssoDetails(int iObjId, ref string rsErr);
        /// <summary>Shows the association details of an object of a type.</summary>
        int ShowAssoDetails(int iObjId, int iObjType, ref string rsErr);
        /// <summary>Shows a transmittal.</summary>
        int ShowTransmittal(int iTransmittalId, Enumerators.Objects eObject);
        /// <summary>Shows the customer workspace of the documents.</summary>
        int ShowCustomerWorkspace(DataSet oDsDocuments, ref string rsErr);
        /// <summary>Shows the consolidated comments of a document revision.</summary>
        int ConsolidatedComments(int iDocId, int iRevNo);
        /// <summary>Adds a comment to a document.</summary>
        int AddComment(int iMode, int iDocId);
        /// <summary>Cancels commenting or review of the objects.</summary>
        int CancelCommentingOrReview(List<int> lObjectIds);
        #endregion

        #region Preview
        /// <summary>Prepares the preview file of a document.</summary>
        int PRevViewDocuments(int iDocId, int iRevNo, int iVersionNo, Enumerators.ControlSettings.ViewerSettings eViewer, ref string rsMergedFilePath, ref DataSet roDsAttachments, ref string rsPath);
        /// <summary>Prepares the preview file of an associated document.</summary>
        int PreviewAssoDocument(int iAssociatedId, Enumerators.ControlSettings.ViewerSettings eViewer, ref string rsMergedFilePath, ref string rsPath);
        /// <summary>Opens or saves the file of a document.</summary>
        int OpenSaveDocuments(int iFileId, string sTargetPath, int iAssociatedId, int iAssociatedType, ref string rsPath, ref string rsErr, Panel oPreviewPanel);
        #endregion

        #region Files
        /// <summary>Checks in or out a document.</summary>
        int CheckIn_CheckOut(int iDocId, Enumerators.FileOperationType eOperation, ref DataSet roDs, ref string rsErr);
        /// <summary>Checks out a document.</summary>
        int CheckIn_CheckOut(int iDocId, ref DataSet roDs, ref string rsErr);
        /// <summary>Checks in several documents.</summary>
        int MultipleCheckIn(ref List<int> rlDocIds, ref string rsErr);
        /// <summary>Copies a document.</summary>
        int Copy(int iDocId, ref string rsErr);
        /// <summary>Copies the file of a document to a path.</summary>
        int Copy(int iFileId, string sTargetPath, ref string rsErr);
        /// <summary>Copies the associated documents of a document.</summary>
        int Copy_Associated(int iDocId, int iMode, ref string rsErr);
        /// <summary>Copies a document out to the workspace.</summary>
        int CopyOutWorkspace(int iDocId, int iMode, ref string rsErr);
        /// <summary>Replaces the file of a document.</summary>
        int Replace_Doc(int iDocId, ref DataSet roDs, ref string rsErr);
        /// <summary>Replaces an associated document.</summary>
        int ReplaceAssoDoc(int iLinkObjId, int iDocId, string sUserRevNo, string sRevNo, int iVersionNo, bool bShow, ref Tools oTools);
        #endregion

        #region Associations
        /// <summary>The schema of the association input.</summary>
        int GetAssociatedSchema(ref DataSet roDsSchema, ref string rsErr);
        /// <summary>Adds associated documents to an object.</summary>
        int AddAssociatedDocument(int iObjId, int iAssoType, DataSet oDsAsso, ref string rsErr, int iDocType);
        /// <summary>Attaches documents to the objects in bulk.</summary>
        int BulkAttachAssociatedDoc(DataTable oDtDocuments, string sObjectType, int iOption, int iDocType, ref string rsErr);
        /// <summary>Adds referenced documents.</summary>
        int AddReferencedDocument(DataSet oDsDocuments, int iAddType, ref bool rbReference, ref string rsErr);
        /// <summary>Runs a reference document operation.</summary>
        int ReferenceDocumentOperations(ref DataSet roDs, int iOperation, ref string rsErr, bool bShow);
        /// <summary>Removes the link between two documents.</summary>
        int DelinkDocument(int iDocId, int iRefDocId, int iDocRev, int iRefDocRev, ref string rsErr);
        /// <summary>The details of the documents.</summary>
        int Get_DocumentDetails(DataSet oDsDocIds, ref DataSet roDs, ref int riReturn, ref string rsErr);
        /// <summary>Lets the user pick documents.</summary>
        int Get_Documents(ref DataSet roDs, ref string rsErr, bool bMultiSelect);
        #endregion

        #region Correspondence / WBS
        /// <summary>Adds a document.</summary>
        int Add(int iObjId, ref int riRetValue, ref int riRefId, bool bShow, ref DataSet roDsWF, int iGroupCorrId, int iCorrId, ref string rsGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr);
        /// <summary>Adds a document in a WBS.</summary>
        int Add_InWBS(int iObjId, int iParentId, int iWBSOrderId, ref int riRetValue, int iA, int iB, int iC, string sText, bool bShow, int iMode, ref DataSet roDsWF, int iGroupCorrId, int iCorrId, ref string rsGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr);
        /// <summary>Adds a document to a task of a WBS.</summary>
        int Add_InWBS(int iObjId, int iRouteId, ref int riWBSTaskId, Enumerators.DocumentTaskRevsionData eRevData, int iForRefReroute, int iDocType, string sDocNumber, string sClientDocNumber, string sVendorDocNumber, string sSheetNumber, bool bShow, int iAddTask, string sContent, ref string rsSubject);
        /// <summary>Adds a correspondence level.</summary>
        int AddCorrespondenceLevel(int iObjId, ref int riRetValue, int iCorrId, int iGroupCorrId, string sGroupCaption, int iMailDirection, int iFileNo, ref int riOrderId, int iParentCorrId, string sDocIds, ref string rsErr);
        /// <summary>Adds a correspondence reply.</summary>
        int AddCorrespondenceReply(int iParentDocId, int iReply, int iCorrId, int iGroupCorrId, string sGroupCaption, int iObjType, int iObjId, int iMode, ref string rsErr);
        /// <summary>Adds existing documents as correspondence replies.</summary>
        int AddExisitingCorrespondenceReply(int iParentDocId, int iCorrId, int iParentCorrId, int iGroupCorrId, string sGroupCaption, int iObjType, int iObjId, ref DataSet roDs, ref string rsErr);
        /// <summary>Adds existing documents (comma-separated ids) as correspondence replies.</summary>
        int AddExisitingCorrespondenceReply(string sDocIds, ref string rsErr);
        /// <summary>Adds existing documents (comma-separated ids) as correspondence replies.</summary>
        int AddExisitingCorrespondenceReply(string sDocIds, ref string rsErr, DataSet oDsDocIds);
        #endregion
    }
}
