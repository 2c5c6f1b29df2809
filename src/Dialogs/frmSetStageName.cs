/*
 * Modal dialog that asks for a stage name, starting from a given default, and returns the trimmed
 * name in sStageName after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Asks for the name of a stage added to the design. sStageName holds the name after OK and
    /// is empty after Cancel.
    /// </summary>
    public class frmSetStageName : Form
    {
        #region Members
        /// <summary>The name typed in; empty when the dialog was cancelled.</summary>
        public string sStageName = string.Empty;

        private Tools oTools;
        private Label lblName;
        private TextBox txtStageName;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the dialog with sDefaultName (the template's stage name) filled in.
        /// </summary>
        public frmSetStageName(ref Tools roTools, string sDefaultName)
        {
            oTools = roTools;
            InitializeComponent();
            txtStageName.Text = sDefaultName ?? string.Empty;
            // Selecting the default lets the first keystroke replace it.
            txtStageName.SelectAll();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblName = new Label();
            txtStageName = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblName.Text = "Stage name";
            lblName.Location = new Point(12, 18);
            lblName.AutoSize = true;

            txtStageName.Location = new Point(90, 15);
            txtStageName.Size = new Size(250, 20);
            txtStageName.MaxLength = 100;

            btnOK.Text = "OK";
            btnOK.Location = new Point(184, 50);
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(265, 50);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(356, 84);
            Controls.AddRange(new Control[] { lblName, txtStageName, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmSetStageName";
            Text = "Stage name";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A name of only spaces is refused and the dialog stays open; otherwise the
                // trimmed text is kept and setting DialogResult closes the dialog.
                if (txtStageName.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Enter the stage name.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtStageName.Focus();
                    return;
                }
                sStageName = txtStageName.Text.Trim();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Errors are only logged, without a message, and a failure of the logging call
                // itself is swallowed.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Runs for the Cancel button and for Escape, so a cancelled dialog returns an empty
            // name.
            sStageName = string.Empty;
        }
        #endregion
    }
}
