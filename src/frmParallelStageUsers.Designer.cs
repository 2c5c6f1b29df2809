namespace Workflow
{
    partial class frmParallelStageUsers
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParallelStageUsers));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.spcMain = new System.Windows.Forms.SplitContainer();
            this.tbcUser = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.spc = new System.Windows.Forms.SplitContainer();
            this.btnCC = new System.Windows.Forms.Button();
            this.btnTO = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.txtCcUser = new CustomizedControls.WRichTextBox();
            this.txtToUser = new CustomizedControls.WRichTextBox();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.spcMain)).BeginInit();
            this.spcMain.Panel1.SuspendLayout();
            this.spcMain.Panel2.SuspendLayout();
            this.spcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbcUser)).BeginInit();
            this.tbcUser.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc)).BeginInit();
            this.spc.Panel1.SuspendLayout();
            this.spc.Panel2.SuspendLayout();
            this.spc.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click_1);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // spcMain
            // 
            resources.ApplyResources(this.spcMain, "spcMain");
            this.spcMain.Name = "spcMain";
            // 
            // spcMain.Panel1
            // 
            this.spcMain.Panel1.Controls.Add(this.tbcUser);
            // 
            // spcMain.Panel2
            // 
            this.spcMain.Panel2.Controls.Add(this.tableLayoutPanel1);
            // 
            // tbcUser
            // 
            resources.ApplyResources(this.tbcUser, "tbcUser");
            this.tbcUser.Name = "tbcUser";
            this.tbcUser.SelectedTabPage = this.xtraTabPage1;
            this.tbcUser.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            this.tbcUser.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tbcUser_SelectedPageChanged);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.spc);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // spc
            // 
            resources.ApplyResources(this.spc, "spc");
            this.spc.Name = "spc";
            // 
            // spc.Panel1
            // 
            this.spc.Panel1.Controls.Add(this.btnCC);
            this.spc.Panel1.Controls.Add(this.btnTO);
            // 
            // spc.Panel2
            // 
            this.spc.Panel2.Controls.Add(this.tableLayoutPanel2);
            // 
            // btnCC
            // 
            resources.ApplyResources(this.btnCC, "btnCC");
            this.btnCC.Name = "btnCC";
            this.btnCC.UseVisualStyleBackColor = true;
            this.btnCC.Click += new System.EventHandler(this.btnCC_Click);
            // 
            // btnTO
            // 
            resources.ApplyResources(this.btnTO, "btnTO");
            this.btnTO.Name = "btnTO";
            this.btnTO.UseVisualStyleBackColor = true;
            this.btnTO.Click += new System.EventHandler(this.btnTO_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.txtCcUser, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtToUser, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // txtCcUser
            // 
            this.txtCcUser.DisplayMember = "";
            resources.ApplyResources(this.txtCcUser, "txtCcUser");
            this.txtCcUser.HookedKeys = ((System.Collections.Generic.List<System.Windows.Forms.Keys>)(resources.GetObject("txtCcUser.HookedKeys")));
            this.txtCcUser.KeySeparator = ";";
            this.txtCcUser.Name = "txtCcUser";
            this.txtCcUser.ParentControl = null;
            this.txtCcUser.ValueMember = "";
            this.txtCcUser.Validating += new System.ComponentModel.CancelEventHandler(this.txtCcUser_Validating);
            // 
            // txtToUser
            // 
            this.txtToUser.DisplayMember = "";
            resources.ApplyResources(this.txtToUser, "txtToUser");
            this.txtToUser.HookedKeys = ((System.Collections.Generic.List<System.Windows.Forms.Keys>)(resources.GetObject("txtToUser.HookedKeys")));
            this.txtToUser.KeySeparator = ";";
            this.txtToUser.Name = "txtToUser";
            this.txtToUser.ParentControl = null;
            this.txtToUser.ValueMember = "";
            this.txtToUser.Validating += new System.ComponentModel.CancelEventHandler(this.txtToUser_Validating);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNext, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPrevious, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmParallelStageUsers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spcMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParallelStageUsers";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmParallelStageUsers_FormClosing);
            this.Load += new System.EventHandler(this.frmParallelStageUsers_Load);
            this.spcMain.Panel1.ResumeLayout(false);
            this.spcMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcMain)).EndInit();
            this.spcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbcUser)).EndInit();
            this.tbcUser.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.spc.Panel1.ResumeLayout(false);
            this.spc.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc)).EndInit();
            this.spc.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.SplitContainer spcMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraTab.XtraTabControl tbcUser;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private System.Windows.Forms.SplitContainer spc;
        private System.Windows.Forms.Button btnCC;
        private System.Windows.Forms.Button btnTO;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private CustomizedControls.WRichTextBox txtToUser;
        private CustomizedControls.WRichTextBox txtCcUser;
    }
}
