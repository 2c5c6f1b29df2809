using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;

namespace Workflow
{
    /// <summary>
    /// The host window: the part of the program's shell that this module needs. Its menu opens each
    /// screen the shell opened and each facade call it made.
    /// </summary>
    public class frmHost : Form
    {
        public const string ApplicationName = "Workflow";

        #region Declarations
        private MenuStrip mnuHost;
        private ToolStripMenuItem mnuScreens;
        private ToolStripMenuItem mnuCalls;
        private Label lblStatus;
        private readonly Dictionary<string, Action<int, string>> oJobs = new Dictionary<string, Action<int, string>>(StringComparer.OrdinalIgnoreCase);
        #endregion

        public frmHost()
        {
            this.Text = ApplicationName;
            this.Width = 640;
            this.Height = 420;
            this.mnuHost = new MenuStrip();
            this.mnuScreens = new ToolStripMenuItem("&Screens");
            this.mnuCalls = new ToolStripMenuItem("&Calls");
            this.mnuHost.Items.Add(this.mnuScreens);
            this.mnuHost.Items.Add(this.mnuCalls);
            this.lblStatus = new Label { Dock = DockStyle.Bottom, Height = 22 };
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.mnuHost);
            this.MainMenuStrip = this.mnuHost;
        }

        /// <summary>The names of the jobs the menu holds.</summary>
        public ICollection<string> JobNames
        {
            get { return oJobs.Keys; }
        }

        /// <summary>
        /// Reads the settings and logs in. 1 on success, -1 with the reason.
        /// </summary>
        public int Start(ref string rsErr)
        {
            try
            {
                string sLogin = ConfigurationManager.AppSettings["LoginName"] ?? string.Empty;
                this.lblStatus.Text = "User: " + sLogin;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>Opens a job by its name, with the object id and type it needs.</summary>
        public int RunJob(string sName, int iObjectId, string sObjectType)
        {
            Action<int, string> oJob;
            if (!oJobs.TryGetValue(sName, out oJob))
            {
                MessageBox.Show("Unknown job: " + sName, ApplicationName);
                return -1;
            }
            oJob(iObjectId, sObjectType);
            return 1;
        }

        private void AddJob(ToolStripMenuItem oMenu, string sName, Action<int, string> oJob)
        {
            oJobs[sName] = oJob;
            oMenu.DropDownItems.Add(sName, null, (s, e) => oJob(0, string.Empty));
        }
    }
}
