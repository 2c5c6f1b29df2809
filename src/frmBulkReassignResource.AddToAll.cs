/*
 * Holds the event handlers of the bulk reassign form that add one login as assignee to many
 * checked objects at the selected workflow stage. Rows ticked through ICHK in oDsDeatils and rows
 * selected in gcResources feed btnAddToAll_Click, which fills a Change_Resource request from
 * cWorkFlow.GetSchema, sends it synchronously or asynchronously, and merges the per-run status
 * back onto the checked rows for a failure grid and a summary line. The summary accumulates in the
 * shared text field and is shown in txtComm. The checkbox, select-all and resource-grid handlers
 * keep ICHK, chkSelectAll and the two buttons in step, and most changes end with
 * RefreshUserToCCList and afWorkFlow_Click.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using Lassalle.XMLFlow;
using Lassalle.Flow;
using Shared;
using WBitsType = System.Int32;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using DevExpress.Data.Filtering;
using DevExpress.XtraTreeList;
using Nucleus_GateWay;
using CustomProperties;
using Nucleus;
using System.Text;
using WMsg;
using Utilities;
namespace Workflow
{
    public partial class frmBulkReassignResource : Form
    {
        private void btnAddToAll_Click(object sender, EventArgs e)
        {
            // bdirect stays false for the whole handler; the finally block sets it back to true,
            // including after the early returns.
            bdirect = false;
            Int32 iObjectid = 0;
            Int32 iRunid = -1;
            Int32 iRunid1 = 0;
            Int32 iStageid = 0;
            Int32 iProcid = 1;
            Int32 iStageid1 = -1;
            DataRow newRow, newrow1;
            Int32 Stepvalue = -1;
            StringBuilder sb = new StringBuilder();
            StringBuilder Str = new StringBuilder();
            DataRow[] rows;
            DataTable dtChkDocs = new DataTable();
            DataTable dtResource = new DataTable();
            try
            {
                // When oDsDeatils has no rows, this check is skipped and dtChkDocs stays an empty
                // table with no columns, so the loop below adds nothing to the request.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // CopyToDataTable builds a new table, so the status columns merged into it
                    // later never touch oDsDeatils.
                    rows = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (rows != null && rows.Length != 0)
                        dtChkDocs = rows.CopyToDataTable();
                    else
                    {
                        // The warning is shown only for DOC or TSK; any other object type falls
                        // through with an empty dtChkDocs.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                int[] rowHandles = new int[100];
                String sMess = string.Empty;
                GridView view = null;
                view = (GridView)gcResources.FocusedView;
                if (view == null)
                    return;
                // With no selected resource row the handler returns without a message, and the
                // finally block still disables btnAddToAll.
                rowHandles = (gcResources.FocusedView as ColumnView).GetSelectedRows();
                if (rowHandles == null || rowHandles.Length == 0)
                {
                    sMess = MsgManager.GetMessage("M_6700");
                    return;
                }
                if (rowHandles.Length > 0)
                {

                    // ToTable copies the grid's schema and rows; the rows are cleared so that only
                    // the selected handles are imported back, and a handle whose import throws is
                    // skipped.
                    dtResource = (DataTable)((DataView)gcResources.FocusedView.DataSource).ToTable();
#region ClearGrid

                    dtResource.Rows.Clear();
                    for (int i = 0; i < rowHandles.Length; i++)
                    {
                        try
                        {
                            dtResource.ImportRow((gcResources.FocusedView as GridView).GetDataRow(rowHandles[i]));
                        }
                        catch { }
                    }

#endregion
                }
                dtResource.AcceptChanges();

                DataSet dsNew = new DataSet();
                string[] sParameters = null;
                Nucleus_GateWay.cWorkFlow myWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus RC = NucleusEnumerators.ReturnCode_Nucleus.GENERAL_ERROR;
                // GetSchema fills dsNew with the empty request tables used below (INPUT_RESOURCES
                // and INPUT_MAIN); only GENERAL_ERROR is treated as failure here.
                RC = myWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.Change_Resource, ref dsNew,
                                           ref sParameters);
                if (RC == NucleusEnumerators.ReturnCode_Nucleus.GENERAL_ERROR)
                {
                    throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                }
                Int32 count = 0;


                // Each checked object adds at most one linked pair of request rows.
                for (int i = 0; i < dtChkDocs.Rows.Count; i++)
                {
                    iObjectid = 0;
                    iRunid = -1;
                    iRunid1 = 0;
                    iStageid = 0;
                    iStageid1 = -1;
                    iProcid = 0;

                    try
                    {
                        int.TryParse(dtChkDocs.Rows[i]["OBJECT_ID"].ToString(), out iObjectid);
                        int.TryParse(dtChkDocs.Rows[i]["RUN_ID"].ToString(), out iRunid1);
                        // The stage comes from the single Node selected in afWorkFlow, whose Url
                        // holds the stage id as text. With none or several selected, the message
                        // is shown and the handler returns before anything is sent, dropping rows
                        // already built.
                        if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                        {
                            Node nNode = (Node)afWorkFlow.SelectedItems[0];
                            iStageid = Convert.ToInt32(nNode.Url.ToString());
                        }
                        else
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        // count rises before the duplicate check, so PROCESS_ID follows the row's
                        // position and can skip numbers: if checked row 2 already has the login,
                        // rows 1 and 3 are sent with PROCESS_ID 1 and 3.
                        count++;
                        // Only the first selected resource login (Rows[0]) is used for every
                        // object. A row already in oDsResource for the same stage, run, object and
                        // login is skipped. With no resource rows, Rows[0] throws and the catch
                        // below skips the object.
                        DataRow[] rowsExisted = oDsResource.Tables[0].Select("STAGE_ID =  " + iStageid + " AND RUN_ID = " + iRunid1 + " AND OBJECT_ID = " + iObjectid +
                                                            " AND LOGIN_NAME =  '" + oTools.CompileSQL(dtResource.Rows[0]["LOGIN_NAME"].ToString()) + "'");
                        if (rowsExisted != null && rowsExisted.Length == 0)
                        {

                            if (dtResource != null && dtResource.Rows.Count > 0)
                            {
                                // The INPUT_RESOURCES row and the INPUT_MAIN row share PROCESS_ID,
                                // which pairs the login with the run and stage it is added to.
                                newRow = dsNew.Tables["INPUT_RESOURCES"].NewRow();
                                newRow["PROCESS_ID"] = count;
                                newRow["LOGIN_NAME"] = dtResource.Rows[0]["LOGIN_NAME"];
                                newRow["RESOURCE_TYPE"] = (Int32)Nucleus.ResourceType.Assignee;
                                newRow["ADD_UPDATE_DELETE_REOPEN"] = (Int32)NucleusEnumerators.WorkFlow.ResourceAction.R_ADD;
                                dsNew.Tables["INPUT_RESOURCES"].Rows.Add(newRow);
                                newrow1 = dsNew.Tables["INPUT_MAIN"].NewRow();
                                newrow1["PROCESS_ID"] = count;
                                newrow1["RUN_ID"] = iRunid1;
                                newrow1["STAGE_ID"] = iStageid;
                                newrow1["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");
                                dsNew.Tables["INPUT_MAIN"].Rows.Add(newrow1);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                RC = NucleusEnumerators.ReturnCode_Nucleus.GENERAL_ERROR;
                bool bAsync=false;
                bool bReported = false;
                object oret=null;
                // More than 40 INPUT_MAIN rows prompt the user; 40 or fewer go straight to the
                // synchronous call.
                if (dsNew != null && dsNew.Tables.Count > 0 && dsNew.Tables["INPUT_MAIN"].Rows.Count > 40)
                {
                    if (MessageBox.Show("There are " + dsNew.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + WMsg.MsgManager.GetMessage("M_16839"),oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Answering Yes runs the synchronous call.
                        RC = myWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.Change_Resource, ref dsNew,ref sParameters);
                    }
                    else
                    {
                        // Any other answer starts the asynchronous call with the M_5109 text
                        // passed as its state object. RC is set to NO_ERRORS at once, so the
                        // summary below treats the batch as sent while it may still be running.
                        oret = WMsg.MsgManager.GetMessage("M_5109");
                        myWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.Change_Resource, ref dsNew, ref sParameters, oret);
                        RC = NucleusEnumerators.ReturnCode_Nucleus.NO_ERRORS;
                        bAsync = true;

                    }
                }
                else
                {
                    RC = myWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.Change_Resource, ref dsNew, ref sParameters);
                }

                



                // The result report is built only when sParameters comes back non-empty and the
                // first request table holds rows.
                if (sParameters != null && sParameters.Length > 0)
                {
                    if (dsNew != null && dsNew.Tables.Count > 0 && dsNew.Tables[0].Rows.Count > 0)
                    {
                        DataSet dsTemp = new DataSet();
                        if (dtChkDocs != null && dtChkDocs.Rows.Count > 0)
                            dsTemp.Tables.Add(dtChkDocs);
                        // The RUN_ID plus STAGE_ID key lets the Merge below write status onto
                        // matching checked rows instead of appending them. For example, a checked
                        // row with run 12 and stage 4 receives the status of the result row 12/4.
                        // Duplicate key pairs make this line throw into the outer catch.
                        dsTemp.Tables[0].PrimaryKey = new System.Data.DataColumn[] { dsTemp.Tables[0].Columns["RUN_ID"], dsTemp.Tables[0].Columns["STAGE_ID"] };

                        // The loop runs backwards because rows are removed while iterating.
                        // Checked rows whose RUN_ID has no row in the first request table are
                        // dropped, so the report covers only runs that were sent.
                        for (int i = dsTemp.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow[] rowsFailde = null;
                            rowsFailde = dsNew.Tables[0].Select("RUN_ID=" + dsTemp.Tables[0].Rows[i]["RUN_ID"]);
                            if (rowsFailde != null && rowsFailde.Length == 0)
                            {
                                DataRow[] rowsRemove = dsTemp.Tables[0].Select("RUN_ID=" + dsTemp.Tables[0].Rows[i]["RUN_ID"]);
                                if (rowsRemove != null && rowsRemove.Length > 0)
                                {
                                    for (int j = 0; j < rowsRemove.Length; j++)
                                    {
                                        dsTemp.Tables[0].Rows.Remove(rowsRemove[j]);
                                    }
                                }
                            }
                        }
                        // ToTable(true, ...) keeps distinct run/stage/status/error rows; the Merge
                        // adds _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_ to dsTemp's table.
                        dsTemp.Tables[0].Merge(new DataView(dsNew.Tables[0]).ToTable(true,"RUN_ID","STAGE_ID","_PROCESS_STATUS_","_NUCLEUS_ERROR_MESSAGE_"));


                    if (sOBJECTtype == "DOC")
                    {
                        // The prompt defaults to No, so the failure grid appears only on an
                        // explicit Yes.
                        if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17499"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {

                            DataTable DtForexel = new DataTable();

                            // The distinct projection keeps the document identifiers with the two
                            // status columns, renamed to Error and ProcessStatus for the filter
                            // and grid.
                            DtForexel = new DataView(dsTemp.Tables[0]).ToTable(true, "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO","_PROCESS_STATUS_","_NUCLEUS_ERROR_MESSAGE_");
                            if (DtForexel.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_")) DtForexel.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                            if (DtForexel.Columns.Contains("_PROCESS_STATUS_")) DtForexel.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                            DataRow[] FailedRows = null;
                            // Status '-1' marks a failed run; rows with an empty OBJECT_NAME are
                            // left out.
                            FailedRows = DtForexel.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                            if (FailedRows != null && FailedRows.Length > 0)
                            {
                                DataSet dsFailedDocs = new DataSet();
                                dsFailedDocs = new DataSet();
                                // Merging the rows into an empty DataSet creates a table with
                                // their schema, whose columns are then renamed to readable
                                // headings.
                                dsFailedDocs.Merge(FailedRows);
                                if (dsFailedDocs.Tables[0].Columns.Contains("OBJECT_NAME")) dsFailedDocs.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                if (dsFailedDocs.Tables[0].Columns.Contains("OBJECT_DESC")) dsFailedDocs.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                if (dsFailedDocs.Tables[0].Columns.Contains("DOC_GENO")) dsFailedDocs.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                if (dsFailedDocs.Tables[0].Columns.Contains("SHEET_NO")) dsFailedDocs.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";
                                if (dsFailedDocs != null && dsFailedDocs.Tables.Count > 0 && dsFailedDocs.Tables[0].Rows.Count > 0)
                                {
                                    // ProcessStatus is only the filter key, so it is removed and
                                    // the grid shows identifiers and Error.
                                    dsFailedDocs.Tables[0].Columns.Remove("ProcessStatus");
                                    frmHelpGrid help = new frmHelpGrid(WMsg.MsgManager.GetMessage("M_17501"), dsFailedDocs, "Login Name");
                                    help.ShowDialog();
                                }
                            }
                        }
                    }
                       else if (sOBJECTtype == "TSK")
                       {
                           // Task counterpart of the document branch above, with task, genealogy
                           // and project columns; it also defaults to No.
                           if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17500"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {

                                DataTable FailedRows = new DataTable();

                                FailedRows = new DataView(dsTemp.Tables[0]).ToTable(true, "OBJECT_NAME", "TASK_GENO", "PROJ_NO","_PROCESS_STATUS_","_NUCLEUS_ERROR_MESSAGE_");
                                if (FailedRows.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_")) FailedRows.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (FailedRows.Columns.Contains("_PROCESS_STATUS_")) FailedRows.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                DataRow[] FailedTasks = null;
                                FailedTasks = FailedRows.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (FailedTasks != null && FailedTasks.Length > 0)
                                {
                                    DataSet dsFailedDocs = new DataSet();
                                    dsFailedDocs = new DataSet();
                                    dsFailedDocs.Merge(FailedTasks);
                                    if (dsFailedDocs.Tables[0].Columns.Contains("OBJECT_NAME")) dsFailedDocs.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (dsFailedDocs.Tables[0].Columns.Contains("TASK_GENO")) dsFailedDocs.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (dsFailedDocs.Tables[0].Columns.Contains("PROJ_NO")) dsFailedDocs.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";
                                    if (dsFailedDocs != null && dsFailedDocs.Tables.Count > 0 && dsFailedDocs.Tables[0].Rows.Count > 0)
                                    {
                                        dsFailedDocs.Tables[0].Columns.Remove("ProcessStatus");
                                        frmHelpGrid help = new frmHelpGrid(WMsg.MsgManager.GetMessage("M_17502"), dsFailedDocs, "Login Name");
                                        help.ShowDialog();
                                    }
                                }
                            }
                        }

                        DataRow[] rowsProcessed = null;
                        // A single row with status '1' is enough to add one summary line for the
                        // login and set bReported, which stops the block below from adding it a
                        // second time.
                        rowsProcessed = dsTemp.Tables[0].Select("_PROCESS_STATUS_ = '1'");
                        if (rowsProcessed != null && rowsProcessed.Length > 0 )
                        {
                            bReported = true;
                            if (sOBJECTtype == "DOC")
                            {
                                // text keeps growing across clicks until
                                // rpiCheckEdit_EditValueChanged clears it; each line is the login
                                // followed by the M_17504 document message.
                                if (text.Length > 0) text = text + dtResource.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine; else text = dtResource.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                if (text.Length > 0) text = text + dtResource.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine; else text = dtResource.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                            }
                        }
                    }
                }
                // On NO_ERRORS, a line for the login that was sent is added, unless the report
                // above already added it.
                if (RC == NucleusEnumerators.ReturnCode_Nucleus.NO_ERRORS && !bReported)
                {
                    if (dtResource != null && dtResource.Rows.Count > 0)
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            // This loop runs exactly once, so only the first selected login is
                            // reported.
                            for (int i = 0; i < 1; i++)
                            {
                                if (text.Length > 0) text = text + dtResource.Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine; else text = dtResource.Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine;
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            for (int i = 0; i < 1; i++)
                            {
                                if (text.Length > 0) text = text + dtResource.Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine; else text = dtResource.Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine;
                            }
                        }
                    }
                }

                // txtComm shows the whole accumulated text, not only this batch.
                txtComm.Text = text;

                DataSet dsRefresh = new DataSet();
                // Reloads the resource lists and reruns the stage click so the lists reflect the
                // new assignees for the selected node.
                RefreshUserToCCList();
                afWorkFlow_Click(sender, e);


            
            }
            catch (Exception Ex)
            {
                // The error is shown and then logged; a failure of the logging itself is ignored.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
                return;
            }
            finally
            {
                // Runs after every path, including the early returns;
                // gvResources_FocusedRowChanged enables the button again when a selected resource
                // has STATUS 'Some'.
                btnAddToAll.Enabled = false;
                bdirect = true;
            }
        }

        private void gcDocuments_Click(object sender, EventArgs e)
        {

        }

        private void txtComm_TextChanged(object sender, EventArgs e)
        {

        }

        private void rpiCheckEdit_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the selected resource rows the same way as btnAddToAll_Click and enables
        /// btnAddToAllToResources only when one of them has STATUS 'Some'. With no selection, or on
        /// an exception, the button keeps its current state.
        /// </summary>
        private void gcResources_Click(object sender, EventArgs e)
        {
            DataTable dtUsers = new DataTable();
            try
            {
                int[] rowHandles = new int[100];
                String sMess = string.Empty;
                GridView view = null;
                view = (GridView)gcResources.FocusedView;
                if (view == null)
                    return;
                rowHandles = (gcResources.FocusedView as ColumnView).GetSelectedRows();
                if (rowHandles == null || rowHandles.Length == 0)
                {
                    sMess = MsgManager.GetMessage("M_6700");
                    return;
                }
                if (rowHandles.Length > 0)
                {

                    dtUsers = (DataTable)((DataView)gcResources.FocusedView.DataSource).ToTable();
#region ClearGrid

                    dtUsers.Rows.Clear();
                    for (int i = 0; i < rowHandles.Length; i++)
                    {
                        try
                        {
                            dtUsers.ImportRow((gcResources.FocusedView as GridView).GetDataRow(rowHandles[i]));
                        }
                        catch { }
                    }

#endregion
                }
                dtUsers.AcceptChanges();
                // A single selected row with STATUS 'Some' is enough to enable the button.
                DataRow[] drNew = dtUsers.Select("STATUS = 'Some'");
                if (drNew != null && drNew.Length > 0)
                {
                    btnAddToAllToResources.Enabled = true;
                }
                else
                {
                    btnAddToAllToResources.Enabled = false;
                }
            }
            catch (Exception oex)
            {
            }
        }

        /// <summary>
        /// Closes the form; an exception from Close is logged rather than shown.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// PostEditor pushes the in-grid check value into the bound row before AcceptChanges, so
        /// the ICHK count below reads the new value.
        /// </summary>
        private void rpiCheckEdit_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (sOBJECTtype == "DOC") gvDocuments.PostEditor();
                else if (sOBJECTtype == "TSK") gvTasks.PostEditor();
                oDsDeatils.AcceptChanges();
                DataSet dsRefresh = new DataSet();
                RefreshUserToCCList();
                afWorkFlow_Click(sender, e);
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // chkSelectAll is synced to whether every row is ticked: 3 of 5 unticks it, 5
                    // of 5 ticks it.
                    DataRow[] dtReslt = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (dtReslt != null && dtReslt.Length != oDsDeatils.Tables[0].Rows.Count)
                    {
                        // The handler is detached before Checked is set so that
                        // chkSelectAll_CheckedChanged does not rerun and retick or untick every
                        // row.
                        chkSelectAll.CheckedChanged -= new System.EventHandler(this.chkSelectAll_CheckedChanged);
                        chkSelectAll.Checked = false;
                    }
                    else if (dtReslt != null && dtReslt.Length == oDsDeatils.Tables[0].Rows.Count)
                    {
                        chkSelectAll.CheckedChanged -= new System.EventHandler(this.chkSelectAll_CheckedChanged);
                        chkSelectAll.Checked = true;
                    }
                }
            }

            catch (Exception ex)
            {


            }
            finally
            {
                // Reattaches the select-all handler after the branches above, including when an
                // exception was swallowed.
                chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            }
        }

        /// <summary>
        /// Any change to a checkbox clears both the summary field and txtComm, starting the report
        /// afresh.
        /// </summary>
        private void rpiCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                txtComm.Text = string.Empty;
                text = string.Empty;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// This sets ICHK on every row for select-all, or clears it. When the grid has an active
        /// filter, only rows whose OBJECT_ID is in the filtered set change. When ticking, a filter
        /// that matched nothing ticks no row; clearing with an empty filtered set clears every row.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // dtFilteredEnt keeps no columns when the grid has no filter or converting the filter
            // fails; the unfiltered branch at the tick step tests exactly that.
            DataTable dtFilteredEnt = new DataTable();
            string sdocsId = string.Empty;
            try
            {
                switch (sOBJECTtype)
                {
                    case "DOC":
                        // Switching MainView shows the grid view that matches the object type.
                        gcObjects.MainView = gvDocuments;
                        DataTable DtCurrentView = new DataTable();
                        // The DataView's Table is the full unfiltered table, so the grid filter is
                        // applied again on a fresh view below.
                        DtCurrentView = (DataTable)((DataView)gvDocuments.DataSource).Table;
                        DataView dViewN = new DataView(DtCurrentView);
                        try
                        {
                            if (gvDocuments.ActiveFilterCriteria.ToString().Length > 0)
                            {
                                // GetDataSetWhere turns the DevExpress filter criteria into a
                                // DataView RowFilter string; a failure is swallowed and leaves
                                // dtFilteredEnt without columns.
                                dViewN.RowFilter = CriteriaToWhereClauseHelper.GetDataSetWhere(gvDocuments.ActiveFilterCriteria);
                                dtFilteredEnt = dViewN.ToTable();
                            }
                        }
                        catch (Exception ex)
                        { }
                        break;
                    case "TSK":
                        // Task counterpart of the document branch, using gvTasks.
                        gcObjects.MainView = gvTasks;
                        DataTable DtCurrentView1 = new DataTable();
                        DtCurrentView1 = (DataTable)((DataView)gvTasks.DataSource).Table;
                        DataView dViewN1 = new DataView(DtCurrentView1);
                        try
                        {
                            if (gvTasks.ActiveFilterCriteria.ToString().Length > 0)
                            {
                                dViewN1.RowFilter = CriteriaToWhereClauseHelper.GetDataSetWhere(gvTasks.ActiveFilterCriteria);
                                dtFilteredEnt = dViewN1.ToTable();
                            }
                        }
                        catch(Exception ex)
                        { }
                        break;
                    default:
                        break;
                }

                if (chkSelectAll.Checked)
                {
                    if (dtFilteredEnt != null && dtFilteredEnt.Rows.Count > 0)
                    {
                        // Field<int> requires an int OBJECT_ID column; otherwise it throws into
                        // the outer empty catch and no row changes. Filtered ids 5 and 9 give
                        // "5,9" and the filter "OBJECT_ID IN(5,9)".
                        sdocsId = string.Join(",", dtFilteredEnt.AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                        DataRow[] drfltr = oDsDeatils.Tables[0].Select("OBJECT_ID IN(" + sdocsId + ")");
                        if (drfltr != null && drfltr.Length > 0)
                        {
                            for (int q = 0; q < drfltr.Length; q++)
                            {
                                // Every row sharing the OBJECT_ID is ticked, so an object listed
                                // under several runs is ticked on all of them.
                                DataRow[] rows = oDsDeatils.Tables[0].Select("OBJECT_ID =" + drfltr[q]["OBJECT_ID"]);
                                if (rows != null && rows.Length > 0)
                                {
                                    for (int r = 0; r < rows.Length; r++)
                                    {
                                        rows[r]["ICHK"] = 1;
                                    }
                                }
                            }
                        }
                    }
                    else if (dtFilteredEnt == null || dtFilteredEnt.Columns.Count == 0)
                    {

                        for (int i = 0; i < oDsDeatils.Tables[0].Rows.Count; i++)
                        {
                            oDsDeatils.Tables[0].Rows[i]["ICHK"] = 1;
                        }
                    }
                   
                    
                }
                else if (chkSelectAll.Checked == false)
                {
                    // Unticking select-all disables the add button before any row changes.
                    btnAddToAll.Enabled = false;
                    if (dtFilteredEnt != null && dtFilteredEnt.Rows.Count > 0)
                    {
                        sdocsId = string.Join(",", dtFilteredEnt.AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                        DataRow[] drfltr = oDsDeatils.Tables[0].Select("OBJECT_ID IN(" + sdocsId + ")");
                        if (drfltr != null && drfltr.Length > 0)
                        {
                            for (int q = 0; q < drfltr.Length; q++)
                            {
                                // Clears ICHK on every row that shares each filtered OBJECT_ID.
                                DataRow[] rows = oDsDeatils.Tables[0].Select("OBJECT_ID =" + drfltr[q]["OBJECT_ID"]);
                                if (rows != null && rows.Length > 0)
                                {
                                    for (int r = 0; r < rows.Length; r++)
                                    {
                                        rows[r]["ICHK"] = 0;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached with no filter and also when the filter matched nothing, so
                        // every row is cleared.
                        for (int i = 0; i < oDsDeatils.Tables[0].Rows.Count; i++)
                        {
                            oDsDeatils.Tables[0].Rows[i]["ICHK"] = 0;
                        }
                    }
                }
                // Rebinding the grid to DefaultView makes it show the new ICHK values.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0) gcObjects.DataSource = oDsDeatils.Tables[0].DefaultView;
                if (sOBJECTtype == "DOC") gvDocuments.PostEditor();
                else if (sOBJECTtype == "TSK") gvTasks.PostEditor();
                oDsDeatils.AcceptChanges();
                DataSet dsRefresh = new DataSet();
                RefreshUserToCCList();
                // Same refresh as after a single checkbox change, so the resource lists follow the
                // new selection.
                afWorkFlow_Click(sender, e);
            }
            catch (Exception ex)
            { }
        }

        private void rpiCheckEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Same selection rebuild as gcResources_Click, but it gates btnAddToAll: moving focus
        /// enables it only when a selected resource has STATUS 'Some'. With no selection, or on an
        /// exception, the button keeps its state.
        /// </summary>
        private void gvResources_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            DataTable dtUsers = new DataTable();
            try
            {
                int[] rowHandles = new int[100];
                String sMess = string.Empty;
                GridView view = null;
                view = (GridView)gcResources.FocusedView;
                if (view == null)
                    return;
                rowHandles = (gcResources.FocusedView as ColumnView).GetSelectedRows();
                if (rowHandles == null || rowHandles.Length == 0)
                {
                    sMess = MsgManager.GetMessage("M_6700");
                    return;
                }
                if (rowHandles.Length > 0)
                {

                    dtUsers = (DataTable)((DataView)gcResources.FocusedView.DataSource).ToTable();
#region ClearGrid

                    dtUsers.Rows.Clear();
                    for (int i = 0; i < rowHandles.Length; i++)
                    {
                        try
                        {
                            dtUsers.ImportRow((gcResources.FocusedView as GridView).GetDataRow(rowHandles[i]));
                        }
                        catch { }
                    }

#endregion
                }
                dtUsers.AcceptChanges();
                // Only selected rows are tested, so focus on a 'Some' row that is not selected
                // leaves the button disabled.
                DataRow[] drNew = dtUsers.Select("STATUS = 'Some'");
                if (drNew != null && drNew.Length > 0)
                {
                    btnAddToAll.Enabled = true;
                }
                else
                {
                    btnAddToAll.Enabled = false;
                }
            }
            catch (Exception oex)
            {
            }
        }
    }
}
