// Stand-in for SQL Server: a connection that runs the module's T-SQL on PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Opens a PostgreSQL connection and runs T-SQL batches on it: each statement is rewritten by
    /// <see cref="TSqlDialect"/>, IF [NOT] EXISTS is decided here, results come back as DataTables
    /// with upper-case column names, as SQL Server gives them.
    /// </summary>
    public sealed class TSqlConnection : IDisposable
    {
        NpgsqlConnection oConn;
        NpgsqlTransaction oTran;

        /// <summary>Opens the connection (an Npgsql connection string: Host=..;Port=..;Database=..;Username=..).</summary>
        public TSqlConnection(string sConnectionString)
        {
            oConn = new NpgsqlConnection(sConnectionString);
            oConn.Open();
        }

        /// <summary>Starts a transaction that the following calls run in.</summary>
        public void BeginTransaction() { oTran = oConn.BeginTransaction(); }

        public void Commit()
        {
            if (oTran != null) oTran.Commit();
            oTran = null;
        }

        public void Rollback()
        {
            if (oTran != null) oTran.Rollback();
            oTran = null;
        }

        public void Dispose()
        {
            try { if (oTran != null) oTran.Dispose(); } catch { }
            oTran = null;
            if (oConn != null) oConn.Dispose();
            oConn = null;
        }

        /// <summary>The database's message for an error (without the driver's code prefix).</summary>
        public static string ErrorText(Exception ex)
        {
            PostgresException oPgEx = ex as PostgresException;
            return oPgEx != null ? oPgEx.MessageText : ex.Message;
        }

        /// <summary>Runs a T-SQL batch and returns one DataTable per statement that gives a result set.</summary>
        public List<DataTable> Query(string sTsql)
        {
            List<DataTable> lTables = new List<DataTable>();
            Run(sTsql, lTables);
            return lTables;
        }

        /// <summary>Runs a T-SQL batch and returns the rows it affected (0 when a guarded statement did not run).</summary>
        public int Execute(string sTsql)
        {
            return Run(sTsql, null);
        }

        /// <summary>Runs a query and returns the first column of its first row, or null.</summary>
        public object Scalar(string sSql, params object[] aoParams)
        {
            using (NpgsqlCommand oCmd = Command(sSql, aoParams))
            {
                object o = oCmd.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        /// <summary>Runs plain PostgreSQL with positional parameters ($1, $2 ...) and returns the rows affected.</summary>
        public int NonQuery(string sSql, params object[] aoParams)
        {
            using (NpgsqlCommand oCmd = Command(sSql, aoParams))
                return oCmd.ExecuteNonQuery();
        }

        NpgsqlCommand Command(string sSql, object[] aoParams)
        {
            NpgsqlCommand oCmd = new NpgsqlCommand(sSql, oConn, oTran);
            if (aoParams != null)
                foreach (object o in aoParams) oCmd.Parameters.Add(new NpgsqlParameter { Value = o ?? DBNull.Value });
            return oCmd;
        }

        int Run(string sTsql, List<DataTable> lTables)
        {
            int iRows = 0;
            foreach (string sStmt in TSqlDialect.SplitStatements(sTsql))
            {
                string sCond, sThen, sElse;
                if (TSqlDialect.TryParseIf(sStmt, out sCond, out sThen, out sElse))
                {
                    object o = Scalar(TSqlDialect.Rewrite(sCond));
                    string sBranch = (o is bool && (bool)o) ? sThen : sElse;
                    if (!string.IsNullOrEmpty(sBranch)) iRows += Run(sBranch, lTables);
                    continue;
                }
                string sSql = TSqlDialect.Rewrite(sStmt);
                if (sSql.Length == 0) continue;
                using (NpgsqlCommand oCmd = new NpgsqlCommand(sSql, oConn, oTran))
                using (NpgsqlDataReader oRd = oCmd.ExecuteReader())
                {
                    do
                    {
                        if (oRd.FieldCount > 0)
                        {
                            DataTable dt = Fill(oRd);
                            if (lTables != null) lTables.Add(dt);
                        }
                    } while (oRd.NextResult());
                    if (oRd.RecordsAffected > 0) iRows += oRd.RecordsAffected;
                }
            }
            return iRows;
        }

        /// <summary>Reads a result set into a DataTable the way SqlDataAdapter names and types it.</summary>
        public static DataTable Fill(NpgsqlDataReader oRd)
        {
            DataTable dt = new DataTable();
            int n = oRd.FieldCount;
            bool[] abToInt = new bool[n];
            for (int i = 0; i < n; i++)
            {
                string sName = oRd.GetName(i);
                if (string.IsNullOrEmpty(sName) || sName == "?column?") sName = "Column" + (i + 1);
                else sName = sName.ToUpperInvariant();
                string sUnique = sName;
                for (int k = 1; dt.Columns.Contains(sUnique); k++) sUnique = sName + k;
                Type t = oRd.GetFieldType(i);
                // COUNT and the like are int on SQL Server.
                if (t == typeof(long)) { t = typeof(int); abToInt[i] = true; }
                if (t == typeof(Guid) || t.IsArray && t != typeof(byte[])) t = typeof(string);
                dt.Columns.Add(sUnique, t);
            }
            object[] ao = new object[n];
            dt.BeginLoadData();
            while (oRd.Read())
            {
                for (int i = 0; i < n; i++)
                {
                    object o = oRd.IsDBNull(i) ? DBNull.Value : oRd.GetValue(i);
                    if (o != DBNull.Value)
                    {
                        if (abToInt[i]) o = checked((int)(long)o);
                        else if (dt.Columns[i].DataType == typeof(string) && !(o is string)) o = o.ToString();
                    }
                    ao[i] = o;
                }
                dt.LoadDataRow(ao, true);
            }
            dt.EndLoadData();
            return dt;
        }
    }
}
