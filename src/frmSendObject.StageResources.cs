/*
 * Loads a workflow run's To and Cc stage users and fills the form's To and Cc boxes. It also
 * builds the default mail subject and HTML body for sending an object. LoadStageResources runs one
 * UNION query and hands back a data set. FillToUser and FillCcUser turn a table of users into
 * semicolon-separated "login(name)" text. FillDefaultMailInfo and GetNucleusMessages both write
 * txtSubject and the same HTML file under oTools.LocalUserAppDataPath, then point lambEditor at
 * that file, so whichever of the two runs last decides what the editor shows.
 */
#pragma warning disable 1591

using System;

namespace Workflow
{
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one SQL statement, runs it through oTools.GetData and returns the result through
        /// roDsStageUsers. Returns 1 only when GetData reports 1 and the data set has at least one
        /// table. Otherwise it returns -1, and on the empty or null result rsErr is not set here.
        /// </summary>
        private int LoadStageResources(int iRunID, ref System.Data.DataSet roDsStageUsers, ref string rsErr)
        {
            string[] sSql = new string[1];
            System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
            int funRes = -1;
            try
            {
                // First half of the UNION reads the regular resource list. The INNER JOIN keeps
                // only users found in USER_MSTR with USERDISABLED other than 1. Every row gets
                // CC_USER 0 and ROW_STATUS 'O'. SEQUENCE and SEND_MAIL are also copied into the
                // *_ORIGINAL columns.
                sbSQL.Append("*, Select DISTINCT WRSRL.RUN_ID,  WRSRL.STAGE_ID,STAGE_DET.STAGE_NAME,STAGE_DET.APPROVAL_OF_STAGE,");
                sbSQL.Append(" RTRIM(WRSRL.LOGIN_NAME) LOGIN_NAME, RTRIM(UM.USER_NAME) USER_NAME,UM.USERDISABLED,  WRSRL.SEQUENCE, ");
                sbSQL.Append(" ISNULL(WRSRL.SEND_MAIL,0) SEND_MAIL, WRSRL.SEQUENCE SEQUENCE_ORIGINAL,  ");
                sbSQL.Append(" ISNULL(WRSRL.SEND_MAIL,0) SEND_MAIL_ORIGINAL, RH.STATUS,");
                sbSQL.Append(" ISNULL(MCM.MESSAGE_CONTENT,RH.ROUTING_COMMENTS) ROUTING_COMMENTS, ");
                sbSQL.Append(" WRSRL.PLAN_DATE,  'O' ROW_STATUS,ISNULL(WRSRL.LOCK_SEQUENCE,0) AS LOCK_SEQUENCE  ");

                // LAST_EDITED_ON is given only when STATUS is above 0. For example, STATUS 2
                // returns RH.LAST_EDITED_ON. STATUS 0, a negative STATUS or a missing history row
                // (null STATUS) all yield NULL.
                sbSQL.Append(" ,RH.REQUEST, CASE WHEN  RH.STATUS = 0 THEN NULL WHEN  RH.STATUS > 0  ");
                sbSQL.Append(" THEN  RH.LAST_EDITED_ON END as LAST_EDITED_ON,RH.LAST_EDITED_BY,RH.SENT_DATE,RH.IS_REDIRECTED ,");

                sbSQL.Append(" RH2.ROUTING_ID RID, 0 CC_USER  ");
                sbSQL.Append(" from WF_RUN_STAGE_RES_LIST WRSRL INNER JOIN USER_MSTR UM  ");
                sbSQL.Append(" ON WRSRL.LOGIN_NAME = UM.LOGIN_NAME AND UM.USERDISABLED<>1 ");

                // RH2 keeps, for each destination stage of the run, only the history rows whose
                // ROUTING_ID is that of the most recently sent row for that stage. It is then
                // matched to the resource by stage and login name, so each resource sees only the
                // latest send to its stage.
                sbSQL.Append("  LEFT JOIN (SELECT SENT_TO_STAGE_ID, ROUTING_ID , SENT_TO ,  SENT_DATE ");
                sbSQL.Append(" FROM WF_RUN_ROUTING_HISTORY WRH  WHERE RUN_ID =   " + iRunId.ToString() + " AND SENT_DATE IS NOT NULL ");
                sbSQL.Append(" AND ");
                sbSQL.Append(" ROUTING_ID in (SELECT TOP(1) ROUTING_ID FROM WF_RUN_ROUTING_HISTORY WHERE WRH.RUN_ID=RUN_ID ");
                sbSQL.Append(" AND SENT_TO_STAGE_ID=WRH.SENT_TO_STAGE_ID ");
                sbSQL.Append(" ORDER BY SENT_DATE DESC) ) RH2");
                sbSQL.Append(" ON RH2.SENT_TO_STAGE_ID = WRSRL.STAGE_ID AND RH2.SENT_TO = WRSRL.login_name ");
                // A second join to the history table fetches the full row for that latest routing
                // id and recipient. This half only matches GUIDED_UNGUIDED = 1. Being a LEFT JOIN,
                // a resource with no match still appears, with null status columns.
                sbSQL.Append(" LEFT JOIN WF_RUN_ROUTING_HISTORY RH ");
                sbSQL.Append(" ON RH.RUN_ID = WRSRL.RUN_ID  AND RH.SENT_TO = WRSRL.LOGIN_NAME ");
                sbSQL.Append(" AND RH.ROUTING_ID = RH2.ROUTING_ID AND  GUIDED_UNGUIDED = 1 ");
                // Comments come from MESSAGE_CONTENT_MASTER when ROUTING_COMMENTS_ID points to a
                // row there. Otherwise the ISNULL falls back to the free text in
                // RH.ROUTING_COMMENTS.
                sbSQL.Append(" OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=RH.ROUTING_COMMENTS_ID )MCM ");

                // CROSS APPLY takes the stage name and approval setting from the run's team stage
                // details. A resource whose stage has no matching WF_TEAM_STAGE_DET row is dropped
                // from the result entirely.
                sbSQL.Append("CROSS APPLY (SELECT TOP 1 STAGE_NAME,APPROVAL_OF_STAGE FROM WF_RUN WFR INNER JOIN WF_TEAM_STAGE_DET WTSD ");
                sbSQL.Append("ON WFR.WF_TEAM_ID=WTSD.WF_TEAM_ID WHERE WFR.RUN_ID=" + iRunID.ToString() + " AND WTSD.STAGE_ID=WRSRL.STAGE_ID ) AS STAGE_DET ");
                sbSQL.Append(" where WRSRL.RUN_ID = " + iRunID.ToString());

                // UNION removes identical rows across both halves. Because CC_USER is 0 in one
                // half and 1 in the other, a user on both lists still yields two rows.
                sbSQL.Append(" UNION ");

                // Second half reads the Cc list. It uses a LEFT JOIN to USER_MSTR, so Cc logins
                // missing from the user master still appear with a null USER_NAME, and disabled
                // users are not filtered. SEQUENCE, SEND_MAIL, PLAN_DATE and LOCK_SEQUENCE are
                // NULL for these rows.
                sbSQL.Append(" Select DISTINCT WRSRL.RUN_ID,  WRSRL.STAGE_ID, STAGE_DET.STAGE_NAME,STAGE_DET.APPROVAL_OF_STAGE,");
                sbSQL.Append(" RTRIM(WRSRL.LOGIN_NAME) LOGIN_NAME, RTRIM(UM.USER_NAME) USER_NAME,UM.USERDISABLED,  NULL AS SEQUENCE, ");
                sbSQL.Append(" NULL AS SEND_MAIL , NULL SEQUENCE_ORIGINAL,  ");
                sbSQL.Append(" NULL SEND_MAIL_ORIGINAL, RH.STATUS,");
                sbSQL.Append(" ISNULL(MCM.MESSAGE_CONTENT,RH.ROUTING_COMMENTS) ROUTING_COMMENTS, ");
                sbSQL.Append(" NULL PLAN_DATE,  'O' ROW_STATUS,NULL AS LOCK_SEQUENCE  ");

                sbSQL.Append(" ,RH.REQUEST, CASE WHEN  RH.STATUS = 0 THEN NULL WHEN  RH.STATUS > 0  ");
                sbSQL.Append(" THEN  RH.LAST_EDITED_ON END as LAST_EDITED_ON,RH.LAST_EDITED_BY,RH.SENT_DATE,RH.IS_REDIRECTED ,");

                sbSQL.Append(" RH2.ROUTING_ID RID, 1 CC_USER  ");
                sbSQL.Append(" from WF_RUN_STAGE_CC_RES_LIST WRSRL LEFT JOIN USER_MSTR UM  ");
                sbSQL.Append(" ON WRSRL.LOGIN_NAME = UM.LOGIN_NAME  ");

                sbSQL.Append("  LEFT JOIN (SELECT SENT_TO_STAGE_ID, ROUTING_ID , SENT_TO ,  SENT_DATE ");
                sbSQL.Append(" FROM WF_RUN_ROUTING_HISTORY WRH  WHERE RUN_ID =   " + iRunId.ToString() + " AND SENT_DATE IS NOT NULL ");
                sbSQL.Append(" AND ");
                sbSQL.Append(" ROUTING_ID in (SELECT TOP(1) ROUTING_ID FROM WF_RUN_ROUTING_HISTORY WHERE WRH.RUN_ID=RUN_ID ");
                sbSQL.Append(" AND SENT_TO_STAGE_ID=WRH.SENT_TO_STAGE_ID ");
                sbSQL.Append(" ORDER BY SENT_DATE DESC) ) RH2");
                sbSQL.Append(" ON RH2.SENT_TO_STAGE_ID = WRSRL.STAGE_ID AND RH2.SENT_TO = WRSRL.login_name ");
                sbSQL.Append(" LEFT JOIN WF_RUN_ROUTING_HISTORY RH ");
                sbSQL.Append(" ON RH.RUN_ID = WRSRL.RUN_ID  AND RH.SENT_TO = WRSRL.LOGIN_NAME  ");
                // For Cc rows the history match requires GUIDED_UNGUIDED = 0 and ROUTE_SUB_TYPE =
                // 1, unlike the = 1 filter used for regular resources.
                sbSQL.Append(" AND RH.ROUTING_ID = RH2.ROUTING_ID AND  GUIDED_UNGUIDED = 0 AND RH.ROUTE_SUB_TYPE = 1 ");
                sbSQL.Append(" OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=RH.ROUTING_COMMENTS_ID\t)MCM ");


                sbSQL.Append(" CROSS APPLY (SELECT TOP 1 STAGE_NAME,APPROVAL_OF_STAGE FROM WF_RUN WFR INNER JOIN WF_TEAM_STAGE_DET WTSD ");
                sbSQL.Append(" ON WFR.WF_TEAM_ID=WTSD.WF_TEAM_ID WHERE WFR.RUN_ID=  " + iRunID.ToString() + " AND WTSD.STAGE_ID=WRSRL.STAGE_ID ) AS STAGE_DET");
                sbSQL.Append(" where WRSRL.RUN_ID = " + iRunID.ToString());

                // GetData takes an array of statements, so the single query goes in as a
                // one-element array.
                sSql[0] = sbSQL.ToString();

                if (oTools.GetData(oTools.Native, sSql, ref roDsStageUsers, ref rsErr) != 1)
                {
                    return funRes;
                }

                if (roDsStageUsers == null || roDsStageUsers.Tables.Count <= 0)
                {
                    return funRes;
                }
                // AcceptChanges marks every loaded row Unchanged, so any row state checked
                // afterwards reflects only edits made after loading.
                roDsStageUsers.AcceptChanges();
                funRes = 1;
            }
            finally
            {
                sSql = null;
            }
            return funRes;
        }

        /// <summary>
        /// Appends each distinct user in the table to whatever txtToUser already holds. Example:
        /// with an empty box and rows a/Ann and b/Bob, the loop builds ";a(Ann);b(Bob)". The
        /// leading semicolon is then moved to the end, giving "a(Ann);b(Bob);".
        /// </summary>
        private void FillToUser(System.Data.DataTable oDtToUser)
        {
            System.Data.DataTable oDTDistinctUser = new System.Data.DataTable();
            try
            {
                // ToTable(true, ...) keeps distinct LOGIN_NAME/USER_NAME pairs, so the duplicate
                // rows that the stage query returns per stage collapse to one entry per user.
                oDTDistinctUser = new System.Data.DataView(oDtToUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });

                if (oDTDistinctUser != null && oDTDistinctUser.Rows.Count > 0)
                {
                    txtToUser.Font = new System.Drawing.Font("Tahoma", Convert.ToSingle(Math.Round(8f, 2)), System.Drawing.FontStyle.Regular);
                    txtToUser.ForeColor = System.Drawing.Color.Black;
                    foreach (System.Data.DataRow oDr in oDTDistinctUser.Rows)
                    {
                        txtToUser.Text = txtToUser.Text + ";" + oDr["LOGIN_NAME"].ToString().Trim() + "(" + oDr["USER_NAME"].ToString().Trim() + ")";
                    }
                    // IndexOf with a count of 1 tests only the first character. When the box
                    // already held text, that character is not a semicolon, so the new entries
                    // stay as appended with no trailing semicolon.
                    if (txtToUser.Text.IndexOf(";", 0, 1) != -1)
                    {
                        txtToUser.Text = txtToUser.Text.Substring(1) + ";";
                    }
                }
                else
                {
                    // With no users, control passes to RunningTextToCcUser with (false, 1, 0); the
                    // Cc variant below passes (false, 0, 1).
                    RunningTextToCcUser(false, 1, 0);
                }
            }
            finally
            {
                oDTDistinctUser = null;
            }
        }

        /// <summary>
        /// Same procedure as FillToUser but for txtCcUser. Cc users missing from USER_MSTR carry a
        /// DBNull USER_NAME, whose ToString is empty, so such a user shows as "login()".
        /// </summary>
        private void FillCcUser(System.Data.DataTable oDtCcUser)
        {
            System.Data.DataTable oDTDistinctUser = new System.Data.DataTable();
            try
            {
                oDTDistinctUser = new System.Data.DataView(oDtCcUser).ToTable(true, new string[] { "LOGIN_NAME", "USER_NAME" });

                if (oDTDistinctUser != null && oDTDistinctUser.Rows.Count > 0)
                {
                    txtCcUser.ForeColor = System.Drawing.Color.Black;
                    txtCcUser.Font = new System.Drawing.Font("Tahoma", Convert.ToSingle(Math.Round(8f, 2)), System.Drawing.FontStyle.Regular);

                    foreach (System.Data.DataRow oDr in oDTDistinctUser.Rows)
                    {
                        txtCcUser.Text = txtCcUser.Text + ";" + oDr["LOGIN_NAME"].ToString().Trim() + ("(") + (oDr["USER_NAME"].ToString().Trim()) + ")";
                    }
                    if (txtCcUser.Text.IndexOf(";", 0, 1) != -1)
                    {
                        txtCcUser.Text = txtCcUser.Text.Substring(1) + ";";
                    }
                }
                else
                {
                    RunningTextToCcUser(false, 0, 1);
                }
            }
            finally
            {
                oDTDistinctUser = null;
            }
        }

        private int InsertImage(ref string rsErr)
        {
            int FunRes = -1;

            return FunRes;
        }

        /// <summary>
        /// Picks the mail subject and body in a fixed order. The Nucleus mail mapping gives the
        /// defaults, and a WF_OBJECT_CONFIG_MAIL row overrides both when its subject or content is
        /// non-blank. MailInterpret then resolves both texts. With no subject at all, the form's
        /// own fields supply one. Returns -1 when GetData, GetDate or MailInterpret fails. A
        /// mapping failure throws to the caller, since this method has only a finally block.
        /// </summary>
        private int FillDefaultMailInfo(int viRoutingId, int viRoutingSubId, int viWFTeamID, int iSourceStageId, int iDestStageId, int viObjectId, string vsObjectType, ref string rsErr)
        {
            string[] sSql = new string[1];
            string sSubject = string.Empty;
            string sMessage = string.Empty;
            string sDate = string.Empty;
            string sTemp = string.Empty;
            System.Data.DataSet oDs = new System.Data.DataSet();
            System.Data.DataSet oDsTemplateMessage = new System.Data.DataSet();
            int iRes = -1;
            int iResponse = -1;
            Nucleus_GateWay.cUtilities cutil = new Nucleus_GateWay.cUtilities(ref this.oTools);
            string sStatus = string.Empty;
            System.Data.DataSet oDsMessages = new System.Data.DataSet();
            int iNucleusObjectType = -1;
            try
            {
                // The first toggle found down wins: OK gives 0, Rejected 1, More Info 2. With none
                // down, iResponse stays -1 and that value is passed to the mapping lookup and to
                // the SQL RESPONSE filter.
                if (bbiResponseOK.Down)
                {
                    iResponse = 0;
                }
                else if (bbiResponseRejected.Down)
                {
                    iResponse = 1;
                }
                else if (bbiResponseMoreInfo.Down)
                {
                    iResponse = 2;
                }

                iNucleusObjectType = cutil.GetNucleusObjectAgainstClientObject(-1, vsObjectType);

                // A non-SUCCESS return is turned into an exception carrying sStatus, so the caller
                // sees an exception rather than -1.
                if (cutil.GetMailMappingDetails(ref oDsMessages, viWFTeamID, iNucleusObjectType, 0, ref sStatus
                    , iSourceStageId, iDestStageId, iResponse) != Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                {
                    throw (new System.Exception(sStatus));
                }

                // Numeric ids are appended as they are. The object type is wrapped in N'...' with
                // each single quote doubled, so O'X becomes N'O''X'.
                sSql[0] = "*,SELECT MAIL_SUBJECT, MAIL_CONTENT, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, RESPONSE,REMINDER_DATE " +
                    " FROM  WF_OBJECT_CONFIG_MAIL WHERE  SOURCE_STAGE_ID = " + iSourceStageId + " AND  DESTINATION_STAGE_ID= " + iDestStageId +
                    " and RESPONSE=" + iResponse + " and OBJECT_ID=" + viObjectId + " AND OBJECT_TYPE= N'" + (vsObjectType ?? string.Empty).Replace("'", "''") + "'";

                if (oTools.GetData(oTools.Native, sSql, ref oDsTemplateMessage, ref rsErr) != 1)
                {
                    return iRes;
                }

                // Table 0 becomes the mapping result and table 1 the template result. Copy() is
                // needed because a DataTable can belong to only one DataSet, and adding the
                // originals to a new set would throw. Both source sets must hold at least one
                // table, or Tables[0] throws.
                System.Data.DataTable[] tables1 = new System.Data.DataTable[2];
                tables1[0] = oDsMessages.Tables[0].Copy();
                tables1[1] = oDsTemplateMessage.Tables[0].Copy();
                oDsTemplateMessage = null;
                oDsTemplateMessage = new System.Data.DataSet();
                oDsTemplateMessage.Tables.Add(tables1[0]);
                oDsTemplateMessage.Tables.Add(tables1[1]);

                if (oDsTemplateMessage != null && oDsTemplateMessage.Tables.Count > 0)
                {
                    // message from nucleus
                    if (oDsTemplateMessage.Tables[0].Rows.Count > 0)
                    {
                        // Only the first mapping row is used, read from its SUBJECT and MESSAGE
                        // columns.
                        sSubject = oDsTemplateMessage.Tables[0].Rows[0]["SUBJECT"].ToString();
                        sMessage = oDsTemplateMessage.Tables[0].Rows[0]["MESSAGE"].ToString();
                    }

                    if (oDsTemplateMessage.Tables.Count > 1 && oDsTemplateMessage.Tables[1].Rows.Count > 0)
                    {
                        // The template replaces both texts when either one is non-blank. Example:
                        // MAIL_SUBJECT "X" with blank MAIL_CONTENT sets sMessage to empty, so the
                        // HTML step below is skipped and the editor keeps its previous content.
                        if (oDsTemplateMessage.Tables[1].Rows[0]["MAIL_SUBJECT"].ToString().Trim() != string.Empty ||
                            oDsTemplateMessage.Tables[1].Rows[0]["MAIL_CONTENT"].ToString().Trim() != string.Empty)
                        {
                            // A failed date lookup aborts with -1 before the template texts are
                            // applied.
                            if (oTools.GetDate(ref sDate, ref rsErr) != 1)
                            {
                                return iRes;
                            }
                            sSubject = oDsTemplateMessage.Tables[1].Rows[0]["MAIL_SUBJECT"].ToString();
                            sMessage = oDsTemplateMessage.Tables[1].Rows[0]["MAIL_CONTENT"].ToString();
                        }
                    }

                    sSql = new string[1];
                    if (sSubject.Length > 0)
                    {
                        // MailInterpret returns the resolved subject in sTemp. Forwarding prefixes
                        // "FW:" with no space.
                        if (MailInterpret(sSubject, viObjectId, vsObjectType, viRoutingId, viRoutingSubId, ref sTemp, ref rsErr) != 1)
                        {
                            return iRes;
                        }
                        sSubject = sTemp;
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            txtSubject.Text = "FW:" + sSubject;
                        }
                        else
                        {
                            txtSubject.Text = sSubject;
                        }
                    }
                    else
                    {
                        // Fallback when no subject was found. Forwarding gets just "FW:".
                        // Otherwise a subject is set only when iConditionalStage is 1, or when it
                        // is 0 with exactly one parallel stage selected. Any other combination
                        // leaves txtSubject as it was.
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            txtSubject.Text = "FW:";
                        }
                        else if (eSendOption != cWorkFlow.SendOption.Forward)
                        {
                            if ((iConditionalStage == 0 && iParallelStageSelCount == 1)
                                || iConditionalStage == 1)
                            {
                                // For each response, a preset subject for that response wins.
                                // Otherwise team id 1 gets fixed wording for TSK or DOC objects,
                                // and other object types leave the box unchanged. Any other team
                                // gets a caption built from the stage names.
                                if (iResponse == 0)
                                {
                                    if (sSubjectOK.Length > 0)
                                    {
                                        txtSubject.Text = sSubjectOK;
                                    }
                                    else
                                    {
                                        if (iWorkflowTeamId == 1)
                                        {
                                            if (sObjectType == "TSK")
                                            {
                                                txtSubject.Text = "This Task has been manually sent through an unguided workflow.";
                                            }
                                            else if (sObjectType == "DOC")
                                            {
                                                txtSubject.Text = "This Document has been manually sent through an unguided workflow.";
                                            }
                                        }
                                        else
                                        {
                                            if (sCurrentStageName.Length > 0)
                                            {
                                                // Only the OK branch prefers sNextStage when it is
                                                // non-empty; the Rejected and More Info branches
                                                // always use sNextStageName.
                                                if (sNextStage.Length > 0)
                                                    txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + " do " + sNextStage;
                                                else
                                                    txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + " do " + sNextStageName;
                                            }
                                            else
                                            {
                                                // With no current stage name, the subject is caption
                                                // M_8249 followed by the next stage name.
                                                txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                                            }
                                        }
                                    }
                                }
                                else if (iResponse == 1)
                                {
                                    // Rejected follows the same steps as OK, starting from
                                    // sSubjectRejected.
                                    if (sSubjectRejected.Length > 0)
                                    {
                                        txtSubject.Text = sSubjectRejected;
                                    }
                                    else
                                    {
                                        if (iWorkflowTeamId == 1)
                                        {
                                            if (sObjectType == "TSK")
                                            {
                                                txtSubject.Text = "This Task has been manually sent through an unguided workflow.";
                                            }
                                            else if (sObjectType == "DOC")
                                            {
                                                txtSubject.Text = "This Document has been manually sent through an unguided workflow.";
                                            }
                                        }
                                        else
                                        {
                                            if (sCurrentStageName.Length > 0)
                                            {
                                                txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + " do " + sNextStageName;
                                            }
                                            else
                                            {
                                                txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                                            }
                                        }
                                    }
                                }
                                else if (iResponse == 2)
                                {
                                    // More Info follows the same steps, starting from
                                    // sSubjectMoreInfo.
                                    if (sSubjectMoreInfo.Length > 0)
                                    {
                                        txtSubject.Text = sSubjectMoreInfo;
                                    }
                                    else
                                    {
                                        if (iWorkflowTeamId == 1)
                                        {
                                            if (sObjectType == "TSK")
                                            {
                                                txtSubject.Text = "This Task has been manually sent through an unguided workflow.";
                                            }
                                            else if (sObjectType == "DOC")
                                            {
                                                txtSubject.Text = "This Document has been manually sent through an unguided workflow.";
                                            }
                                        }
                                        else
                                        {
                                            if (sCurrentStageName.Length > 0)
                                            {
                                                txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8248") + " " + sCurrentStageName + " do " + sNextStageName;
                                            }
                                            else
                                            {
                                                txtSubject.Text = WMsg.MsgManager.GetCaptions("M_8249") + " " + sNextStageName;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The body is interpreted the same way as the subject, then written to disk
                    // for the HTML editor.
                    if (sMessage.Length > 0)
                    {
                        sTemp = string.Empty;
                        if (MailInterpret(sMessage, viObjectId, vsObjectType, viRoutingId, viRoutingSubId, ref sTemp, ref rsErr) != 1)
                        {
                            return iRes;
                        }

                        sMessage = sTemp;

                        // Deletes every file in the content folder, then the folder itself.
                        // Directory.Delete without the recursive flag throws if the folder has
                        // subdirectories. The folder is then recreated empty.
                        if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            System.IO.DirectoryInfo oDInfo = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (System.IO.FileInfo fInfo in oDInfo.GetFiles())
                            {
                                fInfo.Delete();
                            }
                            System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                        if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        // ReplaceTags reports errors through the form field sErr, not through
                        // rsErr.
                        System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, false, ref sErr));
                        // The editor is pointed at the file path rather than given the HTML
                        // string.
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    // Success is reported even when the fallback rules left txtSubject unchanged.
                    iRes = 1;
                }
                else
                {
                    rsErr = WMsg.MsgManager.GetMessage("M_6142");
                }

            }

            finally
            {
                // The finally block runs on early returns and on thrown exceptions alike.
                sSql = null;
                sSubject = null;
                sMessage = null;
                sDate = null;
                sTemp = null;
                oDs = null;
                oDsTemplateMessage = null;
            }
            return iRes;
        }

        /// <summary>
        /// Asks the Nucleus workflow for routing messages. It fetches the input schema, fills one
        /// INPUT_MAIN row, calls GetRoutingMessages and copies the returned subject and body into
        /// the form. Any exception is caught, so the caller gets -1 with rsErr unchanged. Otherwise
        /// it returns 1, whatever GetRoutingMessages reported.
        /// </summary>
        private int GetNucleusMessages(int viRoutingId, int viRoutingSubId, int viWFTeamID, int iSourceStageId, int iDestStageId, int viObjectId, string vsObjectType, ref string rsErr)
        {
            int FunRes = -1;
            try
            {
                System.Data.DataSet oDsMessageStructure = new System.Data.DataSet();
                string sLastErrDescription = string.Empty;
                System.Data.DataRow odr;
                string sRouteSubject = string.Empty, sRouteMessage = string.Empty;
                int iobjectType = -1;
                int iOperation = -1;
                Nucleus_GateWay.cWorkFlow oWorkFlow = new Nucleus_GateWay.cWorkFlow(ref this.oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus eReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failure;
                //Fetch Structure of Input Message
                eReturnCode = oWorkFlow.GetSchemaRoutingMessages(ref oDsMessageStructure, ref sLastErrDescription);
                // Only the Failure code stops the method here; any other return code goes on.
                if (eReturnCode == Shared.NucleusEnumerators.ReturnCode_Nucleus.Failure)
                {
                    throw (new System.Exception(WMsg.MsgManager.GetMessage("M_5988")));
                }
                // Object types not listed keep -1, and that value is still sent in the request.
                switch (vsObjectType)
                {
                    case "DOC":
                        iobjectType = 0;
                        break;
                    case "TSK":
                        iobjectType = 1;
                        break;
                    case "DCR":
                        iobjectType = 3;
                        break;
                    case "DCN":
                        iobjectType = 4;
                        break;
                    case "PRT":
                        iobjectType = 5;
                        break;
                    case "BOM":
                        iobjectType = 15;
                        break;
                }

                // eSendOption is mapped by its numeric value: 0 to 1, 1 to 2, 2 to 4 and 4 to 3.
                // Any other value, such as 3, leaves -1.
                switch ((int)eSendOption)
                {
                    case 0:
                        iOperation = 1;
                        break;
                    case 1:
                        iOperation = 2;
                        break;
                    case 2:
                        iOperation = 4;
                        break;
                    case 4:
                        iOperation = 3;
                        break;
                }

                // The schema must contain an INPUT_MAIN table with these column names. If it does
                // not, the exception is caught below and the method returns -1.
                odr = oDsMessageStructure.Tables["INPUT_MAIN"].NewRow();
                odr["PROCESS_ID"] = 1;
                odr["OBJECT_ID"] = viObjectId;
                odr["OBJECT_TYPE"] = iobjectType;
                odr["WF_TEAM_ID"] = viWFTeamID;
                odr["OPERATION"] = iOperation;
                odr["SOURCE_STAGE_ID"] = iSourceStageId;
                odr["DESTINATION_STAGE_ID"] = iDestStageId;
                odr["MESSAGE"] = "";
                odr["OBJECT_COUNT"] = 1;
                odr["ROUTING_ID"] = viRoutingId;
                odr["ROUTING_SUB_ID"] = viRoutingSubId;

                oDsMessageStructure.Tables["INPUT_MAIN"].Rows.Add(odr);
                // AcceptChanges marks the new row Unchanged before the data set is passed on.
                oDsMessageStructure.AcceptChanges();
                eReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failure;
                eReturnCode = oWorkFlow.GetRoutingMessages(ref oDsMessageStructure, ref sLastErrDescription);

                if (eReturnCode == Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                {
                    // The subject and body come from the first row of the first table in the
                    // returned set.
                    if (oDsMessageStructure != null && oDsMessageStructure.Tables.Count > 0 && oDsMessageStructure.Tables[0].Rows.Count > 0)
                    {
                        sRouteSubject = oDsMessageStructure.Tables[0].Rows[0]["ROUTE_SUBJECT"].ToString();
                        sRouteMessage = oDsMessageStructure.Tables[0].Rows[0]["ROUTE_MESSAGE"].ToString();
                    }
                    // An empty returned subject keeps whatever txtSubject already shows.
                    if (sRouteSubject.Length > 0)
                    {
                        txtSubject.Text = sRouteSubject;
                    }
                    if (sRouteMessage.Length > 0)
                    {
                        // The editor text is cleared first. The file is then rebuilt at the same
                        // path FillDefaultMailInfo uses, replacing its content.
                        lambEditor.DocumentText = string.Empty;

                        if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            System.IO.DirectoryInfo oDInfo = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (System.IO.FileInfo fInfo in oDInfo.GetFiles())
                            {
                                fInfo.Delete();
                            }
                            System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

                        if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sRouteMessage, false, ref sErr));
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                }
                // Also reached when GetRoutingMessages does not return SUCCESS, in which case the
                // form is left untouched.
                FunRes = 1;
            }
            catch (System.Exception)
            {
            }
            return FunRes;
        }
    }
}
#pragma warning restore 1591
