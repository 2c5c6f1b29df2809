namespace Workflow
{
    partial class frmWFMailConfig
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the single-stage tab (diagram, stage users and groups, mail text) and the
        /// multiple-stage tab (stages, subject, mail text and document properties).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.tbpSingle = new System.Windows.Forms.TabPage();
            this.tbpMultiple = new System.Windows.Forms.TabPage();
            this.gpSearch = new System.Windows.Forms.GroupBox();
            this.afWorkFlow = new Lassalle.Flow.AddFlow();
            this.label1 = new System.Windows.Forms.Label();
            this.nudZoom = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.cboResponse = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.xtlResCurrent = new DevExpress.XtraTreeList.TreeList();
            this.xtlGrpCurrent = new DevExpress.XtraTreeList.TreeList();
            this.label4 = new System.Windows.Forms.Label();
            this.xtlResNext = new DevExpress.XtraTreeList.TreeList();
            this.xtlGrpNext = new DevExpress.XtraTreeList.TreeList();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cboFrom = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboTo = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cboObject = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboProperties = new System.Windows.Forms.ComboBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.lambEditor = new WrenchEditorControl.LAMBEditor();
            this.btnImportMail = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lnklblShowWF = new System.Windows.Forms.LinkLabel();
            this.label10 = new System.Windows.Forms.Label();
            this.cboMultipleObjects = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cboMultipleCurrentStage = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cboMultipleNextStage = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cboMultipleResponse = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtMultipleSubject = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.leMultipleEditor = new WrenchEditorControl.LAMBEditor();
            this.gbDocProperties = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.grdAvailableProperties = new DevExpress.XtraGrid.GridControl();
            this.gvProjectType = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcFIELDID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcFieldDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnHdrIn = new System.Windows.Forms.Button();
            this.btnHdrOut = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.grdSelectedProperties = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcSlNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcselFIELDID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcSelFieldDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnInsertTable = new System.Windows.Forms.Button();
            this.btnMultipleApply = new System.Windows.Forms.Button();
            this.btnMultipleOK = new System.Windows.Forms.Button();
            this.btnMultipleCancel = new System.Windows.Forms.Button();
            this.ResTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StageResLoginName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.StageResUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResLastEditedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ResLastEditedOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupTeamId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupStageId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupLastEditedBy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.GroupLastEditedOn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn9 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn10 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn11 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn12 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.TabControl.SuspendLayout();
            this.tbpSingle.SuspendLayout();
            this.tbpMultiple.SuspendLayout();
            this.gpSearch.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbDocProperties.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlGrpCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlGrpNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailableProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvProjectType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSelectedProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.tbpSingle);
            this.TabControl.Controls.Add(this.tbpMultiple);
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            // 
            // tbpSingle
            // 
            this.tbpSingle.Controls.Add(this.gpSearch);
            this.tbpSingle.Controls.Add(this.panel1);
            this.tbpSingle.Controls.Add(this.btnImportMail);
            this.tbpSingle.Controls.Add(this.btnOk);
            this.tbpSingle.Controls.Add(this.btnSave);
            this.tbpSingle.Controls.Add(this.btnExit);
            this.tbpSingle.Name = "tbpSingle";
            this.tbpSingle.Text = "Single";
            // 
            // gpSearch
            // 
            this.gpSearch.Controls.Add(this.afWorkFlow);
            this.gpSearch.Controls.Add(this.label1);
            this.gpSearch.Controls.Add(this.nudZoom);
            this.gpSearch.Controls.Add(this.label5);
            this.gpSearch.Controls.Add(this.cboResponse);
            this.gpSearch.Controls.Add(this.label3);
            this.gpSearch.Controls.Add(this.xtlResCurrent);
            this.gpSearch.Controls.Add(this.xtlGrpCurrent);
            this.gpSearch.Controls.Add(this.label4);
            this.gpSearch.Controls.Add(this.xtlResNext);
            this.gpSearch.Controls.Add(this.xtlGrpNext);
            this.gpSearch.Location = new System.Drawing.Point(6, 6);
            this.gpSearch.Name = "gpSearch";
            this.gpSearch.Size = new System.Drawing.Size(880, 260);
            this.gpSearch.Text = "Workflow";
            // 
            // afWorkFlow
            // 
            this.afWorkFlow.Location = new System.Drawing.Point(8, 18);
            this.afWorkFlow.Name = "afWorkFlow";
            this.afWorkFlow.Size = new System.Drawing.Size(360, 206);
            this.afWorkFlow.AfterSelect += new System.EventHandler(this.afWorkFlow_AfterSelect);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 232);
            this.label1.Name = "label1";
            this.label1.Text = "Zoom";
            // 
            // nudZoom
            // 
            this.nudZoom.Location = new System.Drawing.Point(50, 230);
            this.nudZoom.Maximum = new decimal(new int[] { 150, 0, 0, 0 });
            this.nudZoom.Minimum = new decimal(new int[] { 25, 0, 0, 0 });
            this.nudZoom.Name = "nudZoom";
            this.nudZoom.Size = new System.Drawing.Size(60, 21);
            this.nudZoom.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudZoom.ValueChanged += new System.EventHandler(this.nudZoom_ValueChanged);
            this.nudZoom.Validating += new System.ComponentModel.CancelEventHandler(this.nudZoom_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(130, 232);
            this.label5.Name = "label5";
            this.label5.Text = "Response";
            // 
            // cboResponse
            // 
            this.cboResponse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponse.Location = new System.Drawing.Point(200, 229);
            this.cboResponse.Name = "cboResponse";
            this.cboResponse.Size = new System.Drawing.Size(168, 21);
            this.cboResponse.SelectedIndexChanged += new System.EventHandler(this.cboResponse_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(376, 14);
            this.label3.Name = "label3";
            this.label3.Text = "Current stage";
            // 
            // xtlResCurrent
            // 
            this.xtlResCurrent.Location = new System.Drawing.Point(376, 32);
            this.xtlResCurrent.Name = "xtlResCurrent";
            this.xtlResCurrent.Size = new System.Drawing.Size(246, 100);
            // 
            // xtlGrpCurrent
            // 
            this.xtlGrpCurrent.Location = new System.Drawing.Point(376, 138);
            this.xtlGrpCurrent.Name = "xtlGrpCurrent";
            this.xtlGrpCurrent.Size = new System.Drawing.Size(246, 112);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(628, 14);
            this.label4.Name = "label4";
            this.label4.Text = "Next stage";
            // 
            // xtlResNext
            // 
            this.xtlResNext.Location = new System.Drawing.Point(628, 32);
            this.xtlResNext.Name = "xtlResNext";
            this.xtlResNext.Size = new System.Drawing.Size(246, 100);
            // 
            // xtlGrpNext
            // 
            this.xtlGrpNext.Location = new System.Drawing.Point(628, 138);
            this.xtlGrpNext.Name = "xtlGrpNext";
            this.xtlGrpNext.Size = new System.Drawing.Size(246, 112);
            this.xtlResCurrent.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.ResTeamId,
                this.ResStageId,
                this.StageResLoginName,
                this.StageResUserName,
                this.ResLastEditedBy,
                this.ResLastEditedOn});
            this.ResTeamId.Caption = "Team";
            this.ResTeamId.FieldName = "WF_TEAM_ID";
            this.ResTeamId.Name = "ResTeamId";
            this.ResStageId.Caption = "Stage";
            this.ResStageId.FieldName = "STAGE_ID";
            this.ResStageId.Name = "ResStageId";
            this.StageResLoginName.Caption = "Login";
            this.StageResLoginName.FieldName = "LOGIN_NAME";
            this.StageResLoginName.Name = "StageResLoginName";
            this.StageResLoginName.Visible = true;
            this.StageResLoginName.VisibleIndex = 0;
            this.StageResUserName.Caption = "User";
            this.StageResUserName.FieldName = "USER_NAME";
            this.StageResUserName.Name = "StageResUserName";
            this.StageResUserName.Visible = true;
            this.StageResUserName.VisibleIndex = 1;
            this.ResLastEditedBy.Caption = "Edited by";
            this.ResLastEditedBy.FieldName = "LAST_EDITED_BY";
            this.ResLastEditedBy.Name = "ResLastEditedBy";
            this.ResLastEditedOn.Caption = "Edited on";
            this.ResLastEditedOn.FieldName = "LAST_EDITED_ON";
            this.ResLastEditedOn.Name = "ResLastEditedOn";
            this.xtlGrpCurrent.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.GroupTeamId,
                this.GroupStageId,
                this.GroupCode,
                this.GroupName,
                this.GroupLastEditedBy,
                this.GroupLastEditedOn});
            this.GroupTeamId.Caption = "Team";
            this.GroupTeamId.FieldName = "WF_TEAM_ID";
            this.GroupTeamId.Name = "GroupTeamId";
            this.GroupStageId.Caption = "Stage";
            this.GroupStageId.FieldName = "STAGE_ID";
            this.GroupStageId.Name = "GroupStageId";
            this.GroupCode.Caption = "Group";
            this.GroupCode.FieldName = "GROUP_CODE";
            this.GroupCode.Name = "GroupCode";
            this.GroupCode.Visible = true;
            this.GroupCode.VisibleIndex = 0;
            this.GroupName.Caption = "Description";
            this.GroupName.FieldName = "GROUP_DESC";
            this.GroupName.Name = "GroupName";
            this.GroupName.Visible = true;
            this.GroupName.VisibleIndex = 1;
            this.GroupLastEditedBy.Caption = "Edited by";
            this.GroupLastEditedBy.FieldName = "LAST_EDITED_BY";
            this.GroupLastEditedBy.Name = "GroupLastEditedBy";
            this.GroupLastEditedOn.Caption = "Edited on";
            this.GroupLastEditedOn.FieldName = "LAST_EDITED_ON";
            this.GroupLastEditedOn.Name = "GroupLastEditedOn";
            this.xtlResNext.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.treeListColumn1,
                this.treeListColumn2,
                this.treeListColumn3,
                this.treeListColumn4,
                this.treeListColumn5,
                this.treeListColumn6});
            this.treeListColumn1.Caption = "Team";
            this.treeListColumn1.FieldName = "WF_TEAM_ID";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn2.Caption = "Stage";
            this.treeListColumn2.FieldName = "STAGE_ID";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn3.Caption = "Login";
            this.treeListColumn3.FieldName = "LOGIN_NAME";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 0;
            this.treeListColumn4.Caption = "User";
            this.treeListColumn4.FieldName = "USER_NAME";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 1;
            this.treeListColumn5.Caption = "Edited by";
            this.treeListColumn5.FieldName = "LAST_EDITED_BY";
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn6.Caption = "Edited on";
            this.treeListColumn6.FieldName = "LAST_EDITED_ON";
            this.treeListColumn6.Name = "treeListColumn6";
            this.xtlGrpNext.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.treeListColumn7,
                this.treeListColumn8,
                this.treeListColumn9,
                this.treeListColumn10,
                this.treeListColumn11,
                this.treeListColumn12});
            this.treeListColumn7.Caption = "Team";
            this.treeListColumn7.FieldName = "WF_TEAM_ID";
            this.treeListColumn7.Name = "treeListColumn7";
            this.treeListColumn8.Caption = "Stage";
            this.treeListColumn8.FieldName = "STAGE_ID";
            this.treeListColumn8.Name = "treeListColumn8";
            this.treeListColumn9.Caption = "Group";
            this.treeListColumn9.FieldName = "GROUP_CODE";
            this.treeListColumn9.Name = "treeListColumn9";
            this.treeListColumn9.Visible = true;
            this.treeListColumn9.VisibleIndex = 0;
            this.treeListColumn10.Caption = "Description";
            this.treeListColumn10.FieldName = "GROUP_DESC";
            this.treeListColumn10.Name = "treeListColumn10";
            this.treeListColumn10.Visible = true;
            this.treeListColumn10.VisibleIndex = 1;
            this.treeListColumn11.Caption = "Edited by";
            this.treeListColumn11.FieldName = "LAST_EDITED_BY";
            this.treeListColumn11.Name = "treeListColumn11";
            this.treeListColumn12.Caption = "Edited on";
            this.treeListColumn12.FieldName = "LAST_EDITED_ON";
            this.treeListColumn12.Name = "treeListColumn12";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.cboFrom);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.cboTo);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.cboObject);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cboProperties);
            this.panel1.Controls.Add(this.btnInsert);
            this.panel1.Controls.Add(this.lblSubject);
            this.panel1.Controls.Add(this.txtSubject);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.txtMessage);
            this.panel1.Controls.Add(this.lambEditor);
            this.panel1.Location = new System.Drawing.Point(6, 270);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(880, 270);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 6);
            this.label6.Name = "label6";
            this.label6.Text = "From stage";
            // 
            // cboFrom
            // 
            this.cboFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFrom.Location = new System.Drawing.Point(80, 3);
            this.cboFrom.Name = "cboFrom";
            this.cboFrom.Size = new System.Drawing.Size(180, 21);
            this.cboFrom.SelectedIndexChanged += new System.EventHandler(this.cboFrom_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(270, 6);
            this.label7.Name = "label7";
            this.label7.Text = "To stage";
            // 
            // cboTo
            // 
            this.cboTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTo.Location = new System.Drawing.Point(330, 3);
            this.cboTo.Name = "cboTo";
            this.cboTo.Size = new System.Drawing.Size(180, 21);
            this.cboTo.SelectedIndexChanged += new System.EventHandler(this.cboTo_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 34);
            this.label8.Name = "label8";
            this.label8.Text = "Object";
            // 
            // cboObject
            // 
            this.cboObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboObject.Location = new System.Drawing.Point(80, 31);
            this.cboObject.Name = "cboObject";
            this.cboObject.Size = new System.Drawing.Size(180, 21);
            this.cboObject.SelectedIndexChanged += new System.EventHandler(this.cboObject_SelectedIndexChanged_1);
            this.cboObject.SelectionChangeCommitted += new System.EventHandler(this.cboObject_SelectionChangeCommitted);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(270, 34);
            this.label2.Name = "label2";
            this.label2.Text = "Property";
            // 
            // cboProperties
            // 
            this.cboProperties.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProperties.Location = new System.Drawing.Point(330, 31);
            this.cboProperties.Name = "cboProperties";
            this.cboProperties.Size = new System.Drawing.Size(180, 21);
            // 
            // btnInsert
            // 
            this.btnInsert.Location = new System.Drawing.Point(516, 30);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 23);
            this.btnInsert.Text = "Insert";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(4, 62);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Text = "Subject";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(80, 59);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(790, 21);
            this.txtSubject.Click += new System.EventHandler(this.txtSubject_Click);
            this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            this.txtSubject.Validated += new System.EventHandler(this.txtSubject_Validated);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(4, 90);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = "Message";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(80, 87);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(790, 176);
            this.txtMessage.Visible = false;
            this.txtMessage.Click += new System.EventHandler(this.txtMessage_Click);
            this.txtMessage.TextChanged += new System.EventHandler(this.txtMessage_TextChanged);
            this.txtMessage.Validated += new System.EventHandler(this.txtMessage_Validated);
            // 
            // lambEditor
            // 
            this.lambEditor.Location = new System.Drawing.Point(80, 87);
            this.lambEditor.Name = "lambEditor";
            this.lambEditor.Size = new System.Drawing.Size(790, 176);
            this.lambEditor.Click += new System.EventHandler(this.lambEditor_Click);
            this.lambEditor.Validated += new System.EventHandler(this.lambEditor_Validated);
            // 
            // btnImportMail
            // 
            this.btnImportMail.Location = new System.Drawing.Point(6, 548);
            this.btnImportMail.Name = "btnImportMail";
            this.btnImportMail.Size = new System.Drawing.Size(100, 25);
            this.btnImportMail.Text = "Import mail";
            this.btnImportMail.Click += new System.EventHandler(this.btnImportMail_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(576, 548);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 25);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(680, 548);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 25);
            this.btnSave.Text = "Apply";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(784, 548);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(100, 25);
            this.btnExit.Text = "Close";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tbpMultiple
            // 
            this.tbpMultiple.Controls.Add(this.groupBox1);
            this.tbpMultiple.Controls.Add(this.gbDocProperties);
            this.tbpMultiple.Controls.Add(this.btnMultipleApply);
            this.tbpMultiple.Controls.Add(this.btnMultipleOK);
            this.tbpMultiple.Controls.Add(this.btnMultipleCancel);
            this.tbpMultiple.Name = "tbpMultiple";
            this.tbpMultiple.Text = "Multiple";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lnklblShowWF);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cboMultipleObjects);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.cboMultipleCurrentStage);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cboMultipleNextStage);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.cboMultipleResponse);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.txtMultipleSubject);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.leMultipleEditor);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(880, 300);
            this.groupBox1.Text = "Mail";
            // 
            // lnklblShowWF
            // 
            this.lnklblShowWF.AutoSize = true;
            this.lnklblShowWF.Location = new System.Drawing.Point(760, 18);
            this.lnklblShowWF.Name = "lnklblShowWF";
            this.lnklblShowWF.Text = "Show workflow";
            this.lnklblShowWF.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblShowWF_LinkClicked);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 20);
            this.label10.Name = "label10";
            this.label10.Text = "Object";
            // 
            // cboMultipleObjects
            // 
            this.cboMultipleObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // The item index is the object type (0 document, 1 task, 2 part).
            this.cboMultipleObjects.Items.AddRange(new object[] { "Document", "Task", "Part" });
            this.cboMultipleObjects.Location = new System.Drawing.Point(100, 17);
            this.cboMultipleObjects.Name = "cboMultipleObjects";
            this.cboMultipleObjects.Size = new System.Drawing.Size(200, 21);
            this.cboMultipleObjects.SelectedIndexChanged += new System.EventHandler(this.cboMultipleObjects_SelectedIndexChanged);
            this.cboMultipleObjects.SelectionChangeCommitted += new System.EventHandler(this.cboMultipleObjects_SelectionChangeCommitted);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 48);
            this.label11.Name = "label11";
            this.label11.Text = "Current stage";
            // 
            // cboMultipleCurrentStage
            // 
            this.cboMultipleCurrentStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMultipleCurrentStage.Location = new System.Drawing.Point(100, 45);
            this.cboMultipleCurrentStage.Name = "cboMultipleCurrentStage";
            this.cboMultipleCurrentStage.Size = new System.Drawing.Size(200, 21);
            this.cboMultipleCurrentStage.SelectedIndexChanged += new System.EventHandler(this.cboMultipleCurrentStage_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(320, 48);
            this.label12.Name = "label12";
            this.label12.Text = "Next stage";
            // 
            // cboMultipleNextStage
            // 
            this.cboMultipleNextStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMultipleNextStage.Location = new System.Drawing.Point(400, 45);
            this.cboMultipleNextStage.Name = "cboMultipleNextStage";
            this.cboMultipleNextStage.Size = new System.Drawing.Size(200, 21);
            this.cboMultipleNextStage.SelectedIndexChanged += new System.EventHandler(this.cboMultipleNextStage_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(620, 48);
            this.label13.Name = "label13";
            this.label13.Text = "Response";
            // 
            // cboMultipleResponse
            // 
            this.cboMultipleResponse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMultipleResponse.Location = new System.Drawing.Point(690, 45);
            this.cboMultipleResponse.Name = "cboMultipleResponse";
            this.cboMultipleResponse.Size = new System.Drawing.Size(180, 21);
            this.cboMultipleResponse.SelectedIndexChanged += new System.EventHandler(this.cboMultipleResponse_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 76);
            this.label14.Name = "label14";
            this.label14.Text = "Subject";
            // 
            // txtMultipleSubject
            // 
            this.txtMultipleSubject.Location = new System.Drawing.Point(100, 73);
            this.txtMultipleSubject.Name = "txtMultipleSubject";
            this.txtMultipleSubject.Size = new System.Drawing.Size(770, 21);
            this.txtMultipleSubject.Click += new System.EventHandler(this.txtMultipleSubject_Click);
            this.txtMultipleSubject.Validated += new System.EventHandler(this.txtMultipleSubject_Validated);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 104);
            this.label15.Name = "label15";
            this.label15.Text = "Message";
            // 
            // leMultipleEditor
            // 
            this.leMultipleEditor.Location = new System.Drawing.Point(100, 101);
            this.leMultipleEditor.Name = "leMultipleEditor";
            this.leMultipleEditor.Size = new System.Drawing.Size(770, 190);
            this.leMultipleEditor.Click += new System.EventHandler(this.leMultipleEditor_Click);
            this.leMultipleEditor.Validated += new System.EventHandler(this.leMultipleEditor_Validated);
            // 
            // gbDocProperties
            // 
            this.gbDocProperties.Controls.Add(this.groupBox2);
            this.gbDocProperties.Controls.Add(this.btnHdrIn);
            this.gbDocProperties.Controls.Add(this.btnHdrOut);
            this.gbDocProperties.Controls.Add(this.groupBox3);
            this.gbDocProperties.Controls.Add(this.btnUp);
            this.gbDocProperties.Controls.Add(this.btnDown);
            this.gbDocProperties.Controls.Add(this.btnInsertTable);
            this.gbDocProperties.Location = new System.Drawing.Point(6, 310);
            this.gbDocProperties.Name = "gbDocProperties";
            this.gbDocProperties.Size = new System.Drawing.Size(880, 232);
            this.gbDocProperties.Text = "Document properties";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.grdAvailableProperties);
            this.groupBox2.Location = new System.Drawing.Point(8, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(370, 206);
            this.groupBox2.Text = "Available";
            // 
            // grdAvailableProperties
            // 
            this.grdAvailableProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdAvailableProperties.MainView = this.gvProjectType;
            this.grdAvailableProperties.Name = "grdAvailableProperties";
            this.grdAvailableProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gvProjectType});
            // 
            // gvProjectType
            // 
            this.gvProjectType.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcFIELDID,
                this.gcFieldDesc});
            this.gvProjectType.GridControl = this.grdAvailableProperties;
            this.gvProjectType.Name = "gvProjectType";
            this.gvProjectType.OptionsBehavior.Editable = false;
            this.gvProjectType.OptionsSelection.MultiSelect = true;
            this.gvProjectType.OptionsView.ShowGroupPanel = false;
            // 
            // gcFIELDID
            // 
            this.gcFIELDID.FieldName = "FIELD_ID";
            this.gcFIELDID.Name = "gcFIELDID";
            // 
            // gcFieldDesc
            // 
            this.gcFieldDesc.Caption = "Property";
            this.gcFieldDesc.FieldName = "FIELD_NAME_DISPLAY";
            this.gcFieldDesc.Name = "gcFieldDesc";
            this.gcFieldDesc.Visible = true;
            this.gcFieldDesc.VisibleIndex = 0;
            // 
            // btnHdrIn
            // 
            this.btnHdrIn.Location = new System.Drawing.Point(386, 80);
            this.btnHdrIn.Name = "btnHdrIn";
            this.btnHdrIn.Size = new System.Drawing.Size(40, 25);
            this.btnHdrIn.Text = ">";
            this.btnHdrIn.Click += new System.EventHandler(this.btnHdrIn_Click);
            // 
            // btnHdrOut
            // 
            this.btnHdrOut.Location = new System.Drawing.Point(386, 112);
            this.btnHdrOut.Name = "btnHdrOut";
            this.btnHdrOut.Size = new System.Drawing.Size(40, 25);
            this.btnHdrOut.Text = "<";
            this.btnHdrOut.Click += new System.EventHandler(this.btnHdrOut_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.grdSelectedProperties);
            this.groupBox3.Location = new System.Drawing.Point(434, 18);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(370, 206);
            this.groupBox3.Text = "Selected";
            // 
            // grdSelectedProperties
            // 
            this.grdSelectedProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSelectedProperties.MainView = this.gridView1;
            this.grdSelectedProperties.Name = "grdSelectedProperties";
            this.grdSelectedProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gcSlNo,
                this.gcselFIELDID,
                this.gcSelFieldDesc});
            this.gridView1.GridControl = this.grdSelectedProperties;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // gcSlNo
            // 
            this.gcSlNo.FieldName = "SL_NO";
            this.gcSlNo.Name = "gcSlNo";
            // 
            // gcselFIELDID
            // 
            this.gcselFIELDID.FieldName = "FIELD_ID";
            this.gcselFIELDID.Name = "gcselFIELDID";
            // 
            // gcSelFieldDesc
            // 
            this.gcSelFieldDesc.Caption = "Property";
            this.gcSelFieldDesc.FieldName = "FIELD_NAME_DISPLAY";
            this.gcSelFieldDesc.Name = "gcSelFieldDesc";
            this.gcSelFieldDesc.Visible = true;
            this.gcSelFieldDesc.VisibleIndex = 0;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(812, 60);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(60, 25);
            this.btnUp.Text = "Up";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(812, 92);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(60, 25);
            this.btnDown.Text = "Down";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnInsertTable
            // 
            this.btnInsertTable.Location = new System.Drawing.Point(812, 140);
            this.btnInsertTable.Name = "btnInsertTable";
            this.btnInsertTable.Size = new System.Drawing.Size(60, 25);
            this.btnInsertTable.Text = "Insert";
            this.btnInsertTable.Click += new System.EventHandler(this.btnInsertTable_Click);
            // 
            // btnMultipleApply
            // 
            this.btnMultipleApply.Location = new System.Drawing.Point(576, 548);
            this.btnMultipleApply.Name = "btnMultipleApply";
            this.btnMultipleApply.Size = new System.Drawing.Size(100, 25);
            this.btnMultipleApply.Text = "Apply";
            this.btnMultipleApply.Click += new System.EventHandler(this.btnMultipleApply_Click);
            // 
            // btnMultipleOK
            // 
            this.btnMultipleOK.Location = new System.Drawing.Point(680, 548);
            this.btnMultipleOK.Name = "btnMultipleOK";
            this.btnMultipleOK.Size = new System.Drawing.Size(100, 25);
            this.btnMultipleOK.Text = "OK";
            this.btnMultipleOK.Click += new System.EventHandler(this.btnMultipleOK_Click);
            // 
            // btnMultipleCancel
            // 
            this.btnMultipleCancel.Location = new System.Drawing.Point(784, 548);
            this.btnMultipleCancel.Name = "btnMultipleCancel";
            this.btnMultipleCancel.Size = new System.Drawing.Size(100, 25);
            this.btnMultipleCancel.Text = "Close";
            this.btnMultipleCancel.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // frmWFMailConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 610);
            this.Controls.Add(this.TabControl);
            this.Name = "frmWFMailConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mail configuration";
            this.Activated += new System.EventHandler(this.frmWFMailConfig_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWFMailConfig_FormClosing);
            this.Load += new System.EventHandler(this.frmWFMailConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlGrpCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlResNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtlGrpNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailableProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvProjectType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSelectedProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.gbDocProperties.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gpSearch.ResumeLayout(false);
            this.gpSearch.PerformLayout();
            this.tbpMultiple.ResumeLayout(false);
            this.tbpSingle.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
