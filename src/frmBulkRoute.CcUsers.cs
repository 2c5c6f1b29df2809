/*
 * Keeps the per-run resource rows of the next stage in step with the user's choices on the
 * bulk-route form, and checks them before tasks are sent. UpdateCC and UpdateCC_Bulk find rows in
 * oDsNextStageResources by RUN_ID, STAGE_ID and LOGIN_NAME for each task selected in the focused
 * view of grdTasks, then write CC_USER and PLAN_DATE and commit with AcceptChanges.
 * CheckUserEnabledOrNot filters the same table by SEQUENCE and USERDISABLED and, if users are
 * missing, puts a message in sErr. Failures return -1 with the message in sErr and are logged
 * through oTools.ErrorLog, whose own exceptions are swallowed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Shared;
using WSecurity;
using WMsg;
using Lassalle.Flow;
using DevExpress.XtraTreeList.Nodes;
using FileManager;
using Nucleus_GateWay;
using DevExpress.XtraGrid.Views.Grid;
using EPCBL;

namespace Workflow
{
    public partial class frmBulkRoute : System.Windows.Forms.Form
    {
        #region Update CC Grid
        /// <summary>
        /// Returns 1 on success or when there is no resource table, 0 when no task is selected, and
        /// -1 on an exception.
        /// </summary>
        private int UpdateCC(ref string sErr)
        {
            int nReturn = -1;

            DataRow[] drSelData = null;
            string sTemp = "";
            int iStageId = 0;
            int iRunId = 0;

            try
            {
                // A missing or empty DataSet counts as nothing to copy, not as an error.
                if (oDsDisplayResources == null || oDsDisplayResources.Tables.Count == 0)
                {
                    return 1;
                }
                if (oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0 && oDsDisplayResources.Tables[0].Rows.Count > 0)
                {
                    // The stage is read from the first displayed row and used for every row, so
                    // all displayed resources are taken to belong to one stage.
                    iStageId = Convert.ToInt32(oDsDisplayResources.Tables[0].Rows[0]["STAGE_ID"].ToString());

                    DevExpress.XtraGrid.Views.Grid.GridView views = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;

                    int[] iSelectedTasks = views.GetSelectedRows();

                    DataRow drTask = null;

                    // This check runs after STAGE_ID is read, so a bad STAGE_ID still fails even
                    // when nothing is selected.
                    if (iSelectedTasks.Length == 0) return 0;

                    for (int i = 0; i < iSelectedTasks.Length; i++)
                    {
                        drTask = views.GetDataRow(iSelectedTasks[i]);
                        iRunId = oTools.ConvertToInt(drTask["RUN_ID"].ToString());

                        for (int x = 0; x < oDsDisplayResources.Tables[0].Rows.Count; x++)
                        {
                             // Builds a DataTable.Select filter for one run, one stage and one
                             // login; the login goes through oTools.CompileSQL before it is put
                             // inside the quoted literal.
                             sTemp = "RUN_ID=" + iRunId + " AND STAGE_ID =" + iStageId + "  AND LOGIN_NAME ='" + oTools.CompileSQL(oDsDisplayResources.Tables[0].Rows[x]["LOGIN_NAME"].ToString()) + "'";
                             drSelData = oDsNextStageResources.Tables[0].Select(sTemp);
                            // Only the first matching row is updated; a login with no row for this
                            // run is skipped.
                            if (drSelData.Length != 0)
                            {
                                drSelData[0]["CC_USER"] = oDsDisplayResources.Tables[0].Rows[x]["CC_USER"];
                                // With one selected task the displayed PLAN_DATE is copied. With
                                // several, PLAN_DATE_TEMP is used when it holds a value, and
                                // PLAN_DATE otherwise. For example, with three tasks and
                                // PLAN_DATE_TEMP set, all three runs get that date.
                                if(iSelectedTasks.Length == 1)
                                    drSelData[0]["PLAN_DATE"] = oDsDisplayResources.Tables[0].Rows[x]["PLAN_DATE"];
                                else if(oDsDisplayResources.Tables[0].Rows[x]["PLAN_DATE_TEMP"] != DBNull.Value && iSelectedTasks.Length >1)
                                    drSelData[0]["PLAN_DATE"] = oDsDisplayResources.Tables[0].Rows[x]["PLAN_DATE_TEMP"];
                                else if(oDsDisplayResources.Tables[0].Rows[x]["PLAN_DATE_TEMP"] == DBNull.Value && iSelectedTasks.Length >1)
                                    drSelData[0]["PLAN_DATE"] = oDsDisplayResources.Tables[0].Rows[x]["PLAN_DATE"];
                            }

                        }
                    }
                    // AcceptChanges makes the edited values the new original values, so these rows
                    // are no longer marked Modified.
                    oDsNextStageResources.Tables[0].AcceptChanges();
                }

                nReturn = 1;
            }
            catch (Exception eUpdate)
            {
                sErr = eUpdate.Message;
                try
                {
                    oTools.ErrorLog(eUpdate.ToString(), eUpdate.Message, "", this.Name, "Workflow");

                }
                catch { }
                nReturn = -1;
            }
            return nReturn;
        }

        /// <summary>
        /// Sets CC_USER to iCc_User for one login on the stage focused in xtlNextStages, in every
        /// selected task. Returns 1 on success and -1 when no stage is focused or on an exception.
        /// </summary>
        private int UpdateCC_Bulk(string sLogin_Name, int iCc_User, ref string sErr)
        {
            int nReturn = -1;

            DataRow[] drSelData = null;
            int iRunId = 0;

	            DevExpress.XtraGrid.Views.Grid.GridView views = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;

            int[] iSelectedTasks = views.GetSelectedRows();

            int nStageId = 0;

            DataRow drTask = null;

            try
            {
                TreeListNode node = xtlNextStages.FocusedNode;

                // Without a focused stage there is no STAGE_ID to match, so nothing is changed.
                if (node == null || views == null) return -1;

                nStageId = Convert.ToInt32(node.GetValue("STAGE_ID").ToString());
                                  
               foreach(int iRow in iSelectedTasks)
               {
                   drTask = views.GetDataRow(iRow);
                   iRunId = Convert.ToInt32(drTask["RUN_ID"].ToString());
                   
                   // Single quotes in the login are doubled for the filter literal, so O'Neil
                   // becomes O''Neil; a null login is matched as an empty string.
                   drSelData = oDsNextStageResources.Tables[0].Select("RUN_ID=" + iRunId + " AND STAGE_ID=" + nStageId + " AND LOGIN_NAME='" + (sLogin_Name ?? "").Replace("'", "''") + "'");

                    if (drSelData.Length != 0)
                    {
                        drSelData[0]["CC_USER"] = iCc_User;
                        // Marking a user as CC clears that user's PLAN_DATE, leaving the CC
                        // resource without a date.
                        if (iCc_User == 1)
                        {
                            drSelData[0]["PLAN_DATE"] = System.DBNull.Value;
                        }
                    }
               }

                // Commits changes for every table in oDsNextStageResources, not only the one
                // edited here.
                oDsNextStageResources.AcceptChanges();
                nReturn = 1;
            }
            catch (Exception eUpdate)
            {
                sErr = eUpdate.Message;
                try
                {
                    oTools.ErrorLog(eUpdate.ToString(), eUpdate.Message, "", this.Name, "Workflow");

                }
                catch { }
                nReturn = -1;
            }
            return nReturn;
        }

        #endregion Update CC Grid




        /// <summary>
        /// Any exception from RouteSelected is only logged; the user is not shown a message.
        /// </summary>
        private void cmnuRoutselected_Click(object sender, System.EventArgs e)
        {
      
            try
            {
                RouteSelected(0);
            }
            catch (Exception er)
            {

                try
                {
                    oTools.ErrorLog(er.ToString(), er.Message, "cmnuRoutselected_Click", this.Name, "Workflow");
                }
                catch
                {
                }

            }
        }


        /// <summary>
        /// Returns 1 when the stage may be sent to, and -1 with a message in sErr when it may not
        /// or when an exception occurs. An empty table passes.
        /// </summary>
        private int CheckUserEnabledOrNot(int iRun_ID, string sStageID, ref string sErr)
        {
            int nRetrun = -1;
            try
            {
                DataSet dsTemp = new DataSet();
                // dsTemp refers to the shared oDsNextStageResources, so each RowFilter below
                // changes that table's DefaultView, and the last filter stays in place after the
                // method returns.
                dsTemp = oDsNextStageResources;
                dsTemp.Tables[0].DefaultView.RowFilter = "RUN_ID =" + iRun_ID + " AND STAGE_ID =" + sStageID;
                DataTable dtTemp = null;
                DataTable dtTemp1 = null;
                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                {
                    // This filter replaces the RUN_ID and STAGE_ID filter set above. Its result
                    // tells whether sequenced approval is in use.
                    dsTemp.Tables[0].DefaultView.RowFilter = "SEQUENCE IS NOT NULL OR SEQUENCE <>''";
                    dtTemp1 = dsTemp.Tables[0].DefaultView.ToTable();
                    if (dtTemp1.Rows.Count > 0)
                    {
                        // Compute runs over all rows in the table, whatever the view filter. It
                        // gives the highest SEQUENCE, and the loop walks down from it to 1.
                        int iAMax = Convert.ToInt32(dsTemp.Tables[0].Compute("max(SEQUENCE)", ""));
                        for (int arow = iAMax; arow > 0; arow--)
                        {
                            dtTemp = null;
                            dsTemp.Tables[0].DefaultView.RowFilter = "SEQUENCE<>-999";
                            dsTemp.Tables[0].DefaultView.RowFilter = "SEQUENCE=" + arow;
                            dtTemp = dsTemp.Tables[0].DefaultView.ToTable();
                            // Each sequence level that has rows needs at least one enabled user;
                            // if one level has none, M_6175 is returned. For example, if levels 1
                            // and 2 exist and every level-2 user is disabled, the check fails.
                            // Level numbers with no rows are skipped.
                            if (dtTemp.Rows.Count > 0)
                            {
                                dtTemp = null;
                                dsTemp.Tables[0].DefaultView.RowFilter = "SEQUENCE=" + arow + " and USERDISABLED=0";
                                dtTemp = dsTemp.Tables[0].DefaultView.ToTable();
                                if (dtTemp.Rows.Count < 1)
                                {
                                    sErr = MsgManager.GetMessage("M_6175");
                                    return -1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without sequences, the first next-stage row decides the rule. When
                        // APPROVAL_OF_STAGE is 1, every user must approve, so any disabled user
                        // blocks sending.
                        if (oDsNextStages.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString() != "" && Convert.ToInt32(oDsNextStages.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString()) == 1)
                        {
                            dsTemp.Tables[0].DefaultView.RowFilter = "USERDISABLED = 1";
                            dtTemp1 = dsTemp.Tables[0].DefaultView.ToTable();
                            if (dtTemp1.Rows.Count > 0)
                            {
                                string sSeqUserName = string.Empty;
                                foreach (DataRow dRows in dtTemp1.Rows)
                                {
                                    // The #name# markers stop a user from being listed twice and
                                    // are removed afterwards. For example, rows A, A and B give
                                    // "A\r\n,B\r\n".
                                    if (sSeqUserName.IndexOf("#" + dRows["USER_NAME"].ToString() + "#") == -1)
                                    {
                                        if (sSeqUserName != "") sSeqUserName += ",";
                                        sSeqUserName = sSeqUserName + "#" + dRows["USER_NAME"].ToString() + "#" + "\r\n";
                                    }
                                }
                                sSeqUserName = sSeqUserName.Replace("#", "");
                                sErr = "Failed to send.The selected stage properties are set to 'Approval By All' and " + "\r\n" + "some of the users are disabled for the selected stage." + "\r\n" + "\r\n";
                                sErr = sErr + MsgManager.GetMessage("M_6380") + sSeqUserName + "\r\n";
                                sErr = sErr + MsgManager.GetMessage("M_6678");
                                return -1;
                            }
                        }
                        else
                        {
                            // In other cases one enabled user is enough, and M_6173 is returned
                            // when there is none.
                            dsTemp.Tables[0].DefaultView.RowFilter = "USERDISABLED = 0";
                            dtTemp1 = dsTemp.Tables[0].DefaultView.ToTable();
                            if (dtTemp1.Rows.Count <= 0)
                            {
                                sErr = MsgManager.GetMessage("M_6173");
                                return -1;
                            }
                        }
                    }
                }
                nRetrun = 1;

            }
            catch (Exception echeck)
            {
                sErr=echeck.Message;
                try
                {
                    oTools.ErrorLog(echeck.ToString(), echeck.Message, "", this.Name, "Workflow");
                }
                catch { }
                nRetrun = -1;
            }
            return nRetrun;
        }
    }
}
