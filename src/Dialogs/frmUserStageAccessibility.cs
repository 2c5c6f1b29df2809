/*
 * Shows the user accessibility rows of a stage in a grid and, when bEditable is true, lets them be
 * edited. Load reads UserAccessibility and iExtendAccessibility, so the caller sets both before
 * showing the dialog. The grid is bound to a copy of the DataSet. Its property column is read
 * only, and the ALLOW and MANDATORY columns become check boxes when they exist. Each click is
 * committed at once, and clearing ALLOW also clears MANDATORY. OK accepts the edits on the copy,
 * makes the copy the new UserAccessibility, and stores the check box as 1 or 0.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Shows the user accessibility settings of a stage (table USERACCESSIBILITY: PROPERTY_NAME,
    /// ALLOW, MANDATORY) and, when editable, lets the user change them and whether the access
    /// extends to forwarded users. The caller reads UserAccessibility and iExtendAccessibility back.
    /// </summary>
    public class frmUserStageAccessibility : Form
    {
        #region Members
        /// <summary>1 when the access extends to the users the item is forwarded to.</summary>
        public int iExtendAccessibility = 0;

        private Tools oTools;
        private bool bEditable = false;
        private DataSet oDsAccessibility = null;
        /// <summary>
        /// Stays null when no settings were given. OK then leaves UserAccessibility as it was.
        /// </summary>
        private DataSet oDsWork = null;
        private DataGridView dgvAccessibility;
        private CheckBox chkExtend;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        /// <summary>The accessibility settings shown and, after OK, changed.</summary>
        public DataSet UserAccessibility
        {
            get { return oDsAccessibility; }
            set { oDsAccessibility = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the dialog; bEditable false shows the settings read only.
        /// </summary>
        public frmUserStageAccessibility(bool bEditable, ref Tools roTools)
        {
            oTools = roTools;
            this.bEditable = bEditable;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            dgvAccessibility = new DataGridView();
            chkExtend = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)dgvAccessibility).BeginInit();
            SuspendLayout();

            dgvAccessibility.Dock = DockStyle.Fill;
            dgvAccessibility.AllowUserToAddRows = false;
            dgvAccessibility.AllowUserToDeleteRows = false;
            dgvAccessibility.AutoGenerateColumns = false;
            dgvAccessibility.RowHeadersVisible = false;
            dgvAccessibility.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvAccessibility.CurrentCellDirtyStateChanged += new EventHandler(dgvAccessibility_CurrentCellDirtyStateChanged);
            dgvAccessibility.CellValueChanged += new DataGridViewCellEventHandler(dgvAccessibility_CellValueChanged);
            dgvAccessibility.DataError += new DataGridViewDataErrorEventHandler(dgvAccessibility_DataError);

            chkExtend.Dock = DockStyle.Bottom;
            chkExtend.Text = "Extend the access to the users the item is forwarded to";
            chkExtend.Padding = new Padding(6, 0, 0, 0);
            chkExtend.Height = 26;

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);

            CancelButton = btnCancel;
            ClientSize = new Size(460, 380);
            Controls.Add(dgvAccessibility);
            Controls.Add(chkExtend);
            Controls.Add(pnlButtons);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmUserStageAccessibility";
            Text = "User accessibility";
            Load += new EventHandler(frmUserStageAccessibility_Load);
            ((System.ComponentModel.ISupportInitialize)dgvAccessibility).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Events
        private void frmUserStageAccessibility_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the value exactly 1 ticks the box.
                chkExtend.Checked = iExtendAccessibility == 1;
                chkExtend.Enabled = bEditable;
                // A read-only dialog cannot return OK. Only Cancel closes it.
                btnOK.Enabled = bEditable;
                // With no table the grid stays empty, but in editable mode OK still saves
                // iExtendAccessibility.
                if (oDsAccessibility == null || oDsAccessibility.Tables.Count == 0)
                    return;

                // The grid works on a copy, so Cancel leaves the caller's settings as they were.
                oDsWork = oDsAccessibility.Copy();
                DataTable oDt = AccessTable(oDsWork);

                DataGridViewTextBoxColumn oName = new DataGridViewTextBoxColumn();
                oName.DataPropertyName = "PROPERTY_NAME";
                oName.HeaderText = "Property";
                oName.ReadOnly = true;
                // With the default fill weight of 100 on the flag columns, the property column
                // gets about twice their width.
                oName.FillWeight = 200;
                dgvAccessibility.Columns.Add(oName);
                if (oDt.Columns.Contains("ALLOW"))
                    dgvAccessibility.Columns.Add(FlagColumn(oDt.Columns["ALLOW"], "Allow"));
                if (oDt.Columns.Contains("MANDATORY"))
                    dgvAccessibility.Columns.Add(FlagColumn(oDt.Columns["MANDATORY"], "Mandatory"));

                dgvAccessibility.ReadOnly = !bEditable;
                // AutoGenerateColumns is false, so only the columns added above are shown.
                dgvAccessibility.DataSource = oDt;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "frmUserStageAccessibility_Load", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void dgvAccessibility_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box cell commits its value only when the edit is committed. Committing as
            // soon as the cell turns dirty makes CellValueChanged fire on the click.
            if (dgvAccessibility.IsCurrentCellDirty)
                dgvAccessibility.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// A property that is no longer allowed cannot stay mandatory.
        /// </summary>
        private void dgvAccessibility_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A row index of -1 is the header. Only changes to ALLOW matter here.
                if (e.RowIndex < 0 || dgvAccessibility.Columns[e.ColumnIndex].DataPropertyName != "ALLOW")
                    return;
                DataRowView oRow = dgvAccessibility.Rows[e.RowIndex].DataBoundItem as DataRowView;
                if (oRow == null || !oRow.Row.Table.Columns.Contains("MANDATORY"))
                    return;
                // Example: unticking ALLOW also sets MANDATORY to 0 (false for a bool column).
                // Ticking ALLOW again does not bring MANDATORY back.
                if (!IsSet(oRow.Row["ALLOW"]))
                    oRow.Row["MANDATORY"] = Convert.ChangeType(0, oRow.Row.Table.Columns["MANDATORY"].DataType);
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "dgvAccessibility_CellValueChanged", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void dgvAccessibility_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Values the cell cannot show, such as a flag other than the true or false value, do
            // not raise an error dialog.
            e.ThrowException = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Pushes an edit still open in the grid into the bound row.
                dgvAccessibility.EndEdit();
                if (oDsWork != null)
                {
                    // Marks the edited rows as Unchanged in the DataSet handed back.
                    AccessTable(oDsWork).AcceptChanges();
                    // The caller's original DataSet is left untouched. The edits are only in the
                    // object this property now returns.
                    oDsAccessibility = oDsWork;
                }
                iExtendAccessibility = chkExtend.Checked ? 1 : 0;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "btnOK_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion

        #region Methods
        private static DataTable AccessTable(DataSet oDs)
        {
            // Falls back to the first table. Load calls this only after checking that a table
            // exists.
            return oDs.Tables.Contains("USERACCESSIBILITY") ? oDs.Tables["USERACCESSIBILITY"] : oDs.Tables[0];
        }

        /// <summary>
        /// A check box column for a 0/1 flag column of whatever type the table gives it.
        /// </summary>
        private static DataGridViewCheckBoxColumn FlagColumn(DataColumn oCol, string sCaption)
        {
            DataGridViewCheckBoxColumn oFlag = new DataGridViewCheckBoxColumn();
            oFlag.DataPropertyName = oCol.ColumnName;
            oFlag.HeaderText = sCaption;
            // The true and false values match the column type so that binding writes back values
            // of that type, for example int 1 and 0 for an int column.
            if (oCol.DataType == typeof(bool))
            {
                oFlag.TrueValue = true;
                oFlag.FalseValue = false;
            }
            else if (oCol.DataType == typeof(string))
            {
                oFlag.TrueValue = "1";
                oFlag.FalseValue = "0";
            }
            else
            {
                oFlag.TrueValue = Convert.ChangeType(1, oCol.DataType);
                oFlag.FalseValue = Convert.ChangeType(0, oCol.DataType);
            }
            // A null flag shows as an indeterminate box.
            oFlag.IndeterminateValue = DBNull.Value;
            return oFlag;
        }

        private static bool IsSet(object oValue)
        {
            if (oValue == null || oValue == DBNull.Value) return false;
            // After invariant formatting and trimming, only "1" and "true" (any case) count as
            // set, so a bool true reads as "True" and counts.
            string sValue = Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture).Trim();
            return sValue == "1" || sValue.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
