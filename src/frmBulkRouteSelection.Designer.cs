namespace Workflow
{
    partial class frmBulkRouteSelection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBulkRouteSelection));
            this.btnRoute = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();            
            this.panel1 = new System.Windows.Forms.Panel();
            this.gcBulkRoute = new DevExpress.XtraGrid.GridControl();
            this.gvBulkRoute = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcBulkRoute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBulkRoute)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRoute
            // 
            this.btnRoute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRoute.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRoute.Location = new System.Drawing.Point(729, 389);
            this.btnRoute.Name = "btnRoute";
            this.btnRoute.Size = new System.Drawing.Size(75, 23);
            this.btnRoute.TabIndex = 17;
            this.btnRoute.Text = "&Send";
            this.btnRoute.UseVisualStyleBackColor = true;
            this.btnRoute.Click += new System.EventHandler(this.btnRoute_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(810, 389);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);            

            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.gcBulkRoute);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(897, 371);
            this.panel1.TabIndex = 19;
            // 
            // gcBulkRoute
            // 
            this.gcBulkRoute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcBulkRoute.Location = new System.Drawing.Point(0, 0);
            this.gcBulkRoute.MainView = this.gvBulkRoute;
            this.gcBulkRoute.Name = "gcBulkRoute";
            this.gcBulkRoute.Size = new System.Drawing.Size(897, 371);
            this.gcBulkRoute.TabIndex = 18;
            this.gcBulkRoute.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvBulkRoute});
            // 
            // gvBulkRoute
            // 
            this.gvBulkRoute.GridControl = this.gcBulkRoute;
            this.gvBulkRoute.Name = "gvBulkRoute";
            this.gvBulkRoute.OptionsBehavior.Editable = false;
            this.gvBulkRoute.OptionsSelection.MultiSelect = true;
            // 
            // frmBulkRouteSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(897, 424);
            this.Controls.Add(this.panel1);            
            this.Controls.Add(this.btnRoute);
            this.Controls.Add(this.btnCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmBulkRouteSelection";
            this.Text = "Send";
            this.Load += new System.EventHandler(this.frmBulkRouteSelection_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcBulkRoute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBulkRoute)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnRoute;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.GridControl gcBulkRoute;
        private DevExpress.XtraGrid.Views.Grid.GridView gvBulkRoute;
        private System.Windows.Forms.Panel panel1;
    }
}
