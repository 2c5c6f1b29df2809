namespace Workflow
{
    partial class FrmNotifications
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNotifications));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cboObject = new System.Windows.Forms.ComboBox();
            this.lblObject = new System.Windows.Forms.Label();
            this.chkRemember = new System.Windows.Forms.CheckBox();
            this.lblproperties = new System.Windows.Forms.Label();
            this.btnInsert = new System.Windows.Forms.Button();
            this.cboProperties = new System.Windows.Forms.ComboBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlAddress = new System.Windows.Forms.Panel();
            this.txtToUser = new CustomizedControls.WRichTextBox();
            this.lambEditor = new WrenchEditorControl.LAMBEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkRememberRecipients = new System.Windows.Forms.CheckBox();
            this.pnlAddress.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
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
            // cboObject
            // 
            this.cboObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboObject.FormattingEnabled = true;
            resources.ApplyResources(this.cboObject, "cboObject");
            this.cboObject.Name = "cboObject";
            this.cboObject.SelectedIndexChanged += new System.EventHandler(this.cboObject_SelectedIndexChanged);
            this.cboObject.SelectionChangeCommitted += new System.EventHandler(this.cboObject_SelectionChangeCommitted);
            // 
            // lblObject
            // 
            resources.ApplyResources(this.lblObject, "lblObject");
            this.lblObject.Name = "lblObject";
            this.lblObject.Click += new System.EventHandler(this.lblObject_Click);
            // 
            // chkRemember
            // 
            resources.ApplyResources(this.chkRemember, "chkRemember");
            this.chkRemember.Name = "chkRemember";
            this.chkRemember.UseVisualStyleBackColor = true;
            this.chkRemember.CheckedChanged += new System.EventHandler(this.chkRemember_CheckedChanged);
            // 
            // lblproperties
            // 
            resources.ApplyResources(this.lblproperties, "lblproperties");
            this.lblproperties.Name = "lblproperties";
            this.lblproperties.Click += new System.EventHandler(this.lblproperties_Click);
            // 
            // btnInsert
            // 
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // cboProperties
            // 
            this.cboProperties.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProperties.FormattingEnabled = true;
            resources.ApplyResources(this.cboProperties, "cboProperties");
            this.cboProperties.Name = "cboProperties";
            this.cboProperties.SelectedIndexChanged += new System.EventHandler(this.cboProperties_SelectedIndexChanged);
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Click += new System.EventHandler(this.txtMessage_Click);
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Click += new System.EventHandler(this.txtSubject_Click);
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // pnlAddress
            // 
            this.pnlAddress.Controls.Add(this.txtToUser);
            this.pnlAddress.Controls.Add(this.txtSubject);
            this.pnlAddress.Controls.Add(this.lblSubject);
            this.pnlAddress.Controls.Add(this.btnOK);
            this.pnlAddress.Controls.Add(this.lblMessage);
            resources.ApplyResources(this.pnlAddress, "pnlAddress");
            this.pnlAddress.Name = "pnlAddress";
            // 
            // txtToUser
            // 
            resources.ApplyResources(this.txtToUser, "txtToUser");
            this.txtToUser.DisplayMember = "";
            this.txtToUser.HookedKeys = ((System.Collections.Generic.List<System.Windows.Forms.Keys>)(resources.GetObject("txtToUser.HookedKeys")));
            this.txtToUser.KeySeparator = ";";
            this.txtToUser.Name = "txtToUser";
            this.txtToUser.ParentControl = null;
            this.txtToUser.SuggestionBoxLeft = 15;
            this.txtToUser.SuggestionBoxWidth = 0;
            this.txtToUser.ValueMember = "";
            this.txtToUser.Click += new System.EventHandler(this.txtToUser_Click);
            this.txtToUser.Enter += new System.EventHandler(this.txtToUser_Enter);
            this.txtToUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToUser_KeyPress);
            this.txtToUser.Validating += new System.ComponentModel.CancelEventHandler(this.txtToUser_Validating);
            // 
            // lambEditor
            // 
            resources.ApplyResources(this.lambEditor, "lambEditor");
            this.lambEditor.DocumentText = resources.GetString("lambEditor.DocumentText");
            this.lambEditor.EditorBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lambEditor.EditorForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lambEditor.FontSize = WrenchEditorControl.FontSize.Two;
            this.lambEditor.Name = "lambEditor";
            this.lambEditor.URI = null;
            this.lambEditor.Click += new System.EventHandler(this.lambEditor_Click);
            this.lambEditor.Validated += new System.EventHandler(this.lambEditor_Validated);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lambEditor);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkRememberRecipients
            // 
            resources.ApplyResources(this.chkRememberRecipients, "chkRememberRecipients");
            this.chkRememberRecipients.Name = "chkRememberRecipients";
            this.chkRememberRecipients.UseVisualStyleBackColor = true;
            // 
            // FrmNotifications
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkRememberRecipients);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cboObject);
            this.Controls.Add(this.lblObject);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlAddress);
            this.Controls.Add(this.chkRemember);
            this.Controls.Add(this.lblproperties);
            this.Controls.Add(this.cboProperties);
            this.Controls.Add(this.btnInsert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNotifications";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmNotifications_FormClosing);
            this.Load += new System.EventHandler(this.FrmNotifications_Load);
            this.pnlAddress.ResumeLayout(false);
            this.pnlAddress.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.ComboBox cboProperties;
        private System.Windows.Forms.ComboBox cboObject;
        private System.Windows.Forms.Label lblproperties;
        private System.Windows.Forms.Label lblObject;
        private System.Windows.Forms.CheckBox chkRemember;
        private System.Windows.Forms.Panel pnlAddress;
        private CustomizedControls.WRichTextBox txtToUser;
        private WrenchEditorControl.LAMBEditor lambEditor;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkRememberRecipients;
    }
}
