/*
 * Starts a database server for the test process by running db/start.sh from the directory beside
 * this source file, with a temporary data directory named after the process id and a port taken
 * from WF_TEST_DB_PORT, or 55433 when that variable is unset. The constructor builds the
 * connection string that tests pass to Tools sessions. Login and Exec turn the status codes of
 * Tools into test failures that carry the error text. Dispose runs db/stop.sh on the same data
 * directory and then deletes that directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Shared;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// Starts a private copy of the workflow database (db/start.sh) for the tests and stops it at
    /// the end; tests make the data they need.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        public readonly string sConnectionString;
        private readonly string sDataDir;
        private readonly string sDbDir;

        public DatabaseFixture()
        {
            string sPort = Environment.GetEnvironmentVariable("WF_TEST_DB_PORT") ?? "55433";
            // CallerFilePath gives this file's path at compile time, so the db directory is found
            // in the source tree, not in the build output.
            sDbDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "db"));
            // The process id keeps data directories apart when several test processes run at once.
            sDataDir = Path.Combine(Path.GetTempPath(), "wf-tests-" + Process.GetCurrentProcess().Id);
            // A failing script throws here, so the fixture is never created and every test in the
            // collection fails.
            Run("start.sh", sDataDir + " " + sPort);
            sConnectionString = "Host=127.0.0.1;Port=" + sPort + ";Database=workflow;Username=postgres;Pooling=false";
        }

        private static string SourceFile([CallerFilePath] string sFile = null)
        {
            return sFile;
        }

        /// <summary>A session logged in as sLoginName (the seed administrator by default).</summary>
        public Tools Login(string sLoginName = "ADMIN")
        {
            Tools oTools = new Tools();
            string sErr = string.Empty;
            // Login returns 1 on success. Any other value fails the test with sErr as its message.
            Assert.True(oTools.Login(sConnectionString, sLoginName, ref sErr) == 1, sErr);
            return oTools;
        }

        /// <summary>Runs T-SQL through the session, failing the test on an error.</summary>
        public static void Exec(Tools oTools, params string[] asSql)
        {
            // The result array only has to match the number of statements. Its contents are not
            // read.
            string[] asResult = new string[asSql.Length];
            string sErr = string.Empty;
            Assert.True(oTools.ExecuteSQL(string.Empty, asSql, ref asResult, ref sErr) == 1, sErr);
        }

        private void Run(string sScript, string sArgs)
        {
            ProcessStartInfo oInfo = new ProcessStartInfo("bash", Path.Combine(sDbDir, sScript) + " " + sArgs)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process oProc = Process.Start(oInfo))
            {
                // Both output streams are read in full before waiting, and their text goes into
                // the exception message when the script fails.
                string sOut = oProc.StandardOutput.ReadToEnd() + oProc.StandardError.ReadToEnd();
                oProc.WaitForExit();
                if (oProc.ExitCode != 0)
                    throw new InvalidOperationException(sScript + " failed: " + sOut);
            }
        }

        public void Dispose()
        {
            // The server is stopped before its data directory is removed.
            Run("stop.sh", sDataDir);
            // A deletion error is swallowed, so disposal never throws.
            try { Directory.Delete(sDataDir, true); } catch { }
        }
    }

    /// <summary>
    /// Every class marked [Collection("db")] shares one DatabaseFixture. xUnit creates it before
    /// the first of those tests and disposes it after the last, and runs the tests of the
    /// collection one at a time.
    /// </summary>
    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
