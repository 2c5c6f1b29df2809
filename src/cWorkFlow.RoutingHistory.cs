/*
 * Reads workflow routing data through oTools.GetData: each method builds a SQL string, runs it,
 * and reports back through an Enumerators.RETVAL status plus ref outputs. GetRoutHistory is the
 * main path. It checks the object id and type, resolves a run id and a team id through GetRunId
 * and GetTeamId, and builds a per-routing duration subquery for the configured database type. It
 * then fills a DataSet with one of two history queries. The remaining methods each read one scalar
 * from a database function or table and map it into a ref value. Exceptions are caught in each
 * method and turned into Failure, and every log call is wrapped so that a logging error cannot
 * escape.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Shared;
using Utilities;
using Lassalle.Flow;
using PEC = Shared.Enumerators.ControlData;
using Drawing = System.Drawing;

namespace Workflow
{
   public partial class cWorkFlow
	{
		/// <summary>
		/// Returns Success only when a run and a team resolve and the history query yields at least
		/// one row; every other outcome returns Failure. All paths reach FINISH, where the status
		/// message and wait cursor set below are reset.
		/// </summary>
		public int GetRoutHistory(int iObjId, string sObjType, 
			ref DataSet oDsRoutHist, ref string rsErr)
		{
			int r_iRetVal = (int)Enumerators.RETVAL.Success;
			int iRunId = 0,iTeamId = 0;
            string sQTime = "";

			// .. Request string array
            string[] sRequestData = new string[1];

			// The message and wait cursor are undone at FINISH, which every branch reaches by goto
			// or by falling through, including the validation failures and the catch.
			oTools.Msg("Initializing...");
			Cursor.Current = Cursors.WaitCursor;

			// Ids below the first valid record id, or a null type, are rejected before any
			// database work.
			if (iObjId < (int)Enumerators.DBConstants.RecordIdCommencesOn || sObjType == null)
			{
				r_iRetVal = (int)Enumerators.RETVAL.Failure;
				rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6269"),
					(int)Enumerators.ErrorTypes.InvalidInputParamsForRoutingHistory, true );
			}
            else if (sObjType != "DOC" && sObjType != "DCR"
                && sObjType != "DCN" && sObjType != "TSK"
                && sObjType != "PRT" && sObjType != "BOM")
            {
                // The six accepted codes are compared exactly, so lowercase or padded codes fail
                // here.
                r_iRetVal = (int)Enumerators.RETVAL.Failure;
                rsErr = oTools.GetMessage(
                    "Input value for Object Type can only be any one of these - 'DOC','DCN','DCR','TSK','PART','BOM'",
                    (int)Enumerators.ErrorTypes.InvalidObjectTypeForRoutingHistory, true);
            }
			else
			{
				try
				{
					// Get Run id from WF_RUN
					r_iRetVal = GetRunId(iObjId, sObjType, ref iRunId, ref rsErr);

					// Any status other than Success from GetRunId is normalised to Failure; iRunId
					// is only used after this check, as a literal in every query below.
					if (r_iRetVal != (int)Enumerators.RETVAL.Success)
					{
						r_iRetVal = (int)Enumerators.RETVAL.Failure;
						goto FINISH;
					}

					// The team id decides which history query is built: 0 selects the unguided
					// query, and a positive id selects the stage-aware union.
					r_iRetVal = GetTeamId(iObjId, sObjType, ref iTeamId, ref rsErr);
					if (r_iRetVal != (int)Enumerators.RETVAL.Success)
					 {
						 r_iRetVal = (int)Enumerators.RETVAL.Failure;
						 goto FINISH;
					 }

                    // Only this duration subquery switches with the database type; the history
                    // queries that wrap it use T-SQL syntax (ISNULL, OUTER APPLY, bracketed
                    // aliases) in both cases.
                    if (oTools.DB_Type == PEC.DatabaseType.Native)
					{
                        // Sums DURATION_IN_MINS per routing entry of the run and formats the total
                        // as HH:MM, padding one-digit parts with a leading zero. For example, 125
                        // minutes gives 125/60 = 2 → '02' and 125%60 = 5 → '05', so '02:05'. Rows
                        // with APPROVED of 2 or more are left out of the sum. The result is
                        // aliased TS so both history queries can join it on ROUTING_ID and
                        // ROUTING_SUB_ID.
                        sQTime = " (SELECT ROUTING_ID,ROUTING_SUB_ID,RUN_ID, HOURS + ':' + MINS DUR_HH_MM FROM " +
						" (select ROUTING_ID,ROUTING_SUB_ID,RUN_ID, " +
						" CASE LEN(CAST(SUM(DURATION_IN_MINS)/60 AS VARCHAR)) " +
						" WHEN 1 THEN '0' + CAST(SUM(DURATION_IN_MINS)/60 AS VARCHAR) " +
						" WHEN 2 THEN " +
						" CAST(SUM(DURATION_IN_MINS)/60 AS VARCHAR) " +
						" END HOURS , " +
						" CASE LEN(CAST(SUM(DURATION_IN_MINS)%60 AS VARCHAR)) " +
						" WHEN 1 THEN '0' + CAST(SUM(DURATION_IN_MINS)%60 AS VARCHAR) " +
						" WHEN 2 THEN " +
						" CAST(SUM(DURATION_IN_MINS)%60 AS VARCHAR) " +
						" END MINS " +
						" FROM TIME_SHEET_MST " +
						" where APPROVED < 2 " +
						" GROUP BY ROUTING_ID,ROUTING_SUB_ID,RUN_ID HAVING "
						+ " RUN_ID = " + iRunId +") TS1) TS ";
					}
					else
					{
                        // TRUNC on hours matches the integer division in the other branch, so a
                        // total such as 90 minutes gives "01:30" in both for the
                        // same data.
                        sQTime = " (SELECT ROUTING_ID,ROUTING_SUB_ID,RUN_ID, HOURS || ':' || MINS DUR_HH_MM FROM " +
						" (select ROUTING_ID,ROUTING_SUB_ID,RUN_ID, " +
						" CASE LENGTH(TO_CHAR(TRUNC(SUM(DURATION_IN_MINS)/60),0)) " +
						" WHEN 1 THEN '0' || TO_CHAR(TRUNC(SUM(DURATION_IN_MINS)/60),0) " +
						" WHEN 2 THEN " +
						" TO_CHAR(TRUNC(SUM(DURATION_IN_MINS)/60),0) " +
						" END HOURS , " +
						" CASE LENGTH(TO_CHAR(MOD(SUM(DURATION_IN_MINS),60))) " +
						" WHEN 1 THEN '0' || TO_CHAR(MOD(SUM(DURATION_IN_MINS),60)) " +
						" WHEN 2 THEN " +
						" TO_CHAR(MOD(SUM(DURATION_IN_MINS),60)) " +
						" END MINS " +
						" FROM TIME_SHEET_MST " +
						" where APPROVED < 2 " +
						" GROUP BY ROUTING_ID,ROUTING_SUB_ID,RUN_ID HAVING RUN_ID = " + iRunId + ") TS1) TS ";
					}

					//Get Routing History info
					if (iTeamId == 0)
					{
                        // Unguided history: RHUG gathers each routing row of the run with sender
                        // and receiver names from USER_MSTR. Comments are replaced by
                        // MESSAGE_CONTENT_MASTER text where an id matches, and LAST_EDITED_ON is
                        // kept only when STATUS is above 0. CLIP is 1 for routing entries with
                        // DOC_INFO_ASSO rows in this run and NULL otherwise, because the grouped
                        // count is never 0 and the join is outer. A missing duration shows as
                        // '00:00'.
                        sRequestData[0] = "*,SELECT RHUG.ROUTING_ID, RHUG.ROUTING_SUB_ID," +
						"RHUG.FROM_ROUTING_ID, RHUG.FROM_ROUTING_SUB_ID, RHUG.FROM_STAGE_ID, " +
                        " CLIP.CLIP,RHUG.SENT_TO, RHUG.SENT_TO+'('+RHUG.USER_NAME+')'[SENTTO],RHUG.USER_NAME,RHUG.SENT_BY, RHUG.SENT_BY+'('+RHUG.BY_USER_NAME+')'[SENTBY], " +
						"RHUG.BY_USER_NAME,RHUG.SENT_DATE,RHUG.STATUS, " +
                        "RHUG.ROUTING_COMMENTS, RHUG.RECEIVERS_COMMENTS, " +
						" RHUG.LAST_EDITED_ON, RHUG.REQUEST,RHUG.PERCENT_USER_COMPLETED,RHUG.USER_PERCENT_DESC, " +
                        " isnull(RHUG.DUR_HH_MM, '00:00') DUR_HH_MM, REASSIGN_DETAILS, convert ( varchar ,CHECK_OUT_DURATION) as CHECK_OUT_DURATION " +
                         " FROM  (SELECT WRH.ROUTING_ID,WRH.ROUTING_SUB_ID,WRH.FROM_ROUTING_ID, WRH.FROM_ROUTING_SUB_ID, WRH.FROM_STAGE_ID, WRH.SENT_TO," +
                        "UM1.USER_NAME, WRH.SENT_BY, UM2.USER_NAME BY_USER_NAME," +
                        "WRH.SENT_DATE, WRH.STATUS, ISNULL(MCM.MESSAGE_CONTENT,WRH.ROUTING_COMMENTS) ROUTING_COMMENTS, " +
                        "ISNULL(MCMR.MESSAGE_CONTENT,WRH.RECEIVERS_COMMENTS) RECEIVERS_COMMENTS , " +
                        " CASE WHEN WRH.STATUS = 0 THEN NULL WHEN WRH.STATUS > 0 THEN WRH.LAST_EDITED_ON END LAST_EDITED_ON, WRH.REQUEST,WRH.PERCENT_USER_COMPLETED,WRH.USER_PERCENT_DESC,TS.DUR_HH_MM, SEQUENCE," +
                        "PLAN_DATE, REASSIGN_DETAILS ,CHECK_OUT_DURATION " +
                        " FROM WF_RUN_ROUTING_HISTORY WRH " +
                        " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.ROUTING_COMMENTS_ID\t)MCM " + 
                        " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.RECEIVERS_COMMENTS_ID)MCMR " + 
                        " LEFT OUTER JOIN " + sQTime + " ON " +
						"WRH.ROUTING_ID = TS.ROUTING_ID AND WRH.ROUTING_SUB_ID = TS.ROUTING_SUB_ID " +
						" LEFT OUTER JOIN USER_MSTR UM1 " +
						" ON WRH.SENT_TO = UM1.LOGIN_NAME LEFT OUTER JOIN USER_MSTR UM2 " +
						" ON WRH.SENT_BY = UM2.LOGIN_NAME" +
						" WHERE WRH.RUN_ID = " + iRunId +" ) RHUG " +
						" LEFT OUTER JOIN " +
						" (SELECT ROUTING_ID, ROUTING_SUB_ID, CASE WHEN COUNT(*) = 0 THEN 0 ELSE 1 END CLIP " +
						" FROM DOC_INFO_ASSO DIA WHERE RUN_ID = " + iRunId +
						" GROUP BY ROUTING_ID, ROUTING_SUB_ID)CLIP " +
						" ON RHUG.ROUTING_ID = CLIP.ROUTING_ID AND RHUG.ROUTING_SUB_ID = CLIP.ROUTING_SUB_ID" +
						" ORDER BY ROUTING_ID, ROUTING_SUB_ID";
					}

					//Get Routing History info
					if (iTeamId > 0)
					{
                        // Guided history is a UNION of two halves that must keep the same column
                        // count and order. The first half covers rows sent to a stage and
                        // inner-joins WF_TEAM_STAGE_DET, so a row whose stage is not in the run's
                        // team drops out. The second half covers rows with no target stage and
                        // fills both stage names with ''. UNION also drops rows identical in every
                        // column, and ORDER BY 1,2 sorts the combined result by routing id and sub
                        // id.
                        sRequestData[0] = "*,SELECT RHGC.ROUTING_ID, RHGC.ROUTING_SUB_ID,"+
						"RHGC.FROM_ROUTING_ID, RHGC.FROM_ROUTING_SUB_ID, RHGC.FROM_STAGE_ID, RHGC.CLIP," +
						"RHGC.SENT_TO_STAGE_ID, RHGC.SEQUENCE,RHGC.PLAN_DATE, " +
                        "ISNULL(WTSD.STAGE_NAME,'') AS STAGE_NAME, "+
						"RHGC.SENT_TO,  " +
                        "RHGC.SENT_TO+'('+RHGC.USER_NAME+')'[SENTTO], RHGC.USER_NAME," +
                        "RHGC.SENT_BY, RHGC.SENT_BY+'('+RHGC.BY_USER_NAME+')'[SENTBY], RHGC.BY_USER_NAME," +
						" RHGC.SENT_DATE,RHGC.STATUS, " +
                        "RHGC.ROUTING_COMMENTS,RHGC.RECEIVERS_COMMENTS," +
						"RHGC.RUN_ID, RHGC.WF_TEAM_ID, " +
						" RHGC.LAST_EDITED_ON, RHGC.REQUEST, " +
						"ISNULL(WTSD2.STAGE_NAME,'') AS FROM_STAGE_NAME, RHGC.PERCENT_USER_COMPLETED,RHGC.USER_PERCENT_DESC, " +
                        "isnull(RHGC.DUR_HH_MM,'00:00') DUR_HH_MM, REASSIGN_DETAILS, HELD_DETAILS,RHGC.OPERATION_TYPE ,convert ( varchar ,CHECK_OUT_DURATION) as CHECK_OUT_DURATION " +
						" FROM " +
						" (SELECT WRH.ROUTING_ID, WRH.ROUTING_SUB_ID,WRH.FROM_ROUTING_ID, " +
						"WRH.FROM_ROUTING_SUB_ID, CLIP.CLIP,WRH.SENT_TO_STAGE_ID, " +
						"WRH.SENT_TO, WRH.SENT_TO+'('+UM.USER_NAME+')'[SENTTO], UM.USER_NAME," +
						"WRH.SENT_BY, WRH.SENT_BY+'('+UM1.USER_NAME+')'[SENTBY], UM1.USER_NAME BY_USER_NAME," +
						" WRH.SENT_DATE, WRH.STATUS,  "
                        + "ISNULL(MCM.MESSAGE_CONTENT,WRH.ROUTING_COMMENTS) ROUTING_COMMENTS, " 
                        +"ISNULL(MCMR.MESSAGE_CONTENT,WRH.RECEIVERS_COMMENTS) RECEIVERS_COMMENTS , " +
						"WRH.RUN_ID,WR.WF_TEAM_ID, " +
						" CASE WHEN WRH.STATUS = 0 THEN NULL WHEN WRH.STATUS > 0 THEN WRH.LAST_EDITED_ON END as LAST_EDITED_ON, " +
						"WRH.REQUEST,WRH.FROM_STAGE_ID,WRH.PERCENT_USER_COMPLETED,WRH.USER_PERCENT_DESC," +
                        "TS.DUR_HH_MM, SEQUENCE,PLAN_DATE, REASSIGN_DETAILS,HELD_DETAILS, " +
						"  WRH.ROUTE_SUB_TYPE AS OPERATION_TYPE ,CHECK_OUT_DURATION " +
						" FROM WF_RUN_ROUTING_HISTORY WRH " +
                        " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.ROUTING_COMMENTS_ID\t)MCM "+
                        " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.RECEIVERS_COMMENTS_ID)MCMR "+ 
						" INNER JOIN WF_RUN WR ON WRH.RUN_ID  = WR.RUN_ID  LEFT OUTER JOIN " + sQTime + " ON " +
						"WRH.ROUTING_ID = TS.ROUTING_ID AND WRH.ROUTING_SUB_ID = TS.ROUTING_SUB_ID " +
						" LEFT OUTER JOIN USER_MSTR UM " +
						"ON WRH.SENT_TO = UM.LOGIN_NAME " +
						"LEFT OUTER JOIN " +
						"USER_MSTR UM1 " +
						"ON WRH.SENT_BY = UM1.LOGIN_NAME " +
						"LEFT OUTER JOIN " +
						" (SELECT ROUTING_ID, ROUTING_SUB_ID, CASE WHEN COUNT(*) = 0 THEN 0 ELSE 1 END as CLIP " +
						" FROM DOC_INFO_ASSO WHERE (RUN_ID = " + iRunId + " )" +
						"GROUP BY ROUTING_ID, ROUTING_SUB_ID) CLIP " +
						" ON WRH.ROUTING_ID = CLIP.ROUTING_ID and WRH.ROUTING_SUB_ID = CLIP.ROUTING_SUB_ID " +
						"WHERE (WRH.RUN_ID = " + iRunId + " ) AND " +
						" (WRH.SENT_TO_STAGE_ID IS NOT NULL))RHGC " +
						"INNER JOIN WF_TEAM_STAGE_DET WTSD " +
						"ON " +
						" RHGC.WF_TEAM_ID = WTSD.WF_TEAM_ID AND RHGC.SENT_TO_STAGE_ID = WTSD.STAGE_ID " +
						" LEFT OUTER JOIN WF_TEAM_STAGE_DET WTSD2 " +
						"ON RHGC.WF_TEAM_ID = WTSD2.WF_TEAM_ID " +
						" AND RHGC.FROM_STAGE_ID = WTSD2.STAGE_ID " + 
						" UNION " +
						" SELECT WRH.ROUTING_ID,WRH.ROUTING_SUB_ID,WRH.FROM_ROUTING_ID, WRH.FROM_ROUTING_SUB_ID,WRH.FROM_STAGE_ID, " +
						"CLIP.CLIP,WRH.SENT_TO_STAGE_ID,WRH.SEQUENCE,WRH.PLAN_DATE, " +
						" '' AS STAGE_NAME, WRH.SENT_TO, WRH.SENT_TO+'('+UM.USER_NAME+')'[SENTTO], UM.USER_NAME," +
						" WRH.SENT_BY, WRH.SENT_BY+'('+UM1.USER_NAME+')'[SENTBY], UM1.USER_NAME BY_USER_NAME," +
						" WRH.SENT_DATE,"+
						" WRH.STATUS, " +
                        "ISNULL(MCM.MESSAGE_CONTENT,WRH.ROUTING_COMMENTS) ROUTING_COMMENTS, " 
                        +"ISNULL(MCMR.MESSAGE_CONTENT,WRH.RECEIVERS_COMMENTS) RECEIVERS_COMMENTS , " +
						"WRH.RUN_ID, WR.WF_TEAM_ID, " +
						" CASE WHEN WRH.STATUS = 0 THEN NULL WHEN WRH.STATUS > 0 THEN WRH.LAST_EDITED_ON END as LAST_EDITED_ON, " +
						"WRH.REQUEST, '' AS FROM_STAGE_NAME,WRH.PERCENT_USER_COMPLETED,WRH.USER_PERCENT_DESC,isnull(TS.DUR_HH_MM,'00:00') DUR_HH_MM, REASSIGN_DETAILS ,HELD_DETAILS, " +
						"WRH.ROUTE_SUB_TYPE AS OPERATION_TYPE, convert ( varchar ,CHECK_OUT_DURATION) as CHECK_OUT_DURATION   FROM " +
						" USER_MSTR UM RIGHT OUTER JOIN (SELECT ROUTING_ID, ROUTING_SUB_ID, CASE WHEN COUNT(*) = 0 THEN 0 ELSE 1 END as CLIP " +
						"FROM DOC_INFO_ASSO  WHERE (RUN_ID = " + iRunId + " ) " +
						"GROUP BY ROUTING_ID, ROUTING_SUB_ID)  CLIP RIGHT OUTER JOIN WF_RUN_ROUTING_HISTORY WRH " +
						"ON  CLIP.ROUTING_SUB_ID = WRH.ROUTING_SUB_ID AND CLIP.ROUTING_ID =  WRH.ROUTING_ID " +
                        " OUTER APPLY (SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.ROUTING_COMMENTS_ID\t)MCM "+
                        " OUTER APPLY (SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER  WHERE MESSAGE_CONTENT_ID=WRH.RECEIVERS_COMMENTS_ID)MCMR "+ 
						" LEFT OUTER JOIN " + sQTime + " ON WRH.ROUTING_ID = TS.ROUTING_ID AND WRH.ROUTING_SUB_ID = TS.ROUTING_SUB_ID " +
						" LEFT OUTER JOIN WF_RUN WR ON WR.RUN_ID=WRH.RUN_ID " +
						" LEFT OUTER JOIN USER_MSTR UM1 ON WRH.SENT_BY = UM1.LOGIN_NAME ON " +
						" UM.LOGIN_NAME = WRH.SENT_TO WHERE (WRH.SENT_TO_STAGE_ID IS NULL) AND (WRH.RUN_ID = " + iRunId + " ) ORDER BY 1,2";
					}
				
					// The single query in the request array fills oDsRoutHist; a GetData failure
					// replaces rsErr with the routing history failure message.
					r_iRetVal = oTools.GetData(oTools.Native, sRequestData, 
						ref oDsRoutHist, ref rsErr);
					
					if (r_iRetVal != (int)Enumerators.RETVAL.Success)
					{
						r_iRetVal = (int)Enumerators.RETVAL.Failure;
						rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5545"),
							(int)Enumerators.ErrorTypes.GetRoutingHistoryFailure, true );
						goto FINISH;
					}

					// A run with no routing rows is treated as Failure rather than an empty
					// success, so on Success callers can rely on Tables[0] having at least one
					// row.
					if ((oDsRoutHist == null || oDsRoutHist.Tables.Count < 1) || (oDsRoutHist.Tables[0].Rows.Count < 1))
					{
						r_iRetVal = (int)Enumerators.RETVAL.Failure;
						rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5545"),
							(int)Enumerators.ErrorTypes.WFNullRoutingHistory, true );
						goto FINISH;
					}
				}
				catch(Exception oEx)
				{
					// Any exception, including one thrown inside GetRunId or GetTeamId, becomes
					// Failure with its message in rsErr.
					r_iRetVal = (int)Enumerators.RETVAL.Failure;
					rsErr =oEx.Message;
					try
					{
						oTools.ErrorLog(oEx.ToString(),oEx.Message,"","cWorkFlows","Workflow");
					}
					catch{}
				}
			}

		
		FINISH:

			oTools.Msg();
			Cursor.Current = Cursors.Default;

			return r_iRetVal;
		}

		/// <summary>
		/// Asks WF_IS_LAST_USER_IN_SEQUENCE about the given routing, login and sequence, and casts
		/// its first cell to SequenceStatus. Errors are shown in a message box and logged, and only
		/// the return value tells the caller that the call failed.
		/// </summary>
		public int IsLastUserInSequence(int iRoutingID, string sLoginName, ref SequenceStatus eSeqenceStatus, int iSelectedSequence)
        {
            string[] r_sRequestData = new string[1];
            int r_iRetVal = (int)Enumerators.RETVAL.Failure;
            string sMessage = "";
            DataSet oDsSequenceResult = null;

            try
            {
				// Set before the query, so an empty result, or any failure after this point,
				// leaves LastUser in the ref value.
				eSeqenceStatus = SequenceStatus.LastUser;

				// Single quotes in the login are doubled so the name stays inside the N'...'
				// literal; a null login is sent as an empty string.
				r_sRequestData[0] = "*, SELECT dbo.[WF_IS_LAST_USER_IN_SEQUENCE](" + iRoutingID + ",N'" + (sLoginName ?? "").Replace("'", "''") + "'," + iSelectedSequence + ")";

				r_iRetVal = oTools.GetData(oTools.Native, r_sRequestData, ref oDsSequenceResult, ref sMessage);
				if (r_iRetVal != (int)Enumerators.RETVAL.Success)
					throw new Exception(sMessage);

				if (oDsSequenceResult != null && oDsSequenceResult.Tables.Count > 0 && oDsSequenceResult.Tables[0].Rows.Count > 0)
				{
					// The cell is read as text and parsed, so a DBNull or non-numeric value throws
					// here and ends in the catch.
					eSeqenceStatus = (SequenceStatus)Convert.ToInt32(oDsSequenceResult.Tables[0].Rows[0][0].ToString());
				}
			
				return (int)Enumerators.RETVAL.Success;
			}
			catch (Exception oEx)
			{
				MessageBox.Show(oEx.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(oEx.ToString(),oEx.Message,"","cWorkFlows","Workflow");
				}
				catch{}

				return (int)Enumerators.RETVAL.Failure;
			}
		}

		/// <summary>
		/// Sets rbIsLastUser to false when more than one guided routing row for iRoutId is still at
		/// STATUS 0, and to true for one or zero; for example, two pending rows give false and one
		/// gives true.
		/// </summary>
		public int IsLastUserInCurrentStage(int iRoutId, ref bool rbIsLastUser, ref string sMsg)
		{ 
			int r_iRetVal = (int)Enumerators.RETVAL.Failure;
			string[] r_sRequestData = new string[1];
			DataSet oDsTemp = new DataSet();
			string sMessage = string.Empty;

			try
			{
				// Defaulted before the query, so it stays true on every failure path; failures set
				// only sMsg and are not logged.
				rbIsLastUser = true;

				r_sRequestData[0] = "*,select * from WF_RUN_ROUTING_HISTORY where ROUTING_ID = "
					+ iRoutId.ToString() + " and GUIDED_UNGUIDED = 1 and STATUS = 0 ";

				r_iRetVal = oTools.GetData(oTools.Native, r_sRequestData, ref oDsTemp, ref sMessage);
				// A failed call, or a DataSet with no tables, is reported with the last-user
				// validation message rather than the text GetData returned.
				if (r_iRetVal != (int)Enumerators.RETVAL.Success || oDsTemp == null || oDsTemp.Tables.Count < 1 )
				{
					sMessage = WMsg.MsgManager.GetMessage("M_4250");//Error during last user validation
					throw new Exception(sMessage);
				}

				if (null != oDsTemp.Tables[0] && oDsTemp.Tables[0].Rows.Count > 1)
				{
					rbIsLastUser = false;
				}

				return (int)Enumerators.RETVAL.Success;
			}
			catch (Exception oEx)
			{
				sMsg = oEx.Message;
				return (int)Enumerators.RETVAL.Failure;
			}
		}

		/// <summary>
		/// Maps the object type to a numeric id and calls WF_IS_TRANSMITTAL_NEEDED with the object,
		/// team, that id and the stage. iTransNeeded changes only when the function returns 1 or 0.
		/// </summary>
		public int isTransNeeded(ref int iTransNeeded, int iObjId, int iTeamID, int iRunId, int iStageId, string sObjType, ref string rsErr)
		{
			int r_iRetVal = (int)Enumerators.RETVAL.Success;
			string[] r_sRequestData = new string[1];
			DataSet oDsTransInfo = new DataSet();
			int iObjTypeId = -1;

			try
			{
				// DOC maps to 0 and TSK to 1; any other type fails before a query is built.
				switch(sObjType)
				{
					case "DOC":
						iObjTypeId = 0;
						break;
					case "TSK":
						iObjTypeId = 1;
						break;
					default :
						rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6317"),
							(int)Enumerators.ErrorTypes.CombinedTransmittalNotSupportedForObjType, true);
						r_iRetVal = (int)Enumerators.RETVAL.Failure;
						goto FINISH;
				}
				r_sRequestData[0] = "*,SELECT dbo.WF_IS_TRANSMITTAL_NEEDED(" + 
					iObjId + "," +
					iTeamID + "," +
					iObjTypeId + "," +
					iStageId +")";

				r_iRetVal = oTools.GetData (oTools.Native ,r_sRequestData, 
					ref oDsTransInfo , ref rsErr); 

				// On a GetData failure, the status and rsErr from GetData are returned as they
				// are.
				if (r_iRetVal != (int)Enumerators.RETVAL.Success)
				{
					goto FINISH;
				}
			
				if(oDsTransInfo == null || oDsTransInfo.Tables.Count < 1 )
				{
					r_iRetVal = (int)Enumerators.RETVAL.Failure;
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7241"),
						(int)Enumerators.ErrorTypes.NullInTransNeeded, true );
					goto FINISH;
				}

				// An empty first cell, or a value other than 1 or 0, leaves iTransNeeded as the
				// caller passed it. A table with no rows makes Rows[0] throw, and the catch turns
				// that into Failure.
				if (oDsTransInfo.Tables[0].Rows[0][0].ToString() != "")
				{
					if(System.Convert.ToInt32(oDsTransInfo.Tables[0].Rows[0][0].ToString()) == 1)
					{
						iTransNeeded = 1;
					}
					else if(System.Convert.ToInt32(oDsTransInfo.Tables[0].Rows[0][0].ToString()) == 0)
					{
						iTransNeeded = 0;
					}
				}
			}
			catch (Exception oEx)
			{
				r_iRetVal = (int)Enumerators.RETVAL.Failure;
				rsErr = oEx.Message;
				try
				{
					oTools.ErrorLog(oEx.ToString(),oEx.Message,"","cWorkFlows","Workflow");
				}
				catch{}
			}

			FINISH:

			return r_iRetVal;
		}

        /// <summary>
        /// Reads the CHKLST_TOBE_COMPLETED setting from the first row of SYS_CONFIG into
        /// iMustChkBeComp.
        /// </summary>
        public int MustChkBeComp(ref int iMustChkBeComp, ref string rsErr)
		{
			int r_iRetVal = (int)Enumerators.RETVAL.Success;
			string[] r_sRequestData = new string[1];
			DataSet oDsTransInfo = new DataSet();

			try
			{
				r_sRequestData[0] = "*,select CHKLST_TOBE_COMPLETED from SYS_CONFIG ";
                
				r_iRetVal = oTools.GetData (oTools.Native ,r_sRequestData, ref oDsTransInfo , ref rsErr); 

				if (r_iRetVal != (int)Enumerators.RETVAL.Success)
				{
					goto FINISH;
				}
			
				// An empty SYS_CONFIG is reported as Failure with its own message instead of
				// letting Rows[0] throw.
				if(oDsTransInfo == null || oDsTransInfo.Tables.Count < 1 || oDsTransInfo.Tables[0].Rows.Count < 1)
				{
					r_iRetVal = (int)Enumerators.RETVAL.Failure;
					rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7243"),
						(int)Enumerators.ErrorTypes.MustChkBeCompNull, true );
					goto FINISH;
				}

				// The value is trimmed and parsed as text, so a NULL or non-numeric setting throws
				// a FormatException. That returns Failure through the catch and leaves
				// iMustChkBeComp unchanged.
				iMustChkBeComp  = System.Convert.ToInt32(oDsTransInfo.Tables[0].
					Rows[0]["CHKLST_TOBE_COMPLETED"].ToString().Trim());
                
			}
			catch (Exception oEx)
			{
				r_iRetVal = (int)Enumerators.RETVAL.Failure;
				rsErr = oEx.Message;
				try
				{
					oTools.ErrorLog(oEx.ToString(),oEx.Message,"","cWorkFlows","Workflow");
				}
				catch{}
			}

			FINISH:

			return r_iRetVal;
		}
	}


}
