/*
 * These partial-class methods each check their inputs, build one SQL query as text, run it through
 * oTools.GetData against oTools.Native, and report results through ref parameters. Each returns 1
 * on success and -1 on failure. On failure rsErr holds a message-manager text, GetData's own text
 * or the caught exception's message, and exceptions are also passed to oTools.ErrorLog. The two
 * time-log readers run two queries in order: the first reads the run's team id, and that id
 * together with oTools.DB_Type picks one of four second queries. The other methods answer a single
 * yes/no question about a user, a hold, runs attached to objects or a receipt stage, and share no
 * state beyond oTools.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    public partial class cWorkFlow
    {
        #region "Get TimeLog Methods ********************************************"
        /// <summary>
        /// Loads the routing time log of one run into roDsTimeLog. Returns 1 only when at least one
        /// row comes back, otherwise -1 with rsErr set. The run's team id decides whether stage
        /// names are joined in, and DB_Type decides how elapsed time is computed.
        /// </summary>
        public Int32 GetTimeLog(Int32 iRunId, ref DataSet roDsTimeLog, ref string rsErr)
        {
            Int32 iReturn = 1;
            Int32 iTeamId = 0;
            String[] oQry = new String[1];
            String[] osRoots = new String[1];
            DataSet oDsTemp = new DataSet();
            // The status message and wait cursor are set before validation, so every exit, the
            // invalid-id one included, must pass through Retry, which clears both.
            oTools.Msg("Initializing...");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Run ids start at 1; zero or a negative id jumps straight to Retry without touching
            // the database.
            if (iRunId < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6269"), 2222398, true); //Invalid RunId
                goto Retry;
            }
            try
            {
                // This first query only confirms that the run exists and reads its WF_TEAM_ID for
                // choosing the next query.
                oQry[0] = "*," + "SELECT RUN_ID, WF_TEAM_ID FROM WF_RUN WHERE  RUN_ID = " + iRunId.ToString();
                iReturn = oTools.GetData(oTools.Native, oQry, ref oDsTemp, ref rsErr);
                // A run id with no WF_RUN row is reported with the same "no time log" message as
                // an empty log, not as an invalid id.
                if ((iReturn != 1) || (oDsTemp == null) || (oDsTemp.Tables.Count < 1) || (oDsTemp.Tables[0].Rows.Count < 1))
                {
                    iReturn = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7281"), 2222399, true); //No TimeLog Available.
                    goto Retry;
                }
                // A NULL team column gives "" from ToString, which leaves iTeamId at 0 and leads
                // to the team-less queries. A non-numeric value makes Convert.ToInt32 throw, and
                // the catch handles it.
                if (oDsTemp.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim() != "")
                {
                    iTeamId = Convert.ToInt32(oDsTemp.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
                }
                if (iTeamId > 0)
                {
                    // On SQL Server, TIME_SPENT is the minutes between SENT_DATE and
                    // LAST_EDITED_ON, minus HOLD_DURATION only when that span is positive, while
                    // TIME_SPENT_ACTUAL keeps the raw minutes. Example: sent 09:00, last edited
                    // 10:30, hold 20 gives TIME_SPENT 70 and TIME_SPENT_ACTUAL 90. A NULL
                    // LAST_EDITED_ON gives 0 for both, with no hold taken off.
                    if (oTools.DB_Type == Enumerators.ControlData.DatabaseType.Sql)
                    {
                        // The first half of the union keeps entries sent to a stage and takes the
                        // stage name through the run's team. The second half keeps entries with no
                        // stage and emits a blank STAGE_NAME so both halves have the same columns.
                        // Both halves inner-join USER_MSTR on login name, so entries whose SENT_TO
                        // has no user row are dropped. ORDER BY 1,2 sorts by ROUTING_ID, then
                        // ROUTING_SUB_ID.
                        oQry[0] = "*," +
"SELECT ST.ROUTING_ID,ST.ROUTING_SUB_ID,ST.SENT_TO, UM.USER_NAME, WTSD.STAGE_ID, WTSD.STAGE_NAME, ST.TIME_SPENT,ST.TIME_SPENT_ACTUAL FROM " +
"(SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID, WFRH.SENT_TO, WFRH.SENT_TO_STAGE_ID, " +
"CASE WHEN ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)>0 THEN " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)-ISNULL(HOLD_DURATION,0)" +
" ELSE " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) END AS TIME_SPENT, " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)AS TIME_SPENT_ACTUAL, WR.WF_TEAM_ID " +
"FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN  WF_RUN WR ON WFRH.RUN_ID = WR.RUN_ID " +
" WHERE WR.WF_TEAM_ID = " + iTeamId.ToString() + " and WR.RUN_ID = " + iRunId.ToString() + " AND WFRH.SENT_TO_STAGE_ID IS NOT NULL) ST " +
" INNER JOIN USER_MSTR UM ON ST.SENT_TO = UM.LOGIN_NAME inner JOIN " +
" WF_TEAM_STAGE_DET WTSD ON ST.WF_TEAM_ID = WTSD.WF_TEAM_ID AND " +
" ST.SENT_TO_STAGE_ID = WTSD.STAGE_ID " +
" union " +
" SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, " +
" WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
" CASE WHEN ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)>0 THEN " +
" ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)-ISNULL(HOLD_DURATION,0)" +
" ELSE " +
" ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) END AS TIME_SPENT " +
" , ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) AS TIME_SPENT_ACTUAL " +
" FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN " +
" USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
" WHERE (WFRH.SENT_TO_STAGE_ID IS NULL) AND (WFRH.RUN_ID = " + iRunId.ToString() + ") ORDER BY 1,2";
                    }
                    else
                    {
                        // This branch subtracts the two dates directly, rounds to whole units, and
                        // has neither a hold deduction nor a TIME_SPENT_ACTUAL column. Callers
                        // that read that column must allow for its absence here.
                        oQry[0] = "*," +
"SELECT ST.ROUTING_ID,ST.ROUTING_SUB_ID,ST.SENT_TO, UM.USER_NAME, WTSD.STAGE_ID, WTSD.STAGE_NAME, ST.TIME_SPENT FROM " +
"(SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID, WFRH.SENT_TO, WFRH.SENT_TO_STAGE_ID, " +
" ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT, WR.WF_TEAM_ID " +
"FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN  WF_RUN WR ON WFRH.RUN_ID = WR.RUN_ID " +
" WHERE WR.WF_TEAM_ID = " + iTeamId.ToString() + " and WR.RUN_ID = " + iRunId.ToString() + " AND WFRH.SENT_TO_STAGE_ID IS NOT NULL) ST" +
" INNER JOIN USER_MSTR UM ON ST.SENT_TO = UM.LOGIN_NAME inner JOIN " +
" WF_TEAM_STAGE_DET WTSD ON ST.WF_TEAM_ID = WTSD.WF_TEAM_ID AND " +
" ST.SENT_TO_STAGE_ID = WTSD.STAGE_ID " +
" union " +
" SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, " +
" WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
" ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT" +
" FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN " +
" USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
" WHERE (WFRH.SENT_TO_STAGE_ID IS NULL) AND (WFRH.RUN_ID = " + iRunId.ToString() + ") ORDER BY 1,2";
                    }
                }
                // Without a team no stage names can be looked up, so every routing entry of the
                // run is listed with a blank STAGE_NAME and a time that has no hold deduction.
                if (iTeamId == 0)
                {
                    if (oTools.DB_Type == Enumerators.ControlData.DatabaseType.Sql)
                    {
                        oQry[0] = "*,SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
                            " ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) TIME_SPENT " +
                            " FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN " +
                            " USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
                            " WHERE WFRH.RUN_ID = " + iRunId.ToString() + " ORDER BY 1,2";
                    }
                    else
                    {
                        oQry[0] = "*,SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
                        " ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT " +
                        " FROM WF_RUN_ROUTING_HISTORY WFRH INNER JOIN " +
                        " USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
                        " WHERE WFRH.RUN_ID = " + iRunId.ToString() + " ORDER BY 1,2";
                    }
                }

                // The second query fills the caller's DataSet directly. If it fails or is empty,
                // GetData's error text in rsErr is replaced just below.
                iReturn = oTools.GetData(oTools.Native, oQry, ref roDsTimeLog, ref rsErr);

                // An empty result counts as failure here, so a run with no routing history returns
                // -1 even though the run exists.
                if ((iReturn != 1) || (roDsTimeLog == null) || (roDsTimeLog.Tables.Count < 1) || (roDsTimeLog.Tables[0].Rows.Count < 1))
                {
                    iReturn = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7281"), 2222400, true); //No TimeLog Available.

                    goto Retry;
                }
            }
            catch (System.Exception Ex)
            {
                // The exception message becomes rsErr. The logging call sits in its own empty try
                // so that a logging failure cannot escape the method.
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        // Every path reaches this label, normal or not, so the status message is cleared and the
        // default cursor restored before returning.
        Retry:
            oTools.Msg();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return iReturn;
        }

        /// <summary>
        /// Follows the same flow and return rules as GetTimeLog, but both steps read
        /// WF_RUN_ROUTING_HISTORY_REV instead of WF_RUN and the live routing history.
        /// </summary>
        public Int32 GetOldTimeLog(Int32 iRunId, ref DataSet roDsTimeLog, ref string rsErr)
        {
            Int32 iReturn = 1;
            Int32 iTeamId = 0;
            String[] oQry = new String[1];
            String[] osRoots = new String[1];
            DataSet oDsTemp = new DataSet();
            oTools.Msg("Initializing...");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (iRunId < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6269"), 2222398, true); //Invalid RunId
                goto Retry;
            }
            try
            {
                // The team id comes from the first history row returned for the run. With several
                // rows, which one is first is left to the database, since there is no ORDER BY.
                oQry[0] = "*," + "SELECT RUN_ID, WF_TEAM_ID FROM WF_RUN_ROUTING_HISTORY_REV WHERE  RUN_ID = " + iRunId.ToString();
                iReturn = oTools.GetData(oTools.Native, oQry, ref oDsTemp, ref rsErr);
                if ((iReturn != 1) || (oDsTemp == null) || (oDsTemp.Tables.Count < 1) || (oDsTemp.Tables[0].Rows.Count < 1))
                {
                    iReturn = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7281"), 2222399, true); //No TimeLog Available.

                    goto Retry;
                }
                if (oDsTemp.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim() != "")
                {
                    iTeamId = Convert.ToInt32(oDsTemp.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
                }
                if (iTeamId > 0)
                {
                    if (oTools.DB_Type == Enumerators.ControlData.DatabaseType.Sql)
                    {
                        // Unlike GetTimeLog, the team filter uses the WF_TEAM_ID stored on each
                        // history row, with no join to WF_RUN. TIME_SPENT and TIME_SPENT_ACTUAL
                        // follow the same minute and hold rules as in GetTimeLog.
                        oQry[0] = "*," +
"SELECT ST.ROUTING_ID,ST.ROUTING_SUB_ID,ST.SENT_TO, UM.USER_NAME, WTSD.STAGE_ID, WTSD.STAGE_NAME, ST.TIME_SPENT,ST.TIME_SPENT_ACTUAL FROM " +
"(SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID, WFRH.SENT_TO, WFRH.SENT_TO_STAGE_ID, " +
"CASE WHEN ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)>0 THEN " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)-ISNULL(HOLD_DURATION,0)" +
" ELSE " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) END AS TIME_SPENT, " +
"ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)AS TIME_SPENT_ACTUAL, WFRH.WF_TEAM_ID " +
"FROM WF_RUN_ROUTING_HISTORY_REV WFRH  " +
" WHERE WFRH.WF_TEAM_ID = " + iTeamId.ToString() + " and WFRH.RUN_ID = " + iRunId.ToString() + " AND WFRH.SENT_TO_STAGE_ID IS NOT NULL) ST " +
" INNER JOIN USER_MSTR UM ON ST.SENT_TO = UM.LOGIN_NAME inner JOIN " +
" WF_TEAM_STAGE_DET WTSD ON ST.WF_TEAM_ID = WTSD.WF_TEAM_ID AND " +
" ST.SENT_TO_STAGE_ID = WTSD.STAGE_ID " +
" union " +
" SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, " +
" WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
" CASE WHEN ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)>0 THEN " +
" ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2)-ISNULL(HOLD_DURATION,0)" +
" ELSE " +
" ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) END AS TIME_SPENT " +
" , ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) AS TIME_SPENT_ACTUAL " +
" FROM WF_RUN_ROUTING_HISTORY_REV WFRH INNER JOIN " +
" USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
" WHERE (WFRH.SENT_TO_STAGE_ID IS NULL) AND (WFRH.RUN_ID = " + iRunId.ToString() + ") ORDER BY 1,2";
                    }
                    else
                    {
                        // Same direct date subtraction as GetTimeLog's non-SQL Server branch, with
                        // no hold deduction and no TIME_SPENT_ACTUAL column.
                        oQry[0] = "*," +
"SELECT ST.ROUTING_ID,ST.ROUTING_SUB_ID,ST.SENT_TO, UM.USER_NAME, WTSD.STAGE_ID, WTSD.STAGE_NAME, ST.TIME_SPENT FROM " +
"(SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID, WFRH.SENT_TO, WFRH.SENT_TO_STAGE_ID, " +
" ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT, WFRH.WF_TEAM_ID " +
"FROM WF_RUN_ROUTING_HISTORY_REV WFRH " +
" WHERE WFRH.WF_TEAM_ID = " + iTeamId.ToString() + " and WFRH.RUN_ID = " + iRunId.ToString() + " AND WFRH.SENT_TO_STAGE_ID IS NOT NULL) ST" +
" INNER JOIN USER_MSTR UM ON ST.SENT_TO = UM.LOGIN_NAME inner JOIN " +
" WF_TEAM_STAGE_DET WTSD ON ST.WF_TEAM_ID = WTSD.WF_TEAM_ID AND " +
" ST.SENT_TO_STAGE_ID = WTSD.STAGE_ID " +
" union " +
" SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, " +
" WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
" ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT" +
" FROM WF_RUN_ROUTING_HISTORY_REV WFRH INNER JOIN " +
" USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
" WHERE (WFRH.SENT_TO_STAGE_ID IS NULL) AND (WFRH.RUN_ID = " + iRunId.ToString() + ") ORDER BY 1,2";
                    }
                }

                // Team-less case: every history row of the run with a blank STAGE_NAME, as in
                // GetTimeLog.
                if (iTeamId == 0)
                {
                    if (oTools.DB_Type == Enumerators.ControlData.DatabaseType.Sql)
                    {
                        oQry[0] = "*,SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
                            " ROUND(ISNULL(DATEDIFF(mi, WFRH.SENT_DATE, WFRH.LAST_EDITED_ON), 0), 2) TIME_SPENT " +
                            " FROM WF_RUN_ROUTING_HISTORY_REV WFRH INNER JOIN " +
                            " USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
                            " WHERE WFRH.RUN_ID = " + iRunId.ToString() + " ORDER BY 1,2";
                    }
                    else
                    {
                        oQry[0] = "*,SELECT WFRH.ROUTING_ID,WFRH.ROUTING_SUB_ID,WFRH.SENT_TO, UM.USER_NAME, WFRH.SENT_TO_STAGE_ID, '' AS STAGE_NAME, " +
                        " ROUND(ISNULL((WFRH.LAST_EDITED_ON - WFRH.SENT_DATE), 0), 0) TIME_SPENT " +
                        " FROM WF_RUN_ROUTING_HISTORY_REV WFRH INNER JOIN " +
                        " USER_MSTR UM ON WFRH.SENT_TO = UM.LOGIN_NAME " +
                        " WHERE WFRH.RUN_ID = " + iRunId.ToString() + " ORDER BY 1,2";
                    }
                }

                // An empty result again gives -1 with the "no time log" message, although the
                // first query found the run.
                iReturn = oTools.GetData(oTools.Native, oQry, ref roDsTimeLog, ref rsErr);

                if ((iReturn != 1) || (roDsTimeLog == null) || (roDsTimeLog.Tables.Count < 1) || (roDsTimeLog.Tables[0].Rows.Count < 1))
                {
                    iReturn = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7281"), 2222400, true); //No TimeLog Available.

                    goto Retry;
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            oTools.Msg();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return iReturn;
        }
        #endregion

        #region "User Exists Methods ********************************************"

        /// <summary>
        /// Sets bExists to true when sLoginName appears in any of these sets: stage resources of
        /// runs with STATUS 0, team resource details of any team, or senders and recipients in the
        /// routing history of runs with STATUS 0. On query failure it returns -1 and bExists keeps
        /// the caller's value. Unlike the time-log readers, it shows no status message and sets no
        /// cursor.
        /// </summary>
        public Int32 UserExists(string sLoginName, ref Boolean bExists, ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            DataSet oResult = new DataSet();
            try
            {
                // A null sLoginName makes Trim throw, which the catch turns into -1. The text
                // produced by CompileSQL is what goes into the query literal, and an empty result
                // is rejected before any query runs.
                sLoginName = oTools.CompileSQL(sLoginName.Trim());
                if(sLoginName == "")
                {
					iReturn = -1;
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7379"), 2222401, true); //Invalid LoginName.
					goto Retry;
                }

                // DISTINCT over the union gives at most one row for a match; the code below only
                // checks whether any row exists.
                oQry[0]="*," + 
"SELECT DISTINCT LOGIN_NAME FROM " +
"(SELECT WRSRL.LOGIN_NAME " +
" FROM WF_RUN WR INNER JOIN WF_RUN_STAGE_RES_LIST " +
" WRSRL ON WR.RUN_ID = WRSRL.RUN_ID " +
" WHERE (WR.STATUS = 0) " +
" UNION " +
" select LOGIN_NAME FROM WF_TEAM_RES_DET " +
" UNION " +
" SELECT WRRH.SENT_BY " +
" FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY WRRH " +
"  ON WR.RUN_ID = WRRH.RUN_ID " +
" WHERE (WR.STATUS = 0) " +
" UNION " +
" SELECT WRRH.SENT_TO " +
" FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY WRRH " +
"  ON WR.RUN_ID = WRRH.RUN_ID " +
" WHERE (WR.STATUS = 0))WF where WF.LOGIN_NAME = N'" + sLoginName + "'";

                iReturn = oTools.GetData(oTools.Native, oQry, ref oResult, ref rsErr);

                // When the query fails, rsErr keeps whatever GetData wrote there and no further
                // message is added.
                if ((iReturn != 1) || (oResult == null)
                    || (oResult.Tables.Count < 1))
                {
                    iReturn = -1;
                    goto Retry;
                }

                if (oResult.Tables[0].Rows.Count < 1)
                {
                    bExists = false;
                }
                else
                {
                    bExists = true;
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            return iReturn;
        }

        #endregion

        #region "isHeld"
        /// <summary>
        /// Asks the database function WF_ISHELD about one routing id and reads the single value it
        /// returns. An empty or NULL value means not held; anything else means held, and that value
        /// is returned as sHeldBy.
        /// </summary>
        public Int32 isHeld(Int32 iRoutId, ref Boolean bHeld, ref string sHeldBy, ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            DataSet oResult = new DataSet();

            if(iRoutId < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6891"), 2222402, true);//Invalid RoutingId.
                goto Retry; 
            }
            try
            {
                // The routing id is an Int32, so it goes into the call without quoting.
                oQry[0] = "*,select dbo.WF_ISHELD(" + iRoutId + ")";

                iReturn = oTools.GetData(oTools.Native, oQry, ref oResult, ref rsErr);

                if ((iReturn != 1) || (oResult == null)
                    || (oResult.Tables.Count < 1) || (oResult.Tables[0].Rows.Count<1))
                {
                    iReturn = -1;
                    // The generic failure message is used only when GetData left rsErr empty, so a
                    // more specific error from GetData is kept.
                    if(rsErr == "")
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5693"), 2222403, true);//Failed to checkIsHeld
                    }
                    goto Retry;
                }

                // DBNull.ToString gives "", so a NULL result counts as not held. On that path
                // sHeldBy keeps whatever value the caller passed in.
                if (oResult.Tables[0].Rows[0][0].ToString().Trim() == "")
                {
                    bHeld = false;
                }
                else
                {
                    bHeld = true;
                    if (oResult.Tables[0].Rows[0][0].ToString().Trim() != "")
                    {
                        sHeldBy= oResult.Tables[0].Rows[0][0].ToString().Trim();
                    }
                    else
                    {
                        sHeldBy = "";
                    }
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            return iReturn;
        }
        #endregion

        #region "HasWorkFlow"

        /// <summary>
        /// Looks up workflow runs for one object by id and type code. bHasWF tells whether any
        /// WF_RUN row exists, and isNotActive carries the STATUS of the first row, or 1 when there
        /// is none.
        /// </summary>
        public Int32 HasWorkFlow(Int32 iObjId, string sObjType, ref Boolean bHasWF, ref Int32 isNotActive, ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            DataSet oResult = new DataSet();

            if (iObjId < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222404, true);//Invalid object_Id.
                goto Retry;
            }
            // Only these seven type codes pass, and the comparison is case-sensitive, so "doc" is
            // rejected. The id check and the type check use the same message key with different
            // numbers.
            if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222405, true);//Invalid object Type.
                goto Retry;
            }
            try
            {
                // There is no ORDER BY, so if an object has several runs, the STATUS that is read
                // comes from whichever row the database returns first.
                oQry[0] = "*,select RUN_ID,STATUS from WF_RUN WHERE OBJECT_ID = " + iObjId.ToString() + " and OBJECT_TYPE = N'" + sObjType.ToString() +"'";
                iReturn = oTools.GetData(oTools.Native, oQry, ref oResult, ref rsErr);

                if ((iReturn != 1) || (oResult == null)
                    || (oResult.Tables.Count < 1))
                {
                    iReturn = -1;
                    goto Retry;
                }

                // With no run, isNotActive is forced to 1, the same value a run with STATUS 1
                // would give, so callers must read bHasWF to tell the two apart.
                if (oResult.Tables[0].Rows.Count<1)
                {
                    bHasWF=false;
                    isNotActive=1;
                }
                else
                {
                    bHasWF=true;
                    // A NULL STATUS turns into "", and Convert.ToInt32 throws FormatException on
                    // it, which ends in the catch with -1.
                    isNotActive = Convert.ToInt32(oResult.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            return iReturn;
        }
        /// <summary>
        /// Works like the single-object HasWorkFlow and also sets bHasGuidedWF, which is true only
        /// when GUIDED_UNGUIDED on the first returned row is exactly 1.
        /// </summary>
        public Int32 HasWorkFlowIsGuidedWorkflow(Int32 iObjId, string sObjType, ref Boolean bHasWF, ref bool bHasGuidedWF, ref Int32 isNotActive, ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            DataSet oResult = new DataSet();
            if (iObjId < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222404, true);//Invalid object_Id.
                goto Retry;
            }
            if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222405, true);//Invalid object Type.
                goto Retry;
            }
            try
            {
                oQry[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId.ToString() + " and OBJECT_TYPE = N'" + sObjType.ToString() + "'";
                iReturn = oTools.GetData(oTools.Native, oQry, ref oResult, ref rsErr);

                if ((iReturn != 1) || (oResult == null)
                    || (oResult.Tables.Count < 1))
                {
                    iReturn = -1;
                    goto Retry;
                }

                if (oResult.Tables[0].Rows.Count < 1)
                {
                    bHasWF = false;
                    bHasGuidedWF = false;
                    isNotActive = 1;
                }
                else
                {
                    bHasWF = true;
                    isNotActive = Convert.ToInt32(oResult.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    // DBNull is tested first because Convert.ToInt32 throws on it, and && stops
                    // before that call. Any other value, such as 0 or 2, counts as unguided.
                    if (oResult.Tables[0].Rows[0]["GUIDED_UNGUIDED"] != DBNull.Value && Convert.ToInt32(oResult.Tables[0].Rows[0]["GUIDED_UNGUIDED"]) == 1)
                    {
                        bHasGuidedWF = true;
                    }
                    else
                    {
                        bHasGuidedWF = false;
                    }
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            return iReturn;
        }
        /// <summary>
        /// Batch form: collects object ids from column sObjectFileldName of the first table, then
        /// fills oDsObjectsIds with OBJECT_ID, RUN_ID, STATUS and WF_TEAM_ID for every WF_RUN row
        /// whose object matches one of them and sObjType. Objects without a run simply have no row,
        /// and an empty result table still returns 1. It leaves through direct returns instead of a
        /// Retry label.
        /// </summary>
        public Int32 HasWorkFlow(DataSet oDsObjtIds, string sObjectFileldName, string sObjType, ref DataSet oDsObjectsIds,ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            string sObjtIds = string.Empty;
            StringBuilder oSb = new StringBuilder();
            if (oDsObjtIds != null && oDsObjtIds.Tables.Count > 0 && oDsObjtIds.Tables[0].Rows.Count > 0)
            {
                // Ids are collected before the try, so an exception here, for example from a
                // column name the table lacks, reaches the caller instead of being logged.
                foreach (DataRow odr in oDsObjtIds.Tables[0].Rows)
                {
                    Int64 lObjId;
                    // Values that do not parse as Int64 are skipped without notice. Example: "12",
                    // "abc" and " 40 " become "12,40,", and the trailing comma is cut off.
                    // Duplicate ids are kept.
                    if (Int64.TryParse(odr[sObjectFileldName].ToString().Trim(), out lObjId))
                    {
                        oSb.Append(lObjId.ToString() + ",");
                    }
                }
                if (oSb.Length > 0)
                {
                    sObjtIds = oSb.ToString().Substring(0, oSb.Length - 1);
                }
            }
            // The ids are checked before the type, so when both are bad the caller gets the
            // invalid-object-id message.
            if (sObjtIds == string.Empty || sObjtIds.Length == 0)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222404, true);//Invalid object_Id.
                return iReturn;
            }
            if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222405, true);//Invalid object Type.
                return iReturn;
            }
            try
            {
                // Every id was parsed as Int64, so the IN list holds only numbers separated by
                // commas.
                oQry[0] = "*,select OBJECT_ID , RUN_ID,STATUS,WF_TEAM_ID from WF_RUN WHERE OBJECT_ID IN (" + sObjtIds + ") and OBJECT_TYPE = N'" + sObjType.ToString() + "'";
                iReturn = oTools.GetData(oTools.Native, oQry, ref oDsObjectsIds, ref rsErr);
                if ((iReturn != 1) || (oDsObjectsIds == null) || (oDsObjectsIds.Tables.Count < 1))
                {
                    iReturn = -1;
                    return iReturn;
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
                return iReturn;
            }
            return iReturn;
        }
        #endregion

        /// <summary>
        /// Sets bIsInReceiptStage to true when the logged-in user, oTools.LoginName, has a routing
        /// entry with STATUS 0 and ROUTE_SUB_TYPE 2 in a stage flagged RECEIPT_STAGE 1. The entry
        /// may belong to a run on the document itself or on a task linked to it.
        /// </summary>
        public Int32 WorkflowIsInReceiptStage(Int32 iDoc_ID, ref Boolean bIsInReceiptStage, ref string rsErr)
        {
            Int32 iReturn = 1;
            String[] oQry = new String[1];
            DataSet oResult = new DataSet();

            if (iDoc_ID < 1)
            {
                iReturn = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222404, true);//Invalid object_Id.
                goto Retry;
            }
            try
            {
                // The first half matches DOC runs whose object id is the document. The second half
                // matches TSK runs whose task links to the document through WBS_OBJECTS with
                // OBJECT_TYPE 0 and LINK_TYPE 0. In both halves the stage row must match the run's
                // team and the entry's SENT_TO_STAGE_ID.
                oQry[0] = "*," +
                    "SELECT DISTINCT DI.IDOC_ID,1 AS RECEIPT_STAGE FROM  " +
                    "WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY WRH ON WRH.RUN_ID=WR.RUN_ID " +
                    "AND WRH.STATUS=0 " +
                    "INNER JOIN WF_TEAM_STAGE_DET WFTS ON WFTS.WF_TEAM_ID=WR.WF_TEAM_ID " +
                    "AND WFTS.STAGE_ID=WRH.SENT_TO_STAGE_ID " +
                    "INNER JOIN DOC_INFO DI ON DI.IDOC_ID=WR.OBJECT_ID " +
                    "WHERE DI.IDOC_ID= " + iDoc_ID + " " +
                    "AND WR.OBJECT_TYPE='DOC' " +
                    "AND WRH.ROUTE_SUB_TYPE=2 " +
                    "AND WFTS.RECEIPT_STAGE=1 " +
                    "AND WRH.SENT_TO=N'"+oTools.CompileSQL(oTools.LoginName)+"' "+
                    "UNION "+
                    "SELECT DISTINCT DI.IDOC_ID,1 AS RECEIPT_STAGE FROM  "+
                    "WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY WRH ON WRH.RUN_ID=WR.RUN_ID "+
                    "AND WRH.STATUS=0 "+
                    "INNER JOIN WF_TEAM_STAGE_DET WFTS ON WFTS.WF_TEAM_ID=WR.WF_TEAM_ID "+
                    "AND WFTS.STAGE_ID=WRH.SENT_TO_STAGE_ID "+
                    "INNER JOIN WBS_OBJECTS WO ON WO.TASK_ID=WR.OBJECT_ID AND WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0 "+
                    "INNER JOIN DOC_INFO DI ON DI.IDOC_ID=WO.OBJECT_ID "+
                    "WHERE DI.IDOC_ID= " + iDoc_ID + "  "+
                    "AND WR.OBJECT_TYPE='TSK' "+
                    "AND WRH.ROUTE_SUB_TYPE=2 "+
                    "AND WFTS.RECEIPT_STAGE=1 "+
                    "AND WRH.SENT_TO=N'" + oTools.CompileSQL(oTools.LoginName) + "'";

                iReturn = oTools.GetData(oTools.Native, oQry, ref oResult, ref rsErr);

                if ((iReturn != 1) || (oResult == null)
                    || (oResult.Tables.Count < 1))
                {
                    iReturn = -1;
                    goto Retry;
                }

                // Any returned row means true; the selected columns themselves are never read.
                if (oResult.Tables[0].Rows.Count < 1)
                {
                    bIsInReceiptStage = false;
                }
                else
                {
                    bIsInReceiptStage = true;
                }
            }
            catch (System.Exception Ex)
            {
                iReturn = -1;
                rsErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "cWorkFlows", "Workflow");
                }
                catch
                {
                }
            }
        Retry:
            return iReturn;
        }
    }
}
