/*
 * Lists, adds, edits and removes unguided workflow stages kept in one in-memory DataSet, and can
 * also act as a picker that returns a single chosen stage. LoadStages fetches stage rows from a
 * web API into oDsUnguideWFStages, binds Tables[0] to the grid and fills the search combo. Every
 * other handler reads or edits that same table and then rebinds the grid. Adding and editing go
 * through an entry dialog that receives a DataRow, while removal posts the selected STAGE_IDs to
 * the API and deletes local rows only after the server reports success. For picker mode, callers
 * set bForStageSelection before the form loads and read oDtRow after it closes with
 * DialogResult.OK.
 */
#region NameSpaces

using System;
using Microsoft.Win32;
using System.Data;
using System.Windows.Forms;
using Shared;
using System.Reflection;
using System.Linq;
using Nucleus_GateWay;
using Nucleus_GateWay.Masters;
using Nucleus_GateWay.Utilities;
using System.Collections.Generic;

#endregion

namespace Workflow
{
    public partial class frmUnguidedWfStages : Form
    
    {
        #region Variables

        /// <summary>
        /// Shared helper passed in by the caller; it supplies the session token, relogin, error
        /// logging, help and the application name used as the title of every message box.
        /// </summary>
        private Tools oTools = null;
        /// <summary>
        /// Working copy of the stage list; only Tables[0] is used, it is replaced on every
        /// successful LoadStages call and stays null until a load succeeds.
        /// </summary>
        System.Data.DataSet oDsUnguideWFStages = null;
        /// <summary>
        /// When true, Load hides the toolbar and limits the grid to single selection, and a
        /// double-click returns the chosen stage.
        /// </summary>
        public bool bForStageSelection = false;
        /// <summary>
        /// Output of picker mode: a detached row with the table's schema holding the chosen
        /// STAGE_ID and STAGE_NAME; it is never added to the table.
        /// </summary>
        public DataRow oDtRow = null;

       
        #endregion

        #region Constructor

        public frmUnguidedWfStages(ref Tools roTools)
        {
            // Controls must exist before the form can use them, so designer setup runs first; the
            // ref argument only gives the field a copy of the caller's reference.
            InitializeComponent();
            oTools = roTools;       
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the entry dialog with a new row built from Tables[0], so the row has every column
        /// of the loaded table but belongs to no row collection until the user confirms.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frmUnguidedWfStageEntry oAPEntry = new frmUnguidedWfStageEntry(ref oTools);
               
                oAPEntry.oDtRow = oDsUnguideWFStages.Tables[0].NewRow();
               
                oAPEntry.ShowDialog();
                // Only an OK result adds the row; on cancel the new row is discarded, because it
                // was never attached to the table.
                if (oAPEntry.DialogResult == DialogResult.OK)
                {
                    oDsUnguideWFStages.Tables[0].Rows.Add(oAPEntry.oDtRow);

                    // Marks the added row as Unchanged so the table holds no pending changes, the
                    // same state the other handlers leave it in.
                    oDsUnguideWFStages.Tables[0].AcceptChanges();
                   
                    // Rebinding to the table's default view refreshes the grid and drops any
                    // search filter, because SearchData binds a filtered copy rather than this
                    // table.
                    grdUnguidedWfStage.DataSource = oDsUnguideWFStages.Tables[0].DefaultView;
                }
                
                // Remove and Properties are usable only while at least one stage exists; the same
                // rule is applied after loading and after removal.
                if (oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                {
                    btnRemove.Enabled = true;
                    btnProperties.Enabled = true;
                }
                else
                {
                    btnRemove.Enabled = false;
                    btnProperties.Enabled = false;
                }
                
            }
            catch (Exception ex)
            {
                try
                {
                    // Logging has its own try block so that a failure while logging cannot hide
                    // the original error from the user.
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                // A message box appears only when the exception text is not blank.
                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Edits exactly one stage. The first selected grid row must carry a non-empty STAGE_ID,
        /// and selecting more than one row shows message M_9597 instead.
        /// </summary>
        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {

                // A null DataSource means nothing has been bound yet, so message M_9595 is shown.
                if (grdUnguidedWfStage.DataSource != null)
                {
                    // GetSelectedRows returns view row handles, and GetDataRow turns each handle
                    // back into the DataRow behind the visible row.
                    int[] iArrSelRows = (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetSelectedRows();
                    if (iArrSelRows != null && iArrSelRows.Length > 0)
                    {
                        if ((grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0]) != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"] != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"].ToString() != "")
                        {
                            if (iArrSelRows.Length == 1)
                            {

                                DataRow[] OdtRow = null;

                                // Finds the row in the shared table by numeric STAGE_ID, so the
                                // dialog edits the table's own row even when the grid shows a
                                // filtered copy from SearchData. Example: a selected STAGE_ID of
                                // 14 builds the filter STAGE_ID=14.
                                OdtRow = oDsUnguideWFStages.Tables[0].Select("STAGE_ID=" + (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"]);

                                if (OdtRow != null && OdtRow.Length > 0)
                                {
                                    frmUnguidedWfStageEntry oAPEntry = new frmUnguidedWfStageEntry(ref oTools);

                                    oAPEntry.oDtRow = OdtRow[0];

                                    oAPEntry.ShowDialog();

                                    // This assignment only changes the local array slot; the table
                                    // sees the dialog's edits through the row object itself.
                                    OdtRow[0] = oAPEntry.oDtRow;

                                    // Runs whichever way the dialog closed, so whatever values the
                                    // row now holds are committed as its current, unchanged state.
                                    oDsUnguideWFStages.Tables[0].AcceptChanges();

                                }
                            }
                            else
                               MessageBox.Show(WMsg.MsgManager.GetMessage("M_9597"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Deletes every selected stage on the server in one request. Only after the first process
        /// detail reports status 1 are the matching rows removed locally and the grid rebound.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            cWebAPI _webAPI = new cWebAPI(ref oTools);
            UnGuidedWorkflowStage _UnguidedWoorkflowStage = new UnGuidedWorkflowStage();
            try
            {
                if (grdUnguidedWfStage.DataSource != null)
                {
                    int[] iArrSelRows = (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetSelectedRows();
                    if (iArrSelRows != null && iArrSelRows.Length > 0)
                    {
                        if ((grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0]) != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"] != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"].ToString() != "")
                        {
                            // Nothing is sent unless the user answers Yes to confirmation message
                            // M_9594.
                            if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_9594"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                DataRow[] OdtRow = null;

                                bool bRet = false;

                                _UnguidedWoorkflowStage = new UnGuidedWorkflowStage();
                                UnGuidedWorkflowStageRequest _RequestData = new UnGuidedWorkflowStageRequest();
                                ProcessResponse _ResponseData = new ProcessResponse();
                                int nStageId = -1;
                                string sStagId = string.Empty;
                                _RequestData.Token = oTools.sToken;
                                _RequestData.unGuidedWorkflowStages = new List<Nucleus_GateWay.Masters.UnGuidedWorkflowStage>();
                                // Holds the parsed IDs in selection order so the local rows can be
                                // removed after the server call; a slot stays null when its row is
                                // not found in the table.
                                string[] sarrStageID = new string[iArrSelRows.Length];
                                for (int item = 0; item < iArrSelRows.Length; item++)
                                {
                                    OdtRow = null;
                                    
                                    // Same lookup as in btnProperties_Click; rows missing from the
                                    // shared table are left out of the request.
                                    OdtRow = oDsUnguideWFStages.Tables[0].Select("STAGE_ID=" + (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[item])["STAGE_ID"]);

                                    if (OdtRow != null && OdtRow.Length > 0)
                                    {
                                        nStageId = -1;
                                        // TryParse sets nStageId to 0 when STAGE_ID is not a valid
                                        // Int32, so 0 is the value sent in that case.
                                        Int32.TryParse((grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[item])["STAGE_ID"].ToString(), out nStageId);

                                        _UnguidedWoorkflowStage = new UnGuidedWorkflowStage();
                                        // PROCESS_ID numbers the request items from 1 in selection
                                        // order. For example, two selected rows with STAGE_ID 7
                                        // and 12 become items (1, 7) and (2, 12), and sarrStageID
                                        // holds "7" and "12". OPERATION_ID is 2 for every item.
                                        _UnguidedWoorkflowStage.PROCESS_ID = (item + 1);
                                        _UnguidedWoorkflowStage.OPERATION_ID = 2;
                                        _UnguidedWoorkflowStage.STAGE_ID = nStageId;
                                        _RequestData.unGuidedWorkflowStages.Add(_UnguidedWoorkflowStage);
                                        sarrStageID[item] = nStageId.ToString(); 
                                        
                                    }
                                }
                                _ResponseData = _webAPI.Post<UnGuidedWorkflowStageRequest, ProcessResponse>("Master/RemoveUnGuidedWorkflowStage", _RequestData);
                                // An empty token in the response triggers oTools.Relogin. When
                                // that returns 1, the same request is resent once with the
                                // refreshed session token; otherwise the first response is kept.
                                if (_ResponseData != null && _ResponseData.Token.ToString().Length == 0)
                                {
                                    string strNewToken = string.Empty; 
                                    int iRetVal = oTools.Relogin(ref strNewToken);
                                    if (iRetVal == 1)
                                    {
                                        _RequestData.Token = oTools.sToken;
                                        _ResponseData = _webAPI.Post<UnGuidedWorkflowStageRequest, ProcessResponse>("Master/RemoveUnGuidedWorkflowStage", _RequestData);
                                    }
                                }

                                // Only the first process detail is checked, so its status decides
                                // the outcome for the whole batch.
                                if (_ResponseData != null && _ResponseData.ProcessDetails[0].ProcessStatus == 1)
                                {
                                    if (sarrStageID != null && sarrStageID.Length > 0)
                                    {
                                        DataRow[] drOrder = null;
                                        for (int item = 0;item < sarrStageID.Length; item++)
                                        {
                                            drOrder = null;
                                            // Matches by the stored ID string, for example
                                            // STAGE_ID = '7', and removes only the first matching
                                            // row for each ID.
                                            drOrder = oDsUnguideWFStages.Tables[0].Select("STAGE_ID = '" + sarrStageID[item].ToString() + "'");
                                            if (drOrder != null && drOrder.Length > 0)
                                                oDsUnguideWFStages.Tables[0].Rows.Remove(drOrder[0]);
                                        }
                                    }
                                    
                                    // Leaves the table with no pending changes before it is
                                    // rebound to the grid.
                                    oDsUnguideWFStages.Tables[0].AcceptChanges();
                                    
                                    grdUnguidedWfStage.DataSource = oDsUnguideWFStages.Tables[0].DefaultView;
                                    
                                    if (oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                                    {
                                        btnRemove.Enabled = true;
                                        btnProperties.Enabled = true;
                                    }
                                    else
                                    {
                                        btnRemove.Enabled = false;
                                        btnProperties.Enabled = false;
                                    }
                                    // Success message M_9593 is shown only on this path.
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_9593"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else if (_ResponseData != null && _ResponseData.ProcessDetails != null && _ResponseData.ProcessDetails.Count > 0)
                                {
                                    var results = _ResponseData.ProcessDetails.Where(x => x.ProcessStatus != 1).ToList();
                                    // On failure, the first error message of the first process
                                    // detail is raised as an exception so the catch below logs and
                                    // shows it; when there is no such message, no notice is shown.
                                    if (_ResponseData.ProcessDetails[0].ErrorDetails != null && _ResponseData.ProcessDetails[0].ErrorDetails.Count > 0 && !string.IsNullOrWhiteSpace(_ResponseData.ProcessDetails[0].ErrorDetails[0].ErrorMsg))
                                    {
                                        throw new Exception(_ResponseData.ProcessDetails[0].ErrorDetails[0].ErrorMsg);
                                    }
                                    
                                }


                            }

                        }
                        else
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_9595"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Invoking SearchData through the delegate is equivalent to calling it directly.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Mydelegate myDelegate = SearchData;
            myDelegate();
        }

        /// <summary>
        /// Reloads the full stage list from the server, which replaces any filtered binding, and
        /// then empties the search text.
        /// </summary>
        private void tsbClear_Click(object sender, EventArgs e)
        {
            Mydelegate myDelegate = LoadStages;
            myDelegate();
            tsbCmbLookFor.Text = "";
        }

        /// <summary>
        /// Pressing Enter in the search box runs the same search as the Search button.
        /// </summary>
        private void tsbCmbLookFor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    Mydelegate myDelegate = SearchData;
                    myDelegate();
                }
                catch (Exception ex)
                {
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                    }
                    catch
                    {
                    }

                    if (ex.Message.ToString().Trim().Length > 0)
                        MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }


        /// <summary>
        /// Help display is handled entirely by oTools.
        /// </summary>
        private void tsbHelp_Click(object sender, EventArgs e)
        {
            oTools.ShowHelp_Event();
        }

        /// <summary>
        /// Load reads bForStageSelection, so picker mode takes effect only if the flag is set
        /// between construction and ShowDialog.
        /// </summary>
        private void frmUnguidedWfStages_Load(object sender, EventArgs e)
        {
            try
            {
                if (bForStageSelection)
                {
                    tltpStageOptions.Visible = false;
                    gvUnguidedWfStages.OptionsSelection.MultiSelect = false;
                }
                else
                {
                    gvUnguidedWfStages.OptionsSelection.MultiSelect = true;
                }
                // Loading runs after the selection mode is chosen; it also sets the enabled state
                // of Remove and Properties.
                LoadStages();
                
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Filters a copy of the current view rather than the shared table, so the rows of
        /// Tables[0] stay untouched and Clear or any rebind shows the full list again.
        /// </summary>
        private void SearchData()
        {
            string[] oSTActionPointID = new string[1];
            string sLookFor = string.Empty;
            try
            {
                // ToTable copies the rows visible in the table's default view into a new
                // DataTable, and the filter and grid binding below apply to that copy.
                DataTable oDtTable = oDsUnguideWFStages.Tables[0].DefaultView.ToTable();

                
                    Cursor.Current = Cursors.WaitCursor;
                // The typed text is trimmed and upper-cased, so " rev " becomes "REV". After
                // passing through oTools.CompileSQL, it forms a prefix filter of the form
                // STAGE_NAME LIKE '...%', which keeps only names that start with the term.
                if (tsbCmbLookFor.Text.Trim() != string.Empty || tsbCmbLookFor.SelectedIndex != -1)
                {
                    if (!tsbCmbLookFor.Text.Equals(""))
                    {
                        tsbCmbLookFor.Visible = true;
                        sLookFor = tsbCmbLookFor.Text.ToString().Trim().ToUpper();
                        if (!tsbCmbLookFor.Text.ToString().Trim().Equals(""))
                        {
                            oDtTable.DefaultView.RowFilter = " STAGE_NAME LIKE '" + oTools.CompileSQL(sLookFor.ToString()) + "%'";
                        }
                    }
                }

                // A term is saved to the search history only when a non-blank term was used;
                // whitespace-only input skips both the filter and the save.
                if (!sLookFor.Equals(""))
                {
                    Search.CommomSearch slookFor = new Search.CommomSearch(ref oTools);
                    slookFor.SaveSearchCombo(tsbCmbLookFor, Search.CommomSearch.SearhModule.WORK_FLOW_UNGUIDED_STAGE);
                }

                // With no term, the grid is bound to the unfiltered copy, which still shows every
                // stage.
                grdUnguidedWfStage.DataSource = oDtTable.DefaultView;

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Passes this form by reference to CGuiApi.CustomiseUI together with the executing
        /// assembly's name; a return value other than 1 ends the method early.
        /// </summary>
        private void Localise()
        {
            CGuiApi localizeapi = new CGuiApi();
            Form containerForm = null;

            string LocalizeErrMsg = String.Empty;
            try
            {
                containerForm = this;

                if (localizeapi.CustomiseUI(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, ref containerForm, ref LocalizeErrMsg) != 1)
                    return;


            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Fetches the stage list from the web API, rebuilds oDsUnguideWFStages from the returned
        /// data list and binds its first table to the grid. It then refills the search combo and
        /// sets the Remove and Properties buttons.
        /// </summary>
        private void LoadStages()
        {
            cWebAPI _webAPI = new cWebAPI(ref oTools);
            UnGuidedWorkflowStage _UnguidedWoorkflowStage = new UnGuidedWorkflowStage();
            try
            {
                DataRequest _RequestData = new DataRequest();
                DataResponse _ResponseData = new DataResponse();
                string exMessage = string.Empty;

                _RequestData.Token = oTools.sToken;
                // The request carries one WF_PROPERTIES property with value 3, alongside the
                // session token.
                _RequestData.objectProperties.Add(new ObjectProperty { PROPERTY = "WF_PROPERTIES", PROPERTY_VALUE = 3 });

                _ResponseData = _webAPI.Post<DataRequest, DataResponse>("Master/GetUnGuidedWorkflowStageDetails", _RequestData);

                
                // Same single relogin-and-retry step as in btnRemove_Click.
                if (_ResponseData != null && _ResponseData.Token.ToString().Length == 0)
                {
                    string strNewToken = string.Empty;
                    int iRetVal = oTools.Relogin(ref strNewToken);
                    if (iRetVal == 1)
                    {
                        _RequestData.Token = oTools.sToken;
                        _ResponseData = _webAPI.Post<DataRequest, DataResponse>("Master/GetUnGuidedWorkflowStageDetails", _RequestData);
                    }
                }

                if (_ResponseData != null && _ResponseData.ProcessDetails[0].ProcessStatus == 1)
                {
                    // The dataset is replaced as a whole, so the grid and every handler then work
                    // on the freshly returned rows.
                    oDsUnguideWFStages = _webAPI.ConvertDataListToDataSet(_ResponseData.DataList);

                    if (oDsUnguideWFStages != null && oDsUnguideWFStages.Tables.Count > 0)
                    {
                        // When no rows came back, the table is given the STAGE_ID and STAGE_NAME
                        // columns if they are missing. The STAGE_ID lookups, NewRow in
                        // btnAdd_Click and the column writes in picker mode all rely on these
                        // columns.
                        if (oDsUnguideWFStages.Tables[0].Rows.Count == 0)
                        {
                            if (!oDsUnguideWFStages.Tables[0].Columns.Contains("STAGE_ID"))
                                oDsUnguideWFStages.Tables[0].Columns.Add("STAGE_ID", typeof(Int32));

                            if (!oDsUnguideWFStages.Tables[0].Columns.Contains("STAGE_NAME"))
                                oDsUnguideWFStages.Tables[0].Columns.Add("STAGE_NAME", typeof(string));

                            
                        }

                        grdUnguidedWfStage.DataSource = oDsUnguideWFStages.Tables[0].DefaultView;
                    }

                    

                }
                
                else if (_ResponseData != null && _ResponseData.ProcessDetails != null && _ResponseData.ProcessDetails.Count > 0)
                {
                    var results = _ResponseData.ProcessDetails.Where(x => x.ProcessStatus != 1).ToList();
                    // As in removal, a failure that has an error text on the first process detail
                    // becomes an exception for the catch below.
                    if (_ResponseData.ProcessDetails[0].ErrorDetails != null && _ResponseData.ProcessDetails[0].ErrorDetails.Count > 0 && !string.IsNullOrWhiteSpace(_ResponseData.ProcessDetails[0].ErrorDetails[0].ErrorMsg))
                    {
                        throw new Exception(_ResponseData.ProcessDetails[0].ErrorDetails[0].ErrorMsg);
                    }
                }

                

                // The search combo is refilled for the unguided-stage module on every load that
                // throws no exception, whether or not the fetch succeeded.
                Search.CommomSearch.SearhModule _eModule = new Search.CommomSearch.SearhModule();
                _eModule = Search.CommomSearch.SearhModule.WORK_FLOW_UNGUIDED_STAGE;

                Search.CommomSearch oCmnSearch = new Search.CommomSearch(ref oTools);
                oCmnSearch.FillSearchCombo(tsbCmbLookFor, _eModule);

                // The buttons are disabled when the dataset is null, has no tables or has no rows.
                if (oDsUnguideWFStages != null && oDsUnguideWFStages.Tables.Count > 0 && oDsUnguideWFStages.Tables[0].Rows.Count > 0)
                {
                    btnRemove.Enabled = true;
                    btnProperties.Enabled = true;
                }
                else
                {
                    btnRemove.Enabled = false;
                    btnProperties.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Acts only in picker mode. A double-click on a row with a non-empty STAGE_ID copies that
        /// row's ID and name into oDtRow and closes the form with OK; otherwise nothing happens.
        /// </summary>
        private void grdUnguidedWfStage_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (bForStageSelection)
                {
                    if (grdUnguidedWfStage.DataSource != null)
                    {
                        int[] iArrSelRows = (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetSelectedRows();
                        if (iArrSelRows != null && iArrSelRows.Length > 0)
                        {
                            if ((grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0]) != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"] != null && (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"].ToString() != "")
                            {

                                // NewRow gives oDtRow the table's full schema, but only STAGE_ID
                                // and STAGE_NAME are filled; the other columns keep their
                                // defaults.
                                oDtRow = oDsUnguideWFStages.Tables[0].NewRow();

                                oDtRow["STAGE_ID"] = (grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_ID"];
                                oDtRow["STAGE_NAME"] = (string)(grdUnguidedWfStage.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView).GetDataRow(iArrSelRows[0])["STAGE_NAME"].ToString();

                                // Setting DialogResult before Close lets the caller of ShowDialog
                                // see OK and then read oDtRow.
                                DialogResult = DialogResult.OK;
                                this.Close();

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch
                {
                }

                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion 

        #region Delegates
        /// <summary>
        /// Parameterless void delegate that the search and clear handlers use to invoke SearchData
        /// or LoadStages.
        /// </summary>
        public delegate void Mydelegate();

        #endregion       

        /// <summary>
        /// Opens the unguided mail configuration dialog modally with the shared tools and the stage
        /// dataset. Both are passed by ref, so that form's constructor could replace the references
        /// this form holds.
        /// </summary>
        private void btnMail_Click(object sender, EventArgs e)
        {
            frmWFMailConfigUnguided frmConfig = new frmWFMailConfigUnguided(ref oTools, ref oDsUnguideWFStages);
            frmConfig.ShowDialog();
        }
    }
}
