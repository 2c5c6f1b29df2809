/*
 * Builds and manages the attachment list of a workflow preview form. AddAttachmentsToGrid queries
 * attachments and referenced documents, merges them into the shared attachment DataSet, and adds a
 * computed WRENCH_DOC column. FillAttachmentTypes then rewrites each row's DOC_NO into display
 * text and fills in missing ORDER_BY values, so it has to run after the merge.
 * GetRowGrdAttachments picks the current row from either the grid or the tree, and
 * EnableDisableButtons uses that row to set bIsCorrespondence and toggle menu items.
 * ShowDocDetails opens a details view chosen by sObjType and iCalledFrom.
 */
using System;
using System.Data;

using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Shared;
using WSecurity;
using DevExpress.XtraGrid.Columns;
using WMsg;


namespace Workflow
{
    public partial class frmWorkspacePreview : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rewrites the rows of oDsAttachments.Tables[0] in place. Each call appends a suffix to
        /// DOC_NO again, so running it twice on the same rows repeats the suffix. For example, a
        /// row with LINK_TYPE 10, DOC_NO "A-1" and MAIN_DOC_NO "M-9" becomes "A-1 (" + caption
        /// M_8529 + ") - M-9".
        /// </summary>
        private void FillAttachmentTypes()
        {
            DataRow dRow;
            int iMainLinkType;
            string sLinkType;
            int iMainDocid = 0;
            int iMainDocOrderIndex = 0;
            DataRow[] drMainDoc = null;

            try
            {
                // Returns quietly when there is no DataSet, no table or no rows, so nothing is
                // changed.
                if (!(oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0))
                {
                    return;
                }

                for (int i = 0; i < oDsAttachments.Tables[0].Rows.Count; i++)
                {

                    // Resets the per-row values so that a main-document order index found for an
                    // earlier row is never applied to this one.
                    dRow = null; iMainLinkType = -1; sLinkType = string.Empty; iMainDocOrderIndex = -1;

                    dRow = oDsAttachments.Tables[0].Rows[i];

                    // Only a row whose MAIN_IDOC_ID converts to a positive id is linked to a main
                    // document. Otherwise its ORDER_BY is left as it is.
                    iMainDocid = oTools.ConvertToInt(dRow["MAIN_IDOC_ID"].ToString()); 
                    if (iMainDocid > 0)
                    {
                        // The filter is built from an integer, so it takes the form "IDOC_ID=42".
                        // If the main document's row is not found, iMainDocOrderIndex stays -1 and
                        // the check below writes nothing.
                        drMainDoc = oDsAttachments.Tables[0].Select("IDOC_ID=" + iMainDocid + "");
                        if (drMainDoc.Length > 0)
                        {
                            iMainDocOrderIndex = oTools.ConvertToInt(drMainDoc[0]["ORDER_BY"].ToString());
                        }
                        if (!(iMainDocOrderIndex < 0))
                        {
                            // Only a blank ORDER_BY is filled, so the row sorts beside its main
                            // document. For example, main row ORDER_BY 3 and an attachment with an
                            // empty ORDER_BY gives the attachment 3. An existing value is kept.
                            if (dRow["ORDER_BY"] == DBNull.Value || dRow["ORDER_BY"].ToString().Trim().Length == 0)
                              dRow["ORDER_BY"] = iMainDocOrderIndex ;
                        }
                      
                    }


                    // A DBNull value converts to an empty string, so a row with a null LINK_TYPE
                    // skips all caption handling.
                    if (dRow["LINK_TYPE"] != null && dRow["LINK_TYPE"].ToString().Trim() != string.Empty)
                    {
                        // Int32.TryParse sets the out value to 0 when parsing fails, so a
                        // non-numeric LINK_TYPE falls into case 0 below rather than staying -1.
                        Int32.TryParse(dRow["LINK_TYPE"].ToString().Trim(), out iMainLinkType);

                        // Link types not listed here leave DOC_NO unchanged.
                        switch (iMainLinkType)
                        {
                            // The reference SELECTs in AddAttachmentsToGrid produce -1 together
                            // with DOC_TYPE 'Referrence'. For -1 rows, DOC_TYPE selects the
                            // suffix.
                            case -1:
                                if (dRow["DOC_TYPE"] != null && dRow["DOC_TYPE"].ToString().Trim() != string.Empty)
                                {
                                    sLinkType = dRow["DOC_TYPE"].ToString().Trim();
                                    switch (sLinkType)
                                    {
                                        case "Original":
                                            dRow["DOC_NO"] = dRow["DOC_NO"] + " (";
                                            // For TSK the bracket holds LINK_OR_REFER when that
                                            // column exists and is non-blank. Otherwise "X"
                                            // becomes "X ()". Other object types get caption M_574
                                            // instead.
                                            if (sObjType == "TSK")
                                            {
                                                if ((dRow.Table.Columns.Contains("LINK_OR_REFER") && dRow["LINK_OR_REFER"] != null && dRow["LINK_OR_REFER"].ToString().Trim() != string.Empty))
                                                {
                                                    dRow["DOC_NO"] = dRow["DOC_NO"] + (dRow["LINK_OR_REFER"].ToString().Trim());
                                                }
                                            }
                                            else
                                            {
                                                dRow["DOC_NO"] = dRow["DOC_NO"] + (MsgManager.GetCaptions("M_574"));
                                            }
                                            dRow["DOC_NO"] = dRow["DOC_NO"] + ")";
                                            break;
                                        // Matches the literal 'Referrence' spelling emitted by the
                                        // queries in AddAttachmentsToGrid. Any other spelling
                                        // would leave the row unchanged.
                                        case "Referrence":
                                            dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8528") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                            break;
                                    }
                                }
                                break;
                            case 10:
                                dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8529") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                break;
                            case 11:
                                dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8530") + ")  - " + dRow["MAIN_DOC_NO"].ToString();
                                break;
                            case 6:
                                dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8572") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                break;
                            case 4:
                                dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8240") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                break;
                            // ASSOC_PURPOSE is compared exactly and case-sensitively. Any other
                            // value, including empty, gets caption M_8532.
                            case 1: //Reviewed File/Consolidated File ==Written inside the DataSet
                                if (dRow["ASSOC_PURPOSE"].ToString().Equals("Consolidated File"))
                                {
                                    dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8570") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                }
                                else if (dRow["ASSOC_PURPOSE"].ToString().Equals("Reviewed File"))
                                {
                                    dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8571") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                }
                                else
                                {
                                    dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8532") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                }
                                break;
                            case 0:
                                dRow["DOC_NO"] = dRow["DOC_NO"] + " (" + MsgManager.GetCaptions("M_8533") + ") - " + dRow["MAIN_DOC_NO"].ToString();
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and then logged. A failure while logging is
                // swallowed so the handler itself never throws.
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "GetObjectType", this.Name, "Workflow");
                }
                catch
                {
                }

            }

        }
        /// <summary>
        /// Loads file-type icons into imlFileIcons and riicIcons together, so combo item number
        /// count uses image number count. The loop length comes from objAListIcon, but values are
        /// read from the first plane of objIconArray: slot 2 holds the icon and slot 1 the key,
        /// which is upper-cased. Any exception, including an index past the array bounds, is
        /// swallowed, and the lists keep whatever was added up to that point.
        /// </summary>
        private void CreateAttachmentIcons()
        {
            object[,,] icons;
            System.Collections.ArrayList arrAdditinalIcons =new System.Collections.ArrayList() ;

            try
            {               
                icons = oTools.objIconArray;
                arrAdditinalIcons = oTools.objAListIcon;
                
                for (int count = 0; count < arrAdditinalIcons.Count; count++)
                {
                    imlFileIcons.Images.Add((System.Drawing.Icon)icons[0,count, 2]);
                    riicIcons.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", icons[0,count, 1].ToString().ToUpper(), count));
                }

                // Registers the image combo with the grid so grid columns can use it as their
                // editor.
                var _with1 = grdAttachMents;
                _with1.RepositoryItems.Add(riicIcons);
            }
            catch
            {
            }
            finally
            {
            }
        }
        private void repositoryItemMemoComments_Click(object sender, System.EventArgs e)
        {
            // Word wrap is switched on only when the memo editor is clicked, not when it is
            // created.
            repositoryItemMemoComments.WordWrap = true;
        }
        /// <summary>
        /// Opens the routing log tab of CommonSearch with oDsWFRouting when routing rows exist.
        /// Otherwise it shows message M_2644 and stops. Exceptions are only logged, not shown.
        /// </summary>
        private void lnklRH_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var sErr = "";
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    CommonSearch oCommon = new CommonSearch(ref oTools);

                    oCommon.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.LogDetails, oDsWFRouting, ref sErr);
                }
                else
                {
                    MessageBox.Show(MsgManager.GetMessage("M_2644"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "DocumentWorkspace");
                }
                catch
                {
                }
            }
        }
        private void afWorkFlow_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Fetches attachment and reference rows with one SQL batch and merges them into the
        /// caller's DataSet. Both filter strings must be non-blank or nothing happens. sQryAttch is
        /// pasted straight after "=0 ", so it must carry its own leading condition text such as an
        /// AND clause. sQryRef follows "IN", so it must be a bracketed list or subquery.
        /// </summary>
        private void AddAttachmentsToGrid(int iREVNO, ref DataSet oDsAttachments, string sQryAttch, string sQryRef, ref string sErr)
        {
            string[] arrSQL = null;
            string strQuery = string.Empty;
            DataSet oDSInputFiles = null;
            int iDocRevision = 0;
            string strDocRevisionCondn = string.Empty;
            try
            {
                if ((sQryAttch != null && sQryAttch.ToString().Trim() != string.Empty) && (sQryRef != null && sQryRef.ToString().Trim() != string.Empty))
                {
                    arrSQL = new string[1];

                    // Reads INT_REV_NO from the first existing attachment row only when that
                    // column exists and is non-empty.
                    if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0 && oDsAttachments.Tables[0].Columns.Contains("INT_REV_NO") && oDsAttachments.Tables[0].Rows[0]["INT_REV_NO"].ToString().Length > 0)
                    {
                       Int32.TryParse(oDsAttachments.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iDocRevision);
                       strDocRevisionCondn="AND DRD.DOC_INT_REV_NO = " + iDocRevision + "";
                    }

                    // DOC and TSK use three SELECTs. The first covers attachments other than types
                    // 10 and 11, using the file name as DOC_NO. The second covers types 10 and 11,
                    // joined to DOC_INFO for the linked document number and order. The third
                    // covers references with LINK_TYPE -1, joined on the matching document
                    // revision. UNION between the first two drops duplicate rows, while UNION ALL
                    // keeps every reference row. The MAIN_IDOC_ID and MAIN_DOC_NO columns it
                    // returns are what FillAttachmentTypes reads.
                    if (sObjType == "DOC" || sObjType == "TSK")
                    {
                        arrSQL[0] = "*,"
                                    + "SELECT DI.IDOC_ID as MAIN_IDOC_ID, DI.DOC_NO as MAIN_DOC_NO,'' AS ORDER_ID,'' AS ORDER_NO ,"
                                    + "DOC_ID_ASSO AS IDOC_ID,  ORIGINAL_F_NAME AS DOC_NO,ASSOCIATION_TYPE AS LINK_TYPE,ASSOC_PURPOSE,'NULL' AS FILE_ICONS, "
                                    + "ASSO_INT_REV_NO AS INT_REV_NO,DOC_INFO_ASSO.FILE_ID,LINK_OBJECT_ID, ORIGINAL_F_NAME, N'Attachment' AS DOC_TYPE,"
                                    + "DOC_INFO_ASSO.CREATED_ON,DOC_INFO_ASSO.ASSO_VER_NO,FI.DOC_TYPE AS DOC_BRAND " +
                                    " FROM DOC_INFO_ASSO " +
                                    " INNER JOIN FILE_INDEX FI ON FI.FILE_ID=DOC_INFO_ASSO.FILE_ID " +
                                    " INNER JOIN DOC_INFO DI ON DI.IDOC_ID=LINK_OBJECT_ID " +

                                    " WHERE ISNULL(LINK_OBJECT_TYPE,0) =" + 0 + " " + sQryAttch.ToString() + "AND (DOC_INFO_ASSO.ASSOCIATION_TYPE <> 10 AND DOC_INFO_ASSO.ASSOCIATION_TYPE <> 11)  "
                                    + "UNION  "

                                    + "SELECT  DI.IDOC_ID as MAIN_IDOC_ID, DI.DOC_NO as MAIN_DOC_NO,DOC_INFO.ORDER_ID AS ORDER_ID,ORDER_MASTER.ORDER_NO AS ORDER_NO,"
                                    + "DOC_ID_ASSO AS IDOC_ID,  DOC_INFO.DOC_NO,ASSOCIATION_TYPE AS LINK_TYPE,ASSOC_PURPOSE,'NULL' AS FILE_ICONS, "
                                    + "ASSO_INT_REV_NO AS INT_REV_NO,DOC_INFO_ASSO.FILE_ID,LINK_OBJECT_ID, ORIGINAL_F_NAME, N'Attachment' AS DOC_TYPE,"
                                    + "DOC_INFO_ASSO.CREATED_ON,DOC_INFO_ASSO.ASSO_VER_NO,FI.DOC_TYPE AS DOC_BRAND"
                                    + " FROM DOC_INFO_ASSO "
                                    + " INNER JOIN FILE_INDEX FI ON FI.FILE_ID=DOC_INFO_ASSO.FILE_ID "
                                    + " INNER JOIN DOC_INFO ON DOC_INFO.IDOC_ID=DOC_INFO_ASSO.DOC_ID_ASSO "
                                 + " INNER JOIN DOC_INFO DI ON DI.IDOC_ID=LINK_OBJECT_ID "
                                    + " LEFT JOIN ORDER_MASTER ON DOC_INFO.ORDER_ID = ORDER_MASTER.ORDER_ID "

                                    + " WHERE ISNULL(LINK_OBJECT_TYPE,0) =" + 0 + " " + sQryAttch.ToString() + "AND (DOC_INFO_ASSO.ASSOCIATION_TYPE = 10 OR DOC_INFO_ASSO.ASSOCIATION_TYPE = 11)  "
                                    + "UNION ALL "

                                   + "SELECT  D2.IDOC_ID as MAIN_IDOC_ID, D2.DOC_NO as MAIN_DOC_NO,'' AS ORDER_ID,'' AS ORDER_NO ,"
                                   + "REF_IDOC_ID AS IDOC_ID, DI.DOC_NO,-1 AS LINK_TYPE,'' AS ASSOC_PURPOSE,'NULL' AS FILE_ICONS, REF_INT_REV_NO AS INT_REV_NO,"
                                   + "DRD.REF_FILE_ID AS FILE_ID,DRD.IDOC_ID AS LINK_OBJECT_ID, FI.ORIGINAL_F_NAME, N'Referrence' AS DOC_TYPE, DRD.LAST_EDITED_ON AS CREATED_ON, DRD.REF_VERSION_NO as ASSO_VER_NO,FI.DOC_TYPE AS DOC_BRAND" +
                                    " FROM DOC_REF_DOC  DRD LEFT JOIN DOC_INFO DI ON DI.IDOC_ID= DRD.REF_IDOC_ID LEFT JOIN FILE_INDEX FI"
                                + " ON DRD.REF_FILE_ID = FI.FILE_ID "
                                + " INNER JOIN DOC_INFO D2 ON D2.IDOC_ID= DRD.IDOC_ID AND D2.INT_REV_NO=DRD.DOC_INT_REV_NO "

                                    + " WHERE DRD.IDOC_ID IN " + sQryRef.ToString() + " ORDER BY MAIN_DOC_NO,DOC_BRAND,DOC_NO";

                    }
                    else
                    {
                        // For other object types the query returns no MAIN_ or ORDER columns.
                        // References get ASSO_VER_NO -1 and their file through DOC_INFO.FILE_ID,
                        // and no ORDER BY is applied.
                        arrSQL[0] = "*,(SELECT DOC_ID_ASSO AS IDOC_ID,  ORIGINAL_F_NAME AS DOC_NO,ASSOCIATION_TYPE AS LINK_TYPE,ASSOC_PURPOSE,'NULL' AS FILE_ICONS, LINK_OBJECT_INT_REV_NO AS INT_REV_NO,DOC_INFO_ASSO.FILE_ID,LINK_OBJECT_ID, ORIGINAL_F_NAME, N'Attachment' AS DOC_TYPE,"
                                    + "DOC_INFO_ASSO.CREATED_ON,DOC_INFO_ASSO.ASSO_VER_NO,FI.DOC_TYPE AS DOC_BRAND " +
                                    " FROM DOC_INFO_ASSO " +
                                    " INNER JOIN FILE_INDEX FI ON FI.FILE_ID=DOC_INFO_ASSO.FILE_ID"
                                    + " WHERE ISNULL(LINK_OBJECT_TYPE,0) =" + 0 + " " + sQryAttch.ToString() + ") "
                                    + "UNION ALL"
                                    + "(SELECT REF_IDOC_ID AS IDOC_ID, DI.DOC_NO,-1 AS LINK_TYPE,'' AS ASSOC_PURPOSE,'NULL' AS FILE_ICONS, REF_INT_REV_NO AS INT_REV_NO,"
                                    + "DI.FILE_ID,DRD.IDOC_ID AS LINK_OBJECT_ID, FI.ORIGINAL_F_NAME, N'Referrence' AS DOC_TYPE, DRD.LAST_EDITED_ON AS CREATED_ON, -1 as ASSO_VER_NO,FI.DOC_TYPE AS DOC_BRAND" +
                                    " FROM DOC_REF_DOC DRD LEFT JOIN DOC_INFO DI ON DI.IDOC_ID= DRD.REF_IDOC_ID LEFT JOIN FILE_INDEX FI"
                                + " ON DI.FILE_ID= FI.FILE_ID "
                                    + " WHERE DRD.IDOC_ID IN " + sQryRef.ToString() + ")";
                    }
                    // A negative result from GetData means failure. sErr is thrown so the catch
                    // below shows and logs it.
                    if (oTools.GetData(oTools.Native, arrSQL, ref oDSInputFiles, ref sErr) < 0)
                        throw new Exception(sErr);

                    if (oDSInputFiles != null && oDSInputFiles.Tables.Count > 0 && oDSInputFiles.Tables.Count > 0)
                    {
                        // Merge adds the fetched tables into the caller's DataSet passed by ref,
                        // so the result is visible outside this method.
                        oDsAttachments.Merge(oDSInputFiles);
                        // The expression column is added only once, and it recomputes whenever
                        // LINK_TYPE changes. For example, LINK_TYPE 11, 10 or -1 gives "1"; 6, 1,
                        // 0 or 4 gives "0"; any other value such as 3 gives an empty string.
                        if (!oDsAttachments.Tables[0].Columns.Contains("WRENCH_DOC"))
                        {
                            string strValues = "IIF([LINK_TYPE] = 6,0," +
                                "  IIF([LINK_TYPE] = 11, 1, " +
                                " IIF([LINK_TYPE] = 1, 0,   " +
                                " IIF([LINK_TYPE] = 0, 0, " +
                                " IIF([LINK_TYPE] = 4, 0, " +
                                " IIF([LINK_TYPE] = 10, 1," +
                                " IIF([LINK_TYPE] = -1, 1,  '')))))))";
                            DataColumn dColWrenchType = new DataColumn("WRENCH_DOC", typeof(string),
                                                   strValues);
                            oDsAttachments.Tables[0].Columns.Add(dColWrenchType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "DocumentWorkspace");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns 1 when a row could be read and -1 otherwise, storing the row in oRow. Which view
        /// is used depends on iSelectedGrid. On the tree path, a missing focused node still returns
        /// 1 with oRow unchanged, so callers must also check oRow for null, as EnableDisableButtons
        /// does.
        /// </summary>
        private int GetRowGrdAttachments(ref DataRow oRow)
        {
            int iRetVal = -1;

            try
            {
                if (iSelectedGrid == 0)//Grid
                {
                    // The grid path needs exactly one selected row, but the row returned is the
                    // focused one.
                    if (!(gvAttachments != null && gvAttachments.RowCount != 0 && gvAttachments.SelectedRowsCount != 0 && gvAttachments.SelectedRowsCount == 1))
                        return -1;
                    gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = true;
                    oRow = (gvAttachments.GetDataRow(gvAttachments.FocusedRowHandle));

                }
                else //Treeview
                {
                    // The tree node's record is cast to DataRowView. A different record type
                    // throws, and the catch turns that into -1.
                    if (xtlCorrespondance != null && xtlCorrespondance.FocusedNode != null)
                        oRow = ((System.Data.DataRowView)xtlCorrespondance.GetDataRecordByNode(xtlCorrespondance.FocusedNode)).Row;
                }
                iRetVal = 1;
            }
            catch
            {
                iRetVal = -1;
            }
            finally
            {

            }

            return iRetVal;
        }

        /// <summary>
        /// Reads the current row and enables or disables actions from its LINK_TYPE, DOC_TYPE,
        /// IDOC_ID and DOC_BRAND. It also sets the shared flag bIsCorrespondence.
        /// </summary>
        private void EnableDisableButtons()
        {
            string sTooltipTextForReplace = "", sTooltipTextForCheckOut = "";
            string strDocType = "";

            //Get Rows from the grid

            int iDocId = 0;
            DataRow oRow = null;
            int iLinkType = -1;
            int iDocBrand = -1;
            Nucleus_GateWay.cDocument objcDocument;
            string sPhysicalPath = "";
            string sDocTitle = "";


            try
            {

                if (GetRowGrdAttachments(ref oRow) != 1 || oRow == null)
                    return;

                // When LINK_TYPE is blank, the whole block is skipped, so bIsCorrespondence keeps
                // its previous value and EnableDisableBasedOnProperites is not called.
                if (oRow["LINK_TYPE"] != null && oRow["LINK_TYPE"].ToString().Trim() != string.Empty)
                {
                    Int32.TryParse(oRow["LINK_TYPE"].ToString().Trim(), out iLinkType);

                    if (oRow["DOC_TYPE"] != null && oRow["DOC_TYPE"].ToString().Trim() != string.Empty)
                        strDocType = oRow["DOC_TYPE"].ToString().Trim();

                    if (oRow["IDOC_ID"] != null && oRow["IDOC_ID"].ToString().Trim().Length > 0)
                        Int32.TryParse(oRow["IDOC_ID"].ToString().Trim(), out iDocId);

                    // DOC_BRAND stays -1 when blank and becomes 0 when non-numeric. Only a value
                    // of 2 marks the row as correspondence.
                    if (oRow["DOC_BRAND"] != null && oRow["DOC_BRAND"].ToString().Trim().Length > 0)
                        Int32.TryParse(oRow["DOC_BRAND"].ToString().Trim(), out iDocBrand);

                    if (iDocBrand == 2)
                    {
                        bIsCorrespondence = true;
                    }
                    else
                    {
                        bIsCorrespondence = false;
                    }

                   


                    EnableDisableBasedOnProperites(iDocId, iLinkType, strDocType);

                }

                // This runs after the property-based toggling, so for SENTiTEMS, DCR and DCN it
                // always overrides Replace, Check-in and Check-out to disabled.
                if (iCalledFrom == "SENTiTEMS" || sObjType == "DCR" || sObjType == "DCN")
                {
                    tsmReplace.Enabled = false;
                    tsmCheckIn.Enabled = false;
                    tsmCheckOut1.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        /// Opens details for one document. The status text and wait cursor are set before the try
        /// and restored after the catch. The catch never rethrows, so both are reset even when
        /// opening fails.
        /// </summary>
        private void ShowDocDetails(int viDocID, int viRoutingId, int viRoutingSubId)
        {
            DataSet dSet = null;
            DataTable d1 = null;
            string sErr = string.Empty;

            oTools.Msg("Initialising...");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            dSet = new System.Data.DataSet();
            cWorkFlow oC = new cWorkFlow(ref oTools);
            bool bIsExternal = false;
            bool val1 = false;
            try
            {
                // DOC items not reached from SENTiTEMS or MYDOC are shown with the single routing
                // step that matches the document, routing id and sub id.
                if (sObjType == "DOC" && (iCalledFrom != "SENTiTEMS" && iCalledFrom !="MYDOC"))
                {
                    DataSet dSetDummy = new DataSet();
                    // Filtering a copy leaves the shared oDsWFRouting view untouched. For example,
                    // document 5, routing 2 and sub 1 gives the filter "IDOC_ID=5 And ROUTING_ID =
                    // 2 And ROUTING_SUB_ID = 1".
                    dSetDummy = oDsWFRouting.Copy();
                    dSetDummy.Tables[0].DefaultView.RowFilter = "IDOC_ID=" + viDocID + " And ROUTING_ID = " + viRoutingId + " And ROUTING_SUB_ID = " + viRoutingSubId + "";
                    d1 = dSetDummy.Tables[0].DefaultView.ToTable();
                    dSet.Tables.Add(d1);
                    dSet.AcceptChanges();

                    oC = new cWorkFlow(ref oTools);

                    int iExternal = 0;
                    // If no routing row matches, Rows[0] throws, and the catch shows the message.
                    // IS_EXTERNAL is treated as external only when it equals 1.
                    Int32.TryParse(dSet.Tables[0].Rows[0]["IS_EXTERNAL"].ToString(), out iExternal);

                    if (iExternal == 1)
                    {
                        bIsExternal = true;
                    }

                    dSetDummy.Tables[0].DefaultView.RowFilter = "";

                    // The form's showAttacmentWindow setting is copied into oTools before the
                    // call, so the details view reads it from there.
                    if (showAttacmentWindow == true)
                    {
                        oTools.bShowAttachments = true;
                    }
                    else
                    {
                        oTools.bShowAttachments = false;                     
                    }
                    oTools.oIShowObj.ShowDocumentDetails(viDocID, bIsExternal, dSet, iCalledForRcpt, 1, 1,ref sErr);
                }
                else if (sObjType == "TSK")
                {
                    // Show must return exactly 1. Any other result throws with sErr as the
                    // message.
                    if (!(oTools.oIShowObj.Show(viDocID, oDsWFRouting, true, ref sErr) == 1))
                        throw new System.ApplicationException(sErr);
                }
                else
                {
                    int iRetVal = -1;
                    // The remaining object types open at the form's iObjRevNo. The result in
                    // iRetVal is not checked.
                    oTools.oIShowObj.ShowDocumentDetails(viDocID,ref iRetVal, ref sErr,iObjRevNo,-1);
                }
            }
            catch (Exception ex)
            {
                // An exception with an empty message, such as one thrown from an empty sErr, is
                // logged but not shown.
                if (ex.Message.Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
                }
                catch
                {
                }
            }

            oTools.Msg();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
    }
}
