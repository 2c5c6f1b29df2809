/*
 * Lets the user tick workflow teams for one stage and passes the choice back through public
 * fields, which the caller sets before showing the form. On load, rows of oDsData whose STAGE_ID
 * equals iStageId are copied into oDsDataWf; if there are none, the teams of the named workflow
 * other than iWfTeamId are read from the database instead. The grid edits oDsDataWf. OK replaces
 * that stage's rows in oDsData with oDsDataWf, Cancel sets bSave to false, and the header check
 * box sets IS_CHECKED on every row of the stage in both data sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

using Shared;

namespace Workflow
{
    public partial class frmExtendUserAccessibility : Form
    {
        #region Member Variables
        /// <summary>
        /// Holds rows for many stages, told apart by STAGE_ID; only rows of iStageId are read or
        /// replaced here.
        /// </summary>
        public DataSet oDsData = new DataSet();
        public string sWfName = string.Empty;
        public int iStageId = -1;
        public int iWfTeamId = -1;
        /// <summary>
        /// Working set bound to the grid, holding only the current stage's rows.
        /// </summary>
        private DataSet oDsDataWf = new DataSet();
        /// <summary>
        /// Starts true, so closing the form any way other than Cancel leaves it true.
        /// </summary>
        public bool bSave = true;
        Tools oTools;
        /// <summary>
        /// Cleared while a row's check box is handled, so setting chkAll to Indeterminate does not
        /// rewrite every row through chkAll_CheckedChanged.
        /// </summary>
        bool bFromChkAll = true;
        #endregion
        #region Constructor
        public frmExtendUserAccessibility(ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }
        #endregion
        #region events

        private void frmExtendUserAccessibility_Load(object sender, EventArgs e)
        {
            lblDesignName.Text = "Workflow Design Name: " + sWfName;
            if (oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
            {
                DataRow[] dr = null;
                // The filter is built from the stage id; for example, iStageId 3 gives "STAGE_ID =
                // 3".
                dr = oDsData.Tables[0].Select("STAGE_ID = " + iStageId);
                if (dr != null && dr.Length > 0)
                {
                    // Clone copies only the schema, so ImportRow fills an empty table of the same
                    // shape with copies of the matched rows.
                    oDsDataWf = oDsData.Clone();                    
                    for (int i = 0; i < dr.Length; i++)
                    {
                        oDsDataWf.Tables[0].ImportRow(dr[i]);
                    }                    
                    grdWorkflow.DataSource = oDsDataWf.Tables[0];                    
                }
                else
                {
                    // No saved rows for this stage yet, so the team list is fetched fresh.
                    GetWFDetails();
                }
            }
            else
            {
                GetWFDetails();
            }
        }

        private void GetWFDetails()
        {
            try
            {
                Int32 iRetVal = -1;
                string[] sQry = new string[1];
                string sMsg = string.Empty;
                // Every team starts with IS_CHECKED 0, STATUS 0 shows as "Work in progress" and
                // any other value as "Released", and each row carries the current stage id so the
                // later STAGE_ID filters find it.
                sQry[0] = "*,SELECT WT.WF_TEAM_NAME,WT.WF_TEAM_ID,0 AS IS_CHECKED,CASE WHEN WT.STATUS=0 THEN 'Work in progress' ELSE 'Released' END STATUS "
                        + " ,{0} AS STAGE_ID FROM WF_TEAM_MST WT INNER JOIN WF_MST WM ON WT.WF_ID = WM.WF_ID WHERE WM.WF_NAME='{1}' AND WT.WF_TEAM_ID<>{2} ";
                // Single quotes in the name are doubled before it goes into the SQL literal; for
                // example, a'b becomes a''b.
                sQry[0] = string.Format(sQry[0], iStageId, (sWfName ?? string.Empty).Replace("'", "''"), iWfTeamId);
                iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsDataWf, ref sMsg);
                // The grid is bound only when the call returns 1 with rows; otherwise it stays
                // unbound, and any exception is swallowed.
                if (iRetVal == 1 && oDsDataWf.Tables.Count > 0 && oDsDataWf.Tables[0].Rows.Count > 0)
                {
                    grdWorkflow.DataSource = oDsDataWf.Tables[0];                    
                }
            }
            catch (Exception)
            {
               
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                bSave = true;
                if (oDsData == null || oDsData.Tables.Count == 0)
                {
                    // First use: oDsData takes the working data set object itself.
                    oDsData = oDsDataWf;
                }
                else
                {
                    DataRow[] dr = null;
                    dr = oDsData.Tables[0].Select("STAGE_ID = " + iStageId);
                    if (dr != null && dr.Length > 0)
                    {
                        for (int i = 0; i < dr.Length; i++)
                        {
                            // The stage's old rows are removed first so that the merge does not
                            // leave both old and new copies.
                            oDsData.Tables[0].Rows.Remove(dr[i]);
                        }
                        oDsData.AcceptChanges();
                    }
                    oDsData.Tables[0].Merge(oDsDataWf.Tables[0]);
                }
                Close();
            }
            catch (Exception)
            {
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                bSave = false;
                Close();
            }
            catch (Exception)
            {
            }
        }

        private void repositoryItemCheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Pushes the editor's pending value into the row before IS_CHECKED is read.
                gridView1.PostEditor();
                bFromChkAll = false;
                GridView oGridView = grdWorkflow.FocusedView as GridView;
                Int32[] SelRow = oGridView.GetSelectedRows();
                if (SelRow.Length > 0)
                {
                    DataRow dr = oGridView.GetDataRow(SelRow[0]);
                    if (dr != null)
                    {
                        // Both branches write the value back as a plain 1 or 0 and commit it; the
                        // header then shows Indeterminate, since the rows may now be mixed.
                        if ((Convert.ToInt32(dr["IS_CHECKED"]) != 0))
                        {
                            dr["IS_CHECKED"] = 1;
                            dr.AcceptChanges();
                            chkAll.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            dr["IS_CHECKED"] = 0;
                            dr.AcceptChanges();
                            chkAll.CheckState = CheckState.Indeterminate;
                        }
                    }
                }
                bFromChkAll = true;
            }
            catch (Exception)
            {
            }
        }

        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped when the header change came from a single row's edit.
                if (bFromChkAll)
                {
                    if (oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < oDsData.Tables[0].Rows.Count; i++)
                        {
                            if (Convert.ToInt32(oDsData.Tables[0].Rows[i]["STAGE_ID"]) == iStageId)
                            {
                                // Any state other than Checked, including Indeterminate, clears
                                // the rows.
                                if (chkAll.CheckState == CheckState.Checked)
                                {
                                    oDsData.Tables[0].Rows[i]["IS_CHECKED"] = 1;
                                }
                                else
                                {
                                    oDsData.Tables[0].Rows[i]["IS_CHECKED"] = 0;
                                }
                            }
                        }
                    }
                    // The working set is updated as well, because it is the table the grid shows.
                    if (oDsDataWf != null && oDsDataWf.Tables.Count > 0 && oDsDataWf.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < oDsDataWf.Tables[0].Rows.Count; i++)
                        {
                            if (Convert.ToInt32(oDsDataWf.Tables[0].Rows[i]["STAGE_ID"]) == iStageId)
                            {
                                if (chkAll.CheckState == CheckState.Checked)
                                {
                                    oDsDataWf.Tables[0].Rows[i]["IS_CHECKED"] = 1;
                                }
                                else
                                {
                                    oDsDataWf.Tables[0].Rows[i]["IS_CHECKED"] = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
