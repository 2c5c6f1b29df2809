/*
 * Builds small modal WinForms dialogs entirely in code, using a Tools session for the caption, the
 * database and the user's data folder. Two of them show the first table of a DataSet in a
 * read-only grid. The question dialogs report their answer through public fields that the caller
 * reads after the dialog closes. The user-details dialog reads one USER_MSTR row through
 * Tools.QueryParams. The menu-configuration dialog keeps the texts of unticked items in
 * UserSettings.xml and hides the matching menu items. Every layout relies on docking order: the
 * Fill control is added first, so the Top and Bottom controls added after it keep their own space.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Shared;

namespace Utilities
{
    #region frmHelpGrid
    /// <summary>Shows the rows of a table in a read-only grid (e.g. the users a check refused).</summary>
    public class frmHelpGrid : Form
    {
        private DataGridView dgvRows;
        private Button btnOK;

        /// <summary>Shows the first table of the DataSet under the title.</summary>
        public frmHelpGrid(string sTitle, DataSet oDs) : this(sTitle, oDs, string.Empty)
        {
        }

        /// <summary>Shows the first table of the DataSet under the title; sKeyColumn comes first.</summary>
        public frmHelpGrid(string sTitle, DataSet oDs, string sKeyColumn)
        {
            Text = sTitle;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(560, 380);
            MinimizeBox = false;
            ShowInTaskbar = false;

            dgvRows = new DataGridView();
            dgvRows.Dock = DockStyle.Fill;
            dgvRows.ReadOnly = true;
            dgvRows.AllowUserToAddRows = false;
            dgvRows.AllowUserToDeleteRows = false;
            dgvRows.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvRows.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Dock = DockStyle.Bottom;
            // A modal dialog closes as soon as a button with a DialogResult is clicked, so the OK
            // button needs no click handler. Setting AcceptButton also lets Enter close the grid.
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            AcceptButton = btnOK;

            // Controls are docked in reverse order of addition. Adding the Fill grid before the
            // Bottom button means the button is placed first and the grid gets only the space left
            // over.
            Controls.Add(dgvRows);
            Controls.Add(btnOK);

            if (oDs != null && oDs.Tables.Count > 0)
            {
                dgvRows.DataSource = oDs.Tables[0];
                // Grid columns are generated from the table while the data is being bound, so
                // moving the key column has to wait for DataBindingComplete. The handler checks
                // for the column again because it runs after every completed binding.
                if (!string.IsNullOrEmpty(sKeyColumn) && oDs.Tables[0].Columns.Contains(sKeyColumn))
                    dgvRows.DataBindingComplete += (s, e) => { if (dgvRows.Columns.Contains(sKeyColumn)) dgvRows.Columns[sKeyColumn].DisplayIndex = 0; };
            }
        }
    }
    #endregion

    #region frmMessageDetails
    /// <summary>
    /// A message with a details text and an optional grid of the rows concerned; DialogResult is
    /// "OK" or "Cancel".
    /// </summary>
    public class frmMessageDetails : Form
    {
        #region Public fields
        /// <summary>The message.</summary>
        public string sShowMessage = string.Empty;
        /// <summary>The details text under the message.</summary>
        public string sDetailedMsg = string.Empty;
        /// <summary>The screen that shows the message.</summary>
        public string UIFrom = string.Empty;
        /// <summary>The object type of the rows.</summary>
        public string sObjType = string.Empty;
        /// <summary>Rows shown in the grid.</summary>
        public DataSet oDsDetails;
        /// <summary>Rows shown in the grid (when oDsDetails is not given).</summary>
        public DataSet oDsValues;
        /// <summary>Column shown first in the grid.</summary>
        public string vsKeyColumnForHelpGrid = string.Empty;
        /// <summary>"OK" or "Cancel" after the dialog closed.</summary>
        public new string DialogResult = "Cancel";
        #endregion

        private Tools oTools;
        private MessageBoxIcon eIcon;

        /// <summary>Creates the dialog with the icon.</summary>
        public frmMessageDetails(MessageBoxIcon eMessageIcon, ref Tools roTools)
        {
            eIcon = eMessageIcon;
            oTools = roTools;
            // Without a session the caption falls back to "Workflow", the same name Tools starts
            // with when no ApplicationName setting is given.
            Text = oTools != null ? oTools.ApplicationName : "Workflow";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(560, 400);
            MinimizeBox = false;
            ShowInTaskbar = false;
            // The controls are created only in Load, so the caller must set sShowMessage,
            // sDetailedMsg and the DataSets before showing the form. Changes made after that are
            // not displayed.
            Load += frmMessageDetails_Load;
        }

        private void frmMessageDetails_Load(object sender, EventArgs e)
        {
            Label lblMessage = new Label();
            lblMessage.Dock = DockStyle.Top;
            lblMessage.AutoSize = false;
            lblMessage.Height = 60;
            lblMessage.Padding = new Padding(8);
            lblMessage.Text = sShowMessage;

            TextBox txtDetails = new TextBox();
            txtDetails.Dock = DockStyle.Top;
            txtDetails.Multiline = true;
            txtDetails.ReadOnly = true;
            txtDetails.Height = 60;
            txtDetails.ScrollBars = ScrollBars.Vertical;
            txtDetails.Text = sDetailedMsg;
            // An empty details text hides the box, and the docked label and grid close the gap it
            // leaves.
            txtDetails.Visible = !string.IsNullOrEmpty(sDetailedMsg);

            DataGridView dgvRows = new DataGridView();
            dgvRows.Dock = DockStyle.Fill;
            dgvRows.ReadOnly = true;
            dgvRows.AllowUserToAddRows = false;
            dgvRows.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // oDsDetails takes precedence over oDsValues. When neither has a table, the grid is
            // hidden instead of showing an empty area.
            DataSet oDs = oDsDetails ?? oDsValues;
            if (oDs != null && oDs.Tables.Count > 0) dgvRows.DataSource = oDs.Tables[0];
            else dgvRows.Visible = false;

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            Button btnCancel = new Button();
            // With the Question icon the two buttons read No and Yes. They still set the field to
            // "Cancel" and "OK", so callers check the same two strings for every icon.
            btnCancel.Text = eIcon == MessageBoxIcon.Question ? "No" : "Cancel";
            // This assigns the public string field declared with new, not Form.DialogResult.
            // Closing the window through its title bar therefore leaves the initial value
            // "Cancel".
            btnCancel.Click += (s, a) => { DialogResult = "Cancel"; Close(); };
            Button btnOK = new Button();
            btnOK.Text = eIcon == MessageBoxIcon.Question ? "Yes" : "OK";
            btnOK.Click += (s, a) => { DialogResult = "OK"; Close(); };
            // In a right-to-left flow, the first button added sits at the far right. Cancel is
            // added first, so OK appears to its left.
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // Docking is processed from the last control added. The button panel goes to the
            // bottom first, then the label to the top, then the details box under the label, and
            // the grid fills the rest.
            Controls.Add(dgvRows);
            Controls.Add(txtDetails);
            Controls.Add(lblMessage);
            Controls.Add(pnlButtons);
        }
    }
    #endregion

    #region frmMessageBox
    /// <summary>
    /// A question with remembered answers. Mode 2: Yes (1), Yes to all (2), No (0). Mode 3: Retry
    /// once (1), Retry all (2), Release all (3), Abort (0) — the MessageSetting values. iDontShow is 1
    /// when the user asked not to be asked again.
    /// </summary>
    public class frmMessageBox : Form
    {
        #region Public fields
        /// <summary>The answer (see the class).</summary>
        public int iMessageBoxResult;
        /// <summary>1 when "Don't ask again" was ticked.</summary>
        public int iDontShow;
        /// <summary>The screen that asks.</summary>
        public string sFrom = string.Empty;
        /// <summary>True when the question comes from an application server result.</summary>
        public bool bIsFromNucleus;
        /// <summary>True when the question comes from an application server result.</summary>
        public bool bISFromNucleus
        {
            get { return bIsFromNucleus; }
            set { bIsFromNucleus = value; }
        }
        #endregion

        private CheckBox chkDontShow;

        /// <summary>Creates the question; riResult is the default answer.</summary>
        public frmMessageBox(ref Tools roTools, int iMode, string sMessage, ref int riResult)
        {
            // The answer starts at the caller's default. Closing the window without pressing a
            // button leaves that default in iMessageBoxResult, and iDontShow stays 0.
            iMessageBoxResult = riResult;
            Text = roTools != null ? roTools.ApplicationName : "Workflow";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(480, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            Label lblMessage = new Label();
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Padding = new Padding(10);
            lblMessage.Text = sMessage;

            chkDontShow = new CheckBox();
            chkDontShow.Dock = DockStyle.Bottom;
            chkDontShow.Text = "Don't ask again";
            chkDontShow.Padding = new Padding(10, 0, 0, 0);

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Height = 36;
            // Only mode 3 gets the retry buttons; any other mode, not just 2, gets Yes, Yes to all
            // and No. In the right-to-left panel the first button added ends up rightmost, so
            // Abort and No sit at the right edge.
            if (iMode == 3)
            {
                AddButton(pnlButtons, "Abort", 0);
                AddButton(pnlButtons, "Release all", 3);
                AddButton(pnlButtons, "Retry all", 2);
                AddButton(pnlButtons, "Retry once", 1);
            }
            else
            {
                AddButton(pnlButtons, "No", 0);
                AddButton(pnlButtons, "Yes to all", 2);
                AddButton(pnlButtons, "Yes", 1);
            }

            // The message label fills the form. The button panel, added last, is docked first at
            // the very bottom, and the checkbox is stacked just above it.
            Controls.Add(lblMessage);
            Controls.Add(chkDontShow);
            Controls.Add(pnlButtons);
        }

        private void AddButton(FlowLayoutPanel pnl, string sText, int iResult)
        {
            Button btn = new Button();
            btn.Text = sText;
            btn.AutoSize = true;
            // Each button records its own code and the checkbox state before closing. For example,
            // Retry all with the box ticked leaves iMessageBoxResult 2 and iDontShow 1.
            btn.Click += (s, e) =>
            {
                iMessageBoxResult = iResult;
                iDontShow = chkDontShow.Checked ? 1 : 0;
                Close();
            };
            pnl.Controls.Add(btn);
        }
    }
    #endregion

    #region frmBasicDetails
    /// <summary>Shows the basic details of a user (USER_MSTR).</summary>
    public class frmBasicDetails : Form
    {
        /// <summary>Shows the user with the login name.</summary>
        public frmBasicDetails(ref Tools roTools, string sLoginName)
        {
            Text = "User details";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(380, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            DataTable oDt = null;
            string sErr = string.Empty;
            string sText;
            // The lookup takes one parameter; a null login name is sent as "" and finds no row.
            // COALESCE turns a null USERDISABLED into 0, which shows as Active. A failed query
            // puts the error text in the label instead of the details.
            if (roTools.QueryParams("SELECT LOGIN_ID, LOGIN_NAME, USER_NAME, COALESCE(USERDISABLED, 0) AS USERDISABLED FROM USER_MSTR WHERE LOGIN_NAME = $1",
                                    ref oDt, ref sErr, sLoginName ?? string.Empty) != 1)
                sText = sErr;
            else if (oDt.Rows.Count == 0)
                sText = "The user " + sLoginName + " is not known.";
            else
                sText = "Login name: " + oDt.Rows[0]["LOGIN_NAME"] + "\r\nUser name: " + oDt.Rows[0]["USER_NAME"] +
                        "\r\nLogin id: " + oDt.Rows[0]["LOGIN_ID"] + "\r\nStatus: " + (Convert.ToInt32(oDt.Rows[0]["USERDISABLED"]) == 0 ? "Active" : "Disabled");

            Label lblDetails = new Label();
            lblDetails.Dock = DockStyle.Fill;
            lblDetails.Padding = new Padding(12);
            lblDetails.Text = sText;
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Dock = DockStyle.Bottom;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            AcceptButton = btnOK;
            Controls.Add(lblDetails);
            Controls.Add(btnOK);
        }
    }
    #endregion

    #region frmConfigureDetails
    /// <summary>
    /// Lets the user pick which detail menu items of a screen are shown. The choice is kept per
    /// screen and object kind in UserSettings.xml and the unticked items are hidden.
    /// </summary>
    public class frmConfigureDetails : Form
    {
        /// <summary>True when called from the workspace preview.</summary>
        public bool bWSPreview;

        private Tools oTools;
        private ContextMenuStrip oMenu;
        private CheckedListBox clbItems;
        private string sSettingKey;

        /// <summary>Creates the dialog for the items of the menu.</summary>
        public frmConfigureDetails(ref ContextMenuStrip roMenu, ref object[] raItems, ref Tools roTools, ref string rsMainFormName,
                                   ref string rsMenuStripName, ref string rsFormName, Shared.Enumerators.ConfigureDetail eDetail)
        {
            oTools = roTools;
            oMenu = roMenu;
            // The stored setting is keyed by form and detail kind. For example, form name F with
            // detail value D uses the key "F_D", so each screen and object kind keeps its own
            // list.
            sSettingKey = (rsFormName ?? string.Empty) + "_" + eDetail.ToString();
            Text = "Configure details";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(320, 380);
            MinimizeBox = false;
            ShowInTaskbar = false;

            string sHidden = string.Empty, sErr = string.Empty;
            Manager.ReadData("CONFIGURE_DETAILS", sSettingKey, ref sHidden, SettingsFile, ref sErr);
            // The setting holds the texts of the hidden items separated by "|", and empty pieces
            // are dropped. For example, "Notes|History" gives two hidden texts.
            string[] saHidden = sHidden.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            clbItems = new CheckedListBox();
            clbItems.Dock = DockStyle.Fill;
            clbItems.CheckOnClick = true;
            if (raItems != null)
                foreach (object oItem in raItems)
                {
                    string sItem = Convert.ToString(oItem);
                    // An item starts ticked unless its text is in the hidden list. Matching is
                    // exact and case-sensitive, because Array.IndexOf compares the strings with
                    // Equals.
                    clbItems.Items.Add(sItem, Array.IndexOf(saHidden, sItem) < 0);
                }

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Dock = DockStyle.Bottom;
            btnOK.Click += btnOK_Click;
            Controls.Add(clbItems);
            Controls.Add(btnOK);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> lHidden = new System.Collections.Generic.List<string>();
            for (int i = 0; i < clbItems.Items.Count; i++)
                if (!clbItems.GetItemChecked(i)) lHidden.Add(Convert.ToString(clbItems.Items[i]));
            string sErr = string.Empty;
            // Unticked items are saved in list order, joined with "|". When the write fails, a
            // warning is shown and the dialog stays open, so neither the menu nor the result
            // changes.
            if (Manager.WriteData("CONFIGURE_DETAILS", sSettingKey, string.Join("|", lHidden.ToArray()), SettingsFile, ref sErr) != 1)
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (oMenu != null)
                foreach (ToolStripItem oItem in oMenu.Items) oItem.Visible = !lHidden.Contains(oItem.Text);
            // Base is written explicitly so that the caller of ShowDialog receives OK.
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private string SettingsFile
        {
            // This is the same UserSettings.xml that holds the workflow zoom level; these values
            // go in the CONFIGURE_DETAILS section. Reading LocalUserAppDataPath creates the folder
            // when it is missing.
            get { return Path.Combine(oTools.LocalUserAppDataPath, "UserSettings.xml"); }
        }
    }
    #endregion
}
