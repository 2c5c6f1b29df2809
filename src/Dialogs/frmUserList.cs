/*
 * Lets the user pick users for the caller's selection table. Load reads the active users (only the
 * project team when iOrderId is above 0) into oDtUsers and dicNames, puts the caller's current
 * rows into the right list, then fills the left list with everyone else who matches the find text.
 * Both lists hold KeyValuePair items, login as Key and display text as Value. Add and Remove move
 * items between the lists, and FillAvailable rebuilds the left list after each change so it never
 * shows a login that is already selected. OK passes the selected logins to ApplySelection, which
 * writes them into the first table of coDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    /// <summary>
    /// Picks users. The caller's DataSet (first table, rows keyed by LOGIN_NAME) is the current
    /// selection; on OK that same table is updated in place: newly picked users are added with
    /// ROW_STATUS 'A', users taken off are marked 'D' (removed when the table has no
    /// ROW_STATUS) and users put back get their earlier status again. coDs is the DataSet
    /// after the dialog (the caller's, or a new one with LOGIN_NAME, USER_NAME, ROW_STATUS when
    /// the caller gave no table). Cancel leaves the selection as it was.
    /// </summary>
    public class frmUserList : Form
    {
        #region Members
        /// <summary>The selection after the dialog.</summary>
        public DataSet coDs;
        /// <summary>Caption of the dialog.</summary>
        public string sCaption = string.Empty;

        private Tools oTools;
        private Shared.Enumerators.ObjectType eObjectType = Shared.Enumerators.ObjectType.NONE;
        private int iObjectId = -1;
        private int iOrderId = -1;
        private int iUserOrigin = 1;
        /// <summary>
        /// Result of the user query. It stays null if Load fails, and FillAvailable then lists no
        /// one.
        /// </summary>
        private DataTable oDtUsers = null;
        /// <summary>
        /// Maps each login to its user name, ignoring case. It is filled from the query and from
        /// the caller's USER_NAME column. Item reads it for display text, and ApplySelection reads
        /// it for the USER_NAME of new rows.
        /// </summary>
        private Dictionary<string, string> dicNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private Label lblFind;
        private TextBox txtFind;
        private Label lblAvailable;
        private ListBox lstAvailable;
        private Label lblSelected;
        private ListBox lstSelected;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        /// <summary>
        /// Where the users come from: 1 the users of the system (or of the project), 0 the users
        /// of a stage of type 3. Both list the active users that may be picked.
        /// </summary>
        public int IUserOrigin
        {
            get { return iUserOrigin; }
            set { iUserOrigin = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Picks from all active users; roDs is the current selection.
        /// </summary>
        public frmUserList(ref Tools roTools, ref DataSet roDs)
        {
            oTools = roTools;
            // Holds the caller's DataSet, so row changes made by ApplySelection show in the
            // caller's object. If ApplySelection has to create a new DataSet, only coDs points to
            // it and roDs does not.
            coDs = roDs;
            InitializeComponent();
        }

        /// <summary>
        /// Picks the users that may receive object iObjectId of type eObjectType; iOrderId above
        /// 0 limits them to the team of that project.
        /// </summary>
        public frmUserList(Shared.Enumerators.ObjectType eObjectType, int iObjectId, int iOrderId, ref Tools roTools, ref DataSet roDs)
            : this(ref roTools, ref roDs)
        {
            // The chained constructor has already run InitializeComponent, so these fields are
            // only read later, by Load.
            this.eObjectType = eObjectType;
            this.iObjectId = iObjectId;
            this.iOrderId = iOrderId;
        }
        #endregion

        #region Initialize Components
        /// <summary>
        /// Double clicking an item does the same as the matching arrow button. DisplayMember
        /// "Value" shows the display text while the Key keeps the login. The Cancel button closes
        /// the dialog without calling ApplySelection.
        /// </summary>
        private void InitializeComponent()
        {
            lblFind = new Label();
            txtFind = new TextBox();
            lblAvailable = new Label();
            lstAvailable = new ListBox();
            lblSelected = new Label();
            lstSelected = new ListBox();
            btnAdd = new Button();
            btnRemove = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblFind.Text = "Find";
            lblFind.Location = new Point(10, 13);
            lblFind.AutoSize = true;
            txtFind.Location = new Point(50, 10);
            txtFind.Size = new Size(200, 20);
            txtFind.TextChanged += new EventHandler(txtFind_TextChanged);

            lblAvailable.Text = "Available users";
            lblAvailable.Location = new Point(10, 40);
            lblAvailable.AutoSize = true;
            lstAvailable.Location = new Point(10, 58);
            lstAvailable.Size = new Size(240, 290);
            lstAvailable.SelectionMode = SelectionMode.MultiExtended;
            lstAvailable.DisplayMember = "Value";
            lstAvailable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstAvailable.DoubleClick += new EventHandler(btnAdd_Click);

            btnAdd.Text = ">";
            btnAdd.Location = new Point(262, 150);
            btnAdd.Size = new Size(40, 26);
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnRemove.Text = "<";
            btnRemove.Location = new Point(262, 190);
            btnRemove.Size = new Size(40, 26);
            btnRemove.Click += new EventHandler(btnRemove_Click);

            lblSelected.Text = "Selected users";
            lblSelected.Location = new Point(314, 40);
            lblSelected.AutoSize = true;
            lstSelected.Location = new Point(314, 58);
            lstSelected.Size = new Size(240, 290);
            lstSelected.SelectionMode = SelectionMode.MultiExtended;
            lstSelected.DisplayMember = "Value";
            lstSelected.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lstSelected.DoubleClick += new EventHandler(btnRemove_Click);

            btnOK.Text = "OK";
            btnOK.Location = new Point(398, 360);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(479, 360);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;

            CancelButton = btnCancel;
            ClientSize = new Size(566, 394);
            Controls.AddRange(new Control[] { lblFind, txtFind, lblAvailable, lstAvailable, btnAdd, btnRemove, lblSelected, lstSelected, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "frmUserList";
            Text = "Select users";
            Load += new EventHandler(frmUserList_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Events
        private void frmUserList_Load(object sender, EventArgs e)
        {
            DataSet oDs = new DataSet();
            string sErr = string.Empty;
            try
            {
                // A blank caption keeps the default title.
                if (sCaption.Trim().Length > 0)
                    Text = sCaption;

                string sSql = "SELECT U.LOGIN_NAME, U.USER_NAME FROM USER_MSTR U WHERE ISNULL(U.USERDISABLED,0) = 0";
                if (iOrderId > 0)
                    sSql += " AND U.LOGIN_NAME IN (SELECT R.LOGIN_NAME FROM ORDER_RESOURCES R WHERE R.ORDER_ID = $1)";
                sSql += " ORDER BY U.USER_NAME";
                // Any result other than 1 counts as a failure. Load returns before the current
                // selection is read, so both lists stay empty.
                if (oTools.QueryParams(new string[] { sSql }, ref oDs, ref sErr, iOrderId) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                oDtUsers = oDs.Tables[0];
                // If a login appears twice, the later row's name wins.
                foreach (DataRow oDr in oDtUsers.Rows)
                    dicNames[oDr["LOGIN_NAME"].ToString().Trim()] = oDr["USER_NAME"].ToString().Trim();

                // The current selection: the rows of the caller's table not marked deleted.
                DataTable oDtCurrent = CurrentTable();
                if (oDtCurrent != null && oDtCurrent.Columns.Contains("LOGIN_NAME"))
                {
                    foreach (DataRow oDr in oDtCurrent.Rows)
                    {
                        // Fields of a Deleted row cannot be read, so these rows are skipped before
                        // anything else.
                        if (oDr.RowState == DataRowState.Deleted)
                            continue;
                        if (oDtCurrent.Columns.Contains("ROW_STATUS") && oDr["ROW_STATUS"].ToString().Trim() == "D")
                            continue;
                        string sLogin = oDr["LOGIN_NAME"].ToString().Trim();
                        // Blank logins are skipped, and so are logins already in the list
                        // (ignoring case), so each login appears only once.
                        if (sLogin.Length == 0 || Contains(lstSelected, sLogin))
                            continue;
                        // A login missing from the query, such as a disabled user, keeps the
                        // caller's name for display.
                        if (!dicNames.ContainsKey(sLogin) && oDtCurrent.Columns.Contains("USER_NAME"))
                            dicNames[sLogin] = oDr["USER_NAME"].ToString().Trim();
                        lstSelected.Items.Add(Item(sLogin));
                    }
                }
                // This runs after the selected list is filled, so the users already selected are
                // left out of the left list.
                FillAvailable();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "frmUserList_Load");
            }
        }

        /// <summary>
        /// The left list is rebuilt on every keystroke.
        /// </summary>
        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            try
            {
                FillAvailable();
            }
            catch (Exception ex)
            {
                LogError(ex, "txtFind_TextChanged");
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedItems is copied first, because removing items from lstAvailable while
                // looping over its selection would change the collection being looped over.
                List<object> lstItems = new List<object>();
                foreach (object oItem in lstAvailable.SelectedItems)
                    lstItems.Add(oItem);
                foreach (object oItem in lstItems)
                {
                    // Moved items go to the end of the selected list. They are not sorted.
                    lstSelected.Items.Add(oItem);
                    lstAvailable.Items.Remove(oItem);
                }
            }
            catch (Exception ex)
            {
                LogError(ex, "btnAdd_Click");
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                List<object> lstItems = new List<object>();
                foreach (object oItem in lstSelected.SelectedItems)
                    lstItems.Add(oItem);
                foreach (object oItem in lstItems)
                    lstSelected.Items.Remove(oItem);
                // Removed users come back through FillAvailable, in the query's USER_NAME order,
                // but only if they match the find text and appear in oDtUsers. A caller-given
                // login that is missing from the query leaves both lists.
                FillAvailable();
            }
            catch (Exception ex)
            {
                LogError(ex, "btnRemove_Click");
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> lstPicked = new List<string>();
                foreach (KeyValuePair<string, string> oItem in lstSelected.Items)
                    lstPicked.Add(oItem.Key);
                ApplySelection(lstPicked);
                // DialogResult is set only after ApplySelection returns. If it throws, the message
                // is shown and the dialog stays open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                LogError(ex, "btnOK_Click");
            }
        }
        #endregion

        #region Methods
        private DataTable CurrentTable()
        {
            // Returns null when there is no DataSet or it has no tables. Load then shows no
            // current selection, and ApplySelection creates a table.
            return (coDs != null && coDs.Tables.Count > 0) ? coDs.Tables[0] : null;
        }

        /// <summary>
        /// Lists the users not yet selected that match the find text.
        /// </summary>
        private void FillAvailable()
        {
            // EndUpdate sits in the finally block, so redrawing resumes even when the method
            // returns early because oDtUsers is null.
            lstAvailable.BeginUpdate();
            try
            {
                lstAvailable.Items.Clear();
                if (oDtUsers == null)
                    return;
                string sFind = txtFind.Text.Trim();
                foreach (DataRow oDr in oDtUsers.Rows)
                {
                    string sLogin = oDr["LOGIN_NAME"].ToString().Trim();
                    if (Contains(lstSelected, sLogin))
                        continue;
                    KeyValuePair<string, string> oItem = Item(sLogin);
                    // The filter is a case-insensitive substring match on the display text. For
                    // example, "smi" matches "John Smith (jsmith)", and so does "jsm".
                    if (sFind.Length > 0 && oItem.Value.IndexOf(sFind, StringComparison.OrdinalIgnoreCase) < 0)
                        continue;
                    lstAvailable.Items.Add(oItem);
                }
            }
            finally
            {
                lstAvailable.EndUpdate();
            }
        }

        /// <summary>
        /// Writes the picked logins into the caller's table (see the class).
        /// </summary>
        private void ApplySelection(List<string> lstPicked)
        {
            DataTable oDt = CurrentTable();
            if (oDt == null)
            {
                // A new table gets the three columns that Load and this method read.
                oDt = new DataTable("USERS");
                oDt.Columns.Add("LOGIN_NAME", typeof(string));
                oDt.Columns.Add("USER_NAME", typeof(string));
                oDt.Columns.Add("ROW_STATUS", typeof(string));
                if (coDs == null)
                    coDs = new DataSet();
                coDs.Tables.Add(oDt);
            }
            // Rows that were already in the table have a null LOGIN_NAME in a newly added column,
            // which reads as an empty login.
            if (!oDt.Columns.Contains("LOGIN_NAME"))
                oDt.Columns.Add("LOGIN_NAME", typeof(string));
            // The selection is written into the rows, including columns a query marked read only.
            foreach (DataColumn oCol in oDt.Columns)
                if (oCol.Expression.Length == 0) oCol.ReadOnly = false;
            // Decides whether a user taken off is marked 'D' or has the row removed.
            bool bHasStatus = oDt.Columns.Contains("ROW_STATUS");

            // Users taken off the list.
            List<string> lstKept = new List<string>();
            // Select() returns an array of the current rows, which excludes Deleted rows. Because
            // it is a separate array, Rows.Remove can be called inside the loop.
            foreach (DataRow oDr in oDt.Select())
            {
                string sLogin = oDr["LOGIN_NAME"].ToString().Trim();
                if (lstPicked.Exists(s => string.Equals(s, sLogin, StringComparison.OrdinalIgnoreCase)))
                {
                    // A user marked deleted earlier and picked again is live again.
                    if (bHasStatus && oDr["ROW_STATUS"].ToString().Trim() == "D")
                        oDr["ROW_STATUS"] = "O";
                    // Example: the table has rows a and b, and the picked logins are b and c. Row
                    // a gets 'D' (or is removed), b is kept, and the next loop adds c with 'A'.
                    lstKept.Add(sLogin);
                    continue;
                }
                // This runs on every unpicked row, including ones that already have 'D' or were
                // added earlier with 'A'.
                if (bHasStatus)
                    oDr["ROW_STATUS"] = "D";
                else
                    oDt.Rows.Remove(oDr);
            }

            // Newly picked users.
            foreach (string sLogin in lstPicked)
            {
                // A login that already has a row is not added again.
                if (lstKept.Exists(s => string.Equals(s, sLogin, StringComparison.OrdinalIgnoreCase)))
                    continue;
                DataRow oNew = oDt.NewRow();
                oNew["LOGIN_NAME"] = sLogin;
                if (oDt.Columns.Contains("USER_NAME") && dicNames.ContainsKey(sLogin))
                    oNew["USER_NAME"] = dicNames[sLogin];
                if (bHasStatus)
                    oNew["ROW_STATUS"] = "A";
                // Flags the callers key or filter on start as 0 (a picked user is a To user).
                foreach (string sFlag in new string[] { "CC_USER", "SEND_MAIL", "USERDISABLED", "LOCK_SEQUENCE" })
                {
                    // Computed columns cannot be written, so they are skipped. Zero is converted
                    // to the column's type: false for bool, "0" for string, and int 0 for object
                    // columns.
                    if (oDt.Columns.Contains(sFlag) && oDt.Columns[sFlag].Expression.Length == 0)
                        oNew[sFlag] = Convert.ChangeType(0, oDt.Columns[sFlag].DataType == typeof(object) ? typeof(int) : oDt.Columns[sFlag].DataType);
                }
                oDt.Rows.Add(oNew);
            }
        }

        /// <summary>
        /// Example: login "jsmith" named "John Smith" becomes Key "jsmith", Value "John Smith
        /// (jsmith)". A login with no name, or a blank one, shows just the login.
        /// </summary>
        private KeyValuePair<string, string> Item(string sLogin)
        {
            string sName;
            if (!dicNames.TryGetValue(sLogin, out sName) || sName.Length == 0)
                return new KeyValuePair<string, string>(sLogin, sLogin);
            return new KeyValuePair<string, string>(sLogin, sName + " (" + sLogin + ")");
        }

        /// <summary>
        /// Checks each item in turn and compares logins ignoring case. Every item must be a
        /// KeyValuePair&lt;string, string&gt;.
        /// </summary>
        private static bool Contains(ListBox oList, string sLogin)
        {
            foreach (KeyValuePair<string, string> oItem in oList.Items)
                if (string.Equals(oItem.Key, sLogin, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        private void LogError(Exception ex, string sFunction)
        {
            // An error while logging is swallowed, so the handler that called this does not throw
            // again.
            try { oTools.ErrorLog(ex.ToString(), ex.Message, sFunction, this.Name, "Workflow"); }
            catch { }
        }
        #endregion
    }
}
