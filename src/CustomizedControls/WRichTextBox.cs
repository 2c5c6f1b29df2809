using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CustomizedControls
{
    /// <summary>
    /// Rich text box for a list of names separated by KeySeparator (for example mail recipients).
    /// While the user types, the names of SuggestionData (DisplayMember) that match the name being
    /// typed are offered in a list below the box; Enter, a click or one of the HookedKeys puts the
    /// chosen name in place of the typed part, followed by the separator. A name typed with a
    /// leading "+" is looked up among the groups of SuggestionUserData (USER_GROUP_DESC); a chosen
    /// group puts the names of all its users.
    /// </summary>
    public class WRichTextBox : RichTextBox
    {
        #region Member Variables
        private const int MAX_SUGGESTIONS = 12;
        private ListBox lstSuggestions;
        private List<Keys> lstHookedKeys = new List<Keys>();
        private DataTable oDtSuggestionData = null;
        private DataTable oDtSuggestionUserData = null;
        private const string GROUP_COLUMN = "USER_GROUP_DESC";
        private string sKeySeparator = ";";
        private bool bSettingText = false;
        #endregion

        #region Constructor
        /// <summary>
        /// WRichTextBox constructor.
        /// </summary>
        public WRichTextBox()
        {
            this.Multiline = true;
            this.DetectUrls = false;
            lstSuggestions = new ListBox();
            lstSuggestions.Visible = false;
            lstSuggestions.IntegralHeight = true;
            lstSuggestions.TabStop = false;
            lstSuggestions.MouseClick += new MouseEventHandler(lstSuggestions_MouseClick);
        }
        #endregion

        #region Properties
        /// <summary>Column of SuggestionData shown and written into the text.</summary>
        [DefaultValue("")]
        public string DisplayMember { get; set; } = string.Empty;

        /// <summary>Column of SuggestionData that identifies an entry (e.g. LOGIN_NAME).</summary>
        [DefaultValue("")]
        public string ValueMember { get; set; } = string.Empty;

        /// <summary>The entries offered while typing.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable SuggestionData
        {
            get { return oDtSuggestionData; }
            set { oDtSuggestionData = value; HideSuggestions(); }
        }

        /// <summary>Users with their group (DisplayMember and USER_GROUP_DESC, "+" and the group name).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable SuggestionUserData
        {
            get { return oDtSuggestionUserData; }
            set { oDtSuggestionUserData = value; HideSuggestions(); }
        }

        /// <summary>Keys that take the highlighted suggestion.</summary>
        public List<Keys> HookedKeys
        {
            get { return lstHookedKeys; }
            set { lstHookedKeys = value ?? new List<Keys>(); }
        }

        /// <summary>Separator between the names in the text.</summary>
        [DefaultValue(";")]
        public string KeySeparator
        {
            get { return sKeySeparator; }
            set { sKeySeparator = string.IsNullOrEmpty(value) ? ";" : value; }
        }

        /// <summary>Control (usually the form) the suggestion list is shown on; the box's form when null.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ParentControl { get; set; }

        /// <summary>Left offset of the suggestion list from the box.</summary>
        [DefaultValue(0)]
        public int SuggestionBoxLeft { get; set; }

        /// <summary>Width of the suggestion list (0: the width of the box).</summary>
        [DefaultValue(0)]
        public int SuggestionBoxWidth { get; set; }

        #endregion

        #region Overrides
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!bSettingText && this.Focused) ShowSuggestions();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Tab and the other hooked keys reach OnKeyDown while a suggestion is offered.
            if (lstSuggestions != null && lstSuggestions.Visible && lstHookedKeys.Contains(keyData & Keys.KeyCode)) return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (lstSuggestions.Visible)
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    int iIndex = lstSuggestions.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    if (iIndex >= 0 && iIndex < lstSuggestions.Items.Count) lstSuggestions.SelectedIndex = iIndex;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
                if (e.KeyCode == Keys.Escape)
                {
                    HideSuggestions();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
                if (e.KeyCode == Keys.Return || lstHookedKeys.Contains(e.KeyCode))
                {
                    AcceptSuggestion();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (!lstSuggestions.Focused) HideSuggestions();
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && lstSuggestions != null)
            {
                if (lstSuggestions.Parent != null) lstSuggestions.Parent.Controls.Remove(lstSuggestions);
                lstSuggestions.Dispose();
                lstSuggestions = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Suggestions
        private void lstSuggestions_MouseClick(object sender, MouseEventArgs e)
        {
            if (lstSuggestions.IndexFromPoint(e.Location) < 0) return;
            AcceptSuggestion();
            this.Focus();
        }

        /// <summary>
        /// The name being typed: the text between the last separator before the caret and the caret.
        /// </summary>
        private string CurrentToken(out int riStart)
        {
            int iCaret = this.SelectionStart;
            string sBefore = this.Text.Substring(0, Math.Min(iCaret, this.Text.Length));
            int iSep = sBefore.LastIndexOf(sKeySeparator, StringComparison.Ordinal);
            riStart = iSep < 0 ? 0 : iSep + sKeySeparator.Length;
            return sBefore.Substring(riStart);
        }

        private void ShowSuggestions()
        {
            if (lstSuggestions == null) return;
            int iStart;
            string sToken = CurrentToken(out iStart).Trim();
            if (sToken.Length == 0)
            {
                HideSuggestions();
                return;
            }
            List<Suggestion> lstMatches = sToken.StartsWith("+") ? GroupMatches(sToken) : NameMatches(sToken);
            if (lstMatches.Count == 0)
            {
                HideSuggestions();
                return;
            }

            Control oHost = (ParentControl as Control) ?? this.FindForm();
            if (oHost == null) return;
            if (lstSuggestions.Parent != oHost)
            {
                if (lstSuggestions.Parent != null) lstSuggestions.Parent.Controls.Remove(lstSuggestions);
                oHost.Controls.Add(lstSuggestions);
            }
            lstSuggestions.BeginUpdate();
            lstSuggestions.Items.Clear();
            foreach (Suggestion oMatch in lstMatches) lstSuggestions.Items.Add(oMatch);
            lstSuggestions.EndUpdate();
            lstSuggestions.SelectedIndex = 0;

            Point oBelow = oHost.PointToClient(this.Parent.PointToScreen(new Point(this.Left + SuggestionBoxLeft, this.Bottom)));
            lstSuggestions.Location = oBelow;
            lstSuggestions.Width = SuggestionBoxWidth > 0 ? SuggestionBoxWidth : this.Width;
            lstSuggestions.Height = lstSuggestions.ItemHeight * Math.Min(lstMatches.Count, 8) + 4;
            lstSuggestions.Visible = true;
            lstSuggestions.BringToFront();
        }

        private void HideSuggestions()
        {
            if (lstSuggestions != null) lstSuggestions.Visible = false;
        }

        /// <summary>
        /// Replaces the name being typed with the highlighted suggestion and the separator.
        /// </summary>
        private void AcceptSuggestion()
        {
            Suggestion oChosen = lstSuggestions == null ? null : lstSuggestions.SelectedItem as Suggestion;
            if (oChosen == null) return;
            string sChosen = oChosen.sInsert;
            int iStart;
            CurrentToken(out iStart);
            int iEnd = this.SelectionStart;
            string sAfter = this.Text.Substring(Math.Min(iEnd, this.Text.Length));
            bSettingText = true;
            try
            {
                this.Text = this.Text.Substring(0, iStart) + sChosen + sKeySeparator + sAfter;
                this.SelectionStart = iStart + sChosen.Length + sKeySeparator.Length;
                this.SelectionLength = 0;
            }
            finally
            {
                bSettingText = false;
            }
            HideSuggestions();
        }

        /// <summary>
        /// Names of SuggestionData containing sToken, those starting with it first.
        /// </summary>
        private List<Suggestion> NameMatches(string sToken)
        {
            if (!HasColumn(oDtSuggestionData, DisplayMember)) return new List<Suggestion>();
            return oDtSuggestionData.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => Convert.ToString(r[DisplayMember]))
                .Where(s => s.IndexOf(sToken, StringComparison.OrdinalIgnoreCase) >= 0)
                .Distinct()
                .OrderBy(s => s.StartsWith(sToken, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(s => s)
                .Take(MAX_SUGGESTIONS)
                .Select(s => new Suggestion(s, s))
                .ToList();
        }

        /// <summary>
        /// Groups of SuggestionUserData whose name (after "+") contains sToken; each puts the
        /// names of its users.
        /// </summary>
        private List<Suggestion> GroupMatches(string sToken)
        {
            List<Suggestion> lstMatches = new List<Suggestion>();
            if (!HasColumn(oDtSuggestionUserData, DisplayMember) || !HasColumn(oDtSuggestionUserData, GROUP_COLUMN)) return lstMatches;
            string sGroupToken = sToken.TrimStart('+').Trim();
            foreach (IGrouping<string, DataRow> oGroup in oDtSuggestionUserData.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .GroupBy(r => Convert.ToString(r[GROUP_COLUMN]))
                .Where(g => g.Key.TrimStart('+').IndexOf(sGroupToken, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(g => g.Key)
                .Take(MAX_SUGGESTIONS))
            {
                string sNames = string.Join(sKeySeparator, oGroup.Select(r => Convert.ToString(r[DisplayMember])).Distinct().ToArray());
                lstMatches.Add(new Suggestion(oGroup.Key, sNames));
            }
            return lstMatches;
        }

        private static bool HasColumn(DataTable dtData, string sColumn)
        {
            return dtData != null && !string.IsNullOrEmpty(sColumn) && dtData.Columns.Contains(sColumn);
        }

        /// <summary>
        /// An entry of the suggestion list: the text shown and the text put into the box.
        /// </summary>
        private class Suggestion
        {
            public readonly string sText;
            public readonly string sInsert;
            public Suggestion(string sText, string sInsert) { this.sText = sText; this.sInsert = sInsert; }
            public override string ToString() { return sText; }
        }
        #endregion
    }
}
