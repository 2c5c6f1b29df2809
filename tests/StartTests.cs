/*
 * Tests frmHost.Start against the shared database: a known login returns 1 and sets up oTools and
 * the menu, while an unknown login or unreachable database returns -1 with an error message.
 */
using Workflow;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// Tests in the "db" collection share one DatabaseFixture and xUnit does not run them in
    /// parallel.
    /// </summary>
    [Collection("db")]
    public class StartTests
    {
        private readonly DatabaseFixture oDb;

        public StartTests(DatabaseFixture oDb)
        {
            this.oDb = oDb;
        }

        [Fact]
        public void HostLogsInAndHoldsTheJobs()
        {
            using (frmHost oHost = new frmHost())
            {
                string sErr = string.Empty;
                Assert.Equal(1, oHost.Start(oDb.sConnectionString, "ADMIN", ref sErr));
                Assert.Equal("ADMIN", oHost.oTools.LoginName);
                Assert.NotNull(oHost.MainMenuStrip);
            }
        }

        [Fact]
        public void HostRefusesAnUnknownLoginAndAnUnreachableDatabase()
        {
            using (frmHost oHost = new frmHost())
            {
                string sErr = string.Empty;
                Assert.Equal(-1, oHost.Start(oDb.sConnectionString, "NOBODY", ref sErr));
                Assert.NotEqual(string.Empty, sErr);
                // Cleared so the next check sees only the error from the second call.
                sErr = string.Empty;
                // Port 1 with a three-second timeout makes the connection fail quickly.
                Assert.Equal(-1, oHost.Start("Host=127.0.0.1;Port=1;Database=workflow;Username=postgres;Timeout=3", "ADMIN", ref sErr));
                Assert.NotEqual(string.Empty, sErr);
                Assert.Null(oHost.oTools);
            }
        }
    }
}
