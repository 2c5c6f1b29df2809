namespace Workflow
{
    partial class frmMultipleFlushWorkflow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultipleFlushWorkflow));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.TaskName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RevisionNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TaskGenealogy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.WorkflowTeam = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cERROR = new DevExpress.XtraGrid.Columns.GridColumn();
            this.STATUS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ricboIcon2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imlTasks = new System.Windows.Forms.ImageList();
            this.DocumentNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DocumentGenealogy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Document_Task = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ricboIcon3 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.Check_Box_Task = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CheckEditTask_rpn = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.TaskCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdWfDetails = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CheckEdit_rpn = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcIcon = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ricboIcon = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imlFileIcons = new System.Windows.Forms.ImageList();
            this.gcIcon1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ricboIcon1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.Document_Number = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Document_Description = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Revision_Number = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Lifecycle_Status = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Document_genealogy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Workflow_Team = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Error = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Task_Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Task_Code = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ScheduledStartDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlFlushWorkflow = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.lblFlushWorkflow = new System.Windows.Forms.Label();
            this.chkMessage = new System.Windows.Forms.CheckBox();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.lblFlush_Workflow = new System.Windows.Forms.Label();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnHideDetails = new System.Windows.Forms.Button();
            this.btnFlushSelected = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlbtnControls = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEditTask_rpn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdWfDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit_rpn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            this.pnlFlushWorkflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel2.SuspendLayout();
            this.pnlbtnControls.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridView3
            // 
            this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.TaskName,
            this.RevisionNumber,
            this.TaskGenealogy,
            this.WorkflowTeam,
            this.cERROR,
            this.STATUS,
            this.DocumentNumber,
            this.DocumentGenealogy,
            this.Document_Task,
            this.Check_Box_Task,
            this.TaskCode});
            this.gridView3.GridControl = this.grdWfDetails;
            this.gridView3.Name = "gridView3";
            this.gridView3.OptionsView.ColumnAutoWidth = false;
            this.gridView3.ColumnChanged += new System.EventHandler(this.gridView3_ColumnChanged);
            this.gridView3.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridView3_FocusedColumnChanged);
            // 
            // TaskName
            // 
            resources.ApplyResources(this.TaskName, "TaskName");
            this.TaskName.FieldName = "TASK_NAME";
            this.TaskName.MinWidth = 100;
            this.TaskName.Name = "TaskName";
            this.TaskName.OptionsColumn.AllowEdit = false;
            this.TaskName.OptionsColumn.AllowMove = false;
            // 
            // RevisionNumber
            // 
            resources.ApplyResources(this.RevisionNumber, "RevisionNumber");
            this.RevisionNumber.FieldName = "TASK_REVNO";
            this.RevisionNumber.MinWidth = 100;
            this.RevisionNumber.Name = "RevisionNumber";
            this.RevisionNumber.OptionsColumn.AllowEdit = false;
            // 
            // TaskGenealogy
            // 
            resources.ApplyResources(this.TaskGenealogy, "TaskGenealogy");
            this.TaskGenealogy.FieldName = "GENEALOGY_STRING";
            this.TaskGenealogy.MinWidth = 100;
            this.TaskGenealogy.Name = "TaskGenealogy";
            this.TaskGenealogy.OptionsColumn.AllowEdit = false;
            // 
            // WorkflowTeam
            // 
            resources.ApplyResources(this.WorkflowTeam, "WorkflowTeam");
            this.WorkflowTeam.FieldName = "WF_TEAM_NAME";
            this.WorkflowTeam.MinWidth = 100;
            this.WorkflowTeam.Name = "WorkflowTeam";
            this.WorkflowTeam.OptionsColumn.AllowEdit = false;
            // 
            // cERROR
            // 
            resources.ApplyResources(this.cERROR, "cERROR");
            this.cERROR.FieldName = "ERROR";
            this.cERROR.MinWidth = 100;
            this.cERROR.Name = "cERROR";
            this.cERROR.OptionsColumn.AllowEdit = false;
            // 
            // STATUS
            // 
            resources.ApplyResources(this.STATUS, "STATUS");
            this.STATUS.ColumnEdit = this.ricboIcon2;
            this.STATUS.FieldName = "STATUS";
            this.STATUS.MinWidth = 50;
            this.STATUS.Name = "STATUS";
            this.STATUS.OptionsColumn.AllowEdit = false;
            // 
            // ricboIcon2
            // 
            resources.ApplyResources(this.ricboIcon2, "ricboIcon2");
            this.ricboIcon2.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon2.Items"), resources.GetObject("ricboIcon2.Items1"), ((int)(resources.GetObject("ricboIcon2.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon2.Items3"), resources.GetObject("ricboIcon2.Items4"), ((int)(resources.GetObject("ricboIcon2.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon2.Items6"), resources.GetObject("ricboIcon2.Items7"), ((int)(resources.GetObject("ricboIcon2.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon2.Items9"), resources.GetObject("ricboIcon2.Items10"), ((int)(resources.GetObject("ricboIcon2.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon2.Items12"), resources.GetObject("ricboIcon2.Items13"), ((int)(resources.GetObject("ricboIcon2.Items14"))))});
            this.ricboIcon2.Name = "ricboIcon2";
            this.ricboIcon2.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.ricboIcon2.SmallImages = this.imlTasks;
            // 
            // imlTasks
            // 
            this.imlTasks.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlTasks.ImageStream")));
            this.imlTasks.TransparentColor = System.Drawing.Color.Transparent;
            this.imlTasks.Images.SetKeyName(0, "");
            this.imlTasks.Images.SetKeyName(1, "");
            this.imlTasks.Images.SetKeyName(2, "");
            this.imlTasks.Images.SetKeyName(3, "");
            this.imlTasks.Images.SetKeyName(4, "");
            this.imlTasks.Images.SetKeyName(5, "");
            this.imlTasks.Images.SetKeyName(6, "warning.ico");
            this.imlTasks.Images.SetKeyName(7, "milestone3.ico");
            this.imlTasks.Images.SetKeyName(8, "");
            this.imlTasks.Images.SetKeyName(9, "");
            this.imlTasks.Images.SetKeyName(10, "");
            this.imlTasks.Images.SetKeyName(11, "user.ico");
            this.imlTasks.Images.SetKeyName(12, "");
            this.imlTasks.Images.SetKeyName(13, "");
            this.imlTasks.Images.SetKeyName(14, "user.ico");
            this.imlTasks.Images.SetKeyName(15, "delay.ico");
            this.imlTasks.Images.SetKeyName(16, "");
            this.imlTasks.Images.SetKeyName(17, "mail-next-16x16.png");
            // 
            // DocumentNumber
            // 
            resources.ApplyResources(this.DocumentNumber, "DocumentNumber");
            this.DocumentNumber.FieldName = "DOC_NO";
            this.DocumentNumber.MinWidth = 100;
            this.DocumentNumber.Name = "DocumentNumber";
            this.DocumentNumber.OptionsColumn.AllowEdit = false;
            // 
            // DocumentGenealogy
            // 
            resources.ApplyResources(this.DocumentGenealogy, "DocumentGenealogy");
            this.DocumentGenealogy.FieldName = "DOC_GENEALOGY_STRING";
            this.DocumentGenealogy.MinWidth = 100;
            this.DocumentGenealogy.Name = "DocumentGenealogy";
            this.DocumentGenealogy.OptionsColumn.AllowEdit = false;
            // 
            // Document_Task
            // 
            resources.ApplyResources(this.Document_Task, "Document_Task");
            this.Document_Task.ColumnEdit = this.ricboIcon3;
            this.Document_Task.FieldName = "ICON";
            this.Document_Task.Name = "Document_Task";
            this.Document_Task.OptionsColumn.AllowEdit = false;
            this.Document_Task.OptionsColumn.ShowCaption = false;
            // 
            // ricboIcon3
            // 
            resources.ApplyResources(this.ricboIcon3, "ricboIcon3");
            this.ricboIcon3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ricboIcon3.Buttons"))))});
            this.ricboIcon3.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon3.Items"), resources.GetObject("ricboIcon3.Items1"), ((int)(resources.GetObject("ricboIcon3.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon3.Items3"), resources.GetObject("ricboIcon3.Items4"), ((int)(resources.GetObject("ricboIcon3.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon3.Items6"), resources.GetObject("ricboIcon3.Items7"), ((int)(resources.GetObject("ricboIcon3.Items8"))))});
            this.ricboIcon3.Name = "ricboIcon3";
            this.ricboIcon3.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.ricboIcon3.SmallImages = this.imlTasks;
            // 
            // Check_Box_Task
            // 
            this.Check_Box_Task.ColumnEdit = this.CheckEditTask_rpn;
            this.Check_Box_Task.FieldName = "CHECK_BOX_TASK";
            this.Check_Box_Task.Name = "Check_Box_Task";
            this.Check_Box_Task.OptionsColumn.AllowMove = false;
            this.Check_Box_Task.OptionsColumn.ShowCaption = false;
            resources.ApplyResources(this.Check_Box_Task, "Check_Box_Task");
            // 
            // CheckEditTask_rpn
            // 
            resources.ApplyResources(this.CheckEditTask_rpn, "CheckEditTask_rpn");
            this.CheckEditTask_rpn.Name = "CheckEditTask_rpn";
            this.CheckEditTask_rpn.ValueChecked = 1;
            this.CheckEditTask_rpn.ValueUnchecked = 0;
            this.CheckEditTask_rpn.CheckStateChanged += new System.EventHandler(this.CheckEditTask_rpn_CheckStateChanged);
            // 
            // TaskCode
            // 
            resources.ApplyResources(this.TaskCode, "TaskCode");
            this.TaskCode.FieldName = "TASK_CODE";
            this.TaskCode.Name = "TaskCode";
            this.TaskCode.OptionsColumn.AllowEdit = false;
            // 
            // grdWfDetails
            // 
            resources.ApplyResources(this.grdWfDetails, "grdWfDetails");
            gridLevelNode1.LevelTemplate = this.gridView3;
            gridLevelNode1.RelationName = "Level2";
            this.grdWfDetails.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grdWfDetails.MainView = this.gridView1;
            this.grdWfDetails.Name = "grdWfDetails";
            this.grdWfDetails.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CheckEdit_rpn,
            this.ricboIcon,
            this.repositoryItemCheckEdit1,
            this.ricboIcon1,
            this.ricboIcon2,
            this.ricboIcon3,
            this.CheckEditTask_rpn});
            this.grdWfDetails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView4,
            this.gridView3});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gcIcon,
            this.gcIcon1,
            this.Document_Number,
            this.Document_Description,
            this.Revision_Number,
            this.Lifecycle_Status,
            this.Document_genealogy,
            this.Workflow_Team,
            this.Error});
            this.gridView1.GridControl = this.grdWfDetails;
            this.gridView1.Name = "gridView1";
            // 
            // gridColumn1
            // 
            this.gridColumn1.ColumnEdit = this.CheckEdit_rpn;
            this.gridColumn1.FieldName = "CHECK_BOX";
            this.gridColumn1.MinWidth = 10;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.ShowCaption = false;
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            // 
            // CheckEdit_rpn
            // 
            resources.ApplyResources(this.CheckEdit_rpn, "CheckEdit_rpn");
            this.CheckEdit_rpn.Name = "CheckEdit_rpn";
            this.CheckEdit_rpn.ValueChecked = 1;
            this.CheckEdit_rpn.ValueUnchecked = 0;
            this.CheckEdit_rpn.CheckStateChanged += new System.EventHandler(this.CheckEdit_rpn_CheckStateChanged);
            // 
            // gcIcon
            // 
            resources.ApplyResources(this.gcIcon, "gcIcon");
            this.gcIcon.ColumnEdit = this.ricboIcon;
            this.gcIcon.FieldName = "FILE_ICONS";
            this.gcIcon.MinWidth = 10;
            this.gcIcon.Name = "gcIcon";
            this.gcIcon.OptionsColumn.AllowEdit = false;
            // 
            // ricboIcon
            // 
            resources.ApplyResources(this.ricboIcon, "ricboIcon");
            this.ricboIcon.Name = "ricboIcon";
            this.ricboIcon.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.ricboIcon.SmallImages = this.imlFileIcons;
            // 
            // imlFileIcons
            // 
            this.imlFileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imlFileIcons, "imlFileIcons");
            this.imlFileIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gcIcon1
            // 
            resources.ApplyResources(this.gcIcon1, "gcIcon1");
            this.gcIcon1.ColumnEdit = this.ricboIcon1;
            this.gcIcon1.FieldName = "HAS_FILES_ATTACHED";
            this.gcIcon1.MinWidth = 10;
            this.gcIcon1.Name = "gcIcon1";
            this.gcIcon1.OptionsColumn.AllowEdit = false;
            // 
            // ricboIcon1
            // 
            resources.ApplyResources(this.ricboIcon1, "ricboIcon1");
            this.ricboIcon1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ricboIcon1.Buttons"))))});
            this.ricboIcon1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("ricboIcon1.Items"), resources.GetObject("ricboIcon1.Items1"), ((int)(resources.GetObject("ricboIcon1.Items2"))))});
            this.ricboIcon1.Name = "ricboIcon1";
            this.ricboIcon1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.ricboIcon1.SmallImages = this.imageList1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "check out.ico");
            this.imageList1.Images.SetKeyName(1, "folder.ico");
            this.imageList1.Images.SetKeyName(2, "tsmOptions.Image.png");
            this.imageList1.Images.SetKeyName(3, "attachment.png");
            this.imageList1.Images.SetKeyName(4, "mail-next.png");
            this.imageList1.Images.SetKeyName(5, "reference file16x16.png");
            // 
            // Document_Number
            // 
            resources.ApplyResources(this.Document_Number, "Document_Number");
            this.Document_Number.FieldName = "DOC_NO";
            this.Document_Number.Name = "Document_Number";
            this.Document_Number.OptionsColumn.AllowEdit = false;
            this.Document_Number.OptionsColumn.AllowMove = false;
            // 
            // Document_Description
            // 
            resources.ApplyResources(this.Document_Description, "Document_Description");
            this.Document_Description.FieldName = "DOC_DESCRIPTION";
            this.Document_Description.Name = "Document_Description";
            this.Document_Description.OptionsColumn.AllowEdit = false;
            // 
            // Revision_Number
            // 
            resources.ApplyResources(this.Revision_Number, "Revision_Number");
            this.Revision_Number.FieldName = "REV_NO_VALUE";
            this.Revision_Number.Name = "Revision_Number";
            this.Revision_Number.OptionsColumn.AllowEdit = false;
            // 
            // Lifecycle_Status
            // 
            resources.ApplyResources(this.Lifecycle_Status, "Lifecycle_Status");
            this.Lifecycle_Status.FieldName = "LCS_CODE";
            this.Lifecycle_Status.Name = "Lifecycle_Status";
            this.Lifecycle_Status.OptionsColumn.AllowEdit = false;
            // 
            // Document_genealogy
            // 
            resources.ApplyResources(this.Document_genealogy, "Document_genealogy");
            this.Document_genealogy.FieldName = "GENEALOGY_STRING";
            this.Document_genealogy.Name = "Document_genealogy";
            this.Document_genealogy.OptionsColumn.AllowEdit = false;
            // 
            // Workflow_Team
            // 
            resources.ApplyResources(this.Workflow_Team, "Workflow_Team");
            this.Workflow_Team.FieldName = "WF_TEAM_NAME";
            this.Workflow_Team.Name = "Workflow_Team";
            this.Workflow_Team.OptionsColumn.AllowEdit = false;
            // 
            // Error
            // 
            resources.ApplyResources(this.Error, "Error");
            this.Error.FieldName = "ERROR";
            this.Error.Name = "Error";
            this.Error.OptionsColumn.AllowEdit = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.ValueUnchecked = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // gridView4
            // 
            this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Task_Name,
            this.Task_Code,
            this.gridColumn2});
            this.gridView4.GridControl = this.grdWfDetails;
            this.gridView4.Name = "gridView4";
            // 
            // Task_Name
            // 
            resources.ApplyResources(this.Task_Name, "Task_Name");
            this.Task_Name.Name = "Task_Name";
            // 
            // Task_Code
            // 
            resources.ApplyResources(this.Task_Code, "Task_Code");
            this.Task_Code.Name = "Task_Code";
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.Name = "gridColumn2";
            // 
            // ScheduledStartDate
            // 
            resources.ApplyResources(this.ScheduledStartDate, "ScheduledStartDate");
            this.ScheduledStartDate.FieldName = "SCH_START_DATE";
            this.ScheduledStartDate.MinWidth = 100;
            this.ScheduledStartDate.Name = "ScheduledStartDate";
            this.ScheduledStartDate.OptionsColumn.AllowEdit = false;
            this.ScheduledStartDate.OptionsColumn.AllowMove = false;
            // 
            // pnlFlushWorkflow
            // 
            this.pnlFlushWorkflow.BackColor = System.Drawing.SystemColors.Control;
            this.pnlFlushWorkflow.Controls.Add(this.pictureBox1);
            this.pnlFlushWorkflow.Controls.Add(this.btnShowDetails);
            this.pnlFlushWorkflow.Controls.Add(this.lblFlushWorkflow);
            this.pnlFlushWorkflow.Controls.Add(this.chkMessage);
            this.pnlFlushWorkflow.Controls.Add(this.btnNo);
            this.pnlFlushWorkflow.Controls.Add(this.btnYes);
            resources.ApplyResources(this.pnlFlushWorkflow, "pnlFlushWorkflow");
            this.pnlFlushWorkflow.Name = "pnlFlushWorkflow";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnShowDetails
            // 
            resources.ApplyResources(this.btnShowDetails, "btnShowDetails");
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.UseVisualStyleBackColor = true;
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            // 
            // lblFlushWorkflow
            // 
            resources.ApplyResources(this.lblFlushWorkflow, "lblFlushWorkflow");
            this.lblFlushWorkflow.MinimumSize = new System.Drawing.Size(120, 13);
            this.lblFlushWorkflow.Name = "lblFlushWorkflow";
            // 
            // chkMessage
            // 
            resources.ApplyResources(this.chkMessage, "chkMessage");
            this.chkMessage.Name = "chkMessage";
            this.chkMessage.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // lblFlush_Workflow
            // 
            resources.ApplyResources(this.lblFlush_Workflow, "lblFlush_Workflow");
            this.lblFlush_Workflow.Name = "lblFlush_Workflow";
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView2;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl1;
            this.gridView2.Name = "gridView2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.lblFlush_Workflow);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.grdWfDetails);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnHideDetails
            // 
            resources.ApplyResources(this.btnHideDetails, "btnHideDetails");
            this.btnHideDetails.Name = "btnHideDetails";
            this.btnHideDetails.UseVisualStyleBackColor = true;
            this.btnHideDetails.Click += new System.EventHandler(this.btnHideDetails_Click);
            // 
            // btnFlushSelected
            // 
            resources.ApplyResources(this.btnFlushSelected, "btnFlushSelected");
            this.btnFlushSelected.Name = "btnFlushSelected";
            this.btnFlushSelected.UseVisualStyleBackColor = true;
            this.btnFlushSelected.Click += new System.EventHandler(this.btnFlushSelected_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlbtnControls
            // 
            this.pnlbtnControls.Controls.Add(this.btnHideDetails);
            this.pnlbtnControls.Controls.Add(this.btnCancel);
            this.pnlbtnControls.Controls.Add(this.btnFlushSelected);
            resources.ApplyResources(this.pnlbtnControls, "pnlbtnControls");
            this.pnlbtnControls.Name = "pnlbtnControls";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // frmMultipleFlushWorkflow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlbtnControls);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlFlushWorkflow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMultipleFlushWorkflow";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmMultipleFlushWorkflow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEditTask_rpn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdWfDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit_rpn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricboIcon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            this.pnlFlushWorkflow.ResumeLayout(false);
            this.pnlFlushWorkflow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel2.ResumeLayout(false);
            this.pnlbtnControls.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
