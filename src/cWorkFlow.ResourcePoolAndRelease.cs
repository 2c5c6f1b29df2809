/*
 * Maintains workflow definitions on the shared cWorkFlow class: it stages chosen approvers into
 * TEMP_WF_START_RES, reads the team members who are also assigned to an order, validates a team's
 * stage resources, and deletes, releases or obsoletes a WF_MST row. All database work goes through
 * oTools.GetData and oTools.ExecuteSQL, and a result of 1 means success. The public methods pass
 * that convention on and report most failures as -1 with text in rsErr. Delete, Release and
 * Obsolete check security first. When the guarded statement in Delete or Release touches no row,
 * both ask CheckLockStatus to explain the lock.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Shared;
using Lassalle.Flow;

namespace Workflow
{
    /// <summary>
    /// Summary description for cWORKFLOW.
    /// </summary>
    public partial class cWorkFlow
    {
        /// <summary>
        /// Function to insert resources into temporary table.
        /// </summary>
        /// <param name="oDsUsers">DataSet of users</param>
        /// <param name="sObjectType">Type of the object</param>
        /// <param name="iObject_ID">ID of the object</param>
        /// <returns></returns>
        public int InsertResInTempTable(DataSet oDsUsers, string sObjectType, int iObject_ID)
        {
            DataSet oDsSequence = new DataSet();
            string[] sSql, sResult;
            string sErr = string.Empty;
            int iSqlPos = 0;

            try
            {
                // With no table or no rows, nothing is executed, not even the DELETE, and the
                // method still returns 1.
                if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Rows.Count > 0)
                {
                    iSqlPos = 0;
                    // One slot holds the DELETE and one slot is kept for each row. Rows skipped
                    // below leave their slots null at the end of the array.
                    sSql = new string[oDsUsers.Tables[0].Rows.Count + 1];
                    sResult = new string[oDsUsers.Tables[0].Rows.Count];

                    int iSpot;
                    int iSpot1 = 0;
                    int iRestype = 0;

                    // SEQUENCE and APPROVE_TYPE are added as string columns when missing, so every
                    // row then reads as blank and is written as NULL and 0 below. The columns are
                    // added to the caller's own table, not to a copy.
                    if (!oDsUsers.Tables[0].Columns.Contains("SEQUENCE"))
                    {
                        oDsUsers.Tables[0].Columns.Add("SEQUENCE");
                    }

                    if (!oDsUsers.Tables[0].Columns.Contains("APPROVE_TYPE"))
                    {
                        oDsUsers.Tables[0].Columns.Add("APPROVE_TYPE");
                    }
                    
                    // Removes the rows staged earlier for this object so that the inserts replace
                    // the earlier selection rather than add to it. It is the first statement of
                    // the same batch.
                    sSql[0] = "DELETE FROM TEMP_WF_START_RES WHERE OBJECT_TYPE =N'" + oTools.CompileSQL(sObjectType) + "'" +
                                              " AND OBJECT_ID =" + iObject_ID;
                    
                    iSqlPos++;

                    // RESOURCE_TYPE is typed int when it is added, and its DBNull values fall back
                    // to 2 in the insert.
                    if (!oDsUsers.Tables[0].Columns.Contains("RESOURCE_TYPE")) oDsUsers.Tables[0].Columns.Add("RESOURCE_TYPE", typeof(int));

                    // Rows marked 'D' are left out. The filter needs a ROW_STATUS column; if it is
                    // missing, Select throws and the method ends in the catch below.
                    foreach (DataRow drSln in oDsUsers.Tables[0].Select(" ROW_STATUS <> 'D' "))
                    {
                        // Rows with a blank login are skipped and do not advance iSqlPos.
                        if (drSln["LOGIN_NAME"].ToString().Trim() != string.Empty)
                        {

                            // Every row is staged under STAGE_ID 1 with SEND_MAIL 0. Example:
                            // LOGIN_NAME 'u1', SEQUENCE "2", a blank APPROVE_TYPE and a DBNull
                            // RESOURCE_TYPE give the values N'type', id, 1, N'u1', 2, 0, 0, 2.
                            // Numeric columns pass through ToSqlNumber, so a value that is not a
                            // whole number throws instead of reaching the SQL text.
                            sSql[iSqlPos] = "INSERT INTO TEMP_WF_START_RES (OBJECT_TYPE, OBJECT_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, "
                                           + " APPROVE_TYPE,SEND_MAIL,RESOURCE_TYPE)  VALUES (N'" + oTools.CompileSQL(sObjectType)
                                           + "'," + iObject_ID + ",1,N'" + oTools.CompileSQL(drSln["LOGIN_NAME"].ToString()) + "',"
                                           + ((drSln["SEQUENCE"].ToString().Trim() == string.Empty ? "NULL" : ToSqlNumber(drSln["SEQUENCE"]))) + ","
                                           + ((drSln["APPROVE_TYPE"].ToString().Trim() == string.Empty ? "0" : ToSqlNumber(drSln["APPROVE_TYPE"]))) + ",0," + ((drSln["RESOURCE_TYPE"] == DBNull.Value ? "2" : ToSqlNumber(drSln["RESOURCE_TYPE"])))  + ")";

                            
                            iSqlPos++;
                        }
                    }

                    // All statements are sent in one ExecuteSQL call. Any result other than 1 is
                    // rethrown with sErr so that the single catch reports it.
                    iSpot = oTools.ExecuteSQL(oTools.Native, sSql, ref sResult, ref sErr);

                    if (iSpot != 1) throw new Exception(sErr);

                }

                // Reached after a successful batch, or when there were no rows to stage.
                return 1;
            }
            catch (Exception exc)
            {
                // The failure is shown in a message box here and signalled by -1, so callers get
                // no error text back.
                MessageBox.Show(exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }
        }

        /// <summary>
        /// Formats a numeric column value as an SQL integer literal.
        /// </summary>
        /// <param name="oValue">Column value</param>
        /// <returns></returns>
        private static string ToSqlNumber(object oValue)
        {
            // Parses the trimmed text as a 64-bit integer in the invariant culture and prints it
            // back the same way, so " 12 " becomes "12". Text such as "1.5" or "abc" raises
            // FormatException, and values past the Int64 range raise OverflowException. The catch
            // in InsertResInTempTable turns either exception into -1.
            return Convert.ToInt64(oValue.ToString().Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Function to get resource pool of different types(system resource,area resource, team resourse)
        /// </summary>
        /// <param name="iTeamId">ID of the team</param>
        /// <param name="iOrderId">ID of the order</param>
        /// <param name="iSystemId">ID of the system</param>
        /// <param name="iAreaCodeID">ID of the area code</param>
        /// <param name="oDsResourcePool">DataSet of resourse pool</param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int GetResourcePool(int iTeamId, int iOrderId, int iSystemId, int iAreaCodeID, ref DataSet oDsResourcePool, ref string rsErr)
        {
            int iSpot = 1;
            bool distinct = true;

            // The public overload always asks for the distinct, four-column form of the pool.
            iSpot = GetResourcePool(distinct, iTeamId, iOrderId, iSystemId, iAreaCodeID, ref oDsResourcePool, ref rsErr);
            return iSpot;
        }

        /// <summary>
        /// Function to get resource pool of different types(system resource,area resource, team resourse)
        /// </summary>
        /// <param name="bGetDistinct">true to get distinct resource pool</param>
        /// <param name="iTeamId">ID of the team</param>
        /// <param name="iOrderId">ID of the order</param>
        /// <param name="iSystemId">ID of the system</param>
        /// <param name="iAreaCodeID">ID of the area code</param>
        /// <param name="oDsResourcePool">DataSet of resourse pool</param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        private int GetResourcePool(bool bGetDistinct, int iTeamId, int iOrderId, int iSystemId, int iAreaCodeID, ref DataSet oDsResourcePool, ref string rsErr)
        {
            // Each of the four order-side pools below is aliased ORDER_RES_POOL. Whichever one is
            // picked therefore joins the team pool through the same ON clause on LOGIN_NAME.
            string RESOURCE_POOL_system = "";
            string RESOURCE_POOL_area = "";
            string RESOURCE_POOL_syst_area = "";
            string RESOURCE_POOL_none = "";

            string TEAM_RES_POOL = "";
            string[] sSql = new string[1];
            int iSpot = 1;

            // Order-level pool: users who belong to a group listed for the order in
            // ORDER_RES_GROUP. Rows are matched on both group and login, and disabled users are
            // left out.
            RESOURCE_POOL_system = "(SELECT  ORDER_RES_GROUP.LOGIN_NAME,USER_MSTR.USER_NAME,USERS_IN_GROUP.GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC FROM " +
                                    " USERS_IN_GROUP INNER JOIN USER_GROUP_MSTR ON USERS_IN_GROUP.GROUP_CODE = USER_GROUP_MSTR.GROUP_CODE " +
                                    "INNER JOIN USER_MSTR ON USERS_IN_GROUP.LOGIN_NAME = USER_MSTR.LOGIN_NAME INNER JOIN ORDER_RES_GROUP " +
                                    "ON USERS_IN_GROUP.GROUP_CODE = ORDER_RES_GROUP.USER_GROUP_ID AND USERS_IN_GROUP.LOGIN_NAME = ORDER_RES_GROUP.LOGIN_NAME " +
                                    "WHERE(ORDER_RES_GROUP.ORDER_ID =" + iOrderId + ") AND USERDISABLED=0 ) ORDER_RES_POOL ";

            // Pool for one order system row (ORD_SYS_ID = iSystemId). USER_MSTR is outer-joined,
            // so a login without a user record still appears, with a null USER_NAME.
            RESOURCE_POOL_syst_area = "(SELECT   ORDER_SYSTEM.ORDER_ID, ORDER_SYSTEM.PART_ID, ORDER_SYSTEM_RESOURCES.LOGIN_NAME, USER_MSTR.USER_NAME, " +
                                      @" ORDER_SYSTEM_RESOURCES.USER_GROUP_ID AS GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC " + 
                                      " FROM  ORDER_SYSTEM INNER JOIN  ORDER_SYSTEM_RESOURCES ON ORDER_SYSTEM.ORD_SYS_ID = ORDER_SYSTEM_RESOURCES.ORD_SYS_ID " +
                                      @"LEFT OUTER JOIN  USER_MSTR ON ORDER_SYSTEM_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
                                      @"INNER JOIN USER_GROUP_MSTR ON  ORDER_SYSTEM_RESOURCES.USER_GROUP_ID=USER_GROUP_MSTR.GROUP_CODE " +
                                      " WHERE(ORDER_SYSTEM.ORDER_ID =" + iOrderId + ") AND (ORDER_SYSTEM.ORD_SYS_ID = " + iSystemId + ")) ORDER_RES_POOL ";

            // Same shape as the system pool, but for one order area row (ORD_AREA_ID =
            // iAreaCodeID).
            RESOURCE_POOL_area = "(SELECT  ORDER_AREA.ORDER_ID, ORDER_AREA.AREA_CODE, ORDER_AREA_RESOURCES.LOGIN_NAME,USER_MSTR.USER_NAME, " +
                                      @"ORDER_AREA_RESOURCES.USER_GROUP_ID AS GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC  " +
                                " FROM  ORDER_AREA INNER JOIN  ORDER_AREA_RESOURCES ON ORDER_AREA.ORD_AREA_ID = ORDER_AREA_RESOURCES.ORD_AREA_ID " +
                                      @"LEFT OUTER JOIN  USER_MSTR ON ORDER_AREA_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME  " +
                                      @"INNER JOIN USER_GROUP_MSTR ON  ORDER_AREA_RESOURCES.USER_GROUP_ID=USER_GROUP_MSTR.GROUP_CODE " +
                                      " WHERE(ORDER_AREA.ORDER_ID =" + iOrderId + ") AND (ORDER_AREA.ORD_AREA_ID = " + iAreaCodeID + ")) ORDER_RES_POOL ";

            // Union of the system pool and the area pool, used when both ids are given. PART_ID is
            // cast to NVARCHAR so that both halves share a text DESCRIPTION column. UNION drops
            // rows that are identical in every column.
            RESOURCE_POOL_none = "( SELECT   ORDER_SYSTEM.ORDER_ID, CAST(ORDER_SYSTEM.PART_ID AS NVARCHAR) AS DESCRIPTION, ORDER_SYSTEM_RESOURCES.LOGIN_NAME, " +
                                    @"USER_MSTR.USER_NAME,  ORDER_SYSTEM_RESOURCES.USER_GROUP_ID AS GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC " +
                                      " FROM  ORDER_SYSTEM INNER JOIN  ORDER_SYSTEM_RESOURCES ON ORDER_SYSTEM.ORD_SYS_ID = ORDER_SYSTEM_RESOURCES.ORD_SYS_ID " +
                                      @"LEFT OUTER JOIN  USER_MSTR ON ORDER_SYSTEM_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
                                    @"INNER JOIN USER_GROUP_MSTR ON  ORDER_SYSTEM_RESOURCES.USER_GROUP_ID=USER_GROUP_MSTR.GROUP_CODE " +
                                    " WHERE (ORDER_SYSTEM.ORDER_ID =" + iOrderId + ") AND (ORDER_SYSTEM.ORD_SYS_ID =" + iSystemId + ") " +
                                    " UNION " +
                                    " SELECT  ORDER_AREA.ORDER_ID, ORDER_AREA.AREA_CODE AS DESCRIPTION, ORDER_AREA_RESOURCES.LOGIN_NAME,USER_MSTR.USER_NAME, " +
                                    @" ORDER_AREA_RESOURCES.USER_GROUP_ID AS GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC " +
                                    " FROM  ORDER_AREA  INNER JOIN  ORDER_AREA_RESOURCES  ON ORDER_AREA.ORD_AREA_ID = ORDER_AREA_RESOURCES.ORD_AREA_ID " +
                                    @" LEFT OUTER JOIN  USER_MSTR  ON ORDER_AREA_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
                                    @" INNER JOIN USER_GROUP_MSTR  ON  ORDER_AREA_RESOURCES.USER_GROUP_ID=USER_GROUP_MSTR.GROUP_CODE " +
                                    " WHERE (ORDER_AREA.ORDER_ID =" + iOrderId + ") AND (ORDER_AREA.ORD_AREA_ID = " + iAreaCodeID + ")) ORDER_RES_POOL ";


            // Team side of the join. The first half takes members named directly on a stage,
            // excluding disabled users. The second half takes members of groups assigned to a
            // stage. Direct entries get an empty GROUP_DESC, and every row is tagged ROW_STATUS
            // 'O'.
            TEAM_RES_POOL = "(SELECT WTSD.WF_TEAM_ID, WTSD.STAGE_ID, WTSD.STAGE_NAME,WTRD.LOGIN_NAME, UM.USER_NAME, " +
                            @" WTRD.GROUP_CODE,'' GROUP_DESC,'O' ROW_STATUS " +
                            " FROM WF_TEAM_STAGE_DET WTSD INNER JOIN  WF_TEAM_RES_DET WTRD ON WTSD.WF_TEAM_ID = WTRD.WF_TEAM_ID AND " +
                            " WTSD.STAGE_ID = WTRD.STAGE_ID INNER JOIN  USER_MSTR UM ON WTRD.LOGIN_NAME = UM.LOGIN_NAME " + 
                            "where WTSD.WF_TEAM_ID = " + iTeamId + " AND UM.USERDISABLED=0 " +
                            " UNION " +
                            " SELECT WTSD.WF_TEAM_ID, WTSD.STAGE_ID, WTSD.STAGE_NAME,UIG.LOGIN_NAME, UM.USER_NAME, " +
                            " WTSRG.GROUP_CODE,UGM.GROUP_DESC,'O' ROW_STATUS " +
                            " FROM WF_TEAM_STAGE_DET WTSD INNER JOIN  WF_TEAM_STAGE_RES_GROUP WTSRG ON WTSD.WF_TEAM_ID = WTSRG.WF_TEAM_ID AND " +
                            " WTSD.STAGE_ID = WTSRG.STAGE_ID INNER JOIN  USER_GROUP_MSTR UGM ON WTSRG.GROUP_CODE = UGM.GROUP_CODE INNER JOIN " +
                            " USERS_IN_GROUP UIG ON WTSRG.GROUP_CODE = UIG.GROUP_CODE INNER JOIN  USER_MSTR UM ON UIG.LOGIN_NAME = UM.LOGIN_NAME " +
                            @" where WTSD.WF_TEAM_ID = " + iTeamId + ") TEAM_RES ";

            // The distinct form keeps only login, name, group code and group description. A person
            // listed on several stages, or matched by several order rows, therefore collapses to
            // one row per group code and description. The other form returns every TEAM_RES
            // column, including the stage id and stage name.
            if (bGetDistinct)
            {
                // The leading "*," is part of the text handed to oTools.GetData, as in the other
                // GetData calls in this file.
                sSql[0] = "*,select distinct TEAM_RES.LOGIN_NAME, TEAM_RES.USER_NAME, TEAM_RES.GROUP_CODE, " +
                 " TEAM_RES.GROUP_DESC FROM " + TEAM_RES_POOL;
            }
            else
            {
                sSql[0] = "*,select TEAM_RES.* FROM " + TEAM_RES_POOL;
            }

            // The pool is chosen by which ids are positive, and any value below 1 counts as
            // absent. Example: iSystemId 5 with iAreaCodeID 0 uses the system pool; 0 with 0 uses
            // ORDER_RES_GROUP; 5 with 3 uses the union.
            if (iSystemId < 1 && iAreaCodeID < 1)
            {
                sSql[0] = sSql[0] + " INNER JOIN " + RESOURCE_POOL_system + " ON  TEAM_RES.LOGIN_NAME = ORDER_RES_POOL.LOGIN_NAME ";
            }
            else if (iSystemId > 0 && iAreaCodeID < 1)
            {
                sSql[0] = sSql[0] + " INNER JOIN " + RESOURCE_POOL_syst_area + " ON  TEAM_RES.LOGIN_NAME = ORDER_RES_POOL.LOGIN_NAME  ";
            }
            else if (iSystemId < 1 && iAreaCodeID > 0)
            {
                sSql[0] = sSql[0] + " INNER JOIN " + RESOURCE_POOL_area + " ON  TEAM_RES.LOGIN_NAME = ORDER_RES_POOL.LOGIN_NAME ";
            }
            else
            {
                sSql[0] = sSql[0] + " INNER JOIN " + RESOURCE_POOL_none + " ON  TEAM_RES.LOGIN_NAME = ORDER_RES_POOL.LOGIN_NAME ";
            }

            try
            {
                // A result other than 1 from GetData is returned as is, with rsErr as GetData left
                // it.
                iSpot = oTools.GetData(oTools.Native, sSql, ref oDsResourcePool, ref rsErr);
                if (iSpot != 1)
                {
                    goto Err;
                }
                // A successful call that yields no table at all is still treated as a failure.
                if (oDsResourcePool == null || oDsResourcePool.Tables.Count < 1)
                {
                    iSpot = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16765"), 2222157, true);
                    goto Err;
                }
            }
            catch (Exception exp)
            {
                iSpot = -1;
                rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16765"), 2222158, true) + exp.Message;
                // Logging is best effort. A failure while writing the log is swallowed, so the
                // original error still reaches the caller through rsErr.
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        Err:
            return iSpot;
        }

        /// <summary>
        /// Function to check the stage acceptance and is there any stage not having resource
        /// </summary>
        /// <param name="iWfTeamId">ID of the team</param>
        /// <param name="roDsStages">DataSet of stages</param>
        /// <param name="roDsUsers">DataSet of users</param>
        /// <param name="roDsGroups">DataSet of groups</param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int TeamResourceCheck(int iWfTeamId, DataSet roDsStages, DataSet roDsUsers, DataSet roDsGroups, ref string rsErr)
        {
            int iOK = 1;
            try
            {
                string rsSeq;
                // Works on copies, so the filtering and primary keys below never alter the
                // caller's tables.
                DataTable dt_stages = roDsStages.Tables[0].Copy();
                DataTable dt_users = roDsUsers.Tables[0].Copy();
                DataTable dt_groups = roDsGroups.Tables[0].Copy();
                DataTable dt_seq = null;
                DataTable dt_seq_cl = null;
                DataTable dt_seq_gr = null;
                bool sequence_ok = true;
                DataRow[] rows_seq = null;
                DataRow[] rows_seq_cl = null;
                DataRow[] rows_seq_gr = null;

                DataRow[] oDRsU = null;

                DataRow[] oDRsG = null;


                int stage_id = 0;
                // Deleted rows are dropped by turning each filtered view into a new table. The
                // filter needs a ROW_STATUS column in all three tables.
                dt_stages.DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                dt_users.DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                dt_groups.DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                dt_stages = dt_stages.DefaultView.ToTable();
                dt_users = dt_users.DefaultView.ToTable();
                dt_groups = dt_groups.DefaultView.ToTable();
                // Setting these keys throws when the remaining rows repeat a stage id, or repeat a
                // login or group code within one stage. The catch turns that into -1 with the
                // exception text, so such duplicates are rejected here.
                dt_stages.PrimaryKey = new DataColumn[] { dt_stages.Columns["STAGE_ID"] };
                dt_users.PrimaryKey = new DataColumn[] { dt_users.Columns["STAGE_ID"], dt_users.Columns["LOGIN_NAME"] };
                dt_groups.PrimaryKey = new DataColumn[] { dt_groups.Columns["STAGE_ID"], dt_groups.Columns["GROUP_CODE"] };
                if (dt_stages.Rows.Count > 0)
                {
                    foreach (DataRow dr_stages in dt_stages.Rows)
                    {
                        rsSeq = "";
                        // Stages of the SYSTEM type pass without any check.
                        if (Convert.ToInt32(dr_stages["STAGE_TYPE"].ToString().Trim()) == (int)NucleusEnumerators.WF_STAGE_TYPE.SYSTEM)
                        {
                        }
                        else
                        {
                            stage_id = Convert.ToInt32(dr_stages["STAGE_ID"].ToString().Trim());
                            oDRsU = null;
                            oDRsG = null;
                            oDRsU = dt_users.Select("STAGE_ID = " + stage_id);
                            oDRsG = dt_groups.Select("STAGE_ID = " + stage_id);
                            // A stage needs at least one user or one group. The first stage with
                            // neither stops the whole check with its name in the message.
                            if (oDRsU.Length == 0 && oDRsG.Length == 0)
                            {
                                iOK = -1;
                                rsErr = "Please assign users or groups to stage(" + dr_stages["STAGE_NAME"].ToString() + ").";
                                goto BailOut;
                            }
                            // Sequence rules apply only to approve-by-all stages. Other stages
                            // only need some resource.
                            if (Convert.ToInt32(dr_stages["APPROVAL_OF_STAGE"].ToString()) == (int)NucleusEnumerators.WF_STAGE_APPROVAL.APPROVE_BY_ALL)
                            {
                                // Collects the stage's users into a table of the same shape.
                                // dt_seq_cl keeps that copy for the null-sequence check, because
                                // dt_seq is reused for the groups afterwards.
                                dt_seq = dt_users.Clone();
                                for (int ijk = 0; ijk < oDRsU.Length; ijk++)
                                {
                                    dt_seq.ImportRow(oDRsU[ijk]);
                                }
                                dt_seq_cl = dt_seq.Copy();
                                dt_seq.AcceptChanges();
                                if (dt_seq.Rows.Count > 0)
                                {
                                    for (int ijk = 0; ijk < dt_seq.Rows.Count; ijk++)
                                    {
                                        // rsSeq holds every sequence seen so far in the stage as
                                        // "<n>," entries. Example: users with sequences 1 and 2
                                        // give "<1>,<2>,", and a later user or group with 2 is
                                        // reported as a duplicate. Blank sequences are never
                                        // added, so several blanks do not clash.
                                        if (rsSeq.Contains("<" + dt_seq.Rows[ijk]["SEQUENCE"].ToString() + ">"))
                                        {
                                            iOK = -1;
                                            rsErr = WMsg.MsgManager.GetMessage("M_6715") + dr_stages["STAGE_NAME"].ToString() + ").";
                                            goto BailOut;
                                        }
                                        if (dt_seq.Rows[ijk]["SEQUENCE"].ToString().Trim() != string.Empty)
                                            rsSeq += "<" + dt_seq.Rows[ijk]["SEQUENCE"].ToString() + ">,";
                                    }
                                }

                                // Groups continue the same rsSeq, so a group may not reuse a
                                // sequence already given to a user in the same stage.
                                dt_seq = dt_groups.Clone();
                                for (int ijk = 0; ijk < oDRsG.Length; ijk++)
                                {
                                    dt_seq.ImportRow(oDRsG[ijk]);
                                }
                                dt_seq_gr = dt_seq.Copy();
                                if (dt_seq.Rows.Count > 0)
                                {
                                    for (int ijk = 0; ijk < dt_seq.Rows.Count; ijk++)
                                    {
                                        if (rsSeq.Contains("<" + dt_seq.Rows[ijk]["SEQUENCE"].ToString() + ">"))
                                        {
                                            iOK = -1;
                                            rsErr = WMsg.MsgManager.GetMessage("M_6717") + dr_stages["STAGE_NAME"].ToString() + ").";
                                            goto BailOut;
                                        }
                                        if (dt_seq.Rows[ijk]["SEQUENCE"].ToString().Trim() != string.Empty)
                                            rsSeq += "<" + dt_seq.Rows[ijk]["SEQUENCE"].ToString() + ">,";
                                    }
                                }

                                rows_seq = null;
                                rows_seq_gr = null;
                                // Within the users, sequences must be all null or all set. Having
                                // some nulls but not all sets sequence_ok to false.
                                if (dt_seq_cl != null && dt_seq_cl.Rows.Count > 0)
                                {
                                    rows_seq = null;
                                    rows_seq = dt_seq_cl.Select("SEQUENCE IS NULL");
                                    if (rows_seq != null && rows_seq.Length != 0)
                                    {
                                        if (rows_seq.Length != dt_seq_cl.Rows.Count)
                                        {
                                            sequence_ok = false;
                                        }
                                    }
                                }

                                // The same all-or-none rule is applied within the groups.
                                if (dt_seq_gr != null && dt_seq_gr.Rows.Count > 0)
                                {
                                    rows_seq_gr = null;
                                    rows_seq_gr = dt_seq_gr.Select("SEQUENCE IS NULL");
                                    if (rows_seq_gr != null && rows_seq_gr.Length != 0)
                                    {
                                        if (rows_seq_gr.Length != dt_seq_gr.Rows.Count)
                                        {
                                            sequence_ok = false;
                                        }
                                    }
                                }

                                // When both users and groups exist, their counts of null sequences
                                // must match. Sequenced users alongside unsequenced groups (0
                                // against a positive count) are therefore rejected.
                                if (sequence_ok)
                                {
                                    if (rows_seq != null && rows_seq_gr != null)
                                    {
                                        if (rows_seq.Length != rows_seq_gr.Length)
                                        {
                                            sequence_ok = false;
                                        }
                                    }
                                }

                                if (!sequence_ok)
                                {
                                    iOK = -1;
                                    rsErr = "Please give the sequence for all the users and groups in stage(" + dr_stages["STAGE_NAME"].ToString() + ").";
                                    goto BailOut;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An empty stage list, once deleted rows are removed, is itself an error.
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7121"), 2222175, true);
                    goto BailOut;
                }
            }
            catch (Exception exp)
            {
                iOK = -1;
                rsErr = exp.Message;
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        BailOut:
            return iOK;
        }

        /// <summary>
        /// Function to delete WF_MST and other child tables
        /// </summary>
        /// <param name="iWfId">workflow id</param>
        /// <param name="rsErr">error message</param>
        /// <returns></returns>
        public int Delete(int iWfId, ref string rsErr)
        {
            int iOK = 1;
            DataSet oDs = new DataSet();
            string oChkMsg = "";
            string[] sSql = new string[1];
            string[] sResult = new string[1];
            DataSet oDs_tmp = new DataSet();
            // A workflow id below 1 skips all work and returns 1.
            if (iWfId < 1) { goto BailOut; }
            try
            {
                WSecurity.CSecurity objSecurity = new WSecurity.CSecurity(ref oTools);
                bool isUserHasAccess = false;
                // SM_CheckSecurity answers with a bool. False converts to 0 and stops with -1, and
                // no message is set here.
                isUserHasAccess = objSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.NUCLEUS_WORKFLOW_TEAMS,
                                                -1, oTools.LoginName,
                                                WSecurity.CSecurity.SecurityAccess.WRITE_ACCESS, ref rsErr);
                if (Convert.ToInt32(isUserHasAccess) != 1)
                {
                    iOK = -1;
                    goto BailOut;
                }
                // Status fills oDs with the workflow's row. An empty result means there is no such
                // workflow.
                iOK = Status(iWfId, ref oDs, ref rsErr);
                if (iOK != 1) { goto BailOut; }
                if (oDs.Tables[0].Rows.Count < 1)
                {
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7422"), 2222176, true);
                    goto BailOut;
                }
                // A workflow still referenced by any WF_TEAM_MST row is refused with M_6877
                // instead of being deleted.
                sSql[0] = @"*,SELECT COUNT(*) AS COUNT  FROM WF_TEAM_MST WHERE WF_ID =" + iWfId;
                iOK = oTools.GetData(oTools.Native, sSql, ref oDs_tmp, ref rsErr);
                if (iOK == 1)
                {
                    if (oDs_tmp != null && oDs_tmp.Tables.Count > 0 && oDs_tmp.Tables[0].Rows.Count > 0)
                    {
                        if (oDs_tmp.Tables[0].Rows[0]["COUNT"].ToString() != string.Empty)
                        {
                            if (Convert.ToInt32(oDs_tmp.Tables[0].Rows[0]["COUNT"].ToString()) > 0)
                            {
                                rsErr = WMsg.MsgManager.GetMessage("M_6877");
                                iOK = -1;
                                goto BailOut;
                            }
                        }
                    }
                }

                sSql[0] = null;
                sSql = new string[3];
                sResult = new string[3];

                // Link rows and stage detail rows go first. Each is guarded by the same lock
                // condition as the master delete, so they are removed only when the workflow is
                // unlocked or locked by the current user.
                sSql[0] = string.Format(@"IF EXISTS(SELECT 1 FROM WF_MST WHERE (LOCKED_BY IS NULL OR LOCKED_BY = N'{1}')  AND WF_ID = {0})
                            DELETE FROM WF_LINK_DET where WF_ID={0} ", iWfId.ToString(), oTools.CompileSQL(oTools.LoginName));

                sSql[1] = string.Format(@"IF EXISTS(SELECT 1 FROM WF_MST WHERE (LOCKED_BY IS NULL OR LOCKED_BY = N'{1}')  AND WF_ID = {0})
                            DELETE FROM WF_STAGE_DET where WF_ID={0} ", iWfId.ToString(), oTools.CompileSQL(oTools.LoginName));
                // The master row is deleted last, after its child rows.
                sSql[2] = "DELETE FROM WF_MST where (LOCKED_BY is null OR LOCKED_BY = N'" + oTools.CompileSQL(oTools.LoginName) + "') " +
                           " and WF_ID = " + iWfId.ToString();

                iOK = oTools.ExecuteSQL(oTools.Native, sSql, ref sResult, ref rsErr);
                if (iOK != 1)
                {
                    iOK = -1;
                    goto BailOut;
                }
                // sResult[2] holds the outcome of the master DELETE. "0" means no row matched the
                // lock condition, so CheckLockStatus is asked for the message to return.
                if (sResult[2].ToString().Trim() == "0")
                {
                    // If the lock lookup itself fails, its error text stays in rsErr. Otherwise
                    // its message becomes rsErr.
                    iOK = CheckLockStatus(iWfId, ref oChkMsg, ref rsErr);
                    if (iOK != 1) { goto BailOut; }
                    iOK = -1;
                    rsErr = oChkMsg;
                    goto BailOut;
                }

            }
            catch (Exception exp)
            {
                iOK = -1;
                rsErr = exp.Message;
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        // Any result other than 1, including values passed up from helpers, is reported as -1.
        BailOut:
            if (iOK != 1) { iOK = -1; }
            return iOK;
        }

        /// <summary>
        /// Function to release the workflow
        /// </summary>
        /// <param name="iFrom"></param>
        /// <param name="iWfId"></param>
        /// <param name="roDsStages"></param>
        /// <param name="roDsLinks"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int Release(int iFrom, int iWfId, ref DataSet roDsStages, ref DataSet roDsLinks, ref string rsErr)
        {
            int iOK = 1;
            DataSet oDs = new DataSet();
            string oChkMsg = "";
            string[] sSql = new string[1];
            string[] sResult = new string[1];
            if (iWfId < 1) { goto BailOut; }
            try
            {
                WSecurity.CSecurity objSecurity = new WSecurity.CSecurity(ref oTools);
                bool isUserHasAccess = false;
                // Releasing needs EDIT_STATUS access on workflow teams, while Delete and Obsolete
                // ask for WRITE_ACCESS.
                isUserHasAccess = objSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.NUCLEUS_WORKFLOW_TEAMS,
                                            -1, oTools.LoginName,
                                            WSecurity.CSecurity.SecurityAccess.EDIT_STATUS, ref rsErr);
                if (Convert.ToInt32(isUserHasAccess) != 1)
                {

                    iOK = -1;
                    goto BailOut;
                }
                // isWFacceptable checks the workflow against roDsStages and roDsLinks before the
                // stored status is read. Its error text stays in rsErr.
                iOK = isWFacceptable(iFrom, iWfId, ref roDsStages, ref roDsLinks, "", ref rsErr);
                if (iOK != 1) { iOK = -1; goto BailOut; }
                iOK = Status(iWfId, ref oDs, ref rsErr);
                if (iOK != 1) { goto BailOut; }
                if (oDs.Tables[0].Rows.Count < 1)
                {
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7424"), 2222182, true);
                    goto BailOut;
                }
                if (oDs.Tables[0].Rows.Count > 0)
                {
                    // Any STATUS above 0 means the workflow has already left status 0, so it is
                    // refused with M_7407.
                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["STATUS"].ToString().Trim()) > 0)
                    {
                        iOK = -1;
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7407"), 2222183, true);
                        goto BailOut;
                    }
                }
                // Moves STATUS from 0 to 1 only while the row is unlocked. Unlike Delete, even the
                // current user's own lock blocks this change.
                sSql[0] = "update WF_MST set STATUS = 1 where LOCKED_BY is null and STATUS = 0 and WF_ID = " + iWfId.ToString();
                iOK = oTools.ExecuteSQL(oTools.Native, sSql, ref sResult, ref rsErr);
                if (iOK != 1)
                {
                    iOK = -1;
                    goto BailOut;
                }
                // No row was updated, so CheckLockStatus builds the explanation, such as the name
                // of the lock holder and the lock date.
                if (sResult[0].ToString().Trim() == "0")
                {
                    iOK = CheckLockStatus(iWfId, ref oChkMsg, ref rsErr);
                    if (iOK != 1) { goto BailOut; }
                    iOK = -1;
                    rsErr = oChkMsg;
                    goto BailOut;
                }
            }
            catch (Exception exp)
            {
                iOK = -1;
                rsErr = exp.Message;
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        BailOut:
            if (iOK != 1) { iOK = -1; }
            return iOK;
        }

        /// <summary>
        /// This function is used to establish the existence of the configuration object accessing mode by lock
        /// </summary>
        /// <param name="iWfId">workflow id</param>
        /// <param name="sMsg">Message</param>
        /// <param name="rsErr">Error message</param>
        /// <returns></returns>
        private int CheckLockStatus(int iWfId, ref string sMsg, ref string rsErr)
        {
            // Reads LOCKED_BY and LOCKED_ON for a workflow still at STATUS 0 and turns them into a
            // message in sMsg. The return value only reports whether the lookup worked, so every
            // outcome it finds returns 1.
            int iOK = 1;
            string url = "";
            string scdate = "";
            string[] qFields = new string[1];
            DataSet oDs = new DataSet();
            // The date is formatted in SQL. On SQL Server, style 106 gives day, abbreviated month
            // and year; other database types use TO_CHAR with a dd/MON/yyyy pattern. Either way
            // LOCKED_ON comes back as text.
            if (oTools.DB_Type == Shared.Enumerators.ControlData.DatabaseType.MSSQL)
            {
                qFields[0] = "*,Select LOCKED_BY,convert(varchar,locked_on,106) locked_on from WF_MST where " +
                               " WF_ID = " + iWfId.ToString() + " and STATUS = 0 ";
            }
            else
            {
                qFields[0] = "*,Select LOCKED_BY,TO_CHAR(locked_on,'dd/MON/yyyy') locked_on from WF_MST where " +
                               " WF_ID = " + iWfId.ToString() + " and STATUS = 0 ";
            }
            try
            {
                iOK = oTools.GetData(oTools.Native, qFields, ref oDs, ref rsErr);
                if (iOK != 1) { goto BailOut; }
                if (oDs == null || oDs.Tables.Count < 1)
                {
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_4267"), 2222185, true);
                    goto BailOut;
                }
                // Finding no row at STATUS 0 and finding no holder in LOCKED_BY both produce the
                // same M_16767 message.
                if (oDs.Tables[0].Rows.Count < 1)
                {
                    iOK = 1;
                    sMsg = WMsg.MsgManager.GetMessage("M_16767");
                    goto BailOut;
                }
                url = oDs.Tables[0].Rows[0]["LOCKED_BY"].ToString().Trim();
                if (url == "")
                {
                    iOK = 1;
                    sMsg = WMsg.MsgManager.GetMessage("M_16767");
                    goto BailOut;
                }
                // The holder is compared with the current login without regard to case. A
                // different user gives a message naming the holder and the lock date. When the
                // holder is the current user, sMsg is left as passed in and 1 is returned.
                if (url.ToUpper() != oTools.LoginName.ToUpper())
                {
                    // The query aliases the column as lower-case locked_on. DataRow lookup by name
                    // ignores case, so LOCKED_ON finds it.
                    scdate = oDs.Tables[0].Rows[0]["LOCKED_ON"].ToString().Trim();
                    sMsg = WMsg.MsgManager.GetMessage("M_16768") + url + WMsg.MsgManager.GetMessage("M_16750")
                    + scdate + WMsg.MsgManager.GetMessage("M_16751");
                    goto BailOut;
                }
            }
            catch (Exception exp)
            {
                iOK = -1;
                rsErr = exp.Message;
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        BailOut:
            return iOK;
        }

        /// <summary>
        /// function to obsolete the workflow
        /// </summary>
        /// <param name="iWfId"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int Obsolete(int iWfId, ref string rsErr)
        {
            int iOK = 1;
            DataSet oDs = new DataSet();
            string[] sSql = new string[1];
            string[] sResult = new string[1];
            // A workflow id below 1 returns 1 without any check or update.
            if (iWfId < 1) { goto BailOut; }
            try
            {
                WSecurity.CSecurity objSecurity = new WSecurity.CSecurity(ref oTools);
                bool isUserHasAccess = false;
                isUserHasAccess = objSecurity.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.NUCLEUS_WORKFLOW_TEAMS,
                                                -1, oTools.LoginName,
                                                WSecurity.CSecurity.SecurityAccess.WRITE_ACCESS, ref rsErr);
                if (Convert.ToInt32(isUserHasAccess) != 1)
                {
                    iOK = -1;
                    goto BailOut;
                }
                iOK = Status(iWfId, ref oDs, ref rsErr);
                if (iOK != 1) { goto BailOut; }
                if (oDs.Tables[0].Rows.Count < 1)
                {
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7423"), 2222186, true);
                    goto BailOut;
                }
                if (oDs.Tables[0].Rows.Count > 0)
                {
                    // An already obsolete workflow is refused first with its own message. After
                    // that, any status other than APPROVED is refused.
                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["STATUS"].ToString().Trim()) == (int)NucleusEnumerators.Nucleus_Workflow.WORKFLOW_STATUS.OBSOLETE)
                    {
                        iOK = -1;
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7406"), 2222187, true);
                        goto BailOut;
                    }
                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["STATUS"].ToString().Trim()) != (int)NucleusEnumerators.Nucleus_Workflow.WORKFLOW_STATUS.APPROVED)
                    {
                        iOK = -1;
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7427"), 2222188, true);
                        goto BailOut;
                    }
                }
                // Moves STATUS from 1 to 2 only while the row is unlocked.
                sSql[0] = "update WF_MST set STATUS = 2 where LOCKED_BY is null and STATUS = 1 and WF_ID = " + iWfId.ToString();
                iOK = oTools.ExecuteSQL(oTools.Native, sSql, ref sResult, ref rsErr);
                if (iOK != 1)
                {
                    iOK = -1;
                    goto BailOut;
                }
                // A zero row count here gives the general M_5549 message without a lock lookup,
                // unlike Delete and Release.
                if (sResult[0].ToString().Trim() == "0")
                {
                    iOK = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5549"), 2222189, true);
                    goto BailOut;
                }
            }
            catch (Exception exp)
            {
                iOK = -1;
                rsErr = exp.Message;
                try { oTools.ErrorLog(exp.ToString(), exp.Message, "", "cWorkFlows", "Workflow"); }
                catch { }
            }
        BailOut:
            if (iOK != 1) { iOK = -1; }
            return iOK;
        }
    }
}
