namespace Workflow
{
    partial class frmUnguidedWfStages
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUnguidedWfStages));
            this.tltpStageOptions = new System.Windows.Forms.ToolStrip();
            this.s = new System.Windows.Forms.ToolStripLabel();
            this.tsbCmbLookFor = new System.Windows.Forms.ToolStripComboBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRemove = new System.Windows.Forms.ToolStripButton();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.grdUnguidedWfStage = new DevExpress.XtraGrid.GridControl();
            this.gvUnguidedWfStages = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcStageName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStageId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpiVendore = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.rpiResource = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.rpiSystemDes = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMail = new System.Windows.Forms.ToolStripButton();
            this.tltpStageOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdUnguidedWfStage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUnguidedWfStages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiVendore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiResource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiSystemDes)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tltpStageOptions
            // 
            this.tltpStageOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.s,
            this.tsbCmbLookFor,
            this.btnSearch,
            this.toolStripSeparator1,
            this.tsbClear,
            this.toolStripSeparator5,
            this.btnAdd,
            this.toolStripSeparator4,
            this.btnProperties,
            this.toolStripSeparator3,
            this.btnMail,
            this.toolStripSeparator2,
            this.btnRemove,
            this.tsbHelp});
            resources.ApplyResources(this.tltpStageOptions, "tltpStageOptions");
            this.tltpStageOptions.Name = "tltpStageOptions";
            // 
            // s
            // 
            this.s.Name = "s";
            resources.ApplyResources(this.s, "s");
            // 
            // tsbCmbLookFor
            // 
            this.tsbCmbLookFor.Name = "tsbCmbLookFor";
            resources.ApplyResources(this.tsbCmbLookFor, "tsbCmbLookFor");
            this.tsbCmbLookFor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tsbCmbLookFor_KeyUp);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbClear
            // 
            resources.ApplyResources(this.tsbClear, "tsbClear");
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // tsbHelp
            // 
            resources.ApplyResources(this.tsbHelp, "tsbHelp");
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "ACTION_POINT_ID";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
            this.treeListColumn2.FieldName = "ACTION_POINT_DESC";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.OptionsColumn.ReadOnly = true;
            this.treeListColumn2.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // treeListColumn3
            // 
            resources.ApplyResources(this.treeListColumn3, "treeListColumn3");
            this.treeListColumn3.FieldName = "ACTION_POINT_ID";
            this.treeListColumn3.Name = "treeListColumn3";
            // 
            // treeListColumn4
            // 
            resources.ApplyResources(this.treeListColumn4, "treeListColumn4");
            this.treeListColumn4.FieldName = "ACTION_POINT_DESC";
            this.treeListColumn4.Name = "treeListColumn4";
            // 
            // grdUnguidedWfStage
            // 
            resources.ApplyResources(this.grdUnguidedWfStage, "grdUnguidedWfStage");
            this.grdUnguidedWfStage.MainView = this.gvUnguidedWfStages;
            this.grdUnguidedWfStage.Name = "grdUnguidedWfStage";
            this.grdUnguidedWfStage.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiVendore,
            this.rpiResource,
            this.rpiSystemDes});
            this.grdUnguidedWfStage.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvUnguidedWfStages});
            this.grdUnguidedWfStage.DoubleClick += new System.EventHandler(this.grdUnguidedWfStage_DoubleClick);
            // 
            // gvUnguidedWfStages
            // 
            this.gvUnguidedWfStages.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcStageName,
            this.gcStageId});
            this.gvUnguidedWfStages.GridControl = this.grdUnguidedWfStage;
            this.gvUnguidedWfStages.Name = "gvUnguidedWfStages";
            this.gvUnguidedWfStages.OptionsBehavior.Editable = false;
            this.gvUnguidedWfStages.OptionsCustomization.AllowColumnMoving = false;
            this.gvUnguidedWfStages.OptionsCustomization.AllowColumnResizing = false;
            this.gvUnguidedWfStages.OptionsCustomization.AllowFilter = false;
            this.gvUnguidedWfStages.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvUnguidedWfStages.OptionsView.ColumnAutoWidth = false;
            this.gvUnguidedWfStages.OptionsView.ShowGroupPanel = false;
            // 
            // gcStageName
            // 
            resources.ApplyResources(this.gcStageName, "gcStageName");
            this.gcStageName.FieldName = "STAGE_NAME";
            this.gcStageName.Name = "gcStageName";
            this.gcStageName.OptionsColumn.AllowEdit = false;
            this.gcStageName.OptionsColumn.AllowIncrementalSearch = false;
            this.gcStageName.OptionsColumn.AllowShowHide = false;
            this.gcStageName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcStageName.OptionsColumn.ShowInCustomizationForm = false;
            this.gcStageName.OptionsColumn.TabStop = false;
            // 
            // gcStageId
            // 
            resources.ApplyResources(this.gcStageId, "gcStageId");
            this.gcStageId.FieldName = "STAGE_ID";
            this.gcStageId.Name = "gcStageId";
            this.gcStageId.OptionsColumn.AllowEdit = false;
            this.gcStageId.OptionsColumn.AllowIncrementalSearch = false;
            this.gcStageId.OptionsColumn.AllowShowHide = false;
            this.gcStageId.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gcStageId.OptionsColumn.ShowInCustomizationForm = false;
            this.gcStageId.OptionsColumn.TabStop = false;
            // 
            // rpiVendore
            // 
            resources.ApplyResources(this.rpiVendore, "rpiVendore");
            this.rpiVendore.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("rpiVendore.Buttons"))))});
            this.rpiVendore.Name = "rpiVendore";
            this.rpiVendore.ReadOnly = true;
            this.rpiVendore.ShowIcon = false;
            // 
            // rpiResource
            // 
            resources.ApplyResources(this.rpiResource, "rpiResource");
            this.rpiResource.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("rpiResource.Buttons"))))});
            this.rpiResource.Name = "rpiResource";
            this.rpiResource.ReadOnly = true;
            this.rpiResource.ShowIcon = false;
            // 
            // rpiSystemDes
            // 
            resources.ApplyResources(this.rpiSystemDes, "rpiSystemDes");
            this.rpiSystemDes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("rpiSystemDes.Buttons"))))});
            this.rpiSystemDes.Name = "rpiSystemDes";
            this.rpiSystemDes.ReadOnly = true;
            this.rpiSystemDes.ShowIcon = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grdUnguidedWfStage);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnMail
            // 
            resources.ApplyResources(this.btnMail, "btnMail");
            this.btnMail.Name = "btnMail";
            this.btnMail.Click += new System.EventHandler(this.btnMail_Click);
            // 
            // frmUnguidedWfStages
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tltpStageOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnguidedWfStages";
            this.Load += new System.EventHandler(this.frmUnguidedWfStages_Load);
            this.tltpStageOptions.ResumeLayout(false);
            this.tltpStageOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdUnguidedWfStage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUnguidedWfStages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiVendore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiResource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiSystemDes)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tltpStageOptions;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private System.Windows.Forms.ToolStripLabel s;
        private System.Windows.Forms.ToolStripComboBox tsbCmbLookFor;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripButton tsbClear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbHelp;
        private DevExpress.XtraGrid.GridControl grdUnguidedWfStage;
        private DevExpress.XtraGrid.Views.Grid.GridView gvUnguidedWfStages;
        private DevExpress.XtraGrid.Columns.GridColumn gcStageName;
        private DevExpress.XtraGrid.Columns.GridColumn gcStageId;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpiVendore;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpiResource;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpiSystemDes;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripButton btnMail;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
