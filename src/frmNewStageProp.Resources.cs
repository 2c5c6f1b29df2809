/*
 * Runs the stage-properties form's resource pickers and saves its custom mail mapping. The click
 * handlers check that btnOK is enabled, show a wait message and cursor, and pass a USER_OR_GROUP
 * code and the matching form dataset to AddResource. AddResource copies the current stage's rows
 * for a search dialog and fills blank fields in the rows that come back. It then merges them with
 * the other stages' rows, swaps the merged table into the form dataset and rebinds the matching
 * tree list. SaveMailMapping_Nucleus checks the subject, message and recipients, saves one mapping
 * header through the gateway, then rewrites the user and group detail rows with SQL.
 * CheckListClick follows the same filter, search and merge pattern for checklists without going
 * through AddResource.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using WFI = Lassalle.Flow;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using Utilities;
using WMsg;
using CheckList;
using Nucleus_GateWay;
using Shared;



namespace Workflow
{
	partial class frmNewStageProp
	{
		/// <summary>
		/// Returns 1 once the gateway accepts the mapping, and -1 if validation fails or a gateway
		/// call fails. When bFromRemove is true, validation is skipped, the subject and message are
		/// saved blank, and the detail rows are only deleted.
		/// </summary>
		public int SaveMailMapping_Nucleus()
		{
			int iReturn = -1;
			Nucleus_GateWay.cUtilities oNGTool = new Nucleus_GateWay.cUtilities(ref oTools);
			string sErr = string.Empty;
			DataSet oDSMain = new DataSet();

			DataRow oDrMain = null;
			if (bFromRemove == false)
			{
				// The message is tested after ReplaceTags, so a body that becomes empty once its
				// tags are replaced counts as missing.
				if (txtSubject.Text == "" || oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErr) == "")
				{
					MessageBox.Show("Specify the recipients (To), Subject and the Message.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return iReturn;
				}
				if (!(oDsCustMailUsers != null && oDsCustMailUsers.Tables.Count != 0) || oDsCustMailUsers.Tables[0].Rows.Count == 0)
				{
					if (!(oDsCustMailGroup != null && oDsCustMailGroup.Tables.Count != 0) || oDsCustMailGroup.Tables[0].Rows.Count == 0)
					{
						MessageBox.Show("Specify the recipients (To), Subject and the Message.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return iReturn;
					}
					else
					{
						DataRow[] rXmlMail = null;

						// Rows flagged 'D' stay in the table for tracking but do not count as
						// recipients.
						rXmlMail = oDsCustMailGroup.Tables[0].Select("ROW_STATUS <> 'D'");
						if (rXmlMail == null || rXmlMail.Length == 0)
						{
							MessageBox.Show("Specify the recipients (To), Subject and the Message.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return iReturn;
						}
					}
				}
				else
				{
					DataRow[] rXmlMail = null;

					rXmlMail = oDsCustMailUsers.Tables[0].Select("ROW_STATUS <> 'D'");
					if (rXmlMail == null || rXmlMail.Length == 0)
					{
						if (!(oDsCustMailGroup != null && oDsCustMailGroup.Tables.Count != 0) || oDsCustMailGroup.Tables[0].Rows.Count == 0)
						{
							MessageBox.Show("Specify the recipients (To), Subject and the Message.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return iReturn;
						}
						else
						{
							DataRow[] rXmlMailGrp = null;

							rXmlMailGrp = oDsCustMailGroup.Tables[0].Select("ROW_STATUS <> 'D'");
							if (rXmlMailGrp == null || rXmlMailGrp.Length == 0)
							{
								MessageBox.Show("Specify the recipients (To), Subject and the Message.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return iReturn;
							}
						}
					}
				}
			}

			// GetSchemaMailMapping fills oDSMain with the table layout, including INPUT_MAIN, that
			// receives the new header row. On failure, its text in sErr is shown.
			if (oNGTool.GetSchemaMailMapping(ref  oDSMain, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.OK)
			{
				MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return iReturn;
			}
			else
			{

				#region Main New_Code
				oDrMain = oDSMain.Tables["INPUT_MAIN"].NewRow();
				oDrMain["PROCESS_ID"] = 1;
				oDrMain["WF_TEAM_ID"] = iWfId;
				oDrMain["OBJECT_TYPE"] = Convert.ToInt32(cboObject.SelectedValue.ToString());
				if (bFromRemove == true)
				{
					oDrMain["SUBJECT"] = "";
				}
				else
				{
					if (txtSubject.Text == "")
					{
						oDrMain["SUBJECT"] = "";
					}
					else
					{
						oDrMain["SUBJECT"] = txtSubject.Text.Trim();
					}
				}
				if (bFromRemove == true)
				{
					oDrMain["MESSAGE"] = "";

				}
				else
				{
					if (lambEditor.DocumentText == "")
					{
						oDrMain["MESSAGE"] = "";
					}
					else
					{
						oDrMain["MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sErr);
					}
				}
				// An iSelectedValue of -1 means no source stage was picked, so the source and
				// destination are both the current stage.
				if (iSelectedValue == -1)
					oDrMain["SOURCE_STAGE_ID"] = iStageId;
				else
					oDrMain["SOURCE_STAGE_ID"] = iSelectedValue;

				oDrMain["DESTINATION_STAGE_ID"] = iStageId;
				oDrMain["RESPONSE"] = -1;
				oDrMain["CONTENT_TYPE"] = 1;
				oDrMain["WF_MAIL_TYPE"] = 2;

				oDSMain.Tables["INPUT_MAIN"].Rows.Add(oDrMain);
				oDSMain.AcceptChanges();
				// sErr is cleared so that text left by ReplaceTags is not taken for an error from
				// the next gateway call.
				sErr = string.Empty;
				#endregion
				   // The SQL below reads WF_MAIL_MAPPING_ID from the first row of oDSMain's first
				   // table after this call returns OK.
				   if (oNGTool.AddMailMappingDetails(ref  oDSMain, ref sErr) != NucleusEnumerators.ReturnCode_Nucleus.OK)
				   {
					   MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					   return iReturn;
				   }
				   else
				   {
					  string[] sSQL = null;
					  int iAffRow = -1;
					  string sSize = string.Empty;
					  string[] sParameterColumn = null;
					  if (bFromRemove == true)
					  {
						  sSQL = new string[2];
						  sParameterColumn = new string[2];
						  // On removal, the user and group detail rows for the mapping are both
						  // deleted and nothing is inserted.
						  sSQL[0] = "DELETE FROM WF_TEAM_CUS_MAIL_RES_DET WHERE WF_MAIL_MAPPING_ID =" + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"];
						  sSQL[1] = "DELETE FROM WF_TEAM_CUS_MAIL_GROUP_DET WHERE WF_MAIL_MAPPING_ID =" + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"];

						  iAffRow = oTools.ExecuteSQL(oTools.Native, sSQL, ref sParameterColumn, ref sSize);
					  }
					  else
					  {
						  sSQL = new string[2];
						  sParameterColumn = new string[2];
						  // Existing details are deleted before being re-inserted from the grids'
						  // datasets, so the stored rows follow the current grid contents instead
						  // of piling up.
						  sSQL[0] = "DELETE FROM WF_TEAM_CUS_MAIL_RES_DET WHERE WF_MAIL_MAPPING_ID =" + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"];
						  sSQL[1] = "DELETE FROM WF_TEAM_CUS_MAIL_GROUP_DET WHERE WF_MAIL_MAPPING_ID =" + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"];

						  iAffRow = oTools.ExecuteSQL(oTools.Native, sSQL, ref sParameterColumn, ref sSize);
						  if (oDsCustMailUsers != null && oDsCustMailUsers.Tables.Count > 0 && oDsCustMailUsers.Tables[0].Rows.Count > 0)
						  {
							  // There is one statement slot per table row, and each row marked 'D'
							  // gets no INSERT.
							  sSQL = new string[oDsCustMailUsers.Tables[0].Rows.Count];
							  sParameterColumn = new string[oDsCustMailUsers.Tables[0].Rows.Count];
							  for (int iRow = 0; iRow < oDsCustMailUsers.Tables[0].Rows.Count; iRow++)
							  {
								  if (Convert.ToString(oDsCustMailUsers.Tables[0].Rows[iRow]["ROW_STATUS"]) != "D")
								  {
									  // Single quotes in the login names are doubled for the SQL
									  // literal. The date is written in the en-US yyyy/MMM/dd
									  // form, so the month appears as a three-letter English
									  // abbreviation.
									  sSQL[iRow] = "INSERT INTO WF_TEAM_CUS_MAIL_RES_DET(WF_TEAM_ID,STAGE_ID,LOGIN_NAME,LAST_EDITED_BY,LAST_EDITED_ON,WF_MAIL_MAPPING_ID) VALUES("
										  + iWfTeamId + "," + iStageId + ",'" + Convert.ToString(oDsCustMailUsers.Tables[0].Rows[iRow]["LOGIN_NAME"]).Replace("'", "''") + "','" + Convert.ToString(oTools.LoginName).Replace("'", "''") + "','" + System.Convert.ToDateTime(DateTime.Now.ToString().Trim()).ToString("yyyy/MMM/dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) +
										  "'," + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"] + ")";
								  }
							  }
							  iAffRow = oTools.ExecuteSQL(oTools.Native, sSQL, ref sParameterColumn, ref sSize);
						  }
						  if (oDsCustMailGroup != null && oDsCustMailGroup.Tables.Count > 0 && oDsCustMailGroup.Tables[0].Rows.Count > 0)
						  {
							  sSQL = new string[oDsCustMailGroup.Tables[0].Rows.Count];
							  sParameterColumn = new string[oDsCustMailGroup.Tables[0].Rows.Count];
							  for (int iRow = 0; iRow < oDsCustMailGroup.Tables[0].Rows.Count; iRow++)
							  {
								  if (Convert.ToString(oDsCustMailGroup.Tables[0].Rows[iRow]["ROW_STATUS"]) != "D")
								  {
									  // GROUP_CODE is written as an unquoted Int64 in invariant
									  // culture, while login names are quoted strings.
									  sSQL[iRow] = "INSERT INTO WF_TEAM_CUS_MAIL_GROUP_DET(WF_TEAM_ID,STAGE_ID,GROUP_CODE,LAST_EDITED_BY,LAST_EDITED_ON,WF_MAIL_MAPPING_ID) VALUES("
										  + iWfTeamId + "," + iStageId + "," + Convert.ToInt64(oDsCustMailGroup.Tables[0].Rows[iRow]["GROUP_CODE"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",'" + Convert.ToString(oTools.LoginName).Replace("'", "''") + "','" + System.Convert.ToDateTime(DateTime.Now.ToString().Trim()).ToString("yyyy/MMM/dd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) +
										  "'," + oDSMain.Tables[0].Rows[0]["WF_MAIL_MAPPING_ID"] + ")";
								  }
							  }
							  iAffRow = oTools.ExecuteSQL(oTools.Native, sSQL, ref sParameterColumn, ref sSize);
						  }
					  }

					  // Success is reported once both gateway calls return OK. The values returned
					  // by ExecuteSQL in iAffRow are not consulted.
					  iReturn = 1;
				   }
			}
			return iReturn;
		}
		/// <summary>
		/// Opens the user picker for the stage's own users and stores the result in oDsUsers.
		/// </summary>
		private void StageUsersClick()
		{
			try
			{
				// While OK is disabled, a message is shown and no picker opens.
				if (!btnOK.Enabled)
				{
					ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217001, true));
				}
				else
				{
					int iRet = 1;
					string sErr = "";
					oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						iRet = AddResource((int)USER_OR_GROUP.USER, ref oDsUsers, ref sErr);
					}
					catch (Exception exc)
					{
						ShowMessage(exc.Message);
						try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
						catch { }
					}

					// ShowMessage ignores an empty string, so a failure that left sErr blank shows
					// nothing here.
					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
				}
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			catch { }
		}

		/// <summary>
		/// Works like StageUsersClick for CC users in oDsCCUsers. Its outer catch logs the error
		/// instead of discarding it.
		/// </summary>
		private void CCUsersClick()
		{
			try
			{
				if (!btnOK.Enabled)
				{
					ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217001, true));
				}
				else
				{
					int iRet = 1;
					string sErr = "";
					oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						iRet = AddResource((int)USER_OR_GROUP.CC_USER, ref oDsCCUsers, ref sErr);
					}
					catch (Exception exc)
					{
						ShowMessage(exc.Message);
						try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
						catch { }
					}

					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
				}
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow"); }
				catch { }
			}
		}

		/// <summary>
		/// bCustGroup chooses between the custom mail groups in oDsCustMailGroup and the stage
		/// groups in oDsGroups.
		/// </summary>
		private void GroupClick(bool bCustGroup)
		{
			try
			{
				if (!btnOK.Enabled)
				{
					ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217002, true));
				}
				else
				{
					int iRet = 1;
					string sErr = "";
					oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						if (bCustGroup == true)
						{
							iRet = AddResource((int)USER_OR_GROUP.CUST_MAIL_GRP, ref oDsCustMailGroup, ref sErr);
						}
						else
						{
							iRet = AddResource((int)USER_OR_GROUP.GROUP, ref oDsGroups, ref sErr);
						}

					}
					catch (Exception exc)
					{
						ShowMessage(exc.Message);
						try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
						catch { }
					}

					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
				}
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			catch { }
		}
		/// <summary>
		/// Same pattern for CC groups stored in oDsCCGroups. Errors reaching the outer catch are
		/// logged.
		/// </summary>
		private void CCGroupClick()
		{
			try
			{
				if (!btnOK.Enabled)
				{
					ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217002, true));
				}
				else
				{
					int iRet = 1;
					string sErr = "";
					oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						iRet = AddResource((int)USER_OR_GROUP.CC_GROUP, ref oDsCCGroups, ref sErr);
					}
					catch (Exception exc)
					{
						ShowMessage(exc.Message);
						try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
						catch { }
					}

					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
				}
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow"); }
				catch { }
			}

		}

		/// <summary>
		/// When true, picks exclusion mail groups into oDsExclMailGroup. When false, it behaves
		/// exactly like GroupClick(false).
		/// </summary>
		private void GroupClickExcl(bool bCustGroup)
		{
			try
			{
				if (!btnOK.Enabled)
				{
					ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217002, true));
				}
				else
				{
					int iRet = 1;
					string sErr = "";
					oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						if (bCustGroup == true)
						{
							iRet = AddResource((int)USER_OR_GROUP.EXCL_MAIL_GRP, ref oDsExclMailGroup, ref sErr);
						}
						else
						{
							iRet = AddResource((int)USER_OR_GROUP.GROUP, ref oDsGroups, ref sErr);
						}

					}
					catch (Exception exc)
					{
						ShowMessage(exc.Message);
						try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
						catch { }
					}

					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
				}
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			catch { }
		}

		/// <summary>
		/// iUser is a USER_OR_GROUP value cast to int and compared with local numeric codes.
		/// Returns the search dialog's result code, which is 1 on success and also when the dialog
		/// returns no tables.
		/// </summary>
		private int AddResource(int iUser, ref DataSet roDsUserOrGroup, ref string rsErr)
		{
			int iRet = 1;
			int _USER = 0;
			int _WORKLIST_USERS = 2;
			int _CC_USERS = 3;
			int _CC_GROUPS = 4;

			oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
			Cursor.Current = Cursors.WaitCursor;
			DataSet oDsPass = new DataSet();
			DataTable oDt, OdtTemp;
			bool bMail = false; bool bLockSeq = false;
			// Only the current stage's rows are copied for the picker. ToTable gives a separate
			// table, so edits to oDt do not touch the form dataset.
			if (roDsUserOrGroup.Tables[0].Columns.Contains("STAGE_ID")) roDsUserOrGroup.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId.ToString();
			oDt = roDsUserOrGroup.Tables[0].DefaultView.ToTable();
			oDt.PrimaryKey = null;
			if (oDt.Columns.Contains("WF_TEAM_ID")) oDt.Columns["WF_TEAM_ID"].AllowDBNull = true;
			if (oDt.Columns.Contains("STAGE_ID")) oDt.Columns["STAGE_ID"].AllowDBNull = true;
			if (iUser == _USER)
			{
				if (oDt.Columns.Contains("ROW_NUM"))
				{
					oDt.Columns.Remove("ROW_NUM");
				}

			}
			oDsPass.Tables.Add(oDt);


			try
			{
				CommonSearch oSearch = new CommonSearch(ref oTools);
				Search.CommomSearch oSear = new Search.CommomSearch(ref oTools);
				int _USER_NEW = 6;
				int _CC_USERS_NEW = 5;
				// Codes 0 and 6 use CommonSearch, codes 2 and 3 use the user search of
				// Search.CommomSearch, and every other code gets the group search.
				if (iUser == _USER || iUser == _USER_NEW)
				{
					iRet = oSearch.Get_SelectUsers(ref oDsPass, ref rsErr);
				}
				else if (iUser == _WORKLIST_USERS || iUser == _CC_USERS)
				{
					iRet = oSear.Get_SelectUsers(ref oDsPass, ref rsErr, false, null);
				}
				else
				{
					iRet = oSear.Get_SelectGroups(ref oDsPass, ref rsErr);
				}

				if (iRet != 1)
				{
					ShowMessage(rsErr);
					return iRet;
				}
				if (oDsPass == null || oDsPass.Tables.Count == 0)
				{
					return iRet;
				}

				if (iUser == _USER || iUser == _USER_NEW)
				{
					if (oDsPass.Tables[0].Columns.Contains("IDENTIFIER"))
					{
						oDsPass.Tables[0].Columns.Remove("IDENTIFIER");
					}

					int iNo;
					if (!oDsPass.Tables[0].Columns.Contains("ROW_NUM"))
					{
						oDsPass.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
					}
					// Numbering continues after the highest ROW_NUM across all stages. If the
					// maximum is 4 and three users come back, they get 5, 6 and 7. A missing
					// column, or an empty table where Max yields DBNull and so "", starts at 1.
					if (!roDsUserOrGroup.Tables[0].Columns.Contains("ROW_NUM") || roDsUserOrGroup.Tables[0].Compute("Max(ROW_NUM)", "").ToString() == "")
					{
						iNo = 1;
						if (!roDsUserOrGroup.Tables[0].Columns.Contains("ROW_NUM"))
						{
							roDsUserOrGroup.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
						}
					}
					else
					{
						iNo = Convert.ToInt32(roDsUserOrGroup.Tables[0].Compute("Max(ROW_NUM)", "").ToString().Trim()) + 1;
					}
					foreach (DataRow oDrNew in oDsPass.Tables[0].Rows)
					{
						oDrNew["ROW_NUM"] = iNo++;
					}
				}
				// OdtTemp holds every other stage's rows, so the picker's result fully replaces
				// this stage's rows. Any row dropped in the dialog is gone after the merge.
				if (roDsUserOrGroup.Tables[0].Columns.Contains("STAGE_ID")) roDsUserOrGroup.Tables[0].DefaultView.RowFilter = " STAGE_ID <> " + iStageId.ToString();
				OdtTemp = roDsUserOrGroup.Tables[0].DefaultView.ToTable();

				if (oDsPass.Tables[0].Columns.Contains("SEND_MAIL")) bMail = true;
				if (oDsPass.Tables[0].Columns.Contains("LOCK_SEQUENCE")) bLockSeq = true;


				// Blank fields in the picked rows get defaults: team id, stage, editor, edit date,
				// and 0 for the mail and lock flags when those columns exist.
				foreach (DataRow dr in oDsPass.Tables[0].Rows)
				{
					if (oDsPass.Tables[0].Columns.Contains("WF_TEAM_ID"))
					{
						if (dr["WF_TEAM_ID"].ToString().Trim() == "")
						{
							dr["WF_TEAM_ID"] = iWfTeamId;
						}
					}
					if (oDsPass.Tables[0].Columns.Contains("STAGE_ID"))
					{
						if (dr["STAGE_ID"].ToString().Trim() == "")
						{
							// Index 0 of cboStage stands for the current stage. Any other index
							// stores the chosen stage's value.
							if (cboStage.SelectedIndex == 0)
								dr["STAGE_ID"] = iStageId;
							else
								dr["STAGE_ID"] = Convert.ToInt32(cboStage.SelectedValue);
						}
					}
					if (iUser == _WORKLIST_USERS)
					{
						// A blank ESC_DAYS is set to 0.01 for code 2, and again for code 5 in the
						// block below.
						if (dr["ESC_DAYS"].ToString().Trim() == "")
						{
							dr["ESC_DAYS"] = 0.01;
						}

					}
					if (iUser == _CC_USERS_NEW)
					{

						if (dr["ESC_DAYS"].ToString().Trim() == "")
						{
							dr["ESC_DAYS"] = 0.01;
						}

					}

					if (dr["LAST_EDITED_BY"].ToString().Trim() == "")
					{
						dr["LAST_EDITED_BY"] = oTools.LoginName;
					}
					if (dr["LAST_EDITED_ON"].ToString().Trim() == "")
					{
						dr["LAST_EDITED_ON"] = CurrentDate();
					}
					if (bMail && dr["SEND_MAIL"].ToString() == string.Empty) dr["SEND_MAIL"] = 0;
					if (bLockSeq && dr["LOCK_SEQUENCE"].ToString() == string.Empty) dr["LOCK_SEQUENCE"] = 0;
				}
				// Both tables are marked unchanged before keys are set and the merge runs.
				oDsPass.Tables[0].AcceptChanges();
				OdtTemp.AcceptChanges();


				// With primary keys on both tables, Merge matches rows that share a key instead of
				// appending duplicates. Users are keyed by stage and login name, groups by stage
				// and group code.
				if (iUser == _USER || iUser == _USER_NEW)
				{
					OdtTemp.PrimaryKey = new DataColumn[2] { OdtTemp.Columns["STAGE_ID"], OdtTemp.Columns["LOGIN_NAME"] };
					oDsPass.Tables[0].PrimaryKey = new DataColumn[2] { oDsPass.Tables[0].Columns["STAGE_ID"], oDsPass.Tables[0].Columns["LOGIN_NAME"] };
				}
				else if (iUser == _WORKLIST_USERS || iUser == _CC_USERS)
				{
					// Keys are set only when both columns exist. Without them, Merge simply
					// appends the picked rows.
					if (OdtTemp.Columns.Contains("STAGE_ID") && OdtTemp.Columns.Contains("LOGIN_NAME"))
					{
						OdtTemp.PrimaryKey = new DataColumn[2] { OdtTemp.Columns["STAGE_ID"], OdtTemp.Columns["LOGIN_NAME"] };
						oDsPass.Tables[0].PrimaryKey = new DataColumn[2] { oDsPass.Tables[0].Columns["STAGE_ID"], oDsPass.Tables[0].Columns["LOGIN_NAME"] };
					}

				}
				else
				{
					if (OdtTemp.Columns.Contains("STAGE_ID") && OdtTemp.Columns.Contains("GROUP_CODE"))
					{
						OdtTemp.PrimaryKey = new DataColumn[2] { OdtTemp.Columns["STAGE_ID"], OdtTemp.Columns["GROUP_CODE"] };
						oDsPass.Tables[0].PrimaryKey = new DataColumn[2] { oDsPass.Tables[0].Columns["STAGE_ID"], oDsPass.Tables[0].Columns["GROUP_CODE"] };
					}
				}


				// For CC users and CC groups, the other stages' rows are cleared, so the table
				// holds only the picker result. Their view filter below also has no stage
				// condition.
				if (iUser == _CC_USERS || iUser == _CC_GROUPS) OdtTemp.Rows.Clear();
				OdtTemp.Merge(oDsPass.Tables[0], true);


				// The table is replaced inside the same dataset object, so grids bound to the old
				// view must be rebound, which the switch does.
				roDsUserOrGroup.Tables.Remove(roDsUserOrGroup.Tables[0]);
				roDsUserOrGroup.Tables.Add(OdtTemp);
				if (iUser != _CC_USERS && iUser != _CC_GROUPS) roDsUserOrGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
				else roDsUserOrGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";

				// Dispatches on the raw iUser value to pick the tree list to rebind. Cases 6 and 7
				// reset RootValue instead of setting KeyFieldName.
				switch (iUser)
				{
					case 0:
						if (!roDsUserOrGroup.Tables[0].Columns.Contains("ROW_NUM"))
						{
							roDsUserOrGroup.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
						}
						xtlResource.KeyFieldName = "ROW_NUm";
						xtlResource.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlResource.Refresh();
						break;
					case 1:
						xtlGroups.KeyFieldName = "GROUP_CODe";
						xtlGroups.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlGroups.Refresh();
						break;
					case 2:
						xtlEscalation.KeyFieldName = "LOGIN_NAMe";
						xtlEscalation.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlEscalation.Refresh();
						break;

					case 3:
						xtlCustMailRes.KeyFieldName = "LOGIN_NAMe";
						xtlCustMailRes.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlCustMailRes.Refresh();
						break;

					case 4:
						xtlCustMailGroup.KeyFieldName = "GROUP_CODe";
						xtlCustMailGroup.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlCustMailGroup.Refresh();
						break;
					case 5:
						xtlExclMailGroup.KeyFieldName = "GROUP_CODe";
						xtlExclMailGroup.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlExclMailGroup.Refresh();
						break;
					case 6:
						xtlCCRes.RootValue = null;
						xtlCCRes.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlCCRes.Refresh();
						break;
					case 7:
						xtlCCGroup.RootValue = null;
						xtlCCGroup.DataSource = roDsUserOrGroup.Tables[0].DefaultView;
						xtlCCGroup.Refresh();
						break;
				}
			}
			catch (Exception exc)
			{
				ShowMessage(exc.Message);
				try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
				catch { }
			}
			finally
			{
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
			return iRet;
		}
		/// <summary>
		/// An empty message shows no dialog. Any exception, such as one from a null sMessage, is
		/// caught and dropped.
		/// </summary>
		private void ShowMessage(string sMessage)
		{
			try
			{
				if (sMessage.Length > 0)
					MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}
		/// <summary>
		/// Unlike the handlers above, this has no outer try, so an exception while preparing oDt,
		/// for example a missing WF_TEAM_ID column, reaches the caller.
		/// </summary>
		private void CheckListClick()
		{
			if (!btnOK.Enabled)
			{
				ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217004, true));
			}
			else
			{
				int iRet = 1;
				string sErr = "";
				oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
				Cursor.Current = Cursors.WaitCursor;
				DataSet oDsPass = new DataSet();
				DataSet oDsTemp = new DataSet();

				cWorkFlow oCW = new cWorkFlow(ref oTools);
				oDsChkLst.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId.ToString();
				DataTable oDt = oDsChkLst.Tables[0].DefaultView.ToTable();
				oDt.PrimaryKey = null;
				oDt.Columns["WF_TEAM_ID"].AllowDBNull = true;
				oDt.Columns["STAGE_ID"].AllowDBNull = true;
				oDsPass.Tables.Add(oDt);
				try
				{
					Search.CommomSearch oSear = new Search.CommomSearch(ref oTools);
					iRet = oSear.Get_SelectCheckLists(ref oDsPass, ref sErr);

					if (iRet != 1)
					{
						ShowMessage(sErr);
					}
					else if (oDsPass != null && oDsPass.Tables.Count != 0)
					{
						oDsChkLst.Tables[0].DefaultView.RowFilter = " STAGE_ID <> " + iStageId.ToString();
						DataTable OdtTemp = oDsChkLst.Tables[0].DefaultView.ToTable();

						foreach (DataRow dr in oDsPass.Tables[0].Rows)
						{
							if (dr["WF_TEAM_ID"].ToString().Trim() == "")
							{
								dr["WF_TEAM_ID"] = iWfTeamId;
							}
							if (dr["STAGE_ID"].ToString().Trim() == "")
							{
								dr["STAGE_ID"] = iStageId;
							}
							if (dr["LAST_EDITED_BY"].ToString().Trim() == "")
							{
								dr["LAST_EDITED_BY"] = oTools.LoginName;
							}
							if (dr["LAST_EDITED_ON"].ToString().Trim() == "")
							{
								dr["LAST_EDITED_ON"] = CurrentDate();
							}
						}
						oDsPass.Tables[0].AcceptChanges();
						// Checklist rows are keyed by stage and CHKL_ID, so a checklist picked
						// twice for a stage merges into one row.
						oDsPass.Tables[0].PrimaryKey = new DataColumn[2] { oDsPass.Tables[0].Columns["STAGE_ID"], oDsPass.Tables[0].Columns["CHKL_ID"] };

						oDsTemp = oDsCopy.Clone();
						oDsTemp.Tables[0].ImportRow(oDr);
						oDsTemp.AcceptChanges();

						OdtTemp.AcceptChanges();
						OdtTemp.PrimaryKey = new DataColumn[2] { OdtTemp.Columns["STAGE_ID"], OdtTemp.Columns["CHKL_ID"] };

						oDsPass.Tables[0].PrimaryKey = new DataColumn[2] { oDsPass.Tables[0].Columns["STAGE_ID"], oDsPass.Tables[0].Columns["CHKL_ID"] };

						OdtTemp.Merge(oDsPass.Tables[0], true);
						oDsChkLst.Tables.Remove(oDsChkLst.Tables[0]);
						oDsChkLst.Tables.Add(OdtTemp);
						// After the swap, row states of the whole checklist dataset are reset.
						// Deletions stay visible only through ROW_STATUS, which the view filter
						// reads.
						oDsChkLst.AcceptChanges();

						oDsChkLst.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
						xtlCheckList.KeyFieldName = "CHKL_Id";
						xtlCheckList.DataSource = oDsChkLst.Tables[0].DefaultView;
						xtlCheckList.Refresh();
					}
				}
				catch (Exception exc)
				{
					ShowMessage(exc.Message);
					try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
					catch { }
				}
			}
			oTools.Msg();
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Runs the picker for escalation users and stores the result in oDsEscal through
		/// AddResource.
		/// </summary>
		private void EscalClick()
		{
			if (!btnOK.Enabled)
			{
				ShowMessage(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17059"), 2217006, true));
			}
			else
			{
				int iRet = 1;
				string sErr = "";
				oTools.Msg(WMsg.MsgManager.GetMessage("M_16939"));
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					iRet = AddResource((int)USER_OR_GROUP.ESCALATION_USERS, ref oDsEscal, ref sErr);
				}
				catch (Exception exc)
				{
					ShowMessage(exc.Message);
					try { oTools.ErrorLog(exc.ToString(), exc.Message, "", this.Name, "Workflow"); }
					catch { }
				}
				if (iRet != 1)
				{
					ShowMessage(sErr);
				}
			}
			oTools.Msg();
			Cursor.Current = Cursors.Default;

		}

		/// <summary>
		/// Checking the conditional option enables the rejection and more-info combos and turns off
		/// auto-close routing. Unchecking it only re-enables the auto-close checkbox, leaving the
		/// combos enabled and the box unchecked.
		/// </summary>
		private void optCondClick()
		{
			if (optCond.Checked)
			{
				cboRejected.Enabled = true;
				cboMoreInfo.Enabled = true;
				cboAllUsers.SelectedItem = 0;
				chkCloseRoutingAuto.Enabled = false;
				chkCloseRoutingAuto.Checked = false;
            }
			else
			{
				chkCloseRoutingAuto.Enabled = true;
			}
		}
	}
}
