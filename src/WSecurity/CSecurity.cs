using System;
using System.Data;
using Shared;

namespace WSecurity
{
    /// <summary>
    /// Rights checks of the security module. A user holds a right on an object when SEC_RIGHTS
    /// grants it to him or to one of his groups (USERS_IN_GROUP), for that object or for every
    /// object of its type (OBJECT_ID -1), and no row denies it. A grant of ALL covers every right;
    /// a check for ALL needs an ALL grant. Disabled or unknown users hold no right.
    /// </summary>
    public class CSecurity
    {
        #region Member Variables
        private Tools oTools;

        /// <summary>
        /// The rights that can be checked.
        /// </summary>
        public enum SecurityAccess
        {
            ALL,
            CREATE,
            WRITE,
            WRITE_ACCESS,
            DELETE,
            RELEASE,
            EDIT_STATUS,
            Reassign,
            ReplaceDocuments,
            Edit,
            edit,
            Read,
            View,
            ViewAssociatedDoc,
            watch
        }
        #endregion

        #region Constructor
        /// <summary>
        /// CSecurity constructor.
        /// </summary>
        public CSecurity(ref Tools roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region SM_CheckSecurity
        /// <summary>
        /// Checks that sLoginName holds eAccess on object iObjectId (-1: on the object type as a
        /// whole) of type eObject. When he does not, rsErr gets the reason.
        /// </summary>
        /// <returns>true when the right is held</returns>
        public bool SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects eObject, int iObjectId, string sLoginName,
            SecurityAccess eAccess, ref string rsErr)
        {
            string sErr = string.Empty;
            int iResult = CheckRight(ObjectGroup(eObject), iObjectId, sLoginName, RightName(eAccess), ref sErr);
            if (iResult == 1) return true;
            rsErr = iResult == 0 ? DeniedMessage(eObject, eAccess, sLoginName) : sErr;
            return false;
        }

        /// <summary>
        /// Checks eAccess for every object (OBJECT_ID column) of the first table of rdsObjects.
        /// Each row gets OBJECT_PERMISSION (1 held / 0 not) and SEC_MESSAGE (the reason).
        /// </summary>
        /// <returns>true when the right is held on every object</returns>
        public bool SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects eObject, ref DataSet rdsObjects, string sLoginName,
            SecurityAccess eAccess)
        {
            bool bAll = true;
            try
            {
                if (rdsObjects == null || rdsObjects.Tables.Count == 0) return true;
                DataTable dtObjects = rdsObjects.Tables[0];
                if (!dtObjects.Columns.Contains("OBJECT_PERMISSION")) dtObjects.Columns.Add("OBJECT_PERMISSION", typeof(int));
                if (!dtObjects.Columns.Contains("SEC_MESSAGE")) dtObjects.Columns.Add("SEC_MESSAGE", typeof(string));
                string sObjectGroup = ObjectGroup(eObject);
                string sRight = RightName(eAccess);

                foreach (DataRow oDr in dtObjects.Rows)
                {
                    if (oDr.RowState == DataRowState.Deleted) continue;
                    string sErr = string.Empty;
                    int iObjectId = dtObjects.Columns.Contains("OBJECT_ID") ? oTools.ConvertToInt(Convert.ToString(oDr["OBJECT_ID"])) : -1;
                    int iResult = CheckRight(sObjectGroup, iObjectId, sLoginName, sRight, ref sErr);
                    oDr["OBJECT_PERMISSION"] = iResult == 1 ? 1 : 0;
                    oDr["SEC_MESSAGE"] = iResult == 1 ? string.Empty : (iResult == 0 ? DeniedMessage(eObject, eAccess, sLoginName) : sErr);
                    if (iResult != 1) bAll = false;
                }
                dtObjects.AcceptChanges();
            }
            catch (Exception ex)
            {
                bAll = false;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "SM_CheckSecurity", "CSecurity", "WSecurity"); }
                catch { }
            }
            return bAll;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Reads the rights table. 1 held, 0 not held, -1 error (rsErr). The application server's
        /// rights check reads its rights through this too.
        /// </summary>
        internal int CheckRight(string sObjectGroup, int iObjectId, string sLoginName, string sRight, ref string rsErr)
        {
            DataTable oDt = null;
            try
            {
                if (string.IsNullOrEmpty(sLoginName)) return 0;
                string[] saRights = sRight == "ALL" ? new string[] { "ALL" } : new string[] { sRight, "ALL" };
                string sSql = "SELECT (SELECT COUNT(*) FROM user_mstr WHERE UPPER(login_name) = $1 AND COALESCE(userdisabled, 0) = 0) AS active_user,"
                    + " (SELECT MIN(is_granted) FROM sec_rights"
                    + " WHERE (UPPER(object_type) = $2 OR object_type = '*')"
                    + " AND (object_id = -1 OR object_id = $3)"
                    + " AND UPPER(access_right) = ANY($4)"
                    + " AND (UPPER(login_name) = $1 OR group_code IN (SELECT group_code FROM users_in_group WHERE UPPER(login_name) = $1))) AS is_granted";
                if (oTools.QueryParams(sSql, ref oDt, ref rsErr, sLoginName.Trim().ToUpperInvariant(), sObjectGroup, iObjectId, saRights) != 1)
                    return -1;
                if (oDt == null || oDt.Rows.Count == 0) return 0;
                DataRow oDr = oDt.Rows[0];
                if (Convert.ToInt32(oDr["ACTIVE_USER"]) == 0) return 0;
                if (oDr["IS_GRANTED"] == DBNull.Value) return 0;
                return Convert.ToInt32(oDr["IS_GRANTED"]) == 1 ? 1 : 0;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CheckRight", "CSecurity", "WSecurity"); }
                catch { }
                return -1;
            }
        }

        /// <summary>
        /// The object type as stored in SEC_RIGHTS: the several names of documents, tasks and
        /// workflows are one type each.
        /// </summary>
        private static string ObjectGroup(Shared.NucleusEnumerators.Nucleus_Objects eObject)
        {
            string sName = eObject.ToString().ToUpperInvariant();
            switch (sName)
            {
                case "DOC":
                case "DOCUMENT":
                case "DOCUMENTS":
                case "CLIENT_DOCUMENT":
                case "DOC_INFO":
                    return "DOCUMENT";
                case "TASK":
                case "TASKS":
                    return "TASK";
                case "WORKFLOW":
                case "NUCLEUSWORKFLOW":
                case "NUCLEUS_WORKFLOW_TEAMS":
                    return "WORKFLOW";
                default:
                    return sName;
            }
        }

        /// <summary>
        /// The right as stored in SEC_RIGHTS.
        /// </summary>
        private static string RightName(SecurityAccess eAccess)
        {
            switch (eAccess)
            {
                case SecurityAccess.WRITE_ACCESS: return "WRITE";
                case SecurityAccess.edit: return "EDIT";
                case SecurityAccess.Read: return "VIEW";
                default: return eAccess.ToString().ToUpperInvariant();
            }
        }

        private static string DeniedMessage(Shared.NucleusEnumerators.Nucleus_Objects eObject, SecurityAccess eAccess, string sLoginName)
        {
            return "User '" + sLoginName + "' does not have the " + RightName(eAccess) + " right on " + ObjectGroup(eObject).ToLowerInvariant() + ".";
        }
        #endregion
    }
}
