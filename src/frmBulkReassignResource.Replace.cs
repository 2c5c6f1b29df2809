/*
 * Replaces one resource user at the selected workflow stage with one or more users picked in a
 * search dialog, for every checked document or task row. The handler collects the checked rows of
 * oDsDeatils, the selected rows of the gcResources grid, and the stage id and type of the single
 * node selected in afWorkFlow. It then asks CommomSearch for replacement users, limited to a
 * project team when every checked row has the same ORDER_ID as the first. From these it builds a
 * ReAssignStageResources parameter set and runs it through cWorkFlow, either synchronously or
 * asynchronously. Afterwards it can list failed rows in a grid, adds a summary to the shared text
 * field and txtComm, and in its finally block clears oDsReplace and sets bdirect back to true.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Lassalle.Flow;
using Nucleus_GateWay;
using Search;
using Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Utilities;
using WMsg;

namespace Workflow
{
    public partial class frmBulkReassignResource : Form
    {

        /// <summary>
        /// The form fields it reads (oDsDeatils, oDsResource, oDsReplace, sOBJECTtype, text) must
        /// already be loaded by the form. Each early return still passes through the finally block,
        /// so bdirect is restored and oDsReplace is cleared on every exit.
        /// </summary>
        private void btnReplace_Click(object sender, System.EventArgs e)
        {
            // A value of -1 means the checked rows share no single ORDER_ID. That choice sends the
            // search to Get_SelectUsers instead of Get_SelectProjectTeam.
            int iRunId = -1;
            // bdirect stays false for the whole handler and is set back to true only in the
            // finally block.
            bdirect = false;
            int iObjectId = 0;
            int iRunnId = 0;
            int iStageId = 0;
            int iProcessId = 1;
            DataRow dr, drnew;
            int iSearchResult = -1;
            DataRow[] foundRowsDetail;
            // This table stays empty if oDsDeatils holds no rows. In that case no input resource
            // rows are built further down.
            DataTable dtResourceReplaceDetail = new System.Data.DataTable();
            DataTable dtUsers = new DataTable();
            cWorkFlow oWFFactory;
            NucleusEnumerators.ReturnCode_Nucleus iStatusRes;
            string[] sRetMessages;
            int itype = -1;
            try
            {
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Only rows whose ICHK column is 1 count as checked. CopyToDataTable gives a
                    // new table with the source schema, so OBJECT_ID, RUN_ID, ORDER_ID and the
                    // object columns used for error display all come from oDsDeatils.
                    foundRowsDetail = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (foundRowsDetail != null && foundRowsDetail.Length > 0)
                        dtResourceReplaceDetail = foundRowsDetail.CopyToDataTable<DataRow>();
                    else
                    {
                        // With nothing checked, DOC and TSK modes show a message and stop. Any
                        // other sOBJECTtype value carries on with an empty detail table.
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

                dtResourceReplaceDetail.AcceptChanges();

                #region Get selected rows

                GridView oGridView;

                // This placeholder array is discarded, because GetSelectedRows returns a new array
                // of row handles.
                int[] iSelectRows = new int[100];
                string sPid = string.Empty;
                oGridView = (GridView)gcResources.FocusedView;
                // A missing focused view ends the handler with no message.
                if (oGridView == null) return;
                iSelectRows = ((DevExpress.XtraGrid.Views.Grid.GridView)(gcResources.FocusedView)).GetSelectedRows();
                if (iSelectRows == null || iSelectRows.Length == 0)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                #endregion

                #region Get users replace details

                if (iSelectRows.Length != 0)
                {
                    try
                    {
                        // Gets details of the selected row.
                        dtUsers = ((System.Data.DataView)(gcResources.FocusedView.DataSource)).ToTable();
                        // ToTable copies the view's schema and rows. Clearing the rows keeps only
                        // the schema, so the loop below fills the table with just the selected
                        // rows.
                        dtUsers.Rows.Clear();

                        for (int i = 0; i < iSelectRows.Length; i++)
                        {
                            // Each import sits in its own try block, so a handle that fails to
                            // import is skipped and the other selected rows are still copied.
                            try
                            {
                                dtUsers.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)(gcResources.FocusedView)).GetDataRow(iSelectRows[i]));
                                // If an import leaves the table empty, the handler returns with no
                                // message.
                                if (dtUsers != null && dtUsers.Rows.Count == 0)
                                    return;
                            }
                            catch { }
                        }
                    }
                    catch { }
                }

                dtUsers.AcceptChanges();

                #endregion Get users replace details

                #region Get stages type and stages id

                // The handler needs exactly one selected item, and that item must be a Node. The
                // node's Url must hold the stage id as integer text; otherwise Convert.ToInt32
                // throws and the outer catch reports the error.
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Node)
                {
                    Node nod = ((Node)afWorkFlow.SelectedItems[0]);
                    iStageId = Convert.ToInt32(nod.Url.ToString());
                    if (oDsResource != null && oDsResource.Tables.Count > 0 && oDsResource.Tables[0].Rows.Count > 0)
                    {
                        // STAGE_TYPE is read from the first oDsResource row for this stage. If no
                        // row matches, itype stays -1 and the search falls to the UserId origin.
                        DataRow[] foundRow = oDsResource.Tables[0].Select("STAGE_ID=" + iStageId);
                        if (foundRow.Length > 0)
                        {
                            itype = oTools.ConvertToInt((foundRow[0]["STAGE_TYPE"].ToString()));
                        }
                    }
                }
                else
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                #endregion Get stages type and stages id

                if (dtResourceReplaceDetail != null && dtResourceReplaceDetail.Rows.Count > 0)
                {
                    if (dtResourceReplaceDetail.Columns.Contains("ORDER_ID"))
                    {
                        // Trace: checked rows with ORDER_ID 12, 12, 12 give 3 matches out of 3
                        // rows, so iRunId stays 12. Rows with 12, 12, 15 give 2 matches out of 3,
                        // so iRunId becomes -1. A non-numeric first value parses to 0, and the
                        // filter then becomes ORDER_ID = 0.
                        int.TryParse(dtResourceReplaceDetail.Rows[0]["ORDER_ID"].ToString(), out iRunId);
                        DataRow[] foundRow = dtResourceReplaceDetail.Select("ORDER_ID = " + iRunId);
                        if (foundRow != null && foundRow.Length > 0 && dtResourceReplaceDetail.Rows.Count == foundRow.Length)
                        {
                            iRunId = iRunId;
                        }
                        else
                        {
                            iRunId = -1;
                        }
                    }
                }

                CommomSearch oCommon;
                oCommon = new CommomSearch(ref oTools);
                // An Approval stage passes the PTL1 result type to the search as IUserOrigin;
                // every other stage type, including an unknown one (-1), passes UserId.
                if (itype == (int)NucleusEnumerators.Stage.StageType.Approval)
                {
                    oCommon.IUserOrigin = (int)NucleusEnumerators.SearchConstants.SearchResultType.PTL1;
                }
                else
                {
                    oCommon.IUserOrigin = (int)NucleusEnumerators.SearchConstants.SearchResultType.UserId;
                }

                if (!(iRunId == -1))
                {
                    // The project-team search receives oDsReplace by ref, with a first table that
                    // has LOGIN_NAME, USER_NAME and ROW_STATUS. The finally block sets oDsReplace
                    // to null after each click, so this table is normally rebuilt here.
                    if (oDsReplace == null || oDsReplace.Tables.Count == 0)
                    {
                        if (oDsReplace == null)
                        {
                            oDsReplace = new DataSet();
                        }
                        DataTable dt = new DataTable();
                        dt.Columns.Add("LOGIN_NAME", typeof(string));
                        dt.Columns.Add("USER_NAME", typeof(string));
                        dt.Columns.Add("ROW_STATUS", typeof(string));
                        oDsReplace.Tables.Add(dt);
                        oDsReplace.AcceptChanges();
                    }

                    iSearchResult = oCommon.Get_SelectProjectTeam(iRunId.ToString(), ref oDsReplace, ref sPid, false);
                }
                else
                {
                    iSearchResult = oCommon.Get_SelectUsers(ref oDsReplace, ref sPid, false, null);
                }

                // Work goes on only when the search returns 1 and at least one user was chosen.
                // Otherwise the handler skips straight to the list refresh.
                if (iSearchResult == 1 && oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                {
                    if (dtUsers != null && dtUsers.Rows.Count > 0)
                    {
                        // A chosen user is dropped if their LOGIN_NAME matches a selected grid row
                        // whose STATUS is All or Some. Every matching row is removed, so
                        // duplicates go too.
                        DataRow[] foundRow = dtUsers.Select("STATUS = 'All' OR STATUS = 'Some'");
                        if (foundRow != null && foundRow.Length > 0)
                        {
                            for (int i = 0; i < foundRow.Length; i++)
                            {
                                DataRow[] dr1 = oDsReplace.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(foundRow[i]["LOGIN_NAME"].ToString()) + "'");
                                if (dr1 != null && dr1.Length > 0)
                                {
                                    for (int j = 0; j < dr1.Length; j++)
                                    {
                                        oDsReplace.Tables[0].Rows.Remove(dr1[j]);
                                    }
                                }
                            }
                        }
                    }
                    // After these removals the table may be empty. The checks below then add no
                    // rows, but WFProcess is still called with whatever oParam holds.
                    oDsReplace.AcceptChanges();

                    #region Reassign And Replace Task Reassignment

                    DataSet oParam;

                    oParam = new DataSet();
                    sRetMessages = null;
                    oWFFactory = new cWorkFlow(ref oTools);

                    iStatusRes = NucleusEnumerators.ReturnCode_Nucleus.Failure;

                    // GetSchema fills oParam with the operation's tables, including
                    // INPUT_RESOURCES and INPUT_MAIN, which are filled below. A Failure result
                    // throws, and the outer catch shows and logs the message.
                    iStatusRes = oWFFactory.GetSchema(NucleusEnumerators.WorkFlow.Operations.ReAssignStageResources, ref oParam, ref sRetMessages);

                    if (iStatusRes == NucleusEnumerators.ReturnCode_Nucleus.Failure)
                    {
                        throw new Exception(MsgManager.GetMessage("M_5988"));
                    }

                    #region Add Resource details in Input resource table

                    // Each checked detail row takes the next number, 1, 2, 3, and so on. That
                    // number ties its INPUT_RESOURCES rows to its INPUT_MAIN rows. The counter
                    // rises before the lookup, so a row with no match still uses a number: if
                    // three rows are checked and the second has no match, the process ids are 1
                    // and 3.
                    int iProcessNo = 0;
                    if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr1 in dtResourceReplaceDetail.Rows)
                        {
                            iObjectId = 0;
                            iRunnId = 0;
                            iProcessId = 0;
                            try
                            {
                                int.TryParse(dr1["OBJECT_ID"].ToString(), out iObjectId);
                                int.TryParse(dr1["RUN_ID"].ToString(), out iRunnId);
                                iProcessNo++;

                                #region Old user to get work position and seq no

                                // The old user is always the LOGIN_NAME of the first selected grid
                                // row. Other selected rows do not affect this lookup. The match
                                // also requires the same stage, run and object.
                                DataRow[] foundRow = oDsResource.Tables[0].Select("STAGE_ID =  " + iStageId + " AND RUN_ID = " + iRunnId + " AND OBJECT_ID = " + iObjectId + " AND LOGIN_NAME =  '" + oTools.CompileSQL((dtUsers.Rows[0]["LOGIN_NAME"].ToString())) + "'");

                                #endregion

                                if (foundRow != null && foundRow.Length > 0)
                                {
                                    for (int i = 0; i < foundRow.Length; i++)
                                    {
                                        // Each matching old assignment gives one row with
                                        // ADD_UPDATE_DELETE_REOPEN set to 2, holding the old login
                                        // and its ROUTING_SUB_ID. iProcessId was reset to 0 above,
                                        // so this row gets no SEQUENCE.
                                        dr = oParam.Tables["INPUT_RESOURCES"].NewRow();
                                        dr["PROCESS_ID"] = iProcessNo;
                                        dr["ROUTING_SUB_ID"] = foundRow[i]["ROUTING_SUB_ID"];
                                        dr["LOGIN_NAME"] = foundRow[i]["LOGIN_NAME"];
                                        dr["RESOURCE_TYPE"] = 2;
                                        dr["ADD_UPDATE_DELETE_REOPEN"] = 2;
                                        if (iProcessId > 0)
                                            dr["SEQUENCE"] = iProcessId;
                                        oParam.Tables["INPUT_RESOURCES"].Rows.Add(dr);

                                        if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                                        {
                                            // Each replacement user gets a row with value 0 under
                                            // the same ROUTING_SUB_ID, and copies the old
                                            // assignment's SEQUENCE, so every replacement takes
                                            // the old position. Example: two replacements and one
                                            // match give three resource rows and one main row.
                                            foreach (DataRow drr2 in oDsReplace.Tables[0].Rows)
                                            {
                                                drnew = oParam.Tables["INPUT_RESOURCES"].NewRow();
                                                drnew["PROCESS_ID"] = iProcessNo;
                                                drnew["ROUTING_SUB_ID"] = foundRow[i]["ROUTING_SUB_ID"];
                                                drnew["LOGIN_NAME"] = drr2["LOGIN_NAME"];
                                                drnew["RESOURCE_TYPE"] = 2;
                                                drnew["ADD_UPDATE_DELETE_REOPEN"] = 0;
                                                drnew["SEQUENCE"] = foundRow[i]["SEQUENCE"];
                                                oParam.Tables["INPUT_RESOURCES"].Rows.Add(drnew);
                                            }
                                            // One INPUT_MAIN row is added per matching old
                                            // assignment, not per detail row. Two matches in the
                                            // same detail row therefore give two main rows with
                                            // the same PROCESS_ID.
                                            dr = oParam.Tables["INPUT_MAIN"].NewRow();
                                            dr["PROCESS_ID"] = iProcessNo;
                                            dr["RUN_ID"] = iRunnId;
                                            dr["STAGE_ID"] = iStageId;
                                            dr["ROUTING_COMMENTS"] = MsgManager.GetMessage("M_17064");
                                            oParam.Tables["INPUT_MAIN"].Rows.Add(dr);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    #endregion

                    iStatusRes = NucleusEnumerators.ReturnCode_Nucleus.Failure; bool iAsync = false; object oArgs = null;
                    // More than 40 main rows triggers a prompt. Yes runs the work synchronously.
                    // No runs it with WFProcessAsync and marks the status Success at once, without
                    // waiting for the result. Example: 41 rows prompt, while 40 rows run
                    // synchronously with no prompt.
                    if (oParam != null && oParam.Tables.Count > 0 && oParam.Tables["INPUT_MAIN"].Rows.Count > 40)
                    {
                        if (MessageBox.Show("There are " + oParam.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            iStatusRes = oWFFactory.WFProcess(NucleusEnumerators.WorkFlow.Operations.ReAssignStageResources, ref oParam, ref sRetMessages);
                        }
                        else
                        {
                            oArgs = MsgManager.GetMessage("M_5109");
                            oWFFactory.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.ReAssignStageResources, ref oParam, ref sRetMessages, oArgs);
                            iStatusRes = NucleusEnumerators.ReturnCode_Nucleus.Success;
                            iAsync = true;
                        }
                    }
                    else
                    {
                        iStatusRes = oWFFactory.WFProcess(NucleusEnumerators.WorkFlow.Operations.ReAssignStageResources, ref oParam, ref sRetMessages);
                    }

                    // Error details are shown only when messages came back and oParam's first
                    // table holds rows.
                    if (sRetMessages != null && sRetMessages.Length > 0)
                    {
                        if (oParam != null && oParam.Tables.Count > 0 && oParam.Tables[0].Rows.Count > 0)
                        {
                            DataSet dsret = new DataSet();
                            if (dtResourceReplaceDetail != null && dtResourceReplaceDetail.Rows.Count > 0)
                                dsret.Tables.Add(dtResourceReplaceDetail);
                            // The RUN_ID plus STAGE_ID key lets the Merge below match returned
                            // rows to existing detail rows and overwrite their status and error
                            // values.
                            dsret.Tables[0].PrimaryKey = new DataColumn[] { dsret.Tables[0].Columns["RUN_ID"], dsret.Tables[0].Columns["STAGE_ID"] };
                            // The loop runs backwards so that removing rows does not shift the
                            // indexes still to be visited. It drops every detail row whose RUN_ID
                            // does not appear in oParam's first table.
                            for (int i = dsret.Tables[0].Rows.Count - 1; i >= 0; i--)
                            {
                                DataRow[] foundRows = null;
                                foundRows = oParam.Tables[0].Select("RUN_ID=" + dsret.Tables[0].Rows[i]["RUN_ID"] + "");
                                if (foundRows != null && foundRows.Length == 0)
                                {
                                    DataRow[] foundMainrows = dsret.Tables[0].Select("RUN_ID=" + dsret.Tables[0].Rows[i]["RUN_ID"] + "");
                                    if (foundMainrows != null && foundMainrows.Length > 0)
                                    {
                                        for (int j = 0; j < foundMainrows.Length; j++)
                                        {
                                            dsret.Tables[0].Rows.Remove(foundMainrows[j]);
                                        }
                                    }
                                }

                            }
                            // This merges distinct RUN_ID, STAGE_ID, status and error rows. With
                            // Merge's default schema action, the _PROCESS_STATUS_ and
                            // _NUCLEUS_ERROR_MESSAGE_ columns are added to the detail table when
                            // it lacks them.
                            dsret.Tables[0].Merge(new DataView(oParam.Tables[0]).ToTable(true, new string[] { "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" }));

                            #region object or task error details

                            // For documents, the user is asked, with No as the default, whether to
                            // view failures. Only rows with ProcessStatus '-1' and a non-empty
                            // OBJECT_NAME are listed, taken from a distinct projection of the
                            // merged table.
                            if (sOBJECTtype == "DOC")
                            {
                                if (MessageBox.Show(MsgManager.GetMessage("M_17513"),
oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    DataTable dtfail = new DataTable();
                                    dtfail = new DataView(dsret.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });
                                    if (dtfail.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtfail.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtfail.Columns.Contains("_PROCESS_STATUS_"))
                                        dtfail.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                    DataRow[] foundRows = null;
                                    foundRows = dtfail.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                    if (foundRows != null && foundRows.Length > 0)
                                    {
                                        DataSet ds = new DataSet();
                                        ds = new DataSet();
                                        // Merging the row array creates the first table in ds with
                                        // the rows' schema. Columns are then renamed for display,
                                        // and ProcessStatus is removed, so the grid shows the
                                        // object details and the Error text.
                                        ds.Merge(foundRows);
                                        if (ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            ds.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                        if (ds.Tables[0].Columns.Contains("OBJECT_DESC"))
                                            ds.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                        if (ds.Tables[0].Columns.Contains("DOC_GENO"))
                                            ds.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                        if (ds.Tables[0].Columns.Contains("SHEET_NO"))
                                            ds.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";

                                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                                        {
                                            ds.Tables[0].Columns.Remove("ProcessStatus");
                                            frmHelpGrid oFrmHelpGrid = new frmHelpGrid(MsgManager.GetMessage("M_17501"), ds, "Login Name");
                                            oFrmHelpGrid.ShowDialog();
                                        }
                                    }
                                }
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                // Tasks follow the same failure flow as documents, using task
                                // name, genealogy and project columns.
                                if (MessageBox.Show(MsgManager.GetMessage("M_17514"),
oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    DataTable dtfail = new DataTable();
                                    dtfail = new DataView(dsret.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });
                                    if (dtfail.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtfail.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtfail.Columns.Contains("_PROCESS_STATUS_"))
                                        dtfail.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";

                                    DataRow[] foundRows = null;
                                    foundRows = dtfail.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                    if (foundRows != null && foundRows.Length > 0)
                                    {
                                        DataSet ds = new DataSet();
                                        ds = new DataSet();
                                        ds.Merge(foundRows);
                                        if (ds.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            ds.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                        if (ds.Tables[0].Columns.Contains("TASK_GENO"))
                                            ds.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                        if (ds.Tables[0].Columns.Contains("PROJ_NO"))
                                            ds.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";

                                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                                        {
                                            ds.Tables[0].Columns.Remove("ProcessStatus");
                                            frmHelpGrid oFrmHelpGrid = new frmHelpGrid(MsgManager.GetMessage("M_17502"), ds, "Login Name");
                                            oFrmHelpGrid.ShowDialog();
                                        }
                                    }
                                }
                            }

                            #endregion
                        }
                    }

                    // This also runs after the asynchronous path, because that path sets Success
                    // before the work finishes.
                    if (iStatusRes == NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        string sRepPerson = string.Empty;

                        if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                        {
                            if (sOBJECTtype == "DOC")
                            {
                                // Example: replacements u1 and u2 give "u1,u2". The summary line
                                // is message M_17515, then the first selected login, then M_17516,
                                // then that list, then M_17517.
                                sRepPerson = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));
                                if (text.Length > 0)
                                    text = text + MsgManager.GetMessage("M_17515") + dtUsers.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sRepPerson + MsgManager.GetMessage("M_17517") + Environment.NewLine;
                                else
                                    text = MsgManager.GetMessage("M_17515") + dtUsers.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sRepPerson + MsgManager.GetMessage("M_17517") + Environment.NewLine;
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                // The task summary matches the document summary except that it
                                // ends with M_17518 instead of M_17517.
                                sRepPerson = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));
                                if (text.Length > 0)
                                    text = text + MsgManager.GetMessage("M_17515") + dtUsers.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sRepPerson + MsgManager.GetMessage("M_17518") + Environment.NewLine;
                                else
                                    text = MsgManager.GetMessage("M_17515") + dtUsers.Rows[0]["LOGIN_NAME"].ToString() + MsgManager.GetMessage("M_17516") + sRepPerson + MsgManager.GetMessage("M_17518") + Environment.NewLine;
                            }
                        }
                        // The summary builds up in the form's text field across clicks, and
                        // txtComm always shows the whole of it.
                        txtComm.Text = text;
                    }

                    #endregion
                }

                #region To refersh userto cc list

                // The list is refreshed and the workflow click handler is replayed with the same
                // sender and args even when the search was cancelled or returned no users.
                RefreshUserToCCList();
                #endregion
                afWorkFlow_Click(sender, e);
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user and then logged. A failure inside the logging
                // call itself is swallowed.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "",
                        this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Clearing oDsReplace makes the next click start from an empty search result.
                oDsReplace = null;
                bdirect = true;
            }
        }
    }
}
