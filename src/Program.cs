using System;
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>
    /// The start of Workflow.exe: does the host's part (settings, login, host window) and no more.
    /// Usage: Workflow.exe [NAME [id] [type]] opens one job of the host window directly.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string sErr = string.Empty;
            frmHost oHost = new frmHost();
            if (oHost.Start(ref sErr) != 1)
            {
                MessageBox.Show(sErr, frmHost.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return 1;
            }
            if (args.Length > 0)
            {
                int iObjectId = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
                string sObjectType = args.Length > 2 ? args[2] : string.Empty;
                oHost.Shown += (s, e) => oHost.RunJob(args[0], iObjectId, sObjectType);
            }
            Application.Run(oHost);
            return 0;
        }
    }
}
