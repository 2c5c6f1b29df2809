/*
 * Keeps the stage-properties dialog in step with its data: it copies the control values into the
 * shared stage row oDr, filters each per-stage child table into its tree list, and handles OK and
 * Cancel. OkClick checks the inputs and may save the mail mapping first. It then calls SetDataSet,
 * marks the row 'U' unless it is 'A', saves the origin and response details and hides the form.
 * The caller reads mbReturnValid to decide whether to use the result. CancelClick restores the
 * datasets from the oDsL* copies when Apply was used, and the Set* helpers filter by iStageId, so
 * that field must hold the current stage first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;

using Shared;
using Search;
using Utilities;
using FileManager;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;

namespace Workflow
{
	public partial class frmNewStageProp : System.Windows.Forms.Form
	{
		#region Local Functions

		/// <summary>
		/// Writes the dialog's values into oDr in place and returns 1 on success or -1 on a
		/// rejected name or an exception, with rsErr holding the message. Fields written before a
		/// failure stay written in the row.
		/// </summary>
		private int SetDataSet(ref string rsErr)
		{
			bool bValue = true;
			int iBoolean = 1;
			string strMessage = string.Empty;

			try
			{
				// Commits pending edits in the first table of each of the four user and group
				// datasets, skipping any dataset that is null or has no tables.
				if (oDsUsers != null)
				{
					if (oDsUsers.Tables.Count > 0)
					{
						oDsUsers.Tables[0].AcceptChanges();
					}
				}
				if (oDsGroups != null)
				{
					if (oDsGroups.Tables.Count > 0)
					{
						oDsGroups.Tables[0].AcceptChanges();
					}
				}

                if (oDsCCUsers != null)
                {
                    if (oDsCCUsers.Tables.Count > 0)
                    {
                        oDsCCUsers.Tables[0].AcceptChanges();
                    }
                }
                if (oDsCCGroups != null)
                {
                    if (oDsCCGroups.Tables.Count > 0)
                    {
                        oDsCCGroups.Tables[0].AcceptChanges();
                    }
                }
				
				if (txtStageName.Text.Trim() != "")
				{
					// Any name containing a pipe character is rejected here. rsErr is set without
					// showing a message box.
					if (txtStageName.Text.Contains("|") || txtStageName.Text.Contains("||"))
					{
						rsErr = WMsg.MsgManager.GetMessage("M_17058");
						return iBoolean = -1;
					}
					// Validate whether the stage name is already used by another stage
					if (oDsCopy != null)
					{
						if ((oDsCopy.Tables.Count > 0) && (oDsCopy.Tables[0].Rows.Count > 0))
						{
							if (oDsCopy.Tables[0].Columns.Contains("STAGE_NAME"))
							{
								// The filter leaves out the current stage by id, so a stage keeps
								// its own name without a clash, and the name goes through
								// oTools.CompileSQL before it enters the expression. Example:
								// iStageId 5 and name Review give STAGE_ID<>5 AND
								// STAGE_NAME='Review'.
								DataRow[] DrStageNames = oDsCopy.Tables[0].Select(@"STAGE_ID<>" + iStageId + " AND STAGE_NAME='" + oTools.CompileSQL(txtStageName.Text.Trim()) + "'");
                                if (DrStageNames != null && DrStageNames.Length > 0)
								{
									// Unlike the pipe check, this path shows the message itself as
									// well as returning it in rsErr.
									rsErr = oTools.GetMessage(@"Stage Name '" + txtStageName.Text + @"' is used in another stage. Please provide a unique name for each stage.", 2206035, true);
									MessageBox.Show(rsErr, oTools.ApplicationName,  MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
									return iBoolean = -1;
								}
							}
						}
					}
					oDr["STAGE_NAME"] = txtStageName.Text.Trim();
				}
				else
				{
					// A blank name is stored as DBNull, not as an empty string.
					oDr["STAGE_NAME"] = System.DBNull.Value;
				}

				if (optCond.Checked)
				{
					oDr["IS_COND"] = 1;
				}
				else
				{
					oDr["IS_COND"] = 0;
				}
				
				// The last checked option wins. If none of the five is checked, STAGE_TYPE keeps
				// the value the row already had.
				if (optOrdinary.Checked)
				{
					oDr["STAGE_TYPE"] = 0;
				}
                if (optStart.Checked)
                {
                    oDr["STAGE_TYPE"] = 1;
                }
				if (optTrans.Checked)
				{
					oDr["STAGE_TYPE"] = 2;
				}
				if (optExternal.Checked)
				{
					oDr["STAGE_TYPE"] = 3;
				}
				if (optRelease.Checked)
				{
					oDr["STAGE_TYPE"] = 4;
				}

				// Each blank combo falls back to a fixed default label, so these three columns
				// never receive empty text.
				if (cboAccepted.Text.Trim() != "")
				{
					oDr["ACCEPTED"] = cboAccepted.Text.Trim();
				}
				else
				{
					oDr["ACCEPTED"] = "APPROVED";
				}

				if (cboRejected.Text.Trim() != "")
				{
					oDr["REJECTED"] = cboRejected.Text.Trim();
				}
				else
				{
					oDr["REJECTED"] = "REJECTED";
				}

				if (cboMoreInfo.Text.Trim() != "")
				{
					oDr["MOREINFO"]	= cboMoreInfo.Text.Trim();
				}
				else
				{
					oDr["MOREINFO"]	= "MORE INFO";
				}

				if (chkPrjGrp.Checked)
				{
					oDr["FILTER_ESC_MAIL_GRP_USING_PRJ"] = 1;
				}
				else
				{
					oDr["FILTER_ESC_MAIL_GRP_USING_PRJ"] = 0;
				}

				if (chkPrjRes.Checked)
				{
					oDr["FILTER_ESC_MAIL_USR_USING_PRJ"] = 1;
				}
				else
				{
					oDr["FILTER_ESC_MAIL_USR_USING_PRJ"] = 0;
				}

				if (chkPlanFinishDate.Checked)
				{
					oDr["CAN_OVERRIDE_PLAN_DATE"] = 1;
				}
				else
				{
					oDr["CAN_OVERRIDE_PLAN_DATE"] = 0;
				}

                // iEnableAccessibility is stored as it stands. Its value is set elsewhere in the
                // form.
                oDr["EXTEND_ACCESS_TO_FORWARDED_USERS"] = iEnableAccessibility;

				// The up-down controls give decimals, which go into the row without conversion.
				oDr["TIME_ALLOT"]				= nudLeadTime.Value;
				oDr["ALERT_DAYS_BEFORE_PLAN_FINISH"] = nudAlertsHrs.Value;
				oDr["ALERT_DAYS_AFTER_PLAN_FINISH"] = nudAlertsHrsAfter.Value;
                if (chkIsRecurring.Checked)
				    oDr["RECURRING_ALERT_REQD_AFTER_PLAN_FINISH"] = 1;
                else
                    oDr["RECURRING_ALERT_REQD_AFTER_PLAN_FINISH"] = 0;
				oDr["PERCENT_COMP"]				= nudWeightage.Value;

				// Only ANY (0), ALL (1) and SEQUENCED (2) are mapped. Any other text leaves
				// APPROVAL_OF_STAGE unchanged.
				switch (cboAllUsers.Text.Trim())
				{
					case "ANY":
						oDr["APPROVAL_OF_STAGE"] = 0;
						break;
					case "ALL":
						oDr["APPROVAL_OF_STAGE"] = 1;
						break;
                    case "SEQUENCED":
                        oDr["APPROVAL_OF_STAGE"] = 2;
                        break;
				}

				// Parallel approval maps only ANY (0) and ALL (1). Other text leaves the column as
				// it was.
				switch (cboParallell.Text.Trim())
				{
					case "ANY":
						oDr["APPROVAL_OF_PARALLEL_STAGES"] = 0;
						break;
					case "ALL":
						oDr["APPROVAL_OF_PARALLEL_STAGES"] = 1;
						break;
				}

				oDr["LAST_EDITED_BY"] = oTools.LoginName;
				// CurrentDate takes the date from oTools.GetDate and uses the local clock if that
				// call fails.
				oDr["LAST_EDITED_ON"] = CurrentDate();

				// Comparing with bValue, which is true, works the same as a plain else.
				if(chkDefaultMail.Checked == false)
					oDr["DEF_MAIL_INTIMATE"] = 0;
				else if(chkDefaultMail.Checked == bValue)
					oDr["DEF_MAIL_INTIMATE"] = 1;
				
				if(chkCloseRoutingAuto.Checked == false)
					oDr["AUTO_ROUTE"] = 0;
				else if(chkCloseRoutingAuto.Checked == bValue)
					oDr["AUTO_ROUTE"] = 1;
				
				// These columns may be absent from the stage table, so each flag is written only
				// when its column exists.
				if (oDsCopy.Tables[0].Columns.Contains("FILE_UPLOAD_MANDATORY"))
				{
					
					if (chkPhysicalFileMandatory.Checked == false)
						oDr["FILE_UPLOAD_MANDATORY"] = 0;
					else if (chkPhysicalFileMandatory.Checked == bValue)
						oDr["FILE_UPLOAD_MANDATORY"] = 1;
				}
				if (oDsCopy.Tables[0].Columns.Contains("APP_STAT_CODE_MANDATORY"))
				{
					if(chkAppStatusCodeMandatory.Checked == false)
						oDr["APP_STAT_CODE_MANDATORY"] = 0;
					else if(chkAppStatusCodeMandatory.Checked == bValue)
						oDr["APP_STAT_CODE_MANDATORY"] = 1;
				}
				// The transmittal and time-log flags are written only when iWfTeamId is nonzero.
				// Otherwise both fields keep their earlier values.
				if( iWfTeamId != 0 )
				{
					if(chkGenTransIsMand.Checked == false)
						oDr["GENERAL_TRANS_MANDATORY"]	= 0;
					else if (chkGenTransIsMand.Checked == bValue)
						oDr["GENERAL_TRANS_MANDATORY"]	= 1;

					if (oDsCopy.Tables[0].Columns.Contains("TIME_LOG_ENTRY_MANDATORY"))
					{
						if(chkTimeLogMandatory.Checked == false)
							oDr["TIME_LOG_ENTRY_MANDATORY"]	= 0;
						else if (chkTimeLogMandatory.Checked == bValue)
							oDr["TIME_LOG_ENTRY_MANDATORY"]	= 1;
					}
				}

				if (chkReceiptStage.Checked)
					oDr["RECEIPT_STAGE"] = 1;
				else
					oDr["RECEIPT_STAGE"] = 0;

				if (chkSingleResourceStageClose.Checked)
				{
					oDr["SINGLE_STAGE_CLOSE"] = 1;
				}
				else
				{
					oDr["SINGLE_STAGE_CLOSE"] = 0;
				}

				// Checked against oDr's own table rather than oDsCopy. The effect is the same only
				// when oDr belongs to oDsCopy's first table.
				if (oDr.Table.Columns.Contains("ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"))
				{
					if (chkEnforceSequencing.Checked)
					{
						oDr["ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"] = 1;
					}
					else
					{
						oDr["ENFORCE_SEQUENCE_FOR_STAGE_ACTIVATION"] = 0;
					}
				}

				if (oDr.Table.Columns.Contains("BLOCK_PROGRESS_IF_REF_DOC_REVISED"))
				{
					if (chkStallWFOldRefDoc.Checked)
					{
						oDr["BLOCK_PROGRESS_IF_REF_DOC_REVISED"] = 1;
					}
					else
					{
						oDr["BLOCK_PROGRESS_IF_REF_DOC_REVISED"] = 0;
					}
				}

                #region "Save Mail Mapping"
                object[] objValues = new object[cmbMultiDefaultFromStageUsers.Properties.Items.GetCheckedValues().Count];
                objValues = cmbMultiDefaultFromStageUsers.Properties.Items.GetCheckedValues().ToArray();
                // With nothing checked, the stage's existing mappings are left as they are.
                // Otherwise every row targeting this stage is replaced by one row for each checked
                // source.
                if (objValues.Length > 0)
                {
                    // Rows.Remove takes the rows out of the table at once instead of marking them
                    // Deleted.
                    DataRow[] drSel = oDsMailIntimate.Tables[0].Select("TARGET_STAGE_ID=" + iStageId);
                    if (drSel.Length > 0)
                    {
                        for (int iDr = 0; iDr < drSel.Length; iDr++)
                            oDsMailIntimate.Tables[0].Rows.Remove(drSel[iDr]);
                    }
                    DataRow drMail;
                    for (int iLp = 0; iLp < objValues.Length; iLp++)
                    {
                        // A "-1" entry is skipped. Example: checked values 3, -1 and 7 add the
                        // rows (iStageId, 3) and (iStageId, 7).
                        if (objValues[iLp].ToString() == "-1")
                            continue;
                        drMail = oDsMailIntimate.Tables[0].NewRow();
                        drMail["TARGET_STAGE_ID"] = iStageId;
                        drMail["SOURCE_STAGE_ID"] = objValues[iLp];
                        oDsMailIntimate.Tables[0].Rows.Add(drMail);
                    }
                }
                // AcceptChanges over the whole mail dataset commits these removals and additions,
                // so the new rows end up Unchanged rather than Added.
                oDsMailIntimate.AcceptChanges();
                #endregion

				// Each access flag comes from the first USERACCESSIBILITY row whose PROPERTY_ID
				// equals the StageDetailType value. If no row matches, indexing [0] throws and the
				// method returns -1 through the catch. The EPC flag is written only when
				// IntegrateBOM is nonzero.
				if (oTools.IntegrateBOM != 0)
					oDr["USR_ACCESS"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.EPC + "'")[0]["ALLOW"];
				oDr["USER_ACCESS_SPECTER"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Specter + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_COMMENT_MARKUP"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.CommentMarkup + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_ATTACHMENT"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Attachment + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_SQUADCHECK"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.CheckList + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_VIEW_DOC"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.View + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_CHECKIN_CHECKOUT"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.CheckInCheckOut + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_CLIENT_COMMENTS"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.ClientComment + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_LINK"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Link + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_REFER"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Refer + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_REFER_DOCUMENT"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.ReferDocument + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_EDIT_TRANSMITTAL_RELEASED"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.EditTransmittalReleased + "'")[0]["ALLOW"];
                oDr["USER_ACCESS_EDIT_CP"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.EditCommercialPartner + "'")[0]["ALLOW"];

                // The same property rows are looked up again, this time for their MANDATORY column
                // instead of ALLOW.
                oDr["USER_ACCESS_SPECTER_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Specter + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_COMMENT_MARKUP_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.CommentMarkup + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_ATTACHMENT_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Attachment + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_REFER_DOCUMENT_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.ReferDocument + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_SQUADCHECK_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.CheckList + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_CLIENT_COMMENTS_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.ClientComment + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_LINK_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Link + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_REFER_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.Refer + "'")[0]["MANDATORY"];
                oDr["USER_ACCESS_INT_APPR_STATUS_CODE_MANDATORY"] = oDsUsrAcsblty.Tables["USERACCESSIBILITY"].Select("PROPERTY_ID = '" + (int)StageDetailType.EditApprovalStatus + "'")[0]["MANDATORY"];

				// ESC_MAIL_MODE is 1 when rdbObjSch is checked and 0 otherwise, and it is written
				// only if the column exists.
				if (oDr.Table.Columns.Contains("ESC_MAIL_MODE"))
				{
					if (rdbObjSch.Checked)
					{
						oDr["ESC_MAIL_MODE"] = 1;
					}
					else
					{
						oDr["ESC_MAIL_MODE"] = 0;
					}
				}

				//Customized Mail Tab starts
				if (iFrom == iFROM_TEAM)
				{
					// The custom and escalation mail fields are written only when the dialog was
					// opened with iFrom equal to iFROM_TEAM. Blank text becomes DBNull.
					if (txtSubject.Text.Trim() == "")
					{
						oDr["CUST_MAIL_SUB"] = System.DBNull.Value;
					}
					else
					{
						oDr["CUST_MAIL_SUB"] = txtSubject.Text.Trim();
					}

					if (lambEditor.DocumentText.Trim() == "")
					{
						oDr["CUST_MAIL_MESS"] = System.DBNull.Value;
					}
					else
					{
						// Errors from ReplaceTags go into rsErr but do not change the return
						// value, so a later success still returns 1 with text in rsErr.
						oDr["CUST_MAIL_MESS"] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref rsErr, null);
					}
					if (oDr.Table.Columns.Contains("ESC_MAIL_SUB"))
					{
						if (txtSubjectExcl.Text.Trim() == "")
						{
							oDr["ESC_MAIL_SUB"] = System.DBNull.Value;
						}
						else
						{
							oDr["ESC_MAIL_SUB"] = txtSubjectExcl.Text.Trim();
						}
					}

					if (oDr.Table.Columns.Contains("ESC_MAIL_MESS"))
					{
						if (lambeditorEscalations.DocumentText.Trim() == "")
						{
							oDr["ESC_MAIL_MESS"] = System.DBNull.Value;
						}
						else
						{
							// This error text goes into the local strMessage, which is never read
							// again.
							oDr["ESC_MAIL_MESS"] = oTools.ReplaceTags(lambeditorEscalations.DocumentText.Trim(), true, ref strMessage, null);
						}
					}
				}
				//Customized Mail Tab ends
			}
			catch (Exception ex)
			{
				// The exception's message replaces rsErr. The ErrorLog call sits in its own try,
				// so a logging failure cannot escape the method.
				iBoolean = -1;
				rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow"); }
                catch { } 
			}
			// Normalises any result other than 1 to -1, so callers only ever see 1 or -1.
			if (iBoolean != 1)
			{
				iBoolean = -1;
			}
			return iBoolean;
		}

		/// <summary>
		/// To convert the text which includes Line breaks (\n),
		/// to include carriage return and Line break as well
		/// </summary>
		/// <param name="sText">Input text</param>
		/// <returns>The String with required line breaks</returns>
		private string CarrigeReturn(string sText)
		{
			// Text that already has \r\n gains an extra \r. Example: "a\r\nb" becomes "a\r\r\nb".
			return sText.Replace("\n", "\r\n");
		}

		private void SetChkList(ref string rsErr)
		{
			// The row filter hides soft-deleted rows (ROW_STATUS 'D') and rows of other stages.
			// Binding to DefaultView keeps the tree list in step with that filter.
			oDsChkLst.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
			xtlCheckList.DataSource = oDsChkLst.Tables[0].DefaultView;
		}

		private void SetEscal(ref string rsErr)
		{
			oDsEscal.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
			xtlEscalation.DataSource = oDsEscal.Tables[0].DefaultView;
		}

		private void SetUsers(ref string rsErr)
		{
			oDsUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
			xtlResource.DataSource = oDsUsers.Tables[0].DefaultView;
		}

        /// <summary>
        /// The CC variants swallow every exception, so a missing table leaves xtlCCRes unbound with
        /// no error.
        /// </summary>
        private void SetCCUsers(ref string rsErr)
        {
            try
            {
                oDsCCUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlCCRes.DataSource = oDsCCUsers.Tables[0].DefaultView;
            }
            catch { }
        }

		private void SetCustMailUsers(ref string rsErr)
		{
			oDsCustMailUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
			xtlCustMailRes.DataSource = oDsCustMailUsers.Tables[0].DefaultView;

		}

        private void SetGroups(ref string rsErr)
        {
            oDsGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
            xtlGroups.DataSource = oDsGroups.Tables[0].DefaultView;
        }

        /// <summary>
        /// Like SetCCUsers, any failure here is ignored and xtlCCGroup keeps its previous binding.
        /// </summary>
        private void SetCCGroups(ref string rsErr)
        {
            try
            {
                oDsCCGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                xtlCCGroup.DataSource = oDsCCGroups.Tables[0].DefaultView;
            }
            catch { }
        }

        /// <summary>
        /// Falls back to DateTime.Now when GetDate returns anything but 1 or its string cannot be
        /// converted.
        /// </summary>
        private DateTime CurrentDate()
		{
			int iBoolean = 1;
			string sErr = "";
			string sTheDate = "";
			try
			{
				iBoolean = oTools.GetDate(ref sTheDate, ref sErr);
				if(iBoolean != 1)
				{
					return DateTime.Now;
				}
				return Convert.ToDateTime(sTheDate);
			}
			catch{		
					 return DateTime.Now;
				 }	

		}

		/// <summary>
		/// Without an earlier Apply, Cancel just hides the dialog and reports an invalid result.
		/// After Apply, oDsCopy is always restored from its oDsL* copy, and the child datasets are
		/// restored only in the team context.
		/// </summary>
		private void CancelClick()
		{
			if (bApplyClicked == false)
			{
				mbReturnValid = false;
				Hide();
				return;
			}
			else
			{
				oDsCopy = oDsLCopy.Copy();
				if (iFrom == iFROM_TEAM)
				{
					oDsChkLst = oDsLChkLst.Copy();
					oDsCustMailUsers = oDsLCustMailUsers.Copy();
					oDsEscal = oDsLEscal.Copy();
					oDsGroups = oDsLGroups.Copy();
					oDsUsers = oDsLUsers.Copy();
                    oDsCCGroups = oDsLCCGroups.Copy();
                    oDsCCUsers = oDsLCCUsers.Copy();
				}
				// After an Apply the result still counts as valid, and the row is marked updated.
				mbReturnValid = true;
				// A row with status 'A' keeps it, so a stage that is new stays marked added.
				if (oDr["ROW_STATUS"].ToString().Trim() != "A")
				{
					oDr["ROW_STATUS"] = "U";
				}
				Hide();
			}
		}

		private void OkClick()
		{
			int iBoolean = 1;
			string sErr = "";
			try
			{
				object[] objFilter = new object[2];
				// A disabled OK button hides the dialog with mbReturnValid false and saves
				// nothing.
				if (btnOK.Enabled == true)
				{
					mbReturnValid = true;				

					// This check uses message M_6660, not the M_17058 text that SetDataSet
					// returns, and leaves the dialog open.
					if(txtStageName.Text.Trim() != "")
						if (txtStageName.Text.Contains("|") || txtStageName.Text.Contains("||"))
					{
						MessageBox.Show(WMsg.MsgManager.GetMessage("M_6660"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);		
						return;
					}

					if (chkSendAlerts.Checked)
					{
						// When an alert option is on, its hours must be above zero. A value of 0
						// is rejected and the dialog stays open.
						if (nudAlertsHrs.Value <= 0)
						{
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_9408"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}

					if (chkSendAlertAfter.Checked)
					{
						if (nudAlertsHrsAfter.Value <= 0)
						{
							MessageBox.Show(WMsg.MsgManager.GetMessage("M_9408"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
                    // The mail mapping is saved through SaveMailMapping_Nucleus before SetDataSet,
                    // and only when options were selected and CheckSaveMailMapping returns true. A
                    // failed save returns without hiding.
                    if (bMailOptionsSelected)
                    {
                        bool blnStatus=false;
                        blnStatus = CheckSaveMailMapping();
                        if (blnStatus)
                        {
                            iBoolean = SaveMailMapping_Nucleus();
                            if (iBoolean != 1)
                                return;
                        }
                    }
					iBoolean = SetDataSet(ref sErr);
					// A failed SetDataSet clears mbReturnValid and keeps the form open without
					// marking the row or saving details. SetDataSet shows its own duplicate-name message.
					if(iBoolean != 1)
					{
						mbReturnValid = false;
						return;
					}
					// oDr is null-checked here because SetDataSet's exception path can end with a
					// null row.
					if ((oDr != null) && (oDr["ROW_STATUS"].ToString().Trim() != "A"))
					{
						oDr["ROW_STATUS"] = "U";
					}

					// Origin and response details are saved only after the row has been marked.
					SaveOrginDetails();

					SaveRsponseDetails();
				}
				else
				{
					mbReturnValid = false;
				}
				// Reached by both the enabled and the disabled OK paths. The early returns above
				// skip it, so the dialog stays visible.
				Hide();
			}
			catch{}		
		}
		#endregion
	}
}
