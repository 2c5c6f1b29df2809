namespace Workflow
{
    partial class frmSelectLinkReferDoc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectLinkReferDoc));
            this.grdDocs = new DevExpress.XtraGrid.GridControl();
            this.gvDocs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gdcDocID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gdcDOc_No = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gdcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gdcDocName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gdcLinkType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnSelect = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdDocs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDocs)).BeginInit();
            this.SuspendLayout();
            // 
            // grdDocs
            // 
            resources.ApplyResources(this.grdDocs, "grdDocs");
            this.grdDocs.MainView = this.gvDocs;
            this.grdDocs.Name = "grdDocs";
            this.grdDocs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDocs});
            // 
            // gvDocs
            // 
            this.gvDocs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gdcDocID,
            this.gdcDOc_No,
            this.gdcDescription,
            this.gdcDocName,
            this.gdcLinkType});
            this.gvDocs.GridControl = this.grdDocs;
            this.gvDocs.GroupCount = 1;
            this.gvDocs.Name = "gvDocs";
            this.gvDocs.OptionsBehavior.Editable = false;
            this.gvDocs.OptionsView.ShowGroupPanel = false;
            this.gvDocs.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gdcLinkType, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvDocs.DoubleClick += new System.EventHandler(this.gvDocs_DoubleClick);
            // 
            // gdcDocID
            // 
            resources.ApplyResources(this.gdcDocID, "gdcDocID");
            this.gdcDocID.FieldName = "IDOC_ID";
            this.gdcDocID.Name = "gdcDocID";
            this.gdcDocID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gdcDOc_No
            // 
            resources.ApplyResources(this.gdcDOc_No, "gdcDOc_No");
            this.gdcDOc_No.FieldName = "DOC_NO";
            this.gdcDOc_No.Name = "gdcDOc_No";
            this.gdcDOc_No.OptionsColumn.AllowMove = false;
            // 
            // gdcDescription
            // 
            resources.ApplyResources(this.gdcDescription, "gdcDescription");
            this.gdcDescription.FieldName = "DOC_DESCRIPTION";
            this.gdcDescription.Name = "gdcDescription";
            this.gdcDescription.OptionsColumn.AllowMove = false;
            // 
            // gdcDocName
            // 
            resources.ApplyResources(this.gdcDocName, "gdcDocName");
            this.gdcDocName.FieldName = "ORIGINAL_F_NAME";
            this.gdcDocName.Name = "gdcDocName";
            this.gdcDocName.OptionsColumn.AllowMove = false;
            // 
            // gdcLinkType
            // 
            resources.ApplyResources(this.gdcLinkType, "gdcLinkType");
            this.gdcLinkType.FieldName = "LINK_TYPE";
            this.gdcLinkType.Name = "gdcLinkType";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmSelectLinkReferDoc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.grdDocs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectLinkReferDoc";
            ((System.ComponentModel.ISupportInitialize)(this.grdDocs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDocs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grdDocs;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDocs;
        private DevExpress.XtraEditors.SimpleButton btnSelect;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraGrid.Columns.GridColumn gdcDocID;
        private DevExpress.XtraGrid.Columns.GridColumn gdcDOc_No;
        private DevExpress.XtraGrid.Columns.GridColumn gdcDocName;
        private DevExpress.XtraGrid.Columns.GridColumn gdcDescription;
        private DevExpress.XtraGrid.Columns.GridColumn gdcLinkType;
    }
}
