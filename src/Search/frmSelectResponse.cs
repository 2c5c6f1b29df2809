/*
 * Lets the user pick one or several entries of the response master and hands them back through
 * oDsSelected. The caller sets bIsMultySelect and oDsSelected before showing the form, because
 * OnLoad reads both to build the list and tick the current picks. OnFormClosed rebuilds
 * oDsSelected from SelectedRows only when the dialog ends with OK.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace Search
{
    /// <summary>
    /// Picks responses (RESPONSE_ID, RESPONSE_CODE, RESPONSE) from the response master.
    /// oDsSelected holds the current picks on entry and the new picks after OK; it is left
    /// unchanged when the dialog is cancelled.
    /// </summary>
    public class frmSelectResponse : frmSearchList
    {
        #region Member Variables
        private Tools oTools;
        /// <summary>Several responses may be picked.</summary>
        public bool bIsMultySelect = false;
        /// <summary>Current and then picked responses.</summary>
        public DataSet oDsSelected = new DataSet();
        #endregion

        #region Constructor
        /// <summary>
        /// frmSelectResponse constructor.
        /// </summary>
        public frmSelectResponse(ref Tools roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region Events
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string sErr = string.Empty;
            DataTable dtList = null;
            try
            {
                // A failed query shows the reason and returns before SetList, so the list stays
                // unfilled.
                if (oTools.QueryParams("SELECT response_id, response_code, response FROM response_master ORDER BY response_code", ref dtList, ref sErr) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                string[] saTicked = new string[0];
                // Ticks come only from a first table with a RESPONSE_ID column; each id becomes a
                // trimmed string (id 12 gives "12") to match the RESPONSE_ID key passed to
                // SetList.
                if (oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Columns.Contains("RESPONSE_ID"))
                    saTicked = oDsSelected.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["RESPONSE_ID"]).Trim()).ToArray();
                SetList("Select Response", dtList, "RESPONSE_ID", new string[] { "RESPONSE_CODE", "RESPONSE" },
                    new string[] { "Code", "Response" }, bIsMultySelect, saTicked);
            }
            catch (Exception ex)
            {
                // A failure while logging is swallowed too, so no error leaves OnLoad.
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "OnLoad", this.Name, "Search"); }
                catch { }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // On cancel or any other result, oDsSelected keeps the picks it held on entry.
            if (this.DialogResult != DialogResult.OK) return;
            DataTable dtResult = new DataTable("RESPONSE");
            dtResult.Columns.Add("RESPONSE_ID", typeof(int));
            dtResult.Columns.Add("RESPONSE_CODE", typeof(string));
            dtResult.Columns.Add("RESPONSE", typeof(string));
            // OK with nothing picked yields an empty RESPONSE table, which clears the earlier
            // picks.
            foreach (DataRow oDr in SelectedRows)
                dtResult.Rows.Add(Convert.ToInt32(oDr["RESPONSE_ID"]), Convert.ToString(oDr["RESPONSE_CODE"]), Convert.ToString(oDr["RESPONSE"]));
            // The field gets a new DataSet, so the set passed in on entry is not changed.
            oDsSelected = new DataSet();
            oDsSelected.Tables.Add(dtResult);
        }
        #endregion
    }
}
