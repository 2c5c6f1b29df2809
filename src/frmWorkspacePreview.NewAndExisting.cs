/*
 * Handles reply actions on a preview form's attachments grid, enables its menu items for a single
 * attachment, shows workflow history and keeps a per-team splitter position. The reply handlers
 * read the focused grid row and accept only DOC_BRAND 2, or a grid without that column. The
 * new-reply path then loads correspondence rows for the row's IDOC_IDs, keeps one row per
 * document, requires one MAIL_DIRECTION and passes row 0's ids to oTools.oIShowObj.
 * EnableCheckInOutForSingleItem sets bIsCorrespondence before EnableDisableBasedOnProperites reads
 * it, and sets bEnabledForSingleItem for ClearSelection. SetSplitterDistanceWFPane writes the
 * cached iSplitterDistance only after GetSplitterDistanceWFPane has set bLoad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Data;
using Microsoft.Win32;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using EPCBL;
using WMsg;

namespace Workflow
{
    public partial class frmWorkspacePreview : Form
    {
        /// <summary>
        /// Keeps only entries that parse as Int32, re-emitted in canonical form, so the result can
        /// be spliced into an SQL IN list. Example: " 12, x,7 " gives "12,7". Null or empty input
        /// gives an empty string, which yields "IN()" in the callers' queries.
        /// </summary>
        private static string ToSafeIdList(string sIds)
        {
            List<string> lstIds = new List<string>();
            foreach (string sId in (sIds ?? string.Empty).Split(','))
            {
                int iId;
                // Trim lets padded entries through, and the re-emitted form drops leading zeros
                // and keeps signs. Example: " 007, -3, 3000000000 " gives "7,-3", because the last
                // entry overflows Int32 and TryParse rejects it.
                if (Int32.TryParse(sId.Trim(), out iId))
                    lstIds.Add(iId.ToString());
            }
            return string.Join(",", lstIds);
        }

        //for Corro
        private void tsmiNew_Click(object sender, EventArgs e)
        {
            // Creates one new reply for the correspondence documents named in the focused grid
            // row. The create call is picked by the OBJECT_TYPE of the first correspondence row: 5
            // uses Add, 1 uses Add_InWBS, and no type uses Add or AddCorrespondenceLevel depending
            // on whether an order is found. For type -1 with several documents, the new reply is
            // then linked to the rest. Conversion errors reach the outer catch, except during the
            // final linking step, whose errors are dropped.
            DataSet dsGetDoc = new DataSet();
            int iRetVal = -1;
            string sErr = "";
            int iGroupCorrID = -1;
            int iParentCorrId = -1;
            int iObjType = -1;
            int iObjID = -1;
            int iMailDirection = 0;
            int iCorrID = -1;
            string sGroupCaption = "";
            int iFileNo = -1;
            int iRefID = -1;
            DataSet dsDoc = new DataSet();
            DataSet dsWF = null;
            DataSet dsWBS = new DataSet();
            string sDocIDs = string.Empty;
            string strIDOCIDSSs = string.Empty;
            int iLinkType = 0;
            int iRetValue = 0;
            string sReplyNote = "New document is successfully saved";
            int iOrderID = -1;
            int iWBSOrderID = -1;
            DataSet dsDocs = new DataSet();
            string sFileNo = "";
            cWorkFlow oWorkFlow = new cWorkFlow(ref  oTools);
            try
            {
                string[] strQRY = null;
                DataSet dsFil = new DataSet();
                DataRow dr = null;
                // The row comes back through the ref argument, and a null result ends the action
                // with no message.
                GetRowGrdAttachments(ref dr);
                if (dr == null) return;

                if (dr != null)
                {
                    // A row without a DOC_BRAND column is treated as brand 2, so replies are
                    // allowed on grids that lack the column. A non-numeric DOC_BRAND parses to 0
                    // and is rejected below.
                    if (!dr.Table.Columns.Contains("DOC_BRAND")) iLinkType = 2;
                    else Int32.TryParse(dr["DOC_BRAND"].ToString(), out iLinkType);
                    // The IDOC_ID text is later split on commas by ToSafeIdList, so one cell
                    // holding several ids selects several correspondences in the query below.
                    strIDOCIDSSs = dr["IDOC_ID"].ToString();
                }
               
                // Only brand 2 documents may get a reply; any other value shows M_7814 and stops.
                if (iLinkType != 2)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_7814"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                strQRY = new string[1];
                // The LEFT JOIN keeps correspondences with no detail row, so CORR_ID from the
                // detail table may be empty and the detail fields may be blank. The ORDER BY
                // decides which row becomes row 0 and so supplies the IDs used below.
                strQRY[0] = "*,SELECT  DOC_CORRESPONDENCE.CORR_ID,DOC_INFO.DOC_NO,DOC_INFO.IDOC_ID,DOC_CORRESPONDENCE_DET.GROUP_CORR_ID,DOC_CORRESPONDENCE_DET.PARENT_CORR_ID, DOC_CORRESPONDENCE_DET.OBJECT_TYPE,DOC_CORRESPONDENCE_DET.GROUP_CAPTION,DOC_CORRESPONDENCE_DET.OBJECT_ID,DOC_CORRESPONDENCE.MAIL_DIRECTION,DOC_INFO.GENO_KEY FROM DOC_CORRESPONDENCE LEFT JOIN DOC_CORRESPONDENCE_DET ON DOC_CORRESPONDENCE_DET.CORR_ID =DOC_CORRESPONDENCE.CORR_ID  INNER JOIN DOC_INFO ON DOC_INFO.IDOC_ID = DOC_CORRESPONDENCE.IDOC_ID WHERE DOC_CORRESPONDENCE.IDOC_ID IN(" + ToSafeIdList(strIDOCIDSSs) + ") ORDER BY DOC_CORRESPONDENCE_DET.CORR_ID";

                // Only a return of 1 continues. Any other result skips the rest of the handler
                // with no message, and the text in sErr is not shown.
                iRetVal = oTools.GetData(oTools.Native, strQRY, ref dsDoc, ref sErr);

                if (iRetVal == 1)
                {
                    // Clone copies only the schema. The loop then keeps the first row per IDOC_ID,
                    // so a document with several detail rows counts once. Example: rows for IDOC
                    // 5, 5 and 8 leave 5 and 8.
                    dsFil = dsDoc.Clone();
                    if (dsDoc != null && dsDoc.Tables.Count > 0 && dsDoc.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow b in dsDoc.Tables[0].Rows)
                        {
                            if (dsFil.Tables[0].Rows.Count > 0)
                            {
                                // Convert.ToInt32 makes the filter a plain number comparison, such
                                // as "IDOC_ID=5". An empty IDOC_ID would throw a FormatException,
                                // and the outer catch shows its message.
                                DataRow[] rows = dsFil.Tables[0].Select("IDOC_ID=" + Convert.ToInt32(b["IDOC_ID"].ToString()));
                                if (rows.Length == 0)
                                {
                                    dsFil.Tables[0].ImportRow(b);
                                    // The imported row is visible to the next Select, so later
                                    // rows with the same IDOC_ID find a match and are skipped.
                                    dsFil.AcceptChanges();
                                }

                            }
                            else
                            {
                                dsFil.Tables[0].ImportRow(b);
                                dsFil.AcceptChanges();

                            }
                        }
                    }

                    strQRY = null;
                    if (dsFil != null && dsFil.Tables.Count > 0 && dsFil.Tables[0].Rows.Count > 0)
                    {
                        // Starting at 1 compares each later row with row 0, so a single document
                        // can never fail this check. Example: directions 1, 1, 2 stop on the third
                        // row.
                        for (int i = 1; i < dsFil.Tables[0].Rows.Count; i++)
                        {
                            // Every selected correspondence must share row 0's MAIL_DIRECTION; one
                            // mismatch stops the whole action.
                            if (dsFil.Tables[0].Rows[0]["MAIL_DIRECTION"].ToString() != dsFil.Tables[0].Rows[i]["MAIL_DIRECTION"].ToString())
                            {
                                MessageBox.Show(" Selected correspondences are of different projects or type, please select correspondences belonging to same project and type.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }

                    if (dsFil != null && dsFil.Tables.Count > 0 && dsFil.Tables[0].Rows.Count > 0)
                    {
                        // Empty fields keep their -1, 0 or "" defaults. Convert.ToInt32 throws on
                        // non-numeric text, and the outer catch shows that message.
                        if (dsFil.Tables[0].Rows[0]["CORR_ID"].ToString() != string.Empty)
                        {
                            iCorrID = Convert.ToInt32(dsFil.Tables[0].Rows[0]["CORR_ID"].ToString());
                        }
                        if (dsFil.Tables[0].Rows[0]["GROUP_CORR_ID"].ToString() != string.Empty)
                        {
                            iGroupCorrID = Convert.ToInt32(dsFil.Tables[0].Rows[0]["GROUP_CORR_ID"].ToString());
                        }

                        if (dsFil.Tables[0].Rows[0]["MAIL_DIRECTION"].ToString() != string.Empty)
                        {
                            iMailDirection = Convert.ToInt32(dsFil.Tables[0].Rows[0]["MAIL_DIRECTION"].ToString());
                        }
                        if (dsFil.Tables[0].Rows[0]["GROUP_CAPTION"].ToString() != string.Empty)
                        {
                            sGroupCaption = dsFil.Tables[0].Rows[0]["GROUP_CAPTION"].ToString();
                        }
                        if (dsFil.Tables[0].Rows[0]["GENO_KEY"].ToString() != string.Empty)
                        {
                            // GENO_KEY, converted to an integer, becomes iFileNo, the file number
                            // each create call receives. DOC_NO feeds the text list built further
                            // down instead.
                            iFileNo = Convert.ToInt32(dsFil.Tables[0].Rows[0]["GENO_KEY"].ToString());
                        }

                        if (dsFil.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() != string.Empty)
                        {
                            iObjType = Convert.ToInt32(dsFil.Tables[0].Rows[0]["OBJECT_TYPE"].ToString());

                        }
                        if (dsFil.Tables[0].Rows[0]["OBJECT_ID"].ToString() != string.Empty)
                        {
                            iObjID = Convert.ToInt32(dsFil.Tables[0].Rows[0]["OBJECT_ID"].ToString());

                        }
                        if (dsFil.Tables[0].Rows[0]["DOC_NO"].ToString() != string.Empty)
                        {
                            sFileNo = dsFil.Tables[0].Rows[0]["DOC_NO"].ToString();
                        }
                        if (dsFil.Tables[0].Rows[0]["IDOC_ID"].ToString() != string.Empty)
                        {
                            // The parent passed to the Add calls is the IDOC_ID of the first
                            // distinct row, not its PARENT_CORR_ID.
                            iParentCorrId = Convert.ToInt32(dsFil.Tables[0].Rows[0]["IDOC_ID"].ToString());
                        }
                        // Object type 1 is a WBS task. Its order is looked up so Add_InWBS gets
                        // the order id. A failed lookup ends the action with no message.
                        if (iObjID != -1 && iObjType == 1)
                        {

                            strQRY = new string[1];
                            // iObjID is an int, so the concatenated filter is always a plain
                            // number.
                            strQRY[0] = "*,SELECT ORDER_ID FROM WBS_HEADER INNER JOIN WBS_DETAILS ON WBS_HEADER.WBS_ID = WBS_DETAILS.WBS_ID  WHERE WBS_DETAILS.TASK_ID =" + iObjID;
                            iRetVal = oTools.GetData(oTools.Native, strQRY, ref dsWBS, ref sErr);
                            if (iRetVal != 1)
                                return;
                            if (dsWBS != null && dsWBS.Tables.Count > 0 && dsWBS.Tables[0].Rows.Count > 0)
                            {
                                if (dsWBS.Tables[0].Rows[0]["ORDER_ID"] != null && dsWBS.Tables[0].Rows[0]["ORDER_ID"].ToString() != string.Empty)
                                {
                                    // Only the first order row is used. When none comes back,
                                    // iWBSOrderID stays -1 and is passed to Add_InWBS as it is.
                                    iWBSOrderID = Convert.ToInt32(dsWBS.Tables[0].Rows[0]["ORDER_ID"].ToString());
                                }
                            }
                        }
                        // The checks for types 5, 1 and -1 are separate if blocks, but iObjType
                        // holds a single value, so at most one of them creates the reply. Any
                        // other type creates nothing and, with iRetValue still 0, ends without a
                        // message.
                        if (iObjType == 5)
                        {
                            if (dsFil.Tables[0].Rows.Count > 0)
                            {
                                for (int iDocs = 0; iDocs < dsFil.Tables[0].Rows.Count; iDocs++)
                                {
                                    // The first element always comes from row 0, later ones from
                                    // their own rows, so the list follows the order of dsFil.
                                    // Example: DOC_NOs A, B, C give "A,B,C".
                                    if (sDocIDs == string.Empty)
                                        sDocIDs = dsFil.Tables[0].Rows[0]["DOC_NO"].ToString();
                                    else
                                        sDocIDs = sDocIDs + "," + dsFil.Tables[0].Rows[iDocs]["DOC_NO"].ToString();
                                }
                            }
                            // Add receives row 0's correspondence, group and parent ids, the mail
                            // direction, the file number and the comma list of DOC_NOs. iRetValue,
                            // iRefID, iOrderID, dsWF and sGroupCaption come back through ref.
                            iRetVal = oTools.oIShowObj.Add(iObjID, ref iRetValue, ref iRefID, true, ref dsWF, iGroupCorrID, iCorrID, ref sGroupCaption, iMailDirection, iFileNo, ref iOrderID, iParentCorrId, sDocIDs, ref sErr);

                            if (iRetVal != 1)
                            {
                                // A failure with an empty sErr ends silently here, while the type
                                // 1 and type -1 paths show the box even when sErr is empty.
                                if (sErr.Length > 0)
                                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            else if (iRetVal == 1)
                            {
                                // After a successful add of type 5, the action stops here when no
                                // parent document was found.
                                if (iParentCorrId <= 0)
                                    return;
                            }
                               
                        }
                        if (iObjType == 1)
                        {
                            if (dsFil.Tables[0].Rows.Count > 0)
                            {
                                for (int iDocs = 0; iDocs < dsFil.Tables[0].Rows.Count; iDocs++)
                                {
                                    if (sDocIDs == string.Empty)
                                        sDocIDs = dsFil.Tables[0].Rows[0]["DOC_NO"].ToString();
                                    else
                                        sDocIDs = sDocIDs + "," + dsFil.Tables[0].Rows[iDocs]["DOC_NO"].ToString();
                                }
                            }
                            // The WBS variant gets the task id in iObjID, the order id found
                            // above, and the same correspondence ids and DOC_NO list as Add. The
                            // literal arguments are the same for every reply.
                            iRetVal = oTools.oIShowObj.Add_InWBS(iObjID, 0, iWBSOrderID, ref iRetValue, -1, -1, -1, "", true, 0, ref dsWF, iGroupCorrID, iCorrID, ref sGroupCaption, iMailDirection, iFileNo, ref iOrderID, iParentCorrId, sDocIDs, ref sErr);
                            if (iRetVal != 1)
                            {
                                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            else if (iRetVal == 1)
                            {
                                // For a WBS reply, a non-positive id for the new item ends the
                                // action before replies are linked to the other documents.
                                if (iRetValue <= 0)
                                    return;
                            }
                        }
                        // Type -1 means no detail row or no object type. The order comes first
                        // from the grid row's ORDER_ID, then from DOC_INFO, and the add is done at
                        // correspondence level only when no order is found.
                        if (iObjType == -1)
                        {
                            if (dsFil.Tables[0].Rows.Count > 0)
                            {
                                for (int iDocs = 0; iDocs < dsFil.Tables[0].Rows.Count; iDocs++)
                                {
                                    if (sDocIDs == string.Empty)
                                        sDocIDs = dsFil.Tables[0].Rows[0]["DOC_NO"].ToString();
                                    else
                                        sDocIDs = sDocIDs + "," + dsFil.Tables[0].Rows[iDocs]["DOC_NO"].ToString();
                                }
                            }
                            // TryParse sets iObjID to 0 when parsing fails, which sends the flow
                            // to the DOC_INFO lookup below.
                            if (dr.Table.Columns.Contains("ORDER_ID")) Int32.TryParse(dr["ORDER_ID"].ToString(), out iObjID);
                            // Without an ORDER_ID column in the grid, iObjID keeps what row 0's
                            // OBJECT_ID gave, or -1 when that was empty, and that value decides
                            // whether DOC_INFO is asked.
                            if (iObjID <= 0)
                            {
                                string sSQL = string.Empty, sResult = string.Empty;
                                // iParentCorrId holds row 0's IDOC_ID at this point, so the order
                                // is read from the first selected document's DOC_INFO row.
                                sSQL = "SELECT ORDER_ID FROM DOC_INFO WHERE IDOC_ID=" + iParentCorrId;

                                oTools.GetFieldValue(sSQL, ref sResult, ref sErr);
                                // An empty result keeps iObjID as it was, so a non-positive id
                                // leads to AddCorrespondenceLevel below.
                                if (sResult.Trim().Length > 0) iObjID = oTools.ConvertToInt(sResult);
                            }
                            // Example: a grid ORDER_ID of 40 skips the lookup and calls Add with
                            // 40. A blank grid ORDER_ID parses to 0, and with no order in DOC_INFO
                            // the id stays 0, so AddCorrespondenceLevel is called.
                            if (iObjID > 0) iRetVal = oTools.oIShowObj.Add(iObjID, ref iRetValue, ref iRefID, true, ref dsWF, iGroupCorrID, iCorrID, ref sGroupCaption, iMailDirection, iFileNo, ref iOrderID, iParentCorrId, sDocIDs, ref sErr);
                            else iRetVal = oTools.oIShowObj.AddCorrespondenceLevel(iObjID, ref iRetValue, iCorrID, iGroupCorrID, sGroupCaption, iMailDirection, iFileNo, ref iOrderID, iParentCorrId, sDocIDs, ref sErr);


                            // The selection is refreshed before iRetVal is checked, so a new item
                            // is shown even when the call also reports an error.
                            if (iRetValue > 0)
                            {
                                // ActivateOnSelection runs only on the type -1 path. The type 5
                                // and type 1 paths do not call it here.
                                ActivateOnSelection();

                            }

                            // Checked after the refresh. A failure shows sErr, even when it is
                            // empty, and returns before any linking.
                            if (iRetVal != 1)
                            {
                                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }

                        // iRetValue holds the id of the new reply. Zero means nothing was created,
                        // so no linking is done and no message is shown.
                        if (iRetValue != 0)
                        {
                            try
                            {
                                int iDirectionCount = 0;
                                // With one document only the message counter is raised. With
                                // several, only the type -1 path links the rest, so for types 5
                                // and 1 the other documents get no link in this step.
                                if (dsFil.Tables[0].Rows.Count > 1)
                                {
                                    if (iObjType == -1)
                                    {
                                        // Field<int> requires IDOC_ID to be a non-null int column,
                                        // otherwise it throws into the silent catch below. The
                                        // first document already got the new reply, so it is
                                        // removed and only the rest are linked as existing
                                        // replies.
                                        var li1 = dsFil.Tables[0].AsEnumerable().Select(row => row.Field<int>("IDOC_ID")).ToList();
                                        var li2 = new List<string>(sDocIDs.Split(','));
                                        li1.RemoveAt(0);
                                        // Example: documents 5, 8 and 9 give li1 [5, 8, 9], then
                                        // [8, 9] after RemoveAt(0), and li3 "8,9".
                                        string li3 = string.Join(",", li1);
                                        DataSet dsDocId = new DataSet();
                                        DataTable dtldDocId = new DataTable();


                                        dtldDocId.Columns.Add("IDOC_ID", typeof(int));

                                        dsDocId.Tables.Add(dtldDocId);

                                        DataRow drDocId = dsDocId.Tables[0].NewRow();
                                        // The one-row table carries the new reply's id for linking
                                        // to each remaining document.
                                        drDocId.SetField<int>(0, iRetValue);
                                        dsDocId.Tables[0].Rows.Add(drDocId);
                                        dsDocId.AcceptChanges();
                                        // Whatever this call returns, iDirectionCount stays 0 on
                                        // this path, so the handler then ends without a message.
                                        iRetVal = oTools.oIShowObj.AddExisitingCorrespondenceReply( li3, ref sErr,dsDocId);
                                    }
                                }
                                else if (dsFil.Tables[0].Rows.Count == 1)
                                {
                                    // The success message is shown only when a single document was
                                    // selected. The multi-document path shows nothing, even when
                                    // linking succeeds.
                                    iDirectionCount++;
                                }

                                // M_17478 is formatted through oTools.GetMessage with 2300078
                                // before it is displayed.
                                if (iDirectionCount != 0)
                                 MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17478"), 2300078, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers every step outside the inner try, including a FormatException from
                // Convert.ToInt32 on a non-numeric field.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //for existing
        private void tsmiExisting_Click(object sender, EventArgs e)
        {
            // Reads the focused row and applies the same brand rule as tsmiNew_Click. The row's
            // IDOC_ID text is then handed to the string overload of
            // AddExisitingCorrespondenceReply, and M_17478 is shown only when that call returns 1.
            int iCheck = -1;
            string strIDOCIDS = string.Empty;
            DataSet dsFiles = new DataSet();
            int iRet = -1;
            string sErr = "";
            int iCorrID = -1;
            int iParentCorrId = -1;
            int iParentIDoc = -1;
            int iGroupCorrID = -1;
            int iMailDirection = 0;
            string sGroupCaption = "";
            int iObjType = -1;
            int iObjID = -1;
            DataSet dsAdd = new DataSet();
            int iIDOC_ID = -1;
            DataSet dsfile = new DataSet();
            string[] strQRY = new string[1];
            int iReply = -1;
            string[] strQRYs = null;
            string strQRYsss = null;
            string sReplyNote = "New document is successfully saved";
            int iRetValue = -1;
            DataSet dsDocs = new DataSet();
            string sFileNo = "";
            try
            {
                DataRow dr = null;
                GetRowGrdAttachments(ref dr);
                if (dr == null) return;
                if (dr != null)
                {
                    // As in tsmiNew_Click, a grid without DOC_BRAND counts as brand 2, and a
                    // non-numeric value parses to 0 and is refused.
                    if (!dr.Table.Columns.Contains("DOC_BRAND")) iCheck = 2;
                    else Int32.TryParse(dr["DOC_BRAND"].ToString(), out iCheck);
                    strIDOCIDS = dr["IDOC_ID"].ToString();
                }

                if (iCheck != 2)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_7814"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // iParentCorrId is still -1 here, so this branch always runs and returns. The
                // Get_Documents flow below is never reached.
                if (iParentCorrId == -1)
                {
                    iRet = oTools.oIShowObj.AddExisitingCorrespondenceReply(strIDOCIDS, ref sErr);
                    // Any return other than 1, even with sErr set, ends the action without a
                    // message.
                    if (iRet == 1)
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17478"), 2300078, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return;
                }
                else
                {
                    // Get_Documents fills dsAdd with the chosen document. Its IDOC_ID is compared
                    // with the selection, and its CORR_ID later becomes the reply id.
                    iRet = oTools.oIShowObj.Get_Documents(ref dsAdd, ref sErr, true);

                    if (iRet != 1)
                        return;
                    else if (dsAdd != null && dsAdd.Tables.Count != 0 && dsAdd.Tables[0].Rows.Count != 0)
                    {
                        if (dsAdd.Tables[0].Rows[0]["IDOC_ID"].ToString() != null && dsAdd.Tables[0].Rows[0]["IDOC_ID"].ToString() != string.Empty)
                        {
                            Int32.TryParse(dsAdd.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iIDOC_ID);
                            // This is a substring check on the comma list, so for example id 12
                            // also matches "112".
                            if ((strIDOCIDS.Contains(dsAdd.Tables[0].Rows[0]["IDOC_ID"].ToString())))
                            {
                                MessageBox.Show(MsgManager.GetMessage("M_3877"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }

                        strQRY = new string[1];
                        // Unlike the new-reply query, this uses an INNER JOIN, so documents with
                        // no correspondence detail row are left out.
                        strQRY[0] = "*,SELECT  DOC_CORRESPONDENCE_DET.CORR_ID,DOC_INFO.DOC_NO,DOC_INFO.IDOC_ID,DOC_CORRESPONDENCE_DET.GROUP_CORR_ID,DOC_CORRESPONDENCE_DET.PARENT_CORR_ID, DOC_CORRESPONDENCE_DET.OBJECT_TYPE,DOC_CORRESPONDENCE_DET.GROUP_CAPTION,DOC_CORRESPONDENCE_DET.OBJECT_ID,DOC_CORRESPONDENCE.MAIL_DIRECTION,DOC_INFO.GENO_KEY FROM DOC_CORRESPONDENCE INNER JOIN DOC_CORRESPONDENCE_DET ON DOC_CORRESPONDENCE_DET.CORR_ID =DOC_CORRESPONDENCE.CORR_ID  INNER JOIN DOC_INFO ON DOC_INFO.IDOC_ID = DOC_CORRESPONDENCE.IDOC_ID WHERE DOC_CORRESPONDENCE.IDOC_ID IN(" + ToSafeIdList(strIDOCIDS) + ")" + "ORDER BY DOC_CORRESPONDENCE_DET.CORR_ID";
                        iRet = oTools.GetData(oTools.Native, strQRY, ref dsDocs, ref sErr);
                        if (iRet == 1)
                        {
                            // Keeps the first row per IDOC_ID, as in tsmiNew_Click, so each
                            // selected document is handled once.
                            dsfile = dsDocs.Clone();
                            if (dsDocs != null && dsDocs.Tables.Count > 0 && dsDocs.Tables[0].Rows.Count > 0)
                            {
                                if (dsDocs != null && dsDocs.Tables.Count > 0 && dsDocs.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow r in dsDocs.Tables[0].Rows)
                                    {
                                        if (dsfile.Tables[0].Rows.Count > 0)
                                        {
                                            DataRow[] rows = dsfile.Tables[0].Select("IDOC_ID=" + Convert.ToInt32(r["IDOC_ID"].ToString()));
                                            if (rows.Length == 0)
                                            {
                                                dsfile.Tables[0].ImportRow(r);
                                                dsfile.AcceptChanges();
                                            }

                                        }
                                        else
                                        {
                                            dsfile.Tables[0].ImportRow(r);
                                            dsfile.AcceptChanges();

                                        }
                                    }
                                }
                            }
                            strQRY = null;
                            if (dsfile != null && dsfile.Tables.Count > 0 && dsfile.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 1; i < dsfile.Tables[0].Rows.Count; i++)
                                {
                                    if (dsfile.Tables[0].Rows[0]["MAIL_DIRECTION"].ToString() != dsfile.Tables[0].Rows[i]["MAIL_DIRECTION"].ToString())
                                    {
                                        MessageBox.Show(" Selected correspondences are of different projects or type, please select correspondences belonging to same project and type.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }


                            if (dsfile != null && dsfile.Tables.Count > 0 && dsfile.Tables[0].Rows.Count > 0)
                            {
                                if (dsfile.Tables[0].Rows[0]["CORR_ID"].ToString() != string.Empty)
                                {
                                    iCorrID = Convert.ToInt32(dsfile.Tables[0].Rows[0]["CORR_ID"].ToString());
                                }
                                // Here iParentCorrId takes row 0's PARENT_CORR_ID and iParentIDoc
                                // takes its IDOC_ID, unlike tsmiNew_Click, where the IDOC_ID
                                // serves as the parent.
                                if (dsfile.Tables[0].Rows[0]["PARENT_CORR_ID"].ToString() != string.Empty)
                                {
                                    iParentCorrId = Convert.ToInt32(dsfile.Tables[0].Rows[0]["PARENT_CORR_ID"].ToString());
                                }
                                if (dsfile.Tables[0].Rows[0]["GROUP_CORR_ID"].ToString() != string.Empty)
                                {
                                    iGroupCorrID = Convert.ToInt32(dsfile.Tables[0].Rows[0]["GROUP_CORR_ID"].ToString());
                                }
                                if (dsfile.Tables[0].Rows[0]["GROUP_CAPTION"].ToString() != string.Empty)
                                {
                                    sGroupCaption = dsfile.Tables[0].Rows[0]["GROUP_CAPTION"].ToString();
                                }


                                if (dsfile.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() != string.Empty)
                                {
                                    iObjType = Convert.ToInt32(dsfile.Tables[0].Rows[0]["OBJECT_TYPE"].ToString());

                                }
                                if (dsfile.Tables[0].Rows[0]["OBJECT_ID"].ToString() != string.Empty)
                                {
                                    iObjID = Convert.ToInt32(dsfile.Tables[0].Rows[0]["OBJECT_ID"].ToString());

                                }
                                if (dsfile.Tables[0].Rows[0]["IDOC_ID"].ToString() != string.Empty)
                                {
                                    iParentIDoc = Convert.ToInt32(dsfile.Tables[0].Rows[0]["IDOC_ID"].ToString());
                                }
                                if (iObjType == 1)
                                {
                                    // The type 1 and type 5 calls differ only in the literal
                                    // object type passed. Any other type skips both and goes
                                    // straight to linking.
                                    iRet = oTools.oIShowObj.AddExisitingCorrespondenceReply(iParentIDoc, iCorrID, iParentCorrId, iGroupCorrID, sGroupCaption, 1, iObjID, ref dsAdd, ref sErr);
                                    if (iRet != 1)
                                    {
                                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (iObjType == 5)
                                {
                                    iRet = oTools.oIShowObj.AddExisitingCorrespondenceReply(iParentIDoc, iCorrID, iParentCorrId, iGroupCorrID, sGroupCaption, 5, iObjID, ref dsAdd, ref sErr);
                                    if (iRet != 1)
                                    {
                                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                bool bShowMessageAfter = true;
                                try
                                {
                                    // An empty CORR_ID makes iReply 0, because TryParse writes 0
                                    // on failure, while a dsAdd with no rows leaves it at -1.
                                    if (dsAdd != null && dsAdd.Tables.Count != 0 && dsAdd.Tables[0].Rows.Count > 0)
                                    {
                                        // The reply chosen through Get_Documents is taken as the
                                        // reply id, and the other selected documents are linked to
                                        // it.
                                        Int32.TryParse(dsAdd.Tables[0].Rows[0]["CORR_ID"].ToString(), out iReply);
                                    }
                                    int iRowCount = 0;
                                    // Rows from index 1 are linked one by one to iReply, each with
                                    // its own IDOC_ID, CORR_ID and GROUP_CORR_ID. The first
                                    // failure shows sErr and stops the loop at that row.
                                    if (dsAdd != null && dsAdd.Tables.Count != 0 && dsfile.Tables[0].Rows.Count > 1)
                                    {
                                        for (int i = 1; i < dsfile.Tables[0].Rows.Count; i++)
                                        {
                                            // TryParse writes 0 on failure, so a row with an empty
                                            // CORR_ID or GROUP_CORR_ID is passed with 0, not -1.
                                            Int32.TryParse(dsfile.Tables[0].Rows[i]["IDOC_ID"].ToString(), out iParentIDoc);
                                            Int32.TryParse(dsfile.Tables[0].Rows[i]["CORR_ID"].ToString(), out iCorrID);
                                            Int32.TryParse(dsfile.Tables[0].Rows[i]["GROUP_CORR_ID"].ToString(), out iGroupCorrID);
                                            // GROUP_CORR_ID is also passed as the caption for the
                                            // remaining documents, not GROUP_CAPTION.
                                            sGroupCaption = dsfile.Tables[0].Rows[i]["GROUP_CORR_ID"].ToString();
                                            iRet = oTools.oIShowObj.AddCorrespondenceReply(iParentIDoc, iReply, iCorrID, iGroupCorrID, sGroupCaption, iObjType, iObjID, 0, ref sErr);
                                            if (iRet != 1)
                                            {
                                                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                            else if (iRet == 1)
                                            {
                                                iRowCount++;
                                            }
                                        }
                                    }
                                    else if (dsfile.Tables[0].Rows.Count == 1)
                                    {
                                        iRowCount++;
                                    }

                                    if (iRowCount > 0)
                                        MessageBox.Show(oTools.GetMessage(sReplyNote, 2300078, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    

        /// <summary>
        /// Reply and flag state is reset first, so with zero or several rows every action stays as
        /// it was except Add Reply, which stays disabled. Only a grid holding exactly one row is
        /// evaluated.
        /// </summary>
        void EnableCheckInOutForSingleItem()
        {
            int iIDOC_ID = -1, iLink_Type = -1, iDocBrand = -1;
            string sObject_Type = string.Empty;
            try
            {
                bIsCorrespondence = false;
                tsmAddReply.Enabled = false;

                if (grdAttachMents.DataSource != null)
                {
                    if (oDsAttachments != null &&
                        oDsAttachments.Tables.Count > 0 &&
                        oDsAttachments.Tables[0].Rows.Count == 1)
                    {
                        // int.TryParse writes 0 on failure, so an empty or non-numeric LINK_TYPE
                        // falls into the case 0 branch of EnableDisableBasedOnProperites, where
                        // only Show Details is turned on.
                        int.TryParse(oDsAttachments.Tables[0].Rows[0]["LINK_TYPE"].ToString(), out iLink_Type);
                        int.TryParse(oDsAttachments.Tables[0].Rows[0]["IDOC_ID"].ToString(), out iIDOC_ID);
                        // A DOC_BRAND that is missing or not numeric leaves -1 and the item is not
                        // treated as correspondence. A missing column throws into the catch.
                        int.TryParse(oDsAttachments.Tables[0].Rows[0]["DOC_BRAND"].ToString(), out iDocBrand);
                        // DOC_TYPE is passed as text and matched case-sensitively against
                        // "Original" and "Referrence" for normal documents.
                        sObject_Type = oDsAttachments.Tables[0].Rows[0]["DOC_TYPE"].ToString();
                        if (iDocBrand == 2)
                        {
                            bIsCorrespondence = true;
                        }
                        else
                        {
                            bIsCorrespondence = false;
                        }
                        // bIsCorrespondence must be set before this call, because the "Original"
                        // case reads it to switch Add Reply.
                        EnableDisableBasedOnProperites(iIDOC_ID, iLink_Type, sObject_Type);
                        // View Docs is turned on for every single-row grid, whatever its link
                        // type.
                        tsmViewDocs.Enabled = true;
                        // ClearSelection acts only when this flag is set.
                        bEnabledForSingleItem = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The error is shown first and then logged. A failure while logging is swallowed,
                // so it cannot raise a second error.
                try { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "EnableCheckInOutForSingleItem", this.Name, "Workflow"); }
                catch { }
            }
        }

        void EnableDisableBasedOnProperites(int iDoc_id, int iLink_Type, string sObject_Type)
        {
            // Each case sets only the items it names and never resets the others first, so items
            // outside a case keep their earlier state.
            try
            {
                // LINK_TYPE -1 is a normal document, 10 and 11 are custom, and 1, 4, 6 and 0 are
                // macro types. Any other value leaves all menu states unchanged.
                switch (iLink_Type)
                {
                    #region Normal_Document
                    case -1:
                        // A DOC_TYPE other than these two strings changes nothing for a normal
                        // document.
                        switch (sObject_Type)
                        {
                            case "Original":
                                tsmShowDetails.Enabled = true;
                                // Copy-out is turned off when the screen is opened from the sent
                                // items list.
                                if (iCalledFrom == "SENTiTEMS")
                                {
                                    tsmCopyOut.Enabled = false;
                                }
                                else
                                {
                                    tsmCopyOut.Enabled = true;
                                }
                                tsmReplace.Enabled = true;
                                tsmCheckIn.Enabled = true;
                                tsmCheckOut1.Enabled = true;

                                // bIsCorrespondence comes from the DOC_BRAND test in
                                // EnableCheckInOutForSingleItem, so Add Reply opens only for brand
                                // 2 originals.
                                if (bIsCorrespondence)
                                {
                                    tsmAddReply.Enabled = true;
                                }
                                else
                                {
                                    tsmAddReply.Enabled = false;
                                }

                                // When the screen previews a DOC object, the screen's own document
                                // id replaces the row's id for the check-in and check-out state.
                                if (sObjType == "DOC")
                                    iDoc_id = iDocID;
                                // Check-in and check-out are first switched on, and then
                                // EnableDisableCheckOutCheckIn has the final say for this id. sErr
                                // is the form's field, passed by reference.
                                EnableDisableCheckOutCheckIn(iDoc_id, ref sErr);
                                break;
                            // The spelling "Referrence" must match the stored DOC_TYPE text
                            // exactly. Check-in and check-out are not switched on here and are
                            // left to EnableDisableCheckOutCheckIn.
                            case "Referrence":
                                tsmShowDetails.Enabled = true;
                                tsmCopyOut.Enabled = true;
                                tsmReplace.Enabled = true;
                                if (sObjType == "DOC")
                                    iDoc_id = iDocID;
                                EnableDisableCheckOutCheckIn(iDoc_id, ref sErr);
                                break;
                        }
                        break;
                    #endregion

                    #region Custom_Document
                    // Link types 10 and 11 turn on all five actions whatever the DOC_TYPE, and
                    // they leave Add Reply untouched.
                    case 10:
                    case 11:
                        tsmShowDetails.Enabled = true;
                        tsmCopyOut.Enabled = true;
                        tsmReplace.Enabled = true;
                        tsmCheckIn.Enabled = true;
                        tsmCheckOut1.Enabled = true;
                        // Custom types use the row's id as it is, with no DOC substitution, before
                        // the check-in state is looked up.
                        EnableDisableCheckOutCheckIn(iDoc_id, ref sErr);
                        break;
                    #endregion

                    #region Macro Document
                    case 1:
                    case 4:
                    case 6:
                        // Link types 1, 4 and 6 allow details, copy-out and replace, and they
                        // leave Add Reply untouched.
                        tsmShowDetails.Enabled = true;

                        tsmCopyOut.Enabled = true;

                        tsmReplace.Enabled = true;

                        // Macro types never allow check-in or check-out, and the check-in/out
                        // state is not queried for them.
                        tsmCheckIn.Enabled = false;

                        tsmCheckOut1.Enabled = false;
                        break;
                    // Link type 0 leaves only Show Details on.
                    case 0:
                        tsmShowDetails.Enabled = true;

                        tsmCopyOut.Enabled = false;

                        tsmReplace.Enabled = false;

                        tsmCheckIn.Enabled = false;

                        tsmCheckOut1.Enabled = false;
                        break;

                    #endregion

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "EnableDisableBasedOnProperites", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void ClearSelection()
        {
            try
            {
                // Only runs after single-item enabling. Turning off the focus highlights keeps the
                // grid from showing a selected row afterwards.
                if (bEnabledForSingleItem)
                {
                    // Clears the selected rows and repaints the grid before the focus appearances
                    // are turned off.
                    gvAttachments.ClearSelection();
                    //Force grid to repaint
                    grdAttachMents.Refresh();
                    // These three options stay off for the view until something sets them again,
                    // so later focus changes are not highlighted either.
                    gvAttachments.OptionsSelection.EnableAppearanceFocusedCell = false;
                    gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = false;
                    gvAttachments.OptionsSelection.EnableAppearanceHideSelection = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "ClearSelection", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void lblHistory_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            // The finally block drops this reference on every exit, including the early return
            // below.
            CommonSearch oCommomSearch = new CommonSearch(ref oTools);
            try
            {
                // The history is not shown when the screen is opened from "my documents", and it
                // is shown only when routing rows exist.
                if (iCalledFrom == "MYDOC")
                    return;
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    oCommomSearch = new CommonSearch(ref oTools);
                    // The routing rows are shown on the log-details tab. sErr receives any error
                    // text but is not displayed.
                    oCommomSearch.ShowWorkFlow(Workflow.cWorkFlow.DefaultWorkflowTab.LogDetails, oDsWFRouting, ref sErr);
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged here. Unlike the other handlers, no message box is shown.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "lblHistory_Click", this.Name, "Workflow"); }
                catch { }
            }
            finally
            {
                sErr = string.Empty;
                oCommomSearch = null;
            }
        }

        void GetSplitterDistanceWFPane()
        {
            string sValue = string.Empty;
            string sData = string.Empty;
            string sErr = string.Empty;
            try
            {
                // The current distance is the fallback when there is no team. The stored value is
                // keyed by team id under WS_PREVIEW.
                iWFPaneLength = splitContainer1.SplitterDistance;
                // A team id of 0 or less keeps the current distance in iWFPaneLength and leaves
                // bLoad as it was. SetSplitterDistanceWFPane also refuses such a team id.
                if (iTeamId > 0)
                {
                    // Marks that a team layout was loaded. Saving is done only after this, so the
                    // designer default is not written back.
                    bLoad = true;

                    sData = iTeamId.ToString();
                    if (File.Exists(sWFXmlPath))
                    {
                        // The return code is not checked, so the result rests only on what sValue
                        // holds after the call.
                        int iRetval = Shared.Manager.ReadData("WS_PREVIEW", sData, ref sValue, sWFXmlPath, ref sErr);
                        // A missing, non-numeric or zero value falls back to 266 pixels.
                        int.TryParse(sValue, out iWFPaneLength);
                        if (iWFPaneLength > 0)
                        {
                            // Example: a stored "310" sets the splitter to 310, while "" or "abc"
                            // parse to 0 and give 266.
                            splitContainer1.SplitterDistance = iWFPaneLength;
                        }
                        else
                        {
                            splitContainer1.SplitterDistance = 266;
                        }
                    }
                    else
                        splitContainer1.SplitterDistance = 266;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the splitter keeps whatever distance it had.
                try { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "GetSplitterDistanceWFPane", this.Name, "Workflow"); }
                catch { }
            }
        }
        void SetSplitterDistanceWFPane()
        {
            string sValue = string.Empty;
            string sData = string.Empty;
            string sErr = string.Empty;
            try
            {
                // Example: team 7 after a load writes under key "7". Team 0, or any call before
                // GetSplitterDistanceWFPane has set bLoad, writes nothing.
                if (iTeamId > 0 && bLoad)
                {
                    sData = iTeamId.ToString();
                    // Saves the string cached on Validated, not the current SplitterDistance.
                    sValue = iSplitterDistance.ToString();
                    // The return code and sErr are not checked, so a failed write goes unreported.
                    int Retval = Shared.Manager.WriteData("WS_PREVIEW", sData, sValue, sWFXmlPath, ref sErr);
                }
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "SetSplitterDistanceWFPane", this.Name, "Workflow"); }
                catch { }
            }
        }
        /// <summary>
        /// The distance is saved when the splitter loses focus after validation, not during each
        /// drag.
        /// </summary>
        private void splitContainer1_Validated(object sender, EventArgs e)
        {
            // The field must be filled before the save call, because SetSplitterDistanceWFPane
            // reads it. Swapping these two lines would store the previous distance. Example:
            // dragging from 266 to 300 stores "300".
            iSplitterDistance = this.splitContainer1.SplitterDistance.ToString();
            SetSplitterDistanceWFPane();

        }
    }
}
