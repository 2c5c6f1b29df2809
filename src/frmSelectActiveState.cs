/*
 * Shows the rows of the first table of a caller-supplied DataSet in a read-only DevExpress tree
 * list, and on OK copies the chosen row into a new table named SELECTED_STATE in that same
 * DataSet. The caller passes the Tools object and the DataSet through the second constructor. Load
 * localizes the form, numbers the rows with ROW_ID and binds them, and OK then filters on that
 * number. A close is turned into a hide unless bClose is set, so the instance and its DataSet stay
 * readable after the dialog disappears. bOkClicked tells the caller whether OK was pressed.
 */
namespace Workflow
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmSelectActiveState : Form
    {
        private const string FormCaption = "Workflow";
        /// <summary>
        /// Set only by the second constructor; Load and every catch block use it for localizing,
        /// message titles and error logging, so the parameterless constructor leaves it null.
        /// </summary>
        private Shared.Tools oTools;   //Tools object
        #region Variables for storing passed in values
        /// <summary>
        /// The constructor replaces this new DataSet with the caller's own, so the ROW_ID column
        /// and the SELECTED_STATE table added here are visible to the caller after the dialog
        /// closes.
        /// </summary>
        public System.Data.DataSet oDs = new System.Data.DataSet();//Reference of Dataset
        int iOId = 0; //store object id
        string sOType = ""; //store object type
        #endregion



        private DevExpress.XtraTreeList.TreeList xtlSelectedActiveState;
        private System.Windows.Forms.Label lblMess;
        /// <summary>
        /// Flag to tell if the ok button is clicked.
        /// </summary>
        public bool bOkClicked = false;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnExit;
        /// <summary>
        /// Set by the exit handlers and by the first cancelled close; while it is false,
        /// FormClosing cancels the close and hides the form instead.
        /// </summary>
        public bool bClose = false;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public frmSelectActiveState()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public frmSelectActiveState(ref Shared.Tools roTools, ref DataSet oDsUser, int iobjId, string sObjType)
        {
            InitializeComponent();

            oTools = roTools;
            oDs = oDsUser;
            iOId = iobjId;
            sOType = sObjType;
        }
        #region Button and control click events
        //Ok button event
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before SelectActiveState runs, so it stays true even when the
                // copy fails and the error is only shown.
                bOkClicked = true;
                //call select active state function
                SelectActiveState();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }
        //cancel button click
        private void btnExit_Click_1(object sender, EventArgs e)
        {
            try
            {
                bOkClicked = false;
                this.Hide();
                bClose = true;
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }

        //dialog close
        private void frmSelectActiveState_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The first close request is cancelled and turned into Hide, which keeps the form
                // and its data alive for the caller; bClose becomes true, so a later close goes
                // through.
                if (bClose == false)
                {
                    e.Cancel = true;
                    bClose = true;
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }
        #endregion

        //function to show the active states in the tree list
        private void DispalyActiveState()
        {
            try
            {
                // Numbering starts at 1 and rises by one per row in table order, so three rows get
                // ROW_ID 1, 2 and 3; SelectActiveState later filters on this value.
                Int32 ID = 1;
                // Add the ROW_ID column.
                oDs.Tables.Add();
                oDs.Tables[0].Columns.Add("ROW_ID", System.Type.GetType("System.Int32"));
                oDs.AcceptChanges();

                foreach (DataRow drLocal in oDs.Tables[0].Rows)
                {
                    drLocal["ROW_ID"] = ID;
                    ID += 1;
                }
                xtlSelectedActiveState.DataSource = oDs.Tables[0];
                xtlSelectedActiveState.KeyFieldName = "ROW_Id";

                // The tree list is first bound to the table so that the key field can be set, then
                // rebound to the table's DefaultView, which is the same view that
                // SelectActiveState filters.
                xtlSelectedActiveState.DataSource = oDs.Tables[0].DefaultView;

                foreach (DevExpress.XtraTreeList.Columns.TreeListColumn oTlistLocal in xtlSelectedActiveState.Columns)
                {
                    oTlistLocal.OptionsColumn.AllowMoveToCustomizationForm = false;
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }

        //form loaded
        private void frmSelectActiveState_Load(object sender, EventArgs e)
        {
            try
            {
                oTools.Localize(this, Shared.Enumerators.FormID.WorkFlow_frmSelectActiveState);

                DispalyActiveState();//call active state display function

                //Call to Zero Foot Print Utility function
                Shared.CWEIManager oCWEIManager = null;
                Object oCaller;
                string sReturnMessage;

                oCWEIManager = new Shared.CWEIManager(ref oTools);
                oCaller = this;
                sReturnMessage = string.Empty;

                // Registers this form with CWEIManager by module name and form name; a non-success
                // code is ignored and loading carries on.
                if (oCWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oCaller, ref sReturnMessage) != ((int)Shared.CWEIManager.ErrorCode.CWEIMANAGER_SUCCESS))
                {
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Function to get the selected row and stores in new table 
        /// </summary>
        private void SelectActiveState()
        {
            try
            {
                DataTable dtLocal = new DataTable();
                //Assigning row filter
                oDs.Tables[0].DefaultView.RowFilter = "ROW_ID = " + xtlSelectedActiveState.Selection[0]["ROW_ID"].ToString();
                //Get selected Active State values
                dtLocal = oDs.Tables[0].DefaultView.ToTable("SELECTED_STATE");
                //Adding to Dataset table
                oDs.Tables.Add(dtLocal);
                //Accept Dataset table
                oDs.AcceptChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, FormCaption);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Wired to the exit button in InitializeComponent: it allows the close and hides the form,
        /// and leaves bOkClicked as it was.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                bClose = true;
                this.Hide();
            }
            catch
            {
            }
        }

        #region window generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires btnExit to btnExit_Click and the form's Load event; sizes and texts come from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectActiveState));
            this.xtlSelectedActiveState = new DevExpress.XtraTreeList.TreeList();
            this.lblMess = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.xtlSelectedActiveState)).BeginInit();
            this.SuspendLayout();
            // 
            // xtlSelectedActiveState
            // 
            resources.ApplyResources(this.xtlSelectedActiveState, "xtlSelectedActiveState");
            this.xtlSelectedActiveState.Name = "xtlSelectedActiveState";
            this.xtlSelectedActiveState.OptionsBehavior.Editable = false;
            this.xtlSelectedActiveState.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlSelectedActiveState.OptionsView.ShowFocusedFrame = false;
            this.xtlSelectedActiveState.OptionsView.ShowRoot = false;
            // 
            // lblMess
            // 
            resources.ApplyResources(this.lblMess, "lblMess");
            this.lblMess.Name = "lblMess";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // frmSelectActiveState
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblMess);
            this.Controls.Add(this.xtlSelectedActiveState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectActiveState";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmSelectActiveState_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtlSelectedActiveState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
