/*
 * Integration tests for the workflow assignment dialogs of the host, run against a shared
 * database. Each test seeds a team, its users, its workflow row and diagram file, and an object.
 * It opens a dialog through frmHost, sets its controls or private fields by reflection, and
 * invokes a button handler directly. It then reads the run tables to see which stage is open and
 * who holds a pending step. FormDriver's Messages holds the message texts, which tests compare
 * with MsgManager.GetMessage values, and its On<T> runs an action on a dialog when the host opens
 * one. Every test uses its own ids, and each seeding helper deletes its rows first, so reruns
 * start from the same state.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Lassalle.Flow;
using Shared;
using Workflow;
using WMsg;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// Starting a workflow on an object and changing the stage and users of its run: the Assign
    /// jobs of the host and the rules they rest on.
    /// </summary>
    [Collection("db")]
    public class AssignTests
    {
        /// <summary>
        /// Fixture shared by the "db" collection; it gives the connection string used by StartHost
        /// and the Login used for a user without rights.
        /// </summary>
        private readonly DatabaseFixture oDb;

        /// <summary>
        /// xUnit passes the collection's single fixture instance to every test class in the
        /// collection, and tests of one collection do not run in parallel.
        /// </summary>
        public AssignTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        #region Data

        /// <summary>
        /// A team of three stages (1 -> 2 -> 3, and 1 -> 3) with two users on stage 1, one on
        /// stage 2 and one on stage 3, its workflow and diagram; users AS{team}_1..4.
        /// </summary>
        private void MakeTeam(Tools oTools, int iTeamId, int iStage3Type = 0)
        {
            // Prefix of the four login names, and the team id also serves as the workflow id and
            // file id. For team 3001 the users are AS3001_1..AS3001_4 with LOGIN_ID 30011..30014
            // (3001 * 10 + 1 .. + 4).
            string p = "AS" + iTeamId + "_";
            // The DELETEs run first so a rerun replaces the team instead of adding to it. Stage 1
            // links to stage 2 and to stage 3, and stage 2 links to stage 3. Stage 1 has two users
            // with sequences 1 and 2, stage 2 has one user (_3), and stage 3 has one user (_4).
            // iStage3Type only changes STAGE_TYPE of stage 3; the bypass test passes 3 to make
            // that stage refused.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM WF_TEAM_MST WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_LINK_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_TEAM_RES_DET WHERE WF_TEAM_ID = " + iTeamId,
                "DELETE FROM WF_MST WHERE WF_ID = " + iTeamId,
                "DELETE FROM USER_MSTR WHERE LOGIN_NAME LIKE '" + p + "%'",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (iTeamId * 10 + 1) + ", '" + p + "1', 'User one', 0)",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (iTeamId * 10 + 2) + ", '" + p + "2', 'User two', 0)",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (iTeamId * 10 + 3) + ", '" + p + "3', 'User three', 0)",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (iTeamId * 10 + 4) + ", '" + p + "4', 'User four', 0)",
                "INSERT INTO WF_MST (WF_ID, WF_NAME, FILE_ID, NEXT_OBJ_ID, ZOOM_PIXEL, STATUS) VALUES (" + iTeamId + ", 'Assign " + iTeamId + "', " + iTeamId + ", 10, 100, 0)",
                "INSERT INTO WF_TEAM_MST (WF_TEAM_ID, WF_ID, WF_TEAM_NAME, STATUS) VALUES (" + iTeamId + ", " + iTeamId + ", 'Assign team " + iTeamId + "', 0)",
                "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, IS_COND) VALUES (" + iTeamId + ", 1, 'Prepare', 0, 0, 0)",
                "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, IS_COND) VALUES (" + iTeamId + ", 2, 'Review', 0, 0, 0)",
                "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, IS_COND) VALUES (" + iTeamId + ", 3, 'Approve', " + iStage3Type + ", 0, 0)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iTeamId + ", 1, 1, 2, 1)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iTeamId + ", 2, 2, 3, 1)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iTeamId + ", 3, 1, 3, 2)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 1, '" + p + "1', 1)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 1, '" + p + "2', 2)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 2, '" + p + "3', 1)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, LOGIN_NAME, SEQUENCE) VALUES (" + iTeamId + ", 3, '" + p + "4', 1)");

            // The diagram: one node per stage (Url = stage id) and a node 9 that is no stage of the team.
            AddFlow oFlow = new AddFlow();
            // The node index, not the Url, is what the bypass tests pass as iTargetStage: index 1
            // is stage 2, index 2 is stage 3, and index 3 (Url 9) is outside the team.
            string[] asUrl = { "1", "2", "3", "9" };
            for (int i = 0; i < asUrl.Length; i++)
            {
                // Nodes sit side by side, 120 pixels apart; for i = 3 the node starts at x = 20 +
                // 3 * 120 = 380.
                Node oNode = new Node(20 + i * 120, 20, 100, 40);
                oNode.Text = "Stage " + asUrl[i];
                oNode.Url = asUrl[i];
                oFlow.Nodes.Add(oNode);
            }
            // The diagram is written to ApplicationPath\WF FILES\{team}.XML, matching the FILE_ID
            // given to WF_MST. CreateDirectory does nothing when the folder exists, and the using
            // block closes the writer so the file is complete before any dialog reads it.
            string sDir = Path.Combine(oTools.ApplicationPath, "WF FILES");
            Directory.CreateDirectory(sDir);
            using (XmlTextWriter oWriter = new XmlTextWriter(Path.Combine(sDir, iTeamId + ".XML"), System.Text.Encoding.UTF8))
                Lassalle.XMLFlow.Serial.FlowToXML(oWriter, oFlow);
        }

        /// <summary>A document of project iOrderId (DOC_INFO).</summary>
        private static void MakeDocument(Tools oTools, int iDocId, int iOrderId = 0)
        {
            // Removing the object's WF_RUN rows matters: Assign refuses a second run on an object
            // already in a workflow, so a leftover run from an earlier test run would make
            // StartRun fail.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM DOC_INFO WHERE IDOC_ID = " + iDocId,
                "DELETE FROM WF_RUN WHERE OBJECT_ID = " + iDocId + " AND OBJECT_TYPE = 'DOC'",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, ORDER_ID, GENO_KEY, DOC_STATUS, VERSION_NO) VALUES (" + iDocId + ", 'ASG-" + iDocId + "', " + iOrderId + ", " + iDocId + ", 0, 1)");
        }

        /// <summary>A task (WBS_DETAILS).</summary>
        private static void MakeTask(Tools oTools, int iTaskId)
        {
            // Same as MakeDocument, but for a task with OBJECT_TYPE 'TSK'.
            DatabaseFixture.Exec(oTools,
                "DELETE FROM WBS_DETAILS WHERE TASK_ID = " + iTaskId,
                "DELETE FROM WF_RUN WHERE OBJECT_ID = " + iTaskId + " AND OBJECT_TYPE = 'TSK'",
                "INSERT INTO WBS_DETAILS (TASK_ID, TASK_NAME, WBS_ID, GENO_KEY, STATUS, IS_DELETED) VALUES (" + iTaskId + ", 'Task " + iTaskId + "', 0, " + iTaskId + ", 0, 0)");
        }

        /// <summary>Starts team iTeamId on the object (cWorkFlow.Assign); returns the run id.</summary>
        private static int StartRun(Tools oTools, int iObjectId, string sObjectType, int iTeamId)
        {
            // Assign returns the new run id, or -1 with sErr filled when it refuses, as the tests
            // below check; the assert shows sErr as its failure text.
            string sErr = string.Empty;
            int iRunId = new cWorkFlow(ref oTools).Assign(iObjectId, sObjectType, iTeamId, 0, 0, 0, 0, 1, 0, new DataSet(), "Start", 0, ref sErr, true);
            Assert.True(iRunId > 0, sErr);
            return iRunId;
        }

        /// <summary>
        /// Runs one query through GetData on the native connection. The query must succeed (result
        /// 1), and the caller gets the first table of the returned set.
        /// </summary>
        private static DataTable Rows(Tools oTools, string sSql)
        {
            DataSet oDs = null;
            string sErr = string.Empty;
            Assert.True(oTools.GetData(oTools.Native, new string[] { sSql }, ref oDs, ref sErr) == 1, sErr);
            return oDs.Tables[0];
        }

        /// <summary>The open stage of the run and the users with a pending step, "stage:user,user".</summary>
        private static string OpenSteps(Tools oTools, int iRunId)
        {
            // Only rows with STATUS 0 count as open. Both queries are ordered, so the text is
            // stable: right after a start of team 3001 it reads "1:AS3001_1,AS3001_2". With no
            // open rows the result is ":".
            DataTable oDtStage = Rows(oTools, "SELECT STAGE_ID FROM WF_RUN_STAGE_STATUS WHERE STATUS = 0 AND RUN_ID = " + iRunId + " ORDER BY STAGE_ID");
            DataTable oDtUsers = Rows(oTools, "SELECT SENT_TO FROM WF_RUN_ROUTING_HISTORY WHERE STATUS = 0 AND RUN_ID = " + iRunId + " ORDER BY SENT_TO");
            string sStages = string.Empty, sUsers = string.Empty;
            foreach (DataRow oDr in oDtStage.Rows) sStages += (sStages.Length > 0 ? "," : "") + oDr[0];
            foreach (DataRow oDr in oDtUsers.Rows) sUsers += (sUsers.Length > 0 ? "," : "") + oDr[0];
            return sStages + ":" + sUsers;
        }

        /// <summary>
        /// Logs the host in as ADMIN, and fails the test unless Start returns 1. The caller owns
        /// the host and disposes it with using.
        /// </summary>
        private frmHost StartHost()
        {
            frmHost oHost = new frmHost();
            string sErr = string.Empty;
            Assert.True(oHost.Start(oDb.sConnectionString, "ADMIN", ref sErr) == 1, sErr);
            return oHost;
        }

        /// <summary>
        /// Reads an instance field of any visibility by name. A wrong name makes GetField return
        /// null, and the GetValue call then throws, which fails the test.
        /// </summary>
        private static T Field<T>(object oForm, string sName)
        {
            return (T)oForm.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oForm);
        }

        /// <summary>
        /// Writes an instance field of any visibility by name, such as a stage id that the dialog
        /// normally sets from its grid.
        /// </summary>
        private static void SetField(object oForm, string sName, object oValue)
        {
            oForm.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(oForm, oValue);
        }

        /// <summary>Runs an event handler of the form as the click of its button does.</summary>
        private static void Click(object oForm, string sHandler)
        {
            // The handler must be a non-public instance method. It runs synchronously with the
            // form as sender, and an exception it throws reaches the test wrapped in a
            // TargetInvocationException.
            oForm.GetType().GetMethod(sHandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oForm, new object[] { oForm, EventArgs.Empty });
        }

        #endregion

        #region frmAssignWF

        /// <summary>
        /// The team is chosen by placing its id in the Tag of txtWFTeam and its name in the text,
        /// as the team picker would. The test expects one run for team 3001. Stage 1 is open with
        /// both of its users pending, and four rows in WF_RUN_STAGE_RES_LIST, one for each team
        /// user.
        /// </summary>
        [Fact]
        public void AssignWF_StartsTheTeamsFirstStageForItsUsers()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3001);
                MakeDocument(oHost.oTools, 3001);
                frmAssignWF oForm = oHost.CreateAssignWF(3001, "DOC");
                oForm.Show();
                TextBox txtTeam = Field<TextBox>(oForm, "txtWFTeam");
                txtTeam.Tag = "3001";
                txtTeam.Text = "Assign team 3001";
                Click(oForm, "btnAssign_Click");
                Assert.Empty(oDrv.Messages);
                Assert.True(oForm.bObjectRouted);
                oForm.Close();

                DataTable oDtRun = Rows(oHost.oTools, "SELECT RUN_ID, WF_TEAM_ID, STATUS FROM WF_RUN WHERE OBJECT_ID = 3001 AND OBJECT_TYPE = 'DOC'");
                Assert.Single(oDtRun.Rows);
                Assert.Equal(3001, Convert.ToInt32(oDtRun.Rows[0]["WF_TEAM_ID"]));
                int iRunId = Convert.ToInt32(oDtRun.Rows[0]["RUN_ID"]);
                Assert.Equal("1:AS3001_1,AS3001_2", OpenSteps(oHost.oTools, iRunId));
                Assert.Equal(4, Rows(oHost.oTools, "SELECT LOGIN_NAME FROM WF_RUN_STAGE_RES_LIST WHERE RUN_ID = " + iRunId).Rows.Count);
            }
        }

        /// <summary>
        /// On the manual tab the rows hold login, user name, a status, an empty cell and the
        /// sequence. Three clicks with bad sequences each add one message in this order: empty
        /// (M_2474), zero (M_2523), two users on sequence 2 (M_2520). No run is created. With
        /// sequences 1 and 2, only the user on sequence 1 gets the pending step.
        /// </summary>
        [Fact]
        public void AssignWF_ManualUsersFollowTheirSequenceAndBadSequencesAreRefused()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3002);
                MakeDocument(oHost.oTools, 3002);
                frmAssignWF oForm = oHost.CreateAssignWF(3002, "DOC");
                oForm.Show();
                TabControl tcWF = Field<TabControl>(oForm, "tcWF");
                tcWF.SelectedTab = Field<TabPage>(oForm, "tpMWF");
                Field<TextBox>(oForm, "txtMFMessage").Text = "Please check";
                Field<ComboBox>(oForm, "cboApproveType").SelectedIndex = 2;
                DataTable oDtUsers = Field<DataSet>(oForm, "oDsMFUsers").Tables[0];
                oDtUsers.Rows.Add("AS3002_1", "User one", "O", null, "");
                oDtUsers.Rows.Add("AS3002_2", "User two", "O", null, "2");

                // An empty sequence, a sequence of 0 and two users on the same sequence are refused.
                Click(oForm, "btnAssign_Click");
                oDtUsers.Rows[0]["SEQUENCE"] = "0";
                Click(oForm, "btnAssign_Click");
                oDtUsers.Rows[0]["SEQUENCE"] = "2";
                Click(oForm, "btnAssign_Click");
                // Pending window messages are processed before the collected messages are
                // compared.
                Application.DoEvents();
                Assert.Equal(new[] { MsgManager.GetMessage("M_2474"), MsgManager.GetMessage("M_2523"), MsgManager.GetMessage("M_2520") }, oDrv.Messages.ToArray());
                Assert.Empty(Rows(oHost.oTools, "SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = 3002 AND OBJECT_TYPE = 'DOC'").Rows);

                // Sequences 1 and 2: only the first user receives the document.
                oDtUsers.Rows[0]["SEQUENCE"] = "1";
                Click(oForm, "btnAssign_Click");
                Assert.True(oForm.bObjectRouted);
                oForm.Close();
                DataTable oDtRun = Rows(oHost.oTools, "SELECT RUN_ID, GUIDED_UNGUIDED FROM WF_RUN WHERE OBJECT_ID = 3002 AND OBJECT_TYPE = 'DOC'");
                Assert.Single(oDtRun.Rows);
                Assert.Equal("1:AS3002_1", OpenSteps(oHost.oTools, Convert.ToInt32(oDtRun.Rows[0]["RUN_ID"])));
            }
        }

        /// <summary>
        /// Both rows carry sequence 1, which the previous test shows is refused as a duplicate. The
        /// assign succeeds with no message, which shows that a row marked D is left out of that
        /// check and gets neither a step nor a row in the run's user list.
        /// </summary>
        [Fact]
        public void AssignWF_AUserRemovedFromTheManualListGetsNoStep()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3005);
                MakeDocument(oHost.oTools, 3005);
                frmAssignWF oForm = oHost.CreateAssignWF(3005, "DOC");
                oForm.Show();
                Field<TabControl>(oForm, "tcWF").SelectedTab = Field<TabPage>(oForm, "tpMWF");
                Field<TextBox>(oForm, "txtMFMessage").Text = "Please check";
                Field<ComboBox>(oForm, "cboApproveType").SelectedIndex = 2;
                DataTable oDtUsers = Field<DataSet>(oForm, "oDsMFUsers").Tables[0];
                oDtUsers.Rows.Add("AS3005_1", "User one", "O", null, "1");
                oDtUsers.Rows.Add("AS3005_2", "User two", "O", null, "1");
                // The second user taken off the list as Remove does; the sequence left on it no
                // longer counts.
                oDtUsers.Rows[1]["ROW_STATUS"] = "D";
                // Assigns with only the first user still counted.
                Click(oForm, "btnAssign_Click");
                Assert.Empty(oDrv.Messages);
                Assert.True(oForm.bObjectRouted);
                oForm.Close();
                DataTable oDtRun = Rows(oHost.oTools, "SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = 3005 AND OBJECT_TYPE = 'DOC'");
                Assert.Single(oDtRun.Rows);
                int iRunId = Convert.ToInt32(oDtRun.Rows[0]["RUN_ID"]);
                Assert.Equal("1:AS3005_1", OpenSteps(oHost.oTools, iRunId));
                Assert.Empty(Rows(oHost.oTools, "SELECT LOGIN_NAME FROM WF_RUN_STAGE_RES_LIST WHERE LOGIN_NAME = 'AS3005_2' AND RUN_ID = " + iRunId).Rows);
            }
        }

        /// <summary>
        /// Clicking with no team chosen yields exactly one message and no routing. Calling Assign
        /// directly on a task that already has a run returns -1 with M_6568 and leaves a single
        /// WF_RUN row. Team 3999 is seeded nowhere here, so it has no stages, and starting it
        /// returns -1 with M_6555.
        /// </summary>
        [Fact]
        public void AssignWF_RefusesAnEmptyChoiceAndASecondRunOnTheSameObject()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3003);
                MakeTask(oHost.oTools, 3003);
                frmAssignWF oForm = oHost.CreateAssignWF(3003, "TSK");
                oForm.Show();
                // No team chosen.
                Click(oForm, "btnAssign_Click");
                Assert.False(oForm.bObjectRouted);
                Assert.Single(oDrv.Messages);
                oForm.Close();

                // A task already in a workflow gets no second run.
                StartRun(oHost.oTools, 3003, "TSK", 3003);
                string sErr = string.Empty;
                Tools oTools = oHost.oTools;
                // Same arguments as StartRun, so only the existing run can explain the refusal.
                Assert.Equal(-1, new cWorkFlow(ref oTools).Assign(3003, "TSK", 3003, 0, 0, 0, 0, 1, 0, new DataSet(), "", 0, ref sErr, true));
                Assert.Equal(MsgManager.GetMessage("M_6568"), sErr);
                Assert.Single(Rows(oTools, "SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = 3003 AND OBJECT_TYPE = 'TSK'").Rows);

                // A team without stages cannot be started.
                MakeDocument(oTools, 3004);
                sErr = string.Empty;
                // A new object (3004) is used so the refusal comes from the team, not from an
                // existing run.
                Assert.Equal(-1, new cWorkFlow(ref oTools).Assign(3004, "DOC", 3999, 0, 0, 0, 0, 1, 0, new DataSet(), "", 0, ref sErr, true));
                Assert.Equal(MsgManager.GetMessage("M_6555"), sErr);
            }
        }

        #endregion

        #region frmRunAssignUsers

        /// <summary>
        /// The dialog lists one row per team user; the first row is AS3010_1 on "Prepare". With
        /// AS3010_2 marked D, OK saves three rows to TEMP_WF_START_RES. Ordered by stage and login,
        /// these are AS3010_1, AS3010_3 and AS3010_4. A run started afterwards gives stage 1 to
        /// AS3010_1 alone, unlike the four users of a start without choices.
        /// </summary>
        [Fact]
        public void RunAssignUsers_ListsTheTeamsStageUsersAndTheRunStartedTakesTheChosen()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3010);
                MakeDocument(oHost.oTools, 3010);
                // Choices saved by an earlier run of this test are removed, since they would
                // change both the list and the steps of the new run.
                DatabaseFixture.Exec(oHost.oTools, "DELETE FROM TEMP_WF_START_RES WHERE OBJECT_ID = 3010");
                frmRunAssignUsers oForm = oHost.CreateRunAssignUsers(3010, "DOC", 3010);
                oForm.Show();
                DataTable oDtUsers = oForm.oDsUsersGroups.Tables[0];
                Assert.Equal(4, oDtUsers.Rows.Count);
                Assert.Equal("AS3010_1", oDtUsers.Rows[0]["LOGIN_NAME"].ToString());
                Assert.Equal("Prepare", oDtUsers.Rows[0]["STAGE_NAME"].ToString());

                // One user taken off stage 1 before saving.
                oDtUsers.Rows[1]["ROW_STATUS"] = "D";
                Click(oForm, "btnOK_Click");
                Assert.Equal(DialogResult.OK, oForm.DialogResult);
                Assert.Empty(oDrv.Messages);
                oForm.Close();

                DataTable oDtSaved = Rows(oHost.oTools, "SELECT STAGE_ID, LOGIN_NAME FROM TEMP_WF_START_RES WHERE OBJECT_ID = 3010 AND OBJECT_TYPE = 'DOC' ORDER BY STAGE_ID, LOGIN_NAME");
                Assert.Equal(3, oDtSaved.Rows.Count);
                Assert.Equal("AS3010_1", oDtSaved.Rows[0]["LOGIN_NAME"].ToString());
                Assert.Equal("AS3010_3", oDtSaved.Rows[1]["LOGIN_NAME"].ToString());

                // The run started then gives the steps to the users chosen.
                Assert.Equal("1:AS3010_1", OpenSteps(oHost.oTools, StartRun(oHost.oTools, 3010, "DOC", 3010)));
            }
        }

        /// <summary>
        /// AS3011_1 is on stage 1 both by name and through group 3011. The list still has four
        /// rows, not five, so the user appears only once.
        /// </summary>
        [Fact]
        public void RunAssignUsers_ListsAUserOfAStageAndOfItsGroupOnce()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3011);
                MakeDocument(oHost.oTools, 3011);
                // AS3011_1 is on stage 1 by name (sequence 1) and through a group.
                DatabaseFixture.Exec(oHost.oTools, "DELETE FROM TEMP_WF_START_RES WHERE OBJECT_ID = 3011",
                    "DELETE FROM USERS_IN_GROUP WHERE GROUP_CODE = 3011",
                    "DELETE FROM WF_TEAM_STAGE_RES_GROUP WHERE WF_TEAM_ID = 3011",
                    "INSERT INTO USERS_IN_GROUP (GROUP_CODE, LOGIN_NAME) VALUES (3011, 'AS3011_1')",
                    "INSERT INTO WF_TEAM_STAGE_RES_GROUP (GROUP_CODE, STAGE_ID, WF_TEAM_ID) VALUES (3011, 1, 3011)");
                frmRunAssignUsers oForm = oHost.CreateRunAssignUsers(3011, "DOC", 3011);
                oForm.Show();
                Assert.Equal(4, oForm.oDsUsersGroups.Tables[0].Rows.Count);
                oForm.Close();
            }
        }

        #endregion

        #region frmByPass

        /// <summary>
        /// Node index 2 is stage 3, so after the bypass only AS3020_4 is pending. Two routing rows
        /// with STATUS 1 remain, the same count as the two stage-1 steps that were open before.
        /// </summary>
        [Fact]
        public void ByPass_MovesTheRunToTheChosenStage()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3020);
                MakeDocument(oHost.oTools, 3020);
                int iRunId = StartRun(oHost.oTools, 3020, "DOC", 3020);
                frmByPass oForm = oHost.CreateByPass(3020, "DOC");
                oForm.iTargetStage = 2;  // the node of stage 3
                oForm.Show();
                Click(oForm, "btnByPass_Click");
                Assert.Empty(oDrv.Messages);
                Assert.True(oForm.bByPassed);
                oForm.Close();
                Assert.Equal("3:AS3020_4", OpenSteps(oHost.oTools, iRunId));
                Assert.Equal(2, Rows(oHost.oTools, "SELECT SENT_TO FROM WF_RUN_ROUTING_HISTORY WHERE STATUS = 1 AND RUN_ID = " + iRunId).Rows.Count);
            }
        }

        /// <summary>
        /// Clearing every SEQUENCE of the run's user list checks that the bypass does not depend on
        /// sequences being present.
        /// </summary>
        [Fact]
        public void ByPass_MovesARunWhoseStageUsersHaveNoSequence()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3024);
                MakeDocument(oHost.oTools, 3024);
                int iRunId = StartRun(oHost.oTools, 3024, "DOC", 3024);
                DatabaseFixture.Exec(oHost.oTools, "UPDATE WF_RUN_STAGE_RES_LIST SET SEQUENCE = NULL WHERE RUN_ID = " + iRunId);
                frmByPass oForm = oHost.CreateByPass(3024, "DOC");
                oForm.iTargetStage = 2;  // the node of stage 3
                oForm.Show();
                Click(oForm, "btnByPass_Click");
                Assert.Empty(oDrv.Messages);
                Assert.True(oForm.bByPassed);
                oForm.Close();
                Assert.Equal("3:AS3024_4", OpenSteps(oHost.oTools, iRunId));
            }
        }

        /// <summary>
        /// CreateMultipleByPass takes the object ids as one comma-separated string and moves both
        /// runs of team 3022 to stage 3 at once. A single frmByPass built directly then moves only
        /// the first run to stage 2 (node 1), leaving the second at stage 3.
        /// </summary>
        [Fact]
        public void ByPass_SeveralObjectsMoveTogetherAndTheRecallEntryTakesOneBack()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3022);
                MakeDocument(oHost.oTools, 3022);
                MakeDocument(oHost.oTools, 3023);
                int iRunId = StartRun(oHost.oTools, 3022, "DOC", 3022);
                int iRunId2 = StartRun(oHost.oTools, 3023, "DOC", 3022);
                // Shows, clicks and closes the form, then asserts it moved. Any messages collected
                // are joined into the failure text.
                Action<frmByPass, int> ByPassTo = (oForm, iNode) =>
                {
                    oForm.iTargetStage = iNode;
                    oForm.Show();
                    Click(oForm, "btnByPass_Click");
                    oForm.Close();
                    Assert.True(oForm.bByPassed, string.Join(" | ", oDrv.Messages));
                };
                ByPassTo(oHost.CreateMultipleByPass("3022, 3023", "DOC"), 2);  // the node of stage 3
                Assert.Equal("3:AS3022_4", OpenSteps(oHost.oTools, iRunId));
                Assert.Equal("3:AS3022_4", OpenSteps(oHost.oTools, iRunId2));

                Tools oTools = oHost.oTools;
                ByPassTo(new frmByPass(ref oTools, 3022, "DOC"), 1);  // the node of stage 2
                Assert.Equal("2:AS3022_3", OpenSteps(oHost.oTools, iRunId));
            }
        }

        /// <summary>
        /// Team 3021 gives stage 3 type 3. Targeting its node (index 2) is refused with M_16924.
        /// Next, stage 2 loses its team user, its node (index 1) is targeted, and the dialog's
        /// resource table is emptied; this is refused with M_2708. Finally ByPass is called
        /// directly with 9, the diagram node outside the team. It returns -1 with M_6555, and stage
        /// 1 stays open for both users.
        /// </summary>
        [Fact]
        public void ByPass_RefusesAStageOutsideTheTeamAStageOfType3AndAStageWithoutUsers()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3021, 3);
                MakeDocument(oHost.oTools, 3021);
                int iRunId = StartRun(oHost.oTools, 3021, "DOC", 3021);
                Tools oTools = oHost.oTools;

                // Stage 3 is of type 3.
                frmByPass oForm = oHost.CreateByPass(3021, "DOC");
                oForm.iTargetStage = 2;
                oForm.Show();
                Click(oForm, "btnByPass_Click");
                Assert.False(oForm.bByPassed);
                oForm.Close();

                // Stage 3 without users (node of stage 3 again, its user taken off).
                DatabaseFixture.Exec(oTools, "DELETE FROM WF_TEAM_RES_DET WHERE WF_TEAM_ID = 3021 AND STAGE_ID = 2");
                oForm = oHost.CreateByPass(3021, "DOC");
                oForm.iTargetStage = 1;
                oForm.Show();
                Field<DataSet>(oForm, "oDsResource").Tables[0].Rows.Clear();
                Click(oForm, "btnByPass_Click");
                Assert.False(oForm.bByPassed);
                oForm.Close();
                Application.DoEvents();
                Assert.Equal(new[] { MsgManager.GetMessage("M_16924"), MsgManager.GetMessage("M_2708") }, oDrv.Messages.ToArray());

                // The run cannot be moved to a stage its team does not have.
                string sErr = string.Empty, sActivity = string.Empty;
                // The object list for ByPass is taken from the run's own WF_RUN row, so the call
                // targets exactly this run.
                DataSet oDsObjects = Rows(oTools, "SELECT OBJECT_ID, OBJECT_TYPE FROM WF_RUN WHERE RUN_ID = " + iRunId).DataSet;
                DataSet oDsUsers = new DataSet();
                oDsUsers.Tables.Add(new DataTable());
                oDsUsers.Tables[0].Columns.Add("LOGIN_NAME");
                oDsUsers.Tables[0].Rows.Add("AS3021_1");
                Assert.Equal(-1, new cWorkFlow(ref oTools).ByPass("", 9, "c", "r", "i", (Shared.Enumerators.Workflow.WorkflowOperation)0, ref oDsObjects, ref oDsUsers, ref sErr, ref sActivity));
                Assert.Equal(MsgManager.GetMessage("M_6555"), sErr);
                Assert.Equal("1:AS3021_1,AS3021_2", OpenSteps(oTools, iRunId));
            }
        }

        #endregion

        #region frmReassignResource, ShowReassignResources, TaskReassign

        /// <summary>
        /// SetField gives the dialog stage 1 as the stage being edited. In its grid, AS3030_2 is
        /// marked D, and a copy of that row (same stage and other columns) for AS3030_3 is marked
        /// A. AS3030_1 gets sequence 3 and is marked U. Reassign shows M_3161 once. Stage 1 then
        /// has pending steps for AS3030_1 and AS3030_3. Ordered by login, the list has AS3030_1
        /// with sequence 3 in row 0 and AS3030_3 in row 1.
        /// </summary>
        [Fact]
        public void ReassignResource_ReplacesAStageUserAndTheNewUserGetsThePendingStep()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3030);
                MakeDocument(oHost.oTools, 3030);
                int iRunId = StartRun(oHost.oTools, 3030, "DOC", 3030);
                frmReassignResource oForm = oHost.CreateReassignResource(3030, "DOC");
                oForm.Show();
                SetField(oForm, "iStageId", 1);
                DataTable oDtEdit = Field<DataSet>(oForm, "oDsReasignResource").Tables[0];
                DataRow oDrOld = oDtEdit.Select("STAGE_ID = 1 AND LOGIN_NAME = 'AS3030_2'")[0];
                oDrOld["ROW_STATUS"] = "D";
                DataRow oDrNew = oDtEdit.NewRow();
                oDrNew.ItemArray = oDrOld.ItemArray;
                oDrNew["LOGIN_NAME"] = "AS3030_3";
                oDrNew["ROW_STATUS"] = "A";
                oDtEdit.Rows.Add(oDrNew);
                // The user kept gets a new sequence, as its cell's edit marks it U.
                DataRow oDrKept = oDtEdit.Select("STAGE_ID = 1 AND LOGIN_NAME = 'AS3030_1'")[0];
                oDrKept["SEQUENCE"] = 3;
                oDrKept["ROW_STATUS"] = "U";
                Click(oForm, "btnReassign_Click");
                Application.DoEvents();
                Assert.Equal(new[] { MsgManager.GetMessage("M_3161") }, oDrv.Messages.ToArray());
                Assert.Equal("1:AS3030_1,AS3030_3", OpenSteps(oHost.oTools, iRunId));
                DataTable oDtList = Rows(oHost.oTools, "SELECT LOGIN_NAME, SEQUENCE FROM WF_RUN_STAGE_RES_LIST WHERE STAGE_ID = 1 AND RUN_ID = " + iRunId + " ORDER BY LOGIN_NAME");
                Assert.Equal(2, oDtList.Rows.Count);
                Assert.Equal("AS3030_3", oDtList.Rows[1][0].ToString());
                Assert.Equal("3", oDtList.Rows[0][1].ToString());
            }
        }

        /// <summary>
        /// Runs through the host's RunJob. When the host opens frmReassignResource, the On&lt;T&gt;
        /// action counts the opening and records the number of grid rows, four for team 3031. A
        /// document with no workflow returns -1 with M_4048. TaskReassign on task 3032, which runs
        /// the same team, opens the dialog a second time with the same four users.
        /// </summary>
        [Fact]
        public void ShowReassignResourcesAndTaskReassign_OpenTheRunsUsersAndRefuseWhatTheyMayNot()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 3031);
                MakeDocument(oHost.oTools, 3031);
                MakeTask(oHost.oTools, 3032);
                MakeDocument(oHost.oTools, 3033);
                StartRun(oHost.oTools, 3031, "DOC", 3031);
                StartRun(oHost.oTools, 3032, "TSK", 3031);

                int iOpened = 0;
                int iUsers = 0;
                using (FormDriver oDrv = new FormDriver().On<frmReassignResource>(f => { iOpened++; iUsers = Field<DataSet>(f, "oDsReasignResource").Tables[0].Rows.Count; }))
                {
                    Assert.Equal(1, oHost.RunJob("ShowReassignResources", 3031, "DOC"));
                    Assert.Equal(1, iOpened);
                    Assert.Equal(4, iUsers);
                    Assert.Empty(oDrv.Messages);

                    // No workflow on the document.
                    Assert.Equal(-1, oHost.RunJob("ShowReassignResources", 3033, "DOC"));
                    Assert.Equal(new[] { MsgManager.GetMessage("M_4048") }, oDrv.Messages.ToArray());

                    // TaskReassign checks the rights, then opens the dialog of the routed task.
                    oDrv.Messages.Clear();
                    Assert.Equal(1, oHost.RunJob("TaskReassign", 3032, "TSK"));
                    Assert.Equal(2, iOpened);
                    Assert.Equal(4, iUsers);
                    Assert.Empty(oDrv.Messages);
                }

                // A user without the reassign right is refused.
                DatabaseFixture.Exec(oHost.oTools, "DELETE FROM USER_MSTR WHERE LOGIN_NAME = 'AS_NORIGHT'",
                    "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (3099, 'AS_NORIGHT', 'No rights', 0)");
                // A separate session for a user created without rights. Each call must refuse: the
                // security check and ShowReassignResources return -1 with a message, and
                // TaskReassign shows one message that is not M_7363. The same security check
                // returns 1 for ADMIN.
                Tools oUser = oDb.Login("AS_NORIGHT");
                string sErr = string.Empty;
                Assert.Equal(-1, new cWorkFlow(ref oUser).CheckReassignResourceSecurity("AS_NORIGHT", 3031, 0, Shared.Enumerators.ObjectType.DOC,
                    Shared.Enumerators.Workflow_operation.ReassignResources, ref sErr));
                Assert.NotEqual(string.Empty, sErr);
                sErr = string.Empty;
                Assert.Equal(-1, new cWorkFlow(ref oUser).ShowReassignResources("AS_NORIGHT", 3031, 0, Shared.Enumerators.ObjectType.DOC, ref sErr));
                Assert.NotEqual(string.Empty, sErr);
                using (FormDriver oDrv = new FormDriver())
                {
                    new cWorkFlow(ref oUser).TaskReassign(3032, 3032);
                    Assert.Single(oDrv.Messages);
                    Assert.NotEqual(MsgManager.GetMessage("M_7363"), oDrv.Messages[0]);
                }
                sErr = string.Empty;
                Tools oAdmin = oHost.oTools;
                Assert.Equal(1, new cWorkFlow(ref oAdmin).CheckReassignResourceSecurity("ADMIN", 3031, 0, Shared.Enumerators.ObjectType.DOC,
                    Shared.Enumerators.Workflow_operation.ReassignResources, ref sErr));
            }
        }

        #endregion

        #region frmSelectActiveState, frmNextStageSelection

        /// <summary>
        /// The dialog lists the two open steps of stage 1. After the second is focused and OK is
        /// clicked, the last table of oDs holds that one row (AS3040_2). For an object with no run,
        /// the create call returns null and shows M_4245. Through the host, the On&lt;T&gt; action
        /// picks and confirms the step, and the status label ends with its row count, stage and
        /// user.
        /// </summary>
        [Fact]
        public void SelectActiveState_ListsTheOpenStepsAndKeepsThePickedOne()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3040);
                MakeDocument(oHost.oTools, 3040);
                StartRun(oHost.oTools, 3040, "DOC", 3040);
                frmSelectActiveState oForm = oHost.CreateSelectActiveState(3040, "DOC");
                oForm.Show();
                DataTable oDtStates = oForm.oDs.Tables[0];
                Assert.Equal(2, oDtStates.Rows.Count);
                Assert.Equal("AS3040_1", oDtStates.Rows[0]["LOGIN_NAME"].ToString());
                Assert.Equal("Prepare", oDtStates.Rows[0]["STAGE_NAME"].ToString());

                DevExpress.XtraTreeList.TreeList xtl = Field<DevExpress.XtraTreeList.TreeList>(oForm, "xtlSelectedActiveState");
                xtl.FocusedNode = xtl.Nodes[1];
                Click(oForm, "btnOk_Click");
                Assert.Empty(oDrv.Messages);
                Assert.True(oForm.bOkClicked);
                DataTable oDtPicked = oForm.oDs.Tables[oForm.oDs.Tables.Count - 1];
                Assert.Single(oDtPicked.Rows);
                Assert.Equal("AS3040_2", oDtPicked.Rows[0]["LOGIN_NAME"].ToString());
                oForm.Close();

                // An object without a running workflow lists nothing.
                MakeDocument(oHost.oTools, 3041);
                Assert.Null(oHost.CreateSelectActiveState(3041, "DOC"));
                Application.DoEvents();
                Assert.Equal(new[] { MsgManager.GetMessage("M_4245") }, oDrv.Messages.ToArray());

                // From the host: the step picked is shown.
                oDrv.On<frmSelectActiveState>(f =>
                {
                    DevExpress.XtraTreeList.TreeList xtlSteps = Field<DevExpress.XtraTreeList.TreeList>(f, "xtlSelectedActiveState");
                    xtlSteps.FocusedNode = xtlSteps.Nodes[1];
                    Click(f, "btnOk_Click");
                    // Exit closes the dialog so RunJob can return and the label can be read.
                    Click(f, "btnExit_Click_1");
                });
                Assert.Equal(1, oHost.RunJob("frmSelectActiveState", 3040, "DOC"));
                Assert.EndsWith("1 row(s) Prepare AS3040_2", Field<Label>(oHost, "lblStatus").Text);
            }
        }

        /// <summary>
        /// The run stands at stage 1 of team 3050. The ref table, read after Show, holds the stages
        /// that stage 1 links to: stage 2 first, then "Approve" (stage 3). IsConditionalStage is
        /// set before Show. Clicking with nothing selected shows M_6701 and does not set OK.
        /// Setting IS_SELECTED on the "Approve" row makes the dialog return OK, and through the
        /// host the label ends with that stage's name.
        /// </summary>
        [Fact]
        public void NextStageSelection_ListsTheStagesAfterTheCurrentOneAndNeedsAChoice()
        {
            using (frmHost oHost = StartHost())
            using (FormDriver oDrv = new FormDriver())
            {
                MakeTeam(oHost.oTools, 3050);
                MakeDocument(oHost.oTools, 3050);
                StartRun(oHost.oTools, 3050, "DOC", 3050);
                DataTable oDtStages = null;
                frmNextStageSelection oForm = oHost.CreateNextStageSelection(3050, "DOC", ref oDtStages);
                Assert.Equal(1, oForm.CurrentStageID);
                Assert.Equal(3050, oForm.WorkflowTeamID);
                oForm.IsConditionalStage = 0;
                oForm.Show();
                Assert.Equal(2, oDtStages.Rows.Count);
                Assert.Equal(2, Convert.ToInt32(oDtStages.Rows[0]["STAGE_ID"]));
                Assert.Equal("Approve", oDtStages.Rows[1]["STAGE_NAME"].ToString());

                // Nothing picked: refused.
                Click(oForm, "btnSelect_Click");
                Application.DoEvents();
                Assert.Equal(new[] { MsgManager.GetMessage("M_6701") }, oDrv.Messages.ToArray());
                Assert.NotEqual(DialogResult.OK, oForm.DialogResult);

                // One stage picked.
                oDtStages.Rows[1]["IS_SELECTED"] = 1;
                Click(oForm, "btnSelect_Click");
                Assert.Equal(DialogResult.OK, oForm.DialogResult);
                oForm.Close();

                // From the host: the stage picked is shown.
                oDrv.On<frmNextStageSelection>(f =>
                {
                    // Inside the host's dialog the table is reached through its private field,
                    // since the test holds no reference to it.
                    Field<DataTable>(f, "oDtStages").Rows[1]["IS_SELECTED"] = 1;
                    Click(f, "btnSelect_Click");
                });
                Assert.Equal(1, oHost.RunJob("frmNextStageSelection", 3050, "DOC"));
                Assert.EndsWith("1 row(s) Approve", Field<Label>(oHost, "lblStatus").Text);
            }
        }

        #endregion
    }
}
