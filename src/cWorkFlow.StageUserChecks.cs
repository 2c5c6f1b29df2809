/*
 * Answers yes/no questions about the workflow run attached to an object, given its numeric id and
 * type code: whether the run sits in a receipt stage, whether a team stage is a receipt stage,
 * whether the logged-in user has an open routing entry as actioner or as Cc recipient, and whether
 * an open stage of type 4 exists. Most methods first read WF_RUN for the run id, status, guided
 * flag and team, then query routing history or stage status tables through oTools.GetData. Each
 * result goes back through a ref bool, and the int return is 1 on success or -1 with rsErr set.
 * The methods share only oTools and its LoginName, and none depends on another having been called
 * first.
 */
using System;
using System.Data;
using Shared;

namespace Workflow
{
    public partial class cWorkFlow
    {
        /// <summary>
        /// Doubles every single quote so the text can sit inside an N'...' literal, and turns null
        /// into an empty string; for example a'b becomes a''b. The routing queries below use it for
        /// the login name.
        /// </summary>
        private static string EscapeSqlText(string sValue)
        {
            return (sValue ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// This method Check whether an PR/DOC/DCN/DCR is in the receipt stage or not
        /// </summary>
        /// <param name="iObjId">PR ID/DOC ID/DCR ID/DCN ID</param>
        /// <param name="sObjType">Object type</param>
        /// <param name="bIsInReceiptStage">ByRef bool value</param>
        /// <param name="rsErr">Error reference string</param>
        /// <returns> 1 if no error, else returns -1</returns>
        public int IsInReceiptStage(int? iObjId, string sObjType, ref bool bIsInReceiptStage, ref string rsErr)
        {
            int iRunId = 0;
            int iTeamId = 0;
            int iRetVal = -1;
            string[] strSqlCmd = new string[1];
            DataSet dsWorkDetails = new DataSet();
            string sRcnt = string.Empty;
            // These checks run before the try, so invalid arguments reach the caller as exceptions
            // instead of a -1 return. PRT and BOM are not accepted here, although the user checks
            // below accept them.
            if (!iObjId.HasValue)
                throw new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16825"), 2222408, true));
            if (iObjId < 1)
                throw new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16826"), 2222408, true));
            if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK")
                throw new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16827"), 2222409, true));
            try
            {
                // The first query fetches the run for the object, and only the first returned row
                // is used.
                strSqlCmd[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED,WF_TEAM_ID from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "'";
                if (oTools.GetData(oTools.Native, strSqlCmd, ref dsWorkDetails, ref rsErr) != 1)
                    throw new Exception(rsErr);
                // An object without a workflow run is an error here, caught below and returned as
                // -1. The user checks below report false with 1 for the same case.
                if (dsWorkDetails == null || dsWorkDetails.Tables.Count < 1 || dsWorkDetails.Tables[0].Rows.Count < 1)
                    throw new Exception(rsErr);
                iRunId = Convert.ToInt32(dsWorkDetails.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                // A run with no team has no team-defined receipt stages, so the answer is false
                // with success; the finally block still runs on this early return.
                if (dsWorkDetails.Tables[0].Rows[0]["WF_TEAM_ID"] == DBNull.Value)
                {
                    bIsInReceiptStage = false;
                    return 1;
                }
                iTeamId = Convert.ToInt32(dsWorkDetails.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
                // Counts open (STATUS=0) stage rows of this run whose stage is flagged
                // RECEIPT_STAGE=1 for the run's team. Because the WHERE clause filters on
                // WF_TEAM_STAGE_DET columns, stage rows without a matching team definition are
                // dropped.
                strSqlCmd[0] = "*,SELECT COUNT(*) AS RCNT FROM WF_RUN_STAGE_STATUS LEFT JOIN WF_TEAM_STAGE_DET ON WF_RUN_STAGE_STATUS.STAGE_ID=WF_TEAM_STAGE_DET.STAGE_ID WHERE RUN_ID=" + iRunId + " AND STATUS=0  AND WF_TEAM_STAGE_DET.WF_TEAM_ID=" + iTeamId + "AND WF_TEAM_STAGE_DET.RECEIPT_STAGE=1";
                dsWorkDetails = new DataSet();
                if (oTools.GetData(oTools.Native, strSqlCmd, ref dsWorkDetails, ref rsErr) != 1)
                    throw new Exception(rsErr);
                if (dsWorkDetails != null && dsWorkDetails.Tables.Count > 0 && dsWorkDetails.Tables[0].Rows.Count > 0)
                {
                    // An RCNT of 3 gives true, while 0 or an empty value gives false. If no row
                    // comes back at all, the flag keeps the caller's value and the method still
                    // returns 1.
                    if (dsWorkDetails.Tables[0].Rows[0]["RCNT"].ToString() != string.Empty && Convert.ToInt32(dsWorkDetails.Tables[0].Rows[0]["RCNT"].ToString()) > 0)
                        bIsInReceiptStage = true;
                    else
                        bIsInReceiptStage = false;
                }
                return 1;
            }
            catch (Exception oEx)
            {
                // The logging call has its own try, so a failure while logging cannot replace the
                // -1 result or the message already placed in rsErr.
                rsErr = oEx.Message;
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "", "cWorkFlows", "Workflow");
                }
                catch { }
                return -1;
            }
            finally
            {
                strSqlCmd = null;
            }
        }
        /// <summary>
        /// This method check whether the work team stage is receipt stage or not
        /// </summary>
        /// <param name="iWFTeamId">Work Team Id</param>
        /// <param name="iStageId">Stage Id</param>
        /// <param name="bIsReceiptStage">Result</param>
        /// <param name="rsErr">Return Error String</param>
        /// <returns>1 Method sucessfully executed</returns>
        public int IsReceiptStage(int iWFTeamId, int iStageId, ref bool bIsReceiptStage, ref string rsErr)
        {
            string[] strSql = new string[1];
            DataSet dsDB = new DataSet();
            int iRetVal = -1;

            // Team and stage ids must be positive. Invalid input returns -1 with a message and no
            // exception, unlike IsInReceiptStage.
            if (iWFTeamId < 1)
            {
                rsErr = WMsg.MsgManager.GetMessage("M_7438");
                return iRetVal;
            }
            else if (iStageId < 1)
            {
                rsErr = WMsg.MsgManager.GetMessage("M_6963");
                return iRetVal;
            }

            try
            {
                // The decision is left to a database scalar function for the team/stage pair, and
                // the answer is read from the first column of the first row.
                strSql[0] = "*,select dbo.WF_IS_RECEIPT_STAGE(" + iWFTeamId + "," + iStageId + ")";
                iRetVal = oTools.GetData(oTools.Native, strSql, ref dsDB, ref rsErr);
                // Only -1 counts as a failure here; any other return code from GetData goes on to
                // reading the result.
                if (iRetVal == -1)
                {
                    return iRetVal;
                }

                if (dsDB == null && dsDB.Tables.Count < 1 && dsDB.Tables[0].Rows.Count < 1)
                {
                    return iRetVal;
                }

                // A value of 0 maps to false, and any other number, such as 1 or 2, maps to true.
                // A non-numeric value throws, and the catch turns that into -1.
                if (Convert.ToInt32(dsDB.Tables[0].Rows[0][0].ToString()) == 0)
                    bIsReceiptStage = false;
                else
                    bIsReceiptStage = true;
                iRetVal = 1;
            }
            catch (Exception exp)
            {
                rsErr = exp.Message;
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                }
                catch { }
                iRetVal = -1;

            }
            return iRetVal;
        }
        /// <summary>
        /// This method Check whether Logged-in user is in Pending actioner or recipient list or not
        /// </summary>
        /// <param name="iObjId"></param>
        /// <param name="sObjType"></param>
        /// <param name="bUsrInActStage"></param>
        /// <param name="rsErr"></param>
        /// <returns>1 if no error, else returns -1</returns>
        public int CurrUsrInActStage(int iObjId, string sObjType, ref bool bUsrInActStage, ref string rsErr)
        {
            // iRetVal starts at 1, so paths that reach _exitfunc without a failure report success.
            // Every failure path sets -1 before jumping, and on those paths the ref flag keeps the
            // caller's value.
            int iRetVal = 1; int iRunId = 0; int iGU = 0; int iWFStatus = 0;
            string[] sqlCmd = new string[1];
            DataSet dsActors = new DataSet();
            // Invalid input sets rsErr and leaves iRetVal at -1 without throwing. Both checks use
            // the same message text but different codes.
            if (iObjId < 1)
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222408, true);
            }
            else if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222409, true);
            }
            else
            {
                try
                {
                    // Runs are sorted newest first (RUN_ID DESC), so only the latest run of the
                    // object decides the answer.
                    sqlCmd[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "' Order BY RUN_ID DESC ";
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    // An object with no run means the user is not an actioner, and the method
                    // still reports success.
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    iRunId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                    iWFStatus = Convert.ToInt32(dsActors.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    iGU = Convert.ToInt32(dsActors.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Trim());
                    // Only an open run (STATUS 0) can have pending actioners.
                    if (iWFStatus != 0)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    // Both branches look for an open routing entry marked GUIDED_UNGUIDED=1 and
                    // sent to the login name. The guided branch also requires the run itself to be
                    // guided.
                    if (iGU == 1)
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                            iRunId + " and WR.GUIDED_UNGUIDED = 1 AND WFRH.GUIDED_UNGUIDED=1 and  WFRH.STATUS = 0 AND WR.STATUS = 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }
                    else
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                        iRunId + " AND WFRH.GUIDED_UNGUIDED=1 and  WFRH.STATUS = 0 AND WR.STATUS= 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }

                    dsActors = new DataSet();
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        // This fallback matches by object id and type rather than by iRunId,
                        // joining routing, stage status and team stage rows, all of which must be
                        // open. ROUTE_SUB_TYPE 2 always qualifies, and 0 qualifies only when the
                        // stage has EXTEND_ACCESS_TO_FORWARDED_USERS=1. When that flag is 0 the
                        // CASE yields 2 again, which adds nothing.
                        sqlCmd[0] = string.Format(@"*, SELECT WRRH.SENT_TO,WRRH.ROUTING_ID, WRRH.STATUS, WRRH.ROUTING_SUB_ID,WRRH.RUN_ID,WRRH.SENT_TO,WRRH.FROM_STAGE_ID,WRRH.SENT_TO_STAGE_ID,WRSS.STAGE_TYPE,
                                WTSD.RECEIPT_STAGE, WTSD.ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION, IS_EXTERNAL,WR.OBJECT_ID,WR.OBJECT_TYPE ,WRSS.APPROVAL_OF_STAGE,WR.WF_TEAM_ID
                                FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY WRRH ON WR.RUN_ID= WRRH.RUN_ID
                                INNER JOIN WF_RUN_STAGE_STATUS WRSS ON WR.RUN_ID = WRSS.RUN_ID
                                AND WRSS.ROUTING_ID = WRRH.ROUTING_ID AND WRRH.RUN_ID = WRSS.RUN_ID
                                INNER JOIN WF_TEAM_STAGE_DET WTSD ON WTSD.STAGE_ID =  WRSS.STAGE_ID AND WTSD.WF_TEAM_ID = WR.WF_TEAM_ID
                                WHERE WR.OBJECT_ID= {0}​​​​​​​ AND WR.OBJECT_TYPE= '{1}' AND WRRH.SENT_TO ='{2}'
								AND (ROUTE_SUB_TYPE =2
                                OR ROUTE_SUB_TYPE =  CASE WHEN WTSD. EXTEND_ACCESS_TO_FORWARDED_USERS = 0 THEN 2
                                 WHEN WTSD. EXTEND_ACCESS_TO_FORWARDED_USERS = 1 THEN 0 END) AND WRRH.STATUS = 0 AND WRSS.STATUS=0", iObjId, sObjType, EscapeSqlText(oTools.LoginName));

                        dsActors = new DataSet();
                        iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                        if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                        {
                            iRetVal = -1;
                            goto _exitfunc;
                        }
                        if (dsActors.Tables[0].Rows.Count < 1)
                        {
                            bUsrInActStage = false;
                            goto _exitfunc;
                        }
                        else
                        {
                            bUsrInActStage = true;
                            goto _exitfunc;
                        }
                    }
                    else
                    {
                        // A direct routing entry for the user was found, so the fallback query is
                        // not needed.
                        bUsrInActStage = true;
                        goto _exitfunc;
                    }
                }
                catch (Exception exp)
                {
                    iRetVal = -1;
                    rsErr = exp.Message;
                    try
                    {
                        oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch { }
                }
            }
        // This is the single exit point, reached by every goto as well as by falling out of the
        // validation or catch blocks.
        _exitfunc:

            return iRetVal;
        }

        /// <summary>
        /// This overload tells an actioner apart from a Cc recipient using one routing query, and
        /// reports the two roles through separate flags.
        /// </summary>
        public int CurrUsrInActStage(int iObjId, string sObjType, ref bool bUsrInActStage, ref bool bUsrIsCc, ref string rsErr)
        {
            int iRetVal = 1; int iRunId = 0;  int iWFStatus = 0;int iGU = -1;
            string[] sqlCmd = new string[1];
            DataSet dsActors = new DataSet();
            // bUsrIsCc is cleared up front, even for invalid input, while bUsrInActStage is
            // written only on specific paths.
            bUsrIsCc = false;
            if (iObjId < 1)
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222408, true);
            }
            else if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222409, true);
            }
            else
            {
                try
                {
                    // There is no ORDER BY here, unlike the four-argument overload, so when an
                    // object has several runs the first row the database returns is used.
                    sqlCmd[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "'";
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    iRunId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                    iWFStatus = Convert.ToInt32(dsActors.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    
                    // A closed run yields false for the actioner flag and leaves the Cc flag
                    // false.
                    if (iWFStatus != 0)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    // Matches any open entry for the user whatever its guided flag. The rows are
                    // sorted ascending on GUIDED_UNGUIDED, so entries with 0 come first.
                    sqlCmd[0] = "*,select WFRH.SENT_TO,WFRH.GUIDED_UNGUIDED from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                            iRunId + " and  WFRH.STATUS = 0 AND WR.STATUS = 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "' ORDER BY WFRH.GUIDED_UNGUIDED";
                    dsActors = new DataSet();
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    else
                    {
                        // Only the first row decides. If the user has entries with 0 and 1, the
                        // first row holds 0, so the Cc flag is set and the actioner flag is left
                        // untouched. With only a 1 entry the user is an actioner. An unparsable
                        // value leaves iGU at 0 and counts as Cc.
                        int.TryParse(dsActors.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString(), out iGU);
                        if(iGU==1)
                        bUsrInActStage = true;
                        else
                        {
                            bUsrIsCc = true;
                        }
                        goto _exitfunc;
                    }
                }
                catch (Exception exp)
                {
                    iRetVal = -1;
                    rsErr = exp.Message;
                    try
                    {
                        oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch { }
                }
            }
        _exitfunc:

            return iRetVal;
        }
        /// <summary>
        /// Mirrors the four-argument CurrUsrInActStage but looks for routing entries with
        /// GUIDED_UNGUIDED=0, and it has no fallback query.
        /// </summary>
        public int CurrUsrIsCc(int iObjId, string sObjType, ref bool bUsrIsCc, ref string rsErr)
        {
            int iRetVal = 1; int iRunId = 0; int iGU = 0; int iWFStatus = 0;
            string[] sqlCmd = new string[1];
            DataSet dsActors = new DataSet();
            if (iObjId < 1)
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222408, true);
            }
            else if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222409, true);
            }
            else
            {
                try
                {
                    // The rows are not ordered, so the first returned run decides the result.
                    sqlCmd[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "'";
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrIsCc = false;
                        goto _exitfunc;
                    }
                    iRunId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                    iWFStatus = Convert.ToInt32(dsActors.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    iGU = Convert.ToInt32(dsActors.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Trim());
                    if (iWFStatus != 0)
                    {
                        bUsrIsCc = false;
                        goto _exitfunc;
                    }
                    // Both branches require an open entry with GUIDED_UNGUIDED=0 for the login
                    // name. The guided branch also requires the run itself to be guided.
                    if (iGU == 1)
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                            iRunId + " and WR.GUIDED_UNGUIDED = 1 AND WFRH.GUIDED_UNGUIDED=0 and  WFRH.STATUS = 0 AND WR.STATUS = 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }
                    else
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                        iRunId + " AND WFRH.GUIDED_UNGUIDED=0 and  WFRH.STATUS = 0 AND WR.STATUS= 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }

                    dsActors = new DataSet();
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    // Any matching row makes the user a Cc recipient.
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrIsCc = false;
                        goto _exitfunc;
                    }
                    else
                    {
                        bUsrIsCc = true;
                        goto _exitfunc;
                    }
                }
                catch (Exception exp)
                {
                    iRetVal = -1;
                    rsErr = exp.Message;
                    try
                    {
                        oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch { }
                }
            }
        _exitfunc:

            return iRetVal;
        }
        /// <summary>
        /// In this method iObjId is matched against MOM_DETAILS.MOM_ID rather than against a
        /// workflow object id.
        /// </summary>
        public int CurActioneeInMOM_WS(int iObjId, string sObjType, ref bool bUsrInActStage, ref string rsErr)
        {
            int iRetVal = 1; int iRunId = 0; int iGU = 0; int iWFStatus = 0;
            string[] sqlCmd = new string[1];
            string myMOM = "";
            DataSet dsActors = new DataSet();
            if (iObjId < 1)
            {
                iRetVal = -1;
                rsErr = WMsg.MsgManager.GetMessage("M_6564");
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222408, true);
            }
            else if (sObjType != "DOC" && sObjType != "DCN" && sObjType != "DCR" && sObjType != "MOM" && sObjType != "TSK" && sObjType != "PRT" && sObjType != "BOM")
            {
                iRetVal = -1;
                rsErr = WMsg.MsgManager.GetMessage("M_6565");
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222409, true);
            }
            else
            {
                try
                {
                    sqlCmd[0] = "*,select RUN_ID,STATUS,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "'";
                    // This second assignment is the query actually sent. It returns runs of
                    // MOM_DETAILS items with MOM_ID = iObjId and the given object type. The
                    // condition on MA.ACTIONEE keeps only items where the login name is listed as
                    // actionee, and only the first row is used.
                    sqlCmd[0] = "*,SELECT WR.RUN_ID,WR.STATUS,WR.GUIDED_UNGUIDED FROM WF_RUN WR  INNER JOIN MOM_DETAILS MD ON MD.ITEM_ID=WR.OBJECT_ID  LEFT JOIN MOM_AI_ACTIONEE MA ON MA.ITEM_ID=MD.ITEM_ID  WHERE  MD.MOM_ID= " + iObjId + " AND OBJECT_TYPE = N'" + sObjType + "' AND MA.ACTIONEE= N'" + EscapeSqlText(oTools.LoginName) + "'";
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    iRunId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                    iWFStatus = Convert.ToInt32(dsActors.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    iGU = Convert.ToInt32(dsActors.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Trim());
                    // If the selected item's run is not open, the user is not treated as an
                    // actioner.
                    if (iWFStatus != 0)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    // Unlike CurrUsrInActStage, open routing entries of either GUIDED_UNGUIDED
                    // value count here. The guided branch only adds the requirement that the run
                    // itself is guided.
                    if (iGU == 1)
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                            iRunId + " and WR.GUIDED_UNGUIDED = 1 and  WFRH.STATUS = 0 AND WR.STATUS = 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }
                    else
                    {
                        sqlCmd[0] = "*,select WFRH.SENT_TO from WF_RUN_ROUTING_HISTORY WFRH,WF_RUN WR WHERE WR.RUN_ID = WFRH.RUN_ID AND WR.RUN_ID = " +
                        iRunId + " and  WFRH.STATUS = 0 AND WR.STATUS= 0 and WFRH.SENT_TO = N'" + EscapeSqlText(oTools.LoginName) + "'";
                    }
                    dsActors = new DataSet();
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    // Any open routing entry for the user on that run makes the result true.
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bUsrInActStage = false;
                        goto _exitfunc;
                    }
                    else
                    {
                        bUsrInActStage = true;
                        goto _exitfunc;
                    }
                }
                catch (Exception exp)
                {
                    iRetVal = -1;
                    rsErr = exp.Message;
                    try
                    {
                        oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch { }
                }
            }
        _exitfunc:

            return iRetVal;
        }
        /// <summary>
        /// Is Action Reviewer has the access to release the document.
        /// </summary>
        /// <param name="iObjId">Object Id</param>
        /// <param name="sObjType">Object Type</param>
        /// <param name="bActReleaseStage">True/False</param>
        /// <param name="rsErr">Error</param> 
        /// <returns>1 for success</returns>
        public int isActReleaseStage(int iObjId, string sObjType, ref bool bActReleaseStage, ref string rsErr)
        {
            int iRetVal = 1; int iRunId = 0; int iTeamId = 0; int iGU = 0; int iWFStatus = 0;
            string[] sqlCmd = new string[1];
            DataSet dsActors = new DataSet();
            // Only DCN and DCR objects are checked, and these errors carry codes 2222410 and
            // 2222411.
            if (iObjId < 1)
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222410, true);
            }
            else if (sObjType != "DCN" && sObjType != "DCR")
            {
                iRetVal = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6565"), 2222411, true);
            }
            else
            {
                try
                {
                    // Only the first returned run row is used.
                    sqlCmd[0] = "*,select RUN_ID,STATUS,WF_TEAM_ID,GUIDED_UNGUIDED from WF_RUN WHERE OBJECT_ID = " + iObjId + " and OBJECT_TYPE = N'" + sObjType + "'";
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bActReleaseStage = false;
                        goto _exitfunc;
                    }
                    iRunId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
                    iWFStatus = Convert.ToInt32(dsActors.Tables[0].Rows[0]["STATUS"].ToString().Trim());
                    iGU = Convert.ToInt32(dsActors.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Trim());
                    // An open unguided run grants true at once, before the team is examined, so
                    // such runs give true even without a team.
                    if (iGU == 0 && iWFStatus == 0)
                    {
                        bActReleaseStage = true;
                        goto _exitfunc;
                    }
                    // An empty WF_TEAM_ID gives false; a DBNull value also becomes an empty string
                    // through ToString.
                    if (dsActors.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim() != "")
                    {
                        iTeamId = Convert.ToInt32(dsActors.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
                    }
                    else
                    {
                        bActReleaseStage = false;
                        goto _exitfunc;
                    }

                    // This point is reached only for guided or closed runs, and a closed run gives
                    // false. Example: GUIDED_UNGUIDED=0 with STATUS=2 skips the shortcut above,
                    // passes the team check and ends false here.
                    if (iWFStatus != 0)
                    {
                        bActReleaseStage = false;
                        goto _exitfunc;
                    }

                    // Looks for any open stage of this run whose team stage definition has
                    // STAGE_TYPE 4.
                    sqlCmd[0] = "*,SELECT WFSS.RUN_ID, WFSS.STAGE_ID, WFSS.STATUS,WTSD.STAGE_TYPE FROM "
                                + " WF_RUN_STAGE_STATUS WFSS INNER JOIN WF_TEAM_STAGE_DET WTSD ON WFSS.STAGE_ID =  WTSD.STAGE_ID"
                                + " WHERE WFSS.STAGE_ID IS NOT NULL AND WFSS.STATUS = 0  and WFSS.RUN_ID = " + iRunId
                                + " AND WTSD.WF_TEAM_ID = " + iTeamId + " AND WTSD.STAGE_TYPE = 4 ";

                    dsActors = new DataSet();
                    iRetVal = oTools.GetData(oTools.Native, sqlCmd, ref dsActors, ref rsErr);
                    if (iRetVal != 1 || dsActors == null || dsActors.Tables.Count < 1)
                    {
                        iRetVal = -1;
                        goto _exitfunc;
                    }
                    // No such stage gives false, and at least one row gives true.
                    if (dsActors.Tables[0].Rows.Count < 1)
                    {
                        bActReleaseStage = false;
                        goto _exitfunc;
                    }
                    else
                    {
                        bActReleaseStage = true;
                        goto _exitfunc;
                    }
                }
                catch (Exception exp)
                {
                    iRetVal = -1;
                    rsErr = exp.Message;
                    try
                    {
                        oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow");
                    }
                    catch { }
                }
            }
        _exitfunc:

            return iRetVal;
        }

    }
}
