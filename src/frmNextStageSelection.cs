/*
 * Dialog that lets the user choose the next workflow stage or stages from a DataTable supplied by
 * the caller. On load, the table is bound to a tree list whose check column edits each row's
 * IS_SELECTED flag, so the choices are written back to the caller's table through the binding.
 * IsConditionalStage decides the selection rule: 1 keeps a single row checked, and 0 allows either
 * exactly one row or all rows. WorkflowTeamID, CurrentStageID and Response should be set before
 * the Select button is clicked, because they feed the parallel-stage approval check. On success
 * the form sets DialogResult to OK and hides itself instead of closing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Shared;
using WMsg;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using Utilities;
namespace Workflow
{
	public class frmNextStageSelection : System.Windows.Forms.Form
	{
		Tools			oTools;

        /// <summary>
        /// Used as the team argument to the parallel-stage approval check in btnSelect_Click.
        /// </summary>
        public int WorkflowTeamID
        {
            set { iWFTeamID = value; }
            get { return iWFTeamID; }
        }
        public int Response
        {
            set { iResponse = value; }
            get { return iResponse; }
        }
        public int CurrentStageID
        {
            set { iCurrentStageId = value; }
            get { return iCurrentStageId; }
        }

        /// <summary>
        /// 1 means only one stage may be checked. 0 means the Select button accepts exactly one
        /// checked stage or every stage.
        /// </summary>
        public int IsConditionalStage
        {
            set { isConditional = value; }
            get { return isConditional; }
        }

        /// <summary>
        /// The instance from the constructor replaces this initial empty table.
        /// </summary>
        DataTable oDtStages = new DataTable();

        /// <summary>
        /// Defaults to 1, the single-choice rule, when the caller does not set IsConditionalStage.
        /// </summary>
        private int isConditional = 1;

        private TreeList xtlNextStages;

        private int iWFTeamID = -1;
        private int iResponse = 0;

        private int iCurrentStageId = -1;

        private TreeListColumn tlcCheck;
        private TreeListColumn tlcStageId;
        private TreeListColumn tlcStageName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricSelect;

        private Button btnSelect;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Keeps the caller's table, so IS_SELECTED edits made in the tree list show up in that
        /// same DataTable once the dialog returns.
        /// </summary>
        public frmNextStageSelection(ref Tools roTools, ref DataTable roDtStages)
		{
            InitializeComponent();
			oTools = roTools;
            oDtStages = roDtStages;
		}
 
        /// <summary>
        /// To Fill STAGE_ID and NAME in the tree list
        /// </summary>
        private void FillStages(DataTable oDtStg)
        {
            try
            {
                // An empty or null table leaves the tree list unbound. In that case Select passes
                // no validation and returns OK with nothing checked.
                if (oDtStg != null && oDtStg.Rows.Count > 0)
                {
                    xtlNextStages.DataSource = oDtStg;
                    // STAGE_ID identifies each node, and the columns set up in InitializeComponent
                    // bind to IS_SELECTED, STAGE_ID and STAGE_NAME.
                    xtlNextStages.KeyFieldName = "STAGE_ID";
                }
            }
            catch (Exception loEx)
            {
                MessageBox.Show(loEx.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(loEx.ToString(), loEx.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

		private void frmNextStageSelection_Load(object sender, System.EventArgs e)
		{
            try
            {
                FillStages(oDtStages);
                CWEIManager oReadModule = null;
                object oMain = null;
                string sMsg = string.Empty;
                // Errors raised during load are logged without a message box, so the dialog still
                // opens.
                oReadModule = new CWEIManager(ref oTools);
                oMain = this;
                if (oReadModule.Initialise(Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oMain, ref sMsg) != 1)
                {
                }
            }
            catch (Exception loEx)
            {
                try
                {
                    oTools.ErrorLog(loEx.ToString(), loEx.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }

		}

        private void ricSelect_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The focused node, Selection[0], is the row whose box was clicked.
                if (xtlNextStages.Selection.Count > 0)
                {
                    // In single-choice mode every row is cleared first, including the clicked one.
                    // The toggle below then reads 0 and sets the clicked row to 1, so exactly one
                    // row stays checked.
                    if (isConditional == 1)
                    {
                        for (int i = 0; i < xtlNextStages.Nodes.Count; i++)
                        {
                            xtlNextStages.Nodes[i]["IS_SELECTED"] = 0;
                        }
                    }
                    xtlNextStages.Selection[0]["IS_SELECTED"] = Convert.ToInt32(xtlNextStages.Selection[0]["IS_SELECTED"]) == 1 ? 0 : 1;
                    // Commits the value to the bound row before the next click or the Select
                    // validation reads the table.
                    xtlNextStages.EndCurrentEdit();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            int iStageid = -1;
            string sStageName = string.Empty;
            DataRow[] dr = null;
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            string sApprovalStageName = string.Empty;
            try
            {
                // Validation runs only in multi-choice mode with more than one row. In
                // single-choice mode the click is accepted at once.
                if (isConditional == 0)
                {
                    if (oDtStages != null && oDtStages.Rows.Count > 1)
                    {
                        // Accepts exactly one checked row or all rows. For example, with 3 rows: 0
                        // checked is rejected, 1 is accepted, 2 is rejected, and 3 is accepted.
                        if (oDtStages.Select("IS_SELECTED = 1").Length == 0 || (oDtStages.Select("IS_SELECTED = 1").Length > 1 && (oDtStages.Select("IS_SELECTED = 1").Length < oDtStages.Rows.Count)))
                        {
                            MessageBox.Show(MsgManager.GetMessage("M_6701"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        dr = oDtStages.Select("IS_SELECTED = 1");
                        // When all rows are checked, iStageid stays -1 and the parallel-stage
                        // approval check below is skipped.
                        if (dr.Length == 1)
                        {
                            iStageid = Convert.ToInt32(dr[0]["STAGE_ID"].ToString());
                        }

                        if (iStageid > 0)
                        {
                            // A result of 1 blocks the choice, shows the stage name filled in by
                            // the call, and keeps the dialog open.
                            if (oWorkFlow.ApprovalOfParallelStageExists(iWFTeamID, iCurrentStageId, iResponse, 1, ref sStageName, ref sApprovalStageName) == 1)
                            {
                                MessageBox.Show(MsgManager.GetMessage("M_17060") + sStageName ?? "", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                    }
                }
                this.DialogResult = DialogResult.OK;
                // The form is hidden rather than closed, so the caller can still read DialogResult
                // and the table after ShowDialog returns.
                this.Hide();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                oWorkFlow = null;
                dr = null;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNextStageSelection));
            this.xtlNextStages = new DevExpress.XtraTreeList.TreeList();
            this.tlcCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ricSelect = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcStageName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnSelect = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.xtlNextStages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // xtlNextStages
            // 
            this.xtlNextStages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcCheck,
            this.tlcStageId,
            this.tlcStageName});
            resources.ApplyResources(this.xtlNextStages, "xtlNextStages");
            this.xtlNextStages.Name = "xtlNextStages";
            this.xtlNextStages.OptionsMenu.EnableColumnMenu = false;
            this.xtlNextStages.OptionsMenu.EnableFooterMenu = false;
            this.xtlNextStages.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlNextStages.OptionsView.ShowRoot = false;
            this.xtlNextStages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ricSelect});
            // 
            // tlcCheck
            // 
            this.tlcCheck.ColumnEdit = this.ricSelect;
            this.tlcCheck.FieldName = "IS_SELECTED";
            this.tlcCheck.Name = "tlcCheck";
            resources.ApplyResources(this.tlcCheck, "tlcCheck");
            // 
            // ricSelect
            // 
            resources.ApplyResources(this.ricSelect, "ricSelect");
            this.ricSelect.Name = "ricSelect";
            this.ricSelect.ValueChecked = 1;
            this.ricSelect.ValueUnchecked = 0;
            this.ricSelect.CheckStateChanged += new System.EventHandler(this.ricSelect_CheckStateChanged);
            // 
            // tlcStageId
            // 
            resources.ApplyResources(this.tlcStageId, "tlcStageId");
            this.tlcStageId.FieldName = "STAGE_ID";
            this.tlcStageId.Name = "tlcStageId";
            this.tlcStageId.OptionsColumn.AllowEdit = false;
            this.tlcStageId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcStageId.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcStageName
            // 
            resources.ApplyResources(this.tlcStageName, "tlcStageName");
            this.tlcStageName.FieldName = "STAGE_NAME";
            this.tlcStageName.Name = "tlcStageName";
            this.tlcStageName.OptionsColumn.AllowEdit = false;
            this.tlcStageName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcStageName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // frmNextStageSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.xtlNextStages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNextStageSelection";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmNextStageSelection_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtlNextStages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricSelect)).EndInit();
            this.ResumeLayout(false);

        }
	}
}
