/*
 * Lets a user route a batch of workflow objects, held in the caller's oDsBulkRoute data set, with
 * one response (OK, reject or more information) and one comment. The Route button checks the
 * next-stage selection on conditional workflows, copies the chosen response code into the first
 * bulk row, runs the bypass security check when bBypass is set, and then calls RouteSelected.
 * GetMessage sends the whole batch to the Nucleus gateway to get a mail subject and body, building
 * fallback subjects when none come back. Route handles one row: it builds the prefixed comment,
 * finds the target stage in oDsNextStages, reads the team mail mapping, calls oWF.RouteOperation
 * and collects template-mapping errors across calls. All of these read the same shared state:
 * txtDetComm, the three option buttons, oDsBulkRoute and oDsNextStages.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Shared;
using Search;
using Nucleus_GateWay;

namespace Workflow
{
  /// <summary>
  /// Summary description for frmBulkRoute.
  /// </summary>
  public partial class frmBulkRoute : System.Windows.Forms.Form
  {
    /// <summary>
    /// Tool object passed in by reference by the caller; every method here uses it for error
    /// logging, data access (GetData, Native) or the application name in message boxes.
    /// </summary>
    private Shared.Tools oTools; //Objects
    private DataSet oDsRouteDetails = null;
    /// <summary>
    /// Row order in its first table must match the item order of cboResponseCode, because
    /// btnDetRoute_Click reads the row at the combo's SelectedIndex.
    /// </summary>
    private DataSet oDsResponseDetails = new DataSet();
    /// <summary>
    /// Batch to route, supplied by reference. Its first table's first row supplies IS_COND, RUN_ID
    /// and STAGE_NAME and receives RESPONSE_ID. Route clones the table's schema to wrap a single
    /// row.
    /// </summary>
    private DataSet oDsBulkRoute;
    /// <summary>
    /// Workflow engine bound to the afWorkFlow diagram. Only the three-argument constructor creates
    /// it, and Route relies on it for RouteOperation and OdsTemplateMappingErrorDetails.
    /// </summary>
    private cWorkFlow oWF;

    #region Current controls
    private System.Windows.Forms.GroupBox gbDet;

    private System.Windows.Forms.Button btnDetRoute;
    private System.Windows.Forms.Button btnDetCancel;
    private System.Windows.Forms.Button btnDetComm;

    private System.Windows.Forms.TextBox txtDetComm;
    private System.Windows.Forms.Label label2;

    private System.Windows.Forms.RadioButton optDetMoreInfo;
    private System.Windows.Forms.RadioButton optDetOk;
    private System.Windows.Forms.RadioButton optDetRej;

    private Lassalle.Flow.AddFlow afWorkFlow;
    private System.Windows.Forms.Button btnDetApprove;
    private DevExpress.XtraTreeList.TreeList xtlRes;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcUserName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcLoginName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSequence;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPlannedDate;
    private System.Windows.Forms.Button btnDetFill;
    #endregion

    #region Grid Controls declarations
    private DevExpress.XtraGrid.GridControl grdTasks;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewTask;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn60;
    private DevExpress.XtraGrid.Columns.GridColumn clmDelayed;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxDelayed;
    private DevExpress.XtraGrid.Columns.GridColumn clmisDoc;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxDoc;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit3;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn71;
    private DevExpress.XtraGrid.Columns.GridColumn grdRcvdDate;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn72;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn73;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn74;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn75;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn56;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn57;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn58;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn66;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn32;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox3;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn76;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn33;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnTrans;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageTrans;
    private DevExpress.XtraGrid.Columns.GridColumn gcTaskcode;
    private DevExpress.XtraGrid.Columns.GridColumn gcActualStartDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcActualFinishDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcIntStartDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcIntFinishDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcForcastDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcMeetingDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcPerCompleted;
    private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar ripbprogressbar;
    private DevExpress.XtraGrid.Columns.GridColumn gcWorkPercent;
    private DevExpress.XtraGrid.Columns.GridColumn gcStMethod;
    private DevExpress.XtraGrid.Columns.GridColumn gcMilestone;
    private DevExpress.XtraGrid.Columns.GridColumn gcCustSch;
    private DevExpress.XtraGrid.Columns.GridColumn gcCustWeightFactor;
    private DevExpress.XtraGrid.Columns.GridColumn gcBudgetedCost;
    private DevExpress.XtraGrid.Columns.GridColumn gcBaseStartDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcBaseFinishDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcBaseDuration;
    private DevExpress.XtraGrid.Columns.GridColumn gcCheckDescription;
    private DevExpress.XtraGrid.Columns.GridColumn gcDocDescr;
    private DevExpress.XtraGrid.Columns.GridColumn gcARCDescr;
    private DevExpress.XtraGrid.Columns.GridColumn gcClientDocNo;
    private DevExpress.XtraGrid.Columns.GridColumn gcVendorDocNo;
    private DevExpress.XtraGrid.Columns.GridColumn gcAppStatCode;
    private DevExpress.XtraGrid.Columns.GridColumn gcSysGroupCode;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartUom;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartQty;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartNo;
    private DevExpress.XtraGrid.Columns.GridColumn gcWorkTeam;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartDesc;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn79;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn80;
    private DevExpress.XtraGrid.Columns.GridColumn gcScheduledPlanDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcProjectId;
    private DevExpress.XtraGrid.Columns.GridColumn gcProjectNo;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
    private DevExpress.XtraGrid.Columns.GridColumn gcUserName;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewDocument;
    private DevExpress.XtraGrid.Columns.GridColumn gcSerialNumber;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
    private DevExpress.XtraGrid.Columns.GridColumn grdDocRevNo;
    private DevExpress.XtraGrid.Columns.GridColumn gridLCSRevNo;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn16;
    private DevExpress.XtraGrid.Columns.GridColumn grdColPurpose;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
    private DevExpress.XtraGrid.Columns.GridColumn gridColDocTrans;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn20;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn21;
    private DevExpress.XtraGrid.Columns.GridColumn gcOrderId;
    private DevExpress.XtraGrid.Columns.GridColumn gcOrderNo;
    private DevExpress.XtraGrid.Columns.GridColumn gcOrderName;
    private DevExpress.XtraGrid.Columns.GridColumn gcFileIcons;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn17;
    #endregion
    #region Other members
    private bool isApprove = false;
    private bool bGridSelection = true;
    private System.Windows.Forms.GroupBox gbUsers;
    private System.Windows.Forms.ContextMenuStrip cmRout;
    private System.Windows.Forms.ToolStripMenuItem cmnuRoute;
    private System.Windows.Forms.ToolStripMenuItem cmnuApprove;
    private DevExpress.XtraGrid.Columns.GridColumn gcCurrentstage;
    private DevExpress.XtraGrid.Columns.GridColumn gcCurStage;
    private System.Windows.Forms.GroupBox groupBox1;
    private DevExpress.XtraTreeList.TreeList xtlNextStages;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcStageName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSelect;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseSequence;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riceRoute;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcLockSequence;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit risePlanDate;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCC_User;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ripCC_User;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewPart;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartNumber;
    private DevExpress.XtraGrid.Columns.GridColumn gcPARTID;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartDescription;
    private DevExpress.XtraGrid.Columns.GridColumn gcLongDesc;
    private DevExpress.XtraGrid.Columns.GridColumn gcStatus;
    private DevExpress.XtraGrid.Columns.GridColumn gcRevNo;
    private DevExpress.XtraGrid.Columns.GridColumn gcSentBy;
    private DevExpress.XtraGrid.Columns.GridColumn gcRcDate;
    private DevExpress.XtraGrid.Columns.GridColumn gcPartGen;
    private DevExpress.XtraGrid.Columns.GridColumn gcUserName1;
    private DevExpress.XtraGrid.Columns.GridColumn gcStageName;
    private DevExpress.XtraGrid.Columns.GridColumn gcUOMCode;
    private DevExpress.XtraGrid.Columns.GridColumn gcPurpose;
    private DevExpress.XtraGrid.Columns.GridColumn gcRouting_ID;
    private DevExpress.XtraGrid.Columns.GridColumn gcRouting_Sub_Id;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewBOM;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn23;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn24;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn25;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn26;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn27;
    private Button btnBypass;
    private Button btnStageSelection;
    private CheckBox chkCombineMail;
    private DevExpress.XtraGrid.Columns.GridColumn gc_D_PlannedDate;
    private DevExpress.XtraGrid.Columns.GridColumn gc_T_PlannedDate;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit rpDateEdit;
    private bool showForcedCloseWorkflow = false;
    private int iBypass = 0;
    private int iWF_Team_ID = 0;
    private int iStage_ID = 0;
    private int iStage_Type = 0;
    private DevExpress.XtraGrid.Columns.GridColumn gc_P_PlannedDate;
    private DevExpress.XtraGrid.Columns.GridColumn gc_B_PlannedDate;
        /// <summary>
        /// When true, btnDetRoute_Click calls CheckSecurityBypassWorkflow before routing and stops
        /// unless that call returns exactly 1.
        /// </summary>
        private bool bBypass = false;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPlanDateTemp;
        private System.Windows.Forms.ComboBox cboResponseCode;
        private System.Windows.Forms.Label lblResponseCode;
        private string sObject = string.Empty;
    #endregion

    #region public accesses
        /// <summary>
        /// Recomputed on every Route click: 1 when reject or more information is selected, -1 when
        /// OK is selected.
        /// </summary>
        private int iRejected = -1;
        /// <summary>
        /// If auto assign planned date is set, then we have a over ride option to disable it.
        /// Supply a integer value. 
        /// 0 = Over ridden by User.
        /// Other numbers = Default.
        /// </summary>
        public int iOverRidePlanDate =-1;

        /// <summary>
        /// Time Alloted to the ROs in Next Stage.
        /// </summary>
        public decimal dTimeAllotNext =0;

        public DataSet oDsSecurityCheck = new DataSet();
        public bool bIsForBypassFirstStage = false;
        public bool bIsFromTransmittal = false;
        private bool bCanOverRidePlanDate = false;
        private DataSet oDsStageProp = new DataSet();
        private bool bRoutingSucceeded = false;
        /// <summary>
        /// Set only by the Cancel button, just before the form closes.
        /// </summary>
        public bool bCancelClicked = false;
        public bool bCanClose = false;
        public bool bSendClick = false;  
         
        public DataSet oDsNotRoutedObjs = new DataSet();
        public bool bRecall = false; 
        #endregion

        #region Local use - create once - use anytime
        /// <summary>
        /// First table holds candidate stages with RUN_ID, SELECTED, LINK_TYPE, STAGE_ID and
        /// STAGE_NAME. GetMessage and Route both filter it by run, selection and link type to find
        /// the single target stage.
        /// </summary>
        private DataSet oDsNextStages = new DataSet(); //Next stages
        private DataSet oDsNextStageResources = new DataSet(); //ROs of the next stages
        /// <summary>
        /// Its first table's SELECTED flags decide whether a conditional workflow may be routed;
        /// see the check in btnDetRoute_Click.
        /// </summary>
        private DataSet oDsDisplayNextStages = new DataSet(); //Data Set for display next stages
        private DataSet oDsDisplayResources = new DataSet(); //Data Set for display resources
        /// <summary>
        /// Stays null until Route first sees a non-empty set of template-mapping errors. It then
        /// holds that set, and later error sets are merged into it.
        /// </summary>
        private DataSet oDsTemplateMapDetils=null;
        private bool bOnLoad = true;
        private int[] iSelectedItems = new int[1];
        int[,] iResourceAddedRun_Ids = new int[1, 2]; //Destination Stage ID's with Run_ID's which ros are added freshly 
        #endregion

        public bool bFromTrans = false;
        private System.Collections.ArrayList sNextStageIds = new System.Collections.ArrayList();
        private int iLastSelStageID = 0;
        private System.ComponentModel.IContainer components = null;

        #region " Windows Form Designer generated code "

        /// <summary>
        /// Leaves oWF unassigned, so Route can only work on a form built with the three-argument
        /// constructor.
        /// </summary>
        public frmBulkRoute(ref DataSet roDsBulkRoute,ref Tools roTools)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            oTools = roTools;
            this.oDsBulkRoute = roDsBulkRoute;
        }
        /// <summary>
        /// Same as the two-argument constructor, but also creates oWF. The boolean argument does
        /// not change anything else in this constructor.
        /// </summary>
        public frmBulkRoute(ref DataSet roDsBulkRoute, ref Tools roTools, bool rbIsChinRout)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            oTools = roTools;
            this.oDsBulkRoute = roDsBulkRoute;
            // Runs after InitializeComponent so that afWorkFlow already exists when it is handed
            // to the workflow engine.
            this.oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
        }
        #endregion
        #region Button Click events

        private void btnDetCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The flag is raised before Close so that it is already true by the time any close
                // handling runs.
                bCancelClicked = true;
                Close();
            }
            catch (Exception oException)
            {
                // Logging has its own empty catch so that a failing logger cannot throw out of a
                // UI event handler.
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message,
                        "btnDetCancel_Click", Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Validates the selection, stores the chosen response code and then hands off to
        /// RouteSelected. Any exception is logged and the click simply ends.
        /// </summary>
        private void btnDetRoute_Click(object sender, System.EventArgs e)
        {
            try
            {
                // More information counts as a rejection here, matching the LINK_TYPE 1 used for
                // both non-OK responses in GetMessage and Route.
                if (optDetRej.Checked|| optDetMoreInfo.Checked)
                {
                    iRejected = 1;
                }
                else
                {
                    iRejected = -1;
                }
                //The below mentioned code is checking the next stages for conditions.
                //The message will be displayed if a condition is not being checked.
                try
                {
                    // The flag comes from the first bulk row only. A missing column, null table or
                    // non-numeric text throws into the empty catch below, so routing then goes
                    // ahead without this check.
                    int iIsCond = Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["IS_COND"].ToString().Trim());
                    if (iIsCond == 1)
                    {
                        // Example: with two stages ticked, the count is 2, not 1. The check then
                        // narrows to stages whose RUN_ID equals the first bulk row's RUN_ID and
                        // passes only if exactly one of them is ticked.
                        if (oDsDisplayNextStages.Tables[0].Select("SELECTED=1").Length != 1)
                        {
                            // If either table lacks RUN_ID, no narrowing is possible. The message
                            // is shown and routing stops.
                            if (oDsDisplayNextStages.Tables[0].Columns.Contains("RUN_ID") && oDsBulkRoute.Tables[0].Columns.Contains("RUN_ID"))
                            {
                                if (oDsDisplayNextStages.Tables[0].Select("SELECTED=1 AND RUN_ID=" + oDsBulkRoute.Tables[0].Rows[0]["RUN_ID"].ToString()).Length != 1)
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_9445"), oTools.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon .Information);
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_9445"), oTools.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon .Information);
                                return;
                            }
                        }
                    }
                }
                catch
                {
                }
               
                // Only the first bulk row receives RESPONSE_ID. Nothing is written when the combo
                // is disabled or has no selection (SelectedIndex -1).
                if(cboResponseCode.Enabled == true)
                {
                    if (cboResponseCode.SelectedIndex > -1)
                        oDsBulkRoute.Tables[0].Rows[0]["RESPONSE_ID"] = oDsResponseDetails.Tables[0].Rows[cboResponseCode.SelectedIndex]["RESPONSE_ID"];
                }

                int sCheck = 1;

                // sCheck starts at 1, so routing without bypass always reaches RouteSelected.
                if (bBypass)
                {
                    //Check only before Bypass Workflow.
                    sCheck = CheckSecurityBypassWorkflow();
                    if (sCheck != 1) return;
                }

                // Reached only after the conditional-stage check has passed or been skipped, and
                // after the bypass check when one is required.
                RouteSelected(0);
            }
            catch (Exception oexception)
            {
                try
                {
                    oTools.ErrorLog(oexception.ToString(), oexception.Message,
                         "btnDetRoute_Click", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        #region Get Message for the current RO.
        /// <summary>
        /// Actually making the message for the Current RO.
        /// </summary>
        /// <param name="iOperationId"></param>
        /// <param name="sRoutingComments"></param>
        /// <param name="sSubject"></param>
        /// <param name="sCC_Subject"></param>
        /// <param name="sMessage"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        //Routing
        private int GetMessage(DataTable oDtRouting, ref string sRoutingComments, ref string sSubject,
            ref string sCC_Subject, ref string sMessage, ref string rsErr, int iOperationId)
        {
            // Fills the ref strings from the batch in oDtRouting. Returns 1 on success, or -1 with
            // rsErr set to the exception message when anything throws, including a failed gateway
            // call.
            int iReturn = 1;
            int iResponseId = 0;
            string sParam = "";
            string textWFTeamName = "";
            string txtNextStageName="";
            string[] sParam_Participant = new string[1];
            DataSet oDsSelSet = new DataSet();
            DataSet oDsResults = new DataSet();
            DataSet oDsRouteSet = new DataSet();

            int iNextStageId = -1;
            int iChegVaultFlag = -1;
            string[] sParam1 = new string[1];
            Nucleus_GateWay.cUtilities oCUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            Nucleus_GateWay.cWorkFlow oNucWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
            string sErrMsg = string.Empty;
            string sRouteObjectType = string.Empty;
            int iRunIdRoutOut = -1;
            int iWfTeamId = -1;
            int iFromstageId = -1;
            int iToStageId = -1;
            int iRoutingId = -1;
            int iRoutingSubId = 0;
         
            try
            {
                // Header values come from the first routing row only. A missing column throws and
                // ends in the catch. int.TryParse sets its output to 0 on failure, so a DBNull
                // value (text "") turns a -1 default into 0.
                if (oDtRouting != null && oDtRouting.Rows.Count >0)
                {
                    if (oDtRouting.Rows[0]["OBJECT_GUID_UNGUIDED"] != null)
                        int.TryParse(oDtRouting.Rows[0]["OBJECT_GUID_UNGUIDED"].ToString(), out iChegVaultFlag);

                    if (oDtRouting.Rows[0]["RUN_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["RUN_ID"].ToString(), out iRunIdRoutOut);

                    if (oDtRouting.Rows[0]["OBJECT_TYPE"] != null)
                        sRouteObjectType = oDtRouting.Rows[0]["OBJECT_TYPE"].ToString();

                    if (oDtRouting.Rows[0]["WF_TEAM_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["WF_TEAM_ID"].ToString(),out iWfTeamId);

                    if (oDtRouting.Rows[0]["FROM_STAGE_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["FROM_STAGE_ID"].ToString(), out iFromstageId);

                    if (oDtRouting.Rows[0]["SENT_TO_STAGE_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["SENT_TO_STAGE_ID"].ToString(), out iToStageId);

                    if (oDtRouting.Rows[0]["ROUTING_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["ROUTING_ID"].ToString(), out iRoutingId);

                    if (oDtRouting.Rows[0]["ROUTING_SUB_ID"] != null)
                        int.TryParse(oDtRouting.Rows[0]["ROUTING_SUB_ID"].ToString(), out iRoutingSubId);
                }
                // The comment is trimmed, LF is turned into CRLF, and the result is trimmed again.
                // sMessage starts as this text and keeps it unless the gateway returns a message.
                sRoutingComments = CarrigeReturn(this.txtDetComm.Text.ToString().Trim()).Trim();
                sMessage = CarrigeReturn(this.txtDetComm.Text.ToString().Trim()).Trim();
                // Empty comments become "Activity completed". Longer ones are cut to the first 250
                // characters.
                if (sRoutingComments == "")
                {
                    sRoutingComments = "Activity completed";
                }
                else if (sRoutingComments.Length > 250)
                {
                    sRoutingComments = sRoutingComments.Substring(0, 250);
                }
                // Response codes: 0 for OK, 1 for reject, and 2 for anything else, which is the
                // more-information option.
                if (optDetOk.Checked)
                {
                    iResponseId = 0;
                }
                else if (optDetRej.Checked)
                {
                    iResponseId = 1;
                }
                else
                {
                    iResponseId = 2;
                }

                // LINK_TYPE is 0 for OK and 1 for both other responses. Example: run 7 with
                // response 2 gives "RUN_ID =7 AND SELECTED=1 AND LINK_TYPE=1". Unless exactly one
                // row matches, the destination stays -1 and the next stage name stays empty.
                DataRow[] oDrTempNextStage = oDsNextStages.Tables[0].Select("RUN_ID =" + iRunIdRoutOut.ToString() + " AND SELECTED=1 AND LINK_TYPE=" + ((iResponseId == 0) ? 0 : 1));
                if (oDrTempNextStage.Length == 1)
                {
                    iNextStageId = Convert.ToInt32(oDrTempNextStage[0]["STAGE_ID"].ToString());
                    txtNextStageName = oDrTempNextStage[0]["STAGE_NAME"].ToString();
                }
                //End getting stage IDs

                int iObj=oCUtilities.GetNucleusObjectAgainstClientObject(-1, sRouteObjectType.ToUpper());

                // The gateway supplies the empty INPUT_MAIN and INPUT_OBJECTS tables. One main row
                // describes the whole batch, and PROCESS_ID 1 ties it to every object row.
                oNucWorkFlow.GetSchemaRoutingMessagesBulk(ref oDsRouteSet, ref sParam);
                DataRow oDrRouteSchema = oDsRouteSet.Tables["INPUT_MAIN"].NewRow();
                oDrRouteSchema["PROCESS_ID"] = 1;
                oDrRouteSchema["OBJECT_TYPE"] = iObj;
                oDrRouteSchema["OPERATION"] = iOperationId;
                oDrRouteSchema["WF_TEAM_ID"] = iWfTeamId;
                // The source stage is the row's SENT_TO_STAGE_ID, that is, the stage the objects
                // were last sent to.
                oDrRouteSchema["SOURCE_STAGE_ID"] = iToStageId;
                oDrRouteSchema["DESTINATION_STAGE_ID"] = iNextStageId;
                oDrRouteSchema["RESPONSE"] = iResponseId;
                // Unlike sMessage above, this is the raw trimmed text with no LF to CRLF
                // conversion.
                oDrRouteSchema["MESSAGE"] = this.txtDetComm.Text.Trim();
                oDsRouteSet.Tables["INPUT_MAIN"].Rows.Add(oDrRouteSchema);

                if (oDtRouting != null && oDtRouting.Rows.Count > 0)
                {
                    // One object row per routing row, so each object keeps its own ROUTING_ID and
                    // ROUTING_SUB_ID while sharing the header.
                    for (int i = 0; i < oDtRouting.Rows.Count; i++)
                    {
                        DataRow oDrRouteSchemaObj = oDsRouteSet.Tables["INPUT_OBJECTS"].NewRow();
                        oDrRouteSchemaObj["PROCESS_ID"] = 1;
                        oDrRouteSchemaObj["OBJECT_ID"] = oDtRouting.Rows[i]["OBJECT_ID"];
                        oDrRouteSchemaObj["ROUTING_ID"] = oDtRouting.Rows[i]["ROUTING_ID"];
                        oDrRouteSchemaObj["ROUTING_SUB_ID"] = oDtRouting.Rows[i]["ROUTING_SUB_ID"];
                        oDsRouteSet.Tables["INPUT_OBJECTS"].Rows.Add(oDrRouteSchemaObj);
                    }
                }

                // Any non-SUCCESS code is turned into an exception so that the catch block sets
                // the -1 return.
                if (oNucWorkFlow.GetRoutingMessagesBulk(ref oDsRouteSet, ref sParam) !=
                    Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                {
                    throw (new Exception(sErrMsg));
                }
                  
                // Only the first result row is read. ROUTE_MESSAGE wins when non-empty, otherwise
                // MESSAGE is used. With no rows, the incoming sSubject and the comment-based
                // sMessage stay as they were.
                if (oDsRouteSet.Tables[0].Rows.Count > 0)
                {
                    sSubject = oDsRouteSet.Tables[0].Rows[0]["ROUTE_SUBJECT"].ToString();
                    if (oDsRouteSet.Tables[0].Rows[0]["ROUTE_MESSAGE"] != null && oDsRouteSet.Tables[0].Rows[0]["ROUTE_MESSAGE"].ToString() != "")
                        sMessage = oDsRouteSet.Tables[0].Rows[0]["ROUTE_MESSAGE"].ToString();
                    else
                        sMessage = oDsRouteSet.Tables[0].Rows[0]["MESSAGE"].ToString();
                }

                // Fallback subjects apply only when no subject came back. An unguided flag of 0
                // also occurs when OBJECT_GUID_UNGUIDED failed to parse, because TryParse writes
                // 0.
                if (sSubject.Trim() == string.Empty)
                {
                    if (iChegVaultFlag == 0)
                    {
                        // An object type outside these seven codes leaves the subject empty.
                        if (sRouteObjectType.ToUpper() == "DOC")
                            sSubject = "This Document has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "TSK")
                            sSubject = "This Task has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "PRT")
                            sSubject = "This Part has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "BOM")
                            sSubject = "This Product Structure has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "DCR")
                            sSubject = "This Change Request has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "DCN")
                            sSubject = "This Change Note has been manually sent through an unguided workflow.";
                        else if (sRouteObjectType.ToUpper() == "MOM")
                            sSubject = "This Minutes of Meeting has been manually sent through an unguided workflow.";
                    }
                    else
                    {
                        // Guided objects get "Finished <current stage> do <next stage>". Example:
                        // STAGE_NAME "Review" and next stage "Approve" give "Finished Review do
                        // Approve".
                        if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
                        {
                            textWFTeamName = oDsBulkRoute.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                        }

                        // If no unique selected stage was found above, the name of the first
                        // candidate in oDsNextStages is used instead.
                        if (txtNextStageName.Length == 0 && oDsNextStages != null && oDsNextStages.Tables.Count > 0 &&
                                                                                  oDsNextStages.Tables[0].Rows.Count > 0)
                        {
                            txtNextStageName = oDsNextStages.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                        }
                        if (sRouteObjectType.ToUpper() == "PRT")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "BOM")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "DCR")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "DCN")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "TSK")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "MOM")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                        if (sRouteObjectType.ToUpper() == "DOC")
                            sSubject = "Finished " + textWFTeamName + " do " + txtNextStageName;
                    }
                }
                // The CC subject copies the subject only when the caller passed a blank CC subject
                // and a subject exists. In every other case, including a caller-supplied CC
                // subject, it is replaced by message M_16793.
                if (sCC_Subject.Trim() == string.Empty && sSubject.Length > 0)
                {
                    sCC_Subject = sSubject;
                }
                else
                {
                    sCC_Subject = WMsg.MsgManager.GetMessage("M_16793");
                }
            }
            catch (Exception oException)
            {
                // Partial results already written to the ref strings are not reset on failure.
                iReturn = -1;
                rsErr = oException.Message;
                try
                {
                    oTools.ErrorLog(oException.ToString(), oException.Message, "",
                        this.Name, "Workflow");
                }
                catch
                {
                }
            }
            return iReturn;
        }
        #endregion

        #region Route
        /// <summary>
        /// Routes one row with the current comment and response. Returns the GetData result, or -1
        /// with rsErr set when an exception occurs. bMappDisableTemp is passed through to
        /// RouteOperation, and template-mapping errors are added to oDsTemplateMapDetils.
        /// </summary>
        private int Route(int iApprove, DataRow oDrRouting, bool bBackGrRouting, ref bool bMappDisableTemp, ref string rsErr)
        {
            int iReturn = 1;
            string sRoutingComments = "";
            int iResponseId = 0;
            string sMessage = "";
            string sSubject = "";
            string sCC_Subject = "";
            string sParam = "";
            string[] qry_Roles = new string[1];
            DataSet oDsSelect = new DataSet();
            // An empty copy of the bulk table's schema, so the single row can be imported and sent
            // to RouteOperation as a one-row data set.
            DataTable DtChangeRow = oDsBulkRoute.Tables[0].Clone();

            DataSet oDsRouteSet = new DataSet();
            DataRow[] oDrTempNextStage;
            int iToStageId = -1;
            int iTeamId = 0;
            int iSentToStageId = 0;
            try
            {

                // Same normalisation and defaulting as in GetMessage, but here the comment also
                // gets the selected option's caption as a prefix.
                sRoutingComments = CarrigeReturn(this.txtDetComm.Text.ToString().Trim()).Trim();
                if (sRoutingComments == "")
                {
                    sRoutingComments = "Activity completed";
                }
                else if (sRoutingComments.Length > 250)
                {
                    sRoutingComments = sRoutingComments.Substring(0, 250);
                }
                if (optDetOk.Checked)
                {
                    iResponseId = 0;

                    // Result shape: "[<caption>] : <comment>", for example "[X] : Activity
                    // completed" when the caption is X.
                    sRoutingComments = "[" + optDetOk.Text + "] : " + sRoutingComments;
                }
                else if (optDetRej.Checked)
                {
                    iResponseId = 1;
                    sRoutingComments = "[" + optDetRej.Text + "] : " + sRoutingComments;
                }
                else
                {
                    iResponseId = 2;
                    sRoutingComments = "[" + optDetMoreInfo.Text + "] : " + sRoutingComments;
                }
                // The prefix can push an already-cut comment past 250 again. A 250-character
                // comment with a 13-character prefix is 263 long and loses its last 13 characters
                // here.
                if (sRoutingComments.Length > 250)
                {
                    sRoutingComments = sRoutingComments.Substring(0, 250);
                }

                //Get next Stage
                if (iApprove == 0) //Approval
                {
                    // A target stage is looked up only for iApprove 0. Otherwise, or without
                    // exactly one match, iToStageId stays -1 for both the mail query and
                    // RouteOperation.
                    oDrTempNextStage = oDsNextStages.Tables[0].Select("RUN_ID =" + oDrRouting["RUN_ID"].ToString() + " AND SELECTED=1 AND LINK_TYPE=" + ((iResponseId == 0) ? 0 : 1));
                    if (oDrTempNextStage.Length == 1)
                    {
                        iToStageId = Convert.ToInt32(oDrTempNextStage[0]["STAGE_ID"].ToString());
                    }
                    //End getting stage IDs
                }

                // Unparseable values become 0 through TryParse and are used as such in the query
                // below.
                int.TryParse(oDrRouting["WF_TEAM_ID"].ToString(), out iTeamId);
                int.TryParse(oDrRouting["SENT_TO_STAGE_ID"].ToString(), out iSentToStageId);
                // The query text is built from the three integers. Example: team 4, stage 10 and
                // target -1 give "... WF_TEAM_ID = 4 AND SOURCE_STAGE_ID = 10 AND
                // DESTINATION_STAGE_ID= -1". The leading "*," is part of the string handed to
                // GetData.
                qry_Roles[0] = "*," + "SELECT SUBJECT, MESSAGE, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, RESPONSE, WF_TEAM_ID FROM  " +
                                           "WF_TEAM_MAIL_MAPPING_DTLS WHERE WF_TEAM_ID = " + iTeamId +
                                           " AND SOURCE_STAGE_ID = " + iSentToStageId +
                                           " AND  DESTINATION_STAGE_ID= " + iToStageId;

                // From here on, the method returns whatever GetData returned, because nothing
                // later changes iReturn unless an exception occurs.
                iReturn = oTools.GetData(oTools.Native,qry_Roles,ref oDsSelect, ref sParam);

                // When several mappings match, the first row's subject is used. With none, the
                // subject stays empty.
                if (oDsSelect != null && oDsSelect.Tables.Count > 0 && oDsSelect.Tables[0].Rows.Count > 0)
                {
                    sSubject = oDsSelect.Tables[0].Rows[0]["SUBJECT"].ToString();
                    sMessage = oDsSelect.Tables[0].Rows[0]["MESSAGE"].ToString();
                }
               
                // This writes into the row that was passed in, so the caller's row keeps the new
                // REQUEST value after the call.
                oDrRouting["REQUEST"] = sSubject;
                DtChangeRow.ImportRow(oDrRouting);
                oDsRouteSet.Tables.Add(DtChangeRow);
                // RouteOperation gets the prefixed comment, response code, target stage, iApprove,
                // the one-row set, a fixed true, the background flag and the shared template flag.
                oWF.RouteOperation(sRoutingComments, iResponseId, iToStageId, iApprove, oDsRouteSet,
                   true, bBackGrRouting, ref bMappDisableTemp);
                // Errors build up over repeated calls. The first non-empty set is kept by
                // reference, later sets are merged into it, and AcceptChanges marks the combined
                // rows as unchanged.
                DataSet oDSMappDisableTemplates = oWF.OdsTemplateMappingErrorDetails;
                if (oDSMappDisableTemplates != null && oDSMappDisableTemplates.Tables.Count > 0 && oDSMappDisableTemplates.Tables[0].Rows.Count > 0)
                {
                    if (oDsTemplateMapDetils == null)
                        oDsTemplateMapDetils = oWF.OdsTemplateMappingErrorDetails;
                    else
                        oDsTemplateMapDetils.Merge(oWF.OdsTemplateMappingErrorDetails);
                    oDsTemplateMapDetils.AcceptChanges();
                }
            }
            catch (Exception oexception)
            {
                iReturn = -1;
                rsErr = oexception.Message;
                try
                {
                    oTools.ErrorLog(oexception.ToString(), oexception.Message, "",
                        this.Name, "Workflow");
                }
                catch
                {
                }
            }
            return iReturn;
        }
        #endregion
        #endregion

        #region Comments
        /// <summary>
        /// Opens the comment picker. An empty result, whether nothing was chosen or the picker
        /// failed, keeps the current text, and line breaks are converted either way.
        /// </summary>
        private void btnDetComm_Click(object sender, System.EventArgs e)
        {
            string sRes = "";
            sRes = this.txtDetComm.Text;
            sRes = SelComm(sRes);
            if (sRes != "")
            {
                this.txtDetComm.Text = sRes;
            }
            txtDetComm.Text = CarrigeReturn(txtDetComm.Text);
        }
        /// <summary>
        /// Get_Comment may replace sComm through its ref parameter. Its return code is not checked,
        /// and any exception yields an empty string, which callers treat as "keep the existing
        /// text".
        /// </summary>
        private string SelComm(string sComm)
        {
            int iReturn = 1;
            string sParam = "";
            try
            {
                Search.CommomSearch oC = new Search.CommomSearch(ref oTools);
                iReturn = oC.Get_Comment(ref sComm, ref sParam);
                sComm = sComm.Trim();
            }
            catch
            {
                sComm = "";
            }
            return sComm;
        }

        /// <summary>
        /// Turns every LF into CRLF. Text that already holds CRLF gains another CR, so "a\r\nb"
        /// becomes "a\r\r\nb".
        /// </summary>
        private string CarrigeReturn(string sText)
        {
            return sText.Replace("\n", "\r\n");
        }
        #endregion

        /// <summary>
        /// Sets the default of the combine-mail check box from a cache lookup. The box is ticked
        /// when the lookup fails or returns no rows; with rows, the box is left as it is.
        /// </summary>
        private void LoadCacheConsolidateMail()
        {
            int iReturn = 0;
            DataSet oDsItems = new DataSet();
            DataRow oDRItem = null;
            string sParam = string.Empty;
            try
            {
                Nucleus_GateWay.cUtilities objClsCacheData = new Nucleus_GateWay.cUtilities(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus rReturn = Shared.NucleusEnumerators.ReturnCode_Nucleus.FAILURE;
                int iCacheType = -1;
                int iOptionFalg = -1;
                string sCacheKey = string.Empty;
                string sExpected_cachevalue = string.Empty;
                // Cache type 26 is requested with option 0 and an empty key.
                iCacheType = 26;
                iOptionFalg = 0;
                rReturn = objClsCacheData.GetCacheDetails(ref oDsItems, iCacheType, iOptionFalg, sCacheKey, ref sParam);
                if (rReturn == Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                {
                    if (oDsItems != null && oDsItems.Tables.Count > 0 && oDsItems.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row's CACHE_VALUE is read, into a local that the method
                        // does not use further.
                        sExpected_cachevalue = oDsItems.Tables[0].Rows[0]["CACHE_VALUE"].ToString();                        
                    }
                    else
                    {
                        chkCombineMail.Checked = true;
                    }
                }
                else
                {
                    // Exceptions thrown before this point go to the empty catch below and leave
                    // the check box unchanged.
                    chkCombineMail.Checked = true;
                }
                
            }
            catch (Exception)
            {

            }
            
        }
    }
}
