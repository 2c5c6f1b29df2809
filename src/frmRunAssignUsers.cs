/*
 * A Windows Forms dialog that loads the people assigned to each stage of one workflow team for a
 * given object, lets the user change the users on a selected stage, and on OK writes the result to
 * TEMP_WF_START_RES. The Load handler picks a resource query from the order, system/area, document
 * and dynamic-assign inputs and runs it with a second query through oTools.GetData. It then
 * collapses duplicate login/stage rows, moves the second result table into oDsCCUsers, numbers
 * rows in ROW_NUM and binds table 0 to the tree list. oDsUsersGroups is the shared state: Load
 * fills it, ShowAddUser replaces it with a merged copy, and btnOK_Click turns it into
 * delete-then-insert SQL per object before passing oDsCCUsers on separately. Shift plus a
 * double-click on a login or user-name cell opens a details dialog, using key and mouse-down state
 * that separate handlers record.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Shared;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Nodes;

namespace Workflow
{
	using WMsg=WMsg.MsgManager;
	public class frmRunAssignUsers :  System.Windows.Forms.Form
	{
		/// <summary>
		/// Mouse-down arguments saved by xtlResource_MouseDown; the double-click handler reads its
		/// position and click count from here rather than from its own arguments.
		/// </summary>
		private System.Windows.Forms.MouseEventArgs oMEA;

		#region Component Designer generated code
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnExit;
		private System.ComponentModel.IContainer components;
		private Shared.Tools oTools;
		/// <summary>
		/// Workflow team whose stages are loaded; SetGrids does nothing when it is below 1.
		/// </summary>
		private int iTeamID;

		private bool bShift = false; // Used to detect a shift + double-click on the resource list

		private DevExpress.XtraTreeList.TreeList xtlResource;
		private DevExpress.XtraTreeList.Columns.TreeListColumn resRowNum;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResTeamId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResStageId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ResLoginName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn StageResUserName;
		private System.Windows.Forms.Button btnAddUser;
		private DevExpress.XtraTreeList.Columns.TreeListColumn resStageName;
		private System.Windows.Forms.Label lblResources;
		public System.Data.DataSet oDsAssignUser = new DataSet();
		/// <summary>
		/// Working copy of the stage/user rows bound to the grid. If a caller sets it before Load
		/// with exactly one table holding more than one row, Load binds it as is and runs no query.
		/// </summary>
		public System.Data.DataSet oDsUsersGroups = new DataSet();
		/// <summary>
		/// Copy of the whole loaded result set, taken only when it has more than one table;
		/// btnOK_Click passes its table 1 to InsertAssignTempDetails.
		/// </summary>
		private     System.Data.DataSet oDsCCUsers = new DataSet();
		private     System.Data.DataSet oDsUsers = new DataSet();
		/// <summary>
		/// Stays -1 unless the longest constructor sets it.
		/// </summary>
		private int iObjectTypeID = -1;
        /// <summary>
        /// A value of -2 together with object type "DOC" selects the document resource-pool query
        /// in Load.
        /// </summary>
        private int iOrderId = 0;
        private string sObjectType = "";
		private bool bDCR = false;
        private int iDocGenoId = -1;
        private int iSystemId = 0;
        private int iObject_ID = 0;
        private int iAreaCodeId = 0;
        private int iIsForReviseObj = 0;
        /// <summary>
        /// When it has rows, btnOK_Click writes the same assignments once for each OBJECT_ID /
        /// S_OBJECT_TYPE row instead of only for iObject_ID.
        /// </summary>
        private DataTable oDtObjects = null;
        /// <summary>
        /// btnOK_Click overwrites this with the bound table before writing.
        /// </summary>
        private DataTable oDtRes = null;
        /// <summary>
        /// Only the value 1, combined with sFrmName "CRWF", makes Load read existing rows from
        /// TEMP_WF_START_RES instead of the resource pools.
        /// </summary>
        private int iDynamicAssign = 0;
        private string sFrmName = "";
        private DevExpress.Utils.ToolTipController toolTipController;

        /// <summary>
        /// Builds only the designer controls; oTools and every id keep their field defaults.
        /// </summary>
        public frmRunAssignUsers()
		{
			
			InitializeComponent();			
		}

        /// <summary>
        /// The ref arguments are only read: their int and object values are copied into fields, so
        /// later changes to the caller's variables are not seen. oDtObjects stays null, so OK
        /// writes rows for the single iObject_ID.
        /// </summary>
        public frmRunAssignUsers(ref Shared.Tools roTools, ref int riTeamId, int iOrderId, int iObj_ID, string ObjType, int iDocGenoKey, int iSystemId, int iAreaCodeId, int iIsFor)
        {

			InitializeComponent();
			oTools = roTools;
			iTeamID = riTeamId;
            this.iOrderId = iOrderId;
            this.iSystemId = iSystemId;
            this.iAreaCodeId = iAreaCodeId;
            iDocGenoId = iDocGenoKey;
            sObjectType = ObjType;
            iObject_ID = iObj_ID;
            iIsForReviseObj = iIsFor;
		}

        /// <summary>
        /// Full form of the constructor; it also takes the object list written on OK, the
        /// dynamic-assign flag and the calling form's name that together choose the CRWF query in
        /// Load.
        /// </summary>
        public frmRunAssignUsers(ref Shared.Tools roTools, int riiObjectTypeID, ref int riTeamId, int iOrderId, int iObj_ID, string ObjType, int iDocGenoKey, int iSystemId, int iAreaCodeId, int iIsFor, ref DataTable oDtObject, ref DataTable oDtResoueces, int iDynamic_Assign, string sForm)
        {

            InitializeComponent();
            oTools = roTools;
            iTeamID = riTeamId;
            iObjectTypeID = riiObjectTypeID;
            this.iOrderId = iOrderId;
            this.iSystemId = iSystemId;
            this.iAreaCodeId = iAreaCodeId;
            iDocGenoId = iDocGenoKey;
            sObjectType = ObjType;
            iObject_ID = iObj_ID;
            iIsForReviseObj = iIsFor;
            this.oDtObjects = oDtObject;
            this.oDtRes = oDtResoueces;
            iDynamicAssign = iDynamic_Assign;
            this.sFrmName = sForm; 
           
           
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRunAssignUsers));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.xtlResource = new DevExpress.XtraTreeList.TreeList();
            this.resRowNum = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.resStageName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StageResUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.lblResources = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // xtlResource
            // 
            this.xtlResource.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.resRowNum,
            this.ResTeamId,
            this.ResStageId,
            this.resStageName,
            this.ResLoginName,
            this.StageResUserName});
            this.xtlResource.KeyFieldName = "";
            resources.ApplyResources(this.xtlResource, "xtlResource");
            this.xtlResource.Name = "xtlResource";
            this.xtlResource.OptionsMenu.EnableColumnMenu = false;
            this.xtlResource.OptionsMenu.EnableFooterMenu = false;
            this.xtlResource.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlResource.OptionsView.ShowFocusedFrame = false;
            this.xtlResource.OptionsView.ShowRoot = false;
            this.xtlResource.ToolTipController = this.toolTipController;
            this.xtlResource.KeyDown += new System.Windows.Forms.KeyEventHandler(this.xtlResource_KeyDown);
            this.xtlResource.KeyUp += new System.Windows.Forms.KeyEventHandler(this.xtlResource_KeyUp);
            this.xtlResource.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.xtlResource_MouseDoubleClick);
            this.xtlResource.MouseDown += new System.Windows.Forms.MouseEventHandler(this.xtlResource_MouseDown);
            // 
            // resRowNum
            // 
            resources.ApplyResources(this.resRowNum, "resRowNum");
            this.resRowNum.FieldName = "ROW_NUM";
            this.resRowNum.Name = "resRowNum";
            this.resRowNum.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.resRowNum.OptionsColumn.ShowInCustomizationForm = false;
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
            // resStageName
            // 
            resources.ApplyResources(this.resStageName, "resStageName");
            this.resStageName.FieldName = "STAGE_NAME";
            this.resStageName.Name = "resStageName";
            this.resStageName.OptionsColumn.AllowEdit = false;
            this.resStageName.OptionsColumn.AllowMove = false;
            this.resStageName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.resStageName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ResLoginName
            // 
            resources.ApplyResources(this.ResLoginName, "ResLoginName");
            this.ResLoginName.FieldName = "LOGIN_NAME";
            this.ResLoginName.Name = "ResLoginName";
            this.ResLoginName.OptionsColumn.AllowEdit = false;
            this.ResLoginName.OptionsColumn.AllowMove = false;
            this.ResLoginName.OptionsColumn.AllowMoveToCustomizationForm = false;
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
            this.StageResUserName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // toolTipController
            // 
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // btnAddUser
            // 
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // lblResources
            // 
            this.lblResources.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.lblResources, "lblResources");
            this.lblResources.Name = "lblResources";
            // 
            // frmRunAssignUsers
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnExit;
            this.Controls.Add(this.lblResources);
            this.Controls.Add(this.btnAddUser);
            this.Controls.Add(this.xtlResource);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRunAssignUsers";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRunAssignUsers_FormClosing);
            this.Load += new System.EventHandler(this.frmRunAssignUsers_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtlResource)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void frmRunAssignUsers_Load(object sender, System.EventArgs e)
		{
			// iStatus of -1 from GetData ends the load early; the catch block also sets it to -1.
			int iStatus = 1;
            int iSeqCount = 1;
			string sMessage = "";
			DataSet  dsTeam  = new DataSet();
			DataSet dsUsersResource = new DataSet();
            DataSet dsWFUsers = new DataSet();
            DataSet dsWFGroups = new DataSet();
			DataTable dtFinalWF,dtOriginWF,dtCurrentExec,dtChangeWF;
			DataColumn[] keyDC = new DataColumn[1];
			DataColumn[] keyCurrent = new DataColumn[1];
			 DataSet dstmp1 = null;
			cWorkFlow oCWorkFlow = new cWorkFlow(ref oTools);			
			Utilities.OrderTools oOrdtools = new Utilities.OrderTools(ref oTools);
			// Slot 0 holds the stage resource query and slot 1 the second query; the code reads
			// one result table per command, in the same order.
			string[] saCommand=new string[2];
            string[] zsCmd = new string[3];
			string[] saCommonCmd;
            int iUserCount = 0;
			try
			{
                oTools.Localize(this, Enumerators.FormID.frmWFUsers);

                // Preset data path: a single table with two or more rows is shown directly, and
                // oDsCCUsers stays empty. One row or no rows falls through and everything is
                // queried again.
                if (oDsUsersGroups != null && oDsUsersGroups.Tables.Count == 1 && oDsUsersGroups.Tables[0].Rows.Count > 1)
                {
                    xtlResource.KeyFieldName = "ROW_NUm";
                    xtlResource.DataSource = oDsUsersGroups.Tables[0].DefaultView;
                    xtlResource.Refresh();
                    return;

                }
                else
                {
                    // iUserCount decides below whether the document or system/area pool query is
                    // used; on every other path it stays 0.
                    if (iOrderId == -2 && sObjectType == "DOC")
                    {
                        //To avoid no WF records for External Users. 
                        saCommand[0] = "*, SELECT COUNT(LOGIN_NAME) LOGIN_COUNT FROM VIEW_DP_LEVEL_DOC_RESOURCE_POOL WHERE GENO_KEY = " + iDocGenoId;
                        iStatus = oTools.GetData(oTools.Native, saCommand, ref dstmp1, ref sMessage);
                        // Returning here leaves the grid unbound and also skips the closing
                        // oTools.Msg call.
                        if (iStatus == -1) return;

                        if(dstmp1!= null && dstmp1.Tables.Count > 0 && dstmp1.Tables[0].Rows.Count > 0)
                        {
                            iUserCount = Convert.ToInt32(dstmp1.Tables[0].Rows[0]["LOGIN_COUNT"].ToString()); 
                        }
                    }
                    else if (iSystemId > 0 || iAreaCodeId > 0)
                    {
                        //To avoid no WF records for External Users.
                        zsCmd[0] = "*, SELECT COUNT(LOGIN_NAME ) LOGIN_COUNT " +
                                    " FROM DBO.GET_SYSTEM_AREA_RES( " + iOrderId + ", " + iSystemId + ", " + iAreaCodeId + ")";
                        // The three commands return, in order, the login count, the system filter
                        // flag and the area filter flag; a missing id is replaced by a constant 0
                        // flag so tables 1 and 2 always exist.
                        if (iSystemId > 0)
                        {
                            zsCmd[1] = "*, SELECT FILTER_TASK_RES_SYSTEM FROM ORDER_SYSTEM WHERE ORD_SYS_ID = " + iSystemId + " AND ORDER_ID = " + iOrderId;
                        }
                        else
                        {
                            zsCmd[1] = "*, SELECT 0 FILTER_TASK_RES_SYSTEM";
                        }

                        if (iAreaCodeId > 0)
                        {
                            zsCmd[2] = "*, SELECT FILTER_TASK_RES_AREA FROM ORDER_AREA WHERE AREACODE_ID = " + iAreaCodeId + " AND ORDER_ID = " + iOrderId;
                        }
                        else
                        {
                            zsCmd[2] = "*, SELECT 0 FILTER_TASK_RES_AREA";
                        }
                           
                        iStatus = oTools.GetData(oTools.Native, zsCmd, ref dstmp1, ref sMessage);
                        if (iStatus == -1) return;

                        if (dstmp1 != null && dstmp1.Tables.Count > 0 && dstmp1.Tables[0].Rows.Count > 0)
                        {
                            iUserCount = Convert.ToInt32(dstmp1.Tables[0].Rows[0]["LOGIN_COUNT"].ToString());

                            // Either filter flag equal to 1 forces the pool query even with no
                            // logins. Example: LOGIN_COUNT 0 and FILTER_TASK_RES_SYSTEM 1 give
                            // iUserCount 1, so GET_RESOURCEPOOL_SYSTEM_AREA is used. Tables 1 and
                            // 2 are each expected to hold a row.
                            if (Convert.ToInt32(dstmp1.Tables[1].Rows[0]["FILTER_TASK_RES_SYSTEM"].ToString()) == 1 ||
                                Convert.ToInt32(dstmp1.Tables[2].Rows[0]["FILTER_TASK_RES_AREA"].ToString()) == 1)
                            {
                                iUserCount = 1;
                            }
                        }
                    }

                    // Only sets slot 0; the order-level query further down replaces it whenever
                    // GetWFresources reports Executed.
                    if (iOrderId == -2 && sObjectType == "DOC" && iDocGenoId > 0 && iUserCount > 0)
                    {
                        saCommand[0] = "*, SELECT *, 'O' ROW_STATUS FROM DBO.GET_RESOURCEPOOL_GENO( " +
                        iTeamID + "," + iDocGenoId + ", " + iObject_ID + ",  N'" + oTools.CompileSQL(sObjectType) + "')";
                    }
                    else if((iSystemId > 0 || iAreaCodeId > 0) &&  iUserCount > 0)
                    {
                        saCommand[0] = "*, SELECT *, 'O' ROW_STATUS FROM DBO.GET_RESOURCEPOOL_SYSTEM_AREA( " +
                        iTeamID + ", " + iOrderId + ", " + iSystemId + ", " + iAreaCodeId + ", " + iObject_ID + ",  N'" + oTools.CompileSQL(sObjectType) + "')";
                    }
                    
                    // The CRWF query lists every stage of the team: stages that already have rows
                    // in TEMP_WF_START_RES for this object get one row per login, and the other
                    // stages get one row with empty login and user name.
                    if (iDynamicAssign == 1 && sFrmName == "CRWF")
                    {
                        saCommand[0] = "*, Select TSD.WF_TEAM_ID," +
			                              "      TSD.STAGE_ID, TSD.STAGE_NAME, UM.LOGIN_NAME, UM.USER_NAME,   NULL SEQUENCE, 0 SEND_MAIL,0 AS LOCK_SEQUENCE, 'O' ROW_STATUS,TSD.STAGE_TYPE " +
		                                    "FROM  WF_TEAM_STAGE_DET TSD LEFT JOIN  TEMP_WF_START_RES T   on TSD.stage_id =T.stage_id    LEFT JOIN USER_MSTR UM on UM.login_name = T.LOGIN_NAME WHERE T.OBJECT_ID=" + iObject_ID +
		                                   " and T.OBJECT_TYPE = N'" + oTools.CompileSQL(sObjectType.ToString()) + "' AND TSD.WF_TEAM_ID = "+iTeamID.ToString()+
                                           "  UNION " +
        "SELECT  WF_TEAM_STAGE_DET.WF_TEAM_ID, STAGE_ID,stage_name,'' as LOGIN_NAME, '' USER_NAME,  NULL SEQUENCE, 0 SEND_MAIL,0 LOCK_SEQUENCE, 'O' ROW_STATUS,STAGE_TYPE " +
"      FROM WF_TEAM_STAGE_DET where WF_TEAM_STAGE_DET.wf_team_id = " + iTeamID +
     " and stage_id not in(" +
                                    " SELECT " +
                                    "distinct TSD.STAGE_ID " +
" FROM  WF_TEAM_STAGE_DET TSD LEFT JOIN " +
 " TEMP_WF_START_RES T   on TSD.stage_id =T.stage_id    LEFT JOIN USER_MSTR UM on UM.login_name = T.LOGIN_NAME WHERE T.OBJECT_ID=" + iObject_ID +
		" and T.OBJECT_TYPE = N'" + oTools.CompileSQL(sObjectType.ToString()) + "' " +
		" AND TSD.WF_TEAM_ID = " + iTeamID.ToString() +
		" )";
                    }
                    else
                    {
                        Nucleus_GateWay.cWorkFlow oGWworkflow = new Nucleus_GateWay.cWorkFlow(ref oTools);
                        int iObjID = -1;
                        // Type codes not listed here leave iObjID at -1; "DCN"/"CN" and "DCR"/"CR"
                        // map to the same values.
                        if (sObjectType == "DOC")
                            iObjID = 0; //Wrench.DocumentMgt.OPCODE.OP_DOC_START;
                        else if (sObjectType == "TSK")
                            iObjID = 1; // Wrench.TaskMgt.OPCODE.OP_TASK_START;
                        else if (sObjectType == "MOM")
                            iObjID = 21; // Wrench.MOMMgt.OPCODE.OP_START
                        else if (sObjectType == "DCN")
                            iObjID = 4; // Wrench.ChangeMgt.OPCODE.OP_CHANGE_START;
                        else if (sObjectType == "DCR")
                            iObjID = 3; //Wrench.ChangeMgt.OPCODE.OP_REQUEST_START;
                        else if (sObjectType == "CN")
                            iObjID = 4; // Wrench.ChangeMgt.OPCODE.OP_CHANGE_START;
                        else if (sObjectType == "CR")
                            iObjID = 3; //Wrench.ChangeMgt.OPCODE.OP_REQUEST_START;
                        else if (sObjectType == "PRT")
                            iObjID = 2; //Wrench.ProcedureMgt.OPCODE.OP_PROC_START;
                        else if (sObjectType == "BOM")
                            iObjID = 502; //Wrench.BOMMgt.OPCODE.OP_SAVE_START_BOM_DET
                        else if (sObjectType == "TRANSM")
                            iObjID = 13; //Wrench.TransmittalMgt.OPCODE.OP_RCU_WF_START;
						// Rows returned in dsUsersResource are used in place of the query result
						// further down; the order query is still built so that GetData gets a
						// valid first command.
						if (oGWworkflow.GetWFresources(iObject_ID, iObjID, iTeamID, ref dsUsersResource, true, ref sMessage) == Shared.NucleusEnumerators.ReturnCode_Nucleus.Executed)
						{							
							saCommand[0] = "*, SELECT *, 'O' ROW_STATUS FROM DBO.GET_RESOURCEPOOL_ORDER( " +
									iTeamID + ", " + iOrderId + ", " + iObject_ID + ",  N'" + oTools.CompileSQL(sObjectType) + "')";
						}
					}
                    // Second query, built on every path: direct stage logins and group members for
                    // the team, limited to users with USERDISABLED = 0, each marked with the fixed
                    // CRITERIA text, IS_CRITERIA 0 and ROW_STATUS 'O'.
                    saCommand[1] = "*, SELECT TRD.WF_TEAM_ID,TRD.STAGE_ID,TSD.STAGE_NAME,TRD.LOGIN_NAME,UM.USER_NAME,'Do not block progress and closure' AS CRITERIA,0 AS IS_CRITERIA,'O' ROW_STATUS " +
                        " FROM WF_TEAM_CC_RES_DET TRD " +
                        " INNER JOIN WF_TEAM_STAGE_DET TSD on TSD.stage_id = TRD.stage_id " +
                        " and TSD.wf_team_id = TRD.wf_team_id " +
                        " INNER JOIN USER_MSTR UM on UM.login_name = TRD.login_name " +
                        " where TRD.wf_team_id =" + iTeamID + "and UM.USERDISABLED = 0 " +
                        " UNION " +
                        " Select TRG.WF_TEAM_ID,TRG.STAGE_ID,STAGE_NAME,UIG.LOGIN_NAME, UM.USER_NAME,'Do not block progress and closure' AS CRITERIA,0 AS IS_CRITERIA,'O' ROW_STATUS" +
                        " from WF_TEAM_STAGE_CC_RES_GROUP TRG " +
                        " join USERS_IN_GROUP UIG on  TRG.GROUP_CODE = UIG.GROUP_CODE " +

                        " INNER join WF_TEAM_STAGE_DET TSD " +
                        " on TSD.stage_id = TRG.stage_id " +
                        " and TSD.wf_team_id = TRG.wf_team_id " +

                        " INNER join user_mstr UM on UM.login_name = UIG.login_name " +
                        " where TRG.wf_team_id =" + iTeamID + "and UM.USERDISABLED = 0 ";					
				}

				// Discards any preset data that did not qualify for the shortcut above.
				oDsUsersGroups = new DataSet();
				iStatus = oTools.GetData(oTools.Native, saCommand, ref oDsUsersGroups, ref sMessage);
				if (iStatus == -1 || oDsUsersGroups == null || oDsUsersGroups.Tables.Count == 0) 
					return;

                // Supports one user belonging to multiple groups.

                DataTable dtTemp = new DataTable();
                // Clone copies only the columns, so dtTemp starts empty and collects the rows kept
                // by the loop below.
                dtTemp = oDsUsersGroups.Tables[0].Clone();

                string SPrevious = "";
                string sStageID = "";
                

                if (dsUsersResource != null && dsUsersResource.Tables.Count > 0 && dsUsersResource.Tables[0].Rows.Count > 0)
                {
                    // Gateway rows replace the whole queried set. If dsUsersResource has a single
                    // table, the second query's table is dropped with it and oDsCCUsers stays
                    // empty.
                    oDsUsersGroups = dsUsersResource.Copy();
                }

                // Collapses duplicate (LOGIN_NAME, STAGE_ID) rows, which appear when one user
                // reaches a stage through several groups. Matches are skipped by comparing
                // against the previous login and stage and against rows already kept, so only the
                // first row of each group is kept.
                for (int i = 0; i < oDsUsersGroups.Tables[0].Rows.Count; i++)
				{
                    // Null logins become empty strings so the Select filters below can match them
                    // with LOGIN_NAME=''.
                    if (oDsUsersGroups.Tables[0].Rows[i]["LOGIN_NAME"] == DBNull.Value) 
                        oDsUsersGroups.Tables[0].Rows[i]["LOGIN_NAME"] = string.Empty;

                    // Finds every row with the same login and stage, row i included; drNew[0] is
                    // the first of them in table order.
                    DataRow[] drNew = oDsUsersGroups.Tables[0].Select(
                        "LOGIN_NAME='" + oTools.CompileSQL(oDsUsersGroups.Tables[0].Rows[i]["LOGIN_NAME"].ToString()) +
                        "'AND STAGE_ID=" + Convert.ToInt32(oDsUsersGroups.Tables[0].Rows[i]["STAGE_ID"].ToString()));

                    // A pair is kept only if it differs from the last kept pair and is not already
                    // in dtTemp. The first check skips adjacent repeats without a lookup, and the
                    // second catches repeats that are not next to each other.
                    if ((SPrevious != drNew[0]["LOGIN_NAME"].ToString().Trim() || sStageID != drNew[0]["STAGE_ID"].ToString()) &&
                        dtTemp.Select("LOGIN_NAME='" + oTools.CompileSQL(drNew[0]["LOGIN_NAME"].ToString()) +
                        "' AND STAGE_ID=" + Convert.ToInt32(drNew[0]["STAGE_ID"].ToString())).Length == 0)
                    {
                        SPrevious = drNew[0]["LOGIN_NAME"].ToString();
                        sStageID = drNew[0]["STAGE_ID"].ToString();

                        if (drNew.Length > 1)
                        {
                            // Duplicates keep the smallest SEQUENCE. Example: one user reaches
                            // stage 5 through two groups with SEQUENCE 3 and 1, so the kept row
                            // gets 1. The value is written into the source row before it is
                            // imported.
                            drNew[0]["SEQUENCE"] = oDsUsersGroups.Tables[0].Compute("MIN(SEQUENCE)", "LOGIN_NAME='" + oTools.CompileSQL(SPrevious) + "'" +
                        "AND STAGE_ID=" + sStageID);
                        }

                        dtTemp.ImportRow(drNew[0]);
                        // Marks the imported row unchanged so the dataset does not treat it as a
                        // pending insert.
                        dtTemp.AcceptChanges();
                    }

                }

                if (dtTemp != null && dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("ROW_STATUS"))
                {
                    // Rows from the gateway may have no status; blank or null ROW_STATUS becomes
                    // 'O' so the status filters used later match them.
                    DataRow[] dArRes = dtTemp.Select("ROW_STATUS IS NULL OR ROW_STATUS=''");

                    if (dArRes != null && dArRes.Length != 0)
                    {
                        for (int i = 0; i < dArRes.Length; i++)
                        {
                            dArRes[i]["ROW_STATUS"] = "O";
                        }
                        dtTemp.AcceptChanges();
                    }
                }

                if (oDsUsersGroups != null && oDsUsersGroups.Tables.Count > 1 )
                {
                    // The copy includes the table 0 rows before de-duplication. Removing table 1
                    // afterwards leaves the grid dataset with the resource table only when there
                    // were exactly two tables.
                    oDsCCUsers = oDsUsersGroups.Copy();
                    oDsUsersGroups.Tables.Remove(oDsUsersGroups.Tables[1]);
                }

                // With no rows kept, the original table 0 stays in place.
                if (dtTemp.Rows.Count > 0)
                {
                    oDsUsersGroups.Tables.Remove(oDsUsersGroups.Tables[0]);
                    oDsUsersGroups.Tables.Add(dtTemp);
                }              

				// Numbers the rows 1..n in table order; SetGrids renumbers the same way after each
				// add.
				oDsUsersGroups.Tables[0].Columns.Add("ROW_NUM",Type.GetType("System.Int32"));
                iSeqCount = 1;
                foreach (DataRow oRow in oDsUsersGroups.Tables[0].Rows)
				{
                    oRow["ROW_NUM"] = iSeqCount++;
				}
				oDsUsersGroups.AcceptChanges();

				xtlResource.KeyFieldName = "ROW_NUm";
				xtlResource.DataSource = oDsUsersGroups.Tables[0].DefaultView;
				xtlResource.Refresh();

				// Registers this form with CWEIManager under the executing module's name and the
				// form name; any message it returns goes into sCWEIMessage.
				Shared.CWEIManager oCWEIManager = new Shared.CWEIManager(ref oTools);
				object oForm = this;
				string sCWEIMessage = string.Empty;
				oCWEIManager.Initialise(Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oForm, ref sCWEIMessage);
			}
			catch (Exception oException)
			{				
				// After a failed load, OK and Add User are disabled so nothing is written from
				// partial data.
				iStatus = -1;
				ShowMessage(oException.Message);
				btnOK.Enabled = false;				
				btnAddUser.Enabled = false;
				try
				{
					oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
				}
				catch {}
			}
			oTools.Msg();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DataSet oDsTmp = new DataSet();
			DataTable oSegTable, oDtTable;
			string[] saCommand;
			string sMessage = String.Empty;
			int iIdentifier = 0;
			int iStatus = -1;

			try
			{
                cWorkFlow oCWorkFlow = new cWorkFlow(ref oTools);

                // With no bound rows, nothing is deleted or inserted and only the second-table
                // step below can run.
                if (oDsUsersGroups != null && oDsUsersGroups.Tables.Count > 0 && oDsUsersGroups.Tables[0].Rows.Count > 0)
                {
                    oDtRes = oDsUsersGroups.Tables[0];
                    int iCommand = 0;
                    // One DELETE plus at most one INSERT per row. Example: 4 rows give 5 slots;
                    // rows skipped for blank login or 'D' status leave trailing empty slots.
                    saCommand = new string[oDsUsersGroups.Tables[0].Rows.Count + 1];
                    string[] sMessageArray = new string[oDsUsersGroups.Tables[0].Rows.Count + 1];

                    if (oDtObjects != null && oDtObjects.Rows.Count > 0)
                    {
                        foreach (DataRow odr in oDtObjects.Rows)
                        {
                            iCommand = 0;

                            // Overwrites the iObject_ID and sObjectType fields, so after the loop
                            // they hold the last object's values, which InsertAssignTempDetails
                            // then receives.
                            int.TryParse(odr["OBJECT_ID"].ToString(), out iObject_ID);
                            sObjectType = odr["S_OBJECT_TYPE"].ToString();

                            // Existing start rows for the object are deleted first, so the INSERTs
                            // that follow replace them rather than add to them.
                            saCommand[iCommand] = "DELETE FROM TEMP_WF_START_RES WHERE OBJECT_TYPE = N'" +
                                    oTools.CompileSQL(sObjectType) + "' AND OBJECT_ID =" + iObject_ID;
                            iCommand++;

                            // This filter also keeps rows whose ROW_STATUS is null; the
                            // single-object filter below leaves them out, because comparing null
                            // with 'D' is not true.
                            DataRow[] arrWFres = oDsUsersGroups.Tables[0].Select(" ROW_STATUS <> 'D' OR ROW_STATUS IS NULL");

                            foreach (DataRow odrWF in arrWFres)
                            {
                                // Stage placeholder rows with an empty login are not written.
                                if (odrWF["LOGIN_NAME"].ToString().Trim() != string.Empty)
                                {
                                    saCommand[iCommand] = "INSERT INTO TEMP_WF_START_RES (OBJECT_TYPE, OBJECT_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, SEND_MAIL, LOCK_SEQUENCE) " +
                                    " VALUES ( N'" + oTools.CompileSQL(sObjectType) + "'," + iObject_ID + "," + odrWF["STAGE_ID"].ToString() +
                                    ", N'" + oTools.CompileSQL(odrWF["LOGIN_NAME"].ToString()) + "'," + (odrWF["SEQUENCE"] == System.DBNull.Value ? "NULL" : odrWF["SEQUENCE"].ToString()) +
                                    "," + (odrWF["SEND_MAIL"] == System.DBNull.Value ? "NULL" : odrWF["SEND_MAIL"].ToString()) +
                                    "," + (odrWF["LOCK_SEQUENCE"].ToString() + ")");

                                    iCommand++;
                                }
                            }

                            // iStatus is overwritten for each object, so the check after the loop
                            // sees only the last object's result.
                            iStatus = oTools.ExecuteSQL(oTools.Native, saCommand, ref sMessageArray, ref sMessage);
                        }
                    }
                    else
                    {
                        saCommand[iCommand] = "DELETE FROM TEMP_WF_START_RES WHERE OBJECT_TYPE = N'" +
                                    oTools.CompileSQL(sObjectType) + "' AND OBJECT_ID =" + iObject_ID;
                        iCommand++;

                        DataRow[] arrWFres = oDsUsersGroups.Tables[0].Select(" ROW_STATUS <> 'D' ");

                        foreach (DataRow odrWF in arrWFres)
                        {
                            if (odrWF["LOGIN_NAME"].ToString().Trim() != string.Empty)
                            {
                                saCommand[iCommand] = "INSERT INTO TEMP_WF_START_RES (OBJECT_TYPE, OBJECT_ID, STAGE_ID, LOGIN_NAME, SEQUENCE, SEND_MAIL, LOCK_SEQUENCE) " +
                                " VALUES ( N'" + oTools.CompileSQL(sObjectType) + "'," + iObject_ID + "," + odrWF["STAGE_ID"].ToString() +
                                ", N'" + oTools.CompileSQL(odrWF["LOGIN_NAME"].ToString()) + "'," + (odrWF["SEQUENCE"] == System.DBNull.Value ? "NULL" : odrWF["SEQUENCE"].ToString()) +
                                "," + (odrWF["SEND_MAIL"] == System.DBNull.Value ? "NULL" : odrWF["SEND_MAIL"].ToString()) +
                                "," + (odrWF["LOCK_SEQUENCE"].ToString() + ")");

                                iCommand++;
                            }
                        }

                        iStatus = oTools.ExecuteSQL(oTools.Native, saCommand, ref sMessageArray, ref sMessage);
                    }

                    // Throwing skips the second-table step and DialogResult, so the dialog stays
                    // open with its error shown.
                    if (iStatus != 1) throw new Exception(sMessage);
                }

                // Only the second-table rows kept by Load are passed here; a failure shows its
                // message but OK still completes.
                if (oDsCCUsers != null && oDsCCUsers.Tables.Count > 1 && oDsCCUsers.Tables[1].Rows.Count > 0)
                {

                    iStatus = oCWorkFlow.InsertAssignTempDetails(ref oDsCCUsers, true, sObjectType, iObject_ID, iTeamID, ref sMessage);
				if (iStatus != 1 && sMessage.Length > 0)
					System.Windows.Forms.MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        
                }

                // The caller reads this result after the form is hidden.
                DialogResult = DialogResult.OK;

				this.Hide();
			}
			catch(Exception oException)
			{
				MessageBox.Show(oException.Message, oTools.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Asterisk);	
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Cancel only hides the dialog; nothing is written to the database.
				DialogResult = DialogResult.Cancel;

				this.Hide();
			}
			catch (Exception oException)
			{
				try
				{
					oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
				}
				catch {}
			}
		}

		private void ShowMessage(string sMessage)
		{
			MessageBox.Show(sMessage, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void btnAddUser_Click(object sender, System.EventArgs e)
		{
			ShowAddUser();
		}

		private void ShowAddUser()
		{
			int iStatus = 1;
			int iStageId = 0; 
            int iSeqCount = 1;			
			string sMessage = "";
			string sStageName = "";
			string sLoginName = "";
            // Status text and wait cursor are set first; the early returns below and the finally
            // block restore both.
            oTools.Msg(WMsg.GetMessage("M_16939"));
			Cursor.Current = Cursors.WaitCursor;
			DataSet dsUsers=new DataSet();		
			DataTable dtUsersGrid,dtGridAdd;
			DataSet dstmp1;
			Enumerators.ObjectType iOType = Enumerators.ObjectType.WF_TEAM;

			// Needs exactly one selected node, whose stage is the one being edited.
			if (xtlResource.Nodes.Count < 1 || xtlResource.Selection.Count != 1)
			{
				oTools.Msg();
				Cursor.Current = Cursors.Default;
				return;
			}

			try
			{
				iStageId = Convert.ToInt32(xtlResource.Selection[0]["STAGE_ID"].ToString());
				sStageName = xtlResource.Selection[0]["STAGE_NAME"].ToString().Trim();
				sLoginName = xtlResource.Selection[0]["LOGIN_NAME"].ToString().Trim();
				
			}
			catch (Exception oException)
			{
				ShowMessage(oException.Message);
				try
				{
					oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
				}
				catch { }
				oTools.Msg();
				Cursor.Current = Cursors.Default;
				return;
			}

			// Works on a copy so oDsUsersGroups changes only after the whole merge succeeds, at
			// the end of the try block.
			dstmp1 = oDsUsersGroups.Copy();
			// dtUsersGrid holds only the selected stage's rows. Its key is dropped and team/stage
			// allow nulls so rows returned by the search can lack them.
			dstmp1.Tables[0].DefaultView.RowFilter = "STAGE_ID = " + iStageId.ToString();
			dtUsersGrid = dstmp1.Tables[0].DefaultView.ToTable();
			dtUsersGrid.PrimaryKey = null;
			dtUsersGrid.Columns["WF_TEAM_ID"].AllowDBNull = true;
			dtUsersGrid.Columns["STAGE_ID"].AllowDBNull = true;
			if (dtUsersGrid.Columns.Contains("ROW_NUM"))
			{
				dtUsersGrid.Columns.Remove("ROW_NUM");
			}
			// With an empty login selected, the stage's first row is removed so the empty
			// placeholder is not passed to the search.
			if (sLoginName == "")
			{
				dtUsersGrid.Rows.RemoveAt(0);
			}
			dsUsers.Tables.Add(dtUsersGrid);

					try
					{
						CommonSearch oCommonSearch = new CommonSearch(ref oTools) ;
                        if (sObjectType == "TSK")
                        {
                            iOType = Enumerators.ObjectType.Task;
                        }
                        else if (sObjectType == "DOC")
                        {
                            iOType = Enumerators.ObjectType.Doc;
                        }
                        else
                            iOType = Enumerators.ObjectType.MOM;
					
                        // Offer external users in 'Add User' when the stage type is External
                        if (dsUsers.Tables.Count > 0 && dsUsers.Tables[0].Rows.Count > 0 && dsUsers != null)
                        {
                            if (dsUsers.Tables[0].Rows[0]["STAGE_TYPE"].ToString() == "3")
                            {
                                oCommonSearch.IUserOrigin = 0;
                            }
                            else
                            {
                                oCommonSearch.IUserOrigin = 1;
                            }
                        }
                        else
                        {
                            oCommonSearch.IUserOrigin = 1;
                        }
                        // dsUsers goes in with the stage's current users and comes back holding
                        // the edited list for the stage.
                        iStatus = oCommonSearch.Get_SelectUsers(iOType, iObject_ID, iOrderId, ref dsUsers, ref sMessage);
                        if (iStatus != 1)
                        {
                            ShowMessage(sMessage);
                            return;
                        }

						// An empty result leaves the grid and oDsUsersGroups unchanged.
						if (dsUsers == null || dsUsers.Tables.Count == 0 || dsUsers.Tables[0].Rows.Count == 0) 
						{
							ShowMessage(oTools.GetMessage(WMsg.GetMessage("M_4105"), 2214011, true));
							return;
						}
                        dsUsers.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                        // Deleted rows are removed, but at least one row is always left in the
                        // table. Example: 3 rows all 'D' give n = 1, so two are removed and one
                        // stays. With 3 rows of which 2 are 'D', both are removed. SetGrids later
                        // turns a remaining 'D' row into an empty placeholder.
                        if (dsUsers.Tables[0].Rows.Count > 1)
                        {
                            DataRow[] drDelete = dsUsers.Tables[0].Select("ROW_STATUS = 'D'");

                            if (drDelete != null && drDelete.Length != 0)
                            {
                                int n = 0;
                                if (drDelete.Length == dsUsers.Tables[0].Rows.Count)
                                    n = drDelete.Length - 2;
                                else
                                    n = drDelete.Length - 1;

                                for (int i = 0; i <= n; i++)
                                    dsUsers.Tables[0].Rows.Remove(drDelete[i]);
                                
                                dsUsers.AcceptChanges();
                            }
                        }


                        // IDENTIFIER is dropped, presumably so the columns line up with the grid
                        // table for the Merge below.
                        if (dsUsers.Tables[0].Columns.Contains("IDENTIFIER"))
                        {
                            dsUsers.Tables[0].Columns.Remove("IDENTIFIER");
                        }
                        
                        if (!dsUsers.Tables[0].Columns.Contains("ROW_NUM"))
                        {
                            dsUsers.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
                        }

                        if (!dstmp1.Tables[0].Columns.Contains("ROW_NUM"))
                        {
                            dstmp1.Tables[0].Columns.Add("ROW_NUM", Type.GetType("System.Int32"));
                        }

                        // New rows are numbered after the current highest ROW_NUM across all
                        // stages; an empty maximum, when no row has a number, starts at 1.
                        // Example: max 7 gives the added rows 8, 9 and so on. SetGrids renumbers
                        // them later anyway.
                        if (dstmp1.Tables[0].Compute("Max(ROW_NUM)", "").ToString() == "")
                        {
                            iSeqCount = 1;
                        }
                        else
                            iSeqCount = Convert.ToInt32(dstmp1.Tables[0].Compute("Max(ROW_NUM)", "").ToString().Trim()) + 1;
                        
                        foreach (DataRow dr in dsUsers.Tables[0].Rows)
                        {
                            dr["ROW_NUM"] = iSeqCount++;
                        }

                        // dtGridAdd holds every other stage's rows, and the selected stage's new
                        // list is merged into it.
                        dstmp1.Tables[0].DefaultView.RowFilter = " STAGE_ID <> " + iStageId;
                        dtGridAdd = dstmp1.Tables[0].DefaultView.ToTable();

                        // to add primary keys columns
                        foreach (DataRow dr in dsUsers.Tables[0].Rows)
                        {
                            // Fills team, stage, name, SEND_MAIL and LOCK_SEQUENCE where the
                            // search left them blank, so the key columns set below have values.
                            if (dr["WF_TEAM_ID"].ToString().Trim() == "")
                            {
                                dr["WF_TEAM_ID"] = iTeamID;
                            }
                            if (dr["STAGE_ID"].ToString().Trim() == "")
                            {
                                dr["STAGE_ID"] = iStageId;
                            }
                            if (dr["STAGE_NAME"].ToString().Trim() == "")
                            {
                                dr["STAGE_NAME"] = sStageName;
                            }
                            if (dr["SEND_MAIL"].ToString().Trim() == "")
                            {
                                dr["SEND_MAIL"] = 0;
                            }
                            if (dr["LOCK_SEQUENCE"].ToString().Trim() == "")
                            {
                                dr["LOCK_SEQUENCE"] = 0;
                            }
                        }

                        dsUsers.Tables[0].AcceptChanges();
                        dtGridAdd.AcceptChanges();

                        foreach (DataRow dr in dtGridAdd.Rows)
                        {
                            // Null or empty logins become "-1" for the merge, because LOGIN_NAME
                            // is part of the primary key set below and a key column cannot hold
                            // null.
                            if (dr["LOGIN_NAME"].ToString().Trim() == "")
                            {
                                dr["LOGIN_NAME"] = "-1";
                            }
                        }

                        dtGridAdd.AcceptChanges();

                        dtGridAdd.PrimaryKey = new DataColumn[] { dtGridAdd.Columns["WF_TEAM_ID"], 
                                                                dtGridAdd.Columns["STAGE_ID"], 
                                                                dtGridAdd.Columns["LOGIN_NAME"]};
                        
                        dsUsers.Tables[0].PrimaryKey = new DataColumn[] {dsUsers.Tables[0].Columns["WF_TEAM_ID"], 
                                                                    dsUsers.Tables[0].Columns["STAGE_ID"], 
                                                                    dsUsers.Tables[0].Columns["LOGIN_NAME"]};

                        // Rows whose (team, stage, login) match an existing row are merged into
                        // it, and the rest are appended, so the edited stage's rows end up after
                        // the other stages in table order.
                        dtGridAdd.Merge(dsUsers.Tables[0],true);
                        dtGridAdd.AcceptChanges();

                        dtGridAdd.PrimaryKey = null;
                        dtGridAdd.Columns["LOGIN_NAME"].AllowDBNull = true;

                        // Undoes the "-1" marker; these placeholders now hold null logins, not
                        // empty strings, and are given ROW_STATUS 'O'.
                        foreach (DataRow dr in dtGridAdd.Rows)
                        {
                            if (dr["LOGIN_NAME"].ToString().Trim() == "-1")
                            {
                                dr["LOGIN_NAME"] = System.DBNull.Value;
                                dr["ROW_STATUS"] = "O";
                            }
                        }

                        dtGridAdd.AcceptChanges();

                        dstmp1.Tables.Remove(dstmp1.Tables[0]);
                        dstmp1.Tables.Add(dtGridAdd);
                        // The grid dataset is replaced only here, after every step above has
                        // succeeded.
                        oDsUsersGroups = dstmp1;
                        SetGrids();
                    }
					catch (Exception oException)
					{
						ShowMessage(oException.Message);
						try
						{
							oTools.ErrorLog(oException.ToString(), oException.Message, "", this.Name, "Workflow");
						}
						catch {}
					}
					finally
					{
						oTools.Msg();
						Cursor.Current = Cursors.Default;
					}
		}


		private void SetGrids()
		{
            int iSeqCount = 1;
			// Without a team the grid is neither rebound nor cleared.
			if (iTeamID < 1)
				return;
			if (oDsUsersGroups != null && oDsUsersGroups.Tables.Count > 0 && oDsUsersGroups.Tables[0].Rows.Count > 0)
			{
				if (!oDsUsersGroups.Tables[0].Columns.Contains("ROW_NUM"))
				{
					oDsUsersGroups.Tables[0].Columns.Add("ROW_NUM",Type.GetType("System.Int32"));
				}
                iSeqCount = 1;
                foreach (DataRow drRow in oDsUsersGroups.Tables[0].Rows)
				{
					drRow["ROW_NUM"] = iSeqCount++;			
					// A deleted row is turned into an empty placeholder with status 'O', so its
					// stage still shows a row and btnOK_Click writes no INSERT for it.
					if (drRow["ROW_STATUS"].ToString() == "D")
                    {
                        drRow["LOGIN_NAME"] = string.Empty;
                        drRow["USER_NAME"] = string.Empty;
                        drRow["ROW_STATUS"] = "O";
                    }

				}
				xtlResource.KeyFieldName= "ROW_NUm";
				xtlResource.DataSource= oDsUsersGroups.Tables[0].DefaultView;
				xtlResource.Refresh();
			}
			else 
			{
				// With no rows the grid is unbound, not shown empty.
				xtlResource.DataSource = null; 
				xtlResource.Refresh(); 
			}
		}

		private void frmRunAssignUsers_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e)
		{			
		}

        private void xtlResource_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Shift on its own arms the shift-double-click; Shift with Alt or Control
                // clears it.
                if (!e.Alt && !e.Control && e.Shift)
                {
                    bShift = true;
                }
                else
                {
                    bShift = false;
                }
            }
            catch (System.Exception oExp)
            {
                try
                {
                    oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "Workflow");
                }
                catch
                { }

                return;
            }

        }

        private void xtlResource_KeyUp(object sender, KeyEventArgs e)
        {
                try
                {
                    // Any key release clears the flag, so the double-click must happen while Shift
                    // is still held.
                    bShift = false;
                } 
                catch
                { }
        }

        // Remembers the last mouse-down arguments for double-click handling.
        private void xtlResource_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                oMEA = e;
            }
            catch
            { }
        }
        #region ToolTipController
        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                string sToolTipText = string.Empty;
                // Only login and user-name cells of the resource grid get a tooltip; every other
                // area keeps e.Info unchanged.
                if (e.SelectedControl == xtlResource)
                {
                    TreeList xtlWF = (TreeList)e.SelectedControl;
                    TreeListHitInfo oTI = xtlWF.CalcHitInfo(e.ControlMousePosition);
                    if (oTI.HitInfoType == HitInfoType.Cell)
                    {
                        System.Object objectInfo = new TreeListCellToolTipInfo(oTI.Node, oTI.Column, null);

                        if ((oTI.Column == StageResUserName) || (oTI.Column == ResLoginName))
                        {
                            sToolTipText = WMsg.GetMessage("M_16919");
                            e.Info = new ToolTipControlInfo(objectInfo, sToolTipText);
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        private void xtlResource_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // No mouse-down has been recorded yet, so there is no position to test.
                if (oMEA == null) return;

                // Nominate the control and determine the click position. Notice how view's display coordinates are used. 
                TreeListHitInfo oInfo;
                Point oPoint = new Point(oMEA.X, oMEA.Y);
                  oInfo = xtlResource.CalcHitInfo(oPoint);
                if (oInfo == null) return;

                // Then, check whether a node is hit and only then continue. 
                if (oInfo.HitInfoType != HitInfoType.Cell) return;

                if (xtlResource.Selection.Count != 1) return;


                // At last, determine which button is double-clicked and show the required message. 
                if ((oMEA.Clicks == 2) && (oMEA.Button == MouseButtons.Left))
                {
                    if (bShift)
                    {
                        if ((oInfo.Column.FieldName == "LOGIN_NAME" || oInfo.Column.FieldName == "USER_NAME"))
                        {
                            string s1 = xtlResource.Selection[0]["LOGIN_NAME"].ToString();
                            if (s1 != null && s1.ToString().Trim() != string.Empty)
                            {
                                // The details dialog opens only for a non-empty login. The message
                                // below is shown and the flag cleared even when the login is
                                // empty.
                                Utilities.frmBasicDetails oUserDetails = new Utilities.frmBasicDetails(ref oTools, s1);
                                oUserDetails.ShowDialog();
                            }
                            MessageBox.Show(WMsg.GetMessage("M_2709"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            bShift = false;
                        }
                    }
                }
            }
            catch (System.Exception oExp)
            {
                try
                {
                    oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "Workflow");
                }
                catch
                { }

                return;
            }
        }
	}
}
