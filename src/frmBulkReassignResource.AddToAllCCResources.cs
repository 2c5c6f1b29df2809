/*
 * Adds one selected CC resource to every checked document or task at the selected workflow stage,
 * and enables the Add button only when the grid selection allows it. The Add handler takes the
 * checked rows from oDsDeatils and the selected rows of the CC resources grid, and reads the stage
 * from the single selected flow node. It skips object/run pairs that oDsResource already lists for
 * that login and sends the rest to the workflow gateway as paired INPUT_MAIN and INPUT_RESOURCES
 * rows. Gateway errors are matched back to the checked rows and can be shown in a grid, and the
 * outcome is appended to the form's text field. RefreshUserToCCList then reloads oDsResource so
 * that later duplicate checks see the new assignment.
 */
#region Namespace Reference

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using DevExpress.XtraGrid.Views.Grid;
using System.Xml.Serialization;

using Shared;
using WMsg;
using Utilities;
using Lassalle.Flow;

#endregion

namespace Workflow
{
    public partial class frmBulkReassignResource : System.Windows.Forms.Form
    {
        #region Events

        /// <summary>
        /// Runs the whole bulk add in one pass: validate inputs, build the gateway request, submit
        /// it synchronously or asynchronously, report errors and successes, then refresh. Every
        /// exit, including the early returns, passes through the finally block at the end.
        /// </summary>
        private void btnAddToAllCCResources_Click(object sender, EventArgs e)
        {
            // bdirect stays false while this handler runs; the finally block sets it back to true
            // on every exit path.
            bdirect = false;

            int iProjectID = 0;
            int iObjectID = 0;
            int iProcessID = 0;
            int iRunID = 0;
            int iStageID = 0;
            int iUserID = 0;
            DataColumn[] primaryKeyColumnsSel;

            int iWorkflowID = -1;

            StringBuilder sbInput = new StringBuilder();
            StringBuilder sbOut = new StringBuilder();

            DataRow[] drArrSel;

            DataTable dtDetails = new DataTable();

            DataTable dtResource = new DataTable();

            try
            {
                // When oDsDeatils has rows but none is checked (ICHK=1), DOC and TSK objects get a
                // warning and the handler stops. Any other object type carries on with an empty
                // dtDetails, so no input rows are built for it.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // CopyToDataTable produces a standalone table, which is why dtDetails can
                    // later be added to dsSubmitErrors without first being detached from another
                    // DataSet.
                    drArrSel = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (drArrSel != null && drArrSel.Length != 0)
                        dtDetails = drArrSel.CopyToDataTable();
                    else
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496")
                                                                       , 1500080, true)
                                                  , oTools.ApplicationName
                                                  , MessageBoxButtons.OK
                                                  , MessageBoxIcon.Asterisk);
                            return;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497")
                                                                       , 1500080, true)
                                                  , oTools.ApplicationName
                                                  , MessageBoxButtons.OK
                                                  , MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }

                DevExpress.XtraGrid.Views.Grid.GridView GridView2 = null;
                int[] _selectedRowHandlesCCResources = new int[100];
                string errCCResources = string.Empty;

                //Get Grid Active View
                GridView2 = (DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView;

                if (GridView2 == null)
                    return;

                // GetSelectedRows returns grid row handles, not DataTable indexes, so each handle
                // is turned back into a DataRow through GetDataRow below.
                _selectedRowHandlesCCResources = ((DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView).GetSelectedRows();

                //Get Selected Recsords
                if (_selectedRowHandlesCCResources == null || _selectedRowHandlesCCResources.Length == 0)
                {
                    // errCCResources is filled here but the dialog shows a different message;
                    // errCCResources is not read again.
                    errCCResources = MsgManager.GetMessage("M_6700");

                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714")
                                                                       , 1100633, true)
                                                  , oTools.ApplicationName
                                                  , MessageBoxButtons.OK
                                                  , MessageBoxIcon.Exclamation);
                    return;
                }

                if (_selectedRowHandlesCCResources.Length != 0)
                {
                    try
                    {
                        // ToTable followed by Rows.Clear keeps the grid source's columns but no
                        // rows, so ImportRow can copy the selected rows into a table with the same
                        // schema. The cast assumes the grid's DataSource is a DataView.
                        dtResource = ((DataView)gcCCResources.FocusedView.DataSource).ToTable();
                        dtResource.Rows.Clear();
                        for (int rCCResources = 0; rCCResources <= _selectedRowHandlesCCResources.Length - 1; rCCResources++)
                        {
                            try
                            {
                                dtResource.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView).GetDataRow(_selectedRowHandlesCCResources[rCCResources]));
                                // If the first import leaves the table empty, the handler exits at
                                // once. A failure on a single row is swallowed, and the remaining
                                // selections are still tried.
                                if (dtResource != null && dtResource.Rows.Count == 0)
                                    return;
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //Do nothing;
                    }
                }

                // AcceptChanges marks the imported rows as unchanged, so dtResource holds only
                // plain snapshot rows of the selection.
                dtResource.AcceptChanges();

                // The target stage comes from the Url of the one selected flow Node, parsed as an
                // integer. No selection, several selections or a non-Node selection stops the
                // handler with a message. A Url that is not numeric throws and reaches the outer
                // catch.
                if (((CollectionBase)afWorkFlow.Items).Count > 0 && ((CollectionBase)afWorkFlow.SelectedItems).Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                {
                    Node node = (Node)afWorkFlow.SelectedItems[0];
                    iStageID = System.Convert.ToInt32(node.Url.ToString());
                }
                else
                {

                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498")
                                                                      , 1500080, true)
                                                 , oTools.ApplicationName
                                                 , MessageBoxButtons.OK
                                                 , MessageBoxIcon.Asterisk);
                    return;
                }

                #region Call To Workflow

                DataSet ds = new DataSet();
                string[] sMsg = null;

                // The gateway object shares oTools by reference, and the same instance handles
                // GetSchema, WFProcess and WFProcessAsync below.
                Nucleus_GateWay.cWorkFlow wf = new Nucleus_GateWay.cWorkFlow(ref oTools);

                NucleusEnumerators.ReturnCode_Nucleus ret = NucleusEnumerators.ReturnCode_Nucleus.Unknown_Error;

                // GetSchema fills ds with the empty input tables for the AddResource operation;
                // INPUT_RESOURCES and INPUT_MAIN are filled from it below. Unknown_Error throws,
                // and the outer catch shows and logs the message.
                ret = wf.GetSchema(NucleusEnumerators.WorkFlow.Operations.AddResource, ref ds, ref sMsg);

                if (ret == NucleusEnumerators.ReturnCode_Nucleus.Unknown_Error)
                {
                    throw new Exception(MsgManager.GetMessage("M_5988"));
                }

                // intCounMainInput is the PROCESS_ID that ties each INPUT_MAIN row to its
                // INPUT_RESOURCES row. It increases for every details row that reaches the
                // duplicate check, whether or not a request row is added.
                int intCounMainInput = 0;
                for (int k = 0; k < dtDetails.Rows.Count; k++)
                {
                    // The IDs are reset for each row so that a failed parse or lookup never
                    // carries over values from the previous row. TryParse leaves 0 when OBJECT_ID
                    // or RUN_ID does not parse.
                    iProcessID = 0;
                    iObjectID = 0;
                    iProjectID = 0;
                    iUserID = 0;
                    iStageID = 0;
                    iRunID = 0;
                    iWorkflowID = -1;

                    try
                    {
                        int.TryParse(dtDetails.Rows[k]["OBJECT_ID"].ToString(), out iObjectID);
                        int.TryParse(dtDetails.Rows[k]["RUN_ID"].ToString(), out iRunID);

                        DataRow[] dr1;

                        // The stage is read from the flow selection again for each row, which
                        // overwrites the reset to 0 just above. If the selection is no longer
                        // valid, the handler stops partway, and rows already built are not
                        // submitted.
                        if (((CollectionBase)afWorkFlow.Items).Count > 0 && ((CollectionBase)afWorkFlow.SelectedItems).Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                        {
                            Node node = (Node)afWorkFlow.SelectedItems[0];
                            iStageID = System.Convert.ToInt32(node.Url.ToString());
                        }
                        else
                        {

                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498")
                                                                               , 1500080, true)
                                                          , oTools.ApplicationName
                                                          , MessageBoxButtons.OK
                                                          , MessageBoxIcon.Asterisk);
                            return;
                        }

                        // Example: three checked rows, with the second already assigned, get
                        // counters 1, 2 and 3. Only PROCESS_IDs 1 and 3 are written, because the
                        // counter increases before the existence check.
                        intCounMainInput = intCounMainInput + 1;

                        // Duplicate check against the current assignments in
                        // oDsResource.Tables[1]: the same stage, run, object and login means the
                        // row is skipped. Only the first selected resource (Rows[0]) is checked
                        // and added, even when several grid rows are selected. The login passes
                        // through oTools.CompileSQL before it goes into the quoted filter.
                        dr1 = oDsResource.Tables[1].Select("STAGE_ID =  " + iStageID +
                                        " AND RUN_ID = " + iRunID +
                                        " AND OBJECT_ID = " + iObjectID + " AND LOGIN_NAME =  '" + oTools.CompileSQL(dtResource.Rows[0]["LOGIN_NAME"].ToString()) + "'");

                        if (dr1 != null && dr1.Length == 0)
                        {
                            if (dtResource != null && dtResource.Rows.Count > 0)
                            {
                                // Each new request needs two rows with the same PROCESS_ID: a
                                // resource row (type 1, ADD_UPDATE_DELETE_REOPEN 0) and a main row
                                // that carries the run, the stage and a routing comment from
                                // message M_17064.
                                DataRow newResourcesRow = ds.Tables["INPUT_RESOURCES"].NewRow();
                                newResourcesRow["PROCESS_ID"] = intCounMainInput;
                                newResourcesRow["LOGIN_NAME"] = dtResource.Rows[0]["LOGIN_NAME"];
                                newResourcesRow["RESOURCE_TYPE"] = 1;
                                newResourcesRow["ADD_UPDATE_DELETE_REOPEN"] = 0;
                                ds.Tables["INPUT_RESOURCES"].Rows.Add(newResourcesRow);

                                DataRow newMainRow = ds.Tables["INPUT_MAIN"].NewRow();
                                newMainRow["PROCESS_ID"] = intCounMainInput;
                                newMainRow["RUN_ID"] = iRunID;
                                newMainRow["STAGE_ID"] = iStageID;
                                newMainRow["ROUTING_COMMENTS"] = MsgManager.GetMessage("M_17064");
                                ds.Tables["INPUT_MAIN"].Rows.Add(newMainRow);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //Do nothing;
                    }
                }

                //Check the members against maximum allowed & if more then do async
                ret = NucleusEnumerators.ReturnCode_Nucleus.Unknown_Error;
                // isAsync and state record how the request was sent. state is passed to
                // WFProcessAsync as its user state.
                bool isAsync = false;
                object state = null;

                // Batches of more than 40 main rows ask the user first. Yes runs WFProcess and
                // waits for it. No starts WFProcessAsync and counts the call as Success at once,
                // without waiting for any result.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables["INPUT_MAIN"].Rows.Count > 40)
                {
                    if (MessageBox.Show("There are " + ds.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + MsgManager.GetMessage("M_16839")
                        , oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ret = wf.WFProcess(NucleusEnumerators.WorkFlow.Operations.AddResource, ref ds, ref sMsg);
                    }
                    else
                    {
                        state = MsgManager.GetMessage("M_5109");
                        wf.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.AddResource, ref ds, ref sMsg, state);

                        ret = NucleusEnumerators.ReturnCode_Nucleus.Success;
                        isAsync = true;
                    }
                }
                else
                {
                    // Call ResourceAdd
                    ret = wf.WFProcess(NucleusEnumerators.WorkFlow.Operations.AddResource, ref ds, ref sMsg);
                }

                // Gateway messages in sMsg start the error report. It uses the rows the gateway
                // returns in ds.Tables[0], together with their status and error columns.
                if (sMsg != null && sMsg.Length != 0)
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataSet dsSubmitErrors = new DataSet();

                        if (dtDetails != null && dtDetails.Rows.Count > 0)
                            dsSubmitErrors.Tables.Add(dtDetails);

                        // The RUN_ID + STAGE_ID key lets the Merge below match the gateway's rows
                        // to the detail rows and copy _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_
                        // onto them, instead of appending them as new rows.
                        dsSubmitErrors.Tables[0].PrimaryKey = new DataColumn[] {
                            dsSubmitErrors.Tables[0].Columns["RUN_ID"]
                          , dsSubmitErrors.Tables[0].Columns["STAGE_ID"]
                        };

                        //Remove item which has no changes i.e. RunId+STAGEId are not in Main only
                        for (int r = dsSubmitErrors.Tables[0].Rows.Count - 1; r >= 0; r--)
                        {
                            DataRow[] drrMain = null;
                            drrMain = ds.Tables[0].Select("RUN_ID=" + dsSubmitErrors.Tables[0].Rows[r]["RUN_ID"] + "");

                            if (drrMain != null && drrMain.Length == 0)
                            {
                                DataRow[] _drrFind = dsSubmitErrors.Tables[0].Select("RUN_ID=" + dsSubmitErrors.Tables[0].Rows[r]["RUN_ID"] + "");
                                if (_drrFind != null && _drrFind.Length != 0)
                                {
                                    for (int i = 0; i < _drrFind.Length; i++)
                                    {
                                        dsSubmitErrors.Tables[0].Rows.Remove(_drrFind[i]);
                                    }
                                }
                            }
                        }

                        //Get ErrorMessage from the main
                        dsSubmitErrors.Tables[0].Merge(new DataView(ds.Tables[0]).ToTable(true,
                                   new string[] {
                                       "RUN_ID"
                                     , "STAGE_ID"
                                     , "_PROCESS_STATUS_"
                                     , "_NUCLEUS_ERROR_MESSAGE_"

                                   }));

                        if (sOBJECTtype == "DOC")
                        {
                            // The error grid is shown only if the user answers Yes. The default
                            // button is No.
                            if (MessageBox.Show(MsgManager.GetMessage("M_17499"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                                     DialogResult.Yes)
                            {
                                //create a datatable check-out/error
                                DataTable dtToEmail = new DataTable();

                                // The DOC report keeps distinct rows of the document name,
                                // description, genealogy, sheet, status and error columns. The two
                                // status columns are then renamed to Error and ProcessStatus for
                                // filtering and display.
                                dtToEmail = new DataView(dsSubmitErrors.Tables[0]).ToTable(true,
                                                     new string[] {
                                                     "OBJECT_NAME"
                                                     , "OBJECT_DESC"
                                                     , "DOC_GENO"
                                                     , "SHEET_NO"
                                                     , "_PROCESS_STATUS_"
                                                     , "_NUCLEUS_ERROR_MESSAGE_"
                                     });

                                ////Assign new names to columns
                                if (dtToEmail.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtToEmail.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtToEmail.Columns.Contains("_PROCESS_STATUS_"))
                                    dtToEmail.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] drRows = null;
                                // ProcessStatus '-1' with a non-empty OBJECT_NAME picks the failed
                                // items. When there are none, no grid is shown.
                                drRows = dtToEmail.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (drRows != null && drRows.Length != 0)
                                {
                                    //merge array into data set
                                    DataSet dsArrOut = new DataSet();
                                    dsArrOut = new DataSet();
                                    // Merging the DataRow array creates a table in dsArrOut with
                                    // the rows' schema. The column renames below therefore change
                                    // only this display copy, not dtToEmail.
                                    dsArrOut.Merge(drRows);

                                    //Assign new names to columns
                                    if (dsArrOut.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsArrOut.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                    if (dsArrOut.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        dsArrOut.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                    if (dsArrOut.Tables[0].Columns.Contains("DOC_GENO"))
                                        dsArrOut.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                    if (dsArrOut.Tables[0].Columns.Contains("SHEET_NO"))
                                        dsArrOut.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";

                                    //WF
                                    if (dsArrOut != null && dsArrOut.Tables.Count > 0 && dsArrOut.Tables[0].Rows.Count > 0)
                                    {
                                        // ProcessStatus is needed only for the filter, so it is
                                        // removed before the rows are handed to frmHelpGrid in a
                                        // modal dialog.
                                        dsArrOut.Tables[0].Columns.Remove("ProcessStatus");

                                        frmHelpGrid frmMsg = new frmHelpGrid(MsgManager.GetMessage("M_17501"), dsArrOut, "Login Name");
                                        frmMsg.ShowDialog();
                                    }
                                }
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            // The TSK branch mirrors the DOC branch above, with task name, task
                            // genealogy and project columns and the M_17500/M_17502 messages.
                            if (MessageBox.Show(MsgManager.GetMessage("M_17500"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                                     DialogResult.Yes)
                            {
                                //create a datatable check-out/error
                                DataTable dtToEmail = new DataTable();

                                dtToEmail = new DataView(dsSubmitErrors.Tables[0]).ToTable(true,
                                                     new string[] {
                                                     "OBJECT_NAME"
                                                     , "TASK_GENO"
                                                     , "PROJ_NO"
                                                     , "_PROCESS_STATUS_"
                                                     , "_NUCLEUS_ERROR_MESSAGE_"
                                     });

                                ////Assign new names to columns
                                if (dtToEmail.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtToEmail.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtToEmail.Columns.Contains("_PROCESS_STATUS_"))
                                    dtToEmail.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] drRows = null;
                                drRows = dtToEmail.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (drRows != null && drRows.Length != 0)
                                {
                                    //merge array into data set
                                    DataSet dsArrOut = new DataSet();
                                    dsArrOut = new DataSet();
                                    dsArrOut.Merge(drRows);

                                    //Assign new names to columns
                                    if (dsArrOut.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsArrOut.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (dsArrOut.Tables[0].Columns.Contains("TASK_GENO"))
                                        dsArrOut.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (dsArrOut.Tables[0].Columns.Contains("PROJ_NO"))
                                        dsArrOut.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";

                                    //WF
                                    if (dsArrOut != null && dsArrOut.Tables.Count > 0 && dsArrOut.Tables[0].Rows.Count > 0)
                                    {
                                        dsArrOut.Tables[0].Columns.Remove("ProcessStatus");

                                        frmHelpGrid frmMsg = new frmHelpGrid(MsgManager.GetMessage("M_17502"), dsArrOut, "Login Name");
                                        frmMsg.ShowDialog();
                                    }
                                }
                            }
                        }

                        //fetch the count of success item & print a success message
                        DataRow[] drSuccess = null;
                        // Rows that the gateway marked with status '1' count as successes. A
                        // single success is enough to append one line for the first selected login
                        // to the form's text.
                        drSuccess = dsSubmitErrors.Tables[0].Select("_PROCESS_STATUS_ = '1'");

                        if (drSuccess != null && drSuccess.Length != 0)
                        {
                            if (sOBJECTtype == "DOC")
                            {
                                // text is a form-level string, not a local, so the message lines
                                // from each click build up and are never cleared here.
                                if (text.Length > 0)
                                    text = text + dtResource.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                                else
                                    text = dtResource.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                if (text.Length > 0)
                                    text = text + dtResource.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                                else
                                    text = dtResource.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                            }
                        }
                    }
                }

                //Compile success or error

                if (ret == NucleusEnumerators.ReturnCode_Nucleus.Success)
                {
                    if (dtResource != null && dtResource.Rows.Count > 0)
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            for (int s = 0; s < 1; s++)
                            {
                                if (text.Length > 0)
                                {
                                    text = text + MsgManager.GetMessage("M_17524") + " " + dtResource.Rows[s]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                                }
                                else
                                {
                                    text = MsgManager.GetMessage("M_17524") + " " + dtResource.Rows[s]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                                }
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            for (int s = 0; s < 1; s++)
                            {
                                if (text.Length > 0)
                                    text = text + MsgManager.GetMessage("M_17524") + " " + dtResource.Rows[s]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                                else
                                    text = MsgManager.GetMessage("M_17524") + " " + dtResource.Rows[s]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                            }
                        }
                    }
                }

                // txtComm shows the full text built up so far, including the lines from earlier
                // clicks.
                txtComm.Text = text;

                DataSet ds_afterstage = new DataSet();
                // RefreshUserToCCList reloads oDsResource so that the next duplicate check sees
                // the assignments just made, and afWorkFlow_Click refreshes the flow view. Both
                // run only when no exception reached the outer catch.
                RefreshUserToCCList();
                afWorkFlow_Click(sender, e);//refresh the WF


                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in the handler, including the GetSchema failure, is shown to the
                // user and then logged. A failure while logging is swallowed so the handler can
                // still reach the finally block.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch 
                { 
                
                }
                return;
            }
            finally
            {
                // On every exit path, btnAddToAll (a different button from btnAddToAllCCResources)
                // is disabled and bdirect is set back to true.
                btnAddToAll.Enabled = false;
                bdirect = true;
            }
        }

        /// <summary>
        /// Reloads the resource assignments for every object in oDsDeatils and replaces oDsResource
        /// with copies of the tables returned. Any exception is swallowed and leaves oDsResource
        /// unchanged.
        /// </summary>
        private void RefreshUserToCCList()
        {
            DataTable dtResources = new DataTable();
            int ret = -1;
            DataSet dsDocLevelResources = new DataSet();
            string msg = String.Empty;

            try
            {
                string objids = String.Empty;

                //Get the object ids.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // The object IDs are joined with commas, for example OBJECT_ID 12, 15 and 20
                    // become "12,15,20". Field<int> throws if a value is null or not an int, and
                    // the catch below ends the refresh. With no detail rows, objids stays empty.
                    objids = String.Join(",", oDsDeatils.Tables[0].AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                }

                // oWF.Process is set to true before each call to ShowWFresources.
                oWF.Process = true;
                ret = oWF.ShowWFresources(objids
                                        , sOBJECTtype
                                        , ref dsDocLevelResources
                                        , ref msg);

                // A non-1 result shows the message and keeps oDsResource as it was.
                if (ret != 1)
                {
                    MessageBox.Show(msg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Each table is copied because a DataTable can belong to only one DataSet at a
                // time. Adding the originals from dsDocLevelResources would throw.
                oDsResource = new DataSet();
                foreach (DataTable dtLevelResource in dsDocLevelResources.Tables)
                {
                    oDsResource.Tables.Add(dtLevelResource.Copy());
                }
            }
            catch (Exception ex)
            {
                //Do nothing;
            }
        }

        /// <summary>
        /// Decides whether btnAddToAllCCResources is enabled. It does this by rebuilding the
        /// selected CC resource rows the same way the Add handler does and looking for a STATUS of
        /// 'Some'.
        /// </summary>
        private void gvCCResources_Click(object sender, EventArgs e)
        {
            DataTable dtResource = new DataTable();

            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView GridView2 = null;
                int[] _selectedRowHandlesCCResources = new int[100];
                string errCCResources = string.Empty;

                //Get Grid Active View
                GridView2 = (DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView;

                if (GridView2 == null)
                    return;

                _selectedRowHandlesCCResources = ((DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView).GetSelectedRows();

                //Get Selected Recsords
                if (_selectedRowHandlesCCResources == null || _selectedRowHandlesCCResources.Length == 0)
                {
                    // With no selection the method returns early and the button keeps its current
                    // enabled state. The message in errCCResources is not shown.
                    errCCResources = MsgManager.GetMessage("M_6700");

                    return;
                }

                if (_selectedRowHandlesCCResources.Length != 0)
                {
                    // A copy of the grid source's schema with no rows, filled with the selected
                    // rows. A row that cannot be imported is skipped silently.
                    dtResource = ((DataView)gcCCResources.FocusedView.DataSource).ToTable();
                    dtResource.Rows.Clear();
                    for (int rCCResources = 0; rCCResources <= _selectedRowHandlesCCResources.Length - 1; rCCResources++)
                    {
                        try
                        {
                            dtResource.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)gcCCResources.FocusedView).GetDataRow(_selectedRowHandlesCCResources[rCCResources]));
                        }
                        catch
                        {
                        }
                    }
                }
                dtResource.AcceptChanges();

                DataRow[] drrr;
                // Example: if the selected rows have STATUS 'All' and 'Some', one row matches and
                // the button is enabled. If every selected row has another status, the button is
                // disabled.
                drrr = dtResource.Select("STATUS = 'Some'");

                if (drrr != null && drrr.Length != 0)
                {
                    btnAddToAllCCResources.Enabled = true;
                }
                else
                {
                    btnAddToAllCCResources.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                //Do nothing;
            }
        }

        #endregion

        /// <summary>
        /// Standard Form disposal: components owned by the designer container are disposed only
        /// when disposing is true, and then the base Form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
