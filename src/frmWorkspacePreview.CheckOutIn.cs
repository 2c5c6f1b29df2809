/*
 * Previews, copies out, checks out and checks in the document chosen in the attachments grid of
 * the workspace preview form. OpenFile resolves the selected row to a file row and a file ID
 * according to its document type. It then docks a fresh browser in the left split panel and picks
 * a preview route by file extension, handing unknown types to PreviewInAutoView. Both methods
 * share oDspreview, a per-FILE_ID record of status, path and error, so a file already tried is
 * shown again without being fetched again. Most methods start by reading the selected row through
 * GetRowGrdAttachments and stop unless it returns 1 with a row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Lassalle.Flow;
using Lassalle.PrnFlow;
using Lassalle.XMLFlow;
using Nucleus_GateWay;
using Shared;
using WMsg;
using DevExpress.XtraGrid.Views.Layout;
using System.Collections.Generic;
using Utilities;
using System.Diagnostics.CodeAnalysis;
using AutoVue;
using Search;


namespace Workflow
{
    /// <summary>
    /// Workspace Preview
    /// </summary>
    public partial class frmWorkspacePreview : System.Windows.Forms.Form
    {
        /// <summary>
        /// This procedure checks the type of the file to be viewed and calls
        /// respective procedures
        /// </summary>
        /// <param name="iNewFileID"></param>
        private void OpenFile(int iNewFileID)
        {
            string sObjectName = string.Empty;
            string sPath = string.Empty;
            DataRow[] oDr = null;
            int iFileId = -1;
            WebBrowser oOutlook = null;
            Panel oPnlObject = null;
            SelectedTab eTab = SelectedTab.None;
            int iAssociatedID = -1;
            int iAssoicatedType = -1;
            DataRow[] oDrAttr = null;
            int iSourceID = -1;
            // Set for correspondence rows and generic attachment rows, and passed to
            // PreviewInAutoView as its bAsso flag, so those rows are previewed through the
            // association rather than by document ID.
            bool bClientComments = false;
            // Keeps the grid row's IDOC_ID for correspondence and attachment rows, because
            // iAssociatedID may later be replaced by the attachment's LINK_OBJECT_ID. Association
            // types 10 and 11 fetch their files with this value.
            int iMergedAssociatedID = -1;
            int iStatus = -1;

            DataRow oDrSel = null;
            // Single-element query array for oTools.GetData, filled only on the correspondence
            // path.
            string[] aQuery = new string[1];
            DataSet oDsFileDetails = null;
            string serr = string.Empty;
            try
            {
                //Initialize dataset if not done so
                if (oDspreview == null || oDspreview.Tables.Count == 0)
                {
                    // Builds the preview cache on first use: one Documents table holding FILE_ID,
                    // STATUS, the local FILE_PATH that was shown and ERR_MSG for a failed fetch.
                    // The methods here only add rows, so a file keeps its first outcome until the
                    // dataset is rebuilt.
                    oDspreview = new DataSet();
                    oDspreview.Tables.Add("Documents");
                    oDspreview.Tables[0].Columns.Add("FILE_ID", typeof(int));
                    oDspreview.Tables[0].Columns.Add("STATUS", typeof(int));
                    oDspreview.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                    oDspreview.Tables[0].Columns.Add("ERR_MSG", typeof(string));
                }
                // Nothing is previewed unless a grid row is selected and the lookup returned 1.
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return;
                //Gets the Document Details
                getObjectDetails(ref sObjectName, ref iAssociatedID, ref iAssoicatedType);
                if (sObjectName.Equals("Original"))
                {
                    string sSchemaName = string.Empty;
                    List<Shared.NucleusEnumerators.Document.DocumentProperties> oList = new List<Shared.NucleusEnumerators.Document.DocumentProperties>();
                    Shared.NucleusEnumerators.ReturnCode_Nucleus eRetNucleus = Shared.NucleusEnumerators.ReturnCode_Nucleus.Others;
                    oList.Add(Shared.NucleusEnumerators.Document.DocumentProperties.IdocId);
                    cDocument oDocument = new cDocument(ref oTools);
                    DataSet oDsDocuments = new DataSet();
                    // Approved or sent versions are read through the schema file details. This
                    // happens when the form is called from SENTiTEMS with version 0, or for any
                    // version above 1. A one-row request (PROCESS_ID 1 plus the form's document,
                    // revision and version) is built in the table shape that GetSchemaFileDetails
                    // returns, then passed to GetFileDetails.
                    if ((iCalledFrom == "SENTiTEMS" && iVersionNo == 0) || iVersionNo > 1)
                    {
                        DataSet oDSFileApprovedDetails = new DataSet();
                        oDocument.GetSchemaFileDetails(ref oDSFileApprovedDetails, ref sSchemaName);
                        DataRow oDr_ = oDSFileApprovedDetails.Tables[0].NewRow();
                        oDr_["PROCESS_ID"] = 1;
                        oDr_["IDOC_ID"] = iDocID;
                        oDr_["INT_REV_NO"] = iObjRevNo;
                        oDr_["VERSION_NO"] = iVersionNo;
                        oDSFileApprovedDetails.Tables[0].Rows.Add(oDr_);
                        oDSFileApprovedDetails.AcceptChanges();
                        oDocument.GetFileDetails(oDSFileApprovedDetails, ref oDsDocuments, ref sSchemaName);
                        if (oDsDocuments != null && oDsDocuments.Tables[0].Rows.Count > 0)
                        {
                            // Picks the file row for the selected IDOC_ID from the returned
                            // details. Select returns an empty array when no row matches.
                            oDr = oDsDocuments.Tables[0].Select("IDOC_ID=" + iAssociatedID);
                        }
                    }
                    else
                    {
                        // Otherwise the current revision's details are read. If none come back,
                        // the Original row in the attachments grid data is used instead.
                        oDocument.GetDocumentDetails(iDocID, iObjRevNo, oList, ref oDsDocuments, ref sSchemaName);
                        if (oDsDocuments != null && oDsDocuments.Tables[0].Rows.Count > 0)
                        {
                            oDr = oDsDocuments.Tables[0].Select("IDOC_ID=" + iAssociatedID);
                        }
                        else
                        {
                            if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                            {
                                oDr = oDsAttachments.Tables[0].Select("IDOC_ID=" + iAssociatedID + " AND DOC_TYPE='Original'");
                            }
                        }
                    }
                }
                else if (sObjectName.Equals("Referrence"))
                {
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                    {
                        // Reference rows are matched on IDOC_ID, DOC_TYPE and the selected row's
                        // internal revision, so the row for the selected revision is the one
                        // taken.
                        oDr = oDsAttachments.Tables[0].Select("IDOC_ID=" + iAssociatedID + " AND DOC_TYPE='Referrence' AND INT_REV_NO=" + oDrSel["INT_REV_NO"] ?? "");
                    }
                }
                else if (sObjectName.Equals("Client Comment Correspondence"))
                {
                    // Correspondence rows come from the correspondence grid's DataView. They are
                    // copied to a table so Select can be used, then filtered on the numeric
                    // DOC_TYPE 2.
                    System.Data.DataTable dtCorrespondance = ((System.Data.DataView)(this.xtlCorrespondance.DataSource)).ToTable();
                    if (dtCorrespondance != null && dtCorrespondance.Rows.Count > 0)
                    {
                        oDr = dtCorrespondance.Select("IDOC_ID =" + iAssociatedID.ToString() + " AND DOC_TYPE= 2 ");
                        iMergedAssociatedID = iAssociatedID;
                        bClientComments = true;
                    }
                }
                else
                {
                    // other associated files
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                    {
                        // Any other type is looked up as an attachment row. The grid IDOC_ID is
                        // kept in iMergedAssociatedID and the preview is flagged as an associated
                        // one.
                        oDr = oDsAttachments.Tables[0].Select("IDOC_ID =" + iAssociatedID + " AND DOC_TYPE='Attachment'");
                        iMergedAssociatedID = iAssociatedID;
                        bClientComments = true;
                    }
                }

                // For reference and attachment rows, iAssociatedID is replaced by the
                // LINK_OBJECT_ID of the first matching attachment row. Example: a selected
                // attachment with IDOC_ID 57 and LINK_OBJECT_ID 12 gives iMergedAssociatedID 57
                // and iAssociatedID 12. A non-numeric link value makes TryParse set iAssociatedID
                // to 0.
                if (!sObjectName.Equals("Original") && !sObjectName.Equals("Client Comment Correspondence"))
                {
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDrAssociated = oDsAttachments.Tables[0].Select("IDOC_ID =" + iAssociatedID + " AND DOC_TYPE='Attachment'");
                        if (oDrAssociated != null && oDrAssociated.Length > 0)
                        {
                            int.TryParse(oDrAssociated[0]["LINK_OBJECT_ID"].ToString(), out iAssociatedID);
                        }
                    }
                }

                //Gets the FILE ID
                if (iNewFileID > 0)
                    iFileId = iNewFileID;
                else
                {
                    if (oDr != null && oDr.Length > 0)
                    {
                        // FILE_ID is read only if the resolved table carries that column. A
                        // non-numeric value leaves iFileId at 0, which skips the copy check below.
                        if(oDr[0].Table.Columns.Contains("FILE_ID"))
                            int.TryParse(oDr[0]["FILE_ID"].ToString(), out iFileId);
                        // Correspondence rows take their FILE_ID from DOC_INFO by IDOC_ID instead,
                        // overwriting any value read from the grid. A GetData result other than 1
                        // aborts with its error text.
                        if (sObjectName.Equals("Client Comment Correspondence"))
                        {
                            int iCorrDocID = 0;
                            int.TryParse(oDr[0]["IDOC_ID"].ToString(), out iCorrDocID);
                            aQuery[0] = "* , SELECT FILE_ID FROM DOC_INFO WHERE IDOC_ID = " + iCorrDocID;
                            if (!(oTools.GetData(oTools.Native, aQuery, ref oDsFileDetails, ref serr) == 1)) throw new ApplicationException(serr);
                            if (oDsFileDetails != null && oDsFileDetails.Tables.Count > 0 && oDsFileDetails.Tables[0].Rows.Count > 0)
                                int.TryParse(oDsFileDetails.Tables[0].Rows[0]["FILE_ID"].ToString(), out iFileId);
                        }
                    }
                }

                // Before anything is fetched, the file must be copyable to the local server. On
                // failure its message is raised and then shown by the catch at the end.
                if (iFileId > 0)
                {
                    int iReturn = oTools.CanCopyFileToLocalServer(iFileId, ref serr);
                    if (iReturn != (int)Enumerators.ReturnValue.Success)
                    {
                        throw new Exception(serr);
                    }
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // All previews are written to a fixed subfolder of the user's temp folder, which
                // is created if absent.
                sPath = System.IO.Path.GetTempPath() + "WRENCHTEMP\\WSPRVFILES";
                if (!Directory.Exists(sPath))
                    Directory.CreateDirectory(sPath);
                // The built path ends with the folder name, so a separator is appended before the
                // file name.
                if (!sPath[sPath.Length - 1].ToString().Equals("\\"))
                {
                    sPath += "\\";
                }

                // Only the file-name part of ORIGINAL_F_NAME is kept. For example, a stored name
                // C:\Docs\plan.dwg becomes plan.dwg inside the preview folder, and its extension
                // .DWG later selects the default viewer route.
                sPath += System.IO.Path.GetFileName(oDr[0]["ORIGINAL_F_NAME"].ToString());             

                // Removes the first control named Web_Preview from the left panel, so each preview
                // starts from one new browser instead of stacking them.
                for (int i = 0; i < splitContainer1.Panel1.Controls.Count; i++)
                {
                    if (splitContainer1.Panel1.Controls[i].Name.ToString() == "Web_Preview")
                    {
                        splitContainer1.Panel1.Controls.RemoveAt(i);
                        break;
                    }
                }
                
                // The new browser fills the panel. PanelPreviewButton is moved into the same panel
                // and hosts the PDF and embedded-viewer previews; whichever of the two is in front
                // decides what the user sees.
                WebBrowser oWebPreview = new WebBrowser();
                oWebPreview.Name = "Web_Preview";
                oWebPreview.Dock = DockStyle.Fill;
                splitContainer1.Panel1.Controls.Add(oWebPreview);
                PanelPreviewButton.Parent = splitContainer1.Panel1;
                oPnlObject = PanelPreviewButton;
                // Looked up by name, this returns the browser just added, because the earlier one
                // was removed above.
                oOutlook = (WebBrowser)splitContainer1.Panel1.Controls["Web_Preview"];
                // The browser's context menu and keyboard shortcuts are turned off for the
                // preview.
                oOutlook.IsWebBrowserContextMenuEnabled = false;
                oOutlook.WebBrowserShortcutsEnabled = false;
                
                // The upper-cased extension of the local target path chooses the route. For
                // example, .jpg becomes .JPG and shares the image and text case.
                switch (System.IO.Path.GetExtension(sPath).ToUpper())
                {

                    // ZIP archives only get the fixed no-previewer message.
                    case ".ZIP":
                        oOutlook.DocumentText = "<html><body><p style='font-family:Calibri;size=9'>This file cannot be previewed because there is no previewer installed for it.</body> </html>";
                        oOutlook.BringToFront();
                        break;
                    case ".TXT":
                    case ".PNG":
                    case ".ICO":
                    case ".XML":
                    case ".JPG":
                    case ".JPEG":
                        // oDr is reused here to hold the cache rows for this FILE_ID, replacing
                        // the grid row found earlier.
                        if (oDspreview != null && oDspreview.Tables.Count > 0)
                        {
                            oDr = oDspreview.Tables[0].Select("FILE_ID = " + iFileId);
                        }
                        if (oDr == null || oDr.Length == 0)
                        {
                            // Association types 10 and 11 fetch with the grid IDOC_ID kept in
                            // iMergedAssociatedID. Other types use iAssociatedID, which may be the
                            // LINK_OBJECT_ID. OpenSaveDocuments may return a different local path
                            // through sPath, and that path is the one shown and cached.
                            if (iAssoicatedType == 11 || iAssoicatedType == 10)
                            {
                                iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iMergedAssociatedID, iAssoicatedType, ref sPath, ref serr, null);
                            }
                            else
                            {
                                iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iAssociatedID, iAssoicatedType, ref sPath, ref serr, null);
                            }
                            // On success the browser navigates straight to the saved file, and
                            // STATUS Success is recorded with the path, so the next selection of
                            // this file skips the fetch.
                            if (iStatus == (int)Enumerators.ReturnValue.Success)
                            {
                                oOutlook.BringToFront();
                                oOutlook.Navigate(sPath);
                                if (oDspreview != null && oDspreview.Tables.Count > 0)
                                {
                                    DataRow oDr_ = oDspreview.Tables[0].NewRow();
                                    oDr_["FILE_ID"] = iFileId;
                                    oDr_["STATUS"] = (int)Enumerators.ReturnValue.Success;
                                    oDr_["FILE_PATH"] = sPath;
                                    oDspreview.Tables[0].Rows.Add(oDr_);
                                    oDspreview.Tables[0].AcceptChanges();
                                }
                            }
                            else
                            {
                                // A failed fetch shows the error text and records STATUS Fail with
                                // ERR_MSG, so reselecting the file shows the same error without
                                // retrying.
                                oOutlook.BringToFront();
                                oOutlook.DocumentText = "<html><body><p style='font-family:Calibri;size=9'>" + serr + "</body> </html>";
                                oOutlook.BringToFront();
                                DataRow oDr_ = oDspreview.Tables[0].NewRow();
                                oDr_["FILE_ID"] = iFileId;
                                oDr_["STATUS"] = (int)Enumerators.ReturnValue.Fail;
                                oDr_["FILE_PATH"] = string.Empty;
                                oDr_["ERR_MSG"] = serr;
                                oDspreview.Tables[0].Rows.Add(oDr_);
                                oDspreview.Tables[0].AcceptChanges();
                            }
                        }
                        else
                        {
                            // On a cache hit, status text 1 with a path re-navigates to the saved
                            // file. Status text -1 with a message repeats the stored error. Any
                            // other combination falls back to the no-previewer message.
                            if (oDr[0]["STATUS"].ToString() == "1" && oDr[0]["FILE_PATH"].ToString() != string.Empty)
                            {
                                oOutlook.Navigate(oDr[0]["FILE_PATH"].ToString());
                                oOutlook.BringToFront();
                            }
                            else if (oDr[0]["STATUS"].ToString() == "-1" && oDr[0]["ERR_MSG"].ToString() != string.Empty)
                            {
                                oOutlook.DocumentText = "<html><body><p style='font-family:Calibri;size=9'>" + oDr[0]["ERR_MSG"].ToString() + "</body> </html>";
                                oOutlook.BringToFront();
                            }
                            else
                            {
                                oOutlook.DocumentText = "<html><body><p style='font-family:Calibri;size=9'>This file cannot be previewed because there is no previewer installed for it.</body> </html>";
                                oOutlook.BringToFront();
                            }
                        }                        
                        break;
                    // Office files are fetched on every selection and get no cache entry. On
                    // success the browser opens the returned path with .htm appended; for example,
                    // plan.docx is shown from plan.docx.htm.
                    case ".DOC":
                    case ".DOCX":
                    case ".XLS":
                    case ".XLSX":
                        oOutlook.BringToFront();
                        if (iAssoicatedType == 11 || iAssoicatedType == 10)
                        {
                            iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iMergedAssociatedID, iAssoicatedType, ref sPath, ref serr, null);
                        }
                        else
                            iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iAssociatedID, iAssoicatedType, ref sPath, ref serr, null);
                        // If the fetch fails, any returned error text is shown; with no text, the
                        // no-previewer message is used.
                        if (iStatus == (int)Enumerators.ReturnValue.Success)
                            oOutlook.Navigate(sPath + ".htm");
                        else if (serr.Length > 0)
                        {
                                string doctext = string.Empty;
                                doctext = "<html><body><p style='font-family:Calibri;size=9'>" + serr + "</body> </html>";
                                oOutlook.DocumentText = doctext;
                        }
                        else
                            oOutlook.DocumentText = "<html><body> <p style='font-family:Calibri;size=9'> This file cannot be previewed because there is no previewer installed for it.</body> </html>";
                        break;
                    // PDFs are also fetched each time, but the object panel is passed in so the
                    // document is shown there. On failure the browser gets either the error text
                    // or the no-previewer message, and it is brought forward only in the first
                    // case.
                    case ".PDF":
                        if (iAssoicatedType == 11 || iAssoicatedType == 10)
                        {
                            iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iMergedAssociatedID, iAssoicatedType, ref sPath, ref serr, oPnlObject);
                        }
                        else
                            iStatus = oTools.oIShowObj.OpenSaveDocuments(iFileId, sPath, iAssociatedID, iAssoicatedType, ref sPath, ref serr, oPnlObject);
                        if (iStatus != (int)Enumerators.ReturnValue.Success)
                        {
                            if (serr.Length > 0)
                            {
                                oOutlook.BringToFront();
                                string doctext = string.Empty;
                                doctext = "<html><body><p style='font-family:Calibri;size=9'>" + serr + "</body> </html>";
                                oOutlook.DocumentText = doctext;
                            }
                            else
                                oOutlook.DocumentText = "<html><body> <p style='font-family:Calibri;size=9'> This file cannot be previewed because there is no previewer installed for it.</body> </html>";
                        }
                        break;
                    // Every other extension goes to PreviewInAutoView in the object panel. The
                    // row's IDOC_ID or link ID is passed as its document argument, and
                    // iMergedAssociatedID as its associated argument. On failure the browser is
                    // brought back with the error text set by that call.
                    default:
                        oPnlObject.BringToFront();
                        if (PreviewInAutoView(iAssociatedID, iMergedAssociatedID, iFileId, bClientComments, iAssoicatedType, oPnlObject, ref serr) == (int)Enumerators.ReturnValue.Success)
                            oPnlObject.BringToFront();
                        else
                        {
                                oOutlook.BringToFront();
                                oOutlook.DocumentText = "<html><body><p style='font-family:Calibri;size=9'>" + serr + "</body> </html>";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including the copy check and lookup errors,
                // ends in an exclamation message box rather than reaching the caller.
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
                // The wait cursor is reset on every exit path, including the early returns that
                // happen before it is set.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }            
        }
        
        /// <summary>
        /// This procedure previews the document within the viewer
        /// </summary>
        /// <param name="iDoc_id">document id in doc_into</param>
        /// <param name="iAssociatedId">Associated Object ID</param>
        /// <param name="iFileID">File ID in file_index</param>
        /// <param name="bAsso">if the file is to be merged</param>
        /// <param name="pnlObjectPreview">Parent Panel</param>
        /// <param name="rSerr">if any error occur</param>
        /// <returns></returns>
        private int PreviewInAutoView(int iDoc_id, int iAssociatedId, int iFileID, bool bAsso, int iAssoType, Panel pnlObjectPreview, ref string rSerr)
        {
            // Local dataset that only receives attachment output from PRevViewDocuments. It is
            // separate from the form's oDsAttachments.
            DataSet oDsAttachments = new DataSet();
            string rPath = string.Empty;
            string rPathMerged = string.Empty;
            string rMergedFilePathPrev = string.Empty;            
            int iStatus = -1;
            DataRow[] oDr = null;
            int returnValue = -1;

            try
            {
                // The viewer setting picks between the embedded JViewLib form and the AutoVue
                // form. Each call creates a new viewer form and hosts it, borderless and
                // non-top-level, inside the given panel.
                if (eViewerSettings == Enumerators.ControlSettings.ViewerSettings.JViewLib)
                {                    
                    ofrmPreviewJvue = new frmPreviewJvue();
                    ofrmPreviewJvue.TopLevel = false;
                    ofrmPreviewJvue.FormBorderStyle = FormBorderStyle.None;
                    ofrmPreviewJvue.Parent = pnlObjectPreview;
                    ofrmPreviewJvue.Dock = DockStyle.Fill;
                    ofrmPreviewJvue.BringToFront();
                    ofrmPreviewJvue.Show();

                    // Nothing is cached on the JViewLib route. A return of 1 displays the merged
                    // path; any other return displays rPath. Non-associated rows preview by
                    // document ID, associated ones through PreviewAssoDocument.
                    if (!bAsso)
                    {
                        returnValue = oTools.oIShowObj.PRevViewDocuments(iDoc_id, -1, -1, Shared.Enumerators.ControlSettings.ViewerSettings.JViewLib, ref rMergedFilePathPrev, ref oDsAttachments, ref rPath);
                        if (returnValue == 1)
                            ofrmPreviewJvue.DisplayFile(rMergedFilePathPrev);
                        else
                        {
                            ofrmPreviewJvue.DisplayFile(rPath);
                        }
                    }
                    else
                    {
                        returnValue = oTools.oIShowObj.PreviewAssoDocument(iAssociatedId, Shared.Enumerators.ControlSettings.ViewerSettings.JViewLib, ref rMergedFilePathPrev, ref rPath);
                        if (returnValue == 1)
                            ofrmPreviewJvue.DisplayFile(rMergedFilePathPrev);
                        else
                        {
                            ofrmPreviewJvue.DisplayFile(rPath);
                        }
                    }
                }
                else
                {
                    // The AutoVue route runs only when that application is reported present.
                    // Otherwise the no-previewer message is raised and becomes rSerr.
                    if (oTools.Is_ApplicationExists(Shared.Tools.ExternalApplication.AutoVew))
                    {
                        ofrmPreviewAutoVue = new frmPreviewAutoVue(ref oTools);
                        ofrmPreviewAutoVue.TopLevel = false;
                        ofrmPreviewAutoVue.FormBorderStyle = FormBorderStyle.None;
                        ofrmPreviewAutoVue.Parent = pnlObjectPreview;
                        ofrmPreviewAutoVue.Dock = DockStyle.Fill;
                        ofrmPreviewAutoVue.BringToFront();
                        ofrmPreviewAutoVue.Show();                        
                        // Records AutoVue as the form's active preview viewer.
                        ePreviewViewer = Enumerators.PreviewViewer.Autoview;

                        // Reads the same FILE_ID cache as OpenFile. oDspreview must already hold
                        // its table, which OpenFile sets up before calling here.
                        oDr = oDspreview.Tables[0].Select("FILE_ID = " + iFileID);
                        if (oDr == null || oDr.Length == 0)
                        {
                            // On a cache miss, a non-associated row is previewed by document ID.
                            // An associated row of type 10 also goes through PRevViewDocuments,
                            // but with the associated ID; other types go through
                            // PreviewAssoDocument. Any return other than 1 throws, with rPath as
                            // the message text.
                            if (!bAsso)
                            {
                                returnValue = oTools.oIShowObj.PRevViewDocuments(iDoc_id, -1, -1, Shared.Enumerators.ControlSettings.ViewerSettings.AutoView, ref rMergedFilePathPrev, ref oDsAttachments, ref rPath);
                                if (!(returnValue == 1))
                                    throw new ApplicationException(rPath);
                                ofrmPreviewAutoVue.DisplayFile(rMergedFilePathPrev);
                            }
                            else
                            {
                                if (iAssoType == 10)
                                {
                                    returnValue = oTools.oIShowObj.PRevViewDocuments(iAssociatedId, -1, -1, Shared.Enumerators.ControlSettings.ViewerSettings.AutoView, ref rMergedFilePathPrev, ref oDsAttachments, ref rPath);
                                }
                                else
                                {
                                    returnValue = oTools.oIShowObj.PreviewAssoDocument(iAssociatedId, Shared.Enumerators.ControlSettings.ViewerSettings.AutoView, ref rMergedFilePathPrev, ref rPath);
                                }
                                if (!(returnValue == 1))
                                    throw new ApplicationException(rPath);
                                ofrmPreviewAutoVue.DisplayFile(rMergedFilePathPrev);
                            }
                            // Only a successful AutoVue preview is cached, with the merged path as
                            // FILE_PATH. Failures throw before this point and are not recorded, so
                            // they are retried on the next selection.
                            DataRow oDr_ = oDspreview.Tables[0].NewRow();
                            oDr_["FILE_ID"] = iFileID;
                            oDr_["STATUS"] = (int)Enumerators.ReturnValue.Success;
                            oDr_["FILE_PATH"] = rMergedFilePathPrev;
                            oDspreview.Tables[0].Rows.Add(oDr_);
                            oDspreview.Tables[0].AcceptChanges();
                        }
                        else
                        {
                            // On a cache hit, the stored path is displayed only for status text 1
                            // with a path. Otherwise the new viewer form stays empty, while the
                            // method still reports success.
                            if (oDr[0]["STATUS"].ToString() == "1" && oDr[0]["FILE_PATH"].ToString() != string.Empty)
                            {
                                ofrmPreviewAutoVue.DisplayFile(oDr[0]["FILE_PATH"].ToString());
                            }
                        }
                    }
                    else
                    {
                        throw new ApplicationException("This file cannot be previewed because there is no previewer installed for it.");                        
                    }
                }               
                // Reaching here means no exception was thrown, so Success is returned whatever the
                // JViewLib calls returned.
                returnValue = (int)Enumerators.ReturnValue.Success;
            }
            catch (Exception ex)
            {
                try
                {

                    // A failing error logger is ignored, so the original message still reaches the
                    // caller through rSerr, together with Fail.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { 
                }
                returnValue = (int)Enumerators.ReturnValue.Fail;
                rSerr = ex.Message;
            }
            return returnValue;
        }
        
        /// <summary>
        /// This procedure disables or enables the menu
        /// according to the Operation Performed
        /// </summary>
        /// <param name="iDOCid"></param>
        /// <param name="sErr"></param>         
        private bool EnableDisableCheckOutCheckIn(int iDOCid, ref string sErr)
        {
            string[] strQuery = null;
            bool bChecked = false;
            int[] aPassingIndicesInt = new int[1];
            int iResult = 0;
            DataRow oDrSel = null;
            try
            {
                // Returns false and leaves the menus alone when no row is selected or the selected
                // row is not the document being checked.
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return false;
                if (oDrSel != null)
                {
                    if (oTools.ConvertToInt(oDrSel["IDOC_ID"].ToString()) != iDOCid)
                    {
                        return false;
                    }
                }
                // Reads COUT_BY for the document's file through DOC_INFO joined to FILE_INDEX. The
                // outcome is judged only by whether rows came back; an error leaves sErr set and
                // oDs empty.
                strQuery = new string[1];
                strQuery[0] = "*, SELECT COUT_BY FROM DOC_INFO INNER JOIN FILE_INDEX FI " +
                              " ON FI.FILE_ID = DOC_INFO.FILE_ID WHERE IDOC_ID=" + iDOCid;
                DataSet oDs = null;
                oTools.GetData(oTools.Native, strQuery, ref oDs, ref sErr);
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    // ISNULL maps a null COUT_BY to an empty string, so any row with a non-empty
                    // value counts as checked out. In that case Check Out is disabled, Check In is
                    // enabled and true is returned; otherwise the reverse happens and false is
                    // returned.
                    if (oDs.Tables[0].Select("ISNULL(COUT_BY,'')<>''").Length > 0)
                    {
                        bChecked = true;
                        tsmCheckOut1.Enabled = false;
                        tsmCheckIn.Enabled = true;
                    }
                    else
                    {
                        bChecked = false;
                        tsmCheckOut1.Enabled = true;
                        tsmCheckIn.Enabled = false;
                    }
                }
            }
            catch
            {
            }
            // Exceptions are swallowed and the current bChecked is returned. When no rows come
            // back, the menus are left as they were.
            return bChecked;
        }

        /// <summary>
        /// This procedure returns the object name
        /// of the document associated with
        /// </summary>
        /// <param name="sObjectName"></param>
        /// <param name="iAssociatedID"></param>
        /// <param name="iAssoicatedType"></param>
        private void getObjectDetails(ref string sObjectName, ref int iAssociatedID, ref int iAssoicatedType)
        {
            // The name and type outputs are reset first, but iAssociatedID keeps the caller's
            // value unless the row has a non-empty IDOC_ID. CopyOut relies on this by passing -1
            // and testing for it.
            iAssoicatedType = -1;
            DataRow oDrSel = null;
            sObjectName = string.Empty;
            try
            {
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return;
                if (oDrSel["IDOC_ID"] != null && oDrSel["IDOC_ID"].ToString().Trim() != string.Empty)
                    int.TryParse(oDrSel["IDOC_ID"].ToString().Trim(), out iAssociatedID);

                // A row without a LINK_TYPE column comes from the correspondence grid, so it is
                // treated straight away as type 11, Client Comment Correspondence.
                if (!oDrSel.Table.Columns.Contains("LINK_TYPE"))  // For "Client Comment Correspondence"
                {
                    iAssoicatedType = 11;
                    sObjectName = "Client Comment Correspondence";
                    return;
                }
                
                // A non-numeric LINK_TYPE makes TryParse set the type to 0. For type 11, DOC_TYPE
                // 2 is renamed Client Comment Correspondence. Any other row uses its trimmed
                // DOC_TYPE as the name, for example Original or Referrence.
                if (oDrSel["LINK_TYPE"] != null && oDrSel["LINK_TYPE"].ToString().Trim() != string.Empty)
                    int.TryParse(oDrSel["LINK_TYPE"].ToString().Trim(), out iAssoicatedType);
                if (iAssoicatedType == 11)
                {
                    if (oDrSel["DOC_TYPE"].ToString().Equals("2"))
                    {
                        sObjectName = "Client Comment Correspondence";
                    }
                    else
                    {
                        sObjectName = oDrSel["DOC_TYPE"].ToString().Trim();
                    }
                }
                else
                {
                    sObjectName = oDrSel["DOC_TYPE"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Errors are logged and rethrown as an ApplicationException carrying only the
                    // message, so callers such as OpenFile show that text.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
                throw new ApplicationException(ex.Message);
            }
        }

        /// <summary>
        /// This procedure shows the details for
        ///  the Original Document
        /// </summary>
        private void ShowDetails()
        {
           int iRouting_Id = 0;
           int iSubRouting_Id = 0;
           // Clears the form-level oDrSelected, which is set again below only in the TSK branch
           // and the other-object-type branch.
           oDrSelected = null;
           string sObjectName = string.Empty;
           DataRow oDrForPrevSelRowdSel = null;
            
           try
           {
               if (GetRowGrdAttachments(ref oDrForPrevSelRowdSel) != 1 || oDrForPrevSelRowdSel == null)
                   return;
               sObjectName = oDrForPrevSelRowdSel["DOC_TYPE"].ToString().Trim();
               // Rows other than Original go to ShowAssociationDetails.
               if (!sObjectName.Equals("Original"))
                {
                    ShowAssociationDetails();
                    return;
                }
                // For a DOC object, the form's own iDocID is shown with the routing and
                // sub-routing IDs of the first oDsWFRouting row. Convert.ToInt32 throws on bad
                // values, and the catch reports that.
                if (sObjType == "DOC")
                {
                    if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                    {
                        iRouting_Id = System.Convert.ToInt32(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString());
                        iSubRouting_Id = System.Convert.ToInt32(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"]);
                        ShowDocDetails(iDocID, iRouting_Id, iSubRouting_Id);
                    }
                }
                else if (sObjType == "TSK")
                {
                    // TSK and any other object type resolve the Original attachment row for the
                    // selected IDOC_ID and show that document. The routing IDs are read by
                    // TryParse from the first routing row, giving 0 when not numeric.
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                    {
                        int docID = -1;
                        if (oDrForPrevSelRowdSel["IDOC_ID"] != null && oDrForPrevSelRowdSel["IDOC_ID"].ToString().Trim() != string.Empty)
                            oDrSelected = oDsAttachments.Tables[0].Select("IDOC_ID=" + oDrForPrevSelRowdSel["IDOC_ID"] + " AND DOC_TYPE='Original'");
                        if (oDrSelected != null && oDrSelected.Length > 0)
                        {
                            int.TryParse(oDrSelected[0]["IDOC_ID"].ToString(), out docID);
                            int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iRouting_Id);
                            int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iSubRouting_Id);
                            ShowDocDetails(docID, iRouting_Id, iSubRouting_Id);
                        }
                    }
                }
                else
                {
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                    {
                        int docID = -1;
                        if (oDrForPrevSelRowdSel["IDOC_ID"] != null && oDrForPrevSelRowdSel["IDOC_ID"].ToString().Trim() != string.Empty)
                            oDrSelected = oDsAttachments.Tables[0].Select("IDOC_ID=" + oDrForPrevSelRowdSel["IDOC_ID"] + " AND DOC_TYPE='Original'");
                        if (oDrSelected != null && oDrSelected.Length > 0)
                        {
                            int.TryParse(oDrSelected[0]["IDOC_ID"].ToString(), out docID);
                            int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iRouting_Id);
                            int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iSubRouting_Id);
                            ShowDocDetails(docID, iRouting_Id, iSubRouting_Id);
                        }
                    }
                }
           }
           catch (Exception ex)
           {
               // Errors are shown as an information message and then logged; a logging failure is
               // ignored.
               System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
               try
               {
                   oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
               }
               catch
               {
               }
           }
        }
        
        /// <summary>
        /// This procedure copies the selected document to the selected
        /// location
        /// </summary>
        private void CopyOut()
        {
            string sserr = string.Empty;
            int iIDocId = -1;
            int iAssociatedID = -1;
            int iAssoicatedType = -1;
            DataRow oDrSel = null;
            string sPreviewType = string.Empty;
            try
            {
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return;
                // The DOC_TYPE text picks the route; an empty value falls to the default branch.
                if (oDrSel["DOC_TYPE"] != null && oDrSel["DOC_TYPE"].ToString().Trim() != string.Empty)
                    sPreviewType = oDrSel["DOC_TYPE"].ToString().Trim();
                switch (sPreviewType.ToString().Trim())
                {
                    case "Original":
                        // For Original, a DOC object copies the form's iDocID through
                        // CopyOutWorkspace with 0 as the second argument. Any other object type
                        // copies the row's IDOC_ID through Copy. A result below Success raises the
                        // returned text.
                        if (sObjType == "DOC")
                        {
                            iIDocId = iDocID;
                        }
                        else
                        {
                            if (oDrSel["IDOC_ID"] != null && oDrSel["IDOC_ID"].ToString().Trim() != string.Empty)
                                int.TryParse(oDrSel["IDOC_ID"].ToString().Trim(), out iIDocId);
                        }

                        if (sObjType == "DOC")
                        {
                            if (oTools.oIShowObj.CopyOutWorkspace(iIDocId, 0, ref sserr) < (int)Enumerators.ReturnValue.Success)
                            {
                                throw new ApplicationException(sserr);
                            }

                        }
                        else
                        {
                            if (oTools.oIShowObj.Copy(iIDocId, ref sserr) < (int)Enumerators.ReturnValue.Success)
                            {
                                throw new ApplicationException(sserr);
                            }
                        }
                        break;
                    default:
                        // getObjectDetails reloads the name, IDOC_ID and link type, and the name
                        // may change here. For example, a type 11 row with DOC_TYPE 2 becomes
                        // Client Comment Correspondence and so takes the DOC/TSK branch below. An
                        // ID still at -1 means no IDOC_ID was found.
                        getObjectDetails(ref sPreviewType, ref iAssociatedID, ref iAssoicatedType);
                        if (iAssociatedID == -1)
                        {
                            throw new ApplicationException("Failed to get selected document details.");
                        }
                        #region Merged Document Copy
                        // A reference copy builds a one-row request from the attachment row
                        // matching the ID and the selected revision, taking VERSION_NO from
                        // ASSO_VER_NO. It then runs ReferenceDocumentOperations with 11 and false.
                        // Failure is detected by a non-empty error text, which is cleared just
                        // before the call.
                        if (sPreviewType == "Referrence")
                        {
                            string sOut = string.Empty;
                            if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                            {
                                DataSet oDsMerge_ = new DataSet();
                                DataRow[] oDrTemp = oDsAttachments.Tables[0].Select("IDOC_ID = " + iAssociatedID + " AND INT_REV_NO=" + oDrSel["INT_REV_NO"]);
                                if (oDrTemp != null && oDrTemp.Length > 0)
                                {
                                    CreateReferenceDocumentDataset(ref oDsMerge_);
                                    DataRow oDrMerged_ = oDsMerge_.Tables[0].NewRow(); // Dataset has ONE row with all lookup values required by Referance methode

                                    oDrMerged_["IDOC_ID"] = oDrTemp[0]["IDOC_ID"];
                                    oDrMerged_["DOC_NO"] = oDrTemp[0]["DOC_NO"];
                                    oDrMerged_["INT_REV_NO"] = oDrTemp[0]["INT_REV_NO"];
                                    oDrMerged_["VERSION_NO"] = oDrTemp[0]["ASSO_VER_NO"];
                                    oDsMerge_.Tables[0].Rows.Add(oDrMerged_);
                                    sserr = string.Empty;
                                    oTools.oIShowObj.ReferenceDocumentOperations(ref oDsMerge_, 11, ref sserr, false);
                                    if (sserr.Length > 0)
                                        throw new Exception(sserr);
                                }
                            }
                        }
                        else if ((sObjType == "DOC" || sObjType == "TSK") && iAssociatedID > 0)
                        {
                            // Other associated files of DOC and TSK objects use CopyOutWorkspace
                            // with 1, and a failure with no text falls back to message M_6184.
                            // Other object types copy nothing in this branch.
                            if (oTools.oIShowObj.CopyOutWorkspace(iAssociatedID, 1, ref sserr) != (int)Enumerators.ReturnValue.Success)
                            {
                                if (!(sserr.Length > 0))
                                    sserr = WMsg.MsgManager.GetMessage("M_6184");
                                throw new ApplicationException(sserr);
                            }
                        }
                        #endregion Merged Document End
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are shown in an exclamation message box and then logged.
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }            
        }

        /// <summary>
        /// CheckOut Procedure
        /// </summary>
        private void CheckOut()
        {
            int iDocID = -1;
            DataRow oDrSel = null;
            // Any exception in this method is swallowed without a message.
            try
            {
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return;
                // Parses the selected row's IDOC_ID. A missing, non-numeric or non-positive ID
                // makes the method return without doing anything.
                if (oDrSel["IDOC_ID"] != null && oDrSel["IDOC_ID"].ToString().Trim().Length > 0)
                    int.TryParse(oDrSel["IDOC_ID"].ToString().Trim(), out iDocID);
                if (!(iDocID > 0))
                    return;
                // After a successful checkout, the menu states are re-read from the database, so
                // Check Out and Check In match the new state. Errors from that lookup go to the
                // form's sErr field.
                if (CheckIn_CheckOut(iDocID, Enumerators.FileOperationType.Checkout) == (int)Enumerators.ReturnValue.Success)
                {
                    if (EnableDisableCheckOutCheckIn(iDocID, ref sErr))
                    { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// CheckIn Procedure
        /// </summary>
        private void CheckIn()
        {
            // Clears the form-level oDrSelected before checking in. As in CheckOut, exceptions
            // below are swallowed silently.
            oDrSelected = null;
            string sExtension = string.Empty;
            int iDocID = -1;
            DataRow oDrSel = null;
            string sObjType = string.Empty;
            try
            {
                if (GetRowGrdAttachments(ref oDrSel) != 1 || oDrSel == null)
                    return;
                if (oDrSel["IDOC_ID"] != null && oDrSel["IDOC_ID"].ToString().Trim().Length > 0)
                    int.TryParse(oDrSel["IDOC_ID"].ToString().Trim(), out iDocID);
                if (!(iDocID > 0))
                    return;
                // After a successful check-in the menus are refreshed. If the document still shows
                // a COUT_BY value, the method stops there.
                if (CheckIn_CheckOut(iDocID, Enumerators.FileOperationType.Checkin) == (int)Enumerators.ReturnValue.Success)
                {
                    if (EnableDisableCheckOutCheckIn(iDocID, ref sErr))
                        return;                
                    sObjType = oDrSel["DOC_TYPE"].ToString().Trim();
                    if (sObjType.ToString().Trim().Equals("Original"))
                    {
                        sExtension = Path.GetExtension(oDrSel["ORIGINAL_F_NAME"].ToString().Trim()).ToUpper();                    
                    }
                    else
                    {
                        sExtension = Path.GetExtension(oDrSel["ORIGINAL_F_NAME"].ToString().Trim()).ToUpper();
                    }
                    if (!(sExtension.Length > 0))
                        sExtension = ".UNKNOWN";                    
                    int iFileId = -1;
                    // getFileID supplies the document's current FILE_ID after the check-in; only a
                    // positive ID leads to a new preview.
                    getFileID(iDocID, ref iFileId);
                    if (iFileId > 0)
                    {
                        // OpenFile is given the ID explicitly, so it bypasses the row's stored
                        // FILE_ID. Because the preview cache is keyed by FILE_ID, a changed ID
                        // misses it and the file is fetched fresh.
                        OpenFile(iFileId);                        
                        if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                        {
                            // The new FILE_ID is written into the Original attachment row and
                            // accepted, so later lookups on oDsAttachments see the checked-in
                            // file.
                            DataRow[] rowDSState = oDsAttachments.Tables[0].Select("IDOC_ID=" + iDocID + " AND DOC_TYPE='Original'");
                            if (rowDSState.Length > 0)
                            {
                                rowDSState[0]["FILE_ID"] = iFileId;
                            }
                            oDsAttachments.Tables[0].AcceptChanges();
                        }
                    }
                }
            }
            catch
            { }
        }      
    }
}
