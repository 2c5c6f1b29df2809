/*
 * Edits one workflow configuration mapping: a team stage and an action tied to a stored procedure,
 * plus a value for each of that procedure's parameters. Loading fills the procedure list and,
 * given a key, the saved mapping. Choosing a procedure loads its parameter rows into the input
 * tree, and the select buttons move each one into either the fixed or the variable set, keyed by
 * SP_PARAM_DET_ID. The value-cell buttons route by PARAM_ID through SwitchToSearch to pickers that
 * write ids and display text into those rows. OK validates, then writes the master row and every
 * parameter row through one ExecuteSQL call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Shared;
using Search;
using WSecurity;
namespace Workflow
{
	/// <summary>
	/// The handlers share form state through fields. oDsParam holds the chosen procedure's
	/// parameter rows, oDsFixedVal and oDsVariableVal hold the rows the user assigned to each grid,
	/// and oDsResTemp collects picker results across parameters. Several string fields keep the
	/// last picker selection and are handed back to the next search call.
	/// </summary>
	public class frmWFConfigMapping:Form
	{
		//Declare variables
		Shared.Tools oTools;
		private System.Windows.Forms.GroupBox gboPartMaster;
		private System.Windows.Forms.Label lblTeamName;
		private System.Windows.Forms.NumericUpDown numHrs;
		private System.Windows.Forms.Label lblPerformaction;
		private System.Windows.Forms.Label lblStageName;
		private System.Windows.Forms.Label lblSp;
		private System.Windows.Forms.ComboBox cboSP;
		private System.Windows.Forms.NumericUpDown numIteration;
		private System.Windows.Forms.ComboBox cboAction;
		private System.Windows.Forms.Label lblIteration;
		private System.Windows.Forms.Label lblHrs;
		private System.Windows.Forms.TextBox txtTeamName;
		private System.Windows.Forms.ComboBox cboStageName;
		private System.Windows.Forms.Button btnSearchTeamName;
		private System.Windows.Forms.Button btnRemoveTeamName;
		private System.Windows.Forms.Button btnViewTeam;
		private System.Windows.Forms.CheckBox chkRouteForward;
		private System.Windows.Forms.GroupBox Input;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btndeselectFixed;
		private System.Windows.Forms.Button btnSelectFixed;
		private System.Windows.Forms.Button btndeselectVariable;
		private System.Windows.Forms.Button btnSelectVariable;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraTreeList.TreeList xtlVariableCriteria;
		private DevExpress.XtraTreeList.TreeList xtlFixedCriteria;
		private DevExpress.XtraTreeList.TreeList xtlInputCriteria;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_NAME;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_NAME_FIXED;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_VAL_FIXED;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_NAME_VAR;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_VAL_VAR;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnFixedEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btnVariableEdit;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn VAL;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PARAM_VAL_ID;
		/// <summary>
		/// The CONFIG_MAP_ID as text; empty in add mode. A non-empty key makes fillDetails call
		/// fillValues, and the edit path of btnOK_Click parses it with Convert.ToInt32.
		/// </summary>
		private string sConfigId=string.Empty;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repDateEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTextEdit;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SELECTION_TYPE_VAR;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SELECTION_TYPE;
		/// <summary>
		/// Null until a stored procedure is chosen; cboSP_SelectedIndexChanged then sets it to an
		/// empty clone of oDsParam's schema keyed on SP_PARAM_DET_ID. Handlers that touch Tables[0]
		/// before that throw and land in their catch blocks.
		/// </summary>
		DataSet oDsFixedVal=null;
		/// <summary>
		/// Same life cycle as oDsFixedVal, for the variable grid.
		/// </summary>
		DataSet oDsVariableVal=null;
		/// <summary>
		/// Parameter rows of the selected procedure from GetWFConfigParam; its row count is the
		/// total that Validation requires the fixed and variable sets to add up to.
		/// </summary>
		DataSet oDsParam=null;
		/// <summary>
		/// Public result set built by the user, workflow and task pickers. Rows are tagged with
		/// SP_PARAM_DET_ID or PARAM_ID so that a new pick can replace just that parameter's rows.
		/// Pickers may also replace it outright or set it to null.
		/// </summary>
		public DataSet oDsResTemp=new DataSet();
		/// <summary>
		/// Stages of the chosen team, filled by GetStageNames; Validation reads STAGE_TYPE from it
		/// for the selected STAGE_ID.
		/// </summary>
		DataSet oDsStages=new DataSet();
		/// <summary>
		/// Chooses the UPDATE path in btnOK_Click. It is separate from sConfigId, so editing needs
		/// both this flag set by the caller and the key passed to the constructor.
		/// </summary>
		public bool bIsEdit=false;
		/// <summary>
		/// Team written to WF_TEAM_ID. It is set by the team search or from a loaded mapping and is
		/// not reset when the team is removed.
		/// </summary>
		int iWFTeamID=0;
		/// <summary>
		/// Set to the new CONFIG_MAP_ID after a successful insert, so the caller can read it once
		/// the form closes; an update leaves it unchanged.
		/// </summary>
		public int iConfigID=0;
		/// <summary>
		/// Compared with enuWFRunType.DOCWISE in WFStages to choose the document-based query.
		/// </summary>
		public int iReportType=-1;
		/// <summary>
		/// The string fields from here on keep comma-joined picker selections, ids in one field and
		/// display text in its partner. Several of them are passed by ref into the next search
		/// call.
		/// </summary>
		string sProjectTye=string.Empty;
		string sProjectTypeID=string.Empty;
		string sProjectNo=string.Empty;
		string sProjectID=string.Empty;
		string sLoginName=string.Empty;
		string sUserName=string.Empty;
		string sDocGenokey=string.Empty;
		string sDocLevels=string.Empty;
		string sAreaCodeID=string.Empty;
		string sAreaDes=string.Empty;
		string sPlanSatge=string.Empty;
		string sPlanStageNameList=string.Empty;
		string sTskGenokey=string.Empty;
		string sTskLevels=string.Empty;
		string sSeletedCriteria=string.Empty;
		string sSeletedValue=string.Empty;
		string sSystem=string.Empty;
		string sSystemDes=string.Empty;
		string sTskStatus=string.Empty;
		string sTskStatusDes=string.Empty;
		string sDocOrigin=string.Empty;
		string sDocOriginDes=string.Empty;
		string sARCCode=string.Empty;
		string sARCCodeDes=string.Empty;
		string sASCCode=string.Empty;
		string sASCCodeDes=string.Empty;
		string sVendorName=string.Empty;
		string sVendorNameList=string.Empty;
		string sTaskName=string.Empty;
		string sTaskID=string.Empty;
		string sDisCode=string.Empty;
		string sDisName=string.Empty;
		string sPTFinalQuery=string.Empty;
		string sStageName=string.Empty;
		string sActCodes=string.Empty;
		string sActDesc=string.Empty;
		string sOriginCode=string.Empty;
		string sOriginNames=string.Empty;
		string sLCSCode=string.Empty;
		string sLCSDes=string.Empty;
		string sCHAR_ID_LOV_ID=string.Empty;
		string sLOV_Values=string.Empty;
		string sFieldName=string.Empty;
		string sFieldDesc=string.Empty; 
		string sTransTye=string.Empty;
		string sTransTypeID=string.Empty;
		string sRevSeriesID=string.Empty;
		string sRevSeriesDescr=string.Empty;		
		string sDocNo=string.Empty;
		string sIdocIds=string.Empty;
		string sWfName=string.Empty;
		string sWfIds=string.Empty;
		/// <summary>
		/// Set through ref by Get_Order; when true, the project display text becomes a fixed label.
		/// </summary>
		bool bisSelectAlProj=false;
		DataSet oDsTemp=new DataSet();
		/// <summary>
		/// Receives the stage names queried by WFStages.
		/// </summary>
		DataSet oDsWF=new DataSet();
		int iTypeOfReport=0;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// oTools stays null with this constructor, and most handlers here call into oTools.
		/// </summary>
		public frmWFConfigMapping()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Add mode: sConfigId stays empty, so loading does not call fillValues.
		/// </summary>
		public frmWFConfigMapping(ref Tools roTools)
		{
			InitializeComponent();
			oTools=roTools;
		}
		/// <summary>
		/// sKEY is the mapping's CONFIG_MAP_ID as text; a non-empty key makes fillDetails load that
		/// mapping through fillValues.
		/// </summary>
		public frmWFConfigMapping(ref Tools roTools, string sKEY)
		{
			InitializeComponent();
			oTools=roTools;
			sConfigId=sKEY;
		}
		/// <summary>
		/// Handler for the Input group's Enter event; it has no body.
		/// </summary>
		private void Input_Enter(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Load fills the procedure list and, for a key, the saved mapping. Failures go to
		/// oTools.ErrorLog, and the inner empty catch keeps a failure in logging itself from
		/// escaping the Load event.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			try
			{
				fillDetails();
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Saves the mapping. Validation runs first; then one string array of SQL holds the master
		/// statement followed by one INSERT per fixed and variable parameter row, all run by a
		/// single ExecuteSQL call. Success shows a message and closes the form. Any exception,
		/// including a validation message, is shown by the final catch, and the form stays open for
		/// correction.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{

				cWorkFlow oCWorkFlow= new cWorkFlow(ref oTools);
				int iIndex=1;
				int iParmID=0;
				int iCntID=0;
				int iRetVal=-1;
				string sValue2Insert=string.Empty;
				string sValue2Insert2=string.Empty;
				string sNetErr=string.Empty;
				DataSet oDsChkConfigId= new DataSet();
				// The action is stored as the combo's index in PERFORM_ACTION, and fillValues
				// restores it by index, so the item order of cboAction is part of the stored data.
				int iAct=(int)cboAction.SelectedIndex;

				//Conditions
				iRetVal=Validation(ref sNetErr);
				// Validation reports failure as -1 with the message in sNetErr; throwing it routes
				// the message to the box shown in the catch below.
				if(iRetVal == -1)
				{
					throw new Exception(sNetErr);		
				}
					
				

				// Room for the master statement, a possible DELETE, every parameter row and one
				// spare slot. Example: 2 fixed and 3 variable rows give 8 slots; an add fills
				// indexes 0 to 5 and an edit fills 0 to 6, and the rest stay null. sSQLArr2 has
				// the same length and goes to ExecuteSQL by ref.
				string[] sSQLArr= new string[oDsFixedVal.Tables[0].Rows.Count+ oDsVariableVal.Tables[0].Rows.Count+3 ];
				string[] sSQLArr2= new string[oDsFixedVal.Tables[0].Rows.Count+ oDsVariableVal.Tables[0].Rows.Count+3 ];
				
				int iId1 = 0;
				// Add path. One counter value from SYS_COUNTERS becomes the CONFIG_MAP_ID of the
				// master row and of every parameter row. In the master row, ITERATION is 0 when
				// numIteration's text is blank and CAN_FORWARD is the checkbox as 1 or 0.
				// PERFORM_TIME uses the invariant culture, so 1.5 hours is written with a point,
				// not a comma. ID is computed by the statement as MAX(ID)+1, or 1 on an empty
				// table.
				if(!bIsEdit)
				{
					// When the counter cannot be read, the user sees message M_17314 rather than
					// sNetErr.
					iRetVal=oTools.GetNextID("NEXT_WF_CONFIG_MAP_ID","SYS_COUNTERS",ref iCntID,ref sNetErr);
					if(iRetVal == -1)
					{
						throw new Exception(WMsg.MsgManager.GetMessage("M_17314")); 
					}
					//Master SQL
					sSQLArr[0]="INSERT INTO WF_CONFIG_MAP_MSTR (CONFIG_MAP_ID,WF_TEAM_ID,WF_STAGE_ID,ITERATION,SP_ID,CAN_FORWARD, PERFORM_ACTION,PERFORM_TIME,LAST_EDITED_BY,LAST_EDITED_ON,ID)" +
						"values("+iCntID+","+iWFTeamID +"," +System.Convert.ToInt32(cboStageName.SelectedValue .ToString()) +"," +System.Convert.ToInt32(numIteration.Text =="" ? "0":numIteration .Value .ToString()) +"," +System.Convert.ToInt32(cboSP.SelectedValue .ToString()) +"," +System.Convert.ToInt32(chkRouteForward.Checked ) +"," +iAct +","+numHrs.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+", N'"+oTools.CompileSQL(oTools.LoginName.ToString())+"', N'"+oCWorkFlow.GetDate()+"',(Select ISNULL(MAX(ID) + 1,1) from WF_CONFIG_MAP_MSTR) ) " ;
              
	   
	
					//Fixed SQL
					foreach(DataRow oDr in oDsFixedVal.Tables[0].Rows)
					{
						// A blank PARAM_ID is stored as 0; SP_PARAM_DET_ID has no such fallback,
						// and Convert.ToInt32 throws on a blank.
						if(!oDr["PARAM_ID"].ToString().Equals(string.Empty))
						{
							iParmID= System.Convert.ToInt32(oDr["PARAM_ID"].ToString());
						}
						else
						{
							iParmID=0;
						}
						// PARAM_VAL_DISP is the text shown in the grid, and PARAM_VAL is the id
						// list a picker wrote. The display text goes into both columns unless
						// PARAM_VAL is filled, in which case PARAM_VAL takes the ids: a project
						// pick with ids '101,102' stores those ids in PARAM_VAL and the order
						// numbers in PARAM_VAL_DISP. Validation already rejects a fixed row with
						// empty display text, so every fixed row reaching here has one.
						if(!oDr["PARAM_VAL_DISP"].ToString().Equals(string.Empty))
						{
							sValue2Insert=oDr["PARAM_VAL_DISP"].ToString();
							sValue2Insert2=oDr["PARAM_VAL_DISP"].ToString();
							if(!oDr["PARAM_VAL"].ToString().Equals(string.Empty))
							{
								sValue2Insert2=oDr["PARAM_VAL"].ToString();			
							}
						}
						else
						{
							sValue2Insert=null;
							sValue2Insert2=null;
						}
						// PARAM_TYPE is 2 for a parameter named RUN_ID or ROUTING_ID in any letter
						// case, 1 for other fixed rows, and 0 for other variable rows in the loop
						// below.
						if((oDr["PARAM_NAME"].ToString().ToUpper() == "RUN_ID") ||(oDr["PARAM_NAME"].ToString().ToUpper() == "ROUTING_ID"))
						{
							iId1 = 2;
						}
						else
							iId1 =  1;
						// CompileSQL is applied to both values before they are placed inside the
						// N'' literals; the ID column again comes from the statement's own
						// MAX(ID)+1 subquery.
						sSQLArr[iIndex]=" INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID,SP_PARAM_DET_ID,PARAM_ID,PARAM_VAL,PARAM_VAL_DISP, PARAM_TYPE,ID) values ("+iCntID+"," +System.Convert.ToInt32(oDr["SP_PARAM_DET_ID"].ToString()) +"," +iParmID+", N'" +oTools.CompileSQL(sValue2Insert2) +"', N'" +oTools.CompileSQL(sValue2Insert) +"'," +iId1+", (Select ISNULL(MAX(ID) + 1,1) from WF_CONFIG_MAP_PARAM_VAL))";
						iIndex+=1;
					}

					//Variable SQL
					foreach(DataRow oDr in oDsVariableVal.Tables[0].Rows)
					{
						if(!oDr["PARAM_ID"].ToString().Equals(string.Empty))
						{
							iParmID= System.Convert.ToInt32(oDr["PARAM_ID"].ToString());
						}
						else
						{
							iParmID=0;
						}
						// Validation does not check variable rows, so their display text may be
						// empty; both columns then get empty strings.
						if(!oDr["PARAM_VAL_DISP"].ToString().Equals(string.Empty))
						{
							sValue2Insert=oDr["PARAM_VAL_DISP"].ToString();
							sValue2Insert2=oDr["PARAM_VAL_DISP"].ToString();
							if(!oDr["PARAM_VAL"].ToString().Equals(string.Empty))
							{
								sValue2Insert2=oDr["PARAM_VAL"].ToString();			
							}
						}
						else
						{
							sValue2Insert=string.Empty;
							sValue2Insert2=string.Empty;
						}
						// Variable rows get PARAM_TYPE 0, apart from RUN_ID and ROUTING_ID, which
						// get 2 as in the fixed loop.
						if((oDr["PARAM_NAME"].ToString().ToUpper() == "RUN_ID") ||(oDr["PARAM_NAME"].ToString().ToUpper() == "ROUTING_ID"))
						{
							iId1 = 2;
						}
						else 
							iId1 = 0;

						sSQLArr[iIndex]=" INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID,SP_PARAM_DET_ID,PARAM_ID,PARAM_VAL,PARAM_VAL_DISP, PARAM_TYPE,ID) values ("+iCntID+"," +System.Convert.ToInt32(oDr["SP_PARAM_DET_ID"].ToString()) +"," +iParmID+", N'" +oTools.CompileSQL(sValue2Insert2) +"', N'" +oTools.CompileSQL(sValue2Insert) +"'," +iId1+",(Select ISNULL(MAX(ID) + 1,1) from WF_CONFIG_MAP_PARAM_VAL))";
						iIndex+=1;
					}

					//Execute SQL
					if(oTools.ExecuteSQL(oTools.Native,sSQLArr,ref sSQLArr2, ref sNetErr) >0)
					{
						// An ExecuteSQL return above 0 counts as success; iConfigID takes the new
						// id before Close so the caller can read it.
						MessageBox.Show(WMsg.MsgManager.GetMessage("M_602"),oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Information);
						iConfigID=iCntID;
						Close();
					}
					else
						throw new Exception(sNetErr);


				}
				else
				{
					// Edit path. The key is parsed from sConfigId and the master row is updated.
					// Then every WF_CONFIG_MAP_PARAM_VAL row for the map is deleted and
					// re-inserted from the grids, starting at index 2. The parameter rows are thus
					// replaced as a whole, and a row removed from both grids disappears from the
					// table.
					int iConfigMapID=System.Convert.ToInt32(sConfigId.Trim());
					//Master Sql
					sSQLArr[0]="UPDATE WF_CONFIG_MAP_MSTR SET  WF_TEAM_ID=" +iWFTeamID +" , WF_STAGE_ID=" +System.Convert.ToInt32(cboStageName.SelectedValue .ToString()) +" , ITERATION=" +System.Convert.ToInt32(numIteration.Text =="" ? "0":numIteration .Value .ToString()) +" , SP_ID=" +System.Convert.ToInt32(cboSP.SelectedValue .ToString()) +" , CAN_FORWARD=" +System.Convert.ToInt32(chkRouteForward.Checked ) +" , PERFORM_ACTION=" +iAct +" , PERFORM_TIME=" +numHrs.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) +" , LAST_EDITED_BY= N'" +oTools.CompileSQL(oTools.LoginName.ToString())+"' , LAST_EDITED_ON= N'"+oCWorkFlow.GetDate()+"'  WHERE CONFIG_MAP_ID= " +iConfigMapID;
					//delete all SQL
					sSQLArr[1]="DELETE FROM  WF_CONFIG_MAP_PARAM_VAL WHERE CONFIG_MAP_ID= " +iConfigMapID ;

					iIndex=2;
					//Fixed SQL
					foreach(DataRow	oDr in oDsFixedVal.Tables[0].Rows)
					{
						if(!oDr["PARAM_ID"].ToString().Equals(string.Empty))
						{
							iParmID= System.Convert.ToInt32(oDr["PARAM_ID"].ToString());
						}
						else
						{
							iParmID=0;
						}
						if(!oDr["PARAM_VAL_DISP"].ToString().Equals(string.Empty))
						{
							sValue2Insert=oDr["PARAM_VAL_DISP"].ToString();
							sValue2Insert2=oDr["PARAM_VAL_DISP"].ToString();
							// Here PARAM_VAL replaces the display text only when SELECTION_TYPE is
							// not "0". A type-0 row with PARAM_VAL 'x' and display 'y' stores 'y'
							// in both columns. The add path has no SELECTION_TYPE condition.
							if(oDr["PARAM_VAL"].ToString() != string.Empty && oDr["SELECTION_TYPE"].ToString( ) != "0")
							{
								sValue2Insert2=oDr["PARAM_VAL"].ToString();			
							}
						}
						else
						{
							sValue2Insert=null;
							sValue2Insert2=null;
						}
						if((oDr["PARAM_NAME"].ToString().ToUpper() == "RUN_ID") ||(oDr["PARAM_NAME"].ToString().ToUpper() == "ROUTING_ID"))
						{
							iId1 = 2;
						}
						else
							iId1 = 1;


						// Same statement as the add path, bound to the existing CONFIG_MAP_ID
						// instead of a new counter value.
						sSQLArr[iIndex]=" INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID,SP_PARAM_DET_ID,PARAM_ID,PARAM_VAL,PARAM_VAL_DISP, PARAM_TYPE, ID) values ("+iConfigMapID+"," +System.Convert.ToInt32(oDr["SP_PARAM_DET_ID"].ToString()) +"," +iParmID+", N'" +oTools.CompileSQL(sValue2Insert2) +"', N'" +oTools.CompileSQL(sValue2Insert) +"'," +iId1+",(Select ISNULL(MAX(ID) + 1,1) from WF_CONFIG_MAP_PARAM_VAL))";
						iIndex+=1;
					}

					//Variable SQL
					foreach(DataRow	oDr in oDsVariableVal.Tables[0].Rows)
					{
						if(!oDr["PARAM_ID"].ToString().Equals(string.Empty))
						{
							iParmID= System.Convert.ToInt32(oDr["PARAM_ID"].ToString());
						}
						else
						{
							iParmID=0;
						}
						if(!oDr["PARAM_VAL_DISP"].ToString().Equals(string.Empty))
						{
							sValue2Insert=oDr["PARAM_VAL_DISP"].ToString();
							sValue2Insert2=oDr["PARAM_VAL_DISP"].ToString();
							// Same SELECTION_TYPE rule as the fixed loop above.
							if(oDr["PARAM_VAL"].ToString() != string.Empty && oDr["SELECTION_TYPE"].ToString( ) != "0")
							{
								sValue2Insert2=oDr["PARAM_VAL"].ToString();			
							}
						}
						else
						{
							sValue2Insert=string.Empty;
							sValue2Insert2=string.Empty;
						}
						if((oDr["PARAM_NAME"].ToString().ToUpper() == "RUN_ID") ||(oDr["PARAM_NAME"].ToString().ToUpper() == "ROUTING_ID"))
						{
							iId1 = 2;
						}
						else 
							iId1 = 0;

						sSQLArr[iIndex]=" INSERT INTO WF_CONFIG_MAP_PARAM_VAL (CONFIG_MAP_ID,SP_PARAM_DET_ID,PARAM_ID,PARAM_VAL,PARAM_VAL_DISP, PARAM_TYPE,ID) values ("+iConfigMapID+"," +System.Convert.ToInt32(oDr["SP_PARAM_DET_ID"].ToString()) +"," +iParmID+", N'" +oTools.CompileSQL(sValue2Insert2) +"', N'" +oTools.CompileSQL(sValue2Insert) +"'," +iId1+",(Select ISNULL(MAX(ID) + 1,1) from WF_CONFIG_MAP_PARAM_VAL))" ;
						iIndex +=1;
					}

					//Execute SQL
					if(oTools.ExecuteSQL(oTools.Native,sSQLArr,ref sSQLArr2, ref sNetErr) >0)
					{
						// Message M_603 on success; iConfigID keeps whatever value it had.
						MessageBox.Show(WMsg.MsgManager.GetMessage("M_603"),oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Information);
						Close();
					}
					else
						throw new Exception(sNetErr);
				}
			}
			catch(Exception ex)
			{
				// Validation texts, database errors and conversion failures all end here and are
				// shown under caption M_7942.
				MessageBox.Show(ex.Message,WMsg.MsgManager.GetMessage("M_7942"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Closes without saving; nothing is written to the database on this path.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				Close ();
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
	}

		/// <summary>
		/// Opens the team search and takes the first returned row: its WF_TEAM_ID goes to the text
		/// box Tag and to iWFTeamID, and its name to the text box. The team's stages are then
		/// loaded into oDsStages and bound to cboStageName; Validation later reads STAGE_TYPE from
		/// them. An empty search result leaves the current team and stages in place.
		/// </summary>
		private void btnSearchTeamName_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Variables
				DataSet oDs =new DataSet();
				bool bShowAll=false;
				string sNetErr=string.Empty;
				int iRetVal=-1;

				//Objects of classes
				cWorkFlow oCWorkFlow=new cWorkFlow(ref oTools);
				CommonSearch oSearch= new CommonSearch(ref oTools);

				//Search for records
				iRetVal=oSearch.Get_WFTeam(ref oDs,ref bShowAll,ref sNetErr,-1);
				if(iRetVal == -1)
				{
					MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else if(iRetVal != 0 && oDs != null && oDs.Tables.Count !=0 && oDs.Tables[0].Rows.Count !=0)
				{
					//Display results
					txtTeamName.Tag=oDs.Tables[0].Rows[0]["WF_TEAM_ID"].ToString();
					txtTeamName.Text=oDs.Tables[0].Rows[0]["WF_TEAM_NAME"].ToString();					
					// A blank id leaves iWFTeamID at its previous value while the name shown
					// changes.
					if(oDs.Tables[0].Rows[0]["WF_TEAM_ID"].ToString()!=string.Empty)
						iWFTeamID = System.Convert.ToInt32(oDs.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());

					// Stages load only after a team row was returned; a failure here shows sNetErr
					// but keeps the team already displayed.
					iRetVal=oCWorkFlow.GetStageNames(iWFTeamID,ref oDsStages,ref sNetErr);
					if(iRetVal == -1)
					{
						MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
					}
					else if(iRetVal != 0 && oDsStages != null && oDsStages.Tables.Count !=0 && oDsStages.Tables[0].Rows.Count !=0)
					{
						cboStageName.DataSource=oDsStages.Tables[0];
						cboStageName.ValueMember="STAGE_ID";
						cboStageName.DisplayMember="STAGE_NAME";
						// The Tag holds a column name; Validation looks STAGE_TYPE up in
						// oDsStages, not through this Tag.
						cboStageName.Tag="STAGE_TYPE";					
					}
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
			// Runs after the try, on success and on a handled failure alike, and is followed by
			// resetting the cursor.
			oTools.Msg();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Clears the team text, Tag and stage list. iWFTeamID keeps its value, but Validation
		/// rejects an empty team text, so OK cannot save until a team is chosen again.
		/// </summary>
		private void btnRemoveTeamName_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtTeamName.Text="";
				txtTeamName.Tag="";								
				cboStageName.DataSource=null;
				cboStageName.ValueMember="";
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Loads the chosen procedure's parameters into the input tree and rebuilds the fixed and
		/// variable sets as empty clones keyed on SP_PARAM_DET_ID, leaving both grids unbound.
		/// Switching procedure therefore discards every earlier assignment and value. fillValues
		/// depends on this: it selects the procedure first and merges the saved rows afterwards.
		/// Index -1 clears all three trees.
		/// </summary>
		private void cboSP_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				cWorkFlow oCWorkFlow= new cWorkFlow(ref oTools);
				string sNetErr=string.Empty;
				int iRetVal=-1;
				int iSP=0;

				if(cboSP.SelectedIndex != -1)
				{
					iSP=System.Convert.ToInt32(cboSP.SelectedValue .ToString());
					iRetVal=oCWorkFlow.GetWFConfigParam(iSP,ref oDsParam,ref sNetErr);

					//Validation
					if(iRetVal == -1)
					{
						MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
					}
					else
					{
						if(!(oDsParam != null && oDsParam.Tables.Count != 0 && oDsParam.Tables[0].Rows.Count !=0))
						{
							xtlInputCriteria.DataSource=null;
							xtlFixedCriteria.DataSource=null;
							xtlVariableCriteria.DataSource=null;
						}
						//Fill grids
						xtlInputCriteria.DataSource=oDsParam.Tables[0];
						xtlInputCriteria.KeyFieldName="SP_PARAM_DET_ID";

						// Clone copies the schema only. The primary keys let Rows.Find in the
						// select and deselect handlers locate a row by SP_PARAM_DET_ID.
						oDsFixedVal=oDsParam.Clone();
						oDsFixedVal.Tables[0].PrimaryKey = new DataColumn[] { oDsFixedVal.Tables[0].Columns["SP_PARAM_DET_ID"] };
						oDsVariableVal=oDsParam.Clone();
						oDsVariableVal.Tables[0].PrimaryKey = new DataColumn[] { oDsVariableVal.Tables[0].Columns["SP_PARAM_DET_ID"] };

						xtlFixedCriteria.DataSource=null;
						xtlVariableCriteria.DataSource=null;
					}

				}
				else
				{
					xtlInputCriteria.DataSource=null;
					xtlFixedCriteria.DataSource=null;
					xtlVariableCriteria.DataSource=null;
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
		
			}
			oTools.Msg();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Copies each selected input node into the fixed set unless its SP_PARAM_DET_ID is already
		/// in the fixed or the variable set, so through these buttons a parameter lands in at most
		/// one set. The new row gets the name, ids, SQL and SELECTION_TYPE; its values stay empty
		/// until an editor fills them.
		/// </summary>
		private void btnSelectFixed_Click(object sender, System.EventArgs e)
		{
			DataRow oDr=null;
			DataRow oDr2=null;
			try
			{
				if(xtlInputCriteria.Selection != null && xtlInputCriteria.Selection.Count > 0)
				{
					foreach (DevExpress.XtraTreeList.Nodes.TreeListNode oNode1 in this.xtlInputCriteria.Selection)
					{
						oDr=oDsFixedVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"].ToString());
						//If oDr is not null then an entry has been done in fixed grid then dont allow entry in here
						oDr2=oDsVariableVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"].ToString());
						//Check if the parameter is being not selected in both grids that it has been selected in input criteria
						if(oDr == null && oDr2 == null)
						{
							// Create a new row
							oDr=oDsFixedVal.Tables[0].NewRow();
							oDr["PARAM_NAME"]= oNode1["PARAM_NAME"];
							oDr["SP_PARAM_DET_ID"]=oNode1["SP_PARAM_DET_ID"];
							oDr["PARAM_ID"]= oNode1["PARAM_ID"];
							oDr["SQL"] =oNode1["SQL"];
							oDr["SELECTION_TYPE"]=oNode1["SELECTION_TYPE"];
							oDsFixedVal.Tables[0].Rows.Add(oDr);
							//Take acceptance
							oDsFixedVal.AcceptChanges();
						}

					}

				}
				// The grid is rebound after the loop, also when nothing new was added.
				if(oDsFixedVal != null && oDsFixedVal.Tables.Count > 0)
				{
					xtlFixedCriteria.DataSource=oDsFixedVal.Tables[0];
					//Refresh grid
					xtlFixedCriteria.KeyFieldName="SP_PARAM_DET_Id";
				}

			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Mirror of btnSelectFixed_Click for the variable set, with the same check against both
		/// sets.
		/// </summary>
		private void btnSelectVariable_Click(object sender, System.EventArgs e)
		{
			DataRow oDr=null;
			DataRow oDr2=null;
			try
			{
				if(xtlInputCriteria.Selection != null && xtlInputCriteria.Selection.Count > 0)
				{
					foreach (DevExpress.XtraTreeList.Nodes.TreeListNode oNode1 in this.xtlInputCriteria.Selection)
					{
						oDr2=oDsFixedVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"].ToString());
						oDr=oDsVariableVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"].ToString());
						//If oDr is not null then an entry has been done in fixed grid then dont allow entry in here
						if(oDr == null && oDr2 == null)
						{
							// Create a new row
							oDr=oDsVariableVal.Tables[0].NewRow();
							oDr["PARAM_NAME"]= oNode1["PARAM_NAME"];
							oDr["SP_PARAM_DET_ID"]=oNode1["SP_PARAM_DET_ID"];
							oDr["PARAM_ID"]= oNode1["PARAM_ID"];
							oDr["SQL"] =oNode1["SQL"];
							oDr["SELECTION_TYPE"]=oNode1["SELECTION_TYPE"];
							//Add the record to the grid
							oDsVariableVal.Tables[0].Rows.Add(oDr);
							//Take acceptance
							oDsVariableVal.AcceptChanges();
						}

					}

				}
				if(oDsVariableVal != null && oDsVariableVal.Tables.Count > 0)
				{
					//Fill grids
					xtlVariableCriteria.DataSource=oDsVariableVal.Tables[0];
					//Refresh grid
					xtlVariableCriteria.KeyFieldName="SP_PARAM_DET_Id";
				}

			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Removes the selected variable rows from oDsVariableVal, returning those parameters to
		/// the pool for either grid. Errors are only logged; no message is shown.
		/// </summary>
		private void btndeselectVariable_Click(object sender, System.EventArgs e)
		{
			DataRow oDr=null;
			try
			{
			
				foreach (DevExpress.XtraTreeList.Nodes.TreeListNode oNode1 in this.xtlVariableCriteria.Selection)
				{
					oDr=oDsVariableVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"]);
					//If oDr not null remove the row
					if(oDr != null)
					{
						oDsVariableVal.Tables[0].Rows.Remove(oDr);
						//Take acceptance
						oDsVariableVal.AcceptChanges();
					}
				}

			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Same as the variable version, for oDsFixedVal.
		/// </summary>
		private void btndeselectFixed_Click(object sender, System.EventArgs e)
		{
			DataRow oDr=null;
			try
			{
			
				foreach (DevExpress.XtraTreeList.Nodes.TreeListNode oNode1 in this.xtlFixedCriteria.Selection)
				{
					oDr=oDsFixedVal.Tables[0].Rows.Find(oNode1["SP_PARAM_DET_ID"]);
					//If oDr not null remove the row
					if(oDr != null)
					{
						oDsFixedVal.Tables[0].Rows.Remove(oDr);
						//Take acceptance
						oDsFixedVal.AcceptChanges();
					}
				}
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}
		/// <summary>
		/// Button inside the fixed grid's value cell. The first selected node must have a PARAM_ID;
		/// its PARAM_ID and SP_PARAM_DET_ID are passed with oDsFixedVal to SwitchToSearch.
		/// </summary>
		private void btnFixedEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DataRow oDr=null;
			string sRetVal=string.Empty;

			try
			{
				if(xtlFixedCriteria.Selection.Count != 0 && xtlFixedCriteria.Selection[0]  != null && xtlFixedCriteria.Selection[0]["PARAM_ID"].ToString() != string.Empty)
				{
					SwitchToSearch(System.Convert.ToInt32(xtlFixedCriteria.Selection[0]["PARAM_ID"].ToString()),System.Convert.ToInt32(xtlFixedCriteria.Selection[0]["SP_PARAM_DET_ID"].ToString()),oDsFixedVal);
				}
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}

		/// <summary>
		/// Variable-grid counterpart of the fixed edit button; it passes oDsVariableVal.
		/// </summary>
		private void btnVariableEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DataRow oDr=null;
			string sRetVal=string.Empty;
			try
			{
				if(xtlVariableCriteria.Selection.Count != 0 && xtlVariableCriteria.Selection [0]  != null && xtlVariableCriteria.Selection [0]["PARAM_ID"].ToString() != string.Empty)
				{
					SwitchToSearch(System.Convert.ToInt32(xtlVariableCriteria.Selection [0]["PARAM_ID"].ToString()),System.Convert.ToInt32(xtlVariableCriteria.Selection [0]["SP_PARAM_DET_ID"].ToString()),oDsVariableVal);
				}
			}
			catch(Exception Ex)
			{
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"",this.Name,"Workflow");
	
		}
		catch
		{}
			}
		}
		/// <summary>
		/// Dispatches on PARAM_ID to the picker for that parameter kind. The tests are independent
		/// ifs on distinct constants, so at most one picker runs, and an unlisted id does nothing.
		/// SelectUsers receives the row id and the target set, so each user parameter (8, 61, 65,
		/// 68, 71, 90, 52, 102) keeps its own value. SelectWorkflow and SelectTaskName receive the
		/// set; the other pickers receive only the id.
		/// </summary>
		private void SwitchToSearch(int iParmID,int iParamRowID, DataSet oDsVal)
		{
			if(iParmID ==1)
			{
				SelectProject(1);
			}
			if(iParmID ==8)
			{
				SelectUsers(8,iParamRowID,oDsVal);
			}
			if(iParmID ==11)
			{
				SelectWorkflow(11,oDsVal );
			}
			if(iParmID ==10)
			{
				SelectDocGenealogy(10);
			}
			if(iParmID ==22)
			{
				SelectDocOrigin(22);
			}
			if(iParmID ==23)
			{
				SelectARC(23);
			}
			if(iParmID ==24)
			{
				SelectASC(24);
			}
			if(iParmID ==12)
			{
				SelectArea(12);
			}
			if(iParmID ==2)
			{
				SelectProjectType(2);
			}
			if(iParmID ==14)
			{
				SelectTskGenealogy(14);
			}
			if(iParmID ==16)
			{
				SelectSubmission(16);
			}
			if(iParmID ==17)
			{
				SelectSystem(17);
			}
			if(iParmID ==18)
			{
				SelectTaskStatus(18);
			}
			if(iParmID ==25)
			{
				SelectVendor(25);
			}
			if(iParmID ==35)
			{
				SelectTaskName(35,oDsVal);
			}
			if(iParmID ==38)
			{
				SelectDiscipline(38);
			}
			if (iParmID == 48) 
			{
				SelectLCS(new Nullable<int>(48));
			}
			if (iParmID == 49) 
			{
				SelectCustomproperty(new Nullable<int>(49));
			}
			if (iParmID == 61) 
			{
				SelectUsers(61,iParamRowID,oDsVal);
			}
 
			if (iParmID == 65) 
			{
				SelectUsers(65,iParamRowID,oDsVal);
			}

			if (iParmID == 68) 
			{
				SelectUsers(68,iParamRowID,oDsVal);
			}
 
			if (iParmID == 71) 
			{
				SelectUsers(71,iParamRowID,oDsVal);
			}
			if (iParmID == 90) 
			{
				SelectUsers(90,iParamRowID,oDsVal);
			}

			if (iParmID == 52) 
			{
				SelectUsers(52,iParamRowID,oDsVal);
			}
 
			if (iParmID == 102) 
			{
				SelectUsers(102,iParamRowID,oDsVal);
			}
			if (iParmID == 120) 
			{
				SortingOrder(new Nullable<int>(120));
			}
			if(iParmID ==122)
			{
				TransmittalType(new Nullable<int>(122));
			}
			if(iParmID ==124)
			{
				RevisionSeries(new Nullable<int>(124));
			}
			if(iParmID ==123)
			{
				SelectDocuments(123);
			}
		}
		/// <summary>
		/// Public. For the first fixed row with this PARAM_ID, copies SELECTION into SELECTED_VALUE
		/// and then, as text, into SELECTED_ID, and rebinds the grids. With no matching row,
		/// oDrArr[0] throws, and the inner catch shows and logs the error.
		/// </summary>
		public void SelectValue(int iParmID)
		{
			try
			{
				try
				{
					DataRow[] oDrArr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDrArr[0]["SELECTED_VALUE"]=oDrArr[0]["SELECTION"];
					oDrArr[0]["SELECTED_ID"]=oDrArr[0]["SELECTED_VALUE"].ToString();
					FillSelectedInputCriteria(); 

				}
				catch(Exception Ex)
				{
					MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);	
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"ricCombo_SelectedValueChanged",this.Name,"Workflow");
	
		}
		catch
		{}
				}
			}
			finally
			{
			}
		}
	
		/// <summary>
		/// Returns 1 when the form can be saved, otherwise -1 with the first failing check's text
		/// in sErr. The checks run in order: team, stage, procedure, every parameter assigned,
		/// stage type against action, and a value for each fixed row.
		/// </summary>
		private int Validation(ref string sErr)
		{

			//Objects of classes
			DataSet oDs =new DataSet();
			string[] sSQLArr= new string[1]; 
			string sStatus=string.Empty;
			int iRetVal=-1;
			int iSP=0;

			try
			{
				if(this.txtTeamName.Text =="")
				{
					throw new Exception("Please select a workflow team");
				}
				if(cboStageName.SelectedIndex ==-1)
				{
					throw new Exception("Please select a stage name");
				}
				if(cboSP.SelectedIndex ==-1)
				{
					throw new Exception("Please select a stored procedure.");
				}
				// The select buttons keep a parameter out of both sets at once, so equal counts
				// mean every parameter was assigned. Example: 5 parameters with 3 fixed and 1
				// variable give 4, and the check fails.
				if(oDsFixedVal.Tables[0].Rows.Count + oDsVariableVal.Tables[0].Rows.Count != oDsParam.Tables[0].Rows.Count)
				{
					throw new Exception("Please select all input criteria.");					
				}
				DataRow[] oDr=null;
				// STAGE_TYPE comes from oDsStages for the selected STAGE_ID. Type 2 may not be
				// paired with CONCLUDE and type 3 may not be paired with ACTIVATE, compared
				// through cboAction's index against WorkFlowAction.
				oDr=oDsStages.Tables[0].Select("STAGE_ID="+  System.Convert.ToInt32 (cboStageName.SelectedValue));
				foreach (DataRow dr1 in oDr)
				{
					if((dr1["STAGE_TYPE"].ToString() == "2") && (cboAction.SelectedIndex == (int) WorkFlowAction.CONCLUDE ))
						throw new Exception("You cannot configure workflow for completion of transmittal stage. ");
					if((dr1["STAGE_TYPE"].ToString() == "3") && (cboAction.SelectedIndex == (int) WorkFlowAction.ACTIVATE ))
						throw new Exception("You cannot configure workflow for activation of Client Comment stage. ");
				}
				// Only fixed rows need a value; variable rows may be left empty.
				foreach(DataRow oDr1 in oDsFixedVal.Tables[0].Rows)
				{
					if(oDr1[ "PARAM_VAL_DISP"].ToString().Equals(string.Empty))
					{						
						throw new Exception("Please specify values for the fixed criteria.");						
					}																			
				}

				return 1;
			}
			catch(Exception Ex)
			{
				iRetVal=-1;
				sErr=Ex.Message;
				return iRetVal;
			}

		}
		/// <summary>
		/// Resets the action to its first item and loads the procedure list into cboSP with nothing
		/// selected. For a non-empty sConfigId it continues into fillValues. Any exception inside
		/// the try is dropped without a message.
		/// </summary>
		private void fillDetails()
		{
			//Objects of classes
			cWorkFlow oCWorkFlow=new cWorkFlow(ref oTools);
								
			try
			{
				//Variables
				DataSet oDs =new DataSet();
				string sNetErr=string.Empty;
				int iRetVal=-1;

				//Call function

				cboAction.SelectedIndex=0;
				cboSP.SelectedIndex = -1;
				iRetVal=oCWorkFlow.GetWFConfigSps(ref oDs,ref sNetErr);

				//Validation
				if(iRetVal == -1)
				{
					MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else if(iRetVal != 0 && oDs != null && oDs.Tables.Count !=0 && oDs.Tables[0].Rows.Count !=0)
				{
					// ValueMember and DisplayMember are set before DataSource.
					cboSP.ValueMember="SP_ID";
					cboSP.DisplayMember="SP_NAME";
					cboSP.DataSource=oDs.Tables[0];
					// Binding can select the first row; resetting to -1 leaves no procedure
					// chosen, which in cboSP_SelectedIndexChanged clears the parameter trees.
					cboSP.SelectedIndex =-1;
					//Test whether edit or add.

					if(sConfigId != string.Empty)
					{
						// Reached only when the procedure list loaded at least one row, since
						// fillValues selects a procedure from that list.
						fillValues() ;
					}

				}
		
			}	

			catch(Exception )
			{
			}
			oTools.Msg();
			Cursor.Current=Cursors.Default;

		}
		/// <summary>
		/// Loads a saved mapping: table 0 holds the master row, table 1 the fixed parameter rows
		/// and table 2 the variable ones. Order matters. Stages are bound before the stage is
		/// selected, and cboSP is set before the merges because its change handler replaces
		/// oDsFixedVal and oDsVariableVal with empty clones. Merging first would lose the saved
		/// rows. Errors are dropped silently.
		/// </summary>
		private void fillValues()
		{
			//Objects of classes
			cWorkFlow oCWorkFlow=new cWorkFlow(ref oTools);
								
			try
			{
				DataRow[] oDr=null;
				//Variables
				DataSet oDs =new DataSet();
				string sNetErr=string.Empty;
				int iRetVal=-1;

				//Call function

				iRetVal=oCWorkFlow.GetWFConfigDetailsForMapping(ref oDs,sConfigId,ref sNetErr);

				//Validation
				if(iRetVal == -1)
				{
					MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else if(iRetVal != 0 && oDs != null && oDs.Tables.Count !=0 && oDs.Tables[0].Rows.Count !=0)
				{
					//First table display
					txtTeamName.Text=oDs.Tables[0].Rows[0]["WF_TEAM_NAME"].ToString();
					// iWFTeamID comes from the loaded row; the text box Tag is not set here.
					iWFTeamID=System.Convert.ToInt32(oDs.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
					iRetVal=oCWorkFlow.GetStageNames(iWFTeamID,ref oDsStages,ref sNetErr);
					if(iRetVal == -1)
					{
						MessageBox.Show(sNetErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
					}
					else if(iRetVal != 0 && oDsStages != null && oDsStages.Tables.Count !=0 && oDsStages.Tables[0].Rows.Count !=0)
					{
						cboStageName.DataSource=oDsStages.Tables[0];
						cboStageName.ValueMember="STAGE_ID";
						cboStageName.DisplayMember="STAGE_NAME";
						// SelectedValue needs the DataSource and ValueMember set just above to
						// find the matching item.
						cboStageName.SelectedValue=oDs.Tables[0].Rows[0]["WF_STAGE_ID"];
						cboSP.SelectedValue=oDs.Tables[0].Rows[0]["SP_ID"];
						// PERFORM_ACTION is the index that btnOK_Click saved.
						cboAction.SelectedIndex=System.Convert.ToInt32(oDs.Tables[0].Rows[0]["PERFORM_ACTION"].ToString());
						// An ITERATION of 0 is shown as blank text because numIteration's minimum
						// is 1; btnOK_Click turns blank text back into 0, so a stored 0 survives a
						// load and save.
						if(System.Convert.ToInt32(oDs.Tables[0].Rows[0]["ITERATION"]) == 0)
							numIteration.Text=""; 
						else
							numIteration.Value=(decimal)System.Convert.ToInt32(oDs.Tables[0].Rows[0]["ITERATION"].ToString());
						// Only "0" unchecks the box; any other stored value checks it.
						if(oDs.Tables[0].Rows[0]["CAN_FORWARD"].ToString() =="0")
							chkRouteForward.Checked=false; 
						else 
							chkRouteForward.Checked=true;
						numHrs.Value=System.Convert.ToDecimal(oDs.Tables[0].Rows[0]["PERFORM_TIME"].ToString());
					
				
						//	Second table display
						oDsFixedVal.Tables[0].Merge(oDs.Tables[1]);
						xtlFixedCriteria.DataSource=oDsFixedVal.Tables[0];
						xtlFixedCriteria.KeyFieldName="SP_PARAM_DET_ID";
						//Third table display
						oDsVariableVal.Tables[0].Merge(oDs.Tables[2]);
						xtlVariableCriteria.DataSource=oDsVariableVal.Tables[0];
						xtlVariableCriteria.KeyFieldName="SP_PARAM_DET_ID";
					}
				}
		
			}	

			catch(Exception )
			{
			}
			oTools.Msg();
			Cursor.Current=Cursors.Default;
		}
		
		/// <summary>
		/// Rebinds both value trees to the DefaultView of their tables, keyed on SP_PARAM_DET_ID,
		/// so values a picker just wrote into the rows appear. Each picker calls it after writing.
		/// </summary>
		private void FillSelectedInputCriteria()
		{
			
			try
			{
				DataRow oDr =null;
				DataSet Ds = new DataSet();

				xtlFixedCriteria.KeyFieldName="SP_PARAM_DET_ID";
				xtlFixedCriteria.DataSource=oDsFixedVal.Tables[0].DefaultView;
				xtlVariableCriteria.KeyFieldName="SP_PARAM_DET_ID";
				xtlVariableCriteria.DataSource=oDsVariableVal.Tables[0].DefaultView;


						
				}
				catch(Exception Ex)
				{
					MessageBox.Show (Ex.Message ,oTools.ApplicationName ,MessageBoxButtons.OK ,MessageBoxIcon.Warning);
				}
					
			finally
			{
			}
		}
	
		//Generic
		private void SelectDocuments(int iParmID)
		{
		}

		private void RevisionSeries(Nullable<int> iParmID)
		{

		}

		/// <summary>
		/// Picks transmittal types for the fixed row with this PARAM_ID; an IS_SINGLE of 1 on that
		/// row switches the search to single selection. A project must already be recorded in the
		/// SELECTED_ID column of the fixed row with PARAM_ID 1, and it filters the search. Without
		/// one, the user sees 'Select at least one project'.
		/// </summary>
		private void TransmittalType(Nullable<int> iParmID)
		{			
			DataSet oDs = new DataSet();
			string sNetErr =string.Empty;
			Search.CommomSearch oSearch = new Search.CommomSearch (ref oTools);
			bool bIsMultipDisplay =true;
			DataRow [] oDr = null;
			int iIsSingle = -1;
			try
			{
				oDr = oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
				if(oDr != null && oDr.Length != 0)
				{
					if (oDr[0]["IS_SINGLE"].ToString().Length > 0) 
						if(int.TryParse(oDr[0]["IS_SINGLE"].ToString(), out iIsSingle))
							if(iIsSingle == 1)
								bIsMultipDisplay = false;
				}
				string sValue2Disp=string.Empty;
				DataRow [] oDrTemp = null;
				oDrTemp = oDsFixedVal.Tables[0].Select("PARAM_ID=" + 1);
				if(oDrTemp.Length != 0)
				{
					// The text NULL and an empty string both count as no project.
					if(!oDrTemp[0]["SELECTED_ID"].Equals("NULL") && !oDrTemp[0]["SELECTED_ID"].Equals(string.Empty))
						sValue2Disp =  oDrTemp[0]["SELECTED_ID"].ToString();	
				}
				if(sValue2Disp.Equals("NULL") || sValue2Disp.Equals(string.Empty))
				{
					throw new Exception("Select at least one project");
				}
				// The previous sTransTypeID goes in by ref; a negative return throws the search's
				// own message.
				if (oSearch.Get_TransType (ref oDs,ref sTransTypeID,ref sNetErr,bIsMultipDisplay,	
					sValue2Disp) < 0)//sValue2Disp for filtering the projects
					throw new Exception (sNetErr);
				sTransTye=string.Empty;
				sTransTypeID=string.Empty;
				if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
				{
					foreach(DataRow drow in oDs.Tables[0].Rows) 
					{
						// Two rows (description A, code X) and (description B, code Y) give 'A,B'
						// and 'X','Y', with quotes around each code, once the trailing commas are
						// cut.
						sTransTye=sTransTye +drow ["TRANS_DESC"].ToString() +",";
						sTransTypeID=sTransTypeID +"'"+drow ["TRANS_CODE"].ToString() +"',";
					}
					if(!sTransTye.Equals(string.Empty))
					{
						sTransTye=sTransTye.Substring (0,sTransTye.Length -1);
					}
					if(!sTransTypeID.Equals(string.Empty))
					{
						sTransTypeID=sTransTypeID.Substring (0,sTransTypeID.Length -1);
					}
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sTransTye.ToString(); 
					oDr[0]["SELECTED_ID"]=sTransTypeID.ToString();
					FillSelectedInputCriteria(); 
				}

				else //if nothing is there in select then it should show all
				{
					// With no result, both fields are written as empty strings, clearing the
					// earlier pick.
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sTransTye.ToString(); 
					oDr[0]["SELECTED_ID"]=sTransTypeID.ToString();
					FillSelectedInputCriteria(); 

				}
							
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		private void SortingOrder(Nullable<int> iParmID)
		{

		}
		private void SelectCustomproperty(Nullable<int> iParmID)
		{

		}
		private void SelectLCS(Nullable<int> iParmID)
		{
		}
		/// <summary>
		/// Queries into oDsWF the distinct names of stages whose run-stage status is 0 for objects
		/// in the orders listed in sProjectID. That comma-separated id list is inserted into IN
		/// (...) as is. Returns 1 when GetData returns more than 0, otherwise -1 with the message
		/// in sErr. The leading '*,' of the query text matches the form the user lookup in this
		/// file passes to GetData.
		/// </summary>
		private int WFStages(string sProjectID,ref string sErr)
		{
			string[] sSQLArr= new string[1]; 
			try
			{
				// Document-wise: the union of runs on the orders' documents and runs on tasks
				// linked to those documents through WBS_OBJECTS with LINK_TYPE 0.
				if(iReportType==(int)enuWFRunType.DOCWISE)
				{
					sSQLArr[0]  = "*,SELECT DISTINCT WTSD.STAGE_NAME "+ 
						" FROM  DOC_INFO DI " + 
						" LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID=DI.IDOC_ID and WRT.OBJECT_TYPE='DOC' "+ 
						" LEFT OUTER JOIN WF_RUN_STAGE_STATUS	WRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0 "+ 
						" INNER JOIN WF_TEAM_STAGE_DET WTSD "+   
						" ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID "+ 
						" WHERE DI.ORDER_ID in (" + sProjectID + ") "+
						" UNION "+
						" SELECT DISTINCT WTSD.STAGE_NAME "+
						" FROM  DOC_INFO DI "+ 
						" LEFT OUTER JOIN WBS_OBJECTS WO ON WO.OBJECT_ID=DI.IDOC_ID AND WO.LINK_TYPE=0 "+
						" LEFT  OUTER JOIN WBS_DETAILS WD "+
						" ON WD.TASK_ID=WO.TASK_ID "+
						" LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID= WO.TASK_ID and WRT.OBJECT_TYPE='TSK' "+ 
						" LEFT OUTER JOIN WF_RUN_STAGE_STATUS	WRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0  "+ 
						" INNER JOIN WF_TEAM_STAGE_DET WTSD "+   
						" ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID "+ 
						" WHERE DI.ORDER_ID in (" + sProjectID + ")";
				}
				else
				{
					// Otherwise: runs on tasks of the orders' WBS whose task status is not 4.
					sSQLArr[0]  = "*,SELECT DISTINCT WTSD.STAGE_NAME "+
						" FROM ORDER_MASTER OM "+  
						" LEFT OUTER JOIN WBS_HEADER WH ON WH.ORDER_ID=OM.ORDER_ID "+ 
						" LEFT OUTER JOIN WBS_DETAILS WD ON WD.WBS_ID=WH.WBS_ID AND WD.STATUS <> 4"+ 
						" LEFT OUTER JOIN WF_RUN WRT ON WRT.OBJECT_ID=WD.TASK_ID and WRT.OBJECT_TYPE='TSK'"+ 
						" LEFT OUTER JOIN WF_RUN_STAGE_STATUS	WRS ON WRS.RUN_ID=WRT.RUN_ID AND WRS.STATUS = 0"+ 
						" INNER JOIN WF_TEAM_STAGE_DET WTSD "+   
						" ON WTSD.WF_TEAM_ID = WRT.WF_TEAM_ID AND WTSD.STAGE_ID = WRS.STAGE_ID WHERE OM.ORDER_ID in (" + sProjectID + ")";
				}
				if(oTools.GetData(oTools.Native,sSQLArr,ref oDsWF,ref sErr)>0)
				{				
					return 1;
				}
				else
				{
					throw new Exception(sErr);
				}
			}
			catch(Exception Ex)
			{
				sErr=Ex.Message;
				return -1;
			}
			finally
			{
				sSQLArr=null;
			}
		}
		/// <summary>
		/// Picks disciplines for the fixed row with this PARAM_ID, in single mode when IS_SINGLE is
		/// 1, and passes the previous sDisCode to the search. Codes are escaped with CompileSQL and
		/// quoted, as in 'C1','C2', while names are joined as plain text. The result goes to
		/// SELECTED_ID and SELECTED_VALUE, which become empty on no result.
		/// </summary>
		private void SelectDiscipline(int iParmID)
		{
			bool bMultiSelect = true;
			DataRow[] oDr =null;
			DataSet oDs= new DataSet();
			string sNetErr =string.Empty;
			int iMulSelVal = -1;
			try
			{
				oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
				if(oDr != null && oDr.Length != 0)
				{
					if (oDr[0]["IS_SINGLE"].ToString().Length > 0) 
						if(int.TryParse(oDr[0]["IS_SINGLE"].ToString(), out iMulSelVal))
							if(iMulSelVal == 1)
								bMultiSelect = false;
				}

				Search.CommomSearch oSearch = new Search.CommomSearch (ref oTools);
				// The search runs with the ADMIN role; a negative return throws its message.
				if (oSearch.Get_Discipline(ref oDs,(int)enumRoles.ADMIN ,bMultiSelect,sDisCode,ref sNetErr) < 0)
					throw new Exception (sNetErr);
					
				sDisCode=string.Empty;
				sDisName=string.Empty;
				if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
				{
					foreach(DataRow drow in oDs.Tables[0].Rows) 
					{
						sDisCode=sDisCode + "'" +oTools.CompileSQL(drow["DISPLN_CODE"].ToString()) +"',";
						sDisName=sDisName +drow["DISPLN_NAME"].ToString() +",";
					}
					if(!sDisCode.Equals(string.Empty))
					{
						sDisCode=sDisCode.Substring (0,sDisCode.Length -1);
					}
					if(!sDisName.Equals(string.Empty))
					{
						sDisName=sDisName.Substring (0,sDisName.Length -1);
					}
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sDisName.ToString(); 
					oDr[0]["SELECTED_ID"]=sDisCode.ToString();
					FillSelectedInputCriteria(); 
				}
				else //if nothing is there in select then it should show all
				{
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sDisName.ToString(); 
					oDr[0]["SELECTED_ID"]=sDisCode.ToString();
					FillSelectedInputCriteria(); 

				}				
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Runs only when oDsVal holds a row with PARAM_ID 35, the id SwitchToSearch passes.
		/// Because bMulti is false, every returned task is collected. Each result row is stamped
		/// with the PARAM_ID and merged into oDsResTemp after that parameter's earlier rows are
		/// deleted. Quoted, escaped task ids go to PARAM_VAL and names to PARAM_VAL_DISP. With no
		/// result, both become empty and oDsResTemp is set to null.
		/// </summary>
		private void SelectTaskName(int iParmID,DataSet oDsVal)
		{
			string sNetErr =string.Empty;
			DataRow[] oDr =null;
			string sProject=string.Empty;
			DataRow[] oDrProj =null;
			DataSet oDs = new DataSet();
			bool bMulti = false;
			int iRetVal =-1;
			try
			{
				oDrProj=oDsVal.Tables[0].Select("PARAM_ID=" + 35);
				if(oDrProj.Length !=0 )
				{
					oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
					Search.CommomSearch oSearch= new Search.CommomSearch(ref oTools);
					if (oSearch.Get_Task (ref oDs,(int)enumRoles.ADMIN ,Convert .ToInt32 ( false),ref sNetErr) < 0)
						throw new Exception (sNetErr);
					sTaskID=string.Empty;
					sTaskName=string.Empty;
					//Get selcted tasks
					oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
					if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
					{
						//Create new new ciolumn
						if(!oDs.Tables[0].Columns.Contains("PARAM_ID"))
						{
							// Added only when the search result lacks the column, so the rows can
							// be tagged for oDsResTemp.
							oDs.Tables[0].Columns.Add("PARAM_ID",typeof(System.Int32));
						}
						//For validation when other search window opened..Select only one
						if(bMulti)
						{	
							sTaskID= "'" +oTools.CompileSQL(oDs.Tables[0].Rows[0]["TASK_ID"].ToString())+"',";
							sTaskName=oDs.Tables[0].Rows [0]["TASK_NAME"].ToString() +",";
							oDs.Tables[0].Rows [0]["PARAM_ID"]=iParmID;
						}
						else
						{
							foreach(DataRow drow in oDs.Tables[0].Rows) 
							{
								sTaskID=sTaskID + "'" + oTools.CompileSQL(drow["TASK_ID"].ToString()) + "',";
								sTaskName=sTaskName +drow["TASK_NAME"].ToString() +",";
								drow["PARAM_ID"]=iParmID;
							}
						}
						oDs.AcceptChanges();

						// Replace-then-merge: rows already held for this PARAM_ID are deleted and
						// committed, then the new rows are merged. Example: with 3 rows tagged 35
						// and 2 tagged 8, a new pick of 1 task leaves 2 rows for 8 and 1 for 35.
						// When oDsResTemp is empty or null, a copy of the result becomes it.
						if(oDsResTemp != null && oDsResTemp.Tables.Count >0 && oDsResTemp.Tables[0].Rows.Count >0)
						{
							DataRow[] drArr=oDsResTemp.Tables[0].Select("PARAM_ID = "+iParmID);
							if(drArr != null && drArr.Length != 0)
							{
								foreach(DataRow dr in drArr)
								{
									dr.Delete();
								}
								oDsResTemp.AcceptChanges();
							}
							oDsResTemp.Merge(oDs);
						}
						else
						{
							oDsResTemp=oDs.Copy();
						}
						oDsResTemp.AcceptChanges();

						if(!sTaskName.Equals(string.Empty))
						{
							sTaskName=sTaskName.Substring (0,sTaskName.Length -1);
						}
						if(!sTaskID.Equals(string.Empty))
						{
							sTaskID=sTaskID.Substring(0,sTaskID.Length -1);
						}
						oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
						oDr[0]["PARAM_VAL"]= sTaskID.ToString(); 
						oDr[0]["PARAM_VAL_DISP"]=sTaskName.ToString();
						FillSelectedInputCriteria(); 
					}
					else //if nothing is there in select then it should show all
					{
						oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
						oDr[0]["PARAM_VAL"]= sTaskID.ToString(); 
						oDr[0]["PARAM_VAL_DISP"]=sTaskName.ToString();
						FillSelectedInputCriteria(); 
						oDsResTemp=null;
					}
					// Both branches end here, writing the values once more and rebinding.
					oDr[0]["PARAM_VAL"]= sTaskID.ToString(); 
					oDr[0]["PARAM_VAL_DISP"]=sTaskName.ToString();
					FillSelectedInputCriteria(); 
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		private void SelectVendor(int iParmID)
		{
		}
		private void SelectASC(int iParmID)
		{
		}
		private void SelectARC(int iParmID)
		{
		}
		private void SelectDocOrigin(int iParmID)
		{
		}
		private void SelectTaskStatus(int iParmID)
		{
		}
		private void SelectSystem(int iParmID)
		{
		}
		private void SelectSubmission(int iParmID)
		{
		}
		private void SelectTskGenealogy(int iParmID)
		{
		}
		private void SelectArea(int iParmID)
		{
		}
		private void SelectDocGenealogy(int iParmID)
		{
		}
		/// <summary>
		/// Picks users for the row whose SP_PARAM_DET_ID is iParamRowID, so two user parameters do
		/// not overwrite each other. If that row already has values, the stored login names are
		/// looked up in USER_MSTR, and the rows found are passed in oDs to Get_SelectUsers.
		/// Returned rows with ROW_STATUS 'D' are ignored; the rest are stamped with the row id and
		/// replace that row id's entries in oDsResTemp.
		/// </summary>
		private void SelectUsers(int iParmID,int iParamRowID, DataSet oDsVal)
		{
			DataRow[] oDr =null;
			DataSet oDs = new DataSet();
			string sNetErr =string.Empty;
			int iRetVal =-1;
			Search.CommomSearch oSearch = null;
			bool bIsMultipDisplay =false;
			DataSet oDsAll= new DataSet();
			string[] sSQLArr= new string[1]; 
			int iLoaded = 0;
			string sValue = string.Empty;
			try 
			{
				//Load the users already selected for this parameter
				if(oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID)[0]["PARAM_VAL"].ToString() != string.Empty && oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID)[0]["PARAM_VAL_DISP"].ToString() != string.Empty)
				{
					// The loop body reads the first matching row each time.
					foreach(DataRow oRow in oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID)) 
					{
						//Getting the login name
						sValue = oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID)[0]["PARAM_VAL"].ToString();
						sValue = oTools.CompileSQL(sValue);
						// PARAM_VAL holds unquoted login names. After escaping, 'u1,u2' becomes
						// u1','u2, so inside N'...' the IN list reads N'u1','u2'.
						sValue = sValue.Replace(",","','");
						//Build the SQL
						sSQLArr[0]="*, Select USER_NAME,LOGIN_NAME FROM USER_MSTR WHERE LOGIN_NAME in ( N'"+ sValue +"')";
						//Execute SQL
						iLoaded = oTools.GetData(oTools.Native,sSQLArr,ref oDsAll, ref sNetErr);
						//Fill datasets
						if(iLoaded == 1 && oDsAll.Tables.Count > 0)
						{
							// With a third argument, Columns.Add creates an expression column; the
							// expression is the row id, so every loaded user row reads that
							// SP_PARAM_DET_ID.
							oDsAll.Tables[0].Columns.Add("SP_PARAM_DET_ID", typeof(System.Int32),iParamRowID.ToString());
							// The lookup result replaces oDsResTemp, and its rows for this row id
							// are merged into oDs.
							oDsResTemp = oDsAll;
							oDs.Merge(oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = "+ iParamRowID));
						}
					}

					oDsAll.AcceptChanges();	
				}

				oSearch=new Search.CommomSearch(ref oTools);
				if(oSearch.Get_SelectUsers (ref oDs,ref sNetErr, false, null) < 0)
					throw new Exception(sNetErr);

				sLoginName =string.Empty;
				sUserName =string.Empty;
				// If every returned row has ROW_STATUS 'D', the else branch clears the parameter's
				// values.
				if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0 && oDs.Tables[0].Select ("ROW_STATUS <> 'D' ").Length != 0)
				{
					//Create new new ciolumn
					if(!oDs.Tables[0].Columns.Contains("SP_PARAM_DET_ID"))
					{	
						oDs.Tables[0].Columns.Add("SP_PARAM_DET_ID",typeof(System.Int32));
					}
					//For validation when other search window opened..Select only one
					if(bIsMultipDisplay)
					{	
						sLoginName= "'" +oTools.CompileSQL(oDs.Tables[0].Rows[0]["LOGIN_NAME"].ToString())+"',";
						sUserName=oDs.Tables[0].Rows [0]["USER_NAME"].ToString() +",";
						oDs.Tables[0].Rows [0]["SP_PARAM_DET_ID"]=iParamRowID;
					}
					else
					{
						// The column is made writable before the surviving rows are stamped with
						// the row id.
						oDs.Tables[0].Columns["SP_PARAM_DET_ID"].ReadOnly = false;
						foreach(DataRow drow in oDs.Tables[0].Select ("ROW_STATUS <> 'D' ")) 
						{
							// Login names go into PARAM_VAL unquoted and comma-joined, the form
							// the lookup above splits on the next open.
							sLoginName=sLoginName + oTools.CompileSQL(drow["LOGIN_NAME"].ToString())   + ",";
							sUserName=sUserName +drow["USER_NAME"].ToString() +",";
							drow["SP_PARAM_DET_ID"]=iParamRowID;
						}
					}
					oDs.AcceptChanges();

					if(oDsResTemp != null && oDsResTemp.Tables.Count >0 && oDsResTemp.Tables[0].Rows.Count >0)
					{
						DataRow[] drArr=oDsResTemp.Tables[0].Select("SP_PARAM_DET_ID = "+iParamRowID);
						if(drArr != null && drArr.Length != 0)
						{
							foreach(DataRow dr in drArr)
							{
								dr.Delete();
							}
							oDsResTemp.AcceptChanges();
						}
						oDsResTemp.Merge(oDs);
					}
					else
					{
						oDsResTemp=oDs.Copy();
					}
					oDsResTemp.AcceptChanges();

					if(!sLoginName.Equals(string.Empty))
					{
						sLoginName=sLoginName.Substring (0,sLoginName.Length -1);
					}
					if(!sUserName.Equals(string.Empty))
					{
						sUserName=sUserName.Substring(0,sUserName.Length -1);
					}
					// The target row is found by SP_PARAM_DET_ID, not PARAM_ID.
					oDr=oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
					oDr[0]["PARAM_VAL"]= sLoginName.ToString(); 
					oDr[0]["PARAM_VAL_DISP"]=sUserName.ToString();
					FillSelectedInputCriteria(); 
				}
				else //if nothing is there in select then it should show all
				{
					oDr=oDsVal.Tables[0].Select("SP_PARAM_DET_ID=" + iParamRowID);
					oDr[0]["PARAM_VAL"]= sLoginName.ToString(); 
					oDr[0]["PARAM_VAL_DISP"]=sUserName.ToString();
					FillSelectedInputCriteria(); 
					oDsResTemp=null;
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Runs only when oDsVal holds a row with PARAM_ID 11. Opens the team search with show-all
		/// set. Every returned WF_TEAM_ID is escaped and quoted into PARAM_VAL and every name
		/// joined into PARAM_VAL_DISP. The rows are tagged with PARAM_ID and go into oDsResTemp
		/// through the same replace-then-merge as SelectTaskName.
		/// </summary>
		private void SelectWorkflow(int iParmID, DataSet oDsVal)
		{
			DataRow[] oDr =null;
			DataSet oDs = new DataSet();
			string sNetErr =string.Empty;
			int iRetVal =-1;
			DataRow[] drTaskPr =null;
			bool bMulti = false;
			bool bShowall = true;
			try 
			{
				drTaskPr=oDsVal.Tables[0].Select("PARAM_ID=" + 11);
				if(drTaskPr.Length != 0)
				{
					oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
					CommonSearch oSearch = new CommonSearch (ref oTools);
					// This call passes three arguments, unlike the team search button, which also
					// passes -1.
					if (oSearch.Get_WFTeam (ref oDs,ref bShowall,ref sNetErr) < 0)
						throw new Exception (sNetErr);
					sWfIds=string.Empty;
					sWfName=string.Empty;
					oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
					if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
					{
						//Create new new ciolumn
						if(!oDs.Tables[0].Columns.Contains("PARAM_ID"))
						{
							oDs.Tables[0].Columns.Add("PARAM_ID",typeof(System.Int32));
						}
						if(!bMulti)
						{
							foreach(DataRow drow in oDs.Tables[0].Rows) 
							{
								sWfIds=sWfIds +"'" + oTools.CompileSQL(drow["WF_TEAM_ID"].ToString()) +"',";
								sWfName=sWfName +drow["WF_TEAM_NAME"].ToString() +",";
								drow["PARAM_ID"]=iParmID;
							}
						}
						oDs.AcceptChanges();

						if(oDsResTemp != null && oDsResTemp.Tables.Count >0 && oDsResTemp.Tables[0].Rows.Count >0)
						{
							DataRow[] drArr=oDsResTemp.Tables[0].Select("PARAM_ID = "+iParmID);
							if(drArr != null && drArr.Length != 0)
							{
								foreach(DataRow dr in drArr)
								{
									dr.Delete();
								}
								oDsResTemp.AcceptChanges();
							}
							oDsResTemp.Merge(oDs);
						}
						else
						{
							oDsResTemp=oDs.Copy();
						}
						oDsResTemp.AcceptChanges();
						if(!sWfName.Equals(string.Empty))
						{
							sWfName=sWfName.Substring ( 0,sWfName.Length -1);
						}
						if(!sWfIds.Equals(string.Empty))
						{
							sWfIds=sWfIds.Substring(0,sWfIds.Length -1);
						}
						oDr[0]["PARAM_VAL"]= sWfIds.ToString(); 
						oDr[0]["PARAM_VAL_DISP"]=sWfName.ToString();
						FillSelectedInputCriteria();
					}
					else //if nothing is there in select then it should show all
					{
						oDr=oDsVal.Tables[0].Select("PARAM_ID=" + iParmID);
						oDr[0]["PARAM_VAL"]= sWfIds.ToString(); 
						oDr[0]["PARAM_VAL_DISP"]=sWfName.ToString();
						FillSelectedInputCriteria();
						oDsResTemp=null;
					}
					oDr[0]["PARAM_VAL"]= sWfIds.ToString(); 
					oDr[0]["PARAM_VAL_DISP"]=sWfName.ToString();
					FillSelectedInputCriteria();
				}					
			} 
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Picks project types for the fixed row with this PARAM_ID, in single mode when IS_SINGLE
		/// is 1, and passes the previous sProjectTypeID by ref. Ids are joined unquoted, as in
		/// '3,7', into PARAM_VAL, and descriptions go into PARAM_VAL_DISP. With no result, the
		/// empty strings go to SELECTED_VALUE and SELECTED_ID.
		/// </summary>
		private void SelectProjectType(int iParmID)
		{
			DataSet oDs = new DataSet();
			string sNetErr =string.Empty;
			Search.CommomSearch oSearch = new Search.CommomSearch (ref oTools);
			bool bIsMultipDisplay =true;
			DataRow [] oDr = null;
			int iIsSingle = -1;
			try
			{
				oDr = oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
				if(oDr != null && oDr.Length != 0)
				{
					if (oDr[0]["IS_SINGLE"].ToString().Length > 0) 
						if(int.TryParse(oDr[0]["IS_SINGLE"].ToString(), out iIsSingle))
							if(iIsSingle == 1)
								bIsMultipDisplay = false;
				}
				if (oSearch.Get_OrderType (ref oDs,ref sProjectTypeID,ref sNetErr,bIsMultipDisplay) < 0)
					throw new Exception (sNetErr);
				sProjectTye=string.Empty;
				sProjectTypeID=string.Empty;
				if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
				{
					foreach(DataRow drow in oDs.Tables[0].Rows) 
					{
						sProjectTye=sProjectTye +drow ["ORDER_TYPE_DESC"].ToString() +",";
						sProjectTypeID=sProjectTypeID +drow ["ORDER_TYPE_ID"].ToString() +",";
					}
					if(!sProjectTye.Equals(string.Empty))
					{
						sProjectTye=sProjectTye.Substring (0,sProjectTye.Length -1);
					}
					if(!sProjectTypeID.Equals(string.Empty))
					{
						sProjectTypeID=sProjectTypeID.Substring (0,sProjectTypeID.Length -1);
					}
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["PARAM_VAL_DISP"]= sProjectTye.ToString(); 
					oDr[0]["PARAM_VAL"]=sProjectTypeID.ToString();
					FillSelectedInputCriteria(); 
				}
				else //if nothing is there in select then it should show all
				{
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sProjectTye.ToString(); 
					oDr[0]["SELECTED_ID"]=sProjectTypeID.ToString();
					FillSelectedInputCriteria(); 

				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Picks projects for the fixed row with this PARAM_ID, passing the previous sProjectID and
		/// bisSelectAlProj by ref. Orders (101, A-1) and (102, A-2) give PARAM_VAL '101,102' and
		/// PARAM_VAL_DISP 'A-1,A-2'. When the search reports select-all, the display becomes 'All
		/// Projects Selected' while PARAM_VAL still holds every id. Errors are shown and logged.
		/// </summary>
		private void SelectProject(int iParmID)
		{
			DataSet oDs = new DataSet();
			string sNetErr =string.Empty;
			Search.CommomSearch oSearch = new Search.CommomSearch (ref oTools);
			DataRow[] oDr =null;
			DataRow [] oDrSeledIds = null;
			bool bShowAll = true;
			int iRetVal = -1;
			try 
			{
				oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
				if(oSearch.Get_Order(ref oDs, ref sProjectID, ref bisSelectAlProj, ref sNetErr, bShowAll, false) < 0) {
					throw new Exception (sNetErr);
				}
				sProjectNo=string.Empty;
				sProjectID=string.Empty;
				if (oDs != null && oDs.Tables.Count >0 && oDs.Tables[0].Rows .Count >0)
				{
					foreach(DataRow drow in oDs.Tables[0].Rows) 
					{
						sProjectNo=sProjectNo + drow ["ORDER_NO"].ToString() +",";
						sProjectID=sProjectID + drow ["ORDER_ID"].ToString() +",";
					}
					if(!sProjectNo.Equals(string.Empty))
					{
						sProjectNo=sProjectNo.Substring (0,sProjectNo.Length -1);
					}
					if(!sProjectID.Equals(string.Empty))
					{
						sProjectID=sProjectID.Substring (0,sProjectID.Length -1);
					}
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					if (bisSelectAlProj)
					{
						if(oDrSeledIds != null && oDrSeledIds.Length != 0)
							oDrSeledIds[0]["IS_SELECT_ALL"] = 1;
						sProjectNo="All Projects Selected";
					}
					else
					{
						if(oDrSeledIds != null && oDrSeledIds.Length != 0)
							oDrSeledIds[0]["IS_SELECT_ALL"] = 0;
					}
					oDr[0]["PARAM_VAL"]= sProjectID.ToString() ; 
					oDr[0]["PARAM_VAL_DISP"]= sProjectNo.ToString() ; 
					FillSelectedInputCriteria(); 
				}
				else //if nothing is there in select then it should show all
				{
					oDr=oDsFixedVal.Tables[0].Select("PARAM_ID=" + iParmID);
					oDr[0]["SELECTED_VALUE"]= sProjectNo.ToString(); 
					oDr[0]["SELECTED_ID"]=sProjectID.ToString();
					FillSelectedInputCriteria(); 

				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		try
		{
					oTools.ErrorLog(Ex.ToString(),Ex.Message,"SelectProject",this.Name,"Workflow");
	
		}
		catch
		{}
			}
			finally
			{
				oDrSeledIds =null;
				oDr=null;
			}
		}

		/// <summary>
		/// ACTIVATE disables the route-forward box. Disabling keeps its checked state, and
		/// btnOK_Click writes CAN_FORWARD from Checked either way.
		/// </summary>
		private void cboAction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(cboAction.SelectedIndex == (int) WorkFlowAction.ACTIVATE )
					chkRouteForward.Enabled = false;
				else
					chkRouteForward.Enabled = true;
			}
			catch(Exception )
			{

			}
		}

		/// <summary>
		/// Sets the value column's editor from the first selected node's SELECTION_TYPE: the text
		/// editor for STATIC and the date editor for DATETIME. Other types keep the current editor.
		/// A blank SELECTION_TYPE makes Convert.ToInt32 throw, which is shown as a warning.
		/// </summary>
		private void xtlVariableCriteria_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			try
			{
				if(xtlVariableCriteria.Selection.Count > 0)
				{
					if(System.Convert.ToInt32(xtlVariableCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.STATIC)
					{
						xtlVariableCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repTextEdit;
					}
					if(System.Convert.ToInt32(xtlVariableCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.DATETIME)
					{
						xtlVariableCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repDateEdit;
					}
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);	
			}
			finally
			{

			}
		}

		/// <summary>
		/// The editor is set on the whole PARAM_VAL_DISP column and follows the first selected
		/// node: text for STATIC, date for DATETIME, and for HTMLEDITOR the button editor, whose
		/// button leads through btnFixedEdit_ButtonClick to SwitchToSearch. Any other type keeps
		/// the editor already set.
		/// </summary>
		private void xtlFixedCriteria_SelectionChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(xtlFixedCriteria.Selection.Count > 0)
				{
					if(System.Convert.ToInt32(xtlFixedCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.STATIC)
					{
						xtlFixedCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repTextEdit;
					}
					if(System.Convert.ToInt32(xtlFixedCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.DATETIME)
					{
						xtlFixedCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repDateEdit;
					}
					if(System.Convert.ToInt32(xtlFixedCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.HTMLEDITOR)
					{
						xtlFixedCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = btnFixedEdit;
					}
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);	
			}
			finally
			{

			}
		}

		/// <summary>
		/// Same mapping for the variable tree, with btnVariableEdit as the button editor.
		/// </summary>
		private void xtlVariableCriteria_SelectionChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(xtlVariableCriteria.Selection.Count > 0)
				{
					if(System.Convert.ToInt32(xtlVariableCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.STATIC)
					{
						xtlVariableCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repTextEdit;
					}
					if(System.Convert.ToInt32(xtlVariableCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.DATETIME)
					{
						xtlVariableCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = repDateEdit;
					}
					if(System.Convert.ToInt32(xtlVariableCriteria.Selection[0]["SELECTION_TYPE"].ToString()) == (int) enuParamValues.HTMLEDITOR)
					{
						xtlVariableCriteria.Columns["PARAM_VAL_DISP"].ColumnEdit = btnVariableEdit;
					}
				}
			}
			catch(Exception Ex)
			{
				MessageBox.Show(Ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);	
			}
			finally
			{

			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose; the base form is
			// disposed in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWFConfigMapping));
			this.gboPartMaster = new System.Windows.Forms.GroupBox();
			this.chkRouteForward = new System.Windows.Forms.CheckBox();
			this.btnViewTeam = new System.Windows.Forms.Button();
			this.cboSP = new System.Windows.Forms.ComboBox();
			this.numIteration = new System.Windows.Forms.NumericUpDown();
			this.cboAction = new System.Windows.Forms.ComboBox();
			this.lblIteration = new System.Windows.Forms.Label();
			this.lblHrs = new System.Windows.Forms.Label();
			this.txtTeamName = new System.Windows.Forms.TextBox();
			this.cboStageName = new System.Windows.Forms.ComboBox();
			this.btnSearchTeamName = new System.Windows.Forms.Button();
			this.btnRemoveTeamName = new System.Windows.Forms.Button();
			this.lblTeamName = new System.Windows.Forms.Label();
			this.numHrs = new System.Windows.Forms.NumericUpDown();
			this.lblPerformaction = new System.Windows.Forms.Label();
			this.lblStageName = new System.Windows.Forms.Label();
			this.lblSp = new System.Windows.Forms.Label();
			this.Input = new System.Windows.Forms.GroupBox();
			this.xtlVariableCriteria = new DevExpress.XtraTreeList.TreeList();
			this.PARAM_NAME_VAR = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.PARAM_VAL_VAR = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.SELECTION_TYPE_VAR = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.PARAM_VAL_ID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnVariableEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.xtlFixedCriteria = new DevExpress.XtraTreeList.TreeList();
			this.PARAM_NAME_FIXED = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.PARAM_VAL_FIXED = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.SELECTION_TYPE = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.VAL = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnFixedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.repDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.xtlInputCriteria = new DevExpress.XtraTreeList.TreeList();
			this.PARAM_NAME = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btndeselectVariable = new System.Windows.Forms.Button();
			this.btnSelectVariable = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btndeselectFixed = new System.Windows.Forms.Button();
			this.btnSelectFixed = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.gboPartMaster.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numIteration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHrs)).BeginInit();
			this.Input.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlVariableCriteria)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnVariableEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlFixedCriteria)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFixedEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repDateEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repDateEdit.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlInputCriteria)).BeginInit();
			this.SuspendLayout();
			// 
			// gboPartMaster
			// 
			this.gboPartMaster.Controls.Add(this.chkRouteForward);
			this.gboPartMaster.Controls.Add(this.btnViewTeam);
			this.gboPartMaster.Controls.Add(this.cboSP);
			this.gboPartMaster.Controls.Add(this.numIteration);
			this.gboPartMaster.Controls.Add(this.cboAction);
			this.gboPartMaster.Controls.Add(this.lblIteration);
			this.gboPartMaster.Controls.Add(this.lblHrs);
			this.gboPartMaster.Controls.Add(this.txtTeamName);
			this.gboPartMaster.Controls.Add(this.cboStageName);
			this.gboPartMaster.Controls.Add(this.btnSearchTeamName);
			this.gboPartMaster.Controls.Add(this.btnRemoveTeamName);
			this.gboPartMaster.Controls.Add(this.lblTeamName);
			this.gboPartMaster.Controls.Add(this.numHrs);
			this.gboPartMaster.Controls.Add(this.lblPerformaction);
			this.gboPartMaster.Controls.Add(this.lblStageName);
			this.gboPartMaster.Controls.Add(this.lblSp);
			resources.ApplyResources(this.gboPartMaster, "gboPartMaster");
			this.gboPartMaster.Name = "gboPartMaster";
			this.gboPartMaster.TabStop = false;
			// 
			// chkRouteForward
			// 
			resources.ApplyResources(this.chkRouteForward, "chkRouteForward");
			this.chkRouteForward.Checked = true;
			this.chkRouteForward.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRouteForward.Name = "chkRouteForward";
			this.chkRouteForward.UseVisualStyleBackColor = true;
			// 
			// btnViewTeam
			// 
			resources.ApplyResources(this.btnViewTeam, "btnViewTeam");
			this.btnViewTeam.Name = "btnViewTeam";
			// 
			// cboSP
			// 
			this.cboSP.FormattingEnabled = true;
			resources.ApplyResources(this.cboSP, "cboSP");
			this.cboSP.Name = "cboSP";
			this.cboSP.SelectedIndexChanged += new System.EventHandler(this.cboSP_SelectedIndexChanged);
			// 
			// numIteration
			// 
			resources.ApplyResources(this.numIteration, "numIteration");
			this.numIteration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numIteration.Name = "numIteration";
			this.numIteration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// cboAction
			// 
			this.cboAction.FormattingEnabled = true;
			this.cboAction.Items.AddRange(new object[] {
            resources.GetString("cboAction.Items"),
            resources.GetString("cboAction.Items1"),
            resources.GetString("cboAction.Items2")});
			resources.ApplyResources(this.cboAction, "cboAction");
			this.cboAction.Name = "cboAction";
			this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
			// 
			// lblIteration
			// 
			resources.ApplyResources(this.lblIteration, "lblIteration");
			this.lblIteration.Name = "lblIteration";
			// 
			// lblHrs
			// 
			resources.ApplyResources(this.lblHrs, "lblHrs");
			this.lblHrs.Name = "lblHrs";
			// 
			// txtTeamName
			// 
			resources.ApplyResources(this.txtTeamName, "txtTeamName");
			this.txtTeamName.Name = "txtTeamName";
			this.txtTeamName.ReadOnly = true;
			// 
			// cboStageName
			// 
			this.cboStageName.FormattingEnabled = true;
			resources.ApplyResources(this.cboStageName, "cboStageName");
			this.cboStageName.Name = "cboStageName";
			// 
			// btnSearchTeamName
			// 
			resources.ApplyResources(this.btnSearchTeamName, "btnSearchTeamName");
			this.btnSearchTeamName.Name = "btnSearchTeamName";
			this.btnSearchTeamName.Click += new System.EventHandler(this.btnSearchTeamName_Click);
			// 
			// btnRemoveTeamName
			// 
			resources.ApplyResources(this.btnRemoveTeamName, "btnRemoveTeamName");
			this.btnRemoveTeamName.Name = "btnRemoveTeamName";
			this.btnRemoveTeamName.Click += new System.EventHandler(this.btnRemoveTeamName_Click);
			// 
			// lblTeamName
			// 
			resources.ApplyResources(this.lblTeamName, "lblTeamName");
			this.lblTeamName.Name = "lblTeamName";
			// 
			// numHrs
			// 
			this.numHrs.DecimalPlaces = 2;
			resources.ApplyResources(this.numHrs, "numHrs");
			this.numHrs.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.numHrs.Name = "numHrs";
			// 
			// lblPerformaction
			// 
			resources.ApplyResources(this.lblPerformaction, "lblPerformaction");
			this.lblPerformaction.Name = "lblPerformaction";
			// 
			// lblStageName
			// 
			resources.ApplyResources(this.lblStageName, "lblStageName");
			this.lblStageName.Name = "lblStageName";
			// 
			// lblSp
			// 
			resources.ApplyResources(this.lblSp, "lblSp");
			this.lblSp.Name = "lblSp";
			// 
			// Input
			// 
			this.Input.Controls.Add(this.xtlVariableCriteria);
			this.Input.Controls.Add(this.xtlFixedCriteria);
			this.Input.Controls.Add(this.xtlInputCriteria);
			this.Input.Controls.Add(this.btndeselectVariable);
			this.Input.Controls.Add(this.btnSelectVariable);
			this.Input.Controls.Add(this.label2);
			this.Input.Controls.Add(this.label1);
			this.Input.Controls.Add(this.btndeselectFixed);
			this.Input.Controls.Add(this.btnSelectFixed);
			resources.ApplyResources(this.Input, "Input");
			this.Input.Name = "Input";
			this.Input.TabStop = false;
			this.Input.Enter += new System.EventHandler(this.Input_Enter);
			// 
			// xtlVariableCriteria
			// 
			this.xtlVariableCriteria.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.PARAM_NAME_VAR,
            this.PARAM_VAL_VAR,
            this.SELECTION_TYPE_VAR,
            this.PARAM_VAL_ID});
			resources.ApplyResources(this.xtlVariableCriteria, "xtlVariableCriteria");
			this.xtlVariableCriteria.Name = "xtlVariableCriteria";
			this.xtlVariableCriteria.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlVariableCriteria.OptionsSelection.MultiSelect = true;
			this.xtlVariableCriteria.OptionsView.ShowRoot = false;
			this.xtlVariableCriteria.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.btnVariableEdit});
			this.xtlVariableCriteria.SelectionChanged += new System.EventHandler(this.xtlVariableCriteria_SelectionChanged);
			// 
			// PARAM_NAME_VAR
			// 
			resources.ApplyResources(this.PARAM_NAME_VAR, "PARAM_NAME_VAR");
			this.PARAM_NAME_VAR.FieldName = "PARAM_NAME";
			this.PARAM_NAME_VAR.Name = "PARAM_NAME_VAR";
			this.PARAM_NAME_VAR.OptionsColumn.AllowEdit = false;
			this.PARAM_NAME_VAR.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_NAME_VAR.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// PARAM_VAL_VAR
			// 
			resources.ApplyResources(this.PARAM_VAL_VAR, "PARAM_VAL_VAR");
			this.PARAM_VAL_VAR.FieldName = "PARAM_VAL_DISP";
			this.PARAM_VAL_VAR.Name = "PARAM_VAL_VAR";
			this.PARAM_VAL_VAR.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_VAL_VAR.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// SELECTION_TYPE_VAR
			// 
			resources.ApplyResources(this.SELECTION_TYPE_VAR, "SELECTION_TYPE_VAR");
			this.SELECTION_TYPE_VAR.FieldName = "SELECTION_TYPE";
			this.SELECTION_TYPE_VAR.Name = "SELECTION_TYPE_VAR";
			this.SELECTION_TYPE_VAR.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SELECTION_TYPE_VAR.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// PARAM_VAL_ID
			// 
			resources.ApplyResources(this.PARAM_VAL_ID, "PARAM_VAL_ID");
			this.PARAM_VAL_ID.FieldName = "PARAM_VAL";
			this.PARAM_VAL_ID.Name = "PARAM_VAL_ID";
			this.PARAM_VAL_ID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_VAL_ID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btnVariableEdit
			// 
			resources.ApplyResources(this.btnVariableEdit, "btnVariableEdit");
			this.btnVariableEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.btnVariableEdit.Name = "btnVariableEdit";
			this.btnVariableEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnVariableEdit_ButtonClick);
			// 
			// xtlFixedCriteria
			// 
			this.xtlFixedCriteria.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.PARAM_NAME_FIXED,
            this.PARAM_VAL_FIXED,
            this.SELECTION_TYPE,
            this.VAL});
			resources.ApplyResources(this.xtlFixedCriteria, "xtlFixedCriteria");
			this.xtlFixedCriteria.Name = "xtlFixedCriteria";
			this.xtlFixedCriteria.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlFixedCriteria.OptionsSelection.MultiSelect = true;
			this.xtlFixedCriteria.OptionsView.ShowRoot = false;
			this.xtlFixedCriteria.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.btnFixedEdit,
            this.repDateEdit,
            this.repTextEdit});
			this.xtlFixedCriteria.SelectionChanged += new System.EventHandler(this.xtlFixedCriteria_SelectionChanged);
			// 
			// PARAM_NAME_FIXED
			// 
			resources.ApplyResources(this.PARAM_NAME_FIXED, "PARAM_NAME_FIXED");
			this.PARAM_NAME_FIXED.FieldName = "PARAM_NAME";
			this.PARAM_NAME_FIXED.Name = "PARAM_NAME_FIXED";
			this.PARAM_NAME_FIXED.OptionsColumn.AllowEdit = false;
			this.PARAM_NAME_FIXED.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_NAME_FIXED.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// PARAM_VAL_FIXED
			// 
			resources.ApplyResources(this.PARAM_VAL_FIXED, "PARAM_VAL_FIXED");
			this.PARAM_VAL_FIXED.FieldName = "PARAM_VAL_DISP";
			this.PARAM_VAL_FIXED.Name = "PARAM_VAL_FIXED";
			this.PARAM_VAL_FIXED.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_VAL_FIXED.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// SELECTION_TYPE
			// 
			resources.ApplyResources(this.SELECTION_TYPE, "SELECTION_TYPE");
			this.SELECTION_TYPE.FieldName = "SELECTION_TYPE";
			this.SELECTION_TYPE.Name = "SELECTION_TYPE";
			this.SELECTION_TYPE.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SELECTION_TYPE.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// VAL
			// 
			this.VAL.FieldName = "PARAM_VAL";
			resources.ApplyResources(this.VAL, "VAL");
			this.VAL.Name = "VAL";
			this.VAL.OptionsColumn.AllowEdit = false;
			this.VAL.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.VAL.OptionsColumn.FixedWidth = true;
			this.VAL.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btnFixedEdit
			// 
			resources.ApplyResources(this.btnFixedEdit, "btnFixedEdit");
			this.btnFixedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.btnFixedEdit.Name = "btnFixedEdit";
			this.btnFixedEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnFixedEdit_ButtonClick);
			// 
			// repDateEdit
			// 
			resources.ApplyResources(this.repDateEdit, "repDateEdit");
			this.repDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repDateEdit.Buttons"))))});
            
			this.repDateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            
			this.repDateEdit.Name = "repDateEdit";
            
			// 
			// repTextEdit
			// 
			resources.ApplyResources(this.repTextEdit, "repTextEdit");
			this.repTextEdit.MaxLength = 250;
			this.repTextEdit.Name = "repTextEdit";
			// 
			// xtlInputCriteria
			// 
			this.xtlInputCriteria.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.PARAM_NAME});
			this.xtlInputCriteria.KeyFieldName = "SP_PARAM_DET_ID";
			resources.ApplyResources(this.xtlInputCriteria, "xtlInputCriteria");
			this.xtlInputCriteria.Name = "xtlInputCriteria";
			this.xtlInputCriteria.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlInputCriteria.OptionsSelection.MultiSelect = true;
			this.xtlInputCriteria.OptionsView.ShowRoot = false;
			this.xtlInputCriteria.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
			// 
			// PARAM_NAME
			// 
			resources.ApplyResources(this.PARAM_NAME, "PARAM_NAME");
			this.PARAM_NAME.FieldName = "PARAM_NAME";
			this.PARAM_NAME.Name = "PARAM_NAME";
			this.PARAM_NAME.OptionsColumn.AllowEdit = false;
			this.PARAM_NAME.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.PARAM_NAME.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btndeselectVariable
			// 
			resources.ApplyResources(this.btndeselectVariable, "btndeselectVariable");
			this.btndeselectVariable.Name = "btndeselectVariable";
			this.btndeselectVariable.Click += new System.EventHandler(this.btndeselectVariable_Click);
			// 
			// btnSelectVariable
			// 
			resources.ApplyResources(this.btnSelectVariable, "btnSelectVariable");
			this.btnSelectVariable.Name = "btnSelectVariable";
			this.btnSelectVariable.Click += new System.EventHandler(this.btnSelectVariable_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btndeselectFixed
			// 
			resources.ApplyResources(this.btndeselectFixed, "btndeselectFixed");
			this.btndeselectFixed.Name = "btndeselectFixed";
			this.btndeselectFixed.Click += new System.EventHandler(this.btndeselectFixed_Click);
			// 
			// btnSelectFixed
			// 
			resources.ApplyResources(this.btnSelectFixed, "btnSelectFixed");
			this.btnSelectFixed.Name = "btnSelectFixed";
			this.btnSelectFixed.Click += new System.EventHandler(this.btnSelectFixed_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// frmWFConfigMapping
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.Input);
			this.Controls.Add(this.gboPartMaster);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmWFConfigMapping";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.gboPartMaster.ResumeLayout(false);
			this.gboPartMaster.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numIteration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHrs)).EndInit();
			this.Input.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtlVariableCriteria)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnVariableEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlFixedCriteria)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFixedEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repDateEdit.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repDateEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlInputCriteria)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
