/*
 * Shows a caller-supplied table of workflow users in a grid so sequence, planned date or forward
 * permission can be edited, then validates the edits. The caller sets Users, WorkflowType,
 * SendOption and SendRule before the form loads. Load calls DisplayData, which picks the visible
 * columns, clears SEQUENCE and PLAN_DATE on rows whose APPROVAL_OF_STAGE is not "2", and binds the
 * same table to the grid. OK runs ValidateData and, if it passes, sets FormOperation to 1 and
 * hides the form; Cancel closes it. Focus and mouse events switch sequence and date editing per
 * row.
 */
#region
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Shared;
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using WMsg;
#endregion

namespace Workflow {
    public partial class frmWFUpdateSequence : Form {
        //Tools
        Shared.Tools oTools = null;

        //Datatables
        DataTable oDtUsers = new DataTable();

        //Workflow type
        cWorkFlow.WorkflowType eWFType = cWorkFlow.WorkflowType.SendGuided;

        //Send option
        cWorkFlow.SendOption eSendOption = cWorkFlow.SendOption.Send;

        // To check whether the recalling a doc is normal recall or reassign. when recall, the type is send guided. but send rule is sequential or parallel. 
        int iWFRule = 0;

        //Form Operation
        int iFormOperation = 0;

        //Constructors
        public frmWFUpdateSequence() {
            // Leaves oTools null; the catch blocks that call oTools.ErrorLog wrap it in their own
            // empty catch.
            InitializeComponent();
        }

        public frmWFUpdateSequence(ref Shared.Tools roTools) {
            InitializeComponent();
            // The Tools object is used for error logging, the message box caption and EIP
            // registration.
            oTools = roTools;
        }

        //Properties
        public DataTable Users {
            get {
                // The same table instance is bound to the grid, so after OK the caller reads the
                // edited values from it.
                return oDtUsers;
            }
            set {
                // Must be set before Load, because DisplayData reads it only there.
                oDtUsers = value;
            }
        }

        /// <summary>
        /// Returns Form Operation. 
        /// //0 - Cancel. 1 - OK.
        /// </summary>
        public int FormOperation {
            get {
                // Stays 0 unless OK passes validation; Cancel or closing the window leaves it at
                // 0.
                return iFormOperation;
            }
        }

        public cWorkFlow.WorkflowType WorkflowType {
            set {
                // Read by DisplayData, ValidateData and the focused-row handler, so set it before
                // the form loads.
                eWFType = value;
            }
        }

        public cWorkFlow.SendOption SendOption {
            set {
                // Forward makes DisplayData show only the CAN_FORWARD column among the editable
                // ones.
                eSendOption = value;
            }
        }

        /// <summary>
        /// To check whether the recalling a doc is normal recall or reassign. 
        /// when recall, the type is send guided. but send rule is sequential or parallel. 
        /// </summary>
        public int SendRule {
            set {
                // A value of 1 makes ValidateData require a sequence on every row of a guided
                // send, and makes sequence and date editable in unguided sends.
                iWFRule = value;
            }
        }

        //Methods
        private void frmWFUpdateSequence_Load(object sender, EventArgs e) {
            try {
                // DisplayData runs first, so the grid is bound even if the EIP registration below
                // throws.
                DisplayData();

                //Reg with EIP
                Shared.CWEIManager oEIP = null;
                object myform = null;
                oEIP = new Shared.CWEIManager(ref oTools);
                myform = this;
                string vsRetMesg = string.Empty;
                if (!(oEIP.Initialise(Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref myform, ref vsRetMesg) == 1)) {
                }
            } catch (Exception ex) {
                try {
                    // Errors from DisplayData or the registration are logged and the form stays
                    // open.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmWFUpdateSequence_Load", this.Name, " Workflow");
                } catch { }
            }
        }

        private void btnOK_Click(object sender, EventArgs e) {
            try {
                string sRetMsg = string.Empty;
                // On failure the message is shown and the form stays open with FormOperation
                // unchanged.
                if (!(ValidateData(oDtUsers, ref sRetMsg) == 1)) {
                    MessageBox.Show(sRetMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                iFormOperation = 1; //OK
                // Hides instead of closing, so the caller can still read FormOperation and Users.
                this.Hide();

            } catch (Exception exp) {
                try {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "btnOK_Click", this.Name, " Workflow");
                } catch { }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            try {
                // FormOperation remains 0.
                Close();

            } catch (Exception exp) {
                try {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "btnCancel_Click", this.Name, " Workflow");
                } catch { }
            }
        }

        private void DisplayData() {
            try {
                if (oDtUsers != null) {
                    //Hide Can Forward Column
                    gcCanForward.Visible = false;

                    //Hide Unnecessary columns
                    if (eWFType == cWorkFlow.WorkflowType.SendUnguided) {
                        // Unguided sends hide the stage and planned-date columns.
                        gcStageName.Visible = false;
                        gcPlannedDate.Visible = false;
                    }

                    if (eSendOption == cWorkFlow.SendOption.Forward) {
                        gcPlannedDate.Visible = false;
                        gcStageName.Visible = false;
                        gcSequence.Visible = false;

                        gcCanForward.Visible = true;
                        gcCanForward.OptionsColumn.ShowInCustomizationForm = true;

                        // CAN_FORWARD is added only once, with every row set to 1, which matches
                        // the check editor's ValueChecked, so all users start allowed to forward.
                        if (oDtUsers.Columns.Contains("CAN_FORWARD") == false) {
                            oDtUsers.Columns.Add("CAN_FORWARD", typeof(int));

                            foreach (DataRow oRow in oDtUsers.Rows) {
                                oRow["CAN_FORWARD"] = 1;
                            }
                            // Commits the defaults so they do not show as pending row changes.
                            oDtUsers.AcceptChanges();
                        }
                    } else {
                        // This runs after the unguided block, so for any option other than Forward
                        // the planned-date column is shown again even for unguided sends, while
                        // stage name stays hidden.
                        gcPlannedDate.Visible = true;
                        gcCanForward.Visible = false;
                        gcCanForward.OptionsColumn.ShowInCustomizationForm = false;
                    }

                    //Planned date & sequence is not usefull for users with ApprovalOfStage = 2
                    foreach (DataRow drUser in oDtUsers.Rows) {
                        // A DBNull APPROVAL_OF_STAGE gives "", so such rows are also cleared; if
                        // SEQUENCE, PLAN_DATE or APPROVAL_OF_STAGE is missing, the exception
                        // reaches the Load handler's catch.
                        if (drUser["APPROVAL_OF_STAGE"].ToString() != "2") {
                            drUser["SEQUENCE"] = DBNull.Value;
                            drUser["PLAN_DATE"] = DBNull.Value;
                        }
                    }
                    oDtUsers.AcceptChanges();
                    // Binding the DefaultView means grid edits write straight into oDtUsers.
                    gcUpdateSeq.DataSource = oDtUsers.DefaultView;
                }
            } finally {
            }
        }

        /// <summary>
        /// Returns 1 when valid, or -1 with rsErr set to the message; a null or empty table counts
        /// as valid. The parameter hides the field of the same name.
        /// </summary>
        private int ValidateData(DataTable oDtUsers, ref string rsErr) {
            int iRetVal = -1;
            DataRow[] oDrSel = null;
            DataRow[] oDrSelUser = null;
            int iApprovalOfStage = 0;
            int SeqNo = 0;
            int iWorkflowRule = 0;
            bool blFlag = true;

            try {
                if (oDtUsers != null && oDtUsers.Rows.Count > 0) {
                    //Default send rule in UV will be unguided (send rule=1). so the users will be order no wise. 
                    //not check the seq field null or not.
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided && iWFRule == 1) {
                        // Example: three rows whose SEQUENCE is null or 0 give 3 matches out of 3
                        // rows, so blFlag turns false and each row falls back to its own
                        // APPROVAL_OF_STAGE.
                        if ((int)oDtUsers.Select("ISNULL(SEQUENCE,0)=0").Length == (int)oDtUsers.Rows.Count) {
                            blFlag = false;
                        }
                    }

                    foreach (DataRow drUser in oDtUsers.Rows) {
                        //read approval of stage only if send guided & send option in sequential, else Approval of stage is consider as 2.
                        if (eWFType == cWorkFlow.WorkflowType.SendGuided && iWFRule == 1 && blFlag) {
                            // Guided, rule 1, with at least one sequence set: every row must then
                            // carry a sequence.
                            iApprovalOfStage = 2;
                        } else {
                            // A value that does not parse gives 0, so that row is not checked.
                            if (!(int.TryParse(drUser["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage))) {
                            }
                        }

                        //validate data
                        if (iApprovalOfStage == 2) {
                            //Check if Sequence nul or empty
                            if ((drUser["SEQUENCE"] == DBNull.Value || drUser["SEQUENCE"].ToString().Trim().Equals(""))) {
                                rsErr = MsgManager.GetMessage("M_6716");
                                return iRetVal;
                            }
                            //Check if sequence less than 0,
                            if (!(int.TryParse(drUser["SEQUENCE"].ToString(), out SeqNo))) {
                            }
                            if (SeqNo < 1) {
                                rsErr = MsgManager.GetMessage("M_6716");
                                return iRetVal;
                            }

                            //Check sequence less than priveous sequence
                            oDrSelUser = oDtUsers.Select("SEQUENCE>" + SeqNo + " AND ROW_STATUS<>'D' AND CC_USER=0");

                            if (oDrSelUser.Length != 0) {
                                foreach (DataRow oDrUser in oDrSelUser) {
                                    // Dates are compared only when both are present. Example: a
                                    // sequence 2 row planned for day 10 and a sequence 3 row
                                    // planned for day 5 fail with M_6629.
                                    if (oDrUser["PLAN_DATE"].ToString() != string.Empty && drUser["PLAN_DATE"].ToString() != string.Empty) {
                                        if (Convert.ToDateTime(oDrUser["PLAN_DATE"].ToString()) < Convert.ToDateTime(drUser["PLAN_DATE"].ToString())) {
                                            rsErr = MsgManager.GetMessage("M_6629");
                                            return iRetVal;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Also reached for a null or empty table.
                iRetVal = 1;
            } finally {
                oDrSelUser = null;
            }
            return iRetVal;
        }

        private void riSequence_MouseEnter(object sender, EventArgs e) {
            try {
                // riSequence is shared by every cell of the sequence column, so ReadOnly set here
                // applies to the whole column until the next mouse enter.
                DevExpress.XtraGrid.Views.Grid.GridView gvGrid = gcUpdateSeq.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
                if (gvGrid.RowCount > 0) {
                    // Uses the first selected row, not the row under the mouse; LOCK_SEQUENCE "1"
                    // locks the editor.
                    DataRow drUser = gvGrid.GetDataRow(gvGrid.GetSelectedRows()[0]);
                    if (drUser["LOCK_SEQUENCE"].ToString() == "1") {
                        riSequence.ReadOnly = true;
                    } else {
                        riSequence.ReadOnly = false;
                    }
                }
            } catch (Exception ex) {
                try {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "riSequence_MouseEnter", this.Name, "Workflow");
                } catch { }
            }
        }

        private void gvUpdateSequence_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            DataRow drUser = null;
            // This array is replaced by the result of GetSelectedRows below.
            int[] iRow = new int[100];
            int iApprovalOfStage = 0;

            try {
                iRow = (gcUpdateSeq.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView).GetSelectedRows();
                if (iRow.Length != 0) {
                    drUser = gvUpdateSequence.GetDataRow(iRow[0]);
                    // A failed parse gives 0, which counts as not approval of stage 2.
                    int.TryParse(drUser["APPROVAL_OF_STAGE"].ToString(), out iApprovalOfStage);

                    // Guided sends follow the focused row's approval of stage; unguided sends
                    // follow SendRule; any other workflow type leaves the column settings as they
                    // were.
                    if (eWFType == cWorkFlow.WorkflowType.SendGuided) {
                        if (iApprovalOfStage == 2) {
                            gvUpdateSequence.Columns["SEQUENCE"].OptionsColumn.AllowEdit = true;
                            gvUpdateSequence.Columns["PLAN_DATE"].OptionsColumn.AllowEdit = true;
                        } else {
                            gvUpdateSequence.Columns["SEQUENCE"].OptionsColumn.AllowEdit = false;
                            gvUpdateSequence.Columns["PLAN_DATE"].OptionsColumn.AllowEdit = false;
                        }
                    } else if (eWFType == cWorkFlow.WorkflowType.SendUnguided) {
                        if (iWFRule == 1) {
                            gvUpdateSequence.Columns["SEQUENCE"].OptionsColumn.AllowEdit = true;
                            gvUpdateSequence.Columns["PLAN_DATE"].OptionsColumn.AllowEdit = true;
                        } else {
                            gvUpdateSequence.Columns["SEQUENCE"].OptionsColumn.AllowEdit = false;
                            gvUpdateSequence.Columns["PLAN_DATE"].OptionsColumn.AllowEdit = false;
                        }
                    }
                }
            } catch (Exception ex) {

                // Errors here are shown to the user instead of being logged.
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
