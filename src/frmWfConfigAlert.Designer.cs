using System;

namespace Workflow
{
    partial class frmWfConfigAlert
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWfConfigAlert));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblDetails = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSnooz = new System.Windows.Forms.Label();
            this.cboSnooze = new System.Windows.Forms.ComboBox();
            this.btnSnooze = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.xtlCriteria = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.SELECTION_TYPE = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.VAL = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnFixedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.timCloseDialog = new System.Windows.Forms.Timer();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlCriteria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFixedEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateEdit.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnAbort);
            this.panel2.Controls.Add(this.btnDetails);
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Controls.Add(this.lblMsg);
            this.panel2.Controls.Add(this.lblDetails);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnAbort
            // 
            resources.ApplyResources(this.btnAbort, "btnAbort");
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.UseVisualStyleBackColor = true;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // btnDetails
            // 
            resources.ApplyResources(this.btnDetails, "btnDetails");
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.UseVisualStyleBackColor = true;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // lblDetails
            // 
            resources.ApplyResources(this.lblDetails, "lblDetails");
            this.lblDetails.Name = "lblDetails";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblSnooz);
            this.panel3.Controls.Add(this.cboSnooze);
            this.panel3.Controls.Add(this.btnSnooze);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblSnooz
            // 
            resources.ApplyResources(this.lblSnooz, "lblSnooz");
            this.lblSnooz.Name = "lblSnooz";
            // 
            // cboSnooze
            // 
            this.cboSnooze.FormattingEnabled = true;
            this.cboSnooze.Items.AddRange(new object[] {
            resources.GetString("cboSnooze.Items"),
            resources.GetString("cboSnooze.Items1"),
            resources.GetString("cboSnooze.Items2"),
            resources.GetString("cboSnooze.Items3"),
            resources.GetString("cboSnooze.Items4"),
            resources.GetString("cboSnooze.Items5"),
            resources.GetString("cboSnooze.Items6"),
            resources.GetString("cboSnooze.Items7"),
            resources.GetString("cboSnooze.Items8"),
            resources.GetString("cboSnooze.Items9"),
            resources.GetString("cboSnooze.Items10"),
            resources.GetString("cboSnooze.Items11"),
            resources.GetString("cboSnooze.Items12"),
            resources.GetString("cboSnooze.Items13"),
            resources.GetString("cboSnooze.Items14"),
            resources.GetString("cboSnooze.Items15"),
            resources.GetString("cboSnooze.Items16")});
            resources.ApplyResources(this.cboSnooze, "cboSnooze");
            this.cboSnooze.Name = "cboSnooze";
            // 
            // btnSnooze
            // 
            resources.ApplyResources(this.btnSnooze, "btnSnooze");
            this.btnSnooze.Name = "btnSnooze";
            this.btnSnooze.UseVisualStyleBackColor = true;
            this.btnSnooze.Click += new System.EventHandler(this.btnSnooze_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.xtlCriteria);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // xtlCriteria
            // 
            this.xtlCriteria.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.SELECTION_TYPE,
            this.VAL});
            resources.ApplyResources(this.xtlCriteria, "xtlCriteria");
            this.xtlCriteria.Name = "xtlCriteria";
            this.xtlCriteria.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlCriteria.OptionsSelection.MultiSelect = true;
            this.xtlCriteria.OptionsView.ShowRoot = false;
            this.xtlCriteria.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.btnFixedEdit,
            this.repDateEdit,
            this.repTextEdit});
            this.xtlCriteria.SelectionChanged += new System.EventHandler(this.xtlCriteria_SelectionChanged);
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "PARAM_NAME";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
            this.treeListColumn2.FieldName = "PARAM_VAL_DISP";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowSort = false;
            // 
            // SELECTION_TYPE
            // 
            resources.ApplyResources(this.SELECTION_TYPE, "SELECTION_TYPE");
            this.SELECTION_TYPE.FieldName = "SELECTION_TYPE";
            this.SELECTION_TYPE.Name = "SELECTION_TYPE";
            this.SELECTION_TYPE.OptionsColumn.AllowSort = false;
            // 
            // VAL
            // 
            this.VAL.FieldName = "PARAM_VAL";
            resources.ApplyResources(this.VAL, "VAL");
            this.VAL.Name = "VAL";
            this.VAL.OptionsColumn.AllowEdit = false;
            this.VAL.OptionsColumn.AllowSort = false;
            this.VAL.OptionsColumn.FixedWidth = true;
            // 
            // btnFixedEdit
            // 
            resources.ApplyResources(this.btnFixedEdit, "btnFixedEdit");
            this.btnFixedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnFixedEdit.Name = "btnFixedEdit";
            this.btnFixedEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnFixedEdit_ButtonClick);
            // 
            // repDateEdit
            // 
            resources.ApplyResources(this.repDateEdit, "repDateEdit");
            this.repDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repDateEdit.Buttons"))))});
            this.repDateEdit.Name = "repDateEdit";
            this.repDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // repTextEdit
            // 
            resources.ApplyResources(this.repTextEdit, "repTextEdit");
            this.repTextEdit.MaxLength = 250;
            this.repTextEdit.Name = "repTextEdit";
            // 
            // timCloseDialog
            // 
            this.timCloseDialog.Interval = 30000;
            this.timCloseDialog.Tick += new System.EventHandler(this.timCloseDialog_Tick);
            // 
            // frmWfConfigAlert
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWfConfigAlert";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWfConfigAlert_FormClosing);
            this.Load += new System.EventHandler(this.frmWfConfigAlert_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlCriteria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFixedEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox cboSnooze;
        private System.Windows.Forms.Button btnSnooze;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblSnooz;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevExpress.XtraTreeList.TreeList xtlCriteria;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn SELECTION_TYPE;
        private DevExpress.XtraTreeList.Columns.TreeListColumn VAL;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnFixedEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repDateEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTextEdit;
        private System.Windows.Forms.Timer timCloseDialog;
    }
}
