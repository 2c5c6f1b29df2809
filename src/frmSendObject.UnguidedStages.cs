/*
 * Keeps the form's cached stage tables and the routing message in step with the unguided-stage
 * combo box. Choosing a real stage copies its STAGE_ID and STAGE_NAME into one row of each cached
 * table, and the first such choice records the ids those rows held before. Choosing "-1" or
 * nothing writes those recorded ids back, with the names "Unguided Workflow" or "Manual Sending".
 * Either way, the handler then builds an INPUT_MAIN request, has cWorkFlow return a routing
 * subject and body, and shows the body in the editor through a local HTML file. WorkflowStarted
 * supplies the default destination stage, and ActivateLogTab embeds the log form in the main
 * panel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using WSecurity;
using Lassalle.Flow;
using System.IO;
using Nucleus_GateWay;
using DevExpress.XtraNavBar;
namespace Workflow
{
	public partial class frmSendObject : System.Windows.Forms.Form
	{
		#region "Methods"
		/// <summary>
		/// Runs its work only when the unguided stage list has rows; otherwise it does nothing. Any
		/// exception, including a missing cached row or column, lands in the catch at the end and
		/// is logged and shown.
		/// </summary>
		private void cboUnGuidedWFStage_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (oDsUnguideWFStages != null 
					&& oDsUnguideWFStages.Tables.Count > 0
					&& oDsUnguideWFStages.Tables[0].Rows.Count > 0)
				{
					if (cboUnGuidedWFStage.SelectedValue != null 
						&& cboUnGuidedWFStage.SelectedValue.ToString() != "-1")
					{
						// The filter compares STAGE_ID as a quoted string. Only the first matching
						// row, drStages[0], feeds every table update below; with no match nothing
						// is changed, but the message section still runs.
						DataRow[] drStages = oDsUnguideWFStages.Tables[0].Select("STAGE_ID='" + cboUnGuidedWFStage.SelectedValue.ToString() + "'");

						if (drStages != null && drStages.Length > 0)
						{
							#region "Dropdown NextStages"
							if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0)
							{
								// Only on the first real selection is the row's old STAGE_ID
								// stored, so later selections overwrite the row but keep the
								// original id for the restore branch. A non-numeric old id parses
								// to 0, and the restore branch then skips this table.
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDtDropDownNextsatges.Rows[0]["STAGE_ID"].ToString(), out ioDtDropDownNextsatgesId);
								oDtDropDownNextsatges.Rows[0]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDtDropDownNextsatges.Rows[0]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDtDropDownNextsatges.AcceptChanges();
								sNextStage = drStages[0]["STAGE_NAME"].ToString();
							}
							else
								if (bStageSelectingFirstTime) ioDtDropDownNextsatgesId = 1;
							#endregion

							#region "WS_DETAILS"
							if (oDsWSDetails != null
									&& oDsWSDetails.Tables.Count > 0
									&& oDsWSDetails.Tables[0].Rows.Count > 0)
							{
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"].ToString(), out ioDsWSDetailsId);

								// SENT_TO_STAGE_ID and DISPLAY_STAGE_NAME are optional columns and
								// are written only when present. SENT_TO_STAGE_ID is later read as
								// the message's SOURCE_STAGE_ID.
								if (oDsWSDetails.Tables[0].Columns.Contains("SENT_TO_STAGE_ID"))
									oDsWSDetails.Tables[0].Rows[0]["SENT_TO_STAGE_ID"] = drStages[0]["STAGE_ID"];
								
								oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDsWSDetails.Tables[0].Rows[0]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();

								if (oDsWSDetails.Tables[0].Columns.Contains("DISPLAY_STAGE_NAME"))
									oDsWSDetails.Tables[0].Rows[0]["DISPLAY_STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								


								// AcceptChanges after each table's edit commits the new values as
								// the rows' current state, so the edits are not held as pending
								// changes.
								oDsWSDetails.Tables[0].AcceptChanges();

							}
							else
								if (bStageSelectingFirstTime) ioDsWSDetailsId = 1;
							#endregion

							#region "oDsNextStages"
							if (oDsNextStages != null
									&& oDsNextStages.Tables.Count > 0
									&& oDsNextStages.Tables[0].Rows.Count > 0)
							{
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out ioDsNextStagesId);
								oDsNextStages.Tables[0].Rows[0]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDsNextStages.Tables[0].Rows[0]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDsNextStages.Tables[0].AcceptChanges();

								sNextStageName = drStages[0]["STAGE_NAME"].ToString();

								// Example: if the next-stage row held 3 and stage 7 is picked,
								// ioDsNextStagesId keeps 3 and both iSelectedStageId and
								// iNextStageId become 7. Choosing "-1" later sets all three back
								// to 3.
								Int32.TryParse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out this.iSelectedStageId);
								Int32.TryParse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out this.iNextStageId);
							}
							else
								if (bStageSelectingFirstTime) ioDsNextStagesId = 1;
							#endregion

							#region "oDsSelectedStage"
							if (oDsSelectedStage != null
									&& oDsSelectedStage.Tables.Count > 0
									&& oDsSelectedStage.Tables[0].Rows.Count > 0)
							{
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDsSelectedStage.Tables[0].Rows[0]["STAGE_ID"].ToString(), out ioDsSelectedStageId);
								oDsSelectedStage.Tables[0].Rows[0]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDsSelectedStage.Tables[0].Rows[0]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDsSelectedStage.Tables[0].AcceptChanges();
							}
							else
								if (bStageSelectingFirstTime) ioDsSelectedStageId = 1;
							#endregion

							#region "oDsStageUsers"
							if (oDsStageUsers != null
									&& oDsStageUsers.Tables.Count > 0
									&& oDsStageUsers.Tables[0].Rows.Count > 0)
							{
								// Stage users, To users and Cc users are edited on their last row,
								// not their first.
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDsStageUsers.Tables[0].Rows[oDsStageUsers.Tables[0].Rows.Count - 1]["STAGE_ID"].ToString(), out ioDsStageUsersIds);
								oDsStageUsers.Tables[0].Rows[oDsStageUsers.Tables[0].Rows.Count - 1]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDsStageUsers.Tables[0].Rows[oDsStageUsers.Tables[0].Rows.Count - 1]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDsStageUsers.Tables[0].AcceptChanges();
							}
							else
								if (bStageSelectingFirstTime) ioDsStageUsersIds = 1;
							#endregion

							#region "ToUser"
							if (oDtToUser != null && oDtToUser.Rows.Count > 0)
							{
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDtToUser.Rows[oDtToUser.Rows.Count - 1]["STAGE_ID"].ToString(), out iToUserStageId);
								oDtToUser.Rows[oDtToUser.Rows.Count - 1]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDtToUser.Rows[oDtToUser.Rows.Count - 1]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDtToUser.AcceptChanges();
							}
							else
							{
								// With no To user row there is nothing to record, so the id is
								// borrowed from the selected-stage table, or else the next-stage
								// table. The restore branch then has a value to write if a To row
								// appears later.
								if (oDsSelectedStage != null
									&& oDsSelectedStage.Tables.Count > 0
									&& oDsSelectedStage.Tables[0].Rows.Count > 0)
								{
									if (bStageSelectingFirstTime)
									{
										iToUserStageId = ioDsSelectedStageId;
									}
								}
								else if (oDsNextStages != null
														&& oDsNextStages.Tables.Count > 0
														&& oDsNextStages.Tables[0].Rows.Count > 0)
								{
									if (bStageSelectingFirstTime)
										iToUserStageId = ioDsNextStagesId;
								}
							}
							#endregion

							#region "CcUser"
							if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
							{
								if (bStageSelectingFirstTime)
									Int32.TryParse(oDtCcUser.Rows[oDtCcUser.Rows.Count - 1]["STAGE_ID"].ToString(), out iCcUserStageId);
								oDtCcUser.Rows[oDtCcUser.Rows.Count - 1]["STAGE_ID"] = drStages[0]["STAGE_ID"];
								oDtCcUser.Rows[oDtCcUser.Rows.Count - 1]["STAGE_NAME"] = drStages[0]["STAGE_NAME"].ToString();
								oDtCcUser.AcceptChanges();
							}
							else
							{
								if (oDsSelectedStage != null
									&& oDsSelectedStage.Tables.Count > 0
									&& oDsSelectedStage.Tables[0].Rows.Count > 0)
								{
									if (bStageSelectingFirstTime)
									{
										iCcUserStageId = ioDsSelectedStageId;
									}
								}
								else if (oDsNextStages != null
														&& oDsNextStages.Tables.Count > 0
														&& oDsNextStages.Tables[0].Rows.Count > 0)
								{
									if (bStageSelectingFirstTime)
										iCcUserStageId = ioDsNextStagesId;
								}
							}
							#endregion
							// Cleared only after a matching stage was applied, so the originals
							// are captured once, from the first successful selection.
							bStageSelectingFirstTime = false;
						}
					}
					else
					{
						#region "Dropdown NextStages"
						// Each restore runs only when its id was recorded as a positive number.
						// The To and Cc restores below have no such guard and write their stored
						// ids as they are.
						if (oDtDropDownNextsatges != null && oDtDropDownNextsatges.Rows.Count > 0 && ioDtDropDownNextsatgesId > 0)
						{
							oDtDropDownNextsatges.Rows[0]["STAGE_ID"] = ioDtDropDownNextsatgesId;
							oDtDropDownNextsatges.Rows[0]["STAGE_NAME"] = "Unguided Workflow";
							oDtDropDownNextsatges.AcceptChanges();
							sNextStage = "Unguided Workflow";
						}
						#endregion

						#region "WS_DETAILS"
						if (oDsWSDetails != null
								&& oDsWSDetails.Tables.Count > 0
								&& oDsWSDetails.Tables[0].Rows.Count > 0 && ioDsWSDetailsId > 0)
						{
							if (oDsWSDetails.Tables[0].Columns.Contains("SENT_TO_STAGE_ID"))
								oDsWSDetails.Tables[0].Rows[0]["SENT_TO_STAGE_ID"] = ioDsWSDetailsId;

							// The restore writes STAGE_ID as the fixed value 2, while
							// SENT_TO_STAGE_ID gets the recorded original id.
							oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"] = 2;
							oDsWSDetails.Tables[0].Rows[0]["STAGE_NAME"] = "Unguided Workflow";

							if (oDsWSDetails.Tables[0].Columns.Contains("DISPLAY_STAGE_NAME"))
								oDsWSDetails.Tables[0].Rows[0]["DISPLAY_STAGE_NAME"] = "Manual Sending";

							oDsWSDetails.Tables[0].AcceptChanges();

						}
						#endregion

						#region "oDsNextStages"
						if (oDsNextStages != null
								&& oDsNextStages.Tables.Count > 0
								&& oDsNextStages.Tables[0].Rows.Count > 0 && ioDsNextStagesId > 0)
						{
							oDsNextStages.Tables[0].Rows[0]["STAGE_ID"] = ioDsNextStagesId;
							oDsNextStages.Tables[0].Rows[0]["STAGE_NAME"] = "Unguided Workflow";
							oDsNextStages.Tables[0].AcceptChanges();

							sNextStageName = "Unguided Workflow";
							this.iSelectedStageId = ioDsNextStagesId;
							this.iNextStageId = ioDsNextStagesId;
						}
						#endregion

						#region "oDsSelectedStage"
						if (oDsSelectedStage != null
								&& oDsSelectedStage.Tables.Count > 0
								&& oDsSelectedStage.Tables[0].Rows.Count > 0 && ioDsSelectedStageId > 0)
						{
							oDsSelectedStage.Tables[0].Rows[0]["STAGE_ID"] = ioDsSelectedStageId;
							oDsSelectedStage.Tables[0].Rows[0]["STAGE_NAME"] = "Unguided Workflow";
							oDsSelectedStage.Tables[0].AcceptChanges();
						}
						#endregion

						#region "oDsStageUsers"
						if (oDsStageUsers != null
								&& oDsStageUsers.Tables.Count > 0
								&& oDsStageUsers.Tables[0].Rows.Count > 0 && ioDsStageUsersIds > 0)
						{
							// Only rows whose ROW_STATUS is 'A' are reset, and only when that
							// column exists; every such row gets the same recorded id.
							if (oDsStageUsers.Tables[0].Columns.Contains("ROW_STATUS"))
							{
								DataRow[] oDrStageUser = oDsStageUsers.Tables[0].Select("ROW_STATUS='A'");
								if (oDrStageUser != null && oDrStageUser.Length > 0)
								{
									for (int p = 0; p < oDrStageUser.Length; p++)
									{
										oDrStageUser[p]["STAGE_ID"] = ioDsStageUsersIds;
										oDrStageUser[p]["STAGE_NAME"] = "Manual Sending";
										oDsStageUsers.Tables[0].AcceptChanges();
									}
								}
							}
						}
						#endregion

						#region "ToUser"
						if (oDtToUser != null && oDtToUser.Rows.Count > 0)
						{
							oDtToUser.Rows[oDtToUser.Rows.Count - 1]["STAGE_ID"] = iToUserStageId;
							oDtToUser.Rows[oDtToUser.Rows.Count - 1]["STAGE_NAME"] = "Manual Sending";
							oDtToUser.AcceptChanges();
						}
						#endregion

						#region "CcUser"
						if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
						{
							oDtCcUser.Rows[oDtCcUser.Rows.Count - 1]["STAGE_ID"] = iCcUserStageId;
							oDtCcUser.Rows[oDtCcUser.Rows.Count - 1]["STAGE_NAME"] = "Manual Sending";
							oDtCcUser.AcceptChanges();
						}
						#endregion
					}

					#region "Message"
					// This section runs after either branch, so the subject and body follow every
					// change of the combo box.
					DataSet oDs = new DataSet();
					string soutErr = string.Empty;
					string sSubject = string.Empty;
					string sBody = string.Empty;
					Int32 iWFOprType = -1;
					Int32 iOprType = -1;
					Int32 iRitingId = -1;
					Int32 iRouteSubId = -1;
					Int32 iObjectId = -1;
					string sObjectType = string.Empty;


					// Reads the first WS details row without checking it, so this section needs
					// that row to exist.
					sObjectType = oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
					Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iRouteSubId);
					Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectId);
					Int32.TryParse(oDsWSDetails.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iRitingId);

					Nucleus_GateWay.cWorkFlow ofWorkflow = new Nucleus_GateWay.cWorkFlow(ref oTools);
					Shared.NucleusEnumerators.ReturnCode_Nucleus eRC = Shared.NucleusEnumerators.ReturnCode_Nucleus.TAK_FAIL;
					// Fills oDs with the message schema; a later step adds a row to its INPUT_MAIN
					// table. A TAK_FAIL result aborts through the catch with message M_5988.
					eRC = ofWorkflow.GetSchemaRoutingMessages(ref oDs, ref soutErr);
					if (eRC == Shared.NucleusEnumerators.ReturnCode_Nucleus.TAK_FAIL)
					{
						throw new System.Exception(WMsg.MsgManager.GetMessage("M_5988"));
					}

					// Object type codes: DOC 0, TSK 1, DCR 3, DCN 4, PRT 5, BOM 15. Any other type
					// leaves -1.
					switch (sObjectType)
					{
						case "DOC":
							iOprType = 0;
							break;
						case "TSK":
							iOprType = 1;
							break;
						case "DCR":
							iOprType = 3;
							break;
						case "DCN":
							iOprType = 4;
							break;
						case "PRT":
							iOprType = 5;
							break;
						case "BOM":
							iOprType = 15;
							break;
					}
					
					// Send options map to Forward 1, Reject 2, Return 3, RejectClose 4; any other
					// option leaves -1.
					switch (eSendOption)
					{
						case cWorkFlow.SendOption.Forward:
							iWFOprType = 1;
							break;
						case cWorkFlow.SendOption.Reject:
							iWFOprType = 2;
							break;
						case cWorkFlow.SendOption.RejectClose:
							iWFOprType = 4;
							break;
						case cWorkFlow.SendOption.Return:
							iWFOprType = 3;
							break;
					}

					DataRow drMessage = oDs.Tables["INPUT_MAIN"].NewRow();
					Int32 iWFDestinationStageId = -1;
					drMessage["PROCESS_ID"] = 1;
					drMessage["OBJECT_ID"] = iObjectId;
					drMessage["OBJECT_TYPE"] = iOprType;
					drMessage["WF_TEAM_ID"] = 1;
					drMessage["OPERATION"] = iWFOprType;

					// SOURCE_STAGE_ID comes from SENT_TO_STAGE_ID, which the branches above set to
					// the chosen stage or back to the recorded id. It falls back to -1 when that
					// column is missing or its value is empty.
					if (this.oDsWSDetails != null 
							&& this.oDsWSDetails.Tables.Count > 0
							&& this.oDsWSDetails.Tables[0].Columns.Contains("SENT_TO_STAGE_ID") 
							&& this.oDsWSDetails.Tables[0].Rows.Count > 0
							&& this.oDsWSDetails.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString().Length > 0)
						drMessage["SOURCE_STAGE_ID"] = this.oDsWSDetails.Tables[0].Rows[0]["SENT_TO_STAGE_ID"];
					else
						drMessage["SOURCE_STAGE_ID"] = -1;
					// TryParse yields 0 on a value that is not a number, so only a literal "-1"
					// or no selected value reaches the fallback. For example, "-1" gives 2 if a
					// WF_RUN row exists for the object, and 1 otherwise.
					Int32.TryParse(cboUnGuidedWFStage.SelectedValue != null ? cboUnGuidedWFStage.SelectedValue.ToString() : "-1", out iWFDestinationStageId);
					if (iWFDestinationStageId != -1)
						drMessage["DESTINATION_STAGE_ID"] = iWFDestinationStageId;
					else
					{
						// Fallback when no stage is chosen: stage 2 if a WF_RUN row exists for
						// this object, otherwise 1.
						if (iWFDestinationStageId == -1 && WorkflowStarted(iObjectId,sObjectType) == true)
						{
							drMessage["DESTINATION_STAGE_ID"] = 2;
						}
						else
						{
							drMessage["DESTINATION_STAGE_ID"] = 1;
						}
					}
					drMessage["MESSAGE"] = "";
					drMessage["OBJECT_COUNT"] = 1;
					drMessage["ROUTING_ID"] = iRitingId;
					drMessage["ROUTING_SUB_ID"] = iRouteSubId; 
					oDs.Tables["INPUT_MAIN"].Rows.Add(drMessage);
					oDs.AcceptChanges();

					 eRC = Shared.NucleusEnumerators.ReturnCode_Nucleus.TAK_FAIL;
					// The same DataSet carries the request in and the reply back; on success the
					// subject and body come from the first row of the first table.
					eRC = ofWorkflow.GetRoutingMessages(ref oDs, ref soutErr);

					if (eRC == Shared.NucleusEnumerators.ReturnCode_Nucleus.TAK_SUCCESS)
					{
						if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
						{
							sSubject = oDs.Tables[0].Rows[0]["ROUTE_SUBJECT"].ToString();
							sBody = oDs.Tables[0].Rows[0]["ROUTE_MESSAGE"].ToString();
						}

						// An empty subject or body leaves the current text in place, so a reply
						// with no template does not blank the user's edits.
						if (sSubject.Length > 0)
						{
							txtSubject.Text = sSubject;
						}
						if (sBody.Length > 0)
						{
							this.lambEditor.DocumentText = string.Empty;

							// The folder's files are deleted first because Directory.Delete
							// without the recursive flag needs an empty folder.
							if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
							{
								System.IO.DirectoryInfo oDir = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
								foreach (System.IO.FileInfo sFiles in oDir.GetFiles())
								{
									sFiles.Delete();
								}
								System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
							}

							if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
								System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

							if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
								System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

							// The body goes through ReplaceTags before it is written; any error
							// text from that call is returned in the form's sErr field.
							System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sBody, false, ref sErr));

							// The editor loads the message from the file path, not from a string,
							// so the file must stay on disk while it is shown.
							this.lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
						}
					}
					#endregion
				}
			}
			catch (System.Exception ex)
			{
				// A failure while logging is swallowed so that the message box below still
				// appears.
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
				}
				catch
				{
				}
				// The user sees the message only when it has non-blank text.
				if (ex.Message.ToString().Trim().Length > 0)
					System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}


		/// <summary>
		/// Reports whether a WF_RUN row exists for the object and type. The send handler uses it to
		/// choose destination stage 2 or 1 when no unguided stage is selected.
		/// </summary>
		private bool WorkflowStarted(Int32 viObjectId, string objType)
		{
			DataSet ofDs = new DataSet();
			try
			{
				string[] sAParams = new string[1];
				string sSQL = "";
				int iRetVal = -1;
				// Single quotes in the type are doubled so that it fits inside the quoted SQL
				// literal. The object id is an Int32, so it is formatted as a plain number.
				string sSafeObjType = (objType ?? string.Empty).Replace("'", "''");
				sAParams[0] = string.Format("*, SELECT RUN_ID FROM WF_RUN WHERE OBJECT_ID = {0} AND OBJECT_TYPE='{1}'", viObjectId, sSafeObjType);
				iRetVal = oTools.GetData(oTools.Native, sAParams, ref ofDs, ref sSQL);

				// True only when GetData did not return -1 and at least one row came back. An
				// empty result or a null DataSet gives false.
				if( (iRetVal != -1) && (ofDs != null) && (ofDs.Tables.Count > 0) && (ofDs.Tables[0].Rows.Count > 0))
					return true;
				else
					return false;

			}
			catch (Exception e)
			{
				try
				{
					oTools.ErrorLog(e.ToString(), e.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
				}
				catch
				{
				}
				// An exception is logged and reported as "not started", so the caller defaults to
				// destination stage 1.
				return false;
			}
		}


		/// <summary>
		/// Puts the log view in front of the message, attachment and preview panels in pnlMain.
		/// </summary>
		private void ActivateLogTab()
		{
			HideQuickAccesToolbar();
			spcMessage.SendToBack();
			if (ofSendObjAtt != null)
				ofSendObjAtt.SendToBack();
			if (ofWfPreview != null)
				ofWfPreview.SendToBack();

			// A new log form is built when none exists or the old one was disposed; otherwise the
			// existing one is reused with its loaded data. Its ids are set before HandleLoad, and
			// LoadFromCache follows.
			if (ofLogDetails == null)
			{
				ofLogDetails = new frmLogDetails(ref oTools);
				ofLogDetails.WFTeamId = iWorkflowTeamId;
				ofLogDetails.RunID = iRunId;
				ofLogDetails.RoutingID = iRoutingId;
				ofLogDetails.ObjectId = iObjectId;
				ofLogDetails.ObjectType = sObjectType;
				ofLogDetails.HandleLoad();
				LoadFromCache();
			}
			else if (ofLogDetails.IsDisposed)
			{
				ofLogDetails = new frmLogDetails(ref oTools);
				ofLogDetails.WFTeamId = iWorkflowTeamId;
				ofLogDetails.RunID = iRunId;
				ofLogDetails.RoutingID = iRoutingId;
				ofLogDetails.ObjectId = iObjectId;
				ofLogDetails.ObjectType = sObjectType; 
				ofLogDetails.HandleLoad();
				LoadFromCache();
			}

			// A Form must stop being top-level before it can be given a parent control; WinForms
			// rejects a top-level form added to a control. It is then docked borderless to fill
			// pnlMain.
			ofLogDetails.TopLevel = false;
			ofLogDetails.FormBorderStyle = FormBorderStyle.None;
			ofLogDetails.Parent = this.pnlMain;
			ofLogDetails.Dock = DockStyle.Fill;

			ofLogDetails.BringToFront();
			ofLogDetails.Show();
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are released only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
