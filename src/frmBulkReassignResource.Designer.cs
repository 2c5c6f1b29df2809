namespace Workflow
{
    partial class frmBulkReassignResource
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the grid of the selected objects, the workflow diagram, the stage users and the
        /// Cc users with their buttons, and the comments box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label3 = new System.Windows.Forms.Label();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.gcObjects = new DevExpress.XtraGrid.GridControl();
            this.gvTasks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gvDocuments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn23 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_T_APPROVAL_OF_STAGE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn22 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_D_APPROVAL_OF_STAGE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpiCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.btnAddToAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.gcResources = new DevExpress.XtraGrid.GridControl();
            this.gvResources = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcEaxistingUsers = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAvailableIn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnAddToAllToResources = new System.Windows.Forms.Button();
            this.btnAddToResources = new System.Windows.Forms.Button();
            this.btnRemoveToResources = new System.Windows.Forms.Button();
            this.btnReplaceToResources = new System.Windows.Forms.Button();
            this.lblCCResources = new System.Windows.Forms.Label();
            this.gcCCResources = new DevExpress.XtraGrid.GridControl();
            this.gvCCResources = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn15 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnAddToAllCCResources = new System.Windows.Forms.Button();
            this.btnRemoveCCResources = new System.Windows.Forms.Button();
            this.btnReplaceCCResources = new System.Windows.Forms.Button();
            this.lblReassignComm = new System.Windows.Forms.Label();
            this.txtComm = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gcObjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcResources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvResources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcCCResources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCCResources)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Text = "Selected documents: ";
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new System.Drawing.Point(700, 6);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Text = "Select all";
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // gcObjects
            // 
            this.gcObjects.Location = new System.Drawing.Point(8, 28);
            this.gcObjects.MainView = this.gvDocuments;
            this.gcObjects.Name = "gcObjects";
            this.gcObjects.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.rpiCheckEdit});
            this.gcObjects.Size = new System.Drawing.Size(784, 170);
            this.gcObjects.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvDocuments,
                this.gvTasks});
            this.gcObjects.Click += new System.EventHandler(this.gcDocuments_Click);
            // 
            // gvTasks
            // 
            this.gvTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gridColumn23,
                this.gridColumn12,
                this.gridColumn13,
                this.gc_T_APPROVAL_OF_STAGE});
            this.gvTasks.GridControl = this.gcObjects;
            this.gvTasks.Name = "gvTasks";
            this.gvTasks.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn23
            // 
            this.gridColumn23.Caption = " ";
            this.gridColumn23.ColumnEdit = this.rpiCheckEdit;
            this.gridColumn23.FieldName = "ICHK";
            this.gridColumn23.Name = "gridColumn23";
            this.gridColumn23.Visible = true;
            this.gridColumn23.VisibleIndex = 0;
            this.gridColumn23.Width = 30;
            // 
            // gridColumn12
            // 
            this.gridColumn12.Caption = "Task";
            this.gridColumn12.FieldName = "OBJECT_NAME";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            this.gridColumn12.Visible = true;
            this.gridColumn12.VisibleIndex = 1;
            // 
            // gridColumn13
            // 
            this.gridColumn13.Caption = "Description";
            this.gridColumn13.FieldName = "OBJECT_DESC";
            this.gridColumn13.Name = "gridColumn13";
            this.gridColumn13.OptionsColumn.AllowEdit = false;
            this.gridColumn13.Visible = true;
            this.gridColumn13.VisibleIndex = 2;
            // 
            // gc_T_APPROVAL_OF_STAGE
            // 
            this.gc_T_APPROVAL_OF_STAGE.Caption = "Stage approval";
            this.gc_T_APPROVAL_OF_STAGE.FieldName = "APPROVAL_OF_STAGE";
            this.gc_T_APPROVAL_OF_STAGE.Name = "gc_T_APPROVAL_OF_STAGE";
            this.gc_T_APPROVAL_OF_STAGE.OptionsColumn.AllowEdit = false;
            // 
            // gvDocuments
            // 
            this.gvDocuments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gridColumn22,
                this.gridColumn1,
                this.gridColumn3,
                this.gc_D_APPROVAL_OF_STAGE});
            this.gvDocuments.GridControl = this.gcObjects;
            this.gvDocuments.Name = "gvDocuments";
            this.gvDocuments.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn22
            // 
            this.gridColumn22.Caption = " ";
            this.gridColumn22.ColumnEdit = this.rpiCheckEdit;
            this.gridColumn22.FieldName = "ICHK";
            this.gridColumn22.Name = "gridColumn22";
            this.gridColumn22.Visible = true;
            this.gridColumn22.VisibleIndex = 0;
            this.gridColumn22.Width = 30;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Document";
            this.gridColumn1.FieldName = "OBJECT_NAME";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Description";
            this.gridColumn3.FieldName = "OBJECT_DESC";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            // 
            // gc_D_APPROVAL_OF_STAGE
            // 
            this.gc_D_APPROVAL_OF_STAGE.Caption = "Stage approval";
            this.gc_D_APPROVAL_OF_STAGE.FieldName = "APPROVAL_OF_STAGE";
            this.gc_D_APPROVAL_OF_STAGE.Name = "gc_D_APPROVAL_OF_STAGE";
            this.gc_D_APPROVAL_OF_STAGE.OptionsColumn.AllowEdit = false;
            // 
            // rpiCheckEdit
            // 
            this.rpiCheckEdit.Name = "rpiCheckEdit";
            this.rpiCheckEdit.ValueChecked = 1;
            this.rpiCheckEdit.ValueUnchecked = 0;
            this.rpiCheckEdit.CheckedChanged += new System.EventHandler(this.rpiCheckEdit_CheckedChanged);
            this.rpiCheckEdit.CheckStateChanged += new System.EventHandler(this.rpiCheckEdit_CheckStateChanged);
            this.rpiCheckEdit.EditValueChanged += new System.EventHandler(this.rpiCheckEdit_EditValueChanged);
            this.rpiCheckEdit.Validating += new System.ComponentModel.CancelEventHandler(this.rpiCheckEdit_Validating);
            // 
            // afWorkFlow
            // 
            this.afWorkFlow.Location = new System.Drawing.Point(8, 206);
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.Size = new System.Drawing.Size(300, 262);
            this.afWorkFlow.Click += new System.EventHandler(this.afWorkFlow_Click);
            // 
            // btnAddToAll
            // 
            this.btnAddToAll.Location = new System.Drawing.Point(8, 474);
            this.btnAddToAll.Name = "btnAddToAll";
            this.btnAddToAll.Size = new System.Drawing.Size(96, 24);
            this.btnAddToAll.Text = "Add to all";
            this.btnAddToAll.Click += new System.EventHandler(this.btnAddToAll_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(110, 474);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(96, 24);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new System.Drawing.Point(212, 474);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(96, 24);
            this.btnReplace.Text = "Replace";
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // gcResources
            // 
            this.gcResources.Location = new System.Drawing.Point(316, 206);
            this.gcResources.MainView = this.gvResources;
            this.gcResources.Name = "gcResources";
            this.gcResources.Size = new System.Drawing.Size(370, 130);
            this.gcResources.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvResources});
            this.gcResources.Click += new System.EventHandler(this.gcResources_Click);
            // 
            // gvResources
            // 
            this.gvResources.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcEaxistingUsers,
                this.gcAvailableIn});
            this.gvResources.GridControl = this.gcResources;
            this.gvResources.Name = "gvResources";
            this.gvResources.OptionsBehavior.Editable = false;
            this.gvResources.OptionsSelection.MultiSelect = true;
            this.gvResources.OptionsView.ShowGroupPanel = false;
            this.gvResources.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvResources_FocusedRowChanged);
            // 
            // gcEaxistingUsers
            // 
            this.gcEaxistingUsers.Caption = "Existing users";
            this.gcEaxistingUsers.FieldName = "LOGIN_NAME";
            this.gcEaxistingUsers.Name = "gcEaxistingUsers";
            this.gcEaxistingUsers.Visible = true;
            this.gcEaxistingUsers.VisibleIndex = 0;
            // 
            // gcAvailableIn
            // 
            this.gcAvailableIn.Caption = "Available in";
            this.gcAvailableIn.FieldName = "STATUS";
            this.gcAvailableIn.Name = "gcAvailableIn";
            this.gcAvailableIn.Visible = true;
            this.gcAvailableIn.VisibleIndex = 1;
            // 
            // btnAddToAllToResources
            // 
            this.btnAddToAllToResources.Location = new System.Drawing.Point(692, 206);
            this.btnAddToAllToResources.Name = "btnAddToAllToResources";
            this.btnAddToAllToResources.Size = new System.Drawing.Size(100, 24);
            this.btnAddToAllToResources.Text = "Add to all";
            this.btnAddToAllToResources.Click += new System.EventHandler(this.btnAddToAllToResources_Click);
            // 
            // btnAddToResources
            // 
            this.btnAddToResources.Location = new System.Drawing.Point(692, 234);
            this.btnAddToResources.Name = "btnAddToResources";
            this.btnAddToResources.Size = new System.Drawing.Size(100, 24);
            this.btnAddToResources.Text = "Add";
            this.btnAddToResources.Click += new System.EventHandler(this.btnAddToResources_Click);
            // 
            // btnRemoveToResources
            // 
            this.btnRemoveToResources.Location = new System.Drawing.Point(692, 262);
            this.btnRemoveToResources.Name = "btnRemoveToResources";
            this.btnRemoveToResources.Size = new System.Drawing.Size(100, 24);
            this.btnRemoveToResources.Text = "Remove";
            this.btnRemoveToResources.Click += new System.EventHandler(this.btnRemoveToResources_Click);
            // 
            // btnReplaceToResources
            // 
            this.btnReplaceToResources.Location = new System.Drawing.Point(692, 290);
            this.btnReplaceToResources.Name = "btnReplaceToResources";
            this.btnReplaceToResources.Size = new System.Drawing.Size(100, 24);
            this.btnReplaceToResources.Text = "Replace";
            this.btnReplaceToResources.Click += new System.EventHandler(this.btnReplaceToResources_Click);
            // 
            // lblCCResources
            // 
            this.lblCCResources.AutoSize = true;
            this.lblCCResources.Location = new System.Drawing.Point(316, 342);
            this.lblCCResources.Name = "lblCCResources";
            this.lblCCResources.Text = "Cc users";
            // 
            // gcCCResources
            // 
            this.gcCCResources.Location = new System.Drawing.Point(316, 360);
            this.gcCCResources.MainView = this.gvCCResources;
            this.gcCCResources.Name = "gcCCResources";
            this.gcCCResources.Size = new System.Drawing.Size(370, 108);
            this.gcCCResources.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvCCResources});
            // 
            // gvCCResources
            // 
            this.gvCCResources.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gridColumn14,
                this.gridColumn15});
            this.gvCCResources.GridControl = this.gcCCResources;
            this.gvCCResources.Name = "gvCCResources";
            this.gvCCResources.OptionsBehavior.Editable = false;
            this.gvCCResources.OptionsSelection.MultiSelect = true;
            this.gvCCResources.OptionsView.ShowGroupPanel = false;
            this.gvCCResources.Click += new System.EventHandler(this.gvCCResources_Click);
            // 
            // gridColumn14
            // 
            this.gridColumn14.Caption = "Existing Cc users";
            this.gridColumn14.FieldName = "LOGIN_NAME";
            this.gridColumn14.Name = "gridColumn14";
            this.gridColumn14.Visible = true;
            this.gridColumn14.VisibleIndex = 0;
            // 
            // gridColumn15
            // 
            this.gridColumn15.Caption = "Available in";
            this.gridColumn15.FieldName = "STATUS";
            this.gridColumn15.Name = "gridColumn15";
            this.gridColumn15.Visible = true;
            this.gridColumn15.VisibleIndex = 1;
            // 
            // btnAddToAllCCResources
            // 
            this.btnAddToAllCCResources.Location = new System.Drawing.Point(692, 360);
            this.btnAddToAllCCResources.Name = "btnAddToAllCCResources";
            this.btnAddToAllCCResources.Size = new System.Drawing.Size(100, 24);
            this.btnAddToAllCCResources.Text = "Add to all";
            this.btnAddToAllCCResources.Click += new System.EventHandler(this.btnAddToAllCCResources_Click);
            // 
            // btnRemoveCCResources
            // 
            this.btnRemoveCCResources.Location = new System.Drawing.Point(692, 388);
            this.btnRemoveCCResources.Name = "btnRemoveCCResources";
            this.btnRemoveCCResources.Size = new System.Drawing.Size(100, 24);
            this.btnRemoveCCResources.Text = "Remove";
            this.btnRemoveCCResources.Click += new System.EventHandler(this.btnRemoveCCResources_Click);
            // 
            // btnReplaceCCResources
            // 
            this.btnReplaceCCResources.Location = new System.Drawing.Point(692, 416);
            this.btnReplaceCCResources.Name = "btnReplaceCCResources";
            this.btnReplaceCCResources.Size = new System.Drawing.Size(100, 24);
            this.btnReplaceCCResources.Text = "Replace";
            this.btnReplaceCCResources.Click += new System.EventHandler(this.btnReplaceCCResources_Click);
            // 
            // lblReassignComm
            // 
            this.lblReassignComm.AutoSize = true;
            this.lblReassignComm.Location = new System.Drawing.Point(8, 506);
            this.lblReassignComm.Name = "lblReassignComm";
            this.lblReassignComm.Text = "Comments";
            // 
            // txtComm
            // 
            this.txtComm.Location = new System.Drawing.Point(8, 524);
            this.txtComm.Multiline = true;
            this.txtComm.Name = "txtComm";
            this.txtComm.ReadOnly = true;
            this.txtComm.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComm.Size = new System.Drawing.Size(678, 68);
            this.txtComm.TextChanged += new System.EventHandler(this.txtComm_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(692, 568);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 24);
            this.btnCancel.Text = "Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmBulkReassignResource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.gcObjects);
            this.Controls.Add(this.afWorkFlow);
            this.Controls.Add(this.btnAddToAll);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.gcResources);
            this.Controls.Add(this.btnAddToAllToResources);
            this.Controls.Add(this.btnAddToResources);
            this.Controls.Add(this.btnRemoveToResources);
            this.Controls.Add(this.btnReplaceToResources);
            this.Controls.Add(this.lblCCResources);
            this.Controls.Add(this.gcCCResources);
            this.Controls.Add(this.btnAddToAllCCResources);
            this.Controls.Add(this.btnRemoveCCResources);
            this.Controls.Add(this.btnReplaceCCResources);
            this.Controls.Add(this.lblReassignComm);
            this.Controls.Add(this.txtComm);
            this.Controls.Add(this.btnCancel);
            this.Name = "frmBulkReassignResource";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bulk reassign resources";
            this.Load += new System.EventHandler(this.frmBulkReassignResource_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gcObjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcResources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvResources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcCCResources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCCResources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
