// Stands in for the application server's gateway (Nucleus_GateWay): mail mappings, user cache, due dates and result lists.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Utility calls of the application server.
    /// </summary>
    public class cUtilities
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cUtilities(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Objects and mail text

        /// <summary>
        /// Object code of the server for a client object type (DOC 0, TSK 1, PRT 2, DCR 3, DCN 4,
        /// BOM 8, WF 12, TRANSM 13); -1 when unknown. iClientObject is used when the text is empty.
        /// </summary>
        public int GetNucleusObjectAgainstClientObject(int iClientObject, string sClientObject)
        {
            switch ((sClientObject ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "DOC": return 0;
                case "TSK": return 1;
                case "PRT": return 2;
                case "DCR": case "CR": return 3;
                case "DCN": case "CN": return 4;
                case "BOM": return 8;
                case "WF": return 12;
                case "TRANSM": return 13;
                default: return iClientObject;
            }
        }

        /// <summary>
        /// Replaces the tags of each text: &lt;&lt;DATE&gt;&gt;, &lt;&lt;LOGIN_NAME&gt;&gt;,
        /// &lt;&lt;USER_NAME&gt;&gt;, &lt;&lt;OBJECT_ID&gt;&gt;, &lt;&lt;OBJECT_TYPE&gt;&gt; and the
        /// fields of MAPPING_MASTER for the object type (&lt;&lt;FIELD_NAME_DISPLAY&gt;&gt;),
        /// read for object iObjectId. Success, or NoDataFound when no text was given.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus MailMessageInterpreter(ref string[] rsaTexts, int iObjectType, int iObjectId, ref string rsErr,
            int iServerId, int iRoutingId, int iRoutingSubId)
        {
            try
            {
                if (rsaTexts == null || rsaTexts.Length == 0)
                    return NucleusEnumerators.ReturnCode_Nucleus.NoDataFound;
                Dictionary<string, string> oTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                oTags["<<DATE>>"] = DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                oTags["<<LOGIN_NAME>>"] = oTools.LoginName;
                oTags["<<USER_NAME>>"] = oTools.UserName;
                oTags["<<OBJECT_ID>>"] = iObjectId.ToString(CultureInfo.InvariantCulture);
                oTags["<<OBJECT_TYPE>>"] = iObjectType.ToString(CultureInfo.InvariantCulture);

                string sKey = iObjectType == 0 ? "IDOC_ID" : iObjectType == 1 ? "TASK_ID" : iObjectType == 2 ? "PART_ID" : string.Empty;
                if (iObjectId > 0 && sKey.Length > 0 && rsaTexts.Any(s => s != null && s.Contains("<<")))
                {
                    DataTable oDtFields = oData.Table("SELECT FIELD_NAME, FIELD_NAME_DISPLAY, TABLE_NAME FROM MAPPING_MASTER WHERE OBJECT_TYPE = $1", ref rsErr, iObjectType);
                    if (oDtFields != null)
                    {
                        foreach (DataRow oDr in oDtFields.Rows)
                        {
                            string sTag = "<<" + cNucleusData.ToStr(oDr["FIELD_NAME_DISPLAY"]) + ">>";
                            if (!rsaTexts.Any(s => s != null && s.IndexOf(sTag, StringComparison.OrdinalIgnoreCase) >= 0))
                                continue;
                            string sField = cNucleusData.ToStr(oDr["FIELD_NAME"]);
                            string sTable = cNucleusData.ToStr(oDr["TABLE_NAME"]);
                            if (!IsName(sField) || !IsName(sTable))
                                continue;
                            string sErr = string.Empty;
                            DataTable oDtVal = oData.Table("SELECT " + sField + " FROM " + sTable + " WHERE " + sKey + " = $1", ref sErr, iObjectId);
                            if (oDtVal != null && oDtVal.Rows.Count > 0)
                                oTags[sTag] = cNucleusData.ToStr(oDtVal.Rows[0][0]);
                        }
                    }
                }
                for (int i = 0; i < rsaTexts.Length; i++)
                {
                    if (rsaTexts[i] == null) continue;
                    foreach (KeyValuePair<string, string> oTag in oTags)
                        rsaTexts[i] = ReplaceText(rsaTexts[i], oTag.Key, oTag.Value ?? string.Empty);
                }
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "MailMessageInterpreter", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        private static bool IsName(string sName)
        {
            return sName.Length > 0 && sName.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        private static string ReplaceText(string sText, string sOld, string sNew)
        {
            int iPos = sText.IndexOf(sOld, StringComparison.OrdinalIgnoreCase);
            while (iPos >= 0)
            {
                sText = sText.Substring(0, iPos) + sNew + sText.Substring(iPos + sOld.Length);
                iPos = sText.IndexOf(sOld, iPos + sNew.Length, StringComparison.OrdinalIgnoreCase);
            }
            return sText;
        }

        #endregion

        #region Mail mappings

        /// <summary>
        /// Input of AddMailMappingDetails: INPUT_MAIN (one mapping per row) and INPUT_PROPERTIES
        /// (the fields of a mapping's table).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaMailMapping(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDtMain = roDsInput.Tables.Add("INPUT_MAIN");
            foreach (string sCol in new string[] { "PROCESS_ID", "WF_MAIL_MAPPING_ID", "WF_TEAM_ID", "OBJECT_TYPE", "SOURCE_STAGE_ID", "DESTINATION_STAGE_ID", "RESPONSE", "CONTENT_TYPE", "WF_MAIL_TYPE" })
                oDtMain.Columns.Add(sCol, typeof(int));
            foreach (string sCol in new string[] { "SUBJECT", "MESSAGE", "SUBJECT_BULK", "MESSAGE_BULK" })
                oDtMain.Columns.Add(sCol, typeof(string));
            DataTable oDtProps = roDsInput.Tables.Add("INPUT_PROPERTIES");
            oDtProps.Columns.Add("PROCESS_ID", typeof(int));
            oDtProps.Columns.Add("FIELD_ID", typeof(int));
            oDtProps.Columns.Add("SL_NO", typeof(int));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Saves each mapping of INPUT_MAIN in WF_TEAM_MAIL_MAPPING_DTLS (one mapping per team,
        /// object type, source and destination stage, response and mail type) with its fields
        /// (WF_TEAM_MAIL_MAP_FIELDS). The mapping id is written back to WF_MAIL_MAPPING_ID.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus AddMailMappingDetails(ref DataSet roDsInput, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                DataTable oDtMain = roDsInput.Tables["INPUT_MAIN"];
                DataTable oDtProps = roDsInput.Tables.Contains("INPUT_PROPERTIES") ? roDsInput.Tables["INPUT_PROPERTIES"] : null;
                foreach (DataRow oDr in oDtMain.Rows)
                {
                    int iTeam = cNucleusData.ToInt(oDr["WF_TEAM_ID"]);
                    int iObject = cNucleusData.ToInt(oDr["OBJECT_TYPE"], -1);
                    int iSource = cNucleusData.ToInt(oDr["SOURCE_STAGE_ID"], -1);
                    int iDest = cNucleusData.ToInt(oDr["DESTINATION_STAGE_ID"], -1);
                    int iResponse = cNucleusData.ToInt(oDr["RESPONSE"], -1);
                    int iMailType = cNucleusData.ToInt(oDr["WF_MAIL_TYPE"], 1);
                    string sWhere = " WHERE WF_TEAM_ID = $1 AND ISNULL(OBJECT_TYPE, -1) = $2 AND ISNULL(SOURCE_STAGE_ID, -1) = $3" +
                        " AND ISNULL(DESTINATION_STAGE_ID, -1) = $4 AND ISNULL(RESPONSE, -1) = $5 AND ISNULL(WF_MAIL_TYPE, 1) = $6";
                    DataTable oDt = oData.Table("SELECT WF_MAIL_MAPPING_ID FROM WF_TEAM_MAIL_MAPPING_DTLS" + sWhere, ref rsErr, iTeam, iObject, iSource, iDest, iResponse, iMailType);
                    if (oDt == null)
                        return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                    int iMappingId = oDt.Rows.Count > 0 ? cNucleusData.ToInt(oDt.Rows[0]["WF_MAIL_MAPPING_ID"]) : 0;
                    object[] aoValues = { iTeam, iObject, iSource, iDest, iResponse, iMailType, cNucleusData.ToInt(oDr["CONTENT_TYPE"]), oData.Text(oDr["SUBJECT"]),
                        oData.Text(oDr["MESSAGE"]), oData.Text(oDr["SUBJECT_BULK"]), oData.Text(oDr["MESSAGE_BULK"]), iMappingId };
                    if (iMappingId > 0)
                    {
                        oSql.Add(cNucleusData.Sql("UPDATE WF_TEAM_MAIL_MAPPING_DTLS SET SUBJECT = $8, MESSAGE = $9, SUBJECT_BULK = $10, MESSAGE_BULK = $11, CONTENT_TYPE = $7" + sWhere, aoValues));
                    }
                    else
                    {
                        if (oData.NextId("NEXT_WF_MAIL_MAPPING_ID", ref iMappingId, ref rsErr) != 1)
                            return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                        aoValues[11] = iMappingId;
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_TEAM_MAIL_MAPPING_DTLS (WF_MAIL_MAPPING_ID, WF_TEAM_ID, OBJECT_TYPE, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, RESPONSE, WF_MAIL_TYPE, " +
                            "CONTENT_TYPE, SUBJECT, MESSAGE, SUBJECT_BULK, MESSAGE_BULK) VALUES ($12, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11)", aoValues));
                    }
                    oDr["WF_MAIL_MAPPING_ID"] = iMappingId;
                    if (oDtProps != null)
                    {
                        int iProcessId = cNucleusData.ToInt(oDr["PROCESS_ID"]);
                        oSql.Add(cNucleusData.Sql("DELETE FROM WF_TEAM_MAIL_MAP_FIELDS WHERE WF_MAIL_MAPPING_ID = $1", iMappingId));
                        foreach (DataRow oDrProp in oDtProps.Rows.Cast<DataRow>().Where(r => cNucleusData.ToInt(r["PROCESS_ID"]) == iProcessId))
                            oSql.Add(cNucleusData.Sql("INSERT INTO WF_TEAM_MAIL_MAP_FIELDS (WF_MAIL_MAPPING_ID, FIELD_ID, SL_NO) VALUES ($1, $2, $3)", iMappingId,
                                cNucleusData.ToInt(oDrProp["FIELD_ID"]), cNucleusData.ToInt(oDrProp["SL_NO"])));
                    }
                }
                if (oData.Execute(oSql, ref rsErr) != 1)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                roDsInput.AcceptChanges();
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "AddMailMappingDetails", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// Mail mappings of a team (Tables[0]) and their fields (MAIL_MAP_FIELDS). The object type
        /// (&lt; 0 for all), source and destination stage and response (-999 or -1 for all)
        /// narrow the list.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetMailMappingDetails(ref DataSet roDsMappings, int iTeamId, int iObjectType, int iOption, ref string rsErr,
            int iSourceStageId, int iDestinationStageId, int iResponse)
        {
            try
            {
                string sWhere = " WHERE M.WF_TEAM_ID = $1";
                if (iObjectType >= 0) sWhere += " AND M.OBJECT_TYPE = $2";
                if (iSourceStageId != -999 && iSourceStageId != -1) sWhere += " AND M.SOURCE_STAGE_ID = $3";
                if (iDestinationStageId != -999 && iDestinationStageId != -1) sWhere += " AND M.DESTINATION_STAGE_ID = $4";
                if (iResponse != -999 && iResponse != -1) sWhere += " AND M.RESPONSE = $5";
                DataTable oDtMap = oData.Table("SELECT M.WF_MAIL_MAPPING_ID, M.WF_TEAM_ID, M.OBJECT_TYPE, M.SOURCE_STAGE_ID, M.DESTINATION_STAGE_ID, M.RESPONSE, M.WF_MAIL_TYPE, " +
                    "M.CONTENT_TYPE, M.SUBJECT, M.MESSAGE, M.SUBJECT_BULK, M.MESSAGE_BULK FROM WF_TEAM_MAIL_MAPPING_DTLS M" + sWhere + " ORDER BY M.WF_MAIL_MAPPING_ID", ref rsErr,
                    iTeamId, iObjectType, iSourceStageId, iDestinationStageId, iResponse);
                if (oDtMap == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                DataTable oDtFields = oData.Table("SELECT F.WF_MAIL_MAPPING_ID, F.FIELD_ID, F.SL_NO, MM.FIELD_NAME_DISPLAY AS FIELD_DESCR FROM WF_TEAM_MAIL_MAP_FIELDS F " +
                    "INNER JOIN WF_TEAM_MAIL_MAPPING_DTLS M ON M.WF_MAIL_MAPPING_ID = F.WF_MAIL_MAPPING_ID LEFT JOIN MAPPING_MASTER MM ON MM.FIELD_ID = F.FIELD_ID" + sWhere +
                    " ORDER BY F.WF_MAIL_MAPPING_ID, F.SL_NO", ref rsErr, iTeamId, iObjectType, iSourceStageId, iDestinationStageId, iResponse);
                if (oDtFields == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                oDtMap.TableName = "MAIL_MAPPING";
                oDtFields.TableName = "MAIL_MAP_FIELDS";
                roDsMappings = new DataSet();
                roDsMappings.Tables.Add(oDtMap);
                roDsMappings.Tables.Add(oDtFields);
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetMailMappingDetails", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region User cache

        /// <summary>
        /// Input of CreateCache: one INPUT_MAIN row per setting (PROCESS_ID 0 insert, 1 update).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaCreateCache(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add("INPUT_MAIN");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("CACHE_TYPE", typeof(int));
            oDt.Columns.Add("CACHE_ITEM_TYPE", typeof(int));
            oDt.Columns.Add("CACHE_ITEM_ID", typeof(string));
            oDt.Columns.Add("CACHE_VALUE", typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Stores the logged-in user's settings of INPUT_MAIN in NUCLEUS_CACHE, replacing the value
        /// kept for the same cache type, item type and item id. Rollback when it cannot be saved.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus CreateCache(ref DataSet roDsInput, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                foreach (DataRow oDr in roDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    object[] aoValues = { oData.Text(oTools.LoginName), cNucleusData.ToInt(oDr["CACHE_TYPE"]), cNucleusData.ToInt(oDr["CACHE_ITEM_TYPE"]),
                        oData.Text(oDr["CACHE_ITEM_ID"]), oData.Text(oDr["CACHE_VALUE"]), oData.Now() };
                    oSql.Add(cNucleusData.Sql("DELETE FROM NUCLEUS_CACHE WHERE LOGIN_NAME = $1 AND CACHE_TYPE = $2" +
                        " AND CACHE_ITEM_TYPE = $3 AND ISNULL(CACHE_ITEM_ID, '') = $4", aoValues.Take(4).ToArray()));
                    oSql.Add(cNucleusData.Sql("INSERT INTO NUCLEUS_CACHE (LOGIN_NAME, CACHE_TYPE, CACHE_ITEM_TYPE, CACHE_ITEM_ID, CACHE_VALUE, LAST_EDITED_ON) VALUES (" +
                        "$1, $2, $3, $4, $5, $6)", aoValues));
                }
                return oData.Execute(oSql, ref rsErr) == 1 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.Rollback;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "CreateCache", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Rollback;
            }
        }

        /// <summary>
        /// The logged-in user's cached settings of a cache type and item type (and item id when
        /// given), with CACHE_VALUE; Success also when none is kept.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetCacheDetails(ref DataSet roDsCache, int iCacheType, int iCacheItemType, string sCacheItemId, ref string rsErr)
        {
            try
            {
                string sSql = "SELECT CACHE_TYPE, CACHE_ITEM_TYPE, CACHE_ITEM_ID, CACHE_VALUE FROM NUCLEUS_CACHE WHERE LOGIN_NAME = $1" +
                    " AND CACHE_TYPE = $2 AND CACHE_ITEM_TYPE = $3";
                if (!string.IsNullOrEmpty(sCacheItemId))
                    sSql += " AND CACHE_ITEM_ID = $4";
                DataTable oDt = oData.Table(sSql, ref rsErr, oData.Text(oTools.LoginName), iCacheType, iCacheItemType, oData.Text(sCacheItemId));
                if (oDt == null)
                    return NucleusEnumerators.ReturnCode_Nucleus.Failure;
                roDsCache = new DataSet();
                roDsCache.Tables.Add(oDt);
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetCacheDetails", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region Due dates

        /// <summary>
        /// Input of GetDueDate: one INPUT_MAIN row per date asked for (START_DATE and DURATION in
        /// days).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaDueDate(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add("INPUT_MAIN");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("START_DATE", typeof(object));
            oDt.Columns.Add("DURATION", typeof(decimal));
            oDt.Columns.Add("ORDER_ID", typeof(string));
            oDt.Columns.Add("LOGIN_NAME", typeof(string));
            oDt.Columns.Add("DUE_DATE", typeof(DateTime));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Writes DUE_DATE of each row: START_DATE plus DURATION days; with bWorkingDays Saturdays
        /// and Sundays are not counted.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetDueDate(ref DataSet roDsInput, ref string rsErr, bool bWorkingDays)
        {
            try
            {
                foreach (DataRow oDr in roDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    DateTime dtStart;
                    if (!cNucleusData.TryDate(oDr["START_DATE"], out dtStart))
                        dtStart = DateTime.Now;
                    decimal dDays = oDr["DURATION"] == DBNull.Value ? 0 : Convert.ToDecimal(oDr["DURATION"], CultureInfo.InvariantCulture);
                    DateTime dtDue = dtStart;
                    if (!bWorkingDays)
                    {
                        dtDue = dtStart.AddDays((double)dDays);
                    }
                    else
                    {
                        int iWhole = (int)Math.Floor(dDays);
                        while (iWhole > 0)
                        {
                            dtDue = dtDue.AddDays(1);
                            if (dtDue.DayOfWeek != DayOfWeek.Saturday && dtDue.DayOfWeek != DayOfWeek.Sunday)
                                iWhole--;
                        }
                        dtDue = dtDue.AddDays((double)(dDays - Math.Floor(dDays)));
                    }
                    oDr["DUE_DATE"] = dtDue;
                }
                roDsInput.AcceptChanges();
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "GetDueDate", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion

        #region Result lists

        /// <summary>
        /// Empty list of processed items (PROCESS_DETAILS) for ShowHelpWindow.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus CreateHelpDataSet(ref DataSet roDsHelp, ref string rsErr)
        {
            roDsHelp = new DataSet("HELP");
            DataTable oDt = roDsHelp.Tables.Add("PROCESS_DETAILS");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("OBJECT_NAME", typeof(string));
            oDt.Columns.Add("OBJECT_DESC", typeof(string));
            oDt.Columns.Add("_PROCESS_STATUS_DESC_", typeof(string));
            oDt.Columns.Add("_NUCLEUS_ERROR_MESSAGE_", typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Shows the items of oDsHelp with the result of each process of INPUT_MAIN
        /// (_PROCESS_STATUS_, _NUCLEUS_ERROR_MESSAGE_). rbContinue is true when the user goes on
        /// (or nothing is shown), false when the user cancels.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ShowHelpWindow(ref DataSet roDsProcessed, DataSet oDsHelp, string sTitle, bool bDoNotShow, ref bool rbContinue,
            bool bOnlyFailed, bool bWithWarnings)
        {
            try
            {
                rbContinue = true;
                if (bDoNotShow)
                    return NucleusEnumerators.ReturnCode_Nucleus.Success;
                DataTable oDtList = new DataTable("RESULTS");
                oDtList.Columns.Add("Item", typeof(string));
                oDtList.Columns.Add("Status", typeof(string));
                oDtList.Columns.Add("Message", typeof(string));
                DataTable oDtMain = (roDsProcessed != null && roDsProcessed.Tables.Contains("INPUT_MAIN")) ? roDsProcessed.Tables["INPUT_MAIN"] : null;
                DataTable oDtHelp = (oDsHelp != null && oDsHelp.Tables.Count > 0) ? oDsHelp.Tables[0] : null;
                IEnumerable<int> oIds = Enumerable.Empty<int>();
                if (oDtMain != null) oIds = oIds.Concat(oDtMain.Rows.Cast<DataRow>().Select(r => cNucleusData.ToInt(r["PROCESS_ID"])));
                if (oDtHelp != null && oDtHelp.Columns.Contains("PROCESS_ID")) oIds = oIds.Concat(oDtHelp.Rows.Cast<DataRow>().Select(r => cNucleusData.ToInt(r["PROCESS_ID"])));
                foreach (int iId in oIds.Distinct().OrderBy(i => i))
                {
                    DataRow oDrMain = oDtMain == null ? null : oDtMain.Rows.Cast<DataRow>().FirstOrDefault(r => cNucleusData.ToInt(r["PROCESS_ID"]) == iId);
                    DataRow oDrHelp = (oDtHelp == null || !oDtHelp.Columns.Contains("PROCESS_ID")) ? null : oDtHelp.Rows.Cast<DataRow>().FirstOrDefault(r => cNucleusData.ToInt(r["PROCESS_ID"]) == iId);
                    int iStatus = (oDrMain != null && oDtMain.Columns.Contains("_PROCESS_STATUS_")) ? cNucleusData.ToInt(oDrMain["_PROCESS_STATUS_"], 1) : 1;
                    string sMessage = (oDrMain != null && oDtMain.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_")) ? cNucleusData.ToStr(oDrMain["_NUCLEUS_ERROR_MESSAGE_"]) : string.Empty;
                    if (sMessage.Length == 0 && oDrHelp != null && oDtHelp.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                        sMessage = cNucleusData.ToStr(oDrHelp["_NUCLEUS_ERROR_MESSAGE_"]);
                    bool bFailed = iStatus == -1 || (bWithWarnings && iStatus == (int)NucleusEnumerators.PROCESS_STATUS.SuccessWithWarnings);
                    if (bOnlyFailed && !bFailed && sMessage.Length == 0)
                        continue;
                    string sItem = (oDrHelp != null && oDtHelp.Columns.Contains("OBJECT_NAME")) ? cNucleusData.ToStr(oDrHelp["OBJECT_NAME"]) : string.Empty;
                    oDtList.Rows.Add(sItem.Length > 0 ? sItem : iId.ToString(CultureInfo.InvariantCulture), iStatus == -1 ? "Failed" : "Success", sMessage);
                }
                if (oDtList.Rows.Count == 0)
                    return NucleusEnumerators.ReturnCode_Nucleus.Success;

                using (Form oForm = new Form())
                {
                    oForm.Text = string.IsNullOrEmpty(sTitle) ? oTools.ApplicationName : sTitle;
                    oForm.StartPosition = FormStartPosition.CenterParent;
                    oForm.Size = new Size(640, 360);
                    DataGridView oGrid = new DataGridView();
                    oGrid.Dock = DockStyle.Fill;
                    oGrid.ReadOnly = true;
                    oGrid.AllowUserToAddRows = false;
                    oGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    oGrid.DataSource = oDtList;
                    FlowLayoutPanel oButtons = new FlowLayoutPanel();
                    oButtons.Dock = DockStyle.Bottom;
                    oButtons.FlowDirection = FlowDirection.RightToLeft;
                    oButtons.Height = 36;
                    Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                    Button btnOk = new Button { Text = "Continue", DialogResult = DialogResult.OK };
                    oButtons.Controls.Add(btnCancel);
                    oButtons.Controls.Add(btnOk);
                    oForm.Controls.Add(oGrid);
                    oForm.Controls.Add(oButtons);
                    oForm.AcceptButton = btnOk;
                    oForm.CancelButton = btnCancel;
                    rbContinue = oForm.ShowDialog() == DialogResult.OK;
                }
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                oTools.ErrorLog(ex.ToString(), ex.Message, "ShowHelpWindow", "cUtilities", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion
    }
}
