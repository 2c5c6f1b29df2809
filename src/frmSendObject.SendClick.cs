/*
 * Runs the send step of a workflow form. The Send button handler checks the response code, planned
 * dates, extended objects, next-stage selection, To and Cc users, open comments, review and
 * checkout state, and required custom properties. It then runs the send, approve, bypass, recall,
 * forward or stage-activation operation chosen in eSendOption, and closes the form when that
 * operation succeeds. If custom-property validation fails during a send, approve or bypass, the
 * handler reloads the workspace row and calls ShowCustomProps. ShowCustomProps resolves the run's
 * team and workflow and the object's type id, revision and order id, then opens the property entry
 * for the pending stage transition through Custom. Both methods share the form's oDsWSDetails row,
 * iSelectedStageId and oTools.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

using System.IO.Compression;

using Shared;
using Nucleus_GateWay;
using Utilities;
using CustomizedControls;
using CustomProperties;
using Search;


namespace Workflow
{
	public partial class frmSendObject : System.Windows.Forms.Form
	{
    #region AddExistingdatatoCustomProperityDS
    /// <summary>
    /// Reads only row 0 of oDsWSDetails and does nothing when that table is missing or empty. A
    /// failed GetData call throws with the returned message, so the exception reaches
    /// btnSend_Click's catch, which shows it. The team and workflow lookup runs only when RUN_ID
    /// parses to a positive number; otherwise iTeamId and iWfId stay -1, and the property queries
    /// below filter on -1.
    /// </summary>
    void ShowCustomProps()
    {
        // Ids start at -1, and iObjRev starts at 0. Int32.TryParse writes 0 whenever it fails, so
        // a value stays -1 only where its parse is skipped by a blank check.
        int iRouteId = -1;
        int iRunId = -1;
        int iStageId = -1;
        // Index 0 holds the selected destination stage and index 1 holds -1. The array is passed
        // only to ShowCustomCharValuesWFSendOn.
        int[] iSelStage = new int[2];
        int iTeamId = -1;
        int iWfId = -1;
        int iObjtypeId = -1;
        int iObjId = -1;
        int iObjType = -1;
        int iObjRev = 0;
        string[] sFields = null;
        DataSet odsData = new DataSet();
        DataSet odsTeamid = new DataSet();
        DataSet odsWF = new DataSet();
        DataSet odsFileNameID = new DataSet();

        string sMessage = "";
        int iRetVal = -1;
        int iOrderID = 0;
        if (oDsWSDetails != null &&
                   oDsWSDetails.Tables.Count > 0 &&
                   oDsWSDetails.Tables[0].Rows.Count > 0)
        {
            // These two parses have no blank check: an empty RUN_ID becomes 0, which fails the
            // test below and skips the team query.
            Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["RUN_ID"].ToString(), out iRunId);
            Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iRouteId);

            if (iRunId > 0)
            {
                iSelStage[0] = iSelectedStageId;
                iSelStage[1] = -1;
                // Reads the run's team id and that team's workflow id by joining WF_RUN to
                // WF_TEAM_MST. The "*," prefix is the form every GetData query in this file uses.
                sFields = new[] { "*,SELECT WR.WF_TEAM_ID,WTM.WF_ID FROM WF_RUN WR JOIN WF_TEAM_MST WTM ON WR.WF_TEAM_ID = WTM.WF_TEAM_ID WHERE WR.RUN_ID = " + iRunId + "" };

                // Any return code other than Successful is turned into an exception carrying
                // sMessage.
                iRetVal = oTools.GetData(oTools.Native, sFields, ref odsTeamid, ref sMessage);
                if (iRetVal != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
                {
                    throw new Exception(sMessage);
                }
                if (odsTeamid != null && odsTeamid.Tables.Count > 0 && odsTeamid.Tables[0].Rows.Count > 0)
                {
                    // The blank check keeps iWfId at -1 instead of the 0 that TryParse would write
                    // for an empty value; the same holds for the team id below.
                    if (odsTeamid.Tables[0].Rows[0]["WF_ID"].ToString() != "")
                    {
                        Int32.TryParse(odsTeamid.Tables[0].Rows[0]["WF_ID"].ToString(), out iWfId);
                    }
                    if (odsTeamid.Tables[0].Rows[0]["WF_TEAM_ID"].ToString() != "")
                    {
                        Int32.TryParse(odsTeamid.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iTeamId);
                    }
                }
            }
            // A blank OBJECT_ID leaves iObjId at -1, and that value is then spliced into the
            // DOC_INFO, WBS and BOM_HDR queries.
            if(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString() != "")
            {
                Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjId);
            }

            // DOC, TSK and PRT take their type id from GENO_KEY in the workspace row. The other
            // object types get fixed values or read it from BOM_HDR in the else branch.
            if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC" ||
                oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK" ||
                oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
            {
                if (oDsWSDetails.Tables[0].Rows[0]["GENO_KEY"].ToString() != "")
                {
                    Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["GENO_KEY"].ToString(), out iObjtypeId);
                }

                // DOC maps to object type 0. The revision comes from REVISION_NO when that column
                // exists, otherwise from INT_REV_NO; with neither column, iObjRev stays 0.
                if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                {
                    iObjType = 0;
                    if (oDsWSDetails.Tables[0].Columns.Contains("REVISION_NO"))
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["REVISION_NO"].ToString(), out iObjRev);
                    else if (oDsWSDetails.Tables[0].Columns.Contains("INT_REV_NO"))
                    {
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iObjRev);
                    }

                    // When the workspace row has no ORDER_ID column, the order id is read from
                    // DOC_INFO by document id. Only a non-blank result replaces the initial 0.
                    if (oDsWSDetails.Tables[0].Columns.Contains("ORDER_ID"))
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["ORDER_ID"].ToString(), out iOrderID);
                    else
                    {
                       string sQuery=string.Empty;
                       string sOrderID=string.Empty;
                       sQuery="SELECT ORDER_ID FROM DOC_INFO WHERE IDOC_ID=" + iObjId + "";
                       // sErr is a form-level string; the Custom calls further down also write
                       // their error text into it.
                       oTools.GetFieldValue(sQuery,ref sOrderID,ref sErr);
                       if(sOrderID.Trim().Length>0)
                       iOrderID = oTools.ConvertToInt(sOrderID);
                    }
                }
                else if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                {
                    // TSK maps to object type 1. One GetData call runs both queries: table 0 holds
                    // the task revision from WBS_DETAILS, and table 1 holds the order id from the
                    // WBS header joined on WBS_ID.
                    iObjType = 1;
                    
                    sFields = new[] { "*,SELECT GENO_KEY,TASK_REVNO  AS REVISION_NO FROM WBS_DETAILS WHERE TASK_ID = " + iObjId + "", 
                    "*,SELECT ORDER_ID FROM WBS_HEADER INNER JOIN  WBS_DETAILS ON WBS_DETAILS.WBS_ID=WBS_HEADER.WBS_ID "
                    + " WHERE TASK_ID = " + iObjId + ""};

                    iRetVal = oTools.GetData(oTools.Native, sFields, ref odsFileNameID, ref sMessage);
                    if (iRetVal != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
                    {
                        throw new Exception(sMessage);
                    }

                    if (odsFileNameID != null && odsFileNameID.Tables.Count > 0 && odsFileNameID.Tables[0].Rows.Count > 0)
                    {
                        // The revision is read only when table 0 has a row. The order id is read
                        // only when table 1 also has one; otherwise iOrderID stays 0.
                        Int32.TryParse(odsFileNameID.Tables[0].Rows[0]["REVISION_NO"].ToString(), out iObjRev);
                        if (odsFileNameID.Tables[1].Rows.Count > 0)
                            iOrderID = oTools.ConvertToInt(odsFileNameID.Tables[1].Rows[0]["ORDER_ID"].ToString());
                    }
                    
                }
                else if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                {
                    // PRT maps to object type 2 and takes its revision from INT_REV_NO. No order
                    // lookup is made, so iOrderID stays 0.
                    iObjType = 2;
                    Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iObjRev);
                }
            }
            else
            {
                // DCR gets type id 6 and object type 3, and DCN gets 7 and 4. BOM reads its ids
                // from BOM_HDR. Any other OBJECT_TYPE leaves both iObjtypeId and iObjType at -1.
                if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DCR")
                {
                    iObjtypeId = 6;
                    iObjType = 3;
                }
                else if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DCN")
                {
                    iObjtypeId = 7;
                    iObjType = 4;
                }
                else if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
                {
                    // Reads the usage id, which serves as the type id, and the internal revision
                    // of the BOM header for this object id.
                    sFields = new[] { "*,select BOM_USAGE_ID,INT_REV_NO from BOM_HDR where BOM_ID = " + iObjId + "" };

                    iRetVal = oTools.GetData(oTools.Native, sFields, ref odsFileNameID, ref sMessage);
                    if (iRetVal != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
                    {
                        throw new Exception(sMessage);
                    }
                    if (odsFileNameID != null && odsFileNameID.Tables.Count > 0 && odsFileNameID.Tables[0].Rows.Count > 0)
                    {
                        // Both values are parsed only when BOM_USAGE_ID is non-blank. A header
                        // without a usage id leaves iObjtypeId at -1 and iObjRev at 0.
                        if (odsFileNameID.Tables[0].Rows[0]["BOM_USAGE_ID"].ToString() != "")
                        {
                            Int32.TryParse(odsFileNameID.Tables[0].Rows[0]["BOM_USAGE_ID"].ToString(), out iObjtypeId);
                            Int32.TryParse(odsFileNameID.Tables[0].Rows[0]["INT_REV_NO"].ToString(), out iObjRev);
                        }
                    }
                    // Set to 35 whether or not a BOM_HDR row was found.
                    iObjType = 35;
                }             
            }

            // Without a STAGE_ID, iStageId stays -1, and the property queries then match only
            // links whose source stage is -1.
            if (oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"].ToString() != "")
            {
                Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageId);
            }

            // Table 0 finds the characteristic links through the run's team (CWL.WF_TEAM_ID) and
            // table 1 through its workflow (CWL.WF_ID). Both keep only rows for this type id,
            // whose source stage is the current stage, and whose destination is -1 or the selected
            // stage. For example, current stage 12 and selected stage 15 match links with
            // DESTINATION_STAGE_ID -1 or 15, so -1 links apply to every destination.
            sFields = new[]{    
              "*,\r\n                                        SELECT CWL.CHAR_ID,COT.FIELD_NAME,CWL.IS_MANDATORY \r\n                                        FROM CUSTOM_OBJ_TYPE_CLASS_LINK CTCL \r\n\t                        INNER JOIN\tCUSTOM_CLASS_WORKFLOW_LINK CWL ON CWL.O_C_LINK_ID = CTCL.O_C_LINK_ID\r\n\t                        INNER JOIN  CUSTOM_CHAR_MSTR CCM ON CWL.CHAR_ID = CCM.CHAR_ID\r\n                            INNER JOIN  CUSTOM_OBJECT_TYPE_CHAR_LINK COT ON CCM.CHAR_ID = COT.CHAR_ID AND COT.OBJECT_TYPE = CTCL.FIELD_OBJECT_TYPE\r\n\t                        INNER JOIN  WF_TEAM_MST WTM ON WTM.WF_TEAM_ID = CWL.WF_TEAM_ID\r\n\t                        INNER JOIN  WF_STAGE_DET WSD ON WSD.WF_ID = WTM.WF_ID \r\n\t\t\t\t                        WHERE CTCL.OBJ_TYPE_ID = " + iObjtypeId + " AND WSD.STAGE_ID = " + iStageId + "  AND CWL.SOURCE_STAGE_ID = " + iStageId + "\r\n                                        AND CWL.WF_TEAM_ID = " + iTeamId + " AND (CWL.DESTINATION_STAGE_ID=-1 OR CWL.DESTINATION_STAGE_ID=" + iSelectedStageId + ")",

                "*,SELECT CWL.CHAR_ID,COT.FIELD_NAME,CWL.IS_MANDATORY\r\n\t\t\t\t                        FROM CUSTOM_OBJ_TYPE_CLASS_LINK CTCL \r\n\t                        INNER JOIN\tCUSTOM_CLASS_WORKFLOW_LINK CWL ON CWL.O_C_LINK_ID = CTCL.O_C_LINK_ID\r\n\t                        INNER JOIN  CUSTOM_CHAR_MSTR CCM ON CWL.CHAR_ID = CCM.CHAR_ID\r\n                            INNER JOIN  CUSTOM_OBJECT_TYPE_CHAR_LINK COT ON CCM.CHAR_ID = COT.CHAR_ID AND COT.OBJECT_TYPE = CTCL.FIELD_OBJECT_TYPE\r\n\t                        INNER JOIN  WF_STAGE_DET WSD ON WSD.WF_ID = CWL.WF_ID\r\n\t\t\t\t                        WHERE CTCL.OBJ_TYPE_ID = " + iObjtypeId + " AND WSD.STAGE_ID = " + iStageId + " AND CWL.SOURCE_STAGE_ID = " + iStageId + "\r\n                                        AND CWL.WF_ID = " + iWfId + " AND (CWL.DESTINATION_STAGE_ID=-1 OR CWL.DESTINATION_STAGE_ID=" + iSelectedStageId + ")"
            }; 
            
            iRetVal = oTools.GetData(oTools.Native, sFields, ref odsWF, ref sMessage);
            if (iRetVal != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
            {
                throw new Exception(sMessage);
            }

            // The property entry opens when either query returned rows. When both are empty the
            // method ends quietly, and btnSend_Click still returns without sending.
            if (odsWF != null && odsWF.Tables.Count > 0 && (odsWF.Tables[0].Rows.Count > 0 || odsWF.Tables[1].Rows.Count > 0))
            {
                if (iRetVal == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
                {
                    // Custom shares this form's oTools. It is switched into workflow mode and
                    // given the loaded link rows and the order id before the display call reads
                    // them.
                    Custom oCustom = new Custom(ref oTools);
                    oCustom.IsForWorkflow = true;
                    oCustom.odsWf = new DataSet();
                    oCustom.iOrderID = iOrderID;
                    
                    oCustom.odsWf = odsWF;

                    // DCR, DCN and BOM (object types 3, 4 and 35) use ShowCustomCharValues with
                    // revision 0 and no route or stage. DOC, TSK, PRT and any unmatched type use
                    // the send-on variant, which also gets the revision, the routing id and
                    // iSelStage.
                    if (iObjType == 3 || iObjType == 4 || iObjType == 35)
                    {
                        iRetVal = oCustom.ShowCustomCharValues(iObjtypeId, iObjId, iObjType, 0, ref odsData, 1, 1, true, ref sErr,false,false);                        
                    }
                    else
                    {
                        iRetVal = oCustom.ShowCustomCharValuesWFSendOn(iObjtypeId, iObjId, iObjType, iObjRev, iRouteId, iSelStage, ref odsData, 1, 1, true, ref sErr, false, false, false);
                    }
                    
                    // On failure the warning adds sErr to the message text and returns before the
                    // workflow settings below are cleared.
                    if (iRetVal != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Successful)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_656") + sErr,
                      oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Takes Custom back out of workflow mode and drops its reference to the link
                    // rows once the entry has been shown.
                    oCustom.IsForWorkflow = false;
                    oCustom.odsWf = null;
                }
            }
        }
    }
    #endregion

    #region SendButton------------------
    /// <summary>
    /// Checks run in a fixed order: response code, plan dates, extended objects, next-stage choice,
    /// To and Cc users, open comment, open for review, checkout, then custom properties. Any failed
    /// check shows a message and returns with the form still open. The handler then branches on
    /// eSendOption. bToClose is set only by a successful send, approve, bypass, recall or forward;
    /// ActivateDeactivateStage leaves the form open.
    /// </summary>
    private void btnSend_Click(object sender, System.EventArgs e)
		{
            bool bUserValidate = false;
            string sMessageFlag = string.Empty;
            string sMessage = "";
            // Form-level login lists are cleared on every click, so names resolved on an earlier
            // click are not reused when a text box is now empty.
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;

            // The workflow and document helpers are created per click on the shared oTools and are
            // used for validation and the extended-object check.
            cWorkFlow oUpdate = new cWorkFlow(ref oTools);
            DocumentTools oDocTools = new DocumentTools(ref oTools);

            string sExtendedObj = string.Empty;
            int iRetVal = -1;
            bool bToClose = false;
            try
            {
                // The combo's SelectedIndex is used directly as a row index into
                // oDsResponseDetails, so the combo items must be in the same order as that table's
                // rows.
                if (cboResponseCode.Enabled)
                {
                    if (cboResponseCode.SelectedIndex > -1)
                        oDsWSDetails.Tables[0].Rows[0]["RESPONSE_ID"] = oDsResponseDetails.Tables[0].Rows[cboResponseCode.SelectedIndex]["RESPONSE_ID"];
                }
                // A checked planned date is written to every non-CC recipient row (CC_USER=0) as
                // an en-US "dd/MMM/yyyy" string, such as a day 5 in March giving "05/Mar/" plus
                // the year. AcceptChanges then commits the edits to the table.
                if (dtpPlannedFDate.Checked && oDtToUser != null && oDtToUser.Rows.Count > 0)
                {
                    DataRow[] rowArr = oDtToUser.Select("CC_USER=0 ");
                    if (rowArr.Length > 0)
                    {
                        for (int i = 0; i < rowArr.Length; i++)
                        {
                            rowArr[i]["PLAN_DATE"] = Convert.ToDateTime(dtpPlannedFDate.Value.ToString()).ToString("dd/MMM/yyyy", CultureInfo.CreateSpecificCulture("en-US")); ;
                        }
                        oDtToUser.AcceptChanges();
                    }
                }
                else if (oDtToUser != null)
                {
                    // An unchecked date clears PLAN_DATE to DBNull on the same non-CC rows, so a
                    // date set on an earlier click is not kept.
                    DataRow[] rowArr = oDtToUser.Select("CC_USER=0 ");
                    if (rowArr.Length > 0)
                    {
                        for (int i = 0; i < rowArr.Length; i++)
                        {
                            rowArr[i]["PLAN_DATE"] = System.DBNull.Value;
                        }
                        oDtToUser.AcceptChanges();
                    }
                }
                
                
                
                // Only PRT (code 2) and BOM (code 8) are checked. For any other type iRetVal stays
                // -1 and sExtendedObj stays empty, so nothing is thrown below.
                if (sObjectType.ToString() == "PRT")
                {
                    iRetVal = oDocTools.CheckExtendedObjects(2, "Send", iObjectId, ref sExtendedObj);
                }
                else if (sObjectType.ToString() == "BOM")
                {
                    iRetVal = oDocTools.CheckExtendedObjects(8, "Send", iObjectId, ref sExtendedObj);
                }
                // A -1 result with message text aborts the whole send through the catch block,
                // which shows that text.
                if (iRetVal == -1)
                {
                    if (sExtendedObj.Length > 0)
                    {
                        throw new Exception(sExtendedObj);
                    }
                }

                // For Send, ByPass and Recall, when the next-stage table has a CHK_STATE column,
                // at least one row must have CHK_STATE=1. sMessageFlag is still empty here, so
                // only the M_2856 text appears.
                if (eSendOption == cWorkFlow.SendOption.Send ||
                    eSendOption==cWorkFlow.SendOption.ByPass || 
                    eSendOption==cWorkFlow.SendOption.Recall )
                {
                    if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count>0 && oDtDropDownNextsatges.Columns.Contains("CHK_STATE"))
                    {
                        if (oDtDropDownNextsatges.Select("CHK_STATE=1").Length == 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_2856") + sMessageFlag,
                                  oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                if  (txtToUser.Text.Length > 0)
                {
                    // Turns the To text into login names in sToLoginNames. A failed check with an
                    // empty sMessageFlag does not stop the send.
                    bUserValidate = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sMessageFlag);
                    if (!bUserValidate)
                    {
                        if (sMessageFlag.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1627") + sMessageFlag,
                              oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                if (txtCcUser.Text.Length > 0)
                {
                    // Same check for the Cc text. A failure with a message stops the send with the
                    // M_1625 text.
                    bUserValidate = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sMessageFlag);
                    if (!bUserValidate)
                    {
                        if (sMessageFlag.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1625") + sMessageFlag,
                              oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                    // These validators return 1 to pass. Any other value aborts, and their message
                    // is shown only when it is non-empty.
                    if (oUpdate.validateOpenComment(oDsWSDetails, 0, ref sMessageFlag) != 1)
                {
                    if (sMessageFlag.Length > 0)
                        MessageBox.Show(sMessageFlag, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return;

                }
                if (oUpdate.validateOpenforReview(oDsWSDetails, 0, ref sMessageFlag) != 1)
                {
                    if (sMessageFlag.Length > 0)
                        MessageBox.Show(sMessageFlag, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The flag is set just before the checkout check. The finally block resets it to 0
                // on every exit, including early returns and exceptions.
                oTools.iFromSendWindow = 1;
                if (oUpdate.validateCheckOut(oDsWSDetails, 0, ref sMessageFlag) != 1)
                {
                    if (sMessageFlag.Length > 0)
                        MessageBox.Show(sMessageFlag, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;

                }
                    
                // Custom properties are enforced only for Send, Approve and ByPass; Recall and
                // Forward skip this check.
                if (eSendOption == cWorkFlow.SendOption.Send || eSendOption == cWorkFlow.SendOption.Approve || eSendOption == cWorkFlow.SendOption.ByPass)
                {
                    int iRunId = -1;
                    int iStageId = -1;
                    int iObjId = -1;
                    string sObjType = string.Empty;

                    if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                    {
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["RUN_ID"].ToString(), out iRunId);
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageId);
                        Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjId);
                        sObjType = oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
                        // ValidateCustomProperties returns 1 to pass. Any other value triggers
                        // property entry instead of the send.
                        iRetVal = ValidateCustomProperties(iRunId, iStageId, ref sMessageFlag);
                        if (iRetVal != 1)
                        {
                            if (sMessageFlag.Length > 0)
                                MessageBox.Show(sMessageFlag, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            
                            // The workspace row for this object is reloaded into the shared
                            // oDsWSDetails through the TSK or DOC workspace query, so
                            // ShowCustomProps reads fresh data. Other object types keep the
                            // current row.
                            string sWhereClause = " AND OBJECT_ID=" + iObjId.ToString();
                            if (sObjType == "TSK")
                            {
                                cWorkBreakdownStructure oCutWBS = new cWorkBreakdownStructure(ref oTools);
                                if (oCutWBS.GetTaskWorkspace(oTools.LoginName, 0, string.Empty, sWhereClause, ref oDsWSDetails, ref sMessageFlag) !=
                                NucleusEnumerators.ReturnCode_Nucleus.Successful)
                                {
                                    throw new Exception(sMessageFlag);
                                }
                            }
                            else if (sObjType == "DOC")
                            {
                                cDocument oCutDoc = new cDocument(ref oTools);
                                if (oCutDoc.GetDocumentWorkspace(oTools.LoginName, 0, string.Empty, sWhereClause, ref oDsWSDetails, ref sMessageFlag) !=
                                NucleusEnumerators.ReturnCode_Nucleus.Successful)
                                {
                                    throw new Exception(sMessageFlag);
                                }
                            }
                            // The reload may drop RESPONSE_ID, and the response step at the top of
                            // this handler writes that column on the next click, so it is re-added
                            // while the combo is enabled.
                            if (cboResponseCode.Enabled && !oDsWSDetails.Tables[0].Columns.Contains("RESPONSE_ID"))
                                oDsWSDetails.Tables[0].Columns.Add("RESPONSE_ID");
                            // Shows the property entry and returns without sending; the user has
                            // to press Send again, and the checks run again from the start.
                            ShowCustomProps();
                            return;
                        }
                        else
                            sMessageFlag = "";
                    }
                }

                bCanCloseOnFailure = false;
                // The numbered TimeLogging labels mark the start, a failed operation, the closing
                // step and the exception path of this handler.
                TimeLogging("1. Send button Click-Start");
                // Send returns 1 on success. On failure a non-empty sMessageFlag is shown after
                // the M_1623 text; otherwise the generic M_1622 text is shown.
                if (eSendOption == cWorkFlow.SendOption.Send || eSendOption == cWorkFlow.SendOption.Approve)
					{
                   sMessageFlag = string.Empty;
                     
                    if (Send(eWFType, eSendOption, eSendType, ref sMessageFlag) != 1)
					    {
					    	TimeLogging("2. Send button Click-operation Failed");
                        if (sMessageFlag.Length > 0) 
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1623") + sMessageFlag,
                                                oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                            return;
                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1622"),
                              oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                        
                            return;
                        }
                    
					    TimeLogging("3. Send button Click-Form Closing (this.close())");
					    // A successful send stores the operation code and the current and selected
					    // stage ids in form fields, then marks the form to close.
					    iFormOperation = 1;
					    iCurrStageId = iCurrentStageId;
					    iSelStageId = iSelectedStageId;
					    bToClose = true;
                }
                else if (eSendOption == cWorkFlow.SendOption.ByPass || eSendOption == cWorkFlow.SendOption.Recall)
					{
                    sMessageFlag = string.Empty;
                     
					    ArrayList oArrSelStageId = new ArrayList();
					    int iSelArrStageId = -1;
					    int iTempSelectedStageId = -1;
                    if (iSelectedStageId == -1)
                    {
                        // This line reads row 0 without checking the row count, so with no stage
                        // selected oDsNextStages must hold at least one row.
                        int.TryParse(Convert.ToString(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"]), out  iSelArrStageId);
                        sNextStageName = Convert.ToString(oDsNextStages.Tables[0].Rows[0]["STAGE_NAME"]);
                    }
                    else
                    {
                        iSelArrStageId = iSelectedStageId;
                    }
                    if (ByPass(eSendOption, iSelArrStageId, ref sMessageFlag) != 1)
					    {
					    	TimeLogging("2. Send button Click-operation Failed");
                        if (sMessageFlag.Length > 0)
                        {
                            // A checkpoint message ends the click without a message box here. A
                            // message containing "Failed" is shown as it is, and any other message
                            // gets the M_1623 text in front; the catch block applies the same
                            // rule.
                            if (sMessageFlag.Contains("All checkpoints are not yet completed."))
                            {
                                return;
                            }
                            else if(!sMessageFlag.Contains("Failed"))
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_1623") + sMessageFlag,
                                              oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                            else
                                MessageBox.Show(sMessageFlag,
                                              oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                            return;
                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1622"),
                                  oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                        return;
                    }
                    // The bypassed stage is recorded first, so the activation loop below skips a
                    // later row with the same id.
                    oArrSelStageId.Add(iSelArrStageId);

                    TimeLogging("3. Send button Click-Form Closing (this.close())");
                    iFormOperation = 1;
                    iCurrStageId = iCurrentStageId;
                    iSelStageId = iSelArrStageId;
                    if (iSelectedStageId == -1)
                    {
                        // With no stage selected, every remaining next-stage row from index 1 on
                        // is activated in turn, skipping ids already handled. For example, stages
                        // 21, 22, 21 bypass to 21, activate 22 and skip the last row.
                        for (int i = 1; i < oDsNextStages.Tables[0].Rows.Count; i++)
                        {
                            // vSelectedStageId is a form field that is overwritten for each row.
                            // After the loop it holds the id from the last row.
                            int.TryParse(Convert.ToString(oDsNextStages.Tables[0].Rows[i]["STAGE_ID"]), out vSelectedStageId);
                            //For avoiding the duplicates like , Send and Forward user got the same stage to activate, we are restricting the duplicates.
                            if (!oArrSelStageId.Contains(vSelectedStageId))
                            {
                                sNextStageName = Convert.ToString(oDsNextStages.Tables[0].Rows[i]["STAGE_NAME"]);

                                sMessageFlag = string.Empty;
                                // A failed activation ends the loop and returns with bToClose
                                // false. The bypass has already succeeded and iFormOperation is
                                // already 1, but the form stays open.
                                if (ActivateDeactivate(vSelectedStageId, true, ref sMessageFlag) != 1)
                                {
                                    TimeLogging("2. Send button Click-operation Failed");
                                    if (sMessageFlag.Length > 0)
                                    {
                                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1626") + sMessageFlag,
                                                      oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    else
                                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1622"),
                                            oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                else
                                    oArrSelStageId.Add(vSelectedStageId);
                            }
                        }
                    }
                    // The form closes only if iFormOperation is still 1 after the activation loop.
                    if (iFormOperation == 1)
                    {
                        bToClose = true;
                    }
                }
					else if (eSendOption == cWorkFlow.SendOption.Forward)
					{
                    sMessageFlag = string.Empty;
                     
                    // Forward returns 1 on success. Even then sMessageFlag may carry a note, which
                    // is shown as information before the form closes.
                    if (Forward(eSendOption, eWFType, ref sMessageFlag) != 1)
					    {
					    	TimeLogging("2. Send button Click-operation Failed");
                        if (sMessageFlag.Length > 0) 
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1626") + sMessageFlag,
                                            oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1622"),
                                  oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                        return;
                    }

                    
					    TimeLogging("3. Send button Click-Form Closing (this.close())");
                    if (sMessageFlag.Length > 0)
                        MessageBox.Show(sMessageFlag,
                                            oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					    iFormOperation = 1;
					    iCurrStageId = iCurrentStageId;
					    iSelStageId = iSelectedStageId;
					    bToClose = true;
                }
                else if (eSendOption == cWorkFlow.SendOption.ActivateDeactivateStage)
                    {
                    sMessageFlag = string.Empty;
                     
                    // Activates or deactivates the stage held in vSelectedStageId. On success the
                    // stage ids are recorded, but bToClose stays false, so the form stays open.
                    if (ActivateDeactivate(vSelectedStageId, false, ref sMessageFlag) != 1)
					    {
					    	TimeLogging("2. Send button Click-operation Failed");
                        if (sMessageFlag.Length > 0) 
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1626") + sMessageFlag,
                                            oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1622"),
                                  oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                        return;
                    }
					iCurrStageId = iCurrentStageId;
					    iSelStageId = iSelectedStageId;
                }

                // The mail is sent for tasks and documents only when iEnableOutlook is 1. It runs
                // after any successful operation, because every failure path has already returned.
                if (sObjectType == "TSK" || sObjectType == "DOC")
                {
                    if (iEnableOutlook == 1)
                        SendOutlookMail(); 
                }
                // Closing comes last so the Outlook mail step has finished before the form goes
                // away.
                if (bToClose)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
				// Catches the exceptions raised by ShowCustomProps, the extended-object check and
				// the workspace reloads. Text containing "Failed" is shown bare, other text gets
				// the M_1623 prefix, and an empty message falls back to M_1457.
				TimeLogging("4. Send button Click-Exception");
                if (ex.Message.Length > 0)
                {
                    if (!ex.Message.Contains("Failed"))
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1623") + ex.Message,
                      oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        MessageBox.Show(ex.Message,
                     oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"),
                      oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }                

                // Logging has its own empty catch, so an error while writing the log cannot escape
                // the click handler after the message has been shown.
                try
                {
                oTools.ErrorLog(ex.ToString() , ex.Message , "btnSend_Click" , this.Name, "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
                // Always clears the send-window flag set before the checkout check, whether the
                // handler returned, closed or threw.
                oTools.iFromSendWindow = 0;
            }
		}
        #endregion

    }
}
