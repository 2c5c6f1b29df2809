/*
 * Lets the user reorder rows and keep the mail mapping held in memory in step with the "multiple"
 * part of the mail configuration form. It also saves that mapping through SaveMultiple. The shared
 * state is oDsMultipleMailMappingDetails: its first table holds one mapping row per source stage,
 * destination stage and response, and its MAIL_MAP_FIELDS table holds the field rows of each
 * mapping, keyed by WF_MAIL_MAPPING_ID. The up and down buttons exchange SL_NO values in gridView1
 * and re-sort. They then look up the mapping row chosen by the stage and response combos and
 * rebuild its field rows from the selected-properties grid. txtMultipleSubject_Validated loads the
 * dataset when it is empty, creates or updates the mapping row and rebuilds its fields. The move
 * buttons change field rows only for a mapping row that already exists. The OK and Apply buttons
 * call SaveMultiple and report its return code.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Workflow
{
	public partial class frmWFMailConfig : System.Windows.Forms.Form
	{
		#region Move Up & Move Down
		/// <summary>
		/// Exchanges the SL_NO of the focused gridView1 row with the row above it and re-sorts. It
		/// then replaces the MAIL_MAP_FIELDS rows of the current mapping with the contents of the
		/// selected-properties grid.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				gridView1.Focus();
				int iRowHandle = gridView1.FocusedRowHandle;
				// Handle 0 is the first row and has nothing above it. Negative handles are not
				// data rows, so they stop here as well.
				if (iRowHandle <= 0) 
					return;

				DataRow drStart = gridView1.GetDataRow(iRowHandle);
				DataRow drEnd = gridView1.GetDataRow(iRowHandle - 1);

				//Swap the SlNo's
				object oStartID = drStart["SL_NO"];
				object oEndID = drEnd["SL_NO"];

				// Only the SL_NO values trade places and the rows stay where they are, so the move
				// becomes visible only after SortGrid. For example, if the focused row holds 4 and
				// the row above holds 3, the focused row now holds 3 and the ascending sort puts
				// it first.
				drStart["SL_NO"] = oEndID;
				drEnd["SL_NO"] = oStartID;

				//Sort
				SortGrid();

                // Response is taken from the response combo
                int iResponse = 0;
                // With two items, index 0 gives 1 and index 1 gives 2, while no selection (-1)
                // gives 0. With one item, or any other count, the value stays 0.
                // txtMultipleSubject_Validated stores RESPONSE by the same rule, which is why a
                // row created there can be found here.
                if (cboMultipleResponse.Items.Count == 2)
                {
                    iResponse = cboMultipleResponse.SelectedIndex + 1;
                }
                if (cboMultipleResponse.Items.Count == 1)
                {
                    iResponse = 0;
                }

                // The IDs stay -1 when a combo has no selected value. A value that does not parse
                // becomes 0, because TryParse resets its out argument on failure.
                int iCurrentStageID = -1;
                int iNextStageID = -1;
                string sWhereClause = string.Empty;

                if (cboMultipleCurrentStage.SelectedValue != null)
                    int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iCurrentStageID);

                if (cboMultipleNextStage.SelectedValue != null)
                    int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iNextStageID);

                // The filter is built only from integers, so no quoting is needed. Only the first
                // match is used below. Without a match the method ends here and the swap and sort
                // remain.
                DataRow[] drEvent = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID" + "=" + iNextStageID.ToString()
                    + " and SOURCE_STAGE_ID" + "=" + iCurrentStageID.ToString() + " AND RESPONSE" + "=" + iResponse.ToString());

                if (drEvent != null && drEvent.Length != 0)
                {
                    // The field rows of the mapping are replaced as a whole instead of patched:
                    // every row with this mapping ID is removed and then recreated from the grid.
                    // This way the stored SL_NO values follow the grid's current numbering.
                    if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                    {
                        DataRow[] drExistRow = null;

                        //to take care of deleting existing selections to the table
                        //remove current rows from the appropriate table
                        drExistRow = null;
                        drExistRow = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(drEvent[0]["WF_MAIL_MAPPING_ID"].ToString()) + "'");

                        if (drExistRow != null && drExistRow.Length != 0)
                        {
                            for (int i1 = 0; i1 < drExistRow.Length; i1++)
                            {
                                // Rows.Remove takes each row out of the table at once instead of
                                // marking it Deleted. No trace of the previous selection is left
                                // in MAIL_MAP_FIELDS.
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(drExistRow[i1]);
                            }
                        }

                        //add into MAIL_MAP_FIELDS all the new entries
                        if (grdSelectedProperties.DataSource != null)
                        {
                            DataTable dtFieldTable = null;
                            try
                            {
                                // A DataView source is copied into a new table by ToTable. A
                                // DataTable source makes the cast fail, and the catch then uses
                                // that table directly. Any other source type throws inside the
                                // catch and ends in the outer handler.
                                dtFieldTable = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                            }
                            catch (Exception ex1)
                            {
                                dtFieldTable = (DataTable)grdSelectedProperties.DataSource;
                            }
                            DataRow drNew = null;

                            if (dtFieldTable != null && dtFieldTable.Rows.Count > 0)
                            {
                                int iMaxRow = 0;
                                int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)", "WF_MAIL_MAPPING_ID='" + drEvent[0]["WF_MAIL_MAPPING_ID"].ToString() + "'").ToString(), out iMaxRow);

                                for (int iCol = 0; iCol < dtFieldTable.Rows.Count; iCol++)
                                {
                                    // Grid rows whose FIELD_ID is DBNull or empty text are
                                    // skipped. SL_NO is copied as the grid row holds it, so the
                                    // order in MAIL_MAP_FIELDS is whatever order the grid
                                    // numbering gives.
                                    if (dtFieldTable.Rows[iCol]["FIELD_ID"] != DBNull.Value && dtFieldTable.Rows[iCol]["FIELD_ID"].ToString().Length > 0)
                                    {
                                        drNew = null;
                                        drNew = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
                                        drNew["WF_MAIL_MAPPING_ID"] = drEvent[0]["WF_MAIL_MAPPING_ID"];
                                        drNew["FIELD_ID"] = dtFieldTable.Rows[iCol]["FIELD_ID"];
                                        drNew["SL_NO"] = dtFieldTable.Rows[iCol]["SL_NO"];
                                        drNew["FIELD_NAME_DISPLAY"] = dtFieldTable.Rows[iCol]["FIELD_NAME_DISPLAY"];

                                        oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(drNew);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                // The error is shown and then logged. A failure of the logging itself is
                // swallowed, so the message box may be the only trace.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnUP_Click", this.Name, " Document");
                }
                catch
                {
                }
                return;
            }

        }

        /// <summary>
        /// Mirrors btnUp_Click with the row below. It does the same response and stage lookup and
        /// the same MAIL_MAP_FIELDS rebuild after the swap.
        /// </summary>
        private void btnDown_Click(object sender, System.EventArgs e)
        {
            try
            {
                gridView1.Focus();
                int iRowHandle = gridView1.FocusedRowHandle;
                // A negative handle is not a data row, so nothing is moved.
                if (iRowHandle < 0) return;
                // The last data row has no row below it. With 5 rows the handles run from 0 to 4,
                // so handle 4 returns here.
                if (iRowHandle >= gridView1.DataRowCount - 1) return;

                DataRow drStart = gridView1.GetDataRow(iRowHandle);
                DataRow drEnd = gridView1.GetDataRow(iRowHandle + 1);

                //Swap the SlNo's
                object oStartID = drStart["SL_NO"];
                object oEndID = drEnd["SL_NO"];

                // For example, if handle 2 holds SL_NO 3 and handle 3 holds SL_NO 4, the values
                // trade places, and SortGrid then shows the formerly focused row one place lower.
                drStart["SL_NO"] = oEndID;
                drEnd["SL_NO"] = oStartID;

                //Sort
                SortGrid();

                // Response is taken from the response combo
                int iResponse = 0;
                if (cboMultipleResponse.Items.Count == 2)
                {
                    iResponse = cboMultipleResponse.SelectedIndex + 1;
                }
                if (cboMultipleResponse.Items.Count == 1)
                {
                    iResponse = 0;
                }

                int iCurrentStageID = -1;
                int iNextStageID = -1;
                string sWhereClause = string.Empty;

                if (cboMultipleCurrentStage.SelectedValue != null)
                    int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(), out iCurrentStageID);

                if (cboMultipleNextStage.SelectedValue != null)
                    int.TryParse(cboMultipleNextStage.SelectedValue.ToString(), out iNextStageID);

                // This uses the same key as btnUp_Click. If no mapping row exists yet for this
                // stage pair and response, the field rows are left alone.
                DataRow[] drEvent = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID" + "=" + iNextStageID.ToString()
                    + " and SOURCE_STAGE_ID" + "=" + iCurrentStageID.ToString() + " AND RESPONSE" + "=" + iResponse.ToString());

                if (drEvent != null && drEvent.Length != 0)
                {
                    if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
                    {
                        DataRow[] drExistRow = null;

                        //to take care of deleting existing selections to the table
                        //remove current rows from the appropriate table
                        drExistRow = null;
                        drExistRow = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(drEvent[0]["WF_MAIL_MAPPING_ID"].ToString()) + "'");

                        if (drExistRow != null && drExistRow.Length != 0)
                        {
                            for (int i1 = 0; i1 < drExistRow.Length; i1++)
                            {
                                oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(drExistRow[i1]);
                            }
                        }


                        //add into MAIL_MAP_FIELDS all the new entries
                        if (grdSelectedProperties.DataSource != null)
                        {
                            DataTable dtFieldTable = null;
                            try
                            {
                                dtFieldTable = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                            }
                            catch (Exception ex1)
                            {
                                dtFieldTable = (DataTable)grdSelectedProperties.DataSource;
                            }
                            DataRow drNew = null;

                            if (dtFieldTable != null && dtFieldTable.Rows.Count > 0)
                            {
                                int iMaxRow = 0;
                                // The field rows below take their SL_NO from the grid rows.
                                int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)", "WF_MAIL_MAPPING_ID='" + drEvent[0]["WF_MAIL_MAPPING_ID"].ToString() + "'").ToString(), out iMaxRow);

                                for (int iCol = 0; iCol < dtFieldTable.Rows.Count; iCol++)
                                {
                                    if (dtFieldTable.Rows[iCol]["FIELD_ID"] != DBNull.Value && dtFieldTable.Rows[iCol]["FIELD_ID"].ToString().Length > 0)
                                    {
                                        drNew = null;
                                        drNew = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
                                        drNew["WF_MAIL_MAPPING_ID"] = drEvent[0]["WF_MAIL_MAPPING_ID"];
                                        drNew["FIELD_ID"] = dtFieldTable.Rows[iCol]["FIELD_ID"];
                                        drNew["SL_NO"] = dtFieldTable.Rows[iCol]["SL_NO"];
                                        drNew["FIELD_NAME_DISPLAY"] = dtFieldTable.Rows[iCol]["FIELD_NAME_DISPLAY"];

                                        oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(drNew);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnDown_Click", this.Name, " Document");
                }
                catch
                {
                }
                return;
            }
        }

        /// <summary>
        /// Setting the sort order between BeginSort and EndSort applies it as a single re-sort.
        /// After an SL_NO swap, this re-sort is what moves the rows on screen.
        /// </summary>
        private void SortGrid()
        {
            try
            {
                gridView1.BeginSort();
                gridView1.Columns["SL_NO"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                gridView1.EndSort();
            }
            catch (Exception Ex)
            {
                // Sort errors are only shown, not logged. The calling move handler then goes on to
                // the mapping lookup as usual.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Move the current selected row up or down.
        /// </summary>
        /// <param name="sOperation">To Move UP or To move DOWN</param>
        private void MoveUpOrDown(string sOperation)
        {
            // Works on the SLNO column of the selected-properties grid, not on the SL_NO column of
            // gridView1. It numbers rows that have no SLNO, exchanges the selected row's number
            // with its neighbour's, and rebinds the grid to the re-sorted table. Any sOperation
            // other than "UP" moves the row down.
            DataRow[] drCurr = null;
            DataRow[] drPrev = null;

            DataRow drSel = null;
            DataTable dtSpecProps = null;

            int iMax = 0;

            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView oView = grdSelectedProperties.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
                // Only the first selected row is moved. With no rows or no selection, the method
                // ends without changing anything.
                if (oView.RowCount >= 1 && oView.GetSelectedRows().Length >= 1)
                {
                    drSel = oView.GetDataRow(oView.GetSelectedRows()[0]);
                    if (drSel == null) return;

                    if (grdSelectedProperties.DataSource != null)
                    {
                        // When the source is a DataView, every change below happens in a copy, and
                        // that copy is bound to the grid at the end. The previous source table is
                        // left as it was.
                        try
                        {
                            if (grdSelectedProperties.DataSource != null)
                                dtSpecProps = ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
                        }
                        catch (Exception)
                        {
                            if (grdSelectedProperties.DataSource != null)
                                dtSpecProps = (DataTable)grdSelectedProperties.DataSource;
                        }
                        if (dtSpecProps != null && dtSpecProps.Rows.Count > 0)
                        {
                            //First set SLNo for all records whose SLNo is null.
                            //i.e. imagine if user has added prodFeatures first and then IRs in that order,
                            // prodfeatures will have SLNo, while IRs will not have any. For such records,
                            // set SL nos  in the order of insert.

                            DataRow[] drNew = dtSpecProps.Select("SLNO IS NULL");
                            //If drNew.Length = 0 then all records have SLNo. so nothing to do. proceed to move the
                            // selected record.
                            //If the length of drNew is greater than 0, then there are unsorted ones which has new SLNo.
                            //sinc, we know that, all unsorted ones are added later, take them out and reset SLNo starting from MAX(SLNo)
                            if (drNew.Length != 0)
                            {
                                //MAX(SLNO) to start from + 1
                                iMax = 0;
                                // MAX ignores nulls. With SLNO values 1, 2 and 3 plus two null
                                // rows, the null rows get 4 and 5 in table order. When every SLNO
                                // is null, Compute returns DBNull, whose text is empty, so iMax
                                // stays 0 and numbering starts at 1.
                                object oMax = dtSpecProps.Compute("MAX(SLNO)", "");
                                if (oMax != null && oMax.ToString().Length > 0)
                                    int.TryParse(oMax.ToString(), out iMax);
                                foreach (DataRow drNewCol in drNew)
                                {
                                    iMax++;
                                    drNewCol["SLNO"] = iMax;
                                }
                            }
                            else
                            {
                                // With no null numbers, iMax is just the highest SLNO. It is the
                                // upper bound used when moving down.
                                object oMax = dtSpecProps.Compute("MAX(SLNO)", "");
                                if (oMax != null && oMax.ToString().Length > 0)
                                    int.TryParse(oMax.ToString(), out iMax);
                            }


                            int irow, iprevrow, inextrow;
                            irow = iprevrow = inextrow = -1;
                            //Get prev row value
                            int.TryParse(drSel["SLNO"].ToString(), out irow);
                            // Neighbours are clamped at both ends. For irow 1, iprevrow comes out
                            // as 0 and is reset to 1. For irow equal to iMax, inextrow is reset to
                            // iMax. A move past either end therefore swaps the row with itself and
                            // leaves the order unchanged.
                            iprevrow = irow - 1;
                            if (iprevrow <= 0)
                                iprevrow = irow;
                            inextrow = irow + 1;

                            if (inextrow > iMax)
                                inextrow = iMax;
                            // Making SLNO the primary key requires every number to be unique. If
                            // two rows share a number, setting the key throws, and the catch
                            // reports the error without moving anything.
                            dtSpecProps.PrimaryKey = new DataColumn[] { dtSpecProps.Columns["SLNO"] };

                            if (irow > 0 && inextrow > 0 && iprevrow > 0)
                            {
                                // With SLNO as the key, each of these selects returns at most one
                                // row.
                                drCurr = dtSpecProps.Select("SLNO='" + irow+"'");

                                if (sOperation == "UP") //Move up
                                    drPrev = dtSpecProps.Select("SLNO='" + iprevrow +"'");
                                else
                                    drPrev = dtSpecProps.Select("SLNO='" +inextrow.ToString()+"'");
                                // The neighbour must exist under that exact number. If the
                                // numbering has a gap, for example 1, 2, 5 with row 2 moving down
                                // and looking for 3, the method returns and nothing moves.
                                if (drCurr != null && drCurr.Length != 0 && drPrev != null && drPrev.Length != 0)
                                {


                                    //swap both rows primary keys
                                    drCurr[0]["SLNO"] = -1;
                                    // The temporary values -1 and -2 keep the key unique during
                                    // the exchange. Writing iprevrow straight into the current row
                                    // while the neighbour still held it would break the primary
                                    // key. Moving irow 3 up: 3 becomes -1, 2 becomes -2, then -1
                                    // becomes 2 and -2 becomes 3.
                                    drPrev[0]["SLNO"] = -2;

                                    drCurr[0]["SLNO"] = sOperation == "UP" ? iprevrow : inextrow;
                                    drPrev[0]["SLNO"] = irow;

                                    // AcceptChanges leaves every row of the copy Unchanged. The
                                    // key is then dropped, so the table no longer enforces unique
                                    // SLNO values once it is bound.
                                    dtSpecProps.AcceptChanges();

                                    //reset the primary keys
                                    dtSpecProps.PrimaryKey = null;
                                    dtSpecProps.AcceptChanges();

                                    //sort the table
                                    dtSpecProps.DefaultView.Sort = "SLNO";
                                    grdSelectedProperties.DataSource = dtSpecProps.DefaultView;
                                }
                                else
                                    return;
                            }
                            else
                                return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is shown and logged, and a failure of the logging is swallowed.
                MessageBox.Show(e.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(e.ToString(), e.Message, " ", this.Name, " Masters");
                }
                catch
                {
                }
            }
            // These two calls run after normal completion or after a caught exception. Each early
            // return above skips them.
            oTools.Msg();
            Cursor.Current = Cursors.Default;
        }

        #endregion
        

		#region -------
		
		/// <summary>
		/// Writes the subject, the editor text and the selected fields into the mapping row for the
		/// chosen stages and response. If no such row exists, it creates one. No other method in
		/// this file adds rows to the mapping table.
		/// </summary>
		private void txtMultipleSubject_Validated(object sender, System.EventArgs e)
		{
			try
			{
				int iCurrentStageID = -1 ;
				int iNextStageID = -1 ;
				string sMessage = string.Empty;
			
				if (cboMultipleCurrentStage.SelectedValue != null)
					int.TryParse(cboMultipleCurrentStage.SelectedValue.ToString(),out iCurrentStageID);

				if (cboMultipleNextStage.SelectedValue != null)
					int.TryParse(cboMultipleNextStage.SelectedValue.ToString(),out iNextStageID);

				// When no mapping data is loaded, it is fetched for the team and the object type.
				// A non-success code throws with the returned warning, which the catch below only
				// logs. The object type passed is the combo's SelectedIndex.
				if (oDsMultipleMailMappingDetails == null || oDsMultipleMailMappingDetails.Tables.Count == 0 || oDsMultipleMailMappingDetails.Tables[0].Rows.Count == 0)
				{
					Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

					string sWarning = string.Empty;
					int iObjectType = -1;
                    iObjectType = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());

                    if (oUtilities.GetMailMappingDetails(ref oDsMultipleMailMappingDetails, iWFteamID, iObjectType, 0, ref sWarning, -999, -999, -999) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
					{
						throw new Exception(sWarning);
					}

				}

                // Response is taken from the response combo
                int iResponse = 0;
                // This is the same response rule as the move handlers use, so a row created here
                // is found by them later.
                if (cboMultipleResponse.Items.Count == 2)
                {
                    iResponse = cboMultipleResponse.SelectedIndex + 1;
                }
                if (cboMultipleResponse.Items.Count == 1)
                {
                    iResponse = 0;
                }

                if (oDsMultipleMailMappingDetails != null && oDsMultipleMailMappingDetails.Tables.Count > 0)
				{
					// ROW_STATUS is added when the loaded table lacks it. Every mapping row
					// written here is set to "M".
					if (!oDsMultipleMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
					{
						oDsMultipleMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS",typeof(string));
					}

					DataRow[] drEvent = oDsMultipleMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID" + "=" + iNextStageID.ToString() 
						+ " and SOURCE_STAGE_ID" + "=" + iCurrentStageID.ToString() + " AND RESPONSE" + "=" + iResponse.ToString());

					if (drEvent != null && drEvent.Length != 0)
					{

                        drEvent[0]["SUBJECT_BULK"] = txtMultipleSubject.Text;
						
						// The editor text is trimmed and passed through oTools.ReplaceTags with
						// true. The result of that call is what MESSAGE_BULK stores.
						drEvent[0]["MESSAGE_BULK"] = oTools.ReplaceTags(leMultipleEditor.DocumentText.Trim(),true,ref sMessage);
						drEvent[0]["ROW_STATUS"] = "M";
					
						//To take care of MAIL_MAP_FIELDS

						if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
						{
							DataRow[] drExistRow = null;

							//to take care of deleting existing selections to the table
							//remove current rows from the appropriate table
							drExistRow = null;
							// The field rows are replaced the same way as in the move handlers:
							// remove every row for the mapping ID, then recreate one row per grid
							// entry that has a FIELD_ID.
							drExistRow = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(drEvent[0]["WF_MAIL_MAPPING_ID"].ToString()) + "'");

							if (drExistRow != null && drExistRow.Length != 0)
							{
								for (int i1=0;i1<drExistRow.Length;i1++)
								{
									oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(drExistRow[i1]);
								}
							}

							//add into MAIL_MAP_FIELDS all the new entries
							if (grdSelectedProperties.DataSource != null)
							{
								DataTable dtFieldTable = null;
								try
								{
									dtFieldTable =  ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
								}
								catch(Exception ex1)
								{
									dtFieldTable =  (DataTable)grdSelectedProperties.DataSource;
								}

								DataRow drNew = null;

								if (dtFieldTable != null && dtFieldTable.Rows.Count > 0)
								{
									int iMaxRow = 0;
									int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)","WF_MAIL_MAPPING_ID='" + drEvent[0]["WF_MAIL_MAPPING_ID"].ToString() + "'").ToString(),out iMaxRow);

									for (int iCol=0;iCol<dtFieldTable.Rows.Count;iCol++)
									{											
										if (dtFieldTable.Rows[iCol]["FIELD_ID"] != DBNull.Value && dtFieldTable.Rows[iCol]["FIELD_ID"].ToString().Length > 0)
										{
											drNew = null;
											drNew = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
											drNew["WF_MAIL_MAPPING_ID"] = drEvent[0]["WF_MAIL_MAPPING_ID"];												
											drNew["FIELD_ID"] = dtFieldTable.Rows[iCol]["FIELD_ID"];																									
											drNew["SL_NO"] = dtFieldTable.Rows[iCol]["SL_NO"];																									
											drNew["FIELD_NAME_DISPLAY"] = dtFieldTable.Rows[iCol]["FIELD_NAME_DISPLAY"];																									
											// FIELD_NAME is copied only when the grid source has
											// that column. Otherwise the new field row is left
											// without it.
											if (dtFieldTable.Columns.Contains("FIELD_NAME"))
												drNew["FIELD_NAME"] = dtFieldTable.Rows[iCol]["FIELD_NAME"];
											oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(drNew);
										}
									}
								}
							}

						}

					}
					else
					{							
						int iMailMappingID = 0;
                        // The new ID is one more than the largest WF_MAIL_MAPPING_ID found in
                        // MAIL_MAP_FIELDS or the mappings table: with a maximum of 7 the new
                        // mapping gets 8. When both tables have no rows, Compute returns DBNull,
                        // the parse leaves 0 and the new ID is 1.
                        int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(WF_MAIL_MAPPING_ID)", "").ToString(), out iMailMappingID);
                        int iMaxMappingID = 0;
                        int.TryParse(oDsMultipleMailMappingDetails.Tables[0].Compute("MAX(WF_MAIL_MAPPING_ID)", "").ToString(), out iMaxMappingID);
                        if (iMaxMappingID > iMailMappingID)
                            iMailMappingID = iMaxMappingID;

						DataRow drNew = null;
						drNew = oDsMultipleMailMappingDetails.Tables[0].NewRow();

						// The pre-increment stores max + 1 in the row and leaves iMailMappingID
						// holding that new ID. The field rows below use it to link to this
						// mapping.
						drNew["WF_MAIL_MAPPING_ID"] = ++iMailMappingID;
						drNew["WF_TEAM_ID"] = iWFteamID;
                        drNew["OBJECT_TYPE"] = Convert.ToInt32(cboMultipleObjects.SelectedIndex.ToString());
						drNew["SUBJECT_BULK"] = txtMultipleSubject.Text.Trim();
						drNew["MESSAGE_BULK"] = oTools.ReplaceTags(leMultipleEditor.DocumentText.Trim(),true,ref sMessage);
						// The stage columns take the combos' SelectedValue as it is, while the
						// lookup above uses the parsed integers.
						drNew["SOURCE_STAGE_ID"] = cboMultipleCurrentStage.SelectedValue;
						drNew["DESTINATION_STAGE_ID"] = cboMultipleNextStage.SelectedValue;
						drNew["RESPONSE"] = iResponse;
						drNew["ROW_STATUS"] = "M";

						oDsMultipleMailMappingDetails.Tables[0].Rows.Add(drNew);

						//To take care of MAIL_MAP_FIELDS
						if (oDsMultipleMailMappingDetails.Tables.Contains("MAIL_MAP_FIELDS"))
						{
							DataRow[] drExistRow = null;
							drExistRow = null;
							drExistRow = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Select("WF_MAIL_MAPPING_ID='" + iMailMappingID.ToString() + "'");

							if (drExistRow != null && drExistRow.Length != 0)
							{
								for (int i1=0;i1<drExistRow.Length;i1++)
								{
									oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Remove(drExistRow[i1]);
								}
							}

							if (grdSelectedProperties.DataSource != null)
							{
								DataTable dtFieldTable = null;
								try
								{
									dtFieldTable =  ((System.Data.DataView)grdSelectedProperties.DataSource).ToTable();
								}
								catch(Exception ex1)
								{
									dtFieldTable =  (DataTable)grdSelectedProperties.DataSource;
								}

								DataRow drNew1 = null;

								if (dtFieldTable != null && dtFieldTable.Rows.Count > 0)
								{
									int iMaxRow = 0;
									// The field rows below take their SL_NO from the grid rows.
									int.TryParse(oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Compute("MAX(SL_NO)","WF_MAIL_MAPPING_ID='" + oTools.CompileSQL(iMailMappingID.ToString()) + "'").ToString(),out iMaxRow);

									for (int iCol=0;iCol<dtFieldTable.Rows.Count;iCol++)
									{											
										if (dtFieldTable.Rows[iCol]["FIELD_ID"] != DBNull.Value && dtFieldTable.Rows[iCol]["FIELD_ID"].ToString().Length > 0)
										{
											drNew1 = null;
											drNew1 = oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].NewRow();
											drNew1["WF_MAIL_MAPPING_ID"] = iMailMappingID;												
											drNew1["FIELD_ID"] = dtFieldTable.Rows[iCol]["FIELD_ID"];																									
											drNew1["SL_NO"] = dtFieldTable.Rows[iCol]["SL_NO"];																									
											drNew1["FIELD_NAME_DISPLAY"] = dtFieldTable.Rows[iCol]["FIELD_NAME_DISPLAY"];																									
											if (dtFieldTable.Columns.Contains("FIELD_NAME"))
												drNew1["FIELD_NAME"] = dtFieldTable.Rows[iCol]["FIELD_NAME"];
											oDsMultipleMailMappingDetails.Tables["MAIL_MAP_FIELDS"].Rows.Add(drNew1);
										}
									}
								}
							}

						}

					}
				
					// Only the mapping table is accepted, so all its rows become Unchanged and
					// RowState no longer shows which were added or edited. The ROW_STATUS value
					// "M" is what still marks them. MAIL_MAP_FIELDS is not accepted here, so its
					// rows keep their Added state.
					oDsMultipleMailMappingDetails.Tables[0].AcceptChanges();
				}
			}
			catch(Exception Ex)
			{
				try
				{
					// Every failure here, including a failed load, is logged without any message.
					// A Validated handler cannot cancel the focus change in any case.
					oTools.ErrorLog(Ex.ToString(),Ex.Message, "txtMultipleSubject_Validated ", "frmWFMailConfig", " Workflow");
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Saves through SaveMultiple and hides the form only when the save returns Success.
		/// bCanClose is set to true just before hiding.
		/// </summary>
		private void btnMultipleOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iRetVal = 1;
				string sRetWarning = "";

				// With Save disabled, OK does nothing at all, not even hide the form.
				if(!btnSave.Enabled)
				{
					return ;
				}
			
				iRetVal = SaveMultiple(ref sRetWarning);

				// AfxwTransactionBegun shows only the returned warning, and only when it is not
				// empty. Any other failure code shows the M_1036 message followed by the warning.
				// Both paths return and leave the form open.
				if(iRetVal != ((int) Shared.NucleusEnumerators.ReturnCode_Nucleus.Success))
				{
					if(iRetVal == ((int) Shared.NucleusEnumerators.ReturnCode_Nucleus.AfxwTransactionBegun))
					{
						if (sRetWarning != string.Empty && sRetWarning != "")
							MessageBox.Show(sRetWarning, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
						MessageBox.Show((oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1036"), 2205012, true)) + " " +  sRetWarning, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

					return;
				}

				bCanClose = true;
				this.Hide();
				
			}
			catch(Exception Ex)
			{
				try
				{
					oTools.ErrorLog(Ex.ToString(),Ex.Message, "btnMultipleOK_Click", this.Name,"Workflow");
				}
				catch
				{}
			}
		}
		#endregion

		#region -------

		/// <summary>
		/// Records the subject box in oTextBox2. leMultipleEditor_Click replaces the same field, so
		/// it holds whichever of the two was clicked last.
		/// </summary>
		private void txtMultipleSubject_Click(object sender, System.EventArgs e)
		{
			try
			{

				oTextBox2 = txtMultipleSubject;

			}
			catch(Exception Ex)
			{
				try
				{
					oTools.ErrorLog(Ex.ToString(),Ex.Message, "txtMultipleSubject_Click", this.Name,"Workflow");
				}
				catch
				{}
			}
		}
		#endregion

		private void leMultipleEditor_Click(object sender, System.EventArgs e)
		{
			// A new TextBox that is never added to the form is created on every click. It takes a
			// one-time copy of DocumentText, so later edits in the editor do not show in
			// oTextBox2.Text.
			oTextBox2 = new TextBox(); 
			oTextBox2.Name = "txtMultipleMessage";
			oTextBox2.Text = leMultipleEditor.DocumentText.ToString();
		}

		/// <summary>
		/// Runs the same save and the same failure messages as OK, but on success it leaves the
		/// form open and does not touch bCanClose.
		/// </summary>
		private void btnMultipleApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iRetVal = 1;
				string sRetWarning = "";

				if(!btnSave.Enabled)
				{
					return ;
				}
			
				iRetVal = SaveMultiple(ref sRetWarning);

				if(iRetVal != ((int) Shared.NucleusEnumerators.ReturnCode_Nucleus.Success))
				{
					if(iRetVal == ((int) Shared.NucleusEnumerators.ReturnCode_Nucleus.AfxwTransactionBegun))
					{
						if (sRetWarning != string.Empty && sRetWarning != "")
							MessageBox.Show(sRetWarning, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
						MessageBox.Show((oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1036"), 2205012, true)) + " " +  sRetWarning, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

					return;
				}
				
			}
			catch(Exception Ex)
			{
				try
				{
					oTools.ErrorLog(Ex.ToString(),Ex.Message, "btnMultipleOK_Click", this.Name,"Workflow");
				}
				catch
				{}
			}
		}
	}
}
