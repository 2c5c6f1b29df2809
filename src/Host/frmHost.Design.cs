/*
 * Registers the design jobs on the host's menus and builds the screens and facade calls behind
 * them. Most job lambdas ask a Create or call method for a form or a result. When they get null or
 * -1, they show the reason from their local sErr in a message box. The lambda's own return (1, -1,
 * or 0 for an unsent notification) is the job's result. The configuration alert runs in two steps:
 * CreateWfConfigAlert prepares an empty CONFIG_REQUEST table, the modal dialog fills it, and
 * AnswerConfigAlert then runs each request row and closes it. Queries go through oTools with $n
 * parameters, and each try block logs any exception and returns null or -1 with its message.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    public partial class frmHost
    {
        #region Design jobs

        /// <summary>
        /// The design screens (designer, configuration mapping and alert, team mail, manual
        /// workflow stages, notifications) and the multiple-notification call.
        /// </summary>
        private void RegisterDesignJobs()
        {
            // Opens the designer modelessly with no check on the object: the lambda's id and type
            // are ignored, and the job reports 1.
            AddJob(mnuScreens, "frmWFDesign", false, (iObjectId, sObjectType) =>
            {
                CreateWFDesign().Show();
                return 1;
            });
            AddJob(mnuScreens, "frmWFConfigMapping", true, (iObjectId, sObjectType) =>
            {
                string sErr = string.Empty;
                // Here iObjectId is the alert rule id. A value of 0 gives a new rule; any other
                // value must exist in WF_CONFIG_MAP_MSTR, or the form is null with the reason in
                // sErr.
                frmWFConfigMapping oForm = CreateWFConfigMapping(iObjectId, ref sErr);
                if (oForm == null)
                {
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return -1;
                }
                oForm.Show();
                return 1;
            });
            AddJob(mnuScreens, "frmWfConfigAlert", true, (iObjectId, sObjectType) =>
            {
                DataSet oDsResult = null;
                string sErr = string.Empty;
                // oDsResult is set by reference to the empty request table the dialog writes into.
                // When no form is built it stays null, so the null check has to come before
                // anything reads it.
                frmWfConfigAlert oForm = CreateWfConfigAlert(iObjectId, sObjectType, ref oDsResult, ref sErr);
                if (oForm == null)
                {
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return -1;
                }
                oForm.ShowDialog(this);
                oForm.Dispose();
                // Runs once the dialog closes, whichever button closed it. If the request table
                // still has no rows, AnswerConfigAlert's loop does nothing and the job returns 1.
                if (AnswerConfigAlert(oDsResult, ref sErr) != 1)
                {
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return -1;
                }
                return 1;
            });
            AddJob(mnuScreens, "frmWFMailConfig", true, (iObjectId, sObjectType) =>
            {
                string sErr = string.Empty;
                // Here iObjectId is taken as the team id.
                frmWFMailConfig oForm = CreateWFMailConfig(iObjectId, ref sErr);
                if (oForm == null)
                {
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return -1;
                }
                oForm.ShowDialog(this);
                oForm.Dispose();
                return 1;
            });
            AddJob(mnuScreens, "frmUnguidedWfStages", false, (iObjectId, sObjectType) =>
            {
                CreateUnguidedWfStages().Show();
                return 1;
            });
            AddJob(mnuScreens, "FrmNotifications", true, (iObjectId, sObjectType) =>
            {
                // The id and type go to the dialog as they are. Any type other than TSK or PRT is
                // treated as a document.
                FrmNotifications oForm = CreateNotifications(iObjectId, sObjectType);
                string sErr = string.Empty;
                // oDsResourcePoolNotifiy is read before Dispose. A dialog not closed with OK sends
                // nothing and gives 0, and that 0 is returned as the job's result as it is.
                int iRetVal = oForm.ShowDialog(this) == DialogResult.OK ? SendNotifications(oForm.oDsResourcePoolNotifiy, iObjectId, sObjectType, ref sErr) : 0;
                oForm.Dispose();
                // Only a send failure is shown. A 0 from a cancelled dialog or an empty recipient
                // list stays silent.
                if (iRetVal == -1)
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return iRetVal;
            });
            AddJob(mnuCalls, "SendNotificationMultiple", true, (iObjectId, sObjectType) =>
            {
                string sErr = string.Empty;
                // The object id is used as a document id whatever sObjectType says.
                if (SendNotificationMultiple(iObjectId, ref sErr) != 1)
                {
                    MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return -1;
                }
                return 1;
            });
        }

        #endregion

        #region Design screens

        /// <summary>The workflow designer.</summary>
        public frmWFDesign CreateWFDesign()
        {
            return new frmWFDesign(ref oTools);
        }

        /// <summary>
        /// The configuration mapping of workflow stages: a new alert rule when iConfigMapId is 0,
        /// else the saved rule iConfigMapId to edit. Null with the reason when that rule is not found.
        /// </summary>
        public frmWFConfigMapping CreateWFConfigMapping(int iConfigMapId, ref string rsErr)
        {
            if (iConfigMapId == 0)
                return new frmWFConfigMapping(ref oTools);
            DataTable oDt = null;
            // Only checks that the rule exists before the form is given its id as text. A negative
            // id is queried too and ends as not found when no row matches.
            if (oTools.QueryParams("SELECT CONFIG_MAP_ID FROM WF_CONFIG_MAP_MSTR WHERE CONFIG_MAP_ID = $1", ref oDt, ref rsErr, iConfigMapId) != 1)
                return null;
            if (oDt.Rows.Count == 0)
            {
                rsErr = "The alert rule " + iConfigMapId + " is not found.";
                return null;
            }
            frmWFConfigMapping oForm = new frmWFConfigMapping(ref oTools, iConfigMapId.ToString());
            // Set after construction and only on the saved-rule path; the new-rule form keeps the
            // field's default.
            oForm.bIsEdit = true;
            return oForm;
        }

        /// <summary>The stages of manual (unguided) workflows.</summary>
        public frmUnguidedWfStages CreateUnguidedWfStages()
        {
            return new frmUnguidedWfStages(ref oTools);
        }

        /// <summary>
        /// The notification dialog for an object; for a document it starts with the document's
        /// subject and message.
        /// </summary>
        public FrmNotifications CreateNotifications(int iObjectId, string sObjectType)
        {
            // The object kind comes from DesignNucleusObject, so "PRT" gives PART, and null or an
            // unknown type gives DOCUMENT.
            FrmNotifications oForm = new FrmNotifications(ref oTools, iObjectId, DesignNucleusObject(sObjectType));
            // Only a document sets iDocId; for TSK and PRT it keeps the form's default.
            if (sObjectType == "DOC")
                oForm.iDocId = iObjectId;
            return oForm;
        }

        /// <summary>
        /// The configuration alert of the object's pending configurable stage: the first
        /// activation of the object's running workflow that is due, with the parameters of the
        /// stage's mapping and an empty request table (roDsResult) that OK fills.
        /// Null with the reason when the object's run has no pending configuration.
        /// </summary>
        public frmWfConfigAlert CreateWfConfigAlert(int iObjectId, string sObjectType, ref DataSet roDsResult, ref string rsErr)
        {
            DataTable oDtActive = null;
            try
            {
                // Keeps only due activations (STATUS 0, ACTIVATE_DATE_TIME not later than the
                // server time) of this object's running workflow (R.STATUS 0). The inner joins
                // drop an activation whose mapping, team, workflow or stage row is missing.
                // Ordering by CONFIG_ACTIVATE_ID makes Rows[0] the lowest id: with ids 12 and 15
                // due, 12 is used.
                if (oTools.QueryParams("SELECT A.CONFIG_ACTIVATE_ID, M.CONFIG_MAP_ID, M.CAN_FORWARD, W.WF_NAME, S.STAGE_NAME FROM WF_CONFIG_ACTIVE_DETAILS A " +
                    " INNER JOIN WF_CONFIG_MAP_MSTR M ON M.CONFIG_MAP_ID = A.CONFIG_MAP_ID INNER JOIN WF_RUN R ON R.RUN_ID = A.RUN_ID AND R.STATUS = 0 " +
                    " INNER JOIN WF_TEAM_MST T ON T.WF_TEAM_ID = M.WF_TEAM_ID INNER JOIN WF_MST W ON W.WF_ID = T.WF_ID " +
                    " INNER JOIN WF_TEAM_STAGE_DET S ON S.WF_TEAM_ID = M.WF_TEAM_ID AND S.STAGE_ID = M.WF_STAGE_ID " +
                    " WHERE A.STATUS = 0 AND A.ACTIVATE_DATE_TIME <= getdate() AND R.OBJECT_ID = $1 AND R.OBJECT_TYPE = $2 ORDER BY A.CONFIG_ACTIVATE_ID",
                    ref oDtActive, ref rsErr, iObjectId, sObjectType) != 1)
                    return null;
                if (oDtActive.Rows.Count == 0)
                {
                    rsErr = "The object has no pending stage configuration.";
                    return null;
                }
                DataRow oDrActive = oDtActive.Rows[0];

                DataSet oDsParams = new DataSet();
                string[] saSql = new string[] { "SELECT P.SP_PARAM_DET_ID, P.PARAM_ID, P.PARAM_NAME, P.FIELD_NAME, P.SQL, P.DATA_TYPE, P.SELECTION_TYPE, " +
                    " V.PARAM_TYPE, V.PARAM_VAL, V.PARAM_VAL_DISP, D.SP_NAME FROM WF_CONFIG_MAP_PARAM_VAL V " +
                    " INNER JOIN WF_CONFIG_SP_PARAM_DET P ON P.SP_PARAM_DET_ID = V.SP_PARAM_DET_ID " +
                    " INNER JOIN WF_CONFIG_SP_DET D ON D.SP_ID = P.SP_ID WHERE V.CONFIG_MAP_ID = $1 ORDER BY P.SP_PARAM_DET_ID" };
                // Reads the parameters of that activation's mapping. The single query gives one
                // table holding each parameter's saved value and its procedure name.
                if (oTools.QueryParams(saSql, ref oDsParams, ref rsErr, oDrActive["CONFIG_MAP_ID"]) != 1)
                    return null;

                // These columns are what AnswerConfigAlert reads back: CONFIG_ACTIVATE_ID to
                // close, QUERY to run and CAN_FORWARD to decide whether a failure stops the loop.
                // WF_NAME and STAGE_NAME travel with each row.
                DataTable oDtResult = new DataTable("CONFIG_REQUEST");
                oDtResult.Columns.Add("CONFIG_ACTIVATE_ID", typeof(int));
                oDtResult.Columns.Add("QUERY", typeof(string));
                oDtResult.Columns.Add("CAN_FORWARD", typeof(int));
                oDtResult.Columns.Add("WF_NAME", typeof(string));
                oDtResult.Columns.Add("STAGE_NAME", typeof(string));
                roDsResult = new DataSet();
                roDsResult.Tables.Add(oDtResult);

                // The form gets the parameters and the result set by reference. The activation id,
                // forward flag, workflow name and stage name are set on it afterwards from the
                // first due row.
                frmWfConfigAlert oForm = new frmWfConfigAlert(ref oTools, ref oDsParams, iObjectId, sObjectType, ref roDsResult);
                oForm.iWfConfigActivateId = oTools.ConvertToInt(oDrActive["CONFIG_ACTIVATE_ID"].ToString());
                oForm.iCanforward = oTools.ConvertToInt(oDrActive["CAN_FORWARD"].ToString());
                oForm.sWfName = oDrActive["WF_NAME"].ToString();
                oForm.sStageName = oDrActive["STAGE_NAME"].ToString();
                return oForm;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                // Logs the full exception text under this method's name and the form's Name; the
                // other catch blocks here follow the same pattern.
                oTools.ErrorLog(ex.ToString(), ex.Message, "CreateWfConfigAlert", this.Name, "Workflow");
                return null;
            }
        }

        /// <summary>
        /// Answers the alerts of the request rows that frmWfConfigAlert's OK built: runs each row's
        /// procedure call (QUERY) and closes its activation (STATUS 1). A call that fails or gives
        /// an ERROR_MSG is refused with the reason where the stage may not be forwarded without it
        /// (CAN_FORWARD 0), and its activation stays pending. 1 when all were taken, else -1.
        /// </summary>
        public int AnswerConfigAlert(DataSet oDsResult, ref string rsErr)
        {
            try
            {
                // Rows run in table order, and each is closed before the next starts. So a refusal
                // on a later row returns -1 after the earlier rows are already set to STATUS 1.
                foreach (DataRow oDr in oDsResult.Tables[0].Rows)
                {
                    DataSet oDsOut = new DataSet();
                    string sErr = string.Empty;
                    // QUERY is run as it stands on the native connection, with no parameters. sErr
                    // is local, so a failure does not yet touch rsErr.
                    int iRetVal = oTools.GetData(oTools.Native, new string[] { oDr["QUERY"].ToString() }, ref oDsOut, ref sErr);
                    // A procedure can report failure by returning a table with an ERROR_MSG
                    // column. Only the first row of the first table is read, and an empty value
                    // counts as no error.
                    if (iRetVal == 1 && oDsOut.Tables.Count > 0 && oDsOut.Tables[0].Rows.Count > 0 && oDsOut.Tables[0].Columns.Contains("ERROR_MSG"))
                        sErr = oDsOut.Tables[0].Rows[0]["ERROR_MSG"].ToString();
                    // CAN_FORWARD is compared as text, so only exactly "0" refuses. For example, a
                    // failed call with CAN_FORWARD 0 returns -1. With CAN_FORWARD 1 the failure is
                    // passed over, the activation still gets STATUS 1 and the loop goes on.
                    if ((iRetVal != 1 || sErr.Length > 0) && oDr["CAN_FORWARD"].ToString() == "0")
                    {
                        // The reason is the stock message followed by sErr, which holds the call's
                        // error or the ERROR_MSG text.
                        rsErr = WMsg.MsgManager.GetMessage("M_5487") + sErr;
                        return -1;
                    }
                    // A negative result from the update stops the loop, with the update's error in
                    // rsErr.
                    if (oTools.ExecuteParams("UPDATE WF_CONFIG_ACTIVE_DETAILS SET STATUS = 1, LAST_EDITED_BY = $1, LAST_EDITED_ON = getdate() WHERE CONFIG_ACTIVATE_ID = $2",
                        ref rsErr, oTools.LoginName, oTools.ConvertToInt(oDr["CONFIG_ACTIVATE_ID"].ToString())) < 0)
                        return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "AnswerConfigAlert", this.Name, "Workflow");
                return -1;
            }
        }

        /// <summary>
        /// The mail configuration of team iTeamId: its stage users and groups, its mail
        /// mappings, stages and links. Null with the reason when the team is not found.
        /// </summary>
        public frmWFMailConfig CreateWFMailConfig(int iTeamId, ref string rsErr)
        {
            DataSet oDs = new DataSet();
            try
            {
                // All five queries share $1 = iTeamId and come back as Tables[0] to Tables[4] in
                // this order. Every loaded row gets ROW_STATUS 'O', as the mail rows do below.
                string[] saSql = new string[] {
                    "SELECT WF_ID FROM WF_TEAM_MST WHERE WF_TEAM_ID = $1",
                    "SELECT R.WF_TEAM_ID, R.STAGE_ID, R.LOGIN_NAME, U.USER_NAME, 'O' AS ROW_STATUS FROM WF_TEAM_RES_DET R " +
                        " LEFT OUTER JOIN USER_MSTR U ON U.LOGIN_NAME = R.LOGIN_NAME WHERE R.WF_TEAM_ID = $1 AND R.LOGIN_NAME IS NOT NULL",
                    "SELECT G.WF_TEAM_ID, G.STAGE_ID, G.GROUP_CODE, M.GROUP_DESC, 'O' AS ROW_STATUS FROM WF_TEAM_STAGE_RES_GROUP G " +
                        " LEFT OUTER JOIN USER_GROUP_MSTR M ON M.GROUP_CODE = G.GROUP_CODE WHERE G.WF_TEAM_ID = $1",
                    "SELECT S.*, 'O' AS ROW_STATUS FROM WF_TEAM_STAGE_DET S WHERE S.WF_TEAM_ID = $1 ORDER BY S.STAGE_ID",
                    "SELECT L.*, 'O' AS ROW_STATUS FROM WF_TEAM_LINK_DET L WHERE L.WF_TEAM_ID = $1" };
                if (oTools.QueryParams(saSql, ref oDs, ref rsErr, iTeamId) != 1)
                    return null;
                // Only the team row is checked, so a team with no stages, users, groups or links
                // still opens.
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    rsErr = "The team " + iTeamId + " is not found.";
                    return null;
                }
                int iWfId = oTools.ConvertToInt(oDs.Tables[0].Rows[0]["WF_ID"].ToString());

                // The screen draws the diagram the caller leaves in WorkflowMail.XML.
                Lassalle.Flow.AddFlow afWorkFlow = new Lassalle.Flow.AddFlow();
                // cWorkFlow fills the diagram control, passed by reference, for workflow iWfId.
                // This must succeed before the file is written.
                cWorkFlow oWF = new cWorkFlow(ref afWorkFlow, ref oTools);
                if (oWF.Show(iWfId, ref rsErr) != 1)
                    return null;
                // The temp folder under the application path is created on first use.
                if (!System.IO.Directory.Exists(oTools.ApplicationPath + "\\WRENCH TEMP"))
                    System.IO.Directory.CreateDirectory(oTools.ApplicationPath + "\\WRENCH TEMP");
                // FileMode.Create replaces any earlier WorkflowMail.XML, so each opening
                // overwrites the last diagram with the current team's workflow.
                using (System.IO.FileStream oFile = new System.IO.FileStream(oTools.ApplicationPath + "\\WRENCH TEMP\\WorkflowMail.XML", System.IO.FileMode.Create))
                {
                    System.Xml.XmlTextWriter oWriter = new System.Xml.XmlTextWriter(oFile, null);
                    Lassalle.XMLFlow.Serial.FlowToXML(oWriter, afWorkFlow);
                    // Flush pushes the writer's buffered XML into the stream before the using
                    // block closes it.
                    oWriter.Flush();
                }

                DataSet oDsMail = new DataSet();
                Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
                // Any result other than Success stops here with the reason in rsErr.
                if (oUtilities.GetMailMappingDetails(ref oDsMail, iTeamId, -1, 0, ref rsErr, -999, -999, -999) != NucleusEnumerators.ReturnCode_Nucleus.Success)
                    return null;
                DataTable oDtMail = oDsMail.Tables[0];
                // A DataTable can belong to only one DataSet, so the table leaves the set that
                // read it before it is added to a new one.
                oDsMail.Tables.Remove(oDtMail);
                oDtMail.Columns.Add("LAST_EDITED_BY", typeof(string));
                oDtMail.Columns.Add("LAST_EDITED_ON", typeof(DateTime));
                oDtMail.Columns.Add("ROW_STATUS", typeof(string));
                foreach (DataRow oDr in oDtMail.Rows)
                    oDr["ROW_STATUS"] = "O";
                // Setting ROW_STATUS marks each row as modified. AcceptChanges turns the rows back
                // to unchanged, so the screen starts from the loaded state with every row marked
                // 'O'.
                oDtMail.AcceptChanges();
                oDsMail = new DataSet();
                oDsMail.Tables.Add(oDtMail);

                // These tables already belong to oDs, so each is copied (schema and rows) into a
                // set of its own. Edits made on the screen do not reach oDs.
                DataSet oDsRes = DesignTableSet(oDs.Tables[1]);
                DataSet oDsGroup = DesignTableSet(oDs.Tables[2]);
                DataSet oDsStage = DesignTableSet(oDs.Tables[3]);
                DataSet oDsLink = DesignTableSet(oDs.Tables[4]);
                return new frmWFMailConfig(iWfId, iTeamId, true, ref oTools, ref oDsRes, ref oDsGroup, ref oDsMail, ref oDsStage, ref oDsLink);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "CreateWFMailConfig", this.Name, "Workflow");
                return null;
            }
        }

        #endregion

        #region Design calls

        /// <summary>
        /// cWorkFlow.SendNotificationMultiple for the document iDocId, with its project and
        /// genealogy read from DOC_INFO. 1 done, -1 with the reason when the document is unknown.
        /// </summary>
        public int SendNotificationMultiple(int iDocId, ref string rsErr)
        {
            DataSet oDs = new DataSet();
            try
            {
                string[] saSql = new string[] { "SELECT ORDER_ID, GENO_KEY FROM DOC_INFO WHERE IDOC_ID = $1" };
                // A failed read returns -1 with QueryParams's error already in rsErr.
                if (oTools.QueryParams(saSql, ref oDs, ref rsErr, iDocId) != 1)
                    return -1;
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    rsErr = "The document " + iDocId + " is not found.";
                    return -1;
                }
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                // Values are passed as text and the object kind is always CLIENT_DOCUMENT. The
                // call's own result is not read, so 1 comes back whenever it ends without
                // throwing.
                oWF.SendNotificationMultiple(oDs.Tables[0].Rows[0]["ORDER_ID"].ToString(), oDs.Tables[0].Rows[0]["GENO_KEY"].ToString(),
                    iDocId.ToString(), NucleusEnumerators.Nucleus_Objects.CLIENT_DOCUMENT);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "SendNotificationMultiple", this.Name, "Workflow");
                return -1;
            }
        }

        /// <summary>
        /// Sends what FrmNotifications built (recipients not marked 'D', with the first row's
        /// SUBJECT and MESSGE) as SendNotificationMultiple does: one notification mail in MAIL_BOX.
        /// 1 sent, 0 nothing to send, -1 with the reason.
        /// </summary>
        public int SendNotifications(DataSet oDsNotify, int iObjectId, string sObjectType, ref string rsErr)
        {
            try
            {
                // Returns 0, not -1, for a missing set, no tables or no SUBJECT column, since
                // nothing was built to send.
                if (oDsNotify == null || oDsNotify.Tables.Count == 0 || !oDsNotify.Tables[0].Columns.Contains("SUBJECT"))
                    return 0;
                // Rows marked 'D' are left out; if every row is marked 'D', the method returns 0.
                DataRow[] oDrs = oDsNotify.Tables[0].Select("ROW_STATUS <> 'D'");
                if (oDrs.Length == 0)
                    return 0;
                string sLogins = string.Empty;
                // Logins are joined with a trailing semicolon: rows a and b give "a;b;".
                // ValidateLoginAndMailId turns that string into the recipient set.
                foreach (DataRow oDr in oDrs)
                    sLogins += oDr["LOGIN_NAME"] + ";";
                DataSet oDsRecipient = new DataSet();
                Utilities.MailTools oMailTool = new Utilities.MailTools(ref oTools);
                if (oMailTool.ValidateLoginAndMailId(ref oDsRecipient, sLogins, "", "", true, true, ref rsErr) != 1)
                    return -1;
                // Subject and message come only from the first kept row. The object kind is
                // DesignNucleusObject(sObjectType) cast to int, and iObjectId goes with the mail.
                if (oMailTool.SendMail(oTools.LoginName, oDsRecipient, oDrs[0]["SUBJECT"].ToString(), oDrs[0]["MESSGE"].ToString(), new DataSet(),
                    (int)DesignNucleusObject(sObjectType), NucleusEnumerators.Nucleus_Objects.PART.ToString(), iObjectId, Shared.Enumerators.Mail.ExternalMailList.External_Notification, ref rsErr) != 1)
                    return -1;
                // After sending, the mail's MAIL_BOX row is found by the id the mail tool holds
                // and its MAIL_ORIGIN is set to 1. A failed update returns -1 even though the mail
                // has already gone.
                if (oTools.ExecuteParams("UPDATE MAIL_BOX SET MAIL_ORIGIN = 1 WHERE MAIL_ID = $1", ref rsErr, oMailTool.iMail_ID) < 0)
                    return -1;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "SendNotifications", this.Name, "Workflow");
                return -1;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Maps the type code to an object kind: TSK gives TASK, PRT gives PART, and DOC, null or
        /// any other text gives DOCUMENT.
        /// </summary>
        private static NucleusEnumerators.Nucleus_Objects DesignNucleusObject(string sObjectType)
        {
            switch (sObjectType)
            {
                case "TSK": return NucleusEnumerators.Nucleus_Objects.TASK;
                case "PRT": return NucleusEnumerators.Nucleus_Objects.PART;
                default: return NucleusEnumerators.Nucleus_Objects.DOCUMENT;
            }
        }

        /// <summary>
        /// Wraps a copy of oDt in a new DataSet. The copy is needed because oDt stays in the set
        /// that holds it.
        /// </summary>
        private static DataSet DesignTableSet(DataTable oDt)
        {
            DataSet oDs = new DataSet();
            oDs.Tables.Add(oDt.Copy());
            return oDs;
        }

        #endregion
    }
}
