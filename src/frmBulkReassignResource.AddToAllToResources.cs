/*
 * Adds one login, chosen in the resource grid, as a CC resource on the stage chosen in the
 * workflow diagram, for each checked row of the details data set, in one batched request. The
 * click handler first gathers the checked items, the selected grid rows and the stage id. It then
 * asks cWorkFlow for the input schema of the multiple-add operation and fills its INPUT_RESOURCES
 * and INPUT_MAIN tables with one linked pair of rows per item that does not yet have that login on
 * that stage. The batch is sent synchronously; above 40 items the user is asked, and answering No
 * sends it in the background instead. When the call returns result rows, failures can be listed in
 * a help grid, a summary is appended to the comment box, and the resource list and diagram view
 * are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using System.Xml.Schema;
using DevExpress.XtraGrid.Views.Grid;
using Shared;
using Nucleus_GateWay;
using Lassalle.Flow;
using System.Dynamic;
using System.Data;
using System.Linq;
using WMsg;


namespace Workflow
{
    public partial class frmBulkReassignResource : System.Windows.Forms.Form
    {
        #region events
        /// <summary>
        /// The whole pass runs with bdirect false, from the first statement until the finally block
        /// sets it back to true. Every return inside the try, including the early validation exits,
        /// still goes through finally, so btnAddToAll ends up disabled after any click.
        /// </summary>
        private void btnAddToAllToResources_Click(object sender, EventArgs e)
        {
            bdirect = false;
            int r = 0;
            int s = -1;
            int w = 0;
            int x = 0;
            int ax = 1;
            int bx = -1;
            DataRow r1, r2;
            int iDocID = -1;
            System.Text.StringBuilder sla = new System.Text.StringBuilder();
            System.Text.StringBuilder slb = new System.Text.StringBuilder();
            DataTable oTable = new DataTable();
            DataTable dtpFilteredRows = new DataTable();

            try
            {
                //  Validate Details
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Only rows whose ICHK equals 1 are processed. CopyToDataTable gives oTable
                    // its own standalone table, which is what lets it be added to a new DataSet
                    // later. If the details set is null or empty, this block is skipped with no
                    // message, oTable stays an empty table and the batch later goes out with no
                    // items.
                    DataRow[] foundrows = oDsDeatils.Tables[0].Select("ICHK=1");

                    if (foundrows != null && foundrows.Length > 0)
                        oTable = foundrows.CopyToDataTable();
                    else
                    {
                        // When nothing is checked, only the DOC and TSK object types stop here
                        // with a message; any other sOBJECTtype value falls through with an empty
                        // oTable.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                            return;
                        }

                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                            return;
                        }
                    }
                }

                #region Get User to CC selection
                GridView oGridView = null;
                int[] iSelectedRows = new int[100];
                string sMessage = string.Empty;
               
                {
                    // The focused view must be a GridView for this cast, and a null view ends the
                    // handler silently.
                    oGridView = (GridView)gcResources.FocusedView;
                    if (oGridView == null)
                        return;

                    // GetSelectedRows can return several rows, but the per-item loop only ever
                    // uses the first one (Rows[0]). The rows after it are not used, in the per-item
                    // loop or in the summary text written at the end.
                    iSelectedRows = ((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                    if (iSelectedRows == null || iSelectedRows.Length == 0)
                    {
                        sMessage = WMsg.MsgManager.GetMessage("M_6700");//"You are not selected a User to CC";
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                if (iSelectedRows.Length != 0)
                {
                    try
                    {
                        // ToTable copies the view's columns and rows, and clearing the rows leaves
                        // an empty table with the grid's schema that will hold only the selected
                        // rows. If anything in this block throws, the exception is swallowed and
                        // dtpFilteredRows keeps whatever it held at that point.
                        dtpFilteredRows = ((DataView)gcResources.FocusedView.DataSource).ToTable();
                        dtpFilteredRows.Rows.Clear();
                        for (int i = 0; i < iSelectedRows.Length; i++)
                        {
                            try
                            {
                                // Each selected row handle is turned into its DataRow and copied
                                // in; a row that fails to import is skipped by the empty catch.
                                dtpFilteredRows.ImportRow((gcResources.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(iSelectedRows[i]));
                                // If the table is still empty after an import, the whole handler
                                // returns at once, and the finally block still runs.
                                if (dtpFilteredRows != null && dtpFilteredRows.Rows.Count == 0)
                                    return;
                            }
                            catch { }

                        }
                    }
                    catch (Exception e1)
                    {
                    }
                }
                // ImportRow keeps each source row's RowState, so AcceptChanges marks the copied
                // rows as unchanged.
                dtpFilteredRows.AcceptChanges();
                #endregion Get User to CC selection


                //Check if a stage is selected
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                {
                    // Exactly one selected item is required, and it must be a Node. The stage id
                    // is read from that node's Url, so the Url must hold an integer; a non-numeric
                    // Url throws a FormatException that the outer catch reports.
                    Node oNode2 = (Node)afWorkFlow.SelectedItems[0];
                    x = System.Convert.ToInt32(oNode2.Url.ToString());
                }
                else
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }


                //  Get Schema
                DataSet oDsInput = new DataSet();
                string[] sAdvSearchColumns = null;
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                NucleusEnumerators.ReturnCode_Nucleus eReturn;
                eReturn = (NucleusEnumerators.ReturnCode_Nucleus)(-1);

                #region Get Schema for Multiple Add CC

                // GetSchema fills oDsInput with the input tables the loop below writes into,
                // INPUT_RESOURCES and INPUT_MAIN among them. The same oDsInput and
                // sAdvSearchColumns are then handed by ref to the process call below.
                eReturn = oWF.GetSchema(NucleusEnumerators.WorkFlow.Operations.ADDMULTIPLERESOURCE_BY_LOGINNAME, ref oDsInput, ref sAdvSearchColumns);

                // A return code of -1, the value eReturn was preset to, is turned into an
                // exception, so the outer catch shows message M_5988 and logs it.
                if (eReturn == (NucleusEnumerators.ReturnCode_Nucleus)(-1))
                {
                    throw new Exception(
                        WMsg.MsgManager.GetMessage("M_5988"));
                }
                #endregion Get Schema for Multiple Add CC

                // iProcessid numbers the items across the loop and is the key that links each
                // INPUT_RESOURCES row to its INPUT_MAIN row.
                int iProcessid = 0;
                for (int i = 0; i < oTable.Rows.Count; i++)
                {

                    // All per-item values are reset at the top of each pass. TryParse also writes
                    // 0 to its out argument on failure, so an unparsable OBJECT_ID or RUN_ID
                    // becomes 0 rather than the previous item's value.
                    r = 0;
                    s = -1;
                    w = 0;
                    x = 0;
                    bx = -1;
                    ax = 0;

                    // Any exception while building an item, such as a missing column or an empty
                    // dtpFilteredRows, is swallowed, and that item is left out of the batch.
                    try
                    {
                        int.TryParse(oTable.Rows[i]["OBJECT_ID"].ToString(), out r);
                        int.TryParse(oTable.Rows[i]["RUN_ID"].ToString(), out w);
                        DataRow[] foundrowsstates;

                        //Check if a stage is selected
                        if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                        {
                            // The stage id was reset to 0 above, so it is read again from the
                            // diagram for each item, with the same check made before the loop.
                            Node oNode2 = (Node)afWorkFlow.SelectedItems[0];
                            x = System.Convert.ToInt32(oNode2.Url.ToString());
                        }
                        else
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                            return;
                        }

                        // The counter rises before the duplicate test, so skipped items leave
                        // gaps. For example, with three checked items where the second already has
                        // the login, the rows get PROCESS_ID 1 and 3.
                        iProcessid = iProcessid + 1;

                        // Looks in the loaded resources for a row with this stage, run, object and
                        // the first selected login. The login goes through oTools.CompileSQL
                        // before it is quoted into the filter, and only Rows[0] of the selection
                        // is ever compared.
                        foundrowsstates = oDsResource.Tables[0].Select("STAGE_ID =  " + x + " AND RUN_ID = " + w + " AND OBJECT_ID = " + r + " AND LOGIN_NAME =  '" + oTools.CompileSQL(dtpFilteredRows.Rows[0]["LOGIN_NAME"].ToString()) + "'");

                        // Items that already have this login on this stage add nothing to the
                        // batch.
                        if (foundrowsstates != null && foundrowsstates.Length == 0)
                        {

                            if (dtpFilteredRows!=null&& dtpFilteredRows.Rows.Count>0)
                            {
                                //Start add new user to CC resources
                                r2 = oDsInput.Tables["INPUT_RESOURCES"].NewRow();

                                // The resource row names the login, marks it as a CC resource and
                                // requests the Add action. Its PROCESS_ID matches the INPUT_MAIN
                                // row written next.
                                r2["PROCESS_ID"] = iProcessid;
                                r2["LOGIN_NAME"] = dtpFilteredRows.Rows[0]["LOGIN_NAME"];

                                #region Add action to add new "Required To Complete" user to CC
                                r2["RESOURCE_TYPE"] = (int)NucleusEnumerators.WorkFlow.STAGE_RESOURCE_TYPE.CC;
                                r2["ADD_UPDATE_DELETE_REOPEN"] = (int)NucleusEnumerators.MultiCRUD.AddUpdateDelete.Add;
                                #endregion

                                oDsInput.Tables["INPUT_RESOURCES"].Rows.Add(r2);

                                //Add comments 
                                r1 = oDsInput.Tables["INPUT_MAIN"].NewRow();

                                // The INPUT_MAIN row carries this item's run and stage, plus the
                                // routing comment text M_17064.
                                r1["PROCESS_ID"] = iProcessid;
                                r1["RUN_ID"] = w;
                                r1["STAGE_ID"] = x;
                                r1["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");

                                oDsInput.Tables["INPUT_MAIN"].Rows.Add(r1);
                            }
                           
                        }
                    }
					catch(Exception ex) 
                    {
                        
                    }
                }

                eReturn = (NucleusEnumerators.ReturnCode_Nucleus)(-1);

                bool bi = false;
                string sMessagex = null;


                //Process Details
                if (oDsInput != null && oDsInput.Tables.Count > 0 && oDsInput.Tables["INPUT_MAIN"].Rows.Count > 40)
                {

                    // Only more than 40 items raise the prompt: 41 items ask, while 40 go straight
                    // to the synchronous call. Answering Yes runs the request now and waits for
                    // its result.
                    if (MessageBox.Show("There are " + oDsInput.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + WMsg.MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        eReturn = oWF.WFProcess(NucleusEnumerators.WorkFlow.Operations.ADDMULTIPLERESOURCE_BY_LOGINNAME, ref oDsInput, ref sAdvSearchColumns);
                    }
                    else
                    {
                        // On No, the batch is handed to WFProcessAsync with message M_5109, and
                        // eReturn is set to Success at once, so the summary below reports success
                        // without waiting for a result.
                        sMessagex = WMsg.MsgManager.GetMessage("M_5109");

                        oWF.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.ADDMULTIPLERESOURCE_BY_LOGINNAME, ref oDsInput, ref sAdvSearchColumns, sMessagex);
                        eReturn = NucleusEnumerators.ReturnCode_Nucleus.Success;
                        bi = true;
                    }
                }
                else
                {
                    // Forty or fewer items, zero included, are always processed synchronously.
                    eReturn = oWF.WFProcess(NucleusEnumerators.WorkFlow.Operations.ADDMULTIPLERESOURCE_BY_LOGINNAME, ref oDsInput, ref sAdvSearchColumns);
                }

                // The result block runs only when the call left a non-empty sAdvSearchColumns and
                // oDsInput's first table holds rows. That first table is read as the per-item
                // result, with RUN_ID, STAGE_ID, _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_
                // columns.
                if (sAdvSearchColumns != null && sAdvSearchColumns.Length > 0)
                {
                    //  Faliures Exist
                    if (oDsInput != null && oDsInput.Tables.Count > 0 && oDsInput.Tables[0].Rows.Count > 0)
                    {
                        // pNewDisplayData takes the checked item table itself rather than a copy,
                        // so the removals and merges below change oTable too.
                        System.Data.DataSet pNewDisplayData = new DataSet();

                        if (oTable != null && oTable.Rows.Count > 0)
                            pNewDisplayData.Tables.Add(oTable);

                        // The key on RUN_ID and STAGE_ID is what Merge uses further down to match
                        // result rows to item rows. It needs both columns in the details table,
                        // and no two items may share both values.
                        pNewDisplayData.Tables[0].PrimaryKey = new DataColumn[] { pNewDisplayData.Tables[0].Columns["RUN_ID"], pNewDisplayData.Tables[0].Columns["STAGE_ID"] };


                        // Drops every item whose RUN_ID has no row in the result table, together
                        // with any other item rows that share that RUN_ID, so that only items the
                        // server reported on remain.
                        for (int i = pNewDisplayData.Tables[0].Rows.Count - 1; i >= 0; i -= 1)
                        {
                            DataRow[] rows = null;
                            rows = oDsInput.Tables[0].Select("RUN_ID=" + pNewDisplayData.Tables[0].Rows[i]["RUN_ID"] + "");


                            if (rows != null && rows.Length == 0)
                            {
                                DataRow[] rows2 = pNewDisplayData.Tables[0].Select("RUN_ID=" + pNewDisplayData.Tables[0].Rows[i]["RUN_ID"] + "");
                                if (rows2 != null && rows2.Length > 0)
                                {
                                    for (int k = 0; k < rows2.Length; k++)
                                    {
                                        pNewDisplayData.Tables[0].Rows.Remove(rows2[k]);

                                    }
                                }

                            }
                        }


                        // Merging the distinct result columns adds _PROCESS_STATUS_ and
                        // _NUCLEUS_ERROR_MESSAGE_ to the item rows matched by RUN_ID and STAGE_ID.
                        // A result row whose key matches no item is added as a new row with empty
                        // item columns.
                        pNewDisplayData.Tables[0].Merge(new DataView(oDsInput.Tables[0]).ToTable(true, "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_"));

                        if (sOBJECTtype == "DOC")
                        {
                            // Button2 makes No the default, so the failure list appears only when
                            // the user chooses Yes.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17499"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtpFinalData = new DataTable();
                                // The distinct projection needs every named column in the details
                                // table, or ToTable throws. The status and error columns are then
                                // renamed, so the filter below uses ProcessStatus.
                                dtpFinalData = new DataView(pNewDisplayData.Tables[0]).ToTable(true, "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");
                                if (dtpFinalData.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtpFinalData.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtpFinalData.Columns.Contains("_PROCESS_STATUS_"))
                                    dtpFinalData.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] foundRows = null;

                                // A status of -1 marks a failed item. Rows whose OBJECT_NAME is
                                // empty or null do not satisfy the inequality and are left out.
                                foundRows = dtpFinalData.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");

                                if (foundRows != null && foundRows.Length > 0)
                                {
                                    System.Data.DataSet dsFinalData = new DataSet();
                                    dsFinalData = new DataSet();

                                    // Merging the DataRow array creates a table in dsFinalData
                                    // with the rows' schema, and the renames below turn its
                                    // columns into user-facing headers.
                                    dsFinalData.Merge(foundRows);

                                    if (dsFinalData.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsFinalData.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                    if (dsFinalData.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        dsFinalData.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                    if (dsFinalData.Tables[0].Columns.Contains("DOC_GENO"))
                                        dsFinalData.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                    if (dsFinalData.Tables[0].Columns.Contains("SHEET_NO"))
                                        dsFinalData.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";

                                    if (dsFinalData != null && dsFinalData.Tables.Count > 0 && dsFinalData.Tables[0].Rows.Count > 0)
                                    {

                                        // The status column is dropped before display, leaving the
                                        // item details and the Error text. These are shown in a
                                        // modal frmHelpGrid, with M_17501 and "Login Name" passed
                                        // in.
                                        dsFinalData.Tables[0].Columns.Remove("ProcessStatus");
                                        Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17501"), dsFinalData, "Login Name");
                                        oHelpGrid.ShowDialog();

                                    }
                                }                                
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            // Mirrors the document branch, using the task columns TASK_GENO and
                            // PROJ_NO and the messages M_17500 and M_17502.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17500"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtpFinalData = new DataTable();
                                dtpFinalData = new DataView(pNewDisplayData.Tables[0]).ToTable(true, "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");
                                if (dtpFinalData.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtpFinalData.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtpFinalData.Columns.Contains("_PROCESS_STATUS_"))
                                    dtpFinalData.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                DataRow[] foundRows = null;

                                foundRows = dtpFinalData.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");

                                if (foundRows != null && foundRows.Length > 0)
                                {
                                    System.Data.DataSet dsFinalData = new DataSet();
                                    dsFinalData = new DataSet();

                                    dsFinalData.Merge(foundRows);

                                    if (dsFinalData.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsFinalData.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (dsFinalData.Tables[0].Columns.Contains("TASK_GENO"))
                                        dsFinalData.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (dsFinalData.Tables[0].Columns.Contains("PROJ_NO"))
                                        dsFinalData.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";

                                    if (dsFinalData != null && dsFinalData.Tables.Count > 0 && dsFinalData.Tables[0].Rows.Count > 0)
                                    {

                                        dsFinalData.Tables[0].Columns.Remove("ProcessStatus");
                                        Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17502"), dsFinalData, "Login Name");
                                        oHelpGrid.ShowDialog();

                                    }
                                }

                            }
                        }

                        DataRow[] processedRows = null;
                        // A status of 1 marks an item that succeeded. One such item is enough to
                        // append a single line naming the first selected login, with M_17504 for
                        // documents and M_17505 for tasks.
                        processedRows = pNewDisplayData.Tables[0].Select("_PROCESS_STATUS_ = '1'");

                        if (processedRows != null && processedRows.Length > 0)
                        {
                            if (sOBJECTtype == "DOC")
                            {
                                // text is not a local, so each click appends to what earlier
                                // clicks wrote; it must be non-null for Length to be read.
                                if (text.Length > 0)
                                    text = text + dtpFilteredRows.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine ?? "";
                                else
                                    text = dtpFilteredRows.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine ?? "";
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                if (text.Length > 0)
                                    text = text + dtpFilteredRows.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine ?? "";
                                else
                                    text = dtpFilteredRows.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine ?? "";

                            }
                        }
                    }

                }
                // On success, one line is added for the first selected login, the one sent to the
                // server. This can repeat the line already written above for the first login.
                if (eReturn == NucleusEnumerators.ReturnCode_Nucleus.Success)
                {
                    if (dtpFilteredRows!=null && dtpFilteredRows.Rows.Count>0)
                    {
                        if (sOBJECTtype == "DOC")
                        {
                            // The loop runs only for j = 0, so only Rows[0] is named, prefixed
                            // with M_17523.
                            for (int j = 0; j < 1; j++)
                            {
                                if (text.Length > 0)
                                {
                                    text = text + WMsg.MsgManager.GetMessage("M_17523") + " " + dtpFilteredRows.Rows[j]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine ?? "";
                                }
                                else
                                {
                                    text = WMsg.MsgManager.GetMessage("M_17523") + " " + dtpFilteredRows.Rows[j]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + System.Environment.NewLine ?? "";
                                }
                            }
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            for (int j = 0; j < 1; j++)
                            {
                                if (text.Length > 0)
                                {
                                    text = text + WMsg.MsgManager.GetMessage("M_17523") + " " + dtpFilteredRows.Rows[j]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine ?? "";
                                }
                                else
                                {
                                    text = WMsg.MsgManager.GetMessage("M_17523") + " " + dtpFilteredRows.Rows[j]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + System.Environment.NewLine ?? "";
                                }
                            }
                        }
                    }                 
                }

                // The accumulated summary replaces the comment box content.
                txtComm.Text = text;

                DataSet dsHistoryn = new DataSet();

                // ------------- Refresh --------------
                RefreshUserToCCList();
                // Reloads the CC resource list and reruns the diagram click handler with this
                // click's sender and arguments, so both views show the state after the request.
                afWorkFlow_Click(sender, e);
                // ------------- Refresh  --------------

            }
            catch (Exception exp)
            {
                // Any unhandled failure, including the schema exception and a non-numeric stage
                // Url, is shown as a warning. It is then logged under this form's Name and
                // "Workflow", and a failure while logging is ignored.
                MessageBox.Show(exp.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                //  Error Log
                try
                {
                    this.oTools.ErrorLog(exp.ToString(), exp.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }

                return;
            }
            finally
            {
                // Runs after success, an early return or an exception alike.
                btnAddToAll.Enabled = false;
                bdirect = true;
            }


        }

        #endregion events
    }
}
