namespace Workflow
{
    partial class FrmNotificationMultiple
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNotificationMultiple));
            this.pnlAddress = new System.Windows.Forms.Panel();
            this.txtToUser = new CustomizedControls.WRichTextBox();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.RichTextBox();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.lambEditor1 = new WrenchEditorControl.LAMBEditor();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlAddress.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAddress
            // 
            this.pnlAddress.Controls.Add(this.txtSubject);
            this.pnlAddress.Controls.Add(this.txtToUser);
            this.pnlAddress.Controls.Add(this.lblSubject);
            this.pnlAddress.Controls.Add(this.btnOK);
            this.pnlAddress.Location = new System.Drawing.Point(0, 6);
            this.pnlAddress.Name = "pnlAddress";
            this.pnlAddress.Size = new System.Drawing.Size(920, 121);
            this.pnlAddress.TabIndex = 64;
            // 
            // txtToUser
            // 
            this.txtToUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtToUser.DisplayMember = "";
            this.txtToUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtToUser.HookedKeys = ((System.Collections.Generic.List<System.Windows.Forms.Keys>)(resources.GetObject("txtToUser.HookedKeys")));
            this.txtToUser.KeySeparator = ";";
            this.txtToUser.Location = new System.Drawing.Point(80, 12);
            this.txtToUser.Name = "txtToUser";
            this.txtToUser.ParentControl = null;
            this.txtToUser.Size = new System.Drawing.Size(837, 75);
            this.txtToUser.SuggestionBoxLeft = 15;
            this.txtToUser.SuggestionBoxWidth = 0;
            this.txtToUser.TabIndex = 50;
            this.txtToUser.Text = "";
            this.txtToUser.ValueMember = "";
            this.txtToUser.Click += new System.EventHandler(this.txtToUser_Click);
            this.txtToUser.Enter += new System.EventHandler(this.txtToUser_Enter);
            this.txtToUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToUser_KeyPress);
            this.txtToUser.Validating += new System.ComponentModel.CancelEventHandler(this.txtToUser_Validating);
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(80, 94);
            this.txtSubject.MaxLength = 128;
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(837, 20);
            this.txtSubject.TabIndex = 42;
            // 
            // lblSubject
            // 
            this.lblSubject.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblSubject.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSubject.Location = new System.Drawing.Point(14, 94);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(56, 19);
            this.lblSubject.TabIndex = 0;
            this.lblSubject.Text = "Subject :*";
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.Location = new System.Drawing.Point(17, 12);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(41, 54);
            this.btnOK.TabIndex = 48;
            this.btnOK.Text = "&Send";
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMessage.Location = new System.Drawing.Point(8, 130);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(62, 16);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message :*";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(81, 133);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.txtMessage.Size = new System.Drawing.Size(839, 221);
            this.txtMessage.TabIndex = 51;
            this.txtMessage.Text = "";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(81, 133);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(836, 286);
            this.webBrowser1.TabIndex = 51;
            // 
            // lambEditor1
            // 
            this.lambEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lambEditor1.DocumentText = resources.GetString("lambEditor1.DocumentText");
            this.lambEditor1.EditorBackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lambEditor1.EditorForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lambEditor1.FontName = null;
            this.lambEditor1.FontSize = WrenchEditorControl.FontSize.NA;
            this.lambEditor1.Location = new System.Drawing.Point(0, 0);
            this.lambEditor1.Name = "lambEditor1";
            this.lambEditor1.Size = new System.Drawing.Size(836, 293);
            this.lambEditor1.TabIndex = 65;
            this.lambEditor1.URI = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lambEditor1);
            this.panel1.Location = new System.Drawing.Point(81, 101);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(836, 293);
            this.panel1.TabIndex = 51;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(847, 26);
            this.label1.TabIndex = 66;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // FrmNotificationMultiple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(929, 437);
            this.Controls.Add(this.pnlAddress);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNotificationMultiple";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Notifications";
            this.Load += new System.EventHandler(this.FrmNotificationMultiple_Load);
            this.pnlAddress.ResumeLayout(false);
            this.pnlAddress.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlAddress;
        private CustomizedControls.WRichTextBox txtToUser;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.RichTextBox txtMessage;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private WrenchEditorControl.LAMBEditor lambEditor1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
    }
}
