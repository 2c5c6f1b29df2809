/*
 * Edits one workflow stage's properties in a tabbed dialog, working on private copies of the
 * caller's DataSets made in the constructors. A strip of picture, panel and label trios mirrors
 * the TabControl pages. NextTab and PreviousTab step SelectedIndex by one and enable or disable
 * Next and Back, using limits chosen by comparing iFrom with iFROM_DESIGN. They then re-highlight
 * the matching trio through SetPicBackColorForNextAndBack and SetBackColorOfPics and copy the
 * stage name into the other tabs' name boxes. The pic...Click methods instead jump straight to a
 * fixed tab and set both buttons themselves. AddRemoveSequence adds or removes the "SEQUENCED"
 * choice in cboAllUsers, and bMailOptionsSelected records whether the mail options tab was reached
 * by stepping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Shared;
using WSecurity;
using System.Data.SqlClient;

using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;
using WrenchEditorControl;

namespace Workflow
{
	/// <summary>
	/// This form holds the properties of the Stage.
	/// </summary>
	public partial class frmNewStageProp : Form
	{
		#region Private Members.
		private DataRow oDr;

		private Tools oTools;

		/// <summary>
		/// When false, the full constructor disables lnkApplyToAll; the shorter constructor stores
		/// it without touching that link.
		/// </summary>
		private bool bEditable;

		/// <summary>
		/// Only its equality with iFROM_DESIGN is tested here. Equal, NextTab turns Next off once
		/// the new index passes 0 and PreviousTab turns it on below 1. Otherwise the limits are 5
		/// and 6.
		/// </summary>
		private int iFrom;

		//Details of the Workflow
		private int iWfId;
		private int iStageId;
		private int iWfTeamId = 0;

		//Datasets to hold the data
		public DataSet oDsCopy, oDsChkLst, oDsEscal, oDsUsers, oDsCCUsers, oDsCustMailUsers, oDsCustMailGroup, oDsExclMailGroup, oDsGroups, oDsCCGroups, oDsMailIntimate;

		private DataSet oDsLCopy, oDsLChkLst, oDsLEscal, oDsLUsers, oDsLCustMailUsers, oDsLGroups, oDsLCCUsers, oDsLCCGroups;

		//Colour of the PicturesBox. The default one
		private System.Drawing.Color colPicDefBacColor = new System.Drawing.Color();

		//Constants
		private int iFROM_DESIGN = 0;
		/// <summary>
		/// Nothing here compares iFrom with this value; any iFrom other than iFROM_DESIGN, this one
		/// included, gets the wider navigation limits.
		/// </summary>
		private int iFROM_TEAM = 1;
		private System.Windows.Forms.TextBox oTextBox1;
		private System.Windows.Forms.Panel pnlImage;
		private System.Windows.Forms.TabControl tabStageProp;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox gbStageName;
		private System.Windows.Forms.TextBox txtStageName;
		private System.Windows.Forms.GroupBox gbCond;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.GroupBox gbCheckList;
		private System.Windows.Forms.TextBox oTextBoxExcl;

		private bool bApplyClicked = false;

		public DataSet oDsUserAccessibilty = new DataSet();
		private DataSet oDsUsrAcsblty = new DataSet();
		private DevExpress.XtraTreeList.TreeList xtlCheckList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkLstWfTeamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkLstStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkLstDesc;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkLstLastEditedBy;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ChkLstLastEditedOn;
		private System.Windows.Forms.GroupBox gbRes;
		private DevExpress.XtraTreeList.TreeList xtlGroups;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupTeamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupCode;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupLastEditedBy;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupLastEditedOn;
		private DevExpress.XtraTreeList.TreeList xtlResource;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResTeamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResLoginName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResUserName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn resGroupCode;
		private DevExpress.XtraTreeList.Columns.TreeListColumn resGroupName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResLastEditedBy;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResLastEditedOn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn RowNum;
		private System.Windows.Forms.Panel panToHideTab;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtStageName1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtStageName2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtStageName3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnCheckList;
		private System.Windows.Forms.Button btnStageUsers;
		private System.Windows.Forms.Button btnGroup;
		private System.Windows.Forms.Panel panStageRes;
		private System.Windows.Forms.Label lblStageRes;
		private System.Windows.Forms.PictureBox picStageRes;
		private System.Windows.Forms.Panel panRoutRul;
		private System.Windows.Forms.Label lblRoutingRules;
		private System.Windows.Forms.PictureBox picRoutingRules;
		private System.Windows.Forms.Panel panStageDet;
		private System.Windows.Forms.Label lblStageDet;
		private System.Windows.Forms.PictureBox picStageDet;
		private System.Windows.Forms.GroupBox gbStageType;
		private System.Windows.Forms.RadioButton optRelease;
		private System.Windows.Forms.RadioButton optExternal;
		private System.Windows.Forms.RadioButton optOrdinary;
		private System.Windows.Forms.GroupBox gbRouting;
		private System.Windows.Forms.ComboBox cboAllUsers;
		private System.Windows.Forms.ComboBox cboParallell;
		private System.Windows.Forms.Label lblAllUsers;
		private System.Windows.Forms.Label lblAllUsers2;
		private System.Windows.Forms.Label lblParallell;
		private System.Windows.Forms.Label lblParallell2;
		private System.Windows.Forms.CheckBox chkDefaultMail;
		private System.Windows.Forms.GroupBox gbResponse;
		private System.Windows.Forms.RadioButton optStart;
		private System.Windows.Forms.ComboBox cboAccepted;
		private System.Windows.Forms.ComboBox cboRejected;
		private System.Windows.Forms.ComboBox cboMoreInfo;
		private System.Windows.Forms.Label lblRejected;
		private System.Windows.Forms.Label lblMoreInfo;
		private System.Windows.Forms.Label lblAccepted;
		private DevExpress.XtraNavBar.NavBarControl navStageProp;
		private DevExpress.XtraNavBar.NavBarGroup navBarStageProp;
		private DevExpress.XtraNavBar.NavBarItem navBarItemStageDet;
		private DevExpress.XtraNavBar.NavBarItem navBarItemRoutingRules;
		private DevExpress.XtraNavBar.NavBarItem navBarItemAdvOpt;
		private DevExpress.XtraNavBar.NavBarItem navBarItemStageRes;
		private System.Windows.Forms.GroupBox gbTime;
		private System.Windows.Forms.NumericUpDown nudLeadTime;
		private System.Windows.Forms.NumericUpDown nudWeightage;
		private System.Windows.Forms.Label lblLeadTime;
		private System.Windows.Forms.Label lblWeightage;
		private System.Windows.Forms.Label lblTransStage;
		private System.Windows.Forms.Label lblApprStage;
		private System.Windows.Forms.Label lblRelStage;
		private System.Windows.Forms.Label lblOrdStage;
		private System.Windows.Forms.Label lblStarStage;
		private System.Windows.Forms.Label lblDefaultMail;
		private System.Windows.Forms.RadioButton optCond;
		private System.Windows.Forms.RadioButton optNonCond;
		/// <summary>
		/// Its BackColor is the highlight colour that SetBackColorOfPics paints onto the selected
		/// picture, panel and label, so changing this label's colour changes the highlight.
		/// </summary>
		private System.Windows.Forms.Label lblIconBackColor;
		private System.Windows.Forms.CheckBox chkReceiptStage;
		private DevExpress.XtraTreeList.Columns.TreeListColumn Sequence;
		private DevExpress.XtraTreeList.Columns.TreeListColumn GroupSequence;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseSequence;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SendMailUser;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricSendMailUser;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SendMailGroup;
		private DevExpress.XtraTreeList.Columns.TreeListColumn LockSequence;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLockSequence;
		private DevExpress.XtraTreeList.Columns.TreeListColumn LockSequenceGroup;
		private System.Windows.Forms.Label lblMailRules;
		private System.Windows.Forms.Panel panMailOpt;

		private int iSelectedValue = -1;
        private string sSelectedDefaultStageValue = "";
		public int iCurrentIndex = -1;
		private bool bApply = false;
		private int iEnableAccessibility = -1;
		private bool bFromRemove = false;
		private string sWfName = "";
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtStageName4;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button btnExclMailGroup;
		private System.Windows.Forms.Label label8;
        public bool mbReturnValid = false;
		private System.Windows.Forms.GroupBox gbMails;
		private System.Windows.Forms.ComboBox cboObject;
		private System.Windows.Forms.Label lblObject;
        private System.Windows.Forms.Button btnCustMailGroup;
		private DevExpress.XtraTreeList.TreeList xtlCustMailGroup;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
		private System.Windows.Forms.Button btnCustMailUsers;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Data.DataSet oDsObject = new DataSet();
		private System.Data.DataSet oDsObjectExcel = new DataSet();
		private System.Data.DataSet oDsProperties = new DataSet();
		private System.Data.DataSet oDsPropertiesExcl = new DataSet();
		private DevExpress.XtraTreeList.TreeList xtlCustMailRes;
		private DevExpress.XtraTreeList.Columns.TreeListColumn CustMailteamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn CustMailStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn CustLoginName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn CustMailUserName;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.Label lblMessagw;
		private System.Windows.Forms.Label lblproperties;
		private System.Windows.Forms.ComboBox cboProperties;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.Button btnEscal;
		public DataSet oDsExtendAccessibility = new DataSet();
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseGroupSequence;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricSendMailGroup;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkLockSequenceGroup;
		private System.Windows.Forms.PictureBox picMailOpt;
		private System.Windows.Forms.Panel panNotCal;
		private System.Windows.Forms.Label lblEscalationsandNotifications;
		private System.Windows.Forms.PictureBox pictEscalations;
		private System.Windows.Forms.Button btnInsertExcl;
		private System.Windows.Forms.ComboBox cboPropertiesExcl;
		private System.Windows.Forms.Label lblpropertiesExcl;
		private System.Windows.Forms.ComboBox cboObjectExcl;
		private System.Windows.Forms.Label lblObjectExcl;
		private System.Windows.Forms.TextBox txtMessageExcl;
		private System.Windows.Forms.TextBox txtSubjectExcl;
		private System.Windows.Forms.Label lblSubjectExcl;
		private System.Windows.Forms.Label lblMessageExcl;
		private System.Windows.Forms.TabPage tabPage6;
		private DevExpress.XtraTreeList.TreeList xtlExclMailGroup;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcNotificationCalendar;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn12;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcNotificationCalendarGrp;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribGrpEscl;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlCalendarid;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraTreeList.TreeList xtlEscalation;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn17;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn18;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn20;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn21;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn22;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn23;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcNotification;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribEscal;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCalendarid;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Button btnCCGroup;
		private System.Windows.Forms.Button btnCCRes;
		private DevExpress.XtraTreeList.TreeList xtlCCRes;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn39;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn40;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn41;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn42;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn43;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn44;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn45;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn46;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn47;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit5;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
		private DevExpress.XtraTreeList.TreeList xtlCCGroup;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn9;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn13;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn14;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn15;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn16;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn19;
		private System.Windows.Forms.RadioButton rdbObjSch;
		private System.Windows.Forms.RadioButton rdbSADate;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label lblConfigure;
		private System.Windows.Forms.Button btnCnfgrUsrAccessibility;
		private System.Windows.Forms.RadioButton optTrans;
		private System.Windows.Forms.CheckBox chkSingleResourceStageClose;
		private System.Windows.Forms.CheckBox chkEnforceSequencing;
		private System.Windows.Forms.CheckBox chkGenTransIsMand;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.TextBox txtOrgType;
		private System.Windows.Forms.Button btnRemoveOrg;
		private System.Windows.Forms.Button btnOrginSelect;
		private System.Windows.Forms.TextBox txtOrgName;
		private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private DataSet oDsOrgin = new DataSet();
		private System.Windows.Forms.Label label10;
        private DataSet oDsResponse = new DataSet();
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label20;
         private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Label lblAlert1;
        private System.Windows.Forms.NumericUpDown nudAlertsHrs;
        private System.Windows.Forms.CheckBox chkSendAlerts;
        private System.Windows.Forms.Button btnRemoveOrigin;
        private System.Windows.Forms.Button btnOriginDetails;
		private System.Windows.Forms.CheckBox chkCloseRoutingAuto;
		private DevExpress.XtraGrid.GridControl grdOrigin;
		private DevExpress.XtraGrid.Views.Grid.GridView gvOrigin;
		private DevExpress.XtraGrid.Columns.GridColumn gcChk;
		private DevExpress.XtraGrid.Columns.GridColumn gcOriginCode;
		private DevExpress.XtraGrid.Columns.GridColumn gcOriginName;
		private DevExpress.XtraGrid.Columns.GridColumn gcOriginType;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiChk;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox rpiOrgType;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView24;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView25;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView26;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView27;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView28;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView29;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView30;
		private WrenchEditorControl.LAMBEditor lambEditor;
		private System.Windows.Forms.CheckBox chkTimeLogMandatory;
		private WrenchEditorControl.LAMBEditor lambeditorEscalations;
		private System.Windows.Forms.Panel panel1;
		private CheckBox chkStallWFOldRefDoc;
		private CheckBox chkPhysicalFileMandatory;
		private CheckBox chkPrjGrp;
		private CheckBox chkPrjRes;
		private CheckBox chkAppStatusCodeMandatory;
		private CheckBox chkPlanFinishDate;
		private Button btnRemove;
        public int iOrgType = 0;
        private ComboBox cboStage;
        private Label lblFromStage;
        private Button btnApplyMail;
        private LinkLabel lnkApplyToAll;
        private LinkLabel lnkAssignDList;
        private CheckBox chkIsRecurring;
        private Label label16;
        private NumericUpDown nudAlertsHrsAfter;
        private CheckBox chkSendAlertAfter;
        private Label label17;
		private DevExpress.XtraEditors.CheckedComboBoxEdit cmbMultiDefaultFromStageUsers;
        private ComboBox cmbDefaultFromStage;
        private bool bFromLoad = true;
        private TabControl tabControl1;
        private TabPage tabPageOrigin;
        private TabPage tabPageResponse;
        private GroupBox groupBox11;
        private Button btnRemoveResponse;
        private Button btnResponseDetails;
        private DevExpress.XtraGrid.GridControl gridResponse;
        private DevExpress.XtraGrid.Views.Grid.GridView gvResponse;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView5;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView6;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView7;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView8;
		/// <summary>
		/// NextTab and PreviousTab set this whenever the new tab index is 2, and
		/// pictEscalationsClick clears it; picMailOptClick also shows index 2 but leaves the flag
		/// as it was.
		/// </summary>
		private bool bMailOptionsSelected = false;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// This overload copies only the stages DataSet. The other DataSets (oDsChkLst, oDsEscal
		/// and the rest) are left null, but for an empty mail mapping that OK fills.
		/// </summary>
		public frmNewStageProp(int iFrom, int iWfId,int iStageId, bool bEditable, ref Tools roTools, ref DataSet roDs)
		{
			InitializeComponent();
			oTools = roTools;
			this.bEditable = bEditable;
			this.iFrom = iFrom;
			// DataSet.Copy duplicates both schema and rows, so changes made through oDsCopy do not
			// reach the caller's DataSet even though it is passed by ref; a null roDs throws
			// NullReferenceException here.
			oDsCopy = roDs.Copy();
			this.iWfId = iWfId;
			this.iStageId = iStageId;
			// Creates the mail intimation table by name with two int columns and no rows, so
			// oDsMailIntimate is not null in this overload, unlike the other per-stage DataSets.
			oDsMailIntimate = new DataSet();
			oDsMailIntimate.Tables.Add("WF_TEAM_MAIL_INTIMATION_DTL").Columns.AddRange(new DataColumn[] { new DataColumn("SOURCE_STAGE_ID", typeof(int)), new DataColumn("TARGET_STAGE_ID", typeof(int)) });

		}
		
		/// <summary>
		/// Copies every supplied DataSet with DataSet.Copy so the form edits private copies. Each
		/// argument must be non-null, or its Copy call throws NullReferenceException, leaving the
		/// later fields unset.
		/// </summary>
		public frmNewStageProp(int iFrom,int iWfId,int iStageId, bool bEditable,ref Tools roTools, ref DataSet roDsStages, ref DataSet roDsChkLst, ref DataSet roDsEscal, ref DataSet roDsUsers, ref DataSet roDsCustMailUsers, ref DataSet roDsGroups, ref DataSet roDsCCUsers, ref DataSet roDsCCGroups,ref DataSet roDsMailIntimate)
		{
			// Must run before the lnkApplyToAll access at the end of this constructor, because
			// that control field is only assigned by InitializeComponent.
			InitializeComponent();

			//Save the Tools and the bEditable flag
			oTools = roTools;
			this.bEditable = bEditable;
			this.iFrom = iFrom;

			//WorkFlow Details
			this.iWfId = iWfId;
			this.iStageId = iStageId;

			//Copy the datasets to the local one
			oDsCopy = roDsStages.Copy();
			oDsChkLst = roDsChkLst.Copy();
			oDsEscal = roDsEscal.Copy();
			oDsUsers = roDsUsers.Copy();
			oDsCustMailUsers = roDsCustMailUsers.Copy();
			oDsGroups = roDsGroups.Copy();
			oDsCCUsers = roDsCCUsers.Copy();
			oDsCCGroups = roDsCCGroups.Copy();
			// Here the mail intimation data comes from the caller and keeps its rows, whereas the
			// shorter overload builds an empty table with the same two columns.
			oDsMailIntimate = roDsMailIntimate.Copy();

			//Disable Apply To All when only viewing
			if (!bEditable)
			    lnkApplyToAll.Enabled = false;
			else
			    lnkApplyToAll.Enabled = true;
		}
		#endregion

		#region btnNext_Click method Details
		/// <summary>
		/// Moves one tab forward. In design mode the new index is compared with 0, so stepping from
		/// 0 to 1 gives 1 &gt; 0 and Next turns off on the routing rules tab. In other modes the
		/// limit is 5: stepping from 4 to 5 leaves Next on, and only the step from 5 to 6 turns it
		/// off. Back turns on for any new index above 0.
		/// </summary>
		private void NextTab()
		{
			int iActTab = 0;

			iActTab = tabStageProp.SelectedIndex;    			    			
			iActTab++;

			//Disable the Next button if tabStageProp is at the last page.
			if(iActTab > (iFrom==iFROM_DESIGN? 0:5))
			{    				
				// Once disabled here, Next is turned back on only by PreviousTab or one of the
				// pic...Click methods.
				btnNext.Enabled = false;
			}

			//Enable the back button if tabStageProp is at least at the 1 tab
			if(iActTab>0)
			{
				btnBack.Enabled = true;
			}
			// The selection, highlight and name copy run in this order on every step. Index 3 has
			// no highlight case, so stepping onto it keeps the previous trio highlighted.
			tabStageProp.SelectedIndex=iActTab;
			SetPicBackColorForNextAndBack(iActTab);
			SetStageNameInAllTabs();

			// Index 2 is the mail options page in SetPicBackColorForNextAndBack's mapping;
			// reaching it by stepping records that the mail options were visited.
			if (iActTab == 2)
			{
				bMailOptionsSelected = true;
			}
		}

		/// <summary>
		/// Moves one tab back. Back turns off when the new index drops below 1. Next turns on when
		/// the new index is below 1 in design mode or below 6 otherwise. Example in design mode:
		/// from index 1 the new index is 0, so Back goes off and Next comes on.
		/// </summary>
		private void PreviousTab()
		{
		
			int iActTab = 0;
			iActTab = tabStageProp.SelectedIndex;
			iActTab--;
			if (iActTab < 1)
			{
				// Back stays off until NextTab or a pic...Click method other than picStageDetClick
				// turns it on again.
				btnBack.Enabled = false;
			}


			if (iActTab < (iFrom == iFROM_DESIGN ? 1 : 6))
			{
				btnNext.Enabled = true;
			}
			tabStageProp.SelectedIndex = iActTab;
			SetPicBackColorForNextAndBack(iActTab);
			SetStageNameInAllTabs();

			// Stepping back onto index 2 sets the flag just as stepping forward onto it does; the
			// flag is only cleared by pictEscalationsClick.
			if (iActTab == 2)
			{
				bMailOptionsSelected = true;
			}
		}

		/// <summary>
		/// Set the color of the pictures on the left panel.
		/// </summary>
		/// <param name="iTabIndex"></param>
		private void SetPicBackColorForNextAndBack(int iTabIndex)
		{
			// Maps a tab index to its navigation trio: 0 details, 1 routing rules, 2 mail options,
			// 4 resources, 5 escalations. Index 3, and any value outside 0 to 5, matches no case,
			// so SetBackColorOfPics is not called and the previous highlight stays.
			switch (iTabIndex)
			{

				case 0: //Stage Details
					SetBackColorOfPics(ref picStageDet, ref panStageDet, ref lblStageDet);
					break;
				case 1: //Stage Routing Rules
					SetBackColorOfPics(ref picRoutingRules, ref panRoutRul, ref lblRoutingRules);
					break;
				case 2: //Mail Options
					SetBackColorOfPics(ref picMailOpt, ref panMailOpt, ref lblMailRules);
					break;
				case 4: //Stage Resources
					SetBackColorOfPics(ref picStageRes, ref panStageRes, ref lblStageRes);					
					break;
				case 5: //Escalations and Notifications
                        SetBackColorOfPics(ref pictEscalations, ref panNotCal, ref lblEscalationsandNotifications);
					break;
			}
		}

		/// <summary>
		/// Sets the back color of the Pics, labels and panels depending on the
		/// tab index from the HandleNext and HandleBack.
		/// </summary>
		/// <param name="pic">Picture object</param>
		/// <param name="pan">Panel object</param>
		/// <param name="lbl">Label object</param>
		private void SetBackColorOfPics(ref PictureBox pic,
										ref Panel pan,
										ref System.Windows.Forms.Label lbl)
		{
			//Set the color of all the pictureboxes to be the default color
			//i.e blue color.
			picStageDet.BackColor = colPicDefBacColor;
			// All five pictures, panels and labels are reset before the chosen trio is painted, so
			// exactly one trio stays highlighted. colPicDefBacColor is the default Color value,
			// Color.Empty, which makes a WinForms control show its parent's background. A new trio
			// must be added to these resets, or it keeps its highlight after another one is
			// chosen.
			picRoutingRules.BackColor = colPicDefBacColor;
			picMailOpt.BackColor = colPicDefBacColor;
			picStageRes.BackColor = colPicDefBacColor;
			pictEscalations.BackColor = colPicDefBacColor;

			panRoutRul.BackColor = colPicDefBacColor;
			panMailOpt.BackColor = colPicDefBacColor;
			panStageRes.BackColor = colPicDefBacColor;
			panStageDet.BackColor = colPicDefBacColor;
			panNotCal.BackColor = colPicDefBacColor;

			lblStageRes.BackColor = colPicDefBacColor;
			lblMailRules.BackColor = colPicDefBacColor;
			lblRoutingRules.BackColor = colPicDefBacColor;
			lblStageDet.BackColor = colPicDefBacColor;
			lblEscalationsandNotifications.BackColor = colPicDefBacColor;

			//Finaly set the color of the current pointed tab to lblIconBackColor so
			//that the image is not visible from the mouse move and the mouse click of the tab pages
			pic.BackColor = lblIconBackColor.BackColor;
			// The chosen trio is painted after the resets; doing it in the other order would wipe
			// the highlight straight away.
			pan.BackColor = lblIconBackColor.BackColor;
			lbl.BackColor = lblIconBackColor.BackColor;
		}


		/// <summary>
		/// Set the Stage Name for the all the Tab pages.
		/// </summary>
		private void SetStageNameInAllTabs()
		{
            // txtStageName is the single source: the chained assignment copies its text into the
            // four name boxes on the other tabs. Every navigation method calls this, so those
            // boxes reflect the name as it was at the last tab change.
            txtStageName3.Text = txtStageName4.Text = txtStageName1.Text = txtStageName2.Text = txtStageName.Text;
		}


		#endregion

		/// <summary>
		/// Jumps to the first tab, index 0, where Back is always off and Next always on, whatever
		/// iFrom is.
		/// </summary>
		private void picStageDetClick()
		{
			SetBackColorOfPics(ref picStageDet, ref panStageDet, ref lblStageDet);
			SetStageNameInAllTabs();
			tabStageProp.SelectedIndex = 0;
			btnNext.Enabled = true;
			btnBack.Enabled = false;
		}

		/// <summary>
		/// Goes to index 1. Next starts enabled and is then turned off in design mode, matching
		/// NextTab, which stops design-mode stepping at this tab.
		/// </summary>
		private void picRoutingRulesClick()
		{
			SetBackColorOfPics(ref picRoutingRules, ref panRoutRul, ref lblRoutingRules);
			SetStageNameInAllTabs();
			tabStageProp.SelectedIndex = 1;
			btnNext.Enabled = true;
			btnBack.Enabled = true;

			if(iFrom ==iFROM_DESIGN)
			{
				btnNext.Enabled = false;
			}
		}

		/// <summary>
		/// Goes to index 2 with both buttons on. Unlike NextTab and PreviousTab, it does not set
		/// bMailOptionsSelected.
		/// </summary>
		private void picMailOptClick()
		{
			SetBackColorOfPics(ref picMailOpt, ref panMailOpt, ref lblMailRules);
			SetStageNameInAllTabs();
			tabStageProp.SelectedIndex = 2;
			btnNext.Enabled = true;
			btnBack.Enabled = true;
		}

		/// <summary>
		/// Goes to index 4 with both buttons on whatever iFrom is, so in design mode Next can be on
		/// here even though NextTab turns it off past index 0.
		/// </summary>
		private void picStageResClick()
		{
			SetBackColorOfPics(ref picStageRes, ref panStageRes, ref lblStageRes);
			SetStageNameInAllTabs();
			tabStageProp.SelectedIndex = 4;
			btnNext.Enabled = true;
			btnBack.Enabled = true;
		}

		

		/// <summary>
		/// Passing 1 adds "SEQUENCED" to cboAllUsers if it is not already there, so repeated calls
		/// with 1 still leave a single entry. Any other value, such as 0, removes it if present.
		/// The empty catch swallows any exception from either branch, leaving the combo box as far
		/// as the steps got.
		/// </summary>
		private void AddRemoveSequence(int iAddSequence)
		{
			try
			{
				if (iAddSequence == 1)
				{
					if (!cboAllUsers.Items.Contains("SEQUENCED"))
						cboAllUsers.Items.Add("SEQUENCED");
				}
				else
				{
					if (cboAllUsers.Items.Contains("SEQUENCED"))
					{
						// Removing the entry can leave nothing selected, which the following check
						// detects before it sets the fallback caption.
						cboAllUsers.Items.Remove("SEQUENCED");
						// After the item is removed, having no selected item makes the box show the
						// "M_8440" caption instead of being left empty.
						if ((cboAllUsers.SelectedIndex == -1) == true)
						{
							cboAllUsers.Text = WMsg.MsgManager.GetCaptions("M_8440");
						}
					}
				}
			}
			catch {}
		}
		
		/// <summary>
		/// Goes to the escalations tab, index 5, with Next off and Back on. It clears
		/// bMailOptionsSelected first, so reaching this tab this way resets the flag, while
		/// stepping here with NextTab past index 2 leaves it set.
		/// </summary>
		private void pictEscalationsClick(object sender, System.EventArgs e)
		{
			bMailOptionsSelected = false;
			SetBackColorOfPics(ref pictEscalations, ref panNotCal, ref lblEscalationsandNotifications);
			SetStageNameInAllTabs();
			tabStageProp.SelectedIndex = 5;
			btnNext.Enabled = false;
			btnBack.Enabled = true;
		}
	}
}
