/*
 * Fills the next-stage tree list (xtlNextStages) and its resources for the objects selected in a
 * grid view, in one of two modes chosen by the form field iBypass. When iBypass is 1 it stamps the
 * loaded display stages with one run ID, filters them by link type, adds a stage row for selected
 * runs that lack one, loads resources, snapshots the display set into oDsNextStages and moves
 * iBypass to 2, or to 0 when a display stage is listed in sNextStageIds. Otherwise it commits tree
 * edits, merges them into oDsNextStages, copies edited resource sequence and plan dates, requests
 * next stages per selected row and rebinds the tree. It shares form state with GetNextStages,
 * GetNextStageResources, UpdateCC and UpdateSequence.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Card;

namespace Workflow
{
	public partial class frmBulkRoute : System.Windows.Forms.Form
	{
		//Codes Added for Bug 92185 on 11/07/2012 START

		private void ShowNextStages(DevExpress.XtraGrid.Views.Base.ColumnView oView,int[] iSelRowCount)
		{
			// Starts at -1; the callers' checks treat 1 as success.
			int iRetVal=(-1);
			int iRun_ID=0;
			int iObj_ID=0;
			int iWF_ID0=0;					
			int iSTAGE_ID0=0;
			int iCond_ID=0;
			int iLinkType=0;

			int iSqlLinkType=0;

			string sStageName=string.Empty;
			string sObject_Type=string.Empty;
			string sMsg=string.Empty;
			//Codes Added for Bug 92185 on 11/07/2012 END
            
			//Code Added For Bug 11878 on 30/07/2012 START
			int iCheckNextStage=0;
			//Code Added For Bug 11878 on 30/07/2012 END
			try
			{
				//Code Added For Bug 11878 on 30/07/2012 - The loading wait cursor displayed to the user
                Cursor.Current = Cursors.WaitCursor;

				
				// Commits any pending cell edit in the resource tree so its bound data holds the
				// current values before anything reads it.
				xtlRes.PostEditor();
				xtlRes.EndCurrentEdit();
				if(iBypass==1)
				{
					#region "RUN for all is there"
					// The columns are added only when missing, so a repeated call does not fail on
					// duplicate column names.
					if(oDsDisplayNextStages.Tables[0].Columns.Contains("RUN_ID")==false)
					{
						oDsDisplayNextStages.Tables[0].Columns.Add("RUN_ID",typeof(int));
					}
					if(oDsDisplayNextStages.Tables[0].Columns.Contains("SELECTED")==false)
					{
						oDsDisplayNextStages.Tables[0].Columns.Add("SELECTED",typeof(int));
					}

					// The run ID comes from the first row of oDsNextStages, else from
					// oDsBulkRoute; if both are empty it stays 0 and every row gets RUN_ID 0.
					if(oDsNextStages!=null && oDsNextStages.Tables.Count>0 && oDsNextStages.Tables[0].Rows.Count>0)
					{
						iRun_ID=System.Convert.ToInt32(oDsNextStages.Tables[0].Rows[0]["RUN_ID"].ToString());
					}
					else
					{
						if(oDsBulkRoute!=null && oDsBulkRoute.Tables.Count>0 && oDsBulkRoute.Tables[0].Rows.Count>0)
						{
							iRun_ID=System.Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["RUN_ID"].ToString());
						}
					}
					foreach(DataRow oDr1 in oDsDisplayNextStages.Tables[0].Rows)
					{
						oDr1["RUN_ID"]=iRun_ID;
						oDr1["SELECTED"]=1;
					}
					#endregion
					if(oDsDisplayNextStages!=null && oDsDisplayNextStages.Tables[0].Rows.Count>0)
					{
						// Writes the form field iStage_ID, which becomes 0 if parsing fails; the
						// resource loop below uses it for every selected run.
						int.TryParse(oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(),out iStage_ID);
						sStageName=oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_NAME"].ToString();
					}

					//Select the TreeList DataView on the basis of the condition stage/normal stage
					if(optDetOk.Checked) iSqlLinkType=0; else iSqlLinkType=1;
					if(oDsDisplayNextStages!=null && oDsDisplayNextStages.Tables.Count>0 && oDsDisplayNextStages.Tables[0].Rows.Count>0)
					{
						// If no row has the requested link type, the first row's LINK_TYPE is used
						// instead. Example: optDetOk unchecked asks for 1, every row has 0, so the
						// filter uses 0 and rows stay visible.
						if (oDsDisplayNextStages.Tables[0].Select("LINK_TYPE=" + iSqlLinkType).Length == 0)
						{
							int.TryParse(oDsDisplayNextStages.Tables[0].Rows[0]["LINK_TYPE"].ToString(), out iSqlLinkType);
						}
						// Code added for performance improvement on 20-Feb-2014
						oDsDisplayNextStages.Tables[0].DefaultView.RowFilter = "RUN_ID =" + iRun_ID + " AND LINK_TYPE =" + iSqlLinkType;
					}
					xtlNextStages.KeyFieldName = "STAGE_Id";
					xtlNextStages.DataSource = oDsDisplayNextStages.Tables[0].DefaultView;
					#region "Get all the destination stages For selected objects"
					DataRow oDr=null;
					int iRoutingId=0;
					// This branch reads the selection from oView itself rather than from
					// iSelRowCount.
					int[] iSelRows=oView.GetSelectedRows();
					DataRow[] oDrRunStages=null;
					//get the link (objects and stages) for drawing the destinatin stages
					foreach(int iRow in iSelRows)
					{
						oDr=oView.GetDataRow(iRow);
						iWF_Team_ID=System.Convert.ToInt32(oDr["WF_TEAM_ID"].ToString());						
						iRun_ID=System.Convert.ToInt32(oDr["RUN_ID"].ToString());						
						iRoutingId=System.Convert.ToInt32(oDr["ROUTING_ID"].ToString());						
						iObj_ID=System.Convert.ToInt32(oDr["OBJECT_ID"].ToString());						
						sObject_Type = oDr["OBJECT_TYPE"].ToString();

						oDrRunStages=oDsDisplayNextStages.Tables[0].Select("RUN_ID =" + iRun_ID);						
						// A selected run with no display row gets a copy of the first row's stage
						// fields under its own run ID, marked selected.
						if(oDsDisplayNextStages.Tables[0].Rows.Count>0 && oDrRunStages.Length==0)
						{
							DataRow oDrNew;
							oDrNew=oDsDisplayNextStages.Tables[0].NewRow();
							oDrNew["STAGE_NAME"]=oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_NAME"];
							oDrNew["STAGE_ID"]=oDsDisplayNextStages.Tables[0].Rows[0]["STAGE_ID"];
							oDrNew["LINK_TYPE"]=iSqlLinkType;
							oDrNew["APPROVAL_OF_STAGE"]=oDsDisplayNextStages.Tables[0].Rows[0]["APPROVAL_OF_STAGE"];
							oDrNew["RUN_ID"]=iRun_ID;
							oDrNew["SELECTED"]=1;
							oDrNew["TIME_ALLOT_NEXT"]=oDsDisplayNextStages.Tables[0].Rows[0]["TIME_ALLOT_NEXT"];
							oDsDisplayNextStages.Tables[0].Rows.Add(oDrNew);
						}

						// Only the result of the last call remains in iRetVal.
						iRetVal=GetNextStageResources(iRun_ID,iStage_ID,ref sMsg);
					}
					#endregion

					// With no display rows, oDsNextStages becomes a DataSet with no tables.
					oDsNextStages=new DataSet();
					if(oDsDisplayNextStages!=null && oDsDisplayNextStages.Tables.Count>0 && oDsDisplayNextStages.Tables[0].Rows.Count>0)
					{
						oDsNextStages=oDsDisplayNextStages.Copy();
					}
					iBypass = 2;
					#region "Check wheather IsForBypassFirstStage is true or not"
					// The loop stops at the first display stage found in sNextStageIds, clearing
					// bBypass and setting iBypass to 0 instead of 2.
					if(sNextStageIds.Count>0 && bIsForBypassFirstStage==false)
					{
						if(oDsDisplayNextStages!=null && oDsDisplayNextStages.Tables.Count>0 && oDsDisplayNextStages.Tables[0].Rows.Count>0)
						{
							for(int iNextSidx=0;iNextSidx<oDsDisplayNextStages.Tables[0].Rows.Count;iNextSidx++)
							{
								if(sNextStageIds.Contains(oDsDisplayNextStages.Tables[0].Rows[iNextSidx]["STAGE_ID"].ToString()))
								{
									bBypass=false;
									iBypass=0;
									break;
								}
							}
						}
					}
					#endregion
				}
				else
				{
					if(xtlNextStages.FocusedNode!=null)
					{
						// Changes for incorporating STAGE_APPROVAL is Parallel mode
						DevExpress.XtraTreeList.Nodes.TreeListNode oNode = xtlNextStages.FocusedNode;
						// For APPROVAL_OF_STAGE 2, UpdateSequence(0) runs once per grid selection;
						// clearing bGridSelection keeps later calls from repeating it.
						if(System.Convert.ToInt32(oNode.GetValue("APPROVAL_OF_STAGE").ToString())== 2)
						{	 
                            if(bGridSelection == true)
							{
								bGridSelection = false ;
								iRetVal=UpdateSequence(0,ref sMsg);	
							}

						}
						xtlNextStages.PostEditor();
						xtlNextStages.EndCurrentEdit();
						// The handler is detached while changes are accepted, so any focus change
						// raised then does not reach xtlNextStages_FocusedNodeChanged.
						xtlNextStages.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(xtlNextStages_FocusedNodeChanged);
						oDsDisplayNextStages.AcceptChanges();
						
						xtlNextStages.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(xtlNextStages_FocusedNodeChanged);

						if(oDsNextStages!=null && oDsNextStages.Tables.Count>0)
						{
							// A key on RUN_ID and STAGE_ID lets the Merge below update matching
							// rows instead of appending duplicates.
							oDsNextStages.Tables[0].PrimaryKey = new DataColumn[] {oDsNextStages.Tables[0].Columns["RUN_ID"],oDsNextStages.Tables[0].Columns["STAGE_ID"]};
						}

						if(oDsDisplayNextStages!=null && oDsDisplayNextStages.Tables.Count>0)
						{
							oDsNextStages.Tables[0].Merge(oDsDisplayNextStages.Tables[0]);
						}
						
					}
					#region "Reject/Update the changes in sequence and planned date of the infostages"
					if(oDsDisplayResources.Tables.Count>0)
					{
						// A result other than 1 ends the method, throwing when UpdateCC supplied a
						// message and returning silently otherwise.
						iRetVal=UpdateCC(ref sMsg);
						if(iRetVal!=1)
						{
							if(sMsg!=string.Empty) throw new Exception(sMsg);
							return;
						}
						// Each row of iResourceAddedRun_Ids holds a run ID and a stage ID; rows
						// whose run ID is 0 are skipped.
						for(int i=0;i<=iResourceAddedRun_Ids.GetUpperBound(0);i++)
						{
							iRun_ID=iResourceAddedRun_Ids[i,0];
							iStage_ID= iResourceAddedRun_Ids[i,1];
							if(iRun_ID!=0)
							{
								DataRow[] oDr=null;
								foreach(DataRow oDr1 in oDsDisplayResources.Tables[0].Rows)
								{
                                    oDr = null;
                                    // Apostrophes are doubled for the Select filter, so ab'c is
                                    // matched as 'ab''c'.
                                    oDr = oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRun_ID + " AND STAGE_ID =" + iStage_ID + " AND LOGIN_NAME = '" + oDr1["LOGIN_NAME"].ToString().Replace("'", "''") + "'");
									if(oDr.Length>0)
									{
										// SEQUENCE is copied only when present, while PLAN_DATE is
										// copied as is, null included.
										if(oDr1["SEQUENCE"]!=System.DBNull.Value)
										{
											oDr[0]["SEQUENCE"]=System.Convert.ToInt32(oDr1["SEQUENCE"].ToString());
										}
										oDr[0]["PLAN_DATE"]=oDr1["PLAN_DATE"];
									}
									oDsNextStageResources.AcceptChanges();
								}
							}
						}
					}
					#endregion

					#region "get the stages for the selected objects"
					DataRow oDr2=null;
					// Both trees are unbound before reloading, and the run list is reset to a
					// single zero pair, which the loop above would skip.
					xtlNextStages.DataSource=null;
					xtlRes.DataSource=null;
					iResourceAddedRun_Ids = new int[1,2];

					// An empty selection or a missing first row ends the method with both trees
					// left unbound.
					if(iSelRowCount.Length==0) return;
					oDr2=oView.GetDataRow(iSelRowCount[0]);
					if(oDr2==null) return;
					// The first selected row's stage and workflow are the reference for the
					// mixed-selection check.
					iSTAGE_ID0=System.Convert.ToInt32(oDr2["STAGE_ID"].ToString());						
					iWF_ID0=System.Convert.ToInt32(oDr2["WF_ID"].ToString());					
					
					foreach(int iRow in iSelRowCount)
					{
						oDr2=oView.GetDataRow(iRow);
						// The team ID tested here is the value from the previous row, or the
						// field's earlier value for the first row, because it is reassigned
						// further down.
						if(System.Convert.ToInt32(oDr2["WF_ID"].ToString())!=iWF_ID0 
							|| (iWF_Team_ID!=1 && System.Convert.ToInt32(oDr2["STAGE_ID"].ToString())!=iSTAGE_ID0))
						{
							iCheckNextStage=1;
						}

						iRun_ID=System.Convert.ToInt32(oDr2["RUN_ID"].ToString());						
						iObj_ID=System.Convert.ToInt32(oDr2["OBJECT_ID"].ToString());						
						sObject_Type = oDr2["OBJECT_TYPE"].ToString();
						iRun_ID=System.Convert.ToInt32(oDr2["RUN_ID"].ToString());						
						iCond_ID=System.Convert.ToInt32(oDr2["IS_COND"].ToString());						
						iWF_Team_ID=System.Convert.ToInt32(oDr2["WF_TEAM_ID"].ToString());						
						// A result other than 1 throws, and the catch below shows the message.
						if (bBypass == false || bIsForBypassFirstStage == true)
						{
						//For Bypass to work this function call should happen only when 
						//bBypass Equals false 
							iRetVal = GetNextStages(iObj_ID, sObject_Type, iRun_ID, iWF_Team_ID, iSTAGE_ID0, iCond_ID, ref sMsg);
							if (iRetVal!=1)
							{
								throw new Exception(sMsg);
							}
						}
							// Resources are loaded for the first stage in oDsNextStages on each
							// row, even when GetNextStages was skipped.
							if(oDsNextStages!=null && oDsNextStages.Tables.Count>0 && oDsNextStages.Tables[0].Rows.Count>0)
							{
								int iRowCnt=System.Convert.ToInt32(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"]);
								GetNextStageResources(iRun_ID,iRowCnt,ref sMsg);
							}
					}
					#endregion

					#region "Select the stages from the NextStages Table for selected objects"
					if(optDetOk.Checked) iLinkType=0; else iLinkType=1;
						// The tree is rebound only when no selected row differed from the first in
						// workflow or stage.
						if(iCheckNextStage==0)
						{
							if(oDsNextStages!=null && oDsNextStages.Tables.Count >0 && oDsNextStages.Tables[0].Rows.Count>0)
							{
								int iSrc_Zid=(-1);//--Bug 4211--
								// A parse failure leaves 0; when the first bulk-route row has team
								// 1, "Unguided Workflow" is shown as "Manual Sending".
								int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(),out iSrc_Zid);
								if(iSrc_Zid==1)
								{
									for(int iidx=0;iidx<oDsNextStages.Tables[0].Rows.Count;iidx++)
									{
										if(oDsNextStages.Tables[0].Rows[iidx]["STAGE_NAME"].ToString()=="Unguided Workflow") oDsNextStages.Tables[0].Rows[iidx]["STAGE_NAME"]="Manual Sending";
									}
								}
								// iRun_ID here is the run of the last selected row processed in
								// the loop.
								oDsNextStages.Tables[0].DefaultView.RowFilter="RUN_ID =" + iRun_ID + " AND LINK_TYPE =" + iLinkType;
								// Code added for performance improvement on 20-Feb-2014
								oDsDisplayNextStages=new DataSet();
								if(oDsNextStages.Tables[0].DefaultView.ToTable().Rows.Count>0)
								{
									// The filtered view is copied into a new DataSet so the tree
									// binds a separate table rather than the view over
									// oDsNextStages.
									oDsDisplayNextStages.Tables.Add(oDsNextStages.Tables[0].DefaultView.ToTable().Copy());
									xtlNextStages.KeyFieldName = "STAGE_Id";
									xtlNextStages.DataSource = oDsDisplayNextStages.Tables[0].DefaultView;
									cmnuRoute.Enabled =true;
									btnDetRoute.Enabled =true;
								}
								else
								{

									if(oDsNextStages.Tables[0].Rows.Count >0)
									{
										// Falls back to every link type for that run when the
										// requested type has no rows.
										oDsNextStages.Tables[0].DefaultView.RowFilter="RUN_ID =" + iRun_ID;
										if(oDsNextStages.Tables[0].DefaultView.ToTable().Rows.Count>0)
										{

										oDsDisplayNextStages.Tables.Add(oDsNextStages.Tables[0].DefaultView.ToTable().Copy());
											xtlNextStages.KeyFieldName = "STAGE_Id";
											xtlNextStages.DataSource = oDsDisplayNextStages.Tables[0].DefaultView;
											cmnuRoute.Enabled =true;
											btnDetRoute.Enabled =true;
										}
									}

									else
									{
										cmnuRoute.Enabled =false;
										btnDetRoute.Enabled =false;
										btnStageSelection.Enabled = false;
									}
									
								}
							}
							else
							{
								// With no next stages, routing from the menu and the button is
								// disabled.
								cmnuRoute.Enabled =false;
								btnDetRoute.Enabled =false;
							}
						}
						//--Bug 4211--
					else
					{
						// A mixed selection disables btnDetFill and clears both display sets,
						// leaving the trees unbound.
						btnDetFill.Enabled = false;
						oDsDisplayNextStages=new DataSet();
						oDsDisplayResources=new DataSet();
					}
					#endregion
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				// A failure while logging is swallowed so it cannot raise a second exception from
				// the handler.
				try
				{
		            oTools.ErrorLog(ex.ToString(),ex.Message,"", this.Name,"Workflow");
				}
				catch
				{
				}
			}
            finally
            {
                // Runs on early returns and errors too, so the wait cursor is always restored.
                Cursor.Current = Cursors.Default;   //Code Added For Bug 11878 on 30/07/2012 - The loading wait cursor displayed to the user
            }
		}
	}
}
