using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace Search
{
    /// <summary>
    /// Search functions of the Search module. The workflow, stage and user searches are those of
    /// Workflow.CommonSearch; this class adds the master-data pickers (users of a project, groups,
    /// checklists, transmittal types, disciplines, tasks, project types, projects, comments) and
    /// the look-for history of the search combos.
    /// </summary>
    public class CommomSearch : Workflow.CommonSearch
    {
        #region Member Variables
        private Tools oTools;
        private const int MAX_SEARCH_HISTORY = 15;

        /// <summary>
        /// Modules that keep their own look-for history.
        /// </summary>
        public enum SearhModule
        {
            WORK_FLOW_UNGUIDED_STAGE
        }

        /// <summary>
        /// Project whose team the user searches are limited to (0 = no limit).
        /// </summary>
        public int iOrderIds = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// CommomSearch constructor.
        /// </summary>
        public CommomSearch(ref Tools roTools) : base(ref roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region Get_SelectUsers
        /// <summary>
        /// Picks active users. roDs holds the current selection (a table with LOGIN_NAME) and
        /// comes back with the picked users added (ROW_STATUS 'A') and the unticked ones marked
        /// 'D'. When oDsUsers has rows, only those users are offered.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_SelectUsers(ref DataSet roDs, ref string rsErr, bool bMultiSelect, DataSet oDsUsers)
        {
            int iRetVal = -1;
            DataTable dtList = null;
            try
            {
                string sSql = "SELECT login_name, user_name FROM user_mstr WHERE COALESCE(userdisabled, 0) = 0"
                    + " AND ($1 <= 0 OR login_name IN (SELECT login_name FROM order_resources WHERE order_id = $1)) ORDER BY user_name";
                if (oTools.QueryParams(sSql, ref dtList, ref rsErr, iOrderIds) != 1)
                    return iRetVal;

                if (oDsUsers != null && oDsUsers.Tables.Count > 0 && oDsUsers.Tables[0].Columns.Contains("LOGIN_NAME"))
                {
                    List<string> lstAllowed = oDsUsers.Tables[0].Rows.Cast<DataRow>()
                        .Select(r => Convert.ToString(r["LOGIN_NAME"]).Trim().ToUpperInvariant()).ToList();
                    foreach (DataRow oDr in dtList.Select())
                    {
                        if (!lstAllowed.Contains(Convert.ToString(oDr["LOGIN_NAME"]).Trim().ToUpperInvariant()))
                            dtList.Rows.Remove(oDr);
                    }
                }
                iRetVal = ShowPicker("Select Users", dtList, "LOGIN_NAME", new string[] { "USER_NAME", "LOGIN_NAME" },
                    new string[] { "User Name", "Login Name" }, bMultiSelect, ref roDs);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "Get_SelectUsers");
            }
            return iRetVal;
        }

        /// <summary>
        /// Picks the users that may receive the object (the user list of the workflow search).
        /// iOrderId -2 takes the project set in iOrderIds.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_SelectUsers(int iObjectId, int iOrderId, Shared.Enumerators.ObjectType eObjectType, bool bMultiSelect,
            ref DataSet roDs, ref string rsErr)
        {
            if (iOrderId == -2)
                iOrderId = iOrderIds > 0 ? iOrderIds : -1;
            return base.Get_SelectUsers(eObjectType, iObjectId, iOrderId, ref roDs, ref rsErr);
        }
        #endregion

        #region Get_SelectProjectTeam
        /// <summary>
        /// Picks users of the team of project sOrderId (ORDER_RESOURCES). roDs as in Get_SelectUsers.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_SelectProjectTeam(string sOrderId, ref DataSet roDs, ref string rsErr, bool bMultiSelect)
        {
            int iRetVal = -1;
            DataTable dtList = null;
            try
            {
                int iOrderId = oTools.ConvertToInt(sOrderId);
                string sSql = "SELECT DISTINCT u.login_name, u.user_name FROM user_mstr u INNER JOIN order_resources r ON r.login_name = u.login_name"
                    + " WHERE r.order_id = $1 AND COALESCE(u.userdisabled, 0) = 0 ORDER BY u.user_name";
                if (oTools.QueryParams(sSql, ref dtList, ref rsErr, iOrderId) != 1)
                    return iRetVal;
                iRetVal = ShowPicker("Select Project Team Users", dtList, "LOGIN_NAME", new string[] { "USER_NAME", "LOGIN_NAME" },
                    new string[] { "User Name", "Login Name" }, bMultiSelect, ref roDs);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "Get_SelectProjectTeam");
            }
            return iRetVal;
        }
        #endregion

        #region Get_SelectGroups
        /// <summary>
        /// Picks user groups (GROUP_CODE, GROUP_DESC). roDs as in Get_SelectUsers.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_SelectGroups(ref DataSet roDs, ref string rsErr)
        {
            return PickFromQuery("Select Groups", "SELECT group_code, group_desc FROM user_group_mstr ORDER BY group_desc",
                "GROUP_CODE", new string[] { "GROUP_DESC" }, new string[] { "Group" }, true, ref roDs, ref rsErr);
        }
        #endregion

        #region Get_SelectCheckLists
        /// <summary>
        /// Picks checklists (CHKL_ID / CHK_ID, DESCR) of the checklist master. roDs as in Get_SelectUsers.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_SelectCheckLists(ref DataSet roDs, ref string rsErr)
        {
            return PickFromQuery("Select Checklists", "SELECT chkl_id, chkl_id AS chk_id, descr FROM chkl_mstr WHERE COALESCE(status, 0) = 0 ORDER BY descr",
                "CHKL_ID", new string[] { "DESCR" }, new string[] { "Checklist" }, true, ref roDs, ref rsErr);
        }
        #endregion

        #region Get_Comment
        /// <summary>
        /// Picks one of the standard comments. rsComment gets the picked text ("" when cancelled).
        /// rsParam gets the id of the picked comment.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_Comment(ref string rsComment, ref string rsParam)
        {
            string sErr = string.Empty;
            DataSet oDsPicked = null;
            int iRetVal = PickFromQuery("Select Comment", "SELECT comment_id, comment_text FROM comment_mstr ORDER BY comment_text",
                "COMMENT_ID", new string[] { "COMMENT_TEXT" }, new string[] { "Comment" }, false, ref oDsPicked, ref sErr);
            rsComment = string.Empty;
            if (iRetVal == 1 && oDsPicked != null && oDsPicked.Tables.Count > 0 && oDsPicked.Tables[0].Rows.Count > 0)
            {
                rsComment = Convert.ToString(oDsPicked.Tables[0].Rows[0]["COMMENT_TEXT"]);
                rsParam = Convert.ToString(oDsPicked.Tables[0].Rows[0]["COMMENT_ID"]);
            }
            else if (iRetVal != 1)
            {
                rsParam = sErr;
            }
            return iRetVal;
        }
        #endregion

        #region Master data pickers
        /// <summary>
        /// Picks transmittal types (TRANS_CODE, TRANS_DESC), limited to the projects in sOrderIds
        /// (comma list, empty = all). rsTransTypeIds holds the current codes ('A','B').
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_TransType(ref DataSet roDs, ref string rsTransTypeIds, ref string rsErr, bool bMultiSelect, string sOrderIds)
        {
            int[] aiOrderIds = IdList(sOrderIds);
            string sSql = "SELECT DISTINCT trans_code, trans_desc FROM trans_type_mstr"
                + " WHERE cardinality($1::integer[]) = 0 OR order_id IS NULL OR order_id = ANY($1) ORDER BY trans_desc";
            roDs = new DataSet();
            return PickNew("Select Transmittal Types", sSql, "TRANS_CODE", new string[] { "TRANS_CODE", "TRANS_DESC" },
                new string[] { "Code", "Description" }, bMultiSelect, SplitList(rsTransTypeIds), ref roDs, ref rsErr, aiOrderIds);
        }

        /// <summary>
        /// Picks disciplines (DISPLN_CODE, DISPLN_NAME). sDisCodes holds the current codes.
        /// iRole is the caller's role; every role sees every discipline.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_Discipline(ref DataSet roDs, int iRole, bool bMultiSelect, string sDisCodes, ref string rsErr)
        {
            roDs = new DataSet();
            return PickNew("Select Disciplines", "SELECT displn_code, displn_name FROM discipline_mstr ORDER BY displn_name", "DISPLN_CODE",
                new string[] { "DISPLN_CODE", "DISPLN_NAME" }, new string[] { "Code", "Discipline" }, bMultiSelect, SplitList(sDisCodes), ref roDs, ref rsErr);
        }

        /// <summary>
        /// Picks tasks (TASK_ID, TASK_NAME) of the work breakdown structures. iMultiSelect 1 allows several.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_Task(ref DataSet roDs, int iRole, int iMultiSelect, ref string rsErr)
        {
            roDs = new DataSet();
            return PickNew("Select Tasks", "SELECT DISTINCT task_id, task_name FROM wbs_details WHERE COALESCE(is_deleted, 0) = 0 ORDER BY task_name",
                "TASK_ID", new string[] { "TASK_NAME" }, new string[] { "Task" }, iMultiSelect == 1, null, ref roDs, ref rsErr);
        }

        /// <summary>
        /// Picks project types (ORDER_TYPE_ID, ORDER_TYPE_DESC). rsOrderTypeIds holds the current ids.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_OrderType(ref DataSet roDs, ref string rsOrderTypeIds, ref string rsErr, bool bMultiSelect)
        {
            roDs = new DataSet();
            return PickNew("Select Project Types", "SELECT order_type_id, order_type_desc FROM order_type_mstr ORDER BY order_type_desc",
                "ORDER_TYPE_ID", new string[] { "ORDER_TYPE_DESC" }, new string[] { "Project Type" }, bMultiSelect, SplitList(rsOrderTypeIds), ref roDs, ref rsErr);
        }

        /// <summary>
        /// Picks projects (ORDER_ID, ORDER_NO). rsOrderIds holds the current ids. rbSelectAll is set
        /// when every listed project was picked. bMultiSelect allows several; bWithTeamOnly limits
        /// the list to projects where the user is in the team.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int Get_Order(ref DataSet roDs, ref string rsOrderIds, ref bool rbSelectAll, ref string rsErr, bool bMultiSelect, bool bWithTeamOnly)
        {
            int iRetVal = -1;
            DataTable dtList = null;
            try
            {
                string sSql = "SELECT order_id, order_no FROM order_master"
                    + " WHERE NOT $1 OR order_id IN (SELECT order_id FROM order_resources WHERE UPPER(login_name) = UPPER($2)) ORDER BY order_no";
                if (oTools.QueryParams(sSql, ref dtList, ref rsErr, bWithTeamOnly, oTools.LoginName ?? string.Empty) != 1)
                    return iRetVal;
                roDs = new DataSet();
                iRetVal = ShowPickerNew("Select Projects", dtList, "ORDER_ID", new string[] { "ORDER_NO" },
                    new string[] { "Project" }, bMultiSelect, SplitList(rsOrderIds), ref roDs);
                rbSelectAll = iRetVal == 1 && roDs.Tables.Count > 0 && dtList.Rows.Count > 0
                    && roDs.Tables[0].Rows.Count == dtList.Rows.Count;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "Get_Order");
            }
            return iRetVal;
        }
        #endregion

        #region Search combo history
        /// <summary>
        /// Puts the combo's text first in the module's look-for history and saves the history.
        /// </summary>
        public void SaveSearchCombo(ToolStripComboBox oCombo, SearhModule eModule)
        {
            try
            {
                string sText = oCombo.Text.Trim();
                if (sText.Length == 0) return;
                List<string> lstItems = ReadHistory(eModule);
                lstItems.RemoveAll(s => string.Equals(s, sText, StringComparison.OrdinalIgnoreCase));
                lstItems.Insert(0, sText);
                if (lstItems.Count > MAX_SEARCH_HISTORY) lstItems.RemoveRange(MAX_SEARCH_HISTORY, lstItems.Count - MAX_SEARCH_HISTORY);
                string sFile = HistoryFile(eModule);
                Directory.CreateDirectory(Path.GetDirectoryName(sFile));
                File.WriteAllLines(sFile, lstItems.ToArray());
                FillItems(oCombo, lstItems);
                oCombo.Text = sText;
            }
            catch (Exception ex)
            {
                LogError(ex, "SaveSearchCombo");
            }
        }

        /// <summary>
        /// Fills the combo's list with the module's look-for history.
        /// </summary>
        public void FillSearchCombo(ToolStripComboBox oCombo, SearhModule eModule)
        {
            try
            {
                string sText = oCombo.Text;
                FillItems(oCombo, ReadHistory(eModule));
                oCombo.Text = sText;
            }
            catch (Exception ex)
            {
                LogError(ex, "FillSearchCombo");
            }
        }

        private void FillItems(ToolStripComboBox oCombo, List<string> lstItems)
        {
            oCombo.Items.Clear();
            foreach (string sItem in lstItems) oCombo.Items.Add(sItem);
        }

        private List<string> ReadHistory(SearhModule eModule)
        {
            string sFile = HistoryFile(eModule);
            if (!File.Exists(sFile)) return new List<string>();
            return File.ReadAllLines(sFile).Where(s => s.Trim().Length > 0).ToList();
        }

        private string HistoryFile(SearhModule eModule)
        {
            return Path.Combine(Path.Combine(oTools.LocalUserAppDataPath, "SearchHistory"), eModule.ToString() + ".txt");
        }
        #endregion

        #region Picker functions
        /// <summary>
        /// Runs sSql (PostgreSQL, no parameters) and picks from its rows into roDs (merge with the current selection).
        /// </summary>
        private int PickFromQuery(string sTitle, string sSql, string sKey, string[] saShow, string[] saCaptions, bool bMulti,
            ref DataSet roDs, ref string rsErr)
        {
            int iRetVal = -1;
            DataTable dtList = null;
            try
            {
                if (oTools.QueryParams(sSql, ref dtList, ref rsErr) != 1)
                    return iRetVal;
                iRetVal = ShowPicker(sTitle, dtList, sKey, saShow, saCaptions, bMulti, ref roDs);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, sTitle);
            }
            return iRetVal;
        }

        /// <summary>
        /// Runs sSql and returns the picked rows alone in roDs.
        /// </summary>
        private int PickNew(string sTitle, string sSql, string sKey, string[] saShow, string[] saCaptions, bool bMulti,
            string[] saPreSelected, ref DataSet roDs, ref string rsErr, params object[] aoParams)
        {
            int iRetVal = -1;
            DataTable dtList = null;
            try
            {
                if (oTools.QueryParams(sSql, ref dtList, ref rsErr, aoParams) != 1)
                    return iRetVal;
                iRetVal = ShowPickerNew(sTitle, dtList, sKey, saShow, saCaptions, bMulti, saPreSelected, ref roDs);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, sTitle);
            }
            return iRetVal;
        }

        /// <summary>
        /// Shows the picker and returns the picked rows as the first table of roDs
        /// (unchanged when cancelled).
        /// </summary>
        private int ShowPickerNew(string sTitle, DataTable dtList, string sKey, string[] saShow, string[] saCaptions, bool bMulti,
            string[] saPreSelected, ref DataSet roDs)
        {
            using (frmSearchList oFrm = new frmSearchList(sTitle, dtList, sKey, saShow, saCaptions, bMulti, saPreSelected))
            {
                if (oFrm.ShowDialog() != DialogResult.OK) return 1;
                DataTable dtResult = dtList.Clone();
                foreach (DataRow oDr in oFrm.SelectedRows)
                {
                    DataRow oNew = dtResult.NewRow();
                    foreach (DataColumn oCol in dtResult.Columns) oNew[oCol.ColumnName] = oDr[oCol.ColumnName];
                    dtResult.Rows.Add(oNew);
                }
                dtResult.AcceptChanges();
                roDs = new DataSet();
                roDs.Tables.Add(dtResult);
            }
            return 1;
        }

        /// <summary>
        /// Shows the picker with the rows of roDs ticked. Newly ticked rows are added to roDs's
        /// table (ROW_STATUS 'A'); rows no longer ticked get ROW_STATUS 'D' (or are removed when
        /// the table has no ROW_STATUS). Without a table in roDs the picked rows form a new one.
        /// Cancel leaves roDs as it was.
        /// </summary>
        private int ShowPicker(string sTitle, DataTable dtList, string sKey, string[] saShow, string[] saCaptions, bool bMulti,
            ref DataSet roDs)
        {
            DataTable dtCurrent = (roDs != null && roDs.Tables.Count > 0) ? roDs.Tables[0] : null;
            bool bHasStatus = dtCurrent != null && dtCurrent.Columns.Contains("ROW_STATUS");
            List<string> lstCurrent = new List<string>();
            if (dtCurrent != null && dtCurrent.Columns.Contains(sKey))
            {
                foreach (DataRow oDr in dtCurrent.Rows)
                {
                    if (oDr.RowState == DataRowState.Deleted) continue;
                    if (bHasStatus && Convert.ToString(oDr["ROW_STATUS"]) == "D") continue;
                    lstCurrent.Add(Convert.ToString(oDr[sKey]).Trim());
                }
            }

            using (frmSearchList oFrm = new frmSearchList(sTitle, dtList, sKey, saShow, saCaptions, bMulti, lstCurrent.ToArray()))
            {
                if (oFrm.ShowDialog() != DialogResult.OK) return 1;
                DataRow[] aoPicked = oFrm.SelectedRows;
                if (dtCurrent == null)
                {
                    DataTable dtResult = dtList.Clone();
                    dtResult.Columns.Add("ROW_STATUS", typeof(string));
                    foreach (DataRow oDr in aoPicked)
                    {
                        DataRow oNew = dtResult.NewRow();
                        foreach (DataColumn oCol in dtList.Columns) oNew[oCol.ColumnName] = oDr[oCol.ColumnName];
                        oNew["ROW_STATUS"] = "A";
                        dtResult.Rows.Add(oNew);
                    }
                    roDs = new DataSet();
                    roDs.Tables.Add(dtResult);
                    return 1;
                }

                if (!dtCurrent.Columns.Contains(sKey))
                    dtCurrent.Columns.Add(sKey, dtList.Columns[sKey].DataType);
                List<string> lstPicked = aoPicked.Select(r => Convert.ToString(r[sKey]).Trim()).ToList();

                // Rows no longer ticked.
                foreach (DataRow oDr in dtCurrent.Select())
                {
                    if (lstPicked.Contains(Convert.ToString(oDr[sKey]).Trim())) continue;
                    if (bHasStatus) oDr["ROW_STATUS"] = "D";
                    else dtCurrent.Rows.Remove(oDr);
                }
                // Newly ticked rows, and rows ticked again after a delete mark.
                foreach (DataRow oPicked in aoPicked)
                {
                    string sValue = Convert.ToString(oPicked[sKey]).Trim();
                    DataRow oExisting = dtCurrent.Select().FirstOrDefault(r => Convert.ToString(r[sKey]).Trim() == sValue);
                    if (oExisting != null)
                    {
                        if (bHasStatus && Convert.ToString(oExisting["ROW_STATUS"]) == "D") oExisting["ROW_STATUS"] = "O";
                        continue;
                    }
                    DataRow oNew = dtCurrent.NewRow();
                    foreach (DataColumn oCol in dtList.Columns)
                    {
                        if (dtCurrent.Columns.Contains(oCol.ColumnName) && !dtCurrent.Columns[oCol.ColumnName].ReadOnly)
                            oNew[oCol.ColumnName] = ConvertValue(oPicked[oCol.ColumnName], dtCurrent.Columns[oCol.ColumnName].DataType);
                    }
                    if (bHasStatus) oNew["ROW_STATUS"] = "A";
                    dtCurrent.Rows.Add(oNew);
                }
            }
            return 1;
        }

        private static object ConvertValue(object oValue, Type oType)
        {
            if (oValue == null || oValue == DBNull.Value) return DBNull.Value;
            if (oType == typeof(object) || oType.IsInstanceOfType(oValue)) return oValue;
            return Convert.ChangeType(oValue, oType, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits a list such as 'A','B' or 1,2 into its values.
        /// </summary>
        private static string[] SplitList(string sList)
        {
            if (string.IsNullOrEmpty(sList)) return new string[0];
            return sList.Split(',').Select(s => s.Trim().Trim('\'').Trim()).Where(s => s.Length > 0).ToArray();
        }

        /// <summary>
        /// The whole numbers of a comma list (anything else is dropped).
        /// </summary>
        private static int[] IdList(string sList)
        {
            int iId;
            return SplitList(sList).Where(s => int.TryParse(s, out iId)).Select(s => int.Parse(s)).ToArray();
        }

        private void LogError(Exception ex, string sFunction)
        {
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, "CommomSearch", "Search"); }
            catch { }
        }
        #endregion
    }
}
