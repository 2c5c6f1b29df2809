/*
 * Lets the user tick which distribution lists belong to one stage of one workflow team and stores
 * that choice. On load, two queries run together: one reads every list ordered by name, the other
 * reads the list ids already stored for this team and stage, and each list becomes a checkbox item
 * that starts ticked when its id is among the stored ones. Save deletes the stage's stored rows
 * and inserts one row per ticked item, then closes with OK; on failure the message is shown and
 * logged and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Assigns distribution lists (DISTRIBUTION_LIST_MSTR) to a stage of a workflow team: the
    /// users of a ticked list receive the stage's mails. The choice is saved in
    /// WF_TEAM_STAGE_DL_DET when the user clicks Save.
    /// </summary>
    public class frmAssignDistributionList : Form
    {
        #region Members
        private Tools oTools;
        /// <summary>
        /// Team and stage ids are fixed at construction; Save stays disabled unless both are
        /// positive.
        /// </summary>
        private int iWfTeamId = 0;
        private int iStageId = 0;
        private CheckedListBox clbLists;
        private Button btnSave;
        private Button btnClose;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens the distribution lists of stage iStageId of team iWfTeamId.
        /// </summary>
        public frmAssignDistributionList(int iWfTeamId, int iStageId, ref Tools roTools)
        {
            oTools = roTools;
            this.iWfTeamId = iWfTeamId;
            this.iStageId = iStageId;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            clbLists = new CheckedListBox();
            btnSave = new Button();
            btnClose = new Button();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            SuspendLayout();

            clbLists.Dock = DockStyle.Fill;
            clbLists.CheckOnClick = true;
            clbLists.DisplayMember = "Value";

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            btnSave.Text = "Save";
            btnSave.Click += new EventHandler(btnSave_Click);
            pnlButtons.Controls.Add(btnClose);
            pnlButtons.Controls.Add(btnSave);

            CancelButton = btnClose;
            ClientSize = new Size(340, 320);
            Controls.Add(clbLists);
            Controls.Add(pnlButtons);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmAssignDistributionList";
            Text = "Assign distribution lists";
            Load += new EventHandler(frmAssignDistributionList_Load);
            ResumeLayout(false);
        }
        #endregion

        #region Events
        private void frmAssignDistributionList_Load(object sender, EventArgs e)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                // Both statements use the same parameters $1 and $2, and the tables of oDs follow
                // the order of this array: table 0 holds all lists, table 1 the stored ids.
                string[] saSql = new string[] {
                    "SELECT DL_ID, DL_NAME FROM DISTRIBUTION_LIST_MSTR ORDER BY DL_NAME",
                    "SELECT DL_ID FROM WF_TEAM_STAGE_DL_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2" };
                // Any result other than 1 is treated as failure, with sErr giving the text shown
                // to the user.
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, iWfTeamId, iStageId) != 1)
                    throw new Exception(sErr);
                List<int> lstAssigned = new List<int>();
                foreach (DataRow oDr in oDs.Tables[1].Rows)
                    lstAssigned.Add(oTools.ConvertToInt(oDr["DL_ID"].ToString()));
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    int iListId = oTools.ConvertToInt(oDr["DL_ID"].ToString());
                    // The item is a KeyValuePair so the list shows Value (the name, through
                    // DisplayMember) while Key keeps the id that Save writes.
                    clbLists.Items.Add(new KeyValuePair<int, string>(iListId, oDr["DL_NAME"].ToString()), lstAssigned.Contains(iListId));
                }
                // For example team 5 with stage 0 still shows the lists, but Save stays disabled.
                btnSave.Enabled = iWfTeamId > 0 && iStageId > 0;
            }
            catch (Exception ex)
            {
                // After a failed load the list may be partial, so Save is disabled to keep it from
                // overwriting the stored choice.
                btnSave.Enabled = false;
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "frmAssignDistributionList_Load");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                List<KeyValuePair<string, object[]>> lstSql = new List<KeyValuePair<string, object[]>>();
                // The delete comes first so the inserts replace the stored set; with nothing
                // ticked only the delete is sent, which clears the stage's lists.
                lstSql.Add(new KeyValuePair<string, object[]>("DELETE FROM WF_TEAM_STAGE_DL_DET WHERE WF_TEAM_ID = $1 AND STAGE_ID = $2", new object[] { iWfTeamId, iStageId }));
                // The cast holds because every item added on load is a KeyValuePair<int, string>.
                foreach (KeyValuePair<int, string> oItem in clbLists.CheckedItems)
                    lstSql.Add(new KeyValuePair<string, object[]>("INSERT INTO WF_TEAM_STAGE_DL_DET (WF_TEAM_ID, STAGE_ID, DL_ID) VALUES ($1, $2, $3)", new object[] { iWfTeamId, iStageId, oItem.Key }));
                if (oTools.ExecuteParams(lstSql, ref sErr) < 0)
                    throw new Exception(sErr);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "btnSave_Click");
            }
        }
        #endregion

        #region Methods
        private void LogError(Exception ex, string sFunction)
        {
            // A failure while logging is swallowed so the error report cannot raise a second
            // exception out of an event handler.
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
