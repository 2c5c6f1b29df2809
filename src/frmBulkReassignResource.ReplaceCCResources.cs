/*
 * Replaces one selected CC resource with other users across a batch of checked workflow items, at
 * the stage chosen in the workflow diagram. The handler gathers the checked items from oDsDeatils,
 * the selected resource rows from the gcCCResources grid and the stage from afWorkFlow. It then
 * asks CommomSearch for replacement users, limited to the order's project team when every checked
 * item shares one ORDER_ID. It drops candidates who already hold the items, builds delete-plus-add
 * requests in the ReassignResource schema and submits them through cWorkFlow, either synchronously
 * or in the background for large batches. Failed items can be listed in a help grid, a summary
 * line is appended to the shared text field, and the field oDsReplace is cleared and bdirect
 * restored on every exit path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using Nucleus_GateWay;
using Shared;
using Lassalle.Flow;
using Search;
using WMsg;
using Utilities;

namespace Workflow
{
    public partial class frmBulkReassignResource : Form
    {
        /// <summary>
        /// Several early exits (nothing checked, no resource selected, no single diagram node) show
        /// a message and return without the refresh at the end, but the finally block still resets
        /// oDsReplace and bdirect.
        /// </summary>
        private void btnReplaceCCResources_Click(object sender, EventArgs e)
        {
            // Stays -1 unless all checked items share one order; -1 later selects the general user
            // search instead of the project-team search.
            int nOrderID = -1;
            // Set false here and back to true in the finally block, whichever path the handler
            // leaves by.
            bdirect = false;
            DataTable dtSelectedRows = new DataTable();
            DataTable reSelected = new DataTable();
            DataTable reSelectedOri = new DataTable();
            int _nStageID = 0;
            // Receives the STAGE_TYPE of the chosen stage; the value 3 switches the search to
            // IUserOrigin 0, and any other value, including -1 when the stage is not found, gives
            // 1.
            int nIsStageFlowLocked = -1;
            int nReturn = -1;
            try
            {
                // When oDsDeatils holds no rows, dtSelectedRows stays an empty table with no
                // columns, so no request rows are built later.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Only rows whose ICHK column is 1 count as checked items to reassign.
                    var matchedRows = oDsDeatils.Tables[0].Select("ICHK=1");

                    if (matchedRows != null && matchedRows.Length > 0)
                    {
                        // CopyToDataTable returns a new table that belongs to no DataSet, which
                        // allows it to be added to FilterErrords later for error reporting.
                        dtSelectedRows = matchedRows.CopyToDataTable();
                    }
                    else
                    {
                        // With nothing checked, the message depends on whether the items are
                        // documents or tasks; any other object type falls through with an empty
                        // selection.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                        }

                    }
                }
                dtSelectedRows.AcceptChanges();
                int[] selectedRows = new int[100];
                string sLoginName = string.Empty;
                //Check whether Grid has a Focused View

                GridView oView = null;
                // The direct cast throws if the focused view is not a GridView, and the outer
                // catch turns that into a message box and an error-log entry.
                oView = (GridView)gcCCResources.FocusedView;
                if (oView == null) return;
                // GetSelectedRows returns the row handles of the focused view; the 100-element
                // array allocated above is simply replaced.
                selectedRows = (gcCCResources.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                if (selectedRows == null || selectedRows.Length == 0)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                

                // Copy the selected user resources into a temporary table

                if (selectedRows.Length > 0)
                {
                    try
                    {
                        // Copies the whole bound list of CC resources. reSelectedOri keeps the
                        // full list for the later check for users who hold all items, while
                        // reSelected is emptied and refilled with only the selected rows, keeping
                        // the same columns.
                        reSelected = ((DataView)gcCCResources.FocusedView.DataSource).ToTable();
                        reSelectedOri = reSelected.Copy();
                        reSelected.Rows.Clear();

                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            try
                            {
                                // GetDataRow maps each handle to its source row; a row that fails
                                // to import is skipped silently, and the count check returns from
                                // the handler if nothing has been imported yet.
                                reSelected.ImportRow(((GridView)gcCCResources.FocusedView).GetDataRow(selectedRows[i]));
                                // If no row was taken over then just quit the function
                                if (reSelected != null && reSelected.Rows.Count == 0) return;
                            }
                            catch
                            {}
                        }

                    }
                    catch
                    {

                    }
                }

                reSelected.AcceptChanges();

                // A stage must be chosen: exactly one diagram item must be selected and it must be
                // a Node, otherwise M_17498 is shown and nothing is processed.
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                {
                    Node oSelectedFlowItem = (Node)afWorkFlow.SelectedItems[0];
                    // The node's Url holds the stage id as text; Convert.ToInt32 throws on
                    // non-numeric text, which ends in the outer catch.
                    _nStageID = Convert.ToInt32(oSelectedFlowItem.Url.ToString());
                    if (oDsResource != null && oDsResource.Tables.Count > 0 && oDsResource.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row for the stage in oDsResource.Tables[0] is read for
                        // its STAGE_TYPE.
                        var columnValuesArray = oDsResource.Tables[0].Select("STAGE_ID=" + _nStageID);
                        if (columnValuesArray.Length > 0)
                        {
                            nIsStageFlowLocked = (oTools.ConvertToInt(columnValuesArray[0]["STAGE_TYPE"].ToString()));
                        }
                    }
                }
                else
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); return;
                }

                if (dtSelectedRows != null && dtSelectedRows.Rows.Count > 0)
                {

                    if (dtSelectedRows.Columns.Contains("ORDER_ID"))
                    {
                        // TryParse leaves 0 in nOrderID when the first row's ORDER_ID is not a
                        // number.
                        int.TryParse(dtSelectedRows.Rows[0]["ORDER_ID"].ToString(), out nOrderID);

                       // Counts the checked rows that carry the first row's order. For example,
                       // ORDER_IDs 5, 5, 7 give 2 matches against 3 rows, so nOrderID falls back
                       // to -1, while 5, 5, 5 keep 5.
                       var columnValuesArray=  dtSelectedRows.Select("ORDER_ID = " + nOrderID);

                        if (columnValuesArray == null || columnValuesArray.Length == 0 || dtSelectedRows.Rows.Count != columnValuesArray.Length)
                        {
                            nOrderID = -1; 
                            
                        }
                    }
                }

                var oSearch = new CommomSearch(ref oTools);
                if (nIsStageFlowLocked == 3)
                {
                    oSearch.IUserOrigin = 0;
                }
                else
                {
                    oSearch.IUserOrigin = 1;
                }
                if (nOrderID != -1)
                {
                    // The project-team search fills oDsReplace by ref; when no table exists yet,
                    // an empty one with LOGIN_NAME, USER_NAME and ROW_STATUS columns is prepared
                    // before the call.
                    if (oDsReplace == null || oDsReplace.Tables.Count == 0)
                    {
                        if (oDsReplace == null)
                        {
                            oDsReplace = new DataSet();

                        }


                        DataTable dtUsers = new DataTable();
                        dtUsers.Columns.Add("LOGIN_NAME", typeof(string));
                        dtUsers.Columns.Add("USER_NAME", typeof(string));
                        dtUsers.Columns.Add("ROW_STATUS", typeof(string));
                        oDsReplace.Tables.Add(dtUsers);
                        oDsReplace.AcceptChanges();
                    }

                    nReturn = oSearch.Get_SelectProjectTeam(nOrderID.ToString(), ref oDsReplace, ref sLoginName, false);
                }
                else
                {
                    // Without a common order, the general user picker fills oDsReplace instead.
                    nReturn = oSearch.Get_SelectUsers(ref oDsReplace, ref sLoginName, false, null);
                }
                // Replacement goes ahead only on return code 1 with at least one user chosen;
                // otherwise no request is built and the handler goes straight to the refresh.
                if (nReturn == 1 && oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                {
                        // Drop replacement users that are already among the selected resources
                        if (
                            reSelected != null
                            && reSelected.Rows.Count > 0
                            )
                        {
                            DataRow[] foundRows;
                            // Selected resources with STATUS All or Some are already assigned to
                            // the items, so any candidate with the same login is removed rather
                            // than queued as a replacement.
                            foundRows = reSelected.Select("STATUS = 'All' OR STATUS = 'Some'");

                            if (foundRows != null && foundRows.Length > 0)
                            {
                                for (int i = 0; i < foundRows.Length; i++)
                                {
                                    DataRow[] foundRows1;
                                    // Login names go through oTools.CompileSQL before being placed
                                    // inside the quoted filter expression; every matching
                                    // candidate row is removed, duplicates included.
                                    foundRows1 = oDsReplace.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(foundRows[i]["LOGIN_NAME"].ToString()) + "'");

                                    if (foundRows1 != null && foundRows1.Length > 0)
                                    {
                                        for (int j = 0; j < foundRows1.Length; j++)
                                        {
                                            oDsReplace.Tables[0].Rows.Remove(foundRows1[j]);
                                        }
                                    }
                                }
                            }
                        }
                        oDsReplace.AcceptChanges();

                        // Drop replacement users that already hold all of the items
                        if (
                            reSelectedOri != null
                            && reSelectedOri.Rows.Count > 0
                            )
                        {
                            DataRow[] foundRows;
                            // This second pass uses the full CC list, not just the selection, so
                            // any user with STATUS All is dropped from the candidates whether or
                            // not it was selected.
                            foundRows = reSelectedOri.Select("STATUS = 'All'");

                            if (foundRows != null && foundRows.Length > 0)
                            {
                                for (int i = 0; i < foundRows.Length; i++)
                                {
                                    DataRow[] foundRows1;
                                    foundRows1 = oDsReplace.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(foundRows[i]["LOGIN_NAME"].ToString()) + "'");

                                    if (foundRows1 != null && foundRows1.Length > 0)
                                    {
                                        for (int j = 0; j < foundRows1.Length; j++)
                                        {
                                            oDsReplace.Tables[0].Rows.Remove(foundRows1[j]);
                                        }
                                    }
                                }
                            }
                        }
                        // After both passes oDsReplace may have no rows left, and in that case the
                        // loop below adds nothing to the request.
                        oDsReplace.AcceptChanges();

                    DataSet dsSchemaWf = new DataSet();
                    string[] warningError = null;
                    cWorkFlow cwrkFlow = new cWorkFlow(ref oTools);
                    NucleusEnumerators.ReturnCode_Nucleus ret = NucleusEnumerators.ReturnCode_Nucleus.Invalid_Return_Code;
                    // Fetches the empty request schema for ReassignResource, whose INPUT_RESOURCES
                    // and INPUT_MAIN tables are filled below; a Failure return throws M_5988,
                    // which the outer catch shows and logs.
                    ret = cwrkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.ReassignResource, ref dsSchemaWf, ref warningError);
                    if (ret == NucleusEnumerators.ReturnCode_Nucleus.Failure)
                    {
                        throw new System.Exception(MsgManager.GetMessage("M_5988"));
                    }
                    // i1 becomes the PROCESS_ID that ties INPUT_RESOURCES rows to their INPUT_MAIN
                    // row; it counts checked items from 1 and is incremented before the lookup, so
                    // a skipped item leaves a gap in the numbering.
                    int i1 = 0;
                    if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dtSelectedRows.Rows.Count; i++)
                        {
                            int nRId = 0;
                            int nRunId = 0;
                            // Any error on one item is swallowed here and the loop moves on to the
                            // next checked item.
                            try
                            {
                                int.TryParse(dtSelectedRows.Rows[i]["OBJECT_ID"].ToString(), out nRId);
                                int.TryParse(dtSelectedRows.Rows[i]["RUN_ID"].ToString(), out nRunId);
                             
                                i1++;

                                DataRow[] dr1;
                                // Only the first selected CC resource, reSelected.Rows[0], is
                                // replaced; its routing rows are found in oDsResource.Tables[1] by
                                // stage, run, object and login name, and an item with no such row
                                // produces no request.
                                dr1 = oDsResource.Tables[1].Select("STAGE_ID =  " + _nStageID + " AND RUN_ID = " + nRunId + " AND OBJECT_ID = " + nRId + " AND LOGIN_NAME =  '" + oTools.CompileSQL(reSelected.Rows[0]["LOGIN_NAME"].ToString()) + "'");

                                if (dr1 != null && dr1.Length > 0)
                                {
                                    for (int a = 0; a < dr1.Length; a++)
                                    {                                 
                                        // For each routing row, the current resource gets a Delete
                                        // entry and each remaining candidate an Add entry on the
                                        // same ROUTING_SUB_ID, all sharing the item's PROCESS_ID.
                                        // For example, one routing row and two candidates yield
                                        // three INPUT_RESOURCES rows and one INPUT_MAIN row.
                                        var row = dsSchemaWf.Tables["INPUT_RESOURCES"].NewRow();
                                        row["PROCESS_ID"] = i1;
                                        row["ROUTING_SUB_ID"] = dr1[a]["ROUTING_SUB_ID"];
                                        row["LOGIN_NAME"] = dr1[a]["LOGIN_NAME"];
                                        row["RESOURCE_TYPE"] = (int)NucleusEnumerators.WorkFlow.ResourceType.User;
                                        row["ADD_UPDATE_DELETE_REOPEN"] = (int)NucleusEnumerators.WorkFlow.AddUpdateDeleteValues.Delete;
                                        dsSchemaWf.Tables["INPUT_RESOURCES"].Rows.Add(row);

                                        if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                                        {
                                            for (int j = 0; j < oDsReplace.Tables[0].Rows.Count; j++)
                                            {

                                                var row1 = dsSchemaWf.Tables["INPUT_RESOURCES"].NewRow();
                                                row1["PROCESS_ID"] = i1;
                                                row1["ROUTING_SUB_ID"] = dr1[a]["ROUTING_SUB_ID"];
                                                row1["LOGIN_NAME"] = oDsReplace.Tables[0].Rows[j]["LOGIN_NAME"];
                                                row1["RESOURCE_TYPE"] = (int)NucleusEnumerators.WorkFlow.ResourceType.User;
                                                row1["ADD_UPDATE_DELETE_REOPEN"] = (int)NucleusEnumerators.WorkFlow.AddUpdateDeleteValues.Add;
                                                dsSchemaWf.Tables["INPUT_RESOURCES"].Rows.Add(row1);

                                            }

                                            // The INPUT_MAIN row is added inside the routing-row
                                            // loop, so an item with two routing rows gets two
                                            // INPUT_MAIN rows with the same PROCESS_ID.
                                            var row2 = dsSchemaWf.Tables["INPUT_MAIN"].NewRow();
                                            row2["PROCESS_ID"] = i1;
                                            row2["RUN_ID"] = nRunId;
                                            row2["STAGE_ID"] = _nStageID;
                                            row2["ROUTING_COMMENTS"] = MsgManager.GetMessage("M_17064");
                                            dsSchemaWf.Tables["INPUT_MAIN"].Rows.Add(row2);
                                        }


                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }

                    }

                    

                    // Reset so that the result checked below comes from processing, not from
                    // GetSchema.
                    ret = NucleusEnumerators.ReturnCode_Nucleus.Invalid_Return_Code;
                    object loParameter = null;
                    // More than 40 INPUT_MAIN rows trigger the prompt; 40 or fewer run
                    // synchronously without asking.
                    if (dsSchemaWf != null && dsSchemaWf.Tables.Count > 0 && dsSchemaWf.Tables["INPUT_MAIN"].Rows.Count > 40)
                    {
                        if (MessageBox.Show("There are " + dsSchemaWf.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Answering Yes processes the batch synchronously and keeps the real
                            // return code.
                            ret = cwrkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ReassignResource, ref dsSchemaWf, ref warningError);
                        
                        }
                        else
                        {
                            // Answering No sends the batch to WFProcessAsync with message M_5109
                            // as its parameter, and ret is set to Success at once, so the summary
                            // text is written before the background run finishes.
                            loParameter = MsgManager.GetMessage("M_5109");
                            cwrkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.ReassignResource, ref dsSchemaWf, ref warningError, loParameter);
                            ret = NucleusEnumerators.ReturnCode_Nucleus.Success;

                        }
                    }
                    else
                    {
                        ret = cwrkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ReassignResource, ref dsSchemaWf, ref warningError);
                    }
                    // Error reporting needs warnings plus at least one row in the first schema
                    // table, whose RUN_ID, STAGE_ID, _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_
                    // columns are read below.
                    if (warningError != null && warningError.Length > 0)
                    {
                        if (dsSchemaWf != null && dsSchemaWf.Tables.Count > 0 && dsSchemaWf.Tables[0].Rows.Count > 0)
                        {
                            DataSet FilterErrords = new DataSet();
                            
                            // dtSelectedRows itself, not a copy, becomes the table of
                            // FilterErrords, so the removals and the merge below change it.
                            if(dtSelectedRows != null && dtSelectedRows.Rows.Count > 0)
                                FilterErrords.Tables.Add(dtSelectedRows);
                               

                            // The RUN_ID plus STAGE_ID key lets Merge below match result rows to
                            // item rows and add the status and error columns to them, rather than
                            // appending new rows.
                            FilterErrords.Tables[0].PrimaryKey = new DataColumn[] { FilterErrords.Tables[0].Columns["RUN_ID"], FilterErrords.Tables[0].Columns["STAGE_ID"] };
                            // Runs backwards because rows are removed inside the loop; a checked
                            // item whose RUN_ID does not appear in the results is dropped together
                            // with every row sharing that RUN_ID.
                            for (int m = FilterErrords.Tables[0].Rows.Count - 1; m >= 0; m--)
                            {

                                DataRow[] drDSMathched = null;
                                drDSMathched = dsSchemaWf.Tables[0].Select("RUN_ID=" + FilterErrords.Tables[0].Rows[m]["RUN_ID"]);
                                // Filter 1
                                if (drDSMathched != null && drDSMathched.Length == 0)
                                {
                                    DataRow[] drDSMathchedededed = FilterErrords.Tables[0].Select("RUN_ID=" + FilterErrords.Tables[0].Rows[m]["RUN_ID"]);
                                    if (drDSMathchedededed != null && drDSMathchedededed.Length > 0)
                                    {
                                        for (int k = 0; k < drDSMathchedededed.Length; k++)
                                        {
                                            FilterErrords.Tables[0].Rows.Remove(drDSMathchedededed[k]);
                                        }
                                    }
                                }
                            }

                         #region Show the error document list files

                            // Takes the distinct result rows per run and stage and merges them in;
                            // the columns missing from the item table are added by the merge's
                            // default schema action.
                            FilterErrords.Tables[0].Merge(new DataView(dsSchemaWf.Tables[0]).ToTable(true, new string[] { "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" }));


                            if (sOBJECTtype == "DOC")
                            {
                                // Offers the failure list with No as the default button; answering
                                // No skips the display.
                                if (MessageBox.Show(MsgManager.GetMessage("M_17513"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    // Builds distinct rows over the document columns; failed items
                                    // are then picked as rows with ProcessStatus '-1' and a
                                    // non-empty OBJECT_NAME.
                                    DataTable dtEr = new DataTable();
                                    // Get the distinct value of each column
                                    dtEr = new DataView(FilterErrords.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME",
                                    "OBJECT_DESC",
                                    "DOC_GENO",
                                    "SHEET_NO",
                                    "_PROCESS_STATUS_",
                                    "_NUCLEUS_ERROR_MESSAGE_"});

                                    // The renames give the columns readable headers and let the
                                    // filter below refer to ProcessStatus.
                                    if (dtEr.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtEr.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtEr.Columns.Contains("_PROCESS_STATUS_"))
                                        dtEr.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                    DataRow[] drRow = null;
                                    drRow = dtEr.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                    if (drRow != null && drRow.Length > 0)
                                    {
                                        DataSet dsError = new DataSet();
                                        dsError = new DataSet();
                                        // Merging a row array into an empty DataSet creates a
                                        // table with those rows' schema and data.
                                        dsError.Merge(drRow);

                                        if (dsError.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            dsError.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                        if (dsError.Tables[0].Columns.Contains("OBJECT_DESC"))
                                            dsError.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                        if (dsError.Tables[0].Columns.Contains("DOC_GENO"))
                                            dsError.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                        if (dsError.Tables[0].Columns.Contains("SHEET_NO"))
                                            dsError.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";



                                        if (dsError != null && dsError.Tables.Count > 0 && dsError.Tables[0].Rows.Count > 0)
                                        {
                                            // The status column is dropped before display, since
                                            // every row shown has the value -1.
                                            dsError.Tables[0].Columns.Remove("ProcessStatus");
                                            // frmHelpGrid shows dsError modally under the title
                                            // from M_17501.
                                            frmHelpGrid oHelpGrid = new frmHelpGrid(MsgManager.GetMessage("M_17501"), dsError, "Login Name");
                                            oHelpGrid.ShowDialog();
                                        }
                                    }
                                }

                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                // Same flow for tasks, with task genealogy and project columns and
                                // the title from M_17502.
                                if (MessageBox.Show(MsgManager.GetMessage("M_17514"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    DataTable dtEr = new DataTable();
                                    // Get the distinct value of each column
                                    dtEr = new DataView(FilterErrords.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME",
                                    "TASK_GENO",
                                    "PROJ_NO",
                                    "_PROCESS_STATUS_",
                                    "_NUCLEUS_ERROR_MESSAGE_"});

                                    if (dtEr.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtEr.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtEr.Columns.Contains("_PROCESS_STATUS_"))
                                        dtEr.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                    DataRow[] drRow = null;
                                    drRow = dtEr.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                    if (drRow != null && drRow.Length > 0)
                                    {
                                        DataSet dsError = new DataSet();
                                        dsError = new DataSet();
                                        dsError.Merge(drRow);
                                        
                                        // Make the column names more readable
                                        if (dsError.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            dsError.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                        if (dsError.Tables[0].Columns.Contains("TASK_GENO"))
                                            dsError.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                        if (dsError.Tables[0].Columns.Contains("PROJ_NO"))
                                            dsError.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";


                                        if (dsError != null && dsError.Tables.Count > 0 && dsError.Tables[0].Rows.Count > 0)
                                        {
                                            dsError.Tables[0].Columns.Remove("ProcessStatus");
                                            frmHelpGrid oHelpGrid = new frmHelpGrid(MsgManager.GetMessage("M_17502"), dsError, "Login Name");
                                            oHelpGrid.ShowDialog();
                                        }
                                    }
                                }

                            }

                            #endregion

                        }

                       


                    }
                        
                     // Runs after a synchronous success and after every background submission,
                     // since ret was set to Success on that path.
                     if (ret == NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        string sloginName = string.Empty;
                      
                            if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                            {
                                if (sOBJECTtype == "DOC")
                                {
                                    // Joins the candidate login names with commas; for example,
                                    // userA and userB give "userA,userB".
                                    sloginName = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));

                                    // text accumulates across clicks: each success adds one line
                                    // made of M_17515, the replaced login, M_17516, the new logins
                                    // and M_17517, followed by a newline; tasks end the line with
                                    // M_17518 instead.
                                    if (text.Length > 0)
                                        text = text + MsgManager.GetMessage("M_17515") + reSelected.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sloginName + MsgManager.GetMessage("M_17517") + System.Environment.NewLine;
                                    else
                                        text = MsgManager.GetMessage("M_17515") + reSelected.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sloginName + MsgManager.GetMessage("M_17517") + System.Environment.NewLine;
                                    }
                                else if (sOBJECTtype == "TSK")
                                {
                                    sloginName = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));

                                    if (text.Length > 0)
                                        text = text + MsgManager.GetMessage("M_17515") + reSelected.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sloginName + MsgManager.GetMessage("M_17518") + System.Environment.NewLine;
                                    else
                                        text = MsgManager.GetMessage("M_17515") + reSelected.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sloginName + MsgManager.GetMessage("M_17518") + System.Environment.NewLine;
                                }
                            }
                            
                            
                            // txtComm shows the accumulated text and is set even when oDsReplace
                            // has no rows.
                            txtComm.Text = text;
                        

                    }
                }

                // The refresh runs after any completed pass, including a cancelled or empty
                // search, but not after the early returns above.
                RefreshUserToCCList();
                
                // Re-invokes the diagram click handler with the same sender and event arguments.
                afWorkFlow_Click(sender, e);
                

            }
            catch (System.Exception ex)
            {
                // Any exception in the handler, including the GetSchema failure thrown above, is
                // shown first and then logged; a failure while logging is swallowed.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                
            }
            finally
            {
                // Clearing oDsReplace makes the next click start with no candidate set, so the
                // project-team branch rebuilds its table.
                oDsReplace = null;
                bdirect = true;
            }
        }
    }
}
