using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using SqlServerStandIn;

namespace Shared
{
    public partial class Tools
    {
        #region Connection

        /// <summary>
        /// Connection string of the database, set at login.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Opens a connection on ConnectionString.
        /// </summary>
        private TSqlConnection OpenConnection()
        {
            if (string.IsNullOrEmpty(ConnectionString))
                throw new InvalidOperationException("No database connection string is set.");
            return new TSqlConnection(ConnectionString);
        }

        /// <summary>
        /// The message of a database error without the driver's prefix.
        /// </summary>
        private static string DbMessage(Exception ex)
        {
            return TSqlConnection.ErrorText(ex);
        }

        /// <summary>
        /// Removes the leading "*," header of a query string.
        /// </summary>
        private static string StripHeader(string sSql)
        {
            string s = sSql.TrimStart();
            if (s.StartsWith("*"))
            {
                string sRest = s.Substring(1).TrimStart();
                if (sRest.StartsWith(",")) return sRest.Substring(1);
            }
            return sSql;
        }

        #endregion

        #region GetData

        /// <summary>
        /// Runs the queries and returns their results in a new DataSet, one table per statement
        /// (Table, Table1, ...). Null entries are skipped. 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int GetData(string sNative, string[] saSql, ref DataSet roDs, ref string rsErr)
        {
            DataSet oDs = new DataSet();
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                {
                    if (saSql != null)
                    {
                        foreach (string sSql in saSql)
                        {
                            if (string.IsNullOrEmpty(sSql) || sSql.Trim().Length == 0) continue;
                            foreach (DataTable dt in oConn.Query(StripHeader(sSql)))
                            {
                                dt.TableName = oDs.Tables.Count == 0 ? "Table" : "Table" + oDs.Tables.Count;
                                oDs.Tables.Add(dt);
                            }
                        }
                    }
                }
                roDs = oDs;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        /// <summary>
        /// The first column of the first row of the query as text ("" when there is no row).
        /// 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int GetFieldValue(string sSql, ref string rsValue, ref string rsErr)
        {
            DataSet oDs = null;
            if (GetData(null, new string[] { sSql }, ref oDs, ref rsErr) != 1) return -1;
            rsValue = string.Empty;
            if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Columns.Count > 0)
                rsValue = oDs.Tables[0].Rows[0][0] == DBNull.Value ? string.Empty : Convert.ToString(oDs.Tables[0].Rows[0][0], CultureInfo.InvariantCulture);
            return 1;
        }

        #endregion

        #region ExecuteSQL

        /// <summary>
        /// Runs the statements in one transaction. rsaResult[i] receives the rows statement i affected.
        /// Null entries are skipped. 1 on success; -1 (all rolled back) with the error in rsErr.
        /// </summary>
        public int ExecuteSQL(string sNative, string[] saSql, ref string[] rsaResult, ref string rsErr)
        {
            if (saSql == null) return 1;
            if (rsaResult == null || rsaResult.Length < saSql.Length)
            {
                string[] saNew = new string[saSql.Length];
                if (rsaResult != null) Array.Copy(rsaResult, saNew, rsaResult.Length);
                rsaResult = saNew;
            }
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                {
                    oConn.BeginTransaction();
                    for (int i = 0; i < saSql.Length; i++)
                    {
                        if (string.IsNullOrEmpty(saSql[i]) || saSql[i].Trim().Length == 0)
                        {
                            rsaResult[i] = string.Empty;
                            continue;
                        }
                        rsaResult[i] = oConn.Execute(StripHeader(saSql[i])).ToString(CultureInfo.InvariantCulture);
                    }
                    oConn.Commit();
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        #endregion

        #region Ids and dates

        /// <summary>
        /// Takes the next value of a counter column (e.g. NEXT_WF_CONFIG_MAP_ID of SYS_COUNTERS).
        /// 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int GetNextID(string sField, string sTable, ref int riId, ref string rsErr)
        {
            try
            {
                Regex oId = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");
                if (sField == null || sTable == null || !oId.IsMatch(sField) || !oId.IsMatch(sTable))
                    throw new ArgumentException("Invalid counter name: " + sTable + "." + sField);
                using (TSqlConnection oConn = OpenConnection())
                {
                    oConn.BeginTransaction();
                    object oVal = oConn.Scalar("UPDATE " + sTable + " SET " + sField + " = COALESCE(" + sField + ", 0) + 1 RETURNING " + sField);
                    if (oVal == null)
                    {
                        oConn.NonQuery("INSERT INTO " + sTable + " (" + sField + ") VALUES ($1)", 1);
                        oVal = 1;
                    }
                    oConn.Commit();
                    riId = Convert.ToInt32(oVal, CultureInfo.InvariantCulture);
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        /// <summary>
        /// The database server's date and time as "yyyy/MM/dd HH:mm:ss".
        /// 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int GetDate(ref string rsDate, ref string rsErr)
        {
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                {
                    DateTime dt = Convert.ToDateTime(oConn.Scalar("SELECT LOCALTIMESTAMP(0)"), CultureInfo.InvariantCulture);
                    rsDate = dt.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        #endregion

        #region CompileSQL

        /// <summary>
        /// Makes a value safe inside a quoted SQL literal: single quotes are doubled, null becomes "".
        /// A list that is already quoted for an IN clause ('a','b') is returned as it is.
        /// </summary>
        public string CompileSQL(string sValue)
        {
            if (sValue == null) return string.Empty;
            if (Regex.IsMatch(sValue, @"^\s*'[^']*'(\s*,\s*'[^']*')*\s*$")) return sValue;
            return sValue.Replace("'", "''");
        }

        #endregion
    }
}
