/*
 * Checks a batch of documents ("DOC") or tasks ("TSK") before their workflows are flushed, shows
 * one grid row per object with any blocking reason in ERROR, and then flushes the rows that are
 * still checked and have no error. The constructor picks the grid view for the mode and runs the
 * matching Validate method, which copies the input rows, adds working columns, fills ERROR, sets
 * the labels and buttons from the error count and binds the grid. The Yes and Flush Selected
 * buttons both call FlushWorkflow, which flushes eligible rows, keeps the rest and validates
 * again. IsValidate, NoDoc and the working DataSets are shared by all of these steps, so they must
 * stay in step with each other. The form opens in a compact prompt layout, and the details buttons
 * switch between that layout and the full grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace Workflow
{
    public partial class frmMultipleFlushWorkflow : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Filled from oTools in the Load handler; for each index i, element [0,i,2] is cast to an
        /// Icon and element [0,i,1] becomes the value of a ricboIcon item.
        /// </summary>
        private object[,,] objIconArray;
        private Panel pnlFlushWorkflow;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private Label lblFlushWorkflow;
        private CheckBox chkMessage;
        private Button btnNo;
        private Button btnYes;
        private DevExpress.XtraGrid.GridControl grdWfDetails;
        private Button btnShowDetails;
        private Label lblFlush_Workflow;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private PictureBox pictureBox1;
        private Panel panel1;
        private PictureBox pictureBox2;
        private Panel panel2;
        private Button btnHideDetails;
        private Button btnFlushSelected;
        private Button btnCancel;
        private Panel pnlbtnControls;
        private Panel panel3;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CheckEdit_rpn;
        private ImageList imlFileIcons;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricboIcon;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private GridColumn gridColumn1;
        private GridColumn gcIcon;
        private GridColumn gcIcon1;
        private GridColumn Document_Number;
        private GridColumn Document_Description;
        private GridColumn Revision_Number;
        private GridColumn Lifecycle_Status;
        private GridColumn Document_genealogy;
        private GridColumn Workflow_Team;
        private GridColumn Error;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricboIcon1;
        /// <summary>
        /// Passed in by ref through the constructor and used for data access, error logging,
        /// messages, dates and the progress bar flag.
        /// </summary>
        private Shared.Tools oTools = null;
        /// <summary>
        /// In task mode FlushWorkflow rebuilds this with SL_NO, TASK_ID, TASK_NAME and
        /// REASON_FAILURE and fills it with resource-removal failures.
        /// </summary>
        private DataSet oDsError = new DataSet();
        /// <summary>
        /// Public, so code outside the form can read it. FlushWorkflow creates a table named
        /// "ERROR" here on its first call and adds one row per task whose flush returned 1.
        /// </summary>
        public DataSet oDsUpdate = new DataSet();
        private DataSet oDsFlushError = new DataSet();
        /// <summary>
        /// Working copy of the document rows in DOC mode; it is the grid's data source, and the
        /// check box edits land in it.
        /// </summary>
        private DataSet oDsSelectedDocDet = new DataSet();
        /// <summary>
        /// Working copy of the task rows in TSK mode, bound to gridView3; CHECK_BOX_TASK edits land
        /// here.
        /// </summary>
        private DataSet oDsTaskDet = new DataSet();
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private GridColumn Task_Name;
        private GridColumn Task_Code;
        private GridColumn gridColumn2;
        private GridColumn TaskName;
        private GridColumn ScheduledStartDate;
        private GridColumn RevisionNumber;
        private GridColumn TaskGenealogy;
        private GridColumn WorkflowTeam;
        private GridColumn cERROR;
        private GridColumn STATUS;
        private GridColumn DocumentNumber;
        private GridColumn DocumentGenealogy;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricboIcon2;
        private ImageList imlTasks;
        private GridColumn Document_Task;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricboIcon3;
        private ImageList imageList1;
        public int iShowWindow = 0;
        private string soType = string.Empty;    //To identify the document/task screen
        /// <summary>
        /// Set to true by FlushWorkflow when any Flush call returns 1; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool bIsFlush = false;
        /// <summary>
        /// Starts as the number of selected objects and drops by one for each successful flush.
        /// Validation compares it with the error count to detect the case where every row failed.
        /// </summary>
        private int NoDoc = 0;
        private GridColumn Check_Box_Task;
        /// <summary>
        /// Shared error text that the Validate methods, the data calls and the check handlers all
        /// write to.
        /// </summary>
        private string sErr = string.Empty;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CheckEditTask_rpn;
        /// <summary>
        /// Becomes true after the first validation, and later Validate calls then skip every check.
        /// After a flush they only recount ERROR values, set the labels again and rebind the grid.
        /// </summary>
        private bool IsValidate = false;
        /// <summary>
        /// Supplied by oTools in the Load handler; its Count sets how many file icons are loaded.
        /// </summary>
        private System.Collections.ArrayList objAListIcon = new System.Collections.ArrayList();
        private GridColumn TaskCode;
        #region "Initializer"

        /// <summary>
        /// Only roTools, oDsFlushwf, NoDocs and sType are read here. Any sType other than "DOC" or
        /// "TSK" leaves the designer's gridView1 as the main view with no validation and no data
        /// source.
        /// </summary>
        public frmMultipleFlushWorkflow(ref Shared.Tools roTools, ref DataSet oDsFlushwf, ref int NoDocs, ref string sType, ref DataSet oDsUpdate)
        {
            //
            // Required for Windows Form Designer support
            //
            DataSet oDsTmp = new DataSet();
            // This must run before validation, because validation writes the labels, the buttons
            // and the grid data source.
            InitializeComponent();
            oTools = roTools;
            // This keeps a reference to the caller's DataSet; the Validate methods copy it before
            // they add columns.
            oDsTmp = oDsFlushwf;
            NoDoc = NoDocs;
            soType = sType;
            // The type code chooses both the grid layout and the validation: gridView1 has the
            // document columns, and gridView3 has the task columns.
            switch (soType)
            {
                case "DOC":
                    grdWfDetails.MainView = gridView1;
                    ValidateMultipleWorkflowDoc(ref oDsError, ref oDsTmp, ref NoDoc, ref sErr);
                    break;
                case "TSK":
                    grdWfDetails.MainView = gridView3;
                    ValidateMultipleWorkflowTask(ref oDsError, ref oDsTmp, ref NoDoc, ref sErr);
                    break;

            }
        }

        #endregion "Initializer"
        #region "Methods"

        /// <summary>
        /// Validates the WorkflowTask.
        /// </summary>
        private void ValidateMultipleWorkflowTask(ref DataSet oDsError, ref DataSet oDsSelectedTaskDetails, ref int NoDoc, ref string sErr)
        {
            // sErrorDesc only collects the transmittal check's error text; the remaining locals
            // hold results of the workflow and data calls.
            int iRetVal = -1;
            string sErrorDesc = "";
            bool HasWF = false;
            int iWfTeamid = -1;
            string sWFTeamName = string.Empty;

            string[] ssql1 = new string[1];
            string[] ssql = new string[1];
            DataSet oDs = new DataSet();
            DataSet oDsErrDoc = new DataSet();

            // The copy gets the working columns added below, and the caller's table keeps its
            // original schema.
            this.oDsTaskDet = oDsSelectedTaskDetails.Copy();
            Utilities.DocumentTools oDocumentTools = new Utilities.DocumentTools(ref oTools);
            Workflow.cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            Shared.Enumerators.ObjectType oObjectType = Shared.Enumerators.ObjectType.TSK;
            Shared.Enumerators.Workflow_operation oWorkflow_operation = Shared.Enumerators.Workflow_operation.FLUSH;
            EPCBL.WBS oWBS = new EPCBL.WBS(ref oTools);


            try
            {
                // Only the first call runs the checks. Calls made from FlushWorkflow after a flush
                // go straight to the counting and binding below.
                if (!this.IsValidate)
                {

					if (this.oDsTaskDet == null) return;
					// Bound to the Check_Box_Task column, whose check editor maps checked to 1 and
					// unchecked to 0.
					if (!this.oDsTaskDet.Tables[0].Columns.Contains("CHECK_BOX_TASK"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("CHECK_BOX_TASK", typeof(int));
					}

					// Every row without a value starts as checked (1), so all tasks are selected
					// for flushing until the user clears them.
					foreach (DataRow drnew in this.oDsTaskDet.Tables[0].Rows)
					{
						if (drnew["CHECK_BOX_TASK"].Equals(DBNull.Value)) drnew["CHECK_BOX_TASK"] = 1;
					}

					if (!this.oDsTaskDet.Tables[0].Columns.Contains("IS_FLUSH_WF"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("IS_FLUSH_WF", typeof(int));
					}
					if (!this.oDsTaskDet.Tables[0].Columns.Contains("ERROR"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("ERROR", typeof(string));
					}
					if (!this.oDsTaskDet.Tables[0].Columns.Contains("IS_FLUSH_WF"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("IS_FLUSH_WF", typeof(int));
					}
					if (!this.oDsTaskDet.Tables[0].Columns.Contains("IS_FLUSH_WF"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("IS_FLUSH_WF", typeof(int));
					}

					// ICON feeds the Document_Task column, which shows it through ricboIcon3 using
					// images from imlTasks.
					if (!this.oDsTaskDet.Tables[0].Columns.Contains("ICON"))
					{
						this.oDsTaskDet.Tables[0].Columns.Add("ICON", typeof(int));
					}

					// Maps IS_DOCUMENTTASK and HAS_DOCUMENT to an icon index. For example, (1, 2)
					// gives 0, (1, 0) gives 1 and (0, 1) gives 2; any other pair, such as (0, 0)
					// or (0, 3), keeps ICON null.
					foreach (DataRow dr in this.oDsTaskDet.Tables[0].Rows)
					{
						if ((oTools.ConvertToInt(dr["IS_DOCUMENTTASK"].ToString()) == 1) && (oTools.ConvertToInt(dr["HAS_DOCUMENT"].ToString()) >= 1))
						{
							dr["ICON"] = 0;
						}
						else if ((oTools.ConvertToInt(dr["IS_DOCUMENTTASK"].ToString()) == 1) && (oTools.ConvertToInt(dr["HAS_DOCUMENT"].ToString()) == 0))
						{
							dr["ICON"] = 1;
						}
						else if ((oTools.ConvertToInt(dr["IS_DOCUMENTTASK"].ToString()) == 0) && (oTools.ConvertToInt(dr["HAS_DOCUMENT"].ToString()) == 1))
						{
							dr["ICON"] = 2;
						}
					}
					// These checks run in order for each task. With no workflow the row gets
					// M_17043 and nothing else is checked. A workflow with no WF_RUN rows gets
					// M_17044. Otherwise STATUS 1, 3 or 4 adds M_17045, M_17046 or M_17047, joined
					// to any earlier text by a comma.
					foreach (DataRow dr in this.oDsTaskDet.Tables[0].Rows)
					{
						ssql1 = new String[1];
						DataSet oDsTask_count = new DataSet();

						// TASK_ID must hold integer text. Otherwise the exception goes to the
						// catch, the remaining rows are not checked and the grid is not bound.
						int iTaskId = System.Convert.ToInt32(dr["TASK_ID"].ToString());

						iRetVal = oWorkFlow.HasWorkFlow(iTaskId, "TSK", ref HasWF, ref iWfTeamid, ref sWFTeamName);
						if (!HasWF)
						{
							dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17043");
						}
						else
						{
							// The count query is built from the parsed integer id, so only a
							// number is placed in the SQL text.
							ssql1[0] = "*,SELECT count(*) AS COUNT FROM WF_RUN WHERE OBJECT_ID = " + iTaskId + " AND OBJECT_TYPE='TSK' ";
							iRetVal = oTools.GetData(oTools.Native, ssql1, ref oDsTask_count, ref sErr);

							// This reads the COUNT value from the first returned row.
							int iCount = System.Convert.ToInt32(oDsTask_count.Tables[0].Rows[0]["COUNT"].ToString());
							if (iCount <= 0)
							{
								dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17044");
							}
							else
							{
								// STATUS must hold integer text here. An empty or null value makes
								// Convert.ToInt32 throw, which ends validation in the catch.
								if (System.Convert.ToInt32(dr["STATUS"].ToString()) == 1)
								{
									if (!(dr["ERROR"].Equals(DBNull.Value)))
									{
										dr["ERROR"] = dr["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17045");
									}
									else
									{
										dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17045");
									}

								}
								else if (System.Convert.ToInt32(dr["STATUS"].ToString()) == 3)
								{
									if (!(dr["ERROR"].Equals(DBNull.Value)))
									{
										dr["ERROR"] = dr["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17046");
									}
									else
									{
										dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17046");
									}
								}
								else if (System.Convert.ToInt32(dr["STATUS"].ToString()) == 4)
								{
									if (!(dr["ERROR"].Equals(DBNull.Value)))
									{
										dr["ERROR"] = dr["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17047");
									}
									else
									{
										dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17047");
									}
								}
							}
						}
					}

					// This marks the ERROR edits as unchanged before the next Select reads the
					// table.
					this.oDsTaskDet.AcceptChanges();

					// Only tasks that have documents and have no error so far get the transmittal
					// check. ISNULL treats null and empty ERROR the same way.
					foreach (DataRow dr in this.oDsTaskDet.Tables[0].Select("HAS_DOCUMENT > 0 AND ISNULL(ERROR,'')='' "))
					{

						int iTaskId = System.Convert.ToInt32(dr["TASK_ID"].ToString());
						// oDs and oDsErrDoc are declared once and reused for every task in this
						// loop.
						oWBS.GetObjectDetails(iTaskId, ref oDs, ref sErr);
						iRetVal = oDocumentTools.CheckDocumetInTransmittal(oDs, ref oDsErrDoc, ref sErr);
						if (iRetVal < 1)
						{
							sErrorDesc = sErr;
						}
						// Any row in the first table of the check result marks the task with
						// M_17048.
						if (oDsErrDoc != null && oDsErrDoc.Tables.Count > 0 && oDsErrDoc.Tables[0].Rows.Count > 0)
						{
							if (!(dr["ERROR"].Equals(DBNull.Value)))
							{
								dr["ERROR"] = dr["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17048");
							}
							else
							{
								dr["ERROR"] = WMsg.MsgManager.GetMessage("M_17048");
							}
						}
					}

					this.oDsTaskDet.AcceptChanges();
				}

                IsValidate = true;
				// Any non-null ERROR counts as an error, an empty string included.
				int iNoError = 0;
				foreach (DataRow dr in oDsTaskDet.Tables[0].Rows)
				{
					if (!dr["ERROR"].Equals(DBNull.Value))
					{
						iNoError++;
					}
				}
				// Example with NoDoc = 5. Zero errors gives "M_17049 5 M_17050". Five errors hides
				// Yes, disables Flush Selected and renames No. Two errors gives M_17052. If NoDoc
				// is 0 and there are no errors, the second branch also matches and replaces the
				// first label.
				if (iNoError == 0)
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetMessage("M_17049") + " " + NoDoc + " " + WMsg.MsgManager.GetMessage("M_17050");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetMessage("M_17049") + " " + NoDoc + " " + WMsg.MsgManager.GetMessage("M_17050");
				}
				if (iNoError == NoDoc)
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetMessage("M_17051");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetMessage("M_17051");
					btnNo.Enabled = true;
					this.btnFlushSelected.Enabled = false;
					btnYes.Hide();
					btnNo.Text = WMsg.MsgManager.GetCaptions("M_8438");
					chkMessage.Visible = false;
				}
				else if (!(iNoError < 1))
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetMessage("M_17052");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetMessage("M_17052");
				}

				// The DefaultView is bound, so the check box edits write straight into oDsTaskDet.
				this.grdWfDetails.DataSource = this.oDsTaskDet.Tables[0].DefaultView;
            }
            catch (Exception err)
            {
                // Task validation reports a failure in a message box, while document validation
                // writes to the error log.
                MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1303"), 2100320, true) + "\n\n" + err.Message , oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Validates the WorkflowDoc.
        /// </summary>
        private int ValidateMultipleWorkflowDoc(ref DataSet oDsError, ref DataSet oDsSelectedDocDetails, ref int NoDoc, ref string sErr)
        {
            // The method returns the last iRetVal it assigned, or -1 from the catch. The
            // constructor and FlushWorkflow both ignore this value.
            int iRetVal = -1;
            int iSelectedDoc = 0;
            int iDocId = 0;
            string sErrorDesc = string.Empty;
            string sWFTeamName = string.Empty;
            DataSet oDs = new DataSet();
			DataSet oDsErrDoc = new DataSet();
			Utilities.DocumentTools oDocumentTools = new Utilities.DocumentTools(ref oTools);
            Workflow.cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            Shared.Enumerators.ObjectType oObjectType = Shared.Enumerators.ObjectType.DOC;
            Shared.Enumerators.Workflow_operation oWorkflow_operation = Shared.Enumerators.Workflow_operation.FLUSH;

            try
            {
                if (!this.IsValidate)
                {
                    DataSet oDsDocDetails = new DataSet();
                    // Calls Get_DocumentDetails for each IDOC_ID in the caller's rows. A failure
                    // sets sErr to M_5971 and the loop carries on, because only the last call's
                    // result remains in iRetVal.
                    foreach (DataRow dr in oDsSelectedDocDetails.Tables[0].Rows)
                    {
						iDocId = System.Convert.ToInt32(dr["IDOC_ID"].ToString());
						iRetVal = oDocumentTools.Get_DocumentDetails(iDocId, ref oDsDocDetails, ref sErrorDesc, false);
						if (iRetVal < 1)
						{
							sErr = WMsg.MsgManager.GetMessage("M_5971");
							sErrorDesc = sErr;
							iRetVal = -1;
						}
					}

					// Later checks and the grid use this copy, while the workflow and transmittal
					// calls read the caller's rows.
					oDsSelectedDocDet = oDsSelectedDocDetails.Copy();
                    // This only records M_5971; execution continues into the column setup below.
                    if (this.oDsSelectedDocDet == null || this.oDsSelectedDocDet.Tables.Count == 0 || this.oDsSelectedDocDet.Tables[0].Rows.Count == 0)
                    {
						sErr = WMsg.MsgManager.GetMessage("M_5971");
						sErrorDesc = sErr;
						iRetVal = -1;
                    }

					// These columns are added only when missing. The Select filters and grid
					// columns below need them; COUT_BY is added empty so that its filter always
					// has a column to test.
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("IS_FLUSH_WF"))
                    {
                        oDsSelectedDocDet.Tables[0].Columns.Add("IS_FLUSH_WF", typeof(int));
                    }
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("HAS_WF"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("HAS_WF", typeof(int));
					}
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("IS_DOC_TRANSMITTAL"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("IS_DOC_TRANSMITTAL", typeof(int));
					}
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("ERROR"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("ERROR", typeof(string));
					}
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("CHECK_BOX"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("CHECK_BOX", typeof(int));
					}
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("WF_TEAM_NAME"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("WF_TEAM_NAME", typeof(string));
					}
					if (!oDsSelectedDocDet.Tables[0].Columns.Contains("COUT_BY"))
					{
						oDsSelectedDocDet.Tables[0].Columns.Add("COUT_BY", typeof(string));
					}

					// Every document starts as checked (1) unless the input already held a value.
					foreach (DataRow dr in oDsSelectedDocDet.Tables[0].Rows)
					{
						if (dr["CHECK_BOX"].Equals(DBNull.Value)) dr["CHECK_BOX"] = 1;
					}

					// One call covers all rows, using IDOC_ID as the key. oDs returns OBJECT_ID
					// and WF_TEAM_ID for each object that has a workflow.
					iRetVal = oWorkFlow.HasWorkFlow(oDsSelectedDocDetails, "IDOC_ID", "DOC", ref oDs, ref sErr);
					if (iRetVal < 1)
					{
						sErrorDesc = sErr;
					}

					int iWfTeamid = 0;
					if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow dr in oDs.Tables[0].Rows)
						{
						    // A team id that does not parse becomes 0.
						    int.TryParse(dr["WF_TEAM_ID"].ToString(), out iWfTeamid);
							// OBJECT_ID is placed directly into the filter text, so it must be
							// numeric.
							DataRow[] drs = oDsSelectedDocDet.Tables[0].Select("IDOC_ID = " + dr["OBJECT_ID"].ToString());
							foreach (DataRow drin in drs)
							{
								drin["HAS_WF"] = 1;
								string[] ssql1 = new String[1];
								DataSet oDsWfTeam = new DataSet();
								// One query runs for each matched row. Reading Rows[0] throws, and
								// the catch ends validation, if no team row comes back.
								ssql1[0] = "*,SELECT WF_TEAM_NAME FROM WF_TEAM_MST WHERE WF_TEAM_ID =" + iWfTeamid;
								iRetVal = oTools.GetData(oTools.Native, ssql1, ref oDsWfTeam, ref sErr);
								drin["WF_TEAM_NAME"] = oDsWfTeam.Tables[0].Rows[0]["WF_TEAM_NAME"];
							}
						}
						oDsSelectedDocDet.AcceptChanges();
					}

					// From here on, each filter only picks rows whose ERROR is still empty, so a
					// row gets just the first failing reason. The order is: no workflow (M_17053),
					// DOC_STATUS other than 0 (M_17054), a non-empty COUT_BY (M_17055), then in
					// transmittal (M_17048).
					DataRow[] drlist = oDsSelectedDocDet.Tables[0].Select("HAS_WF <> 1 or HAS_WF IS NULL ");
					foreach (DataRow dritem in drlist)
					{
						dritem["ERROR"] = WMsg.MsgManager.GetMessage("M_17053");
						dritem["IS_FLUSH_WF"] = -1;
					}
					oDsSelectedDocDet.AcceptChanges();

					// DOC_STATUS is not added above, so the input rows must already have it or
					// this Select throws.
					DataRow[] drlist1 = oDsSelectedDocDet.Tables[0].Select("ISNULL(ERROR,'')='' AND DOC_STATUS <> 0");
					if (drlist1 != null && drlist1.Length > 0)
					{
						foreach (DataRow dritem in drlist1)
						{
							// A row reaches the append branch only when ERROR is an empty string,
							// which produces a leading comma.
							if (dritem["ERROR"] == DBNull.Value)
							{
								dritem["ERROR"] = WMsg.MsgManager.GetMessage("M_17054");
							}
							else
							{
								dritem["ERROR"] = dritem["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17054");
							}

							dritem["IS_FLUSH_WF"] = -1;
						}
						oDsSelectedDocDet.AcceptChanges();
					}

					DataRow[] drlist2= oDsSelectedDocDet.Tables[0].Select("ISNULL(ERROR,'') ='' AND COUT_BY IS NOT NULL AND COUT_BY <> ''");
					if (drlist2 != null && drlist2.Length > 0)
					{
						foreach (DataRow dritem in drlist2)
						{
							if (dritem["ERROR"] == DBNull.Value)
							{
								dritem["ERROR"] = WMsg.MsgManager.GetMessage("M_17055");
							}
							else
							{
								dritem["ERROR"] = dritem["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17055");
							}

							dritem["IS_FLUSH_WF"] = -1;						
						}
						oDsSelectedDocDet.AcceptChanges();
					}

					// Checks the caller's rows; results are matched back to the working copy by
					// IDOC_ID.
					iRetVal = oDocumentTools.CheckDocumetInTransmittal(oDsSelectedDocDetails, ref oDsErrDoc, ref sErr);
					if (iRetVal < 1)
					{
						sErrorDesc = sErr;
					}
					if (oDsErrDoc != null && oDsErrDoc.Tables.Count > 0 && oDsErrDoc.Tables[0].Rows.Count > 0)
					{
						foreach (DataRow dr in oDsErrDoc.Tables[0].Rows)
						{
							// IDOC_ID from the result is placed directly into the filter; rows
							// that already have an error are skipped.
							DataRow[] drs = oDsSelectedDocDet.Tables[0].Select("ISNULL(ERROR,'') ='' AND IDOC_ID = " + dr["IDOC_ID"].ToString());
							foreach (DataRow drs1 in drs)
							{
								drs1["IS_FLUSH_WF"] = -1;
								drs1["IS_DOC_TRANSMITTAL"] = 1;
								if (!(drs1["ERROR"].Equals(DBNull.Value)))
								{
									drs1["ERROR"] = drs1["ERROR"] + "," + WMsg.MsgManager.GetMessage("M_17048");
								}
								else
								{
									drs1["ERROR"] = WMsg.MsgManager.GetMessage("M_17048");
								}
							}
						}
						oDsSelectedDocDet.AcceptChanges();
					}

					oDsSelectedDocDet.AcceptChanges();
				}

                IsValidate = true;

				// Uses the same counting and label rules as task validation, but with caption keys
				// M_8436, M_8437 and M_8439 instead of the message keys.
				int iNoError = 0;
				foreach (DataRow dr in oDsSelectedDocDet.Tables[0].Rows)
				{
					if (!dr["ERROR"].Equals(DBNull.Value))
					{
						iNoError++;
					}
				}
				if (iNoError == 0)
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetCaptions("M_8436") + " " + NoDoc + " " + WMsg.MsgManager.GetCaptions("M_8437");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetCaptions("M_8436") + " " + NoDoc + " " + WMsg.MsgManager.GetCaptions("M_8437");
				}
				if (iNoError == NoDoc)
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetMessage("M_17051");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetMessage("M_17051");
					btnYes.Hide();
					btnNo.Text = WMsg.MsgManager.GetCaptions("M_8438");
					chkMessage.Visible = false;
					btnNo.Enabled = true;
					this.btnFlushSelected.Enabled = false;
				}
				else if (!(iNoError < 1))
				{
					lblFlushWorkflow.Text = WMsg.MsgManager.GetCaptions("M_8439");
					lblFlush_Workflow.Text = WMsg.MsgManager.GetCaptions("M_8439");
				}

				this.grdWfDetails.DataSource = this.oDsSelectedDocDet.Tables[0].DefaultView;
			}
            catch (Exception err)
            {
                // The failure is logged, and -1 becomes the return value.
                sErrorDesc = err.Message;
                iRetVal = -1;
                try
                {
                    oTools.ErrorLog(err.ToString(), err.Message, " ", this.Name, "MultipleFlushWorkflow");
                }
                catch
                {
                }
            }
            return iRetVal;
        }

        /// <summary>
        /// Flushes the workflow doc and task as per the soType.
        /// </summary>
        public void FlushWorkflow()
        {
            // Flushes the eligible rows for the current mode, keeps the others as the new grid
            // data and validates again. Because IsValidate is already true, that validation only
            // recounts and rebinds.
            try
            {
                Workflow.cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
                int iRetVal = -1;
                int iFlushId = 0;
                string sErrorDesc = string.Empty;
                oDsError = new DataSet();

                // The table is created on the first call only, so rows from later calls build up
                // in the same oDsUpdate table.
                if (!(oDsUpdate.Tables.Count > 0))
				{
					oDsUpdate.Tables.Add("ERROR");
					oDsUpdate.Tables[0].Columns.Add("TASK_ID", typeof(int));
					oDsUpdate.Tables[0].Columns.Add("STATUS", typeof(int));
					oDsUpdate.Tables[0].Columns.Add("PERCENT_COMPLETED", typeof(int));
					oDsUpdate.Tables[0].Columns.Add("LAST_EDITED_BY", typeof(string));
					oDsUpdate.Tables[0].Columns.Add("LAST_EDITED_ON", typeof(DateTime));
				}
				DataRow drError;

				if (this.soType == "DOC")
				{
					// These rows are held back: any with ERROR set or with the box unchecked. They
					// are imported into oDsflush, whose empty schema comes from Clone.
					DataRow[] drs = oDsSelectedDocDet.Tables[0].Select("(ERROR IS NOT NULL or ERROR<>'')OR(CHECK_BOX = 0)");
					DataSet oDsflush = new DataSet();
					oDsflush = oDsSelectedDocDet.Clone();
					foreach (DataRow drs1 in drs)
					{
						oDsflush.Tables[0].ImportRow(drs1);
					}
					// These rows are eligible: no error text and still checked.
					DataRow[] drs2 = oDsSelectedDocDet.Tables[0].Select("(ERROR IS  NULL OR ERROR = '') AND (CHECK_BOX = 1)");
					// If every row is held back, a details dialog lists IDOC_ID, DOC_NO,
					// GENEALOGY_STRING and ERROR, with distinct rows and display column names. Any
					// result other than "OK" leaves the method with nothing changed.
					if (drs != null	&& drs.Length == oDsSelectedDocDet.Tables[0].Rows.Count)
					{
						DataSet oDsFileMessage = new DataSet();
						oDsFileMessage.Tables.Add();
						DataTable DtTemp = new DataTable();
						DtTemp = new DataView(oDsSelectedDocDet.Tables[0]).ToTable(true, new string[] {"IDOC_ID", "DOC_NO", "GENEALOGY_STRING", "ERROR"});
						DtTemp.Columns["ERROR"].ColumnName = "Error Description";
						DtTemp.Columns["DOC_NO"].ColumnName = "Document Number";
						DtTemp.Columns["GENEALOGY_STRING"].ColumnName = "Document Genealogy";
						oDsFileMessage.Tables[0].Merge(DtTemp);
						Utilities.frmMessageDetails obj = new Utilities.frmMessageDetails(MessageBoxIcon.Question, ref oTools);
						obj.UIFrom = "N_SHOWALL";
						obj.sShowMessage = "Workflow of some of the selected documents cannot be flushed.";
						obj.sDetailedMsg = "Please see the 'Error Description' column of the following tasks for more information.";
						obj.oDsDetails = oDsFileMessage;
						obj.vsKeyColumnForHelpGrid = "IDOC_ID";
						obj.ShowDialog();
						if (obj.DialogResult != "OK") return;
					}

					if (drs2 != null && drs2.Length != 0)
					{

						foreach (DataRow dr in drs2)
						{
						    // An IDOC_ID that does not parse becomes 0 and is still passed to
						    // Flush.
						    int.TryParse(dr["IDOC_ID"].ToString(), out iFlushId);

							iRetVal = oWorkFlow.Flush(iFlushId, "DOC", ref sErrorDesc, false);
							// A failed document keeps the flush error text when there is some, and
							// is imported into oDsflush so that it stays in the grid.
							if (!(iRetVal == 1))
							{
								if (!(sErrorDesc.Length <= 0))
								{
									dr["ERROR"] = sErrorDesc;
								}
								oDsflush.Tables[0].ImportRow(dr);
							}

							if (iRetVal == 1)
							{
								// Example: 5 documents and 3 flushes returning 1 leave NoDoc at 2.
								// If both remaining rows have errors, the next validation shows
								// M_17051 and disables Flush Selected.
								NoDoc--;
								bIsFlush = true;
							}
						}
						oTools.ShowProgressBar = false;
						if (bIsFlush)
						{
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_3980"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							//if Flush is successful one or more document,then those documents should be remove from gridview
							oDsSelectedDocDet.Clear();
							// The grid data becomes the held-back and failed rows. An empty result
							// closes the form; otherwise the rows are rebound and recounted.
							oDsSelectedDocDet = oDsflush.Copy();
							oDsSelectedDocDet.AcceptChanges();
							if (oDsSelectedDocDet == null || oDsSelectedDocDet.Tables.Count == 0 || oDsSelectedDocDet.Tables[0].Rows.Count == 0)
							{
								this.Close();
							}
							else
							{
								ValidateMultipleWorkflowDoc(ref oDsError, ref oDsSelectedDocDet, ref NoDoc, ref sErrorDesc);
							}
						}
						else if (!bIsFlush)
						{
							// No document was flushed, so the form closes after the message.
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_3981"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							this.Close();
						}

					}
					else
					{
						// With no eligible rows, the form rebinds and switches to the expanded
						// grid layout, the same way btnShowDetails_Click does.
						oTools.ShowProgressBar = false;
						try
						{
							ValidateMultipleWorkflowDoc(ref oDsError, ref oDsSelectedDocDet, ref NoDoc, ref sErrorDesc);
							pnlFlushWorkflow.Visible = false;
							panel3.Visible = true;
							panel1.Visible = true;
							pnlbtnControls.Visible = true;
							base.Width = 907;
							base.Height = 531;
							Location = (Point)new Size(50, 100);
							panel1.Dock = System.Windows.Forms.DockStyle.Top;
							panel3.Dock = System.Windows.Forms.DockStyle.Fill;
							pnlFlushWorkflow.Visible = true;
						}
						catch (Exception e)
						{
							try
							{
								oTools.ErrorLog(e.ToString(), e.Message, " ", this.Name, "MultipleFlushWorkflow ");
							}
							catch
							{
							}
						}
					}
				}
				else if (this.soType == "TSK")
				{
					// Held-back tasks are those with non-null ERROR or unchecked. Unlike the
					// document path, a task whose flush fails is not added here.
					DataRow[] drs = oDsTaskDet.Tables[0].Select("(ERROR IS NOT NULL)OR(CHECK_BOX_TASK = 0)");
					DataSet oDsFlushTask = new DataSet();
					oDsFlushTask = oDsTaskDet.Clone();
					foreach (DataRow drs1 in drs)
					{
						oDsFlushTask.Tables[0].ImportRow(drs1);
					}
					DataRow[] drTask = oDsTaskDet.Tables[0].Select("(ERROR IS NULL OR ERROR = '')AND (CHECK_BOX_TASK = 1)");
					if (drTask != null && drTask.Length != 0)
					{
						int iTaskId;
						int iVersionId = 0;
						string strErrorDescription = string.Empty;
						string strSysCodeDetailsId = string.Empty;

						foreach (DataRow dr in drTask)
						{
						    iTaskId = Convert.ToInt32(dr["TASK_ID"].ToString());
                            // The revision is used only for the log entry; if it does not parse it
                            // becomes 0.
                            int.TryParse(dr["TASK_REVNO"].ToString(), out iVersionId);

							iRetVal = oWorkFlow.Flush(iTaskId, "TSK", ref sErrorDesc, false);

							// Each success adds a row with STATUS 0, the login name wrapped in
							// single quotes, and the server date text; PERCENT_COMPLETED stays
							// null.
							if (iRetVal == 1)
							{
								NoDoc--;
								bIsFlush = true;
								string sSysdate = string.Empty;
								DataRow dr1 = oDsUpdate.Tables[0].NewRow();
								dr1["TASK_ID"] = iTaskId;
								dr1["STATUS"] = 0;
								dr1["LAST_EDITED_BY"] = "'" + oTools.LoginName + "'";
								oTools.GetDate(ref sSysdate, ref sErrorDesc);
								// The date text is converted on assignment to the DateTime column;
								// text that cannot be converted throws into the outer catch.
								dr1["LAST_EDITED_ON"] = sSysdate;
								oDsUpdate.Tables[0].Rows.Add(dr1);
								oTools.WriteLog(Shared.Enumerators.LogOperations.DELETE_TASK_WORKFLOW, Shared.Enumerators.Objects.TASK, iTaskId, iVersionId, 0, "Workflow flushed", ref strErrorDescription);
							}
						}

						// Reads the saved choice for this form's prompt from the cache as a
						// MessageSetting name. A missing row or a failed read gives 0.
						if (bIsFlush)
						{
							int iRetryCount = -1;
							int MessageResultVal = -1;
							int iDontShow = 0;

							oDsError = new DataSet();


							oDsError.Tables.Add();
							oDsError.Tables[0].Columns.Add("SL_NO", typeof(int));
							oDsError.Tables[0].Columns.Add("TASK_ID", typeof(int));
							oDsError.Tables[0].Columns.Add("TASK_NAME", typeof(string));
							oDsError.Tables[0].Columns.Add("REASON_FAILURE", typeof(string));
							oDsError.AcceptChanges();
							string sRetryVal = string.Empty;
							Nucleus_GateWay.cUtilities oCacheUtility = new Nucleus_GateWay.cUtilities(ref oTools);
							Shared.NucleusEnumerators.ReturnCode_Nucleus oReturnCode_Nucleus = Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR;
							int iCacheType = -1;
							int iCacheItemType = -1;
							string sCacheItemId = string.Empty;
							string[] ssql = new string[1];
							string[] ssql2 = new string[1];
							DataSet oDsRetry = new DataSet();
							iCacheType = 23;
							iCacheItemType = (int)Shared.NucleusEnumerators.Utilities.FormCachePreferences.FORM_SETTING;
							sCacheItemId = "frmMultipleFlushWorkflow/frmMessageBox";
							oReturnCode_Nucleus = oCacheUtility.GetCacheDetails(ref oDsRetry, iCacheType, iCacheItemType, sCacheItemId, ref sErrorDesc);

							if (oReturnCode_Nucleus == Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
							{
								if (oDsRetry != null && oDsRetry.Tables.Count > 0 && oDsRetry.Tables[0].Rows.Count > 0)
								{
									sRetryVal = oDsRetry.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
									// Enum.Parse throws into the outer catch if the stored text is
									// not a MessageSetting name.
									MessageResultVal = (int)Enum.Parse(typeof(Shared.NucleusEnumerators.Utilities.MessageSetting), sRetryVal);
								}
								else
								{
									MessageResultVal = 0;
								}
							}
							else
							{
								MessageResultVal = 0;
							}


							// Goes through the eligible tasks and skips any TASK_ID that has no
							// row in oDsUpdate, meaning one whose flush never returned 1.
							foreach (DataRow drrefresh in drTask)
							{
								if (oDsUpdate.Tables[0].Select("TASK_ID = " + drrefresh["TASK_ID"].ToString()).Length == 0) continue;
								// Unless RETRY_ALL or RELEASE_ALL is already in force, the user is
								// asked for each task. If "don't show again" is set and the answer
								// is not 0, the answer's name is saved to the cache, so later runs
								// skip the prompt.
								if (MessageResultVal != (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RETRY_ALL && MessageResultVal != (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RELEASE_ALL)
								{
									Utilities.frmMessageBox oFrmMessageBox = new Utilities.frmMessageBox(ref oTools, 3, WMsg.MsgManager.GetMessage("M_17056"), ref MessageResultVal);
									oFrmMessageBox.sFrom = "FLUSH WORKFLOW";
									oTools.ShowProgressBar = false;
									oFrmMessageBox.bIsFromNucleus = true;
									oFrmMessageBox.ShowDialog();
									iDontShow = oFrmMessageBox.iDontShow;
									MessageResultVal = oFrmMessageBox.iMessageBoxResult;
									//If we want permanently save settings
									if (iDontShow == 1)
									{
										//If the setting is not ABORT
										if (MessageResultVal != 0)
										{
											DataSet oDsInputSaveSettings = null;
											DataRow oDr = null;
											oReturnCode_Nucleus = Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR;
											//For saving the settings permanently
											oDsInputSaveSettings = new DataSet();
											sRetryVal = System.Enum.GetName(typeof(Shared.NucleusEnumerators.Utilities.MessageSetting), MessageResultVal);
											if ((int)oCacheUtility.GetSchemaCreateCache(ref oDsInputSaveSettings, ref sErrorDesc) == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR)
											{
												MessageBox.Show(sErrorDesc, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
												// Returning here skips the grid refresh at the end
												// of this method.
												return;
											}
											oDr = oDsInputSaveSettings.Tables["INPUT_MAIN"].NewRow();
											oDr["PROCESS_ID"] = "1";
											oDr["CACHE_TYPE"] = iCacheType;
											oDr["CACHE_ITEM_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.FormCachePreferences.FORM_SETTING;
											oDr["CACHE_VALUE"] = sRetryVal;
											oDr["CACHE_ITEM_ID"] = "frmMultipleFlushWorkflow/frmMessageBox";
											oDsInputSaveSettings.Tables["INPUT_MAIN"].Rows.Add(oDr);
											oDsInputSaveSettings.AcceptChanges();
											oReturnCode_Nucleus = oCacheUtility.CreateCache(ref oDsInputSaveSettings, ref sErrorDesc);
										}
									}
									oFrmMessageBox = null;
								}
								// On retry, the logins assigned to the task are read. If there are
								// any, a MANAGE_RESOURCE request is built with one INPUT_MAIN row
								// and one INPUT_TASK_RESOURCES_REMOVE row per login.
								if (MessageResultVal == (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RETRY_ALL || MessageResultVal == (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RETRY_ONCE)
								{

									iTaskId = Convert.ToInt32(drrefresh["TASK_ID"].ToString());
									string[] ssql1 = new String[1];
									DataSet oDsWorkInProcess = new DataSet();
									DataSet oDsProgressDetails = new DataSet();
									DataRow drV = null;
										string sError = string.Empty;

										ssql1[0] = "*,SELECT DISTINCT LOGIN_NAME FROM WBS_TASK_RESOURCE_DUR WHERE TASK_ID = " + iTaskId;
										iRetVal = oTools.GetData(oTools.Native, ssql1, ref oDsWorkInProcess, ref sErrorDesc);
										if (oDsWorkInProcess != null && oDsWorkInProcess.Tables.Count > 0 && oDsWorkInProcess.Tables[0].Rows.Count > 0)
										{
											Nucleus_GateWay.cWorkBreakdownStructure oWorkBreakdownStructure = new Nucleus_GateWay.cWorkBreakdownStructure(ref oTools);
											if (oWorkBreakdownStructure.GetSchema_Task(Shared.NucleusEnumerators.Task.Operations.MANAGE_RESOURCE, ref oDsProgressDetails, ref sError) != Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
											{
												// A schema failure throws to the outer catch, which
												// ends the rest of the loop and skips the grid
												// refresh.
												throw new Exception(sError);
											}
											drV = oDsProgressDetails.Tables["INPUT_MAIN"].NewRow();
											drV["PROCESS_ID"] = "1";
											drV["TASK_ID"] = "" + iTaskId;
											oDsProgressDetails.Tables["INPUT_MAIN"].Rows.Add(drV);
											foreach (DataRow dr in oDsWorkInProcess.Tables[0].Rows)
											{
												drV = oDsProgressDetails.Tables["INPUT_TASK_RESOURCES_REMOVE"].NewRow();
												drV["PROCESS_ID"] = "1";
												drV["LOGIN_NAME"] = "" + dr["LOGIN_NAME"].ToString();
												oDsProgressDetails.Tables["INPUT_TASK_RESOURCES_REMOVE"].Rows.Add(drV);
											}
											oDsProgressDetails.AcceptChanges();
											if (oWorkBreakdownStructure.ManageTask(Shared.NucleusEnumerators.Task.Operations.MANAGE_RESOURCE, ref oDsProgressDetails, ref sError) != Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
											{
												// A failed removal is recorded. The task row must
												// have an SLNO column whose text converts to an int
												// for the SL_NO column.
												drError = oDsError.Tables[0].NewRow();
												drError["SL_NO"] = drrefresh["SLNO"].ToString();
												drError["TASK_ID"] = iTaskId;
												drError["TASK_NAME"] = drrefresh["TASK_NAME"].ToString();
												drError["REASON_FAILURE"] = sError;

												oDsError.Tables[0].Rows.Add(drError);
												oDsError.AcceptChanges();

											}
										}

								}
								// RELEASE_ALL stops the loop after the current task, so the
								// remaining tasks are not prompted or retried.
								if (MessageResultVal == (int)Shared.NucleusEnumerators.Utilities.MessageSetting.RELEASE_ALL)
								{
									break;
								}
							}

							// The user is asked (default No) whether to view the removal failures;
							// the columns are renamed for display, and the dialog is keyed on
							// TASK_ID.
							if (oDsError != null && oDsError.Tables.Count > 0 && oDsError.Tables[0].Rows.Count > 0)
							{
								string sErrorHeader = string.Empty;
								DataRow[] dr1 = null;
								dr1 = oDsError.Tables[0].Select("REASON_FAILURE is not null or REASON_FAILURE<>'' ");
								if (dr1 != null && dr1.Length != 0)
								{
									DialogResult iRetVal1 = MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17057"), 2100204, false), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
									if (iRetVal1 == DialogResult.Yes)
									{
										if (oDsError.Tables[0].Columns.Contains("SL_NO")) oDsError.Tables[0].Columns["SL_NO"].ColumnName = "Sl.No";
										if (oDsError.Tables[0].Columns.Contains("TASK_NAME")) oDsError.Tables[0].Columns["TASK_NAME"].ColumnName = "Task Name";
										if (oDsError.Tables[0].Columns.Contains("REASON_FAILURE")) oDsError.Tables[0].Columns["REASON_FAILURE"].ColumnName = "Error Description";
										sErrorHeader = WMsg.MsgManager.GetMessage("M_5087");
										Utilities.frmHelpGrid ofrmHelpGridErr = new Utilities.frmHelpGrid(sErrorHeader, oDsError, "TASK_ID");
										ofrmHelpGridErr.ShowDialog();
									}
								}
							}

							oTools.ShowProgressBar = false;
							// This success message is shown whenever at least one task was
							// flushed, even when some resource removals failed.
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_3983"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else if (!bIsFlush)
						{
							// No task was flushed. The last flush error is shown, or M_3984 if
							// there was none.
							if (sErrorDesc.Length > 0)
								MessageBox.Show(sErrorDesc, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							else
								MessageBox.Show(WMsg.MsgManager.GetMessage("M_3984"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							this.Close();
						}

					}
					else
					{
						// With no eligible tasks, the rows are rebound and the form is shown as a
						// modal dialog.
						oTools.ShowProgressBar = false;
						try
						{
							ValidateMultipleWorkflowTask(ref oDsError, ref oDsTaskDet, ref NoDoc, ref sErrorDesc);
							this.ShowDialog();
						}
						catch (Exception e)
						{
							try
							{
								oTools.ErrorLog(e.ToString(), e.Message, " ", this.Name, "MultipleFlushWorkflow ");
							}
							catch
							{
							}
						}
					}

					// This runs after every TSK branch, including the ones that closed the form.
					// Example: 4 tasks, 1 with an error and 3 eligible, of which 2 flush and 1
					// fails; only the task with the error remains.
					oDsTaskDet.Clear();
					oDsTaskDet = oDsFlushTask.Copy();
					oDsTaskDet.AcceptChanges();

					// With no rows left the form closes; otherwise the remaining rows are
					// recounted and rebound.
					if (oDsTaskDet == null || oDsTaskDet.Tables.Count == 0 || oDsTaskDet.Tables[0].Rows.Count == 0)
					{
						this.Close();
					}
					else
					{
						ValidateMultipleWorkflowTask(ref oDsError, ref oDsTaskDet, ref NoDoc, ref sErrorDesc);
					}
                }
            }
            catch (Exception err)
            {
                try
                {
                    oTools.ErrorLog(err.ToString(), err.Message, " ", this.Name, "MultipleFlushWorkflow ");
                }
                catch
                {
                }
            }
        }

        #endregion "Methods"
        #region "ControlEvents"

        private void frmMultipleFlushWorkflow_Load(object sender, System.EventArgs e)
        {
            string sErrorDesc = string.Empty;
            try
            {
                #region " Icon images to an ArrayList "
                try
                {
                    // For each index i, one image is added to imlFileIcons and one ricboIcon item
                    // is added with image index i. The item's value is the upper-cased [0,i,1]
                    // text, so FILE_ICONS values must match that text exactly to show an icon.
                    objIconArray = oTools.objIconArray;
                    objAListIcon = oTools.objAListIcon;

                    for (int i = 0; i < objAListIcon.Count; i++)
                    {
                        imlFileIcons.Images.Add((System.Drawing.Icon)objIconArray[0, i, 2]);
                        ricboIcon.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", objIconArray[0, i, 1].ToString().ToUpper(), i));
                    }
                    grdWfDetails.RepositoryItems.Add(ricboIcon);
					grdWfDetails.RepositoryItems.Add(ricboIcon1);
					grdWfDetails.RepositoryItems.Add(ricboIcon2);
                }
                catch (Exception ex)
                {
                    // An icon loading failure is only logged; the layout setup below still runs.
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, "MultipleFlushWorkflow ");
                    }
                    catch
                    {
                    }
                }
                #endregion " Icon images to an ArrayList "

				// Compact layout: the form shrinks to the prompt panel plus 5 pixels, moves to
				// (300, 275) and hides the grid, header and button panels.
				this.Height = pnlFlushWorkflow.Height + 5;
				base.Width = pnlFlushWorkflow.Width + 5;
				Location = (Point)new Size(300, 275);
				panel3.Visible = false;
				panel1.Visible = false;
				pnlbtnControls.Visible = false;

				Shared.CWEIManager cwei = null;
				object sender1;

				cwei = new Shared.CWEIManager(ref oTools);
				sender1 = this;

				sErrorDesc = "";
				// The Initialise result is compared with 1, but neither outcome leads to any
				// action.
				if (!(cwei.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref sender1, ref sErrorDesc) == 1))
				{
				}
            }
            catch (Exception ex)
            {
                sErrorDesc = ex.Message;
                try
                {
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Expanded layout: 907 by 531 at (50, 100), with the header docked at the top and the grid
        /// panel filling the rest. The prompt panel is hidden while docking is set and then shown
        /// again.
        /// </summary>
        private void btnShowDetails_Click(object sender, System.EventArgs e)
        {
            string sErrorDesc = string.Empty;
            string[] i_sField = new string[1];
            try
            {
                pnlFlushWorkflow.Visible = false;
                panel3.Visible = true;
                panel1.Visible = true;
                pnlbtnControls.Visible = true;
                base.Width = 907;
                base.Height = 531;
                Location = (Point)new Size(50, 100);
				panel1.Dock = System.Windows.Forms.DockStyle.Top;
                panel3.Dock = System.Windows.Forms.DockStyle.Fill;
                pnlFlushWorkflow.Visible = true;
            }
            
            catch (Exception ex)
            {
                sErrorDesc = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Restores the compact layout set in the Load handler.
        /// </summary>
        private void btnHideDetails_Click(object sender, System.EventArgs e)
        {
            string sErrorDesc = string.Empty;
            try
            {
				this.Height = pnlFlushWorkflow.Height + 5;
				base.Width = pnlFlushWorkflow.Width + 5;
				Location = (Point)new Size(300, 275);
				panel3.Visible = false;
				panel1.Visible = false;
				pnlbtnControls.Visible = false;
            }
            catch (Exception ex)
            {
                sErrorDesc = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
                }
                catch
                {
                }

            }
        }

		/// <summary>
		/// PostEditor writes the new CHECK_BOX value into the bound row right away, so
		/// FlushWorkflow's Select sees it; AcceptChanges then clears the row state.
		/// </summary>
		private void CheckEdit_rpn_CheckStateChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.grdWfDetails.FocusedView.PostEditor();
				this.grdWfDetails.RefreshDataSource();		
				oDsSelectedDocDet.AcceptChanges();
			}
			catch (Exception ex)
			{
				sErr = ex.Message;
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
				}
				catch
				{
				}
			}		
		
		}

		/// <summary>
		/// InitializeComponent subscribes this empty handler, so removing it would break the
		/// designer code.
		/// </summary>
		private void gridView3_ColumnChanged(object sender, System.EventArgs e)
		{
		}

		private void gridView3_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
		{
		}

		/// <summary>
		/// Closes without flushing and without saving any preference.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// Flushes with the progress bar on. The finally block turns the progress bar off on every
		/// path.
		/// </summary>
		private void btnFlushSelected_Click(object sender, System.EventArgs e)
		{
			string sErrorDesc = string.Empty;
			try
			{
				oTools.ShowProgressBar = true;
				this.FlushWorkflow();
				Nucleus_GateWay.cUtilities oCacheUtility = new Nucleus_GateWay.cUtilities(ref oTools);
				int iCacheType = -1;
				int iCacheItemType = -1;
				string sCacheItemId = string.Empty;
				DataSet oDs = null;
				DataRow oDr = null;
				Shared.NucleusEnumerators.ReturnCode_Nucleus oReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR;

				// CONFIRM_DIRECT_FUSH_ON_ERROR is stored as YES only when the form is still
				// visible after the flush and chkMessage is checked; the CreateCache result is not
				// checked.
				if (this.Visible == true)
					{
						if (this.chkMessage.Checked == true)
						{
							oDs = new DataSet();
							if ((int)oCacheUtility.GetSchemaCreateCache(ref oDs, ref sErrorDesc) == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR)
							{
								MessageBox.Show(sErrorDesc, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								return;
							}
							oDr = oDs.Tables["INPUT_MAIN"].NewRow();
							oDr["PROCESS_ID"] = "1";
							oDr["CACHE_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.CacheType.GENERAL_PREFERENCES;
							oDr["CACHE_ITEM_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.FormCachePreferences.CONFIRM_DIRECT_FUSH_ON_ERROR;
							oDr["CACHE_VALUE"] = Shared.NucleusEnumerators.Utilities.Yes_No.YES.ToString();
							oDs.Tables["INPUT_MAIN"].Rows.Add(oDr);
							oDs.AcceptChanges();
							oReturnCode = oCacheUtility.CreateCache(ref oDs, ref sErrorDesc);
						}
					}
			}
			catch (Exception ex)
			{
				sErrorDesc = ex.Message;
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
				}
				catch
				{
				}

			}
			finally
			{
				oTools.ShowProgressBar = false;
			}		
		
		}

		/// <summary>
		/// Does the same work as btnFlushSelected_Click: it flushes and then saves YES when the box
		/// is checked.
		/// </summary>
		private void btnYes_Click(object sender, System.EventArgs e)
		{
			string sErrorDesc = string.Empty;
			try
			{
				oTools.ShowProgressBar = true;
				this.FlushWorkflow();
				int iCacheType = -1;
				int iCacheItemType = -1;
				string[] FlushvalueChanged = new string[1];
				string[] ssql = new String[1];
				DataSet oDs = null;
				DataRow oDr = null;
				Shared.NucleusEnumerators.ReturnCode_Nucleus oReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR;

				Nucleus_GateWay.cUtilities oCacheUtility = new Nucleus_GateWay.cUtilities(ref oTools);

				if (this.Visible == true)
				{
					if (this.chkMessage.Checked == true)
					{
						oDs = new DataSet();
						if ((int)oCacheUtility.GetSchemaCreateCache(ref oDs, ref sErrorDesc) == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR)
						{
							MessageBox.Show(sErrorDesc, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
						oDr = oDs.Tables["INPUT_MAIN"].NewRow();
						oDr["PROCESS_ID"] = "1";
						oDr["CACHE_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.CacheType.GENERAL_PREFERENCES;
						oDr["CACHE_ITEM_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.FormCachePreferences.CONFIRM_DIRECT_FUSH_ON_ERROR;
						oDr["CACHE_VALUE"] = Shared.NucleusEnumerators.Utilities.Yes_No.YES.ToString();
						oDs.Tables["INPUT_MAIN"].Rows.Add(oDr);
						oDs.AcceptChanges();
						oReturnCode = oCacheUtility.CreateCache(ref oDs, ref sErrorDesc);
					}
				}
			}
			catch (Exception ex)
			{
				sErrorDesc = ex.Message;
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
				}
				catch
				{
				}

			}
			finally
			{
				oTools.ShowProgressBar = false;
			}
		}

		/// <summary>
		/// Always stores NO for CONFIRM_DIRECT_FUSH_ON_ERROR, whether or not chkMessage is checked.
		/// A cache error is thrown into the catch, which logs it and leaves the form open; success
		/// closes the form.
		/// </summary>
		private void btnNo_Click(object sender, System.EventArgs e)
		{
			Nucleus_GateWay.cUtilities oCacheUtility = new Nucleus_GateWay.cUtilities(ref oTools);
			DataSet oDs = null;
			DataRow oDr = null;
			Shared.NucleusEnumerators.ReturnCode_Nucleus oReturnCode = Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR;
			try
			{
				oDs = new DataSet();
				if ((int)oCacheUtility.GetSchemaCreateCache(ref oDs, ref sErr) == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR)
				{
					MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				oDr = oDs.Tables["INPUT_MAIN"].NewRow();
				oDr["PROCESS_ID"] = "1";
				oDr["CACHE_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.CacheType.GENERAL_PREFERENCES;
				oDr["CACHE_ITEM_TYPE"] = (int)Shared.NucleusEnumerators.Utilities.FormCachePreferences.CONFIRM_DIRECT_FUSH_ON_ERROR;
				oDr["CACHE_VALUE"] = Shared.NucleusEnumerators.Utilities.Yes_No.NO.ToString();
				oDs.Tables["INPUT_MAIN"].Rows.Add(oDr);
				oDs.AcceptChanges();
				oReturnCode = oCacheUtility.CreateCache(ref oDs, ref sErr);
				if (oReturnCode == Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR)
				{
					throw new Exception(sErr);
				}
				this.Close();
			}
			catch (Exception ex)
			{
				sErr = ex.Message;
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
				}
				catch
				{
				}

			}
		
		}

		/// <summary>
		/// Task-mode version of the check handler: it posts the CHECK_BOX_TASK edit into oDsTaskDet
		/// and accepts it.
		/// </summary>
		private void CheckEditTask_rpn_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				this.grdWfDetails.FocusedView.PostEditor();
				this.grdWfDetails.RefreshDataSource();
				this.oDsTaskDet.AcceptChanges();
			}
			catch (Exception ex)
			{
				sErr = ex.Message;
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "FlushWorkflow");
				}
				catch
				{
				}
			}	
		}
		#endregion "ControlEvents"
		
	}
}
