/*
 * Edits the mail for a routing. Subject, Message and DefaultMailIntimation read and write the
 * controls directly, so values set before showing the dialog appear in it, and reading them
 * afterwards returns what was typed, even after Cancel. ObjectId, ObjectType, RoutingID,
 * RoutingSubID and WorkflowType are only stored for the caller. OK refuses a blank subject. It
 * sets FormOperation to 1, which the caller checks to tell an applied edit from a cancelled one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Edits the subject and message of the mail sent with a routing, and whether the default
    /// mail intimation is sent. FormOperation is 1 when the user applied the changes, 0 otherwise.
    /// </summary>
    public class frmWFConfigureMail : Form
    {
        #region Members
        private Tools oTools;
        /// <summary>
        /// Starts at 0 and is set to 1 only by a successful OK.
        /// </summary>
        private int iFormOperation = 0;
        private Label lblSubject;
        private TextBox txtSubject;
        private Label lblMessage;
        private TextBox txtMessage;
        private CheckBox chkDefaultMail;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        /// <summary>Mail body (the text with its tags).</summary>
        public string Message
        {
            get { return txtMessage.Text; }
            // Null is stored as an empty string.
            set { txtMessage.Text = value ?? string.Empty; }
        }

        /// <summary>Mail subject.</summary>
        public string Subject
        {
            get { return txtSubject.Text; }
            set { txtSubject.Text = value ?? string.Empty; }
        }

        /// <summary>Object routed.</summary>
        public int ObjectId { get; set; }

        /// <summary>Type of the object routed (DOC, TSK ...).</summary>
        public string ObjectType { get; set; }

        /// <summary>Routing the mail belongs to.</summary>
        public int RoutingID { get; set; }

        /// <summary>Routing sub id the mail belongs to.</summary>
        public int RoutingSubID { get; set; }

        /// <summary>1 when the default mail intimation is sent as well.</summary>
        public int DefaultMailIntimation
        {
            get { return chkDefaultMail.Checked ? 1 : 0; }
            // Only the value exactly 1 ticks the box. Any other value clears it.
            set { chkDefaultMail.Checked = value == 1; }
        }

        /// <summary>Guided or unguided sending.</summary>
        public cWorkFlow.WorkflowType WorkflowType { get; set; }

        /// <summary>1 when the changes were applied, 0 when the dialog was cancelled.</summary>
        public int FormOperation
        {
            get { return iFormOperation; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the mail dialog; the caller sets the properties before showing it.
        /// </summary>
        public frmWFConfigureMail(ref Tools roTools)
        {
            // InitializeComponent runs here, before the caller sets any property that touches a
            // control.
            oTools = roTools;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblSubject = new Label();
            txtSubject = new TextBox();
            lblMessage = new Label();
            txtMessage = new TextBox();
            chkDefaultMail = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblSubject.Text = "Subject";
            lblSubject.Location = new Point(12, 15);
            lblSubject.AutoSize = true;
            txtSubject.Location = new Point(80, 12);
            txtSubject.Size = new Size(428, 20);
            txtSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            lblMessage.Text = "Message";
            lblMessage.Location = new Point(12, 44);
            lblMessage.AutoSize = true;
            txtMessage.Location = new Point(80, 41);
            txtMessage.Size = new Size(428, 250);
            txtMessage.Multiline = true;
            txtMessage.AcceptsReturn = true;
            txtMessage.ScrollBars = ScrollBars.Both;
            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            chkDefaultMail.Text = "Send the default mail intimation as well";
            chkDefaultMail.Location = new Point(80, 300);
            chkDefaultMail.AutoSize = true;
            chkDefaultMail.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            btnOK.Text = "OK";
            btnOK.Location = new Point(352, 330);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(433, 330);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;

            CancelButton = btnCancel;
            ClientSize = new Size(520, 364);
            Controls.AddRange(new Control[] { lblSubject, txtSubject, lblMessage, txtMessage, chkDefaultMail, btnOK, btnCancel });
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmWFConfigureMail";
            Text = "Configure mail";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A subject that is blank or only spaces shows a message and moves focus to the
                // subject box. The dialog stays open.
                if (txtSubject.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Enter the mail subject.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtSubject.Focus();
                    return;
                }
                // Set before DialogResult, which closes the dialog.
                iFormOperation = 1;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion
    }
}
