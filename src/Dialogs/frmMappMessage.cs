using System;
using System.Drawing;
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>
    /// Asks a yes/no question, optionally with a "remember my answer" box. Result is the answer
    /// as a NucleusEnumerators.Utilities.MessageSetting value: RETRY_ONCE (1) for yes,
    /// RELEASE_ALL (3) for no; Remember is true when the answer is to be kept.
    /// </summary>
    public class frmMappMessage : Form
    {
        #region Members
        /// <summary>True when the question is a prompt whose answer may be remembered.</summary>
        public bool IsFromPrompt = false;
        /// <summary>True when the question comes from an application server method.</summary>
        public bool bISFromNucleusMethod = false;

        private int iResult = 0;
        private bool bOKOnly = false;
        private Label lblMessage;
        private CheckBox chkRemember;
        private Button btnYes;
        private Button btnNo;
        #endregion

        #region Properties
        /// <summary>The answer (see the class); 0 when the dialog was closed without one.</summary>
        public int Result
        {
            get { return iResult; }
        }

        /// <summary>True when "Remember my answer" was ticked.</summary>
        public bool Remember
        {
            get { return chkRemember.Checked; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the question sMessage; bOKOnly true shows only an OK button (information).
        /// </summary>
        public frmMappMessage(bool bOKOnly, string sMessage)
        {
            this.bOKOnly = bOKOnly;
            InitializeComponent();
            lblMessage.Text = sMessage;
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblMessage = new Label();
            chkRemember = new CheckBox();
            btnYes = new Button();
            btnNo = new Button();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            SuspendLayout();

            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Padding = new Padding(10);

            chkRemember.Dock = DockStyle.Bottom;
            chkRemember.Text = "Remember my answer";
            chkRemember.Padding = new Padding(10, 0, 0, 0);

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            btnNo.Text = "No";
            btnNo.Click += new EventHandler(btnNo_Click);
            btnYes.Text = "Yes";
            btnYes.Click += new EventHandler(btnYes_Click);
            pnlButtons.Controls.Add(btnNo);
            pnlButtons.Controls.Add(btnYes);

            AcceptButton = btnYes;
            ClientSize = new Size(420, 170);
            Controls.Add(lblMessage);
            Controls.Add(chkRemember);
            Controls.Add(pnlButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmMappMessage";
            Text = "Workflow";
            Load += new EventHandler(frmMappMessage_Load);
            ResumeLayout(false);
        }
        #endregion

        #region Events
        private void frmMappMessage_Load(object sender, EventArgs e)
        {
            chkRemember.Visible = IsFromPrompt && !bOKOnly;
            btnNo.Visible = !bOKOnly;
            btnYes.Text = bOKOnly ? "OK" : "Yes";
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            iResult = (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RETRY_ONCE;
            DialogResult = DialogResult.Yes;
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            iResult = (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RELEASE_ALL;
            DialogResult = DialogResult.No;
        }
        #endregion
    }
}
