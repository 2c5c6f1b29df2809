/*
 * Shows a workflow diagram for a batch of tasks or documents and summarises which resources each
 * stage has across the whole batch. The constructor only stores the caller's object rows, their
 * type and their id list. The Load handler adds genealogy and project columns to those rows from
 * the database and marks every row as checked. It then builds a cWorkFlow around the flow control
 * and copies the resource assignments it returns into oDsResource. Clicking a stage node filters
 * those assignments to that stage and the checked objects, and tags each login "All" or "Some" in
 * separate main and CC grids. Load must run before any click, because oWF and oDsResource are
 * filled there.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WMsg;

namespace Workflow
{
    public partial class frmBulkReassignResource : Form
    {

        #region controls

        private System.Windows.Forms.Label lblReassignComm;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Label lblStageResWf;
        private System.Windows.Forms.TextBox txtComm;
        /// <summary>
        /// Stage nodes on this control carry their stage id in Url, which the click handler parses
        /// to pick the stage to summarise.
        /// </summary>
        private Lassalle.Flow.AddFlow afWorkFlow;
        private System.Windows.Forms.NumericUpDown nudZoom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnReplace;
        /// <summary>
        /// Disabled in Load and re-enabled by a stage click only when a selected resource row has
        /// status "Some".
        /// </summary>
        private System.Windows.Forms.Button btnAddToAll;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Its MainView is switched in Load between gvDocuments and gvTasks according to the object
        /// type.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcObjects;
        private DevExpress.XtraGrid.Views.Grid.GridView gvTasks;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn23;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn20;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn21;
        private DevExpress.XtraGrid.Columns.GridColumn gc_T_APPROVAL_OF_STAGE;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDocuments;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gc_D_APPROVAL_OF_STAGE;
        /// <summary>
        /// Bound on each stage click to the main-resource summary, table 0 of the click's oDsNext,
        /// or cleared when no single node or no checked object is selected.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcResources;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn26;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn27;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn28;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn29;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn30;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn31;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn32;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn33;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn34;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn35;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn36;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn37;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn38;
        private DevExpress.XtraGrid.Views.Grid.GridView gvResources;
        private DevExpress.XtraGrid.Columns.GridColumn gcEaxistingUsers;
        private DevExpress.XtraGrid.Columns.GridColumn gcAvailableIn;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit rpiSpinEdit;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private System.Windows.Forms.Panel panel7;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCheckEdit;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        /// <summary>
        /// Set to checked in Load after every object row's ICHK flag is set to 1, so the box
        /// matches the initial state of the rows.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSelectAll;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Button btnAddToAllToResources;
        private System.Windows.Forms.Button btnAddToResources;
        private System.Windows.Forms.Button btnRemoveToResources;
        private System.Windows.Forms.Button btnReplaceToResources;
        private System.Windows.Forms.Panel panel11;
        /// <summary>
        /// Bound to the CC summary, table 1 of the click's oDsNext, and cleared at the same points
        /// as gcResources.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcCCResources;
        private DevExpress.XtraGrid.Views.Grid.GridView gvCCResources;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn15;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn16;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn17;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn24;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn25;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn39;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn40;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn41;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn42;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn43;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn44;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn45;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn46;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn47;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Button btnAddToAllCCResources;
        private System.Windows.Forms.Button btnAddCCResources;
        private System.Windows.Forms.Button btnRemoveCCResources;
        private System.Windows.Forms.Button btnReplaceCCResources;
        private System.Windows.Forms.Label lblCCResources;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel15;
        private System.ComponentModel.IContainer components = null;

        #endregion controls

        #region class level declaration

        /// <summary>
        /// Created in the Load handler around the flow control and the tools instance; the click
        /// handler and RefreshUserList both call into it, so both depend on Load having run.
        /// </summary>
        cWorkFlow oWF;
        /// <summary>
        /// Cleared together with txtComm whenever the clicked stage node differs from the one
        /// clicked before.
        /// </summary>
        string text = string.Empty;
        /// <summary>
        /// Stage id of the node last clicked, parsed from the node's Url; stays 0 until a node is
        /// clicked.
        /// </summary>
        int iStageId = 0;
        /// <summary>
        /// Resource assignments: table 0 holds main resources and table 1, when present, holds CC
        /// resources, both filtered by STAGE_ID, OBJECT_ID and LOGIN_NAME, with LOCK_SEQUENCE also
        /// read from table 0.
        /// </summary>
        DataSet oDsResource = new DataSet();
        Shared.Tools oTools;
        int iWFTEAMid = -1;
        /// <summary>
        /// Id list passed in by the caller and handed unchanged to ShowWFresources in Load.
        /// </summary>
        string sOBJECTids = string.Empty;
        /// <summary>
        /// "TSK" or "DOC" selects the enrichment query, the label text and the grid view in Load;
        /// any other value skips enrichment and leaves the grid's main view unchanged.
        /// </summary>
        string sOBJECTtype = string.Empty;
        /// <summary>
        /// The caller's object rows; table 0 needs an integer OBJECT_ID column, and Load adds an
        /// ICHK column marking which objects are checked.
        /// </summary>
        DataSet oDsDeatils = new DataSet();
        DataSet oDsAddNew = new DataSet();
        DataSet oDsReplace = new DataSet();
        DataTable oDtUsers = new DataTable();
        /// <summary>
        /// Receives the tables from ShowWFresources in Load; they are copied into oDsResource, not
        /// moved.
        /// </summary>
        DataSet oDsUsers = new DataSet();
        /// <summary>
        /// While true, a stage click first compares the new stage with the previous one and clears
        /// the comment when they differ.
        /// </summary>
        bool bdirect = true;
        #endregion
        #region constructor
        public frmBulkReassignResource()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the caller's data and runs no query; all database work waits for the Load event.
        /// roTools is kept as the shared instance for data access, message captions and error
        /// logging.
        /// </summary>
        public frmBulkReassignResource(ref Shared.Tools roTools, DataSet ds, string sObjectType, int iWfTeamId, string sObjectIds)
        {
            InitializeComponent();
            oTools = roTools;
            iWFTEAMid = iWfTeamId;
            sOBJECTids = sObjectIds;
            sOBJECTtype = sObjectType;
            oDsDeatils = ds;
        }

        #endregion constructor

        #region  form events

        private void frmBulkReassignResource_Load(object sender, EventArgs e)
        {
            string sErrorDesc = string.Empty;
            int RetVal = -1;
            string sErrMess = string.Empty;
            DataTable dtStage = new DataTable();
            int RetInt = -1;
            int RetIntWf = -1;
            DataSet oDsNew = new DataSet();
            string[] sSql = new string[1];
            int iReturn = -1;

            try
            {

                // For tasks, fetch genealogy, task name and project columns for every object id
                // and fold them into the caller's rows.
                if (sOBJECTtype == "TSK")
                {

                    label3.Text = "Selected Tasks: ";

                    if (oDsDeatils.Tables[0].Columns.Contains("OBJECT_ID"))
                    {
                        string empnos = string.Empty;
                        // Builds a comma list such as "12,15,40" from the OBJECT_ID values;
                        // Field<int> throws on a null or non-integer value, and that exception
                        // reaches the catch at the end of Load.
                        empnos = string.Join(",", oDsDeatils.Tables[0].AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                        sSql[0] = "*,select G.GENEALOGY_STRING TASK_GENO,WD.TASK_ID OBJECT_ID,WD.TASK_NAME AS OBJECT_NAME,WH.WBS_ID,OM.ORDER_NO PROJ_NO,OM.ORDER_DESCRIPTION PROJ_DESC,OM.ORDER_ID from WBS_DETAILS WD Left join WBS_HEADER WH ON  WD.WBS_ID = WH.WBS_ID Left join GENEALOGY G ON WD.GENO_KEY = G.GENO_KEY Left join ORDER_MASTER OM ON  WH.ORDER_ID = OM.ORDER_ID where WD.TASK_ID IN (" + empnos + ")";
                    }
                    // The query result lands in table 0 of oDsNew, and any error text goes into
                    // sErrorDesc.
                    iReturn = oTools.GetData(oTools.Native, sSql, ref oDsNew, ref sErrorDesc);
                    if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                    {
                        if (oDsDeatils.Tables[0].Columns.Contains("OBJECT_ID"))
                        {
                            // Keying the table on OBJECT_ID makes Merge update the existing row
                            // with the same key instead of appending a second one: a returned row
                            // for task 15 fills TASK_GENO and PROJ_NO on the row already holding
                            // OBJECT_ID 15. Columns the caller's table lacks are added by the
                            // merge.
                            oDsDeatils.Tables[0].PrimaryKey = new DataColumn[] { oDsDeatils.Tables[0].Columns["OBJECT_ID"] };
                            // Merges only when every projected column exists, so ToTable never
                            // meets an unknown name; ToTable(true, ...) keeps only distinct rows
                            // over the listed columns.
                            if (oDsNew != null && oDsNew.Tables.Count > 0 && oDsNew.Tables[0].Rows.Count > 0 && oDsNew.Tables[0].Columns.Contains("TASK_GENO") && oDsNew.Tables[0].Columns.Contains("OBJECT_ID") && oDsNew.Tables[0].Columns.Contains("PROJ_NO") && oDsNew.Tables[0].Columns.Contains("PROJ_DESC") && oDsNew.Tables[0].Columns.Contains("OBJECT_NAME") && oDsNew.Tables[0].Columns.Contains("ORDER_ID"))
                                oDsDeatils.Tables[0].Merge(new System.Data.DataView(oDsNew.Tables[0]).ToTable(true, new string[] { "TASK_GENO", "OBJECT_ID", "PROJ_NO", "PROJ_DESC", "OBJECT_NAME", "ORDER_ID" }));
                        }
                    }
                }
                else if (sOBJECTtype == "DOC")
                {
                    // Documents follow the same pattern as tasks, with DOC_GENO and OBJECT_DESC in
                    // place of the task-specific columns.
                    if (oDsDeatils.Tables[0].Columns.Contains("OBJECT_ID"))
                    {
                        string empnos = string.Empty;
                        empnos = string.Join(",", oDsDeatils.Tables[0].AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                        sSql[0] = "*,select G.GENEALOGY_STRING DOC_GENO,DI.IDOC_ID OBJECT_ID,DI.DOC_DESCRIPTION OBJECT_DESC ,OM.ORDER_ID,OM.ORDER_NO PROJ_NO,OM.ORDER_DESCRIPTION PROJ_DESC,OM.ORDER_ID from DOC_INFO DI Left join GENEALOGY G ON DI.GENO_KEY = G.GENO_KEY Left join ORDER_MASTER OM ON  DI.ORDER_ID = OM.ORDER_ID where DI.IDOC_ID IN (" + empnos + ")";
                    }
                    iReturn = oTools.GetData(oTools.Native, sSql, ref oDsNew, ref sErrorDesc);
                    if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                    {
                        if (oDsDeatils.Tables[0].Columns.Contains("OBJECT_ID"))
                        {
                            // As for tasks, the primary key lets Merge match returned rows to
                            // existing ones by OBJECT_ID.
                            oDsDeatils.Tables[0].PrimaryKey = new DataColumn[] { oDsDeatils.Tables[0].Columns["OBJECT_ID"] };
                            if (oDsNew != null && oDsNew.Tables.Count > 0 && oDsNew.Tables[0].Rows.Count > 0 && oDsNew.Tables[0].Columns.Contains("DOC_GENO") && oDsNew.Tables[0].Columns.Contains("OBJECT_ID") && oDsNew.Tables[0].Columns.Contains("ORDER_ID") && oDsNew.Tables[0].Columns.Contains("OBJECT_DESC"))
                                oDsDeatils.Tables[0].Merge(new System.Data.DataView(oDsNew.Tables[0]).ToTable(true, new string[] { "DOC_GENO", "OBJECT_ID", "ORDER_ID", "OBJECT_DESC" }));
                        }
                    }

                }

                // Picks the grid layout for the object type; any other type keeps whichever view
                // the designer set.
                switch (sOBJECTtype)
                {
                    case "DOC":
                        this.gcObjects.MainView = gvDocuments;
                        break;
                    case "TSK":
                        this.gcObjects.MainView = gvTasks;
                        break;

                }

                // Starts disabled; only a stage click can enable it again.
                btnAddToAll.Enabled = false;

                // Later clicks read stage ids from nodes on afWorkFlow, so the control is handed
                // to cWorkFlow by reference before resources are requested.
                oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
                oWF.Activity = "Reassign Resource";
                RetInt = oWF.ShowWFresources(sOBJECTids, sOBJECTtype, ref oDsUsers, ref sErrorDesc);

                // A DataTable can belong to only one DataSet, so each returned table is copied
                // before being added to oDsResource. The copies are made even when the call
                // reports failure.
                foreach (DataTable dt in oDsUsers.Tables)
                {
                    oDsResource.Tables.Add(dt.Copy());
                }

                // Any result other than 1 stops here, leaving the rows unchecked and the object
                // grid unbound.
                if (RetInt != 1)
                {
                    return;
                }



                dtStage = null;

                // ICHK marks which objects take part in a stage summary; every row starts at 1,
                // matching the checked select-all box.
                if (!oDsDeatils.Tables[0].Columns.Contains("ICHK"))
                {
                    oDsDeatils.Tables[0].Columns.Add("ICHK", typeof(int));
                }

                if (oDsDeatils.Tables[0].Columns.Contains("ICHK"))
                {
                    for (int i = 0; i < oDsDeatils.Tables[0].Rows.Count; i++)
                    {
                        oDsDeatils.Tables[0].Rows[i]["ICHK"] = 1;
                    }

                    this.chkSelectAll.Checked = true;
                }

                // The grid is bound only when there are rows; an empty set leaves it without a
                // data source.
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                    this.gcObjects.DataSource = oDsDeatils.Tables[0].DefaultView;

            }
            catch (Exception Ex)
            {
                // Errors are logged, not shown; a failure inside the logging call is ignored, so
                // the exception never leaves the handler.
                sErrorDesc = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", Name, "Workflow");
                }
                catch
                {
                }
                return;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Reloads assignments for every object in oDsDeatils, checked or not, and replaces
        /// oDsResource with a new set holding only the returned table. After that there is no table
        /// 1, so the click handler skips its CC summary. On failure the error text is shown and
        /// oDsResource keeps its previous contents; exceptions are swallowed.
        /// </summary>
        private void RefreshUserList()
        {
            DataTable dt = new DataTable();
            int iReturn = -1;
            DataTable dtUsers = new DataTable();
            string sErrDesc = string.Empty;

            try
            {

                string empnos = string.Empty;
                if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                {
                    empnos = string.Join(",", oDsDeatils.Tables[0].AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                }
                oWF.Process = true;
                iReturn = oWF.ShowWFresources(empnos, sOBJECTtype,  ref dtUsers, ref sErrDesc);
                if (iReturn != 1)
                {
                    MessageBox.Show(sErrDesc
                                     , oTools.ApplicationName
                                     , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A fresh DataSet is needed because dtUsers cannot be added to a set that already
                // holds other tables under the same default name.
                oDsResource = new DataSet();
                oDsResource.Tables.Add(dtUsers);

            }
            catch (Exception)
            {

            }
        }
        #endregion form events


        /// <summary>
        /// For the clicked stage, lists each login assigned to any checked object once, in oDsNext
        /// table 0 for main resources and table 1 for CC. A login is tagged "All" when its row
        /// count at that stage equals the number of checked objects, and "Some" otherwise. Both
        /// grids are then bound to these summaries, and btnAddToAll follows the status of the
        /// selected resource rows.
        /// </summary>
        private void afWorkFlow_Click(object sender, EventArgs e)
        {
            DataSet oDsNext = new DataSet();
            DataTable dtt = new DataTable();
            int icurstage = -1;
            try
            {
                // Keeps the previous stage so a change of node can be detected.
                icurstage = iStageId;
                if (bdirect)
                {
                    if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
                    {
                        Lassalle.Flow.Node nd = (Lassalle.Flow.Node)afWorkFlow.SelectedItems[0];

                        // Convert.ToInt32 throws if the Url is not a number; the outer catch then
                        // shows the message to the user.
                        iStageId = Convert.ToInt32(nd.Url.ToString());
                        if (icurstage != iStageId)
                        {
                            text = string.Empty;
                            txtComm.Text = string.Empty;
                        }
                    }
                }
                // Anything other than exactly one selected node, such as a link or an empty
                // selection, clears both resource grids.
                if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
                {
                    Lassalle.Flow.Node nd = (Lassalle.Flow.Node)afWorkFlow.SelectedItems[0];

                    iStageId = Convert.ToInt32(nd.Url.ToString());



                    // Tables 0 and 1 of oDsNext share the same schema and are rebuilt from scratch
                    // on every click, so nothing carries over from the previous stage.
                    DataTable dtAlready = new DataTable();
                    dtAlready.Columns.Add("LOGIN_NAME", typeof(string));
                    dtAlready.Columns.Add("STATUS", typeof(string));
                    dtAlready.Columns.Add("STAGE_ID", typeof(Int32));
                    dtAlready.Columns.Add("OBJECT_ID", typeof(Int32));
                    dtAlready.Columns.Add("LOCK_SEQUENCE", typeof(Int32));
                    oDsNext.Tables.Add(dtAlready);
                    oDsNext.AcceptChanges();

                    DataTable dtNotAvailable = new DataTable();
                    dtNotAvailable.Columns.Add("LOGIN_NAME", typeof(string));
                    dtNotAvailable.Columns.Add("STATUS", typeof(string));
                    dtNotAvailable.Columns.Add("STAGE_ID", typeof(Int32));
                    dtNotAvailable.Columns.Add("OBJECT_ID", typeof(Int32));
                    dtNotAvailable.Columns.Add("LOCK_SEQUENCE", typeof(Int32));
                    oDsNext.Tables.Add(dtNotAvailable);
                    oDsNext.AcceptChanges();


                    if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
                    {
                        // Only checked objects count; when none are checked both grids are cleared
                        // and the handler stops.
                        DataRow[] dr = oDsDeatils.Tables[0].Select("ICHK=1");
                        if (dr != null && dr.Length > 0)
                        {
                            dtt = dr.CopyToDataTable();

                            // Limits the default view of the raw main-resource table to the
                            // clicked stage.
                            oDsResource.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId;

                            this.gcResources.Refresh();
                        }
                        else
                        {
                            this.gcResources.DataSource = null;
                            this.gcCCResources.DataSource = null;

                            dtt = oDsDeatils.Tables[0];
                            return;
                        }
                    }
                    dtt.AcceptChanges();


                    DataRow drNew;

                    string empnos = string.Empty;
                    // Comma list of the checked object ids, used in the IN clause of every filter
                    // below.
                    empnos = string.Join(",", dtt.AsEnumerable().Select(r => r.Field<int>("OBJECT_ID")));
                    DataRow[] dr1Main;

                    DataRow[] dr1Not = null;

                    // The number of checked objects is the count a login must reach to be tagged
                    // "All".
                    int icountMainRow = dtt.Rows.Count;

                    // All main-resource rows at this stage that belong to any checked object,
                    // possibly several per login.
                    dr1Main = oDsResource.Tables[0].Select("STAGE_ID=" + iStageId + " AND  OBJECT_ID IN ( " + empnos + ")");

                    for (int i = 0; i < dr1Main.Length; i++)
                    {
                        // A login that is already summarised is skipped, so each login yields one
                        // row; CompileSQL is applied to the name before it is quoted inside the
                        // filter expression.
                        if (oDsNext.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(dr1Main[i]["LOGIN_NAME"].ToString()) + "'").Length == 0)
                        {
                            // With tasks 12, 15 and 40 checked, a login holding rows for all three
                            // at this stage gets 3 matches and status "All"; one holding only task
                            // 15 gets 1 match and "Some".
                            dr1Not = oDsResource.Tables[0].Select("STAGE_ID=" + iStageId + " AND LOGIN_NAME='" + oTools.CompileSQL(dr1Main[i]["LOGIN_NAME"].ToString()) + "' AND  OBJECT_ID IN ( " + empnos + ")");

                            if (dr1Not != null && dr1Not.Length == icountMainRow)
                            {
                                // OBJECT_ID and LOCK_SEQUENCE are taken from the first matching
                                // row for this login, not from every object it covers.
                                drNew = oDsNext.Tables[0].NewRow();
                                drNew["LOGIN_NAME"] = dr1Main[i]["LOGIN_NAME"].ToString();
                                drNew["STATUS"] = "All";
                                drNew["STAGE_ID"] = dr1Main[i]["STAGE_ID"];
                                drNew["OBJECT_ID"] = dr1Main[i]["OBJECT_ID"];
                                drNew["LOCK_SEQUENCE"] = dr1Main[i]["LOCK_SEQUENCE"];
                                oDsNext.Tables[0].Rows.Add(drNew);
                            }
                            else if (dr1Not != null && dr1Not.Length != icountMainRow)
                            {
                                drNew = oDsNext.Tables[0].NewRow();
                                drNew["LOGIN_NAME"] = dr1Main[i]["LOGIN_NAME"].ToString();
                                drNew["STATUS"] = "Some";
                                drNew["STAGE_ID"] = dr1Main[i]["STAGE_ID"];
                                drNew["OBJECT_ID"] = dr1Main[i]["OBJECT_ID"];
                                drNew["LOCK_SEQUENCE"] = dr1Main[i]["LOCK_SEQUENCE"];
                                oDsNext.Tables[0].Rows.Add(drNew);
                            }
                        }
                    }

                    // The CC summary runs only when oDsResource has a second table with rows; it
                    // follows the main loop's rules but stores no LOCK_SEQUENCE.
                    if (oDsResource != null && oDsResource.Tables.Count > 1 && oDsResource.Tables[1].Rows.Count > 0)
                    {

                        DataRow[] dr1Main_CC;
                        dr1Main_CC = oDsResource.Tables[1].Select("STAGE_ID=" + iStageId + " AND  OBJECT_ID IN ( " + empnos + ")");
                        DataRow[] dr1Not_CC = null;
                        int icountMainRow_CC = dtt.Rows.Count;
                        for (int i = 0; i < dr1Main_CC.Length; i++)
                        {
                            if (oDsNext.Tables[1].Select("LOGIN_NAME='" + oTools.CompileSQL(dr1Main_CC[i]["LOGIN_NAME"].ToString()) + "'").Length == 0)
                            {
                                dr1Not_CC = oDsResource.Tables[1].Select("STAGE_ID=" + iStageId + " AND LOGIN_NAME='" + oTools.CompileSQL(dr1Main_CC[i]["LOGIN_NAME"].ToString()) + "' AND  OBJECT_ID IN ( " + empnos + ")");

                                if (dr1Not_CC != null && dr1Not_CC.Length == icountMainRow_CC)
                                {
                                    drNew = oDsNext.Tables[1].NewRow();
                                    drNew["LOGIN_NAME"] = dr1Main_CC[i]["LOGIN_NAME"].ToString();
                                    drNew["STATUS"] = "All";
                                    drNew["STAGE_ID"] = dr1Main_CC[i]["STAGE_ID"];
                                    drNew["OBJECT_ID"] = dr1Main_CC[i]["OBJECT_ID"];
                                    oDsNext.Tables[1].Rows.Add(drNew);
                                }
                                else if (dr1Not_CC != null && dr1Not_CC.Length != icountMainRow_CC)
                                {
                                    drNew = oDsNext.Tables[1].NewRow();
                                    drNew["LOGIN_NAME"] = dr1Main_CC[i]["LOGIN_NAME"].ToString();
                                    drNew["STATUS"] = "Some";
                                    drNew["STAGE_ID"] = dr1Main_CC[i]["STAGE_ID"];
                                    drNew["OBJECT_ID"] = dr1Main_CC[i]["OBJECT_ID"];
                                    oDsNext.Tables[1].Rows.Add(drNew);
                                }
                            }
                        }

                    }

                    oDsNext.AcceptChanges();
                    // Both grids are bound even when empty, so a stage with no assignments shows
                    // empty grids rather than the previous stage's rows.
                    this.gcResources.DataSource = oDsNext.Tables[0].DefaultView;
                    this.gcCCResources.DataSource = oDsNext.Tables[1].DefaultView;


                    DataTable dtSelectedRows = new DataTable();


                    try
                    {
                        DevExpress.XtraGrid.Views.Grid.GridView view = null;
                        int[] selectedRowHandles = new int[100];
                        string sErrdescription = string.Empty;
                        view = (DevExpress.XtraGrid.Views.Grid.GridView)this.gcResources.FocusedView;
                        if (view == null) return;
                        // Reads the selection as it stands right after the rebinding above.
                        selectedRowHandles = (this.gcResources.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();

                        // With no selected resource rows the handler returns before btnAddToAll is
                        // updated, so the button keeps its earlier state.
                        if (selectedRowHandles == null || selectedRowHandles.Length == 0)
                        {
                            sErrdescription = MsgManager.GetMessage("M_6700");
                            return;
                        }


                        if (selectedRowHandles.Length > 0)
                        {

                            // ToTable copies the bound view's schema; clearing its rows leaves an
                            // empty table of the same shape to receive the selected rows.
                            dtSelectedRows = ((DataView)this.gcResources.FocusedView.DataSource).ToTable();
                            dtSelectedRows.Rows.Clear();

                            for (int i = 0; i < selectedRowHandles.Length; i++)
                            {
                                try
                                {
                                    // A row that cannot be fetched or imported is skipped without
                                    // notice.
                                    dtSelectedRows.ImportRow((this.gcResources.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(selectedRowHandles[i]));
                                }
                                catch
                                {
                                }
                            }
                        }

                        dtSelectedRows.AcceptChanges();

                        DataRow[] drSome;

                        // "Add to all" is offered only when at least one selected login covers
                        // some, but not all, of the checked objects.
                        drSome = dtSelectedRows.Select("STATUS = 'Some'");

                        if (drSome != null && drSome.Length > 0)
                        {
                            btnAddToAll.Enabled = true;

                        }
                        else
                        {
                            btnAddToAll.Enabled = false;


                        }

                    }
                    catch (Exception)
                    {

                    }

                }
                else
                {
                    this.gcResources.DataSource = null;
                    this.gcCCResources.DataSource = null;
                    return;
                }
            }
            catch (Exception Ex)
            {
                // Unexpected errors are shown to the user and then logged; a failure inside the
                // logging call is ignored.
                MessageBox.Show(Ex.Message, oTools.ApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", Name, "Workflow");
                }
                catch
                {
                }
                return;
            }
            finally
            {
            }
        }

    }


}
