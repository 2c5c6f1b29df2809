/*
 * Sets up a bulk-route form for a batch of workflow objects held in oDsBulkRoute, whose first row
 * supplies the shared team, stage, object type and option captions. Loading queries the team's
 * stage properties into oDsStageProp. GetDueDateOfEachObject then appends a computed due-date
 * table to it, and SetDueDate copies those dates into each object row's PLAN_DATE for the selected
 * next stage. The form then binds the grid view for the object type, fills mail and response-code
 * defaults, and merges per-object security results into the rows through HidePlanFinishDate.
 * CanOverridePlanDate then decides whether planned dates may be edited. Closing stores the
 * combine-mail check box state in a cache, and the approve button hands off to RouteSelected.
 */
using System;


using System.Windows.Forms;



using System.Xml.Schema;


using System.Data;

using System.Data.SqlClient;

using System.Text.RegularExpressions;

using System.Reflection;

using Shared;

using Utilities;

using System.Collections.Generic;

using DevExpress.XtraTreeList;

using DevExpress.XtraGrid.Views.Grid;


using System.Linq;

using WMsg;

namespace Workflow

{
	public partial class frmBulkRoute : System.Windows.Forms.Form

	{
		/// <summary>
		/// Persists the combine-mail check box as an email-settings cache entry. The check state
		/// becomes 0 or 1 and is turned into the matching member name of the Yes_No enumeration, so
		/// a checked box stores the name of value 1, not the number. Any failure, including an
		/// Error from CreateCache, ends silently in the catch, so this step never stops the closing
		/// handler that calls it.
		/// </summary>
		private void SaveCacheConsolidateMail()

		{

			int iCheckState = 0;

			DataSet dsInput = new DataSet(); DataRow drInput = null; string strMsg = string.Empty;

			try

			{
				if (chkCombineMail.CheckState == CheckState.Checked)

					iCheckState = 1;
				

				Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

				string strCheckState = string.Empty; NucleusEnumerators.ReturnCode_Nucleus iRes_Nucleus = (NucleusEnumerators.ReturnCode_Nucleus)(-1);

				strCheckState = Enum.GetName(typeof(Shared.NucleusEnumerators.Utilities.Yes_No), iCheckState);


				// The cache input schema must come from GetSchemaCreateCache; INPUT_MAIN is filled
				// only when that call reports OK, otherwise nothing is saved.
				iRes_Nucleus = oUtilities.GetSchemaCreateCache(ref dsInput, ref strMsg);

				if (iRes_Nucleus == (NucleusEnumerators.ReturnCode_Nucleus)Nucleus_GateWay.Utilities.Status.OK)

				{

					drInput = dsInput.Tables["INPUT_MAIN"].NewRow();

					drInput["PROCESS_ID"] = 1;

					drInput["CACHE_TYPE"] = (int)NucleusEnumerators.Utilities.NucleusCacheType.EmailSettings; // 26

					drInput["CACHE_ITEM_TYPE"] = 0;

					drInput["CACHE_VALUE"] = strCheckState;

					dsInput.Tables["INPUT_MAIN"].Rows.Add(drInput);

					// The single input row, tagged PROCESS_ID 1, is committed before the set is
					// handed to CreateCache.
					dsInput.AcceptChanges();

					iRes_Nucleus = oUtilities.CreateCache(ref dsInput, ref strMsg);
					if (iRes_Nucleus == NucleusEnumerators.ReturnCode_Nucleus.Error)

						throw new Exception(strMsg);
					

				}

			}

			catch (Exception)

			{

			}

		}

		

		/// <summary>
		/// Saves the combine-mail setting on every close attempt. On the first attempt, while
		/// bCanClose is false, it sets the flag to true and hides the form. A failure is logged
		/// through oTools.ErrorLog, and a failure of the logging itself is ignored, so the handler
		/// never throws.
		/// </summary>
		private void frmBulkRoute_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)

		{

			try

			{
				SaveCacheConsolidateMail();
				if (!(bCanClose)) // Case: If want to close the instance don't hide it only

				{

					bCanClose = true;

					this.Hide();
				}

			}

			catch (Exception err)

			{

				try

				{

					oTools.ErrorLog(err.ToString(), err.Message, "frmBulkRoute_FormClosing", this.Name, "Workflow");

				}

				catch

				{

				}



			}

		}

	

		/// <summary>
		/// Builds one due-date request per object and timed stage and stores the answers as an
		/// extra table in oDsStageProp. Stage rows come from oDsStageProp table 0 and objects from
		/// oDsBulkRoute table 0; a stage whose TIME_ALLOT is zero or negative gets no request. For
		/// example, two objects and stages with TIME_ALLOT 2, 0 and 1.5 give four rows with
		/// PROCESS_ID 1 to 4, and the zero stage is skipped for both objects. A non-numeric
		/// TIME_ALLOT throws in Convert.ToDecimal, and the method then ends in the silent catch
		/// without appending a table.
		/// </summary>
		private void GetDueDateOfEachObject() // adds the computed due dates to a dataset property for further use.

		{

			int iRes = -1;

			Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

			string strMsg = string.Empty;

			DataSet dsReturn = new DataSet(); DataRow dr = null;

			string strDate = string.Empty; string strDateTime = string.Empty;
			try

			{

				// The date string returned by oTools.GetDate becomes the START_DATE of every
				// request row.
				oTools.GetDate(ref strDate, ref strDateTime);

				if (oDsStageProp != null && oDsStageProp.Tables.Count > 0 && oDsStageProp.Tables[0].Rows.Count > 0)

				{
					NucleusEnumerators.ReturnCode_Nucleus retCode = oUtilities.GetSchemaDueDate(ref dsReturn, ref strMsg);

					if (retCode != (NucleusEnumerators.ReturnCode_Nucleus)Nucleus_GateWay.Utilities.Status.OK)

					{

						MessageBox.Show(strMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

						return;
					}

					strMsg = string.Empty; int iId = 1;

					// OBJECT_ID and STAGE_ID are added when the schema lacks them, so each answer
					// can later be matched back to its object and stage by SetDueDate.
					if (dsReturn.Tables[0].Columns.Contains("OBJECT_ID") == false)

						dsReturn.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

					if (dsReturn.Tables[0].Columns.Contains("STAGE_ID") == false)

						dsReturn.Tables[0].Columns.Add("STAGE_ID", typeof(int));



					for (int i = 0; i < oDsBulkRoute.Tables[0].Rows.Count; i++) // for each object we need to prepare input dataset.

					{

						for (int j = 0; j < oDsStageProp.Tables[0].Rows.Count; j++)

						{

							if (System.Convert.ToDecimal(oDsStageProp.Tables[0].Rows[j]["TIME_ALLOT"].ToString().Trim()) <= 0)

								continue;

							dr = dsReturn.Tables["INPUT_MAIN"].NewRow();

							// iId is not reset per object, so PROCESS_ID stays unique across all
							// rows sent in one GetDueDate call.
							dr["PROCESS_ID"] = iId;

							dr["START_DATE"] = strDate;

							dr["OBJECT_ID"] = oDsBulkRoute.Tables[0].Rows[i]["OBJECT_ID"];

							dr["STAGE_ID"] = oDsStageProp.Tables[0].Rows[j]["STAGE_ID"];

							dr["DURATION"] = System.Convert.ToDecimal(oDsStageProp.Tables[0].Rows[j]["TIME_ALLOT"].ToString().Trim());

							// Assigned ORDER ID to calculate duedate

							if (oDsBulkRoute.Tables[0].Columns.Contains("ORDER_ID"))

								dr["ORDER_ID"] = oDsBulkRoute.Tables[0].Rows[i]["ORDER_ID"].ToString();

							dr["LOGIN_NAME"] = oTools.LoginName;
							

							dsReturn.Tables["INPUT_MAIN"].Rows.Add(dr); iId++;
						}

						dsReturn.AcceptChanges();

					}

					// GetDueDate is called only when at least one stage had a positive allotment.
					// On failure, the M_17495 message plus the returned text is shown and no table
					// is appended.
					if (dsReturn != null && dsReturn.Tables[0].Rows.Count > 0)

					{

						retCode = oUtilities.GetDueDate(ref dsReturn, ref strMsg, true);

						if (retCode != (NucleusEnumerators.ReturnCode_Nucleus)Nucleus_GateWay.Utilities.Status.OK)
						{
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_17495") + strMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

							return;
						}
					}

					// The result table is copied because a DataTable that already belongs to one
					// DataSet cannot be added to another. It becomes oDsStageProp table 1 when the
					// stage query returned a single table, and table 1 is the index that
					// SetDueDate reads. An empty copy is still appended when no stage had time
					// allotted.
					if (dsReturn != null && dsReturn.Tables.Count > 0)

						oDsStageProp.Tables.Add(dsReturn.Tables[0].Copy());

				}

			}

			catch (Exception)

			{

			}

		}

		/// <summary>
		/// Copies the due date of the stage selected in xtlNextStages into the PLAN_DATE of every
		/// object row, reading the table that GetDueDateOfEachObject appended as oDsStageProp table
		/// 1. Selecting the same stage again returns early through iLastSelStageID. The id is
		/// recorded before the data check, so a repeat call for that stage does nothing even if the
		/// due-date table was missing the first time.
		/// </summary>
		private void SetDueDate()

		{

			int iStage_ID = 0; int iObject_ID = 0; int iRun_ID = 0;

			try

			{

				if (xtlNextStages.Selection.Count == 0)

					return;

				
				iStage_ID = oTools.ConvertToInt(xtlNextStages.Selection[0]["STAGE_ID"].ToString());
				

				if (iLastSelStageID != 0 && iLastSelStageID == iStage_ID)

					return;

				iLastSelStageID = iStage_ID;

				
				DataRow[] row = null; DataRow[] rowRes = null;

				if (oDsStageProp != null && oDsStageProp.Tables.Count > 1 && oDsStageProp.Tables[1].Rows.Count > 0

					&& oDsStageProp.Tables[1].Columns.Contains("DUE_DATE"))

				{

					if (!oDsBulkRoute.Tables[0].Columns.Contains("PLAN_DATE"))

					{

						oDsBulkRoute.Tables[0].Columns.Add("PLAN_DATE", typeof(DateTime));

					}

					for (int i = 0; i < oDsBulkRoute.Tables[0].Rows.Count; i++)

					{

						iObject_ID = oTools.ConvertToInt(oDsBulkRoute.Tables[0].Rows[i]["OBJECT_ID"].ToString());

						iRun_ID = oTools.ConvertToInt(oDsBulkRoute.Tables[0].Rows[i]["RUN_ID"].ToString());

						// Lookup is by object and stage together. An object with no computed date
						// for this stage, for example because the stage had no time allotted, gets
						// its PLAN_DATE cleared to DBNull in the else branch.
						row = oDsStageProp.Tables[1].Select("OBJECT_ID=" + iObject_ID + "  AND STAGE_ID=" + iStage_ID);

						if (row != null && row.Length != 0)

						{

							oDsBulkRoute.Tables[0].Rows[i]["PLAN_DATE"] = row[0]["DUE_DATE"];

							// Resource rows of the same run and stage with CC_USER 0 receive the
							// same due date, but only where their PLAN_DATE is null or empty, so a
							// date already entered there is kept.
							rowRes = oDsNextStageResources.Tables[0].Select("RUN_ID=" + iRun_ID + " AND STAGE_ID =" + iStage_ID

								+ " AND CC_USER=0");

							if (rowRes.Length != 0)

							{

								for (int j = 0; j < rowRes.Length; j++)

								{

									if (rowRes[j]["PLAN_DATE"] == System.DBNull.Value

										|| rowRes[j]["PLAN_DATE"].ToString().Length == 0)

										rowRes[j]["PLAN_DATE"] = row[0]["DUE_DATE"];

									

								}



							}

						}

						else

						{

							oDsBulkRoute.Tables[0].Rows[i]["PLAN_DATE"] = System.DBNull.Value;

						}





					}

					// Committing the table marks the written PLAN_DATE values as unchanged rows,
					// so they do not show as pending edits.
					oDsBulkRoute.Tables[0].AcceptChanges();

				}

			}

			catch (Exception)

			{

			}

		}

		#region Form_Load

		/// <summary>
		/// Prepares the form for the rows in oDsBulkRoute. Row 0 is read before any row-count
		/// check, so an empty table raises an exception, which the catch turns into disabled
		/// routing controls and a message. bOnLoad is true for the whole load and is reset in
		/// finally, even on failure.
		/// </summary>
		private void frmBulkRoute_Load(object sender, System.EventArgs e)

		{

			int iRes = 0;

			int iCond = 0;

			string[] strQuery = new string[1]; DataSet dsData = new DataSet();int iWordWrap = 1;

			string strErrMsg = string.Empty;
			
			

			try

			{

				bOnLoad = true;

				

				oTools.Localize(this, Shared.Enumerators.FormID.Route);
				
				chkCombineMail.Visible = false;
				chkCombineMail.Checked = true;
				oWF = new cWorkFlow(ref afWorkFlow, ref oTools);

				iCond = System.Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["IS_COND"].ToString().Trim());

				// Set the caption for the radio buttons and then enable or disable it

				optDetOk.Text = oDsBulkRoute.Tables[0].Rows[0]["ACCEPTED"].ToString();

				btnDetApprove.Enabled = false;


				cmnuApprove.Enabled = false;
				
				btnBypass.Visible = false;

				this.Width = 870;

				this.Height = 612;

				if (bIsForBypassFirstStage)

				{

					bBypass = true;

					iBypass = 2;

				}
				
				if (bRecall)

					chkCombineMail.Visible = false;
				

				// Only the STAGE_TYPE of row 0 decides isApprove and the approve menu here; the
				// loop further down checks every row again for the approve button.
				if (oDsBulkRoute.Tables[0].Rows[0]["STAGE_TYPE"].ToString() == "4") // enable extract and approve

				{

					isApprove = true;

					cmnuApprove.Enabled = true;

				}

				else

				{

					isApprove = false;

					gbUsers.Enabled = true;

					cmnuApprove.Enabled = false;

				}

				DataRow[] rowCheck = null;

				// The approve button reads Complete only when every row has GUIDED_UNGUIDED = 1
				// and every row also has STAGE_TYPE 4. With three guided rows of which two have
				// STAGE_TYPE 4, the counts 3 and 2 differ and the caption is kept.
				rowCheck = oDsBulkRoute.Tables[0].Select("GUIDED_UNGUIDED = 1");

				if (oDsBulkRoute.Tables[0].Rows.Count == rowCheck.Length)
				{

					rowCheck = null;

					rowCheck = oDsBulkRoute.Tables[0].Select("STAGE_TYPE = 4");

					if (oDsBulkRoute.Tables[0].Rows.Count == rowCheck.Length)
					{

						btnDetApprove.Text = "Complete";

						gbUsers.Enabled = true;

					}

				}

				if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)

				{
					// The stage properties of row 0's team fill oDsStageProp, which must happen
					// before GetDueDateOfEachObject, SetDueDate and CanOverridePlanDate read it. A
					// non-OK result leaves the due dates uncomputed.
					strQuery[0] = "*, SELECT CAN_OVERRIDE_PLAN_DATE,STAGE_ID,WF_TEAM_ID,TIME_ALLOT FROM WF_TEAM_STAGE_DET WHERE WF_TEAM_ID = "
						+ oTools.ConvertToInt(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());

					iRes = oTools.GetData(oTools.Native, strQuery, ref oDsStageProp, ref strErrMsg);

					if (iRes == Nucleus_GateWay.Utilities.Status.OK)

					{

						GetDueDateOfEachObject();

					}

				}
				
		
			// The grid view is chosen from row 0's object type, and every row is then selected, so
			// later selection-based checks such as CanOverridePlanDate see the whole batch. Any
			// other type leaves the grid view as it was.
			switch (oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString())

				{

					case "TSK": //Task

						
						
						grdTasks.MainView = this.gridViewTask;

						grdTasks.DataSource = oDsBulkRoute.Tables[0].DefaultView;
							
						if ((oDsBulkRoute.Tables[0].Columns.Contains("SYSTEM_CODE")))
							gcSysGroupCode.FieldName = "SYSTEM_CODE";
					
					
						gcPartDesc.Caption = "System Group Description";
						
						// Part fields to be hidden if config disables integrate part
						strQuery[0] = "*,SELECT INTEGRATE_PART FROM CONFIG_INTEGRATION";
						iRes = oTools.GetData(oTools.Native, strQuery, ref dsData, ref strErrMsg);
						if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
						{

							// iWordWrap starts at 1, so the part columns stay visible when no
							// config row is returned. int.TryParse sets it to 0 on an empty or
							// non-numeric value, which hides the columns just as an explicit 0
							// does.
							int.TryParse(dsData.Tables[0].Rows[0]["INTEGRATE_PART"].ToString(), out iWordWrap);
							if (iWordWrap == 0)
							{
								gcPartNo.VisibleIndex = -1;
								gcPartDescription.VisibleIndex = -1;
								gcPartQty.VisibleIndex = -1;
								gcPartUom.VisibleIndex = -1;
							}
						}

						gridViewTask.SelectAll();
							
							break;

					case "DOC": //Document
						
						grdTasks.MainView = this.gridViewDocument;
						grdTasks.DataSource = oDsBulkRoute.Tables[0].DefaultView;

							gridViewDocument.SelectAll();
							
							// documents with different workflow or stage must not be bypassed together
							if (oDsBulkRoute.Tables[0].Rows.Count > 0)
							{
								// Any row whose WF_TEAM_ID or STAGE_ID differs from row 0 disables
								// bypass. For example, rows on stages 5, 5 and 7 leave one row
								// matching the filter.
								DataRow[] row = oDsBulkRoute.Tables[0].Select("WF_TEAM_ID <>" + oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString()
									+ " OR STAGE_ID<>" + oDsBulkRoute.Tables[0].Rows[0]["STAGE_ID"].ToString());
								if (row != null && row.Length > 0)
								{
									btnBypass.Enabled = false;
								}
							}
							else
							{
								btnBypass.Enabled = false;
							}
						 
						break;
					case "PRT":

							grdTasks.MainView = this.gridViewPart;
							
						grdTasks.DataSource = oDsBulkRoute.Tables[0].DefaultView;
						
						gridViewPart.SelectAll();
						break;
					case "BOM":
						//Gridview BOM changes
						grdTasks.MainView = this.gridViewBOM;
						grdTasks.DataSource = oDsBulkRoute.Tables[0].DefaultView;
						gridViewBOM.SelectAll();
						break;


				}

				// Hide the Urgency Condition if not reqd

				if (iCond == 1)

				{

					optDetOk.Enabled = true;

					optDetRej.Text = oDsBulkRoute.Tables[0].Rows[0]["REJECTED"].ToString();

					optDetMoreInfo.Text = oDsBulkRoute.Tables[0].Rows[0]["MOREINFO"].ToString();

				}

				else // no urgency

				{

					// Without a condition, only the accept option is usable and it is preselected,
					// which is what FillDefaultMailInfo later reads to pick the response.
					optDetOk.Enabled = true;

					optDetOk.Checked = true;

					optDetRej.Enabled = false;

					optDetMoreInfo.Enabled = false;

				}

				// Each row with STAGE_TYPE 4 enables approval and turns routing off. Routing is
				// switched back on only when the first displayed next stage has a non-blank
				// STAGE_ID.
				foreach (DataRow dr in oDsBulkRoute.Tables[0].Rows)

				{

					if (dr["STAGE_TYPE"].ToString() == "4") // Current stage

					{

						btnDetApprove.Enabled = true;

						btnDetRoute.Enabled = false;

						btnStageSelection.Enabled = true;

						cmnuRoute.Enabled = false;

						cmnuApprove.Enabled = true;

						if (oDsDisplayNextStages != null && oDsDisplayNextStages.Tables.Count > 0 && oDsDisplayNextStages.Tables[0].Rows.Count > 0)

						{

							if (oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString().Trim() != "")
							{

								btnDetRoute.Enabled = true;

							}

						}

					}

				}

				// store the already saved nextstages to check later

				if (oDsDisplayNextStages != null && oDsDisplayNextStages.Tables.Count > 0 && oDsDisplayNextStages.Tables[0].Rows.Count > 0)

				{

					for (int i = 0; i < oDsDisplayNextStages.Tables[0].Rows.Count; i++)

					{

						sNextStageIds.Add(oDsDisplayNextStages.Tables[0].Rows[i]["STAGE_ID"].ToString());

					}

				}
				DataRow[] rowBypass = null;
				rowBypass = oDsBulkRoute.Tables[0].Select("WF_TEAM_ID =1");

				// Mail defaults are filled after the option buttons are set, because
				// FillDefaultMailInfo derives the response from whichever option is checked.
				FillDefaultMailInfo();
				FillResponseCode();
				Shared.CWEIManager objWEIManager = null;

				object objSourceInstance = null;

				objWEIManager = new CWEIManager(ref oTools);

				objSourceInstance = this; // controller page instance
				string strMsg = string.Empty;
				objWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref objSourceInstance, ref strMsg);

				// create a new column named Plan Date

				if (!(oDsBulkRoute.Tables[0].Columns.Contains("PLAN_DATE")))

					oDsBulkRoute.Tables[0].Columns.Add("PLAN_DATE", typeof(DateTime));

				int iObjectCount = 0;

				if (xtlNextStages.Selection.Count > 0)

				{

					// SetDueDate runs only when a next stage is already selected, and PLAN_DATE
					// must exist by then, which the preceding step ensures.
					SetDueDate();

				}

				// HidePlanFinishDate merges security results into the rows before
				// CanOverridePlanDate runs, because CanOverridePlanDate reads SECURITY_ACCESS from
				// those rows when the column is present.
				HidePlanFinishDate(oDsBulkRoute);

				ShowResources();

				// resource clearing when different Stage selected.
				if (oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0)
				{
					xtlRes.RootValue = null;
					xtlRes.DataSource = oDsDisplayResources.Tables[0].DefaultView;
					xtlRes.Refresh();
				}
				DisableEnableWFResDtl();

				CanOverridePlanDate();
			}

			catch (Exception err)

			{

				// if error, disable all buttons and then prompt for error msg

				btnDetRoute.Enabled = false;

				btnStageSelection.Enabled = false;

				cmnuRoute.Enabled = false;

				cmnuApprove.Enabled = false;

				btnDetComm.Enabled = false;

				optDetOk.Enabled = false;

				optDetRej.Enabled = false;

				optDetMoreInfo.Enabled = false;

				MessageBox.Show(err.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

				try
				{
					oTools.ErrorLog(err.ToString(), err.Message, "", this.Name, "Workflow");
				}
				catch
				{
				}

			}
			finally

			{

				bOnLoad = false;
			}

		}

		/// <summary>
		/// Fills the response code fro the documents.
		/// </summary>
		private void FillResponseCode()
		{
			// Response codes are offered only for documents, using the codes configured for row
			// 0's team and stage. Every other object type gets a disabled combo box.
			string[] strResponse = new string[2];
			string strMsg = string.Empty;
			int iresults = -1;
			try
			{
				if (this.oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
				{
					strResponse[0] = "*, SELECT RM.RESPONSE_ID, RM.RESPONSE_CODE,RM.RESPONSE FROM RESPONSE_MASTER RM INNER JOIN WF_TEAM_STAGE_RESPONSE_DET WT ON RM.RESPONSE_ID = WT.RESPONSE_ID WHERE WT.WF_TEAM_ID = " +
																	Convert.ToInt32(this.oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"]) + " AND STAGE_ID = " +  
																	Convert.ToInt32(this.oDsBulkRoute.Tables[0].Rows[0]["STAGE_ID"])+"";
					iresults = oTools.GetData(oTools.Native, strResponse, ref oDsResponseDetails, ref strMsg);

					if (iresults != Nucleus_GateWay.Utilities.Status.OK)
					{
						// A failed query raises only when it returned a message; with an empty
						// message the combo box is left as it is. Any raised error ends in the
						// silent catch.
						if (strMsg != string.Empty && strMsg.Length > 0)
							throw new Exception(strMsg);
					}
					else 
					{
						if (oDsResponseDetails != null && oDsResponseDetails.Tables.Count > 0 && oDsResponseDetails.Tables[0].Rows.Count > 0)
						{
							// RESPONSE_ID is added to the bulk rows as a text column when missing,
							// since Columns.Add with only a name creates a string column.
							if (!this.oDsBulkRoute.Tables[0].Columns.Contains("RESPONSE_ID"))
								this.oDsBulkRoute.Tables[0].Columns.Add("RESPONSE_ID");
							this.cboResponseCode.DataSource = oDsResponseDetails.Tables[0].DefaultView;
							this.cboResponseCode.DisplayMember = "RESPONSE_CODE";
							this.cboResponseCode.ValueMember = "RESPONSE_ID";
							// With more than one response nothing is preselected, so the user must
							// choose. A single response stays selected by the binding.
							if (oDsResponseDetails.Tables[0].Rows.Count > 1)
								this.cboResponseCode.SelectedIndex = -1;

						}
						else
							cboResponseCode.Enabled = false;
					}
				}
				else
					cboResponseCode.Enabled = false;
			}
			catch (Exception err)
			{
				
			}
		}
		/// <summary>
		/// Cans the override plan date.
		/// </summary>
		/// <param name="iObjectID">The i object identifier.</param>
		private void CanOverridePlanDate(int iObjectID = 0)
		{
			// Decides whether planned dates may be edited for the stage selected in xtlNextStages.
			// dTimeAllotNext is parsed from TIME_ALLOT_NEXT, and a missing or non-numeric value
			// parses to 0, which allows editing without the override and security checks.
			// Otherwise, editing needs CAN_OVERRIDE_PLAN_DATE = 1 for the stage in oDsStageProp
			// table 0 and SECURITY_ACCESS = 1 on the relevant objects.
			int iStageID = 0;
			try
			{
				bool bOverRidePlanDate = false;
				if (xtlNextStages.Selection.Count < 1) return;
				GridView grdViewCurrent = grdTasks.FocusedView as GridView;
				int[] rowsselected = grdViewCurrent.GetSelectedRows();
				// Nothing changes when no stage or no grid row is selected.
				if (rowsselected.Length == 0) return;
				iStageID = oTools.ConvertToInt(xtlNextStages.Selection[0]["STAGE_ID"].ToString());
				decimal.TryParse(xtlNextStages.Selection[0]["TIME_ALLOT_NEXT"].ToString(), out dTimeAllotNext);
				if (oDsStageProp != null && oDsStageProp.Tables.Count > 0 && oDsStageProp.Tables[0].Rows.Count > 0)
				{
					DataRow[] rowParam = null;
					rowParam = oDsStageProp.Tables[0].Select("STAGE_ID=" + iStageID);
					if (rowParam != null && rowParam.Length != 0)
					{
						if (oTools.ConvertToInt(rowParam[0]["CAN_OVERRIDE_PLAN_DATE"].ToString()) == 1)
							bOverRidePlanDate = true;
					}
				}
				// With an object id, only the planned-date grid columns of all four object views
				// are switched, based on that one object's SECURITY_ACCESS. The method then
				// returns without touching bCanOverRidePlanDate.
				if (iObjectID > 0)
				{
					if (dTimeAllotNext == 0 || (bOverRidePlanDate && oDsBulkRoute.Tables[0].Select("OBJECT_ID=" + iObjectID + " AND SECURITY_ACCESS=1").Length != 0))
					{
						gc_D_PlannedDate.OptionsColumn.AllowEdit = true;
						gc_T_PlannedDate.OptionsColumn.AllowEdit = true;
						gc_P_PlannedDate.OptionsColumn.AllowEdit = true;
						gc_B_PlannedDate.OptionsColumn.AllowEdit = true;

						gc_D_PlannedDate.OptionsColumn.ReadOnly = false;
						gc_T_PlannedDate.OptionsColumn.ReadOnly = false;
						gc_P_PlannedDate.OptionsColumn.ReadOnly = false;
						gc_B_PlannedDate.OptionsColumn.ReadOnly = false;

						rpDateEdit.ReadOnly = false;
					}
					else
					{
						gc_D_PlannedDate.OptionsColumn.AllowEdit = false;
						gc_T_PlannedDate.OptionsColumn.AllowEdit = false;
						gc_P_PlannedDate.OptionsColumn.AllowEdit = false;
						gc_B_PlannedDate.OptionsColumn.AllowEdit = false;

						gc_D_PlannedDate.OptionsColumn.ReadOnly = true;
						gc_T_PlannedDate.OptionsColumn.ReadOnly = true;
						gc_P_PlannedDate.OptionsColumn.ReadOnly = true;
						gc_B_PlannedDate.OptionsColumn.ReadOnly = true;

						rpDateEdit.ReadOnly = true;
					}
					return;
				}

				bCanOverRidePlanDate = false;
				if (dTimeAllotNext == 0)
				{
					bCanOverRidePlanDate = true;
				}
				if (oDsBulkRoute.Tables[0].Columns.Contains("SECURITY_ACCESS"))
				{
					// With exactly one selected row, that row's SECURITY_ACCESS decides. The
					// method returns after setting bCanOverRidePlanDate, without switching the
					// tree-list columns below.
					if (rowsselected.Length == 1)
					{
						DataRow rowCurrent = grdViewCurrent.GetDataRow(rowsselected[0]);
						if (oTools.ConvertToInt(rowCurrent["SECURITY_ACCESS"].ToString()) == 1 & bOverRidePlanDate)
						{
							bCanOverRidePlanDate = true;
						}
						return;
					}
					else if (rowsselected.Length > 1)
					{
						// With several selected rows, the whole bulk table, not just the
						// selection, must contain no row with SECURITY_ACCESS 0. For example, two
						// rows with 1 and one with 0 keep the flag false unless the allotment was
						// 0.
						if (oDsBulkRoute.Tables[0].Select("SECURITY_ACCESS=0").Length == 0 & bOverRidePlanDate)
							bCanOverRidePlanDate = true;
					}
				}
				if (bCanOverRidePlanDate)
				{
					tlcPlannedDate.OptionsColumn.AllowEdit = true;
					tlcPlannedDate.OptionsColumn.ReadOnly = false;

					tlcPlanDateTemp.OptionsColumn.AllowEdit = true;
					tlcPlanDateTemp.OptionsColumn.ReadOnly = false;
				}
				else
				{
					tlcPlannedDate.OptionsColumn.AllowEdit = false;
					tlcPlannedDate.OptionsColumn.ReadOnly = true;

					tlcPlanDateTemp.OptionsColumn.AllowEdit = false;
					tlcPlanDateTemp.OptionsColumn.ReadOnly = true;
				}
			}
			catch (Exception exe)
			{ }
		}

		/// <summary>
		/// Hides the plan finish date.
		/// </summary>
		/// <param name="oDsBulkRoute">The o ds bulk route.</param>
		private void HidePlanFinishDate(DataSet oDsBulkRoute)
		{
			// Runs one security check for every object row and merges the answers into the rows of
			// oDsBulkRoute, keyed by OBJECT_ID. The parameter shadows the field of the same name,
			// and the load passes that field in.
			try
			{
				string[] strSelQuery = new string[3];
				string strErrMsg = "";
				DataSet outSecuritySet = new DataSet();
				DataRow drSecResult = null; DataRow[] selected = null;
				int iObject = -1;
				int iSecurity = -1;

				// check if any rows

				if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
				{
					sObject = oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();

					// The object type codes DOC, TSK, PRT and BOM map to security objects. Any
					// other code leaves iObject at -1, and no SECURITY_TYPE is set on the request
					// rows.
					if (sObject == "DOC")
						iObject = (int)NucleusEnumerators.SecObject.Documents;
					else if (sObject == "TSK")
						iObject = (int)NucleusEnumerators.SecObject.Tasks;
					else if (sObject == "PRT")
						iObject = (int)NucleusEnumerators.SecObject.Parts;
					else if (sObject == "BOM")
						iObject = (int)NucleusEnumerators.SecObject.BOMs;
				}
				Nucleus_GateWay.cSecurity oSecurity = new Nucleus_GateWay.cSecurity(ref oTools);
				NucleusEnumerators.ReturnCode_Nucleus retCode = NucleusEnumerators.ReturnCode_Nucleus.Error;

				// schema for security check

				retCode = oSecurity.GetSchemaCheckSecurity(ref oDsSecurityCheck, ref strErrMsg);

				for (int i = 0; i < oDsBulkRoute.Tables[0].Rows.Count; i++)
				{
					// prepare input

					drSecResult = oDsSecurityCheck.Tables["INPUT_MAIN"].NewRow();

					// PROCESS_ID runs 1, 2, 3 and so on in the row order of the bulk table.
					drSecResult["PROCESS_ID"] = i + 1;

					drSecResult["OBJECT_TYPE"] = iObject;

					// use the above only when SECURITY_OBJECT and SECURITY_TYPE are zero or not there

					drSecResult["OBJECT_ID"] = oDsBulkRoute.Tables[0].Rows[i]["OBJECT_ID"].ToString();

					// Each object type is checked against one right: Move for documents, Completed
					// for tasks, AdminApprove for parts and Edit for BOMs.
					if (iObject == (int)NucleusEnumerators.SecObject.Documents)
					{
						drSecResult["SECURITY_TYPE"] = (int)NucleusEnumerators.SecTypeDtls.Move;
					}

					if (iObject == (int)NucleusEnumerators.SecObject.Tasks)
					{
						drSecResult["SECURITY_TYPE"] = (int)NucleusEnumerators.SecTypeDtls.Completed;
					}

					if (iObject == (int)NucleusEnumerators.SecObject.Parts)
					{
						drSecResult["SECURITY_TYPE"] = (int)NucleusEnumerators.SecTypeDtls.AdminApprove;
					}

					if (iObject == (int)NucleusEnumerators.SecObject.BOMs)
					{
						drSecResult["SECURITY_TYPE"] = (int)NucleusEnumerators.SecTypeDtls.Edit;
					}

					drSecResult["LOGIN_NAME"] = oTools.LoginName.Trim();

					oDsSecurityCheck.Tables["INPUT_MAIN"].Rows.Add(drSecResult);

					oDsSecurityCheck.AcceptChanges();

				}

				// check security for all the objects returned

				retCode = oSecurity.CheckSecurity(ref oDsSecurityCheck);

				// remove the object security from the first key table. i.e table = 0

				if (oDsSecurityCheck.Tables[0].Columns.Contains("OBJECT_TYPE"))
					oDsSecurityCheck.Tables[0].Columns.Remove("OBJECT_TYPE");

				// first set the primary key

				oDsBulkRoute.Tables[0].PrimaryKey = new DataColumn[] { oDsBulkRoute.Tables[0].Columns["OBJECT_ID"] };

				// Both tables are keyed on OBJECT_ID, so Merge updates the bulk row with the same
				// object id instead of appending a new row. Removing OBJECT_TYPE beforehand keeps
				// the numeric type from being merged into the bulk rows' text OBJECT_TYPE column.
				// Duplicate object ids in the bulk table make the key assignment throw.
				oDsSecurityCheck.Tables[0].PrimaryKey = new DataColumn[] { oDsSecurityCheck.Tables[0].Columns["OBJECT_ID"] };

				// merge one table to another

				oDsBulkRoute.Tables[0].Merge(oDsSecurityCheck.Tables[0]);

			}

			catch (Exception err)

			{

				// Any error here, including a failed key assignment, is shown as a warning and is
				// not logged.
				MessageBox.Show(err.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			}

		}

		private void FillDefaultMailInfo()

		{

			// Looks up the mail subject and message for moving the batch from its sent-to stage to
			// the first displayed next stage with the chosen response, taking the team, object and
			// stages from row 0 only. A result from GetMailMappingDetails is preferred, and the
			// object's own configured mail in WF_OBJECT_CONFIG_MAIL is the fallback when the
			// mapping has no row. A non-OK mapping result is thrown and only logged.
			int iTeamId = 0; int iObjectId = 0; int iSentStageId = 0; int iResponse = 0;

			string sObjectType = string.Empty; string strSelQuery = string.Empty;

			string strSubject = string.Empty; string strCommMessage = string.Empty; string strQuery= string.Empty;
			string strReminderDate = string.Empty;
			string[] strSelectQuery = new string[1]; DataSet dsMailInfo = new DataSet();
			DataSet dsMailInfo1 = new DataSet(); DataSet dsMailInfo2 = new DataSet();
			Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
			string strErrMsg = string.Empty; DataSet outMailSet = new DataSet();
			int iObjectType = -1;
			try

			{

				// find the response for the corresponding GUI value

				if (optDetOk.Checked) // Ok in native is "Accepted" for which response is always "0"

					iResponse = (int)Shared.NucleusEnumerators.Utilities.TargetResultID.Accepted;

				// The checks run in order, so if several options were checked the last one wins;
				// with none checked, iResponse keeps its initial 0.
				if (optDetRej.Checked)

					iResponse = (int)Shared.NucleusEnumerators.Utilities.TargetResultID.Rejected;

				if (optDetMoreInfo.Checked)

					iResponse = (int)Shared.NucleusEnumerators.Utilities.TargetResultID.MoreInfo;

				// iStage_ID is a form field, not a local, so the stage picked here stays set after
				// the method returns. Without next stages it keeps its previous value.
				if (oDsDisplayNextStages != null && oDsDisplayNextStages.Tables.Count > 0 && oDsDisplayNextStages.Tables[0].Rows.Count > 0)
					int.TryParse(oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStage_ID);

				if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
				{
					int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iTeamId);

					int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectId);

					int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString(), out iSentStageId);

					sObjectType = oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
					iObjectType = oUtilities.GetNucleusObjectAgainstClientObject(-1, sObjectType);
					NucleusEnumerators.ReturnCode_Nucleus retCode = oUtilities.GetMailMappingDetails(ref outMailSet,iTeamId,iObjectType,0, ref strErrMsg, iSentStageId,iStage_ID, iResponse);
					if (retCode != NucleusEnumerators.ReturnCode_Nucleus.OK)
					{
						throw new Exception(strErrMsg);
					}

					// Single quotes in the object type are doubled, so a code containing an
					// apostrophe stays inside the N'...' literal.
					strSelectQuery[0] = "*,SELECT MAIL_SUBJECT, MAIL_CONTENT, SOURCE_STAGE_ID, DESTINATION_STAGE_ID, RESPONSE," +
					"REMINDER_DATE  " +
					"FROM  WF_OBJECT_CONFIG_MAIL WHERE  SOURCE_STAGE_ID = " +
					iSentStageId + " AND  DESTINATION_STAGE_ID= " + iStage_ID +
					" and RESPONSE=" + iResponse + " and OBJECT_ID=" + iObjectId + " AND OBJECT_TYPE= N'" + sObjectType.Replace("'", "''") + "'";
					oTools.GetData(oTools.Native, strSelectQuery, ref dsMailInfo1, ref strQuery);
					//Taking Default And Configured Mail Details Into dsMailInfo1.
					DataTable[] copyTable = new DataTable[2];
					// Copies are taken because each table still belongs to its source set. The new
					// set holds the mapping result as table 0 and the configured mail as table 1.
					copyTable[0] = outMailSet.Tables[0].Copy();
					copyTable[1] = dsMailInfo1.Tables[0].Copy();
					dsMailInfo1 = null;
					dsMailInfo1 = new DataSet();
					dsMailInfo1.Tables.Add(copyTable[0]);
					dsMailInfo1.Tables.Add(copyTable[1]);
					if (dsMailInfo1 != null && dsMailInfo1.Tables.Count > 0)
					{
						if (dsMailInfo1.Tables[0].Rows.Count > 0)
						{
							// The mapping row's SUBJECT and MESSAGE are used whenever it has any
							// row; the configured MAIL_SUBJECT and MAIL_CONTENT are read only when
							// it is empty.
							strSubject = dsMailInfo1.Tables[0].Rows[0]["SUBJECT"].ToString();
							strCommMessage = dsMailInfo1.Tables[0].Rows[0]["MESSAGE"].ToString();
						}
						// If there is no SWITCH_BASED_MAIL configuration then default should take
						else if (dsMailInfo1.Tables.Count > 1 && dsMailInfo1.Tables[1].Rows.Count > 0)
						{
							strSubject = dsMailInfo1.Tables[1].Rows[0]["MAIL_SUBJECT"].ToString();
							strCommMessage = dsMailInfo1.Tables[1].Rows[0]["MAIL_CONTENT"].ToString();
							
						}
					}
				}
			}

			catch (Exception err)

			{
				try
				{
				oTools.ErrorLog(err.ToString(), err.Message, "FillDefaultMailInfo", this.Name, "Workflow");

				}
				catch

				{



				}
			}

		}

		#endregion

		#region Form_Events

		/// <summary>
		/// Routing failures are logged through oTools.ErrorLog without a message box, and a failure
		/// of the logging itself is ignored.
		/// </summary>
		private void btnDetApprove_Click(object sender, System.EventArgs e)
		{
			try
			{
				RouteSelected(1); // because this button is for only Approval
				

			}
			catch (Exception err)
			{
				try
				{
					oTools.ErrorLog(err.ToString(), err.Message, "btnDetApprove_Click", this.Name, "Workflow");
				}
				catch
				{


				}
			}

		}
		#endregion
	}

}
