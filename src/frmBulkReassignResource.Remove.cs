/*
 * Removes the selected reviewers, in bulk, from the checked workflow objects. The handler reads
 * the objects checked in oDsDeatils and the reviewer rows selected in the gcResources grid, then
 * checks the lock state, the selected flow node and the user's confirmation. It fetches a
 * Reassignment schema from cWorkFlow and fills it with one INPUT_MAIN row per object and one
 * INPUT_RESOURCES row per matching routing entry. It submits the input synchronously or
 * asynchronously, shows failed items in a help grid, appends a notice to txtComm and refreshes the
 * form. bdirect is cleared while the handler runs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Shared;
using WMsg;
using Utilities;
using CheckList;
using Nucleus_GateWay;
using System.Data.SqlClient;
using DevExpress.XtraGrid.Columns;
using Lassalle.PrnFlow;
using WSecurity;
using System.Linq;

namespace Workflow
{
    public partial class frmBulkReassignResource : System.Windows.Forms.Form
    {
        /// <summary>
        /// Steps run in a fixed order: checked objects, selected grid rows, lock check, selected
        /// flow node, confirmation, schema fetch, input build, processing, result report and
        /// refresh. Each early return skips every later step but still passes through the finally
        /// block.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // bdirect stays false for the whole handler and is set back to true in finally,
            // whether the method returns early, throws or completes.
            bdirect = false;
            int iRunID = 0;
            int iRoutingID = 0;
            int iStageId = 0;
            int iStageSeq = -1;
            int iLockSeq = -1;
            int sTransactionCategory = 1;
            DataRow[] foundRow1;
            DataTable tCheckedRevisions = new DataTable();
            DataTable tTempRevisions = new DataTable();

            try
            {
                // When oDsDeatils has no rows, the checked-object check is skipped and
                // tCheckedRevisions stays an empty table with no columns, so the loop over checked
                // objects later adds no input rows.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Rows with ICHK=1 are the checked objects. CopyToDataTable keeps the source
                    // schema, so OBJECT_ID, RUN_ID and the display columns used in the result
                    // report are all present.
                    foundRow1 = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (foundRow1 != null && foundRow1.Length > 0)
                    {
                        tCheckedRevisions = foundRow1.CopyToDataTable();

                    }
                    else
                    {
                        // With nothing checked, a message is shown only for DOC or TSK. For any
                        // other sOBJECTtype the handler continues with the empty
                        // tCheckedRevisions.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                tCheckedRevisions.AcceptChanges();
                DevExpress.XtraGrid.Views.Grid.GridView oListView = null;
                int[] aiSelected = new int[100];
                string strAssignedUser = string.Empty;
                // The focused view is cast to GridView, and GetSelectedRows returns row handles
                // within that view, which replace the preallocated array.
                oListView = (DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView;
                if (oListView == null) return;
                aiSelected = ((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView).GetSelectedRows();
                if (aiSelected == null || aiSelected.Length == 0)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                #region "validations"

                DataRow dr1, dr2;
                if (aiSelected.Length > 0)
                {
                    try
                    {
                        // ToTable copies the view's columns and rows. Clearing the rows leaves an
                        // empty table with the same schema, so only the selected rows are imported
                        // into it.
                        tTempRevisions = ((DataView)gcResources.FocusedView.DataSource).ToTable();
                        tTempRevisions.Rows.Clear();
                        for (int iIndex = 0; iIndex < aiSelected.Length; iIndex++)
                        {
                            try
                            {
                                // Each selected handle is imported on its own, and an exception
                                // for one handle is swallowed so the loop moves on. If the table
                                // is still empty after an import, the handler ends without a
                                // message.
                                tTempRevisions.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView).GetDataRow(aiSelected[iIndex]));
                                if (tTempRevisions != null && tTempRevisions.Rows.Count == 0) return;

                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                tTempRevisions.AcceptChanges();



                // The lock check runs over every selected reviewer row, so any reviewer at
                // LOCK_SEQUENCE 1 stops the reassignment.
                if (tTempRevisions != null && tTempRevisions.Rows.Count > 0)
                {
                    DataRow[] foundRow = tTempRevisions.Select("LOCK_SEQUENCE = 1");
                    if (foundRow != null && foundRow.Length > 0)
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17506"), Convert.ToInt32(1500080), true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }


                // Exactly one item must be selected in afWorkFlow, and it must be a Node. The
                // node's Url holds the stage id as text, and a non-numeric Url throws in
                // Convert.ToInt32, which the outer catch reports.
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
                {
                    Lassalle.Flow.Node oSelectedNode = (Lassalle.Flow.Node)afWorkFlow.SelectedItems[0];
                    iStageId = Convert.ToInt32(oSelectedNode.Url.ToString());
                }
                else
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                #endregion


                #region "CHECK IN WF PROCESS"



                // The confirmation defaults to No (Button2), and answering No ends the handler
                // with nothing sent. For object types other than DOC and TSK, no confirmation is
                // asked.
                if (sOBJECTtype == "DOC")
                {
                    if (MessageBox.Show(this, oTools.GetMessage(MsgManager.GetMessage("M_17507"), Convert.ToInt32(2300197), true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                else if (sOBJECTtype == "TSK")
                {
                    if (MessageBox.Show(this, oTools.GetMessage(MsgManager.GetMessage("M_17508"), Convert.ToInt32(2300197), true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }

                }


                // WF

                DataSet dsInputWF = new DataSet();
                dsInputWF = new DataSet();
                string[] saUserDemoTranIDs = null;

                cWorkFlow oWorkFlowObj = new cWorkFlow(ref oTools);

                NucleusEnumerators.ReturnCode_Nucleus iWFReturn = NucleusEnumerators.ReturnCode_Nucleus.Failure;
                // The input-building loop below relies on dsInputWF holding INPUT_MAIN and
                // INPUT_RESOURCES tables after this call. saUserDemoTranIDs is passed by reference
                // and is reused by the processing calls.
                iWFReturn = oWorkFlowObj.GetSchema(NucleusEnumerators.WorkFlow.Operations.Reassignment, ref dsInputWF, ref saUserDemoTranIDs);

                // Only Failure is treated as an error; any other return code goes on. The thrown
                // exception reaches the outer catch, which shows and logs it.
                if (iWFReturn == NucleusEnumerators.ReturnCode_Nucleus.Failure)
                {
                    throw new Exception(MsgManager.GetMessage("M_5988"));
                }

                // ProcessId numbers the checked objects from 1 and links each INPUT_MAIN row to
                // its INPUT_RESOURCES rows. With three checked objects the numbers are 1, 2 and 3,
                // even if object 2 matches no reviewer, so INPUT_MAIN can skip numbers.
                int ProcessId = 0;

                for (int iRef = 0; iRef < tCheckedRevisions.Rows.Count; iRef++)
                {
                    // TryParse sets iRunID to 0 when OBJECT_ID is not an integer, so that object
                    // matches only routing rows with OBJECT_ID 0.
                    Int32.TryParse(tCheckedRevisions.Rows[iRef]["OBJECT_ID"].ToString(), out iRunID);
                    ProcessId++;

                    for (int iAss = 0; iAss < tTempRevisions.Rows.Count; iAss++)
                    {
                        // For each selected reviewer, the code finds that reviewer's routing rows
                        // for the same stage and this object, passing the login through
                        // oTools.CompileSQL first. For example, STAGE_ID 5, login user1 and object
                        // 12 give the filter STAGE_ID = 5 AND LOGIN_NAME = 'user1' AND OBJECT_ID =
                        // 12.
                        DataRow[] drRoutingID = oDsResource.Tables[0].Select("STAGE_ID =  " + tTempRevisions.Rows[iAss]["STAGE_ID"] + " AND LOGIN_NAME = '" + oTools.CompileSQL(tTempRevisions.Rows[iAss]["LOGIN_NAME"].ToString()) + "' AND OBJECT_ID = " + iRunID + "");

                        if (drRoutingID != null && drRoutingID.Length > 0)
                        {
                            for (int iRouting = 0; iRouting < drRoutingID.Length; iRouting++)
                            {
                                // One INPUT_RESOURCES row is added per matching routing row,
                                // carrying its ROUTING_SUB_ID and login. RESOURCE_TYPE and
                                // ADD_UPDATE_DELETE_REOPEN are fixed at 2 for every row.
                                dr2 = dsInputWF.Tables["INPUT_RESOURCES"].NewRow();
                                dr2["PROCESS_ID"] = ProcessId;
                                dr2["ROUTING_SUB_ID"] = drRoutingID[iRouting]["ROUTING_SUB_ID"];
                                dr2["LOGIN_NAME"] = drRoutingID[iRouting]["LOGIN_NAME"].ToString();
                                dr2["RESOURCE_TYPE"] = 2;
                                dr2["ADD_UPDATE_DELETE_REOPEN"] = 2;// add update or deletened for reopen
                                dsInputWF.Tables["INPUT_RESOURCES"].Rows.Add(dr2);
                            }
                            // One INPUT_MAIN row is added per object, however many selected
                            // reviewers match it. STAGE_ID always comes from the selected flow
                            // node, not from the reviewer's row.
                            if (dsInputWF.Tables["INPUT_MAIN"].Select("PROCESS_ID = " + ProcessId).Length == 0)
                            {
                                dr1 = dsInputWF.Tables["INPUT_MAIN"].NewRow();
                                dr1["PROCESS_ID"] = ProcessId;
                                // RUN_ID comes from the checked object's row, while the routing
                                // lookup above matched on OBJECT_ID.
                                dr1["RUN_ID"] = tCheckedRevisions.Rows[iRef]["RUN_ID"];
                                dr1["STAGE_ID"] = iStageId;
                                //Dont send the User data in comments 
                                dr1["ROUTING_COMMENTS"] = MsgManager.GetMessage("M_17064");
                                dsInputWF.Tables["INPUT_MAIN"].Rows.Add(dr1);
                            }
                            // AcceptChanges marks the added rows as Unchanged; they stay in the
                            // tables that are passed to processing.
                            dsInputWF.AcceptChanges();
                        }
                    }
                }

                NucleusEnumerators.ReturnCode_Nucleus iReturn = NucleusEnumerators.ReturnCode_Nucleus.Failure;

                bool isAsync = false;
                object oAsyncTaskWindowTitle = null;
                // More than 40 INPUT_MAIN rows triggers a prompt: 41 objects ask, 40 run
                // synchronously without asking. Yes runs WFProcess and waits. No starts
                // WFProcessAsync with a task-window title and sets iReturn to Success without
                // waiting for a result.
                if (dsInputWF != null && dsInputWF.Tables.Count > 0 && dsInputWF.Tables["INPUT_MAIN"].Rows.Count > 40)
                {
                    if (MessageBox.Show("There are " + dsInputWF.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + MsgManager.GetMessage("M_16839"),
                    oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        iReturn = oWorkFlowObj.WFProcess(NucleusEnumerators.WorkFlow.Operations.Reassignment, ref dsInputWF, ref saUserDemoTranIDs);
                    }
                    else
                    {
                        oAsyncTaskWindowTitle = MsgManager.GetMessage("M_5109");
                        oWorkFlowObj.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.Reassignment, ref dsInputWF, ref saUserDemoTranIDs, oAsyncTaskWindowTitle);
                        iReturn = NucleusEnumerators.ReturnCode_Nucleus.Success;
                        isAsync = true;
                    }
                }
                else
                {
                    iReturn = oWorkFlowObj.WFProcess(NucleusEnumerators.WorkFlow.Operations.Reassignment, ref dsInputWF, ref saUserDemoTranIDs);
                }

                // Results are reported only when saUserDemoTranIDs comes back non-empty.
                // dsInputWF.Tables[0] is read as the table holding RUN_ID, STAGE_ID, status and
                // error columns per run.
                if (saUserDemoTranIDs!=null && saUserDemoTranIDs.Length>0)
                {
                    if (dsInputWF != null && dsInputWF.Tables.Count > 0 && dsInputWF.Tables[0].Rows.Count > 0)
			        {
                        DataSet oDs = new DataSet();

                        if (tCheckedRevisions != null && tCheckedRevisions.Rows.Count > 0)
                            oDs.Tables.Add(tCheckedRevisions); // Load checkeditems

                        // The RUN_ID plus STAGE_ID key makes the Merge below update the status of
                        // checked rows with the same key. Result rows whose key differs are
                        // appended instead.
                        oDs.Tables[0].PrimaryKey = new DataColumn[2] { oDs.Tables[0].Columns["RUN_ID"], oDs.Tables[0].Columns["STAGE_ID"] };

                        #region "Filter Revisions Assigned Alert"

                        // The loop walks backwards because whole groups of rows sharing a RUN_ID
                        // are removed at once. With 5 rows, removing rows 1 and 4 at index 4
                        // leaves 3 rows, so the next index, 3, is past the end and the guard skips
                        // it.
                        for (int iRowUpdate = oDs.Tables[0].Rows.Count - 1; iRowUpdate >= 0; iRowUpdate--)
                        {
                            if (iRowUpdate >= oDs.Tables[0].Rows.Count) continue;
                            DataRow[] dr = null;
                            // A checked object whose RUN_ID does not appear in the workflow result
                            // table is dropped, together with every other row carrying that
                            // RUN_ID.
                            dr = dsInputWF.Tables[0].Select("RUN_ID=" + oDs.Tables[0].Rows[iRowUpdate]["RUN_ID"] + "");
                            if (dr != null && dr.Length == 0)
                            {
                                DataRow[] tempRow = oDs.Tables[0].Select("RUN_ID=" + oDs.Tables[0].Rows[iRowUpdate]["RUN_ID"] + "");
                                if (tempRow != null && tempRow.Length > 0)
                                {
                                    for (int iRemove = 0; iRemove < tempRow.Length; iRemove++)
                                    {
                                        oDs.Tables[0].Rows.Remove(tempRow[iRemove]);
                                    }

                                }
                            }
                        }


                        // ToTable(true, ...) keeps distinct combinations of the four columns, so
                        // each run and stage adds one status row when merged.
                        oDs.Tables[0].Merge(new DataView(dsInputWF.Tables[0]).ToTable(true, "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_"));

                        if (sOBJECTtype == "DOC")
                        {
		                    // The DOC report defaults to No. Only rows whose ProcessStatus equals
		                    // the string '-1' and whose OBJECT_NAME is non-empty are listed.
		                    if (MessageBox.Show(MsgManager.GetMessage("M_17509"), oTools.ApplicationName, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtReassign = new DataTable(); 
                                dtReassign = new DataView(oDs.Tables[0]).ToTable(true, "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");

                                // The columns are renamed before the Select below, which filters
                                // on ProcessStatus by its new name.
                                if (dtReassign.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_")) dtReassign.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtReassign.Columns.Contains("_PROCESS_STATUS_")) dtReassign.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] foundRowF1 = null;
                                foundRowF1 = dtReassign.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (foundRowF1 != null && foundRowF1.Length > 0)
                                {
                                    DataSet oDsMax = new DataSet();
                                    oDsMax = new DataSet();
                                    // Merging the rows into an empty DataSet creates a table with
                                    // their schema. The columns are then renamed to display
                                    // headers, and ProcessStatus is removed before the grid is
                                    // shown.
                                    oDsMax.Merge(foundRowF1);
                                    if (oDsMax.Tables[0].Columns.Contains("OBJECT_NAME")) oDsMax.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                    if (oDsMax.Tables[0].Columns.Contains("OBJECT_DESC")) oDsMax.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                    if (oDsMax.Tables[0].Columns.Contains("DOC_GENO")) oDsMax.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                    if (oDsMax.Tables[0].Columns.Contains("SHEET_NO")) oDsMax.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";

                                    if (oDsMax != null && oDsMax.Tables.Count > 0 && oDsMax.Tables[0].Rows.Count > 0)
                                    {
                                        oDsMax.Tables[0].Columns.Remove("ProcessStatus");
                                        frmHelpGrid oHelp = new frmHelpGrid(MsgManager.GetMessage("M_17501"), oDsMax, "Login Name");
                                        oHelp.ShowDialog();
                                    }
                                }
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
		                    // The TSK report works like the DOC one but projects the task columns
		                    // TASK_GENO and PROJ_NO, and uses its own prompt and grid title.
		                    if (MessageBox.Show(MsgManager.GetMessage("M_17510"), oTools.ApplicationName, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtReassign = new DataTable(); 
                                dtReassign = new DataView(oDs.Tables[0]).ToTable(true, "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");
                                if (dtReassign.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_")) dtReassign.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtReassign.Columns.Contains("_PROCESS_STATUS_")) dtReassign.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] foundRowF1 = null;
                                foundRowF1 = dtReassign.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (foundRowF1 != null && foundRowF1.Length > 0)
                                {
                                    DataSet oDsMax = new DataSet();
                                    oDsMax = new DataSet();
                                    oDsMax.Merge(foundRowF1);
                                    if (oDsMax.Tables[0].Columns.Contains("OBJECT_NAME")) oDsMax.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (oDsMax.Tables[0].Columns.Contains("TASK_GENO")) oDsMax.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (oDsMax.Tables[0].Columns.Contains("PROJ_NO")) oDsMax.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";

                                    if (oDsMax != null && oDsMax.Tables.Count > 0 && oDsMax.Tables[0].Rows.Count > 0)
                                    {
                                        oDsMax.Tables[0].Columns.Remove("ProcessStatus");
                                        frmHelpGrid oHelp = new frmHelpGrid(MsgManager.GetMessage("M_17502"), oDsMax, "Login Name");
                                        oHelp.ShowDialog();
                                    }
                                }
                            }
                        }


                        #endregion
                    }
                }

                // The notice is written only on Success with saUserDemoTranIDs as an empty array,
                // not null; this includes the asynchronous path, where Success is set without a
                // result. It names only the first selected reviewer's LOGIN_NAME, even when
                // several were selected.
                if (iReturn == NucleusEnumerators.ReturnCode_Nucleus.Success && saUserDemoTranIDs != null && saUserDemoTranIDs.Length == 0)
                {
                    if (tTempRevisions != null && tTempRevisions.Rows.Count > 0)
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            // text is a form field, so notices build up across clicks. A first
                            // removal gives one line, and a second appends another after the
                            // newline.
                            if (text.Length > 0)
                                text = text + tTempRevisions.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17511") + Environment.NewLine;
                            else
                                text = tTempRevisions.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17511") + Environment.NewLine;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            if (text.Length > 0)
                                text = text + tTempRevisions.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17512") + Environment.NewLine;
                            else
                                text = tTempRevisions.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17512") + Environment.NewLine;

                        }
                    }
                    txtComm.Text = text;
                }

                DataSet DSWF = new DataSet();

                // This refresh runs on every path that reaches the end of the try, whatever
                // iReturn holds, and afWorkFlow_Click receives this handler's sender and
                // arguments.
                RefreshUserToCCList();
                afWorkFlow_Click(sender, e);

                #endregion

            }
            catch (System.Exception exp)
            {
                // Every exception raised in the try, including the schema failure and a bad node
                // Url, is shown and then logged. An exception from the logging call itself is
                // swallowed.
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "", this.Name, "Workflow");
                }
                catch
                {

                }
                return;
            }
            finally
            {
                bdirect = true;
            }

        }
    }
}
