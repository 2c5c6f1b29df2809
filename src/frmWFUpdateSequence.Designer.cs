namespace Workflow {
    partial class frmWFUpdateSequence {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWFUpdateSequence));
            this.gcUpdateSeq = new DevExpress.XtraGrid.GridControl();
            this.gvUpdateSequence = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcStageName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUserName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLoginname = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPlannedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ridtPlannedDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.gcSequence = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riSequence = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcCanForward = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpiCanForward = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gcUpdateSeq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUpdateSequence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSequence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCanForward)).BeginInit();
            this.SuspendLayout();
            // 
            // gcUpdateSeq
            // 
            resources.ApplyResources(this.gcUpdateSeq, "gcUpdateSeq");
            this.gcUpdateSeq.MainView = this.gvUpdateSequence;
            this.gcUpdateSeq.Name = "gcUpdateSeq";
            this.gcUpdateSeq.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riSequence,
            this.ridtPlannedDate,
            this.rpiCanForward});
            this.gcUpdateSeq.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvUpdateSequence});
            // 
            // gvUpdateSequence
            // 
            this.gvUpdateSequence.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcStageName,
            this.gcUserName,
            this.gcLoginname,
            this.gcPlannedDate,
            this.gcSequence,
            this.gcCanForward});
            this.gvUpdateSequence.GridControl = this.gcUpdateSeq;
            this.gvUpdateSequence.Name = "gvUpdateSequence";
            this.gvUpdateSequence.OptionsView.AllowCellMerge = true;
            this.gvUpdateSequence.OptionsView.ShowGroupPanel = false;
            this.gvUpdateSequence.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvUpdateSequence_FocusedRowChanged);
            // 
            // gcStageName
            // 
            resources.ApplyResources(this.gcStageName, "gcStageName");
            this.gcStageName.FieldName = "STAGE_NAME";
            this.gcStageName.Name = "gcStageName";
            this.gcStageName.OptionsColumn.AllowEdit = false;
            // 
            // gcUserName
            // 
            resources.ApplyResources(this.gcUserName, "gcUserName");
            this.gcUserName.FieldName = "USER_NAME";
            this.gcUserName.Name = "gcUserName";
            this.gcUserName.OptionsColumn.AllowEdit = false;
            this.gcUserName.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcUserName.OptionsColumn.AllowMove = false;
            // 
            // gcLoginname
            // 
            resources.ApplyResources(this.gcLoginname, "gcLoginname");
            this.gcLoginname.FieldName = "LOGIN_NAME";
            this.gcLoginname.Name = "gcLoginname";
            this.gcLoginname.OptionsColumn.AllowEdit = false;
            this.gcLoginname.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcLoginname.OptionsColumn.AllowMove = false;
            // 
            // gcPlannedDate
            // 
            resources.ApplyResources(this.gcPlannedDate, "gcPlannedDate");
            this.gcPlannedDate.ColumnEdit = this.ridtPlannedDate;
            this.gcPlannedDate.FieldName = "PLAN_DATE";
            this.gcPlannedDate.Name = "gcPlannedDate";
            this.gcPlannedDate.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcPlannedDate.OptionsColumn.AllowMove = false;
            // 
            // ridtPlannedDate
            // 
            resources.ApplyResources(this.ridtPlannedDate, "ridtPlannedDate");
            this.ridtPlannedDate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ridtPlannedDate.Buttons"))))});
            this.ridtPlannedDate.Name = "ridtPlannedDate";
            this.ridtPlannedDate.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // gcSequence
            // 
            resources.ApplyResources(this.gcSequence, "gcSequence");
            this.gcSequence.ColumnEdit = this.riSequence;
            this.gcSequence.FieldName = "SEQUENCE";
            this.gcSequence.Name = "gcSequence";
            this.gcSequence.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gcSequence.OptionsColumn.AllowMove = false;
            // 
            // riSequence
            // 
            resources.ApplyResources(this.riSequence, "riSequence");
            this.riSequence.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.riSequence.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.riSequence.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.riSequence.Name = "riSequence";
            this.riSequence.MouseEnter += new System.EventHandler(this.riSequence_MouseEnter);
            // 
            // gcCanForward
            // 
            resources.ApplyResources(this.gcCanForward, "gcCanForward");
            this.gcCanForward.ColumnEdit = this.rpiCanForward;
            this.gcCanForward.FieldName = "CAN_FORWARD";
            this.gcCanForward.Name = "gcCanForward";
            this.gcCanForward.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            // 
            // rpiCanForward
            // 
            resources.ApplyResources(this.rpiCanForward, "rpiCanForward");
            this.rpiCanForward.Name = "rpiCanForward";
            this.rpiCanForward.ValueChecked = 1;
            this.rpiCanForward.ValueUnchecked = 0;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmWFUpdateSequence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gcUpdateSeq);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWFUpdateSequence";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmWFUpdateSequence_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gcUpdateSeq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvUpdateSequence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSequence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCanForward)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gcUpdateSeq;
        private DevExpress.XtraGrid.Views.Grid.GridView gvUpdateSequence;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.Columns.GridColumn gcUserName;
        private DevExpress.XtraGrid.Columns.GridColumn gcLoginname;
        private DevExpress.XtraGrid.Columns.GridColumn gcSequence;
        private DevExpress.XtraGrid.Columns.GridColumn gcPlannedDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riSequence;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit ridtPlannedDate;
        private DevExpress.XtraGrid.Columns.GridColumn gcStageName;
        private DevExpress.XtraGrid.Columns.GridColumn gcCanForward;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCanForward;
    }
}
