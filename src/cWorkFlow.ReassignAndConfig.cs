/*
 * Opens the reassign-resources dialog for a BOM, change note, change request, document,
 * manufacturer part, part or task, and reads workflow routing, stage and stored-procedure
 * configuration rows for other screens. ShowReassignResources first checks one security right for
 * the login, then uses HasWorkFlowIsGuidedWorkflow to pick a path: the modal frmReassignResource
 * form, ReassignUserFromExplorer, or an error message. The query methods build SQL strings, run
 * them through oTools.GetData, and return 1 for success or -1 for failure (GetWorkFlowDetails also
 * uses 0), with the error text passed back by reference. Most query methods end at a shared label
 * that calls oTools.Msg() and resets the cursor on every outcome.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Lassalle.Flow;
using Shared;
using Nucleus_GateWay;


namespace Workflow
{
    /// <summary>
    /// This class contains all the Work Flow (Workflow) methods
    /// </summary>
    public partial class cWorkFlow
    {
        //CALLED FROM WEXPLORER TO SHOW FRMREASSIGN RESOURCE
        /// <summary>
        /// To show frm Reassign Resource called from explorer 
        /// </summary>
        /// <param name="sLoginName">Login Name</param>
        /// <param name="viObjectID">Object Id</param>
        /// <param name="iGenealogyId">Genealogy Id</param>
        /// <param name="eObjectType">Object Type</param>
        /// <param name="rsErr">Error</param>
        /// <returns> 1>Success, -1 >Failure</returns>
        public int ShowReassignResources(string sLoginName, int viObjectID, int iGenealogyId, Enumerators.ObjectType eObjectType, ref string rsErr)
        {
            // Several locals (the form, the security helper, the access rights) are set up before
            // the try block so that the finally block and the L0 exit can see them.
            Enumerators.Workflow_operation eWorkFlowOperation = new Enumerators.Workflow_operation();
            string sObjectType = string.Empty;
            frmReassignResource oForm = null;
            cWorkFlow oWorkFlow = null;
            string sSecErr = string.Empty;
            NucleusEnumerators.Nucleus_Objects eType = new NucleusEnumerators.Nucleus_Objects();
            bool bIsGuidedWorkflow = false;
            bool bHasWorkFlow = false;
            bool bHavingError = false;
            // Starts at -1, so any path that reaches L0 without setting it reports failure.
            int iRetVal = -1;
            DataSet ds;
            cSecurity oSecurity = new cSecurity(ref oTools);
            NucleusEnumerators.ReturnCode_Nucleus eSecreturnCode = (NucleusEnumerators.ReturnCode_Nucleus)(-1);
            NucleusEnumerators.SecurityAccess eAccessRights = new NucleusEnumerators.SecurityAccess();
            // HasWorkFlowIsGuidedWorkflow fills this flag; a value of 1 later sends the call down
            // the same branch as "no workflow".
            int iReturn = -1;
            try
            {
                // Each case sets the type code used by later queries and the form, sets the
                // Nucleus object kind, and checks one right for oTools.LoginName. The call stops
                // only when CheckSecurity returns Fail and also gives a message; a Fail with an
                // empty message goes on to the workflow checks.
                switch (eObjectType)
                {
                    case Enumerators.ObjectType.BOM:
                        sObjectType = "BOM";
                        eType = NucleusEnumerators.Nucleus_Objects.ProductStructure;
                        sSecErr = string.Empty;
                        // For a BOM the right checked is Assign_Substitute_Parts, not a reassign
                        // right. sSecErr is cleared only in this case before the check.
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.ProductStructure.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.ProductStructure,
                            NucleusEnumerators.ProductStructure.Security.Assign_Substitute_Parts, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    // Change notes and change requests are gated by their Edit right.
                    case Enumerators.ObjectType.DCN: //FOR DCN
                        sObjectType = "DCN";
                        eType = NucleusEnumerators.Nucleus_Objects.ChangeNote;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.ChangeNote.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.ChangeNote,
                            NucleusEnumerators.ChangeNote.Security.Edit, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    case Enumerators.ObjectType.DCR: //FOR DCR
                        sObjectType = "DCR";
                        eType = NucleusEnumerators.Nucleus_Objects.ChangeRequest;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.ChangeRequest.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.ChangeRequest,
                            NucleusEnumerators.ChangeRequest.Security.Edit, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    case Enumerators.ObjectType.DOC: //FOR DOCUMENT
                        sObjectType = "DOC";
                        eType = NucleusEnumerators.Nucleus_Objects.Document;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.Document,
                            NucleusEnumerators.Document.Security.Reassign_Resources, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    // Manufacturer parts are checked for the part right to reassign resources.
                    case Enumerators.ObjectType.MOM: //FOR MOM 
                        sObjectType = "MOM";
                        eType = NucleusEnumerators.Nucleus_Objects.ManufacturerPart;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.Part.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.ManufacturerPart,
                            NucleusEnumerators.Part.Security.Reassign_Resources, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    // Parts and manufacturer parts (above) use the same Part.Security enumeration
                    // and the same Reassign_Resources right; only the Nucleus object kind differs.
                    case Enumerators.ObjectType.PRT: //FOR PART
                        sObjectType = "PRT";
                        eType = NucleusEnumerators.Nucleus_Objects.Part;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.Part.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.Part,
                            NucleusEnumerators.Part.Security.Reassign_Resources, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    case Enumerators.ObjectType.TSK: //FOR TASK
                        sObjectType = "TSK";
                        eType = NucleusEnumerators.Nucleus_Objects.Task;
                        eSecreturnCode = oSecurity.CheckSecurity<NucleusEnumerators.Task.Security>(viObjectID,
                            NucleusEnumerators.Nucleus_Objects.Task,
                            NucleusEnumerators.Task.Security.Reassign_Resources, oTools.LoginName, ref eAccessRights, ref sSecErr);
                        if (eSecreturnCode == NucleusEnumerators.ReturnCode_Nucleus.Fail)
                        {
                            if (sSecErr.Length > 0)
                            {
                                rsErr = sSecErr;
                                iRetVal = -1;
                                goto L0;
                            }
                        }
                        break;
                    // Any object type without a case is refused with message M_7363, and no
                    // workflow lookup is made.
                    default:
                        iRetVal = -1;

                        rsErr = WMsg.MsgManager.GetMessage("M_7363");
                        goto L0;
                }

                // Stays empty unless a document is redirected to its task below; the form title is
                // replaced only when this holds text.
                string sCaption = string.Empty;
                // Fills bHasWorkFlow, bIsGuidedWorkflow and iReturn for the object. The value
                // stored in iRetVal here is never returned, because every later path sets its own
                // result or returns directly.
                iRetVal = HasWorkFlowIsGuidedWorkflow(viObjectID, sObjectType, ref bHasWorkFlow, ref bIsGuidedWorkflow, ref iReturn, ref sSecErr);

                // A document with no workflow of its own may sit under a WBS task. Get_Task_ID
                // finds that task; a result below 1 ends the call with -1. For example, document
                // 500 with no workflow under task 42, where task 42 has a guided workflow,
                // continues as task 42 with the caption from M_537.
                if (bHasWorkFlow == false && eObjectType == Enumerators.ObjectType.DOC)
                {
                    int iTaskId = -1;
                    Utilities.WBSPublicTools oWbsTools = new Utilities.WBSPublicTools(ref oTools);
                    if (oWbsTools.Get_Task_ID(viObjectID, NucleusEnumerators.Nucleus_Objects.Document, ref iTaskId, ref sSecErr) < 1)
                    {
                        rsErr = sSecErr;
                        return -1;
                    }
                    if (iTaskId > 0)
                    {
                        // Overwrites both flags with the task's values even when no switch
                        // happens, so later checks see the task's workflow state and still use the
                        // document's ID and type. An error is returned only when the call is not 1
                        // and a message was given.
                        if (HasWorkFlowIsGuidedWorkflow(iTaskId, "TSK", ref bHasWorkFlow, ref bIsGuidedWorkflow, ref iReturn, ref sSecErr) != 1 && sSecErr.Length > 0)
                        {
                            rsErr = sSecErr;
                            return -1;
                        }
                        if ((bHasWorkFlow == true) & (bIsGuidedWorkflow == true))
                        {
                            viObjectID = iTaskId;
                            eObjectType = Enumerators.ObjectType.TSK;
                            sObjectType = "TSK";
                            eType = NucleusEnumerators.Nucleus_Objects.Task;
                            sCaption = WMsg.MsgManager.GetCaptions("M_537");
                        }
                    }
                }
                // An unguided workflow is accepted only for tasks and documents; any other type
                // gets message M_4591.
                if (bHasWorkFlow == true && bIsGuidedWorkflow == false)
                {
                    if (eObjectType != Enumerators.ObjectType.TSK)
                    {
                        if (eObjectType != Enumerators.ObjectType.DOC)
                        {
                            iRetVal = -1;
                            rsErr = WMsg.MsgManager.GetMessage("M_4591");
                            goto L0;
                        }
                    }
                }

                // With no workflow (or iReturn 1), only a task can continue, by reassigning the
                // one linked document that has an open workflow run. Every other type ends with
                // message M_4048.
                if (bHasWorkFlow == false || iReturn == 1)
                {
                    if (eObjectType == Enumerators.ObjectType.TSK)
                    {
                        ds = new DataSet();
                        int iDocId = -1;
                        string[] sSql = new string[1];
                        int iRet = -1;
                        DataSet oDs = new DataSet();
                        // Looks for distinct team/document pairs among objects linked to this task
                        // (OBJECT_TYPE = 0, LINK_TYPE = 0) whose workflow run has STATUS = 0.
                        // Because WF_TEAM_ID is part of the DISTINCT, one document in two teams
                        // gives two rows.
                        sSql[0] = "*, SELECT DISTINCT WF_TEAM_ID,WBSO.OBJECT_ID " +
                            " FROM WBS_OBJECTS WBSO " +
                            " INNER JOIN WF_RUN ON WF_RUN.OBJECT_ID=WBSO.OBJECT_ID  WHERE WBSO.TASK_ID = " + viObjectID +
                            " AND WBSO.OBJECT_TYPE = 0 " +
                            " AND WF_RUN.STATUS=0 AND WBSO.LINK_TYPE=0 ";
                        // The outcome depends only on the rows returned, not on iRet.
                        iRet = oTools.GetData(oTools.Native, sSql, ref oDs, ref sSecErr);
                        if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                        {
                            // Exactly one row opens the dialog for that document. Zero rows or two
                            // or more rows, for example two linked documents both in open runs,
                            // end with message M_4048.
                            if (oDs.Tables[0].Rows.Count == 1)
                            {
                                iDocId = oTools.ConvertToInt(oDs.Tables[0].Rows[0]["OBJECT_ID"].ToString());
                                ds.Tables.Add();
                                ds.Tables[0].Columns.Add("OBJECT_ID", typeof(Int32));
                                DataRow drOb = ds.Tables[0].NewRow();
                                drOb["OBJECT_ID"] = iDocId;
                                ds.Tables[0].Rows.Add(drOb);
                                ds.AcceptChanges();

                                // The form is opened for the linked document with type "DOC", not
                                // for the task that was passed in.
                                oForm = new frmReassignResource(ref oTools, "DOC", iDocId);
                                if (sCaption.Length > 0)
                                    oForm.Text = sCaption;
                                oForm.ShowDialog();
                                // Returns straight from inside the try block; the finally block
                                // still runs and clears the form reference.
                                return 1;

                            }
                            else
                            {
                                iRetVal = -1;
                                rsErr = WMsg.MsgManager.GetMessage("M_4048");
                                goto L0;
                            }
                        }
                        else
                        {

                            iRetVal = -1;
                            rsErr = WMsg.MsgManager.GetMessage("M_4048");
                            goto L0;
                        }
                    }

                    iRetVal = -1;
                    rsErr = WMsg.MsgManager.GetMessage("M_4048");
                    goto L0;
                }

                // For an unguided workflow, a task or document is passed to
                // ReassignUserFromExplorer as a one-row table keyed by IDOC_ID or TASK_ID, with an
                // empty ITEM_NO. The result is then reported as 1 without looking at that call.
                if ((eObjectType == Enumerators.ObjectType.DOC || eObjectType == Enumerators.ObjectType.TSK) && bIsGuidedWorkflow == false)
                {
                    if (eObjectType == Enumerators.ObjectType.DOC)
                    {
                        DataTable dt = new DataTable();
                        DataRow dr = dt.NewRow();

                        dt.Columns.Add("IDOC_ID", typeof(Int32));
                        dt.Columns.Add("ITEM_NO", typeof(System.String));
                        dr["IDOC_ID"] = viObjectID;
                        dr["ITEM_NO"] = "";

                        dt.Rows.Add(dr);
                        dt.AcceptChanges();
                        ReassignUserFromExplorer(dt, "DOC");

                    }
                    else if (eObjectType == Enumerators.ObjectType.TSK)
                    {
                        DataTable dt = new DataTable();
                        DataRow dr = dt.NewRow();

                        dt.Columns.Add("TASK_ID", typeof(Int32));
                        dt.Columns.Add("ITEM_NO", typeof(System.String));
                        dr["TASK_ID"] = viObjectID;
                        dr["ITEM_NO"] = "";

                        dt.Rows.Add(dr);
                        dt.AcceptChanges();
                        ReassignUserFromExplorer(dt, "TSK");

                    }
                    iRetVal = 1;
                    goto L0;
                }
                // Reached only with a guided workflow, or with an unguided workflow on a task or
                // document that the branch above did not take. The form receives the type code and
                // ID, which may be the redirected task.
                ds = new DataSet();
                ds.Tables.Add();
                ds.Tables[0].Columns.Add("OBJECT_ID", typeof(Int32));
                DataRow dr1 = ds.Tables[0].NewRow();
                dr1["OBJECT_ID"] = viObjectID;
                ds.Tables[0].Rows.Add(dr1);
                ds.AcceptChanges();
                oForm = new frmReassignResource(ref oTools, sObjectType, viObjectID);
                if (sCaption.Length > 0)
                    oForm.Text = sCaption;
                // ShowDialog blocks until the user closes the form; the method reports 1 however
                // the dialog was closed.
                oForm.ShowDialog();
                iRetVal = 1;
                goto L0;

            }
            catch (Exception ex)
            {
                // The exception text goes back to the caller, and the exception is also logged. A
                // failure while logging is swallowed so that it cannot replace the original
                // message.
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ShowReassignResources", "cWorkFlow", "Workflow");
                }
                catch
                {
                }
                iRetVal = -1;
                goto L0;

            }
            finally
            {
                // Only the local references are cleared here; the form is not disposed in this
                // method.
                if (oForm != null)
                    oForm = null;
                if (oWorkFlow != null)
                    oWorkFlow = null;
            }
        // Shared exit for every path except the two early returns of -1 and the direct return of
        // 1.
        L0:
            return iRetVal;
        }

        /// <summary>
        /// To Get Work FLow Details 
        /// </summary>
        /// <param name="sObjectType">Object Type</param>
        /// <param name="sObjectIds">Object Ids</param>
        /// <param name="bHaveEntry">Flag For Have Entry</param>
        /// <param name="sErr">Error</param>
        /// <returns>1 -Success,  -1 Failure, 0-No Data</returns>
        public int GetWorkFlowDetails(string sObjectType, ref List<string> sObjectIds, ref bool bHaveEntry, ref string sErr)
        {
            // Results: 1 when routing rows exist with no duplicates, 0 when nothing matches or a
            // task has duplicates, and -1 on query failure, on duplicates for a document, or on an
            // exception.
            int iRet = -1;
            string[] sSql = new string[1];
            string s = string.Empty;
            DataSet oDs = new DataSet();
            try
            {
                // An empty list returns 0 without querying and leaves both sObjectIds and
                // bHaveEntry unchanged.
                if (sObjectIds.Count > 0)
                {
                    // Builds an IN list of quoted Unicode literals, each escaped by CompileSQL,
                    // then removes the trailing comma. For example, ["12","15"] becomes
                    // N'12',N'15'.
                    foreach (string st in sObjectIds)
                    {
                        s += "N'" + oTools.CompileSQL(st) + "',";
                    }
                    if (s.Length > 0)
                    {
                        s = s.Substring(0, s.Length - 1);
                    }
                    // When the class field bCalledFromWBSMain is set and the type is TSK, only
                    // routing entries with GUIDED_UNGUIDED = 1 count. Both queries count, for each
                    // object, the open (STATUS = 0) routing history entries sent to the current
                    // login.
                    if (bCalledFromWBSMain && sObjectType == "TSK")
                    {
                        sSql[0] = "*,SELECT  WR.OBJECT_ID ,COUNT(OBJECT_ID) COUNT " +
                                            "FROM WF_RUN WR  " +
                                            "INNER JOIN WF_RUN_ROUTING_HISTORY WH ON WH.SENT_TO=  N'" + oTools.CompileSQL(oTools.LoginName.ToString()) + "' " +
                                            "  AND WH.STATUS=0 AND WH.GUIDED_UNGUIDED=1 AND WH.RUN_ID=WR.RUN_ID " +
                                            "WHERE WR.OBJECT_TYPE= N'" + oTools.CompileSQL(sObjectType) + "' AND WR.OBJECT_ID in(" + s + ") " +
                                            "GROUP BY OBJECT_ID";
                    }
                    else
                    {
                        sSql[0] = "*,SELECT  WR.OBJECT_ID ,COUNT(OBJECT_ID) COUNT " +
                                            "FROM WF_RUN WR  " +
                                            "INNER JOIN WF_RUN_ROUTING_HISTORY WH ON WH.SENT_TO=  N'" + oTools.CompileSQL(oTools.LoginName.ToString()) + "' " +
                                            "  AND WH.STATUS=0 " +
                                            " AND WH.RUN_ID=WR.RUN_ID " +
                                            "WHERE WR.OBJECT_TYPE= N'" + oTools.CompileSQL(sObjectType) + "' AND WR.OBJECT_ID in(" + s + ") " +
                                            "GROUP BY OBJECT_ID";
                    }
                    // Any result above zero counts as success here. On failure the method returns
                    // -1 and leaves sObjectIds as it was.
                    if (oTools.GetData(oTools.Native, sSql, ref oDs, ref sErr) > 0)
                    {
                        if (oDs != null && oDs.Tables.Count > 0)
                        {
                            if (oDs.Tables[0].Rows.Count > 0)
                            {
                                // Set to true when rows exist but never set back to false, so the
                                // caller's starting value stays when nothing matches.
                                bHaveEntry = true;
                                // Objects with more than one open entry for this user. For a DOC
                                // this is an error (-1, message M_7115); for a TSK it gives 0 with
                                // message M_7116. Other types ignore duplicates and return 1.
                                DataRow[] drRow = oDs.Tables[0].Select("COUNT>1");
                                if ((drRow != null && drRow.Length > 0) && sObjectType == "DOC")
                                {
                                    sErr = WMsg.MsgManager.GetMessage("M_7115");
                                    iRet = -1;
                                }
                                else if ((drRow != null && drRow.Length > 0) && sObjectType == "TSK")
                                {
                                    sErr = WMsg.MsgManager.GetMessage("M_7116");
                                    iRet = 0;
                                }
                                else
                                {
                                    iRet = 1;
                                } 
                            }
                            else
                            {
                                // No rows means the user holds no open routing entry for any of
                                // the given objects.
                                iRet = 0;
                            }
                            // Replaces the caller's list with only the IDs that had entries, even
                            // when the result is -1 or 0. For example, input [12,15,20] with rows
                            // for 12 and 15 becomes [12,15]; with no rows the list becomes empty.
                            sObjectIds = new List<string>();
                            for (int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                            {
                                sObjectIds.Add(System.Convert.ToString(oDs.Tables[0].Rows[i]["OBJECT_ID"].ToString()));
                            }
                        }
                    }
                    else
                    {
                        iRet = -1;
                        goto L0;
                    }

                }
                else
                {
                    iRet = 0;
                }

            // Target for the failed-query jump; the label needs an empty statement after it.
            L0:
                ;
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, the exception is returned but not written to the
                // error log.
                sErr = ex.Message;
                iRet = -1;
            }
            finally
            {
            }
            return iRet;
        }
        #region To Get Stage Names
        /// <summary>
        /// To Get Stage Names
        /// </summary>
        /// <param name="iWfTeamId">WorkFlow Team Id</param>
        /// <param name="oDsNextStages">Out Dataset</param>
        /// <param name="rsErr">Error</param>
        /// <returns>1 - success, -1 failure</returns>
        public int GetStageNames(int iWfTeamId, ref DataSet oDsNextStages, ref string rsErr)
        {
            // Loads every stage row for one workflow team into oDsNextStages. The caller's DataSet
            // is passed to GetData by reference.
            int iRetval = 1;
            string[] sSql = new string[1];
            try
            {
                sSql[0] = "*, SELECT WF_TEAM_ID,STAGE_ID,STAGE_NAME,APPROVAL_OF_STAGE,STAGE_TYPE,TRANSMITTAL_NEEDED from WF_TEAM_STAGE_DET Where WF_TEAM_ID = " + iWfTeamId.ToString();
                iRetval = oTools.GetData(oTools.Native, sSql, ref oDsNextStages, ref rsErr);
                // A team with no stage rows is treated as a failure, the same as a failed query.
                // Both give -1 with the M_7288 text formatted through oTools.GetMessage.
                if ((iRetval != 1) || (oDsNextStages == null) || (oDsNextStages.Tables.Count < 1) || (oDsNextStages.Tables[0].Rows.Count < 1))
                {
                    iRetval = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7288"), 2222215, true);
                    goto L0;
                }

            }
            catch (Exception ex)
            {
                iRetval = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                goto L0;
            }

        // Every path, including success, passes through here, so oTools.Msg() runs and the cursor
        // returns to the default after each call.
        L0:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRetval;
        }
        #endregion

        #region To Get Work Flow Config Sps
        /// <summary>
        /// To Get Work Flow Config sps
        /// </summary>
        /// <param name="oDsSps">Out Dataset</param>
        /// <param name="rsErr">Error</param>
        /// <returns>1 - success, -1 failure</returns>
        public int GetWFConfigSps(ref DataSet oDsSps, ref string rsErr)
        {
            // Reads every row of WF_CONFIG_SP_DET.
            int iRetval = 1;
            string[] sSql = new string[1];
            try
            {
                sSql[0] = "*, SELECT * FROM WF_CONFIG_SP_DET";
                iRetval = oTools.GetData(oTools.Native, sSql, ref oDsSps, ref rsErr);
                // Only the GetData result code is checked; an empty table still returns 1.
                if ((iRetval != 1))
                {
                    iRetval = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7285"), 2222215, true);
                    goto L0;
                }

            }
            catch (Exception ex)
            {
                iRetval = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                goto L0;
            }

        // Same shared exit as GetStageNames: Msg() and a cursor reset on success and on failure.
        L0:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRetval;
        }
        #endregion

        #region To Get WF Configuration Details
        /// <summary>
        /// To Get WF Configuration Details
        /// </summary>
        /// <param name="oDsConfigDet">Out Dataset</param>
        /// <param name="sConfigID">Configuration Id</param>
        /// <param name="rsErr">Error</param>
        /// <returns>1 - success, -1 failure</returns>
        public int GetWFConfigDetails(ref DataSet oDsConfigDet, string sConfigID, ref string rsErr)
        {
            // With an empty sConfigID only sSql[0] is set, so the other two array entries stay
            // null when the array goes to GetData.
            int iRetval = 1;
            string[] sSql = new string[3];
            try
            {
                sSql[0] = "*, SELECT CONFIG_MAP_ID, WF_TEAM_NAME,ITERATION,SP_NAME,PERFORM_ACTION,STAGE_NAME,WF_CONFIG_MAP_MSTR.LAST_EDITED_BY,WF_CONFIG_MAP_MSTR.LAST_EDITED_ON  FROM WF_CONFIG_MAP_MSTR  inner join WF_CONFIG_SP_DET on WF_CONFIG_MAP_MSTR.SP_ID=WF_CONFIG_SP_DET.SP_ID inner join WF_TEAM_MST on  WF_CONFIG_MAP_MSTR.WF_TEAM_ID=WF_TEAM_MST.WF_TEAM_ID  inner join WF_STAGE_DET on  WF_CONFIG_MAP_MSTR.WF_STAGE_ID=WF_STAGE_DET.STAGE_ID and WF_STAGE_DET.WF_ID=WF_TEAM_MST.WF_ID";
                // A non-empty ID replaces the list query with a single-mapping query that adds the
                // team, stored-procedure and stage IDs plus CAN_FORWARD and PERFORM_TIME. Two
                // parameter queries follow, filtered to PARAM_TYPE 1 and PARAM_TYPE 0. The ID is
                // escaped by CompileSQL and quoted as a Unicode literal.
                if (sConfigID != string.Empty)
                {
                    sSql[0] = "*,SELECT CONFIG_MAP_ID,WF_CONFIG_MAP_MSTR.WF_TEAM_ID, WF_TEAM_NAME,ITERATION,SP_NAME,CAN_FORWARD,PERFORM_TIME,  WF_CONFIG_MAP_MSTR.SP_ID,PERFORM_ACTION,WF_CONFIG_MAP_MSTR.WF_STAGE_ID,STAGE_NAME,WF_CONFIG_MAP_MSTR.LAST_EDITED_BY,WF_CONFIG_MAP_MSTR.LAST_EDITED_ON  FROM WF_CONFIG_MAP_MSTR  inner join WF_CONFIG_SP_DET on WF_CONFIG_MAP_MSTR.SP_ID=WF_CONFIG_SP_DET.SP_ID inner join WF_TEAM_MST on  WF_CONFIG_MAP_MSTR.WF_TEAM_ID=WF_TEAM_MST.WF_TEAM_ID  inner join WF_STAGE_DET on  WF_CONFIG_MAP_MSTR.WF_STAGE_ID=WF_STAGE_DET.STAGE_ID and WF_STAGE_DET.WF_ID=WF_TEAM_MST.WF_ID WHERE CONFIG_MAP_ID= N'" + oTools.CompileSQL(sConfigID) + "'";
                    sSql[1] = "*, SELECT WF_CONFIG_SP_PARAM_DET.PARAM_ID,WF_CONFIG_MAP_PARAM_VAL.sp_param_det_id,PARAM_NAME,FIELD_NAME,SQL,DATA_TYPE,  SELECTION_TYPE,SP_ID,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL_DISP  FROM WF_CONFIG_SP_PARAM_DET INNER JOIN WF_CONFIG_MAP_PARAM_VAL on WF_CONFIG_SP_PARAM_DET.SP_PARAM_DET_ID=WF_CONFIG_MAP_PARAM_VAL.SP_PARAM_DET_ID  WHERE CONFIG_MAP_ID =N'" + oTools.CompileSQL(sConfigID) + "' AND PARAM_TYPE =1";
                    sSql[2] = "*, SELECT WF_CONFIG_SP_PARAM_DET.PARAM_ID,WF_CONFIG_MAP_PARAM_VAL.sp_param_det_id,PARAM_NAME,FIELD_NAME,SQL,DATA_TYPE,  SELECTION_TYPE,SP_ID,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL_DISP  FROM WF_CONFIG_SP_PARAM_DET INNER JOIN WF_CONFIG_MAP_PARAM_VAL on WF_CONFIG_SP_PARAM_DET.SP_PARAM_DET_ID=WF_CONFIG_MAP_PARAM_VAL.SP_PARAM_DET_ID  WHERE CONFIG_MAP_ID =N'" + oTools.CompileSQL(sConfigID) + "' AND PARAM_TYPE =0";
                }
                iRetval = oTools.GetData(oTools.Native, sSql, ref oDsConfigDet, ref rsErr);
                // Only the GetData result code is checked; no rows for the given ID still returns
                // 1.
                if ((iRetval != 1))
                {
                    iRetval = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7285"), 2222215, true);
                    goto L0;
                }

            }
            catch (Exception ex)
            {
                iRetval = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                goto L0;
            }

        L0:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRetval;
        }
        #endregion

        #region To Get WF Configuration Details For Mapping
        /// <summary>
        /// To Get WF Configuration Details For Mapping
        /// </summary>
        /// <param name="oDsConfigDet">Out Dataset</param>
        /// <param name="sConfigID">Configuration Id</param>
        /// <param name="rsErr">Error</param>
        /// <returns>1 - success, -1 failure</returns>
        public int GetWFConfigDetailsForMapping(ref DataSet oDsConfigDet, string sConfigID, ref string rsErr)
        {
            // Same as GetWFConfigDetails except for the third query. Callers that need PARAM_TYPE
            // 2 rows alongside type 0 must use this method rather than GetWFConfigDetails.
            int iRetval = 1;
            string[] sSql = new string[3];
            try
            {
                sSql[0] = "*, SELECT CONFIG_MAP_ID, WF_TEAM_NAME,ITERATION,SP_NAME,PERFORM_ACTION,STAGE_NAME,WF_CONFIG_MAP_MSTR.LAST_EDITED_BY,WF_CONFIG_MAP_MSTR.LAST_EDITED_ON  FROM WF_CONFIG_MAP_MSTR  inner join WF_CONFIG_SP_DET on WF_CONFIG_MAP_MSTR.SP_ID=WF_CONFIG_SP_DET.SP_ID inner join WF_TEAM_MST on  WF_CONFIG_MAP_MSTR.WF_TEAM_ID=WF_TEAM_MST.WF_TEAM_ID  inner join WF_STAGE_DET on  WF_CONFIG_MAP_MSTR.WF_STAGE_ID=WF_STAGE_DET.STAGE_ID and WF_STAGE_DET.WF_ID=WF_TEAM_MST.WF_ID";
                if (sConfigID != string.Empty)
                {
                    sSql[0] = "*,SELECT CONFIG_MAP_ID,WF_CONFIG_MAP_MSTR.WF_TEAM_ID, WF_TEAM_NAME,ITERATION,SP_NAME,CAN_FORWARD,PERFORM_TIME,  WF_CONFIG_MAP_MSTR.SP_ID,PERFORM_ACTION,WF_CONFIG_MAP_MSTR.WF_STAGE_ID,STAGE_NAME,WF_CONFIG_MAP_MSTR.LAST_EDITED_BY,WF_CONFIG_MAP_MSTR.LAST_EDITED_ON  FROM WF_CONFIG_MAP_MSTR  inner join WF_CONFIG_SP_DET on WF_CONFIG_MAP_MSTR.SP_ID=WF_CONFIG_SP_DET.SP_ID inner join WF_TEAM_MST on  WF_CONFIG_MAP_MSTR.WF_TEAM_ID=WF_TEAM_MST.WF_TEAM_ID  inner join WF_STAGE_DET on  WF_CONFIG_MAP_MSTR.WF_STAGE_ID=WF_STAGE_DET.STAGE_ID and WF_STAGE_DET.WF_ID=WF_TEAM_MST.WF_ID WHERE CONFIG_MAP_ID= N'" + oTools.CompileSQL(sConfigID) + "'";
                    sSql[1] = "*, SELECT WF_CONFIG_SP_PARAM_DET.PARAM_ID,WF_CONFIG_MAP_PARAM_VAL.sp_param_det_id,PARAM_NAME,FIELD_NAME,SQL,DATA_TYPE,  SELECTION_TYPE,SP_ID,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL_DISP  FROM WF_CONFIG_SP_PARAM_DET INNER JOIN WF_CONFIG_MAP_PARAM_VAL on WF_CONFIG_SP_PARAM_DET.SP_PARAM_DET_ID=WF_CONFIG_MAP_PARAM_VAL.SP_PARAM_DET_ID  WHERE CONFIG_MAP_ID =N'" + oTools.CompileSQL(sConfigID) + "' AND PARAM_TYPE =1";
                    // Picks up parameters of type 0 and type 2 in one table, where
                    // GetWFConfigDetails takes only type 0.
                    sSql[2] = "*, SELECT WF_CONFIG_SP_PARAM_DET.PARAM_ID,WF_CONFIG_MAP_PARAM_VAL.sp_param_det_id,PARAM_NAME,FIELD_NAME,SQL,DATA_TYPE,  SELECTION_TYPE,SP_ID,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL,WF_CONFIG_MAP_PARAM_VAL.PARAM_VAL_DISP  FROM WF_CONFIG_SP_PARAM_DET INNER JOIN WF_CONFIG_MAP_PARAM_VAL on WF_CONFIG_SP_PARAM_DET.SP_PARAM_DET_ID=WF_CONFIG_MAP_PARAM_VAL.SP_PARAM_DET_ID  WHERE CONFIG_MAP_ID =N'" + oTools.CompileSQL(sConfigID) + "' AND PARAM_TYPE in (0,2)";
                }
                iRetval = oTools.GetData(oTools.Native, sSql, ref oDsConfigDet, ref rsErr);
                if ((iRetval != 1))
                {
                    iRetval = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7285"), 2222215, true);
                    goto L0;
                }

            }
            catch (Exception ex)
            {
                iRetval = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                goto L0;
            }

        L0:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRetval;
        }
        #endregion



        #region To Get Work Flow Config Parameters
        /// <summary>
        /// To Get Work Flow Config Parameters
        /// </summary>
        /// <param name="iSpID">Stored Procedure Id</param>
        /// <param name="oDsParam">Out Dataset</param>
        /// <param name="rsErr">Error</param>
        /// <returns>1 - success, -1 failure</returns>
        public int GetWFConfigParam(int iSpID, ref DataSet oDsParam, ref string rsErr)
        {
            // Loads every parameter row defined for one stored-procedure ID. The integer is added
            // straight into the SQL text.
            int iRetval = 1;
            string[] sSql = new string[1];
            try
            {
                sSql[0] = "*, SELECT *" +
                 "  FROM WF_CONFIG_SP_PARAM_DET WHERE SP_ID=" + iSpID;
                iRetval = oTools.GetData(oTools.Native, sSql, ref oDsParam, ref rsErr);
                // An ID with no parameters still returns 1; only a failed query gives -1 with
                // message M_7286.
                if ((iRetval != 1))
                {
                    iRetval = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7286"), 2222215, true);
                    goto L0;
                }

            }
            catch (Exception ex)
            {
                iRetval = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                goto L0;
            }
        // Shared exit: Msg() and a cursor reset run on every path before the result is returned.
        L0:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iRetval;
        }
        #endregion
    }
}
