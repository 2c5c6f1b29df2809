/*
 * A modal dialog that lets the user route an object through workflow in one of two ways. The first
 * tab picks one predefined workflow team through a search dialog. The second tab builds a list of
 * users, with an approval type and optional sequence numbers, plus a message. On Assign, the form
 * does one of two things. With bRouteObject set, AssignWorkflow calls cWorkFlow.Assign at once.
 * Otherwise the choice is left in public fields for the caller to read. Closing never disposes the
 * form, only hides it, so those fields stay readable after the dialog ends.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic; 
using System.Linq;
using System.Text;

namespace Workflow
{
	/// <summary>
	/// Assign work Flow
	/// </summary>
	public class frmAssignWF : System.Windows.Forms.Form
	{
        /// <summary>
        /// Mouse arguments from the last MouseDown on the user list; xtlUsers_DoubleClick reads
        /// position, click count and button from here because its own EventArgs carry none of them.
        /// </summary>
        private MouseEventArgs oMEA;
        private Shared.Tools oTools;
        /// <summary>
        /// Users added on the manual tab, bound to xtlUsers through its DefaultView; removed users
        /// stay in it marked ROW_STATUS 'D' until SelectUser rebuilds the table.
        /// </summary>
        private DataSet oDsMFUsers;
        private int iObjectID = 0;
        private int iOrderID = 0;
        /// <summary>
        /// Compared against "DOC" and "BOM" in Load and against "BOM" in Cancel, and passed to
        /// cWorkFlow.Assign; stays empty when the first constructor is used.
        /// </summary>
        private string eObjectType = string.Empty;
        /// <summary>
        /// When true, Assign routes the object itself through AssignWorkflow; when false, the
        /// dialog only records the user's choice in the public fields.
        /// </summary>
        private bool bRouteObject = false;
        /// <summary>
        /// -1 means no caller context; any other value is handed to CommonSearch.ICalledFrom before
        /// the team search.
        /// </summary>
        private int iCallFrom = -1;
        /// <summary>
        /// Set only after cWorkFlow.Assign returns a non-negative result in AssignWorkflow.
        /// </summary>
        public bool bObjectRouted = false;
        /// <summary>
        /// Filled from the chosen team's WF_TEAM_ID, both when a team is picked and when Assign is
        /// pressed on the team tab without routing.
        /// </summary>
        public int viWFTeamID = 0;
        /// <summary>
        /// Decides which ref flag goes to Get_WFTeam, and when false also lets Load show the
        /// correspondence panel for "DOC" objects.
        /// </summary>
        public bool ShowWorkflowsWithExternalStages = true;
        /// <summary>
        /// Set to true only on the non-routing Assign path, just before the form hides; bIsGuided
        /// then tells the caller which tab was used (true for team, false for manual users).
        /// </summary>
        public bool bWFTeamAssigned = false;
        public bool bIsGuided = true;
        /// <summary>
        /// Copy of oDsMFUsers with removed rows dropped and the approval type and sequence applied
        /// by SetRoutingRule; this is the user list the caller or cWorkFlow.Assign receives.
        /// </summary>
        public DataSet oDsMRUsers = new DataSet();
        public string sRouteMsg = string.Empty;
        /// <summary>
        /// 1 when the default-mail box on the manual tab is checked, otherwise 0; set on both
        /// Assign paths.
        /// </summary>
        public int iMailRequred = 0;
        public DataSet oDsManualUsers = new DataSet(); 

		private System.Windows.Forms.TabControl tcWF;
		private System.Windows.Forms.TabPage tpPWF;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Button btnSelectWFT;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtWFTeam;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TabPage tpMWF;
		private DevExpress.XtraTreeList.TreeList xtlUsers;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtMFMessage;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnAddUser;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAssign;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSeq;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit rpiSeq;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcApproveType;
        /// <summary>
        /// True only while Shift is held without Alt or Ctrl over the user list; gates the details
        /// dialog on double-click.
        /// </summary>
        private bool bShift = false; 

        /// <summary>
        /// Must be set before the team search runs to have any effect, since SelectWorkflowTeam
        /// reads it each time.
        /// </summary>
        public int ICallFrom
        {
            get { return iCallFrom; }
            set { iCallFrom = value; }
        }

        /// <summary>
        /// To Call the frmAssignWF
        /// </summary>
        /// <param name="viObjectID">The object identification number </param>
        /// <param name="viOrderID">The orde identification number.This is used to routed between diferent Orders</param>
        /// <param name="roTools">The Tools </param>
        public frmAssignWF(int viObjectID, int viOrderID, ref Shared.Tools roTools)
        {
            InitializeComponent();

            // With this constructor eObjectType stays empty and bRouteObject false, so Assign only
            // stores the choice in the public fields and hides.
            iObjectID = viObjectID;
            iOrderID = viOrderID;
            oTools = roTools;
        }

        /// <summary>
        /// To Call the frmAssignWF
        /// </summary>
        /// <param name="viObjectID">The object identification number </param>
        /// <param name="viOrderID">The orde identification number.This is used to routed between diferent Orders</param>
        /// <param name="roTools">The Tools </param>
        /// <param name="sObjectType">The Object Type </param>
        /// <param name="bRouteObject">The route object is used to route the work flow for Orders</param>
        public frmAssignWF(int viObjectID, int viOrderID,string sObjectType,bool bRouteObject, ref Shared.Tools roTools)
        {
            InitializeComponent();

            iObjectID = viObjectID;
            iOrderID = viOrderID;
            oTools = roTools;
            eObjectType = sObjectType;
            // Passing bRouteObject true makes the Assign button call cWorkFlow.Assign directly for
            // this object and order.
            this.bRouteObject = bRouteObject;
        }

        private void toolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                string sToolTip = string.Empty;
                
                // Shows message M_16919 as a tooltip, but only over cells of the login and user
                // name columns of the user list.
                if (e.SelectedControl == xtlUsers)
                {
                    DevExpress.XtraTreeList.TreeList tempTreeList = (DevExpress.XtraTreeList.TreeList)e.SelectedControl;
                    DevExpress.XtraTreeList.TreeListHitInfo info = tempTreeList.CalcHitInfo(e.ControlMousePosition);
                    if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
                    {
                        DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo cellInfo = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(info.Node, info.Column, null);
                        if (info.Column == treeListColumn5 || info.Column == treeListColumn6)
                        {
                            sToolTip = WMsg.MsgManager.GetMessage("M_16919");
                            e.Info = new DevExpress.Utils.ToolTipControlInfo(cellInfo, sToolTip);
                        }
                    }
                }
            }
            catch { }
        }
		#region Windows Form Designer generated code
        private System.Windows.Forms.Button btnRemove;
        private DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboApproveType;
        private System.Windows.Forms.Label label3; 
		
        private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch { }
		}
        private System.Windows.Forms.CheckBox chkDefaultMailUnguided;
        private System.Windows.Forms.Panel pblCorrespondance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// The sequence column is bound to SEQUENCE through a spin editor capped at 100 and three
		/// characters. The approve-type column is bound to APPROVE_TYPE and read-only, and the
		/// approval combo gets three items from resources.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAssignWF));
            tcWF = new System.Windows.Forms.TabControl();
            tpPWF = new System.Windows.Forms.TabPage();
            label14 = new System.Windows.Forms.Label();
            btnSelectWFT = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            txtWFTeam = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            tpMWF = new System.Windows.Forms.TabPage();
            tlcSeq = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            rpiSeq = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            tlcApproveType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            xtlUsers = new DevExpress.XtraTreeList.TreeList();
            treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            label7 = new System.Windows.Forms.Label();
            btnAddUser = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            btnAssign = new System.Windows.Forms.Button();
            txtMFMessage = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            chkDefaultMailUnguided = new System.Windows.Forms.CheckBox();
            pblCorrespondance = new System.Windows.Forms.Panel();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            label1 = new System.Windows.Forms.Label();
            btnRemove = new System.Windows.Forms.Button();
            toolTipController = new DevExpress.Utils.ToolTipController();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            cboApproveType = new System.Windows.Forms.ComboBox();
            tcWF.SuspendLayout();
            tpPWF.SuspendLayout();
            tpMWF.SuspendLayout();
            pblCorrespondance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(xtlUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rpiSeq)).BeginInit();
            SuspendLayout();
            // 
            // tcWF
            // 
            resources.ApplyResources(tcWF, "tcWF");
            tcWF.Controls.Add(tpPWF);
            tcWF.Controls.Add(tpMWF);
            tcWF.Multiline = true;
            tcWF.Name = "tcWF";
            tcWF.SelectedIndex = 0;
            // 
            // tpPWF
            // 
            resources.ApplyResources(tpPWF, "tpPWF");
            tpPWF.Controls.Add(pblCorrespondance);
            tpPWF.Controls.Add(label14);
            tpPWF.Controls.Add(btnSelectWFT);
            tpPWF.Controls.Add(label6);
            tpPWF.Controls.Add(txtWFTeam);
            tpPWF.Controls.Add(label11);
            tpPWF.Name = "tpPWF";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.ForeColor = System.Drawing.SystemColors.ControlText;
            label14.Name = "label14";
            // 
            // btnSelectWFT
            // 
            resources.ApplyResources(btnSelectWFT, "btnSelectWFT");
            btnSelectWFT.Name = "btnSelectWFT";
            btnSelectWFT.Click += new System.EventHandler(btnSelectWFT_Click);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // txtWFTeam
            // 
            resources.ApplyResources(txtWFTeam, "txtWFTeam");
            txtWFTeam.Name = "txtWFTeam";
            txtWFTeam.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.ForeColor = System.Drawing.SystemColors.ControlText;
            label11.Name = "label11";
            // 
            // tpMWF
            // 
            resources.ApplyResources(tpMWF, "tpMWF");
            tpMWF.Controls.Add(btnRemove);
            tpMWF.Controls.Add(groupBox1);
            tpMWF.Controls.Add(chkDefaultMailUnguided);
            tpMWF.Controls.Add(xtlUsers);
            tpMWF.Controls.Add(label7);
            tpMWF.Controls.Add(txtMFMessage);
            tpMWF.Controls.Add(label8);
            tpMWF.Controls.Add(btnAddUser);
            tpMWF.Name = "tpMWF";
            // 
            // tlcSeq
            // 
            resources.ApplyResources(tlcSeq, "tlcSeq");
            tlcSeq.ColumnEdit = rpiSeq;
            tlcSeq.FieldName = "SEQUENCE";
            tlcSeq.Name = "tlcSeq";
            // 
            // rpiSeq
            // 
            resources.ApplyResources(rpiSeq, "rpiSeq");
            rpiSeq.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            rpiSeq.Mask.EditMask = resources.GetString("rpiSeq.Mask.EditMask");
            rpiSeq.MaxLength = 3;
            rpiSeq.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            rpiSeq.Name = "rpiSeq";
            // 
            // tlcApproveType
            // 
            resources.ApplyResources(tlcApproveType, "tlcApproveType");
            tlcApproveType.FieldName = "APPROVE_TYPE";
            tlcApproveType.Name = "tlcApproveType";
            tlcApproveType.OptionsColumn.AllowEdit = false;
            tlcApproveType.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcApproveType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // xtlUsers
            // 
            xtlUsers.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            treeListColumn5,
            treeListColumn6,
            tlcSeq,
            tlcApproveType});
            resources.ApplyResources(xtlUsers, "xtlUsers");
            xtlUsers.Name = "xtlUsers";
            xtlUsers.OptionsMenu.EnableColumnMenu = false;
            xtlUsers.OptionsMenu.EnableFooterMenu = false;
            xtlUsers.OptionsSelection.MultiSelect = true;
            xtlUsers.OptionsView.ShowFocusedFrame = false;
            xtlUsers.OptionsView.ShowRoot = false;
            xtlUsers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            rpiSeq});
            xtlUsers.ToolTipController = toolTipController;
            xtlUsers.KeyDown += new System.Windows.Forms.KeyEventHandler(xtlUsers_KeyDown);
            xtlUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(xtlUsers_KeyUp);
            xtlUsers.MouseDown += new System.Windows.Forms.MouseEventHandler(xtlUsers_MouseDown);
            xtlUsers.DoubleClick += new System.EventHandler(xtlUsers_DoubleClick);
            // 
            // toolTipController
            // 
            toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController_GetActiveObjectInfo);
            // 
            // treeListColumn5
            // 
            treeListColumn5.FieldName = "LOGIN_NAME";
            resources.ApplyResources(treeListColumn5, "treeListColumn5");
            treeListColumn5.Name = "treeListColumn5";
            treeListColumn5.OptionsColumn.AllowEdit = false;
            treeListColumn5.OptionsColumn.AllowFocus = false;
            treeListColumn5.OptionsColumn.AllowMoveToCustomizationForm = false;
            treeListColumn5.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn6
            // 
            treeListColumn6.FieldName = "USER_NAME";
            resources.ApplyResources(treeListColumn6, "treeListColumn6");
            treeListColumn6.Name = "treeListColumn6";
            treeListColumn6.OptionsColumn.AllowEdit = false;
            treeListColumn6.OptionsColumn.AllowFocus = false;
            treeListColumn6.OptionsColumn.AllowMoveToCustomizationForm = false;
            treeListColumn6.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ForeColor = System.Drawing.SystemColors.ControlText;
            label7.Name = "label7";
            // 
            // btnAddUser
            // 
            resources.ApplyResources(btnAddUser, "btnAddUser");
            btnAddUser.Name = "btnAddUser";
            btnAddUser.Click += new System.EventHandler(btnAddUser_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnAssign
            // 
            resources.ApplyResources(btnAssign, "btnAssign");
            btnAssign.Name = "btnAssign";
            btnAssign.Click += new System.EventHandler(btnAssign_Click);
            // 
            // txtMFMessage
            // 
            resources.ApplyResources(txtMFMessage, "txtMFMessage");
            txtMFMessage.Name = "txtMFMessage";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.ForeColor = System.Drawing.SystemColors.ControlText;
            label8.Name = "label8";
            // 
            // chkDefaultMailUnguided
            // 
            resources.ApplyResources(chkDefaultMailUnguided, "chkDefaultMailUnguided");
            chkDefaultMailUnguided.Name = "chkDefaultMailUnguided";
            chkDefaultMailUnguided.UseVisualStyleBackColor = true;
            // 
            // pblCorrespondance
            // 
            resources.ApplyResources(pblCorrespondance, "pblCorrespondance");
            pblCorrespondance.Controls.Add(pictureBox1);
            pblCorrespondance.Controls.Add(label1);
            pblCorrespondance.Name = "pblCorrespondance";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // btnRemove
            // 
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.Click += new System.EventHandler(btnRemove_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(cboApproveType);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // cboApproveType
            // 
            resources.ApplyResources(cboApproveType, "cboApproveType");
            cboApproveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboApproveType.FormattingEnabled = true;
            cboApproveType.Items.AddRange(new object[] {
            resources.GetString("cboApproveType.Items"),
            resources.GetString("cboApproveType.Items1"),
            resources.GetString("cboApproveType.Items2")});
            cboApproveType.Name = "cboApproveType";
            cboApproveType.SelectedIndexChanged += new System.EventHandler(cboApproveType_SelectedIndexChanged);
            // 
            // frmAssignWF
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnAssign);
            Controls.Add(btnCancel);
            Controls.Add(tcWF);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAssignWF";
            ShowInTaskbar = false;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmAssignWF_FormClosing);
            Load += new System.EventHandler(frmAssignWF_Load);
            tcWF.ResumeLayout(false);
            tpPWF.ResumeLayout(false);
            tpPWF.PerformLayout();
            tpMWF.ResumeLayout(false);
            tpMWF.PerformLayout();
            pblCorrespondance.ResumeLayout(false);
            pblCorrespondance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(xtlUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rpiSeq)).EndInit();
            ResumeLayout(false);

		}
        #endregion 
              
        /// <summary>
        /// Assign Work flow
        /// </summary>
        /// <param name="sender">The object which fires the event</param>
        /// <param name="e">The event data</param>
        private void btnAssign_Click(object sender, System.EventArgs e)
        {

            try
            {
                // On the manual tab the routing rules are applied first on both paths, so
                // oDsMRUsers is current before it is routed or handed back.
                if (tcWF.SelectedTab == tpMWF)
                {
                    // Commits a sequence value still open in the grid editor so SetRoutingRule
                    // sees it.
                    xtlUsers.PostEditor();

                    // SetRoutingRule returns 0 for an empty list or a failed check, and -1 after
                    // an exception; either way Assign stops here.
                    if (SetRoutingRule() != 1) return;
                }

                if (bRouteObject)
                    AssignWorkflow();
                else
                {
                    if (tcWF.SelectedTab == tpPWF)
                    {
                        if (txtWFTeam.Text.ToString().Trim().Equals(""))
                        {
                            System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6690"), 704000, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            btnSelectWFT.Focus();
                            return;
                        }
                        // The Tag holds the team id written by SelectWorkflowTeam alongside the
                        // read-only team name, so a non-empty name implies a Tag.
                        viWFTeamID = Convert.ToInt32(txtWFTeam.Tag.ToString().Trim());
                        bIsGuided = true;
                    }
                    else if (tcWF.SelectedTab == tpMWF)
                    {

                        if (xtlUsers.Nodes.Count == 0)
                        {
                            System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6694"), 704001, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            btnAddUser.Focus();
                            return;
                        }

                        if (txtMFMessage.Text.ToString().Trim().Equals(""))
                        {
                            System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6658"), 704002, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            txtMFMessage.Focus();
                            return;
                        }

                        // Unlike AssignWorkflow, which passes the raw text, this path stores the
                        // message after oTools.CompileSQL.
                        sRouteMsg = oTools.CompileSQL(txtMFMessage.Text.ToString());

                        bIsGuided = false;
                        if (chkDefaultMailUnguided.Checked)
                            iMailRequred = 1;
                        else
                            iMailRequred = 0;
                    }
                    // The form is hidden, not closed, so the caller can still read
                    // bWFTeamAssigned, bIsGuided, viWFTeamID, sRouteMsg, iMailRequred and
                    // oDsMRUsers.
                    bWFTeamAssigned = true;
                    this.Hide();
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns 1 when oDsMRUsers is ready, 0 when there are no users or a sequence check fails,
        /// and -1 after an exception. Each failed check shows its own message, except the
        /// empty-list case, which returns quietly.
        /// </summary>
        private int SetRoutingRule()
        {
            try
            {
                if (oDsMFUsers == null || oDsMFUsers.Tables.Count == 0) return 0;
                if (oDsMFUsers.Tables[0].Rows.Count == 0) return 0;
                 

                // The copy is rebuilt from scratch on every call, so earlier edits to oDsMRUsers
                // are discarded.
                oDsMRUsers = null;
                oDsMFUsers.Tables[0].AcceptChanges();
                oDsMRUsers = oDsMFUsers.Copy();
                // Rows marked 'D' by btnRemove are dropped from the copy only; oDsMFUsers keeps
                // them hidden behind its RowFilter.
                if (oDsMRUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                    foreach (DataRow drRemoved in oDsMRUsers.Tables[0].Select("ROW_STATUS='D'"))
                        oDsMRUsers.Tables[0].Rows.Remove(drRemoved);

                DataRow[] dRows = null;
                oDsMRUsers.Tables[0].AcceptChanges();
                foreach (DataRow dd in oDsMRUsers.Tables[0].Rows)
                {
                    // Index 2 of the approval combo is the one that shows the sequence column, and
                    // only then must every user have a sequence. For example, sequences 1, 3 and 2
                    // pass, while a blank value, a 0, or a repeated 2 each stop the assignment.
                    if (cboApproveType.SelectedIndex == 2)
                    {
                        if (dd["SEQUENCE"].ToString().Trim() == "")
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2474"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return 0;
                        }

                        // A non-numeric value makes Convert.ToInt32 throw, which ends in the catch
                        // below with -1.
                        if (dd["SEQUENCE"].ToString().Trim() == "0" || Convert.ToInt32(dd["SEQUENCE"].ToString()) < 1)
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2523"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return 0;
                        }

                        dRows = null;
                        // Duplicates are looked up in the copy, which holds only the users still
                        // listed. For example, two users both set to 2 give two matches here
                        // and are rejected.
                        dRows = oDsMRUsers.Tables[0].Select("SEQUENCE=" + dd["SEQUENCE"].ToString());

                        if (dRows.Length > 1)
                        {
                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_2520"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return 0;
                        }
                    }
                    else
                    {
                        // For the other approval types any sequence typed earlier is cleared, so
                        // no stale order reaches the workflow.
                        dd["SEQUENCE"] = System.DBNull.Value;
                    }

                    // Every remaining user gets the combo's index (0, 1 or 2) as APPROVE_TYPE.
                    dd["APPROVE_TYPE"] = cboApproveType.SelectedIndex;
                }
                oDsMRUsers.Tables[0].AcceptChanges();

                return 1;
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }

                return -1;
            }
        }

        /// <summary>
        /// To invoke the Search function fo get Work Flow Team
        /// </summary>
        private void SelectWorkflowTeam()
        {

            int iRetVal = -1;
            string sErrorMsg = "";
            // Get_WFTeam takes the flag by ref: false is passed when external-stage workflows
            // should be shown, true otherwise.
            bool HTT = false;
            bool isHTTNeeded = true;
            DataSet dsTrans = new DataSet();
            oTools.Msg("Initialising...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {

                CommonSearch oCSearch = new CommonSearch(ref oTools);
                if (oCSearch != null)
                {
                    // CommonSearch is always created, so the null check never skips this;
                    // ICallFrom is passed on only when it was set.
                    if (!(ICallFrom == -1))
                    {
                        oCSearch.ICalledFrom = ICallFrom;
                    }
                }

                // With a team already chosen, its id is passed to the search as the current
                // selection.
                if (txtWFTeam.Tag == null || txtWFTeam.Tag.ToString().Trim().Equals(string.Empty))
                {
                    if (ShowWorkflowsWithExternalStages)
                        iRetVal = oCSearch.Get_WFTeam(ref dsTrans, ref HTT, ref sErrorMsg);
                    else
                        iRetVal = oCSearch.Get_WFTeam(ref dsTrans, ref isHTTNeeded, ref sErrorMsg);
                }
                else
                {
                    if (ShowWorkflowsWithExternalStages)
                        iRetVal = oCSearch.Get_WFTeam(ref dsTrans, ref HTT, ref sErrorMsg, Convert.ToInt32(txtWFTeam.Tag.ToString().Trim()));
                    else
                        iRetVal = oCSearch.Get_WFTeam(ref dsTrans, ref isHTTNeeded, ref sErrorMsg, Convert.ToInt32(txtWFTeam.Tag.ToString().Trim()));
                }

                // -1 shows the search's error text; only 1 updates the team; any other result
                // leaves the current team unchanged.
                if (iRetVal == -1)
                {
                    System.Windows.Forms.MessageBox.Show(sErrorMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                else if (iRetVal == 1)
                {
                    // Only the first returned row is used, so the team name, the Tag id and
                    // viWFTeamID always come from the same row.
                    if (dsTrans != null && dsTrans.Tables.Count > 0 && dsTrans.Tables[0].Rows.Count > 0)
                    {
                        txtWFTeam.Tag = dsTrans.Tables[0].Rows[0]["WF_TEAM_ID"].ToString();
                        viWFTeamID = Convert.ToInt32(dsTrans.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
                        txtWFTeam.Text = dsTrans.Tables[0].Rows[0]["WF_TEAM_NAME"].ToString();
                    }
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Runs on every exit, clearing the status text set to "Initialising..." and
                // restoring the cursor.
                oTools.Msg();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// To Select the more then one user
        /// </summary>
        private void SelectUser()
        {
            int iRetVal = -1;
            string sErrorMsg = "";

            oTools.Msg("Initialising");
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                Search.CommomSearch oCSearch = new Search.CommomSearch(ref oTools);
                // The search receives oDsMFUsers by ref, so the returned set holds the users it
                // produced, including rows already in the list.
                iRetVal = oCSearch.Get_SelectUsers(ref oDsMFUsers, ref sErrorMsg, false, null);

                if (!(iRetVal == 1))
                {
                    if (!(sErrorMsg == string.Empty) && sErrorMsg.Length > 0)
                        System.Windows.Forms.MessageBox.Show(sErrorMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                else
                {
                    if (oDsMFUsers != null && oDsMFUsers.Tables.Count > 0)
                    {
                        // Columns added by name are string columns; they hold the approval type
                        // and the typed sequence for each user.
                        if (!oDsMFUsers.Tables[0].Columns.Contains("APPROVE_TYPE"))
                        {
                            oDsMFUsers.Tables[0].Columns.Add("APPROVE_TYPE");
                        }

                        if (!oDsMFUsers.Tables[0].Columns.Contains("SEQUENCE"))
                        {
                            oDsMFUsers.Tables[0].Columns.Add("SEQUENCE");
                        }

                        // Copying the filtered view into a new table drops the rows marked 'D' for
                        // good. The new table replaces the old one, so the rebound view starts
                        // with no filter.
                        oDsMFUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS<>'D'";
                        DataTable dtTemp = oDsMFUsers.Tables[0].DefaultView.ToTable();
                        oDsMFUsers.Tables.Remove(oDsMFUsers.Tables[0]);
                        oDsMFUsers.Tables.Add(dtTemp);
                        oDsMFUsers.AcceptChanges();

                        // LOGIN_NAME is the key, so the same login cannot be listed twice.
                        oDsMFUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsMFUsers.Tables[0].Columns["LOGIN_NAME"] };
                        oDsMFUsers.AcceptChanges();

                        xtlUsers.KeyFieldName = "LOGIN_NAMe";
                        xtlUsers.DataSource = oDsMFUsers.Tables[0].DefaultView;
                        xtlUsers.Refresh();

                        // Kept in step with the grid so oDsMRUsers reflects the current list even
                        // before SetRoutingRule runs.
                        oDsMRUsers = oDsMFUsers.Copy();
                    }
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                oTools.Msg();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Repeats the per-tab checks from the Assign button, then calls cWorkFlow.Assign once. On
        /// success the form hides with bObjectRouted set. A failed check or a negative result
        /// leaves the form open, and an exception is swallowed with the same outcome.
        /// </summary>
        private void AssignWorkflow()
        {
            int iRetVal = -1;
            int bFinalStatus = -1;
            int iWFTeamID = 0;
            int iWFType = 0;
            string sErrorMsg = "";
            string sRemarks = "";
            DataSet dsTemp = new DataSet();
            oTools.Msg(WMsg.MsgManager.GetMessage("M_16918"));
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // A return from inside the try still runs the finally block, so the status text
                // and cursor are reset on every early exit.
                if (tcWF.SelectedTab == tpPWF)
                {
                    if (txtWFTeam.Text.ToString().Trim().Equals(""))
                    {
                        System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6690"), 704000, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        btnSelectWFT.Focus();
                        return; 
                    }
                }
                else if (tcWF.SelectedTab == tpMWF)
                {
                    if (xtlUsers.Nodes.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6694"), 704001, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        btnAddUser.Focus();
                        return; 
                    }

                    if (txtMFMessage.Text.ToString().Trim().Equals(""))
                    {
                        System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6658"), 704002, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        txtMFMessage.Focus();
                        return; 
                    }
                }
                else
                { return; }
   
                cWorkFlow oWF = new cWorkFlow(ref oTools);

                if (tcWF.SelectedTab == tpPWF)
                {
                    iWFTeamID = Convert.ToInt32(txtWFTeam.Tag.ToString().Trim());
                    // The team path sends an empty user set so Assign routes by team id alone.
                    oDsMRUsers = new DataSet();
                }
                else if (tcWF.SelectedTab == tpMWF)
                {
                    sRemarks = txtMFMessage.Text.ToString();
                    
                    if (chkDefaultMailUnguided.Checked)
                        iMailRequred = 1;
                    else
                        iMailRequred = 0;

                    // The manual path sends a fixed team id of 1 together with the user list in
                    // oDsMRUsers.
                    iWFTeamID = 1;
                }

                oWF.iMessageboxResult = 0;
                iRetVal = oWF.Assign(iObjectID, eObjectType, iWFTeamID, iOrderID, 0, 0, 0, 1, 0, oDsMRUsers, sRemarks, iMailRequred, ref sErrorMsg, false);
                
                // Only a negative result counts as failure; 0 and positive values both mark the
                // routing as done.
                if (iRetVal < 0)
                {
                    System.Windows.Forms.MessageBox.Show(sErrorMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
                else
                    bFinalStatus = 1;
            }
            catch { }
            finally
            {
                oTools.Msg();
                Cursor.Current = Cursors.Default;
                // Set only after Assign succeeded, so the form stays open after any failure or
                // exception.
                if (bFinalStatus == 1)
                {
                    this.bObjectRouted = true;
                    this.Hide();
                }
            }
        }
        
        private void btnSelectWFT_Click(object sender, System.EventArgs e)
        {
            try
            {
                SelectWorkflowTeam();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnSelectWFT_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void btnAddUser_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Commits a pending sequence edit before the user list is rebuilt from the search.
                xtlUsers.PostEditor();
                SelectUser();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "btnAddUser_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void frmAssignWF_Load(object sender, System.EventArgs e)
        {
            try
            {
                Shared.WidowsXP.XPVisualize(this);
                oTools.Localize(this, Shared.Enumerators.FormID.frmAssignWF);
                string[] sSQL = new string[1];
                int iRes = -1;
                string sErrorMsg = "";
                // The WHERE 1 = 0 query returns no rows, only the LOGIN_NAME, USER_NAME and
                // ROW_STATUS columns, giving an empty table with the right schema to bind before
                // any user is added.
                sSQL[0] = "*, SELECT LOGIN_NAME, USER_NAME,'' AS ROW_STATUS FROM USER_MSTR WHERE 1 = 0";

                oDsMFUsers = new DataSet();
                iRes = oTools.GetData(oTools.Native, sSQL, ref oDsMFUsers, ref sErrorMsg);

                // If loading fails, oDsMFUsers has no tables, so SetRoutingRule later returns 0
                // and adding users relies on the search to fill the set.
                if (iRes == 1)
                {
                    if (!oDsMFUsers.Tables[0].Columns.Contains("APPROVE_TYPE"))
                    {
                        oDsMFUsers.Tables[0].Columns.Add("APPROVE_TYPE");
                    }

                    if (!oDsMFUsers.Tables[0].Columns.Contains("SEQUENCE"))
                    {
                        oDsMFUsers.Tables[0].Columns.Add("SEQUENCE");
                    }

                    oDsMFUsers.Tables[0].AcceptChanges();
                    oDsMFUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsMFUsers.Tables[0].Columns["LOGIN_NAME"] };
                    xtlUsers.KeyFieldName = "LOGIN_NAMe";
                    xtlUsers.DataSource = oDsMFUsers.Tables[0].DefaultView;

                    // Setting index 0 raises SelectedIndexChanged, which already hides the
                    // sequence column; the next line hides it again directly.
                    cboApproveType.SelectedIndex = 0;
                    tlcSeq.VisibleIndex = -1;

                    // The correspondence panel appears only for "DOC" objects when external-stage
                    // workflows are not shown.
                    if (eObjectType == "DOC")
                    {
                        if (!ShowWorkflowsWithExternalStages)
                            pblCorrespondance.Visible = true;
                    }

                    // For "BOM" objects the team and message captions are replaced with captions
                    // M_8400 and M_8401.
                    if (eObjectType == "BOM")
                    {
                        label14.Text = WMsg.MsgManager.GetCaptions("M_8400");
                        label8.Text = WMsg.MsgManager.GetCaptions("M_8401");
                    }
                }
                else
                {
                    if (sErrorMsg != "")
                        MessageBox.Show(sErrorMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                xtlUsers.OptionsSelection.MultiSelect = true;

                //To Add for HTML Cutomization for Forms
                Shared.CWEIManager oCWEIMgr = null;
                object oParentForm = null;
                oCWEIMgr = new Shared.CWEIManager(ref oTools);
                oParentForm = (object)this;
                string oFormName = string.Empty;


                // A failed customisation load is ignored and the form opens as designed.
                if (oCWEIMgr.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oParentForm, ref oFormName) != 1)
                {
                    //Cannot Load HTML Customization
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // For "BOM" the answer depends on CONFIG_BOM.BOM_ROUTING. A value of 1 asks for
            // confirmation first, and any other value hides at once.
            if (eObjectType == "BOM")
            {
                 string[] sSql = new string[1];
                string sErrorMsg = string.Empty;
                DataSet dsTemp = new DataSet();
                try
                {
                    sSql[0] = "*,SELECT BOM_ROUTING FROM CONFIG_BOM";

                    if (oTools.GetData(oTools.Native, sSql, ref dsTemp, ref sErrorMsg) == 1)
                    {
                        // If the query fails, returns no row, or BOM_ROUTING is null, nothing
                        // calls Hide and the dialog stays open.
                        if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0 && !(dsTemp.Tables[0].Rows[0]["BOM_ROUTING"] == System.DBNull.Value))
                        {
                            
                            if (int.Parse(dsTemp.Tables[0].Rows[0]["BOM_ROUTING"].ToString()) == 1)
                            {
                                if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_4503"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                                {
                                    this.Hide();
                                }
                            }
                            else
                            {
                                this.Hide();
                            }


                        }
                    }
                }
                catch (Exception er)
                {
                    MessageBox.Show(er.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    dsTemp =null;
                }

            }
            else
            {
                this.Hide();
            }

            
        }

        private void frmAssignWF_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // Every close attempt is cancelled, whatever its reason, and the form is hidden
                // instead, so this instance and its public results survive the title-bar close
                // button.
                e.Cancel = true;
                this.Hide();
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "frmAssignWF_FormClosing", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void xtlUsers_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Shift with Alt or Ctrl does not count; only Shift on its own arms the details
                // dialog.
                if ((e.Alt == false && e.Control == false && e.Shift == true))
                {
                    bShift = true;
                }
                else
                {
                    bShift = false;
                }
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "xtlUsers_KeyDown", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void xtlUsers_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Releasing any key disarms it, so the Shift state only holds while the key is
                // held down.
                bShift = false;
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "xtlUsers_KeyUp", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void xtlUsers_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // DoubleClick runs after MouseDown, so this always holds the press that completed
                // the double-click.
                oMEA = e;
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "xtlUsers_MouseDown", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void xtlUsers_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                // A double-click with no prior MouseDown recorded on the list does nothing.
                if (oMEA == null) return;

                DevExpress.XtraTreeList.TreeListHitInfo oHitInfo;
                Point ptClick = new Point(oMEA.X, oMEA.Y);
                oHitInfo = xtlUsers.CalcHitInfo(ptClick);

                if (oHitInfo == null) return;
                if (oHitInfo.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Cell) return;
                // The details dialog works on Selection[0], so it needs exactly one selected user.
                if (xtlUsers.Selection.Count != 1) return;

                //Check here for double-click event from left button of the mouse
                if (oMEA.Clicks == 2 && oMEA.Button == MouseButtons.Left)
                {
                    // Opens the details only for a left double-click with Shift held, and only on
                    // the login or user name columns; bShift is then cleared because the KeyUp may
                    // go to the dialog instead.
                    if (bShift)
                    {
                        if (oHitInfo.Column.FieldName == "LOGIN_NAME" || oHitInfo.Column.FieldName == "USER_NAME")
                        {
                            string sNode = xtlUsers.Selection[0]["LOGIN_NAME"].ToString();
                            Utilities.frmBasicDetails ofrmBasicDetails = new Utilities.frmBasicDetails(ref oTools, sNode);
                            ofrmBasicDetails.ShowDialog();

                            bShift = false;
                        }
                    }
                }
            }
            catch { }
        }

        private void cboApproveType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 2 is the only approval type that shows the sequence column, placing it
                // third at 110 pixels; SetRoutingRule requires sequences for the same index.
                if (cboApproveType.SelectedIndex == 2)
                {
                    tlcSeq.VisibleIndex = 2;
                    tlcSeq.Width = 110;
                }
                else
                {
                    tlcSeq.VisibleIndex = -1; 
                }
            }
            catch (Exception er)
            {
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "cboApproveType_SelectedIndexChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (xtlUsers.Selection.Count < 1) return;

                string sLoginName = string.Empty;
                int iSelecteditems = xtlUsers.Selection.Count;
                string sLoginNames = string.Empty;
                DataRow[] drFound;

                // Builds a quoted, comma-separated list for the IN filter, doubling single quotes.
                // For example, O'Neil becomes 'O''Neil', so a quote in a login does not break the
                // Select expression.
                for (int i = iSelecteditems - 1; i >= 0; i--)
                {
                    if (sLoginNames.Length > 0)
                        sLoginNames += ",";

                    sLoginNames += "'" + xtlUsers.Selection[i]["LOGIN_NAME"].ToString().Replace("'", "''") + "'";
                }

                // Adds the status column for a table that lacks it and marks every row as live,
                // since the filter and SetRoutingRule both compare against 'D'.
                if (!oDsMFUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                {
                    oDsMFUsers.Tables[0].Columns.Add("ROW_STATUS");
                    foreach (DataRow drRow in oDsMFUsers.Tables[0].Rows)
                        drRow["ROW_STATUS"] = string.Empty;
                }

                drFound = oDsMFUsers.Tables[0].Select(" LOGIN_NAME in (" + sLoginNames + ")");
               
                if (drFound != null && drFound.Length != 0)
                {
                    foreach (DataRow dr in drFound)
                    {
                        // Removed rows are only marked 'D' and hidden by the RowFilter. They
                        // remain in oDsMFUsers until SelectUser rebuilds the table, and
                        // SetRoutingRule leaves them out of its copy.
                        dr["ROW_STATUS"] = "D";
                    }
                }

                // Removed rows are only marked, so later calls to SelectUser and SetRoutingRule
                // can tell them apart; the RowFilter hides them from the grid.
                oDsMFUsers.Tables[0].AcceptChanges();
                oDsMFUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS<>'D'";
                oDsMFUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsMFUsers.Tables[0].Columns["LOGIN_NAME"] };
                xtlUsers.KeyFieldName = "LOGIN_NAMe";

                // Rebinding after setting the filter makes the grid show only users not marked
                // 'D'.
                xtlUsers.DataSource = oDsMFUsers.Tables[0].DefaultView;
                xtlUsers.Refresh();
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        } 
	}
}
