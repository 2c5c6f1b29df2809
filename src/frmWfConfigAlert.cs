/*
 * Shows the variable parameters of a configurable workflow stage and turns the values the user
 * gives into one result row for the caller. The parameter rows in oDs table 0 are bound to the
 * xtlCriteria tree. Selecting a row picks its editor by SELECTION_TYPE. The lookup button calls
 * SwitchToSearch, which sends the row by PARAM_ID to a Select* method; that method runs a search,
 * joins the chosen items into comma lists and writes them back into PARAM_VAL_DISP and PARAM_VAL.
 * OK builds the call string from every row and appends it to oDsResult; Snooze moves the
 * activation time forward; Abort marks the activation finished. The caller must set the public
 * fields (names, activation id, CAN_FORWARD value) before the form loads, because Load and the
 * buttons read them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;

namespace Workflow
{
    public partial class frmWfConfigAlert : Form
    {
        #region Configration parameter
        /// <summary>
        /// Source of SQL execution, error logging and login data; it is assigned only by the second
        /// constructor, so the parameterless one leaves it null.
        /// </summary>
        Shared.Tools oTools;
        /// <summary>
        /// Parameter table bound to the tree; the code reads its columns PARAM_ID, SP_PARAM_DET_ID,
        /// PARAM_VAL, PARAM_VAL_DISP, SELECTION_TYPE, PARAM_TYPE, IS_SINGLE and SP_NAME, so any
        /// table passed in must provide them.
        /// </summary>
        private DataSet oDs = null;
        /// <summary>
        /// Filled with stage names by WFStages.
        /// </summary>
        private DataSet oDsWF = new DataSet();
        /// <summary>
        /// Caller's result set; btnOk_Click appends a row to Tables[0], which must already hold the
        /// columns CONFIG_ACTIVATE_ID, QUERY, CAN_FORWARD, WF_NAME and STAGE_NAME.
        /// </summary>
        private DataSet oDsResult = new DataSet();
        private DataSet oDsParam = null;
        /// <summary>
        /// Keeps the rows picked by the lookups between clicks, tagged with SP_PARAM_DET_ID (or
        /// PARAM_ID in SelectTaskName), so a repeat lookup for one row replaces only that row's
        /// entries; an empty lookup sets it to null.
        /// </summary>
        public DataSet oDsResTemp = new DataSet();
        private bool bIsEdit = false;
        private int iWFTeamID = 0;
        private int iObjId = 0;
        private string sObjType = string.Empty;
        /// <summary>
        /// Set true by btnAbort_Click after its update runs, just before the form closes.
        /// </summary>
        public bool sAbort = false;
        /// <summary>
        /// sWfName and sStageName fill the Load labels and the WF_NAME and STAGE_NAME of the result
        /// row; iWfConfigActivateId picks the WF_CONFIG_ACTIVE_DETAILS row that Snooze and Abort
        /// update.
        /// </summary>
        public string sWfName = string.Empty;
        public string sStageName = string.Empty;
        public int iWfConfigActivateId = 0;

        /// <summary>
        /// A value of 2 makes WFStages use its document-based query; any other value uses the
        /// project-based one.
        /// </summary>
        public int iReportType = -1;
        /// <summary>
        /// Copied as is into CAN_FORWARD of the row that btnOk_Click adds.
        /// </summary>
        public int iCanforward = -1;  

        /// <summary>
        /// Each display/ID pair below holds the last comma-joined selection of one lookup; some
        /// lookups pass the ID string back into the search before clearing it, so the previous
        /// choice carries into the next search.
        /// </summary>
        private string sProjectTye = string.Empty;
        private string sProjectTypeID = string.Empty;
        private string sProjectNo = string.Empty;
        private string sProjectID = string.Empty;
        private string sLoginName = string.Empty;
        private string sUserName = string.Empty;
        private string sWFSelectedName = string.Empty;
        private string sWFSelectedID = string.Empty;
        private string sDocGenokey = string.Empty;
        private string sDocLevels = string.Empty;
        private string sAreaCodeID = string.Empty;
        private string sAreaDes = string.Empty;
        private string sPlanSatge = string.Empty;
        private string sPlanStageNameList = string.Empty;
        private string sTskGenokey = string.Empty;
        private string sTskLevels = string.Empty;
        private string sSeletedCriteria = string.Empty;
        private string sSeletedValue = string.Empty;
        private string sSystem = string.Empty;
        private string sSystemDes = string.Empty;
        private string sTskStatus = string.Empty;
        private string sTskStatusDes = string.Empty;
        private string sDocOrigin = string.Empty;
        private string sDocOriginDes = string.Empty;
        private string sARCCode = string.Empty;
        private string sARCCodeDes = string.Empty;
        private string sASCCode = string.Empty;
        private string sASCCodeDes = string.Empty;
        private string sVendorName = string.Empty;
        private string sVendorNameList = string.Empty;
        private string sTaskName = string.Empty;
        private string sTaskID = string.Empty;
        private string sDisCode = string.Empty;
        private string sDisName = string.Empty;

        private string sPTFinalQuery = string.Empty;

        private string sActCodes = string.Empty;
        private string sActDesc = string.Empty;

        private string sOriginCode = string.Empty;
        private string sOriginNames = string.Empty;

        private string sLCSCode = string.Empty;
        private string sLCSDes = string.Empty;

        private string sCHAR_ID_LOV_ID = string.Empty;
        private string sLOV_Values = string.Empty;
        private string sFieldName = string.Empty;
        private string sFieldDesc = string.Empty;
        private string sTransTye = string.Empty;
        private string sTransTypeID = string.Empty;

        private string sRevSeriesID = string.Empty;
        private string sRevSeriesDescr = string.Empty;
        private string sDocNo = string.Empty;
        private string sIdocIds = string.Empty;

        /// <summary>
        /// Passed by ref to Get_Order; if it comes back true, the project row shows "All Projects
        /// Selected" in place of the project numbers.
        /// </summary>
        private bool bisSelectAlProj = false;
        #endregion
        /// <summary>
        /// Builds the controls only; oTools and oDs stay unset.
        /// </summary>
        public frmWfConfigAlert()
        {
            InitializeComponent();
        }
        /// <summary>
        /// DataSet is a reference type, so oDs and oDsResult point to the caller's objects: rows
        /// written or added here are visible through the caller's variables after the form closes.
        /// </summary>
        public frmWfConfigAlert(ref Shared.Tools roTools,ref DataSet oDsVal
            ,int iObjectId , string sObjectType , ref DataSet oDsResultSet)
        {
            InitializeComponent();
            oTools = roTools;

            oDs = oDsVal;
            iObjId = iObjectId;
            sObjType = sObjectType;
            oDsResult = oDsResultSet;
        }

        /// <summary>
        /// Sends the first selected tree node to SwitchToSearch using its PARAM_ID and
        /// SP_PARAM_DET_ID; the body matches btnFixedEdit_ButtonClick.
        /// </summary>
        private void btnFixedEdit_Click(object sender, EventArgs e)
        {
            DataRow oRow = null;
            string sSQl = string.Empty;
            try
            {
                // Count is checked before Selection[0] is read, so an empty selection does not
                // index out of range; an empty PARAM_ID is skipped so Convert.ToInt32 never
                // receives "".
                if (xtlCriteria.Selection.Count != 0 && xtlCriteria.Selection[0] != null &&
                    xtlCriteria.Selection[0]["PARAM_ID"].ToString() != string.Empty)
                {
                    SwitchToSearch(Convert.ToInt32(xtlCriteria.Selection[0]["PARAM_ID"].ToString()), Convert.ToInt32(xtlCriteria.Selection[0]["SP_PARAM_DET_ID"].ToString()));
                }
            }
            catch (Exception ex)
            {
                // A failure while logging is swallowed, so the handler never throws back into the
                // message loop.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Prepares the display: snooze defaults to index 0, the labels take the workflow and stage
        /// names, and the tree binds to the parameter rows before the CWEIManager initialisation
        /// with this module and form name.
        /// </summary>
        private void frmWfConfigAlert_Load(object sender, EventArgs e)
        {
            try
            {
                string stmp = string.Empty;
                // The index, not the item text, is later used as the number of hours to snooze, so
                // index 0 means zero hours.
                cboSnooze.SelectedIndex = 0;

                lblMsg.Text = sStageName;

                // Replaces the text set on the line above with the full message.
                lblMsg.Text = sStageName + " of the Workflow " + sWfName +
                    ", is a configurable stage.\r\nAs the current stage resource, " +
                    "please specify value for the variable parameters.";

                DataSet oDsTemp = new DataSet();
                // The tree uses SP_PARAM_DET_ID as its node key, and the Select* methods use the
                // same column to find the row to update; binding to DefaultView writes edits
                // straight into oDs.Tables[0].
                xtlCriteria.KeyFieldName = "SP_PARAM_DET_ID";

                xtlCriteria.DataSource = oDs.Tables[0].DefaultView;
                // "DOC" gives "Document", "TSK" gives "Task", and any other type gives "Object";
                // btnDetails_Click uses the same two codes.
                if (sObjType == "DOC") stmp = "Document";
                else if (sObjType == "TSK") stmp = "Task";
                else stmp = "Object";
                lblDetails.Text = "To know the details about the  " + stmp + " which is getting sent through the workflow \r\n "
                    + sWfName + ",click on the details button.";
                Shared.CWEIManager cweiManager = null;
                object oParent = null;
                cweiManager = new Shared.CWEIManager(ref oTools);
                oParent = this;
                string sretval = string.Empty;
                // The form itself goes in as the parent, by ref, together with the executing
                // module name and the form name.
                if (cweiManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oParent, ref sretval) != 1)
                {
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Pushes this activation's ACTIVATE_DATE_TIME forward by the chosen number of hours,
        /// counted from the date returned by cWorkFlow.CurrentDate, then closes the form.
        /// </summary>
        private void btnSnooze_Click(object sender, EventArgs e)
        {
            int iRetVal = 1;
            DataSet oDsTemp = new DataSet();
            string sErr = string.Empty;
            string[] sSQL = null;
            string[] sSQL1 = new string[1];
            string curDate = string.Empty;
            DateTime dTime = DateTime.Now;

            cWorkFlow oWorkflow = new cWorkFlow(ref oTools);
            try
            {
                curDate = oWorkflow.CurrentDate();
                // Without a current date no new time can be computed; the exception is logged in
                // the catch and the form stays open.
                if(curDate == string.Empty) throw new Exception(WMsg.MsgManager.GetMessage("M_5993"));
                DateTime dTmp1 = Convert.ToDateTime(curDate);
                // The combo index is the hour count: with a current date of 10:00 and index 3,
                // dTime is 13:00 on the same day, written as "yyyy-MM-ddTHH:mm:ss".
                dTime = dTmp1.AddHours(Convert.ToDouble(cboSnooze.SelectedIndex.ToString()));

                // dTime goes into the SQL in the sortable ISO format, so the text does not depend
                // on the current culture.
                sSQL1[0] = " UPDATE WF_CONFIG_ACTIVE_DETAILS SET ACTIVATE_DATE_TIME = N'" + dTime.ToString("s", CultureInfo.InvariantCulture)
                                + "' WHERE CONFIG_ACTIVATE_ID = " + iWfConfigActivateId + "";

                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL1, ref sSQL, ref sErr);

                // Close is inside the try, so any earlier exception leaves the dialog open.
                this.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Aborts the stage in two steps: it reads CAN_FORWARD of the mapping behind this
        /// activation, then sets the activation's STATUS to 2 with the editor and edit date, and
        /// closes the form.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            string sErr = string.Empty;
            try
            {
                int iRetVal = 1;
                DataSet oDsTemp = new DataSet();
                cWorkFlow oWorkflow = new cWorkFlow(ref oTools);
                string _sCurrentDate = oWorkflow.GetDate();
                string[] sSQL = null;
                string[] sSQL1 = new string[1];

                // Like every query string this form passes to oTools, it starts with "*,"; the
                // inner select finds the CONFIG_MAP_ID of the activation row.
                sSQL1[0] = "*, " + " SELECT CAN_FORWARD FROM WF_CONFIG_MAP_MSTR WHERE CONFIG_MAP_ID= " +
                            "(SELECT CONFIG_MAP_ID FROM WF_CONFIG_ACTIVE_DETAILS WHERE CONFIG_ACTIVATE_ID= " +
                            iWfConfigActivateId + ")";

                iRetVal = oTools.GetData(oTools.Native, sSQL1, ref oDsTemp, ref sErr);

                // A failed call, a missing DataSet or no matching row stops the abort with an
                // error message.
                if (iRetVal != 1 || oDsTemp == null || oDsTemp.Tables[0].Rows.Count == 0)
                {
                    throw new Exception("Error while checking abort option.");
                }
                else
                {
                    // Only the text "0" blocks the abort; any other value, including an empty one
                    // from a null column, lets it go ahead.
                    if (oDsTemp.Tables[0].Rows[0]["CAN_FORWARD"].ToString() == "0")
                    {
                        throw new Exception("Cannot forward without completing the configured action.");
                    }
                }

                // LAST_EDITED_ON takes the date from cWorkFlow.GetDate, read at the start of the
                // handler.
                sSQL1[0] = " UPDATE WF_CONFIG_ACTIVE_DETAILS SET STATUS =2 , LAST_EDITED_BY=  N'" + oTools.CompileSQL(oTools.LoginName.ToString())
                                + "' , LAST_EDITED_ON=  N'" + _sCurrentDate
                                + "' WHERE CONFIG_ACTIVATE_ID = " + iWfConfigActivateId + "";

                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL1, ref sSQL, ref sErr);

                // Set after the update call returns, whatever value it returned.
                sAbort = true;

                this.Close();


            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows the error to the user before logging
                // it, so a refused abort explains why the form stayed open.
                sErr = ex.Message;
                System.Windows.Forms.MessageBox.Show(ex.Message, WMsg.MsgManager.GetMessage("M_7942"),
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, "cWorkFlows", "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Sends a parameter to its lookup by PARAM_ID; the ids are distinct, so at most one branch
        /// runs. Ids 8, 52, 61, 65, 68, 71, 90 and 102 all go to SelectUsers and 11 to
        /// SelectWorkflow, each with the row id; the others receive only the PARAM_ID and find
        /// their row by it. Ids 44, 45 and any unlisted id do nothing, and ids whose target has an
        /// empty body leave the row as it is.
        /// </summary>
        private void SwitchToSearch(int iParamID, int iParamRowID)
        {
            if (iParamID == 1)
            {
                SelectProject(1);
            }

            if (iParamID == 8 )
            {
                SelectUsers(8, iParamRowID);
            }

            if (iParamID == 10)
            {
                SelectDocGenealogy(10);
            }

            if (iParamID == 11 )
            {
                SelectWorkflow(11, iParamRowID);
            }           

            if (iParamID == 22)
            {
                SelectDocOrigin(22);
            }

            if (iParamID == 23)
            {
                SelectARC(23);
            }

            if (iParamID == 24)
            {
                SelectASC(24);
            }

            if (iParamID == 12)
            {
                SelectArea(12);
            }

            if (iParamID == 2)
            {
                SelectProjectType(2);
            }

            if (iParamID == 14)
            {
                SelectTskGenealogy(14);
            }

            if (iParamID == 16)
            {
                SelectSubmission(16);
            }

            if (iParamID == 17)
            {
                SelectSystem(17);
            }

            if (iParamID == 18)
            {
                SelectTaskStatus(18);
            }

            if (iParamID == 25)
            {
                SelectVendor(25);
            }

            if (iParamID == 35)
            {
                SelectTaskName(35);
            }

            if (iParamID == 38)
            {
                SelectDiscipline(38);
            }

            if (iParamID == 44)
            {
            }

            if (iParamID == 45)
            {
            }

            if (iParamID == 48)
            {
                SelectLCS(48);
            }

            if (iParamID == 49)
            {
                SelectCustomproperty(49);
            }

            if (iParamID == 61)
            {
                SelectUsers(61, iParamRowID);
            }

            if (iParamID == 65)
            {
                SelectUsers(65, iParamRowID);
            }

            if (iParamID == 68)
            {
                SelectUsers(68, iParamRowID);
            }

            if (iParamID == 71)
            {
                SelectUsers(71, iParamRowID);
            }

            if (iParamID == 90)
            {
                SelectUsers(90, iParamRowID);
            }

            if (iParamID == 52)
            {
                SelectUsers(52, iParamRowID);
            }

            if (iParamID == 102)
            {
                SelectUsers(102, iParamRowID);
            }


			if (iParamID == 120)
			{
				SortingOrder(120);
			}

			if (iParamID == 122)
			{
				TransmittalType(122);
			}
			if (iParamID == 124)
			{
				RevisionSeries(124);
			}
			if (iParamID == 123)
			{
				SelectDocuments(123);
			}

        }

        /// <summary>
        /// Runs the workflow-team search, tags each returned row with iParamRowID and replaces that
        /// row's entries in oDsResTemp with them. The team ids are quoted and the names are joined:
        /// ids 5 and 9 named A and B give PARAM_VAL "'5','9'" and PARAM_VAL_DISP "A,B" on the
        /// parameter row.
        /// </summary>
        private void SelectWorkflow(int iParmID, int iParamRowID)
        {
            DataRow[] drRows = null;
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;
            int ilResult = -1;
            DataRow[] dr = null;
            bool bistoSelect = false;
            bool bSelectProject = true;
            try
            {
                // Returns at once if no parameter row has this SP_PARAM_DET_ID, so the writes
                // further down always find a row.
                dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                if (dr.Length == 0)
                    return;

                drRows = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                CommonSearch oSearch = new CommonSearch(ref oTools);
                if (oSearch.Get_WFTeam(ref oDs1, ref bSelectProject, ref sErr) < 0)
                    throw (new Exception(sErr));
                // Both lists are reset after the search, so they hold only what it returned.
                sWFSelectedID = string.Empty;
                sWFSelectedName = string.Empty;

                drRows = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParmID);

                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                {
                    if (!oDs1.Tables[0].Columns.Contains("SP_PARAM_DET_ID"))
                    {
                        // The returned rows need this column so they can be tagged with the
                        // parameter row and found again in oDsResTemp.
                        oDs1.Tables[0].Columns.Add("SP_PARAM_DET_ID", typeof(System.Int32));
                    }



                    if (bistoSelect)
                    {
                    }
                    else
                    {
                        foreach (DataRow dtRow in oDs1.Tables[0].Rows)
                        {
                            sWFSelectedID = sWFSelectedID + "'"
                            + oTools.CompileSQL(dtRow["WF_TEAM_ID"].ToString()) + "',";
                            sWFSelectedName = sWFSelectedName + dtRow["WF_TEAM_NAME"].ToString() + ",";

                            dtRow["SP_PARAM_DET_ID"] = iParamRowID;
                        }

                    }
                    // Accepting the changes before the merge brings the rows into oDsResTemp as
                    // unchanged rows.
                    oDs1.AcceptChanges();

                    if (oDsResTemp != null && oDsResTemp.Tables.Count > 0 && oDsResTemp.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] dRow = oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = " + iParamRowID);

                        if (dRow != null && dRow.Length != 0)
                        {
                            foreach (DataRow dr1 in dRow)
                            {
                                // Delete followed by AcceptChanges removes this row's earlier
                                // picks for good, so the merge below does not duplicate them.
                                dr1.Delete();
                            }
                            oDsResTemp.AcceptChanges();
                        }


                            
                        oDsResTemp.Merge(oDs1);
                    }
                    else
                    {
                        // Copy keeps oDsResTemp separate from the local oDs1 when nothing is
                        // stored yet.
                        oDsResTemp = oDs1.Copy();
                    }


                    oDsResTemp.AcceptChanges();

                    if (!sWFSelectedName.Equals(string.Empty))
                    {
                        // Drops the trailing comma added by the loop: "A,B," becomes "A,B".
                        sWFSelectedName = sWFSelectedName.Substring(0, sWFSelectedName.Length - 1);
                    }
                    if (!sWFSelectedID.Equals(string.Empty))
                    {
                        sWFSelectedID = sWFSelectedID.Substring(0, sWFSelectedID.Length - 1);
                    }

                    dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                    dr[0]["PARAM_VAL_DISP"] = sWFSelectedName.ToString();
                    dr[0]["PARAM_VAL"] = sWFSelectedID.ToString();

                    FillSelectedInputCriteria();
                }
                else
                {
                    // An empty search result clears both columns, because the lists were reset
                    // above.
                    dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                    dr[0]["PARAM_VAL_DISP"] = sWFSelectedName.ToString();
                    dr[0]["PARAM_VAL"] = sWFSelectedID.ToString();

                    FillSelectedInputCriteria();

                    // Setting it to null discards the stored picks of every parameter row, not
                    // only this one.
                    oDsResTemp = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Copies SELECTION into SELECTED_VALUE and, as a string, into SELECTED_ID on the first row
        /// with this PARAM_ID, then rebinds; with no such row, dr[0] throws and the error goes to a
        /// message box and the log.
        /// </summary>
        public void SelectValue(int iParmID)
        {
            try
            {
                DataRow[] dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                dr[0]["SELECTED_VALUE"] = dr[0]["SELECTION"];
                dr[0]["SELECTED_ID"] = dr[0]["SELECTED_VALUE"].ToString();
                FillSelectedInputCriteria();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                
				try	
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"ricCombo_SelectedValueChanged",this.Name , "Workflow");
				}
				catch{}
            }
            finally
            {
            }
        }

        /// <summary>
        /// Binds the tree to oDs again so values just written into the rows appear; the key field
        /// is set before the data source, as in Load.
        /// </summary>
        private void FillSelectedInputCriteria()
        {
            try
            {
                DataRow oRow = null;
                DataSet oDsTemp = new DataSet();
                xtlCriteria.KeyFieldName = "SP_PARAM_DET_ID";

                xtlCriteria.DataSource = oDs.Tables[0].DefaultView;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {

            }
        }

        private void SelectDocuments(int iParmID)
        {
        }

		private void RevisionSeries(int? iParmID)
		{
		}

        /// <summary>
        /// Fills the transmittal-type row for the projects already chosen. It needs a project value
        /// on the PARAM_ID 1 row, searches with the previous codes and the single-pick flag, and
        /// writes quoted codes such as "'A','B'" with their joined descriptions.
        /// </summary>
        private void TransmittalType(int? iParmID)
        {
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
            bool bistoSelect = true;
            DataRow[] dr = null;
            int ilConv = -1;

            try
            {
                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);

                if (dr != null && dr.Length != 0)
                {
                    // Multi-pick stays on unless IS_SINGLE parses to exactly 1: "1" turns it off,
                    // while "", "0" or text that does not parse leaves it on.
                    if (dr[0]["IS_SINGLE"].ToString().Length > 0)
                        if (int.TryParse(dr[0]["IS_SINGLE"].ToString(), out ilConv))
                            if (ilConv == 1)
                                bistoSelect = false;
                }
                string sTempOrderID = string.Empty;
                DataRow[] drRow = null;
                // Transmittal types depend on the PARAM_ID 1 row. Its PARAM_VAL is passed to the
                // search.
                drRow = oDs.Tables[0].Select("PARAM_ID=" + 1);
                if (drRow.Length != 0)
                {
                    // A DBNull value passes this test but turns into "" through ToString, which
                    // the check below then rejects.
                    if (!drRow[0]["PARAM_VAL"].Equals("NULL") && !drRow[0]["PARAM_VAL"].Equals(string.Empty))
                        sTempOrderID = drRow[0]["PARAM_VAL"].ToString();
                }
                // Without projects there is nothing to look up, so the user is told to pick one
                // and the row is left as it was.
                if (sTempOrderID.Equals("NULL") || sTempOrderID.Equals(string.Empty))
                {
                    throw (new Exception("Select at least one project"));
                }

                // sTransTypeID still holds the previous selection here and is passed by ref, then
                // cleared on the next lines.
                if (oSearch.Get_TransType(ref oDs1, ref sTransTypeID, ref sErr, bistoSelect, sTempOrderID) < 0)
                    throw (new Exception(sErr));
                sTransTye = string.Empty;
                sTransTypeID = string.Empty;



                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in oDs1.Tables[0].Rows)
                    {
                        sTransTye = sTransTye + dtRow["TRANS_DESC"].ToString() + ",";
                        sTransTypeID = sTransTypeID + "'" + dtRow["TRANS_CODE"].ToString() + "',";
                    }
                    if (!sTransTye.Equals(string.Empty))
                    {
                        sTransTye = sTransTye.Substring(0, sTransTye.Length - 1);
                    }
                    if (!sTransTypeID.Equals(string.Empty))
                    {
                        sTransTypeID = sTransTypeID.Substring(0, sTransTypeID.Length - 1);
                    }
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sTransTye.ToString();
                    dr[0]["PARAM_VAL"] = sTransTypeID.ToString();
                    FillSelectedInputCriteria();
                }
                else
                {
                    // An empty result clears both columns of the row.
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sTransTye.ToString();
                    dr[0]["PARAM_VAL"] = sTransTypeID.ToString();
                    FillSelectedInputCriteria();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }

        }

        private void SortingOrder(int? iParmID)
        {
        }

        private void SelectCustomproperty(int? iParmID)
        {
        }

        private void SelectLCS(int? iParmID)
        { 
        }

        /// <summary>
        /// Loads into oDsWF the distinct names of stages whose run-stage status is 0, for the
        /// projects in sProjectID, and returns 1 on success or -1 with sErr set. sProjectID goes
        /// straight into an IN list, so it must be a comma list of numeric ids such as "3,7", the
        /// form SelectProject builds.
        /// </summary>
        private int WFStages(string sProjectID , ref string sErr)
        {
            string[] sSQL = new string[1];
            try
            {                                              
				// With report type 2, stages are collected both from runs on the project's
				// documents and from runs on tasks linked to those documents through WBS_OBJECTS
				// with LINK_TYPE 0, merged by UNION.
				if (iReportType == 2)
				{
                sSQL[0] = "*,SELECT DISTINCT WTSD.STAGE_NAME "
							+ " FROM  DOC_INFO DI "
							+ " LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID=DI.IDOC_ID and WRT.OBJECT_TYPE='DOC' "
							+ " LEFT OUTER JOIN WF_RUN_STAGE_STATUS\tWRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0 "
							+ " INNER JOIN WF_TEAM_STAGE_DET WTSD "
							+ " ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID"
							+ " WHERE DI.ORDER_ID in (" + sProjectID + ")" 
							+" UNION SELECT DISTINCT WTSD.STAGE_NAME "
							+ " FROM  DOC_INFO DI "
							+ " LEFT OUTER JOIN WBS_OBJECTS WO ON WO.OBJECT_ID=DI.IDOC_ID AND WO.LINK_TYPE=0"
							+ " LEFT  OUTER JOIN WBS_DETAILS WD ON WD.TASK_ID=WO.TASK_ID"
							+ " LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID= WO.TASK_ID and WRT.OBJECT_TYPE='TSK' "
							+ " LEFT OUTER JOIN WF_RUN_STAGE_STATUS\tWRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0  " 
							+ " INNER JOIN WF_TEAM_STAGE_DET WTSD "
							+ " ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID"
							+ " WHERE DI.ORDER_ID in (" + sProjectID + ")";
				}
				else
				{
                    // Otherwise stages come from task runs under the project's WBS, leaving out
                    // WBS rows with STATUS 4.
                    sSQL[0] = "*,SELECT DISTINCT WTSD.STAGE_NAME "
                        + " FROM ORDER_MASTER OM "
                        + " LEFT OUTER JOIN WBS_HEADER WH ON WH.ORDER_ID=OM.ORDER_ID "
                        + " LEFT OUTER JOIN WBS_DETAILS WD ON WD.WBS_ID=WH.WBS_ID AND WD.STATUS <> 4"
                        + " LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID=WD.TASK_ID and WRT.OBJECT_TYPE='TSK'"
                        + " LEFT OUTER JOIN WF_RUN_STAGE_STATUS\tWRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0"
                        + " INNER JOIN WF_TEAM_STAGE_DET WTSD "
                        + " ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID"
                        + " WHERE OM.ORDER_ID in (" + sProjectID + ")";
				}

                // Zero is treated as a failure as well, so only a positive result counts as
                // success.
                if (oTools.GetData(oTools.Native, sSQL, ref oDsWF, ref sErr) <= 0)
                {
                    throw (new Exception(sErr));
                }


                return 1;
					
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return -1;
            }
            finally
            {
                sSQL = null;
            }
        }

        /// <summary>
        /// Fills the discipline row from the discipline search, using IS_SINGLE to decide between
        /// one pick and many, as TransmittalType does. The previous quoted code list goes into the
        /// search; the result is written as codes like "'C','E'" with names "Civil,Electrical".
        /// </summary>
        private void SelectDiscipline(int iParmID)
        {
            bool bistoSelect = true;
            DataRow[] dr = null;
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;
            int ilConv = -1;
            try
            {
                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);

                if (dr != null && dr.Length != 0)
                {
                    if (dr[0]["IS_SINGLE"].ToString().Length > 0)
                        if (int.TryParse(dr[0]["IS_SINGLE"].ToString(), out ilConv))
                            if (ilConv == 1)
                                bistoSelect = false;
                }

                Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
                // The current sDisCode is passed in before it is reset on the next lines.
                if (oSearch.Get_Discipline(ref oDs1, 1, bistoSelect, sDisCode, ref sErr) < 0)
                    throw (new Exception(sErr));
                sDisCode = string.Empty;
                sDisName = string.Empty;



                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in oDs1.Tables[0].Rows)
                    {
                        sDisCode = sDisCode + "'"
                       + oTools.CompileSQL(dtRow["DISPLN_CODE"].ToString()) + "',";

                        sDisName = sDisName + dtRow["DISPLN_NAME"].ToString() + ",";
                    }
                    if (!sDisCode.Equals(string.Empty))
                    {
                        sDisCode = sDisCode.Substring(0, sDisCode.Length - 1);
                    }
                    if (!sDisName.Equals(string.Empty))
                    {
                        sDisName = sDisName.Substring(0, sDisName.Length - 1);
                    }

                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sDisName.ToString();
                    dr[0]["PARAM_VAL"] = sDisCode.ToString();
                    FillSelectedInputCriteria();
                }
                else
                {
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sDisName.ToString();
                    dr[0]["PARAM_VAL"] = sDisCode.ToString();
                    FillSelectedInputCriteria();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Runs the task search for parameter 35 and keeps the returned rows in oDsResTemp tagged
        /// by PARAM_ID. The joined task names, not the quoted ids, go into PARAM_VAL;
        /// PARAM_VAL_DISP is not written here.
        /// </summary>
        private void SelectTaskName(int iParmID)
        {
            string sErr = string.Empty;
            
            DataRow[] dr = null; DataRow[] dr1 = null;
            DataSet oDsTemp = new DataSet();
            bool bIstoSelect = false;
            int ilTemp = -1;
            try
            {
                // Returns at once if the parameter table has no PARAM_ID 35 row.
                dr1 = oDs.Tables[0].Select("PARAM_ID=" + 35);
                if (dr1.Length == 0)
                    return;

                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
                if (oSearch.Get_Task(ref oDsTemp , 1 , Convert.ToInt32(0),ref sErr) < 0)
                    throw (new Exception(sErr));

                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);

                if (oDsTemp != null && oDsTemp.Tables.Count > 0 && oDsTemp.Tables[0].Rows.Count > 0)
                {
                    if (!oDsTemp.Tables[0].Columns.Contains("PARAM_ID"))
                    {
                        oDsTemp.Tables[0].Columns.Add("PARAM_ID", typeof(System.Int32));
                    }



                    // This branch would keep only the first row as a user login and name, the same
                    // shape as in SelectUsers.
                    if (bIstoSelect)
                    {
						sLoginName = "'"
						             + oTools.CompileSQL(oDsTemp.Tables[0].Rows[0]["LOGIN_NAME"].ToString()) + "',";

						sUserName = oDsTemp.Tables[0].Rows[0]["USER_NAME"].ToString() + ",";
						oDsTemp.Tables[0].Rows[0]["PARAM_ID"] = iParmID;
					}
					else
					{
						// The task lists are reset only when the search returned rows.
						sTaskID = string.Empty;
						sTaskName = string.Empty;
						foreach (DataRow dtRow in oDsTemp.Tables[0].Rows)
						{
							sTaskID = sTaskID + "'"
								   + oTools.CompileSQL(dtRow["TASK_ID"].ToString()) + "',";
							
							sTaskName = sTaskName + dtRow["TASK_NAME"].ToString() + ",";

							dtRow["PARAM_ID"] = iParmID;
						}

					}
                    oDsTemp.AcceptChanges();

                    if (oDsResTemp != null && oDsResTemp.Tables.Count > 0 && oDsResTemp.Tables[0].Rows.Count > 0)
                    {
                        // Earlier picks are found here by PARAM_ID, not by SP_PARAM_DET_ID as in
                        // the other lookups.
                        DataRow[] dRow = oDsResTemp.Tables[0].Select("PARAM_ID = " + iParmID);

                        if (dRow != null && dRow.Length != 0)
                        {
                            foreach (DataRow dtRow in dRow)
                            {
                                dtRow.Delete();
                            }
                            oDsResTemp.AcceptChanges();
                        }
						oDsResTemp.Merge(oDsTemp);
                    }
                    else
                    {
                        oDsResTemp = oDsTemp.Copy();
                    }


                    oDsResTemp.AcceptChanges();

					if (!sTaskName.Equals(string.Empty))
					{
						sTaskName = sTaskName.Substring(0, sTaskName.Length - 1);
					}
					if (!sTaskID.Equals(string.Empty))
					{
						sTaskID = sTaskID.Substring(0, sTaskID.Length - 1);
					}
					dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
					dr[0]["PARAM_VAL"] = sTaskName.ToString();

					FillSelectedInputCriteria();
                }
                else
                {
                    // When nothing is returned, the user strings are written into SELECTED_VALUE
                    // and SELECTED_ID, and every stored pick is dropped.
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
					dr[0]["SELECTED_VALUE"] = sUserName.ToString();
					dr[0]["SELECTED_ID"] = sLoginName.ToString();
                    FillSelectedInputCriteria();
                    oDsResTemp = null;
                }

				// Runs after either branch, so on an empty result PARAM_VAL takes whatever
				// sTaskName held from an earlier call.
				dr[0]["PARAM_VAL"] = sTaskName.ToString();

				FillSelectedInputCriteria();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        private void SelectVendor(int iParmID)
        {
        }

        private void SelectASC(int iParmID)
        {
        }

        private void SelectARC(int iParmID)
        {
        }

        private void SelectDocOrigin(int iParmID)
        {
        }

        private void SelectTaskStatus(int iParmID)
        {
        }

        private void SelectSystem(int iParmID)
        {
        }

        private void SelectSubmission(int iParmID)
        {
        }

        private void SelectTskGenealogy(int iParmID)
        {
        }

        private void SelectArea(int iParmID)
        {
        }

        private void SelectDocGenealogy(int iParmID)
        {
        }

        /// <summary>
        /// Opens the user picker preloaded with the users already chosen for this parameter row,
        /// then stores the result. Earlier picks come from oDsResTemp if it has rows, or else from
        /// a USER_MSTR query on the login names in the selected row. Users marked ROW_STATUS 'D'
        /// are left out of the result, which is written as unquoted lists: PARAM_VAL "u1,u2" and
        /// PARAM_VAL_DISP with the matching user names.
        /// </summary>
        private void SelectUsers(int iParmID , int iParamRowID)
        {
            DataRow[] drRows = null;
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;
            int ilResult = -1;
            DataRow[] dr = null;
            bool bistoSelect = false;
            string[] sSQL = new string[1];
            DataSet oDsTemp = new DataSet();
            int ilBind = -1;
            try
            {
                dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                if (dr != null && dr.Length == 1)
                {
                }
                else if (dr != null && dr.Length > 1)
                {
                }
                

                if (oDsResTemp != null && oDsResTemp.Tables.Count > 0 && oDsResTemp.Tables[0].Rows.Count > 0)
                {
 
                        if (bistoSelect)
                        {
                            if (oDsResTemp != null && oDsResTemp.Tables.Count > 0 && oDsResTemp.Tables[0].Rows.Count > 0)
                            {
                                oDs1 = oDsResTemp.Clone();

                                DataRow[] dRow = oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = " + iParamRowID);

                                foreach (DataRow dr1 in dRow)
                                {
                                    oDs1.Tables[0].ImportRow(dr1);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Only the stored rows tagged with this parameter row go into the
                            // picker's starting set.
                            oDs1.Merge(oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = " + iParamRowID));
                        }
                        oDs1.AcceptChanges();
                   
                }

                else
                {
                    // Reads the first selected tree node, which is the row the lookup button was
                    // pressed on.
                    if (xtlCriteria.Selection[0]["PARAM_VAL"].ToString() != string.Empty)
                    {
                        // Turns the stored list into an IN list: "u1,u2" becomes N'u1', N'u2' once
                        // wrapped in the surrounding N' and ').
                        string sLogNames = oTools.CompileSQL(xtlCriteria.Selection[0]["PARAM_VAL"].ToString()).Replace(",", "', N'");

                        sSQL[0] = "*, Select USER_NAME,LOGIN_NAME FROM USER_MSTR WHERE LOGIN_NAME in ( N'"
                           + sLogNames + "')";
                   
                        ilBind = oTools.GetData(oTools.Native, sSQL, ref oDsTemp, ref sErr);
                
                        if (ilBind == 1  && oDsTemp.Tables.Count > 0)
                        {
                            // Adds SP_PARAM_DET_ID as a column whose expression is the row id, so
                            // every loaded user row carries this row's id and the Select below
                            // matches all of them.
                            oDsTemp.Tables[0].Columns.Add("SP_PARAM_DET_ID", typeof(System.Int32), iParamRowID.ToString());
                            oDsResTemp = oDsTemp;
                            oDs1.Merge(oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = " + iParamRowID));
                        }
                    }
                }

                Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
                // oDs1 goes in by ref holding the current picks and comes back holding the
                // picker's result.
                if (oSearch.Get_SelectUsers(ref oDs1, ref sErr, bistoSelect, (DataSet)null) < 0)
                    throw (new Exception(sErr));
                sLoginName = string.Empty;
                sUserName = string.Empty;

                // At least one row must remain that is not marked 'D'; if all are marked, the row
                // is cleared in the else branch below.
                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0
                    && (oDs1.Tables[0].Select("ROW_STATUS <> 'D' ").Length != 0))
                {
                    if (!oDs1.Tables[0].Columns.Contains("SP_PARAM_DET_ID"))
                    {
                        oDs1.Tables[0].Columns.Add("SP_PARAM_DET_ID", typeof(System.Int32));
                    }



                    if (bistoSelect)
                    {
                        sLoginName = "'"
                                     + oTools.CompileSQL(oDs1.Tables[0].Rows[0]["LOGIN_NAME"].ToString()) + "',";

                        sUserName = oDs1.Tables[0].Rows[0]["USER_NAME"].ToString() + ",";
                        oDs1.Tables[0].Rows[0]["SP_PARAM_DET_ID"] = iParamRowID;
                    }
                    else
                    {
                        // Makes the column writable so the loop can stamp the row id on each kept
                        // user.
                        oDs1.Tables[0].Columns["SP_PARAM_DET_ID"].ReadOnly = false;
                        foreach (DataRow dtRow in oDs1.Tables[0].Select("ROW_STATUS <> 'D' "))
                        {
                            // Login names are joined without quotes here, unlike the ids in
                            // SelectWorkflow, and the query at 1310 expects this unquoted form.
                            sLoginName = sLoginName
                                    + oTools.CompileSQL(dtRow["LOGIN_NAME"].ToString()) + ",";
                            sUserName = sUserName + dtRow["USER_NAME"].ToString() + ",";

                            dtRow["SP_PARAM_DET_ID"] = iParamRowID;
                        }

                    }
                    oDs1.AcceptChanges();

                    if (oDsResTemp != null && oDsResTemp.Tables.Count > 0 && oDsResTemp.Tables[0].Rows.Count > 0)
                    {
                        // This row's earlier picks are removed for good before the new ones are
                        // merged, so the stored set holds each row's current choice only once.
                        DataRow[] dRow = oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = " + iParamRowID);

                        if (dRow != null && dRow.Length != 0)
                        {
                            foreach (DataRow dr1 in dRow)
                            {
                                dr1.Delete();
                            }
                            oDsResTemp.AcceptChanges();
                        }



                        oDsResTemp.Merge(oDs1);
                    }
                    else
                    {
                        oDsResTemp = oDs1.Copy();
                    }


                    oDsResTemp.AcceptChanges();
                    
                    if (!sLoginName.Equals(string.Empty))
                    {
                        sLoginName = sLoginName.Substring(0, sLoginName.Length - 1);
                    }
                    if (!sUserName.Equals(string.Empty))
                    {
                        sUserName = sUserName.Substring(0, sUserName.Length - 1);
                    }

                    dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);

                    dr[0]["PARAM_VAL_DISP"] = sUserName.ToString();
                    dr[0]["PARAM_VAL"] = sLoginName.ToString();

                    FillSelectedInputCriteria();
                }
                else
                {
                    dr = oDs.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
                    dr[0]["PARAM_VAL_DISP"] = sUserName.ToString();
                    dr[0]["PARAM_VAL"] = sLoginName.ToString();

                    FillSelectedInputCriteria();

                    // An empty result clears the row and drops every stored pick.
                    oDsResTemp = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fills the project-type row from the order-type search, with multi-pick chosen by
        /// IS_SINGLE; ids are joined without quotes, for example "3,5", next to their descriptions.
        /// </summary>
        private void SelectProjectType(int iParmID)
        {
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
            bool bistoSelect = true;
            DataRow[] dr = null;
            int ilConv = -1;

            try
            {
                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);

                if (dr != null && dr.Length != 0)
                {
                    if (dr[0]["IS_SINGLE"].ToString().Length > 0)
                        if (int.TryParse(dr[0]["IS_SINGLE"].ToString(), out ilConv))
                            if (ilConv == 1)
                                bistoSelect = false;
                }

                // The previous id list goes in by ref and is reset on the next lines.
                if (oSearch.Get_OrderType(ref oDs1, ref sProjectTypeID, ref sErr, bistoSelect) < 0)
                    throw (new Exception(sErr));
                sProjectTye = string.Empty;
                sProjectTypeID = string.Empty;



                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in oDs1.Tables[0].Rows)
                    {
                        sProjectTye = sProjectTye + dtRow["ORDER_TYPE_DESC"].ToString() + ",";
                        sProjectTypeID = sProjectTypeID + dtRow["ORDER_TYPE_ID"].ToString() + ",";
                    }
                    if (!sProjectTye.Equals(string.Empty))
                    {
                        sProjectTye = sProjectTye.Substring(0, sProjectTye.Length - 1);
                    }
                    if (!sProjectTypeID.Equals(string.Empty))
                    {
                        sProjectTypeID = sProjectTypeID.Substring(0, sProjectTypeID.Length - 1);
                    }
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sProjectTye.ToString();
                    dr[0]["PARAM_VAL"] = sProjectTypeID.ToString();
                    FillSelectedInputCriteria();
                }
                else
                {
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["PARAM_VAL_DISP"] = sProjectTye.ToString();
                    dr[0]["PARAM_VAL"] = sProjectTypeID.ToString();
                    FillSelectedInputCriteria();

                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fills the project row from the order search. The previous ids and the select-all flag go
        /// in by ref; the ids come back joined without quotes, for example "12,15", which is the
        /// form TransmittalType reads from this PARAM_ID 1 row and WFStages puts into its IN lists.
        /// </summary>
        private void SelectProject(int iParmID)
        {
            DataSet oDs1 = new DataSet();
            string sErr = string.Empty;            
            Search.CommomSearch oSearch = new Search.CommomSearch(ref oTools);
            DataRow[] dr;  DataRow[] dr1 = null;
            bool bistoSelect = true;
            int ilConv = -1;

            try
            {
                dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);                                          

                if (dr != null && dr.Length != 0)
                {
                    
                }
                if (bIsEdit)
                {
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);


                }
                if (oDs != null && oDs.Tables.Count>0 && oDs.Tables[0].Rows.Count > 0)
                {
                }

                if (oSearch.Get_Order(ref oDs1, ref sProjectID, ref bisSelectAlProj, ref sErr, bistoSelect, false) < 0)
                {
                    throw (new Exception(sErr));
                }
                sProjectNo = string.Empty;
                sProjectID = string.Empty;

                if (oDs1 != null && oDs1.Tables.Count > 0 && oDs1.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dtRow in oDs1.Tables[0].Rows)
                    {
                        sProjectNo = sProjectNo + dtRow["ORDER_NO"].ToString() + ",";
                        sProjectID = sProjectID +  dtRow["ORDER_ID"].ToString() + ",";
                    }
                    if (!sProjectNo.Equals(string.Empty))
                    {
                        sProjectNo = sProjectNo.Substring(0, sProjectNo.Length - 1);
                    }
                    if (!sProjectID.Equals(string.Empty))
                    {
                        sProjectID = sProjectID.Substring(0, sProjectID.Length - 1);
                    }
					
					dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
					// With select-all, only the display text changes; PARAM_VAL still lists every
					// returned id.
					if (bisSelectAlProj)
					{
						if (dr1 != null && dr1.Length != 0) dr1[0]["IS_SELECT_ALL"] = 1;

						sProjectNo = "All Projects Selected";
					}
					else
					{
						if (dr1 != null && dr1.Length != 0) dr1[0]["IS_SELECT_ALL"] = 0;
					}
                    dr[0]["PARAM_VAL_DISP"] = sProjectNo.ToString();
                    dr[0]["PARAM_VAL"] = sProjectID.ToString();

                    FillSelectedInputCriteria();
                }
                else
                {
                    // An empty result writes the cleared strings into SELECTED_VALUE and
                    // SELECTED_ID, not into PARAM_VAL and PARAM_VAL_DISP.
                    dr = oDs.Tables[0].Select("PARAM_ID=" + iParmID);
                    dr[0]["SELECTED_VALUE"] = sProjectNo.ToString();
                    dr[0]["SELECTED_ID"] = sProjectID.ToString();

                    FillSelectedInputCriteria();
                }
                if (sProjectID.Length > 0)
                {
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				
				try	
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"SelectProject",this.Name , "Workflow");
				}
				catch{}
            }
            finally
            {
                dr1 = null;
                dr = null;
            }
        }
        /// <summary>
        /// Builds the call string from the parameter rows in table order and adds a row to
        /// oDsResult, then closes; an empty parameter table makes Rows[0] throw, which keeps the
        /// form open with a message.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                int ilConStr = -1;
                string sTmp = string.Empty;
                string sTmp1 = string.Empty;
                string sTmp2 = string.Empty;
                string[] sSql = new string[1];
                string[] sRetVal = new string[1];
                DataSet oDsTemp = new DataSet();

                // The procedure name comes from the first row alone and is joined directly to the
                // arguments, with no separator added here.
                sTmp1 = oDs.Tables[0].Rows[0]["SP_NAME"].ToString();

                // Row order sets argument order. A row of type 3 with PARAM_VAL "12,15" gives
                // '12,15'; a type 0 row, or any row with an empty PARAM_VAL, uses its display
                // text, so typed text "abc" gives 'abc', and together they make "'12,15','abc'".
                foreach (DataRow dr in oDs.Tables[0].Rows)
                {
                    if (sTmp == string.Empty)
                    {
                        if (dr["PARAM_VAL"].ToString() != string.Empty && dr["SELECTION_TYPE"].ToString() != "0")
                            sTmp = "'" + oTools.CompileSQL(dr["PARAM_VAL"].ToString()) + "'";
                        else
                            sTmp = "'" + oTools.CompileSQL(dr["PARAM_VAL_DISP"].ToString()) + "'";

                    }
                    else
                    {
                        if (dr["PARAM_VAL"].ToString() != string.Empty && dr["SELECTION_TYPE"].ToString() != "0")
                            sTmp = sTmp + ",'" + oTools.CompileSQL(dr["PARAM_VAL"].ToString()) + "'";
                        else
                            sTmp = sTmp + ",'" + oTools.CompileSQL(dr["PARAM_VAL_DISP"].ToString()) + "'";
                    }
                }                

                // NewRow only creates the row with the table's schema; it joins the caller's table
                // on Rows.Add below.
                DataRow oRow = oDsResult.Tables[0].NewRow();
                oRow["CONFIG_ACTIVATE_ID"] = iWfConfigActivateId;
                oRow["QUERY"] = "*," + sTmp1 + sTmp;
                oRow["CAN_FORWARD"] = iCanforward;

                oRow["WF_NAME"] = sWfName;
                oRow["STAGE_NAME"] = sStageName;

                oDsResult.Tables[0].Rows.Add(oRow);

                this.Close();

            }
            catch (Exception ex)
            {
               System.Windows.Forms.MessageBox.Show(ex.Message, WMsg.MsgManager.GetMessage("M_7942"),
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Sets the editor of the PARAM_VAL_DISP column from the first selected row: SELECTION_TYPE
        /// 0 gives plain text up to 250 characters, 2 a date picker, and 3 the read-only lookup
        /// button. PARAM_TYPE 1 locks the column. Because these are column settings, they apply to
        /// every row until the selection changes again; other SELECTION_TYPE values keep the
        /// previous settings.
        /// </summary>
        private void xtlCriteria_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (xtlCriteria.Selection.Count > 0)
                {
                    // An empty or non-numeric SELECTION_TYPE makes Convert.ToInt32 throw, which
                    // ends in the message box below.
                    if (Convert.ToInt32(xtlCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == 0)
                    {
                        if (Convert.ToInt32(xtlCriteria.Selection[0]["PARAM_TYPE"].ToString()) == 1)
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = false;
                        else                            
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = true;

                        xtlCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repTextEdit;
                    }
                    if (Convert.ToInt32(xtlCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == 2)
                    {
                        if (Convert.ToInt32(xtlCriteria.Selection[0]["PARAM_TYPE"].ToString()) == 1)
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = false;
                        else
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = true;

                        xtlCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repDateEdit;
                    }
                    if (Convert.ToInt32(xtlCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == 3)
                    {
                        if (Convert.ToInt32(xtlCriteria.Selection[0]["PARAM_TYPE"].ToString()) == 1)
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = false;
                        else
                            xtlCriteria.Columns["PARAM_VAL_DISP"].OptionsColumn.AllowEdit = true;

                        xtlCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = btnFixedEdit;
                        // Read-only means the value can only be set by the lookup the button
                        // opens, not typed into the cell.
                        xtlCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit.ReadOnly = true;
                        
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles the lookup button inside the tree cell, as wired in InitializeComponent, and
        /// sends the selected row to SwitchToSearch.
        /// </summary>
        private void btnFixedEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DataRow oRow = null;
            string sSQl = string.Empty;
            try
            {
                if (xtlCriteria.Selection.Count != 0 && xtlCriteria.Selection[0] != null  &&
                    xtlCriteria.Selection[0]["PARAM_ID"].ToString() != string.Empty )
                {
                    SwitchToSearch(Convert.ToInt32(xtlCriteria.Selection[0]["PARAM_ID"].ToString()) , Convert.ToInt32(xtlCriteria.Selection[0]["SP_PARAM_DET_ID"].ToString()));
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// "DOC" opens the document details and "TSK" the task details for iObjId; other object
        /// types do nothing.
        /// </summary>
        private void btnDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (sObjType == "DOC")
                    oTools.oIShowObj.ShowDocumentDetails(iObjId);
                else if (sObjType == "TSK")
                    oTools.oIShowObj.ShowTaskDetails(iObjId, 0);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Never sets e.Cancel, so every close goes through; errors are only logged.
        /// </summary>
        private void frmWfConfigAlert_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {

                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, string.Empty, this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Closes the form without adding a result row or setting sAbort, the same result as a
        /// plain close by the user.
        /// </summary>
        private void timCloseDialog_Tick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
