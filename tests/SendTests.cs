/*
 * Exercises the workflow send features end to end against the shared test database. Each test
 * seeds users, a three-stage team and a document with raw SQL, starts a run through
 * cWorkFlow.Assign, then opens the module's screens through frmHost or calls the workflow classes
 * directly. Afterwards it checks WF_RUN_ROUTING_HISTORY and related tables. Modal screens are
 * answered inside Drive by two FormDriver instances: one answers the form under test, the other
 * closes message boxes and answers any dialogs the tests register. Most tests expect the collected
 * message texts to be empty. Seeding must precede Start, and SaveDiagram must precede any screen
 * that reads the workflow diagram.
 */
using System;
using System.Collections.Generic;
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
    /// The send jobs (ShowWorkFlow, SendOption, frmWorkspacePreview, the host's document
    /// functions) and the rules a send rests on. Object and team ids 2000-2999.
    /// </summary>
    [Collection("db")]
    public class SendTests
    {
        /// <summary>
        /// Shared by every test of the "db" collection; supplies the logins used by the tests and
        /// the connection string used by StartHost.
        /// </summary>
        private readonly DatabaseFixture oDb;

        /// <summary>
        /// xUnit passes the collection's DatabaseFixture instance to each test class instance.
        /// </summary>
        public SendTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        #region Data

        /// <summary>
        /// A document iId and a team iId of three stages: 1 "Review" (ADMIN) -> 2 "Approve"
        /// (sUser2) -> 3 "Release" (ADMIN), with a reject link 2 -> 1. Users SND_A_iId and
        /// SND_B_iId are made; sUser2 is SND_B_iId.
        /// </summary>
        private static string MakeTeamAndDoc(Tools oTools, int iId)
        {
            // The second user's login id is iId + 10000 so it cannot clash with the first user's,
            // which is iId itself: for iId 2001 the users are SND_A_2001 with id 2001 and
            // SND_B_2001 with id 12001.
            string sUser2 = "SND_B_" + iId;
            // Rows go in parent-first order: users, workflow, team, stages, links, stage
            // resources, then the document. LINK_TYPE 0 marks the links 1 -> 2 and 2 -> 3, and
            // LINK_TYPE 1 marks the reject link 2 -> 1. Each stage has exactly one resource, so a
            // step sent to a stage has a single recipient.
            DatabaseFixture.Exec(oTools,
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + iId + ", 'SND_A_" + iId + "', 'Sender A " + iId + "', 0)",
                "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (" + (iId + 10000) + ", '" + sUser2 + "', 'Sender B " + iId + "', 0)",
                "INSERT INTO WF_MST (WF_ID, WF_NAME, STATUS) VALUES (" + iId + ", 'Send flow " + iId + "', 0)",
                "INSERT INTO WF_TEAM_MST (WF_TEAM_ID, WF_ID, WF_TEAM_NAME, STATUS, BYPASS_FIRST_STAGE_ON_START, ALL_STAGE_RES_MANDATORY, SHOW_ONLY_ASSIGNED_ORIGINS) VALUES (" + iId + ", " + iId + ", 'Send team " + iId + "', 0, 0, 0, 0)",
                Stage(iId, 1, "Review", 1), Stage(iId, 2, "Approve", 0), Stage(iId, 3, "Release", 0),
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iId + ", 1, 1, 2, 0)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iId + ", 2, 2, 3, 0)",
                "INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES (" + iId + ", 3, 2, 1, 1)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE, APPROVE_TYPE, SEND_MAIL, RESOURCE_TYPE, LOCK_SEQUENCE) VALUES (" + iId + ", 1, 'Review', 'ADMIN', 1, 0, 0, 0, 0)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE, APPROVE_TYPE, SEND_MAIL, RESOURCE_TYPE, LOCK_SEQUENCE) VALUES (" + iId + ", 2, 'Approve', '" + sUser2 + "', 1, 0, 0, 0, 0)",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE, APPROVE_TYPE, SEND_MAIL, RESOURCE_TYPE, LOCK_SEQUENCE) VALUES (" + iId + ", 3, 'Release', 'ADMIN', 1, 0, 0, 0, 0)",
                "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, DOC_DESCRIPTION, DOC_STATUS, INT_REV_NO, REV_NO_VALUE, USER_REV_NO_VALUE, VERSION_NO, ORDER_ID) VALUES (" + iId + ", 'SND-" + iId + "', 'Send test document', 0, 0, '0', 'A', 1, 0)");
            // Only the second user's login is returned; the first is always SND_A_ followed by
            // iId, which tests type directly.
            return sUser2;
        }

        /// <summary>A team stage; iStageType as the stage properties save it (1 start, 0 ordinary).</summary>
        private static string Stage(int iTeamId, int iStageId, string sName, int iStageType)
        {
            // SEQUENCE repeats the stage id and IS_COND is 1 only for stage 2. Stage(2001, 2,
            // "Approve", 0) yields the values (2001, 2, 'Approve', 0, 0, 2, 1, 'OK', 'Rejected',
            // 'More info', 0, 0, 0, 0). Every stage gets the same response captions.
            return "INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, APPROVAL_OF_STAGE, SEQUENCE, IS_COND, ACCEPTED, REJECTED, MOREINFO, TIME_ALLOT, CAN_OVERRIDE_PLAN_DATE, TRANSMITTAL_NEEDED, RECEIPT_STAGE) VALUES (" +
                iTeamId + ", " + iStageId + ", '" + sName + "', " + iStageType + ", 0, " + iStageId + ", " + (iStageId == 2 ? 1 : 0) + ", 'OK', 'Rejected', 'More info', 0, 0, 0, 0)";
        }

        /// <summary>
        /// Stores the diagram of workflow iId (a node per stage, its stage id in Url) where the
        /// screens read it, as the designer does.
        /// </summary>
        internal static void SaveDiagram(Tools oTools, int iId)
        {
            // Nodes are laid out left to right 150 pixels apart, starting at x = 20. Release, the
            // third node, sits at x = 20 + 300 = 320.
            Lassalle.Flow.AddFlow afFlow = new Lassalle.Flow.AddFlow();
            string[] asNames = { "Review", "Approve", "Release" };
            for (int i = 0; i < asNames.Length; i++)
            {
                Lassalle.Flow.Node oNode = new Lassalle.Flow.Node(20 + 150 * i, 20, 100, 40);
                oNode.Text = asNames[i];
                // Node i gets Url i + 1, so each Url equals its stage id; this is what the tests
                // match with n.Url == "3".
                oNode.Url = (i + 1).ToString();
                afFlow.Nodes.Add(oNode);
            }
            // The file goes under the application path's "WF FILES" folder and is named after the
            // workflow id, for example 2014.XML for iId 2014. CreateDirectory does nothing when
            // the folder already exists.
            string sDir = System.IO.Path.Combine(oTools.ApplicationPath, "WF FILES");
            System.IO.Directory.CreateDirectory(sDir);
            using (System.Xml.XmlTextWriter oWriter = new System.Xml.XmlTextWriter(System.IO.Path.Combine(sDir, iId + ".XML"), System.Text.Encoding.UTF8))
                Lassalle.XMLFlow.Serial.FlowToXML(oWriter, afFlow);
            // FILE_ID is set to the id used in the file name. NEXT_OBJ_ID is set to 4, one more
            // than the number of nodes written.
            DatabaseFixture.Exec(oTools, "UPDATE WF_MST SET FILE_ID = " + iId + ", NEXT_OBJ_ID = 4 WHERE WF_ID = " + iId);
        }

        /// <summary>Starts the team's workflow on the document; returns the run id.</summary>
        private static int Start(Tools oTools, int iId)
        {
            // Assign reports failure through sErr, which the assertion below shows as its message.
            string sErr = string.Empty;
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            // iId is passed twice because MakeTeamAndDoc gives the document and its team the same
            // id; "Please review" is the request text of the first step.
            int iRunId = oWF.Assign(iId, "DOC", iId, 0, 0, 0, 0, 1, 0, null, "Please review", 0, ref sErr, true);
            // A result of zero or less fails the test, so callers always receive a positive run
            // id.
            Assert.True(iRunId > 0, sErr);
            return iRunId;
        }

        private static DataTable Table(Tools oTools, string sSql)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            // The SQL is sent as one string prefixed by "*, " in a one-element array. GetData must
            // return 1, and only the first table of the result is handed back.
            Assert.True(oTools.GetData(oTools.Native, new string[] { "*, " + sSql }, ref oDs, ref sErr) == 1, sErr);
            return oDs.Tables[0];
        }

        private frmHost StartHost(string sLogin = "ADMIN")
        {
            // Each call builds a new host, and callers wrap it in using, so every screen sequence
            // runs on its own host.
            frmHost oHost = new frmHost();
            string sErr = string.Empty;
            // The host logs in on the fixture's connection string as sLogin, which is ADMIN unless
            // a stage user is named. Start must return 1.
            Assert.True(oHost.Start(oDb.sConnectionString, sLogin, ref sErr) == 1, sErr);
            return oHost;
        }

        /// <summary>
        /// Runs oCall with oHandler answering the forms of type T; a second driver closes the
        /// message boxes the handler's own actions open. Returns the texts of the boxes.
        /// </summary>
        private static List<string> Drive<T>(Action<T> oHandler, Action oCall, Action<FormDriver> oDialogs = null) where T : Form
        {
            // Both drivers tick on their own timers and both collect message boxes, so either may
            // reach a box first. That is why their message lists are merged below. Because oDrv
            // posts its handler to the form's queue, windows opened by the handler's clicks are
            // still seen by these timers while the handler runs.
            using (FormDriver oBoxes = new FormDriver())
            using (FormDriver oDrv = new FormDriver().On<T>(oHandler))
            {
                // oDialogs registers its handlers on oBoxes before oCall, so they are in place
                // before any window opens.
                if (oDialogs != null) oDialogs(oBoxes);
                oCall();
                // The messages are copied out before the using blocks dispose both drivers.
                List<string> oMessages = new List<string>(oBoxes.Messages);
                oMessages.AddRange(oDrv.Messages);
                return oMessages;
            }
        }

        /// <summary>The open steps of the run: SENT_TO, SENT_TO_STAGE_ID, ROUTE_SUB_TYPE.</summary>
        private static DataTable OpenSteps(Tools oTools, int iRunId)
        {
            // STATUS = 0 keeps only open steps. Ordering by ROUTING_SUB_ID means Rows[0] is the
            // open step with the lowest sub id.
            return Table(oTools, "SELECT SENT_TO, SENT_TO_STAGE_ID, ROUTE_SUB_TYPE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = " + iRunId + " AND STATUS = 0 ORDER BY ROUTING_SUB_ID");
        }

        /// <summary>A document of a started team workflow, sent on by ADMIN to stage 2.</summary>
        private int AtStage2(Tools oAdmin, int iId, out string sUser2)
        {
            // After Start, ADMIN holds the stage-1 step. Pressing Send on the send form as ADMIN
            // moves the document to stage 2, and any message box fails the setup.
            sUser2 = MakeTeamAndDoc(oAdmin, iId);
            int iRunId = Start(oAdmin, iId);
            using (frmHost oHost = StartHost())
            {
                List<string> oMessages = Drive<frmSendObject>(f => Press(f, "Please approve"), () => oHost.ShowWorkFlow(iId, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            // The first open step must now be at stage 2, which MakeTeamAndDoc gave to the second
            // user.
            Assert.Equal("2", OpenSteps(oAdmin, iRunId).Rows[0]["SENT_TO_STAGE_ID"].ToString());
            return iRunId;
        }

        /// <summary>Types the subject and presses Send, as a user of the send form does.</summary>
        private static void Press(frmSendObject f, string sSubject)
        {
            // Control is enough for the subject box because only Text is set.
            Field<Control>(f, "txtSubject").Text = sSubject;
            // PerformClick raises the button's Click as a user click would, so the send runs
            // inside the modal form while the drivers keep answering.
            Field<Button>(f, "btnSend").PerformClick();
        }

        private static T Field<T>(object oForm, string sName)
        {
            // Looks the field up on the object's runtime type, public or not. An unknown name
            // makes GetField return null and the GetValue call then throws, failing the test; a
            // field of another type fails the cast to T.
            return (T)oForm.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(oForm);
        }

        #endregion

        #region Jobs

        [Fact]
        public void ShowWorkFlowSendsTheDocumentToTheNextStage()
        {
            Tools oAdmin = oDb.Login();
            string sUser2 = MakeTeamAndDoc(oAdmin, 2001);
            int iRunId = Start(oAdmin, 2001);
            using (frmHost oHost = StartHost())
            {
                int iRet = 0;
                // RunJob's result is captured inside the lambda because Drive only returns the
                // collected messages.
                List<string> oMessages = Drive<frmSendObject>(f => Press(f, "Please approve"), () => iRet = oHost.RunJob("ShowWorkFlow", 2001, "DOC"));
                Assert.True(iRet == 1 && oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            // Unlike OpenSteps, this reads every step of the run, closed ones included. Row 0 is
            // ADMIN's stage-1 step, now closed with STATUS 1, and row 1 is the new open step.
            DataTable oDt = Table(oAdmin, "SELECT SENT_TO, SENT_TO_STAGE_ID, STATUS FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = " + iRunId + " ORDER BY ROUTING_SUB_ID");
            Assert.Equal(2, oDt.Rows.Count);
            Assert.Equal("1", oDt.Rows[0]["STATUS"].ToString());
            Assert.Equal(sUser2, oDt.Rows[1]["SENT_TO"].ToString());
            Assert.Equal("2", oDt.Rows[1]["SENT_TO_STAGE_ID"].ToString());
            Assert.Equal("0", oDt.Rows[1]["STATUS"].ToString());

            // Logged in as the stage-2 user, CurrUsrInActStage must return 1 and report that user
            // in the run's active stage.
            Tools oUser2 = oDb.Login(sUser2);
            bool bInStage = false;
            string sErr = string.Empty;
            Assert.Equal(1, new cWorkFlow(ref oUser2).CurrUsrInActStage(2001, "DOC", ref bInStage, ref sErr));
            Assert.True(bInStage, sErr);
        }

        [Fact]
        public void ADocumentReachingAConfiguredStageRaisesItsAlertAndOkRunsTheProcedure()
        {
            Tools oAdmin = oDb.Login();
            // Seeds a procedure with one REMARK parameter and maps it to team 2031 at stage 2. Run
            // 20319 is added on the same team with no routing rows. The PostgreSQL function logs
            // every remark it receives into snd_alert_log through its data-modifying WITH clause.
            // It returns an error text only when the remark is empty, and an empty string
            // otherwise.
            DatabaseFixture.Exec(oAdmin,
                "INSERT INTO WF_CONFIG_SP_DET (SP_ID, SP_NAME) VALUES (2031, 'SND_ALERT_2031')",
                "INSERT INTO WF_CONFIG_SP_PARAM_DET (SP_PARAM_DET_ID, SP_ID, PARAM_ID, PARAM_NAME, FIELD_NAME, DATA_TYPE, SELECTION_TYPE) VALUES (20311, 2031, 0, 'REMARK', 'REMARK', 'VARCHAR', '0')",
                "INSERT INTO WF_CONFIG_MAP_MSTR (CONFIG_MAP_ID, WF_TEAM_ID, WF_STAGE_ID, ITERATION, SP_ID, CAN_FORWARD, PERFORM_ACTION, PERFORM_TIME, ID) VALUES (2031, 2031, 2, 1, 2031, 0, 0, 0, 2031)",
                "INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID, SP_PARAM_DET_ID, PARAM_ID, PARAM_VAL, PARAM_VAL_DISP, PARAM_TYPE, ID) VALUES (2031, 20311, 0, '', '', 0, 20311)",
                "INSERT INTO WF_RUN (RUN_ID, OBJECT_ID, OBJECT_TYPE, WF_TEAM_ID, STATUS, GUIDED_UNGUIDED) VALUES (20319, 20319, 'DOC', 2031, 0, 0)",
                "CREATE TABLE snd_alert_log (remark text)",
                "CREATE FUNCTION snd_alert_2031(p_remark text) RETURNS TABLE(error_msg text) LANGUAGE sql AS $f$ WITH i AS (INSERT INTO snd_alert_log VALUES (p_remark)) " +
                    "SELECT CASE WHEN p_remark = '' THEN 'A remark is needed.' ELSE '' END $f$");
            string sUser2;
            // Sending document 2031 to stage 2 brings it to the stage that the alert is mapped to.
            AtStage2(oAdmin, 2031, out sUser2);
            using (frmHost oHost = StartHost())
            {
                // Ok with the remark typed; the procedure refuses an empty one and the alert stays.
                Func<string, string> Answer = sRemark =>
                {
                    // The alert form fills oDsResult, which is then passed to AnswerConfigAlert.
                    // That call's error text, if any, becomes the lambda's result.
                    DataSet oDsResult = null;
                    string sErr = string.Empty;
                    using (FormDriver oBoxes = new FormDriver())
                    using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(2031, "DOC", ref oDsResult, ref sErr))
                    {
                        Assert.True(oForm != null, sErr);
                        Assert.Equal("Approve", oForm.sStageName);
                        // The form is shown modelessly so its controls exist. The remark is
                        // written straight into the first row of the form's oDs table before Ok is
                        // pressed, and Ok must raise no message box.
                        oForm.Show();
                        Field<DataSet>(oForm, "oDs").Tables[0].Rows[0]["PARAM_VAL_DISP"] = sRemark;
                        Field<Button>(oForm, "btnOk").PerformClick();
                        Assert.Empty(oBoxes.Messages);
                    }
                    // A return of 1 maps to "done"; anything else returns sErr, so the caller can
                    // compare the refusal text directly.
                    return oHost.AnswerConfigAlert(oDsResult, ref sErr) == 1 ? "done" : sErr;
                };
                // With an empty remark the procedure's error text comes back after the host's own
                // refusal sentence. The alert remains pending, which is why the second call can
                // still create the form.
                Assert.Equal("You cannot forward this item. A remark is needed.", Answer(string.Empty));
                Assert.Equal("done", Answer("Checked"));
                // The filter skips the empty row logged by the refused attempt, leaving the single
                // row logged with Checked.
                Assert.Equal("Checked", Table(oAdmin, "SELECT remark FROM snd_alert_log WHERE remark <> ''").Rows[0][0]);
                // After the accepted answer, the active alert row for mapping 2031 reads STATUS 1.
                Assert.Equal("1", Table(oAdmin, "SELECT STATUS FROM WF_CONFIG_ACTIVE_DETAILS WHERE CONFIG_MAP_ID = 2031").Rows[0]["STATUS"].ToString());

                // Answered, nothing is pending; another document of the team never had the alert.
                DataSet oDsNone = null;
                string sNone = string.Empty;
                // A null form means CreateWfConfigAlert found nothing pending; oDsNone and sNone
                // are reused because neither result is inspected.
                Assert.Null(oHost.CreateWfConfigAlert(2031, "DOC", ref oDsNone, ref sNone));
                // Run 20319 was inserted directly, without any routing, so its object never
                // reached stage 2.
                Assert.Null(oHost.CreateWfConfigAlert(20319, "DOC", ref oDsNone, ref sNone));
            }
        }

        [Fact]
        public void SendOptionForwardsTheDocumentToAnotherUser()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2002);
            int iRunId = Start(oAdmin, 2002);
            using (frmHost oHost = StartHost())
            {
                int iRet = 0;
                List<string> oMessages = Drive<frmSendObject>(f =>
                {
                    // Naming SND_A_2002 in the To box makes the send go to that user instead of
                    // the next stage's resource.
                    Field<Control>(f, "txtToUser").Text = "SND_A_2002";
                    Press(f, "Please have a look");
                }, () => iRet = oHost.RunJob("SendOption", 2002, "DOC"));
                Assert.True(iRet == 1 && oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            DataTable oDt = OpenSteps(oAdmin, iRunId);
            // sSteps lists every open step as SENT_TO/stage/ROUTE_SUB_TYPE and is shown only if
            // the check below fails.
            string sSteps = string.Join(" | ", oDt.Rows.Cast<DataRow>().Select(r => r["SENT_TO"] + "/" + r["SENT_TO_STAGE_ID"] + "/" + r["ROUTE_SUB_TYPE"]));
            // The forward must appear as an open step to SND_A_2002 with ROUTE_SUB_TYPE 0,
            // whatever other steps remain open.
            Assert.True(oDt.Rows.Cast<DataRow>().Any(r => r["SENT_TO"].ToString() == "SND_A_2002" && r["ROUTE_SUB_TYPE"].ToString() == "0"), sSteps);
        }

        [Fact]
        public void AForwardWithADueDateGoesThroughUnderANonEnglishCulture()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2005);
            int iRunId = Start(oAdmin, 2005);
            // The thread culture is saved here and restored in finally, so later tests on this
            // thread keep it even when an assertion fails.
            System.Globalization.CultureInfo oCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // ar-SA's default calendar is Um Al Qura, so any date passed through text under
                // this culture would land on a different Gregorian day than the one picked.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ar-SA");
                using (frmHost oHost = StartHost())
                {
                    int iRet = 0;
                    List<string> oMessages = Drive<frmSendObject>(f =>
                    {
                        // The due date is set on the ribbon edit item as a DateTime value, not as
                        // text.
                        Field<DevExpress.XtraBars.BarEditItem>(f, "biDueDate").EditValue = new DateTime(2030, 3, 5, 9, 30, 0);
                        Field<Control>(f, "txtToUser").Text = "SND_A_2005";
                        Press(f, "Please have a look");
                    }, () => iRet = oHost.RunJob("SendOption", 2005, "DOC"));
                    Assert.True(iRet == 1 && oMessages.Count == 0, string.Join(" | ", oMessages));
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = oCulture;
            }
            // Reads only the open forward step to SND_A_2005, so exactly one row must match.
            DataTable oDt = Table(oAdmin, "SELECT DUE_DATE FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = " + iRunId + " AND STATUS = 0 AND SENT_TO = 'SND_A_2005' AND ROUTE_SUB_TYPE = 0");
            Assert.Equal(1, oDt.Rows.Count);
            // The stored value must equal 5 March 2030 09:30, minutes included.
            Assert.Equal(new DateTime(2030, 3, 5, 9, 30, 0), Convert.ToDateTime(oDt.Rows[0]["DUE_DATE"]));
        }

        [Fact]
        public void WorkspacePreviewShowsTheItemItsSendOpensTheSendFormItsCompleteAndCloseActOnTheStep()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2003);
            int iRunId = Start(oAdmin, 2003);
            using (frmHost oHost = StartHost())
            {
                // The preview is built before it is shown, with the item's routing already loaded;
                // its first routing row must belong to the run Start created.
                frmWorkspacePreview ofPreview = oHost.CreateWorkspacePreview(2003, "DOC");
                Assert.NotNull(ofPreview);
                Assert.Equal(2003, ofPreview.iObjId);
                Assert.Equal("DOC", ofPreview.sObjType);
                Assert.Equal(iRunId.ToString(), ofPreview.oDsWFRouting.Tables[0].Rows[0]["RUN_ID"].ToString());
                int iLoaded = 0;
                // FormDriver matches handlers on a form's exact runtime type, so a handler
                // registered for the base Form type answers nothing. This call only collects
                // message boxes while the preview shows and loads.
                List<string> oLoadMessages = Drive<Form>(f => { }, () => { ofPreview.Show(); iLoaded = ofPreview.LoadWF(); });
                Assert.True(iLoaded == 1 && oLoadMessages.Count == 0, string.Join(" | ", oLoadMessages));

                bool bOpened = false;
                int iRet = 0;
                // The handler only records that the send form opened. The driver then closes the
                // form, and PreviewShowWorkflow must still return 1.
                List<string> oMessages = Drive<frmSendObject>(f => bOpened = true,
                    () => iRet = oHost.PreviewShowWorkflow(2003, "DOC", Shared.Enumerators.Workflow.Send));
                Assert.True(bOpened && iRet == 1, string.Join(" | ", oMessages));

                // Complete refuses the step of an ordinary stage and says why; Close closes it.
                oMessages = Drive<Form>(f => { }, () => iRet = oHost.PreviewShowWorkflow(2003, "DOC", 3));
                // The refusal returns -1 with exactly one message box saying why.
                Assert.True(iRet == -1 && oMessages.Count == 1, string.Join(" | ", oMessages));
                oMessages = Drive<Form>(f => { }, () => iRet = oHost.PreviewShowWorkflow(2003, "DOC", 4));
                Assert.True(iRet == 1 && oMessages.Count == 0, string.Join(" | ", oMessages));
                // No open step of the run remains, so the closed stage-1 step was its only open
                // one.
                Assert.Empty(OpenSteps(oAdmin, iRunId).Rows);
                ofPreview.Close();

                // At a Release stage Complete completes the step, with its comment, and ends the run.
                MakeTeamAndDoc(oAdmin, 2013);
                iRunId = Start(oAdmin, 2013);
                // The stage type is changed after Start, so the step already open at stage 1 is
                // judged by the new type when Complete runs.
                DatabaseFixture.Exec(oAdmin, "UPDATE WF_TEAM_STAGE_DET SET STAGE_TYPE = 4 WHERE WF_TEAM_ID = 2013 AND STAGE_ID = 1");
                // The comment form that Complete opens is answered by the dialog driver with
                // "Done" and OK.
                oMessages = Drive<Form>(f => { }, () => iRet = oHost.PreviewShowWorkflow(2013, "DOC", 3),
                    d => d.On<frmHoldingComment>(h => { Field<TextBox>(h, "txtComment").Text = "Done"; Field<Button>(h, "btnOK").PerformClick(); }));
                Assert.True(iRet == 1 && oMessages.Count == 0, string.Join(" | ", oMessages));
                Assert.Empty(OpenSteps(oAdmin, iRunId).Rows);
                // The run row's STATUS reads 1 once the run has ended.
                Assert.Equal("1", Table(oAdmin, "SELECT STATUS FROM WF_RUN WHERE RUN_ID = " + iRunId).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void HostShowsDocumentDetailsAndRefusesWhatNeedsTheDocumentModule()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2004);
            using (frmHost oHost = StartHost())
            {
                // The host's show-object service is cast to HostShowObjects to reach oLastDetails,
                // the window the tests read after each details call.
                HostShowObjects oShow = (HostShowObjects)oHost.oTools.oIShowObj;
                Assert.Equal(1, oShow.ShowDocumentDetails(2004));
                // The details window's first control is a ListView of name and value rows; DOC_NO
                // must show SND-2004 in its second column.
                ListView lvDetails = (ListView)oShow.oLastDetails.Controls[0];
                Assert.Contains(lvDetails.Items.Cast<ListViewItem>(), i => i.Text == "DOC_NO" && i.SubItems[1].Text == "SND-2004");
                oShow.oLastDetails.Close();

                string sErr = string.Empty;
                // View returns -1 and puts HostShowObjects.NotAvailable into sErr.
                Assert.Equal(-1, oShow.View(2004, ref sErr, -1, -1));
                Assert.Equal(HostShowObjects.NotAvailable, sErr);

                // Get_DocumentDetails takes the ids as a table with an int IDOC_ID column. Its
                // result must carry COUT_BY beside the document's own columns.
                DataSet oDsIds = new DataSet();
                oDsIds.Tables.Add().Columns.Add("IDOC_ID", typeof(int));
                oDsIds.Tables[0].Rows.Add(2004);
                DataSet oDs = null;
                int iRet = 0;
                Assert.Equal(1, oShow.Get_DocumentDetails(oDsIds, ref oDs, ref iRet, ref sErr));
                Assert.True(oDs.Tables[0].Columns.Contains("COUT_BY"));
                Assert.Equal("SND-2004", oDs.Tables[0].Rows[0]["DOC_NO"].ToString());

                // ShowTaskDetails must return -1 and raise exactly one message box, which this
                // Drive collects.
                List<string> oMessages = Drive<Form>(f => { }, () => Assert.Equal(-1, oShow.ShowTaskDetails(2004, 0)));
                Assert.Single(oMessages);

                // The send form's "Document details" reaches the host's handler.
                Start(oAdmin, 2004);
                // oLastDetails is cleared so sShown can only come from the button press below.
                oShow.oLastDetails = null;
                string sShown = null;
                oMessages = Drive<frmSendObject>(f =>
                {
                    Field<DevExpress.XtraBars.BarButtonItem>(f, "bbiDocumentDtls").PerformClick();
                    // The title is read while the send form is still open; null means the button
                    // did not reach the host's handler.
                    sShown = oShow.oLastDetails == null ? null : oShow.oLastDetails.Text;
                }, () => oHost.ShowWorkFlow(2004, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
                Assert.Equal("Document 2004", sShown);
                oShow.oLastDetails.Close();
            }
        }

        #endregion

        #region Approve, reject, hold

        [Fact]
        public void TheNextStageUserApprovesAndTheDocumentMovesOnToTheLastStageWhoseApprovalEndsTheRun()
        {
            Tools oAdmin = oDb.Login();
            string sUser2;
            // AtStage2 leaves the open step with the stage-2 user, so the host is started as that
            // user.
            int iRunId = AtStage2(oAdmin, 2010, out sUser2);
            using (frmHost oHost = StartHost(sUser2))
            {
                List<string> oMessages = Drive<frmSendObject>(f => Press(f, "Approved"), () => oHost.ShowWorkFlow(2010, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            // Exactly one open step remains: stage 3, held by ADMIN, stage 3's only resource.
            DataTable oDt = OpenSteps(oAdmin, iRunId);
            Assert.Single(oDt.Rows);
            Assert.Equal("3", oDt.Rows[0]["SENT_TO_STAGE_ID"].ToString());
            Assert.Equal("ADMIN", oDt.Rows[0]["SENT_TO"].ToString());

            // Stage 3 has no following stage: its approval ends the run.
            using (frmHost oHost = StartHost())
                Assert.Empty(Drive<frmSendObject>(f => Press(f, "Released"), () => oHost.ShowWorkFlow(2010, "DOC", cWorkFlow.DefaultWorkflowTab.Send)));
            Assert.Empty(OpenSteps(oAdmin, iRunId).Rows);
            // The run row's STATUS must read 1 after that approval.
            Assert.Equal("1", Table(oAdmin, "SELECT STATUS FROM WF_RUN WHERE RUN_ID = " + iRunId).Rows[0]["STATUS"].ToString());
        }

        [Fact]
        public void TheNextStageUserRejectsAndTheDocumentGoesBack()
        {
            Tools oAdmin = oDb.Login();
            string sUser2;
            int iRunId = AtStage2(oAdmin, 2011, out sUser2);
            using (frmHost oHost = StartHost(sUser2))
            {
                List<string> oMessages = Drive<frmSendObject>(f =>
                {
                    // Choosing the Rejected response before Send routes the document along the
                    // LINK_TYPE 1 link 2 -> 1, back to stage 1 where ADMIN is the resource.
                    Field<DevExpress.XtraBars.BarButtonItem>(f, "bbiResponseRejected").PerformClick();
                    Press(f, "Rejected: wrong title");
                }, () => oHost.ShowWorkFlow(2011, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            DataTable oDt = OpenSteps(oAdmin, iRunId);
            Assert.Single(oDt.Rows);
            Assert.Equal("1", oDt.Rows[0]["SENT_TO_STAGE_ID"].ToString());
            Assert.Equal("ADMIN", oDt.Rows[0]["SENT_TO"].ToString());
        }

        [Fact]
        public void TheSenderRecallsTheDocumentToItsStage()
        {
            Tools oAdmin = oDb.Login();
            string sUser2;
            int iRunId = AtStage2(oAdmin, 2014, out sUser2);
            // The diagram file must exist before the send form opens, because its embedded
            // workflow preview loads it.
            SaveDiagram(oAdmin, 2014);
            using (frmHost oHost = StartHost())
            {
                List<string> oMessages = Drive<frmSendObject>(f =>
                {
                    // The sender has no open step: the form opens on the workflow preview, where
                    // the stage to recall to is picked, its Recall beside the preview's options.
                    Assert.Equal(Field<DevExpress.XtraBars.Ribbon.RibbonPage>(f, "rpWorkfow"), Field<DevExpress.XtraBars.Ribbon.RibbonControl>(f, "rcMain").SelectedPage);
                    Assert.True(Field<DevExpress.XtraBars.Ribbon.RibbonPageGroup>(f, "rpgWFOptions").Visible);
                    frmWorklfowPreview ofPreview = Field<frmWorklfowPreview>(f, "ofWfPreview");
                    Lassalle.Flow.AddFlow afFlow = Field<Lassalle.Flow.AddFlow>(ofPreview, "afWorkFlow");
                    // The stage-1 node is found by its Url or by its Tag, and becomes the
                    // selection that Recall acts on.
                    afFlow.SelectedItem = afFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "1" || (n.Tag != null && n.Tag.ToString() == "1"));
                    Field<DevExpress.XtraBars.BarButtonItem>(f, "bbiRecall").PerformClick();
                    // Press then sends with the recall subject, and the only open step must end up
                    // at stage 1 for ADMIN.
                    Press(f, "Recalled for a change");
                }, () => oHost.ShowWorkFlow(2014, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            DataTable oDt = OpenSteps(oAdmin, iRunId);
            Assert.Single(oDt.Rows);
            Assert.Equal("1", oDt.Rows[0]["SENT_TO_STAGE_ID"].ToString());
            Assert.Equal("ADMIN", oDt.Rows[0]["SENT_TO"].ToString());
        }

        [Fact]
        public void BypassSendsTheDocumentToAStagePickedInTheWorkflow()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2015);
            SaveDiagram(oAdmin, 2015);
            int iRunId = Start(oAdmin, 2015);
            using (frmHost oHost = StartHost())
            {
                List<string> oMessages = Drive<frmSendObject>(f =>
                {
                    // Bypass opens a frmWorklfowPreview, which the dialog driver answers by
                    // selecting the stage-3 node and pressing Select. Press then sends.
                    Field<Button>(f, "btnBypas").PerformClick();
                    Press(f, "Straight to release by <<LOGIN_NAME>>");
                }, () => oHost.ShowWorkFlow(2015, "DOC", cWorkFlow.DefaultWorkflowTab.Send),
                d => d.On<frmWorklfowPreview>(p =>
                {
                    Lassalle.Flow.AddFlow afFlow = Field<Lassalle.Flow.AddFlow>(p, "afWorkFlow");
                    afFlow.SelectedItem = afFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "3");
                    Field<Button>(p, "btnSelect").PerformClick();
                }));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
            }
            DataTable oDt = OpenSteps(oAdmin, iRunId);
            // A single open step at stage 3 shows that stage 2 was skipped.
            Assert.Single(oDt.Rows);
            Assert.Equal("3", oDt.Rows[0]["SENT_TO_STAGE_ID"].ToString());
            Assert.Equal("ADMIN", oDt.Rows[0]["SENT_TO"].ToString());
            // The subject's merge tags are filled before the step is written.
            Assert.Equal("Straight to release by ADMIN", Table(oAdmin, "SELECT REQUEST FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = " + iRunId + " AND STATUS = 0").Rows[0][0].ToString());
        }

        [Fact]
        public void HoldStopsTheSendUntilItIsReleased()
        {
            Tools oAdmin = oDb.Login();
            string sUser2;
            int iRunId = AtStage2(oAdmin, 2012, out sUser2);
            using (frmHost oHost = StartHost(sUser2))
            {
                List<string> oMessages = Drive<frmSendObject>(f =>
                {
                    // Hold shows once an option is ticked in the quick-access toolbar's Customize.
                    DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgOptions = Field<DevExpress.XtraBars.Ribbon.RibbonPageGroup>(f, "rpgOptions");
                    // The options group starts hidden, and the toolbar must offer a Customize item
                    // before rbcClose is clicked.
                    Assert.False(rpgOptions.Visible);
                    Assert.Contains(Field<DevExpress.XtraBars.Ribbon.RibbonControl>(f, "rcMain").Toolbar.ItemLinks.Cast<DevExpress.XtraBars.BarItemLink>(), l => l.Item.Caption == "Customize");
                    Field<DevExpress.XtraBars.BarCheckItem>(f, "rbcClose").PerformClick();
                    Assert.True(rpgOptions.Visible);
                    // Hold opens frmHoldingComment, which the dialog driver answers with a comment
                    // and OK. The open stage-status row must then read IS_HELD 1.
                    Field<DevExpress.XtraBars.BarButtonItem>(f, "bbiHold").PerformClick();
                    Field<DevExpress.XtraBars.BarCheckItem>(f, "rbcClose").PerformClick();
                }, () => oHost.ShowWorkFlow(2012, "DOC", cWorkFlow.DefaultWorkflowTab.Send),
                    d => d.On<frmHoldingComment>(h => { Field<TextBox>(h, "txtComment").Text = "Waiting for input"; Field<Button>(h, "btnOK").PerformClick(); }));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
                Assert.Equal("1", Table(oAdmin, "SELECT IS_HELD FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = " + iRunId + " AND STATUS = 0").Rows[0]["IS_HELD"].ToString());

                // The run's diagram shows the held stage in the on-hold colour.
                SaveDiagram(oAdmin, 2012);
                Lassalle.Flow.AddFlow afFlow = new Lassalle.Flow.AddFlow();
                DataTable oDtUsers = null, oDtColors = null;
                string sErr = string.Empty;
                Assert.True(new cWorkFlow(ref afFlow, ref oAdmin).ShowRunTime(2012, "DOC", ref oDtUsers, ref oDtColors, ref sErr) == 1, sErr);
                // HOLDED_STAGE_FILLCOLOR is an OLE colour number converted to a Color. ToArgb is
                // compared on both sides because Color equality also compares names.
                Assert.Equal(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDtColors.Rows[0]["HOLDED_STAGE_FILLCOLOR"])).ToArgb(),
                    afFlow.Nodes.Cast<Lassalle.Flow.Node>().First(n => n.Url == "2").FillColor.ToArgb());

                // While the stage is held, Send is refused with at least one message box, and the
                // open step stays at stage 2.
                oMessages = Drive<frmSendObject>(f => Press(f, "Approved"), () => oHost.ShowWorkFlow(2012, "DOC", cWorkFlow.DefaultWorkflowTab.Send));
                Assert.NotEmpty(oMessages);
                Assert.Equal("2", OpenSteps(oAdmin, iRunId).Rows[0]["SENT_TO_STAGE_ID"].ToString());

                // Pressing Hold on the held stage goes through the comment form again and clears
                // the hold, so IS_HELD returns to 0.
                oMessages = Drive<frmSendObject>(f => Field<DevExpress.XtraBars.BarButtonItem>(f, "bbiHold").PerformClick(),
                    () => oHost.ShowWorkFlow(2012, "DOC", cWorkFlow.DefaultWorkflowTab.Send),
                    d => d.On<frmHoldingComment>(h => { Field<TextBox>(h, "txtComment").Text = "Input came"; Field<Button>(h, "btnOK").PerformClick(); }));
                Assert.True(oMessages.Count == 0, string.Join(" | ", oMessages));
                Assert.Equal("0", Table(oAdmin, "SELECT IS_HELD FROM WF_RUN_STAGE_STATUS WHERE RUN_ID = " + iRunId + " AND STATUS = 0").Rows[0]["IS_HELD"].ToString());
            }
        }

        #endregion

        #region Rules

        [Fact]
        public void ShowWorkFlowRefusesBadObjectsAndObjectsWithoutWorkflow()
        {
            Tools oAdmin = oDb.Login();
            CommonSearch oCommon = new CommonSearch(ref oAdmin);
            string sErr = string.Empty;
            // Object id 0 and the unknown type XYZ each fail with a non-empty error.
            Assert.Equal(-1, oCommon.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.Send, 0, "DOC", ref sErr));
            Assert.NotEqual(string.Empty, sErr);
            sErr = string.Empty;
            Assert.Equal(-1, oCommon.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.Send, 2020, "XYZ", ref sErr));
            Assert.NotEqual(string.Empty, sErr);
            sErr = string.Empty;
            // The bare document row has no team or run, so ShowWorkFlow returns -1 with message
            // M_7148.
            DatabaseFixture.Exec(oAdmin, "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, DOC_STATUS, INT_REV_NO) VALUES (2020, 'SND-2020', 0, 0)");
            Assert.Equal(-1, oCommon.ShowWorkFlow(cWorkFlow.DefaultWorkflowTab.Send, 2020, "DOC", ref sErr));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_7148"), sErr);
        }

        [Fact]
        public void StatusQueriesFollowTheRun()
        {
            Tools oAdmin = oDb.Login();
            string sUser2 = MakeTeamAndDoc(oAdmin, 2021);
            cWorkFlow oWF = new cWorkFlow(ref oAdmin);
            bool bHasWF = false, bInStage = false;
            int iNotActive = 0;
            string sErr = string.Empty;
            // Before Start, HasWorkFlow still returns 1 but reports no workflow.
            Assert.Equal(1, oWF.HasWorkFlow(2021, "DOC", ref bHasWF, ref iNotActive, ref sErr));
            Assert.False(bHasWF);

            Start(oAdmin, 2021);
            Assert.Equal(1, oWF.HasWorkFlow(2021, "DOC", ref bHasWF, ref iNotActive, ref sErr));
            Assert.True(bHasWF);
            Assert.Equal(0, iNotActive);
            // ADMIN is stage 1's resource and so stands in the active stage; the stage-2 user does
            // not.
            Assert.Equal(1, oWF.CurrUsrInActStage(2021, "DOC", ref bInStage, ref sErr));
            Assert.True(bInStage);

            Tools oUser2 = oDb.Login(sUser2);
            Assert.Equal(1, new cWorkFlow(ref oUser2).CurrUsrInActStage(2021, "DOC", ref bInStage, ref sErr));
            Assert.False(bInStage);

            // A second start on the same object is refused while the first runs.
            Assert.True(oWF.Assign(2021, "DOC", 2021, 0, 0, 0, 0, 1, 0, null, "again", 0, ref sErr, true) < 0);
        }

        [Fact]
        public void ValidateOnSendRefusesUnguidedStepsAndWaitsForTheOtherUsersOfAnAllStage()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2022);
            // APPROVAL_OF_STAGE 1 on stage 1, together with a second resource SND_A_2022, makes
            // stage 1 need both users. The update below finds SND_A_2022's step in the run.
            DatabaseFixture.Exec(oAdmin,
                "UPDATE WF_TEAM_STAGE_DET SET APPROVAL_OF_STAGE = 1 WHERE WF_TEAM_ID = 2022 AND STAGE_ID = 1",
                "INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, LOGIN_NAME, SEQUENCE, APPROVE_TYPE, SEND_MAIL, RESOURCE_TYPE, LOCK_SEQUENCE) VALUES (2022, 1, 'Review', 'SND_A_2022', 1, 0, 0, 0, 0)");
            int iRunId = Start(oAdmin, 2022);
            DataSet oDsWS = new DataSet();
            string sErr = string.Empty;
            // ADMIN's workspace holds a single row, ADMIN's own stage-1 step, with
            // APPROVAL_OF_STAGE 1.
            Assert.Equal(1, new cWorkFlow(ref oAdmin).GetWorkSpaceObj(ref oDsWS, "DOC", 2022, ref sErr));
            Assert.Single(oDsWS.Tables[0].Rows);
            Assert.Equal("1", oDsWS.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString());
            cSendObjects oSend = new cSendObjects(ref oAdmin);

            // All users of the stage must approve: SND_A has not acted yet.
            Assert.Equal(-1, oSend.ValidateOnSend(cWorkFlow.SendOption.Send, oDsWS, "SND-2022", ref sErr));
            Assert.NotEqual(string.Empty, sErr);

            // Closing SND_A_2022's step directly in the table lets the same workspace dataset pass
            // validation on the next call.
            DatabaseFixture.Exec(oAdmin, "UPDATE WF_RUN_ROUTING_HISTORY SET STATUS = 1 WHERE RUN_ID = " + iRunId + " AND SENT_TO = 'SND_A_2022'");
            sErr = string.Empty;
            Assert.True(oSend.ValidateOnSend(cWorkFlow.SendOption.Send, oDsWS, "SND-2022", ref sErr) == 1, sErr);

            // A step routed without a workflow (unguided) is not sent on through a stage.
            oDsWS.Tables[0].Rows[0]["GUIDED_UNGUIDED"] = 0;
            Assert.Equal(-1, oSend.ValidateOnSend(cWorkFlow.SendOption.Send, oDsWS, "SND-2022", ref sErr));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_7477"), sErr);
        }

        [Fact]
        public void ValidateOnCompleteRefusesAStepThatMustBeSentOnThroughTheWorkflow()
        {
            Tools oAdmin = oDb.Login();
            MakeTeamAndDoc(oAdmin, 2023);
            Start(oAdmin, 2023);
            DataSet oDsWS = new DataSet();
            string sErr = string.Empty;
            // ADMIN's workspace row for the started run is the one validated below.
            Assert.Equal(1, new cWorkFlow(ref oAdmin).GetWorkSpaceObj(ref oDsWS, "DOC", 2023, ref sErr));
            cSendObjects oSend = new cSendObjects(ref oAdmin);
            // A guided step of an ordinary stage goes on by Send, not by Complete.
            Assert.Equal(-1, oSend.ValidateOnComplete(oDsWS, "SND-2023", "DOC", ref sErr));
            Assert.Equal(WMsg.MsgManager.GetMessage("M_16719"), sErr);
            // Change notes and requests are never completed from the workspace.
            Assert.Equal(-1, oSend.ValidateOnComplete(oDsWS, "SND-2023", "DCN", ref sErr));
            // StartsWith is used because the returned text goes on past the M_7458 message.
            Assert.StartsWith(WMsg.MsgManager.GetMessage("M_7458"), sErr);
        }

        #endregion
    }
}
