/*
 * Runs the client-side reassignment and workflow-start steps for workflow objects. The bulk path
 * checks that every selected row shares one team and target stage and has no sequence. It then
 * runs a per-object security check and loads each permitted object's current stage resources. A
 * user-list dialog edits those resources, ReassignStatus turns the edits into add and delete rows,
 * and the gateway workflow object runs the reassignment in one call. TaskReassign handles a single
 * task, and AssignForWbsBulkImport only builds insert statements that start a workflow and appends
 * them to a caller-owned list.
 */
using System;
using Utilities;
using System.Data;
using Shared;
using System.Collections;
using System.Windows.Forms;
using Nucleus_GateWay;
using WMsg;

namespace Workflow
{
	public partial class cWorkFlow
	{
        /// <summary>
        /// BulkReassignForManualWrkflw
        /// </summary>
        /// <param name="oDtObjects"></param>
        /// <param name="sObjectType"></param>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public int BulkReassignForManualWrkflw(DataTable oDtObjects, string sObjectType, ref string sErr)
        {
            int iTeamId = 0;
            int iSentToStageId = 0;
            string[] strKey = new string[1];
            string sWhere = string.Empty;
            DataSet dsObjects = new DataSet();
            DataSet ds = new DataSet();
            DataSet dsRErrors = new DataSet();
            DataRow dr = null;
            int iRes = 0;

            try
            {
                // These checks require the columns that later steps read by name; SHEET_NO is
                // needed only for documents. Each failure shows the same message and returns 0,
                // which callers can tell apart from a success or failure code.
                if (!oDtObjects.Columns.Contains("OBJECT_ID"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_17065"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                if (!oDtObjects.Columns.Contains("OBJECT_NAME"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_17065"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                if (sObjectType == "DOC" && !oDtObjects.Columns.Contains("SHEET_NO"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_17065"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                if (!oDtObjects.Columns.Contains("WF_TEAM_ID"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_17065"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                if (!oDtObjects.Columns.Contains("SENT_TO_STAGE_ID"))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_17065"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                // A missing SEQUENCE column does not stop the method here; this branch only clears
                // sErr.
                if (!oDtObjects.Columns.Contains("SEQUENCE"))
                {
                    sErr = "";
                }

                DataRow[] dRow = null;

                // The first row's team and target stage become the reference values that every
                // other row must match. An empty table makes Rows[0] throw, so the outer catch
                // returns -1.
                iTeamId = oTools.ConvertToInt(oDtObjects.Rows[0]["WF_TEAM_ID"].ToString());
                iSentToStageId = oTools.ConvertToInt(oDtObjects.Rows[0]["SENT_TO_STAGE_ID"].ToString());
                dRow = oDtObjects.Select("WF_TEAM_ID=" + iTeamId);

                // This condition holds only when no row matched the first row's team, since count
                // minus zero equals count. If every team is null, the message names the object
                // kind; otherwise the teams are mixed. For example, with three rows whose teams
                // are null, null and 2, no row matches the first row's value, none of the counts
                // reach three, and M_9032 is shown.
                if (((oDtObjects.Rows.Count - dRow.Length) == oDtObjects.Rows.Count))
                {
                    DataRow[] dr1 = null;

                    dr1 = oDtObjects.Select("WF_TEAM_ID IS NULL");

                    if (dr1.Length == oDtObjects.Rows.Count)
                    {
                        string sMsgARRUmEr = sObjectType == "TSK" ? "Tasks" : sObjectType == "DOC" ? "Documents" : "Objects";
                        MessageBox.Show(sMsgARRUmEr + MsgManager.GetMessage("M_16722"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return 0;
                    }
                    else
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_9032"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return 0;
                    }
                }
                else if (!(dRow.Length == oDtObjects.Rows.Count))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_9032"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                // first code for check is end

                dRow = oDtObjects.Select("SENT_TO_STAGE_ID IS  NULL");
                // If no row has a target stage, the message names the object kind; otherwise every
                // row must have a stage.
                if (dRow.Length == oDtObjects.Rows.Count)
                {

                    string sMsgErr = sObjectType == "TSK" ? "Tasks" : sObjectType == "DOC" ? "Documents" : "Objects";
                    MessageBox.Show(sMsgErr + MsgManager.GetMessage("M_16722"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                dRow = oDtObjects.Select("SENT_TO_STAGE_ID IS NOT NULL");
                // secong coide for check is start
                if (!(dRow.Length == oDtObjects.Rows.Count))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_9033"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }

                // Every row must target the first row's stage. For example, with stages 4, 4 and 5
                // only two of the three rows match, so M_9033 is shown and the method returns 0.
                dRow = oDtObjects.Select("SENT_TO_STAGE_ID=" + iSentToStageId);
                if (!(dRow.Length == oDtObjects.Rows.Count))
                {
                    MessageBox.Show(MsgManager.GetMessage("M_9033"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }
                // second codefor check is end

                dRow = oDtObjects.Select("SEQUENCE IS NOT  NULL");

                // Any row with a sequence rejects the whole batch. This matches the resource query
                // below, which reads only history rows whose SEQUENCE is null.
                if (dRow.Length != 0)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_16723"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return 0;
                }



                // ds holds the display table for denied objects, and its columns depend on the
                // object kind so the details dialog shows readable names.
                ds = new DataSet();
                dsRErrors = new DataSet();

                ds.Tables.Add();

                if (sObjectType == "DOC")
                {
                    ds.Tables[0].Columns.Add("Document Number", typeof(string));
                    ds.Tables[0].Columns.Add("Sheet Number", typeof(string));
                }
                else if (sObjectType == "TSK")
                {
                    ds.Tables[0].Columns.Add("Task Name", typeof(string));
                }

                ds.Tables[0].Columns.Add("Error", typeof(string));


                try
                {
                    // dsRErrors gets one row per selected object and is passed by ref to the
                    // security check. Any exception while it is filled is ignored, so later steps
                    // use whatever rows were added.
                    dsRErrors.Tables.Add();
                    dsRErrors.Tables[0].Columns.Add("OBJECT_ID", typeof(int));
                    dsRErrors.Tables[0].Columns.Add("STAGE_ID", typeof(int));
                    dsRErrors.Tables[0].Columns.Add("RUN_ID", typeof(int));
                    dsRErrors.Tables[0].Columns.Add("OBJECT_NAME", typeof(string));
                    if (sObjectType == "DOC")
                        dsRErrors.Tables[0].Columns.Add("SHEET_NO", typeof(string));

                    for (int i = 0; i < oDtObjects.Rows.Count; i++)
                    {
                        dr = dsRErrors.Tables[0].NewRow();
                        dr["OBJECT_ID"] = oTools.ConvertToInt(oDtObjects.Rows[i]["OBJECT_ID"].ToString());
                        dr["STAGE_ID"] = oTools.ConvertToInt(oDtObjects.Rows[i]["STAGE_ID"].ToString());
                        dr["RUN_ID"] = oTools.ConvertToInt(oDtObjects.Rows[i]["RUN_ID"].ToString());
                        dr["OBJECT_NAME"] = oDtObjects.Rows[i]["OBJECT_NAME"].ToString();
                        if (sObjectType == "DOC")
                            dr["SHEET_NO"] = oDtObjects.Rows[i]["SHEET_NO"].ToString();

                        dsRErrors.Tables[0].Rows.Add(dr);
                    }
                    dsRErrors.Tables[0].AcceptChanges();
                }
                catch (Exception)
                {
                }

                // check security for each and every selected row is start

                WSecurity.CSecurity objSecurity = new WSecurity.CSecurity(ref oTools);

                // For object kinds other than TSK and DOC no check runs, and bSecurity stays
                // false.
                bool bSecurity = false;

                if (sObjectType == "TSK")
                {
                    bSecurity = objSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Tasks, ref dsRErrors, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.Reassign);
                }
                else if (sObjectType == "DOC")
                {
                    bSecurity = objSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.Documents, ref dsRErrors, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.Reassign);
                }

                if (!bSecurity)
                {
                    // After the security call, the rows are read for OBJECT_PERMISSION and
                    // SEC_MESSAGE, so the check is expected to write these columns. Denied rows
                    // are copied into the display table together with their messages.
                    dRow = dsRErrors.Tables[0].Select("OBJECT_PERMISSION=0");

                    if (dRow.Length != 0)
                    {
                        for (int i = 0; i < dRow.Length; i++)
                        {
                            dr = ds.Tables[0].NewRow();
                            if (sObjectType == "DOC")
                            {
                                dr["Document Number"] = dRow[i]["OBJECT_NAME"];
                                dr["Sheet Number"] = dRow[i]["SHEET_NO"];
                            }
                            else if (sObjectType == "TSK")
                            {
                                dr["Task Name"] = dRow[i]["OBJECT_NAME"];
                            }
                            dr["Error"] = dRow[i]["SEC_MESSAGE"];
                            ds.Tables[0].Rows.Add(dr);
                        }
                    }
                    ds.Tables[0].AcceptChanges();

                    Utilities.frmMessageDetails oFrmMsg = new frmMessageDetails(MessageBoxIcon.Question, ref oTools);

                    // When only some objects are denied, the details dialog lists them and the
                    // method goes on only if its string DialogResult is "OK". When all are denied,
                    // the user may view the list, and the method then returns 0.
                    if (!(dRow.Length == dsRErrors.Tables[0].Rows.Count))
                    {
                        oFrmMsg.sShowMessage = MsgManager.GetMessage("M_16724");
                        oFrmMsg.sDetailedMsg = MsgManager.GetMessage("M_16725");
                        oFrmMsg.UIFrom = "Reassign";
                        oFrmMsg.oDsDetails = ds;
                        oFrmMsg.ShowDialog();
                        if (oFrmMsg.DialogResult != "OK")
                            return 0;
                    }
                    else if (dsRErrors.Tables[0].Rows.Count == dRow.Length)
                    {
                        if (MessageBox.Show(MsgManager.GetMessage("M_17317"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Utilities.frmHelpGrid oFrmHelp = new Utilities.frmHelpGrid(MsgManager.GetMessage("M_16729"), ds);
                            oFrmHelp.ShowDialog();
                        }
                        return 0;
                    }
                }

                // now to the bulk reassign
                // get the runid list

                dRow = dsRErrors.Tables[0].Select("OBJECT_PERMISSION=1");
                // dRow now holds only the permitted rows and is reused by the processing loop
                // further down. Their IDs are joined into an OR filter; for IDs 5 and 9 this gives
                // " WR.OBJECT_ID = 5 OR  WR.OBJECT_ID = 9", which is then wrapped in parentheses.
                for (int i = 0; i < dRow.Length; i++)
                {
                    if (sWhere.Length > 0)
                        sWhere += " OR ";
                    sWhere += " WR.OBJECT_ID = " + dRow[i]["OBJECT_ID"].ToString();
                }

                // If no object is permitted, nothing is queried and the method returns 0.
                if (sWhere.Trim().Length == 0)
                    return 0;

                sWhere = " ( " + sWhere + " ) ";

                // The query returns the current resources of each open run at the chosen stage,
                // one row per object, stage and login. It adds a CHECKD_STATUS column fixed at 0,
                // which ReassignStatus later uses as a per-row work flag.
                strKey[0] = "*,SELECT DISTINCT WR.RUN_ID,WRH.ROUTING_ID,WFRRL.STAGE_ID,WRH.ROUTING_SUB_ID,WR.OBJECT_ID,WFRRL.LOGIN_NAME,UM.USER_NAME,0 AS CHECKD_STATUS,WFTD.STAGE_NAME FROM WF_RUN WR " +
                                " INNER JOIN WF_RUN_STAGE_STATUS WFRSS ON WR.RUN_ID=WFRSS.RUN_ID AND WFRSS.STATUS=0 " +
                                " INNER JOIN WF_TEAM_STAGE_DET WFTD ON WFTD.WF_TEAM_ID=WR.WF_TEAM_ID AND WFTD.STAGE_ID=WFRSS.STAGE_ID " +
                                " INNER JOIN WF_RUN_STAGE_RES_LIST WFRRL ON  WFRRL.RUN_ID=WR.RUN_ID and " +
                                " WFRRL.STAGE_ID=WFRSS.STAGE_ID " +
                                " INNER  JOIN WF_RUN_ROUTING_HISTORY WRH ON  WR.RUN_ID=WRH.RUN_ID " +
                                " AND WFRRL.LOGIN_NAME=WRH.SENT_TO AND WRH.SENT_TO_STAGE_ID=WFRSS.STAGE_ID " +
                                " INNER  JOIN USER_MSTR UM ON UM.LOGIN_NAME = WFRRL.LOGIN_NAME " +
                                " WHERE  WR.OBJECT_TYPE=N'" + oTools.CompileSQL(sObjectType) + "' AND WR.WF_TEAM_ID= " + iTeamId + "  " +
                                " AND WRH.ROUTE_SUB_TYPE=2   " +
                                " AND WRH.SEQUENCE IS NULL AND WR.STATUS=0 " +
                                " AND WRH.STATUS=0" +
                                " AND WFRSS.STAGE_ID = " + iSentToStageId + " AND " + sWhere;
                // A failed query throws, and the outer catch turns that into -1. A result with no
                // rows returns 0.
                iRes = oTools.GetData(oTools.Native, strKey, ref dsObjects, ref sErr);
                if (iRes != ReturnValues.iRES_SUCCESS)
                    throw (new Exception(sErr));
                if (dsObjects == null || dsObjects.Tables.Count == 0 || dsObjects.Tables[0].Rows.Count == 0)
                    return 0;
                if (dsObjects != null && dsObjects.Tables.Count > 0)
                {
                    // The three-column key lets ReassignStatus find a resource with Rows.Find. If
                    // the query returns duplicate key values, setting the key throws and the
                    // method returns -1.
                    dsObjects.Tables[0].PrimaryKey = new DataColumn[] { dsObjects.Tables[0].Columns["OBJECT_ID"], dsObjects.Tables[0].Columns["STAGE_ID"], dsObjects.Tables[0].Columns["LOGIN_NAME"] };
                }
                DataSet dsUsers = new DataSet();

                dsUsers = new DataSet();
                dsUsers.Tables.Add("New Table");
                dsUsers.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                dsUsers.Tables[0].Columns.Add("LOGIN_NAME", typeof(string));
                dsUsers.Tables[0].Columns.Add("USER_NAME", typeof(string));

                // Builds the dialog's starting user list from the distinct logins across all
                // objects, each marked "O". Only non-empty logins are deduplicated, so an empty
                // login is added once for every row that has one.
                if (dsObjects != null && dsObjects.Tables.Count > 0 && dsObjects.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dRows = null;
                    for (int i = 0; i < dsObjects.Tables[0].Rows.Count; i++)
                    {
                        dRows = null;
                        if (dsObjects.Tables[0].Rows[i]["LOGIN_NAME"] != null && dsObjects.Tables[0].Rows[i]["LOGIN_NAME"].ToString().Length > 0)
                        {
                            dRows = dsUsers.Tables[0].Select("LOGIN_NAME = '" + this.oTools.CompileSQL(dsObjects.Tables[0].Rows[i]["LOGIN_NAME"].ToString()) + "'");
                            if (dRows != null && dRows.Length > 0)
                                continue;
                        }
                        DataRow dNewRow = dsUsers.Tables[0].NewRow();
                        dNewRow["ROW_STATUS"] = "O";
                        dNewRow["LOGIN_NAME"] = dsObjects.Tables[0].Rows[i]["LOGIN_NAME"].ToString();
                        dNewRow["USER_NAME"] = dsObjects.Tables[0].Rows[i]["USER_NAME"].ToString();
                        dsUsers.Tables[0].Rows.Add(dNewRow);
                    }
                }

                // Marks the starting list unchanged before the dialog edits the same DataSet
                // through its by-ref parameter.
                dsUsers.AcceptChanges();

                int iType = -1;
                int iOrder = -2;

                // The order ID is used only when all rows share one positive value. For example,
                // values 7, 7, 7 give 7, while 7, 8 or 0, 0 give 0. If the column is absent, the
                // field iOrdr_Id is used instead, clamped to 0 when it is not positive.
                if (oDtObjects.Columns.Contains("ORDER_ID"))
                {
                    int.TryParse(oDtObjects.Rows[0]["ORDER_ID"].ToString(), out iOrder);
                    DataRow[] drO = oDtObjects.Select("ORDER_ID=" + iOrder);
                    if (drO.Length != oDtObjects.Rows.Count || (drO.Length == oDtObjects.Rows.Count && iOrder <= 0))
                    {
                        iOrder = 0;
                    }
                }
                else
                {
                    if (iOrdr_Id <= 0)
                        iOrder = 0;
                    else
                        iOrder = iOrdr_Id;
                }


                frmUserList oFrmUL = new frmUserList(Shared.Enumerators.ObjectType.Route, iType, iOrder, ref oTools, ref dsUsers);
                // For any team other than 1, the caption uses the stage name from the first result
                // row; all rows share the stage given in the query filter.
                if (iTeamId == 1)
                {
                    oFrmUL.sCaption = "Reassign users";
                }
                else // reassign for only one stage
                {
                    oFrmUL.sCaption = "Reassign " + dsObjects.Tables[0].Rows[0]["STAGE_NAME"].ToString() + " stage users";
                }
                oFrmUL.ShowDialog();

                // The dialog edits dsUsers in place. An emptied list or a cancelled dialog ends
                // the method with 0 before any change is sent.
                if (dsUsers == null || dsUsers.Tables.Count == 0 || dsUsers.Tables[0].Rows.Count == 0)
                {
                    return 0;
                }

                if (oFrmUL.DialogResult == DialogResult.Cancel)
                {
                    return 0;
                }

                // dtDetails is a scratch table. ReassignStatus clears and refills it for each
                // object in turn.
                DataTable dtDetails = new DataTable();
                dtDetails.Columns.Add("OBJECT_ID", typeof(int));
                dtDetails.Columns.Add("STAGE_ID", typeof(int));
                dtDetails.Columns.Add("ROUTING_SUB_ID", typeof(int));
                dtDetails.Columns.Add("LOGIN_NAME", typeof(string));
                dtDetails.Columns.Add("ROW_STATUS", typeof(string));
                dtDetails.AcceptChanges();

                DataSet oDsOutput = new DataSet();
                string[] strArrayError = null;
                // start of nativa

                Nucleus_GateWay.cWorkFlow objcWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
                NucleusEnumerators.ReturnCode_Nucleus iFuncReturnNative = NucleusEnumerators.ReturnCode_Nucleus.Error;


                // The schema call fills oDsOutput with the tables read by name below,
                // INPUT_RESOURCES and INPUT_MAIN. An error result throws, and the method returns
                // -1.
                iFuncReturnNative = objcWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.ReassignResources, ref oDsOutput, ref strArrayError);

                if (iFuncReturnNative == NucleusEnumerators.ReturnCode_Nucleus.Error)
                {
                    throw (new Exception(MsgManager.GetMessage("M_5988")));
                }

                DataRow oDrRR;

                // if status is added we will insert it into the xml and do the process.
                for (int i = 0; i < dRow.Length; i++)
                {
                    // Each permitted object gets its own resource changes. An object whose diff
                    // fails or comes out empty is skipped and gets no INPUT_MAIN row.
                    dr = dRow[i];
                    iRes = ReassignStatus(ref dtDetails, ref dsObjects, dsUsers.Tables[0], dr);
                    if (!(iRes == ReturnValues.iRES_SUCCESS && dtDetails != null) || dtDetails.Rows.Count == 0)
                    {
                        continue;
                    }

                    for (int ir = 0; ir < dtDetails.Rows.Count; ir++)
                    {
                        // Each change row is copied into the gateway input, with ROW_STATUS passed
                        // on as the operation code. ReassignStatus writes 0 for an added user and
                        // 2 for a removed one.
                        oDrRR = oDsOutput.Tables["INPUT_RESOURCES"].NewRow();

                        oDrRR["PROCESS_ID"] = dtDetails.Rows[ir]["OBJECT_ID"].ToString();
                        oDrRR["ROUTING_SUB_ID"] = dtDetails.Rows[ir]["ROUTING_SUB_ID"];
                        oDrRR["LOGIN_NAME"] = dtDetails.Rows[ir]["LOGIN_NAME"];
                        oDrRR["RESOURCE_TYPE"] = (int)NucleusEnumerators.ResourceTypes.Stage_Resources;
                        oDrRR["SEQUENCE"] = System.DBNull.Value;
                        oDrRR["PLAN_DATE"] = System.DBNull.Value;
                        oDrRR["ADD_UPDATE_DELETE_REOPEN"] = dtDetails.Rows[ir]["ROW_STATUS"];
                        oDsOutput.Tables["INPUT_RESOURCES"].Rows.Add(oDrRR);
                    }

                    // One main row per changed object links its resource rows, through PROCESS_ID,
                    // to the run and stage being changed, along with a fixed routing comment.
                    DataRow oDrMain = oDsOutput.Tables["INPUT_MAIN"].NewRow();

                    oDrMain["PROCESS_ID"] = dr["OBJECT_ID"].ToString();
                    oDrMain["RUN_ID"] = dr["RUN_ID"].ToString();
                    oDrMain["STAGE_ID"] = dr["STAGE_ID"].ToString();
                    oDrMain["ROUTING_COMMENTS"] = MsgManager.GetMessage("M_17064");
                    oDsOutput.Tables["INPUT_MAIN"].Rows.Add(oDrMain);
                }
                oDsOutput.AcceptChanges();

                iFuncReturnNative = NucleusEnumerators.ReturnCode_Nucleus.Error;
                // All objects are sent in a single gateway call, so the changes succeed or fail as
                // one batch.
                iFuncReturnNative = objcWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ReassignResources, ref oDsOutput, ref strArrayError);

                iRes = ReturnValues.iRES_SUCCESS;

                // Failure is reported only when the gateway returns Error and supplies at least
                // one message. The last message, with its tag removed, is shown and returned in
                // sErr.
                if (iFuncReturnNative == NucleusEnumerators.ReturnCode_Nucleus.Error && strArrayError.Length != 0)
                {
                    sErr = objcWorkFlow.RemoveMessageTag(strArrayError[strArrayError.Length - 1].ToString());
                    iRes = ReturnValues.iRES_FAILURE;
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return ReturnValues.iRES_FAILURE;
                }

                MessageBox.Show(MsgManager.GetMessage("M_3161"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return ReturnValues.iRES_SUCCESS;
            }
            catch (Exception)
            {
                // Any exception returns -1 without logging. This code is separate from 0, which
                // means a check failed or the user cancelled.
                return -1;
            }
        }

        /// <summary>
        /// Reassigns a single task. The security check must pass before the reassign dialog opens,
        /// and both problems and exceptions end the call, exceptions only being logged.
        /// </summary>
        public void TaskReassign(int iGenoKey, int iTask_ID)
        {
            try
            {
                int iRes = -1;
                string sErr = string.Empty;

                iRes = CheckReassignResourceSecurity(oTools.LoginName, iTask_ID, iGenoKey, Enumerators.ObjectType.Route, Enumerators.Workflow_operation.ReassignResources, ref sErr);
                if (!(iRes == ReturnValues.iRES_SUCCESS))
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Only a negative result is treated as an error, so other non-success codes from
                // the dialog end the method silently.
                iRes = ShowReassignResources(oTools.LoginName, iTask_ID, iGenoKey, Enumerators.ObjectType.Route, ref sErr);

                if (iRes < 0)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception eX)
            {
                try
                {
                    // Logging is wrapped in its own try so that a failure while logging does not
                    // escape the UI handler.
                    oTools.ErrorLog(eX.ToString(), eX.Message, "TaskReassign", "cWorkFlow", "Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Compares one object's current stage resources with the edited user list and writes the
        /// differences to oDtDetails. For example, suppose the current resources are A and B, and
        /// the list holds A ("O"), B ("D") and C (not "D"). Then A is kept, C is added with status
        /// 0, and B is removed with status 2. A current resource whose login is no longer in the
        /// list keeps CHECKD_STATUS 0, so it is removed as well.
        /// </summary>
        private int ReassignStatus(ref DataTable oDtDetails, ref DataSet oDsObj, DataTable oDtUser, DataRow oDr)
        {
            DataRow dr = null;
            DataRow oNewRow = null;
            string[] ids = new string[3];
            DataRow[] drArr = null;
            try
            {
                // Clearing the table first means it holds only this object's changes. A null row
                // returns 0 with an empty table, and the caller skips it.
                oDtDetails.Clear();
                if (oDr == null)
                    return 0;
                for (int i = 0; i < oDtUser.Rows.Count; i++)
                {
                    dr = null;
                    ids[0] = oDr["OBJECT_ID"].ToString();
                    ids[1] = oDr["STAGE_ID"].ToString();
                    ids[2] = oDtUser.Rows[i]["LOGIN_NAME"].ToString();

                    // Rows.Find relies on the primary key set on the query result, with the values
                    // given in key order: OBJECT_ID, STAGE_ID, LOGIN_NAME. A user already on the
                    // stage for this object is marked as kept (CHECKD_STATUS 1). A user not found,
                    // and not removed in the dialog, is queued as an addition with ROW_STATUS 0.
                    dr = oDsObj.Tables[0].Rows.Find(ids);

                    if (dr != null)
                    {
                        // A user the dialog marked "D" anywhere in the list turns the found
                        // resource back to 0, so the sweep below queues it for removal.
                        dr["CHECKD_STATUS"] = 1;
                        if (oDsObj != null && oDsObj.Tables.Count > 0 && oDsObj.Tables[0].Rows.Count > 0)
                        {
                            DataRow[] oDr1 = oDtUser.Select("ROW_STATUS='D' AND LOGIN_NAME='" + oTools.CompileSQL(ids[2].ToString()) + "'");
                            if (oDr1 != null && oDr1.Length != 0)
                            {
                                dr["CHECKD_STATUS"] = 0;
                            }
                        }
                    }
                    else if (oDtUser.Rows[i]["ROW_STATUS"].ToString() != "D")
                    {
                        // A new resource gets a null routing sub ID, and the gateway input passes
                        // it on as is.
                        oNewRow = oDtDetails.NewRow();
                        oNewRow["OBJECT_ID"] = oDr["OBJECT_ID"].ToString();
                        oNewRow["STAGE_ID"] = oDr["STAGE_ID"].ToString();
                        oNewRow["ROUTING_SUB_ID"] = System.DBNull.Value;
                        oNewRow["LOGIN_NAME"] = oDtUser.Rows[i]["LOGIN_NAME"].ToString();
                        oNewRow["ROW_STATUS"] = 0;
                        oDtDetails.Rows.Add(oNewRow);
                    }
                }
                oDsObj.Tables[0].AcceptChanges();
                // Every unflagged resource for this object and stage becomes a removal that
                // carries its existing routing sub ID. Setting the flag to 1 afterwards keeps a
                // repeat pass from queuing the same removal twice.
                drArr = oDsObj.Tables[0].Select("OBJECT_ID=" + oDr["OBJECT_ID"].ToString()
                            + " AND  STAGE_ID=" + oDr["STAGE_ID"].ToString() + " AND CHECKD_STATUS=0");
                if (drArr.Length != 0)
                {
                    for (int i = 0; i < drArr.Length; i++)
                    {
                        oNewRow = oDtDetails.NewRow();
                        oNewRow["OBJECT_ID"] = oDr["OBJECT_ID"].ToString();
                        oNewRow["STAGE_ID"] = oDr["STAGE_ID"].ToString();
                        oNewRow["ROUTING_SUB_ID"] = drArr[i]["ROUTING_SUB_ID"];
                        oNewRow["LOGIN_NAME"] = drArr[i]["LOGIN_NAME"];
                        oNewRow["ROW_STATUS"] = 2;
                        oDtDetails.Rows.Add(oNewRow);
                        drArr[i]["CHECKD_STATUS"] = 1;
                    }
                }
                oDtDetails.AcceptChanges();
                oDsObj.Tables[0].AcceptChanges();
                return ReturnValues.iRES_SUCCESS;
            }
            catch (Exception)
            {
                return -1;
            }

        }
        /// <summary>
        /// work flow for data import
        /// </summary>
        /// <param name="iIsExternalStage"></param>
        /// <param name="iObjId"></param>
        /// <param name="sObjType"></param>
        /// <param name="sTask"></param>
        /// <param name="sCurrentUser"></param>
        /// <param name="oArray"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int AssignForWbsBulkImport(int iIsExternalStage, int iObjId, string sObjType, string sTask, string sCurrentUser, ref ArrayList oArray, ref string rsErr)
        {
            // Builds, but does not run, the inserts that start a team-1 workflow at stage 1 for
            // one imported object. It appends them to oArray in this order: the run, the stage
            // status, then the first routing-history entry. Validation failures return
            // iRES_FAILURE with rsErr set.
            int iRes = ReturnValues.iRES_SUCCESS;
            int iRouteId = 0;
            int iNewRsSeqNo = 0;
            int iRunId = 0;
            int iRouteSubId = 0;
            int iCnt = 0;
            int iRouteID = 0;
            bool bLMStatus = false, bLMValue = false;
            string sUsers = "";

            string[] sInsWfArr = new string[1];
            string[] sInsWfArr1 = new string[1];
            string[] sInsSqlArray = null;
            string[] sInsWFHArray = null;

            DataSet dsRes = new DataSet();
            DataSet dsGetLeadMgrStatus = new DataSet();
            DataSet dsGetLeadMgrValue = new DataSet();
            bool bSendEmailAlert = false;
            int iIsHold = 1;
            // The date is read once so all three statements carry the same timestamp.
            string sDt = this.GetDate();


            // These two checks run outside the try block. The type check means only TSK, PRT or
            // BOM is written into the SQL text.
            if (iObjId < 1)
            {
                iRes = ReturnValues.iRES_FAILURE;
                rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6568"), 2222003, true);
                return iRes;
            }

            if (sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iRes = ReturnValues.iRES_FAILURE;
                rsErr = oTools.GetMessage(MsgManager.GetMessage("M_16727"), 2222004, true);
                return iRes;
            }

            try
            {
                // The task text is trimmed and escaped before the empty check; a null sTask
                // throws, and the catch reports it through rsErr. The current user is compared
                // with "" without trimming.
                sTask = this.oTools.CompileSQL(sTask.Trim());

                if (sTask == "")
                {
                    iRes = ReturnValues.iRES_FAILURE;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7014"), 2222005, true);
                    return iRes;
                }

                if (sCurrentUser == "")
                {
                    iRes = ReturnValues.iRES_FAILURE;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6512"), 2222006, true);
                    return iRes;
                }

                // 1. Get new run id

                iRes = GetNextId("RUN_ID", ref iRunId, ref rsErr);

                // The run ID and then the route ID are taken from GetNextId; a failure on either
                // returns before anything is appended to oArray.
                if (iRes != ReturnValues.iRES_SUCCESS)
                {
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7253"), 2222007, true);
                    return iRes;
                }

                // 2. Get new route id

                iRes = GetNextId("ROUT_ID", ref iRouteId, ref rsErr);

                if (iRes != ReturnValues.iRES_SUCCESS)
                {
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7254"), 2222008, true);
                    return iRes;
                }

                iCnt = 1;


                // With iCnt fixed at 1 this gives 1, which is the routing sub ID of the first
                // history entry. The run row stores iCnt + 1, which is 2.
                iRouteSubId = iCnt - (iCnt - 1);

                if (iRouteSubId < 1)
                {
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7255"), 2222009, true);
                    return iRes;
                }

                sInsWfArr = new string[iCnt + 2];
                sInsWfArr1 = new string[iCnt + 2];

                // The run is created as status 0 on team 1, with the escaped login name and the
                // shared date as last editor.
                sInsWfArr[0] = "Insert into WF_RUN(RUN_ID,OBJECT_TYPE,OBJECT_ID,WF_TEAM_ID,STATUS,GUIDED_UNGUIDED,ROUTING_SUB_ID,LAST_EDITED_BY,LAST_EDITED_ON) values (" + iRunId.ToString() + ",N'" + sObjType + "', " + iObjId.ToString() + ",1,0," + "0, " + (iCnt + 1).ToString() + ",N'" + oTools.CompileSQL(oTools.LoginName) + "', N'" + sDt + "')";
                oArray.Capacity = oArray.Capacity + 1;
                oArray.Add(sInsWfArr[0]);
                // Stage 1 is opened now with stage type 4, and its external flag comes from
                // iIsExternalStage.
                sInsWfArr[1] = "Insert into WF_RUN_STAGE_STATUS(ROUTING_ID,RUN_ID,STAGE_ID,STATUS,IS_HELD,HELD_BY, HELD_DATE,ACTIVATED_ON,CLOSED_ON,ALERT_DATE,APPROVAL_OF_STAGE,STAGE_TYPE,IS_EXTERNAL) values (" + iRouteId.ToString() + "," + iRunId.ToString() + ",1,0,0,null,null, N'" + sDt + "',null,null,0,4," + iIsExternalStage + ")";
                oArray.Capacity = oArray.Capacity + 1;
                oArray.Add(sInsWfArr[1]);

                // Slot 0 is reused only after its first statement has been appended. The history
                // entry sends stage 1 to sCurrentUser with the task text as the request and sub ID
                // 1.
                sInsWfArr[0] = "insert into WF_RUN_ROUTING_HISTORY(ROUTING_ID,ROUTING_SUB_ID,RUN_ID,GUIDED_UNGUIDED,SENT_BY,SENT_DATE,FROM_STAGE_ID,SENT_TO_STAGE_ID,SENT_TO,STATUS,PROGRESS_MODE,ROUTING_COMMENTS,RESPONSE,USR_ACCESS,REQUEST,LAST_EDITED_BY,LAST_EDITED_ON,PROGRESS_AND_CLOSURE) values (" + iRouteId.ToString() + "," + iRouteSubId + "," + iRunId.ToString() + ",1,N'" + oTools.CompileSQL(oTools.LoginName) + "', N'" + sDt + "',NULL,1, N'" + oTools.CompileSQL(sCurrentUser) + "'" + ",0,0,'Workflow Started',0,0, N'" + sTask + "',N'" + oTools.CompileSQL(oTools.LoginName) + "', N'" + sDt + "',0)";
                oArray.Capacity = oArray.Capacity + 1;
                oArray.Add(sInsWfArr[0]);


            }
            catch (Exception eX)
            {
                // Errors from GetNextId or string building are returned in rsErr as the exception
                // message and logged. Statements already appended stay in oArray.
                iRes = ReturnValues.iRES_FAILURE;
                rsErr = eX.Message;
                try
                {
                    oTools.ErrorLog(eX.ToString(), eX.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }

            return iRes;
        }
    }
}
