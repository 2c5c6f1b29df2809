/*
 * Removes the resources selected in the grid from the checked documents or tasks, at the stage
 * selected in the workflow diagram. The handler gathers the checked rows of oDsDeatils, the
 * selected rows of gcResources and the single selected diagram node, and asks the user to confirm.
 * It then fills an ADD schema from cWorkFlow: one INPUT_MAIN row per checked item and one
 * INPUT_RESOURCES row per matching routing in oDsResource. The set goes to WFProcess, or to
 * WFProcessAsync for large batches when the user declines to wait. Afterwards it can list the
 * failed rows, adds a note to the shared text field, and refreshes the CC list and the diagram
 * view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Nucleus_GateWay;
using Shared;
using WMsg;

namespace Workflow
{
	public partial class frmBulkReassignResource : System.Windows.Forms.Form
	{
		private void btnRemoveToResources_Click(object sender, System.EventArgs e)
		{
			// Cleared while the handler runs; the finally block sets it back, including after each
			// early return inside the try.
			bdirect = false;

			int routingId = 0;
			int stageId = 0;
			int intResult = 0;

			int intAdd = -1;
			int intDelete = -1;
			int intEnable = 1;
			DataRow[] drs;
			DataTable dtDetails = new DataTable();
			DataTable dtfemvtemvt = new DataTable();

			try
			{
				if (oDsDeatils != null && oDsDeatils.Tables.Count > 0 && oDsDeatils.Tables[0].Rows.Count > 0)
				{
					 // Only rows whose ICHK is 1 are processed; CopyToDataTable makes a separate
					 // table, which later becomes the base of the error report.
					 drs = oDsDeatils.Tables[0].Select("ICHK=1");

					if (drs != null && drs.Length > 0)
					{
							dtDetails = drs.CopyToDataTable();
					}
					else
					{
						// With nothing checked, DOC and TSK stop here with their own message; any
						// other object type goes on with an empty dtDetails, so the routing loop
						// below builds no rows.
						if (sOBJECTtype == "DOC")
						{
							MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17496"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
							return;
						}
						else if (sOBJECTtype == "TSK")
						{
							MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17497"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
							return;
						}
					}
				}
				dtDetails.AcceptChanges();

				DevExpress.XtraGrid.Views.Grid.GridView gvSItem = null;
				int[] i = new int[100];
				string Iid = string.Empty;

				// The direct cast assumes the focused view is a GridView; any other view type
				// throws and is reported by the outer catch.
				gvSItem = (DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView;

				if (gvSItem == null)
				{
					return;
				}
				i = (gcResources.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
				if (i == null || i.Length == 0)
				{
					MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_2714"), 1100633, true), oTools.ApplicationName, MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
					return;
				}


				if (i.Length > 0)
				{
					try
					{
						// ToTable copies the bound view's columns and rows; clearing the rows
						// leaves an empty table with the grid's columns to receive only the
						// selected rows.
						dtfemvtemvt = ((DataView)gcResources.FocusedView.DataSource).ToTable();
						dtfemvtemvt.Rows.Clear();

						for (int j = 0; j < i.Length; j++)
						{
							try
							{
							
							// Each selected row handle is turned into its data row and copied in;
							// an exception on one handle is swallowed and that row is skipped.
							dtfemvtemvt.ImportRow(((DevExpress.XtraGrid.Views.Grid.GridView)gcResources.FocusedView).GetDataRow(i[j]));
								if (dtfemvtemvt != null && dtfemvtemvt.Rows.Count == 0)
								{
									return;
								}
							}

							catch { }

						}

						
					}

					catch { }

				}
				dtfemvtemvt.AcceptChanges();

				// The LOCK_SEQUENCE check runs over every selected resource.
				if (dtfemvtemvt != null && dtfemvtemvt.Rows.Count > 0)
				{
					// One locked resource in the selection is enough to stop the whole removal.
					DataRow[] foundRow = dtfemvtemvt.Select("LOCK_SEQUENCE = 1");
					if (foundRow != null && foundRow.Length > 0)
					{

						MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17506"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					return;
					}
				}




				// Get the Stage seleted
				if (afWorkFlow.Items.Count > 0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
				{
					Lassalle.Flow.Node n = (Lassalle.Flow.Node)this.afWorkFlow.SelectedItems[0];
					// The stage id is read from the node's Url, which must hold an integer; a
					// non-numeric Url makes Convert.ToInt32 throw, and the outer catch reports it.
					stageId = System.Convert.ToInt32(((Lassalle.Flow.Item)n).Url.ToString());
				}
				else
				{
					MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17498"), 1500080, true), oTools.ApplicationName, MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					return;
				}

				if (sOBJECTtype == "DOC")
				{
					// Button2 makes No the default answer, so pressing Enter cancels the removal.
					if (MessageBox.Show(this, oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17507"), 2300197, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
					{
						return;
					}
				}
				else if (sOBJECTtype == "TSK")
				{
					if (MessageBox.Show(this, oTools.GetMessage(WMsg.MsgManager.GetMessage("M_17508"), 2300197, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						return;
					}
				}


				DataSet oDSInput = new DataSet();
				oDSInput = new DataSet();
				DataSet oDsWorkflow = new DataSet();
				string[] sMessage = null;
				cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);

				NucleusEnumerators.ReturnCode_Nucleus swmResult = NucleusEnumerators.ReturnCode_Nucleus.Failed;

				// GetSchema fills oDSInput with the ADD input layout; the loops below depend on
				// its INPUT_MAIN and INPUT_RESOURCES tables.
				swmResult = oWorkFlow.GetSchema(NucleusEnumerators.WorkFlow.Operations.ADD, ref oDSInput, ref sMessage);

				if (swmResult == NucleusEnumerators.ReturnCode_Nucleus.Failed)
				{
					// The outer catch shows and logs this exception.
					throw (new Exception(WMsg.MsgManager.GetMessage("M_5988")));
				}

				int Pid = 0;

				// Pid numbers the checked items in order, so the first is process 1 and the second
				// is process 2; it links each INPUT_RESOURCES row to its INPUT_MAIN row.
				for (int j = 0; j < dtDetails.Rows.Count; j++)
				{
					// If OBJECT_ID does not parse, TryParse leaves routingId at 0.
					int.TryParse(dtDetails.Rows[j]["OBJECT_ID"].ToString(), out routingId);

					Pid = Pid + 1;

					for (int k = 0; k < dtfemvtemvt.Rows.Count; k++)
					{
						 // Finds this object's routings held by the selected resource at that
						 // resource's own stage. For example, STAGE_ID 5, login a and object 12
						 // give STAGE_ID = 5 AND LOGIN_NAME = 'a' AND OBJECT_ID = 12. The login is
						 // passed through oTools.CompileSQL before it is quoted.
						 drs = oDsResource.Tables[0].Select("STAGE_ID =  " + dtfemvtemvt.Rows[k]["STAGE_ID"] + " AND LOGIN_NAME = '" + oTools.CompileSQL(dtfemvtemvt.Rows[k]["LOGIN_NAME"].ToString()) + "' AND OBJECT_ID = " + routingId + "");


						if (drs != null && drs.Length > 0)
						{
							for (int x = 0; x < drs.Length; x++)
							{
								// Each matching routing becomes one resource row with its
								// ROUTING_SUB_ID and login, and with RESOURCE_TYPE and
								// ADD_UPDATE_DELETE_REOPEN both set to 2.
								DataRow m_dsRow = oDSInput.Tables["INPUT_RESOURCES"].NewRow();
								m_dsRow["PROCESS_ID"] = Pid;
								m_dsRow["ROUTING_SUB_ID"] = drs[x]["ROUTING_SUB_ID"];
								m_dsRow["LOGIN_NAME"] = drs[x]["LOGIN_NAME"].ToString();
								m_dsRow["RESOURCE_TYPE"] = 2;
								m_dsRow["ADD_UPDATE_DELETE_REOPEN"] = 2;
								oDSInput.Tables["INPUT_RESOURCES"].Rows.Add(m_dsRow);
								
							}
							// Main routings
							if (oDSInput.Tables["INPUT_MAIN"].Select("PROCESS_ID = " + Pid).Length == 0)
							{
								// The Select check keeps one main row per Pid even when several
								// resources match the same item. An item with no matching routing
								// gets no main row, which leaves a gap in PROCESS_ID.
								DataRow mainRow = oDSInput.Tables["INPUT_MAIN"].NewRow();
								mainRow["PROCESS_ID"] = Pid;
								mainRow["RUN_ID"] = dtDetails.Rows[j]["RUN_ID"];
								// This is the stage from the diagram, not the resource's STAGE_ID
								// used in the lookup above.
								mainRow["STAGE_ID"] = stageId;
								mainRow["ROUTING_COMMENTS"] = WMsg.MsgManager.GetMessage("M_17064");
								oDSInput.Tables["INPUT_MAIN"].Rows.Add(mainRow);
							}

							oDSInput.AcceptChanges();

						}
					}
				}
				swmResult = NucleusEnumerators.ReturnCode_Nucleus.Failed;
				bool isAsync = false;
				object txn = null;
				// Above 40 main rows the user chooses how to run, so 41 items bring up the prompt
				// and 40 run directly. Yes runs WFProcess and waits; No passes the set to
				// WFProcessAsync with the M_5109 text as its state.
				if (oDSInput != null && oDSInput.Tables.Count > 0 && oDSInput.Tables["INPUT_MAIN"].Rows.Count > 40)
				{
					if (MessageBox.Show("There are "+oDSInput.Tables["INPUT_MAIN"].Rows.Count.ToString()+ "  items to process. This may take time. " + WMsg.MsgManager.GetMessage("M_16839"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
					{
						swmResult = oWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ADD, ref oDSInput, ref sMessage);

					}
					else
					{
						txn = WMsg.MsgManager.GetMessage("M_5109");
						oWorkFlow.WFProcessAsync(NucleusEnumerators.WorkFlow.Operations.ADD, ref oDSInput, ref sMessage, txn);


						// The result is set without waiting for the background run, so the success
						// note below can still be written on this path.
						swmResult = NucleusEnumerators.ReturnCode_Nucleus.Successful;
						isAsync = true;

					}

				}
				else
				{
					swmResult = oWorkFlow.WFProcess(NucleusEnumerators.WorkFlow.Operations.ADD, ref oDSInput, ref sMessage);
				}

				// Per-row results are read from the _PROCESS_STATUS_ and _NUCLEUS_ERROR_MESSAGE_
				// columns of the input set's first table.
				if (sMessage != null && sMessage.Length > 0)
				{
					if (oDSInput != null && oDSInput.Tables.Count > 0 && oDSInput.Tables[0].Rows.Count > 0)
					{
						DataSet dsError = new DataSet();
						if (dtDetails != null && dtDetails.Rows.Count > 0) dsError.Tables.Add(dtDetails);
						// dtDetails becomes dsError's first table, keyed on RUN_ID and STAGE_ID so
						// that the Merge below can match rows on that pair.
						dsError.Tables[0].PrimaryKey = new DataColumn[] { dsError.Tables[0].Columns["RUN_ID"], dsError.Tables[0].Columns["STAGE_ID"] };


						// The loop walks backwards because it removes rows; checked items whose
						// RUN_ID is not in the input set's first table are dropped from the
						// report.
						for (int x = dsError.Tables[0].Rows.Count - 1; x >= 0; x--)
						{
							DataRow[] drsError = null;

							drsError = oDSInput.Tables[0].Select("RUN_ID=" + dsError.Tables[0].Rows[x]["RUN_ID"] + "");

							if (drsError != null && drsError.Length == 0)
							{
								DataRow[] dr = dsError.Tables[0].Select("RUN_ID=" + dsError.Tables[0].Rows[x]["RUN_ID"] + "");
								if (dr != null && dr.Length > 0)
								{
									for (int y = 0; y < dr.Length; y++)
									{
										dsError.Tables[0].Rows.Remove(dr[y]);

									}

								}

							}

						}

						// Merges the distinct RUN_ID, STAGE_ID, status and error values. Rows
						// whose key pair matches a checked item gain the status and error columns,
						// and any other pair is added as a new row.
						dsError.Tables[0].Merge(new DataView(oDSInput.Tables[0]).ToTable(true, new string[] { "RUN_ID", "STAGE_ID", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" }));

						if (sOBJECTtype == "DOC")
						{
							if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17509"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
							{
								DataTable dttemp = new DataTable();

								// Keeps only distinct rows of the display, status and error
								// columns; the renames that follow give the Select its
								// ProcessStatus and Error names.
								dttemp = new DataView(dsError.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "OBJECT_DESC", "DOC_GENO", "SHEET_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });

								if (dttemp.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
									dttemp.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
								if (dttemp.Columns.Contains("_PROCESS_STATUS_")) dttemp.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
								DataRow[] drs1 = null;
								// Failures are the rows with ProcessStatus '-1' and a non-empty
								// OBJECT_NAME.
								drs1 = dttemp.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
								if (drs1 != null && drs1.Length > 0)
								{
									DataSet dsTable = new DataSet();
									dsTable = new DataSet();
									// Merging the row array creates a table in the new DataSet
									// with the rows' columns, and its columns are then renamed for
									// display.
									dsTable.Merge(drs1);

									if (dsTable.Tables[0].Columns.Contains("OBJECT_NAME"))
										dsTable.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Document Number";
									if (dsTable.Tables[0].Columns.Contains("OBJECT_DESC"))
										dsTable.Tables[0].Columns["OBJECT_DESC"].ColumnName = "Document Description";
									if (dsTable.Tables[0].Columns.Contains("DOC_GENO"))
										dsTable.Tables[0].Columns["DOC_GENO"].ColumnName = "Document Genealogy";
									if (dsTable.Tables[0].Columns.Contains("SHEET_NO"))
										dsTable.Tables[0].Columns["SHEET_NO"].ColumnName = "Sheet No";

									if (dsTable != null && dsTable.Tables.Count > 0 && dsTable.Tables[0].Rows.Count > 0)
									{
										// Every listed row has ProcessStatus -1, so that column is
										// dropped before frmHelpGrid shows the failures.
										dsTable.Tables[0].Columns.Remove("ProcessStatus");
										Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17501"), dsTable, "Login Name");
										oHelpGrid.ShowDialog();
									}
								}



							}
						}
						else if (sOBJECTtype == "TSK")
						{

							if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17510"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
							{
								DataTable dttemp = new DataTable();

								// Follows the same steps as the document branch, using the task
								// name, genealogy and project columns.
								dttemp = new DataView(dsError.Tables[0]).ToTable(true, new string[] { "OBJECT_NAME", "TASK_GENO", "PROJ_NO", "_PROCESS_STATUS_", "_NUCLEUS_ERROR_MESSAGE_" });

								if (dttemp.Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
									dttemp.Columns["_NUCLEUS_ERROR_MESSAGE_"].ColumnName = "Error";
								if (dttemp.Columns.Contains("_PROCESS_STATUS_")) dttemp.Columns["_PROCESS_STATUS_"].ColumnName = "ProcessStatus";
								DataRow[] drs1 = null;
								drs1 = dttemp.Select("ProcessStatus = '-1' and OBJECT_NAME  <> ''");
								if (drs1 != null && drs1.Length > 0)
								{
									DataSet dsTable = new DataSet();
									dsTable = new DataSet();
									dsTable.Merge(drs1);

									if (dsTable.Tables[0].Columns.Contains("OBJECT_NAME"))
										dsTable.Tables[0].Columns["OBJECT_NAME"].ColumnName = "Task Name";
									if (dsTable.Tables[0].Columns.Contains("TASK_GENO"))
										dsTable.Tables[0].Columns["TASK_GENO"].ColumnName = "Task Genealogy";
									if (dsTable.Tables[0].Columns.Contains("PROJ_NO"))
										dsTable.Tables[0].Columns["PROJ_NO"].ColumnName = "Project ID";

									if (dsTable != null && dsTable.Tables.Count > 0 && dsTable.Tables[0].Rows.Count > 0)
									{
										dsTable.Tables[0].Columns.Remove("ProcessStatus");
										Utilities.frmHelpGrid oHelpGrid = new Utilities.frmHelpGrid(WMsg.MsgManager.GetMessage("M_17502"), dsTable, "Login Name");
										oHelpGrid.ShowDialog();
									}

								}


							}
						}

					}

				}


				// The note is written only when the result is Successful and sMessage exists but
				// is empty.
				if (swmResult == NucleusEnumerators.ReturnCode_Nucleus.Successful && sMessage != null && sMessage.Length == 0)
				{
					#region If added to resources then get the login names
					
					if (dtfemvtemvt != null && dtfemvtemvt.Rows.Count > 0)
					{
						if (sOBJECTtype == "DOC")
						{
							if (text.Length > 0)
							{

								// Only the first selected resource's login goes into the note, and
								// the line is appended to text, so earlier notes made in this form
								// are kept.
								text = text + WMsg.MsgManager.GetMessage("M_17523") + " " + dtfemvtemvt.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17511") + System.Environment.NewLine;
							}
							else
							{
								text = WMsg.MsgManager.GetMessage("M_17523") + " " +dtfemvtemvt.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17511") + System.Environment.NewLine;
							}
						}
						else if (sOBJECTtype == "TSK")
						{
							// The task branch builds the same line but ends it with M_17512
							// instead of M_17511.
							if (text.Length > 0)
								text = text + WMsg.MsgManager.GetMessage("M_17523") + " " +dtfemvtemvt.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17512") + System.Environment.NewLine;
							else
								text = WMsg.MsgManager.GetMessage("M_17523") + " " +dtfemvtemvt.Rows[0]["LOGIN_NAME"].ToString() + WMsg.MsgManager.GetMessage("M_17512") + System.Environment.NewLine;
						}
					}
					// txtComm shows all the text gathered so far, not only this line.
					txtComm.Text = text;
					#endregion
				}

				DataSet oDsValues = new DataSet();
				// These refreshes run whenever the handler gets this far, whether or not any rows
				// were processed or any messages came back.
				this.RefreshUserToCCList();
				this.afWorkFlow_Click(sender, e);

			}

			catch (Exception ex)
			{
				// Any exception from the steps above, including the GetSchema failure, is shown
				// and then logged; an error while logging is ignored.
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				try { oTools.ErrorLog(ex.ToString(), ex.Message, "", Name, "Workflow"); }
				catch { }
				return;
			}
			finally
			{
				// Restores the flag on every way out of the try block.
				bdirect = true;
			}
		}
	}
   
}
