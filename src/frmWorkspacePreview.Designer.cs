#region Namespaces

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Lassalle.Flow;
using Nucleus;
using System.Resources;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using System.Data;
using CheckList;
using System.Collections.Generic;
#endregion

namespace Workflow
{
	/// <summary>
	/// Summary description for frmWorkspacePreview.
	/// </summary>
	public partial class frmWorkspacePreview : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer-generated layout; controls suspend layout and begin init first, then resume in
		/// reverse, so property changes apply once without repeated relayout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWorkspacePreview));
			DevExpress.XtraGrid.GridLevelNode gridLevelNodegrdAttachMents = new DevExpress.XtraGrid.GridLevelNode();
			this.gvCardview = new DevExpress.XtraGrid.Views.Card.CardView();
			this.grdAttachMents = new DevExpress.XtraGrid.GridControl();
			this.gvAttachments = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcDocID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcIcons = new DevExpress.XtraGrid.Columns.GridColumn();
			this.riicIcons = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.imlFileIcons = new System.Windows.Forms.ImageList(this.components);
			this.gcLinkType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcRevisionNO = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcCreatedONDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcOrder_BY = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcMainDocNo = new DevExpress.XtraGrid.Columns.GridColumn();
			this.ttcGrdLayout = new DevExpress.Utils.ToolTipController(this.components);
			this.lblWorkflowPreview = new System.Windows.Forms.Label();
			this.lblExpandGridPane = new System.Windows.Forms.Label();
			this.lblRecentChanges = new System.Windows.Forms.Label();
			this.lblShowLegends = new System.Windows.Forms.Label();
			this.lklShowWorkflow = new System.Windows.Forms.LinkLabel();
			this.lblHistory = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.imgAttach = new System.Windows.Forms.ImageList(this.components);
			this.rpiMemoEditCmnts = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemMemoComments = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemMemoExDet = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this.repositoryItemHyperLinkPrev = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemHyperLinkNext = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemHyperLinkRH = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.repositoryItemHyperLinkRoute = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.cmsAttachments = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmAttPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttCopyout = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttCheckout = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttChkin = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttReomve = new System.Windows.Forms.ToolStripMenuItem();
			this.imglIcon = new System.Windows.Forms.ImageList(this.components);
			this.cmnuDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmDet = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmmCopyOut = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCheckout = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmChkIn = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.tlpAttachments = new System.Windows.Forms.TableLayoutPanel();
			this.xtlCorrespondance = new DevExpress.XtraTreeList.TreeList();
			this.trLstMailSubject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstSheetNo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstFileName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstDocNo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailFrom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailTo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailRcvdDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailRcvdBckDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstGrpCptn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstInOut = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.trLstMailDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repICDirection = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.trLstMailAttachment = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repICAttachement = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.trLstCorrStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repICCorStatus = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.IDOC_ID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repICCorFileType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lnklRH = new System.Windows.Forms.LinkLabel();
			this.lblObjName = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.wbPreview = new System.Windows.Forms.WebBrowser();
			this.PanelPreviewButton = new System.Windows.Forms.Panel();
			this.chkPreservePreview = new System.Windows.Forms.CheckBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.pnlExpandCollapse = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lblInfoIcon = new System.Windows.Forms.Label();
			this.lblPipeImg = new System.Windows.Forms.Label();
			this.gbLegends = new System.Windows.Forms.GroupBox();
			this.lblUnguidedRecall = new System.Windows.Forms.Label();
			this.lblGuidedUnprocsedTxt = new System.Windows.Forms.Label();
			this.lblUnguidedFwd = new System.Windows.Forms.Label();
			this.lblGuidedCurrTxt = new System.Windows.Forms.Label();
			this.lblUnguidedClosed = new System.Windows.Forms.Label();
			this.lblGuidedCurrImage = new System.Windows.Forms.Label();
			this.lblUnguidedOpen = new System.Windows.Forms.Label();
			this.lblGuidedCompletedTxt = new System.Windows.Forms.Label();
			this.lblGuidedUnProcesdImage = new System.Windows.Forms.Label();
			this.lblGuidedCompletdImg = new System.Windows.Forms.Label();
			this.pnlRCWF = new System.Windows.Forms.Panel();
			this.lblManualWF = new System.Windows.Forms.Label();
			this.pnlWorkflowPreview = new System.Windows.Forms.Panel();
			this.tlpZoomLegends = new System.Windows.Forms.TableLayoutPanel();
			this.ztZoom = new DevExpress.XtraEditors.ZoomTrackBarControl();
			this.afWFPreview = new Lassalle.Flow.AddFlow();
			this.grdRecentActions = new DevExpress.XtraGrid.GridControl();
			this.gvRecentActions = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcEvent = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcDetails = new DevExpress.XtraGrid.Columns.GridColumn();
			this.menuStrip2 = new System.Windows.Forms.MenuStrip();
			this.tsmSend = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmComplete = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmForward = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAttachItemGrp = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCheckOut1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCheckIn = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCopyOut = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmShowDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmViewDocs = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmAddReply = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiNew = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiExisting = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCommentingOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiOpenDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmConsolidatedComment = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCreateTransmittal = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCancelCommentingReview = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmWSPreViewConfigure = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipGrdAttch = new System.Windows.Forms.ToolTip(this.components);
			this.pnlParent = new System.Windows.Forms.Panel();
			this.imgListAttachments = new System.Windows.Forms.ImageList(this.components);
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gvCardview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdAttachMents)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvAttachments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.riicIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiMemoEditCmnts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoComments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExDet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkPrev)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkNext)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkRH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkRoute)).BeginInit();
			this.cmsAttachments.SuspendLayout();
			this.cmnuDoc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tlpAttachments.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlCorrespondance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repICDirection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repICAttachement)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repICCorStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repICCorFileType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.PanelPreviewButton.SuspendLayout();
			this.pnlExpandCollapse.SuspendLayout();
			this.gbLegends.SuspendLayout();
			this.pnlRCWF.SuspendLayout();
			this.pnlWorkflowPreview.SuspendLayout();
			this.tlpZoomLegends.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ztZoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ztZoom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grdRecentActions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvRecentActions)).BeginInit();
			this.menuStrip2.SuspendLayout();
			this.pnlParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// gvCardview
			// 
			this.gvCardview.FocusedCardTopFieldIndex = 0;
			this.gvCardview.GridControl = this.grdAttachMents;
			this.gvCardview.Name = "gvCardview";
			// 
			// grdAttachMents
			// 
			resources.ApplyResources(this.grdAttachMents, "grdAttachMents");
			gridLevelNodegrdAttachMents.LevelTemplate = this.gvCardview;
			gridLevelNodegrdAttachMents.RelationName = "Level1";
			this.grdAttachMents.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
			gridLevelNodegrdAttachMents});
			this.grdAttachMents.MainView = this.gvAttachments;
			this.grdAttachMents.Name = "grdAttachMents";
			this.grdAttachMents.ToolTipController = this.ttcGrdLayout;
			this.grdAttachMents.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gvAttachments,
			this.gvCardview});
			// 
			// gvAttachments
			// 
			this.gvAttachments.Appearance.ViewCaption.BackColor = System.Drawing.Color.White;
			this.gvAttachments.Appearance.ViewCaption.BackColor2 = System.Drawing.Color.White;
			this.gvAttachments.Appearance.ViewCaption.BorderColor = System.Drawing.Color.Black;
			this.gvAttachments.Appearance.ViewCaption.ForeColor = System.Drawing.Color.Black;
			this.gvAttachments.Appearance.ViewCaption.Options.UseBackColor = true;
			this.gvAttachments.Appearance.ViewCaption.Options.UseBorderColor = true;
			this.gvAttachments.Appearance.ViewCaption.Options.UseForeColor = true;
			this.gvAttachments.Appearance.ViewCaption.Options.UseTextOptions = true;
			this.gvAttachments.Appearance.ViewCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.gvAttachments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gcDocID,
			this.gcDescription,
			this.gcIcons,
			this.gcLinkType,
			this.gcRevisionNO,
			this.gcCreatedONDate,
			this.gcOrder_BY,
			this.gcMainDocNo});
			this.gvAttachments.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gvAttachments.GridControl = this.grdAttachMents;
			this.gvAttachments.Name = "gvAttachments";
			this.gvAttachments.OptionsBehavior.Editable = false;
			this.gvAttachments.OptionsCustomization.AllowColumnMoving = false;
			this.gvAttachments.OptionsCustomization.AllowFilter = false;
			this.gvAttachments.OptionsCustomization.AllowGroup = false;
			this.gvAttachments.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gvAttachments.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gvAttachments.OptionsView.ShowColumnHeaders = false;
			this.gvAttachments.OptionsView.ShowGroupPanel = false;
			this.gvAttachments.OptionsView.ShowHorzLines = false;
			this.gvAttachments.OptionsView.ShowIndicator = false;
			this.gvAttachments.OptionsView.ShowVertLines = false;
			this.gvAttachments.OptionsView.ShowViewCaption = true;
			resources.ApplyResources(this.gvAttachments, "gvAttachments");
			this.gvAttachments.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gvAttachments_MouseUp);
			// 
			// gcDocID
			// 
			resources.ApplyResources(this.gcDocID, "gcDocID");
			this.gcDocID.FieldName = "IDOC_ID";
			this.gcDocID.Name = "gcDocID";
			this.gcDocID.OptionsColumn.AllowEdit = false;
			// 
			// gcDescription
			// 
			resources.ApplyResources(this.gcDescription, "gcDescription");
			this.gcDescription.FieldName = "DOC_NO";
			this.gcDescription.Name = "gcDescription";
			this.gcDescription.OptionsColumn.AllowEdit = false;
			this.gcDescription.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.gcDescription.OptionsColumn.AllowMove = false;
			// 
			// gcIcons
			// 
			resources.ApplyResources(this.gcIcons, "gcIcons");
			this.gcIcons.ColumnEdit = this.riicIcons;
			this.gcIcons.FieldName = "FILE_ICONS";
			this.gcIcons.Name = "gcIcons";
			this.gcIcons.OptionsColumn.AllowEdit = false;
			this.gcIcons.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.gcIcons.OptionsColumn.AllowMove = false;
			// 
			// riicIcons
			// 
			resources.ApplyResources(this.riicIcons, "riicIcons");
			this.riicIcons.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riicIcons.Buttons"))))});
			this.riicIcons.Name = "riicIcons";
			this.riicIcons.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			this.riicIcons.SmallImages = this.imlFileIcons;
			// 
			// imlFileIcons
			// 
			this.imlFileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imlFileIcons, "imlFileIcons");
			this.imlFileIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// gcLinkType
			// 
			resources.ApplyResources(this.gcLinkType, "gcLinkType");
			this.gcLinkType.FieldName = "LINK_TYPE";
			this.gcLinkType.Name = "gcLinkType";
			this.gcLinkType.OptionsColumn.AllowEdit = false;
			// 
			// gcRevisionNO
			// 
			resources.ApplyResources(this.gcRevisionNO, "gcRevisionNO");
			this.gcRevisionNO.FieldName = "INT_REV_NO";
			this.gcRevisionNO.Name = "gcRevisionNO";
			this.gcRevisionNO.OptionsColumn.AllowEdit = false;
			// 
			// gcCreatedONDate
			// 
			this.gcCreatedONDate.FieldName = "CREATED_ON";
			this.gcCreatedONDate.Name = "gcCreatedONDate";
			// 
			// gcOrder_BY
			// 
			resources.ApplyResources(this.gcOrder_BY, "gcOrder_BY");
			this.gcOrder_BY.FieldName = "ORDER_BY";
			this.gcOrder_BY.Name = "gcOrder_BY";
			this.gcOrder_BY.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gcMainDocNo
			// 
			resources.ApplyResources(this.gcMainDocNo, "gcMainDocNo");
			this.gcMainDocNo.FieldName = "MAIN_IDOC_ID";
			this.gcMainDocNo.Name = "gcMainDocNo";
			this.gcMainDocNo.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ttcGrdLayout
			// 
			this.ttcGrdLayout.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ttcGrdLayout_GetActiveObjectInfo);
			// 
			// lblWorkflowPreview
			// 
			resources.ApplyResources(this.lblWorkflowPreview, "lblWorkflowPreview");
			this.lblWorkflowPreview.Name = "lblWorkflowPreview";
			this.toolTip1.SetToolTip(this.lblWorkflowPreview, resources.GetString("lblWorkflowPreview.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblWorkflowPreview, resources.GetString("lblWorkflowPreview.ToolTip1"));
			this.lblWorkflowPreview.Click += new System.EventHandler(this.lblWorkflowPreview_Click);
			this.lblWorkflowPreview.MouseEnter += new System.EventHandler(this.lblWorkflowPreview_MouseEnter);
			this.lblWorkflowPreview.MouseLeave += new System.EventHandler(this.lblWorkflowPreview_MouseLeave);
			// 
			// lblExpandGridPane
			// 
			resources.ApplyResources(this.lblExpandGridPane, "lblExpandGridPane");
			this.lblExpandGridPane.Name = "lblExpandGridPane";
			this.toolTip1.SetToolTip(this.lblExpandGridPane, resources.GetString("lblExpandGridPane.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblExpandGridPane, resources.GetString("lblExpandGridPane.ToolTip1"));
			this.lblExpandGridPane.Click += new System.EventHandler(this.lblExpandGridPane_Click);
			// 
			// lblRecentChanges
			// 
			resources.ApplyResources(this.lblRecentChanges, "lblRecentChanges");
			this.lblRecentChanges.Name = "lblRecentChanges";
			this.toolTip1.SetToolTip(this.lblRecentChanges, resources.GetString("lblRecentChanges.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblRecentChanges, resources.GetString("lblRecentChanges.ToolTip1"));
			this.lblRecentChanges.Click += new System.EventHandler(this.lblRecentChanges_Click);
			this.lblRecentChanges.MouseEnter += new System.EventHandler(this.lblRecentChanges_MouseEnter);
			this.lblRecentChanges.MouseLeave += new System.EventHandler(this.lblRecentChanges_MouseLeave);
			// 
			// lblShowLegends
			// 
			resources.ApplyResources(this.lblShowLegends, "lblShowLegends");
			this.lblShowLegends.Name = "lblShowLegends";
			this.toolTip1.SetToolTip(this.lblShowLegends, resources.GetString("lblShowLegends.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblShowLegends, resources.GetString("lblShowLegends.ToolTip1"));
			this.lblShowLegends.Click += new System.EventHandler(this.lblShowLegends_Click);
			this.lblShowLegends.MouseEnter += new System.EventHandler(this.lblShowLegends_MouseEnter);
			this.lblShowLegends.MouseLeave += new System.EventHandler(this.lblShowLegends_MouseLeave);
			// 
			// lklShowWorkflow
			// 
			resources.ApplyResources(this.lklShowWorkflow, "lklShowWorkflow");
			this.lklShowWorkflow.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lklShowWorkflow.LinkColor = System.Drawing.Color.Blue;
			this.lklShowWorkflow.Name = "lklShowWorkflow";
			this.lklShowWorkflow.TabStop = true;
			this.toolTip1.SetToolTip(this.lklShowWorkflow, resources.GetString("lklShowWorkflow.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lklShowWorkflow, resources.GetString("lklShowWorkflow.ToolTip1"));
			this.lklShowWorkflow.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklShowWorkflow_LinkClicked);
			// 
			// lblHistory
			// 
			resources.ApplyResources(this.lblHistory, "lblHistory");
			this.lblHistory.Name = "lblHistory";
			this.toolTip1.SetToolTip(this.lblHistory, resources.GetString("lblHistory.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblHistory, resources.GetString("lblHistory.ToolTip1"));
			this.lblHistory.Click += new System.EventHandler(this.lblHistory_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.ImageList = this.imgAttach;
			this.lblMessage.Name = "lblMessage";
			this.toolTip1.SetToolTip(this.lblMessage, resources.GetString("lblMessage.ToolTip"));
			this.ttcGrdLayout.SetToolTip(this.lblMessage, resources.GetString("lblMessage.ToolTip1"));
			// 
			// imgAttach
			// 
			this.imgAttach.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgAttach.ImageStream")));
			this.imgAttach.TransparentColor = System.Drawing.Color.Transparent;
			this.imgAttach.Images.SetKeyName(0, "Msg.png");
			this.imgAttach.Images.SetKeyName(1, "0.png");
			this.imgAttach.Images.SetKeyName(2, "cmnuCheckOut2.Image.png");
			// 
			// rpiMemoEditCmnts
			// 
			this.rpiMemoEditCmnts.Name = "rpiMemoEditCmnts";
			// 
			// repositoryItemMemoComments
			// 
			this.repositoryItemMemoComments.Appearance.BorderColor = System.Drawing.Color.White;
			this.repositoryItemMemoComments.Appearance.Options.UseBorderColor = true;
			this.repositoryItemMemoComments.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.repositoryItemMemoComments.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
			this.repositoryItemMemoComments.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.Value;
			this.repositoryItemMemoComments.Name = "repositoryItemMemoComments";
			// 
			// repositoryItemMemoExDet
			// 
			resources.ApplyResources(this.repositoryItemMemoExDet, "repositoryItemMemoExDet");
			this.repositoryItemMemoExDet.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExDet.Buttons"))))});
			this.repositoryItemMemoExDet.Name = "repositoryItemMemoExDet";
			this.repositoryItemMemoExDet.ReadOnly = true;
			this.repositoryItemMemoExDet.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			this.repositoryItemMemoExDet.WordWrap = false;
			// 
			// repositoryItemHyperLinkPrev
			// 
			resources.ApplyResources(this.repositoryItemHyperLinkPrev, "repositoryItemHyperLinkPrev");
			this.repositoryItemHyperLinkPrev.Name = "repositoryItemHyperLinkPrev";
			// 
			// repositoryItemHyperLinkNext
			// 
			resources.ApplyResources(this.repositoryItemHyperLinkNext, "repositoryItemHyperLinkNext");
			this.repositoryItemHyperLinkNext.Name = "repositoryItemHyperLinkNext";
			// 
			// repositoryItemHyperLinkRH
			// 
			resources.ApplyResources(this.repositoryItemHyperLinkRH, "repositoryItemHyperLinkRH");
			this.repositoryItemHyperLinkRH.Name = "repositoryItemHyperLinkRH";
			// 
			// repositoryItemHyperLinkRoute
			// 
			resources.ApplyResources(this.repositoryItemHyperLinkRoute, "repositoryItemHyperLinkRoute");
			this.repositoryItemHyperLinkRoute.Name = "repositoryItemHyperLinkRoute";
			// 
			// cmsAttachments
			// 
			this.cmsAttachments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmAttPreview,
			this.tsmAttDetails,
			this.tsmAttCopyout,
			this.tsmAttCheckout,
			this.tsmAttChkin,
			this.tsmAttReomve});
			this.cmsAttachments.Name = "cmsAttachments";
			resources.ApplyResources(this.cmsAttachments, "cmsAttachments");
			// 
			// tsmAttPreview
			// 
			this.tsmAttPreview.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttPreview.Name = "tsmAttPreview";
			resources.ApplyResources(this.tsmAttPreview, "tsmAttPreview");
			this.tsmAttPreview.Click += new System.EventHandler(this.tsmAttPreview_Click);
			// 
			// tsmAttDetails
			// 
			this.tsmAttDetails.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttDetails.Name = "tsmAttDetails";
			resources.ApplyResources(this.tsmAttDetails, "tsmAttDetails");
			this.tsmAttDetails.Click += new System.EventHandler(this.tsmAttDetails_Click);
			// 
			// tsmAttCopyout
			// 
			this.tsmAttCopyout.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttCopyout.Name = "tsmAttCopyout";
			resources.ApplyResources(this.tsmAttCopyout, "tsmAttCopyout");
			this.tsmAttCopyout.Click += new System.EventHandler(this.tsmAttCopyout_Click);
			// 
			// tsmAttCheckout
			// 
			this.tsmAttCheckout.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttCheckout.Name = "tsmAttCheckout";
			resources.ApplyResources(this.tsmAttCheckout, "tsmAttCheckout");
			// 
			// tsmAttChkin
			// 
			this.tsmAttChkin.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttChkin.Name = "tsmAttChkin";
			resources.ApplyResources(this.tsmAttChkin, "tsmAttChkin");
			// 
			// tsmAttReomve
			// 
			this.tsmAttReomve.BackColor = System.Drawing.SystemColors.Control;
			this.tsmAttReomve.Name = "tsmAttReomve";
			resources.ApplyResources(this.tsmAttReomve, "tsmAttReomve");
			this.tsmAttReomve.Click += new System.EventHandler(this.tsmAttReomve_Click);
			// 
			// imglIcon
			// 
			this.imglIcon.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imglIcon, "imglIcon");
			this.imglIcon.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmnuDoc
			// 
			this.cmnuDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmDet,
			this.tsmPreview,
			this.tsmmCopyOut,
			this.tsmCheckout,
			this.tsmChkIn});
			this.cmnuDoc.Name = "cmnuDoc";
			resources.ApplyResources(this.cmnuDoc, "cmnuDoc");
			// 
			// tsmDet
			// 
			this.tsmDet.BackColor = System.Drawing.SystemColors.Control;
			this.tsmDet.Name = "tsmDet";
			resources.ApplyResources(this.tsmDet, "tsmDet");
			// 
			// tsmPreview
			// 
			this.tsmPreview.BackColor = System.Drawing.SystemColors.Control;
			this.tsmPreview.Name = "tsmPreview";
			resources.ApplyResources(this.tsmPreview, "tsmPreview");
			// 
			// tsmmCopyOut
			// 
			this.tsmmCopyOut.BackColor = System.Drawing.SystemColors.Control;
			this.tsmmCopyOut.Name = "tsmmCopyOut";
			resources.ApplyResources(this.tsmmCopyOut, "tsmmCopyOut");
			// 
			// tsmCheckout
			// 
			this.tsmCheckout.BackColor = System.Drawing.SystemColors.Control;
			this.tsmCheckout.Name = "tsmCheckout";
			resources.ApplyResources(this.tsmCheckout, "tsmCheckout");
			// 
			// tsmChkIn
			// 
			this.tsmChkIn.BackColor = System.Drawing.SystemColors.Control;
			this.tsmChkIn.Name = "tsmChkIn";
			resources.ApplyResources(this.tsmChkIn, "tsmChkIn");
			// 
			// splitContainer2
			// 
			resources.ApplyResources(this.splitContainer2, "splitContainer2");
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.tlpAttachments);
			this.splitContainer2.Panel1.Controls.Add(this.lnklRH);
			this.splitContainer2.Panel1.Controls.Add(this.lblObjName);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
			// 
			// tlpAttachments
			// 
			resources.ApplyResources(this.tlpAttachments, "tlpAttachments");
			this.tlpAttachments.Controls.Add(this.xtlCorrespondance, 0, 3);
			this.tlpAttachments.Controls.Add(this.lblMessage, 0, 0);
			this.tlpAttachments.Controls.Add(this.grdAttachMents, 0, 1);
			this.tlpAttachments.Controls.Add(this.label2, 0, 2);
			this.tlpAttachments.Name = "tlpAttachments";
			// 
			// xtlCorrespondance
			// 
			this.xtlCorrespondance.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.trLstMailSubject,
			this.trLstSheetNo,
			this.trLstFileName,
			this.trLstDocNo,
			this.trLstMailId,
			this.trLstMailFrom,
			this.trLstMailTo,
			this.trLstMailRcvdDate,
			this.trLstMailRcvdBckDate,
			this.trLstGrpCptn,
			this.trLstInOut,
			this.trLstMailDirection,
			this.trLstMailAttachment,
			this.trLstCorrStatus,
			this.IDOC_ID});
			resources.ApplyResources(this.xtlCorrespondance, "xtlCorrespondance");
			this.xtlCorrespondance.Name = "xtlCorrespondance";
			this.xtlCorrespondance.OptionsView.AutoWidth = false;
			this.xtlCorrespondance.OptionsView.ShowColumns = false;
			this.xtlCorrespondance.OptionsView.ShowHorzLines = false;
			this.xtlCorrespondance.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repICCorFileType,
			this.repICCorStatus,
			this.repICDirection,
			this.repICAttachement});
			this.xtlCorrespondance.DoubleClick += new System.EventHandler(this.xtlCorrespondance_DoubleClick);
			this.xtlCorrespondance.MouseClick += new System.Windows.Forms.MouseEventHandler(this.xtlCorrespondance_MouseClick);
			// 
			// trLstMailSubject
			// 
			resources.ApplyResources(this.trLstMailSubject, "trLstMailSubject");
			this.trLstMailSubject.FieldName = "MAIL_SUBJECT";
			this.trLstMailSubject.Name = "trLstMailSubject";
			this.trLstMailSubject.OptionsColumn.AllowEdit = false;
			this.trLstMailSubject.OptionsColumn.AllowMove = false;
			this.trLstMailSubject.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailSubject.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstSheetNo
			// 
			resources.ApplyResources(this.trLstSheetNo, "trLstSheetNo");
			this.trLstSheetNo.FieldName = "SHEET_NO";
			this.trLstSheetNo.Name = "trLstSheetNo";
			this.trLstSheetNo.OptionsColumn.AllowEdit = false;
			this.trLstSheetNo.OptionsColumn.AllowMove = false;
			this.trLstSheetNo.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstSheetNo.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstFileName
			// 
			resources.ApplyResources(this.trLstFileName, "trLstFileName");
			this.trLstFileName.FieldName = "ORIGINAL_F_NAME";
			this.trLstFileName.Name = "trLstFileName";
			this.trLstFileName.OptionsColumn.AllowMove = false;
			this.trLstFileName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstFileName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstDocNo
			// 
			resources.ApplyResources(this.trLstDocNo, "trLstDocNo");
			this.trLstDocNo.FieldName = "DOC_NO";
			this.trLstDocNo.Name = "trLstDocNo";
			this.trLstDocNo.OptionsColumn.AllowEdit = false;
			this.trLstDocNo.OptionsColumn.AllowMove = false;
			this.trLstDocNo.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstDocNo.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailId
			// 
			resources.ApplyResources(this.trLstMailId, "trLstMailId");
			this.trLstMailId.FieldName = "MAIL_ID";
			this.trLstMailId.Name = "trLstMailId";
			this.trLstMailId.OptionsColumn.AllowEdit = false;
			this.trLstMailId.OptionsColumn.AllowMove = false;
			this.trLstMailId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailFrom
			// 
			resources.ApplyResources(this.trLstMailFrom, "trLstMailFrom");
			this.trLstMailFrom.FieldName = "MAIL_FROM";
			this.trLstMailFrom.Name = "trLstMailFrom";
			this.trLstMailFrom.OptionsColumn.AllowEdit = false;
			this.trLstMailFrom.OptionsColumn.AllowMove = false;
			this.trLstMailFrom.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailFrom.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailTo
			// 
			resources.ApplyResources(this.trLstMailTo, "trLstMailTo");
			this.trLstMailTo.FieldName = "MAIL_TO";
			this.trLstMailTo.Name = "trLstMailTo";
			this.trLstMailTo.OptionsColumn.AllowEdit = false;
			this.trLstMailTo.OptionsColumn.AllowMove = false;
			this.trLstMailTo.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailTo.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailRcvdDate
			// 
			resources.ApplyResources(this.trLstMailRcvdDate, "trLstMailRcvdDate");
			this.trLstMailRcvdDate.FieldName = "MAIL_RCVD_DATE";
			this.trLstMailRcvdDate.Name = "trLstMailRcvdDate";
			this.trLstMailRcvdDate.OptionsColumn.AllowEdit = false;
			this.trLstMailRcvdDate.OptionsColumn.AllowMove = false;
			this.trLstMailRcvdDate.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailRcvdDate.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailRcvdBckDate
			// 
			resources.ApplyResources(this.trLstMailRcvdBckDate, "trLstMailRcvdBckDate");
			this.trLstMailRcvdBckDate.FieldName = "EXPECTED_REPLY_OR_RECEIVE_BACK_DATE";
			this.trLstMailRcvdBckDate.Name = "trLstMailRcvdBckDate";
			this.trLstMailRcvdBckDate.OptionsColumn.AllowEdit = false;
			this.trLstMailRcvdBckDate.OptionsColumn.AllowMove = false;
			this.trLstMailRcvdBckDate.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailRcvdBckDate.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstGrpCptn
			// 
			resources.ApplyResources(this.trLstGrpCptn, "trLstGrpCptn");
			this.trLstGrpCptn.FieldName = "GROUP_CAPTION";
			this.trLstGrpCptn.Name = "trLstGrpCptn";
			this.trLstGrpCptn.OptionsColumn.AllowEdit = false;
			this.trLstGrpCptn.OptionsColumn.AllowMove = false;
			this.trLstGrpCptn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstGrpCptn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstInOut
			// 
			resources.ApplyResources(this.trLstInOut, "trLstInOut");
			this.trLstInOut.FieldName = "IN_OUT";
			this.trLstInOut.Name = "trLstInOut";
			this.trLstInOut.OptionsColumn.AllowEdit = false;
			this.trLstInOut.OptionsColumn.AllowMove = false;
			this.trLstInOut.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstInOut.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// trLstMailDirection
			// 
			resources.ApplyResources(this.trLstMailDirection, "trLstMailDirection");
			this.trLstMailDirection.ColumnEdit = this.repICDirection;
			this.trLstMailDirection.FieldName = "MAIL_DIRECTION";
			this.trLstMailDirection.Name = "trLstMailDirection";
			this.trLstMailDirection.OptionsColumn.AllowEdit = false;
			this.trLstMailDirection.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repICDirection
			// 
			resources.ApplyResources(this.repICDirection, "repICDirection");
			this.repICDirection.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repICDirection.Items"), resources.GetObject("repICDirection.Items1"), ((int)(resources.GetObject("repICDirection.Items2")))),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repICDirection.Items3"), resources.GetObject("repICDirection.Items4"), ((int)(resources.GetObject("repICDirection.Items5"))))});
			this.repICDirection.Name = "repICDirection";
			this.repICDirection.SmallImages = this.imageList1;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Actions-go-next-icon16x16_ Incoming.png");
			this.imageList1.Images.SetKeyName(1, "Actions-go-previous-icon16x16_outgoing.png");
			// 
			// trLstMailAttachment
			// 
			resources.ApplyResources(this.trLstMailAttachment, "trLstMailAttachment");
			this.trLstMailAttachment.ColumnEdit = this.repICAttachement;
			this.trLstMailAttachment.FieldName = "HAS_ATTACHMENT";
			this.trLstMailAttachment.Name = "trLstMailAttachment";
			this.trLstMailAttachment.OptionsColumn.AllowEdit = false;
			this.trLstMailAttachment.OptionsColumn.AllowMove = false;
			this.trLstMailAttachment.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.trLstMailAttachment.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repICAttachement
			// 
			resources.ApplyResources(this.repICAttachement, "repICAttachement");
			this.repICAttachement.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repICAttachement.Buttons"))))});
			this.repICAttachement.Name = "repICAttachement";
			// 
			// trLstCorrStatus
			// 
			resources.ApplyResources(this.trLstCorrStatus, "trLstCorrStatus");
			this.trLstCorrStatus.ColumnEdit = this.repICCorStatus;
			this.trLstCorrStatus.FieldName = "IN_OUT";
			this.trLstCorrStatus.Name = "trLstCorrStatus";
			this.trLstCorrStatus.OptionsColumn.AllowEdit = false;
			this.trLstCorrStatus.OptionsColumn.AllowMove = false;
			this.trLstCorrStatus.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repICCorStatus
			// 
			resources.ApplyResources(this.repICCorStatus, "repICCorStatus");
			this.repICCorStatus.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repICCorStatus.Buttons"))))});
			this.repICCorStatus.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repICCorStatus.Items"), resources.GetString("repICCorStatus.Items1"), ((int)(resources.GetObject("repICCorStatus.Items2"))))});
			this.repICCorStatus.Name = "repICCorStatus";
			// 
			// IDOC_ID
			// 
			resources.ApplyResources(this.IDOC_ID, "IDOC_ID");
			this.IDOC_ID.FieldName = "IDOC_ID";
			this.IDOC_ID.Name = "IDOC_ID";
			this.IDOC_ID.OptionsColumn.AllowEdit = false;
			this.IDOC_ID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repICCorFileType
			// 
			resources.ApplyResources(this.repICCorFileType, "repICCorFileType");
			this.repICCorFileType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repICCorFileType.Buttons"))))});
			this.repICCorFileType.Name = "repICCorFileType";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lnklRH
			// 
			resources.ApplyResources(this.lnklRH, "lnklRH");
			this.lnklRH.LinkColor = System.Drawing.Color.Black;
			this.lnklRH.Name = "lnklRH";
			this.lnklRH.TabStop = true;
			// 
			// lblObjName
			// 
			resources.ApplyResources(this.lblObjName, "lblObjName");
			this.lblObjName.Name = "lblObjName";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.wbPreview);
			this.splitContainer1.Panel1.Controls.Add(this.PanelPreviewButton);
			this.splitContainer1.Panel1.Controls.Add(this.pnlExpandCollapse);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.gbLegends);
			this.splitContainer1.Panel2.Controls.Add(this.pnlRCWF);
			this.splitContainer1.Panel2.Controls.Add(this.pnlWorkflowPreview);
			this.splitContainer1.Panel2.Controls.Add(this.afWFPreview);
			this.splitContainer1.Panel2.Controls.Add(this.grdRecentActions);
			this.splitContainer1.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainer1_SplitterMoving);
			this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
			this.splitContainer1.Validated += new System.EventHandler(this.splitContainer1_Validated);
			// 
			// wbPreview
			// 
			resources.ApplyResources(this.wbPreview, "wbPreview");
			this.wbPreview.IsWebBrowserContextMenuEnabled = false;
			this.wbPreview.Name = "wbPreview";
			this.wbPreview.WebBrowserShortcutsEnabled = false;
			this.wbPreview.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbPreview_DocumentCompleted);
			this.wbPreview.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.wbPreview_PreviewKeyDown);
			// 
			// PanelPreviewButton
			// 
			this.PanelPreviewButton.Controls.Add(this.chkPreservePreview);
			this.PanelPreviewButton.Controls.Add(this.btnPreview);
			resources.ApplyResources(this.PanelPreviewButton, "PanelPreviewButton");
			this.PanelPreviewButton.Name = "PanelPreviewButton";
			// 
			// chkPreservePreview
			// 
			resources.ApplyResources(this.chkPreservePreview, "chkPreservePreview");
			this.chkPreservePreview.Name = "chkPreservePreview";
			this.chkPreservePreview.UseVisualStyleBackColor = true;
			// 
			// btnPreview
			// 
			resources.ApplyResources(this.btnPreview, "btnPreview");
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// pnlExpandCollapse
			// 
			this.pnlExpandCollapse.BackColor = System.Drawing.SystemColors.Control;
			this.pnlExpandCollapse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlExpandCollapse.Controls.Add(this.lblHistory);
			this.pnlExpandCollapse.Controls.Add(this.label1);
			this.pnlExpandCollapse.Controls.Add(this.lblInfoIcon);
			this.pnlExpandCollapse.Controls.Add(this.lblPipeImg);
			this.pnlExpandCollapse.Controls.Add(this.lblWorkflowPreview);
			this.pnlExpandCollapse.Controls.Add(this.lblExpandGridPane);
			this.pnlExpandCollapse.Controls.Add(this.lblRecentChanges);
			resources.ApplyResources(this.pnlExpandCollapse, "pnlExpandCollapse");
			this.pnlExpandCollapse.Name = "pnlExpandCollapse";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblInfoIcon
			// 
			resources.ApplyResources(this.lblInfoIcon, "lblInfoIcon");
			this.lblInfoIcon.Name = "lblInfoIcon";
			// 
			// lblPipeImg
			// 
			resources.ApplyResources(this.lblPipeImg, "lblPipeImg");
			this.lblPipeImg.Name = "lblPipeImg";
			// 
			// gbLegends
			// 
			resources.ApplyResources(this.gbLegends, "gbLegends");
			this.gbLegends.Controls.Add(this.lblUnguidedRecall);
			this.gbLegends.Controls.Add(this.lblGuidedUnprocsedTxt);
			this.gbLegends.Controls.Add(this.lblUnguidedFwd);
			this.gbLegends.Controls.Add(this.lblGuidedCurrTxt);
			this.gbLegends.Controls.Add(this.lblUnguidedClosed);
			this.gbLegends.Controls.Add(this.lblGuidedCurrImage);
			this.gbLegends.Controls.Add(this.lblUnguidedOpen);
			this.gbLegends.Controls.Add(this.lblGuidedCompletedTxt);
			this.gbLegends.Controls.Add(this.lblGuidedUnProcesdImage);
			this.gbLegends.Controls.Add(this.lblGuidedCompletdImg);
			this.gbLegends.Name = "gbLegends";
			this.gbLegends.TabStop = false;
			this.gbLegends.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gbLegend_MouseDown);
			this.gbLegends.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gbLegend_MouseUp);
			this.gbLegends.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gbLegend_MouseMove);
			// 
			// lblUnguidedRecall
			// 
			resources.ApplyResources(this.lblUnguidedRecall, "lblUnguidedRecall");
			this.lblUnguidedRecall.Name = "lblUnguidedRecall";
			// 
			// lblGuidedUnprocsedTxt
			// 
			resources.ApplyResources(this.lblGuidedUnprocsedTxt, "lblGuidedUnprocsedTxt");
			this.lblGuidedUnprocsedTxt.Name = "lblGuidedUnprocsedTxt";
			// 
			// lblUnguidedFwd
			// 
			resources.ApplyResources(this.lblUnguidedFwd, "lblUnguidedFwd");
			this.lblUnguidedFwd.Name = "lblUnguidedFwd";
			// 
			// lblGuidedCurrTxt
			// 
			resources.ApplyResources(this.lblGuidedCurrTxt, "lblGuidedCurrTxt");
			this.lblGuidedCurrTxt.Name = "lblGuidedCurrTxt";
			// 
			// lblUnguidedClosed
			// 
			resources.ApplyResources(this.lblUnguidedClosed, "lblUnguidedClosed");
			this.lblUnguidedClosed.Name = "lblUnguidedClosed";
			// 
			// lblGuidedCurrImage
			// 
			this.lblGuidedCurrImage.BackColor = System.Drawing.Color.LightBlue;
			this.lblGuidedCurrImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblGuidedCurrImage.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblGuidedCurrImage, "lblGuidedCurrImage");
			this.lblGuidedCurrImage.Name = "lblGuidedCurrImage";
			// 
			// lblUnguidedOpen
			// 
			resources.ApplyResources(this.lblUnguidedOpen, "lblUnguidedOpen");
			this.lblUnguidedOpen.Name = "lblUnguidedOpen";
			// 
			// lblGuidedCompletedTxt
			// 
			resources.ApplyResources(this.lblGuidedCompletedTxt, "lblGuidedCompletedTxt");
			this.lblGuidedCompletedTxt.Name = "lblGuidedCompletedTxt";
			// 
			// lblGuidedUnProcesdImage
			// 
			this.lblGuidedUnProcesdImage.BackColor = System.Drawing.Color.OrangeRed;
			this.lblGuidedUnProcesdImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.lblGuidedUnProcesdImage, "lblGuidedUnProcesdImage");
			this.lblGuidedUnProcesdImage.Name = "lblGuidedUnProcesdImage";
			// 
			// lblGuidedCompletdImg
			// 
			this.lblGuidedCompletdImg.BackColor = System.Drawing.Color.DarkRed;
			this.lblGuidedCompletdImg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.lblGuidedCompletdImg, "lblGuidedCompletdImg");
			this.lblGuidedCompletdImg.Name = "lblGuidedCompletdImg";
			// 
			// pnlRCWF
			// 
			this.pnlRCWF.Controls.Add(this.lblManualWF);
			resources.ApplyResources(this.pnlRCWF, "pnlRCWF");
			this.pnlRCWF.Name = "pnlRCWF";
			// 
			// lblManualWF
			// 
			resources.ApplyResources(this.lblManualWF, "lblManualWF");
			this.lblManualWF.Name = "lblManualWF";
			// 
			// pnlWorkflowPreview
			// 
			this.pnlWorkflowPreview.Controls.Add(this.tlpZoomLegends);
			resources.ApplyResources(this.pnlWorkflowPreview, "pnlWorkflowPreview");
			this.pnlWorkflowPreview.Name = "pnlWorkflowPreview";
			// 
			// tlpZoomLegends
			// 
			resources.ApplyResources(this.tlpZoomLegends, "tlpZoomLegends");
			this.tlpZoomLegends.Controls.Add(this.ztZoom, 1, 0);
			this.tlpZoomLegends.Controls.Add(this.lblShowLegends, 2, 0);
			this.tlpZoomLegends.Controls.Add(this.lklShowWorkflow, 0, 0);
			this.tlpZoomLegends.Name = "tlpZoomLegends";
			// 
			// ztZoom
			// 
			resources.ApplyResources(this.ztZoom, "ztZoom");
			this.ztZoom.Name = "ztZoom";
			this.ztZoom.Properties.Maximum = 200;
			this.ztZoom.Properties.Minimum = 10;
			this.ztZoom.Properties.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
			this.ztZoom.Value = 100;
			this.ztZoom.ValueChanged += new System.EventHandler(this.ztZoom_ValueChanged);
			// 
			// afWFPreview
			// 
			resources.ApplyResources(this.afWFPreview, "afWFPreview");
			this.afWFPreview.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.afWFPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.afWFPreview.CanChangeDst = false;
			this.afWFPreview.CanChangeOrg = false;
			this.afWFPreview.CanDrawLink = false;
			this.afWFPreview.CanDrawNode = false;
			this.afWFPreview.CanLabelEdit = false;
			this.afWFPreview.CanMoveNode = false;
			this.afWFPreview.CanMultiLink = false;
			this.afWFPreview.CanReflexLink = false;
			this.afWFPreview.CanSizeNode = false;
			this.afWFPreview.CanStretchLink = false;
			this.afWFPreview.MultiSel = false;
			this.afWFPreview.Name = "afWFPreview";
			this.afWFPreview.PageUnit = System.Drawing.GraphicsUnit.Pixel;
			// 
			// grdRecentActions
			// 
			resources.ApplyResources(this.grdRecentActions, "grdRecentActions");
			this.grdRecentActions.MainView = this.gvRecentActions;
			this.grdRecentActions.Name = "grdRecentActions";
			this.grdRecentActions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gvRecentActions});
			// 
			// gvRecentActions
			// 
			this.gvRecentActions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gcDate,
			this.gcEvent,
			this.gcDetails});
			this.gvRecentActions.GridControl = this.grdRecentActions;
			this.gvRecentActions.Name = "gvRecentActions";
			this.gvRecentActions.OptionsView.ShowVertLines = false;
			this.gvRecentActions.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcDate, DevExpress.Data.ColumnSortOrder.Descending)});
			this.gvRecentActions.DoubleClick += new System.EventHandler(this.gvRecentActions_DoubleClick);
			// 
			// gcDate
			// 
			resources.ApplyResources(this.gcDate, "gcDate");
			this.gcDate.FieldName = "LOG_TIME";
			this.gcDate.GroupFormat.FormatString = "d";
			this.gcDate.GroupFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gcDate.Name = "gcDate";
			// 
			// gcEvent
			// 
			resources.ApplyResources(this.gcEvent, "gcEvent");
			this.gcEvent.FieldName = "DESCRIPTION";
			this.gcEvent.Name = "gcEvent";
			// 
			// gcDetails
			// 
			resources.ApplyResources(this.gcDetails, "gcDetails");
			this.gcDetails.FieldName = "USER_NAME";
			this.gcDetails.Name = "gcDetails";
			// 
			// menuStrip2
			// 
			this.menuStrip2.BackColor = System.Drawing.Color.Transparent;
			this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmSend,
			this.tsmComplete,
			this.tsmClose,
			this.tsmForward,
			this.tsmAttachItemGrp,
			this.tsmCheckOut1,
			this.tsmCheckIn,
			this.tsmReplace,
			this.tsmCopyOut,
			this.tsmShowDetails,
			this.tsmViewDocs,
			this.tsmAddReply,
			this.tsmCommentingOptions,
			this.tsmConsolidatedComment,
			this.tsmCreateTransmittal,
			this.tsmCancelCommentingReview,
			this.tsmWSPreViewConfigure});
			this.menuStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			resources.ApplyResources(this.menuStrip2, "menuStrip2");
			this.menuStrip2.Name = "menuStrip2";
			this.menuStrip2.ShowItemToolTips = true;
			// 
			// tsmSend
			// 
			resources.ApplyResources(this.tsmSend, "tsmSend");
			this.tsmSend.Name = "tsmSend";
			this.tsmSend.Click += new System.EventHandler(this.tsmSend_Click);
			// 
			// tsmComplete
			// 
			resources.ApplyResources(this.tsmComplete, "tsmComplete");
			this.tsmComplete.Name = "tsmComplete";
			this.tsmComplete.Click += new System.EventHandler(this.tsmComplete_Click);
			// 
			// tsmClose
			// 
			resources.ApplyResources(this.tsmClose, "tsmClose");
			this.tsmClose.Name = "tsmClose";
			this.tsmClose.Click += new System.EventHandler(this.tsmClose_Click);
			// 
			// tsmForward
			// 
			resources.ApplyResources(this.tsmForward, "tsmForward");
			this.tsmForward.Name = "tsmForward";
			this.tsmForward.Click += new System.EventHandler(this.tsmForward_Click);
			// 
			// tsmAttachItemGrp
			// 
			resources.ApplyResources(this.tsmAttachItemGrp, "tsmAttachItemGrp");
			this.tsmAttachItemGrp.Name = "tsmAttachItemGrp";
			this.tsmAttachItemGrp.DropDownOpening += new System.EventHandler(this.tsmAttachItemGrp_DropDownOpening);
			// 
			// tsmCheckOut1
			// 
			resources.ApplyResources(this.tsmCheckOut1, "tsmCheckOut1");
			this.tsmCheckOut1.Name = "tsmCheckOut1";
			this.tsmCheckOut1.Click += new System.EventHandler(this.tsmCheckOut1_Click);
			// 
			// tsmCheckIn
			// 
			resources.ApplyResources(this.tsmCheckIn, "tsmCheckIn");
			this.tsmCheckIn.Name = "tsmCheckIn";
			this.tsmCheckIn.Click += new System.EventHandler(this.tsmCheckIn_Click);
			// 
			// tsmReplace
			// 
			resources.ApplyResources(this.tsmReplace, "tsmReplace");
			this.tsmReplace.Name = "tsmReplace";
			this.tsmReplace.Click += new System.EventHandler(this.tsmReplace_Click);
			// 
			// tsmCopyOut
			// 
			resources.ApplyResources(this.tsmCopyOut, "tsmCopyOut");
			this.tsmCopyOut.Name = "tsmCopyOut";
			this.tsmCopyOut.Click += new System.EventHandler(this.tsmCopyOut_Click);
			// 
			// tsmShowDetails
			// 
			resources.ApplyResources(this.tsmShowDetails, "tsmShowDetails");
			this.tsmShowDetails.Name = "tsmShowDetails";
			this.tsmShowDetails.Click += new System.EventHandler(this.tsmShowDetails_Click);
			// 
			// tsmViewDocs
			// 
			resources.ApplyResources(this.tsmViewDocs, "tsmViewDocs");
			this.tsmViewDocs.Name = "tsmViewDocs";
			this.tsmViewDocs.Click += new System.EventHandler(this.tsmViewDocs_Click);
			// 
			// tsmAddReply
			// 
			this.tsmAddReply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiNew,
			this.tsmiExisting});
			resources.ApplyResources(this.tsmAddReply, "tsmAddReply");
			this.tsmAddReply.Name = "tsmAddReply";
			// 
			// tsmiNew
			// 
			resources.ApplyResources(this.tsmiNew, "tsmiNew");
			this.tsmiNew.Name = "tsmiNew";
			this.tsmiNew.Click += new System.EventHandler(this.tsmiNew_Click);
			// 
			// tsmiExisting
			// 
			resources.ApplyResources(this.tsmiExisting, "tsmiExisting");
			this.tsmiExisting.Name = "tsmiExisting";
			this.tsmiExisting.Click += new System.EventHandler(this.tsmiExisting_Click);
			// 
			// tsmCommentingOptions
			// 
			this.tsmCommentingOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiOpenDocument});
			resources.ApplyResources(this.tsmCommentingOptions, "tsmCommentingOptions");
			this.tsmCommentingOptions.Name = "tsmCommentingOptions";
			this.tsmCommentingOptions.Click += new System.EventHandler(this.tsmCommentingOptions_Click);
			// 
			// tsmiOpenDocument
			// 
			resources.ApplyResources(this.tsmiOpenDocument, "tsmiOpenDocument");
			this.tsmiOpenDocument.Name = "tsmiOpenDocument";
			// 
			// tsmConsolidatedComment
			// 
			resources.ApplyResources(this.tsmConsolidatedComment, "tsmConsolidatedComment");
			this.tsmConsolidatedComment.Name = "tsmConsolidatedComment";
			this.tsmConsolidatedComment.Click += new System.EventHandler(this.tsmConsolidatedComment_Click);
			// 
			// tsmCreateTransmittal
			// 
			resources.ApplyResources(this.tsmCreateTransmittal, "tsmCreateTransmittal");
			this.tsmCreateTransmittal.Name = "tsmCreateTransmittal";
			this.tsmCreateTransmittal.Click += new System.EventHandler(this.tsmCreateTransmittal_Click);
			// 
			// tsmCancelCommentingReview
			// 
			this.tsmCancelCommentingReview.Image = global::Workflow.Properties.Resources.CancelCommentingReview16X16;
			this.tsmCancelCommentingReview.Name = "tsmCancelCommentingReview";
			resources.ApplyResources(this.tsmCancelCommentingReview, "tsmCancelCommentingReview");
			this.tsmCancelCommentingReview.Click += new System.EventHandler(this.tsmCancelCommentingReview_Click);
			// 
			// tsmWSPreViewConfigure
			// 
			resources.ApplyResources(this.tsmWSPreViewConfigure, "tsmWSPreViewConfigure");
			this.tsmWSPreViewConfigure.ForeColor = System.Drawing.Color.Blue;
			this.tsmWSPreViewConfigure.Name = "tsmWSPreViewConfigure";
			this.tsmWSPreViewConfigure.Click += new System.EventHandler(this.tsmWSPreViewConfigure_Click);
			// 
			// pnlParent
			// 
			this.pnlParent.Controls.Add(this.splitContainer2);
			this.pnlParent.Controls.Add(this.menuStrip2);
			resources.ApplyResources(this.pnlParent, "pnlParent");
			this.pnlParent.Name = "pnlParent";
			// 
			// imgListAttachments
			// 
			this.imgListAttachments.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListAttachments.ImageStream")));
			this.imgListAttachments.TransparentColor = System.Drawing.Color.Transparent;
			this.imgListAttachments.Images.SetKeyName(0, "Spector.png");
			this.imgListAttachments.Images.SetKeyName(1, "tsmAtttach.Image.png");
			this.imgListAttachments.Images.SetKeyName(2, "Comments.png");
			this.imgListAttachments.Images.SetKeyName(3, "Client comments.png");
			this.imgListAttachments.Images.SetKeyName(4, "Markups.png");
			this.imgListAttachments.Images.SetKeyName(5, "Squad Check.png");
			this.imgListAttachments.Images.SetKeyName(6, "ReferedItem16.png");
			this.imgListAttachments.Images.SetKeyName(7, "nbiAddRelatedObject.SmallImage.png");
			this.imgListAttachments.Images.SetKeyName(8, "DISK042.ICO");
			// 
			// gridView1
			// 
			this.gridView1.Name = "gridView1";
			// 
			// frmWorkspacePreview
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.pnlParent);
			this.KeyPreview = true;
			this.Name = "frmWorkspacePreview";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWorkspacePreview_FormClosing);
			this.Load += new System.EventHandler(this.frmWorflow_Load);
			this.Resize += new System.EventHandler(this.frmWorkspacePreview_Resize);
			((System.ComponentModel.ISupportInitialize)(this.gvCardview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdAttachMents)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvAttachments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.riicIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiMemoEditCmnts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoComments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExDet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkPrev)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkNext)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkRH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkRoute)).EndInit();
			this.cmsAttachments.ResumeLayout(false);
			this.cmnuDoc.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.tlpAttachments.ResumeLayout(false);
			this.tlpAttachments.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlCorrespondance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repICDirection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repICAttachement)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repICCorStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repICCorFileType)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.PanelPreviewButton.ResumeLayout(false);
			this.PanelPreviewButton.PerformLayout();
			this.pnlExpandCollapse.ResumeLayout(false);
			this.gbLegends.ResumeLayout(false);
			this.pnlRCWF.ResumeLayout(false);
			this.pnlRCWF.PerformLayout();
			this.pnlWorkflowPreview.ResumeLayout(false);
			this.tlpZoomLegends.ResumeLayout(false);
			this.tlpZoomLegends.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ztZoom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ztZoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grdRecentActions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvRecentActions)).EndInit();
			this.menuStrip2.ResumeLayout(false);
			this.menuStrip2.PerformLayout();
			this.pnlParent.ResumeLayout(false);
			this.pnlParent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
