/*
 * Routes a batch of tasks, documents, parts or BOMs picked in the focused grid view to their next
 * workflow stages in one pass. RouteSelected turns the selection into dsDoc and runs the
 * open-comment and check-out checks. When called with 0, it also folds the edits from the
 * next-stage and resource tree lists into the form-level datasets oDsNextStages and
 * oDsNextStageResources, fetching stages and resources that are not loaded yet. It then gives each
 * object one PROCESS_ID shared by the Nucleus input tables, dsProcessedWF and the help dataset,
 * and chooses Forward_Approve, Recall, Forward or Forward_Bypass. After validating, showing the
 * property, checklist or help dialogs and dispatching, it updates templates and closes the form,
 * with the xtlNextStages FocusedNodeChanged handler detached during the work and reattached in the
 * finally block.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Data.Odbc;
using Lassalle.PrnFlow;

using Utilities;
using Shared;
using Workflow;
using Search;
using WMsg;

using Lassalle.XMLFlow;

namespace Workflow
{
	public partial class frmBulkRoute : System.Windows.Forms.Form
	{
		#region " Functions "

		/// <summary>
		/// An iApprove of 1 selects Forward_Approve. Any other value falls through to Recall,
		/// Forward or Forward_Bypass according to bRecall and bBypass, and only 0 runs the phase
		/// that merges the tree-list edits and loads missing stages and resources. Exceptions
		/// raised anywhere inside are shown in a message box and logged instead of propagating, and
		/// every early return still passes through the finally block.
		/// </summary>
		private void RouteSelected(int iApprove)
		{
			try
			{
				// iReturn carries the status of each helper call. Its starting value is what the
				// Status.Success test before the sending phase sees when iApprove is not 0 and no
				// merge-phase helper has run.
				int iReturn = 1;
				DevExpress.XtraGrid.Views.Base.ColumnView cvDocs = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;

				// Row handles of the rows selected in the focused view. They are used only to pair
				// each selected RUN_ID with a next stage in iResourceAddedRun_Ids.
				int[] iRowIds1 = cvDocs.GetSelectedRows();
				StringBuilder sb = new StringBuilder() ;
				int iInput = 0 ;
				int k = 0 , j = 0 ;
				int iRunId=0 , iUpdStageId = 0 , iTeam = 0 , iStageId = 0 , iIsCond = 0 , iChkSeq = 0 , iObjId = 0;
				int[] iTaskId = new int[1];
				string sMsg = String.Empty;
				string[] sLoginName = new string[1];
				string[] s = null;

				string sObjType = String.Empty;
				string sType = String.Empty;
				string sColumnName = String.Empty;
                string sValidationMsg = String.Empty;

				DataRow[] drSel=null;
				DataRow[] drNextRes=null;
				DataRow[] drRes=null;
				DataRow[] drTempCCRes=null;
				DataRow dr=null;

				// The wait cursor is reset to the default in the finally block, so early returns
				// and exceptions do not leave it showing.
				Cursor.Current = Cursors.WaitCursor;
				DataSet dsSaveRes=new DataSet();
				string sHistory="";

				DataSet dsUpdTem=new DataSet();
				ArrayList alTemplates=new ArrayList();
				string sCurrentDate="";

				int iCheckTemp=-1;
				DataSet dsSetTempAsDrawing=null;
				int iSetTempAsDrawing=-1;
				bool bSetTempAsDrawing=true;
				DataTable dt = new DataTable() ;
				cWorkFlow objWorkFlow = new cWorkFlow (ref oTools);
                bool bMsgDontShow = false;

				bool bClose = false;
				DataSet dsDoc = new DataSet();

				DocumentTools objDocumentTools = new DocumentTools(ref oTools);

				// iInput is the LINK_TYPE of the next-stage links to follow: 0 when optDetOk is
				// checked, otherwise 1. The routing history and the rejection alert further down
				// apply only when it is 0.
				if (optDetOk.Checked)
					iInput = 0;
				else
					iInput = 1;

				// Fills dsDoc with one row per selected object, grouped objects included, keyed on
				// OBJECT_ID. Its first table drives every per-object loop below, so its RUN_ID,
				// STAGE_ID, OBJECT_TYPE and name columns must be present.
				objDocumentTools.GetGridsSelectedObjectsAndGroupedObjects((grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView), "OBJECT_ID", ref dsDoc, "");

				// An empty selection stops here with an information message, before any form-level
				// dataset is changed.
				if (dsDoc == null || dsDoc.Tables.Count <= 0 || dsDoc.Tables[0].Rows.Count <= 0)
				{
					MessageBox.Show(MsgManager.GetMessage("M_17194"), oTools.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// One pair per selected row: RUN_ID in column 0 and a next stage in column 1. The
				// pairs are filled only when next stages are loaded; otherwise they stay zero, and
				// the sequence-copy loop skips run id 0.
				iResourceAddedRun_Ids = new int[cvDocs.GetSelectedRows().Length, 2];
				int iR = 0;
				DataRow drR = null;
				int iS1 = -1;

				if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
				{
					// Every selected run is paired with the STAGE_ID of the first next-stage row.
					// For example, runs 10 and 11 with a first next stage of 5 give {10,5} and
					// {11,5}. If the value does not parse, TryParse leaves iS1 at 0.
					int.TryParse(oDsNextStages.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iS1);
					foreach (int i in iRowIds1)
					{
						drR = cvDocs.GetDataRow(i);
						iResourceAddedRun_Ids[iR, 0] = Convert.ToInt32(drR["RUN_ID"].ToString());
						iResourceAddedRun_Ids[iR, 1] = iS1;
						iR++;
					}
				}


				if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
				{
					// When no next-stage row carries the chosen link type, iInput falls back to
					// the LINK_TYPE of the first row. For example, with the option at 0 but only
					// LINK_TYPE 1 rows, iInput becomes 1.
					if (oDsNextStages.Tables[0].Select("LINK_TYPE=" + iInput).Length == 0)
					{
						int.TryParse(oDsNextStages.Tables[0].Rows[0]["LINK_TYPE"].ToString(), out iInput);
					}
				}

				// The name of the focused view sets sType, used in messages and later branches,
				// and sColumnName, the dsDoc column that names an object in error texts. A view
				// with any other name leaves both empty and skips the open-comment and check-out
				// checks.
				if ((cvDocs as DevExpress.XtraGrid.Views.Base.ColumnView).Name == "gridViewTask")
				{
					sType = "Task";
					sColumnName = "TASK_NAME";
				}
				else if ((cvDocs as DevExpress.XtraGrid.Views.Base.ColumnView).Name == "gridViewDocument")
				{
					sType = "Document";
					sColumnName = "DOC_NO";
				}
				else if ((cvDocs as DevExpress.XtraGrid.Views.Base.ColumnView).Name == "gridViewPart")
				{
					sType = "PRT";
					sColumnName = "PART_NO";
				}
				else if ((cvDocs as DevExpress.XtraGrid.Views.Base.ColumnView).Name == "gridViewBOM")
				{
					sType = "BOM";
					sColumnName = "PART_NO";
				}

				// Only documents and tasks are checked for open comments and check-outs. A failure
				// returns without routing anything, and the message is shown only when the
				// validator supplied one.
				if (sType == "Document" || sType == "Task")
				{
					if (!(objWorkFlow.validateOpenComment(dsDoc, 1, ref sMsg) == (int)Status.Success))
					{
						if (sMsg.Length > 0)
							MessageBox.Show(sMsg, oTools.ApplicationName,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (!(objWorkFlow.validateCheckOut(dsDoc, 1, ref sMsg) == (int)Status.Success))
					{
						if (sMsg.Length > 0)
							MessageBox.Show(sMsg, oTools.ApplicationName,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}

				// With the handler detached, the focus changes caused by posting and merging the
				// tree edits below do not run xtlNextStages_FocusedNodeChanged. The finally block
				// attaches it again.
				xtlNextStages.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(xtlNextStages_FocusedNodeChanged);

				// When the first selected next stage has APPROVAL_OF_STAGE 2, the value still open
				// in the resource tree editor is posted, so a sequence typed into the resources is
				// not lost.
				if (xtlNextStages.Selection.Count > 0
					&& Convert.ToInt32(xtlNextStages.Selection[0].GetValue("APPROVAL_OF_STAGE").ToString()) == 2)
				{
					xtlRes.PostEditor();
				}

				// This merge-and-load phase runs only for iApprove 0. Under any other value,
				// oDsNextStages and oDsNextStageResources are used exactly as they were before
				// this call.
				if (iApprove == 0)
				{
					// Posting the editor and ending the edit push a half-finished cell, such as a
					// SELECTED check box, into oDsDisplayNextStages. Without this, the merge would
					// miss the user's last change.
					xtlNextStages.PostEditor();
					xtlNextStages.EndCurrentEdit();
					oDsDisplayNextStages.AcceptChanges();
					if (oDsNextStages != null && oDsNextStages.Tables.Count > 0)
					{
						// The RUN_ID plus STAGE_ID key makes the merge below update the matching
						// next-stage rows instead of appending duplicates of them. Without a
						// next-stage table, nothing can be routed, so the method warns and
						// returns.
						oDsNextStages.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStages.Tables[0].Columns["RUN_ID"], oDsNextStages.Tables[0].Columns["STAGE_ID"] };
					}
					else
					{
						MessageBox.Show(MsgManager.GetMessage("M_2800"), oTools.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					if (oDsDisplayNextStages != null && oDsDisplayNextStages.Tables.Count > 0)
					{
						oDsNextStages.Tables[0].Merge(oDsDisplayNextStages.Tables[0]);
					}

					// A snapshot of the merged next stages, holding the user's SELECTED flags. It
					// is used to restore those flags onto stages that GetNextStages loads later
					// for runs that had none.
					dsSaveRes = oDsNextStages.Copy();

					xtlRes.PostEditor();
					xtlRes.EndCurrentEdit();
					oDsDisplayResources.AcceptChanges();

					if (oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0)
					{
						// The four-column key is set only when all four columns exist. It lets a
						// login listed both as a CC user and as a regular resource of the same run
						// and stage stay as two rows during the merge.
						if (oDsNextStageResources.Tables[0].Columns.Contains("RUN_ID") && oDsNextStageResources.Tables[0].Columns.Contains("STAGE_ID")
							&& oDsNextStageResources.Tables[0].Columns.Contains("LOGIN_NAME") && oDsNextStageResources.Tables[0].Columns.Contains("CC_USER"))
							oDsNextStageResources.Tables[0].PrimaryKey = new DataColumn[] { oDsNextStageResources.Tables[0].Columns["RUN_ID"], oDsNextStageResources.Tables[0].Columns["STAGE_ID"], oDsNextStageResources.Tables[0].Columns["LOGIN_NAME"], oDsNextStageResources.Tables[0].Columns["CC_USER"] };

						oDsNextStageResources.Tables[0].Merge(oDsDisplayResources.Tables[0]);
					}
					// UpdateCC runs before the sequence copy. A failure with a message aborts
					// through the outer catch, while a failure without a message returns silently.
					if (oDsDisplayResources.Tables.Count > 0)
					{
						iReturn = UpdateCC(ref sMsg);

						if (iReturn != (int)Status.Success)
						{
							if (sMsg != string.Empty)
								throw new Exception(sMsg);

							return;
						}
						DataRow[] drSel1 = null;
						// For every run/stage pair, the SEQUENCE of each displayed resource is
						// copied onto the non-CC row with the same LOGIN_NAME. For example, a
						// displayed login 'a' with SEQUENCE 2 sets SEQUENCE 2 on run 10, stage 5,
						// login 'a', CC_USER 0. A DBNull sequence leaves the row unchanged.
						for (int i = 0; i <= iResourceAddedRun_Ids.GetUpperBound(0); i++)
						{
							iRunId = iResourceAddedRun_Ids[i, 0];
							iUpdStageId = iResourceAddedRun_Ids[i, 1];
							if (iRunId != 0)
							{
								foreach (DataRow dr1 in oDsDisplayResources.Tables[0].Rows)
								{
									drSel1 = oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + iUpdStageId + " AND LOGIN_NAME ='" + dr1["LOGIN_NAME"].ToString() + "' AND CC_USER = 0");
									if (drSel1.Length != 0)
									{
										if (dr1["SEQUENCE"] != DBNull.Value)
										{
											drSel1[0]["SEQUENCE"] = Convert.ToInt32(dr1["SEQUENCE"].ToString());
										}
									}
								}
								oDsNextStageResources.AcceptChanges();
							}
						}

					}
					// The pair array is reset to a single zero pair once the sequences are copied.
					// iUpdStageId keeps the stage of the last pair walked, which the bypass link
					// check reads later.
					iResourceAddedRun_Ids = new int[1, 2];
					// dsTemp gathers documents whose selected next stage has no resources, for the
					// report dialog. Its columns are added the first time such a document is
					// found.
					DataSet dsTemp = new DataSet();
					DataTable dtDoc = new DataTable();
					dsTemp.Tables.Add(dtDoc);

					// Each object's run, team, stage and condition values are read here. The last
					// object read leaves iTeam, iStageId, iIsCond and sObjType set for the alert,
					// bypass and success-message steps after this loop.
					foreach (DataRow drowObj in dsDoc.Tables[0].Rows)
					{
						j = 0;
						iRunId = Convert.ToInt32(drowObj["RUN_ID"].ToString());
						iObjId = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
						sObjType = drowObj["OBJECT_TYPE"].ToString();
						iTeam = Convert.ToInt32(drowObj["WF_TEAM_ID"].ToString());
						iStageId = Convert.ToInt32(drowObj["STAGE_ID"].ToString());
						iIsCond = Convert.ToInt32(drowObj["IS_COND"].ToString());

						if (oDsNextStages != null && oDsNextStages.Tables.Count > 0 && oDsNextStages.Tables[0].Rows.Count > 0)
						{
							oDsNextStages.AcceptChanges();
							// A run with no next-stage rows gets them from GetNextStages, which is
							// expected to add rows to oDsNextStages. The select is then repeated,
							// and a run that still has none aborts the batch with a message naming
							// the object.
							drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + iRunId);
							if (drSel.Length == 0)
							{
								iReturn = GetNextStages(iObjId, sObjType, iRunId, iTeam, iStageId, iIsCond, ref sMsg);
								if (iReturn != (int)Status.Success)
									throw new Exception(sMsg);

								//for copying the selection flag in oDsNextStages from dsSaveRes
								drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + iRunId);
								if (drSel.Length == 0)
									throw new Exception("Sending failed. There is no next stage for the " + sType + " (" + drowObj[sColumnName].ToString() + ")");

								DataRow[] drsaveres = null;
								foreach (DataRow drRowSel in drSel)
								{
									// The SELECTED flag is restored by matching STAGE_ID only,
									// taking the first snapshot row with that stage from whichever
									// run. For example, stage 7 selected in the snapshot for run
									// 10 marks stage 7 as selected for a newly loaded run 12.
									drsaveres = dsSaveRes.Tables[0].Select("STAGE_ID=" + drRowSel["STAGE_ID"]);
									if (drsaveres != null && drsaveres.Length > 0)
									{
										drRowSel["SELECTED"] = drsaveres[0]["SELECTED"];
									}
								}
							}
							// For a conditional object, exactly one selected stage of link type
							// iInput must exist for the run. None, or more than one, throws.
							// Because nothing has been sent yet, the whole batch stops in the
							// outer catch.
							if (Convert.ToInt32(drowObj["IS_COND"].ToString()) == 1)
							{
								if (drSel.Length != 0)
								{
									drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + iRunId + " AND LINK_TYPE =" + iInput + " AND SELECTED =1");
									if (drSel.Length > 1)
									{
										throw new Exception("Sending failed. " + sType + " (" + drowObj[sColumnName].ToString() + ") is having more than one next stages selected.");
									}
									if (drSel.Length == 0)
									{
										throw new Exception("Sending failed. " + sType + " (" + drowObj[sColumnName].ToString() + ") do not have any next stages selected.");
									}
								}

								//History is kept only for forward routings
								if (iInput == 0)
								{
									// sHistory becomes a comma-separated list of ROUTING_ID
									// values, for example "101,102". Below, it is only tested for
									// being non-empty to decide whether the rejection alert
									// applies.
									if (sHistory.Length > 0) sHistory += ",";
									sHistory += drowObj["ROUTING_ID"].ToString();
								}

							}
							else
							{
								// For a non-conditional object, oDsNextStages is replaced by a
								// copy filtered to LINK_TYPE iInput. From then on, the rows of the
								// other link type are gone for every run, not just this one,
								// including during the dispatch steps later on.
								if (drSel.Length != 0)
								{
									if (oDsNextStages != null && oDsNextStages.Tables.Count > 0
										&& oDsNextStages.Tables[0].Rows.Count > 0)
									{
										oDsNextStages.Tables[0].DefaultView.RowFilter = " LINK_TYPE =" + iInput;

										DataSet dstemp = new DataSet();
										dstemp.Tables.Add(oDsNextStages.Tables[0].DefaultView.ToTable().Copy());
										oDsNextStages = null;
										oDsNextStages = dstemp.Copy();
									}

									drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + iRunId + " AND SELECTED =1");
								}
							}

							// Each selected next stage of this run is processed in turn. Resources
							// are loaded when none are present for the run and stage. A document
							// that still has none is reported in dsTemp, while the other object
							// types pass on without a report.
							for (k = 0; k < drSel.Length; k++)
							{
								if (Convert.ToInt32(drSel[k]["SELECTED"].ToString()) == 1)
								{
									string sCurrNextStageId = drSel[k]["STAGE_ID"].ToString();

									if (oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + drSel[k]["STAGE_ID"].ToString()).Length == 0)
									{
										iReturn = GetNextStageResources(iRunId, Convert.ToInt32(drSel[k]["STAGE_ID"].ToString()), ref sMsg);
										if (iReturn != (int)Status.Success)
											throw new Exception(sMsg);

										if (oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + drSel[k]["STAGE_ID"].ToString()).Length == 0)
										{
											if (sType == "Document")
											{
												if (dsTemp != null)
												{
													if (!dsTemp.Tables[0].Columns.Contains("Document Number"))
														dsTemp.Tables[0].Columns.Add("Document Number", typeof(string));
													if (!dsTemp.Tables[0].Columns.Contains("Document Genealogy"))
														dsTemp.Tables[0].Columns.Add("Document Genealogy", typeof(string));
													DataRow drTemp = dsTemp.Tables[0].NewRow();
													drTemp["Document Number"] = drowObj["DOC_NO"].ToString();
													drTemp["Document Genealogy"] = drowObj["GENEALOGY_STRING"].ToString();
													dsTemp.Tables[0].Rows.Add(drTemp);
													if (!dsTemp.Tables[0].Columns.Contains("Reason for failure"))
														dsTemp.Tables[0].Columns.Add("Reason for failure", typeof(string), "'The document do not have next stage resource.'");
												}
											}
										}
										else
										{
											//Check whether the next stage users are enabled
											iReturn = CheckUserEnabledOrNot(iRunId, sCurrNextStageId, ref sMsg);

											if (iReturn != (int)Status.Success)
												throw new Exception(sMsg);

											sMsg = string.Empty;

											// A stage with APPROVAL_OF_STAGE 2 needs
											// UpdateSequence(1) to succeed. A failure with a
											// message aborts, and a failure without one returns
											// silently.
											if (Convert.ToInt32(drSel[k]["APPROVAL_OF_STAGE"].ToString()) == 2)
											{
												iReturn = UpdateSequence(1, ref sMsg);
												if (iReturn != (int)Status.Success)
												{
													if (sMsg != string.Empty)
														throw new Exception(sMsg);
													return;
												}
											}
										}
									}
									else
									{
										//Check whether the next stage users are enabled
										iReturn = CheckUserEnabledOrNot(iRunId, sCurrNextStageId, ref sMsg);

										if (iReturn != (int)Status.Success)
											throw new Exception(sMsg);

										sMsg = string.Empty;

										if (Convert.ToInt32(drSel[k]["APPROVAL_OF_STAGE"].ToString()) == 2)
										{
											iReturn = UpdateSequence(1, ref sMsg);
											if (iReturn != (int)Status.Success)
											{
												if (sMsg != string.Empty)
													throw new Exception(sMsg);
												return;
											}
										}
									}
									// CC choices from the displayed resources are filtered by
									// stage only, so a login marked as CC for a stage is marked
									// CC_USER 1 for every run going to that stage. Only the first
									// matching resource row of the run is changed.
									if (oDsDisplayResources != null && oDsDisplayResources.Tables.Count > 0 && oDsDisplayResources.Tables[0].Rows.Count > 0)
									{
										drRes = oDsDisplayResources.Tables[0].Select(" STAGE_ID =" + drSel[k]["STAGE_ID"].ToString() + " AND CC_USER =1");
										if (drRes.Length != 0)
										{
											for (int i = 0; i < drRes.Length; i++)
											{
												drTempCCRes = oDsNextStageResources.Tables[0].Select("RUN_ID =" + iRunId + " AND STAGE_ID =" + drSel[k]["STAGE_ID"].ToString() + " AND LOGIN_NAME ='" + drRes[i]["LOGIN_NAME"].ToString() + "'");
												if (drTempCCRes != null && drTempCCRes.Length > 0)
													drTempCCRes[0]["CC_USER"] = 1;
											}
											oDsNextStageResources.AcceptChanges();
										}
									}
								}
							}


						}
					}

					// Documents without next-stage resources are reported after all objects are
					// checked. The user can then go on with the rest or cancel the whole
					// operation.
					if (sType == "Document" && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
					{

						if (grdTasks != null && grdTasks.DataSource != null)
						{
							string strSelectedDocs = string.Empty;
							int[] intSelectedRows = (grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
							if (intSelectedRows != null && intSelectedRows.Length > 0)
							{
								for (int i = 0; i < intSelectedRows.Length; i++)
								{
									// Selected doc numbers are joined with the separator "','" so
									// the wrapping quotes give a valid IN list. For example, A and
									// B become "A','B", and the filter becomes DOC_NO IN('A','B').
									if (strSelectedDocs == string.Empty)
										strSelectedDocs = (grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(intSelectedRows[i])["DOC_NO"].ToString();
									else
										strSelectedDocs = strSelectedDocs + "','" + (grdTasks.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetDataRow(intSelectedRows[i])["DOC_NO"].ToString();
								}
							}

							DataRow[] drTranRows = null;

							drTranRows = dsDoc.Tables[0].Select("DOC_NO IN('" + oTools.CompileSQL(strSelectedDocs) + "')");

							// When the number of selected documents found in dsDoc equals the
							// number without resources, nothing is left to route, so the method
							// warns and returns.
							if (drTranRows.Length == dsTemp.Tables[0].Rows.Count)
							{
								MessageBox.Show(MsgManager.GetMessage("M_9587"), oTools.ApplicationName,
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return;
							}

							
							frmMessageDetails objfrmMessageDetails = new frmMessageDetails(MessageBoxIcon.Question, ref oTools);
							objfrmMessageDetails.sShowMessage = MsgManager.GetMessage("M_9334") + "\r\n" + MsgManager.GetMessage("M_9335");
							objfrmMessageDetails.UIFrom = "Documents without next stage resource";
							objfrmMessageDetails.oDsValues = dsTemp;
							objfrmMessageDetails.BringToFront();
							objfrmMessageDetails.ShowDialog();
							// On this dialog, DialogResult is compared as a string. Any value
							// other than "OK" cancels the whole operation.
							if (objfrmMessageDetails.DialogResult != "OK")
							{
								return;
							}
						}
						else
						{
							frmMessageDetails objfrmMessageDetails = new frmMessageDetails(MessageBoxIcon.Question, ref oTools);
							objfrmMessageDetails.sShowMessage = MsgManager.GetMessage("M_9334") + "\r\n" + MsgManager.GetMessage("M_9335");
							objfrmMessageDetails.UIFrom = "Documents without next stage resource";
							objfrmMessageDetails.oDsValues = dsTemp;
							objfrmMessageDetails.BringToFront();
							objfrmMessageDetails.ShowDialog();
							if (objfrmMessageDetails.DialogResult != "OK")
							{
								return;
							}
						}
					}
				}

				// This is the sending phase. If iReturn is not Status.Success on arrival, the
				// method throws sMsg at the end instead of routing.
				if (iReturn == (int)Status.Success)
				{
					// These texts are matched with Contains against the messages returned in
					// sNucleusArguments and compared exactly with _NUCLEUS_ERROR_MESSAGE_ cells.
					// Changing a single character stops the matching dialog from appearing.
					const string sMandatoryPropsMsg = "Mandatory workflow stage custom properties are not supplied.";
					const string sChecklistMsg = "Some of the checklist item(s) assigned to the workflow stage is not completed. 'Send' operation aborted.";
					const string sValidationTitle = "Workflow validation status.";
					const string sInsufficientInputTitle = "The inputs which supplied are insufficient for the following object(s).  The operation is aborted for those and will try to continue with the remaining for further validation(s) and process.";

					int iAlertOption = 0;
					DataRow[] drRow = null;
					int iRouting = 0;
					int iDontShow = 0;
					string sAlertMsg = string.Empty;
					DataSet dsCacheDetails = new DataSet();
					sLoginName = new string[1];
					Nucleus_GateWay.cUtilities objCacheUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
					Shared.NucleusEnumerators.ReturnCode_Nucleus returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
					int iCacheType = -1;
					int iCacheItemType = -1;
					string sMsgMode = string.Empty;
					int iMsgSetting = -1;
					string sCacheItemId = string.Empty;

					// iIsCond and iInput hold the values of the last object read in the merge
					// loop, so the alert setting is read only after a conditional forward route. A
					// failed lookup, or a missing cache row, sets the setting to 0.
					if (iIsCond == 1 && iInput == 0 && sHistory.Length > 0 && dsUpdTem != null)
					{
						iCacheType = 24;
						iCacheItemType = 1;
						sCacheItemId = "Alert on Foreward Route";
						returnCode = objCacheUtilities.GetCacheDetails(ref dsCacheDetails, iCacheType, iCacheItemType, sCacheItemId, ref sMsg);
						if ((int)returnCode == 1)
						{
							if (dsCacheDetails != null && dsCacheDetails.Tables.Count > 0 && dsCacheDetails.Tables[0].Rows.Count > 0)
							{
								sMsgMode = dsCacheDetails.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
								// The cached value is parsed into a MessageSetting member. A value
								// that names no member makes Enum.Parse throw, which ends in the
								// outer catch.
								iMsgSetting = (int)Enum.Parse(typeof(NucleusEnumerators.Utilities.MessageSetting), sMsgMode);
							}
							else
							{
								iMsgSetting = 0;
							}
						}
						else
						{
							iMsgSetting = 0;
						}
						iAlertOption = iMsgSetting;
					}

					bool bColumnAccess = false;

					// Outside approval, when iBypass is 2 and bIsForBypassFirstStage is false, the
					// team link table is queried for a link from the last object's stage to
					// iUpdStageId. If a positive LINK_ID is found, the form field iBypass is reset
					// to 0.
					if (iApprove != 1 && iBypass == 2 && !bIsForBypassFirstStage)
					{
						int iLinkId = -1;
						DataSet dsLink = null;
						sLoginName[0] = "*, SELECT LINK_ID FROM WF_TEAM_LINK_DET WHERE WF_TEAM_ID=" + iTeam.ToString() + " AND SOURCE_STAGE_ID=" + iStageId.ToString() + " AND DESTINATION_STAGE_ID=" + iUpdStageId.ToString();
						// A query failure leaves iBypass as it was. An empty result, or a LINK_ID
						// that does not parse, counts as link id 0.
						iReturn = oTools.GetData(oTools.Native, sLoginName, ref dsLink, ref sMsg);
						if (iReturn == (int)Status.Success)
						{
							if (!(dsLink != null && dsLink.Tables.Count > 0 && dsLink.Tables[0].Rows.Count > 0
								&& int.TryParse(dsLink.Tables[0].Rows[0]["LINK_ID"].ToString(), out iLinkId)))
								iLinkId = 0;

							if (iLinkId > 0)
								iBypass = 0;
						}
					}

					int iProcessId = 0;
					DataSet dsOut = new DataSet();
					DataSet dsHelpSet = new DataSet();
					DataSet dsProcessedWF = new DataSet();
					string[] sNucleusArguments = null;
					int iTeamId = -1;
					int iCurrStageId = -1;
					int iFinalApp = -1;
					int iValidateStatus = 0;
					cWorkFlow objRouteWorkFlow = new cWorkFlow(ref oTools);
					DocumentTools objDocTools = new DocumentTools(ref oTools);
					Nucleus_GateWay.cWorkFlow objNucleusWorkFlow = new Nucleus_GateWay.cWorkFlow(ref oTools);
					int iOperation = -1;

					// The operation is chosen in this order: approval first, then recall, then
					// plain forward, and bypass last. GetSchema supplies the empty input tables; a
					// return of -1 aborts. Approval adds OBJECT_ID and OBJECT_TYPE to INPUT_MAIN
					// so its rows can later be mapped to tasks and linked parts.
					if (iApprove == 1)
					{
						returnCode = objNucleusWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.Forward_Approve, ref dsOut, ref sNucleusArguments);

						if ((int)returnCode == -1)
						{
							throw new Exception(MsgManager.GetMessage("M_5988"));
						}

						dsOut.Tables["INPUT_MAIN"].Columns.Add("OBJECT_ID", typeof(int));
						dsOut.Tables["INPUT_MAIN"].Columns.Add("OBJECT_TYPE", typeof(string));
						iOperation = (int)NucleusEnumerators.WorkFlow.Operations.Forward_Approve;
					}
					else if (bRecall)
					{
						returnCode = objNucleusWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.Recall, ref dsOut, ref sNucleusArguments);
						if ((int)returnCode == -1)
						{
							throw new Exception(MsgManager.GetMessage("M_5988"));
						}
						iOperation = (int)NucleusEnumerators.WorkFlow.Operations.Recall;
					}
					else if (!bBypass)
					{
						returnCode = objNucleusWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.Forward, ref dsOut, ref sNucleusArguments);
						if ((int)returnCode == -1)
						{
							throw new Exception(MsgManager.GetMessage("M_5988"));
						}
						iOperation = (int)NucleusEnumerators.WorkFlow.Operations.Forward;
					}
					else
					{
						returnCode = objNucleusWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.Forward_Bypass, ref dsOut, ref sNucleusArguments);
						if ((int)returnCode == -1)
						{
							throw new Exception(MsgManager.GetMessage("M_5988"));
						}
						iOperation = (int)NucleusEnumerators.WorkFlow.Operations.Forward_Bypass;
					}

                    // dsProcessedWF gets one row per routed object for its current stage, with
                    // ACTIVATION_TYPE 1. When WF_TEAM_ID is above 1, it also gets one row per
                    // selected next stage with ACTIVATION_TYPE 0. IsRobosAvailable reads it before
                    // the dispatch.
                    dsProcessedWF.Tables.Add();
					dsProcessedWF.Tables[0].Columns.Add("PROCESS_ID", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("RUN_ID", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("WF_TEAM_ID", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("STAGE_ID", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("ACTIVATION_TYPE", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("OBJECT_ID", typeof(int));
					dsProcessedWF.Tables[0].Columns.Add("OBJECT_TYPE", typeof(string));
					dsProcessedWF.AcceptChanges();

                    Nucleus_GateWay.cUtilities objelcUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

					// The validation and help steps of each operation branch run only while
					// iValidateStatus is 1. Any other value shows the insufficient-input window
					// instead. The approval loop also sets it to 1 whenever a row fails.
					iValidateStatus = objNucleusWorkFlow.ValidateWFBeforeExecution();

					// The help dataset gets one row per routed object, built while the input rows
					// are written. Its OBJECT_DESC and OBJECT_NAME captions follow the OBJECT_TYPE
					// of the first dsDoc row only, so a mixed selection is captioned after that
					// object.
					returnCode = objelcUtilities.CreateHelpDataSet(ref dsHelpSet, ref sMsg);
					if ((int)returnCode == -1)
					{
						throw new Exception(MsgManager.GetMessage("M_5989"));
					}

					if (dsDoc != null && dsDoc.Tables.Count > 0 && dsDoc.Tables[0].Rows.Count > 0)
					{
						if (dsHelpSet != null && dsHelpSet.Tables.Count > 0)
						{
							if (dsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "DOC")
							{
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_DESC"))
									dsHelpSet.Tables[0].Columns["OBJECT_DESC"].Caption = "Document Number";
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_NAME"))
									dsHelpSet.Tables[0].Columns["OBJECT_NAME"].Caption = "Document Number";
							}
							else if (dsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "TSK")
							{
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_DESC"))
									dsHelpSet.Tables[0].Columns["OBJECT_DESC"].Caption = "Task";
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_NAME"))
									dsHelpSet.Tables[0].Columns["OBJECT_NAME"].Caption = "Task";
							}
							else if (dsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "PRT")
							{
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_DESC"))
									dsHelpSet.Tables[0].Columns["OBJECT_DESC"].Caption = "Part";
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_NAME"))
									dsHelpSet.Tables[0].Columns["OBJECT_NAME"].Caption = "Part";
							}
							else if (dsDoc.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() == "BOM")
							{
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_DESC"))
									dsHelpSet.Tables[0].Columns["OBJECT_DESC"].Caption = "BOM";
								if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_NAME"))
									dsHelpSet.Tables[0].Columns["OBJECT_NAME"].Caption = "BOM";
							}
						}
					}

					string sIsCheckOut = string.Empty;
					int iCCUser = 0;
					int iApprovalOfStage = -1;
					string sTaskForNextStage = string.Empty;
					string sMessageDetails = string.Empty;
					string sRoutingComments = string.Empty;
					string sTaskForNextStageCCUser = string.Empty;
					int iIsTask = 0;
					bool bProceed = true;
					DateTime dtPlanDate = default(DateTime);
					DataTable dtMessageInput = new DataTable();

					// One message-input row is made per object. OBJECT_ID, ROUTING_ID and
					// ROUTING_SUB_ID come from each dsDoc row, while the other columns repeat the
					// values of the first row.
					if (dsDoc != null && dsDoc.Tables.Count > 0 && dsDoc.Tables[0].Rows.Count > 0)
					{
						if (!dtMessageInput.Columns.Contains("OBJECT_GUID_UNGUIDED"))
							dtMessageInput.Columns.Add("OBJECT_GUID_UNGUIDED", typeof(int));
						if (!dtMessageInput.Columns.Contains("RUN_ID"))
							dtMessageInput.Columns.Add("RUN_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("OBJECT_TYPE"))
							dtMessageInput.Columns.Add("OBJECT_TYPE", typeof(string));
						if (!dtMessageInput.Columns.Contains("WF_TEAM_ID"))
							dtMessageInput.Columns.Add("WF_TEAM_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("FROM_STAGE_ID"))
							dtMessageInput.Columns.Add("FROM_STAGE_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("SENT_TO_STAGE_ID"))
							dtMessageInput.Columns.Add("SENT_TO_STAGE_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("OBJECT_ID"))
							dtMessageInput.Columns.Add("OBJECT_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("ROUTING_ID"))
							dtMessageInput.Columns.Add("ROUTING_ID", typeof(int));
						if (!dtMessageInput.Columns.Contains("ROUTING_SUB_ID"))
							dtMessageInput.Columns.Add("ROUTING_SUB_ID", typeof(int));

						for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
						{
							DataRow dr2 = dtMessageInput.NewRow();
							dr2["OBJECT_GUID_UNGUIDED"] = dsDoc.Tables[0].Rows[0]["OBJECT_GUID_UNGUIDED"];
							dr2["RUN_ID"] = dsDoc.Tables[0].Rows[0]["RUN_ID"];
							dr2["OBJECT_TYPE"] = dsDoc.Tables[0].Rows[0]["OBJECT_TYPE"];
							dr2["WF_TEAM_ID"] = dsDoc.Tables[0].Rows[0]["WF_TEAM_ID"];
							dr2["FROM_STAGE_ID"] = dsDoc.Tables[0].Rows[0]["FROM_STAGE_ID"];
							dr2["SENT_TO_STAGE_ID"] = dsDoc.Tables[0].Rows[0]["SENT_TO_STAGE_ID"];
							dr2["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"];
							dr2["ROUTING_ID"] = dsDoc.Tables[0].Rows[iRow]["ROUTING_ID"];
							dr2["ROUTING_SUB_ID"] = dsDoc.Tables[0].Rows[iRow]["ROUTING_SUB_ID"];
							dtMessageInput.Rows.Add(dr2);
						}
					}

					// GetMessage yields one routing comment and one set of next-stage task texts,
					// written into every input row of the batch. Its status stays in iReturn and
					// is checked after the first object is added, unless the alert cache save
					// replaces it first.
					iReturn = GetMessage(dtMessageInput, ref sRoutingComments, ref sTaskForNextStage, ref sTaskForNextStageCCUser, ref sMessageDetails, ref sMsg, iOperation);

                    foreach (DataRow drowObj in dsDoc.Tables[0].Rows)
                    {
						if (drowObj != null)
						{
							if (iIsCond == 1 && iInput == 0 && sHistory.Length > 0 && dsUpdTem != null)
							{
								if (!(iAlertOption == 1 && iAlertOption == 2) || iAlertOption != 0)
								{
									if (dsUpdTem.Tables.Count > 0 && dsUpdTem.Tables[0].Rows.Count > 0)
									{
										iRouting = Convert.ToInt32(drowObj["ROUTING_ID"].ToString());
										// When dsUpdTem has a row for this ROUTING_ID, the user is
										// asked whether to proceed, and the answer replaces
										// iAlertOption. With "don't show" ticked, the answer is
										// stored in the cache under the same item read earlier, so
										// later routes reuse it without asking.
										drRow = dsUpdTem.Tables[0].Select("ROUTING_ID =" + iRouting);
										if (drRow.Length != 0)
										{
											sAlertMsg = "Some of the users in this stage has rejected the " + sType +
													". \r\nPlease see the Sending history for more details. \n\r" +
													"\nWould you like to proceed anyway?";

											frmMessageBox objfrmMessageBox = new frmMessageBox(ref oTools, 2, sAlertMsg, ref iAlertOption);
											objfrmMessageBox.sFrom = "BULK ROUTE";
											objfrmMessageBox.bISFromNucleus = true;
											objfrmMessageBox.ShowDialog();
											iAlertOption = objfrmMessageBox.iMessageBoxResult;
											iDontShow = objfrmMessageBox.iDontShow;
											objfrmMessageBox.Dispose();
											if (iDontShow == 1)
											{
												DataSet dsCacheItems = null;
												DataRow drNewRow = null;

												// The answer is stored as the name of the matching
												// MessageSetting member, the same form that
												// Enum.Parse reads back from CACHE_VALUE.
												sMsgMode = Enum.GetName(typeof(NucleusEnumerators.Utilities.MessageSetting), iAlertOption);

												dsCacheItems = new DataSet();

												if ((int)objCacheUtilities.GetSchemaCreateCache(ref dsCacheItems, ref sMsg) == -1)
												{
													MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
													return;
												}

												drNewRow = dsCacheItems.Tables["INPUT_MAIN"].NewRow();
												drNewRow["PROCESS_ID"] = 1;
												drNewRow["CACHE_TYPE"] = 24;
												drNewRow["CACHE_ITEM_TYPE"] = 1;
												drNewRow["CACHE_VALUE"] = sMsgMode;
												drNewRow["CACHE_ITEM_ID"] = "Alert on Foreward Route";

												dsCacheItems.Tables["INPUT_MAIN"].Rows.Add(drNewRow);
												dsCacheItems.AcceptChanges();

												returnCode = objCacheUtilities.CreateCache(ref dsCacheItems, ref sMsg);

												// Only a -1 return code from CreateCache counts as
												// failure. Any other code is treated as success.
												if ((int)returnCode == -1)
													iReturn = -1;
												else
													iReturn = 1;

												if (iReturn != (int)Status.Success)
												{
													MessageBox.Show(MsgManager.GetMessage("M_1174"), oTools.ApplicationName,
														MessageBoxButtons.OK, MessageBoxIcon.Warning);
													return;
												}
											}
										}
									}
								}
							}

							// An object whose rejection prompt was answered No (0) is left out.
							if (iAlertOption != 0 || drRow == null || drRow.Length == 0)
							{
								// PROCESS_ID ties together this object's rows in INPUT_MAIN,
								// INPUT_STAGES, INPUT_RESOURCES, dsProcessedWF and the help
								// dataset. Skipped objects do not use up an id, so with three
								// objects and the second one skipped, the ids are 1 and 2.
								iProcessId++;
								int.TryParse(drowObj["STAGE_ID"].ToString(), out iCurrStageId);

								// Approval writes only the INPUT_MAIN row. No stages or resources
								// are added, since the object is released later rather than moved
								// to a stage.
								if (iApprove == 1)
								{
									dr = dsOut.Tables["INPUT_MAIN"].NewRow();
									dr["PROCESS_ID"] = iProcessId;
									dr["RUN_ID"] = drowObj["RUN_ID"];
									dr["ROUTING_ID"] = drowObj["ROUTING_ID"];
									dr["ROUTING_SUB_ID"] = drowObj["ROUTING_SUB_ID"];
									dr["ROUTING_COMMENTS"] = sRoutingComments.Trim();
									dr["OBJECT_ID"] = drowObj["OBJECT_ID"];
									dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
									dsOut.Tables["INPUT_MAIN"].Rows.Add(dr);

									int.TryParse(drowObj["WF_TEAM_ID"].ToString(), out iTeamId);

									dr = dsProcessedWF.Tables[0].NewRow();
									dr["PROCESS_ID"] = iProcessId;
									dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
									dr["WF_TEAM_ID"] = iTeamId;
									dr["STAGE_ID"] = iCurrStageId;
									dr["ACTIVATION_TYPE"] = 1;
									dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
									dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
									dsProcessedWF.Tables[0].Rows.Add(dr);
									dsProcessedWF.AcceptChanges();

									// If building the help row throws, the error is swallowed. The
									// object is still routed but has no row in the help window.
									try
									{
										dr = dsHelpSet.Tables[0].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										if (drowObj["OBJECT_TYPE"].ToString() == "DOC")
											dr["OBJECT_NAME"] = drowObj["DOC_NO"].ToString();
										else if (drowObj["OBJECT_TYPE"].ToString() == "TSK")
											dr["OBJECT_NAME"] = drowObj["TASK_NAME"].ToString();
										else if (drowObj["OBJECT_TYPE"].ToString() == "PRT")
											dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
										else if (drowObj["OBJECT_TYPE"].ToString() == "BOM")
											dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
										dr["_PROCESS_STATUS_DESC_"] = "Success";
										dsHelpSet.Tables[0].Rows.Add(dr);
									}
									catch { }
								}
								else if (bRecall)
								{
									// dt collects RUN_ID and LOGIN_NAME of every non-CC resource
									// routed to. It is passed to Upd_Template after the dispatch.
									if (!dt.Columns.Contains("RUN_ID"))
									{
										dt.Columns.Add("RUN_ID", typeof(int));
									}
									if (!dt.Columns.Contains("LOGIN_NAME"))
									{
										dt.Columns.Add("LOGIN_NAME", typeof(string));
									}
									bProceed = true;
									if (Convert.ToInt32(drowObj["IS_EXTERNAL"].ToString()) == 1)
									{
										iIsTask = 0;
										if (drowObj["OBJECT_TYPE"].ToString().ToUpper() == "TSK")
										{
											iIsTask = 1;
										}
									}
									if (bProceed)
									{
										dr = dsOut.Tables["INPUT_MAIN"].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = drowObj["RUN_ID"];
										dr["ROUTING_ID"] = drowObj["ROUTING_ID"];
										if (drowObj.Table.Columns.Contains("ROUTING_SUB_ID"))
											dr["ROUTING_SUB_ID"] = drowObj["ROUTING_SUB_ID"];
										else
											dr["ROUTING_SUB_ID"] = 0;
										dsOut.Tables["INPUT_MAIN"].Rows.Add(dr);

										drSel = null;
										// Only stages marked SELECTED are sent. The link-type test
										// maps any nonzero iInput to 1.
										drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND SELECTED =1 AND LINK_TYPE=" + (iInput == 0 ? 0 : 1));
										if (drSel != null && drSel.Length != 0)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsOut.Tables["INPUT_STAGES"].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["STAGE_ID"] = drStage["STAGE_ID"];
												dr["TASK_FOR_NEXT_STAGE"] = sTaskForNextStage.Trim();
												dr["TASK_FOR_NEXT_STAGE_CC_USER"] = sTaskForNextStageCCUser.Trim();
												dr["ROUTING_COMMENTS"] = sRoutingComments.Trim();
												dsOut.Tables["INPUT_STAGES"].Rows.Add(dr);

												drNextRes = null;
												drNextRes = oDsNextStageResources.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND STAGE_ID=" + drStage["STAGE_ID"].ToString());
												foreach (DataRow drResource in drNextRes)
												{
													dr = dsOut.Tables["INPUT_RESOURCES"].NewRow();
													dr["PROCESS_ID"] = iProcessId;
													dr["STAGE_ID"] = drResource["STAGE_ID"];
													dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
													dr["PLAN_DATE"] = drResource["PLAN_DATE"];
													int.TryParse(drResource["CC_USER"].ToString(), out iCCUser);
													// RESOURCE_TYPE is 1 for CC users and 2 for all
													// other resources.
													dr["RESOURCE_TYPE"] = (iCCUser == 1 ? 1 : 2);
													// The approval type is read from the object's own
													// row, not from the next-stage row. With type 2, a
													// stage that has only one resource for the run gets
													// SEQUENCE 1 whatever its stored value, and
													// PLAN_DATE is stored again as a DateTime when its
													// text parses.
													if (int.TryParse(drowObj["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage) && iApprovalOfStage == 2)
													{
														if (oDsNextStageResources.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + "AND STAGE_ID=" + drResource["STAGE_ID"]).Length == 1)
															dr["SEQUENCE"] = 1;
														else
															dr["SEQUENCE"] = drResource["SEQUENCE"];

														if (DateTime.TryParse(drResource["PLAN_DATE"].ToString(), out dtPlanDate))
															dr["PLAN_DATE"] = dtPlanDate;
													}
													else
													{
														dr["SEQUENCE"] = drResource["SEQUENCE"];
													}
													dsOut.Tables["INPUT_RESOURCES"].Rows.Add(dr);

													if (iCCUser == 0)
													{
														dr = dt.NewRow();
														dr["RUN_ID"] = drowObj["RUN_ID"];
														dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
														dt.Rows.Add(dr);
													}
												}
												dt.AcceptChanges();
											}
										}

										int.TryParse(drowObj["WF_TEAM_ID"].ToString(), out iTeamId);

										dr = dsProcessedWF.Tables[0].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
										dr["WF_TEAM_ID"] = iTeamId;
										dr["STAGE_ID"] = iCurrStageId;
										dr["ACTIVATION_TYPE"] = 1;
										dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
										dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
										dsProcessedWF.Tables[0].Rows.Add(dr);
										dsProcessedWF.AcceptChanges();

										// For teams with an id above 1, each selected next stage
										// is also listed in dsProcessedWF with ACTIVATION_TYPE 0,
										// alongside the current stage's row.
										if (iTeamId > 1)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsProcessedWF.Tables[0].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
												dr["WF_TEAM_ID"] = iTeamId;
												dr["STAGE_ID"] = Convert.ToInt32(drStage["STAGE_ID"].ToString());
												dr["ACTIVATION_TYPE"] = 0;
												dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
												dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
												dsProcessedWF.Tables[0].Rows.Add(dr);
												dsProcessedWF.AcceptChanges();
											}
										}
										dsOut.AcceptChanges();

										try
										{
											dr = dsHelpSet.Tables[0].NewRow();
											dr["PROCESS_ID"] = iProcessId;
											if (drowObj["OBJECT_TYPE"].ToString() == "DOC")
												dr["OBJECT_NAME"] = drowObj["DOC_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "TSK")
												dr["OBJECT_NAME"] = drowObj["TASK_NAME"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "PRT")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "BOM")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											dr["_PROCESS_STATUS_DESC_"] = "Success";
											dsHelpSet.Tables[0].Rows.Add(dr);
										}
										catch { }
									}
								}
								else if (!bBypass)
								{
									if (!dt.Columns.Contains("RUN_ID"))
									{
										dt.Columns.Add("RUN_ID", typeof(int));
									}
									if (!dt.Columns.Contains("LOGIN_NAME"))
									{
										dt.Columns.Add("LOGIN_NAME", typeof(string));
									}
									bProceed = true;
									if (Convert.ToInt32(drowObj["IS_EXTERNAL"].ToString()) == 1)
									{
										iIsTask = 0;
										if (drowObj["OBJECT_TYPE"].ToString().ToUpper() == "TSK")
										{
											iIsTask = 1;
										}
									}
									if (bProceed)
									{
										dr = dsOut.Tables["INPUT_MAIN"].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = drowObj["RUN_ID"];
										dr["ROUTING_ID"] = drowObj["ROUTING_ID"];
										dr["ROUTING_SUB_ID"] = drowObj["ROUTING_SUB_ID"];
										// RESPONSE_ID comes from the first row of oDsBulkRoute and
										// is written only when that column exists and holds a
										// value. Every object in the batch gets the same response.
										if (oDsBulkRoute.Tables[0].Columns.Contains("RESPONSE_ID") && oDsBulkRoute.Tables[0].Rows[0]["RESPONSE_ID"].ToString().Length > 0)
											dr["RESPONSE_ID"] = oDsBulkRoute.Tables[0].Rows[0]["RESPONSE_ID"];
										dsOut.Tables["INPUT_MAIN"].Rows.Add(dr);

										drSel = null;
										drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND SELECTED =1 AND LINK_TYPE=" + (iInput == 0 ? 0 : 1));
										if (drSel != null && drSel.Length != 0)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsOut.Tables["INPUT_STAGES"].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["STAGE_ID"] = drStage["STAGE_ID"];
												dr["APPROVAL_OF_STAGE"] = drowObj["APPROVAL_OF_STAGE"];
												dr["STAGE_TYPE"] = drowObj["STAGE_TYPE"];
												dr["TASK_FOR_NEXT_STAGE"] = sTaskForNextStage.Trim();
												dr["TASK_FOR_NEXT_STAGE_CC_USER"] = sTaskForNextStageCCUser.Trim();
												dr["ROUTING_COMMENTS"] = sRoutingComments.Trim();
												dsOut.Tables["INPUT_STAGES"].Rows.Add(dr);

												drNextRes = null;
												drNextRes = oDsNextStageResources.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND STAGE_ID=" + drStage["STAGE_ID"].ToString());
												foreach (DataRow drResource in drNextRes)
												{
													dr = dsOut.Tables["INPUT_RESOURCES"].NewRow();
													dr["PROCESS_ID"] = iProcessId;
													dr["STAGE_ID"] = drResource["STAGE_ID"];
													dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
													dr["PLAN_DATE"] = drResource["PLAN_DATE"];
													int.TryParse(drResource["CC_USER"].ToString(), out iCCUser);
													dr["RESOURCE_TYPE"] = (iCCUser == 1 ? 1 : 2);
													if (int.TryParse(drowObj["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage) && iApprovalOfStage == 2)
													{
														if (oDsNextStageResources.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + "AND STAGE_ID=" + drResource["STAGE_ID"]).Length == 1)
															dr["SEQUENCE"] = 1;
														else
															dr["SEQUENCE"] = drResource["SEQUENCE"];

														if (DateTime.TryParse(drResource["PLAN_DATE"].ToString(), out dtPlanDate))
															dr["PLAN_DATE"] = dtPlanDate;
													}
													else
													{
														dr["SEQUENCE"] = drResource["SEQUENCE"];
													}
													dsOut.Tables["INPUT_RESOURCES"].Rows.Add(dr);

													if (iCCUser == 0)
													{
														dr = dt.NewRow();
														dr["RUN_ID"] = drowObj["RUN_ID"];
														dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
														dt.Rows.Add(dr);
													}
												}
												dt.AcceptChanges();
											}
										}

										int.TryParse(drowObj["WF_TEAM_ID"].ToString(), out iTeamId);

										dr = dsProcessedWF.Tables[0].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
										dr["WF_TEAM_ID"] = iTeamId;
										dr["STAGE_ID"] = iCurrStageId;
										dr["ACTIVATION_TYPE"] = 1;
										dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
										dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
										dsProcessedWF.Tables[0].Rows.Add(dr);
										dsProcessedWF.AcceptChanges();

										if (iTeamId > 1)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsProcessedWF.Tables[0].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
												dr["WF_TEAM_ID"] = iTeamId;
												dr["STAGE_ID"] = Convert.ToInt32(drStage["STAGE_ID"].ToString());
												dr["ACTIVATION_TYPE"] = 0;
												dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
												dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
												dsProcessedWF.Tables[0].Rows.Add(dr);
												dsProcessedWF.AcceptChanges();
											}
										}
										dsOut.AcceptChanges();

										try
										{
											dr = dsHelpSet.Tables[0].NewRow();
											dr["PROCESS_ID"] = iProcessId;
											if (drowObj["OBJECT_TYPE"].ToString() == "DOC")
												dr["OBJECT_NAME"] = drowObj["DOC_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "TSK")
												dr["OBJECT_NAME"] = drowObj["TASK_NAME"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "PRT")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "BOM")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											dr["_PROCESS_STATUS_DESC_"] = "Success";
											dsHelpSet.Tables[0].Rows.Add(dr);
										}
										catch { }
									}
								}
								else
								{
									// Bypass sends the selected stages of either link type. It
									// keeps only resources whose STATUS is 1 or null, and copies
									// SEQUENCE unchanged.
									if (!dt.Columns.Contains("RUN_ID"))
									{
										dt.Columns.Add("RUN_ID", typeof(int));
									}
									if (!dt.Columns.Contains("LOGIN_NAME"))
									{
										dt.Columns.Add("LOGIN_NAME", typeof(string));
									}
									bProceed = true;
									if (Convert.ToInt32(drowObj["IS_EXTERNAL"].ToString()) == 1)
									{
										iIsTask = 0;
										if (drowObj["OBJECT_TYPE"].ToString().ToUpper() == "TSK")
										{
											iIsTask = 1;
										}
									}
									if (bProceed)
									{
										dr = dsOut.Tables["INPUT_MAIN"].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = drowObj["RUN_ID"];
										dr["ROUTING_ID"] = drowObj["ROUTING_ID"];
										dr["ROUTING_SUB_ID"] = drowObj["ROUTING_SUB_ID"];
										if (oDsBulkRoute.Tables[0].Columns.Contains("RESPONSE_ID") && oDsBulkRoute.Tables[0].Rows[0]["RESPONSE_ID"].ToString().Length > 0)
											dr["RESPONSE_ID"] = oDsBulkRoute.Tables[0].Rows[0]["RESPONSE_ID"];
										dsOut.Tables["INPUT_MAIN"].Rows.Add(dr);

										drSel = null;
										drSel = oDsNextStages.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND SELECTED =1");
										if (drSel != null && drSel.Length != 0)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsOut.Tables["INPUT_STAGES"].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["STAGE_ID"] = drStage["STAGE_ID"];
												dr["TASK_FOR_NEXT_STAGE"] = sTaskForNextStage.Trim();
												dr["TASK_FOR_NEXT_STAGE_CC_USER"] = sTaskForNextStageCCUser.Trim();
												dr["ROUTING_COMMENTS"] = sRoutingComments.Trim();
												dsOut.Tables["INPUT_STAGES"].Rows.Add(dr);

												drNextRes = null;
												int iNextStageId = 0;
												int.TryParse(drStage["STAGE_ID"].ToString(), out iNextStageId);
												drNextRes = oDsNextStageResources.Tables[0].Select(" RUN_ID = " + Convert.ToInt32(drowObj["RUN_ID"].ToString()) + " AND (STATUS=1 or STATUS is null) AND STAGE_ID = " + iNextStageId);
												foreach (DataRow drResource in drNextRes)
												{
													dr = dsOut.Tables["INPUT_RESOURCES"].NewRow();
													dr["PROCESS_ID"] = iProcessId;
													dr["STAGE_ID"] = drResource["STAGE_ID"];
													dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
													dr["PLAN_DATE"] = drResource["PLAN_DATE"];
													int.TryParse(drResource["CC_USER"].ToString(), out iCCUser);
													dr["RESOURCE_TYPE"] = (iCCUser == 1 ? 1 : 2);
													dr["SEQUENCE"] = drResource["SEQUENCE"];
													dsOut.Tables["INPUT_RESOURCES"].Rows.Add(dr);

													if (iCCUser == 0)
													{
														dr = dt.NewRow();
														dr["RUN_ID"] = drowObj["RUN_ID"];
														dr["LOGIN_NAME"] = drResource["LOGIN_NAME"].ToString().Trim();
														dt.Rows.Add(dr);
													}
												}
											}
										}
										dt.AcceptChanges();

										int.TryParse(drowObj["WF_TEAM_ID"].ToString(), out iTeamId);

										dr = dsProcessedWF.Tables[0].NewRow();
										dr["PROCESS_ID"] = iProcessId;
										dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
										dr["WF_TEAM_ID"] = iTeamId;
										dr["STAGE_ID"] = iCurrStageId;
										dr["ACTIVATION_TYPE"] = 1;
										dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
										dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
										dsProcessedWF.Tables[0].Rows.Add(dr);
										dsProcessedWF.AcceptChanges();

										if (iTeamId > 1)
										{
											foreach (DataRow drStage in drSel)
											{
												dr = dsProcessedWF.Tables[0].NewRow();
												dr["PROCESS_ID"] = iProcessId;
												dr["RUN_ID"] = Convert.ToInt32(drowObj["RUN_ID"].ToString());
												dr["WF_TEAM_ID"] = iTeamId;
												dr["STAGE_ID"] = Convert.ToInt32(drStage["STAGE_ID"].ToString());
												dr["ACTIVATION_TYPE"] = 0;
												dr["OBJECT_ID"] = Convert.ToInt32(drowObj["OBJECT_ID"].ToString());
												dr["OBJECT_TYPE"] = drowObj["OBJECT_TYPE"].ToString();
												dsProcessedWF.Tables[0].Rows.Add(dr);
												dsProcessedWF.AcceptChanges();
											}
										}
										dsOut.AcceptChanges();

										try
										{
											dr = dsHelpSet.Tables[0].NewRow();
											dr["PROCESS_ID"] = iProcessId;
											if (drowObj["OBJECT_TYPE"].ToString() == "DOC")
												dr["OBJECT_NAME"] = drowObj["DOC_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "TSK")
												dr["OBJECT_NAME"] = drowObj["TASK_NAME"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "PRT")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											else if (drowObj["OBJECT_TYPE"].ToString() == "BOM")
												dr["OBJECT_NAME"] = drowObj["PART_NO"].ToString();
											dr["_PROCESS_STATUS_DESC_"] = "Success";
											dsHelpSet.Tables[0].Rows.Add(dr);
										}
										catch { }
									}
								}
								// A failed GetMessage or cache save with a message throws here,
								// before anything is dispatched. On success, bRoutingSucceeded is
								// set for the form.
								if (iReturn != (int)Status.Success)
								{
									if (sMsg != string.Empty && sMsg != "")
										throw new Exception(sMsg);
								}
								else
								{
									bRoutingSucceeded = true;
								}
							}
						}
					}

                    // IsRobosAvailable can add a ROBOS_IDS column to dsProcessedWF. Each non-null
                    // entry is a comma-separated id list; for example, "3,7" becomes {3, 7}. The
                    // ids are handed to CollectRobosInput, which appends rows to INPUT_ROBOS under
                    // the same PROCESS_ID.
                    returnCode = objNucleusWorkFlow.IsRobosAvailable(ref dsProcessedWF, ref sNucleusArguments);
                    if (dsProcessedWF.Tables[0].Columns.Contains("ROBOS_IDS"))
                    {
                        DataRow[] drowArray = dsProcessedWF.Tables[0].Select("ROBOS_IDS IS NOT NULL");
                        for (int iRobos = 0; iRobos < drowArray.Length; iRobos++)
                        {
                            string[] sRobosArray = drowArray[iRobos]["ROBOS_IDS"].ToString().Split(',');
                            int[] iRobosIDs = null;
                            if (sRobosArray.Length > 0)
                            {
                                iRobosIDs = new int[sRobosArray.Length];
                                for (int i1 = 0; i1 < sRobosArray.Length; i1++)
                                    iRobosIDs[i1] = Convert.ToInt32(sRobosArray[i1].ToString());
                            }

                            DataTable dtableobj = dsOut.Tables["INPUT_ROBOS"];
                            objRouteWorkFlow.CollectRobosInput(Convert.ToInt32(drowArray[iRobos]["OBJECT_ID"].ToString()), drowArray[iRobos]["OBJECT_TYPE"].ToString(), Convert.ToInt32(drowArray[iRobos]["STAGE_ID"].ToString()), iRobosIDs, ref dtableobj, Convert.ToInt32(drowArray[iRobos]["PROCESS_ID"].ToString()));
                            dsOut.AcceptChanges();
                        }
                    }

					//Validate Workflow
					returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
					// Approval validates the input, then checks task relations for the task rows
					// and releases each valid object one by one.
					if (iApprove == 1)
					{
						returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
						returnCode = objNucleusWorkFlow.ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Forward_Approve, ref dsOut, ref sNucleusArguments);
                        DataSet dsTaskIds =new DataSet();
                        DataRow dravr = null;
                        Utilities.WBSPublicTools objWBSPublicTools = new Utilities.WBSPublicTools(ref oTools);
                        Shared.NucleusEnumerators.Task.Start_Complete selTaskStart = Shared.NucleusEnumerators.Task.Start_Complete.Complete;

                        dsTaskIds.Tables.Add();
                        dsTaskIds.Tables[0].Columns.Add("OBJECT_ID", typeof(int));
                        dsTaskIds.Tables[0].Columns.Add("OBJECT_TYPE", typeof(int));
                        // Task rows are passed to ValidateTaskRelation with OBJECT_TYPE 1. If the
                        // check fails, the method returns without releasing or dispatching
                        // anything.
                        for (int i = 0; i < dsOut.Tables["INPUT_MAIN"].Rows.Count; i++)
                        {
                            if (dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_TYPE"].ToString() == "TSK")
                            {
                                dravr = dsTaskIds.Tables[0].NewRow();
                                dravr["OBJECT_TYPE"] = 1;
                                dravr["OBJECT_ID"] = Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_ID"].ToString());
                                dsTaskIds.Tables[0].Rows.Add(dravr);

                            }
                        }

                        dsTaskIds.Tables[0].AcceptChanges();
                        if (dsTaskIds != null && dsTaskIds.Tables.Count > 0 && dsTaskIds.Tables[0].Rows.Count > 0)
                        {
                            if (objWBSPublicTools.ValidateTaskRelation(dsTaskIds, selTaskStart, ref sMsg) != (int)Status.Success)
                            {
                                iReturn = 0;
                                sMsg = MsgManager.GetMessage("M_17005");
                                return;
                            }

                        }
                        int iStatus = 0;
                        for (int i = 0; i < dsOut.Tables["INPUT_MAIN"].Rows.Count; i++)
                        {
                            // Only rows whose _PROCESS_STATUS_ parses and is not -1 are released.
                            // Every other row sets iValidateStatus to 1, so the help window is
                            // shown below.
                            if (int.TryParse(dsOut.Tables["INPUT_MAIN"].Rows[i]["_PROCESS_STATUS_"].ToString(), out iStatus) && iStatus != -1)
                            {
                                iReturn =
                                    objRouteWorkFlow.IsTransmittalNeeded(
                                        Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["RUN_ID"].ToString()),
                                        Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["ROUTING_ID"].ToString()), ref iFinalApp, ref sMsg);

                                if (iReturn == (int)Status.Success)
                                {
                                    sLoginName = new string[1];
                                    bool bUMRExists = false;
                                    int iSetUMR = (int)Status.Success;
                                    DataSet dsobjectids = new DataSet();

                                    if (dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_TYPE"].ToString() == "TSK")
                                    {
                                        // The parts linked to a task, or to a document, are looked
                                        // up with PART_DOCUMENTS link type 0. The lookup decides
                                        // whether ShowMessageOnPartRelease finds an existing UMR.
                                        sLoginName[0] = "*, SELECT PD.PART_ID FROM PART_DOCUMENTS PD LEFT JOIN WBS_OBJECTS WO ON WO.OBJECT_ID=PD.IDOC_ID  WHERE WO.OBJECT_TYPE = 0 AND PD.LINK_TYPE = 0 AND WO.TASK_ID IN (" + Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_ID"].ToString()) + " )";
                                    }
                                    else if (dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_TYPE"].ToString() == "DOC")
                                    {
                                        sLoginName[0] = "*, SELECT PART_ID FROM PART_DOCUMENTS WHERE  IDOC_ID IN (" + Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["OBJECT_ID"].ToString()) + " ) and LINK_TYPE = 0";
                                    }


                                    if (oTools.GetData(oTools.Native, sLoginName, ref dsobjectids, ref sMsg) == (int)Status.Success)
                                    {
                                        if (dsobjectids != null && dsobjectids.Tables.Count > 0 && dsobjectids.Tables[0].Rows.Count > 0)
                                        {
                                            sMsg = string.Empty;
                                            if (objDocTools.ShowMessageOnPartRelease(dsobjectids, ref bUMRExists, ref sMsg) == (int)Status.Success)
                                            {
                                                // iSetUMR stays at Status.Success unless linked
                                                // parts exist and ShowMessageOnPartRelease reports
                                                // that no UMR exists. In that case it is 0, and it
                                                // is passed to ReleaseObject.
                                                if (!bUMRExists)
                                                    iSetUMR = 0;

                                            }

                                        }
                                    }


                                    sMsg = string.Empty;
                                    iReturn = objRouteWorkFlow.ReleaseObject(Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["RUN_ID"].ToString()), Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["ROUTING_ID"].ToString()), Convert.ToInt32(dsOut.Tables["INPUT_MAIN"].Rows[i]["ROUTING_SUB_ID"].ToString()), sIsCheckOut, iFinalApp, iSetUMR, ref sMsg);
                                    if (iReturn != (int)Status.Success)
                                    {
                                        if (dsOut.Tables["INPUT_MAIN"].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                        {
                                            if (sMsg != string.Empty)
                                            {
                                                // The release or transmittal message is put in front
                                                // of any message already on the row. For example,
                                                // "X" and "Y" give "X; Y". The row is then marked -1
                                                // so it counts as failed.
                                                dsOut.Tables["INPUT_MAIN"].Rows[i]["_NUCLEUS_ERROR_MESSAGE_"] = sMsg + "; " + dsOut.Tables["INPUT_MAIN"].Rows[i]["_NUCLEUS_ERROR_MESSAGE_"].ToString();
                                                dsOut.Tables["INPUT_MAIN"].Rows[i]["_PROCESS_STATUS_"] = -1;
                                                iValidateStatus = 1;
                                            }
                                        }
                                    }
                                }
                                else
                                {

                                    if (dsOut.Tables["INPUT_MAIN"].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                    {
                                        if (sMsg != string.Empty)
                                        {
                                            dsOut.Tables["INPUT_MAIN"].Rows[i]["_NUCLEUS_ERROR_MESSAGE_"] = sMsg + "; " + dsOut.Tables["INPUT_MAIN"].Rows[i]["_NUCLEUS_ERROR_MESSAGE_"].ToString();
                                            dsOut.Tables["INPUT_MAIN"].Rows[i]["_PROCESS_STATUS_"] = -1;
                                            iValidateStatus = 1;
                                        }
                                    }
                                }
                            }
                            else
                                iValidateStatus = 1;

							// NEED_RELEASED_OBJECT is set to 1 on every INPUT_MAIN row, failed or
							// not.
							dsOut.Tables["INPUT_MAIN"].Rows[i]["NEED_RELEASED_OBJECT"] = 1;
							dsOut.AcceptChanges();
						}

						try
						{
							// When mandatory custom properties are reported, their messages are
							// blanked and the custom-properties dialog opens instead of the help
							// window, and the method returns. OBJECT_ID and SHEET_NO are copied
							// into the help rows by position only when dsDoc and the help table
							// have the same number of rows.
							if (iValidateStatus == 1)
							{
								bClose = true;
								bool bFirsOccur = true;
								bool bAnyOccur = false;
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg].Contains(sMandatoryPropsMsg))
									{
										sNucleusArguments[iArg] = "";
										bFirsOccur = false;
									}
								}
								if (!bFirsOccur)
								{
									if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
									{
										if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
											dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

										if (!dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
											dsHelpSet.Tables[0].Columns.Add("SHEET_NO", typeof(string));
										for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
										{
											dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
											dsHelpSet.Tables[0].Rows[iRow]["SHEET_NO"] = dsDoc.Tables[0].Rows[iRow]["SHEET_NO"].ToString();
										}
									}
									returnCode = ShowBulkDocCustomProperties(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);
									if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
										dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
									if (dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
										dsHelpSet.Tables[0].Columns.Remove("SHEET_NO");
									return;
								}
								// Any remaining non-empty argument, or any failed row in dsOut's
								// first table, means the help window is needed.
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg] != "")
									{
										bAnyOccur = true;
									}
								}
								if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
								{
									DataRow[] drFailed = dsOut.Tables[0].Select("_PROCESS_STATUS_=-1");
									if (drFailed != null && drFailed.Length > 0)
									{
										bAnyOccur = true;
									}
								}
								if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
								{
									DataRow[] drFailed = dsOut.Tables[0].Select("_PROCESS_STATUS_=-1");
									if (drFailed != null && drFailed.Length == 0)
									{
										string sTaskIds = string.Empty;
										string sDocIds = string.Empty;
										// Ids of the routed objects are joined with commas, for
										// example "11,12", for the completion mail. The mail and
										// the success message are sent only when no row failed.
										for (int iRow = 0; iRow < dsOut.Tables[0].Rows.Count; iRow++)
										{
											if (sType == "Task")
											{
												if (sTaskIds.Length == 0)
													sTaskIds = Convert.ToString(dsOut.Tables[0].Rows[iRow]["OBJECT_ID"]);
												else
													sTaskIds = sTaskIds + "," + Convert.ToString(dsOut.Tables[0].Rows[iRow]["OBJECT_ID"]);
											}
											if (sType == "Document")
											{
												if (sDocIds.Length == 0)
													sDocIds = Convert.ToString(dsOut.Tables[0].Rows[iRow]["OBJECT_ID"]);
												else
													sDocIds = sDocIds + "," + Convert.ToString(dsOut.Tables[0].Rows[iRow]["OBJECT_ID"]);
											}
										}
										if (sType == "Task")
											SendCompletionMail(sTaskIds);
										if (sType == "Document")
											SendCompletionMailDocs(sDocIds);
										MessageBox.Show("Completed successfully", oTools.ApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Information);
									}
								}
                                if (bAnyOccur)
                                {
                                    if (dsHelpSet != null && dsHelpSet.Tables.Count > 0 && dsHelpSet.Tables[0].Rows.Count > 0)
                                    {
                                        for (int iRow = 0; iRow < dsHelpSet.Tables[0].Rows.Count; iRow++)
                                        {
                                            // Rows carrying the mandatory-properties text are
                                            // dropped, so the help window lists the other failures
                                            // only.
                                            if (dsHelpSet.Tables[0].Rows[iRow]["_NUCLEUS_ERROR_MESSAGE_"].ToString() == sMandatoryPropsMsg)
                                            {
                                                dsHelpSet.Tables[0].Rows.Remove(dsHelpSet.Tables[0].Rows[iRow]);
                                            }
                                        }
                                    }
                                    objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sValidationTitle,
                                        bMsgDontShow, ref bClose, true, false);
                                }
                                if (!bClose)
                                {
                                    return;
                                }
							}
						}
						catch
						{ }
						// Only objects that are neither documents nor tasks, judged by the first
						// input row, go to the asynchronous Forward_Approve dispatch. For
						// documents and tasks, the ReleaseObject calls above are the only
						// processing done here.
						sNucleusArguments = null;
						if (dsOut != null && dsOut.Tables.Count > 0 && dsOut.Tables[0].Rows.Count > 0)
						{
							if (dsOut.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() != "DOC" && dsOut.Tables[0].Rows[0]["OBJECT_TYPE"].ToString() != "TSK")
							{
								if (iValidateStatus != 1)
								{
									objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sInsufficientInputTitle,
										bMsgDontShow, ref bClose, true, false);
								}
								objNucleusWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.Forward_Approve, ref dsOut, ref sNucleusArguments, null);
							}
						}
					}
					else if (bRecall)
					{
						// Recall validates and shows the help window only while iValidateStatus is
						// 1. A help window the user does not close stops the recall before
						// dispatch.
						try
						{
							if (iValidateStatus == 1)
							{
								returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
								returnCode = objNucleusWorkFlow.ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Recall, ref dsOut, ref sNucleusArguments);

								objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sValidationTitle, bMsgDontShow,
									ref bClose, true, false);
								if (!bClose)
								{
									return;
								}
							}
						}
						catch
						{ }
						if (iValidateStatus != 1)
						{
							objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sInsufficientInputTitle, bMsgDontShow,
								ref bClose, true, false);
						}
						objNucleusWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.Recall, ref dsOut, ref sNucleusArguments, null);
					}
					else if (!bBypass)
					{
						// Forward handles validation messages in order. Missing mandatory
						// properties open their dialog and return, then incomplete checklists open
						// theirs and return, and any other message opens the help window.
						try
						{
							if (iValidateStatus == 1)
							{
								returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
								returnCode = objNucleusWorkFlow.ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Forward, ref dsOut, ref sNucleusArguments);
								bool bIsFirstOccur = true;
								bool bIsSecOccur = true;
								bool bAnyOccur = false;
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg].Contains(sMandatoryPropsMsg))
									{
										sNucleusArguments[iArg] = "";
										bIsFirstOccur = false;
									}
								}
								if (!bIsFirstOccur)
								{
									if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
									{
										if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
											dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

										if (!dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
											dsHelpSet.Tables[0].Columns.Add("SHEET_NO", typeof(string));
										for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
										{
											dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
											dsHelpSet.Tables[0].Rows[iRow]["SHEET_NO"] = dsDoc.Tables[0].Rows[iRow]["SHEET_NO"].ToString();
										}
									}
									returnCode = ShowBulkDocCustomProperties(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);

									if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
										dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
									if (dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
										dsHelpSet.Tables[0].Columns.Remove("SHEET_NO");
									return;
								}
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg].Contains(sChecklistMsg))
									{
										sNucleusArguments[iArg] = "";
										bIsSecOccur = false;
									}
								}
								if (!bIsSecOccur)
								{
									if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
									{
										if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
											dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

										for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
										{
											dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
										}
									}
									returnCode = ShowBulkDocChecklist(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);
									if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
										dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
									return;
								}

								if (bIsFirstOccur && bIsSecOccur)
								{

									for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
									{
										if (sNucleusArguments[iArg] != "")
										{
											bAnyOccur = true;
										}
									}

									if (bAnyOccur)
									{
										if (dsHelpSet != null && dsHelpSet.Tables.Count > 0 && dsHelpSet.Tables[0].Rows.Count > 0)
										{
											for (int iRow = 0; iRow < dsHelpSet.Tables[0].Rows.Count; iRow++)
											{
												if (dsHelpSet.Tables[0].Rows[iRow]["_NUCLEUS_ERROR_MESSAGE_"].ToString() == sMandatoryPropsMsg)
												{
													dsHelpSet.Tables[0].Rows.Remove(dsHelpSet.Tables[0].Rows[iRow]);
												}
											}
										}
										if (dsHelpSet != null && dsHelpSet.Tables.Count > 0 && dsHelpSet.Tables[0].Rows.Count > 0)
										{
											for (int iRow = 0; iRow < dsHelpSet.Tables[0].Rows.Count; iRow++)
											{
												if (dsHelpSet.Tables[0].Rows[iRow]["_NUCLEUS_ERROR_MESSAGE_"].ToString() == sChecklistMsg)
												{
													dsHelpSet.Tables[0].Rows.Remove(dsHelpSet.Tables[0].Rows[iRow]);
												}
											}
										}
										objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sValidationTitle,
											bMsgDontShow, ref bClose, true, false);

										if (!bClose) return;
									}
								}
							}
						}
						catch
						{ }
						if (iValidateStatus != 1)
						{
							objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sInsufficientInputTitle, bMsgDontShow,
								ref bClose, true, false);

                            // When the insufficient-input window is left open, nothing is
                            // dispatched.
                            if (!bClose) return;
						}

						returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
						// Forward is processed synchronously, unlike the other operations. A
						// return of 1 with no arguments counts as full success.
						returnCode = objNucleusWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.Forward, ref dsOut, ref sNucleusArguments);
						if ((int)returnCode == 1 && sNucleusArguments.Length == 0)
						{
							// The success message follows sObjType, the type of the last object
							// read in the merge loop. Unknown or empty types get the generic
							// message.
							if (sObjType == "DOC")
							{
								MessageBox.Show(MsgManager.GetMessage("M_9397"), oTools.ApplicationName,
									 MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
								if (sObjType == "TSK")
								{
									MessageBox.Show(MsgManager.GetMessage("M_9410"), oTools.ApplicationName,
										MessageBoxButtons.OK, MessageBoxIcon.Information);
								}
								 else
									if (sObjType == "PRT")
									{
										MessageBox.Show(MsgManager.GetMessage("M_9411"), oTools.ApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Information);
									}
									 else
										if (sObjType == "BOM")
										{
											MessageBox.Show(MsgManager.GetMessage("M_9412"), oTools.ApplicationName,
												MessageBoxButtons.OK, MessageBoxIcon.Information);
										}
										 else
											if (sObjType == "CR")
											{
												MessageBox.Show(MsgManager.GetMessage("M_9413"), oTools.ApplicationName,
													MessageBoxButtons.OK, MessageBoxIcon.Information);
											}
											 else
												if (sObjType == "CN")
												{
													MessageBox.Show(MsgManager.GetMessage("M_9414"), oTools.ApplicationName,
														MessageBoxButtons.OK, MessageBoxIcon.Information);
												}
												else
												{
													MessageBox.Show(MsgManager.GetMessage("M_3485"), oTools.ApplicationName,
														MessageBoxButtons.OK, MessageBoxIcon.Information);
												}

						}
                        // After a failed dispatch, the help dataset is rebuilt from dsDoc. The
                        // same mandatory-properties and checklist handling runs before the generic
                        // help window.
                        if ((int)returnCode == -1 || sNucleusArguments.Length != 0)
                        {
                            bool bFirsOccur = false;
                            dsHelpSet = new DataSet();
                            returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
                            returnCode = objelcUtilities.CreateHelpDataSet(ref dsHelpSet, ref sMsg);
                            if ((int)returnCode == -1)
                            {
                                throw new Exception(MsgManager.GetMessage("M_5989"));
                            }

                            for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
                            {
                                dr = dsHelpSet.Tables[0].NewRow();
                                // Help rows are numbered iRow + 1. This lines up with the ids
                                // given during dispatch only when no object was skipped by the
                                // rejection prompt.
                                dr["PROCESS_ID"] = iRow + 1;
                                if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "DOC")
                                    dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["DOC_NO"].ToString();
                                else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "TSK")
                                    dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["TASK_NAME"].ToString();
                                else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "PRT")
                                    dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
                                else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "BOM")
                                    dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
                                dsHelpSet.Tables[0].Rows.Add(dr);
                            }
                            bool bIsFirstOccur = true;
                            for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
                            {
                                if (sNucleusArguments[iArg].Contains(sMandatoryPropsMsg))
                                {
                                    sNucleusArguments[iArg] = "";
                                    bIsFirstOccur = false;
                                }
                            }
                            if (!bIsFirstOccur)
                            {
                                if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
                                {
                                    if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
                                        dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

                                    if (!dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
                                        dsHelpSet.Tables[0].Columns.Add("SHEET_NO", typeof(string));
                                    for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
                                    {
                                        dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
                                        dsHelpSet.Tables[0].Rows[iRow]["SHEET_NO"] = dsDoc.Tables[0].Rows[iRow]["SHEET_NO"].ToString();
                                    }
                                }
                                returnCode = ShowBulkDocCustomProperties(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);

                                if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
                                    dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
                                if (dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
                                    dsHelpSet.Tables[0].Columns.Remove("SHEET_NO");
                                return;
                            }
                            bool bIsSecOccur = true;
                            for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
                            {
                                if (sNucleusArguments[iArg].Contains(sChecklistMsg))
                                {
                                    sNucleusArguments[iArg] = "";
                                    bIsSecOccur = false;
                                }
                            }
                            if (!bIsSecOccur)
                            {
                                if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
                                {
                                    if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
                                        dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

                                    for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
                                    {
                                        dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
                                    }
                                }
                                returnCode = ShowBulkDocChecklist(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);
                                if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
                                    dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
                                return;
                            }
                            for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
                            {
                                if (sNucleusArguments[iArg] != "")
                                {
                                    bFirsOccur = true;
                                }
                            }
                            if (bFirsOccur)
                            {
                                if (dsHelpSet != null && dsHelpSet.Tables.Count > 0 && dsHelpSet.Tables[0].Rows.Count > 0)
                                {
                                    for (int iRow = 0; iRow < dsHelpSet.Tables[0].Rows.Count; iRow++)
                                    {
                                        if (dsHelpSet.Tables[0].Rows[iRow]["_NUCLEUS_ERROR_MESSAGE_"].ToString() == sMandatoryPropsMsg)
                                        {
                                            dsHelpSet.Tables[0].Rows.Remove(dsHelpSet.Tables[0].Rows[iRow]);
                                        }
                                    }
                                }

                                if (dsHelpSet != null && dsHelpSet.Tables.Count > 0 && dsHelpSet.Tables[0].Rows.Count > 0)
                                {
                                    for (int iRow = 0; iRow < dsHelpSet.Tables[0].Rows.Count; iRow++)
                                    {
                                        if (dsHelpSet.Tables[0].Rows[iRow]["_NUCLEUS_ERROR_MESSAGE_"].ToString() == sChecklistMsg)
                                        {
                                            dsHelpSet.Tables[0].Rows.Remove(dsHelpSet.Tables[0].Rows[iRow]);
                                        }
                                    }
                                }
                                objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sInsufficientInputTitle,
                                    bMsgDontShow, ref bClose, true, false);
                            }
                        }
                    }
					else
					{
						// Bypass runs the validation and help steps twice: once when
						// iValidateStatus is 1, and once unconditionally after it. Each pass
						// rebuilds the help dataset from dsDoc.
						bool bFirsOccur;
						bool bIsFirstOccur;

						try
						{
							if (iValidateStatus == 1)
							{
								returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
								returnCode = objNucleusWorkFlow.ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Forward_Bypass, ref dsOut, ref sNucleusArguments);
								// bClose is set before each help window. ShowHelpWindow can clear
								// it through the ref parameter, and a cleared flag stops the
								// operation before dispatch.
								bClose = true;
								
								bool bAnyOccur = false;
								dsHelpSet = new DataSet();
								returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
								returnCode = objelcUtilities.CreateHelpDataSet(ref dsHelpSet, ref sMsg);
								if ((int)returnCode == -1)
								{
									throw new Exception(MsgManager.GetMessage("M_5989"));
								}
								for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
								{
									dr = dsHelpSet.Tables[0].NewRow();
									dr["PROCESS_ID"] = iRow + 1;
									if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "DOC")
										dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["DOC_NO"].ToString();
									else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "TSK")
										dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["TASK_NAME"].ToString();
									else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "PRT")
										dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
									else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "BOM")
										dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
									dsHelpSet.Tables[0].Rows.Add(dr);
								}
								bool bValidFirstOccur = true;
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg].Contains(sMandatoryPropsMsg))
									{
										sNucleusArguments[iArg] = "";
										bValidFirstOccur = false;
									}
								}
								if (!bValidFirstOccur)
								{
									if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
									{
										if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
											dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

										// For task selections, this first pass does not add
										// SHEET_NO to the help rows.
										if (sType != "Task")
										{
											if (!dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
												dsHelpSet.Tables[0].Columns.Add("SHEET_NO", typeof(string));
										}
										for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
										{
											dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
											if (sType != "Task")
												dsHelpSet.Tables[0].Rows[iRow]["SHEET_NO"] = dsDoc.Tables[0].Rows[iRow]["SHEET_NO"].ToString();
										}
									}
									returnCode = ShowBulkDocCustomProperties(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);
									if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
										dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
									if (sType != "Task")
									{
										if (dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
											dsHelpSet.Tables[0].Columns.Remove("SHEET_NO");
									}
									return;
								}
								for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
								{
									if (sNucleusArguments[iArg] != "")
									{
										bAnyOccur = true;
									}
								}

								if (bAnyOccur)
								{
									objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sValidationTitle,
										bMsgDontShow, ref bClose, true, false);
								}
								if (!bClose)
								{
									return;
								}
							}
						}
						catch
						{ }

						if (iValidateStatus != 1)
						{
							objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sInsufficientInputTitle,
								bMsgDontShow, ref bClose, true, false);
						}

						returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
						returnCode = objNucleusWorkFlow.ValidateWFProcess(NucleusEnumerators.WorkFlow.Operations.Forward_Bypass, ref dsOut, ref sNucleusArguments);
						bClose = true;
						bFirsOccur = false;

						dsHelpSet = new DataSet();
						returnCode = (Shared.NucleusEnumerators.ReturnCode_Nucleus)(-1);
						returnCode = objelcUtilities.CreateHelpDataSet(ref dsHelpSet, ref sMsg);
						if ((int)returnCode == -1)
						{
							throw new Exception(MsgManager.GetMessage("M_5989"));
						}
						for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
						{
							dr = dsHelpSet.Tables[0].NewRow();
							dr["PROCESS_ID"] = iRow + 1;
							if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "DOC")
								dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["DOC_NO"].ToString();
							else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "TSK")
								dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["TASK_NAME"].ToString();
							else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "PRT")
								dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
							else if (dsDoc.Tables[0].Rows[iRow]["OBJECT_TYPE"].ToString() == "BOM")
								dr["OBJECT_NAME"] = dsDoc.Tables[0].Rows[iRow]["PART_NO"].ToString();
							dsHelpSet.Tables[0].Rows.Add(dr);
						}
						bIsFirstOccur = true;
						for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
						{
							if (sNucleusArguments[iArg].Contains(sMandatoryPropsMsg))
							{
								sNucleusArguments[iArg] = "";
								bIsFirstOccur = false;
							}
						}
						if (!bIsFirstOccur)
						{
							if (dsDoc.Tables[0].Rows.Count == dsHelpSet.Tables[0].Rows.Count)
							{
								if (!dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
									dsHelpSet.Tables[0].Columns.Add("OBJECT_ID", typeof(int));

								if (!dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
									dsHelpSet.Tables[0].Columns.Add("SHEET_NO", typeof(string));
								for (int iRow = 0; iRow < dsDoc.Tables[0].Rows.Count; iRow++)
								{
									dsHelpSet.Tables[0].Rows[iRow]["OBJECT_ID"] = dsDoc.Tables[0].Rows[iRow]["OBJECT_ID"].ToString();
									dsHelpSet.Tables[0].Rows[iRow]["SHEET_NO"] = dsDoc.Tables[0].Rows[iRow]["SHEET_NO"].ToString();
								}
							}
							returnCode = ShowBulkDocCustomProperties(oDsBulkRoute, dsOut, dsHelpSet, ref bClose, true, true);
							if (dsHelpSet.Tables[0].Columns.Contains("OBJECT_ID"))
								dsHelpSet.Tables[0].Columns.Remove("OBJECT_ID");
							if (dsHelpSet.Tables[0].Columns.Contains("SHEET_NO"))
								dsHelpSet.Tables[0].Columns.Remove("SHEET_NO");
							return;
						}

						for (int iArg = 0; iArg < sNucleusArguments.Length; iArg++)
						{
							if (sNucleusArguments[iArg] != "")
							{
								bFirsOccur = true;
							}
						}
						if (bFirsOccur)
						{
							objelcUtilities.ShowHelpWindow(ref dsOut, dsHelpSet, sValidationTitle,
								bMsgDontShow, ref bClose, true, false);
						}
						if (!bClose)
						{
							return;
						}
						// Bypass is dispatched asynchronously, only after every validation pass
						// has left bClose set.
						objNucleusWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.Forward_Bypass, ref dsOut, ref sNucleusArguments, null);
					}
					
					DataSet dsCurrentDate = new DataSet();

					// The date from oTools is reformatted with an en-US culture to a four-digit
					// year, zero-padded month and day, and a 24-hour clock, for Upd_Template.
					if (oTools.GetDate(ref sCurrentDate, ref sMsg) != (int)Status.Success)
					{
						throw new Exception(sMsg);
					}

					sCurrentDate = Convert.ToDateTime(sCurrentDate).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));

					// Templates are updated unless iRejected is 1. iCheckTemp starts at -1, so its
					// test lets Upd_Template run. The dt of routed non-CC users goes with the
					// call.
					if (iRejected != 1)
					{
						if (iCheckTemp != 4)
							objDocTools.Upd_Template(oDsBulkRoute, false, sCurrentDate, dsCurrentDate, ref dsSetTempAsDrawing, ref iSetTempAsDrawing, bSetTempAsDrawing, ref bColumnAccess, dt);

						iCheckTemp = iSetTempAsDrawing;
					}

					// Rows in the first table of oDsTemplateMapDetils are failed mappings, which
					// the user may open in a grid. Rows in its second table only trigger an
					// information message.
					if (oDsTemplateMapDetils != null && oDsTemplateMapDetils.Tables.Count > 0 &&
						oDsTemplateMapDetils.Tables[0].Rows.Count > 0)
					{
						if (MessageBox.Show(MsgManager.GetMessage("M_1441"), oTools.ApplicationName,
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							frmHelpGrid objfrmHelpGrid = new frmHelpGrid("Failed to map document details. ", oDsTemplateMapDetils, "SL_NO");
							objfrmHelpGrid.ShowDialog();
						}
					}
					else if (oDsTemplateMapDetils != null && oDsTemplateMapDetils.Tables.Count > 1 &&
						oDsTemplateMapDetils.Tables[1].Rows.Count > 0)
						MessageBox.Show(MsgManager.GetMessage("M_3755"), oTools.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Information);

					// On success, an empty copy of the grid's data table is merged into
					// oDsBulkRoute, so only its columns are merged. bSendClick is set before the
					// form closes; on failure, the form closes without it.
					if (iReturn == (int)Status.Success)
					{
						DataTable dtTaskIds = new DataTable();
						DevExpress.XtraGrid.Views.Grid.GridView dgvView = grdTasks.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
						dtTaskIds = (grdTasks.DataSource as DataView).ToTable();
						dtTaskIds.Rows.Clear();
						oDsBulkRoute.Merge(dtTaskIds);

						DataTable dtable = new DataTable();
						// Removing before adding leaves exactly one subscription even when the
						// handler is already attached. The finally block does the same again.
						xtlNextStages.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlNextStages_FocusedNodeChanged);
						xtlNextStages.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlNextStages_FocusedNodeChanged);

						int[] pRowIds = dgvView.GetSelectedRows();
						bSendClick = true;
						Close();
					}
					else
					{
						Close();
					}
				}
				else
				{
					// Reached when the merge phase left a non-success status. sMsg, possibly
					// empty, becomes the message shown by the catch below.
					throw new Exception(sMsg);
				}
			}
			catch (Exception ex)
			{
				// Every failure inside the method ends here. The message is shown and then logged,
				// and a failure in the logging itself is ignored.
				MessageBox.Show(ex.Message, oTools.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);

				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
				}
				catch { }
			}

			finally
			{
				// Remove-then-add leaves the handler attached once, whether the success path
				// already reattached it or it is still detached.
				xtlNextStages.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlNextStages_FocusedNodeChanged);
				xtlNextStages.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlNextStages_FocusedNodeChanged);
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion
    }
}
