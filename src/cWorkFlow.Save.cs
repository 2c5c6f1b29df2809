/*
 * Saves a workflow drawn on a flow canvas to the database, both as a new record and as an edit of
 * an existing one. Save first checks its inputs and compares the stage and link rows with the
 * canvas. It then checks edit rights and runs isWFacceptable, and builds one batch of SQL: a
 * WF_MST statement followed by per-row stage and link statements made by SqlTools.MakeSql.
 * Admin-group users also send each changed stage's access settings to the Nucleus security
 * service. Finally it removes the old file and updates row statuses, the caller's id and the
 * canvas tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using FileManager;
using Shared;
using Lassalle.Flow;
using DevExpress.XtraTreeList;
using Nucleus_GateWay;
using WSecurity;
using System.Linq;



namespace Workflow
{
    public partial class cWorkFlow
    {
        #region Workflow-Setup
        /// <summary>
        /// Returns 1 on success and -1 on any failure, with rsErr holding the message. On success
        /// riWfId holds the saved workflow id, which is newly allocated when 0 was passed in. The
        /// stage and link datasets are filtered, re-keyed and updated in place through their refs.
        /// </summary>
        public Int32 Save(Int32 iFrom, ref Int32 riWfId, string sWfName, Int32 iZoomPixcel, ref DataSet roDsStages, ref DataSet roDsLinks, string sFilePath, Int32 iNextObjId, ref string rsErr)
        {
            // Starts at 1 and is overwritten by every later step; each failure path jumps to
            // finish, which turns any value other than 1 into -1.
            Int32 iReturn = 1;

            Int32 iNextId = 0;
            Int32 iDocId = 0;
            Int32 iiRow = 0;
            Int32 iFile = 0;
            Int32 iOldFileId = 0;

            string strSqlCommand = string.Empty;

            // Used only at the end, to remove the file that was attached to the workflow before an
            // edit.
            Utilities.DocumentTools docTool = new Utilities.DocumentTools(ref oTools);
            DataSet dsTemp = new DataSet();
            DataSet dsFile = new DataSet();
            DataSet dsFolders = new DataSet();

            string[] asSqlCommand = null;
            string[] asPrimaryKeys = null;

            // Key names, key types and key values shared by both MakeSql calls; index 0 is always
            // WF_ID, and index 1 is switched from STAGE_ID to LINK_ID between the calls.
            string[] sKeys = new string[2];
            string[] sDataTypes = new string[2];
            string[] sValues = new string[2];
            string[] sWhere = new string[1];
            sWhere[0] = "-999";

            // A zoom below 1 is stored as 100, so 0 or -5 is saved as 100.
            if (iZoomPixcel < 1)
                iZoomPixcel = 100;
            //100 percent --> Default

            if (afWorkFlow == null)
            {
                // The checks form one else-if chain, so only the first failing input is reported,
                // and nothing is written to the database.
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7429"), 2222011, true);
                iReturn = -1;
            }
            else if (oTools == null)
            {
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7452"), 2222012, true);
                iReturn = -1;
            }
            else if (riWfId < 0)
            {
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7416"), 2222013, true);
                iReturn = -1;
            }
            else if (iNextObjId < 2)
            {
                // iNextObjId must be at least 2, so 0 and 1 are rejected here.
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7153"), 2222014, true);
                iReturn = -1;
            }
            else if (String.IsNullOrEmpty(sWfName))
            {
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7432"), 2222015, true);
                iReturn = -1;
            }
            else if (String.IsNullOrEmpty(sFilePath))
            {
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7445"), 2222016, true);
                iReturn = -1;
            }
            else
            {
                //Check the count of input and workflow
                if (roDsStages != null && roDsStages.Tables.Count > 0)
                {
                    // Deleted stages are hidden before counting, so the count of remaining stages
                    // must equal the number of nodes on the canvas, or the save stops.
                    roDsStages.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                    if (roDsStages.Tables[0].DefaultView.Count != afWorkFlow.Nodes.Count)
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6555"), 2222017, true);
                        iReturn = -1;
                        goto finish;
                    }
                }
                if (roDsLinks != null && roDsLinks.Tables.Count > 0)
                {
                    roDsLinks.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                    // For example, a canvas with 4 nodes and 3 links has 7 items, so exactly 3
                    // non-deleted link rows are expected.
                    if (roDsLinks.Tables[0].DefaultView.Count != afWorkFlow.Items.Count - afWorkFlow.Nodes.Count) //Decrease by number of stages
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6554"), 2222018, true);
                        iReturn = -1;
                        goto finish;
                    }
                }

                //Check whether the object has Security Access
                try
                {
                    // The same edit-right check runs for create and edit; only strSqlCommand
                    // differs, and it is passed to isWFacceptable as the mode.
                    bool bAllowedToCheckInOut = false;

                    //Check whether the Access has been given to CheckInout Operation
                    if (riWfId == 0)
                    {
                        WSecurity.CSecurity aoSecurity = new WSecurity.CSecurity(ref oTools);
                        bAllowedToCheckInOut = aoSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.nucleusWorkflow, -1, oTools.LoginName, CSecurity.SecurityAccess.edit, ref rsErr);
                        strSqlCommand = "CREATE";
                    }
                    else
                    {
                        WSecurity.CSecurity aoSecurity = new WSecurity.CSecurity(ref oTools);
                        bAllowedToCheckInOut = aoSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.nucleusWorkflow, -1, oTools.LoginName, CSecurity.SecurityAccess.edit, ref rsErr);
                        strSqlCommand = "EDIT";
                    }

                    // Convert.ToInt32 turns true into 1, so any refusal ends the save with
                    // whatever message SM_CheckSecurity left in rsErr.
                    if (Convert.ToInt32(bAllowedToCheckInOut) != 1)
                    {
                        iReturn = -1;
                        goto finish;
                    }

                    //Check for valid workflow
                    iReturn = isWFacceptable(iFrom, iNextId, ref roDsStages, ref roDsLinks, strSqlCommand, ref rsErr);

                    if (iReturn != 1)
                        goto finish;

                    // AcceptChanges resets each DataRow's state, so the later steps choose rows by
                    // the ROW_STATUS column and not by RowState.
                    roDsStages.AcceptChanges();
                    roDsLinks.AcceptChanges();
                }
                catch (Exception ex)
                {
                    iReturn = -1;
                    rsErr = ex.Message;

                    try
                    {
                        // Logging is wrapped in its own try so that a failure to log cannot hide
                        // the original error message.
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch
                    {
                    }

                    goto finish;
                }

                if (iReturn != 1)
                    goto finish;

                try
                {
                    if (roDsStages != null && roDsStages.Tables.Count > 0)
                    {
                        // Sets the tables' primary keys to (WF_ID, STAGE_ID) and (WF_ID, LINK_ID);
                        // if two rows already share a pair, setting the key throws and the outer
                        // catch fails the save.
                        roDsStages.Tables[0].PrimaryKey = new DataColumn[] { roDsStages.Tables[0].Columns["WF_ID"], roDsStages.Tables[0].Columns["STAGE_ID"] };
                        // Rows with status 'O' are excluded only to size the statement arrays; the
                        // filters are cleared again before MakeSql sees the tables.
                        roDsStages.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

                        roDsLinks.Tables[0].PrimaryKey = new DataColumn[] { roDsLinks.Tables[0].Columns["WF_ID"], roDsLinks.Tables[0].Columns["LINK_ID"] };
                        roDsLinks.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

                        // Slot 0 holds the WF_MST statement and the detail statements start at
                        // slot 1. For example, 3 counted stages and 2 counted links give 7 slots,
                        // of which 6 can be used.
                        asSqlCommand = new string[roDsStages.Tables[0].DefaultView.Count + roDsLinks.Tables[0].DefaultView.Count + 2];
                        asPrimaryKeys = new string[roDsStages.Tables[0].DefaultView.Count + roDsLinks.Tables[0].DefaultView.Count + 2];
                        roDsStages.Tables[0].DefaultView.RowFilter = "";
                        roDsLinks.Tables[0].DefaultView.RowFilter = "";
                        // The row counter is passed by ref to both MakeSql calls, so the link pass
                        // starts from the position the stage pass leaves it at.
                        iiRow = 1;
                        strSqlCommand = "WF_STAGE_DET";
                        sKeys[0] = "WF_ID";
                        sKeys[1] = "STAGE_ID";
                        sDataTypes[0] = "System.Int32";
                        sDataTypes[1] = "System.Int32";

                        // Create path: a new WF_ID is allocated, then a file id for sFilePath, and
                        // both go into the WF_MST insert.
                        if (riWfId == 0)
                        {
                            iReturn = GetNextId("WF_ID", ref iDocId, ref rsErr);

                            if (iReturn != 1)
                            {
                                // Whatever non-1 value the helper returned is turned into -1.
                                iReturn = -1;
                                goto finish;
                            }
                            iReturn = GetWFFileID(ref iFile, iDocId, sFilePath, ref rsErr);
                            if (iReturn != 1)
                            {
                                iReturn = -1;
                                goto finish;
                            }
                            sValues[0] = iDocId.ToString();

                            // Single quotes in the name and login are doubled, so "Bob's flow" is
                            // sent as N'Bob''s flow'. The new record has STATUS 0 and no lock.
                            asSqlCommand[0] = "insert into WF_MST( WF_ID, WF_NAME , SERVER_ID, STATUS , ZOOM_PIXEL , FILE_ID , NEXT_OBJ_ID, LAST_EDITED_BY , LAST_EDITED_ON , LOCKED_BY , LOCKED_ON ) VALUES" +
                                             "(" + iDocId + ",N'" + sWfName.Replace("'", "''") + "'," + oTools.ServerID.ToString().Trim() + ",0," + iZoomPixcel + "," + iFile.ToString() + "," + iNextObjId.ToString().Trim() + ",N'" +
                                              oTools.LoginName.ToString().Replace("'", "''") + "', N'" + GetDate() + "', NULL, NULL)";
                        }
                        // Edit path: the current FILE_ID is read first so the old file can be
                        // removed once the new one is saved.
                        if (riWfId > 0)
                        {
                            asSqlCommand[0] = "*, Select FILE_ID from WF_MST where WF_ID = " + riWfId.ToString();
                            iReturn = oTools.GetData(oTools.Native, asSqlCommand, ref dsTemp, ref rsErr);

                            if (iReturn != 1)
                                goto finish;

                            // Exactly one WF_MST row must match; zero or several rows stop the
                            // save with message M_7413.
                            if (dsTemp != null && dsTemp.Tables.Count >= 1 && dsTemp.Tables[0].Rows.Count == 1)
                                iOldFileId = Convert.ToInt32(dsTemp.Tables[0].Rows[0]["FILE_ID"].ToString().Trim());
                            else
                            {
                                iReturn = -1;
                                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7413"), 2222019, true);
                                goto finish;
                            }

                            iReturn = GetWFFileID(ref iFile, riWfId, sFilePath, ref rsErr);

                            if (iReturn != 1)
                            {
                                iReturn = -1;
                                goto finish;
                            }

                            sValues[0] = riWfId.ToString();
                            // The update writes the new name, file id, object counter and zoom,
                            // and clears LOCKED_BY and LOCKED_ON.
                            asSqlCommand[0] = "update WF_MST set WF_NAME = N'" + sWfName.Replace("'", "''") + "', NEXT_OBJ_ID = " + iNextObjId.ToString().Trim() + ", FILE_ID = " +
                                            iFile.ToString().Trim() + ", LAST_EDITED_BY = N'" + oTools.LoginName.ToString().Replace("'", "''") + "', LAST_EDITED_ON =  N'" +
                                            GetDate() + "', LOCKED_BY = NULL, LOCKED_ON = NULL,  ZOOM_PIXEL = " + iZoomPixcel +
                                            " where WF_ID = " + riWfId.ToString();
                        }
                        sValues[1] = "";

                        DataSet dsTemp1 = null;
                        DataSet dsTemp2 = null;

                        dsTemp1 = new DataSet();
                        dsTemp2 = new DataSet();
                        // Two copies keep the caller's stage table intact. dsTemp1 drops the
                        // *_MANDATORY columns and feeds the security step. dsTemp2 drops the
                        // access columns and feeds the WF_STAGE_DET statements.
                        dsTemp1 = roDsStages.Copy();
                        dsTemp2 = roDsStages.Copy();

                        if (dsTemp1 != null && dsTemp1.Tables.Count > 0)
                        {
                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_SPECTER_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_SPECTER_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_COMMENT_MARKUP_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_COMMENT_MARKUP_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_ATTACHMENT_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_ATTACHMENT_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_REFER_DOCUMENT_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_REFER_DOCUMENT_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_SQUADCHECK_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_SQUADCHECK_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_CLIENT_COMMENTS_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_CLIENT_COMMENTS_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_LINK_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_LINK_MANDATORY");
                            }

                            if (dsTemp1.Tables[0].Columns.Contains("USER_ACCESS_REFER_MANDATORY"))
                            {
                                dsTemp1.Tables[0].Columns.Remove("USER_ACCESS_REFER_MANDATORY");
                            }
                            // Each column is removed only if present, so a stage table lacking any
                            // of them still passes through.
                            dsTemp1.AcceptChanges();
                        }

                        if (dsTemp2 != null && dsTemp2.Tables.Count > 0)
                        {
                            if (dsTemp2.Tables[0].Columns.Contains("USR_ACCESS"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USR_ACCESS");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_SPECTER"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_SPECTER");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_COMMENT_MARKUP"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_COMMENT_MARKUP");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_ATTACHMENT"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_ATTACHMENT");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_SQUADCHECK"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_SQUADCHECK");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_VIEW_DOC"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_VIEW_DOC");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_CHECKIN_CHECKOUT"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_CHECKIN_CHECKOUT");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_CLIENT_COMMENTS"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_CLIENT_COMMENTS");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_LINK"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_LINK");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_REFER"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_REFER");
                            }

                            if (dsTemp2.Tables[0].Columns.Contains("USER_ACCESS_REFER_DOCUMENT"))
                            {
                                dsTemp2.Tables[0].Columns.Remove("USER_ACCESS_REFER_DOCUMENT");
                            }
                            dsTemp2.AcceptChanges();
                        }

                        // Stage statements come from dsTemp2, so the access-setting columns
                        // removed above never reach WF_STAGE_DET.
                        iReturn = SqlTools.MakeSql(dsTemp2.Tables[0], strSqlCommand, ref asSqlCommand, ref iiRow, sKeys, sDataTypes, sValues, sWhere, ref rsErr);

                        if (iReturn != 1)
                            goto finish;

                        strSqlCommand = "WF_LINK_DET";
                        sKeys[1] = "LINK_ID";
                        // Link rows are used as they are, with the same WF_ID key and the second
                        // key switched to LINK_ID; both keys stay typed as System.Int32.
                        iReturn = SqlTools.MakeSql(roDsLinks.Tables[0], strSqlCommand, ref asSqlCommand, ref iiRow, sKeys, sDataTypes, sValues, sWhere, ref rsErr);

                        if (iReturn != 1)
                            goto finish;

                        // The master statement and all detail statements go to the database in one
                        // call, with the WF_MST statement first at index 0.
                        iReturn = oTools.ExecuteSQL(oTools.Native, asSqlCommand, ref asPrimaryKeys, ref rsErr);

                        if (iReturn != 1)
                            goto finish;

                        #region Nucleus Changes
                        Nucleus_GateWay.cSecurity aoNucleusSecurity = new Nucleus_GateWay.cSecurity(ref oTools);
                        DataSet nucleusSecurity = null;
                        DataRow nucleusSecurityRow = null;
                        // lnReturn is compared once the security step has run or been skipped.
                        NucleusEnumerators.ReturnCode_Nucleus lnReturn = NucleusEnumerators.ReturnCode_Nucleus.Success;
                        int lnProcessId = 0;
                        string securityName = String.Empty;

                        int lnEnums = 0;
                        int lnObjTypeID = 0;

                        // Only admin-group users write stage access settings. For others this
                        // whole block is skipped and lnReturn keeps its initial value.
                        if (oTools.bAdminGroupUser)
                        {
                            // A failure to fetch the security schema only shows a message box;
                            // nucleusSecurity then stays null and the loop below is skipped.
                            if (Convert.ToInt32(aoNucleusSecurity.GetSchemaManageSecurity(Convert.ToInt32(NucleusEnumerators.Nucleus_Enum_ManageSecurity.WriteWFSecurity), ref nucleusSecurity, ref rsErr)) == -1)
                            {
                                MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            // Only stages marked 'U' or 'A' get their access settings sent.
                            DataRow[] stagesArray = dsTemp1.Tables[0].Select("ROW_STATUS = 'U' OR ROW_STATUS = 'A'");
                            if (nucleusSecurity != null && stagesArray != null && stagesArray.Length > 0)
                            {
                                // Each selected stage gets one INPUT_MAIN row numbered 1, 2, 3 and
                                // so on, and its INPUT_SECURITY_DETAILS rows carry the same
                                // PROCESS_ID.
                                for (int i = 0; i < stagesArray.Length; i++)
                                {
                                    nucleusSecurityRow = nucleusSecurity.Tables["INPUT_MAIN"].NewRow();
                                    lnProcessId++;
                                    nucleusSecurityRow["PROCESS_ID"] = lnProcessId;
                                    if(stagesArray[i]["ROW_STATUS"].ToString() == "A")
                                    {
                                        // Rows marked 'A' take their workflow id from sValues[0],
                                        // which holds the id allocated above on create, or riWfId
                                        // on edit.
                                        nucleusSecurityRow["WF_ID"] = sValues[0];
                                    }
                                    else {
                                        nucleusSecurityRow["WF_ID"] = stagesArray[i]["WF_ID"];
                                    }
                                    nucleusSecurityRow["STAGE_ID"] = stagesArray[i]["STAGE_ID"];
                                    nucleusSecurityRow["TEAM_TEMPLATE"] = 0;
                                    nucleusSecurity.Tables["INPUT_MAIN"].Rows.Add(nucleusSecurityRow);
                                    for (int k = 0; k < dsTemp1.Tables[0].Columns.Count; k++)
                                    {
                                        securityName = dsTemp1.Tables[0].Columns[k].ColumnName;
                                        #region Check Security Assignment
                                        // Every column not in this list is treated as a possible
                                        // security field, so a new stage column that is not a
                                        // security setting must be added here.
                                        if (securityName != "LOGIN_NAME" && securityName != "LAST_EDITED_BY" && securityName != "LAST_EDITED_ON" && securityName != "WF_ID" &&
                                            securityName != "STAGE_ID" && securityName != "IS_COND" && securityName != "APPROVAL_OF_STAGE" && securityName != "SINGLE_STAGE_CLOSE" &&
                                            securityName != "APPROVAL_OF_PARALLEL_STAGES" && securityName != "ACCEPTED" && securityName != "REJECTED" && securityName != "MOREINFO" &&
                                            securityName != "TIME_ALLOT" && securityName != "PERCENT_COMP" && securityName != "DEF_MAIL_INTIMATE" && securityName != "STAGE_TYPE" &&
                                            securityName != "TRANSMITTAL_NEEDED" && securityName != "ROW_STATUS" && securityName != "RECEIPT_STAGE")
                                        {
                                            lnEnums = -1;

                                            // The object type depends on the column. USR_ACCESS
                                            // maps to user-specific access, USER_ACCESS_LINK and
                                            // USER_ACCESS_REFER to the document object, and any
                                            // other column to the general module.
                                            if (securityName == "USR_ACCESS")
                                            {
                                                lnObjTypeID = (int)NucleusEnumerators.Nucleus_Objects.nucleusUserSpecificAccess;
                                            }
                                            else if (securityName == "USER_ACCESS_LINK" || securityName == "USER_ACCESS_REFER")
                                            {
                                                lnObjTypeID = (int)NucleusGateWayEnum.Nucleus_Objects.DocumentObject;
                                            }
                                            else
                                            {
                                                lnObjTypeID = (int)NucleusEnumerators.Nucleus_Objects.General_Module;
                                            }

                                            lnEnums = aoNucleusSecurity.GetSecurityAccessFieldID((int)NucleusEnumerators.Nucleus_Enum_ManageSecurity.WriteWFSecurity, lnObjTypeID, securityName);
                                            #endregion

                                            // A result of -1 means the column has no security
                                            // field id for this object type, so no detail row is
                                            // added for it.
                                            if(lnEnums != -1)
                                            {
                                                #region Assign Security
                                                nucleusSecurityRow = nucleusSecurity.Tables["INPUT_SECURITY_DETAILS"].NewRow();
                                                nucleusSecurityRow["PROCESS_ID"] = lnProcessId;
                                                nucleusSecurityRow["SECURITY_ID"] = lnEnums;
                                                nucleusSecurityRow["OBJECT_TYPE"] = lnObjTypeID;
                                                nucleusSecurityRow["VALUE"] = stagesArray[i][securityName];
                                                nucleusSecurity.Tables["INPUT_SECURITY_DETAILS"].Rows.Add(nucleusSecurityRow);
                                                #endregion
                                            }
                                        }
                                    }
                                }

                                // The security service is called only when at least one stage was
                                // selected, using all collected main and detail rows in one
                                // dataset.
                                lnReturn = aoNucleusSecurity.ManageSecurity((int)NucleusEnumerators.Nucleus_Enum_ManageSecurity.WriteWFSecurity, ref nucleusSecurity, ref rsErr);
                            }
                        }
                        #endregion

                        // From here iDocId holds the saved workflow's id on both paths.
                        if (riWfId != 0)
                            iDocId = riWfId;

                        //Delete old file
                        if (riWfId > 0)
                            iReturn = docTool.Remove_File(iOldFileId, ref rsErr);

                        // A failed write of the stage access rights fails the save; the rows and
                        // the id below are still brought up to date, as the statements have run.
                        if (lnReturn != NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                            iReturn = -1;

                        // SetRowStatus runs before riWfId is overwritten, so it receives the id
                        // the caller passed, which is 0 on create, together with the saved id.
                        SetRowStatus(ref roDsStages, ref riWfId, iDocId, "WF_ID");
                        SetRowStatus(ref roDsLinks, ref riWfId, iDocId, "WF_ID");

                        riWfId = iDocId;
                        // The canvas keeps the saved id as a trimmed string in its Tag.
                        afWorkFlow.Tag = riWfId.ToString().Trim();
                    }
                }
                catch (Exception ex)
                {
                    iReturn = -1;
                    rsErr = ex.Message;

                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch
                    {
                    }

                    // An exception here can arrive after the SQL batch has already been executed.
                    goto finish;
                }

                if (iReturn != 1)
                    goto finish;
            }

            // Every failure path lands here, so callers only ever see 1 or -1.
            finish:
            if (iReturn != 1)
                return -1;
            else
                return iReturn;
        }

        #endregion

    }
}
