/*
 * Adds people as resources to the selected workflow stage, in bulk, for every checked document or
 * task row. It takes the checked rows from oDsDeatils and the stage from the one node selected in
 * afWorkFlow, and lets the user pick people through Search.CommomSearch. From these it fills the
 * AddNewResources input tables for Nucleus_GateWay.cWorkFlow, with one INPUT_MAIN row for each
 * checked row that gains at least one new person. After processing it can show a grid of failed
 * rows, writes a note per picked person into txtComm, and refreshes the CC list and the workflow
 * view. The finally block resets bdirect and oDsAddNew, so every early return still leaves them in
 * their resting state.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace Workflow
{
    /// <summary>
    /// frmBulkReassignResource.
    /// </summary>
    public partial class frmBulkReassignResource: System.Windows.Forms.Form
    {
        /// <summary>
        /// btnAddToResources_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private void btnAddToResources_Click(object sender, System.EventArgs e)
        {
            // iOrder_ID stays -1 unless every checked row shares one ORDER_ID. A value of -1 later
            // selects the all-users search instead of the project team search.
            int iOrder_ID = -1;
            // bdirect stays false while this handler runs. The finally block sets it back to true,
            // even after the early returns below.
            bdirect = false;
            int iObject_ID = 0;
            int iOrder_ID1 = -1;
            int iRun_ID = 0;
            // iProcess_id1 receives the stage id parsed from the selected workflow node before it
            // is used; the 1 is only its starting value.
            int iProcess_id = 0; int iProcess_id1 = 1;
            int iAddRemoveReOpen = -1;
            DataRow drAddResource;
            int iReturn = -1;
            System.Text.StringBuilder errorMessage = new System.Text.StringBuilder();
            DataTable dtDur = new DataTable();
            DataTable dt = new DataTable();
            Nucleus_GateWay.cWorkFlow WF;
            Shared.NucleusEnumerators.ReturnCode_Nucleus returnValue;
            string[] rBuffer;
            DataSet dsInput;
            DataRow drAddMain;
            // Stays -1 when no resource row is found for the selected stage; only the value 3
            // changes the search mode below.
            int iSTAGE_TYPE = -1;
            try
            {
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Only rows ticked with ICHK=1 take part. They are copied into dtDur, which
                    // drives the per-row loop and the failure report.
                    DataRow[] dr1 = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (dr1 != null && dr1.Length > 0)
                    {
                        dtDur = dr1.CopyToDataTable();
                    }
                    else
                    {
                        // With nothing ticked, the DOC and TSK types show a message and return.
                        // Any other type carries on with an empty dtDur, which produces no
                        // INPUT_MAIN rows.
                        if (sOBJECTtype == "DOC")
                        {
                            System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            return;

                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            return;
                        }
                    }
                }
                dtDur.AcceptChanges();
                DevExpress.XtraGrid.Views.Grid.GridView gridView = null;
                int[] rows = new int[100];
                string searchPrefix = string.Empty;
                // The cast expects the focused view of gcResources to be a GridView. A null view
                // ends the handler before anything is changed.
                gridView = (DevExpress.XtraGrid.Views.Grid.GridView)this.gcResources.FocusedView;
                if (gridView == null)
                    return;
                rows = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gcResources.FocusedView).GetSelectedRows();
              
                // dt is filled only when at least one grid row is selected. A failed cast of the
                // data source is ignored and leaves dt empty, so no one is excluded from the pick
                // list below.
                if (rows.Length > 0)
                {
                    try
                    {
                        dt = ((DataView)gcResources.FocusedView.DataSource).ToTable();
                    }
                    catch
                    {
                    }
                }
                
               
               
                    dt.AcceptChanges();


                    // Exactly one selected item is required, and it must be a Node. Zero items,
                    // several items or a non-node selection show a message and return.
                    if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
                    {
                        Lassalle.Flow.Node oNode = (Lassalle.Flow.Node)afWorkFlow.SelectedItems[0];
                        // The node Url holds the stage id as text. A non-numeric value throws and
                        // is handled by the outer catch.
                        iProcess_id1 = System.Convert.ToInt32(oNode.Url.ToString());
                        if (oDsResource != null && oDsResource.Tables.Count > 0 && oDsResource.Tables[0].Rows.Count > 0)
                        {
                            // Only the first resource row for this stage supplies STAGE_TYPE; any
                            // later rows for the same stage are not read.
                            DataRow[] dtr = oDsResource.Tables[0].Select("STAGE_ID=" + iProcess_id1 + "");
                            if (dtr.Length > 0)
                            {
                                iSTAGE_TYPE = oTools.ConvertToInt(dtr[0]["STAGE_TYPE"].ToString());
                            }
                        }
                        
                    }
                    else
                    {

                        System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                if (dtDur != null && dtDur.Rows.Count > 0)
                {
                    if (dtDur.Columns.Contains("ORDER_ID"))
                    {
                        // Example: checked rows with ORDER_ID 7, 7, 7 keep 7, because the filter
                        // returns all three rows. With 7, 7, 8 the filter matches two of three
                        // rows and the value resets to -1. An unparsable first value becomes 0
                        // through TryParse and is then compared the same way.
                        int.TryParse(dtDur.Rows[0]["ORDER_ID"].ToString(), out iOrder_ID);

                        DataRow[] drFilter = dtDur.Select("ORDER_ID = " + iOrder_ID + "");
                        if (drFilter != null && drFilter.Length > 0
                            &&
                            dtDur.Rows.Count == drFilter.Length)
                        {
                            iOrder_ID = iOrder_ID;

                        }
                        else
                        {
                            iOrder_ID = -1;
                        }
                    }
                }

                Search.CommomSearch oCommomSearch = new Search.CommomSearch(ref oTools);
                // Stage type 3 sets IUserOrigin to 0. Every other type sets 1, including -1 when
                // no stage row matched.
                if (iSTAGE_TYPE == 3)
                {
                    oCommomSearch.IUserOrigin = 0;
                }
                else
                {
                        oCommomSearch.IUserOrigin = 1;
                    }
                    // A shared order limits the pick list to that order's project team; otherwise
                    // all users are offered.
                    if (!(iOrder_ID == -1))
                {
                    
                    {
                        // The project team search gets a table with LOGIN_NAME, USER_NAME and
                        // ROW_STATUS when oDsAddNew has none yet. Because finally nulls oDsAddNew,
                        // each click starts without one.
                        if (oDsAddNew == null || oDsAddNew.Tables.Count == 0)
                        {
                            if (oDsAddNew == null)
                            {
                                oDsAddNew = new DataSet();
                            }
                            DataTable dtAddNew = new DataTable();
                            dtAddNew.Columns.Add("LOGIN_NAME", typeof(System.String));
                            dtAddNew.Columns.Add("USER_NAME", typeof(System.String));
                            dtAddNew.Columns.Add("ROW_STATUS", typeof(System.String));
                            oDsAddNew.Tables.Add(dtAddNew);

                            oDsAddNew.AcceptChanges();
                        }

                        iReturn = oCommomSearch.Get_SelectProjectTeam(iOrder_ID.ToString(), ref oDsAddNew, ref searchPrefix, false);
                    }
                }
                else
                {
                    iReturn = oCommomSearch.Get_SelectUsers(ref oDsAddNew, ref searchPrefix, false, null);
                }

                // A return of 1 with at least one picked row counts as a completed pick. Anything
                // else skips straight to the refresh calls near the end.
                if (iReturn == 1 && oDsAddNew != null && oDsAddNew.Tables.Count > 0 && oDsAddNew.Tables[0].Rows.Count > 0)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // People already listed in the grid with STATUS 'All' are removed from the
                        // picked set, so they are not sent again. Each login is passed through
                        // CompileSQL before it goes into the filter expression.
                        DataRow[] rem = dt.Select("STATUS = 'All'");
                        if (rem != null && rem.Length > 0)
                        {
                            for (int iLoop = 0; iLoop < rem.Length; iLoop++)
                            {
                                DataRow[] rfilter = oDsAddNew.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(rem[iLoop]["LOGIN_NAME"].ToString()) + "'");
                                if (rfilter != null && rfilter.Length > 0)
                                {
                                    for (int k = 0; k < rfilter.Length; k++)
                                    {
                                        oDsAddNew.Tables[0].Rows.Remove(rfilter[k]);
                                    }
                                }
                            }
                        }
                    }
                    oDsAddNew.AcceptChanges();
                   

                    dsInput = new DataSet();
                    rBuffer = null;
                    WF = new Nucleus_GateWay.cWorkFlow(ref oTools);
                    returnValue = Shared.NucleusEnumerators.ReturnCode_Nucleus.Fail;


                    // GetSchema gives dsInput the input tables the loop below fills, including
                    // INPUT_RESOURCES and INPUT_MAIN. A Fail result throws, and the outer catch
                    // reports it.
                    returnValue = WF.GetSchema(Shared.NucleusEnumerators.WorkFlow.Operations.AddNewResources, ref dsInput, ref rBuffer);
                    if (returnValue == Shared.NucleusEnumerators.ReturnCode_Nucleus.Fail)
                    {
                        throw new Exception(WMsg.MsgManager.GetMessage("M_5988"));
                    }


                    // process is a 1-based counter. Through PROCESS_ID it links each checked row's
                    // INPUT_RESOURCES rows to that row's INPUT_MAIN row.
                    int process = 0;

                    for (int k = 0; k < dtDur.Rows.Count; k++)
                    {
                        iObject_ID = 0;
                        iOrder_ID1 = -1;
                        iRun_ID = 0;
                        iAddRemoveReOpen = -1;
                        iProcess_id = 0;
                        // An exception on one checked row is swallowed, so that row is skipped and
                        // the loop moves on to the next.
                        try
                        {
                            int.TryParse(dtDur.Rows[k]["OBJECT_ID"].ToString(), out iObject_ID);
                            int.TryParse(dtDur.Rows[k]["RUN_ID"].ToString(), out iRun_ID);

                            // The counter advances before any person is checked, so a row that
                            // gains nobody still uses a number. With three rows where the second
                            // adds no one, INPUT_MAIN ends with PROCESS_ID 1 and 3.
                            process++;

                            if (oDsAddNew != null && oDsAddNew.Tables.Count > 0 && oDsAddNew.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < oDsAddNew.Tables[0].Rows.Count; i++)
                                {
                                    // A person is added only when oDsResource has rows and none of
                                    // them match this stage, run, object and login. When
                                    // oDsResource is empty, nothing is added for any row.
                                    if (oDsResource != null && oDsResource.Tables.Count > 0 && oDsResource.Tables[0].Rows.Count > 0)
                                    {
                                        DataRow[] drFilter = oDsResource.Tables[0].Select("STAGE_ID =  " + iProcess_id1 + " AND RUN_ID = " + iRun_ID + " AND OBJECT_ID = " + iObject_ID + " AND LOGIN_NAME =  '" + oTools.CompileSQL(oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"].ToString()) + "'");
                                        if (drFilter != null && drFilter.Length == 0)
                                        {

                                            drAddResource = dsInput.Tables["INPUT_RESOURCES"].NewRow();
                                            drAddResource["PROCESS_ID"] = process;
                                            drAddResource["LOGIN_NAME"] = oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"];
                                            drAddResource["RESOURCE_TYPE"] = 2;
                                            drAddResource["ADD_UPDATE_DELETE_REOPEN"] = 0;
                                            dsInput.Tables["INPUT_RESOURCES"].Rows.Add(drAddResource);
                                        }
                                    }

                                }


                                if (dsInput != null && dsInput.Tables.Count > 0 && dsInput.Tables["INPUT_RESOURCES"].Rows.Count > 0)
                                {
                                    // An INPUT_MAIN row is written only when this checked row
                                    // added at least one person. Rows where everyone picked is
                                    // already assigned send no request.
                                    DataRow[] dcount = dsInput.Tables["INPUT_RESOURCES"].Select("PROCESS_ID =  " + process + "");
                                    if (dcount != null && dcount.Length > 0)
                                    {
                                        // The INPUT_MAIN row takes its run from the checked row
                                        // and its stage from the selected node, with a fixed
                                        // routing comment from the message catalog.
                                        drAddMain = dsInput.Tables["INPUT_MAIN"].NewRow();
                                        drAddMain["PROCESS_ID"] = process;
                                        drAddMain["RUN_ID"] = iRun_ID;
                                        drAddMain["STAGE_ID"] = iProcess_id1;
                                        drAddMain["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");
                                        dsInput.Tables["INPUT_MAIN"].Rows.Add(drAddMain);
                                    }
                                }
                            }
                        }

                        catch (Exception)
                        {
                        }
                    }


                    returnValue = Shared.NucleusEnumerators.ReturnCode_Nucleus.Fail;
                    bool bRemoveWFSave = false;
                    object msg = null;
                    // Now based on the data count, determine if the call needs to be sent for asynchronous processing
                    if (dsInput != null && dsInput.Tables.Count > 0 && dsInput.Tables["INPUT_MAIN"].Rows.Count > 40)
                    {
                        // Now display the prompt to the user.
                        if (System.Windows.Forms.MessageBox.Show("There are " + dsInput.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. "+ WMsg.MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)

                        {
                            // Answering Yes to the prompt runs the request synchronously and
                            // stores its return code.
                            returnValue = WF.WFProcess(Shared.NucleusEnumerators.WorkFlow.Operations.AddNewResources, ref dsInput, ref rBuffer);
                        }
                        else
                        {
                            // Answering No hands the request to WFProcessAsync with the M_5109
                            // message. The call is then treated as a success without waiting for a
                            // result here.
                            msg = WMsg.MsgManager.GetMessage("M_5109");
                            WF.WFProcessAsync(Shared.NucleusEnumerators.WorkFlow.Operations.AddNewResources, ref dsInput, ref rBuffer, msg);
                            returnValue = Shared.NucleusEnumerators.ReturnCode_Nucleus.Success;
                            bRemoveWFSave = true;
                        }
                    }
                    else
                    {
                        // Up to 40 INPUT_MAIN rows run synchronously with no prompt. For example,
                        // 40 rows go straight through, while 41 rows ask first.
                        returnValue = WF.WFProcess(Shared.NucleusEnumerators.WorkFlow.Operations.AddNewResources, ref dsInput, ref rBuffer);
                    }
                    // The failure report needs rBuffer to come back non-empty and the first
                    // dsInput table to hold rows.
                    if (rBuffer != null && rBuffer.Length > 0)
                    {
                        if (dsInput != null && dsInput.Tables.Count > 0 && dsInput.Tables[0].Rows.Count > 0)
                        {
                            DataSet dsJoin = new DataSet();
                            // dtDur itself becomes dsJoin's table, so the removals and the merge
                            // below change dtDur directly.
                            if (dtDur != null && dtDur.Rows.Count > 0)
                                dsJoin.Tables.Add(dtDur);
                            // The RUN_ID and STAGE_ID key lets the Merge below match returned
                            // status rows onto checked rows. Setting the key requires that pair to
                            // be unique across the checked rows.
                            dsJoin.Tables[0].PrimaryKey = new DataColumn[]
                                {dsJoin.Tables[0].Columns["RUN_ID"],dsJoin.Tables[0].Columns["STAGE_ID"]};

                            // Working from the last row down, each checked row whose RUN_ID is
                            // absent from the first dsInput table is removed, together with every
                            // row sharing that RUN_ID. Only rows that were sent remain.
                            for (int j = dsJoin.Tables[0].Rows.Count - 1; j >= 0; j--)
                            {
                                DataRow[] matchedwithactivitylistview = null;
                                matchedwithactivitylistview = dsInput.Tables[0].Select("RUN_ID=" + dsJoin.Tables[0].Rows[j]["RUN_ID"] + "");
                                if (matchedwithactivitylistview != null && matchedwithactivitylistview.Length == 0)
                                {

                                    DataRow[] drfind = dsJoin.Tables[0].Select("RUN_ID=" + dsJoin.Tables[0].Rows[j]["RUN_ID"] + "");
                                    if (drfind != null && drfind.Length > 0)
                                    {
                                        for (int ik = 0; ik < drfind.Length; ik++)
                                        {
                                            dsJoin.Tables[0].Rows.Remove(drfind[ik]);
                                        }
                                    }

                                }
                            }


                            // Distinct run, stage, status and error values from the result are
                            // merged on the key. This adds _PROCESS_STATUS_ and
                            // _NUCLEUS_ERROR_MESSAGE_ values to the matching checked rows.
                            dsJoin.Tables[0].Merge(new DataView(dsInput.Tables[0]).ToTable(true, "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_"));
                            if (sOBJECTtype == "DOC")
                            {
                                // The report is offered with No as the default button. Declining
                                // skips the report, and the handler continues.
                                if (System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_17499"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    DataTable dtsingle = new DataTable();
                                    // Only the document identity columns and the two result
                                    // columns are kept, and ToTable(true, ...) collapses duplicate
                                    // rows.
                                    dtsingle = new DataView(dsJoin.Tables[0]).ToTable(true, "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");
                                    if (dtsingle.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtsingle.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtsingle.Columns.Contains("_PROCESS_STATUS_"))
                                        dtsingle.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                    DataRow[] drerr = null;
                                    // A status of '-1' with a non-empty OBJECT_NAME marks a failed
                                    // row. Rows with any other status stay out of the report.
                                    drerr = dtsingle.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");

                                    if (drerr != null && drerr.Length > 0)

                                    {
                                        DataSet dsforerr = new DataSet();
                                        dsforerr = new DataSet();
                                        // Merging the failed rows gives dsforerr one table of its
                                        // own. Its columns are then renamed one by one to readable
                                        // headings.
                                        dsforerr.Merge(drerr);

                                        if (dsforerr.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            dsforerr.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                        if (dsforerr.Tables[0].Columns.Contains("OBJECT_DESC"))
                                            dsforerr.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                        if (dsforerr.Tables[0].Columns.Contains("DOC_GENO"))
                                            dsforerr.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                        if (dsforerr.Tables[0].Columns.Contains("SHEET_NO"))
                                            dsforerr.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";




                                        if (dsforerr != null && dsforerr.Tables.Count > 0 && dsforerr.Tables[0].Rows.Count > 0)
                                        {
                                            // The status column is dropped before display because
                                            // every remaining row holds '-1'.
                                            dsforerr.Tables[0].Columns.Remove("ProcessStatus");
                                            // The failures are shown in a modal frmHelpGrid with
                                            // the M_17501 caption.
                                            Utilities.frmHelpGrid oHlpForErr = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17501"), dsforerr, "Login Name");
                                            oHlpForErr.ShowDialog();
                                        }
                                    }
                                }
                            }

                            else if (sOBJECTtype == "TSK")
                            {
                                if (System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_17500"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    DataTable dtsingle = new DataTable();
                                    // Tasks use TASK_GENO and PROJ_NO in place of the document
                                    // columns. The filtering, renaming and display otherwise
                                    // follow the document branch.
                                    dtsingle = new DataView(dsJoin.Tables[0]).ToTable(true, "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_");
                                    if (dtsingle.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        dtsingle.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                    if (dtsingle.Columns.Contains("_PROCESS_STATUS_"))
                                        dtsingle.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                    DataRow[] drerr = null;
                                    drerr = dtsingle.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");

                                    if (drerr != null && drerr.Length > 0)

                                    {
                                        DataSet dsforerr = new DataSet();
                                        dsforerr = new DataSet();
                                        dsforerr.Merge(drerr);

                                        if (dsforerr.Tables[0].Columns.Contains("OBJECT_NAME"))
                                            dsforerr.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                        if (dsforerr.Tables[0].Columns.Contains("TASK_GENO"))
                                            dsforerr.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                        if (dsforerr.Tables[0].Columns.Contains("PROJ_NO"))
                                            dsforerr.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";





                                        if (dsforerr != null && dsforerr.Tables.Count > 0 && dsforerr.Tables[0].Rows.Count > 0)
                                        {
                                            dsforerr.Tables[0].Columns.Remove("ProcessStatus");
                                            // The task failure grid uses the M_17502 caption and
                                            // is likewise modal, so the handler waits until it is
                                            // closed.
                                            Utilities.frmHelpGrid oHlpForErr = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17502"), dsforerr, "Login Name");
                                            oHlpForErr.ShowDialog();
                                        }
                                    }
                                }
                            }                           
                        }
                    }

                    // The note is written when the synchronous call returned Success, and also
                    // whenever the request was handed to WFProcessAsync.
                    if (returnValue == Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {

                        string sLogin_Name = string.Empty;
                        if (oDsAddNew != null && oDsAddNew.Tables.Count > 0 && oDsAddNew.Tables[0].Rows.Count > 0)
                        {
                            if (sOBJECTtype == "DOC")
                            {
                                // Joins the picked logins with commas; for example, picks a and b
                                // give "a,b".
                                sLogin_Name = String.Join(",", oDsAddNew.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));
                                for (int i = 0; i < oDsAddNew.Tables[0].Rows.Count; i++)
                                {
                                    // text is not declared in this method, so each picked login
                                    // appends one line to its current value. Document lines end
                                    // with M_17504 and task lines end with M_17505.
                                    if (text.Length > 0)
                                    {
                                        text = text + WMsg.MsgManager.GetMessage("M_17528") + oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + Environment.NewLine;
                                    }
                                    else
                                    {
                                        text = WMsg.MsgManager.GetMessage("M_17528") + oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17504") + Environment.NewLine;
                                    }
                                }
                            }
                            else if (sOBJECTtype == "TSK")
                            {
                                for (int i = 0; i < oDsAddNew.Tables[0].Rows.Count; i++)
                                {
                                    if (text.Length > 0)
                                        text = text + WMsg.MsgManager.GetMessage("M_17528") + oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + Environment.NewLine;
                                    else
                                        text = WMsg.MsgManager.GetMessage("M_17528") + oDsAddNew.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17505") + Environment.NewLine;
                                }

                            }
                        }
                       


                        // txtComm shows the whole accumulated text, including anything text held
                        // before this click.
                        txtComm.Text = text;
                          

                    }

                }


                

                DataSet oDsForwarded = new DataSet();
                
                // The refresh runs whenever the handler gets this far, whether or not anyone was
                // picked or added.
                RefreshUserToCCList();




                // Re-runs the workflow diagram's click handler with this button's sender and
                // arguments after the CC list is refreshed.
                afWorkFlow_Click(sender, e);

               
            

            }
            catch (Exception ex)
            {
                
               // Any error from the steps above, including a GetSchema failure or a bad node Url,
               // is shown to the user and then logged.
               System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Exclamation);
                  
                
                // A failure while logging is ignored, so the message box stays the only visible
                // result.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
                
               
            }
                finally
                {
                   // Clearing oDsAddNew makes the next click start with a fresh pick table.
                   // bdirect returns to true even after an early return.
                   oDsAddNew = null;
                bdirect = true;
                }
        }
    }//end of class
}//end of namespace
