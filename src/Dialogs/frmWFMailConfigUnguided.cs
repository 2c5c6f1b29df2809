/*
 * Edits the mail subject and message for each manual stage, one stage at a time. On Load it reads
 * the stored templates for team 0, source stage 0 and response 0 into oDtMails, marking each row
 * 'O'. It then lists the stages passed in by the caller. Before each change of selected stage,
 * KeepCurrent copies the text boxes into the row of the stage being left, adding an 'A' row or
 * marking an 'O' row 'U', and ShowStage then shows the new stage. Save turns each row not marked
 * 'O' into a delete, plus an insert when there is text, and sends the whole list in one
 * ExecuteParams call.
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
    /// Mail templates of the manual (unguided) workflow stages: the subject and message of the
    /// mail sent when an item is sent to a stage. Unguided sending has no team, so the
    /// templates are kept in WF_TEAM_MAIL_MAPPING_DTLS under team 0, from any stage (0) to
    /// the stage, response 0.
    /// </summary>
    public class frmWFMailConfigUnguided : Form
    {
        #region Members
        /// <summary>
        /// Team id under which these templates are read and written; it is bound as $1 in every
        /// query of this form.
        /// </summary>
        private const int iUNGUIDED_TEAM = 0;

        private Tools oTools;
        /// <summary>
        /// The caller's stage set (STAGE_ID, optional STAGE_NAME); it is read only on Load to fill
        /// the list.
        /// </summary>
        private DataSet oDsStages = null;
        /// <summary>
        /// Template rows as loaded, plus rows added while editing; each row is found by its
        /// DESTINATION_STAGE_ID through MailRow.
        /// </summary>
        private DataTable oDtMails = null;
        /// <summary>
        /// -1 means no stage is shown: KeepCurrent then stores nothing and ShowStage leaves both
        /// text boxes disabled.
        /// </summary>
        private int iCurrentStage = -1;
        /// <summary>
        /// Set while the stage list is filled on Load so the selection handler does nothing until
        /// the list is complete.
        /// </summary>
        private bool bLoading = false;

        private ListBox lstStages;
        private Label lblSubject;
        private TextBox txtSubject;
        private Label lblMessage;
        private TextBox txtMessage;
        private Button btnSave;
        private Button btnClose;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens the templates of the stages in roDsStages (STAGE_ID, STAGE_NAME).
        /// </summary>
        public frmWFMailConfigUnguided(ref Tools roTools, ref DataSet roDsStages)
        {
            oTools = roTools;
            oDsStages = roDsStages;
            InitializeComponent();
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            lstStages = new ListBox();
            lblSubject = new Label();
            txtSubject = new TextBox();
            lblMessage = new Label();
            txtMessage = new TextBox();
            btnSave = new Button();
            btnClose = new Button();
            SuspendLayout();

            lstStages.Location = new Point(10, 10);
            lstStages.Size = new Size(180, 330);
            lstStages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstStages.DisplayMember = "Value";
            lstStages.SelectedIndexChanged += new EventHandler(lstStages_SelectedIndexChanged);

            lblSubject.Text = "Subject";
            lblSubject.Location = new Point(200, 13);
            lblSubject.AutoSize = true;
            txtSubject.Location = new Point(260, 10);
            txtSubject.Size = new Size(330, 20);
            txtSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            lblMessage.Text = "Message";
            lblMessage.Location = new Point(200, 42);
            lblMessage.AutoSize = true;
            txtMessage.Location = new Point(260, 39);
            txtMessage.Size = new Size(330, 301);
            txtMessage.Multiline = true;
            txtMessage.AcceptsReturn = true;
            txtMessage.ScrollBars = ScrollBars.Both;
            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnSave.Text = "Save";
            btnSave.Location = new Point(434, 350);
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSave.Click += new EventHandler(btnSave_Click);
            btnClose.Text = "Close";
            btnClose.Location = new Point(515, 350);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;

            CancelButton = btnClose;
            ClientSize = new Size(600, 384);
            Controls.AddRange(new Control[] { lstStages, lblSubject, txtSubject, lblMessage, txtMessage, btnSave, btnClose });
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmWFMailConfigUnguided";
            Text = "Manual workflow mail configuration";
            Load += new EventHandler(frmWFMailConfigUnguided_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void frmWFMailConfigUnguided_Load(object sender, EventArgs e)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                string[] saSql = new string[] { "SELECT DESTINATION_STAGE_ID, SUBJECT, MESSAGE FROM WF_TEAM_MAIL_MAPPING_DTLS WHERE WF_TEAM_ID = $1" +
                    " AND SOURCE_STAGE_ID = 0 AND RESPONSE = 0" };
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, iUNGUIDED_TEAM) != 1)
                    throw new Exception(sErr);
                oDtMails = oDs.Tables[0];
                // ROW_STATUS carries the edit state ('O' unchanged, 'A' added, 'U' changed); Save
                // acts only on rows that are not 'O'.
                if (!oDtMails.Columns.Contains("ROW_STATUS"))
                    oDtMails.Columns.Add("ROW_STATUS", typeof(string));
                foreach (DataRow oDr in oDtMails.Rows)
                    oDr["ROW_STATUS"] = "O";
                // Clears the RowState changes made by the status loop, so change tracking rests on
                // ROW_STATUS alone.
                oDtMails.AcceptChanges();

                bLoading = true;
                if (oDsStages != null && oDsStages.Tables.Count > 0 && oDsStages.Tables[0].Columns.Contains("STAGE_ID"))
                {
                    foreach (DataRow oDr in oDsStages.Tables[0].Rows)
                    {
                        // Reading values from a deleted row throws, so such stages are left out of
                        // the list.
                        if (oDr.RowState == DataRowState.Deleted)
                            continue;
                        int iStageId = oTools.ConvertToInt(oDr["STAGE_ID"].ToString());
                        // Without a STAGE_NAME column the id is shown as the name, e.g. stage 7 is
                        // listed as "7".
                        string sName = oDsStages.Tables[0].Columns.Contains("STAGE_NAME") ? oDr["STAGE_NAME"].ToString() : iStageId.ToString();
                        lstStages.Items.Add(new KeyValuePair<int, string>(iStageId, sName));
                    }
                }
                bLoading = false;
                btnSave.Enabled = lstStages.Items.Count > 0;
                // Setting index 0 raises SelectedIndexChanged (bLoading is already false), which
                // shows the first stage; with no stages, ShowStage(-1) clears and disables the
                // boxes.
                if (lstStages.Items.Count > 0)
                    lstStages.SelectedIndex = 0;
                else
                    ShowStage(-1);
            }
            catch (Exception ex)
            {
                // The stage loop can throw after bLoading was set, so it is reset here or the list
                // would stay inert.
                bLoading = false;
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "frmWFMailConfigUnguided_Load");
            }
        }

        private void lstStages_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (bLoading)
                    return;
                // Must run before ShowStage, which replaces iCurrentStage and the text; in the
                // other order the typed text would be lost.
                KeepCurrent();
                ShowStage(lstStages.SelectedItem == null ? -1 : ((KeyValuePair<int, string>)lstStages.SelectedItem).Key);
            }
            catch (Exception ex)
            {
                LogError(ex, "lstStages_SelectedIndexChanged");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                // Stores the text of the stage still on screen, which no change of selection has
                // kept yet.
                KeepCurrent();
                List<KeyValuePair<string, object[]>> lstSql = new List<KeyValuePair<string, object[]>>();
                foreach (DataRow oDr in oDtMails.Rows)
                {
                    string sStatus = oDr["ROW_STATUS"].ToString();
                    if (sStatus == "O")
                        continue;
                    int iStageId = oTools.ConvertToInt(oDr["DESTINATION_STAGE_ID"].ToString());
                    // Each changed row is first deleted by its key, so 'A' and 'U' rows take the
                    // same path; the insert is added only when subject or message has text.
                    // Clearing both fields of stage 5 therefore sends only the DELETE and removes
                    // its template.
                    lstSql.Add(new KeyValuePair<string, object[]>("DELETE FROM WF_TEAM_MAIL_MAPPING_DTLS WHERE WF_TEAM_ID = $1" +
                        " AND SOURCE_STAGE_ID = 0 AND RESPONSE = 0 AND DESTINATION_STAGE_ID = $2", new object[] { iUNGUIDED_TEAM, iStageId }));
                    if (oDr["SUBJECT"].ToString().Trim().Length > 0 || oDr["MESSAGE"].ToString().Trim().Length > 0)
                        lstSql.Add(new KeyValuePair<string, object[]>("INSERT INTO WF_TEAM_MAIL_MAPPING_DTLS (WF_TEAM_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, RESPONSE, SUBJECT, MESSAGE) VALUES (" +
                            "$1, 0, $2, 0, $3, $4)", new object[] { iUNGUIDED_TEAM, iStageId, oDr["SUBJECT"].ToString(), oDr["MESSAGE"].ToString() }));
                }
                // Nothing changed: no query is run and no message is shown.
                if (lstSql.Count == 0)
                    return;
                if (oTools.ExecuteParams(lstSql, ref sErr) < 0)
                    throw new Exception(sErr);
                // After a successful save every row is 'O' again, so a second save sends nothing
                // until more is typed.
                foreach (DataRow oDr in oDtMails.Rows)
                    oDr["ROW_STATUS"] = "O";
                oDtMails.AcceptChanges();
                MessageBox.Show("The mail configuration is saved.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "btnSave_Click");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps the subject and message typed for the stage shown.
        /// </summary>
        private void KeepCurrent()
        {
            if (iCurrentStage < 0 || oDtMails == null)
                return;
            DataRow oDr = MailRow(iCurrentStage);
            if (oDr == null)
            {
                // A stage only viewed, or left with blank boxes, gets no new row.
                if (txtSubject.Text.Trim().Length == 0 && txtMessage.Text.Trim().Length == 0)
                    return;
                oDr = oDtMails.NewRow();
                // The id is converted to the column's own type (int when the column is untyped) so
                // the new row matches the loaded ones.
                oDr["DESTINATION_STAGE_ID"] = Convert.ChangeType(iCurrentStage, oDtMails.Columns["DESTINATION_STAGE_ID"].DataType == typeof(object) ? typeof(int) : oDtMails.Columns["DESTINATION_STAGE_ID"].DataType);
                oDr["SUBJECT"] = string.Empty;
                oDr["MESSAGE"] = string.Empty;
                oDr["ROW_STATUS"] = "A";
                oDtMails.Rows.Add(oDr);
            }
            // An 'A' row stays 'A' when edited again; only an 'O' row becomes 'U'.
            if (oDr["SUBJECT"].ToString() != txtSubject.Text || oDr["MESSAGE"].ToString() != txtMessage.Text)
            {
                oDr["SUBJECT"] = txtSubject.Text;
                oDr["MESSAGE"] = txtMessage.Text;
                if (oDr["ROW_STATUS"].ToString() == "O")
                    oDr["ROW_STATUS"] = "U";
            }
        }

        private void ShowStage(int iStageId)
        {
            iCurrentStage = iStageId;
            DataRow oDr = iStageId < 0 ? null : MailRow(iStageId);
            txtSubject.Text = oDr == null ? string.Empty : oDr["SUBJECT"].ToString();
            txtMessage.Text = oDr == null ? string.Empty : oDr["MESSAGE"].ToString();
            txtSubject.Enabled = iStageId >= 0;
            txtMessage.Enabled = iStageId >= 0;
        }

        /// <summary>
        /// Linear search comparing each row's id as an int; the first match is returned, or null
        /// when the stage has no template.
        /// </summary>
        private DataRow MailRow(int iStageId)
        {
            foreach (DataRow oDr in oDtMails.Rows)
                if (oTools.ConvertToInt(oDr["DESTINATION_STAGE_ID"].ToString()) == iStageId)
                    return oDr;
            return null;
        }

        /// <summary>
        /// A failure while logging is swallowed so that reporting one error never raises another
        /// from the handler.
        /// </summary>
        private void LogError(Exception ex, string sFunction)
        {
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
