/*
 * Reconciles the form's to-user and CC-user tables, and the stage-user dataset, with a newly
 * chosen set of users, then adds a row for each user not already present. MakeUserList drives this
 * work and calls AssignUserToStage once for each new user and target stage. Both methods share the
 * same form state: eSendOption, iSelectedStageId, the checked "bbiNextStage" ribbon items,
 * oDtToUser, oDtCcUser and oDsStageUsers. Further helpers merge plan dates and sequences into the
 * to-user rows, run message text through the mail interpreter, and write a mail subject and
 * message to an XML cache file. The ribbon handlers create the attachment or log detail form on
 * first use and reuse that same instance on later clicks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using Shared;
using Lassalle.Flow;
using Lassalle.XMLFlow;
using System.Net.Mail;
using System.Net.Mime;
using WSecurity;
using Nucleus_GateWay;
using DevExpress.XtraBars;
using WMsg;

namespace Workflow
{
    #region "Class - frmSendObject"

    public partial class frmSendObject : Form
    {
        #region "MakeUserList"

        /// <summary>
        /// MakeUserList
        /// </summary>
        /// <param name="oDsUsers"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        private int MakeUserList(DataSet oDsUsers, ref string rsErr)
        {
            // Stays -1 when the user set is empty or an exception is caught. It becomes 1 on
            // success or on the early parallel-stage exit.
            int returnValue = -1;
            BarEditItem oBarEditItem = null;
            int iStageId = 0;
            DataRow oDrToUser = null;
            DataRow[] foundRows = null;

            try
            {
                // For any option other than Forward or Recall, the method reports success at once
                // when more than one parallel stage is selected. None of the tables are touched in
                // that case.
                if (eSendOption != cWorkFlow.SendOption.Forward && eSendOption != cWorkFlow.SendOption.Recall && iParallelStageSelCount > 1)
                    return 1;

                // Only a user set with at least one row is reconciled. A null dataset, a dataset
                // with no tables or an empty first table falls through to the else branch, which
                // clears both user tables.
                if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Rows.Count > 0)
                {
                    // When the new set has at least one CC=0 row, to-users are pruned one by one.
                    // When it has none, every to-user in scope is removed in bulk by the else
                    // branch.
                    if ((oDsUsers.Tables[0].Select("CC=0").Length > 0))
                    {   //delete to users
                        // The loop walks backwards so that removing row i does not shift the rows
                        // it has yet to visit.
                        for (int i = oDtToUser.Rows.Count - 1; i >= 0; i--)
                        {
                            oDrToUser = oDtToUser.Rows[i];
                            // A current to-user is dropped only when its login is absent from the
                            // new CC=0 rows. The login is passed through oTools.CompileSQL before
                            // it goes into the quoted Select filter.
                            if ((oDsUsers.Tables[0].Select("CC=0 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "'").Length <= 0))
                            {
                                //delete to user from Stage user
                                if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                                {
                                    // Under Forward, stage-user rows are matched by login alone,
                                    // so the user's non-CC rows in every stage are deleted.
                                    if (eSendOption == cWorkFlow.SendOption.Forward)
                                    {
                                        foundRows = oDsStageUsers.Tables[0].Select("CC_USER=0 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "'");
                                    }
                                    else
                                    {
                                        // For the other options, the match is narrowed to the
                                        // stage stored on the to-user row. If that value does not
                                        // parse, iStageId becomes 0 and the filter looks for
                                        // STAGE_ID=0.
                                        int.TryParse(oDrToUser["STAGE_ID"].ToString(), out iStageId);
                                        foundRows = oDsStageUsers.Tables[0].Select("CC_USER=0 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iStageId.ToString());
                                    }
                                    // Delete only marks rows that were unchanged; it removes Added
                                    // rows outright. The AcceptChanges on the stage-user table
                                    // after both branches commits the deletions.
                                    if (foundRows.Length > 0)
                                    {
                                        foreach (DataRow dr in foundRows)
                                            dr.Delete();
                                    }
                                }
                                // Removing the row detaches it from oDtToUser at once.
                                // AcceptChanges then commits the table, so later Select calls see
                                // only the rows that remain.
                                oDtToUser.Rows.Remove(oDrToUser);
                                oDtToUser.AcceptChanges();
                            }
                        }
                    }
                    else
                    {
                        // With no CC=0 rows in the new set, every to-user is cleared. Only the
                        // matching CC_USER=0 rows in the stage-user table are deleted.
                        oDtToUser.Rows.Clear();
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            // Forward has no stage scope, so every non-CC stage-user row is marked
                            // for deletion.
                            foundRows = oDsStageUsers.Tables[0].Select("CC_USER=0");
                            if (foundRows.Length > 0)
                            {
                                foreach (DataRow dr in foundRows)
                                    dr.Delete();
                            }
                        }
                        else
                        {
                            // A positive iSelectedStageId limits the deletion to that one stage.
                            // Otherwise the stages come from the checked next-stage ribbon items.
                            if (iSelectedStageId > 0)
                            {
                                //FOR SEND WORKFLOW, ON ITEM SELECTED / STAGE IS HEAD STAGE
                                foundRows = oDsStageUsers.Tables[0].Select("CC_USER=0 AND STAGE_ID=" + iSelectedStageId.ToString());
                                if (foundRows.Length > 0)
                                {
                                    foreach (DataRow dr in foundRows)
                                        dr.Delete();
                                }
                            }
                            else
                            {
                                // Ribbon items are picked out by the "bbiNextStage" name prefix.
                                // Each one is cast to BarEditItem, so an item with that prefix
                                // must be of that type.
                                for (int j = 0; j < rcMain.Items.Count; j++)
                                {
                                    if (rcMain.Items[j].Name.StartsWith("bbiNextStage"))
                                    {
                                        oBarEditItem = (BarEditItem)rcMain.Items[j];
                                        // An item counts as checked when its EditValue converts to
                                        // 1. A value that does not convert throws, and the method
                                        // then ends in the catch with -1.
                                        if (Convert.ToInt32(oBarEditItem.EditValue.ToString()) == 1)
                                        {
                                            // The item's Tag holds the stage id. A Tag that does
                                            // not parse gives 0, and then only STAGE_ID=0 rows
                                            // match.
                                            int.TryParse(oBarEditItem.Tag.ToString(), out iStageId);
                                            foundRows = oDsStageUsers.Tables[0].Select("CC_USER=0 AND STAGE_ID=" + iStageId.ToString());
                                            if (foundRows.Length > 0)
                                            {
                                                foreach (DataRow dr in foundRows)
                                                    dr.Delete();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #region "StageUsers"

                    //Update Stage users data set
                    oDsStageUsers.Tables[0].AcceptChanges();

                    // The stage-user deletions for to-users have been committed before this point.
                    // This block repeats the same reconciliation for CC users, using CC=1 in the
                    // new set and CC_USER=1 in the stage-user table.
                    if ((oDsUsers.Tables[0].Select("CC=1").Length > 0))
                    {   //delete CC users
                        // The loop runs backwards for the same reason as the to-user loop:
                        // removing a row must not skip the next one.
                        for (int i = oDtCcUser.Rows.Count - 1; i >= 0; i--)
                        {
                            oDrToUser = oDtCcUser.Rows[i];
                            // A CC user is kept only while its login still appears among the new
                            // CC=1 rows. A login that appears only among CC=0 rows does not keep
                            // it.
                            if ((oDsUsers.Tables[0].Select("CC=1 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "'").Length <= 0))
                            {
                                //delete to user from Stage user
                                if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                                {
                                    // Under Forward, every CC_USER=1 row for the login is deleted,
                                    // whatever its stage.
                                    if (eSendOption == cWorkFlow.SendOption.Forward)
                                    {
                                        foundRows = oDsStageUsers.Tables[0].Select("CC_USER=1 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "'");
                                    }
                                    else
                                    {
                                        // For the other options, only the CC row for the stage
                                        // recorded on the CC-user row is deleted. A stage id that
                                        // does not parse becomes 0.
                                        int.TryParse(oDrToUser["STAGE_ID"].ToString(), out iStageId);
                                        foundRows = oDsStageUsers.Tables[0].Select("CC_USER=1 AND LOGIN_NAME='" + oTools.CompileSQL(oDrToUser["LOGIN_NAME"].ToString()) + "' AND STAGE_ID=" + iStageId.ToString());
                                    }

                                    if (foundRows.Length > 0)
                                    {
                                        foreach (DataRow dr in foundRows)
                                            dr.Delete();
                                    }
                                }
                                // The CC-user row is removed and the table committed right away,
                                // matching the to-user handling above.
                                oDtCcUser.Rows.Remove(oDrToUser);
                                oDtCcUser.AcceptChanges();
                            }
                        }
                    }
                    else
                    {   // No CC users available, delete all CC users
                        // With no CC=1 rows in the new set, all CC users are cleared. Their
                        // stage-user rows in scope are marked for deletion.
                        oDtCcUser.Rows.Clear();
                        if (eSendOption == cWorkFlow.SendOption.Forward)
                        {
                            // These deletions are not followed by an AcceptChanges here, so the
                            // rows stay marked as Deleted in the stage-user table. Select skips
                            // them by default.
                            foundRows = oDsStageUsers.Tables[0].Select("CC_USER=1");
                            if (foundRows.Length > 0)
                            {
                                foreach (DataRow dr in foundRows)
                                    dr.Delete();
                            }
                        }
                        else
                        {
                            // A positive iSelectedStageId limits the CC deletion to that stage, as
                            // in the to-user branch.
                            if (iSelectedStageId > 0)
                            {
                                //FOR SEND WORKFLOW, ON ITEM SELECTED / STAGE IS HEAD STAGE
                                foundRows = oDsStageUsers.Tables[0].Select("CC_USER=1 AND STAGE_ID=" + iSelectedStageId.ToString());
                                if (foundRows.Length > 0)
                                {
                                    foreach (DataRow dr in foundRows)
                                        dr.Delete();
                                }
                            }
                            else
                            {
                                // Same walk over the checked "bbiNextStage" items as for to-users,
                                // this time deleting CC_USER=1 rows per stage.
                                for (int j = 0; j < rcMain.Items.Count; j++)
                                {
                                    if (rcMain.Items[j].Name.StartsWith("bbiNextStage"))
                                    {
                                        oBarEditItem = (BarEditItem)rcMain.Items[j];
                                        // Only items whose EditValue converts to 1 are treated as
                                        // chosen stages.
                                        if (Convert.ToInt32(oBarEditItem.EditValue.ToString()) == 1)
                                        {
                                            // The stage id again comes from the item's Tag, with 0
                                            // when it does not parse.
                                            int.TryParse(oBarEditItem.Tag.ToString(), out iStageId);
                                            foundRows = oDsStageUsers.Tables[0].Select("CC_USER=1 AND STAGE_ID=" + iStageId.ToString());
                                            if (foundRows.Length > 0)
                                            {
                                                foreach (DataRow dr in foundRows)
                                                    dr.Delete();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // Pass two adds new to-users. Any CC=0 login not yet in oDtToUser gets one row
                    // for each target stage. For example, with no selected stage and next-stage
                    // items tagged 5 and 7 both checked, a new user gets two rows, one with
                    // STAGE_ID 5 and one with STAGE_ID 7.
                    foreach (DataRow oDr in oDsUsers.Tables[0].Select("CC=0"))
                    {
                        // The presence test uses the login only and runs once per user, before the
                        // stage loop. A user already present in any stage is therefore not added
                        // to further stages here.
                        if (oDtToUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'").Length <= 0)
                        {
                            // Forward and an explicit selected stage both add a single row under
                            // iSelectedStageId.
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                AssignUserToStage(oDr, iRunId, iSelectedStageId, oDsActiveUsers, 0, ref oDtToUser);
                            }
                            else if (iSelectedStageId > 0)
                            {
                                //FOR SEND WORKFLOW, ON ITEM SELECTED / STAGE IS HEAD STAGE
                                AssignUserToStage(oDr, iRunId, iSelectedStageId, oDsActiveUsers, 0, ref oDtToUser);
                            }
                            else
                            {
                                //FOR SEND WORKFLOW, NO ITEM SELECTED / NO NEXT STAGE IS HEAD STAGE
                                for (int j = 0; j < rcMain.Items.Count; j++)
                                {
                                    // With no selected stage, each checked next-stage item yields
                                    // one AssignUserToStage call.
                                    if (rcMain.Items[j].Name.StartsWith("bbiNextStage"))
                                    {
                                        oBarEditItem = (BarEditItem)rcMain.Items[j];
                                        // Unchecked items are skipped, so a user can end up with
                                        // no row at all when no next stage is checked.
                                        if (Convert.ToInt32(oBarEditItem.EditValue.ToString()) == 1)
                                        {
                                            int.TryParse(oBarEditItem.Tag.ToString(), out iStageId);
                                            // The parsed Tag value becomes the row's STAGE_ID.
                                            // Passing 0 as the CC type marks the row as a to-user
                                            // in both oDtToUser and the stage-user table.
                                            AssignUserToStage(oDr, iRunId, iStageId, oDsActiveUsers, 0, ref oDtToUser);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Pass two for CC users mirrors the to-user pass, passing CC type 1 and
                    // writing into oDtCcUser.
                    foreach (DataRow oDr in oDsUsers.Tables[0].Select("CC=1"))
                    {
                        // A CC login already in oDtCcUser is not added again, whichever stage it
                        // sits in.
                        if (oDtCcUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'").Length <= 0)
                        {
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                // Forward adds the CC user under iSelectedStageId, even if that
                                // value is 0 or below.
                                AssignUserToStage(oDr, iRunId, iSelectedStageId, oDsActiveUsers, 1, ref oDtCcUser);
                            }
                            else if (iSelectedStageId > 0)
                            {
                                //FOR SEND WORKFLOW, ON ITEM SELECTED / STAGE IS HEAD STAGE
                                AssignUserToStage(oDr, iRunId, iSelectedStageId, oDsActiveUsers, 1, ref oDtCcUser);
                            }
                            else
                            {
                                //FOR SEND WORKFLOW, NO ITEM SELECTED / NO NEXT STAGE IS HEAD STAGE
                                for (int j = 0; j < rcMain.Items.Count; j++)
                                {
                                    if (rcMain.Items[j].Name.StartsWith("bbiNextStage"))
                                    {
                                        oBarEditItem = (BarEditItem)rcMain.Items[j];
                                        if (Convert.ToInt32(oBarEditItem.EditValue.ToString()) == 1)
                                        {
                                            int.TryParse(oBarEditItem.Tag.ToString(), out iStageId);
                                            AssignUserToStage(oDr, iRunId, iStageId, oDsActiveUsers, 1, ref oDtCcUser);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached only after both prune passes and both add passes have finished
                    // without an exception.
                    returnValue = 1;
                }
                else
                {
                    // An empty user set wipes both user tables but leaves oDsStageUsers untouched.
                    // The method returns -1 with rsErr set.
                    oDtToUser.Rows.Clear();
                    oDtCcUser.Rows.Clear();
                    // The message text comes from WMsg.MsgManager under the key "M_9600".
                    rsErr = WMsg.MsgManager.GetMessage("M_9600");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and a failure while logging is swallowed. The caller
                // sees -1, and any changes made before the fault stay in place.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "MakeUserList", this.Name, "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
                // The local reference to the last ribbon item is dropped on every exit path.
                oBarEditItem = null;
            }
            // Returns 1 for success or the parallel-stage exit. Returns -1 for an empty user set
            // or a caught exception.
            return returnValue;
        }

        #endregion
        #region "AssignUserToStage"

        /// <summary>
        /// AssignUserToStage
        /// </summary>
        /// <param name="oDrUser"></param>
        /// <param name="viRunId"></param>
        /// <param name="viSelectedStageId"></param>
        /// <param name="voDsActiveUsers"></param>
        private void AssignUserToStage(DataRow oDrUser, int viRunId, int viSelectedStageId, DataSet voDsActiveUsers, int iCCType, ref DataTable voDtUser)
        {
            // The new row is built here. The same row object is later copied into the stage-user
            // table when no matching row exists there.
            DataRow oDr = null;
            DataRow[] oDrSelectedStage = null;
            int iTempVar = 0;

            try
            {
                // NewRow takes the schema of voDtUser, so that table must have every column
                // assigned below.
                oDr = voDtUser.NewRow();
                oDr["RUN_ID"] = viRunId;
                oDr["STAGE_ID"] = viSelectedStageId;
                oDr["LOGIN_NAME"] = oDrUser["LOGIN_NAME"].ToString();
                oDr["USER_NAME"] = oDrUser["USER_NAME"].ToString();
                // USERDISABLED is 1 only when an active-user list with rows exists and the login
                // is not in it. A missing or empty list gives 0.
                if (voDsActiveUsers != null && voDsActiveUsers.Tables.Count > 0 && voDsActiveUsers.Tables[0].Rows.Count > 0)
                {
                    // The login goes through oTools.CompileSQL before it is placed in the quoted
                    // filter.
                    if ((voDsActiveUsers.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "'").Length > 0))
                    {
                        oDr["USERDISABLED"] = 0;
                    }
                    else
                    {
                        oDr["USERDISABLED"] = 1;
                    }
                }
                else
                {
                    oDr["USERDISABLED"] = 0;    //If DataSource is null, then make this flag as '0'
                }
                // Stage name and approval come from stage data only for options other than
                // Forward. Forward rows get a null stage name and approval 0.
                if (eSendOption != cWorkFlow.SendOption.Forward)
                {
                    // oDsSelectedStage is used whenever it has rows. oDsNextStages is consulted
                    // only when oDsSelectedStage is null or empty.
                    if (oDsSelectedStage != null && oDsSelectedStage.Tables.Count > 0 && oDsSelectedStage.Tables[0].Rows.Count > 0)
                        oDrSelectedStage = oDsSelectedStage.Tables[0].Select("STAGE_ID=" + viSelectedStageId);
                    else
                    {
                        // If neither dataset has rows, oDrSelectedStage stays null and the stage
                        // columns keep their defaults.
                        if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
                            oDrSelectedStage = oDsNextStages.Tables[0].Select("STAGE_ID=" + viSelectedStageId);
                    }
                    // Only the first matching stage row is used. An unknown stage id leaves
                    // STAGE_NAME and APPROVAL_OF_STAGE unset.
                    if (oDrSelectedStage != null && oDrSelectedStage.Length > 0)
                    {
                        oDr["STAGE_NAME"] = oDrSelectedStage[0]["STAGE_NAME"].ToString();
                        // APPROVAL_OF_STAGE is parsed as an integer, so a null or non-numeric
                        // value stores 0.
                        int.TryParse(oDrSelectedStage[0]["APPROVAL_OF_STAGE"].ToString(), out iTempVar);
                        oDr["APPROVAL_OF_STAGE"] = iTempVar;
                    }
                }
                else
                {
                    oDr["STAGE_NAME"] = DBNull.Value;
                    oDr["APPROVAL_OF_STAGE"] = 0;
                }
                // Every sequencing, mail, status and audit column starts out empty, except
                // SEND_MAIL, which starts at 0.
                oDr["SEQUENCE"] = DBNull.Value;
                oDr["SEND_MAIL"] = 0;
                oDr["SEQUENCE_ORIGINAL"] = DBNull.Value;
                oDr["SEND_MAIL_ORIGINAL"] = DBNull.Value;
                oDr["STATUS"] = DBNull.Value;
                oDr["ROUTING_COMMENTS"] = DBNull.Value;
                oDr["PLAN_DATE"] = DBNull.Value;
                // New rows are tagged with ROW_STATUS "A". Rows that already exist in the
                // stage-user table are re-tagged "O" further down.
                oDr["ROW_STATUS"] = "A";
                oDr["LOCK_SEQUENCE"] = DBNull.Value;
                oDr["REQUEST"] = DBNull.Value;
                oDr["LAST_EDITED_ON"] = DBNull.Value;
                oDr["LAST_EDITED_BY"] = DBNull.Value;
                oDr["SENT_DATE"] = DBNull.Value;
                oDr["IS_REDIRECTED"] = DBNull.Value;
                oDr["RID"] = DBNull.Value;
                // CC_USER takes the iCCType argument, where 0 means a to-user and 1 means a CC
                // user. This is the value MakeUserList filters on.
                oDr["CC_USER"] = iCCType;

                // The row is committed straight away. An exception later in this method still
                // leaves it in voDtUser.
                voDtUser.Rows.Add(oDr);
                voDtUser.AcceptChanges();

                #region "StageUsers"

                //Early this was enabled only for Forward option, now it's applicable for all SendOptions
                if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0)
                {
                    DataRow[] foundRows = null;

                    // The stage-user table is kept in step for every send option. Options other
                    // than Forward match on stage, login and CC type; Forward ignores the stage.
                    if (eSendOption != cWorkFlow.SendOption.Forward)
                    {
                        // Looks for an existing stage-user row for this exact stage, login and CC
                        // type.
                        foundRows = oDsStageUsers.Tables[0].Select("STAGE_ID=" + viSelectedStageId.ToString() + " AND LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "' AND CC_USER=" + iCCType.ToString());
                        // When there is no match, ImportRow copies the new row's values into the
                        // stage-user table. The copy arrives unchanged because the source row was
                        // already accepted.
                        if (foundRows.Length == 0){
                            oDsStageUsers.Tables[0].ImportRow(oDr);
                            oDsStageUsers.Tables[0].AcceptChanges();
                        }
                        else
                        {
                            // When a match exists, no duplicate is added. The existing rows are
                            // re-tagged "O", but only if the table has a ROW_STATUS column.
                            if (oDsStageUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                            {
                                foreach (DataRow dr in foundRows)
                                    dr["ROW_STATUS"] = "O";
                                oDsStageUsers.Tables[0].AcceptChanges();
                            }
                        }
                    }
                    else
                    {
                        // Under Forward, one stage-user row per login and CC type is enough, so a
                        // match in any stage prevents the import.
                        foundRows = oDsStageUsers.Tables[0].Select(" LOGIN_NAME='" + oTools.CompileSQL(oDrUser["LOGIN_NAME"].ToString()) + "' AND CC_USER=" + iCCType.ToString());
                        // A new Forward row carries the STAGE_ID passed in, which for Forward
                        // callers is iSelectedStageId.
                        if (foundRows.Length == 0)
                        {
                            oDsStageUsers.Tables[0].ImportRow(oDr);
                            oDsStageUsers.Tables[0].AcceptChanges();
                        }
                        else
                        {
                            // Existing Forward matches are re-tagged "O" in every stage they
                            // appear in.
                            if (oDsStageUsers.Tables[0].Columns.Contains("ROW_STATUS"))
                            {
                                foreach (DataRow dr in foundRows)
                                    dr["ROW_STATUS"] = "O";

                                oDsStageUsers.Tables[0].AcceptChanges();
                            }
                        }
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. MakeUserList gets no signal that the user was
                // only partly added.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "AssignUserToStage", this.Name, "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
                // Clears the local row reference. The row itself stays in voDtUser and, when
                // imported, in the stage-user table.
                oDr = null;
            }
        }

        #endregion
        #region "UpdatePlannedDate_Sequence"

        /// <summary>
        /// UpdatePlannedDate_Sequence
        /// </summary>
        /// <param name="oDtUser"></param>
        /// <param name="oDsResDetails"></param>
        private void UpdatePlannedDate_Sequence(ref DataTable oDtUser, DataSet oDsResDetails)
        {
            // Holds the to-user rows matching the current result row.
            DataRow[] oDrToUserFound = null;
            try
            {
                // Nothing happens when the result dataset is null, has no tables or has no rows.
                if (oDsResDetails != null && oDsResDetails.Tables.Count > 0 && oDsResDetails.Tables[0].Rows.Count > 0)
                {
                    // Each result row carries a login, a stage id, a plan date and a sequence to
                    // merge.
                    foreach (DataRow oDr in oDsResDetails.Tables[0].Rows)
                    {
                        // Matching is done against oDtToUser by login and stage id. Only the first
                        // match is updated.
                        oDrToUserFound = oDtToUser.Select("LOGIN_NAME='" + oTools.CompileSQL(oDr["LOGIN_NAME"].ToString()) + "'  AND  STAGE_ID='" + oDr["STAGE_ID"].ToString() + "'");
                        if (oDrToUserFound.Length > 0)
                        {
                            // The plan date from the results is applied only when dtpPlannedFDate
                            // is unchecked. A checked date picker keeps the date already on the
                            // row.
                            if (!dtpPlannedFDate.Checked)
                                oDrToUserFound[0]["PLAN_DATE"] = oDr["PLAN_DATE"];
                            // The sequence is copied whenever a match is found, whatever the date
                            // picker's state.
                            oDrToUserFound[0]["SEQUENCE"] = oDr["SEQUENCE"];
                        }
                    }
                    // Commits the updates so they no longer show as modified.
                    oDtToUser.AcceptChanges();
                }
            }
            finally
            {
                // No catch is present, so exceptions propagate to the caller after this cleanup
                // runs.
                oDrToUserFound = null;
            }
        }

        #endregion
        #region "MailInterpret"

        /// <summary>
        /// MailInterpret
        /// </summary>
        /// <param name="sMessage"></param>
        /// <param name="viObjectId"></param>
        /// <param name="vsObjectType"></param>
        /// <param name="viRoutingId"></param>
        /// <param name="viRoutingSubId"></param>
        /// <param name="sInterpretedMessage"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        private int MailInterpret(string sMessage, int viObjectId, string vsObjectType, int viRoutingId, int viRoutingSubId, ref string sInterpretedMessage, ref string rsErr)
        {
            // Any normal return gives 1. An exception leaves this method without a return value,
            // because there is no catch.
            int iReturn = -1;
            DataSet oInterPreterds = new DataSet();
            string[] sMessageArrys = new string[1];
            // The output is cleared up front, so an empty input or a failed interpretation leaves
            // it empty.
            sInterpretedMessage = string.Empty;
            // The utility object is built over the shared oTools instance.
            cUtilities oCutilities = new cUtilities(ref oTools);
            string sErrorMessage = string.Empty;
            string[] sMessages;
            int iNucleusObjectid = -1;

            try
            {
                // An empty message skips interpretation and returns 1 with an empty result. A null
                // message throws.
                if (sMessage.Length > 0)
                {
                    sMessages = new String[1];
                    sMessages[0] = sMessage;
                    // The id passed to the interpreter is looked up from the object type, with -1
                    // as the first argument.
                    iNucleusObjectid = oCutilities.GetNucleusObjectAgainstClientObject(-1, vsObjectType);
                    // The interpreter rewrites sMessages in place, using the object id, the server
                    // id and the routing ids.
                    if (oCutilities.MailMessageInterpreter(ref sMessages, iNucleusObjectid, viObjectId, ref sErrorMessage, oTools.ServerID, viRoutingId, viRoutingSubId) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        // A result other than Success still returns 1, but with an empty
                        // interpreted message. Callers must check the text to tell the two
                        // outcomes apart.
                        iReturn = 1;
                        sInterpretedMessage = string.Empty;
                        return iReturn;

                    }
                    // On Success, the rewritten first element becomes the output.
                    sInterpretedMessage = sMessages[0];
                    iReturn = 1;
                }
                else
                {
                    // Empty input counts as success.
                    iReturn = 1;
                }
            }
            finally
            {
                // Only references are cleared here; nothing is disposed.
                oInterPreterds = null;
                sMessageArrys = null;
            }
            return iReturn;
        }

        #endregion
        #region "SaveToCacheFile"

        /// <summary>
        /// SaveToCacheFile
        /// </summary>
        /// <param name="sSubject"></param>
        /// <param name="sMessage"></param>
        /// <param name="sCacheFileName"></param>
        private void SaveToCacheFile(string sSubject, string sMessage, string sCacheFileName)
        {
            // The dataset and table are built here only to give WriteXml a one-row document.
            DataSet oDs = new DataSet();
            DataTable oDt = new DataTable();
            DataRow oDr = null;

            try
            {
                // A blank or whitespace-only subject writes nothing, so any existing cache file is
                // left as it was. A null subject throws.
                if (sSubject.Trim().Length > 0)
                {
                    // The column names become the XML element names, so readers of the cache file
                    // depend on MAIL_SUBJECT and MAIL_MESSAGE.
                    oDt.Columns.Add("MAIL_SUBJECT", typeof(string));
                    oDt.Columns.Add("MAIL_MESSAGE", typeof(string));

                    oDr = oDt.NewRow();

                    oDr["MAIL_SUBJECT"] = sSubject;
                    oDr["MAIL_MESSAGE"] = sMessage;

                    oDt.Rows.Add(oDr);
                    oDs.Tables.Add(oDt);

                    // WriteXml creates or overwrites the file at sCacheFileName. The message can
                    // be empty, but the subject cannot.
                    oDs.WriteXml(sCacheFileName);
                }
            }
            finally
            {
                // Only references are released; nothing is disposed.
                oDs = null;
                oDt = null;
                oDr = null;
            }
        }

        #endregion
        #region "Event Handling"
        
        #region "Attachment Details Handling Functions"

        /// <summary>
        /// bbiView_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The attachment detail form is created on first use and kept in ofSendObjAtt for
                // later ribbon clicks.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.ViewDocument();
                }
                else
                {
                    // A new instance gets the current object, run and routing ids. HandleLoad must
                    // run before any document operation.
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    ofSendObjAtt.HandleLoad();
                    // On later clicks the existing instance is reused without its ids being reset.
                    ofSendObjAtt.ViewDocument();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user when they carry a message, then logged. A logging
                // failure is ignored.
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlSquadCheckComments_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiCopyOut_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiCopyOut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Reuses the shared attachment form when one exists, the same way the view handler
                // does.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.CopyOut();
                }
                else
                {
                    // First use sets up the form exactly as the view handler does before copying
                    // out.
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    ofSendObjAtt.HandleLoad();
                    ofSendObjAtt.CopyOut();
                }
            }
            catch (Exception ex)
            {
                // Shows the error text, then logs it under a fixed method label.
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlSquadCheckComments_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiShowDetails_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiShowDetails_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The details view goes through the same shared instance as the other attachment
                // actions.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.ShowDocumentDetails();
                }
                else
                {
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    // HandleLoad comes before ShowDocumentDetails on first creation.
                    ofSendObjAtt.HandleLoad();
                    ofSendObjAtt.ShowDocumentDetails();
                }
            }
            catch (Exception ex)
            {
                // Non-empty error messages are shown before logging.
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiShowDetails_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiCheckout_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiCheckout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Check-out passes the Checkout operation type to the shared instance.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.CheckIn_CheckOut(Enumerators.FileOperationType.Checkout);
                }
                else
                {
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    // The form is loaded first, then the file is checked out.
                    ofSendObjAtt.HandleLoad();
                    ofSendObjAtt.CheckIn_CheckOut(Enumerators.FileOperationType.Checkout);
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiCheckout_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiCheckin_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiCheckin_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Check-in shares the same handler code as check-out, with the Checkin type.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.CheckIn_CheckOut(Enumerators.FileOperationType.Checkin);
                }
                else
                {
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    // New instances are loaded before the check-in runs.
                    ofSendObjAtt.HandleLoad();
                    ofSendObjAtt.CheckIn_CheckOut(Enumerators.FileOperationType.Checkin);
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiCheckin_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiReplace_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiReplace_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Replacing a document reuses the shared instance when one exists.
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.ReplaceDocument();
                }
                else
                {
                    ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                    ofSendObjAtt.ObjectId = iObjectId;
                    ofSendObjAtt.ObjectType = sObjectType;
                    ofSendObjAtt.RunId = iRunId;
                    ofSendObjAtt.RoutingId = iRoutingId;
                    ofSendObjAtt.RoutingSubId = iRoutingSubId;
                    // First use initialises and loads the form before calling ReplaceDocument.
                    ofSendObjAtt.HandleLoad();
                    ofSendObjAtt.ReplaceDocument();
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiReplace_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlSpecter_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlSpecter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Passes the Specfication document type as an int to the shared helper, which
                // creates the form if needed.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.Specfication);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlSpecter_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlAttachment_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlAttachment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Adds an associated document of type Attachment through the shared helper.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.Attachment);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlAttachment_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlComments_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlComments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Adds an associated Comments document through the shared helper.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.Comments);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlComments_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlClientComments_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlClientComments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Adds an associated ClientComments document through the shared helper.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.ClientComments);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlClientComments_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlMarkups_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlMarkups_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Adds an associated Markups document through the shared helper.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.Markups);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlMarkups_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// bbiAttDtlSquadCheckComments_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiAttDtlSquadCheckComments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Adds an associated SquadCheckComments document through the shared helper.
                AttachDet_AddAssoDocument((int)Enumerators.DocumentType.SquadCheckComments);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString() != string.Empty)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttDtlSquadCheckComments_ItemClick", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// AttachDet_AddAssoDocument
        /// </summary>
        /// <param name="iAssoType"></param>
        private void AttachDet_AddAssoDocument(int iAssoType)
        {
            // There is no try here, so exceptions go to the calling click handler, which shows and
            // logs them.
            if (ofSendObjAtt != null)
            {
                // On an existing instance, the document is added using the ids set earlier. The
                // ids are refreshed only after the add, for the next operation.
                ofSendObjAtt.AddAssociatedDocuments(iAssoType);
                ofSendObjAtt.ObjectId = iObjectId;
                ofSendObjAtt.ObjectType = sObjectType;
                ofSendObjAtt.RunId = iRunId;
                ofSendObjAtt.RoutingId = iRoutingId;
                ofSendObjAtt.RoutingSubId = iRoutingSubId;
            }
            else
            {
                // First use creates the form, sets the ids and runs HandleLoad before adding the
                // document.
                ofSendObjAtt = new frmSendObjectAttachmentDetails(ref oTools);
                ofSendObjAtt.ObjectId = iObjectId;
                ofSendObjAtt.ObjectType = sObjectType;
                ofSendObjAtt.RunId = iRunId;
                ofSendObjAtt.RoutingId = iRoutingId;
                ofSendObjAtt.RoutingSubId = iRoutingSubId;
                ofSendObjAtt.HandleLoad();
                ofSendObjAtt.AddAssociatedDocuments(iAssoType);
            }
        }

        #endregion

        #region "Log Details Handling Functions"

        /// <summary>
        /// bbiExportToExcel_ItemClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bbiExportToExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The log detail form is created on first use and kept in ofLogDetails for reuse.
                if (ofLogDetails != null)
                {
                    ofLogDetails.ExportToExcel();
                }
                else
                {
                    // A new log form gets the team, run, routing and object identity. No load call
                    // is made before exporting.
                    ofLogDetails = new frmLogDetails(ref oTools);
                    ofLogDetails.WFTeamId = iWorkflowTeamId;
                    ofLogDetails.RunID = iRunId;
                    ofLogDetails.RoutingID = iRoutingId;
                    ofLogDetails.ObjectId = iObjectId;
                    ofLogDetails.ObjectType = sObjectType;
                    // An existing instance exports with the identity it was given when it was
                    // created.
                    ofLogDetails.ExportToExcel();
                }
            }
            catch (Exception ex)
            {
                // Unlike the attachment handlers, an export failure is only logged and not shown
                // to the user.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiExportToExcel_ItemClick", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        #endregion

        #endregion
    }
    #endregion
}
