/*
 * Exercises the host's bulk jobs (bulk route, the bulk route selection, multiple flush, bulk
 * reassign for both the diagram form and manual workflows) and its pickers against a shared test
 * database, with all teams, documents and runs built in the 4000-4999 id range. Each test starts a
 * host logged in as ADMIN, rebuilds its own teams, users and documents with SQL through
 * DatabaseFixture.Exec, and starts workflow runs with cWorkFlow.Assign. It then opens forms or
 * calls host methods while a FormDriver answers the windows they show, and reads private fields
 * and handlers by reflection to drive the controls. Finally it queries WF_RUN and its routing and
 * stage tables to check where each run stands. The helpers delete before they insert, so a test
 * can be rerun, and test ids may overlap across tests because of this.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Shared;
using Workflow;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// The bulk jobs of the host (bulk route, bulk reassign, flush) and the pickers, on teams,
    /// documents and running workflows made here (ids 4000-4999).
    /// </summary>
    [Collection("db")]
    public class BulkTests
    {
        /// <summary>
        /// Shared database fixture of the "db" collection; its connection string opens each host
        /// and its Exec runs the setup statements.
        /// </summary>
        private readonly DatabaseFixture oDb;

        /// <summary>
        /// xUnit passes the one fixture instance of the "db" collection; classes in the same
        /// collection do not run in parallel, so these tests never overlap on the shared tables.
        /// </summary>
        public BulkTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        #region Data

        /// <summary>
        /// Hands back a started host for the caller to dispose; every test wraps it in using.
        /// </summary>
        private frmHost StartHost()
        {
            frmHost oHost = new frmHost();
            string sErr = string.Empty;
            // Start must return 1 under the ADMIN login; otherwise the test stops with the error
            // text Start filled in. All later ownership checks (whose step a run is at, who holds
            // it) are relative to ADMIN.
            Assert.True(oHost.Start(oDb.sConnectionString, "ADMIN", ref sErr) == 1, sErr);
            return oHost;
        }

        /// <summary>
        /// A released two-stage team iTeamId (stage 1 "Review" to stage 2 "Approve"); sStage1Users
        /// and sStage2Users are the stage users (comma separated logins).
        /// </summary>
        private static void MakeTeam(Tools oTools, int iTeamId, string sStage1Users, string sStage2Users)
        {
            // Every row of the team id is deleted before the new rows go in, so a rerun or another
            // test reusing the id starts from the same two stages and the one link from stage 1 to
            // stage 2. The team name is "BULK TEAM <id>" and the workflow name "BULK WF <id>",
            // which the selection grid and the team picker assertions compare against.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM WF_MST WHERE WF_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_MST WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_LINK_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_RES_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_MODULE_MANGER WHERE WF_TEAM_ID = " + iTeamId,
                "INSERT INTO WF_MST (WF_ID, WF_NAME, STATUS) VALUES (" + iTeamId + ", 'BULK WF " + iTeamId + "', 1)",
                "INSERT INTO WF_TEAM_MST (WF_TEAM_ID, WF_ID, WF_TEAM_NAME, STATUS) VALUES (" + iTeamId + ", " + iTeamId + ", 'BULK TEAM " + iTeamId + "', 1)",
                "INSERT INTO WF_MODULE_MANGER (WF_TEAM_ID, MODULE_ID) VALUES (" + iTeamId + ", 1)",
                "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, IS_COND, ACCEPTED, REJECTED, TIME_ALLOT) VALUES (" + iTeamId + ", 1, 'Review', 0, 0, 0, 1, 0, 0)",
                "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, IS_COND, ACCEPTED, REJECTED, TIME_ALLOT) VALUES (" + iTeamId + ", 2, 'Approve', 0, 0, 0, 1, 0, 0)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iTeamId + ", 1, 1, 2, 0)");
            // Each login in the comma list becomes its own stage 1 resource row with SEQUENCE 0,
            // so "ADMIN,BULKU31" gives two rows.
            foreach (string sUser in sStage1Users.Split(','))
                DatabaseFixture.Exec(oTools, "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 1, 'Review', '" + sUser + "', 0)");
            // Stage 2 users are added the same way; every test here passes "ADMIN" alone for stage
            // 2.
            foreach (string sUser in sStage2Users.Split(','))
                DatabaseFixture.Exec(oTools, "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 2, 'Approve', '" + sUser + "', 0)");
        }

        /// <summary>
        /// Recreates the login as an enabled user (USERDISABLED 0) so the pickers and replace
        /// dialogs can list it.
        /// </summary>
        private static void MakeUser(Tools oTools, string sLogin)
        {
            // LOGIN_ID is 4000 plus the absolute remainder of the login's hash modulo 900, so it
            // lies in 4000-4899; the remainder can be negative before Math.Abs, which is why it is
            // taken.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM USER_MSTR WHERE LOGIN_NAME = '" + sLogin + "'",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (4000 + Math.Abs(sLogin.GetHashCode() % 900)) + ", '" + sLogin + "', 'User " + sLogin + "', 0)");
        }

        /// <summary>A released document iDocId (no workflow yet).</summary>
        private static void MakeDoc(Tools oTools, int iDocId)
        {
            // Also deletes the document's runs, so a reused id has no workflow until StartRun.
            // DOC_NO is "BULK-<id>", the prefix the selection and reassign tests check, and
            // ORDER_ID is 0, the order the ORDER_RESOURCES rows of the replace test point at.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM DOC_INFO WHERE IDOC_ID = " + iDocId,
                "DELETE FROM WF_RUN WHERE OBJECT_ID = " + iDocId + " AND OBJECT_TYPE = 'DOC'",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, DOC_DESCRIPTION, SHEET_NO, REV_NO_VALUE, DOC_STATUS, ORDER_ID) VALUES (" + iDocId + ", 'BULK-" + iDocId + "', 'Bulk document " + iDocId + "', '1', 'A', 0, 0)");
        }

        /// <summary>Starts team iTeamId's workflow on document iDocId; the new run id.</summary>
        private static int StartRun(Tools oTools, int iDocId, int iTeamId)
        {
            // Runs are started through the workflow class with the host's tools, not through a
            // form, so no window appears during setup.
            string sErr = string.Empty;
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            // A positive result is taken as the new run id; the test fails with the error text
            // otherwise. Tests that later edit one run's rows keep this id.
            int iRunId = oWorkFlow.Assign(iDocId, "DOC", iTeamId, 0, 0, 0, 0, 1, 0, null, "bulk test", 0, ref sErr, true);
            Assert.True(iRunId > 0, sErr);
            return iRunId;
        }

        /// <summary>
        /// Fails the test on any query error, and returns only the first table of the result set.
        /// </summary>
        private static DataTable Query(Tools oTools, string sSql)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            // The SQL goes in as the single element of the array, prefixed with "*,", against
            // oTools.Native.
            Assert.True(oTools.GetData(oTools.Native, new string[] { "*," + sSql }, ref oDs, ref sErr) == 1, sErr);
            return oDs.Tables[0];
        }

        /// <summary>The open stage of the run of document iDocId (0 when none).</summary>
        private static int OpenStage(Tools oTools, int iDocId)
        {
            // Joins the open run (STATUS 0) of the document to its stage rows with STATUS 0; with
            // several open stages only the first row returned counts.
            DataTable oDt = Query(oTools, "SELECT SS.STAGE_ID FROM WF_RUN WR INNER JOIN WF_RUN_STAGE_STATUS SS ON SS.RUN_ID = WR.RUN_ID AND SS.STATUS = 0 " +
                "WHERE WR.OBJECT_ID = " + iDocId + " AND WR.OBJECT_TYPE = 'DOC' AND WR.STATUS = 0");
            // Returns 0 when the document has no open run or no open stage, so a run that was
            // closed reads as 0.
            return oDt.Rows.Count == 0 ? 0 : Convert.ToInt32(oDt.Rows[0][0]);
        }

        /// <summary>
        /// Reaches controls and data sets that the forms keep in fields, public or not. GetField
        /// returns null for a wrong name, which ends in a NullReferenceException, and a wrong T
        /// ends in an InvalidCastException.
        /// </summary>
        private static T Field<T>(object oForm, string sName)
        {
            return (T)oForm.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(oForm);
        }

        /// <summary>Runs a form's own event handler sHandler (a click, a search).</summary>
        private static void Call(Form oForm, string sHandler)
        {
            // Only non-public instance methods are searched; the form itself is passed as sender
            // with EventArgs.Empty, so a handler that reads its sender sees the form rather than a
            // button.
            oForm.GetType().GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oForm, new object[] { oForm, EventArgs.Empty });
        }

        /// <summary>Makes the open steps of document iDocId unsequenced (SEQUENCE empty), as in a manual workflow.</summary>
        private static void Unsequenced(Tools oTools, int iDocId)
        {
            // No STATUS filter is used: every routing row of every run of the document loses its
            // SEQUENCE, open or closed.
            DatabaseFixture.Exec(oTools, "UPDATE WF_RUN_ROUTING_HISTORY SET SEQUENCE = NULL WHERE RUN_ID IN (SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = " + iDocId + " AND OBJECT_TYPE = 'DOC')");
        }

        /// <summary>The users of the open steps of document iDocId, sorted, comma separated.</summary>
        private static string OpenUsers(Tools oTools, int iDocId)
        {
            // Only open routing rows (STATUS 0) of the open run count, ordered by SENT_TO so the
            // result compares as a fixed string, such as "ADMIN,BULKU32"; no rows gives an empty
            // string.
            DataTable oDt = Query(oTools, "SELECT RH.SENT_TO FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID AND RH.STATUS = 0 " +
                "WHERE WR.OBJECT_ID = " + iDocId + " AND WR.OBJECT_TYPE = 'DOC' AND WR.STATUS = 0 ORDER BY RH.SENT_TO");
            return string.Join(",", oDt.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
        }

        /// <summary>
        /// True when the document still has any run with STATUS 0; the flush tests use it to tell
        /// closed runs from kept ones.
        /// </summary>
        private static bool HasOpenRun(Tools oTools, int iDocId)
        {
            return Query(oTools, "SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = " + iDocId + " AND OBJECT_TYPE = 'DOC' AND STATUS = 0").Rows.Count > 0;
        }

        /// <summary>Picks sLogin in frmUserList (added to the selection) and drops sDrop from it, then OK.</summary>
        private static void PickUser(frmUserList f, string sLogin, string sDrop)
        {
            // Both list boxes hold KeyValuePair<string, string> items whose Key is the login.
            ListBox lstAvailable = Field<ListBox>(f, "lstAvailable");
            ListBox lstSelected = Field<ListBox>(f, "lstSelected");
            // The items are copied to a list first, since removing from Items while enumerating it
            // would throw. A null sDrop removes nothing; the drop happens before the add, so
            // dropping and adding the same login ends with it added.
            foreach (object oItem in lstSelected.Items.Cast<object>().ToList())
                if (sDrop != null && ((System.Collections.Generic.KeyValuePair<string, string>)oItem).Key == sDrop)
                    lstSelected.Items.Remove(oItem);
            // The item is copied into the selected list but stays in the available one; a login
            // not in the available list adds nothing.
            foreach (object oItem in lstAvailable.Items.Cast<object>().ToList())
                if (((System.Collections.Generic.KeyValuePair<string, string>)oItem).Key == sLogin)
                    lstSelected.Items.Add(oItem);
            // OK is pressed through its handler, so what the dialog returns is built from
            // lstSelected as left here.
            Call(f, "btnOK_Click");
        }

        /// <summary>
        /// Unlike Call, this raises the button's Click event through the protected OnClick, so
        /// every handler wired to the button runs, whatever its name. First throws when no control
        /// of that name exists.
        /// </summary>
        private static void Click(Form oForm, string sButton)
        {
            Button oButton = (Button)oForm.Controls.Find(sButton, true).First();
            // Find searches child controls at every depth, so buttons inside panels are found too.
            oButton.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oButton, new object[] { EventArgs.Empty });
        }

        /// <summary>A driver that routes in frmBulkRoute and closes the windows routing opens.</summary>
        private static FormDriver RouteDriver()
        {
            // The driver is returned unused; each test puts it in a using block around the call
            // that opens the windows, and reads Messages afterwards.
            FormDriver oDrv = new FormDriver();
            // frmBulkRoute is answered by clicking btnDetRoute; any other form reaching the driver
            // is treated as the error list and must have a DataGridView bound to a DataTable with
            // a "Message" column.
            return oDrv.On<frmBulkRoute>(f => Click(f, "btnDetRoute"))
                .On<Form>(f =>
                {
                    // The list of the items that cannot be routed: its messages are kept and
                    // the routing goes on with the others.
                    DataTable oDt = (DataTable)f.Controls.OfType<DataGridView>().First().DataSource;
                    foreach (DataRow oDr in oDt.Rows) oDrv.Messages.Add(oDr["Message"].ToString());
                    // Setting DialogResult closes a dialog shown modally, so the routing call can
                    // go on.
                    f.DialogResult = DialogResult.OK;
                });
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Both documents run on team 4001, whose stages both belong to ADMIN, so every step is the
        /// host user's and both runs can move from stage 1 to stage 2.
        /// </summary>
        [Fact]
        public void BulkRouteMovesEachSelectedRunToItsNextStage()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4001, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4001);
                MakeDoc(oTools, 4002);
                StartRun(oTools, 4001, 4001);
                StartRun(oTools, 4002, 4001);

                string sErr = string.Empty;
                DataSet oDsErrors = new DataSet();
                int iRet;
                FormDriver oDrv;
                // The driver is kept outside the using so its messages can still be read for the
                // failure text after disposal.
                using (oDrv = RouteDriver())
                    iRet = oHost.BulkRoute("4001,4002", "DOC", ref oDsErrors, ref sErr);

                // 2: the objects were sent from frmBulkRoute.
                Assert.True(iRet == 2, iRet + " " + sErr + " " + string.Join("|", oDrv.Messages));
                // Stage 2 open means the stage 1 step was completed and the link to stage 2
                // followed.
                Assert.Equal(2, OpenStage(oTools, 4001));
                Assert.Equal(2, OpenStage(oTools, 4002));
            }
        }


        [Fact]
        public void BulkRouteSelectionRoutesTheSelectedDocumentsAndEmptiesItsList()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4011, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4011);
                MakeDoc(oTools, 4012);
                StartRun(oTools, 4011, 4011);
                StartRun(oTools, 4012, 4011);
                // Both runs are made unsequenced before the selection form is built, as in a
                // manual workflow.
                Unsequenced(oTools, 4011);
                Unsequenced(oTools, 4012);

                string sErr = string.Empty;
                // A null form fails the test with the error the host set.
                frmBulkRouteSelection oForm = oHost.CreateBulkRouteSelection("4011,4012", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                // The form is shown so its load code fills the grid before the data source is
                // read.
                oForm.Show();
                // The grid's source is a DataView; its count must be 2, one row per document.
                DataView oView = (DataView)Field<DevExpress.XtraGrid.GridControl>(oForm, "gcBulkRoute").DataSource;
                Assert.Equal(2, oView.Count);
                // Every row must carry a routing id above 0, the team name set by MakeTeam, and
                // the document number and description set by MakeDoc.
                Assert.True(oView.Cast<DataRowView>().All(r => Convert.ToInt32(r["ROUTING_ID"]) > 0 && r["Workflow Team"].ToString() == "BULK TEAM 4011"
                    && r["DOC_NO"].ToString().StartsWith("BULK-") && r["DOC_DESCRIPTION"].ToString().StartsWith("Bulk document")));

                // Every grid row is selected so the route button acts on both documents.
                Field<DevExpress.XtraGrid.Views.Grid.GridView>(oForm, "gvBulkRoute").SelectAll();
                FormDriver oDrv;
                using (oDrv = RouteDriver())
                    Call(oForm, "btnRoute_Click");

                // Both runs are expected at stage 2, with the success text among the driver's
                // messages and the form closed or hidden afterwards.
                Assert.Equal(2, OpenStage(oTools, 4011));
                Assert.Equal(2, OpenStage(oTools, 4012));
                Assert.Contains("Documents are routed successfully.", oDrv.Messages);
                Assert.True(oForm.IsDisposed || !oForm.Visible);
            }
        }

        /// <summary>
        /// Two ADMIN-owned runs on team 4021 are flushed through the form's public FlushWorkflow.
        /// </summary>
        [Fact]
        public void MultipleFlushClosesTheRunsOfTheSelectedDocuments()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4021, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4021);
                MakeDoc(oTools, 4022);
                StartRun(oTools, 4021, 4021);
                StartRun(oTools, 4022, 4021);

                string sErr = string.Empty;
                frmMultipleFlushWorkflow oForm = oHost.CreateMultipleFlushWorkflow("4021,4022", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                FormDriver oDrv;
                // A driver with no handlers only collects what the flush shows, used as the
                // failure text.
                using (oDrv = new FormDriver())
                    oForm.FlushWorkflow();

                // bIsFlush must be set, and neither document may keep an open run or an open
                // routing row.
                Assert.True(oForm.bIsFlush, string.Join("|", oDrv.Messages));
                Assert.False(HasOpenRun(oTools, 4021));
                Assert.False(HasOpenRun(oTools, 4022));
                // Counts open routing rows of any run of the two documents, not only open runs, so
                // a leftover step on a closed run also fails the test.
                Assert.Equal(0, Query(oTools, "SELECT RH.ROUTING_ID FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID " +
                    "WHERE WR.OBJECT_ID IN (4021, 4022) AND WR.OBJECT_TYPE = 'DOC' AND RH.STATUS = 0").Rows.Count);
            }
        }

        [Fact]
        public void BulkReassignResourceListsTheDocumentsAndTheirStageUsers()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                // BULKU31 is a second stage 1 user next to ADMIN; BULKU32 is created only as the
                // replacement and is on no stage.
                MakeUser(oTools, "BULKU31");
                MakeTeam(oTools, 4031, "ADMIN,BULKU31", "ADMIN");
                MakeDoc(oTools, 4031);
                MakeDoc(oTools, 4032);
                MakeUser(oTools, "BULKU32");
                // The team's diagram is saved with the shared helper of SendTests before the runs
                // start, for the reassign form's diagram to show.
                SendTests.SaveDiagram(oTools, 4031);
                StartRun(oTools, 4031, 4031);
                StartRun(oTools, 4032, 4031);

                string sErr = string.Empty;
                frmBulkReassignResource oForm = oHost.CreateBulkReassignResource("4031,4032", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                oForm.Show();
                // The form's object table lists both documents in order 4031, 4032, each named
                // "BULK-..." and with ICHK 1.
                DataSet oDsObjects = Field<DataSet>(oForm, "oDsDeatils");
                Assert.Equal(new[] { 4031, 4032 }, oDsObjects.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["OBJECT_ID"])).ToArray());
                Assert.True(oDsObjects.Tables[0].Rows.Cast<DataRow>().All(r => r["OBJECT_NAME"].ToString().StartsWith("BULK-") && Convert.ToInt32(r["ICHK"]) == 1));
                DataSet oDsUsers = Field<DataSet>(oForm, "oDsResource");
                // Stage 1 has two users on each of two runs, hence 4 rows, 2 of them for BULKU31.
                Assert.Equal(4, oDsUsers.Tables[0].Select("STAGE_ID = 1").Length);
                Assert.Equal(2, oDsUsers.Tables[0].Select("STAGE_ID = 1 AND LOGIN_NAME = 'BULKU31'").Length);
                // The form must have taken the runs' team, 4031, from the selected objects.
                Assert.Equal(4031, Field<int>(oForm, "iWFTEAMid"));

                // Stage "Review" clicked on the team's diagram, BULKU31 replaced by BULKU32.
                Lassalle.Flow.AddFlow afWorkFlow = Field<Lassalle.Flow.AddFlow>(oForm, "afWorkFlow");
                // The node whose Url is "1" is taken as stage 1; selecting it and running the
                // click handler loads that stage's users into gcResources.
                afWorkFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "1").Selected = true;
                Call(oForm, "afWorkFlow_Click");
                // The user grid is read from the control's focused view, not a field.
                DevExpress.XtraGrid.Views.Grid.GridView gvUsers = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(oForm, "gcResources").FocusedView;
                // First throws if BULKU31 is not listed, which would show the stage was not
                // loaded.
                int iRow = Enumerable.Range(0, gvUsers.RowCount).First(i => gvUsers.GetDataRow(i)["LOGIN_NAME"].ToString() == "BULKU31");
                gvUsers.FocusedRowHandle = iRow;
                gvUsers.SelectRow(iRow);
                FormDriver oDrv;
                // The search list answers the replace by marking BULKU32 as selected in its own
                // table and pressing OK.
                using (oDrv = new FormDriver().On<Search.frmSearchList>(f =>
                {
                    Field<DataTable>(f, "oDtList").Select("LOGIN_NAME = 'BULKU32'")[0]["IS_SELECTED"] = true;
                    Call(f, "btnOk_Click");
                }))
                    Call(oForm, "btnReplace_Click");
                // After the replace both documents list ADMIN and BULKU32 on their open steps,
                // sorted by OpenUsers; BULKU31 must be gone from both.
                Assert.True(OpenUsers(oTools, 4031) == "ADMIN,BULKU32", string.Join("|", oDrv.Messages));
                Assert.Equal("ADMIN,BULKU32", OpenUsers(oTools, 4032));
                oForm.Close();
            }
        }

        [Fact]
        public void BulkReassignRemovesTheSelectedUsersButNoLockedOne()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeUser(oTools, "BULKU61");
                MakeUser(oTools, "BULKU62");
                MakeUser(oTools, "BULKU63");
                // Four users share stage 1 so that one can be locked and two others removed
                // together.
                MakeTeam(oTools, 4061, "ADMIN,BULKU61,BULKU62,BULKU63", "ADMIN");
                MakeDoc(oTools, 4061);
                MakeDoc(oTools, 4062);
                SendTests.SaveDiagram(oTools, 4061);
                StartRun(oTools, 4061, 4061);
                StartRun(oTools, 4062, 4061);
                // Locks BULKU61 on both runs through LOCK_SEQUENCE = 1 in the run's resource list.
                DatabaseFixture.Exec(oTools, "UPDATE WF_RUN_STAGE_RES_LIST SET LOCK_SEQUENCE = 1 WHERE LOGIN_NAME = 'BULKU61' AND RUN_ID IN (SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID IN (4061, 4062) AND OBJECT_TYPE = 'DOC')");

                string sErr = string.Empty;
                frmBulkReassignResource oForm = oHost.CreateBulkReassignResource("4061,4062", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                oForm.Show();
                Lassalle.Flow.AddFlow afWorkFlow = Field<Lassalle.Flow.AddFlow>(oForm, "afWorkFlow");
                afWorkFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "1").Selected = true;
                Call(oForm, "afWorkFlow_Click");
                DevExpress.XtraGrid.Views.Grid.GridView gvUsers = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(oForm, "gcResources").FocusedView;
                // Clears the grid selection and then selects each login's row; First throws if a
                // login is not listed.
                Action<string[]> Select = asLogins =>
                {
                    gvUsers.ClearSelection();
                    foreach (string sLogin in asLogins)
                        gvUsers.SelectRow(Enumerable.Range(0, gvUsers.RowCount).First(i => gvUsers.GetDataRow(i)["LOGIN_NAME"].ToString() == sLogin));
                };

                // A locked user among the selected ones: nothing is removed.
                FormDriver oDrv;
                // BULKU61 is locked, so selecting it with BULKU62 must give M_17506 and remove
                // neither.
                Select(new[] { "BULKU61", "BULKU62" });
                using (oDrv = new FormDriver())
                    Call(oForm, "btnRemoveToResources_Click");
                Assert.Contains(oDrv.Messages, m => m.Contains(WMsg.MsgManager.GetMessage("M_17506")));
                // All four users stay on document 4061 after the refused removal.
                Assert.Equal("ADMIN,BULKU61,BULKU62,BULKU63", OpenUsers(oTools, 4061));

                // Two unlocked users on the same documents: both go, with no failure reported.
                Select(new[] { "BULKU62", "BULKU63" });
                using (oDrv = new FormDriver())
                    Call(oForm, "btnRemoveToResources_Click");
                Assert.DoesNotContain(oDrv.Messages, m => m.Contains(WMsg.MsgManager.GetMessage("M_17509")));
                Assert.Equal("ADMIN,BULKU61", OpenUsers(oTools, 4061));
                Assert.Equal("ADMIN,BULKU61", OpenUsers(oTools, 4062));
                oForm.Close();
            }
        }

        [Fact]
        public void BulkReassignReplacesAReviewerByEachChosenUserOnEveryItem()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                // BULKU71 is the user to replace; BULKU72 and BULKU73 are the replacements.
                foreach (string sLogin in new[] { "BULKU71", "BULKU72", "BULKU73" })
                    MakeUser(oTools, sLogin);
                MakeTeam(oTools, 4071, "ADMIN,BULKU71", "ADMIN");
                MakeDoc(oTools, 4071);
                MakeDoc(oTools, 4072);
                SendTests.SaveDiagram(oTools, 4071);
                // The first run's id is kept so BULKU72 can be added to that run only.
                int iRunId = StartRun(oTools, 4071, 4071);
                StartRun(oTools, 4072, 4071);
                // BULKU72 already holds stage 1 on the first document only.
                DatabaseFixture.Exec(oTools,
                    "INSERT INTO WF_RUN_STAGE_RES_LIST (RUN_ID, STAGE_ID, LOGIN_NAME, LOCK_SEQUENCE) VALUES (" + iRunId + ", 1, 'BULKU72', 0)",
                    "DELETE FROM ORDER_RESOURCES WHERE LOGIN_NAME IN ('BULKU72', 'BULKU73')",
                    "INSERT INTO ORDER_RESOURCES (LOGIN_NAME, ORDER_ID) VALUES ('BULKU72', 0)",
                    "INSERT INTO ORDER_RESOURCES (LOGIN_NAME, ORDER_ID) VALUES ('BULKU73', 0)");

                string sErr = string.Empty;
                frmBulkReassignResource oForm = oHost.CreateBulkReassignResource("4071,4072", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                oForm.Show();
                Lassalle.Flow.AddFlow afWorkFlow = Field<Lassalle.Flow.AddFlow>(oForm, "afWorkFlow");
                afWorkFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "1").Selected = true;
                Call(oForm, "afWorkFlow_Click");
                DevExpress.XtraGrid.Views.Grid.GridView gvUsers = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(oForm, "gcResources").FocusedView;
                // The grid selection is cleared after focusing so only BULKU71's row is selected.
                int iRow = Enumerable.Range(0, gvUsers.RowCount).First(i => gvUsers.GetDataRow(i)["LOGIN_NAME"].ToString() == "BULKU71");
                gvUsers.FocusedRowHandle = iRow;
                gvUsers.ClearSelection();
                gvUsers.SelectRow(iRow);
                FormDriver oDrv;
                // Both replacements are marked in the search list before OK, so two users replace
                // one.
                using (oDrv = new FormDriver().On<Search.frmSearchList>(f =>
                {
                    foreach (DataRow oDr in Field<DataTable>(f, "oDtList").Select("LOGIN_NAME IN ('BULKU72', 'BULKU73')"))
                        oDr["IS_SELECTED"] = true;
                    Call(f, "btnOk_Click");
                }))
                    Call(oForm, "btnReplaceToResources_Click");
                // Only document 4072 is checked: it must end with ADMIN, BULKU72 and BULKU73, so
                // each chosen user was added there and BULKU71 removed.
                Assert.True(OpenUsers(oTools, 4072) == "ADMIN,BULKU72,BULKU73", OpenUsers(oTools, 4072) + " " + string.Join("|", oDrv.Messages));
                oForm.Close();
            }
        }

        [Fact]
        public void BulkReassignForManualWorkflowReplacesTheUserInEachRun()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeUser(oTools, "BULKU41");
                MakeUser(oTools, "BULKU42");
                // BULKU41 is the only stage 1 user, the one the dialog replaces with BULKU42.
                MakeTeam(oTools, 4041, "BULKU41", "ADMIN");
                MakeDoc(oTools, 4041);
                MakeDoc(oTools, 4042);
                StartRun(oTools, 4041, 4041);
                StartRun(oTools, 4042, 4041);
                // The runs are made unsequenced, as the manual reassign expects; the sequenced
                // case is refused in the last test.
                Unsequenced(oTools, 4041);
                Unsequenced(oTools, 4042);

                string sErr = string.Empty;
                int iRet;
                FormDriver oDrv;
                // The user list answers by adding BULKU42 and dropping BULKU41 before OK.
                using (oDrv = new FormDriver().On<frmUserList>(f => PickUser(f, "BULKU42", "BULKU41")))
                    iRet = oHost.BulkReassign("4041,4042", "DOC", ref sErr);

                // A result of 1 is expected, with BULKU42 alone on both documents and M_3161 among
                // the messages.
                Assert.True(iRet == 1, iRet + " " + sErr + " " + string.Join("|", oDrv.Messages));
                Assert.Equal("BULKU42", OpenUsers(oTools, 4041));
                Assert.Equal("BULKU42", OpenUsers(oTools, 4042));
                Assert.Contains(WMsg.MsgManager.GetMessage("M_3161"), oDrv.Messages);
            }
        }

        [Fact]
        public void BulkReassignForManualWorkflowAddsNoUserRemovedInTheDialog()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeUser(oTools, "BULKU45");
                MakeUser(oTools, "BULKU46");
                MakeUser(oTools, "BULKU47");
                // Stage 1 has BULKU45 and BULKU46 on both runs before the edit below.
                MakeTeam(oTools, 4045, "BULKU45,BULKU46", "ADMIN");
                MakeDoc(oTools, 4045);
                MakeDoc(oTools, 4046);
                StartRun(oTools, 4045, 4045);
                // The second run's id is kept so its BULKU46 step can be deleted.
                int iRunId = StartRun(oTools, 4046, 4045);
                Unsequenced(oTools, 4045);
                Unsequenced(oTools, 4046);
                // BULKU46 is on the stage of document 4045 only.
                DatabaseFixture.Exec(oTools,
                    "DELETE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = " + iRunId + " AND SENT_TO = 'BULKU46'",
                    "DELETE FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = " + iRunId + " AND LOGIN_NAME = 'BULKU46'");

                string sErr = string.Empty;
                int iRet;
                FormDriver oDrv;
                // The dialog drops BULKU46 and adds BULKU47.
                using (oDrv = new FormDriver().On<frmUserList>(f => PickUser(f, "BULKU47", "BULKU46")))
                    iRet = oHost.BulkReassign("4045,4046", "DOC", ref sErr);

                Assert.True(iRet == 1, iRet + " " + sErr + " " + string.Join("|", oDrv.Messages));
                // BULKU46 must leave 4045 and must not be added to 4046, where it was absent;
                // BULKU45 stays and BULKU47 is added on both.
                Assert.Equal("BULKU45,BULKU47", OpenUsers(oTools, 4045));
                Assert.Equal("BULKU45,BULKU47", OpenUsers(oTools, 4046));
            }
        }

        [Fact]
        public void PickersReturnTheRowsPickedInTheShapeTheirCallersRead()
        {
            using (frmHost oHost = StartHost())
            {
                // The host is shown so the pickers open over a visible owner and its Enabled state
                // after a picker can be checked.
                oHost.Show();
                Tools oTools = oHost.oTools;
                MakeUser(oTools, "BULKU51");
                MakeTeam(oTools, 4051, "ADMIN", "ADMIN");
                string sErr = string.Empty;

                // Get_WFTeam: the team searched for and picked.
                DataSet oDs = null;
                int iRet;
                // The team picker is filled with the team name, searched and confirmed, all from
                // its own handlers.
                using (new FormDriver().On<frmSearchWFT>(f => { Field<TextBox>(f, "txtTeamName").Text = "BULK TEAM 4051"; Call(f, "btnSearch_Click"); Call(f, "btnOK_Click"); }))
                    iRet = oHost.PickTeam(ref oDs, ref sErr);
                Assert.True(iRet == 1, sErr);
                // The picked set has one row, with the team id and the workflow name written by
                // MakeTeam.
                Assert.Single(oDs.Tables[0].Rows.Cast<DataRow>());
                Assert.Equal(4051, Convert.ToInt32(oDs.Tables[0].Rows[0]["WF_TEAM_ID"]));
                Assert.Equal("BULK WF 4051", oDs.Tables[0].Rows[0]["WF_NAME"].ToString());

                // Show_WFTeam: the one team shown, nothing to pick.
                int iShown = 0;
                // The handler only counts the team grid's rows; Show_WFTeam must return 1 and show
                // exactly one team.
                using (new FormDriver().On<frmSearchWFT>(f => iShown = Field<DataGridView>(f, "dgvTeams").Rows.Count))
                    Assert.Equal(1, oHost.RunJob("Show_WFTeam", 4051, "DOC"));
                Assert.Equal(1, iShown);

                // Get_SelectWFStages: the stage focused when OK is pressed.
                oDs = null;
                using (new FormDriver().On<frmSelectWFStages>(f =>
                {
                    var oView = Field<DevExpress.XtraGrid.Views.Grid.GridView>(f, "gridView1");
                    // Focuses the "Approve" row, stage 2 of team 4051; with no match the focus
                    // stays where the form put it.
                    for (int i = 0; i < oView.RowCount; i++)
                        if (oView.GetDataRow(i)["STAGE_NAME"].ToString() == "Approve") oView.FocusedRowHandle = i;
                    Application.RaiseIdle(EventArgs.Empty);   // the program waits for the user before OK
                    // OK is clicked through the button's event rather than a named handler.
                    Click(f, "btnOk");
                }))
                    iRet = oHost.PickStages(4051, ref oDs, ref sErr);
                Assert.True(iRet == 1, sErr);
                Assert.Single(oDs.Tables[0].Rows.Cast<DataRow>());
                // The one row returned must be stage 2 of team 4051.
                Assert.Equal(2, Convert.ToInt32(oDs.Tables[0].Rows[0]["STAGE_ID"]));
                Assert.Equal(4051, Convert.ToInt32(oDs.Tables[0].Rows[0]["WF_TEAM_ID"]));
                // The host must be enabled again once the stage picker is gone.
                Assert.True(oHost.Enabled, "the host stays disabled after the stage picker hid itself");

                // Get_SelectUsers: the user added, marked as added.
                oDs = null;
                // The user list adds BULKU51 and drops nothing.
                using (new FormDriver().On<frmUserList>(f => PickUser(f, "BULKU51", null)))
                    iRet = oHost.PickUsers(ref oDs, ref sErr);
                Assert.True(iRet == 1, sErr);
                DataRow[] aPicked = oDs.Tables[0].Select("LOGIN_NAME = 'BULKU51'");
                Assert.Single(aPicked);
                // The added user's row must have ROW_STATUS "A".
                Assert.Equal("A", aPicked[0]["ROW_STATUS"].ToString());
            }
        }

        #endregion

        #region BulkRoute checks

        [Fact]
        public void BulkRouteRefusesObjectsWithoutAWorkflowOrNotAtTheUsersStep()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                // Stage 1 of team 4061 belongs only to BULKU61, while the host runs as ADMIN.
                MakeUser(oTools, "BULKU61");
                MakeTeam(oTools, 4061, "BULKU61", "ADMIN");
                MakeDoc(oTools, 4061);
                MakeDoc(oTools, 4062);
                // Only 4062 gets a run, so 4061 has no workflow and 4062's open step is BULKU61's.
                StartRun(oTools, 4062, 4061);
                string sErr = string.Empty;
                DataSet oDsErrors = new DataSet();

                // 4061 has no workflow, 4062's step is another user's: nothing of the user's to route.
                using (FormDriver oDrv = RouteDriver())
                {
                    // Each object alone must return -1 with M_6499 in sErr; sErr is reset between
                    // the calls so the second check does not see the first message.
                    Assert.Equal(-1, oHost.BulkRoute("4061", "DOC", ref oDsErrors, ref sErr));
                    Assert.Equal(WMsg.MsgManager.GetMessage("M_6499"), sErr);
                    sErr = string.Empty;
                    Assert.Equal(-1, oHost.BulkRoute("4062", "DOC", ref oDsErrors, ref sErr));
                    Assert.Equal(WMsg.MsgManager.GetMessage("M_6499"), sErr);
                }
                // The refused call must leave 4062 at stage 1.
                Assert.Equal(1, OpenStage(oTools, 4062));
            }
        }

        [Fact]
        public void BulkRouteRefusesObjectsOfDifferentTeamsAndMixedGuidance()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4071, "ADMIN", "ADMIN");
                MakeTeam(oTools, 4072, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4071);
                MakeDoc(oTools, 4072);
                MakeDoc(oTools, 4073);
                StartRun(oTools, 4071, 4071);
                StartRun(oTools, 4072, 4072);
                StartRun(oTools, 4073, 4071);
                // GUIDED_UNGUIDED is set to 0 only on 4073's run, so 4071 and 4073 share a team
                // but differ in this flag.
                DatabaseFixture.Exec(oTools, "UPDATE WF_RUN SET GUIDED_UNGUIDED = 0 WHERE OBJECT_ID = 4073 AND OBJECT_TYPE = 'DOC'");
                string sErr = string.Empty;
                DataSet oDsErrors = new DataSet();

                using (FormDriver oDrv = RouteDriver())
                {
                    // 4071 and 4072 are on different teams and must give -1 with M_6865; 4071 with
                    // 4073 must give -1 with M_6866.
                    Assert.Equal(-1, oHost.BulkRoute("4071,4072", "DOC", ref oDsErrors, ref sErr));
                    Assert.Equal(WMsg.MsgManager.GetMessage("M_6865"), sErr);
                    sErr = string.Empty;
                    Assert.Equal(-1, oHost.BulkRoute("4071,4073", "DOC", ref oDsErrors, ref sErr));
                    Assert.Equal(WMsg.MsgManager.GetMessage("M_6866"), sErr);
                }
                // All three runs must still be at stage 1 after the refusals.
                Assert.Equal(1, OpenStage(oTools, 4071));
                Assert.Equal(1, OpenStage(oTools, 4072));
                Assert.Equal(1, OpenStage(oTools, 4073));
            }
        }

        [Fact]
        public void BulkRouteSkipsAHeldObjectAndRoutesTheOthers()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4081, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4081);
                MakeDoc(oTools, 4082);
                StartRun(oTools, 4081, 4081);
                StartRun(oTools, 4082, 4081);
                // The open stage of 4082 is held by ADMIN, the host user itself.
                DatabaseFixture.Exec(oTools, "UPDATE WF_RUN_STAGE_STATUS SET IS_HELD = 1, HELD_BY = 'ADMIN' WHERE STATUS = 0 AND RUN_ID IN (SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = 4082 AND OBJECT_TYPE = 'DOC')");
                string sErr = string.Empty;
                DataSet oDsErrors = new DataSet();
                int iRet;
                FormDriver oDrv;
                using (oDrv = RouteDriver())
                    iRet = oHost.BulkRoute("4081,4082", "DOC", ref oDsErrors, ref sErr);

                // 4081 must reach stage 2 while 4082 stays at stage 1, and a message mentioning
                // "hold" must have been collected by the driver.
                Assert.True(OpenStage(oTools, 4081) == 2, iRet + " " + string.Join("|", oDrv.Messages));
                Assert.Equal(1, OpenStage(oTools, 4082));
                Assert.True(oDrv.Messages.Any(m => m.Contains("hold")), iRet + " " + string.Join("|", oDrv.Messages));
            }
        }

        #endregion

        #region Flush and reassign rules

        [Fact]
        public void FlushLeavesDocumentsWithoutWorkflowReleasedOrCheckedOutWithTheirReason()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4091, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4091);
                MakeDoc(oTools, 4092);
                MakeDoc(oTools, 4093);
                MakeDoc(oTools, 4094);
                // 4092 gets no run; 4091, 4093 and 4094 do.
                StartRun(oTools, 4091, 4091);
                StartRun(oTools, 4093, 4091);
                StartRun(oTools, 4094, 4091);
                // 4093 gets DOC_STATUS 1, and 4094 gets a FILE_INDEX row with COUT_BY set to ADMIN
                // linked through FILE_ID, each only after its run has started.
                DatabaseFixture.Exec(oTools,
                    "UPDATE DOC_INFO SET DOC_STATUS = 1 WHERE IDOC_ID = 4093",
                    "DELETE FROM FILE_INDEX WHERE FILE_ID = 4094",
                    "INSERT INTO FILE_INDEX (FILE_ID, COUT_BY, ORIGINAL_F_NAME) VALUES (4094, 'ADMIN', 'bulk.txt')",
                    "UPDATE DOC_INFO SET FILE_ID = 4094 WHERE IDOC_ID = 4094");

                string sErr = string.Empty;
                frmMultipleFlushWorkflow oForm = oHost.CreateMultipleFlushWorkflow("4091,4092,4093,4094", "DOC", ref sErr);
                Assert.True(oForm != null, sErr);
                // The form fills the ERROR column of its selected document table when it is
                // created, before any flush.
                DataTable oDt = Field<DataSet>(oForm, "oDsSelectedDocDet").Tables[0];
                // Looks up one document's ERROR text by IDOC_ID; a missing id throws on the index.
                Func<int, string> fError = i => oDt.Select("IDOC_ID = " + i)[0]["ERROR"].ToString();
                // Only 4091 has no error; 4092, 4093 and 4094 carry M_17053, M_17054 and M_17055
                // in that order.
                Assert.Equal(string.Empty, fError(4091));
                Assert.Equal(WMsg.MsgManager.GetMessage("M_17053"), fError(4092));
                Assert.Equal(WMsg.MsgManager.GetMessage("M_17054"), fError(4093));
                Assert.Equal(WMsg.MsgManager.GetMessage("M_17055"), fError(4094));

                using (new FormDriver())
                    oForm.FlushWorkflow();
                // Only 4091's run is closed; the runs of 4093 and 4094 stay open.
                Assert.False(HasOpenRun(oTools, 4091));
                Assert.True(HasOpenRun(oTools, 4093));
                Assert.True(HasOpenRun(oTools, 4094));
            }
        }

        [Fact]
        public void BulkReassignRefusesMixedTeamsObjectsWithoutWorkflowAndSequencedSteps()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                MakeTeam(oTools, 4101, "ADMIN", "ADMIN");
                MakeTeam(oTools, 4102, "ADMIN", "ADMIN");
                MakeDoc(oTools, 4101);
                MakeDoc(oTools, 4102);
                MakeDoc(oTools, 4103);
                MakeDoc(oTools, 4104);
                StartRun(oTools, 4101, 4101);
                StartRun(oTools, 4102, 4102);
                StartRun(oTools, 4104, 4101);
                // Runs 4101 and 4102 are unsequenced so only the mixed teams stop them, while 4104
                // is given SEQUENCE 1 on all its routing rows.
                Unsequenced(oTools, 4101);
                Unsequenced(oTools, 4102);
                DatabaseFixture.Exec(oTools, "UPDATE WF_RUN_ROUTING_HISTORY SET SEQUENCE = 1 WHERE RUN_ID IN (SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = 4104 AND OBJECT_TYPE = 'DOC')");
                string sErr = string.Empty;

                FormDriver oDrv;
                // The user list would add ADMIN if it opened; each call below is expected to
                // return 0.
                using (oDrv = new FormDriver().On<frmUserList>(f => PickUser(f, "ADMIN", null)))
                {
                    // Mixed teams, a document with no run, and a sequenced run are tried one at a
                    // time.
                    Assert.Equal(0, oHost.BulkReassign("4101,4102", "DOC", ref sErr));
                    Assert.Equal(0, oHost.BulkReassign("4103", "DOC", ref sErr));
                    Assert.Equal(0, oHost.BulkReassign("4104", "DOC", ref sErr));
                }
                // The messages must be exactly these three in order, one per refused call: M_9032,
                // then "Documents" followed by M_16722, then M_16723, so no call may show any
                // other window or message.
                Assert.Equal(new[] { WMsg.MsgManager.GetMessage("M_9032"), "Documents" + WMsg.MsgManager.GetMessage("M_16722"), WMsg.MsgManager.GetMessage("M_16723") }, oDrv.Messages.ToArray());
                // Document 4101 must still have ADMIN alone on its open step.
                Assert.Equal("ADMIN", OpenUsers(oTools, 4101));
            }
        }

        #endregion
    }
}
