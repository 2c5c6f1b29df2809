using System.Windows.Forms;
using Workflow;
using Xunit;

namespace Workflow.Tests
{
    public class StartTests
    {
        [Fact]
        public void HostWindowStartsWithItsMenu()
        {
            using (frmHost oHost = new frmHost())
            {
                string sErr = string.Empty;
                Assert.Equal(1, oHost.Start(ref sErr));
                Assert.NotNull(oHost.MainMenuStrip);
            }
        }
    }
}
