/*
 * Edits the text and, for a conditional origin, the YES/NO branch of one link in the workflow
 * design, working on a copy of the caller's DataSet so that Cancel discards every change. Load
 * finds the link's row in the copy's first table and fills the controls from it. OK writes the
 * text, branch, editor and edit time back into that row, sets its row status and then sets
 * mbReturnValid. The caller should read oDsCopy only when mbReturnValid is true.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Properties of a link of the workflow design: the stages it joins and its text. A link
    /// that leaves a conditional stage is the YES (LINK_TYPE 0) or the NO (LINK_TYPE 1) branch.
    /// On OK the changed copy of the links DataSet is in oDsCopy and mbReturnValid is true.
    /// </summary>
    public class frmLinkCreator : Form
    {
        #region Members
        /// <summary>The links DataSet with this dialog's changes (valid when mbReturnValid).</summary>
        public DataSet oDsCopy;
        /// <summary>True when the dialog was closed with OK and oDsCopy holds the result.</summary>
        public bool mbReturnValid = false;

        private Tools oTools;
        private int iFrom = 0;
        private int iWfId = 0;
        private int iLinkId = 0;
        /// <summary>
        /// Load turns this off when the link row is missing; it decides which controls are enabled
        /// and whether OK is available.
        /// </summary>
        private bool bEditable = false;
        /// <summary>
        /// Only the value 1 enables the branch choice and lets OK write LINK_TYPE.
        /// </summary>
        private int iLinkType = 0;
        /// <summary>
        /// The link's row inside oDsCopy; it stays null when no row matches, and OK then does
        /// nothing.
        /// </summary>
        private DataRow oDrLink = null;

        private Label lblOrigin;
        private TextBox txtOrigin;
        private Label lblDestination;
        private TextBox txtDestination;
        private Label lblCondition;
        private ComboBox cboCondition;
        private Label lblLinkText;
        private TextBox txtLinkText;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens link iLinkId of workflow iWfId from roDs (a copy is edited). sOrg and sDst are the
        /// names of the joined stages; iLinkType 1 means the origin is a conditional stage with
        /// more than one outgoing link, so the YES/NO branch can be chosen.
        /// </summary>
        public frmLinkCreator(int iFrom, int iWfId, int iLinkId, bool bEditable, ref Tools roTools, ref DataSet roDs,
            string sOrg, string sDst, int iLinkType)
        {
            oTools = roTools;
            this.iFrom = iFrom;
            this.iWfId = iWfId;
            this.iLinkId = iLinkId;
            this.bEditable = bEditable;
            this.iLinkType = iLinkType;
            // DataSet.Copy copies both structure and data, so edits here never reach roDs.
            oDsCopy = roDs.Copy();
            InitializeComponent();
            txtOrigin.Text = sOrg;
            txtDestination.Text = sDst;
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblOrigin = new Label();
            txtOrigin = new TextBox();
            lblDestination = new Label();
            txtDestination = new TextBox();
            lblCondition = new Label();
            cboCondition = new ComboBox();
            lblLinkText = new Label();
            txtLinkText = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblOrigin.Text = "From stage";
            lblOrigin.Location = new Point(12, 16);
            lblOrigin.AutoSize = true;
            txtOrigin.Location = new Point(110, 13);
            txtOrigin.Size = new Size(230, 20);
            txtOrigin.ReadOnly = true;

            lblDestination.Text = "To stage";
            lblDestination.Location = new Point(12, 44);
            lblDestination.AutoSize = true;
            txtDestination.Location = new Point(110, 41);
            txtDestination.Size = new Size(230, 20);
            txtDestination.ReadOnly = true;

            lblCondition.Text = "Condition";
            lblCondition.Location = new Point(12, 72);
            lblCondition.AutoSize = true;
            cboCondition.Location = new Point(110, 69);
            cboCondition.Size = new Size(120, 21);
            cboCondition.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCondition.Items.AddRange(new object[] { "YES", "NO" });
            cboCondition.SelectedIndexChanged += new EventHandler(cboCondition_SelectedIndexChanged);

            lblLinkText.Text = "Link text";
            lblLinkText.Location = new Point(12, 100);
            lblLinkText.AutoSize = true;
            txtLinkText.Location = new Point(110, 97);
            txtLinkText.Size = new Size(230, 20);
            txtLinkText.MaxLength = 50;

            btnOK.Text = "OK";
            btnOK.Location = new Point(184, 132);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(265, 132);
            btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(356, 166);
            Controls.AddRange(new Control[] { lblOrigin, txtOrigin, lblDestination, txtDestination, lblCondition, cboCondition,
                lblLinkText, txtLinkText, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmLinkCreator";
            Text = "Link properties";
            Load += new EventHandler(frmLinkCreator_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void frmLinkCreator_Load(object sender, EventArgs e)
        {
            try
            {
                if (oDsCopy != null && oDsCopy.Tables.Count > 0)
                {
                    DataTable oDt = oDsCopy.Tables[0];
                    // The key column is WF_TEAM_ID only when the table has it and lacks WF_ID;
                    // otherwise it is WF_ID. For example iWfId 7 and iLinkId 3 give the filter
                    // "WF_ID = 7 AND LINK_ID = 3".
                    string sKey = oDt.Columns.Contains("WF_TEAM_ID") && !oDt.Columns.Contains("WF_ID") ? "WF_TEAM_ID" : "WF_ID";
                    DataRow[] aoRows = oDt.Select(sKey + " = " + iWfId + " AND LINK_ID = " + iLinkId);
                    // Only the first matching row is edited.
                    if (aoRows.Length > 0)
                        oDrLink = aoRows[0];
                    // The copy is edited here, so its columns may all be written.
                    foreach (DataColumn oCol in oDt.Columns)
                        oCol.ReadOnly = false;
                }
                if (oDrLink == null)
                {
                    MessageBox.Show("The link is not found in the design.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // A missing link makes the dialog read-only.
                    bEditable = false;
                }
                else
                {
                    txtLinkText.Text = oDrLink.Table.Columns.Contains("LINK_TEXT") ? oDrLink["LINK_TEXT"].ToString().Trim() : string.Empty;
                    // A stored LINK_TYPE of "1" selects NO (index 1); any other value, or a
                    // missing column, selects YES.
                    cboCondition.SelectedIndex = (oDrLink.Table.Columns.Contains("LINK_TYPE") && oDrLink["LINK_TYPE"].ToString().Trim() == "1") ? 1 : 0;
                }

                // The branch is chosen only for a link leaving a conditional stage.
                lblCondition.Enabled = iLinkType == 1;
                // Both conditions must hold: a conditional origin and an editable link.
                cboCondition.Enabled = iLinkType == 1 && bEditable;
                txtLinkText.ReadOnly = !bEditable;
                btnOK.Enabled = bEditable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "frmLinkCreator_Load", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void cboCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Focused check keeps the SelectedIndex set during load from overwriting the
            // stored link text; only a user's change puts "YES" or "NO" into the text.
            if (cboCondition.Focused && cboCondition.SelectedItem != null)
                txtLinkText.Text = cboCondition.SelectedItem.ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a row, OK does nothing and the dialog stays open.
                if (oDrLink == null)
                    return;
                if (oDrLink.Table.Columns.Contains("LINK_TEXT"))
                    oDrLink["LINK_TEXT"] = txtLinkText.Text.Trim();
                // LINK_TYPE is written only when the branch could be chosen, so other links keep
                // their stored type.
                if (iLinkType == 1 && oDrLink.Table.Columns.Contains("LINK_TYPE"))
                    oDrLink["LINK_TYPE"] = cboCondition.SelectedIndex == 1 ? 1 : 0;
                if (oDrLink.Table.Columns.Contains("LAST_EDITED_BY"))
                    oDrLink["LAST_EDITED_BY"] = oTools.LoginName;
                if (oDrLink.Table.Columns.Contains("LAST_EDITED_ON"))
                    oDrLink["LAST_EDITED_ON"] = new cWorkFlow(ref oTools).CurrentDate();
                // A new link keeps "A" so it is still inserted; a stored one is updated.
                if (oDrLink.Table.Columns.Contains("ROW_STATUS") && oDrLink["ROW_STATUS"].ToString().Trim() != "A")
                    oDrLink["ROW_STATUS"] = "U";
                // Set only after every write succeeded, right before closing.
                mbReturnValid = true;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Some columns may already have been written into the copy; clearing the flag
                // tells the caller not to use it.
                mbReturnValid = false;
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion
    }
}
