/*
 * Lets the user pick To and Cc recipients for each of several next workflow stages, with one tab
 * for each row in the first table of NextStages. ToUser and CcUser hold one row per user per
 * STAGE_ID across all stages. oDsStageUsers holds the combined stage-user table, which the TO and
 * CC buttons, MakeUserList and AssignUserToStage keep in step with them. Load snapshots both
 * tables, builds the tabs and fills the boxes for the first stage. Each tab change moves the one
 * shared editor panel to the new page and refills it. Closing without bApply set restores the
 * snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    public partial class frmParallelStageUsers : Form
    {

        /// <summary>
        /// Supplies data access, error logging, the login name and the application name to every
        /// method here. The ref constructor sets it, and the parameterless constructor leaves it
        /// null.
        /// </summary>
        public Shared.Tools oTools = null;
        private List<string> sStageName = new List<string>();

        /// <summary>
        /// To rows for every stage, one per user per STAGE_ID, exposed through ToUser. btnTO_Click
        /// and btnCC_Click can assign a new table here, so after the form closes a caller should
        /// read ToUser again rather than keep the reference it passed in.
        /// </summary>
        private DataTable oDtToUser = new DataTable();
        /// <summary>
        /// Cc counterpart of oDtToUser, exposed through CcUser. btnCC_Click can replace it with a
        /// new table in the same way.
        /// </summary>
        private DataTable oDtCcUser = new DataTable();
        /// <summary>
        /// Its first table supplies STAGE_ID, STAGE_NAME and APPROVAL_OF_STAGE for each next stage.
        /// Row order sets tab order, and its STAGE_ID values build the IN filter that rebuilds the
        /// To and Cc tables.
        /// </summary>
        private DataSet oDsNextStages = new DataSet();
        /// <summary>
        /// Filled by LoadActiveUser with user rows and group rows. Group rows carry the literal '1'
        /// in USER_NAME, and that marker is how Get_SendUsers_List tells a group entry from a user
        /// entry.
        /// </summary>
        private DataSet oDsActiveUsers = new DataSet();
        /// <summary>
        /// Filled by LoadActiveGroupUser with one row per active user per group membership. It is
        /// handed to both boxes as SuggestionUserData.
        /// </summary>
        private DataSet oDsActiveGroupUsers = new DataSet();
        /// <summary>
        /// Combined stage-user table in Tables[0], keyed in practice by STAGE_ID, LOGIN_NAME and
        /// CC_USER. It starts null, and the non-Forward paths of the buttons read Tables[0]
        /// directly, so a caller sets it before those paths run.
        /// </summary>
        public DataSet oDsStageUsers = null;
        /// <summary>
        /// Only the ORDER_ID of its first row is read, in Get_SendUsers_List. When the column or
        /// the rows are absent the order id stays 0.
        /// </summary>
        public DataSet oDsWSDetails = new DataSet();
        /// <summary>
        /// Copies of the To and Cc tables taken in Load. FormClosing refills the live tables from
        /// them when bApply is false.
        /// </summary>
        private DataTable oDtToUserTemp;
        private DataTable oDtCcUserTemp;
        /// <summary>
        /// Resolved recipient strings written by Get_SendUsers_List and read by
        /// ValidateLoginAndMailId. Each button and Validating handler resets both before it fills
        /// them.
        /// </summary>
        private string sToLoginNames = string.Empty;
        private string sCcLoginNames = string.Empty;

        /// <summary>
        /// When set to SendGuided, the TO and CC buttons run CheckReassignSecurity before doing
        /// anything else.
        /// </summary>
        public cWorkFlow.WorkflowType eWFType;
        /// <summary>
        /// Forward changes how rows are matched. In oDsStageUsers a user then matches across all
        /// stages, STAGE_NAME is left DBNull and APPROVAL_OF_STAGE is 0. Any other option matches
        /// on STAGE_ID and copies stage details from oDsNextStages.
        /// </summary>
        private cWorkFlow.SendOption eSendOption = cWorkFlow.SendOption.Send;
        private int iWorkflowTeamId = -1;
        public int WFTeamId
        {
            get { return iWorkflowTeamId; }
            set { iWorkflowTeamId = value; }
        }

        /// <summary>
        /// Written into RUN_ID of new rows and of search results whose RUN_ID is blank.
        /// </summary>
        private int iRunId = -1;
        private int iRoutingId = -1;
        public int RoutingID { get { return iRoutingId; } set { iRoutingId = value; } }
        /// <summary>
        /// Write-only: the form reads eSendOption internally but exposes no getter.
        /// </summary>
        public cWorkFlow.SendOption SendOption { set { eSendOption = value; } }
        public int RunID { get { return iRunId; } set { iRunId = value; } }
        /// <summary>
        /// Object id passed to the reassign security check and to Get_SelectUsers.
        /// </summary>
        public int iObjectId;
        /// <summary>
        /// Three-letter object code such as DOC or TSK. Load and CheckReassignSecurity map it with
        /// a switch that defaults to Workflow, while GetObjectTypeEnum defaults to Document, so an
        /// unmatched code gives different types in the two paths.
        /// </summary>
        public string sObjectType;

        public DataTable ToUser
        {
            get { return oDtToUser; }
            set { oDtToUser = value; }
        }

        public DataTable CcUser
        {
            get { return oDtCcUser; }
            set { oDtCcUser = value; }
        }

        public DataSet NextStages
        {
            get { return oDsNextStages; }
            set { oDsNextStages = value; }
        }

        public frmParallelStageUsers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// oTools is taken by ref, but only its current value is stored. Later reassignment of the
        /// caller's variable does not reach this form.
        /// </summary>
        public frmParallelStageUsers(ref Shared.Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }

        /// <summary>
        /// Load order matters. The snapshots are taken first so that later edits can be undone. The
        /// tabs are named before any stage id is read from them. The suggestion tables are loaded
        /// before the boxes are wired. The reassign security check then decides whether the boxes
        /// stay editable.
        /// </summary>
        private void frmParallelStageUsers_Load(object sender, EventArgs e)
        {
            // Stays -1 when NextStages has no rows, so FillToUser and FillCCUser then select
            // STAGE_ID=-1 and leave both boxes empty.
            int iStageID = -1;
            try
            {
                // Copy() takes schema and rows, so later edits to oDtToUser do not change the
                // snapshot that FormClosing restores from.
                if (oDtToUser != null)
                    oDtToUserTemp = oDtToUser.Copy();
                if (oDtCcUser != null)
                    oDtCcUserTemp = oDtCcUser.Copy();


                // Without a stage row the two designer tabs keep their designer names. GetStageID
                // then parses whatever follows the first two characters of the page name.
                if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                {
                    // A page Name is "tp" followed by STAGE_ID, and GetStageID strips the first
                    // two characters to recover it. For example STAGE_ID 17 gives "tp17", which
                    // parses back to 17.
                    tbcUser.TabPages[0].Name = "tp" + oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString();
                    tbcUser.TabPages[0].Text = oDsNextStages.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                    // Tag records the stage row index of the page. The handlers in this form read
                    // the stage from Name, not from Tag.
                    tbcUser.TabPages[0].Tag = 0;
                    // If STAGE_ID is not numeric, TryParse sets iStageID to 0 rather than leaving
                    // -1.
                    int.TryParse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageID);
                    // The designer supplies two pages, so the second stage row reuses the second
                    // page rather than adding one.
                    if(oDsNextStages.Tables[0].Rows.Count>1)
                    {
                    tbcUser.TabPages[1].Name = "tp" + oDsNextStages.Tables[0].Rows[1]["STAGE_ID"].ToString();
                    tbcUser.TabPages[1].Text = oDsNextStages.Tables[0].Rows[1]["STAGE_NAME"].ToString();
                    tbcUser.TabPages[1].Tag = 1;
                    }
                    else
                    {
                        // With a single stage the spare designer page is removed. Next shows the
                        // M_8443 caption right away, because no page change fires that would set
                        // it.
                        tbcUser.TabPages.RemoveAt(1);
                        btnNext.Enabled = true;
                        btnNext.Text = WMsg.MsgManager.GetCaptions("M_8443");
                    }

                    // Starts at 2 because rows 0 and 1 use the designer pages. For example four
                    // stage rows add two new pages, for rows 2 and 3. The new pages hold no
                    // controls until SelectedPageChanged moves spc onto them.
                    for (int i = 2; i < oDsNextStages.Tables[0].Rows.Count; i++)
                    {
                        DevExpress.XtraTab.XtraTabPage oXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
                        oXtraTabPage.Name = "tp" + oDsNextStages.Tables[0].Rows[i]["STAGE_ID"].ToString();
                        oXtraTabPage.Text = oDsNextStages.Tables[0].Rows[i]["STAGE_NAME"].ToString();
                        oXtraTabPage.Tag = i;
                        tbcUser.TabPages.Add(oXtraTabPage);
                    }
                }

                // The first page is selected, so there is nothing before it.
                btnPrevious.Enabled = false;

                // The suggestion tables must be loaded before the boxes are wired below. Both
                // loaders ignore their error strings, so a failed query leaves an empty DataSet
                // and the suggestion wiring is skipped.
                LoadActiveUser(ref oDsActiveUsers);
                LoadActiveGroupUser(ref oDsActiveGroupUsers);
                // Shows the users of the first stage only. Other stages are shown when their tab
                // is selected.
                FillToUser(oDtToUser, iStageID);
                FillCCUser(oDtCcUser, iStageID);
                // Suggestions bind LOGIN_NAME as value and DISPLAY_NAME, in the form login(user),
                // as text. This matches the text FillToUser writes and the entries
                // Get_SendUsers_List looks up.
                txtToUser.ValueMember = "LOGIN_NAME";
                txtToUser.DisplayMember = "DISPLAY_NAME";
                if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                    txtToUser.SuggestionData = oDsActiveUsers.Tables[0];
                if (oDsActiveGroupUsers != null && oDsActiveGroupUsers.Tables.Count > 0 && oDsActiveGroupUsers.Tables[0].Rows.Count > 0)
                    txtToUser.SuggestionUserData = oDsActiveGroupUsers.Tables[0];
                // Semicolon, Return and Tab are added to the box's hooked keys. The ";" separator
                // matches the one FillToUser joins with and Get_SendUsers_List splits on.
                txtToUser.HookedKeys.Add(Keys.OemSemicolon);
                txtToUser.HookedKeys.Add(Keys.Return);
                txtToUser.HookedKeys.Add(Keys.Tab);
                txtToUser.KeySeparator = ";";
                txtCcUser.ValueMember = "LOGIN_NAME";
                txtCcUser.DisplayMember = "DISPLAY_NAME";
                if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                    txtCcUser.SuggestionData = oDsActiveUsers.Tables[0];
                if (oDsActiveGroupUsers != null && oDsActiveGroupUsers.Tables.Count > 0 && oDsActiveGroupUsers.Tables[0].Rows.Count > 0)
                    txtCcUser.SuggestionUserData = oDsActiveGroupUsers.Tables[0];
                txtCcUser.HookedKeys.Add(Keys.OemSemicolon);
                txtCcUser.HookedKeys.Add(Keys.Return);
                txtCcUser.HookedKeys.Add(Keys.Tab);
                txtCcUser.KeySeparator = ";";

                // Runs the same reassign security check as CheckReassignSecurity. Here a failure
                // only locks the two boxes; it does not abort Load.
                cWorkFlow ocWF = new cWorkFlow(ref oTools);
                string err = string.Empty;

                Shared.Enumerators.ObjectType eObjectType = Enumerators.ObjectType.Workflow;

                // Maps the object code to the enum. Codes not listed keep ObjectType.Workflow.
                switch (sObjectType)
                {
                    case "DOC":
                        eObjectType = Shared.Enumerators.ObjectType.Document;
                        break;
                    case "TSK":
                        eObjectType = Shared.Enumerators.ObjectType.Task;
                        break;
                    case "DCR":
                        eObjectType = Shared.Enumerators.ObjectType.DCR;
                        break;
                    case "DCN":
                        eObjectType = Shared.Enumerators.ObjectType.DCN;
                        break;
                    case "MOM":
                        eObjectType = Shared.Enumerators.ObjectType.MOM;
                        break;
                    case "PRT":
                        eObjectType = Shared.Enumerators.ObjectType.Part;
                        break;
                    case "BOM":
                        eObjectType = Shared.Enumerators.ObjectType.BOM;
                        break;
                }

                // On any result other than NONE both boxes become read-only and disabled. The TO
                // and CC buttons stay enabled and run their own checks.
                if (ocWF.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, eObjectType,
                          Shared.Enumerators.Workflow_operation.Reassign, ref err) != (int)Shared.Enumerators.Error.NONE)
                {
                    txtToUser.ReadOnly = true;
                    txtCcUser.ReadOnly = true;
                    txtToUser.Enabled = false;
                    txtCcUser.Enabled = false;
                }

                //get the control values
                err = string.Empty;
                // CWEIManager is initialised with the module name and this form's name, with the
                // form passed as caller. A failing return is ignored.
                CWEIManager oCWEI = null;
                object oCaller = null;
                string rsErr = "";

                oCWEI = new CWEIManager(ref oTools);
                oCaller = this;
                rsErr = string.Empty;

                if (oCWEI.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oCaller,
                 ref rsErr) != (int)Enumerators.Error.NONE)
                {
                    // No Control types to set
                }
            }
            catch (Exception ex)
            {
                // Any exception in Load is shown to the user and then logged. A failure of the
                // logging call is swallowed so that it cannot escape the handler.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmParallelStageUsers_Load", this.Name, " Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Loads one row per active user per group membership. DISPLAY_NAME is login(user) and
        /// USER_GROUP_DESC is the group description prefixed with "+". For example login u1, user
        /// N1 and group QA give "u1(N1)" with "+QA".
        /// </summary>
        private void LoadActiveGroupUser(ref DataSet roDsGroupUser)
        {
            string[] strQuery = new string[1];
            string sErr = string.Empty;
            try
            {
                strQuery[0] = "*, SELECT DISTINCT USER_MSTR.LOGIN_ID ID  ,USER_MSTR.LOGIN_NAME,USER_MSTR.USER_NAME,USER_MSTR.LOGIN_NAME +'('+ USER_MSTR.USER_NAME +')' AS\r\n                            DISPLAY_NAME,'+' +UGM.GROUP_DESC AS USER_GROUP_DESC   FROM USER_MSTR \r\n                            INNER JOIN USERS_IN_GROUP UIG ON UIG.LOGIN_NAME = USER_MSTR.LOGIN_NAME  \r\n                            INNER JOIN USER_GROUP_MSTR UGM ON UGM.GROUP_CODE= UIG.GROUP_CODE\r\n                            WHERE USER_MSTR.USERDISABLED =0 order by USER_GROUP_DESC ";
                // The query error lands in sErr and is not checked. On failure roDsGroupUser can
                // stay empty, which the Load guards handle by skipping SuggestionUserData.
                oTools.GetData(oTools.Native, strQuery, ref roDsGroupUser, ref sErr);
            }
            finally
            {
                strQuery = null;
            }

        }

        /// <summary>
        /// Builds the lookup that Get_SendUsers_List and AssignUserToStage depend on. It is a union
        /// of active users who belong to at least one group and of all groups. A group row reuses
        /// the user columns: GROUP_CODE as ID, GROUP_DESC as LOGIN_NAME, '1' as USER_NAME and "+"
        /// plus GROUP_DESC as DISPLAY_NAME.
        /// </summary>
        private void LoadActiveUser(ref DataSet roDsActUsers)
        {
            string[] strQuery = new string[1];
            StringBuilder strSQLWhere = new StringBuilder();
            string sErr = string.Empty;
            try
            {
                // The inner join to USERS_IN_GROUP drops active users who are in no group, so such
                // users are neither suggested nor counted as active by AssignUserToStage.
                strSQLWhere.Append("*,SELECT ID, LOGIN_NAME,USER_NAME,DISPLAY_NAME from (SELECT DISTINCT USER_MSTR.LOGIN_ID ID  ,USER_MSTR.LOGIN_NAME,USER_MSTR.USER_NAME,USER_MSTR.LOGIN_NAME +'('+ USER_MSTR.USER_NAME +')' AS DISPLAY_NAME   FROM USER_MSTR INNER JOIN USERS_IN_GROUP ON");
                strSQLWhere.Append(" USERS_IN_GROUP.LOGIN_NAME = USER_MSTR.LOGIN_NAME  WHERE USER_MSTR.USERDISABLED =0 ");
                strSQLWhere.Append(" UNION");
                // The literal '1' in USER_NAME is the group marker. A group QA therefore appears
                // with LOGIN_NAME "QA" and DISPLAY_NAME "+QA".
                strSQLWhere.Append(" SELECT DISTINCT GM.GROUP_CODE ID ,GM.GROUP_DESC LOGIN_NAME,'1' as USER_NAME, '+' +GM.GROUP_DESC  AS DISPLAY_NAME   FROM USER_GROUP_MSTR GM ");
                // The left outer join keeps groups that have no members, and DISTINCT collapses
                // the one row per member that the join would otherwise give.
                strSQLWhere.Append("LEFT OUTER JOIN USERS_IN_GROUP  ON USERS_IN_GROUP.GROUP_CODE = GM.GROUP_CODE)TBL ");
                // Sorting on LOGIN_NAME interleaves user logins and group descriptions in one
                // alphabetical list.
                strSQLWhere.Append(" order by LOGIN_NAME\t");
                strQuery[0] = strSQLWhere.ToString();
                oTools.GetData(oTools.Native, strQuery, ref roDsActUsers, ref sErr);
            }
            finally
            {
                strQuery = null;
                strSQLWhere = null;
            }
        }

        /// <summary>
        /// Rebuilds the To box from the rows of one stage as login(user) entries joined by ";". For
        /// example stage 5 rows (a, A) and (b, B) build ";a(A);b(B)", which the leading-separator
        /// strip turns into "a(A);b(B)".
        /// </summary>
        private void FillToUser(DataTable oDtToUserList, int iStageId)
        {
            DataTable oDtResult = new DataTable();
            try
            {
                // Cleared first, so a stage with no rows, or a null or empty table, leaves the box
                // empty.
                txtToUser.Text = "";
                if (oDtToUserList != null && oDtToUserList.Rows.Count > 0)
                {
                    // The filter is numeric, so the table must have a STAGE_ID column. Otherwise
                    // Select throws and the catch only logs the error, leaving the box empty.
                    DataRow[] drResult = oDtToUserList.Select("STAGE_ID=" + iStageId);
                    if (drResult != null && drResult.Length > 0)
                    {
                        foreach (DataRow dr in drResult)
                        {
                            // LOGIN_NAME and USER_NAME are trimmed, so the text matches
                            // DISPLAY_NAME values of the form login(user) in the suggestion table.
                            txtToUser.Text = txtToUser.Text +";"+ dr["LOGIN_NAME"].ToString().Trim() + "(" + dr["USER_NAME"].ToString().Trim() + ")";
                        }
                        // IndexOf with count 1 tests only the first character. The loop always
                        // prepends ";", so this strips exactly that one leading separator.
                        if ((!txtToUser.Text.IndexOf(";", 0, 1).Equals(-1)) == true)
                        {
                            txtToUser.Text = txtToUser.Text.Substring(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "FillToUser", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Cc counterpart of FillToUser, writing the same login(user);… format into txtCcUser.
        /// </summary>
        private void FillCCUser(DataTable oDtCCUserList, int iStageId)
        {
            DataTable oDtResult = new DataTable();
            try
            {
                // Cleared first, so a stage without Cc rows shows an empty box.
                txtCcUser.Text = "";
                if (oDtCCUserList != null && oDtCCUserList.Rows.Count > 0)
                {
                    DataRow[] drResult = oDtCCUserList.Select("STAGE_ID=" + iStageId);
                    if (drResult != null && drResult.Length > 0)
                    {
                        foreach (DataRow dr in drResult)
                        {
                            txtCcUser.Text = txtCcUser.Text + ";" + dr["LOGIN_NAME"].ToString().Trim() + "(" + dr["USER_NAME"].ToString().Trim() + ")";
                        }
                        // Drops the single leading ";" added by the first iteration, as in
                        // FillToUser.
                        if ((!txtCcUser.Text.IndexOf(";", 0, 1).Equals(-1)) == true)
                        {
                            txtCcUser.Text = txtCcUser.Text.Substring(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "FillCCUser", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// A page change moves the editor panel, updates Previous and Next, and reloads both boxes
        /// for the new stage. Typed text that was not applied through a button or Validating is
        /// replaced by the stored rows.
        /// </summary>
        private void tbcUser_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try
            {
                int iStageID = -1;

                // Reads the stage from the newly selected page's Name, so it depends on the "tp"
                // naming done in Load.
                GetStageID(ref iStageID);

                // spc holds the TO and CC buttons and both boxes. Adding it to the selected page
                // removes it from its previous parent, so one set of controls serves every tab.
                tbcUser.TabPages[tbcUser.SelectedTabPageIndex].Controls.Add(spc);
                // Previous is disabled only on the first page, the same state Load sets.
                if (tbcUser.SelectedTabPageIndex == 0)
                    btnPrevious.Enabled = false;
                else
                    btnPrevious.Enabled = true;

                // The last page gets the M_8443 caption and every other page gets M_8444.
                // btnNext_Click_1 compares against the M_8443 caption to choose between closing
                // and advancing.
                if (tbcUser.SelectedTabPageIndex == tbcUser.TabPages.Count - 1)
                    btnNext.Text = WMsg.MsgManager.GetCaptions("M_8443");
                else
                    btnNext.Text = WMsg.MsgManager.GetCaptions("M_8444");

                // The stage tables are read fresh each time. A stage's entries persist across tabs
                // only once a button or Validating handler has written them back.
                FillToUser(oDtToUser, iStageID);
                FillCCUser(oDtCcUser, iStageID);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "tbcUser_SelectedPageChanged", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Moves one page back. The selection change raises SelectedPageChanged, which does the
        /// refresh. On the first page nothing happens.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                int iPageIndex = tbcUser.SelectedTabPageIndex;
                if (iPageIndex > 0)
                {
                    tbcUser.SelectedTabPage = tbcUser.TabPages[iPageIndex - 1];
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnPrevious_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Serves as both Next and finish. With the M_8443 caption it sets bApply before Close, so
        /// FormClosing keeps the edits; otherwise it selects the following page. For example with
        /// three tabs, index 2 carries M_8443 and a click closes the form.
        /// </summary>
        private void btnNext_Click_1(object sender, EventArgs e)
        {
            try
            {
                if (btnNext.Text == WMsg.MsgManager.GetCaptions("M_8443"))
                {
                    // bApply must be set before Close, because FormClosing reads it during Close.
                    bApply = true;
                    this.Close();
                }
                else
                {
                    int iPageIndex = tbcUser.SelectedTabPageIndex;
                    // The bound check keeps the index inside TabPages even if the caption and the
                    // page position disagree.
                    if (iPageIndex < tbcUser.TabPages.Count - 1)
                    {
                        tbcUser.SelectedTabPage = tbcUser.TabPages[iPageIndex + 1];
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnNext_Click_1", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Recovers the numeric STAGE_ID from the selected page Name by dropping the "tp" prefix.
        /// For example "tp42" gives 42. A non-numeric remainder makes TryParse write 0 into
        /// iStageID. A name shorter than two characters throws in Substring, which is logged, and
        /// iStageID keeps the caller's value.
        /// </summary>
        private void GetStageID(ref int iStageID)
        {
            // This local string shadows the sStageName list field of the same name.
            string sStageName = string.Empty;

            try
            {
                sStageName = tbcUser.SelectedTabPage.Name;
                sStageName = sStageName.Substring(2);
                int.TryParse(sStageName, out iStageID);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetStageID", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Recomputes the To list of the current stage. It checks security when the workflow is
        /// SendGuided, resolves and validates both boxes and lets MakeUserList sync the tables. It
        /// then opens the user search seeded with this stage's To users and writes the chosen users
        /// back into oDsStageUsers and oDtToUser.
        /// </summary>
        private void btnTO_Click(object sender, EventArgs e)
        {
            Search.CommomSearch oCommomSearch = new Search.CommomSearch(ref oTools);
            DataSet oGetUser = new DataSet();
            DataTable oDtFilteredStage = null;
            DataSet odsValidatedUsers = new DataSet();
            Utilities.MailTools oMailUtility = new Utilities.MailTools(ref oTools);
            // Both strings are reset because Get_SendUsers_List leaves its output untouched on
            // some paths, and stale values would reach the validation call.
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            bool bResult = false;
            string sError = string.Empty;
            string sStageFilter = string.Empty;
            int iSelectedStageId = -1;
            try
            {
                sError = string.Empty;

                // The current tab's stage id scopes every select, filter and default below.
                GetStageID(ref iSelectedStageId);

                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    // On failure a message is shown only when sError has text; either way the
                    // handler returns before touching any table.
                    if (CheckReassignSecurity(ref sError) != (int)Shared.Enumerators.Error.NONE)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        return;
                    }
                }

                if (txtToUser.Text.Length > 0)
                {
                    // A false result with an empty sError means no group entry was typed. The text
                    // then comes back unchanged as the login list and the handler continues. Only
                    // an exception message in sError stops it here.
                    bResult = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                if (txtCcUser.Text.Length > 0)
                {
                    // Same resolution for the Cc box. Both lists are needed because the validation
                    // call checks To and Cc together.
                    bResult = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                // Only the NONE result continues. As with the security check, a failure shows a
                // message only when sError has text.
                if (oMailUtility.ValidateLoginAndMailId(ref odsValidatedUsers,
                  sToLoginNames, sCcLoginNames, "", true, false, true, ref sError)
                  != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sError, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    return;
                }

                // MakeUserList runs only when validation returned rows. It reconciles the current
                // stage's To and Cc rows with the typed names before the search opens.
                if (odsValidatedUsers != null && odsValidatedUsers.Tables.Count > 0 &&
                    odsValidatedUsers.Tables[0].Rows.Count > 0)
                {
                    // The success branch is empty; only failures need handling here.
                    if (MakeUserList(odsValidatedUsers, ref sError) == (int)Shared.Enumerators.Error.NONE)
                    {
                    }
                    else
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        return;
                    }
                }
                // Takes distinct LOGIN_NAME and USER_NAME pairs over all stages, then keeps the
                // first row each pair has in the current stage. For example a user in stages 3 and
                // 5 with current stage 5 is imported once, from the stage 5 row.
                DataTable oDtFilteredToUser = new DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });

                // Clone copies only the schema, so the search table starts empty with the To
                // table's columns.
                oGetUser.Tables.Add(oDtToUser.Clone());
                DataRow[] dr = null;
                foreach (DataRow oUser in oDtFilteredToUser.Rows)
                {
                    dr = oDtToUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oUser["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iSelectedStageId);

                    if (dr.Length > 0)
                    {
                        oGetUser.Tables[0].ImportRow(dr[0]);
                    }
                }
                oGetUser.AcceptChanges();

                // The key is cleared and RUN_ID, STAGE_ID and CC_USER are made to accept DBNull
                // before the table goes to Get_SelectUsers. The loop below then fills any blanks
                // in those columns.
                oGetUser.Tables[0].PrimaryKey = null;
                oGetUser.Tables[0].Columns["RUN_ID"].AllowDBNull = true;
                oGetUser.Tables[0].Columns["STAGE_ID"].AllowDBNull = true;

                if (oGetUser.Tables[0].Columns.Contains("CC_USER"))
                {
                    oGetUser.Tables[0].Columns["CC_USER"].AllowDBNull = true;
                }
                oGetUser.Tables[0].AcceptChanges();

                sError = string.Empty;

                // The search edits oGetUser in place through ref. A non-NONE result returns
                // without changing any table.
                if (oCommomSearch.Get_SelectUsers(this.iObjectId, -2, GetObjectTypeEnum(this.sObjectType), false,
                    ref oGetUser, ref sError) != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length > 0)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_1613") + sError, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    return;
                }

                DataRow[] drGetStage = null;
                int iApprovalStage = 0;
                if (oGetUser != null && oGetUser.Tables.Count > 0 && oGetUser.Tables[0].Rows.Count > 0)
                {

                    // The blank checks work on DBNull too, because DBNull converts to an empty
                    // string, so null RUN_ID and STAGE_ID take the run id and the current stage.
                    foreach (DataRow oRow in oGetUser.Tables[0].Rows)
                    {
                        if (oRow["RUN_ID"].ToString().Trim() == "")
                        {
                            oRow["RUN_ID"] = iRunId;
                        }

                        if (oRow["STAGE_ID"].ToString().Trim() == "")
                        {
                            oRow["STAGE_ID"] = iSelectedStageId;
                        }

                        // Outside Forward the stage name and the approval flag come from this
                        // stage's NextStages row. A non-numeric APPROVAL_OF_STAGE becomes 0
                        // through TryParse.
                        if (eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                            {
                                drGetStage = oDsNextStages.Tables[0].Select("STAGE_ID=" + iSelectedStageId);
                            }
                            if (drGetStage.Length > 0)
                            {
                                oRow["STAGE_NAME"] = drGetStage[0]["STAGE_NAME"].ToString();
                                int.TryParse(drGetStage[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalStage);
                                oRow["APPROVAL_OF_STAGE"] = iApprovalStage;
                            }
                        }
                        else
                        {
                            // In Forward mode rows carry no stage details, matching what
                            // AssignUserToStage writes in that mode.
                            oRow["STAGE_NAME"] = DBNull.Value;
                            oRow["APPROVAL_OF_STAGE"] = 0;
                        }

                        if (oRow["SEND_MAIL"].ToString().Trim() == "")
                        {
                            oRow["SEND_MAIL"] = 0;
                        }

                        if (oRow["USERDISABLED"].ToString().Trim() == "")
                        {
                            oRow["USERDISABLED"] = 0;
                        }

                        // A blank CC_USER is set to 0 here, marking a To row; the CC button uses
                        // 1.
                        if (oRow["CC_USER"].ToString().Trim() == "")
                        {
                            oRow["CC_USER"] = 0;
                        }
                    }
                    // Commits the defaults so the view filters and merges below see unchanged
                    // rows.
                    oGetUser.Tables[0].AcceptChanges();

                    // In Forward mode the To table becomes just the search result, limited to
                    // CC_USER 0 rows not marked 'D'. To rows of other stages are not carried over.
                    if (eSendOption == cWorkFlow.SendOption.Forward)
                    {
                        oGetUser.Tables[0].DefaultView.RowFilter = " CC_USER = 0 AND  ROW_STATUS <> 'D'";
                        oDtToUser = null;
                        oDtToUser = oGetUser.Tables[0].DefaultView.ToTable().Copy();
                        oDtToUser.AcceptChanges();
                    }
                    else
                    {
                        // Stage ids of 0 or less, such as from a page name that does not parse,
                        // skip the rebuild, so only the box refresh below runs.
                        if (iSelectedStageId > 0)
                        {
                            // Keeps every row of other stages plus this stage's Cc rows, excluding
                            // 'D' rows. This stage's To rows are dropped so that the search result
                            // alone defines them.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " (STAGE_ID = " + iSelectedStageId.ToString() + 
                                " AND CC_USER = 1 AND ROW_STATUS <> 'D') OR (ROW_STATUS <> 'D' AND  STAGE_ID <> " + iSelectedStageId.ToString() + ")";

                            oDtFilteredStage = oDsStageUsers.Tables[0].DefaultView.ToTable();
                            oDtFilteredStage.AcceptChanges();

                            // Both tables get the same three-column key so Merge matches rows on
                            // stage, login and Cc flag and does not add duplicate rows.
                            oDtFilteredStage.PrimaryKey = new DataColumn[] {oDtFilteredStage.Columns["STAGE_ID"],
                            oDtFilteredStage.Columns["LOGIN_NAME"],oDtFilteredStage.Columns["CC_USER"]};
                            
                            oGetUser.Tables[0].PrimaryKey = new DataColumn[] {oGetUser.Tables[0].Columns["STAGE_ID"],
                            oGetUser.Tables[0].Columns["LOGIN_NAME"],oGetUser.Tables[0].Columns["CC_USER"]};

                            // With preserveChanges true, a row already in the filtered table keeps
                            // its current values when the search result holds the same key, and
                            // rows with new keys are added.
                            oDtFilteredStage.Merge(oGetUser.Tables[0], true);
                            oDtFilteredStage.AcceptChanges();
                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                            {
                                // Tables[0] of the same DataSet is swapped for the merged table. A
                                // caller that held the old Tables[0] reference no longer sees
                                // updates.
                                oDsStageUsers.Tables.Remove(oDsStageUsers.Tables[0]);
                                oDsStageUsers.Tables.Add(oDtFilteredStage);
                                oDsStageUsers.AcceptChanges();
                            }

                            // Rows with LOCK_SEQUENCE "1" get ROW_STATUS "O". No AcceptChanges
                            // follows, so these rows stay Modified.
                            foreach (DataRow dRow in oDsStageUsers.Tables[0].Rows)
                            {
                                if (dRow["LOCK_SEQUENCE"].ToString() == "1")
                                {
                                    dRow["ROW_STATUS"] = "O";
                                }
                            }

                            // Builds an IN list over every next stage. For example stages 3, 5 and
                            // 8 give " AND STAGE_ID IN(3,5,8,", and the trim and ")" below make "
                            // AND STAGE_ID IN(3,5,8)".
                            sStageFilter = " AND STAGE_ID IN(";
                            for (int k = 0; k < oDsNextStages.Tables[0].Rows.Count; k++)
                            {
                                sStageFilter = sStageFilter + oDsNextStages.Tables[0].Rows[k]["STAGE_ID"].ToString() + ",";
                            }
                            sStageFilter = sStageFilter.Substring(0, sStageFilter.Length - 1);
                            sStageFilter += ")";
                            
                            // The To table is rebuilt for all next stages, not just the current
                            // one, from non-deleted rows with CC_USER 0.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER = 0 AND  ROW_STATUS <> 'D'" + sStageFilter;

                            oDtToUser = null;
                            // Assigns a fresh table to oDtToUser, which is why ToUser must be read
                            // again after the form closes.
                            oDtToUser = oDsStageUsers.Tables[0].DefaultView.ToTable().Copy();
                            oDtToUser.AcceptChanges();
                        }
                    }


                    // Reloads the box from the updated table, so it shows names as login(user)
                    // even if group names were typed.
                    txtToUser.Text = string.Empty;
                    FillToUser(oDtToUser, iSelectedStageId);

                }
                else if (oGetUser == null || oGetUser.Tables.Count==0 ||  oGetUser.Tables[0].Rows.Count == 0)
                {
                    // An empty search result removes this stage's To rows from oDtToUser.
                    // oDsStageUsers is not touched on this path.
                    txtToUser.Text = string.Empty;
                    DataRow[] drCollect = null;
                    drCollect = oDtToUser.Select("STAGE_ID=" + iSelectedStageId);
                    foreach (DataRow drDelete in drCollect)
                    {
                        drDelete.Delete();
                    }
                    oDtToUser.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; unlike the CC button this handler shows no message.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnTO_Click", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Expands group entries typed in a box into member logins and returns true only when at
        /// least one entry is a group. Otherwise it returns false and passes the text through
        /// unchanged. The member list excludes names already typed and comes back as one ";"-joined
        /// string built by the database.
        /// </summary>
        private bool Get_SendUsers_List(string sTextBox, ref string sLoginNames, ref string srErr)
        {
            string sUserTxt = sTextBox;
            DataSet odSusers_ForLogin = new DataSet();
            DataSet odSusers_ForName = new DataSet();
            DataSet odSusers_ForGroup = new DataSet();
            DataTable odt_OrderGroupList = new DataTable();
            StringBuilder sbQuery = new StringBuilder();
            ArrayList aList_Users = new ArrayList();
            string s_UpdateLogin = string.Empty;
            string s_UserLogins = string.Empty;
            string s_Name_IDs = string.Empty;
            string[] sQuery = new string[1];
            string cc = string.Empty;
            string c_GroupDesc_IDs = string.Empty;
            string c_GName_IDs = string.Empty;
            int iOrderId = 0;
            string sList1 = string.Empty;
            string sList2 = string.Empty;
            DataRow[] dr_Exsists = null;
            DataRow[] dr_Not_Exsists = null;

            bool b_result = false;

            string[] arrUsers;

            // Empty pieces are dropped. For example "a(A);;+QA;" splits into "a(A)" and "+QA".
            arrUsers = sUserTxt.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (arrUsers.Length > 0)
                {
                    if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < arrUsers.Length; j++)
                        {
                            // An entry counts as a group only when its DISPLAY_NAME matches a
                            // group row (USER_NAME '1') and no user row. A text that matches both
                            // kinds is treated as a user.
                            dr_Exsists = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME = '" +
                                oTools.CompileSQL(arrUsers[j].Trim().ToString()) + "' AND USER_NAME='1' ");
                            dr_Not_Exsists = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" +
                               oTools.CompileSQL(arrUsers[j].Trim().ToString()) + "' AND USER_NAME <>'1'");

                            if (dr_Exsists.Length > 0 && dr_Not_Exsists.Length == 0)
                            {
                                b_result = true;
                                // Typing the same group twice throws with the M_17061 message,
                                // which the catch copies into srErr. Repeated user entries are not
                                // checked here.
                                if (aList_Users.Contains(arrUsers[j].Trim()))
                                    throw new Exception(WMsg.MsgManager.GetMessage("M_17061"));
                                aList_Users.Capacity += 1;
                                aList_Users.Add(arrUsers[j].Trim());
                            }
                        }
                    }

                    if (b_result)
                    {
                        if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                        {
                            // ORDER_ID comes from the first workflow detail row. If the column is
                            // missing or the rows are absent it stays 0, and the order-group
                            // lookup still runs with ORDER_ID 0.
                            if (oDsWSDetails.Tables[0].Columns.Contains("ORDER_ID"))
                                int.TryParse(oDsWSDetails.Tables[0].Rows[0]["ORDER_ID"].ToString(), out iOrderId);
                        }

                        // An order id of -2 skips the order-group lookup, so every group is then
                        // expanded from plain group membership.
                        if (iOrderId != -2)
                        {
                            sbQuery.Append("*,SELECT DISTINCT USER_GROUP_MSTR.GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC ");
                            sbQuery.Append(" FROM ORDER_RES_GROUP INNER JOIN USERS_IN_GROUP ON ORDER_RES_GROUP.LOGIN_NAME = USERS_IN_GROUP.LOGIN_NAME");
                            sbQuery.Append(" and ORDER_RES_GROUP.USER_GROUP_ID=USERS_IN_GROUP.GROUP_CODE ");
                            sbQuery.Append(" INNER JOIN USER_GROUP_MSTR ON USERS_IN_GROUP.GROUP_CODE = USER_GROUP_MSTR.GROUP_CODE ");
                            sbQuery.Append(" WHERE ORDER_RES_GROUP.ORDER_ID =" + iOrderId + "");
                            sQuery[0] = sbQuery.ToString();

                            oTools.GetData(oTools.Native, sQuery, ref odSusers_ForGroup, ref cc);

                            if (odSusers_ForGroup != null && odSusers_ForGroup.Tables.Count > 0 && odSusers_ForGroup.Tables[0].Rows.Count > 0)
                            {
                                odt_OrderGroupList = odSusers_ForGroup.Tables[0];
                                // Keying on GROUP_DESC lets Rows.Contains below test a group
                                // description directly.
                                odt_OrderGroupList.PrimaryKey = new DataColumn[] { odt_OrderGroupList.Columns["GROUP_DESC"] };
                            }

                            sbQuery.Clear();
                        }


                        sQuery[0] = string.Empty;

                        // The second pass sorts each entry into a bucket: order group, plain
                        // group, or typed user.
                        for (int j = 0; j < arrUsers.Length; j++)
                        {
                            // Trims in place, so the quoted lists below hold trimmed text.
                            arrUsers[j] = arrUsers[j].Trim();

                            if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                            {
                                dr_Exsists = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" +
                             oTools.CompileSQL(arrUsers[j].Trim().ToString()) + "' AND USER_NAME='1' ");
                                dr_Not_Exsists = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" +
                                    oTools.CompileSQL(arrUsers[j].Trim().ToString()) + "' AND USER_NAME <>'1'");

                                if (dr_Exsists.Length > 0 && dr_Not_Exsists.Length == 0)
                                {
                                    // For a group row LOGIN_NAME holds the group description, as
                                    // built by LoadActiveUser. For example "+QA" resolves to "QA".
                                    c_GName_IDs = dr_Exsists[0]["LOGIN_NAME"].ToString();

                                    if (odt_OrderGroupList != null && odt_OrderGroupList.Rows.Count > 0)
                                    {
                                        // Groups attached to the order go to c_GroupDesc_IDs and
                                        // all others to s_Name_IDs. Quotes are doubled for the SQL
                                        // literal, so QA becomes "'QA',".
                                        if (odt_OrderGroupList.Rows.Contains(c_GName_IDs))
                                            c_GroupDesc_IDs = c_GroupDesc_IDs + "'" + c_GName_IDs.Replace("'", "''") + "',";
                                        else
                                            s_Name_IDs = s_Name_IDs + "'" + c_GName_IDs.Replace("'", "''") + "',";
                                    }
                                    else
                                        s_Name_IDs = s_Name_IDs + "'" + c_GName_IDs.Replace("'", "''") + "',";
                                }
                                else
                                {
                                    // Non-group entries go into two lists. s_UpdateLogin is quoted
                                    // for the NOT IN exclusion and s_UserLogins is kept as text;
                                    // for example "a(A)" adds "'a(A)'," and " a(A);".
                                    if (arrUsers[j].Length > 0)
                                    {
                                        s_UpdateLogin = s_UpdateLogin + "'" + arrUsers[j].ToString().Replace("'", "''") + "',";
                                        s_UserLogins = s_UserLogins + " " + arrUsers[j].ToString() + ";";
                                    }
                                }
                            }
                        }

                        // Each list ends with a trailing comma from the builders above, which is
                        // removed so the lists can go inside IN (...).
                        if (s_UpdateLogin.Length > 0)
                            if (s_UpdateLogin.EndsWith(",")) s_UpdateLogin = s_UpdateLogin.Substring(0, s_UpdateLogin.Length - 1);

                        if (c_GroupDesc_IDs.Length > 0)
                            if (c_GroupDesc_IDs.EndsWith(",")) c_GroupDesc_IDs = c_GroupDesc_IDs.Substring(0, c_GroupDesc_IDs.Length - 1);

                        if (s_Name_IDs.Length > 0)
                            if (s_Name_IDs.EndsWith(",")) s_Name_IDs = s_Name_IDs.Substring(0, s_Name_IDs.Length - 1);


                        // group from the order
                        if (iOrderId != -2)
                        {
                            // Selects active members of the order's resource groups whose
                            // description is in the list, each shown as login(user).
                            if (c_GroupDesc_IDs.Length > 0)
                            {
                                sbQuery.Append(" SELECT  UN.USER_NAME FROM ");
                                sbQuery.Append(" (SELECT DISTINCT USER_MSTR.LOGIN_NAME+'('+USER_MSTR.USER_NAME+')' AS USER_NAME ");
                                sbQuery.Append(" FROM   ORDER_RES_GROUP\t");
                                sbQuery.Append(" INNER JOIN USERS_IN_GROUP ON ORDER_RES_GROUP.LOGIN_NAME = USERS_IN_GROUP.LOGIN_NAME  and  ORDER_RES_GROUP.USER_GROUP_ID=USERS_IN_GROUP.GROUP_CODE ");
                                sbQuery.Append(" INNER JOIN  USER_MSTR ON USER_MSTR.LOGIN_NAME=ORDER_RES_GROUP.LOGIN_NAME");
                                sbQuery.Append(" INNER JOIN USER_GROUP_MSTR ON USERS_IN_GROUP.GROUP_CODE = USER_GROUP_MSTR.GROUP_CODE ");
                                sbQuery.Append(" WHERE  USER_MSTR.USERDISABLED =0 AND ORDER_RES_GROUP.ORDER_ID =" +
                                    iOrderId + " AND USER_GROUP_MSTR.GROUP_DESC in (" + c_GroupDesc_IDs + ") )AS UN ");

                                // Members already typed as users are excluded. The comparison
                                // works because both sides are in login(user) form.
                                if (s_UpdateLogin.Length > 0)
                                    sbQuery.Append(" where UN.USER_NAME not in(" + s_UpdateLogin + ")");

                                if (sbQuery != null)
                                {
                                    sList1 = sbQuery.ToString();
                                }
                            }
                        }
                        sbQuery.Clear();

                        // Active members of the groups not attached to the order, found through
                        // plain group membership.
                        if (s_Name_IDs.Length > 0)
                        {
                            sbQuery.Append(" SELECT  UN.USER_NAME FROM ");
                            sbQuery.Append(" (SELECT DISTINCT UM.LOGIN_NAME+'('+UM.USER_NAME+')' AS USER_NAME ");
                            sbQuery.Append(" FROM USER_MSTR UM LEFT OUTER JOIN USERS_IN_GROUP UG ON UG.LOGIN_NAME = UM.LOGIN_NAME \t");
                            sbQuery.Append(" LEFT OUTER JOIN USER_GROUP_MSTR UGM ON UG.GROUP_CODE = UGM.GROUP_CODE ");
                            sbQuery.Append(" WHERE UM.USERDISABLED =0 AND UGM.GROUP_DESC in (" + s_Name_IDs + ") )AS UN ");
                            if (s_UpdateLogin.Length > 0)
                                sbQuery.Append("  where UN.USER_NAME not in(" + s_UpdateLogin + ") ");

                            if (sbQuery != null)
                            {
                                sList2 = sbQuery.ToString();
                            }
                        }
                        sbQuery.Clear();

                        // Wraps the one or two member queries in FOR XML PATH(''), so SQL Server
                        // returns a single USER_NAME value of ";"-prefixed names in order. For
                        // example ";m1(M1);m2(M2)".
                        sbQuery.Append("*,SELECT(  SELECT (';'+USER_NAME)  FROM  (");
                        if (sList1.Length > 0)
                            sbQuery.Append(sList1);
                        // UNION joins the two lists and removes members found in both.
                        if (sList1.Length > 0 && sList2.Length > 0)
                            sbQuery.Append("UNION ");
                        if (sList2.Length > 0)
                            sbQuery.Append(sList2);
                        sbQuery.Append(")as TBL ORDER BY USER_NAME  FOR XML PATH (''))USER_NAME");

                        if (sbQuery != null)
                            sQuery[0] = sbQuery.ToString();

                        if (sQuery.Length > 0)
                            oTools.GetData(oTools.Native, sQuery, ref odSusers_ForName, ref cc);

                        if (odSusers_ForName != null && odSusers_ForName.Tables.Count > 0)
                        {
                            string sNames = string.Empty;
                            if (odSusers_ForName.Tables[0].Rows.Count > 0)
                            {
                                // A ";" is appended and the leading one is stripped. For example
                                // ";m1(M1);m2(M2)" becomes "m1(M1);m2(M2);". A NULL result from
                                // groups without members ends as an empty string.
                                sNames = odSusers_ForName.Tables[0].Rows[0]["USER_NAME"].ToString() + ";";

                                if (sNames.Length > 0 && sNames.StartsWith(";")) sNames = sNames.Substring(1, sNames.Length - 1);

                                // Typed users come first, then members. For example " a(A);" plus
                                // "m1(M1);" gives " a(A);m1(M1);".
                                if (s_UserLogins.Length > 0)
                                    s_UserLogins += sNames;

                            }
                            // With no typed users the member list alone is the result. sLoginNames
                            // stays unchanged only when the query returns no table.
                            if (s_UserLogins.Length > 0)
                                sLoginNames = s_UserLogins;
                            else
                                sLoginNames = sNames;
                        }
                    }
                    else
                    {
                        // With no group entries, the original text is passed on and b_result stays
                        // false.
                        sLoginNames = sTextBox;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure, including the duplicate-group exception, returns false with the
                // message in srErr. Callers show a message only when srErr has text.
                srErr = ex.Message;
                b_result = false;
            }

            return b_result;
        }

        /// <summary>
        /// Maps the three-letter object code for Get_SelectUsers, defaulting to Document. The
        /// comparison is exact after trimming, so "doc" falls back to the default. A null code
        /// throws from Trim, and the empty finally lets that exception reach the caller's catch.
        /// </summary>
        private Enumerators.ObjectType GetObjectTypeEnum(string rsObjectType)
        {
            Shared.Enumerators.ObjectType oObjectType =
                Shared.Enumerators.ObjectType.Document;
            try
            {
                if (rsObjectType.Trim().Equals("BOM"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.BOM;
                }
                else if (rsObjectType.Trim().Equals("DCN"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.DCN;
                }
                else if (rsObjectType.Trim().Equals("DCR"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.DCR;
                }
                else if (rsObjectType.Trim().Equals("DOC"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.Document;
                }
                else if (rsObjectType.Trim().Equals("MOM"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.MOM;
                }
                else if (rsObjectType.Trim().Equals("PRT"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.Part;
                }
                else if (rsObjectType.Trim().Equals("TSK"))
                {
                    oObjectType = Shared.Enumerators.ObjectType.Task;
                }
            }
            finally
            {

            }
            return oObjectType;
        }

        /// <summary>
        /// Returns NONE only when CheckReassignResourceSecurity accepts the current login for this
        /// object and the Reassign operation; any other result gives -1. Exceptions are not caught
        /// here and reach the calling handler.
        /// </summary>
        private int CheckReassignSecurity(ref string rsErr)
        {
            int iRetVal = -1;
            cWorkFlow oRoute = new cWorkFlow(ref oTools);

            try
            {
                Shared.Enumerators.ObjectType eObjectType =
                Shared.Enumerators.ObjectType.Workflow;

                Shared.Enumerators.Workflow_operation eOperation =
                    Shared.Enumerators.Workflow_operation.Reassign;

                switch (sObjectType)
                {
                    case "DOC":
                        eObjectType = Shared.Enumerators.ObjectType.Document;
                        break;
                    case "TSK":
                        eObjectType = Shared.Enumerators.ObjectType.Task;
                        break;
                    case "DCR":
                        eObjectType = Shared.Enumerators.ObjectType.DCR;
                        break;
                    case "DCN":
                        eObjectType = Shared.Enumerators.ObjectType.DCN;
                        break;
                    case "MOM":
                        eObjectType = Shared.Enumerators.ObjectType.MOM;
                        break;
                    case "PRT":
                        eObjectType = Shared.Enumerators.ObjectType.Part;
                        break;
                    case "BOM":
                        eObjectType = Shared.Enumerators.ObjectType.BOM;
                        break;
                    // An unknown code puts the M_7225 message into rsErr but still runs the check
                    // with ObjectType.Workflow. The check receives rsErr by ref and can replace
                    // that text.
                    default:
                        rsErr = WMsg.MsgManager.GetMessage("M_7225");
                        break;
                }

                if (oRoute.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, eObjectType, eOperation,
                    ref rsErr) != (int)Shared.Enumerators.Error.NONE)
                {
                    return iRetVal;
                }

                iRetVal = (int)Shared.Enumerators.Error.NONE;
            }
            finally
            {
                // oRoute is set to null in finally on both the early-return path and the normal
                // path.
                oRoute = null;
            }

            return iRetVal;
        }

        /// <summary>
        /// Cc counterpart of btnTO_Click with the same steps. Blank CC_USER values become 1, the
        /// stage-user rebuild keeps this stage's To rows instead of its Cc rows, and security and
        /// validation failures use the M_1609 message.
        /// </summary>
        private void btnCC_Click(object sender, EventArgs e)
        {
            DataSet odsGetCCList = new DataSet();
            DataTable oDtFilteredStage = null;
            Search.CommomSearch oCommomSearch = new Search.CommomSearch(ref oTools);
            Utilities.MailTools oMailUtility = new Utilities.MailTools(ref oTools);
            // Resets both resolved lists for the same reason as in btnTO_Click.
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            bool bResult = false;
            string sError = string.Empty;
            DataSet odsValidatedUsers = new DataSet();
            int iSelectedStageId = -1;

            string sStageFilter = string.Empty;
            try
            {
                // Every select and default below is scoped to the current tab's stage.
                GetStageID(ref iSelectedStageId);

                if (eWFType == cWorkFlow.WorkflowType.SendGuided)
                {
                    if (CheckReassignSecurity(ref sError) != (int)Shared.Enumerators.Error.NONE)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(
                        WMsg.MsgManager.GetMessage("M_1609") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        return;
                    }
                }

                if (txtToUser.Text.Length > 0)
                {
                    // The To box is resolved as well, because the validation call needs both lists
                    // at once.
                    bResult = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                if (txtCcUser.Text.Length > 0)
                {
                    bResult = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                // Only a NONE result continues. A failure shows a message only when sError has
                // text.
                if (oMailUtility.ValidateLoginAndMailId(ref odsValidatedUsers,
                  sToLoginNames, sCcLoginNames, "", true, false, true, ref sError)
                  != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        MessageBox.Show(
                            WMsg.MsgManager.GetMessage("M_1609") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    return;
                }

                if (odsValidatedUsers != null && odsValidatedUsers.Tables.Count > 0 &&
                    odsValidatedUsers.Tables[0].Rows.Count > 0)
                {
                    // Reconciles the current stage's To and Cc rows with the validated names
                    // before the search opens.
                    if (MakeUserList(odsValidatedUsers, ref sError) == (int)Enumerators.Error.NONE)
                    {
                    }
                    else
                    {
                        if (sError.Length>0)
                        {
                            MessageBox.Show(
                        WMsg.MsgManager.GetMessage("M_1613") + sError, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        return;
                    }
                }

                // Despite its name this holds distinct login and user pairs from the Cc table. The
                // loop below keeps the first row each pair has in the current stage.
                DataTable oDtFilteredToUser = new DataView(oDtCcUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });

                // The search table starts empty with the Cc table's schema.
                odsGetCCList.Tables.Add(oDtCcUser.Clone());
                DataRow[] dr = null;
                foreach (DataRow oUser in oDtFilteredToUser.Rows)
                {
                    dr = oDtCcUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oUser["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iSelectedStageId);

                    if (dr.Length > 0)
                    {
                        odsGetCCList.Tables[0].ImportRow(dr[0]);
                    }
                }
                odsGetCCList.AcceptChanges();

                // The key is cleared and three columns are made nullable before the search, as in
                // btnTO_Click; the loop below fills any blanks.
                odsGetCCList.Tables[0].PrimaryKey = null;
                odsGetCCList.Tables[0].Columns["RUN_ID"].AllowDBNull = true;
                odsGetCCList.Tables[0].Columns["STAGE_ID"].AllowDBNull = true;

                if (odsGetCCList.Tables[0].Columns.Contains("CC_USER"))
                {
                    odsGetCCList.Tables[0].Columns["CC_USER"].AllowDBNull = true;
                }
                odsGetCCList.Tables[0].AcceptChanges();

                sError = string.Empty;

                // Get_SelectUsers edits odsGetCCList in place. A failure returns before any table
                // changes.
                if (oCommomSearch.Get_SelectUsers(this.iObjectId, -2,
                        GetObjectTypeEnum(this.sObjectType), false,
                        ref odsGetCCList, ref sError) != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        MessageBox.Show(
                        WMsg.MsgManager.GetMessage("M_1609") + sError, oTools.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    return;
                }

                if (odsGetCCList != null && odsGetCCList.Tables.Count > 0 && odsGetCCList.Tables[0].Rows.Count > 0)
                {
                    DataRow[] drGetStage = null;
                    int iApprovalStage = 0;

                    DataRow oDrUserList = null;
                    // Walks the rows backwards. No row is removed inside the loop, so the order
                    // only affects the order of edits.
                    for (int k = odsGetCCList.Tables[0].Rows.Count - 1; k >= 0; k--)
                    {
                        oDrUserList = odsGetCCList.Tables[0].Rows[k];

                        if (oDrUserList["RUN_ID"].ToString().Trim() == "")
                        {
                            oDrUserList["RUN_ID"] = iRunId;
                        }

                        if (oDrUserList["STAGE_ID"].ToString().Trim() == "")
                        {
                            oDrUserList["STAGE_ID"] = iSelectedStageId;
                        }

                        if (eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                            {
                                
                                drGetStage = oDsNextStages.Tables[0].Select("STAGE_ID=" + iSelectedStageId);
                            }
                            // Copies this stage's name and approval flag from NextStages. A
                            // non-numeric flag becomes 0.
                            if (drGetStage.Length > 0)
                            {
                                oDrUserList["STAGE_NAME"] = drGetStage[0]["STAGE_NAME"].ToString();
                                int.TryParse(drGetStage[0]["APPROVAL_OF_STAGE"].ToString(), out iApprovalStage);
                                oDrUserList["APPROVAL_OF_STAGE"] = iApprovalStage;
                            }
                        }
                        else
                        {
                            oDrUserList["STAGE_NAME"] = DBNull.Value;
                            oDrUserList["APPROVAL_OF_STAGE"] = 0;
                        }

                        if (oDrUserList["SEND_MAIL"].ToString().Trim() == "")
                        {
                            oDrUserList["SEND_MAIL"] = 0;
                        }

                        if (oDrUserList["USERDISABLED"].ToString().Trim() == "")
                        {
                            oDrUserList["USERDISABLED"] = 0;
                        }

                        // A blank CC_USER becomes 1, marking a Cc row.
                        if (oDrUserList["CC_USER"].ToString().Trim() == "")
                        {
                            oDrUserList["CC_USER"] = 1;
                        }
                        // Commits after each row rather than once at the end; the table-level
                        // AcceptChanges below then finds nothing pending.
                        odsGetCCList.AcceptChanges();
                    }
                    odsGetCCList.Tables[0].AcceptChanges();
                  
                    if (eSendOption == cWorkFlow.SendOption.Forward)
                    {
                        // In Forward mode the Cc table is replaced by the search result alone,
                        // limited to non-deleted rows with CC_USER 1.
                        odsGetCCList.Tables[0].DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D'";
                        oDtCcUser = null;
                        oDtCcUser = odsGetCCList.Tables[0].DefaultView.ToTable().Copy();
                        oDtCcUser.AcceptChanges();
                    }
                    else
                    {
                        if (iSelectedStageId > 0)
                        {
                            // Keeps this stage's To rows and all rows of other stages, minus 'D'
                            // rows, so that the search result alone defines this stage's Cc rows.
                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " (STAGE_ID = " + iSelectedStageId.ToString() +
                                " AND CC_USER = 0 AND ROW_STATUS <> 'D') OR (ROW_STATUS <> 'D' AND  STAGE_ID <> " + iSelectedStageId.ToString() + ")";

                            oDtFilteredStage = oDsStageUsers.Tables[0].DefaultView.ToTable();
                            oDtFilteredStage.AcceptChanges();

                            oDtFilteredStage.PrimaryKey = new DataColumn[] {oDtFilteredStage.Columns["STAGE_ID"],
                            oDtFilteredStage.Columns["LOGIN_NAME"],oDtFilteredStage.Columns["CC_USER"]};

                            odsGetCCList.Tables[0].PrimaryKey = new DataColumn[] {odsGetCCList.Tables[0].Columns["STAGE_ID"],
                            odsGetCCList.Tables[0].Columns["LOGIN_NAME"],odsGetCCList.Tables[0].Columns["CC_USER"]};

                            // Matches on stage, login and Cc flag. Existing rows keep their
                            // current values and new keys are added.
                            oDtFilteredStage.Merge(odsGetCCList.Tables[0], true);
                            oDtFilteredStage.AcceptChanges();

                            if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                            {
                                // Swaps Tables[0] in the same DataSet for the merged table, as in
                                // btnTO_Click.
                                oDsStageUsers.Tables.Remove(oDsStageUsers.Tables[0]);
                                oDsStageUsers.Tables.Add(oDtFilteredStage);
                                oDsStageUsers.AcceptChanges();
                            }


                            // LOCK_SEQUENCE "1" rows get ROW_STATUS "O" and are left Modified,
                            // with no AcceptChanges after.
                            foreach (DataRow dRow in oDsStageUsers.Tables[0].Rows)
                            {
                                if (dRow["LOCK_SEQUENCE"].ToString() == "1")
                                {
                                    dRow["ROW_STATUS"] = "O";
                                }
                            }

                            // Same IN list over all next stages, for example " AND STAGE_ID
                            // IN(3,5,8)".
                            sStageFilter = " AND STAGE_ID IN(";
                            for (int k = 0; k < oDsNextStages.Tables[0].Rows.Count; k++)
                            {
                                sStageFilter = sStageFilter + oDsNextStages.Tables[0].Rows[k]["STAGE_ID"].ToString() + ",";
                            }
                            sStageFilter = sStageFilter.Substring(0, sStageFilter.Length - 1);
                            sStageFilter += ")";

                            oDsStageUsers.Tables[0].DefaultView.RowFilter = " CC_USER = 1 AND ROW_STATUS <> 'D'" + sStageFilter;
                            oDtCcUser = null;
                            // oDtCcUser becomes a new table covering every next stage, so CcUser
                            // must be read again after close.
                            oDtCcUser = oDsStageUsers.Tables[0].DefaultView.ToTable().Copy();
                            oDtCcUser.AcceptChanges();
                        }
                    }

                    txtCcUser.Text = string.Empty;
                    FillCCUser(oDtCcUser, iSelectedStageId);
                }
                else if (odsGetCCList == null || odsGetCCList.Tables.Count==0 || odsGetCCList.Tables[0].Rows.Count == 0)
                {
                    // An empty search result deletes this stage's Cc rows from oDtCcUser only;
                    // oDsStageUsers keeps its rows.
                    txtCcUser.Text = string.Empty;
                    DataRow[] drCollect = null;
                    
                    drCollect = oDtCcUser.Select("STAGE_ID=" + iSelectedStageId);
                    foreach (DataRow drDelete in drCollect)
                    {
                        drDelete.Delete();
                    }
                    oDtCcUser.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // Unlike the TO button, this handler shows the exception text with M_1460, or
                // M_1457 when the message is empty, before logging.
                if (ex.Message.Length > 0)
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1460") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1457"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCcUser_Click", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                // The locals are set to null in finally on every path, including the early
                // returns.
                odsGetCCList = null;
                oDtFilteredStage = null;
                odsValidatedUsers = null;
                oCommomSearch = null;
                oMailUtility = null;
            }
        }

        /// <summary>
        /// Runs when focus leaves the Cc box and does the same work as txtToUser_Validating. It
        /// resolves both boxes, validates them and lets MakeUserList sync the current stage.
        /// e.Cancel is never set, so focus always moves on.
        /// </summary>
        private void txtCcUser_Validating(object sender, CancelEventArgs e)
        {
            string sError = string.Empty;
            DataSet odsValidatedUsers = new DataSet();
            bool bResult = false;
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            Utilities.MailTools oMailUtility = new Utilities.MailTools(ref oTools);
            try
            {
                // The To box is resolved too, because MakeUserList reconciles both To and Cc rows
                // in one call.
                if (txtToUser.Text.Length > 0)
                {
                    bResult = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                if (txtCcUser.Text.Length > 0)
                {
                    bResult = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                if (oMailUtility.ValidateLoginAndMailId(ref odsValidatedUsers,
                 sToLoginNames, sCcLoginNames, "", true, false, true, ref sError)
                 != (int)Shared.Enumerators.Error.NONE)
                {
                    // A validation failure that carries a message returns silently here, unlike
                    // the buttons, which show it.
                    if (sError.Length>0)
                    {
                        return;
                    }
                }

                // This call is not guarded by a row check. If validation yields no rows, for
                // example with both boxes empty, MakeUserList deletes the current stage's To and
                // Cc rows and returns -1, and with an empty sError the handler ends normally.
                if (MakeUserList(odsValidatedUsers, ref sError)
                    != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception text is shown with M_1717 only when non-empty. The error is always
                // logged.
                if (ex.Message.Length > 0)
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1717") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtCcUser_Validating", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                oMailUtility = null;
            }
        }

        /// <summary>
        /// Same body as txtCcUser_Validating. Leaving either box syncs both the To and the Cc rows
        /// of the current stage.
        /// </summary>
        private void txtToUser_Validating(object sender, CancelEventArgs e)
        {
            string sError = string.Empty;
            DataSet odsValidatedUsers = new DataSet();
            bool bResult = false;
            sToLoginNames = string.Empty;
            sCcLoginNames = string.Empty;
            Utilities.MailTools oMailUtility = new Utilities.MailTools(ref oTools);
            try
            {

                // With an empty To box this step is skipped and sToLoginNames stays empty for the
                // validation call.
                if (txtToUser.Text.Length > 0)
                {
                    bResult = Get_SendUsers_List(txtToUser.Text, ref sToLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1614") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }

                if (txtCcUser.Text.Length > 0)
                {
                    bResult = Get_SendUsers_List(txtCcUser.Text, ref sCcLoginNames, ref sError);

                    if (bResult == false)
                    {
                        if (sError.Length > 0)
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_1608") + sError, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }


                // A failure with an empty sError falls through to MakeUserList with whatever
                // odsValidatedUsers holds.
                if (oMailUtility.ValidateLoginAndMailId(ref odsValidatedUsers,
                    sToLoginNames, sCcLoginNames, "", true, false, true, ref sError)
                    != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        return;
                    }
                }

                // Called even when validation returned no rows. In that case both of this stage's
                // tables are cleared and -1 comes back.
                if (MakeUserList(odsValidatedUsers, ref sError)
                    != (int)Shared.Enumerators.Error.NONE)
                {
                    if (sError.Length>0)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 0)
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_1717") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtToUser_Validating", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                oMailUtility = null;
            }
        }

        /// <summary>
        /// Makes the current stage's To and Cc rows, and their mirrors in oDsStageUsers, match the
        /// validated users in oDsUsers. Rows with CC 0 are To users and rows with CC 1 are Cc
        /// users. Users no longer listed are removed, and missing users are added through
        /// AssignUserToStage. For example, with stage 4 holding To users a and b and validated CC=0
        /// rows b and c, a is removed and c added.
        /// </summary>
        private int MakeUserList(DataSet oDsUsers, ref string rsErr)
        {
            int iRetVal = -1;
            int iAddstageId = 0;
            DataRow dRow = null;
            DataRow[] dr = null;
            int iSelectedStageId=-1;
            try
            {
                // Every removal and addition below targets the selected tab's stage only, apart
                // from the Forward deletions, which ignore stage.
                GetStageID(ref iSelectedStageId);

                if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Rows.Count > 0)
                {
                    // When some To users are validated, only the missing ones are removed; the
                    // else branch below clears the stage's To rows entirely.
                    if (oDsUsers.Tables[0].Select("CC=0").Length > 0)
                    {
                        // Iterates backwards because Rows.Remove below shifts later indexes.
                        for (int i = oDtToUser.Rows.Count - 1; i >= 0; i--)
                        {
                            // Convert.ToInt32 throws InvalidCastException for DBNull, which ends in
                            // the catch with a -1 result.
                            if (Convert.ToInt32(oDtToUser.Rows[i]["STAGE_ID"]) == iSelectedStageId)
                            {
                                dRow = oDtToUser.Rows[i];
                                // A To row is kept when the same LOGIN_NAME appears among the
                                // validated CC=0 rows; otherwise it and its stage-user mirror are
                                // removed.
                                if (oDsUsers.Tables[0].Select("CC=0 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'").Length == 0)
                                {
                                    #region Delete in Stage Users Table
                                    if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                                    {
                                        // In Forward mode a login's To rows are deleted from
                                        // oDsStageUsers in every stage; otherwise only the row
                                        // with the same STAGE_ID is.
                                        if (eSendOption == cWorkFlow.SendOption.Forward)
                                        {
                                            dr = oDsStageUsers.Tables[0].Select("CC_USER=0 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'");
                                        }
                                        else
                                        {
                                            int.TryParse(dRow["STAGE_ID"].ToString(), out iAddstageId);
                                            dr = oDsStageUsers.Tables[0].Select("CC_USER=0 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iAddstageId.ToString());
                                        }

                                        if (dr.Length > 0)
                                        {
                                            foreach (DataRow drT in dr)
                                            {
                                                drT.Delete();
                                            }
                                        }
                                    }
                                    #endregion
                                    // Rows.Remove detaches the row immediately. The stage-user
                                    // rows marked by Delete are committed as removed by
                                    // AcceptChanges.
                                    oDtToUser.Rows.Remove(dRow);
                                    oDtToUser.AcceptChanges();
                                    oDsStageUsers.AcceptChanges();
                                }
                            }
                        }
                    }
                    else
                    {
                        // No validated To users remain, so every To row of this stage is deleted.
                        DataRow[] drDeltetStage = oDtToUser.Select("STAGE_ID=" + iSelectedStageId);
                        foreach (DataRow drDelete in drDeltetStage)
                        {
                            drDelete.Delete();
                        }
                        oDtToUser.AcceptChanges();
                        // Forward deletes all CC_USER 0 rows in oDsStageUsers regardless of stage.
                        // Other modes delete this stage's To rows, and only for a positive stage
                        // id.
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            dr = oDsStageUsers.Tables[0].Select("CC_USER=0");
                            if (dr.Length > 0)
                            {
                                foreach (DataRow drT in dr)
                                {
                                    drT.Delete();
                                }
                            }
                        }
                        else
                        {

                            if (iSelectedStageId > 0)
                            {
                                dr = oDsStageUsers.Tables[0].Select("CC_USER=0 AND STAGE_ID=" + iSelectedStageId.ToString());
                                if (dr.Length > 0)
                                {
                                    foreach (DataRow drT in dr)
                                    {
                                        drT.Delete();
                                    }
                                }
                            }
                            
                        }
                    }

                    // Commits the To-side deletions before the Cc pass selects on the same table.
                    oDsStageUsers.Tables[0].AcceptChanges();

                    // Same reconciliation for Cc users, driven by validated CC=1 rows.
                    if (oDsUsers.Tables[0].Select("CC=1").Length > 0)
                    {
                        for (int i = oDtCcUser.Rows.Count - 1; i >= 0; i--)
                        {
                            if (Convert.ToInt32(oDtCcUser.Rows[i]["STAGE_ID"]) == iSelectedStageId)
                            {
                                dRow = oDtCcUser.Rows[i];
                                // A Cc row is kept when its login appears among the validated CC=1
                                // rows.
                                if (oDsUsers.Tables[0].Select("CC=1 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'").Length == 0)
                                {
                                    #region Delete in Stage Users Table
                                    if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                                    {
                                        // Forward removes the login's Cc rows across stages; other
                                        // modes remove only the row with the same STAGE_ID.
                                        if (eSendOption == cWorkFlow.SendOption.Forward)
                                        {
                                            dr = oDsStageUsers.Tables[0].Select("CC_USER=1 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'");
                                        }
                                        else
                                        {
                                            int.TryParse(dRow["STAGE_ID"].ToString(), out iAddstageId);
                                            dr = oDsStageUsers.Tables[0].Select("CC_USER=1 AND LOGIN_NAME='" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iAddstageId.ToString());
                                        }

                                        if (dr.Length > 0)
                                        {
                                            foreach (DataRow drT in dr)
                                            {
                                                drT.Delete();
                                            }
                                        }
                                    }
                                    #endregion
                                    // The stage-user deletions marked in this loop are committed
                                    // later, by the dataset-level AcceptChanges after the Cc
                                    // block.
                                    oDtCcUser.Rows.Remove(dRow);
                                    oDtCcUser.AcceptChanges();
                                }
                            }
                        }
                    }
                    else
                    {
                        // No validated Cc users remain, so the stage's Cc rows are deleted.
                        DataRow[] drDeltetStage = oDtCcUser.Select("STAGE_ID=" + iSelectedStageId);
                        foreach (DataRow drDelete in drDeltetStage)
                        {
                            drDelete.Delete();
                        }
                        oDtCcUser.AcceptChanges();
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            dr = oDsStageUsers.Tables[0].Select("CC_USER=1");

                            if (dr.Length > 0)
                            {
                                foreach (DataRow drT in dr)
                                {
                                    drT.Delete();
                                }
                            }
                        }
                        else
                        {
                            if (iSelectedStageId > 0)
                            {
                                dr = oDsStageUsers.Tables[0].Select("CC_USER=1 AND STAGE_ID=" + iSelectedStageId.ToString());
                                if (dr.Length > 0)
                                {
                                    foreach (DataRow drT in dr)
                                    {
                                        drT.Delete();
                                    }
                                }
                            }
                        }
                    }
                    // Commits every pending Cc-side deletion in oDsStageUsers at once.
                    oDsStageUsers.AcceptChanges();

                    // Adds each validated To user not yet in this stage. Outside Forward a stage
                    // id of 0 or less adds nothing.
                    foreach (DataRow oRow in oDsUsers.Tables[0].Select("CC=0"))
                    {
                        if (oDtToUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oRow["LOGIN_NAME"].ToString()) +
                            "' AND STAGE_ID=" + iSelectedStageId).Length == 0)
                        {
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                AssignUserToStage(oRow, iRunId, iSelectedStageId, oDsActiveUsers, 0, ref oDtToUser);
                            }
                            else
                            {
                                if (iSelectedStageId > 0)
                                {
                                    AssignUserToStage(oRow, iRunId, iSelectedStageId, oDsActiveUsers, 0, ref oDtToUser);
                                }
                            }
                        }
                    }

                    // Adds each validated Cc user not yet in this stage's Cc rows, with CC type 1.
                    foreach (DataRow oRow in oDsUsers.Tables[0].Select("CC=1"))
                    {
                        if (oDtCcUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oRow["LOGIN_NAME"].ToString()) +
                            "' AND STAGE_ID=" + iSelectedStageId).Length == 0)
                        {
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                AssignUserToStage(oRow, iRunId, iSelectedStageId, oDsActiveUsers, 1, ref oDtCcUser);
                            }
                            else
                            {
                                if (iSelectedStageId > 0)
                                {
                                    AssignUserToStage(oRow, iRunId, iSelectedStageId, oDsActiveUsers, 1, ref oDtCcUser);
                                }
                            }
                        }
                    }

                    // NONE is set only on this path. The empty-input branch below returns -1 even
                    // though it succeeds in clearing the stage.
                    iRetVal = (int)Shared.Enumerators.Error.NONE;
                }
                else
                {
                    // No validated users at all, so both tables lose every row of this stage.
                    // oDsStageUsers is left unchanged here.
                    DataRow[] drDeltetStage = oDtToUser.Select("STAGE_ID=" + iSelectedStageId);
                    foreach (DataRow drDelete in drDeltetStage)
                    {
                        drDelete.Delete();
                    }
                    oDtToUser.AcceptChanges();

                    drDeltetStage = oDtCcUser.Select("STAGE_ID=" + iSelectedStageId);
                    foreach (DataRow drDelete in drDeltetStage)
                    {
                        drDelete.Delete();
                    }
                    oDtCcUser.AcceptChanges();

                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a DBNull STAGE_ID in the conversion above, returns -1
                // after logging. Deletions made before the exception stay in place.
                iRetVal = -1;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "MakeUserList", this.Name, " Workflow");
                }
                catch { }
            }

            return iRetVal;
        }

        /// <summary>
        /// Appends a row for one user to the given To or Cc table and mirrors it into
        /// oDsStageUsers. iCCType 0 marks To and 1 marks Cc. Both tables must have every column set
        /// below, or the indexer throws, the error is logged and the row is not added.
        /// </summary>
        private void AssignUserToStage(DataRow oDrUser, int viRunId, int viSelectedStageId, DataSet voDsActiveUsers, int iCCType, ref DataTable voDtUser)
        {
            DataRow oDrUserList = null;
            DataRow[] oDrStage = null;
            int iGetApproval = 0;

            try
            {
                oDrUserList = voDtUser.NewRow();
                oDrUserList["RUN_ID"] = viRunId;
                oDrUserList["STAGE_ID"] = viSelectedStageId;
                oDrUserList["LOGIN_NAME"] = oDrUser["LOGIN_NAME"].ToString();
                oDrUserList["USER_NAME"] = oDrUser["USER_NAME"].ToString();

                // USERDISABLED is 0 when the login is in the active-user lookup and 1 when it is
                // not. When the lookup is empty every new row gets 0.
                if (voDsActiveUsers != null && voDsActiveUsers.Tables.Count > 0 && voDsActiveUsers.Tables[0].Rows.Count > 0)
                {
                    if (voDsActiveUsers.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "'").Length > 0)
                    {
                        oDrUserList["USERDISABLED"] = 0;
                    }
                    else
                    {
                        oDrUserList["USERDISABLED"] = 1;
                    }
                }
                else
                {
                    oDrUserList["USERDISABLED"] = 0;
                }

                // Stage details follow the same rule as the search defaults in the button
                // handlers: copied from NextStages outside Forward, and empty in Forward.
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                    {
                        oDrStage = oDsNextStages.Tables[0].Select("STAGE_ID=" + viSelectedStageId);
                    }
                    if (oDrStage.Length > 0)
                    {
                        oDrUserList["STAGE_NAME"] = oDrStage[0]["STAGE_NAME"].ToString();
                        int.TryParse(oDrStage[0]["APPROVAL_OF_STAGE"].ToString(), out iGetApproval);
                        oDrUserList["APPROVAL_OF_STAGE"] = iGetApproval;
                    }
                }
                else
                {
                    oDrUserList["STAGE_NAME"] = DBNull.Value;
                    oDrUserList["APPROVAL_OF_STAGE"] = 0;
                }

                // Every workflow bookkeeping column starts as DBNull and SEND_MAIL as 0, so the
                // row carries only identity, stage and Cc type.
                oDrUserList["SEQUENCE"] = DBNull.Value;
                oDrUserList["SEND_MAIL"] = 0;
                oDrUserList["SEQUENCE_ORIGINAL"] = DBNull.Value;
                oDrUserList["SEND_MAIL_ORIGINAL"] = DBNull.Value;
                oDrUserList["STATUS"] = DBNull.Value;
                oDrUserList["ROUTING_COMMENTS"] = DBNull.Value;
                oDrUserList["PLAN_DATE"] = DBNull.Value;
                // New rows get ROW_STATUS "A"; rows already present in oDsStageUsers are marked
                // "O" below instead.
                oDrUserList["ROW_STATUS"] = "A";
                oDrUserList["LOCK_SEQUENCE"] = DBNull.Value;
                oDrUserList["REQUEST"] = DBNull.Value;
                oDrUserList["LAST_EDITED_ON"] = DBNull.Value;
                oDrUserList["LAST_EDITED_BY"] = DBNull.Value;
                oDrUserList["SENT_DATE"] = DBNull.Value;
                oDrUserList["IS_REDIRECTED"] = DBNull.Value;
                oDrUserList["RID"] = DBNull.Value;
                oDrUserList["CC_USER"] = iCCType;
                // Committed right away, so the table holds no pending Added rows.
                voDtUser.Rows.Add(oDrUserList);
                voDtUser.AcceptChanges();

                if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                {
                    DataRow[] dr = null;

                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        // Outside Forward an existing row matches on stage, login and Cc type;
                        // otherwise a new row is imported.
                        dr = oDsStageUsers.Tables[0].Select("STAGE_ID=" + viSelectedStageId.ToString()
                            + " AND LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "' AND CC_USER=" + iCCType.ToString());

                        if (dr.Length == 0)
                        {
                            // ImportRow copies the row into oDsStageUsers, and AcceptChanges
                            // commits the copy.
                            oDsStageUsers.Tables[0].ImportRow(oDrUserList);
                            oDsStageUsers.Tables[0].AcceptChanges();
                        }
                        else
                        {
                            if (oDsStageUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                            {
                                foreach (DataRow drT in dr)
                                {
                                    // An existing match, including one marked 'D', is set to "O".
                                    // The 'D' filters in the button handlers then include it
                                    // again.
                                    drT["ROW_STATUS"] = "O";
                                }
                                oDsStageUsers.Tables[0].AcceptChanges();
                            }
                        }
                    }
                    else
                    {
                        // In Forward mode the match ignores STAGE_ID, so a login already present
                        // as To or Cc in any stage is reused rather than imported.
                        dr = oDsStageUsers.Tables[0].Select(" LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "' AND CC_USER=" + iCCType.ToString());

                        if (dr.Length == 0)
                        {
                            oDsStageUsers.Tables[0].ImportRow(oDrUserList);
                            oDsStageUsers.Tables[0].AcceptChanges();
                        }
                        else
                        {
                            if (oDsStageUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                            {
                                foreach (DataRow drT in dr)
                                {
                                    drT["ROW_STATUS"] = "O";
                                }
                                oDsStageUsers.Tables[0].AcceptChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "AssignUserToStage", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                // oDrUserList is set to null in finally; the row itself stays in voDtUser.
                oDrUserList = null;
            }
        }

        /// <summary>
        /// Unless OK or finish set bApply, the To and Cc tables are emptied and refilled from the
        /// snapshots taken in Load. The restore runs for a table that exists and has a snapshot,
        /// and oDsStageUsers is not restored.
        /// </summary>
        private void frmParallelStageUsers_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (!bApply)
                {
                    if (oDtToUser != null && oDtToUserTemp != null)
                    {
                        // Clearing and then merging refills the same table instance, so a caller
                        // that kept the ToUser reference sees the restored rows. After a TO or CC
                        // click oDtToUser can be a newer table, and that newer table is the one
                        // refilled.
                        oDtToUser.Rows.Clear();
                        // Merge into an empty table appends every snapshot row as taken in Load.
                        oDtToUser.Merge(oDtToUserTemp);
                    }

                    if (oDtCcUser != null && oDtCcUserTemp != null)
                    {
                        oDtCcUser.Rows.Clear();
                        oDtCcUser.Merge(oDtCcUserTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Restore failures are only logged, and the form still closes.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmParallelStageUsers_FormClosing", this.Name, " Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Decides in FormClosing whether edits are kept. The last-page Next and btnOK_Click set it
        /// true, Cancel sets it false, and any other close, such as the title bar, leaves the
        /// default false and triggers the restore.
        /// </summary>
        bool bApply = false;

        /// <summary>
        /// Sets bApply before Close, the same as the last-page path of btnNext_Click_1, so
        /// FormClosing keeps the edits.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bApply = true;
            this.Close();
        }

        /// <summary>
        /// Clears bApply before closing, so FormClosing restores the To and Cc tables from the Load
        /// snapshots.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            bApply = false;
            this.Close();
        }

    }
}
