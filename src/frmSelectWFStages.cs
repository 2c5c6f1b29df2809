/*
 * Shows workflow team stages from the database in a grid grouped by team name, pre-selects a stage
 * that matches the name and team passed in, and returns the chosen row through the public DataSet.
 * The constructors only store the caller's arguments. Load runs FillDetails, which queries two
 * result tables, binds one of them, writes the passed mode and routing flag into the matching
 * rows, and adds an empty copy of the first table's columns to the result DataSet. OK and
 * double-click both go through GetSelectedStage, which copies the focused row into that table and
 * hides the form. Cancel replaces the result with an empty DataSet.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Shared;
using DevExpress.XtraEditors;
using Lassalle.Flow;
using System.Collections.Generic;
namespace Workflow
{
	/// <summary>
	/// Screen to select the stages in the workflow
	/// </summary>
	public class frmSelectWFStages : System.Windows.Forms.Form
	{
		#region Members
		/// <summary>
		/// Result read by the caller after the form hides. FillDetails replaces the instance passed
		/// to the constructor, so callers must read this field rather than their own reference.
		/// After OK it holds one table with one row; after Cancel it holds no tables.
		/// </summary>
		public DataSet oDsSelectedStages;
		
		private Shared.Tools oTools;
		/// <summary>
		/// Filled by GetData with one table per SQL string. Table 0 comes from the team- and
		/// module-filtered query, and table 1 from the broader query.
		/// </summary>
		private DataSet oDsStages;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private DevExpress.XtraGrid.GridControl gcAvailableStages;
		private DevExpress.XtraGrid.Columns.GridColumn gclWFTId;
        private DevExpress.XtraGrid.Columns.GridColumn gclTeamName;
		private DevExpress.XtraGrid.Columns.GridColumn gclStageName;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private DevExpress.XtraGrid.Columns.GridColumn gdMode;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rpiCmb;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rICEApplyOnRouting;
        DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gcApplyOnRouting;
        private DevExpress.XtraGrid.Columns.GridColumn gcID;
		/// <summary>
		/// A value of 1 hides the mode and routing columns. It also drops the team filter from the
		/// second query and always binds table 1.
		/// </summary>
		private int iSfromCheckList =0 ;
		/// <summary>
		/// The SQL team filter is added only when this is greater than 1, but row matching uses it
		/// when it is greater than 0. Example: with 1, no SQL filter is added, but both queries
		/// exclude team 1, so the match on WF_TEAM_ID=1 finds nothing.
		/// </summary>
		private int iWFTeamId = -1 ;
		private string sStageName = string.Empty;
		/// <summary>
		/// A value of 0 turns the matched rows' WF_STAGE_MODE into "Entry". Any other value keeps
		/// the queried "Exit".
		/// </summary>
		private int iStageMode = -1;
		/// <summary>
		/// Written as-is into APPLY_ONLY_WHILE_ROUTING on every matched row.
		/// </summary>
		private int iApplyOnSending = -1 ;
		private bool isRemovedStages = false ;
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves iSfromCheckList at 0, so the form runs in normal mode.
		/// </summary>
		public  frmSelectWFStages(ref Shared.Tools roTools,int iWFTID, string rsStageName, int riStageMode,int riApply,ref DataSet roDsStages)
		{
			this.oTools = roTools;
			this.oDsSelectedStages = roDsStages ;
			this.iWFTeamId = iWFTID ;
			this.sStageName = rsStageName;
			this.iStageMode = riStageMode;
			this.iApplyOnSending = riApply;
			InitializeComponent();
		}
         /// <summary>
         /// The same as the other constructor, but it also sets the checklist flag.
         /// </summary>
         public frmSelectWFStages(ref Shared.Tools roTools, int iWFTID, string rsStageName, int riStageMode, int riApply, ref DataSet roDsStages, int iSfromChklist)
		{
			this.oTools = roTools;
			this.oDsSelectedStages = roDsStages ;
			this.iWFTeamId = iWFTID ;
			this.sStageName = rsStageName;
			this.iStageMode = riStageMode;
			this.iApplyOnSending = riApply;
			this.iSfromCheckList = iSfromChklist;
			InitializeComponent();
		}
		#endregion
	
		#region Initialize Components
        private System.ComponentModel.IContainer components = null;
		#region Windows Form Designer generated code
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
		/// Binds the grid to the stage columns, groups and sorts rows by team name, and stores the
		/// routing check box as 1 or 0. It wires up double-click, check-state and Load handlers.
		/// The Cancel button also sets DialogResult to Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectWFStages));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gcAvailableStages = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gclStageName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gdMode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rpiCmb = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.gcApplyOnRouting = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rICEApplyOnRouting = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.gclWFTId = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gclTeamName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gcID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.gcAvailableStages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiCmb)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rICEApplyOnRouting)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
            
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// gcAvailableStages
			// 
			resources.ApplyResources(this.gcAvailableStages, "gcAvailableStages");
			gridLevelNode1.RelationName = "Level1";
			this.gcAvailableStages.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
			this.gcAvailableStages.MainView = this.gridView1;
			this.gcAvailableStages.Name = "gcAvailableStages";
			this.gcAvailableStages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpiCmb,
            this.rICEApplyOnRouting});
			this.gcAvailableStages.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			this.gcAvailableStages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gcAvailableStages_MouseDoubleClick);
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gclStageName,
            this.gdMode,
            this.gcApplyOnRouting,
            this.gclWFTId,
            this.gclTeamName,
            this.gcID});
			this.gridView1.GridControl = this.gcAvailableStages;
			this.gridView1.GroupCount = 1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsMenu.EnableColumnMenu = false;
			this.gridView1.OptionsMenu.EnableFooterMenu = false;
			this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gclTeamName, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// gclStageName
			// 
			resources.ApplyResources(this.gclStageName, "gclStageName");
			this.gclStageName.FieldName = "STAGE_NAME";
			this.gclStageName.Name = "gclStageName";
			this.gclStageName.OptionsColumn.AllowEdit = false;
			this.gclStageName.OptionsColumn.AllowMove = false;

			// 
			// gdMode
			// 
			resources.ApplyResources(this.gdMode, "gdMode");
			this.gdMode.ColumnEdit = this.rpiCmb;
			this.gdMode.FieldName = "WF_STAGE_MODE";
			this.gdMode.Name = "gdMode";
			this.gdMode.OptionsColumn.AllowMove = false;
			// 
			// rpiCmb
			// 
			resources.ApplyResources(this.rpiCmb, "rpiCmb");
			this.rpiCmb.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("rpiCmb.Buttons"))))});
			this.rpiCmb.Items.AddRange(new object[] {
            resources.GetString("rpiCmb.Items"),
            resources.GetString("rpiCmb.Items1")});
			this.rpiCmb.Name = "rpiCmb";
			this.rpiCmb.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// gcApplyOnRouting
			// 
			resources.ApplyResources(this.gcApplyOnRouting, "gcApplyOnRouting");
			this.gcApplyOnRouting.ColumnEdit = this.rICEApplyOnRouting;
			this.gcApplyOnRouting.FieldName = "APPLY_ONLY_WHILE_ROUTING";
			this.gcApplyOnRouting.Name = "gcApplyOnRouting";
			this.gcApplyOnRouting.OptionsColumn.AllowMove = false;
			// 
			// rICEApplyOnRouting
			// 
			resources.ApplyResources(this.rICEApplyOnRouting, "rICEApplyOnRouting");
			this.rICEApplyOnRouting.Name = "rICEApplyOnRouting";
			this.rICEApplyOnRouting.ValueChecked = 1;
			this.rICEApplyOnRouting.ValueUnchecked = 0;
			this.rICEApplyOnRouting.CheckStateChanged += new System.EventHandler(this.rICEApplyOnRouting_CheckStateChanged);
			// 
			// gclWFTId
			// 
			resources.ApplyResources(this.gclWFTId, "gclWFTId");
			this.gclWFTId.FieldName = "WF_TEAM_ID";
			this.gclWFTId.Name = "gclWFTId";
			// 
			// gclTeamName
			// 
			resources.ApplyResources(this.gclTeamName, "gclTeamName");
			this.gclTeamName.FieldName = "WF_TEAM_NAME";
			this.gclTeamName.Name = "gclTeamName";
			// 
			// gcID
			// 
			resources.ApplyResources(this.gcID, "gcID");
			this.gcID.FieldName = "ID";
			this.gcID.Name = "gcID";
			this.gcID.OptionsColumn.AllowEdit = false;
			this.gcID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnOk);
			this.panel1.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.gcAvailableStages);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// frmSelectWFStages
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSelectWFStages";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmSelectWFStages_Load);
			((System.ComponentModel.ISupportInitialize)(this.gcAvailableStages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rpiCmb)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rICEApplyOnRouting)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
          
		}
		#endregion
        #endregion

		#region Events

		#region Form Load
		/// <summary>
		/// Any exception is shown in a message box and then logged. A failure inside the logging
		/// itself is ignored.
		/// </summary>
		private void frmSelectWFStages_Load(object sender, System.EventArgs e)
		{
			try
			{
				FillDetails();
				if(this.iSfromCheckList == 1)
				{
					this.gcApplyOnRouting.Visible = false;
					this.gdMode.Visible = false;
				}
				//Below code snippet is for CWEIManager 
				CWEIManager CW = null;
				object RefObject = null;
				// Passes the module file name, the form name and the form itself by reference to
				// CWEIManager.Initialise.
				CW = new CWEIManager(ref oTools);
				RefObject = this;
				string ToolSystemId = string.Empty;			
				if(CW.Initialise ( System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name,  ref RefObject, ref ToolSystemId ) !=  1 )
				{
					
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				try
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"", this.Name,"Workflow");
				}
				catch{}
			}
		}
		#endregion

		#region Private Methods
		private void FillDetails()
		{
			string[] sSQL = new string[2];
			int iRtvRes = -1;
			string sLastError = string.Empty;
			DataTable oDtRemovedStages = new DataTable();
			string sTeamCnd = string.Empty;
			try
			{
                
				// An empty condition means both queries return stages of every team except team 1.
				if(this.iWFTeamId>1)
				{
					sTeamCnd = " and T.WF_TEAM_ID="+this.iWFTeamId;
				}
				// Replaced here so each load starts from an empty result.
				oDsSelectedStages = new DataSet();
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Table 0 is limited to teams linked to module 1 in WF_MODULE_MANGER. Every row
                // starts as "Exit" with routing flag 0, and ROW_NUMBER gives each row a unique ID
                // within the table.
                sSQL[0] = "*, SELECT  ROW_NUMBER() OVER (ORDER BY T.WF_TEAM_ID) AS ID,  T.WF_TEAM_ID,WF_TEAM_NAME,TS.STAGE_ID,STAGE_NAME,'Exit' AS WF_STAGE_MODE, 0 AS APPLY_ONLY_WHILE_ROUTING  FROM WF_TEAM_MST T  INNER JOIN WF_TEAM_STAGE_DET TS ON T.WF_TEAM_ID=TS.WF_TEAM_ID  INNER JOIN WF_MODULE_MANGER WMM ON WMM.WF_TEAM_ID=T.WF_TEAM_ID  WHERE T.STATUS<>2 AND WMM.MODULE_ID=1 and T.WF_TEAM_ID<>1  "+sTeamCnd;
				// In checklist mode the second query ignores the team, so every active team's
				// stages are listed.
				if(this.iSfromCheckList == 1)
                    sSQL[1] = "*,select  ROW_NUMBER() OVER (ORDER BY T.WF_TEAM_ID) AS ID, T.WF_TEAM_ID,WF_TEAM_NAME,TS.STAGE_ID,STAGE_NAME,'Exit' AS WF_STAGE_MODE, 0 AS APPLY_ONLY_WHILE_ROUTING  from WF_TEAM_MST T INNER JOIN WF_TEAM_STAGE_DET TS ON T.WF_TEAM_ID=TS.WF_TEAM_ID WHERE T.STATUS<>2  and T.WF_TEAM_ID<>1  ";
				else
                    sSQL[1] = "*,select  ROW_NUMBER() OVER (ORDER BY T.WF_TEAM_ID) AS ID, T.WF_TEAM_ID,WF_TEAM_NAME,TS.STAGE_ID,STAGE_NAME,'Exit' AS WF_STAGE_MODE, 0 AS APPLY_ONLY_WHILE_ROUTING  from WF_TEAM_MST T INNER JOIN WF_TEAM_STAGE_DET TS ON T.WF_TEAM_ID=TS.WF_TEAM_ID WHERE T.STATUS<>2  and T.WF_TEAM_ID<>1  "+sTeamCnd;
				iRtvRes = this.oTools . GetData ( this.oTools.Native, sSQL, ref  this.oDsStages, ref  sLastError );
                // Returns before the empty result table is added. A later GetSelectedStage then
                // throws on Tables[0], which its catch turns into -1.
                if (iRtvRes == -1) { return; }
				DataRow[] oDr = null ;
				if(this.oDsStages != null && this.oDsStages.Tables.Count > 0)
				{
					if(this.iSfromCheckList == 1)
					{
						if(this.oDsStages.Tables.Count > 1 && this.oDsStages.Tables[1].Rows.Count > 0)
						{
							// Matching needs a non-blank stage name. With a blank name, oDr stays
							// null and no row is preset.
							if(this.sStageName.Trim().Length > 0 && this.iWFTeamId>0)
							{
								oDr = this.oDsStages.Tables[1].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"' AND WF_TEAM_ID ="+this.iWFTeamId);
							}
							else if(this.sStageName.Trim().Length > 0 && this.iWFTeamId<=0)
							{
								oDr = this.oDsStages.Tables[1].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"'");
							}
							// The key uses ID, which ROW_NUMBER keeps unique within each result
							// table.
							this.oDsStages.Tables[1].PrimaryKey = new DataColumn[]{this.oDsStages.Tables[1].Columns["ID"]};
							this.gcAvailableStages.DataSource = this.oDsStages.Tables[1].DefaultView ;

							#region Selecting Current Stage
							// Focuses and scrolls to the first row whose team ID equals the one
							// passed in.
							int iSelIndex = this.gridView1.LocateByValue(0,this.gclWFTId,this.iWFTeamId);
							this.gridView1.FocusedRowHandle = iSelIndex;
							this.gridView1.MakeRowVisible(iSelIndex);
							#endregion
						}
					}
					else
					{
						// Normal mode prefers table 0 and falls back to table 1 only when table 0
						// has no rows.
						if(this.oDsStages.Tables[0].Rows.Count > 0)
						{
							if(this.sStageName.Trim().Length > 0 && this.iWFTeamId>0)
							{
								oDr = this.oDsStages.Tables[0].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"' AND WF_TEAM_ID ="+this.iWFTeamId);
							}
							else if(this.sStageName.Trim().Length > 0 && this.iWFTeamId<=0)
							{
								oDr = this.oDsStages.Tables[0].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"'");
							}
							this.oDsStages.Tables[0].PrimaryKey = new DataColumn[]{this.oDsStages.Tables[0].Columns["ID"]};
							this.gcAvailableStages.DataSource = this.oDsStages.Tables[0].DefaultView ;
						}
						else if(this.oDsStages.Tables.Count > 1 && this.oDsStages.Tables[1].Rows.Count > 0)
						{
							if(this.sStageName.Trim().Length > 0 && this.iWFTeamId>0)
							{
								oDr = this.oDsStages.Tables[1].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"' AND WF_TEAM_ID ="+this.iWFTeamId);
							}
							else if(this.sStageName.Trim().Length > 0 && this.iWFTeamId<=0)
							{
								oDr = this.oDsStages.Tables[1].Select("STAGE_NAME='"+this.oTools.CompileSQL(this.sStageName)+"'");
							}
							this.oDsStages.Tables[1].PrimaryKey = new DataColumn[]{this.oDsStages.Tables[1].Columns["ID"]};
							this.gcAvailableStages.DataSource = this.oDsStages.Tables[1].DefaultView ;
						}
					}
                    // Applies the caller's mode and routing flag to every matched row, not just
                    // the first.
                    if (oDr != null && oDr.Length > 0)
                    {
                        for (int i = 0; i < oDr.Length; i++)
                        {
                            if (this.iStageMode == 0) oDr[i]["WF_STAGE_MODE"] = "Entry";
                            oDr[i]["APPLY_ONLY_WHILE_ROUTING"] = this.iApplyOnSending;
                        }

                        int iStageId = 0;
                        if (this.iSfromCheckList != 1)
                        {
                            // In normal mode, focuses and selects the grid row whose displayed ID
                            // equals the first match's ID.
                            iStageId = this.oTools.ConvertToInt(oDr[0]["ID"].ToString());
                            if (iStageId > 0 && this.sStageName.Trim().Length > 0)
                            {


                                DevExpress.XtraGrid.Views.Grid.GridView view = this.gridView1;
                                view.ClearSelection();
                                DevExpress.XtraGrid.Columns.GridColumn col = view.Columns["ID"];
                                if (col != null)
                                {
                                    int rowHandle = view.LocateByDisplayText(0, col, iStageId.ToString());
                                    if (rowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
                                    {
                                        view.FocusedRowHandle = rowHandle;
                                        view.FocusedColumn = col;
                                        view.SelectRow(rowHandle);
                                    }
                                }
                            }
                        }

                    }
                    // Commits the preset values as original data, so later AcceptChanges calls and
                    // imports see them as unchanged rows.
                    this.oDsStages.AcceptChanges();
					// Copies only the columns of table 0, with no rows. This table becomes
					// Tables[0] of the result even when the grid shows table 1, whose query has
					// the same columns.
					oDtRemovedStages = this.oDsStages.Tables[0].Clone();
					this.oDsSelectedStages.Tables.Add(oDtRemovedStages);						
				}
			}
			catch(Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"", this.Name,"Workflow");
				}
				catch{}
			}
			finally
			{
				// Runs on every exit path, including the early return, so the wait cursor is
				// always restored.
				Cursor.Current = Cursors.Default;
				sSQL = null;
				oDtRemovedStages = null;
			}
		}
		
		
		/// <summary>
		/// Returns 1 after copying the focused data row, or 0 when no data row is focused (group
		/// rows have negative handles). Returns -1 when an exception is caught, for example when
		/// the result table was never created.
		/// </summary>
		private int GetSelectedStage()
		{
			int iRetVal = 0;
			int iSelectedRow = this.gridView1.FocusedRowHandle;
			DataRow orDr = null;
			try
			{
				// Commits any open combo or check edit to its row before it is copied.
				this.gcAvailableStages.MainView.PostEditor();
				this.oDsStages.AcceptChanges();
				// Clearing first keeps at most one selected row in the result.
				this.oDsSelectedStages.Tables[0].Clear();
				orDr = (this.gcAvailableStages.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetFocusedDataRow();
                if (orDr != null && iSelectedRow >= 0)
                {
                    this.oDsSelectedStages.Tables[0].ImportRow(orDr);
                    iRetVal = 1;
                }
                else
                {
                    iRetVal = 0;
                }
			}
			catch(Exception e)
			{
				try
				{
					oTools.ErrorLog(e.ToString(),e.Message,"", this.Name,"Workflow");
				}
				catch{}
				iRetVal = -1;
			}
			finally
			{
				orDr = null;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			return iRetVal;
		}

		#endregion

		#region Buttons' Click
		/// <summary>
		/// An empty DataSet with no tables tells the caller nothing was chosen. The form is hidden
		/// rather than closed, so the caller can still read it.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.oDsSelectedStages = new DataSet();
				this.Hide();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName, MessageBoxButtons.OK,  MessageBoxIcon.Warning);
				this.oTools .ErrorLog ( ex.ToString (), ex . ToString () , "btnCancel_Click", "frmSelectWFStages", "Workflow");
			}
		}
		/// <summary>
		/// The form stays open unless a data row was copied.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.GetSelectedStage() == 1)
				{
					oDsSelectedStages.AcceptChanges();
					this.Hide();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName, MessageBoxButtons.OK,  MessageBoxIcon.Warning);
				this.oTools .ErrorLog ( ex.ToString (), ex . ToString () , "btnOK_Click", "frmSelectWFStages", "Workflow");
			}
		}
		#endregion

		#region Grid Event
		/// <summary>
		/// Double-clicking follows the same path as OK.
		/// </summary>
		private void gcAvailableStages_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if(this.GetSelectedStage() == 1)
				{
					oDsSelectedStages.AcceptChanges();
					this.Hide();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName, MessageBoxButtons.OK,  MessageBoxIcon.Warning);
				this.oTools .ErrorLog ( ex.ToString (), ex . ToString () , "btnOK_Click", "frmSelectWFStages", "Workflow");
			}
		}
		/// <summary>
		/// When a box becomes checked, every Tables[0] row already holding 1 is set to "0",
		/// whichever table the grid shows. Changes are then accepted, and the grid refreshes even
		/// if an error occurs.
		/// </summary>
		private void rICEApplyOnRouting_CheckStateChanged(object sender, System.EventArgs e)
		{
			DataRow[] oDr = null ;
			try
			{
				CheckEdit oCheck = (CheckEdit)sender ;
				if(oCheck.Checked == true)
				{
					oDr = this.oDsStages.Tables[0].Select("APPLY_ONLY_WHILE_ROUTING = 1");
					if(oDr != null && oDr.Length > 0)
					{
						for(int i = 0 ; i < oDr.Length ; i++)
						{
							oDr[i]["APPLY_ONLY_WHILE_ROUTING"] = "0";
						}
					}
					this.oDsStages.AcceptChanges();
				}
			}
			catch(Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(),ex.Message,"rICEApplyOnRouting_CheckStateChanged", this.Name,"Workflow");
				}
				catch{}
			}
			finally
			{
				this.gridView1.RefreshData();
				oDr = null;
			}
		}
		#endregion

		#endregion

	}
}
