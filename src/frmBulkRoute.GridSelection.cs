/*
 * Reacts to selection changes in the bulk-route task grid and builds per-run caches of next stages
 * and of their assigned and CC users. The selection handlers read the selected row handles of
 * grdTasks' focused view and store them in iSelectedItems. They then enable or disable the stage
 * button and route menus, and call ShowNextStages; the task handler also calls
 * PlannedDateResources. GetNextStages and GetNextStageResources fill oDsNextStages and
 * oDsNextStageResources only when the cache has no rows for the requested run. They merge new rows
 * on keys that begin with RUN_ID and STAGE_ID. GetResources supplies the resource rows from SQL,
 * and GetNextStageResources detaches gridViewDocument_SelectionChanged while it accepts changes on
 * oDsBulkRoute.
 */
using System;
using System.Data;
using Shared;
using System.Timers;
using System.Windows.Forms;
using Lassalle.Flow; 

using DevExpress.XtraGrid.Columns;

using Search;

namespace Workflow
{
    public partial class frmBulkRoute :System.Windows.Forms.Form
    {
        /// <summary>
        /// Passes the run of the first selected row, taken from its OBJECT_ID column, to
        /// CanOverridePlanDate. Any exception, such as a focused view that is not a GridView, is
        /// swallowed without a message.
        /// </summary>
        private void gridViewTask_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                // The flag is set before the empty-selection check and is not reset in this
                // method, so it stays true after the handler returns.
                this.bGridSelection = true;
                DevExpress.XtraGrid.Views.Grid.GridView oView = this.grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                int[] iSelRowCount = oView.GetSelectedRows();
                // With no selected rows, CanOverridePlanDate is not called and the plan-date state
                // stays as it was.
                if (iSelRowCount.Length == 0) return;
                System.Data.DataRow oDrow = oView.GetDataRow(iSelRowCount[0]);
                int run_id = 0;
                run_id = oTools.ConvertToInt(oDrow["OBJECT_ID"].ToString());
                CanOverridePlanDate(run_id);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Recomputes the stage and route controls from the current selection of the task grid's
        /// focused view. Errors are shown to the user and then logged, and a failure while logging
        /// is ignored.
        /// </summary>
        private void gridViewTask_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Base.ColumnView oView = this.grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                int[] iSelRowCount = oView.GetSelectedRows();
                // The field is replaced on every change, so an empty selection leaves an empty
                // array rather than the previous handles.
                iSelectedItems = iSelRowCount;
                if (iSelRowCount != null && iSelRowCount.Length != 0)
                {
                    System.Data.DataRow oDrow = oView.GetDataRow(iSelRowCount[0]);
                    // A null row here, for example from a group row handle, ends the handler with
                    // the controls left as they were.
                    if (oDrow == null) return;
                    int iStage_ID = 0;
                    int iWF_Team_ID = 0;
                    int iRUN_ID = 0;
                    int iWF_Team_ID_2 = 0;
                    int.TryParse(oDrow["STAGE_ID"].ToString(), out iStage_ID);
                    int.TryParse(oDrow["WF_TEAM_ID"].ToString(), out iWF_Team_ID);
                    if (iSelRowCount != null && iSelRowCount.Length != 0)
                    {
                       
                        // Stops at the first row whose team differs from the first row's. For
                        // teams 2, 2, 3 the flag becomes 1 at the third row, and for 2, 2, 2 it
                        // stays 0.
                        foreach (int selRowHandle in iSelRowCount)
                        {
                            oDrow = oView.GetDataRow(selRowHandle);
                            if (Convert.ToInt32(oDrow["WF_TEAM_ID"].ToString()) != iWF_Team_ID)
                            {
                                iWF_Team_ID_2 = 1;
                                break;
                            }
                        }
                        // After the loop oDrow is the row where scanning stopped. When the teams
                        // are not mixed every row shares the first team, so the check is the same
                        // as testing the first row's team. Team 1 or a mixed selection disables
                        // btnStageSelection.
                        if ((Convert.ToInt32(oDrow["WF_TEAM_ID"].ToString()) == 1) || iWF_Team_ID_2 == 1)
                        {
                            btnStageSelection.Enabled = false;
                        }
                        else
                        {
                            btnStageSelection.Enabled = true;
                        }
                        ShowNextStages(oView, iSelRowCount);
                        // PlannedDateResources runs after ShowNextStages and works on whatever the
                        // resource caches hold at that point. It may overwrite both ref arguments
                        // with the last selected row and its RUN_ID.
                        PlannedDateResources(oView, iSelRowCount, ref oDrow, ref iRUN_ID);
                    }
                }
                else
                {
                    // With nothing selected, both lists lose their data, routing stays available
                    // and approving is disabled.
                    xtlNextStages.DataSource = null;
                    xtlRes.DataSource = null;
                    cmnuRoute.Enabled = true;
                    cmnuApprove.Enabled = false;
                }
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }
        /// <summary>
        /// Copies a grid row's PLAN_DATE into cached resource rows. Both ref parameters are outputs
        /// as well as inputs: for a multi-row selection the caller gets back the last selected row
        /// and its run id.
        /// </summary>
        private void PlannedDateResources(DevExpress.XtraGrid.Views.Base.ColumnView oView, int[] iSelRowCount,
            ref System.Data.DataRow oDrow,ref int iRUN_ID)
        {
            if (oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0 && oDsDisplayResources.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow[] drArr = null;
                // Only assigned users are dated. Rows from the CC list carry CC_USER = 1 in
                // GetResources, and they are left without a plan date.
                drArr = oDsDisplayResources.Tables[0].Select("CC_USER = 0");
                for (int i = 0; i < drArr.Length; i++)
                {
                    // An empty or missing PLAN_DATE leaves the existing value in place instead of
                    // clearing it.
                    if (oDrow.Table.Columns.Contains("PLAN_DATE") && oDrow["PLAN_DATE"].ToString().Length>0)
                        drArr[i]["PLAN_DATE"] = oDrow["PLAN_DATE"];
                }
                // Committing here keeps the copied dates from showing as pending edits in the
                // DataSet.
                oDsDisplayResources.AcceptChanges();
            }
            // A single selection skips this block. Per-run dating of the next-stage resources
            // happens only when two or more rows are selected.
            if (iSelRowCount != null && iSelRowCount.Length > 1)
            {
                    for (int i=0;i<iSelRowCount.Length;i++)
                    {
                        oDrow = oView.GetDataRow(iSelRowCount[i]);
                        // A RUN_ID that does not parse becomes 0, so the filter below matches only
                        // rows whose RUN_ID is 0.
                        int.TryParse(oDrow["RUN_ID"].ToString(), out iRUN_ID);
                        if (oDsNextStageResources != null && oDsNextStageResources.Tables.Count > 0 && oDsNextStageResources.Tables[0].Rows.Count > 0)
                        {
                            System.Data.DataRow[] drRowArr = null;
                            // Each selected run gets its own PLAN_DATE. Selected runs 10 and 11
                            // update only the resource rows with RUN_ID 10 and 11 respectively.
                            drRowArr = oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRUN_ID);
                            for (int j = 0; j < drRowArr.Length; j++)
                            {
                                if (oDrow.Table.Columns.Contains("PLAN_DATE") && oDrow["PLAN_DATE"].ToString().Length > 0)
                                    drRowArr[j]["PLAN_DATE"] = oDrow["PLAN_DATE"];
                            }
                            oDsNextStageResources.AcceptChanges();
                        }
                    }
            }
        }
        /// <summary>
        /// Loads the next stages of one run into the oDsNextStages cache and sets their default
        /// SELECTED flags. It returns 1 on success, including when the cache already had the rows,
        /// and returns -1 with sErr set on any exception.
        /// </summary>
        int GetNextStages(int iOBject_ID, string sObject_Type, int iRun_ID, int iWF_Team_ID, int iCurrent_Stage_ID, int iIs_Cond, ref string sErr)
        {
            int iRet = -1;
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int i = 0, iSelRow = 0;
            int iLinkType = 0, iCount = 0;
            System.Data.DataSet oDs = null;
            System.Data.DataRow dRow = null;
            try
            {
                // The option picks the LINK_TYPE to look for: 0 when optDetOk is checked,
                // otherwise 1.
                if (this.optDetOk.Checked) iSelRow = 0; else iSelRow = 1;
                btnDetFill.Enabled = true;
                // Stages are fetched only when the cache has no row for this run and link type.
                // For run 42 with optDetOk checked, the filter is "RUN_ID =42 AND LINK_TYPE =0".
                if (!(oDsNextStages != null && oDsNextStages.Tables.Count != 0 && oDsNextStages.Tables[0].Rows.Count != 0 &&
                 oDsNextStages.Tables[0].Select("RUN_ID =" + iRun_ID + " AND LINK_TYPE =" + iSelRow).Length != 0))
                {
                    oWF.GetNextStageIds(iOBject_ID, sObject_Type, iCurrent_Stage_ID, ref oDs, ref sErr);
                    if (oDs != null && oDs.Tables.Count > 0)
                    {
                        // RUN_ID and SELECTED do not come from GetNextStageIds. They are added so
                        // that rows from several runs can share one cache table and carry a
                        // selection flag.
                        oDs.Tables[0].Columns.Add("RUN_ID", typeof(System.Int32));
                        oDs.Tables[0].Columns.Add("SELECTED", typeof(System.Int32));
                        if (oDs.Tables[0].Rows.Count > 0)
                        {
                            // For a conditional stage, the first LINK_TYPE 0 row and the first
                            // LINK_TYPE 1 row are preselected. If either link type has no row,
                            // indexing [0] throws and the method returns -1.
                            if (iIs_Cond == 1)
                            {
                                System.Data.DataRow[] drGetDefaultStatus = oDs.Tables[0].Select("LINK_TYPE =0");
                                drGetDefaultStatus[0]["SELECTED"] = 1;
                                drGetDefaultStatus = oDs.Tables[0].Select("LINK_TYPE =1");
                                drGetDefaultStatus[0]["SELECTED"] = 1;
                                oDs.AcceptChanges();
                            }

                            for (i = 0; i < oDs.Tables[0].Rows.Count; i++)
                            {
                                oDs.Tables[0].Rows[i]["RUN_ID"] = iRun_ID;
                                // A non-conditional stage with several next stages starts with
                                // none selected, while a single next stage is selected by default.
                                // For example, three rows give SELECTED 0, 0, 0 and one row gives
                                // SELECTED 1.
                                if (iIs_Cond == 0 && oDs.Tables[0].Rows.Count > 1)
                                {
                                    oDs.Tables[0].Rows[i]["SELECTED"] = 0;
                                }
                                else if (iIs_Cond == 1)
                                {
                                    if (oDs.Tables[0].Rows[i]["SELECTED"].ToString() != "1")
                                        oDs.Tables[0].Rows[i]["SELECTED"] = 0;
                                }
                                else
                                {
                                    oDs.Tables[0].Rows[i]["SELECTED"] = 1;
                                }
                            }
                            // The RUN_ID and STAGE_ID key lets the later Merge update an existing
                            // row for the same run and stage instead of adding a duplicate.
                            oDs.Tables[0].PrimaryKey = new DataColumn[] { oDs.Tables[0].Columns["RUN_ID"], oDs.Tables[0].Columns["STAGE_ID"] };
                            oDs.AcceptChanges();
                        }
                        // The first fetched table is copied into the cache and given the same key.
                        // Later tables are merged into it.
                        if (oDsNextStages == null || oDsNextStages.Tables.Count == 0)
                        {
                            oDsNextStages.Tables.Add(oDs.Tables[0].Copy());
                            oDsNextStages.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStages.Tables[0].Columns["RUN_ID"], oDsNextStages.Tables[0].Columns["STAGE_ID"] };
                        }
                        else
                        {
                            oDsNextStages.Tables[0].Merge(oDs.Tables[0].Copy());
                        }

                        oDsNextStages.Tables[0].AcceptChanges();
                    }
                }
                iRet = 1;
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// Ensures that oDsNextStageResources holds the users of one next stage for one run. It
        /// returns 1 on success and -1 with sErr set on failure. A failure in GetResources or
        /// ReDefineUserList is rethrown so that the single catch records it.
        /// </summary>
        int GetNextStageResources(int iRun_ID, int iNextStageID, ref string sErr)
        {
            int iRet = -1;
            try
            {
                System.Data.DataSet ds = null;
                // This branch runs when the cache has no table or an empty table. In that case the
                // fetch happens without first checking for the run and stage.
                if (!(oDsNextStageResources != null && oDsNextStageResources.Tables.Count != 0) || oDsNextStageResources.Tables[0].Rows.Count == 0)
                {
                    iRet = GetResources(iRun_ID, iNextStageID, ref ds, ref sErr);
                    if (iRet != 1) throw new System.Exception(sErr);
                    // ReDefineUserList is given the fetched list by ref and may change it before
                    // it is cached.
                    iRet = oWF.ReDefineUserList(iNextStageID, ref ds, ref sErr);
                    if (iRet != 1)
                    {
                        throw new System.Exception(sErr);
                    }

                    oDsBulkRoute.AcceptChanges();

                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // The team test reads only the first row of oDsBulkRoute, not the row of
                        // the run being loaded.
                        if (!(Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString()) == 1))
                        {
                            if (oDsNextStageResources.Tables.Count == 0)
                            {
                                oDsNextStageResources.Tables.Add(ds.Tables[0].Copy());
                            }
                            else
                            {
                                oDsNextStageResources.Tables[0].Merge(ds.Tables[0]);
                            }
                            oDsNextStageResources.AcceptChanges();
                        }
                        else
                        {
                            // For team 1, DataSet.Clone copies only the schema, so the cache is
                            // replaced by an empty table with the same columns.
                            oDsNextStageResources = ds.Clone();
                        }
                    }
                }
                else
                {
                    // Here the cache already has rows, so only a run and stage pair that is not
                    // yet cached triggers a fetch.
                    if (oDsNextStageResources.Tables[0].Select("RUN_ID = " + iRun_ID + " AND STAGE_ID=" + iNextStageID).Length == 0)
                    {
                        iRet = GetResources(iRun_ID, iNextStageID, ref ds, ref sErr);
                        if (iRet != 1) throw new System.Exception(sErr);
                        iRet = oWF.ReDefineUserList(iNextStageID, ref ds, ref sErr);
                        if (iRet != 1)
                        {
                            throw new System.Exception(sErr);
                        }
                        try
                        {
                            try
                            {
                                // The document-grid selection handler is detached while
                                // oDsBulkRoute accepts its changes. This keeps a selection event
                                // raised during the commit from rerunning it, and any error in the
                                // commit is ignored.
                                gridViewDocument.SelectionChanged -= new DevExpress.Data.SelectionChangedEventHandler(gridViewDocument_SelectionChanged);
                                oDsBulkRoute.AcceptChanges();
                            }
                            catch { }
                        }
                        finally
                        {
                            // The finally block reattaches the handler even if detaching or
                            // committing failed.
                            gridViewDocument.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(gridViewDocument_SelectionChanged);
                        }
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            if (!(Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString()) == 1))
                            {
                                if (oDsNextStageResources.Tables.Count == 0)
                                {
                                    oDsNextStageResources.Tables.Add(ds.Tables[0].Copy());
                                }
                                else
                                {
                                    // Both tables are given the same four-column key so that Merge
                                    // can match users by run, stage, login and CC flag. STATUS,
                                    // which GetResources put in the key, is dropped from it here.
                                    oDsNextStageResources.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStageResources.Tables[0].Columns["RUN_ID"], oDsNextStageResources.Tables[0].Columns["STAGE_ID"], oDsNextStageResources.Tables[0].Columns["LOGIN_NAME"], oDsNextStageResources.Tables[0].Columns["CC_USER"] };
                                    ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns["RUN_ID"], ds.Tables[0].Columns["STAGE_ID"], ds.Tables[0].Columns["LOGIN_NAME"], ds.Tables[0].Columns["CC_USER"] }; 
                                    // preserveChanges false lets the incoming values replace those
                                    // of matching cached rows.
                                    oDsNextStageResources.Tables[0].Merge(ds.Tables[0],false);
                                }
                            }
                            oDsNextStageResources.AcceptChanges();
                        }
                        int iStageId = 0;
                        int iRunId = 0;
                        System.Data.DataRow[] dtrowStageApproved = null; 
                        foreach (System.Data.DataRow dr in oDsNextStageResources.Tables[0].Rows)
                        {
                            int.TryParse(dr["STAGE_ID"].ToString(), out iStageId);
                            int.TryParse(dr["RUN_ID"].ToString(), out iRunId);
                            // In bypass mode every cached user row is re-marked. STATUS becomes 1
                            // when its run and stage are among the cached next stages or its stage
                            // is the requested one, and 0 otherwise. This step relies on
                            // oDsNextStages already having a table.
                            if (bBypass)
                            {
                                dtrowStageApproved = oDsNextStages.Tables[0].Select("RUN_ID=" + iRunId + " AND STAGE_ID=" + iStageId);
                                if (dtrowStageApproved.Length != 0 || iStageId == iNextStageID)
                                {
                                    dr["STATUS"] = 1;
                                }
                                else
                                {
                                    dr["STATUS"] = 0;
                                }
                            }

                        }
                    }
                }
                iRet = 1;
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
                iRet = -1;
            }
            return iRet;
        }

        /// <summary>
        /// Runs one SQL batch that returns the assigned users and the CC users of one run and
        /// stage. When the setting read through Is_Show_Wf_Force_Clsoed_Entry is false, it removes
        /// rows flagged as redirected. The result is keyed and committed into oDsRes, and the
        /// method returns 1 on success and -1 with sErr set on failure.
        /// </summary>
        int GetResources(int iRun_ID, int iNextStageID, ref System.Data.DataSet oDsRes, ref string sErr)
        {
            int iRet = -1;
            string[] sSql = new string[1];
            try
            {
                // The first half of the UNION lists assigned users from WF_RUN_STAGE_RES_LIST,
                // with CC_USER 0, a default SEQUENCE_ORIGINAL of -1 and a default LOCK_SEQUENCE of
                // 0, and keeps only users whose USERDISABLED is 0. The second half lists CC users
                // with CC_USER 1 and null sequence and date columns. In both halves IS_REDIRECTED
                // comes from the guided routing entry that matches the latest routing sent to that
                // stage and user in this run.
                sSql[0] = "*,  SELECT "+
                            "WRSRL.RUN_ID, "+
                            "WRSRL.STAGE_ID,"+
                            "USER_MSTR.LOGIN_NAME, "+
                            "USER_MSTR.USER_NAME, "+
                            "WRSRL.SEQUENCE,"+
                            "ISNULL(WRSRL.SEQUENCE,-1) AS SEQUENCE_ORIGINAL, "+
                            "ISNULL(WRSRL.LOCK_SEQUENCE,0) LOCK_SEQUENCE, "+
                            "WRSRL.PLAN_DATE, "+
                            "USERDISABLED, "+
                            "'O' ROW_STATUS,"+
                            "0 CC_USER,"+
                            "1 AS STATUS,"+
                            "RH.IS_REDIRECTED " +
                            "FROM "+
                            "WF_RUN_STAGE_RES_LIST WRSRL "+
                            "INNER JOIN USER_MSTR ON USER_MSTR.login_name=WRSRL.login_name "+
                            "AND USERDISABLED=0 " +
                            "LEFT JOIN "+
                            "( "+
                            "SELECT SENT_TO_STAGE_ID, ROUTING_ID , SENT_TO ,  SENT_DATE " +
	                            "FROM WF_RUN_ROUTING_HISTORY WRH "+
	                            "WHERE RUN_ID =   "+ iRun_ID.ToString() + " AND SENT_DATE IS NOT NULL " +
	                            " AND  ROUTING_ID in (SELECT TOP(1) ROUTING_ID FROM WF_RUN_ROUTING_HISTORY WHERE WRH.RUN_ID=RUN_ID "+
                                " AND SENT_TO_STAGE_ID=WRH.SENT_TO_STAGE_ID" +
                                " ORDER BY SENT_DATE DESC) "+
                            ") RH2 "+
                            " ON RH2.SENT_TO_STAGE_ID = WRSRL.STAGE_ID AND RH2.SENT_TO = WRSRL.login_name " +
                            "LEFT JOIN WF_RUN_ROUTING_HISTORY RH " +
                            " ON RH.RUN_ID = WRSRL.RUN_ID " +
                            " AND RH. GUIDED_UNGUIDED = 1 " +
                            " AND RH.ROUTING_ID = RH2.ROUTING_ID "+
                            " WHERE "+
                            "WRSRL.run_id= " + iRun_ID + " and stage_id= "+iNextStageID+" " +
                            "UNION "+
                            " SELECT  WRSRL.RUN_ID, WRSRL.STAGE_ID,USER_MSTR.LOGIN_NAME, "+
                            "USER_MSTR.USER_NAME, NULL AS SEQUENCE,NULL AS SEQUENCE_ORIGINAL,"+
                            "NULL AS LOCK_SEQUENCE,NULL AS PLAN_DATE, USERDISABLED, "+
                            "'O' ROW_STATUS,1 CC_USER,"+
                            "1 AS STATUS, " +
                            "RH.IS_REDIRECTED " +
                            "FROM "+
                            "WF_RUN_STAGE_CC_RES_LIST WRSRL "+
                            "INNER JOIN USER_MSTR ON USER_MSTR.login_name=WRSRL.login_name " +
                             "LEFT JOIN " +
                            "( " +
                            "SELECT SENT_TO_STAGE_ID, ROUTING_ID , SENT_TO ,  SENT_DATE "+
	                            "FROM WF_RUN_ROUTING_HISTORY WRH " +
	                            "WHERE RUN_ID =   " + iRun_ID.ToString() + " AND SENT_DATE IS NOT NULL " +
	                            " AND  ROUTING_ID in (SELECT TOP(1) ROUTING_ID FROM WF_RUN_ROUTING_HISTORY WHERE WRH.RUN_ID=RUN_ID "+
	                            " AND SENT_TO_STAGE_ID=WRH.SENT_TO_STAGE_ID"+
                                " ORDER BY SENT_DATE DESC) "+
                            ") RH2 "+
                            " ON RH2.SENT_TO_STAGE_ID = WRSRL.STAGE_ID AND RH2.SENT_TO = WRSRL.login_name "+
                            "LEFT JOIN WF_RUN_ROUTING_HISTORY RH "+
                            " ON RH.RUN_ID = WRSRL.RUN_ID "+
                            " AND RH.SENT_TO = WRSRL.LOGIN_NAME "+
                            " AND RH. GUIDED_UNGUIDED = 1 "+
                            " AND RH.ROUTING_ID = RH2.ROUTING_ID "+
                         "  WHERE "+
                            "WRSRL.run_id= " + iRun_ID + " and stage_id= "+iNextStageID+"";
                            // The single-element array is the statement list that GetData executes
                            // against the Native connection.
                            iRet = oTools.GetData(oTools.Native, sSql, ref oDsRes, ref sErr);
                if (iRet != 1) throw new System.Exception(sErr);

                cWorkFlow oWF = new cWorkFlow(ref oTools);
                // The setting is kept in the showForcedCloseWorkflow field as well as used here.
                showForcedCloseWorkflow = oWF.Is_Show_Wf_Force_Clsoed_Entry();

                if (showForcedCloseWorkflow == false)
                {
                    // Select returns a separate array, so removing rows inside the loop does not
                    // disturb the loop over that array.
                    DataRow[] oRemoveRows = oDsRes.Tables[0].Select("(IS_REDIRECTED = 1)");
                    if (oRemoveRows != null && oRemoveRows.Length > 0)
                    {
                        foreach (DataRow oRemoveRow in oRemoveRows)
                        {
                            oDsRes.Tables[0].Rows.Remove(oRemoveRow);
                        }
                    }
                }
                // The five-column key includes STATUS, so one login can appear once as an assigned
                // user and once as a CC user for the same run and stage.
                oDsRes.Tables[0].PrimaryKey = new DataColumn[]{oDsRes.Tables[0].Columns["RUN_ID"],
                    oDsRes.Tables[0].Columns["STAGE_ID"],oDsRes.Tables[0].Columns["LOGIN_NAME"],oDsRes.Tables[0].Columns["CC_USER"] ,oDsRes.Tables[0].Columns["STATUS"]};
                oDsRes.AcceptChanges();
            iRet = 1;
            }
            catch (Exception exc)
            {
                sErr = exc.Message;
                iRet = -1;
            }
            return iRet;
        }
        /// <summary>
        /// A lighter version of the task selection handler. It records the selection and refreshes
        /// the next stages, but it does not change btnStageSelection or copy plan dates.
        /// GetNextStageResources detaches this handler while committing oDsBulkRoute.
        /// </summary>
        private void gridViewDocument_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            System.Data.DataRow oDrow = null;
            int i = 0;
            try
            {
                // This handler reads the selection from grdTasks' focused view, as the task
                // handler does.
                DevExpress.XtraGrid.Views.Base.ColumnView oView = this.grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                int[] iSelRowCount = oView.GetSelectedRows();
                iSelectedItems = iSelRowCount;
                if (iSelRowCount != null && iSelRowCount.Length != 0)
                {
                    oDrow = oView.GetDataRow(iSelRowCount[0]);
                    if (oDrow == null) return;
                    int iStage_ID = 0;
                    int iWF_Team_ID = 0;
                    int iDocVersion = 0, iRUN_ID = 0;
                    int iWF_Team_ID_2 = 0;
                    int.TryParse(oDrow["STAGE_ID"].ToString(), out iStage_ID);
                    int.TryParse(oDrow["WF_TEAM_ID"].ToString(), out iWF_Team_ID);
                    foreach (int selRowHandle in iSelRowCount)
                    {
                        oDrow = oView.GetDataRow(selRowHandle);
                        if (Convert.ToInt32(oDrow["WF_TEAM_ID"].ToString()) != iWF_Team_ID)
                        {
                            iWF_Team_ID_2 = 1;
                            break;
                        }
                    }
                    ShowNextStages(oView, iSelRowCount);
                }
                else
                {
                    // Unlike the task handler, an empty selection clears only the resource list
                    // and leaves xtlNextStages bound.
                    xtlRes.DataSource = null;
                    cmnuRoute.Enabled = true;
                    cmnuApprove.Enabled = false;
                }
            }
            catch (System.Exception exc)
            {
                // Errors are reported to the user first and then logged, and a logging failure is
                // ignored.
                System.Windows.Forms.MessageBox.Show(exc.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow");
                }
                catch { }
            }

        }
    }
}
