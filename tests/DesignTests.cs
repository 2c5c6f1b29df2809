/*
 * Drives the workflow design forms of frmHost the way a user would and checks what they store.
 * Private fields are read and private handlers invoked through reflection (Field, Call). A timer
 * answers message boxes (AnswerYes). Dialogs that a call opens are handled by callbacks registered
 * with FormDriver.On for each form type, and its Messages are checked afterwards. The Setup
 * helpers insert workflows, teams, configurations and documents through cWorkFlow or plain SQL.
 * The Fact methods then open one form each through the host and query the tables with Rows to
 * check the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Lassalle.Flow;
using Shared;
using Workflow;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// The design jobs of the host (designer, team organiser, configuration mapping and alert,
    /// team mail, manual workflow stages, notifications) and the rules they rest on.
    /// Object, workflow and team ids of these tests lie in 1000-1999.
    /// </summary>
    [Collection("db")]
    public class DesignTests
    {
        /// <summary>
        /// The one fixture instance that xUnit creates for the "db" collection, shared by every
        /// test here, so rows one test inserts stay visible to the others.
        /// </summary>
        private readonly DatabaseFixture oDb;

        public DesignTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        #region Setup

        /// <summary>
        /// Each test starts its own host logged in as ADMIN against the fixture database. Start
        /// returns 1 on success, and otherwise sErr becomes the failure message.
        /// </summary>
        private frmHost StartHost()
        {
            frmHost oHost = new frmHost();
            string sErr = string.Empty;
            Assert.True(oHost.Start(oDb.sConnectionString, "ADMIN", ref sErr) == 1, sErr);
            return oHost;
        }

        /// <summary>
        /// Reads an instance field by name whether it is public or not. If no field has that name,
        /// GetField returns null and the GetValue call throws NullReferenceException.
        /// </summary>
        private static object Field(object oTarget, string sName)
        {
            return oTarget.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(oTarget);
        }

        /// <summary>
        /// Invokes an instance method by name, public or not, and returns its result. An exception
        /// thrown inside the method comes back wrapped in TargetInvocationException. Arguments
        /// passed by reference are written back into aoArgs, and the Validation check in
        /// ConfigMappingValidatesTeamStageActionAndCriteria relies on that.
        /// </summary>
        private static object Call(object oTarget, string sName, params object[] aoArgs)
        {
            return oTarget.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(oTarget, aoArgs);
        }

        /// <summary>
        /// Sends the statement prefixed with "*," in the form GetData takes here, and returns only
        /// the first table of the result.
        /// </summary>
        private static DataTable Rows(Tools oTools, string sSql)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            Assert.True(oTools.GetData(oTools.Native, new string[] { "*," + sSql }, ref oDs, ref sErr) == 1, sErr);
            return oDs.Tables[0];
        }

        /// <summary>
        /// Runs oAction while message boxes are answered: Yes where a box asks, OK otherwise.
        /// Returns the texts of the boxes.
        /// </summary>
        private static List<string> AnswerYes(Action oAction)
        {
            // Texts are added in the order the boxes are found, so a caller can check for one
            // message or for none at all.
            List<string> oTexts = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so ticks only run while oAction is
            // inside a message loop. A modal message box runs such a loop, so the box can be
            // answered while the call that showed it is still waiting for it.
            using (Timer oTimer = new Timer { Interval = 50 })
            {
                oTimer.Tick += (s, e) =>
                {
                    // OpenForms is copied into a list first, because clicking or closing a box
                    // removes it from the live collection during the loop.
                    foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
                    {
                        // Only visible forms of the internal message box form type are handled.
                        // Every other form, including the form under test, is left alone.
                        if (f.GetType().FullName != "System.Windows.Forms.MessageBox+MessageBoxForm" || !f.Visible) continue;
                        // The message text is read from the form's private field. If that field is
                        // not found, the caption is recorded instead.
                        FieldInfo oText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        oTexts.Add(oText == null ? f.Text : (string)oText.GetValue(f));
                        Button oAnswer = null;
                        foreach (Control c in f.Controls)
                        {
                            Button b = c as Button;
                            if (b == null) continue;
                            // The ampersand that marks a mnemonic is removed, so "&Yes" compares
                            // equal to "Yes".
                            string sText = b.Text.Replace("&", string.Empty);
                            // Yes is taken whenever it is present. OK is taken only while no
                            // button has been chosen yet. A Yes/No box gets Yes, an OK box gets
                            // OK, and a box with neither button is closed.
                            if (sText == "Yes" || (sText == "OK" && oAnswer == null)) oAnswer = b;
                        }
                        if (oAnswer != null) oAnswer.PerformClick(); else f.Close();
                    }
                };
                // The timer starts before the action and stops right after it, so any box shown
                // after this call returns is not answered.
                oTimer.Start();
                oAction();
                oTimer.Stop();
            }
            return oTexts;
        }

        /// <summary>Adds a stage to the designer canvas as drawing one does.</summary>
        private static Node DrawStage(frmWFDesign oForm, string sName, float fX)
        {
            // The canvas control is the form's private afWorkFlow field. The node is placed at x =
            // fX, y = 100, with size 60 by 60.
            AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
            Node oNode = new Node(fX, 100f, 60f, 60f);
            oNode.Text = sName;
            afWorkFlow.Nodes.Add(oNode);
            // After adding the node to the canvas, the form's after-add handler is invoked
            // directly with it, so the form does what it does for a node a user has drawn.
            Call(oForm, "afWorkFlow_AfterAddNode", afWorkFlow, new AfterAddNodeEventArgs(oNode));
            return oNode;
        }

        /// <summary>Links two stages of the designer canvas as drawing one does.</summary>
        private static void DrawLink(frmWFDesign oForm, Node oOrg, Node oDst)
        {
            AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
            Link oLink = new Link();
            // Links.Add on the origin node connects oOrg to oDst. The form's after-add-link
            // handler is then called with the new link.
            oOrg.Links.Add(oLink, oDst);
            Call(oForm, "afWorkFlow_AfterAddLink", afWorkFlow, new AfterAddLinkEventArgs(oLink));
        }

        /// <summary>Picks sLogin in the user list and closes it with OK.</summary>
        private static void PickUser(frmUserList oForm, string sLogin)
        {
            // The items are KeyValuePair entries keyed by login name. If several match, the last
            // one stays selected. If none matches, the selection is left as it was, and Add and OK
            // are still clicked.
            ListBox lstAvailable = (ListBox)Field(oForm, "lstAvailable");
            for (int i = 0; i < lstAvailable.Items.Count; i++)
                if (((KeyValuePair<string, string>)lstAvailable.Items[i]).Key == sLogin)
                    lstAvailable.SelectedIndex = i;
            ((Button)Field(oForm, "btnAdd")).PerformClick();
            ((Button)Field(oForm, "btnOK")).PerformClick();
        }


        /// <summary>
        /// Saves and releases a workflow of the stages asStages (the first one is the start,
        /// each links to the next) through cWorkFlow, as the designer does. Returns its id.
        /// </summary>
        private static int MakeWorkflow(Tools oTools, string sName, string[] asStages, int[] aiTypes, bool bRelease = true, int iLinks = -1)
        {
            // cWorkFlow runs on a fresh canvas that no form holds. Loading the design properties
            // of id 0 gives stage and link data sets whose first tables take the new rows.
            AddFlow afWorkFlow = new AddFlow();
            cWorkFlow oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
            DataSet oDsStages = null, oDsLinks = null;
            string sErr = string.Empty;
            Assert.True(oWF.LoadDesignProp(0, ref oDsStages, ref oDsLinks, ref sErr) == 1, sErr);
            List<Node> oNodes = new List<Node>();
            // A single counter numbers stages and then links, so each node and link gets a
            // distinct id, kept both in its Url and in its row. With three stages, the stages get
            // 1, 2 and 3, the links get 4 and 5, and iId ends at 6, which Save receives as the
            // next free id.
            int iId = 1;
            for (int i = 0; i < asStages.Length; i++, iId++)
            {
                // Stages are laid out left to right, 150 apart, all at y = 100.
                Node oNode = new Node(100f + 150f * i, 100f, 60f, 60f);
                oNode.Text = asStages[i];
                oNode.Url = iId.ToString();
                afWorkFlow.Nodes.Add(oNode);
                oNodes.Add(oNode);
                DataRow oDr = oDsStages.Tables[0].NewRow();
                // WF_ID 0 marks rows that belong to a workflow not saved yet. Save assigns the
                // real id.
                oDr["WF_ID"] = 0; oDr["STAGE_ID"] = iId; oDr["STAGE_NAME"] = asStages[i];
                oDr["STAGE_TYPE"] = aiTypes[i]; oDr["IS_COND"] = 0; oDr["ROW_STATUS"] = "A";
                oDsStages.Tables[0].Rows.Add(oDr);
            }
            // With iLinks negative, each stage links to the next one. Otherwise only the first
            // iLinks links are drawn. For three stages and iLinks = 1, the loop runs once and
            // draws only the link from Start to the second stage.
            for (int i = 1; i < (iLinks < 0 ? oNodes.Count : iLinks + 1); i++, iId++)
            {
                Link oLink = new Link();
                oNodes[i - 1].Links.Add(oLink, oNodes[i]);
                oLink.Url = iId.ToString();
                DataRow oDr = oDsLinks.Tables[0].NewRow();
                // Node i-1 carries stage id i and node i carries id i+1, so the row names the same
                // two stages that the drawn link joins.
                oDr["WF_ID"] = 0; oDr["LINK_ID"] = iId; oDr["SOURCE_STAGE_ID"] = i; oDr["DESTINATION_STAGE_ID"] = i + 1;
                oDr["LINK_TYPE"] = 0; oDr["ROW_STATUS"] = "A";
                oDsLinks.Tables[0].Rows.Add(oDr);
            }
            // The diagram is written as XML to a temporary file, and Save takes that file together
            // with the stage and link rows.
            string sFile = System.IO.Path.GetTempFileName();
            using (System.IO.FileStream oFile = new System.IO.FileStream(sFile, System.IO.FileMode.Create))
            {
                System.Xml.XmlTextWriter oWriter = new System.Xml.XmlTextWriter(oFile, null);
                Lassalle.XMLFlow.Serial.FlowToXML(oWriter, afWorkFlow);
                oWriter.Flush();
            }
            int iWfId = 0;
            // Save with id 0 creates the workflow and writes its new id into iWfId.
            Assert.True(oWF.Save(0, ref iWfId, sName, 100, ref oDsStages, ref oDsLinks, sFile, iId, ref sErr) == 1, sErr);
            // Passing false for bRelease leaves the workflow saved but unreleased, with STATUS 0,
            // as ReleaseRefusesAReleasedOrLockedWorkflow needs for its locked case.
            if (bRelease)
                Assert.True(oWF.Release(1, iWfId, ref oDsStages, ref oDsLinks, ref sErr) == 1, sErr);
            return iWfId;
        }

        /// <summary>
        /// A team iTeamId of a released workflow of three stages (Start, Review, and a stage of
        /// type iLastType), with ADMIN on every stage. Returns the workflow id.
        /// </summary>
        private static int MakeTeam(Tools oTools, int iTeamId, int iLastType = 0)
        {
            // The team's stage ids, 1 to 3, and its link ids match the numbering MakeWorkflow
            // gives the released workflow.
            string[] asStages = new[] { "Start", "Review", "Issue" };
            int[] aiTypes = new[] { 1, 0, iLastType };
            // The clock ticks make the name differ from any earlier workflow, because saving
            // refuses a name that is already taken.
            int iWfId = MakeWorkflow(oTools, "DSG WF " + iTeamId + " " + DateTime.Now.Ticks, asStages, aiTypes);
            List<string> oSql = new List<string>();
            // The team is inserted directly rather than through the organiser, with all its flags
            // set to 0.
            oSql.Add("INSERT INTO WF_TEAM_MST (WF_TEAM_ID, WF_ID, WF_TEAM_NAME, STATUS, BYPASS_FIRST_STAGE_ON_START, ALL_STAGE_RES_MANDATORY, SHOW_ONLY_ASSIGNED_ORIGINS) VALUES ("
                + iTeamId + ", " + iWfId + ", N'DSG TEAM " + iTeamId + "', 0, 0, 0, 0)");
            for (int i = 0; i < asStages.Length; i++)
            {
                oSql.Add("INSERT INTO WF_TEAM_STAGE_DET (WF_TEAM_ID, STAGE_ID, STAGE_NAME, STAGE_TYPE, IS_COND, APPROVAL_OF_STAGE, SEQUENCE) VALUES ("
                    + iTeamId + ", " + (i + 1) + ", N'" + asStages[i] + "', " + aiTypes[i] + ", 0, 0, " + (i + 1) + ")");
                // ADMIN is the single resource of every stage, at sequence 1, with SEND_MAIL set.
                // MailConfigShowsTheStagesAndUsersOfTheTeam counts these three rows.
                oSql.Add("INSERT INTO WF_TEAM_RES_DET (WF_TEAM_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, SEND_MAIL) VALUES (" + iTeamId + ", " + (i + 1) + ", N'ADMIN', 1, 1)");
                // Link ids continue after the stage count. For three stages this gives link 4 from
                // stage 1 to 2 and link 5 from stage 2 to 3.
                if (i > 0)
                    oSql.Add("INSERT INTO WF_TEAM_LINK_DET (WF_TEAM_ID, LINK_ID, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, LINK_TYPE) VALUES ("
                        + iTeamId + ", " + (asStages.Length + i) + ", " + i + ", " + (i + 1) + ", 0)");
            }
            // All the team rows go through one Exec call, and any error fails the test.
            DatabaseFixture.Exec(oTools, oSql.ToArray());
            return iWfId;
        }

        /// <summary>A stored procedure of the configuration with a project (fixed) and a remark (variable).</summary>
        private static void MakeConfigSp(Tools oTools, int iSpId)
        {
            // The parameter detail ids are the procedure id with a digit appended. For 1301,
            // PROJECT gets 13011 and REMARK gets 13012. ConfigAlertSendsThePickedTeamIds edits
            // 14112, the REMARK of procedure 1411.
            DatabaseFixture.Exec(oTools,
                "INSERT INTO WF_CONFIG_SP_DET (SP_ID, SP_NAME) VALUES (" + iSpId + ", N'DSG_SP_" + iSpId + "')",
                "INSERT INTO WF_CONFIG_SP_PARAM_DET (SP_PARAM_DET_ID, SP_ID, PARAM_ID, PARAM_NAME, FIELD_NAME, DATA_TYPE, SELECTION_TYPE) VALUES (" + iSpId + "1, " + iSpId + ", 0, N'PROJECT', N'PROJECT', N'VARCHAR', N'0')",
                "INSERT INTO WF_CONFIG_SP_PARAM_DET (SP_PARAM_DET_ID, SP_ID, PARAM_ID, PARAM_NAME, FIELD_NAME, DATA_TYPE, SELECTION_TYPE) VALUES (" + iSpId + "2, " + iSpId + ", 0, N'REMARK', N'REMARK', N'VARCHAR', N'0')");
        }

        /// <summary>
        /// A configuration of stage 2 of team iTeamId, pending (activation iId) for the object
        /// iId (DOC) whose run is on that team.
        /// </summary>
        private static void MakePendingConfig(Tools oTools, int iId, int iTeamId, int iCanForward)
        {
            // A single id is used for the procedure, the map, the activation, the run and the
            // object, so one number finds every row. PROJECT gets the fixed value P1 (PARAM_TYPE
            // 1), REMARK stays empty as the variable (PARAM_TYPE 0), and the activation starts at
            // STATUS 0 on a run of the DOC object.
            MakeConfigSp(oTools, iId);
            DatabaseFixture.Exec(oTools,
                "INSERT INTO WF_CONFIG_MAP_MSTR (CONFIG_MAP_ID, WF_TEAM_ID, WF_STAGE_ID, ITERATION, SP_ID, CAN_FORWARD, PERFORM_ACTION, PERFORM_TIME, ID) VALUES (" + iId + ", " + iTeamId + ", 2, 0, " + iId + ", " + iCanForward + ", 0, 0, " + iId + ")",
                "INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID, SP_PARAM_DET_ID, PARAM_ID, PARAM_VAL, PARAM_VAL_DISP, PARAM_TYPE, ID) VALUES (" + iId + ", " + iId + "1, 0, N'P1', N'P1', 1, " + iId + "1)",
                "INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID, SP_PARAM_DET_ID, PARAM_ID, PARAM_VAL, PARAM_VAL_DISP, PARAM_TYPE, ID) VALUES (" + iId + ", " + iId + "2, 0, N'', N'', 0, " + iId + "2)",
                "INSERT INTO WF_CONFIG_ACTIVE_DETAILS (CONFIG_ACTIVATE_ID, CONFIG_MAP_ID, STATUS, RUN_ID, ACTIVATE_DATE_TIME) VALUES (" + iId + ", " + iId + ", 0, " + iId + ", getdate())",
                "INSERT INTO WF_RUN (RUN_ID, OBJECT_ID, OBJECT_TYPE, WF_TEAM_ID, STATUS, GUIDED_UNGUIDED) VALUES (" + iId + ", " + iId + ", N'DOC', " + iTeamId + ", 0, 0)");
        }

        /// <summary>The document number as a field of the mail texts (once per database).</summary>
        private static void MakeMappingField(Tools oTools, int iId)
        {
            // The insert only happens while no field has that display name. The first caller's id
            // is kept, and later calls from other tests add nothing.
            DatabaseFixture.Exec(oTools, "INSERT INTO MAPPING_MASTER (FIELD_ID, FIELD_NAME, FIELD_NAME_DISPLAY, OBJECT_TYPE, TABLE_NAME) SELECT " + iId + ", N'DOC_NO', N'Document Number', 0, N'DOC_INFO' WHERE NOT EXISTS (SELECT 1 FROM MAPPING_MASTER WHERE FIELD_NAME_DISPLAY = N'Document Number')");
        }

        /// <summary>A document of project iId with genealogy iId.</summary>
        private static void MakeDocument(Tools oTools, int iId)
        {
            // The project row comes first. The document then refers to it through ORDER_ID and
            // uses iId as its GENO_KEY. Its number DSG-iId appears in the subjects the
            // notification tests expect.
            DatabaseFixture.Exec(oTools,
                "INSERT INTO ORDER_MASTER (ORDER_ID, ORDER_NO, ORDER_DESCRIPTION) VALUES (" + iId + ", N'PRJ-" + iId + "', N'Design project " + iId + "')");
            MakeMappingField(oTools, iId);
            DatabaseFixture.Exec(oTools, "INSERT INTO DOC_INFO (IDOC_ID, DOC_NO, SHEET_NO, DOC_DESCRIPTION, ORDER_ID, GENO_KEY, VERSION_NO) VALUES ("
                + iId + ", N'DSG-" + iId + "', N'1', N'Design document " + iId + "', " + iId + ", " + iId + ", 1)");
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Walks the whole designer path: a new design, two drawn stages and two links, then save,
        /// release, reload of the stored diagram, and a team built in the organiser.
        /// </summary>
        [Fact]
        public void DesignerDrawsSavesAndReleasesAWorkflow()
        {
            using (frmHost oHost = StartHost())
            using (frmWFDesign oForm = oHost.CreateWFDesign())
            {
                // The New command is run with the form shown. It must open without any message
                // box.
                List<string> oTexts = AnswerYes(() =>
                {
                    oForm.Show();
                    Call(oForm, "btnNew_ButtonClick", oForm, EventArgs.Empty);
                });
                Assert.Empty(oTexts);
                AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                // After New, the canvas already holds a node, and the stored rows show it becomes
                // the stage named Start with STAGE_TYPE 1.
                Node oStart = afWorkFlow.Nodes[0];
                Node oReview = null, oApprove = null;
                oTexts = AnswerYes(() =>
                {
                    oReview = DrawStage(oForm, "Review", 250f);
                    oApprove = DrawStage(oForm, "Approve", 400f);
                    DrawLink(oForm, oStart, oReview);
                    DrawLink(oForm, oReview, oApprove);
                });
                Assert.Empty(oTexts);
                string sName = "DSG 1001 " + DateTime.Now.Ticks;
                ((TextBox)Field(oForm, "txtWFname")).Text = sName;

                oTexts = AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                Assert.Empty(oTexts);
                // After saving, the canvas Tag holds the new workflow id as text.
                int iWfId = Convert.ToInt32(afWorkFlow.Tag.ToString());
                Assert.True(iWfId > 1, "workflow 1 is kept back: Search WF leaves it out");
                DataTable oDtStages = Rows(oHost.oTools, "SELECT STAGE_ID, STAGE_NAME, STAGE_TYPE FROM WF_STAGE_DET WHERE WF_ID = " + iWfId + " ORDER BY STAGE_ID");
                // Stage ids follow the order the nodes were added: Start, then Review, then
                // Approve.
                Assert.Equal(new[] { "Start", "Review", "Approve" }, new[] { oDtStages.Rows[0]["STAGE_NAME"], oDtStages.Rows[1]["STAGE_NAME"], oDtStages.Rows[2]["STAGE_NAME"] });
                Assert.Equal(1, Convert.ToInt32(oDtStages.Rows[0]["STAGE_TYPE"]));
                Assert.Equal(2, Rows(oHost.oTools, "SELECT LINK_ID FROM WF_LINK_DET WHERE WF_ID = " + iWfId).Rows.Count);

                oTexts = AnswerYes(() => Call(oForm, "btnRelease_Click", oForm, EventArgs.Empty));
                // The texts of the release boxes are not checked. Only the stored STATUS of 1 is.
                Assert.Equal(1, Convert.ToInt32(Rows(oHost.oTools, "SELECT STATUS FROM WF_MST WHERE WF_ID = " + iWfId).Rows[0]["STATUS"]));

                // The stored diagram comes back through the XML of the design.
                using (frmWFDesign oOther = oHost.CreateWFDesign())
                {
                    AnswerYes(() => oOther.Show());
                    AddFlow afOther = (AddFlow)Field(oOther, "afWorkFlow");
                    // LoadWorkflow takes the workflow to load from the canvas Tag, so the Tag is
                    // set before the call. A fresh temporary file path is passed for the diagram
                    // XML it reads back.
                    afOther.Tag = iWfId.ToString();
                    cWorkFlow oWF = (cWorkFlow)Field(oOther, "oWF");
                    int iNextObjId = 0;
                    string sErr = string.Empty;
                    Assert.True(oWF.LoadWorkflow(System.IO.Path.GetTempFileName(), ref iNextObjId, ref sErr) == 1, sErr);
                    Assert.Equal(3, afOther.Nodes.Count);
                    // Items holds both nodes and links, so the difference is the number of links.
                    Assert.Equal(2, afOther.Items.Count - afOther.Nodes.Count);
                    // 6 is one past the five ids given to three stages and two links.
                    Assert.Equal(6, iNextObjId);
                }
                // The team organiser of the released workflow saves a team with ADMIN on each stage.
                string sTeam = "DSG TEAM 1001 " + DateTime.Now.Ticks;
                List<string> oMessages = new List<string>();
                // The organiser handler fills in the team name and clicks Users once for each
                // stage. Each click opens the user list, where the frmUserList handler adds ADMIN
                // and confirms. Save is clicked last.
                using (FormDriver oDrv = new FormDriver().On<frmUserList>(u => PickUser(u, "ADMIN")).On<frmWFOrganiser>(f =>
                    {
                        ((TextBox)Field(f, "txtTeamName")).Text = sTeam;
                        ListBox lstStages = (ListBox)Field(f, "lstStages");
                        for (int i = 0; i < lstStages.Items.Count; i++)
                        {
                            lstStages.SelectedIndex = i;
                            ((Button)Field(f, "btnUsers")).PerformClick();
                        }
                        ((Button)Field(f, "btnSave")).PerformClick();
                    }))
                {
                    // Creating a team from the designer opens the organiser for the workflow now
                    // on the canvas.
                    Call(oForm, "tsbCreateTeam_Click", oForm, EventArgs.Empty);
                    // The messages are copied while the driver is still open, before disposal at
                    // the end of the using block.
                    oMessages.AddRange(oDrv.Messages);
                }
                Assert.Contains("The team " + sTeam + " is saved.", oMessages);
                // The team is found by its unique name, and its WF_ID must be the workflow
                // released above.
                DataTable oDtTeam = Rows(oHost.oTools, "SELECT WF_TEAM_ID, WF_ID FROM WF_TEAM_MST WHERE WF_TEAM_NAME = N'" + sTeam + "'");
                Assert.Equal(iWfId, Convert.ToInt32(oDtTeam.Rows[0]["WF_ID"]));
                int iTeamId = Convert.ToInt32(oDtTeam.Rows[0]["WF_TEAM_ID"]);
                Assert.Equal(3, Rows(oHost.oTools, "SELECT STAGE_ID FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = " + iTeamId).Rows.Count);
                Assert.Equal(2, Rows(oHost.oTools, "SELECT LINK_ID FROM WF_TEAM_LINK_DET WHERE WF_TEAM_ID = " + iTeamId).Rows.Count);
                Assert.Equal(3, Rows(oHost.oTools, "SELECT STAGE_ID FROM WF_TEAM_RES_DET WHERE LOGIN_NAME = N'ADMIN' AND WF_TEAM_ID = " + iTeamId).Rows.Count);
                AnswerYes(() => oForm.Close());
            }
        }


        /// <summary>
        /// Properties set on a stage drawn in the designer must reach WF_STAGE_DET on the next
        /// save.
        /// </summary>
        [Fact]
        public void StagePropertiesOfADrawnStageAreKept()
        {
            using (frmHost oHost = StartHost())
            using (frmWFDesign oForm = oHost.CreateWFDesign())
            {
                AnswerYes(() => { oForm.Show(); Call(oForm, "btnNew_ButtonClick", oForm, EventArgs.Empty); });
                AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                AnswerYes(() => DrawLink(oForm, afWorkFlow.Nodes[0], DrawStage(oForm, "Review", 250f)));
                ((TextBox)Field(oForm, "txtWFname")).Text = "DSG 1002 " + DateTime.Now.Ticks;
                AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                // The workflow is opened for editing after the first save, before the properties
                // command is used.
                AnswerYes(() => Call(oForm, "btnEdit_Click", oForm, EventArgs.Empty));
                // Only Review is selected, so the properties dialog opens for that stage.
                foreach (Node oNode in afWorkFlow.Nodes)
                    oNode.Selected = oNode.Text == "Review";
                string sName = null;
                using (new FormDriver().On<frmNewStageProp>(f =>
                    {
                        // The dialog opens with the stage's current name, checked after the call.
                        sName = ((TextBox)Field(f, "txtStageName")).Text;
                        ((RadioButton)Field(f, "optExternal")).Checked = true;
                        ((RadioButton)Field(f, "optCond")).Checked = true;
                        ((NumericUpDown)Field(f, "nudLeadTime")).Value = 5;
                        ((Button)Field(f, "btnOK")).PerformClick();
                    }))
                    Call(oForm, "btnProp_Click", oForm, EventArgs.Empty);
                Assert.Equal("Review", sName);
                AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                DataRow oDr = Rows(oHost.oTools, "SELECT STAGE_TYPE, IS_COND, TIME_ALLOT FROM WF_STAGE_DET WHERE STAGE_NAME = N'Review' AND WF_ID = " + afWorkFlow.Tag).Rows[0];
                // With external and conditional chosen and a lead time of 5, the stored row reads
                // STAGE_TYPE 3, IS_COND 1 and TIME_ALLOT 5.00.
                Assert.Equal("3/1/5.00", oDr["STAGE_TYPE"] + "/" + oDr["IS_COND"] + "/" + oDr["TIME_ALLOT"]);
                AnswerYes(() => oForm.Close());
            }
        }

        [Fact]
        public void StagePropertiesStayOpenOnATakenStageName()
        {
            using (frmHost oHost = StartHost())
            using (frmWFDesign oForm = oHost.CreateWFDesign())
            {
                AnswerYes(() => { oForm.Show(); Call(oForm, "btnNew_ButtonClick", oForm, EventArgs.Empty); });
                AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                AnswerYes(() =>
                {
                    Node oReview = DrawStage(oForm, "Review", 250f);
                    DrawLink(oForm, afWorkFlow.Nodes[0], oReview);
                    DrawLink(oForm, oReview, DrawStage(oForm, "Approve", 400f));
                });
                ((TextBox)Field(oForm, "txtWFname")).Text = "DSG 1003 " + DateTime.Now.Ticks;
                AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                AnswerYes(() => Call(oForm, "btnEdit_Click", oForm, EventArgs.Empty));
                foreach (Node oNode in afWorkFlow.Nodes)
                    oNode.Selected = oNode.Text == "Review";
                bool bOpen = false;
                using (FormDriver oDrv = new FormDriver().On<frmNewStageProp>(f =>
                    {
                        ((TextBox)Field(f, "txtStageName")).Text = "Approve";
                        ((Button)Field(f, "btnOK")).PerformClick();
                        // Visible is read right after the OK click, inside the handler, so it
                        // shows whether OK closed the dialog.
                        bOpen = f.Visible;
                    }))
                {
                    Call(oForm, "btnProp_Click", oForm, EventArgs.Empty);
                    // The refusal is a message box, collected in the driver's Messages.
                    Assert.Contains(oDrv.Messages, t => t.Contains("is used in another stage"));
                }
                Assert.True(bOpen, "OK with a taken stage name closed the stage properties");
                AnswerYes(() => oForm.Close());
            }
        }

        /// <summary>
        /// Save stays off after a save until the workflow is opened with Edit. A change of zoom
        /// must not turn it back on.
        /// </summary>
        [Fact]
        public void ZoomOfAWorkflowNotOpenedForEditingLeavesSaveOff()
        {
            using (frmHost oHost = StartHost())
            using (frmWFDesign oForm = oHost.CreateWFDesign())
            {
                AnswerYes(() => { oForm.Show(); Call(oForm, "btnNew_ButtonClick", oForm, EventArgs.Empty); });
                AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                AnswerYes(() => DrawLink(oForm, afWorkFlow.Nodes[0], DrawStage(oForm, "Review", 250f)));
                ((TextBox)Field(oForm, "txtWFname")).Text = "DSG 1004 " + DateTime.Now.Ticks;
                AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                ToolStripSplitButton btnSave = (ToolStripSplitButton)Field(oForm, "btnSave");
                Assert.False(btnSave.Enabled);
                ((NumericUpDown)Field(oForm, "nudZoom")).Value = 120;
                // The zoom is set through the control's value, as a user would set it.
                Assert.False(btnSave.Enabled, "a zoom turned Save on for a workflow not opened for editing");
                AnswerYes(() => oForm.Close());
            }
        }

        /// <summary>
        /// Builds a configuration rule for stage 2 of team 1301 from a new form (id 0), then
        /// reopens the stored rule by its id and saves it again.
        /// </summary>
        [Fact]
        public void ConfigMappingSavesTheMappingOfATeamStage()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1301);
                MakeConfigSp(oHost.oTools, 1301);
                string sErr = string.Empty;
                using (frmWFConfigMapping oForm = oHost.CreateWFConfigMapping(0, ref sErr))
                {
                    List<string> oTexts = AnswerYes(() => oForm.Show());
                    Assert.Empty(oTexts);
                    // The search dialog finds the team by name, and its first row is chosen before
                    // OK.
                    using (FormDriver oDrv = new FormDriver().On<frmSearchWFT>(f =>
                    {
                        ((TextBox)Field(f, "txtTeamName")).Text = "DSG TEAM 1301";
                        ((Button)Field(f, "btnSearch")).PerformClick();
                        DataGridView dgvTeams = (DataGridView)Field(f, "dgvTeams");
                        // The selection is cleared first, so only the first row is selected.
                        dgvTeams.ClearSelection();
                        dgvTeams.Rows[0].Selected = true;
                        ((Button)Field(f, "btnOK")).PerformClick();
                    }))
                    {
                        Call(oForm, "btnSearchTeamName_Click", oForm, EventArgs.Empty);
                        Assert.Empty(oDrv.Messages);
                    }
                    Assert.Equal("DSG TEAM 1301", ((TextBox)Field(oForm, "txtTeamName")).Text);
                    ComboBox cboStageName = (ComboBox)Field(oForm, "cboStageName");
                    // Stage 2 is Review in the team MakeTeam builds, and procedure 1301 has the
                    // two parameters MakeConfigSp adds.
                    cboStageName.SelectedValue = 2;
                    ComboBox cboSP = (ComboBox)Field(oForm, "cboSP");
                    cboSP.SelectedValue = 1301;
                    DevExpress.XtraTreeList.TreeList xtlInput = (DevExpress.XtraTreeList.TreeList)Field(oForm, "xtlInputCriteria");
                    Assert.Equal(2, xtlInput.Nodes.Count);
                    // Each parameter is moved on its own: the tree selection is cleared and one
                    // node is focused before each button. PROJECT goes to fixed, REMARK to
                    // variable.
                    xtlInput.Selection.Clear();
                    xtlInput.FocusedNode = xtlInput.Nodes[0];
                    Call(oForm, "btnSelectFixed_Click", oForm, EventArgs.Empty);
                    xtlInput.Selection.Clear();
                    xtlInput.FocusedNode = xtlInput.Nodes[1];
                    Call(oForm, "btnSelectVariable_Click", oForm, EventArgs.Empty);
                    DataSet oDsFixed = (DataSet)Field(oForm, "oDsFixedVal");
                    // The fixed value is typed into the form's data set of fixed values, which the
                    // save reads.
                    oDsFixed.Tables[0].Rows[0]["PARAM_VAL_DISP"] = "P1301";
                    oTexts = AnswerYes(() => Call(oForm, "btnOK_Click", oForm, EventArgs.Empty));
                    // Saving shows exactly one box.
                    Assert.Single(oTexts);
                    DataTable oDtMap = Rows(oHost.oTools, "SELECT CONFIG_MAP_ID, WF_STAGE_ID, SP_ID FROM WF_CONFIG_MAP_MSTR WHERE WF_TEAM_ID = 1301");
                    Assert.Equal(2, Convert.ToInt32(oDtMap.Rows[0]["WF_STAGE_ID"]));
                    DataTable oDtVal = Rows(oHost.oTools, "SELECT PARAM_TYPE, PARAM_VAL_DISP FROM WF_CONFIG_MAP_PARAM_VAL WHERE CONFIG_MAP_ID = " + oDtMap.Rows[0]["CONFIG_MAP_ID"] + " ORDER BY SP_PARAM_DET_ID");
                    // Rows are ordered by parameter detail id, so PROJECT (13011) comes first with
                    // PARAM_TYPE 1 and value P1301, then REMARK (13012) with PARAM_TYPE 0 and an
                    // empty value.
                    Assert.Equal("1|P1301|0|", oDtVal.Rows[0]["PARAM_TYPE"] + "|" + oDtVal.Rows[0]["PARAM_VAL_DISP"] + "|" + oDtVal.Rows[1]["PARAM_TYPE"] + "|" + oDtVal.Rows[1]["PARAM_VAL_DISP"]);
                }

                // The saved rule opens again with its stage, procedure and values, and saves again.
                int iConfigMapId = Convert.ToInt32(Rows(oHost.oTools, "SELECT CONFIG_MAP_ID FROM WF_CONFIG_MAP_MSTR WHERE WF_TEAM_ID = 1301").Rows[0]["CONFIG_MAP_ID"]);
                // Opening with an existing CONFIG_MAP_ID loads its stage, procedure and values
                // into the form.
                using (frmWFConfigMapping oForm = oHost.CreateWFConfigMapping(iConfigMapId, ref sErr))
                {
                    Assert.Empty(AnswerYes(() => oForm.Show()));
                    Assert.Equal(2, ((ComboBox)Field(oForm, "cboStageName")).SelectedValue);
                    Assert.Equal(1301, ((ComboBox)Field(oForm, "cboSP")).SelectedValue);
                    Assert.Equal(2, ((DevExpress.XtraTreeList.TreeList)Field(oForm, "xtlInputCriteria")).Nodes.Count);
                    DataSet oDsFixed = (DataSet)Field(oForm, "oDsFixedVal");
                    Assert.Equal("P1301", oDsFixed.Tables[0].Rows[0]["PARAM_VAL_DISP"]);
                    oDsFixed.Tables[0].Rows[0]["PARAM_VAL_DISP"] = "P1302";
                    Assert.Single(AnswerYes(() => Call(oForm, "btnOK_Click", oForm, EventArgs.Empty)));
                }
                Assert.Equal("P1302", Rows(oHost.oTools, "SELECT PARAM_VAL_DISP FROM WF_CONFIG_MAP_PARAM_VAL WHERE PARAM_TYPE = 1 AND CONFIG_MAP_ID = " + iConfigMapId).Rows[0]["PARAM_VAL_DISP"]);
                // An id with no stored rule gives no form.
                Assert.Null(oHost.CreateWFConfigMapping(999999, ref sErr));
            }
        }

        /// <summary>
        /// The hours value 1.5 must still save when the current culture writes decimals with a
        /// comma.
        /// </summary>
        [Fact]
        public void ConfigMappingSavesFractionalHoursUnderACommaLocale()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1311);
                MakeConfigSp(oHost.oTools, 1311);
                string sErr = string.Empty;
                using (frmWFConfigMapping oForm = oHost.CreateWFConfigMapping(0, ref sErr))
                {
                    AnswerYes(() => oForm.Show());
                    using (new FormDriver().On<frmSearchWFT>(f =>
                    {
                        ((TextBox)Field(f, "txtTeamName")).Text = "DSG TEAM 1311";
                        ((Button)Field(f, "btnSearch")).PerformClick();
                        ((DataGridView)Field(f, "dgvTeams")).Rows[0].Selected = true;
                        ((Button)Field(f, "btnOK")).PerformClick();
                    }))
                        Call(oForm, "btnSearchTeamName_Click", oForm, EventArgs.Empty);
                    ((ComboBox)Field(oForm, "cboStageName")).SelectedValue = 2;
                    ((ComboBox)Field(oForm, "cboSP")).SelectedValue = 1311;
                    DevExpress.XtraTreeList.TreeList xtlInput = (DevExpress.XtraTreeList.TreeList)Field(oForm, "xtlInputCriteria");
                    xtlInput.FocusedNode = xtlInput.Nodes[0];
                    Call(oForm, "btnSelectFixed_Click", oForm, EventArgs.Empty);
                    xtlInput.Selection.Clear();
                    xtlInput.FocusedNode = xtlInput.Nodes[1];
                    Call(oForm, "btnSelectVariable_Click", oForm, EventArgs.Empty);
                    ((DataSet)Field(oForm, "oDsFixedVal")).Tables[0].Rows[0]["PARAM_VAL_DISP"] = "P1311";
                    ((NumericUpDown)Field(oForm, "numHrs")).Value = 1.5m;
                    // Only the thread culture is switched, and only around OK. The finally block
                    // restores it so later tests on the thread keep their culture.
                    System.Globalization.CultureInfo oCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    try
                    {
                        AnswerYes(() => Call(oForm, "btnOK_Click", oForm, EventArgs.Empty));
                    }
                    finally
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = oCulture;
                    }
                }
                // Exactly one stored rule for the team shows the save went through under the
                // German culture.
                Assert.Single(Rows(oHost.oTools, "SELECT CONFIG_MAP_ID FROM WF_CONFIG_MAP_MSTR WHERE WF_TEAM_ID = 1311").Rows);
            }
        }

        /// <summary>
        /// For a pending activation, the alert shows the stage name and on OK returns the procedure
        /// call with its fixed and variable values.
        /// </summary>
        [Fact]
        public void ConfigAlertBuildsTheRequestOfThePendingStage()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1401);
                // The last argument, 1, sets CAN_FORWARD on the map.
                MakePendingConfig(oHost.oTools, 1401, 1401, 1);
                DataSet oDsResult = null;
                string sErr = string.Empty;
                using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(1401, "DOC", ref oDsResult, ref sErr))
                {
                    Assert.True(oForm != null, sErr);
                    // The pending activation is on stage 2 of the team, which MakeTeam names
                    // Review.
                    Assert.Equal("Review", oForm.sStageName);
                    List<string> oTexts = AnswerYes(() => oForm.Show());
                    Assert.Empty(oTexts);
                    DataSet oDsParams = (DataSet)Field(oForm, "oDs");
                    // Row 1 of the parameter data set is REMARK, the variable parameter, which the
                    // user fills in here.
                    oDsParams.Tables[0].Rows[1]["PARAM_VAL_DISP"] = "checked";
                    oTexts = AnswerYes(() => Call(oForm, "btnOk_Click", oForm, EventArgs.Empty));
                    Assert.Empty(oTexts);
                }
                // The query is the procedure name after the "*," prefix, followed by the quoted
                // values in parameter order: P1 fixed, then the typed text.
                Assert.Equal("*,DSG_SP_1401'P1','checked'", oDsResult.Tables[0].Rows[0]["QUERY"]);
                Assert.Equal(1401, Convert.ToInt32(oDsResult.Tables[0].Rows[0]["CONFIG_ACTIVATE_ID"]));
            }
        }

        [Fact]
        public void ConfigAlertSendsThePickedTeamIds()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1411);
                MakePendingConfig(oHost.oTools, 1411, 1411, 1);
                // Turns REMARK of procedure 1411 into a parameter with PARAM_ID 11 and
                // SELECTION_TYPE 1, chosen by picking a team.
                DatabaseFixture.Exec(oHost.oTools, "UPDATE WF_CONFIG_SP_PARAM_DET SET PARAM_ID = 11, SELECTION_TYPE = N'1' WHERE SP_PARAM_DET_ID = 14112");
                DataSet oDsResult = null;
                string sErr = string.Empty;
                using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(1411, "DOC", ref oDsResult, ref sErr))
                {
                    Assert.True(oForm != null, sErr);
                    AnswerYes(() => oForm.Show());
                    // The team is picked twice; the second pick replaces the first.
                    using (new FormDriver().On<frmSearchWFT>(f => { ((TextBox)Field(f, "txtTeamName")).Text = "DSG TEAM 1411"; Call(f, "btnSearch_Click", f, EventArgs.Empty); Call(f, "btnOK_Click", f, EventArgs.Empty); }))
                    {
                        // SelectWorkflow takes the parameter id and the parameter detail id. Each
                        // call opens the team search, which the driver fills and confirms.
                        Call(oForm, "SelectWorkflow", 11, 14112);
                        Call(oForm, "SelectWorkflow", 11, 14112);
                    }
                    // The parameter shows the team name, while the query below carries the team id
                    // in doubled quotes.
                    Assert.Equal("DSG TEAM 1411", ((DataSet)Field(oForm, "oDs")).Tables[0].Rows[1]["PARAM_VAL_DISP"]);
                    Assert.Empty(AnswerYes(() => Call(oForm, "btnOk_Click", oForm, EventArgs.Empty)));
                }
                Assert.Equal("*,DSG_SP_1411'P1',''1411''", oDsResult.Tables[0].Rows[0]["QUERY"]);
            }
        }

        /// <summary>
        /// Snoozing moves the activation time forward by the option picked, even when the culture
        /// writes the day first.
        /// </summary>
        [Fact]
        public void ConfigAlertSnoozeUnderADayFirstCulture()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1421);
                MakePendingConfig(oHost.oTools, 1421, 1421, 1);
                DataSet oDsResult = null;
                string sErr = string.Empty;
                System.Globalization.CultureInfo oCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(1421, "DOC", ref oDsResult, ref sErr))
                {
                    Assert.True(oForm != null, sErr);
                    AnswerYes(() => oForm.Show());
                    ((ComboBox)Field(oForm, "cboSnooze")).SelectedIndex = 2;
                    // en-GB writes dates day first. The culture is switched only around the snooze
                    // and restored in finally.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                    try { Call(oForm, "btnSnooze_Click", oForm, EventArgs.Empty); }
                    finally { System.Threading.Thread.CurrentThread.CurrentCulture = oCulture; }
                }
                DataRow oDr = Rows(oHost.oTools, "SELECT ACTIVATE_DATE_TIME, getdate() AS NOW FROM WF_CONFIG_ACTIVE_DETAILS WHERE CONFIG_ACTIVATE_ID = 1421").Rows[0];
                // The new time is compared with the database clock in the same query. Rounding to
                // whole minutes absorbs the seconds between the click and the query, and option
                // index 2 must give 120 minutes.
                Assert.Equal(120, Math.Round(((DateTime)oDr["ACTIVATE_DATE_TIME"] - (DateTime)oDr["NOW"]).TotalMinutes));
            }
        }

        /// <summary>
        /// The mail configuration of a team shows its three stages and its ADMIN resources, and
        /// saves the mail for a move between two stages.
        /// </summary>
        [Fact]
        public void MailConfigShowsTheStagesAndUsersOfTheTeam()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1501);
                MakeMappingField(oHost.oTools, 1501);
                string sErr = string.Empty;
                using (frmWFMailConfig oForm = oHost.CreateWFMailConfig(1501, ref sErr))
                {
                    Assert.True(oForm != null, sErr);
                    List<string> oTexts = AnswerYes(() => oForm.Show());
                    Assert.Empty(oTexts);
                    AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                    Assert.Equal(3, afWorkFlow.Nodes.Count);
                    ComboBox cboTo = (ComboBox)Field(oForm, "cboTo");
                    Assert.Equal(3, cboTo.Items.Count);
                    DataSet oDsRes = (DataSet)Field(oForm, "oDsRes");
                    Assert.Equal(3, oDsRes.Tables[0].Select("LOGIN_NAME = 'ADMIN'").Length);

                    // The mail of the move from Start to Review is written and saved.
                    ((ComboBox)Field(oForm, "cboFrom")).SelectedValue = 1;
                    // From stage 1 to stage 2 is the Start to Review link.
                    cboTo.SelectedValue = 2;
                    ((TextBox)Field(oForm, "txtSubject")).Text = "DSG 1501 sent to review";
                    oTexts = AnswerYes(() =>
                    {
                        // Setting Text does not raise Validated, which only follows a change of
                        // focus, so the handler is called directly before Save.
                        Call(oForm, "txtSubject_Validated", oForm, EventArgs.Empty);
                        Call(oForm, "btnSave_Click", oForm, EventArgs.Empty);
                    });
                    Assert.Empty(oTexts);
                    DataTable oDtMail = Rows(oHost.oTools, "SELECT SOURCE_STAGE_ID, DESTINATION_STAGE_ID FROM WF_TEAM_MAIL_MAPPING_DTLS WHERE WF_TEAM_ID = 1501 AND SUBJECT = N'DSG 1501 sent to review'");
                    Assert.Equal("1>2", oDtMail.Rows[0]["SOURCE_STAGE_ID"] + ">" + oDtMail.Rows[0]["DESTINATION_STAGE_ID"]);
                    AnswerYes(() => oForm.Close());
                }
                // A team with no rows gives no form, and the error names the team id.
                Assert.Null(oHost.CreateWFMailConfig(1599, ref sErr));
                Assert.Contains("1599", sErr);
            }
        }

        /// <summary>
        /// The list of manual stages loads both inserted stages. Removing one deletes only that
        /// row, from the grid data and from the table.
        /// </summary>
        [Fact]
        public void UnguidedStagesListsAndRemovesManualStages()
        {
            using (frmHost oHost = StartHost())
            {
                DatabaseFixture.Exec(oHost.oTools,
                    "INSERT INTO WF_UNGUIDED_STAGE_MSTR (STAGE_ID, STAGE_NAME, APPROVAL_OF_STAGE, STAGE_TYPE) VALUES (1601, N'DSG Check 1601', 0, 0)",
                    "INSERT INTO WF_UNGUIDED_STAGE_MSTR (STAGE_ID, STAGE_NAME, APPROVAL_OF_STAGE, STAGE_TYPE) VALUES (1602, N'DSG Sign 1602', 1, 0)");
                using (frmUnguidedWfStages oForm = oHost.CreateUnguidedWfStages())
                {
                    List<string> oTexts = AnswerYes(() => oForm.Show());
                    Assert.Empty(oTexts);
                    // The form keeps the loaded stages in its private oDsUnguideWFStages data set.
                    DataSet oDs = (DataSet)Field(oForm, "oDsUnguideWFStages");
                    Assert.Single(oDs.Tables[0].Select("STAGE_ID = 1601"));
                    DevExpress.XtraGrid.GridControl grd = (DevExpress.XtraGrid.GridControl)Field(oForm, "grdUnguidedWfStage");
                    DevExpress.XtraGrid.Views.Grid.GridView oView = (DevExpress.XtraGrid.Views.Grid.GridView)grd.FocusedView;
                    int iRow = -1;
                    // The grid may be sorted, so the row handle of stage 1601 is found by scanning
                    // rows rather than assumed.
                    for (int i = 0; i < oView.RowCount; i++)
                        if (Convert.ToInt32(oView.GetDataRow(i)["STAGE_ID"]) == 1601) iRow = i;
                    // Only that row is focused and selected before Remove.
                    oView.ClearSelection();
                    oView.FocusedRowHandle = iRow;
                    oView.SelectRow(iRow);
                    oTexts = AnswerYes(() => Call(oForm, "btnRemove_Click", oForm, EventArgs.Empty));
                    Assert.Empty(oDs.Tables[0].Select("STAGE_ID = 1601"));
                    AnswerYes(() => oForm.Close());
                }
                Assert.Empty(Rows(oHost.oTools, "SELECT STAGE_ID FROM WF_UNGUIDED_STAGE_MSTR WHERE STAGE_ID = 1601").Rows);
                Assert.Single(Rows(oHost.oTools, "SELECT STAGE_ID FROM WF_UNGUIDED_STAGE_MSTR WHERE STAGE_ID = 1602").Rows);
            }
        }

        /// <summary>
        /// A new notification starts with the document's subject, and a send addressed by display
        /// name stores one MAIL_BOX row for the login.
        /// </summary>
        [Fact]
        public void NotificationsStartWithTheDocumentsMessage()
        {
            using (frmHost oHost = StartHost())
            {
                MakeDocument(oHost.oTools, 1701);
                using (FrmNotifications oForm = oHost.CreateNotifications(1701, "DOC"))
                {
                    List<string> oTexts = AnswerYes(() => oForm.Show());
                    Assert.Empty(oTexts);
                    Assert.Equal("Document 'DSG-1701' is send for your perusal.", ((Control)Field(oForm, "txtSubject")).Text);
                    AnswerYes(() => oForm.Close());
                }
                // A user whose display name the To field can be resolved from.
                DatabaseFixture.Exec(oHost.oTools, "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (1701, 'DSG_N1701', 'Notified 1701', 0)");
                using (new FormDriver().On<FrmNotifications>(f =>
                {
                    ((Control)Field(f, "txtToUser")).Text = "Notified 1701; ";
                    ((CheckBox)Field(f, "chkRemember")).Checked = true;
                    // OK is called inside the handler while RunJob has the notification form open.
                    Call(f, "btnOK_Click", f, EventArgs.Empty);
                }))
                    Assert.Equal(1, oHost.RunJob("FrmNotifications", 1701, "DOC"));
                DataTable oDt = Rows(oHost.oTools, "SELECT MAIL_TO, SUBJECT, MAIL_ORIGIN FROM MAIL_BOX WHERE OBJECT_ID = 1701");
                Assert.Single(oDt.Rows);
                // The display name typed in the To field is stored as the login name, each
                // followed by a semicolon.
                Assert.Equal("DSG_N1701;", oDt.Rows[0]["MAIL_TO"]);
                Assert.Equal("Document 'DSG-1701' is send for your perusal.", oDt.Rows[0]["SUBJECT"]);
                // After a send with Remember ticked, the mailing cache file must exist under the
                // local application data path.
                Assert.True(System.IO.File.Exists(Application.LocalUserAppDataPath + "\\Cache\\NotificationMailing.xml"));
            }
        }

        /// <summary>
        /// A To list with one name twice followed by a name that no user has must make the form
        /// ask, with message M_17463.
        /// </summary>
        [Fact]
        public void NotificationsAskBeforeLeavingOutANameAfterARepeatedOne()
        {
            using (frmHost oHost = StartHost())
            {
                MakeDocument(oHost.oTools, 1702);
                DatabaseFixture.Exec(oHost.oTools, "INSERT INTO USER_MSTR (LOGIN_ID, LOGIN_NAME, USER_NAME, USERDISABLED) VALUES (1702, 'DSG_N1702', 'Notified 1702', 0)");
                FormDriver oDrv;
                using (oDrv = new FormDriver().On<FrmNotifications>(f =>
                {
                    ((Control)Field(f, "txtToUser")).Text = "Notified 1702; Notified 1702; Nobody 1702; ";
                    // Any boxes the send shows are recorded by the driver, whose Messages are
                    // checked after the job returns.
                    Call(f, "btnOK_Click", f, EventArgs.Empty);
                }))
                    oHost.RunJob("FrmNotifications", 1702, "DOC");
                Assert.Contains(WMsg.MsgManager.GetMessage("M_17463"), oDrv.Messages);
            }
        }

        /// <summary>
        /// The job of sending to several recipients opens its form for a known document. An unknown
        /// document returns -1 with its id in the error.
        /// </summary>
        [Fact]
        public void SendNotificationMultipleAsksTheRecipientsOfTheDocument()
        {
            using (frmHost oHost = StartHost())
            {
                MakeDocument(oHost.oTools, 1801);
                bool bAsked = false;
                using (FormDriver oDrv = new FormDriver().On<FrmNotificationMultiple>(f => bAsked = true))
                {
                    Assert.Equal(1, oHost.RunJob("SendNotificationMultiple", 1801, "DOC"));
                }
                Assert.True(bAsked);
                string sErr = string.Empty;
                Assert.Equal(-1, oHost.SendNotificationMultiple(1899, ref sErr));
                Assert.Contains("1899", sErr);
            }
        }

        #endregion

        #region Rules

        /// <summary>
        /// Saving refuses, in turn, an empty name, a taken name, two stages of one name, and a
        /// stage no link reaches. Release is refused while Save is on.
        /// </summary>
        [Fact]
        public void SavingADesignChecksTheNameAndTheStageNames()
        {
            using (frmHost oHost = StartHost())
            using (frmWFDesign oForm = oHost.CreateWFDesign())
            {
                string sTaken = "DSG 1901 TAKEN " + DateTime.Now.Ticks;
                MakeWorkflow(oHost.oTools, sTaken, new[] { "Start", "End" }, new[] { 1, 0 });
                AnswerYes(() =>
                {
                    oForm.Show();
                    Call(oForm, "btnNew_ButtonClick", oForm, EventArgs.Empty);
                });
                AddFlow afWorkFlow = (AddFlow)Field(oForm, "afWorkFlow");
                TextBox txtWFname = (TextBox)Field(oForm, "txtWFname");
                Node oReview = null;
                AnswerYes(() =>
                {
                    oReview = DrawStage(oForm, "Review", 250f);
                    // A second stage named Review is added, and only the first Review is linked
                    // from the start stage.
                    DrawStage(oForm, "Review", 400f);
                    DrawLink(oForm, afWorkFlow.Nodes[0], oReview);
                });

                // No name, a name another workflow has, then two stages of one name: each is refused.
                txtWFname.Text = string.Empty;
                Assert.Contains("Enter a workflow name.", AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty)));
                txtWFname.Text = sTaken;
                Assert.Contains("Workflow Name not Unique.", AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty)));
                string sName = "DSG 1902 " + DateTime.Now.Ticks;
                txtWFname.Text = sName;
                List<string> oTexts = AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty));
                Assert.Contains(oTexts, t => t.Contains("'Review' is used in multiple stages"));
                // A refused save must store no workflow under the name.
                Assert.Empty(Rows(oHost.oTools, "SELECT WF_ID FROM WF_MST WHERE WF_NAME = N'" + sName + "'").Rows);

                // Renamed, the stage no link reaches is refused; linked, it saves; the release is
                // refused while edits are unsaved.
                afWorkFlow.Nodes[2].Text = "Approve";
                // Nodes[2] is the second Review stage drawn. Once renamed it is unique but nothing
                // links to it.
                Assert.Contains("The links do not match the workflow diagram.", AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty)));
                Assert.Empty(Rows(oHost.oTools, "SELECT WF_ID FROM WF_MST WHERE WF_NAME = N'" + sName + "'").Rows);
                AnswerYes(() => DrawLink(oForm, oReview, afWorkFlow.Nodes[2]));
                Assert.Empty(AnswerYes(() => Call(oForm, "btnSave_ButtonClick", oForm, EventArgs.Empty)));
                Assert.Single(Rows(oHost.oTools, "SELECT WF_ID FROM WF_MST WHERE WF_NAME = N'" + sName + "'").Rows);
                ((ToolStripSplitButton)Field(oForm, "btnSave")).Enabled = true;
                // Save is turned on by hand to mark edits as unsaved, and release must then ask
                // for a save first.
                Assert.Contains("Save the changes before releasing the workflow.", AnswerYes(() => Call(oForm, "btnRelease_Click", oForm, EventArgs.Empty)));
                ((ToolStripSplitButton)Field(oForm, "btnSave")).Enabled = false;
                // Save is turned off again before closing, so the close does not find unsaved
                // edits.
                AnswerYes(() => oForm.Close());
            }
        }

        /// <summary>
        /// Release through cWorkFlow returns -1 for a workflow already released, and for one that
        /// another user has locked, leaving the locked one at STATUS 0.
        /// </summary>
        [Fact]
        public void ReleaseRefusesAReleasedOrLockedWorkflow()
        {
            using (frmHost oHost = StartHost())
            {
                Tools oTools = oHost.oTools;
                int iReleased = MakeWorkflow(oTools, "DSG 1911 " + DateTime.Now.Ticks, new[] { "Start", "End" }, new[] { 1, 0 });
                int iLocked = MakeWorkflow(oTools, "DSG 1912 " + DateTime.Now.Ticks, new[] { "Start", "End" }, new[] { 1, 0 }, false);
                // LOCKED_BY and LOCKED_ON are set straight in the table to a login other than the
                // session's.
                DatabaseFixture.Exec(oTools, "UPDATE WF_MST SET LOCKED_BY = N'SOMEONE', LOCKED_ON = getdate() WHERE WF_ID = " + iLocked);
                AddFlow afWorkFlow = new AddFlow();
                cWorkFlow oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
                DataSet oDsStages = null, oDsLinks = null;
                string sErr = string.Empty;
                Assert.Equal(1, oWF.LoadDesignProp(iReleased, ref oDsStages, ref oDsLinks, ref sErr));
                // The released workflow's design is loaded first, so Release works on its stored
                // rows.
                Assert.Equal(-1, oWF.Release(1, iReleased, ref oDsStages, ref oDsLinks, ref sErr));
                Assert.Equal(WMsg.MsgManager.GetMessage("M_7407"), sErr);
                sErr = string.Empty;
                Assert.Equal(1, oWF.LoadDesignProp(iLocked, ref oDsStages, ref oDsLinks, ref sErr));
                Assert.Equal(-1, oWF.Release(1, iLocked, ref oDsStages, ref oDsLinks, ref sErr));
                Assert.NotEqual(string.Empty, sErr);
                Assert.Equal(0, Convert.ToInt32(Rows(oTools, "SELECT STATUS FROM WF_MST WHERE WF_ID = " + iLocked).Rows[0]["STATUS"]));
            }
        }

        /// <summary>
        /// Validation reports one rule at a time in a fixed order: team, stage, procedure, input
        /// criteria, fixed values, then the action against the stage type.
        /// </summary>
        [Fact]
        public void ConfigMappingValidatesTeamStageActionAndCriteria()
        {
            using (frmHost oHost = StartHost())
            {
                // The last stage of team 1921 gets type 2.
                MakeTeam(oHost.oTools, 1921, 2);
                MakeConfigSp(oHost.oTools, 1921);
                string sErr = string.Empty;
                using (frmWFConfigMapping oForm = oHost.CreateWFConfigMapping(0, ref sErr))
                {
                    AnswerYes(() => oForm.Show());
                    Func<string> Validate = () =>
                    {
                        object[] aoArgs = new object[] { string.Empty };
                        // Validation fills its string argument by reference. Call writes it back
                        // into aoArgs, where it is read when the result is not 1.
                        return (int)Call(oForm, "Validation", aoArgs) == 1 ? "ok" : (string)aoArgs[0];
                    };
                    Assert.Equal("Please select a workflow team", Validate());
                    using (new FormDriver().On<frmSearchWFT>(f =>
                    {
                        ((TextBox)Field(f, "txtTeamName")).Text = "DSG TEAM 1921";
                        ((Button)Field(f, "btnSearch")).PerformClick();
                        ((DataGridView)Field(f, "dgvTeams")).Rows[0].Selected = true;
                        ((Button)Field(f, "btnOK")).PerformClick();
                    }))
                        Call(oForm, "btnSearchTeamName_Click", oForm, EventArgs.Empty);
                    ComboBox cboStageName = (ComboBox)Field(oForm, "cboStageName");
                    // Clearing the stage that the team pick filled in brings back the stage rule.
                    cboStageName.SelectedIndex = -1;
                    Assert.Equal("Please select a stage name", Validate());
                    cboStageName.SelectedValue = 3;
                    Assert.Equal("Please select a stored procedure.", Validate());
                    ((ComboBox)Field(oForm, "cboSP")).SelectedValue = 1921;
                    // The procedure's two parameters are still unassigned here.
                    Assert.Equal("Please select all input criteria.", Validate());
                    DevExpress.XtraTreeList.TreeList xtlInput = (DevExpress.XtraTreeList.TreeList)Field(oForm, "xtlInputCriteria");
                    xtlInput.FocusedNode = xtlInput.Nodes[0];
                    Call(oForm, "btnSelectFixed_Click", oForm, EventArgs.Empty);
                    xtlInput.Selection.Clear();
                    xtlInput.FocusedNode = xtlInput.Nodes[1];
                    Call(oForm, "btnSelectVariable_Click", oForm, EventArgs.Empty);
                    Assert.Equal("Please specify values for the fixed criteria.", Validate());
                    ((DataSet)Field(oForm, "oDsFixedVal")).Tables[0].Rows[0]["PARAM_VAL_DISP"] = "P1921";
                    // With every criterion set, the default action passes on stage 3.
                    Assert.Equal("ok", Validate());
                    // Stage 3 is a transmittal stage: its completion cannot be configured.
                    ((ComboBox)Field(oForm, "cboAction")).SelectedIndex = (int)WorkFlowAction.CONCLUDE;
                    // With the action CONCLUDE, stage 3 is refused.
                    Assert.Equal("You cannot configure workflow for completion of transmittal stage. ", Validate());
                    AnswerYes(() => oForm.Close());
                }
            }
        }

        /// <summary>
        /// Skip is refused while the map's CAN_FORWARD is 0. Once it is 1, skip sets the activation
        /// STATUS to 2 and returns an empty result.
        /// </summary>
        [Fact]
        public void ConfigAlertSkipIsRefusedUnlessTheStageMayBeForwarded()
        {
            using (frmHost oHost = StartHost())
            {
                MakeTeam(oHost.oTools, 1931);
                // CAN_FORWARD is 0, the last argument.
                MakePendingConfig(oHost.oTools, 1931, 1931, 0);
                DataSet oDsResult = null;
                string sErr = string.Empty;
                using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(1931, "DOC", ref oDsResult, ref sErr))
                {
                    AnswerYes(() => oForm.Show());
                    Assert.Contains("Cannot forward without completing the configured action.", AnswerYes(() => Call(oForm, "btnAbort_Click", oForm, EventArgs.Empty)));
                    // A refused skip leaves sAbort false and the activation at STATUS 0.
                    Assert.False(oForm.sAbort);
                }
                Assert.Equal(0, Convert.ToInt32(Rows(oHost.oTools, "SELECT STATUS FROM WF_CONFIG_ACTIVE_DETAILS WHERE CONFIG_ACTIVATE_ID = 1931").Rows[0]["STATUS"]));

                DatabaseFixture.Exec(oHost.oTools, "UPDATE WF_CONFIG_MAP_MSTR SET CAN_FORWARD = 1 WHERE CONFIG_MAP_ID = 1931");
                using (frmWfConfigAlert oForm = oHost.CreateWfConfigAlert(1931, "DOC", ref oDsResult, ref sErr))
                {
                    AnswerYes(() => oForm.Show());
                    Assert.Empty(AnswerYes(() => Call(oForm, "btnAbort_Click", oForm, EventArgs.Empty)));
                    Assert.True(oForm.sAbort);
                }
                Assert.Equal(2, Convert.ToInt32(Rows(oHost.oTools, "SELECT STATUS FROM WF_CONFIG_ACTIVE_DETAILS WHERE CONFIG_ACTIVATE_ID = 1931").Rows[0]["STATUS"]));
                // A skip builds no request, so the result table has no rows.
                Assert.Empty(oDsResult.Tables[0].Rows);

                // Nothing is pending any more, and an object without a run has nothing either.
                Assert.Null(oHost.CreateWfConfigAlert(1931, "DOC", ref oDsResult, ref sErr));
                // Object 1939 has no run, and the error text says nothing is pending.
                Assert.Null(oHost.CreateWfConfigAlert(1939, "DOC", ref oDsResult, ref sErr));
                Assert.Equal("The object has no pending stage configuration.", sErr);
            }
        }

        #endregion
    }

    /// <summary>
    /// Cast enumerates a FormCollection as IEnumerable&lt;Form&gt;, so AnswerYes can copy the open
    /// forms into a List&lt;Form&gt; before changing them.
    /// </summary>
    internal static class DesignFormsExtensions
    {
        public static IEnumerable<Form> Cast(this FormCollection oForms)
        {
            foreach (Form f in oForms) yield return f;
        }
    }
}
