/*
 * Handles the actions on this preview form's attachment grid: checking attachments out, showing
 * association trees, previewing and replacing documents, loading operation logs into the
 * recent-actions grid, and styling the header grid. Most actions start from the row that
 * GetRowGrdAttachments returns and read its LINK_TYPE and IDOC_ID columns, then hand the ids to
 * oTools.oIShowObj or to the security helpers. The shared state is the form's oDsAttachments and
 * oDsWFRouting datasets, the form-level sErr field and the document id field iDocID. Failures are
 * shown in a message box and passed to oTools.ErrorLog, and any failure of the logging itself is
 * swallowed.
 */
#region Namespaces

#region System
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
#endregion System

#region Nucleus
using Utilities;
using Shared;
using CustomProperties;
using Nucleus_GateWay;
using FileManager;
using WMsg;
#endregion Nucleus

#region DevExpress
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
#endregion DevExpress
#endregion Namespaces

namespace Workflow
{
	public partial class frmWorkspacePreview : Form
	{
		#region Methods

		/// <summary>
		/// Check out the checked in file in the grid
		/// </summary>
		/// <param name="iDocID">Document id of the document uses when calling the method</param>
		/// <param name="eFileOperationType">Operation type to be performed on selected document</param>
		int CheckIn_CheckOut(Int32 iDocID, Enumerators.FileOperationType eFileOperationType)
		{
			// The method returns 1 on success and -1 on failure. It also returns -1 early when the
			// reference-document step reports an error.
			Int32 FAILED = -1;
			Int32 SUCCESS = 1;
			Int32 iRetValue = FAILED;
			string sData = string.Empty;
			DataSet odsRes = null;
			DataRow dr = null;
			string sToCode = string.Empty;
			int iLinkType = -1;
			int iObjectType = -1;
			try
			{
				GetRowGrdAttachments(ref dr);
				// getObjectDetails fills the three locals by reference. Only iObjectType decides
				// the branch below.
				getObjectDetails(ref sToCode, ref iLinkType, ref iObjectType);
				// When no object type was resolved, the attachment is first pushed through
				// ReferenceDocumentOperations with operation code 3. The check-in/check-out call
				// runs only after that step succeeds.
				if (iObjectType == -1)
				{
					if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
					{
						DataSet ds = new DataSet();
						// The filter is built from iDocID, and only the first matching attachment
						// row is copied.
						DataRow[] dtRows = oDsAttachments.Tables[0].Select("IDOC_ID = " + iDocID);
						if (dtRows != null && dtRows.Length > 0)
						{
							CreateReferenceDocumentDataset(ref ds);
							DataRow row = ds.Tables[0].NewRow();
							row["IDOC_ID"] = dtRows[0]["IDOC_ID"];
							row["DOC_NO"] = dtRows[0]["DOC_NO"];
							row["INT_REV_NO"] = dtRows[0]["INT_REV_NO"];
							// The reference dataset's VERSION_NO comes from the attachment row's
							// ASSO_VER_NO column.
							row["VERSION_NO"] = dtRows[0]["ASSO_VER_NO"];
							ds.Tables[0].Rows.Add(row);
							// The shared sErr field is cleared first, so any text found in it
							// afterwards can only come from this call.
							sErr = string.Empty;
							oTools.oIShowObj.ReferenceDocumentOperations(ref ds, 3, ref sErr, false);
							// An error here ends the method with -1 before any checkout is tried.
							// The message is shown as Information and is not logged.
							if (sErr.Length > 0)
							{
								MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
								return -1;
							}
						}
					}
				}
				odsRes = new DataSet();
				// A negative result becomes an exception carrying sErr, so the catch block shows
				// and logs the message.
				if (oTools.oIShowObj.CheckIn_CheckOut(iDocID, eFileOperationType, ref odsRes, ref sErr) < 0) throw new ApplicationException(sErr);
				iRetValue = SUCCESS;
			}
			catch (Exception ex)
			{
				iRetValue = FAILED;
				// Blank messages are not shown, but they are still logged below.
				if (!ex.Message.Trim().Equals(string.Empty)) MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
				}
				catch { }
			}
			finally
			{
				odsRes = null;
			}
			return iRetValue;
		}

		/// <summary>
		/// Check out associated reference document
		/// </summary>
		private void AttachmentCheckOut()
		{
			// iIsCheckOut starts at -1, so a blank LINK_TYPE matches neither link type tested
			// below.
			Int32 iDocID = 0;
			DataRow drSelected = null;
			Int32 iIsCheckOut = -1;
			try
			{
				// The method quietly returns when no attachment row is selected.
				if (GetRowGrdAttachments(ref drSelected) != 1 || drSelected == null)
					return;
				if (drSelected["LINK_TYPE"] != null && drSelected["LINK_TYPE"].ToString().Trim() != string.Empty)
					int.TryParse(drSelected["LINK_TYPE"].ToString().Trim(), out iIsCheckOut);
				// Only rows linked as Checkout or CopyOut are checked out. Any other link type
				// does nothing.
				if (iIsCheckOut == (int)Shared.Enumerators.DocLinkTypes.Checkout || iIsCheckOut == (int)Shared.Enumerators.DocLinkTypes.CopyOut)
				{
					if (drSelected["IDOC_ID"] != null && drSelected["IDOC_ID"].ToString().Trim() != string.Empty)
					{
						// A non-numeric IDOC_ID parses to 0, and that 0 is passed to
						// CheckIn_CheckOut.
						int.TryParse(drSelected["IDOC_ID"].ToString().Trim(), out iDocID);
						// The check-in/check-out buttons are refreshed only when the checkout
						// returns exactly 1.
						if (CheckIn_CheckOut(iDocID, Enumerators.FileOperationType.CheckOut) == 1)
						{
							if (EnableDisableCheckOutCheckIn(iDocID, ref sErr))
							{
							}
						}
					}
				}
			}
			catch { }
		}
		/// <summary>
		/// Shows document Association tree
		/// </summary>
		private void ShowAssociationDetails()
		{
			// This local sErr hides the form-level field, so errors from this method never reach
			// other methods through sErr.
			string sErr = string.Empty;
			int iObjID = -1;
			int iObjType = -1;
			string sLnkTyp = string.Empty;
			try
			{
				getObjectDetails(ref sLnkTyp, ref iObjID, ref iObjType);
				// The comparison is an exact, case-sensitive match on this literal, spelling
				// included. Every other value takes the generic association path below.
				if (sLnkTyp == "Referrence")
				{
					if (iObjID == -1) throw new ApplicationException("Failed to get selected document details.");
					if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
					{
						DataSet ds = new DataSet();
						DataRow[] dtRows = oDsAttachments.Tables[0].Select("IDOC_ID = " + iObjID);
						if (dtRows != null && dtRows.Length > 0)
						{
							CreateReferenceDocumentDataset(ref ds);
							DataRow row = ds.Tables[0].NewRow();
							row["IDOC_ID"] = dtRows[0]["IDOC_ID"];
							row["DOC_NO"] = dtRows[0]["DOC_NO"];
							row["INT_REV_NO"] = dtRows[0]["INT_REV_NO"];
							row["VERSION_NO"] = dtRows[0]["ASSO_VER_NO"];
							ds.Tables[0].Rows.Add(row);
							sErr = string.Empty;
							// The reference-document operation runs with code -1 here, where
							// CheckIn_CheckOut uses 3.
							oTools.oIShowObj.ReferenceDocumentOperations(ref ds, -1, ref sErr, false);
							if (sErr.Length > 0)
								throw new Exception(sErr);
						}
					}
				}
				else
				{
					// The generic path needs both the object id and the object type. A missing one
					// raises the same error as the reference path.
					if (iObjType == -1 || iObjID == -1) throw new ApplicationException("Failed to get selected document details.");
					if (!(oTools.oIShowObj.ShowAssoDetails(iObjID, iObjType, ref sErr) == 1))
					{
						// When ShowAssoDetails fails without giving a reason, a stock message from
						// MsgManager is shown instead.
						if (!(sErr.Length > 0)) sErr = MsgManager.GetMessage("M_6184");
						throw new ApplicationException(sErr);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
				}
				catch { }
			}
		}
		/// <summary>
		/// Removes the selected attachment from the localgrid and not from nucleus database until finish
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tsmAttReomve_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// To view the document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tsmAttDetails_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// To copy out from Nucleus DataBase
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tsmAttCopyout_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// To preview the selected document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tsmAttPreview_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// This method returns FILE_ID for a IDOC_ID
		/// </summary>
		/// <param name="idocid"></param>
		/// <param name="iFileid"></param>
		private void getFileID(int idocid, ref int iFileid)
		{
			string[] a_sSQL = null;
			DataSet ds = null;
			sErr = string.Empty;
			// iFileid is reset first, so the caller gets -1 when the query fails or returns no
			// rows.
			iFileid = -1;
			try
			{
				a_sSQL = new string[1];
				// The query goes through GetData as a one-element array, with the same "*," prefix
				// used by every GetData query in this file.
				a_sSQL[0] = "*, SELECT FILE_ID FROM DOC_INFO WHERE IDOC_ID=" + idocid;
				if (oTools.GetData(oTools.Native, a_sSQL, ref ds, ref sErr) == 1)
				{
					if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
					{
						// A DBNull FILE_ID converts to an empty string, which TryParse turns into
						// 0 rather than -1.
						int.TryParse(ds.Tables[0].Rows[0]["FILE_ID"].ToString(), out iFileid);
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are only logged. The caller learns of the failure only through the -1
				// or 0 left in iFileid.
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
				}
				catch { }
			}
			finally
			{
				a_sSQL = null;
				ds = null;
			}
		}
		private void frmWorkspacePreview_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void FillTestTabpage()
		{
			StringBuilder sbScript = null;
			try
			{
			}
			catch { }
			finally
			{
				sbScript = null;
			}
		}
		private void gvHeadDetails_RowStyle(object sender, RowStyleEventArgs e)
		{
			try
			{
				GridView View = sender as GridView;
				string Val = "";
				
				// Negative row handles are skipped, so only data rows get styled.
				if (e.RowHandle >= 0)
				{
					// A row whose SLNO shows "0" is drawn as a heading in bold 11-point text.
					// Every other row uses regular 8.25-point text.
					Val = View.GetRowCellDisplayText(e.RowHandle, View.Columns["SLNO"]).ToString();
					string desc = (View.GetRowCellValue(e.RowHandle, View.Columns["DESC"])).ToString();
					Font font = null;
					// The grid's painted row font is the starting point, so only the size and
					// style change and the font family stays the same.
					font = View.PaintAppearance.Row.Font;
					if (Val == "0")
					{
						
						font = new Font(font.FontFamily, 11, FontStyle.Bold);
						e.Appearance.Font = font;
					}
					else
					{
						
						font = new Font(font.FontFamily, 8.25f, FontStyle.Regular);
						e.Appearance.Font = font;
					}
				}
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
				}
				catch { }
			}
		}
		private void gvHeadDetails_CalcRowHeight(object sender, RowHeightEventArgs e)
		{
			int rHandle = 0;
			try
			{
				rHandle = e.RowHandle;

				
				// iCalculatedRows is a form field that keeps adding each handle, with handle 0
				// counting as 1. For handles 0 to 4 in order the total is 1+1+2+3+4 = 11, which is
				// not over 11. Handle 5 brings it to 16, and from then on the method returns at
				// once.
				iCalculatedRows += (e.RowHandle == 0 ? 1 : e.RowHandle);
				if (iCalculatedRows > 11)
				{
					return;
				}
				// Only handles 0 to 4 add to iHeight, so iHeight builds up the height of the first
				// five rows, for example 5 × 20 = 100 pixels for 20-pixel rows.
				if (rHandle == 0) iHeight += e.RowHeight;
				if (rHandle == 1) iHeight += e.RowHeight;
				if (rHandle == 2) iHeight += e.RowHeight;
				if (rHandle == 3) iHeight += e.RowHeight;
				if (rHandle == 4) iHeight += e.RowHeight;
			}
			catch
			{
				//Swallow the exception
			}
		}
		/// <summary>
		/// Loads the details of the resources to preview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pBResourse_Click(object sender, EventArgs e)
		{
			try
			{
				// Errors here are logged without a message box.
				CacheViewForWorkspace();
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "pBResourse_Click", this.Name, "Workflow");
				}
				catch { }
			}
		}
		private void CacheViewForWorkspace()
		{
		}

		private void llblResources_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The flag is set before the view is loaded, and nothing in this file resets it.
				bShowResource = true;
				CacheViewForWorkspace();
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "llblResources_LinkClicked", Name, "Workflow");
				}
				catch { }
			}
		}

		private void frmWorkspacePreview_Resize(object sender, EventArgs e)
		{
		}

		#endregion
		#region Accept / Reject
		#region Events
		#region WebBrowser Events
		private void wbPreview_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Marking Ctrl key combinations as input keys lets the browser control handle them
			// itself instead of having them treated as dialog or navigation keys.
			if (e.Control)
			{
				e.IsInputKey = true;
			}
		}
		#endregion WebBrowser Events
		#endregion Events
		#region Methods
		#region SetVisibility
		/// <summary>
		/// This method shows the operation log of the selected object in the recent actions grid
		/// </summary>
		/// <param name="iObjID">Object id</param>
		/// <param name="sObjType">Object type</param>
		/// <param name="sErr">Error message</param>
		private void ShowRecentDetails(int iObjID, string sObjType, ref string sErr)
		{
			string[] sSQL = new string[1];
			DataSet osDs = null;
			try
			{
				// The mode field and the panel visibility are switched before the query runs, so
				// they stay switched even if loading the log throws.
				iRChangesorWF = 2;
				SetWFPrOrRCVisible(false);
				gvRecentActions.OptionsBehavior.Editable = false;
				// Only TSK and DOC build a query. Both call the same stored procedure with the
				// object id and differ only in the type literal.
				if (sObjType == "TSK")
				{
					sSQL[0] = string.Empty;
					osDs = new DataSet();
					sSQL[0] = "*,EXEC OBJECTWISE_OPERATION_LOG " + iObjID + ",'TSK'";
				}
				else if (sObjType == "DOC")
				{
					sSQL[0] = string.Empty;
					osDs = new DataSet();
					sSQL[0] = "*,EXEC OBJECTWISE_OPERATION_LOG " + iObjID + ",'DOC'";
				}
				// The return code is not checked. Whether rows came back alone decides between
				// binding the grid and clearing it.
				oTools.GetData(oTools.Native, sSQL, ref osDs, ref sErr);
				if (osDs != null && osDs.Tables.Count > 0 && osDs.Tables[0].Rows.Count > 0)
				{
					grdRecentActions.DataSource = osDs.Tables[0].DefaultView;
					grdRecentActions.RefreshDataSource();
				}
				else
				{
					// Clearing the data source keeps a previous object's log from staying on
					// screen when the new query returns nothing.
					grdRecentActions.DataSource = null;
				}
				// The grid layout is applied again after every load, including empty ones.
				SetRecentGRdProp();
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "ShowRecentDetails", this.Name, "Workflow");
				}
				catch { }
			}
			finally
			{
				sSQL = null;
			}
		}
		/// <summary>
		/// This method returns Recent changes log for the selected document.    
		/// </summary>
		/// <param name="iDocID">DocumentID</param>
		private void RecentChanges(int iDocID)
		{
			string[] sSQL = new string[1];
			DataSet osDs = new DataSet();
			// Editing is switched off before the try block, so it happens even if the query
			// throws.
			gvRecentActions.OptionsBehavior.Editable = false;
			try
			{
				sSQL[0] = string.Empty;
				osDs = new DataSet();
				// This is the same DOC query as in ShowRecentDetails, but errors land in the
				// form-level sErr field.
				sSQL[0] = "*,exec OBJECTWISE_OPERATION_LOG " + iDocID + ",'DOC'";
				oTools.GetData(oTools.Native, sSQL, ref osDs, ref sErr);
				if (osDs != null && osDs.Tables.Count > 0 && osDs.Tables[0].Rows.Count > 0)
				{
					grdRecentActions.DataSource = osDs.Tables[0].DefaultView;
					grdRecentActions.RefreshDataSource();
				}
				else
				{
					grdRecentActions.DataSource = null;
				}
				SetRecentGRdProp();
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "RecentChanges", this.Name, "Workflow");
				}
				catch { }
			}
		}
		/// <summary>
		/// This method sets the grid Columns and row properties.
		/// </summary>
		private void SetRecentGRdProp()
		{
			try
			{
				gvRecentActions.OptionsView.ShowHorzLines = false;
				gvRecentActions.OptionsView.ShowVertLines = false;
				gvRecentActions.OptionsView.ShowIndicator = false;
				gvRecentActions.OptionsView.ShowGroupPanel = false;
				gvRecentActions.BestFitColumns();
				// Setting a group index groups the recent actions by the gcDate column.
				gcDate.GroupIndex = 1;
				// With rows present, selection is cleared and focus moves to row handle 0, which
				// is expanded, so the log opens on its first row. Exceptions here are ignored.
				if (gvRecentActions != null && gvRecentActions.RowCount > 0)
				{
					gvRecentActions.ClearSelection();
					gvRecentActions.FocusedRowHandle = 0;
					gvRecentActions.SetRowExpanded(0, true);
				}
			}
			catch { }
		}
		#endregion SetVisibility
		/// <summary>
		/// This method is to show the details of the attachemnnts 
		/// </summary>
		private void showDetails()
		{
			Int32 iDocId = 0;
			Int32 iRoutingSubId = 0;
			// The shared oDrSelected field is cleared so that a match left from an earlier call
			// cannot be reused.
			oDrSelected = null;
			DataRow dr = null;
			try
			{
				if (GetRowGrdAttachments(ref dr) != 1 || dr == null)
					return;
				// For DOC the document shown is the form's own iDocID. The local iDocId actually
				// holds the ROUTING_ID from the first routing row.
				if (sObjType == "DOC")//Workflow
				{
					if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
					{
						// Convert.ToInt32 throws on a non-numeric or null value. The catch block
						// then shows the message as Information.
						iDocId = Convert.ToInt32(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString());
						iRoutingSubId = Convert.ToInt32(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"]);
						ShowDocDetails(iDocID, iDocId, iRoutingSubId);
					}
				}
				else if (sObjType == "TSK")//Task
				{
					if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
					{
						int iAssodocID = -1;
						if (dr["IDOC_ID"] != null && dr["IDOC_ID"].ToString().Trim() != string.Empty)
							oDrSelected = oDsAttachments.Tables[0].Select("IDOC_ID=" + dr["IDOC_ID"].ToString().Trim() + " AND DOC_TYPE='Original'");
						if (oDrSelected != null && oDrSelected.Length > 0)
						{
							int.TryParse(oDrSelected[0]["IDOC_ID"].ToString(), out iAssodocID);
							// The routing ids come from the first row of oDsWFRouting. TryParse
							// leaves 0 when a value is not numeric.
							int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iDocId);
							int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iRoutingSubId);
							ShowDocDetails(iAssodocID, iDocId, iRoutingSubId);
						}
					}
				}
				else
				{//Final Doc
					// Every object type other than DOC and TSK follows the same lookup as the task
					// branch.
					if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.Tables[0].Rows.Count > 0)
					{
						int iAssodocID = -1;
						if (dr["IDOC_ID"] != null && dr["IDOC_ID"].ToString().Trim() != string.Empty)
							oDrSelected = oDsAttachments.Tables[0].Select("IDOC_ID=" + dr["IDOC_ID"].ToString().Trim() + " AND DOC_TYPE='Original'");
						if (oDrSelected != null && oDrSelected.Length > 0)
						{
							int.TryParse(oDrSelected[0]["IDOC_ID"].ToString(), out iAssodocID);
							int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iDocId);
							int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iRoutingSubId);
							ShowDocDetails(iAssodocID, iDocId, iRoutingSubId);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Document");
				}
				catch { }
			}
		} 
		#endregion Methods
		#endregion Accept / Reject
		private void documentPreview()
		{
			string sErr = string.Empty;
			int iDocId = -1;
			DataRow drSelected = null;
			try
			{
				if (GetRowGrdAttachments(ref drSelected) != 1 || drSelected == null)
					return;
				// For DOC the form's own document is previewed. Otherwise the selected row's
				// IDOC_ID is used, and iDocId stays -1 when that cell is blank.
				if (sObjType == "DOC")
					iDocId = iDocID;
				else
				{
					if (drSelected["IDOC_ID"] != null && drSelected["IDOC_ID"].ToString().Trim() != string.Empty)
						int.TryParse(drSelected["IDOC_ID"].ToString().Trim(), out iDocId);
				}
				// A result below 1 from View raises the error text, which is then shown and
				// logged.
				if (oTools.oIShowObj.View(iDocId, ref sErr, -1, -1) < 1) throw new ApplicationException(sErr);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
				}
				catch { }
			}
		}
		#region TreeList
		void documentReplace()
		{
			string sErr = string.Empty;
			int iDocId = -1;
			DataSet ds = new DataSet();
			DataSet odsAPPFile = new DataSet();
			DataRow drSelected = null;
			int iLinkType = 0;
			int iRetVal = -1;
			#region Check Whether A Actvie workflow is there
			string sData = string.Empty;
			int iState = -1;
			//security
			string[] sSQL = new string[1];
			bool bReturn = false;
			DataSet ods = new DataSet();
			NucleusEnumerators.SecurityAccess eAccesDenied = NucleusEnumerators.SecurityAccess.OnlyView;
			#endregion Check Whether A Actvie workflow is there
			try
			{
				// Both security helpers are built on every call from the shared oTools instance.
				WSecurity.CSecurity CSecurity = new WSecurity.CSecurity(ref oTools);
				Utilities.DocumentTools oDocumentTools = new Utilities.DocumentTools(ref oTools);
				if (GetRowGrdAttachments(ref drSelected) != 1 || drSelected == null)
					return;
				// LINK_TYPE is parsed without a blank check. Blank or non-numeric text becomes 0.
				int.TryParse(drSelected["LINK_TYPE"].ToString().Trim(), out iLinkType);

				if (drSelected["IDOC_ID"] != null && drSelected["IDOC_ID"].ToString().Trim() != string.Empty)
					int.TryParse(drSelected["IDOC_ID"].ToString().Trim(), out iDocId);

				// Checkout links are refused while the document is checked out, which is detected
				// from a non-blank COUT_BY. The user then needs the ReplaceDocuments right through
				// SM_CheckSecurity.
				if (iLinkType == (int)Shared.Enumerators.DocLinkTypes.Checkout)
				{
					iRetVal = 1;
					int iAssoc_TaskID = 0;
					// When there is no valid id, the details are never loaded. ods then has no
					// table, so the COUT_BY test is skipped.
					if (iDocId > 0)
						iRetVal = oDocumentTools.Get_DocumentDetails(iDocId, ref ods, ref sErr, false);
					// The checked-out test applies only when exactly one table with exactly one
					// row came back.
					if (iRetVal == 1 && ods != null && ods.Tables.Count == 1 && ods.Tables[0].Rows.Count == 1)
					{
						if (!ods.Tables[0].Rows[0]["COUT_BY"].ToString().Trim().Equals(string.Empty))
						{
							throw new Exception(MsgManager.GetMessage("M_17345"));
						}
					}
					//to check if the user is having privilege replace AttachmentDocument
					bReturn = false;
					bReturn = CSecurity.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.DOC, iDocId, oTools.LoginName, WSecurity.CSecurity.SecurityAccess.ReplaceDocuments, ref sErr);
					if (!bReturn)
					{
						throw new Exception(sErr);
					}
				}
				else if (iLinkType == (int)Shared.Enumerators.DocLinkTypes.CopyOut)
				{
					ods = new DataSet();
					iRetVal = 1;
					int iAssoc_TaskID = 0;
					int iFocussedRowHandle = 0;
					if (iDocId > 0)
						iRetVal = oDocumentTools.Get_DocumentDetails(iDocId, ref ods, ref sErr, false);
					if (iRetVal == 1 && ods != null && ods.Tables.Count == 1 && ods.Tables[0].Rows.Count == 1)
					{
						if (!ods.Tables[0].Rows[0]["COUT_BY"].ToString().Trim().Equals(string.Empty))
						{
							throw new Exception(MsgManager.GetMessage("M_17346"));
						}
					}
					eAccesDenied = NucleusEnumerators.SecurityAccess.OnlyView;
					// oNucSecurity is created on first use and reused for later calls on this
					// form.
					if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
					eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocId, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.ReplaceDocuments, oTools.LoginName, ref eAccesDenied, ref sErr);
					// OnlyView access counts as a denial even when the check itself returns
					// Success. A blank error text falls back to "Access denied.".
					if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
					{
						throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
					}
				}
				else
				{
					// For other link types the required right depends on the link: Attachment
					// needs UpdateDocuments, GPRAContainor needs ViewDocuments, and GPRAReference
					// and Reference need Edit. Evidence, Rejected and Undone need no check.
					eSuccess = NucleusEnumerators.ReturnCode_Nucleus.UnKnownFailure;
					switch (iLinkType)
					{
						case (int)Shared.Enumerators.DocLinkTypes.Attachment: //Update

							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocId, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.UpdateDocuments, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.GPRAContainor:
							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocId, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.ViewDocuments, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.GPRAReference:
							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocId, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.Edit, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.Checkout:
							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocID, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.ViewAssociationTree, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.Reference:
							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocId, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.Edit, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.CopyOut:
							if (oNucSecurity == null) oNucSecurity = new cSecurity(ref oTools);
							eSuccess = oNucSecurity.CheckSecurity<NucleusEnumerators.Document.Security>(iDocID, NucleusEnumerators.Nucleus_Objects.DOC, NucleusEnumerators.Document.Security.ReplaceDocuments, oTools.LoginName, ref eAccesDenied, ref sErr);
							if (eSuccess != NucleusEnumerators.ReturnCode_Nucleus.Success || eAccesDenied == NucleusEnumerators.SecurityAccess.OnlyView)
							{
								throw new Exception(sErr.Length > 0 ? sErr : "Access denied.");
							}
							break;

						case (int)Shared.Enumerators.DocLinkTypes.Evidence:
							break;

						case (int)Shared.Enumerators.DocLinkTypes.Rejected:
							break;

						case (int)Shared.Enumerators.DocLinkTypes.Undone:
							break;

					}
				}
				// The condition reduces to: link type is -1, CopyOut or Checkout. Those replace
				// the document itself and preview it. Any other link type, such as Attachment,
				// goes to ReplaceAttachment.
				if (!(iLinkType != -1 && iLinkType != (int)Shared.Enumerators.DocLinkTypes.CopyOut)
					|| iLinkType == (int)Shared.Enumerators.DocLinkTypes.Checkout)
				{
					// Replace_Doc fills ds by reference, and a result below 1 aborts with its
					// error text.
					if (oTools.oIShowObj.Replace_Doc(iDocId, ref ds, ref sErr) < 1) throw new ApplicationException(sErr);

					string[] sSQL1 = new string[1];
					// The file name, file type and file id are looked up through FILE_INDEX and
					// written into the first row of the dataset Replace_Doc returned.
					sSQL1[0] = "*, SELECT ORIGINAL_F_NAME,FILE_TYPE,FI.FILE_ID,DOC_DESCRIPTION" +
						" FROM DOC_INFO INNER JOIN FILE_INDEX FI ON FI.FILE_ID = DOC_INFO.FILE_ID" +
						" WHERE IDOC_ID=" + iDocId + "";
					oTools.GetData(oTools.Native, sSQL1, ref odsAPPFile, ref sErr);
					if (odsAPPFile != null && odsAPPFile.Tables.Count > 0 && odsAPPFile.Tables[0].Rows.Count > 0)
					{
						ds.Tables[0].Rows[0]["ORIGINAL_F_NAME"] = odsAPPFile.Tables[0].Rows[0]["ORIGINAL_F_NAME"];
						ds.Tables[0].Rows[0]["FILE_TYPE"] = odsAPPFile.Tables[0].Rows[0]["FILE_TYPE"];
						ds.Tables[0].Rows[0]["FILE_ID"] = odsAPPFile.Tables[0].Rows[0]["FILE_ID"];
						// AcceptChanges marks the copied values as unchanged in ds.
						ds.AcceptChanges();
					}
					Panel ppControl = null;
					bool bLocal = false;
					ppControl = PanelPreviewButton;
					
					
					
					// The preview uses FILE_ID from ds. If the lookup above returned no rows, it
					// is whatever Replace_Doc put there, and a non-numeric value throws into the
					// catch block.
					PreviewInAutoView(iDocId, -1, Convert.ToInt32(ds.Tables[0].Rows[0]["FILE_ID"].ToString()), bLocal, -1, ppControl, ref sErr);
					
				}
				else
					ReplaceAttachment(drSelected);
				// The workflow is reloaded after either replace path, but not when a check threw
				// earlier.
				LoadWF();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workspace");
				}
				catch { }
			}
			finally
			{
				ds = null;
				drSelected = null;
				odsAPPFile = null;
				sData = string.Empty;
				sErr = string.Empty;
				sSQL = null;
				ods = null;
			}
		}

		private void ReplaceAttachment(DataRow oRow)
		{
			int iLinkObjId = -1, iIDocid = -1;
			string sRevNo = string.Empty;
			string sUserRevNo = string.Empty;
			int iVerNo = -1;
			string[] sSQL1 = new string[1];
			DataSet odsIdoc = new DataSet();
			string sErr = string.Empty;
			try
			{

				// Nothing happens unless the row has a positive LINK_OBJECT_ID. A blank or
				// non-numeric value parses to 0 and stops here.
				int.TryParse(oRow["LINK_OBJECT_ID"].ToString().Trim(), out iLinkObjId);
				if (iLinkObjId < 1) return;
				sSQL1[0] = "*,SELECT * FROM DOC_INFO WHERE IDOC_ID =" + iLinkObjId;
				// A failed query is logged only. No message box is shown from this method.
				if (oTools.GetData(oTools.Native, sSQL1, ref odsIdoc, ref sErr) != 1) throw new Exception(sErr);
				if (odsIdoc != null && odsIdoc.Tables.Count > 0 && odsIdoc.Tables[0].Rows.Count > 0)
				{
					int.TryParse(oRow["IDOC_ID"].ToString().Trim(), out iIDocid);
					// Only a negative IDOC_ID stops the replace. A blank value parses to 0 and
					// passes this check.
					if (iIDocid < 0) return;
					// Revision values are taken only when non-blank. Otherwise empty strings are
					// passed on.
					if (odsIdoc.Tables[0].Rows[0]["REV_NO_VALUE"] != null && odsIdoc.Tables[0].Rows[0]["REV_NO_VALUE"].ToString().Trim() != string.Empty)
						sRevNo = odsIdoc.Tables[0].Rows[0]["REV_NO_VALUE"].ToString().Trim();
					if (odsIdoc.Tables[0].Rows[0]["USER_REV_NO_VALUE"] != null && odsIdoc.Tables[0].Rows[0]["USER_REV_NO_VALUE"].ToString().Trim() != string.Empty)
						sUserRevNo = odsIdoc.Tables[0].Rows[0]["USER_REV_NO_VALUE"].ToString().Trim();
					if (oRow["ASSO_VER_NO"] != null && oRow["ASSO_VER_NO"].ToString().Trim() != string.Empty)
						int.TryParse(oRow["ASSO_VER_NO"].ToString().Trim(), out iVerNo);
					// The return value of ReplaceAssoDoc is not inspected. Only exceptions reach
					// the log.
					oTools.oIShowObj.ReplaceAssoDoc(iLinkObjId, iIDocid, sUserRevNo, sRevNo, iVerNo, true, ref oTools);
				}
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workspace");
				}
				catch { }
			}
			finally
			{
				sRevNo = null;
				sUserRevNo = null;
				sSQL1 = null;
				odsIdoc = null;
				sErr = string.Empty;
			}
		}
		#endregion TreeList

		private void wbPreview_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// documentPreview runs each time the browser finishes loading a page, so View is
			// called again on every completed navigation.
			documentPreview();
		}
	}
}
