/*
 * Lets the user create or edit a team for workflow iWfId over the workflow diagram drawn by
 * cWorkFlow.Show. The team combo is filled from WF_TEAM_MST, and choosing an entry loads that
 * team's stages, links, users and Cc users into one-table DataSets. For a new team the stages and
 * links come from the design and the user sets start empty. Picking a stage in the list or in the
 * diagram lists its users, and the two user buttons edit them through frmUserList, merging the
 * result back with ROW_STATUS flags. Save checks that the name is unique and, when required, that
 * every stage has users. It then passes these sets, plus empty sets for the other team tables, to
 * cWorkFlow.SaveTeam and reloads with the saved team selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lassalle.Flow;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Builds the teams of a released workflow: the user names a team (or opens one of the
    /// workflow's teams), gives each stage of the design its users and copy (Cc) users and
    /// saves the team through cWorkFlow.SaveTeam (stages and links come from the design).
    /// </summary>
    public class frmWFOrganiser : Form
    {
        #region Members
        private Tools oTools;
        private cWorkFlow oWF;
        private int iWfId = 0;
        private string sWfName = string.Empty;
        /// <summary>
        /// Diagram zoom in percent; Load turns it into a scale factor.
        /// </summary>
        private int iZoom = 100;
        /// <summary>
        /// Id of the team being edited, 0 for a new team. It excludes the team itself from the name
        /// check, is stamped on newly added user rows and starts the id passed to SaveTeam.
        /// </summary>
        private int iWfTeamId = 0;
        /// <summary>
        /// True while LoadTeamList refills the combo, so cboTeam_SelectedIndexChanged does not load
        /// a team halfway.
        /// </summary>
        private bool bLoading = false;

        /// <summary>
        /// Each of these four holds one table of the current team with a ROW_STATUS column;
        /// LoadTeam replaces all of them together.
        /// </summary>
        private DataSet oDsStages;
        private DataSet oDsLinks;
        private DataSet oDsUsers;
        private DataSet oDsCCUsers;

        private AddFlow afWorkFlow;
        private Label lblTeam;
        private ComboBox cboTeam;
        private Label lblTeamName;
        private TextBox txtTeamName;
        private CheckBox chkBypassStart;
        private CheckBox chkResMandatory;
        private CheckBox chkAssignedOrigins;
        private ListBox lstStages;
        private Label lblUsers;
        private ListBox lstUsers;
        private Button btnUsers;
        private Label lblCCUsers;
        private ListBox lstCCUsers;
        private Button btnCCUsers;
        private Button btnSave;
        private Button btnClose;
        #endregion

        #region Constructor
        /// <summary>
        /// Opens the organiser for workflow iWfId (named sWfName), drawn at iZoom percent.
        /// </summary>
        public frmWFOrganiser(ref Tools roTools, int iWfId, string sWfName, int iZoom)
        {
            oTools = roTools;
            this.iWfId = iWfId;
            this.sWfName = sWfName ?? string.Empty;
            // Zero or a negative zoom falls back to 100 percent.
            this.iZoom = iZoom > 0 ? iZoom : 100;
            InitializeComponent();
            // Created after InitializeComponent because it is handed the AddFlow control that
            // method creates.
            oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            afWorkFlow = new AddFlow();
            lblTeam = new Label();
            cboTeam = new ComboBox();
            lblTeamName = new Label();
            txtTeamName = new TextBox();
            chkBypassStart = new CheckBox();
            chkResMandatory = new CheckBox();
            chkAssignedOrigins = new CheckBox();
            lstStages = new ListBox();
            lblUsers = new Label();
            lstUsers = new ListBox();
            btnUsers = new Button();
            lblCCUsers = new Label();
            lstCCUsers = new ListBox();
            btnCCUsers = new Button();
            btnSave = new Button();
            btnClose = new Button();
            Panel pnlTop = new Panel();
            Panel pnlRight = new Panel();
            Panel pnlBottom = new Panel();
            Label lblStages = new Label();
            SuspendLayout();

            pnlTop.Dock = DockStyle.Top;
            pnlTop.Height = 64;
            lblTeam.Text = "Team";
            lblTeam.Location = new Point(8, 11);
            lblTeam.AutoSize = true;
            cboTeam.Location = new Point(80, 8);
            cboTeam.Size = new Size(220, 21);
            cboTeam.DropDownStyle = ComboBoxStyle.DropDownList;
            cboTeam.DisplayMember = "Value";
            cboTeam.SelectedIndexChanged += new EventHandler(cboTeam_SelectedIndexChanged);
            lblTeamName.Text = "Team name";
            lblTeamName.Location = new Point(8, 39);
            lblTeamName.AutoSize = true;
            txtTeamName.Location = new Point(80, 36);
            txtTeamName.Size = new Size(220, 20);
            txtTeamName.MaxLength = 100;
            chkBypassStart.Text = "Bypass the first stage on start";
            chkBypassStart.Location = new Point(320, 6);
            chkBypassStart.AutoSize = true;
            chkResMandatory.Text = "Users needed on every stage";
            chkResMandatory.Location = new Point(320, 24);
            chkResMandatory.AutoSize = true;
            chkAssignedOrigins.Text = "Show only the assigned origins";
            chkAssignedOrigins.Location = new Point(320, 42);
            chkAssignedOrigins.AutoSize = true;
            pnlTop.Controls.AddRange(new Control[] { lblTeam, cboTeam, lblTeamName, txtTeamName, chkBypassStart, chkResMandatory, chkAssignedOrigins });

            pnlRight.Dock = DockStyle.Right;
            pnlRight.Width = 260;
            lblStages.Text = "Stages";
            lblStages.Location = new Point(6, 4);
            lblStages.AutoSize = true;
            lstStages.Location = new Point(6, 22);
            lstStages.Size = new Size(248, 134);
            lstStages.DisplayMember = "Value";
            lstStages.SelectedIndexChanged += new EventHandler(lstStages_SelectedIndexChanged);
            lblUsers.Text = "Stage users";
            lblUsers.Location = new Point(6, 164);
            lblUsers.AutoSize = true;
            lstUsers.Location = new Point(6, 182);
            lstUsers.Size = new Size(248, 108);
            btnUsers.Text = "Users...";
            btnUsers.Location = new Point(179, 294);
            btnUsers.Click += new EventHandler(btnUsers_Click);
            lblCCUsers.Text = "Copy (Cc) users";
            lblCCUsers.Location = new Point(6, 324);
            lblCCUsers.AutoSize = true;
            lstCCUsers.Location = new Point(6, 342);
            lstCCUsers.Size = new Size(248, 82);
            btnCCUsers.Text = "Cc users...";
            btnCCUsers.Location = new Point(179, 428);
            btnCCUsers.Click += new EventHandler(btnCCUsers_Click);
            pnlRight.Controls.AddRange(new Control[] { lblStages, lstStages, lblUsers, lstUsers, btnUsers, lblCCUsers, lstCCUsers, btnCCUsers });

            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Size = new Size(804, 38);
            btnSave.Text = "Save";
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSave.Location = new Point(640, 7);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnClose.Text = "Close";
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.Location = new Point(721, 7);
            btnClose.DialogResult = DialogResult.Cancel;
            pnlBottom.Controls.AddRange(new Control[] { btnSave, btnClose });

            afWorkFlow.Dock = DockStyle.Fill;
            afWorkFlow.CanDrawNode = false;
            afWorkFlow.CanDrawLink = false;
            afWorkFlow.CanMoveNode = false;
            afWorkFlow.CanSizeNode = false;
            afWorkFlow.CanLabelEdit = false;
            afWorkFlow.AfterSelect += new EventHandler(afWorkFlow_AfterSelect);

            CancelButton = btnClose;
            ClientSize = new Size(804, 560);
            Controls.Add(afWorkFlow);
            Controls.Add(pnlRight);
            Controls.Add(pnlTop);
            Controls.Add(pnlBottom);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmWFOrganiser";
            Text = "Workflow teams";
            Load += new EventHandler(frmWFOrganiser_Load);
            ResumeLayout(false);
        }
        #endregion

        #region Events
        private void frmWFOrganiser_Load(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                Text = "Workflow teams - " + sWfName;
                // A diagram that cannot be shown only raises a warning; the teams are loaded
                // anyway.
                if (oWF.Show(iWfId, ref sErr) != 1)
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Percent to scale factor: 150 becomes 1.5 on both axes.
                afWorkFlow.Zoom = new Zoom(iZoom / 100f, iZoom / 100f);
                // 0 matches no stored team, so "(new team)" is opened.
                LoadTeamList(0);
            }
            catch (Exception ex)
            {
                ShowError(ex, "frmWFOrganiser_Load");
            }
        }

        private void cboTeam_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // LoadTeamList calls LoadTeam itself after setting the index, so skipping here
                // prevents a second load.
                if (bLoading || cboTeam.SelectedItem == null)
                    return;
                LoadTeam(((KeyValuePair<int, string>)cboTeam.SelectedItem).Key);
            }
            catch (Exception ex)
            {
                ShowError(ex, "cboTeam_SelectedIndexChanged");
            }
        }

        private void lstStages_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ShowStageUsers();
            }
            catch (Exception ex)
            {
                ShowError(ex, "lstStages_SelectedIndexChanged");
            }
        }

        /// <summary>
        /// Picking a stage in the diagram picks it in the stage list.
        /// </summary>
        private void afWorkFlow_AfterSelect(object sender, EventArgs e)
        {
            try
            {
                // Links or an empty selection are ignored; only nodes map to stages.
                Node oNode = afWorkFlow.SelectedItem as Node;
                if (oNode == null)
                    return;
                // The node's Url is read as the stage id. Setting SelectedIndex raises
                // lstStages_SelectedIndexChanged, which lists that stage's users. An id missing
                // from the list leaves the selection as it was.
                int iStageId = oTools.ConvertToInt(oNode.Url);
                for (int i = 0; i < lstStages.Items.Count; i++)
                {
                    if (((KeyValuePair<int, string>)lstStages.Items[i]).Key == iStageId)
                    {
                        lstStages.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, "afWorkFlow_AfterSelect");
            }
        }

        private void btnUsers_Click(object sender, EventArgs e)
        {
            try
            {
                PickUsers(oDsUsers, "Users of the stage");
            }
            catch (Exception ex)
            {
                ShowError(ex, "btnUsers_Click");
            }
        }

        private void btnCCUsers_Click(object sender, EventArgs e)
        {
            try
            {
                PickUsers(oDsCCUsers, "Copy (Cc) users of the stage");
            }
            catch (Exception ex)
            {
                ShowError(ex, "btnCCUsers_Click");
            }
        }

        /// <summary>
        /// Saves the team through cWorkFlow.SaveTeam and shows it again as stored.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            DataSet oDs = new DataSet();
            try
            {
                string sTeamName = txtTeamName.Text.Trim();
                if (sTeamName.Length == 0)
                {
                    MessageBox.Show("Enter the team name.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtTeamName.Focus();
                    return;
                }
                // The name check ignores case by upper-casing both sides and leaves out the team's
                // own id. Re-saving a team under its own name therefore passes, and a new team (id
                // 0) is compared with all teams.
                string[] saSql = new string[] { "SELECT COUNT(*) AS CNT FROM WF_TEAM_MST WHERE UPPER(WF_TEAM_NAME) = $1 AND WF_TEAM_ID <> $2" };
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, sTeamName.ToUpperInvariant(), iWfTeamId) != 1)
                    throw new Exception(sErr);
                if (oTools.ConvertToInt(oDs.Tables[0].Rows[0]["CNT"].ToString()) > 0)
                {
                    MessageBox.Show("A team with this name already exists.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Only when the option is checked: the first stage with no user row other than 'D'
                // stops the save with its name.
                if (chkResMandatory.Checked)
                {
                    foreach (KeyValuePair<int, string> oStage in lstStages.Items)
                    {
                        if (oDsUsers.Tables[0].Select("STAGE_ID = " + oStage.Key + " AND ROW_STATUS <> 'D'").Length == 0)
                        {
                            MessageBox.Show("The stage " + oStage.Value + " has no users.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                // The tables this dialog does not edit are passed to SaveTeam empty, with their
                // columns and ROW_STATUS.
                DataSet oDsEscal = EmptySet("WF_TEAM_ESCAL_USER", new string[] { "WF_TEAM_ID", "STAGE_ID", "LOGIN_NAME", "ESC_DAYS" });
                DataSet oDsChkLst = EmptySet("WF_TEAM_STAGE_CHK_LST_DET", new string[] { "WF_TEAM_ID", "STAGE_ID", "CHKL_ID" });
                DataSet oDsCustMailUsers = EmptySet("WF_TEAM_CUS_MAIL_RES_DET", new string[] { "WF_TEAM_ID", "STAGE_ID", "LOGIN_NAME" });
                DataSet oDsCustMailGroup = EmptySet("WF_TEAM_CUS_MAIL_GROUP_DET", new string[] { "WF_TEAM_ID", "STAGE_ID", "GROUP_CODE" });
                DataSet oDsMail = EmptySet("WF_TEAM_MAIL", new string[] { "WF_TEAM_ID", "SOURCE_STAGE_ID", "DESTINATION_STAGE_ID", "RESPONSE" });
                DataSet oDsGroups = EmptySet("WF_TEAM_STAGE_RES_GROUP", new string[] { "WF_TEAM_ID", "STAGE_ID", "GROUP_CODE" });
                DataSet oDsExclMailGroup = EmptySet("WF_TEAM_ESCAL_GROUP", new string[] { "WF_TEAM_ID", "STAGE_ID", "GROUP_CODE" });
                DataSet oDsCCGroups = EmptySet("WF_TEAM_STAGE_CC_RES_GROUP", new string[] { "WF_TEAM_ID", "STAGE_ID", "GROUP_CODE" });
                DataSet oDsMailIntimate = EmptySet("WF_TEAM_MAIL_INTIMATION_DTL", new string[] { "SOURCE_STAGE_ID", "TARGET_STAGE_ID" });

                // Passed by ref so that the id coming back from SaveTeam is the one LoadTeamList
                // reselects.
                int iTeamId = iWfTeamId;
                oTools.Msg("Saving the team...");
                Cursor.Current = Cursors.WaitCursor;
                int iRetVal = oWF.SaveTeam(1, iWfId, ref iTeamId, sTeamName, chkBypassStart.Checked ? 1 : 0, chkResMandatory.Checked ? 1 : 0,
                    chkAssignedOrigins.Checked ? 1 : 0, ref oDsStages, ref oDsLinks, ref oDsUsers, ref oDsEscal, ref oDsChkLst,
                    ref oDsCustMailUsers, ref oDsCustMailGroup, ref oDsMail, ref oDsGroups, null, ref oDsExclMailGroup,
                    ref oDsCCUsers, ref oDsCCGroups, ref oDsMailIntimate, ref sErr);
                // The status text and wait cursor are reset before any message box, both here and
                // in the catch.
                oTools.Msg();
                Cursor.Current = Cursors.Default;
                if (iRetVal != 1)
                {
                    MessageBox.Show(sErr.Length > 0 ? sErr : "The team is not saved.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                MessageBox.Show("The team " + sTeamName + " is saved.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Reloading rereads the team from the database, so the form shows the stored state
                // with every row back at 'O'.
                LoadTeamList(iTeamId);
            }
            catch (Exception ex)
            {
                oTools.Msg();
                Cursor.Current = Cursors.Default;
                ShowError(ex, "btnSave_Click");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills the team list ("new team" and the teams of the workflow) and opens team iSelect.
        /// </summary>
        private void LoadTeamList(int iSelect)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            // "(new team)" is placed ahead of these rows; the query leaves out rows with STATUS 2
            // and team id 1 and sorts by name.
            string[] saSql = new string[] { "SELECT WF_TEAM_ID, WF_TEAM_NAME FROM WF_TEAM_MST WHERE WF_ID = $1" +
                " AND ISNULL(STATUS,0) <> 2 AND WF_TEAM_ID <> 1 ORDER BY WF_TEAM_NAME" };
            if (oTools.QueryParams(saSql, ref oDs, ref sErr, iWfId) != 1)
                throw new Exception(sErr);
            // Clear and the SelectedIndex assignment both raise the combo's handler, which returns
            // while bLoading is set. The finally resets the flag even on error, and LoadTeam is
            // then called once here.
            bLoading = true;
            try
            {
                cboTeam.Items.Clear();
                cboTeam.Items.Add(new KeyValuePair<int, string>(0, "(new team)"));
                // Stays 0 ("(new team)") when iSelect is 0 or not among the workflow's teams.
                int iIndex = 0;
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    int iTeamId = oTools.ConvertToInt(oDr["WF_TEAM_ID"].ToString());
                    cboTeam.Items.Add(new KeyValuePair<int, string>(iTeamId, oDr["WF_TEAM_NAME"].ToString()));
                    if (iTeamId == iSelect)
                        iIndex = cboTeam.Items.Count - 1;
                }
                cboTeam.SelectedIndex = iIndex;
            }
            finally
            {
                bLoading = false;
            }
            LoadTeam(((KeyValuePair<int, string>)cboTeam.SelectedItem).Key);
        }

        /// <summary>
        /// Loads team iTeamId, or the design's stages and links for a new team (0), with the users.
        /// </summary>
        private void LoadTeam(int iTeamId)
        {
            string sErr = string.Empty;
            // Set first so that both branches, and later saves, use the id being opened.
            iWfTeamId = iTeamId;
            DataSet oDs = new DataSet();
            if (iTeamId == 0)
            {
                DataSet oDsDesignStages = null;
                DataSet oDsDesignLinks = null;
                if (oWF.LoadDesignProp(iWfId, ref oDsDesignStages, ref oDsDesignLinks, ref sErr) != 1)
                    throw new Exception(sErr);
                // The new team's stages and links are copied from the design with WF_TEAM_ID 0 and
                // ROW_STATUS 'A'; both user sets start empty.
                oDsStages = TeamStages(oDsDesignStages.Tables[0]);
                oDsLinks = TeamLinks(oDsDesignLinks.Tables[0]);
                oDsUsers = UserSet("WF_TEAM_RES_DET", true);
                oDsCCUsers = UserSet("WF_TEAM_CC_RES_DET", false);
                txtTeamName.Text = string.Empty;
                chkBypassStart.Checked = false;
                chkResMandatory.Checked = false;
                chkAssignedOrigins.Checked = false;
            }
            else
            {
                // The five queries fill Tables[0] to Tables[4] in this order, and each detail row
                // is tagged 'O'. The LEFT OUTER JOIN keeps logins missing from USER_MSTR, which
                // then have an empty USER_NAME.
                string[] saSql = new string[] {
                    "SELECT WF_TEAM_NAME, BYPASS_FIRST_STAGE_ON_START, ALL_STAGE_RES_MANDATORY, SHOW_ONLY_ASSIGNED_ORIGINS FROM WF_TEAM_MST WHERE WF_TEAM_ID = $1",
                    "SELECT S.*, 'O' AS ROW_STATUS FROM WF_TEAM_STAGE_DET S WHERE S.WF_TEAM_ID = $1 ORDER BY S.STAGE_ID",
                    "SELECT L.WF_TEAM_ID, L.LINK_ID, L.SOURCE_STAGE_ID, L.DESTINATION_STAGE_ID, L.LINK_TYPE, 'O' AS ROW_STATUS FROM WF_TEAM_LINK_DET L WHERE L.WF_TEAM_ID = $1",
                    "SELECT R.WF_TEAM_ID, R.STAGE_ID, R.LOGIN_NAME, U.USER_NAME, R.SEQUENCE, R.SEND_MAIL, R.LOCK_SEQUENCE, 'O' AS ROW_STATUS FROM WF_TEAM_RES_DET R " +
                        "LEFT OUTER JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME WHERE R.WF_TEAM_ID = $1 AND R.LOGIN_NAME IS NOT NULL",
                    "SELECT C.WF_TEAM_ID, C.STAGE_ID, C.LOGIN_NAME, U.USER_NAME, 'O' AS ROW_STATUS FROM WF_TEAM_CC_RES_DET C " +
                        "LEFT OUTER JOIN USER_MSTR U ON U.LOGIN_NAME = C.LOGIN_NAME WHERE C.WF_TEAM_ID = $1" };
                if (oTools.QueryParams(saSql, ref oDs, ref sErr, iTeamId) != 1)
                    throw new Exception(sErr);
                if (oDs.Tables[0].Rows.Count == 0)
                    throw new Exception("The team is not found.");
                DataRow oDrTeam = oDs.Tables[0].Rows[0];
                txtTeamName.Text = oDrTeam["WF_TEAM_NAME"].ToString();
                chkBypassStart.Checked = oTools.ConvertToInt(oDrTeam["BYPASS_FIRST_STAGE_ON_START"].ToString()) == 1;
                chkResMandatory.Checked = oTools.ConvertToInt(oDrTeam["ALL_STAGE_RES_MANDATORY"].ToString()) == 1;
                chkAssignedOrigins.Checked = oTools.ConvertToInt(oDrTeam["SHOW_ONLY_ASSIGNED_ORIGINS"].ToString()) == 1;
                // These tables already belong to oDs, so Single copies each one into a DataSet of
                // its own.
                oDsStages = Single(oDs.Tables[1]);
                oDsLinks = Single(oDs.Tables[2]);
                oDsUsers = Single(oDs.Tables[3]);
                oDsCCUsers = Single(oDs.Tables[4]);
            }

            lstStages.Items.Clear();
            foreach (DataRow oDr in oDsStages.Tables[0].Rows)
                lstStages.Items.Add(new KeyValuePair<int, string>(oTools.ConvertToInt(oDr["STAGE_ID"].ToString()), oDr["STAGE_NAME"].ToString()));
            // Setting index 0 raises the stage handler; with no stages ShowStageUsers is called
            // directly to empty the user lists.
            if (lstStages.Items.Count > 0)
                lstStages.SelectedIndex = 0;
            else
                ShowStageUsers();
        }

        /// <summary>
        /// The stages of a new team: the design's stage rows with the columns a team stage keeps,
        /// WF_TEAM_ID 0 (the saved team's id replaces it) and ROW_STATUS 'A'.
        /// </summary>
        private DataSet TeamStages(DataTable oDtDesign)
        {
            // Only the columns the design table has are carried over; any absent column is simply
            // missing from the team table.
            string[] saColumns = new string[] { "STAGE_ID", "STAGE_NAME", "STAGE_TYPE", "APPROVAL_OF_STAGE", "APPROVAL_OF_PARALLEL_STAGES",
                "ACCEPTED", "REJECTED", "MOREINFO", "IS_COND", "TIME_ALLOT", "SEQUENCE", "TRANSMITTAL_NEEDED", "RECEIPT_STAGE" };
            DataTable oDt = new DataTable("WF_TEAM_STAGE_DET");
            oDt.Columns.Add("WF_TEAM_ID", typeof(int));
            foreach (string sColumn in saColumns)
                if (oDtDesign.Columns.Contains(sColumn))
                    oDt.Columns.Add(sColumn, oDtDesign.Columns[sColumn].DataType);
            oDt.Columns.Add("ROW_STATUS", typeof(string));
            foreach (DataRow oDrDesign in oDtDesign.Rows)
            {
                // Design rows marked 'D' are skipped.
                if (oDtDesign.Columns.Contains("ROW_STATUS") && oDrDesign["ROW_STATUS"].ToString() == "D")
                    continue;
                DataRow oDr = oDt.NewRow();
                oDr["WF_TEAM_ID"] = 0;
                foreach (string sColumn in saColumns)
                    if (oDt.Columns.Contains(sColumn))
                        oDr[sColumn] = oDrDesign[sColumn];
                oDr["ROW_STATUS"] = "A";
                oDt.Rows.Add(oDr);
            }
            // Leaves RowState Unchanged, so ROW_STATUS 'A' alone marks these rows as new.
            oDt.AcceptChanges();
            return Single(oDt);
        }

        /// <summary>
        /// The links of a new team, from the design's links.
        /// </summary>
        private DataSet TeamLinks(DataTable oDtDesign)
        {
            DataTable oDt = new DataTable("WF_TEAM_LINK_DET");
            oDt.Columns.Add("WF_TEAM_ID", typeof(int));
            oDt.Columns.Add("LINK_ID", typeof(int));
            oDt.Columns.Add("SOURCE_STAGE_ID", typeof(int));
            oDt.Columns.Add("DESTINATION_STAGE_ID", typeof(int));
            oDt.Columns.Add("LINK_TYPE", typeof(int));
            oDt.Columns.Add("ROW_STATUS", typeof(string));
            foreach (DataRow oDrDesign in oDtDesign.Rows)
            {
                if (oDtDesign.Columns.Contains("ROW_STATUS") && oDrDesign["ROW_STATUS"].ToString() == "D")
                    continue;
                // LINK_TYPE becomes 0 when the design table has no such column.
                oDt.Rows.Add(0, oTools.ConvertToInt(oDrDesign["LINK_ID"].ToString()), oTools.ConvertToInt(oDrDesign["SOURCE_STAGE_ID"].ToString()),
                    oTools.ConvertToInt(oDrDesign["DESTINATION_STAGE_ID"].ToString()),
                    oDtDesign.Columns.Contains("LINK_TYPE") ? oTools.ConvertToInt(oDrDesign["LINK_TYPE"].ToString()) : 0, "A");
            }
            oDt.AcceptChanges();
            return Single(oDt);
        }

        /// <summary>
        /// An empty user table of a new team (stage users also keep sequence and mail flags).
        /// </summary>
        private static DataSet UserSet(string sTable, bool bStageUsers)
        {
            DataTable oDt = new DataTable(sTable);
            oDt.Columns.Add("WF_TEAM_ID", typeof(int));
            oDt.Columns.Add("STAGE_ID", typeof(int));
            oDt.Columns.Add("LOGIN_NAME", typeof(string));
            oDt.Columns.Add("USER_NAME", typeof(string));
            if (bStageUsers)
            {
                oDt.Columns.Add("SEQUENCE", typeof(int));
                oDt.Columns.Add("SEND_MAIL", typeof(int));
                oDt.Columns.Add("LOCK_SEQUENCE", typeof(int));
            }
            oDt.Columns.Add("ROW_STATUS", typeof(string));
            return Single(oDt);
        }

        private static DataSet EmptySet(string sTable, string[] saColumns)
        {
            DataTable oDt = new DataTable(sTable);
            foreach (string sColumn in saColumns)
                oDt.Columns.Add(sColumn, sColumn == "LOGIN_NAME" ? typeof(string) : (sColumn == "ESC_DAYS" ? typeof(decimal) : typeof(int)));
            oDt.Columns.Add("ROW_STATUS", typeof(string));
            return Single(oDt);
        }

        private static DataSet Single(DataTable oDt)
        {
            DataSet oDs = new DataSet();
            // A DataTable can belong to only one DataSet, and adding a table that already has one
            // throws, so such a table is copied first.
            if (oDt.DataSet != null)
                oDt = oDt.Copy();
            oDs.Tables.Add(oDt);
            return oDs;
        }

        private int SelectedStage()
        {
            return lstStages.SelectedItem == null ? -1 : ((KeyValuePair<int, string>)lstStages.SelectedItem).Key;
        }

        /// <summary>
        /// Lists the users and Cc users of the picked stage.
        /// </summary>
        private void ShowStageUsers()
        {
            int iStageId = SelectedStage();
            FillUsers(lstUsers, oDsUsers, iStageId);
            FillUsers(lstCCUsers, oDsCCUsers, iStageId);
            // The buttons need a stage id above 0; -1, meaning nothing selected, disables them.
            btnUsers.Enabled = iStageId > 0;
            btnCCUsers.Enabled = iStageId > 0;
        }

        private static void FillUsers(ListBox oList, DataSet oDs, int iStageId)
        {
            oList.Items.Clear();
            if (oDs == null || iStageId <= 0)
                return;
            // Rows marked 'D' are hidden. A user shows as "User One (user1)", or as the login
            // alone when USER_NAME is blank.
            foreach (DataRow oDr in oDs.Tables[0].Select("STAGE_ID = " + iStageId + " AND ROW_STATUS <> 'D'"))
            {
                string sName = oDr["USER_NAME"].ToString().Trim();
                oList.Items.Add(sName.Length > 0 ? sName + " (" + oDr["LOGIN_NAME"] + ")" : oDr["LOGIN_NAME"].ToString());
            }
        }

        /// <summary>
        /// Lets the user pick the users of the selected stage (frmUserList works on a copy of the
        /// stage's rows, which then replace them).
        /// </summary>
        private void PickUsers(DataSet oDsTarget, string sCaption)
        {
            int iStageId = SelectedStage();
            if (iStageId <= 0)
                return;
            DataTable oDtAll = oDsTarget.Tables[0];
            // Clone copies only the schema; ImportRow copies values and RowState. 'D' rows are
            // included, so the dialog gets all of the stage's rows.
            DataTable oDtStage = oDtAll.Clone();
            foreach (DataRow oDr in oDtAll.Select("STAGE_ID = " + iStageId))
                oDtStage.ImportRow(oDr);
            DataSet oDsStage = new DataSet();
            oDsStage.Tables.Add(oDtStage);

            frmUserList oFrmUsers = new frmUserList(ref oTools, ref oDsStage);
            oFrmUsers.sCaption = sCaption + " " + ((KeyValuePair<int, string>)lstStages.SelectedItem).Value;
            oFrmUsers.ShowDialog(this);
            // Anything but OK leaves the team's rows as they were.
            if (oFrmUsers.DialogResult != DialogResult.OK)
                return;

            // The stage's rows are removed and rebuilt from the dialog's copy, so that copy
            // replaces them as a whole.
            foreach (DataRow oDr in oDtAll.Select("STAGE_ID = " + iStageId))
                oDtAll.Rows.Remove(oDr);
            // New users follow the stage's users already sequenced.
            int iSequence = 0;
            // Highest SEQUENCE among the stage's rows: with 1, 2 and 4 present, two new users get
            // 5 and 6.
            if (oDtStage.Columns.Contains("SEQUENCE"))
                foreach (DataRow oDr in oDtStage.Rows)
                    iSequence = Math.Max(iSequence, oTools.ConvertToInt(oDr["SEQUENCE"].ToString()));
            foreach (DataRow oDr in oDtStage.Rows)
            {
                // A user added in this dialog and taken off again was never stored.
                if (oDr["ROW_STATUS"].ToString() == "D" && oDr.RowState == DataRowState.Added)
                    continue;
                DataRow oNew = oDtAll.NewRow();
                oNew.ItemArray = oDr.ItemArray;
                // Only 'A' rows get the team and stage id, SEND_MAIL 1 and, when they have none,
                // the next sequence; other rows keep their values, including stored users marked
                // 'D'.
                if (oNew["ROW_STATUS"].ToString() == "A")
                {
                    oNew["WF_TEAM_ID"] = iWfTeamId;
                    oNew["STAGE_ID"] = iStageId;
                    if (oDtAll.Columns.Contains("SEND_MAIL"))
                        oNew["SEND_MAIL"] = 1;
                    if (oDtAll.Columns.Contains("SEQUENCE") && oNew["SEQUENCE"] == DBNull.Value)
                        oNew["SEQUENCE"] = ++iSequence;
                }
                oDtAll.Rows.Add(oNew);
            }
            // Leaves every row Unchanged, so at the next PickUsers an Added RowState can only come
            // from a user added in that dialog.
            oDtAll.AcceptChanges();
            ShowStageUsers();
        }

        /// <summary>
        /// Shows the message first, then logs it; a failure while logging is swallowed.
        /// </summary>
        private void ShowError(Exception ex, string sFunction)
        {
            MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
