/*
 * Lets a user create, load, edit, copy, save, release and retire workflows drawn as stage nodes
 * and links on an AddFlow canvas. The canvas is kept in step with two DataSets, oDsStages and
 * oDsLinks. Each node or link stores its numeric id in Url, which matches the STAGE_ID or LINK_ID
 * of a row keyed together with WF_ID. ROW_STATUS A, U or D on each row marks a pending insert,
 * update or delete. The canvas Tag holds the workflow id ("0" unsaved, "" none), and
 * btnSave.Enabled doubles as the edit-mode flag that every add, edit and delete handler tests.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Lassalle.Flow;
using Lassalle.XMLFlow;
using System.Xml;
using System.IO;
using System.Globalization;
using WMsg;

namespace Workflow
{
    /// <summary>
    /// All state lives in this one form, and handlers share it through fields and toolbar states
    /// rather than through parameters. Because of this, the enabled state of buttons, above all
    /// btnSave, is part of the form's data model.
    /// </summary>
    public class frmWFDesign : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox gbWFname;
        private System.Windows.Forms.Label lblWFname;
        private System.Windows.Forms.TextBox txtWFname;
        private Lassalle.Flow.AddFlow afWorkFlow;
        /// <summary>
        /// Server id from oTools, written as text into the WF_DEFAULTS query run by the Load
        /// handler.
        /// </summary>
        private string msServerId;
        private Shared.Tools oTools;
        /// <summary>
        /// Helper bound to the afWorkFlow canvas. Loading, saving, releasing, obsoleting, deleting
        /// and status lookups all go through it.
        /// </summary>
        private cWorkFlow oWF;
        /// <summary>
        /// Stage rows of the open workflow, looked up by WF_ID and STAGE_ID. Set to null by Clear,
        /// Delete and exit, and replaced wholesale when a stage dialog returns its copy.
        /// </summary>
        private DataSet oDsStages;
        /// <summary>
        /// Link rows, looked up by WF_ID and LINK_ID. SOURCE_STAGE_ID and DESTINATION_STAGE_ID hold
        /// stage ids, and the lifetime is the same as oDsStages.
        /// </summary>
        private DataSet oDsLinks;
        /// <summary>
        /// Temp XML path built by SetFileName. Save writes the diagram here and passes the path to
        /// oWF.Save; loads pass a freshly built path to oWF.LoadWorkflow.
        /// </summary>
        private string sFilePathAndName;
        /// <summary>
        /// Next id for a new node or link. Nodes and links share one counter, so within a workflow
        /// no stage and link get the same id. It is reset to 1 for a new workflow and taken from
        /// NEXT_OBJ_ID when one is loaded.
        /// </summary>
        private int miNextObjId;
        private int miStatus;
        private frmSelWorkFlow oSearchWorkflow;

        /// <summary>
        /// Defaults read from WF_DEFAULTS, or OrangeRed, White and width 1 when no row exists. They
        /// are reapplied to every node after a load.
        /// </summary>
        private System.Drawing.Color mcDefaultNodeFillColor;
        private System.Drawing.Color mcDefaultNodeForeColor;
        private int miDrawWidth;
        /// <summary>
        /// Result rows from the search dialog. Tables[0].Rows[0] supplies the name, id, status
        /// text, status, zoom and next object id.
        /// </summary>
        public DataSet oDsRes;
        private Label label1;
        private NumericUpDown nudZoom;
        private Label lblWFstatus;
        private TextBox txtStatus;
        private CheckBox chkShowProp;
        private ToolStrip tsWF;
		private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnEdit;
        private ToolStripButton btnDelete;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnClear;
        private ToolStripButton btnExit;
        private ToolStripButton btnSearchWF;		
        /// <summary>
        /// Status texts compared against txtStatus.Text after upper-casing it, so the case shown on
        /// screen does not matter for these checks.
        /// </summary>
        private String sWIP = "WORK-IN-PROGRESS";
        private string sRELEASED = "RELEASED";
        private string sOBSOLETE = "OBSOLETE";
        /// <summary>
        /// While 0, nudZoom_ValueChanged rescales the canvas without enabling Save.
        /// btnSearchWF_Click sets it to 0 only around its own call to that handler.
        /// </summary>
        private int  iNeedtoEnableSave = 1;
	    private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton btnRelease;
		private ToolStripButton btnObsolete;
		/// <summary>
		/// sEDITMODE holds either sEDIT or sSAVE. btnSave_ButtonClick saves only when it equals
		/// sSAVE; otherwise it tries to enter edit mode. sEDIT and sEDITMODE start with the same
		/// text, so a fresh form is in edit-entry mode.
		/// </summary>
		private string sEDIT = "&Edit";
		private string sSAVE = "&Update";
		private string sEDITMODE = "&Edit";
		private ToolStripSplitButton btnNew;
        /// <summary>
        /// Set by btnExit_Click just before Close, so FormClosing does not ask about unsaved
        /// changes a second time.
        /// </summary>
        private bool bExitClicked = false;
        private ToolStripMenuItem btnFrom;
        private ToolStripSplitButton btnSave;
		private ToolStripMenuItem btnSaveAs;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label2;
        private ToolStripButton btnProp;
        /// <summary>
        /// Stage templates from WF_STAGE_TMPLT_MSTR. They are keyed by TMPLT_ID so AddNode can look
        /// one up from a nav item's Tag.
        /// </summary>
        private DataSet oDsStageTempl = new DataSet();
        private ImageList imgWf;
        private RadioButton optCond;
        private RadioButton optNonCond;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton btnDeleteItem;
        private SplitContainer splitContainer1;
        private DevExpress.XtraNavBar.NavBarControl nvbStageTmpl;
        private DevExpress.XtraNavBar.NavBarGroup nbgDefaults;
        private DevExpress.XtraNavBar.NavBarGroup nbgCustom;
        private System.ComponentModel.IContainer components;
        private ToolStripButton tsbHelp;
        private ToolStripButton tsbCreateTeam;
        private CheckBox chkGridStyle;

        public frmWFDesign( ref Shared.Tools roTools)
        {

            InitializeComponent();
            oTools = roTools;
            // InitializeComponent has to run first: before it, afWorkFlow is null, and cWorkFlow
            // is handed that field by reference.
            oWF = new cWorkFlow(ref afWorkFlow, ref roTools);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWFDesign));
            this.gbWFname = new System.Windows.Forms.GroupBox();
            this.optCond = new System.Windows.Forms.RadioButton();
            this.optNonCond = new System.Windows.Forms.RadioButton();
            this.chkShowProp = new System.Windows.Forms.CheckBox();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lblWFstatus = new System.Windows.Forms.Label();
            this.txtWFname = new System.Windows.Forms.TextBox();
            this.lblWFname = new System.Windows.Forms.Label();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.tsWF = new System.Windows.Forms.ToolStrip();
            this.btnNew = new System.Windows.Forms.ToolStripSplitButton();
            this.btnFrom = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSearchWF = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripSplitButton();
            this.btnSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRelease = new System.Windows.Forms.ToolStripButton();
            this.btnObsolete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.btnProp = new System.Windows.Forms.ToolStripButton();
            this.tsbCreateTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClear = new System.Windows.Forms.ToolStripButton();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkGridStyle = new System.Windows.Forms.CheckBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.nvbStageTmpl = new DevExpress.XtraNavBar.NavBarControl();
            this.nbgDefaults = new DevExpress.XtraNavBar.NavBarGroup();
            this.nbgCustom = new DevExpress.XtraNavBar.NavBarGroup();
            this.imgWf = new System.Windows.Forms.ImageList(this.components);
            this.gbWFname.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            this.tsWF.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nvbStageTmpl)).BeginInit();
            this.SuspendLayout();
            // 
            // gbWFname
            // 
            this.gbWFname.Controls.Add(this.optCond);
            this.gbWFname.Controls.Add(this.optNonCond);
            this.gbWFname.Controls.Add(this.chkShowProp);
            this.gbWFname.Controls.Add(this.txtStatus);
            this.gbWFname.Controls.Add(this.lblWFstatus);
            this.gbWFname.Controls.Add(this.txtWFname);
            this.gbWFname.Controls.Add(this.lblWFname);
            resources.ApplyResources(this.gbWFname, "gbWFname");
            this.gbWFname.Name = "gbWFname";
            this.gbWFname.TabStop = false;
            // 
            // optCond
            // 
            resources.ApplyResources(this.optCond, "optCond");
            this.optCond.Name = "optCond";
            this.optCond.Click += new System.EventHandler(this.optCond_Click);
            // 
            // optNonCond
            // 
            resources.ApplyResources(this.optNonCond, "optNonCond");
            this.optNonCond.Checked = true;
            this.optNonCond.Name = "optNonCond";
            this.optNonCond.TabStop = true;
            this.optNonCond.Click += new System.EventHandler(this.optNonCond_Click);
            // 
            // chkShowProp
            // 
            resources.ApplyResources(this.chkShowProp, "chkShowProp");
            this.chkShowProp.Name = "chkShowProp";
            // 
            // txtStatus
            // 
            resources.ApplyResources(this.txtStatus, "txtStatus");
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.TabStop = false;
            // 
            // lblWFstatus
            // 
            resources.ApplyResources(this.lblWFstatus, "lblWFstatus");
            this.lblWFstatus.Name = "lblWFstatus";
            // 
            // txtWFname
            // 
            resources.ApplyResources(this.txtWFname, "txtWFname");
            this.txtWFname.Name = "txtWFname";
            this.txtWFname.ReadOnly = true;
            // 
            // lblWFname
            // 
            resources.ApplyResources(this.lblWFname, "lblWFname");
            this.lblWFname.Name = "lblWFname";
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
            this.afWorkFlow.CanReflexLink = false;
            this.afWorkFlow.CanUndoRedo = false;
            this.afWorkFlow.DefNodeProp.FillColor = System.Drawing.Color.OrangeRed;
            this.afWorkFlow.DefNodeProp.TextColor = System.Drawing.Color.White;
            this.afWorkFlow.MultiSel = false;
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            this.afWorkFlow.BeforeEdit += new Lassalle.Flow.AddFlow.BeforeEditEventHandler(this.afWorkFlow_BeforeEdit);
            this.afWorkFlow.AfterEdit += new Lassalle.Flow.AddFlow.AfterEditEventHandler(this.afWorkFlow_AfterEdit);
            this.afWorkFlow.AfterAddNode += new Lassalle.Flow.AddFlow.AfterAddNodeEventHandler(this.afWorkFlow_AfterAddNode);
            this.afWorkFlow.AfterAddLink += new Lassalle.Flow.AddFlow.AfterAddLinkEventHandler(this.afWorkFlow_AfterAddLink);
            this.afWorkFlow.BeforeAddLink += new Lassalle.Flow.AddFlow.BeforeAddLinkEventHandler(this.afWorkFlow_BeforeAddLink);
            this.afWorkFlow.BeforeAddNode += new Lassalle.Flow.AddFlow.BeforeAddNodeEventHandler(this.afWorkFlow_BeforeAddNode);
            this.afWorkFlow.Click += new System.EventHandler(this.afWorkFlow_Click);
            this.afWorkFlow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.afWorkFlow_KeyDown);
            // 
            // tsWF
            // 
            this.tsWF.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNew,
            this.btnSearchWF,
            this.toolStripSeparator3,
            this.btnEdit,
            this.btnSave,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnRelease,
            this.btnObsolete,
            this.toolStripSeparator4,
            this.btnDeleteItem,
            this.btnProp,
            this.tsbCreateTeam,
            this.toolStripSeparator7,
            this.btnClear,
            this.btnExit,
            this.tsbHelp});
            resources.ApplyResources(this.tsWF, "tsWF");
            this.tsWF.Name = "tsWF";
            this.tsWF.TabStop = true;
            // 
            // btnNew
            // 
            this.btnNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFrom});
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.ButtonClick += new System.EventHandler(this.btnNew_ButtonClick);
            // 
            // btnFrom
            // 
            this.btnFrom.Name = "btnFrom";
            resources.ApplyResources(this.btnFrom, "btnFrom");
            this.btnFrom.Click += new System.EventHandler(this.btnFrom_Click);
            // 
            // btnSearchWF
            // 
            this.btnSearchWF.Name = "btnSearchWF";
            resources.ApplyResources(this.btnSearchWF, "btnSearchWF");
            this.btnSearchWF.Click += new System.EventHandler(this.btnSearchWF_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnEdit
            // 
            this.btnEdit.Name = "btnEdit";
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnSave
            // 
            this.btnSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveAs});
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.ButtonClick += new System.EventHandler(this.btnSave_ButtonClick);
            this.btnSave.EnabledChanged += new System.EventHandler(this.btnSave_EnabledChanged);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Name = "btnSaveAs";
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Name = "btnDelete";
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnRelease
            // 
            this.btnRelease.Name = "btnRelease";
            resources.ApplyResources(this.btnRelease, "btnRelease");
            this.btnRelease.Click += new System.EventHandler(this.btnRelease_Click);
            // 
            // btnObsolete
            // 
            this.btnObsolete.Name = "btnObsolete";
            resources.ApplyResources(this.btnObsolete, "btnObsolete");
            this.btnObsolete.Click += new System.EventHandler(this.btnObsolete_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnDeleteItem
            // 
            this.btnDeleteItem.Name = "btnDeleteItem";
            resources.ApplyResources(this.btnDeleteItem, "btnDeleteItem");
            this.btnDeleteItem.Click += new System.EventHandler(this.btnDeleteItem_Click);
            // 
            // btnProp
            // 
            this.btnProp.Name = "btnProp";
            resources.ApplyResources(this.btnProp, "btnProp");
            this.btnProp.Click += new System.EventHandler(this.btnProp_Click);
            // 
            // tsbCreateTeam
            // 
            this.tsbCreateTeam.Image = global::Workflow.Properties.Resources.Document_Flow_Chart_icon32x32;
            resources.ApplyResources(this.tsbCreateTeam, "tsbCreateTeam");
            this.tsbCreateTeam.Name = "tsbCreateTeam";
            this.tsbCreateTeam.Click += new System.EventHandler(this.tsbCreateTeam_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // btnClear
            // 
            this.btnClear.Name = "btnClear";
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExit
            // 
            this.btnExit.Name = "btnExit";
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tsbHelp
            // 
            this.tsbHelp.Name = "tsbHelp";
            resources.ApplyResources(this.tsbHelp, "tsbHelp");
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gbWFname, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.nudZoom, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.chkGridStyle, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkGridStyle
            // 
            resources.ApplyResources(this.chkGridStyle, "chkGridStyle");
            this.chkGridStyle.Name = "chkGridStyle";
            this.chkGridStyle.UseVisualStyleBackColor = true;
            this.chkGridStyle.CheckedChanged += new System.EventHandler(this.chkGridStyle_CheckedChanged);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.nvbStageTmpl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.afWorkFlow);
            this.splitContainer1.TabStop = false;
            // 
            // nvbStageTmpl
            // 
            this.nvbStageTmpl.ActiveGroup = this.nbgDefaults;
            this.nvbStageTmpl.ContentButtonHint = null;
            resources.ApplyResources(this.nvbStageTmpl, "nvbStageTmpl");
            this.nvbStageTmpl.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.nbgDefaults,
            this.nbgCustom});
            this.nvbStageTmpl.Name = "nvbStageTmpl";
            this.nvbStageTmpl.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.nvbStageTmpl.View = new DevExpress.XtraNavBar.ViewInfo.XPExplorerBarViewInfoRegistrator();
            this.nvbStageTmpl.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.nvbStageTmpl_LinkClicked);
            // 
            // nbgDefaults
            // 
            resources.ApplyResources(this.nbgDefaults, "nbgDefaults");
            this.nbgDefaults.Expanded = true;
            this.nbgDefaults.Name = "nbgDefaults";
            // 
            // nbgCustom
            // 
            resources.ApplyResources(this.nbgCustom, "nbgCustom");
            this.nbgCustom.Name = "nbgCustom";
            // 
            // imgWf
            // 
            this.imgWf.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgWf.ImageStream")));
            this.imgWf.TransparentColor = System.Drawing.Color.Transparent;
            this.imgWf.Images.SetKeyName(0, "file_yellow.ico");
            this.imgWf.Images.SetKeyName(1, "Start.ico");
            // 
            // frmWFDesign
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tsWF);
            this.MaximizeBox = false;
            this.Name = "frmWFDesign";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.frmWFDesign_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWFDesign_FormClosing);
            this.Load += new System.EventHandler(this.frmWFDesign_Load);
            this.gbWFname.ResumeLayout(false);
            this.gbWFname.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            this.tsWF.ResumeLayout(false);
            this.tsWF.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nvbStageTmpl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void frmWFDesign_Activated(object sender, System.EventArgs e)
        {
            try
            {

            }
            catch
            {
            }
        }

        /// <summary>
        /// Puts the form into its read-only start state. It reads this server's default stage
        /// colours and the user's grid preference, and loads the stage templates into the nav bar.
        /// Only New, Search and Clear are left usable.
        /// </summary>
        private void frmWFDesign_Load(object sender, System.EventArgs e)
        {
            afWorkFlow.Grid.Draw = false;
            afWorkFlow.Refresh();
            this.Size  = new Size(898,601);
            DataSet oDsTemp = new DataSet();
            DataSet oDsRead = new DataSet();
            DataRow dr;
            string rsErr = "";
            string[] sSQL = new string[2];
            int x;
            int iRetVal = 1;
            sSQL[0] = "";
            sSQL[1] = "";
            // Ids start at 1; btnNew_ButtonClick, btnClear_Click and btnDelete_Click reset to the
            // same value.
            miNextObjId=1;
            this.Text="Workflow Designer";
            btnSave.Enabled = false;
            afWorkFlow.Items.Clear();
            txtWFname.Text = "";
            txtWFname.Tag = "";
            tsbCreateTeam.Enabled = false;
            // Gives sFilePathAndName a value before any load or save needs it.
            SetFileName();
            msServerId = oTools.ServerID.ToString();
            // The two queries come back as two tables: Tables[0] holds this server's defaults row,
            // and Tables[1] holds the current login's WF_GRID_STYLE.
            sSQL[0] = "*,Select DEFAULT_STAGE_FORECOLOR, DEFAULT_STAGE_FILLCOLOR, DRAW_WIDTH from WF_DEFAULTS  where SERVER_ID = " + msServerId;
            sSQL[1] = "*,SELECT WF_GRID_STYLE FROM USER_CACHE WHERE LOGIN_NAME LIKE N'" + oTools.CompileSQL(oTools.LoginName) + "'";  

            try
            {
             // Localize screen elements...
                oTools.Localize( this, Shared.Enumerators.FormID.WFDesign );

                iRetVal = oTools.GetData (oTools.Native, sSQL, ref oDsTemp, ref rsErr);
                if (iRetVal != 1)
                {
                    MessageBox.Show(rsErr, this.Text,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                    // Skips every later step, including disabling the canvas, setting toolbar
                    // states and loading templates, so the form keeps its designer-time state.
                    goto ExitHandler;
                }
                
                if (oDsTemp.Tables[0].Rows.Count>0)
                {
                    dr=oDsTemp.Tables[0].Rows[0];
                        // Colours are stored as OLE colour integers. ColorTranslator.FromOle reads
                        // the low byte as red, so a stored 255 gives pure red and 16711680 gives
                        // pure blue.
                        afWorkFlow.DefNodeProp.FillColor=ColorTranslator.FromOle(System.Convert.ToInt32(dr["DEFAULT_STAGE_FILLCOLOR"].ToString().Trim()));
                        afWorkFlow.DefNodeProp.TextColor=ColorTranslator.FromOle(System.Convert.ToInt32(dr["DEFAULT_STAGE_FORECOLOR"].ToString().Trim()));
                        afWorkFlow.DefNodeProp.DrawWidth=System.Convert.ToInt32(dr["DRAW_WIDTH"]);
                        mcDefaultNodeFillColor = ColorTranslator.FromOle(System.Convert.ToInt32(dr["DEFAULT_STAGE_FILLCOLOR"].ToString().Trim()));
                        mcDefaultNodeForeColor = ColorTranslator.FromOle(System.Convert.ToInt32(dr["DEFAULT_STAGE_FORECOLOR"].ToString().Trim()));
                        miDrawWidth = System.Convert.ToInt32(dr["DRAW_WIDTH"].ToString().Trim());
                    }
                // With no defaults row, the same colours the designer puts on DefNodeProp are
                // used, so nodes look alike either way.
                if (oDsTemp.Tables[0].Rows.Count < 1)
                {
                    afWorkFlow.DefNodeProp.FillColor = Color.OrangeRed;
                    afWorkFlow.DefNodeProp.TextColor = Color.White;
                    afWorkFlow.DefNodeProp.DrawWidth = 1;
                    mcDefaultNodeFillColor = Color.OrangeRed;
                    mcDefaultNodeForeColor = Color.White;
                    miDrawWidth = 1;
                }

                afWorkFlow.DefNodeProp.Shape.Style = ShapeStyle.Rectangle;

                // The canvas stays disabled until New, New From or a search gives it something to
                // show.
                afWorkFlow.Enabled=false; 
                EnDisCmd(false);
                btnClear.Enabled=true;
                btnNew.Enabled=true;
                btnEdit.Enabled=false;
                btnSearchWF.Enabled = true;
                SetWFReadWrite(false);
                // Fills the Defaults and Custom groups now. The nav bar itself stays disabled
                // until an edit session enables it.
                FillCustomStages(ref rsErr);
                nvbStageTmpl.Enabled = false;
                Shared.CWEIManager CWEIManager = null;
                CWEIManager = new Shared.CWEIManager(ref oTools);
                object objMain = this;
                string errMsg = string.Empty;

                iRetVal = CWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name,
                        ref objMain, ref errMsg);

                // show grid style
                if (oDsTemp != null && oDsTemp.Tables[1] != null && oDsTemp.Tables[1].Rows.Count > 0)
                {
                    // TryParse leaves 0 on a null or non-numeric value, so only a stored 1 turns
                    // the grid on.
                    int foundSetting = 0;
                    Int32.TryParse(oDsTemp.Tables[1].Rows[0]["WF_GRID_STYLE"].ToString(), out foundSetting);

                    if (foundSetting == 1)
                    {
                        chkGridStyle.Checked = true;
                        afWorkFlow.Grid.Draw = true;
                        afWorkFlow.Refresh();
                    }
                    else
                    {
                        chkGridStyle.Checked = false;
                        afWorkFlow.Grid.Draw = false;
                        afWorkFlow.Refresh();
                    }
                }
                else
                {
                    chkGridStyle.Checked = false;
                    afWorkFlow.Grid.Draw = false;
                    afWorkFlow.Refresh();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
         
// Common exit after a failed defaults query; there is nothing to undo.
ExitHandler:
            x = 1;
        }

        /// <summary>
        /// Builds a file name under the user's local app data folder, one per second, creating the
        /// folder on first use. The timestamp uses en-US so its digits and calendar do not depend
        /// on the user's locale. Two calls in the same second give the same name, and Save's
        /// FileMode.Create then overwrites the earlier file. On an exception the previous path is
        /// kept, which is null on the very first call.
        /// </summary>
        private void SetFileName()
        {
			try
			{
				if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WRENCH TEMP"))
					Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WRENCH TEMP");

				sFilePathAndName = oTools.LocalUserAppDataPath +
					"\\WRENCH TEMP\\Workflow " +
					DateTime.Now.ToString("yyyy MM dd HH mm ss", CultureInfo.CreateSpecificCulture("en-US"))
					+ ".XML";
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"SetFileName",this.Name,"Workflow");
				}
				catch
				{

				}
			}
        }

        /// <summary>
        /// Runs the search dialog, then sets the toolbar from the loaded status. Obsolete and
        /// released workflows are view-only with Create Team available. Work-in-progress ones can
        /// be edited and released but not obsoleted. A non-empty txtWFname.Tag is the sign that a
        /// workflow was chosen.
        /// </summary>
        private void btnSearchWF_Click(object sender, System.EventArgs e)
        {
            ShowSearchWF();

            if (txtWFname.Tag != null && txtWFname.Tag.ToString().Trim() != "" )
            {
                EnDisCmd(true);
                SetWFReadWrite(false);
                // A status matching none of the three constants keeps the states that
                // EnDisCmd(true) just set.
                if (txtStatus.Text.ToUpper() == sOBSOLETE)
                {
                    btnEdit.Enabled = false;
                    btnSave.Enabled = false;
                    btnRelease.Enabled = false;
                    btnObsolete.Enabled = false;
                    tsbCreateTeam.Enabled = true;
                }
                else if (txtStatus.Text.ToUpper() == sRELEASED)
                {
                    btnEdit.Enabled = false;
                    btnSave.Enabled = false;
                    btnRelease.Enabled = false;
                    tsbCreateTeam.Enabled = true;
                }
                else if (txtStatus.Text.ToUpper() == sWIP)
                {
                    btnObsolete.Enabled = false;
                    btnSave.Enabled = false;
                    tsbCreateTeam.Enabled = false;
                }
                // A workflow is open, so New and Search stay off until Clear or Delete empties the
                // form.
                btnSearchWF.Enabled = false; 
                btnNew.Enabled = false;
            }
            else
            {
                EnDisCmd(false);
                tsbCreateTeam.Enabled = false;
                btnSearchWF.Enabled = true; 
                btnNew.Enabled = true;
                btnClear.Enabled =true;
                txtStatus.Text = "";
                SetWFReadWrite(false);
            }
            // Re-applies the zoom now that the loaded nodes exist. The flag stops this replay from
            // enabling Save on a released workflow, and is then set back to 1 so later changes by
            // the user do enable it.
            this.iNeedtoEnableSave = 0;
            nudZoom_ValueChanged(sender, e);
            this.iNeedtoEnableSave = 1;
        }

        /// <summary>
        /// Shows frmSelWorkFlow modally. If it returns rows, this loads the diagram, reapplies the
        /// default colours and fetches the stage and link rows for the chosen id. Each load failure
        /// reports and jumps to the exit, which clears the status string.
        /// </summary>
        private void ShowSearchWF()
        {
            int iRetVal=1;
            string rsErr = "";
            oDsRes = null;
            oSearchWorkflow = new frmSelWorkFlow(0, ref oTools);
            oSearchWorkflow.ShowDialog();
            // A null result means the dialog closed without a choice; the form returns to an
            // empty, read-only canvas in edit-entry mode.
            if (oSearchWorkflow.oDsRes==null)
            {
                oSearchWorkflow.Close();
                txtWFname.Text="";
                txtWFname.Tag="";
                txtStatus.Text="";
                afWorkFlow.Nodes.Clear();
                SetWFReadWrite(false);
                btnEdit.Enabled = false;
                btnSave.Enabled = false;
                sEDITMODE = sEDIT;
            }
            else if (oSearchWorkflow.oDsRes!=null)
            {
                oDsRes=oSearchWorkflow.oDsRes;
                oSearchWorkflow.Close();
                if (oDsRes != null)
                {
                    if (oDsRes.Tables[0].Rows.Count > 0)
                    {
                        txtWFname.Text = oDsRes.Tables[0].Rows[0]["WF_NAME"].ToString();
                        txtWFname.Tag = oDsRes.Tables[0].Rows[0]["WF_ID"].ToString();
                        txtStatus.Text = oDsRes.Tables[0].Rows[0]["STATUSDESC"].ToString();
                        // Setting Value raises nudZoom_ValueChanged. With a released status and
                        // Save off, that turns Save on, which the success branch further down
                        // switches off again.
                        nudZoom.Value = Convert.ToInt32(oDsRes.Tables[0].Rows[0]["ZOOM_PIXEL"].ToString());
                        afWorkFlow.Tag = txtWFname.Tag;
                        SetWFReadWrite(false);
                        try
                        {
                            SetFileName();
                            // A fresh temp path is built first so the load does not reuse an older
                            // file name. miNextObjId is passed by reference.
                            iRetVal = oWF.LoadWorkflow(sFilePathAndName, ref this.miNextObjId, ref rsErr);
                            if (iRetVal != 1)
                            {
                                btnSave.Enabled = false;
                                btnEdit.Enabled = false;
                                sEDITMODE = sEDIT;
                                SetWFReadWrite(false); 
                                ShowMessage(oTools.GetMessage("Cannot Load Workflow",2206001,true));
                                goto ExitHandler;
                            }
                        }
						catch(Exception e1)
						{
							iRetVal = -1;
							ShowMessage(e1.Message);
                            try
                            {
                                oTools.ErrorLog(e1.ToString(),e1.Message,"",this.Name,"Workflow");
                            }
							catch
							{

							}
                            goto ExitHandler;
						}
						// Name and id are written again after the load, so the text box, its Tag
						// and the canvas Tag agree before the design rows are fetched with that
						// id.
						txtWFname.Text = oDsRes.Tables[0].Rows[0]["WF_NAME"].ToString();
						txtWFname.Tag = oDsRes.Tables[0].Rows[0]["WF_ID"].ToString();
						afWorkFlow.Tag = txtWFname.Tag;
						SetWFReadWrite(false);

						miStatus=System.Convert.ToInt32 (oDsRes.Tables[0].Rows[0]["STATUS"].ToString());
                        // The stored NEXT_OBJ_ID replaces whatever the load left in miNextObjId,
                        // so new items continue numbering from the saved counter.
                        this.miNextObjId = System.Convert.ToInt32(oDsRes.Tables[0].Rows[0]["NEXT_OBJ_ID"].ToString());
                        // Saved node colours are replaced by this server's defaults, so every
                        // opened diagram uses the current scheme.
                        foreach (Node oNode in afWorkFlow.Nodes)
                        {
                            oNode.FillColor = mcDefaultNodeFillColor;
                            oNode.TextColor = mcDefaultNodeForeColor;
                            oNode.DrawWidth = miDrawWidth;
                        }
                        afWorkFlow.DefNodeProp.FillColor = mcDefaultNodeFillColor;
                        afWorkFlow.DefNodeProp.TextColor = mcDefaultNodeForeColor;
                        afWorkFlow.DefNodeProp.DrawWidth = miDrawWidth;
                        oDsStages = new DataSet();
                        oDsLinks = new DataSet();
                        try
                        {
                            // Fills oDsStages and oDsLinks for the id held in the canvas Tag. The
                            // delete, edit and property handlers later find rows there by that id
                            // and each item's Url.
                            iRetVal = oWF.LoadDesignProp(System.Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()), ref oDsStages, ref oDsLinks, ref rsErr);
                        }
                        catch (Exception ae)
                        {
                            ShowMessage(ae.Message);
                            try
                            {
                                oTools.ErrorLog(ae.ToString(),ae.Message,"",this.Name,"Workflow");
                            }
                            catch
                            {
                              
                            }
                            goto ExitHandler;
                        }
                        // On failure only the message is shown; the toolbar keeps the states set
                        // before the load.
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                        }
                        else
                        {
                            // Undoes any Save enabled by the zoom change above, so an opened
                            // workflow starts read-only until Edit is used.
                            btnSave.Enabled = false;
                            afWorkFlow.Enabled = true;
                            btnEdit.Enabled = true;
                            btnNew.Enabled = false;
                            btnSearchWF.Enabled = false;
                        }
                    }
                }
            }

        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Opens the stage dialog on the shared dataset. Only when the dialog reports mbReturnValid
        /// does its oDsCopy replace roDs, so cancelling leaves the caller's rows as they were. A
        /// workflow id of 0 or less means it was never saved, and the dialog is not opened at all.
        /// </summary>
        private void ShowStageProperties(int iWfId, int iStageId, ref DataSet roDs, bool bEditable)
        {
            if (iWfId <= 0)
            {
                MessageBox.Show("Please save the workflow and try again.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            frmNewStageProp oStage = new frmNewStageProp(0, iWfId, iStageId,
                bEditable, ref oTools, ref roDs);
            oStage.ShowDialog();

            if (oStage.mbReturnValid)
            {
                roDs = oStage.oDsCopy;
            }

            oStage.Close();
        }

        /// <summary>
        /// Follows the same copy-on-accept rule as ShowStageProperties, but without the
        /// saved-workflow check. sOrg and sDst are the names of the end stages. iLinkType is 1 for
        /// a link leaving a conditional stage that has several outgoing links.
        /// </summary>
        private void ShowLinkProperties(int iWfId, int iLinkId, ref DataSet roDs, bool bEditable,
            string sOrg, string sDst, int iLinkType)
        {
            frmLinkCreator oLink = new frmLinkCreator(0, iWfId, iLinkId,
                bEditable, ref oTools, ref roDs, sOrg, sDst, iLinkType);
            oLink.ShowDialog();

            if (oLink.mbReturnValid)
            {
                roDs = oLink.oDsCopy;
            }

            oLink.Close();
        }

        /// <summary>
        /// Starts a new, unsaved workflow. It checks full workflow rights, prepares empty stage and
        /// link datasets, switches to edit mode and places a Start node.
        /// </summary>
        private void btnNew_ButtonClick(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";
            Node oNode;
            Lassalle.Flow.AfterAddNodeEventArgs ee;
            try
            {
                oDsStages = null;
                oDsStages = new DataSet();
                oDsLinks = null;
                oDsLinks = new DataSet();

                #region Security check

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);

                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1,
                   oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL, ref rsErr);

                // SM_CheckSecurity returns a bool that Convert.ToInt32 maps to 1 for true. Any
                // denial therefore shows rsErr and stops.
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    goto ExitHandler;
                }

                #endregion

                // Id 0 asks for the design rows of a workflow not yet stored. The tables this
                // leaves in the two datasets are where AfterAddNode and AfterAddLink put new rows.
                iRetVal = oWF.LoadDesignProp(0, ref oDsStages, ref oDsLinks, ref rsErr);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
                goto ExitHandler;
            }

            if (iRetVal != 1)
            {
                goto ExitHandler;
            }

            // The Start node created below will get id 1.
            this.miNextObjId = 1;
            EnDisCmd(true);
            // Save has to be enabled before the Start node is added. AfterAddNode and the
            // before-add handlers treat a disabled Save as read-only and would do nothing.
            btnSave.Enabled = true;
            this.sEDITMODE = this.sSAVE;
            btnEdit.Enabled = false;
            afWorkFlow.Enabled = true;
            txtWFname.Text = "";
            // "0" marks an unsaved workflow. CheckWFname and Save read it that way, and Save
            // replaces it with the id it gets back.
            txtWFname.Tag = "0";
            txtStatus.Text = "Work-in-progress";
            afWorkFlow.Tag = "0";
            afWorkFlow.Items.Clear();
            btnRelease.Enabled = false;
            btnObsolete.Enabled = false;
			optNonCond.Enabled=true;
			optNonCond.Checked=true;
			optCond.Enabled=true;
			btnNew.Enabled=false;
			btnSearchWF.Enabled=false;
            SetWFReadWrite(true);

            txtWFname.ReadOnly = false;

            // The 100x100 size given here is changed to 60x60 by afWorkFlow_AfterAddNode.
            oNode = new Node(100.0f, 100.0f, 100.0f, 100.0f);
            oNode.Text = "Start";
            oNode.Shape.Style = ShapeStyle.Rectangle;
            oNode.FillColor = this.afWorkFlow.DefNodeProp.FillColor;
            oNode.TextColor = this.afWorkFlow.DefNodeProp.TextColor;
            oNode.DrawWidth = this.afWorkFlow.DefNodeProp.DrawWidth;
            this.afWorkFlow.Nodes.Add(oNode);

            // The handler is called directly so the node gets its Url id and stage row.
            // Items.Count is 1 at this point, so the row is tagged STAGE_TYPE 1, the start stage.
            ee = new AfterAddNodeEventArgs(oNode);
            afWorkFlow_AfterAddNode(sender, ee);
            // Templates can be dropped only while a workflow is being edited.
            nvbStageTmpl.Enabled = true;
        ExitHandler:
            iRetVal = 1;
        }

        /// <summary>
        /// One button does three jobs, chosen by state. With sEDITMODE at sSAVE, it validates and
        /// saves. For a workflow showing the released caption, it stores only the zoom. Otherwise
        /// it enters edit mode by reloading the workflow and taking its lock.
        /// </summary>
        private void btnSave_ButtonClick(object sender, System.EventArgs e)
        {
			DataSet oDsWFStatus;
            DataSet oDsLocked = new DataSet();
            int iRetVal = 1;
            string rsErr = "";
            string[] sSQL = new string[1];
            string[] sRetVal = new string[1];
            string sSQLDateTimeNow = "";
            string sLockedBy = "";
            string sLockedOn = "";

            if (sEDITMODE == sSAVE)
            {
                try
                {
                    // The name must be non-empty and unused by any other workflow before anything
                    // is written.
                    iRetVal = CheckWFname(ref rsErr);
                    if (iRetVal != 1)
                    {
                        if (rsErr.Trim() == "")
                        {
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5742"), 2206002, true);
                        }
                        ShowMessage(rsErr);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    ShowMessage(ex.Message);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                    }
                    catch
                    {

                    }
                    goto ExitHandler;
                }

                // Save checks rights and stage names itself, and on success disables Save and
                // returns the canvas to read-only.
                iRetVal = Save(ref rsErr);

                if (iRetVal != 1)
                {
                    if (rsErr != "")
                    {
                        ShowMessage(rsErr);
                    }
                }
                else
                {
                    // After a save, the name and the conditional choice stay fixed until Edit is
                    // used again.
                    btnDelete.Enabled = true;
                    btnRelease.Enabled = true;
                    this.optNonCond.Enabled = false;
                    this.optCond.Enabled = false;
                    this.txtWFname.ReadOnly = true;
                    nvbStageTmpl.Enabled = false;
                }
            }
            else if (txtStatus.Text.ToString().ToUpper() == MsgManager.GetCaptions("M_555").ToUpper())
            {
                // The released caption is the one btnRelease_Click writes after a successful
                // release. For such a workflow only ZOOM_PIXEL is changed.
                iRetVal = ModifyReleased(Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()),
                    Convert.ToInt32(nudZoom.Value), ref rsErr);

                btnProp.Enabled = true;
                afWorkFlow.Focus();
                // Turning Save off fires btnSave_EnabledChanged, which disables Delete Item and
                // re-enables Obsolete for a released status.
                btnSave.Enabled = false;

                if (iRetVal != 1)
                {
                    if (rsErr != "")
                    {
                        ShowMessage(rsErr);
                    }
                }
            }
            else
            {
                // Edit-mode entry. The steps run in order, and any failure leaves the workflow
                // read-only. The order is: rights check, reload diagram, reset datasets and
                // colours, reload design rows, then take the lock.
                try
                {
                    #region Security check

                    WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);

                    bool bRetVal = false;
                    bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW
                        , -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.WRITE,
                        ref rsErr);

                    if (Convert.ToInt32(bRetVal) != 1)
                    {
                        MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        goto ExitHandler;
                    }

                    #endregion

                    // A never-saved workflow (Tag "0") has nothing to reload or lock. A Tag that
                    // is not a number throws, and the catch reports it.
                    if (Convert.ToInt32(txtWFname.Tag.ToString().Trim()) < 1)
                    {
                        goto ExitHandler;
                    }

                    if (Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()) > 0)
                    {
                        SetFileName();
                        // The reload discards unsaved canvas changes and picks up whatever was
                        // stored since the workflow was opened.
                        iRetVal = oWF.LoadWorkflow(sFilePathAndName, ref this.miNextObjId, ref rsErr);
                        if (iRetVal != 1)
                        {
                            // Save's caption is set to the edit text and Save turned off, so the
                            // workflow stays read-only.
                            btnSave.Text = sEDIT;
                            btnSave.Enabled = false;
                            ShowMessage(rsErr);
                            goto ExitHandler;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ShowMessage(ex.Message);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                    }
                    catch
                    {

                    }
                    goto ExitHandler;
                }
                if (iRetVal != 1)
                {
                    goto ExitHandler;
                }

                // Remove design properties relating to current working workflow
                // and load current form
                oDsStages = null;
                oDsLinks = null;
                oDsStages = new DataSet();
                oDsLinks = new DataSet();
                // Same recolouring as after a search, so the reloaded nodes use the current
                // defaults.
                foreach (Node oNode in afWorkFlow.Nodes)
                {
                    oNode.FillColor = mcDefaultNodeFillColor;
                    oNode.TextColor = mcDefaultNodeForeColor;
                    oNode.DrawWidth = miDrawWidth;
                }
                afWorkFlow.DefNodeProp.FillColor = mcDefaultNodeFillColor;
                afWorkFlow.DefNodeProp.TextColor = mcDefaultNodeForeColor;
                afWorkFlow.DefNodeProp.DrawWidth = miDrawWidth;

                try
                {
                    iRetVal = oWF.LoadDesignProp(Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()), ref oDsStages, ref oDsLinks, ref rsErr);
                }
                catch (Exception ex)
                {
                    ShowMessage(ex.Message);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                    }
                    catch
                    {

                    }
                    goto ExitHandler;
                }

                if (iRetVal != 1)
                {
                    goto ExitHandler;
                }
            // The lock time comes from oTools.GetDate rather than from the local clock.
            string rsCurDateTime = string.Empty;
                if (oTools.GetDate(ref rsCurDateTime, ref rsErr) != 1)
                    throw new Exception(MsgManager.GetMessage("M_6009"));

                // The update only matches while the workflow is still status 0 and nobody holds
                // the lock, so the two conditions are tested and set in one statement.
                sSQL[0] = "update WF_MST set LOCKED_BY = N'" + oTools.CompileSQL(oTools.LoginName) +
                        "', LOCKED_ON =  N'" + rsCurDateTime + "' where WF_ID = " +
                        afWorkFlow.Tag.ToString() + " and STATUS = 0 and LOCKED_BY is null ";

                try
                {
                    iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL, ref sRetVal, ref rsErr);
                }
                catch (Exception ex)
                {
                    ShowMessage(ex.Message);
                    try
                    {
                        oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                    }
                    catch
                    {

                    }
                    goto ExitHandler;
                }

                if (iRetVal != 1)
                {
                    goto ExitHandler;
                }

                // When sRetVal[0] is "0", the lock was not taken here. The status and current
                // holder are then read to explain why. If the holder turns out to be this same
                // login, no exit is taken and editing goes ahead.
                if (sRetVal[0] == "0")
                {
                    oDsWFStatus = null;
                    try
                    {
                        iRetVal = oWF.Status(Convert.ToInt32(afWorkFlow.Tag.ToString()), ref oDsWFStatus, ref rsErr);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(ex.Message);
                        try
                        {
                            oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                        }
                        catch
                        {

                        }
                        goto ExitHandler;
                    }
                    if (iRetVal != 1)
                    {
                        goto ExitHandler;
                    }

                    // Any stored status other than 0 means the workflow can no longer be edited.
                    if (oDsWFStatus.Tables[0].Rows[0]["STATUS"].ToString().Trim() != "0")
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_7934"), 2206003, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        goto ExitHandler;
                    }

                    // Lock-date formatting differs by database. Style 106 on SQL Server and
                    // TO_CHAR otherwise both give day, short month name and year for the message.
                    if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.MSSQLServer)
                    {
                      sSQL[0] = "*,Select LOCKED_BY, convert(varchar,locked_on,106) locked_on from WF_MST where  WF_ID = " +
                              afWorkFlow.Tag.ToString() +
                              " and STATUS = 0 ";
                    }
                    else
                    {
                       sSQL[0] = "*,Select LOCKED_BY, TO_CHAR(locked_on, 'DD-MON-YYYY') locked_on from WF_MST where  WF_ID = " +
                              afWorkFlow.Tag.ToString() +
                              " and STATUS = 0 ";
                    }

                    try
                    {
                        // Reads who holds the lock and since when, so the refusal message can name
                        // them.
                        iRetVal = oTools.GetData(oTools.Native, sSQL, ref oDsLocked, ref rsErr);
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                            goto ExitHandler;
                        }
                        // No table or no row means no status-0 row with this id was found.
                        if (oDsLocked == null || oDsLocked.Tables.Count < 1)
                        {
                            ShowMessage(oTools.GetMessage(MsgManager.GetMessage("M_4267"), 2206004, true));
                            goto ExitHandler;
                        }
                        if (oDsLocked.Tables[0].Rows.Count < 1)
                        {
                            ShowMessage(oTools.GetMessage(MsgManager.GetMessage("M_16767"), 2206005, true));
                            goto ExitHandler;
                        }

                        sLockedBy = oDsLocked.Tables[0].Rows[0]["LOCKED_BY"].ToString().Trim();
                        if (sLockedBy == "")
                        {
                            ShowMessage(oTools.GetMessage(MsgManager.GetMessage("M_4267"), 2206006, true));
                            goto ExitHandler;
                        }
                        else if (sLockedBy.ToUpper() != oTools.LoginName.ToUpper())
                        {
                            // Reached when the lock belongs to another login (names compared
                            // without case); the lock date is added to the message.
                            sLockedOn = oDsLocked.Tables[0].Rows[0]["LOCKED_ON"].ToString().Trim();
                            ShowMessage(oTools.GetMessage(MsgManager.GetMessage("M_16923"), 2206007, true)
                                + MsgManager.GetMessage("M_16752") + sLockedBy + MsgManager.GetMessage("M_16750") + sLockedOn);
                            goto ExitHandler;
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(ex.Message);
                        try
                        {
                            oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                        }
                        catch
                        {

                        }
                        goto ExitHandler;
                    }
                }
                // The lock is held, so edit mode starts. Release and Obsolete stay off until the
                // next save.
                btnSave.Enabled = true;
                btnEdit.Enabled = false;
                nvbStageTmpl.Enabled = true;
                sEDITMODE = sSAVE;
                btnDelete.Enabled = true;
                btnRelease.Enabled = false;
                btnObsolete.Enabled = false;
                afWorkFlow.Enabled = true;
                SetWFReadWrite(true);

                optNonCond.Enabled = true;
                optCond.Enabled = true;
                txtWFname.ReadOnly = false;
            }
        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Returns 1 when the name is non-empty and no other WF_MST row has it; otherwise -1 with
        /// the message in rsErr. For a saved workflow its own row is excluded: saving workflow 7
        /// under its current name finds no rows and passes. A new workflow (id 0) must not match
        /// any row.
        /// </summary>
        private int CheckWFname(ref string rsErr)
        {
            int iRetVal = 1;
            int iWFID = 0;
            string[] sSQL = new string[1];
            DataSet oDs = new DataSet();
            try
            {
                // A null canvas Tag means no workflow is open at all.
                if (afWorkFlow.Tag == null)
                {
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7426"), 2206008, true);
                    iRetVal = -1;
                    goto ExitHandler;
                }

                if (oTools.CompileSQL(txtWFname.Text.ToString()) == "")
                {
                    iRetVal = -1;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7419"), 2206009, true);
                    txtWFname.Focus();
                    txtWFname.SelectAll();
                    goto ExitHandler;
                }

                // An empty Tag makes this throw, and the catch turns that into -1 with the
                // exception text.
                iWFID = System.Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());

                if (iWFID == 0)
                {
                    sSQL[0] = "*,Select WF_NAME from WF_MST where WF_NAME = N'" +
                        oTools.CompileSQL(txtWFname.Text.Trim())+ "'";
                }
                else
                {
                    sSQL[0] = "*,Select WF_NAME from WF_MST where WF_NAME = N'" +
                        oTools.CompileSQL(txtWFname.Text.Trim()) +
                        "' and WF_ID <> " + iWFID.ToString();
                }

                // A failed query returns its own code, with its message left in rsErr.
                iRetVal = oTools.GetData(oTools.Native, sSQL, ref oDs, ref rsErr);
                if(iRetVal != 1)
                {
                    goto ExitHandler ;
                }

                if (oDs.Tables[0].Rows.Count > 0)
                {
                    rsErr  = oTools.GetMessage(MsgManager.GetMessage("M_7420"), 2206010, true);
                    iRetVal = -1;
                    goto ExitHandler ;
                }
            }
            catch(Exception e)
            {
                rsErr  = e.Message;
                iRetVal = -1; 
                try
                {
                    oTools.ErrorLog(e.ToString(),e.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            return iRetVal;
        }

        /// <summary>
        /// Writes only ZOOM_PIXEL, so this path cannot change a workflow's stages or links. It
        /// returns ExecuteSQL's result, or -1 with the message on an exception.
        /// </summary>
        private int ModifyReleased(int iWFID, int iZoomPixel, ref string sErr)
        {
            int iRetVal = -1;
            string[] sSQL = new string[1];
            string[] sRetVal = new string[1];
            try
            {
                sSQL[0] = "UPDATE WF_MST SET ZOOM_PIXEL = " + iZoomPixel +
                    " WHERE WF_ID=" + iWFID;
                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL, ref sRetVal, ref sErr);
            }
            catch (Exception e)
            {
                iRetVal = -1;
                sErr = e.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Returns the date string from oTools.GetDate, or on failure the local time as yyyy/MM/dd
        /// HH:mm:ss in en-US. AfterAddNode and AddNode store this text in LAST_EDITED_ON.
        /// </summary>
        public string GetDate()
        {
            int iRetVal = 1;
            string rsDate = "";
            string rsError = "";

            try
            {
                iRetVal = oTools.GetDate( ref rsDate, ref rsError);

                 if (iRetVal != 1)
                {
                    return System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
                }
                 return rsDate;
            }
            catch 
            {
                return System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
            }
        }

        /// <summary>
        /// Checks run in a fixed order before anything changes: release right, a workflow open, a
        /// saved id, no pending edits, and a confirmation whose default button is No. Only then is
        /// oWF.Release called.
        /// </summary>
        private void btnRelease_Click(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";

            try
            {
                #region Security check

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1,
                   oTools.LoginName, WSecurity.CSecurity.SecurityAccess.RELEASE, ref rsErr);
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    ShowMessage(rsErr);
                    goto ExitHandler;
                }

                #endregion

                if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
                {
                    ShowMessage(oTools.GetMessage("Select workflow",2206011,true));
                    goto ExitHandler;
                }

                if (Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()) < 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_7678"), 2206012, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                // Release is refused while Save is enabled, which means the workflow is in edit
                // mode or has unsaved changes.
                if (btnSave.Enabled)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_3190"), 2206013, true), 
                        oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                if (MessageBox.Show(oTools.GetMessage("Are you sure you want to release the workflow?", 2206014, false), 
                    oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    goto ExitHandler;
                }

                // The current stage and link datasets are passed by reference along with the id.
                iRetVal = oWF.Release(1, Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()),
                    ref oDsStages, ref oDsLinks, ref rsErr);

                if (iRetVal != 1)
                {
                    if (rsErr == "")
                    {
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7299"), 2206015, true);
                    }
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                if (iRetVal == 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4502"), 2206016, false), 
                        oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Sets the caption that btnSave_ButtonClick, btnObsolete_Click and
                    // btnProp_Click compare against to recognise a released workflow.
                    txtStatus.Text = MsgManager.GetCaptions("M_555");
                    tsbCreateTeam.Enabled = true;
					// Turning Save off here fires btnSave_EnabledChanged. The assignments that
					// follow set the final button states.
					btnSave.Enabled = false;
					btnEdit.Enabled = false;
					btnRelease.Enabled = false;
					btnObsolete.Enabled = true;
                    nvbStageTmpl.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Saves the open diagram as a new workflow under the name in the box. The old id and both
        /// datasets are backed up, every row becomes a pending insert for id 0, and Save is called.
        /// On failure the id and rows are restored from the backups. On success the lock on the
        /// source workflow is cleared and the copy is shown as work in progress.
        /// </summary>
        private void btnSaveAs_Click(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";
            string sOldWFname = "";

            string[] sSQL = new string[1];
            string[] sRetVal = new string[1];

            DataSet oDs = new DataSet();
            DataSet oDsWFStages = new DataSet();
            DataSet oDsWFLinks = new DataSet();
			try
			{
                #region Security check

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1,
                   oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL, ref rsErr);
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    ShowMessage(rsErr);
                    goto ExitHandler;
                }

                #endregion

                if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
                {
                    ShowMessage(oTools.GetMessage("Select workflow", 2206017, true));
                    goto ExitHandler;
                }

                if (oTools.CompileSQL(txtWFname.Text.Trim()) == "")
                {
                    ShowMessage(oTools.GetMessage("Workflow needs a Name", 2206018, true));
                    txtWFname.Focus();
                    txtWFname.SelectAll();
                    goto ExitHandler;
                }

                //Check for unique name
                sSQL[0] = "*,Select WF_NAME from WF_MST where WF_NAME = N'" +
                    oTools.CompileSQL(txtWFname.Text.Trim())+ "'";

                // No id is excluded here, unlike CheckWFname, so the current workflow's own name
                // is refused as well.
                iRetVal = oTools.GetData (oTools.Native, sSQL, ref oDs, ref rsErr);
                if (iRetVal != 1)
                {
                    ShowMessage(rsErr);
                    goto ExitHandler;	
                }
                if (oDs.Tables[0].Rows.Count > 0)
                {
                    ShowMessage(oTools.GetMessage("Workflow Name not Unique", 2206019, true));
                    goto ExitHandler;
                }

                //Get the current wf id before saving
                sOldWFname = afWorkFlow.Tag.ToString();
                //reset text tag.
                afWorkFlow.Tag = "0";
                txtWFname.Tag = "0";

                // Copies are taken before the rows are changed, so a failed save can put the
                // originals back.
                oDsWFStages  = oDsStages.Copy();
                oDsWFLinks = oDsLinks.Copy();

                foreach (DataRow dr in oDsStages.Tables[0].Rows )
                {
                    // Rows already marked D keep that mark. Every other row becomes an insert, and
                    // every row gets WF_ID 0.
                    if(dr["ROW_STATUS"].ToString().Trim() != "D")
                    {
                        dr["ROW_STATUS"] = "A";
                    }
                    dr["WF_ID"] = 0;
                }
                foreach (DataRow dr in oDsLinks.Tables[0].Rows)
                {
                    if (dr["ROW_STATUS"].ToString().Trim() != "D")
                    {
                        dr["ROW_STATUS"] = "A";
                    }
                    dr["WF_ID"] = 0;
                }
			 
                iRetVal = this.Save(ref rsErr);
                if (iRetVal != 1)
                {
                    txtWFname.Tag = sOldWFname;
                    afWorkFlow.Tag = sOldWFname;
                    oDsStages  = oDsWFStages.Copy();
                    oDsLinks = oDsWFLinks.Copy();
                    if (rsErr != "")
                    {
                        ShowMessage(rsErr);
                    }
                    goto ExitHandler;
                }

                // Clears the lock on the source workflow by id alone, whoever holds it.
                sSQL[0] = "Update WF_MST SET LOCKED_BY = NULL, LOCKED_ON = NULL WHERE WF_ID = " + sOldWFname;
                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL, ref sRetVal, ref rsErr);

                ShowMessage(oTools.GetMessage("Workflow saved", 2206020, true));
				txtStatus.Text = "Work-In-Progress";			
				EnDisCmd(true);
				btnObsolete.Enabled=false;
				btnNew.Enabled=false;
				btnSearchWF.Enabled=false;
				btnSave.Enabled=false;
				btnEdit.Enabled=true;
				optCond.Enabled=false;
				optNonCond.Enabled=false;
				txtWFname.ReadOnly=true;
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
			}

            ExitHandler: 
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Deletes the open workflow after a DELETE rights check and a confirmation that defaults
        /// to No. A workflow never saved is only cleared from the form. A saved one is removed
        /// through oWF.Delete, and the form is reset.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";
            try
            {
                #region Security check

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW
                    , -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.DELETE,
                    ref rsErr);
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    ShowMessage(rsErr);
                    goto ExitHandler;
                }

                #endregion

                if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
                {
                    ShowMessage(oTools.GetMessage("Select workflow", 2206021, true));
                    goto ExitHandler;
                }

                if ( MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_16931"), 2206022, false), 
                    oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    goto ExitHandler;
                }

                if (Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()) < 1)
                {
                    afWorkFlow.Nodes.Clear();

                    SetWFReadWrite(false);
                    btnSave.Enabled = false;
                    btnEdit.Enabled = false;
                    txtWFname.Text = "";
                    txtWFname.Tag = "";
                    miNextObjId = 1;
                    txtStatus.Text = "";
                    EnDisCmd(false);
                    btnClear.Enabled = true;
                    btnNew.Enabled = true;
                    btnSearchWF.Enabled = true;
                    txtWFname.ReadOnly = true;
                  
                    // txtWFname.Tag was just emptied, so btnClear_Click skips its own confirmation
                    // and only resets the remaining state.
                    btnClear_Click(sender, e);
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4490"), 2206023, false), 
                        oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                iRetVal = oWF.Delete(Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()), ref rsErr);

                if (iRetVal != 1)
                {
                    if (rsErr == "")
                    {
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7234"), 2206024, true);
                    }
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                if (iRetVal == 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4490"), 2206025, false), oTools.ApplicationName, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                    afWorkFlow.Items.Clear();

                    SetWFReadWrite(false);
                    btnSave.Enabled = false;
                    btnEdit.Enabled = false;
                    oDsLinks = null;
                    oDsStages = null;
                    afWorkFlow.Tag = "";
                    txtWFname.Text = "";
                    txtWFname.Tag = "";
                    miNextObjId = 1;
                    txtStatus.Text = "";
                    EnDisCmd(false);
                    btnClear.Enabled = true;
                    btnNew.Enabled = true;
                    btnSearchWF.Enabled = true;
                    txtWFname.ReadOnly = true;
                }
                nvbStageTmpl.Enabled = false;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Marks a released workflow obsolete. It needs the DELETE right, a saved id and exactly
        /// the released caption in txtStatus, followed by a confirmation that defaults to No. The
        /// caption comparison here keeps case, unlike the upper-cased checks elsewhere.
        /// </summary>
        private void btnObsolete_Click(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";

            try
            {
                // Security check
                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW,
                    -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.DELETE, ref rsErr);
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    ShowMessage(rsErr);
                    goto ExitHandler;
                }

                if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
                {
                    ShowMessage(oTools.GetMessage("Select workflow", 2206026, true));
                    goto ExitHandler;
                }

                if ( Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()) < 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_7677"), 2206027, true), 
                        oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                
                if (txtStatus.Text != MsgManager.GetCaptions("M_555"))
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_7677"), 2206028, true), 
                        oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                if (MessageBox.Show(oTools.GetMessage("Are you sure you want to make the workflow obsolete ?", 2206029, false), 
                    oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    goto ExitHandler;
                }

                iRetVal = oWF.Obsolete(Convert.ToInt32(afWorkFlow.Tag.ToString().Trim()), ref rsErr);
                if (iRetVal != 1)
                {
                    if (rsErr == "")
                    {
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7293"), 2206030, true);
                    }
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }
                if (iRetVal == 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4500"), 2206031, false), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Caption for the obsolete state. Save, Edit, Release and Obsolete are all
                    // switched off.
                    txtStatus.Text = MsgManager.GetCaptions("M_556");

                    btnObsolete.Enabled = false;
                    btnRelease.Enabled = false;
                    btnSave.Enabled = false;
                    btnEdit.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Returns the form to its start state. When a workflow is open the user confirms first. If
        /// Save is enabled, the lock this login holds is dropped; a failure there is shown but does
        /// not stop the clearing.
        /// </summary>
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            string sRetVal = "";
            string sMsg = "";
            int iRetVal = 1;
            DialogResult ans = DialogResult.None;

            if (txtWFname.Tag != null && txtWFname.Tag.ToString().Trim() != "")
            {
                if (btnSave.Enabled)
                {
                    // The prefix is added only when Save is enabled, so the question also mentions
                    // the pending changes.
                    sMsg = "There are unsaved changes, ";
                }

                ans = MessageBox.Show(sMsg + oTools.GetMessage(MsgManager.GetMessage("M_16925"), 2206032, false), 
                    oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                if (ans == DialogResult.No)
                {
                    return;
                }

                // Only while Save is enabled can this login hold the lock, so only then is it
                // cleared.
                if (btnSave.Enabled)
                {
                    iRetVal = CancelLock(ref sRetVal);
                    if (iRetVal != 1)
                    {
                        ShowMessage(sRetVal);
                    }
                }
            }

            tsbCreateTeam.Enabled = false;
            afWorkFlow.Items.Clear();
            SetWFReadWrite(false);
            oDsLinks = null;
            oDsStages = null;
            afWorkFlow.Tag = "";
            txtWFname.Text = "";
            txtWFname.Tag = "";
            txtStatus.Text = "";
            btnSave.Enabled = false;
            btnEdit.Enabled = false;
            miNextObjId = 1;
            EnDisCmd(false);
            btnClear.Enabled = true;
            btnNew.Enabled = true;
            btnSearchWF.Enabled = true;
            optCond.Enabled = false;
            optNonCond.Enabled = false;
            txtWFname.ReadOnly = true;
            sEDITMODE = sEDIT;
            tsbCreateTeam.Enabled = false;
            nvbStageTmpl.Enabled = false;
        }

        /// <summary>
        /// Sets nine toolbar buttons together. Callers then override single buttons, so it has to
        /// be called first. Whenever btnSave's state actually changes, btnSave_EnabledChanged runs;
        /// it sets Delete Item to match and may replace the btnObsolete value set just above.
        /// </summary>
        private void EnDisCmd(bool bEnable)
        {
            btnDelete.Enabled = bEnable;
            btnObsolete.Enabled = bEnable;
            btnProp.Enabled = bEnable;
            btnRelease.Enabled = bEnable;
            btnSave.Enabled = bEnable;
            btnEdit.Enabled = bEnable;
            btnSearchWF.Enabled = bEnable;
            btnClear.Enabled = bEnable;                
            btnNew.Enabled = bEnable;
        }

        /// <summary>
        /// Clears LOCKED_BY and LOCKED_ON only where this login holds the lock, so another user's
        /// lock is left alone. With no workflow open it returns 1 without a query. For an unsaved
        /// workflow (Tag "0") the update targets id 0.
        /// </summary>
        private int CancelLock(ref string rsErr)
        {
            int iRetVal = 1;
            int iWFID = 0;
            string[] sSQL = new string[1];
            string[] sRetVal = new string[1];

            try
            {
                if (txtWFname.Tag == null || txtWFname.Tag.ToString().Trim() == "")
                {
                    goto ExitHandler;
                }

                iWFID = Convert.ToInt32(txtWFname.Tag.ToString().Trim());

                sSQL[0] = "Update wf_mst set locked_by = null,locked_on = null " +
                " where locked_by = N'" + oTools.CompileSQL(oTools.LoginName) + "' and wf_id = " + iWFID.ToString();

                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL, ref sRetVal, ref rsErr);
                if (iRetVal != 1)
                {
                    goto ExitHandler ;
                }
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            return iRetVal;
        }

        /// <summary>
        /// Leaves the designer. With pending edits the user chooses Yes to validate and save,
        /// staying open on failure; No to drop the lock and leave; or Cancel to stay.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";
            DialogResult ans = DialogResult.None;

            try
            {
                if (btnSave.Enabled)
                {
                    ans = MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_795"), 2206033, false),
                        oTools.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (ans == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (ans == DialogResult.Yes)
                    {
                        // Same checks and save as the Save button, but a failure keeps the form
                        // open.
                        iRetVal = CheckWFname(ref rsErr);
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                            goto ExitHandler;
                        }
                        iRetVal = Save(ref rsErr);
                        if (iRetVal != 1)
                        {
                            if (rsErr != "")
                            {
                                ShowMessage(rsErr);
                            }
                            goto ExitHandler;
                        }
                    }
                    else
                    {
                        iRetVal = CancelLock(ref rsErr);
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                            // A lock that could not be cleared is reported, but exit goes ahead.
                            iRetVal = 1;
                        }
                    }
                }
                oDsStages = null;
                oDsLinks = null;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
                goto ExitHandler;
            }
            // Set before Close so FormClosing skips its own prompt; that handler still stores the
            // grid setting.
            bExitClicked = true;
            this.Close();

        ExitHandler:
            ;
        }

        /// <summary>
        /// Saves the canvas and both datasets. Rights depend on whether the workflow is new (ALL)
        /// or existing (WRITE). The diagram is written to a new temp XML file, stage names are
        /// checked, and oWF.Save stores everything and returns the id. On success the form returns
        /// to read-only. Any failure code is normalised to -1.
        /// </summary>
        private int Save(ref string rsErr)
        {
            System.IO.FileStream oWrite;
            XmlTextWriter oWriter;
            string rsPath = "";

            int iRetVal = 1;
            int iWFID = 0;

            try
            {
                // Security check
                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;

                // A Tag of "0" on the name box or on the canvas counts as a new workflow needing
                // full rights. btnSaveAs_Click and btnFrom_Click leave both at "0".
                if (txtWFname.Tag.ToString().Trim() != null && txtWFname.Tag.ToString().Trim() == "0")
                {
                    bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW,
                        -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL, ref rsPath);
                }
                else
                {
                    if (txtWFname.Tag.ToString().Trim() != null && afWorkFlow.Tag.ToString().Trim() == "0")
                    {
                        bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW,
                            -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL, ref rsPath);
                    }
                    else
                    {
                        bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW,
                            -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.WRITE, ref rsPath);
                    }
                }

                if (Convert.ToInt32(bRetVal) != 1)
                {
                    iRetVal = -1;
                    // The denial reason comes back in rsPath and is shown here. rsErr stays empty,
                    // so callers that show rsErr only when non-empty add nothing more.
                    MessageBox.Show(rsPath, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    goto ExitHandler;
                }

                SetFileName();			
                // FileMode.Create truncates any file of the same name. The stream is closed before
                // the path is passed to oWF.Save.
                oWrite = new System.IO.FileStream(sFilePathAndName, System.IO.FileMode.Create);
                oWriter = new XmlTextWriter(oWrite, null);
                Lassalle.XMLFlow.Serial.FlowToXML(oWriter, afWorkFlow);
                oWrite.Close();
				iWFID = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
				
                //--- Check stage names are unique
                ArrayList sTest = new ArrayList(afWorkFlow.Nodes.Count);
                // Each stage name must be non-empty, free of ' | [ and ], and unique.
                // ArrayList.Contains uses exact string equality, so "Review" and "review" both
                // pass, while a second "Review" stops the save.
                foreach (Node oNode in afWorkFlow.Nodes) 
                {
                    if (oNode.Text == null || oTools.CompileSQL((oNode.Text)).ToString().Trim() == "")
                    {
                        iRetVal = -1;
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5363"), 2206034, true);
                        goto ExitHandler;
                    }
                    
                    if (oNode.Text.Contains("'") || oNode.Text.Contains("|")
                        || oNode.Text.Contains("]") || oNode.Text.Contains("["))
                    {
                        iRetVal = -1;
                        rsErr = oTools.GetMessage("Stage Name '" + oNode.Text
                            + "' contains characters which are not allowed." +
                            "Characters which are not allowed include ' [  ] and |", 2206035, true);
                        goto ExitHandler;
                    }

                    if (!sTest.Contains(oNode.Text))
                    {
                        sTest.Add(oNode.Text);
                    }
                    else
                    {
                        iRetVal = -1;
                        rsErr = oTools.GetMessage("Stage Name '" + oNode.Text
                            + "' is used in multiple stages. Please provide a unique name for each stage.", 2206035, true);
                        goto ExitHandler;
                    }
                }

                // A zoom value under 1 is stored as 100.
                int iZoom = Convert.ToInt32(nudZoom.Value);
                if (iZoom < 1)
                    iZoom = 100;
                // miNextObjId is stored with the workflow. ShowSearchWF reads it back from
                // NEXT_OBJ_ID, so numbering carries on after a reload.
                iRetVal = oWF.Save(0,
                        ref iWFID, oTools.CompileSQL(txtWFname.Text).ToString().Trim(), iZoom, ref oDsStages, ref oDsLinks, sFilePathAndName, miNextObjId, ref rsErr);

                if (iRetVal != 1)
                {
                    goto ExitHandler;
                }
                // The id returned by oWF.Save becomes the name box Tag; for a new workflow this
                // replaces "0".
                txtWFname.Tag = iWFID.ToString().Trim();
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                rsErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {
                }
                goto ExitHandler;
            }
            // Turning Save off ends edit mode; btnSave_EnabledChanged reacts to this as well.
            btnSave.Enabled = false;
            btnEdit.Enabled = true;
            this.sEDITMODE = this.sEDIT;
            this.SetWFReadWrite(false);

        ExitHandler:
            if (iRetVal != 1)
            {
                iRetVal = -1;
            }

            return iRetVal;
        }

        /// <summary>
        /// Opens the stage or link dialog for the one selected item. It copies the accepted stage
        /// name, link text and conditional flag back onto the canvas. The dialog is editable only
        /// for an unsaved workflow not showing the released caption, or for a saved one whose
        /// stored status is 0 while Save is enabled; otherwise it opens read-only.
        /// </summary>
        private void btnProp_Click(object sender, System.EventArgs e)
        {
            bool bEditable = false;
            int iRetVal = 1;
            string rsErr = "";
            string X = "";
            string Y = "";
            int iWFID = 0;
            int iLinkID = 0;
            int iConditional = 0;
            System.Drawing.Size oSize = new Size(60, 60);
            Link oLink;
            Node oNode;
            DataSet oDsRead = new DataSet();
            DataRow dr;
            Object[] pk = new Object[2];

            try
            {
                if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
                {
                    ShowMessage(oTools.GetMessage("Select workflow", 2206035, true));
                    goto ExitHandler;
                }

                iWFID = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                if (iWFID < 0)
                {
                    goto ExitHandler;
                }

                // Id 0 is an unsaved workflow, which is editable unless the status shows the
                // released caption.
                if (iWFID == 0 && txtStatus.Text != MsgManager.GetCaptions("M_555"))
                {
                    bEditable = true;
                }

                if (iWFID > 0)
                {
                    iRetVal = oWF.Status(iWFID, ref oDsRead, ref rsErr);
                    if (iRetVal != 1)
                    {
                        goto ExitHandler;
                    }
                    if (oDsRead.Tables[0].Rows.Count < 1)
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4289"), 2206036, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        goto ExitHandler;
                    }
                    if (oDsRead.Tables[0].Rows.Count > 0)
                    {
                        // Status is read from the database each time. A workflow whose stored
                        // status is no longer 0 opens read-only even if this form still shows edit
                        // mode.
                        if (Convert.ToInt32(oDsRead.Tables[0].Rows[0]["STATUS"].ToString().Trim()) == 0 && btnSave.Enabled == true)
                        {
                            bEditable = true;
                        }
                    }
                }

                // Exactly one item must be selected; otherwise a message asks for one.
                if (afWorkFlow.SelectedItems.Count == 1)
                {
                    // Items loaded from XML are the serializer's MyLink and MyNode classes, so
                    // type names are compared for both the base class and the loaded class.
                    if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Link") ||
                        afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyLink"))
                    {
                        // The primary key is set only for Rows.Find and cleared again afterwards,
                        // the same pattern every row-lookup handler here uses.
                        oDsLinks.Tables[0].PrimaryKey = new DataColumn[] { oDsLinks.Tables[0].Columns["WF_ID"], oDsLinks.Tables[0].Columns["LINK_ID"] };

                        iWFID = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        iLinkID = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());
                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                        dr = null;
                        dr = oDsLinks.Tables[0].Rows.Find(pk);
                        oLink = (Link)afWorkFlow.SelectedItems[0];

                        // iConditional is 1 for any link leaving a conditional (rounded) stage
                        // once that stage has two or more outgoing links.
                        if (oLink.Org.Shape.Style == ShapeStyle.RoundedRectangle 
                            && oLink.Org.OutLinks.Count > 1)
                        {
                            iConditional = 1;
                        }

                        X = oLink.Org.Text;
                        Y = oLink.Dst.Text;
                        ShowLinkProperties(iWFID, iLinkID, ref oDsLinks, bEditable, X, Y, iConditional);
                        // The row is looked up again because the dialog may have replaced oDsLinks
                        // with its copy.
                        dr = oDsLinks.Tables[0].Rows.Find(pk);


                        oLink.Text = dr["LINK_TEXT"].ToString().Trim();

                        oDsLinks.Tables[0].PrimaryKey = null;
                    }
                    if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Node") || 
                        afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyNode"))
                    {
                        // DB schema - should use WF_ID and STAGE_ID as PC for WF_LINK_MST
                        oDsStages.Tables [0].PrimaryKey = new DataColumn[] {oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]};

                        iWFID = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
						iLinkID = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());
                        // iLinkID here carries the stage id taken from the node's Url.
                        ShowStageProperties(iWFID, iLinkID, ref oDsStages, bEditable);

                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());
                        dr = null;
                        oNode = (Node)afWorkFlow.SelectedItems[0];

                        dr = oDsStages.Tables[0].Rows.Find(pk);
                        oNode.Text = dr["STAGE_NAME"].ToString().Trim();
                        // IS_COND 1 makes the node a rounded rectangle and checks Conditional, and
                        // 0 makes it a plain rectangle. Any other value leaves the shape and
                        // options unchanged.
                        switch (Convert.ToInt32(dr["IS_COND"].ToString().Trim()))
                        {
                            case 0:
                                oNode.Shape.Style = ShapeStyle.Rectangle;
                                optNonCond.Checked = true;
                                break;
                            case 1:
                                oNode.Shape.Style = ShapeStyle.RoundedRectangle;
                                optCond.Checked = true;
                                break;
                        }
                        oDsStages.Tables[0].PrimaryKey = null;
                    }
                }
                else
                {
                    ShowMessage(oTools.GetMessage("Select one stage or link", 2206037, true));
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            oTools.Msg();       //--- Clear Status String
        }

        /// <summary>
        /// Runs after a link is drawn. In edit mode it gives the link the next object id and adds
        /// an insert row (ROW_STATUS A) joining the two stages by their Url ids. When Show
        /// Properties is checked, the link dialog opens at once.
        /// </summary>
        private void afWorkFlow_AfterAddLink(object sender, Lassalle.Flow.AfterAddLinkEventArgs e)
        {
            // Outside edit mode the link gets no id and no row.
            if (btnSave.Enabled == false)
            {
                return;
            }

            // The id is set before the row is built, so the row's LINK_ID and the link's Url carry
            // the same number.
            e.Link.Url = miNextObjId.ToString().Trim();
            miNextObjId++;

            try
            {
                if (oDsLinks != null)
                {
                    if (oDsStages.Tables.Count > 0)
                    {
                        //		Save LINK information to the updatable dataset	(oDs Global)
                        DataRow oDr = oDsLinks.Tables[0].NewRow();
                        // WF_ID comes from the canvas Tag, "0" for an unsaved workflow. The stage
                        // ids come from the end nodes' Url values.
                        oDr["WF_ID"] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        oDr["SOURCE_STAGE_ID"] = Convert.ToInt32(e.Link.Org.Url.ToString().Trim());
                        oDr["LINK_ID"] = Convert.ToInt32(e.Link.Url.ToString().Trim());
                        oDr["DESTINATION_STAGE_ID"] = Convert.ToInt32(e.Link.Dst.Url.ToString().Trim());
                        // Links leaving a conditional stage are labelled by order: the first one
                        // drawn is YES with type 0, and each later one is NO with type 1. Drawing
                        // three links from the same conditional stage gives YES, NO, NO.
                        if (e.Link.Org.Shape.Style == ShapeStyle.RoundedRectangle && e.Link.Org.OutLinks.Count == 1)
                        {
                            oDr["LINK_TEXT"] = "YES";
                            oDr["LINK_TYPE"] = 0;
                            e.Link.Text = "YES";
                            e.Link.TextColor = afWorkFlow.DefLinkProp.TextColor;
                        }
                        else if (e.Link.Org.Shape.Style == ShapeStyle.RoundedRectangle && e.Link.Org.OutLinks.Count > 1)
                        {
                            oDr["LINK_TEXT"] = "NO";
                            oDr["LINK_TYPE"] = 1;
                            e.Link.Text = "NO";
                            e.Link.TextColor = afWorkFlow.DefLinkProp.TextColor;
                        }
                        else
                        {
                            oDr["LINK_TEXT"] = "";
                            oDr["LINK_TYPE"] = 0;
                        }
                        oDr["LAST_EDITED_BY"] = oTools.LoginName;
                        oDr["LAST_EDITED_ON"] = CurrentDate();
                        oDr["ROW_STATUS"] = "A";

                        oDsLinks.Tables[0].Rows.Add(oDr);
                        // AcceptChanges leaves every row Unchanged, so pending work is tracked by
                        // ROW_STATUS, not by DataRow.RowState.
                        oDsLinks.AcceptChanges();
                        // Selection moves from the source stage to the new link, so btnProp_Click
                        // acts on the link.
                        e.Link.Org.Selected = false;
                        e.Link.Selected = true;
                        if (chkShowProp.Checked)
                        {
                            btnProp_Click(sender, e);
                        }
                    }
                }
            }
            catch (Exception ae)
            {
                ShowMessage(ae.Message);
                try
                {
                    oTools.ErrorLog(ae.ToString(),ae.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Server date parsed with the current culture. If the server call fails or the text does
        /// not parse, local time is returned instead.
        /// </summary>
        public DateTime CurrentDate()
        {
            string rsDate = "";
            string rsError = "";
            int iRetVal = 1;
            try
            {
                iRetVal = oTools.GetDate(ref rsDate, ref rsError);
                if(iRetVal != 1)
                {
                    return System.DateTime.Now;
                }
                return Convert .ToDateTime (rsDate);
            }
            catch
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Runs after a node is drawn, and is called directly by btnNew_ButtonClick. In edit mode
        /// it gives the node the next id, a 60x60 size and a stage row with default settings and
        /// ROW_STATUS A. The shape comes from the Conditional option.
        /// </summary>
        private void afWorkFlow_AfterAddNode(object sender, Lassalle.Flow.AfterAddNodeEventArgs e)
        {
            DataRow dr;		//Lassalle generated row
            System.Drawing.Size oSize = new Size(60, 60);

            if (btnSave.Enabled == false)
            {
                return;
            }
            e.Node.Url = miNextObjId.ToString().Trim();
            e.Node.Size = oSize;
            miNextObjId++;

            try
            {
                if (oDsStages != null)
                {
                    if (oDsStages.Tables.Count > 0)
                    {
                        dr = oDsStages.Tables[0].NewRow();
                        dr["WF_ID"] = (afWorkFlow.Tag.ToString().Trim());
                        // The counter was already advanced, so subtracting 1 gives the id just
                        // written to Url. With miNextObjId at 5, Url becomes "5", the counter 6,
                        // and STAGE_ID 5.
                        dr["STAGE_ID"] = miNextObjId - 1; 
                        //Lassalle generates the Id of the node before AfterAddNode...
                        //So, increment the reference to the Stage ID and use that.
                        if (e.Node.Text != null)
                        {
                            // A pipe is refused in stage names. The node's text is replaced with
                            // the new row's still-empty STAGE_NAME, and the exception is shown by
                            // the catch before the row is added.
                            if (e.Node.Text.Contains("|") || e.Node.Text.Contains("||"))
                            {
                                e.Node.Text = dr["STAGE_NAME"].ToString();
                                throw new Exception(MsgManager.GetMessage("M_17058"));
                            }
                            dr["STAGE_NAME"] = e.Node.Text;
                        }

                        // The Conditional option decides both IS_COND and the shape. Elsewhere the
                        // form recognises a conditional stage by its rounded rectangle.
                        if (optCond.Checked)
                        {
                            dr["IS_COND"] = 1;
                            e.Node.Shape.Style = ShapeStyle.RoundedRectangle;
                        }
                        else
                        {
                            dr["IS_COND"] = 0;
                            e.Node.Shape.Style = ShapeStyle.Rectangle;
                        }

                        // Defaults for a stage drawn by hand: no stage approval, outcome texts OK,
                        // REJECTED and MORE INFO, no allotted time, and mail notification on.
                        dr["APPROVAL_OF_STAGE"] = 0;
                        dr["APPROVAL_OF_PARALLEL_STAGES"] = 0;
                        dr["ACCEPTED"] = "OK";
                        dr["REJECTED"] = "REJECTED";
                        dr["MOREINFO"] = "MORE INFO";
                        dr["TIME_ALLOT"] = 0.0;

                        // Access flags default to 1 and their _MANDATORY counterparts below to 0.
                        dr["USR_ACCESS"] = 1;

                        dr["PERCENT_COMP"] = 0;
                        dr["DEF_MAIL_INTIMATE"] = 1;
                        dr["AUTO_ROUTE"] = 0;

                        dr["ALERT_DAYS_BEFORE_PLAN_FINISH"] = 0;
                        dr["ALERT_DAYS_AFTER_PLAN_FINISH"] = 0;

                        // Items counts nodes and links together, so 1 means this node is the only
                        // item. The first node of a new workflow therefore becomes the start
                        // stage, STAGE_TYPE 1.
                        if (afWorkFlow.Items.Count == 1)
                        {
                            // start node
                            dr["STAGE_TYPE"] = 1;
                        }
                        else
                        {
                            // regular node
                            dr["STAGE_TYPE"] = 0;
                        }

                        dr["LAST_EDITED_BY"] = oTools.LoginName;
                        // Stored as the text from GetDate, while link rows store the DateTime from
                        // CurrentDate.
                        dr["LAST_EDITED_ON"] = GetDate();

                        dr["RECEIPT_STAGE"] = 0;

                        dr["USER_ACCESS_SPECTER"] = 1;
                        dr["USR_ACCESS"] = 1;

                        dr["USER_ACCESS_COMMENT_MARKUP"] = 1;
                        dr["USER_ACCESS_ATTACHMENT"] = 1;
                        dr["USER_ACCESS_SQUADCHECK"] = 1;
                        dr["USER_ACCESS_VIEW_DOC"] = 1;
                        dr["USER_ACCESS_CHECKIN_CHECKOUT"] = 1;
                        dr["USER_ACCESS_LINK"] = 1;
                        dr["USER_ACCESS_REFER"] = 1;
                        dr["USER_ACCESS_CLIENT_COMMENTS"] = 1;
                        dr["USER_ACCESS_REFER_DOCUMENT"] = 1;

                        // so that eWork can access by default.
                        dr["USER_ACCESS_EDIT_TRANSMITTAL_RELEASED"] = 0;
                        dr["USER_ACCESS_EDIT_CP"] = 0;

                        dr["USER_ACCESS_SPECTER_MANDATORY"] = 0;
                        dr["USER_ACCESS_COMMENT_MARKUP_MANDATORY"] = 0;
                        dr["USER_ACCESS_ATTACHMENT_MANDATORY"] = 0;
                        dr["USER_ACCESS_SQUADCHECK_MANDATORY"] = 0;
                        dr["USER_ACCESS_LINK_MANDATORY"] = 0;
                        dr["USER_ACCESS_REFER_MANDATORY"] = 0;
                        dr["USER_ACCESS_CLIENT_COMMENTS_MANDATORY"] = 0;
                        dr["USER_ACCESS_REFER_DOCUMENT_MANDATORY"] = 0;
                        dr["USER_ACCESS_INT_APPR_STATUS_CODE_MANDATORY"] = 0;
                        dr["FILE_UPLOAD_MANDATORY"] = 0;
                        dr["EXTEND_ACCESS_TO_FORWARDED_USERS"] = 0;
						dr["ROW_STATUS"]="A";
                        oDsStages.Tables[0].Rows.Add(dr);
                        oDsStages.AcceptChanges();
                        e.Node.Selected = true;
                        if (chkShowProp.Checked)
                        {
                            btnProp_Click(sender, e);
                        }
                    }
                }
            }
            catch (Exception ae)
            {
                ShowMessage(ae.Message);
                 try
                {
                    oTools.ErrorLog(ae.ToString(),ae.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Runs after in-place label editing. Outside edit mode the edit is cancelled. Otherwise a
        /// stage's new name is trimmed, cut to 32 characters and written to its row. btnProp is
        /// re-enabled on every path, undoing afWorkFlow_BeforeEdit.
        /// </summary>
        private void afWorkFlow_AfterEdit(object sender, Lassalle.Flow.AfterEditEventArgs e)
        {
            Node oNode;
            DataSet oDsRead = new DataSet();
            DataRow dr;
            CancelEventArgs oCancel = new CancelEventArgs(true);
            Object[] pk = new Object[2];
            System.Drawing.Size oSize = new  System.Drawing.Size(60, 60);

            if (btnSave.Enabled == false)
            {
                e.Cancel = oCancel;
                btnProp.Enabled = true;
                return;
            }
            // make sure a node is being changed
            if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Node") ||
                 afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyNode"))
            {
                try
                {
                    // The item being edited is taken to be the first selected one.
                    oNode = (Node)afWorkFlow.SelectedItems[0];
                    oDsStages.Tables[0].PrimaryKey = new DataColumn[] {
                       oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]
                                    };

                    pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                    pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                    dr = null;
                    dr = oDsStages.Tables[0].Rows.Find(pk);
                    // A null label is treated as empty, which gives an empty STAGE_NAME; Save
                    // later refuses empty stage names.
                    if (e.Text == null)
                    {
                        e.Text = "";
                    }
                    // A pipe puts the row's current name back before the exception is shown.
                    if (e.Text.Contains("|") || e.Text.Contains("||"))
                    {
                        e.Text = dr["STAGE_NAME"].ToString();
                        throw new Exception(MsgManager.GetMessage("M_17058"));
                    }
                    e.Text = e.Text.Trim();

                    // Trimming comes before cutting. A 40-character name keeps its first 32
                    // characters, and a short name padded with spaces keeps none of them.
                    e.Text = e.Text.Substring(0, e.Text.Length > 32 ? 32 : e.Text.Length);
                    dr["STAGE_NAME"] = e.Text;
					// Rows still marked A stay inserts; only rows that were already saved become
					// U.
					if(dr["ROW_STATUS"].ToString().Trim() != "A")
					{
						dr["ROW_STATUS"] = "U";
					}
                    oDsStages.Tables[0].PrimaryKey = null;
                }
                catch (Exception ae)
                {
                    ShowMessage(ae.Message);
                    try
                    {
                        oTools.ErrorLog(ae.ToString(),ae.Message,"",this.Name,"Workflow");
                    }
                    catch
                    {

                    }
                }
            }
            btnProp.Enabled = true;
        }

        /// <summary>
        /// F4 opens the properties dialog in any mode, read-only when not editing. In edit mode,
        /// Delete removes the single selected item. For a link that is its row; for a node it is
        /// the node's row together with the rows of every link attached to it.
        /// </summary>
        private void afWorkFlow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Link oLink;
            Node oNode;
            DataSet oDsRead = new DataSet();
            DataRow dr;
            Object[] pk = new Object[2];

            if (e.KeyCode.Equals(Keys.F4))
            {
                btnProp_Click(sender, e);
                return;
            }
            if (btnSave.Enabled == false)
            {
                return;
            }

            if (e.KeyCode.Equals(Keys.Delete))
            {
                if (afWorkFlow.SelectedItems.Count == 1)
                {
                    if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Link") 
                        || afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyLink"))
                    {
                        oLink = (Link)afWorkFlow.SelectedItems[0];
                        oDsLinks.Tables[0].PrimaryKey = new DataColumn[] {oDsLinks.Tables[0].Columns["WF_ID"],
                            oDsLinks.Tables[0].Columns["LINK_ID"]};

                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                        dr = null;
                        dr = oDsLinks.Tables[0].Rows.Find(pk);
						// Rows never saved (A) are dropped outright. Saved rows stay, with
						// ROW_STATUS D, for the next save to act on.
						if(dr["ROW_STATUS"].ToString().Trim() == "A")
						{
							oDsLinks.Tables[0].Rows.Remove(dr);
						}
						else
						{
							dr["ROW_STATUS"] = "D";
						}
                        oDsLinks.Tables[0].PrimaryKey = null;
                        oLink.Remove();
                    }
                    else if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Node") ||
                        afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyNode"))
                    {
                        // Update the DataSet oDsLinks during delete of a Node.
                        oDsLinks.Tables[0].PrimaryKey = new DataColumn[] { 
                            oDsLinks.Tables[0].Columns["WF_ID"], 
                            oDsLinks.Tables[0].Columns["LINK_ID"] };

                        oNode = (Node)afWorkFlow.SelectedItems[0];
                        // Attached link rows are handled before the stage row, so link rows are
                        // dealt with before their stage is removed.
                        foreach (Link oDelLink in oNode.Links)
                        {
                            pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                            pk[1] = Convert.ToInt32(oDelLink.Url.ToString().Trim());

                            dr = null;
                            dr = oDsLinks.Tables[0].Rows.Find(pk);
                            if (dr["ROW_STATUS"].ToString().Trim() == "A")
                            {
                                oDsLinks.Tables[0].Rows.Remove(dr);
                            }
                            else
                            {
                                dr["ROW_STATUS"] = "D";
                            }

                            oDelLink.Remove(); 
                        }

                        oDsLinks.Tables[0].PrimaryKey = null;
                        
                        oDsStages.Tables[0].PrimaryKey = new DataColumn[] {
                           oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]
                                    };

                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                        dr = null;
						dr = oDsStages.Tables[0].Rows.Find(pk);
						if(dr["ROW_STATUS"].ToString().Trim() == "A")
						{
							oDsStages.Tables[0].Rows.Remove(dr);
						}
						else
						{
							dr["ROW_STATUS"] = "D";
						}
                        oDsStages.Tables[0].PrimaryKey = null;
                        oNode.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// One OK box titled with the application name, used for the form's plain messages.
        /// </summary>
        private void ShowMessage(String sMessage)
        {
            MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Refuses interactive link creation outside edit mode. Together with
        /// afWorkFlow_BeforeAddNode, this stops the canvas from gaining items that have no rows.
        /// </summary>
        private void afWorkFlow_BeforeAddLink(object sender, Lassalle.Flow.BeforeAddLinkEventArgs e)
        {
            try
            {
                if (btnSave.Enabled == false)
                {
                    e.Cancel = new CancelEventArgs(true);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"afWorkFlow_BeforeAddLink",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Node counterpart of afWorkFlow_BeforeAddLink.
        /// </summary>
        private void afWorkFlow_BeforeAddNode(object sender, Lassalle.Flow.BeforeAddNodeEventArgs e)
        {
            try
            {
                if (btnSave.Enabled == false)
                {
                    e.Cancel = new CancelEventArgs(true);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"afWorkFlow_BeforeAddNode",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// On closing, pending edits are offered for saving. Yes checks and saves, cancelling the
        /// close on failure, and No drops the lock. An exception also cancels the close. In every
        /// case the grid choice is then written to USER_CACHE for this login.
        /// </summary>
        private void frmWFDesign_FormClosing(object sender, FormClosingEventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";
            int gridStyle = 0;
            string[] sSQL1 = new string[1];
            string[] sRetVal = new string[1];
            string sErrMsg = string.Empty;

            try
            {
                // btnExit_Click has already dealt with unsaved work, so go straight to storing the
                // grid setting.
                if (bExitClicked)
                    goto end;
                if (btnSave.Enabled)
                {
                    if (MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_795"), 2206039, false), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        iRetVal = CheckWFname(ref rsErr);
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                            e.Cancel = true;
                            goto ExitHandler;
                        }
                        iRetVal = this.Save(ref rsErr);
                        if (iRetVal != 1)
                        {
                            e.Cancel = true;

                            if (rsErr != "")
                            {
                                ShowMessage(rsErr);
                            }
                            goto ExitHandler;
                        }
                    }
                    else
                    {
                        iRetVal = this.CancelLock(ref rsErr);
                        if (iRetVal != 1)
                        {
                            ShowMessage(rsErr);
                            // A failed unlock is shown, but the close goes ahead because e.Cancel
                            // is not set.
                            goto ExitHandler;
                        }
                    }
                }
                oDsStages = null;
                oDsLinks = null;
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {

                }
            }
        // Both labels lead here. The grid setting is written on every close attempt, and a failure
        // is logged.
        ExitHandler:
            end:
            if (chkGridStyle.Checked)
                gridStyle = 1;
            else
                gridStyle = 0;

            iRetVal = -1;
            sSQL1[0] = "";
            sRetVal[0] = string.Empty;
            // Updates or inserts the login's row in a single T-SQL IF EXISTS statement. The stored
            // 1 or 0 is what frmWFDesign_Load reads back.
            sSQL1[0] = " IF EXISTS (SELECT * FROM USER_CACHE WHERE LOGIN_NAME LIKE N'" + oTools.CompileSQL(oTools.LoginName) +
                "') BEGIN" +
                       " UPDATE USER_CACHE SET WF_GRID_STYLE = " + gridStyle + "  WHERE LOGIN_NAME LIKE N'" + oTools.CompileSQL(oTools.LoginName) +
                       "' END" +
                       " ELSE BEGIN INSERT INTO USER_CACHE (LOGIN_NAME ,WF_GRID_STYLE)" +
                       " VALUES (N'" + oTools.CompileSQL(oTools.LoginName) + "'," + gridStyle + ") END";
            try
            {
                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL1, ref sRetVal, ref sErrMsg);
                if (iRetVal != 1)
                {
                    oTools.ErrorLog(sErrMsg, sErrMsg, "frmWFDesign_FormClosing", this.Name, "Workflow");
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmWFDesign_FormClosing", this.Name, "Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Applies zoom as a fraction of 100. For example, 125 gives a scale of 1.25 on both axes.
        /// Changing the zoom of a released workflow enables Save unless iNeedtoEnableSave is 0.
        /// </summary>
        private void nudZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                float fRat = (float)(Convert.ToDecimal(nudZoom.Value) / Convert.ToDecimal(100));
                Zoom zm = new Zoom(fRat, fRat);
                // Zoom is applied only when nodes exist. btnSearchWF_Click calls this handler
                // again after loading, so a zoom set before the nodes arrived still takes effect.
                if (afWorkFlow.Nodes.Count > 0)
                {
                    afWorkFlow.Zoom = zm;
                }
                if ( !(btnSave.Enabled) && this.iNeedtoEnableSave ==1
                    && txtStatus.Text.ToString().ToUpper() == MsgManager.GetCaptions("M_555").ToUpper())
                {
                    btnSave.Enabled = true;
                    // Enabling Save just made btnSave_EnabledChanged enable Delete Item. Turning
                    // it off again means a released workflow can only have its zoom saved.
                    btnDeleteItem.Enabled = false;
                    btnProp.Enabled = true;
                }
            }
            catch(Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"nudZoom_ValueChanged",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Nudges the value one step and back, which raises ValueChanged twice and applies the
        /// current zoom again. At the maximum the first step goes down, and at the minimum it goes
        /// up, so the value stays within 25 to 150: at 150 it passes through 149 and returns. Any
        /// failure resets the zoom to 100.
        /// </summary>
        private void nudZoom_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (nudZoom.Value == nudZoom.Maximum)
                {
                    nudZoom.Value -= 1;
                    nudZoom.Value += 1;
                }
                else if (nudZoom.Value == nudZoom.Minimum)
                {
                    nudZoom.Value += 1;
                    nudZoom.Value -= 1;
                }
                else
                {
                    nudZoom.Value += 1;
                    nudZoom.Value -= 1;
                }
            }
            catch
            {
                nudZoom.Value = 100;
            }
        }

        /// <summary>
        /// Turns the selected plain stage into a conditional one in edit mode, setting IS_COND and
        /// marking saved rows U. Outside edit mode, or without a single selected node, only the
        /// option changes. That choice then sets the shape of the next node added.
        /// </summary>
        private void optCond_Click(object sender, EventArgs e)
        {
            Object[] pk = new Object[2];
            try
            {
                if (afWorkFlow.Nodes.Count > 0)
                {
                    if (afWorkFlow.SelectedItems.Count == 1)
                    {
                        if (afWorkFlow.SelectedItems[0] is Node && btnSave.Enabled == true)
                        {
                            DataRow dr;
                            Node n = (Node)afWorkFlow.SelectedItems[0];
                            if (n.Shape.Style == ShapeStyle.Rectangle)
                            {
                                oDsStages.Tables[0].PrimaryKey = new DataColumn[] {
                                oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]
                                    };

                                pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                                pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                                dr = oDsStages.Tables[0].Rows.Find(pk);
                                if (dr != null)
                                {
                                    dr["IS_COND"] = 1;
									if(dr["ROW_STATUS"].ToString().Trim() != "A")
									{
										dr["ROW_STATUS"] = "U";
									}
                                    n.Shape.Style = ShapeStyle.RoundedRectangle;
                                }
                                oDsStages.Tables[0].PrimaryKey = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Reverse of optCond_Click: a selected conditional stage becomes a plain one, with IS_COND
        /// 0.
        /// </summary>
        private void optNonCond_Click(object sender, EventArgs e)
        {
            Object[] pk = new Object[2];
            try
            {
                if (afWorkFlow.Nodes.Count > 0)
                {
                    if (afWorkFlow.SelectedItems.Count == 1)
                    {
                        if (afWorkFlow.SelectedItems[0] is Node && btnSave.Enabled == true)
                        {
                            DataRow dr;
                            Node n = (Node)afWorkFlow.SelectedItems[0];
                            if (n.Shape.Style == ShapeStyle.RoundedRectangle)
                            {
                                oDsStages.Tables[0].PrimaryKey = new DataColumn[] {
                                oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]
                                    };

                                pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                                pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                                dr = oDsStages.Tables[0].Rows.Find(pk);
                                if (dr != null)
                                {
                                    dr["IS_COND"] = 0;
									if(dr["ROW_STATUS"].ToString().Trim() != "A")
									{
										dr["ROW_STATUS"] = "U";
									}
                                    n.Shape.Style = ShapeStyle.Rectangle;
                                }
                                oDsStages.Tables[0].PrimaryKey = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Shows the selected node's kind in the option buttons. Setting Checked in code does not
        /// raise their Click handlers, so selecting a node does not change its row.
        /// </summary>
        private void afWorkFlow_Click(object sender, EventArgs e)
        {
            try
            {
                if (afWorkFlow.Nodes.Count > 0)
                {
                    if (afWorkFlow.SelectedItems.Count == 1)
                    {
                        if (afWorkFlow.SelectedItems[0] is Node)
                        {
                            Node n = (Node)afWorkFlow.SelectedItems[0];
                            if (n.Shape.Style == ShapeStyle.RoundedRectangle)
                            {
                                optCond.Checked = true;
                            }
                            else
                            {
                                optNonCond.Checked = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"afWorkFlow_Click",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Creates a new workflow from an existing one. After a full-rights check it runs the
        /// normal search, then turns what was loaded into an unsaved copy: id 0, an empty name, and
        /// every stage and link row marked A. It then enters edit mode. Rows previously flagged D
        /// become A as well.
        /// </summary>
        private void btnFrom_Click(object sender, EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";

            try
            {
                #region Security check

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1,
                   oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL, ref rsErr);
                if (Convert.ToInt32(bRetVal) != 1)
                {
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    goto ExitHandler;
                }

                #endregion

                // Loading and the toolbar states for the loaded status all come from the search
                // path; the settings below override them for the copy.
                btnSearchWF_Click(sender, e);

                if (txtWFname.Tag != null && txtWFname.Tag.ToString().Trim() != "")
                {
                    txtWFname.Tag = "0";
                    txtWFname.Text = "";
                    txtStatus.Text = "Work-In-Progress";
                    afWorkFlow.Tag = "0";

                    btnEdit.Enabled = false;
                    // No lock is taken, since the copy has no stored row yet.
                    btnSave.Enabled = true;
                    sEDITMODE = sSAVE;
                    btnSearchWF.Enabled = false;
                    btnNew.Enabled = false;
                    btnObsolete.Enabled = false;
                    btnRelease.Enabled = false;

                    if (oDsLinks != null)
                    {
                        if (oDsLinks.Tables.Count > 0)
                        {
                            foreach (DataRow dr in oDsLinks.Tables[0].Rows)
                            {
                                dr["WF_ID"] = 0;
                                dr["ROW_STATUS"] = "A";
                            }
                        }
                    }
                    if (oDsStages != null)
                    {
                        if (oDsStages.Tables.Count > 0)
                        {
                            foreach (DataRow dr in oDsStages.Tables[0].Rows)
                            {
                                dr["WF_ID"] = 0;
                                dr["ROW_STATUS"] = "A";
                            }
                        }
                    }
                    SetWFReadWrite(true);
                    optCond.Enabled = true;
                    optNonCond.Enabled = true;
                    txtWFname.ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }

        ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// After a WRITE rights check, forces edit-entry mode and reuses btnSave_ButtonClick, which
        /// reloads the workflow, takes the lock and enables editing. A workflow showing the
        /// released caption takes the zoom-only branch instead.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            int iRetVal = 1;
            string rsErr = "";

            try
            {

                WSecurity.CSecurity oSecurity = new WSecurity.CSecurity(ref oTools);

                bool bRetVal = false;
                bRetVal = oSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1,
                   oTools.LoginName, WSecurity.CSecurity.SecurityAccess.WRITE, ref rsErr);

                if (Convert.ToInt32(bRetVal) != 1)
                {
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    goto ExitHandler;
                }

                sEDITMODE = sEDIT;
                btnSave_ButtonClick(sender,e);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }

                goto ExitHandler;
            }

            ExitHandler:
            oTools.Msg();   //--- Clear Status String
        }

        /// <summary>
        /// Switches all drawing, moving, sizing, scrolling and label-editing abilities of the
        /// canvas together. The canvas Enabled state and the toolbar are set by the callers.
        /// </summary>
        private void SetWFReadWrite(bool bRW)
        {
            afWorkFlow.CanDragScroll = bRW;
            afWorkFlow.CanDrawLink = bRW;
            afWorkFlow.CanDrawNode = bRW;
            afWorkFlow.CanLabelEdit = bRW;
            afWorkFlow.CanMoveNode = bRW;
            afWorkFlow.CanMultiLink = bRW;
            afWorkFlow.CanSizeNode = bRW;
            afWorkFlow.CanStretchLink = bRW;
        }

        /// <summary>
        /// Toolbar version of the Delete key in afWorkFlow_KeyDown, with the same row rules. It
        /// also shows a message when not exactly one item is selected.
        /// </summary>
        private void btnDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                Link oLink;
                Node oNode;
                DataSet oDsRead = new DataSet();
                DataRow dr;
                Object[] pk = new Object[2];

                if (btnSave.Enabled == false)
                {
                    return;
                }

                if (afWorkFlow.SelectedItems.Count == 1)
                {
                    if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Link") ||
                        afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyLink"))
                    {
                        oLink = (Link)afWorkFlow.SelectedItems[0];
                        oDsLinks.Tables[0].PrimaryKey = new DataColumn[] {oDsLinks.Tables[0].Columns["WF_ID"],
                               oDsLinks.Tables[0].Columns["LINK_ID"]};

                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                        dr = null;
                        dr = oDsLinks.Tables[0].Rows.Find(pk);
						if(dr["ROW_STATUS"].ToString().Trim() == "A")
						{
							oDsLinks.Tables[0].Rows.Remove(dr);
						}
						else
						{
							dr["ROW_STATUS"] = "D";
						}
                        oDsLinks.Tables[0].PrimaryKey = null;
                        oLink.Remove();
                    }
                    else if (afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.Flow.Node") ||
                        afWorkFlow.SelectedItems[0].GetType().ToString().Equals("Lassalle.XMLFlow.Serial+MyNode"))
                    {
                        // Update the DataSet oDsLinks during delete of a Node.
                        oDsLinks.Tables[0].PrimaryKey = new DataColumn[] { 
                            oDsLinks.Tables[0].Columns["WF_ID"], 
                            oDsLinks.Tables[0].Columns["LINK_ID"] };

                        oNode = (Node)afWorkFlow.SelectedItems[0];
                        // Same order as the key handler: the attached link rows first, then the
                        // stage row.
                        foreach (Link oDelLink in oNode.Links)
                        {
                            pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                            pk[1] = Convert.ToInt32(oDelLink.Url.ToString().Trim());

                            dr = null;
                            dr = oDsLinks.Tables[0].Rows.Find(pk);
                            if (dr["ROW_STATUS"].ToString().Trim() == "A")
                            {
                                oDsLinks.Tables[0].Rows.Remove(dr);       
                            }
                            else
                            {
                                dr["ROW_STATUS"] = "D";
                            }

                            oDelLink.Remove();
                        }

                        oDsLinks.Tables[0].PrimaryKey = null;

                        oDsStages.Tables[0].PrimaryKey = new DataColumn[] {
                           oDsStages.Tables[0].Columns["WF_ID"], oDsStages.Tables[0].Columns["STAGE_ID"]
                                    };

                        pk[0] = Convert.ToInt32(afWorkFlow.Tag.ToString().Trim());
                        pk[1] = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString().Trim());

                        dr = null;
						dr = oDsStages.Tables[0].Rows.Find(pk);
						if(dr["ROW_STATUS"].ToString().Trim() == "A")
						{
							oDsStages.Tables[0].Rows.Remove(dr);
						}
						else
						{
							dr["ROW_STATUS"] = "D";
						}
                        oDsStages.Tables[0].PrimaryKey = null;
                        oNode.Remove();
                    }
                }
                else
                {
                    ShowMessage(oTools.GetMessage("Select a Stage or Link and try once again", 2206040, true));
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"btnDeleteItem_Click",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }

		/// <summary>
		/// Keeps Delete Item in step with Save whenever Save's enabled state changes. When Save
		/// turns off, Obsolete is offered only if the status text upper-cases to RELEASED.
		/// </summary>
		private void btnSave_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				btnDeleteItem.Enabled = btnSave.Enabled ;
                if (!btnSave.Enabled)
                {
                    if (txtStatus.Text.ToString().ToUpper() == sRELEASED)
                    {
                        btnObsolete.Enabled = true;
                    }
                    else
                    {
                        btnObsolete.Enabled = false;
                    }
                }
			}
			catch (Exception ex)
			{
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnSave_EnabledChanged", this.Name, "Workflow");
                }
                catch
                {

                }
			}
		}

        /// <summary>
        /// Disables Properties while a label is being edited; afWorkFlow_AfterEdit turns it back
        /// on.
        /// </summary>
        private void afWorkFlow_BeforeEdit(object sender, Lassalle.Flow.BeforeEditEventArgs e)
        {
            try
            {
                btnProp.Enabled = false;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "afWorkFlow_BeforeEdit", this.Name, "Workflow");
                }
                catch
                {

                }
            }
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Loads every stage template in TMPLT_ID order and adds one nav item per template: in
        /// Custom when TMPLT_TYPE is 1, in Defaults otherwise. Each item's Tag holds the template
        /// id as text for nvbStageTmpl_LinkClicked. A failed query adds no items and shows no
        /// message.
        /// </summary>
        private void FillCustomStages(ref string rsErr)
        {
            DevExpress.XtraNavBar.NavBarItem nvItem;
            string[] sSQL = new string[1];
            int iRetVal = 1;
            string sErr = "";
            try
            {
                sSQL[0] = "*,select TMPLT_ID, TMPLT_TYPE, STAGE_NAME, " +
                        "CASE WHEN IS_COND=0 THEN 'Non-Conditional' ELSE 'Conditional' END AS STAGE_STYLE, " +
                        "APPROVAL_OF_STAGE, APPROVAL_OF_PARALLEL_STAGES " +
                        ", ACCEPTED , REJECTED , MOREINFO, TIME_ALLOT , USR_ACCESS" +
                        ", ISNULL(USER_ACCESS_MARKUP,0)AS USER_ACCESS_MARKUP, PERCENT_COMP" +
                        ", DEF_MAIL_INTIMATE" +
                        ", CASE WHEN STAGE_TYPE=0 THEN 'Start'" +
                        "       WHEN STAGE_TYPE=1 THEN 'Ordinary'" +
                        "      WHEN STAGE_TYPE=2 THEN 'Client Comment'" +
                        "      WHEN STAGE_TYPE=3 THEN 'Final Release'" +
                        "      WHEN STAGE_TYPE=4 THEN 'Transmittal' END AS STAGE_TYPE" +
                        ", IS_COND AS STAGE_STYLE_IND,STAGE_TYPE AS STAGE_TYPE_IND" +
                        " from WF_STAGE_TMPLT_MSTR ORDER BY TMPLT_ID ";
                // oDsStageTempl is a field, so AddNode later reads these same rows.
                iRetVal = oTools.GetData (oTools.Native, sSQL, ref oDsStageTempl, ref sErr);
                if(iRetVal == 1 )
                {
                    if (oDsStageTempl.Tables[0].Rows.Count > 0)
                    {
                        // The key on TMPLT_ID lets AddNode find a template with Rows.Find(id).
                        oDsStageTempl.Tables[0].PrimaryKey = new DataColumn[] { oDsStageTempl.Tables[0].Columns["TMPLT_ID"] };

                        foreach (DataRow dr in oDsStageTempl.Tables[0].Rows)
                        {
                            if (Convert.ToInt32(dr["TMPLT_TYPE"].ToString().Trim()) == 1)
                            {
                                nvItem = nvbStageTmpl.Items.Add();
                                nvItem.Caption = dr["STAGE_NAME"].ToString().Trim();
                                nvItem.Tag = dr["TMPLT_ID"].ToString().Trim();
                                nbgCustom.ItemLinks.Add(nvItem);
                            }
                            else 
                            {
                                nvItem = nvbStageTmpl.Items.Add();
                                nvItem.Caption = dr["STAGE_NAME"].ToString().Trim();
                                nvItem.Tag = dr["TMPLT_ID"].ToString().Trim();
                                nbgDefaults.ItemLinks.Add(nvItem);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Adds a stage from a template. It asks for a name (pre-filled from the template), places
        /// the node, gives it the next id, and builds a stage row from template values and fixed
        /// defaults. An empty name cancels. If a later step fails after the node is on the canvas,
        /// the node is removed and the exception rethrown to nvbStageTmpl_LinkClicked; the id
        /// counter is not wound back.
        /// </summary>
        private void AddNode(int iTmpltId)
        {
            System.Data.DataRow oDr;
            Node oNode = null;
            bool bNodeAdded = false;
            try
            {
                // An unknown template id gives null here, and using it below throws before any
                // node is placed.
                DataRow drStageTemp = oDsStageTempl.Tables[0].Rows.Find(iTmpltId);
                if (afWorkFlow.SelectedItem != null)
                    afWorkFlow.SelectedItem.Selected = false;

                // Placed near the top-left corner; the size becomes 60x60 below, like nodes drawn
                // by hand.
                oNode = new Node(10.0f, 10.0f, 100.0f, 100.0f);

                    //		Prompt for valid node name
                frmSetStageName oSetStageName = new frmSetStageName(ref oTools, drStageTemp["STAGE_NAME"].ToString().Trim());

                oSetStageName.ShowDialog();
                // The dialog's sStageName is read after ShowDialog returns; blank means no name
                // was given.
                if (oSetStageName.sStageName.Trim() != string.Empty)
                {
                    oNode.Text = oSetStageName.sStageName.Trim(); 
                    oSetStageName.Close();
                    oNode.FillColor = this.afWorkFlow.DefNodeProp.FillColor;
                    oNode.TextColor = this.afWorkFlow.DefNodeProp.TextColor;
                    oNode.DrawWidth = this.afWorkFlow.DefNodeProp.DrawWidth;
                    this.afWorkFlow.Nodes.Add(oNode);
                    bNodeAdded = true;
                }
                else if (oSetStageName.sStageName.Trim() == string.Empty)
                {
                    oSetStageName.Close();
                    return;
                }
                System.Drawing.Size oSize = new Size(60, 60);
                // Same id scheme as afWorkFlow_AfterAddNode: Url and STAGE_ID share the value
                // taken from miNextObjId.
                oNode.Url = miNextObjId.ToString().Trim();
                oNode.Size = oSize;
                miNextObjId++;

                oDr = oDsStages.Tables[0].NewRow();
                // WF_ID is the canvas Tag text, "0" for an unsaved workflow.
                oDr["WF_ID"] = this.afWorkFlow.Tag.ToString().Trim();
                oDr["STAGE_ID"] = miNextObjId - 1;			
                oDr["STAGE_NAME"] = oNode.Text;
                // Custom templates carry their own style; default templates follow the Conditional
                // option.
                if (Convert.ToInt32(drStageTemp["TMPLT_TYPE"].ToString().Trim()) == 1) //Created Template
                {
                    oDr["IS_COND"] = Convert.ToInt32(drStageTemp["STAGE_STYLE_IND"].ToString().Trim());
                    if (Convert.ToInt32(drStageTemp["STAGE_STYLE_IND"].ToString().Trim()) == 0)
                        oNode.Shape.Style = ShapeStyle.Rectangle;
                    else
                        oNode.Shape.Style = ShapeStyle.RoundedRectangle;
                }
                else
                {
                    if(this.optCond.Checked)
                    {
                        oNode.Shape.Style = ShapeStyle.RoundedRectangle ;
                        oDr["IS_COND"] = 1;
                    }
                    else
                    {
                        oNode.Shape.Style = ShapeStyle.Rectangle ;
                        oDr["IS_COND"] = 0;
                    }
                }
                oDr["APPROVAL_OF_STAGE"] = System.Convert.ToInt32(drStageTemp["APPROVAL_OF_STAGE"].ToString().Trim());
                oDr["APPROVAL_OF_PARALLEL_STAGES"] = System.Convert.ToInt32(drStageTemp["APPROVAL_OF_PARALLEL_STAGES"].ToString().Trim());
                // Empty outcome texts fall back to OK, REJECTED and MORE INFO, the values
                // afWorkFlow_AfterAddNode uses.
                if (drStageTemp["ACCEPTED"].ToString().Trim() == string.Empty)
                    oDr["ACCEPTED"] = "OK";
                else
                    oDr["ACCEPTED"] = drStageTemp["ACCEPTED"].ToString().Trim();
                if (drStageTemp["REJECTED"].ToString().Trim() == string.Empty)
                    oDr["REJECTED"] = "REJECTED";
                else
                    oDr["REJECTED"] = drStageTemp["REJECTED"].ToString().Trim();
                if (drStageTemp["MOREINFO"].ToString().Trim() == string.Empty)
                    oDr["MOREINFO"] = "MORE INFO";
                else
                    oDr["MOREINFO"] = drStageTemp["MOREINFO"].ToString().Trim();
                oDr["TIME_ALLOT"] = System.Convert.ToDecimal(drStageTemp["TIME_ALLOT"].ToString().Trim());
                // Convert.ToInt32 on a decimal rounds half to even, so a stored 12.5 becomes 12
                // and 13.5 becomes 14.
                oDr["PERCENT_COMP"] = System.Convert.ToInt32(System.Convert.ToDecimal(drStageTemp["PERCENT_COMP"].ToString().Trim()));
                oDr["DEF_MAIL_INTIMATE"] = System.Convert.ToInt32(drStageTemp["DEF_MAIL_INTIMATE"].ToString().Trim());
                oDr["AUTO_ROUTE"] = 0;
                oDr["ALERT_DAYS_BEFORE_PLAN_FINISH"] = 0;
                oDr["ALERT_DAYS_AFTER_PLAN_FINISH"] = 0;
                // Template types use the numbering in FillCustomStages' query (0 Start, 1
                // Ordinary, 2 Client Comment, 3 Final Release, 4 Transmittal) and are translated
                // to stage numbering. Start becomes 1, matching the start stage in
                // afWorkFlow_AfterAddNode. Ordinary becomes 0, Client Comment 3, Final Release 4
                // with TRANSMITTAL_NEEDED 2, and Transmittal 2. Any other value leaves STAGE_TYPE
                // unset.
                switch(Convert.ToInt32(drStageTemp["STAGE_TYPE_IND"].ToString().Trim()))
                {
                    case 0:
                        oDr["STAGE_TYPE"] = 1;
                        break;
                    case 1:
                        oDr["STAGE_TYPE"] = 0;
                        break;
                    case 2://client
                        oDr["STAGE_TYPE"] = 3;
                        break;
                    case 3:
                        oDr["STAGE_TYPE"] = 4;
                        oDr["TRANSMITTAL_NEEDED"] = 2;//Must Not Create
                        break;
                    case 4:
                        oDr["STAGE_TYPE"] = 2;
                        break;
                }               
                oDr["LAST_EDITED_BY"] = oTools.LoginName;
                oDr["LAST_EDITED_ON"] = GetDate();
                oDr["RECEIPT_STAGE"] = 0;
                // Access flags take the same fixed defaults as afWorkFlow_AfterAddNode, not values
                // from the template.
                oDr["USER_ACCESS_SPECTER"] = 1;

                oDr["USR_ACCESS"] = 1;
                             
                oDr["USER_ACCESS_COMMENT_MARKUP"] = 1;
                oDr["USER_ACCESS_ATTACHMENT"] = 1;
                oDr["USER_ACCESS_SQUADCHECK"] = 1;
                oDr["USER_ACCESS_VIEW_DOC"] = 1;
                oDr["USER_ACCESS_CHECKIN_CHECKOUT"] = 1;
                oDr["USER_ACCESS_LINK"] = 1;
                oDr["USER_ACCESS_REFER"] = 1;
                oDr["USER_ACCESS_CLIENT_COMMENTS"] = 1;
                oDr["USER_ACCESS_REFER_DOCUMENT"] = 1;

                // so that eWork can access by default.
                oDr["USER_ACCESS_EDIT_TRANSMITTAL_RELEASED"] = 0;
                oDr["USER_ACCESS_EDIT_CP"] = 0;

                oDr["USER_ACCESS_SPECTER_MANDATORY"] = 0;
                oDr["USER_ACCESS_COMMENT_MARKUP_MANDATORY"] = 0;
                oDr["USER_ACCESS_ATTACHMENT_MANDATORY"] = 0;
                oDr["USER_ACCESS_SQUADCHECK_MANDATORY"] = 0;
                oDr["USER_ACCESS_LINK_MANDATORY"] = 0;
                oDr["USER_ACCESS_REFER_MANDATORY"] = 0;
                oDr["USER_ACCESS_CLIENT_COMMENTS_MANDATORY"] = 0;
                oDr["USER_ACCESS_REFER_DOCUMENT_MANDATORY"] = 0;
                oDr["USER_ACCESS_INT_APPR_STATUS_CODE_MANDATORY"] = 0;
                oDr["FILE_UPLOAD_MANDATORY"] = 0;
                oDr["EXTEND_ACCESS_TO_FORWARDED_USERS"] = 0;
                oDr["ROW_STATUS"] = "A";
                oDsStages.Tables[0].Rows.Add(oDr);
                // AcceptChanges again leaves ROW_STATUS A as the only mark of the insert.
                oDsStages.AcceptChanges();
               oNode.Selected = true;
               
            }
            catch
            {
                if (bNodeAdded)
                {
                    oNode.Remove();
                }
                throw;
            }

        }

        /// <summary>
        /// The nav bar is enabled only in edit mode, so AddNode itself does not test btnSave. The
        /// item's Tag is the template id set by FillCustomStages.
        /// </summary>
        private void nvbStageTmpl_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            try
            {
                AddNode(Convert.ToInt32(e.Link.Item.Tag.ToString()));
            }
            catch(Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(),ex.Message,"",this.Name,"Workflow");
                }
                catch
                {

                }
            }
        }


        private void tsbHelp_Click(object sender, EventArgs e)
        {
            oTools.ShowHelp_Event();
        }

        /// <summary>
        /// Opens the team organiser for a saved workflow after a full-rights check, passing its id,
        /// name and current zoom.
        /// </summary>
        private void tsbCreateTeam_Click(object sender, EventArgs e)
        {
            int workflowId = -1;
            int iRetVal = 1;
            string rsErr = "";
            int zoom = 0;

            #region Security check

            try
            {
                WSecurity.CSecurity security = new WSecurity.CSecurity(ref oTools);
                bool bRetVal = false;

                bRetVal = security.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1
                    , oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ALL,
                    ref rsErr);

                if (Convert.ToInt32(bRetVal) != 1)
                {
                    iRetVal = -1;
                    MessageBox.Show(rsErr, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    goto ExitHandler;
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {

                }
                goto ExitHandler;
            }

            #endregion

            if (afWorkFlow.Tag == null || afWorkFlow.Tag.ToString().Trim() == "")
            {
                ShowMessage(oTools.GetMessage("Select workflow", 2206021, true));
            }
            else if (tsbCreateTeam.Enabled)
            {
                // TryParse gives 0 for a Tag that is not a number. That fails the id test below,
                // so nothing opens.
                Int32.TryParse(afWorkFlow.Tag.ToString(), out workflowId);
                zoom = (int) nudZoom.Value;
                if (workflowId > 0 && txtWFname.Text.Trim().Length > 0)
                {
                    frmWFOrganiser organiser = new frmWFOrganiser(ref oTools, workflowId, txtWFname.Text.Trim(), zoom);
                    organiser.ShowDialog();
                }
            }

            ExitHandler:;
        }

        /// <summary>
        /// Shows or hides the canvas grid at once; the choice is saved for this login when the form
        /// closes.
        /// </summary>
        private void chkGridStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGridStyle.Checked)
            {
                afWorkFlow.Grid.Draw = true;
                afWorkFlow.Refresh();
            }
            else
            {
                afWorkFlow.Grid.Draw = false;
                afWorkFlow.Refresh();
            }
        }
    }
}
