/*
 * Saves a workflow team and all its stage-level detail as one batch of SQL statements. SaveTeam
 * first checks its arguments, the caller's create or write right and the result of isWFacceptable.
 * It then builds an array of statements: the WF_TEAM_MST insert or update comes first, followed by
 * the rows Shared.SqlTools.MakeSql produces from each caller-supplied DataSet, and last a
 * DELETE-then-INSERT script for modules and mail intimations. oTools.ExecuteSQL runs the whole
 * array in one call. For admin-group users, stage access values then go to the security manager,
 * and each set is handed to SetRowStatus with the team id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Shared;


using Lassalle.Flow;


namespace Workflow
{
	public partial class cWorkFlow
	{
		#region CUSTOM METHODS

		/// <summary>
		/// Creates or updates a workflow.
		/// It can throw an exception.
		/// </summary>
 
		public int SaveTeam(int iFrom, int iWfId, ref int riWfTeamId, string sWfTeamName, int iBypassStart, int iResourceMandAllStage, int iLmtVsbltyAssgndOrigin, ref DataSet roDsStages, ref DataSet roDsLinks, ref DataSet roDsUsers, ref DataSet roDsEscal , ref DataSet roDsChkLst, ref DataSet roDsCustMailUsers, ref DataSet roDsCustMailGroup, ref DataSet roDsMail, ref DataSet roDsGroups, DataSet oDsSelectdModules, ref DataSet roDsExclMailGroup, ref DataSet roDsCCUsers, ref DataSet roDsCCGroups, ref DataSet roDsMailIntimate, ref string rsErr)
		{
			// Returns 1 on success and -1 on any failure; every failure path sets rsErr and ends
			// at LogicalEnd, so callers should test for 1 rather than for a positive value.
			int       iRetVal  = 1;
			// Holds the id from GetNextId when a team is created; on an update it stays 0.
			// SetRowStatus receives it in both cases.
			int       iNewId   = 0;
			// Next free slot in sQuery. It starts at 1 because slot 0 holds the master insert or
			// update, and each MakeSql call advances it by ref.
			int       iCounter = 0;
			// Estimated number of statements, used only to size sQuery and sQ.
			int       iLen     = 0;
			string    sStaKeys = "";
			String[]  sQuery;
			String[]  sQ;
			string    sTableName;
			String[]  sNames;
			String[]  sTypes;
            String[]  sNames1;
            String[]  sTypes1;
            // Key values passed to MakeSql alongside sNames. The first entry becomes the new team
            // id on insert and "" on update. Each later value array copies sVals[0], so every
            // detail table gets the same team-id value.
            String[]  sVals = new String[] { null, "" };
			String[]  sVals1;
            // Passed in MakeSql's exclusion slot for the stage and link tables, where no extra
            // columns are left out by name.
            String[]  sDef = new String[]{"-999"};
            String[]  sExclude;
			String[]  sNamesCCUsr;
            // Collects the module and mail-intimation script that is sent as a single final entry
            // of sQuery.
            StringBuilder sbModBuilder = new StringBuilder();

			// The checks run in order, and the first one that fails sets rsErr and -1. No database
			// work happens in that case.
			if(afWorkFlow == null)
			{
				rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7429"), 2222020, true);
				iRetVal = -1;
			}
			else if(oTools == null)
			{
				rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7452"), 2222021, true);
				iRetVal = -1;
			}
			else if(iWfId < 0)
			{
				rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7416"), 2222022, true);
				iRetVal = -1;
			}
			else if(sWfTeamName == null || sWfTeamName == "")
			{
				// A null or empty team name is refused here, before security or validation runs.
				rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7444"), 2222023, true);
				iRetVal = -1;
			}
			else
			{
				// Covers the security check, workflow validation and escalation clean-up. Any
				// exception is logged, copied into rsErr, and ends the save with -1.
				try
				{
					//CHECK FOR SECURITY
                    WSecurity.CSecurity secCheck = new WSecurity.CSecurity(ref oTools);
					bool bPrivilege = false;
					
					// A team id of 0 means a new team, so CREATE rights on the workflow object are
					// required. Any other id requires WRITE rights. In both cases -1 is passed as
					// the object id.
					if(riWfTeamId == 0)
                        bPrivilege = secCheck.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.CREATE, ref rsErr);
					else
                        bPrivilege = secCheck.SM_CheckSecurity(NucleusEnumerators.Nucleus_Objects.WORKFLOW, -1, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.WRITE, ref rsErr);

					// Convert.ToInt32 turns true into 1, so this branch is taken only when the
					// check returned false. rsErr keeps whatever the security check wrote into it.
					if(Convert.ToInt32(bPrivilege) != 1)
					{
						iRetVal = -1;	
						goto LogicalEnd;
					}

					// isWFacceptable receives both the stage and link sets by ref and must return
					// 1. Any other result jumps to the end, where it becomes -1.
					iRetVal = isWFacceptable(iFrom, iWfId, ref roDsStages, ref roDsLinks, "", ref rsErr);
					if(iRetVal != 1)
					{
						goto LogicalEnd;
					}

					// SM expect days for escalation to be 0.01 min for automatic escalation
					if (roDsEscal != null)
					{
						// A non-null escalation set with no tables is skipped here.
						if (roDsEscal.Tables.Count > 0)
						{
							foreach (DataRow row in roDsEscal.Tables[0].Rows)
							{

								// Any non-positive escalation period is raised to 0.01 before
								// saving, because SM expects 0.01 for automatic escalation. For
								// example, an ESC_DAYS of "0" or "-2" is stored as "0.01". A blank
								// or non-numeric value throws here and fails the save through the
								// catch below.
								if (Convert.ToDecimal(row["ESC_DAYS"].ToString().Trim()) <= 0)
									row["ESC_DAYS"] = "0.01";
							}
						}
					}

				}
				catch(Exception ex)
				{ 
					iRetVal = -1;
					rsErr = ex.Message;
					// Logging has its own empty catch, so a logging failure cannot replace the
					// error already placed in rsErr.
					try{oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");}catch{}
					goto LogicalEnd;
				}

				// Covers key setup, statement building, execution, security input and
				// SetRowStatus. An exception thrown after ExecuteSQL has run still returns -1,
				// even though the statements were already executed.
				try
				{
					// Sets a composite key of team and stage id. Setting it throws if two rows
					// share a key, and the catch below turns that into a failed save. The filter
					// hides rows whose ROW_STATUS is 'O' from DefaultView, so the statement count
					// below leaves them out.
					roDsStages.Tables[0].PrimaryKey = new DataColumn[] {roDsStages.Tables[0].Columns["WF_TEAM_ID"],   roDsStages.Tables[0].Columns["STAGE_ID"]};
					roDsStages.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";
			
					roDsLinks.Tables[0].PrimaryKey = new DataColumn[]  {roDsLinks.Tables[0].Columns["WF_TEAM_ID"],   roDsLinks.Tables[0].Columns["LINK_ID"]};
					roDsLinks.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";
			
					roDsUsers.Tables[0].PrimaryKey = new DataColumn[]  {roDsUsers.Tables[0].Columns["WF_TEAM_ID"],   roDsUsers.Tables[0].Columns["STAGE_ID"], roDsUsers.Tables[0].Columns["LOGIN_NAME"]};
					roDsUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";
			
					roDsGroups.Tables[0].PrimaryKey = new DataColumn[]  {roDsGroups.Tables[0].Columns["WF_TEAM_ID"],   roDsGroups.Tables[0].Columns["STAGE_ID"], roDsGroups.Tables[0].Columns["GROUP_CODE"]};
					roDsGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";
			
					roDsEscal.Tables[0].PrimaryKey = new DataColumn[] {roDsEscal.Tables[0].Columns["WF_TEAM_ID"], roDsEscal.Tables[0].Columns["STAGE_ID"],roDsEscal.Tables[0].Columns["LOGIN_NAME"]};     
					roDsEscal.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

					// The checklist id column is renamed to CHK_ID so the key and the generated
					// statements use that name. It is renamed back to CHKL_ID once everything has
					// run.
					if(roDsChkLst.Tables[0].Columns.Contains("CHKL_ID"))
                        roDsChkLst.Tables[0].Columns["CHKL_ID"].ColumnName = "CHK_ID";

					// AcceptChanges resets RowState only. Row selection in this method goes by the
					// ROW_STATUS column, which AcceptChanges does not change.
					roDsChkLst.Tables[0].AcceptChanges();


					roDsChkLst.Tables[0].PrimaryKey = new DataColumn[] {roDsChkLst.Tables[0].Columns["WF_TEAM_ID"], roDsChkLst.Tables[0].Columns["STAGE_ID"], roDsChkLst.Tables[0].Columns["CHK_ID"]};   
					roDsChkLst.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

					roDsCustMailUsers.Tables[0].PrimaryKey = new DataColumn[]  {roDsCustMailUsers.Tables[0].Columns["WF_TEAM_ID"],   roDsCustMailUsers.Tables[0].Columns["STAGE_ID"], roDsCustMailUsers.Tables[0].Columns["LOGIN_NAME"]};
					roDsCustMailUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

					roDsMail.Tables[0].PrimaryKey = new DataColumn[]  {roDsMail.Tables[0].Columns["WF_TEAM_ID"],   roDsMail.Tables[0].Columns["SOURCE_STAGE_ID"], roDsMail.Tables[0].Columns["DESTINATION_STAGE_ID"], roDsMail.Tables[0].Columns["RESPONSE"]};
					roDsMail.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";
			
					roDsCustMailGroup.Tables[0].PrimaryKey = new DataColumn[] {roDsCustMailGroup.Tables[0].Columns["WF_TEAM_ID"], roDsCustMailGroup.Tables[0].Columns["STAGE_ID"], roDsCustMailGroup.Tables[0].Columns["GROUP_CODE"]};
					roDsCustMailGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

                    roDsExclMailGroup.Tables[0].PrimaryKey = new DataColumn[] { roDsExclMailGroup.Tables[0].Columns["WF_TEAM_ID"], roDsExclMailGroup.Tables[0].Columns["STAGE_ID"], roDsExclMailGroup.Tables[0].Columns["GROUP_CODE"] };
                    roDsExclMailGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";

					// Added On 24Mar2009
					roDsCCUsers.Tables[0].PrimaryKey = new DataColumn[]{roDsCCUsers.Tables[0].Columns["WF_TEAM_ID"], roDsCCUsers.Tables[0].Columns["STAGE_ID"], roDsCCUsers.Tables[0].Columns["LOGIN_NAME"]};
					roDsCCUsers.Tables[0].DefaultView.RowFilter="ROW_STATUS <> 'O'";

                    roDsCCGroups.Tables[0].PrimaryKey = new DataColumn[] { roDsCCGroups.Tables[0].Columns["WF_TEAM_ID"], roDsCCGroups.Tables[0].Columns["STAGE_ID"], roDsCCGroups.Tables[0].Columns["GROUP_CODE"] };
                    roDsCCGroups.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'O'";


                    // Done before the Select calls below. Those calls filter on the ROW_STATUS
                    // column, so they are unaffected by RowState.
                    roDsGroups.AcceptChanges();
                    roDsUsers.AcceptChanges();

                    // These arrays hold the same rows as a filtered DefaultView would and are used
                    // only in the count below.
                    DataRow[] rowsResUsers = roDsUsers.Tables[0].Select("ROW_STATUS <> 'O'");

                    DataRow[] rowsResGrp = roDsGroups.Tables[0].Select("ROW_STATUS <> 'O'");

                    roDsCCUsers.AcceptChanges();
                    roDsCCGroups.AcceptChanges();

                    DataRow[] rowsCCResUsers = roDsCCUsers.Tables[0].Select("ROW_STATUS <> 'O'");

                    DataRow[] rowsCCResGrp = roDsCCGroups.Tables[0].Select("ROW_STATUS <> 'O'");
					
					// COMPUTE RECORD COUNT
					iLen =  
						roDsStages.Tables[0].DefaultView.Count
						+ roDsLinks.Tables[0].DefaultView.Count
						+ roDsChkLst.Tables[0].DefaultView.Count
						+ roDsEscal.Tables[0].DefaultView.Count
                        + rowsResUsers.Length
						+ roDsCustMailUsers.Tables[0].DefaultView.Count
						+ roDsMail.Tables[0].DefaultView.Count
                        + rowsResGrp.Length
						+ rowsCCResUsers.Length
						+ rowsCCResGrp.Length
						+ roDsCustMailGroup.Tables[0].DefaultView.Count
						+ roDsExclMailGroup.Tables[0].DefaultView.Count;

                    // With modules present, one INSERT per module plus one DELETE are counted.
                    // Without them, only the DELETE is counted.
                    if ((oDsSelectdModules != null) && (oDsSelectdModules.Tables.Count > 0) && (oDsSelectdModules.Tables[0].Rows.Count > 0))
                    {
                        iLen += oDsSelectdModules.Tables[0].Rows.Count + 1;
                    }
                    else
                    {
                        iLen += 1;
                    }

                    //Added as DELETE Master can be done in any case
                    iLen++;
			

					// Slot 0 takes the master statement, hence iLen+1. For example, 3 stages, 2
					// links, nothing else and 2 modules give iLen = 3+2+2+1+1 = 9, so the arrays
					// have 10 slots. sQ is sized to match for ExecuteSQL.
					sQuery      = new String[iLen+1];
					sQ          = new String[iLen+1];
					iCounter    = 1;
					sTableName  = "WF_TEAM_STAGE_DET";
					sNames      = new String[]{"WF_TEAM_ID", "STAGE_ID"};
					sTypes      = new String[]{"System.Int32", "System.Int32"};
				
					 
					// The id is fetched before any statement is built, so the master insert and
					// every detail table's key value can carry it. A failure here stops the save
					// before anything runs.
					if(riWfTeamId == 0) //INSERT CASE
					{
						iRetVal   = GetNextId("TEAM_ID", ref iNewId, ref rsErr);
						if(iRetVal != 1)
						{
							goto LogicalEnd;
						}
					
						sVals = new String[] {iNewId.ToString(), ""}; 
                        
						// Single quotes in the team name and login are doubled before the values
						// are placed inside N'...' literals. A new team starts with STATUS 0 and
						// no lock.
						sQuery[0] = "insert into WF_TEAM_MST( WF_TEAM_ID, WF_TEAM_NAME, WF_ID, STATUS, LAST_EDITED_BY, LAST_EDITED_ON, LOCKED_BY, LOCKED_ON,  BYPASS_FIRST_STAGE_ON_START, SHOW_ONLY_ASSIGNED_ORIGINS,ALL_STAGE_RES_MANDATORY  ) " +
                                    "VALUES(" + iNewId + ",N'" + sWfTeamName.Replace("'", "''") + "'," + iWfId + ",0,N'" + oTools.LoginName.ToString().Replace("'", "''") + "', N'" + GetDate() + "', NULL, NULL," + iBypassStart + "," + iLmtVsbltyAssgndOrigin + "," + iResourceMandAllStage + ")" ;
					}

                    if (riWfTeamId > 0) //UPDATE CASE
                    {
                        sVals = new String[] { "", "" };
                        // Besides renaming the team and refreshing the edit fields, the update
                        // clears LOCKED_BY and LOCKED_ON. WF_ID is not changed.
                        sQuery[0] = "update WF_TEAM_MST set WF_TEAM_NAME = N'" + sWfTeamName.Replace("'", "''") + "', LAST_EDITED_BY = N'" + oTools.LoginName.ToString().Replace("'", "''") + "', LAST_EDITED_ON =  N'" + GetDate() + "', LOCKED_BY = NULL, LOCKED_ON = NULL,  BYPASS_FIRST_STAGE_ON_START = " + iBypassStart + ", ALL_STAGE_RES_MANDATORY = " + iResourceMandAllStage + ", SHOW_ONLY_ASSIGNED_ORIGINS = " + iLmtVsbltyAssgndOrigin + " where WF_TEAM_ID = " + riWfTeamId.ToString();
                    }
			
					DataSet oDsSecStageAccessTemp = null;
					DataSet oDsSecStageAccess = null;
					oDsSecStageAccessTemp = new DataSet();
					oDsSecStageAccess = new DataSet();

					// Makes two copies of the stage set. The first drops the *_MANDATORY columns
					// and keeps USR_ACCESS and the USER_ACCESS_* values for the security step. The
					// second drops those value columns and keeps the mandatory flags, and it is
					// the one written to WF_TEAM_STAGE_DET. These copies replace the empty sets
					// created just above.
					oDsSecStageAccessTemp = roDsStages.Copy();
					oDsSecStageAccess = roDsStages.Copy();

					if( oDsSecStageAccessTemp != null)
					{
						if(oDsSecStageAccessTemp.Tables.Count > 0)
						{
							// Each column is removed only if present, so a stage set without some
							// of these columns still saves.
							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_SPECTER_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_SPECTER_MANDATORY") ;
							}
							
							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_COMMENT_MARKUP_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_COMMENT_MARKUP_MANDATORY") ;
							}

            							
							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_ATTACHMENT_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_ATTACHMENT_MANDATORY") ;
							}

							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_REFER_DOCUMENT_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_REFER_DOCUMENT_MANDATORY") ;
							}				

							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_SQUADCHECK_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_SQUADCHECK_MANDATORY") ;
							}											
							
							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_CLIENT_COMMENTS_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_CLIENT_COMMENTS_MANDATORY") ;
							}
																												
							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_LINK_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_LINK_MANDATORY") ;
							}

							if(oDsSecStageAccessTemp.Tables[0].Columns.Contains("USER_ACCESS_REFER_MANDATORY"))
							{
								oDsSecStageAccessTemp.Tables[0].Columns.Remove("USER_ACCESS_REFER_MANDATORY") ;
							}

							oDsSecStageAccessTemp.AcceptChanges() ;
						}
					}


					if( oDsSecStageAccess != null)
					{
						if(oDsSecStageAccess.Tables.Count > 0)
						{
							if(oDsSecStageAccess.Tables[0].Columns.Contains("USR_ACCESS"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USR_ACCESS") ;
							}
							
							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_SPECTER"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_SPECTER") ;
							}
							
							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_COMMENT_MARKUP"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_COMMENT_MARKUP") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_ATTACHMENT"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_ATTACHMENT") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_SQUADCHECK"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_SQUADCHECK") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_VIEW_DOC"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_VIEW_DOC") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_CHECKIN_CHECKOUT"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_CHECKIN_CHECKOUT") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_CLIENT_COMMENTS"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_CLIENT_COMMENTS") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_LINK"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_LINK") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_REFER"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_REFER") ;
							}

							if(oDsSecStageAccess.Tables[0].Columns.Contains("USER_ACCESS_REFER_DOCUMENT"))
							{
								oDsSecStageAccess.Tables[0].Columns.Remove("USER_ACCESS_REFER_DOCUMENT") ;
							}
												

							oDsSecStageAccess.AcceptChanges() ;
						}
					}

					// Save Stages.
					iRetVal = Shared.SqlTools.MakeSql(oDsSecStageAccess.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sDef, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;
			
					// Save Links.
					sTableName = "WF_TEAM_LINK_DET";
					// sNames is modified in place, so its second key becomes LINK_ID for the link
					// table.
					sNames[1]  = "LINK_ID";
					iRetVal   = Shared.SqlTools.MakeSql(roDsLinks.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sDef, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;
			
					// Save stage resources.
                    sNames1 = new String[] { sNames[0], "STAGE_ID", "LOGIN_NAME", "GROUP_CODE" };
                    sTypes1 = new String[] { "System.Int32", "System.Int32", "System.String", "System.Int32" };
                    sVals1 = new String[] { sVals[0], "", "", "" };
                    iLen = 4;
			
					sTableName = "WF_TEAM_RES_DET";
					sExclude   = new String[]{"USER_NAME",  "GROUP_DESC","ROW_NUM"};

                    iRetVal = Shared.SqlTools.MakeSql(roDsUsers.Tables[0], sTableName, ref sQuery, ref iCounter, sNames1, sTypes1, sVals1, sExclude, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;

					// Save escalation resources.
					sTableName = "WF_TEAM_ESCAL_USER";
					// The escalation-user key is team, stage and login. Team id again comes from
					// sVals[0].
					sNames1    = new String[] {sNames[0], "STAGE_ID", "LOGIN_NAME"}; 
					sTypes1    = new String[] {"System.Int32", "System.Int32", "System.String"};
					sVals1     = new String[] {sVals[0], "", ""}; 
					iLen       = 3;

					sExclude   = new String[]{"USER_NAME",  "CALENDAR_NAME"};
						
					iRetVal = Shared.SqlTools.MakeSql(roDsEscal.Tables[0], sTableName, ref sQuery, ref iCounter, sNames1, sTypes1, sVals1, sExclude, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;

					if(iRetVal != 1)
						goto LogicalEnd;

					if(iRetVal != 1)
						goto LogicalEnd;

					// Save escalation groups.
					sTableName = "WF_TEAM_ESCAL_GROUP";
					// sNames and sTypes are rebuilt here with three entries. sVals keeps only its
					// first element, the team id or "", plus two blanks.
					sNames    = new String[]{"WF_TEAM_ID", "STAGE_ID", "GROUP_CODE"};
					sTypes    = new String[]{"System.Int32", "System.Int32", "System.String"};
					sVals     = new String[]{sVals[0], "", ""};
					sExclude   = new String[]{"GROUP_DESC", "CALENDAR_NAME"};

                    iRetVal = Shared.SqlTools.MakeSql(roDsExclMailGroup.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sExclude, ref rsErr);
                    if (iRetVal != 1)
						goto LogicalEnd;
						
					// Save check list.
					sTypes[2]  = "System.Int32";
					sTableName = "WF_TEAM_STAGE_CHK_LST_DET";
					sNames[2]  = "CHK_ID";
					sExclude    = new String[]{"DESCR", "CALENDAR_NAME"};
					sVals      = new String[]{sVals[0], "", ""}; 
		
					iRetVal    = Shared.SqlTools.MakeSql(roDsChkLst.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sExclude, ref rsErr);
					
					if(iRetVal != 1)
						goto LogicalEnd;
						
					// Mail rows are keyed by source stage, destination stage and response,
					// matching the primary key set on that table earlier.
					sTableName   = "WF_TEAM_MAIL";
					sNames1      = new String[]{sNames[0], "SOURCE_STAGE_ID","DESTINATION_STAGE_ID",  "RESPONSE"};
					sTypes1      = new String[]{"System.Int32", "System.Int32","System.Int32", "System.Int32"};
					sVals1        = new String[]{sVals[0], "", "", ""}; 
					iLen        = 4;
                    sExclude = new String[] { "-999" };

                    iRetVal = Shared.SqlTools.MakeSql(roDsMail.Tables[0], sTableName, ref sQuery, ref iCounter, sNames1, sTypes1, sVals1, sExclude, ref rsErr);
                    if (iRetVal != 1)
						goto LogicalEnd;
						
					//Save Stage Resources as GROUPS
					sTableName = "WF_TEAM_STAGE_RES_GROUP";
					iLen       = 3;
					// Restores the stage and group names after the checklist changed them. Because
					// sTypes[2] is still Int32, GROUP_CODE is typed Int32 for both group tables.
					sNames[1]  = "STAGE_ID";
					sNames[2]  = "GROUP_CODE";
					sExclude    = new String[]{"GROUP_DESC", "CALENDAR_NAME"};
					iRetVal    = Shared.SqlTools.MakeSql(roDsGroups.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sExclude, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;

                    //Save CC Users
                    sNamesCCUsr = new String[] { "WF_TEAM_ID", "STAGE_ID", "LOGIN_NAME", "GROUP_CODE" };
                    sTypes1 = new String[] { "System.Int32", "System.Int32", "System.String", "System.Int32" };
                    sVals1 = new String[] { sVals[0], "", "", "" };
                    iLen = 4;

                    sTableName = "WF_TEAM_CC_RES_DET";
                    sExclude = new String[] { "USER_NAME", "GROUP_DESC", "ROW_NUM", "GROUP_CODE" };
                    iRetVal = Shared.SqlTools.MakeSql(roDsCCUsers.Tables[0], sTableName, ref sQuery, ref iCounter, sNamesCCUsr, sTypes1, sVals1, sExclude, ref rsErr);
                    if (iRetVal != 1)
                        goto LogicalEnd;

                    //Save CC Groups
                    sTableName = "WF_TEAM_STAGE_CC_RES_GROUP";
                    iLen = 3;
                    sNames[1] = "STAGE_ID";
                    sNames[2] = "GROUP_CODE";
                    sExclude = new String[] { "GROUP_DESC", "CALENDAR_NAME" };
                    iRetVal = Shared.SqlTools.MakeSql(roDsCCGroups.Tables[0], sTableName, ref sQuery, ref iCounter, sNames, sTypes, sVals, sExclude, ref rsErr);
                    if (iRetVal != 1)
                        goto LogicalEnd;

                    // On insert riWfTeamId is still 0 until execution succeeds, so the script uses
                    // the new id directly.
                    int iWfTeamMainId = riWfTeamId == 0 ? iNewId : riWfTeamId;
                    int deleteFlag = -1;
                    int insertMailIntimateStartIndex;
                    int deleteMailIntimateFlagIndex;
                    // Clear Modules & Save Modules
                    if ((oDsSelectdModules != null) && (oDsSelectdModules.Tables.Count > 0) && (oDsSelectdModules.Tables[0].Rows.Count > 0))
                    {
                        int iModuleID = -1;
                        if ((roDsMailIntimate != null)&& (roDsMailIntimate.Tables[0].Rows.Count>0))
                        {
                            insertMailIntimateStartIndex = roDsMailIntimate.Tables[0].Rows.Count + 1;    
                        }
                        else
                        {
                            insertMailIntimateStartIndex = 0;
                        }
                        deleteFlag = sQuery.Length - (insertMailIntimateStartIndex + oDsSelectdModules.Tables[0].Rows.Count +1);
                        // The DELETE runs before the INSERTs, so afterwards the stored modules are
                        // exactly the rows passed in. With no module rows, only the DELETE runs
                        // and the team's modules are cleared.
                        sbModBuilder.Append("DELETE FROM WF_MODULE_MANGER WHERE WF_TEAM_ID =" + iWfTeamMainId + ";");
                        deleteFlag++;
                        foreach (DataRow oModRow in oDsSelectdModules.Tables[0].Rows)
                        {
                            // A blank MODULE_ID reuses the previous row's id, or -1 if no earlier
                            // row set one. For example, rows "5", "" give two inserts with module
                            // 5.
                            if (oModRow["MODULE_ID"].ToString() != string.Empty)
                            {
                                iModuleID = Convert.ToInt32(oModRow["MODULE_ID"].ToString());
                            }
                            sbModBuilder.Append("INSERT INTO WF_MODULE_MANGER(WF_TEAM_ID,MODULE_ID) VALUES (" + iWfTeamMainId + "," + iModuleID + ");");
                        }
                    }
                    else
                    {
                        deleteFlag = (sQuery.Length - 1);
                        sbModBuilder.Append("DELETE FROM WF_MODULE_MANGER WHERE WF_TEAM_ID =" + iWfTeamMainId + ";");
                    }

                    deleteMailIntimateFlagIndex = sQuery.Length - (((roDsMailIntimate != null) ? roDsMailIntimate.Tables[0].Rows.Count : 0) + 1);
                    // Mail intimations are replaced the same way: the DELETE always runs, and
                    // inserts are added only for rows present.
                    sbModBuilder.Append("DELETE FROM WF_TEAM_MAIL_INTIMATION_DTL WHERE WF_TEAM_ID =" + iWfTeamMainId + ";");
                    if( (roDsMailIntimate != null) && (roDsMailIntimate.Tables[0].Rows.Count > 0))
                    {
                        for ( int i= 0; i< roDsMailIntimate.Tables[0].Rows.Count; i++ )
                        {
                            // Stage ids go through Convert.ToInt32, so a blank or non-numeric
                            // value throws while the script is being built, before any statement
                            // has run.
                            sbModBuilder.Append(string.Format(@"INSERT INTO WF_TEAM_MAIL_INTIMATION_DTL(WF_TEAM_ID,SOURCE_STAGE_ID,TARGET_STAGE_ID)
                                                              VALUES({0},{1},{2});", iWfTeamMainId, Convert.ToInt32(roDsMailIntimate.Tables[0].Rows[i]["SOURCE_STAGE_ID"].ToString()),
                                                              Convert.ToInt32(roDsMailIntimate.Tables[0].Rows[i]["TARGET_STAGE_ID"].ToString())));

                        }
                        if (iRetVal != 1)
                            goto LogicalEnd;

                    }

                    // Adds one slot beyond the estimate so there is room at iCounter for the
                    // script.
                    Array.Resize(ref sQuery, sQuery.Length + 1);

                    // The script is placed after every table's statements, so it runs last in the
                    // batch.
                    sQuery[iCounter++] = sbModBuilder.ToString();

					//Execute all the queries
					iRetVal    = oTools.ExecuteSQL(oTools.Native, sQuery, ref sQ, ref rsErr);
					if(iRetVal != 1)
						goto LogicalEnd;
					

					// The caller's id is set only after execution succeeds. On any earlier
					// failure, a new team's riWfTeamId stays 0.
					if(0 == riWfTeamId)
					{
						riWfTeamId = iNewId;
					}

					//check for parent process security
					if(oTools.bAdminGroupUser)
					{
						Nucleus_GateWay.cSecurity  oSecurity  = new Nucleus_GateWay.cSecurity(ref oTools);
						DataSet          oDsSecManInput  = null;
						DataRow          oDrNew          = null;

						NucleusEnumerators.ReturnCode_Nucleus enReturn = (NucleusEnumerators.ReturnCode_Nucleus)( -1);

						int iInputProcessId = 0;
						string sField = string.Empty;
						int iSecurityId = 0;
						int iObjectType = 0;										

						// If the input schema cannot be fetched, rsErr is shown in a message box
						// and the method carries on.
						if( (int)oSecurity.GetSchemaManageSecurity((int)Nucleus_GateWay.CSecurity.Input_Type.ADD_WF_STAGE_ROLE, ref oDsSecManInput, ref rsErr) == (int)Nucleus_GateWay.CSecurity.ReturnCode_Nucleus.SM_FAILURE)
						{
							MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}

						// Only stages whose ROW_STATUS is 'U' or 'A' are read, taken from the copy
						// that kept the access value columns.
						DataRow[] moRows = oDsSecStageAccessTemp.Tables[0].Select("ROW_STATUS = 'U' OR ROW_STATUS='A'");
						if(moRows != null)
						{
							if(moRows.Length != 0)
							{
								for(int i=0;i<moRows.Length;i++)
								{
									oDrNew =  oDsSecManInput.Tables["INPUT_MAIN"].NewRow();
									// PROCESS_ID numbers the main rows 1, 2, 3 and so on, and tags
									// each detail row with its main row. For example, every detail
									// for the second stage carries PROCESS_ID 2.
									iInputProcessId = iInputProcessId + 1;
							
									oDrNew["PROCESS_ID"]  = iInputProcessId;

									if(moRows[i]["ROW_STATUS"].ToString() == "A")
									{
										// An added stage has no team id yet in its row, so the
										// team's id is used instead: the new id on an insert, set
										// into riWfTeamId above, or the team updated.
										oDrNew["WF_ID"]  = riWfTeamId; 
									}
									else
									{
										oDrNew["WF_ID"]  = moRows[i]["WF_TEAM_ID"];
									}
							
									oDrNew["STAGE_ID"]= moRows[i]["STAGE_ID"];
									// Every main row is marked as a team template.
									oDrNew["TEAM_TEMPLATE"] = 1 ;
							
									oDsSecManInput.Tables["INPUT_MAIN"].Rows.Add(oDrNew);

									for(int col=0;col<oDsSecStageAccessTemp.Tables[0].Columns.Count;col++)
									{
										sField = oDsSecStageAccessTemp.Tables[0].Columns[col].ColumnName;

										// Structural stage columns are skipped. Every other column
										// is treated as a candidate access setting.
										if( !( (sField == "LOGIN_NAME")
											|| (sField == "LAST_EDITED_BY")
											|| (sField == "LAST_EDITED_ON")
											|| (sField == "WF_ID")
											|| (sField == "STAGE_ID")
											|| (sField == "IS_COND")
											|| (sField == "APPROVAL_OF_STAGE")
											|| (sField == "SINGLE_STAGE_CLOSE")
											|| (sField == "APPROVAL_OF_PARALLEL_STAGES")
											|| (sField == "ACCEPTED")
											|| (sField == "REJECTED")
											|| (sField == "MOREINFO")
											|| (sField == "TIME_ALLOT")
											|| (sField == "PERCENT_COMP")
											|| (sField == "DEF_MAIL_INTIMATE")
											|| (sField == "STAGE_TYPE")
											|| (sField == "TRANSMITTAL_NEEDED")
											|| (sField == "ROW_STATUS")
											|| (sField == "RECEIPT_STAGE")
											))
										{
											// Security Entry									
											iSecurityId = -1;
											iObjectType = -1;

											// USR_ACCESS maps to the user-access object type, and
											// the link and refer columns map to link-to-document.
											// All other columns use the general type.
											if(sField == "USR_ACCESS")
												iObjectType = (int)Nucleus_GateWay.CSecurity.Security_Object_Types.USER_ACCESS;
											else if( sField == "USER_ACCESS_LINK" || sField == "USER_ACCESS_REFER")
												iObjectType=(int)Nucleus_GateWay.CSecurity.Security_Object_Types.LINK_TO_DOC;
											else
												iObjectType =(int)Nucleus_GateWay.CSecurity.Security_Object_Types.GENERAL;													
																												
											// The field is looked up under the document object. A
											// result of -1 means no matching security field, so
											// the column gets no detail row.
											iSecurityId = oSecurity.GetSecurityAccessFieldID((int)NucleusEnumerators.Nucleus_Objects.DOCUMENT, iObjectType, sField);
											if(iSecurityId == -1)
												continue;
											
											oDrNew                = oDsSecManInput.Tables["INPUT_SECURITY_DETAILS"].NewRow();
											oDrNew["PROCESS_ID"]  = iInputProcessId;
											oDrNew["SECURITY_ID"] = iSecurityId;
											oDrNew["OBJECT_TYPE"] = iObjectType;
											// The value comes from the stage row itself, so the
											// detail row records what the caller set for that
											// stage.
											oDrNew["VALUE"]       = moRows[i][sField];
											oDsSecManInput.Tables["INPUT_SECURITY_DETAILS"].Rows.Add(oDrNew);
										}
									}
								}
		
								// All main and detail rows are sent in one call, after the loop
								// has built them for every selected stage.
								enReturn = oSecurity.ManageSecurity((int)Nucleus_GateWay.CSecurity.Input_Type.ADD_WF_STAGE_ROLE, ref oDsSecManInput,ref rsErr);

								// The statements have run: a failure here fails the save, and
								// the caller's sets are still brought up to date below.
								if(enReturn != NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
									iRetVal = -1;
							}
						}
					}

                    
					
					// The column name is restored so the caller's checklist set keeps CHKL_ID, as
					// it had before CHK_ID was used for saving.
					roDsChkLst.Tables[0].Columns["CHK_ID"].ColumnName = "CHKL_ID";
					roDsChkLst.Tables[0].AcceptChanges();

					//Change RowState
					SetRowStatus(ref roDsStages,       ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsLinks,        ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsUsers,        ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsEscal,       ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsChkLst,       ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsCustMailUsers, ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsMail,         ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsGroups,       ref riWfTeamId, iNewId, sNames[0]) ;
					SetRowStatus(ref roDsCustMailGroup, ref riWfTeamId, iNewId, sNames[0]);
					SetRowStatus(ref roDsExclMailGroup, ref riWfTeamId, iNewId, sNames[0]);
					SetRowStatus(ref roDsCCUsers,      ref riWfTeamId, iNewId, sNames[0]);
					SetRowStatus(ref roDsCCGroups,     ref riWfTeamId, iNewId, sNames[0]);
				}
				catch(Exception ex)
				{
					iRetVal = -1;
					rsErr = ex.Message;
					try{oTools.ErrorLog(ex.ToString(), ex.Message, "", "cWorkFlows", "Workflow");}catch{}
					goto LogicalEnd;
				}
			}

			// Every path ends here, and any result other than 1 is returned as -1.
			LogicalEnd :

			if(iRetVal != 1)
				return -1;
			else
				return iRetVal;
		}

		#endregion
	}
}
