/*
 * Loads and shows the users of a focused next stage, checks bypass rights, sends completion mails
 * and lists documents missing mandatory properties. When a stage node is focused,
 * GetNextStageResources fills the shared oDsNextStageResources cache. Only that run's and stage's
 * rows are copied into oDsDisplayResources, which ShowResources filters and xtlRes displays.
 * DisableEnableWFResDtl reads that same display set, so it has to run after the set is rebuilt.
 * The security check and the mail helpers each loop over their objects and stop or skip per
 * object, as described at each step.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shared;
using WMsg;

namespace Workflow
{
    public partial class frmBulkRoute : System.Windows.Forms.Form
    {
        #region Next stage users

        /// <summary>
        /// A next stage was focused: its users for the run are loaded and shown.
        /// </summary>
        private void xtlNextStages_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                // A null node, for example after the tree is cleared, leaves the current user list
                // as it is.
                if (e.Node == null)
                    return;
                int iRunId = oTools.ConvertToInt(Convert.ToString(e.Node["RUN_ID"]));
                int iStageId = oTools.ConvertToInt(Convert.ToString(e.Node["STAGE_ID"]));
                // Rows whose ids convert to zero or less are not treated as stages, so nothing is
                // looked up for them.
                if (iRunId <= 0 || iStageId <= 0)
                    return;
                // If the lookup fails with no message, the handler returns quietly and the
                // previous users stay bound to xtlRes.
                if (GetNextStageResources(iRunId, iStageId, ref sErr) != 1)
                {
                    if (sErr.Length > 0)
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // PLAN_DATE_TEMP holds the planned date typed for several objects at once.
                if (oDsNextStageResources.Tables.Count > 0 && !oDsNextStageResources.Tables[0].Columns.Contains("PLAN_DATE_TEMP"))
                    oDsNextStageResources.Tables[0].Columns.Add("PLAN_DATE_TEMP", typeof(DateTime));
                // Clone copies only the schema, including PLAN_DATE_TEMP. Merge then adds the rows
                // of this pair, for example with the filter "RUN_ID=5 AND STAGE_ID=12". Edits in
                // xtlRes therefore land in the display copy, not in the cache.
                oDsDisplayResources = oDsNextStageResources.Clone();
                if (oDsNextStageResources.Tables.Count > 0)
                    oDsDisplayResources.Merge(oDsNextStageResources.Tables[0].Select("RUN_ID=" + iRunId + " AND STAGE_ID=" + iStageId));
                // The row filter is set on the DefaultView before that view becomes the
                // DataSource.
                ShowResources();
                if (oDsDisplayResources.Tables.Count > 0)
                {
                    xtlRes.KeyFieldName = "LOGIN_NAME";
                    xtlRes.DataSource = oDsDisplayResources.Tables[0].DefaultView;
                }
                // This runs after binding because it counts the rows of the new display set.
                DisableEnableWFResDtl();
            }
            catch (Exception ex)
            {
                // Errors are only logged and no message is shown. A failure to log is swallowed.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "xtlNextStages_FocusedNodeChanged", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// Shows the users of the displayed stage that are not disabled.
        /// </summary>
        private void ShowResources()
        {
            try
            {
                if (oDsDisplayResources == null || oDsDisplayResources.Tables.Count == 0)
                    return;
                DataTable oDt = oDsDisplayResources.Tables[0];
                if (oDt.Columns.Contains("USERDISABLED"))
                    oDt.DefaultView.RowFilter = "ISNULL(USERDISABLED, 0) = 0";
                // Each column is shown only if the fetched table has it.
                tlcCC_User.Visible = oDt.Columns.Contains("CC_USER");
                tlcPlannedDate.Visible = oDt.Columns.Contains("PLAN_DATE");
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ShowResources", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// The users can be edited only while a next stage is selected.
        /// </summary>
        private void DisableEnableWFResDtl()
        {
            // Either a selection or a focused node counts as a chosen stage.
            bool bStage = xtlNextStages.Selection.Count > 0 || xtlNextStages.FocusedNode != null;
            // This counts all rows, including users hidden by the USERDISABLED filter.
            bool bUsers = oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0 && oDsDisplayResources.Tables[0].Rows.Count > 0;
            btnDetFill.Enabled = bStage;
            xtlRes.Enabled = bStage && bUsers;
        }

        #endregion

        #region Checks and mails

        /// <summary>
        /// 1 when the logged-in user may bypass the workflow of every selected object, otherwise
        /// the refusal is shown and -1 returned.
        /// </summary>
        private int CheckSecurityBypassWorkflow()
        {
            string sErr = string.Empty;
            try
            {
                // With no bulk-route data there is nothing to refuse, so the check passes.
                if (oDsBulkRoute == null || oDsBulkRoute.Tables.Count == 0)
                    return 1;
                cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
                foreach (DataRow oDr in oDsBulkRoute.Tables[0].Rows)
                {
                    int iObjectId = oTools.ConvertToInt(oDr["OBJECT_ID"].ToString());
                    // Any OBJECT_TYPE other than DOC, PRT or BOM is checked as a task.
                    Enumerators.ObjectType eType = Enumerators.ObjectType.TSK;
                    switch (oDr["OBJECT_TYPE"].ToString().Trim())
                    {
                        case "DOC": eType = Enumerators.ObjectType.DOC; break;
                        case "PRT": eType = Enumerators.ObjectType.PRT; break;
                        case "BOM": eType = Enumerators.ObjectType.BOM; break;
                    }
                    // The message is cleared for each object, so a refusal shows only that
                    // object's text.
                    sErr = string.Empty;
                    // The first refused object ends the loop with its message. The remaining
                    // objects are not checked.
                    if (oWorkFlow.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, eType, Enumerators.Workflow_operation.Send, ref sErr) != 1)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return -1;
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CheckSecurityBypassWorkflow", this.Name, "Workflow"); } catch { }
                // An exception counts as a refusal. It is logged but not shown.
                return -1;
            }
        }

        /// <summary>
        /// Mails the starters of the workflows of the given tasks (ids separated by commas) that
        /// their workflow is complete.
        /// </summary>
        private void SendCompletionMail(string sTaskIds)
        {
            SendCompletionMail(sTaskIds, "TSK", (int)NucleusEnumerators.Nucleus_Objects.Tasks);
        }

        /// <summary>
        /// As SendCompletionMail, for documents.
        /// </summary>
        private void SendCompletionMailDocs(string sDocIds)
        {
            SendCompletionMail(sDocIds, "DOC", (int)NucleusEnumerators.Nucleus_Objects.Documents);
        }

        /// <summary>
        /// One completion mail per object to the user who started its workflow.
        /// </summary>
        private void SendCompletionMail(string sObjectIds, string sObjectType, int iObjectType)
        {
            string sErr = string.Empty;
            try
            {
                Utilities.MailTools oMailTools = new Utilities.MailTools(ref oTools);
                // A null list becomes one empty entry. Entries are trimmed, and those converting
                // to zero or less are skipped.
                foreach (string sId in (sObjectIds ?? string.Empty).Split(','))
                {
                    int iObjectId = oTools.ConvertToInt(sId.Trim());
                    if (iObjectId <= 0)
                        continue;
                    DataTable oDtStarter = null;
                    // The starter is the sender of the routing-history row with no FROM_STAGE_ID.
                    // DISTINCT gives one row per such sender. A failed or empty query skips the
                    // object without a log entry.
                    if (oTools.QueryParams("SELECT DISTINCT RH.SENT_BY AS LOGIN_NAME FROM WF_RUN WR INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID " +
                        " WHERE WR.OBJECT_ID = $1 AND WR.OBJECT_TYPE = $2 AND RH.FROM_STAGE_ID IS NULL", ref oDtStarter, ref sErr, iObjectId, sObjectType) != 1
                        || oDtStarter.Rows.Count == 0)
                        continue;
                    DataSet oDsStarter = new DataSet();
                    // The mail tool takes its recipients as a DataSet, so the result table is
                    // wrapped in one.
                    oDsStarter.Tables.Add(oDtStarter);
                    string sSubject = "Workflow completed";
                    // For example "The workflow of document 42 has been completed by" followed by
                    // the login. Every type other than DOC is worded as a task.
                    string sBody = "The workflow of " + (sObjectType == "DOC" ? "document " : "task ") + iObjectId + " has been completed by " + oTools.LoginName + ".";
                    if (oMailTools.SendMail(oTools.LoginName, oDsStarter, sSubject, sBody, null, iObjectType, sObjectType, iObjectId,
                        Enumerators.Mail.ExternalMailList.External_Notification, ref sErr) != 1)
                    {
                        // A failed send is logged, and the loop goes on with the next object.
                        oTools.ErrorLog(sErr, sErr, "SendCompletionMail", this.Name, "Workflow");
                    }
                }
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "SendCompletionMail", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// The documents whose mandatory properties are missing (dsHelpSet) are listed to the user,
        /// who fills them in before routing again; the form stays open.
        /// </summary>
        private NucleusEnumerators.ReturnCode_Nucleus ShowBulkDocCustomProperties(DataSet roDsBulkRoute, DataSet dsOut, DataSet dsHelpSet, ref bool rbClose, bool bShowMessage, bool bMandatoryOnly)
        {
            try
            {
                StringBuilder sbDocs = new StringBuilder();
                if (dsHelpSet != null && dsHelpSet.Tables.Count > 0)
                {
                    DataTable oDt = dsHelpSet.Tables[0];
                    foreach (DataRow oDr in oDt.Rows)
                    {
                        // SHEET_NO is preferred when it has text, and OBJECT_ID is used otherwise.
                        // A row with no sheet number, OBJECT_ID 7 and message "X" becomes the line
                        // "7: X".
                        string sDoc = oDt.Columns.Contains("SHEET_NO") && oDr["SHEET_NO"].ToString().Length > 0 ? oDr["SHEET_NO"].ToString()
                            : (oDt.Columns.Contains("OBJECT_ID") ? oDr["OBJECT_ID"].ToString() : string.Empty);
                        string sMsg = oDt.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_") ? oDr["_NUCLEUS_ERROR_MESSAGE_"].ToString() : string.Empty;
                        sbDocs.AppendLine(sDoc + (sMsg.Length > 0 ? ": " + sMsg : string.Empty));
                    }
                }
                // No dialog is shown when bShowMessage is false or no line was built.
                if (bShowMessage && sbDocs.Length > 0)
                {
                    MessageBox.Show(sbDocs.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // rbClose is always false on success, so the caller keeps the form open.
                // roDsBulkRoute, dsOut and bMandatoryOnly are not read.
                rbClose = false;
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ShowBulkDocCustomProperties", this.Name, "Workflow"); } catch { }
                // On an exception, -1 is returned and rbClose is left as the caller passed it.
                return (NucleusEnumerators.ReturnCode_Nucleus)(-1);
            }
        }

        #endregion
    }
}
