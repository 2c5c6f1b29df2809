/*
 * Implements a modal picker for workflow master records. The user filters by name prefix, status
 * and a row cap, sees the matches in a tree list, can preview the selected workflow's diagram at
 * an adjustable zoom, and hands one chosen row back to the caller. Searchworkflow builds one SQL
 * string, fills oDs through oTools.GetData and binds its first table to xtlWF. It runs on load, on
 * Clear, on Search or Enter, and on every change to the name box. Selecting, by button or by
 * double-clicking a cell, copies the matching row into oDsRes and hides the form. Exit, Cancel and
 * an unapproved close leave oDsRes null. iFrom picks design mode, where status is selectable, or
 * team mode, where status is fixed and the status columns are hidden; the public bNonTransWF adds
 * a further exclusion to every query.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Lassalle.Flow ;

namespace Workflow
{
    /// <summary>
	/// Summary description for frmSelWorkFlow.
	/// </summary>
	public class frmSelWorkFlow : System.Windows.Forms.Form
    {
        # region Inherit Form declarations

        /// <summary>
        /// Name prefix filter; each text change runs a full search through txtWFdesc_TextChanged.
        /// </summary>
        internal System.Windows.Forms.TextBox txtWFdesc;
        internal System.Windows.Forms.Label lblWFdesc;
        private System.Windows.Forms.GroupBox groupBox1;
        
        #endregion
        internal System.Windows.Forms.Label lblWFstatus;
		/// <summary>
		/// Status filter. Searchworkflow matches its text against "All", "Released", "Obsolete" and
		/// "Work-In-Progress"; any other text falls through the switch with status 0.
		/// </summary>
		private System.Windows.Forms.ComboBox cboStatus;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared helper passed in by the caller; supplies localization, configuration, database
		/// access, message texts, help and error logging.
		/// </summary>
		private Shared.Tools oTools;
        /// <summary>
        /// Result of the latest search. Searchworkflow sets it to null first and, on success, makes
        /// WF_ID the primary key of table 0, which the Rows.Find calls in the selection paths
        /// depend on.
        /// </summary>
        private DataSet oDs;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;

        /// <summary>
        /// Dataset which has get the selected row
        /// </summary>
        public DataSet oDsRes;
        /// <summary>
        /// Mode passed to the constructor; compared with iFROM_DESGIN and iFROM_TEAM to choose the
        /// status default and the selected columns.
        /// </summary>
        int iFrom;
        /// <summary>
        /// Zoom percentage for the preview, limited to 25..150 with 100 as default;
        /// nudZoom_ValueChanged turns it into a scale factor.
        /// </summary>
        private NumericUpDown nudZoom;
        private Label label1;
        /// <summary>
        /// Preview diagram; every editing flag is switched off in InitializeComponent, so it is
        /// display only and is filled by cWorkFlow.Show.
        /// </summary>
        private AddFlow afWorkFlow;
        private Label lblWFpreview;
        private ToolStrip tbWFSearch;
        private ToolStripLabel lblNoOfRecSel;
        private ToolStripTextBox txtMaxRec;
        private ToolStripButton btnSearch;
        private ToolStripButton btnShowPrev;
        private ToolStripButton btnSelect;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnClear;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnExit;
        private Label lblSrchResults;
        private Button btnCancel;
        private Button btnAccept;
        /// <summary>
        /// Result list bound to the default view of oDs table 0. Its columns show WF_NAME,
        /// STATUSDESC, STATUS and ZOOM_PIXEL, and the row values WF_ID and ZOOM_PIXEL are read back
        /// from the selected node.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList xtlWF;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Descr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn StatusDesc;
        private DevExpress.XtraTreeList.Columns.TreeListColumn WFStatus;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcZoom;
        private ToolStripButton btnHelp;
       /// <summary>
       /// Mode value for design use: all statuses can be filtered and the status columns stay
       /// visible.
       /// </summary>
       readonly int iFROM_DESGIN = 0;

        /// <summary>
        /// Mode value for team use: status is fixed to the third combo item and the status columns
        /// are hidden.
        /// </summary>
        readonly int iFROM_TEAM = 1;

        
		/// <summary>
		/// Only stores the mode and tools; nothing is loaded until the Load event, so both must be
		/// valid before the form is shown.
		/// </summary>
		public frmSelWorkFlow(int iFrom, ref Shared.Tools roTools)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			oTools = roTools;
            this.iFrom = iFrom;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

              

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelWorkFlow));
            this.txtWFdesc = new System.Windows.Forms.TextBox();
            this.lblWFdesc = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblWFstatus = new System.Windows.Forms.Label();
            this.cboStatus = new System.Windows.Forms.ComboBox();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.lblWFpreview = new System.Windows.Forms.Label();
            this.tbWFSearch = new System.Windows.Forms.ToolStrip();
            this.lblNoOfRecSel = new System.Windows.Forms.ToolStripLabel();
            this.txtMaxRec = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnShowPrev = new System.Windows.Forms.ToolStripButton();
            this.btnSelect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.lblSrchResults = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.xtlWF = new DevExpress.XtraTreeList.TreeList();
            this.Descr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StatusDesc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.WFStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcZoom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            this.tbWFSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlWF)).BeginInit();
            this.SuspendLayout();
            // 
            // txtWFdesc
            // 
            resources.ApplyResources(this.txtWFdesc, "txtWFdesc");
            this.txtWFdesc.Name = "txtWFdesc";
            this.txtWFdesc.TextChanged += new System.EventHandler(this.txtWFdesc_TextChanged);
            // 
            // lblWFdesc
            // 
            resources.ApplyResources(this.lblWFdesc, "lblWFdesc");
            this.lblWFdesc.Name = "lblWFdesc";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtWFdesc);
            this.groupBox1.Controls.Add(this.lblWFstatus);
            this.groupBox1.Controls.Add(this.cboStatus);
            this.groupBox1.Controls.Add(this.lblWFdesc);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblWFstatus
            // 
            resources.ApplyResources(this.lblWFstatus, "lblWFstatus");
            this.lblWFstatus.Name = "lblWFstatus";
            // 
            // cboStatus
            // 
            this.cboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStatus.FormattingEnabled = true;
            this.cboStatus.Items.AddRange(new object[] {
            resources.GetString("cboStatus.Items"),
            resources.GetString("cboStatus.Items1"),
            resources.GetString("cboStatus.Items2"),
            resources.GetString("cboStatus.Items3")});
            resources.ApplyResources(this.cboStatus, "cboStatus");
            this.cboStatus.Name = "cboStatus";
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "WF_DOC_ID";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
            this.treeListColumn2.FieldName = "NEXT_OBJ_ID";
            this.treeListColumn2.Name = "treeListColumn2";
            // 
            // treeListColumn3
            // 
            resources.ApplyResources(this.treeListColumn3, "treeListColumn3");
            this.treeListColumn3.FieldName = "SERVER_ID";
            this.treeListColumn3.Name = "treeListColumn3";
            // 
            // nudZoom
            // 
            resources.ApplyResources(this.nudZoom, "nudZoom");
            this.nudZoom.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudZoom.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudZoom.Name = "nudZoom";
            this.nudZoom.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudZoom.ValueChanged += new System.EventHandler(this.nudZoom_ValueChanged);
            this.nudZoom.Validating += new System.ComponentModel.CancelEventHandler(this.nudZoom_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // afWorkFlow
            // 
            resources.ApplyResources(this.afWorkFlow, "afWorkFlow");
            this.afWorkFlow.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.afWorkFlow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.afWorkFlow.CanChangeDst = false;
            this.afWorkFlow.CanChangeOrg = false;
            this.afWorkFlow.CanDragScroll = false;
            this.afWorkFlow.CanDrawLink = false;
            this.afWorkFlow.CanDrawNode = false;
            this.afWorkFlow.CanLabelEdit = false;
            this.afWorkFlow.CanMoveNode = false;
            this.afWorkFlow.CanMultiLink = false;
            this.afWorkFlow.CanReflexLink = false;
            this.afWorkFlow.CanSizeNode = false;
            this.afWorkFlow.CanStretchLink = false;
            this.afWorkFlow.CanUndoRedo = false;
            this.afWorkFlow.MultiSel = false;
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            // 
            // lblWFpreview
            // 
            resources.ApplyResources(this.lblWFpreview, "lblWFpreview");
            this.lblWFpreview.Name = "lblWFpreview";
            // 
            // tbWFSearch
            // 
            this.tbWFSearch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblNoOfRecSel,
            this.txtMaxRec,
            this.btnSearch,
            this.btnShowPrev,
            this.btnSelect,
            this.toolStripSeparator1,
            this.btnClear,
            this.toolStripSeparator3,
            this.btnExit,
            this.btnHelp});
            resources.ApplyResources(this.tbWFSearch, "tbWFSearch");
            this.tbWFSearch.Name = "tbWFSearch";
            this.tbWFSearch.TabStop = true;
            // 
            // lblNoOfRecSel
            // 
            this.lblNoOfRecSel.Name = "lblNoOfRecSel";
            resources.ApplyResources(this.lblNoOfRecSel, "lblNoOfRecSel");
            // 
            // txtMaxRec
            // 
            this.txtMaxRec.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtMaxRec, "txtMaxRec");
            this.txtMaxRec.Name = "txtMaxRec";
            this.txtMaxRec.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMaxRec_KeyDown);
            this.txtMaxRec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMaxRec_KeyPress);
            this.txtMaxRec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMaxRec_KeyUp);
            this.txtMaxRec.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxRec_Validating);
            this.txtMaxRec.TextChanged += new System.EventHandler(this.txtMaxRec_TextChanged);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnShowPrev
            // 
            this.btnShowPrev.CheckOnClick = true;
            resources.ApplyResources(this.btnShowPrev, "btnShowPrev");
            this.btnShowPrev.Name = "btnShowPrev";
            this.btnShowPrev.Click += new System.EventHandler(this.btnShowPrev_Click);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblSrchResults
            // 
            resources.ApplyResources(this.lblSrchResults, "lblSrchResults");
            this.lblSrchResults.Name = "lblSrchResults";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabStop = false;
            this.btnCancel.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnAccept
            // 
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.TabStop = false;
            this.btnAccept.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // xtlWF
            // 
            this.xtlWF.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Descr,
            this.StatusDesc,
            this.WFStatus,
            this.tcZoom});
            resources.ApplyResources(this.xtlWF, "xtlWF");
            this.xtlWF.Name = "xtlWF";
            this.xtlWF.OptionsMenu.EnableColumnMenu = false;
            this.xtlWF.OptionsMenu.EnableFooterMenu = false;
            this.xtlWF.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlWF.OptionsView.ShowFocusedFrame = false;
            this.xtlWF.OptionsView.ShowRoot = false;
            this.xtlWF.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.xtlWF_AfterFocusNode);
            this.xtlWF.Click += new System.EventHandler(this.xtlWF_Click);
            this.xtlWF.MouseDown += new System.Windows.Forms.MouseEventHandler(this.xtlWF_MouseDown);
            this.xtlWF.MouseUp += new System.Windows.Forms.MouseEventHandler(this.xtlWF_MouseUp);
            // 
            // Descr
            // 
            resources.ApplyResources(this.Descr, "Descr");
            this.Descr.FieldName = "WF_NAME";
            this.Descr.Name = "Descr";
            this.Descr.OptionsColumn.AllowEdit = false;
            this.Descr.OptionsColumn.AllowMove = false;
            this.Descr.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.Descr.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // StatusDesc
            // 
            resources.ApplyResources(this.StatusDesc, "StatusDesc");
            this.StatusDesc.FieldName = "STATUSDESC";
            this.StatusDesc.Name = "StatusDesc";
            this.StatusDesc.OptionsColumn.AllowEdit = false;
            this.StatusDesc.OptionsColumn.AllowMove = false;
            this.StatusDesc.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.StatusDesc.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // WFStatus
            // 
            resources.ApplyResources(this.WFStatus, "WFStatus");
            this.WFStatus.FieldName = "STATUS";
            this.WFStatus.Name = "WFStatus";
            this.WFStatus.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.WFStatus.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcZoom
            // 
            resources.ApplyResources(this.tcZoom, "tcZoom");
            this.tcZoom.FieldName = "ZOOM_PIXEL";
            this.tcZoom.Name = "tcZoom";
            // 
            // frmSelWorkFlow
            // 
            this.AcceptButton = this.btnAccept;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.xtlWF);
            this.Controls.Add(this.lblSrchResults);
            this.Controls.Add(this.tbWFSearch);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudZoom);
            this.Controls.Add(this.afWorkFlow);
            this.Controls.Add(this.lblWFpreview);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelWorkFlow";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelWorkFlow_FormClosing);
            this.Load += new System.EventHandler(this.frmSelWorkFlow_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            this.tbWFSearch.ResumeLayout(false);
            this.tbWFSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlWF)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Called at FormLoad
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmSelWorkFlow_Load(object sender, System.EventArgs e)
		{
            #region inherited

            string sErr = String.Empty;

            #endregion

			try
			{
				// Texts are localized first. The accept and cancel buttons are then sent behind
				// the other controls; they carry no tab stop and exist as the form's AcceptButton
				// (runs btnSearch_Click on Enter) and CancelButton (runs btnExit_Click on Esc).
				this.oTools.Localize (this, Shared.Enumerators.FormID.WorkFlow);
                btnAccept.SendToBack();
                btnCancel.SendToBack();
				// An empty configured row cap leaves txtMaxRec as set by the designer. A value
				// below 1, such as 0 or -5, is raised to "1". A non-numeric value makes
				// Convert.ToInt32 throw, which the catch below reports.
				if(oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString() != "")
				{
					int iMaxrec = System.Convert.ToInt32(oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString());
					if(iMaxrec < 1)
					{
						txtMaxRec.Text = "1";
					}
					else
					{
						txtMaxRec.Text = oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString();
					}
				}

				// The design-mode default is the first status item.
				if(iFrom == iFROM_DESGIN)
				{
					this.cboStatus.SelectedIndex = 0;
				}
				
				// Team mode forces the third status item and locks the combo. It also hides both
				// status columns, because the team query selects neither STATUSDESC nor STATUS.
				if(iFrom == iFROM_TEAM)
				{
					this.cboStatus.SelectedIndex = 2;
					cboStatus.Enabled = false;
					StatusDesc.VisibleIndex=-1;
					WFStatus.VisibleIndex=-1;
				}
                
                DataSet oDs = new DataSet();
                // The first search fills the list as the dialog opens. Its return value is not
                // checked; failures are reported inside Searchworkflow.
                Searchworkflow(ref sErr);
                Shared.CWEIManager objCWEI = null;
                object objInstance = null;
                objCWEI = new Shared.CWEIManager(ref oTools);
                objInstance = this;
                string str = string.Empty;

                if (objCWEI.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref objInstance, ref str) == (int)Shared.Enumerators.CWEIStatus.Failure)
                {
                }
                
            }

			catch(System.Exception ex)
			{
				// A load failure is shown and logged. Exceptions from the logging call itself are
				// swallowed so the handler cannot throw again.
				System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName,System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message ,"" , this.Name, "Workflow");
				}
				catch
				{}
			}
		}
		#endregion
        /// <summary>
        /// Returns the dialog to its load state and searches again. Emptying txtWFdesc raises its
        /// TextChanged when it had text, which already runs one search before the explicit call at
        /// the end. Any exception here is swallowed silently.
        /// </summary>
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.xtlWF.ClearNodes();

                this.oDs = null;

                txtWFdesc.Text = "";

                // Empties the preview so no diagram of a workflow that is no longer listed stays
                // on screen.
                this.afWorkFlow.Items.Clear();

                if (this.iFrom == this.iFROM_DESGIN)
                {
                    this.cboStatus.SelectedIndex = 0;

                }
                
                if (this.iFrom == this.iFROM_TEAM)
                {
                    this.cboStatus.SelectedIndex = 2;
                    cboStatus.Enabled = false;
                }
                // Reapplies the configured row cap with the same rule as at load: empty keeps the
                // current text, and a value below 1 becomes "1".
                if (oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString() != "")
                {
                    int iMaxrec = System.Convert.ToInt32(oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString());
                    if (iMaxrec < 1)
                    {
                        txtMaxRec.Text = "1";
                    }
                    else
                    {
                        txtMaxRec.Text = oTools.get_SysConfigData(Shared.Tools.SysConfig_FieldName.No_of_Rec_Shown_on_Sel_Win).ToString();
                    }
                }
               

                btnSearch_Click(sender,e);
         
            }
            catch
            {}

        }
        /// <summary>
        /// Shared by the toolbar Search button and the hidden accept button. Exceptions that escape
        /// Searchworkflow are only logged, not shown.
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            #region <Declaration>

            string sErr = string.Empty;

            #endregion

            try
            {
                Searchworkflow(ref sErr);
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        private void btnSelect_Click(object sender, System.EventArgs e)
        {

            // An empty list or no selection gets a message and no result, and the form stays open.
            if (this.xtlWF.Nodes.Count < 1 || this.xtlWF.Selection == null)
            {
                MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_3294"), 2210003, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (this.xtlWF.Selection != null)
            {
                try
                {
                    // Finds the full row through the WF_ID primary key set in Searchworkflow.
                    // DataSet.Clone copies only the schema, so after ImportRow the caller gets a
                    // dataset with the same columns and exactly this one row.
                    DataRow oDr = oDs.Tables[0].Rows.Find(this.xtlWF.Selection[0]["WF_ID"].ToString());
                    oDsRes = null;				// Free Dataset
                    oDsRes = oDs.Clone();		//Copy Dataset Structure
                    oDsRes.Tables[0].ImportRow(oDr);
                    this.Hide();
                    // Set after hiding so that a later Close on this form passes FormClosing
                    // instead of being turned into a hide.
                    bCanClose = true;

                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Also wired to btnCancel, so Esc lands here too. A null oDsRes is how the caller learns
        /// nothing was chosen.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.oDsRes = null;
                this.Hide();
                bCanClose = true;
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {}
            }
        }

        /// <summary>
        /// False until the user has selected or exited. FormClosing uses it to turn the first close
        /// into a hide with no result.
        /// </summary>
        private bool bCanClose = false;
        private void frmSelWorkFlow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {

            try
            {

                // On a close before any selection, the close is cancelled, the result is cleared
                // and the form is hidden. The flag is then true, so the next close goes through
                // normally.
                if (bCanClose == false)
                {
                    e.Cancel = true;
                    oDsRes = null;				//Set Output as null
                    bCanClose = true;
                    this.Hide();
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// The button checks itself on click. Checking it draws the preview at once; unchecking
        /// leaves the diagram until focus moves, when xtlWF_AfterFocusNode clears it.
        /// </summary>
        private void btnShowPrev_Click(object sender, System.EventArgs e)
        {
            if (btnShowPrev.Checked)
            {
                ShowPreview();
            }
        }

        /// <summary>
        /// Draws the selected workflow into afWorkFlow, but only when exactly one node is selected.
        /// The stored zoom is loaded into nudZoom before drawing. nudZoom_ValueChanged is then
        /// called directly, because the value change fired while the diagram could still be empty,
        /// when the zoom is skipped, or the value may not have changed at all. A stored ZOOM_PIXEL
        /// outside 25..150 makes the NumericUpDown setter throw, and the catch shows it.
        /// </summary>
        void ShowPreview()
        {
            cWorkFlow clsWorkFlow = new cWorkFlow(ref this.afWorkFlow, ref this.oTools);
            int iRet = -1;
            int iWFid = 0;
            string sErr = "";
            object o = new object();
            System.EventArgs ea = new System.EventArgs();
            try
            {
                if (this.xtlWF.Nodes.Count > 0 && this.xtlWF.Selection.Count == 1)
                {
                    iWFid = System.Convert.ToInt32(this.xtlWF.Selection[0]["WF_ID"].ToString());
                    this.nudZoom.Value = System.Convert.ToInt32(this.xtlWF.Selection[0]["ZOOM_PIXEL"].ToString());
                    // cWorkFlow.Show returns 1 on success; any other result shows the error text
                    // it wrote into sErr, and the zoom is still applied afterwards.
                    iRet = clsWorkFlow.Show(iWFid, ref sErr);
                    if (iRet != 1)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    nudZoom_ValueChanged(o, ea);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }

        }

        /// <summary>
        /// Steps the value one unit away and back, choosing the direction so it never leaves the
        /// limits. At 150 it goes to 149 and back to 150, at 25 to 26 and back to 25, and elsewhere
        /// +1 then -1. Each step raises ValueChanged, so the zoom is re-applied to the diagram even
        /// though the final value is unchanged. Any failure resets the value to 100.
        /// </summary>
        private void nudZoom_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            try
            {
                if (nudZoom.Value == nudZoom.Maximum)
                {
                    nudZoom.Value = nudZoom.Value - 1;
                    nudZoom.Value = nudZoom.Value + 1;
                }
                else if (nudZoom.Value == nudZoom.Minimum)
                {
                    nudZoom.Value = nudZoom.Value + 1;
                    nudZoom.Value = nudZoom.Value - 1;
                }
                else
                {
                    nudZoom.Value = nudZoom.Value + 1;
                    nudZoom.Value = nudZoom.Value - 1;
                }
            }
            catch
            {
                nudZoom.Value = 100;
            }
        }

        private void nudZoom_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Converts the percentage to a factor, for example 125 gives 1.25, applied to both
                // axes. An empty diagram is left unzoomed.
                float fPercent = (float)(System.Convert.ToDecimal(nudZoom.Value) / (System.Convert.ToDecimal(100)));
                Zoom Zm = new Zoom(fPercent, fPercent);
                if (afWorkFlow.Nodes.Count > 0)
                {
                    afWorkFlow.Zoom = Zm;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Only Enter with numeric text triggers a search. The text goes through double before int,
        /// so a pasted "12.6" becomes 13; typed dots are already blocked by txtMaxRec_KeyPress. A
        /// value below 1 clears the box, shows a message and keeps focus. Any key that leaves
        /// non-numeric, non-empty text clears it with a message.
        /// </summary>
        private void txtMaxRec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            int li_MaxRec = 0;
            try
            {
                if (Shared.Tools.IsNumeric(this.txtMaxRec.Text.ToString().Trim()) && e.KeyCode == Keys.Return)
                {
                    li_MaxRec = System.Convert.ToInt32(System.Convert.ToDouble(this.txtMaxRec.Text.ToString().Trim()));
                    if (li_MaxRec < 1)
                    {
                        this.txtMaxRec.Text = "";
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_935"), 2210004, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.txtMaxRec.Focus();
                        return;
                    }
                    else
                    {
                        this.txtMaxRec.Text = li_MaxRec.ToString();

                        // The normalized value is written back before searching, because
                        // Searchworkflow reads the cap from the text box.
                        btnSearch_Click(sender, e);
                    }
                }
                else if (!Shared.Tools.IsNumeric(this.txtMaxRec.Text.ToString().Trim()) && this.txtMaxRec.Text.ToString().Trim() != "")
                {
                    this.txtMaxRec.Text = "";
                    MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_935"), 2210005, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.txtMaxRec.Focus();
                }
            }
            catch
            {}
        }

        /// <summary>
        /// ChkNum sets bCancel on invalid input, which keeps focus in the box. Because the text is
        /// cleared first, the next attempt to leave sees empty text and passes.
        /// </summary>
        private void txtMaxRec_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                bool bCancel = false;
                if (ChkNum(ref bCancel) == -1)
                {
                    this.txtMaxRec.Text = "";
                    MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_935"), 2210006, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                e.Cancel = bCancel;
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Last MouseDown arguments on the tree list. MouseUp reads their position and click count,
        /// so a double-click is recognised by Clicks == 2 on the press, not on the release.
        /// </summary>
        MouseEventArgs oMEA = null;
        /// <summary>
        /// A double-click on a data cell, as opposed to a header or empty area, selects the row
        /// exactly as btnSelect_Click does: a one-row clone of oDs in oDsRes, then hide.
        /// </summary>
        private void xtlWF_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Point p = new Point(oMEA.X, oMEA.Y);
                DevExpress.XtraTreeList.TreeListHitInfo info = this.xtlWF.CalcHitInfo(p);
                if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell && this.oMEA.Clicks == 2)
                {
                    if (this.xtlWF.Selection.Count > 0)
                    {
                        try
                        {
                            //Fetch the selected record in separate dataset
                            DataRow oDr = oDs.Tables[0].Rows.Find(this.xtlWF.Selection[0]["WF_ID"].ToString());
                            oDsRes = null;				// Free Dataset
                            oDsRes = oDs.Clone();		//Copy Dataset Structure
                            oDsRes.Tables[0].ImportRow(oDr);
                            this.Hide();
                            bCanClose = true;
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            try
                            {
                                oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                            }
                            catch
                            { }
                            return;
                        }
                    }
                }
            }
            catch
            {}
        }

        private void xtlWF_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                oMEA = e;
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// When the preview toggle is on, the diagram follows the focused row; otherwise it is
        /// emptied so it never shows a different workflow from the focused one.
        /// </summary>
        private void xtlWF_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            try
            {
                if (btnShowPrev.Checked == false)
                {
                    this.afWorkFlow.Items.Clear();
                }
                else
                {
                    ShowPreview();
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Validates while typing. ChkNum may rewrite the text, for example "007" to "7", which
        /// raises this event once more; the second pass writes the same "7" and the chain ends.
        /// Typing "0" alone is rejected at once, because it is below 1.
        /// </summary>
        private void txtMaxRec_TextChanged(object sender, System.EventArgs e)
        {
            bool chk = false;
            if (this.txtMaxRec.Text.ToString().Trim() != "")
            {
                if (ChkNum(ref chk) == -1)
                {
                    this.txtMaxRec.Text = "";
                    this.txtMaxRec.Focus();
                    MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_935"), 2210007, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Returns 1 for empty text or a whole value of at least 1, and writes the normalized
        /// number back. Returns -1 with bCancel set when the text is non-numeric, below 1 or fails
        /// to convert. For example "3.0" becomes "3" and returns 1, while "-2" returns -1.
        /// </summary>
        int ChkNum(ref bool bCancel)
        {
            int iMaxRec = 0;
            string sMaxRec = "";
            sMaxRec = this.txtMaxRec.Text.ToString().Trim();

            if (sMaxRec != "")
            {
                try
                {
                    if (!Shared.Tools.IsNumeric(sMaxRec))
                    {
                        bCancel = true;
                        return -1;
                    }
                    iMaxRec = System.Convert.ToInt32(System.Convert.ToDouble(sMaxRec));
                    if (iMaxRec < 1)
                    {
                        bCancel = true;
                        return -1;
                    }
                    this.txtMaxRec.Text = iMaxRec.ToString();
                }
                catch (System.Exception ex)
                {
                    bCancel = true;
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                    }
                    catch
                    { }
                    return -1;
                }

            }
            return 1;
        }

        /// <summary>
        /// A single click loads the row's stored zoom into the spinner, which through ValueChanged
        /// rescales any diagram already shown.
        /// </summary>
        private void xtlWF_Click(object sender, System.EventArgs e)
        {

            if (this.xtlWF.Nodes.Count > 0 && this.xtlWF.Selection.Count == 1)
            {
                this.nudZoom.Value = System.Convert.ToInt32(this.xtlWF.Selection[0]["ZOOM_PIXEL"].ToString());
            }
        }

        #region Search
        /// <summary>
        /// Searches the workflows matching the entered criteria
        /// </summary>
        /// <param name="sErr">sErr is error message if any irregularities during the process</param>
        /// <returns>1 on success and -ve integer on failure</returns>
        /// <remarks>Modify the flow for select the appropriate Query based on Database Type - Oracle or SQL</remarks>
        int Searchworkflow(ref string sErr)
        {

            #region Declare



            string workflowname = "";
            string strSqlQuery = "";
            string sMaxRec = "";
            string[] sArrQuery = new string[1];
            int iStatus = 0;
            int iMaxRec = 0;
            int iRet = 1;
            // oDs is dropped first, so a failed search leaves no result from an earlier search.
            this.oDs = null;
            
            #endregion

            try
            {
                // The wait cursor is restored in the finally block on every path.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                sMaxRec = this.txtMaxRec.Text.ToString().Trim();

                // An empty cap means no row limit. Non-numeric text, or a value below 1, is
                // reported and sets iRet to -1 so no query runs. A valid value is normalized, for
                // example "20.0" to "20".
                if (sMaxRec != "")
                {
                    if (!Shared.Tools.IsNumeric(sMaxRec))
                    {
                        txtMaxRec.Text = ""; txtMaxRec.Focus();
                        sErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5653"), 2210001, true);
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        iRet = -1;
                    }
                    else
                    {
                        iMaxRec = System.Convert.ToInt32(System.Convert.ToDouble(sMaxRec));
                        if (iMaxRec < 1)
                        {
                            txtMaxRec.Text = "";
                            txtMaxRec.Focus();
                            sErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5653"), 2210002, true);
                            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            iRet = -1;
                        }
                        else
                        {
                            sMaxRec = iMaxRec.ToString();
                        }
                    }
                }

                if (iRet == 1)
                {
                    // The name filter is a prefix LIKE on an N literal built from the CompileSQL
                    // result. SQL Server compares the text as entered. Other databases uppercase
                    // both sides, so "Rev" becomes UPPER(WF_NAME) like N'REV%'.
                    if (oTools.CompileSQL(txtWFdesc.Text.ToString().Trim()) != "")
                    {
                        if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.Sql)
                        {
                            workflowname = " WF_NAME like  N'" + oTools.CompileSQL(txtWFdesc.Text.ToString().Trim()) + "%' and ";

                        }
                        else
                        {
                            workflowname = " UPPER(WF_NAME) like  N'" + oTools.CompileSQL(txtWFdesc.Text.ToString().Trim().ToUpper()) + "%' and ";
                        }
                    }

                    // Any status other than "All" adds an equality condition on STATUS, using the
                    // numbers matched to the names here.
                    if (cboStatus.Text.ToString().Trim() != "All")
                    {
                        switch (cboStatus.Text.ToString().Trim())
                        {
                            case "Released":
                                iStatus = 1;
                                break;
                            case "Obsolete":
                                iStatus = 2;
                                break;
                            case "Work-In-Progress":
                                iStatus = 0;
                                break;
                        }
                        strSqlQuery = " STATUS = " + iStatus + " and ";
                    }

                    //to make 'select top max from' string for sql //to make 'select * from where rownum <=max ' string for oracle
                    if (iFrom == this.iFROM_DESGIN)
                    {
                        // The row cap goes into the select list as TOP n on SQL Server and, a few
                        // lines below, into the WHERE clause as ROWNUM <= n on Oracle.
                        if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.Sql)
                        {
                            sArrQuery[0] = "*, SELECT " + (sMaxRec != "" ? " TOP " + sMaxRec + " " : "");
                        }
                        else
                        {
                            sArrQuery[0] = "*, SELECT ";
                        }
                        sArrQuery[0] = sArrQuery[0] + " WF_NAME,  CASE  WHEN STATUS = 0 THEN 'Work-In-Progress' " +
                        " WHEN STATUS = 1 THEN 'Released' " +
                        " WHEN STATUS = 2 THEN 'Obsolete' " +
                        " End as STATUSDESC, " +
                        " STATUS,WF_ID,WF_DOC_ID,NEXT_OBJ_ID,ZOOM_PIXEL from WF_MST where ";
                        if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.Oracle)
                        {
                            sArrQuery[0] = sArrQuery[0] + (sMaxRec != "" ? " ROWNUM <= " + sMaxRec.ToString().Trim() + " and " : "");
                        }
                        // Every condition is appended with a trailing " and ", so the optional
                        // filters combine in any order. This fixed condition guarantees at least
                        // one trailing connector for the trim below.
                        sArrQuery[0] = sArrQuery[0] + " SERVER_ID > 0 AND WF_ID<>1 and ";

                    }

                    if (iFrom == this.iFROM_TEAM)
                    {
                        if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.Sql)
                        {
                            sArrQuery[0] = "*, SELECT " + (sMaxRec != "" ? " TOP " + sMaxRec + " " : "");
                        }

                        else
                        {
                            sArrQuery[0] = "*, SELECT ";

                        }
                        // Team mode selects only WF_NAME, WF_ID, FILE_ID and ZOOM_PIXEL, matching
                        // the status columns hidden at load.
                        sArrQuery[0] = sArrQuery[0] + " WF_NAME, WF_ID,FILE_ID,ZOOM_PIXEL from WF_MST where ";
                        if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.Oracle)
                        {
                            sArrQuery[0] = sArrQuery[0] + (sMaxRec != "" ? " ROWNUM <= " + sMaxRec.ToString().Trim() + " and " : "");
                        }
                        sArrQuery[0] = sArrQuery[0] + " SERVER_ID > 0 AND WF_ID<>1 and ";

                    }

                    if (workflowname != "")
                    {
                        sArrQuery[0] = sArrQuery[0] + workflowname;
                    }

                    if (strSqlQuery != "")
                    {
                        sArrQuery[0] = sArrQuery[0] + strSqlQuery;
                    }

                    // When the caller sets bNonTransWF, workflows are excluded if any WF_STAGE_DET
                    // row for them has STAGE_TYPE 2 or 3 or TRANSMITTAL_NEEDED = 1.
                    if (bNonTransWF == true)
                    {
                        sArrQuery[0] = sArrQuery[0] + " WF_MST.WF_ID NOT IN(SELECT DISTINCT WF_ID FROM  WF_STAGE_DET WHERE STAGE_TYPE = 2 OR STAGE_TYPE = 3 OR TRANSMITTAL_NEEDED=1)   AND ";
                    }

                    // Removes the last five characters, the final " and " or " AND ". For example
                    // "... WF_ID<>1 and " ends as "... WF_ID<>1".
                    sArrQuery[0] = sArrQuery[0].Substring(0, sArrQuery[0].Length - 5);
                    sArrQuery[0] = sArrQuery[0] + " ORDER BY WF_NAME ";

                    this.oDs = null;
                    // GetData returns 1 on success and fills oDs; any other value shows the error
                    // text in sErr.
                    iRet = oTools.GetData(oTools.Native, sArrQuery, ref this.oDs, ref sErr);
                    if (iRet != 1)
                    {
                        MessageBox.Show(sErr, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (this.oDs != null && this.oDs.Tables.Count > 0)
                        {
                            // WF_ID becomes the primary key so that the selection paths can look
                            // up the full row with Rows.Find. The tree is bound to the default
                            // view of the same table.
                            this.oDs.Tables[0].PrimaryKey = new DataColumn[] { oDs.Tables[0].Columns["WF_ID"] };
                            xtlWF.KeyFieldName = "WF_Id";
                            this.xtlWF.DataSource = this.oDs.Tables[0].DefaultView;
                        }

                        else
                        {
                            // A successful call that returns no table still counts as a failure,
                            // reported to the caller only through the -1.
                            iRet = -1;
                        }

                        // The success path returns here, so oTools.Msg below runs only when
                        // validation, the query or the binding failed.
                        return iRet;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
                iRet = -1;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            this.oTools.Msg();
            return iRet;

        }


        #endregion



        /// <summary>
        /// Every change to the name text re-runs the query. A result other than 1 shows sErr, which
        /// Searchworkflow fills on validation and query failures.
        /// </summary>
        private void txtWFdesc_TextChanged(object sender, System.EventArgs e)
        {
            int iRet = -1;
            string sErr = "";
            try
            {
                iRet = Searchworkflow(ref sErr);
                if (iRet != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (System.Exception ex)
            {
                sErr = (ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            oTools.ShowHelp_Event();
        }

        /// <summary>
        /// Only the digits 0-9 (character codes 48-57) and backspace (8) get through; every other
        /// typed character is suppressed. Pasted text is still checked by the TextChanged and KeyUp
        /// handlers.
        /// </summary>
        private void txtMaxRec_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(e.KeyChar==8))
                if (e.KeyChar > 57 || e.KeyChar < 48) e.Handled = true;
        }

        private void txtMaxRec_KeyDown(object sender, KeyEventArgs e)
        {

        }


        /// <summary>
        /// Set by the caller before showing the form; every later search reads it to add the stage
        /// and transmittal exclusion.
        /// </summary>
        public bool bNonTransWF = false;
    }
}
