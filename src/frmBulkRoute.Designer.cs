namespace Workflow
{
    partial class frmBulkRoute
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the grid of the selected objects, the next-stage and user lists and the routing
        /// details.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grdTasks = new DevExpress.XtraGrid.GridControl();
            this.gridViewTask = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewDocument = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewPart = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewBOM = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcTaskcode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCurrentstage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSentBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_T_PlannedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSysGroupCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDocDescr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCurStage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRcDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_D_PlannedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartQty = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartUom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_P_PlannedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPartDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_B_PlannedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.rpDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.cmRout = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuRoute = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuApprove = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.xtlNextStages = new DevExpress.XtraTreeList.TreeList();
            this.tlcSelect = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcStageName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riceRoute = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnStageSelection = new System.Windows.Forms.Button();
            this.gbUsers = new System.Windows.Forms.GroupBox();
            this.xtlRes = new DevExpress.XtraTreeList.TreeList();
            this.tlcUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcLockSequence = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPlannedDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPlanDateTemp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcCC_User = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riseSequence = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.risePlanDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.ripCC_User = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnDetFill = new System.Windows.Forms.Button();
            this.gbDet = new System.Windows.Forms.GroupBox();
            this.optDetOk = new System.Windows.Forms.RadioButton();
            this.optDetRej = new System.Windows.Forms.RadioButton();
            this.optDetMoreInfo = new System.Windows.Forms.RadioButton();
            this.cboResponseCode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDetComm = new System.Windows.Forms.TextBox();
            this.btnDetComm = new System.Windows.Forms.Button();
            this.chkCombineMail = new System.Windows.Forms.CheckBox();
            this.btnDetRoute = new System.Windows.Forms.Button();
            this.btnDetApprove = new System.Windows.Forms.Button();
            this.btnBypass = new System.Windows.Forms.Button();
            this.btnDetCancel = new System.Windows.Forms.Button();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            ((System.ComponentModel.ISupportInitialize)(this.grdTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocument)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBOM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlNextStages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlRes)).BeginInit();
            this.cmRout.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbUsers.SuspendLayout();
            this.gbDet.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdTasks
            // 
            this.grdTasks.ContextMenuStrip = this.cmRout;
            this.grdTasks.Dock = System.Windows.Forms.DockStyle.Top;
            this.grdTasks.MainView = this.gridViewTask;
            this.grdTasks.Name = "grdTasks";
            this.grdTasks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.rpDateEdit});
            this.grdTasks.Size = new System.Drawing.Size(900, 200);
            this.grdTasks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridViewTask,
                this.gridViewDocument,
                this.gridViewPart,
                this.gridViewBOM});
            // 
            // gridViewTask
            // 
            this.gridViewTask.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcTaskcode,
                this.gcCurrentstage,
                this.gcSentBy,
                this.gc_T_PlannedDate});
            this.gridViewTask.GridControl = this.grdTasks;
            this.gridViewTask.Name = "gridViewTask";
            this.gridViewTask.OptionsSelection.MultiSelect = true;
            this.gridViewTask.OptionsView.ShowGroupPanel = false;
            this.gridViewTask.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewTask_FocusedRowChanged);
            this.gridViewTask.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewTask_SelectionChanged);
            this.gridViewTask.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewTask_CellValueChanged);
            this.gridViewTask.Click += new System.EventHandler(this.gridViewTask_Click);
            // 
            // gcTaskcode
            // 
            this.gcTaskcode.Caption = "Task";
            this.gcTaskcode.FieldName = "TASK_NAME";
            this.gcTaskcode.Name = "gcTaskcode";
            this.gcTaskcode.OptionsColumn.AllowEdit = false;
            this.gcTaskcode.Visible = true;
            this.gcTaskcode.VisibleIndex = 0;
            // 
            // gcCurrentstage
            // 
            this.gcCurrentstage.Caption = "Current stage";
            this.gcCurrentstage.FieldName = "STAGE_NAME";
            this.gcCurrentstage.Name = "gcCurrentstage";
            this.gcCurrentstage.OptionsColumn.AllowEdit = false;
            this.gcCurrentstage.Visible = true;
            this.gcCurrentstage.VisibleIndex = 1;
            // 
            // gcSentBy
            // 
            this.gcSentBy.Caption = "Sent by";
            this.gcSentBy.FieldName = "SENT_BY";
            this.gcSentBy.Name = "gcSentBy";
            this.gcSentBy.OptionsColumn.AllowEdit = false;
            this.gcSentBy.Visible = true;
            this.gcSentBy.VisibleIndex = 2;
            // 
            // gc_T_PlannedDate
            // 
            this.gc_T_PlannedDate.Caption = "Planned finish";
            this.gc_T_PlannedDate.ColumnEdit = this.rpDateEdit;
            this.gc_T_PlannedDate.FieldName = "PLAN_DATE";
            this.gc_T_PlannedDate.Name = "gc_T_PlannedDate";
            this.gc_T_PlannedDate.Visible = true;
            this.gc_T_PlannedDate.VisibleIndex = 3;
            // 
            // gridViewDocument
            // 
            this.gridViewDocument.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcSysGroupCode,
                this.gcDocDescr,
                this.gcCurStage,
                this.gcRcDate,
                this.gc_D_PlannedDate});
            this.gridViewDocument.GridControl = this.grdTasks;
            this.gridViewDocument.Name = "gridViewDocument";
            this.gridViewDocument.OptionsSelection.MultiSelect = true;
            this.gridViewDocument.OptionsView.ShowGroupPanel = false;
            this.gridViewDocument.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewDocument_SelectionChanged);
            this.gridViewDocument.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewDocument_CellValueChanged);
            this.gridViewDocument.Click += new System.EventHandler(this.gridViewDocument_Click);
            // 
            // gcSysGroupCode
            // 
            this.gcSysGroupCode.Caption = "Document";
            this.gcSysGroupCode.FieldName = "DOC_NO";
            this.gcSysGroupCode.Name = "gcSysGroupCode";
            this.gcSysGroupCode.OptionsColumn.AllowEdit = false;
            this.gcSysGroupCode.Visible = true;
            this.gcSysGroupCode.VisibleIndex = 0;
            // 
            // gcDocDescr
            // 
            this.gcDocDescr.Caption = "Description";
            this.gcDocDescr.FieldName = "DOC_DESCRIPTION";
            this.gcDocDescr.Name = "gcDocDescr";
            this.gcDocDescr.OptionsColumn.AllowEdit = false;
            this.gcDocDescr.Visible = true;
            this.gcDocDescr.VisibleIndex = 1;
            // 
            // gcCurStage
            // 
            this.gcCurStage.Caption = "Current stage";
            this.gcCurStage.FieldName = "STAGE_NAME";
            this.gcCurStage.Name = "gcCurStage";
            this.gcCurStage.OptionsColumn.AllowEdit = false;
            this.gcCurStage.Visible = true;
            this.gcCurStage.VisibleIndex = 2;
            // 
            // gcRcDate
            // 
            this.gcRcDate.Caption = "Received";
            this.gcRcDate.FieldName = "SENT_DATE";
            this.gcRcDate.Name = "gcRcDate";
            this.gcRcDate.OptionsColumn.AllowEdit = false;
            this.gcRcDate.Visible = true;
            this.gcRcDate.VisibleIndex = 3;
            // 
            // gc_D_PlannedDate
            // 
            this.gc_D_PlannedDate.Caption = "Planned finish";
            this.gc_D_PlannedDate.ColumnEdit = this.rpDateEdit;
            this.gc_D_PlannedDate.FieldName = "PLAN_DATE";
            this.gc_D_PlannedDate.Name = "gc_D_PlannedDate";
            this.gc_D_PlannedDate.Visible = true;
            this.gc_D_PlannedDate.VisibleIndex = 4;
            // 
            // gridViewPart
            // 
            this.gridViewPart.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcPartNo,
                this.gcPartDesc,
                this.gcPartQty,
                this.gcPartUom,
                this.gc_P_PlannedDate});
            this.gridViewPart.GridControl = this.grdTasks;
            this.gridViewPart.Name = "gridViewPart";
            this.gridViewPart.OptionsSelection.MultiSelect = true;
            this.gridViewPart.OptionsView.ShowGroupPanel = false;
            this.gridViewPart.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewPart_CellValueChanged);
            this.gridViewPart.Click += new System.EventHandler(this.gridViewPart_Click);
            // 
            // gcPartNo
            // 
            this.gcPartNo.Caption = "Part";
            this.gcPartNo.FieldName = "PART_NO";
            this.gcPartNo.Name = "gcPartNo";
            this.gcPartNo.OptionsColumn.AllowEdit = false;
            this.gcPartNo.Visible = true;
            this.gcPartNo.VisibleIndex = 0;
            // 
            // gcPartDesc
            // 
            this.gcPartDesc.Caption = "Description";
            this.gcPartDesc.FieldName = "PART_DESC";
            this.gcPartDesc.Name = "gcPartDesc";
            this.gcPartDesc.OptionsColumn.AllowEdit = false;
            this.gcPartDesc.Visible = true;
            this.gcPartDesc.VisibleIndex = 1;
            // 
            // gcPartQty
            // 
            this.gcPartQty.Caption = "Quantity";
            this.gcPartQty.FieldName = "QTY";
            this.gcPartQty.Name = "gcPartQty";
            this.gcPartQty.OptionsColumn.AllowEdit = false;
            this.gcPartQty.Visible = true;
            this.gcPartQty.VisibleIndex = 2;
            // 
            // gcPartUom
            // 
            this.gcPartUom.Caption = "Unit";
            this.gcPartUom.FieldName = "UOM_CODE";
            this.gcPartUom.Name = "gcPartUom";
            this.gcPartUom.OptionsColumn.AllowEdit = false;
            this.gcPartUom.Visible = true;
            this.gcPartUom.VisibleIndex = 3;
            // 
            // gc_P_PlannedDate
            // 
            this.gc_P_PlannedDate.Caption = "Planned finish";
            this.gc_P_PlannedDate.ColumnEdit = this.rpDateEdit;
            this.gc_P_PlannedDate.FieldName = "PLAN_DATE";
            this.gc_P_PlannedDate.Name = "gc_P_PlannedDate";
            this.gc_P_PlannedDate.Visible = true;
            this.gc_P_PlannedDate.VisibleIndex = 4;
            // 
            // gridViewBOM
            // 
            this.gridViewBOM.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcPartNumber,
                this.gcPartDescription,
                this.gc_B_PlannedDate});
            this.gridViewBOM.GridControl = this.grdTasks;
            this.gridViewBOM.Name = "gridViewBOM";
            this.gridViewBOM.OptionsSelection.MultiSelect = true;
            this.gridViewBOM.OptionsView.ShowGroupPanel = false;
            this.gridViewBOM.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewBOM_CellValueChanged);
            this.gridViewBOM.Click += new System.EventHandler(this.gridViewBOM_Click);
            // 
            // gcPartNumber
            // 
            this.gcPartNumber.Caption = "Part";
            this.gcPartNumber.FieldName = "PART_NO";
            this.gcPartNumber.Name = "gcPartNumber";
            this.gcPartNumber.OptionsColumn.AllowEdit = false;
            this.gcPartNumber.Visible = true;
            this.gcPartNumber.VisibleIndex = 0;
            // 
            // gcPartDescription
            // 
            this.gcPartDescription.Caption = "Description";
            this.gcPartDescription.FieldName = "PART_DESC";
            this.gcPartDescription.Name = "gcPartDescription";
            this.gcPartDescription.OptionsColumn.AllowEdit = false;
            this.gcPartDescription.Visible = true;
            this.gcPartDescription.VisibleIndex = 1;
            // 
            // gc_B_PlannedDate
            // 
            this.gc_B_PlannedDate.Caption = "Planned finish";
            this.gc_B_PlannedDate.ColumnEdit = this.rpDateEdit;
            this.gc_B_PlannedDate.FieldName = "PLAN_DATE";
            this.gc_B_PlannedDate.Name = "gc_B_PlannedDate";
            this.gc_B_PlannedDate.Visible = true;
            this.gc_B_PlannedDate.VisibleIndex = 2;
            // 
            // rpDateEdit
            // 
            this.rpDateEdit.Name = "rpDateEdit";
            this.rpDateEdit.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.rpDateEdit_ButtonPressed);
            this.rpDateEdit.Validating += new System.ComponentModel.CancelEventHandler(this.rpDateEdit_Validating);
            // 
            // cmRout
            // 
            this.cmRout.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cmnuRoute,
                this.cmnuApprove});
            this.cmRout.Name = "cmRout";
            // 
            // cmnuRoute
            // 
            this.cmnuRoute.Name = "cmnuRoute";
            this.cmnuRoute.Text = "Route selected";
            this.cmnuRoute.Click += new System.EventHandler(this.cmnuRoutselected_Click);
            // 
            // cmnuApprove
            // 
            this.cmnuApprove.Name = "cmnuApprove";
            this.cmnuApprove.Text = "Approve selected";
            this.cmnuApprove.Click += new System.EventHandler(this.btnDetApprove_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.xtlNextStages);
            this.groupBox1.Controls.Add(this.btnStageSelection);
            this.groupBox1.Location = new System.Drawing.Point(8, 206);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 200);
            this.groupBox1.Text = "Next stages";
            // 
            // xtlNextStages
            // 
            this.xtlNextStages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.tlcSelect,
                this.tlcStageName});
            this.xtlNextStages.Location = new System.Drawing.Point(6, 18);
            this.xtlNextStages.Name = "xtlNextStages";
            this.xtlNextStages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.riceRoute});
            this.xtlNextStages.Size = new System.Drawing.Size(268, 146);
            this.xtlNextStages.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlNextStages_FocusedNodeChanged);
            // 
            // tlcSelect
            // 
            this.tlcSelect.Caption = " ";
            this.tlcSelect.ColumnEdit = this.riceRoute;
            this.tlcSelect.FieldName = "SELECTED";
            this.tlcSelect.Name = "tlcSelect";
            this.tlcSelect.Visible = true;
            this.tlcSelect.VisibleIndex = 0;
            this.tlcSelect.Width = 30;
            // 
            // tlcStageName
            // 
            this.tlcStageName.Caption = "Stage";
            this.tlcStageName.FieldName = "STAGE_NAME";
            this.tlcStageName.Name = "tlcStageName";
            this.tlcStageName.OptionsColumn.AllowEdit = false;
            this.tlcStageName.Visible = true;
            this.tlcStageName.VisibleIndex = 1;
            // 
            // riceRoute
            // 
            this.riceRoute.Name = "riceRoute";
            // 
            // btnStageSelection
            // 
            this.btnStageSelection.Location = new System.Drawing.Point(6, 168);
            this.btnStageSelection.Name = "btnStageSelection";
            this.btnStageSelection.Size = new System.Drawing.Size(110, 24);
            this.btnStageSelection.Text = "Stage selection";
            // 
            // gbUsers
            // 
            this.gbUsers.Controls.Add(this.xtlRes);
            this.gbUsers.Controls.Add(this.btnDetFill);
            this.gbUsers.Location = new System.Drawing.Point(296, 206);
            this.gbUsers.Name = "gbUsers";
            this.gbUsers.Size = new System.Drawing.Size(554, 200);
            this.gbUsers.Text = "Users";
            // 
            // xtlRes
            // 
            this.xtlRes.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.tlcUserName,
                this.tlcLoginName,
                this.tlcSequence,
                this.tlcLockSequence,
                this.tlcPlannedDate,
                this.tlcPlanDateTemp,
                this.tlcCC_User});
            this.xtlRes.Location = new System.Drawing.Point(6, 18);
            this.xtlRes.Name = "xtlRes";
            this.xtlRes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.riseSequence,
                this.risePlanDate,
                this.ripCC_User});
            this.xtlRes.Size = new System.Drawing.Size(542, 146);
            this.xtlRes.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(this.xtlRes_ColumnChanged);
            // 
            // tlcUserName
            // 
            this.tlcUserName.Caption = "User";
            this.tlcUserName.FieldName = "USER_NAME";
            this.tlcUserName.Name = "tlcUserName";
            this.tlcUserName.OptionsColumn.AllowEdit = false;
            this.tlcUserName.Visible = true;
            this.tlcUserName.VisibleIndex = 0;
            // 
            // tlcLoginName
            // 
            this.tlcLoginName.Caption = "Login";
            this.tlcLoginName.FieldName = "LOGIN_NAME";
            this.tlcLoginName.Name = "tlcLoginName";
            this.tlcLoginName.OptionsColumn.AllowEdit = false;
            this.tlcLoginName.Visible = true;
            this.tlcLoginName.VisibleIndex = 1;
            // 
            // tlcSequence
            // 
            this.tlcSequence.Caption = "Sequence";
            this.tlcSequence.ColumnEdit = this.riseSequence;
            this.tlcSequence.FieldName = "SEQUENCE";
            this.tlcSequence.Name = "tlcSequence";
            this.tlcSequence.Visible = true;
            this.tlcSequence.VisibleIndex = 2;
            // 
            // tlcLockSequence
            // 
            this.tlcLockSequence.Caption = "Lock";
            this.tlcLockSequence.FieldName = "LOCK_SEQUENCE";
            this.tlcLockSequence.Name = "tlcLockSequence";
            this.tlcLockSequence.Visible = true;
            this.tlcLockSequence.VisibleIndex = 3;
            // 
            // tlcPlannedDate
            // 
            this.tlcPlannedDate.Caption = "Planned finish";
            this.tlcPlannedDate.ColumnEdit = this.risePlanDate;
            this.tlcPlannedDate.FieldName = "PLAN_DATE";
            this.tlcPlannedDate.Name = "tlcPlannedDate";
            this.tlcPlannedDate.Visible = true;
            this.tlcPlannedDate.VisibleIndex = 4;
            // 
            // tlcPlanDateTemp
            // 
            this.tlcPlanDateTemp.FieldName = "PLAN_DATE_TEMP";
            this.tlcPlanDateTemp.Name = "tlcPlanDateTemp";
            // 
            // tlcCC_User
            // 
            this.tlcCC_User.Caption = "Cc";
            this.tlcCC_User.ColumnEdit = this.ripCC_User;
            this.tlcCC_User.FieldName = "CC_USER";
            this.tlcCC_User.Name = "tlcCC_User";
            this.tlcCC_User.OptionsColumn.AllowEdit = false;
            this.tlcCC_User.Visible = true;
            this.tlcCC_User.VisibleIndex = 5;
            // 
            // riseSequence
            // 
            this.riseSequence.Name = "riseSequence";
            // 
            // risePlanDate
            // 
            this.risePlanDate.Name = "risePlanDate";
            this.risePlanDate.EditValueChanged += new System.EventHandler(this.risePlanDate_EditValueChanged);
            this.risePlanDate.Leave += new System.EventHandler(this.risePlanDate_Leave);
            // 
            // ripCC_User
            // 
            this.ripCC_User.Name = "ripCC_User";
            // 
            // btnDetFill
            // 
            this.btnDetFill.Location = new System.Drawing.Point(6, 168);
            this.btnDetFill.Name = "btnDetFill";
            this.btnDetFill.Size = new System.Drawing.Size(110, 24);
            this.btnDetFill.Text = "Add users";
            this.btnDetFill.Click += new System.EventHandler(this.btnDetFill_Click);
            // 
            // gbDet
            // 
            this.gbDet.Controls.Add(this.optDetOk);
            this.gbDet.Controls.Add(this.optDetRej);
            this.gbDet.Controls.Add(this.optDetMoreInfo);
            this.gbDet.Controls.Add(this.cboResponseCode);
            this.gbDet.Controls.Add(this.label2);
            this.gbDet.Controls.Add(this.txtDetComm);
            this.gbDet.Controls.Add(this.btnDetComm);
            this.gbDet.Controls.Add(this.chkCombineMail);
            this.gbDet.Controls.Add(this.btnDetRoute);
            this.gbDet.Controls.Add(this.btnDetApprove);
            this.gbDet.Controls.Add(this.btnBypass);
            this.gbDet.Controls.Add(this.btnDetCancel);
            this.gbDet.Location = new System.Drawing.Point(8, 412);
            this.gbDet.Name = "gbDet";
            this.gbDet.Size = new System.Drawing.Size(640, 160);
            this.gbDet.Text = "Routing";
            // 
            // optDetOk
            // 
            this.optDetOk.AutoSize = true;
            this.optDetOk.Checked = true;
            this.optDetOk.Location = new System.Drawing.Point(10, 20);
            this.optDetOk.Name = "optDetOk";
            this.optDetOk.Size = new System.Drawing.Size(40, 17);
            this.optDetOk.Text = "OK";
            // 
            // optDetRej
            // 
            this.optDetRej.AutoSize = true;
            this.optDetRej.Location = new System.Drawing.Point(70, 20);
            this.optDetRej.Name = "optDetRej";
            this.optDetRej.Size = new System.Drawing.Size(71, 17);
            this.optDetRej.Text = "Rejected";
            // 
            // optDetMoreInfo
            // 
            this.optDetMoreInfo.AutoSize = true;
            this.optDetMoreInfo.Location = new System.Drawing.Point(160, 20);
            this.optDetMoreInfo.Name = "optDetMoreInfo";
            this.optDetMoreInfo.Size = new System.Drawing.Size(73, 17);
            this.optDetMoreInfo.Text = "More info";
            // 
            // cboResponseCode
            // 
            this.cboResponseCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponseCode.Location = new System.Drawing.Point(260, 18);
            this.cboResponseCode.Name = "cboResponseCode";
            this.cboResponseCode.Size = new System.Drawing.Size(200, 21);
            this.cboResponseCode.SelectedIndexChanged += new System.EventHandler(this.cboResponseCode_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 48);
            this.label2.Name = "label2";
            this.label2.Text = "Comments";
            // 
            // txtDetComm
            // 
            this.txtDetComm.Location = new System.Drawing.Point(10, 66);
            this.txtDetComm.Multiline = true;
            this.txtDetComm.Name = "txtDetComm";
            this.txtDetComm.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDetComm.Size = new System.Drawing.Size(450, 56);
            // 
            // btnDetComm
            // 
            this.btnDetComm.Location = new System.Drawing.Point(466, 66);
            this.btnDetComm.Name = "btnDetComm";
            this.btnDetComm.Size = new System.Drawing.Size(30, 23);
            this.btnDetComm.Text = "...";
            this.btnDetComm.Click += new System.EventHandler(this.btnDetComm_Click);
            // 
            // chkCombineMail
            // 
            this.chkCombineMail.AutoSize = true;
            this.chkCombineMail.Location = new System.Drawing.Point(10, 130);
            this.chkCombineMail.Name = "chkCombineMail";
            this.chkCombineMail.Text = "Combine mail";
            // 
            // btnDetRoute
            // 
            this.btnDetRoute.Location = new System.Drawing.Point(520, 18);
            this.btnDetRoute.Name = "btnDetRoute";
            this.btnDetRoute.Size = new System.Drawing.Size(110, 24);
            this.btnDetRoute.Text = "Route";
            this.btnDetRoute.Click += new System.EventHandler(this.btnDetRoute_Click);
            // 
            // btnDetApprove
            // 
            this.btnDetApprove.Location = new System.Drawing.Point(520, 48);
            this.btnDetApprove.Name = "btnDetApprove";
            this.btnDetApprove.Size = new System.Drawing.Size(110, 24);
            this.btnDetApprove.Text = "Approve";
            this.btnDetApprove.Click += new System.EventHandler(this.btnDetApprove_Click);
            // 
            // btnBypass
            // 
            this.btnBypass.Location = new System.Drawing.Point(520, 78);
            this.btnBypass.Name = "btnBypass";
            this.btnBypass.Size = new System.Drawing.Size(110, 24);
            this.btnBypass.Text = "Bypass";
            this.btnBypass.Click += new System.EventHandler(this.btnDetRoute_Click);
            // 
            // btnDetCancel
            // 
            this.btnDetCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDetCancel.Location = new System.Drawing.Point(520, 108);
            this.btnDetCancel.Name = "btnDetCancel";
            this.btnDetCancel.Size = new System.Drawing.Size(110, 24);
            this.btnDetCancel.Text = "Cancel";
            this.btnDetCancel.Click += new System.EventHandler(this.btnDetCancel_Click);
            // 
            // afWorkFlow
            // 
            this.afWorkFlow.Location = new System.Drawing.Point(656, 418);
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.Size = new System.Drawing.Size(196, 154);
            // 
            // frmBulkRoute
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnDetCancel;
            this.ClientSize = new System.Drawing.Size(862, 580);
            this.Controls.Add(this.afWorkFlow);
            this.Controls.Add(this.gbDet);
            this.Controls.Add(this.gbUsers);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grdTasks);
            this.Name = "frmBulkRoute";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bulk route";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBulkRoute_FormClosing);
            this.Load += new System.EventHandler(this.frmBulkRoute_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocument)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBOM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlNextStages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlRes)).EndInit();
            this.cmRout.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbUsers.ResumeLayout(false);
            this.gbDet.ResumeLayout(false);
            this.gbDet.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
