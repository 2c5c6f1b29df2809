namespace Workflow
{
    partial class frmSendObject
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.Ribbon.RibbonControl rcMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpSend;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpWorkfow;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpAttachmentDetails;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpLogDetails;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgResponse;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgNextStage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgConfigure;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgAdvOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDetails;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgWFOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTracking;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgAttachments;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgLog;
        private DevExpress.XtraBars.BarButtonItem bbiResponseOK;
        private DevExpress.XtraBars.BarButtonItem bbiResponseRejected;
        private DevExpress.XtraBars.BarButtonItem bbiResponseMoreInfo;
        private DevExpress.XtraBars.BarEditItem bbiNextStage;
        private DevExpress.XtraBars.BarButtonItem bbiUpdateSeq;
        private DevExpress.XtraBars.BarButtonItem bbiHold;
        private DevExpress.XtraBars.BarButtonItem bbiRecall;
        private DevExpress.XtraBars.BarButtonItem bbiActivateDeactivate;
        private DevExpress.XtraBars.BarButtonItem bbiFinalRelease;
        private DevExpress.XtraBars.BarButtonItem bbiTransmittalRelease;
        private DevExpress.XtraBars.BarSubItem bsiProgress;
        private DevExpress.XtraBars.BarButtonItem bbiBlockCompletion;
        private DevExpress.XtraBars.BarButtonItem bbiBlockmyPrgs;
        private DevExpress.XtraBars.BarButtonItem bbiBlockActiveStages;
        private DevExpress.XtraBars.BarButtonItem bbiClose;
        private DevExpress.XtraBars.BarButtonItem bbiComplete;
        private DevExpress.XtraBars.BarEditItem biAlertDate;
        private DevExpress.XtraBars.BarEditItem biDueDate;
        private DevExpress.XtraBars.BarEditItem beiSendRule;
        private DevExpress.XtraBars.BarButtonItem bbiConfigureMail;
        private DevExpress.XtraBars.BarButtonItem bbiOulookMail;
        private DevExpress.XtraBars.BarCheckItem bbcYes;
        private DevExpress.XtraBars.BarCheckItem bbcNo;
        private DevExpress.XtraBars.BarButtonItem bbiCheckList;
        private DevExpress.XtraBars.BarButtonItem bbiAttachItem;
        private DevExpress.XtraBars.BarButtonItem bbiAttachDoc;
        private DevExpress.XtraBars.BarButtonItem bbiLinkDocument;
        private DevExpress.XtraBars.BarButtonItem bbiReferDocument;
        private DevExpress.XtraBars.BarSubItem bsiReferredDocument;
        private DevExpress.XtraBars.BarButtonItem bbiAttExistingReferredDocument;
        private DevExpress.XtraBars.BarButtonItem bbiAttNewReferredDocument;
        private DevExpress.XtraBars.BarButtonItem bbiAddAttachment;
        private DevExpress.XtraBars.BarButtonItem bbiAddClientComments;
        private DevExpress.XtraBars.BarButtonItem bbiAddComments;
        private DevExpress.XtraBars.BarButtonItem bbiAddMAsrkups;
        private DevExpress.XtraBars.BarButtonItem bbiAddspecter;
        private DevExpress.XtraBars.BarButtonItem bbiAddSquardCheckComments;
        private DevExpress.XtraBars.BarButtonItem bbiDocumentDtls;
        private DevExpress.XtraBars.BarButtonItem bbiTaskDtls;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarCheckItem rbcProgress;
        private DevExpress.XtraBars.BarCheckItem rbcNextStageOption;
        private DevExpress.XtraBars.BarCheckItem rbcClose;
        private DevExpress.XtraBars.BarCheckItem rbcComplete;
        private DevExpress.XtraBars.BarCheckItem rbcConfigmail;
        private DevExpress.XtraBars.BarEditItem barEditStageLegends;
        private DevExpress.XtraBars.BarEditItem barEditViewStageUser;
        private DevExpress.XtraBars.BarEditItem bbiZoom;
        private DevExpress.XtraBars.BarButtonItem btnTimeLog;
        private DevExpress.XtraBars.BarButtonItem bbiAttachment;
        private DevExpress.XtraBars.BarButtonItem bbiComments;
        private DevExpress.XtraBars.BarButtonItem bbiMarkups;
        private DevExpress.XtraBars.BarButtonItem bbiClientComments;
        private DevExpress.XtraBars.BarButtonItem bbiSpecter;
        private DevExpress.XtraBars.BarButtonItem bbiSquadCheck;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlAttachment;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlComments;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlMarkups;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlClientComments;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlSpecter;
        private DevExpress.XtraBars.BarButtonItem bbiAttDtlSquadCheckComments;
        private DevExpress.XtraBars.BarButtonItem bbiView;
        private DevExpress.XtraBars.BarButtonItem bbiShowDetails;
        private DevExpress.XtraBars.BarButtonItem bbiCheckin;
        private DevExpress.XtraBars.BarButtonItem bbiCheckout;
        private DevExpress.XtraBars.BarButtonItem bbiCopyOut;
        private DevExpress.XtraBars.BarButtonItem bbiReplace;
        private DevExpress.XtraBars.BarEditItem beiViewLog;
        private DevExpress.XtraBars.BarSubItem bbiViews;
        private DevExpress.XtraBars.BarButtonItem tsDefaultView;
        private DevExpress.XtraBars.BarButtonItem tsmChooseColumns;
        private DevExpress.XtraBars.BarButtonItem bbiSaveViews;
        private DevExpress.XtraBars.BarButtonItem bbiExportToExcel;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rbtnNextStage;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit riAlertDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit riDueDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox riSendRule;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiViewStageLegends;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiViewStageUser;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar rpiZoom;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup rpiViewLogs;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riicIcons;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiChk_State;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.SplitContainer spcMessage;
        private System.Windows.Forms.Label lblCurrentStage;
        private System.Windows.Forms.LinkLabel lnklblNextStage;
        private System.Windows.Forms.Label lblNextStage;
        private System.Windows.Forms.TextBox txtNextStagecontainer;
        private DevExpress.XtraEditors.DropDownButton DropDwnNextStages;
        private DevExpress.XtraBars.PopupControlContainer popupCntrNextStages;
        private DevExpress.XtraGrid.GridControl grdNextStageOpions;
        private DevExpress.XtraGrid.Views.Grid.GridView gvNExtstages;
        private DevExpress.XtraGrid.Columns.GridColumn gcChkState;
        private DevExpress.XtraGrid.Columns.GridColumn gcStageName;
        private System.Windows.Forms.ComboBox cboUnGuidedWFStage;
        private System.Windows.Forms.LinkLabel lklChoosefrmWF;
        private System.Windows.Forms.LinkLabel lklMultiStageResource;
        private System.Windows.Forms.LinkLabel lklReset;
        private System.Windows.Forms.Button btnToUser;
        private CustomizedControls.WRichTextBox txtToUser;
        private System.Windows.Forms.Button btnCcUser;
        private CustomizedControls.WRichTextBox txtCcUser;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.RichTextBox txtSubject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpPlannedFDate;
        private System.Windows.Forms.ComboBox cboResponseCode;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnBypas;
        private System.Windows.Forms.Label lblAttached;
        private System.Windows.Forms.Label lblAttObject;
        private DevExpress.XtraGrid.GridControl grdAttachMents;
        private DevExpress.XtraGrid.Views.Grid.GridView gvAttachments;
        private DevExpress.XtraGrid.Columns.GridColumn gcFileIcon;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescription;
        private System.Windows.Forms.Panel nbpAttachLinkRefer;
        private WrenchEditorControl.LAMBEditor lambEditor;
        private System.Windows.Forms.ContextMenuStrip cmnuRemoveAttachments;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoveAttachments;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.ImageList imgImages32;
        private System.Windows.Forms.ImageList imlFileIcons;
        private DevExpress.Utils.ToolTipTitleItem ttTitleItem;
        private DevExpress.Utils.ToolTipItem ttTooltip;
        private Lassalle.Flow.AddFlow afWorkFlow;

        /// <summary>
        /// Send screen of the workflow: send, approve, reject, forward, bypass, recall and hold
        /// the object, with its attachments, routing history and diagram.
        /// </summary>
        public frmSendObject(ref Shared.Tools roTools)
        {
            oTools = roTools;
            InitializeComponent();
            sViewCache = System.IO.Path.Combine(oTools.ApplicationPath + @"\", @"sendUIViewCache.xml");
        }

        /// <summary>
        /// Creates the ribbon, the send panel and the attachment grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rcMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.rpSend = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpWorkfow = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpAttachmentDetails = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpLogDetails = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgResponse = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgNextStage = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgOptions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgConfigure = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgAdvOptions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgDetails = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgWFOptions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgTracking = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgAttachments = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgLog = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.bbiResponseOK = new DevExpress.XtraBars.BarButtonItem();
            this.bbiResponseRejected = new DevExpress.XtraBars.BarButtonItem();
            this.bbiResponseMoreInfo = new DevExpress.XtraBars.BarButtonItem();
            this.bbiNextStage = new DevExpress.XtraBars.BarEditItem();
            this.bbiUpdateSeq = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHold = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRecall = new DevExpress.XtraBars.BarButtonItem();
            this.bbiActivateDeactivate = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFinalRelease = new DevExpress.XtraBars.BarButtonItem();
            this.bbiTransmittalRelease = new DevExpress.XtraBars.BarButtonItem();
            this.bsiProgress = new DevExpress.XtraBars.BarSubItem();
            this.bbiBlockCompletion = new DevExpress.XtraBars.BarButtonItem();
            this.bbiBlockmyPrgs = new DevExpress.XtraBars.BarButtonItem();
            this.bbiBlockActiveStages = new DevExpress.XtraBars.BarButtonItem();
            this.bbiClose = new DevExpress.XtraBars.BarButtonItem();
            this.bbiComplete = new DevExpress.XtraBars.BarButtonItem();
            this.biAlertDate = new DevExpress.XtraBars.BarEditItem();
            this.biDueDate = new DevExpress.XtraBars.BarEditItem();
            this.beiSendRule = new DevExpress.XtraBars.BarEditItem();
            this.bbiConfigureMail = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOulookMail = new DevExpress.XtraBars.BarButtonItem();
            this.bbcYes = new DevExpress.XtraBars.BarCheckItem();
            this.bbcNo = new DevExpress.XtraBars.BarCheckItem();
            this.bbiCheckList = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttachItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttachDoc = new DevExpress.XtraBars.BarButtonItem();
            this.bbiLinkDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bbiReferDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bsiReferredDocument = new DevExpress.XtraBars.BarSubItem();
            this.bbiAttExistingReferredDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttNewReferredDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddAttachment = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddClientComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddMAsrkups = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddspecter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddSquardCheckComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDocumentDtls = new DevExpress.XtraBars.BarButtonItem();
            this.bbiTaskDtls = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.rbcProgress = new DevExpress.XtraBars.BarCheckItem();
            this.rbcNextStageOption = new DevExpress.XtraBars.BarCheckItem();
            this.rbcClose = new DevExpress.XtraBars.BarCheckItem();
            this.rbcComplete = new DevExpress.XtraBars.BarCheckItem();
            this.rbcConfigmail = new DevExpress.XtraBars.BarCheckItem();
            this.barEditStageLegends = new DevExpress.XtraBars.BarEditItem();
            this.barEditViewStageUser = new DevExpress.XtraBars.BarEditItem();
            this.bbiZoom = new DevExpress.XtraBars.BarEditItem();
            this.btnTimeLog = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttachment = new DevExpress.XtraBars.BarButtonItem();
            this.bbiComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMarkups = new DevExpress.XtraBars.BarButtonItem();
            this.bbiClientComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSpecter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSquadCheck = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlAttachment = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlMarkups = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlClientComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlSpecter = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttDtlSquadCheckComments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiView = new DevExpress.XtraBars.BarButtonItem();
            this.bbiShowDetails = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCheckin = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCheckout = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCopyOut = new DevExpress.XtraBars.BarButtonItem();
            this.bbiReplace = new DevExpress.XtraBars.BarButtonItem();
            this.beiViewLog = new DevExpress.XtraBars.BarEditItem();
            this.bbiViews = new DevExpress.XtraBars.BarSubItem();
            this.tsDefaultView = new DevExpress.XtraBars.BarButtonItem();
            this.tsmChooseColumns = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSaveViews = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportToExcel = new DevExpress.XtraBars.BarButtonItem();
            this.rbtnNextStage = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.riAlertDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.riDueDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.riSendRule = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.rpiViewStageLegends = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.rpiViewStageUser = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.rpiZoom = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.rpiViewLogs = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.riicIcons = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.rpiChk_State = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.spcMessage = new System.Windows.Forms.SplitContainer();
            this.lblCurrentStage = new System.Windows.Forms.Label();
            this.lnklblNextStage = new System.Windows.Forms.LinkLabel();
            this.lblNextStage = new System.Windows.Forms.Label();
            this.txtNextStagecontainer = new System.Windows.Forms.TextBox();
            this.DropDwnNextStages = new DevExpress.XtraEditors.DropDownButton();
            this.popupCntrNextStages = new DevExpress.XtraBars.PopupControlContainer();
            this.grdNextStageOpions = new DevExpress.XtraGrid.GridControl();
            this.gvNExtstages = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcChkState = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStageName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cboUnGuidedWFStage = new System.Windows.Forms.ComboBox();
            this.lklChoosefrmWF = new System.Windows.Forms.LinkLabel();
            this.lklMultiStageResource = new System.Windows.Forms.LinkLabel();
            this.lklReset = new System.Windows.Forms.LinkLabel();
            this.btnToUser = new System.Windows.Forms.Button();
            this.txtToUser = new CustomizedControls.WRichTextBox();
            this.btnCcUser = new System.Windows.Forms.Button();
            this.txtCcUser = new CustomizedControls.WRichTextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpPlannedFDate = new System.Windows.Forms.DateTimePicker();
            this.cboResponseCode = new System.Windows.Forms.ComboBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnBypas = new System.Windows.Forms.Button();
            this.lblAttached = new System.Windows.Forms.Label();
            this.lblAttObject = new System.Windows.Forms.Label();
            this.grdAttachMents = new DevExpress.XtraGrid.GridControl();
            this.gvAttachments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcFileIcon = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.nbpAttachLinkRefer = new System.Windows.Forms.Panel();
            this.lambEditor = new WrenchEditorControl.LAMBEditor();
            this.cmnuRemoveAttachments = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRemoveAttachments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.imgImages32 = new System.Windows.Forms.ImageList(this.components);
            this.imlFileIcons = new System.Windows.Forms.ImageList(this.components);
            this.ttTitleItem = new DevExpress.Utils.ToolTipTitleItem();
            this.ttTooltip = new DevExpress.Utils.ToolTipItem();
            ((System.ComponentModel.ISupportInitialize)(this.rcMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNextStageOpions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvNExtstages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAttachMents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvAttachments)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.spcMessage.Panel1.SuspendLayout();
            this.spcMessage.Panel2.SuspendLayout();
            this.spcMessage.SuspendLayout();
            this.cmnuRemoveAttachments.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgImages32
            // 
            this.imgImages32.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgImages32.ImageSize = new System.Drawing.Size(32, 32);
            this.imgImages32.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imlFileIcons
            // 
            this.imlFileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imlFileIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imlFileIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // rcMain
            // 
            this.rcMain.LargeImages = this.imgImages32;
            this.rcMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.bbiResponseOK,
                this.bbiResponseRejected,
                this.bbiResponseMoreInfo,
                this.bbiNextStage,
                this.bbiUpdateSeq,
                this.bbiHold,
                this.bbiRecall,
                this.bbiActivateDeactivate,
                this.bbiFinalRelease,
                this.bbiTransmittalRelease,
                this.bsiProgress,
                this.bbiBlockCompletion,
                this.bbiBlockmyPrgs,
                this.bbiBlockActiveStages,
                this.bbiClose,
                this.bbiComplete,
                this.biAlertDate,
                this.biDueDate,
                this.beiSendRule,
                this.bbiConfigureMail,
                this.bbiOulookMail,
                this.bbcYes,
                this.bbcNo,
                this.bbiCheckList,
                this.bbiAttachItem,
                this.bbiAttachDoc,
                this.bbiLinkDocument,
                this.bbiReferDocument,
                this.bsiReferredDocument,
                this.bbiAttExistingReferredDocument,
                this.bbiAttNewReferredDocument,
                this.bbiAddAttachment,
                this.bbiAddClientComments,
                this.bbiAddComments,
                this.bbiAddMAsrkups,
                this.bbiAddspecter,
                this.bbiAddSquardCheckComments,
                this.bbiDocumentDtls,
                this.bbiTaskDtls,
                this.barSubItem1,
                this.barStaticItem1,
                this.rbcProgress,
                this.rbcNextStageOption,
                this.rbcClose,
                this.rbcComplete,
                this.rbcConfigmail,
                this.barEditStageLegends,
                this.barEditViewStageUser,
                this.bbiZoom,
                this.btnTimeLog,
                this.bbiAttachment,
                this.bbiComments,
                this.bbiMarkups,
                this.bbiClientComments,
                this.bbiSpecter,
                this.bbiSquadCheck,
                this.bbiAttDtlAttachment,
                this.bbiAttDtlComments,
                this.bbiAttDtlMarkups,
                this.bbiAttDtlClientComments,
                this.bbiAttDtlSpecter,
                this.bbiAttDtlSquadCheckComments,
                this.bbiView,
                this.bbiShowDetails,
                this.bbiCheckin,
                this.bbiCheckout,
                this.bbiCopyOut,
                this.bbiReplace,
                this.beiViewLog,
                this.bbiViews,
                this.tsDefaultView,
                this.tsmChooseColumns,
                this.bbiSaveViews,
                this.bbiExportToExcel});
            this.rcMain.MaxItemId = 75;
            this.rcMain.Name = "rcMain";
            this.rcMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
                this.rpSend,
                this.rpWorkfow,
                this.rpAttachmentDetails,
                this.rpLogDetails});
            this.rcMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.rcMain.Toolbar.ItemLinks.Add(this.barStaticItem1);
            this.rcMain.Toolbar.ItemLinks.Add(this.barSubItem1);
            this.rcMain.SelectedPageChanged += new System.EventHandler(this.rcMain_SelectedPageChanged);
            // 
            // rpSend
            // 
            this.rpSend.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
                this.rpgResponse,
                this.rpgNextStage,
                this.rpgOptions,
                this.rpgConfigure,
                this.rpgAdvOptions,
                this.rpgDetails});
            this.rpSend.Name = "rpSend";
            this.rpSend.Text = "Send";
            // 
            // rpWorkfow
            // 
            this.rpWorkfow.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
                this.rpgWFOptions,
                this.rpgTracking});
            this.rpWorkfow.Name = "rpWorkfow";
            this.rpWorkfow.Text = "Workflow";
            // 
            // rpAttachmentDetails
            // 
            this.rpAttachmentDetails.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
                this.rpgAttachments});
            this.rpAttachmentDetails.Name = "rpAttachmentDetails";
            this.rpAttachmentDetails.Text = "Attachments";
            // 
            // rpLogDetails
            // 
            this.rpLogDetails.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
                this.rpgLog});
            this.rpLogDetails.Name = "rpLogDetails";
            this.rpLogDetails.Text = "Log";
            // 
            // rpgResponse
            // 
            this.rpgResponse.ItemLinks.Add(this.bbiResponseOK);
            this.rpgResponse.ItemLinks.Add(this.bbiResponseRejected);
            this.rpgResponse.ItemLinks.Add(this.bbiResponseMoreInfo);
            this.rpgResponse.Name = "rpgResponse";
            this.rpgResponse.Text = "Response";
            // 
            // rpgNextStage
            // 
            this.rpgNextStage.ItemLinks.Add(this.bbiNextStage);
            this.rpgNextStage.ItemLinks.Add(this.bbiUpdateSeq);
            this.rpgNextStage.Name = "rpgNextStage";
            this.rpgNextStage.Text = "Next stage";
            this.rpgNextStage.CaptionButtonClick += new DevExpress.XtraBars.Ribbon.RibbonPageGroupEventHandler(this.rpgNextStage_CaptionButtonClick);
            // 
            // rpgOptions
            // 
            this.rpgOptions.ItemLinks.Add(this.bbiHold);
            this.rpgOptions.ItemLinks.Add(this.bbiRecall);
            this.rpgOptions.ItemLinks.Add(this.bbiActivateDeactivate);
            this.rpgOptions.ItemLinks.Add(this.bbiFinalRelease);
            this.rpgOptions.ItemLinks.Add(this.bbiTransmittalRelease);
            this.rpgOptions.ItemLinks.Add(this.bsiProgress);
            this.rpgOptions.ItemLinks.Add(this.bbiClose);
            this.rpgOptions.ItemLinks.Add(this.bbiComplete);
            this.rpgOptions.ItemLinks.Add(this.biAlertDate);
            this.rpgOptions.ItemLinks.Add(this.biDueDate);
            this.rpgOptions.ItemLinks.Add(this.beiSendRule);
            this.rpgOptions.Name = "rpgOptions";
            this.rpgOptions.Text = "Options";
            // 
            // rpgConfigure
            // 
            this.rpgConfigure.ItemLinks.Add(this.bbiConfigureMail);
            this.rpgConfigure.ItemLinks.Add(this.bbiOulookMail);
            this.rpgConfigure.ItemLinks.Add(this.bbcYes);
            this.rpgConfigure.ItemLinks.Add(this.bbcNo);
            this.rpgConfigure.ItemLinks.Add(this.bbiCheckList);
            this.rpgConfigure.Name = "rpgConfigure";
            this.rpgConfigure.Text = "Configure";
            // 
            // rpgAdvOptions
            // 
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAttachItem);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAttachDoc);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiLinkDocument);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiReferDocument);
            this.rpgAdvOptions.ItemLinks.Add(this.bsiReferredDocument);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddAttachment);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddClientComments);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddComments);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddMAsrkups);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddspecter);
            this.rpgAdvOptions.ItemLinks.Add(this.bbiAddSquardCheckComments);
            this.rpgAdvOptions.Name = "rpgAdvOptions";
            this.rpgAdvOptions.Text = "Attach";
            // 
            // rpgDetails
            // 
            this.rpgDetails.ItemLinks.Add(this.bbiDocumentDtls);
            this.rpgDetails.ItemLinks.Add(this.bbiTaskDtls);
            this.rpgDetails.Name = "rpgDetails";
            this.rpgDetails.Text = "Details";
            // 
            // rpgWFOptions
            // 
            this.rpgWFOptions.ItemLinks.Add(this.barEditStageLegends);
            this.rpgWFOptions.ItemLinks.Add(this.barEditViewStageUser);
            this.rpgWFOptions.ItemLinks.Add(this.bbiZoom);
            this.rpgWFOptions.ItemLinks.Add(this.bbiRecall);
            this.rpgWFOptions.Name = "rpgWFOptions";
            this.rpgWFOptions.Text = "View";
            // 
            // rpgTracking
            // 
            this.rpgTracking.ItemLinks.Add(this.btnTimeLog);
            this.rpgTracking.Name = "rpgTracking";
            this.rpgTracking.Text = "Tracking";
            // 
            // rpgAttachments
            // 
            this.rpgAttachments.ItemLinks.Add(this.bbiAttachment);
            this.rpgAttachments.ItemLinks.Add(this.bbiComments);
            this.rpgAttachments.ItemLinks.Add(this.bbiMarkups);
            this.rpgAttachments.ItemLinks.Add(this.bbiClientComments);
            this.rpgAttachments.ItemLinks.Add(this.bbiSpecter);
            this.rpgAttachments.ItemLinks.Add(this.bbiSquadCheck);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlAttachment);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlComments);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlMarkups);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlClientComments);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlSpecter);
            this.rpgAttachments.ItemLinks.Add(this.bbiAttDtlSquadCheckComments);
            this.rpgAttachments.ItemLinks.Add(this.bbiView);
            this.rpgAttachments.ItemLinks.Add(this.bbiShowDetails);
            this.rpgAttachments.ItemLinks.Add(this.bbiCheckin);
            this.rpgAttachments.ItemLinks.Add(this.bbiCheckout);
            this.rpgAttachments.ItemLinks.Add(this.bbiCopyOut);
            this.rpgAttachments.ItemLinks.Add(this.bbiReplace);
            this.rpgAttachments.Name = "rpgAttachments";
            this.rpgAttachments.Text = "Attachments";
            // 
            // rpgLog
            // 
            this.rpgLog.ItemLinks.Add(this.beiViewLog);
            this.rpgLog.ItemLinks.Add(this.bbiViews);
            this.rpgLog.ItemLinks.Add(this.bbiSaveViews);
            this.rpgLog.ItemLinks.Add(this.bbiExportToExcel);
            this.rpgLog.Name = "rpgLog";
            this.rpgLog.Text = "Log";
            // 
            // bbiResponseOK
            // 
            this.bbiResponseOK.Caption = "OK";
            this.bbiResponseOK.Id = 1;
            this.bbiResponseOK.Name = "bbiResponseOK";
            this.bbiResponseOK.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiResponseOK.GroupIndex = 1;
            this.bbiResponseOK.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiResponseOK_ItemClick);
            // 
            // bbiResponseRejected
            // 
            this.bbiResponseRejected.Caption = "Rejected";
            this.bbiResponseRejected.Id = 2;
            this.bbiResponseRejected.Name = "bbiResponseRejected";
            this.bbiResponseRejected.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiResponseRejected.GroupIndex = 1;
            this.bbiResponseRejected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiResponseRejected_ItemClick);
            // 
            // bbiResponseMoreInfo
            // 
            this.bbiResponseMoreInfo.Caption = "More info";
            this.bbiResponseMoreInfo.Id = 3;
            this.bbiResponseMoreInfo.Name = "bbiResponseMoreInfo";
            this.bbiResponseMoreInfo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiResponseMoreInfo.GroupIndex = 1;
            this.bbiResponseMoreInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiResponseMoreInfo_ItemClick);
            // 
            // bbiNextStage
            // 
            this.bbiNextStage.Caption = "Next stage";
            this.bbiNextStage.Id = 4;
            this.bbiNextStage.Edit = this.rbtnNextStage;
            this.bbiNextStage.Width = 120;
            this.bbiNextStage.Name = "bbiNextStage";
            // 
            // bbiUpdateSeq
            // 
            this.bbiUpdateSeq.Caption = "Forward options";
            this.bbiUpdateSeq.Id = 5;
            this.bbiUpdateSeq.Name = "bbiUpdateSeq";
            this.bbiUpdateSeq.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUpdateSeq_ItemClick);
            // 
            // bbiHold
            // 
            this.bbiHold.Caption = "Hold";
            this.bbiHold.Id = 6;
            this.bbiHold.Name = "bbiHold";
            this.bbiHold.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHold_ItemClick);
            // 
            // bbiRecall
            // 
            this.bbiRecall.Caption = "Recall";
            this.bbiRecall.Id = 7;
            this.bbiRecall.Name = "bbiRecall";
            this.bbiRecall.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRecall_ItemClick);
            // 
            // bbiActivateDeactivate
            // 
            this.bbiActivateDeactivate.Caption = "Deactivate";
            this.bbiActivateDeactivate.Id = 8;
            this.bbiActivateDeactivate.Name = "bbiActivateDeactivate";
            this.bbiActivateDeactivate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiActivateDeactivate_ItemClick);
            // 
            // bbiFinalRelease
            // 
            this.bbiFinalRelease.Caption = "Final release";
            this.bbiFinalRelease.Id = 9;
            this.bbiFinalRelease.Name = "bbiFinalRelease";
            this.bbiFinalRelease.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFinalRelease_ItemClick);
            // 
            // bbiTransmittalRelease
            // 
            this.bbiTransmittalRelease.Caption = "Transmittal release";
            this.bbiTransmittalRelease.Id = 10;
            this.bbiTransmittalRelease.Name = "bbiTransmittalRelease";
            this.bbiTransmittalRelease.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTransmittalRelease_ItemClick);
            // 
            // bsiProgress
            // 
            this.bsiProgress.Caption = "Progress";
            this.bsiProgress.Id = 11;
            this.bsiProgress.AddItem(this.bbiBlockCompletion);
            this.bsiProgress.AddItem(this.bbiBlockmyPrgs);
            this.bsiProgress.AddItem(this.bbiBlockActiveStages);
            this.bsiProgress.Name = "bsiProgress";
            // 
            // bbiBlockCompletion
            // 
            this.bbiBlockCompletion.Caption = "Block completion";
            this.bbiBlockCompletion.Id = 12;
            this.bbiBlockCompletion.Name = "bbiBlockCompletion";
            // 
            // bbiBlockmyPrgs
            // 
            this.bbiBlockmyPrgs.Caption = "Block my progress";
            this.bbiBlockmyPrgs.Id = 13;
            this.bbiBlockmyPrgs.Name = "bbiBlockmyPrgs";
            // 
            // bbiBlockActiveStages
            // 
            this.bbiBlockActiveStages.Caption = "Block active stages";
            this.bbiBlockActiveStages.Id = 14;
            this.bbiBlockActiveStages.Name = "bbiBlockActiveStages";
            // 
            // bbiClose
            // 
            this.bbiClose.Caption = "Close";
            this.bbiClose.Id = 15;
            this.bbiClose.Name = "bbiClose";
            // 
            // bbiComplete
            // 
            this.bbiComplete.Caption = "Complete";
            this.bbiComplete.Id = 16;
            this.bbiComplete.Name = "bbiComplete";
            // 
            // biAlertDate
            // 
            this.biAlertDate.Caption = "Alert date";
            this.biAlertDate.Id = 17;
            this.biAlertDate.Edit = this.riAlertDate;
            this.biAlertDate.Width = 120;
            this.biAlertDate.Name = "biAlertDate";
            // 
            // biDueDate
            // 
            this.biDueDate.Caption = "Due date";
            this.biDueDate.Id = 18;
            this.biDueDate.Edit = this.riDueDate;
            this.biDueDate.Width = 120;
            this.biDueDate.Name = "biDueDate";
            // 
            // beiSendRule
            // 
            this.beiSendRule.Caption = "Send rule";
            this.beiSendRule.Id = 19;
            this.beiSendRule.Edit = this.riSendRule;
            this.beiSendRule.Width = 120;
            this.beiSendRule.Name = "beiSendRule";
            // 
            // bbiConfigureMail
            // 
            this.bbiConfigureMail.Caption = "Configure mail";
            this.bbiConfigureMail.Id = 20;
            this.bbiConfigureMail.Name = "bbiConfigureMail";
            this.bbiConfigureMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiConfigureMail_ItemClick);
            // 
            // bbiOulookMail
            // 
            this.bbiOulookMail.Caption = "Outlook mail";
            this.bbiOulookMail.Id = 21;
            this.bbiOulookMail.Name = "bbiOulookMail";
            // 
            // bbcYes
            // 
            this.bbcYes.Caption = "Yes";
            this.bbcYes.Id = 22;
            this.bbcYes.Name = "bbcYes";
            this.bbcYes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbcYes_ItemClick);
            // 
            // bbcNo
            // 
            this.bbcNo.Caption = "No";
            this.bbcNo.Id = 23;
            this.bbcNo.Name = "bbcNo";
            this.bbcNo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbcNo_ItemClick);
            // 
            // bbiCheckList
            // 
            this.bbiCheckList.Caption = "Check list";
            this.bbiCheckList.Id = 24;
            this.bbiCheckList.Name = "bbiCheckList";
            this.bbiCheckList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckList_ItemClick);
            // 
            // bbiAttachItem
            // 
            this.bbiAttachItem.Caption = "Attach";
            this.bbiAttachItem.Id = 25;
            this.bbiAttachItem.Name = "bbiAttachItem";
            // 
            // bbiAttachDoc
            // 
            this.bbiAttachDoc.Caption = "Attach document";
            this.bbiAttachDoc.Id = 26;
            this.bbiAttachDoc.Name = "bbiAttachDoc";
            // 
            // bbiLinkDocument
            // 
            this.bbiLinkDocument.Caption = "Link document";
            this.bbiLinkDocument.Id = 27;
            this.bbiLinkDocument.Name = "bbiLinkDocument";
            this.bbiLinkDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiLinkDocument_ItemClick);
            // 
            // bbiReferDocument
            // 
            this.bbiReferDocument.Caption = "Refer document";
            this.bbiReferDocument.Id = 28;
            this.bbiReferDocument.Name = "bbiReferDocument";
            this.bbiReferDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReferDocument_ItemClick);
            // 
            // bsiReferredDocument
            // 
            this.bsiReferredDocument.Caption = "Referred document";
            this.bsiReferredDocument.Id = 29;
            this.bsiReferredDocument.AddItem(this.bbiAttExistingReferredDocument);
            this.bsiReferredDocument.AddItem(this.bbiAttNewReferredDocument);
            this.bsiReferredDocument.Name = "bsiReferredDocument";
            // 
            // bbiAttExistingReferredDocument
            // 
            this.bbiAttExistingReferredDocument.Caption = "Existing document";
            this.bbiAttExistingReferredDocument.Id = 30;
            this.bbiAttExistingReferredDocument.Name = "bbiAttExistingReferredDocument";
            this.bbiAttExistingReferredDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttExistingReferredDocument_ItemClick);
            // 
            // bbiAttNewReferredDocument
            // 
            this.bbiAttNewReferredDocument.Caption = "New document";
            this.bbiAttNewReferredDocument.Id = 31;
            this.bbiAttNewReferredDocument.Name = "bbiAttNewReferredDocument";
            this.bbiAttNewReferredDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttNewReferredDocument_ItemClick);
            // 
            // bbiAddAttachment
            // 
            this.bbiAddAttachment.Caption = "Attachment";
            this.bbiAddAttachment.Id = 32;
            this.bbiAddAttachment.Name = "bbiAddAttachment";
            this.bbiAddAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddAttachment);
            // 
            // bbiAddClientComments
            // 
            this.bbiAddClientComments.Caption = "Client comments";
            this.bbiAddClientComments.Id = 33;
            this.bbiAddClientComments.Name = "bbiAddClientComments";
            this.bbiAddClientComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddClientComments);
            // 
            // bbiAddComments
            // 
            this.bbiAddComments.Caption = "Comments";
            this.bbiAddComments.Id = 34;
            this.bbiAddComments.Name = "bbiAddComments";
            this.bbiAddComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddComments);
            // 
            // bbiAddMAsrkups
            // 
            this.bbiAddMAsrkups.Caption = "Markups";
            this.bbiAddMAsrkups.Id = 35;
            this.bbiAddMAsrkups.Name = "bbiAddMAsrkups";
            this.bbiAddMAsrkups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddMarkup);
            // 
            // bbiAddspecter
            // 
            this.bbiAddspecter.Caption = "Specter";
            this.bbiAddspecter.Id = 36;
            this.bbiAddspecter.Name = "bbiAddspecter";
            this.bbiAddspecter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddSpecter);
            // 
            // bbiAddSquardCheckComments
            // 
            this.bbiAddSquardCheckComments.Caption = "Squad check";
            this.bbiAddSquardCheckComments.Id = 37;
            this.bbiAddSquardCheckComments.Name = "bbiAddSquardCheckComments";
            this.bbiAddSquardCheckComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddSquadcheck);
            // 
            // bbiDocumentDtls
            // 
            this.bbiDocumentDtls.Caption = "Document details";
            this.bbiDocumentDtls.Id = 38;
            this.bbiDocumentDtls.Name = "bbiDocumentDtls";
            this.bbiDocumentDtls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDocumentDtls_ItemClick);
            // 
            // bbiTaskDtls
            // 
            this.bbiTaskDtls.Caption = "Task details";
            this.bbiTaskDtls.Id = 39;
            this.bbiTaskDtls.Name = "bbiTaskDtls";
            this.bbiTaskDtls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTaskDtls_ItemClick);
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "Customize";
            this.barSubItem1.Id = 40;
            this.barSubItem1.AddItem(this.rbcProgress);
            this.barSubItem1.AddItem(this.rbcNextStageOption);
            this.barSubItem1.AddItem(this.rbcClose);
            this.barSubItem1.AddItem(this.rbcComplete);
            this.barSubItem1.AddItem(this.rbcConfigmail);
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "Show in ribbon:";
            this.barStaticItem1.Id = 41;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // rbcProgress
            // 
            this.rbcProgress.Caption = "Progress";
            this.rbcProgress.Id = 42;
            this.rbcProgress.Name = "rbcProgress";
            this.rbcProgress.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CustomizeSendRibbonItems);
            // 
            // rbcNextStageOption
            // 
            this.rbcNextStageOption.Caption = "Forward options";
            this.rbcNextStageOption.Id = 43;
            this.rbcNextStageOption.Name = "rbcNextStageOption";
            this.rbcNextStageOption.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CustomizeSendRibbonItems);
            // 
            // rbcClose
            // 
            this.rbcClose.Caption = "Close";
            this.rbcClose.Id = 44;
            this.rbcClose.Name = "rbcClose";
            this.rbcClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CustomizeSendRibbonItems);
            // 
            // rbcComplete
            // 
            this.rbcComplete.Caption = "Complete";
            this.rbcComplete.Id = 45;
            this.rbcComplete.Name = "rbcComplete";
            this.rbcComplete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CustomizeSendRibbonItems);
            // 
            // rbcConfigmail
            // 
            this.rbcConfigmail.Caption = "Configure mail";
            this.rbcConfigmail.Id = 46;
            this.rbcConfigmail.Name = "rbcConfigmail";
            this.rbcConfigmail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CustomizeSendRibbonItems);
            // 
            // barEditStageLegends
            // 
            this.barEditStageLegends.Caption = "Stage legends";
            this.barEditStageLegends.Id = 47;
            this.barEditStageLegends.Edit = this.rpiViewStageLegends;
            this.barEditStageLegends.Width = 120;
            this.barEditStageLegends.Name = "barEditStageLegends";
            // 
            // barEditViewStageUser
            // 
            this.barEditViewStageUser.Caption = "Stage users";
            this.barEditViewStageUser.Id = 48;
            this.barEditViewStageUser.Edit = this.rpiViewStageUser;
            this.barEditViewStageUser.Width = 120;
            this.barEditViewStageUser.Name = "barEditViewStageUser";
            // 
            // bbiZoom
            // 
            this.bbiZoom.Caption = "Zoom";
            this.bbiZoom.Id = 49;
            this.bbiZoom.Edit = this.rpiZoom;
            this.bbiZoom.Width = 120;
            this.bbiZoom.Name = "bbiZoom";
            // 
            // btnTimeLog
            // 
            this.btnTimeLog.Caption = "Time log";
            this.btnTimeLog.Id = 50;
            this.btnTimeLog.Name = "btnTimeLog";
            this.btnTimeLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnTimeLog_ItemClick);
            // 
            // bbiAttachment
            // 
            this.bbiAttachment.Caption = "Attachments";
            this.bbiAttachment.Id = 51;
            this.bbiAttachment.Name = "bbiAttachment";
            this.bbiAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttachment_ItemClick);
            // 
            // bbiComments
            // 
            this.bbiComments.Caption = "Comments";
            this.bbiComments.Id = 52;
            this.bbiComments.Name = "bbiComments";
            this.bbiComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCommnets_ItemClick);
            // 
            // bbiMarkups
            // 
            this.bbiMarkups.Caption = "Markups";
            this.bbiMarkups.Id = 53;
            this.bbiMarkups.Name = "bbiMarkups";
            this.bbiMarkups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMarkups_ItemClick);
            // 
            // bbiClientComments
            // 
            this.bbiClientComments.Caption = "Client comments";
            this.bbiClientComments.Id = 54;
            this.bbiClientComments.Name = "bbiClientComments";
            this.bbiClientComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiClientComments_ItemClick);
            // 
            // bbiSpecter
            // 
            this.bbiSpecter.Caption = "Specter";
            this.bbiSpecter.Id = 55;
            this.bbiSpecter.Name = "bbiSpecter";
            this.bbiSpecter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSpecter_ItemClick);
            // 
            // bbiSquadCheck
            // 
            this.bbiSquadCheck.Caption = "Squad check";
            this.bbiSquadCheck.Id = 56;
            this.bbiSquadCheck.Name = "bbiSquadCheck";
            this.bbiSquadCheck.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSquadCheck_ItemClick);
            // 
            // bbiAttDtlAttachment
            // 
            this.bbiAttDtlAttachment.Caption = "Attachment";
            this.bbiAttDtlAttachment.Id = 57;
            this.bbiAttDtlAttachment.Name = "bbiAttDtlAttachment";
            this.bbiAttDtlAttachment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlAttachment_ItemClick);
            // 
            // bbiAttDtlComments
            // 
            this.bbiAttDtlComments.Caption = "Comments";
            this.bbiAttDtlComments.Id = 58;
            this.bbiAttDtlComments.Name = "bbiAttDtlComments";
            this.bbiAttDtlComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlComments_ItemClick);
            // 
            // bbiAttDtlMarkups
            // 
            this.bbiAttDtlMarkups.Caption = "Markups";
            this.bbiAttDtlMarkups.Id = 59;
            this.bbiAttDtlMarkups.Name = "bbiAttDtlMarkups";
            this.bbiAttDtlMarkups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlMarkups_ItemClick);
            // 
            // bbiAttDtlClientComments
            // 
            this.bbiAttDtlClientComments.Caption = "Client comments";
            this.bbiAttDtlClientComments.Id = 60;
            this.bbiAttDtlClientComments.Name = "bbiAttDtlClientComments";
            this.bbiAttDtlClientComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlClientComments_ItemClick);
            // 
            // bbiAttDtlSpecter
            // 
            this.bbiAttDtlSpecter.Caption = "Specter";
            this.bbiAttDtlSpecter.Id = 61;
            this.bbiAttDtlSpecter.Name = "bbiAttDtlSpecter";
            this.bbiAttDtlSpecter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlSpecter_ItemClick);
            // 
            // bbiAttDtlSquadCheckComments
            // 
            this.bbiAttDtlSquadCheckComments.Caption = "Squad check comments";
            this.bbiAttDtlSquadCheckComments.Id = 62;
            this.bbiAttDtlSquadCheckComments.Name = "bbiAttDtlSquadCheckComments";
            this.bbiAttDtlSquadCheckComments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttDtlSquadCheckComments_ItemClick);
            // 
            // bbiView
            // 
            this.bbiView.Caption = "View";
            this.bbiView.Id = 63;
            this.bbiView.Name = "bbiView";
            this.bbiView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiView_ItemClick);
            // 
            // bbiShowDetails
            // 
            this.bbiShowDetails.Caption = "Details";
            this.bbiShowDetails.Id = 64;
            this.bbiShowDetails.Name = "bbiShowDetails";
            this.bbiShowDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiShowDetails_ItemClick);
            // 
            // bbiCheckin
            // 
            this.bbiCheckin.Caption = "Check in";
            this.bbiCheckin.Id = 65;
            this.bbiCheckin.Name = "bbiCheckin";
            this.bbiCheckin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckin_ItemClick);
            // 
            // bbiCheckout
            // 
            this.bbiCheckout.Caption = "Check out";
            this.bbiCheckout.Id = 66;
            this.bbiCheckout.Name = "bbiCheckout";
            this.bbiCheckout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckout_ItemClick);
            // 
            // bbiCopyOut
            // 
            this.bbiCopyOut.Caption = "Copy out";
            this.bbiCopyOut.Id = 67;
            this.bbiCopyOut.Name = "bbiCopyOut";
            this.bbiCopyOut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopyOut_ItemClick);
            // 
            // bbiReplace
            // 
            this.bbiReplace.Caption = "Replace";
            this.bbiReplace.Id = 68;
            this.bbiReplace.Name = "bbiReplace";
            this.bbiReplace.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReplace_ItemClick);
            // 
            // beiViewLog
            // 
            this.beiViewLog.Caption = "Log";
            this.beiViewLog.Id = 69;
            this.beiViewLog.Edit = this.rpiViewLogs;
            this.beiViewLog.Width = 120;
            this.beiViewLog.Name = "beiViewLog";
            // 
            // bbiViews
            // 
            this.bbiViews.Caption = "Views";
            this.bbiViews.Id = 70;
            this.bbiViews.AddItem(this.tsDefaultView);
            this.bbiViews.AddItem(this.tsmChooseColumns);
            this.bbiViews.Name = "bbiViews";
            // 
            // tsDefaultView
            // 
            this.tsDefaultView.Caption = "Default view";
            this.tsDefaultView.Id = 71;
            this.tsDefaultView.Name = "tsDefaultView";
            this.tsDefaultView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsDefaultView_ItemClick);
            // 
            // tsmChooseColumns
            // 
            this.tsmChooseColumns.Caption = "Choose columns";
            this.tsmChooseColumns.Id = 72;
            this.tsmChooseColumns.Name = "tsmChooseColumns";
            this.tsmChooseColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsmChooseColumns_ItemClick);
            // 
            // bbiSaveViews
            // 
            this.bbiSaveViews.Caption = "Save view";
            this.bbiSaveViews.Id = 73;
            this.bbiSaveViews.Name = "bbiSaveViews";
            this.bbiSaveViews.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSaveViews_ItemClick);
            // 
            // bbiExportToExcel
            // 
            this.bbiExportToExcel.Caption = "Export to Excel";
            this.bbiExportToExcel.Id = 74;
            this.bbiExportToExcel.Name = "bbiExportToExcel";
            this.bbiExportToExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportToExcel_ItemClick);
            this.bbiHold.SuperTip = new DevExpress.Utils.SuperToolTip();
            this.bbiActivateDeactivate.SuperTip = new DevExpress.Utils.SuperToolTip();
            this.bbiUpdateSeq.SuperTip = new DevExpress.Utils.SuperToolTip();
            this.bbiUpdateSeq.SuperTip.Items.Add(new DevExpress.Utils.ToolTipTitleItem() { Text = "Update sequence" });
            this.bbiHold.Tag = 0;
            this.bbcYes.Checked = true;
            // 
            // rbtnNextStage
            // 
            this.rbtnNextStage.Name = "rbtnNextStage";
            this.rbtnNextStage.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.rbtnNextStage_ButtonClick);
            // 
            // riAlertDate
            // 
            this.riAlertDate.Name = "riAlertDate";
            // 
            // riDueDate
            // 
            this.riDueDate.Name = "riDueDate";
            // 
            // riSendRule
            // 
            this.riSendRule.Items.AddRange(new object[] {
                "Send to all",
                "Send to any",
                "Send in sequence"});
            this.riSendRule.Name = "riSendRule";
            // 
            // rpiViewStageLegends
            // 
            this.rpiViewStageLegends.Name = "rpiViewStageLegends";
            this.rpiViewStageLegends.CheckedChanged += new System.EventHandler(this.rpiViewStageLegends_CheckedChanged);
            // 
            // rpiViewStageUser
            // 
            this.rpiViewStageUser.Name = "rpiViewStageUser";
            this.rpiViewStageUser.CheckedChanged += new System.EventHandler(this.rpiViewStageUser_CheckedChanged);
            // 
            // rpiZoom
            // 
            this.rpiZoom.Name = "rpiZoom";
            this.rpiZoom.Minimum = 25;
            this.rpiZoom.Maximum = 150;
            this.rpiZoom.ValueChanged += new System.EventHandler(this.rpiZoom_ValueChanged);
            // 
            // rpiViewLogs
            // 
            this.rpiViewLogs.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Current"),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "All")});
            this.rpiViewLogs.Name = "rpiViewLogs";
            this.rpiViewLogs.EditValueChanged += new System.EventHandler(this.rpiViewLogs_EditValueChanged);
            this.rpiViewLogs.SelectedIndexChanged += new System.EventHandler(this.rpiViewLogs_SelectedIndexChanged);
            // 
            // riicIcons
            // 
            this.riicIcons.Name = "riicIcons";
            this.riicIcons.SmallImages = this.imlFileIcons;
            // 
            // rpiChk_State
            // 
            this.rpiChk_State.Name = "rpiChk_State";
            this.rpiChk_State.Click += new System.EventHandler(this.rpiChk_State_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.spcMessage);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Name = "pnlMain";
            // 
            // spcMessage
            // 
            this.spcMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcMessage.Name = "spcMessage";
            this.spcMessage.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spcMessage.Panel1.AutoScroll = true;
            this.spcMessage.Panel1.Controls.Add(this.lblCurrentStage);
            this.spcMessage.Panel1.Controls.Add(this.lnklblNextStage);
            this.spcMessage.Panel1.Controls.Add(this.lblNextStage);
            this.spcMessage.Panel1.Controls.Add(this.txtNextStagecontainer);
            this.spcMessage.Panel1.Controls.Add(this.DropDwnNextStages);
            this.spcMessage.Panel1.Controls.Add(this.cboUnGuidedWFStage);
            this.spcMessage.Panel1.Controls.Add(this.lklChoosefrmWF);
            this.spcMessage.Panel1.Controls.Add(this.lklMultiStageResource);
            this.spcMessage.Panel1.Controls.Add(this.lklReset);
            this.spcMessage.Panel1.Controls.Add(this.btnToUser);
            this.spcMessage.Panel1.Controls.Add(this.txtToUser);
            this.spcMessage.Panel1.Controls.Add(this.btnCcUser);
            this.spcMessage.Panel1.Controls.Add(this.txtCcUser);
            this.spcMessage.Panel1.Controls.Add(this.lblSubject);
            this.spcMessage.Panel1.Controls.Add(this.txtSubject);
            this.spcMessage.Panel1.Controls.Add(this.label1);
            this.spcMessage.Panel1.Controls.Add(this.dtpPlannedFDate);
            this.spcMessage.Panel1.Controls.Add(this.cboResponseCode);
            this.spcMessage.Panel1.Controls.Add(this.btnSend);
            this.spcMessage.Panel1.Controls.Add(this.btnBypas);
            this.spcMessage.Panel1.Controls.Add(this.lblAttached);
            this.spcMessage.Panel1.Controls.Add(this.lblAttObject);
            this.spcMessage.Panel1.Controls.Add(this.grdAttachMents);
            this.spcMessage.Panel1.Controls.Add(this.nbpAttachLinkRefer);
            this.spcMessage.Panel2.Controls.Add(this.lambEditor);
            this.spcMessage.Size = new System.Drawing.Size(784, 420);
            this.spcMessage.SplitterDistance = 240;
            // 
            // lblCurrentStage
            // 
            this.lblCurrentStage.AutoSize = true;
            this.lblCurrentStage.Location = new System.Drawing.Point(8, 8);
            this.lblCurrentStage.Name = "lblCurrentStage";
            this.lblCurrentStage.Text = "Current stage: ";
            // 
            // lnklblNextStage
            // 
            this.lnklblNextStage.AutoSize = true;
            this.lnklblNextStage.Location = new System.Drawing.Point(8, 34);
            this.lnklblNextStage.Name = "lnklblNextStage";
            this.lnklblNextStage.Text = "Next stage";
            this.lnklblNextStage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblNextStage_LinkClicked);
            // 
            // lblNextStage
            // 
            this.lblNextStage.AutoSize = true;
            this.lblNextStage.Location = new System.Drawing.Point(8, 34);
            this.lblNextStage.Name = "lblNextStage";
            this.lblNextStage.Text = "Next stage";
            this.lblNextStage.Visible = false;
            this.lblNextStage.Click += new System.EventHandler(this.lblNextStage_Click);
            // 
            // txtNextStagecontainer
            // 
            this.txtNextStagecontainer.Location = new System.Drawing.Point(90, 31);
            this.txtNextStagecontainer.Name = "txtNextStagecontainer";
            this.txtNextStagecontainer.ReadOnly = true;
            this.txtNextStagecontainer.Size = new System.Drawing.Size(380, 21);
            this.txtNextStagecontainer.Tag = "";
            // 
            // DropDwnNextStages
            // 
            this.DropDwnNextStages.DropDownControl = this.popupCntrNextStages;
            this.DropDwnNextStages.Location = new System.Drawing.Point(474, 30);
            this.DropDwnNextStages.Name = "DropDwnNextStages";
            this.DropDwnNextStages.Size = new System.Drawing.Size(24, 22);
            // 
            // popupCntrNextStages
            // 
            this.popupCntrNextStages.Controls.Add(this.grdNextStageOpions);
            this.popupCntrNextStages.Name = "popupCntrNextStages";
            this.popupCntrNextStages.Ribbon = this.rcMain;
            this.popupCntrNextStages.Size = new System.Drawing.Size(408, 160);
            this.popupCntrNextStages.Enter += new System.EventHandler(this.popupCntrNextStages_Enter);
            // 
            // grdNextStageOpions
            // 
            this.grdNextStageOpions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdNextStageOpions.MainView = this.gvNExtstages;
            this.grdNextStageOpions.Name = "grdNextStageOpions";
            this.grdNextStageOpions.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.rpiChk_State});
            this.grdNextStageOpions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvNExtstages});
            // 
            // gvNExtstages
            // 
            this.gvNExtstages.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcChkState,
                this.gcStageName});
            this.gvNExtstages.GridControl = this.grdNextStageOpions;
            this.gvNExtstages.Name = "gvNExtstages";
            this.gvNExtstages.OptionsView.ShowGroupPanel = false;
            // 
            // gcChkState
            // 
            this.gcChkState.Caption = " ";
            this.gcChkState.ColumnEdit = this.rpiChk_State;
            this.gcChkState.FieldName = "CHK_STATE";
            this.gcChkState.Name = "gcChkState";
            this.gcChkState.Visible = true;
            this.gcChkState.VisibleIndex = 0;
            this.gcChkState.Width = 30;
            // 
            // gcStageName
            // 
            this.gcStageName.Caption = "Stage";
            this.gcStageName.FieldName = "STAGE_NAME";
            this.gcStageName.Name = "gcStageName";
            this.gcStageName.OptionsColumn.AllowEdit = false;
            this.gcStageName.Visible = true;
            this.gcStageName.VisibleIndex = 1;
            // 
            // cboUnGuidedWFStage
            // 
            this.cboUnGuidedWFStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnGuidedWFStage.Location = new System.Drawing.Point(90, 31);
            this.cboUnGuidedWFStage.Name = "cboUnGuidedWFStage";
            this.cboUnGuidedWFStage.Size = new System.Drawing.Size(380, 21);
            this.cboUnGuidedWFStage.Visible = false;
            this.cboUnGuidedWFStage.SelectedIndexChanged += new System.EventHandler(this.cboUnGuidedWFStage_SelectedIndexChanged);
            // 
            // lklChoosefrmWF
            // 
            this.lklChoosefrmWF.AutoSize = true;
            this.lklChoosefrmWF.Location = new System.Drawing.Point(510, 34);
            this.lklChoosefrmWF.Name = "lklChoosefrmWF";
            this.lklChoosefrmWF.Text = "Choose from workflow";
            this.lklChoosefrmWF.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklChoosefrmWF_LinkClicked);
            // 
            // lklMultiStageResource
            // 
            this.lklMultiStageResource.AutoSize = true;
            this.lklMultiStageResource.Location = new System.Drawing.Point(510, 62);
            this.lklMultiStageResource.Name = "lklMultiStageResource";
            this.lklMultiStageResource.Text = "Stage resources";
            this.lklMultiStageResource.Visible = false;
            this.lklMultiStageResource.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklMultiStageResource_LinkClicked);
            // 
            // lklReset
            // 
            this.lklReset.AutoSize = true;
            this.lklReset.Location = new System.Drawing.Point(640, 34);
            this.lklReset.Name = "lklReset";
            this.lklReset.Text = "Reset";
            this.lklReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklReset_LinkClicked);
            // 
            // btnToUser
            // 
            this.btnToUser.Location = new System.Drawing.Point(8, 58);
            this.btnToUser.Name = "btnToUser";
            this.btnToUser.Size = new System.Drawing.Size(76, 23);
            this.btnToUser.Text = "To...";
            this.btnToUser.Click += new System.EventHandler(this.btnToUser_Click);
            // 
            // txtToUser
            // 
            this.txtToUser.Location = new System.Drawing.Point(90, 58);
            this.txtToUser.Name = "txtToUser";
            this.txtToUser.Size = new System.Drawing.Size(408, 23);
            this.txtToUser.Click += new System.EventHandler(this.txtToUser_Click);
            this.txtToUser.Enter += new System.EventHandler(this.txtToUser_Enter);
            this.txtToUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToUser_KeyPress);
            this.txtToUser.TextChanged += new System.EventHandler(this.txtToUser_TextChanged);
            // 
            // btnCcUser
            // 
            this.btnCcUser.Location = new System.Drawing.Point(8, 86);
            this.btnCcUser.Name = "btnCcUser";
            this.btnCcUser.Size = new System.Drawing.Size(76, 23);
            this.btnCcUser.Text = "Cc...";
            this.btnCcUser.Click += new System.EventHandler(this.btnCcUser_Click);
            // 
            // txtCcUser
            // 
            this.txtCcUser.Location = new System.Drawing.Point(90, 86);
            this.txtCcUser.Name = "txtCcUser";
            this.txtCcUser.Size = new System.Drawing.Size(408, 23);
            this.txtCcUser.Click += new System.EventHandler(this.txtCcUser_Click);
            this.txtCcUser.Enter += new System.EventHandler(this.txtCcUser_Enter);
            this.txtCcUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCcUser_KeyPress);
            this.txtCcUser.Leave += new System.EventHandler(this.txtCcUser_Leave);
            this.txtCcUser.TextChanged += new System.EventHandler(this.txtCcUser_TextChanged);
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(8, 117);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Text = "Subject";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(90, 114);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(408, 21);
            this.txtSubject.Enter += new System.EventHandler(this.txtSubject_Enter);
            this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(510, 117);
            this.label1.Name = "label1";
            this.label1.Text = "Planned finish";
            // 
            // dtpPlannedFDate
            // 
            this.dtpPlannedFDate.Location = new System.Drawing.Point(600, 114);
            this.dtpPlannedFDate.Name = "dtpPlannedFDate";
            this.dtpPlannedFDate.ShowCheckBox = true;
            this.dtpPlannedFDate.Size = new System.Drawing.Size(170, 21);
            this.dtpPlannedFDate.ValueChanged += new System.EventHandler(this.dtpPlannedFDate_ValueChanged);
            // 
            // cboResponseCode
            // 
            this.cboResponseCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponseCode.Location = new System.Drawing.Point(600, 86);
            this.cboResponseCode.Name = "cboResponseCode";
            this.cboResponseCode.Size = new System.Drawing.Size(170, 21);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(600, 56);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 25);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            this.btnSend.Enter += new System.EventHandler(this.btnSend_Enter);
            // 
            // btnBypas
            // 
            this.btnBypas.Location = new System.Drawing.Point(690, 56);
            this.btnBypas.Name = "btnBypas";
            this.btnBypas.Size = new System.Drawing.Size(80, 25);
            this.btnBypas.Text = "Bypass";
            this.btnBypas.Click += new System.EventHandler(this.btnBypas_Click);
            // 
            // lblAttached
            // 
            this.lblAttached.AutoSize = true;
            this.lblAttached.Location = new System.Drawing.Point(8, 144);
            this.lblAttached.Name = "lblAttached";
            this.lblAttached.Text = "Attached";
            // 
            // lblAttObject
            // 
            this.lblAttObject.AutoSize = true;
            this.lblAttObject.Location = new System.Drawing.Point(8, 162);
            this.lblAttObject.Name = "lblAttObject";
            this.lblAttObject.Text = "";
            this.lblAttObject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblAttObject_MouseDown);
            // 
            // grdAttachMents
            // 
            this.grdAttachMents.ContextMenuStrip = this.cmnuRemoveAttachments;
            this.grdAttachMents.Location = new System.Drawing.Point(90, 141);
            this.grdAttachMents.MainView = this.gvAttachments;
            this.grdAttachMents.Name = "grdAttachMents";
            this.grdAttachMents.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.riicIcons});
            this.grdAttachMents.Size = new System.Drawing.Size(408, 90);
            this.grdAttachMents.ToolTipController = this.toolTipController1;
            this.grdAttachMents.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvAttachments});
            this.grdAttachMents.Click += new System.EventHandler(this.grdAttachMents_Click);
            this.grdAttachMents.DoubleClick += new System.EventHandler(this.grdAttachMents_DoubleClick);
            this.grdAttachMents.Leave += new System.EventHandler(this.grdAttachMents_Leave);
            this.grdAttachMents.MouseHover += new System.EventHandler(this.grdAttachMents_MouseHover);
            // 
            // gvAttachments
            // 
            this.gvAttachments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcFileIcon,
                this.gcDescription});
            this.gvAttachments.GridControl = this.grdAttachMents;
            this.gvAttachments.Name = "gvAttachments";
            this.gvAttachments.OptionsBehavior.Editable = false;
            this.gvAttachments.OptionsView.ShowColumnHeaders = false;
            this.gvAttachments.OptionsView.ShowGroupPanel = false;
            // 
            // gcFileIcon
            // 
            this.gcFileIcon.ColumnEdit = this.riicIcons;
            this.gcFileIcon.FieldName = "FILE_ICONS";
            this.gcFileIcon.Name = "gcFileIcon";
            this.gcFileIcon.Visible = true;
            this.gcFileIcon.VisibleIndex = 0;
            this.gcFileIcon.Width = 24;
            // 
            // gcDescription
            // 
            this.gcDescription.Caption = "Description";
            this.gcDescription.FieldName = "ORIGINAL_F_NAME";
            this.gcDescription.Name = "gcDescription";
            this.gcDescription.Visible = true;
            this.gcDescription.VisibleIndex = 1;
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // cmnuRemoveAttachments
            // 
            this.cmnuRemoveAttachments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsmRemoveAttachments});
            this.cmnuRemoveAttachments.Name = "cmnuRemoveAttachments";
            this.cmnuRemoveAttachments.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuRemoveAttachments_Opening);
            // 
            // tsmRemoveAttachments
            // 
            this.tsmRemoveAttachments.Name = "tsmRemoveAttachments";
            this.tsmRemoveAttachments.Text = "Remove";
            this.tsmRemoveAttachments.Click += new System.EventHandler(this.tsmRemoveAttachments_Click);
            // 
            // nbpAttachLinkRefer
            // 
            this.nbpAttachLinkRefer.Location = new System.Drawing.Point(510, 141);
            this.nbpAttachLinkRefer.Name = "nbpAttachLinkRefer";
            this.nbpAttachLinkRefer.Size = new System.Drawing.Size(260, 90);
            this.nbpAttachLinkRefer.Visible = false;
            // 
            // lambEditor
            // 
            this.lambEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lambEditor.Name = "lambEditor";
            this.lambEditor.Click += new System.EventHandler(this.lambEditor_Click);
            this.lambEditor.Validated += new System.EventHandler(this.lambEditor_Validated);
            // 
            // frmSendObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 600);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.rcMain);
            this.Name = "frmSendObject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSendObject_FormClosing);
            this.Load += new System.EventHandler(this.frmSendObject_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rcMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNextStageOpions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvNExtstages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAttachMents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvAttachments)).EndInit();
            this.cmnuRemoveAttachments.ResumeLayout(false);
            this.spcMessage.Panel1.ResumeLayout(false);
            this.spcMessage.Panel1.PerformLayout();
            this.spcMessage.Panel2.ResumeLayout(false);
            this.spcMessage.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
