/*
 * Handles the correspondence tree and several menu commands of the workspace preview form. The
 * configure command copies the text of each top-level menu item into a context menu and an object
 * array. It then opens a configure dialog chosen by object type and applies the result through
 * WSPreViewConfigure unless the static bCancel flag is set. The correspondence tree is bound to
 * rows linked by CORR_ID and PARENT_CORR_ID, and clicking a node uses the shared iSelectedGrid
 * field, which mouse-up on the attachments grid sets back to 0. Transmittal creation loads full
 * details for the selected document, and cancelling a commenting review first works out one
 * document id from the task's linked objects or from the object itself.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Shared;
using DevExpress.XtraBars;
using Nucleus_GateWay;
using Lassalle.Flow;
using System.Data.SqlClient;
namespace Workflow
{
    public partial class frmWorkspacePreview : Form
    {
        #region Members
        /// <summary>
        /// Static, so one value is shared by every instance of the form; when it is true after the
        /// configure dialog closes, the new configuration is not applied, and the click handler's
        /// finally block always resets it to false.
        /// </summary>
        public static bool bCancel;
        #endregion

        #region WIIA-716
        private void tsmWSPreViewConfigure_Click(object sender, EventArgs e)
        {
            bool bIsAttachmentApplicable = false;
            try
            {
                if (tsmClose.Visible == true)
                    bIsAttachmentApplicable = true;
                string strMainFormName = "Workflow";
                string strMenuStripName = "menuStrip2";
                string strthisFormName = "frmWorkspacePreview";
                object[] Mitem = null;

                ContextMenuStrip oContainer = new ContextMenuStrip();
                MenuStrip Orootmenu = new MenuStrip();
                Orootmenu = this.menuStrip2;
                // Each top-level item of menuStrip2 is added to oContainer as a new item built
                // from its string form, so the dialog works on text copies rather than the form's
                // own menu items.
                for (int t = 0; t < this.menuStrip2.Items.Count; t++)
                {
                    oContainer.Items.Add(this.menuStrip2.Items[t].ToString());
                }
                // Mitem holds the same items in the same order, one element per item; a menu with
                // five top-level items gives a five-element array.
                Mitem = new object[oContainer.Items.Count];
                for (int t = 0; t < oContainer.Items.Count; t++)
                {
                    Mitem[t] = oContainer.Items[t];
                }
                // The dialog type follows sObjType, and for DOC also iCalledFrom: MYDOC picks
                // MyDocument and any other caller picks Document. For a type other than DOC, TSK,
                // PRT or BOM, no dialog opens, but WSPreViewConfigure still runs unless bCancel is
                // already true.
                if (sObjType == "DOC")
                {
                    if (iCalledFrom == "MYDOC")
                    {
                        Utilities.frmConfigureDetails objConfigure = new Utilities.frmConfigureDetails(ref oContainer, ref Mitem, ref oTools, ref strMainFormName, ref strMenuStripName, ref strthisFormName, Shared.Enumerators.ConfigureDetail.MyDocument);
                        objConfigure.bWSPreview = true;
                        objConfigure.ShowDialog();
                    }
                    else
                    {
                        Utilities.frmConfigureDetails objConfigure = new Utilities.frmConfigureDetails(ref oContainer, ref Mitem, ref oTools, ref strMainFormName, ref strMenuStripName, ref strthisFormName, Shared.Enumerators.ConfigureDetail.Document);
                        objConfigure.bWSPreview = true;
                        objConfigure.ShowDialog();
                    }
                }
                else if (sObjType == "TSK")
                {
                    Utilities.frmConfigureDetails objConfigure = new Utilities.frmConfigureDetails(ref oContainer, ref Mitem, ref oTools, ref strMainFormName, ref strMenuStripName, ref strthisFormName, Shared.Enumerators.ConfigureDetail.Task);
                    objConfigure.bWSPreview = true;
                    objConfigure.ShowDialog();
                }
                else if (sObjType == "PRT")
                {
                    Utilities.frmConfigureDetails objConfigure = new Utilities.frmConfigureDetails(ref oContainer, ref Mitem, ref oTools, ref strMainFormName, ref strMenuStripName, ref strthisFormName, Shared.Enumerators.ConfigureDetail.Part);
                    objConfigure.bWSPreview = true;
                    objConfigure.ShowDialog();
                }
                else if (sObjType == "BOM")
                {
                    Utilities.frmConfigureDetails objConfigure = new Utilities.frmConfigureDetails(ref oContainer, ref Mitem, ref oTools, ref strMainFormName, ref strMenuStripName, ref strthisFormName, Shared.Enumerators.ConfigureDetail.BOM);
                    objConfigure.bWSPreview = true;
                    objConfigure.ShowDialog();
                }
                if (bCancel == true)
                    return;
                WSPreViewConfigure();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Logging is wrapped in its own try so that a failure while logging cannot throw
                // out of the error path.
                try
                { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "tsmWSPreViewConfigure_Click", this.Name, "Workflow"); }
                catch { }
            }
            finally
            {
                bCancel = false;
            }
        }
        #endregion

        #region Events
        private void xtlCorrespondance_MouseClick(object sender, MouseEventArgs e)
        {
            int iIDocID = -1;
            DataRow oSelRow = null;
            try
            {
                // Set before the row lookup and reset to 0 when no usable row comes back.
                iSelectedGrid = 1;
                if (GetRowGrdAttachments(ref oSelRow) != 1 || oSelRow == null)
                {
                    iSelectedGrid = 0;
                    return;
                }
                // The id is parsed only when the cell is non-empty. A blank cell leaves -1, text
                // such as "abc" makes TryParse set 0, and "42" gives 42; the first two stop at the
                // check below.
                if (oSelRow["IDOC_ID"] != null && oSelRow["IDOC_ID"].ToString().Trim().Length > 0)
                    int.TryParse(oSelRow["IDOC_ID"].ToString().Trim(), out iIDocID);
                if (iIDocID <= 0)
                    return;
               
                // Reached only once a positive document id has been found.
                SetAttchPrwOrCrdVisible(true);
                if (EnableDisableCheckOutCheckIn(iIDocID, ref sErr))
                {
                }
                // These five commands are disabled after any click that reaches this point,
                // whatever EnableDisableCheckOutCheckIn returned.
                tsmCopyOut.Enabled = false;
                tsmReplace.Enabled = false;
                tsmAttachItemGrp.Enabled = false;
                tsmCommentingOptions.Enabled = false;
                tsmConsolidatedComment.Enabled = false;
            }
            catch
            {
            }
        }
        /// <summary>
        /// The dataset's first table must have CORR_ID and PARENT_CORR_ID columns: a row whose
        /// PARENT_CORR_ID equals another row's CORR_ID is shown as that row's child. Binding errors
        /// are absorbed by the inner catch, and the method still returns 1.
        /// </summary>
        private int GenerateCorrspondenceTreeList(DataSet oDsCorrespondence)
        {
            int iRetVal = -1;
            try
            {
                try
                {
                    this.xtlCorrespondance.KeyFieldName = "CORR_ID";
                    this.xtlCorrespondance.ParentFieldName = "PARENT_CORR_ID";
                    this.xtlCorrespondance.DataSource = oDsCorrespondence.Tables[0].DefaultView;
                }
                catch (Exception)
                {

                }


                iRetVal = 1;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                { oTools.ErrorLog(ex.Message, ex.Message, "GenerateCorrspondenceTreeList", this.Name, "WorkBreakdown"); }
                catch { }
            }
            return iRetVal;
        }
        private void gvAttachments_MouseUp(object sender, MouseEventArgs e)
        {
            // Makes the attachments grid the selection source again and refreshes which commands
            // are active.
            iSelectedGrid = 0;
            ActivateOnSelection();
        }
        private void tsmCreateTransmittal_Click(object sender, EventArgs e)
        {
            DataRow oSelRow = null;
            int iIsDoc = -1;
            int iBrand = -1;
            int iDocId = -1;
            int iRevNo = -1;
            List<Shared.NucleusEnumerators.Document.DocumentProperties> oList = new List<Shared.NucleusEnumerators.Document.DocumentProperties>();
            Nucleus_GateWay.cDocument objDoc = new Nucleus_GateWay.cDocument(ref oTools);
            string sErr = string.Empty;
            DataSet oDsDocs = new DataSet();
            try
            {
                // When no attachment row is found, the message appears only for the task workspace
                // and execution continues. A null row leaves iIsDoc at -1, so neither branch below
                // runs.
                if (GetRowGrdAttachments(ref oSelRow) != 1)
                    if (bCalledFromTaskWorkspace)
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_9504"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (oSelRow != null)
                {
                    // A WRENCH_DOC value that fails to parse makes iIsDoc 0, which takes the file
                    // branch and returns without creating a transmittal.
                    int.TryParse(oSelRow["WRENCH_DOC"].ToString(), out iIsDoc);
                    int.TryParse(oSelRow["DOC_BRAND"].ToString(), out iBrand);
                    int.TryParse(oSelRow["IDOC_ID"].ToString(), out iDocId);
                    int.TryParse(oSelRow["INT_REV_NO"].ToString(), out iRevNo);
                }
                if (iIsDoc == 1) //If document
                {
                    oList.Add(Shared.NucleusEnumerators.Document.DocumentProperties.All);
                    // All properties are requested for the selected id and internal revision, and
                    // a transmittal is created only when the call reports Success.
                    if (objDoc.GetDocumentDetails(iDocId, iRevNo, oList, ref oDsDocs, ref sErr) == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        CreateTransmittal(oDsDocs, Shared.Enumerators.Transmittal.TransmittalCategory.Workflow);
                    }
                }
                else if (iIsDoc == 0) //If file
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                { oTools.ErrorLog(ex.Message, ex.Message, "tsmCreateTransmittal_Click", this.Name, "WorkBreakdown"); }
                catch { }
            }
        }
        /// <summary>
        /// Only a dataset whose first table has at least one row reaches the transmittal tools.
        /// Errors are logged without a message box, so the user is not told of a failure here.
        /// </summary>
        private void CreateTransmittal(DataSet oDsSelectedItems, Shared.Enumerators.Transmittal.TransmittalCategory eCategory)
        {
            bool bResult = false;
            Utilities.TransmittalTools oTransmittalTools = null;
            try
            {
                if (oDsSelectedItems != null && oDsSelectedItems.Tables.Count > 0 && oDsSelectedItems.Tables[0].Rows.Count > 0)
                {
                    oTransmittalTools = new Utilities.TransmittalTools(ref oTools);
                    oTransmittalTools.AddWSDocsToTransmittal(eCategory, oDsSelectedItems, ref bResult, Shared.Enumerators.Transmittal.UICalledFrom.Workspace);
                }
            }
            catch (Exception ex)
            {

                try
                { oTools.ErrorLog(ex.ToString(), ex.Message, "CreateTransmittal", this.Name, "Document"); }
                catch { }
            }
            finally
            {
                // Clearing the parameter affects only this method's copy of the reference, not the
                // caller's dataset.
                oTransmittalTools = null;
                oDsSelectedItems = null;
            }
        }
        private void xtlCorrespondance_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                // Acts only when the tree has nodes and exactly one node is selected.
                if (xtlCorrespondance.Nodes.Count <= 0)
                    return;
                if (xtlCorrespondance.Selection.Count != 1)
                    return;

                int iIDocId = 0;
                int iShowDetail = 0;
                int iRevNo = -1;
                string sErrMsg = string.Empty;
                DataView oView = (DataView)xtlCorrespondance.DataSource;
                // The copied table is used only to check which columns exist before the values are
                // read from the selected node.
                DataTable oDtCorrespondence = oView.ToTable();
                if (oDtCorrespondence.Columns.Contains("IDOC_ID"))
                {
                    iIDocId = oTools.ConvertToInt(xtlCorrespondance.Selection[0]["IDOC_ID"].ToString());

                    if (iIDocId > 0)
                    {
                        Utilities.DocumentTools objDocument = new Utilities.DocumentTools(ref oTools);
                        // The cached choice fills iShowDetail. When that value is 0,
                        // ShowMessageForDoubleClickOperation is called to set it before
                        // dispatching.
                        objDocument.GetCachedOperation(ref iShowDetail, ref sErrMsg);

                        if (iShowDetail == 0)
                        {
                            objDocument.ShowMessageForDoubleClickOperation(ref iShowDetail, ref sErrMsg, true);
                        }
                        if (iShowDetail == 2)
                        {
                            // An exception is raised only when View does not return 1 and also
                            // supplies an error text; a failure with an empty message passes
                            // silently.
                            if (oTools.oIShowObj.View(iIDocId, ref sErrMsg, -1, -1) != 1 && sErrMsg.Length > 0)
                                throw new Exception(sErrMsg);
                        }
                        else if (iShowDetail == 1)
                        {
                            oTools.oIShowObj.ShowDocumentDetails(iIDocId);
                        }
                        else if (iShowDetail == 3)
                        {
                            // Without an INT_REV_NO column the revision stays -1 when passed to
                            // ViewSpector.
                            if (oDtCorrespondence.Columns.Contains("INT_REV_NO"))
                                iRevNo = oTools.ConvertToInt(xtlCorrespondance.Selection[0]["INT_REV_NO"].ToString());
                            oTools.oIShowObj.ViewSpector(iIDocId, iRevNo, ref sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                { oTools.ErrorLog(ex.ToString(), ex.Message, "CreateTransmittal", this.Name, "Document"); }
                catch { }
            }
        }
        private void ViewDoc(int iDoc_id)
        {
            try
            {
                string sErr = string.Empty;
            }
            catch (Exception)
            {
            }
        }
        private void tsmCancelCommentingReview_Click(object sender, EventArgs e)
        {
            // The list holds the single document id that is passed to CancelCommentingOrReview.
            List<int> iObject_ids = new List<int>();
            try
            {
                int iDocID = 0;
                int iRes = -1;
                DataSet ds = new DataSet();
                if (sObjType == "TSK")
                {
                    string[] sqry = new string[2];
                    // The first query returns the task's linked documents (LINK_TYPE 0,
                    // OBJECT_TYPE 0). The second returns every object linked to the task, whatever
                    // its type.
                    sqry[0] = String.Format("*,SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID = {0} AND LINK_TYPE = 0 AND OBJECT_TYPE=0", iObjId);
                    sqry[1] = String.Format("*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID = {0} ", iObjId);
                    iRes = oTools.GetData(oTools.Native, sqry, ref ds, ref sErr);
                    // The method stops when the query fails or the task has no linked document.
                    if (iRes > 0 && ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        // The choice depends on the count of all linked objects, not just
                        // documents. For example, a task with one document and one other object
                        // gives two rows, so the user picks from the multiple-selection window,
                        // and -1 from that window cancels.
                        if (ds.Tables[1].Rows.Count > 1)
                        {
                            iDocID = GetDocIDFromMultipleWindow();
                            if (iDocID == -1)
                                return;
                        }
                        else
                        {
                            int.TryParse(ds.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iDocID);
                        }
                    }
                    else
                        return;
                }
                else if (sObjType == "DOC")
                {
                    // For a document preview the previewed object itself is the target. For any
                    // type other than TSK or DOC, iDocID stays 0 and a list holding 0 is passed
                    // on.
                    iDocID = iObjId;
                }
                iObject_ids.Add(iDocID);
                oTools.oIShowObj.CancelCommentingOrReview(iObject_ids);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                { oTools.ErrorLog(ex.ToString(), ex.Message, "OpenDocumentForCommenting", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion

        #region Member Functions
        /// <summary>
        /// Replaces the caller's reference with a new dataset holding one empty table of six
        /// columns: document id, sheet, number, internal revision, version and referenced document
        /// id.
        /// </summary>
        private void CreateReferenceDocumentDataset(ref DataSet oDsRefDtls)
        {
            try
            {
                oDsRefDtls = new DataSet();
                oDsRefDtls.Tables.Add();
                oDsRefDtls.Tables[0].Columns.Add("IDOC_ID", typeof(System.Int32));
                oDsRefDtls.Tables[0].Columns.Add("SHEET_NO", typeof(System.Int32));
                oDsRefDtls.Tables[0].Columns.Add("DOC_NO", typeof(System.String));
                oDsRefDtls.Tables[0].Columns.Add("INT_REV_NO", typeof(System.Int32));
                oDsRefDtls.Tables[0].Columns.Add("VERSION_NO", typeof(System.Int32));
                oDsRefDtls.Tables[0].Columns.Add("REF_IDOC_ID", typeof(System.Int32));
                // Called on a table that has no rows yet, so the table starts with no pending
                // changes.
                oDsRefDtls.Tables[0].AcceptChanges();
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit dispose, and the base form
            // then releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
