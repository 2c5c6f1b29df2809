/*
 * Bulk-routing form logic that assigns users to a chosen next workflow stage for every selected
 * task row, then checks the approval order those users were given. btnDetFill_Click can stop early
 * when a selected object in the document, task, part or product-structure grid carries an
 * ERROR_MESSAGE in oDsBulkRoute. Otherwise it gets a user set through Search.CommomSearch,
 * rewrites the chosen stage's resources in oDsNextStageResources for each selected run, and
 * rebuilds oDsDisplayResources, which is bound to xtlRes. UpdateSequence works on the same two
 * resource datasets: it checks SEQUENCE and PLAN_DATE values and, on success, copies SEQUENCE into
 * SEQUENCE_ORIGINAL and merges the shown rows back. Both methods write -1 into SEQUENCE_ORIGINAL
 * for a row that has no saved baseline.
 */
#region using directives
using System;
using System.Data;
using System.Windows.Forms;
using System .Xml;
using Microsoft.Win32;
using Shared;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using WMsg;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
#endregion
namespace Workflow
{
	/// <summary>
	/// Summary description for frmBulkRoute.
	/// </summary>
	public partial class frmBulkRoute : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fills the resource list of the next stage picked in xtlNextStages for every row selected
		/// in the focused grid of grdTasks. Any exception, including the condition errors raised
		/// below, ends in the catch, which shows and logs it.
		/// </summary>
		private void btnDetFill_Click(object sender, System.EventArgs e)
		{
			try
			{
				Int32 iValidationRet = -1;
				Int32 iRet = -1;
				string sErr = string.Empty;
				string sConditionErr = string.Empty;
				Int32 iSelRunId = -1;
				Int32 iStageId = -1;
				int iChild = 0;
				int iTeamId = 0;
				int iCount = 0;
				Int32 iIsCond = -1;
				DataSet dsAdd = new DataSet();
				DataRow dr = null; 
				DataRow[] drRes = null;
				DataRow dRow = null;
				string sOrderId = string.Empty;

				DevExpress.XtraGrid.Views.Grid.GridView dv = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
				int[] iRowHandle = dv.GetSelectedRows();
				// Holds one (RUN_ID, chosen STAGE_ID) pair per selected row. It is sized from the
				// selection count and filled in the same order in the loop over iRowHandle.
				iResourceAddedRun_Ids = new Int32[dv.GetSelectedRows().Length, 2];
				Search.CommomSearch oUser = new Search.CommomSearch(ref oTools);
				cWorkFlow oWorkFlow			= null;
				Nucleus_GateWay.cSecurity oSecurity  = new Nucleus_GateWay.cSecurity(ref oTools);
				NucleusEnumerators.ReturnCode_Nucleus iProcResult =NucleusEnumerators.ReturnCode_Nucleus.UnKnown;
				NucleusEnumerators.SecurityAccess enmSecurityAccess = NucleusEnumerators.SecurityAccess.NoAccess;
				Boolean bErrMsg = false;
				oWorkFlow		= new cWorkFlow(ref oTools );

                DataRow drObj = null;
                int iObjId = 0;
                DataRow[] da = null;
                // Scans the selected document rows and keeps the first non-empty ERROR_MESSAGE
                // that oDsBulkRoute holds for their OBJECT_ID. The same scan is repeated below for
                // tasks, parts and product structures.
                if (gridViewDocument.SelectedRowsCount != 0)
                {
                    int[] Rowhandle2 = gridViewDocument.GetSelectedRows();
                    for (int i = 0; i < Rowhandle2.Length; i++)
                    {
                        drObj = gridViewDocument.GetDataRow(Rowhandle2[i]);
                        iObjId = Convert.ToInt32(drObj["OBJECT_ID"].ToString());
                        da = oDsBulkRoute.Tables[0].Select("OBJECT_ID=" + iObjId);
                        if (da != null)
                        {
                            if (da[0]["ERROR_MESSAGE"].ToString().Length > 0)
                            {
                                sConditionErr = da[0]["ERROR_MESSAGE"].ToString();
                                break;
                            }
                        }
                    }
                }
                // bErrMsg becomes true only when every bulk row shares the first row's ORDER_ID.
                // For example, three rows all with ORDER_ID 7 select 3 rows out of 3. The order id
                // is then handed to the user search. Rows[0] is read here, so the table must hold
                // at least one row.
                if (oDsBulkRoute.Tables[0].Columns.Contains("ORDER_ID"))
                {
                    sOrderId = oDsBulkRoute.Tables[0].Rows[0]["ORDER_ID"].ToString();
                    if (sOrderId != string.Empty)
                    {
                        DataRow[] drOrderIds = oDsBulkRoute.Tables[0].Select("ORDER_ID=" + sOrderId);
                        if (drOrderIds.Length == oDsBulkRoute.Tables[0].Rows.Count)
                            bErrMsg = true;
                    }
                }

                // iRet is still -1 at this point, so the test depends only on the object type and
                // the error text. Both the short code and the display name are accepted, because
                // the mapping further down overwrites sObject with the display name, for example
                // "Documents", whose upper case is "DOCUMENTS".
                if ((sObject.ToUpper() == "DOC" && iRet < 0 && sConditionErr.Length > 0 )
                    || (sObject.ToUpper() == "DOCUMENTS" && iRet < 0 && sConditionErr.Length > 0 ))
                {
                    throw new ApplicationException(sConditionErr);
                }


                if (gridViewTask.SelectedRowsCount != 0)
                {
                    int[] Rowhandle2 = gridViewTask.GetSelectedRows();
                    for (int i = 0; i < Rowhandle2.Length; i++)
                    {
                        drObj = gridViewTask.GetDataRow(Rowhandle2[i]);
                        iObjId = Convert.ToInt32(drObj["OBJECT_ID"].ToString());
                        da = oDsBulkRoute.Tables[0].Select("OBJECT_ID=" + iObjId);
                        if (da != null)
                        {
                            if (da[0]["ERROR_MESSAGE"].ToString().Length > 0)
                            {
                                sConditionErr = da[0]["ERROR_MESSAGE"].ToString();
                                break;
                            }
                        }
                    }
                }

                if ((sObject.ToUpper() == "TSK" && iRet < 0 && sConditionErr.Length > 0)
                    || (sObject.ToUpper() == "TASKS" && iRet < 0 && sConditionErr.Length > 0))
                {
                    throw new ApplicationException(sConditionErr);
                }

                if (gridViewPart.SelectedRowsCount != 0)
                {
                    int[] Rowhandle2 = gridViewPart.GetSelectedRows();
                    for (int i = 0; i < Rowhandle2.Length; i++)
                    {
                        drObj = gridViewPart.GetDataRow(Rowhandle2[i]);
                        iObjId = Convert.ToInt32(drObj["OBJECT_ID"].ToString());
                        da = oDsBulkRoute.Tables[0].Select("OBJECT_ID=" + iObjId);
                        if (da != null)
                        {
                            if (da[0]["ERROR_MESSAGE"].ToString().Length > 0)
                            {
                                sConditionErr = da[0]["ERROR_MESSAGE"].ToString();
                                break;
                            }
                        }
                    }
                }
                if ((sObject.ToUpper() == "PRT" && iRet < 0 && sConditionErr.Length > 0)
                    || (sObject.ToUpper() == "PARTS" && iRet < 0 && sConditionErr.Length > 0))
                {
                    throw new ApplicationException(sConditionErr);
                }

                if (gridViewBOM.SelectedRowsCount != 0)
                {
                    int[] Rowhandle2 = gridViewBOM.GetSelectedRows();
                    for (int i = 0; i < Rowhandle2.Length; i++)
                    {
                        drObj = gridViewBOM.GetDataRow(Rowhandle2[i]);
                        iObjId = Convert.ToInt32(drObj["OBJECT_ID"].ToString());
                        da = oDsBulkRoute.Tables[0].Select("OBJECT_ID=" + iObjId);
                        if (da != null)
                        {
                            if (da[0]["ERROR_MESSAGE"].ToString().Length > 0)
                            {
                                sConditionErr = da[0]["ERROR_MESSAGE"].ToString();
                                break;
                            }
                        }
                    }
                }
                if ((sObject.ToUpper() == "BOM" && iRet < 0 && sConditionErr.Length > 0)
                    || (sObject.ToUpper() == "PRODUCT STRUCTURES" && iRet < 0 && sConditionErr.Length > 0))
                {
                    throw new ApplicationException(sConditionErr);
                }




                // Turns the OBJECT_TYPE code of the first bulk row into the display name kept in
                // sObject. A code not in the list is kept unchanged.
                if (oDsBulkRoute != null)
                {
                    if ((oDsBulkRoute.Tables.Count > 0) && (oDsBulkRoute.Tables[0].Rows.Count > 0))
                    {

                        sObject = oDsBulkRoute.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
                        if (sObject.Length > 0 && sObject != string.Empty)
                        {
                            if (sObject.ToUpper() == "DOC")
                                sObject = "Documents";
                            else if (sObject.ToUpper() == "TSK")
                                sObject = "Tasks";
                            else if (sObject.ToUpper() == "PRT")
                                sObject = "Parts";
                            else if (sObject.ToUpper() == "BOM")
                                sObject = "Product Structures";
                            else if (sObject.ToUpper() == "DCR")
                                sObject = "Change Requests";
                            else if (sObject.ToUpper() == "DCN")
                                sObject = "Change Notes";
                            else if (sObject.ToUpper() == "MOM")
                                sObject = "Minutes of Meetings";
                        }

                    }
                }

				// Without a selected next-stage node the handler returns quietly. The node
				// supplies the run and stage that all new resources are attached to, and the team
				// id comes from the first bulk row.
				if(xtlNextStages.Selection.Count>0)
				{
					iSelRunId = Convert.ToInt32(xtlNextStages.Selection[0].GetValue("RUN_ID").ToString());
					iChild = iSelRunId;
					iStageId = Convert.ToInt32(xtlNextStages.Selection[0].GetValue("STAGE_ID").ToString());
					iTeamId = Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
				}
				else
					return;

                // An empty display dataset takes the schema of oDsNextStageResources, so the copy
                // below has the resource columns.
                if (oDsDisplayResources.Tables.Count == 0)
                {
                    oDsDisplayResources = oDsNextStageResources.Clone();
                }

                // The user search origin depends on the stage type. Type 3 uses origin 0, and
                // every other type uses 1.
                if (iStage_Type == 3)
                {
                    oUser.IUserOrigin = 0;
                }
                else
                {
                    oUser.IUserOrigin = 1;
                }

				// The users already shown are the starting set for the search. They are keyed by
				// LOGIN_NAME so a login appears once, and RUN_ID and STAGE_ID are dropped so the
				// set is not tied to one run or stage.
				dsAdd = oDsDisplayResources.Copy();
				dsAdd.Tables[0].PrimaryKey = new DataColumn[] {dsAdd.Tables[0].Columns["LOGIN_NAME"]};
				dsAdd.Tables[0].Columns.Remove("RUN_ID");
				dsAdd.Tables[0].Columns.Remove("STAGE_ID");
                dsAdd.AcceptChanges();
				// With exactly one selected row, the object-aware overload of Get_SelectUsers gets
				// that row's OBJECT_ID and type. Types other than TSK and DOC are passed as BOM. A
				// result other than 1 shows sErr only when it has text, and the fill goes on with
				// dsAdd either way.
				if(iRowHandle != null && iRowHandle.Length == 1)
				{
                    DataRow drSelRow = dv.GetDataRow(iRowHandle[0]);
					int iId = -1;
                    string sObjType=drSelRow["OBJECT_TYPE"].ToString();
                    Int32.TryParse(drSelRow["OBJECT_ID"].ToString(), out iId);
                    Shared.Enumerators.ObjectType enmObjType;
                    if (sObjType == "TSK")
                        enmObjType = Shared.Enumerators.ObjectType.TSK;
                    else if (sObjType == "DOC")
                        enmObjType = Shared.Enumerators.ObjectType.DOC;
                    else
                        enmObjType = Shared.Enumerators.ObjectType.BOM;

                    if (bErrMsg)
                        oUser.iOrderIds = oTools.ConvertToInt(sOrderId);
					iRet = oUser.Get_SelectUsers(iId,-2,enmObjType ,false, ref dsAdd, ref sErr);
					if(iRet != 1)
					{
						if(sErr.Length>0)
                            MessageBox.Show(sErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
				}
				else
				{
                    // With several selected rows, or none, the general overload is used instead,
                    // with no object id.
                    if (bErrMsg)
                        oUser.iOrderIds = oTools.ConvertToInt(sOrderId);
                    if (dsAdd.Tables[0].Columns.Contains("RUN_ID"))
                        dsAdd.Tables[0].Columns.Remove("RUN_ID");
                    if (dsAdd.Tables[0].Columns.Contains("STAGE_ID"))
                        dsAdd.Tables[0].Columns.Remove("STAGE_ID");
                    iRet = oUser.Get_SelectUsers(ref dsAdd, ref sErr, false, null);
                    if (iRet != 1)
                    {
                        if (sErr.Length > 0)
                            MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

				}
                // Get_SelectUsers receives dsAdd by reference, so the key and the column removals
                // are applied again to whatever table came back.
                dsAdd.Tables[0].PrimaryKey = new DataColumn[] { dsAdd.Tables[0].Columns["LOGIN_NAME"] };
                if (dsAdd.Tables[0].Columns.Contains("RUN_ID"))
                    dsAdd.Tables[0].Columns.Remove("RUN_ID");
                if (dsAdd.Tables[0].Columns.Contains("STAGE_ID"))
                    dsAdd.Tables[0].Columns.Remove("STAGE_ID");
                dsAdd.AcceptChanges();
				Cursor.Current = Cursors.WaitCursor;
				if(dsAdd != null)
				{
					if (dsAdd.Tables.Count > 0)
					{
						iCount=0;
						// A row whose ROW_STATUS is "D" is removed without advancing iCount,
						// because the next row moves into that index. For example, rows [A(D), B]
						// remove A at 0 and then process B at 0. Each kept row gets STATUS 1, and
						// a blank CC_USER becomes 0.
						while (iCount < dsAdd.Tables[0].Rows.Count)
						{
                            if (dsAdd.Tables[0].Rows[iCount]["ROW_STATUS"].ToString() == "D")
							{
								dsAdd.Tables[0].Rows.Remove(dsAdd.Tables[0].Rows[iCount]);
								continue;
							}
                            if (dsAdd.Tables[0].Rows[iCount]["CC_USER"].ToString().Trim().Length == 0)
							{
                                dsAdd.Tables[0].Rows[iCount]["CC_USER"] = 0;
							}
                            dsAdd.Tables[0].Rows[iCount]["STATUS"] = 1;
							iCount ++;
						}

						iCount=0;
                        DataRow[] drStage = null;
						Int32 iStageRunId = -1;
						string sObjectType	= String.Empty;
						Int32 iObjectId		= -1;
						Int32 iWFTeamId	= -1;
						Int32 iStageId2	= -1;

                        // The RUN_ID and STAGE_ID key makes the Merge of the shown stages update
                        // matching rows instead of appending second copies of them.
                        oDsNextStages.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStages.Tables[0].Columns["RUN_ID"], oDsNextStages.Tables[0].Columns["STAGE_ID"] };
                        
                        if (oDsDisplayNextStages != null)
                        {
                            if (oDsDisplayNextStages.Tables.Count > 0)
                            {
                                if (oDsDisplayNextStages.Tables[0].Rows.Count > 0)
                                {
                                    oDsNextStages.Tables[0].Merge(oDsDisplayNextStages.Tables[0]);
                                }
                            }
                        }
                        DateTime datetime = DateTime.Now;

                        // Each selected task row is processed in turn, and its run id is recorded
                        // with the stage picked in xtlNextStages.
                        foreach (int ihandle in iRowHandle)
                        {
                            dr = dv.GetDataRow(ihandle);
                            iResourceAddedRun_Ids[iCount, 0] = Convert.ToInt32(dr["RUN_ID"].ToString());
                            iResourceAddedRun_Ids[iCount, 1] = iStageId;
                            iCount++;
                            drStage = oDsNextStages.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString());
                            // When oDsNextStages has no row for this run yet, GetNextStages is
                            // called with the row's object, team, stage and IS_COND values. A
                            // result other than 1 throws sErr.
                            if (drStage.Length == 0)
                            {
                                iStageRunId = Convert.ToInt32(dr["RUN_ID"].ToString());
                                iObjectId = Convert.ToInt32(dr["OBJECT_ID"].ToString());
                                sObjectType = dr["OBJECT_TYPE"].ToString();
                                iWFTeamId = Convert.ToInt32(dr["WF_TEAM_ID"].ToString());
                                iStageId2 = Convert.ToInt32(dr["STAGE_ID"].ToString());
                                iIsCond = Convert.ToInt32(dr["IS_COND"].ToString());
                                iRet = GetNextStages(iObjectId, sObjectType, iStageRunId, iWFTeamId, iStageId2, iIsCond, ref sErr);
                                if (iRet != 1)
                                    throw new Exception(sErr);
                            }
                                // The body runs only if this run has a row for the chosen stage.
                                // Existing resources of that stage are removed unless
                                // LOCK_SEQUENCE is 1, with a null read as 0. Only locked entries
                                // therefore survive next to the users added below.
                                foreach (DataRow dRows in oDsNextStages.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString() + " AND STAGE_ID=" + iStageId.ToString()))
                                {
                                    drRes = oDsNextStageResources.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString() + " AND STAGE_ID=" + iStageId.ToString());
                                    if (drRes.Length != 0)
                                    {
                                        foreach (DataRow dRowsRes in drRes)
                                        {
                                            if (dRowsRes["LOCK_SEQUENCE"] == DBNull.Value)
                                                dRowsRes["LOCK_SEQUENCE"] = 0;

                                            if (Convert.ToInt32(dRowsRes["LOCK_SEQUENCE"].ToString()) != 1)
                                            {
                                                oDsNextStageResources.Tables[0].Rows.Remove(dRowsRes);
                                            }
                                        }
                                    }
                                    // The run's other stages whose SELECTED is not 1 are joined
                                    // into an IN list; stages 4 and 9 give "IN(4,9)". When bBypass
                                    // is set, their resources get STATUS 0.
                                    DataRow[] drRemainStages = oDsNextStages.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString() + " AND SELECTED<>1");
                                    if (drRemainStages.Length != 0)
                                    {
                                        string sStageIds = string.Empty;
                                        for (int iStageCnt = 0; iStageCnt < drRemainStages.Length; iStageCnt++)
                                        {
                                            sStageIds = sStageIds + drRemainStages[iStageCnt]["STAGE_ID"].ToString() + ",";

                                        }
                                        sStageIds = sStageIds.TrimEnd(',');
                                        DataRow[] drRemResources = oDsNextStageResources.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString() + " AND STAGE_ID IN(" + sStageIds + ")");
                                        if (drRemResources.Length != 0)
                                        {
                                            foreach (DataRow drRemResL in drRemResources)
                                            {
                                                if (bBypass == true)
                                                {
                                                    drRemResL["STATUS"] = 0;
                                                }
                                            }
                                        }
                                        oDsNextStageResources.AcceptChanges();
                                    }


                                    oDsNextStageResources.AcceptChanges();
                        
                                    // Adds each picked user who is not yet on this run and stage.
                                    // The login name goes through oTools.CompileSQL before it is
                                    // quoted into the filter.
                                    foreach (DataRow drAdd in dsAdd.Tables[0].Rows)
                                    {
                                        drRes = oDsNextStageResources.Tables[0].Select("RUN_ID=" + dr["RUN_ID"].ToString() + " AND STAGE_ID=" + iStageId.ToString() + " AND LOGIN_NAME ='" + oTools.CompileSQL(drAdd["LOGIN_NAME"].ToString()) + "'");
                                        if (drRes.Length == 0)
                                        {
                                            // This lookup overwrites iSelRunId with the RUN_ID of
                                            // the first resource row.
                                            if (oDsNextStageResources != null)
                                                if (oDsNextStageResources.Tables.Count > 0)
                                                    if (oDsNextStageResources.Tables[0].Rows.Count > 0)
                                                        Int32.TryParse(oDsNextStageResources.Tables[0].Rows[0]["RUN_ID"].ToString(), out iSelRunId);
                                            dRow = oDsNextStageResources.Tables[0].NewRow();
                                            dRow["RUN_ID"] = dr["RUN_ID"].ToString();
                                            dRow["STAGE_ID"] = iStageId;
                                            dRow["LOGIN_NAME"] = drAdd["LOGIN_NAME"];
                                            dRow["USER_NAME"] = drAdd["USER_NAME"];
                                            dRow["SEQUENCE"] = drAdd["SEQUENCE"];
                                            // A missing SEQUENCE_ORIGINAL is stored as -1, the
                                            // same marker UpdateSequence writes for a row without
                                            // a baseline.
                                            if (drAdd["SEQUENCE_ORIGINAL"] == DBNull.Value)
                                            {
                                                dRow["SEQUENCE_ORIGINAL"] = -1;
                                            }
                                            else
                                            {
                                                dRow["SEQUENCE_ORIGINAL"] = drAdd["SEQUENCE_ORIGINAL"];
                                            }
                                            dRow["LOCK_SEQUENCE"] = drAdd["LOCK_SEQUENCE"];
                                            // Only non-CC users (CC_USER 0) get a PLAN_DATE. The
                                            // user's own date is used, or the task row's date when
                                            // the user has none and the task has one. For example,
                                            // a task due on a set date with a blank user date
                                            // gives the user the task's date.
                                            if (oTools.ConvertToInt(drAdd["CC_USER"].ToString()) == 0)
                                            {
                                                if (dr["PLAN_DATE"] != DBNull.Value && drAdd["PLAN_DATE"] == DBNull.Value)
                                                {
                                                    dRow["PLAN_DATE"] = dr["PLAN_DATE"];
                                                }
                                                else
                                                    dRow["PLAN_DATE"] = drAdd["PLAN_DATE"];
                                            }

                                            dRow["ROW_STATUS"] = drAdd["ROW_STATUS"];
                                            dRow["USERDISABLED"] = 0;
                                            dRow["CC_USER"] = drAdd["CC_USER"];
                                            dRow["STATUS"] = drAdd["STATUS"];
                                            oDsNextStageResources.Tables[0].Rows.Add(dRow);
                                        }
                                    }
                                }
                                oDsNextStageResources.AcceptChanges();
                          
                        }
                        // The display set is rebuilt with only the resources of the run taken from
                        // the next-stage node (iChild) and the chosen stage. With several selected
                        // tasks, only that one run's list is shown.
                        oDsDisplayResources = oDsNextStageResources.Clone();

                        oDsDisplayResources.Merge(oDsNextStageResources.Tables[0].Select("RUN_ID=" + iChild + " AND STAGE_ID=" + iStageId.ToString()));
					
						ShowResources();
                        xtlRes.KeyFieldName = "LOGIN_NAMe";
						xtlRes.DataSource	= oDsDisplayResources.Tables[0].DefaultView;
                        DataRow drSelectedRow = null;

                        // PlannedDateResources is called with the first selected row and the whole
                        // selection. The run id passed by reference starts at 0.
                        DevExpress.XtraGrid.Views.Base.ColumnView grdView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                        int[] SelectedRows = dv.GetSelectedRows();
                        
                        if (SelectedRows != null)
                        {
                            if (SelectedRows.Length > 0)
                            {
                                drSelectedRow = grdView.GetDataRow(SelectedRows[0]);
                                int iRunId = 0;
                                PlannedDateResources(grdView, SelectedRows, ref drSelectedRow, ref iRunId);
                            }
                        }
                       
						((Control)xtlRes).Refresh();
					}
				}
			}
			catch(Exception ex)
			{
				// Logging runs after the message box, and a failure while logging is swallowed so
				// that it cannot replace the error already shown.
				MessageBox.Show(ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
				}
				catch
				{}
			}
			finally
			{
				// The wait cursor set before the resource loop is reset on every exit path.
				Cursor.Current = Cursors.Default;
			}
		}
		/// ********************************************************************************
		/// <summary>
		/// This function modifies the sequence when user changes checked or unchecked details
		/// </summary>
        private int UpdateSequence(int ValidatingFromRouting,ref string sErr)
        {
	
		    // UpdateSequence returns 1 when validation passes and -1 otherwise. A missing-sequence
		    // failure puts M_6719 in sErr. A plan-date failure shows M_2371 directly and leaves
		    // sErr unchanged.
		    string[] sLoginField                       = new string[1];
			string[] sUserField                        = new string[2];
            string[] sNumField                         = new string[1];
			string sNum                           = string.Empty;
			int iReturnVal                        = -1;
			int iCount                            = 0;
			int iInnerCnt                         = 0;
            DataRow[] dr                          = null;
            DataRow[] drSequence                  = null;

            int iSeq=0;

            try
            {
            // A row with a SEQUENCE but no SEQUENCE_ORIGINAL gets -1, so the filter strings built
            // from these columns below always have a number to insert.
            foreach (DataRow drOrg in oDsNextStageResources.Tables[0].Rows)
            {

                if (drOrg["SEQUENCE"] != DBNull.Value)
                {
                    if (drOrg["SEQUENCE_ORIGINAL"] == System.DBNull.Value || drOrg["SEQUENCE_ORIGINAL"].ToString() == string.Empty)
                    {
                        drOrg["SEQUENCE_ORIGINAL"] = -1;
                    }
                }
            }


            oDsNextStageResources.AcceptChanges();

            // The key RUN_ID, STAGE_ID, LOGIN_NAME and CC_USER lets one login appear once as an
            // approver and once as a CC user on the same stage. It also makes the Merges below
            // update rows with that key rather than add copies.
            oDsNextStageResources.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStageResources.Tables[0].Columns["RUN_ID"], oDsNextStageResources.Tables[0].Columns["STAGE_ID"], oDsNextStageResources.Tables[0].Columns["LOGIN_NAME"], oDsNextStageResources.Tables[0].Columns["CC_USER"] };
            oDsNextStageResources.AcceptChanges();
            // Ends the open edit in xtlRes and posts it to its data source, so that
            // oDsDisplayResources holds the value still being typed before it is read.
            xtlRes.EndCurrentEdit();
            xtlRes.PostEditor();
            oDsDisplayResources.AcceptChanges();

            // A value of 1 checks every selected task run against oDsNextStageResources. Any other
            // value checks only the rows shown in oDsDisplayResources.
            if (ValidatingFromRouting == 1)
            {
                DevExpress.XtraGrid.Views.Base.ColumnView dv = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                int[] iRowHandle = dv.GetSelectedRows();               
                DataRow dRow = null;
                Int32 iRunId = 0, iStageId = 0;
                int iIsRoute = 0;
                DataRow[] drSequenceCheck = null;
                int iSeqLnt = 0;

                // The OK option selects stage links of LINK_TYPE 0, and any other choice selects
                // LINK_TYPE 1. Only stages marked SELECTED 1 are validated.
                if (optDetOk.Checked == true)
                    iIsRoute = 0;
                else
                    iIsRoute = 1;

                foreach (int ihandle in iRowHandle)
                {
                    dRow = dv.GetDataRow(ihandle);
                    iRunId = Convert.ToInt32(dRow["RUN_ID"].ToString());

                     foreach (DataRow drValidStage in oDsNextStages.Tables[0].Select("RUN_ID =" + iRunId + " AND LINK_TYPE =" + iIsRoute + " AND SELECTED =1"))
                     {
                         // Only stages whose APPROVAL_OF_STAGE is 2 have their approver order
                         // checked.
                         if (Convert.ToInt32(drValidStage["APPROVAL_OF_STAGE"].ToString()) == 2)
                         {
                             iStageId = Convert.ToInt32(drValidStage["STAGE_ID"].ToString());

                            foreach (DataRow drValidRes in oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iStageId + " AND CC_USER=0"))
                            {                              
                                if (drValidRes["SEQUENCE"] != DBNull.Value)
                                {
                                    if (drValidRes["SEQUENCE_ORIGINAL"] == DBNull.Value)
                                    {
                                        drValidRes["SEQUENCE_ORIGINAL"] = -1;
                                    }
                                    iSeqLnt = Convert.ToInt32(drValidRes["SEQUENCE"].ToString());
                                    // An approver with a higher SEQUENCE must not have an earlier
                                    // PLAN_DATE. For example, sequence 1 due on the 10th and
                                    // sequence 2 due on the 5th fails and returns -1. Rows with an
                                    // empty date on either side are skipped.
                                    drSequenceCheck = oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iStageId + " AND SEQUENCE>" + iSeqLnt + " AND CC_USER=0");
                                    if (drSequenceCheck.Length != 0)
                                    {
                                        foreach (DataRow drPlanDate in drSequenceCheck)
                                        {
                                            if (drPlanDate["PLAN_DATE"].ToString() != string.Empty && drValidRes["PLAN_DATE"].ToString() != string.Empty)
                                            {
                                                if (Convert.ToDateTime(drPlanDate["PLAN_DATE"].ToString()) < Convert.ToDateTime(drValidRes["PLAN_DATE"].ToString()))
                                                {
                                                    MessageBox.Show(MsgManager.GetMessage("M_2371"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    return iReturnVal;
                                                }
                                            }

                                        }

                                    }
                                }

                                // When a stage has more than one non-CC approver, each of them
                                // needs a SEQUENCE. A missing one puts M_6719 in sErr and returns
                                // -1 without a message box.
                                foreach (DataRow drUserRes in oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iStageId + " AND CC_USER =0"))
                                {
                                    if (oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iStageId + " AND CC_USER =0").Length > 1)
                                    {
                                        if (drUserRes["SEQUENCE"] == DBNull.Value && ValidatingFromRouting == 1)
                                        {
                                            sErr = MsgManager.GetMessage("M_6719");
                                            iReturnVal = -1;
                                            return iReturnVal;
                                        }
                                    }
                                }

                                // Once the stage passes, the current SEQUENCE of every resource on
                                // it, CC users included, becomes the saved baseline.
                                foreach (DataRow drStageRes in oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iStageId))
                                {
                                    drStageRes["SEQUENCE_ORIGINAL"] = drStageRes["SEQUENCE"];
                                }

                                oDsNextStageResources.AcceptChanges();
                            }
                         }
                     }

                  }
            }
            else
            {
                // Having nothing shown counts as success.
                if (oDsDisplayResources == null)
                    return 1;
                if (oDsDisplayResources.Tables.Count == 0)
                    return 1;
                if (oDsDisplayResources.Tables[0] != null)
                {
                    if (oDsDisplayResources.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drPlanDates in oDsDisplayResources.Tables[0].Rows)
                        {
                            if (drPlanDates["SEQUENCE"] != DBNull.Value)
                            {
                                if (drPlanDates["SEQUENCE_ORIGINAL"] == DBNull.Value)
                                {
                                    drPlanDates["SEQUENCE_ORIGINAL"] = -1;
                                }
                                iSeq = Convert.ToInt32(drPlanDates["SEQUENCE"].ToString());
                                // In this branch the later-sequence search covers every shown row,
                                // CC users included. On a date conflict the shown edits are still
                                // accepted and merged into oDsNextStageResources before -1 is
                                // returned.
                                drSequence = oDsDisplayResources.Tables[0].Select("SEQUENCE>" + iSeq);
                                if (drSequence.Length != 0)
                                {
                                    foreach (DataRow drPlanDate in drSequence)
                                    {
                                        if (drPlanDate["PLAN_DATE"].ToString() != string.Empty && drPlanDates["PLAN_DATE"].ToString() != string.Empty)
                                        {
                                            if (Convert.ToDateTime(drPlanDate["PLAN_DATE"].ToString()) < Convert.ToDateTime(drPlanDates["PLAN_DATE"].ToString()))
                                            {
                                                MessageBox.Show(MsgManager.GetMessage("M_2371"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                oDsDisplayResources.Tables[0].AcceptChanges();
                                                oDsNextStageResources.Tables[0].Merge(oDsDisplayResources.Tables[0]);
                                                oDsNextStageResources.AcceptChanges();
                                                return iReturnVal;
                                            }
                                        }
                                    }

                                }
                            }


                        }
                    }

                }
                // The sequence-sharing check runs only when more than one user is shown.
                foreach (DataRow drCheckRow in oDsDisplayResources.Tables[0].Rows)
	            {
                    if (oDsDisplayResources.Tables[0].Rows.Count > 1)
                    {
                        if (ValidatingFromRouting == 1 && drCheckRow["SEQUENCE"] == DBNull.Value)
                        {
                            if (drCheckRow["CC_USER"].ToString() == "0")                          
                            {
                                sErr = MsgManager.GetMessage("M_6719");
                                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                iReturnVal = -1;
                                return iReturnVal;
                            }
                        }
                        
                        if (drCheckRow["SEQUENCE"] != DBNull.Value)
                        {

                            // Finds the non-CC rows that share this row's SEQUENCE. The two
                            // SEQUENCE_ORIGINAL tests together admit any row whose baseline holds
                            // a value.
                            drSequence = oDsDisplayResources.Tables[0].Select("SEQUENCE =" + drCheckRow["SEQUENCE"].ToString() + " AND CC_USER =0 AND(SEQUENCE_ORIGINAL <>" + drCheckRow["SEQUENCE_ORIGINAL"].ToString() + " OR SEQUENCE_ORIGINAL =" + drCheckRow["SEQUENCE_ORIGINAL"].ToString() + ")");
                            if (drSequence.Length != 0)
                            {
                                int iCnt = 0;
                                for (iCnt = 0; iCnt < drSequence.Length; iCnt++)
                                {
                                    // The check fails when exactly one of the two rows has
                                    // SEQUENCE equal to its baseline. For example, row A at 2 with
                                    // baseline 2 and row B moved to 2 from baseline 3 compare true
                                    // with false. The check passes when both rows are unchanged or
                                    // both were changed.
                                    if (!(drCheckRow["SEQUENCE"].ToString() == drCheckRow["SEQUENCE_ORIGINAL"].ToString() == (drSequence[iCnt]["SEQUENCE"].ToString() == drSequence[iCnt]["SEQUENCE_ORIGINAL"].ToString())))
                                    {
                                        sErr = MsgManager.GetMessage("M_6719");
                                        // On that failure, rows at the shared sequence with
                                        // ROW_STATUS 'U' go back to their baseline sequence before
                                        // -1 is returned with M_6719 in sErr.
                                        dr = oDsDisplayResources.Tables[0].Select("SEQUENCE =" + drCheckRow["SEQUENCE"].ToString() + " AND ROW_STATUS ='U'");
                                        iInnerCnt = 0;
                                        for (iInnerCnt = 0; iInnerCnt < dr.Length; iInnerCnt++)
                                        {
                                            dr[iInnerCnt]["SEQUENCE"] = dr[iInnerCnt]["SEQUENCE_ORIGINAL"];
                                        }
                                        oDsDisplayResources.Tables[0].AcceptChanges();
                                        return iReturnVal;
                                    }
                                }
                            }
                        }
                    }
                }

                    // All checks passed, so each shown row's SEQUENCE becomes its new baseline and
                    // the rows are merged back into oDsNextStageResources through the key set
                    // above.
                    foreach (DataRow drAccept in oDsDisplayResources.Tables[0].Rows)
                    {
                        drAccept["SEQUENCE_ORIGINAL"] = drAccept["SEQUENCE"];
                    }

                    oDsDisplayResources.Tables[0].AcceptChanges();

                    oDsNextStageResources.Tables[0].Merge(oDsDisplayResources.Tables[0]);
                    oDsNextStageResources.AcceptChanges();
	
            }
			iReturnVal = 1;
			return iReturnVal;
            }
            catch (Exception ex)
            {
                // An exception returns -1 with its message in sErr. A failure while logging it is
                // swallowed.
                sErr = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                { }
                iReturnVal = -1;
            }
			return iReturnVal;
		}
	}
}
