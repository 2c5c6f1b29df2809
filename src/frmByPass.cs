/*
 * Shows the workflow diagram for one object run and lets the user pick a target stage, adjust that
 * stage's users, and then bypass or recall the run to it, or only record the routing choices for
 * the caller. Row 0 of the object parameter set supplies the object type, object id, run id and
 * team id. On load, cWorkFlow.ShowRunTime paints the diagram into afWorkFlow and returns the run's
 * stage users, and a working copy of those users becomes table 0 of oDsResource. Clicking a node
 * filters that table to the clicked stage, and Add User merges picker results back into it. The
 * bypass button validates the stage's rows and passes them to cWorkFlow.ByPass. The form hides
 * rather than closes, so the caller can read bByPassed and the public routing fields after it is
 * dismissed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Lassalle.Flow;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using WMsg;
using DevExpress.XtraEditors.Repository;
using Shared;
using System.Data.OleDb;
using Search;
using System.Text;
using Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Workflow
{
	/// <summary>
	/// Summary description for frmByPass
	/// </summary>
	public class frmByPass : System.Windows.Forms.Form
	{
		#region "enum"
		#endregion

		#region "Form Members"
		/// <summary>
		/// Last mouse-down arguments on the resource grid; the double-click handler reads the
		/// position, click count and button from here, because its own EventArgs carries none of
		/// them.
		/// </summary>
		private MouseEventArgs oMEA;
		private cWorkFlow oWF;
		private Shared.Tools oTools;
		/// <summary>
		/// True only while Shift is held without Alt or Ctrl on the grid. It is reset on key-up and
		/// after the user details dialog opens.
		/// </summary>
		private bool bShift = false;
		/// <summary>
		/// Row 0 of table 0 supplies OBJECT_TYPE, OBJECT_ID, RUN_ID, WF_TEAM_ID, STAGE_ID and
		/// SENT_TO_STAGE_ID to the load, click and bypass handlers.
		/// </summary>
		private DataSet oDsObjectParams = new DataSet(); //will contain all the attributes of the object which is passed as a parameter to this form.
		/// <summary>
		/// Load adds the ROW_STATUS and RUN_ID columns when ShowRunTime does not supply them, and
		/// removes duplicate user rows before anything else reads the table.
		/// </summary>
		private DataTable oDtRunUsers = new DataTable(); // will contain the stages and the users who are handling those stages.
		/// <summary>
		/// Row 0 holds three OLE colour integers (completed, current and default stage fill) that
		/// tint the legend labels.
		/// </summary>
		private DataTable oDtColors  = new DataTable();
		/// <summary>
		/// STAGE_ID and APPROVAL_OF_STAGE for every stage of the team's workflow. An approval value
		/// of "2" lets the sequence and plan date columns be edited when that stage is clicked.
		/// </summary>
		private DataTable oDtStages=new System.Data.DataTable();
		/// <summary>
		/// Table 0 is the editable list of stage users shown in the grid. ROW_STATUS is "O" for
		/// rows loaded or kept, "U" after an edit of sequence or plan date, and "D" for rows
		/// excluded by every filter used here.
		/// </summary>
		private System.Data.DataSet oDsResource = new System.Data.DataSet();
		private DevExpress.XtraTreeList.TreeList xtlResource;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResTeamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResLoginName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn StageResUserName;
		private string sComments = string.Empty;
		/// <summary>
		/// Run id read from row 0 in Load; AddUser stamps it into picker rows whose RUN_ID is
		/// blank.
		/// </summary>
		private int iRunId = 0;
		private Lassalle.Flow.AddFlow afWorkFlow;
		/// <summary>
		/// Read by the caller after the form hides. It is set true only after a successful bypass
		/// or after the routing values have been captured.
		/// </summary>
		public bool bByPassed = false;
		/// <summary>
		/// While false, a close request is turned into a hide (see frmByPass_FormClosing).
		/// </summary>
		private bool bCanClose = false;
		private System.Windows.Forms.GroupBox gbLegend;
		private System.Windows.Forms.Label lblInCompStage;
		private System.Windows.Forms.Label lblCompleted;
		private System.Windows.Forms.Label lblCompStage;
		private System.Windows.Forms.Label lblCurrStage;
		private System.Windows.Forms.Label lblCurrent;
		private System.Windows.Forms.Label lblInComp;
		private System.Windows.Forms.Label lblStageResWf;
		private System.Windows.Forms.Label lblWF;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnByPass;
		private System.Windows.Forms.Button btnAddUser;
		private System.Windows.Forms.Label lblByPassComm;
		private System.Windows.Forms.TextBox txtComm;
		private System.Windows.Forms.TextBox txtNextStageTask;
		private System.Windows.Forms.Label lblTaskNextStage;
		private System.Windows.Forms.DateTimePicker dtpAlertDate;
		private System.Windows.Forms.Label lblAlertDate;
		private System.Windows.Forms.NumericUpDown nudZoom;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSubNextStage;
		private System.Windows.Forms.Label lblSubNextStage;
		/// <summary>
		/// Also overwritten by afWorkFlow_Click and btnByPass_Click from the selected node's Url,
		/// which holds the stage id as text.
		/// </summary>
		private int iStageId = 0;//added for accesing the resources when the node is clicked in between twice if the user clicks add user.
		/// <summary>
		/// Read from WF_TEAM_ID in Load and AddUser, then used for the zoom and stage queries and
		/// for GetStageType.
		/// </summary>
		private int iTeamId = 0;//to check whether the resources are redefined before bypassing.
		private string sActivity = string.Empty;
		private DevExpress.Utils.ToolTipController toolTipController;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcSequence;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcLockSequence;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPlanDate;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseSeq;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit ridtPlannedDate;
		/// <summary>
		/// When true, the bypass button stores its inputs in the public routing fields below and
		/// hides, without calling cWorkFlow.ByPass.
		/// </summary>
		public bool bRoutMultiplChk=false;
		/// <summary>
		/// Receives the validated rows of the chosen stage in routing mode; the routing constructor
		/// creates it empty, so the caller never reads null after using that constructor.
		/// </summary>
		public System.Data.DataSet ODSRoutingSettring = null;
		public string  sAlterDaterout=string.Empty;
		public string ssubrout=string.Empty;
		public string scommentrouy=string.Empty;
		public string sReqRout=string.Empty;
		/// <summary>
		/// Stage chosen in routing mode; it stays -1 until the bypass button succeeds in that mode.
		/// </summary>
		public int istageIDRout=-1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCC_User;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCCUser;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Copied to cWorkFlow.BIsByRecall just before a bypass is run.
		/// </summary>
		public bool bIsFrmRecall=false;
		#region "Designer members"
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		/// <summary>
		/// Index into afWorkFlow.Nodes. When it is not -1, Load selects that node and runs the
		/// click logic, so the grid opens already filtered to that stage.
		/// </summary>
		public int iTargetStage = -1;
		/// <summary>
		/// When set to 1, each row of the object parameters is bypassed separately instead of the
		/// whole set at once.
		/// </summary>
		private int iMultipleByPass = 0;
		#endregion

		#region "Constructor"		
		/// <summary>
		/// Builds the controls only; oTools and oWF stay null.
		/// </summary>
		public frmByPass()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			
		}

		/// <summary>
		/// Standard bypass entry point. The parameter set is copied, so row edits made here stay
		/// out of the caller's DataSet.
		/// </summary>
		public frmByPass(ref Shared.Tools roTools, ref DataSet roDsObjectParams)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			oTools = roTools;
			oDsObjectParams = roDsObjectParams.Copy();
			oWF = new cWorkFlow(ref afWorkFlow, ref roTools);
			// The exact text "ByPassed" (after trimming) sends btnByPass_Click down the operation
			// 0 path.
			oWF.Activity = "ByPassed";
		}


		//constructor for the recall feature
		public frmByPass(ref Shared.Tools roTools, int riObjectID, string sObjType)
		{

			// Recall entry point. It loads the object's open routing row itself instead of
			// receiving it from the caller.
			int iRetVal = -1;
			oTools = roTools;
			string sErrDesc = string.Empty;
			// Selects the open (STATUS 0, guided) routing history rows for the object, joined to
			// the team stage details. SENT_TO_STAGE_ID is aliased as STAGE_ID and also returned
			// under its own name. The OUTER APPLY takes APP_STAT_CODE from DOC_INFO for DOC
			// objects or APP_STATUS_CODE from WBS_DETAILS for TSK objects. Single quotes in the
			// object type are doubled before it is put in the literal.
			string[] sQryArray = {
								"*,SELECT WR.RUN_ID, WR.OBJECT_ID, ROUTING_ID, RH.ROUTING_SUB_ID, SENT_BY, FROM_STAGE_ID, " +
								"SENT_TO_STAGE_ID STAGE_ID, SENT_TO,OBJECT_TYPE,WR.GUIDED_UNGUIDED, " +
								"WR.WF_TEAM_ID,STAGE_TYPE, STAGE_NAME,RH.SENT_TO_STAGE_ID,(SELECT IS_EXTERNAL FROM WF_RUN_STAGE_STATUS WHERE " +
								"ROUTING_ID=RH.ROUTING_ID) IS_EXTERNAL,OBJ.APP_STAT_CODE ,OBJ.APP_STATUS_CODE " +
								" FROM WF_RUN WR " + 
								" INNER JOIN WF_RUN_ROUTING_HISTORY RH ON RH.RUN_ID = WR.RUN_ID " +
								" INNER JOIN WF_TEAM_STAGE_DET SD ON " +
								" WR.WF_TEAM_ID = SD.WF_TEAM_ID AND SD.STAGE_ID = RH.SENT_TO_STAGE_ID " +
								" OUTER APPLY( "+
                " SELECT APP_STAT_CODE, NULL APP_STATUS_CODE FROM DOC_INFO DI WHERE DI.IDOC_ID=WR.OBJECT_ID AND WR.OBJECT_TYPE='DOC' UNION ALL "+
								" SELECT NULL APP_STAT_CODE,APP_STATUS_CODE FROM WBS_DETAILS WD WHERE WD.TASK_ID=WR.OBJECT_ID AND WR.OBJECT_TYPE='TSK' "+
								" ) OBJ "+
								" WHERE WR.OBJECT_ID = " + riObjectID + 
								"  AND WR.OBJECT_TYPE =  N'" + (sObjType ?? string.Empty).Replace("'", "''") + "' " +
								"AND RH.STATUS =0 AND RH.GUIDED_UNGUIDED=1"
								};
			
			// Fills oDsObjectParams in place. A return of -1 means failure, and sErrDesc then
			// holds the text that is shown.
			iRetVal =  oTools.GetData(oTools.Native,sQryArray, ref oDsObjectParams, ref sErrDesc);

			if(iRetVal == -1)
			{
				System.Windows.Forms.MessageBox.Show(sErrDesc, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}


			// Controls are built only after the query has succeeded, so the early return above
			// leaves this instance without them.
			InitializeComponent();
			oWF = new cWorkFlow(ref afWorkFlow, ref roTools);
			// The trailing space is part of the value: Load and afWorkFlow_Click compare the exact
			// string, while btnByPass_Click trims it, does not find "ByPassed", and so takes the
			// operation 1 path.
			oWF.Activity = "Recalled ";
		}
		/// <summary>
		/// Routing-capture entry point. rRout becomes bRoutMultiplChk, and the button and window
		/// captions are swapped for localized routing texts.
		/// </summary>
		public frmByPass(ref Shared.Tools roTools, ref DataSet roDsObjectParams,bool rRout)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			oTools = roTools;
			oDsObjectParams = roDsObjectParams.Copy();
			oWF = new cWorkFlow(ref afWorkFlow, ref roTools);
			bRoutMultiplChk=rRout;
			btnByPass.Text=WMsg.MsgManager.GetCaptions("M_8408");
			this.Text=WMsg.MsgManager.GetCaptions("M_8409");
			ODSRoutingSettring=new System.Data.DataSet();
		}




		/// <summary>
		/// Multiple-object bypass entry point. Pass 1 to bypass each parameter row on its own.
		/// </summary>
		public frmByPass(ref Shared.Tools roTools, ref DataSet roDsObjectParams, int iMulByPass)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			oTools = roTools;
			oDsObjectParams = roDsObjectParams.Copy();
			oWF = new cWorkFlow(ref afWorkFlow, ref roTools);
			iMultipleByPass = iMulByPass;
			oWF.Activity = "ByPassed";
		}

		#endregion

		#region "Class Methods"
		/// <summary>
		/// This method gets the attributes for paint the work flow. activates the stage being preseted to workflow process, permits modifications to the resouces 
		/// being modifid by then.
		/// One of the main method in this file.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmByPass_Load(object sender, System.EventArgs e)
		{
			// Reads the object from row 0, paints the run with ShowRunTime, removes duplicate
			// users, sets zoom and stage approval data, builds oDsResource, colours the legend and
			// checks reassign rights. Any exception is logged without a message box.
			int iObjectID = 0;
			int iRetVal = -1;

			string sObjectType = "";
			string sErrDesc = "";
			string[] sQryArray = new string[2];
			DataSet oDSZoom= new DataSet();
			oTools.Msg("Initilising...");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			
			try
			{
				// The CC user column is hidden for recall and when no workflow helper exists.
				if (oWF != null)
				{
					if (oWF.Activity == "Recalled ")
					{
						tlcCC_User.VisibleIndex = -1;
					}
				}
				else
				{
					tlcCC_User.VisibleIndex = -1;
				}

				oTools.Localize(this, Shared.Enumerators.FormID.WfByPass);
				// With no parameter row, nothing is painted and oDsResource stays without tables.
				if(oDsObjectParams.Tables.Count >= 1 && oDsObjectParams.Tables[0].Rows.Count >= 1)
				{
					//get the object type (DOC, MOM or TSK) and object_id to be workflowed.
					sObjectType = oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
					iObjectID = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString());
					iRunId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["RUN_ID"].ToString());
					
					// The team id keys both follow-up queries below.
					iTeamId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["WF_TEAM_ID"]);
					//this is the main method here. will paint the workflow and return the current user users.[resources in the current stage]
					//and the attributes bject type and obejct_id are required to read the current stage of that object.
					iRetVal = (int)oWF.ShowRunTime(iObjectID, sObjectType, ref oDtRunUsers, ref oDtColors, ref sErrDesc);

					// ShowRunTime returns 1 on success; any other value shows its error text and
					// stops loading.
					if(iRetVal != 1)
					{
						System.Windows.Forms.MessageBox.Show(sErrDesc, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Warning);
						oTools.Msg();
						return;
					}

					//remove the duplicates before assigining for db update. As it is not in keyfield.
					if (oDtRunUsers.Rows.Count > 0)
					{
                        // The key is tried on a copy so that a failed attempt leaves oDtRunUsers
                        // untouched. Assigning a primary key throws when two rows share STAGE_ID,
                        // LOGIN_NAME, SEQUENCE and CC_USER, and only then does the removal below
                        // run.
                        DataTable dtRunUsers = oDtRunUsers.Copy();
						try
						{
                            dtRunUsers.PrimaryKey = new DataColumn[]
                                {
                                    dtRunUsers.Columns["STAGE_ID"],
                                    dtRunUsers.Columns["LOGIN_NAME"],
                                    dtRunUsers.Columns["SEQUENCE"],
                                    dtRunUsers.Columns["CC_USER"]
                                };
						}
						catch (Exception)
						{
							// Walks the copy while deleting from the original, so the collection
							// being enumerated never changes. For each row it keeps the first
							// match and removes the rest; for example, two rows with stage 5,
							// login "a", CC 0 and sequence 1 leave one.
							try
							{
								DataRow[] drList = null;
                                string sSql = string.Empty;
                                foreach (DataRow dr in dtRunUsers.Rows)
                                {
                                    // SEQUENCE is added to the filter only when it has a value.
                                    // Rows with an empty sequence are therefore matched on stage,
                                    // login and CC flag alone.
                                    sSql = "STAGE_ID=" + dr["STAGE_ID"] + " AND LOGIN_NAME= '" + dr["LOGIN_NAME"] + "' AND CC_USER=" + dr["CC_USER"];
                                    if (dr["SEQUENCE"] != DBNull.Value && dr["SEQUENCE"].ToString().Length > 0)
                                        sSql += " AND SEQUENCE=" + dr["SEQUENCE"];

                                    drList = oDtRunUsers.Select(sSql);
                                    if (drList != null && drList.Length > 1)
                                    {
                                        for (int cnt = 1; cnt <= drList.Length - 1; cnt++)
                                            oDtRunUsers.Rows.Remove(drList[cnt]);
                                    }									
								}
								// Commits the removals so later copies and views do not carry them
								// as deleted rows.
								oDtRunUsers.AcceptChanges();
							}
							catch (Exception ex1)
							{
								MessageBox.Show(ex1.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								oTools.Msg();
								return;
							}
						}
					}

					//get the workflow zoom.
					sQryArray[0]="*,Select  WFM.ZOOM_PIXEL " +
						" from WF_MST WFM, WF_TEAM_MST WFTM "+
						" WHERE WFM.WF_ID = WFTM.WF_ID  and WFTM.WF_TEAM_ID = " + iTeamId.ToString();

                    // Both statements go in one GetData call. Table 0 receives ZOOM_PIXEL and
                    // table 1 the stage approval settings, in that order.
                    sQryArray[1] = @"*,SELECT STAGE_ID, APPROVAL_OF_STAGE FROM WF_STAGE_DET WSD
                        INNER JOIN WF_TEAM_MST WTM ON WSD.WF_ID = WTM.WF_ID
                        WHERE WTM.WF_TEAM_ID =" + iTeamId;

					sErrDesc = string.Empty;
					// On failure the load ends here, before resources, colours and rights are set
					// up.
					iRetVal = oTools.GetData(oTools.Native, sQryArray, ref oDSZoom, ref sErrDesc);
					if (iRetVal != 1)
						return;
					else 
					{
						if(oDSZoom != null && oDSZoom.Tables.Count > 0 && oDSZoom.Tables[0].Rows.Count >0)
						{
							// ZOOM_PIXEL must fall inside the control's 25 to 150 range. Otherwise
							// the assignment throws and the outer catch logs it, ending the load.
							nudZoom.Value = 100;
							nudZoom.Value = Convert.ToInt32(oDSZoom.Tables[0].Rows[0]["ZOOM_PIXEL"].ToString());	
						}
                        if (oDSZoom != null && oDSZoom.Tables.Count > 1 && oDSZoom.Tables[1] != null)
                        {
                            oDtStages = oDSZoom.Tables[1].Copy();
                        }
					}
					//create and keep the data in local dataset for 'ROW_STATUS'.

					if(!oDtRunUsers.Columns.Contains("ROW_STATUS"))
					{
						// Every loaded row starts as "O" so the filters that drop "D" rows keep
						// it.
						oDtRunUsers.Columns.Add("ROW_STATUS");

						foreach(DataRow drUsers in oDtRunUsers.Rows)
						{
							drUsers["ROW_STATUS"]="O";//existing
						}
					}

					//create and keep the data in local dataset for 'RUN_ID'.
					if(!oDtRunUsers.Columns.Contains("RUN_ID"))
					{
						// Typed Int32 so RUN_ID filters and merges compare numbers.
						oDtRunUsers.Columns.Add("RUN_ID",System.Type.GetType("System.Int32"));//existing
						foreach(DataRow drUsers in oDtRunUsers.Rows)
						{
							drUsers["RUN_ID"]=iRunId;
						}
					}

				

					// Rows with STATUS 2 and IS_REDIRECTED 0 are left out of the editable copy. If
					// that would leave no rows, the full table is used instead. When the run has
					// no users at all, oDsResource gets no table.
					if(oDtRunUsers != null && oDtRunUsers.Rows.Count > 0)
					{
						DataTable dtRun = oDtRunUsers.Copy();
						DataRow[] dr = dtRun.Select("(STATUS = 2  AND IS_REDIRECTED = 0)");
						if (dr != null && dr.Length != 0)
						{
							foreach (DataRow drCompleted in dr)
							{
								dtRun.Rows.Remove(drCompleted);
								dtRun.AcceptChanges();
							}
						}
                        if (dtRun != null && dtRun.Rows.Count > 0)
                            oDsResource.Tables.Add(dtRun);
                        else
						    oDsResource.Tables.Add(oDtRunUsers);
					}
				
					// oDtColors must contain a row; the values are OLE colours, converted with
					// ColorTranslator.FromOle.
					int iColor	= Convert.ToInt32(oDtColors.Rows[0]["COMPLETED_STAGE_FILLCOLOR"].ToString());
					int iColor1 = Convert.ToInt32(oDtColors.Rows[0]["CURRENT_STAGE_FILLCOLOR"].ToString());
					int iColor2  = Convert.ToInt32(oDtColors.Rows[0]["DEFAULT_STAGE_FILLCOLOR"].ToString());

					lblCompleted.BackColor=  System.Drawing.ColorTranslator.FromOle(iColor);
					lblCurrent.BackColor  =  System.Drawing.ColorTranslator.FromOle(iColor1);
					lblInComp.BackColor   =  System.Drawing.ColorTranslator.FromOle(iColor2);

					sErrDesc ="";
					// The object values are read again from the same row for the security check.
					if(oDsObjectParams != null && oDsObjectParams.Tables.Count > 0 && oDsObjectParams.Tables[0].Rows.Count > 0)
					{
						sObjectType = oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
						int.TryParse(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectID);
					}

					Shared.Enumerators.ObjectType objType = Shared.Enumerators.ObjectType.NONE;
					Shared.Enumerators.Workflow_operation wf_OpType = Shared.Enumerators.Workflow_operation.NONE;

					// Object codes outside this list leave the type as NONE.
					switch (sObjectType)
					{
						case "DOC":
							objType = Shared.Enumerators.ObjectType.DOC;
							break;
						case "TSK":
							objType = Shared.Enumerators.ObjectType.TSK;
							break;
						case "DCR":
							objType = Shared.Enumerators.ObjectType.DCR;
							break;
						case "DCN":
							objType = Shared.Enumerators.ObjectType.DCN;
							break;
						case "MOM":
							objType = Shared.Enumerators.ObjectType.MOM;
							break;
                        case "PRT":
                            objType = Shared.Enumerators.ObjectType.PRT;
                            break;
                        case "BOM":
                            objType = Shared.Enumerators.ObjectType.BOM;
                            break;
						default:
							iRetVal = -1;
							sErrDesc = MsgManager.GetMessage("M_7225");
							break;
					}

					// Any result other than 1 disables Add User. btnAddUser_Click repeats the
					// check at click time.
					iRetVal = oWF.CheckReassignResourceSecurity(oTools.LoginName, iObjectID, -1, objType, wf_OpType, ref sErrDesc);
					if (iRetVal != 1) 
					{
						//disable 'Add User' if the Select User is disabled
						btnAddUser.Enabled = false;
					}

					// Must run after oDsResource is filled, because the click logic filters its
					// table 0.
					if(iTargetStage != -1)
					{
                        afWorkFlow.SelectedItem = afWorkFlow.Nodes[iTargetStage];
						afWorkFlow_Click(this, e);
					}
					#region "For getting Custom Ext Info"
					// Initialises extension handling with this module's name and this form's name.
					// A non-1 result is not acted on.
					CWEIManager oWEIManager=null;
					object oParent=null;
					string strMessage=string.Empty; 

					oWEIManager=new CWEIManager(ref oTools);
					oParent=(object)this;
					strMessage=string.Empty;
					if(oWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name,this.Name,ref oParent,ref strMessage)!=1)
					{
					}
					#endregion
				}
			}
			catch(System.Exception error)
			{
				// Errors are logged only; the form stays open with whatever was set up before the
				// failure.
				sErrDesc = error.Message;
				try
				{
					oTools.ErrorLog(error.ToString(),error.Message,"",this.Name,"Workflow");
				}
				catch{}
			}
			oTools.Msg();
		}

		/// <summary>
		/// Turns each "\n" into "\r\n"; for example "a\nb" becomes "a\r\nb".
		/// </summary>
		private string CarrigeReturn(string sText)
		{
			return sText.Replace("\n", "\r\n");
		}

		
		/// <summary>
		/// Rechecks reassign rights for the object before opening the user picker, and shows a
		/// message instead when they are denied.
		/// </summary>
		private void btnAddUser_Click(object sender, System.EventArgs e)
		{
			int iRetVal = 1;
			string sErrDesc = "";

			int iObjectID =-1;
			string sObjectType = "";
			if(oDsObjectParams != null && oDsObjectParams.Tables.Count > 0 && oDsObjectParams.Tables[0].Rows.Count > 0)
			{
				sObjectType = oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
				int.TryParse(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectID);
			}

			Shared.Enumerators.ObjectType objType = Shared.Enumerators.ObjectType.NONE;
			Shared.Enumerators.Workflow_operation wfOperation = Shared.Enumerators.Workflow_operation.NONE;

			switch (sObjectType)
			{
				case "DOC": 
					objType = Shared.Enumerators.ObjectType.DOC;
					break;
				case "TSK": 
					objType = Shared.Enumerators.ObjectType.TSK;
					break;
				case "DCR": 
					objType = Shared.Enumerators.ObjectType.DCR;
					break;
				case "DCN": 
					objType = Shared.Enumerators.ObjectType.DCN;
					break;
				case "MOM": 
					objType = Shared.Enumerators.ObjectType.MOM;
					break;
                case "PRT":
                    objType = Shared.Enumerators.ObjectType.PRT;
                    break;
                case "BOM":
                    objType = Shared.Enumerators.ObjectType.BOM;
                    break;
				default:
					iRetVal = -1;
					sErrDesc = MsgManager.GetMessage("M_7225");
					break;
			}

			// Only a result of 1 leads to AddUser.
			iRetVal = oWF.CheckReassignResourceSecurity(oTools.LoginName, iObjectID, -1, objType, wfOperation, ref sErrDesc);
			if (iRetVal != 1)
			{
				MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4856"), 2219001, true), oTools.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
				AddUser();
		}

		/// <summary>
		/// Opens the user picker for the selected stage and merges its result into oDsResource.
		/// Returns -1 when no single node is selected or setup fails, otherwise the picker's
		/// result.
		/// </summary>
		private int AddUser()
		{
			int iRetVal =-1;
			string sErrDesc ="";
			DataSet oDSUsers = new DataSet();
			DataSet ODsResourceUser = new System.Data.DataSet();

			
			try
			{
				// Exactly one item must be selected, and it must be a node, not a link.
				if(afWorkFlow.Items.Count >= 1 && afWorkFlow.SelectedItems.Count == 1)
				{
					// Accepts a plain node or the serialised node type, compared by full type
					// name.
					if(afWorkFlow.SelectedItems[0].GetType().ToString() != "Lassalle.Flow.Node" && afWorkFlow.SelectedItems[0].GetType().ToString() != "Lassalle.XMLFlow.Serial+MyNode")
					{
						return iRetVal;
					}

					//get teamid and the outgoing field and stage n roles. to be deleted. Will be reloaded to the grid again.
					iStageId = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.ToString());
					iTeamId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
                    // The picker receives only the stage's rows not marked "D".
                    oDsResource.Tables[0].DefaultView.RowFilter =" ROW_STATUS <> 'D' and STAGE_ID = "+ iStageId.ToString();
					DataTable dtUNDELTED=oDsResource.Tables[0].DefaultView.ToTable();
					// The key is cleared and the id columns made nullable so the picker can add
					// rows without them. Blank ids are filled in after it returns.
					dtUNDELTED.PrimaryKey = null;
					dtUNDELTED.Columns["RUN_ID"].AllowDBNull=true;
					dtUNDELTED.Columns["STAGE_ID"].AllowDBNull=true;

					ODsResourceUser.Tables.Add(dtUNDELTED);
				}
				else
				{
					return iRetVal;
				}
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
				return iRetVal;
			}

			try
			{	
				// The picker's object type is TSK, DOC, or BOM for every other code.
				Search.CommomSearch oCommonSearch = new Search.CommomSearch(ref oTools);

				int iObjectID=-1;
				string sObjectType = "";
				if(oDsObjectParams != null && oDsObjectParams.Tables.Count > 0 && oDsObjectParams.Tables[0].Rows.Count > 0)
				{
					sObjectType = oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
					int.TryParse(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectID);
				}

				Shared.Enumerators.ObjectType objType = Shared.Enumerators.ObjectType.TSK;
				if(sObjectType == "TSK")
				{
				    objType = Shared.Enumerators.ObjectType.TSK;
			    }
				else if (sObjectType == "DOC")
				{
					objType = Shared.Enumerators.ObjectType.DOC;
				}
				else
					objType = Shared.Enumerators.ObjectType.BOM;

				// Edits ODsResourceUser in place; any result but 1 shows the error, if there is
				// one, and stops.
				iRetVal = oCommonSearch.Get_SelectUsers(iObjectID,-1,objType,false,ref ODsResourceUser,ref sErrDesc);

				if(iRetVal != 1)
				{
					if (sErrDesc != string.Empty && sErrDesc.Length > 0)
						System.Windows.Forms.MessageBox.Show(sErrDesc, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Warning);
					return iRetVal;
				}

				//merge the newly created users to the old ones. !!But does not accept the deleted ones and
				//also its stage resouce avoid adding.
				if(ODsResourceUser == null || ODsResourceUser.Tables.Count == 0)
				{
					return iRetVal;
				}

				// Keeps every other stage's rows. The selected stage's rows are then rebuilt from
				// the picker result.
				oDsResource.Tables[0].DefaultView.RowFilter =" STAGE_ID <> "+ iStageId.ToString();

				DataTable dtFiltered=oDsResource.Tables[0].DefaultView.ToTable();
				//used to add New ODSResorces after delete and used to Fill Grid 
				foreach(DataRow drUsers in ODsResourceUser.Tables[0].Rows)
				{
					// New picker rows get the current run and stage, so filters and merge keys
					// match them.
					if(drUsers["RUN_ID"].ToString().Trim()=="")
					{
						drUsers["RUN_ID"]=iRunId;
					}
					if(drUsers["STAGE_ID"].ToString().Trim()=="")
					{
						drUsers["STAGE_ID"]=iStageId;
					}
				}
				ODsResourceUser.Tables[0].AcceptChanges();
				dtFiltered.AcceptChanges();
				// Both tables are keyed on STAGE_ID, LOGIN_NAME and CC_USER, so Merge with
				// preserveChanges matches a returned row to an existing one by that key instead of
				// adding it twice.
				dtFiltered.PrimaryKey = new DataColumn[] {dtFiltered.Columns["STAGE_ID"],dtFiltered.Columns["LOGIN_NAME"],dtFiltered.Columns["CC_USER"]};
				ODsResourceUser.Tables[0].PrimaryKey = new DataColumn[] { ODsResourceUser.Tables[0].Columns["STAGE_ID"],ODsResourceUser.Tables[0].Columns["LOGIN_NAME"],ODsResourceUser.Tables[0].Columns["CC_USER"]};

				// Rows that are locked, or whose STATUS is 1 or 2, are reset to "O" unless they
				// are marked "D".
				foreach(DataRow drUser in ODsResourceUser.Tables[0].Rows)
				{
					if(drUser["ROW_STATUS"].ToString()=="D")
						continue;
					if(drUser["LOCK_SEQUENCE"].ToString()=="1" || drUser["STATUS"].ToString()=="1" || drUser["STATUS"].ToString() == "2")
					{
						drUser["ROW_STATUS"]="O";
					}
				}

                // The merged table replaces table 0, so later views and filters see the new users.
                dtFiltered.Merge(ODsResourceUser.Tables[0], true);
                oDsResource.Tables.Remove(oDsResource.Tables[0]);
				oDsResource.Tables.Add(dtFiltered);
				oDsResource.AcceptChanges();

				//retain the changes made but remove the undeleted records.
				DataRow[] drDeleted = oDsResource.Tables[0].Select("ROW_STATUS = 'D'");
				if(drDeleted.Length != 0)
				{
					for(int j = 0; j < drDeleted.Length; j++)
					{
						oDsResource.Tables[0].Rows.Remove(drDeleted[j]);
					}
				}

				oDsResource.AcceptChanges();

				//after deleting permanently Rows from DataSet accessory to status 'D'(deleted).
				oDsResource.Tables[0].DefaultView.RowFilter =" ROW_STATUS <> 'D' and STAGE_ID = "+ iStageId.ToString();

				// The grid is rebound to a view of the selected stage's remaining rows.
				xtlResource.KeyFieldName = "LOGIN_NAMe";
				xtlResource.DataSource = oDsResource.Tables[0].DefaultView;
				xtlResource.Refresh();
				return iRetVal;
			}
			catch(System.Exception error)
			{
				sErrDesc = error.Message;
				try
				{
					oTools.ErrorLog(error.ToString(),error.Message,"",this.Name,"Workflow");
				}
				catch{}
			}
			return iRetVal;
			
		}

		/// <summary>
		/// Selects a stage from the diagram. It refreshes that stage's users through
		/// ReDefineUserList, shows them, and decides whether bypassing and sequence editing are
		/// allowed. Load also calls it when iTargetStage is set.
		/// </summary>
		private void afWorkFlow_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Added to check the resources before the Stage is selected for any manipulation
				int iRetVal = -1;
				string sErrDesc = string.Empty;
				// Clicks on empty space or on links do nothing.
				if(afWorkFlow.Nodes.Count >0 && afWorkFlow.SelectedItems.Count == 1 && afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node)
				{
					Node currentStage = (Node)afWorkFlow.SelectedItems[0];
					// The node's Url stores the stage id as text.
					iStageId = Convert.ToInt32(currentStage.Url.ToString());
					// In recall mode the clicked stage's CC users are dropped from table 0, while
					// other stages keep all their rows.
					if (oWF.Activity == "Recalled ")
						{
							DataTable dfilterdDtResource = new DataTable();
							oDsResource.Tables[0].DefaultView.RowFilter ="(STAGE_ID = "+ iStageId.ToString() + " AND CC_USER=0) OR STAGE_ID <> "+ iStageId.ToString();
							dfilterdDtResource = oDsResource.Tables[0].DefaultView.ToTable();
							oDsResource.Tables.Remove(oDsResource.Tables[0]);
							oDsResource.Tables.Add(dfilterdDtResource);
							oDsResource.AcceptChanges();
						}
					// ReDefineUserList may add or change the stage's rows in oDsResource. A
					// failure is raised as an exception, so the catch shows its text.
					iRetVal = oWF.ReDefineUserList(iStageId,ref oDsResource,ref sErrDesc);
				
					if(iRetVal != 1)
					{
						throw new System.Exception(sErrDesc);
					}

                    // This filter is on STAGE_ID only, so rows marked "D" for the stage also
                    // appear.
                    oDsResource.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId.ToString();

					xtlResource.KeyFieldName = "LOGIN_NAMe";
					xtlResource.DataSource = oDsResource.Tables[0].DefaultView;
					xtlResource.Refresh();

					btnByPass.Enabled = true;
					// The stage the object was last sent to cannot be chosen again. For example,
					// with SENT_TO_STAGE_ID 7, clicking the node whose Url is "7" disables the
					// button.
					if(oDsObjectParams.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString() != string.Empty)
					{
						int iSentToStageId = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString());
						if(iSentToStageId == iStageId)
							btnByPass.Enabled = false;
						else
							btnByPass.Enabled = true;
					}
				
					//hide/show the plan date & seq number setting.
					
					if(btnByPass.Enabled && oDtStages!=null && oDtStages.Rows.Count >0)
                    {
                        // Only approval type "2" allows editing the sequence and plan date. When
                        // the button is disabled, these column settings are left as they were.
                        DataRow[] drStage = oDtStages.Select("STAGE_ID =" + iStageId.ToString());
                        if (drStage != null && drStage.Length != 0 && drStage[0]["APPROVAL_OF_STAGE"].ToString().Trim().Equals("2"))
                        {
                            tlcSequence.OptionsColumn.AllowEdit = true;
                            tlcPlanDate.OptionsColumn.AllowEdit = true;
                        }
                        else
                        {
                            tlcSequence.OptionsColumn.AllowEdit = false;
                            tlcPlanDate.OptionsColumn.AllowEdit = false;
                        }
                    }
				}
				else
					return;
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Warning);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// Validates the chosen stage and either records the routing values or runs
		/// cWorkFlow.ByPass. Both buttons are disabled while it runs, and every exit passes through
		/// exitGrace to re-enable them.
		/// </summary>
		private void btnByPass_Click(object sender, System.EventArgs e)
		{
			string sAlertDate = "";
			string sReqActivity = "";
			string sInActivity= "";
			string sErrDesc = "";
			string sActivity = string.Empty;

			System.Data.DataSet dsTemp = new System.Data.DataSet();
			DataTable dtNoOfResources = new DataTable();
			DataTable dtFiltered = new DataTable();
			DataSet DSTempNoOfResources = new DataSet();

			int iRetVal = 1;
			int iStageType = 0;
			int iApprovalofStage=0;
			int iAppStatus = 0;
			bool bTransactionStarted = false;

			try
			{
				btnByPass.Enabled = false;
				btnExit.Enabled=false;

				if(afWorkFlow.Nodes.Count < 0 || afWorkFlow.SelectedItems.Count != 1 || !(afWorkFlow.SelectedItems[0] is Lassalle.Flow.Node))
				{
					System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_3240"), 2219002, true), oTools.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					goto exitGrace;
				}

				// Without the checkbox ticked, the alert date stays empty.
				if (dtpAlertDate.Checked)
				{	
					sAlertDate = cWorkFlow.GetDate(dtpAlertDate.Value);
				}
		
				sComments = txtComm.Text.Trim();
				sReqActivity = txtNextStageTask.Text.Trim();
                // dsTemp receives all non-deleted rows of the stage, including CC users.
                oDsResource.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
                dtNoOfResources = oDsResource.Tables[0].DefaultView.ToTable();
                dsTemp.Tables.Add(dtNoOfResources);
				dsTemp.AcceptChanges();//accepting the devided changes from the original one having status-deletd.

				// dtFiltered counts only the non-CC users; at least one is needed to bypass.
				DSTempNoOfResources = oDsResource.Copy();
				DSTempNoOfResources.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString() + " AND CC_USER=0";
				dtFiltered = DSTempNoOfResources.Tables[0].DefaultView.ToTable();
                // Empty comment and activity boxes fall back to fixed default texts.
                if (sComments == "")
                {
					sComments = "Activity Completed";
				}
				if(sReqActivity == "")
				{
					sReqActivity = "ByPassed";
				}
				if(dtFiltered == null || dtFiltered.Rows.Count < 1)
				{
					System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_2708"),
						2219003, true), oTools.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					goto exitGrace;
				}

				sInActivity=txtSubNextStage.Text.ToString().Trim();
						
				// An empty sub-activity falls back to the required activity. Texts of up to 127
				// characters are taken whole; longer ones are cut to their first 126, so a
				// 130-character text gives 126.
				if (sInActivity == "")
				{
					if (sReqActivity.Length < 128)
					{
						sInActivity = sReqActivity;
					}
					else
					{
						sInActivity = sReqActivity.Substring(0, 126);
					}
				}

				// The stage id is re-read from the selected node, since the grid may have been
				// used after the click.
				iStageId = Convert.ToInt32(afWorkFlow.SelectedItems[0].Url.Trim());

				sErrDesc = string.Empty;
				// Returns the stage type, approval type and application status for the team's
				// stage.
				iRetVal = oWF.GetStageType(iTeamId, iStageId,ref iStageType,ref iApprovalofStage, ref iAppStatus, ref sErrDesc);
				if(iRetVal != 1)
				{
					System.Windows.Forms.MessageBox.Show(sErrDesc, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
					goto exitGrace;
				}

				// Stage type 3 cannot be the target of this operation.
				if(iStageType == 3)
				{
					System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_16924"), 
						2219005, true), oTools.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					goto exitGrace;
				}



                if (iApprovalofStage == 2)
                {
                    if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                    {
                        int iStrSeq = 1;
                        foreach (DataRow dr in dsTemp.Tables[0].Rows)
                        {
                            if (dr["SEQUENCE_ORIGINAL"].ToString().Equals(string.Empty))
                                dr["SEQUENCE_ORIGINAL"] = (iStrSeq * -1);
                            iStrSeq++;
                        }
                        dsTemp.AcceptChanges();

                        // Any ValidateSeq result other than 1 (0 for a rule, -1 for an error)
                        // stops here; ValidateSeq has already shown its message.
                        DataRow[] Drs = dsTemp.Tables[0].Select("STAGE_ID = " + iStageId + " AND row_status<>'D'");
                        if (!(ValidateSeq(Drs) == 1))
                        {
                            dsTemp.AcceptChanges();
                            goto exitGrace;
                        }
                    }
                }
              
				//Validation for MOM
				if(oDsObjectParams != null && oDsObjectParams.Tables.Count > 0 && oDsObjectParams.Tables[0].Rows.Count > 0
					&& oDsObjectParams.Tables[0].Columns.Contains("OBJECT_TYPE")
					&& oDsObjectParams.Tables[0].Columns.Contains("OBJECT_ID")
					&& oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString().Trim().Equals("TSK"))
				{
					int iObjectID =0;
					int iInitiationCount = -1;
					int.TryParse(oDsObjectParams.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjectID);
					if(iObjectID > 0)
					{
						string[] sQryArray = new string[1];
						DataSet dsInitialTask = null;
						// For task objects, counts linked MOM items with status 0 whose closure
						// setting is 2. Any such item blocks the operation with a message.
						sQryArray[0] = "*, SELECT COUNT(*) FROM WBS_OBJECTS WTA INNER JOIN MOM_DETAILS MD ON WTA.OBJECT_ID=MD.ITEM_ID AND WTA.OBJECT_TYPE=9 " +
						" WHERE MD.STATUS=0 AND WTA.PROGRESS_AND_CLOSURE=2" +
						" AND WTA.TASK_ID =" + iObjectID;
						iRetVal = oTools.GetData(oTools.Native, sQryArray, ref dsInitialTask, ref sErrDesc);

						if(iRetVal != 1)
							throw new System.Exception(sErrDesc);

						if(dsInitialTask != null && dsInitialTask.Tables.Count > 0 && dsInitialTask.Tables[0].Rows.Count > 0)
						{
							int.TryParse(dsInitialTask.Tables[0].Rows[0][0].ToString(), out iInitiationCount);
							if(iInitiationCount > 0)
							{
								MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_3523"), 
									2219005, true), oTools.ApplicationName,
									MessageBoxButtons.OK, MessageBoxIcon.Information);
								goto exitGrace;
							}
						}
					}
				}
				
				// Routing mode stops after validation: it publishes the inputs and rows through
				// the public fields, sets the result flags and hides, without writing anything.
				if(bRoutMultiplChk)
				{
					sAlterDaterout=sAlertDate;
					ssubrout=sInActivity;
					scommentrouy=sComments;
					sReqRout=sReqActivity;
					istageIDRout=iStageId;
					ODSRoutingSettring=dsTemp;
					bByPassed = true;
					bCanClose = true;
					this.Hide();
					goto exitGrace;
				}

				DataSet dsODSNW = new System.Data.DataSet();
				DataSet dsODSallParams=new System.Data.DataSet();
				// Run, team and stage are read from row 0; a non-numeric value throws into the
				// catch below.
				int iRunID = Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["RUN_ID"].ToString().Trim());
				int iTeam_ID=Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
				int iStageIDForPermission=Convert.ToInt32(oDsObjectParams.Tables[0].Rows[0]["STAGE_ID"].ToString().Trim());
				string sObjType=oDsObjectParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString().Trim();
				StringBuilder sbModifiedStr = new StringBuilder();

				string[] sQueryArray = new string[1];
				// Must be set before ByPass runs so the workflow helper knows the call comes from
				// a recall.
				oWF.BIsByRecall = bIsFrmRecall;
				if(dsODSallParams!=null && dsODSallParams.Tables.Count>0 )
				{	
					if(dsODSallParams.Tables[0].Rows.Count>0)
					{
						foreach(DataRow drRows in dsODSallParams.Tables[0].Rows)
						{
							sQueryArray[0]=drRows["QUERY"].ToString();
							iRetVal = oTools.GetData(oTools.Native,sQueryArray, ref dsODSNW, ref sErrDesc);
							if(iRetVal!=1)
							{
								if(drRows["CAN_FORWARD"].ToString()=="0")
								{
									iRetVal=-1;
									drRows["QUERY_RESULT"]=0;
									sErrDesc=MsgManager.GetMessage("M_5487")+sErrDesc;
								}
							}
							else
							{
								if(dsODSNW!=null && dsODSNW.Tables.Count>0 && dsODSNW.Tables[0].Rows.Count>0)
								{
									if(drRows["CAN_FORWARD"].ToString()=="0")
									{
										drRows["QUERY_RESULT"]=0;
										if(dsODSNW.Tables[0].Rows[0]["ERROR_MSG"].ToString()!=string.Empty)
										{
											iRetVal=-1;
											sErrDesc=sErrDesc=MsgManager.GetMessage("M_5487")+dsODSNW.Tables[0].Rows[0]["ERROR_MSG"].ToString();
										}
									}
									else
									{
										drRows["QUERY_RESULT"]=1;
									}
								}
							}
						}
					}
				}

		
				// dsTemp is rebuilt from oDsResource, so ByPass receives a fresh copy of the
				// stage's non-deleted rows rather than the table that held the negative
				// SEQUENCE_ORIGINAL values.
				if(iRetVal==1)
				{
					oDsResource.Tables[0].DefaultView.RowFilter ="ROW_STATUS <> 'D' and STAGE_ID = " + iStageId.ToString();
					dtNoOfResources = oDsResource.Tables[0].DefaultView.ToTable();
					dsTemp.Tables.Remove(dsTemp.Tables[0]);
					dsTemp.Tables.Add(dtNoOfResources);
					dsTemp.AcceptChanges();//obey duplication rule.
					// "ByPassed" maps to operation 0; any other activity, such as the recall
					// value, maps to operation 1.
					if (oWF.Activity.Trim().Equals("ByPassed"))
					{
						if (iMultipleByPass == 1)
						{
							foreach(DataRow dr in oDsObjectParams.Tables[0].Rows)
							{
								// Each object's rows are merged into their own DataSet and
								// bypassed one at a time. The loop stops at the first result other
								// than 1, and that error is shown below.
								DataSet tempDS = new DataSet();
								DataRow[] r = oDsObjectParams.Tables[0].Select("OBJECT_ID=" + dr["OBJECT_ID"].ToString());
								if (r != null && r.Length != 0)
								{
									tempDS.Merge(r);
									iRetVal = oWF.ByPass(sAlertDate, iStageId, sComments, sReqActivity, sInActivity, (Shared.Enumerators.Workflow.WorkflowOperation)0, ref tempDS, ref dsTemp, ref sErrDesc, ref sActivity);
									if (iRetVal != 1)
										break;
								}
							}
						}
						else
							iRetVal = oWF.ByPass(sAlertDate, iStageId, sComments, sReqActivity, sInActivity, (Shared.Enumerators.Workflow.WorkflowOperation)0, ref oDsObjectParams, ref dsTemp, ref sErrDesc, ref sActivity);
					}
					else
					{
						iRetVal = oWF.ByPass(sAlertDate, iStageId, sComments, sReqActivity,sInActivity, (Shared.Enumerators.Workflow.WorkflowOperation)1, ref oDsObjectParams, ref dsTemp, ref sErrDesc, ref sActivity);
					}
				}

				// Every failure path, whether from the parameter checks or from ByPass, shows
				// sErrDesc here and keeps the form open.
				if(iRetVal != 1)
				{
					System.Windows.Forms.MessageBox.Show(sErrDesc, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
					goto exitGrace;
				}

				// Success sets both flags and hides the form so the caller can read bByPassed.
				bByPassed = true;
				bCanClose = true;
				this.Hide();
			}
			catch(Exception error)
			{
				// Any exception reaches here: the workflow helper is asked to roll back, then the
				// message is shown and logged.
				oWF.RollBack(ref bTransactionStarted);
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
			}
			
			// Reached by every early exit and by the normal end, so the buttons are always
			// re-enabled.
			exitGrace:
				oTools.Msg();
			btnByPass.Enabled = true;
			btnExit.Enabled=true;
		}

		/// <summary>
		/// Closes by hiding; with btnExit as CancelButton, Esc also ends up here.
		/// </summary>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				bCanClose = true;
				this.Hide();
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "btnexit_click", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// The first close request is cancelled and turned into a hide, so the instance stays alive
		/// for the caller. bCanClose is then set, so a later close goes through.
		/// </summary>
		private void frmByPass_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				if (!(bCanClose))
				{
					e.Cancel = true;
					bCanClose = true;
					this.Hide();
				}		
			}
			catch(System.Exception erro)
			{
				try
				{
					oTools.ErrorLog(erro.ToString(), erro.Message, "frmBypass_FormClosing", this.Name, "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// Converts the percentage to a scale factor, for example 150 to 1.5, and applies it to
		/// both axes.
		/// </summary>
		private void nudZoom_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				float fValue = (float)(Convert.ToDecimal(nudZoom.Value)/Convert.ToDecimal(100));
				Zoom z = new Lassalle.Flow.Zoom(fValue,fValue);
				// Zoom is applied only after ShowRunTime has drawn nodes.
				if(afWorkFlow.Nodes.Count > 0)
				{
					afWorkFlow.Zoom = z;
				}
			}
			catch(Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "nudZoom_ValueChanged", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// Moves the value one step away and back so ValueChanged fires and the zoom is re-applied
		/// to the typed value. At the maximum it steps down first (150 to 149 to 150) and at the
		/// minimum up first, to stay inside the range.
		/// </summary>
		private void nudZoom_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(nudZoom.Value == nudZoom.Maximum)
				{
					nudZoom.Value -= 1;
					nudZoom.Value += 1;
				}
				else if (nudZoom.Value == nudZoom.Minimum)
				{
					nudZoom.Value += 1;
					nudZoom.Value -= 1;
				}
					
				else
				{
					nudZoom.Value += 1;
					nudZoom.Value -= 1;
				}
			}
			catch{
				// Any failure falls back to 100 percent.
				nudZoom.Value = 100;}
		}

		private void dtpAlertDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (dtpAlertDate.Checked)
				{
					// Today is midnight, so any time on the current day passes and only earlier
					// days are rejected.
					if (dtpAlertDate.Value < System.DateTime.Today)
					{
						e.Cancel = true;
						System.Windows.Forms.MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_132"), 2219006, true), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					}
				}
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "dtpAlertDate_Validating", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		private void xtlResource_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				// Shift combined with Alt or Ctrl does not count, so the details dialog opens only
				// on a plain Shift double-click.
				if (!e.Alt && !e.Control && e.Shift)
				{
					bShift = true;
				}
				else
				{
					bShift = false;
				}
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "xtlResource_KeyDown", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		private void xtlResource_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				bShift = false;
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "xtlResource_KeyUp", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		private void xtlResource_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Stored for xtlResource_DoubleClick, which needs the position and click count.
				oMEA = e;
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "xtlResource_MouseDown", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		

		#endregion

		#region toolTip

		private void toolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			try
			{
				string strInfo = string.Empty;
				// Only login and user name cells of the resource grid get a tooltip; other cells
				// and controls get none.
				if(e.SelectedControl == this.xtlResource)
				{
					//1. getting the tree list control from selected control.
					DevExpress.XtraTreeList.TreeList loTreeList = (DevExpress.XtraTreeList.TreeList)e.SelectedControl;
					//2. calculative hit info at the pointer location.
					DevExpress.XtraTreeList.TreeListHitInfo loTreeListHitInfo = loTreeList.CalcHitInfo(e.ControlMousePosition);

					//3. checking whether the pointer is over a cell.
					if(loTreeListHitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
					{
						DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo loCellToolTipInfo=new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(loTreeListHitInfo.Node, loTreeListHitInfo.Column, null);
						if(loTreeListHitInfo.Column == ResLoginName || loTreeListHitInfo.Column == StageResUserName)
						{
							strInfo = Convert.ToString(WMsg.MsgManager.GetMessage("M_16919"));
							e.Info = new DevExpress.Utils.ToolTipControlInfo(loCellToolTipInfo, strInfo);
						}
					}
				}
			}
			catch
			{
				//ignore exception to avoid pop-up
			}
		}

		#endregion

		/// <summary>
		/// This method will be used to get the Resource information on Double clicking the grid row.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// 
		private void xtlResource_DoubleClick(object sender, System.EventArgs e)
		{
			// Opens the user details dialog when a login or user name cell is double-clicked with
			// the left button while Shift is held. Every other case returns quietly.
			try
			{
				// No mouse-down has been seen yet, so there is no position to test.
				if(oMEA == null) return;
				TreeListHitInfo hi;     
				Point ptPoint = new Point(oMEA.X,oMEA.Y);    
				hi = xtlResource.CalcHitInfo(ptPoint);
										
				if(hi == null) return;
				if (hi.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Cell) return;
										
				// Exactly one row must be selected, because its LOGIN_NAME is used.
				if (xtlResource.Selection.Count != 1) return;
				if (oMEA.Clicks == 2 && oMEA.Button == System.Windows.Forms.MouseButtons.Left)
				{
					if (bShift)
					{//shift is pressed

						if (hi.Column.FieldName == "USER_NAME" || hi.Column.FieldName == "LOGIN_NAME")
						{
							//get the login name
							string sLoginName = xtlResource.Selection[0]["LOGIN_NAME"].ToString();
							//get the information about the login_name
							Utilities.frmBasicDetails fbdbasicDetail = new Utilities.frmBasicDetails(ref oTools, sLoginName);
							fbdbasicDetail.ShowDialog();
							bShift = false;
						}
					}
				}
			}
			catch{}
			
		}

		/// <summary>
		/// Rows whose LOCK_SEQUENCE displays "1" are painted gray.
		/// </summary>
		private void xtlResource_NodeCellStyle(object sender, 
			DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
		{
			try
			{
				if(e.Node.GetDisplayText("LOCK_SEQUENCE").ToString().Trim().Equals("1"))
					e.Appearance.BackColor = Color.Gray;
			}
			catch{}
		}

		/// <summary>
		/// A sequence edit marks the selected row "U" so it is told apart from rows loaded
		/// unchanged.
		/// </summary>
		private void riseSeq_EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(xtlResource.Selection.Count > 0)
					xtlResource.Selection[0]["ROW_STATUS"] = "U";
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "riseSeq_EditValueChanged", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// Locked rows make the sequence editor read-only whenever the pointer enters it.
		/// </summary>
		private void riseSeq_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{	//flag for lock sequence
				if(xtlResource.Selection[0]["LOCK_SEQUENCE"].ToString() =="1")
					riseSeq.ReadOnly = true;
				else
					riseSeq.ReadOnly = false;
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "riseSeq_MouseEnter", "frmByPass", "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// A plan date change marks the selected row "U", as the sequence editor does.
		/// </summary>
		private void ridtPlannedDate_DateTimeChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(xtlResource.Selection.Count > 0)
					xtlResource.Selection[0]["ROW_STATUS"] = "U";
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "",this.Name, "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// This function is used to Validate the Plan Date with the Sequence number in an Stage.
		/// </summary>
		/// <returns></returns>
		public int ValidatePlanDateWithSequenceInStage(DataTable voDtRunUsers, ref string sErr)
		{
			// Returns 1 when no row with a sequence and a plan date has a higher-sequence row
			// planned earlier. Otherwise it returns -1 with the M_6629 text in sErr. A null or
			// empty table also returns 1.
			int iResult = 0;

			try
			{
				if (voDtRunUsers != null && voDtRunUsers.Rows.Count > 0)
				{
					DataRow[] foundLowSequence;

					foreach (DataRow dr in voDtRunUsers.Rows)
					{
						if (dr["SEQUENCE"] != System.DBNull.Value && dr["PLAN_DATE"].ToString() != string.Empty)
						{
							iResult = Convert.ToInt32(dr["SEQUENCE"].ToString());
							// For example, a row with sequence 1 planned on the 10th and a row
							// with sequence 2 planned on the 5th fails the check.
							foundLowSequence = voDtRunUsers.Select("SEQUENCE>" + iResult + " AND PLAN_DATE<'" + Convert.ToDateTime(dr["PLAN_DATE"].ToString()) + "'");
							if (foundLowSequence.Length != 0)
							{
								throw new Exception(MsgManager.GetMessage("M_6629"));				
							}
						}
					}	
				}
				return 1;
			}
			catch (System.Exception error)
			{
				sErr = error.Message;
				try
				{
					oTools.ErrorLog(error.ToString(),error.Message,"ValidatePlanDate","cWorkFlow","Workflow");
				}
				catch{}
				return -1;
			}
		}
		///
		/// <summary>
		/// This function is used to Validate the Duplicate Sequnece number in an Stage.
		/// </summary>
		/// <returns></returns>
		public int ValidateSequenceInStage(DataTable voDtRunUsers, ref string sErr)
		{
			// Returns 1 when every row has a sequence and repeated sequences share the same
			// SEQUENCE_ORIGINAL; otherwise -1 with the M_6719 text in sErr.
			int iResult = 0;
			int iSequence = 0;

			try
			{
				if (voDtRunUsers != null && voDtRunUsers.Rows.Count > 0)
				{
					foreach (DataRow dr in voDtRunUsers.Rows)
					{
						//validation to check duplicate seq and prompt a message accordingly.
						if( dr["SEQUENCE"] == System.DBNull.Value || dr["SEQUENCE"].ToString().Trim().Equals(string.Empty)) throw new Exception(MsgManager.GetMessage("M_6719"));
                        // A duplicate passes only if no row with that sequence has
                        // SEQUENCE_ORIGINAL -1 or an original different from the current row's.
                        // For example, two rows with sequence 2 and original 2 pass, while
                        // originals 2 and 3 fail.
                        if (voDtRunUsers.Select(" SEQUENCE =" + dr["SEQUENCE"].ToString()).Length > 1)
                        {
                            if (voDtRunUsers.Select(" SEQUENCE =" + dr["SEQUENCE"].ToString() + " AND SEQUENCE_ORIGINAL =-1 ").Length != 0)
                            {
                                throw new Exception(MsgManager.GetMessage("M_6719"));
                            }
                            if (voDtRunUsers.Select(" SEQUENCE =" + dr["SEQUENCE"].ToString() + " AND SEQUENCE_ORIGINAL <>" + dr["SEQUENCE_ORIGINAL"].ToString()).Length != 0)
                            {
                                throw new Exception(MsgManager.GetMessage("M_6719"));
                            }
                        }
					}	
				}
				return 1;
			}
			catch (System.Exception error)
			{
				sErr = error.Message;
				try
				{
					oTools.ErrorLog(error.ToString(),error.Message,"ValidatePlanDate","cWorkFlow","Workflow");
				}
				catch{}
				return -1;
			}
		}

		//<summary>
		//This function is used to Validate the Seq number with the PlanDate in an Stage.
		//</summary>
		//<returns></returns>
		private int ValidateSeq(DataRow[] oDrResultList)
		{
			// Returns 1 when the rows pass, 0 after showing a rule message, and -1 after an
			// exception. btnByPass_Click stops on any value but 1.
			try
			{
                // A single row, or none, cannot conflict.
                if (oDrResultList.Length < 2)
                    return 1;

                DataRow[] drVwingResources = null;
                DataRow[] drVwingResources1 = null;
                int iCnt = 0;
                int iSequence = 0;
                DataRow drUsr = null;
                DataSet dsRunUser = new DataSet();

                // The checks run on a merged set built from the given rows, so the Select filters
                // below can be used.
                dsRunUser.Merge(oDrResultList);
				foreach (DataRow dr in oDrResultList)
				{
					// Every row needs a sequence of at least 1; the first row to fail stops the
					// check with its message.
					if(dr["SEQUENCE"] == System.DBNull.Value || dr["SEQUENCE"].ToString().Trim().Equals(""))
					{
						System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_2939"), oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
						return 0;
					}
					
					int.TryParse(dr["SEQUENCE"].ToString(), out iSequence);

					if(iSequence < 1)
					{
						System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_2941"), oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
						return 0;
					}

                   
					// looking into duplicate sequences
					drVwingResources = null;
                    // Finds rows in the same stage with the same sequence but a different
                    // original. A blank original becomes the word NULL in the filter.
                    drVwingResources = dsRunUser.Tables[0].Select("STAGE_ID=" + dr["STAGE_ID"].ToString() +  " AND SEQUENCE =" + dr["SEQUENCE"].ToString() + " AND SEQUENCE_ORIGINAL <>" + ((dr["SEQUENCE_ORIGINAL"].ToString() == "") ? "NULL" : dr["SEQUENCE_ORIGINAL"].ToString()));
					if(drVwingResources.Length != 0)
					{
                            int iSeq = 0;
                            for (int i = 0; i < drVwingResources.Length; i++)
                            {
                                // A clashing row whose sequence differs from its original gets its
                                // sequence reset: to the original when that is positive, otherwise
                                // to null. For example, a new row stamped -2 that was set to 2 is
                                // cleared.
                                if (drVwingResources[i]["SEQUENCE"].ToString() != drVwingResources[i]["SEQUENCE_ORIGINAL"].ToString())
                                {
                                    System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_2941"), oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                                    int.TryParse(drVwingResources[i]["SEQUENCE_ORIGINAL"].ToString(), out iSeq);
                                    if (iSeq > 0)
                                    {                                        
                                        drVwingResources[i]["SEQUENCE"] = drVwingResources[i]["SEQUENCE_ORIGINAL"];
                                    }
                                    else
                                    {
                                        drVwingResources[i]["SEQUENCE"] = System.DBNull.Value;
                                    }
                                    return 0;
                                }
                            }                           
					} // end of if(drVwingResources.Length !=0)
					drVwingResources = null;
                    // Checks that no non-deleted row with a higher sequence has an earlier plan
                    // date than this row; rows without a plan date are skipped.
                    drVwingResources = dsRunUser.Tables[0].Select("SEQUENCE>" + iSequence + " AND ROW_STATUS<>'D'");
					if(drVwingResources.Length != 0)
					{
						foreach (DataRow thisRow in drVwingResources)
						{
							if(thisRow["PLAN_DATE"].ToString() != string.Empty && dr["PLAN_DATE"].ToString() != string.Empty)
							{
								if(Convert.ToDateTime(thisRow["PLAN_DATE"].ToString()) < Convert.ToDateTime(dr["PLAN_DATE"].ToString()))
								{
									System.Windows.Forms.MessageBox.Show(MsgManager.GetMessage("M_6629"), oTools.ApplicationName,  System.Windows.Forms.MessageBoxButtons.OK ,  System.Windows.Forms.MessageBoxIcon.Information);
                                    return 0;
								}// end of inner if
							} // end of outer if
						} // end of iteration
					} // end of outer if
                } // end of foreach loop
				return 1;
			}
			catch(System.Exception error)
			{
				System.Windows.Forms.MessageBox.Show(error.Message, oTools.ApplicationName,
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Exclamation);
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
				return -1;

			}
		}

		/// <summary>
		/// Focus changes in the grid re-apply the CC user editing rule.
		/// </summary>
		private void xtlResource_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			try
			{
				//to disable modification in sequence and planed duration.
				DisableEnableResDtl(); 
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
			}
		}

		private void xtlResource_FocusedColumnChanged(object sender, DevExpress.XtraTreeList.FocusedColumnChangedEventArgs e)
		{
			try
			{
				//to disable modification in sequence and planed duration.
				DisableEnableResDtl();
			}
			catch(System.Exception error)
			{
				try
				{
					oTools.ErrorLog(error.ToString(), error.Message, "", this.Name, "Workflow");
				}
				catch{}
			}
		}

		/// <summary>
		/// CC users (CC_USER 1) cannot edit sequence or lock sequence; other rows can. This runs
		/// after afWorkFlow_Click, so it overrides that method's sequence setting for the focused
		/// row. Errors, such as having no selection, are ignored.
		/// </summary>
		private void DisableEnableResDtl()
		{
			try
			{
				int iIsCCUser = Convert.ToInt32(xtlResource.Selection[0]["CC_USER"].ToString());
				if(iIsCCUser == 1)
				{
					tlcSequence.OptionsColumn.AllowEdit = false;
					tlcLockSequence.OptionsColumn.AllowEdit = false;
				}
				else
				{
					tlcSequence.OptionsColumn.AllowEdit = true;
					tlcLockSequence.OptionsColumn.AllowEdit = true;
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Releases the designer components container before the base form disposes itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmByPass));
            this.xtlResource = new DevExpress.XtraTreeList.TreeList();
            this.ResTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StageResUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riseSeq = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tlcLockSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPlanDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ridtPlannedDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.tlcCC_User = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpiCCUser = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lblInCompStage = new System.Windows.Forms.Label();
            this.lblCompleted = new System.Windows.Forms.Label();
            this.lblCompStage = new System.Windows.Forms.Label();
            this.lblCurrStage = new System.Windows.Forms.Label();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.lblInComp = new System.Windows.Forms.Label();
            this.lblStageResWf = new System.Windows.Forms.Label();
            this.lblWF = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnByPass = new System.Windows.Forms.Button();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.lblByPassComm = new System.Windows.Forms.Label();
            this.txtComm = new System.Windows.Forms.TextBox();
            this.txtNextStageTask = new System.Windows.Forms.TextBox();
            this.lblTaskNextStage = new System.Windows.Forms.Label();
            this.dtpAlertDate = new System.Windows.Forms.DateTimePicker();
            this.lblAlertDate = new System.Windows.Forms.Label();
            this.txtSubNextStage = new System.Windows.Forms.TextBox();
            this.lblSubNextStage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseSeq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser)).BeginInit();
            this.gbLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtlResource
            // 
            this.xtlResource.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ResTeamId,
            this.ResStageId,
            this.ResLoginName,
            this.StageResUserName,
            this.tlcSequence,
            this.tlcLockSequence,
            this.tlcPlanDate,
            this.tlcCC_User});
            this.xtlResource.KeyFieldName = "";
            resources.ApplyResources(this.xtlResource, "xtlResource");
            this.xtlResource.Name = "xtlResource";
            this.xtlResource.OptionsView.AutoWidth = false;
            this.xtlResource.OptionsView.ShowRoot = false;
            this.xtlResource.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riseSeq,
            this.ridtPlannedDate,
            this.rpiCCUser});
            this.xtlResource.ToolTipController = this.toolTipController;
            this.xtlResource.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.xtlResource_NodeCellStyle);
            this.xtlResource.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlResource_FocusedNodeChanged);
            this.xtlResource.FocusedColumnChanged += new DevExpress.XtraTreeList.FocusedColumnChangedEventHandler(this.xtlResource_FocusedColumnChanged);
            this.xtlResource.DoubleClick += new System.EventHandler(this.xtlResource_DoubleClick);
            this.xtlResource.KeyDown += new System.Windows.Forms.KeyEventHandler(this.xtlResource_KeyDown);
            this.xtlResource.KeyUp += new System.Windows.Forms.KeyEventHandler(this.xtlResource_KeyUp);
            this.xtlResource.MouseDown += new System.Windows.Forms.MouseEventHandler(this.xtlResource_MouseDown);
            // 
            // ResTeamId
            // 
            resources.ApplyResources(this.ResTeamId, "ResTeamId");
            this.ResTeamId.FieldName = "WF_TEAM_ID";
            this.ResTeamId.Name = "ResTeamId";
            this.ResTeamId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResTeamId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResStageId
            // 
            resources.ApplyResources(this.ResStageId, "ResStageId");
            this.ResStageId.FieldName = "STAGE_ID";
            this.ResStageId.Name = "ResStageId";
            this.ResStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResStageId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResLoginName
            // 
            resources.ApplyResources(this.ResLoginName, "ResLoginName");
            this.ResLoginName.FieldName = "LOGIN_NAME";
            this.ResLoginName.Name = "ResLoginName";
            this.ResLoginName.OptionsColumn.AllowEdit = false;
            this.ResLoginName.OptionsColumn.AllowMove = false;
            this.ResLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.ResLoginName.OptionsColumn.ReadOnly = true;
            this.ResLoginName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // StageResUserName
            // 
            resources.ApplyResources(this.StageResUserName, "StageResUserName");
            this.StageResUserName.FieldName = "USER_NAME";
            this.StageResUserName.Name = "StageResUserName";
            this.StageResUserName.OptionsColumn.AllowEdit = false;
            this.StageResUserName.OptionsColumn.AllowMove = false;
            this.StageResUserName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.StageResUserName.OptionsColumn.ReadOnly = true;
            this.StageResUserName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcSequence
            // 
            resources.ApplyResources(this.tlcSequence, "tlcSequence");
            this.tlcSequence.ColumnEdit = this.riseSeq;
            this.tlcSequence.FieldName = "SEQUENCE";
            this.tlcSequence.Name = "tlcSequence";
            this.tlcSequence.OptionsColumn.AllowMove = false;
            this.tlcSequence.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcSequence.OptionsColumn.AllowSize = false;
            this.tlcSequence.OptionsColumn.AllowSort = false;
            // 
            // riseSeq
            // 
            resources.ApplyResources(this.riseSeq, "riseSeq");
            this.riseSeq.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.riseSeq.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.riseSeq.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.riseSeq.Name = "riseSeq";
            this.riseSeq.EditValueChanged += new System.EventHandler(this.riseSeq_EditValueChanged);
            this.riseSeq.MouseEnter += new System.EventHandler(this.riseSeq_MouseEnter);
            // 
            // tlcLockSequence
            // 
            resources.ApplyResources(this.tlcLockSequence, "tlcLockSequence");
            this.tlcLockSequence.FieldName = "LOCK_SEQUENCE";
            this.tlcLockSequence.Name = "tlcLockSequence";
            // 
            // tlcPlanDate
            // 
            resources.ApplyResources(this.tlcPlanDate, "tlcPlanDate");
            this.tlcPlanDate.ColumnEdit = this.ridtPlannedDate;
            this.tlcPlanDate.FieldName = "PLAN_DATE";
            this.tlcPlanDate.Name = "tlcPlanDate";
            this.tlcPlanDate.OptionsColumn.AllowMove = false;
            this.tlcPlanDate.OptionsColumn.AllowMoveToCustomizationForm = false;
            // 
            // ridtPlannedDate
            // 
            resources.ApplyResources(this.ridtPlannedDate, "ridtPlannedDate");
            this.ridtPlannedDate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ridtPlannedDate.Buttons"))))});
            this.ridtPlannedDate.Name = "ridtPlannedDate";
            this.ridtPlannedDate.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ridtPlannedDate.DateTimeChanged += new System.EventHandler(this.ridtPlannedDate_DateTimeChanged);
            // 
            // tlcCC_User
            // 
            resources.ApplyResources(this.tlcCC_User, "tlcCC_User");
            this.tlcCC_User.ColumnEdit = this.rpiCCUser;
            this.tlcCC_User.FieldName = "CC_USER";
            this.tlcCC_User.Name = "tlcCC_User";
            this.tlcCC_User.OptionsColumn.AllowMove = false;
            this.tlcCC_User.OptionsColumn.AllowMoveToCustomizationForm = false;
            // 
            // rpiCCUser
            // 
            resources.ApplyResources(this.rpiCCUser, "rpiCCUser");
            this.rpiCCUser.Name = "rpiCCUser";
            this.rpiCCUser.ValueChecked = 1;
            this.rpiCCUser.ValueUnchecked = 0;
            // 
            // toolTipController
            // 
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // afWorkFlow
            // 
            resources.ApplyResources(this.afWorkFlow, "afWorkFlow");
            this.afWorkFlow.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.afWorkFlow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.afWorkFlow.CanChangeDst = false;
            this.afWorkFlow.CanChangeOrg = false;
            this.afWorkFlow.CanDrawLink = false;
            this.afWorkFlow.CanDrawNode = false;
            this.afWorkFlow.CanLabelEdit = false;
            this.afWorkFlow.CanMoveNode = false;
            this.afWorkFlow.CanMultiLink = false;
            this.afWorkFlow.CanReflexLink = false;
            this.afWorkFlow.CanSizeNode = false;
            this.afWorkFlow.CanStretchLink = false;
            this.afWorkFlow.MultiSel = false;
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            this.afWorkFlow.Click += new System.EventHandler(this.afWorkFlow_Click);
            // 
            // gbLegend
            // 
            this.gbLegend.Controls.Add(this.nudZoom);
            this.gbLegend.Controls.Add(this.label1);
            this.gbLegend.Controls.Add(this.lblInCompStage);
            this.gbLegend.Controls.Add(this.lblCompleted);
            this.gbLegend.Controls.Add(this.lblCompStage);
            this.gbLegend.Controls.Add(this.lblCurrStage);
            this.gbLegend.Controls.Add(this.lblCurrent);
            this.gbLegend.Controls.Add(this.lblInComp);
            resources.ApplyResources(this.gbLegend, "gbLegend");
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.TabStop = false;
            // 
            // nudZoom
            // 
            resources.ApplyResources(this.nudZoom, "nudZoom");
            this.nudZoom.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudZoom.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudZoom.Name = "nudZoom";
            this.nudZoom.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudZoom.ValueChanged += new System.EventHandler(this.nudZoom_ValueChanged);
            this.nudZoom.Validating += new System.ComponentModel.CancelEventHandler(this.nudZoom_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblInCompStage
            // 
            resources.ApplyResources(this.lblInCompStage, "lblInCompStage");
            this.lblInCompStage.Name = "lblInCompStage";
            // 
            // lblCompleted
            // 
            this.lblCompleted.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblCompleted.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblCompleted, "lblCompleted");
            this.lblCompleted.Name = "lblCompleted";
            // 
            // lblCompStage
            // 
            resources.ApplyResources(this.lblCompStage, "lblCompStage");
            this.lblCompStage.Name = "lblCompStage";
            // 
            // lblCurrStage
            // 
            resources.ApplyResources(this.lblCurrStage, "lblCurrStage");
            this.lblCurrStage.Name = "lblCurrStage";
            // 
            // lblCurrent
            // 
            this.lblCurrent.BackColor = System.Drawing.Color.LightBlue;
            this.lblCurrent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurrent.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblCurrent, "lblCurrent");
            this.lblCurrent.Name = "lblCurrent";
            // 
            // lblInComp
            // 
            this.lblInComp.BackColor = System.Drawing.Color.OrangeRed;
            this.lblInComp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblInComp, "lblInComp");
            this.lblInComp.Name = "lblInComp";
            // 
            // lblStageResWf
            // 
            this.lblStageResWf.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblStageResWf, "lblStageResWf");
            this.lblStageResWf.Name = "lblStageResWf";
            // 
            // lblWF
            // 
            this.lblWF.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblWF, "lblWF");
            this.lblWF.Name = "lblWF";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnByPass
            // 
            resources.ApplyResources(this.btnByPass, "btnByPass");
            this.btnByPass.Name = "btnByPass";
            this.btnByPass.Click += new System.EventHandler(this.btnByPass_Click);
            // 
            // btnAddUser
            // 
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // lblByPassComm
            // 
            this.lblByPassComm.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblByPassComm, "lblByPassComm");
            this.lblByPassComm.Name = "lblByPassComm";
            // 
            // txtComm
            // 
            resources.ApplyResources(this.txtComm, "txtComm");
            this.txtComm.Name = "txtComm";
            // 
            // txtNextStageTask
            // 
            resources.ApplyResources(this.txtNextStageTask, "txtNextStageTask");
            this.txtNextStageTask.Name = "txtNextStageTask";
            // 
            // lblTaskNextStage
            // 
            this.lblTaskNextStage.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblTaskNextStage, "lblTaskNextStage");
            this.lblTaskNextStage.Name = "lblTaskNextStage";
            // 
            // dtpAlertDate
            // 
            this.dtpAlertDate.Checked = false;
            resources.ApplyResources(this.dtpAlertDate, "dtpAlertDate");
            this.dtpAlertDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpAlertDate.Name = "dtpAlertDate";
            this.dtpAlertDate.ShowCheckBox = true;
            this.dtpAlertDate.Validating += new System.ComponentModel.CancelEventHandler(this.dtpAlertDate_Validating);
            // 
            // lblAlertDate
            // 
            this.lblAlertDate.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblAlertDate, "lblAlertDate");
            this.lblAlertDate.Name = "lblAlertDate";
            // 
            // txtSubNextStage
            // 
            resources.ApplyResources(this.txtSubNextStage, "txtSubNextStage");
            this.txtSubNextStage.Name = "txtSubNextStage";
            // 
            // lblSubNextStage
            // 
            this.lblSubNextStage.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblSubNextStage, "lblSubNextStage");
            this.lblSubNextStage.Name = "lblSubNextStage";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // frmByPass
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtSubNextStage);
            this.Controls.Add(this.lblSubNextStage);
            this.Controls.Add(this.dtpAlertDate);
            this.Controls.Add(this.lblAlertDate);
            this.Controls.Add(this.lblTaskNextStage);
            this.Controls.Add(this.txtNextStageTask);
            this.Controls.Add(this.txtComm);
            this.Controls.Add(this.lblByPassComm);
            this.Controls.Add(this.btnAddUser);
            this.Controls.Add(this.btnByPass);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblWF);
            this.Controls.Add(this.xtlResource);
            this.Controls.Add(this.afWorkFlow);
            this.Controls.Add(this.gbLegend);
            this.Controls.Add(this.lblStageResWf);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmByPass";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmByPass_FormClosing);
            this.Load += new System.EventHandler(this.frmByPass_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseSeq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ridtPlannedDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCCUser)).EndInit();
            this.gbLegend.ResumeLayout(false);
            this.gbLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
