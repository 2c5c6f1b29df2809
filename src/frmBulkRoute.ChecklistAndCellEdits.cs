/*
 * Shows the user a modal checklist of bulk routing results and handles date edits and clicks in
 * the bulk routing grids. ShowBulkDocChecklist filters the results, which come either from a
 * PROCESS_DETAILS table or from INPUT_MAIN rows merged into a table the caller supplies. It passes
 * them to ShowBulkDocChecklistWindow, which trims columns, sets captions and opens
 * frmBulkDocChecklistPopup, and then reports through bContinueProcess and the return code whether
 * the user pressed OK. The grid handlers copy an edited PLAN_DATE into DUE_DATE of the stage
 * properties for the selected stage and forward the row to PlannedDateResources; click handlers
 * pass the row's OBJECT_ID to CanOverridePlanDate. All handlers share the form's oDsBulkRoute,
 * oDsStageProp and oTools and the current selection of the grids and the stage tree.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Shared;
using System.Collections.Generic;
namespace Workflow
{
    public partial class frmBulkRoute : System.Windows.Forms.Form
    {
        /// <summary>
        /// Decides whether bulk processing goes on after the result rows are shown to the user. It
        /// returns Success with bContinueProcess true when there is nothing to show or the user
        /// accepts the dialog, and Failed with bContinueProcess false when the dialog closes any
        /// other way. When PROCESS_DETAILS is absent or empty and INPUT_MAIN lacks
        /// _PROCESS_STATUS_, neither branch runs: the result is Failed and bContinueProcess is left
        /// as the caller set it. When INPUT_MAIN is missing too, the column test throws and a
        /// message box is shown.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ShowBulkDocChecklist(DataSet oDsBulkRoute, DataSet oDsInput, DataSet oDsHelp, ref bool bContinueProcess, bool ShowOnlyFailedItems, bool bConsiderWarnings)
        {
            DataSet o_ds_PopulateBulkDoc=new DataSet();
            NucleusEnumerators.ReturnCode_Nucleus o_ReturnData = NucleusEnumerators.ReturnCode_Nucleus.Failed;
            DataSet o_ds_Display = new DataSet();
            DataRow[] o_DR_Process;
            DataTable oDT_DISPLAY = new DataTable();
            string s_exception = string.Empty;
            // Receives the dialog outcome from ShowBulkDocChecklistWindow. It starts at 0 and
            // becomes 1 only when the user presses OK.
            int iContinue = 0;

            try
            {
                o_ds_PopulateBulkDoc = oDsInput;

                // First branch: the per-object results arrive in a non-empty PROCESS_DETAILS
                // table.
                if (oDsInput.Tables.Contains("PROCESS_DETAILS") && oDsInput.Tables["PROCESS_DETAILS"].Rows.Count > 0)
                {
                    // oDsHelp is a by-value parameter, so this new DataSet replaces it only inside
                    // this method and the caller's object is not touched in this branch.
                    oDsHelp = new DataSet();
                    if (ShowOnlyFailedItems == true)
                    {
                        if (bConsiderWarnings == true)
                        {
                            // With warnings considered, rows whose PROCESS_STATUS equals either
                            // the SuccessWithWarnings or the Failed enum value are kept. The casts
                            // to int make the filter compare numbers.
                            o_DR_Process = oDsInput.Tables["PROCESS_DETAILS"].Select("PROCESS_STATUS=" + (int)NucleusEnumerators.PROCESS_STATUS.SuccessWithWarnings + " OR PROCESS_STATUS=" + (int)NucleusEnumerators.PROCESS_STATUS.Failed);
                            // CopyToDataTable throws on an empty row array, so an empty match
                            // falls back to Clone, which has the schema but no rows. That empty
                            // table later skips the dialog and lets processing continue.
                            oDT_DISPLAY = o_DR_Process.Length > 0 ? o_DR_Process.CopyToDataTable() : oDsInput.Tables["PROCESS_DETAILS"].Clone();
                        }
                        else
                        {
                            o_DR_Process = oDsInput.Tables["PROCESS_DETAILS"].Select("PROCESS_STATUS=" + (int)NucleusEnumerators.PROCESS_STATUS.Failed);
                            oDT_DISPLAY = o_DR_Process.Length > 0 ? o_DR_Process.CopyToDataTable() : oDsInput.Tables["PROCESS_DETAILS"].Clone();
                        }
                    }
                    else
                    {
                        // Unfiltered, the live input table is used as is; the Copy below keeps
                        // oDsHelp apart from it.
                        oDT_DISPLAY = oDsInput.Tables["PROCESS_DETAILS"];
                    }

                    if (oDsInput.Tables.Contains("INPUT_MAIN"))
                    {
                        // Rows marked '-1' in INPUT_MAIN are deleted on the caller's own DataSet,
                        // so the caller no longer sees them after this call, whether or not the
                        // user later accepts the dialog.
                        o_DR_Process = oDsInput.Tables["INPUT_MAIN"].Select("_PROCESS_STATUS_ = '-1'");

                        if (o_DR_Process.Length > 0)
                        {
                            for (int i = 0; i < o_DR_Process.Length; i++)
                            {
                                o_DR_Process[i].Delete();
                            }
                        }
                        // AcceptChanges turns the Deleted rows into real removals; without it they
                        // would stay in the table with RowState Deleted.
                        oDsInput.AcceptChanges();
                    }

                    // ShowBulkDocChecklistWindow picks its layout by testing Tables[0].TableName.
                    // Setting the name here, however oDT_DISPLAY was produced, makes it use the
                    // PROCESS_DETAILS layout.
                    oDT_DISPLAY.TableName = "PROCESS_DETAILS";
                    // A DataTable can belong to only one DataSet. In the unfiltered case
                    // oDT_DISPLAY still belongs to oDsInput, so a copy is added instead.
                    oDsHelp.Tables.Add(oDT_DISPLAY.Copy());
                    oDsHelp.AcceptChanges();

                    o_ReturnData = NucleusEnumerators.ReturnCode_Nucleus.Success;

                    // Only a non-empty result opens the dialog. bContinueProcess is set to false
                    // first, so any outcome other than OK leaves it false.
                    if (oDsHelp != null && oDsHelp.Tables.Count > 0 && oDsHelp.Tables[0].Rows.Count > 0)
                    {
                        bContinueProcess = false;
                        ShowBulkDocChecklistWindow(oDsBulkRoute, oDsHelp, ref iContinue);

                        // Only OK sets iContinue to 1. Cancelling, closing the window or an
                        // exception inside the window leaves it at 0, and the Success already
                        // assigned is turned back into Failed.
                        if (iContinue == 1)
                        {
                            bContinueProcess = true;
                        }
                        else
                            o_ReturnData = NucleusEnumerators.ReturnCode_Nucleus.Failed;
                    }
                    else
                    {
                        bContinueProcess = true;
                    }
                }
                else if (oDsInput.Tables["INPUT_MAIN"].Columns.Contains("_PROCESS_STATUS_"))
                {
                    // Second branch: INPUT_MAIN carries a _PROCESS_STATUS_ column, and the caller
                    // must pass an oDsHelp whose first table already holds at least one row. The
                    // INPUT_MAIN rows are merged into that table.
                    if (!(oDsHelp != null && oDsHelp.Tables.Count > 0 && oDsHelp.Tables[0].Rows.Count > 0))
                    {
                        throw new Exception("Insufficient data supplied.");
                    }

                    if (ShowOnlyFailedItems)
                    {
                        // Merge adds INPUT_MAIN's rows to oDsHelp's first table. Under the default
                        // MissingSchemaAction.Add it also adds any of INPUT_MAIN's columns that
                        // the table lacks. Where the table has a primary key, a row with a
                        // matching key updates the existing row.
                        oDsHelp.Tables[0].Merge(oDsInput.Tables["INPUT_MAIN"]);
                        if (bConsiderWarnings == false)
                        {
                            // Without warnings only failures stay, so every row whose status is
                            // not '-1' is deleted. This includes rows that were in the caller's
                            // table before the merge. Example: statuses -1, 1 and 2 leave only the
                            // -1 row.
                            o_DR_Process = oDsHelp.Tables[0].Select("_PROCESS_STATUS_ <> '-1'");
                        }
                        else {
                            // With warnings, only rows with status '1' are deleted, so -1, 2 and
                            // any other values remain. Example: statuses -1, 1 and 2 leave the -1
                            // and 2 rows.
                            o_DR_Process = oDsHelp.Tables[0].Select("_PROCESS_STATUS_ = '1'");
                        }

                        if (o_DR_Process.Length > 0)
                        {
                            for (int i = 0; i < o_DR_Process.Length; i++)
                            {
                                o_DR_Process[i].Delete();
                            }
                        }
                        // Commits the deletions so those rows are gone before the labels are
                        // written and the row count is tested.
                        oDsHelp.AcceptChanges();
                    }
                    else
                    {
                        oDsHelp.Tables[0].Merge(oDsInput.Tables["INPUT_MAIN"]);
                    }

                    // Labels are written into _PROCESS_STATUS_DESC_ only for '-1' (Failure) and
                    // '2' (Warnings); rows with other statuses keep whatever that column already
                    // held. The column must exist in the merged table, or the assignment throws
                    // and the method returns Failed through the message box path.
                    o_DR_Process = oDsHelp.Tables[0].Select("_PROCESS_STATUS_ = '-1'");
                    if (o_DR_Process.Length > 0)
                    {
                        for (int i = 0; i < o_DR_Process.Length; i++)
                        {
                            o_DR_Process[i]["_PROCESS_STATUS_DESC_"] = "Failure";
                        }
                    }
                    oDsHelp.AcceptChanges();

                    o_DR_Process = oDsHelp.Tables[0].Select("_PROCESS_STATUS_ = '2'");
                    if (o_DR_Process.Length > 0)
                    {
                        for (int i = 0; i < o_DR_Process.Length; i++)
                        {
                            o_DR_Process[i]["_PROCESS_STATUS_DESC_"] = "Warnings";
                        }
                    }
                    oDsHelp.AcceptChanges();

                    // Also commits any pending changes on the caller's input DataSet.
                    oDsInput.AcceptChanges();

                    o_ReturnData = NucleusEnumerators.ReturnCode_Nucleus.Success;

                    // Same dialog handling as the first branch: bContinueProcess ends true only
                    // when there are no rows or the user presses OK.
                    if (oDsHelp != null && oDsHelp.Tables.Count > 0 && oDsHelp.Tables[0].Rows.Count > 0)
                    {
                        bContinueProcess = false;
                        ShowBulkDocChecklistWindow(oDsBulkRoute, oDsHelp, ref iContinue);

                        if (iContinue == 1)
                        {
                            bContinueProcess = true;
                        }
                        else
                            o_ReturnData = NucleusEnumerators.ReturnCode_Nucleus.Failed;
                    }
                    else
                    {
                        bContinueProcess = true;
                    }
                }
            }
            catch (Exception o_Exc)
            {
                // Errors are shown to the user, not rethrown. The result is whatever was last
                // assigned: Failed unless a Success assignment had been reached.
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            return o_ReturnData;
        }
        #region ShowBulkDocChecklistWindow
        /// <summary>
        /// Builds a display copy of the first table of oDsBulkDocDetails and shows it modally in
        /// frmBulkDocChecklistPopup. The table name chooses the layout: "PROCESS_DETAILS" gets text
        /// columns computed from the status and object type codes, and any other name is treated as
        /// merged INPUT_MAIN rows. Any exception raised before the dialog opens is swallowed, so no
        /// dialog appears and iContinue keeps its incoming value.
        /// </summary>
        public void ShowBulkDocChecklistWindow(DataSet oDsBulkRoute, DataSet oDsBulkDocDetails, ref int iContinue)
        {

            DataSet _ds = new DataSet();
            try
            {
                if (oDsBulkDocDetails.Tables[0].TableName == "PROCESS_DETAILS")
                {
                    try
                    {
                        // The expression columns are added to the caller's table itself, not to a
                        // copy. If a column of that name already exists, Columns.Add throws and
                        // the empty catch leaves _ds as the empty DataSet created above. The
                        // caption lines then throw into the outer catch. Mapping: 1 gives
                        // "Success", 2 gives "Success With Warnings", any other value gives
                        // "Failure".
                        oDsBulkDocDetails.Tables[0].Columns.Add("PROCESS_STATUS_DESC", typeof(string), "IIF((PROCESS_STATUS = 1 ) ,'Success',IIF((PROCESS_STATUS= 2),'Success With Warnings','Failure'))");
                        
                        // Nested IIF that turns OBJECT_TYPE codes into Nucleus_Objects member
                        // names, since concatenating an enum uses its name. Example: code 3 yields
                        // the name of Nucleus_Objects.Part, and codes with no branch, such as 7,
                        // yield 'Failure'.
                        oDsBulkDocDetails.Tables[0].Columns.Add("OBJECT_TYPE_DESC", typeof(string), "IIF((OBJECT_TYPE = 0 ) ,'" + NucleusEnumerators.Nucleus_Objects.Document + "'"
                            + ",IIF((OBJECT_TYPE= 1),'" + NucleusEnumerators.Nucleus_Objects.BOM + "'"
                            + ",IIF((OBJECT_TYPE= 2),'" + NucleusEnumerators.Nucleus_Objects.Task + "'"
                            + ",IIF((OBJECT_TYPE= 3),'" + NucleusEnumerators.Nucleus_Objects.Part + "'"
                            + ",IIF((OBJECT_TYPE= 4),'" + NucleusEnumerators.Nucleus_Objects.ProdCode + "'"
                            + ",IIF((OBJECT_TYPE= 5),'" + NucleusEnumerators.Nucleus_Objects.ProductFile + "'"
                            + ",IIF((OBJECT_TYPE= 6),'" + NucleusEnumerators.Nucleus_Objects.Project + "'"
                            + ",IIF((OBJECT_TYPE= 8),'" + NucleusEnumerators.Nucleus_Objects.Supplier + "'"
                            + ",IIF((OBJECT_TYPE= 9),'" + NucleusEnumerators.Nucleus_Objects.User + "'"
                            + ",IIF((OBJECT_TYPE= 21),'" + NucleusEnumerators.Nucleus_Objects.ExportParameterSet + "'"
                            + ",IIF((OBJECT_TYPE= 28),'" + NucleusEnumerators.Nucleus_Objects.Property + "'"
                            + ",'Failure')))))))))))"
                            );

                        oDsBulkDocDetails.AcceptChanges();

                        _ds = oDsBulkDocDetails.Copy();
                        // A DataTable refuses to remove a column that is part of its primary key,
                        // so the key is cleared on the copy before columns are stripped.
                        _ds.Tables[0].PrimaryKey = null;

                        // Columns are enumerated on the original and removed by name from the
                        // copy, so the loop index stays valid while _ds shrinks. Kept:
                        // PROCESS_STATUS, OBJECT_TYPE, PROCESS_DESC, OBJECT_DESC, both message
                        // columns and PROCESS_STATUS_DESC. The computed OBJECT_TYPE_DESC is
                        // removed with the rest.
                        for (int i = oDsBulkDocDetails.Tables[0].Columns.Count - 1; i >= 0; i--)
                        {
                            if (oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "PROCESS_STATUS"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "OBJECT_TYPE"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "PROCESS_DESC"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "OBJECT_DESC"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "NUCLEUS_ERRORS_WARNINGS"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "NUCLEUS_ERROR_MESSAGE"
                                && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "PROCESS_STATUS_DESC")
                            {
                                _ds.Tables[0].Columns.Remove(oDsBulkDocDetails.Tables[0].Columns[i].ColumnName);
                            }
                        }
                    }
                    catch { }
                    // These captions need PROCESS_DESC, OBJECT_TYPE, OBJECT_DESC and
                    // PROCESS_STATUS_DESC in the copy. A missing one returns null here and the
                    // outer catch ends the method without a dialog.
                    _ds.Tables[0].Columns["PROCESS_DESC"].Caption = "Process";
                    _ds.Tables[0].Columns["OBJECT_TYPE"].Caption = "Object Type";

                    // A DataColumn caption defaults to its column name, so this test passes unless
                    // Document, Task, Part or BOM had already been set as the caption. The heading
                    // then comes from OBJECT_TYPE in the first row of oDsBulkRoute.
                    if (_ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Document"
                        && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Task"
                        && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Part"
                        && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "BOM")
                    {
                        if (oDsBulkRoute != null
                        && oDsBulkRoute.Tables.Count > 0
                        && oDsBulkRoute.Tables[0].Rows.Count > 0)
                        {

                            // Code mapping: DOC gives "Document Number", TSK gives "Task", PRT
                            // gives "Part" and BOM gives "BOM". In this layout an unknown code
                            // leaves the caption unchanged; only a null or empty oDsBulkRoute
                            // gives "Object".
                            if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                            {
                                if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                    _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Document Number";
                            }
                            else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                    _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Task";
                            }
                            else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                            {
                                if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                    _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Part";
                            }
                            else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
                            {
                                if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                    _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "BOM";
                            }
                        }
                        else
                            _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Object";

                    }

                    _ds.Tables[0].Columns["PROCESS_STATUS_DESC"].Caption = "Status";

                    // Only one message column gets a caption. When both exist,
                    // NUCLEUS_ERROR_MESSAGE keeps its column name as the heading.
                    if (_ds.Tables[0].Columns.Contains("NUCLEUS_ERRORS_WARNINGS"))
                    {
                        _ds.Tables[0].Columns["NUCLEUS_ERRORS_WARNINGS"].Caption = "Warning";
                    }
                    else if (_ds.Tables[0].Columns.Contains("NUCLEUS_ERROR_MESSAGE"))
                    {
                        _ds.Tables[0].Columns["NUCLEUS_ERROR_MESSAGE"].Caption = "Reason for failure";
                    }
                }
                else
                {
                    // Layout for tables not named PROCESS_DETAILS, such as the merged INPUT_MAIN
                    // rows from ShowBulkDocChecklist's second branch.
                    _ds = oDsBulkDocDetails.Copy();
                    _ds.Tables[0].PrimaryKey = null;

                    try
                    {

                        // Keeps OBJECT_NAME, _NUCLEUS_ERROR_MESSAGE_, _PROCESS_STATUS_DESC_,
                        // OBJECT_ID, PROCESS_DESC and NUCLEUS_ERRORS_WARNINGS, and removes every
                        // other column from the copy. If a removal throws, the empty catch ends
                        // the loop and the remaining columns stay.
                        for (int i = 0; i < oDsBulkDocDetails.Tables[0].Columns.Count; i++)
                        {
                            if (oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "OBJECT_NAME"
                                 && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "_NUCLEUS_ERROR_MESSAGE_"
                                 && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "_PROCESS_STATUS_DESC_"
                                 && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "OBJECT_ID")
                            {
                                if (oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "PROCESS_DESC"
                                    && oDsBulkDocDetails.Tables[0].Columns[i].ColumnName != "NUCLEUS_ERRORS_WARNINGS")
                                {
                                    _ds.Tables[0].Columns.Remove(oDsBulkDocDetails.Tables[0].Columns[i].ColumnName);
                                }
                            }
                        }
                    }
                    catch { }
                    // Same caption rule as the PROCESS_DETAILS layout, except that here an unknown
                    // OBJECT_TYPE code also falls back to "Object".
                    if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                    {
                        if (_ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Document"
                            && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Task"
                            && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "Part"
                            && _ds.Tables[0].Columns["OBJECT_DESC"].Caption.ToString() != "BOM")
                        {
                            if (oDsBulkRoute != null
                            && oDsBulkRoute.Tables.Count > 0
                            && oDsBulkRoute.Tables[0].Rows.Count > 0)
                            {
                                if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Document Number";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Task";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Part";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "BOM";
                                }
                                else
                                    _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Object";
                            }
                            else
                                _ds.Tables[0].Columns["OBJECT_DESC"].Caption = "Object";
                        }
                    }
                    // Same rule applied to OBJECT_NAME, which the loop above keeps. Example: a
                    // first oDsBulkRoute row with OBJECT_TYPE "PRT" gives the heading "Part".
                    if (_ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                    {
                        if (_ds.Tables[0].Columns["OBJECT_NAME"].Caption.ToString() != "Document"
                            && _ds.Tables[0].Columns["OBJECT_NAME"].Caption.ToString() != "Task"
                            && _ds.Tables[0].Columns["OBJECT_NAME"].Caption.ToString() != "Part"
                            && _ds.Tables[0].Columns["OBJECT_NAME"].Caption.ToString() != "BOM")
                        {
                            if (oDsBulkRoute != null
                            && oDsBulkRoute.Tables.Count > 0
                            && oDsBulkRoute.Tables[0].Rows.Count > 0)
                            {

                                if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "Document Number";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "Task";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "Part";
                                }
                                else if (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
                                {
                                    if (_ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "BOM";
                                }
                                else
                                    _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "Object";
                            }
                            else
                                _ds.Tables[0].Columns["OBJECT_NAME"].Caption = "Object";
                        }
                    }

                    if (_ds.Tables[0].Columns.Contains("PROCESS_DESC"))
                        _ds.Tables[0].Columns["PROCESS_DESC"].Caption = "Process Description";
                    if (_ds.Tables[0].Columns.Contains("_PROCESS_STATUS_DESC_"))
                        _ds.Tables[0].Columns["_PROCESS_STATUS_DESC_"].Caption = "Status";
                    // Runs after the "Process Description" assignment above, so PROCESS_DESC ends
                    // up headed "Status", the same as _PROCESS_STATUS_DESC_.
                    if (_ds.Tables[0].Columns.Contains("PROCESS_DESC"))
                        _ds.Tables[0].Columns["PROCESS_DESC"].Caption = "Status";

                    // When _NUCLEUS_ERROR_MESSAGE_ is absent, NUCLEUS_ERRORS_WARNINGS must exist.
                    // Otherwise the indexer returns null, the outer catch swallows the exception
                    // and no dialog is shown.
                    if (_ds.Tables[0].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                        _ds.Tables[0].Columns["_NUCLEUS_ERROR_MESSAGE_"].Caption = "Reason for failure";
                    else
                    {
                        _ds.Tables[0].Columns["NUCLEUS_ERRORS_WARNINGS"].Caption = "Warning";
                    }

                }
               
                // The popup gets the form's oTools by reference. ShowDialog blocks until the popup
                // closes; only DialogResult.OK sets iContinue to 1, and any other result leaves
                // the caller's value as it was.
                frmBulkDocChecklistPopup o_OBulkDocChecklistPopup = new frmBulkDocChecklistPopup(oDsBulkRoute, _ds, ref oTools);
                o_OBulkDocChecklistPopup.ShowDialog();
                if (o_OBulkDocChecklistPopup.DialogResult == DialogResult.OK)
                    iContinue = 1;

            }
            catch
            {
                // ignored
            }


        }
        #endregion
        #region ShowManyObjectView
        private void rpDateEdit_Validating(object sender, CancelEventArgs e)
        {

        }

        private void risePlanDate_Leave(object sender, System.EventArgs e)
        {

        }
       /// <summary>
       /// When the plan date editor value changes, this clears PLAN_DATE to DBNull on the
       /// oDsBulkRoute row for the RUN_ID of each selected row in the focused grid view. Here
       /// oDsBulkRoute is the form's member, not a parameter as in the methods above. Rows whose
       /// RUN_ID does not convert to a positive number are skipped. Each change is committed at
       /// once with AcceptChanges, so the row does not stay in the Modified state.
       /// </summary>
       private void risePlanDate_EditValueChanged(object sender, System.EventArgs e)
        {
            int i_runId = 0;
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView oView = (DevExpress.XtraGrid.Views.Grid.GridView)grdTasks.FocusedView;

                int[] i_SelectedRow = oView.GetSelectedRows();
                DataRow drSelectedRow = null;

                if (i_SelectedRow.Length == 0) return;

                for (int i = 0; i < i_SelectedRow.Length; i++)
                {
                    drSelectedRow = oView.GetDataRow(i_SelectedRow[i]);
                    i_runId = oTools.ConvertToInt(drSelectedRow["RUN_ID"].ToString());

                    if (i_runId > 0)
                    {
                        if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
                        {
                            // The filter is built from the integer, e.g. RUN_ID 15 gives "RUN_ID =
                            // 15". Only the first matching row is changed.
                            DataRow[] oDrr = oDsBulkRoute.Tables[0].Select("RUN_ID = " + i_runId);

                            if (oDrr != null && oDrr.Length > 0)
                            {
                                oDrr[0]["PLAN_DATE"] = DBNull.Value;
                                oDsBulkRoute.AcceptChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }
        #endregion
        /// <summary>
        /// After a cell in the task grid changes, this reads OBJECT_ID and PLAN_DATE from the first
        /// selected row of gridViewTask and writes the date to the stage properties through
        /// UpdateStagePropDataSet. It then calls PlannedDateResources with the focused view and the
        /// selection taken on entry. The Document, Part and BOM handlers below follow the same
        /// steps with their own views.
        /// </summary>
        private void gridViewTask_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int iRow_handle = 0;
            DataRow[] drSelected = null;
            // The cast runs before the try, so an exception here is not caught by this handler's
            // catch.
            DevExpress.XtraGrid.Views.Base.ColumnView oView = (DevExpress.XtraGrid.Views.Base.ColumnView)grdTasks.FocusedView;

            cWorkFlow oWork = new cWorkFlow(ref oTools);

            int[] selectRows = oView.GetSelectedRows();

            try
            {
                // Indexing [0] throws when nothing is selected, and the empty catch then ends the
                // handler with no update.
                DataRow drSelectedRow = gridViewTask.GetDataRow(gridViewTask.GetSelectedRows()[0]);

                if (drSelectedRow == null)
                {
                    return;
                }

                int iObject_id = 0;
                string sDate = string.Empty;

                // PostEditor pushes any value still held by the active editor into the row, so the
                // PLAN_DATE read below reflects the edit.
                gridViewTask.PostEditor();

                iObject_id = oTools.ConvertToInt(drSelectedRow["OBJECT_ID"].ToString());
                // An empty or DBNull PLAN_DATE becomes an empty string, which
                // UpdateStagePropDataSet stores as DBNull.
                sDate = drSelectedRow["PLAN_DATE"].ToString();

                UpdateStagePropDataSet(iObject_id, sDate);

                // selectRows comes from grdTasks.FocusedView and was read before PostEditor, while
                // drSelectedRow comes from gridViewTask itself.
                PlannedDateResources(oView, selectRows, ref drSelectedRow, ref iRow_handle);


            }
            catch (Exception)
            {

            }

        }

        private void gridViewDocument_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int iRow_handle = 0;
            DataRow[] drSelected = null;
            DevExpress.XtraGrid.Views.Base.ColumnView oView = (DevExpress.XtraGrid.Views.Base.ColumnView)grdTasks.FocusedView;

            cWorkFlow oWork = new cWorkFlow(ref oTools);

            int[] selectRows = oView.GetSelectedRows();

            try
            {
                // Same steps as the task handler, reading the first selected row of
                // gridViewDocument.
                DataRow drSelectedRow = gridViewDocument.GetDataRow(gridViewDocument.GetSelectedRows()[0]);

                if (drSelectedRow == null)
                {
                    return;
                }

                int iObject_id = 0;
                string sDate = string.Empty;

                gridViewDocument.PostEditor();

                iObject_id = oTools.ConvertToInt(drSelectedRow["OBJECT_ID"].ToString());
                sDate = drSelectedRow["PLAN_DATE"].ToString();

                UpdateStagePropDataSet(iObject_id, sDate);

                PlannedDateResources(oView, selectRows, ref drSelectedRow, ref iRow_handle);

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies a plan date into DUE_DATE of the oDsStageProp.Tables[1] rows for one object and
        /// the first stage selected in xtlNextStages. Nothing happens when no stage is selected, or
        /// when oDsStageProp is null, has fewer than two tables or has an empty first table. No
        /// AcceptChanges is called, so the edits stay as pending row changes. Any exception is
        /// swallowed, for example a date string the DUE_DATE column cannot convert, and it stops
        /// the loop at that row.
        /// </summary>
        private void UpdateStagePropDataSet(int iObject_id, string sDate)
        {
            try
            {
               if( xtlNextStages.Selection.Count==0)
                   return;
                int st_Id=oTools.ConvertToInt (xtlNextStages.Selection[0]["STAGE_ID"].ToString());
                
                if( oDsStageProp!=null && oDsStageProp.Tables.Count>1 && oDsStageProp.Tables[0].Rows.Count>0)
                {
                    // Example: object 42 and stage 7 give the filter "OBJECT_ID=42 AND
                    // STAGE_ID=7", and every matching row gets the date.
                    DataRow[] drr=oDsStageProp.Tables[1].Select("OBJECT_ID="+iObject_id +" AND STAGE_ID="+st_Id);

                    for(int i=0 ;i< drr.Length ;i++)
                    {
                        // Empty or whitespace-only text clears the due date instead of storing an
                        // empty string.
                        if( sDate.Trim().Length>0)
                                drr[i]["DUE_DATE"]=sDate;
                        else
                             drr[i]["DUE_DATE"]= DBNull.Value;
                    }

                }

            }
            catch(Exception )
            {

            }
        }

        private void gridViewPart_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int iRow_handle = 0;
            DataRow[] drSelected = null;
            DevExpress.XtraGrid.Views.Base.ColumnView oView = (DevExpress.XtraGrid.Views.Base.ColumnView)grdTasks.FocusedView;

            cWorkFlow oWork = new cWorkFlow(ref oTools);

            int[] selectRows = oView.GetSelectedRows();

            try
            {
                // Same steps as the task handler, reading the first selected row of gridViewPart.
                DataRow drSelectedRow = gridViewPart.GetDataRow(gridViewPart.GetSelectedRows()[0]);

                if (drSelectedRow == null)
                {
                    return;
                }

                int iObject_id = 0;
                string sDate = string.Empty;

                gridViewPart.PostEditor();

                iObject_id = oTools.ConvertToInt(drSelectedRow["OBJECT_ID"].ToString());
                sDate = drSelectedRow["PLAN_DATE"].ToString();

                UpdateStagePropDataSet(iObject_id, sDate);

                PlannedDateResources(oView, selectRows, ref drSelectedRow, ref iRow_handle);

            }
            catch (Exception)
            {

            }
        }

        private void gridViewBOM_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int iRow_handle = 0;
            DataRow[] drSelected = null;
            DevExpress.XtraGrid.Views.Base.ColumnView oView = (DevExpress.XtraGrid.Views.Base.ColumnView)grdTasks.FocusedView;

            cWorkFlow oWork = new cWorkFlow(ref oTools);

            int[] selectRows = oView.GetSelectedRows();

            try
            {
                // Same steps as the task handler, reading the first selected row of gridViewBOM.
                DataRow drSelectedRow = gridViewBOM.GetDataRow(gridViewBOM.GetSelectedRows()[0]);

                if (drSelectedRow == null)
                {
                    return;
                }

                int iObject_id = 0;
                string sDate = string.Empty;

                gridViewBOM.PostEditor();

                iObject_id = oTools.ConvertToInt(drSelectedRow["OBJECT_ID"].ToString());
                sDate = drSelectedRow["PLAN_DATE"].ToString();

                UpdateStagePropDataSet(iObject_id, sDate);

                PlannedDateResources(oView, selectRows, ref drSelectedRow, ref iRow_handle);

            }
            catch (Exception)
            {

            }
        }


        private void rpDateEdit_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {

            }
            catch (Exception o_Exc)
            {
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Takes the first selected row of the focused grid view and passes its OBJECT_ID to
        /// CanOverridePlanDate. Unlike the Task, Part and BOM click handlers, it does not first
        /// check its own view's SelectedRowsCount. If the focused view is not a GridView, the as
        /// cast gives null and the exception that follows is shown in a message box.
        /// </summary>
        private void gridViewDocument_Click(object sender, EventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView oView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                int[] i_SelectedRow = oView.GetSelectedRows();

                if (i_SelectedRow.Length == 0) return;
                System.Data.DataRow drSelectedRow = oView.GetDataRow(i_SelectedRow[0]);

                int objectRow_Id = 0;
                objectRow_Id = oTools.ConvertToInt(drSelectedRow["OBJECT_ID"].ToString());
                CanOverridePlanDate(objectRow_Id);

                DataRow selectedTask = null;
                if (gridViewDocument.SelectedRowsCount != 0)
                {
                }

            }
            catch (Exception o_Exc)
            {
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void gridViewTask_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow drSelectedRow = null;
                // The check looks at gridViewTask's selection, but the row is read from
                // grdTasks.FocusedView, whichever view that is.
                if (gridViewTask.SelectedRowsCount != 0)
                {
                    DevExpress.XtraGrid.Views.Grid.GridView oView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                    int[] i_SelectedRow = oView.GetSelectedRows();

                    if (i_SelectedRow.Length == 0) return;
                    System.Data.DataRow drSelectedRow1 = oView.GetDataRow(i_SelectedRow[0]);

                    int objectRow_Id = 0;
                    objectRow_Id = oTools.ConvertToInt(drSelectedRow1["OBJECT_ID"].ToString());
                    CanOverridePlanDate(objectRow_Id);
                }

            }
            catch (Exception o_Exc)
            {
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void gridViewPart_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow drSelectedRow = null;
                // Same steps as the task click handler, gated on gridViewPart having a selection.
                if (gridViewPart.SelectedRowsCount != 0)
                {
                    DevExpress.XtraGrid.Views.Grid.GridView oView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                    int[] i_SelectedRow = oView.GetSelectedRows();

                    if (i_SelectedRow.Length == 0) return;
                    System.Data.DataRow drSelectedRow1 = oView.GetDataRow(i_SelectedRow[0]);

                    int objectRow_Id = 0;
                    objectRow_Id = oTools.ConvertToInt(drSelectedRow1["OBJECT_ID"].ToString());
                    CanOverridePlanDate(objectRow_Id);
                }

            }
            catch (Exception o_Exc)
            {
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void gridViewBOM_Click(object sender, EventArgs e)
        {
            try
            {
                DataRow drSelectedRow = null;
                // Same steps as the task click handler, gated on gridViewBOM having a selection.
                if (gridViewBOM.SelectedRowsCount != 0)
                {
                    DevExpress.XtraGrid.Views.Grid.GridView oView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                    int[] i_SelectedRow = oView.GetSelectedRows();

                    if (i_SelectedRow.Length == 0) return;
                    System.Data.DataRow drSelectedRow1 = oView.GetDataRow(i_SelectedRow[0]);

                    int objectRow_Id = 0;
                    objectRow_Id = oTools.ConvertToInt(drSelectedRow1["OBJECT_ID"].ToString());
                    CanOverridePlanDate(objectRow_Id);
                }

            }
            catch (Exception o_Exc)
            {
                MessageBox.Show(o_Exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void xtlRes_ColumnChanged(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
        {

        }

        private void cboResponseCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The combo index is used directly as a row index into oDsResponseDetails.Tables[0],
            // so the combo items must be in the same order as those rows. Index -1, meaning no
            // selection, clears the comment text.
            if (cboResponseCode.SelectedIndex > -1)
            {
                txtDetComm.Text = oDsResponseDetails.Tables[0].Rows[cboResponseCode.SelectedIndex]["RESPONSE"].ToString();

            }
            else
                txtDetComm.Text = "";

        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit Dispose call, when disposing is
            // true; base.Dispose runs in both cases.
            if (disposing)
            {
               if (components != null)
               {
                    components.Dispose();
              }
            }
            base.Dispose(disposing);
        }
    }
}
