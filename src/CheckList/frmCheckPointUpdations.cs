/*
 * Loads the checkpoints of one checklist record through CChecklist.GetCheckPoints into a grid,
 * lets the user tick them and add remarks, and saves them through CChecklist.UpdateCheckPointsTRN.
 * The edited rows stay in the public oDsCheckUpdation, so a window that hosts the form can read
 * and save them itself. Loading happens in the constructor, while IsFromBulkRoute is read only in
 * OnLoad, so it must be set before the form is shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace CheckList
{
    /// <summary>
    /// The checkpoints of one checklist record, to tick. Inside the bulk route window
    /// (IsFromBulkRoute 1) that window saves oDsCheckUpdation; shown on its own the form saves
    /// with its Save button.
    /// </summary>
    public class frmCheckPointUpdations : Form
    {
        #region Member Variables
        private Tools oTools;
        private int iChecklistId = -1;
        private bool bEditable = true;
        private DataGridView grdCheckPoints;
        private Label lblChecklist;
        private Panel pnlButtons;
        private Button btnSave;
        private Button btnClose;

        /// <summary>The checkpoints as edited (CHKL_TRN_ID, CHKP_ID, DESCR, IS_MANDATORY, CH_VALUE, REMARKS).</summary>
        public DataSet oDsCheckUpdation = null;
        /// <summary>Id of the checklist record edited.</summary>
        public int iUChecklistTransID = -1;
        /// <summary>1 when the form is embedded in the bulk route window, which saves it.</summary>
        public int IsFromBulkRoute = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// Shows checklist iChecklistId (description sDescription) of record iChecklistTransId;
        /// bEditable false shows it read-only.
        /// </summary>
        public frmCheckPointUpdations(string sDescription, int iChecklistId, int iChecklistTransId, bool bEditable, ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
            // Sets the shared LoginTools only when it is still empty, so CChecklist objects
            // created later without a Tools can reach the database.
            if (CChecklist.LoginTools == null) CChecklist.LoginTools = roTools;
            this.iChecklistId = iChecklistId;
            this.iUChecklistTransID = iChecklistTransId;
            this.bEditable = bEditable;
            this.Text = sDescription;
            lblChecklist.Text = sDescription;
            LoadCheckPoints();
        }
        #endregion

        #region Private Functions
        private void LoadCheckPoints()
        {
            string sErr = string.Empty;
            DataSet oDs = null;
            CChecklist oChecklist = new CChecklist(ref oTools);
            // With iUChecklistTransID -1, GetCheckPoints returns the checklist's checkpoints all
            // unchecked, with CHKL_TRN_ID -1.
            if (oChecklist.GetCheckPoints(iChecklistId, iUChecklistTransID, ref oDs, ref sErr) != 1)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // On failure oDsCheckUpdation stays null and the grid stays empty.
                return;
            }
            oDsCheckUpdation = oDs;
            grdCheckPoints.DataSource = oDsCheckUpdation.Tables[0];
            // GetCheckPoints made the columns writable. Only the grid is locked here when the
            // record is not editable. The Checkpoint column stays read-only in every case.
            grdCheckPoints.ReadOnly = !bEditable;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            pnlButtons.Visible = IsFromBulkRoute != 1;
            // Saving needs an existing record, because UpdateCheckPointsTRN refuses an id below 1
            // with an error.
            btnSave.Enabled = bEditable && iUChecklistTransID > 0;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            int iRetVal = 1;
            // Commits the cell being edited, such as a checkbox just ticked, to the DataTable
            // before it is read; otherwise that last change could be left out of the save.
            grdCheckPoints.EndEdit();
            CChecklist oChecklist = new CChecklist(ref oTools);
            // A dPercentage of 0 makes the completion the share of ticked rows. For example, 3 of
            // 4 ticked gives 75 % and STATUS 0, while 4 of 4 gives STATUS 1.
            if (oChecklist.UpdateCheckPointsTRN(iUChecklistTransID, oDsCheckUpdation, 0, ref iRetVal, ref sErr) != CEnum.ReturnCodes.SUCCESS)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // OK tells the caller, such as frmChecklistStatus, that the values were saved.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.lblChecklist = new Label();
            this.grdCheckPoints = new DataGridView();
            this.pnlButtons = new Panel();
            this.btnSave = new Button();
            this.btnClose = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckPoints)).BeginInit();
            this.SuspendLayout();

            this.lblChecklist.Dock = DockStyle.Top;
            this.lblChecklist.Height = 24;
            this.lblChecklist.TextAlign = ContentAlignment.MiddleLeft;
            this.lblChecklist.Font = new Font(this.Font, FontStyle.Bold);

            this.grdCheckPoints.Dock = DockStyle.Fill;
            this.grdCheckPoints.AutoGenerateColumns = false;
            this.grdCheckPoints.AllowUserToAddRows = false;
            this.grdCheckPoints.AllowUserToDeleteRows = false;
            this.grdCheckPoints.RowHeadersVisible = false;
            this.grdCheckPoints.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewCheckBoxColumn colCheck = new DataGridViewCheckBoxColumn();
            colCheck.DataPropertyName = "CH_VALUE";
            colCheck.HeaderText = "Done";
            colCheck.TrueValue = 1;
            colCheck.FalseValue = 0;
            colCheck.FillWeight = 15;
            DataGridViewTextBoxColumn colDescr = new DataGridViewTextBoxColumn();
            colDescr.DataPropertyName = "DESCR";
            colDescr.HeaderText = "Checkpoint";
            colDescr.ReadOnly = true;
            colDescr.FillWeight = 55;
            DataGridViewTextBoxColumn colRemarks = new DataGridViewTextBoxColumn();
            colRemarks.DataPropertyName = "REMARKS";
            colRemarks.HeaderText = "Remarks";
            colRemarks.FillWeight = 30;
            this.grdCheckPoints.Columns.AddRange(new DataGridViewColumn[] { colCheck, colDescr, colRemarks });

            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 36;
            this.btnSave.Text = "Save";
            this.btnSave.Location = new Point(8, 6);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnClose.Text = "Close";
            this.btnClose.Location = new Point(90, 6);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnClose);

            this.Controls.Add(this.grdCheckPoints);
            this.Controls.Add(this.lblChecklist);
            this.Controls.Add(this.pnlButtons);
            this.ClientSize = new Size(520, 360);
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckPoints)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
