/*
 * Turns the changed rows of a DataTable into SQL statement text without running it. MakeSql walks
 * the rows, RowAction picks insert, update, delete or skip for each, and the column loops build
 * the statement while IsSkipped and KeyIndex decide which columns appear where. Values are inlined
 * by the two Literal overloads, with text in N'...' quotes and single quotes doubled. The caller's
 * array and position are shared across calls: riRow advances by one per statement, so calls for
 * several tables append in order into one batch.
 */
using System;
using System.Data;
using System.Globalization;

namespace Shared
{
    /// <summary>
    /// Builds row-level DML from a DataTable.
    /// </summary>
    public static class SqlTools
    {
        #region MakeSql

        /// <summary>
        /// Appends one INSERT, UPDATE or DELETE per changed row of dtData to rsaSql from index riRow on
        /// (riRow moves past the last statement written; the array grows when it is too short).
        /// The action comes from the ROW_STATUS column ('A'/'N' insert, 'U'/'M' update, 'D' delete,
        /// anything else unchanged) or, without that column, from the row state. The key columns
        /// saKeys (of .NET types saKeyTypes) form the WHERE clause; a non-empty saKeyValues[i]
        /// replaces the row's value of key i. Columns in saExclude and ROW_STATUS are not written.
        /// 1 on success, -1 with the error in rsErr.
        /// </summary>
        public static int MakeSql(DataTable dtData, string sTable, ref string[] rsaSql, ref int riRow, string[] saKeys,
            string[] saKeyTypes, string[] saKeyValues, string[] saExclude, ref string rsErr)
        {
            try
            {
                // A null table writes nothing and still reports success, leaving riRow unchanged.
                if (dtData == null) return 1;
                // A null array is replaced by an empty one so the resize below has something to
                // grow.
                if (rsaSql == null) rsaSql = new string[0];
                bool bHasStatus = dtData.Columns.Contains("ROW_STATUS");

                foreach (DataRow oRow in dtData.Rows)
                {
                    string sAction = RowAction(oRow, bHasStatus);
                    if (sAction == null) continue;
                    // A deleted row throws when its current version is read, so its values, keys
                    // included, come from the Original version.
                    DataRowVersion eVer = oRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;

                    string sSql;
                    if (sAction == "I")
                    {
                        string sCols = string.Empty, sVals = string.Empty;
                        foreach (DataColumn oCol in dtData.Columns)
                        {
                            if (IsSkipped(oCol.ColumnName, saExclude)) continue;
                            int iKey = KeyIndex(oCol.ColumnName, saKeys);
                            // On insert, a key column with a non-empty override takes that value,
                            // typed by saKeyTypes; e.g. saKeys {"ID"}, saKeyTypes
                            // {"System.Int32"}, saKeyValues {"42"} writes 42 instead of the row's
                            // ID.
                            string sVal = iKey >= 0 && HasOverride(saKeyValues, iKey)
                                ? Literal(saKeyValues[iKey], saKeyTypes, iKey)
                                : Literal(oRow[oCol, eVer]);
                            sCols += (sCols.Length > 0 ? ", " : "") + oCol.ColumnName;
                            sVals += (sVals.Length > 0 ? ", " : "") + sVal;
                        }
                        sSql = "INSERT INTO " + sTable + " (" + sCols + ") VALUES (" + sVals + ")";
                    }
                    else
                    {
                        // The same WHERE text serves delete and update; with null saKeys it is
                        // empty and the statement has no WHERE clause.
                        string sWhere = Where(oRow, eVer, saKeys, saKeyTypes, saKeyValues, saExclude);
                        if (sAction == "D")
                            sSql = "DELETE FROM " + sTable + sWhere;
                        else
                        {
                            string sSet = string.Empty;
                            foreach (DataColumn oCol in dtData.Columns)
                            {
                                // Key columns are left out of SET, so an update never changes the
                                // key it is matched by.
                                if (IsSkipped(oCol.ColumnName, saExclude) || KeyIndex(oCol.ColumnName, saKeys) >= 0) continue;
                                sSet += (sSet.Length > 0 ? ", " : "") + oCol.ColumnName + " = " + Literal(oRow[oCol, eVer]);
                            }
                            // An update with nothing left to set after exclusions writes no
                            // statement and does not advance riRow.
                            if (sSet.Length == 0) continue;
                            sSql = "UPDATE " + sTable + " SET " + sSet + sWhere;
                        }
                    }

                    // The array grows only to riRow + 1; e.g. length 3 and riRow 5 give length 6,
                    // with slots 3 and 4 left null.
                    if (riRow >= rsaSql.Length) Array.Resize(ref rsaSql, riRow + 1);
                    rsaSql[riRow] = sSql;
                    riRow++;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Statements written before the failure stay in rsaSql and riRow keeps its
                // advanced value.
                rsErr = ex.Message;
                return -1;
            }
        }

        #endregion

        #region Helpers

        /// <summary>"I", "U", "D" or null for a row that is not written.</summary>
        private static string RowAction(DataRow oRow, bool bHasStatus)
        {
            // Deleted state is checked before ROW_STATUS, since reading that column on a deleted
            // row would throw.
            if (oRow.RowState == DataRowState.Deleted) return "D";
            if (oRow.RowState == DataRowState.Detached) return null;
            if (bHasStatus)
            {
                // The status is trimmed and upper-cased, so " u " counts as an update; a DBNull
                // status becomes "" and falls to the default, skipping the row.
                string sStatus = Convert.ToString(oRow["ROW_STATUS"]).Trim().ToUpperInvariant();
                switch (sStatus)
                {
                    case "A":
                    case "N":
                    case "I":
                        return "I";
                    case "U":
                    case "M":
                        return "U";
                    case "D":
                        return "D";
                    default:
                        // With the column present, an unknown status skips the row even when its
                        // RowState is Added or Modified.
                        return null;
                }
            }
            if (oRow.RowState == DataRowState.Added) return "I";
            if (oRow.RowState == DataRowState.Modified) return "U";
            return null;
        }

        private static bool IsSkipped(string sColumn, string[] saExclude)
        {
            // ROW_STATUS is excluded whether or not saExclude lists it, matched case-insensitively
            // like the list.
            if (string.Equals(sColumn, "ROW_STATUS", StringComparison.OrdinalIgnoreCase)) return true;
            if (saExclude == null) return false;
            foreach (string s in saExclude)
                if (string.Equals(s, sColumn, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        private static int KeyIndex(string sColumn, string[] saKeys)
        {
            if (saKeys == null) return -1;
            for (int i = 0; i < saKeys.Length; i++)
                if (string.Equals(saKeys[i], sColumn, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        private static bool HasOverride(string[] saKeyValues, int i)
        {
            // An override counts only when saKeyValues reaches index i and holds non-empty text;
            // otherwise the row's own value is used.
            return saKeyValues != null && i < saKeyValues.Length && !string.IsNullOrEmpty(saKeyValues[i]);
        }

        private static string Where(DataRow oRow, DataRowVersion eVer, string[] saKeys, string[] saKeyTypes, string[] saKeyValues, string[] saExclude)
        {
            string sWhere = string.Empty;
            if (saKeys == null) return sWhere;
            for (int i = 0; i < saKeys.Length; i++)
            {
                // A key is left out of the WHERE clause when blank, excluded, or missing from the
                // table with no override to supply it.
                if (string.IsNullOrEmpty(saKeys[i]) || IsSkipped(saKeys[i], saExclude) || !oRow.Table.Columns.Contains(saKeys[i]) && !HasOverride(saKeyValues, i))
                    continue;
                string sVal;
                if (HasOverride(saKeyValues, i)) sVal = Literal(saKeyValues[i], saKeyTypes, i);
                else
                {
                    // Updates find the row by the key it was read with.
                    DataRowVersion eKeyVer = oRow.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : eVer;
                    sVal = Literal(oRow[saKeys[i], eKeyVer]);
                }
                // NULL is compared with IS NULL because = NULL matches no row; e.g. keys ID and
                // CODE give " WHERE ID = 7 AND CODE IS NULL".
                sWhere += (sWhere.Length > 0 ? " AND " : " WHERE ") + saKeys[i] + (sVal == "NULL" ? " IS NULL" : " = " + sVal);
            }
            return sWhere;
        }

        /// <summary>A key value given as text, quoted when its type is not numeric.</summary>
        private static string Literal(string sValue, string[] saKeyTypes, int i)
        {
            // Without a type for index i the override is treated as a string and quoted.
            string sType = saKeyTypes != null && i < saKeyTypes.Length ? saKeyTypes[i] : "System.String";
            // The numeric test is by type name: System.Int16, Int32 and Int64 match by prefix,
            // Decimal and Double by name, while System.Single does not.
            if (sType != null && (sType.StartsWith("System.Int") || sType == "System.Decimal" || sType == "System.Double"))
            {
                decimal d;
                // Text is parsed with the invariant culture and written back as a decimal, so
                // "042" becomes 42; text that does not parse falls through to a quoted string.
                if (decimal.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    return d.ToString(CultureInfo.InvariantCulture);
            }
            return "N'" + sValue.Replace("'", "''") + "'";
        }

        /// <summary>A column value as a SQL literal.</summary>
        private static string Literal(object oValue)
        {
            if (oValue == null || oValue == DBNull.Value) return "NULL";
            if (oValue is string) return "N'" + ((string)oValue).Replace("'", "''") + "'";
            if (oValue is bool) return (bool)oValue ? "1" : "0";
            // Dates are quoted with millisecond precision and no N prefix, independent of the
            // current culture.
            if (oValue is DateTime) return "'" + ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            // Numbers use the invariant culture, so a double 1.5 is written as 1.5 under any
            // current culture.
            if (oValue is IFormattable) return ((IFormattable)oValue).ToString(null, CultureInfo.InvariantCulture);
            // Any other type falls back to its ToString text, quoted like a string.
            return "N'" + oValue.ToString().Replace("'", "''") + "'";
        }

        #endregion
    }
}
