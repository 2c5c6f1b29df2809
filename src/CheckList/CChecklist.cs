using System;
using System.Data;
using System.Linq;
using Shared;

namespace CheckList
{
    /// <summary>
    /// Return codes of the checklist functions.
    /// </summary>
    public class CEnum
    {
        /// <summary>
        /// Result of a checklist function.
        /// </summary>
        public enum ReturnCodes
        {
            UNKNOWN_FAILURE = -1,
            SUCCESS = 1
        }
    }

    /// <summary>
    /// Checklist records. A checklist (CHKL_MSTR) has checkpoints (CHKL_DET); a checklist record
    /// of an object (CHKL_TRN_HDR) holds the state of each checkpoint (CHKL_TRN_DET, CH_VALUE 1
    /// when checked). The record's STATUS is 1 once every checkpoint is checked.
    /// </summary>
    public class CChecklist
    {
        #region Member Variables
        private Tools oTools;

        /// <summary>
        /// The Tools of the logged-in user, used by checklist objects created without one. Set at login
        /// and by the first checklist object or form created with a Tools.
        /// </summary>
        public static Tools LoginTools = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Works on the Tools of the logged-in user (LoginTools).
        /// </summary>
        public CChecklist()
        {
            oTools = LoginTools;
        }

        /// <summary>
        /// Works on roTools.
        /// </summary>
        public CChecklist(ref Tools roTools)
        {
            oTools = roTools;
            if (LoginTools == null) LoginTools = roTools;
        }
        #endregion

        #region MakeCheckList
        /// <summary>
        /// Creates the checklist record of checklist iChecklistId for object iObjectId of type
        /// iObjectType (12 = a routing), with every checkpoint unchecked. iGenoKey is the
        /// object's genealogy key that selected the checklist. riChecklistTransId gets the
        /// record's id.
        /// </summary>
        public CEnum.ReturnCodes MakeCheckList(int iObjectType, int iObjectId, int iGenoKey, int iChecklistId,
            ref int riChecklistTransId, ref string rsErr)
        {
            try
            {
                if (!HasLogin(ref rsErr)) return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                DataTable oDt = null;
                string sSql = "WITH hdr AS ("
                    + " INSERT INTO chkl_trn_hdr (chkl_trn_id, chkl_id, obj_id, obj_type, status)"
                    + " SELECT COALESCE(MAX(chkl_trn_id), 0) + 1, $1, $2, $3, 0 FROM chkl_trn_hdr"
                    + " RETURNING chkl_trn_id),"
                    + " det AS (INSERT INTO chkl_trn_det (chkl_trn_id, chkp_id, ch_value)"
                    + " SELECT hdr.chkl_trn_id, d.chkp_id, 0 FROM hdr, chkl_det d WHERE d.chkl_id = $1 RETURNING 1)"
                    + " SELECT chkl_trn_id FROM hdr";
                if (oTools.QueryParams(sSql, ref oDt, ref rsErr, iChecklistId, iObjectId, iObjectType) != 1)
                    return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                if (oDt == null || oDt.Rows.Count == 0)
                {
                    rsErr = "The checklist record could not be created.";
                    return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                }
                riChecklistTransId = Convert.ToInt32(oDt.Rows[0]["CHKL_TRN_ID"]);
                return CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "MakeCheckList");
                return CEnum.ReturnCodes.UNKNOWN_FAILURE;
            }
        }
        #endregion

        #region UpdateCheckPointsTRN
        /// <summary>
        /// Saves the checkpoints of record iChecklistTransId from the first table of
        /// oDsCheckPoints (CHKP_ID, CH_VALUE, REMARKS) and sets the record's STATUS: 1 (complete)
        /// when the completion reaches 100 %. The completion is dPercentage when above 0, else the
        /// share of checked checkpoints. riRetVal gets 1 or -1 as the result.
        /// </summary>
        public CEnum.ReturnCodes UpdateCheckPointsTRN(int iChecklistTransId, DataSet oDsCheckPoints, double dPercentage,
            ref int riRetVal, ref string rsErr)
        {
            riRetVal = -1;
            try
            {
                if (!HasLogin(ref rsErr)) return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                if (iChecklistTransId < 1)
                {
                    rsErr = "The checklist has no record to save to.";
                    return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                }
                if (oDsCheckPoints == null || oDsCheckPoints.Tables.Count == 0) return CEnum.ReturnCodes.SUCCESS;
                DataRow[] aoRows = oDsCheckPoints.Tables[0].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToArray();
                bool bHasRemarks = oDsCheckPoints.Tables[0].Columns.Contains("REMARKS");
                int[] aiPoints = aoRows.Select(r => Convert.ToInt32(r["CHKP_ID"])).ToArray();
                int[] aiValues = aoRows.Select(r => IsChecked(r["CH_VALUE"]) ? 1 : 0).ToArray();
                string[] asRemarks = aoRows.Select(r => bHasRemarks ? Convert.ToString(r["REMARKS"]) : string.Empty).ToArray();
                double dDone = dPercentage > 0 ? dPercentage : (aiValues.Length == 0 ? 100 : 100.0 * aiValues.Count(v => v == 1) / aiValues.Length);
                int iStatus = dDone >= 100 ? 1 : 0;

                string sSql = "WITH upd AS ("
                    + " UPDATE chkl_trn_det d SET ch_value = v.ch_value, remarks = v.remarks, last_edited_by = $5, last_edited_on = LOCALTIMESTAMP"
                    + " FROM unnest($2::integer[], $3::integer[], $4::text[]) AS v(chkp_id, ch_value, remarks)"
                    + " WHERE d.chkl_trn_id = $1 AND d.chkp_id = v.chkp_id RETURNING 1)"
                    + " UPDATE chkl_trn_hdr SET status = $6 WHERE chkl_trn_id = $1";
                string sErr = string.Empty;
                if (oTools.ExecuteParams(sSql, ref sErr, iChecklistTransId, aiPoints, aiValues, asRemarks, oTools.LoginName ?? string.Empty, iStatus) < 0)
                {
                    rsErr = sErr;
                    return CEnum.ReturnCodes.UNKNOWN_FAILURE;
                }
                riRetVal = 1;
                return CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "UpdateCheckPointsTRN");
                return CEnum.ReturnCodes.UNKNOWN_FAILURE;
            }
        }
        #endregion

        #region GetCheckPoints
        /// <summary>
        /// The checkpoints of record iChecklistTransId (CHKL_TRN_ID, CHKP_ID, DESCR, IS_MANDATORY,
        /// CH_VALUE, REMARKS); with no record (-1) those of checklist iChecklistId, unchecked.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        internal int GetCheckPoints(int iChecklistId, int iChecklistTransId, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                if (!HasLogin(ref rsErr)) return -1;
                DataTable oDt = null;
                string sSql = iChecklistTransId > 0
                    ? "SELECT t.chkl_trn_id, t.chkp_id, c.descr, COALESCE(c.is_mandatory, 0) AS is_mandatory, COALESCE(t.ch_value, 0) AS ch_value,"
                      + " COALESCE(t.remarks, '') AS remarks FROM chkl_trn_det t"
                      + " INNER JOIN chkl_trn_hdr h ON h.chkl_trn_id = t.chkl_trn_id"
                      + " INNER JOIN chkl_det c ON c.chkl_id = h.chkl_id AND c.chkp_id = t.chkp_id"
                      + " WHERE t.chkl_trn_id = $2 ORDER BY c.seq, c.chkp_id"
                    : "SELECT -1 AS chkl_trn_id, c.chkp_id, c.descr, COALESCE(c.is_mandatory, 0) AS is_mandatory, 0 AS ch_value, '' AS remarks"
                      + " FROM chkl_det c WHERE c.chkl_id = $1 ORDER BY c.seq, c.chkp_id";
                if (oTools.QueryParams(sSql, ref oDt, ref rsErr, iChecklistId, iChecklistTransId) != 1) return -1;
                foreach (DataColumn oCol in oDt.Columns) oCol.ReadOnly = false;
                roDs = new DataSet();
                roDs.Tables.Add(oDt);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                LogError(ex, "GetCheckPoints");
                return -1;
            }
        }
        #endregion

        #region Private Functions
        private bool HasLogin(ref string rsErr)
        {
            if (oTools == null) oTools = LoginTools;
            if (oTools != null) return true;
            rsErr = "The checklist has no database connection (no user logged in).";
            return false;
        }

        private static bool IsChecked(object oValue)
        {
            if (oValue == null || oValue == DBNull.Value) return false;
            if (oValue is bool) return (bool)oValue;
            int iValue;
            return int.TryParse(Convert.ToString(oValue), out iValue) && iValue == 1;
        }

        private void LogError(Exception ex, string sFunction)
        {
            try { if (oTools != null) oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, "CChecklist", "CheckList"); }
            catch { }
        }
        #endregion
    }
}
