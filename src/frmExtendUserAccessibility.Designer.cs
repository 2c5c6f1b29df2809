namespace Workflow
{
    partial class frmExtendUserAccessibility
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtendUserAccessibility));
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.lblDesignName = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grdWorkflow = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grdCheck = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdTeamName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grdChk = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdChecked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdWorkflow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Caption = "Check";
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.ValueChecked = 1;
            this.repositoryItemCheckEdit1.ValueUnchecked = 0;
            // 
            // lblDesignName
            // 
            this.lblDesignName.AutoSize = true;
            this.lblDesignName.Location = new System.Drawing.Point(15, 16);
            this.lblDesignName.Name = "lblDesignName";
            this.lblDesignName.Size = new System.Drawing.Size(35, 13);
            this.lblDesignName.TabIndex = 0;
            this.lblDesignName.Text = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblDesignName);
            this.groupBox1.Location = new System.Drawing.Point(21, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 39);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // grdWorkflow
            // 
            this.grdWorkflow.Location = new System.Drawing.Point(21, 78);
            this.grdWorkflow.MainView = this.gridView1;
            this.grdWorkflow.Name = "grdWorkflow";
            this.grdWorkflow.Size = new System.Drawing.Size(400, 278);
            this.grdWorkflow.TabIndex = 2;
            this.grdWorkflow.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.grdCheck,
            this.grdTeamName,
            this.grdStatus});
            this.gridView1.CustomizationFormBounds = new System.Drawing.Rectangle(205, 374, 210, 172);
            this.gridView1.GridControl = this.grdWorkflow;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowColumnResizing = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // grdCheck
            // 
            this.grdCheck.Caption = "      ";
            this.grdCheck.ColumnEdit = this.repositoryItemCheckEdit1;
            this.grdCheck.FieldName = "IS_CHECKED";
            this.grdCheck.Name = "grdCheck";
            this.grdCheck.OptionsColumn.AllowMove = false;
            this.grdCheck.Visible = true;
            this.grdCheck.VisibleIndex = 0;
            this.grdCheck.Width = 57;
            // 
            // grdTeamName
            // 
            this.grdTeamName.Caption = "Workflow Team Name";
            this.grdTeamName.FieldName = "WF_TEAM_NAME";
            this.grdTeamName.Name = "grdTeamName";
            this.grdTeamName.OptionsColumn.AllowMove = false;
            this.grdTeamName.OptionsColumn.ReadOnly = true;
            this.grdTeamName.Visible = true;
            this.grdTeamName.VisibleIndex = 1;
            this.grdTeamName.Width = 231;
            // 
            // grdStatus
            // 
            this.grdStatus.Caption = "Status";
            this.grdStatus.FieldName = "STATUS";
            this.grdStatus.Name = "grdStatus";
            this.grdStatus.OptionsColumn.AllowMove = false;
            this.grdStatus.OptionsColumn.ReadOnly = true;
            this.grdStatus.Visible = true;
            this.grdStatus.VisibleIndex = 2;
            this.grdStatus.Width = 150;
            // 
            // btnOk
            // 
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOk.Location = new System.Drawing.Point(279, 365);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(63, 23);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(358, 365);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(63, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grdChk
            // 
            this.grdChk.Caption = "All";
            this.grdChk.ColumnEdit = this.repositoryItemCheckEdit1;
            this.grdChk.FieldName = "IS_CHECKED";
            this.grdChk.Name = "grdChk";
            this.grdChk.Visible = true;
            this.grdChk.VisibleIndex = 0;
            this.grdChk.Width = 72;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 3;
            // 
            // grdChecked
            // 
            this.grdChecked.Caption = "All";
            this.grdChecked.ColumnEdit = this.repositoryItemCheckEdit1;
            this.grdChecked.FieldName = "IS_CHECKED";
            this.grdChecked.Name = "grdChecked";
            this.grdChecked.Visible = true;
            this.grdChecked.VisibleIndex = 0;
            // 
            // chkAll
            // 
            this.chkAll.AutoSize = true;
            this.chkAll.Location = new System.Drawing.Point(56, 82);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(15, 14);
            this.chkAll.TabIndex = 10;
            this.chkAll.UseVisualStyleBackColor = true;
            this.chkAll.CheckedChanged += new System.EventHandler(this.chkAll_CheckedChanged);
            // 
            // gridColumn2
            // 
            this.gridColumn2.Name = "gridColumn2";
            // 
            // frmExtendUserAccessibility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(461, 394);
            this.Controls.Add(this.chkAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grdWorkflow);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExtendUserAccessibility";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Workflow Team";
            this.Load += new System.EventHandler(this.frmExtendUserAccessibility_Load);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdWorkflow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblDesignName;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraGrid.GridControl grdWorkflow;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.Columns.GridColumn grdTeamName;
        private DevExpress.XtraGrid.Columns.GridColumn grdStatus;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn grdChk;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn grdChecked;
        private DevExpress.XtraGrid.Columns.GridColumn grdCheck;
        private System.Windows.Forms.CheckBox chkAll;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
    }
}
