/*
 * Dialog that loads the time log of one workflow run through cWorkFlow, from the active or the
 * archived history depending on bOldLog, and lists it per stage and user. The Load handler adds an
 * hh:mm column and fills it for each row from TIME_SPENT, taken as minutes. It also adds the
 * minutes up for the total label, which FormatMinutes formats the same way.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Time log of a workflow run: the time each user spent on each routing, as
    /// cWorkFlow.GetTimeLog returns it (hold time deducted), with the total.
    /// </summary>
    public class frmTimeLog : Form
    {
        #region Members
        private Tools oTools;
        private int iRunId = 0;
        private bool bOldLog = false;
        private DataGridView dgvTimeLog;
        private Label lblTotal;
        private Button btnClose;
        #endregion

        #region Constructor
        /// <summary>
        /// Time log of the active run iRunId (WF_RUN_ROUTING_HISTORY).
        /// </summary>
        public frmTimeLog(ref Tools roTools, int iRunId) : this(ref roTools, iRunId, false)
        {
        }

        /// <summary>
        /// Time log of run iRunId; bOldLog reads the archived history (cWorkFlow.GetOldTimeLog).
        /// </summary>
        internal frmTimeLog(ref Tools roTools, int iRunId, bool bOldLog)
        {
            oTools = roTools;
            this.iRunId = iRunId;
            this.bOldLog = bOldLog;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            dgvTimeLog = new DataGridView();
            lblTotal = new Label();
            btnClose = new Button();
            Panel pnlBottom = new Panel();
            ((System.ComponentModel.ISupportInitialize)dgvTimeLog).BeginInit();
            SuspendLayout();

            dgvTimeLog.Dock = DockStyle.Fill;
            dgvTimeLog.ReadOnly = true;
            dgvTimeLog.AllowUserToAddRows = false;
            dgvTimeLog.AllowUserToDeleteRows = false;
            dgvTimeLog.AutoGenerateColumns = false;
            dgvTimeLog.RowHeadersVisible = false;
            dgvTimeLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvTimeLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvTimeLog.Columns.Add(TextColumn("STAGE_NAME", "Stage"));
            dgvTimeLog.Columns.Add(TextColumn("SENT_TO", "Login name"));
            dgvTimeLog.Columns.Add(TextColumn("USER_NAME", "User name"));
            dgvTimeLog.Columns.Add(TextColumn("TIME_SPENT_HH_MM", "Time spent (hh:mm)"));

            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Size = new Size(600, 40);
            lblTotal.Location = new Point(10, 12);
            lblTotal.AutoSize = true;
            btnClose.Text = "Close";
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.Location = new Point(510, 8);
            btnClose.DialogResult = DialogResult.Cancel;
            pnlBottom.Controls.Add(lblTotal);
            pnlBottom.Controls.Add(btnClose);

            CancelButton = btnClose;
            ClientSize = new Size(600, 360);
            Controls.Add(dgvTimeLog);
            Controls.Add(pnlBottom);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmTimeLog";
            Text = "Time log";
            Load += new EventHandler(frmTimeLog_Load);
            ((System.ComponentModel.ISupportInitialize)dgvTimeLog).EndInit();
            ResumeLayout(false);
        }

        private static DataGridViewTextBoxColumn TextColumn(string sField, string sCaption)
        {
            DataGridViewTextBoxColumn oCol = new DataGridViewTextBoxColumn();
            oCol.DataPropertyName = sField;
            oCol.HeaderText = sCaption;
            oCol.Name = sField;
            return oCol;
        }
        #endregion

        #region Events
        private void frmTimeLog_Load(object sender, EventArgs e)
        {
            DataSet oDsTimeLog = new DataSet();
            string sErr = string.Empty;
            int iRetVal = -1;
            try
            {
                cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
                if (bOldLog)
                    iRetVal = oWorkFlow.GetOldTimeLog(iRunId, ref oDsTimeLog, ref sErr);
                else
                    iRetVal = oWorkFlow.GetTimeLog(iRunId, ref oDsTimeLog, ref sErr);
                // Any result other than 1 shows sErr and leaves the grid empty.
                if (iRetVal != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                DataTable oDt = oDsTimeLog.Tables[0];
                // The column is added when the log lacks it, since the grid's fourth column binds
                // to it.
                if (!oDt.Columns.Contains("TIME_SPENT_HH_MM"))
                    oDt.Columns.Add("TIME_SPENT_HH_MM", typeof(string));
                double dTotal = 0;
                foreach (DataRow oDr in oDt.Rows)
                {
                    double dMinutes = 0;
                    // TIME_SPENT is read with the invariant culture; a DBNull or unparsable value
                    // counts as 0 minutes, and negative values are raised to 0 so they cannot
                    // lower the total.
                    double.TryParse(Convert.ToString(oDr["TIME_SPENT"], CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out dMinutes);
                    if (dMinutes < 0) dMinutes = 0;
                    // The total adds the unrounded minutes and is rounded once, so two rows of 0.4
                    // each show 00:00 while the total shows 00:01.
                    dTotal += dMinutes;
                    oDr["TIME_SPENT_HH_MM"] = FormatMinutes(dMinutes);
                }
                // Marks the filled-in column values as unchanged data before the table is bound.
                oDt.AcceptChanges();
                dgvTimeLog.DataSource = oDt;
                lblTotal.Text = "Total time spent: " + FormatMinutes(dTotal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "frmTimeLog_Load", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Minutes as hh:mm, e.g. 125 gives "02:05".
        /// </summary>
        private static string FormatMinutes(double dMinutes)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4; hours are not
            // wrapped at 24, so 1500 minutes give 25:00 and 6000 give 100:00.
            long lMinutes = (long)Math.Round(dMinutes);
            return (lMinutes / 60).ToString("00", CultureInfo.InvariantCulture) + ":" + (lMinutes % 60).ToString("00", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
