/*
 * Shows the calendars of CALENDAR_MSTR in a read-only, one-column grid and lets the user pick one.
 * Load binds the query result as the grid's data source. OK, Enter through AcceptButton, or a
 * double-click on a data row copies the id and name of the current row into the fields behind
 * CalenderId and Calendername and closes with OK. Cancel leaves them at -1 and empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Picks the working calendar used to count an escalation period. After OK, CalenderId and
    /// Calendername hold the picked calendar; otherwise they stay -1 and empty.
    /// </summary>
    public class frmCalendarUserList : Form
    {
        #region Members
        private Tools oTools;
        /// <summary>
        /// Stays -1 unless OK finds a bound current row.
        /// </summary>
        private int iCalendarId = -1;
        private string sCalendarName = string.Empty;
        private DataGridView dgvCalendars;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        /// <summary>Id of the picked calendar; -1 when none was picked.</summary>
        public int CalenderId
        {
            get { return iCalendarId; }
        }

        /// <summary>Name of the picked calendar; empty when none was picked.</summary>
        public string Calendername
        {
            get { return sCalendarName; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the calendar picker.
        /// </summary>
        public frmCalendarUserList(ref Tools roTools)
        {
            oTools = roTools;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            dgvCalendars = new DataGridView();
            btnOK = new Button();
            btnCancel = new Button();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)dgvCalendars).BeginInit();
            SuspendLayout();

            dgvCalendars.Dock = DockStyle.Fill;
            dgvCalendars.ReadOnly = true;
            dgvCalendars.AllowUserToAddRows = false;
            dgvCalendars.AllowUserToDeleteRows = false;
            dgvCalendars.AutoGenerateColumns = false;
            dgvCalendars.MultiSelect = false;
            dgvCalendars.RowHeadersVisible = false;
            dgvCalendars.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCalendars.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewTextBoxColumn oCol = new DataGridViewTextBoxColumn();
            oCol.DataPropertyName = "CALENDAR_NAME";
            oCol.HeaderText = "Calendar";
            dgvCalendars.Columns.Add(oCol);
            dgvCalendars.CellDoubleClick += new DataGridViewCellEventHandler(dgvCalendars_CellDoubleClick);

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(340, 300);
            Controls.Add(dgvCalendars);
            Controls.Add(pnlButtons);
            MinimizeBox = false;
            ShowInTaskbar = false;
            Name = "frmCalendarUserList";
            Text = "Select calendar";
            Load += new EventHandler(frmCalendarUserList_Load);
            ((System.ComponentModel.ISupportInitialize)dgvCalendars).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Events
        private void frmCalendarUserList_Load(object sender, EventArgs e)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                string[] saSql = new string[] { "*,SELECT CALENDAR_ID, CALENDAR_NAME FROM CALENDAR_MSTR ORDER BY CALENDAR_NAME" };
                // A result other than 1 is a failure: the grid stays empty, so a later OK asks for
                // a selection.
                if (oTools.GetData(oTools.Native, saSql, ref oDs, ref sErr) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Columns are not generated, so only CALENDAR_NAME is shown, yet each row's
                // DataRowView still carries CALENDAR_ID for btnOK_Click.
                if (oDs.Tables.Count > 0)
                    dgvCalendars.DataSource = oDs.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "frmCalendarUserList_Load", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void dgvCalendars_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, so double-clicking a header does not pick
            // anything.
            if (e.RowIndex >= 0)
                btnOK_Click(sender, EventArgs.Empty);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // CurrentRow is null when the grid is empty, for example after a failed load.
                if (dgvCalendars.CurrentRow == null || !(dgvCalendars.CurrentRow.DataBoundItem is DataRowView))
                {
                    MessageBox.Show("Select a calendar.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DataRow oDr = ((DataRowView)dgvCalendars.CurrentRow.DataBoundItem).Row;
                iCalendarId = oTools.ConvertToInt(oDr["CALENDAR_ID"].ToString());
                sCalendarName = oDr["CALENDAR_NAME"].ToString();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Errors here are only logged, with no message, and the dialog stays open.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion
    }
}
