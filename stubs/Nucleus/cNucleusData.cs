// Stands in for the application server's gateway (Nucleus_GateWay): database access shared by its classes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Shared;
using SqlServerStandIn;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Reads and writes the database through Tools for the gateway classes.
    /// </summary>
    internal sealed class cNucleusData
    {
        #region Members

        private Tools oTools;

        #endregion

        #region Constructor

        /// <summary>
        /// Uses the logged-in Tools of the caller.
        /// </summary>
        public cNucleusData(Tools roTools)
        {
            oTools = roTools;
        }

        #endregion

        #region Queries

        /// <summary>
        /// Runs one query and returns its first table, or null with the error in rsErr.
        /// </summary>
        public DataTable Table(string sSql, ref string rsErr)
        {
            DataSet oDs = new DataSet();
            string[] saSql = new string[] { "*," + sSql };
            if (oTools.GetData(oTools.Native, saSql, ref oDs, ref rsErr) != 1)
                return null;
            if (oDs == null || oDs.Tables.Count == 0)
                return new DataTable();
            DataTable oDt = oDs.Tables[0];
            oDs.Tables.Remove(oDt);
            return oDt;
        }

        /// <summary>
        /// Runs one query with its values as parameters ($1, $2 ...) and returns its rows, or null
        /// with the error in rsErr.
        /// </summary>
        public DataTable Table(string sSql, ref string rsErr, params object[] aoParams)
        {
            DataTable oDt = null;
            return oTools.QueryParams(TSqlDialect.Rewrite(sSql), ref oDt, ref rsErr, aoParams) == 1 ? oDt : null;
        }

        /// <summary>
        /// Runs the statements (Sql), each with its parameters, in one transaction. 1 on success,
        /// -1 with the error in rsErr.
        /// </summary>
        public int Execute(List<KeyValuePair<string, object[]>> oSql, ref string rsErr)
        {
            if (oSql == null || oSql.Count == 0)
                return 1;
            return oTools.ExecuteParams(oSql.Select(o => Sql(TSqlDialect.Rewrite(o.Key), o.Value)).ToList(), ref rsErr) < 0 ? -1 : 1;
        }

        /// <summary>
        /// One statement and its parameter values.
        /// </summary>
        public static KeyValuePair<string, object[]> Sql(string sSql, params object[] aoParams)
        {
            return new KeyValuePair<string, object[]>(sSql, aoParams);
        }

        /// <summary>
        /// Next value of a counter column of SYS_COUNTERS (NEXT_ROUT_ID ...).
        /// </summary>
        public int NextId(string sCounter, ref int riId, ref string rsErr)
        {
            return oTools.GetNextID(sCounter, "SYS_COUNTERS", ref riId, ref rsErr) == 1 ? 1 : -1;
        }

        /// <summary>
        /// Server date and time; the local time when the server is not reached.
        /// </summary>
        public DateTime Now()
        {
            string sDate = string.Empty;
            string sErr = string.Empty;
            DateTime dtNow;
            if (oTools.GetDate(ref sDate, ref sErr) != 1 || !DateTime.TryParseExact(sDate, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNow))
                dtNow = DateTime.Now;
            return dtNow;
        }

        #endregion

        #region Values

        /// <summary>
        /// A text value as it is; "" for null and DBNull.
        /// </summary>
        public string Text(object oValue)
        {
            return (oValue == null || oValue == DBNull.Value) ? string.Empty : oValue.ToString();
        }

        /// <summary>
        /// A text value, or DBNull when empty.
        /// </summary>
        public object TextOrNull(object oValue)
        {
            string sValue = Text(oValue);
            return sValue.Trim().Length == 0 ? (object)DBNull.Value : sValue;
        }

        /// <summary>
        /// A date value, or DBNull when it is empty or not a date.
        /// </summary>
        public static object DateOrNull(object oValue)
        {
            DateTime dtValue;
            return TryDate(oValue, out dtValue) ? (object)dtValue : DBNull.Value;
        }

        /// <summary>
        /// Reads a date given as DateTime or text (local, invariant or en-US forms).
        /// </summary>
        public static bool TryDate(object oValue, out DateTime rdtValue)
        {
            rdtValue = DateTime.MinValue;
            if (oValue == null || oValue == DBNull.Value)
                return false;
            if (oValue is DateTime)
            {
                rdtValue = (DateTime)oValue;
                return true;
            }
            string sValue = oValue.ToString().Trim();
            if (sValue.Length == 0 || sValue.ToUpperInvariant() == "NULL")
                return false;
            return DateTime.TryParse(sValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out rdtValue)
                || DateTime.TryParse(sValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out rdtValue)
                || DateTime.TryParse(sValue, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out rdtValue);
        }

        /// <summary>
        /// An integer value; 0 when empty or not a number.
        /// </summary>
        public static int ToInt(object oValue)
        {
            int iValue = 0;
            if (oValue != null && oValue != DBNull.Value)
                int.TryParse(oValue.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
            return iValue;
        }

        /// <summary>
        /// An integer value, or iDefault when empty or not a number.
        /// </summary>
        public static int ToInt(object oValue, int iDefault)
        {
            int iValue;
            if (oValue == null || oValue == DBNull.Value || !int.TryParse(oValue.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
                return iDefault;
            return iValue;
        }

        /// <summary>
        /// A text value, trimmed; "" for DBNull.
        /// </summary>
        public static string ToStr(object oValue)
        {
            return (oValue == null || oValue == DBNull.Value) ? string.Empty : oValue.ToString().Trim();
        }

        #endregion
    }
}
