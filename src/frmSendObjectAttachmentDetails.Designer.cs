namespace Workflow
{
    partial class frmSendObjectAttachmentDetails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSendObjectAttachmentDetails));
            this.spcAttMain = new System.Windows.Forms.SplitContainer();
            this.spcObjects = new System.Windows.Forms.SplitContainer();
            this.pnlAttachedObjects = new System.Windows.Forms.Panel();
            this.xtlAttachedObjects = new DevExpress.XtraTreeList.TreeList();
            this.trlsFileIcons = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riImgCmbo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imlFileIcons = new System.Windows.Forms.ImageList(this.components);
            this.trlsObjName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlsObjType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlstObjId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlsParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblAttachment = new System.Windows.Forms.Label();
            this.pnlRelatedDocuments = new System.Windows.Forms.Panel();
            this.lblNoDisplay = new System.Windows.Forms.Label();
            this.xtlRelatedObjects = new DevExpress.XtraTreeList.TreeList();
            this.trlstFileIcons = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riImgCmbo1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imgRefer = new System.Windows.Forms.ImageList(this.components);
            this.trlstAssoId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlstAssoType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlstFileID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.trlstFileName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblRelatedDocument = new System.Windows.Forms.Label();
            this.pnlObjectPreview = new System.Windows.Forms.Panel();
            this.wbPreview = new System.Windows.Forms.WebBrowser();
            this.imgOtherIcons = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spcAttMain)).BeginInit();
            this.spcAttMain.Panel1.SuspendLayout();
            this.spcAttMain.Panel2.SuspendLayout();
            this.spcAttMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcObjects)).BeginInit();
            this.spcObjects.Panel1.SuspendLayout();
            this.spcObjects.Panel2.SuspendLayout();
            this.spcObjects.SuspendLayout();
            this.pnlAttachedObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlAttachedObjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImgCmbo)).BeginInit();
            this.pnlRelatedDocuments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlRelatedObjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImgCmbo1)).BeginInit();
            this.pnlObjectPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // spcAttMain
            // 
            resources.ApplyResources(this.spcAttMain, "spcAttMain");
            this.spcAttMain.Name = "spcAttMain";
            // 
            // spcAttMain.Panel1
            // 
            this.spcAttMain.Panel1.Controls.Add(this.spcObjects);
            // 
            // spcAttMain.Panel2
            // 
            this.spcAttMain.Panel2.Controls.Add(this.pnlObjectPreview);
            // 
            // spcObjects
            // 
            resources.ApplyResources(this.spcObjects, "spcObjects");
            this.spcObjects.Name = "spcObjects";
            // 
            // spcObjects.Panel1
            // 
            this.spcObjects.Panel1.Controls.Add(this.pnlAttachedObjects);
            // 
            // spcObjects.Panel2
            // 
            this.spcObjects.Panel2.Controls.Add(this.pnlRelatedDocuments);
            // 
            // pnlAttachedObjects
            // 
            this.pnlAttachedObjects.Controls.Add(this.xtlAttachedObjects);
            this.pnlAttachedObjects.Controls.Add(this.lblAttachment);
            resources.ApplyResources(this.pnlAttachedObjects, "pnlAttachedObjects");
            this.pnlAttachedObjects.Name = "pnlAttachedObjects";
            // 
            // xtlAttachedObjects
            // 
            this.xtlAttachedObjects.Appearance.SelectedRow.BackColor = System.Drawing.Color.Blue;
            this.xtlAttachedObjects.Appearance.SelectedRow.Options.UseBackColor = true;
            this.xtlAttachedObjects.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.trlsFileIcons,
            this.trlsObjName,
            this.trlsObjType,
            this.trlstObjId,
            this.trlsParentId});
            resources.ApplyResources(this.xtlAttachedObjects, "xtlAttachedObjects");
            this.xtlAttachedObjects.Name = "xtlAttachedObjects";
            this.xtlAttachedObjects.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlAttachedObjects.OptionsView.ShowColumns = false;
            this.xtlAttachedObjects.OptionsView.ShowHorzLines = false;
            this.xtlAttachedObjects.OptionsView.ShowIndicator = false;
            this.xtlAttachedObjects.OptionsView.ShowVertLines = false;
            this.xtlAttachedObjects.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riImgCmbo});
            this.xtlAttachedObjects.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.xtlAttachedObjects.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlAttachedObjects_FocusedNodeChanged);
            this.xtlAttachedObjects.Click += new System.EventHandler(this.xtlAttachedObjects_Click);
            this.xtlAttachedObjects.Enter += new System.EventHandler(this.xtlAttachedObjects_Enter);
            // 
            // trlsFileIcons
            // 
            this.trlsFileIcons.ColumnEdit = this.riImgCmbo;
            this.trlsFileIcons.FieldName = "FILE_ICONS";
            this.trlsFileIcons.Name = "trlsFileIcons";
            this.trlsFileIcons.OptionsColumn.AllowEdit = false;
            this.trlsFileIcons.OptionsColumn.AllowFocus = false;
            this.trlsFileIcons.OptionsColumn.AllowSize = false;
            this.trlsFileIcons.OptionsColumn.AllowSort = false;
            this.trlsFileIcons.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.trlsFileIcons, "trlsFileIcons");
            // 
            // riImgCmbo
            // 
            resources.ApplyResources(this.riImgCmbo, "riImgCmbo");
            this.riImgCmbo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riImgCmbo.Buttons"))))});
            this.riImgCmbo.Name = "riImgCmbo";
            this.riImgCmbo.SmallImages = this.imlFileIcons;
            // 
            // imlFileIcons
            // 
            this.imlFileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imlFileIcons, "imlFileIcons");
            this.imlFileIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // trlsObjName
            // 
            resources.ApplyResources(this.trlsObjName, "trlsObjName");
            this.trlsObjName.FieldName = "OBJECT_NAME";
            this.trlsObjName.Name = "trlsObjName";
            this.trlsObjName.OptionsColumn.AllowEdit = false;
            this.trlsObjName.OptionsColumn.ReadOnly = true;
            // 
            // trlsObjType
            // 
            this.trlsObjType.FieldName = "OBJECT_TYPE";
            this.trlsObjType.Name = "trlsObjType";
            resources.ApplyResources(this.trlsObjType, "trlsObjType");
            // 
            // trlstObjId
            // 
            this.trlstObjId.FieldName = "OBJECT_ID";
            this.trlstObjId.Name = "trlstObjId";
            resources.ApplyResources(this.trlstObjId, "trlstObjId");
            // 
            // trlsParentId
            // 
            this.trlsParentId.FieldName = "PARENT_ID";
            this.trlsParentId.Name = "trlsParentId";
            // 
            // lblAttachment
            // 
            resources.ApplyResources(this.lblAttachment, "lblAttachment");
            this.lblAttachment.Name = "lblAttachment";
            // 
            // pnlRelatedDocuments
            // 
            this.pnlRelatedDocuments.Controls.Add(this.lblNoDisplay);
            this.pnlRelatedDocuments.Controls.Add(this.xtlRelatedObjects);
            this.pnlRelatedDocuments.Controls.Add(this.lblRelatedDocument);
            resources.ApplyResources(this.pnlRelatedDocuments, "pnlRelatedDocuments");
            this.pnlRelatedDocuments.Name = "pnlRelatedDocuments";
            // 
            // lblNoDisplay
            // 
            resources.ApplyResources(this.lblNoDisplay, "lblNoDisplay");
            this.lblNoDisplay.BackColor = System.Drawing.SystemColors.Window;
            this.lblNoDisplay.Name = "lblNoDisplay";
            // 
            // xtlRelatedObjects
            // 
            this.xtlRelatedObjects.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.trlstFileIcons,
            this.trlstAssoId,
            this.trlstAssoType,
            this.treeListColumn1,
            this.trlstFileID,
            this.trlstFileName});
            resources.ApplyResources(this.xtlRelatedObjects, "xtlRelatedObjects");
            this.xtlRelatedObjects.Name = "xtlRelatedObjects";
            this.xtlRelatedObjects.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlRelatedObjects.OptionsView.ShowColumns = false;
            this.xtlRelatedObjects.OptionsView.ShowHorzLines = false;
            this.xtlRelatedObjects.OptionsView.ShowIndicator = false;
            this.xtlRelatedObjects.OptionsView.ShowVertLines = false;
            this.xtlRelatedObjects.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riImgCmbo1});
            this.xtlRelatedObjects.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.xtlRelatedObjects.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlRelatedObjects_FocusedNodeChanged);
            this.xtlRelatedObjects.Click += new System.EventHandler(this.xtlRelatedObjects_Click);
            this.xtlRelatedObjects.Enter += new System.EventHandler(this.xtlRelatedObjects_Enter);
            // 
            // trlstFileIcons
            // 
            this.trlstFileIcons.ColumnEdit = this.riImgCmbo1;
            this.trlstFileIcons.FieldName = "FILE_TYPE";
            this.trlstFileIcons.Name = "trlstFileIcons";
            this.trlstFileIcons.OptionsColumn.AllowEdit = false;
            this.trlstFileIcons.OptionsColumn.AllowFocus = false;
            this.trlstFileIcons.OptionsColumn.AllowMove = false;
            this.trlstFileIcons.OptionsColumn.AllowSort = false;
            this.trlstFileIcons.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.trlstFileIcons, "trlstFileIcons");
            // 
            // riImgCmbo1
            // 
            resources.ApplyResources(this.riImgCmbo1, "riImgCmbo1");
            this.riImgCmbo1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riImgCmbo1.Buttons"))))});
            this.riImgCmbo1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items"), resources.GetString("riImgCmbo1.Items1"), ((int)(resources.GetObject("riImgCmbo1.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items3"), resources.GetString("riImgCmbo1.Items4"), ((int)(resources.GetObject("riImgCmbo1.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items6"), resources.GetString("riImgCmbo1.Items7"), ((int)(resources.GetObject("riImgCmbo1.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items9"), resources.GetString("riImgCmbo1.Items10"), ((int)(resources.GetObject("riImgCmbo1.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items12"), resources.GetString("riImgCmbo1.Items13"), ((int)(resources.GetObject("riImgCmbo1.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items15"), resources.GetString("riImgCmbo1.Items16"), ((int)(resources.GetObject("riImgCmbo1.Items17")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riImgCmbo1.Items18"), resources.GetString("riImgCmbo1.Items19"), ((int)(resources.GetObject("riImgCmbo1.Items20"))))});
            this.riImgCmbo1.LargeImages = this.imgRefer;
            this.riImgCmbo1.Name = "riImgCmbo1";
            this.riImgCmbo1.SmallImages = this.imgRefer;
            // 
            // imgRefer
            // 
            this.imgRefer.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgRefer.ImageStream")));
            this.imgRefer.TransparentColor = System.Drawing.Color.Transparent;
            this.imgRefer.Images.SetKeyName(0, "Markup 32X32.png");
            this.imgRefer.Images.SetKeyName(1, "Comments-32x32.png");
            this.imgRefer.Images.SetKeyName(2, "Spector 32X32.png");
            this.imgRefer.Images.SetKeyName(3, "attachment-icon 32x32.png");
            this.imgRefer.Images.SetKeyName(4, "squad check commentds-32x32.png");
            this.imgRefer.Images.SetKeyName(5, "Clinet Comments.png");
            this.imgRefer.Images.SetKeyName(6, "PDF-icon16x16.png");
            this.imgRefer.Images.SetKeyName(7, "Actions-view-pim-tasks-icon16x16.png");
            this.imgRefer.Images.SetKeyName(8, "1417020986_document-open-16.png");
            // 
            // trlstAssoId
            // 
            this.trlstAssoId.FieldName = "UNIQUE_ID";
            this.trlstAssoId.Name = "trlstAssoId";
            // 
            // trlstAssoType
            // 
            this.trlstAssoType.FieldName = "DISPLAY_NAME";
            this.trlstAssoType.Name = "trlstAssoType";
            this.trlstAssoType.OptionsColumn.AllowEdit = false;
            this.trlstAssoType.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.trlstAssoType, "trlstAssoType");
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "PARENT_ID";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // trlstFileID
            // 
            this.trlstFileID.FieldName = "FILE_ID";
            this.trlstFileID.Name = "trlstFileID";
            // 
            // trlstFileName
            // 
            this.trlstFileName.FieldName = "ORIGINAL_F_NAME";
            this.trlstFileName.Name = "trlstFileName";
            // 
            // lblRelatedDocument
            // 
            resources.ApplyResources(this.lblRelatedDocument, "lblRelatedDocument");
            this.lblRelatedDocument.Name = "lblRelatedDocument";
            // 
            // pnlObjectPreview
            // 
            this.pnlObjectPreview.BackColor = System.Drawing.Color.White;
            this.pnlObjectPreview.Controls.Add(this.wbPreview);
            resources.ApplyResources(this.pnlObjectPreview, "pnlObjectPreview");
            this.pnlObjectPreview.Name = "pnlObjectPreview";
            // 
            // wbPreview
            // 
            resources.ApplyResources(this.wbPreview, "wbPreview");
            this.wbPreview.Name = "wbPreview";
            // 
            // imgOtherIcons
            // 
            this.imgOtherIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgOtherIcons.ImageStream")));
            this.imgOtherIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgOtherIcons.Images.SetKeyName(0, "");
            this.imgOtherIcons.Images.SetKeyName(1, "");
            this.imgOtherIcons.Images.SetKeyName(2, "");
            this.imgOtherIcons.Images.SetKeyName(3, "");
            this.imgOtherIcons.Images.SetKeyName(4, "");
            this.imgOtherIcons.Images.SetKeyName(5, "CR.png");
            this.imgOtherIcons.Images.SetKeyName(6, "CN.png");
            // 
            // frmSendObjectAttachmentDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spcAttMain);
            this.Name = "frmSendObjectAttachmentDetails";
            this.Load += new System.EventHandler(this.frmSendObjectAttachmentDetails_Load);
            this.spcAttMain.Panel1.ResumeLayout(false);
            this.spcAttMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcAttMain)).EndInit();
            this.spcAttMain.ResumeLayout(false);
            this.spcObjects.Panel1.ResumeLayout(false);
            this.spcObjects.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcObjects)).EndInit();
            this.spcObjects.ResumeLayout(false);
            this.pnlAttachedObjects.ResumeLayout(false);
            this.pnlAttachedObjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlAttachedObjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImgCmbo)).EndInit();
            this.pnlRelatedDocuments.ResumeLayout(false);
            this.pnlRelatedDocuments.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlRelatedObjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riImgCmbo1)).EndInit();
            this.pnlObjectPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spcAttMain;
        private System.Windows.Forms.SplitContainer spcObjects;
        private System.Windows.Forms.Panel pnlAttachedObjects;
        private System.Windows.Forms.Panel pnlRelatedDocuments;
        private System.Windows.Forms.Label lblAttachment;
        private System.Windows.Forms.Label lblRelatedDocument;
        private System.Windows.Forms.Panel pnlObjectPreview;
        private System.Windows.Forms.ImageList imlFileIcons;
        private System.Windows.Forms.ImageList imgOtherIcons;
        private DevExpress.XtraTreeList.TreeList xtlAttachedObjects;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlsFileIcons;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riImgCmbo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlsObjName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlsObjType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstObjId;
        private DevExpress.XtraTreeList.TreeList xtlRelatedObjects;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstAssoId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstAssoType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlsParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstFileIcons;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riImgCmbo1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private System.Windows.Forms.ImageList imgRefer;
        private System.Windows.Forms.Label lblNoDisplay;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstFileID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trlstFileName;
        private System.Windows.Forms.WebBrowser wbPreview;
    }
}
