/*
 * Shows the documents of a bulk route in a grid and, for one selected document, opens its
 * checklist inside the Checklist tab so the user can fill it in and save it. Clicking a single row
 * sets sObjectId and calls ShowChecklist, which finds that object's row in the route dataset and
 * asks CHK_GETSTATUS whether a checklist is pending. If the status is "0", UpdateCheckList loads
 * the routing's checklist transactions, or creates them from the checklists assigned to the
 * object. It then embeds a single-checklist editor or a multi-checklist status form in
 * pnlChecklist. Save writes the editor's check points and marks the document row with
 * IS_UPDATED=1. Closing returns DialogResult.OK once every document row is marked.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Shared;
using CustomProperties;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using System.Xml.XPath;
using DevExpress.XtraEditors.Controls;
using CheckList;
namespace Workflow
{
    public partial class frmBulkDocChecklistPopup : Form
    {
        /// <summary>
        /// Database and error-log helper handed in by the caller; every query and log call in this
        /// form goes through it, so it must be set before any row is clicked.
        /// </summary>
        private Tools oTools;
        /// <summary>
        /// Used by btnSave_Click to write the check point values of the embedded editor.
        /// </summary>
        private CChecklist oChklist = new CChecklist();
        /// <summary>
        /// Route rows, one or more per OBJECT_ID, carrying RUN_ID, ROUTING_ID, ROUTING_SUB_ID,
        /// OBJECT_TYPE, WF_TEAM_ID and SENT_TO_STAGE_ID; ShowChecklist reads its first table.
        /// </summary>
        DataSet oDsBulkDocRoute = new DataSet();
        /// <summary>
        /// Document rows shown in the grid; btnSave_Click adds and sets IS_UPDATED here and
        /// FormClosing checks it, so the caller's dataset is changed in place.
        /// </summary>
        DataSet oDsBulkDocumentDetails = new DataSet();
        int iCheckListSaveCloseCTRLSetting = 1;
        bool bUEditable = true;
        /// <summary>
        /// Check point rows taken from the embedded single-checklist editor when Save is pressed;
        /// reset to null on each new row click so one document's answers can't be saved against
        /// another.
        /// </summary>
        private DataSet oDsCheckUpdation = null;
        private double iChklPercentage = 0;
        private int iCheckListId = 0;
        private string sUCheckListDesc = null;
        /// <summary>
        /// Checklist transaction id copied from the editor at save time and passed to
        /// UpdateCheckPointsTRN.
        /// </summary>
        private int iUChecklistTransID = -1;
        /// <summary>
        /// ShowChecklist returns 0 when this is 0 after UpdateCheckList, otherwise 1; btnSave_Click
        /// sets it back to 0 after a successful save.
        /// </summary>
        public int iUChecklistStatus = 0;
        /// <summary>
        /// OBJECT_ID of the clicked grid row; it links the click, the route lookup in ShowChecklist
        /// and the row update in btnSave_Click, and is cleared after a successful save.
        /// </summary>
        private string sObjectId = string.Empty;
        /// <summary>
        /// The embedded editor used when exactly one checklist applies; it is the only source
        /// btnSave_Click reads from, so with the multi-checklist status form shown Save finds
        /// nothing to write.
        /// </summary>
        private frmCheckPointUpdations oFrmCheckList = null;
        private frmChecklistStatus ofrmChecklistStatus = null;
        public int IsFromBulkRoute = 0;

        /// <summary>
        /// Leaves oTools null and both datasets empty; Load then binds nothing.
        /// </summary>
        public frmBulkDocChecklistPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps references to both datasets rather than copies, so the IS_UPDATED marks made here
        /// are visible to the caller.
        /// </summary>
        public frmBulkDocChecklistPopup(DataSet oDsBulkRoute,DataSet oDsBulkDocuments, ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
            oDsBulkDocRoute = oDsBulkRoute;
            oDsBulkDocumentDetails = oDsBulkDocuments;
        }

        private void frmBulkDocChecklistPopup_Load(object sender, EventArgs e)
        {
            try
            {
                // Binds only when the first table has rows; an empty or missing table leaves the
                // grid unbound.
                if (oDsBulkDocumentDetails != null && oDsBulkDocumentDetails.Tables.Count > 0 && oDsBulkDocumentDetails.Tables[0].Rows.Count > 0)
                {
                    grdDocuments.DataSource = oDsBulkDocumentDetails.Tables[0].DefaultView;
                    // The table must have an OBJECT_ID column: it stays in the data for the click
                    // and save lookups but is hidden from the user.
                    grvDocument.Columns["OBJECT_ID"].Visible = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on any click on the grid, including headers and empty space; only the selection at
        /// that moment matters.
        /// </summary>
        private void grdDocuments_Click(object sender, EventArgs e)
        {
            DataRow odrDocument = null;
            try
            {
                if (grvDocument != null)
                {
                    int[] selRow;
                    // The designer enables MultiSelect, so the selection can hold several rows and
                    // is checked below.
                    DevExpress.XtraGrid.Views.Base.ColumnView objGridView = grdDocuments.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                    selRow = objGridView.GetSelectedRows();
                    // Exactly one selected row opens its checklist; two or more only show a
                    // message, and zero does nothing.
                    if (selRow != null && selRow.Length > 0 && selRow.Length == 1)
                    {
                        odrDocument = objGridView.GetDataRow(selRow[0]);
                        sObjectId = odrDocument["OBJECT_ID"].ToString();
                        // Dropping the previous editor and its data before loading the new
                        // document keeps Save from writing the old document's check points;
                        // setting the field to null does not take the old form out of
                        // pnlChecklist, and the new one is brought to the front.
                        oFrmCheckList = null;
                        oDsCheckUpdation = null;
                        ShowChecklist();
                    }
                    else if (selRow != null && selRow.Length > 0 && selRow.Length > 1)
                        MessageBox.Show("Select one single document");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns -1 when no route row is found, the status query fails or any step throws; 1 when
        /// no checklist update is pending; and 0 or 1 from iUChecklistStatus after UpdateCheckList
        /// has run.
        /// </summary>
        private int ShowChecklist()
        {
            int i = -1;
            try
            {
                if (oDsBulkDocRoute != null && oDsBulkDocRoute.Tables.Count > 0 && oDsBulkDocRoute.Tables[0].Rows.Count > 0)
                {
                    // The filter compares OBJECT_ID as quoted text, and only the first matching
                    // route row is used.
                    DataRow[] dr = oDsBulkDocRoute.Tables[0].Select("OBJECT_ID='" + sObjectId + "'");
                    if (dr.Length > 0)
                    {
                        string sErr = string.Empty;
                        // These conversions throw on empty or non-numeric values; the exception
                        // lands in the catch below and the method returns -1.
                        int RUNID = Convert.ToInt32(dr[0]["RUN_ID"].ToString());
                        int ROUTING_ID = Convert.ToInt32(dr[0]["ROUTING_ID"].ToString());
                        int ROUTING_SUBID = Convert.ToInt32(dr[0]["ROUTING_SUB_ID"].ToString());
                        string OBJECT_TYPE = dr[0]["OBJECT_TYPE"].ToString();
                        string[] Query = new string[1];
                        DataSet dsGetStatus = null;
                        int iOBJ_TYPE = -1;
                        int vTEAM_ID = -1;
                        int vSENT_TO_STAGE_ID = -1;
                        int vOBJECT_ID = -1;
                        // int.TryParse sets the value to 0 on failure, not -1, so a missing team,
                        // stage or object id reaches UpdateCheckList as 0 and is rejected there by
                        // its "< 1" check.
                        int.TryParse(dr[0]["WF_TEAM_ID"].ToString(), out vTEAM_ID);
                        int.TryParse(dr[0]["SENT_TO_STAGE_ID"].ToString(), out vSENT_TO_STAGE_ID);
                        int.TryParse(dr[0]["OBJECT_ID"].ToString(), out vOBJECT_ID);
                        // Maps the route's text type code to the number CHK_GETSTATUS takes; an
                        // unknown code leaves -1.
                        switch (OBJECT_TYPE)
                        {
                            case "DOC":
                                iOBJ_TYPE = 0;
                                break;
                            case "TSK":
                                iOBJ_TYPE = 1;
                                break;
                            case "DCN":
                                iOBJ_TYPE = 4;
                                break;
                            case "DCR":
                                iOBJ_TYPE = 3;
                                break;
                            case "WF":
                                iOBJ_TYPE = 12;
                                break;
                            default:
                                break;
                        }

                        // Example: a DOC row with object 57, routing 9, stage 3 and team 2 gives
                        // "*,CHK_GETSTATUS 0,57,9,3,2".
                        Query[0] = "*,CHK_GETSTATUS " + iOBJ_TYPE + "," + vOBJECT_ID + "," + ROUTING_ID + "," + vSENT_TO_STAGE_ID + "," + vTEAM_ID;
                        int retVal = oTools.GetData(oTools.Native, Query, ref dsGetStatus, ref sErr);
                        // Only a GetData result of 1 counts as success here; any other value
                        // leaves the result at -1.
                        if (retVal == 1)
                        {
                            if (dsGetStatus != null && dsGetStatus.Tables.Count > 0 &&
                                dsGetStatus.Tables[0].Rows.Count > 0)
                            {
                                // The first cell must be exactly "0" for the checklist to be
                                // loaded; any other value, including empty, returns 1 without
                                // opening anything.
                                if (dsGetStatus.Tables[0].Rows[0][0].ToString() != string.Empty &&
                                    dsGetStatus.Tables[0].Rows[0][0].ToString() == "0")
                                {
                                    // The return of UpdateCheckList is kept in retVal, but this
                                    // method's result depends only on iUChecklistStatus.
                                    retVal = UpdateCheckList(OBJECT_TYPE, vOBJECT_ID, ROUTING_ID, vSENT_TO_STAGE_ID, vTEAM_ID, RUNID, ref sErr);                                   
                                    if (iUChecklistStatus == 0)
                                    {
                                        i = 0;
                                    }
                                    else
                                    {
                                        i = 1;
                                    }
                                }
                                else
                                {
                                    i = 1;
                                }
                            }
                            else
                            {
                                i = 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return i;
        }

        /// <summary>
        /// Loads or builds the checklist transactions for one routing stage and embeds the form
        /// that edits them. It first reads existing transactions for the routing, run and stage; if
        /// there are none, it creates one per checklist assigned to the object through
        /// CChecklist.MakeCheckList. Returns 1 on the normal path (including the validation failure
        /// below), -1 from the goto exits, or the last negative step value after a logged
        /// exception.
        /// </summary>
        public int UpdateCheckList(string sObjectName, int ObjectId, int RoutingID, int StageId, int WorkFlowTeamId, int iRunId, ref string rsErr)
        {
            int returnValue = 0;
            string sDoctypecode = "";
            DataSet dsCheckList = new DataSet();
            DataSet dsCheckListPoints = new DataSet();
            int iObjectType = -1;
            CChecklist objCheck = new CChecklist();
            CEnum.ReturnCodes returnCode = CEnum.ReturnCodes.UNKNOWN_FAILURE;
            bool IsEditable = true;
            int SelectedTab = 0;
            DataRow dr = null;
            int iTransTabCId = -1;
            int iCheckId = -1;
            try
            {
                // Only "DOC" is mapped here; every other code leaves -1, which reaches the
                // CHK_GET_GENOKEY and CHK_GETCHECKLIST_OBJECTS calls unchanged.
                switch (sObjectName)
                {
                    case "DOC":
                        iObjectType = 0;
                        break;
                    default:
                        break;
                }


                // A routing id of -1 opens the embedded editor read-only on the paths that pass
                // IsEditable.
                if (RoutingID == -1)
                    IsEditable = false;

                // Any id below 1 stores message M_6317 in rsErr and skips all loading, yet control
                // still reaches SelectedTab = 1, so callers must look at rsErr as well as the
                // return value.
                if (ObjectId < 1 || StageId < 1 || WorkFlowTeamId < 1)
                {
                    rsErr = WMsg.MsgManager.GetMessage("M_6317");
                   
                }
                else
                {
                    if (iObjectType == 1)
                    {
                        // Fills returnValue with IS_DOCUMENTTASK and sDoctypecode with
                        // DOC_GENO_KEY; both keep their previous values when the function returns
                        // no row.
                        GetDocumentTypeForTask(ObjectId, ref returnValue, ref sDoctypecode, ref rsErr);
                        if (returnValue == 1 && sDoctypecode == "")
                        {
                            SelectedTab = -1;
                            throw new Exception(
                                "Error in getting genealogy of the Document Task.");
                        }

                    }
                    // Existing transactions for this routing stage; object type 12 is also the
                    // type written into every row this method creates.
                    SelectedTab = GetCheckListForRoutingId(12, RoutingID, iRunId, StageId, ref dsCheckList, ref rsErr);
                    // The thrown message is the one GetCheckListForRoutingId left in rsErr; the
                    // catch logs it and returns the negative value already in SelectedTab.
                    if (SelectedTab < 0)
                        throw new Exception(rsErr);
                    // The table returned here also serves as the row template further down: its
                    // columns CHKL_TRN_ID, CHKL_ID, DESCR, STATUS, OBJ_TYPE and OBJ_ID must exist
                    // for the new rows.
                    if (dsCheckList  != null && dsCheckList.Tables.Count > 0)
                    {
                        // One transaction opens the check point editor directly; more than one
                        // opens the status form that lists them; none falls through to creating
                        // transactions.
                        if (dsCheckList.Tables[0].Rows.Count == 1)
                        {
                            oFrmCheckList = new frmCheckPointUpdations(dsCheckList.Tables[0].Rows[0]["DESCR"].ToString(),
                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_ID"].ToString()),
                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_TRN_ID"].ToString()),
                                IsEditable, ref oTools);
                            // A Form must stop being top-level before it can be parented to
                            // another control, or WinForms throws; together with no border and
                            // Dock.Fill this makes the form fill pnlChecklist.
                            oFrmCheckList.TopLevel = false;
                            oFrmCheckList.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                            oFrmCheckList.Parent = pnlChecklist;
                            oFrmCheckList.IsFromBulkRoute = 1;
                            oFrmCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
                            oFrmCheckList.BringToFront();
                            oFrmCheckList.Show();
                            tbcChecklist.SelectedTab = tbpChecklist;
                            // Save is hidden until a checklist has been embedded, and hidden again
                            // after a successful save.
                            btnSave.Visible = true;
                        }
                        else if (dsCheckList.Tables[0].Rows.Count > 1)
                        {
                            ofrmChecklistStatus = new frmChecklistStatus(dsCheckList, ref oTools);
                            ofrmChecklistStatus.TopLevel = false;
                            ofrmChecklistStatus.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                            ofrmChecklistStatus.Parent = pnlChecklist;
                            ofrmChecklistStatus.Dock = System.Windows.Forms.DockStyle.Fill;
                            ofrmChecklistStatus.BringToFront();
                            ofrmChecklistStatus.Show();
                            tbcChecklist.SelectedTab = tbpChecklist;
                            btnSave.Visible = true;
                        }
                        else
                        {
                        if (iObjectType == 1)
                        {
                            // Document-task path: the genealogy key comes first, and the task's
                            // document type then decides which key selects the assigned
                            // checklists.
                            SelectedTab = GetGenoKey(iObjectType, ObjectId, ref iTransTabCId, ref rsErr);
                            GetDocumentTypeForTask(ObjectId, ref returnValue, ref sDoctypecode, ref rsErr);
                            if (returnValue == 1 && sDoctypecode == "")
                            {
                                SelectedTab = -1;
                                throw new Exception(
                                    "Error in getting genealogy of the Document Task.");
                            }
                            // IS_DOCUMENTTASK 0 keeps the task's own key; 1 switches to the
                            // document genealogy key as type 0 below.
                            if (returnValue == 0)
                            {
                                SelectedTab = GetCheckListForObjects(iObjectType, iTransTabCId, StageId,
                                    WorkFlowTeamId, ref dsCheckListPoints, ref rsErr);
                                if (SelectedTab == -1)
                                {
                                    SelectedTab = -1;
                                    goto CloseConnection;
                                }
                            }
                            if (returnValue == 1)
                            {
                                // DOC_GENO_KEY must be numeric text; otherwise the conversion
                                // throws and the method returns through the catch.
                                iTransTabCId = Convert.ToInt32(sDoctypecode);
                                SelectedTab = GetCheckListForObjects(0, iTransTabCId, StageId,
                                  WorkFlowTeamId, ref dsCheckListPoints, ref rsErr);
                                if (SelectedTab == -1)
                                {
                                    SelectedTab = -1;
                                    goto CloseConnection;
                                }
                            }
                            if (dsCheckListPoints != null && dsCheckListPoints.Tables.Count > 0 && dsCheckListPoints.Tables[0].Rows.Count > 0)
                            {
                                if (returnValue == 0)
                                {
                                    // Clears only the rows, so the table keeps the columns of the
                                    // routing query for the rows added below.
                                    dsCheckList.Tables[0].Rows.Clear();
                                    foreach (DataRow drCheckList in dsCheckListPoints.Tables[0].Rows)
                                    {
                                        returnCode = CEnum.ReturnCodes.SUCCESS;

                                        // With RoutingID of 0 or less no transaction is created
                                        // and the row keeps the iCheckId left from an earlier
                                        // pass, -1 on the first.
                                        if (RoutingID > 0)
                                            returnCode = objCheck.MakeCheckList(12, RoutingID, iTransTabCId,
                                                Convert.ToInt32(drCheckList["CHKL_ID"].ToString()), ref iCheckId, ref rsErr);

                                        if (returnCode == CEnum.ReturnCodes.SUCCESS)
                                        {
                                            dr = dsCheckList.Tables[0].NewRow();
                                            dr["CHKL_TRN_ID"] = iCheckId;
                                            dr["CHKL_ID"] = Convert.ToInt32(drCheckList["CHKL_ID"].ToString());
                                            dr["DESCR"] = drCheckList["DESCR"].ToString();
                                            dr["STATUS"] = 0;
                                            dr["OBJ_TYPE"] = 12;
                                            dr["OBJ_ID"] = RoutingID;
                                            dsCheckList.Tables[0].Rows.Add(dr);
                                            // AcceptChanges marks each added row as unchanged
                                            // before the table is handed to the embedded forms.
                                            dsCheckList.Tables[0].AcceptChanges();
                                        }
                                    }
                                    if (dsCheckList != null && dsCheckList.Tables.Count > 0 && dsCheckList.Tables[0].Rows.Count > 0)
                                    {
                                        if (dsCheckList.Tables[0].Rows.Count == 1)
                                        {
                                            oFrmCheckList = new frmCheckPointUpdations(dsCheckList.Tables[0].Rows[0]["DESCR"].ToString(),
                                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_ID"].ToString()),
                                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_TRN_ID"].ToString()),
                                                IsEditable, ref oTools);
                                            oFrmCheckList.TopLevel = false;
                                            oFrmCheckList.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                            oFrmCheckList.Parent = pnlChecklist;
                                            oFrmCheckList.IsFromBulkRoute = 1;
                                            oFrmCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
                                            oFrmCheckList.BringToFront();
                                            oFrmCheckList.Show();
                                            tbcChecklist.SelectedTab = tbpChecklist;
                                            btnSave.Visible = true;
                                        }
                                        else if (dsCheckList.Tables[0].Rows.Count > 1)
                                        {
                                            ofrmChecklistStatus = new frmChecklistStatus(dsCheckList, ref oTools);
                                            ofrmChecklistStatus.TopLevel = false;
                                            ofrmChecklistStatus.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                            ofrmChecklistStatus.Parent = pnlChecklist;
                                            ofrmChecklistStatus.Dock = System.Windows.Forms.DockStyle.Fill;
                                            ofrmChecklistStatus.BringToFront();
                                            ofrmChecklistStatus.Show();
                                            tbcChecklist.SelectedTab = tbpChecklist;
                                            btnSave.Visible = true;
                                        }
                                    }
                                }
                                if (returnValue == 1)
                                {
                                    DataSet dsCount = new DataSet(); 
                                    dsCheckList.Tables[0].Rows.Clear();
                                    string[] Query = new string[1];
                                    foreach (DataRow drCheckList in dsCheckListPoints.Tables[0].Rows)
                                    {
                                        // Looks for a transaction already made for this checklist
                                        // on this routing, so a second visit reuses it instead of
                                        // creating another.
                                        Query[0] = "*,SELECT CHKL_TRN_ID,CHKL_ID FROM CHKL_TRN_HDR  WHERE CHKL_ID ="
                                                   + Convert.ToInt32(drCheckList["CHKL_ID"].ToString())
                                                   + " AND OBJ_ID= " + RoutingID +
                                                   " AND OBJ_TYPE =" + 12;
                                        SelectedTab = oTools.GetData(oTools.Native, Query, ref dsCount, ref rsErr);
                                        if (SelectedTab < 0)
                                        {
                                            goto CloseConnection;
                                        }
                                        if (dsCount != null && dsCount.Tables.Count > 0 && dsCount.Tables[0].Rows.Count > 0)
                                        {
                                            // Only the first matching transaction is used when
                                            // several exist.
                                            iCheckId = Convert.ToInt32(dsCount.Tables[0].Rows[0]["CHKL_TRN_ID"].ToString());
                                        }else{
                                        if (RoutingID > 0)
                                        {
                                            returnCode = objCheck.MakeCheckList(12, RoutingID, iTransTabCId, Convert.ToInt32(drCheckList["CHKL_ID"].ToString()), ref iCheckId, ref rsErr);
                                            
                                            // Only UNKNOWN_FAILURE skips the checklist; any other
                                            // return code still adds a row with the iCheckId
                                            // MakeCheckList left.
                                            if (returnCode == CEnum.ReturnCodes.UNKNOWN_FAILURE)
                                            {
                                                continue;
                                            }
                                        }
                                        }

                                    
                                        dr = dsCheckList.Tables[0].NewRow();
                                            dr["CHKL_TRN_ID"] = iCheckId;
                                            dr["CHKL_ID"] = Convert.ToInt32(drCheckList["CHKL_ID"].ToString());
                                            dr["DESCR"] = drCheckList["DESCR"].ToString();
                                            dr["STATUS"] = 0;
                                            dr["OBJ_TYPE"] = 12;
                                            dr["OBJ_ID"] = RoutingID;
                                            dsCheckList.Tables[0].Rows.Add(dr);
                                            dsCheckList.Tables[0].AcceptChanges();
                                    }
                                    if (dsCheckList != null && dsCheckList.Tables.Count > 0 && dsCheckList.Tables[0].Rows.Count > 0)
                                    {
                                        if (dsCheckList.Tables[0].Rows.Count == 1)
                                        {
                                            oFrmCheckList = new frmCheckPointUpdations(dsCheckList.Tables[0].Rows[0]["DESCR"].ToString(),
                                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_ID"].ToString()),
                                                Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_TRN_ID"].ToString()),
                                                IsEditable, ref oTools);
                                            oFrmCheckList.TopLevel = false;
                                            oFrmCheckList.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                            oFrmCheckList.Parent = pnlChecklist;
                                            oFrmCheckList.IsFromBulkRoute = 1;
                                            oFrmCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
                                            oFrmCheckList.BringToFront();
                                            oFrmCheckList.Show();
                                            tbcChecklist.SelectedTab = tbpChecklist;
                                            btnSave.Visible = true;
                                        }
                                        else if (dsCheckList.Tables[0].Rows.Count > 1)
                                        {
                                            ofrmChecklistStatus = new frmChecklistStatus(dsCheckList, ref oTools);
                                            ofrmChecklistStatus.TopLevel = false;
                                            ofrmChecklistStatus.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                            ofrmChecklistStatus.Parent = pnlChecklist;
                                            ofrmChecklistStatus.Dock = System.Windows.Forms.DockStyle.Fill;
                                            ofrmChecklistStatus.BringToFront();
                                            ofrmChecklistStatus.Show();
                                            tbcChecklist.SelectedTab = tbpChecklist;
                                            btnSave.Visible = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No assigned checklists is reported as an error through the
                                // catch, which stores this text in rsErr and returns -1.
                                SelectedTab = -1;
                                throw new Exception("Checklists not assigned to the object.");
                            }
                        }
                        else
                        {
                            // Path taken for every object type other than the document task: the
                            // genealogy key from CHK_GET_GENOKEY selects the checklists assigned
                            // to the object for this stage and team.
                            SelectedTab = GetGenoKey(iObjectType, ObjectId, ref iTransTabCId, ref rsErr);
                            // This overwrites the value GetGenoKey returned; only a -1 from the
                            // checklist query ends the method early.
                            SelectedTab = GetCheckListForObjects(iObjectType, iTransTabCId, StageId,
                                   WorkFlowTeamId, ref dsCheckListPoints, ref rsErr);
                            if (SelectedTab == -1)
                            {
                                SelectedTab = -1;
                                // The jump skips both SelectedTab = 1 and the catch, so -1 is
                                // returned with rsErr as the query left it.
                                goto CloseConnection;
                            }
                            if (dsCheckListPoints != null && dsCheckListPoints.Tables.Count > 0 && dsCheckListPoints.Tables[0].Rows.Count > 0)
                            {
                                // The routing query returned a table with no rows, so its columns
                                // are reused as the template for the new transaction rows.
                                dsCheckList.Tables[0].Rows.Clear();
                                foreach (DataRow drCheckList in dsCheckListPoints.Tables[0].Rows)
                                {
                                    returnCode = CEnum.ReturnCodes.SUCCESS;

                                    // Each assigned checklist gets a new transaction for the
                                    // routing; a checklist whose MakeCheckList call does not
                                    // return SUCCESS is left out of the list.
                                    if (RoutingID > 0)
                                        returnCode = objCheck.MakeCheckList(12, RoutingID, iTransTabCId, Convert.ToInt32(drCheckList["CHKL_ID"].ToString()), ref iCheckId, ref rsErr);

                                    // Example: two assigned checklists that both succeed give two
                                    // rows, so the status form is shown instead of the single
                                    // editor.
                                    if (returnCode == CEnum.ReturnCodes.SUCCESS)
                                    {
                                        dr = dsCheckList.Tables[0].NewRow();
                                        dr["CHKL_TRN_ID"] = iCheckId;
                                        dr["CHKL_ID"] = Convert.ToInt32(drCheckList["CHKL_ID"].ToString());
                                        dr["DESCR"] = drCheckList["DESCR"].ToString();
                                        dr["STATUS"] = 0;
                                        dr["OBJ_TYPE"] = 12;
                                        dr["OBJ_ID"] = RoutingID;
                                        dsCheckList.Tables[0].Rows.Add(dr);
                                        dsCheckList.Tables[0].AcceptChanges();
                                    }
                                }
                                if (dsCheckList != null && dsCheckList.Tables.Count > 0 && dsCheckList.Tables[0].Rows.Count > 0)
                                {
                                    if (dsCheckList.Tables[0].Rows.Count == 1)
                                    {
                                        oFrmCheckList = new frmCheckPointUpdations(dsCheckList.Tables[0].Rows[0]["DESCR"].ToString(),
                                            Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_ID"].ToString()),
                                            Convert.ToInt32(dsCheckList.Tables[0].Rows[0]["CHKL_TRN_ID"].ToString()),
                                            true, ref oTools);
                                        oFrmCheckList.TopLevel = false;
                                        oFrmCheckList.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                        oFrmCheckList.Parent = pnlChecklist;
                                        oFrmCheckList.IsFromBulkRoute = 1;
                                        oFrmCheckList.Dock = System.Windows.Forms.DockStyle.Fill;
                                        oFrmCheckList.BringToFront();
                                        oFrmCheckList.Show();
                                        tbcChecklist.SelectedTab = tbpChecklist;
                                        btnSave.Visible = true;
                                    }
                                    else if (dsCheckList.Tables[0].Rows.Count > 1)
                                    {
                                        ofrmChecklistStatus = new frmChecklistStatus(dsCheckList, ref oTools);
                                        ofrmChecklistStatus.TopLevel = false;
                                        ofrmChecklistStatus.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                        ofrmChecklistStatus.Parent = pnlChecklist;
                                        ofrmChecklistStatus.Dock = System.Windows.Forms.DockStyle.Fill;
                                        ofrmChecklistStatus.BringToFront();
                                        ofrmChecklistStatus.Show();
                                        tbcChecklist.SelectedTab = tbpChecklist;
                                        btnSave.Visible = true;
                                    }
                                }
                            }
                            else
                            {
                                // An object with no assigned checklists shows nothing; rsErr gets
                                // this text and -1 is returned.
                                SelectedTab = -1;
                                throw new Exception("Checklists not assigned to the object.");
                            }
                        }
                        }
                    }
                }
                // Reached after a form has been embedded, after nothing matched to show, and after
                // the id check failed; all return 1.
                SelectedTab = 1;
            }
            catch (Exception ex)
            {
                // Replaces any earlier message with the exception's; a failure while logging is
                // ignored so the original error still reaches the caller.
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "UpdateCheckList", "UpdateCheckList",
                        "CheckList");
                }
                catch
                {
                    // suppress error msg
                }
            }
        // The goto exits land here and return the value SelectedTab already holds.
        CloseConnection:
            return SelectedTab;
        }
        /// <summary>
        /// Reads one genealogy key for an object through CHK_GET_GENOKEY. Returns 1 and sets
        /// IGenoKey on success; returns -1 with message M_5684 when the query fails or gives no
        /// row, and -1 with the exception text when the result has no table or the value isn't
        /// numeric.
        /// </summary>
        private int GetGenoKey(int iObjectType, int iObjectID, ref int IGenoKey, ref string sErr)
        {
            int iRetVal = -1;
            string[] sSql = new string[1];
            DataSet dsGato = new DataSet();
            try
            {
                // Example: object type 0 and id 57 give "*,SELECT dbo.CHK_GET_GENOKEY(0,57)
                // GENO_KEY".
                sSql[0] = "*,SELECT dbo.CHK_GET_GENOKEY(" + iObjectType + "," + iObjectID + ") GENO_KEY";
                iRetVal = oTools.GetData(oTools.Native, sSql, ref dsGato, ref sErr);
                if (iRetVal == -1 || dsGato.Tables[0].Rows.Count == 0)
                {
                    sErr = WMsg.MsgManager.GetMessage("M_5684");
                    return -1;
                }
                if (dsGato.Tables[0].Rows.Count > 0)
                {
                    IGenoKey = Convert.ToInt32(dsGato.Tables[0].Rows[0][0].ToString());
                }
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                iRetVal = -1;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetGenoKey", "SelectCheckList", "CheckList");
                }
                catch
                {
                }
            }
            return iRetVal;
        }
        /// <summary>
        /// Fills oDsCheckList with the checklists assigned for a team, stage, object type and
        /// genealogy key. An empty result does not return -1 but the GetData value, so callers
        /// check the rows themselves before using them.
        /// </summary>
        private int GetCheckListForObjects(int iObjectType, int iGenokey, int iStageID, int iWorkFlowTeamID, ref DataSet oDsCheckList, ref string rsErr)
        {
            string[] strSQL = new string[1];
            int iRetVal = 1;
            try
            {
                // Arguments go in the order team, stage, object type, key; for example team 2,
                // stage 3, type 0 and key 45 give "*,SELECT * FROM
                // dbo.CHK_GETCHECKLIST_OBJECTS(2,3,0,45)".
                strSQL[0] = "*,SELECT * FROM dbo.CHK_GETCHECKLIST_OBJECTS(" + iWorkFlowTeamID + "," + iStageID + "," + iObjectType + "," + iGenokey + ")";
                iRetVal = oTools.GetData(oTools.Native, strSQL, ref oDsCheckList, ref rsErr);
                if (iRetVal == -1)
                {
                    goto Function_Return;
                }
                if (oDsCheckList == null || oDsCheckList.Tables.Count == 0 || oDsCheckList.Tables[0].Rows.Count == 0)
                {
                    goto Function_Return;
                }
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetCheckListForObjects", "UpdateCheckList", "CheckList");
                }
                catch
                {
                }
            }
        Function_Return:
            return iRetVal;
        }
        /// <summary>
        /// Reports through ref values whether the task belongs to a document (IS_DOCUMENTTASK) and
        /// that document's genealogy key. The outputs change only when the function returns a row.
        /// Any failure, including the query failure thrown inside, reaches the caller as a new
        /// exception built from message 400149.
        /// </summary>
        private void GetDocumentTypeForTask(int ObjectId, ref int IS_DOCUMENTTASK, ref string DOC_TYPE_CODE, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                string[] SQL = new string[1];
                DataSet DsgetDocumentType = new DataSet();
                SQL[0] = "*,select * from dbo.CHK_GETDOCGENO_FOR_TASK(" + ObjectId + ")";
                iRetVal = oTools.GetData(oTools.Native, SQL, ref DsgetDocumentType, ref rsErr);
                if (iRetVal < 0)
                    throw (new Exception(oTools.GetMessage("Error in getting Document Type details for the Document Type", 400148, true)));
                if (DsgetDocumentType.Tables.Count > 0)
                {
                    if (DsgetDocumentType.Tables[0].Rows.Count > 0)
                    {
                        IS_DOCUMENTTASK = Convert.ToInt32(DsgetDocumentType.Tables[0].Rows[0]["IS_DOCUMENTTASK"].ToString());
                        DOC_TYPE_CODE = DsgetDocumentType.Tables[0].Rows[0]["DOC_GENO_KEY"].ToString();
                    }
                }
            }
            catch
            {
                throw (new Exception(oTools.GetMessage("Error in getting Document Type details for the Document Type", 400149, true)));
            }
        }
        /// <summary>
        /// Reads the checklist transactions already recorded for a routing, run and stage. Returns
        /// 1 when the result holds at least one table, even with no rows, so an empty table means
        /// no transactions yet rather than a failure; returns -1 when GetData fails.
        /// </summary>
        private int GetCheckListForRoutingId(int iObjectType, int RoutingID, int iRunId, int iStageId, ref DataSet oDsCheckList, ref string sErr)
        {
            int iRetVal = -1;
            string[] sSql = new string[1];
            try
            {
                // Example: type 12, routing 9, run 4 and stage 3 give "*,select * from
                // dbo.CHK_GETCHECKLIST_ROUTE_ID_STAGE(12,9,4,3)".
                sSql[0] = "*,select * from dbo.CHK_GETCHECKLIST_ROUTE_ID_STAGE(" + iObjectType + "," + RoutingID + "," + iRunId +
                          "," + iStageId + ")";
                iRetVal = oTools.GetData(oTools.Native, sSql, ref oDsCheckList, ref sErr);
                if (iRetVal == -1)
                {
                    goto Function_Return;
                }
                if (oDsCheckList != null && oDsCheckList.Tables.Count > 0)
                {
                    iRetVal = 1;
                }
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetCheckListForRoutingId", "UpdateCheckList", "CheckList");
                }
                catch
                {
                }
            }
        Function_Return:
            return iRetVal;
        }
       
        /// <summary>
        /// Saves the check points of the embedded single-checklist editor and marks the current
        /// document as updated in the grid.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                int IRVal = 1;
                double dchklPercentage = 0;
                if (oFrmCheckList != null)
                {
                    // Takes the editor's current rows and transaction id at click time, so changes
                    // made in the editor since it opened are included.
                    oDsCheckUpdation = oFrmCheckList.oDsCheckUpdation;
                    iUChecklistTransID = oFrmCheckList.iUChecklistTransID;
                }
                if (oDsCheckUpdation != null && oDsCheckUpdation.Tables.Count > 0 && oDsCheckUpdation.Tables[0].Rows.Count > 0)
                {
                    // At least one check point must have CH_VALUE 1; otherwise nothing is written
                    // and the Checklist tab stays selected.
                    DataRow[] dr1 = oDsCheckUpdation.Tables[0].Select("CH_VALUE=1");
                    if (dr1.Length > 0)
                    {
                        // The percentage argument is always 0 here. A -1 result with an empty sErr
                        // shows no message and leaves the form as it was.
                        if ((int)oChklist.UpdateCheckPointsTRN(iUChecklistTransID, oDsCheckUpdation, dchklPercentage, ref IRVal, ref sErr) == -1)
                        {
                            if (sErr.Length > 0)
                                throw new Exception(sErr);
                        }
                        else
                        {
                            iUChecklistStatus = 0;
                            tbcChecklist.SelectedTab = tbpDocumentDetails;
                            btnSave.Visible = false;
                            // The marker column is added on the first successful save so
                            // FormClosing can count finished documents.
                            if (!oDsBulkDocumentDetails.Tables[0].Columns.Contains("IS_UPDATED"))
                                oDsBulkDocumentDetails.Tables[0].Columns.Add("IS_UPDATED", typeof(int));
                            DataRow[] dr = oDsBulkDocumentDetails.Tables[0].Select("OBJECT_ID= '" + sObjectId + "'");
                            // The row is updated only when exactly one row matches; sObjectId is
                            // cleared only then as well.
                            if (dr != null && dr.Length == 1)
                            {
                                // These two columns must already exist in the document table; if
                                // they don't, the exception is shown in the message box below.
                                dr[0]["_NUCLEUS_ERROR_MESSAGE_"] = string.Empty;
                                dr[0]["_PROCESS_STATUS_DESC_"] = "Successfully updated";
                                sObjectId = string.Empty;
                                dr[0]["IS_UPDATED"] = 1;
                            }
                            
                            oDsBulkDocumentDetails.Tables[0].AcceptChanges();
                            // Rebinding refreshes the grid with the new status and marker, and
                            // OBJECT_ID is hidden again as in the load handler.
                            grdDocuments.DataSource = oDsBulkDocumentDetails.Tables[0].DefaultView;
                            grvDocument.Columns["OBJECT_ID"].Visible = false;
                        }
                    }
                    else
                    {
                       tbcChecklist.SelectTab(tbpChecklist);                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and then logged; a failure while logging is
                // ignored.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnSave_Click", this.Name, "CheckList");
                }
                catch
                {
                    // suppress error msg
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sets DialogResult to OK only when every document row has IS_UPDATED = 1. For example,
        /// with 3 rows and 2 saved, the result stays as it was. Errors here, such as a dataset with
        /// no tables, are ignored so the form still closes.
        /// </summary>
        private void frmBulkDocChecklistPopup_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (oDsBulkDocumentDetails.Tables[0].Columns.Contains("IS_UPDATED"))
                {
                    DataRow[] dr = oDsBulkDocumentDetails.Tables[0].Select("IS_UPDATED=1");
                    if(dr.Length>0 && dr.Length==oDsBulkDocumentDetails.Tables[0].Rows.Count)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
