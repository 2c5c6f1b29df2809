using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// The host window: the part of the program's shell that this module needs. It logs in,
    /// creates the shared Tools, and its menu opens each screen the shell opened and each facade
    /// call it made. The jobs are registered by the partial pieces of this class.
    /// </summary>
    public partial class frmHost : Form
    {
        public const string ApplicationName = "Workflow";

        #region Declarations
        private MenuStrip mnuHost;
        private ToolStripMenuItem mnuScreens;
        private ToolStripMenuItem mnuCalls;
        private Label lblStatus;
        private readonly Dictionary<string, Func<int, string, int>> oJobs = new Dictionary<string, Func<int, string, int>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The logged-in session handed to every screen and facade.</summary>
        public Tools oTools;
        #endregion

        #region Dialogs

        /// <summary>
        /// The module's dialogs end themselves with Hide(). Mono re-enables the windows a ShowDialog
        /// disabled only when the dialog closes with a DialogResult, so a hidden one would leave the
        /// window that opened it disabled: each open form, once the program waits for the user, gives
        /// a dialog that ends hidden without a result Cancel, the result ShowDialog returns then anyway.
        /// A window centred on a smaller one is moved onto the screen, as Windows keeps it there.
        /// </summary>
        static frmHost()
        {
            Application.Idle += (s, e) =>
            {
                foreach (Form oForm in Application.OpenForms)
                {
                    oForm.FormClosing -= DialogClosing;
                    oForm.FormClosing += DialogClosing;
                    if (oForm.Visible && (oForm.Left < 0 || oForm.Top < 0))
                        oForm.Location = new System.Drawing.Point(Math.Max(oForm.Left, 0), Math.Max(oForm.Top, 0));
                }
            };
        }

        /// <summary>Gives a hidden modal form that no handler keeps open Cancel as its result.</summary>
        private static void DialogClosing(object sender, FormClosingEventArgs e)
        {
            Form oForm = (Form)sender;
            if (!e.Cancel && oForm.Modal && !oForm.Visible && oForm.DialogResult == DialogResult.None)
                oForm.DialogResult = DialogResult.Cancel;
        }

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

        #region Start

        /// <summary>
        /// The database connection of the settings (Workflow.exe.config).
        /// </summary>
        public static string SettingsConnectionString()
        {
            return "Host=" + Setting("DbHost", "127.0.0.1") + ";Port=" + Setting("DbPort", "55432") + ";Database=" + Setting("DbName", "workflow")
                + ";Username=" + Setting("DbUser", "postgres") + ";Pooling=false";
        }

        /// <summary>A value of the program's settings, or sDefault.</summary>
        public static string Setting(string sKey, string sDefault)
        {
            string sValue = null;
            try
            {
                Configuration oConfig = ConfigurationManager.OpenExeConfiguration(typeof(frmHost).Assembly.Location);
                KeyValueConfigurationElement oElement = oConfig.AppSettings.Settings[sKey];
                if (oElement != null) sValue = oElement.Value;
            }
            catch { }
            return string.IsNullOrEmpty(sValue) ? sDefault : sValue;
        }

        /// <summary>
        /// Logs in with the settings' database and login name. 1 on success, -1 with the reason.
        /// </summary>
        public int Start(ref string rsErr)
        {
            return Start(SettingsConnectionString(), Setting("LoginName", string.Empty), ref rsErr);
        }

        /// <summary>
        /// Logs sLoginName in on the database, creates the session the screens share and fills
        /// the menu. 1 on success, -1 with the reason (unknown login, unreachable database).
        /// </summary>
        public int Start(string sConnectionString, string sLoginName, ref string rsErr)
        {
            Tools oSession = new Tools();
            if (oSession.Login(sConnectionString, sLoginName, ref rsErr) != 1)
                return -1;
            oTools = oSession;
            // The program's folder of kept templates (FrmNotifications' Remember), which the installation held.
            System.IO.Directory.CreateDirectory(Application.LocalUserAppDataPath + "\\Cache");
            // The file icon tables the screens read (flush, preview, attachments), which the shell filled at login.
            oTools.LoadFilesIcons(null);
            this.lblStatus.Text = "User: " + oTools.UserName + " (" + oTools.LoginName + ")";
            RegisterJobs();
            return 1;
        }

        #endregion

        #region Jobs

        /// <summary>Opens a job by its name, with the object id and type it needs.</summary>
        public int RunJob(string sName, int iObjectId, string sObjectType)
        {
            Func<int, string, int> oJob;
            if (!oJobs.TryGetValue(sName, out oJob))
            {
                MessageBox.Show("Unknown job: " + sName, ApplicationName);
                return -1;
            }
            try
            {
                return oJob(iObjectId, sObjectType);
            }
            catch (Exception ex)
            {
                oTools.ErrorLog(ex.ToString(), ex.Message, "RunJob", this.Name, this.GetType().Namespace);
                MessageBox.Show(ex.Message, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }
        }

        /// <summary>
        /// Adds a job to a menu. bAsksObject: the menu asks for the object id and type first.
        /// </summary>
        private void AddJob(ToolStripMenuItem oMenu, string sName, bool bAsksObject, Func<int, string, int> oJob)
        {
            oJobs[sName] = oJob;
            oMenu.DropDownItems.Add(sName, null, (s, e) =>
            {
                int iObjectId = 0;
                string sObjectType = string.Empty;
                if (bAsksObject && AskObject(sName, ref iObjectId, ref sObjectType) != 1)
                    return;
                RunJob(sName, iObjectId, sObjectType);
            });
        }

        /// <summary>Asks for an object id and type. 1 when given.</summary>
        private int AskObject(string sJob, ref int riObjectId, ref string rsObjectType)
        {
            using (Form oForm = new Form())
            {
                TextBox txtId = new TextBox { Left = 110, Top = 12, Width = 120 };
                ComboBox cboType = new ComboBox { Left = 110, Top = 40, Width = 120 };
                cboType.Items.AddRange(new object[] { "DOC", "TSK", "PRT" });
                cboType.Text = "DOC";
                Button btnOk = new Button { Text = "OK", Left = 110, Top = 72, DialogResult = DialogResult.OK };
                oForm.Text = sJob;
                oForm.Width = 280;
                oForm.Height = 150;
                oForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                oForm.Controls.AddRange(new Control[] { new Label { Text = "Object id", Left = 12, Top = 15 }, txtId, new Label { Text = "Object type", Left = 12, Top = 43 }, cboType, btnOk });
                oForm.AcceptButton = btnOk;
                if (oForm.ShowDialog(this) != DialogResult.OK || !int.TryParse(txtId.Text.Trim(), out riObjectId))
                    return -1;
                rsObjectType = cboType.Text.Trim();
                return 1;
            }
        }

        /// <summary>Registers every job of the menu (the partial pieces add theirs).</summary>
        private void RegisterJobs()
        {
            RegisterDesignJobs();
            RegisterSendJobs();
            RegisterAssignJobs();
            RegisterBulkJobs();
        }

        #endregion
    }
}
