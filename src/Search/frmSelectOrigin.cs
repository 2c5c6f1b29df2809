using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace Search
{
    /// <summary>
    /// Picks origins (customers, vendors, other units, internal) from the ORIGIN master.
    /// Single selection fills iOriginType, iOriginTypeName, sOriginName and sOriginCode;
    /// multiple selection (bIsMultySelect) fills oDsSelected.
    /// </summary>
    public class frmSelectOrigin : frmSearchList
    {
        #region Member Variables
        private Tools oTools;
        private int iFilterOriginType = -1;

        /// <summary>Origin type of the picked origin (0 customer, 1 vendor, 2 other unit, 3 internal; -1 none).</summary>
        public int iOriginType = -1;
        /// <summary>Name of the picked origin type.</summary>
        public string iOriginTypeName = string.Empty;
        /// <summary>Name of the picked origin.</summary>
        public string sOriginName = string.Empty;
        /// <summary>Code of the picked origin.</summary>
        public string sOriginCode = string.Empty;
        /// <summary>Several origins may be picked; they come back in oDsSelected.</summary>
        public bool bIsMultySelect = false;
        /// <summary>Opened from the workflow stage properties.</summary>
        public bool bFromWorkFlow = false;
        /// <summary>Picked origins: ORIGIN, ORIGIN_STR, ORIGIN_CODE, ORIGIN_NAME (empty when cancelled).</summary>
        public DataSet oDsSelected = new DataSet();
        #endregion

        #region Constructor
        /// <summary>
        /// Single selection over all origins.
        /// </summary>
        public frmSelectOrigin(ref Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>
        /// iOriginType limits the list to one origin type (-1 = all); the origins in
        /// roDsOrigin (ORIGIN, ORIGIN_CODE) are ticked at start.
        /// </summary>
        public frmSelectOrigin(ref Tools roTools, bool bMultiSelect, int iOriginType, ref DataSet roDsOrigin)
        {
            oTools = roTools;
            bIsMultySelect = bMultiSelect;
            iFilterOriginType = iOriginType;
            if (roDsOrigin != null) oDsSelected = roDsOrigin.Copy();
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
                string sSql = "SELECT o.origin_type AS origin, CASE o.origin_type WHEN 0 THEN 'CUSTOMER' WHEN 1 THEN 'VENDOR' WHEN 2 THEN 'OTHER UNIT'"
                    + " WHEN 3 THEN 'INTERNAL' ELSE 'Unknown' END AS origin_str, o.origin_code, o.origin_name"
                    + " FROM (SELECT CAST(origin AS integer) AS origin_type, origin_code, origin_name FROM origin) o"
                    + " WHERE $1 < 0 OR o.origin_type = $1 ORDER BY o.origin_type, o.origin_name";
                if (oTools.QueryParams(sSql, ref dtList, ref sErr, iFilterOriginType) != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // Origins are keyed by type and code together.
                dtList.Columns.Add("ORIGIN_KEY", typeof(string));
                foreach (DataRow oDr in dtList.Rows)
                    oDr["ORIGIN_KEY"] = Convert.ToString(oDr["ORIGIN"]).Trim() + "|" + Convert.ToString(oDr["ORIGIN_CODE"]).Trim();
                string[] saTicked = new string[0];
                if (oDsSelected != null && oDsSelected.Tables.Count > 0 && oDsSelected.Tables[0].Columns.Contains("ORIGIN")
                    && oDsSelected.Tables[0].Columns.Contains("ORIGIN_CODE"))
                {
                    saTicked = oDsSelected.Tables[0].Rows.Cast<DataRow>()
                        .Where(r => !r.Table.Columns.Contains("ROW_STATUS") || Convert.ToString(r["ROW_STATUS"]) != "D")
                        .Select(r => Convert.ToString(r["ORIGIN"]).Trim() + "|" + Convert.ToString(r["ORIGIN_CODE"]).Trim()).ToArray();
                }
                SetList("Select Origin", dtList, "ORIGIN_KEY", new string[] { "ORIGIN_STR", "ORIGIN_CODE", "ORIGIN_NAME" },
                    new string[] { "Origin Type", "Code", "Name" }, bIsMultySelect, saTicked);
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "OnLoad", this.Name, "Search"); }
                catch { }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            DataRow[] aoPicked = SelectedRows;
            DataTable dtResult = new DataTable("ORIGIN");
            dtResult.Columns.Add("ORIGIN", typeof(int));
            dtResult.Columns.Add("ORIGIN_STR", typeof(string));
            dtResult.Columns.Add("ORIGIN_CODE", typeof(string));
            dtResult.Columns.Add("ORIGIN_NAME", typeof(string));
            foreach (DataRow oDr in aoPicked)
            {
                dtResult.Rows.Add(Convert.ToInt32(oDr["ORIGIN"]), oDr["ORIGIN_STR"], oDr["ORIGIN_CODE"], oDr["ORIGIN_NAME"]);
            }
            oDsSelected = new DataSet();
            oDsSelected.Tables.Add(dtResult);
            if (aoPicked.Length > 0)
            {
                iOriginType = Convert.ToInt32(aoPicked[0]["ORIGIN"]);
                iOriginTypeName = Convert.ToString(aoPicked[0]["ORIGIN_STR"]);
                sOriginName = Convert.ToString(aoPicked[0]["ORIGIN_NAME"]);
                sOriginCode = Convert.ToString(aoPicked[0]["ORIGIN_CODE"]);
            }
        }
        #endregion
    }
}
