/*
 * These handlers edit one workflow stage's settings. They cover its notification mail mapping
 * (subject, HTML body and recipient users and groups), the routing checkboxes, the alert hours,
 * and two editable lists of origins and responses. cboObject_SelectedIndexChanged loads the
 * mapping for the chosen object type and stage, writes the body to a local HTML file for the
 * editor, and then calls SetUsersAndGroups to fill the recipient grids. Origins carry a ROW_STATUS
 * of 'O' (saved), 'A' (added, unsaved) or 'D' (marked for delete); grids hide 'D', and
 * SaveOrginDetails turns the pending rows into SQL. Responses are always rewritten in full on
 * save. The bApply and bFromLoad flags decide whether a stage change asks to save first.
 */
using System;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Workflow
{
	public partial class frmNewStageProp : System.Windows.Forms.Form
	{
        /// <summary>
        /// Reloads the mail mapping whenever the object type changes. It is also called directly
        /// after a removal and after a stage change. Subject, editor text and subject tag are
        /// cleared before the try, so an early return or a failed lookup leaves the fields empty.
        /// </summary>
        private void cboObject_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Nucleus_GateWay.cUtilities oUtilities  = new Nucleus_GateWay.cUtilities(ref oTools);
            string sErrVar = string.Empty;
            DataSet oDsMsgSig = new DataSet ();
            int iStageId = -1; 
            int iOptStageId = 1;
            int iMappingId = -1;
            this.txtSubject.Text = string.Empty; 
            this.lambEditor.DocumentText = string.Empty;
            this.txtSubject.Tag = string.Empty; 
            try 
            {
                // Index 0 or a negative selected value means no real object is chosen. The method
                // returns with the fields cleared and the recipient grids left unchanged.
                if (cboObject.SelectedIndex <= 0) return;
                if (System.Convert.ToInt32(this.cboObject.SelectedValue.ToString()) < 0) return;
                int iObjectType = System.Convert.ToInt32(this.cboObject.SelectedValue.ToString());
                // The first stage entry means the form's own stage, sent with option 1. Any other
                // entry sends that entry's value with option 2. this.iStageId is passed as well in
                // both cases.
                if (this.cboStage.SelectedIndex == 0)
                {
                    iStageId = this.iStageId; 
                    iOptStageId = 1;
                }
                else
                {
                    iStageId = System.Convert.ToInt32(this.cboStage.SelectedValue); 
                    iOptStageId = 2;
                } 

                // A non-success return turns sErrVar into an exception, which the catch below logs
                // without telling the user.
                Shared.NucleusEnumerators.ReturnCode_Nucleus iRetVal = oUtilities.GetMailMappingDetails(ref oDsMsgSig, this.iWfId, iObjectType, iOptStageId, ref sErrVar, iStageId, this.iStageId,-1);
                if (iRetVal != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success) 
                { 
                    throw(new System.Exception(sErrVar)); 
                }   									  
                // Only rows whose WF_MAIL_TYPE is 2 are applied. If several rows match, each one
                // overwrites the previous one, so the last wins. If rows exist but none is type 2,
                // SetUsersAndGroups is not called and the grids keep their earlier content.
                if (oDsMsgSig.Tables[0].Rows.Count > 0)
                { 

                    for (int iCnt = 0; iCnt < oDsMsgSig.Tables[0].Rows.Count; iCnt++)
                    { 
                        if(System.Convert.ToInt32(oDsMsgSig.Tables[0].Rows[iCnt]["WF_MAIL_TYPE"].ToString()) == 2) 
                        {
                            // A value that does not parse leaves iMappingId at 0, because TryParse
                            // sets its out value to 0 on failure. The grids are then loaded for
                            // mapping id 0.
                            int.TryParse(oDsMsgSig.Tables[0].Rows[iCnt]["WF_MAIL_MAPPING_ID"].ToString(), out iMappingId);
                            this.txtSubject.Text = oDsMsgSig.Tables[0].Rows[iCnt]["SUBJECT"].ToString();
                            // The visible text is the subject after CarrigeReturn, while the tag
                            // keeps the raw subject as read from the row.
                            this.txtSubject.Text = CarrigeReturn(txtSubject.Text);
                            this.txtSubject.Tag = oDsMsgSig.Tables[0].Rows[iCnt]["SUBJECT"].ToString(); 
                            // The WrenchHtmlMailContent folder is emptied and removed, then
                            // created again, so it holds only the current message file. Files are
                            // deleted first because Directory.Delete without the recursive flag
                            // requires an empty folder.
                            if (System.IO.Directory.Exists(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                System.IO.FileInfo[] fil = dir.GetFiles();
                                foreach (System.IO.FileInfo fls in fil)
                                {
                                    fls.Delete();
                                }

                                System.IO.Directory.Delete(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!System.IO.Directory.Exists(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                System.IO.Directory.CreateDirectory(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (System.IO.File.Exists(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                System.IO.File.Delete(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            // The body goes through CarrigeReturn and then ReplaceTags before it
                            // is written. The editor then loads it from the file through its URI
                            // rather than from a string.
                            System.IO.File.WriteAllText(this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", this.oTools.ReplaceTags(CarrigeReturn(oDsMsgSig.Tables[0].Rows[iCnt]["MESSAGE"].ToString()), false, ref sErrVar, null));
                            this.lambEditor.URI = this.oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"; 
                            // The editor tag gets ReplaceTags of the raw message without
                            // CarrigeReturn, so it can differ from what the file shows.
                            this.lambEditor.Tag = this.oTools.ReplaceTags(oDsMsgSig.Tables[0].Rows[iCnt]["MESSAGE"].ToString(), false, ref sErrVar, null); 
                            SetUsersAndGroups(iMappingId);
                        } 
                    } 
                }
                else
                    SetUsersAndGroups(iMappingId);
            } 
            catch (System.Exception oExce)
            {
                // The logging call is wrapped so that a logging failure cannot escape the event
                // handler.
                try { this.oTools.ErrorLog(oExce.ToString(), oExce.Message, "cboObject_SelectedIndexChanged ", "frmNewStageProp", " Workflow"); }
                catch { }
            }
		
		}
		/// <summary>
		/// Loads the recipient users and then the recipient groups for one mapping id into the
		/// form's oDsCustMailUsers and oDsCustMailGroup. Each row is tagged ROW_STATUS 'O' so it
		/// starts out as saved. The same two-element Query array is reused, and only its first slot
		/// is filled for each call. Any exception is swallowed, so a failure partway can leave the
		/// user grid refreshed and the group grid stale.
		/// </summary>
		private void SetUsersAndGroups(int iWfMappingId)
        {
            string[] Query = new string[2];
            int iRetVal = -1; 
            string sErrVar= string.Empty;
            try
            {
                Query[0]=string.Format("*,SELECT 'O' ROW_STATUS, WF_MAIL_MAPPING_ID, A.LOGIN_NAME,B.USER_NAME, A.LAST_EDITED_BY, A.LAST_EDITED_ON FROM WF_TEAM_CUS_MAIL_RES_DET A LEFT OUTER JOIN USER_MSTR B ON A.LOGIN_NAME = B.LOGIN_NAME WHERE WF_MAIL_MAPPING_ID ={0}", iWfMappingId);
                iRetVal=this.oTools.GetData(this.oTools.Native, Query, ref oDsCustMailUsers, ref sErrVar);
                // The grid is bound only when GetData returns 1 and gives at least one row;
                // otherwise its DataSource is cleared. The view filter hides rows marked 'D'.
                if ((iRetVal==1) && this.oDsCustMailUsers != null && this.oDsCustMailUsers.Tables.Count>0 && this.oDsCustMailUsers.Tables[0].Rows.Count>0 )
                {
                    oDsCustMailUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                    xtlCustMailRes.KeyFieldName = "LOGIN_NAMe";    
                    xtlCustMailRes.DataSource = oDsCustMailUsers.Tables[0].DefaultView;
                    xtlCustMailRes.Refresh();
                }
                else
                {
                    xtlCustMailRes.DataSource = null;
                    xtlCustMailRes.Refresh();
                }

                // Group names come from USER_GROUP_MSTR through a left join, so a group code with
                // no master row still appears, with an empty description.
                Query[0]=string.Format("*,SELECT 'O' ROW_STATUS, WF_MAIL_MAPPING_ID, A.GROUP_CODE, GROUP_DESC, A.LAST_EDITED_BY, A.LAST_EDITED_ON FROM WF_TEAM_CUS_MAIL_GROUP_DET A LEFT OUTER JOIN USER_GROUP_MSTR B ON A.GROUP_CODE = B.GROUP_CODE WHERE WF_MAIL_MAPPING_ID ={0}", iWfMappingId);
                iRetVal=this.oTools.GetData(this.oTools.Native, Query, ref oDsCustMailGroup, ref sErrVar);
                if ((iRetVal==1) && this.oDsCustMailGroup != null &&this.oDsCustMailGroup.Tables.Count>0 && this.oDsCustMailGroup.Tables[0].Rows.Count>0 )
                {
                    oDsCustMailGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                    xtlCustMailGroup.KeyFieldName = "GROUP_CODe";
                    xtlCustMailGroup.DataSource = oDsCustMailGroup.Tables[0].DefaultView;
                    xtlCustMailGroup.Refresh();
                }
                else
                { 
                    xtlCustMailGroup.DataSource = null;
                    xtlCustMailGroup.Refresh();
                }
            }
            catch (System.Exception)
            {
            }
		}


		/// <summary>
		/// Sets the two routing checkboxes from the all-users mode, comparing in upper case so the
		/// match ignores case. Sequenced enables enforce-sequencing and clears and disables
		/// auto-close. Any and All do the reverse. Other text leaves both boxes as they were.
		/// </summary>
		private void cboAllUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.cboAllUsers.Text.ToUpper() == "SEQUENCED") 
				{
					this.chkEnforceSequencing.Enabled = true;
					this.chkCloseRoutingAuto.Enabled = false;
					this.chkCloseRoutingAuto.Checked = false;
				}
				else if(this.cboAllUsers.Text.ToUpper() == "ANY" )
				{
					this.chkEnforceSequencing.Checked = false;
					this.chkEnforceSequencing.Enabled = false;
					this.chkCloseRoutingAuto.Enabled = true;
				}
				else if(this.cboAllUsers.Text.ToUpper() == "ALL" )
				{
					this.chkEnforceSequencing.Checked = false;
					this.chkEnforceSequencing.Enabled = false;
					this.chkCloseRoutingAuto.Enabled = true;
				}
				// For stage type 3, auto-close is unchecked and enabled after the mode rules, so
				// this overrides Sequenced's disable. A non-numeric STAGE_TYPE throws and is
				// caught, which skips the override.
				if(this.oDr !=null && Convert.ToInt32(oDr["STAGE_TYPE"].ToString().Trim()) == 3)
				{
					this.chkCloseRoutingAuto.CheckState = CheckState.Unchecked;
					this.chkCloseRoutingAuto.Enabled = true;
				}
			}
			catch(System.Exception)
			{
			}
		}

		private void chkEnforceSequencing_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Shows the origin picker modally and copies its type, type name, origin name and code
		/// into the fields, whatever way the dialog closed. The type is kept both in iOrgType and
		/// in txtOrgType.Tag; btnRemoveOrg_Click resets them to -1 and null.
		/// </summary>
		private void btnOrginSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				Search.frmSelectOrigin oFrmSearch=new Search.frmSelectOrigin(ref this.oTools); 
				oFrmSearch.ShowDialog();
				this.iOrgType=oFrmSearch.iOriginType;
				this.txtOrgType.Tag=oFrmSearch.iOriginType;
				this.txtOrgType.Text=oFrmSearch.iOriginTypeName;
				this.txtOrgName.Text=oFrmSearch.sOriginName;
				this.txtOrgName.Tag = oFrmSearch.sOriginCode;
			}
			catch
			{}
		}

		/// <summary>
		/// Writes pending origin changes for this team and stage in one ExecuteSQL batch. Each 'A'
		/// row becomes an insert guarded by IF NOT EXISTS, so an origin already stored is not
		/// duplicated. Each 'D' row becomes a delete matched on type and origin. 'O' rows produce
		/// no statement. Values go through CompileSQL inside N'' literals.
		/// </summary>
		private void SaveOrginDetails()
		{
			DataRow[]  FilterRows = null;
			string [] Qry = null;
			int index=-1;
			int iRetVal=-1;
			string[] sTable;
			string sErr=string.Empty;
			try
			{
				if(this.oDsOrgin != null && this.oDsOrgin.Tables.Count >0 && this.oDsOrgin.Tables[0].Rows.Count>0)
				{
					// Qry is sized by the total row count. Example: two 'A' rows and one 'D' row
					// fill Qry[0] and Qry[1] with inserts and Qry[2] with the delete.
					Qry=new string[this.oDsOrgin.Tables[0].Rows.Count];
					sTable=new string[this.oDsOrgin.Tables[0].Rows.Count];
					FilterRows=this.oDsOrgin.Tables[0].Select("ROW_STATUS='A'");
					if(FilterRows !=null && FilterRows.Length>0)
					{
						for(int iCnt=0;iCnt<FilterRows.Length;iCnt++)
						{
							index=index+1;
							Qry[index]= "IF NOT EXISTS(SELECT WF_TEAM_ID,STAGE_ID,WF_ORIGIN_TYPE,WF_ORIGIN FROM WF_TEAM_STAGE_ORIGIN_DTLS WHERE  WF_TEAM_ID ="+ this.iWfTeamId +
								" AND STAGE_ID = "+ this.iStageId +	"AND WF_ORIGIN_TYPE= N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN_TYPE"].ToString()) +"'" + 
								" AND WF_ORIGIN = N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN"].ToString())  +"' ) " +
								"INSERT INTO WF_TEAM_STAGE_ORIGIN_DTLS (WF_TEAM_ID,STAGE_ID,WF_ORIGIN_TYPE,WF_ORIGIN) "+
								" VALUES ("+this.iWfTeamId+","+this.iStageId+", N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN_TYPE"].ToString()) +"', N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN"].ToString()) +"')" ;
						}
					}
					FilterRows=this.oDsOrgin.Tables[0].Select("ROW_STATUS='D'");
					if(FilterRows !=null && FilterRows.Length>0)
					{
						for(int iCnt=0;iCnt<FilterRows.Length;iCnt++)
						{
							index=index+1;
							Qry[index]="DELETE FROM WF_TEAM_STAGE_ORIGIN_DTLS WHERE WF_TEAM_ID ="+ this.iWfTeamId +
								" AND STAGE_ID = "+ this.iStageId+" AND WF_ORIGIN_TYPE= N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN_TYPE"].ToString()) +"'" + 
								" AND WF_ORIGIN = N'"+ oTools.CompileSQL(FilterRows[iCnt]["WF_ORIGIN"].ToString()) +"'" ;
						}
					}					
					iRetVal = this.oTools.ExecuteSQL(this.oTools.Native, Qry, ref sTable, ref sErr);  
					// A return other than 1 raises sErr only when it has text. In that branch no
					// statuses change, so the same rows are sent again on the next save.
					if(iRetVal != 1) 
					{ 
						if(sErr.Length > 0)
						{
							throw new System.Exception(sErr);			
						}
					}
					else
					{
						// Once the batch has run, an added row counts as saved ('O'). A later
						// removal will then issue a DELETE instead of just dropping the row.
						FilterRows=this.oDsOrgin.Tables[0].Select("ROW_STATUS='A'");
						for(int iCnt=0;iCnt<FilterRows.Length;iCnt++)
							FilterRows[iCnt]["ROW_STATUS"]="O";
						// Deleted rows are removed from the table only after ExecuteSQL succeeds.
						FilterRows=this.oDsOrgin.Tables[0].Select("ROW_STATUS='D'");
						for(int iCnt=0;iCnt<FilterRows.Length;iCnt++)
							this.oDsOrgin.Tables[0].Rows.Remove(FilterRows[iCnt]);
					}
				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				// The message box is shown only when the exception has text; the error is logged
				// either way.
				if(oExce.Message.ToString().Trim().Length>0)
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Replaces every saved response for this team and stage. It deletes them all, then inserts
		/// one row per RESPONSE_ID in oDsResponse, with the ID placed unquoted in the SQL. Nothing
		/// runs if oDsResponse is null or has no table.
		/// </summary>
		private void SaveRsponseDetails()
		{
			DataRow[]  FilterRows=null;
			string []Qry=null;
			int index=-1;
			int iRetVal =-1;
			string[] sTable;
			string sErr=string.Empty;
			try
			{
				if (this.oDsResponse  !=null && this.oDsResponse.Tables.Count>0 )
				{
					if(this.oDsResponse.Tables[0].Rows.Count>0)
					{
						// One extra slot holds the leading delete. Example: three response rows
						// give a Qry of length 4, with the delete at [0] and inserts at [1] to
						// [3].
						Qry = new string[this.oDsResponse.Tables[0].Rows.Count+1];
						sTable = new string[Qry.Length];

						FilterRows=this.oDsResponse.Tables[0].Select();
						if(FilterRows !=null && FilterRows.Length>0)
						{		
							index=0;
							Qry[index]=" Delete from WF_TEAM_STAGE_RESPONSE_DET where WF_TEAM_ID="+ this.iWfTeamId +" and STAGE_ID="+ this.iStageId;
							for(int iCnt=0;iCnt<FilterRows.Length;iCnt++)
							{
								index=index+1;
								Qry[index]=string.Format("insert into WF_TEAM_STAGE_RESPONSE_DET (WF_TEAM_ID,STAGE_ID,RESPONSE_ID) values ({0},{1},{2})",this.iWfTeamId,this.iStageId,FilterRows[iCnt]["RESPONSE_ID"].ToString());
							}
						}
						iRetVal = this.oTools.ExecuteSQL(this.oTools.Native, Qry, ref sTable, ref sErr); 
						if(iRetVal != 1) 
						{ 
							if(sErr.Length > 0)
							{
								throw new System.Exception(sErr);			
							}
						}	
					}
					else
					{
						// An empty response table still runs the delete, which removes all stored
						// responses for the stage.
						Qry = new string[1];
						Qry[0]="Delete from WF_TEAM_STAGE_RESPONSE_DET where WF_TEAM_ID="+ this.iWfTeamId +" and STAGE_ID="+ this.iStageId;
						sTable = new string[0];
						iRetVal = this.oTools.ExecuteSQL(this.oTools.Native, Qry, ref sTable, ref sErr); 
						if(iRetVal != 1) 
						{ 
							if(sErr.Length > 0)
							{
								throw new System.Exception(sErr);			
							}
						}	
					}

				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				if(oExce.Message.ToString().Trim().Length>0)
				{
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		private void btnRemoveOrg_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.txtOrgType.Text=string.Empty;
				this.txtOrgType.Tag=null;
				this.iOrgType=-1;
				this.txtOrgName.Text=string.Empty;
				this.txtOrgName.Tag=null;				
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Delegates to AlertTimeValidate and logs any exception. e.Cancel is never set, so focus
		/// can always leave the control.
		/// </summary>
		private void nudAlertsHrs_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				AlertTimeValidate();
			}
			catch(System.Exception oExce)
			{
				try{this.oTools.ErrorLog(oExce.ToString(),oExce.Message,"nudAlertsHrs_Validating",this.Name,"Workflow");}
				catch{}
			}
		}

		private void chkSendAlerts_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Unchecking resets the hours to zero but does not disable the control; checking
				// enables it.
				if(this.chkSendAlerts.Checked==false)
				{
					this.nudAlertsHrs.Value=0.00M;
				}
				if (this.chkSendAlerts.Checked==true)
				{
					this.nudAlertsHrs.Enabled=true;
				}
	
			}
			catch(System.Exception)
			{}
		}

		/// <summary>
		/// Each click builds a new TextBox named txtMessage in oTextBox1 holding the editor's
		/// current DocumentText, replacing the previous instance. The Validated handler below does
		/// the same.
		/// </summary>
		private void lambEditor_Click(object sender, System.EventArgs e)
		{
			try
			{
				oTextBox1 = new TextBox();
				oTextBox1.Name = "txtMessage";
				oTextBox1.Text = lambEditor.DocumentText;
			}
			catch(System.Exception oExce)
			{
				MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, " ", this.Name, " WBS");	}
				catch{}
			}
			finally
			{
				
			}	
		}

		private void lambEditor_Validated(object sender, System.EventArgs e)
		{
			try
			{
				oTextBox1 = new TextBox();
				oTextBox1.Name = "txtMessage";
				oTextBox1.Text = lambEditor.DocumentText;
			}
			catch(System.Exception oExce)
			{
				MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, " ", this.Name, " WBS");	}
				catch{}
			}
			finally
			{
				
			}	
		}

		/// <summary>
		/// Same snapshot as for the main editor, but for the escalation editor, kept in
		/// oTextBoxExcl under the name txtMessageExcl.
		/// </summary>
		private void lambeditorEscalations_Click(object sender, System.EventArgs e)
		{
			try
			{
				oTextBoxExcl = new TextBox();
				oTextBoxExcl.Name = "txtMessageExcl";
				oTextBoxExcl.Text = lambeditorEscalations.DocumentText;
			}
			catch(System.Exception oExce)
			{
				MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, " ", this.Name, " WF");	}
				catch{}
			}
			finally
			{
				
			}	
		}
		private void lambeditorEscalations_Validated(object sender, System.EventArgs e)
		{
			try
			{
				oTextBoxExcl = new TextBox();
				oTextBoxExcl.Name = "txtMessageExcl";
				oTextBoxExcl.Text = lambeditorEscalations.DocumentText;
			}
			catch(System.Exception oExce)
			{
				MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, " ", this.Name, " WF");	}
				catch{}
			}
			finally
			{
				
			}	
		
		}

		/// <summary>
		/// Treats the picker's returned selection as the complete new set of origins and merges it
		/// into oDsOrgin while keeping save states. The picker receives oDsOrgin by ref. If it
		/// returns no table, nothing changes. Example: saved X('O'), added Y('A'), selection {Y,
		/// Z}: Z is added as 'A', X becomes 'D', Y stays 'A', and the grid shows Y and Z.
		/// </summary>
		private void btnOriginDetails_Click(object sender, System.EventArgs e)
		{
			DataSet oDsTemp=new DataSet();
			DataRow[]  FilterRowsDel = null;
			DataRow oDR=null;
			try
			{
				Search.frmSelectOrigin oFrmSelectOrigin=new Search.frmSelectOrigin(ref this.oTools,false,-1,ref this.oDsOrgin);
				oFrmSelectOrigin.bIsMultySelect = true;
				oFrmSelectOrigin.bFromWorkFlow =true;
				oFrmSelectOrigin.ShowDialog();
				// A copy is taken so later edits to oDsOrgin do not reach the dialog's own
				// dataset.
				oDsTemp=oFrmSelectOrigin.oDsSelected.Copy();
				if(oDsTemp==null || oDsTemp.Tables.Count==0) return;
				//Added the Selected Origins to Grid
				if( oDsTemp!=null && oDsTemp.Tables.Count>0 && oDsTemp.Tables[0].Rows.Count>0)
				{
					if(this.oDsOrgin!=null && this.oDsOrgin.Tables.Count>0 && this.oDsOrgin.Tables[0].Rows.Count>0)
					{
						for(int iCnt=0;iCnt<oDsTemp.Tables[0].Rows.Count;iCnt++)
						{
							FilterRowsDel=null;
							// Rows match on the pair ORIGIN_CODE and ORIGIN. A matching row that
							// was marked 'D' is revived to 'O' instead of being added again.
							FilterRowsDel=this.oDsOrgin.Tables[0].Select("ORIGIN_CODE='"+oTools.CompileSQL(oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_CODE"].ToString())+"' AND ORIGIN = '"+oTools.CompileSQL(oDsTemp.Tables[0].Rows[iCnt]["ORIGIN"].ToString())+"'");
							if(FilterRowsDel !=null && FilterRowsDel.Length>0 )
							{
								if(FilterRowsDel[0]["ROW_STATUS"].ToString()=="D")
									FilterRowsDel[0]["ROW_STATUS"]='O';
							}
							else
							{
								oDR=this.oDsOrgin.Tables[0].NewRow();
								oDR["ORIGIN"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN"];
								oDR["ORIGIN_STR"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_STR"];
								oDR["ORIGIN_CODE"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_CODE"];
								oDR["ORIGIN_NAME"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_NAME"];
								// The stored WF_ORIGIN and WF_ORIGIN_TYPE come from ORIGIN_CODE
								// and ORIGIN. SaveOrginDetails reads these two columns when
								// building its SQL.
								oDR["WF_ORIGIN"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_CODE"];
								oDR["WF_ORIGIN_TYPE"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN"];
								oDR["ROW_STATUS"]='A';
								this.oDsOrgin.Tables[0].Rows.Add(oDR);
							}
						}
					}
					else
					{
						for(int iCnt=0;iCnt<oDsTemp.Tables[0].Rows.Count;iCnt++)
						{
							oDR=this.oDsOrgin.Tables[0].NewRow();
							oDR["ORIGIN"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN"];
							oDR["ORIGIN_STR"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_STR"];
							oDR["ORIGIN_CODE"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_CODE"];
							oDR["ORIGIN_NAME"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_NAME"];
							oDR["WF_ORIGIN"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN_CODE"];
							oDR["WF_ORIGIN_TYPE"]=oDsTemp.Tables[0].Rows[iCnt]["ORIGIN"];
							oDR["ROW_STATUS"]='A';
							this.oDsOrgin.Tables[0].Rows.Add(oDR);
						}
					}
				}
				//Remove Unselected Origins  
				if( this.oDsOrgin!=null && this.oDsOrgin.Tables.Count>0 && this.oDsOrgin.Tables[0].Rows.Count>0)
				{ 
					if(oDsTemp!=null && oDsTemp.Tables.Count>0 && oDsTemp.Tables[0].Rows.Count>0)
					{ 
						// Runs backwards so removing a row does not shift the indexes still to be
						// visited. A saved row that is missing from the selection becomes 'D' so a
						// delete is issued. An unsaved 'A' row is simply dropped.
						for(int iCnt=this.oDsOrgin.Tables[0].Rows.Count-1 ;	iCnt>=0 ;	iCnt--)
						{
							FilterRowsDel=null;
							FilterRowsDel=oDsTemp.Tables[0].Select("ORIGIN_CODE='"+oTools.CompileSQL(this.oDsOrgin.Tables[0].Rows[iCnt]["ORIGIN_CODE"].ToString())+"' AND ORIGIN = '"+oTools.CompileSQL(this.oDsOrgin.Tables[0].Rows[iCnt]["ORIGIN"].ToString())+"'");
							if(FilterRowsDel !=null && FilterRowsDel.Length>0 )
							{
								continue;
							}
							else
							{
								oDR=this.oDsOrgin.Tables[0].Rows[iCnt];
								if(this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"].ToString()=="O")
									this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"]='D';
								if(this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"].ToString()=="A")
									this.oDsOrgin.Tables[0].Rows.Remove(oDR);
							}
						}
					}
					else
					{
						// An empty selection marks every saved origin 'D' and drops every added
						// one.
						for(int iCnt=this.oDsOrgin.Tables[0].Rows.Count-1 ;	iCnt>=0 ;	iCnt--)
						{
							oDR=this.oDsOrgin.Tables[0].Rows[iCnt];
							if(this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"].ToString()=="O")
								this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"]='D';
							if(this.oDsOrgin.Tables[0].Rows[iCnt]["ROW_STATUS"].ToString()=="A")
								this.oDsOrgin.Tables[0].Rows.Remove(oDR);
						}
					}
				}
				if( this.oDsOrgin!=null && this.oDsOrgin.Tables.Count>0 && this.oDsOrgin.Tables[0].Rows.Count>0)
				{ 
					// The filter hides 'D' rows, which stay in the table until SaveOrginDetails
					// removes them.
					this.oDsOrgin.Tables[0].DefaultView.RowFilter =  "ROW_STATUS <> 'D'";
					this.grdOrigin.DataSource=this.oDsOrgin.Tables[0].DefaultView;
				}
				else
				{
					this.grdOrigin.DataSource=null;
				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				if(oExce.Message.ToString().Trim().Length>0)
				{
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Passes the current responses to the picker as its preselection. When the selection has
		/// rows, the table is cleared and rebuilt from it; no status column is needed because
		/// SaveRsponseDetails rewrites all rows. An empty selection leaves the existing rows in
		/// place.
		/// </summary>
		private void btnResponseDetails_Click(object sender, System.EventArgs e)
		{
			DataSet oDsTemp=new DataSet();
			DataRow oDR=null;
			try
			{
				Search.frmSelectResponse oFrmSelectRes=new Search.frmSelectResponse(ref this.oTools);
				oFrmSelectRes.bIsMultySelect = true;
				oFrmSelectRes.oDsSelected=this.oDsResponse;
				oFrmSelectRes.ShowDialog();
				// The copy is taken before Clear below. Since oDsSelected was set to oDsResponse,
				// clearing without the copy would empty the rows being read.
				oDsTemp=oFrmSelectRes.oDsSelected.Copy();
				if(oDsTemp==null || oDsTemp.Tables.Count==0) return;
				if( oDsTemp!=null && oDsTemp.Tables.Count>0 && oDsTemp.Tables[0].Rows.Count>0)
				{
						this.oDsResponse.Tables[0].Clear();
						for(int iCnt=0;iCnt<oDsTemp.Tables[0].Rows.Count;iCnt++)
						{
							oDR=this.oDsResponse.Tables[0].NewRow();
							oDR["RESPONSE_ID"]=oDsTemp.Tables[0].Rows[iCnt]["RESPONSE_ID"];
							oDR["RESPONSE_CODE"]=oDsTemp.Tables[0].Rows[iCnt]["RESPONSE_CODE"];
							oDR["RESPONSE"]=oDsTemp.Tables[0].Rows[iCnt]["RESPONSE"];
							this.oDsResponse.Tables[0].Rows.Add(oDR);
						}
				}
				if( this.oDsResponse!=null && this.oDsResponse.Tables.Count>0 &&  this.oDsResponse.Tables[0].Rows.Count>0)
				{ 
					this.gridResponse.DataSource=this.oDsResponse.Tables[0].DefaultView;
				}
				else
				{
					this.gridResponse.DataSource=null;
				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				if(oExce.Message.ToString().Trim().Length>0)
				{
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Removes the focused origin. A saved row is marked 'D' and hidden by the filter until
		/// save; an unsaved 'A' row is removed at once. When the last row goes, the grid keeps its
		/// current DataSource.
		/// </summary>
		private void btnRemoveOrigin_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.grdOrigin!=null)
				{
					int iIndex = -1;
					iIndex=this.gvOrigin.FocusedRowHandle;
					DataRow oDR = ((ColumnView)this.grdOrigin.FocusedView).GetDataRow(iIndex);						
					if( oDR  != null)
					{
						if(oDR["ROW_STATUS"].ToString()=="O")
							oDR["ROW_STATUS"]="D";
						else if(oDR["ROW_STATUS"].ToString()=="A")
						{
							if( this.oDsOrgin!=null && this.oDsOrgin.Tables.Count>0 && this.oDsOrgin.Tables[0].Rows.Count>0)
							{ 
								this.oDsOrgin.Tables[0].Rows.Remove(oDR);
							}
						}
					}
					if( this.oDsOrgin!=null && this.oDsOrgin.Tables.Count>0 && this.oDsOrgin.Tables[0].Rows.Count>0)
					{ 
						this.oDsOrgin.Tables[0].DefaultView.RowFilter =  "ROW_STATUS <> 'D'";
						this.grdOrigin.DataSource=this.oDsOrgin.Tables[0].DefaultView;
					}

				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				if(oExce.Message.ToString().Trim().Length>0)
				{
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}	
		}

		/// <summary>
		/// Response rows are removed outright, with no 'D' marking, because the next save deletes
		/// and reinserts the whole list.
		/// </summary>
		private void btnRemoveResponse_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.gridResponse!=null)
				{
					int iIndex = -1;
					iIndex=this.gvResponse.FocusedRowHandle;
					DataRow oDR = ((ColumnView)this.gridResponse.FocusedView).GetDataRow(iIndex);						
					if( oDR  != null)
					{
						if( this.oDsResponse!=null && this.oDsResponse.Tables.Count>0 && this.oDsResponse.Tables[0].Rows.Count>0)
						{ 
							this.oDsResponse.Tables[0].Rows.Remove(oDR);
							this.gridResponse.DataSource=this.oDsResponse.Tables[0].DefaultView;
						}
					}

				}
			}
			catch(System.Exception oExce)
			{
				try	{	this.oTools.ErrorLog(oExce.ToString(), oExce.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);	}
				catch{}
				if(oExce.Message.ToString().Trim().Length>0)
				{
					MessageBox.Show(oExce.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		private void picRoutingRules_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The default-from stage and its users combo are usable only while default mail is
		/// checked.
		/// </summary>
		private void chkDefaultMail_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(this.chkDefaultMail.Checked)
			{
				this.cmbDefaultFromStage.Enabled=true;
				this.cmbMultiDefaultFromStageUsers.Enabled=true;
			}
			else
			{
				this.cmbDefaultFromStage.Enabled=false;
				this.cmbMultiDefaultFromStageUsers.Enabled=false;
			}
		}

		/// <summary>
		/// To delete the notification
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// After the user confirms, CheckSaveMailMapping must pass before the save runs.
			// bFromRemove is true only for the duration of SaveMailMapping_Nucleus. A return of 1
			// reloads the mapping through cboObject_SelectedIndexChanged.
			DialogResult dlgResult = MessageBox.Show("Are you Sure to remove the selected notification?", this.oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (dlgResult == DialogResult.Yes)
			{ 
				bool bRetVal = false;
				bRetVal = CheckSaveMailMapping();
				if( bRetVal)
				{
					this.bFromRemove = true;
                    int iRetVal = SaveMailMapping_Nucleus();
					this.bFromRemove = false;
					if(iRetVal!=1) 
						return ;
					cboObject_SelectedIndexChanged(sender, e);
				}
			}				 
		}

        /// <summary>
        /// To Save Selected Mail Options
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnApplyMail_Click(object sender, System.EventArgs e)
		{
			// bApply is set on entry, whatever the result of the check or the save.
			// cboStage_SelectedIndexChanged reads it to decide whether to ask about unsaved
			// changes.
			this.bApply=true;
			bool bRetVal=false;
			bRetVal=this.CheckSaveMailMapping();
			if( bRetVal)
			{
				int iRetVal=this.SaveMailMapping_Nucleus();
				if(iRetVal!=1) return ;	
			} 
		}     
		/// <summary>
		/// Asks to save unless the change comes from loading or Apply was used since the last stage
		/// change; a Yes runs btnApplyMail_Click. Both flags are then cleared, the mapping is
		/// reloaded for the new stage, and the index and value are recorded. Example: a value of -1
		/// is stored as the form's own stage id.
		/// </summary>
		private void cboStage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.bFromLoad == false)
			{
				if(this.bApply==false)
				{
					DialogResult dlgResult = MessageBox.Show("There may be unsaved changes. Save it?", this.oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
					if(dlgResult==DialogResult.Yes)
					{
						btnApplyMail_Click(sender,e);
					}
				}		
			}
			if(this.bFromLoad) this.bFromLoad=false;
			this.bApply=false;
            cboObject_SelectedIndexChanged(sender, e);
			this.iCurrentIndex=Convert.ToInt32(this.cboStage.SelectedIndex);
			this.iSelectedValue=Convert.ToInt32(this.cboStage.SelectedValue);
			if(this.iSelectedValue==-1)
				this.iSelectedValue=this.iStageId;			
		}	 
    }
}
