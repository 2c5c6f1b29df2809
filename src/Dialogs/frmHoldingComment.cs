/*
 * Collects a free-text comment for a named operation. The constructor puts the operation name into
 * the caption and, lowercased, into the label. OK copies the text into the public sComment, sets
 * btnoK and closes with OK, while Cancel closes without touching either field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Asks for the comment of an operation (hold, complete ...). btnoK is true when the user
    /// confirmed; sComment holds the text typed in.
    /// </summary>
    public class frmHoldingComment : Form
    {
        #region Members
        /// <summary>True when the dialog was closed with OK.</summary>
        public bool btnoK = false;
        /// <summary>The comment typed in.</summary>
        public string sComment = string.Empty;

        private Tools oTools;
        private Label lblComment;
        private TextBox txtComment;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the dialog for the operation sOperation ("Hold", "Complete" ...), shown in the caption.
        /// </summary>
        public frmHoldingComment(string sOperation, ref Tools roTools)
        {
            oTools = roTools;
            InitializeComponent();
            // For example "Hold" gives the caption "Hold comments" and the label "Comments for
            // hold"; a null name gives " comments".
            Text = (sOperation ?? string.Empty) + " comments";
            lblComment.Text = "Comments for " + (sOperation ?? string.Empty).ToLowerInvariant();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblComment = new Label();
            txtComment = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblComment.Location = new Point(12, 10);
            lblComment.AutoSize = true;

            txtComment.Location = new Point(12, 30);
            txtComment.Size = new Size(376, 120);
            txtComment.Multiline = true;
            txtComment.ScrollBars = ScrollBars.Vertical;
            txtComment.MaxLength = 2000;
            txtComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.Location = new Point(232, 160);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(313, 160);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;

            CancelButton = btnCancel;
            ClientSize = new Size(400, 194);
            Controls.AddRange(new Control[] { lblComment, txtComment, btnOK, btnCancel });
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmHoldingComment";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // sComment is set only here, so after Cancel it keeps its empty starting value.
                sComment = txtComment.Text;
                btnoK = true;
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
