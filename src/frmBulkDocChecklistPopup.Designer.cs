namespace Workflow
{
    partial class frmBulkDocChecklistPopup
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBulkDocChecklistPopup));
            this.tbcChecklist = new System.Windows.Forms.TabControl();
            this.tbpDocumentDetails = new System.Windows.Forms.TabPage();
            this.grdDocuments = new DevExpress.XtraGrid.GridControl();
            this.grvDocument = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.rpiFailure = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.tbpChecklist = new System.Windows.Forms.TabPage();
            this.pnlChecklist = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbcChecklist.SuspendLayout();
            this.tbpDocumentDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvDocument)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiFailure)).BeginInit();
            this.tbpChecklist.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbcChecklist
            // 
            this.tbcChecklist.Controls.Add(this.tbpDocumentDetails);
            this.tbcChecklist.Controls.Add(this.tbpChecklist);
            this.tbcChecklist.Location = new System.Drawing.Point(0, 0);
            this.tbcChecklist.Name = "tbcChecklist";
            this.tbcChecklist.SelectedIndex = 0;
            this.tbcChecklist.Size = new System.Drawing.Size(975, 507);
            this.tbcChecklist.TabIndex = 0;
            // 
            // tbpDocumentDetails
            // 
            this.tbpDocumentDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbpDocumentDetails.Controls.Add(this.grdDocuments);
            this.tbpDocumentDetails.Location = new System.Drawing.Point(4, 22);
            this.tbpDocumentDetails.Name = "tbpDocumentDetails";
            this.tbpDocumentDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tbpDocumentDetails.Size = new System.Drawing.Size(967, 481);
            this.tbpDocumentDetails.TabIndex = 0;
            this.tbpDocumentDetails.Text = "Document details";
            this.tbpDocumentDetails.UseVisualStyleBackColor = true;
            // 
            // grdDocuments
            // 
            this.grdDocuments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDocuments.Location = new System.Drawing.Point(3, 3);
            this.grdDocuments.MainView = this.grvDocument;
            this.grdDocuments.Name = "grdDocuments";
            this.grdDocuments.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiFailure});
            this.grdDocuments.Size = new System.Drawing.Size(959, 473);
            this.grdDocuments.TabIndex = 2;
            this.grdDocuments.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grvDocument});
            this.grdDocuments.Click += new System.EventHandler(this.grdDocuments_Click);
            // 
            // grvDocument
            // 
            this.grvDocument.GridControl = this.grdDocuments;
            this.grvDocument.Name = "grvDocument";
            this.grvDocument.OptionsBehavior.Editable = false;
            this.grvDocument.OptionsCustomization.AllowColumnMoving = false;
            this.grvDocument.OptionsCustomization.AllowGroup = false;
            this.grvDocument.OptionsSelection.MultiSelect = true;
            this.grvDocument.OptionsView.ShowGroupPanel = false;
            // 
            // rpiFailure
            // 
            this.rpiFailure.AutoHeight = false;
            this.rpiFailure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.rpiFailure.MaxLength = 4000;
            this.rpiFailure.Name = "rpiFailure";
            this.rpiFailure.PopupFormMinSize = new System.Drawing.Size(350, 0);
            this.rpiFailure.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.rpiFailure.ShowIcon = false;
            // 
            // tbpChecklist
            // 
            this.tbpChecklist.Controls.Add(this.pnlChecklist);
            this.tbpChecklist.Location = new System.Drawing.Point(4, 22);
            this.tbpChecklist.Name = "tbpChecklist";
            this.tbpChecklist.Padding = new System.Windows.Forms.Padding(12);
            this.tbpChecklist.Size = new System.Drawing.Size(967, 481);
            this.tbpChecklist.TabIndex = 1;
            this.tbpChecklist.Text = "Checklist";
            this.tbpChecklist.UseVisualStyleBackColor = true;
            // 
            // pnlChecklist
            // 
            this.pnlChecklist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChecklist.Location = new System.Drawing.Point(12, 12);
            this.pnlChecklist.Name = "pnlChecklist";
            this.pnlChecklist.Size = new System.Drawing.Size(943, 457);
            this.pnlChecklist.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSave.Location = new System.Drawing.Point(795, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClose.Location = new System.Drawing.Point(874, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 511);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(976, 36);
            this.panel1.TabIndex = 0;
            // 
            // frmBulkDocChecklistPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(976, 547);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbcChecklist);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBulkDocChecklistPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Complete Checklist";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBulkDocChecklistPopup_FormClosing);
            this.Load += new System.EventHandler(this.frmBulkDocChecklistPopup_Load);
            this.tbcChecklist.ResumeLayout(false);
            this.tbpDocumentDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvDocument)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiFailure)).EndInit();
            this.tbpChecklist.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tbcChecklist;
        private System.Windows.Forms.TabPage tbpDocumentDetails;
        private System.Windows.Forms.TabPage tbpChecklist;
        private System.Windows.Forms.Button btnClose;
        private DevExpress.XtraGrid.GridControl grdDocuments;
        private DevExpress.XtraGrid.Views.Grid.GridView grvDocument;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpiFailure;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel pnlChecklist;
        private System.Windows.Forms.Panel panel1;
    }
}
