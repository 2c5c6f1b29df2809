/*
 * Asks the user whether to open a specter or the document itself for commenting, stores that
 * choice through the Nucleus cache, and hands the caller oDsSpecter, sIsDoc and an integer result.
 * The caller fills the public oDsSpecter, whose first table holds specter rows and whose second
 * holds a document row with IDOC_ID. Load picks the starting radio button from the cached value,
 * or else from whether specter rows exist. Open narrows the specter set to one row, or creates a
 * specter when there is none, and then closes. FormClosing, reached from both Open and Cancel,
 * writes the chosen option back to the cache.
 */
namespace Workflow
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;

    public class frmSelectAttachFile : System.Windows.Forms.Form
    {
        private const string FormCaption = "WorkFlow";
        /// <summary>
        /// Filled by the caller before the dialog is shown; Tables[0] holds specter rows and
        /// Tables[1] the document row. Open may add a row, and Cancel, or closing with several
        /// specter rows, empties both tables.
        /// </summary>
        public DataSet oDsSpecter = new DataSet();
        /// <summary>
        /// Yes when the document option is chosen, No for specter; set by Open and again by
        /// FormClosing.
        /// </summary>
        public string sIsDoc = "No";
        private enum SelectedOption
        {
            Specter =1,Document=2
        }

        /// <summary>
        /// Tools object, to get general Helper Functions 
        /// </summary>
        private Shared.Tools oTools; //the tools object for access to common functions
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbOperation;
        private System.Windows.Forms.Button btnOpenComment;
        /// <summary>
        /// Backing field for isShowMessage, kept in step with chkDonotShow by its CheckedChanged
        /// handler.
        /// </summary>
        private bool isChkBoxEnabled = false;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repMatchSpectorinWrench;
        /// <summary>
        /// Stays 0 until a radio button is clicked or a button handler sets it: 2 for specter, 1
        /// for document, or the OpenNeither value on cancel or when specter creation fails.
        /// </summary>
        private int iDialogResult = 0;
        private System.Windows.Forms.RadioButton rdoSpecter;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private System.Windows.Forms.RadioButton rdoDoc;
        private CheckBox chkDonotShow;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public frmSelectAttachFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public frmSelectAttachFile(ref Shared.Tools roTools)
        {
            InitializeComponent();

            oTools = roTools;
        }

        /// <summary>
        /// Tells the caller, after the dialog closes, whether the box to stop showing this window
        /// was ticked.
        /// </summary>
        public bool isShowMessage
        {
            set
            {
                this.isChkBoxEnabled = value;
            }
            get
            {
                return this.isChkBoxEnabled;
            }
        }

        /// <summary>
        /// Hides Form.DialogResult with an int, so code holding a frmSelectAttachFile reference
        /// reads iDialogResult rather than the standard DialogResult enum.
        /// </summary>
        public int DialogResult
        {
            set
            {
                this.iDialogResult = value;
            }
            get
            {
                return this.iDialogResult;
            }
        }
        #region form and button events
        //Forma load
        private void frmSelectAttachFile_Load(object sender, System.EventArgs e)
        {
            DataSet oDs = new DataSet();
            string sErrorMsg = string.Empty;
            string sOpenCommentValue = string.Empty;
            int iOpenComment = -1;

            Nucleus_GateWay.cUtilities oCUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            Shared.NucleusEnumerators.ReturnCode_Nucleus Rcode = Shared.NucleusEnumerators.ReturnCode_Nucleus.FAILED;
            int iProcessId = -1;
            int iCacheType = -1;
            string sWhereCondition = string.Empty;


            try
            {

                // Reads the stored open-for-commenting choice; process 21 and cache type 0 are
                // passed to GetCacheDetails as they stand.
                iProcessId = 21; //Get Process Id
                iCacheType = 0;  //Get the cache type
                Rcode = oCUtilities.GetCacheDetails(ref oDs, iProcessId, iCacheType, sWhereCondition, ref sErrorMsg);
                if (Rcode == Shared.NucleusEnumerators.ReturnCode_Nucleus.SUCCESS)
                {
                    if (oDs !=  null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count >0)
                    {
                        sOpenCommentValue = oDs.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
                        // CACHE_VALUE must be a member name of OpenForCommenting; any other text
                        // makes Enum.Parse throw, the catch reports it, and the designer default,
                        // Specter checked, stays in place.
                        iOpenComment = (int)System.Enum.Parse(typeof(Shared.NucleusEnumerators.Utilities.OpenForCommenting), sOpenCommentValue.ToString());                      
                    }
                    else
                        iOpenComment = (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenSpecter;
                }
                else
                {
                    // When the cache cannot be read, specter is preselected only if the caller
                    // already supplied specter rows; otherwise the document is preselected.
                    if (oDsSpecter != null && oDsSpecter.Tables.Count > 0 && oDsSpecter.Tables[0].Rows.Count > 0)
                        iOpenComment = (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenSpecter;
                    else
                        iOpenComment = (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenDocument;

                }
                // Setting Checked here raises CheckedChanged, not Click, so iDialogResult keeps
                // its value until the user acts.
                if (iOpenComment == (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenSpecter)
                {
                    rdoSpecter.Checked = true;
                }
                else
                    rdoDoc.Checked = true;


            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "frmSelectAttachFile_Load", this.Name, FormCaption);
                }
                catch { }
            }
        }
       
        /// <summary>
        /// Runs on every close, including those from Open, Cancel and the failed-creation path, so
        /// the radio choice is saved whenever the cache schema can be fetched; all exceptions here
        /// are swallowed without a message.
        /// </summary>
        private void frmSelectAttachFile_FormClosing(object sender, FormClosingEventArgs e)
        {
            DataSet oDs = new DataSet();
            int iRCode = -1;
            string sErrorMsg = string.Empty;
            string sOpenCommentValue = string.Empty;

            Nucleus_GateWay.cUtilities oCUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            DataSet oDsInput = null;
            DataRow oDr = null;
            Shared.NucleusEnumerators.ReturnCode_Nucleus Rcode = Shared.NucleusEnumerators.ReturnCode_Nucleus.FAILED;
            try
            {
                //if specter is chosen and the dataset has more than one file, clear out the records in the dataset
                if (rdoSpecter.Checked)
                {
                    if (oDsSpecter != null && oDsSpecter.Tables.Count > 0 && oDsSpecter.Tables[0].Rows.Count > 0)
                    {
                        // With specter chosen and more than one specter row still present, both
                        // tables are emptied so the caller receives no ambiguous set; Tables[1]
                        // must exist, or the exception skips the cache write.
                        if (oDsSpecter.Tables[0].Rows.Count > 1)
                        {
                            oDsSpecter.Tables[0].Rows.Clear();
                            oDsSpecter.Tables[1].Rows.Clear();
                        }
                    }
                }
                
                if (rdoSpecter.Checked)
                {
                    sIsDoc = "No";
                    sOpenCommentValue = Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenSpecter.ToString();
                }
                else
                {
                    sIsDoc = "Yes";
                    sOpenCommentValue = Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenDocument.ToString();
                }
                oDsInput = new DataSet();
                // Fetches the empty INPUT_MAIN schema that CreateCache expects; on failure the
                // message is shown and the cache is left unchanged, but the close still proceeds.
                iRCode = (int)oCUtilities.GetSchemaCreateCache(ref oDsInput, ref sErrorMsg);
                if (iRCode == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.FAILED)
                {
                    System.Windows.Forms.MessageBox.Show(sErrorMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The choice is stored as the enum member name, the form that Enum.Parse in Load
                // accepts.
                oDr = oDsInput.Tables["INPUT_MAIN"].NewRow();
                oDr["PROCESS_ID"] = 1;  //process Id
                oDr["CACHE_TYPE"] = 21;  // Cache Type  
                oDr["CACHE_ITEM_TYPE"] = 0; //  Cache Item
                oDr["CACHE_VALUE"] = sOpenCommentValue;   //  value to store in cache

                oDsInput.Tables["INPUT_MAIN"].Rows.Add(oDr);
                oDsInput.AcceptChanges();
                // The return code is not checked, and closing continues either way.
                Rcode = oCUtilities.CreateCache(ref oDsInput, ref sErrorMsg);

            }
            catch (System.Exception)
            {
            }
        }

        private void chkDonotShow_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDonotShow.Checked)
            {
                isChkBoxEnabled = true;
            }
            else isChkBoxEnabled = false;
        }

        /// <summary>
        /// Clicking the specter option maps to 2 and the document option to 1, the same codes Open
        /// sets.
        /// </summary>
        private void rdoSpecter_Click(object sender, EventArgs e)
        {
            iDialogResult = 2;
        }

        private void rdoDoc_Click(object sender, EventArgs e)
        {
            iDialogResult = 1;
        }
        private void btnOpenComment_Click(object sender, EventArgs e)
        {
            int iI = -1;
            string sErrorMsg = string.Empty;
            int iDocument = -1;
                    

            try
            {
               
                // Only the specter path needs work before closing; choosing the document goes
                // straight to the final block.
                if (rdoSpecter.Checked)
                {
                    if (oDsSpecter != null && oDsSpecter.Tables.Count > 0)
                    {
                        if (oDsSpecter.Tables[0].Rows.Count > 1)
                        {
                            //let the user choose one specter file
                            bool bShow = false;
                            // With several specter rows, ViewSpecter lets the user narrow the set
                            // in place; if it reports bShow false, the dialog stays open.
                            oTools.oIShowObj.ViewSpecter(ref oDsSpecter, ref bShow);
                            if (!bShow)
                                return;
                            // Exactly one row must remain: more than one shows message M_9013 and
                            // keeps the dialog open, and none returns without a message.
                            if (oDsSpecter != null && oDsSpecter.Tables.Count > 0 && oDsSpecter.Tables[0].Rows.Count > 0)
                            {
                                if (oDsSpecter.Tables[0].Rows.Count > 1)
                                {
                                    System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_9013"),
                                            oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            else return;
                        }
                        else if (oDsSpecter.Tables[0].Rows.Count != 1)
                        {
                            //no specter file yet, create one for the document
                            if (oDsSpecter.Tables.Count > 1 && oDsSpecter.Tables[1].Rows.Count > 0)
                            {
                                // Reached only with zero specter rows and a document row in
                                // Tables[1], since a single specter row skips straight to closing.
                                // IDOC_ID is trimmed before parsing, and text that is not a number
                                // leaves iDocument at 0, because TryParse sets its out value to 0
                                // on failure.
                                int.TryParse(oDsSpecter.Tables[1].Rows[0]["IDOC_ID"].ToString().Trim(), out iDocument);
                                Utilities.DocumentTools oDocumentTools = new Utilities.DocumentTools(ref oTools);
                                DataSet oDsNewSpecter = new DataSet();
                                // CreateSpecter fills oDsNewSpecter; 1 means success, while 2 or
                                // any value of 0 or less is a failure. Any other code adds nothing
                                // and falls through to closing with specter chosen.
                                iI = oDocumentTools.CreateSpecter(iDocument, ref oDsNewSpecter, ref sErrorMsg);
                                if (iI == 1)
                                {
                                    // Copies the first row of the new specter into the caller's
                                    // specter table, mapping LINK_OBJECT_VER_NO onto VERSION_NO; a
                                    // column missing from either schema raises an exception that
                                    // reaches the outer catch.
                                    System.Data.DataRow oDr = oDsSpecter.Tables[0].NewRow();
                                    oDr["DOC_ID_ASSO"] = oDsNewSpecter.Tables[0].Rows[0]["DOC_ID_ASSO"].ToString();
                                    oDr["VERSION_NO"] = oDsNewSpecter.Tables[0].Rows[0]["LINK_OBJECT_VER_NO"].ToString();
                                    oDr["FILE_ID"] = oDsNewSpecter.Tables[0].Rows[0]["FILE_ID"].ToString();
                                    oDr["DESCRIPTION"] = oDsNewSpecter.Tables[0].Rows[0]["DESCRIPTION"].ToString();
                                    oDr["LINK_OBJECT_ID"] = oDsNewSpecter.Tables[0].Rows[0]["LINK_OBJECT_ID"].ToString();
                                    oDr["ORIGINAL_F_NAME"] = oDsNewSpecter.Tables[0].Rows[0]["ORIGINAL_F_NAME"].ToString();
                                    oDr["AUTO_ATTACH"] = oDsNewSpecter.Tables[0].Rows[0]["AUTO_ATTACH"].ToString();

                                    oDsSpecter.Tables[0].Rows.Add(oDr);
                                    oDsSpecter.AcceptChanges();
                                    if (oDsSpecter != null && oDsSpecter.Tables.Count > 0 && oDsSpecter.Tables[0].Rows.Count > 0)
                                    {
                                        if (oDsSpecter.Tables[0].Rows.Count > 1)
                                        {
                                            System.Windows.Forms.MessageBox.Show(WMsg.MsgManager.GetMessage("M_9013"),
                                                    oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                }
                                else if (iI == 2 || iI <= 0)
                                {
                                    // On failure the error text is shown, the result becomes
                                    // OpenNeither, and the form is closed and disposed; Close
                                    // still runs FormClosing, which saves the radio choice.
                                    System.Windows.Forms.MessageBox.Show(sErrorMsg, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                    iDialogResult = (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenNeither;
                                    this.Close();
                                    this.Dispose();
                                    return;
                                }
                            }
                        }
                    }
                }

                //close this dialog box and return the dataset to attach to the task document
                if (rdoSpecter.Checked)
                {
                    // Every path that gets past the checks ends here, setting sIsDoc and the
                    // result code before Close triggers FormClosing.
                    sIsDoc = "No";
                    iDialogResult = 2;
                }
                else
                {
                    sIsDoc = "Yes";
                    iDialogResult = 1;
                }
                this.Close();
                
            }
            
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnOpenComment_Click", this.Name, FormCaption);
                }
                catch { }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel reports OpenNeither and empties both specter tables, so Tables[0] and
                // Tables[1] must exist, or the error is shown and the dialog stays open. The Close
                // that follows still runs FormClosing, which saves the current radio choice.
                iDialogResult = (int)Shared.NucleusEnumerators.Utilities.OpenForCommenting.OpenNeither;
                oDsSpecter.Tables[0].Rows.Clear();
                oDsSpecter.Tables[1].Rows.Clear();
                this.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "btnCancel_Click", this.Name, FormCaption);
                }
                catch { }
            }
        }
#endregion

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
        /// The form shows no control box, Specter starts checked, and FormClosing and Load are
        /// wired here along with the button and radio click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectAttachFile));
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbOperation = new System.Windows.Forms.GroupBox();
            this.rdoSpecter = new System.Windows.Forms.RadioButton();
            this.rdoDoc = new System.Windows.Forms.RadioButton();
            this.chkDonotShow = new System.Windows.Forms.CheckBox();
            this.btnOpenComment = new System.Windows.Forms.Button();
            this.repMatchSpectorinWrench = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gbOperation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repMatchSpectorinWrench)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(219, 109);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 23);
            this.btnCancel.TabIndex = 134;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbOperation
            // 
            this.gbOperation.Controls.Add(this.rdoSpecter);
            this.gbOperation.Controls.Add(this.rdoDoc);
            this.gbOperation.Controls.Add(this.chkDonotShow);
            this.gbOperation.Location = new System.Drawing.Point(5, 2);
            this.gbOperation.Name = "gbOperation";
            this.gbOperation.Size = new System.Drawing.Size(287, 101);
            this.gbOperation.TabIndex = 139;
            this.gbOperation.TabStop = false;
            // 
            // rdoSpecter
            // 
            this.rdoSpecter.AutoSize = true;
            this.rdoSpecter.Checked = true;
            this.rdoSpecter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdoSpecter.Location = new System.Drawing.Point(12, 21);
            this.rdoSpecter.Name = "rdoSpecter";
            this.rdoSpecter.Size = new System.Drawing.Size(62, 17);
            this.rdoSpecter.TabIndex = 138;
            this.rdoSpecter.TabStop = true;
            this.rdoSpecter.Text = "Specter";
            this.rdoSpecter.UseVisualStyleBackColor = true;
            this.rdoSpecter.Click += new System.EventHandler(this.rdoSpecter_Click);
            // 
            // rdoDoc
            // 
            this.rdoDoc.AutoSize = true;
            this.rdoDoc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdoDoc.Location = new System.Drawing.Point(12, 44);
            this.rdoDoc.Name = "rdoDoc";
            this.rdoDoc.Size = new System.Drawing.Size(74, 17);
            this.rdoDoc.TabIndex = 137;
            this.rdoDoc.Text = "Document";
            this.rdoDoc.UseVisualStyleBackColor = true;
            this.rdoDoc.Click += new System.EventHandler(this.rdoDoc_Click);
            // 
            // chkDonotShow
            // 
            this.chkDonotShow.AutoSize = true;
            this.chkDonotShow.Location = new System.Drawing.Point(12, 81);
            this.chkDonotShow.Name = "chkDonotShow";
            this.chkDonotShow.Size = new System.Drawing.Size(173, 17);
            this.chkDonotShow.TabIndex = 136;
            this.chkDonotShow.Text = "Do not show this window again";
            this.chkDonotShow.UseVisualStyleBackColor = true;
            this.chkDonotShow.CheckedChanged += new System.EventHandler(this.chkDonotShow_CheckedChanged);
            // 
            // btnOpenComment
            // 
            this.btnOpenComment.Location = new System.Drawing.Point(140, 109);
            this.btnOpenComment.Name = "btnOpenComment";
            this.btnOpenComment.Size = new System.Drawing.Size(73, 23);
            this.btnOpenComment.TabIndex = 133;
            this.btnOpenComment.Text = "Open";
            this.btnOpenComment.UseVisualStyleBackColor = true;
            this.btnOpenComment.Click += new System.EventHandler(this.btnOpenComment_Click);
            // 
            // repMatchSpectorinWrench
            // 
            this.repMatchSpectorinWrench.AutoHeight = false;
            this.repMatchSpectorinWrench.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repMatchSpectorinWrench.Name = "repMatchSpectorinWrench";
            // 
            // repositoryItemCheckEdit3
            // 
            this.repositoryItemCheckEdit3.AutoHeight = false;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.ValueChecked = ((object)(1));
            this.repositoryItemCheckEdit3.ValueUnchecked = ((object)(0));
            // 
            // frmSelectAttachFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 140);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOpenComment);
            this.Controls.Add(this.gbOperation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectAttachFile";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Open";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectAttachFile_FormClosing);
            this.Load += new System.EventHandler(this.frmSelectAttachFile_Load);
            this.gbOperation.ResumeLayout(false);
            this.gbOperation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repMatchSpectorinWrench)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
