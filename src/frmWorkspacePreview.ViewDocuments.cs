/*
 * Handles document viewing, the attach-item dropdown, dragging of the legend box, and the
 * reference and commenting actions on the workflow preview form. Viewing starts from the focused
 * attachment row. ViewDocuments reads the DOC_TYPE, IDOC_ID and link columns from that row, takes
 * the activity type and ID from getObjectDetails, and passes the work to oTools.oIShowObj, whose
 * failure text comes back through a ref string and is shown in a message box. The attach dropdown
 * is rebuilt each time it opens from the rows GetAllowedAttachments returns, and when only one
 * type is allowed the menu is skipped and that type's handler runs at once. The legend box is
 * dragged by three mouse handlers that share bLegendMouseDown, eLegendX and eLegendY, and
 * MouseMove does nothing until MouseDown has run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.  Linq;

using Lassalle.Flow;
using Shared;
using WSecurity;

namespace Workflow
{
	/// <summary>
	/// Summary description for frmWorkspacePreview.
	/// </summary>
	public partial class frmWorkspacePreview : System.Windows.Forms.Form
	{
        #region view documents
        /// <summary>
        /// Opens the document behind the focused attachment row. The viewer call is chosen by the
        /// activity type from getObjectDetails, not by anything in the row. The viewer reports
        /// failures as text in sFile, and that text is turned into an exception so the single catch
        /// below shows it. An empty sFile on a failed call shows nothing.
        /// </summary>
        private void ViewDocuments()
        {
            DataRow oRow = null;
            // All IDs start at -1, so a column left blank keeps -1. A column holding text that
            // int.TryParse can't read becomes 0 instead, because TryParse writes 0 when it fails.
            int iObjType = -1, iIDocID = -1, iLinkType = -1, iLinkObjID = -1;
            string sFile = string.Empty;
            string sActivityType = string.Empty;
            int iActivityID = -1;

            try
            {
                // The row is fetched and the activity details are read before the null check, so
                // getObjectDetails runs even when no row is focused.
                GetRowGrdAttachments(ref oRow);
                getObjectDetails(ref sActivityType, ref iActivityID, ref iLinkType);
                if (oRow == null)
                    return;

                // A row with a missing or empty DOC_TYPE is ignored and no message is shown.
                if (oRow["DOC_TYPE"] != null && oRow["DOC_TYPE"].ToString().Trim() != String.Empty)
                {
                    // For example, an IDOC_ID of " 42 " trims to "42" and gives 42, "abc" gives 0,
                    // and an empty cell leaves -1.
                    if (oRow["IDOC_ID"] != null && oRow["IDOC_ID"].ToString().Trim() != String.Empty)
                        int.TryParse(oRow["IDOC_ID"].ToString().Trim(), out iIDocID);
                    // Only the four listed activity strings lead to any action. Any other value
                    // from getObjectDetails, including an empty string, falls through and does
                    // nothing. The case strings must match exactly, including the spelling
                    // "Referrence".
                    switch (sActivityType)
                    {
                        case "Original":
                            // The form's iObjRevNo and iVersionNo select which copy is shown. A
                            // return other than 1 counts as failure, but an error is raised only
                            // when sFile holds text.
                            if (oTools.oIShowObj.View(iIDocID, ref sFile, iObjRevNo,iVersionNo) != 1)
                                if (sFile.Length > 0)
                                    throw new Exception(sFile);
                            break;
                        case "Attachment":
                            // The link object ID and link type are read from the row here, and
                            // they replace the iLinkType that getObjectDetails filled in.
                            if (oRow["LINK_OBJECT_ID"] != null && oRow["LINK_OBJECT_ID"].ToString().Trim() != String.Empty)
                                int.TryParse(oRow["LINK_OBJECT_ID"].ToString().Trim(), out iLinkObjID);
                            if (oRow["LINK_TYPE"] != null && oRow["LINK_TYPE"].ToString().Trim() != String.Empty)
                                int.TryParse(oRow["LINK_TYPE"].ToString().Trim(), out iLinkType);
                            // Unlike the other cases, any return other than 1 throws whether or
                            // not sFile holds text, so a failure here always reaches the message
                            // box.
                            if (oTools.oIShowObj.ViewAssociatedDocument(iLinkObjID, iIDocID, iLinkType, false, ref sFile) != 1)
                                throw new Exception(sFile);
                            break;
                        case "Referrence":
                            // The reference case looks up the activity ID, not the row's IDOC_ID,
                            // in the first attachments table. When there is no attachment data it
                            // does nothing.
                            if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
                            {
                                DataSet oDsRefDoc = new DataSet();
                                // The filter is built from the integer ID, for example "IDOC_ID =
                                // 17". Only the first matching row is used.
                                DataRow[] drAssociatedDocs = oDsAttachments.Tables[0].Select("IDOC_ID = " + iActivityID);
                                if (drAssociatedDocs != null && drAssociatedDocs.Length > 0)
                                {
                                    // The assignments below need the table from
                                    // CreateReferenceDocumentDataset to have IDOC_ID, DOC_NO,
                                    // INT_REV_NO and VERSION_NO columns.
                                    CreateReferenceDocumentDataset(ref oDsRefDoc);
                                    DataRow oDrTemp = oDsRefDoc.Tables[0].NewRow();
                                    oDrTemp["IDOC_ID"] = drAssociatedDocs[0]["IDOC_ID"];
                                    oDrTemp["DOC_NO"] = drAssociatedDocs[0]["DOC_NO"];
                                    oDrTemp["INT_REV_NO"] = drAssociatedDocs[0]["INT_REV_NO"];
                                    // The attachment's ASSO_VER_NO goes into VERSION_NO, so the
                                    // associated version is what gets passed on.
                                    oDrTemp["VERSION_NO"] = drAssociatedDocs[0]["ASSO_VER_NO"];
                                    oDsRefDoc.Tables[0].Rows.Add(oDrTemp);
                                    // sFile is cleared first, so only text written by
                                    // ReferenceDocumentOperations counts as an error. The return
                                    // value of that call is not checked.
                                    sFile = string.Empty;
                                    oTools.oIShowObj.ReferenceDocumentOperations(ref oDsRefDoc, 10, ref sFile, false);
                                    if (sFile.Length > 0)
                                        throw new Exception(sFile);
                                }
                            }
                            break;
                        #region client comments
                        case "Client Comment Correspondence":
                            // Client comment documents are opened with -1 for revision and
                            // version, rather than the form's iObjRevNo and iVersionNo used for
                            // originals.
                            if (oTools.oIShowObj.View(iIDocID, ref sFile, -1, -1) != 1)
                                if (sFile.Length > 0)
                                    throw new Exception(sFile);
                            break;
                        #endregion
                    }
                }
            }
            catch (Exception exp)
            {
                // Every failure above ends here as a message box, including exceptions raised from
                // getObjectDetails. Nothing is logged or rethrown, so callers always get a normal
                // return.
                MessageBox.Show(exp.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                oRow = null;
                sFile = string.Empty;
            }
        }
        #endregion

        #region tsmViewDocs_Click
        /// <summary>
        /// ViewDocuments handles its own errors, so ClearSelection runs after both successful and
        /// failed views. The empty catch keeps any exception from ClearSelection inside the click
        /// handler.
        /// </summary>
        private void tsmViewDocs_Click(object sender, System.EventArgs e)
        {
            try
            {
                ViewDocuments();
                ClearSelection();
            }
            catch { }
        }
        #endregion

        #region "Event * tsmAttachItemGrp_DropDownOpening "
        /// <summary>
        /// Rebuilds the attach menu each time it opens, from the attachment types allowed for
        /// iObjId and sObjType. With several allowed types, each row becomes a menu item in row
        /// order. With exactly one type, the matching handler runs directly. With no rows or no
        /// table, message M_4915 is shown. Exceptions are logged rather than shown.
        /// </summary>
        private void tsmAttachItemGrp_DropDownOpening(object sender, System.EventArgs e)
        {
            DataSet oDs = new DataSet();
            int iLotTyp = -1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWorkspacePreview));
            try
            {
                // The workflow helper is created on first use and kept in the field for later
                // openings.
                if (oWFPreview == null)
                    oWFPreview = new cWorkFlow(ref oTools);
                oWFPreview.GetAllowedAttachments(iObjId, sObjType, ref oDs);
                // Clearing first keeps items from earlier openings from piling up. Each opening
                // builds new items and reassigns the tsmi fields.
                tsmAttachItemGrp.DropDownItems.Clear();
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 1)
                {
                    // The array has one slot per row, and slot iCount gets the item for row
                    // iCount, so the menu follows the dataset's row order. For example, rows with
                    // IDs 1, 5 and 7 give Comments, Attachment and Link, in that order.
                    ToolStripMenuItem[] oTsmiArray = new ToolStripMenuItem[oDs.Tables[0].Rows.Count];
                    for (int iCount = 0; iCount < oDs.Tables[0].Rows.Count; iCount++)
                    {
                        // An ID that can't be parsed becomes 0. No case matches 0, so that row's
                        // slot is left unset.
                        int.TryParse(Convert.ToString(oDs.Tables[0].Rows[iCount]["ID"]), out iLotTyp);
                        switch (iLotTyp)
                        {
                            case 5:
                                {
                                    //************Attachments
                                    this.tsmiAttachment = new System.Windows.Forms.ToolStripMenuItem();
                                    // The image indexes in imgListAttachments don't follow the
                                    // type IDs. Type 5 uses image 1, type 3 uses image 0, and type
                                    // 9 uses image 8.
                                    this.tsmiAttachment.Image = imgListAttachments.Images[1];
                                    this.tsmiAttachment.Name = "tsmiAttachment";
                                    this.tsmiAttachment.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiAttachment.Text = WMsg.MsgManager.GetCaptions("M_8551");//"Attachment";
                                    this.tsmiAttachment.Click += new System.EventHandler(tsmiAttachment_Click);
                                    oTsmiArray[iCount] = tsmiAttachment;
                                    break;
                                }
                            case 6:
                                {
                                    //************ClientComments
                                    this.tsmiClientComments = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiClientComments.Image = imgListAttachments.Images[3];
                                    this.tsmiClientComments.Name = "tsmiClientComments";
                                    this.tsmiClientComments.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiClientComments.Text = WMsg.MsgManager.GetCaptions("M_8244");//"Client Comments";
                                    // The Client Comments item gets no click handler in the menu.
                                    // The choice is made through its two sub-items, added From
                                    // Disk first and From Wrench second.
                                    this.tsmiClientCommentsNew = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiClientCommentsNew.Name = "tsmiClientCommentsNew";
                                    this.tsmiClientCommentsNew.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiClientCommentsNew.Text = "From Disk";
                                    this.tsmiClientCommentsNew.Click += new System.EventHandler(tsmiClientCommentsNew_Click);
                                    this.tsmiClientCommentsExisting = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiClientCommentsExisting.Name = "tsmiClientCommentsExisting";
                                    this.tsmiClientCommentsExisting.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiClientCommentsExisting.Text = "From Wrench";
                                    this.tsmiClientCommentsExisting.Click += new System.EventHandler(tsmiClientCommentsExisting_Click);
                                    this.tsmiClientComments.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { tsmiClientCommentsNew, tsmiClientCommentsExisting });
                                    oTsmiArray[iCount] = tsmiClientComments;
                                    break;
                                }
                            case 1:
                                {
                                    //************Comments
                                    this.tsmiComments = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiComments.Image = imgListAttachments.Images[2];
                                    this.tsmiComments.Name = "tsmiComments";
                                    this.tsmiComments.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiComments.Text = WMsg.MsgManager.GetCaptions("M_348");//"Comments";
                                    this.tsmiComments.Click += new System.EventHandler(tsmiComments_Click);
                                    oTsmiArray[iCount] = tsmiComments;
                                    break;
                                }
                            case 7:
                                {
                                    //************Link
                                    this.tsmiLink = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiLink.Image = imgListAttachments.Images[7];
                                    this.tsmiLink.Name = "tsmiLink";
                                    // Link and Refer are set 152 wide, while the other items here
                                    // are 200 wide.
                                    this.tsmiLink.Size = new System.Drawing.Size(152, 22);
                                    this.tsmiLink.Text = WMsg.MsgManager.GetCaptions("M_8352");//"Link";
                                    this.tsmiLink.Click += new System.EventHandler(tsmiLink_Click);
                                    oTsmiArray[iCount] = tsmiLink;
                                    break;
                                }
                            case 4:
                                {
                                    //************Markups
                                    this.tsmiMarkups = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiMarkups.Image = imgListAttachments.Images[4];
                                    this.tsmiMarkups.Name = "tsmiMarkups";
                                    this.tsmiMarkups.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiMarkups.Text = "Markups";
                                    this.tsmiMarkups.Click += new System.EventHandler(tsmiMarkups_Click);
                                    oTsmiArray[iCount] = tsmiMarkups;
                                    break;
                                }
                            case 8:
                                {
                                    //************Refer
                                    this.tsmiRefer = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiRefer.Image = imgListAttachments.Images[6];
                                    this.tsmiRefer.Name = "tsmiRefer";
                                    this.tsmiRefer.Size = new System.Drawing.Size(152, 22);
                                    this.tsmiRefer.Text = "Refer";
                                    this.tsmiRefer.Click += new System.EventHandler(tsmiRefer_Click);
                                    oTsmiArray[iCount] = tsmiRefer;
                                    break;
                                }
                            case 3:
                                {
                                    //************Spector
                                    this.tsmiSpector = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiSpector.Image = imgListAttachments.Images[0];
                                    this.tsmiSpector.Name = "tsmiSpector";
                                    this.tsmiSpector.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiSpector.Text = "Specters";
                                    this.tsmiSpector.Click += new System.EventHandler(tsmiSpector_Click);
                                    oTsmiArray[iCount] = tsmiSpector;
                                    break;
                                }
                            case 2:
                                {
                                    //************SquadChkCmnts
                                    this.tsmiSquadChkCmnts = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiSquadChkCmnts.Image = imgListAttachments.Images[5];
                                    this.tsmiSquadChkCmnts.Name = "tsmiSquadChkCmnts";
                                    this.tsmiSquadChkCmnts.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiSquadChkCmnts.Text = "Squad Check Comments";
                                    this.tsmiSquadChkCmnts.Click += new System.EventHandler(tsmiSquadChkCmnts_Click);
                                    oTsmiArray[iCount] = tsmiSquadChkCmnts;
                                    break;
                                }
                            case 9:
                                {
                                    //************Referral
                                    this.tsmiReferredDocument = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiReferredDocument.Image = imgListAttachments.Images[8];
                                    this.tsmiReferredDocument.Name = "tsmiReferredDocument";
                                    this.tsmiReferredDocument.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiReferredDocument.Text = "Add Reference";
                                    this.tsmiReferredDocumentExisting = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiReferredDocumentExisting.Name = "tsmiReferredDocumentExisting";
                                    this.tsmiReferredDocumentExisting.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiReferredDocumentExisting.Text = "Existing";
                                    this.tsmiReferredDocumentExisting.Click += new System.EventHandler(tsmiReferredDocumentExisting_Click);
                                    this.tsmiReferredDocumentNew = new System.Windows.Forms.ToolStripMenuItem();
                                    this.tsmiReferredDocumentNew.Name = "tsmiReferredDocumentNew";
                                    this.tsmiReferredDocumentNew.Size = new System.Drawing.Size(200, 22);
                                    this.tsmiReferredDocumentNew.Text = "New";
                                    this.tsmiReferredDocumentNew.Click += new System.EventHandler(tsmiReferredDocumentNew_Click);
                                    // Add Reference, like Client Comments, works only through its
                                    // sub-items, listed New first and Existing second.
                                    this.tsmiReferredDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { tsmiReferredDocumentNew, tsmiReferredDocumentExisting });
                                    oTsmiArray[iCount] = tsmiReferredDocument;
                                    break;
                                }
                        }
                    }
                    this.tsmAttachItemGrp.DropDownItems.AddRange(oTsmiArray);
                }
                else if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count == 1)
                {
                    // A single allowed type is acted on at once. Its handler is called directly
                    // with a fresh object as sender and new EventArgs, so those handlers must not
                    // depend on sender being a menu item.
                    object oObject = new object(); System.EventArgs eEventArgs = new System.EventArgs();
                    int.TryParse(Convert.ToString(oDs.Tables[0].Rows[0]["ID"]), out iLotTyp);
                    switch (iLotTyp)
                    {
                        case 5:
                            {
                                tsmiAttachment_Click(oObject, eEventArgs);
                                break;
                            }
                        case 6:
                            {
                                tsmiClientComments_Click(oObject, eEventArgs);
                                break;
                            }
                        case 1:
                            {
                                tsmiComments_Click(oObject, eEventArgs);
                                break;
                            }
                        case 7:
                            {
                                tsmiLink_Click(oObject, eEventArgs);
                                break;
                            }
                        case 4:
                            {
                                tsmiMarkups_Click(oObject, eEventArgs);
                                break;
                            }
                        case 8:
                            {
                                tsmiRefer_Click(oObject, eEventArgs);
                                break;
                            }
                        case 3:
                            {
                                tsmiSpector_Click(oObject, eEventArgs);
                                break;
                            }
                        case 2:
                            {
                                tsmiSquadChkCmnts_Click(oObject, eEventArgs);
                                break;
                            }
                        case 9:
                            {
                                // Type 9 still needs a choice between New and Existing. Instead of
                                // running a handler, it builds the Add Reference item with both
                                // sub-items and adds it as the menu's only entry.
                                this.tsmiReferredDocument = new System.Windows.Forms.ToolStripMenuItem();
                                this.tsmiReferredDocument.Name = "tsmiReferredDocument";
                                this.tsmiReferredDocument.Size = new System.Drawing.Size(200, 22);
                                this.tsmiReferredDocument.Text = "Add Reference";
                                this.tsmiReferredDocumentExisting = new System.Windows.Forms.ToolStripMenuItem();
                                this.tsmiReferredDocumentExisting.Name = "tsmiReferredDocumentExisting";
                                this.tsmiReferredDocumentExisting.Size = new System.Drawing.Size(200, 22);
                                this.tsmiReferredDocumentExisting.Text = "Existing";
                                this.tsmiReferredDocumentExisting.Click += new System.EventHandler(tsmiReferredDocumentExisting_Click);
                                this.tsmiReferredDocumentNew = new System.Windows.Forms.ToolStripMenuItem();
                                this.tsmiReferredDocumentNew.Name = "tsmiReferredDocumentNew";
                                this.tsmiReferredDocumentNew.Size = new System.Drawing.Size(200, 22);
                                this.tsmiReferredDocumentNew.Text = "New";
                                this.tsmiReferredDocumentNew.Click += new System.EventHandler(tsmiReferredDocumentNew_Click);
                                this.tsmiReferredDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { tsmiReferredDocumentNew, tsmiReferredDocumentExisting });
                                this.tsmAttachItemGrp.DropDownItems.AddRange(new ToolStripItem[]{this.tsmiReferredDocument});
                                break;
                            }
                    }
                }
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_4915"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception exp)
            {
                try
                {
                    // Logging sits inside its own try, so an error raised while logging can't
                    // escape the event handler.
                    oTools.ErrorLog(exp.ToString(), exp.Message, "tsmAttachItemGrp_DropDownOpening", "frmWorkspacePreview", "Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region gbLegend_MouseDown
        /// <summary>
        /// Starts a legend drag. e.X and e.Y are measured from the control that raised the event,
        /// so they record where inside the legend the user grabbed it.
        /// </summary>
        private void gbLegend_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                //Global variables that knows if my mouse is down
                //or not
                bLegendMouseDown = true;

                //storing the x and y coordinates of the form
                eLegendX = e.X;
                eLegendY = e.Y;
            }
            catch (Exception exp)
            {
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "gbLegend_MouseDown", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region gbLegend_MouseMove
        /// <summary>
        /// Moves the legend by the pointer's offset from the grab point. The legend moves with the
        /// pointer, so the grab point stays at eLegendX and eLegendY in the legend's own
        /// coordinates, and each event needs only the new offset. For example, grabbed at (10, 5)
        /// with the next event at (14, 3), the legend moves 4 right and 2 up.
        /// </summary>
        private void gbLegend_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                //If the user is holding the mouse down, while moving
                if (bLegendMouseDown == true)
                {
                    //Obtaining the new coordinates of the control to be moved
                    gbLegends.Left = gbLegends.Left + (e.X - eLegendX);
                    gbLegends.Top = gbLegends.Top + (e.Y - eLegendY);
                    //Validating the new coordinates of the control to be moved
                    if (gbLegends.Left < afWFPreview.Left)
                    {
                        // Reaching any edge snaps the legend to that edge and ends the drag, so
                        // the user must press the mouse again to keep moving it.
                        gbLegends.Left = afWFPreview.Left;
                        bLegendMouseDown = false;
                    }
                    if (gbLegends.Top < afWFPreview.Top)
                    {
                        gbLegends.Top = afWFPreview.Top;
                        bLegendMouseDown = false;
                    }
                    if (gbLegends.Right > afWFPreview.Left + afWFPreview.Width)
                    {
                        // The right-edge snap sets Left from afWFPreview's width alone. With a
                        // width of 800 and a legend 150 wide, Left becomes 650. The bottom snap
                        // below works the same way with the heights.
                        gbLegends.Left = afWFPreview.Width - gbLegends.Width;
                        bLegendMouseDown = false;
                    }
                    if (gbLegends.Bottom > afWFPreview.Top + afWFPreview.Height)
                    {
                        gbLegends.Top = afWFPreview.Height - gbLegends.Height;
                        bLegendMouseDown = false;
                    }
                }
            }
            catch (Exception exp)
            {
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "gbLegend_MouseMove", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region gbLegend_MouseUp
        /// <summary>
        /// Ends the drag. MouseMove then does nothing until the next MouseDown sets the flag again.
        /// </summary>
        private void gbLegend_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bLegendMouseDown = false;
        }
        #endregion

        #region gvAttachments_FocusedRowChanged
        /// <summary>
        /// iSelectedGrid is set to 0 before ActivateOnSelection runs, so that call sees the value
        /// for the attachments grid whenever its focused row changes.
        /// </summary>
        private void gvAttachments_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                iSelectedGrid = 0;
                ActivateOnSelection();
            }
            catch (Exception exp)
            {
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "gvAttachments_FocusedRowChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region AddReferencedDocuments
        /// <summary>
        /// Passes AddType and a copy of the routing dataset to oIShowObj. DataSet.Copy gives the
        /// callee its own structure and data, so oDsWFRouting itself is left unchanged. A negative
        /// return with text in the shared sErr field is treated as an error. Errors are both shown
        /// and logged.
        /// </summary>
        private void AddReferencedDocument(int AddType)
        {
            try
            {
                bool bRefFlag = false;
                if (oTools.oIShowObj.AddReferencedDocument(oDsWFRouting.Copy(), AddType, ref bRefFlag, ref sErr) < 0)
                    if (sErr.Length > 0)
                        throw new Exception(sErr);
                // A non-negative return does not reload the workflow by itself. LoadWF runs only
                // when the call sets bRefFlag.
                if (bRefFlag == true)
                    LoadWF();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "AddReferencedDocument", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion

        #region tsmCommentingOptions_Click
        /// <summary>
        /// Finds the document to open for commenting from the current object. For a task it queries
        /// WBS_OBJECTS, and for a document it uses iObjId. For any other sObjType, iDocID stays 0
        /// and that 0 is still passed to OpenDocumentForCommenting.
        /// </summary>
        private void tsmCommentingOptions_Click(object sender, System.EventArgs e)
        {
            try
            {
                int iDocID = 0, iSqlReturn = -1;
                DataSet oDs = new DataSet();
                if (sObjType == "TSK")
                {
                    string[] strArr = new string[2];
                    // Both queries go in one GetData call, and their results are read as Tables[0]
                    // and Tables[1]. The first query picks the task's objects with LINK_TYPE 0 and
                    // OBJECT_TYPE 0. The second lists every object of the task.
                    strArr[0] = String.Format("*,SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID = {0} AND LINK_TYPE = 0 AND OBJECT_TYPE=0", iObjId);
                    strArr[1] = String.Format("*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID = {0} ", iObjId);
                    iSqlReturn = oTools.GetData(oTools.Native, strArr, ref oDs, ref sErr);
                    // A failed call or an empty first table returns quietly, even when the second
                    // table lists other objects of the task.
                    if (iSqlReturn > 0 && oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // When the task has more than one object, the user picks the document.
                        // Otherwise the first row of the first table is used. For example, a task
                        // with one document and one link has two rows in Tables[1], so the picker
                        // opens.
                        if (oDs.Tables[1].Rows.Count > 1)
                        {
                            iDocID = GetDocIDFromMultipleWindow();
                            //no need to throw any error message because for the case 
                            //of selecting all the data grid no need to refresh the attachment grid
                            if (iDocID == -1)
                                return;
                        }
                        else
                        {
                            // An OBJECT_ID that can't be parsed makes iDocID 0, and 0 is still
                            // passed on for commenting.
                            int.TryParse(oDs.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iDocID);
                        }
                    }
                    else
                        return;
                }
                else if (sObjType == "DOC")
                {
                    iDocID = iObjId;
                }
                OpenDocumentForCommenting(iDocID);
            }
            catch (Exception exp)
            {
                // Errors from the lookup and from OpenDocumentForCommenting are shown to the user
                // first and then logged. A failure while logging is ignored.
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "OpenDocumentForCommenting", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion
    }
}
