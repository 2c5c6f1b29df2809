/*
 * Removes the CC resources selected in the resource grid from every object checked in the details
 * grid, for documents or tasks depending on sOBJECTtype. The click handler checks its inputs in
 * order: at least one checked object in oDsDeatils, at least one selected resource row, no
 * selected row locked, and exactly one workflow node selected, whose Url supplies the stage. After
 * a Yes/No confirmation it fills a schema from Nucleus_GateWay.cWorkFlow with one INPUT_MAIN row
 * per affected object and one INPUT_RESOURCES row per matching resource, then runs the
 * RemoveResource operation in the foreground or, for large batches, optionally in the background.
 * Failed objects can be listed in a grid, a success line is added to the comment box, and the CC
 * list and workflow view are then refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Shared;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Data.Sql;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using System.Diagnostics;
using DevExpress.XtraGrid.Views.Layout;

namespace Workflow
{
    public partial class frmBulkReassignResource : System.Windows.Forms.Form
    {
        #region "Show CC Resources - Routing Module"

        /// <summary>
        /// Every early return below still passes through the finally block, so bdirect is set back
        /// to true however the handler ends, including after the catch.
        /// </summary>
        private void btnRemoveCCResources_Click(object sender, EventArgs e)
        {
            // Cleared for the whole run of the handler and restored only in the finally block at
            // the end.
            bdirect = false;
            #region "Variables"

            int iRunid = 0;
            int iStageID = 0;
      
            DataRow drNewRow;

            #endregion "Variables"
            DataTable dtChange = new DataTable();
            DataTable dtresources = new DataTable();
            try
            {
                // Checked objects are rows of the first details table with ICHK = 1, copied into
                // dtChange so that later steps work on a separate table. If oDsDeatils has no rows
                // at all, dtChange stays an empty table and the build loop adds nothing.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dr = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (dr != null && dr.Length != 0)
                        dtChange = dr.CopyToDataTable();
                    else
                    {
                        // With no checked object, a type-specific message is shown and the handler
                        // stops. For any other object type it falls through with an empty
                        // dtChange.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;

                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;

                        }
                    }
                }
                dtChange.AcceptChanges();




                #region "Get Resource Selected Rows"

                DevExpress.XtraGrid.Views.Grid.GridView oGridView = null;

                int[] iaselectedrows = new int[100];

                // The direct cast raises an exception if the focused view is not a GridView, and
                // the outer catch reports it.
                oGridView = (GridView)gcCCResources.FocusedView;

                if (null == oGridView) return;

                // GetSelectedRows returns grid row handles, not DataTable indexes, so they are
                // turned back into data rows through GetDataRow below.
                iaselectedrows = (gcCCResources.FocusedView as ColumnView).GetSelectedRows();


                #endregion "Get Resource Selected Rows"

                #region "Rows Validation"

                // No selected resource means nothing to remove, so the user is told and the
                // handler returns before any node or confirmation checks.
                if ((iaselectedrows == null) || (iaselectedrows.Length == 0))
                {
                    {
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                #endregion "Rows Validation"

                #region "Resource grid Selected Row"

                if (iaselectedrows.Length != 0)
                {
                    try
                    {
                        // ToTable copies the grid's bound view and Rows.Clear then keeps only its
                        // columns. Each selected handle's row is then imported into that empty
                        // structure, so dtresources holds exactly the selected resources with the
                        // grid's schema.
                        dtresources = ((DataView)gcCCResources.FocusedView.DataSource).ToTable();
                        dtresources.Rows.Clear();
                        for (int i = 0; i < iaselectedrows.Length; i++)
                        {
                            try
                            {

                                    // If an import leaves the table still empty, the handler
                                    // returns without a message. Errors while importing one row
                                    // are ignored and the loop goes on to the next handle.
                                    dtresources.ImportRow(((GridView)gcCCResources.FocusedView).GetDataRow(iaselectedrows[i]));
                                    if (dtresources != null && dtresources.Rows.Count == 0)
                                        return;

                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                #endregion
                dtresources.AcceptChanges();

                // The lock check runs whenever any resource is selected. If any selected row is
                // locked, nothing passes through to the save step.
                if (dtresources != null && dtresources.Rows.Count > 0)
                {
                    DataRow[] drSeq = dtresources.Select("LOCK_SEQUENCE = 1");
                    if (drSeq != null && drSeq.Length != 0)
                    {
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17506"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                #region "Get Node Selected"

                // Exactly one selected item is required and it must be a Lassalle.Flow.Node. Its
                // Url holds the stage ID as integer text; Convert.ToInt32 raises FormatException
                // for other text, which the outer catch shows. The stage ID is written to every
                // INPUT_MAIN row below.
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && (afWorkFlow.SelectedItems[0]) is Lassalle.Flow.Node)
                {
                    Lassalle.Flow.Node oNode = ((Lassalle.Flow.Node)(afWorkFlow.SelectedItems[0]));
                    iStageID = System.Convert.ToInt32(oNode.Url.ToString());
                }
                else
                {
                    {
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                #endregion

                // The confirmation defaults to No (Button2), so pressing Enter cancels. Only DOC
                // and TSK ask; any other object type goes straight on to the save.
                if (sOBJECTtype == "DOC")
                {
                    if (MessageBox.Show(this, oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17559"), 2300197, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                else if(sOBJECTtype == "TSK")
                {
                    if (MessageBox.Show(this, oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17560"), 2300197, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }
                #region "  Save  "
                DataSet dtempschema = new DataSet();
                string[] sErrorMessages = null;
                Nucleus_GateWay.cWorkFlow oWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
                NucleusEnumerators.ReturnCode_Nucleus enReturnCode = (NucleusEnumerators.ReturnCode_Nucleus)(-1);
                
           
                // GetSchema fills dtempschema with the empty tables this operation expects,
                // including INPUT_MAIN and INPUT_RESOURCES. A return code of -1 is treated as
                // failure and raised as an exception, which the catch below shows and logs.
                enReturnCode = oWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.RemoveResource, ref dtempschema, ref sErrorMessages);
                
                if (enReturnCode == (NucleusEnumerators.ReturnCode_Nucleus)(-1))
                {
                    throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                }
                // Generate a Process ID
                int iprocessId = 0;
                // Each checked object gets its own process ID, raised before its resources are
                // matched, so the IDs follow the order of dtChange. Example: with three checked
                // objects where the second matches no resource, INPUT_MAIN gets rows with
                // PROCESS_ID 1 and 3 only.
                for (int iChange = 0; iChange < dtChange.Rows.Count; iChange++)
                {
                    // The resource lookup uses the object's OBJECT_ID. If it does not parse as an
                    // integer, TryParse leaves iRunid at 0.
                    Int32.TryParse(dtChange.Rows[iChange]["OBJECT_ID"].ToString(), out iRunid);
                    iprocessId = iprocessId + 1;
                    for (int ires = 0; ires < dtresources.Rows.Count; ires++)
                    {
                        // Matches the second resource table on the selected row's stage, its login
                        // name (passed through oTools.CompileSQL before quoting) and the current
                        // object. For stage 5, login jdoe and object 12 the filter is STAGE_ID = 5
                        // AND LOGIN_NAME = 'jdoe' AND OBJECT_ID = 12.
                        DataRow[] drResources = oDsResource.Tables[1].Select("STAGE_ID =  " + dtresources.Rows[ires]["STAGE_ID"] + " AND LOGIN_NAME = '" + oTools.CompileSQL(dtresources.Rows[ires]["LOGIN_NAME"].ToString()) + "' AND OBJECT_ID = " + iRunid + "");

                        if (drResources != null && drResources.Length != 0)
                        {

                            for (int di = 0; di < drResources.Length; di++)
                            {
                                // One INPUT_RESOURCES row is written per matching resource row,
                                // carrying that row's ROUTING_SUB_ID and login name under the
                                // current process ID, plus the fixed RESOURCE_TYPE and
                                // ADD_UPDATE_DELETE_REOPEN codes this operation sends.
                                drNewRow = dtempschema.Tables["INPUT_RESOURCES"].NewRow();
                                drNewRow["PROCESS_ID"] = iprocessId;
                                drNewRow["ROUTING_SUB_ID"] = drResources[di]["ROUTING_SUB_ID"];
                                drNewRow["LOGIN_NAME"] = drResources[di]["LOGIN_NAME"].ToString();
                                drNewRow["RESOURCE_TYPE"] = 1;
                                drNewRow["ADD_UPDATE_DELETE_REOPEN"] = 2;
                                dtempschema.Tables["INPUT_RESOURCES"].Rows.Add(drNewRow);

                            }
                            // One INPUT_MAIN row is added per object, however many selected
                            // resources matched it.
                            if (dtempschema.Tables["INPUT_MAIN"].Select("PROCESS_ID = " + iprocessId).Length == 0)
                            {
                                drNewRow = dtempschema.Tables["INPUT_MAIN"].NewRow();
                                drNewRow["PROCESS_ID"] = iprocessId;
                                // RUN_ID is copied from the checked row's own RUN_ID column, while
                                // the lookup above used its OBJECT_ID. Objects with no matching
                                // resource get no INPUT_MAIN row and so are not sent at all.
                                drNewRow["RUN_ID"] = (dtChange.Rows[iChange]["RUN_ID"]);
                                drNewRow["STAGE_ID"] = iStageID;
                                drNewRow["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");
                                dtempschema.Tables["INPUT_MAIN"].Rows.Add(drNewRow);
                            }
                            dtempschema.AcceptChanges();
                        }
                    }
                }

                enReturnCode = (NucleusEnumerators.ReturnCode_Nucleus)(-1);
                object oMessage = null;
                // More than 40 INPUT_MAIN rows triggers a prompt: with 41 objects the user is
                // asked, with 40 the operation runs directly. Yes runs it now and waits; No hands
                // it to WFProcessAsync with the M_5109 message and records return code 1 without
                // waiting for a result.
                if (dtempschema != null && dtempschema.Tables.Count > 0 && dtempschema.Tables["INPUT_MAIN"].Rows.Count > 40)
                {
                    if (MessageBox.Show("There are " + dtempschema.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + WMsg.MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)

                    {
                        enReturnCode = oWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.RemoveResource, ref dtempschema, ref sErrorMessages);

                    }
                    else
                    {
                        oMessage = WMsg.MsgManager.GetMessage("M_5109");

                        oWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.RemoveResource, ref dtempschema, ref sErrorMessages, oMessage);

                        enReturnCode = (NucleusEnumerators.ReturnCode_Nucleus)1;

                    }

                }

                else
                {
                    enReturnCode = oWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.RemoveResource, ref dtempschema, ref sErrorMessages);


                }
                // Failure reporting runs only when the gateway returned error messages and the
                // first schema table still has rows to report on.
                if (sErrorMessages != null && sErrorMessages.Length != 0)
                {
                    if (dtempschema != null && dtempschema.Tables.Count > 0 && dtempschema.Tables[0].Rows.Count > 0)
                    {
                        DataSet dserror = new DataSet();
                        // dtChange is added to dserror as the same table object, so the removals
                        // below also change dtChange. Its key of RUN_ID and STAGE_ID lets the
                        // later Merge find matching rows and fill in their status and error
                        // columns.
                        if (dtChange != null && dtChange.Rows.Count > 0)
                            dserror.Tables.Add(dtChange);
                        dserror.Tables[0].PrimaryKey = new DataColumn[] { dserror.Tables[0].Columns["RUN_ID"], dserror.Tables[0].Columns["STAGE_ID"] };

                        // Walks backwards so that removing a row does not shift the rows still to
                        // be visited. Checked objects whose RUN_ID does not appear in the first
                        // schema table are dropped, which leaves only objects that were sent.
                        for (int i = dserror.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow[] drerror = null;

                            drerror = dtempschema.Tables[0].Select("RUN_ID=" + dserror.Tables[0].Rows[i]["RUN_ID"] + "");
                            if (drerror != null && drerror.Length == 0)
                            {
                                DataRow[] dr11 = dserror.Tables[0].Select("RUN_ID=" + dserror.Tables[0].Rows[i]["RUN_ID"] + "");
                                if (dr11 != null && dr11.Length != 0)
                                {
                                    for (int id = 0; id < dr11.Length; id++)
                                    {
                                        dserror.Tables[0].Rows.Remove(dr11[id]);
                                    }
                                }
                            }
                        }
                        // Brings in _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_ for each RUN_ID
                        // and STAGE_ID pair. The distinct ToTable collapses repeats, so each key
                        // appears once before merging.
                        dserror.Tables[0].Merge(new DataView(dtempschema.Tables[0]).ToTable(true, new string[] { "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" }));
                        if (sOBJECTtype == "DOC")
                        {
                            // The failure grid is shown only if the user answers Yes; its default
                            // button is No.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17509"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                //Instead show the Grid


                                DataTable dtselected = new DataTable();

                                // Keeps the document columns plus status and error, with
                                // duplicates removed, then renames the two gateway columns to
                                // Error and ProcessStatus.
                                dtselected = new DataView(dserror.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });

                                if (dtselected.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtselected.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtselected.Columns.Contains("_PROCESS_STATUS_"))
                                    dtselected.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                DataRow[] dr11 = null;
                                // Only rows whose status is -1 and that have an object name are
                                // listed. If none qualify, no grid is shown.
                                dr11 = dtselected.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (dr11 != null && dr11.Length != 0)
                                {
                                    DataSet oDs = new DataSet();
                                    oDs = new DataSet();
                                    // Merging the rows into an empty DataSet creates a single
                                    // table with their schema, so Tables[0] below is that copy and
                                    // the renames do not touch dtselected.
                                    oDs.Merge(dr11);



                                    if (oDs.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        oDs.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                    if (oDs.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        oDs.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                    if (oDs.Tables[0].Columns.Contains("DOC_GENO"))
                                        oDs.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                    if (oDs.Tables[0].Columns.Contains("SHEET_NO"))
                                        oDs.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";
                                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                                    {
                                        // ProcessStatus was needed only for the filter above and
                                        // is dropped before display. The error text stays visible
                                        // under the Error column.
                                        oDs.Tables[0].Columns.Remove("ProcessStatus");
                                        Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17501"), oDs, "Login Name");
                                        oHelpGrid.ShowDialog();
                                    }

                                }

                            }
                        }
                        else if(sOBJECTtype == "TSK")
                        {
                            // Same flow as the document branch, with task columns and task
                            // captions in the grid.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17510"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                //Instead show the Grid


                                DataTable dtselected = new DataTable();

                                // Uses the task columns TASK_GENO and PROJ_NO in place of the
                                // document description, genealogy and sheet number.
                                dtselected = new DataView(dserror.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });

                                if (dtselected.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtselected.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtselected.Columns.Contains("_PROCESS_STATUS_"))
                                    dtselected.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                DataRow[] dr11 = null;
                                dr11 = dtselected.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (dr11 != null && dr11.Length != 0)
                                {
                                    DataSet oDs = new DataSet();
                                    oDs = new DataSet();
                                    oDs.Merge(dr11);



                                    if (oDs.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        oDs.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (oDs.Tables[0].Columns.Contains("TASK_GENO"))
                                        oDs.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (oDs.Tables[0].Columns.Contains("PROJ_NO"))
                                        oDs.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";
                                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                                    {
                                        oDs.Tables[0].Columns.Remove("ProcessStatus");
                                        // The grid opens modally, so the refresh at the end of the
                                        // handler waits until it is closed.
                                        Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17502"), oDs, "Login Name");
                                        oHelpGrid.ShowDialog();
                                    }

                                }

                            }
                        }
                    }
                }
                // Success needs return code 1 and a non-null but empty error array. Background
                // runs also set code 1, so they reach this branch whenever sErrorMessages comes
                // back empty.
                if (enReturnCode == (NucleusEnumerators.ReturnCode_Nucleus)1
                && sErrorMessages != null && sErrorMessages.Length == 0)
                {
                    // Only the first selected resource's login name appears in the line, however
                    // many resources were selected.
                    if (dtresources != null && dtresources.Rows.Count > 0)
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            // When text already holds lines the new one is appended, otherwise
                            // text is started with it. Each line ends with a newline, so repeated
                            // removals build up one line each in txtComm.
                            if (text.Length > 0)
                            {
                                text = text + WMsg.MsgManager.GetMessage("M_17524") + " " + dtresources.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17511") + Environment.NewLine ?? "";
                            }
                            else
                            {
                                text = WMsg.MsgManager.GetMessage("M_17524") + " " + dtresources.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17511") + Environment.NewLine ?? "";
                            }
                        }
                        else if(sOBJECTtype == "TSK")
                        {
                         if (text.Length > 0)
                            text = text + WMsg.MsgManager.GetMessage("M_17524") + " " + dtresources.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17512") + Environment.NewLine ?? "";
                        else
                            text = WMsg.MsgManager.GetMessage("M_17524") + " " + dtresources.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17512") + Environment.NewLine ?? "";
                        }
                    }
                    // The comment box shows the whole accumulated text, not just the latest line.
                    txtComm.Text = text;
                }
                #endregion "Save"

                // Refreshing runs after both success and failure reporting, but not after a
                // validation return or an exception.
                RefreshUserToCCList();
                afWorkFlow_Click(sender, e);
            }
            catch (Exception exp)
            {
                // Any exception from validation, the gateway or the grids ends here: its message
                // is shown, then the error is logged. A failure while logging is ignored, so the
                // user sees only the first message.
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
        #endregion


    }
}
