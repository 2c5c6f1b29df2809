/*
 * Sets up the preview workspace form: the designer-created controls, the state that callers set on
 * the public fields before the form is shown, and the Load logic that prepares it. The constructor
 * keeps the shared Tools instance and fills the attachment image list from its icon array. Load
 * sets borders and the recent-actions grid, fetches viewer settings, creates the workflow drawing
 * helper and subscribes to check-out refresh events. It then restores the zoom level and, except
 * for DCN and DCR objects, rebuilds the menu strip from per-login permission rows in the database.
 * Check-out refresh events are moved onto the UI thread and applied per document id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using AutoVue;
using CustomProperties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList.Columns;
using Lassalle.Flow;
using Nucleus_GateWay;
using Search;
using Shared;
using WMsg;
using Point = System.Drawing.Point;

namespace Workflow {
    public partial class frmWorkspacePreview : Form {
        #region Controls
        private RepositoryItemImageComboBox riicCorFileType;
        private ImageList imgFileTypes;
        private ToolStripMenuItem tsmiAttachment;
        private ToolStripMenuItem tsmiClientComments;
        private ToolStripMenuItem tsmiClientCommentsNew;
        private ToolStripMenuItem tsmiClientCommentsExisting;
        private ToolStripMenuItem tsmiComments;
        private ToolStripMenuItem tsmiLink;
        private ToolStripMenuItem tsmiMarkups;
        private ToolStripMenuItem tsmiRefer;
        private ToolStripMenuItem tsmiSpector;
        private ToolStripMenuItem tsmiSquadChkCmnts;
        private ToolStripMenuItem tsmiReferredDocument;
        private ToolStripMenuItem tsmiReferredDocumentExisting;
        private ToolStripMenuItem tsmiReferredDocumentNew;
        private RepositoryItemMemoEdit repositoryItemMemoComments;
        private RepositoryItemMemoExEdit repositoryItemMemoExDet;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkPrev;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkNext;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkRH;
        private RepositoryItemHyperLinkEdit repositoryItemHyperLinkRoute;
        private ImageList imgAttach;
        private ImageList imglIcon;
        private ContextMenuStrip cmnuDoc;
        private ToolStripMenuItem tsmDet;
        private ToolStripMenuItem tsmPreview;
        private ToolStripMenuItem tsmCheckout;
        private ToolStripMenuItem tsmChkIn;
        private ContextMenuStrip cmsAttachments;
        private ToolStripMenuItem tsmAttPreview;
        private ToolStripMenuItem tsmAttDetails;
        private ToolStripMenuItem tsmAttReomve;
        private ToolStripMenuItem tsmAttCheckout;
        private ToolStripMenuItem tsmAttChkin;
        private ToolStripMenuItem tsmAttCopyout;
        private ToolStripMenuItem tsmmCopyOut;
        private LinkLabel lnklRH;
        private Label lblObjName;
        private WebBrowser wbPreview;
        private SplitContainer splitContainer1;
        private DevExpress.XtraGrid.GridControl grdRecentActions;
        private DevExpress.XtraGrid.Views.Grid.GridView gvRecentActions;
        private GridColumn gcDate;
        private GridColumn gcEvent;
        private GridColumn gcDetails;
        private MenuStrip menuStrip2;
        private ToolStripMenuItem tsmSend;
        private ToolStripMenuItem tsmForward;
        private ToolStripMenuItem tsmCheckOut1;
        private ToolStripMenuItem tsmCheckIn;
        private Panel pnlExpandCollapse;
        private Panel PanelPreviewButton;
        private CheckBox chkPreservePreview;
        private Button btnPreview;
        private ToolStripMenuItem tsmReplace;
        private ToolStripMenuItem tsmCopyOut;
        private ToolStripMenuItem tsmShowDetails;
        private ImageList imlFileIcons;
        private SplitContainer splitContainer2;
        private RepositoryItemMemoEdit rpiMemoEditCmnts;
        private RepositoryItemImageComboBox riicIcons;
        private Label lblRecentChanges;
        private Label lblExpandGridPane;
        private ToolTip toolTip1;
        private ToolTip toolTipGrdAttch;
        private AddFlow afWFPreview;
        private Panel pnlWorkflowPreview;
        private Label lblWorkflowPreview;
        private DevExpress.Utils.ToolTipController ttcGrdLayout;
        private Panel pnlRCWF;
        private Label lblManualWF;
        private Panel pnlParent;
        private LinkLabel lklShowWorkflow;
        private ZoomTrackBarControl ztZoom;
        private ToolStripMenuItem tsmAttachItemGrp;
        private Label lblShowLegends;
        private Label lblPipeImg;
        private Label lblInfoIcon;
        private ToolStripMenuItem tsmViewDocs;
        private TableLayoutPanel tlpZoomLegends;
        private ImageList imgListAttachments;
        private GroupBox gbLegends;
        private Label lblUnguidedRecall;
        private Label lblGuidedUnprocsedTxt;
        private Label lblUnguidedFwd;
        private Label lblGuidedCurrTxt;
        private Label lblUnguidedClosed;
        private Label lblGuidedCurrImage;
        private Label lblUnguidedOpen;
        private Label lblGuidedCompletedTxt;
        private Label lblGuidedUnProcesdImage;
        private Label lblGuidedCompletdImg;
        private ToolStripMenuItem tsmCommentingOptions;
        private ToolStripMenuItem tsmiOpenDocument;
        private ToolStripMenuItem tsmComplete;
        private ToolStripMenuItem tsmClose;
        private ToolStripMenuItem tsmConsolidatedComment;
        private ToolStripMenuItem tsmAddReply;
        private ToolStripMenuItem tsmiNew;
        private ToolStripMenuItem tsmiExisting;
        private Label lblHistory;
        private Label label1;
        private ToolStripMenuItem tsmWSPreViewConfigure;
        private TableLayoutPanel tlpAttachments;
        public DevExpress.XtraTreeList.TreeList xtlCorrespondance;
        private TreeListColumn trLstMailSubject;
        private TreeListColumn trLstSheetNo;
        private TreeListColumn trLstFileName;
        private TreeListColumn trLstDocNo;
        private TreeListColumn trLstMailId;
        private TreeListColumn trLstMailFrom;
        private TreeListColumn trLstMailTo;
        private TreeListColumn trLstMailRcvdDate;
        private TreeListColumn trLstMailRcvdBckDate;
        private TreeListColumn trLstGrpCptn;
        private TreeListColumn trLstInOut;
        private TreeListColumn trLstMailDirection;
        private RepositoryItemImageComboBox repICDirection;
        private TreeListColumn trLstMailAttachment;
        private RepositoryItemImageComboBox repICAttachement;
        private TreeListColumn trLstCorrStatus;
        private RepositoryItemImageComboBox repICCorStatus;
        private RepositoryItemImageComboBox repICCorFileType;
        private Label lblMessage;
        private DevExpress.XtraGrid.GridControl grdAttachMents;
        private DevExpress.XtraGrid.Views.Card.CardView gvCardview;
        private DevExpress.XtraGrid.Views.Grid.GridView gvAttachments;
        private GridColumn gcDocID;
        private GridColumn gcDescription;
        private GridColumn gcIcons;
        private GridColumn gcLinkType;
        private GridColumn gcRevisionNO;
        private GridColumn gcCreatedONDate;
        private Label label2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private ToolStripMenuItem tsmCreateTransmittal;
        private ImageList imageList1;
        private GridColumn gcOrder_BY;
        private GridColumn gcMainDocNo;
        private TreeListColumn IDOC_ID;
        private ToolStripMenuItem tsmCancelCommentingReview;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region delegates
        public event ShowWorkflow evtShowWorkflow;
        #endregion
        #region Properties
        /// <summary>
        /// Stores the main preview page index as text in iMainPageIndex, which starts at "0"; the
        /// value is kept as given, with no parsing or range check.
        /// </summary>
        public string SelectedPreviewPageMain {
            get { return iMainPageIndex; }
            set { iMainPageIndex = value; }
        }

        /// <summary>
        /// The getter returns the text held in iSplitterDistance, which starts at "0".
        /// </summary>
        public string SplitterDistance {
            get {
                return iSplitterDistance;
            }
            set {
                try {
                } catch (Exception ex) {
                    // The inner try keeps a failure while logging from escaping the property.
                    try {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "SplitterDistance property", Name, "Workflow");
                    } catch {
                    }
                }

            }
        }

        public string SelectedPreviewPageSub {
            get { return iSubPageIndex; }
            set { iSubPageIndex = value; }
        }
        /// <summary>
        /// Zoom kept as text, starting at "100"; it is held separately from the ztZoom control
        /// value that Load restores through Tools.
        /// </summary>
        public string WFZoom {
            get {
                return sWfZoom;
            }
            set {
                sWfZoom = value;
            }
        }
        #endregion
        #region Global Variables

        //special Note: the below all variables are user defened controls used to REcent activity and workflow
        NavBarGroup nbg = null;
        WebBrowser wbMessage = null;
        NavBarGroupControlContainer nbcc = null;
        NavBarControl nbcMaster = null;

        /// <summary>
        /// Shared Tools instance handed in by reference through the constructor; it runs every
        /// database query, error log, icon lookup and check-out event used here.
        /// </summary>
        private Tools oTools;
        DataSet oDsRouting = new DataSet();
        public DataSet oDsWFRouting;
        DataSet oDsWFDetails;
        DataTable oDtRunUsers = new DataTable();
        DataTable oDtColors = new DataTable();
        DataSet oDsAction = new DataSet();
        DataSet oDsInformation = new DataSet();
        public int iObjId = 0, iObjRevNo = -1;

        /// <summary>
        /// sObjType codes steer the setup: TSK and DOC enable the commenting options, DCN and DCR
        /// hide the configure item, and DOC, TSK, PRT and BOM each pick a menu object number;
        /// sRefNo is appended to the caption.
        /// </summary>
        public string sObjType = string.Empty, sRefNo = string.Empty;
        public int isGuided = -1, iCalledForRcpt = -1;
        /// <summary>
        /// When sObjType is "DOC", the value "MYDOC" makes the menu configuration use object 4
        /// instead of 3.
        /// </summary>
        public string iCalledFrom = string.Empty;
        /// <summary>
        /// Load sets this to 1 before it calls SetWFPrOrRCVisible(true).
        /// </summary>
        private int iRChangesorWF = 1;
        public int iVersionNo = -1;
        string sErr = string.Empty;
        DataSet oDsStages = new DataSet();
        int iSpltDistance = 0, iTabPageNo = -1;
        public int iTeamId = 0;
        DataSet oDsTskDoc = new DataSet();
        private DataSet oDsCRCNDocs = null; // used for adding attachments to CR/CN in case of open cr or open cn
        private DataRow[] oDrSelected = null;
        int iHeightTo = 0, iHeightCc = 0, iDocID = -1, iDocRevNo = -1;
        int iSelectedStageID = -1;

        int iStageId = -1;
        string iMainPageIndex = "0";
        string iSubPageIndex = "0";
        string iSplitterDistance = "0";
        string sWfZoom = "100";
        /// <summary>
        /// Created on the first Load and bound to afWFPreview; a later Load reuses the same
        /// instance.
        /// </summary>
        private cWorkFlow oWFPreview = null;
        private List<GridColumn> CustomCharGridColumns_Dynamic = null;
        /// <summary>
        /// Its used for preview from frmCheckList
        /// </summary>
        DataSet oDspreview = null;
        int iZoomCache = 0;
        bool bShowResource = true, bShowLengends = true;

        bool bMouseDown = false;
        int eX = 0, eY = 0;
        /// <summary>
        /// To be invisible and visible the buttons
        /// </summary>
        public bool bEnableSendButton = true, bEnableCompleteButton = true, bEnableCloseButton = true;
        int iSelectedGrid = 0;
        /// <summary>
        /// Cache file path inside the per-user local application data folder, under a Cache
        /// subfolder.
        /// </summary>
        string sCachePreviewFile = Application.LocalUserAppDataPath + @"\Cache\WSPreviewForDoc.xml";
        /// <summary>
        /// The viewer starts as NONE; eViewerSettings starts as ONLYVIEWER until GetViewer in Load
        /// overwrites it by reference.
        /// </summary>
        private Enumerators.PreviewViewer ePreviewViewer = Enumerators.PreviewViewer.NONE;
        private Enumerators.ControlSettings.ViewerSettings eViewerSettings = Enumerators.ControlSettings.ViewerSettings.ONLYVIEWER;
        private frmPreviewAutoVue ofrmPreviewAutoVue = null;
        private frmPreviewJvue ofrmPreviewJvue = null;
        Nucleus_GateWay.cSecurity oNucSecurity = null;
        Shared.NucleusEnumerators.ReturnCode_Nucleus eSuccess = Shared.NucleusEnumerators.ReturnCode_Nucleus.NA;
        public bool showAttacmentWindow = false;
        // for nbCorrespondence.
        bool bEnabledForSingleItem = false, bIsCorrespondence = false;
        public bool bCalledFromTaskWorkspace = false;
        /// <summary>
        /// Specification(structure) of record in the XML "WF_PANE_SIZE.XML" is "DOC_ID,H_SIZE"
        /// </summary>
        public int iWFPaneLength = -1;
        bool bLoad = false;
        /// <summary>
        /// The pane size file sits beside the executable, in Application.StartupPath.
        /// </summary>
        string sWFXmlPath = Application.StartupPath + "\\WF_PANE_SIZE.XML";
        DataSet oDsAttachments = new DataSet();
        string sMessage = string.Empty;
        int iHeight = 0;
        int iCalculatedRows = 0;

        bool bLegendMouseDown = false;
        int eLegendX = 0;
        int eLegendY = 0;
        #endregion


        /// <summary>
        /// FillImageList runs after InitializeComponent because it writes keys into imgAttach,
        /// which InitializeComponent creates. The Tools reference is stored before the fill because
        /// the loop reads its icon list and icon array.
        /// </summary>
        public frmWorkspacePreview(ref Tools roTools) {
            InitializeComponent();
            oTools = roTools;
            FillImageList();
        }
        #region"Misc"

        /// <summary>
        /// Prepares the form once it is shown. Any exception is swallowed, so a failure at one step
        /// silently skips every later step; the FileManager helper is released in finally.
        /// </summary>
        private void frmWorflow_Load(object sender, EventArgs e) {
            FileManager.FileManager forbidden = new FileManager.FileManager(ref oTools);
            string sHelpLocation = string.Empty;
            try {
                // The reply item ends up disabled on both paths, whatever bEnabledForSingleItem
                // holds.
                tsmAddReply.Enabled = false;
                if (!bEnabledForSingleItem) {
                    tsmAddReply.Enabled = false;
                }
                pnlParent.BorderStyle = BorderStyle.FixedSingle;
                PanelPreviewButton.BorderStyle = BorderStyle.FixedSingle;
                tlpAttachments.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                gvAttachments.BorderStyle = BorderStyles.NoBorder;
                cmnuDoc.Visible = false;
                cmsAttachments.Visible = false;
                // Grid properties and the recent-changes/workflow pane visibility are set before
                // any data-dependent step.
                SetRecentGRdProp();
                iRChangesorWF = 1;
                SetWFPrOrRCVisible(true);
                this.BackColor = Color.White;
                menuStrip2.BackColor = Color.WhiteSmoke;
                // Called with -1 ids and PREVIEW mode; it fills eViewerSettings and sHelpLocation
                // through ref parameters.
                forbidden.GetViewer(-1, -1, -1, Enumerators.ControlSettings.ViewMode.PREVIEW, ref eViewerSettings, ref sHelpLocation);
                if (oWFPreview == null)
                    oWFPreview = new cWorkFlow(ref afWFPreview, ref oTools);

                // Commenting options are offered only for tasks and documents.
                if (sObjType == "TSK" || sObjType == "DOC") {
                    tsmCommentingOptions.Enabled = true;
                }
                else {
                    tsmCommentingOptions.Enabled = false;
                }

                // Subscribes to the check-out refresh event of the shared Tools instance.
                HandleEvents();

                // ReadWriteWFZoomLevel is called with 0 and fills iTempWForPV, which becomes the
                // track bar position. sHelpLocation is reused as the third ref argument, so the
                // value GetViewer put there is passed in and may be replaced.
                int iTempWForPV = -1;
                oTools.ReadWriteWFZoomLevel(0, ref iTempWForPV, ref sHelpLocation);
                ztZoom.Value = iTempWForPV;
                // The workflow pane splitter is restored before the menu is rebuilt.
                GetSplitterDistanceWFPane();
               
                // Enabling or disabling the Menu--> Configure --> Menu,icons
                if (sObjType == "DCN" || sObjType == "DCR") {
                    tsmWSPreViewConfigure.Visible = false;
                } else {
                    WSPreViewConfigure();
                }
                // The manager is initialised with the executing module name, the form name and the
                // form itself; a return value other than 1 leads to no action.
                CWEIManager wmf = null;
                object oUplControl = null;
                wmf = new CWEIManager(ref oTools);
                oUplControl = this;
                string sErrorDescription = string.Empty;
                if (!(wmf.Initialise(Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oUplControl, ref sErrorDescription) == 1)) {
                }

            } catch {
            } finally {
                forbidden = null;
            } 
        }

        /// <summary>
        /// Event used to handle the event from while packaging operation
        /// Handle "Refresh CheckOut Status" event
        /// </summary>
        private void HandleEvents() {
            try {
                // Each call adds one more handler, so ChangeCheckOut runs once per subscription
                // whenever Tools raises the event.
                oTools.oRefreshCheckOutStatus += new Tools.RefreshCheckOutStatus(ChangeCheckOut);
            } catch (Exception ex) {

            }
        }

        /// <summary>
        /// To configure preview workspace form the Menu Items in the form
        /// </summary>
        private void WSPreViewConfigure() {
            // Rebuilds menuStrip2 from permission rows. The user's visible rows come first; when
            // there are none, the rows of the 'WRENCH' login are used. Matching items are moved
            // onto a new strip in MENU_ORDER, then the remaining items, then Configure Menu last.
            // Positions covered by the rows are shown and the others hidden. Strip items that have
            // no template row are then inserted as hidden rows for every matching MENU_ID. Errors
            // are shown in a message box and logged.
            try {
                string[] osQuery = new string[3];
                int iResult = -1;
                DataSet ods_MenuPermission = new DataSet();
                string sErrorMsg = string.Empty;
                int iObject = 0;
                // The strip stays hidden until one of the paths below makes it visible again.
                menuStrip2.Visible = false;
                if (sObjType == "DOC") {
                    if (iCalledFrom == "MYDOC") {
                        iObject = 4; // For My document preview tree object value is 4.
                    } else {
                        iObject = 3; // For document worksapce preview tree object value is 3.
                    }
                } else if (sObjType == "TSK") {
                    // Tasks use object 2, parts 9 and BOMs 10; any other type leaves iObject at 0.
                    iObject = 2;
                } else if (sObjType == "PRT") {
                    iObject = 9;
                } else if (sObjType == "BOM") {
                    iObject = 10;
                }
                // Query 0 fetches the login's visible items in MENU_ORDER; query 1 counts all of
                // the login's rows, visible or not. The login name goes through oTools.CompileSQL
                // before it is placed in quotes.
                osQuery[0] = "*,SELECT MID.MENU_ITEM_NAME,MID.MENU_ID, MID.VISIBLE, MID.SL_NO ,1 AS CAN_SHOW,MENU_ORDER,MID.IS_DENIED " +
                            " FROM MENU_ITEM_DETAILS " + " MID " + " INNER JOIN FORM_MENU_MSTR  " +
                            " ON MID.MENU_ID = FORM_MENU_MSTR.MENU_ID " + " WHERE LOGIN_NAME =  N'" + oTools.CompileSQL(oTools.LoginName) + "'"
                            + " AND " + " FORM_NAME = 'frmWorkspacePreview'" + " AND " + " MENU_NAME = 'menuStrip2' "
                            + " AND OBJECT=  " + iObject + " AND VISIBLE = 1 " + " ORDER BY " + " MENU_ORDER ASC ";
                osQuery[1] = "*,SELECT count(MID.MENU_ID) CNT " + " FROM MENU_ITEM_DETAILS " + " MID " + " INNER JOIN FORM_MENU_MSTR  " +
                             " ON MID.MENU_ID = FORM_MENU_MSTR.MENU_ID " + " WHERE LOGIN_NAME =  N'" + oTools.CompileSQL(oTools.LoginName) + "'" + " AND "
                             + " FORM_NAME = 'frmWorkspacePreview'" + " AND " + " MENU_NAME = 'menuStrip2' " + " AND OBJECT=  " + iObject;

                // GetData returns one table per query, so Tables[0] and Tables[1] match queries 0
                // and 1. Any result other than 1 is thrown with sErrorMsg and reaches the catch
                // below.
                iResult = oTools.GetData(oTools.Native, osQuery, ref ods_MenuPermission, ref sErrorMsg);
                if (iResult != 1)
                    throw (new Exception(sErrorMsg));

                if ((null != ods_MenuPermission) && ods_MenuPermission.Tables.Count > 1) {
                    // The login has rows but none of them is visible, so only Configure Menu is
                    // shown. The early return skips re-parenting, so the designer strip stays
                    // where it was.
                    if (ods_MenuPermission.Tables[0].Rows.Count == 0 && ods_MenuPermission.Tables[1].Rows.Count > 0 &&
                        ((oTools.ConvertToInt(ods_MenuPermission.Tables[1].Rows[0]["CNT"].ToString()) > 0))) {
                        for (int i = 0; i < menuStrip2.Items.Count; i++) {
                            if (!(menuStrip2.Items[i].ToString() == "Configure Menu"))
                                menuStrip2.Items[i].Visible = false;
                            else
                                menuStrip2.Items[i].Visible = true;
                        }
                        menuStrip2.Visible = true;
                        return;
                    }
                }

                // No visible rows for the login, because it has none or the count path above did
                // not apply: fall back to the visible template rows of 'WRENCH'.
                if (!(null != ods_MenuPermission && ods_MenuPermission.Tables.Count > 0 && ods_MenuPermission.Tables[0].Rows.Count > 0)) {
                    osQuery[0] = "*, SELECT MID.MENU_ITEM_NAME,MID.MENU_ID, MID.VISIBLE, MID.SL_NO ,1 AS CAN_SHOW,MENU_ORDER,MID.IS_DENIED " +
                      "  FROM MENU_ITEM_DETAILS " + " MID " + "   INNER JOIN FORM_MENU_MSTR  " +
                      "  ON MID.MENU_ID = FORM_MENU_MSTR.MENU_ID " + "   WHERE LOGIN_NAME = 'WRENCH'" + "  AND VISIBLE = 1 AND " + "   FORM_NAME = 'frmWorkspacePreview'" + " AND " +
                      "   MENU_NAME = 'menuStrip2' " + "   AND OBJECT= " + iObject + " " + " ORDER BY VISIBLE DESC, MENU_ORDER ASC ";
                    iResult = oTools.GetData(oTools.Native, osQuery, ref ods_MenuPermission, ref sErrorMsg);
                    if (iResult != 1)
                        throw (new Exception(sErrorMsg));
                }
                if (null != ods_MenuPermission && ods_MenuPermission.Tables.Count > 0 && ods_MenuPermission.Tables[0].Rows.Count > 0) {
                    MenuStrip menustrip1 = new MenuStrip();
                    // First pass, in row order. Adding an item to menustrip1 takes it out of
                    // menuStrip2, because a ToolStripItem has a single owner. That is why the
                    // inner loop breaks right after the move and why the collection shrinks as the
                    // pass goes on.
                    for (int iRowCount = 0; iRowCount < ods_MenuPermission.Tables[0].Rows.Count; iRowCount++) {
                        for (int iTemp = 0; iTemp < menuStrip2.Items.Count; iTemp++) {
                            if (ods_MenuPermission.Tables[0].Rows[iRowCount]["MENU_ITEM_NAME"].ToString().ToUpper().Equals(menuStrip2.Items[iTemp].ToString().ToUpper())) {
                                menustrip1.Items.Add(menuStrip2.Items[iTemp]);
                                break;
                            }
                        }
                    }

                    if (menuStrip2.Items.Count > 0) {
                        string sConfig = string.Empty;
                        int CloseIndex = 0;
                        // Second pass: the index stays put while a non-Configure item is moved off
                        // at that position, and it moves only past Configure Menu. For example,
                        // [Configure Menu, Refer, Link] gives index 0 skip, then Refer moved, then
                        // Link moved, leaving [Configure Menu] with index 1, so the loop ends.
                        while (CloseIndex < menuStrip2.Items.Count) {
                            sConfig = menuStrip2.Items[CloseIndex].ToString();
                            if (!(menuStrip2.Items[CloseIndex].ToString().ToUpper() == "CONFIGURE MENU")) {
                                menustrip1.Items.Add(menuStrip2.Items[CloseIndex]);
                            } else {
                                CloseIndex++;
                            }
                        }
                        // Whatever is left, which is Configure Menu when it exists, is moved to
                        // the end of the new strip.
                        if (menuStrip2.Items.Count > 0) {
                            menustrip1.Items.Add(menuStrip2.Items[0]);
                        }
                    }

                    // The field now refers to the rebuilt strip; the designer strip keeps only the
                    // items that were not moved.
                    menuStrip2 = menustrip1;
                    menuStrip2.Visible = true;
                    int index = -1;
                    // Positions below the row count are visible; later positions are hidden except
                    // Configure Menu. For example, 5 permitted rows and 12 items show items 0–4,
                    // hide items 5–10 and show item 11 when it is Configure Menu.
                    for (int index_count = 0; index_count < menuStrip2.Items.Count; index_count++) {
                        if (index_count >= ods_MenuPermission.Tables[0].Rows.Count) {
                            if (menuStrip2.Items[index_count].ToString().ToUpper() == "CONFIGURE MENU") {
                                ToolStripItem currentToolStrip = menuStrip2.Items[menuStrip2.Items[index_count].Name.ToString()];
                                index = menuStrip2.Items.IndexOf(currentToolStrip);
                                menuStrip2.Items[index].Visible = true;
                            } else {
                                ToolStripItem currentToolStrip = menuStrip2.Items[menuStrip2.Items[index_count].Name.ToString()];
                                index = menuStrip2.Items.IndexOf(currentToolStrip);
                                menuStrip2.Items[index].Visible = false;
                            }
                        }
                        else {
                            ToolStripItem currentToolStrip = menuStrip2.Items[menuStrip2.Items[index_count].Name.ToString()];
                            index = menuStrip2.Items.IndexOf(currentToolStrip);
                            menuStrip2.Items[index].Visible = true;


                        }
                    }

                    //Inserting for the new object type in This form
                    if (ods_MenuPermission.Tables[0].Rows.Count > 0 && (ods_MenuPermission.Tables[0].Rows.Count + 3 != menuStrip2.Items.Count)) {
                        ArrayList aQry = new ArrayList();
                        string sQry = string.Empty;

                        // Query 0 re-reads the 'WRENCH' template rows without the VISIBLE filter;
                        // query 1 lists every MENU_ID registered for this form, strip and object.
                        osQuery[0] = "*, SELECT MID.MENU_ITEM_NAME,MID.MENU_ID, MID.VISIBLE, MID.SL_NO ,1 AS CAN_SHOW,MENU_ORDER,MID.IS_DENIED " +
                        "  FROM MENU_ITEM_DETAILS " + " MID " + "   INNER JOIN FORM_MENU_MSTR  " +
                        "  ON MID.MENU_ID = FORM_MENU_MSTR.MENU_ID " + "   WHERE LOGIN_NAME = 'WRENCH'"
                        + " AND " + "   FORM_NAME = 'frmWorkspacePreview'" + " AND " +
                        "   MENU_NAME = 'menuStrip2' " + "   AND OBJECT= " + iObject + " " + " ORDER BY VISIBLE DESC, MENU_ORDER ASC ";

                        osQuery[1] = "*, SELECT MENU_ID   FROM " + " FORM_MENU_MSTR  " + "  WHERE " +
                        "   FORM_NAME = \'frmWorkspacePreview\'" + " AND " +
                        "   MENU_NAME = 'menuStrip2' " + "   AND OBJECT= " + iObject;
                        iResult = oTools.GetData(oTools.Native, osQuery, ref ods_MenuPermission, ref sErrorMsg);
                        if (iResult != 1)
                            throw (new Exception(sErrorMsg));
                        DataRow[] odr = null;
                        if (null != ods_MenuPermission && ods_MenuPermission.Tables.Count > 0 && ods_MenuPermission.Tables[0].Rows.Count > 0 && ods_MenuPermission.Tables[1].Rows.Count > 0) {
                            for (int index_count = 0; index_count < menuStrip2.Items.Count; index_count++) {
                                // Single quotes are doubled so item text with an apostrophe still
                                // forms a valid DataTable.Select filter.
                                odr = ods_MenuPermission.Tables[0].Select("MENU_ITEM_NAME='" + menuStrip2.Items[index_count].Text.Replace("'", "''") + "'");
                                if (odr.Length == 0 && menuStrip2.Items[index_count].Text != "Configure Menu"
                                    && menuStrip2.Items[index_count].Text != "Complete"
                                    && menuStrip2.Items[index_count].Text != "Close") {
                                    for (int iTablCount = 0; iTablCount < ods_MenuPermission.Tables[1].Rows.Count; iTablCount++) {
                                        // Each item missing from the template gets one statement
                                        // per MENU_ID. IF NOT EXISTS keeps a repeat run from
                                        // adding duplicates, and VISIBLE 0 keeps new items hidden.
                                        // For example, a missing item at position 7 with two
                                        // MENU_IDs yields two inserts with values 0,7,7.
                                        sQry = "IF NOT EXISTS(SELECT 1 FROM MENU_ITEM_DETAILS WHERE MENU_ID="
                                            + ods_MenuPermission.Tables[1].Rows[iTablCount]["MENU_ID"].ToString()
                                            + " AND MENU_ITEM_NAME= N'" + oTools.CompileSQL(menuStrip2.Items[index_count].Text)
                                            + "')  INSERT INTO MENU_ITEM_DETAILS(MENU_ID,MENU_ITEM_NAME,VISIBLE,SL_NO,MENU_ORDER) VALUES ("
                                            + ods_MenuPermission.Tables[1].Rows[iTablCount]["MENU_ID"].ToString() + ", N'"
                                            + oTools.CompileSQL(menuStrip2.Items[index_count].Text) + "',0," + index_count + ","
                                            + index_count + ")";
                                        aQry.Add(sQry);
                                    }
                                }
                            }

                            if (aQry.Count > 0) {

                                // All statements go to ExecuteSQL in one call; sOutPut has one
                                // slot per statement.
                                string[] sOutPut = new string[aQry.Count];
                                osQuery = new string[aQry.Count];
                                aQry.CopyTo(osQuery);
                                iResult = oTools.ExecuteSQL(oTools.Native, osQuery, ref sOutPut, ref sErrorMsg);
                            }
                        }
                    }

                    // The rebuilt strip is placed in pnlParent and docked at the top; Flow layout
                    // wraps items onto further lines when they do not fit.
                    pnlParent.Controls.Add(menuStrip2);
                    pnlParent.Dock = DockStyle.Fill;
                    menuStrip2.Dock = DockStyle.Top;
                    menuStrip2.LayoutStyle = ToolStripLayoutStyle.Flow;
                }

            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "WSPreViewConfigure", this.Name, "Workflow");
                } catch {}
            }
        }

        /// <summary>
        /// Handler for the Tools check-out refresh event. It calls ChangeCheckOutStatus
        /// synchronously on the raising thread through a ChangeCheckOutIcon delegate; any error is
        /// shown and logged.
        /// </summary>
        private void ChangeCheckOut(DataTable oDtDocuments) {
            try {
                ChangeCheckOutIcon oDelegate = new ChangeCheckOutIcon(ChangeCheckOutStatus);
                oDelegate.Invoke(oDtDocuments);
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ChangeCheckOutStatus", this.Name, "DocumentWorkspace");
                } catch {}
            }
        }

        /// <summary>
        /// Applies check-out changes row by row. When called off the UI thread, it re-invokes
        /// itself through Control.Invoke, which blocks the caller until the UI thread finishes, and
        /// then returns.
        /// </summary>
        private void ChangeCheckOutStatus(DataTable oDtDocuments) {


            int iDocCount = -1;
            int oDocId = -1;
            string sDocType = string.Empty;
            try {
                if (this.InvokeRequired) {
                    ChangeCheckOutIcon oDelegate = new ChangeCheckOutIcon(ChangeCheckOutStatus);
                    this.Invoke(oDelegate, new object[] { oDtDocuments });
                    return;
                }

                // A null or empty table changes nothing.
                if (null != oDtDocuments && oDtDocuments.Rows.Count > 0) {
                    iDocCount = oDtDocuments.Rows.Count;
                    for (int i = 0; i < iDocCount; i++) {
                        // TryParse sets oDocId to 0 when IDOC_ID is missing or not numeric, and
                        // that 0 is still passed on. For example, rows 15 and 22 lead to calls
                        // with 15 and then 22.
                        int.TryParse(oDtDocuments.Rows[i]["IDOC_ID"].ToString(), out oDocId);
                        // sDocType is passed by reference and shared across iterations, so a value
                        // set for one row is what the next call receives.
                        EnableDisableCheckOutCheckIn(oDocId, ref sDocType);
                    }
                }
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "ChangeCheckOutStatus", this.Name, "DocumentWorkspace");
                } catch {}
            }
        }

        /// <summary>
        /// In tasks or documents workspace preview caption changs accordingly
        /// </summary>
        /// <param name="sObjType"></param>
        private void GetObjectName(string sObjType) {
            switch (sObjType) {
                case "DOC":
                    lblObjName.Text = MsgManager.GetCaptions("M_8106") + " : " + sRefNo;
                    break;
                case "TSK":
                    // The task caption is joined to sRefNo with no separator.
                    lblObjName.Text = MsgManager.GetCaptions("M_8251") + sRefNo;
                    break;
                case "DCR":
                    lblObjName.Text = MsgManager.GetCaptions("M_207") + " : " + sRefNo;
                    break;
                case "DCN":
                    lblObjName.Text = MsgManager.GetCaptions("M_210") + " : " + sRefNo;
                    break;
                case "PRT":
                    // Parts and BOMs share the M_8161 caption and the " :" separator.
                    lblObjName.Text = MsgManager.GetCaptions("M_8161") + " :" + sRefNo;
                    break;
                case "BOM":
                    lblObjName.Text = MsgManager.GetCaptions("M_8161") + " :" + sRefNo;
                    break;
                default:
                    lblObjName.Text = "Un known object type";
                    break;
            }

        }
        /// <summary>
        /// To fill the image list
        /// </summary>
        private void FillImageList() {
            try {
                // SetKeyName needs images at indexes 0–2 to exist already in imgAttach.
                imgAttach.Images.SetKeyName(0, "Message");
                imgAttach.Images.SetKeyName(1, "Attach");
                imgAttach.Images.SetKeyName(2, "COUT");
                // Icon i goes to slot i + 3, with its image from element [0,i,2] and its key from
                // [0,i,1] of objIconArray; for example, i = 0 fills slot 3. The loop is bounded by
                // the list count, so the array must have at least that many entries in its second
                // dimension.
                for (int i = 0, j = 3; i < oTools.objAListIcon.Count; i++, j++) {
                    imgAttach.Images.Add(((Icon)((object[,,])oTools.objIconArray)[0, i, 2]));
                    imgAttach.Images.SetKeyName(j, ((object[,,])oTools.objIconArray)[0, i, 1].ToString());
                }
            } catch {

            }
        }
        #endregion
    }
}
