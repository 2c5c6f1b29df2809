/*
 * Dialog that edits one row of manual-workflow stages and writes it to WF_UNGUIDED_STAGE_MSTR.
 * Load fills the name box and the approval box from whichever of the row's columns exist. OK
 * checks that no other stage uses the name, then inserts a new stage with the next id or updates
 * the existing one. Only after the database write succeeds are the values copied back into the
 * row. The caller must set oDtRow between construction and showing the dialog, since Load reads
 * it; with no row, OK stays disabled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Adds or edits a stage of the manual (unguided) workflows. The caller hands the row in
    /// oDtRow (a detached new row, or the row of the stage); on OK the stage is stored in
    /// WF_UNGUIDED_STAGE_MSTR, the row holds its values (a new stage gets its id) and
    /// DialogResult is OK.
    /// </summary>
    public class frmUnguidedWfStageEntry : Form
    {
        #region Members
        /// <summary>The stage row edited.</summary>
        public DataRow oDtRow = null;

        private Tools oTools;
        private Label lblStageName;
        private TextBox txtStageName;
        private CheckBox chkApproval;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the entry form; the caller sets oDtRow before showing it.
        /// </summary>
        public frmUnguidedWfStageEntry(ref Tools roTools)
        {
            oTools = roTools;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lblStageName = new Label();
            txtStageName = new TextBox();
            chkApproval = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblStageName.Text = "Stage name";
            lblStageName.Location = new Point(12, 16);
            lblStageName.AutoSize = true;
            txtStageName.Location = new Point(92, 13);
            txtStageName.Size = new Size(250, 20);
            txtStageName.MaxLength = 100;

            chkApproval.Text = "Approval stage";
            chkApproval.Location = new Point(92, 42);
            chkApproval.AutoSize = true;

            btnOK.Text = "OK";
            btnOK.Location = new Point(186, 74);
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(267, 74);
            btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(356, 108);
            Controls.AddRange(new Control[] { lblStageName, txtStageName, chkApproval, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmUnguidedWfStageEntry";
            Text = "Manual workflow stage";
            Load += new EventHandler(frmUnguidedWfStageEntry_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void frmUnguidedWfStageEntry_Load(object sender, EventArgs e)
        {
            try
            {
                if (oDtRow == null)
                {
                    btnOK.Enabled = false;
                    return;
                }
                if (oDtRow.Table.Columns.Contains("STAGE_NAME"))
                    txtStageName.Text = oDtRow["STAGE_NAME"].ToString();
                // The approval box is shown only when the row has an APPROVAL_OF_STAGE column, and
                // is checked only when that value converts to 1.
                chkApproval.Visible = oDtRow.Table.Columns.Contains("APPROVAL_OF_STAGE");
                if (chkApproval.Visible)
                    chkApproval.Checked = oTools.ConvertToInt(oDtRow["APPROVAL_OF_STAGE"].ToString()) == 1;
            }
            catch (Exception ex)
            {
                LogError(ex, "frmUnguidedWfStageEntry_Load");
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                string sName = txtStageName.Text.Trim();
                if (sName.Length == 0)
                {
                    MessageBox.Show("Enter the stage name.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtStageName.Focus();
                    return;
                }
                // A row is new when it is detached or its STAGE_ID is empty, as a DBNull id gives
                // an empty string; a new stage checks names against id 0.
                bool bNew = oDtRow.RowState == DataRowState.Detached || oDtRow["STAGE_ID"].ToString().Trim().Length == 0;
                int iStageId = bNew ? 0 : oTools.ConvertToInt(oDtRow["STAGE_ID"].ToString());
                int iApproval = chkApproval.Checked ? 1 : 0;

                // Stage names are unique.
                DataSet oDs = new DataSet();
                // Both queries run in one call and return two tables: the count of other stages
                // whose upper-cased name equals this one, so 'Review' clashes with an existing
                // 'REVIEW', and the next id, one above the highest, e.g. 8 when the highest is 7,
                // or 1 for an empty table.
                string[] saCheck = new string[] {
                    "SELECT COUNT(*) AS CNT FROM WF_UNGUIDED_STAGE_MSTR WHERE UPPER(STAGE_NAME) = $1 AND STAGE_ID <> $2",
                    "SELECT ISNULL(MAX(STAGE_ID),0) + 1 AS NEXT_ID FROM WF_UNGUIDED_STAGE_MSTR" };
                // A failed query throws, so the catch shows sErr, logs it, and the dialog stays
                // open.
                if (oTools.QueryParams(saCheck, ref oDs, ref sErr, sName.ToUpperInvariant(), iStageId) != 1)
                    throw new Exception(sErr);
                if (oTools.ConvertToInt(oDs.Tables[0].Rows[0]["CNT"].ToString()) > 0)
                {
                    MessageBox.Show("A stage with this name already exists.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string sSql;
                if (bNew)
                {
                    // The next id is used only for a new stage; an edited stage keeps its id.
                    iStageId = oTools.ConvertToInt(oDs.Tables[1].Rows[0]["NEXT_ID"].ToString());
                    sSql = "INSERT INTO WF_UNGUIDED_STAGE_MSTR (STAGE_ID, STAGE_NAME, APPROVAL_OF_STAGE, STAGE_TYPE) VALUES ($1, $2, $3, 0)";
                }
                else
                {
                    sSql = "UPDATE WF_UNGUIDED_STAGE_MSTR SET STAGE_NAME = $2, APPROVAL_OF_STAGE = $3 WHERE STAGE_ID = $1";
                }
                // Both statements take id, name and approval as $1 to $3, so one call serves
                // insert and update; a new stage is stored with STAGE_TYPE 0. A negative result
                // throws with sErr.
                if (oTools.ExecuteParams(sSql, ref sErr, iStageId, sName, iApproval) < 0)
                    throw new Exception(sErr);

                if (bNew)
                    oDtRow["STAGE_ID"] = Convert.ChangeType(iStageId, oDtRow.Table.Columns["STAGE_ID"].DataType);
                oDtRow["STAGE_NAME"] = sName;
                // APPROVAL_OF_STAGE and STAGE_TYPE are converted to their column type, or to int
                // when the column is typed as object; STAGE_TYPE is set only on a new row where it
                // is still DBNull, matching the 0 inserted above.
                if (oDtRow.Table.Columns.Contains("APPROVAL_OF_STAGE"))
                    oDtRow["APPROVAL_OF_STAGE"] = Convert.ChangeType(iApproval, oDtRow.Table.Columns["APPROVAL_OF_STAGE"].DataType == typeof(object) ? typeof(int) : oDtRow.Table.Columns["APPROVAL_OF_STAGE"].DataType);
                if (bNew && oDtRow.Table.Columns.Contains("STAGE_TYPE") && oDtRow["STAGE_TYPE"] == DBNull.Value)
                    oDtRow["STAGE_TYPE"] = Convert.ChangeType(0, oDtRow.Table.Columns["STAGE_TYPE"].DataType == typeof(object) ? typeof(int) : oDtRow.Table.Columns["STAGE_TYPE"].DataType);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "btnOK_Click");
            }
        }
        #endregion

        #region Methods
        private void LogError(Exception ex, string sFunction)
        {
            // Logging failures are swallowed so the error handling itself raises nothing.
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
