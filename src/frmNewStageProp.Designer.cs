using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Utilities;
using CustomProperties;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using CheckList;
using Shared;
using Nucleus_GateWay;
using WMsg;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {
        /// <summary>
        /// Designer-generated layout; setup order matters: BeginInit and SuspendLayout before
        /// properties, EndInit and ResumeLayout after, so grids and tree lists apply settings once.
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewStageProp));
			this.riseGroupSequence = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.ricSendMailGroup = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkLockSequenceGroup = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.pnlImage = new System.Windows.Forms.Panel();
			this.panNotCal = new System.Windows.Forms.Panel();
			this.lblEscalationsandNotifications = new System.Windows.Forms.Label();
			this.pictEscalations = new System.Windows.Forms.PictureBox();
			this.panMailOpt = new System.Windows.Forms.Panel();
			this.picMailOpt = new System.Windows.Forms.PictureBox();
			this.lblMailRules = new System.Windows.Forms.Label();
			this.panStageRes = new System.Windows.Forms.Panel();
			this.lblStageRes = new System.Windows.Forms.Label();
			this.picStageRes = new System.Windows.Forms.PictureBox();
			this.panRoutRul = new System.Windows.Forms.Panel();
			this.lblRoutingRules = new System.Windows.Forms.Label();
			this.picRoutingRules = new System.Windows.Forms.PictureBox();
			this.panStageDet = new System.Windows.Forms.Panel();
			this.lblStageDet = new System.Windows.Forms.Label();
			this.picStageDet = new System.Windows.Forms.PictureBox();
			this.tabStageProp = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageOrigin = new System.Windows.Forms.TabPage();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.btnRemoveOrigin = new System.Windows.Forms.Button();
			this.btnOriginDetails = new System.Windows.Forms.Button();
			this.grdOrigin = new DevExpress.XtraGrid.GridControl();
			this.gvOrigin = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcChk = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rpiChk = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gcOriginCode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcOriginName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcOriginType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rpiOrgType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.gridView24 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView25 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView26 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView27 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView28 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView29 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView30 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtOrgType = new System.Windows.Forms.TextBox();
			this.txtOrgName = new System.Windows.Forms.TextBox();
			this.btnRemoveOrg = new System.Windows.Forms.Button();
			this.btnOrginSelect = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.tabPageResponse = new System.Windows.Forms.TabPage();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.btnRemoveResponse = new System.Windows.Forms.Button();
			this.btnResponseDetails = new System.Windows.Forms.Button();
			this.gridResponse = new DevExpress.XtraGrid.GridControl();
			this.gvResponse = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView5 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView6 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView7 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridView8 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.label20 = new System.Windows.Forms.Label();
			this.gbStageType = new System.Windows.Forms.GroupBox();
			this.chkReceiptStage = new System.Windows.Forms.CheckBox();
			this.lblTransStage = new System.Windows.Forms.Label();
			this.lblApprStage = new System.Windows.Forms.Label();
			this.lblRelStage = new System.Windows.Forms.Label();
			this.lblOrdStage = new System.Windows.Forms.Label();
			this.lblStarStage = new System.Windows.Forms.Label();
			this.optTrans = new System.Windows.Forms.RadioButton();
			this.optRelease = new System.Windows.Forms.RadioButton();
			this.optExternal = new System.Windows.Forms.RadioButton();
			this.optOrdinary = new System.Windows.Forms.RadioButton();
			this.optStart = new System.Windows.Forms.RadioButton();
			this.gbCond = new System.Windows.Forms.GroupBox();
			this.optCond = new System.Windows.Forms.RadioButton();
			this.optNonCond = new System.Windows.Forms.RadioButton();
			this.gbStageName = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtStageName = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.lnkApplyToAll = new System.Windows.Forms.LinkLabel();
			this.btnCnfgrUsrAccessibility = new System.Windows.Forms.Button();
			this.lblConfigure = new System.Windows.Forms.Label();
			this.gbTime = new System.Windows.Forms.GroupBox();
			this.chkIsRecurring = new System.Windows.Forms.CheckBox();
			this.label16 = new System.Windows.Forms.Label();
			this.nudAlertsHrsAfter = new System.Windows.Forms.NumericUpDown();
			this.chkSendAlertAfter = new System.Windows.Forms.CheckBox();
			this.chkPlanFinishDate = new System.Windows.Forms.CheckBox();
			this.lblAlert1 = new System.Windows.Forms.Label();
			this.nudAlertsHrs = new System.Windows.Forms.NumericUpDown();
			this.chkSendAlerts = new System.Windows.Forms.CheckBox();
			this.chkCloseRoutingAuto = new System.Windows.Forms.CheckBox();
			this.nudLeadTime = new System.Windows.Forms.NumericUpDown();
			this.nudWeightage = new System.Windows.Forms.NumericUpDown();
			this.lblLeadTime = new System.Windows.Forms.Label();
			this.lblWeightage = new System.Windows.Forms.Label();
			this.gbRouting = new System.Windows.Forms.GroupBox();
			this.cmbMultiDefaultFromStageUsers = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.chkAppStatusCodeMandatory = new System.Windows.Forms.CheckBox();
			this.chkPhysicalFileMandatory = new System.Windows.Forms.CheckBox();
			this.chkStallWFOldRefDoc = new System.Windows.Forms.CheckBox();
			this.chkTimeLogMandatory = new System.Windows.Forms.CheckBox();
			this.chkGenTransIsMand = new System.Windows.Forms.CheckBox();
			this.chkEnforceSequencing = new System.Windows.Forms.CheckBox();
			this.chkSingleResourceStageClose = new System.Windows.Forms.CheckBox();
			this.cmbDefaultFromStage = new System.Windows.Forms.ComboBox();
			this.cboAllUsers = new System.Windows.Forms.ComboBox();
			this.cboParallell = new System.Windows.Forms.ComboBox();
			this.lblDefaultMail = new System.Windows.Forms.Label();
			this.chkDefaultMail = new System.Windows.Forms.CheckBox();
			this.lblParallell = new System.Windows.Forms.Label();
			this.lblAllUsers = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.lblAllUsers2 = new System.Windows.Forms.Label();
			this.lblParallell2 = new System.Windows.Forms.Label();
			this.gbResponse = new System.Windows.Forms.GroupBox();
			this.cboAccepted = new System.Windows.Forms.ComboBox();
			this.cboRejected = new System.Windows.Forms.ComboBox();
			this.cboMoreInfo = new System.Windows.Forms.ComboBox();
			this.lblRejected = new System.Windows.Forms.Label();
			this.lblMoreInfo = new System.Windows.Forms.Label();
			this.lblAccepted = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txtStageName1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.btnRemove = new System.Windows.Forms.Button();
			this.gbMails = new System.Windows.Forms.GroupBox();
			this.cboStage = new System.Windows.Forms.ComboBox();
			this.lblFromStage = new System.Windows.Forms.Label();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.lambEditor = new WrenchEditorControl.LAMBEditor();
			this.btnInsert = new System.Windows.Forms.Button();
			this.cboProperties = new System.Windows.Forms.ComboBox();
			this.cboObject = new System.Windows.Forms.ComboBox();
			this.lblObject = new System.Windows.Forms.Label();
			this.lblproperties = new System.Windows.Forms.Label();
			this.btnCustMailGroup = new System.Windows.Forms.Button();
			this.xtlCustMailGroup = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnCustMailUsers = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.xtlCustMailRes = new DevExpress.XtraTreeList.TreeList();
			this.CustMailteamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.CustMailStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.CustLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.CustMailUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.txtSubject = new System.Windows.Forms.TextBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.lblMessagw = new System.Windows.Forms.Label();
			this.btnApplyMail = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.txtStageName4 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label14 = new System.Windows.Forms.Label();
			this.txtStageName2 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.gbCheckList = new System.Windows.Forms.GroupBox();
			this.btnCheckList = new System.Windows.Forms.Button();
			this.xtlCheckList = new DevExpress.XtraTreeList.TreeList();
			this.ChkLstWfTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ChkLstStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ChkId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ChkLstDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ChkLstLastEditedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ChkLstLastEditedOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.lnkAssignDList = new System.Windows.Forms.LinkLabel();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.xtlCCGroup = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn9 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn13 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn14 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn15 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn16 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn19 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnCCGroup = new System.Windows.Forms.Button();
			this.btnCCRes = new System.Windows.Forms.Button();
			this.xtlCCRes = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn39 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn40 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn41 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn42 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn43 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn44 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn45 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn46 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn47 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtStageName3 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.gbRes = new System.Windows.Forms.GroupBox();
			this.btnGroup = new System.Windows.Forms.Button();
			this.btnStageUsers = new System.Windows.Forms.Button();
			this.xtlGroups = new DevExpress.XtraTreeList.TreeList();
			this.GroupTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupLastEditedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupLastEditedOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.GroupSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.SendMailGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.LockSequenceGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.xtlResource = new DevExpress.XtraTreeList.TreeList();
			this.ResTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ResStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ResLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ResUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.resGroupCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.resGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ResLastEditedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ResLastEditedOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.RowNum = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.Sequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.riseSequence = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.SendMailUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ricSendMailUser = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.LockSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.chkLockSequence = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.rdbObjSch = new System.Windows.Forms.RadioButton();
			this.rdbSADate = new System.Windows.Forms.RadioButton();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.chkPrjGrp = new System.Windows.Forms.CheckBox();
			this.chkPrjRes = new System.Windows.Forms.CheckBox();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.lambeditorEscalations = new WrenchEditorControl.LAMBEditor();
			this.label6 = new System.Windows.Forms.Label();
			this.xtlExclMailGroup = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcNotificationCalendar = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn10 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.treeListColumn11 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn12 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcNotificationCalendarGrp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ribGrpEscl = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.tlCalendarid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.xtlEscalation = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn17 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn18 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn20 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn21 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.treeListColumn22 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn23 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcNotification = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.ribEscal = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.tlcCalendarid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.btnEscal = new System.Windows.Forms.Button();
			this.btnInsertExcl = new System.Windows.Forms.Button();
			this.cboPropertiesExcl = new System.Windows.Forms.ComboBox();
			this.lblpropertiesExcl = new System.Windows.Forms.Label();
			this.cboObjectExcl = new System.Windows.Forms.ComboBox();
			this.lblObjectExcl = new System.Windows.Forms.Label();
			this.btnExclMailGroup = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.txtMessageExcl = new System.Windows.Forms.TextBox();
			this.txtSubjectExcl = new System.Windows.Forms.TextBox();
			this.lblSubjectExcl = new System.Windows.Forms.Label();
			this.lblMessageExcl = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.panToHideTab = new System.Windows.Forms.Panel();
			this.lblIconBackColor = new System.Windows.Forms.Label();
			this.navStageProp = new DevExpress.XtraNavBar.NavBarControl();
			this.navBarStageProp = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarItemStageDet = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemRoutingRules = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemAdvOpt = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItemStageRes = new DevExpress.XtraNavBar.NavBarItem();
			((System.ComponentModel.ISupportInitialize)(this.riseGroupSequence)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ricSendMailGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLockSequenceGroup)).BeginInit();
			this.pnlImage.SuspendLayout();
			this.panNotCal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictEscalations)).BeginInit();
			this.panMailOpt.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picMailOpt)).BeginInit();
			this.panStageRes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picStageRes)).BeginInit();
			this.panRoutRul.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRoutingRules)).BeginInit();
			this.panStageDet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picStageDet)).BeginInit();
			this.tabStageProp.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageOrigin.SuspendLayout();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdOrigin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvOrigin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiChk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiOrgType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView24)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView25)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView26)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView27)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView28)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView29)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView30)).BeginInit();
			this.panel1.SuspendLayout();
			this.tabPageResponse.SuspendLayout();
			this.groupBox11.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridResponse)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvResponse)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView8)).BeginInit();
			this.gbStageType.SuspendLayout();
			this.gbCond.SuspendLayout();
			this.gbStageName.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.gbTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAlertsHrsAfter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlertsHrs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLeadTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWeightage)).BeginInit();
			this.gbRouting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbMultiDefaultFromStageUsers.Properties)).BeginInit();
			this.gbResponse.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.gbMails.SuspendLayout();
			this.groupBox9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlCustMailGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlCustMailRes)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.gbCheckList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlCheckList)).BeginInit();
			this.tabPage4.SuspendLayout();
			this.groupBox8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlCCGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlCCRes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.gbRes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlGroups)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlResource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.riseSequence)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ricSendMailUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLockSequence)).BeginInit();
			this.tabPage6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox10.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlExclMailGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ribGrpEscl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlEscalation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ribEscal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.navStageProp)).BeginInit();
			this.SuspendLayout();
			// 
			// riseGroupSequence
			// 
			resources.ApplyResources(this.riseGroupSequence, "riseGroupSequence");
			this.riseGroupSequence.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.riseGroupSequence.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.riseGroupSequence.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.riseGroupSequence.Name = "riseGroupSequence";
			// 
			// ricSendMailGroup
			// 
			resources.ApplyResources(this.ricSendMailGroup, "ricSendMailGroup");
			this.ricSendMailGroup.Name = "ricSendMailGroup";
			this.ricSendMailGroup.ValueChecked = 1;
			this.ricSendMailGroup.ValueUnchecked = 0;
			// 
			// chkLockSequenceGroup
			// 
			resources.ApplyResources(this.chkLockSequenceGroup, "chkLockSequenceGroup");
			this.chkLockSequenceGroup.Name = "chkLockSequenceGroup";
			this.chkLockSequenceGroup.ValueChecked = 1;
			this.chkLockSequenceGroup.ValueUnchecked = 0;
			// 
			// pnlImage
			// 
			this.pnlImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlImage.Controls.Add(this.panNotCal);
			this.pnlImage.Controls.Add(this.panMailOpt);
			this.pnlImage.Controls.Add(this.panStageRes);
			this.pnlImage.Controls.Add(this.panRoutRul);
			this.pnlImage.Controls.Add(this.panStageDet);
			resources.ApplyResources(this.pnlImage, "pnlImage");
			this.pnlImage.Name = "pnlImage";
			// 
			// panNotCal
			// 
			this.panNotCal.Controls.Add(this.lblEscalationsandNotifications);
			this.panNotCal.Controls.Add(this.pictEscalations);
			resources.ApplyResources(this.panNotCal, "panNotCal");
			this.panNotCal.Name = "panNotCal";
			// 
			// lblEscalationsandNotifications
			// 
			resources.ApplyResources(this.lblEscalationsandNotifications, "lblEscalationsandNotifications");
			this.lblEscalationsandNotifications.Name = "lblEscalationsandNotifications";
			this.lblEscalationsandNotifications.Click += new System.EventHandler(this.lblEscalationsandNotifications_Click);
			// 
			// pictEscalations
			// 
			this.pictEscalations.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.pictEscalations, "pictEscalations");
			this.pictEscalations.Name = "pictEscalations";
			this.pictEscalations.TabStop = false;
			this.pictEscalations.Click += new System.EventHandler(this.pictEscalationsClick);
			// 
			// panMailOpt
			// 
			this.panMailOpt.Controls.Add(this.picMailOpt);
			this.panMailOpt.Controls.Add(this.lblMailRules);
			resources.ApplyResources(this.panMailOpt, "panMailOpt");
			this.panMailOpt.Name = "panMailOpt";
			this.panMailOpt.Paint += new System.Windows.Forms.PaintEventHandler(this.panMailOpt_Paint);
			this.panMailOpt.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panMailOpt_MouseClick);
			// 
			// picMailOpt
			// 
			this.picMailOpt.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.picMailOpt, "picMailOpt");
			this.picMailOpt.Name = "picMailOpt";
			this.picMailOpt.TabStop = false;
			this.picMailOpt.Click += new System.EventHandler(this.picMailOpt_Click);
			this.picMailOpt.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picMailOpt_MouseClick);
			// 
			// lblMailRules
			// 
			resources.ApplyResources(this.lblMailRules, "lblMailRules");
			this.lblMailRules.Name = "lblMailRules";
			this.lblMailRules.Click += new System.EventHandler(this.label6_Click_1);
			this.lblMailRules.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblMailRules_MouseClick);
			// 
			// panStageRes
			// 
			this.panStageRes.Controls.Add(this.lblStageRes);
			this.panStageRes.Controls.Add(this.picStageRes);
			resources.ApplyResources(this.panStageRes, "panStageRes");
			this.panStageRes.Name = "panStageRes";
			this.panStageRes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageRes_MouseClick);
			// 
			// lblStageRes
			// 
			resources.ApplyResources(this.lblStageRes, "lblStageRes");
			this.lblStageRes.Name = "lblStageRes";
			this.lblStageRes.Click += new System.EventHandler(this.lblStageRes_Click);
			this.lblStageRes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageRes_MouseClick);
			// 
			// picStageRes
			// 
			this.picStageRes.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.picStageRes, "picStageRes");
			this.picStageRes.Name = "picStageRes";
			this.picStageRes.TabStop = false;
			this.picStageRes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageRes_MouseClick);
			// 
			// panRoutRul
			// 
			this.panRoutRul.Controls.Add(this.lblRoutingRules);
			this.panRoutRul.Controls.Add(this.picRoutingRules);
			resources.ApplyResources(this.panRoutRul, "panRoutRul");
			this.panRoutRul.Name = "panRoutRul";
			this.panRoutRul.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picRoutingRules_MouseClick);
			// 
			// lblRoutingRules
			// 
			resources.ApplyResources(this.lblRoutingRules, "lblRoutingRules");
			this.lblRoutingRules.Name = "lblRoutingRules";
			this.lblRoutingRules.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picRoutingRules_MouseClick);
			// 
			// picRoutingRules
			// 
			this.picRoutingRules.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.picRoutingRules, "picRoutingRules");
			this.picRoutingRules.Name = "picRoutingRules";
			this.picRoutingRules.TabStop = false;
			this.picRoutingRules.Click += new System.EventHandler(this.picRoutingRules_Click);
			this.picRoutingRules.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picRoutingRules_MouseClick);
			// 
			// panStageDet
			// 
			this.panStageDet.Controls.Add(this.lblStageDet);
			this.panStageDet.Controls.Add(this.picStageDet);
			resources.ApplyResources(this.panStageDet, "panStageDet");
			this.panStageDet.Name = "panStageDet";
			this.panStageDet.Paint += new System.Windows.Forms.PaintEventHandler(this.panStageDet_Paint);
			this.panStageDet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageDet_MouseClick);
			// 
			// lblStageDet
			// 
			resources.ApplyResources(this.lblStageDet, "lblStageDet");
			this.lblStageDet.Name = "lblStageDet";
			this.lblStageDet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageDet_MouseClick);
			// 
			// picStageDet
			// 
			this.picStageDet.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.picStageDet, "picStageDet");
			this.picStageDet.Name = "picStageDet";
			this.picStageDet.TabStop = false;
			this.picStageDet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picStageDet_MouseClick);
			// 
			// tabStageProp
			// 
			resources.ApplyResources(this.tabStageProp, "tabStageProp");
			this.tabStageProp.Controls.Add(this.tabPage1);
			this.tabStageProp.Controls.Add(this.tabPage2);
			this.tabStageProp.Controls.Add(this.tabPage5);
			this.tabStageProp.Controls.Add(this.tabPage3);
			this.tabStageProp.Controls.Add(this.tabPage4);
			this.tabStageProp.Controls.Add(this.tabPage6);
			this.tabStageProp.Name = "tabStageProp";
			this.tabStageProp.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage1.Controls.Add(this.tabControl1);
			this.tabPage1.Controls.Add(this.gbStageType);
			this.tabPage1.Controls.Add(this.gbCond);
			this.tabPage1.Controls.Add(this.gbStageName);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageOrigin);
			this.tabControl1.Controls.Add(this.tabPageResponse);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPageOrigin
			// 
			this.tabPageOrigin.Controls.Add(this.groupBox7);
			resources.ApplyResources(this.tabPageOrigin, "tabPageOrigin");
			this.tabPageOrigin.Name = "tabPageOrigin";
			this.tabPageOrigin.UseVisualStyleBackColor = true;
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.btnRemoveOrigin);
			this.groupBox7.Controls.Add(this.btnOriginDetails);
			this.groupBox7.Controls.Add(this.grdOrigin);
			this.groupBox7.Controls.Add(this.panel1);
			this.groupBox7.Controls.Add(this.label10);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// btnRemoveOrigin
			// 
			resources.ApplyResources(this.btnRemoveOrigin, "btnRemoveOrigin");
			this.btnRemoveOrigin.Name = "btnRemoveOrigin";
			this.btnRemoveOrigin.UseVisualStyleBackColor = true;
			this.btnRemoveOrigin.Click += new System.EventHandler(this.btnRemoveOrigin_Click);
			// 
			// btnOriginDetails
			// 
			resources.ApplyResources(this.btnOriginDetails, "btnOriginDetails");
			this.btnOriginDetails.Name = "btnOriginDetails";
			this.btnOriginDetails.UseVisualStyleBackColor = true;
			this.btnOriginDetails.Click += new System.EventHandler(this.btnOriginDetails_Click);
			// 
			// grdOrigin
			// 
			this.grdOrigin.AllowDrop = true;
			resources.ApplyResources(this.grdOrigin, "grdOrigin");
			this.grdOrigin.MainView = this.gvOrigin;
			this.grdOrigin.Name = "grdOrigin";
			this.grdOrigin.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiOrgType,
            this.rpiChk});
			this.grdOrigin.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvOrigin,
            this.gridView24,
            this.gridView25,
            this.gridView26,
            this.gridView27,
            this.gridView28,
            this.gridView29,
            this.gridView30});
			// 
			// gvOrigin
			// 
			this.gvOrigin.Appearance.GroupPanel.BackColor = ((System.Drawing.Color)(resources.GetObject("gvOrigin.Appearance.GroupPanel.BackColor")));
			this.gvOrigin.Appearance.GroupPanel.ForeColor = ((System.Drawing.Color)(resources.GetObject("gvOrigin.Appearance.GroupPanel.ForeColor")));
			this.gvOrigin.Appearance.GroupPanel.Options.UseBackColor = true;
			this.gvOrigin.Appearance.GroupPanel.Options.UseForeColor = true;
			this.gvOrigin.Appearance.GroupRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gvOrigin.Appearance.GroupRow.BackColor")));
			this.gvOrigin.Appearance.GroupRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gvOrigin.Appearance.GroupRow.ForeColor")));
			this.gvOrigin.Appearance.GroupRow.Options.UseBackColor = true;
			this.gvOrigin.Appearance.GroupRow.Options.UseForeColor = true;
			this.gvOrigin.Appearance.HeaderPanel.BackColor = ((System.Drawing.Color)(resources.GetObject("gvOrigin.Appearance.HeaderPanel.BackColor")));
			this.gvOrigin.Appearance.HeaderPanel.Options.UseBackColor = true;
			this.gvOrigin.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcChk,
            this.gcOriginCode,
            this.gcOriginName,
            this.gcOriginType});
			this.gvOrigin.GridControl = this.grdOrigin;
			this.gvOrigin.GroupCount = 1;
			resources.ApplyResources(this.gvOrigin, "gvOrigin");
			this.gvOrigin.Name = "gvOrigin";
			this.gvOrigin.OptionsMenu.EnableGroupPanelMenu = false;
			this.gvOrigin.OptionsMenu.ShowGroupSortSummaryItems = false;
			this.gvOrigin.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gvOrigin.OptionsView.ShowGroupPanel = false;
			this.gvOrigin.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gcOriginType, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// gcChk
			// 
			resources.ApplyResources(this.gcChk, "gcChk");
			this.gcChk.ColumnEdit = this.rpiChk;
			this.gcChk.FieldName = "SELECTED";
			this.gcChk.Name = "gcChk";
			this.gcChk.OptionsColumn.AllowMove = false;
			this.gcChk.OptionsColumn.AllowSize = false;
			// 
			// rpiChk
			// 
			resources.ApplyResources(this.rpiChk, "rpiChk");
			this.rpiChk.Name = "rpiChk";
			this.rpiChk.ValueChecked = 1;
			this.rpiChk.ValueUnchecked = 0;
			// 
			// gcOriginCode
			// 
			resources.ApplyResources(this.gcOriginCode, "gcOriginCode");
			this.gcOriginCode.FieldName = "ORIGIN_CODE";
			this.gcOriginCode.Name = "gcOriginCode";
			this.gcOriginCode.OptionsColumn.AllowEdit = false;
			this.gcOriginCode.OptionsColumn.AllowMove = false;
			this.gcOriginCode.OptionsColumn.ReadOnly = true;
			// 
			// gcOriginName
			// 
			resources.ApplyResources(this.gcOriginName, "gcOriginName");
			this.gcOriginName.FieldName = "ORIGIN_NAME";
			this.gcOriginName.Name = "gcOriginName";
			this.gcOriginName.OptionsColumn.AllowEdit = false;
			this.gcOriginName.OptionsColumn.AllowShowHide = false;
			this.gcOriginName.OptionsColumn.ReadOnly = true;
			this.gcOriginName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gcOriginType
			// 
			resources.ApplyResources(this.gcOriginType, "gcOriginType");
			this.gcOriginType.ColumnEdit = this.rpiOrgType;
			this.gcOriginType.FieldName = "ORIGIN";
			this.gcOriginType.Name = "gcOriginType";
			this.gcOriginType.OptionsColumn.AllowEdit = false;
			this.gcOriginType.OptionsColumn.AllowMove = false;
			this.gcOriginType.OptionsColumn.AllowShowHide = false;
			this.gcOriginType.OptionsColumn.ReadOnly = true;
			this.gcOriginType.OptionsColumn.ShowInCustomizationForm = false;
			this.gcOriginType.OptionsFilter.AllowAutoFilter = false;
			this.gcOriginType.OptionsFilter.AllowFilter = false;
			this.gcOriginType.OptionsFilter.ImmediateUpdateAutoFilter = false;
			this.gcOriginType.OptionsFilter.ImmediateUpdatePopupDateFilterOnCheck = DevExpress.Utils.DefaultBoolean.False;
			// 
			// rpiOrgType
			// 
			resources.ApplyResources(this.rpiOrgType, "rpiOrgType");
			this.rpiOrgType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.rpiOrgType.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("rpiOrgType.Items"), resources.GetObject("rpiOrgType.Items1"), ((int)(resources.GetObject("rpiOrgType.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("rpiOrgType.Items3"), resources.GetObject("rpiOrgType.Items4"), ((int)(resources.GetObject("rpiOrgType.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("rpiOrgType.Items6"), resources.GetObject("rpiOrgType.Items7"), ((int)(resources.GetObject("rpiOrgType.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("rpiOrgType.Items9"), resources.GetObject("rpiOrgType.Items10"), ((int)(resources.GetObject("rpiOrgType.Items11"))))});
			this.rpiOrgType.Name = "rpiOrgType";
			// 
			// gridView24
			// 
			this.gridView24.GridControl = this.grdOrigin;
			this.gridView24.Name = "gridView24";
			// 
			// gridView25
			// 
			this.gridView25.GridControl = this.grdOrigin;
			this.gridView25.Name = "gridView25";
			// 
			// gridView26
			// 
			this.gridView26.GridControl = this.grdOrigin;
			this.gridView26.Name = "gridView26";
			// 
			// gridView27
			// 
			this.gridView27.GridControl = this.grdOrigin;
			this.gridView27.Name = "gridView27";
			// 
			// gridView28
			// 
			this.gridView28.GridControl = this.grdOrigin;
			this.gridView28.Name = "gridView28";
			// 
			// gridView29
			// 
			this.gridView29.GridControl = this.grdOrigin;
			this.gridView29.Name = "gridView29";
			// 
			// gridView30
			// 
			this.gridView30.GridControl = this.grdOrigin;
			this.gridView30.Name = "gridView30";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label9);
			this.panel1.Controls.Add(this.txtOrgType);
			this.panel1.Controls.Add(this.txtOrgName);
			this.panel1.Controls.Add(this.btnRemoveOrg);
			this.panel1.Controls.Add(this.btnOrginSelect);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// txtOrgType
			// 
			resources.ApplyResources(this.txtOrgType, "txtOrgType");
			this.txtOrgType.Name = "txtOrgType";
			this.txtOrgType.ReadOnly = true;
			// 
			// txtOrgName
			// 
			resources.ApplyResources(this.txtOrgName, "txtOrgName");
			this.txtOrgName.Name = "txtOrgName";
			this.txtOrgName.ReadOnly = true;
			// 
			// btnRemoveOrg
			// 
			resources.ApplyResources(this.btnRemoveOrg, "btnRemoveOrg");
			this.btnRemoveOrg.Name = "btnRemoveOrg";
			this.btnRemoveOrg.UseVisualStyleBackColor = true;
			this.btnRemoveOrg.Click += new System.EventHandler(this.btnRemoveOrg_Click);
			// 
			// btnOrginSelect
			// 
			resources.ApplyResources(this.btnOrginSelect, "btnOrginSelect");
			this.btnOrginSelect.Name = "btnOrginSelect";
			this.btnOrginSelect.UseVisualStyleBackColor = true;
			this.btnOrginSelect.Click += new System.EventHandler(this.btnOrginSelect_Click);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label10.Name = "label10";
			// 
			// tabPageResponse
			// 
			this.tabPageResponse.Controls.Add(this.groupBox11);
			resources.ApplyResources(this.tabPageResponse, "tabPageResponse");
			this.tabPageResponse.Name = "tabPageResponse";
			this.tabPageResponse.UseVisualStyleBackColor = true;
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.btnRemoveResponse);
			this.groupBox11.Controls.Add(this.btnResponseDetails);
			this.groupBox11.Controls.Add(this.gridResponse);
			this.groupBox11.Controls.Add(this.label20);
			resources.ApplyResources(this.groupBox11, "groupBox11");
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.TabStop = false;
			// 
			// btnRemoveResponse
			// 
			resources.ApplyResources(this.btnRemoveResponse, "btnRemoveResponse");
			this.btnRemoveResponse.Name = "btnRemoveResponse";
			this.btnRemoveResponse.UseVisualStyleBackColor = true;
			this.btnRemoveResponse.Click += new System.EventHandler(this.btnRemoveResponse_Click);
			// 
			// btnResponseDetails
			// 
			resources.ApplyResources(this.btnResponseDetails, "btnResponseDetails");
			this.btnResponseDetails.Name = "btnResponseDetails";
			this.btnResponseDetails.UseVisualStyleBackColor = true;
			this.btnResponseDetails.Click += new System.EventHandler(this.btnResponseDetails_Click);
			// 
			// gridResponse
			// 
			this.gridResponse.AllowDrop = true;
			resources.ApplyResources(this.gridResponse, "gridResponse");
			this.gridResponse.MainView = this.gvResponse;
			this.gridResponse.Name = "gridResponse";
			this.gridResponse.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBox1,
            this.repositoryItemCheckEdit1});
			this.gridResponse.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvResponse,
            this.gridView2,
            this.gridView3,
            this.gridView4,
            this.gridView5,
            this.gridView6,
            this.gridView7,
            this.gridView8});
			// 
			// gvResponse
			// 
			this.gvResponse.Appearance.GroupPanel.Options.UseBackColor = true;
			this.gvResponse.Appearance.GroupPanel.Options.UseForeColor = true;
			this.gvResponse.Appearance.GroupRow.Options.UseBackColor = true;
			this.gvResponse.Appearance.GroupRow.Options.UseForeColor = true;
			this.gvResponse.Appearance.HeaderPanel.Options.UseBackColor = true;
			this.gvResponse.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3});
			this.gvResponse.GridControl = this.gridResponse;
			resources.ApplyResources(this.gvResponse, "gvResponse");
			this.gvResponse.Name = "gvResponse";
			this.gvResponse.OptionsMenu.EnableGroupPanelMenu = false;
			this.gvResponse.OptionsMenu.ShowGroupSortSummaryItems = false;
			this.gvResponse.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gvResponse.OptionsView.ShowGroupPanel = false;
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.ColumnEdit = this.repositoryItemCheckEdit1;
			this.gridColumn1.FieldName = "SELECTED";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.AllowMove = false;
			this.gridColumn1.OptionsColumn.AllowSize = false;
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.ValueChecked = 1;
			this.repositoryItemCheckEdit1.ValueUnchecked = 0;
			// 
			// gridColumn2
			// 
			resources.ApplyResources(this.gridColumn2, "gridColumn2");
			this.gridColumn2.FieldName = "RESPONSE_CODE";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.OptionsColumn.AllowEdit = false;
			this.gridColumn2.OptionsColumn.AllowMove = false;
			this.gridColumn2.OptionsColumn.ReadOnly = true;
			// 
			// gridColumn3
			// 
			resources.ApplyResources(this.gridColumn3, "gridColumn3");
			this.gridColumn3.FieldName = "RESPONSE";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.OptionsColumn.AllowEdit = false;
			this.gridColumn3.OptionsColumn.AllowMove = false;
			this.gridColumn3.OptionsColumn.AllowShowHide = false;
			this.gridColumn3.OptionsColumn.ReadOnly = true;
			this.gridColumn3.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemImageComboBox1
			// 
			resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
			this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), resources.GetObject("repositoryItemImageComboBox1.Items1"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items3"), resources.GetObject("repositoryItemImageComboBox1.Items4"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items6"), resources.GetObject("repositoryItemImageComboBox1.Items7"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items9"), resources.GetObject("repositoryItemImageComboBox1.Items10"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items11"))))});
			this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
			// 
			// gridView2
			// 
			this.gridView2.GridControl = this.gridResponse;
			this.gridView2.Name = "gridView2";
			// 
			// gridView3
			// 
			this.gridView3.GridControl = this.gridResponse;
			this.gridView3.Name = "gridView3";
			// 
			// gridView4
			// 
			this.gridView4.GridControl = this.gridResponse;
			this.gridView4.Name = "gridView4";
			// 
			// gridView5
			// 
			this.gridView5.GridControl = this.gridResponse;
			this.gridView5.Name = "gridView5";
			// 
			// gridView6
			// 
			this.gridView6.GridControl = this.gridResponse;
			this.gridView6.Name = "gridView6";
			// 
			// gridView7
			// 
			this.gridView7.GridControl = this.gridResponse;
			this.gridView7.Name = "gridView7";
			// 
			// gridView8
			// 
			this.gridView8.GridControl = this.gridResponse;
			this.gridView8.Name = "gridView8";
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label20.Name = "label20";
			// 
			// gbStageType
			// 
			this.gbStageType.Controls.Add(this.chkReceiptStage);
			this.gbStageType.Controls.Add(this.lblTransStage);
			this.gbStageType.Controls.Add(this.lblApprStage);
			this.gbStageType.Controls.Add(this.lblRelStage);
			this.gbStageType.Controls.Add(this.lblOrdStage);
			this.gbStageType.Controls.Add(this.lblStarStage);
			this.gbStageType.Controls.Add(this.optTrans);
			this.gbStageType.Controls.Add(this.optRelease);
			this.gbStageType.Controls.Add(this.optExternal);
			this.gbStageType.Controls.Add(this.optOrdinary);
			this.gbStageType.Controls.Add(this.optStart);
			resources.ApplyResources(this.gbStageType, "gbStageType");
			this.gbStageType.Name = "gbStageType";
			this.gbStageType.TabStop = false;
			// 
			// chkReceiptStage
			// 
			resources.ApplyResources(this.chkReceiptStage, "chkReceiptStage");
			this.chkReceiptStage.Name = "chkReceiptStage";
			this.chkReceiptStage.UseVisualStyleBackColor = true;
			// 
			// lblTransStage
			// 
			resources.ApplyResources(this.lblTransStage, "lblTransStage");
			this.lblTransStage.Name = "lblTransStage";
			// 
			// lblApprStage
			// 
			resources.ApplyResources(this.lblApprStage, "lblApprStage");
			this.lblApprStage.Name = "lblApprStage";
			this.lblApprStage.Click += new System.EventHandler(this.lblApprStage_Click);
			// 
			// lblRelStage
			// 
			resources.ApplyResources(this.lblRelStage, "lblRelStage");
			this.lblRelStage.Name = "lblRelStage";
			this.lblRelStage.Click += new System.EventHandler(this.lblRelStage_Click);
			// 
			// lblOrdStage
			// 
			resources.ApplyResources(this.lblOrdStage, "lblOrdStage");
			this.lblOrdStage.Name = "lblOrdStage";
			this.lblOrdStage.Click += new System.EventHandler(this.lblOrdStage_Click);
			// 
			// lblStarStage
			// 
			resources.ApplyResources(this.lblStarStage, "lblStarStage");
			this.lblStarStage.Name = "lblStarStage";
			this.lblStarStage.Click += new System.EventHandler(this.lblStarStage_Click);
			// 
			// optTrans
			// 
			resources.ApplyResources(this.optTrans, "optTrans");
			this.optTrans.Name = "optTrans";
			this.optTrans.CheckedChanged += new System.EventHandler(this.optTrans_CheckedChanged);
			// 
			// optRelease
			// 
			resources.ApplyResources(this.optRelease, "optRelease");
			this.optRelease.Name = "optRelease";
			this.optRelease.CheckedChanged += new System.EventHandler(this.optRelease_CheckedChanged);
			// 
			// optExternal
			// 
			resources.ApplyResources(this.optExternal, "optExternal");
			this.optExternal.Name = "optExternal";
			this.optExternal.CheckedChanged += new System.EventHandler(this.optExternal_CheckedChanged);
			// 
			// optOrdinary
			// 
			this.optOrdinary.Checked = true;
			resources.ApplyResources(this.optOrdinary, "optOrdinary");
			this.optOrdinary.Name = "optOrdinary";
			this.optOrdinary.TabStop = true;
			this.optOrdinary.CheckedChanged += new System.EventHandler(this.optOrdinary_CheckedChanged);
			// 
			// optStart
			// 
			resources.ApplyResources(this.optStart, "optStart");
			this.optStart.Name = "optStart";
			this.optStart.CheckedChanged += new System.EventHandler(this.optStart_CheckedChanged);
			// 
			// gbCond
			// 
			this.gbCond.Controls.Add(this.optCond);
			this.gbCond.Controls.Add(this.optNonCond);
			resources.ApplyResources(this.gbCond, "gbCond");
			this.gbCond.Name = "gbCond";
			this.gbCond.TabStop = false;
			// 
			// optCond
			// 
			resources.ApplyResources(this.optCond, "optCond");
			this.optCond.Name = "optCond";
			this.optCond.CheckedChanged += new System.EventHandler(this.optCond_CheckedChanged);
			this.optCond.Click += new System.EventHandler(this.optCond_Click);
			// 
			// optNonCond
			// 
			this.optNonCond.Checked = true;
			resources.ApplyResources(this.optNonCond, "optNonCond");
			this.optNonCond.Name = "optNonCond";
			this.optNonCond.TabStop = true;
			this.optNonCond.CheckedChanged += new System.EventHandler(this.optNonCond_CheckedChanged);
			this.optNonCond.Click += new System.EventHandler(this.optNonCond_Click);
			// 
			// gbStageName
			// 
			this.gbStageName.Controls.Add(this.label12);
			this.gbStageName.Controls.Add(this.txtStageName);
			resources.ApplyResources(this.gbStageName, "gbStageName");
			this.gbStageName.Name = "gbStageName";
			this.gbStageName.TabStop = false;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// txtStageName
			// 
			resources.ApplyResources(this.txtStageName, "txtStageName");
			this.txtStageName.Name = "txtStageName";
			// 
			// tabPage2
			// 
			this.tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage2.Controls.Add(this.groupBox6);
			this.tabPage2.Controls.Add(this.gbTime);
			this.tabPage2.Controls.Add(this.gbRouting);
			this.tabPage2.Controls.Add(this.gbResponse);
			this.tabPage2.Controls.Add(this.groupBox1);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.lnkApplyToAll);
			this.groupBox6.Controls.Add(this.btnCnfgrUsrAccessibility);
			this.groupBox6.Controls.Add(this.lblConfigure);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// lnkApplyToAll
			// 
			resources.ApplyResources(this.lnkApplyToAll, "lnkApplyToAll");
			this.lnkApplyToAll.Name = "lnkApplyToAll";
			this.lnkApplyToAll.TabStop = true;
			this.lnkApplyToAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// btnCnfgrUsrAccessibility
			// 
			resources.ApplyResources(this.btnCnfgrUsrAccessibility, "btnCnfgrUsrAccessibility");
			this.btnCnfgrUsrAccessibility.Name = "btnCnfgrUsrAccessibility";
			this.btnCnfgrUsrAccessibility.UseVisualStyleBackColor = true;
			this.btnCnfgrUsrAccessibility.Click += new System.EventHandler(this.btnCnfgrUsrAccessibility_Click);
			// 
			// lblConfigure
			// 
			resources.ApplyResources(this.lblConfigure, "lblConfigure");
			this.lblConfigure.Name = "lblConfigure";
			// 
			// gbTime
			// 
			this.gbTime.Controls.Add(this.chkIsRecurring);
			this.gbTime.Controls.Add(this.label16);
			this.gbTime.Controls.Add(this.nudAlertsHrsAfter);
			this.gbTime.Controls.Add(this.chkSendAlertAfter);
			this.gbTime.Controls.Add(this.chkPlanFinishDate);
			this.gbTime.Controls.Add(this.lblAlert1);
			this.gbTime.Controls.Add(this.nudAlertsHrs);
			this.gbTime.Controls.Add(this.chkSendAlerts);
			this.gbTime.Controls.Add(this.chkCloseRoutingAuto);
			this.gbTime.Controls.Add(this.nudLeadTime);
			this.gbTime.Controls.Add(this.nudWeightage);
			this.gbTime.Controls.Add(this.lblLeadTime);
			this.gbTime.Controls.Add(this.lblWeightage);
			resources.ApplyResources(this.gbTime, "gbTime");
			this.gbTime.Name = "gbTime";
			this.gbTime.TabStop = false;
			// 
			// chkIsRecurring
			// 
			resources.ApplyResources(this.chkIsRecurring, "chkIsRecurring");
			this.chkIsRecurring.Name = "chkIsRecurring";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// nudAlertsHrsAfter
			// 
			resources.ApplyResources(this.nudAlertsHrsAfter, "nudAlertsHrsAfter");
			this.nudAlertsHrsAfter.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudAlertsHrsAfter.Name = "nudAlertsHrsAfter";
			this.nudAlertsHrsAfter.Validating += new System.ComponentModel.CancelEventHandler(this.nudAlertsHrsAfter_Validating);
			// 
			// chkSendAlertAfter
			// 
			resources.ApplyResources(this.chkSendAlertAfter, "chkSendAlertAfter");
			this.chkSendAlertAfter.Name = "chkSendAlertAfter";
			this.chkSendAlertAfter.CheckStateChanged += new System.EventHandler(this.chkSendAlertAfter_CheckStateChanged);
			// 
			// chkPlanFinishDate
			// 
			this.chkPlanFinishDate.Checked = true;
			this.chkPlanFinishDate.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chkPlanFinishDate, "chkPlanFinishDate");
			this.chkPlanFinishDate.Name = "chkPlanFinishDate";
			// 
			// lblAlert1
			// 
			resources.ApplyResources(this.lblAlert1, "lblAlert1");
			this.lblAlert1.Name = "lblAlert1";
			// 
			// nudAlertsHrs
			// 
			resources.ApplyResources(this.nudAlertsHrs, "nudAlertsHrs");
			this.nudAlertsHrs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudAlertsHrs.Name = "nudAlertsHrs";
			this.nudAlertsHrs.Validating += new System.ComponentModel.CancelEventHandler(this.nudAlertsHrs_Validating);
			// 
			// chkSendAlerts
			// 
			resources.ApplyResources(this.chkSendAlerts, "chkSendAlerts");
			this.chkSendAlerts.Name = "chkSendAlerts";
			this.chkSendAlerts.CheckedChanged += new System.EventHandler(this.chkSendAlerts_CheckedChanged);
			// 
			// chkCloseRoutingAuto
			// 
			resources.ApplyResources(this.chkCloseRoutingAuto, "chkCloseRoutingAuto");
			this.chkCloseRoutingAuto.Name = "chkCloseRoutingAuto";
			// 
			// nudLeadTime
			// 
			this.nudLeadTime.DecimalPlaces = 2;
			resources.ApplyResources(this.nudLeadTime, "nudLeadTime");
			this.nudLeadTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudLeadTime.Name = "nudLeadTime";
			this.nudLeadTime.Validating += new System.ComponentModel.CancelEventHandler(this.nudLeadTime_Validating);
			// 
			// nudWeightage
			// 
			resources.ApplyResources(this.nudWeightage, "nudWeightage");
			this.nudWeightage.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.nudWeightage.Name = "nudWeightage";
			this.nudWeightage.Validating += new System.ComponentModel.CancelEventHandler(this.nudWeightage_Validating);
			// 
			// lblLeadTime
			// 
			this.lblLeadTime.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblLeadTime, "lblLeadTime");
			this.lblLeadTime.Name = "lblLeadTime";
			// 
			// lblWeightage
			// 
			resources.ApplyResources(this.lblWeightage, "lblWeightage");
			this.lblWeightage.Name = "lblWeightage";
			// 
			// gbRouting
			// 
			this.gbRouting.Controls.Add(this.cmbMultiDefaultFromStageUsers);
			this.gbRouting.Controls.Add(this.chkAppStatusCodeMandatory);
			this.gbRouting.Controls.Add(this.chkPhysicalFileMandatory);
			this.gbRouting.Controls.Add(this.chkStallWFOldRefDoc);
			this.gbRouting.Controls.Add(this.chkTimeLogMandatory);
			this.gbRouting.Controls.Add(this.chkGenTransIsMand);
			this.gbRouting.Controls.Add(this.chkEnforceSequencing);
			this.gbRouting.Controls.Add(this.chkSingleResourceStageClose);
			this.gbRouting.Controls.Add(this.cmbDefaultFromStage);
			this.gbRouting.Controls.Add(this.cboAllUsers);
			this.gbRouting.Controls.Add(this.cboParallell);
			this.gbRouting.Controls.Add(this.lblDefaultMail);
			this.gbRouting.Controls.Add(this.chkDefaultMail);
			this.gbRouting.Controls.Add(this.lblParallell);
			this.gbRouting.Controls.Add(this.lblAllUsers);
			this.gbRouting.Controls.Add(this.label17);
			this.gbRouting.Controls.Add(this.lblAllUsers2);
			this.gbRouting.Controls.Add(this.lblParallell2);
			resources.ApplyResources(this.gbRouting, "gbRouting");
			this.gbRouting.Name = "gbRouting";
			this.gbRouting.TabStop = false;
			// 
			// cmbMultiDefaultFromStageUsers
			// 
			resources.ApplyResources(this.cmbMultiDefaultFromStageUsers, "cmbMultiDefaultFromStageUsers");
			this.cmbMultiDefaultFromStageUsers.Name = "cmbMultiDefaultFromStageUsers";
			this.cmbMultiDefaultFromStageUsers.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("cmbMultiDefaultFromStageUsers.Properties.Appearance.BackColor")));
			this.cmbMultiDefaultFromStageUsers.Properties.Appearance.Options.UseBackColor = true;
			this.cmbMultiDefaultFromStageUsers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbMultiDefaultFromStageUsers.Properties.Buttons"))))});
			this.cmbMultiDefaultFromStageUsers.Properties.SelectAllItemVisible = false;
			// 
			// chkAppStatusCodeMandatory
			// 
			resources.ApplyResources(this.chkAppStatusCodeMandatory, "chkAppStatusCodeMandatory");
			this.chkAppStatusCodeMandatory.Name = "chkAppStatusCodeMandatory";
			this.chkAppStatusCodeMandatory.UseVisualStyleBackColor = true;
			// 
			// chkPhysicalFileMandatory
			// 
			resources.ApplyResources(this.chkPhysicalFileMandatory, "chkPhysicalFileMandatory");
			this.chkPhysicalFileMandatory.Name = "chkPhysicalFileMandatory";
			this.chkPhysicalFileMandatory.UseVisualStyleBackColor = true;
			// 
			// chkStallWFOldRefDoc
			// 
			resources.ApplyResources(this.chkStallWFOldRefDoc, "chkStallWFOldRefDoc");
			this.chkStallWFOldRefDoc.Name = "chkStallWFOldRefDoc";
			this.chkStallWFOldRefDoc.UseVisualStyleBackColor = true;
			// 
			// chkTimeLogMandatory
			// 
			resources.ApplyResources(this.chkTimeLogMandatory, "chkTimeLogMandatory");
			this.chkTimeLogMandatory.Name = "chkTimeLogMandatory";
			this.chkTimeLogMandatory.UseVisualStyleBackColor = true;
			// 
			// chkGenTransIsMand
			// 
			resources.ApplyResources(this.chkGenTransIsMand, "chkGenTransIsMand");
			this.chkGenTransIsMand.Name = "chkGenTransIsMand";
			this.chkGenTransIsMand.UseVisualStyleBackColor = true;
			// 
			// chkEnforceSequencing
			// 
			resources.ApplyResources(this.chkEnforceSequencing, "chkEnforceSequencing");
			this.chkEnforceSequencing.Name = "chkEnforceSequencing";
			this.chkEnforceSequencing.UseVisualStyleBackColor = true;
			this.chkEnforceSequencing.CheckedChanged += new System.EventHandler(this.chkEnforceSequencing_CheckedChanged);
			// 
			// chkSingleResourceStageClose
			// 
			resources.ApplyResources(this.chkSingleResourceStageClose, "chkSingleResourceStageClose");
			this.chkSingleResourceStageClose.Name = "chkSingleResourceStageClose";
			this.chkSingleResourceStageClose.UseVisualStyleBackColor = true;
			// 
			// cmbDefaultFromStage
			// 
			this.cmbDefaultFromStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDefaultFromStage.FormattingEnabled = true;
			this.cmbDefaultFromStage.Items.AddRange(new object[] {
            resources.GetString("cmbDefaultFromStage.Items"),
            resources.GetString("cmbDefaultFromStage.Items1")});
			resources.ApplyResources(this.cmbDefaultFromStage, "cmbDefaultFromStage");
			this.cmbDefaultFromStage.Name = "cmbDefaultFromStage";
			this.cmbDefaultFromStage.SelectedIndexChanged += new System.EventHandler(this.cboAllUsers_SelectedIndexChanged);
			// 
			// cboAllUsers
			// 
			this.cboAllUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAllUsers.FormattingEnabled = true;
			this.cboAllUsers.Items.AddRange(new object[] {
            resources.GetString("cboAllUsers.Items"),
            resources.GetString("cboAllUsers.Items1")});
			resources.ApplyResources(this.cboAllUsers, "cboAllUsers");
			this.cboAllUsers.Name = "cboAllUsers";
			this.cboAllUsers.SelectedIndexChanged += new System.EventHandler(this.cboAllUsers_SelectedIndexChanged);
			// 
			// cboParallell
			// 
			this.cboParallell.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboParallell.FormattingEnabled = true;
			this.cboParallell.Items.AddRange(new object[] {
            resources.GetString("cboParallell.Items"),
            resources.GetString("cboParallell.Items1")});
			resources.ApplyResources(this.cboParallell, "cboParallell");
			this.cboParallell.Name = "cboParallell";
			// 
			// lblDefaultMail
			// 
			resources.ApplyResources(this.lblDefaultMail, "lblDefaultMail");
			this.lblDefaultMail.Name = "lblDefaultMail";
			this.lblDefaultMail.Click += new System.EventHandler(this.lblDefaultMail_Click);
			// 
			// chkDefaultMail
			// 
			resources.ApplyResources(this.chkDefaultMail, "chkDefaultMail");
			this.chkDefaultMail.Name = "chkDefaultMail";
			this.chkDefaultMail.CheckStateChanged += new System.EventHandler(this.chkDefaultMail_CheckStateChanged);
			// 
			// lblParallell
			// 
			this.lblParallell.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblParallell, "lblParallell");
			this.lblParallell.Name = "lblParallell";
			// 
			// lblAllUsers
			// 
			this.lblAllUsers.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblAllUsers, "lblAllUsers");
			this.lblAllUsers.Name = "lblAllUsers";
			// 
			// label17
			// 
			this.label17.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// lblAllUsers2
			// 
			this.lblAllUsers2.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblAllUsers2, "lblAllUsers2");
			this.lblAllUsers2.Name = "lblAllUsers2";
			// 
			// lblParallell2
			// 
			this.lblParallell2.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblParallell2, "lblParallell2");
			this.lblParallell2.Name = "lblParallell2";
			// 
			// gbResponse
			// 
			this.gbResponse.Controls.Add(this.cboAccepted);
			this.gbResponse.Controls.Add(this.cboRejected);
			this.gbResponse.Controls.Add(this.cboMoreInfo);
			this.gbResponse.Controls.Add(this.lblRejected);
			this.gbResponse.Controls.Add(this.lblMoreInfo);
			this.gbResponse.Controls.Add(this.lblAccepted);
			resources.ApplyResources(this.gbResponse, "gbResponse");
			this.gbResponse.Name = "gbResponse";
			this.gbResponse.TabStop = false;
			// 
			// cboAccepted
			// 
			this.cboAccepted.FormattingEnabled = true;
			resources.ApplyResources(this.cboAccepted, "cboAccepted");
			this.cboAccepted.Name = "cboAccepted";
			// 
			// cboRejected
			// 
			this.cboRejected.FormattingEnabled = true;
			resources.ApplyResources(this.cboRejected, "cboRejected");
			this.cboRejected.Name = "cboRejected";
			// 
			// cboMoreInfo
			// 
			this.cboMoreInfo.FormattingEnabled = true;
			resources.ApplyResources(this.cboMoreInfo, "cboMoreInfo");
			this.cboMoreInfo.Name = "cboMoreInfo";
			// 
			// lblRejected
			// 
			this.lblRejected.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblRejected, "lblRejected");
			this.lblRejected.Name = "lblRejected";
			// 
			// lblMoreInfo
			// 
			this.lblMoreInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblMoreInfo, "lblMoreInfo");
			this.lblMoreInfo.Name = "lblMoreInfo";
			// 
			// lblAccepted
			// 
			this.lblAccepted.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.lblAccepted, "lblAccepted");
			this.lblAccepted.Name = "lblAccepted";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.txtStageName1);
			this.groupBox1.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// txtStageName1
			// 
			resources.ApplyResources(this.txtStageName1, "txtStageName1");
			this.txtStageName1.Name = "txtStageName1";
			this.txtStageName1.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tabPage5
			// 
			this.tabPage5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage5.Controls.Add(this.btnRemove);
			this.tabPage5.Controls.Add(this.gbMails);
			this.tabPage5.Controls.Add(this.btnApplyMail);
			this.tabPage5.Controls.Add(this.groupBox4);
			this.tabPage5.Controls.Add(this.txtMessage);
			resources.ApplyResources(this.tabPage5, "tabPage5");
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.UseVisualStyleBackColor = true;
			this.tabPage5.Click += new System.EventHandler(this.tabPage5_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// gbMails
			// 
			this.gbMails.Controls.Add(this.cboStage);
			this.gbMails.Controls.Add(this.lblFromStage);
			this.gbMails.Controls.Add(this.groupBox9);
			this.gbMails.Controls.Add(this.btnInsert);
			this.gbMails.Controls.Add(this.cboProperties);
			this.gbMails.Controls.Add(this.cboObject);
			this.gbMails.Controls.Add(this.lblObject);
			this.gbMails.Controls.Add(this.lblproperties);
			this.gbMails.Controls.Add(this.btnCustMailGroup);
			this.gbMails.Controls.Add(this.xtlCustMailGroup);
			this.gbMails.Controls.Add(this.btnCustMailUsers);
			this.gbMails.Controls.Add(this.label3);
			this.gbMails.Controls.Add(this.xtlCustMailRes);
			this.gbMails.Controls.Add(this.txtSubject);
			this.gbMails.Controls.Add(this.lblSubject);
			this.gbMails.Controls.Add(this.lblMessagw);
			resources.ApplyResources(this.gbMails, "gbMails");
			this.gbMails.Name = "gbMails";
			this.gbMails.TabStop = false;
			// 
			// cboStage
			// 
			this.cboStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStage.FormattingEnabled = true;
			resources.ApplyResources(this.cboStage, "cboStage");
			this.cboStage.Name = "cboStage";
			this.cboStage.SelectedIndexChanged += new System.EventHandler(this.cboStage_SelectedIndexChanged);
			// 
			// lblFromStage
			// 
			resources.ApplyResources(this.lblFromStage, "lblFromStage");
			this.lblFromStage.Name = "lblFromStage";
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.lambEditor);
			resources.ApplyResources(this.groupBox9, "groupBox9");
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.TabStop = false;
			// 
			// lambEditor
			// 
			this.lambEditor.DocumentText = resources.GetString("lambEditor.DocumentText");
			this.lambEditor.EditorBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lambEditor.EditorForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lambEditor.FontSize = WrenchEditorControl.FontSize.Medium;
			resources.ApplyResources(this.lambEditor, "lambEditor");
			this.lambEditor.Name = "lambEditor";
			this.lambEditor.URI = null;
			this.lambEditor.Click += new System.EventHandler(this.lambEditor_Click);
			this.lambEditor.Validated += new System.EventHandler(this.lambEditor_Validated);
			// 
			// btnInsert
			// 
			resources.ApplyResources(this.btnInsert, "btnInsert");
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.UseVisualStyleBackColor = true;
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click_1);
			// 
			// cboProperties
			// 
			this.cboProperties.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboProperties.FormattingEnabled = true;
			resources.ApplyResources(this.cboProperties, "cboProperties");
			this.cboProperties.Name = "cboProperties";
			// 
			// cboObject
			// 
			this.cboObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboObject.FormattingEnabled = true;
			resources.ApplyResources(this.cboObject, "cboObject");
			this.cboObject.Name = "cboObject";
			this.cboObject.SelectedIndexChanged += new System.EventHandler(this.cboObject_SelectedIndexChanged);
			this.cboObject.SelectionChangeCommitted += new System.EventHandler(this.cboObject_SelectionChangeCommitted_1);
			// 
			// lblObject
			// 
			resources.ApplyResources(this.lblObject, "lblObject");
			this.lblObject.Name = "lblObject";
			// 
			// lblproperties
			// 
			resources.ApplyResources(this.lblproperties, "lblproperties");
			this.lblproperties.Name = "lblproperties";
			// 
			// btnCustMailGroup
			// 
			this.btnCustMailGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnCustMailGroup, "btnCustMailGroup");
			this.btnCustMailGroup.Name = "btnCustMailGroup";
			this.btnCustMailGroup.Click += new System.EventHandler(this.btnCustMailGroup_Click);
			// 
			// xtlCustMailGroup
			// 
			this.xtlCustMailGroup.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn3,
            this.treeListColumn4,
            this.treeListColumn5,
            this.treeListColumn6});
			this.xtlCustMailGroup.KeyFieldName = "";
			resources.ApplyResources(this.xtlCustMailGroup, "xtlCustMailGroup");
			this.xtlCustMailGroup.Name = "xtlCustMailGroup";
			this.xtlCustMailGroup.OptionsMenu.EnableColumnMenu = false;
			this.xtlCustMailGroup.OptionsMenu.EnableFooterMenu = false;
			this.xtlCustMailGroup.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlCustMailGroup.OptionsView.ShowFocusedFrame = false;
			this.xtlCustMailGroup.OptionsView.ShowRoot = false;
			// 
			// treeListColumn1
			// 
			resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
			this.treeListColumn1.FieldName = "WF_TEAM_ID";
			this.treeListColumn1.Name = "treeListColumn1";
			this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn2
			// 
			resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
			this.treeListColumn2.FieldName = "STAGE_ID";
			this.treeListColumn2.Name = "treeListColumn2";
			this.treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn2.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn3
			// 
			resources.ApplyResources(this.treeListColumn3, "treeListColumn3");
			this.treeListColumn3.FieldName = "GROUP_CODE";
			this.treeListColumn3.Name = "treeListColumn3";
			this.treeListColumn3.OptionsColumn.AllowEdit = false;
			this.treeListColumn3.OptionsColumn.AllowMove = false;
			this.treeListColumn3.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn3.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn4
			// 
			resources.ApplyResources(this.treeListColumn4, "treeListColumn4");
			this.treeListColumn4.FieldName = "GROUP_DESC";
			this.treeListColumn4.Name = "treeListColumn4";
			this.treeListColumn4.OptionsColumn.AllowEdit = false;
			this.treeListColumn4.OptionsColumn.AllowMove = false;
			this.treeListColumn4.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn4.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn5
			// 
			resources.ApplyResources(this.treeListColumn5, "treeListColumn5");
			this.treeListColumn5.FieldName = "LAST_EDITED_BY";
			this.treeListColumn5.Name = "treeListColumn5";
			this.treeListColumn5.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn5.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn6
			// 
			resources.ApplyResources(this.treeListColumn6, "treeListColumn6");
			this.treeListColumn6.FieldName = "LAST_EDITED_ON";
			this.treeListColumn6.Name = "treeListColumn6";
			this.treeListColumn6.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn6.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btnCustMailUsers
			// 
			this.btnCustMailUsers.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnCustMailUsers, "btnCustMailUsers");
			this.btnCustMailUsers.Name = "btnCustMailUsers";
			this.btnCustMailUsers.Click += new System.EventHandler(this.btnCustMailUsers_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// xtlCustMailRes
			// 
			this.xtlCustMailRes.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.CustMailteamId,
            this.CustMailStageId,
            this.CustLoginName,
            this.CustMailUserName});
			this.xtlCustMailRes.KeyFieldName = "";
			resources.ApplyResources(this.xtlCustMailRes, "xtlCustMailRes");
			this.xtlCustMailRes.Name = "xtlCustMailRes";
			this.xtlCustMailRes.OptionsMenu.EnableColumnMenu = false;
			this.xtlCustMailRes.OptionsMenu.EnableFooterMenu = false;
			this.xtlCustMailRes.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlCustMailRes.OptionsView.ShowRoot = false;
			// 
			// CustMailteamId
			// 
			resources.ApplyResources(this.CustMailteamId, "CustMailteamId");
			this.CustMailteamId.FieldName = "WF_TEAM_ID";
			this.CustMailteamId.Name = "CustMailteamId";
			this.CustMailteamId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.CustMailteamId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// CustMailStageId
			// 
			resources.ApplyResources(this.CustMailStageId, "CustMailStageId");
			this.CustMailStageId.FieldName = "STAGE_ID";
			this.CustMailStageId.Name = "CustMailStageId";
			this.CustMailStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.CustMailStageId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// CustLoginName
			// 
			resources.ApplyResources(this.CustLoginName, "CustLoginName");
			this.CustLoginName.FieldName = "LOGIN_NAME";
			this.CustLoginName.Name = "CustLoginName";
			this.CustLoginName.OptionsColumn.AllowEdit = false;
			this.CustLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.CustLoginName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// CustMailUserName
			// 
			resources.ApplyResources(this.CustMailUserName, "CustMailUserName");
			this.CustMailUserName.FieldName = "USER_NAME";
			this.CustMailUserName.Name = "CustMailUserName";
			this.CustMailUserName.OptionsColumn.AllowEdit = false;
			this.CustMailUserName.OptionsColumn.AllowMove = false;
			this.CustMailUserName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.CustMailUserName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// txtSubject
			// 
			resources.ApplyResources(this.txtSubject, "txtSubject");
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.Click += new System.EventHandler(this.txtSubject_Click);
			// 
			// lblSubject
			// 
			resources.ApplyResources(this.lblSubject, "lblSubject");
			this.lblSubject.Name = "lblSubject";
			// 
			// lblMessagw
			// 
			resources.ApplyResources(this.lblMessagw, "lblMessagw");
			this.lblMessagw.Name = "lblMessagw";
			// 
			// btnApplyMail
			// 
			resources.ApplyResources(this.btnApplyMail, "btnApplyMail");
			this.btnApplyMail.Name = "btnApplyMail";
			this.btnApplyMail.Click += new System.EventHandler(this.btnApplyMail_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label15);
			this.groupBox4.Controls.Add(this.txtStageName4);
			this.groupBox4.Controls.Add(this.label7);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// txtStageName4
			// 
			resources.ApplyResources(this.txtStageName4, "txtStageName4");
			this.txtStageName4.Name = "txtStageName4";
			this.txtStageName4.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// txtMessage
			// 
			resources.ApplyResources(this.txtMessage, "txtMessage");
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Click += new System.EventHandler(this.txtMessage_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage3.Controls.Add(this.groupBox2);
			this.tabPage3.Controls.Add(this.gbCheckList);
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.txtStageName2);
			this.groupBox2.Controls.Add(this.label2);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// txtStageName2
			// 
			resources.ApplyResources(this.txtStageName2, "txtStageName2");
			this.txtStageName2.Name = "txtStageName2";
			this.txtStageName2.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// gbCheckList
			// 
			this.gbCheckList.Controls.Add(this.btnCheckList);
			this.gbCheckList.Controls.Add(this.xtlCheckList);
			this.gbCheckList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbCheckList.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.gbCheckList, "gbCheckList");
			this.gbCheckList.Name = "gbCheckList";
			this.gbCheckList.TabStop = false;
			// 
			// btnCheckList
			// 
			resources.ApplyResources(this.btnCheckList, "btnCheckList");
			this.btnCheckList.Name = "btnCheckList";
			this.btnCheckList.Click += new System.EventHandler(this.btnCheckList_Click);
			// 
			// xtlCheckList
			// 
			this.xtlCheckList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ChkLstWfTeamId,
            this.ChkLstStageId,
            this.ChkId,
            this.ChkLstDesc,
            this.ChkLstLastEditedBy,
            this.ChkLstLastEditedOn});
			this.xtlCheckList.KeyFieldName = "";
			resources.ApplyResources(this.xtlCheckList, "xtlCheckList");
			this.xtlCheckList.Name = "xtlCheckList";
			this.xtlCheckList.OptionsMenu.EnableColumnMenu = false;
			this.xtlCheckList.OptionsMenu.EnableFooterMenu = false;
			this.xtlCheckList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlCheckList.OptionsView.ShowFocusedFrame = false;
			this.xtlCheckList.OptionsView.ShowRoot = false;
			// 
			// ChkLstWfTeamId
			// 
			resources.ApplyResources(this.ChkLstWfTeamId, "ChkLstWfTeamId");
			this.ChkLstWfTeamId.FieldName = "WF_TEAM_ID";
			this.ChkLstWfTeamId.Name = "ChkLstWfTeamId";
			this.ChkLstWfTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkLstWfTeamId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ChkLstStageId
			// 
			resources.ApplyResources(this.ChkLstStageId, "ChkLstStageId");
			this.ChkLstStageId.FieldName = "STAGE_ID";
			this.ChkLstStageId.Name = "ChkLstStageId";
			this.ChkLstStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkLstStageId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ChkId
			// 
			resources.ApplyResources(this.ChkId, "ChkId");
			this.ChkId.FieldName = "CHK_ID";
			this.ChkId.Name = "ChkId";
			this.ChkId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ChkLstDesc
			// 
			resources.ApplyResources(this.ChkLstDesc, "ChkLstDesc");
			this.ChkLstDesc.FieldName = "DESCR";
			this.ChkLstDesc.Name = "ChkLstDesc";
			this.ChkLstDesc.OptionsColumn.AllowEdit = false;
			this.ChkLstDesc.OptionsColumn.AllowMove = false;
			this.ChkLstDesc.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkLstDesc.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ChkLstLastEditedBy
			// 
			resources.ApplyResources(this.ChkLstLastEditedBy, "ChkLstLastEditedBy");
			this.ChkLstLastEditedBy.FieldName = "LAST_EDITED_BY";
			this.ChkLstLastEditedBy.Name = "ChkLstLastEditedBy";
			this.ChkLstLastEditedBy.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkLstLastEditedBy.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ChkLstLastEditedOn
			// 
			resources.ApplyResources(this.ChkLstLastEditedOn, "ChkLstLastEditedOn");
			this.ChkLstLastEditedOn.FieldName = "LAST_EDITED_ON";
			this.ChkLstLastEditedOn.Name = "ChkLstLastEditedOn";
			this.ChkLstLastEditedOn.OptionsColumn.AllowEdit = false;
			this.ChkLstLastEditedOn.OptionsColumn.AllowMove = false;
			this.ChkLstLastEditedOn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ChkLstLastEditedOn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tabPage4
			// 
			this.tabPage4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage4.Controls.Add(this.lnkAssignDList);
			this.tabPage4.Controls.Add(this.groupBox8);
			this.tabPage4.Controls.Add(this.groupBox3);
			this.tabPage4.Controls.Add(this.gbRes);
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// lnkAssignDList
			// 
			resources.ApplyResources(this.lnkAssignDList, "lnkAssignDList");
			this.lnkAssignDList.Name = "lnkAssignDList";
			this.lnkAssignDList.TabStop = true;
			this.lnkAssignDList.Click += new System.EventHandler(this.lnkAssignDList_Click);
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.xtlCCGroup);
			this.groupBox8.Controls.Add(this.btnCCGroup);
			this.groupBox8.Controls.Add(this.btnCCRes);
			this.groupBox8.Controls.Add(this.xtlCCRes);
			this.groupBox8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox8.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.groupBox8, "groupBox8");
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.TabStop = false;
			// 
			// xtlCCGroup
			// 
			this.xtlCCGroup.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn9,
            this.treeListColumn13,
            this.treeListColumn14,
            this.treeListColumn15,
            this.treeListColumn16,
            this.treeListColumn19});
			this.xtlCCGroup.KeyFieldName = "";
			resources.ApplyResources(this.xtlCCGroup, "xtlCCGroup");
			this.xtlCCGroup.Name = "xtlCCGroup";
			this.xtlCCGroup.OptionsMenu.EnableColumnMenu = false;
			this.xtlCCGroup.OptionsMenu.EnableFooterMenu = false;
			this.xtlCCGroup.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlCCGroup.OptionsView.ShowFocusedFrame = false;
			this.xtlCCGroup.OptionsView.ShowRoot = false;
			// 
			// treeListColumn9
			// 
			resources.ApplyResources(this.treeListColumn9, "treeListColumn9");
			this.treeListColumn9.FieldName = "WF_TEAM_ID";
			this.treeListColumn9.Name = "treeListColumn9";
			this.treeListColumn9.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn9.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn13
			// 
			resources.ApplyResources(this.treeListColumn13, "treeListColumn13");
			this.treeListColumn13.FieldName = "STAGE_ID";
			this.treeListColumn13.Name = "treeListColumn13";
			this.treeListColumn13.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn13.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn14
			// 
			resources.ApplyResources(this.treeListColumn14, "treeListColumn14");
			this.treeListColumn14.FieldName = "GROUP_CODE";
			this.treeListColumn14.Name = "treeListColumn14";
			this.treeListColumn14.OptionsColumn.AllowEdit = false;
			this.treeListColumn14.OptionsColumn.AllowMove = false;
			this.treeListColumn14.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn14.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn15
			// 
			resources.ApplyResources(this.treeListColumn15, "treeListColumn15");
			this.treeListColumn15.FieldName = "GROUP_DESC";
			this.treeListColumn15.Name = "treeListColumn15";
			this.treeListColumn15.OptionsColumn.AllowEdit = false;
			this.treeListColumn15.OptionsColumn.AllowMove = false;
			this.treeListColumn15.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn15.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn16
			// 
			resources.ApplyResources(this.treeListColumn16, "treeListColumn16");
			this.treeListColumn16.FieldName = "LAST_EDITED_BY";
			this.treeListColumn16.Name = "treeListColumn16";
			this.treeListColumn16.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn16.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn19
			// 
			resources.ApplyResources(this.treeListColumn19, "treeListColumn19");
			this.treeListColumn19.FieldName = "LAST_EDITED_ON";
			this.treeListColumn19.Name = "treeListColumn19";
			this.treeListColumn19.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn19.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btnCCGroup
			// 
			this.btnCCGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnCCGroup, "btnCCGroup");
			this.btnCCGroup.Name = "btnCCGroup";
			this.btnCCGroup.Click += new System.EventHandler(this.btnCCGroup_Click);
			// 
			// btnCCRes
			// 
			this.btnCCRes.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnCCRes, "btnCCRes");
			this.btnCCRes.Name = "btnCCRes";
			this.btnCCRes.Click += new System.EventHandler(this.btnCCRes_Click);
			// 
			// xtlCCRes
			// 
			this.xtlCCRes.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn39,
            this.treeListColumn40,
            this.treeListColumn41,
            this.treeListColumn42,
            this.treeListColumn43,
            this.treeListColumn44,
            this.treeListColumn45,
            this.treeListColumn46,
            this.treeListColumn47});
			this.xtlCCRes.KeyFieldName = "";
			resources.ApplyResources(this.xtlCCRes, "xtlCCRes");
			this.xtlCCRes.Name = "xtlCCRes";
			this.xtlCCRes.OptionsMenu.EnableColumnMenu = false;
			this.xtlCCRes.OptionsMenu.EnableFooterMenu = false;
			this.xtlCCRes.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlCCRes.OptionsView.ShowFocusedFrame = false;
			this.xtlCCRes.OptionsView.ShowRoot = false;
			this.xtlCCRes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit5,
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4});
			// 
			// treeListColumn39
			// 
			resources.ApplyResources(this.treeListColumn39, "treeListColumn39");
			this.treeListColumn39.FieldName = "WF_TEAM_ID";
			this.treeListColumn39.Name = "treeListColumn39";
			this.treeListColumn39.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn39.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn40
			// 
			resources.ApplyResources(this.treeListColumn40, "treeListColumn40");
			this.treeListColumn40.FieldName = "STAGE_ID";
			this.treeListColumn40.Name = "treeListColumn40";
			this.treeListColumn40.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn40.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn41
			// 
			resources.ApplyResources(this.treeListColumn41, "treeListColumn41");
			this.treeListColumn41.FieldName = "LOGIN_NAME";
			this.treeListColumn41.Name = "treeListColumn41";
			this.treeListColumn41.OptionsColumn.AllowEdit = false;
			this.treeListColumn41.OptionsColumn.AllowMove = false;
			this.treeListColumn41.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn41.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn42
			// 
			resources.ApplyResources(this.treeListColumn42, "treeListColumn42");
			this.treeListColumn42.FieldName = "USER_NAME";
			this.treeListColumn42.Name = "treeListColumn42";
			this.treeListColumn42.OptionsColumn.AllowEdit = false;
			this.treeListColumn42.OptionsColumn.AllowMove = false;
			this.treeListColumn42.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn42.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn43
			// 
			resources.ApplyResources(this.treeListColumn43, "treeListColumn43");
			this.treeListColumn43.FieldName = "GROUP_CODE";
			this.treeListColumn43.Name = "treeListColumn43";
			this.treeListColumn43.OptionsColumn.AllowEdit = false;
			this.treeListColumn43.OptionsColumn.AllowMove = false;
			this.treeListColumn43.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn43.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn44
			// 
			resources.ApplyResources(this.treeListColumn44, "treeListColumn44");
			this.treeListColumn44.FieldName = "GROUP_DESC";
			this.treeListColumn44.Name = "treeListColumn44";
			this.treeListColumn44.OptionsColumn.AllowEdit = false;
			this.treeListColumn44.OptionsColumn.AllowMove = false;
			this.treeListColumn44.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn44.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn45
			// 
			resources.ApplyResources(this.treeListColumn45, "treeListColumn45");
			this.treeListColumn45.FieldName = "LAST_EDITED_BY";
			this.treeListColumn45.Name = "treeListColumn45";
			this.treeListColumn45.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn45.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn46
			// 
			resources.ApplyResources(this.treeListColumn46, "treeListColumn46");
			this.treeListColumn46.FieldName = "LAST_EDITED_ON";
			this.treeListColumn46.Name = "treeListColumn46";
			this.treeListColumn46.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn46.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn47
			// 
			resources.ApplyResources(this.treeListColumn47, "treeListColumn47");
			this.treeListColumn47.FieldName = "ROW_NUM";
			this.treeListColumn47.Name = "treeListColumn47";
			this.treeListColumn47.OptionsColumn.AllowMove = false;
			this.treeListColumn47.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn47.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemSpinEdit5
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit5, "repositoryItemSpinEdit5");
			this.repositoryItemSpinEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit5.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.repositoryItemSpinEdit5.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEdit5.Name = "repositoryItemSpinEdit5";
			// 
			// repositoryItemCheckEdit3
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
			this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
			this.repositoryItemCheckEdit3.ValueChecked = 1;
			this.repositoryItemCheckEdit3.ValueUnchecked = 0;
			// 
			// repositoryItemCheckEdit4
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit4, "repositoryItemCheckEdit4");
			this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
			this.repositoryItemCheckEdit4.ValueChecked = 1;
			this.repositoryItemCheckEdit4.ValueUnchecked = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.txtStageName3);
			this.groupBox3.Controls.Add(this.label4);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// txtStageName3
			// 
			resources.ApplyResources(this.txtStageName3, "txtStageName3");
			this.txtStageName3.Name = "txtStageName3";
			this.txtStageName3.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// gbRes
			// 
			this.gbRes.Controls.Add(this.btnGroup);
			this.gbRes.Controls.Add(this.btnStageUsers);
			this.gbRes.Controls.Add(this.xtlGroups);
			this.gbRes.Controls.Add(this.xtlResource);
			this.gbRes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbRes.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.gbRes, "gbRes");
			this.gbRes.Name = "gbRes";
			this.gbRes.TabStop = false;
			// 
			// btnGroup
			// 
			this.btnGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnGroup, "btnGroup");
			this.btnGroup.Name = "btnGroup";
			this.btnGroup.Click += new System.EventHandler(this.btnGroup_Click);
			// 
			// btnStageUsers
			// 
			this.btnStageUsers.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnStageUsers, "btnStageUsers");
			this.btnStageUsers.Name = "btnStageUsers";
			this.btnStageUsers.Click += new System.EventHandler(this.btnStageUsers_Click);
			// 
			// xtlGroups
			// 
			this.xtlGroups.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.GroupTeamId,
            this.GroupStageId,
            this.GroupCode,
            this.GroupName,
            this.GroupLastEditedBy,
            this.GroupLastEditedOn,
            this.GroupSequence,
            this.SendMailGroup,
            this.LockSequenceGroup});
			this.xtlGroups.KeyFieldName = "";
			resources.ApplyResources(this.xtlGroups, "xtlGroups");
			this.xtlGroups.Name = "xtlGroups";
			this.xtlGroups.OptionsMenu.EnableColumnMenu = false;
			this.xtlGroups.OptionsMenu.EnableFooterMenu = false;
			this.xtlGroups.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlGroups.OptionsView.ShowFocusedFrame = false;
			this.xtlGroups.OptionsView.ShowRoot = false;
			this.xtlGroups.ValidateNode += new DevExpress.XtraTreeList.ValidateNodeEventHandler(this.xtlGroups_ValidateNode);
			this.xtlGroups.Validating += new System.ComponentModel.CancelEventHandler(this.xtlGroups_Validating);
			// 
			// GroupTeamId
			// 
			resources.ApplyResources(this.GroupTeamId, "GroupTeamId");
			this.GroupTeamId.FieldName = "WF_TEAM_ID";
			this.GroupTeamId.Name = "GroupTeamId";
			this.GroupTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupTeamId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupStageId
			// 
			resources.ApplyResources(this.GroupStageId, "GroupStageId");
			this.GroupStageId.FieldName = "STAGE_ID";
			this.GroupStageId.Name = "GroupStageId";
			this.GroupStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupStageId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupCode
			// 
			resources.ApplyResources(this.GroupCode, "GroupCode");
			this.GroupCode.FieldName = "GROUP_CODE";
			this.GroupCode.Name = "GroupCode";
			this.GroupCode.OptionsColumn.AllowEdit = false;
			this.GroupCode.OptionsColumn.AllowMove = false;
			this.GroupCode.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupCode.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupName
			// 
			resources.ApplyResources(this.GroupName, "GroupName");
			this.GroupName.FieldName = "GROUP_DESC";
			this.GroupName.Name = "GroupName";
			this.GroupName.OptionsColumn.AllowEdit = false;
			this.GroupName.OptionsColumn.AllowMove = false;
			this.GroupName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupLastEditedBy
			// 
			resources.ApplyResources(this.GroupLastEditedBy, "GroupLastEditedBy");
			this.GroupLastEditedBy.FieldName = "LAST_EDITED_BY";
			this.GroupLastEditedBy.Name = "GroupLastEditedBy";
			this.GroupLastEditedBy.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupLastEditedBy.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupLastEditedOn
			// 
			resources.ApplyResources(this.GroupLastEditedOn, "GroupLastEditedOn");
			this.GroupLastEditedOn.FieldName = "LAST_EDITED_ON";
			this.GroupLastEditedOn.Name = "GroupLastEditedOn";
			this.GroupLastEditedOn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupLastEditedOn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// GroupSequence
			// 
			resources.ApplyResources(this.GroupSequence, "GroupSequence");
			this.GroupSequence.ColumnEdit = this.riseGroupSequence;
			this.GroupSequence.FieldName = "SEQUENCE";
			this.GroupSequence.Name = "GroupSequence";
			this.GroupSequence.OptionsColumn.AllowMove = false;
			this.GroupSequence.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.GroupSequence.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// SendMailGroup
			// 
			resources.ApplyResources(this.SendMailGroup, "SendMailGroup");
			this.SendMailGroup.ColumnEdit = this.ricSendMailGroup;
			this.SendMailGroup.FieldName = "SEND_MAIL";
			this.SendMailGroup.Name = "SendMailGroup";
			this.SendMailGroup.OptionsColumn.AllowMove = false;
			this.SendMailGroup.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SendMailGroup.OptionsColumn.AllowSort = false;
			this.SendMailGroup.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// LockSequenceGroup
			// 
			resources.ApplyResources(this.LockSequenceGroup, "LockSequenceGroup");
			this.LockSequenceGroup.ColumnEdit = this.chkLockSequenceGroup;
			this.LockSequenceGroup.FieldName = "LOCK_SEQUENCE";
			this.LockSequenceGroup.Name = "LockSequenceGroup";
			this.LockSequenceGroup.OptionsColumn.AllowMove = false;
			this.LockSequenceGroup.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.LockSequenceGroup.OptionsColumn.AllowSort = false;
			this.LockSequenceGroup.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// xtlResource
			// 
			this.xtlResource.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ResTeamId,
            this.ResStageId,
            this.ResLoginName,
            this.ResUserName,
            this.resGroupCode,
            this.resGroupName,
            this.ResLastEditedBy,
            this.ResLastEditedOn,
            this.RowNum,
            this.Sequence,
            this.SendMailUser,
            this.LockSequence});
			this.xtlResource.KeyFieldName = "";
			resources.ApplyResources(this.xtlResource, "xtlResource");
			this.xtlResource.Name = "xtlResource";
			this.xtlResource.OptionsMenu.EnableColumnMenu = false;
			this.xtlResource.OptionsMenu.EnableFooterMenu = false;
			this.xtlResource.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlResource.OptionsView.ShowFocusedFrame = false;
			this.xtlResource.OptionsView.ShowRoot = false;
			this.xtlResource.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riseSequence,
            this.ricSendMailUser,
            this.chkLockSequence});
			this.xtlResource.ValidateNode += new DevExpress.XtraTreeList.ValidateNodeEventHandler(this.xtlResource_ValidateNode);
			this.xtlResource.Validating += new System.ComponentModel.CancelEventHandler(this.xtlResource_Validating);
			// 
			// ResTeamId
			// 
			resources.ApplyResources(this.ResTeamId, "ResTeamId");
			this.ResTeamId.FieldName = "WF_TEAM_ID";
			this.ResTeamId.Name = "ResTeamId";
			this.ResTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResTeamId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ResStageId
			// 
			resources.ApplyResources(this.ResStageId, "ResStageId");
			this.ResStageId.FieldName = "STAGE_ID";
			this.ResStageId.Name = "ResStageId";
			this.ResStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResStageId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ResLoginName
			// 
			resources.ApplyResources(this.ResLoginName, "ResLoginName");
			this.ResLoginName.FieldName = "LOGIN_NAME";
			this.ResLoginName.Name = "ResLoginName";
			this.ResLoginName.OptionsColumn.AllowEdit = false;
			this.ResLoginName.OptionsColumn.AllowMove = false;
			this.ResLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResLoginName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ResUserName
			// 
			resources.ApplyResources(this.ResUserName, "ResUserName");
			this.ResUserName.FieldName = "USER_NAME";
			this.ResUserName.Name = "ResUserName";
			this.ResUserName.OptionsColumn.AllowEdit = false;
			this.ResUserName.OptionsColumn.AllowMove = false;
			this.ResUserName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResUserName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// resGroupCode
			// 
			resources.ApplyResources(this.resGroupCode, "resGroupCode");
			this.resGroupCode.FieldName = "GROUP_CODE";
			this.resGroupCode.Name = "resGroupCode";
			this.resGroupCode.OptionsColumn.AllowEdit = false;
			this.resGroupCode.OptionsColumn.AllowMove = false;
			this.resGroupCode.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.resGroupCode.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// resGroupName
			// 
			resources.ApplyResources(this.resGroupName, "resGroupName");
			this.resGroupName.FieldName = "GROUP_DESC";
			this.resGroupName.Name = "resGroupName";
			this.resGroupName.OptionsColumn.AllowEdit = false;
			this.resGroupName.OptionsColumn.AllowMove = false;
			this.resGroupName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.resGroupName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ResLastEditedBy
			// 
			resources.ApplyResources(this.ResLastEditedBy, "ResLastEditedBy");
			this.ResLastEditedBy.FieldName = "LAST_EDITED_BY";
			this.ResLastEditedBy.Name = "ResLastEditedBy";
			this.ResLastEditedBy.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResLastEditedBy.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ResLastEditedOn
			// 
			resources.ApplyResources(this.ResLastEditedOn, "ResLastEditedOn");
			this.ResLastEditedOn.FieldName = "LAST_EDITED_ON";
			this.ResLastEditedOn.Name = "ResLastEditedOn";
			this.ResLastEditedOn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ResLastEditedOn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// RowNum
			// 
			resources.ApplyResources(this.RowNum, "RowNum");
			this.RowNum.FieldName = "ROW_NUM";
			this.RowNum.Name = "RowNum";
			this.RowNum.OptionsColumn.AllowMove = false;
			this.RowNum.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.RowNum.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// Sequence
			// 
			resources.ApplyResources(this.Sequence, "Sequence");
			this.Sequence.ColumnEdit = this.riseSequence;
			this.Sequence.FieldName = "SEQUENCE";
			this.Sequence.Name = "Sequence";
			this.Sequence.OptionsColumn.AllowMove = false;
			this.Sequence.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.Sequence.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// riseSequence
			// 
			resources.ApplyResources(this.riseSequence, "riseSequence");
			this.riseSequence.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.riseSequence.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.riseSequence.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.riseSequence.Name = "riseSequence";
			// 
			// SendMailUser
			// 
			resources.ApplyResources(this.SendMailUser, "SendMailUser");
			this.SendMailUser.ColumnEdit = this.ricSendMailUser;
			this.SendMailUser.FieldName = "SEND_MAIL";
			this.SendMailUser.Name = "SendMailUser";
			this.SendMailUser.OptionsColumn.AllowMove = false;
			this.SendMailUser.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SendMailUser.OptionsColumn.AllowSort = false;
			this.SendMailUser.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// ricSendMailUser
			// 
			resources.ApplyResources(this.ricSendMailUser, "ricSendMailUser");
			this.ricSendMailUser.Name = "ricSendMailUser";
			this.ricSendMailUser.ValueChecked = 1;
			this.ricSendMailUser.ValueUnchecked = 0;
			// 
			// LockSequence
			// 
			resources.ApplyResources(this.LockSequence, "LockSequence");
			this.LockSequence.ColumnEdit = this.chkLockSequence;
			this.LockSequence.FieldName = "LOCK_SEQUENCE";
			this.LockSequence.Name = "LockSequence";
			this.LockSequence.OptionsColumn.AllowMove = false;
			this.LockSequence.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.LockSequence.OptionsColumn.AllowSort = false;
			this.LockSequence.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// chkLockSequence
			// 
			resources.ApplyResources(this.chkLockSequence, "chkLockSequence");
			this.chkLockSequence.Name = "chkLockSequence";
			this.chkLockSequence.ValueChecked = 1;
			this.chkLockSequence.ValueUnchecked = 0;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.rdbObjSch);
			this.tabPage6.Controls.Add(this.rdbSADate);
			this.tabPage6.Controls.Add(this.groupBox5);
			resources.ApplyResources(this.tabPage6, "tabPage6");
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.UseVisualStyleBackColor = true;
			this.tabPage6.Click += new System.EventHandler(this.tabPage6_Click);
			// 
			// rdbObjSch
			// 
			resources.ApplyResources(this.rdbObjSch, "rdbObjSch");
			this.rdbObjSch.Name = "rdbObjSch";
			this.rdbObjSch.UseVisualStyleBackColor = true;
			// 
			// rdbSADate
			// 
			resources.ApplyResources(this.rdbSADate, "rdbSADate");
			this.rdbSADate.Checked = true;
			this.rdbSADate.Name = "rdbSADate";
			this.rdbSADate.TabStop = true;
			this.rdbSADate.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.chkPrjGrp);
			this.groupBox5.Controls.Add(this.chkPrjRes);
			this.groupBox5.Controls.Add(this.groupBox10);
			this.groupBox5.Controls.Add(this.label6);
			this.groupBox5.Controls.Add(this.xtlExclMailGroup);
			this.groupBox5.Controls.Add(this.xtlEscalation);
			this.groupBox5.Controls.Add(this.btnEscal);
			this.groupBox5.Controls.Add(this.btnInsertExcl);
			this.groupBox5.Controls.Add(this.cboPropertiesExcl);
			this.groupBox5.Controls.Add(this.lblpropertiesExcl);
			this.groupBox5.Controls.Add(this.cboObjectExcl);
			this.groupBox5.Controls.Add(this.lblObjectExcl);
			this.groupBox5.Controls.Add(this.btnExclMailGroup);
			this.groupBox5.Controls.Add(this.label8);
			this.groupBox5.Controls.Add(this.txtMessageExcl);
			this.groupBox5.Controls.Add(this.txtSubjectExcl);
			this.groupBox5.Controls.Add(this.lblSubjectExcl);
			this.groupBox5.Controls.Add(this.lblMessageExcl);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// chkPrjGrp
			// 
			resources.ApplyResources(this.chkPrjGrp, "chkPrjGrp");
			this.chkPrjGrp.Name = "chkPrjGrp";
			this.chkPrjGrp.UseVisualStyleBackColor = true;
			// 
			// chkPrjRes
			// 
			resources.ApplyResources(this.chkPrjRes, "chkPrjRes");
			this.chkPrjRes.Name = "chkPrjRes";
			this.chkPrjRes.UseVisualStyleBackColor = true;
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.lambeditorEscalations);
			resources.ApplyResources(this.groupBox10, "groupBox10");
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.TabStop = false;
			// 
			// lambeditorEscalations
			// 
			this.lambeditorEscalations.DocumentText = resources.GetString("lambeditorEscalations.DocumentText");
			this.lambeditorEscalations.EditorBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lambeditorEscalations.EditorForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lambeditorEscalations.FontSize = WrenchEditorControl.FontSize.Medium;
			resources.ApplyResources(this.lambeditorEscalations, "lambeditorEscalations");
			this.lambeditorEscalations.Name = "lambeditorEscalations";
			this.lambeditorEscalations.URI = null;
			this.lambeditorEscalations.Click += new System.EventHandler(this.lambeditorEscalations_Click);
			this.lambeditorEscalations.Validated += new System.EventHandler(this.lambeditorEscalations_Validated);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.label6.Click += new System.EventHandler(this.label6_Click_2);
			// 
			// xtlExclMailGroup
			// 
			this.xtlExclMailGroup.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn7,
            this.treeListColumn8,
            this.tlcNotificationCalendar,
            this.treeListColumn10,
            this.treeListColumn11,
            this.treeListColumn12,
            this.tlcNotificationCalendarGrp,
            this.tlCalendarid});
			this.xtlExclMailGroup.KeyFieldName = "";
			resources.ApplyResources(this.xtlExclMailGroup, "xtlExclMailGroup");
			this.xtlExclMailGroup.Name = "xtlExclMailGroup";
			this.xtlExclMailGroup.OptionsBehavior.PopulateServiceColumns = true;
			this.xtlExclMailGroup.OptionsMenu.EnableColumnMenu = false;
			this.xtlExclMailGroup.OptionsMenu.EnableFooterMenu = false;
			this.xtlExclMailGroup.OptionsView.ShowRoot = false;
			this.xtlExclMailGroup.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1,
            this.repositoryItemButtonEdit1,
            this.ribGrpEscl});
			this.xtlExclMailGroup.Validating += new System.ComponentModel.CancelEventHandler(this.xtlExclMailGroup_Validating);
			// 
			// treeListColumn7
			// 
			resources.ApplyResources(this.treeListColumn7, "treeListColumn7");
			this.treeListColumn7.FieldName = "WF_TEAM_ID";
			this.treeListColumn7.Name = "treeListColumn7";
			this.treeListColumn7.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn7.OptionsColumn.AllowSort = false;
			this.treeListColumn7.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn8
			// 
			resources.ApplyResources(this.treeListColumn8, "treeListColumn8");
			this.treeListColumn8.FieldName = "STAGE_ID";
			this.treeListColumn8.Name = "treeListColumn8";
			this.treeListColumn8.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn8.OptionsColumn.AllowSort = false;
			this.treeListColumn8.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcNotificationCalendar
			// 
			resources.ApplyResources(this.tlcNotificationCalendar, "tlcNotificationCalendar");
			this.tlcNotificationCalendar.FieldName = "GROUP_DESC";
			this.tlcNotificationCalendar.Name = "tlcNotificationCalendar";
			this.tlcNotificationCalendar.OptionsColumn.AllowEdit = false;
			this.tlcNotificationCalendar.OptionsColumn.AllowMove = false;
			this.tlcNotificationCalendar.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcNotificationCalendar.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn10
			// 
			resources.ApplyResources(this.treeListColumn10, "treeListColumn10");
			this.treeListColumn10.ColumnEdit = this.repositoryItemSpinEdit1;
			this.treeListColumn10.FieldName = "ESC_DAYS";
			this.treeListColumn10.Format.FormatString = "#####.##";
			this.treeListColumn10.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.treeListColumn10.Name = "treeListColumn10";
			this.treeListColumn10.OptionsColumn.AllowMove = false;
			this.treeListColumn10.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn10.OptionsColumn.AllowSort = false;
			this.treeListColumn10.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            9999959,
            0,
            0,
            131072});
			this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			this.repositoryItemSpinEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.xtlExclMailGroup_Validating);
			// 
			// treeListColumn11
			// 
			resources.ApplyResources(this.treeListColumn11, "treeListColumn11");
			this.treeListColumn11.FieldName = "LAST_EDITED_BY";
			this.treeListColumn11.Name = "treeListColumn11";
			this.treeListColumn11.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn11.OptionsColumn.AllowSort = false;
			this.treeListColumn11.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn12
			// 
			resources.ApplyResources(this.treeListColumn12, "treeListColumn12");
			this.treeListColumn12.FieldName = "LAST_EDITED_ON";
			this.treeListColumn12.Name = "treeListColumn12";
			this.treeListColumn12.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn12.OptionsColumn.AllowSort = false;
			this.treeListColumn12.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcNotificationCalendarGrp
			// 
			resources.ApplyResources(this.tlcNotificationCalendarGrp, "tlcNotificationCalendarGrp");
			this.tlcNotificationCalendarGrp.ColumnEdit = this.ribGrpEscl;
			this.tlcNotificationCalendarGrp.FieldName = "CALENDAR_NAME";
			this.tlcNotificationCalendarGrp.Name = "tlcNotificationCalendarGrp";
			this.tlcNotificationCalendarGrp.OptionsColumn.ReadOnly = true;
			// 
			// ribGrpEscl
			// 
			resources.ApplyResources(this.ribGrpEscl, "ribGrpEscl");
			this.ribGrpEscl.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.ribGrpEscl.Name = "ribGrpEscl";
			this.ribGrpEscl.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribGrpEscl_ButtonClick);
			// 
			// tlCalendarid
			// 
			resources.ApplyResources(this.tlCalendarid, "tlCalendarid");
			this.tlCalendarid.FieldName = "CALENDAR_ID";
			this.tlCalendarid.Name = "tlCalendarid";
			// 
			// repositoryItemButtonEdit1
			// 
			resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// xtlEscalation
			// 
			this.xtlEscalation.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn17,
            this.treeListColumn18,
            this.treeListColumn20,
            this.treeListColumn21,
            this.treeListColumn22,
            this.treeListColumn23,
            this.tlcNotification,
            this.tlcCalendarid});
			this.xtlEscalation.KeyFieldName = "";
			resources.ApplyResources(this.xtlEscalation, "xtlEscalation");
			this.xtlEscalation.Name = "xtlEscalation";
			this.xtlEscalation.OptionsBehavior.PopulateServiceColumns = true;
			this.xtlEscalation.OptionsMenu.EnableColumnMenu = false;
			this.xtlEscalation.OptionsMenu.EnableFooterMenu = false;
			this.xtlEscalation.OptionsView.ShowRoot = false;
			this.xtlEscalation.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit3,
            this.repositoryItemSpinEdit2,
            this.ribEscal});
			this.xtlEscalation.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlEscalation_FocusedNodeChanged);
			this.xtlEscalation.Validating += new System.ComponentModel.CancelEventHandler(this.xtlEscalation_Validating);
			// 
			// treeListColumn17
			// 
			resources.ApplyResources(this.treeListColumn17, "treeListColumn17");
			this.treeListColumn17.FieldName = "WF_TEAM_ID";
			this.treeListColumn17.Name = "treeListColumn17";
			this.treeListColumn17.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn17.OptionsColumn.AllowSort = false;
			this.treeListColumn17.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn18
			// 
			resources.ApplyResources(this.treeListColumn18, "treeListColumn18");
			this.treeListColumn18.FieldName = "STAGE_ID";
			this.treeListColumn18.Name = "treeListColumn18";
			this.treeListColumn18.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn18.OptionsColumn.AllowSort = false;
			this.treeListColumn18.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn20
			// 
			resources.ApplyResources(this.treeListColumn20, "treeListColumn20");
			this.treeListColumn20.FieldName = "USER_NAME";
			this.treeListColumn20.Name = "treeListColumn20";
			this.treeListColumn20.OptionsColumn.AllowEdit = false;
			this.treeListColumn20.OptionsColumn.AllowMove = false;
			this.treeListColumn20.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn20.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn21
			// 
			resources.ApplyResources(this.treeListColumn21, "treeListColumn21");
			this.treeListColumn21.ColumnEdit = this.repositoryItemSpinEdit2;
			this.treeListColumn21.FieldName = "ESC_DAYS";
			this.treeListColumn21.Format.FormatString = "#####.##";
			this.treeListColumn21.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.treeListColumn21.Name = "treeListColumn21";
			this.treeListColumn21.OptionsColumn.AllowMove = false;
			this.treeListColumn21.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn21.OptionsColumn.AllowSort = false;
			this.treeListColumn21.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemSpinEdit2
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
			this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
			this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            9999959,
            0,
            0,
            131072});
			this.repositoryItemSpinEdit2.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
			// 
			// treeListColumn22
			// 
			resources.ApplyResources(this.treeListColumn22, "treeListColumn22");
			this.treeListColumn22.FieldName = "LAST_EDITED_BY";
			this.treeListColumn22.Name = "treeListColumn22";
			this.treeListColumn22.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn22.OptionsColumn.AllowSort = false;
			this.treeListColumn22.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn23
			// 
			resources.ApplyResources(this.treeListColumn23, "treeListColumn23");
			this.treeListColumn23.FieldName = "LAST_EDITED_ON";
			this.treeListColumn23.Name = "treeListColumn23";
			this.treeListColumn23.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn23.OptionsColumn.AllowSort = false;
			this.treeListColumn23.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcNotification
			// 
			resources.ApplyResources(this.tlcNotification, "tlcNotification");
			this.tlcNotification.ColumnEdit = this.ribEscal;
			this.tlcNotification.FieldName = "CALENDAR_NAME";
			this.tlcNotification.Name = "tlcNotification";
			this.tlcNotification.OptionsColumn.ReadOnly = true;
			// 
			// ribEscal
			// 
			resources.ApplyResources(this.ribEscal, "ribEscal");
			this.ribEscal.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.ribEscal.Name = "ribEscal";
			this.ribEscal.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribEscal_ButtonClick);
			// 
			// tlcCalendarid
			// 
			resources.ApplyResources(this.tlcCalendarid, "tlcCalendarid");
			this.tlcCalendarid.FieldName = "CALENDAR_ID";
			this.tlcCalendarid.Name = "tlcCalendarid";
			// 
			// repositoryItemSpinEdit3
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
			this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit3.IsFloatValue = false;
			this.repositoryItemSpinEdit3.Mask.EditMask = resources.GetString("repositoryItemSpinEdit3.Mask.EditMask");
			this.repositoryItemSpinEdit3.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
			this.repositoryItemSpinEdit3.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
			// 
			// btnEscal
			// 
			this.btnEscal.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnEscal, "btnEscal");
			this.btnEscal.Name = "btnEscal";
			this.btnEscal.Click += new System.EventHandler(this.btnEscal_Click);
			// 
			// btnInsertExcl
			// 
			resources.ApplyResources(this.btnInsertExcl, "btnInsertExcl");
			this.btnInsertExcl.Name = "btnInsertExcl";
			this.btnInsertExcl.UseVisualStyleBackColor = true;
			this.btnInsertExcl.Click += new System.EventHandler(this.btnInsertExcl_Click);
			// 
			// cboPropertiesExcl
			// 
			this.cboPropertiesExcl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPropertiesExcl.FormattingEnabled = true;
			resources.ApplyResources(this.cboPropertiesExcl, "cboPropertiesExcl");
			this.cboPropertiesExcl.Name = "cboPropertiesExcl";
			// 
			// lblpropertiesExcl
			// 
			resources.ApplyResources(this.lblpropertiesExcl, "lblpropertiesExcl");
			this.lblpropertiesExcl.Name = "lblpropertiesExcl";
			// 
			// cboObjectExcl
			// 
			this.cboObjectExcl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboObjectExcl.FormattingEnabled = true;
			resources.ApplyResources(this.cboObjectExcl, "cboObjectExcl");
			this.cboObjectExcl.Name = "cboObjectExcl";
			this.cboObjectExcl.SelectionChangeCommitted += new System.EventHandler(this.cboObject_SelectionChangeExclCommitted_1);
			// 
			// lblObjectExcl
			// 
			resources.ApplyResources(this.lblObjectExcl, "lblObjectExcl");
			this.lblObjectExcl.Name = "lblObjectExcl";
			// 
			// btnExclMailGroup
			// 
			this.btnExclMailGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.btnExclMailGroup, "btnExclMailGroup");
			this.btnExclMailGroup.Name = "btnExclMailGroup";
			this.btnExclMailGroup.Click += new System.EventHandler(this.btnExclMailGroup_Click);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// txtMessageExcl
			// 
			resources.ApplyResources(this.txtMessageExcl, "txtMessageExcl");
			this.txtMessageExcl.Name = "txtMessageExcl";
			this.txtMessageExcl.Click += new System.EventHandler(this.txtMessageExcl_Click);
			// 
			// txtSubjectExcl
			// 
			resources.ApplyResources(this.txtSubjectExcl, "txtSubjectExcl");
			this.txtSubjectExcl.Name = "txtSubjectExcl";
			this.txtSubjectExcl.Click += new System.EventHandler(this.txtSubjectExcl_Click);
			this.txtSubjectExcl.TextChanged += new System.EventHandler(this.txtSubjectExcl_TextChanged);
			// 
			// lblSubjectExcl
			// 
			resources.ApplyResources(this.lblSubjectExcl, "lblSubjectExcl");
			this.lblSubjectExcl.Name = "lblSubjectExcl";
			// 
			// lblMessageExcl
			// 
			resources.ApplyResources(this.lblMessageExcl, "lblMessageExcl");
			this.lblMessageExcl.Name = "lblMessageExcl";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnApply
			// 
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// panToHideTab
			// 
			resources.ApplyResources(this.panToHideTab, "panToHideTab");
			this.panToHideTab.Name = "panToHideTab";
			// 
			// lblIconBackColor
			// 
			this.lblIconBackColor.BackColor = System.Drawing.SystemColors.ControlDark;
			resources.ApplyResources(this.lblIconBackColor, "lblIconBackColor");
			this.lblIconBackColor.Name = "lblIconBackColor";
			// 
			// navStageProp
			// 
			this.navStageProp.ActiveGroup = this.navBarStageProp;
			this.navStageProp.ContentButtonHint = null;
			this.navStageProp.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarStageProp});
			this.navStageProp.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.navBarItemStageDet,
            this.navBarItemRoutingRules,
            this.navBarItemAdvOpt,
            this.navBarItemStageRes});
			resources.ApplyResources(this.navStageProp, "navStageProp");
			this.navStageProp.Name = "navStageProp";
			this.navStageProp.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
			this.navStageProp.View = new DevExpress.XtraNavBar.ViewInfo.XPExplorerBarViewInfoRegistrator();
			// 
			// navBarStageProp
			// 
			this.navBarStageProp.Expanded = true;
			this.navBarStageProp.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsText;
			this.navBarStageProp.Name = "navBarStageProp";
			resources.ApplyResources(this.navBarStageProp, "navBarStageProp");
			// 
			// navBarItemStageDet
			// 
			this.navBarItemStageDet.Name = "navBarItemStageDet";
			resources.ApplyResources(this.navBarItemStageDet, "navBarItemStageDet");
			// 
			// navBarItemRoutingRules
			// 
			this.navBarItemRoutingRules.Name = "navBarItemRoutingRules";
			resources.ApplyResources(this.navBarItemRoutingRules, "navBarItemRoutingRules");
			// 
			// navBarItemAdvOpt
			// 
			this.navBarItemAdvOpt.Name = "navBarItemAdvOpt";
			resources.ApplyResources(this.navBarItemAdvOpt, "navBarItemAdvOpt");
			// 
			// navBarItemStageRes
			// 
			this.navBarItemStageRes.Name = "navBarItemStageRes";
			resources.ApplyResources(this.navBarItemStageRes, "navBarItemStageRes");
			// 
			// frmNewStageProp
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.navStageProp);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.lblIconBackColor);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.panToHideTab);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.pnlImage);
			this.Controls.Add(this.tabStageProp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNewStageProp";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmNewStageProp_Load);
			((System.ComponentModel.ISupportInitialize)(this.riseGroupSequence)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ricSendMailGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLockSequenceGroup)).EndInit();
			this.pnlImage.ResumeLayout(false);
			this.panNotCal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictEscalations)).EndInit();
			this.panMailOpt.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picMailOpt)).EndInit();
			this.panStageRes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picStageRes)).EndInit();
			this.panRoutRul.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picRoutingRules)).EndInit();
			this.panStageDet.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picStageDet)).EndInit();
			this.tabStageProp.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPageOrigin.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdOrigin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvOrigin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiChk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiOrgType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView24)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView25)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView26)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView27)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView28)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView29)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView30)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabPageResponse.ResumeLayout(false);
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridResponse)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvResponse)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView8)).EndInit();
			this.gbStageType.ResumeLayout(false);
			this.gbStageType.PerformLayout();
			this.gbCond.ResumeLayout(false);
			this.gbStageName.ResumeLayout(false);
			this.gbStageName.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.gbTime.ResumeLayout(false);
			this.gbTime.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAlertsHrsAfter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlertsHrs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLeadTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWeightage)).EndInit();
			this.gbRouting.ResumeLayout(false);
			this.gbRouting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbMultiDefaultFromStageUsers.Properties)).EndInit();
			this.gbResponse.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.gbMails.ResumeLayout(false);
			this.gbMails.PerformLayout();
			this.groupBox9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlCustMailGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlCustMailRes)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.gbCheckList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlCheckList)).EndInit();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlCCGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlCCRes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.gbRes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlGroups)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlResource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.riseSequence)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ricSendMailUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkLockSequence)).EndInit();
			this.tabPage6.ResumeLayout(false);
			this.tabPage6.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox10.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlExclMailGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ribGrpEscl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlEscalation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ribEscal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.navStageProp)).EndInit();
			this.ResumeLayout(false);

		}
    
    }
}
