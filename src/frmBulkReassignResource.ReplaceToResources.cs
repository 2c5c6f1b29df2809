/*
 * Handles the replace-resources button: it takes the items checked in oDsDeatils, the users
 * selected in the gcResources grid and the one stage node selected in afWorkFlow. It then runs a
 * user search that leaves replacement candidates in the form's oDsReplace. For each checked item
 * it fills the input tables from cWorkFlow.GetSchema with a DELETE row for the first selected
 * user's resource on that stage, ADD rows for candidates not yet on it, and an INPUT_MAIN row. The
 * batch goes to WFProcess, or to WFProcessAsync for large batches when the user declines to wait.
 * Failed items can be listed in a grid, a summary line is appended to txtComm on success, and
 * finally clears oDsReplace and restores bdirect.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using WMsg;
using Utilities;

using Search;
using Shared;
namespace Workflow
{
	public partial class frmBulkReassignResource : System.Windows.Forms.Form
	{
    
        private void btnReplaceToResources_Click(object sender, System.EventArgs e)
        {
            // Stays -1 unless every checked item shares one ORDER_ID; -1 later selects the search
            // over all users instead of the team search.
            int m_iOBJECT_ID = -1;
            // bdirect is false while the handler runs; the finally block sets it back to true on
            // every exit path, including the early returns below.
            bdirect = false;
            int m_iOBJECT_ID1 = 0;
            int m_iRUN_ID1 = -1;
            int m_iRUN_ID = 0;
            int m_iSTAGEID1 = 0;
            // The per-item loop resets this to 0, so the DELETE row's SEQUENCE assignment never
            // runs in that loop.
            int m_iROUTE_SUB_ID1 = 1;
            int m_iDOC_ID2 = -1;
            DataRow drResources, drResourcesnew;
            int iSearchReturnCode = -1;            
            StringBuilder sbselctedResources = new StringBuilder();
            StringBuilder sbReplaceResources = new StringBuilder();
            DataRow[] drSelectedResources;
            DataTable dt_CurrentUserselected = new DataTable();
            DataTable dtOrginalOldUsers = new DataTable();
            DataTable dt_selectUserOrg = new DataTable();
            Nucleus_GateWay.cWorkFlow ocWorkFlowFunc;
            Shared.NucleusEnumerators.ReturnCode_Nucleus iReturnCode;
            int m_iSTAGEPROPTYPE = -1;
            
            try
            {
                string[] sErrorMsg;
                DataSet oDsSchema;
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    // Rows with ICHK=1 are the items ticked in the details grid; they are copied
                    // into a separate table so later filtering and key changes leave oDsDeatils
                    // untouched.
                    drSelectedResources = oDsDeatils.Tables[0].Select("ICHK=1");
                    if (drSelectedResources != null && drSelectedResources.Length != 0)
                        dt_CurrentUserselected = drSelectedResources.CopyToDataTable();
                    else
                    {
                        // When nothing is ticked, only DOC and TSK show a message and stop; any
                        // other object type falls through with an empty item table.
                        if (sOBJECTtype == "DOC")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17496"), 1500080, true),
                            oTools.ApplicationName, MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                            return;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17497"), 1500080, true),
                            oTools.ApplicationName, MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                }
                dt_CurrentUserselected.AcceptChanges();
                DevExpress.XtraGrid.Views.Grid.GridView oView = null;
                int[] iSelRows = new int[100];
                string strErr = string.Empty;
                // The users to replace come from the grid's focused view, so a different focused
                // detail view changes which rows are read.
                oView = (DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView;
                if (oView == null) return;
                iSelRows = ((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView).GetSelectedRows();
                if (iSelRows == null || iSelRows.Length == 0)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_2714"), 1100633, true),
                                   oTools.ApplicationName, MessageBoxButtons.OK,
                                   MessageBoxIcon.Asterisk);
                    return;
                }
                if (iSelRows.Length > 0)
                {
                    try
                    {
                        // The whole grid view becomes a table; a full copy is kept in
                        // dtOrginalOldUsers for the 'All' filter later, and the working table is
                        // emptied but keeps its columns so selected rows can be imported into it.
                        dt_selectUserOrg = ((DataView)gcResources.FocusedView.DataSource).ToTable();
                        dtOrginalOldUsers = dt_selectUserOrg.Copy();                        
                        dt_selectUserOrg.Rows.Clear();

                        for (int iRow = 0; iRow < iSelRows.Length; iRow++)
                        {
                            try
                            {
                                // ImportRow copies each selected grid row into dt_selectUserOrg; a
                                // row that fails to import is skipped by the empty catch.
                                dt_selectUserOrg.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView).GetDataRow(iSelRows[iRow]));
                                if (dt_selectUserOrg != null && dt_selectUserOrg.Rows.Count == 0) return;
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                dt_selectUserOrg.AcceptChanges();                
               // Exactly one selected node is required, and it must be a flow node, because its
               // Url text is parsed as the STAGE_ID used in every later resource filter.
               if (afWorkFlow.Items.Count > 0 && (afWorkFlow.SelectedItems.Count == 1) && (afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node))
                {
                    Lassalle.Flow.Node afa1 = (Lassalle.Flow.Node)afWorkFlow.SelectedItems[0];
                    // Convert.ToInt32 throws if the Url is not numeric; the outer catch then shows
                    // and logs the error.
                    m_iSTAGEID1 = Convert.ToInt32(afa1.Url.ToString());
                    if (oDsResource != null && oDsResource.Tables.Count > 0 && oDsResource.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] afrowVERSION = oDsResource.Tables[0].Select("STAGE_ID=" + m_iSTAGEID1);
                        if (afrowVERSION.Length > 0)
                        {
                            if (afrowVERSION.Length != 0)
                            {
                                // STAGE_TYPE is taken from the first resource row for the stage
                                // and stays -1 if the stage has no rows in oDsResource.
                                m_iSTAGEPROPTYPE = oTools.ConvertToInt(afrowVERSION[0]["STAGE_TYPE"].ToString());
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_17498"), 1500080, true),
                    oTools.ApplicationName, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                    return;
                }

                // The team search needs a single ORDER_ID. The first item's value is tested
                // against all items: ORDER_IDs 12,12,12 give 3 matches of 3 and keep 12, while
                // 12,12,15 give 2 of 3 and reset it to -1. A missing ORDER_ID column also leaves
                // it at -1.
                if (dt_CurrentUserselected != null && dt_CurrentUserselected.Rows.Count > 0)
                {
                    if (dt_CurrentUserselected.Columns.Contains("ORDER_ID"))
                    {
                        Int32.TryParse(dt_CurrentUserselected.Rows[0]["ORDER_ID"].ToString(), out m_iOBJECT_ID);

                        DataRow[] drOrderCheck = dt_CurrentUserselected.Select("ORDER_ID = " + m_iOBJECT_ID + "");
                        if (drOrderCheck != null && drOrderCheck.Length > 0 && dt_CurrentUserselected.Rows.Count == drOrderCheck.Length)
                        {
                            m_iOBJECT_ID = m_iOBJECT_ID;
                        }
                        else
                        {
                            m_iOBJECT_ID = -1;
                        }
                    }
                }

           
                  Search.CommomSearch m_oSearch = new Search.CommomSearch(ref oTools);
                // A stage of type 3 sets IUserOrigin to 0 and every other type, including the -1
                // default, sets it to 1.
                if (m_iSTAGEPROPTYPE == 3)
                {
                    m_oSearch.IUserOrigin = 0;
                } 
                else
                {
                    m_oSearch.IUserOrigin = 1;
                }
                if (m_iOBJECT_ID != -1)
                {
                        // Before the team search, oDsReplace gets a table with LOGIN_NAME,
                        // USER_NAME and ROW_STATUS columns if it has none; the all-users search is
                        // handed oDsReplace as it stands.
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
                        // The search is passed oDsReplace by reference, and whatever rows it
                        // leaves there are the replacement candidates for every item.
                        iSearchReturnCode = m_oSearch.Get_SelectProjectTeam(m_iOBJECT_ID.ToString(), ref oDsReplace, ref strErr,false);
                }
                else
                {
                    iSearchReturnCode = m_oSearch.Get_SelectUsers(ref oDsReplace, ref strErr,false, null);
                }

                // Only a return code of 1 builds and sends the batch; any other code skips
                // straight to the refresh below.
                if (iSearchReturnCode == 1)
                {
                    if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                    {
                        if (dt_selectUserOrg != null && dt_selectUserOrg.Rows.Count > 0)
                        {
                            // Candidates whose login appears among the selected grid users with
                            // STATUS 'All' or 'Some' are removed, so a selected user is not
                            // offered as their own replacement.
                            DataRow[] dr = dt_selectUserOrg.Select("STATUS = 'All' OR STATUS = 'Some'");
                            if (dr != null && dr.Length > 0)
                            {
                                for (int mctr = 0; mctr < dr.Length; mctr++)
                                {
                                    // The login goes through oTools.CompileSQL before it is placed
                                    // between quotes in the DataTable filter; every row it matches
                                    // is removed.
                                    DataRow[] drExistuser = oDsReplace.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(dr[mctr]["LOGIN_NAME"].ToString()) + "'");
                                    if (drExistuser != null && drExistuser.Length != 0)
                                    {
                                        for (int mctr1 = 0; mctr1 < drExistuser.Length; mctr1++)
                                        {
                                            oDsReplace.Tables[0].Rows.Remove(drExistuser[mctr1]);
                                        }
                                    }
                                }
                            }
                        }
                        oDsReplace.AcceptChanges();
                        if (dtOrginalOldUsers != null && dtOrginalOldUsers.Rows.Count > 0)
                        {
                            // A second pass uses the full grid copy: any login shown with STATUS
                            // 'All', selected or not, is also dropped from the candidates.
                            DataRow[] dr = dtOrginalOldUsers.Select("STATUS = 'All'");
                            if (dr != null && dr.Length > 0)
                            {
                                for (int mctr = 0; mctr < dr.Length; mctr++)
                                {
                                    DataRow[] drExistuser = oDsReplace.Tables[0].Select("LOGIN_NAME = '" + oTools.CompileSQL(dr[mctr]["LOGIN_NAME"].ToString()) + "'");
                                    if (drExistuser != null && drExistuser.Length != 0)
                                    {
                                        for (int mctr1 = 0; mctr1 < drExistuser.Length; mctr1++)
                                        {
                                            oDsReplace.Tables[0].Rows.Remove(drExistuser[mctr1]);
                                        }
                                    }
                                }
                            }
                        }
                        oDsReplace.AcceptChanges();
                DataSet oDs = new DataSet();
                sErrorMsg=null;
                Nucleus_GateWay.cWorkFlow oWorkFlowFunc = new Nucleus_GateWay.cWorkFlow(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus iReturnCodeWF = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failed;
                // GetSchema fills oDs with empty input tables for the replace operation;
                // INPUT_RESOURCES and INPUT_MAIN below are read from it by name. A Failed result
                // is raised as an exception, which the outer catch shows and logs.
                iReturnCodeWF = oWorkFlowFunc.GetSchema(Shared.NucleusEnumerators.WorkFlow.Operations.WF_REPLACE_REASSIGN_RESOURCE, ref oDs, ref sErrorMsg);
                if (iReturnCodeWF == Shared.NucleusEnumerators.ReturnCode_Nucleus.Failed)
                {
                    throw new Exception(MsgManager.GetMessage("M_5988"));
                }
                int m_iPROCESS_ID = 0;
                // With no candidates left after the two removal passes, no rows are built, but
                // WFProcess is still called on the empty schema below.
                if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                {
                    // One pass per checked item. The per-item IDs are reset at the top so a failed
                    // parse or a skipped item does not carry values from the previous item.
                    for (int dctr = 0; dctr < dt_CurrentUserselected.Rows.Count; dctr++)
                    {
                        m_iOBJECT_ID1 = 0;
                        m_iDOC_ID2 = -1;
                        m_iRUN_ID = 0;
                        m_iRUN_ID1 = -1;
                        m_iROUTE_SUB_ID1 = 0;
                        try
                        {
                            Int32.TryParse(dt_CurrentUserselected.Rows[dctr]["OBJECT_ID"].ToString(), out m_iOBJECT_ID1);
                            Int32.TryParse(dt_CurrentUserselected.Rows[dctr]["RUN_ID"].ToString(), out m_iRUN_ID);
                            // PROCESS_ID rises by one per item, even when the item has no matching
                            // resource. For three items it is 1, 2 and 3, and each item's DELETE,
                            // ADD and INPUT_MAIN rows share that number.
                            m_iPROCESS_ID++;
                            // Finds the resource rows on the selected stage for this item's RUN_ID
                            // and OBJECT_ID held by the first user in dt_selectUserOrg; other
                            // selected users are not looked up here.
                            DataRow[] drResource = oDsResource.Tables[0].Select("STAGE_ID =  " + m_iSTAGEID1 + " AND RUN_ID = " + m_iRUN_ID + " AND OBJECT_ID = " + m_iOBJECT_ID1 + " AND LOGIN_NAME =  '" + oTools.CompileSQL(dt_selectUserOrg.Rows[0]["LOGIN_NAME"].ToString()) + "'");
                            if (drResource != null && drResource.Length > 0)
                            {

                                for (int i = 0; i < drResource.Length; i++)
                                {
                                    // Each matching resource row gets a DELETE row that reuses its
                                    // ROUTING_SUB_ID and login, marked as a REVIEW resource.
                                    drResources = oDs.Tables["INPUT_RESOURCES"].NewRow();
                                    drResources["PROCESS_ID"] = m_iPROCESS_ID;
                                    drResources["ROUTING_SUB_ID"] = drResource[i]["ROUTING_SUB_ID"];
                                    drResources["LOGIN_NAME"] = drResource[i]["LOGIN_NAME"];
                                    drResources["RESOURCE_TYPE"] = (int)Shared.NucleusEnumerators.WorkFlow.ResourceType.REVIEW;
                                    drResources["ADD_UPDATE_DELETE_REOPEN"] = (int)Shared.NucleusEnumerators.WorkFlow.ResourceFlag.DELETE;
                                    if (m_iROUTE_SUB_ID1 > 0)
                                        drResources["SEQUENCE"] = m_iROUTE_SUB_ID1;
                                    oDs.Tables["INPUT_RESOURCES"].Rows.Add(drResources);

                                    if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                                    {
                                        for (int i1 = 0; i1 < oDsReplace.Tables[0].Rows.Count; i1++)
                                        {
                                            // A candidate gets an ADD row only if oDsResource has
                                            // no row for that login on the same stage, run and
                                            // object.
                                            DataRow[] drResourceExist = oDsResource.Tables[0].Select("STAGE_ID =  " + m_iSTAGEID1 + " AND RUN_ID = " + m_iRUN_ID + " AND OBJECT_ID = " + m_iOBJECT_ID1 + " AND LOGIN_NAME =  '" + oTools.CompileSQL(oDsReplace.Tables[0].Rows[i1]["LOGIN_NAME"].ToString()) + "'");
                                            if (drResourceExist != null && drResourceExist.Length == 0)
                                            {
                                                // The ADD row takes ROUTING_SUB_ID and SEQUENCE from
                                                // the resource row being deleted, so the new user
                                                // fills the same routing slot and position.
                                                drResourcesnew = oDs.Tables["INPUT_RESOURCES"].NewRow();
                                                drResourcesnew["PROCESS_ID"] = m_iPROCESS_ID;
                                                drResourcesnew["ROUTING_SUB_ID"] = drResource[i]["ROUTING_SUB_ID"];
                                                drResourcesnew["LOGIN_NAME"] = oDsReplace.Tables[0].Rows[i1]["LOGIN_NAME"];
                                                drResourcesnew["RESOURCE_TYPE"] = (int)Shared.NucleusEnumerators.WorkFlow.ResourceType.REVIEW;
                                                drResourcesnew["ADD_UPDATE_DELETE_REOPEN"] = (int)Shared.NucleusEnumerators.WorkFlow.ResourceFlag.ADD;
                                                drResourcesnew["SEQUENCE"] = drResource[i]["SEQUENCE"];
                                                oDs.Tables["INPUT_RESOURCES"].Rows.Add(drResourcesnew);
                                            }
                                            else if (drResourceExist != null && drResourceExist.Length > 0)
                                            {
                                                // The candidate already holds this stage on this
                                                // item, so no ADD row is written for it here. It
                                                // stays in the shared replacement list, so later
                                                // items and the summary text still include that
                                                // user.
                                                continue;
                                            }
                                           
                                        }
                                        // The INPUT_MAIN row is written once per matching resource
                                        // row, so an item with two matching rows gets two main
                                        // rows under the same PROCESS_ID.
                                        drResources = oDs.Tables["INPUT_MAIN"].NewRow();
                                        drResources["PROCESS_ID"] = m_iPROCESS_ID;
                                        drResources["RUN_ID"] = m_iRUN_ID;
                                        drResources["STAGE_ID"] = m_iSTAGEID1;
                                        // Every main row carries the same fixed routing comment
                                        // from message M_17064.
                                        drResources["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");
                                        oDs.Tables["INPUT_MAIN"].Rows.Add(drResources);
                                    }
                                }
                            }
                        }
                        catch (Exception ex ) { }
                    }
                }
                iReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failed;
                bool m_bAsync = false;
                object Msg = null;
                // The prompt appears only when more than 40 main rows were built. Yes runs
                // WFProcess and waits; No starts WFProcessAsync with message M_5109 and records
                // Succeed straight away without waiting for its outcome.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables["INPUT_MAIN"].Rows.Count > 40)
                {
                    if (MessageBox.Show("There are " + oDs.Tables["INPUT_MAIN"].Rows.Count.ToString() + "  items to process. This may take time. " + MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        iReturnCode = oWorkFlowFunc.WFProcess(Shared.NucleusEnumerators.WorkFlow.Operations.WF_REPLACE_REASSIGN_RESOURCE, ref oDs, ref sErrorMsg);
                    }
                    else
                    {
                        Msg = WMsg.MsgManager.GetMessage("M_5109");
                        oWorkFlowFunc.WFProcessAsync(Shared.NucleusEnumerators.WorkFlow.Operations.WF_REPLACE_REASSIGN_RESOURCE, ref oDs, ref sErrorMsg, Msg);
                        iReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.Succeed;
                        m_bAsync = true;
                    }
                }
                else
                {
                    // Batches of 40 main rows or fewer are always processed synchronously without
                    // a prompt.
                    iReturnCode = oWorkFlowFunc.WFProcess(Shared.NucleusEnumerators.WorkFlow.Operations.WF_REPLACE_REASSIGN_RESOURCE, ref oDs, ref sErrorMsg);
                }
                
                // The error listing runs only when sErrorMsg was filled and the first table of oDs
                // has rows; those rows are read as per-run results with status and error columns.
                if (sErrorMsg != null && sErrorMsg.Length > 0)
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // dt_CurrentUserselected itself, not a copy, is added to dsrel, so the row
                        // removals and the merge below change the checked-item table.
                        DataSet dsrel = new DataSet();
                        if (dt_CurrentUserselected != null && dt_CurrentUserselected.Rows.Count > 0)
                            dsrel.Tables.Add(dt_CurrentUserselected);

                        // RUN_ID plus STAGE_ID is set as the key so the merge below updates
                        // matching item rows with their status and error text instead of appending
                        // new rows.
                        dsrel.Tables[0].PrimaryKey = new DataColumn[] { dsrel.Tables[0].Columns["RUN_ID"]
                                                                   , dsrel.Tables[0].Columns["STAGE_ID"]
                        };
                        // Walks backwards and removes every item row whose RUN_ID has no result
                        // row in oDs, so only processed items remain for the error grid.
                        for (int iCtr2 = dsrel.Tables[0].Rows.Count - 1; iCtr2 >= 0; iCtr2--)
                        {
                            DataRow[] drF = null;
                            drF = oDs.Tables[0].Select("RUN_ID=" + dsrel.Tables[0].Rows[iCtr2]["RUN_ID"] + "");
                            if (drF != null && drF.Length == 0)
                            {
                                DataRow[] drTasks = dsrel.Tables[0].Select("RUN_ID=" + dsrel.Tables[0].Rows[iCtr2]["RUN_ID"] + "");
                                if (drTasks != null && drTasks.Length > 0)
                                {
                                    for (int irow2 = 0; irow2 < drTasks.Length; irow2++)
                                    {
                                        dsrel.Tables[0].Rows.Remove(drTasks[irow2]);
                                    }
                                }
                            }
                        }
                        // The distinct result columns are merged in; by key, each remaining item
                        // row gains _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_.
                        dsrel.Tables[0].Merge(new DataView(oDs.Tables[0]).ToTable(true, new string[] { "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" }));
                        
                        if (sOBJECTtype == "DOC")
                        {
                            // The listing is optional: the question defaults to No, and only Yes
                            // builds and shows the grid of failures.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17513"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtErrlog = new DataTable();
                                // Document failures keep name, description, genealogy, sheet
                                // number, status and error, with duplicates dropped by the
                                // distinct ToTable.
                                dtErrlog = new DataView(dsrel.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", 
      "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });
                                if (dtErrlog.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtErrlog.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtErrlog.Columns.Contains("_PROCESS_STATUS_"))
                                    dtErrlog.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                DataRow[] drRows = null;
                                // Only rows with status -1 and a non-empty OBJECT_NAME count as
                                // failures to list.
                                drRows = dtErrlog.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (drRows != null && drRows.Length > 0)
                                {
                                    DataSet dsrel1 = new DataSet();
                                    dsrel1 = new DataSet();
                                    // Merging the selected rows into a new DataSet gives them
                                    // their own table, whose columns are then renamed to the
                                    // headings shown in the grid.
                                    dsrel1.Merge(drRows);
                                    if (dsrel1.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsrel1.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
                                    if (dsrel1.Tables[0].Columns.Contains("OBJECT_DESC"))
                                        dsrel1.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
                                    if (dsrel1.Tables[0].Columns.Contains("DOC_GENO"))
                                        dsrel1.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
                                    if (dsrel1.Tables[0].Columns.Contains("SHEET_NO"))
                                        dsrel1.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";                                    
                                    if (dsrel1 != null && dsrel1.Tables.Count > 0 && dsrel1.Tables[0].Rows.Count > 0)
                                    {
                                        // The status column only served the filter, so it is
                                        // removed before the grid is shown.
                                        dsrel1.Tables[0].Columns.Remove("ProcessStatus");
                                        frmHelpGrid Grids = new frmHelpGrid(MsgManager.GetMessage("M_17501"), dsrel1, "Login Name");
                                        Grids.ShowDialog();
                                    }
                                  
                                }
                            }
                        }  
                        else if (sOBJECTtype == "TSK")
                        {
                            // Same flow for tasks, with the task confirmation message and its own
                            // column set.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17514"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                DataTable dtErrlog = new DataTable();
                                // Task failures keep name, genealogy, project number, status and
                                // error.
                                dtErrlog = new DataView(dsrel.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });
                                if (dtErrlog.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    dtErrlog.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
                                if (dtErrlog.Columns.Contains("_PROCESS_STATUS_"))
                                    dtErrlog.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
                                DataRow[] drRows = null;
                                // As for documents, only status -1 rows with a task name are
                                // listed.
                                drRows = dtErrlog.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
                                if (drRows != null && drRows.Length > 0)
                                {
                                    DataSet dsrel1 = new DataSet();
                                    dsrel1 = new DataSet();
                                    dsrel1.Merge(drRows);
                                    if (dsrel1.Tables[0].Columns.Contains("OBJECT_NAME"))
                                        dsrel1.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
                                    if (dsrel1.Tables[0].Columns.Contains("TASK_GENO"))
                                        dsrel1.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
                                    if (dsrel1.Tables[0].Columns.Contains("PROJ_NO"))
                                        dsrel1.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";                                 
                                    if (dsrel1 != null && dsrel1.Tables.Count > 0 && dsrel1.Tables[0].Rows.Count > 0)
                                    {
                                        dsrel1.Tables[0].Columns.Remove("ProcessStatus");
                                        // The task failures are shown under their own title
                                        // message M_17502.
                                        frmHelpGrid Grids = new frmHelpGrid(MsgManager.GetMessage("M_17502"), dsrel1, "Login Name");
                                        Grids.ShowDialog();
                                    }

                                }
                            }
                        }
                    }
                }
                // On Succeed, including the assumed success of the asynchronous path, one summary
                // line is added per click.
                if (iReturnCode == Shared.NucleusEnumerators.ReturnCode_Nucleus.Succeed)
                {
                    string strReplacedBy = string.Empty;
                    if (oDsReplace != null && oDsReplace.Tables.Count > 0 && oDsReplace.Tables[0].Rows.Count > 0)
                    {
                        if (sOBJECTtype == "DOC") 
                        {
                            // The summary names the first selected user and every candidate left
                            // in oDsReplace, joined with commas.
                            strReplacedBy = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));
                            // The line is appended to the form's text field, so summaries from
                            // earlier clicks on this form are kept and shown together.
                            if (text.Length > 0)
                                text = text + WMsg.MsgManager.GetMessage("M_17515") + dt_selectUserOrg.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17516") + strReplacedBy + WMsg.MsgManager.GetMessage("M_17517") + System.Environment.NewLine;
                            else
                                text = WMsg.MsgManager.GetMessage("M_17515") + dt_selectUserOrg.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17516") + strReplacedBy + WMsg.MsgManager.GetMessage("M_17517") + System.Environment.NewLine;
                        }
                        else if (sOBJECTtype == "TSK")
                        {
                            // Task summaries differ from document summaries only in their closing
                            // message, M_17518 instead of M_17517.
                            strReplacedBy = string.Join(",", oDsReplace.Tables[0].AsEnumerable().Select(r => r.Field<string>("LOGIN_NAME")));
                            if (text.Length > 0)
                                text = text + WMsg.MsgManager.GetMessage("M_17515") + dt_selectUserOrg.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17516") + strReplacedBy + WMsg.MsgManager.GetMessage("M_17518") + System.Environment.NewLine;
                            else
                                text = WMsg.MsgManager.GetMessage("M_17515") + dt_selectUserOrg.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17516") + strReplacedBy + WMsg.MsgManager.GetMessage("M_17518") + System.Environment.NewLine;
                        }
                        
                    }
                    // txtComm always shows the full accumulated text, not just the newest line.
                    txtComm.Text = text;
                }
                }
            }
                DataSet ocDs = new DataSet();
                // The refresh runs whether or not the search returned 1, so the lists are reloaded
                // even when nothing was sent.
                RefreshUserToCCList();
                // Re-running the flow chart click handler reloads the data for the selected stage
                // so the grids show the new assignments.
                afWorkFlow_Click(sender, e);
                
            }
            catch (Exception Ex)
            {
                // Any exception raised here, such as a failed GetSchema or an unparsable stage
                // Url, is shown to the user and then logged.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    // A failure while writing the error log is ignored so that it cannot replace
                    // the original error.
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Clearing oDsReplace makes the next click start with a new candidate list instead
                // of the one left by this search.
                oDsReplace = null;
                bdirect = true;
            }
        }
	}
}
