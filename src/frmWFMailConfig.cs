/*
 * Defines the fields and constructors of a Windows Forms dialog that configures workflow mail. The
 * dialog holds designer-declared controls for subject, message, response, sender, recipient,
 * object and property pickers. It also holds tree lists for resources and groups, and editors
 * split across single and multiple tabs. The data constructor stores the shared tools object and
 * the workflow and team ids. It also copies each caller's DataSet into private fields, so edits
 * made in the form do not reach the caller's sets through these fields. Any constructor failure is
 * logged through the tools object and never rethrown.
 */
#region Namespaces            
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Shared;
using WSecurity;
using EPCBL;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

#endregion
namespace Workflow
{
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gpSearch;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cboResponse;

        /// <summary>
        /// Flow-diagram control; no value is set for it in the constructors shown here.
        /// </summary>
        private Lassalle.Flow.AddFlow afWorkFlow;
        /// <summary>
        /// The four tree lists pair current and next stages for resources and groups; the numbered
        /// columns are declared directly under xtlGrpNext and xtlResNext.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList xtlResCurrent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResTeamId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResStageId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn StageResLoginName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn StageResUserName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResLastEditedBy;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ResLastEditedOn;
        private DevExpress.XtraTreeList.TreeList xtlGrpCurrent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupTeamId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupStageId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupLastEditedBy;
        private DevExpress.XtraTreeList.Columns.TreeListColumn GroupLastEditedOn;
        private DevExpress.XtraTreeList.TreeList xtlGrpNext;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn12;
        private DevExpress.XtraTreeList.TreeList xtlResNext;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
        /// <summary>
        /// No value is assigned in the code shown, so both colours keep the Color default,
        /// Color.Empty, until set elsewhere.
        /// </summary>
        private Color mcDefaultNodeFillColor;
        private Color mcDefaultNodeForeColor;        
        /// <summary>
        /// Only the data constructor sets this, so it stays null on a form built with the
        /// parameterless constructor.
        /// </summary>
        private Shared.Tools oTools;
        private TextBox oTextBox1;
        private TextBox oTextBox2;                
        private NumericUpDown nudZoom;
        private Label label1;
        private Button btnImportMail;
        private Button btnOk;
        private Button btnInsert;
        private ComboBox cboProperties;
        private Label label8;
        private ComboBox cboObject;
        private Label label2;
        private ComboBox cboTo;
        private ComboBox cboFrom;        
        private Panel panel1;
        private WrenchEditorControl.LAMBEditor lambEditor;
        private TabControl TabControl;
        private TabPage tbpSingle;
        private TabPage tbpMultiple;
        private GroupBox groupBox1;
        private LinkLabel lnklblShowWF;
        private WrenchEditorControl.LAMBEditor leMultipleEditor;
        private ComboBox cboMultipleNextStage;
        private ComboBox cboMultipleCurrentStage;
        private ComboBox cboMultipleObjects;
        private Label label10;
        private ComboBox cboMultipleResponse;
        private TextBox txtMultipleSubject;        
        private TextBox textBox2;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private GroupBox gbDocProperties;
        private Button btnInsertTable;
        private Button btnDown;
        private Button btnUp;
        private Button btnHdrOut;
        private Button btnHdrIn;
        private Button btnMultipleOK;
        private Button btnMultipleCancel;
        private Button btnMultipleApply;
        private DevExpress.XtraGrid.GridControl grdAvailableProperties;
        private DevExpress.XtraGrid.Views.Grid.GridView gvProjectType;
        private DevExpress.XtraGrid.Columns.GridColumn gcFieldDesc;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit txtItemName;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rpiLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit txtSite;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rpiPtype;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rTemplate;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rpiLocation;
        private DevExpress.XtraGrid.GridControl grdSelectedProperties;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gcSelFieldDesc;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraGrid.Columns.GridColumn gcselFIELDID;
        private DevExpress.XtraGrid.Columns.GridColumn gcFIELDID;
        private DevExpress.XtraGrid.Columns.GridColumn gcSlNo;
        private GroupBox groupBox2;
        private GroupBox groupBox3;        
        /// <summary>
        /// Starts null; Dispose checks for null before disposing it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs on both paths so the base form always releases its own handle and controls.
            base.Dispose(disposing);
        }
        #endregion
        #region Variables Declaration
        /// <summary>
        /// These stay 0 until the data constructor assigns the workflow and team ids; iStageId and
        /// bCanClose keep their defaults here.
        /// </summary>
        int iWFteamID = 0;
        int iWfId = 0;
        int iStageId = 0;
        bool bCanClose = false;
        /// <summary>
        /// Every DataSet starts empty rather than null, so code reading these fields does not hit
        /// null even after the parameterless constructor.
        /// </summary>
        DataSet oDsRes = new DataSet();
        DataSet oDsResNext = new DataSet();
        DataSet oDsGroup = new DataSet();
        DataSet oDsGroupNext = new DataSet();
        DataSet oDsStage = new DataSet();
        DataSet oDsLink = new DataSet();
        DataSet oDs = new DataSet();        
        DataSet roDs = new DataSet();
        DataSet oDsObject = new DataSet();
        DataSet oDsProperties = new DataSet();
        DataSet oDsStageDtls = new DataSet();
        /// <summary>
        /// Standalone tables for destination stages, for the single and multiple tabs respectively;
        /// both start with no columns.
        /// </summary>
        DataTable oDtDestinationStage = new DataTable();        
        String sTemp = string.Empty;
        DataSet oDsMultipleProperties = new DataSet();
        DataTable oDtMultipleDestinationStage = new DataTable();        
        DataSet oDsMultipleStageDtls = new DataSet();
        DataSet oDsMultipleLink = new DataSet();        
        DataSet oDsCommonPropeties = new DataSet();
        /// <summary>
        /// Public so a caller can read back the mail set after the dialog closes; the constructor
        /// replaces it with a copy of the caller's set.
        /// </summary>
        public DataSet oDsMail = new DataSet();
        DataSet oDsMailLocal = new DataSet();
        /// <summary>
        /// Set from the constructor's bPApplyChecking argument; public so callers can read or
        /// change it afterwards.
        /// </summary>
        public bool bApplyChecking = false;
        /// <summary>
        /// Defaults to true and is public; nothing in the code shown changes it.
        /// </summary>
        public bool bSelectIndex = true;
        private DataSet oDsMailMappingDetails = new DataSet();
        private DataSet oDsMultipleMailMappingDetails = new DataSet();

        #endregion
        #region Constructor
        /// <summary>
        /// Leaves the tools reference null, ids at 0 and all data sets empty.
        /// </summary>
        public frmWFMailConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ref parameters are only read and copied, never reassigned, so the caller's variables
        /// keep pointing at their original sets.
        /// </summary>
        public frmWFMailConfig(int iWorkflowId, int iPWFteamID,bool bPApplyChecking, ref Shared.Tools roTools, ref DataSet oDsRes, ref DataSet oDsGroup, ref DataSet oDsMail, ref DataSet oDsStage, ref DataSet oDsLink)
        {

            // Wraps all setup, so a failure in InitializeComponent or a Copy leaves the form
            // partly set up instead of propagating.
            try
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                oTools = roTools;
                // The parameter names shadow the fields, so this. selects the field, while an
                // unqualified name is the argument.
                this.oDsMail = oDsMail.Copy();
                // Copies the argument directly, not this.oDsMail, giving two independent copies:
                // the public one and a local one.
                oDsMailLocal = oDsMail.Copy();
                this.oDsRes = oDsRes.Copy();
                // The same resource set is copied twice so the current-stage and next-stage views
                // each get their own rows; editing one does not change the other.
                this.oDsResNext = oDsRes.Copy();
                this.oDsGroup = oDsGroup.Copy();
                // Groups follow the same pattern as resources, with separate current and next
                // copies.
                this.oDsGroupNext = oDsGroup.Copy();
                this.oDsStage = oDsStage.Copy();
                this.oDsLink = oDsLink.Copy();
                // Flag and ids are assigned after the copies, so an exception in any Copy leaves
                // them at their defaults.
                this.bApplyChecking = bPApplyChecking;
                this.iWFteamID = iPWFteamID;
                this.iWfId = iWorkflowId;
            }
            catch (Exception ex)
            {
                // Logging is guarded separately so an exception inside ErrorLog is swallowed and
                // the constructor still returns.
                try
                {
                    // Passes the full exception text, the short message, the form's class name,
                    // the control name and the module name as context.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmWFMailConfig", this.Name, "Workflow");
                }
                catch { }
            }
        }
        #endregion
    }
}
